using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Wraps a native window handle so it can be used as a Windows Forms owner window.
  /// </summary>
  internal class OracleWinWrapper : IWin32Window
  {
    /// <summary>
    /// This can be replaced later through SetHandle, so one wrapper can be re-pointed at another
    /// window.
    /// </summary>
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
