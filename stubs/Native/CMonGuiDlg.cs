// Stand-in for CMonGuiDlg, the product's native monitor dialog, which is not in the source: a plain child
// window under the host's window that keeps the last filter column and shows the filter text as its text.
using System;
using System.Runtime.InteropServices;

public unsafe struct CMonGuiDlg
{
    private const int WS_CHILD = 0x40000000;
    private const int WS_VISIBLE = 0x10000000;

    public IntPtr WindowHandle;
    public int FilterColumn;

    /// <summary>
    /// Creates the dialog's window as a child of parent.
    /// </summary>
    public static CMonGuiDlg* Create(IntPtr parent)
    {
        CMonGuiDlg* dialog = (CMonGuiDlg*)Marshal.AllocHGlobal(sizeof(CMonGuiDlg));
        dialog->FilterColumn = 0;
        dialog->WindowHandle = CreateWindowEx(0, "STATIC", string.Empty, WS_CHILD | WS_VISIBLE, 0, 0, 0, 0, parent, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        return dialog;
    }

    public static void Filter(CMonGuiDlg* dialog, int column, string data)
    {
        dialog->FilterColumn = column;
        SetWindowText(dialog->WindowHandle, data);
    }

    public static void Destroy(CMonGuiDlg* dialog)
    {
        DestroyWindow(dialog->WindowHandle);
        Marshal.FreeHGlobal((IntPtr)dialog);
    }

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style, int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern bool SetWindowText(IntPtr window, string text);

    [DllImport("user32.dll")]
    private static extern bool DestroyWindow(IntPtr window);
}
