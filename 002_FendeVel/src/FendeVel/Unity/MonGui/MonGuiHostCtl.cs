/*
 * Wraps a native dialog in a WPF HwndHost so that it can sit in a WPF element tree. Each public
 * filter method forwards its string to Filter together with a fixed integer code.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace FendeVel.Unity.MonGui
{
    /// <summary>
    /// Hosts the native monitor dialog
    /// </summary>
    public partial class MonGuiHost : HwndHost, IKeyboardInputSink
    {
        #region Attribute

        unsafe private CMonGuiDlg* mMainDialog = null;

        public void FilterByDate(string data)
        {
            // The filter methods differ only in the code they pass with the same string: date 1,
            // task 2, rows processed 7, user 8, source 9.
            Filter(1, data);
        }

        public void FilterByUser(string data)
        {
            Filter(8, data);
        }

        public void FilterBySource(string data)
        {
            Filter(9, data);
        }

        public void FilterByTask(string data)
        {
            Filter(2, data);
        }

        public void FilterByRowsProcessed(string data)
        {

            Filter(7, data);
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public unsafe MonGuiHost() { mMainDialog = null; }
        #endregion

        #region Functions

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected unsafe override void Dispose([System.Runtime.InteropServices.MarshalAs
(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // When disposing is true, managed cleanup runs first, and base.Dispose(true) sits in a
            // finally block so the host is still torn down even if that cleanup throws. When
            // disposing is false, the call goes straight to base.Dispose(false).
            if (disposing)
                try
                {
                    DisposeManagedResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            else base.Dispose(false);
        }
        #endregion
        unsafe private void DisposeManagedResources() { }
    }
}
