/*
 * A modal login dialog that shows a connection name and read-only user name, takes a password, and
 * offers a save-password checkbox. All of these are two-way bound to the first row of the
 * "Connection" table in the passed-in object's DataSet. The panels' visibility follows that row's
 * boolean "OEConn" column, and the form height is set from the same flag. The save-password panel
 * is then forced hidden after binding. OK and Cancel close the form with the matching
 * DialogResult. Help, by button or F1, opens one fixed help topic.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Oracle.VsDevTools;


namespace Oracle.VsDevTools
{
    public sealed class OracleUIVPasswordDialog : OracleUIVDialogBase
    {
        private System.Windows.Forms.TextBox m_tbConnName;
        private System.Windows.Forms.Button m_bHelp;
        private System.Windows.Forms.Button m_bCancel;
        private System.Windows.Forms.Button m_bOk;
        private System.Windows.Forms.CheckBox m_cSavePassword;
        private System.Windows.Forms.TextBox m_tbPassword;
        private System.Windows.Forms.TextBox m_tbUserName;
        private System.Windows.Forms.Label m_lPassword;
        private System.Windows.Forms.Label m_lUserName;
        private System.Windows.Forms.Label m_lConnName;
        private System.Windows.Forms.Panel m_pConnName;
        private System.Windows.Forms.Panel m_pButtons;
        private System.Windows.Forms.Panel m_pPassword;
        private System.Windows.Forms.Panel m_pUsername;
        private System.Windows.Forms.Panel m_pSavePassword;

        /// <summary>
        /// Set only by the constructor that takes it; the parameterless constructor leaves it null,
        /// so UpdateHeight must not run on such an instance.
        /// </summary>
        OracleUILPasswordDialog m_uil;


        /// <summary>
        /// Docked panels are laid out from the last-added control backwards: the buttons dock right
        /// first, then the Top panels stack as connection name, user name, password, save password.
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
            this.m_tbConnName.Location = new System.Drawing.Point(0, 16);
            this.m_tbConnName.Name = "m_tbConnName";
            this.m_tbConnName.ReadOnly = true;
            this.m_tbConnName.Size = new System.Drawing.Size(272, 21);
            this.m_tbConnName.TabIndex = 1;
            this.m_tbConnName.Text = "";
            // 
            // m_bHelp
            // 
            this.m_bHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_bHelp.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_bHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_bHelp.Location = new System.Drawing.Point(12, 60);
            this.m_bHelp.Name = "m_bHelp";
            this.m_bHelp.Size = new System.Drawing.Size(75, 25);
            this.m_bHelp.TabIndex = 2;
            this.m_bHelp.Text = "&Help";
            this.m_bHelp.Click += new System.EventHandler(this.OnHelpButton_Click);
            // 
            // m_bCancel
            // 
            this.m_bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_bCancel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_bCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_bCancel.Location = new System.Drawing.Point(12, 30);
            this.m_bCancel.Name = "m_bCancel";
            this.m_bCancel.Size = new System.Drawing.Size(75, 25);
            this.m_bCancel.TabIndex = 1;
            this.m_bCancel.Text = "Cancel";
            // 
            // m_bOk
            // 
            this.m_bOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_bOk.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_bOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_bOk.Location = new System.Drawing.Point(12, 0);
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
            this.m_tbPassword.Location = new System.Drawing.Point(90, 0);
            this.m_tbPassword.Name = "m_tbPassword";
            this.m_tbPassword.PasswordChar = '*';
            this.m_tbPassword.Size = new System.Drawing.Size(182, 21);
            this.m_tbPassword.TabIndex = 1;
            this.m_tbPassword.Text = "";
            // 
            // m_tbUserName
            // 
            this.m_tbUserName.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_tbUserName.Location = new System.Drawing.Point(90, 0);
            this.m_tbUserName.MaxLength = 30;
            this.m_tbUserName.Name = "m_tbUserName";
            this.m_tbUserName.ReadOnly = true;
            this.m_tbUserName.Size = new System.Drawing.Size(181, 21);
            this.m_tbUserName.TabIndex = 1;
            this.m_tbUserName.Text = "";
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
            this.m_lConnName.Location = new System.Drawing.Point(0, -8);
            this.m_lConnName.Name = "m_lConnName";
            this.m_lConnName.Size = new System.Drawing.Size(112, 23);
            this.m_lConnName.TabIndex = 0;
            this.m_lConnName.Text = "&Connection name:";
            this.m_lConnName.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_pConnName
            // 
            this.m_pConnName.Controls.Add(this.m_lConnName);
            this.m_pConnName.Controls.Add(this.m_tbConnName);
            this.m_pConnName.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pConnName.Location = new System.Drawing.Point(12, 12);
            this.m_pConnName.Name = "m_pConnName";
            this.m_pConnName.Size = new System.Drawing.Size(282, 40);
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
            this.m_pButtons.Size = new System.Drawing.Size(96, 119);
            this.m_pButtons.TabIndex = 4;
            // 
            // m_pPassword
            // 
            this.m_pPassword.Controls.Add(this.m_tbPassword);
            this.m_pPassword.Controls.Add(this.m_lPassword);
            this.m_pPassword.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pPassword.Location = new System.Drawing.Point(12, 76);
            this.m_pPassword.Name = "m_pPassword";
            this.m_pPassword.Size = new System.Drawing.Size(282, 24);
            this.m_pPassword.TabIndex = 2;
            // 
            // m_pSavePassword
            // 
            this.m_pSavePassword.Controls.Add(this.m_cSavePassword);
            this.m_pSavePassword.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pSavePassword.Location = new System.Drawing.Point(12, 100);
            this.m_pSavePassword.Name = "m_pSavePassword";
            this.m_pSavePassword.Size = new System.Drawing.Size(282, 24);
            this.m_pSavePassword.TabIndex = 3;
            // 
            // m_pUsername
            // 
            this.m_pUsername.Controls.Add(this.m_tbUserName);
            this.m_pUsername.Controls.Add(this.m_lUserName);
            this.m_pUsername.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pUsername.Location = new System.Drawing.Point(12, 52);
            this.m_pUsername.Name = "m_pUsername";
            this.m_pUsername.Size = new System.Drawing.Size(282, 24);
            this.m_pUsername.TabIndex = 6;
            // 
            // OracleUIVPasswordDialog
            // 
            this.AcceptButton = this.m_bOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_bCancel;
            this.ClientSize = new System.Drawing.Size(390, 131);
            this.Controls.Add(this.m_pSavePassword);
            this.Controls.Add(this.m_pPassword);
            this.Controls.Add(this.m_pUsername);
            this.Controls.Add(this.m_pConnName);
            this.Controls.Add(this.m_pButtons);
            this.DockPadding.Left = 12;
            this.DockPadding.Top = 12;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OracleUIVPasswordDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Oracle Server Login";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.m_pConnName.ResumeLayout(false);
            this.m_pButtons.ResumeLayout(false);
            this.m_pPassword.ResumeLayout(false);
            this.m_pSavePassword.ResumeLayout(false);
            this.m_pUsername.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Builds only the designer layout, with its hard-coded captions, no data bindings and no
        /// height adjustment.
        /// </summary>
        public OracleUIVPasswordDialog()
        {
            // Initalize controls
            InitializeComponent();

         
        }

        /// <summary>
        /// The order matters: controls must exist before captions and bindings are applied, and
        /// m_uil must be set before UpdateHeight reads its table.
        /// </summary>
        public OracleUIVPasswordDialog(OracleUILPasswordDialog uil)
        {
            // Suspend while initalizing controls
            SuspendLayout();

            // Initalize controls
            InitializeComponent();
            
            // Labels
            this.m_bHelp.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
            this.m_bOk.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            this.m_bCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            this.m_cSavePassword.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSavePassword);
            this.m_lPassword.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPassword);
            this.m_lUserName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionUsername);
            this.m_lConnName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionConnectionName);
            this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionPasswordDialog);

            // Continue control layout
            ResumeLayout();            
            
            
            // VSG
            m_uil = uil;
            
            // Create data bindings
            DataTable table = m_uil.DataSet.Tables["Connection"];

            // UIL
            m_tbConnName.DataBindings.Add("Text", table, "Name");
            // When OEConn is false, these bindings hide the connection-name, user-name and
            // save-password panels, leaving only the password row.
            m_pConnName.DataBindings.Add("Visible", table, "OEConn");

            m_tbUserName.DataBindings.Add("Text", table, "UserId");
            m_pUsername.DataBindings.Add("Visible", table, "OEConn");

            // Text typed here is written back to the row's Password column through the binding.
            m_tbPassword.DataBindings.Add("Text", table, "Password");
            m_pSavePassword.DataBindings.Add("Visible", table, "OEConn");
            m_cSavePassword.DataBindings.Add("Checked", table, "SavePassword");
            
            // Adjust dlg height
            UpdateHeight();
            // Re-applies the height whenever the save-password panel is shown or hidden, including
            // the forced hide below.
            m_pSavePassword.VisibleChanged += new EventHandler(this.UpdateHeight);
            // Without this, pressing OK would not close the modal dialog with an OK result.
            m_bOk.DialogResult = DialogResult.OK;
            m_bCancel.DialogResult = DialogResult.Cancel;
            
            // Saving passwords is not supported:
            // there is no code path under which this panel should be shown.
            //
            m_pSavePassword.Visible = false;

            // Populate Tooltip controls
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);

        }

        /// <summary>
        /// Event-handler wrapper so a failure while resizing is logged rather than thrown from the
        /// event.
        /// </summary>
        private void UpdateHeight(object sender,  EventArgs e)
        {
            try
            {
                UpdateHeight();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
        }

        private void UpdateHeight()
        {
            // Requires at least one row and a non-null boolean OEConn; otherwise this throws, and
            // from the constructor that exception is not caught.
            DataRow row = m_uil.DataSet.Tables["Connection"].Rows[0];

            bool isOracle = (bool)row["OEConn"];
            // For example, OEConn true gives a 160-pixel height, and false gives 128.
            if (isOracle)
            {
                // Node connection show save password option
                this.Height = 160;
            }
            else
            {
                // DataSource connection don't show save password option
                this.Height = 128;
            }

        }

        private void OnHelpButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Any failure to open help is caught and ignored, so the dialog stays usable.
                DisplayF1Help("Oracle.ODT.VSDevTools.Server_Login");
            }
            catch (Exception ex)
            {
                string temp = ex.Message;
            }
        }

        /// <summary>
        /// Use by the F1 help
        /// </summary>
        private void OnHelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                DisplayF1Help("Oracle.ODT.VSDevTools.Server_Login");
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                // Leaving Handled false lets the default help handling run when the custom help
                // could not be shown.
                e.Handled = false;
                return;
            }

            e.Handled = true;
        }


    }
}
