using System;
using System.Diagnostics;
using System.IO;

namespace FendeVel.Framework.Views.Help
{
    /// <summary>
    /// Opens a page of a help book.
    /// </summary>
    public interface IHelpPresenter
    {
        string Book { get; set; }
        string File { get; set; }
        void Show();
    }

    /// <summary>
    /// The help books, each a folder under Help/ in the program's folder.
    /// </summary>
    public static class HelpBooks
    {
        public const string ProductionCD = "ProductionCD";
    }

    public class HelpPresenter : IHelpPresenter
    {
        public string Book { get; set; }
        public string File { get; set; }

        /// <summary>
        /// Opens Help/Book/File under the program's folder with the system's default program.
        /// </summary>
        public void Show()
        {
            Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help", Book, File));
        }
    }
}
