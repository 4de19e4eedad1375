/*
 * Watches a list box window's mouse, key and scroll messages and reports the current item and its
 * screen rectangle to the owning combo box. A changed selection is reported without the scroll
 * flag, and every scroll with it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
  class DropdownWindow : NativeWindow
  {
    private const int WM_KEYDOWN = 0x0100;
    private const int WM_KEYUP = 0x0101;
    private const int WM_VSCROLL = 0x0115;

    private OracleUIVHComboBox m_Parent;
    private int m_Item;

    private void OnSelect( bool scroll )
    {
      OracleEXTWin32.RECT rc = new OracleEXTWin32.RECT();

      OracleEXTWin32.SendMessageRc( this.Handle, OracleEXTWin32.LB_GETITEMRECT, (IntPtr)m_Item, out rc );
      // Maps both rectangle corners from list box client coordinates to screen coordinates.
      OracleEXTWin32.MapWindowPoints( this.Handle, IntPtr.Zero, ref rc, 2 );

      m_Parent.OnSelect( m_Item, Rectangle.FromLTRB( rc.Left, rc.Top, rc.Right, rc.Bottom ), scroll );
    }

    protected override void WndProc( ref Message msg )
    {
      // Runs default handling first so LB_GETCURSEL reflects this message's effect.
      base.WndProc( ref msg );

      if( msg.Msg == OracleEXTWin32.WM_MOUSEMOVE || msg.Msg == WM_KEYDOWN || msg.Msg == WM_KEYUP )
      {
        int item = (int)OracleEXTWin32.SendMessage( this.Handle, OracleEXTWin32.LB_GETCURSEL, IntPtr.Zero, IntPtr.Zero );

        if( item != m_Item )
        {
          m_Item = item;
          OnSelect( false );
        }
      }

      if( msg.Msg == WM_VSCROLL )
      {
        OnSelect( true );
      }
    }

    public DropdownWindow( OracleUIVHComboBox parent )
    {
      m_Parent = parent;
      // Starts at -1 so that any selected item counts as a change.
      m_Item = -1;
    }
  }
}
