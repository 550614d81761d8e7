using FendeVel.Unity.DotNetCurVer;

namespace FendeVel.Unity.Common.Miscellaneous
{
    public interface IDebugData
    {
        bool IsEnabled { get; }
        bool IsFocusDebuggingEnabled { get; }
    }

    /// <summary>
    /// The debug flags DEBUG and DEBUGFOCUS of the user configuration's BASE section, on when YES.
    /// </summary>
    public class DebugData : IDebugData
    {
        public bool IsEnabled
        {
            get { return DFCurVer.ReadUserConfigSetting("BASE", "DEBUG") == "YES"; }
        }

        public bool IsFocusDebuggingEnabled
        {
            get { return DFCurVer.ReadUserConfigSetting("BASE", "DEBUGFOCUS") == "YES"; }
        }
    }
}
