using System;
using System.Runtime.InteropServices;

namespace FendeVel.Unity.Common.Miscellaneous.Win32Interop
{
    /// <summary>
    /// The shell's app-bar messages.
    /// </summary>
    public static class Shell32
    {
        public const int ABM_GETSTATE = 0x04;
        public const int ABM_GETTASKBARPOS = 0x05;
        public const int ABS_AUTOHIDE = 0x01;

        /// <summary>
        /// The screen edge an app bar is docked to.
        /// </summary>
        public enum AppBarEdge
        {
            Left = 0,
            Top = 1,
            Right = 2,
            Buttom = 3
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct APPBARDATA
        {
            public int cbSize;
            public IntPtr hWnd;
            public int uCallbackMessage;
            public int uEdge;
            public User32.RECT rc;
            public IntPtr lParam;
        }

        [DllImport("shell32.dll")]
        public static extern IntPtr SHAppBarMessage(int dwMessage, ref APPBARDATA pData);
    }

    /// <summary>
    /// Where the taskbar is and whether it hides itself.
    /// </summary>
    public static class TaskBarHelper
    {
        public static User32.RECT GetTaskbarRectangle()
        {
            return GetTaskbarPosition().rc;
        }

        public static Shell32.AppBarEdge GetTaskbarEdge()
        {
            return (Shell32.AppBarEdge)GetTaskbarPosition().uEdge;
        }

        public static bool IsTaskbarAutoHide()
        {
            Shell32.APPBARDATA data = NewAppBarData();
            return ((long)Shell32.SHAppBarMessage(Shell32.ABM_GETSTATE, ref data) & Shell32.ABS_AUTOHIDE) != 0;
        }

        private static Shell32.APPBARDATA GetTaskbarPosition()
        {
            Shell32.APPBARDATA data = NewAppBarData();
            Shell32.SHAppBarMessage(Shell32.ABM_GETTASKBARPOS, ref data);
            return data;
        }

        private static Shell32.APPBARDATA NewAppBarData()
        {
            Shell32.APPBARDATA data = new Shell32.APPBARDATA();
            data.cbSize = Marshal.SizeOf(typeof(Shell32.APPBARDATA));
            return data;
        }
    }
}
