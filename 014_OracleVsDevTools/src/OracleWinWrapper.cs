/*
 * Adapts a raw window handle to IWin32Window so it can be passed where Windows Forms expects an
 * owner window; SetHandle replaces the handle that Handle returns.
 */
using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Wraps a native window handle as an IWin32Window.
    /// </summary>
    internal class OracleWinWrapper : IWin32Window
    {
        private IntPtr m_hwnd;

        public OracleWinWrapper(IntPtr hwnd)
        {
            m_hwnd = hwnd;
        }

        public IntPtr Handle
        {
            get
            {
                return m_hwnd;
            }
        }

        public void SetHandle(IntPtr value)
        {
            m_hwnd = value;
        }
    }
}
