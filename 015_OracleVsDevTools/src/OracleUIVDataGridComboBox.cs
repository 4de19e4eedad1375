/*
 * Keeps keyboard behavior in a grid-hosted combo box consistent with the owning OracleUIVDataGrid.
 * WndProc and PreProcessMessage catch key-down and key-up messages for Tab, and for the Keys value
 * that equals Shift+Tab (LButton|Back is 9, the Tab code). They hand these to the grid through
 * CallWndProc instead of letting the combo box act on them. ProcessCmdKey handles the navigation
 * keys itself: it moves the caret in editable styles and steps the selected index for Up and Down.
 * While the list is open, it pages through the list by the drop-down height.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace Oracle.VsDevTools
{
	/// <summary>
	/// <para>ComboBox hosted in a data grid that forwards tab keys to the grid.</para>
	/// </summary>
	public class OracleUIVDataGridComboBox : ComboBox
	{
		#region Data Members
		/// <summary>
		/// Grid that receives the forwarded Tab messages; set once by the constructor and
		/// dereferenced by both message overrides.
		/// </summary>
		private OracleUIVDataGrid m_parent;
		#endregion

		#region Constructors and Destructor
		/// <summary>
		/// Class Constructor
		/// </summary>
		/// <param name="gridContainingColStyle">Set the container.</param>
		public OracleUIVDataGridComboBox(OracleUIVDataGrid gridContainingColStyle)
		{
			m_parent = gridContainingColStyle;
		}
		#endregion

		#region Interface

        /// <summary>
        /// Callback that Processes the specified message.
        /// </summary>
        /// <param name="msg">message.</param>
        protected override void WndProc(ref Message msg)
        {
            // 0x100 and 0x101 are the Win32 WM_KEYDOWN and WM_KEYUP messages; every other message
            // goes straight to the base combo box.
            if (msg.Msg == 0x100 || msg.Msg == 0x101) 
            {  
                // WParam carries the key code; the unchecked cast through long narrows the
                // pointer-sized value to an int on 64-bit processes without an overflow exception.
                Keys keyData = (Keys)(unchecked((int)(long)msg.WParam));
                if ((keyData == Keys.Tab) || 
                    ((keyData == (Keys.LButton | Keys.Back |
                        Keys.Shift)))) 
                {
                    // Returning here skips base.WndProc, so the combo box itself never acts on the
                    // Tab and the grid decides what happens.
                    m_parent.CallWndProc(ref msg);
                    return;
                }
            }
            base.WndProc(ref msg);
        }

		/// <summary>
		/// Preprocesses the input message.
		/// </summary>
		/// <param name="msg">message.</param>
		/// <returns>True on success otherwise false.</returns>
        public override bool PreProcessMessage(ref Message msg)
        {
            if (msg.Msg == 0x100 || msg.Msg == 0x101)
            {  
                Keys keyData = (Keys)(unchecked((int)(long)msg.WParam));
                if ((keyData == Keys.Tab) || 
                    ((keyData == (Keys.LButton | Keys.Back |
                        Keys.Shift)))) 
                {
                    // Only the key-down is forwarded; the key-up is still swallowed, because
                    // returning true tells the message loop the message was handled so it is not
                    // dispatched further.
                    if (msg.Msg == 0x100) 
                    {
                        m_parent.CallWndProc(ref msg);
                    }
                    return true;
                }
            }
            return base.PreProcessMessage(ref msg);
        }

        /// <summary>
		/// Callback that Processes the key pressed commands.
		/// </summary>
		/// <param name="msg">message.</param>
		/// <param name="keyData">keydata.</param>
        /// <returns>True on success otherwise false.</returns>
         [SuppressMessage( "Microsoft.Design", "CA1061:DoNotHideBaseClassMethods",
            Justification="This is how a gridcombobox should function and feel.")]
        protected override bool ProcessCmdKey(ref Message msg,Keys keyData)
        {
            int selIndex;
            // Each handled case sets Result to zero and returns true, so the key is consumed and
            // the base combo box does not act on it.
            switch (keyData) 
            {
                case Keys.Home:
                    // In DropDownList style there is no editable text, so Home, End, Left and
                    // Right are swallowed without moving anything.
                    if (DropDownStyle != ComboBoxStyle.DropDownList) 
                    {
                        Select(0, 0);
                    }
                    msg.Result = IntPtr.Zero;
                    return true;
                case Keys.End:
                    if (DropDownStyle != ComboBoxStyle.DropDownList) 
                    {
                        Select(Text.Length, 0);
                    }
                    msg.Result = IntPtr.Zero;
                    return true;
                case Keys.Left:
                    if (DropDownStyle != ComboBoxStyle.DropDownList) 
                    {
                        // With a selection, Left collapses it to its start and Right to its end;
                        // without one they move the caret by one, Left stopping at position zero.
                        if (SelectionLength > 0) 
                        {
                            Select(SelectionStart, 0);
                        } 
                        else if (SelectionStart > 0)
                        {
                            Select(SelectionStart - 1, 0);
                        }
                    }
                    msg.Result = IntPtr.Zero;
                    return true;
                case Keys.Right:
                    if (DropDownStyle != ComboBoxStyle.DropDownList) 
                    {
                        if (SelectionLength > 0) 
                        {
                            Select(SelectionStart + SelectionLength, 0);
                        } 
                        else 
                        {
                            Select(SelectionStart + 1, 0);
                        }
                    }
                    msg.Result = IntPtr.Zero;
                    return true;
                case Keys.Up:
                // This Keys value is Shift+Up (RButton|MButton|Space is 0x26, the Up code);
                // likewise the combined cases below are Shift+Down, Shift+PageUp and
                // Shift+PageDown.
                case (Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift):
                    selIndex = SelectedIndex;
                    // Stops at the first item; an index of -1 (nothing selected) also leaves the
                    // selection unchanged.
                    if (selIndex > 0) 
                    {
                        SelectedIndex -= 1;
                    }
                    msg.Result = IntPtr.Zero;
                    return true;
                case Keys.Down:
                case (Keys.Back | Keys.Space | Keys.Shift):
                    selIndex = SelectedIndex;
                    // Stops at the last item; from -1 with a non-empty list this selects item 0.
                    if (selIndex < Items.Count - 1) 
                    {
                        SelectedIndex += 1;
                    }
                    msg.Result = IntPtr.Zero;
                    return true;
                case Keys.Prior:
                case (Keys.LButton | Keys.Space | Keys.Shift):
                    if (DroppedDown) 
                    {
                        // Pages up by one less than the visible item count, clamped at 0:
                        // SelectedIndex 10 with MaxDropDownItems 8 becomes 3, and 4 becomes 0.
                        if (SelectedIndex - MaxDropDownItems + 1 >= 0) 
                        {
                            SelectedIndex = SelectedIndex - MaxDropDownItems + 1;
                        }
                        else
                        {
                            SelectedIndex = 0;
                        }
                        msg.Result = IntPtr.Zero;
                        return true;
                    }
                    // When the list is closed the page keys fall through to the base handling.
                    return base.ProcessCmdKey(ref msg, keyData);
                case Keys.Next:
                case (Keys.RButton | Keys.Space | Keys.Shift):
                    if (DroppedDown) 
                    {
                        // Pages down by MaxDropDownItems - 1, clamped at the last item: index 2
                        // with 8 visible and 20 items becomes 9, while index 15 becomes 19.
                        if (SelectedIndex + MaxDropDownItems <= Items.Count) 
                        {
                            SelectedIndex = SelectedIndex + MaxDropDownItems - 1;
                        }
                        else
                        {
                            SelectedIndex = Items.Count - 1;
                        }
                        msg.Result = IntPtr.Zero;
                        return true;
                    }
                    return base.ProcessCmdKey(ref msg, keyData);
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }
        #endregion
	}
}
