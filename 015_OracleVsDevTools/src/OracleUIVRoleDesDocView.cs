using System;
using System.Text;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.TextManager.Interop;

    /// <summary>
    /// Role designer document view
    /// </summary>
    public class OracleUIVRoleDesDocView : OracleUIVDesDocViewBase
    {
        /// <summary>
        /// Only disposed when non-null; InitializeComponent never assigns it.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The clean up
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
        /// Initialize all controls 
        /// </summary>
        private void InitializeComponent()
        {
            this.m_txtName = new System.Windows.Forms.TextBox();
            this.m_lblName = new System.Windows.Forms.Label();
            this.m_lblAuthentication = new System.Windows.Forms.Label();
            this.m_cbAuthentication = new System.Windows.Forms.ComboBox();
            this.m_lblPw = new System.Windows.Forms.Label();
            this.m_lblCnfrmPw = new System.Windows.Forms.Label();
            this.m_txtPw = new System.Windows.Forms.TextBox();
            this.m_txtCnfrmPw = new System.Windows.Forms.TextBox();
            this.m_pContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pContent
            // 
            this.m_pContent.Controls.Add(this.m_txtPw);
            this.m_pContent.Controls.Add(this.m_txtName);
            this.m_pContent.Controls.Add(this.m_txtCnfrmPw);
            this.m_pContent.Controls.Add(this.m_lblPw);
            this.m_pContent.Controls.Add(this.m_lblName);
            this.m_pContent.Controls.Add(this.m_lblCnfrmPw);
            this.m_pContent.Controls.Add(this.m_cbAuthentication);
            this.m_pContent.Controls.Add(this.m_lblAuthentication);
            this.m_pContent.Size = new System.Drawing.Size(1016, 540);
            // 
            // m_pSave
            // 
            this.m_pSave.Location = new System.Drawing.Point(0, 544);
            this.m_pSave.Size = new System.Drawing.Size(1020, 58);
            // 
            // m_txtName
            // 
            this.m_txtName.Location = new System.Drawing.Point(179, 13);
            this.m_txtName.Name = "m_txtName";
            this.m_txtName.Size = new System.Drawing.Size(257, 21);
            this.m_txtName.TabIndex = 1;
            this.m_txtName.Validating += new System.ComponentModel.CancelEventHandler(this.RolenameTextbox_Validating);
            // 
            // m_lblName
            // 
            this.m_lblName.AutoSize = true;
            this.m_lblName.Location = new System.Drawing.Point(12, 16);
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.Size = new System.Drawing.Size(61, 13);
            this.m_lblName.TabIndex = 0;
            this.m_lblName.Text = "Role name:";
            // 
            // m_lblAuthentication
            // 
            this.m_lblAuthentication.AutoSize = true;
            this.m_lblAuthentication.Location = new System.Drawing.Point(12, 39);
            this.m_lblAuthentication.Name = "m_lblAuthentication";
            this.m_lblAuthentication.Size = new System.Drawing.Size(81, 13);
            this.m_lblAuthentication.TabIndex = 2;
            this.m_lblAuthentication.Text = "Authentication:";
            // 
            // m_cbAuthentication
            // 
            this.m_cbAuthentication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbAuthentication.FormattingEnabled = true;
            this.m_cbAuthentication.Location = new System.Drawing.Point(179, 39);
            this.m_cbAuthentication.Name = "m_cbAuthentication";
            this.m_cbAuthentication.Size = new System.Drawing.Size(257, 21);
            this.m_cbAuthentication.TabIndex = 3;
            this.m_cbAuthentication.SelectedIndexChanged += new System.EventHandler(this.AuthenticationTypeSelectionChanged);
            // 
            // m_lblPw
            // 
            this.m_lblPw.AutoSize = true;
            this.m_lblPw.Location = new System.Drawing.Point(12, 65);
            this.m_lblPw.Name = "m_lblPw";
            this.m_lblPw.Size = new System.Drawing.Size(57, 13);
            this.m_lblPw.TabIndex = 4;
            this.m_lblPw.Text = "Password:";
            // 
            // m_lblCnfrmPw
            // 
            this.m_lblCnfrmPw.AutoSize = true;
            this.m_lblCnfrmPw.Location = new System.Drawing.Point(12, 91);
            this.m_lblCnfrmPw.Name = "m_lblCnfrmPw";
            this.m_lblCnfrmPw.Size = new System.Drawing.Size(97, 13);
            this.m_lblCnfrmPw.TabIndex = 6;
            this.m_lblCnfrmPw.Text = "Confirm password:";
            // 
            // m_txtPw
            // 
            this.m_txtPw.Location = new System.Drawing.Point(179, 65);
            this.m_txtPw.Name = "m_txtPw";
            this.m_txtPw.PasswordChar = '*';
            this.m_txtPw.Size = new System.Drawing.Size(257, 21);
            this.m_txtPw.TabIndex = 5;
            // 
            // m_txtCnfrmPw
            // 
            this.m_txtCnfrmPw.Location = new System.Drawing.Point(179, 91);
            this.m_txtCnfrmPw.Name = "m_txtCnfrmPw";
            this.m_txtCnfrmPw.PasswordChar = '*';
            this.m_txtCnfrmPw.Size = new System.Drawing.Size(257, 21);
            this.m_txtCnfrmPw.TabIndex = 7;
            // 
            // OracleUIVRoleDialog
            // 
            this.Name = "OracleUIVRoleDialog";
            this.Size = new System.Drawing.Size(1020, 602);
            this.m_pContent.ResumeLayout(false);
            this.m_pContent.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Role name textbox
        /// </summary>
        TextBox m_txtName;

        /// <summary>
        /// Role name label
        /// </summary>
        Label m_lblName;

        /// <summary>
        /// Authentication combobox label
        /// </summary>
        Label m_lblAuthentication;

        /// <summary>
        /// Authentication type combobox
        /// </summary>
        ComboBox m_cbAuthentication;

        /// <summary>
        /// Password label
        /// </summary>
        Label m_lblPw;

        /// <summary>
        /// Confirm password label
        /// </summary>
        Label m_lblCnfrmPw;

        /// <summary>
        /// Password textbox
        /// </summary>
        TextBox m_txtPw;

        /// <summary>
        /// Confirm password textbox
        /// </summary>
        TextBox m_txtCnfrmPw;

        /// <summary>
        /// Local reference to LRoleDocData
        /// </summary>
        OracleUILRoleDesDocData m_uilRoleDesDocData;

        /// <summary>
        /// Constructor
        /// </summary>
        internal OracleUIVRoleDesDocView(OracleUILRoleDesDocData uilRole)
            : base(uilRole)
        {
            m_uilRoleDesDocData = uilRole;
            // Initalize controls
            InitializeComponent();
            //IntializeFromResourceFile
            InitializeFromResourceFile();

            // Populate the AuthenticationType enum in the authentication combobox 
            m_cbAuthentication.Items.Add(Oracle.Management.Omo.AuthenticationType.None);
            // The position of each item is significant: code elsewhere in this class tests
            // SelectedIndex == 1 to mean Password.
            m_cbAuthentication.Items.Add(Oracle.Management.Omo.AuthenticationType.Password);
            m_cbAuthentication.Items.Add(Oracle.Management.Omo.AuthenticationType.External);
            m_cbAuthentication.Items.Add(Oracle.Management.Omo.AuthenticationType.Global);
            
            // If this is a new item then we should set the datasource
            //
            if (m_uilRoleDesDocData.IsNew)
                this.SetDefaultValues();

            // Populate Tooltip controls
            OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
        }
        /// <summary>
        /// set the form title
        /// </summary>
        internal void InitializeFromResourceFile()
        {
            // set the title
            this.Text =
                OracleSVCRes.GetString(m_uilRoleDesDocData.IsNew ? OracleRESStr.CaptionCreateRoleDialog : OracleRESStr.CaptionEditRoleDialog);
            // 
            //lblRoleName
            // 
            this.m_lblName.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionRoleName);

            // 
            // lblAuthentication
            // 
            m_lblAuthentication.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionAuthentication);

            // 
            // lblPassword
            // 
            m_lblPw.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUserRolePassword);

            // 
            // lblConfirmPassword
            // 
            m_lblCnfrmPw.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionConfirmPassword);

        }
        /// <summary>
        /// Sets the data Bindings to all the controls 
        /// </summary>
        private void SetDefaultValues()
        {
            // Bindings are cleared first because this runs again on every refresh. Adding the same
            // property binding twice would throw.
            m_txtName.DataBindings.Clear();
            m_cbAuthentication.DataBindings.Clear();
            m_txtPw.DataBindings.Clear();  
            m_txtCnfrmPw.DataBindings.Clear();
            
            // The name is written back only on validation, after RolenameTextbox_Validating has
            // normalized it. The other fields write through on every change.
            m_txtName.DataBindings.Add("Text", m_uilRoleDesDocData.DataTable, "RoleName",
                                            false, DataSourceUpdateMode.OnValidation);
            m_cbAuthentication.DataBindings.Add("SelectedItem", m_uilRoleDesDocData.DataTable, "AuthType",
                                            false, DataSourceUpdateMode.OnPropertyChanged);
            m_txtPw.DataBindings.Add("Text", m_uilRoleDesDocData.DataTable, "UserPwd",
                                            false, DataSourceUpdateMode.OnPropertyChanged);
            m_txtCnfrmPw.DataBindings.Add("Text", m_uilRoleDesDocData.DataTable, "ConfirmPwd",
                                            false, DataSourceUpdateMode.OnPropertyChanged);
            // This sets the combo from row 0's AuthType after the bindings are added. That raises
            // SelectedIndexChanged, which enables or disables the password controls to match the
            // loaded value. It assumes the table has at least one row and that AuthType holds an
            // AuthenticationType value, otherwise the cast throws.
            m_cbAuthentication.SelectedIndex = m_cbAuthentication.Items.IndexOf((Oracle.Management.Omo.AuthenticationType)m_uilRoleDesDocData.DataTable.Rows[0]["AuthType"]);

            // Should only change name for NEW role 
            if (!m_uilRoleDesDocData.IsNew)
            {
                // An existing role's name is the key of the open designer, so it can only be set
                // while the role is new.
                m_txtName.Enabled = false;
            }

        }
        /// <summary>
        /// This method is called when the document data is refreshed and once it gets refreshed
        /// we initialize all the controls with the default values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args)
        {
            SetDefaultValues();
            base.OnDocDataRefreshed(sender, args);
        }

        /// <summary>
        /// This is the handler for the selected index change event of the authentication type combobox. 
        /// Enables/Disables password controls.
        /// </summary>
        private void AuthenticationTypeSelectionChanged(object sender, EventArgs e)
        {
            // Index 1 is AuthenticationType.Password, because the constructor adds the items in
            // the order None, Password, External, Global. Changing that order or inserting an item
            // breaks this test and the matching one in ValidatePassword.
            if (m_cbAuthentication.SelectedIndex == 1)//Password
            {
                // enable password controls
                m_txtPw.Enabled = true;
                m_txtCnfrmPw.Enabled = true;
                m_lblPw.Enabled = true;
                m_lblCnfrmPw.Enabled = true;
            }
            else
            {
                m_txtPw.Enabled = false;
                m_txtCnfrmPw.Enabled = false;
                m_lblPw.Enabled = false;
                m_lblCnfrmPw.Enabled = false;
            }          
            
        }

        /// <summary>
        /// Validates if the auth type is password then the password is not blank 
        /// </summary>
        /// <returns></returns>
        private bool ValidatePassword()
        {
            // Same index rule as the selection handler: 1 means Password. For any other
            // authentication type the password fields are ignored and validation always passes.
            if (m_cbAuthentication.SelectedIndex == 1)//Password
            {
                // check the isnew case
                bool isNew = m_uilRoleDesDocData.IsNew;
                // This reads the Original row version, so it is the authentication type as loaded,
                // not the user's current choice. If the role already used Password, a blank pair
                // is allowed and only a mismatch is rejected, which lets an edit keep the existing
                // password.
                Oracle.Management.Omo.AuthenticationType prev = (Oracle.Management.Omo.AuthenticationType)
                                                m_uilRoleDesDocData.DataTable.Rows[0]["AuthType", DataRowVersion.Original];
                
                // In case it is new OR the authentication is changed from somhthing other than password then both fields are mandatory
                if (isNew || (!isNew && prev != Oracle.Management.Omo.AuthenticationType.Password))
                {
                    // check if password and confirm password  fields are not blank
                    if (m_txtPw.Text.Length == 0 || m_txtCnfrmPw.Text.Length == 0)
                    {
                        // Log in the ActivityLog
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                    "OracleUIVRoleDesDocView.UpdateOmoObject",
                                    "Password and Confirm password fields can not be blank",
                                    0, null);
                        // notify the eroor
                        OracleUILGlobal.VSGPkg.ShowMessageBox(string.Empty,
                                     OracleSVCRes.GetString(OracleRESStr.MsgErrorBlankPassword),
                                     0, OracleVSGMsgBoxBtns.Ok,
                                     OracleVSGMsgBoxBtn.Ok,
                                     OracleVSGMsgBoxIcon.Critical);

                        // Blank fields are reported before the match test, so a blank pair on a
                        // new role gives the blank-password message, not the mismatch one.
                        return false;
                    }
                }
                // now check if they both are same
                if (m_txtPw.Text != m_txtCnfrmPw.Text)
                {
                    // Log in the ActivityLog
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                "OracleUIVRoleDesDocView.UpdateOmoObject",
                                "Password and Confirm Password do not match",
                                0, null);
                    // notify the error
                    OracleUILGlobal.VSGPkg.ShowMessageBox(string.Empty,
                                 OracleSVCRes.GetString(OracleRESStr.MsgErrorConfirmPassword),
                                 0, OracleVSGMsgBoxBtns.Ok,
                                 OracleVSGMsgBoxBtn.Ok,
                                 OracleVSGMsgBoxIcon.Critical);

                    // Both fields are cleared after a mismatch so the user must type the pair
                    // again. Through the OnPropertyChanged bindings this also clears UserPwd and
                    // ConfirmPwd in the table.
                    m_txtPw.Text = String.Empty;
                    m_txtCnfrmPw.Text = string.Empty;

                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Make sure that a designer for the role with the name specified
        /// is not already open.
        /// </summary>
        private void RolenameTextbox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox tb = sender as TextBox;
            string quotedIdentifier = null;
            string identifier = null;
            try
            {
                // ParseIdentifier throws if the text is not a valid identifier, and the catch
                // handles that case. The unquoted form builds the document key and the quoted form
                // is what is stored.
                OracleUIVHelper.ParseIdentifier(tb.Text, out identifier, true);
                quotedIdentifier = OracleUIVHelper.FormatIdentifier(identifier);
               

                string openedCaption;
                // Get the key for the role that will be added
                string key = OracleUILDocDataBase.GetDocId(identifier, String.Empty, "Role", m_uilRoleDesDocData.ConnCtx.UILConn.Id);
                // Check to see if the designer is open for this operation
                if (OracleUILHelper.IsDesignerOpen(key, out openedCaption, m_uilRoleDesDocData))
                {
                    // Another open designer already uses this name. Validation is cancelled and
                    // the text goes back to the last accepted name, so two designers never hold
                    // the same role.
                    ShowErrorDialog(openedCaption);
                    e.Cancel = true;
                    // FormatIdentifier is given the last accepted RoleName, not the text just
                    // rejected.
                    tb.Text = OracleUIVHelper.FormatIdentifier(m_uilRoleDesDocData.RoleName);
                    // Undo is cleared so Undo cannot bring back the rejected or unformatted text.
                    tb.ClearUndo();
                    return;
                }
                tb.Text = quotedIdentifier;
                // RoleName is set directly here, as well as through the OnValidation binding, so
                // the name used by the duplicate check above is always the last accepted one.
                m_uilRoleDesDocData.RoleName = quotedIdentifier;
                tb.ClearUndo();
            }
            catch (Exception ex)
            {
                // ParseIdentifier() will throw if the role name cannot
                // be parsed as a valid Oracle identifier.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                "OracleUIVRoleDesDocView.RolenameTextbox_Validating",
                                String.Format("Invalid value {0} specified", tb.Text),
                                0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(Text,
                              String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), tb.Text),
                              0, OracleVSGMsgBoxBtns.Ok,
                              OracleVSGMsgBoxBtn.Ok,
                              OracleVSGMsgBoxIcon.Warning);
                // Cancelling keeps focus in the textbox until a valid name is entered.
                e.Cancel = true;
                tb.Text = OracleUIVHelper.FormatIdentifier(m_uilRoleDesDocData.RoleName);
                tb.ClearUndo();
            }
        }

        #region Save Handlers
        /// <summary>
        /// This is called before we save the document data to database 
        /// We validate the password and confirm password here to make sure we are not saving wrong data
        /// </summary>
        protected override void OnDocDataSaving(object sender, OracleUILDocDataSaveEventArgs args)
        {
            // Setting args.Cancel stops the save when the passwords fail validation, and the base
            // handler is then never called.
            if (ValidatePassword())
                base.OnDocDataSaving(sender, args);
            else
               args.Cancel = true;
                
        }
        /// <summary>
        /// This is called when  the document data is saved successfully, Here we disable the 
        /// the textbox to make sure user can not edit the role which has been already saved
        /// in the database.
        /// </summary>
        protected override void OnDocDataSaved(object sender, OracleUILDocDataSaveEventArgs args)
        {
            // The name field is locked only when the save was not cancelled. After that the role
            // exists, so its name can no longer change.
            if (!args.Cancel)
                m_txtName.Enabled = false;//we make it disable  
            base.OnDocDataSaved(sender, args);
        }

        /// <summary>
        /// This is called before the previewing of the sql commands starts, we validate the password 
        /// and confitm  password fields here. 
        /// </summary>
        protected override bool OnPreviewSQL()
        {             
            // Returning false stops the SQL preview under the same password rules that apply to a
            // save.
            if (ValidatePassword())
                return true;
            return false;
        }
        #endregion

    }
}
