/*
 * Gives names to the integer command identifiers for the monitor GUI: opening, exporting,
 * printing, copying and deleting, arranging items, showing columns, filtering, graphs and
 * dashboards, refreshing, selecting, details, preferences and help.
 */
using System.Windows.Interop;
using System.Windows;

namespace FendeVel.Unity.MonGui
{
    /// <summary>
    /// Holds only compile-time constants. Const values are copied into calling assemblies when they
    /// build, so changing a value here requires those callers to be rebuilt. Every value in the
    /// list is distinct.
    /// </summary>
    public class MonGuiCommandConstants
    {
        #region command message constants
        /// <summary>
        /// Open and the two print commands use values in the 576xx range, while all the others fall
        /// between 32771 and 32882.
        /// </summary>
        public const int MonGuiCmdOpen = 57601;

        public const int MonGuiCmdExportToCSVFile = 32789;

        public const int MonGuiCmdExportToXMLFile = 32790;

        public const int MonGuiCmdPrint = 57607;

        public const int MonGuiCmdPrintSetup = 57606;

        public const int MonGuiCmdSaveAsDashboard = 32865;

        public const int MonGuiCmdCopyToClipboard = 32815;

        public const int MonGuiCmdDeleteItemFromRepository = 32807;

        /// <summary>
        /// The ArrangeBy and ShowColumns constants for the same field carry different values. For
        /// example, Task is 32827 for arranging but 32836 for showing its column, so the two sets
        /// cannot be swapped for each other.
        /// </summary>
        public const int MonGuiCmdArrangeByDate = 32772;

        public const int MonGuiCmdArrangeByTask = 32827;

        public const int MonGuiCmdArrangeByDescription = 32771;

        public const int MonGuiCmdArrangeByRule = 32844;

        public const int MonGuiCmdArrangeByStatus = 32799;

        public const int MonGuiCmdArrangeByTriggerCount = 32798;

        public const int MonGuiCmdArrangeByRowsProcessed = 32800;

        public const int MonGuiCmdArrangeByUserID = 32828;

        public const int MonGuiCmdArrangeBySource = 32829;

        public const int MonGuiCmdShowInGroups = 32796;

        public const int MonGuiCmdShowColumnsTask = 32836;

        public const int MonGuiCmdShowColumnsDescription = 32837;

        public const int MonGuiCmdShowColumnsRule = 32843;

        public const int MonGuiCmdShowColumnsTriggerCount = 32839;

        public const int MonGuiCmdShowColumnsStatus = 32838;

        public const int MonGuiCmdShowColumnsRowsProcessed = 32840;

        public const int MonGuiCmdShowColumnsUserID = 32841;

        public const int MonGuiCmdShowColumnsSource = 32842;

        public const int MonGuiCmdFilterTasks = 32866;

        public const int MonGuiCmdGraph = 32781;

        public const int MonGuiCmdDashboard = 32862;

        public const int MonGuiCmdRefresh = 32880;

        public const int MonGuiCmdSelectAllItems = 32882;

        public const int MonGuiCmdShowDetails = 32810;

        public const int MonGuiCmdSummaryDashboardSetup = 32864;

        public const int MonGuiCmdUserPreferences = 32867;

        public const int MonGuiCmdHelpTopics = 32870;
        #endregion
    }
}
