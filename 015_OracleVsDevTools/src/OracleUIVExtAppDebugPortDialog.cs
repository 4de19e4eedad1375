using System;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Net;
using System.Net.Sockets;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// OracleUIVExtAppDebugPortDialog composes the visual external application debugger port
    /// dialog
    /// </summary>
    public class OracleUIVExtAppDebugPortDialog : OracleUIVDialogBase
    {
        private Button m_okButton;
        private Button m_cancelButton;
        private Button m_helpButton;
        private TextBox m_portNumberTextBox;
        private Label m_extAppDebugPortLabel;
        private OracleUILExtAppDebugPortDialog m_uilExtDbgPortDlg = null;
        private Label m_ipAddressLabel;
        private ComboBox m_ipAddressComboBox;
        private Label m_extAppDebugInfoLabel;
        /// <summary>
        /// Needed by the Visual Studio designer
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Default constructor of the OracleUIVExtAppDebugPortDialog
        /// </summary>
        public OracleUIVExtAppDebugPortDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor of the OracleUIVExtAppDebugPortDialog with one parameter containing OracleUILExtAppDebugPortDialog
        /// </summary>
        internal OracleUIVExtAppDebugPortDialog(OracleUILExtAppDebugPortDialog uilExtAppDebugPortDlg)
        {
            InitializeComponent();
            m_uilExtDbgPortDlg = uilExtAppDebugPortDlg;
            InitializeFromResourceFile();
            ushort extAppDebugPort = 0;
            ushort debuggingTimeOut = 0;
            IPAddress ipAddr = null;
            // Load the suggested IP address and port number used by the External Application Debugger
            OracleSVCCfg.ReadPLSQLDebuggingToolsOptionsValues(out extAppDebugPort, out debuggingTimeOut, out ipAddr);

            // Fill in the IP address combo-box with all available IP addresses resolved from
            // the local host name.
            IPAddress[] hostIPdAddreses = OracleUILHelper.GetHostIPAddresses((string)null);
            if (hostIPdAddreses != null)
            {
                m_ipAddressComboBox.Items.AddRange(hostIPdAddreses);
            }

            // Select the previously used IP address
            if (ipAddr != null)
            {
                string ip = ipAddr.ToString();
                if (m_ipAddressComboBox.Items.Contains(ip))
                {
                    m_ipAddressComboBox.SelectedItem = ip;
                }
                else
                {
                    m_ipAddressComboBox.Text = ip;
                }
            }
            // If no previously used IP and we have one address only, select it by default.
            else if (hostIPdAddreses != null && hostIPdAddreses.Length == 1)
            {
                m_ipAddressComboBox.SelectedIndex = 0;
            }

            // Set up and register the tooltip for all controls in the OracleUIVExtAppDebugPortDialog
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
        }

        /// <summary>
        /// Initialize the external application debugger port dialog
        /// </summary>
        private void InitializeFromResourceFile()
        {
			this.Icon = OracleSVCRes.GetIcon(OracleRESBmp.ExtAppDbgPortDialog);
            this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionExtAppDbgPort);
            m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            m_helpButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
            m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            m_ipAddressLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionIPAddressLabel);
            m_extAppDebugPortLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPortNumber);
            m_extAppDebugInfoLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSpecifyInfoForExtAppDbg);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not edit
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_helpButton = new System.Windows.Forms.Button();
            this.m_portNumberTextBox = new System.Windows.Forms.TextBox();
            this.m_extAppDebugPortLabel = new System.Windows.Forms.Label();
            this.m_ipAddressLabel = new System.Windows.Forms.Label();
            this.m_ipAddressComboBox = new System.Windows.Forms.ComboBox();
            this.m_extAppDebugInfoLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_okButton.Location = new System.Drawing.Point(229, 98);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 25);
            this.m_okButton.TabIndex = 6;
            this.m_okButton.Text = "OK";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_cancelButton.Location = new System.Drawing.Point(310, 98);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 25);
            this.m_cancelButton.TabIndex = 7;
            this.m_cancelButton.Text = "&Cancel";
            // 
            // m_helpButton
            // 
            this.m_helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_helpButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_helpButton.Location = new System.Drawing.Point(391, 98);
            this.m_helpButton.Name = "m_helpButton";
            this.m_helpButton.Size = new System.Drawing.Size(75, 25);
            this.m_helpButton.TabIndex = 8;
            this.m_helpButton.Text = "&Help";
            this.m_helpButton.Click += new System.EventHandler(this.OnHelpButton_Click);
            // 
            // m_portNumberTextBox
            // 
            this.m_portNumberTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_portNumberTextBox.Location = new System.Drawing.Point(144, 68);
            this.m_portNumberTextBox.MaxLength = 5;
            this.m_portNumberTextBox.Name = "m_portNumberTextBox";
            this.m_portNumberTextBox.Size = new System.Drawing.Size(321, 21);
            this.m_portNumberTextBox.TabIndex = 5;
            this.m_portNumberTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnPortNumberTextBox_KeyPress);
            // 
            // m_extAppDebugPortLabel
            // 
            this.m_extAppDebugPortLabel.AutoSize = true;
            this.m_extAppDebugPortLabel.Location = new System.Drawing.Point(12, 71);
            this.m_extAppDebugPortLabel.Name = "m_extAppDebugPortLabel";
            this.m_extAppDebugPortLabel.Size = new System.Drawing.Size(70, 13);
            this.m_extAppDebugPortLabel.TabIndex = 4;
            this.m_extAppDebugPortLabel.Text = "Port number:";
            this.m_extAppDebugPortLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ipAddressLabel
            // 
            this.m_ipAddressLabel.AutoSize = true;
            this.m_ipAddressLabel.Location = new System.Drawing.Point(12, 44);
            this.m_ipAddressLabel.Name = "m_ipAddressLabel";
            this.m_ipAddressLabel.Size = new System.Drawing.Size(63, 13);
            this.m_ipAddressLabel.TabIndex = 2;
            this.m_ipAddressLabel.Text = "IP Address:";
            this.m_ipAddressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ipAddressComboBox
            // 
            this.m_ipAddressComboBox.FormattingEnabled = true;
            this.m_ipAddressComboBox.Location = new System.Drawing.Point(144, 41);
            this.m_ipAddressComboBox.Name = "m_ipAddressComboBox";
            this.m_ipAddressComboBox.Size = new System.Drawing.Size(321, 21);
            this.m_ipAddressComboBox.TabIndex = 3;
            // 
            // m_extAppDebugInfoLabel
            // 
            this.m_extAppDebugInfoLabel.AutoSize = true;
            this.m_extAppDebugInfoLabel.Location = new System.Drawing.Point(12, 12);
            this.m_extAppDebugInfoLabel.Name = "m_extAppDebugInfoLabel";
            this.m_extAppDebugInfoLabel.Size = new System.Drawing.Size(452, 13);
            this.m_extAppDebugInfoLabel.TabIndex = 1;
            this.m_extAppDebugInfoLabel.Text = "Enter this computer\'s IP Address and port number for Oracle External Application " +
                "debugging:";
            // 
            // OracleUIVExtAppDebugPortDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(480, 134);
            this.Controls.Add(this.m_extAppDebugInfoLabel);
            this.Controls.Add(this.m_ipAddressComboBox);
            this.Controls.Add(this.m_ipAddressLabel);
            this.Controls.Add(this.m_extAppDebugPortLabel);
            this.Controls.Add(this.m_portNumberTextBox);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_helpButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OracleUIVExtAppDebugPortDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "External Application Debugger";
            this.Load += new System.EventHandler(this.Dialog_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Dialog_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Handling Closing event on the external application debugger port dialog
        /// </summary>
        private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            const string functionLOG = "OracleUIVExtAppDebugPortDialog.Dialog_Closing";

            IPAddress ipAddr = null;
            ushort extAppDebugPort = 0;

            // Validate user-specified IP Address and Port number
            // when users click on OK button to close the dialog
            if (this.DialogResult == DialogResult.OK)
            {
                string userSpecifiedIP = this.m_ipAddressComboBox.Text;

                // Validate the user-specified IP Address first.
                if (userSpecifiedIP != null && userSpecifiedIP.Length > 0)
                {
                    try
                    {
                        ipAddr = IPAddress.Parse(userSpecifiedIP);
                    }
                    catch(Exception ex)
                    {
                        OracleSVCDbg.WriteLine(ex);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionLOG,
                                            string.Format("Exception when parsing selected IP Address",userSpecifiedIP), 0, ex);
                    }
                }

                if (ipAddr == null)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidIPAddress), userSpecifiedIP),
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                    e.Cancel = true;
                    m_ipAddressComboBox.Focus();
                    return;
                }

                try
                {
                    // Parse user-specified port number.
                    extAppDebugPort = ushort.Parse(this.m_portNumberTextBox.Text);
                }
                catch( Exception ex )
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionLOG,
                                string.Format("Exception when parsing and converting user-specified port number {0} to 16-bit unsigned integer",
                                this.m_portNumberTextBox.Text), 0, ex);
                }

                // Check valid 16-bit non-zero user-specified port number
                if (extAppDebugPort == 0)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                        OracleSVCRes.GetString(OracleRESStr.MsgInvalidExtAppDbgPort),
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                    e.Cancel = true;
                    this.m_portNumberTextBox.Focus();
                    return;
                }

                // Validate IP Address and Port number
                try
                {
                    if (m_uilExtDbgPortDlg.IsPortAvailable(ipAddr, extAppDebugPort))
                    {
                        e.Cancel = false;
                    }
                    else
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                            OracleSVCRes.GetString(OracleRESStr.MsgExtAppDbgPortNotAvailable),
                            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                        e.Cancel = true;
                        m_ipAddressComboBox.Focus();
                        return;
                    }

                    m_uilExtDbgPortDlg.SetHostIPandPortForDebugging(ipAddr, extAppDebugPort);
                }
                catch (SocketException socEx)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgStartExtAppDebugFailed) + 
                        " {0}", socEx.Message), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, functionLOG,
                               string.Format("Could not start Oracle External Application Debugger. {0}", socEx.Message), 0, socEx);

                    this.m_ipAddressComboBox.Focus();
                    e.Cancel = true;
                }
            }
            else
            {
                // Let the dialog close when it was not confirmed with OK
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Handling Load event on the external application debugger port dialog
        /// </summary>
        private void Dialog_Load(object sender, System.EventArgs e)
        {
            // Populate the port already in use for debugging if there is any 
            if (OracleUILGlobal.VSGPkg.VSGDebugHost.ExternalAppDebugPort != 0)  
            {
                m_portNumberTextBox.Text = OracleUILGlobal.VSGPkg.VSGDebugHost.ExternalAppDebugPort.ToString();
            }
        }

        /// <summary>
        /// Handling KeyPress event on the external application debugger port textbox to verify the input,
        /// only digits are allowed in the Port textbox. Any other character is ignored, except
        /// Backspace and the Ctrl+C, Ctrl+V, Ctrl+X and Ctrl+Z editing keys.
        /// </summary>
        private void OnPortNumberTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!((e.KeyChar >= '0') && (e.KeyChar <= '9')))
            {
                if (!((e.KeyChar == (char)Keys.Back) ||
                    (e.KeyChar == (char)Keys.Cancel) ||
                    (e.KeyChar == (char)22) ||
                    (e.KeyChar == (char)24) ||
                    (e.KeyChar == (char)26)))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handling HelpButton Click event on the external application debugger port dialog
        /// </summary>
        private void OnHelpButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.DisplayF1Help("Oracle.ODT.VSDevTools.PLSQLDebugging.ExternalAppDebugPort");
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVExtAppDebugPortDialog.m_helpButton_Click",
                    "Exception when launching help for the External Application Debugging Port Dialog by clicking the Help button", 0, exp);
            }
        }

        /// <summary>
        /// Handling HelpRequested event on the external application debugger port dialog
        /// </summary>
        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                this.DisplayF1Help("Oracle.ODT.VSDevTools.PLSQLDebugging.ExternalAppDebugPort");
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                hlpevent.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVExtAppDebugPortDialog.OnHelpRequested",
                    "Exception when launching F1 help for the External Application Debugging Port dialog", 0, ex);
                return;
            }

            hlpevent.Handled = true;
        }
    }
}
