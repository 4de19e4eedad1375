/*
 * Shows a small modal login dialog for an existing Oracle data connection, with fields for user
 * name, password and a save-password check box. CreateConnectionUIProperties builds a properties
 * accessor from the current connection string. LoadProperties binds the controls to that accessor
 * through a binding adapter, and shows the connection's display name found through the data
 * explorer connection manager. SaveProperties writes the edited properties back as the connection
 * string. The Help button and F1 both open one help keyword, and help errors are caught instead of
 * propagating.
 */
#region Using Directives

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

#endregion Using Directives

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderConnectionPromptDialog : DataConnectionPromptDialog
  {
    #region Controls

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

    #endregion Controls

    public OracleProviderConnectionPromptDialog()
    {
        InitializeComponent();
        // Layout is suspended after InitializeComponent so the resource caption changes below are
        // laid out once, at ResumeLayout.
        base.SuspendLayout();

        base.MinimizeBox = false;
        base.MaximizeBox = false;
        base.HelpButton = false;

        // Resource strings replace the English captions set in InitializeComponent.
        m_bHelp.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
        m_bOk.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
        m_bCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
        m_cSavePassword.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSavePassword);
        m_lPassword.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPassword);
        m_lUserName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionUsername);
        m_lConnName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionConnectionName);
        this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionPasswordDialog);

        // F1 raises HelpRequested even though HelpButton is false, so the keyboard still reaches
        // the same help topic as the Help button.
        this.HelpRequested += new HelpEventHandler(OnHelpRequested);
        base.ShowInTaskbar = false;
        base.ResumeLayout();
    }

    #region UI Design

    private void InitializeComponent()
    {
      this.m_pSavePassword = new System.Windows.Forms.Panel();
      this.m_cSavePassword = new System.Windows.Forms.CheckBox();
      this.m_pPassword = new System.Windows.Forms.Panel();
      this.m_tbPassword = new System.Windows.Forms.TextBox();
      this.m_lPassword = new System.Windows.Forms.Label();
      this.m_pUsername = new System.Windows.Forms.Panel();
      this.m_tbUserName = new System.Windows.Forms.TextBox();
      this.m_lUserName = new System.Windows.Forms.Label();
      this.m_pConnName = new System.Windows.Forms.Panel();
      this.m_lConnName = new System.Windows.Forms.Label();
      this.m_tbConnName = new System.Windows.Forms.TextBox();
      this.m_pButtons = new System.Windows.Forms.Panel();
      this.m_bOk = new System.Windows.Forms.Button();
      this.m_bCancel = new System.Windows.Forms.Button();
      this.m_bHelp = new System.Windows.Forms.Button();
      this.m_pSavePassword.SuspendLayout();
      this.m_pPassword.SuspendLayout();
      this.m_pUsername.SuspendLayout();
      this.m_pConnName.SuspendLayout();
      this.m_pButtons.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_pSavePassword
      // 
      this.m_pSavePassword.Controls.Add(this.m_cSavePassword);
      this.m_pSavePassword.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_pSavePassword.Location = new System.Drawing.Point(12, 115);
      this.m_pSavePassword.Name = "m_pSavePassword";
      this.m_pSavePassword.Size = new System.Drawing.Size(282, 24);
      this.m_pSavePassword.TabIndex = 8;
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
      // m_pPassword
      // 
      this.m_pPassword.Controls.Add(this.m_tbPassword);
      this.m_pPassword.Controls.Add(this.m_lPassword);
      this.m_pPassword.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_pPassword.Location = new System.Drawing.Point(12, 91);
      this.m_pPassword.Name = "m_pPassword";
      this.m_pPassword.Size = new System.Drawing.Size(282, 24);
      this.m_pPassword.TabIndex = 7;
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
      // m_pUsername
      // 
      this.m_pUsername.Controls.Add(this.m_tbUserName);
      this.m_pUsername.Controls.Add(this.m_lUserName);
      this.m_pUsername.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_pUsername.Location = new System.Drawing.Point(12, 67);
      this.m_pUsername.Name = "m_pUsername";
      this.m_pUsername.Size = new System.Drawing.Size(282, 24);
      this.m_pUsername.TabIndex = 11;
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
      // m_pConnName
      // 
      this.m_pConnName.Controls.Add(this.m_lConnName);
      this.m_pConnName.Controls.Add(this.m_tbConnName);
      this.m_pConnName.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_pConnName.Location = new System.Drawing.Point(12, 12);
      this.m_pConnName.Name = "m_pConnName";
      this.m_pConnName.Size = new System.Drawing.Size(282, 55);
      this.m_pConnName.TabIndex = 10;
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
      // m_tbConnName
      // 
      this.m_tbConnName.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_tbConnName.Location = new System.Drawing.Point(0, 28);
      this.m_tbConnName.Name = "m_tbConnName";
      this.m_tbConnName.ReadOnly = true;
      this.m_tbConnName.Size = new System.Drawing.Size(272, 21);
      this.m_tbConnName.TabIndex = 1;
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
      this.m_pButtons.TabIndex = 9;
      // 
      // m_bOk
      // 
      this.m_bOk.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_bOk.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_bOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_bOk.Location = new System.Drawing.Point(6, 16);
      this.m_bOk.Name = "m_bOk";
      this.m_bOk.Size = new System.Drawing.Size(75, 25);
      this.m_bOk.TabIndex = 0;
      this.m_bOk.Text = "OK";
      // 
      // m_bCancel
      // 
      this.m_bCancel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_bCancel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_bCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_bCancel.Location = new System.Drawing.Point(6, 46);
      this.m_bCancel.Name = "m_bCancel";
      this.m_bCancel.Size = new System.Drawing.Size(75, 25);
      this.m_bCancel.TabIndex = 1;
      this.m_bCancel.Text = "Cancel";
      // 
      // m_bHelp
      // 
      this.m_bHelp.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_bHelp.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_bHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_bHelp.Location = new System.Drawing.Point(6, 76);
      this.m_bHelp.Name = "m_bHelp";
      this.m_bHelp.Size = new System.Drawing.Size(75, 25);
      this.m_bHelp.TabIndex = 2;
      this.m_bHelp.Text = "&Help";
      this.m_bHelp.Click += new System.EventHandler(this.OnHelpButton_Click);
      // 
      // OracleProviderConnectionPromptDialog
      // 
      this.AcceptButton = this.m_bOk;
      this.CancelButton = this.m_bCancel;
      this.ClientSize = new System.Drawing.Size(390, 148);
      this.Controls.Add(this.m_pSavePassword);
      this.Controls.Add(this.m_pPassword);
      this.Controls.Add(this.m_pUsername);
      this.Controls.Add(this.m_pConnName);
      this.Controls.Add(this.m_pButtons);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "OracleProviderConnectionPromptDialog";
      this.Padding = new System.Windows.Forms.Padding(12, 12, 0, 0);
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Oracle Server Login";
      this.m_pSavePassword.ResumeLayout(false);
      this.m_pPassword.ResumeLayout(false);
      this.m_pPassword.PerformLayout();
      this.m_pUsername.ResumeLayout(false);
      this.m_pUsername.PerformLayout();
      this.m_pConnName.ResumeLayout(false);
      this.m_pConnName.PerformLayout();
      this.m_pButtons.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion UI Design

    #region Overrides
    protected override IVsDataConnectionUIProperties CreateConnectionUIProperties()
    {
      // The cast requires ConnectionSupport to be an OracleProviderConnectionSupport; any other
      // type throws InvalidCastException here.
      return new OracleProviderConnectionProperties(((OracleProviderConnectionSupport)ConnectionSupport).OracleDbProvider, ConnectionSupport.ConnectionString).ConnectionPropertiesAccessor;
    }

    protected override void LoadProperties()
    {
      OracleProviderConnectionPropertiesAccessor conProps = ConnectionUIProperties as OracleProviderConnectionPropertiesAccessor;
      if (conProps == null) throw new InvalidCastException("Unexpected ConnectionUIProperties type");
      string connName = string.Empty;

      Guid providerGuid = Guid.Empty;
      // The lookup must use the provider Guid the connection was registered under:
      // OracleDataAccessDbProvider maps to the DDEX2 Guid, and every other provider maps to the
      // thin Guid.
      if (((OracleProviderConnectionSupport)ConnectionSupport).OracleDbProvider == DbProvider.OracleDataAccessDbProvider)
      {
        providerGuid = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid;
      }
      else
      {
        providerGuid = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid;
      }
      IVsDataExplorerConnection vdec = OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(providerGuid, conProps.ToString(), false);
      // With no matching connection, connName stays empty and the read-only name box shows
      // nothing.
      if (vdec != null)
      {
        connName = vdec.DisplayName;
      }

      // Each binding is cleared before being added, because adding a second binding for the same
      // property throws if LoadProperties runs again.
      m_tbConnName.DataBindings.Clear();
      m_tbConnName.DataBindings.Add("Text", connName, null);

      m_tbUserName.DataBindings.Clear();
      OracleProviderConnectionPropertiesAccessorBindingAdapter adapter = new OracleProviderConnectionPropertiesAccessorBindingAdapter(conProps);
      // OnPropertyChanged pushes every keystroke into the accessor, so SaveProperties sees current
      // values even if focus never leaves the box.
      m_tbUserName.DataBindings.Add("Text", adapter, "USER ID", true, DataSourceUpdateMode.OnPropertyChanged);

      m_tbPassword.DataBindings.Clear();
      m_tbPassword.DataBindings.Add("Text", adapter, "PASSWORD", true, DataSourceUpdateMode.OnPropertyChanged);

      m_cSavePassword.DataBindings.Clear();
      m_cSavePassword.DataBindings.Add("Checked", adapter, "PERSIST SECURITY INFO", true, DataSourceUpdateMode.OnPropertyChanged);

      m_bOk.DialogResult = DialogResult.OK;
      m_bCancel.DialogResult = DialogResult.Cancel;
    }

    protected override void SaveProperties()
    {
      // The accessor's ToString becomes the new connection string, carrying the edited user ID,
      // password and persist flag before the base save runs.
      ConnectionSupport.ConnectionString = ((IVsDataConnectionProperties)ConnectionUIProperties).ToString();
      base.SaveProperties();
    }

    #endregion Overrides

    #region Help

    /// <summary>
    /// Help button clicked
    /// </summary>
    private void OnHelpButton_Click(object sender, EventArgs e)
    {
      try
      {
        DisplayF1Help("Oracle.RENRELOR.VSDevTools.Server_Login");
      }
      catch (System.Exception)
      {
      }
    }

    /// <summary>
    /// Does nothing when the help service is null, and catches every exception, so callers never
    /// see a failure from this method.
    /// </summary>
    public static void DisplayF1Help(string uniqueF1Keyword)
    {
      try
      {
        Microsoft.VisualStudio.VSHelp.Help help = OracleProviderUtilities.VSGPkg.ServiceProvider.GetHelp();
        if (help != null)
        {
          help.DisplayTopicFromF1Keyword(uniqueF1Keyword);
        }
      }
      catch (Exception)
      {
      }
    }

    private void OnHelpRequested(object sender, HelpEventArgs e)
    {
      try
      {
        OracleProviderConnectionPromptDialog.DisplayF1Help("Oracle.RENRELOR.VSDevTools.Server_Login");
      }
      catch (System.Exception exception)
      {
        OracleSVCDbg.WriteLine(exception);
        e.Handled = false;
        return;
      }
      // Marking the event handled stops the default help processing from running after the topic
      // has been shown.
      e.Handled = true;
    }

    #endregion Help
  }
}
