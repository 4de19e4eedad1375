using System;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// DlgHookProc
    /// </summary>
    public delegate uint DlgHookProc(
        IntPtr hwnd, uint uiMsg, uint wParam, uint lParam);
}
