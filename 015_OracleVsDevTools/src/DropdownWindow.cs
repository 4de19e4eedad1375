/*
 * Watches a list box's messages for an OracleUIVHComboBox and reports each change of the selected
 * item, and each scroll, to it. OnSelect passes the item's on-screen rectangle and a scroll flag
 * to the parent.
 */
using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    internal class DropdownWindow : NativeWindow
    {
        OracleUIVHComboBox m_Parent;
        /// <summary>
        /// Last reported item; it starts at -1, so the first non-negative selection read counts as
        /// a change.
        /// </summary>
        int m_Item;
        void OnSelect(bool scroll)
        {
            OracleEXTWin32.RECT rect = new OracleEXTWin32.RECT();
            OracleEXTWin32.SendMessageRc(Handle,
                                         OracleEXTWin32.Messages.LB_GETITEMRECT,
                                         new IntPtr(m_Item),
                                         out rect);
            // Converts both rectangle corners from list box client coordinates to screen
            // coordinates.
            OracleEXTWin32.MapWindowPoints(Handle, IntPtr.Zero, ref rect, 2);
            m_Parent.OnSelect(m_Item,
                              System.Drawing.Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom),
                              scroll);
        }
        protected override void WndProc(ref Message msg)
        {
            // Default processing runs first, so the selection queried below already reflects this
            // message.
            base.WndProc(ref msg);
            if (msg.Msg == 0x200 || msg.Msg == 0x100 || msg.Msg == 0x101)
            {
                Int32 item = (Int32)OracleEXTWin32.SendMessage(Handle,
                                                               OracleEXTWin32.Messages.LB_GETCURSEL,
                                                               IntPtr.Zero,
                                                               IntPtr.Zero);
                if(item != m_Item)
                {
                    m_Item = item;
                    OnSelect(false);
                }
            }
            // On scroll, the cached item is reported again even if it is unchanged.
            if (msg.Msg == 0x115)
                OnSelect(true);
        }
        public DropdownWindow(OracleUIVHComboBox parent)
        {
            //Call when initializing the combo box occurs
            m_Parent = parent;
            m_Item = -1;
        }
    }
}
