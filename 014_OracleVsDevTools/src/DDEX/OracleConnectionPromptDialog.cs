/*
 * A login dialog that asks for a user name, password and save-password choice before a data
 * connection opens. On Load it parses the connection string from ConnectionSupport into
 * m_vConnectionProperties, fills in a connection name and binds the input controls to that object.
 * When the dialog closes with OK, OnClosing writes the edited properties back as the new
 * connection string. The help button and F1 both go through DisplayF1Help, which swallows
 * help-system failures.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.VisualStudio.VSHelp;

namespace Oracle.VsDevTools.DDEX
{
	// Summary description for OracleConnectionPromptDialog.
	internal class OracleConnectionPromptDialog : Microsoft.VisualStudio.Data.DataConnectionPromptDialog
	{
		/// <summary>
		/// Holds the edited connection settings; Load replaces it, so bindings and OnClosing share
		/// one instance.
		/// </summary>
		private OracleConnectionProperties m_vConnectionProperties;

		/// <summary>
		/// Creates the properties from the connection string on first read, for any use before Load
		/// has set the field.
		/// </summary>
		private OracleConnectionProperties ConnectionProperties
		{
			get
			{
				if (null == m_vConnectionProperties)
				{
					m_vConnectionProperties = new OracleConnectionProperties(this.ConnectionSupport.ConnectionString);
				}
				return m_vConnectionProperties;
			}
		}

		public OracleConnectionPromptDialog()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		private void OnHelpButton_Click(object sender, System.EventArgs e)
		{
			// Handle exception when the F1Keyword does not match any page.
			try
			{
				// Any failure to show the topic is ignored, so clicking Help never raises an
				// error.
				DisplayF1Help(@"Oracle.ODT.VSDevTools.Server_Login");
			}
			catch ( Exception ) // Swallow potential exception of missing F1Keyword
			{
			}
		}

		private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
		{
			try
			{
				DisplayF1Help(@"Oracle.ODT.VSDevTools.Server_Login");
			}
			catch (Exception ex) // Swallow exception from missing F1Keyword
			{
				OracleSVCDbg.WriteLine(ex);

				// Leaving Handled false lets the form's default help handling run after a failed
				// lookup.
				e.Handled = false; // Potential exception has been swallowed. Escape back to false.

				// No more handling for this request.
				return;
			}

			// Indicate no further handling should occur as we have handled the F1Help request.
			e.Handled = true;
		}

		private void OracleConnectionPromptDialog_Load(object sender, System.EventArgs e)
		{
			// ConnectionSupport must be an OracleConnectionSupport; the cast result is used below
			// without a null check.
			OracleConnectionSupport oConnectionSupport = this.ConnectionSupport as OracleConnectionSupport;
			// Rebuilt here even if the getter already built one, so editing starts from the
			// current connection string.
			m_vConnectionProperties = new OracleConnectionProperties(oConnectionSupport.ConnectionString);

			// update panel contents
			Microsoft.VisualStudio.Data.DataExplorerConnection oExplorerConnection =
				OracleProviderUtilities.ExplorerConnectionManager.FindConnection(OracleProviderUtilities.s_vFilterProvider, oConnectionSupport.ConnectionString, false);

			// If Server Explorer already has a connection with this string, its display name is
			// copied to both the dialog properties and the persisted data.
			if (null != oExplorerConnection)
			{
				m_vConnectionProperties.ConnectionName =
				oConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName =
					oExplorerConnection.DisplayName;
			}
			else
			{
				// otherwise, use the connection name given by the user or otherwise, user id

				if (string.IsNullOrEmpty(oConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName))
				{
					// The last-used name is applied only when no connection name has been
					// persisted.
					m_vConnectionProperties.ConnectionName =
					oConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName =
						OracleConnectionUIControl.LastConnectionName;

					// For a default login without schema filter, show the user's own schema.
					if (string.Compare(m_vConnectionProperties.DBAPrivilege, "Default", StringComparison.InvariantCultureIgnoreCase) == 0 &&
						null == oConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.Schemas)
					{
						// Example: with DBAPrivilege "default" (matched case-insensitively), user
						// ID "APP" and no schema filter, Schemas becomes { "APP" }.
						oConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.Schemas = new string[] { m_vConnectionProperties.UserID };
					}
				}
			}

			this.MinimizeBox = false;
			this.MaximizeBox = false;
			// The title-bar help button is hidden; help stays reachable through m_bHelp and the
			// HelpRequested handler.
			this.HelpButton = false;

			// Localized resource strings replace the captions set in InitializeComponent.
			m_bHelp.Text     = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
			m_bOk.Text		 = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
			m_bCancel.Text	 = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);

			m_cSavePassword.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSavePassword);

			m_lPassword.Text	 = OracleSVCRes.GetString(OracleRESStr.CaptionPassword);
			m_lUserName.Text	 = OracleSVCRes.GetString(OracleRESStr.CaptionUsername);
			m_lConnName.Text	 = OracleSVCRes.GetString(OracleRESStr.CaptionConnectionName);
                
			this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionPasswordDialog);

			this.ResumeLayout();

			// Don't do Verify on the connection name because it may have been modified and verified by another control.
			//
			this.m_tbConnName.DataBindings.Clear();
			// Uses the default update mode, so the name is pushed on validation rather than per
			// keystroke; the text box is read-only anyway.
			this.m_tbConnName.DataBindings.Add("Text", oConnectionSupport.ConnectionPersistentData.ConnectionDataProperties, "ConnectionName");

			// We use OnPropertyChanged so that the m_vConnectionProperties object will be updated per keystroke.
			this.m_tbUserName.DataBindings.Clear();
			// Binds by the connection-string key name "USER ID" on ConnectionProperties.
			this.m_tbUserName.DataBindings.Add("Text", this.ConnectionProperties, "USER ID", true, DataSourceUpdateMode.OnPropertyChanged);

			this.m_tbPassword.DataBindings.Clear();
			this.m_tbPassword.DataBindings.Add("Text", this.ConnectionProperties, "PASSWORD", true, DataSourceUpdateMode.OnPropertyChanged);

			this.m_cSavePassword.DataBindings.Clear();
			// The check box writes the PERSIST SECURITY INFO key, which decides whether the
			// password is kept.
			this.m_cSavePassword.DataBindings.Add("Checked", this.ConnectionProperties, "PERSIST SECURITY INFO", true, DataSourceUpdateMode.OnPropertyChanged);

			// Explicit DialogResult. Otherwise, the dialog result is assumed to be completed ok.
			this.m_bOk.DialogResult = DialogResult.OK;
			this.m_bCancel.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Asks the package's service provider for the help service, shows the topic when one is
		/// returned, and discards any exception.
		/// </summary>
		public static void DisplayF1Help(string uniqueF1Keyword)
		{
			try
			{
				Microsoft.VisualStudio.VSHelp.Help vsHelp = OracleProviderUtilities.VSGPkg.ServiceProvider.GetHelp();
				
				if (null != vsHelp)
				{
					vsHelp.DisplayTopicFromF1Keyword(uniqueF1Keyword);
				}
			}
			catch ( Exception ) // Swallow exception from missing F1Keyword
			{
			}
		}

		private void OnClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Only OK commits; Cancel or closing the window leaves the connection string as it
			// was.
			if(this.DialogResult == DialogResult.OK)
			{
				// actually set the connection string
				this.ConnectionSupport.ConnectionString = this.m_vConnectionProperties.ToFullString(); // Need final SavePassword/PersistSecurityInfo tuned copy.
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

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
		private System.Windows.Forms.Panel m_pButtons;
		private System.Windows.Forms.Label m_lConnName;
		private System.Windows.Forms.Panel m_pSavePassword;
		private System.Windows.Forms.Panel m_pUsername;
		private System.Windows.Forms.Label m_lUserName;
		private System.Windows.Forms.Panel m_pConnName;

		/// <summary>
		/// Panels docked to the top stack the rows in reverse order of Controls.Add, and the button
		/// panel is docked right. The method also sets AcceptButton to OK and CancelButton to
		/// Cancel, and wires the Load, FormClosing and HelpRequested handlers.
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
			this.m_bHelp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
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
			this.m_bCancel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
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
			this.m_bOk.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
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
	}
}
