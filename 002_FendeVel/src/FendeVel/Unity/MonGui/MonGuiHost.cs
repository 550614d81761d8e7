using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace FendeVel.Unity.MonGui
{
    /// <summary>
    /// Creates, filters and destroys the native monitor dialog
    /// </summary>
    public partial class MonGuiHost
    {
        protected override unsafe HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            mMainDialog = CMonGuiDlg.Create(hwndParent.Handle);
            return new HandleRef(this, mMainDialog->WindowHandle);
        }

        protected override unsafe void DestroyWindowCore(HandleRef hwnd)
        {
            if (mMainDialog != null)
            {
                CMonGuiDlg.Destroy(mMainDialog);
                mMainDialog = null;
            }
        }

        /// <summary>
        /// Hands the column code and text to the dialog once it exists.
        /// </summary>
        private unsafe void Filter(int column, string data)
        {
            if (mMainDialog != null)
            {
                CMonGuiDlg.Filter(mMainDialog, column, data);
            }
        }
    }
}
