/*
 * Dialog that asks for the local IP address to use for PL/SQL debugging and hands a checked
 * address to the OracleUILPLSQLDbgConfigDialog it was built with. The internal constructor fills
 * the combo box with host addresses, limited to IPv4 when that object asks for it, and loads
 * captions from resources. When the form closes with OK, the Closing handler parses the combo
 * text, asks the logic object to validate it, and only then stores it in DebugIPAddress. Any
 * failure shows a message and keeps the dialog open. The Help button and F1 open the same help
 * keyword.
 */
#region Namespace
using System;
using System.Text;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
#endregion

namespace Oracle.VsDevTools
{
	#region OracleUIVPLSQLDbgConfigDialog

	public class OracleUIVPLSQLDbgConfigDialog : OracleUIVDialogBase
	{
        private System.Windows.Forms.Button m_okButton;
		private System.Windows.Forms.Button m_cancelButton;
        private Button m_helpButton;
        private Label m_ipAddressLabel;
        /// <summary>
        /// Source of the IPv4-only flag and the validation rule, and receiver of the result; only
        /// the internal constructor sets it.
        /// </summary>
        private OracleUILPLSQLDbgConfigDialog m_uilDbgConfigDlg;
        /// <summary>
        /// InitializeComponent never assigns this, so Dispose finds it null.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private ComboBox m_ipAddressComboBox;
          	

		/// <summary>
		/// public no-param constructor so that this window can be used as a 
		/// user-control.
		/// </summary>
		public OracleUIVPLSQLDbgConfigDialog()
		{
            // Lays out the controls only; captions stay at the designer defaults and the address
            // list stays empty.
            InitializeComponent();
        }

		/// <summary>
		/// internal constructor to construct the dialog. 
		/// This constructor should not be used when using the control
		/// as a user control
		/// </summary>
        internal OracleUIVPLSQLDbgConfigDialog(OracleUILPLSQLDbgConfigDialog uilDebugPortDlg)
		{
			InitializeComponent();
            // Must be set before InitializeFromResourceFile, which reads UseIPv4AddressOnly from
            // it, and InitializeComponent must run first because it creates the controls being
            // captioned.
            m_uilDbgConfigDlg = uilDebugPortDlg;
            InitializeFromResourceFile();

            IPAddress[] ipList = OracleUILHelper.GetHostIPAddresses(null, uilDebugPortDlg.UseIPv4AddressOnly);

            // Items are IPAddress objects shown through ToString; the combo keeps the default
            // editable style, so a typed address also reaches Dialog_Closing through Text.
            m_ipAddressComboBox.Items.AddRange(ipList);

            // Runs last so that every control added above is registered.
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls,null);
		}

		
		/// <summary>
		/// Initialize strings from the resource file
		/// </summary>
		private void InitializeFromResourceFile()
		{
            this.Icon = OracleSVCRes.GetIcon(OracleRESBmp.ExtAppDbgPortDialog);
            this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionDebugger);

            this.m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            this.m_helpButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
            this.m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            // The label wording follows the same flag that limited the address list.
            if (m_uilDbgConfigDlg.UseIPv4AddressOnly)
            {
                this.m_ipAddressLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSpecifyIPv4Address);
            }
            else
            {
                this.m_ipAddressLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSpecifyIPAddress);
            }
		}

        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// OK and Cancel carry DialogResult values, so clicking either closes the form and raises
		/// Closing with that result, while Help has none and leaves the form open. AcceptButton and
		/// CancelButton map Enter and Escape to them.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_helpButton = new System.Windows.Forms.Button();
            this.m_ipAddressLabel = new System.Windows.Forms.Label();
            this.m_ipAddressComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_okButton.Location = new System.Drawing.Point(125, 65);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 25);
            this.m_okButton.TabIndex = 1;
            this.m_okButton.Text = "OK";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_cancelButton.Location = new System.Drawing.Point(206, 65);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 25);
            this.m_cancelButton.TabIndex = 2;
            this.m_cancelButton.Text = "&Cancel";
            // 
            // m_helpButton
            // 
            this.m_helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_helpButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_helpButton.Location = new System.Drawing.Point(287, 65);
            this.m_helpButton.Name = "m_helpButton";
            this.m_helpButton.Size = new System.Drawing.Size(75, 25);
            this.m_helpButton.TabIndex = 3;
            this.m_helpButton.Text = "&Help";
            this.m_helpButton.Click += new System.EventHandler(OnHelpButtonClick);
            // 
            // m_ipAddressLabel
            // 
            this.m_ipAddressLabel.AutoSize = true;
            this.m_ipAddressLabel.Location = new System.Drawing.Point(9, 12);
            this.m_ipAddressLabel.Name = "m_ipAddressLabel";
            this.m_ipAddressLabel.Size = new System.Drawing.Size(334, 13);
            this.m_ipAddressLabel.TabIndex = 4;
            this.m_ipAddressLabel.Text = "Enter the IP Address of this computer for Oracle PL/SQL Debugging:";
            this.m_ipAddressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ipAddressComboBox
            // 
            this.m_ipAddressComboBox.FormattingEnabled = true;
            this.m_ipAddressComboBox.Location = new System.Drawing.Point(12, 37);
            this.m_ipAddressComboBox.Name = "m_ipAddressComboBox";
            this.m_ipAddressComboBox.Size = new System.Drawing.Size(347, 21);
            this.m_ipAddressComboBox.TabIndex = 5;
            // 
            // OracleUIVPLSQLDbgConfigDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(374, 98);
            this.Controls.Add(this.m_ipAddressComboBox);
            this.Controls.Add(this.m_ipAddressLabel);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_helpButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OracleUIVPLSQLDbgConfigDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Oracle PL/SQL Debugger";
            this.Closing += new System.ComponentModel.CancelEventHandler(Dialog_Closing);
            this.HelpRequested += new HelpEventHandler(OnHelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion Windows Form Designer generated code
        #region event handler
        /// <summary>
        /// Raised when form is closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Dialog_Closing(object sender, CancelEventArgs e)
        {
            const String methodName = "OracleUIVPLSQLDbgConfigDialog.Dialog_Closing";

            IPAddress ipAddr = null;

			// Only an OK close is checked; every other result closes at once without touching
			// DebugIPAddress.
			if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
                String strIPAddress = m_ipAddressComboBox.Text;

                // Empty text skips parsing and leaves ipAddr null, so it is rejected below just
                // like unparsable text.
                if (strIPAddress != null && strIPAddress.Length > 0)
                {
                    try
                    {
                        ipAddr = IPAddress.Parse(strIPAddress);
                    }
                    catch (Exception ex)
                    {
                        OracleSVCDbg.WriteLine(ex);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, String.Format("Exception when parsing selected IP Address", m_ipAddressComboBox.Text), 0, ex);
                    }
                }

                // Cancelling the close keeps the dialog up, and the focus returns to the combo so
                // the user can correct the entry.
                if (ipAddr == null)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidIPAddress), strIPAddress),
                            0,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.Critical);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, methodName, String.Format("\"{0}\" is not a valid value for IP Address.", strIPAddress), 0, null);

                    e.Cancel = true;
                    m_ipAddressComboBox.Focus();
                    return;
                }

                try
                {
                    // Only the logic object decides whether the parsed address is usable; a false
                    // result and a SocketException both get the same rejection as unparsable text.
                    if (m_uilDbgConfigDlg.ValidateIPAddress(ipAddr))
                    {
                        e.Cancel = false;
                    }
                    else
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidIPAddress), ipAddr),
                            0,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.Critical);

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, methodName, String.Format("\"{0}\" is not a valid value for IP Address.", ipAddr), 0, null);

                        m_ipAddressComboBox.Focus();

                        e.Cancel = true;
                        return;
                    }
                }
                catch (SocketException exSocket)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidIPAddress), ipAddr),
                            0,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.Critical);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, String.Format("\"{0}\" is not a valid value for IP Address.", ipAddr), 0, exSocket);

                    m_ipAddressComboBox.Focus();

                    e.Cancel = true;
                    return;
                }

                // Reached only after parsing and validation succeed; e.Cancel is still false, so
                // the form closes with OK.
                m_uilDbgConfigDlg.DebugIPAddress = ipAddr;
			}
			else
			{
				e.Cancel = false;
			}
        }

        private void OnHelpButtonClick(object sender, EventArgs e)
        {
            try
            {
                // The Help button and F1 share this keyword, so both must change together.
                String helpKeyword = "Oracle.ODT.VSDevTools.PLSQLDebugging_Config_Dialog";
                DisplayF1Help(helpKeyword);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPLSQLDbgConfigDialog.OnHelpButtonClick", "Exception when launching help for the Oracle PL/SQL Debugger Dialog by clicking the Help button", 0, ex);
            }
        }

        /// <summary>
        /// Handles the HelpRequested event. 
        /// </summary>
        private void OnHelpRequested(Object sender, HelpEventArgs hlpevent)
        {
            try
            {
                String helpKeyword = "Oracle.ODT.VSDevTools.PLSQLDebugging_Config_Dialog";
                DisplayF1Help(helpKeyword);

                // MSDN recommends set this value to true to stop the bubbling up of
                // the event to the parent of the control.
                hlpevent.Handled = true;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                // Leaving Handled false lets the help request bubble on to the parent when showing
                // help fails.
                hlpevent.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPLSQLDbgConfigDialog.OnHelpRequested", "Exception when launching F1 help for the Oracle PL/SQL Debugger dialog", 0, ex);
            }
        }
        #endregion
    }
	#endregion
}
