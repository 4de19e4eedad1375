/*
 * Login prompt that shows the connection's display name read-only and lets the user edit the user
 * name, the password and the save-password flag. CreateConnectionUIProperties builds a properties
 * object from the current connection string. LoadProperties binds the controls to it through an
 * adapter keyed by connection-string names, and SaveProperties writes the edited string back to
 * ConnectionSupport. Both the Help button and F1 open one fixed help keyword, and errors from the
 * help service are not allowed to escape.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.PropertyDescriptors;
using Microsoft.VisualStudio.VSHelp;

 

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Provides a connection propmt dialog for Oracle provider include Oracle Data Provider for .NET (MELTALIN.NET) and Oracle Provider for OLE DB (OraOLEDB).
    /// </summary>
    class OracleProviderConnectionPromptDialog : DataConnectionPromptDialog
    {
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

        /// <summary>
        /// The designer captions are replaced with resource strings, with layout suspended so that
        /// all changes are applied in one pass.
        /// </summary>
        public OracleProviderConnectionPromptDialog()
        {
            InitializeComponent();

            SuspendLayout();
            MinimizeBox = false;
            MaximizeBox = false;
            HelpButton = false;

            m_bHelp.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
            m_bOk.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            m_bCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            m_cSavePassword.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSavePassword);
            m_lPassword.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPassword);
            m_lUserName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionUsername);
            m_lConnName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionConnectionName);

            Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionPasswordDialog);

            // Sends F1 to the same help topic as the Help button instead of the form's default
            // help behaviour.
            HelpRequested += new HelpEventHandler(OnHelpRequested);

            // Modify title bar and taskbar

            ShowInTaskbar = false;

            ResumeLayout();
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Docked panels are laid out from the last added back to the first: the button panel docks
        /// Right, then the connection-name, user-name, password and save-password panels stack from
        /// the top, as the Location values show.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pSavePassword = new Panel();
            this.m_cSavePassword = new CheckBox();
            this.m_pPassword = new Panel();
            this.m_tbPassword = new TextBox();
            this.m_lPassword = new Label();
            this.m_pUsername = new Panel();
            this.m_tbUserName = new TextBox();
            this.m_lUserName = new Label();
            this.m_pConnName = new Panel();
            this.m_lConnName = new Label();
            this.m_tbConnName = new TextBox();
            this.m_pButtons = new Panel();
            this.m_bOk = new Button();
            this.m_bCancel = new Button();
            this.m_bHelp = new Button();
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
            this.m_pSavePassword.Dock = DockStyle.Top;
            this.m_pSavePassword.Location = new System.Drawing.Point(12, 115);
            this.m_pSavePassword.Name = "m_pSavePassword";
            this.m_pSavePassword.Size = new System.Drawing.Size(282, 24);
            this.m_pSavePassword.TabIndex = 8;
            // 
            // m_cSavePassword
            // 
            this.m_cSavePassword.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_cSavePassword.ImeMode = ImeMode.NoControl;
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
            this.m_pPassword.Dock = DockStyle.Top;
            this.m_pPassword.Location = new System.Drawing.Point(12, 91);
            this.m_pPassword.Name = "m_pPassword";
            this.m_pPassword.Size = new System.Drawing.Size(282, 24);
            this.m_pPassword.TabIndex = 7;
            // 
            // m_tbPassword
            // 
            this.m_tbPassword.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_tbPassword.ImeMode = ImeMode.NoControl;
            this.m_tbPassword.Location = new System.Drawing.Point(91, 0);
            this.m_tbPassword.Name = "m_tbPassword";
            this.m_tbPassword.PasswordChar = '*';
            this.m_tbPassword.Size = new System.Drawing.Size(181, 21);
            this.m_tbPassword.TabIndex = 1;
            // 
            // m_lPassword
            // 
            this.m_lPassword.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lPassword.ImeMode = ImeMode.NoControl;
            this.m_lPassword.Location = new System.Drawing.Point(0, 0);
            this.m_lPassword.Name = "m_lPassword";
            this.m_lPassword.Size = new System.Drawing.Size(94, 23);
            this.m_lPassword.TabIndex = 0;
            this.m_lPassword.Text = "&Password:";
            this.m_lPassword.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_pUsername
            // 
            this.m_pUsername.Controls.Add(this.m_tbUserName);
            this.m_pUsername.Controls.Add(this.m_lUserName);
            this.m_pUsername.Dock = DockStyle.Top;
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
            this.m_lUserName.ImeMode = ImeMode.NoControl;
            this.m_lUserName.Location = new System.Drawing.Point(0, 0);
            this.m_lUserName.Name = "m_lUserName";
            this.m_lUserName.Size = new System.Drawing.Size(94, 23);
            this.m_lUserName.TabIndex = 0;
            this.m_lUserName.Text = "&User name:";
            this.m_lUserName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_pConnName
            // 
            this.m_pConnName.Controls.Add(this.m_lConnName);
            this.m_pConnName.Controls.Add(this.m_tbConnName);
            this.m_pConnName.Dock = DockStyle.Top;
            this.m_pConnName.Location = new System.Drawing.Point(12, 12);
            this.m_pConnName.Name = "m_pConnName";
            this.m_pConnName.Size = new System.Drawing.Size(282, 55);
            this.m_pConnName.TabIndex = 10;
            // 
            // m_lConnName
            // 
            this.m_lConnName.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lConnName.ImeMode = ImeMode.NoControl;
            this.m_lConnName.Location = new System.Drawing.Point(0, 3);
            this.m_lConnName.Name = "m_lConnName";
            this.m_lConnName.Size = new System.Drawing.Size(272, 23);
            this.m_lConnName.TabIndex = 0;
            this.m_lConnName.Text = "&Connection name:";
            this.m_lConnName.TextAlign = ContentAlignment.MiddleLeft;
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
            this.m_pButtons.Dock = DockStyle.Right;
            this.m_pButtons.Location = new System.Drawing.Point(294, 12);
            this.m_pButtons.Name = "m_pButtons";
            this.m_pButtons.Size = new System.Drawing.Size(96, 136);
            this.m_pButtons.TabIndex = 9;
            // 
            // m_bOk
            // 
            this.m_bOk.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.m_bOk.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_bOk.ImeMode = ImeMode.NoControl;
            this.m_bOk.Location = new System.Drawing.Point(6, 16);
            this.m_bOk.Name = "m_bOk";
            this.m_bOk.Size = new System.Drawing.Size(75, 25);
            this.m_bOk.TabIndex = 0;
            this.m_bOk.Text = "OK";
            // 
            // m_bCancel
            // 
            this.m_bCancel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.m_bCancel.DialogResult = DialogResult.Cancel;
            this.m_bCancel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_bCancel.ImeMode = ImeMode.NoControl;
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
            this.m_bHelp.ImeMode = ImeMode.NoControl;
            this.m_bHelp.Location = new System.Drawing.Point(6, 76);
            this.m_bHelp.Name = "m_bHelp";
            this.m_bHelp.Size = new System.Drawing.Size(75, 25);
            this.m_bHelp.TabIndex = 2;
            this.m_bHelp.Text = "&Help";
            this.m_bHelp.Click += new EventHandler(OnHelpButton_Click);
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
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "OracleProviderConnectionPromptDialog";
            this.Padding = new Padding(12, 12, 0, 0);
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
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
        #endregion

        protected override IVsDataConnectionUIProperties CreateConnectionUIProperties()
        {
            // The accessor returned here is the object LoadProperties later expects to find in
            // ConnectionUIProperties.
            return new OracleProviderConnectionProperties(((OracleProviderConnectionSupport)ConnectionSupport).OracleDbProvider,ConnectionSupport.ConnectionString).ConnectionPropertiesAccessor;
        }

        protected override void LoadProperties()
        {
            OracleProviderConnectionPropertiesAccessor accessor = ConnectionUIProperties as OracleProviderConnectionPropertiesAccessor;
            // Any other ConnectionUIProperties type cannot be bound by name, so it is rejected at
            // once.
            if (accessor == null)
                throw new InvalidCastException("Unexpected ConnectionUIProperties type");

            string displayName = string.Empty;
            Guid providerGuid = Guid.Empty;
            // The provider GUID is picked by provider kind, so the lookup searches the right group
            // of existing explorer connections; any provider other than OracleDataAccessDbProvider
            // uses the thin GUID.
            if (((OracleProviderConnectionSupport)ConnectionSupport).OracleDbProvider == Oracle.Management.Omo.DbProvider.OracleDataAccessDbProvider)
                providerGuid = Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid;
            else
                providerGuid = Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid;
            IVsDataExplorerConnection connection = OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(providerGuid, accessor.ToString(), false);
            // When no matching connection is found, the name box shows an empty string.
            if (connection != null)
              displayName = connection.DisplayName;
            m_tbConnName.DataBindings.Clear();
            // Binding to the string itself with a null member shows it as a fixed value.
            m_tbConnName.DataBindings.Add("Text", displayName, null);

            m_tbUserName.DataBindings.Clear();

            OracleProviderConnectionPropertiesAccessorBindingAdapter adapter = new OracleProviderConnectionPropertiesAccessorBindingAdapter(accessor);
            // OnPropertyChanged pushes each edit into the accessor as it is typed, so the values
            // are current by the time SaveProperties runs.
            m_tbUserName.DataBindings.Add("Text", adapter, "USER ID", true, DataSourceUpdateMode.OnPropertyChanged);

            m_tbPassword.DataBindings.Clear();
            m_tbPassword.DataBindings.Add("Text", adapter, "PASSWORD", true, DataSourceUpdateMode.OnPropertyChanged);

            m_cSavePassword.DataBindings.Clear();
            m_cSavePassword.DataBindings.Add("Checked", adapter, "PERSIST SECURITY INFO", true, DataSourceUpdateMode.OnPropertyChanged);

            // The OK button is given its DialogResult only here, after the bindings exist.
            m_bOk.DialogResult = DialogResult.OK;
            m_bCancel.DialogResult = DialogResult.Cancel;
        }

        protected override void SaveProperties()
        {
            // The accessor's string form becomes the new connection string before the base save
            // runs.
            ConnectionSupport.ConnectionString = ((IVsDataConnectionProperties)ConnectionUIProperties).ToString();
            base.SaveProperties();
        }

        private void OnHelpButton_Click(Object sender, EventArgs e)
        {
            try
            {
                DisplayF1Help("Oracle.ODT.VSDevTools.Server_Login");
            }
            catch (Exception)
            {
                // ignore all context help exceptions
            }
        }

        /// <summary>
        /// Shared by both help paths; a null Help service is skipped and any exception is
        /// discarded.
        /// </summary>
        public static void DisplayF1Help(string uniqueF1Keyword)
        {
            try
            {
                Help hlp = OracleProviderUtilities.VSGPkg.ServiceProvider.GetHelp();
                if (hlp != null)
                {
                    hlp.DisplayTopicFromF1Keyword(uniqueF1Keyword);
                }
            }
            catch (Exception )
            {
                // ignore all context help exceptions
            }
        }
        #region OnButtonClick Methods

        private void OnHelpRequested(Object sender, HelpEventArgs e)
        {
            // Overriding the default behavior of showing help on calling the form
            try
            {
                DisplayF1Help("Oracle.ODT.VSDevTools.Server_Login");
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                e.Handled = false;
                return;
            }
            // Handled is set to true only when the help call returns normally; if it throws, the
            // exception is logged and Handled stays false.
            e.Handled = true;
        }
        #endregion

    }  // class OracleProviderConnectionPromptDialog
}
