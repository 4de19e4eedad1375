using Oracle.DataAccess.Types;
using Oracle.Management.Omo;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
  public partial class OracleUIVUserDesDocView : OracleUIVDesDocViewBase
  {
    private const string m_strNone = "NONE";
    private const string m_strUnlimited = "UNLIMITED";
    private const string m_strKBytes = "KB";
    private const string m_strMBytes = "MB";
    private const string m_strColNameTablespace = "Tablespace";
    private const string m_strColNameDefault = "Default";
    private const string m_strColNameTemp = "Temporary";
    private const string m_strColNameQuota = "Quota";
    private const string m_strColNameUnit = "Unit";
    private const string m_strDefault = "\"DEFAULT\"";

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Label m_lblUserName;
    private System.Windows.Forms.Label m_lblProfile;
    private System.Windows.Forms.TextBox m_txtUserName;
    private System.Windows.Forms.ComboBox m_cbProfile;
    private System.Windows.Forms.CheckBox m_chbLockAccount;
    private Oracle.VsDevTools.OracleUIVTablespacesDataGridView m_dgvTablespaces;
    private System.Windows.Forms.ComboBox m_cbAuthType;
    private System.Windows.Forms.CheckBox m_chbExpirePw;
    private System.Windows.Forms.Label m_lblGlobalName;
    private System.Windows.Forms.Label m_lblConfirmPw;
    private System.Windows.Forms.Label m_lblPw;
    private System.Windows.Forms.TextBox m_txtGlobalName;
    private System.Windows.Forms.TextBox m_txtConfirmPw;
    private System.Windows.Forms.TextBox m_txtPw;
    private System.Windows.Forms.Label m_lblAuthType;
    private System.Windows.Forms.Label m_lblTablespaces;

    private OracleUILUserDesDocData m_uilUserDesDocData;
    private AuthenticationType m_currentAuthType;
    private int m_nYCoordinateLblTablesp;
    private bool m_bGlobalNameVisible;
    private bool m_bPasswordExpired;
    private DataTable m_dtData;
    private int m_nTablespaceColIndex = 0;
    private int m_nDefaultColIndex = 1;
    private int m_nTempColIndex = 2;
    private int m_nQuotaColIndex = 3;
    private int m_nUnitColIndex = 4;
    private string m_committedUserName = string.Empty;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (m_dgvTablespaces != null)
        {
          m_dgvTablespaces.EditingControlShowing -= new DataGridViewEditingControlShowingEventHandler(
              this.OnTalbespacesGridEditingControlShowing);
          m_dgvTablespaces.CellValueChanged -= new DataGridViewCellEventHandler(OnTalbespacesGridCellValueChanged);
          m_dgvTablespaces.KeyDown -= new KeyEventHandler(OnTablespacesGridKeyDown);
          m_dgvTablespaces.CellValidating -= new DataGridViewCellValidatingEventHandler(OnTablespacesGridCellValidating);
          m_dgvTablespaces.CellEnter -= new DataGridViewCellEventHandler(OnTablespacesGridCellEnter);
        }
        if (components != null)
        {
          components.Dispose();
        }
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
      this.m_lblUserName = new System.Windows.Forms.Label();
      this.m_lblProfile = new System.Windows.Forms.Label();
      this.m_txtUserName = new System.Windows.Forms.TextBox();
      this.m_cbProfile = new System.Windows.Forms.ComboBox();
      this.m_chbLockAccount = new System.Windows.Forms.CheckBox();
      this.m_dgvTablespaces = new Oracle.VsDevTools.OracleUIVTablespacesDataGridView();
      this.m_cbAuthType = new System.Windows.Forms.ComboBox();
      this.m_chbExpirePw = new System.Windows.Forms.CheckBox();
      this.m_lblGlobalName = new System.Windows.Forms.Label();
      this.m_lblConfirmPw = new System.Windows.Forms.Label();
      this.m_lblPw = new System.Windows.Forms.Label();
      this.m_txtGlobalName = new System.Windows.Forms.TextBox();
      this.m_txtConfirmPw = new System.Windows.Forms.TextBox();
      this.m_txtPw = new System.Windows.Forms.TextBox();
      this.m_lblAuthType = new System.Windows.Forms.Label();
      this.m_lblTablespaces = new System.Windows.Forms.Label();
      this.m_pContent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_dgvTablespaces)).BeginInit();
      this.SuspendLayout();
      // 
      // m_pContent
      // 
      this.m_pContent.Controls.Add(this.m_lblTablespaces);
      this.m_pContent.Controls.Add(this.m_cbAuthType);
      this.m_pContent.Controls.Add(this.m_chbExpirePw);
      this.m_pContent.Controls.Add(this.m_lblGlobalName);
      this.m_pContent.Controls.Add(this.m_lblConfirmPw);
      this.m_pContent.Controls.Add(this.m_lblPw);
      this.m_pContent.Controls.Add(this.m_txtGlobalName);
      this.m_pContent.Controls.Add(this.m_txtConfirmPw);
      this.m_pContent.Controls.Add(this.m_txtPw);
      this.m_pContent.Controls.Add(this.m_lblAuthType);
      this.m_pContent.Controls.Add(this.m_dgvTablespaces);
      this.m_pContent.Controls.Add(this.m_chbLockAccount);
      this.m_pContent.Controls.Add(this.m_cbProfile);
      this.m_pContent.Controls.Add(this.m_txtUserName);
      this.m_pContent.Controls.Add(this.m_lblProfile);
      this.m_pContent.Controls.Add(this.m_lblUserName);
      this.m_pContent.Size = new System.Drawing.Size(667, 540);
      // 
      // m_pSave
      // 
      this.m_pSave.Location = new System.Drawing.Point(0, 544);
      this.m_pSave.Size = new System.Drawing.Size(671, 58);
      // 
      // m_lblUserName
      // 
      this.m_lblUserName.AutoSize = true;
      this.m_lblUserName.Location = new System.Drawing.Point(12, 16);
      this.m_lblUserName.Name = "m_lblUserName";
      this.m_lblUserName.Size = new System.Drawing.Size(62, 13);
      this.m_lblUserName.TabIndex = 0;
      this.m_lblUserName.Text = "User name:";
      // 
      // m_lblProfile
      // 
      this.m_lblProfile.AutoSize = true;
      this.m_lblProfile.Location = new System.Drawing.Point(12, 39);
      this.m_lblProfile.Name = "m_lblProfile";
      this.m_lblProfile.Size = new System.Drawing.Size(41, 13);
      this.m_lblProfile.TabIndex = 2;
      this.m_lblProfile.Text = "Profile:";
      // 
      // m_txtUserName
      // 
      this.m_txtUserName.Location = new System.Drawing.Point(179, 13);
      this.m_txtUserName.Name = "m_txtUserName";
      this.m_txtUserName.Size = new System.Drawing.Size(257, 21);
      this.m_txtUserName.TabIndex = 1;
      this.m_txtUserName.Validating += new System.ComponentModel.CancelEventHandler(this.UsernameTextbox_Validating);
      // 
      // m_cbProfile
      // 
      this.m_cbProfile.FormattingEnabled = true;
      this.m_cbProfile.Location = new System.Drawing.Point(179, 39);
      this.m_cbProfile.Name = "m_cbProfile";
      this.m_cbProfile.Size = new System.Drawing.Size(257, 21);
      this.m_cbProfile.TabIndex = 3;
      this.m_cbProfile.Validating += new System.ComponentModel.CancelEventHandler(this.ProfileComboBox_Validating);
      // 
      // m_chbLockAccount
      // 
      this.m_chbLockAccount.AutoSize = true;
      this.m_chbLockAccount.Location = new System.Drawing.Point(15, 377);
      this.m_chbLockAccount.Name = "m_chbLockAccount";
      this.m_chbLockAccount.Size = new System.Drawing.Size(88, 17);
      this.m_chbLockAccount.TabIndex = 15;
      this.m_chbLockAccount.Text = "Lock account";
      this.m_chbLockAccount.UseVisualStyleBackColor = true;
      // 
      // m_dgvTablespaces
      // 
      this.m_dgvTablespaces.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
      this.m_dgvTablespaces.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.m_dgvTablespaces.Location = new System.Drawing.Point(15, 210);
      this.m_dgvTablespaces.Name = "m_dgvTablespaces";
      this.m_dgvTablespaces.Size = new System.Drawing.Size(421, 160);
      this.m_dgvTablespaces.TabIndex = 14;
      // 
      // m_cbAuthType
      // 
      this.m_cbAuthType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_cbAuthType.FormattingEnabled = true;
      this.m_cbAuthType.Location = new System.Drawing.Point(179, 65);
      this.m_cbAuthType.Name = "m_cbAuthType";
      this.m_cbAuthType.Size = new System.Drawing.Size(257, 21);
      this.m_cbAuthType.TabIndex = 5;
      this.m_cbAuthType.SelectedIndexChanged += new System.EventHandler(this.AuthenticationTypeSelectionChanged);
      // 
      // m_chbExpirePw
      // 
      this.m_chbExpirePw.AutoSize = true;
      this.m_chbExpirePw.Location = new System.Drawing.Point(15, 143);
      this.m_chbExpirePw.Name = "m_chbExpirePw";
      this.m_chbExpirePw.Size = new System.Drawing.Size(105, 17);
      this.m_chbExpirePw.TabIndex = 10;
      this.m_chbExpirePw.Text = "Expire password";
      this.m_chbExpirePw.UseVisualStyleBackColor = true;
      // 
      // m_lblGlobalName
      // 
      this.m_lblGlobalName.AutoSize = true;
      this.m_lblGlobalName.Location = new System.Drawing.Point(12, 169);
      this.m_lblGlobalName.Name = "m_lblGlobalName";
      this.m_lblGlobalName.Size = new System.Drawing.Size(146, 13);
      this.m_lblGlobalName.TabIndex = 11;
      this.m_lblGlobalName.Text = "*X.500 Disntinguished name:";
      // 
      // m_lblConfirmPw
      // 
      this.m_lblConfirmPw.AutoSize = true;
      this.m_lblConfirmPw.Location = new System.Drawing.Point(12, 117);
      this.m_lblConfirmPw.Name = "m_lblConfirmPw";
      this.m_lblConfirmPw.Size = new System.Drawing.Size(97, 13);
      this.m_lblConfirmPw.TabIndex = 8;
      this.m_lblConfirmPw.Text = "Confirm password:";
      // 
      // m_lblPw
      // 
      this.m_lblPw.AutoSize = true;
      this.m_lblPw.Location = new System.Drawing.Point(12, 91);
      this.m_lblPw.Name = "m_lblPw";
      this.m_lblPw.Size = new System.Drawing.Size(57, 13);
      this.m_lblPw.TabIndex = 6;
      this.m_lblPw.Text = "Password:";
      // 
      // m_txtGlobalName
      // 
      this.m_txtGlobalName.Location = new System.Drawing.Point(179, 169);
      this.m_txtGlobalName.Name = "m_txtGlobalName";
      this.m_txtGlobalName.Size = new System.Drawing.Size(257, 21);
      this.m_txtGlobalName.TabIndex = 12;
      // 
      // m_txtConfirmPw
      // 
      this.m_txtConfirmPw.Location = new System.Drawing.Point(179, 117);
      this.m_txtConfirmPw.Name = "m_txtConfirmPw";
      this.m_txtConfirmPw.PasswordChar = '*';
      this.m_txtConfirmPw.Size = new System.Drawing.Size(257, 21);
      this.m_txtConfirmPw.TabIndex = 9;
      // 
      // m_txtPw
      // 
      this.m_txtPw.Location = new System.Drawing.Point(179, 91);
      this.m_txtPw.Name = "m_txtPw";
      this.m_txtPw.PasswordChar = '*';
      this.m_txtPw.Size = new System.Drawing.Size(257, 21);
      this.m_txtPw.TabIndex = 7;
      // 
      // m_lblAuthType
      // 
      this.m_lblAuthType.AutoSize = true;
      this.m_lblAuthType.Location = new System.Drawing.Point(12, 65);
      this.m_lblAuthType.Name = "m_lblAuthType";
      this.m_lblAuthType.Size = new System.Drawing.Size(81, 13);
      this.m_lblAuthType.TabIndex = 4;
      this.m_lblAuthType.Text = "Authentication:";
      // 
      // m_lblTablespaces
      // 
      this.m_lblTablespaces.AutoSize = true;
      this.m_lblTablespaces.Location = new System.Drawing.Point(12, 195);
      this.m_lblTablespaces.Name = "m_lblTablespaces";
      this.m_lblTablespaces.Size = new System.Drawing.Size(70, 13);
      this.m_lblTablespaces.TabIndex = 13;
      this.m_lblTablespaces.Text = "Tablespaces:";
      // 
      // OracleUIVUserDesDocView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "OracleUIVUserDesDocView";
      this.Size = new System.Drawing.Size(671, 602);
      this.m_pContent.ResumeLayout(false);
      this.m_pContent.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_dgvTablespaces)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
