/*
 * Provides the designer view for creating or editing a database role: name, authentication type,
 * and password with confirmation. The authentication combo is filled in a fixed order, and the
 * handlers test SelectedIndex values, with 0 meaning OperatingSystem and 1 meaning Password.
 * Saving and SQL preview both go through UpdateOmoObject, which validates the passwords and copies
 * the control values into the role object. A false result cancels the save. The name box is
 * checked when it loses focus and is reverted to m_committedRoleName when parsing fails or another
 * designer already has that role open.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.Windows.Forms;
    using System.Data;
    using Oracle.Management.Diagnostics;
    using System.Drawing;
    using Oracle.Management.Omo;

    public class OracleUIVRoleDesDocView : OracleUIVDesDocViewBase
    {
        #region Components

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox m_txtName;
        private System.Windows.Forms.Label m_lblName;
        private System.Windows.Forms.Label m_lblAuthentication;
        private System.Windows.Forms.ComboBox m_cbAuthentication;
        private System.Windows.Forms.Label m_lblPw;
        private System.Windows.Forms.Label m_lblCnfrmPw;
        private System.Windows.Forms.TextBox m_txtPw;
        private System.Windows.Forms.TextBox m_txtCnfrmPw;
        /// <summary>
        /// Last name accepted by validation, in parsed form. It is written back, formatted,
        /// whenever a new entry is rejected.
        /// </summary>
        private string m_committedRoleName = String.Empty;
        #endregion
        #region Private data members
        private OracleUILRoleDesDocData m_uilRoleDesDocData = null;
        /// <summary>
        /// Set only for stored roles in SetDefaultValues. UpdateOmoObject uses it to skip the
        /// blank-password check when the role already uses password authentication.
        /// </summary>
        private AuthenticationType m_currentAuthType;
        #endregion
        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region InitializeComponent

        #region Designer generated code

        /// <summary>
        /// m_pContent and m_pSave are not declared in this class; this method only adds the role
        /// controls to the inherited content panel and resizes both panels.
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
        #endregion

        #endregion


        internal OracleUIVRoleDesDocView(OracleUILRoleDesDocData uilRole) : base(uilRole)
        {
            m_uilRoleDesDocData = uilRole;
            InitializeComponent();
            // Runs after InitializeComponent so the resource strings replace the designer's
            // default captions.
            InitializeFromResourceFile();

            // The insertion order fixes the indices that AuthenticationTypeSelectionChanged and
            // UpdateOmoObject compare against, so reordering these lines changes their meaning.
            m_cbAuthentication.Items.Add(AuthenticationType.OperatingSystem);
            m_cbAuthentication.Items.Add(AuthenticationType.Password);
            m_cbAuthentication.Items.Add(AuthenticationType.GlobalByCert);
            m_cbAuthentication.Items.Add(AuthenticationType.GlobalByPassword);

            // Stored roles are not filled in here; OnDocDataRefreshed also calls SetDefaultValues.
            if (m_uilRoleDesDocData.OmoRoleObj.State != ObjectState.Stored)
            {
                SetDefaultValues();
            }
            OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
        }

        internal void InitializeFromResourceFile()
        {
            // The caption reflects whether the role already exists: an edit title for stored
            // roles, a create title otherwise.
            if (m_uilRoleDesDocData.OmoRoleObj.State == ObjectState.Stored)
            {
                Text = OracleSVCRes.GetString(OracleRESStr.CaptionEditRoleDialog);
            }
            else
            {
                Text = OracleSVCRes.GetString(OracleRESStr.CaptionCreateRoleDialog);
            }
            
            m_lblName.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionRoleName);
            m_lblAuthentication.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionAuthentication);
            m_lblPw.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUserRolePassword);
            m_lblCnfrmPw.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionConfirmPassword);
        }

        private void SetDefaultValues()
        {
            Role roleObj = m_uilRoleDesDocData.OmoRoleObj;

            // The box shows the formatted name, while the raw name is kept as the committed value.
            m_txtName.Text = OracleUIVHelper.FormatIdentifier(roleObj.Name);
            m_committedRoleName = roleObj.Name;
            // Changing the selection raises SelectedIndexChanged, which enables or disables the
            // password controls to match.
            m_cbAuthentication.SelectedItem = roleObj.AuthenticationType;
            
            if ( roleObj.State == ObjectState.Stored )
            {   //Name cannot be changed once the object is created
                // Once a role is stored, the name box stays disabled and its current
                // authentication type is recorded for the password check.
                m_txtName.Enabled = false;
                m_currentAuthType = roleObj.AuthenticationType; 
            }

        }

        protected override void OnDocDataRefreshed(Object sender, OracleUILDocDataRefreshEventArgs args)
        {
            // Reloads the controls from the refreshed role object before the base class handles
            // the refresh.
            SetDefaultValues();
            base.OnDocDataRefreshed(sender, args);            
        }

        private void AuthenticationTypeSelectionChanged(object sender, System.EventArgs e)
        {
            // Only index 1 (Password) enables the four password controls. Any other index,
            // including -1 when nothing is selected, disables them.
            if (m_cbAuthentication.SelectedIndex == 1)// Authentication with Password
            {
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
        /// Returns false when password validation fails. AuthenticationRequired and, for new roles,
        /// Name may already have been written by then. Example: new role, Password selected,
        /// entries "a" and "b": the blank check passes, the mismatch shows an error, both boxes are
        /// cleared and false is returned.
        /// </summary>
        private bool UpdateOmoObject()
        {
            Role role = m_uilRoleDesDocData.OmoRoleObj;
            bool isNewRole = true;

            if (role.State == ObjectState.Stored)
            {
                isNewRole = false;
            }

            // Name is copied only for roles not yet stored, matching the disabled name box for
            // stored roles.
            if (isNewRole)
            {   
                string parsedRoleName;
                OracleUIVHelper.ParseIdentifier(m_txtName.Text, out parsedRoleName, true);
                role.Name = parsedRoleName;
            }

            //Authentication
            if (m_cbAuthentication.SelectedIndex == 0)
            {
                // Index 0 (OperatingSystem) is the only choice that marks authentication as not
                // required.
                role.AuthenticationRequired = false;
            }
            else
            {
                role.AuthenticationRequired = true;
            }

            if (m_cbAuthentication.SelectedIndex == 1)//Authentication by password
            {
                // Blank entries are rejected for a new role, or for an existing role switching to
                // password authentication. An existing password role with both boxes blank passes
                // this check and the match check, and Password is then set to the empty string.
                if (isNewRole || (!isNewRole && m_currentAuthType != AuthenticationType.Password))
                {
                    if (m_txtPw.Text.Length == 0 || m_txtCnfrmPw.Text.Length == 0)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                "OracleUIVRoleDesDocView.UpdateOmoObject",
                                "Password and Confirm password fields can not be blank", 0);

                       OracleUILGlobal.VSGPkg.ShowMessageBox(String.Empty,
                                                                          OracleSVCRes.GetString(OracleRESStr.MsgErrorBlankPassword),
                                                                          0,
                                                                          OracleVSGMsgBoxBtns.Ok,
                                                                          OracleVSGMsgBoxBtn.Ok,
                                                                          OracleVSGMsgBoxIcon.Critical);


                       return false;
                    }
                }
                if ( m_txtPw.Text != m_txtCnfrmPw.Text )
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                 "OracleUIVRoleDesDocView.UpdateOmoObject",
                                 "Password and Confirm Password do not match", 0);

                   OracleUILGlobal.VSGPkg.ShowMessageBox(String.Empty,
                                                                    OracleSVCRes.GetString(OracleRESStr.MsgErrorConfirmPassword),
                                                                          0,
                                                                          OracleVSGMsgBoxBtns.Ok,
                                                                          OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                    // Both boxes are cleared so the user must retype the pair.
                    m_txtPw.Text = String.Empty;
                    m_txtCnfrmPw.Text = String.Empty;
                    return false;
                }

                role.AuthenticationType = AuthenticationType.Password;
                role.Password = m_txtPw.Text;
            }
            else
            {
                // For non-password choices the enum value is taken directly from the selected
                // combo item.
                role.AuthenticationType = (AuthenticationType)m_cbAuthentication.SelectedItem;
            }

            return true;
        }


        /// <summary>
        /// Validation, transformation and verification of rolename property of role object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RolenameTextbox_Validating(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Parses the typed text into its identifier form, builds a document id from that form
            // and the connection id, and rejects the name if another designer already has that id
            // open. On success the box shows the formatted name and the parsed name becomes the
            // committed one.
            TextBox txtBox = sender as TextBox;
            String roleNameString = String.Empty;
            String formattedRoleName = String.Empty;

            try
            {
                OracleUIVHelper.ParseIdentifier(txtBox.Text, out formattedRoleName, true);

                roleNameString = OracleUIVHelper.FormatIdentifier(formattedRoleName);

                String designerCaption = String.Empty;
            
                //Logic to ensure one designer one object

                string docId = OracleUILDocDataBase.GetDocId(formattedRoleName, String.Empty, "Role", m_uilRoleDesDocData.ConnCtx.UILConn.Id);

                if (OracleUILHelper.IsDesignerOpen(docId, out designerCaption, m_uilRoleDesDocData))
                {
                    ShowErrorDialog(designerCaption);

                    // Cancelling keeps focus in the name box. The text is then restored from the
                    // committed name, and the undo buffer is cleared so the rejected text cannot
                    // be undone back in.
                    e.Cancel = true;

                    txtBox.Text = OracleUIVHelper.FormatIdentifier(m_committedRoleName);
                    txtBox.ClearUndo();
                    return;
                }

                txtBox.Text = roleNameString;
                // The committed name is updated only after both parsing and the open-designer
                // check have passed.
                m_committedRoleName = formattedRoleName;
                txtBox.ClearUndo();
            }
            catch (Exception ex)
            {
                // Any parse failure is logged, a warning naming the invalid text is shown, focus
                // is kept, and the box reverts to the committed name.
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                "OracleUIVRoleDesDocView.RolenameTextbox_Validating",
                                "Invalid value " + txtBox.Text + " specified", 0, ex);

                OracleUILGlobal.VSGPkg.ShowMessageBox(Text,
                                                                   String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), txtBox.Text),
                                                                   0,
                                                                   OracleVSGMsgBoxBtns.Ok,
                                                                   OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                e.Cancel = true;

                txtBox.Text = OracleUIVHelper.FormatIdentifier(m_committedRoleName);
                txtBox.ClearUndo();

            }


        }

        protected override void OnDocDataSaving(Object sender, OracleUILDocDataSaveEventArgs args)
        {
            // The base save runs only when the role object was updated; otherwise the save is
            // cancelled.
            if (UpdateOmoObject())
            {
                base.OnDocDataSaving(sender, args);
            }
            else
            {

                args.Cancel = true;
            }
        }

        protected override void OnDocDataSaved(Object sender, OracleUILDocDataSaveEventArgs args)
        {
            // After a save that was not cancelled, the role is treated as stored and its name is
            // locked.
            if ( args.Cancel == false )
            {
                m_txtName.Enabled = false;
            }

            base.OnDocDataSaved(sender, args);            
        }

        protected override bool OnPreviewSQL()
        {
            // Preview proceeds only if the controls pass the same validation and update used for
            // saving.
            if (UpdateOmoObject())
            {
                
                return true;
                                
            }
            
            return false;
        }

        
    }
}
