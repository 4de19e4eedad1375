/*
 * Runs the WinForms dialog for adding or editing a database connection, with one tab for
 * connection details and one for picking which schemas are displayed. The constructor builds the
 * controls, applies resource captions and fills the data-source list; the caller can then seed
 * values with SetInitialState and pick a tab with SetActiveTab. Edits flow into the shared
 * m_uilConnDialog object through SetConnectionName, SaveUserSpecifiedConnectionInfo and
 * SaveUserSpecifiedFiltersInfo. The cached previous user, alias and role let RefreshFiltersInfo
 * decide whether the schema lists must be fetched again, on tab switch or when the dialog closes
 * with OK.
 */
namespace Oracle.VsDevTools
{
  using System.ComponentModel;
  using System.Windows.Forms;

  internal class OracleUIVConnectionDialog : OracleUIVDialogBase
  {
    /// <summary>
    /// Set true by RefreshFiltersPage once a fetch returns any schema list;
    /// SaveUserSpecifiedFiltersInfo reads it to decide whether empty lists mean the filters are not
    /// yet correct.
    /// </summary>
    bool                      m_filtersAccessedOnce = false;        // tells if the user has accessed a site, where we have gathered
                                                                    // the available and displayed schemas.    
    private int               m_tabCtrlIndex= 0;                    //This var is the Connection
                                                                    //Dialog Tab Index
    private TabControl        m_tabControl;
    private TabPage           m_connectionDetailsTabPage;
    private TabPage           m_applyFiltersTabPage;
    private Button            m_okButton;
    private Button            m_cancelButton;
    private Button            m_helpButton;
    private ComboBox          m_tnsAliasComboBox;
    private Label             m_userNameLabel;
    private Label             m_passwordLabel;
    private TextBox           m_userNameTextBox;
    private TextBox           m_passwordTextBox;
    private CheckBox          m_savePasswordCheckBox;
    private Label             m_roleLabel;
    private ComboBox          m_roleComboBox;
    private TextBox           m_connectionNameTextBox;
    private Label             m_connectionNameLabel;
    private Button            m_testConnectionButton;
    private Label             m_dataSourceNameLabel;
    private Label             m_specifyConnDetailsLabel;
    private RadioButton       m_nativeAuthRadioButton;
    private RadioButton       m_passwordAuthRadioButton;
    /// <summary>
    /// Shared model that receives every value the user enters and performs the connection test,
    /// uniqueness check and schema queries.
    /// </summary>
    private OracleUILConnectionDialog  m_uilConnDialog;
    private Label             m_selectSchemaLabel;
    private Label             m_availableSchemasLabel;
    private ListBox           m_availableSchemasListBox;
    private ListBox           m_displayedSchemasListBox;
    private Label             m_displayedSchemasLabel;
    private Button            m_moveRightButton;
    private Button            m_moveRightAllButton;
    private Button            m_moveLeftButton;
    private CheckBox          m_displayPubSynCheckBox;
    /// <summary>
    /// Designer container, released in Dispose.
    /// </summary>
    private Container         components = null;

    /// <summary>
    /// True for add mode. It picks the add or edit captions and icon, and only in add mode does
    /// SetConnectionName regenerate the connection name.
    /// </summary>
    private bool      m_bCreateConn = true;
    /// <summary>
    /// The previous user, alias and role are cached by SetInitialState and after each successful
    /// filter load. RefreshFiltersInfo compares them with the current controls.
    /// </summary>
    private string    m_prevUserName = string.Empty;
    private string    m_prevTnsAlias = string.Empty;
    private string    m_preRole = string.Empty;

    /// <summary>
    /// When sysdbaOnly is true, the role list is fixed at index 1 ("SYSDBA") and locked; otherwise
    /// it starts at index 0 ("Default") and stays editable. Any exception during setup goes to
    /// OracleSVCDbg.OnException, so construction itself does not throw.
    /// </summary>
    internal OracleUIVConnectionDialog(OracleUILConnectionDialog uilConnDialog, bool bCreateConn, bool sysdbaOnly)
    {
      this.m_uilConnDialog = uilConnDialog;

      try
      {
        this.m_bCreateConn = bCreateConn;
        // Controls must exist before the resource captions and alias items below are applied to
        // them.
        this.InitializeComponent();
        this.InitializeFromResourceFile();
        this.PopulateTnsNames();
        // Select the first alias only when the list is non-empty, since setting SelectedIndex 0 on
        // an empty combo would throw.
        if (this.m_tnsAliasComboBox.Items.Count > 0)
        {
          this.m_tnsAliasComboBox.SelectedIndex = 0;
        }
        if (sysdbaOnly == true)
        {
          this.m_roleComboBox.SelectedIndex = 1;
          this.m_roleComboBox.Enabled = false;
        }
        else
        {
          this.m_roleComboBox.SelectedIndex = 0;
          this.m_roleComboBox.Enabled = true;
        }
      }
      catch (System.Exception ex)
      {
        OracleSVCDbg.OnException(ex);
      }
    }

    /// <summary>
    /// Replaces the designer's literal captions with resource strings. The add and edit modes
    /// differ only in the title, the icon and the intro label, which stays blank in edit mode.
    /// </summary>
    private void InitializeFromResourceFile()
    {
      this.m_okButton.Text                    = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
      this.m_cancelButton.Text                = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
      this.m_helpButton.Text                  = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
      if (m_bCreateConn == true)
      {
        this.Text                             = OracleSVCRes.GetString(OracleRESStr.DialogCaptionAddConnection);
        this.Icon                             = OracleSVCRes.GetIcon(OracleRESBmp.AddConnectionDialog);
        this.m_specifyConnDetailsLabel.Text   = OracleSVCRes.GetString(OracleRESStr.LblCaptionSpecifyConnDetails);
      }
      else
      {
        this.Text                             = OracleSVCRes.GetString(OracleRESStr.DialogCaptionEditConnection);
        this.Icon                             = OracleSVCRes.GetIcon(OracleRESBmp.EditConnectionDialog);
        this.m_specifyConnDetailsLabel.Text   = string.Empty;
      }

      this.m_connectionDetailsTabPage.Text    = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnectionDetails);
      this.m_dataSourceNameLabel.Text         = OracleSVCRes.GetString(OracleRESStr.LblCaptionDataSourceName);
      this.m_nativeAuthRadioButton.Text       = OracleSVCRes.GetString(OracleRESStr.LblCaptionUseNativeAuth);
      this.m_passwordAuthRadioButton.Text     = OracleSVCRes.GetString(OracleRESStr.LblCaptionUseSpecificUserNameAndPwd);
      this.m_userNameLabel.Text               = OracleSVCRes.GetString(OracleRESStr.LblCaptionUserName);
      this.m_passwordLabel.Text               = OracleSVCRes.GetString(OracleRESStr.LblCaptionPassword);
      this.m_savePasswordCheckBox.Text        = OracleSVCRes.GetString(OracleRESStr.LblCaptionSavePassword);
      this.m_connectionNameLabel.Text         = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnectionName);
      this.m_testConnectionButton.Text        = OracleSVCRes.GetString(OracleRESStr.LblCaptionTestConnection);
      this.m_roleLabel.Text                   = OracleSVCRes.GetString(OracleRESStr.LblCaptionRole);

      this.m_applyFiltersTabPage.Text         = OracleSVCRes.GetString(OracleRESStr.DialogCaptionApplyFilters);
      // The resource string is a format string; the explorer window name fills its placeholder.
      this.m_selectSchemaLabel.Text           = string.Format(OracleSVCRes.GetString(OracleRESStr.LblCaptionSelectSchema), OracleSVCRes.GetString(OracleRESStr.ExplorerWindow));
      this.m_availableSchemasLabel.Text       = OracleSVCRes.GetString(OracleRESStr.LblCaptionAvailableSchemas);
      this.m_displayedSchemasLabel.Text       = OracleSVCRes.GetString(OracleRESStr.LblCaptionDisplayedSchemas);
      this.m_displayPubSynCheckBox.Text	      = OracleSVCRes.GetString(OracleRESStr.LblCaptionIncludePublicSynonyms);

      this.m_moveRightButton.Image            = OracleSVCRes.GetBitmap(OracleRESBmp.RightArrow);
      this.m_moveRightAllButton.Image         = OracleSVCRes.GetBitmap(OracleRESBmp.RightAllArrow);
      this.m_moveLeftButton.Image	          = OracleSVCRes.GetBitmap(OracleRESBmp.LeftArrow);
    }

    /// <summary>
    /// Fills the data-source combo. If the alias lookup throws, the list is left with at most the
    /// local entry. Aliases whose upper-cased text starts with either excluded prefix are skipped,
    /// so "extproc_connection_data.x" is dropped as well.
    /// </summary>
    private void PopulateTnsNames()
    {
      bool      tnspingExists = false;
      string[]  tnsAliases;

      try
      {
        tnsAliases = OracleSVCTNSNames.GetTNSAliasesArray(out tnspingExists);
      }
      catch
      {
        tnsAliases = null;
      }

      // The local entry appears only when the lookup reports its out flag as true, even if no
      // aliases came back.
      if (tnspingExists == true)
      {
        this.m_tnsAliasComboBox.Items.Add("(Local Database)");
      }

      if ((tnsAliases != null) && (tnsAliases.Length > 0))
      {
        for (int i = 0; i < tnsAliases.Length; i++)
        {
          if ((tnsAliases[i].ToUpper().StartsWith("EXTPROC_CONNECTION_DATA") == false) && 
            (tnsAliases[i].ToUpper().StartsWith("ORACLR_CONNECTION_DATA") == false))
            this.m_tnsAliasComboBox.Items.Add(tnsAliases[i]);
        }
      }
    }


    /// <summary>
    /// Copies the model's stored values into the controls and enables OK when the user is "/" or
    /// when both the user name and the password are non-empty. Each text assignment raises its
    /// TextChanged handler, which runs SetConnectionName, so the order of these assignments
    /// matters.
    /// </summary>
    internal void SetInitialState()
    {
      this.m_connectionNameTextBox.Text   = this.m_uilConnDialog.ConnectionName;
      this.m_savePasswordCheckBox.Checked = this.m_uilConnDialog.SavePassword;
      this.m_passwordTextBox.Text         = this.m_uilConnDialog.Password;
      this.m_nativeAuthRadioButton.Checked= this.m_uilConnDialog.OSAuth;
      this.m_userNameTextBox.Text         = this.m_uilConnDialog.Username;
      if ((this.m_uilConnDialog.Username != null) && (this.m_uilConnDialog.Username.Trim().Equals("/")))
        this.m_okButton.Enabled = true;
      else if ((this.m_uilConnDialog.Username != null) && 
        (this.m_uilConnDialog.Username.Equals(string.Empty) == false) && 
        (this.m_uilConnDialog.Password != null) && 
        (this.m_uilConnDialog.Password.Equals(string.Empty) == false))
      {
          this.m_okButton.Enabled = true;
      }
      this.m_roleComboBox.Text            = this.m_uilConnDialog.Role;
      // An empty or null alias maps to the local entry. IndexOf returns -1 when an item is
      // missing, which leaves nothing selected, and the Text assignment still shows the value.
      if ((this.m_uilConnDialog.TNSAlias == null) || (this.m_uilConnDialog.TNSAlias.Length == 0))
      {
        this.m_tnsAliasComboBox.SelectedIndex= this.m_tnsAliasComboBox.Items.IndexOf("(Local Database)");
        this.m_tnsAliasComboBox.Text= "(Local Database)";
      }
      else
      {
        this.m_tnsAliasComboBox.SelectedIndex= this.m_tnsAliasComboBox.Items.IndexOf(this.m_uilConnDialog.TNSAlias);
        this.m_tnsAliasComboBox.Text= this.m_uilConnDialog.TNSAlias;
      }

      this.m_displayPubSynCheckBox.Checked= this.m_uilConnDialog.DisplayPublicSynonym;

      //cache username and tnsalias
      if (this.m_uilConnDialog.Username == null)
        this.m_prevUserName= string.Empty;
      else
        this.m_prevUserName= this.m_uilConnDialog.Username;

      // The alias is cached from the combo's text after the assignments above, not from the model,
      // so the cached value matches what RefreshFiltersInfo later reads from the same control.
      if (this.m_tnsAliasComboBox.Text == null)
        this.m_prevTnsAlias= string.Empty;
      else
        this.m_prevTnsAlias= this.m_tnsAliasComboBox.Text;

      if (this.m_uilConnDialog.Role == null)
        this.m_preRole= string.Empty;
      else
        this.m_preRole= this.m_uilConnDialog.Role;
    }

    /// <summary>
    /// Index 0 is already the default, so only higher, in-range indices are acted on. Before the
    /// form is created, the index is stored and applied at Load, because the tab control's
    /// selection is set there again anyway.
    /// </summary>
    internal void SetActiveTab(int connTabIndex)
    {
      if (connTabIndex > 0 && connTabIndex<this.m_tabControl.TabPages.Count)
      {
        if (this.Created == true)
          this.m_tabControl.SelectedIndex = connTabIndex;
        else
          this.m_tabCtrlIndex= connTabIndex;
      }
    }

    /// <summary>
    /// Releases designer components only on explicit disposal, then defers to the base form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing == true)
      {
        if (components != null) 
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and lays out every control and wires the event handlers. OK starts disabled and is
    /// enabled later by SetInitialState or SetConnectionName. OK and Cancel set DialogResult, which
    /// DialogClosing inspects. The role combo is a drop-down list holding "Default" and "SYSDBA".
    /// </summary>
    private void InitializeComponent()
    {
      this.m_tabControl                 = new System.Windows.Forms.TabControl();
      this.m_connectionDetailsTabPage   = new System.Windows.Forms.TabPage();
      this.m_specifyConnDetailsLabel    = new System.Windows.Forms.Label();
      this.m_dataSourceNameLabel        = new System.Windows.Forms.Label();
      this.m_tnsAliasComboBox           = new System.Windows.Forms.ComboBox();
      this.m_nativeAuthRadioButton      = new System.Windows.Forms.RadioButton();
      this.m_passwordAuthRadioButton    = new System.Windows.Forms.RadioButton();
      this.m_userNameLabel              = new System.Windows.Forms.Label();
      this.m_userNameTextBox            = new System.Windows.Forms.TextBox();
      this.m_passwordLabel              = new System.Windows.Forms.Label();
      this.m_passwordTextBox            = new System.Windows.Forms.TextBox();
      this.m_savePasswordCheckBox       = new System.Windows.Forms.CheckBox();
      this.m_roleLabel                  = new System.Windows.Forms.Label();
      this.m_roleComboBox               = new System.Windows.Forms.ComboBox();
      this.m_connectionNameLabel        = new System.Windows.Forms.Label();
      this.m_connectionNameTextBox      = new System.Windows.Forms.TextBox();
      this.m_testConnectionButton       = new System.Windows.Forms.Button();
      this.m_applyFiltersTabPage        = new System.Windows.Forms.TabPage();
      this.m_displayPubSynCheckBox      = new System.Windows.Forms.CheckBox();
      this.m_moveLeftButton             = new System.Windows.Forms.Button();
      this.m_moveRightAllButton         = new System.Windows.Forms.Button();
      this.m_moveRightButton            = new System.Windows.Forms.Button();
      this.m_displayedSchemasLabel      = new System.Windows.Forms.Label();
      this.m_displayedSchemasListBox    = new System.Windows.Forms.ListBox();
      this.m_availableSchemasListBox    = new System.Windows.Forms.ListBox();
      this.m_availableSchemasLabel      = new System.Windows.Forms.Label();
      this.m_selectSchemaLabel          = new System.Windows.Forms.Label();
      this.m_okButton                   = new System.Windows.Forms.Button();
      this.m_cancelButton               = new System.Windows.Forms.Button();
      this.m_helpButton                 = new System.Windows.Forms.Button();
      this.m_tabControl.SuspendLayout();
      this.m_connectionDetailsTabPage.SuspendLayout();
      this.m_applyFiltersTabPage.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_tabControl
      // 
      this.m_tabControl.Controls.Add(this.m_connectionDetailsTabPage);
      this.m_tabControl.Controls.Add(this.m_applyFiltersTabPage);
      this.m_tabControl.Location                = new System.Drawing.Point(11, 11);
      this.m_tabControl.Name                    = "m_tabControl";
      this.m_tabControl.SelectedIndex           = 0;
      this.m_tabControl.Size                    = new System.Drawing.Size(375, 295);
      this.m_tabControl.TabIndex                = 0;
      this.m_tabControl.SelectedIndexChanged += new System.EventHandler(this.OnTabControl_SelectedIndexChanged);
      // 
      // m_connectionDetailsTabPage
      // 
      this.m_connectionDetailsTabPage.Controls.Add(this.m_specifyConnDetailsLabel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_dataSourceNameLabel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_tnsAliasComboBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_nativeAuthRadioButton);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_passwordAuthRadioButton);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_userNameLabel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_userNameTextBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_passwordLabel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_passwordTextBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_savePasswordCheckBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_roleLabel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_roleComboBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_connectionNameLabel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_connectionNameTextBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_testConnectionButton);
      this.m_connectionDetailsTabPage.Location  = new System.Drawing.Point(4, 22);
      this.m_connectionDetailsTabPage.Name      = "m_connectionDetailsTabPage";
      this.m_connectionDetailsTabPage.Size      = new System.Drawing.Size(367, 269);
      this.m_connectionDetailsTabPage.TabIndex  = 0;
      this.m_connectionDetailsTabPage.Text      = "Connection Details";
      // 
      // m_specifyConnDetailsLabel
      // 
      this.m_specifyConnDetailsLabel.Font       = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_specifyConnDetailsLabel.ImeMode    = System.Windows.Forms.ImeMode.NoControl;
      this.m_specifyConnDetailsLabel.Location   = new System.Drawing.Point(12, 12);
      this.m_specifyConnDetailsLabel.Name       = "m_specifyConnDetailsLabel";
      this.m_specifyConnDetailsLabel.Size       = new System.Drawing.Size(350, 23);
      this.m_specifyConnDetailsLabel.TabIndex   = 0;
      this.m_specifyConnDetailsLabel.Text       = "Specify the following details to add a new connection.";
      this.m_specifyConnDetailsLabel.UseMnemonic= false;
      // 
      // m_dataSourceNameLabel
      // 
      this.m_dataSourceNameLabel.AutoSize       = true;
      this.m_dataSourceNameLabel.Font           = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_dataSourceNameLabel.ImeMode        = System.Windows.Forms.ImeMode.NoControl;
      this.m_dataSourceNameLabel.Location       = new System.Drawing.Point(12, 36);
      this.m_dataSourceNameLabel.Name           = "m_dataSourceNameLabel";
      this.m_dataSourceNameLabel.Size           = new System.Drawing.Size(99, 17);
      this.m_dataSourceNameLabel.TabIndex       = 5;
      this.m_dataSourceNameLabel.Text           = "&Data source name:";
      this.m_dataSourceNameLabel.TextAlign      = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_tnsAliasComboBox
      // 
      this.m_tnsAliasComboBox.Font              = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_tnsAliasComboBox.ItemHeight        = 13;
      this.m_tnsAliasComboBox.Location          = new System.Drawing.Point(168, 36);
      this.m_tnsAliasComboBox.Name              = "m_tnsAliasComboBox";
      this.m_tnsAliasComboBox.Size              = new System.Drawing.Size(187, 21);
      this.m_tnsAliasComboBox.Sorted            = true;
      this.m_tnsAliasComboBox.TabIndex          = 10;
      this.m_tnsAliasComboBox.TextChanged += new System.EventHandler(this.OnTnsAliasComboBox_TextChanged);
      // 
      // m_nativeAuthRadioButton
      // 
      this.m_nativeAuthRadioButton.Font         = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_nativeAuthRadioButton.ImeMode      = System.Windows.Forms.ImeMode.NoControl;
      this.m_nativeAuthRadioButton.Location     = new System.Drawing.Point(12, 60);
      this.m_nativeAuthRadioButton.Name         = "m_nativeAuthRadioButton";
      this.m_nativeAuthRadioButton.Size         = new System.Drawing.Size(372, 21);
      this.m_nativeAuthRadioButton.TabIndex     = 15;
      this.m_nativeAuthRadioButton.Text         = "Use &Windows integrated authentication";
      this.m_nativeAuthRadioButton.CheckedChanged += new System.EventHandler(this.OnNativeAuthRadioButton_CheckedChanged);
      // 
      // m_passwordAuthRadioButton
      // 
      this.m_passwordAuthRadioButton.Checked    = true;
      this.m_passwordAuthRadioButton.Font       = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_passwordAuthRadioButton.ImeMode    = System.Windows.Forms.ImeMode.NoControl;
      this.m_passwordAuthRadioButton.Location   = new System.Drawing.Point(12, 84);
      this.m_passwordAuthRadioButton.Name       = "m_passwordAuthRadioButton";
      this.m_passwordAuthRadioButton.Size       = new System.Drawing.Size(372, 21);
      this.m_passwordAuthRadioButton.TabIndex   = 20;
      this.m_passwordAuthRadioButton.TabStop    = true;
      this.m_passwordAuthRadioButton.Text       = "&Password:";
      // 
      // m_userNameLabel
      // 
      this.m_userNameLabel.AutoSize             = true;
      this.m_userNameLabel.Font                 = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_userNameLabel.ImeMode              = System.Windows.Forms.ImeMode.NoControl;
      this.m_userNameLabel.Location             = new System.Drawing.Point(27, 108);
      this.m_userNameLabel.Name                 = "m_userNameLabel";
      this.m_userNameLabel.Size                 = new System.Drawing.Size(62, 17);
      this.m_userNameLabel.TabIndex             = 25;
      this.m_userNameLabel.Text                 = "&User name:";
      this.m_userNameLabel.TextAlign            = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_userNameTextBox
      // 
      this.m_userNameTextBox.Font               = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_userNameTextBox.Location           = new System.Drawing.Point(168, 108);
      this.m_userNameTextBox.Name               = "m_userNameTextBox";
      this.m_userNameTextBox.Size               = new System.Drawing.Size(186, 21);
      this.m_userNameTextBox.TabIndex           = 30;
      this.m_userNameTextBox.Text               = "";
      this.m_userNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnTnsAliasAndUserName_Validating);
      this.m_userNameTextBox.TextChanged += new System.EventHandler(this.OnUserNameTextBox_TextChanged);
      // 
      // m_passwordLabel
      // 
      this.m_passwordLabel.AutoSize             = true;
      this.m_passwordLabel.Font                 = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_passwordLabel.ImeMode              = System.Windows.Forms.ImeMode.NoControl;
      this.m_passwordLabel.Location             = new System.Drawing.Point(27, 132);
      this.m_passwordLabel.Name                 = "m_passwordLabel";
      this.m_passwordLabel.Size                 = new System.Drawing.Size(55, 17);
      this.m_passwordLabel.TabIndex             = 35;
      this.m_passwordLabel.Text                 = "&Password:";
      this.m_passwordLabel.TextAlign            = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_passwordTextBox
      // 
      this.m_passwordTextBox.Font               = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_passwordTextBox.ImeMode            = System.Windows.Forms.ImeMode.NoControl;
      this.m_passwordTextBox.Location           = new System.Drawing.Point(168, 132);
      this.m_passwordTextBox.Name               = "m_passwordTextBox";
      this.m_passwordTextBox.PasswordChar       = '*';
      this.m_passwordTextBox.Size               = new System.Drawing.Size(186, 21);
      this.m_passwordTextBox.TabIndex           = 40;
      this.m_passwordTextBox.Text               = "";
      this.m_passwordTextBox.TextChanged += new System.EventHandler(this.OnPasswordTextBox_TextChanged);
      // 
      // m_savePasswordCheckBox
      // 
      this.m_savePasswordCheckBox.Font          = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_savePasswordCheckBox.ImeMode       = System.Windows.Forms.ImeMode.NoControl;
      this.m_savePasswordCheckBox.Location      = new System.Drawing.Point(28, 156);
      this.m_savePasswordCheckBox.Name          = "m_savePasswordCheckBox";
      this.m_savePasswordCheckBox.Size          = new System.Drawing.Size(323, 21);
      this.m_savePasswordCheckBox.TabIndex      = 45;
      this.m_savePasswordCheckBox.Text          = "&Save password";
      // 
      // m_roleLabel
      // 
      this.m_roleLabel.AutoSize                 = true;
      this.m_roleLabel.Font                     = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_roleLabel.ImeMode                  = System.Windows.Forms.ImeMode.NoControl;
      this.m_roleLabel.Location                 = new System.Drawing.Point(12, 180);
      this.m_roleLabel.Name                     = "m_roleLabel";
      this.m_roleLabel.Size                     = new System.Drawing.Size(30, 17);
      this.m_roleLabel.TabIndex                 = 50;
      this.m_roleLabel.Text                     = "&Role:";
      this.m_roleLabel.TextAlign                = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_roleComboBox
      // 
      this.m_roleComboBox.DropDownStyle         = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_roleComboBox.Font                  = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_roleComboBox.ItemHeight            = 13;
      this.m_roleComboBox.Items.AddRange(new object[] {
														"Default",
														"SYSDBA"});
      this.m_roleComboBox.Location              = new System.Drawing.Point(168, 180);
      this.m_roleComboBox.Name                  = "m_roleComboBox";
      this.m_roleComboBox.Size                  = new System.Drawing.Size(104, 21);
      this.m_roleComboBox.TabIndex              = 55;
      // 
      // m_connectionNameLabel
      // 
      this.m_connectionNameLabel.AutoSize       = true;
      this.m_connectionNameLabel.Font           = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_connectionNameLabel.ImeMode        = System.Windows.Forms.ImeMode.NoControl;
      this.m_connectionNameLabel.Location       = new System.Drawing.Point(12, 204);
      this.m_connectionNameLabel.Name           = "m_connectionNameLabel";
      this.m_connectionNameLabel.Size           = new System.Drawing.Size(95, 17);
      this.m_connectionNameLabel.TabIndex       = 60;
      this.m_connectionNameLabel.Text           = "&Connection name:";
      this.m_connectionNameLabel.TextAlign      = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_connectionNameTextBox
      // 
      this.m_connectionNameTextBox.Font         = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_connectionNameTextBox.Location     = new System.Drawing.Point(168, 204);
      this.m_connectionNameTextBox.Name         = "m_connectionNameTextBox";
      this.m_connectionNameTextBox.Size         = new System.Drawing.Size(186, 21);
      this.m_connectionNameTextBox.TabIndex     = 65;
      this.m_connectionNameTextBox.Text         = "";
      // 
      // m_testConnectionButton
      // 
      this.m_testConnectionButton.Font          = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_testConnectionButton.ImeMode       = System.Windows.Forms.ImeMode.NoControl;
      this.m_testConnectionButton.Location      = new System.Drawing.Point(233, 234);
      this.m_testConnectionButton.Name          = "m_testConnectionButton";
      this.m_testConnectionButton.Size          = new System.Drawing.Size(120, 25);
      this.m_testConnectionButton.TabIndex      = 70;
      this.m_testConnectionButton.Text          = "&Test connection";
      this.m_testConnectionButton.Click += new System.EventHandler(this.OnTestConnectionButton_Click);
      // 
      // m_applyFiltersTabPage
      // 
      this.m_applyFiltersTabPage.Controls.Add(this.m_displayPubSynCheckBox);
      this.m_applyFiltersTabPage.Controls.Add(this.m_moveLeftButton);
      this.m_applyFiltersTabPage.Controls.Add(this.m_moveRightAllButton);
      this.m_applyFiltersTabPage.Controls.Add(this.m_moveRightButton);
      this.m_applyFiltersTabPage.Controls.Add(this.m_displayedSchemasLabel);
      this.m_applyFiltersTabPage.Controls.Add(this.m_displayedSchemasListBox);
      this.m_applyFiltersTabPage.Controls.Add(this.m_availableSchemasListBox);
      this.m_applyFiltersTabPage.Controls.Add(this.m_availableSchemasLabel);
      this.m_applyFiltersTabPage.Controls.Add(this.m_selectSchemaLabel);
      this.m_applyFiltersTabPage.Location = new System.Drawing.Point(4, 22);
      this.m_applyFiltersTabPage.Name     = "m_applyFiltersTabPage";
      this.m_applyFiltersTabPage.Size     = new System.Drawing.Size(367, 269);
      this.m_applyFiltersTabPage.TabIndex = 1;
      this.m_applyFiltersTabPage.Text     = "Apply Filters";


      // 
      // m_displayPubSynCheckBox
      // 
      this.m_displayPubSynCheckBox.Font         = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_displayPubSynCheckBox.Location     = new System.Drawing.Point(12, 242);
      this.m_displayPubSynCheckBox.Name         = "m_displayPubSynCheckBox";
      this.m_displayPubSynCheckBox.Size         = new System.Drawing.Size(350, 23);
      this.m_displayPubSynCheckBox.TabIndex     = 14;
      this.m_displayPubSynCheckBox.Text         = "Display Public Synonym";
      // 
      // m_moveLeftButton
      // 
      this.m_moveLeftButton.Location            = new System.Drawing.Point(168, 180);
      this.m_moveLeftButton.Name                = "m_moveLeftButton";
      this.m_moveLeftButton.Size                = new System.Drawing.Size(36, 25);
      this.m_moveLeftButton.TabIndex            = 25;
      this.m_moveLeftButton.Text                = "<";
      this.m_moveLeftButton.Click              += new System.EventHandler(this.OnMoveLeftButton_Click);
      // 
      // m_moveRightAllButton
      // 
      this.m_moveRightAllButton.Location        = new System.Drawing.Point(168, 120);
      this.m_moveRightAllButton.Name            = "m_moveRightAllButton";
      this.m_moveRightAllButton.Size            = new System.Drawing.Size(36, 25);
      this.m_moveRightAllButton.TabIndex        = 20;
      this.m_moveRightAllButton.Text            = ">>";
      this.m_moveRightAllButton.Click          += new System.EventHandler(this.OnMoveRightAllButton_Click);
      // 
      // m_moveRightButton
      // 
      this.m_moveRightButton.Location           = new System.Drawing.Point(168, 94);
      this.m_moveRightButton.Name               = "m_moveRightButton";
      this.m_moveRightButton.Size               = new System.Drawing.Size(36, 25);
      this.m_moveRightButton.TabIndex           = 15;
      this.m_moveRightButton.Text               = ">";
      this.m_moveRightButton.Click             += new System.EventHandler(this.OnMoveRightButton_Click);
      // 
      // m_displayedSchemasLabel
      // 
      this.m_displayedSchemasLabel.Location     = new System.Drawing.Point(210, 36);
      this.m_displayedSchemasLabel.Name         = "m_displayedSchemasLabel";
      this.m_displayedSchemasLabel.Size         = new System.Drawing.Size(130, 23);
      this.m_displayedSchemasLabel.TabIndex     = 35;
      this.m_displayedSchemasLabel.Text         = "&Displayed schemas:";
      this.m_displayedSchemasLabel.TextAlign    = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // m_displayedSchemasListBox
      // 
      this.m_displayedSchemasListBox.HorizontalScrollbar= true;
      this.m_displayedSchemasListBox.Location   = new System.Drawing.Point(210, 60);
      this.m_displayedSchemasListBox.Name       = "m_displayedSchemasListBox";
      this.m_displayedSchemasListBox.SelectionMode= SelectionMode.MultiExtended;
      this.m_displayedSchemasListBox.Size       = new System.Drawing.Size(150, 173);
      this.m_displayedSchemasListBox.Sorted     = true;
      this.m_displayedSchemasListBox.TabIndex   = 40;
      this.m_displayedSchemasListBox.SelectedIndexChanged += new System.EventHandler(this.OnDisplayedSchemasListBox_SelectedIndexChanged);
      // 
      // m_availableSchemasListBox
      // 
      this.m_availableSchemasListBox.HorizontalScrollbar= true;
      this.m_availableSchemasListBox.Location   = new System.Drawing.Point(12, 60);
      this.m_availableSchemasListBox.Name       = "m_availableSchemasListBox";
      this.m_availableSchemasListBox.SelectionMode= SelectionMode.MultiExtended;
      this.m_availableSchemasListBox.Size       = new System.Drawing.Size(150, 173);
      this.m_availableSchemasListBox.Sorted     = true;
      this.m_availableSchemasListBox.TabIndex   = 10;
      // 
      // m_availableSchemasLabel
      // 
      this.m_availableSchemasLabel.Location     = new System.Drawing.Point(12, 36);
      this.m_availableSchemasLabel.Name         = "m_availableSchemasLabel";
      this.m_availableSchemasLabel.Size         = new System.Drawing.Size(152, 23);
      this.m_availableSchemasLabel.TabIndex     = 5;
      this.m_availableSchemasLabel.Text         = "&Available schemas:";
      this.m_availableSchemasLabel.TextAlign    = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // m_selectSchemaLabel
      // 
      this.m_selectSchemaLabel.Location         = new System.Drawing.Point(12, 12);
      this.m_selectSchemaLabel.Name             = "m_selectSchemaLabel";
      this.m_selectSchemaLabel.Size             = new System.Drawing.Size(340, 23);
      this.m_selectSchemaLabel.TabIndex         = 0;
      this.m_selectSchemaLabel.Text             = "Select the schemas that should be displayed in Oracle Explorer.";

      // 
      // m_okButton
      // 
      this.m_okButton.Anchor                    = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
      this.m_okButton.DialogResult              = System.Windows.Forms.DialogResult.OK;
      this.m_okButton.Enabled                   = false;
      this.m_okButton.Font                      = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_okButton.ImeMode                   = System.Windows.Forms.ImeMode.NoControl;
      this.m_okButton.Location                  = new System.Drawing.Point(141, 317);
      this.m_okButton.Name                      = "m_okButton";
      this.m_okButton.Size                      = new System.Drawing.Size(75, 25);
      this.m_okButton.TabIndex                  = 2;
      this.m_okButton.Text                      = "OK";


      // 
      // m_cancelButton
      // 
      this.m_cancelButton.Anchor                = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_cancelButton.DialogResult          = System.Windows.Forms.DialogResult.Cancel;
      this.m_cancelButton.Font                  = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_cancelButton.ImeMode               = System.Windows.Forms.ImeMode.NoControl;
      this.m_cancelButton.Location              = new System.Drawing.Point(221, 317);
      this.m_cancelButton.Name                  = "m_cancelButton";
      this.m_cancelButton.Size                  = new System.Drawing.Size(75, 25);
      this.m_cancelButton.TabIndex              = 3;
      this.m_cancelButton.Text                  = "Cancel";
      // 
      // m_helpButton
      // 
      this.m_helpButton.Anchor                  = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_helpButton.Font                    = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_helpButton.ImeMode                 = System.Windows.Forms.ImeMode.NoControl;
      this.m_helpButton.Location                = new System.Drawing.Point(301, 317);
      this.m_helpButton.Name                    = "m_helpButton";
      this.m_helpButton.Size                    = new System.Drawing.Size(75, 25);
      this.m_helpButton.TabIndex                = 4;
      this.m_helpButton.Text                    = "&Help";
      this.m_helpButton.Click += new System.EventHandler(this.OnHelpButton_Click);
      // 
      // OracleUIVConnectionDialog
      // 
      this.AcceptButton                         = this.m_okButton;
      this.AutoScaleBaseSize                    = new System.Drawing.Size(5, 14);
      this.CancelButton                         = this.m_cancelButton;
      this.ClientSize                           = new System.Drawing.Size(395, 359);
      this.Controls.Add(this.m_tabControl);
      this.Controls.Add(this.m_helpButton);
      this.Controls.Add(this.m_cancelButton);
      this.Controls.Add(this.m_okButton);
      this.Font                                 = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.FormBorderStyle                      = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton                           = true;
      this.Name                                 = "OracleUIVConnectionDialog";
      this.Text                                 = "Add Connection";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.DialogClosing);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      this.Load += new System.EventHandler(this.OracleUIVConnectionDialog_Load);
      this.m_tabControl.ResumeLayout(false);
      this.m_connectionDetailsTabPage.ResumeLayout(false);
      this.m_applyFiltersTabPage.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Pushes the current field values into the model before testing, so the test uses exactly what
    /// is on screen rather than what was last saved.
    /// </summary>
    private void OnTestConnectionButton_Click(object sender, System.EventArgs e)
    {
      this.m_uilConnDialog.ConnectionName = this.m_connectionNameTextBox.Text;

      this.m_uilConnDialog.TNSAlias       = this.m_tnsAliasComboBox.Text; 
      this.m_uilConnDialog.OSAuth         = this.m_nativeAuthRadioButton.Checked;
      this.m_uilConnDialog.Username       = this.m_userNameTextBox.Text;
      this.m_uilConnDialog.Password       = this.m_passwordTextBox.Text;
      this.m_uilConnDialog.SavePassword   = this.m_savePasswordCheckBox.Checked;
      // For a drop-down list, Text is the selected item; SelectedText is used only when Text is
      // empty.
      if (this.m_roleComboBox.Text.Equals(string.Empty) == false)
      {
          this.m_uilConnDialog.Role = this.m_roleComboBox.Text;
      }
      else
      {
          this.m_uilConnDialog.Role = this.m_roleComboBox.SelectedText;
      }
      m_uilConnDialog.TestConnection(m_passwordTextBox.Text);
    }

    /// <summary>
    /// Opens the help topic for this dialog; a failure is caught so the click never raises.
    /// </summary>
    private void OnHelpButton_Click(object sender, System.EventArgs e)
    {
        try
        {
            this.DisplayF1Help("Oracle.ODT.VSDevTools.Connection_Dialog_Box");
        }
        catch (System.Exception ex)
        {
            string str = ex.Message;
        }
    }

    /// <summary>
    /// Marks the request handled only when help displays, so on failure the F1 request continues to
    /// default processing.
    /// </summary>
    private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
    {
        try
        {
            this.DisplayF1Help("Oracle.ODT.VSDevTools.Connection_Dialog_Box");
        }
        catch (System.Exception ex)
        {
            OracleSVCDbg.WriteLine(ex);
            e.Handled = false;
            return;
        }
        e.Handled = true;
    }

    /// <summary>
    /// Any change to the credentials or alias recomputes the generated name and the OK state.
    /// </summary>
    private void OnUserNameTextBox_TextChanged(object sender, System.EventArgs e)
    {
      this.SetConnectionName();
    }

    private void OnPasswordTextBox_TextChanged(object sender, System.EventArgs e)
    {
      this.SetConnectionName();
    }

    private void OnTnsAliasComboBox_TextChanged(object sender, System.EventArgs e)
    {
      this.SetConnectionName();
    }

    private void OnTnsAliasAndUserName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
    }

    /// <summary>
    /// In add mode, while the user has not typed a name, this builds a unique connection name from
    /// the user and the alias and mirrors all fields into the model. Otherwise it only updates
    /// whether OK is enabled.
    /// </summary>
    private void SetConnectionName()
    {
      string  userName= string.Empty;
      string  tnsAlias= string.Empty;

      // Modified is true only after user typing in the name box, so a hand-entered name is never
      // overwritten.
      if (this.m_connectionNameTextBox.Modified == false && this.m_bCreateConn == true)
      {
        // With native authentication, the name uses the domain and the upper-cased account name,
        // for example "CORP\\JDOE", instead of the text box.
        if (this.m_nativeAuthRadioButton.Checked == true)
          userName= System.Environment.GetEnvironmentVariable("USERDOMAIN") + "\\" + System.Environment.UserName.ToUpper();
        else
          userName= this.m_userNameTextBox.Text;

        // OK needs a user and, unless native authentication is chosen, a non-empty password.
        if ((userName != null) && (userName.Equals(string.Empty) == false) && 
            ((this.m_nativeAuthRadioButton.Checked == true) || ((this.m_passwordTextBox.Text != null) && 
            (this.m_passwordTextBox.Text.Equals(string.Empty) == false))))
          this.m_okButton.Enabled = true;
        else
          this.m_okButton.Enabled = false;

        tnsAlias = this.m_tnsAliasComboBox.Text;
        string runtimeTN = string.Empty;
        // Quotes are stripped only to test emptiness. The dot search below still runs on the
        // unstripped alias, so "orcl.example" becomes "orcl" and the name suffix is ".orcl"; an
        // empty alias becomes "(Local Database)".
        if (tnsAlias.StartsWith("\"") && tnsAlias.EndsWith("\"") && tnsAlias.Length > 1)
        {
            runtimeTN = tnsAlias.Substring(1, tnsAlias.Length - 2);
        }
        else
        {
            runtimeTN = tnsAlias;
        }
        if (runtimeTN.Length > 0)
        {
            int domainIndex = tnsAlias.IndexOf(".");
            if (domainIndex != -1)
                tnsAlias= tnsAlias.Substring(0, domainIndex);
        }
        else
          tnsAlias = "(Local Database)";

        // GetUniqueConnName receives the user and the dotted alias suffix and returns the name
        // written to the box.
        this.m_connectionNameTextBox.Text = OracleUILGlobal.UILOE.GetUniqueConnName(userName, "." + tnsAlias);  
        this.m_uilConnDialog.Username       = userName;
        this.m_uilConnDialog.TNSAlias       = tnsAlias;
        this.m_uilConnDialog.ConnectionName = this.m_connectionNameTextBox.Text;
        this.m_uilConnDialog.OSAuth         = this.m_nativeAuthRadioButton.Checked;
        this.m_uilConnDialog.Password       = this.m_passwordTextBox.Text;
        this.m_uilConnDialog.SavePassword   = this.m_savePasswordCheckBox.Checked;
        if (this.m_roleComboBox.Text.Equals(string.Empty) == false)
        {
            this.m_uilConnDialog.Role = this.m_roleComboBox.Text;
        }
        else
        {
            this.m_uilConnDialog.Role = this.m_roleComboBox.SelectedText;
        }
      }
      else
      {
        // Outside the generated-name path, OK is enabled for native authentication or when both
        // the user and password are non-empty, and disabled otherwise.
        if ((this.m_nativeAuthRadioButton.Checked == false && this.m_userNameTextBox.Text != null && 
          this.m_userNameTextBox.Text.Equals(string.Empty) == false && this.m_passwordTextBox.Text != null &&
          this.m_passwordTextBox.Text.Equals(string.Empty) == false) || this.m_nativeAuthRadioButton.Checked == true)
          this.m_okButton.Enabled = true;
        else if (this.m_nativeAuthRadioButton.Checked == false && ((this.m_userNameTextBox.Text == null || 
               this.m_userNameTextBox.Text.Equals(string.Empty) == true) ||(this.m_passwordTextBox.Text == null ||
               this.m_passwordTextBox.Text.Equals(string.Empty) == true)))
          this.m_okButton.Enabled = false;
      }
    }

    /// <summary>
    /// Native authentication needs no typed credentials, so those fields are disabled. This handler
    /// fires on both check and uncheck because the two radio buttons toggle each other.
    /// </summary>
    private void OnNativeAuthRadioButton_CheckedChanged(object sender, System.EventArgs e)
    {
      if (this.m_nativeAuthRadioButton.Checked == true)
      {
        this.m_userNameTextBox.Enabled    = false;
        this.m_passwordTextBox.Enabled    = false;
        this.m_savePasswordCheckBox.Enabled= false;
      }
      else
      {
        this.m_userNameTextBox.Enabled    = true;
        this.m_passwordTextBox.Enabled    = true;
        this.m_savePasswordCheckBox.Enabled= true;
      }

      this.SetConnectionName();
    }

    /// <summary>
    /// Runs only for an OK close. A duplicate name shows a message and cancels the close. Otherwise
    /// the connection values and filters are saved, and the schema lists are fetched when they are
    /// empty or stale. A failed fetch keeps the dialog open.
    /// </summary>
    private void DialogClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
      {
        if (this.m_uilConnDialog.IsUniqueConnectionName(this.m_connectionNameTextBox.Text) == false)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text, 
                                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgConnectionAlreadyExists), 
                                                              this.m_connectionNameTextBox.Text),
                                                0, 
                                                OracleVSGMsgBoxBtns.Ok, 
                                                OracleVSGMsgBoxBtn.Ok, 
                                                OracleVSGMsgBoxIcon.NoIcon);
          e.Cancel = true;
        }
        else
        {
          //Save filters info      
          this.SaveUserSpecifiedConnectionInfo();

          // Both lists are empty and the credentials are unchanged, so the filter tab was never
          // loaded. The lists are fetched here without the refresh flag so that the saved filters
          // have content.
          if (this.m_availableSchemasListBox.Items.Count == 0 && this.m_displayedSchemasListBox.Items.Count == 0 && RefreshFiltersInfo() == false)
          {
            string[]    displayedSchemaNames;
            string[]    availableSchemaNames;
            if (m_uilConnDialog.GetSchemaListsFromNewConnection(out displayedSchemaNames, out availableSchemaNames, false) == false)
            {
              e.Cancel = true;
              return;
            }
            else
            {
              if ((displayedSchemaNames != null) && (displayedSchemaNames.Length > 0))
                this.AddSchemaNamesToDisplayList(this.m_displayedSchemasListBox, displayedSchemaNames);
              if ((availableSchemaNames != null) && (availableSchemaNames.Length > 0))
                this.AddSchemaNamesToDisplayList(this.m_availableSchemasListBox, availableSchemaNames);
            }
          }
          else if (RefreshFiltersInfo() == true)
          {
            if (this.RefreshFiltersPage() == false)
            {
              e.Cancel = true;
              return;
            }
          }
          this.SaveUserSpecifiedFiltersInfo();
        }
      }
      else
      {
        e.Cancel = false;
      }
    }

    /// <summary>
    /// The selection is copied first because removing items changes SelectedItems during the loop.
    /// The moved names are re-selected in the available list, and a neighbouring item is selected
    /// in the displayed list.
    /// </summary>
    private void OnMoveLeftButton_Click(object sender, System.EventArgs e)
    {
      //copy the currently selected schemas in displayed list to a
      //temp array so, iteratively moving them will not effect the 
      //selecteditems stuff. and keep track of the selected min and 
      //max index in the displayselectedindicies.
      string[]  schemasToMove = new string[this.m_displayedSchemasListBox.SelectedItems.Count];
      this.m_displayedSchemasListBox.SelectedItems.CopyTo(schemasToMove, 0);
      
      int minIdx=0;
      int maxIdx=0;
      int schmIndex;

      foreach (string aSchema in schemasToMove)
      {
        schmIndex= this.m_displayedSchemasListBox.Items.IndexOf(aSchema);
        if (schmIndex < minIdx) minIdx= schmIndex;
        if (schmIndex > maxIdx) maxIdx= schmIndex;
      }

      foreach (string aSchema in schemasToMove)
      {
        // Both lists are sorted, so Add inserts in order; the new positions are found again with
        // IndexOf below.
        this.m_availableSchemasListBox.Items.Add(aSchema);
        this.m_displayedSchemasListBox.Items.Remove(aSchema);
      }

      this.m_availableSchemasListBox.ClearSelected();
      this.m_displayedSchemasListBox.ClearSelected();

      int shiftedMinIdx;

      if (this.m_availableSchemasListBox.Items.Count > 0)
      {
        this.m_moveRightAllButton.Enabled = true;
        this.m_moveRightButton.Enabled    = true;
        foreach (string aSchema in schemasToMove)
        {
          shiftedMinIdx= this.m_availableSchemasListBox.Items.IndexOf(aSchema);
          this.m_availableSchemasListBox.SetSelected(shiftedMinIdx, true);
        }
      }
      else
      {
        this.m_moveRightAllButton.Enabled = false;
        this.m_moveRightButton.Enabled    = false;
        this.m_availableSchemasListBox.SelectedIndex = -1;
      }

      if (this.m_displayedSchemasListBox.Items.Count > 0)
      {
        // Move-left stays enabled only while more than one schema is displayed, which keeps at
        // least one schema in the displayed list.
        if (this.m_displayedSchemasListBox.Items.Count > 1)
          this.m_moveLeftButton.Enabled   = true;
        else
          this.m_moveLeftButton.Enabled   = false;

        // Selects the item that slid into the vacated spot. For example, with A–E displayed and B
        // and D (1 and 3) moved, 3−(2−1)=2 selects E in [A,C,E]. With D and E moved, the result 3
        // is past the three items left, so it drops to 2 (C).
        shiftedMinIdx= maxIdx-(schemasToMove.Length-1);
        if ((this.m_displayedSchemasListBox.Items.Count < (shiftedMinIdx + 1)))
          shiftedMinIdx--;
        this.m_displayedSchemasListBox.SelectedIndex= shiftedMinIdx;

      }
      else
      {
        this.m_moveLeftButton.Enabled   = false;
        this.m_displayedSchemasListBox.SelectedIndex= -1;
      }

      // Every move is written straight to the model, so cancelling a later step does not lose the
      // filter choice.
      SaveUserSpecifiedFiltersInfo();
     }


    /// <summary>
    /// Mirror of the move-left handler. Moved names are re-selected in the displayed list, and the
    /// available list selects the item at the shifted index computed the same way.
    /// </summary>
    private void OnMoveRightButton_Click(object sender, System.EventArgs e)
    {
      //copy the currently selected schemas in available list to a
      //temp array  so , iteratively moving them will not effect the 
      //selecteditems stuff. and keep track of the selected min and 
      //max index in the displayselectedindicies.
      string[]   schemasToMove = new string[this.m_availableSchemasListBox.SelectedItems.Count];
      this.m_availableSchemasListBox.SelectedItems.CopyTo(schemasToMove, 0);

      int minIdx=0;
      int maxIdx=0;
      int schmIndex;
      foreach (string aSchema in schemasToMove)
      {
        schmIndex= this.m_availableSchemasListBox.Items.IndexOf(aSchema);
        if (schmIndex < minIdx) minIdx= schmIndex;
        if (schmIndex > maxIdx) maxIdx= schmIndex;
      }

      foreach (string aSchema in schemasToMove)
      {
        this.m_displayedSchemasListBox.Items.Add(aSchema);
        this.m_availableSchemasListBox.Items.Remove(aSchema);
      }

      this.m_availableSchemasListBox.ClearSelected();
      this.m_displayedSchemasListBox.ClearSelected();

      int shiftedMinIdx=0;

      if (this.m_availableSchemasListBox.Items.Count > 0)
      {
        this.m_moveRightAllButton.Enabled = true;
        this.m_moveRightButton.Enabled    = true;
        shiftedMinIdx= maxIdx-(schemasToMove.Length-1);
        if ((this.m_availableSchemasListBox.Items.Count < (shiftedMinIdx + 1)))
          shiftedMinIdx--;
        this.m_availableSchemasListBox.SelectedIndex= shiftedMinIdx;
      }
      else
      {
        this.m_moveRightAllButton.Enabled = false;
        this.m_moveRightButton.Enabled    = false;
        this.m_availableSchemasListBox.SelectedIndex = -1;
      }

      if (this.m_displayedSchemasListBox.Items.Count > 0)
      {
        if (this.m_displayedSchemasListBox.Items.Count > 1)
          this.m_moveLeftButton.Enabled   = true;
        else
          this.m_moveLeftButton.Enabled   = false;

        foreach (string aSchema in schemasToMove)
        {
          shiftedMinIdx= this.m_displayedSchemasListBox.Items.IndexOf(aSchema);
          this.m_displayedSchemasListBox.SetSelected(shiftedMinIdx, true);
        }
      }
      else
      {
        this.m_moveLeftButton.Enabled   = false;
        this.m_displayedSchemasListBox.SelectedIndex= -1;
      }

      SaveUserSpecifiedFiltersInfo();
    }

    private void OnMoveLeftAllButton_Click(object sender, System.EventArgs e)
    {
      string[]  schemasToMove = new string[this.m_displayedSchemasListBox.Items.Count];
      this.m_displayedSchemasListBox.Items.CopyTo(schemasToMove, 0);
      
      int minIdx=0;
      int maxIdx=0;
      int schmIndex;

      foreach (string aSchema in schemasToMove)
      {
        schmIndex= this.m_displayedSchemasListBox.Items.IndexOf(aSchema);
        if (schmIndex < minIdx) minIdx= schmIndex;
        if (schmIndex > maxIdx) maxIdx= schmIndex;
      }

      foreach (string aSchema in schemasToMove)
      {
        this.m_availableSchemasListBox.Items.Add(aSchema);
        this.m_displayedSchemasListBox.Items.Remove(aSchema);
      }

      this.m_availableSchemasListBox.ClearSelected();
      this.m_displayedSchemasListBox.ClearSelected();
 
      int shiftedMinIdx;

      if (this.m_availableSchemasListBox.Items.Count > 0)
      {
        this.m_moveRightAllButton.Enabled = true;
        this.m_moveRightButton.Enabled    = true;
        foreach (string aSchema in schemasToMove)
        {
          shiftedMinIdx= this.m_availableSchemasListBox.Items.IndexOf(aSchema);
          this.m_availableSchemasListBox.SetSelected(shiftedMinIdx, true);
        }
      }
      else
      {
        this.m_moveRightAllButton.Enabled = false;
        this.m_moveRightButton.Enabled    = false;
        this.m_availableSchemasListBox.SelectedIndex = -1;
      }

      if (this.m_displayedSchemasListBox.Items.Count > 0)
      {
        if (this.m_displayedSchemasListBox.Items.Count > 1)
          this.m_moveLeftButton.Enabled   = true;
        else
          this.m_moveLeftButton.Enabled   = false;

        shiftedMinIdx= maxIdx-(schemasToMove.Length-1);
        if ((this.m_displayedSchemasListBox.Items.Count < (shiftedMinIdx + 1)))
          shiftedMinIdx--;
        this.m_displayedSchemasListBox.SelectedIndex= shiftedMinIdx;
      }
      else
      {
        this.m_moveLeftButton.Enabled   = false;
        this.m_displayedSchemasListBox.SelectedIndex= -1;
      }

      SaveUserSpecifiedFiltersInfo();
    }

    /// <summary>
    /// Moves every available schema to the displayed list. Because the available list ends up
    /// empty, its buttons are disabled and all moved names are selected on the displayed side.
    /// </summary>
    private void OnMoveRightAllButton_Click(object sender, System.EventArgs e)
    {
      string[]   schemasToMove = new string[this.m_availableSchemasListBox.Items.Count];
      this.m_availableSchemasListBox.Items.CopyTo(schemasToMove, 0);

      int minIdx=0;
      int maxIdx=0;
      int schmIndex;

      foreach (string aSchema in schemasToMove)
      {
        schmIndex= this.m_availableSchemasListBox.Items.IndexOf(aSchema);
        if (schmIndex < minIdx) minIdx= schmIndex;
        if (schmIndex > maxIdx) maxIdx= schmIndex;
      }

      foreach (string aSchema in schemasToMove)
      {
        this.m_displayedSchemasListBox.Items.Add(aSchema);
        this.m_availableSchemasListBox.Items.Remove(aSchema);
      }

      this.m_availableSchemasListBox.ClearSelected();
      this.m_displayedSchemasListBox.ClearSelected();

      int shiftedMinIdx=0;

      if (this.m_availableSchemasListBox.Items.Count > 0)
      {
        this.m_moveRightAllButton.Enabled = true;
        this.m_moveRightButton.Enabled    = true;
        shiftedMinIdx= maxIdx-(schemasToMove.Length-1);
        if ((this.m_availableSchemasListBox.Items.Count < (shiftedMinIdx + 1)))
          shiftedMinIdx--;
        this.m_availableSchemasListBox.SelectedIndex= shiftedMinIdx;
      }
      else
      {
        this.m_moveRightAllButton.Enabled = false;
        this.m_moveRightButton.Enabled    = false;
        this.m_availableSchemasListBox.SelectedIndex = -1;
      }

      if (this.m_displayedSchemasListBox.Items.Count > 0)
      {
        if (this.m_displayedSchemasListBox.Items.Count > 1)
          this.m_moveLeftButton.Enabled   = true;
        else
          this.m_moveLeftButton.Enabled   = false;

        foreach (string aSchema in schemasToMove)
        {
          shiftedMinIdx= this.m_displayedSchemasListBox.Items.IndexOf(aSchema);
          this.m_displayedSchemasListBox.SetSelected(shiftedMinIdx, true);
        }
      }
      else
      {
        this.m_moveLeftButton.Enabled   = false;
        this.m_displayedSchemasListBox.SelectedIndex= -1;
      }

      SaveUserSpecifiedFiltersInfo();
    }


    /// <summary>
    /// The connection values are saved first, so the schema fetch for the filters tab uses the
    /// fields as just edited; the filters are then saved whichever tab is shown.
    /// </summary>
    private void OnTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      this.SaveUserSpecifiedConnectionInfo();
      if (this.m_tabControl.SelectedTab == this.m_applyFiltersTabPage)
      {
        this.RefreshFiltersPage();
      }
      this.SaveUserSpecifiedFiltersInfo();
    }

    /// <summary>
    /// The page is cleared and disabled, then repainted, so it shows as inactive while the fetch
    /// runs. The lists are then rebuilt and the first item of each is selected. The method returns
    /// false only when a forced refetch reports failure; an exception still returns true.
    /// </summary>
    private bool RefreshFiltersPage()
    {
      // disable the filter page first.
      this.m_selectSchemaLabel.Enabled = false;
      this.m_displayedSchemasLabel.Enabled = false;
      this.m_displayedSchemasListBox.Items.Clear();
      this.m_displayedSchemasListBox.Enabled = false;
      this.m_availableSchemasLabel.Enabled = false;
      this.m_availableSchemasListBox.Items.Clear();
      this.m_availableSchemasListBox.Enabled = false;
      this.m_displayPubSynCheckBox.Enabled = false;
      this.m_moveLeftButton.Enabled = false;
      this.m_moveRightAllButton.Enabled = false;
      this.m_moveRightButton.Enabled = false;
      this.m_applyFiltersTabPage.Refresh();

      string[]    displayedSchemaNames;
      string[]    availableSchemaNames;
      try
      {
        // Changed credentials clear the lists, the synonym option and the stored filters, and the
        // refetch flag is passed as true. In the unchanged case the fetch result is ignored and
        // only the returned arrays matter.
        if (RefreshFiltersInfo() == true)
        {
          this.m_displayedSchemasListBox.Items.Clear();
          this.m_availableSchemasListBox.Items.Clear();
          this.m_displayPubSynCheckBox.Checked= false;
          ClearUserSpecifiedFiltersInfo();
          bool result = this.m_uilConnDialog.GetSchemaListsFromNewConnection(out displayedSchemaNames, out availableSchemaNames, true);
          if (result == false)
            return false;
        }
        else
        {
          this.m_uilConnDialog.GetSchemaListsFromNewConnection(out displayedSchemaNames, out availableSchemaNames, false);
        }

        // Both arrays null means no schema data came back, so the page stays disabled.
        if ((displayedSchemaNames == null) && (availableSchemaNames == null))
        {
          this.m_selectSchemaLabel.Enabled= false;
          this.m_displayedSchemasLabel.Enabled= false;
          this.m_displayedSchemasListBox.Items.Clear();
          this.m_displayedSchemasListBox.Enabled= false;
          this.m_availableSchemasLabel.Enabled= false;
          this.m_availableSchemasListBox.Items.Clear();
          this.m_availableSchemasListBox.Enabled= false;
          this.m_displayPubSynCheckBox.Enabled= false;
          this.m_displayPubSynCheckBox.Checked= false;
          this.m_moveLeftButton.Enabled= false;
          this.m_moveRightAllButton.Enabled= false;
          this.m_moveRightButton.Enabled= false;
        }
        else
        {
          this.m_selectSchemaLabel.Enabled= true;
          this.m_displayedSchemasLabel.Enabled= true;
          this.m_displayedSchemasListBox.Enabled= true;
          this.m_displayedSchemasListBox.Items.Clear();
          this.m_availableSchemasLabel.Enabled= true;
          this.m_availableSchemasListBox.Enabled= true;
          this.m_availableSchemasListBox.Items.Clear();
          this.m_displayPubSynCheckBox.Enabled= true;
          this.m_moveLeftButton.Enabled= true;
          this.m_moveRightAllButton.Enabled= true;
          this.m_moveRightButton.Enabled= true;
        }
      	this.m_applyFiltersTabPage.Refresh();

        if ((displayedSchemaNames != null) && (displayedSchemaNames.Length > 0))
        {
          this.AddSchemaNamesToDisplayList(this.m_displayedSchemasListBox, displayedSchemaNames);
        }
        if ((availableSchemaNames != null) && (availableSchemaNames.Length > 0))
        {
          this.AddSchemaNamesToDisplayList(this.m_availableSchemasListBox, availableSchemaNames);
        }

        // The current user, alias and role become the baseline for RefreshFiltersInfo only after a
        // fetch that returned data.
        if (displayedSchemaNames != null || availableSchemaNames != null)
        {
          this.m_prevUserName = this.m_userNameTextBox.Text;
          this.m_prevTnsAlias = this.m_tnsAliasComboBox.Text;
          this.m_preRole= this.m_roleComboBox.Text;
          this.m_filtersAccessedOnce = true;
        }

        this.m_availableSchemasListBox.ClearSelected();
        this.m_displayedSchemasListBox.ClearSelected();
        if (this.m_availableSchemasListBox.Items.Count > 0)
        {
          this.m_moveRightAllButton.Enabled = true;
          this.m_moveRightButton.Enabled    = true;
          this.m_availableSchemasListBox.SelectedIndex = 0;
        }
        else
        {
          this.m_moveRightAllButton.Enabled = false;
          this.m_moveRightButton.Enabled    = false;
          this.m_availableSchemasListBox.SelectedIndex = -1;
        }

        if (this.m_displayedSchemasListBox.Items.Count > 0)
        {
          if (this.m_displayedSchemasListBox.Items.Count > 1)
            this.m_moveLeftButton.Enabled   = true;
          else
            this.m_moveLeftButton.Enabled   = false;
          this.m_displayedSchemasListBox.SelectedIndex= 0;
        }
        else
        {
          this.m_moveLeftButton.Enabled   = false;
          this.m_displayedSchemasListBox.SelectedIndex= -1;
        }
        return true;
      }

      catch
      {
        return true;
      }
    }

    /// <summary>
    /// Move-left is disabled when every displayed schema is selected, so the displayed list can
    /// never be emptied with that button.
    /// </summary>
    private void OnDisplayedSchemasListBox_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (this.m_displayedSchemasListBox.SelectedItems.Count == this.m_displayedSchemasListBox.Items.Count) 
        this.m_moveLeftButton.Enabled = false;
      else
        this.m_moveLeftButton.Enabled = true;
    }


    /// <summary>
    /// Copies the connection fields into the model, with the same role fallback as the
    /// test-connection handler.
    /// </summary>
    private void SaveUserSpecifiedConnectionInfo()
    {
      this.m_uilConnDialog.ConnectionName = this.m_connectionNameTextBox.Text;

      this.m_uilConnDialog.TNSAlias       = this.m_tnsAliasComboBox.Text;
      this.m_uilConnDialog.OSAuth         = this.m_nativeAuthRadioButton.Checked;
      this.m_uilConnDialog.Username       = this.m_userNameTextBox.Text;
      this.m_uilConnDialog.Password       = this.m_passwordTextBox.Text;
      this.m_uilConnDialog.SavePassword   = this.m_savePasswordCheckBox.Checked;
      if (this.m_roleComboBox.Text.Equals(string.Empty) == false)
      {
          this.m_uilConnDialog.Role = this.m_roleComboBox.Text;
      }
      else
      {
          this.m_uilConnDialog.Role = this.m_roleComboBox.SelectedText;
      }
    }

    /// <summary>
    /// The displayed list becomes the model's include list and the exclude list is emptied. When
    /// both lists are empty, there is no open connection and the filter tab never loaded, the model
    /// is flagged so that RefreshFiltersInfo forces a fetch.
    /// </summary>
    private void SaveUserSpecifiedFiltersInfo()
    {
      bool    displayPublicsynonym = this.m_displayPubSynCheckBox.Checked;
      int     numAvailableSchemas  = this.m_availableSchemasListBox.Items.Count;
      int     numDisplayedSchemas  = this.m_displayedSchemasListBox.Items.Count;

      if (numAvailableSchemas > 0 || numDisplayedSchemas > 0)
      {
        m_uilConnDialog.m_filtersNotCorrect = false;

        string[]  excludeSchemaNames= new string[numDisplayedSchemas];
        int i;

        for (i = 0; i < this.m_displayedSchemasListBox.Items.Count; i++)
          excludeSchemaNames[i]= (string)this.m_displayedSchemasListBox.Items[i];

        this.m_uilConnDialog.ExcludeSchemaNames    = new string[0];
        this.m_uilConnDialog.IncludeSchemaNames    = excludeSchemaNames;

        this.m_uilConnDialog.DisplayPublicSynonym = displayPublicsynonym;
      }
      else
      {
          if ((m_uilConnDialog.Conn == null) && (m_filtersAccessedOnce == false))
          {
              //make dialog give proper message for this case
              m_uilConnDialog.m_filtersNotCorrect = true;
          }
      }
    }

    /// <summary>
    /// Resets the stored filters, but only replaces lists that already exist, with empty ones.
    /// </summary>
    private void ClearUserSpecifiedFiltersInfo()
    {
      if (this.m_uilConnDialog.ExcludeSchemaNames != null)
        this.m_uilConnDialog.ExcludeSchemaNames     = new string[0];
      if (this.m_uilConnDialog.IncludeSchemaNames != null)
        this.m_uilConnDialog.IncludeSchemaNames     = new string[0];

      this.m_uilConnDialog.DisplayPublicSynonym   = false;
    }

    /// <summary>
    /// Returns true when the user, alias or role differs from the cached baseline, or when the
    /// model is flagged. Unquoted users compare case-insensitively, so "app_user" equals
    /// "APP_USER", while a quoted "\"app_user\"" keeps its case and differs from both.
    /// </summary>
    private bool RefreshFiltersInfo()
    {
      string    prevUser= string.Empty;
      string    prevTn= string.Empty;
      string    sPreRole= string.Empty;
      string    sNewRole= string.Empty;
      string    tnsAlias= string.Empty;
      string    myCurrentUser= string.Empty;

      if (this.m_prevUserName.StartsWith("\"") && this.m_prevUserName.EndsWith("\"") && this.m_prevUserName.Length > 1)
        prevUser= this.m_prevUserName;
      else
        prevUser= this.m_prevUserName.ToUpper();

      sPreRole= this.m_preRole.ToUpper();

      sNewRole= this.m_roleComboBox.Text.ToUpper();

      prevTn= this.m_prevTnsAlias.ToUpper();
      tnsAlias= this.m_tnsAliasComboBox.Text.ToUpper();

      if (this.m_userNameTextBox.Text.StartsWith("\"") && this.m_userNameTextBox.Text.EndsWith("\"") && this.m_userNameTextBox.Text.Length > 1)
        myCurrentUser= this.m_userNameTextBox.Text;
      else
        myCurrentUser= this.m_userNameTextBox.Text.ToUpper();

      if ((prevUser != myCurrentUser) || (prevTn != tnsAlias) || (sPreRole != sNewRole))
        return true;

      if (m_uilConnDialog.m_filtersNotCorrect == true)
        return true;

      return false;
    }

    /// <summary>
    /// Adds each name with its surrounding quotes removed, so "\"Mixed\"" becomes "Mixed". The
    /// exact name PUBLIC is skipped after stripping.
    /// </summary>
    private void AddSchemaNamesToDisplayList(ListBox displaySchemasListBox, string[] schemaNames)
    {
      if (schemaNames == null)
        return;

      string  oneSchemaname;

      foreach (string name in schemaNames)
      {
        oneSchemaname= name;
        if (oneSchemaname.StartsWith("\"") && oneSchemaname.EndsWith("\""))
          oneSchemaname = oneSchemaname.Substring(1, (oneSchemaname.Length-2));
        if (oneSchemaname != "PUBLIC")
          displaySchemasListBox.Items.Add(oneSchemaname);
      }
    }

    /// <summary>
    /// Applies the tab index stored by SetActiveTab, or 0 if none was requested.
    /// </summary>
    private void OracleUIVConnectionDialog_Load(object sender, System.EventArgs e)
    {
      m_tabControl.SelectedIndex = m_tabCtrlIndex;
    }
  }
}
