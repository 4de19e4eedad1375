  /*
   * Hosts the connection page used in the data connection dialog. It edits the connection
   * properties and the per-connection filter settings of the Server Explorer entry. The
   * constructor builds and localizes the controls, fills the TNS alias list and binds the inputs.
   * UpdateConnectionProperties then takes the site's property object, caches a snapshot of its
   * starting string, loads or creates persistent data, and shows the TNS, EZConnect or Direct
   * fields that match the data source. Edits flow back through the bindings and change handlers,
   * which also rebuild a suggested connection name. Entering the filters tab test-opens a
   * connection and loads schema lists, and the accept button validates by opening one. On an OK
   * close, ProcessFormClosed writes the persistent data into the shared provider store and queues
   * rename or data updates for the Server Explorer node; ProcessParentChanged must have attached
   * these form handlers first.
   */
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Resources;
  using System.Text;
  using System.Data.Common;
  using System.Data;
  using System.Windows.Forms;
  using Microsoft.VisualStudio.VSHelp;
  using Oracle.Management.Omo;
  using Microsoft.VisualStudio.Data.Services;
  using Oracle.VsDevTools.DDEX_Interface;
  using System.IO;
  using Type = System.Type;
  using Help = Microsoft.VisualStudio.VSHelp.Help;



namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// The Oracle customized Connection UI control.
  /// </summary>
  internal partial class OracleProviderConnectionUIControl : Microsoft.VisualStudio.Data.Framework.DataConnectionUIControl
  {
    #region Variables

    // Last Connection name
    private static string s_vLastConnectionName = string.Empty;

    // Tns.ora
    private string s_vTnsNamesDotOraDirectory = null;
    /// <summary>
    /// Full path of the default tnsnames.ora, built on first read by TnsNamesDotOraFile from the
    /// resolved directory; it stays null while the directory is unknown or empty.
    /// </summary>
    private string s_vTnsNamesDotOraFile = null;

    // Connection UI Input State
    private static OracleProviderConnectionUIControl.OracleConnectionUIControlInputState s_vControlInputState = new OracleProviderConnectionUIControl.OracleConnectionUIControlInputState();

    /// <summary>
    /// Sorted list of every user name the server reports, fetched on demand. Null means not fetched
    /// yet, and ConnectionSchemasNeedUpdating sets it back to null whenever the live properties
    /// drift from the snapshot.
    /// </summary>
    private string[] m_vConnectionAvailableSchemas = null;
    /// <summary>
    /// Schemas the connection displays. It is taken from the stored persistent data on first load
    /// or computed by GetAvailableAndSelectedSchemas, and ConnectionSelectedSchemas turns null into
    /// an empty array for readers.
    /// </summary>
    private string[] m_vConnectionSelectedSchemas = null;

    // The parent form
    private Form m_vLastParentForm = null;

    // Stored information
    private Guid m_vDataProviderGuid;
    /// <summary>
    /// Chosen in the constructor from the provider GUID and left null for Guid.Empty or an unknown
    /// GUID. Every connection this control opens, and the TNS lookups, go through it.
    /// </summary>
    private DbProvider m_vDbProvider;

    // The current Database connection properties
    private OracleProviderConnectionProperties m_vConnectionProperties = null;
    /// <summary>
    /// Properties parsed from the display string on first load. ConnectionPropertiesChanged
    /// compares the live properties against it, and RefreshConnectionPersistentData re-parses it
    /// after each schema refresh so the comparison restarts from the refreshed state.
    /// </summary>
    private OracleProviderConnectionProperties m_vPrevConnectionProperties = null;

    // The current connection's persistent data
    private OracleConnectionPersistentData m_vConnectionPersistentData;
    /// <summary>
    /// Filter being edited on the filters tab. For the Connection category it is the connection's
    /// ConnectionData; otherwise it is the entry in CategoryFiltersDictionary. It becomes the data
    /// source of m_vCategoryFilterBindingSource, which feeds the property list and the conditions
    /// grid.
    /// </summary>
    private OracleCategoryFilter m_vWorkingCategoryFilter;

    /// <summary>
    /// Set by the first UpdateConnectionProperties call that finds a site accessor. Later calls
    /// skip the snapshot and persistent-data setup and only refresh the schema lists.
    /// </summary>
    private bool m_vPropertiesLoaded = false;
    /// <summary>
    /// Copied from the accessor's IsNew on first load. It decides whether SetConnectionName may
    /// suggest a name and which save path ProcessFormClosed follows.
    /// </summary>
    private bool m_vNewConnection = false;

    /// <summary>
    /// Credentials saved when integrated authentication is switched on, so they can be put back
    /// unchanged when it is switched off again.
    /// </summary>
    private string m_vPrevUserName = string.Empty;
    private string m_vPrevPassword = string.Empty;

    /// <summary>
    /// Backing list for m_vTNSNamesBindingSource. PopulateTnsNames clears and refills it in place
    /// instead of replacing it.
    /// </summary>
    private List<string> m_tnsDataSourceList = new List<string>();

    #endregion

    #region Code

    #region Constructor

    /// <summary>
    /// Runs once per process, before the first instance or static member is used, calling
    /// OracleProviderUtilities.GetExplorerOracleConnections; nothing is kept from the call here.
    /// </summary>
    static OracleProviderConnectionUIControl()
    {
      OracleProviderUtilities.GetExplorerOracleConnections();
    }

    /// <summary>
    /// Delegates with Guid.Empty, which leaves m_vDbProvider null for the lifetime of the control.
    /// </summary>
    public OracleProviderConnectionUIControl() : this(Guid.Empty) { }

    /// <summary>
    /// Maps the provider GUID to a DbProvider and then builds the page. The order matters: the
    /// provider must be set before InitializeFromResourceFile, which uses it to decide whether the
    /// Direct entry is offered, and before PopulateTnsNames and the TNS file lookup, which pass it
    /// on. InitializeComponent must create the controls before anything sets their texts or
    /// bindings.
    /// </summary>
    public OracleProviderConnectionUIControl(Guid dataProviderGuid)
    {
      m_vDataProviderGuid = dataProviderGuid;

      if (dataProviderGuid == Guid.Empty)
      {
        m_vDbProvider = null;
      }
      else if (dataProviderGuid == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid)
      {
        m_vDbProvider = DbProvider.OracleDataAccessDbProvider;
      }
      else if (dataProviderGuid == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
      {
        m_vDbProvider = DbProvider.OracleManagedDataAccessDbProvider;
      }

      InitializeComponent();
      InitializeFromResourceFile();

      // add OnKeyPress event handler
      this.m_connectionNameTextBox.KeyPress += new KeyPressEventHandler(ConnectionNameTextbox_Keypress);
      // Calls SynchronizeData on the shared provider persistent data before this control sets up
      // its bindings; ProcessFormClosed later writes into the same store.
      OracleProviderPersistentData.ProviderConnectionPersistentData.SynchronizeData();
      // The designer creates the search button disabled; it is switched on here once the
      // constructor reaches this point.
      this.m_searchButton.Enabled = true;
      PopulateTnsNames();
      // Reading TnsNamesDotOraFile here can show an error box and rethrow if the default directory
      // lookup fails, and the exception then leaves the constructor.
      SetTnsFileNameinTnsFileTextBoxTextBox();
      InitializeConnectionDetailsPageDataBinding();
      InitializeConnectionFiltersPageDataBinding();
    }

    #endregion Constructor

    #region Value Accessors

    /// <summary>
    /// Static, so the last chosen name is shared by every instance. It is written on first load, by
    /// SetConnectionName, and when the details page validates.
    /// </summary>
    public static string LastConnectionName
    {
      get
      {
        return s_vLastConnectionName;
      }
      set
      {
        s_vLastConnectionName = value;
      }
    }

    /// <summary>
    /// Resolves the folder of the default tnsnames.ora on first read and caches it. The lookup
    /// result is treated as a path and cut to its parent by Path.GetDirectoryName, so a result such
    /// as "D:\net\admin\tnsnames.ora" is cached as "D:\net\admin". An empty result is not cached,
    /// so each read retries the lookup.
    /// </summary>
    private string TnsNamesDotOraDirectory
    {
      get
      {
        if (string.IsNullOrEmpty(s_vTnsNamesDotOraDirectory))
        {
          try
          {
            s_vTnsNamesDotOraDirectory = OracleProviderUtilities.GetDefaultTnsNamesDotOraDirectory(m_vDbProvider);
          }
          catch (Exception ex)
          {
            // The error text gets the inner exception's message on a second line when one is
            // present, so the user sees the underlying cause.
            string errMsg = ex.Message;

            if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
            {
              errMsg = string.Format("{0}\n{1}", errMsg, ex.InnerException.Message);
            }

            MessageBox.Show(string.Format("{0} {1}", OracleSVCRes.GetString(OracleRESStr.MsgGetDefaultTnsFailed), errMsg), OracleSVCRes.GetString(OracleRESStr.MsgQueryError), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            // After the message box the exception is rethrown. Callers such as the constructor do
            // not catch it, so a failed lookup stops construction.
            throw;
          }

          if (!string.IsNullOrEmpty(s_vTnsNamesDotOraDirectory))
          {
            try
            {
              // If GetDirectoryName rejects the path, the exception is only logged and the
              // unshortened value stays cached.
              s_vTnsNamesDotOraDirectory = Path.GetDirectoryName(s_vTnsNamesDotOraDirectory);
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleProviderConnectionUIControl.get_TnsNamesDotOraDirectory", "Exception when getting directory for file: " + s_vTnsNamesDotOraDirectory, 0, ex);
            }
          }
        }

        return s_vTnsNamesDotOraDirectory;
      }
    }

    /// <summary>
    /// Appends the file name to the folder and then collapses each doubled backslash into one. This
    /// keeps a single separator when the folder already ends in "\": "D:\net\" becomes
    /// "D:\net\tnsnames.ora". The property returns null while the folder is unknown.
    /// </summary>
    private string TnsNamesDotOraFile
    {
      get
      {
        if (string.IsNullOrEmpty(s_vTnsNamesDotOraFile) && !string.IsNullOrEmpty(this.TnsNamesDotOraDirectory))
        {
          s_vTnsNamesDotOraFile = (this.TnsNamesDotOraDirectory + "\\tnsnames.ora").Replace(@"\\", @"\");
        }

        return s_vTnsNamesDotOraFile;
      }
    }

    /// <summary>
    /// One instance shared by all controls. UpdateConnectionProperties reads and clears
    /// StartWithApplyFiltersTab, and InitializeFiltersPage reads SelectedFilterEntity and resets it
    /// to Connection.
    /// </summary>
    public static OracleProviderConnectionUIControl.OracleConnectionUIControlInputState ControlInputState
    {
      get
      {
        return s_vControlInputState;
      }
    }

    /// <summary>
    /// Needs both the live properties and the snapshot; they exist only after the first
    /// UpdateConnectionProperties with a site accessor.
    /// </summary>
    private bool ConnectionPropertiesChanged
    {
      get
      {
        return !m_vConnectionProperties.Equals(m_vPrevConnectionProperties);
      }
    }

    /// <summary>
    /// Fetches and caches all user names on first read by opening its own connection. Pooling is
    /// switched off only while the connection string is built and then restored, so the string used
    /// here carries no pooling while the live properties keep their setting. On any failure the
    /// message is shown and logged, the cache stays null, the caller gets null, and the next read
    /// tries again.
    /// </summary>
    private string[] ConnectionAvailableSchemas
    {
      get
      {
        try
        {
          if (m_vConnectionAvailableSchemas == null)
          {
            OracleUILGlobal.SetOraDebugEnv(null);
            string conStr;

            bool oraclePooling = m_vConnectionProperties.Pooling;
            if (oraclePooling)
            {
              m_vConnectionProperties.Pooling = false;
              conStr = m_vConnectionProperties.ToString();
              m_vConnectionProperties.Pooling = true;
            }
            else
            {
              conStr = m_vConnectionProperties.ToString();
            }
            DbConnection dbCon = m_vDbProvider.CreateDbProviderConnection(conStr);
            dbCon.Open();

            OracleProviderUtilities.DisplayStatementTracing(m_vConnectionProperties.ConnectionPropertiesAccessor.ToDisplayString());

            // The open connection is wrapped in the management library's Connection, which runs
            // the user-name query. Closing that wrapper is the only cleanup done here.
            Oracle.Management.Omo.Connection omoCon = new Oracle.Management.Omo.Connection((Oracle.DataAccess.Client.OracleConnection)dbCon);
            omoCon.Initialize();
            ArrayList auvals = omoCon.GetUserNames(true);

            omoCon.Close();
            omoCon = null;

            // Sorting before the copy gives the set picker its names in order.
            auvals.Sort();
            m_vConnectionAvailableSchemas = (string[])auvals.ToArray(typeof(string));
          }
        }
        catch (Exception e)
        {
          OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message,
          0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.get_ConnectionAvailableSchemas", "Exception when getting the available schema list", 0, e);
        }

        return m_vConnectionAvailableSchemas;
      }
    }

    /// <summary>
    /// Never returns null; an unset cache reads as the shared empty array.
    /// </summary>
    private string[] ConnectionSelectedSchemas
    {
      get
      {
        if (m_vConnectionSelectedSchemas == null)
        {
          return OracleProviderConnectionSupport.s_cEmptyStringArray;
        }

        return m_vConnectionSelectedSchemas;
      }
    }

    #endregion Value Accessors

    #region Private Methods

    /// <summary>
    /// Replaces the designer's placeholder texts with localized resource strings and fills the
    /// connection type list. The list holds Direct, EZConnect, TNS, except for the managed
    /// provider, which gets only EZConnect, TNS. The index-to-enum mappings in
    /// UpdateConnectionProperties and ProcessSelectedIndexChangedConnectionTypeComboBox shift by 1
    /// for the managed provider to match this order.
    /// </summary>
    private void InitializeFromResourceFile()
    {
      m_connectionDetailsTabPage.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnectionDetails);
      m_specifyConnDetailsLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSpecifyConnDetails);
      m_dataSourceNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDataSourceName);
      m_nativeAuthCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUseNativeAuth);
      m_userNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUserName);
      m_passwordLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPassword);
      m_savePasswordCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSavePassword);
      m_connectionNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnectionName);
      m_vFilteredEntityLabel.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsSelectCollectionLabel);
      m_vDisableFilterCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogDisableFilterLabel);
      m_vAllConditionsRB.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogMatchAllLabel);
      m_vAnyConditionRB.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogMatchAnyLabel);
      m_vConditionsListGroup.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionsListLabel);
      this.propertyGridDisplayStringDataGridViewTextBoxColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.ConditionsListPropertyHeaderName);
      this.conditionGridDisplayStringDataGridViewTextBoxColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.ConditionsListConditionHeaderName);
      this.valueGridDisplayStringDataGridViewTextBoxColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName);
      m_vAddCondition.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogAddButtonText);
      m_vUpdateCondition.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogUpdateButtonText);
      m_vRemoveCondition.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogRemoveButtonText);
      m_vConditionPropertyLabel.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogPropertyEditorLabel);
      m_vConditionConditionLabel.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionEditorLabel);
      m_vConditionValueLabel.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogValueEditorLabel);
      m_vToolTip.SetToolTip(m_vDisableFilterCheckBox, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogDisableFilterTooltip));
      m_vToolTip.SetToolTip(m_vAllConditionsRB, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogMatchAllTooltip));
      m_vToolTip.SetToolTip(m_vAnyConditionRB, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogMatchAnyTooltip));
      m_vToolTip.SetToolTip(m_vConditionsGridView, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionsListTooltip));
      this.propertyGridDisplayStringDataGridViewTextBoxColumn.ToolTipText = OracleSVCRes.GetString(OracleRESStr.ConditionsListPropertyHeaderName);
      this.conditionGridDisplayStringDataGridViewTextBoxColumn.ToolTipText = OracleSVCRes.GetString(OracleRESStr.ConditionsListConditionHeaderName);
      this.valueGridDisplayStringDataGridViewTextBoxColumn.ToolTipText = OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName);
      m_vToolTip.SetToolTip(m_vPropertyEditor, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogPropertyTooltip));
      m_vToolTip.SetToolTip(m_vConditionEditor, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionTooltip));
      
      // The condition tooltip is also put on each inner control of the editor, since the ToolTip
      // component attaches text per control and the pointer is usually over a child.
      foreach (Control control in m_vConditionEditor.Controls)
      {
        m_vToolTip.SetToolTip(control, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionTooltip));
      }
      
      m_vToolTip.SetToolTip(m_vValueEditor, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogValueTooltip));
      
      foreach (Control control in m_vValueEditor.Controls)
      {
        m_vToolTip.SetToolTip(control, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogValueTooltip));
      }
      this.m_copyDataSourceToClipboardButton.Image = OracleSVCRes.GetBitmap ( OracleRESBmp.Copy );
      // ezconnect
      this.m_ezConnectDataSourceLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDataSourceName);
      // tns
      this.m_tnsDataSourceLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDataSourceName);
      this.m_ezConnectHostLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDatabaseHostName);
      this.m_ezConnectPortLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDatabasePortNumber);
      this.m_ezConnectServiceNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDatabaseServiceName);
      this.m_roleCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnectAsSysDbaRole);
      this.m_connectionTypeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnectionType);
      this.m_defaultFileLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionTnsCurrentlyInUse);
      this.m_vToolTip.SetToolTip(this.m_copyDataSourceToClipboardButton, OracleSVCRes.GetString(OracleRESStr.CatptionCopyDataSourcetoClipboardTooltip));
      this.m_searchButton.Text = string.Format("{0}...", OracleSVCRes.GetString(OracleRESStr.ButtonCaptionSearch));
      this.m_vToolTip.SetToolTip(this.m_searchButton, OracleSVCRes.GetString(OracleRESStr.CaptionSearchTnsButtonTooltip));

      // Direct is inserted ahead of the other two entries, and only when the provider is not the
      // managed one.
      if (this.m_vDbProvider != Management.Omo.DbProvider.OracleManagedDataAccessDbProvider)
      {
        m_connectionTypeComboBox.Items.Add(OracleSVCRes.GetString(OracleRESStr.CaptionDirect));
      }
      m_connectionTypeComboBox.Items.AddRange(new Object[] { OracleSVCRes.GetString(OracleRESStr.CaptionEZConnect), OracleSVCRes.GetString(OracleRESStr.CaptionTNS) });
    } // End method InitializeFromResourceFile()

    /// <summary>
    /// Binds the details page with OnPropertyChanged updates, so each change in a box or check box
    /// is pushed at once into the bound object. The two binding sources hold only designer types
    /// until UpdateConnectionProperties gives them the real property objects.
    /// </summary>
    private void InitializeConnectionDetailsPageDataBinding()
    {
      m_connectionNameTextBox.DataBindings.Add(new Binding("Text", m_vConnectionDataPropertiesBindingSource, "ConnectionName", true, DataSourceUpdateMode.OnPropertyChanged));
      m_userNameTextBox.DataBindings.Add(new Binding("Text", m_vConnectionPropertiesBindingSource, "UserID", true, DataSourceUpdateMode.OnPropertyChanged));
      m_passwordTextBox.DataBindings.Add(new Binding("Text", m_vConnectionPropertiesBindingSource, "Password", true, DataSourceUpdateMode.OnPropertyChanged));
      m_savePasswordCheckBox.DataBindings.Add(new Binding("Checked", m_vConnectionPropertiesBindingSource, "PersistSecurityInfo", true, DataSourceUpdateMode.OnPropertyChanged));
      m_ezConnectDataSourceTextBox.DataBindings.Add(new Binding("Text", m_vConnectionPropertiesBindingSource, "DataSource", true, DataSourceUpdateMode.OnPropertyChanged));
      m_nativeAuthCheckBox.DataBindings.Add(new Binding("Checked", m_vConnectionDataPropertiesBindingSource, "IntegratedSecurity", true, DataSourceUpdateMode.OnPropertyChanged));
    }

    /// <summary>
    /// Lists every filter category except Undefined in the entity combo and binds the filter
    /// controls to m_vCategoryFilterBindingSource. ProcessSelectionChangeCommittedEntityToFilter
    /// later swaps which filter object that source holds.
    /// </summary>
    private void InitializeConnectionFiltersPageDataBinding()
    {
      ArrayList ctList = new ArrayList();

      foreach (object value in Enum.GetValues(typeof(OracleFilterCategoryType)))
      {
        if ((OracleFilterCategoryType)value != OracleFilterCategoryType.Undefined)
        {
          ctList.Add(value);
        }
      }

      m_vFilteredEntityCB.DataSource = ctList;

      m_vDisableFilterCheckBox.DataBindings.Add(new Binding("Checked", m_vCategoryFilterBindingSource, "Disabled", false, DataSourceUpdateMode.OnPropertyChanged));
      // The match-all radio button is bound to the enum CombineConditionsMode, so the Format and
      // Parse handlers convert between the enum and bool.
      Binding matchAllBinding = new Binding("Checked", m_vCategoryFilterBindingSource, "CombineConditionsMode");
      matchAllBinding.ControlUpdateMode = ControlUpdateMode.OnPropertyChanged;
      matchAllBinding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
      matchAllBinding.Format += new ConvertEventHandler(ProcessFormatCombineConditionsMode);
      matchAllBinding.Parse += new ConvertEventHandler(ProcessParseCombineConditionsMode);
      m_vAllConditionsRB.DataBindings.Add(matchAllBinding);
      m_vPropertyEditor.DataSource = m_vCategoryFilterPropertiesBindingSource;
      m_vPropertyEditor.DisplayMember = "DisplayName";
      // The grid columns come from the designer with their DataPropertyName set. Turning off auto
      // generation stops the grid from adding a second column for every bound property.
      m_vConditionsGridView.AutoGenerateColumns = false;
      m_vConditionsGridView.DataSource = m_vCategoryFilterConditionsCollectionBindingSource;
    }

    #endregion Private Methods

    #region Control Event Handlers

    /// <summary>
    /// The base class loads first, then this control syncs with the property object on its site.
    /// </summary>
    public override void LoadProperties()
    {
      base.LoadProperties();
      this.UpdateConnectionProperties();
    }

    /// <summary>
    /// Same refresh as LoadProperties, for when the site changes.
    /// </summary>
    private void ProcessSiteChanged(object sender, System.EventArgs e)
    {
      this.UpdateConnectionProperties();
    }

    /// <summary>
    /// Takes the property object from the site accessor and refreshes the page from it. It returns
    /// at once when there is no accessor or when the site still holds the same object. Any
    /// exception inside is logged and sent to the debug helper, not rethrown, so a partly loaded
    /// page stays open.
    /// </summary>
    private void UpdateConnectionProperties()
    {
      OracleProviderConnectionPropertiesAccessor accessor =
          this.Site as OracleProviderConnectionPropertiesAccessor;

      // If the Site is null just return with no change 
      // or if this.Site contains same Connection Properties
      // as what we have already have then just return.
      if (accessor == null ||
        object.ReferenceEquals(accessor.ConnectionProperties, m_vConnectionProperties))
      {
        return;
      }

      m_vConnectionProperties = accessor.ConnectionProperties;

      try
      {
        // First load only: cache the starting properties, the persistent data and the initial
        // string. Later calls reuse them and keep the new/existing state of the first load.
        if (!m_vPropertiesLoaded)
        {
          m_vPropertiesLoaded = true;
          // A New Connection doesnt have the the connection entity id's
          // hence we need to check if there are any in the string.
          // otherwise it cleans up all the filter information
          m_vNewConnection = m_vConnectionProperties.ConnectionPropertiesAccessor.IsNew;
          // This one display string seeds the snapshot, the Server Explorer lookup and
          // m_vInitialConnectionString, so all three start from the same text.
          String str = m_vConnectionProperties.ConnectionPropertiesAccessor.ToDisplayString();

          // Create a cache of the initial properties.
          m_vPrevConnectionProperties = new OracleProviderConnectionProperties(
            m_vDbProvider, str);

          // this control can be embedded in multiple places
          // Get the persistent data stored in the Site of the Connection
          IVsDataExplorerConnection connection =
              OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
              m_vDataProviderGuid, str, false);

          if (connection != null)
          {
            OracleProviderConnectionSupport connectionSupport =
              ((IServiceProvider)connection.Connection).GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

            if (connectionSupport != null)
            {
              // We should not get the same reference again because the consumer of the filters maintain
              // duplicate lists for Name and EntityId properties

              // Note: Category filters DB objects as well as Database object persistent properties
              // are copied over using their own Clone() methods.
              m_vConnectionPersistentData = (OracleConnectionPersistentData)connectionSupport.ConnectionPersistentData.Clone();

              // The Server Explorer display name becomes both ConnectionName and
              // ConnectionDisplayName, and also the shared last name.
              string displayname = connection.DisplayName;

              // Get the Name, DisplayName and the DataProvider into the connectionDataProperties
              m_vConnectionPersistentData.ConnectionDataProperties.DataProvider = connection.Provider.ToString();
              m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName = displayname;
              m_vConnectionPersistentData.ConnectionDataProperties.ConnectionDisplayName = displayname;

              s_vLastConnectionName = displayname;

              // The connection's AvailableSchemas are used to update the available schemas in the
              // existing dialog so the user need not press "Refresh" when confirming filters in
              // the existing dialog (This is the new behaviour) 
              m_vConnectionSelectedSchemas = m_vConnectionPersistentData.ConnectionDataProperties.Schemas;
            }
          }

          // Reached when no Server Explorer entry or no matching support object was found. Empty
          // persistent data is created, the provider id string is set for either known provider,
          // and the current string is recorded.
          if (m_vConnectionPersistentData == null)
          {
            m_vConnectionPersistentData = new OracleConnectionPersistentData();

            // Newly added connections needs the data provider GUID.
            if (m_vDbProvider == Management.Omo.DbProvider.OracleDataAccessDbProvider)
            {
              m_vConnectionPersistentData.ConnectionDataProperties.DataProvider =
                "068377A0-9A77-45eb-9C83-D6DE15067E0E";
            }
            else if (m_vDbProvider == Management.Omo.DbProvider.OracleManagedDataAccessDbProvider)
            {
              m_vConnectionPersistentData.ConnectionDataProperties.DataProvider =
                "9D8FDBB9-EE60-4787-B7AE-49831D34AD4B";
            }

            m_vConnectionPersistentData.ConnectionString = str;
          }

          // Save the connection string always, this will be the initial conneciton string for new and existing connections
          // We should save this before any thing changes for accurately computing persistence data changes
          m_vInitialConnectionString = str;

          // Handles the TraceFiltersdialog call to show the right tab.
          if (OracleProviderConnectionUIControl.ControlInputState.StartWithApplyFiltersTab)
          {
            // The flag is cleared after one use, so the next time the dialog opens it starts on
            // the details tab.
            m_tabControl.SelectedTab = m_vFiltersPage;
            OracleProviderConnectionUIControl.ControlInputState.StartWithApplyFiltersTab = false;
          }
        }
      // We dont refresh everytime the tabpage is selected.
        else
        {
          // The selectingtabPage for filters already refreshes the schema lists
          // there is no point in doing it here.
          // check if the schemalists have changed if so refresh the schemalists
          // for the filters tab page.
          if ((m_tabControl.SelectedTab == m_vFiltersPage) &&
            (ConnectionSchemasNeedUpdating() == true))
          {
            // Runs only on reloads while the filters tab is showing and the schemas are stale; it
            // reloads the lists and redraws the tab.
            RefreshConnectionPersistentData();
            InitializeFiltersPage();
          }
        }

        // _vDataSource can be a TNS or DirectConnect or EasyConnect string
        // Set the Connection Type according to the _vDataSource
        String dataSource = m_vConnectionProperties.DataSource;
        // TNS is the default when the data source is empty. The alias combo gets its list here,
        // not in the constructor.
        m_vConnectionProperties.ConnectionType = OracleProviderConnectionType.TNS;
        this.m_tnsAliasComboBox.DataSource = this.m_vTNSNamesBindingSource;
        if (!string.IsNullOrEmpty(dataSource))
        {
          // Direct has no case below, since its panel has no fields to fill.
          m_vConnectionProperties.ConnectionType =
              OracleProviderUtilities.GetConnectionTypeFromDataSource(dataSource);
          switch (m_vConnectionProperties.ConnectionType)
          {
            case OracleProviderConnectionType.TNS:
              // Set the TNSalias to the current dataSource
              int index = m_tnsAliasComboBox.FindString(dataSource);
              if (index > -1)
              {
                m_tnsAliasComboBox.SelectedIndex = index;
              }
              else
              {
                MessageBox.Show(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgTNSAliasNotFound), dataSource), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
              }
              break;
            case OracleProviderConnectionType.EZConnect:
              // Set the EZconnect strings to the current dataSource
              Dictionary<int, string> hostPortServiceLists =
                  OracleProviderUtilities.ParseEZConnectDataSource(dataSource);
              m_ezConnectHostTextBox.Text = hostPortServiceLists[0];
              m_ezConnectPortTextBox.Text = hostPortServiceLists[1];
              m_ezConnectServiceNameTextBox.Text = hostPortServiceLists[2];
              m_ezConnectDataSourceTextBox.Text = dataSource;
              break;
          }
        }

        // Converts the enum to a list index. For the managed provider the list has no Direct
        // entry, so every value sits one slot lower and 1 is subtracted. Setting SelectedIndex
        // raises ProcessSelectedIndexChangedConnectionTypeComboBox, which shows the matching panel
        // and rewrites DataSource.
        m_connectionTypeComboBox.SelectedIndex = (int)(m_vConnectionProperties.ConnectionType) - (OracleProviderUtilities.IsManagedProvider(m_vDbProvider) ? 1 : 0);


        // DBAPrivilege is parsed ignoring case; a name the enum lacks throws and ends in the catch
        // below. Only SYSDBA changes the check box.
        OracleProviderConnectionRoles ocr =
          (OracleProviderConnectionRoles)Enum.Parse(typeof(OracleProviderConnectionRoles),
              m_vConnectionProperties.DBAPrivilege, true);

        if (ocr == OracleProviderConnectionRoles.SYSDBA)
        {
          this.m_roleCheckBox.Checked = true;
        }

        // The real objects are given to the binding sources only after the type, role and text
        // boxes are set, so the bound controls pick up the final values.
        m_vConnectionPropertiesBindingSource.DataSource = m_vConnectionProperties;
        m_vConnectionDataPropertiesBindingSource.DataSource = m_vConnectionPersistentData.ConnectionDataProperties;
        // When only SYSDBA is allowed, the role is forced and the box is locked. Setting Checked
        // raises ProcessCheckedChangedRoleCheckBox, which writes SYSDBA again.
        if (OracleProviderUtilities.EnableOnlySysDBA)
        {
          m_vConnectionProperties.DBAPrivilege = "SYSDBA";
          m_roleCheckBox.Checked = true;
          m_roleCheckBox.Enabled = false;
        }
      }
      catch (Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.LoadProperties", "Exception when loading connection properties", 0, ex);
        OracleSVCDbg.OnException(ex);
      }
    }

    /// <summary>
    /// Shows the default file path, or a warning when none could be found. string.Format with no
    /// arguments returns the resource text unchanged.
    /// </summary>
    private void SetTnsFileNameinTnsFileTextBoxTextBox()
    {
      string fileName = this.TnsNamesDotOraFile;
      if (!string.IsNullOrEmpty(fileName))
      {
        m_currentTnsFileTextBox.Text = fileName;
      }
      else
      {
        MessageBox.Show(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGetDefaultTnsFailed)), OracleSVCRes.GetString(OracleRESStr.MsgQueryError), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
    }

    /// <summary>
    /// Used after the search dialog with the path it worked on; an empty path leaves the box as it
    /// was.
    /// </summary>
    private void SetTnsFileNameinTnsFileTextBoxTextBox(string tnsNamesDotOraFilePath)
    {
      if (!string.IsNullOrEmpty(tnsNamesDotOraFilePath))
      {
        m_currentTnsFileTextBox.Text = tnsNamesDotOraFilePath;
      }
    }

    /// <summary>
    /// Loads the alias names for the provider and drops those that start with
    /// EXTPROC_CONNECTION_DATA or ORACLR_CONNECTION_DATA, ignoring case. A failed lookup is logged
    /// and leaves the list empty. OnClickSearchButton also calls ResetBindings after calling this,
    /// so the combo shows the new list.
    /// </summary>
    private void PopulateTnsNames()
    {
      bool defaultFileExist = false;
      string[] dsNames = null;
      try
      {
        dsNames = OracleProviderUtilities.GetDataSourceNames(m_vDbProvider, out defaultFileExist);
      }
      catch (System.Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.PopulateTnsNames", "Exception when populating TNS Names array", 0, ex);
      }
      this.m_tnsDataSourceList.Clear();
      if (dsNames != null && dsNames.Length > 0)
      {
        foreach (string ds in dsNames)
        {
          if (!ds.StartsWith("EXTPROC_CONNECTION_DATA", StringComparison.InvariantCultureIgnoreCase) &&
           !ds.StartsWith("ORACLR_CONNECTION_DATA", StringComparison.InvariantCultureIgnoreCase))
          {
            this.m_tnsDataSourceList.Add(ds);
          }
        }
      }
      this.m_vTNSNamesBindingSource.DataSource = this.m_tnsDataSourceList;
    }

    /// <summary>
    /// F1 opens a fixed help keyword. If getting or using the help service throws, Handled stays
    /// false so default help handling can still run.
    /// </summary>
    private void ProcessHelpRequested(object sender, HelpEventArgs hlpevent)
    {
      try
      {
        Help tempHelp = OracleProviderUtilities.VSGPkg.ServiceProvider.GetHelp();
        if (tempHelp != null)
        {
          tempHelp.DisplayTopicFromF1Keyword("Oracle.ODT.VSDevTools.Connection_Dialog_Box");
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        hlpevent.Handled = false;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.ProcessHelpRequested", "Exception when launching F1 help for Oracle Developer Tools Connection UI Control in Server Explorer Add Connection Dialog", 0, ex);
        return;
      }
      hlpevent.Handled = true;
    }

    /// <summary>
    /// Runs when the host dialog closes. Nothing is saved unless the result is OK and the close
    /// reason is None, UserClosing or FormOwnerClosing; other reasons, such as system shutdown, go
    /// straight to the unbinding step. Before saving, stale schemas are refreshed, the safe string
    /// from ToSafeString becomes the persistent data's connection string, and Server Explorer is
    /// searched for a connection with that string.
    /// </summary>
    private void ProcessFormClosed(object sender, FormClosedEventArgs e)
    {
      if (ParentForm.DialogResult == DialogResult.OK)
      {
        // Close reasons not listed fall out of the switch without saving.
        switch (e.CloseReason)
        {
          case CloseReason.None:
          case CloseReason.UserClosing:
          case CloseReason.FormOwnerClosing:

            // refresh tthe schemas in the connection properties
            // since we are exiting without going the the filters tab page
            if (this.ConnectionSchemasNeedUpdating())
            {
              RefreshConnectionPersistentData();
            }

            // the connection properties could have wither been modified by 
            // going through the filters dialog or by selecting a new schema
            // list, if so set the final connection properties to the OmoConnectionProperties
            string conString = m_vConnectionProperties.ConnectionPropertiesAccessor.ToSafeString();

            // set the conneciton string and update the Site's DataProvider property.
            m_vConnectionPersistentData.ConnectionString = conString;

            // Stores the changes to a persistant location.
            // We only save the conenction if its a new connection or if its a change to an existing one.
            IVsDataExplorerConnection connection = OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(m_vDataProviderGuid, conString, false);
            // Process-wide provider store; persistent data is written into its
            // ConnectionPersistentDataDictionary under an OracleProviderConnectionString key built
            // from the safe string and the provider.
            OracleProviderConnectionPersistentData persistence = OracleProviderPersistentData.ProviderConnectionPersistentData;

            // For a new connection, data is stored and a rename queued only when Server Explorer
            // has no equal connection; otherwise nothing is written here.
            if (m_vNewConnection == true)
            {
              // 1- there exists a connection already with this name hence we should not allow changes
              // Find if there is an already existing connection, if so we cannot update it from here.
              if (connection == null)
              {
                //we are already in the OracleProvider persistant store's 
                //synchronization domain
                persistence.ConnectionPersistentDataDictionary[new OracleProviderConnectionString(conString, m_vDbProvider)] =
                    m_vConnectionPersistentData;

                // Updates the DisplayName on the connection in the Server Explorer tree
                // by adding an UpdateConnectionDisplayName handler to the OracleProviderConnectionSupport task queue
                OracleUpdateConnectionDisplayNameEventHandler handler = new OracleUpdateConnectionDisplayNameEventHandler(m_vConnectionProperties, m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName, m_vDataProviderGuid);
              }
            }
            else
            {
              //Check if connection properties have changed.
              bool changedProps = m_vConnectionProperties.
                  Equals(new OracleProviderConnectionProperties(m_vDbProvider, m_vInitialConnectionString));

              // In this branch the dictionary entry for the current string is replaced, and a
              // matching Server Explorer node is updated.
              if (changedProps)
              {
                // This will be there in the dictionary, and hence change properties
                OracleProviderConnectionString connectionKey = new OracleProviderConnectionString(conString, m_vDbProvider);
                OracleConnectionPersistentData oldPersistentData = null;
                // A missing key is tolerated: oldPersistentData stays null, which later leads to a
                // full InvalidateConnectionInfo on the node.
                try
                {
                  oldPersistentData = persistence.ConnectionPersistentDataDictionary[connectionKey];
                }
                catch
                {
                }

                persistence.ConnectionPersistentDataDictionary[connectionKey] = m_vConnectionPersistentData;
                if (connection != null)
                {
                  OracleProviderConnectionSupport connSupport = null;
                  // A rename is queued only when the node's display name differs from the chosen
                  // connection name.
                  if (string.Compare(connection.DisplayName, m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName) != 0)
                  {
                    // Updates the DisplayName on the connection in the Server Explorer tree
                    // by adding an UpdateConnectionDisplayName handler to the OracleProviderConnectionSupport task queue
                    OracleUpdateConnectionDisplayNameEventHandler handler = new OracleUpdateConnectionDisplayNameEventHandler(m_vConnectionProperties, m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName, m_vDataProviderGuid);
                  }

                  // Updates the database objects stored in a hide database object collection associated with the Server Explorer node
                  // Updates the persistent data associated with the Server Explorer node

                  connSupport = ((IServiceProvider)connection.Connection).GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                  if (oldPersistentData != null)
                  {
                    // check if the persistent data has changed
                    uint changes = (uint)OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.Compare(oldPersistentData, m_vConnectionPersistentData);

                    OracleProviderConnectionNodesVisibility oldVisibility =
                      oldPersistentData.ConnectionDataProperties.VisibileCollections;

                    OracleProviderConnectionNodesVisibility newVisibility =
                      m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections;

                    // get the new visibility list assigned to the old persistent storage.
                    // this used when computing the changes to persistent data that have to be stores
                    // as an editable static catched in OracleProviderPersistentData.ProviderConnectionPersistentData 
                    m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections = oldVisibility;

                    // copy the new visibility to the old persistent data, this is used to return 
                    // the connection's GetObject() with the right persistent data of visibility.
                    newVisibility.CopyTo(oldVisibility);

                    if (changes != 0u)
                    {
                      // check if the schema list has changed
                      if (
                        ((changes & 0x40000000u) != 0u) ||
                        ((changes & 0x10000000u) != 0u)
                        )
                      {
                        // Forces the node to rebuild its connection info when the schema bits are
                        // set.
                        connSupport.InvalidateConnectionInfo(true);
                      }
                      else
                      {
                        // all other changes, forget the old data
                        // the Persistent object comparer will take care of all the changes.
                        connSupport.ConnectionPersistentData = null;
                      }

                      // update the new persistent data into the persistent cache.
                      OracleUpdateConnectionPersistentDataEventHandler h =
                        new OracleUpdateConnectionPersistentDataEventHandler(connection,
                        oldPersistentData, changes);
                    }
                  }
                  else
                  {
                    // we should refresh the for all changes, because we dont
                    // know the old data (This should never be the case)
                    connSupport.InvalidateConnectionInfo(true);
                  }
                }
              }
              // These are the connections maintained in the OracleUserSettings which cannot be refreshed
              // we can only modify the connection display name.
              else
              {
                if (connection == null)
                {
                  OracleUpdateConnectionDisplayNameEventHandler handler = new OracleUpdateConnectionDisplayNameEventHandler(m_vConnectionProperties, m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName, m_vDataProviderGuid);
                }
              }
            }

            break;
        }
      }

      // clear the Control's handlers.
      if (ParentForm.DialogResult != DialogResult.Ignore)
        this.ClearDataBindings();
    } // End ProcessFormClosed()

    /// <summary>
    /// Moves the accept-button and FormClosed handlers from the previous parent form to the current
    /// one. Only one form is then wired, and moving the control again does not stack handlers.
    /// Removal with a new delegate works because delegates for the same method and target compare
    /// equal.
    /// </summary>
    private void ProcessParentChanged(object sender, EventArgs e)
    {
      if (m_vLastParentForm != null)
      {
        Button acceptButton = m_vLastParentForm.AcceptButton as Button;
        if (acceptButton != null)
        {
          acceptButton.Click -= new EventHandler(ProcessParentFormAcceptButtonClick);
        }

        m_vLastParentForm.FormClosed -= new FormClosedEventHandler(ProcessFormClosed);
      }

      m_vLastParentForm = ParentForm;
      if (m_vLastParentForm != null)
      {
        Button acceptButton = m_vLastParentForm.AcceptButton as Button;
        if (acceptButton != null)
        {
          acceptButton.Click += new EventHandler(ProcessParentFormAcceptButtonClick);
        }

        m_vLastParentForm.FormClosed += new FormClosedEventHandler(ProcessFormClosed);
      }
    } // End ProcessParentChanged()

    /// <summary>
    /// Runs in the accept button's Click, before the dialog closes with its result. It rejects an
    /// empty name and, when the properties differ from the initial ones, rejects a duplicate of an
    /// existing Server Explorer connection. It then test-opens the connection. Any failure sets the
    /// parent's DialogResult to None, which keeps the dialog open.
    /// </summary>
    private void ProcessParentFormAcceptButtonClick(object sender, EventArgs e)
    {
      bool fail = false;
      string conName = m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName;

      if (conName == null || conName.Length == 0)
      {
        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
          OracleSVCRes.GetString(OracleRESStr.MsgConnectionNameEmpty), 0, OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        fail = true;
      }
      else
      {
        bool validateConnection = true;
        try
        {
          // Only edited properties are checked against existing Server Explorer entries. Any
          // exception in this check is swallowed and validation goes on.
          if (m_vInitialConnectionString != null && !(new OracleProviderConnectionProperties(m_vDbProvider, m_vInitialConnectionString)).Equals(m_vConnectionProperties))
          {
            // When IsdbProjRef is set, both the duplicate check and the test open are skipped.
            if (OracleProviderInterfaceUtilities.IsdbProjRef)
            {
              validateConnection = false;
            }
            else
            {
              // Check for a name conflict in the Server Explorer
              IVsDataExplorerConnection connection =
                  OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
                  m_vDataProviderGuid, m_vConnectionProperties.ConnectionPropertiesAccessor.ToDisplayString(), false);

              if (connection != null)
              {
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                  string.Format(OracleSVCRes.GetString(OracleRESStr.MsgEquivalentConnectionExistsInSE), connection.DisplayName),
                  0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                fail = true;
                validateConnection = false;
              }
            }
          }
        }
        catch (Exception)
        {
        }

        if (validateConnection)
        {
          // Validate the Connection String
          try
          {
            string conStr;
            bool oraclePooling = m_vConnectionProperties.Pooling;
            // Same pooling toggle as in ConnectionAvailableSchemas: the test string is built with
            // pooling off and the live setting is restored right away.
            if (oraclePooling)
            {
              m_vConnectionProperties.Pooling = false;
              conStr = m_vConnectionProperties.ToString();
              m_vConnectionProperties.Pooling = true;
            }
            else
            {
              conStr = m_vConnectionProperties.ToString();
            }

            DbConnection con = m_vDbProvider.CreateDbProviderConnection(conStr);
            con.Open();
            con.Close();
          }
          catch (Exception ex)
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleProviderConnectionUIControl.ProcessParentFormAcceptButtonClick", "Exception opening the connection.", 0, ex);
            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
              ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
            fail = true;
          }
          finally
          {
            // Runs whether the test open passed or failed. It marks the name box as user-edited,
            // so SetConnectionName stops replacing the name from then on.
            m_connectionNameTextBox.Modified = true;
          }
        }
      }

      if (fail)
      {
        if (m_vLastParentForm != null)
          m_vLastParentForm.DialogResult = DialogResult.None;
      }
    }

    /// <summary>
    /// Trims spaces around the name when the details page validates. Writing the trimmed text back
    /// updates ConnectionName through the binding, and it also becomes the shared last name.
    /// </summary>
    private void ProcessConnectionDetailsPageValidated(object sender, EventArgs e)
    {
      string connName = m_connectionNameTextBox.Text.Trim();
      m_connectionNameTextBox.Text = connName;
      s_vLastConnectionName = connName;
    }

    /// <summary>
    /// Raised after ProcessSelectingTabPage has allowed the switch. The schemas reload only when
    /// ConnectionSchemasNeedUpdating reports them stale.
    /// </summary>
    private void ProcessSelectedFiltersPage(object sender, TabControlEventArgs e)
    {
      if ((e.TabPage == m_vFiltersPage) && ConnectionSchemasNeedUpdating())
      {
        RefreshConnectionPersistentData();
        InitializeFiltersPage();
      }
    }

    /// <summary>
    /// Selects the category remembered in the shared input state and resets that state to
    /// Connection, so later openings start there. The selection handler is called directly because
    /// setting SelectedItem from code does not raise SelectionChangeCommitted.
    /// </summary>
    private void InitializeFiltersPage()
    {
      this.m_vFilteredEntityCB.SelectedItem = OracleProviderConnectionUIControl.ControlInputState.SelectedFilterEntity;
      OracleProviderConnectionUIControl.ControlInputState.SelectedFilterEntity = OracleFilterCategoryType.Connection;

      ProcessSelectionChangeCommittedEntityToFilter(this.m_vFilteredEntityCB, null);
    }

    /// <summary>
    /// Draws each category through its type converter's string and adds a focus rectangle only when
    /// the state is exactly Selected; a new brush is created for every item drawn.
    /// </summary>
    private void ProcessDrawItemEntityToFilter(object sender, DrawItemEventArgs e)
    {
      ComboBox list = sender as ComboBox;
      object value = list.Items[e.Index];
      TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());

      e.DrawBackground();
      e.Graphics.DrawString(converter.ConvertToString(value), e.Font, new SolidBrush(e.ForeColor), e.Bounds.Location);
      if (e.State == DrawItemState.Selected)
      {
        e.DrawFocusRectangle();
      }
    }

    /// <summary>
    /// Any becomes false (unchecked); All, or any other value, becomes true.
    /// </summary>
    private void ProcessFormatCombineConditionsMode(object sender, ConvertEventArgs e)
    {
      if (e.DesiredType == typeof(bool))
      {
        e.Value = ((OracleCategoryFilterConditionsMatchMode)e.Value == OracleCategoryFilterConditionsMatchMode.Any) ? false : true;
      }
    }

    /// <summary>
    /// Checked parses to All and unchecked to Any, the reverse of the Format handler.
    /// </summary>
    private void ProcessParseCombineConditionsMode(object sender, ConvertEventArgs e)
    {
      if (e.DesiredType == typeof(OracleCategoryFilterConditionsMatchMode))
      {
        e.Value = (bool)e.Value ? OracleCategoryFilterConditionsMatchMode.All : OracleCategoryFilterConditionsMatchMode.Any;
      }
    }

    /// <summary>
    /// Resets the condition and value editors to defaults for a newly chosen property. Choosing the
    /// same descriptor again returns early, so values being edited are kept. The operator enum is
    /// chosen by property type: enum, bool, DateTime, string, string arrays and visibility sets,
    /// and anything else treated as numeric.
    /// </summary>
    private void ProcessSelectionChangeCommittedProperty(object sender, EventArgs e)
    {
      ComboBox list = sender as ComboBox;
      PropertyDescriptor property = list.SelectedItem as PropertyDescriptor;

      if (object.ReferenceEquals(m_vLastSelectedFilterProperty, property))
      {
        return;
      }
      m_vLastSelectedFilterProperty = property;

      Object defValue = null;
      Type conditionType = null;
      Type propertyType = property.PropertyType;

      // Enum properties take the DefaultValueAttribute of their enum type. Without one, the
      // operator enum's converter is asked to turn 0 into an Int32, which gives 0 when it can.
      if (propertyType.IsEnum)
      {
        conditionType = typeof(OracleCategoryFilterConditionEnumOperators);

        AttributeCollection attributes = TypeDescriptor.GetAttributes(propertyType);
        DefaultValueAttribute defAttr = null;
        foreach (System.Attribute attr in attributes)
        {
          if ((defAttr = attr as DefaultValueAttribute) != null)
            break;
        }

        if (defAttr != null)
        {
          defValue = defAttr.Value;
        }
        else
        {
          TypeConverter converter = TypeDescriptor.GetConverter(conditionType);
          if (converter != null && converter.CanConvertTo(typeof(Int32)))
          {
            defValue = converter.ConvertTo(Convert.ToInt32(0), typeof(Int32));
          }
        }
      }
      else if (propertyType == typeof(bool))
      {
        conditionType = typeof(OracleCategoryFilterConditionBooleanOperators);
        defValue = true;
      }
      else if (propertyType == typeof(DateTime))
      {
        conditionType = typeof(OracleCategoryFilterConditionDateOperators);
        defValue = DateTime.Now;
      }
      else if (propertyType == typeof(string))
      {
        conditionType = typeof(OracleCategoryFilterConditionStringOperators);
        defValue = string.Empty;
      }
      else if (propertyType == typeof(string[]) || propertyType == typeof(OracleProviderConnectionNodesVisibility))
      {
        // Set-valued properties start with an empty picker list and an empty selection.
        // UpdateConditionsEditors fills the list for Schemas and VisibileCollections.
        conditionType = typeof(OraclePropertyDataConditionOperators);
        this.m_vValueEditor.SetPickerEditor.AvailableValues = OracleProviderConnectionSupport.s_cEmptyStringArray;
        defValue = OracleProviderConnectionSupport.s_cEmptyStringArray;
      }
      else
      {
        conditionType = typeof(OracleCategoryFilterConditionNumeralOperators);
        // Any other property type is treated as a number and starts at decimal 0.
        defValue = Convert.ToDecimal(0);
      }

      m_vValueEditor.Value = defValue;

      // The default operator comes from a DefaultValueAttribute on the operator enum. Without one
      // it is the first value Enum.GetValues returns, which is the one with the lowest underlying
      // value.
      AttributeCollection cAttributes = TypeDescriptor.GetAttributes(conditionType);
      DefaultValueAttribute defValueAttr = null;

      foreach (System.Attribute attr in cAttributes)
      {
        if ((defValueAttr = attr as DefaultValueAttribute) != null)
          break;
      }

      if (defValueAttr != null)
      {
        m_vConditionEditor.Value = defValueAttr.Value;
      }
      else
      {
        m_vConditionEditor.Value = Enum.GetValues(conditionType).GetValue(0);
      }
    }

    /// <summary>
    /// Loads one condition into the three editors. The property is recorded as last selected before
    /// it is put into the combo, so a later SelectionChangeCommitted for the same descriptor
    /// returns early instead of resetting the values. The stored condition int is turned back into
    /// the operator enum through the converter of GetConditionOperatorType.
    /// </summary>
    internal void UpdateConditionsEditors(OracleCategoryFilterCondition fc)
    {
      m_vLastSelectedFilterProperty = fc.Property;
      this.m_vPropertyEditor.SelectedItem = fc.Property;

      object value = fc.Value;
      Type type = fc.GetConditionOperatorType();
      TypeConverter converter = TypeDescriptor.GetConverter(type);
      this.m_vConditionEditor.Value = converter.ConvertFrom(fc.Condition);
      // Only the Connection category needs special set pickers: Schemas offers the server's user
      // names, and VisibileCollections offers the collection node names, with its value converted
      // to string[] for the picker.
      if (m_vWorkingCategoryFilter.CategoryType == OracleFilterCategoryType.Connection)
      {
        OracleProviderSetPicker setEditor = this.m_vValueEditor.SetPickerEditor;

        if (fc.Property.Name == "Schemas")
        {
          // Reading ConnectionAvailableSchemas may open a connection; after a failure the picker
          // gets null.
          setEditor.AvailableValues = this.ConnectionAvailableSchemas;
          setEditor.SetPickerDialogCaption = OracleSVCRes.GetString(OracleRESStr.SelectSchemasDialogCaption);
          setEditor.AvailableElementsText = OracleSVCRes.GetString(OracleRESStr.LblCaptionAvailableSchemas);
          setEditor.SelectedElementsText = OracleSVCRes.GetString(OracleRESStr.LblCaptionDisplayedSchemas);
        }
        else if (fc.Property.Name == "VisibileCollections")
        {
          setEditor.AvailableValues = OracleProviderConnectionNodesVisibility.CollectionNodeNames;
          value = (string[])(OracleProviderConnectionNodesVisibility)value;
          setEditor.SetPickerDialogCaption = OracleSVCRes.GetString(OracleRESStr.SelectCollectionsDialogCaption);
          setEditor.AvailableElementsText = OracleSVCRes.GetString(OracleRESStr.LblCaptionAvailableCollections);
          setEditor.SelectedElementsText = OracleSVCRes.GetString(OracleRESStr.LblCaptionDisplayedCollections);
        }
      }

      this.m_vValueEditor.Value = value;
    }

    /// <summary>
    /// Adds a condition built from the editors once ValidateChildren passes. The operator is stored
    /// as its int value, and Update and Remove are enabled because there is now at least one row.
    /// </summary>
    private void ProcessAddCondition(object sender, EventArgs e)
    {
      if (this.ValidateChildren())
      {
        OracleCategoryFilterCondition fc = new OracleCategoryFilterCondition();
        fc.Property = (PropertyDescriptor)m_vPropertyEditor.SelectedItem;
        fc.Condition = (int)m_vConditionEditor.Value;
        fc.Value = m_vValueEditor.Value;

        m_vCategoryFilterConditionsCollectionBindingSource.Add(fc);

        m_vRemoveCondition.Enabled = true;
        m_vUpdateCondition.Enabled = true;
      }
    }

    /// <summary>
    /// Loads the selected grid row into the editors; position -1, an empty list, is ignored.
    /// </summary>
    private void ProcessSelectedConditionChanged(object sender, EventArgs e)
    {
      if (m_vCategoryFilterConditionsCollectionBindingSource.Position >= 0)
      {
        this.UpdateConditionsEditors((OracleCategoryFilterCondition)m_vCategoryFilterConditionsCollectionBindingSource.Current);
      }
    }

    /// <summary>
    /// Writes the editors back into the current condition. Visibility values come out of the picker
    /// as string[] and are converted back to the visibility type, the reverse of
    /// UpdateConditionsEditors. ResetCurrentItem redraws the grid row, since the object was changed
    /// in place.
    /// </summary>
    private void ProcessUpdateCondition(object sender, EventArgs e)
    {
      if (this.ValidateChildren())
      {
        OracleCategoryFilterCondition filterCondition = (OracleCategoryFilterCondition)m_vCategoryFilterConditionsCollectionBindingSource.Current;
        filterCondition.Property = (PropertyDescriptor)m_vPropertyEditor.SelectedItem;
        filterCondition.Condition = (int)m_vConditionEditor.Value;

        if (filterCondition.Property.PropertyType == typeof(OracleProviderConnectionNodesVisibility))
        {
          filterCondition.Value = (OracleProviderConnectionNodesVisibility)((string[])this.m_vValueEditor.Value);
        }
        else
        {
          filterCondition.Value = m_vValueEditor.Value;
        }

        m_vCategoryFilterConditionsCollectionBindingSource.ResetCurrentItem();
      }
    }

    /// <summary>
    /// After a removal with no rows left, Update and Remove are disabled; otherwise the new current
    /// row is loaded into the editors.
    /// </summary>
    private void ProcessRemoveCondition(object sender, EventArgs e)
    {
      m_vCategoryFilterConditionsCollectionBindingSource.RemoveCurrent();
      if (m_vCategoryFilterConditionsCollectionBindingSource.Count == 0)
      {
        m_vRemoveCondition.Enabled = false;
        m_vUpdateCondition.Enabled = false;
      }
      else
      {
        this.UpdateConditionsEditors((OracleCategoryFilterCondition)m_vCategoryFilterConditionsCollectionBindingSource.Current);
      }
    }

    /// <summary>
    /// Blocks entry to the filters tab unless the connection info is complete and a test connection
    /// opens; either failure shows the reason and cancels the switch. This test uses the accessor's
    /// ToString with pooling left as it is. Leaving the filters tab is never blocked.
    /// </summary>
    private void ProcessSelectingTabPage(object sender, TabControlCancelEventArgs e)
    {
      if (!e.Cancel)
      {
        if (e.TabPage == m_vFiltersPage)
        {
          if (!m_vConnectionProperties.ConnectionPropertiesAccessor.IsComplete)
          {
            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
              OracleSVCRes.GetString(OracleRESStr.MsgInvalidConnInfoForFiltersTab), 0, OracleVSGMsgBoxBtns.Ok,
              OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
            e.Cancel = true;
            return;
          }
          try
          {
            using (DbConnection con = m_vDbProvider.CreateDbProviderConnection(m_vConnectionProperties.ConnectionPropertiesAccessor.ToString()))
            {
              con.Open();
              con.Close();
            }
          }
          catch (Exception ex)
          {
            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
            ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
            e.Cancel = true;
            return;
          }
        }
      }
    }

    /// <summary>
    /// Switches the filters tab to the chosen category. Connection edits the connection's own
    /// ConnectionData and locks adding, removing, match mode and disabling. Any other category
    /// takes its filter from the dictionary, creating and storing a new one when the entry is null
    /// or the lookup throws. The editors are then filled from the current condition or from
    /// defaults, and the property drop-down is resized.
    /// </summary>
    private void ProcessSelectionChangeCommittedEntityToFilter(object sender, EventArgs e)
    {
      ComboBox list = sender as ComboBox;
      OracleFilterCategoryType oe = (OracleFilterCategoryType)list.SelectedValue;
      if (oe == OracleFilterCategoryType.Connection)
      {
        m_vAddCondition.Enabled = false;
        m_vRemoveCondition.Enabled = false;
        m_vAllConditionsRB.Enabled = false;
        this.m_vAnyConditionRB.Enabled = false;
        this.m_vDisableFilterCheckBox.Enabled = false;
        m_vWorkingCategoryFilter = m_vConnectionPersistentData.ConnectionData;
      }
      else
      {
        m_vAddCondition.Enabled = true;
        this.m_vAllConditionsRB.Enabled = true;
        this.m_vAnyConditionRB.Enabled = true;
        m_vDisableFilterCheckBox.Enabled = true;
        try
        {
          m_vWorkingCategoryFilter = m_vConnectionPersistentData.CategoryFiltersDictionary[oe];
          if (m_vWorkingCategoryFilter == null)
          {
            OracleCategoryFilter entityFilter = new OracleCategoryFilter(oe);
            m_vConnectionPersistentData.CategoryFiltersDictionary[oe] = entityFilter;
            m_vWorkingCategoryFilter = entityFilter;
          }
        }
        catch
        {
          OracleCategoryFilter entityFilter = new OracleCategoryFilter(oe);
          m_vConnectionPersistentData.CategoryFiltersDictionary[oe] = entityFilter;
          m_vWorkingCategoryFilter = entityFilter;
        }
      }

      m_vCategoryFilterBindingSource.DataSource = m_vWorkingCategoryFilter;
      // Preselects the property named "Name" when the filter has one; with none, the combo keeps
      // the first item the binding gives it.
      foreach (PropertyDescriptor property in m_vWorkingCategoryFilter.CategoryFilterPropertyDescriptors)
      {
        if (property.Name == "Name")
        {
          m_vPropertyEditor.SelectedItem = property;
          break;
        }
      }

      if (m_vWorkingCategoryFilter.CategoryType == OracleFilterCategoryType.Connection)
      {
        m_vPropertyEditor.Enabled = false;
      }
      else
      {
        m_vPropertyEditor.Enabled = true;
      }

      // With no conditions the editors get defaults for the preselected property. Update and
      // Remove need a current row, so they are disabled.
      if (this.m_vCategoryFilterConditionsCollectionBindingSource.Count == 0)
      {
        this.ProcessSelectionChangeCommittedProperty(this.m_vPropertyEditor, null);
        this.m_vUpdateCondition.Enabled = false;
        this.m_vRemoveCondition.Enabled = false;
      }
      else
      {
        this.UpdateConditionsEditors((OracleCategoryFilterCondition)m_vCategoryFilterConditionsCollectionBindingSource.Current);
        this.m_vUpdateCondition.Enabled = true;
        // Connection conditions may be edited but never removed.
        if (m_vWorkingCategoryFilter.CategoryType == OracleFilterCategoryType.Connection)
          this.m_vRemoveCondition.Enabled = false;
        else
          this.m_vRemoveCondition.Enabled = true;
      }

      // set the DropDownWidth according to the longest property display name
      {
        // Sizes the drop-down to the widest display name plus 4 pixels, and adds a scroll bar
        // width when the items are taller than the drop-down. For example, with the widest name at
        // 140 px and 10 items of height 13, the items need 130 px; against a 100 px drop-down the
        // width becomes 140 + scroll bar + 4, while 5 items (65 px) give 144.
        string text;
        Font font = this.m_vPropertyEditor.Font;
        {
          int width = 0;
          {
            int max = 0;
            {
              int count = 0;
              foreach (PropertyDescriptor property in m_vWorkingCategoryFilter.CategoryFilterPropertyDescriptors)
              {
                text = property.DisplayName;
                width = TextRenderer.MeasureText(text, font).Width;
                if (max < width)
                {
                  max = width;
                }

                ++count;
              }

              count *= this.m_vPropertyEditor.ItemHeight;
              if (count > m_vPropertyEditor.DropDownHeight)
              {
                this.m_vPropertyEditor.DropDownWidth = max + SystemInformation.VerticalScrollBarWidth + 4;
              }
              else
              {
                this.m_vPropertyEditor.DropDownWidth = max + 4;
              }
            }
          }
        }
      }
    } // End ProcessSelectionChangeCommittedEntityToFilter()

    /// <summary>
    /// Each change in the user name may regenerate the suggested connection name.
    /// </summary>
    private void ProcessUserNameTextBoxTextChanged(object sender, System.EventArgs e)
    {
      SetConnectionName();
    }

    /// <summary>
    /// Transform the username into upper case when user leave the field
    /// (unless the name is delimited as a quoted identifier)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ProcessUserNameTextBoxLostFocus(object sender, System.EventArgs e)
    {
      // For example "hr" becomes "HR", while "\"Hr\"" keeps its case. A single quote character, of
      // length 1, does not count as quoted and is upper-cased as it is. ToUpper uses the current
      // culture.
      string userName = this.m_vConnectionProperties.UserID;
      const int MIN_QUOTED_USERNAME_LEN = 2;
      int userNameLen = userName.Length;
      if (userNameLen >= MIN_QUOTED_USERNAME_LEN && userName[0] == '\"' && userName[userNameLen - 1] == '\"')
      {
        return; //If the identifier is quoted, do not transform the value to upper case
      }
      this.m_vConnectionProperties.UserID = userName.ToUpper();
    }

    /// <summary>
    /// Switching integrated authentication on disables the credential controls, saves the user
    /// name, password and role, and sets the user name to "/" with an empty password. Switching it
    /// off restores the saved values. The flag is written to the persistent data and the accessor
    /// in one chained assignment. Setting the user name text raises TextChanged, which may rename
    /// the connection.
    /// </summary>
    private void ProcessNativeAuthCheckBoxCheckedChanged(object sender, EventArgs e)
    {
      bool check = this.m_nativeAuthCheckBox.Checked;
      this.m_vConnectionPersistentData.ConnectionDataProperties.IntegratedSecurity =
          this.m_vConnectionProperties.ConnectionPropertiesAccessor.IntegratedSecurity = check;
      if (check)
      {
        m_userNameTextBox.Enabled = false;
        m_passwordTextBox.Enabled = false;
        m_savePasswordCheckBox.Enabled = false;
        m_vPrevUserName = m_userNameTextBox.Text;
        m_userNameTextBox.Text = "/";
        m_vPrevPassword = m_passwordTextBox.Text;
        m_passwordTextBox.Text = "";
        m_vPrevRole = m_roleCheckBox.Checked;
      }
      else
      {
        m_userNameTextBox.Enabled = true;
        m_passwordTextBox.Enabled = true;
        m_savePasswordCheckBox.Enabled = true;
        m_userNameTextBox.Text = m_vPrevUserName;
        m_passwordTextBox.Text = m_vPrevPassword;
        m_roleCheckBox.Checked = m_vPrevRole;
      }
    } // End ProcessNativeAuthCheckBoxCheckedChanged()

    /// <summary>
    /// Only the All button is bound and has this handler, so the Any button is set to its opposite
    /// whenever All changes.
    /// </summary>
    private void ProcessMatchAllCheckedChanged(object sender, EventArgs e)
    {
      this.m_vAnyConditionRB.Checked = !this.m_vAllConditionsRB.Checked;
    }
    #endregion Control Event Handlers

    #region Helper functions

    /// <summary>
    /// Suggests "&lt;user&gt;.&lt;service&gt;" as the name, but only for a new connection whose
    /// name box is not marked Modified. Text set from code does not set Modified, so these
    /// suggestions keep replacing each other. The user part is DOMAIN\USER under integrated
    /// authentication, otherwise the typed user name, trimmed. The service part is the TNS alias or
    /// EZConnect service name with outer quotes and everything from the first dot removed. For
    /// example user "HR" and alias "SALES.EXAMPLE" give "HR.SALES".
    /// </summary>
    private void SetConnectionName()
    {
      if (!(this.m_connectionNameTextBox.Modified) && this.m_vNewConnection)
      {
        string str = string.Empty, str2 = string.Empty;

        // build a default conenction name based on user name and data source
        // string out the connection string if it is quoted or an odd name
        // which may result in a wierd name.
        if (this.m_vConnectionPersistentData.ConnectionDataProperties.IntegratedSecurity)
        {
          // Integrated authentication uses the USERDOMAIN environment variable plus the
          // upper-cased Windows user name.
          str = Environment.GetEnvironmentVariable("USERDOMAIN") + '\\' + (Environment.UserName.ToUpper());
        }
        else
        {
          str = this.m_userNameTextBox.Text;
        }

        //trim the suggested name component for SERVICE and USERNAME
        str = str.Trim();

        switch (this.m_vConnectionProperties.ConnectionType)
        {
          case OracleProviderConnectionType.TNS:
            str2 = this.m_tnsAliasComboBox.SelectedItem == null ? string.Empty : this.m_tnsAliasComboBox.SelectedItem as string;
            break;
          case OracleProviderConnectionType.EZConnect:
            str2 = this.m_ezConnectServiceNameTextBox.Text;
            break;
        }

        // Only text of two or more characters can lose a pair of surrounding quotes: "\"SVC\""
        // becomes "SVC".
        int i = str2.Length;
        if (i > 1)
        {
          if (str2[0] == '"' && str2[i - 1] == '"')
          {
            str2 = str2.Substring(1, i - 2);
          }
        }
        
        int j;
        if (str2.Length > 0)
        {
          j = str2.IndexOf('.');
          if (-1 != j)
          {
            //string out sub DOMAIN from service
            str2 = str2.Substring(0, j);
          }
        }
        else if (m_vConnectionProperties.ConnectionType == OracleProviderConnectionType.Direct)
        {
          // Reached only when no alias or service text was found and the type is Direct.
          str2 = "(Local Database)";
        }

        //trim the suggested name component for SERVICE and USERNAME
        str2 = str2.Trim();

        // An empty service still leaves the dot, as in "HR.".
        string str3 = str + '.' + str2;

        this.m_connectionNameTextBox.Text = str3;
        this.m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName = str3;
        s_vLastConnectionName = str3;
      }
    }

    /// <summary>
    /// When the live properties differ from the snapshot, both schema caches are cleared and true
    /// is returned. Otherwise the result is true only until a refresh has succeeded.
    /// </summary>
    private bool ConnectionSchemasNeedUpdating()
    {
      if (this.ConnectionPropertiesChanged)
      {
        // the conneciton properties has changed refresh
        // the props.
        m_vConnectionSelectedSchemas = null;
        m_vConnectionAvailableSchemas = null;
        return true;
      }

      // else check if schemalists page has loaded before
      // if yes dont refresh, if not go ahead and refresh schemalists for
      // filters tab page
      return !m_vConnectionSchemasUpToDate;
    }

    /// <summary>
    /// Fetches the schemas, copies the selected list into the persistent data, and supplies default
    /// collection visibility when none is set. It then re-parses the snapshot from the live
    /// properties, so ConnectionPropertiesChanged stays false until the next edit. A failed fetch
    /// leaves m_vConnectionSchemasUpToDate false, so the next check retries.
    /// </summary>
    private void RefreshConnectionPersistentData()
    {
      m_vConnectionSchemasUpToDate = this.GetAvailableAndSelectedSchemas();
      m_vConnectionPersistentData.ConnectionDataProperties.Schemas = this.ConnectionSelectedSchemas;

      // check if the VisibileCollections is null, happens for new connections. 
      // we clone the schemas and DatabaseObjects from ConnectionData 
      // and everything else from the old data, hence the node visibility 
      // has to be initilized. get new one since the user didnt go through
      // the filters dialog.
      if (m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections == null)
      {
        m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections =
            (OracleProviderConnectionNodesVisibility)OracleProviderConnectionNodesVisibility.ConnectionNodesVisibility.Clone();
      }

      // Refresh the schema lists, hence these should not be retrieved any more.
      m_vPrevConnectionProperties.ConnectionPropertiesAccessor.Parse(
        this.m_vConnectionProperties.ConnectionPropertiesAccessor.ToDisplayString());
    }

    /// <summary>
    /// Connects only when no selected schemas are cached, and returns true without connecting
    /// otherwise. An ordinary user is given just their own schema. A connection with a non-default
    /// role, or whose owner is in the system user lists, gets every user name sorted, with the
    /// selection starting as a copy. Errors are shown and logged and return false. The finally
    /// block restores the debug environment on every path.
    /// </summary>
    private bool GetAvailableAndSelectedSchemas()
    {
      try
      {
        if (m_vConnectionSelectedSchemas == null || m_vConnectionSelectedSchemas.Length == 0)
        {
          OracleUILGlobal.SetOraDebugEnv(null);
          string conStr;

          bool oraclePooling = m_vConnectionProperties.Pooling;
          if (oraclePooling)
          {
            m_vConnectionProperties.Pooling = false;
            conStr = m_vConnectionProperties.ToString();
            m_vConnectionProperties.Pooling = true;
          }
          else
          {
            conStr = m_vConnectionProperties.ToString();
          }

          DbConnection dbCon = m_vDbProvider.CreateDbProviderConnection(conStr);
          dbCon.Open();
          OracleProviderUtilities.DisplayStatementTracing(m_vConnectionProperties.ConnectionPropertiesAccessor.ToDisplayString());

          Oracle.Management.Omo.Connection omoCon = new Oracle.Management.Omo.Connection((Oracle.DataAccess.Client.OracleConnection)dbCon);
          omoCon.Initialize();

          bool hasUserRole = false;
          string connectionUser = omoCon.OwnerSchemaName;
          if (omoCon.Role != Oracle.Management.Omo.DBAPrivilegeType.Default)
          {
            hasUserRole = true;
          }
          // force to get the available schema (e.g. ctxsys and DBSNMP)
          else if (Array.BinarySearch(OracleProviderConnectionSupport.s_vSystemUnquotedUserNames, connectionUser, StringComparer.InvariantCultureIgnoreCase) >= 0
            || Array.BinarySearch(OracleProviderConnectionSupport.s_vSystemQuotedUserNames, connectionUser, StringComparer.InvariantCulture) >= 0)
          {
            hasUserRole = true;
          }

          // if the user has a role (i.e. System users) then only the first user in the cache is passed for display.
          // m_vConnectionSelectedSchmeas represents the cache of the connection string and is never exposed to the
          // end consumer of this functionality.
          if (!hasUserRole)
          {
            m_vConnectionSelectedSchemas = new string[1];
            m_vConnectionSelectedSchemas[0] = connectionUser;
          }
          else
          {
            ArrayList auvals = omoCon.GetUserNames(true);
            auvals.Sort();

            m_vConnectionAvailableSchemas = (string[])auvals.ToArray(typeof(string));
            // The selection is a separate copy, so changing it does not change the available list.
            m_vConnectionSelectedSchemas = (string[])m_vConnectionAvailableSchemas.Clone();
          }

          omoCon.Close();
          omoCon = null;
        }

        return true;
      }
      catch (Exception e)
      {
        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
          e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.GetSchemaListsFromNewConnection", "Exception when getting include and exclude schema lists", 0, e);
        return false;
      }
      finally
      {
        OracleUILGlobal.RestoreOraDebugEnv();
      }
    }

    /// <summary>
    /// Detaches the TNS alias handler and removes each data binding this control added, so after
    /// the dialog closes the bound objects no longer receive updates from these controls.
    /// </summary>
    private void ClearDataBindings()
    {
      m_tnsAliasComboBox.SelectedIndexChanged -= new EventHandler(this.ProcessSelectedIndexChangedTnsDataSourceComboBox);

      m_connectionNameTextBox.DataBindings.Clear();
      m_userNameTextBox.DataBindings.Clear();
      m_passwordTextBox.DataBindings.Clear();
      m_savePasswordCheckBox.DataBindings.Clear();
      m_ezConnectDataSourceTextBox.DataBindings.Clear();
      m_nativeAuthCheckBox.DataBindings.Clear();
      m_vDisableFilterCheckBox.DataBindings.Clear();
      m_vAllConditionsRB.DataBindings.Clear();
      m_tnsAliasComboBox.DataBindings.Clear();
    }

    /// <summary>
    /// A key whose character matches the shared invalid-character pattern is marked handled, so it
    /// never reaches the text box.
    /// </summary>
    private void ConnectionNameTextbox_Keypress(object sender, KeyPressEventArgs e)
    {
      // Verify that the pressed key isn't an unallowed character
      // We use if here so we can add other characters with ease.
      if (OracleUILDocDataBase.ConnNameInvalidCharsRegex.IsMatch(e.KeyChar.ToString()))
      {
        e.Handled = true;
      }
    }

    /// <summary>
    /// Converts the list index back to the enum, adding 1 for the managed provider whose list lacks
    /// Direct. It then shows the matching panel and rebuilds DataSource: the selected alias for TNS
    /// (left unchanged when none is selected), "host:port/service" for EZConnect, and "(Local
    /// Database)" for Direct.
    /// </summary>
    private void ProcessSelectedIndexChangedConnectionTypeComboBox(Object sender, EventArgs e)
    {
      m_vConnectionProperties.ConnectionType = (OracleProviderConnectionType)(m_connectionTypeComboBox.SelectedIndex + (OracleProviderUtilities.IsManagedProvider(m_vDbProvider) ? 1 : 0));
      switch (m_vConnectionProperties.ConnectionType)
      {
        case OracleProviderConnectionType.TNS:
          ShowPanel(m_tnsConnectionPanel);
          m_ezConnectPanel.Hide();
          m_directConnectionPanel.Hide();
          if (m_tnsAliasComboBox.SelectedIndex >= 0)
          {
            m_vConnectionProperties.DataSource = m_tnsAliasComboBox.SelectedItem as string;
          }
          break;
        case OracleProviderConnectionType.EZConnect:
          ShowPanel(m_ezConnectPanel);
          m_tnsConnectionPanel.Hide();
          m_directConnectionPanel.Hide();
          if (m_ezConnectHostTextBox.Text.Length > 0 ||
              m_ezConnectPortTextBox.Text.Length > 0 ||
              m_ezConnectServiceNameTextBox.Text.Length > 0)
          {
            // For example "dbhost", "1521" and "orcl" give "dbhost:1521/orcl". A blank part stays
            // blank, as in "dbhost:/orcl"; only when all three are blank is DataSource emptied.
            m_vConnectionProperties.DataSource = string.Format("{0}:{1}/{2}", m_ezConnectHostTextBox.Text, m_ezConnectPortTextBox.Text, m_ezConnectServiceNameTextBox.Text);
          }
          else
          {
            m_vConnectionProperties.DataSource = string.Empty;
          }
          break;
        case OracleProviderConnectionType.Direct:
          ShowPanel(m_directConnectionPanel);
          m_tnsConnectionPanel.Hide();
          m_ezConnectPanel.Hide();
          m_vConnectionProperties.DataSource = "(Local Database)";
          break;
      }
      SetConnectionName();
    }

    // Show control inside of panel, positioning to top left corner
    static private void ShowPanel(Panel p)
    {
      p.Location = new System.Drawing.Point(21, 197);
      p.Size = new Size(385, 137);
      p.Show();
      p.BringToFront();
    }

    /// <summary>
    /// A cleared selection (index -1) empties DataSource rather than keeping the previous alias.
    /// </summary>
    private void ProcessSelectedIndexChangedTnsDataSourceComboBox(Object sender, EventArgs e)
    {
      string selectedDataSource = string.Empty;
      if (this.m_tnsAliasComboBox.SelectedIndex >= 0)
      {
        selectedDataSource = this.m_tnsAliasComboBox.SelectedItem as string;
      }
      this.m_vConnectionProperties.DataSource = selectedDataSource;
      SetConnectionName();
    }

    /// <summary>
    /// Copies the whole EZConnect data source with a temporary select-all, then clears the
    /// selection again.
    /// </summary>
    private void OnClientCopyDataSourceToClipboard(object sender, EventArgs e)
    {
      this.m_ezConnectDataSourceTextBox.SelectAll();
      this.m_ezConnectDataSourceTextBox.Copy();
      this.m_ezConnectDataSourceTextBox.DeselectAll();
    }

    // this is needed to disable keypresses in ezconnect
    private void OnKeyPressEzConnectPortTextBox(object sender, KeyPressEventArgs e)
    {
      // Digits and backspace (character 8) pass through; every other key is marked handled and
      // dropped. char.IsDigit also accepts Unicode digits other than 0 to 9.
      if (char.IsDigit(e.KeyChar))
      {
        return;
      }
      else if (e.KeyChar == 8)
      {
        return;
      }
      e.Handled = true;
    }

    private void ProcessTextChangedEZConnectTextBox(object sender, EventArgs e)
    {
      // Shared by the three EZConnect boxes and uses the same format as the connection type
      // handler; all three blank gives an empty DataSource.
      if (this.m_ezConnectHostTextBox.Text.Length > 0 ||
            this.m_ezConnectPortTextBox.Text.Length > 0 ||
            this.m_ezConnectServiceNameTextBox.Text.Length > 0)
      {
        this.m_vConnectionProperties.DataSource = string.Format("{0}:{1}/{2}", this.m_ezConnectHostTextBox.Text, this.m_ezConnectPortTextBox.Text, this.m_ezConnectServiceNameTextBox.Text);
      }
      else
      {
        this.m_vConnectionProperties.DataSource = string.Empty;
      }

      //Immediately Update the connectionname, incase this is ezconnect. This can be done for any time information is updated in the fields excluding the ez-connect port
      //which doesn't affect the connection name.
      if (sender == this.m_ezConnectServiceNameTextBox)
      {
        this.SetConnectionName();
      }
    }

    private void ProcessCheckedChangedRoleCheckBox(Object sender, EventArgs e)
    {
      // Stores the role as the enum name, "SYSDBA" or "Default", which UpdateConnectionProperties
      // parses back when loading.
      this.m_vConnectionProperties.DBAPrivilege = m_roleCheckBox.Checked ? OracleProviderConnectionRoles.SYSDBA.ToString() : OracleProviderConnectionRoles.Default.ToString();
    }

    /// <summary>
    /// Hides the host dialog while the TNS search dialog runs and shows it again in finally, even
    /// after an error. The search file's write time is taken before the dialog; if it changed, the
    /// path box, alias list and binding are refreshed and the alias picked in the dialog is
    /// selected. Exceptions are only written to the debug output.
    /// </summary>
    private void OnClickSearchButton(object sender, EventArgs e)
    {
      this. ParentForm.Hide();

      try
      {
        string tnsFileName = this.TnsNamesDotOraFile;
        // If the file does not exist before the dialog, this stays at the current time, so a file
        // the dialog creates has a different time and triggers the refresh.
        DateTime tnsFileLastWrite = DateTime.UtcNow;

        tnsFileName = OracleProviderUtilities.GetTnsNamesSearchPath(m_vDbProvider);

        if (!string.IsNullOrEmpty(tnsFileName))
        {
          if (File.Exists(tnsFileName))
          {
            tnsFileLastWrite = File.GetLastWriteTimeUtc(tnsFileName);
          }
        }

        //pass the reference to the object containing the Tns Names and the current connection properties.
        OracleProviderConnectionUIControlSearchTnsDialog searchTnsDialog =
          new OracleProviderConnectionUIControlSearchTnsDialog(tnsFileName, m_vDbProvider);
        searchTnsDialog.Run(this.ParentForm); // bring it up in Managed mode.
        if (File.Exists(tnsFileName))
        {
          // Times are compared as UTC file-time ticks, so any change to the write time counts.
          if (File.GetLastWriteTimeUtc(tnsFileName).ToFileTimeUtc() != tnsFileLastWrite.ToFileTimeUtc())
          {
            SetTnsFileNameinTnsFileTextBoxTextBox(tnsFileName);
            PopulateTnsNames();

            // update Tns Names BidingSource since it has changed.
            m_vTNSNamesBindingSource.ResetBindings(true);
            // update radiobutton only if the alias is found in the selected file
            if (searchTnsDialog.DefaultTNSFileListBox.SelectedIndex > -1 && searchTnsDialog.AliasListBox.SelectedIndex > -1)
            {
              // FindString again matches by prefix and ignores case; when nothing matches, -1
              // clears the combo selection.
              this.m_tnsAliasComboBox.SelectedIndex = this.m_tnsAliasComboBox.FindString(searchTnsDialog.AliasListBox.SelectedItem as string);
            }
          }
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
      }
      finally
      {
        this.ParentForm.Show();
      }
    }
    #endregion Helper functions
    #endregion Code


  }
}
