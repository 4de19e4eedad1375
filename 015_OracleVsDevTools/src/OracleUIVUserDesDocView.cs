/*
 * Drives a WinForms designer for creating or editing a database user, bound to the "BasicProps"
 * and "Tablespaces" tables of the document data's DataSet. The constructor builds the controls,
 * localizes captions, adds the authentication choices and grid columns, and for a new user runs
 * SetDefaultValues to bind fields and pick defaults; a refresh of the document data runs it again.
 * Changing the authentication type enables or hides the password and distinguished-name fields and
 * slides the tablespace grid and lock checkbox up or down. ValidatePassword checks a pending quota
 * edit and the password pair, and it gates both saving and SQL preview.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Designer view for one user; the grid's column order set in PopulateTablespacesGrid (0 name, 1
  /// default, 2 temporary, 3 quota, 4 unit) is what the index checks in the handlers below rely on.
  /// </summary>
  public class OracleUIVUserDesDocView : OracleUIVDesDocViewBase
  {
    #region Controls

    private System.ComponentModel.IContainer components;
    private Label m_lblUserName;
    private Label m_lblProfile;
    private TextBox m_txtUserName;
    private ComboBox m_cbProfile;
    private CheckBox m_chbLockAccount;
    private OracleUIVTablespacesDataGridView m_dgvTablespaces;
    private ComboBox m_cbAuthType;
    private CheckBox m_chbExpirePw;
    private Label m_lblGlobalName;
    private Label m_lblConfirmPw;
    private Label m_lblPw;
    private TextBox m_txtGlobalName;
    private TextBox m_txtConfirmPw;
    private TextBox m_txtPw;
    private Label m_lblAuthType;
    private Label m_lblTablespaces;

    #endregion
    #region Data members

    /// <summary>
    /// Typed reference to the same document data passed to the base class, kept so user-specific
    /// members such as IsNew, UserName and GetProfiles are reachable without casting.
    /// </summary>
    OracleUILUserDesDocData m_uilUserDesDocData;
    /// <summary>
    /// Top of the tablespaces label as laid out for the global-auth case (195 in the designer),
    /// captured in the constructor so the layout can be restored after the password or external
    /// layout moved the label up.
    /// </summary>
    private int m_nYCoordinateLblTablesp;

    #endregion Data members

    #region Control methods

    /// <summary>
    /// Creates the controls, adds them to the base class's content panel and places them at fixed
    /// pixel positions; captions set here are replaced by InitializeFromResourceFile.
    /// </summary>
    private void InitializeComponent()
    {
      m_lblUserName = new System.Windows.Forms.Label();
      m_lblProfile = new System.Windows.Forms.Label();
      m_txtUserName = new System.Windows.Forms.TextBox();
      m_cbProfile = new System.Windows.Forms.ComboBox();
      m_chbLockAccount = new System.Windows.Forms.CheckBox();
      m_dgvTablespaces = new OracleUIVTablespacesDataGridView();
      m_cbAuthType = new System.Windows.Forms.ComboBox();
      m_chbExpirePw = new System.Windows.Forms.CheckBox();
      m_lblGlobalName = new System.Windows.Forms.Label();
      m_lblConfirmPw = new System.Windows.Forms.Label();
      m_lblPw = new System.Windows.Forms.Label();
      m_txtGlobalName = new System.Windows.Forms.TextBox();
      m_txtConfirmPw = new System.Windows.Forms.TextBox();
      m_txtPw = new System.Windows.Forms.TextBox();
      m_lblAuthType = new System.Windows.Forms.Label();
      m_lblTablespaces = new System.Windows.Forms.Label();
      m_pContent.SuspendLayout();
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

    #endregion Control methods

    #region Constructor & destructor

    /// <summary>
    /// Order matters: controls must exist before captions are loaded, the label position is
    /// recorded, or handlers are attached.
    /// </summary>
    internal OracleUIVUserDesDocView(OracleUILUserDesDocData uilUser)
      : base(uilUser)
    {
      m_uilUserDesDocData = uilUser;

      // Must run first, since every later step touches the controls it creates.
      InitializeComponent();

      InitializeFromResourceFile();

      // Read after the designer layout is applied and before any authentication change moves the
      // label.
      m_nYCoordinateLblTablesp = m_lblTablespaces.Top;

      // Both fields share one handler, so an edit to either can re-enable the expire-password
      // checkbox for an existing user.
      m_txtPw.TextChanged += new EventHandler(this.OnPasswordModified);
      m_txtConfirmPw.TextChanged += new EventHandler(this.OnPasswordModified);

      // The insertion order makes index 0 mean Password, which ValidatePassword relies on when it
      // tests SelectedIndex == 0.
      m_cbAuthType.Items.Add(AuthenticationType.Password);
      m_cbAuthType.Items.Add(AuthenticationType.External);
      m_cbAuthType.Items.Add(AuthenticationType.Global);

      // Columns are added by hand in PopulateTablespacesGrid, so auto-generation is off; with no
      // new-row line and single selection the grid lists only the tablespaces the data table
      // holds.
      m_dgvTablespaces.RowHeadersVisible = false;
      m_dgvTablespaces.AllowUserToAddRows = false;
      m_dgvTablespaces.AutoGenerateColumns = false;
      m_dgvTablespaces.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      m_dgvTablespaces.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
      m_dgvTablespaces.MultiSelect = false;

      // These subscriptions are undone in Dispose.
      m_dgvTablespaces.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.OnTalbespacesGridEditingControlShowing);
      m_dgvTablespaces.CellValueChanged += new DataGridViewCellEventHandler(this.OnTalbespacesGridCellValueChanged);
      m_dgvTablespaces.KeyDown += new KeyEventHandler(this.OnTablespacesGridKeyDown);
      m_dgvTablespaces.CellValidating += new DataGridViewCellValidatingEventHandler(this.OnTablespacesGridCellValidating);
      m_dgvTablespaces.CellEnter += new DataGridViewCellEventHandler(this.OnTablespacesGridCellEnter);
      // Adds the five columns once; SetDefaultValues later only assigns the DataSource, which
      // binds to these columns through their DataPropertyName.
      PopulateTablespacesGrid();

      // For an existing user the bindings and profile list are set up when OnDocDataRefreshed
      // calls SetDefaultValues.
      if (m_uilUserDesDocData.IsNew)
      {
        SetDefaultValues();
      }

      OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
    }
    /// <summary>
    /// Detaches the grid handlers added in the constructor before the base class disposes the
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.m_dgvTablespaces != null)
        {
          this.m_dgvTablespaces.EditingControlShowing -= new DataGridViewEditingControlShowingEventHandler(this.OnTalbespacesGridEditingControlShowing);
          this.m_dgvTablespaces.CellValueChanged -= new DataGridViewCellEventHandler(this.OnTalbespacesGridCellValueChanged);
          this.m_dgvTablespaces.KeyDown -= new KeyEventHandler(this.OnTablespacesGridKeyDown);
          this.m_dgvTablespaces.CellValidating -= new DataGridViewCellValidatingEventHandler(this.OnTablespacesGridCellValidating);
          this.m_dgvTablespaces.CellEnter -= new DataGridViewCellEventHandler(this.OnTablespacesGridCellEnter);
        }
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #endregion Constructor & destructor

    #region Methods

    /// <summary>
    /// Replaces the designer captions with localized strings; the window caption depends on whether
    /// the user is new or being edited.
    /// </summary>
    internal void InitializeFromResourceFile()
    {
      this.Text = OracleSVCRes.GetString(m_uilUserDesDocData.IsNew ? OracleRESStr.CaptionCreateUserDialog : OracleRESStr.CaptionEditUserDialog);

      m_lblUserName.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUserName);
      m_lblProfile.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionProfile);
      m_lblAuthType.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionAuthentication);
      m_lblPw.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUserRolePassword);
      m_lblConfirmPw.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionConfirmPassword);
      m_chbExpirePw.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionExpirePassword);
      m_lblGlobalName.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionGlobalName);
      m_lblTablespaces.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionTablespaces);
      m_chbLockAccount.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionLockAccount);
    }

    /// <summary>
    /// Re-lays out the form for the selected authentication type. Worked example with designer
    /// values: vlOffset is 377 - (210 + 160) = 7; for Password the label moves to 169, so the grid
    /// sits two pixels below the label (184 with a 13-pixel label) and the lock checkbox lands at
    /// 184 + 160 + 7 = 351. For Global the label returns to 195, the grid to 210 and the checkbox
    /// to 377.
    /// </summary>
    private void AuthenticationTypeSelectionChanged(object sender, EventArgs e)
    {
      // Measured before any control moves, so the gap between grid and checkbox is kept whichever
      // layout was active before.
      int vlOffset = m_chbLockAccount.Top - m_dgvTablespaces.Bottom;
      switch ((AuthenticationType)m_cbAuthType.SelectedItem)
      {
        case AuthenticationType.Password:
          m_txtPw.Enabled = true;
          m_txtConfirmPw.Enabled = true;
          // An existing password user whose stored password was already expired keeps the checkbox
          // disabled until something is typed into either password field; OnPasswordModified
          // toggles it afterwards.
          if (!m_uilUserDesDocData.IsNew
            && (AuthenticationType)m_uilUserDesDocData.DataSet.Tables["BasicProps"].Rows[0]["AuthType", DataRowVersion.Original] == AuthenticationType.Password
            && (bool)m_uilUserDesDocData.DataSet.Tables["BasicProps"].Rows[0]["ExpirePwd", DataRowVersion.Original]
            && m_txtPw.Text.Length == 0
            && m_txtConfirmPw.Text.Length == 0)
          {
            m_chbExpirePw.Enabled = false;
          }
          else
          {
            m_chbExpirePw.Enabled = true;
          }
          m_lblPw.Enabled = true;
          m_lblConfirmPw.Enabled = true;
          m_lblGlobalName.Visible = false;
          m_txtGlobalName.Visible = false;
          // The tablespaces label takes the hidden distinguished-name row's place to close the
          // gap.
          m_lblTablespaces.Top = m_lblGlobalName.Top;
          m_dgvTablespaces.Top = m_lblTablespaces.Bottom + 2;
          m_chbLockAccount.Top = m_dgvTablespaces.Bottom + vlOffset;
          break;
        case AuthenticationType.External:
          m_txtPw.Enabled = false;
          m_txtConfirmPw.Enabled = false;
          m_chbExpirePw.Enabled = false;
          m_lblPw.Enabled = false;
          m_lblConfirmPw.Enabled = false;
          m_lblGlobalName.Visible = false;
          m_txtGlobalName.Visible = false;
          m_lblTablespaces.Top = m_lblGlobalName.Top;
          m_dgvTablespaces.Top = m_lblTablespaces.Bottom + 2;
          m_chbLockAccount.Top = m_dgvTablespaces.Bottom + vlOffset;
          break;
        case AuthenticationType.Global:
          m_txtPw.Enabled = false;
          m_txtConfirmPw.Enabled = false;
          m_chbExpirePw.Enabled = false;
          m_lblPw.Enabled = false;
          m_lblConfirmPw.Enabled = false;
          m_lblGlobalName.Visible = true;
          m_txtGlobalName.Visible = true;
          // Restores the recorded position so the distinguished-name row fits above the label
          // again.
          m_lblTablespaces.Top = m_nYCoordinateLblTablesp;
          m_dgvTablespaces.Top = m_lblTablespaces.Bottom + 2;
          m_chbLockAccount.Top = m_dgvTablespaces.Bottom + vlOffset;
          break;
      }
    }

    /// <summary>
    /// Rebuilds the profile list, rebinds every field to the first row of "BasicProps", selects
    /// profile and authentication defaults, then binds the grid and enables radio cells per
    /// tablespace content type. Runs for a new user from the constructor and again on every
    /// document refresh.
    /// </summary>
    private void SetDefaultValues()
    {
      m_cbProfile.SelectedIndex = -1;
      // Clearing the selection before the items avoids leaving a stale selection pointing into the
      // old list when the list is rebuilt on refresh.
      m_cbProfile.Items.Clear();
      foreach (Profile item in m_uilUserDesDocData.GetProfiles())
      {
        m_cbProfile.Items.Add(OracleUIVHelper.FormatIdentifier(item.Name));
      } // foreach (Profile item in pProfiles)

      // Every binding below uses row 0 of this table, so it must hold at least one row.
      DataTable basicPropTable = m_uilUserDesDocData.DataSet.Tables["BasicProps"];

      // Start with a clean slate
      m_txtUserName.DataBindings.Clear();
      // Bindings are cleared first because this method runs again on refresh, and adding a second
      // binding for the same property would fail.
      m_txtPw.DataBindings.Clear();
      m_txtConfirmPw.DataBindings.Clear();
      m_cbProfile.DataBindings.Clear();
      m_cbAuthType.DataBindings.Clear();
      m_chbExpirePw.DataBindings.Clear();
      m_chbLockAccount.DataBindings.Clear();
      m_txtGlobalName.DataBindings.Clear();

      // The user name writes back only on validation, so UsernameTextbox_Validating can normalize
      // the text before it reaches the data; the other fields write back on every change.
      m_txtUserName.DataBindings.Add(
        "Text",
        basicPropTable,
        "UserName",
        false,
        DataSourceUpdateMode.OnValidation);
      // Both password fields are bound, so their typed text reaches the data table, while
      // ValidatePassword compares the controls' own text.
      m_txtPw.DataBindings.Add(
        "Text",
        basicPropTable,
        "UserPwd",
        false,
        DataSourceUpdateMode.OnPropertyChanged);
      m_txtConfirmPw.DataBindings.Add(
        "Text",
        basicPropTable,
        "ConfirmPwd",
        false,
        DataSourceUpdateMode.OnPropertyChanged);
      m_cbProfile.DataBindings.Add(
        "Text",
        basicPropTable,
        "UserProfile",
        false,
        DataSourceUpdateMode.OnPropertyChanged);
      m_cbAuthType.DataBindings.Add(
        "SelectedItem",
        basicPropTable,
        "AuthType",
        false,
        DataSourceUpdateMode.OnPropertyChanged);
      m_chbExpirePw.DataBindings.Add(
        "Checked",
        basicPropTable,
        "ExpirePwd",
        false,
        DataSourceUpdateMode.OnPropertyChanged);
      m_chbLockAccount.DataBindings.Add(
        "Checked",
        basicPropTable,
        "LockAccount",
        false,
        DataSourceUpdateMode.OnPropertyChanged);
      m_txtGlobalName.DataBindings.Add(
        "Text",
        basicPropTable,
        "GlobalName",
        false,
        DataSourceUpdateMode.OnPropertyChanged);

      // Populate the default values for fresh User
      if (m_uilUserDesDocData.IsNew)
      {
        // Prefers the quoted DEFAULT profile entry, matching the quoted form FormatIdentifier
        // produced in the list; if that entry is absent the first profile is taken, and an empty
        // list leaves no selection.
        if (m_cbProfile.Items.Count > 0)
        {
          // select "DEFAULT" profile by defult
          string strDefaulProfile = "\"DEFAULT\"";
          int nIndex = m_cbProfile.Items.IndexOf(strDefaulProfile);
          m_cbProfile.SelectedIndex = (nIndex >= 0) ? nIndex : 0;
        }
      }
      // populate the current values for existing User
      else
      {
        // The stored profile must match a list entry exactly; otherwise IndexOf returns -1 and the
        // combo shows no selection.
        m_cbProfile.SelectedIndex = m_cbProfile.Items.IndexOf((string)basicPropTable.Rows[0]["UserProfile"]);
      }

      // Selecting the item fires AuthenticationTypeSelectionChanged, which applies the matching
      // layout and enabled states.
      m_cbAuthType.SelectedIndex = m_cbAuthType.Items.IndexOf((AuthenticationType)basicPropTable.Rows[0]["AuthType"]);

      // Assigning the DataSource fills the rows that the loop below walks.
      m_dgvTablespaces.DataSource = m_uilUserDesDocData.DataSet.Tables["Tablespaces"];
      TableSpaceCollection activeDbTablespaceCol = m_uilUserDesDocData.ConnCtx.UILConn.OmoConn.GetTableSpaces(false);
      // Disable the radiobuttons in the default and temporary columns based on the content of the Tablespaces.
      for (int count = 0; count < m_dgvTablespaces.RowCount; count++)
      {
        // Grid rows and the connection's tablespace collection are matched by position: row N is
        // taken to describe collection item N. Only permanent tablespaces can be chosen as default
        // and only temporary ones as temporary.
        TableSpace current = activeDbTablespaceCol[count];
        ((OracleUIVDataGridViewRadioButtonCell)m_dgvTablespaces[1, count]).Enabled = current.Contents == TableSpaceContents.Permanent;
        ((OracleUIVDataGridViewRadioButtonCell)m_dgvTablespaces[2, count]).Enabled = current.Contents == TableSpaceContents.Temporary;
      }
    }

    /// <summary>
    /// Builds the five grid columns in the order the handlers' column indexes expect; the name
    /// column is read-only and unsortable, so row positions stay aligned with the tablespace
    /// collection used in SetDefaultValues.
    /// </summary>
    internal void PopulateTablespacesGrid()
    {
      DataGridViewTextBoxColumn tbspaceTxtColumn = new DataGridViewTextBoxColumn();
      tbspaceTxtColumn.DataPropertyName = "Tablespace";
      tbspaceTxtColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.GridCaptionTablespace);
      tbspaceTxtColumn.ReadOnly = true;
      tbspaceTxtColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      m_dgvTablespaces.Columns.Add(tbspaceTxtColumn);

      // The same variable is reused for the second radio column; column 1 binds "Default" and
      // column 2 binds "Temporary".
      OracleUIVDataGridViewRadioButtonColumn permanentRadioButtonColumn = new OracleUIVDataGridViewRadioButtonColumn();
      permanentRadioButtonColumn.DataPropertyName = "Default";
      permanentRadioButtonColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.GridCaptionDefault);
      m_dgvTablespaces.Columns.Add(permanentRadioButtonColumn);

      permanentRadioButtonColumn = new OracleUIVDataGridViewRadioButtonColumn();
      permanentRadioButtonColumn.DataPropertyName = "Temporary";
      permanentRadioButtonColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.GridCaptionTemporary);
      m_dgvTablespaces.Columns.Add(permanentRadioButtonColumn);

      // Quota (column 3) and unit (column 4) both use the combo column; their items are filled per
      // edit in OnTalbespacesGridEditingControlShowing.
      OracleUIVDataGridViewComboBoxColumn quotaComboColumn = new OracleUIVDataGridViewComboBoxColumn();
      quotaComboColumn.DataPropertyName = "Quota";
      quotaComboColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.GridCaptionQuotasize);
      m_dgvTablespaces.Columns.Add(quotaComboColumn);

      quotaComboColumn = new OracleUIVDataGridViewComboBoxColumn();
      quotaComboColumn.DataPropertyName = "Unit";
      quotaComboColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.GridCaptionUnit);
      m_dgvTablespaces.Columns.Add(quotaComboColumn);
    }

    /// <summary>
    /// Fills the shared combo editor with the choices for the column being edited: quota accepts
    /// typed digits or NONE/UNLIMITED, while unit is a fixed KB/MB list. The editor is cleared
    /// first because the grid may hand the same control to both columns.
    /// </summary>
    private void OnTalbespacesGridEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
      if (m_dgvTablespaces.CurrentCell.ColumnIndex == 3 || m_dgvTablespaces.CurrentCell.ColumnIndex == 4)
      {
        if (e.Control is OracleUIVComboBoxEditingControl editingControl)
        {
          // The selection is reset before clearing the items so no stale index carries over from
          // the other column's list.
          editingControl.SelectedIndex = -1;
          editingControl.Items.Clear();
          if (m_dgvTablespaces.CurrentCell.ColumnIndex == 3)
          {
            editingControl.DropDownStyle = ComboBoxStyle.DropDown;
            editingControl.Items.Add("NONE");
            editingControl.Items.Add("UNLIMITED");
            editingControl.MaxLength = 10;

            // Removing before adding keeps a single KeyPress subscription when the same editor is
            // shown again for another quota cell.
            editingControl.KeyPress -= new KeyPressEventHandler(this.OnDataGridViewComboBoxKeyPress);
            editingControl.KeyPress += new KeyPressEventHandler(this.OnDataGridViewComboBoxKeyPress);
          }
          else
          {
            editingControl.DropDownStyle = ComboBoxStyle.DropDownList;
            editingControl.Items.Add("KB");
            editingControl.Items.Add("MB");
          }
          // A cell with a null or non-string value starts the editor with an empty string.
          string curretValue = m_dgvTablespaces.CurrentCell.Value as string;
          editingControl.InitialValue = curretValue == null ? string.Empty : curretValue;
        }
      }
    }

    /// <summary>
    /// Makes each radio column behave as one group across rows: when a cell in column 1 or 2 turns
    /// true, that column is set false in every other row. The writes of false fire this handler
    /// again, but they stop at the true check, so there is no further cascade.
    /// </summary>
    private void OnTalbespacesGridCellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      if (e.ColumnIndex == 1 || e.ColumnIndex == 2)
      {
        if ((bool)m_dgvTablespaces[e.ColumnIndex, e.RowIndex].Value)
        {
          // Make this changed column's respective trues as false.
          for (int rowCount = 0; rowCount < m_dgvTablespaces.Rows.Count; rowCount++)
          {
            if (rowCount != e.RowIndex)
            {
              m_dgvTablespaces[e.ColumnIndex, rowCount].Value = false;
            }
          }
        }
      }
    }

    /// <summary>
    /// Keeps typed quota text numeric: digits pass, as do backspace and the listed clipboard and
    /// undo control characters, while everything else, letters and minus sign included, is
    /// swallowed. MaxLength of 10 caps the length separately.
    /// </summary>
    private void OnDataGridViewComboBoxKeyPress(object sender, KeyPressEventArgs e)
    {
      // Only digits are allowed.
      if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != (char)8 /*BackSpace*/
            && e.KeyChar != (char)3 /*Ctrl-C*/ && e.KeyChar != (char)22 /*Ctrl-V*/ && e.KeyChar != (char)24 /*Ctrl-X*/ && e.KeyChar != (char)26 /*Ctrl-Z*/)
      {
        e.Handled = true; /*supress the characters*/
      }
    }

    /// <summary>
    /// Runs before save and SQL preview. It commits any quota cell still being edited, filling an
    /// empty one with NONE and rejecting a non-numeric one, then checks the password pair when
    /// Password authentication is selected. Returns false after showing a message.
    /// </summary>
    private bool ValidatePassword()
    {
      // A quota typed but not yet committed would otherwise miss CellValidating, so it is checked
      // and EndEdit is called here.
      if (m_dgvTablespaces.IsCurrentCellInEditMode && m_dgvTablespaces.CurrentCell.ColumnIndex == 3)
      { // Quota column
        if (m_dgvTablespaces.EditingControl is OracleUIVComboBoxEditingControl currentEditingControl)
        {
          if (currentEditingControl.Text == null || currentEditingControl.Text.Length <= 0)
            currentEditingControl.Text = "NONE";
          else
          {
            if (!ValidateQuota(currentEditingControl.Text))
              return false;
          }
        }
        m_dgvTablespaces.EndEdit();
      }
      // Index 0 is Password because of the order in which the constructor added the items.
      if (m_cbAuthType.SelectedIndex == 0) // Authentication type is password so use password values
      {
        bool isNew = m_uilUserDesDocData.IsNew;
        AuthenticationType dbAuthType = (AuthenticationType)m_uilUserDesDocData.DataSet.Tables["BasicProps"].Rows[0]["AuthType", DataRowVersion.Original];
        // Blank passwords are refused for a new user, or for an existing user switching to
        // Password from another type; an existing password user may leave both blank, which passes
        // the match check below too.
        if (isNew || !isNew && dbAuthType != AuthenticationType.Password)
        {
          // Password and confirm password fields can not be blank
          if (m_txtPw.Text.Length == 0 || m_txtConfirmPw.Text.Length == 0)
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVUserDesDocView.ValidatePassword", "Password and Confirm password fields can not be blank", 0, null);
            OracleUILGlobal.VSGPkg.ShowMessageBox(string.Empty,
                            OracleSVCRes.GetString(OracleRESStr.MsgErrorBlankPassword),
                            0,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.Critical);
            return false;
          }
        }
        // Password and confirm password fields do not match
        if (m_txtPw.Text != m_txtConfirmPw.Text)
        {
          // On a mismatch both fields are emptied, so the user has to retype the pair.
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVUserDesDocView.ValidatePassword", "Password and Confirm Password do not match", 0, null);
          OracleUILGlobal.VSGPkg.ShowMessageBox(string.Empty,
            OracleSVCRes.GetString(OracleRESStr.MsgErrorConfirmPassword),
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.Critical);
          m_txtPw.Text = string.Empty;
          m_txtConfirmPw.Text = string.Empty;
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Normalizes the typed user name through ParseIdentifier and FormatIdentifier and refuses a
    /// name whose designer is already open. On refusal or a parse exception the text reverts to the
    /// document's current UserName and focus stays here via e.Cancel.
    /// </summary>
    private void UsernameTextbox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      TextBox txtUserName = sender as TextBox;

      string strFormattedUserName = null;
      string strParsedUserName = null;
      try
      {
        OracleUIVHelper.ParseIdentifier(txtUserName.Text, out strParsedUserName, true);
        strFormattedUserName = OracleUIVHelper.FormatIdentifier(strParsedUserName);

        string strOpenedDesignerCaption = String.Empty;
        // The document id is built from the parsed name, not the formatted one, plus the
        // connection id, so the same user on another connection does not count as a conflict.
        string documentId = OracleUILDocDataBase.GetDocId(strParsedUserName, String.Empty, "User", m_uilUserDesDocData.ConnCtx.UILConn.Id);
        if (OracleUILHelper.IsDesignerOpen(documentId, out strOpenedDesignerCaption, m_uilUserDesDocData))
        {
          ShowErrorDialog(strOpenedDesignerCaption);
          e.Cancel = true;
          txtUserName.Text = OracleUIVHelper.FormatIdentifier(m_uilUserDesDocData.UserName);
          txtUserName.ClearUndo();

          return;
        }

        // Only on success is the formatted name written both to the box and to the document data,
        // and ClearUndo drops the pre-format text from undo.
        txtUserName.Text = strFormattedUserName;
        m_uilUserDesDocData.UserName = strFormattedUserName;
        txtUserName.ClearUndo();
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVUserDesDocView.UsernameTextbox_Validating", String.Format("Invalid value {0} specified", txtUserName.Text), 0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), txtUserName.Text), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        e.Cancel = true;
        txtUserName.Text = OracleUIVHelper.FormatIdentifier(m_uilUserDesDocData.UserName);
        txtUserName.ClearUndo();
      }
    }
    /// <summary>
    /// Cancels the save when validation fails; otherwise the base class proceeds with saving.
    /// </summary>
    protected override void OnDocDataSaving(object sender, OracleUILDocDataSaveEventArgs args)
    {
      if (ValidatePassword())
      {
        base.OnDocDataSaving(sender, args);
      }
      else
      {
        args.Cancel = true;
      }
    }

    /// <summary>
    /// Preview is allowed only when the same checks as saving pass.
    /// </summary>
    protected override bool OnPreviewSQL()
    {
      if (ValidatePassword())
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// For an existing user, Escape on a radio cell is marked handled so the change tracker does
    /// not see a revert as an edit, as the comment below explains.
    /// </summary>
    protected void OnTablespacesGridKeyDown(object sender, KeyEventArgs e)
    {
      // Turn off change tracking when Radio buttons are being toggled using ESC key (cell edit mode return to previous value, and yet cellvaluechanged event is fired - which marks the designer dirty)
      if (e.KeyCode == Keys.Escape && !m_uilDocData.IsNew)
      {
        if (m_dgvTablespaces.CurrentCell.ColumnIndex == 1 || m_dgvTablespaces.CurrentCell.ColumnIndex == 2)
        {
          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// When a cell is entered by mouse and is the current cell, its combo editor, if any, opens its
    /// list at once, so a single click shows the choices.
    /// </summary>
    private void OnTablespacesGridCellEnter(object sender, DataGridViewCellEventArgs e)
    {
      if (m_dgvTablespaces.IsCellEnterThrougMouse && e.RowIndex == m_dgvTablespaces.CurrentCell.RowIndex && e.ColumnIndex == m_dgvTablespaces.CurrentCell.ColumnIndex)
      {
        OracleUIVComboBoxEditingControl currentEditingControl = m_dgvTablespaces.EditingControl as OracleUIVComboBoxEditingControl;
        if (currentEditingControl != null)
          currentEditingControl.DroppedDown = true;
      }
    }

    /// <summary>
    /// NONE and UNLIMITED are accepted as written, case-sensitive; anything else must parse as an
    /// Int32. For example "500" passes, while "5x" or "99999999999", which overflows, throws, is
    /// logged and shown, and returns false.
    /// </summary>
    private bool ValidateQuota(string strQuota)
    {
      bool vbRet = true;
      if (!strQuota.Equals("NONE") && !strQuota.Equals("UNLIMITED"))
      {
        try
        {
          Int32.Parse(strQuota);
        }
        catch (Exception ex)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVUserDesDocView.OnTablespacesGridCellValidating", String.Format("Invalid value {0} specified", strQuota), 0, ex);
          OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), strQuota), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          vbRet = false;
        }
      }
      return vbRet;
    }

    /// <summary>
    /// Empty quota text becomes NONE instead of an error; other text is checked by ValidateQuota,
    /// and a failure cancels so the cell stays in edit mode.
    /// </summary>
    private void OnTablespacesGridCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      if (e.ColumnIndex == 3) // Quota
      {
        string strQuota = e.FormattedValue as string;
        if (strQuota == null || strQuota.Length <= 0)
        {
          OracleUIVComboBoxEditingControl currentEditingControl = m_dgvTablespaces.EditingControl as OracleUIVComboBoxEditingControl;
          if (currentEditingControl != null)
            currentEditingControl.Text = "NONE";
        }
        else
          e.Cancel = !ValidateQuota(strQuota);
      }
    }

    /// <summary>
    /// Rebinds and reloads defaults from the refreshed data before the base class handles the
    /// event.
    /// </summary>
    protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args)
    {
      SetDefaultValues();
      base.OnDocDataRefreshed(sender, args);
    }

    /// <summary>
    /// Applies only to an existing user whose stored password was expired: typing in either field
    /// enables the expire checkbox, and clearing both restores it to the stored value (checked) and
    /// disables it again.
    /// </summary>
    protected void OnPasswordModified(object sender, EventArgs e)
    {
      if (!m_uilUserDesDocData.IsNew)
      {
        bool isOriginallyExpired = (bool)m_uilUserDesDocData.DataSet.Tables["BasicProps"].Rows[0]["ExpirePwd", DataRowVersion.Original];
        if (isOriginallyExpired)
        {
          if (m_txtPw.Text.Length > 0 || m_txtConfirmPw.Text.Length > 0)
          { // expiration checkbox needs to be available for modification as the password fields are filled in
            m_chbExpirePw.Enabled = true;
          }
          else
          { // expiration checkbox needs to be off and disabled if both the password and confirm password fields are off
            // isOriginallyExpired is always true inside this branch, so the checkbox is set
            // checked here.
            m_chbExpirePw.Checked = isOriginallyExpired;
            m_chbExpirePw.Enabled = false;
          }
        }
      }
    }

    /// <summary>
    /// Normalizes a typed or chosen profile name to its formatted identifier form; an empty box is
    /// left alone. On a parse exception the text is cleared after the warning, but validation is
    /// not cancelled.
    /// </summary>
    private void ProfileComboBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      ComboBox cbProfiles = sender as System.Windows.Forms.ComboBox;
      if (cbProfiles.Text.Length > 0)
      {
        string strParsedProfile = null;
        try
        {
          OracleUIVHelper.ParseIdentifier(cbProfiles.Text, out strParsedProfile, true);
          cbProfiles.Text = OracleUIVHelper.FormatIdentifier(strParsedProfile);
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVUserDesDocView.ProfileComboBox_Validating", String.Format("Invalid value {0} specified", cbProfiles.Text), 0, ex);
          OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), cbProfiles.Text), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          cbProfiles.Text = String.Empty;
        }
      }
    }

    /// <summary>
    /// Change tracking is set up only for existing users. The tracker is created once, watching the
    /// form's controls with the tablespace grid treated specially and the "Tablespaces" table
    /// added; later calls just clear tracked changes.
    /// </summary>
    protected override void InitializeFormChangeTracker()
    {
      if (!m_uilDocData.IsNew)
      {
        if (m_uivFrmChangeTracker == null)
        {
          ArrayList specialControls = new ArrayList();
          specialControls.Add(m_dgvTablespaces);
          m_uivFrmChangeTracker = new OracleUIVFormChangeTracker(Controls, specialControls);

          DataTable[] tables = { m_uilUserDesDocData.DataSet.Tables["Tablespaces"] };
          m_uivFrmChangeTracker.AddDataTables(tables);

          // This subscription is added only when the tracker is first created, so repeated calls
          // do not stack it.
          m_dgvTablespaces.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.OnEditingControlShowingAddDetailControl);
          m_uivFrmChangeTracker.FormModified += new OracleUIVFormChangeTracker.FormModifiedEventHandler(this.OnFormModified);
        }
        else
        {
          m_uivFrmChangeTracker.ClearTrackedChanges();
        }
        // Runs after either branch, so the form starts out unmodified after setup or reset.
        OnFormModified(false);
      }
    }
    #endregion
  }
}
