/*
 * Shows a login dialog that prompts for the user name and password of a data connection. Load
 * parses the current connection string into an OracleConnectionProperties instance, picks a
 * connection name, sets localized captions, and binds the controls to that instance. The same
 * instance is shared by the bindings and the closing handler, which writes it back to
 * ConnectionSupport only when the dialog closes with OK. F1 and the Help button both open one help
 * topic through DisplayF1Help.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.VSHelp;
using System.Text;
using Help = Microsoft.VisualStudio.VSHelp.Help;

namespace  Oracle.VsDevTools.DDEX
{
  //**********************************************************************
  /// <summary>
  /// Provides the logon UI      
  /// </summary>
	//=====================================================================
  internal class OracleConnectionPromptDialog : DataConnectionPromptDialog
  {
    //*****Data members
    private OracleConnectionProperties m_vConnectionProperties; 

    //*****Properties
    private OracleConnectionProperties  ConnectionProperties
    {
      // Creates the properties from the current connection string on first use if Load has not yet
      // set the field.
      get
      {
        if (m_vConnectionProperties == null)
        {
          m_vConnectionProperties = new OracleConnectionProperties(ConnectionSupport.ConnectionString);
        }
        return m_vConnectionProperties;
      }
    }

     /// <summary>
    /// Default constructor
    /// </summary>
    public OracleConnectionPromptDialog()
      : base()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    /// <summary>
    /// Handles clicks on the Help button to display Help for this dialog.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The System.EventArgs.</param>
    private void OnHelpButton_Click(object sender, EventArgs e)
    {
      try
      {
        // Any failure to show help is ignored, so a click never raises an error to the user.
        DisplayF1Help("Oracle.ODT.VSDevTools.Server_Login");
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Marks the F1 request as handled only when the help call returns normally. If it throws, the
    /// exception is logged and Handled stays false.
    /// </summary>
    private void OnHelpRequested(object sender, HelpEventArgs e )
    {
      try
      {
      DisplayF1Help("Oracle.ODT.VSDevTools.Server_Login");
      }
      catch (Exception x)
      {
        OracleSVCDbg.WriteLine(x);
        e.Handled = false;
        return;
      }
      e.Handled = true;
    }

    private void OracleConnectionPromptDialog_Load(object sender, EventArgs e)
    {
      // Initialize member variables and data bindings
      OracleConnectionSupport vControl = ConnectionSupport as OracleConnectionSupport; ;
      // Replaces any lazily created instance, so the bindings below and OnClosing all work on this
      // parsed copy.
      m_vConnectionProperties = new OracleConnectionProperties(vControl.ConnectionString);

      // Check whether this connection belongs to a data connection in the db explorer
      // If so, display data connection name in connection name TextBox.
      DataExplorerConnection  vConn = OracleProviderUtilities.ExplorerConnectionManager.FindConnection(
        OracleProviderUtilities.s_vFilterProvider,
        vControl.ConnectionString, false);
      // A matching Server Explorer connection supplies the display name, which is written to both
      // the properties and the persisted data.
      if (vConn != null)
      {
        m_vConnectionProperties.ConnectionName = vControl.ConnectionPersistentData.ConnectionDataProperties.ConnectionName = vConn.DisplayName;
      }
      else if (vControl.ConnectionPersistentData.ConnectionDataProperties.ConnectionName == null ||
               vControl.ConnectionPersistentData.ConnectionDataProperties.ConnectionName.Length == 0)
      {
        // When there is no explorer match and no stored name, the last used connection name is
        // reused.
        m_vConnectionProperties.ConnectionName = vControl.ConnectionPersistentData.ConnectionDataProperties.ConnectionName =
          OracleConnectionUIControl.LastConnectionName;
        // we don't yet know the real schemas for this, but we can try out with just the user
        // so that the choose schema dialog will pop-up in the next select statement
        if (String.Compare(ConnectionProperties.DBAPrivilege, "Default",
          StringComparison.InvariantCultureIgnoreCase) == 0 &&
          vControl.ConnectionPersistentData.ConnectionDataProperties.Schemas == null)
        {
          // Seeds the schema list with the user alone, so a user ID of SCOTT gives Schemas = {
          // "SCOTT" }. This happens only for the "Default" privilege and only when no list is
          // stored yet.
          vControl.ConnectionPersistentData.ConnectionDataProperties.Schemas = new String [] { ConnectionProperties.UserID };
        }
      }

      // Fixed-size dialog: no minimize or maximize buttons, and no caption help button (F1 and the
      // Help button remain).
      this.MinimizeBox = false;
      this.MaximizeBox = false;
      this.HelpButton = false;

      // Replaces the designer's literal captions with resource strings.
      m_bHelp.Text = OracleSVCRes.GetString( OracleRESStr.ButtonCaptionHelp);
      m_bOk.Text = OracleSVCRes.GetString( OracleRESStr.ButtonCaptionOk);
      m_bCancel.Text = OracleSVCRes.GetString( OracleRESStr.ButtonCaptionCancel);
      m_cSavePassword.Text = OracleSVCRes.GetString( OracleRESStr.CaptionSavePassword);
      m_lPassword.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPassword);
      m_lUserName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionUsername);
      m_lConnName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionConnectionName);
      Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionPasswordDialog);

      this.ResumeLayout();

      // Display connection name from data connection
      m_tbConnName.DataBindings.Clear();
      // The name is bound to the persisted data rather than to ConnectionProperties. Its text box
      // is read-only, so it only displays the name.
      m_tbConnName.DataBindings.Add("Text",
       vControl.ConnectionPersistentData.ConnectionDataProperties,
       "ConnectionName");

      // Display username from connection string in username TextBox
      m_tbUserName.DataBindings.Clear();
      // OnPropertyChanged pushes each keystroke into ConnectionProperties, so the properties
      // already hold the edits when the form closes.
      m_tbUserName.DataBindings.Add("Text",
        ConnectionProperties,
        "USER ID", true, DataSourceUpdateMode.OnPropertyChanged);

      // Display password from connection string in password TextBox
      m_tbPassword.DataBindings.Clear();
      m_tbPassword.DataBindings.Add("Text",
        ConnectionProperties,
        "PASSWORD", true, DataSourceUpdateMode.OnPropertyChanged);


      // Save password CheckBox handling
      m_cSavePassword.DataBindings.Clear();

      // Binding save password check box to connection string
      m_cSavePassword.DataBindings.Add("Checked",
        ConnectionProperties,
        "PERSIST SECURITY INFO", true, DataSourceUpdateMode.OnPropertyChanged);

      // Binding OK and Cancel buttons
      this.m_bOk.DialogResult = DialogResult.OK;
      // These results close the form with OK or Cancel, which OnClosing tests.
      this.m_bCancel.DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Asks the package's service provider for the help service. If none is returned, nothing
    /// happens, and any exception is swallowed.
    /// </summary>
    static public void DisplayF1Help(string uniqueF1Keyword)
    {
      try
      {
        Help vHelp = OracleProviderUtilities.VSGPkg.ServiceProvider.GetHelp();
        if (vHelp != null)
        {
          vHelp.DisplayTopicFromF1Keyword( uniqueF1Keyword );
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Form closing event handler
    /// if 'Save' button is clicked the connection string is saved.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="e">FormClosing.</param>
    private void OnClosing(object sender, FormClosingEventArgs e)
    {
      // Cancel or the close box leaves the original connection string untouched.
      if (this.DialogResult == DialogResult.OK)
      {
        // Serializes the bound properties, including any edited user name, password and
        // save-password flag, back into the connection string.
        ConnectionSupport.ConnectionString = m_vConnectionProperties.ToFullString();
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Disposes the designer container only during explicit disposal; the base class then
      // disposes the form itself.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_tbConnName = new System.Windows.Forms.TextBox();
      this.m_bHelp = new System.Windows.Forms.Button();
      this.m_bCancel = new System.Windows.Forms.Button();
      this.m_bOk = new System.Windows.Forms.Button();
      this.m_cSavePassword = new System.Windows.Forms.CheckBox();
      this.m_tbPassword = new System.Windows.Forms.TextBox();
      this.m_tbUserName = new System.Windows.Forms.TextBox();
      this.m_lPassword = new System.Windows.Forms.Label();
      this.m_lUserName = new System.Windows.Forms.Label();
      this.m_lConnName = new System.Windows.Forms.Label();
      this.m_pConnName = new System.Windows.Forms.Panel();
      this.m_pButtons = new System.Windows.Forms.Panel();
      this.m_pPassword = new System.Windows.Forms.Panel();
      this.m_pSavePassword = new System.Windows.Forms.Panel();
      this.m_pUsername = new System.Windows.Forms.Panel();
      this.m_pConnName.SuspendLayout();
      this.m_pButtons.SuspendLayout();
      this.m_pPassword.SuspendLayout();
      this.m_pSavePassword.SuspendLayout();
      this.m_pUsername.SuspendLayout();
      this.SuspendLayout();
      //
      // m_tbConnName
      //
      this.m_tbConnName.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_tbConnName.Location = new System.Drawing.Point(0, 28);
      this.m_tbConnName.Name = "m_tbConnName";
      this.m_tbConnName.ReadOnly = true;
      this.m_tbConnName.Size = new System.Drawing.Size(272, 21);
      this.m_tbConnName.TabIndex = 1;
      //
      // m_bHelp
      //
      this.m_bHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
      this.m_bHelp.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_bHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_bHelp.Location = new System.Drawing.Point(6, 76);
      this.m_bHelp.Name = "m_bHelp";
      this.m_bHelp.Size = new System.Drawing.Size(75, 25);
      this.m_bHelp.TabIndex = 2;
      this.m_bHelp.Text = "&Help";
      this.m_bHelp.Click += new System.EventHandler(this.OnHelpButton_Click);
      //
      // m_bCancel
      //
      this.m_bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
      this.m_bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_bCancel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_bCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_bCancel.Location = new System.Drawing.Point(6, 46);
      this.m_bCancel.Name = "m_bCancel";
      this.m_bCancel.Size = new System.Drawing.Size(75, 25);
      this.m_bCancel.TabIndex = 1;
      this.m_bCancel.Text = "Cancel";
      //
      // m_bOk
      //
      this.m_bOk.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
      this.m_bOk.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_bOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_bOk.Location = new System.Drawing.Point(6, 16);
      this.m_bOk.Name = "m_bOk";
      this.m_bOk.Size = new System.Drawing.Size(75, 25);
      this.m_bOk.TabIndex = 0;
      this.m_bOk.Text = "OK";
      //
      // m_cSavePassword
      //
      this.m_cSavePassword.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_cSavePassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_cSavePassword.Location = new System.Drawing.Point(0, 0);
      this.m_cSavePassword.Name = "m_cSavePassword";
      this.m_cSavePassword.Size = new System.Drawing.Size(184, 24);
      this.m_cSavePassword.TabIndex = 0;
      this.m_cSavePassword.Text = "&Save password";
      //
      // m_tbPassword
      //
      this.m_tbPassword.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_tbPassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_tbPassword.Location = new System.Drawing.Point(91, 0);
      this.m_tbPassword.Name = "m_tbPassword";
      this.m_tbPassword.PasswordChar = '*';
      this.m_tbPassword.Size = new System.Drawing.Size(181, 21);
      this.m_tbPassword.TabIndex = 1;
      //
      // m_tbUserName
      //
      this.m_tbUserName.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_tbUserName.Location = new System.Drawing.Point(91, 0);
      this.m_tbUserName.MaxLength = 30;
      this.m_tbUserName.Name = "m_tbUserName";
      this.m_tbUserName.Size = new System.Drawing.Size(181, 21);
      this.m_tbUserName.TabIndex = 1;
      //
      // m_lPassword
      //
      this.m_lPassword.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_lPassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_lPassword.Location = new System.Drawing.Point(0, 0);
      this.m_lPassword.Name = "m_lPassword";
      this.m_lPassword.Size = new System.Drawing.Size(94, 23);
      this.m_lPassword.TabIndex = 0;
      this.m_lPassword.Text = "&Password:";
      this.m_lPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // m_lUserName
      //
      this.m_lUserName.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_lUserName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_lUserName.Location = new System.Drawing.Point(0, 0);
      this.m_lUserName.Name = "m_lUserName";
      this.m_lUserName.Size = new System.Drawing.Size(94, 23);
      this.m_lUserName.TabIndex = 0;
      this.m_lUserName.Text = "&User name:";
      this.m_lUserName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // m_lConnName
      //
      this.m_lConnName.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_lConnName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_lConnName.Location = new System.Drawing.Point(0, 3);
      this.m_lConnName.Name = "m_lConnName";
      this.m_lConnName.Size = new System.Drawing.Size(272, 23);
      this.m_lConnName.TabIndex = 0;
      this.m_lConnName.Text = "&Connection name:";
      this.m_lConnName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // m_pConnName
      //
      this.m_pConnName.Controls.Add(this.m_lConnName);
      this.m_pConnName.Controls.Add(this.m_tbConnName);
      this.m_pConnName.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_pConnName.Location = new System.Drawing.Point(12, 12);
      this.m_pConnName.Name = "m_pConnName";
      this.m_pConnName.Size = new System.Drawing.Size(282, 55);
      this.m_pConnName.TabIndex = 5;
      //
      // m_pButtons
      //
      this.m_pButtons.Controls.Add(this.m_bOk);
      this.m_pButtons.Controls.Add(this.m_bCancel);
      this.m_pButtons.Controls.Add(this.m_bHelp);
      this.m_pButtons.Dock = System.Windows.Forms.DockStyle.Right;
      this.m_pButtons.Location = new System.Drawing.Point(294, 12);
      this.m_pButtons.Name = "m_pButtons";
      this.m_pButtons.Size = new System.Drawing.Size(96, 136);
      this.m_pButtons.TabIndex = 4;
      //
      // m_pPassword
      //
      this.m_pPassword.Controls.Add(this.m_tbPassword);
      this.m_pPassword.Controls.Add(this.m_lPassword);
      this.m_pPassword.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_pPassword.Location = new System.Drawing.Point(12, 91);
      this.m_pPassword.Name = "m_pPassword";
      this.m_pPassword.Size = new System.Drawing.Size(282, 24);
      this.m_pPassword.TabIndex = 2;
      //
      // m_pSavePassword
      //
      this.m_pSavePassword.Controls.Add(this.m_cSavePassword);
      this.m_pSavePassword.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_pSavePassword.Location = new System.Drawing.Point(12, 115);
      this.m_pSavePassword.Name = "m_pSavePassword";
      this.m_pSavePassword.Size = new System.Drawing.Size(282, 24);
      this.m_pSavePassword.TabIndex = 3;
      //
      // m_pUsername
      //
      this.m_pUsername.Controls.Add(this.m_tbUserName);
      this.m_pUsername.Controls.Add(this.m_lUserName);
      this.m_pUsername.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_pUsername.Location = new System.Drawing.Point(12, 67);
      this.m_pUsername.Name = "m_pUsername";
      this.m_pUsername.Size = new System.Drawing.Size(282, 24);
      this.m_pUsername.TabIndex = 6;
      //
      // OracleConnectionPromptDialog
      //
      this.AcceptButton = this.m_bOk;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.m_bCancel;
      this.ClientSize = new System.Drawing.Size(390, 148);
      this.Controls.Add(this.m_pSavePassword);
      this.Controls.Add(this.m_pPassword);
      this.Controls.Add(this.m_pUsername);
      this.Controls.Add(this.m_pConnName);
      this.Controls.Add(this.m_pButtons);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "OracleConnectionPromptDialog";
      this.Padding = new System.Windows.Forms.Padding(12, 12, 0, 0);
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Oracle Server Login";
      this.Load += new System.EventHandler(this.OracleConnectionPromptDialog_Load);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
      this.HelpRequested += new HelpEventHandler(this.OnHelpRequested);
      this.m_pConnName.ResumeLayout(false);
      this.m_pConnName.PerformLayout();
      this.m_pButtons.ResumeLayout(false);
      this.m_pPassword.ResumeLayout(false);
      this.m_pPassword.PerformLayout();
      this.m_pSavePassword.ResumeLayout(false);
      this.m_pUsername.ResumeLayout(false);
      this.m_pUsername.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
    /// <summary>
    /// Not assigned in the shown code, so Dispose's null check skips it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button m_bOk;
    private System.Windows.Forms.TextBox m_tbUserName;
    private System.Windows.Forms.CheckBox m_cSavePassword;
    private System.Windows.Forms.Button m_bCancel;
    private System.Windows.Forms.Button m_bHelp;
    private System.Windows.Forms.TextBox m_tbConnName;
    private System.Windows.Forms.Label m_lPassword;
    private System.Windows.Forms.TextBox m_tbPassword;
    private System.Windows.Forms.Panel m_pPassword;
    private Panel m_pButtons;
    private Label m_lConnName;
    private Panel m_pSavePassword;
    private Panel m_pUsername;
    private Label m_lUserName;
    private Panel m_pConnName;
  }
}//namespace
