/*
 * Shows a login prompt for an Oracle data connection, built on the Visual Studio data framework's
 * DataConnectionPromptDialog. CreateConnectionUIProperties parses the current connection string
 * into a properties accessor. LoadProperties binds the user name, password and save-password
 * controls to that accessor through one binding adapter, and fills a read-only connection name
 * from Data Explorer. SaveProperties writes the edited accessor back as the connection string
 * before the base class saves.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.DataAccess.Client;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Oracle data connection prompt dialog.
  /// </summary>
  internal class OracleProviderConnectionPromptDialog : DataConnectionPromptDialog
  {
    #region Controls
    /// <summary>
    /// Each panel holds one row of the dialog. The rows are docked to the top, so they appear in
    /// the reverse of the order in which InitializeComponent adds them to Controls.
    /// </summary>
    private Panel m_pSavePassword;
    private CheckBox m_cSavePassword;
    private Panel m_pPassword;
    private TextBox m_tbPassword;
    private Label m_lPassword;
    private Panel m_pUsername;
    private TextBox m_tbUserName;
    private Label m_lUserName;
    private Panel m_pConnName;
    private Label m_lConnName;
    private TextBox m_tbConnName;
    private Panel m_pButtons;
    private Button m_bOk;
    private Button m_bCancel;
    private Button m_bHelp;
    #endregion

    #region Internal methods
    /// <summary>
    /// Standard constructor.
    /// </summary>
    public OracleProviderConnectionPromptDialog()
    {
      // Required by the Designer
      InitializeComponent();

      // Set the various properties of the dialog
      SuspendLayout();
      // The form has no minimize, maximize or caption help button; only the Help button in the
      // button panel remains.
      MinimizeBox = false;
      MaximizeBox = false;
      HelpButton = false;
      // Localized captions replace the designer's default texts. They are set between
      // SuspendLayout and ResumeLayout so the form lays out only once.
      m_bHelp.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
      m_bOk.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
      m_bCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
      m_cSavePassword.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSavePassword);
      m_lPassword.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPassword);
      m_lUserName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionUsername);
      m_lConnName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionConnectionName);
      Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionPasswordDialog);
      ResumeLayout();
    }
    #endregion

    #region Designer generated code
    /// <summary>
    /// Create and lay out the controls of the dialog.
    /// </summary>
    private void InitializeComponent()
    {
      m_pSavePassword = new Panel();
      m_cSavePassword = new CheckBox();
      m_pPassword = new Panel();
      m_tbPassword = new TextBox();
      m_lPassword = new Label();
      m_pUsername = new Panel();
      m_tbUserName = new TextBox();
      m_lUserName = new Label();
      m_pConnName = new Panel();
      m_lConnName = new Label();
      m_tbConnName = new TextBox();
      m_pButtons = new Panel();
      m_bOk = new Button();
      m_bCancel = new Button();
      m_bHelp = new Button();
      m_pSavePassword.SuspendLayout();
      m_pPassword.SuspendLayout();
      m_pUsername.SuspendLayout();
      m_pConnName.SuspendLayout();
      m_pButtons.SuspendLayout();
      SuspendLayout();
      //
      // m_pSavePassword
      //
      m_pSavePassword.Controls.Add(m_cSavePassword);
      m_pSavePassword.Dock = DockStyle.Top;
      m_pSavePassword.Location = new Point(12, 115);
      m_pSavePassword.Name = "m_pSavePassword";
      m_pSavePassword.Size = new Size(282, 24);
      m_pSavePassword.TabIndex = 8;
      //
      // m_cSavePassword
      //
      m_cSavePassword.Font = new Font("Tahoma", 8.25F);
      m_cSavePassword.ImeMode = ImeMode.NoControl;
      m_cSavePassword.Location = new Point(0, 0);
      m_cSavePassword.Name = "m_cSavePassword";
      m_cSavePassword.Size = new Size(184, 24);
      m_cSavePassword.TabIndex = 0;
      m_cSavePassword.Text = "&Save password";
      //
      // m_pPassword
      //
      m_pPassword.Controls.Add(m_tbPassword);
      m_pPassword.Controls.Add(m_lPassword);
      m_pPassword.Dock = DockStyle.Top;
      m_pPassword.Location = new Point(12, 91);
      m_pPassword.Name = "m_pPassword";
      m_pPassword.Size = new Size(282, 24);
      m_pPassword.TabIndex = 7;
      //
      // m_tbPassword
      //
      m_tbPassword.Font = new Font("Tahoma", 8.25F);
      m_tbPassword.ImeMode = ImeMode.NoControl;
      m_tbPassword.Location = new Point(91, 0);
      m_tbPassword.Name = "m_tbPassword";
      m_tbPassword.PasswordChar = '*';
      m_tbPassword.Size = new Size(181, 21);
      m_tbPassword.TabIndex = 1;
      //
      // m_lPassword
      //
      m_lPassword.Font = new Font("Tahoma", 8.25F);
      m_lPassword.ImeMode = ImeMode.NoControl;
      m_lPassword.Location = new Point(0, 0);
      m_lPassword.Name = "m_lPassword";
      m_lPassword.Size = new Size(94, 23);
      m_lPassword.TabIndex = 0;
      m_lPassword.Text = "&Password:";
      m_lPassword.TextAlign = ContentAlignment.MiddleLeft;
      //
      // m_pUsername
      //
      m_pUsername.Controls.Add(m_tbUserName);
      m_pUsername.Controls.Add(m_lUserName);
      m_pUsername.Dock = DockStyle.Top;
      m_pUsername.Location = new Point(12, 67);
      m_pUsername.Name = "m_pUsername";
      m_pUsername.Size = new Size(282, 24);
      m_pUsername.TabIndex = 11;
      //
      // m_tbUserName
      //
      m_tbUserName.Font = new Font("Tahoma", 8.25F);
      m_tbUserName.Location = new Point(91, 0);
      m_tbUserName.MaxLength = 30;
      m_tbUserName.Name = "m_tbUserName";
      m_tbUserName.Size = new Size(181, 21);
      m_tbUserName.TabIndex = 1;
      //
      // m_lUserName
      //
      m_lUserName.Font = new Font("Tahoma", 8.25F);
      m_lUserName.ImeMode = ImeMode.NoControl;
      m_lUserName.Location = new Point(0, 0);
      m_lUserName.Name = "m_lUserName";
      m_lUserName.Size = new Size(94, 23);
      m_lUserName.TabIndex = 0;
      m_lUserName.Text = "&User name:";
      m_lUserName.TextAlign = ContentAlignment.MiddleLeft;
      //
      // m_pConnName
      //
      m_pConnName.Controls.Add(m_lConnName);
      m_pConnName.Controls.Add(m_tbConnName);
      m_pConnName.Dock = DockStyle.Top;
      m_pConnName.Location = new Point(12, 12);
      m_pConnName.Name = "m_pConnName";
      m_pConnName.Size = new Size(282, 55);
      m_pConnName.TabIndex = 10;
      //
      // m_lConnName
      //
      m_lConnName.Font = new Font("Tahoma", 8.25F);
      m_lConnName.ImeMode = ImeMode.NoControl;
      m_lConnName.Location = new Point(0, 3);
      m_lConnName.Name = "m_lConnName";
      m_lConnName.Size = new Size(272, 23);
      m_lConnName.TabIndex = 0;
      m_lConnName.Text = "&Connection name:";
      m_lConnName.TextAlign = ContentAlignment.MiddleLeft;
      //
      // m_tbConnName
      //
      m_tbConnName.Font = new Font("Tahoma", 8.25F);
      m_tbConnName.Location = new Point(0, 28);
      m_tbConnName.Name = "m_tbConnName";
      m_tbConnName.ReadOnly = true;
      m_tbConnName.Size = new Size(272, 21);
      m_tbConnName.TabIndex = 1;
      //
      // m_pButtons
      //
      m_pButtons.Controls.Add(m_bOk);
      m_pButtons.Controls.Add(m_bCancel);
      m_pButtons.Controls.Add(m_bHelp);
      m_pButtons.Dock = DockStyle.Right;
      m_pButtons.Location = new Point(294, 12);
      m_pButtons.Name = "m_pButtons";
      m_pButtons.Size = new Size(96, 136);
      m_pButtons.TabIndex = 9;
      //
      // m_bOk
      //
      m_bOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      m_bOk.Font = new Font("Tahoma", 8.25F);
      m_bOk.ImeMode = ImeMode.NoControl;
      m_bOk.Location = new Point(6, 16);
      m_bOk.Name = "m_bOk";
      m_bOk.Size = new Size(75, 25);
      m_bOk.TabIndex = 0;
      m_bOk.Text = "OK";
      //
      // m_bCancel
      //
      m_bCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      m_bCancel.DialogResult = DialogResult.Cancel;
      m_bCancel.Font = new Font("Tahoma", 8.25F);
      m_bCancel.ImeMode = ImeMode.NoControl;
      m_bCancel.Location = new Point(6, 46);
      m_bCancel.Name = "m_bCancel";
      m_bCancel.Size = new Size(75, 25);
      m_bCancel.TabIndex = 1;
      m_bCancel.Text = "Cancel";
      //
      // m_bHelp
      //
      m_bHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      m_bHelp.Font = new Font("Tahoma", 8.25F);
      m_bHelp.ImeMode = ImeMode.NoControl;
      m_bHelp.Location = new Point(6, 76);
      m_bHelp.Name = "m_bHelp";
      m_bHelp.Size = new Size(75, 25);
      m_bHelp.TabIndex = 2;
      m_bHelp.Text = "&Help";
      m_bHelp.Click += new EventHandler(OnHelpButton_Click);
      //
      // OracleProviderConnectionPromptDialog
      //
      AcceptButton = m_bOk;
      CancelButton = m_bCancel;
      ClientSize = new Size(390, 148);
      Controls.Add(m_pSavePassword);
      Controls.Add(m_pPassword);
      Controls.Add(m_pUsername);
      Controls.Add(m_pConnName);
      Controls.Add(m_pButtons);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      Name = "OracleProviderConnectionPromptDialog";
      Padding = new Padding(12, 12, 0, 0);
      SizeGripStyle = SizeGripStyle.Hide;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Oracle Server Login";
      m_pSavePassword.ResumeLayout(false);
      m_pPassword.ResumeLayout(false);
      m_pPassword.PerformLayout();
      m_pUsername.ResumeLayout(false);
      m_pUsername.PerformLayout();
      m_pConnName.ResumeLayout(false);
      m_pConnName.PerformLayout();
      m_pButtons.ResumeLayout(false);
      ResumeLayout(false);
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Create an object of properties stored in an OracleConnectionProperty as a
    /// dictionary
    /// </summary>
    protected override IVsDataConnectionUIProperties CreateConnectionUIProperties()
    {
      // Parse the current connection string as an OracleConnectionProperty into a dictionary of settings
      OracleProviderConnectionProperties pOracleProperties = new OracleProviderConnectionProperties(this.ConnectionSupport.ConnectionString);

      // Return the dictionary of settings
      return pOracleProperties.ConnectionPropertiesAccessor;
    }

    /// <summary>
    /// Load connection properties from the Connection UI properties to controls on the
    /// TabPage.
    /// </summary>
    /// <remarks>
    /// The ConnectionUIProperties contain the "UserName" and "Password" settings 
    /// as well as any settings.
    /// </remarks>
    protected override void LoadProperties()
    {
      // Get the Connection UI Properties object
      OracleProviderConnectionPropertiesAccessor pOracleProperties = ConnectionUIProperties as OracleProviderConnectionPropertiesAccessor;
      // The bindings below need this exact accessor type, so any other object returned by
      // CreateConnectionUIProperties stops loading here.
      if (pOracleProperties == null)
      {
        throw new InvalidCastException("Unexpected ConnectionUIProperties type");
      }

      // Find an existing DataExplorer connection
      string sConnectionName;
      // The name stays empty when Data Explorer has no connection matching this provider and
      // connection string.
      sConnectionName = string.Empty;
      IVsDataExplorerConnection vDataExplorerConnection = OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(OracleProviderConstants.s_vProviderGuid, pOracleProperties.ToString(), false);
      if (vDataExplorerConnection != null)
      {
        sConnectionName = vDataExplorerConnection.DisplayName;
      }

      // Load the connection name
      m_tbConnName.DataBindings.Clear();
      // Binding to a plain string with no data member shows the name as a fixed value. The box is
      // read-only, so nothing flows back.
      m_tbConnName.DataBindings.Add("Text", sConnectionName, null);

      // Load the user name
      m_tbUserName.DataBindings.Clear();
      // All three bindings share one adapter, so every edit lands in the same accessor. The data
      // members are connection-string keywords such as "USER ID".
      OracleProviderConnectionPropertiesAccessorBindingAdapter vCPBindingAdapter = new OracleProviderConnectionPropertiesAccessorBindingAdapter(pOracleProperties);
      // OnPropertyChanged pushes each keystroke to the accessor at once, so SaveProperties sees
      // the latest text even if focus never leaves the box.
      m_tbUserName.DataBindings.Add("Text", vCPBindingAdapter, "USER ID", true, DataSourceUpdateMode.OnPropertyChanged);

      // Load any password settings
      m_tbPassword.DataBindings.Clear();
      m_tbPassword.DataBindings.Add("Text", vCPBindingAdapter, "PASSWORD", true, DataSourceUpdateMode.OnPropertyChanged);
      m_cSavePassword.DataBindings.Clear();
      // The checkbox maps to the "PERSIST SECURITY INFO" keyword, which controls whether the
      // password is kept in the saved connection string.
      m_cSavePassword.DataBindings.Add("Checked", vCPBindingAdapter, "PERSIST SECURITY INFO", true, DataSourceUpdateMode.OnPropertyChanged);

      // Set the dialog results of the OK and Cancel buttons
      m_bOk.DialogResult = DialogResult.OK;
      // The designer gives OK no DialogResult, so OK closes the dialog with a result only after
      // the properties are loaded.
      m_bCancel.DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// The connection string is updated before base.SaveProperties runs, so the base class saves
    /// the edited values.
    /// </summary>
    protected override void SaveProperties()
    {
      // Set the new connection string
      ConnectionSupport.ConnectionString = ((IVsDataConnectionProperties)ConnectionUIProperties).ToString();

      // Save the entered values, if not cancelled
      base.SaveProperties();
    }

    // Called when a user clicks the help button
    private void OnHelpButton_Click(object sender, EventArgs e)
    {
    }
    #endregion
  }
}
