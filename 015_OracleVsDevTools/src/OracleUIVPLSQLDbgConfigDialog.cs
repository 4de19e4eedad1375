/*
 * Shows a modal prompt for the local IP address used in PL/SQL debugging, backed by a model object
 * passed to the constructor. The constructor fills the combo box with candidate addresses and sets
 * localized captions, choosing the IPv4-only prompt when the model asks for it. When the form
 * closes with OK, Dialog_Closing parses the typed or picked text, asks the model to validate it
 * and only then stores it in the model's DebugIPAddress; any failure shows a message, logs it and
 * keeps the dialog open. The Help button and F1 both open the same help topic.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Diagnostics;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Prompt a dialog to ask user to confirm the debugging configuration questions.
  /// </summary>
  public class OracleUIVPLSQLDbgConfigDialog : OracleUIVDialogBase 
  {
    private System.Windows.Forms.Button m_okButton;
    private System.Windows.Forms.Button m_cancelButton;
    private System.Windows.Forms.Button m_helpButton;
    private System.Windows.Forms.Label m_ipAddressLabel;
    /// <summary>
    /// Model that decides IPv4-only mode, validates addresses and receives the chosen one; the
    /// parameterless constructor leaves it unset.
    /// </summary>
    private Oracle.VsDevTools.OracleUILPLSQLDbgConfigDialog m_uilDbgConfigDlg;

    private System.Windows.Forms.ComboBox m_ipAddressComboBox;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Public Constructor which required by MS for serialization? Please do not use it.
    /// </summary>
    public OracleUIVPLSQLDbgConfigDialog ()
    {
      // Builds only the designer layout: no model, no candidate addresses and no localized
      // captions.
      InitializeComponent();
    }

    internal OracleUIVPLSQLDbgConfigDialog(OracleUILPLSQLDbgConfigDialog uilDebugPortDlg, IPAddress[] ipAddrs)
    {
      InitializeComponent();

      // Must be set before InitializeFromResourceFile, which reads UseIPv4AddressOnly from it.
      m_uilDbgConfigDlg = uilDebugPortDlg; // model  
    
      InitializeFromResourceFile();
      // Items are IPAddress objects shown by their text form; Dialog_Closing reads the combo box
      // Text, so a typed address is accepted as well as a listed one.
      m_ipAddressComboBox.Items.AddRange(ipAddrs);
      //DeveloperStudio tooltip
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
    }


    private void InitializeFromResourceFile()
    {
      Icon = OracleSVCRes.GetIcon(OracleRESBmp.ExtAppDbgPortDialog);
      
      Text                = OracleSVCRes.GetString(OracleRESStr.DialogCaptionDebugger);
      m_okButton.Text     = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
      m_helpButton.Text   = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
      m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
      
      if (m_uilDbgConfigDlg.UseIPv4AddressOnly)
      {
        m_ipAddressLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSpecifyIPv4Address);
      }
      else
      {
        m_ipAddressLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSpecifyIPAddress);
      }
    }
 
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// OK and Cancel carry DialogResult values, so clicking either closes the form and raises
    /// Dialog_Closing; Help has no result and only opens help.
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
      this.m_helpButton.Click += new System.EventHandler(this.OnHelpButtonClick);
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
      this.Closing += new System.ComponentModel.CancelEventHandler(this.Dialog_Closing);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region private member functions
    /// <summary>
    /// Validates only when DialogResult is OK; any other result lets the form close without
    /// touching the model.
    /// </summary>
    private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      string methodName = "OracleUIVPLSQLDbgConfigDialog.Dialog_Closing";
    
      // Only validate the address when the user confirmed the dialog.
      if( DialogResult == System.Windows.Forms.DialogResult.OK )
      {
        // Domain name resolution process involves networking, so we need to 
        // perform the type validation and range validation manually instead of 
        // using OracleUIVTextBox.
        IPAddress ipAddress = null;
        string ipAddressStr = m_ipAddressComboBox.Text;
        // Empty text skips parsing and leaves ipAddress null, which is rejected below.
        if( ipAddressStr != null && ipAddressStr.Length > 0 )
        {
          try
          {
            ipAddress = IPAddress.Parse(ipAddressStr);
          }
          catch (Exception ex)
          {
            OracleSVCDbg.WriteLine( ex );
            OracleUILGlobal.WriteToVsActivityLog(
              OracleVSTraceMsgType.EXCEPTION,
              methodName,
              string.Format("Exception when parsing selected IP Address", m_ipAddressComboBox.Text), 
              0, 
              ex);
          }
        }
        
        // Every rejection follows the same steps: message box, activity log entry, e.Cancel set so
        // the form stays open, focus back on the combo box, and return.
        if( ipAddress == null )
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
            string.Format( OracleSVCRes.GetString(OracleRESStr.MsgInvalidIPAddress), ipAddressStr),
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
             OracleVSGMsgBoxIcon.Critical);
          OracleUILGlobal.WriteToVsActivityLog(
            OracleVSTraceMsgType.ERROR,
            methodName,
            string.Format("\"{0}\" is not a valid value for IP Address.", ipAddressStr), 
            0, 
            null);
          e.Cancel = true;
          m_ipAddressComboBox.Focus();
          return;
        }

        bool foundIP;
        try
        {
          // A SocketException from the model counts as an invalid address; other exceptions are
          // not caught here.
          foundIP = m_uilDbgConfigDlg.ValidateIPAddress(ipAddress);
        }
        catch (SocketException ex)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
            string.Format( OracleSVCRes.GetString(OracleRESStr.MsgInvalidIPAddress), ipAddress),
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
             OracleVSGMsgBoxIcon.Critical);
          OracleUILGlobal.WriteToVsActivityLog(
            OracleVSTraceMsgType.EXCEPTION,
            methodName,
            string.Format("\"{0}\" is not a valid value for IP Address.", ipAddress),
            0,
            ex);
          m_ipAddressComboBox.Focus();
          e.Cancel = true;
          return;
        }

        // A false result is rejected the same way as an unparsable address.
        if (!foundIP)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
            string.Format( OracleSVCRes.GetString(OracleRESStr.MsgInvalidIPAddress), ipAddress),
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
             OracleVSGMsgBoxIcon.Critical);
          OracleUILGlobal.WriteToVsActivityLog(
            OracleVSTraceMsgType.ERROR,
            methodName,
            string.Format("\"{0}\" is not a valid value for IP Address.", ipAddress), 
            0, 
            null);
          m_ipAddressComboBox.Focus();
          e.Cancel = true;
          return;
        }

        // Reached only after every check passes, so a rejected attempt never changes the model's
        // DebugIPAddress.
        m_uilDbgConfigDlg.DebugIPAddress = ipAddress;
        e.Cancel = false;
      }
      else
      {
        e.Cancel = false;
      }
    }

    #endregion

    #region private event handlers
    /// <summary>
    /// Handler of the help button click event.
    /// </summary>
    /// <param name="sender">Parameter only needed if the function will be called as an event handler.</param>
    /// <param name="e">Parameter only needed if the function will be called as an event handler.</param>
    private void OnHelpButtonClick(object sender, System.EventArgs e)
    {
      try
      {
        // Same help keyword as OnHelpRequested; failures are logged and swallowed so the dialog
        // stays usable.
        DisplayF1Help("Oracle.ODT.VSDevTools.PLSQLDebugging_Config_Dialog");
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION, 
          "OracleUIVPLSQLDbgConfigDialog.OnHelpButtonClick",
          "Exception when launching help for the Oracle PL/SQL Debugger Dialog by clicking the Help button",
          0,
          ex);
      }
    }

    private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
    {
      try
      {
        DisplayF1Help("Oracle.ODT.VSDevTools.PLSQLDebugging_Config_Dialog");
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        // Handled stays false on failure and is set true only after help opens, so a failed F1
        // request is not reported as handled.
        hlpevent.Handled = false;
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION, 
          "OracleUIVPLSQLDbgConfigDialog.OnHelpRequested",
          "Exception when launching F1 help for the Oracle PL/SQL Debugger dialog",
          0,
          ex); 
        return;
      }
      hlpevent.Handled = true;
    }
    #endregion
  }
}
