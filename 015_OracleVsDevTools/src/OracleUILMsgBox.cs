/*
 * Wraps an OracleUIVMsgBox view behind the OracleUILDialogBase shape. The constructor stores a new
 * view in UIVDialog, and each show method and property casts UIVDialog back to OracleUIVMsgBox and
 * forwards to it. The large variant adds a line count, and the no-scrollbar variant drops the
 * apply-to-all flag.
 */
using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
	public class OracleUILMsgBox : OracleUILDialogBase
	{
		public OracleUILMsgBox(OracleVSGPkg vsgPkg) : base()
		{
			UIVDialog = new OracleUIVMsgBox();
		}

		public DialogResult ShowMessageBox(string msgTitle, string msgText, MessageBoxIcon msgIcon, MessageBoxButtons msgBtns,
		  MessageBoxDefaultButton msgDefBtn, bool applyToAllVisible)
		{
			// The cast relies on UIVDialog still holding the OracleUIVMsgBox set in the
			// constructor; if it is replaced with another view type, every member here throws
			// InvalidCastException.
			return ((OracleUIVMsgBox)UIVDialog).ShowMessageBox(msgTitle, msgText, msgIcon, msgBtns, msgDefBtn, applyToAllVisible);
		}

		public DialogResult ShowLargeMessageBox(string msgTitle, string msgText, MessageBoxIcon msgIcon, MessageBoxButtons msgBtns,
		  MessageBoxDefaultButton msgDefBtn, bool applyToAllVisible, int lines)
		{
			return ((OracleUIVMsgBox)UIVDialog).ShowLargeMessageBox(msgTitle, msgText, msgIcon, msgBtns, msgDefBtn, applyToAllVisible, lines);
		}

		public DialogResult ShowMessageBoxWithoutScrollbar(string msgTitle, string msgText, MessageBoxIcon msgIcon, MessageBoxButtons msgBtns,
		  MessageBoxDefaultButton msgDefBtn)
		{
			return ((OracleUIVMsgBox)UIVDialog).ShowMessageBoxWithoutScrollbar(msgTitle, msgText, msgIcon, msgBtns, msgDefBtn);
		}

		public bool ApplyToAll
		{
			get
			{
				return ((OracleUIVMsgBox)UIVDialog).ApplyToAll;
			}
			set
			{
				((OracleUIVMsgBox)UIVDialog).ApplyToAll = value;
			}
		}
		public String ApplyToAllText
		{
			get
			{
				return ((OracleUIVMsgBox)UIVDialog).ApplyToAllText;
			}
			set
			{
				((OracleUIVMsgBox)UIVDialog).ApplyToAllText = value;
			}
		}
	}
}
