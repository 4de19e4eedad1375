/*
 * Hosts the Oracle connection editor inside the Visual Studio data connection dialog: one tab
 * edits connection-string properties and the connection name, and the other edits per-category
 * filter conditions. WinForms binding sources tie the controls to two objects: the connection
 * properties taken from the Site, and a persistent-data object that is either cloned from a
 * matching Server Explorer connection or created fresh. Entering the filters tab test-opens the
 * connection, then fetches schema lists with an Omo connection and loads the chosen category's
 * filter into the condition editors. The accept button validates the name, rejects duplicates and
 * test-opens the connection. On closing with OK the control writes the persistent data into the
 * shared dictionary and starts display-name or persistent-data updates. Two static members carry
 * the last connection name and the dialog's starting state across instances.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using Microsoft.Win32;
using Oracle.Management.Omo;
using Oracle.DataAccess.Client;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Shell;
using Oracle.VsDevTools;
using Oracle.VsDevTools.Logging;
using Oracle.VsDevTools.Utilities;


namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderConnectionUIControl : DataConnectionUIControl
  {
    /// <summary>
    /// Static, so every instance shares it; it is written by SetConnectionName, by the details-page
    /// Validated handler and on first load of an existing explorer connection.
    /// </summary>
    private static string s_vLastConnectionName = string.Empty;
    /// <summary>
    /// Static one-shot settings read on load: the starting tab and the default filter category,
    /// each of which is reset after use.
    /// </summary>
    private static OracleConnectionUIControlInputState s_vControlInputState = new OracleConnectionUIControlInputState();
    /// <summary>
    /// Cached, sorted list of user schemas from the server; null means not yet fetched, and
    /// ConnectionSchemasNeedUpdating sets it back to null when the connection properties change.
    /// </summary>
    private string[] m_vConnectionAvailableSchemas;
    /// <summary>
    /// Schemas shown for the connection; null is read as an empty array through
    /// ConnectionSelectedSchemas.
    /// </summary>
    private string[] m_vConnectionSelectedSchemas;
    /// <summary>
    /// Form whose accept button Click and FormClosed events are currently hooked, kept so
    /// ProcessParentChanged can unhook them before hooking a new parent.
    /// </summary>
    private Form m_vLastParentForm;
    /// <summary>
    /// Live connection properties object taken from the Site; the details-tab bindings write into
    /// it on every change.
    /// </summary>
    private OracleProviderConnectionProperties m_vConnectionProperties;
    /// <summary>
    /// Snapshot of the properties as of the first load or the last schema refresh; compared with
    /// the live object to decide whether schema lists are stale.
    /// </summary>
    private OracleProviderConnectionProperties m_vPrevConnectionProperties;
    /// <summary>
    /// Persistent data edited by the dialog; it is only stored in the shared dictionary when the
    /// form closes with OK.
    /// </summary>
    private OracleConnectionPersistentData m_vConnectionPersistentData;
    /// <summary>
    /// Filter shown on the filters tab: either ConnectionData for the Connection category or an
    /// entry of CategoryFiltersDictionary.
    /// </summary>
    private OracleCategoryFilter m_vWorkingCategoryFilter;
    /// <summary>
    /// Set on the first UpdateConnectionProperties call so that the initial snapshot and lookup run
    /// only once per instance.
    /// </summary>
    private bool m_vPropertiesLoaded;
    /// <summary>
    /// True for a new connection; every properties swap after the first load also sets it. It gates
    /// automatic naming in SetConnectionName and picks the save branch in ProcessFormClosed.
    /// </summary>
    private bool m_vNewConnection;
    /// <summary>
    /// Result of the last schema fetch; false forces a refresh the next time the filters tab is
    /// entered or the form closes.
    /// </summary>
    private bool m_vConnectionSchemasUpToDate;
    /// <summary>
    /// Display connection string at first load; the accept and close handlers rebuild properties
    /// from it to tell whether the user pointed the dialog at a different connection.
    /// </summary>
    private string m_vInitialConnectionString;
    /// <summary>
    /// Last property chosen in the property combo, so choosing the same property again does not
    /// reset the condition and value editors.
    /// </summary>
    PropertyDescriptor m_vLastSelectedFilterProperty;
    /// <summary>
    /// User name, password and role remembered when integrated authentication is switched on, and
    /// put back when it is switched off.
    /// </summary>
    private string m_vPrevUserName = string.Empty;
    private string m_vPrevPassword = string.Empty;
    private string m_vPrevRole = string.Empty;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolTip m_vToolTip;
    private System.Windows.Forms.TabPage m_vFiltersPage;
    private System.Windows.Forms.Label m_vFilteredEntityLabel;
    private System.Windows.Forms.ComboBox m_vFilteredEntityCB;
    private System.Windows.Forms.CheckBox m_vDisableFilterCheckBox;
    private System.Windows.Forms.RadioButton m_vAnyConditionRB;
    private System.Windows.Forms.RadioButton m_vAllConditionsRB;
    private System.Windows.Forms.GroupBox m_vConditionsListGroup;
    private System.Windows.Forms.Label m_vConditionValueLabel;
    private System.Windows.Forms.Label m_vConditionConditionLabel;
    private System.Windows.Forms.Label m_vConditionPropertyLabel;
    private System.Windows.Forms.Button m_vRemoveCondition;
    private System.Windows.Forms.Button m_vUpdateCondition;
    private System.Windows.Forms.Button m_vAddCondition;
    private System.Windows.Forms.DataGridView m_vConditionsGridView;
    private System.Windows.Forms.DataGridViewTextBoxColumn propertyGridDisplayStringDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn conditionGridDisplayStringDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn valueGridDisplayStringDataGridViewTextBoxColumn;
    /// <summary>
    /// Editor for the condition's value; its set picker is reconfigured for the Schemas and
    /// VisibileCollections properties of the Connection category.
    /// </summary>
    internal OracleProviderValueEditor m_vValueEditor;
    /// <summary>
    /// Editor for the condition operator; its Value is an enum value of the operator type picked
    /// for the chosen property.
    /// </summary>
    internal OracleProviderValueEditor m_vConditionEditor;
    /// <summary>
    /// Lists the filter's property descriptors by DisplayName; its SelectedItem is the
    /// PropertyDescriptor used for a condition.
    /// </summary>
    internal System.Windows.Forms.ComboBox m_vPropertyEditor;

    private System.Windows.Forms.TabPage m_connectionDetailsTabPage;
    private System.Windows.Forms.Label m_specifyConnDetailsLabel;
    private System.Windows.Forms.Label m_dataSourceNameLabel;
    private System.Windows.Forms.ComboBox m_tnsAliasComboBox;
    private System.Windows.Forms.RadioButton m_nativeAuthRadioButton;
    private System.Windows.Forms.RadioButton m_passwordAuthRadioButton;
    private System.Windows.Forms.Label m_userNameLabel;
    private System.Windows.Forms.TextBox m_userNameTextBox;
    private System.Windows.Forms.TextBox m_passwordTextBox;
    private System.Windows.Forms.TextBox m_connectionNameTextBox;
    private System.Windows.Forms.Label m_passwordLabel;
    private System.Windows.Forms.CheckBox m_savePasswordCheckBox;
    private System.Windows.Forms.Label m_roleLabel;
    private System.Windows.Forms.ComboBox m_roleComboBox;
    private System.Windows.Forms.Label m_connectionNameLabel;
    private System.Windows.Forms.TabControl m_tabControl;
    private System.Windows.Forms.BindingSource m_vConnectionPropertiesBindingSource;
    private System.Windows.Forms.BindingSource m_vConnectionDataPropertiesBindingSource;
    private System.Windows.Forms.BindingSource m_vTNSNamesBindingSource;
    private System.Windows.Forms.BindingSource m_vCategoryFilterBindingSource;
    private System.Windows.Forms.BindingSource m_vCategoryFilterConditionsCollectionBindingSource;
    private System.Windows.Forms.BindingSource m_vCategoryFilterPropertiesBindingSource;

    /// <summary>
    /// Static accessor, so code outside any instance can read or set the name last shown in the
    /// dialog.
    /// </summary>
    public static string LastConnectionName
    {
      get { return OracleProviderConnectionUIControl.s_vLastConnectionName; }
      set { OracleProviderConnectionUIControl.s_vLastConnectionName = value; }
    }

    /// <summary>
    /// Shared state that callers set before the dialog opens to choose the first tab and the
    /// default filter category.
    /// </summary>
    public static OracleConnectionUIControlInputState ControlInputState
    {
      get { return OracleProviderConnectionUIControl.s_vControlInputState; }
    }

    /// <summary>
    /// Relies on the properties class's Equals; true when the live properties differ from the
    /// snapshot taken at load or at the last refresh.
    /// </summary>
    private bool ConnectionPropertiesChanged
    {
      get
      {
        return !m_vConnectionProperties.Equals(m_vPrevConnectionProperties);
      }
    }

    /// <summary>
    /// Lazily fetches every user schema name and caches it in m_vConnectionAvailableSchemas. On
    /// failure the error is shown and logged, and the cached value, possibly null, is returned.
    /// </summary>
    private string[] ConnectionAvailableSchemas
    {
      get
      {
        try
        {
          if (m_vConnectionAvailableSchemas == null)
          {
            OracleProviderUtilities.VSGPkg.VSGDebugHost.SetOraDebugEnv(null);
            string connectionString;
            bool poolingSetting = m_vConnectionProperties.Pooling;
            // Pooling is switched off only while the connection string is built and then set back.
            // For example, with Pooling true the probe string carries Pooling=false while the
            // stored property stays true.
            if (poolingSetting)
            {
              m_vConnectionProperties.Pooling = false;
              connectionString = m_vConnectionProperties.ToString();
              m_vConnectionProperties.Pooling = true;
            }
            else
            {
              connectionString = m_vConnectionProperties.ToString();
            }
            OracleConnection meltalinConn = new OracleConnection(connectionString);
            meltalinConn.Open();

            OracleProviderUtilities.DisplayStatementTracing(
              m_vConnectionProperties.ConnectionPropertiesAccessor.ToDisplayString());

            Oracle.Management.Omo.Connection connection = new Oracle.Management.Omo.Connection(meltalinConn);
            connection.Initialize();
            // Names are sorted before caching so the set picker lists them in order; the Omo
            // connection is closed once the list has been read.
            ArrayList userNames = connection.GetUserNames(true);
            connection.Close();
            connection = null;
            userNames.Sort();
            m_vConnectionAvailableSchemas = (string[])userNames.ToArray(typeof(string));
          }
        }
        catch (Exception exception) 
        {
          OracleProviderUtilities.VSGPkg.ShowMessageBox(
              OracleUILGlobal.UILContext.MessageBoxTitle,
              exception.Message,
              0,
              OracleVSGMsgBoxBtns.Ok,
              OracleVSGMsgBoxBtn.Ok,
              OracleVSGMsgBoxIcon.Warning);

          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
              "OracleConnectionUIControl.get_ConnectionAvailableSchemas",
              "Exception when getting the available schema list",
              0,
              exception);
        }

        return m_vConnectionAvailableSchemas;
      }
    }

    /// <summary>
    /// Never returns null, so callers can assign it straight into persistent data.
    /// </summary>
    private string[] ConnectionSelectedSchemas
    {
      get
      {
        if (m_vConnectionSelectedSchemas == null)
          return OracleProviderConnectionSupport.s_cEmptyStringArray;
        else
          return m_vConnectionSelectedSchemas;
      }
    }

    /// <summary>
    /// Runs once before the first instance is created, loading the explorer's Oracle connections
    /// that later FindConnection lookups search.
    /// </summary>
    static OracleProviderConnectionUIControl()
		{
      OracleProviderUtilities.GetExplorerOracleConnections();
		}

    /// <summary>
    /// Order matters: the designer controls must exist before captions, the TNS alias list and the
    /// data bindings are applied to them.
    /// </summary>
    public OracleProviderConnectionUIControl()
    {
      InitializeComponent();
      InitializeFromResourceFile();
      OracleProviderPersistentData.ProviderConnectionPersistentData.SynchronizeData();
      PopulateTnsNames();
      InitializeConnectionDetailsPageDataBinding();
      InitializeConnectionFiltersPageDataBinding();
      return;
    }

    /// <summary>
    /// Replaces designer captions and tooltips with resource strings. The value and condition
    /// editors are composite controls, so each child control also gets the tooltip, because the
    /// pointer usually rests over a child.
    /// </summary>
    private void InitializeFromResourceFile()
    {
      m_connectionDetailsTabPage.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnectionDetails);
      m_specifyConnDetailsLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSpecifyConnDetails);
      m_dataSourceNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDataSourceName);
      m_nativeAuthRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUseNativeAuth);
      m_passwordAuthRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUseSpecificUserNameAndPwd);
      m_userNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUserName);
      m_passwordLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPassword);
      m_savePasswordCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSavePassword);
      m_connectionNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnectionName);
      m_roleLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionRole);

      m_vFilteredEntityLabel.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsSelectCollectionLabel);
      m_vDisableFilterCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogDisableFilterLabel);
      m_vAllConditionsRB.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogMatchAllLabel);
      m_vAnyConditionRB.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogMatchAnyLabel);
      m_vConditionsListGroup.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionsListLabel);
      propertyGridDisplayStringDataGridViewTextBoxColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.ConditionsListPropertyHeaderName);
      conditionGridDisplayStringDataGridViewTextBoxColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.ConditionsListConditionHeaderName);
      valueGridDisplayStringDataGridViewTextBoxColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName);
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
      propertyGridDisplayStringDataGridViewTextBoxColumn.ToolTipText = OracleSVCRes.GetString(OracleRESStr.ConditionsListPropertyHeaderName);
      conditionGridDisplayStringDataGridViewTextBoxColumn.ToolTipText = OracleSVCRes.GetString(OracleRESStr.ConditionsListConditionHeaderName);
      valueGridDisplayStringDataGridViewTextBoxColumn.ToolTipText = OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName);
      m_vToolTip.SetToolTip(m_vPropertyEditor, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogPropertyTooltip));
      m_vToolTip.SetToolTip(m_vConditionEditor, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionTooltip));
      foreach (Control control in m_vConditionEditor.Controls)
        m_vToolTip.SetToolTip(control, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionTooltip));
      m_vToolTip.SetToolTip(m_vValueEditor, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogValueTooltip));
      foreach (Control control in m_vValueEditor.Controls)
        m_vToolTip.SetToolTip(control, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogValueTooltip));
    }

    /// <summary>
    /// OnPropertyChanged bindings push every keystroke into the data objects, so SetConnectionName
    /// and the validation handlers see current values. Name and integrated security bind to
    /// persistent data; the other fields bind to the connection properties.
    /// </summary>
    private void InitializeConnectionDetailsPageDataBinding()
    {
      m_connectionNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding(
          "Text", m_vConnectionDataPropertiesBindingSource, "ConnectionName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      m_userNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding(
          "Text", m_vConnectionPropertiesBindingSource, "UserID", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      m_passwordTextBox.DataBindings.Add(new System.Windows.Forms.Binding(
          "Text", m_vConnectionPropertiesBindingSource, "Password", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      m_savePasswordCheckBox.DataBindings.Add(new System.Windows.Forms.Binding(
          "Checked", m_vConnectionPropertiesBindingSource, "PersistSecurityInfo", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      m_roleComboBox.DataBindings.Add(new System.Windows.Forms.Binding(
          "SelectedItem", m_vConnectionPropertiesBindingSource, "DBAPrivilege", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      // The alias combo lists TNS names, but its Text is what binds to DataSource, so a typed
      // alias that is not in the list is still accepted.
      m_tnsAliasComboBox.DataSource = m_vTNSNamesBindingSource;
      m_tnsAliasComboBox.DataBindings.Add(new System.Windows.Forms.Binding(
          "Text", m_vConnectionPropertiesBindingSource, "DataSource", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      m_nativeAuthRadioButton.DataBindings.Add(new System.Windows.Forms.Binding(
          "Checked", m_vConnectionDataPropertiesBindingSource, "IntegratedSecurity", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
    }

    /// <summary>
    /// Offers every filter category except Undefined. The Match-all radio binds to the filter's
    /// match mode through Format and Parse converters, and the grid shows only the three designer
    /// columns because auto-generation is off.
    /// </summary>
    private void InitializeConnectionFiltersPageDataBinding()
    {
      ArrayList validMembersList = new ArrayList();
      foreach(OracleFilterCategoryType v in Enum.GetValues(typeof(OracleFilterCategoryType)))
      {
        if (v != OracleFilterCategoryType.Undefined)
          validMembersList.Add(v);
      }
      m_vFilteredEntityCB.DataSource = validMembersList;
      m_vDisableFilterCheckBox.DataBindings.Add(new System.Windows.Forms.Binding(
        "Checked", m_vCategoryFilterBindingSource, "Disabled", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));

      Binding checkedBinding = new System.Windows.Forms.Binding("Checked", m_vCategoryFilterBindingSource, "CombineConditionsMode");
      checkedBinding.ControlUpdateMode = System.Windows.Forms.ControlUpdateMode.OnPropertyChanged;
      checkedBinding.DataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
      checkedBinding.Format += new ConvertEventHandler(this.ProcessFormatCombineConditionsMode);
      checkedBinding.Parse += new ConvertEventHandler(this.ProcessParseCombineConditionsMode);
      m_vAllConditionsRB.DataBindings.Add(checkedBinding);
      m_vPropertyEditor.DataSource = m_vCategoryFilterPropertiesBindingSource;      
      m_vPropertyEditor.DisplayMember = "DisplayName";
      m_vConditionsGridView.AutoGenerateColumns = false; 
      m_vConditionsGridView.DataSource = m_vCategoryFilterConditionsCollectionBindingSource;
    }

    /// <summary>
    /// The base class loads first; then the properties object now on the Site is bound to the
    /// controls.
    /// </summary>
    public override void LoadProperties()
    {
      base.LoadProperties();
      UpdateConnectionProperties();
      return;
    }

    /// <summary>
    /// Re-pulls the connection properties from the current Site, just as LoadProperties does.
    /// </summary>
    private void ProcessSiteChanged(object sender, System.EventArgs e)
    {
      UpdateConnectionProperties();
      return;
    }

    /// <summary>
    /// Binds to the properties object on the Site, returning early when the Site is not a
    /// properties accessor or when the object is unchanged. On the first call it snapshots the
    /// properties, clones persistent data from a matching explorer connection or builds new data,
    /// and may open on the Filters tab. Later swaps count as new connections and refresh the
    /// filters tab if it is showing with stale schemas. The bindings are set after the try block,
    /// so they are applied even when an exception was logged.
    /// </summary>
    private void UpdateConnectionProperties()
    {
      OracleProviderConnectionPropertiesAccessor connectionPropertiesAccessor = base.Site as OracleProviderConnectionPropertiesAccessor;
      if ((connectionPropertiesAccessor == null) ||
         object.ReferenceEquals(connectionPropertiesAccessor.ConnectionProperties, m_vConnectionProperties))
      {
        return;
      }
      this.m_vConnectionProperties = connectionPropertiesAccessor.ConnectionProperties;

      try
      {
        m_vNewConnection = m_vConnectionProperties.ConnectionPropertiesAccessor.IsNew;
        if (!m_vPropertiesLoaded)
        {
          m_vPropertiesLoaded = true;
          string connectionStringForProvider = m_vConnectionProperties.ConnectionPropertiesAccessor.ToDisplayString();
          m_vPrevConnectionProperties = new OracleProviderConnectionProperties(connectionStringForProvider);
          // The lookup uses the display string, the same key ProcessParentFormAcceptButtonClick
          // uses to detect an equivalent existing connection.
          IVsDataExplorerConnection vsDataExplorerConnection =
            OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(OracleProviderConstants.s_vProviderGuid, connectionStringForProvider, false);
          if (vsDataExplorerConnection != null)
          {
            OracleProviderConnectionSupport oracleConnectionSupport = 
                vsDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
            if (oracleConnectionSupport != null)
            {
              // Without a DataViewHierarchy, the support object's persistent data is first loaded
              // from the explorer connection so that the clone below has content.
              if (oracleConnectionSupport.DataViewHierarchy == null)
                oracleConnectionSupport.GetPersistentDataFromExplorerConnection(vsDataExplorerConnection);
              // The clone lets the dialog's edits stay local until ProcessFormClosed stores them;
              // the name fields are then taken from the explorer display name.
              m_vConnectionPersistentData = (OracleConnectionPersistentData)oracleConnectionSupport.ConnectionPersistentData.Clone();
              string newConnectionName = vsDataExplorerConnection.DisplayName;
              m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName = newConnectionName;
              m_vConnectionPersistentData.ConnectionDataProperties.ConnectionDisplayName = newConnectionName;
              OracleProviderConnectionUIControl.s_vLastConnectionName = newConnectionName;
              m_vConnectionSelectedSchemas = m_vConnectionPersistentData.ConnectionDataProperties.Schemas;
            }
          }
          // No matching explorer connection, or no Oracle support object, so fresh persistent data
          // is created and keyed by the current connection string.
          if (m_vConnectionPersistentData == null)
          {
            m_vConnectionPersistentData = new OracleConnectionPersistentData();
            m_vConnectionPersistentData.ConnectionString = connectionStringForProvider;
          }
          m_vInitialConnectionString = connectionStringForProvider;
          // One-shot flag: it is cleared once used, so only this opening of the dialog starts on
          // the Filters tab.
          if (OracleProviderConnectionUIControl.ControlInputState.StartWithApplyFiltersTab)
          {
            m_tabControl.SelectedTab = m_vFiltersPage;
            OracleProviderConnectionUIControl.ControlInputState.StartWithApplyFiltersTab = false;
          }
        }
        else
        {
          m_vNewConnection = true;
          // A new properties object invalidates the schema lists only when the filters tab is
          // visible; otherwise the refresh waits until that tab is selected.
          if ((m_tabControl.SelectedTab == m_vFiltersPage) && ConnectionSchemasNeedUpdating())
          {
            RefreshConnectionPersistentData();
            InitializeFiltersPage();
          }
        }
      }
      catch (Exception exception)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
            "OracleConnectionUIControl.LoadProperties",
            "Exception when loading connection properties",
            0,
            exception);
        
        OracleSVCDbg.OnException(exception);
      }

      m_vConnectionPropertiesBindingSource.DataSource = m_vConnectionProperties;
      m_vConnectionDataPropertiesBindingSource.DataSource = m_vConnectionPersistentData.ConnectionDataProperties;

      // When only SYSDBA is allowed, the role is forced and the combo locked, after the binding
      // sources are set so this value wins over anything loaded.
      if (OracleProviderUtilities.EnableOnlySysDBA)
      {
        this.m_vConnectionProperties.DBAPrivilege = "SYSDBA";
        this.m_roleComboBox.Enabled = false;
      }
    }

    /// <summary>
    /// Fills the alias list. If alias lookup throws, the exception is logged and the list holds
    /// only the local entry, when the out flag was set. Aliases starting with either excluded
    /// prefix are dropped without regard to case: "extproc_connection_data1" is skipped and "ORCL"
    /// is kept.
    /// </summary>
    private void PopulateTnsNames()
    {
      bool bSetDirNavAdapter = false;
      string[] tnsAliases = null;
      try
      {
        tnsAliases = OracleSVCTNSNames.GetTNSAliasesArray(out bSetDirNavAdapter);
      }
      catch(Exception exception)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
            "OracleConnectionUIControl.PopulateTnsNames",
            "Exception when populating TNS Names array",
            0,
            exception);
      }
      List<string> tnsNameCollection = new List<string>();
      if (bSetDirNavAdapter)
      {
        // The same "(Local Database)" text is what SetConnectionName uses when no data source is
        // typed.
        tnsNameCollection.Add("(Local Database)");
      }
      if ((tnsAliases != null) && (tnsAliases.Length > 0))
      {
        foreach(string alias in tnsAliases)
        {
          if (!alias.StartsWith("EXTPROC_CONNECTION_DATA", StringComparison.InvariantCultureIgnoreCase) &&
              !alias.StartsWith("ORACLR_CONNECTION_DATA", StringComparison.InvariantCultureIgnoreCase))
            tnsNameCollection.Add(alias);
        }
      }
      m_vTNSNamesBindingSource.DataSource = tnsNameCollection;
    }

    /// <summary>
    /// Opens the F1 topic for this dialog. Handled is set to true only on success, so on failure
    /// the event stays unhandled for other listeners.
    /// </summary>
    private void ProcessHelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
    {
			try
			{
        Microsoft.VisualStudio.VSHelp.Help viHelp = OracleProviderUtilities.VSGPkg.ServiceProvider.GetHelp();
				if (viHelp != null)
				{
					viHelp.DisplayTopicFromF1Keyword("Oracle.ODT.VSDevTools.Connection_Dialog_Box");
				}
			}
			catch (Exception exception)
			{
				OracleSVCDbg.WriteLine(exception);
        hlpevent.Handled = false;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
            "OracleConnectionUIControl.ProcessHelpRequested",
            "Exception when launching F1 help for Oracle Developer Tools Connection UI Control in Server Explorer Add Connection Dialog",
            0,
            exception);
        return;
			}
      hlpevent.Handled = true;
      return;
    }

    /// <summary>
    /// Saves only when the dialog result is OK and the close reason is user, owner or none. The key
    /// is the ToSafeString connection string. A new connection is stored only if no explorer
    /// connection has that string. An unchanged existing connection replaces its entry and pushes
    /// the changes to the live explorer connection. A retargeted one only gets a display-name
    /// update. Bindings are cleared in every case.
    /// </summary>
    private void ProcessFormClosed(object sender, FormClosedEventArgs e)
    {
      if (base.ParentForm.DialogResult == DialogResult.OK)
      {
#pragma warning disable 219
        switch (e.CloseReason)
        {
          case CloseReason.UserClosing:
          case CloseReason.None:
          case CloseReason.FormOwnerClosing:

            // Fetches schemas before saving so persistent data reflects the final properties even
            // if the filters tab was never opened after an edit.
            if (ConnectionSchemasNeedUpdating())
            {
              RefreshConnectionPersistentData();
            }

            string connectionString = m_vConnectionProperties.ConnectionPropertiesAccessor.ToSafeString();
            m_vConnectionPersistentData.ConnectionString = connectionString;
            IVsDataExplorerConnection connection =
              OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(OracleProviderConstants.s_vProviderGuid, connectionString, false);
            OracleProviderConnectionPersistentData persistentData = OracleProviderPersistentData.ProviderConnectionPersistentData;
            if (m_vNewConnection)
            {
              if (connection == null)
              {
                persistentData.ConnectionPersistentDataDictionary[connectionString] = m_vConnectionPersistentData;
                // Creating the handler with the properties and the chosen name starts the
                // display-name update for the new connection.
                new OracleUpdateConnectionDisplayNameEventHandler(m_vConnectionProperties, m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName);
              }
            }
            else
            {
              // Equality with properties rebuilt from the initial string tells whether the user
              // edited an existing connection in place or pointed it elsewhere.
              bool sameConnection =
                m_vConnectionProperties.Equals(new OracleProviderConnectionProperties(m_vInitialConnectionString));
              if (sameConnection)
              {
                OracleConnectionPersistentData initialPersistentData = null;
                // Any failure reading the old entry leaves initialPersistentData null, which leads
                // to the full InvalidateConnectionInfo call below.
                try
                {
                  initialPersistentData = persistentData.ConnectionPersistentDataDictionary[connectionString];
                }
                catch{}
                persistentData.ConnectionPersistentDataDictionary[connectionString] = m_vConnectionPersistentData;
                if (connection != null)
                {
                  OracleProviderConnectionSupport oracleConnectionSupport = null;
                  if (String.Compare(connection.DisplayName, m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName) != 0)
                  {
                    new OracleUpdateConnectionDisplayNameEventHandler(m_vConnectionProperties, m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName);
                  }
                  oracleConnectionSupport = connection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                  if (initialPersistentData != null)
                  {
                    // The comparer returns bit flags for what differs between the old and new
                    // persistent data; the flags decide how much of the live connection is
                    // refreshed.
                    OracleConnectionPersistentDataComparer.PersistentDataChanges persistentDataChanges =
                        (OracleConnectionPersistentDataComparer.PersistentDataChanges)OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.Compare(initialPersistentData, m_vConnectionPersistentData);

                    // Save nodes user wants to view
                    OracleProviderConnectionNodesVisibility connectionNodesVisibility = initialPersistentData.ConnectionDataProperties.VisibileCollections;
                    OracleProviderConnectionNodesVisibility connectionNodesVisibilityNew = m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections;
        
                    // Put VisibileCollections back to old nodes visibility persistent data
                    m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections = connectionNodesVisibility;

                    // Copy new node visibility persistent data to old nodes visibility persistent data
                    connectionNodesVisibilityNew.CopyTo(connectionNodesVisibility);
 
                    if (persistentDataChanges != OracleConnectionPersistentDataComparer.PersistentDataChanges.None)
                    {
                      // A Filters or Hierarchy bit forces InvalidateConnectionInfo(true). Other
                      // differences only drop the cached persistent data. For example, flags
                      // Filters plus another bit take the invalidate branch.
                      if (((uint)persistentDataChanges & (uint)OracleConnectionPersistentDataComparer.PersistentDataChanges.Filters) != 0 ||
                           ((uint)persistentDataChanges & (uint)OracleConnectionPersistentDataComparer.PersistentDataChanges.Hierarchy) != 0)
                      {
                        oracleConnectionSupport.InvalidateConnectionInfo(true);
                      }
                      else
                      {
                        oracleConnectionSupport.ConnectionPersistentData = null;
                      }
                      new OracleUpdateConnectionPersistentDataEventHandler(connection, initialPersistentData, (uint)persistentDataChanges);
                    }
                  }
                  else
                  {
                    // With no old entry to compare against, the live connection is fully
                    // invalidated.
                    oracleConnectionSupport.InvalidateConnectionInfo(true);
                  }
                }
              }
              else
              {
                if (connection == null)
                {
                  new OracleUpdateConnectionDisplayNameEventHandler(m_vConnectionProperties, m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName);
                }
              }
            }
            break;
          default:
            break;
        }
      }
#pragma warning restore 219
      // Clearing bindings keeps controls from writing into the properties objects after the dialog
      // closes.
      ClearDataBindings();
      return;
    }

    /// <summary>
    /// Moves the accept button and FormClosed hooks from the previous parent form to the new one,
    /// so re-parenting never leaves duplicate or stale handlers; an accept button that is not a
    /// Button is not hooked.
    /// </summary>
    private void ProcessParentChanged(object sender, EventArgs e)
    {
      Form parentForm = base.ParentForm;
      if (m_vLastParentForm != null)
      {
        Button dialogAcceptButton = m_vLastParentForm.AcceptButton as Button;
        if (dialogAcceptButton != null)
        {
          dialogAcceptButton.Click -= new EventHandler(ProcessParentFormAcceptButtonClick);
        }
        m_vLastParentForm.FormClosed -= new FormClosedEventHandler(this.ProcessFormClosed);
      }
      m_vLastParentForm = base.ParentForm;
      if (m_vLastParentForm != null)
      {
        Button dialogAcceptButton = m_vLastParentForm.AcceptButton as Button;
        if (dialogAcceptButton != null)
        {
          dialogAcceptButton.Click += new EventHandler(ProcessParentFormAcceptButtonClick);
        }
        m_vLastParentForm.FormClosed += new FormClosedEventHandler(ProcessFormClosed);
      }
      return;
    }

    /// <summary>
    /// Runs as the dialog's accept button is clicked. It rejects an empty name, a retargeted
    /// connection that duplicates an explorer connection, and a connection that fails to open. Each
    /// rejection shows a message and resets the parent form's DialogResult to None, which keeps the
    /// dialog open.
    /// </summary>
    private void ProcessParentFormAcceptButtonClick(object sender, EventArgs e)
    {
      bool bShowMsgBox = false;

      string connectionName = this.m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName;
      if ((connectionName == null) || (connectionName.Length == 0))
      {
        OracleProviderUtilities.VSGPkg.ShowMessageBox(
          OracleUILGlobal.UILContext.MessageBoxTitle,
          OracleSVCRes.GetString(OracleRESStr.MsgConnectionNameEmpty),
          0,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Warning);
        bShowMsgBox = true;
      }
      else
      {
        try
        {
          // The duplicate check applies only when the properties differ from the initial ones, so
          // an existing connection edited in place is not reported as a duplicate of itself.
          if ((m_vInitialConnectionString != null) && !new OracleProviderConnectionProperties(m_vInitialConnectionString).Equals(m_vConnectionProperties))
          {
           // When IsdbProjRef is true the method returns here, skipping both the duplicate check
           // and the test open, and the dialog closes normally.
           if (Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.IsdbProjRef == true)
                return;

            IVsDataExplorerConnection connection =
              OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(OracleProviderConstants.s_vProviderGuid, m_vConnectionProperties.ConnectionPropertiesAccessor.ToDisplayString(), false);
            if (connection != null)
            {
              OracleProviderUtilities.VSGPkg.ShowMessageBox(
                OracleUILGlobal.UILContext.MessageBoxTitle,
                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgEquivalentConnectionExistsInSE), connection.DisplayName),
                0,
                OracleVSGMsgBoxBtns.Ok,
                OracleVSGMsgBoxBtn.Ok,
                OracleVSGMsgBoxIcon.Warning);
              bShowMsgBox = true;
            }
          }
        }
        catch (Exception)
        {
        }

        if (!bShowMsgBox)
        {
          try
          {
            //
            // Open and close the connection in the UI thread
            //
            try
            {
              string sConnectionString;
              bool poolingSetting = m_vConnectionProperties.Pooling;
              // As in ConnectionAvailableSchemas, the test open uses a non-pooled string while the
              // stored Pooling value is put back.
              if (poolingSetting)
              {
                m_vConnectionProperties.Pooling = false;
                sConnectionString = m_vConnectionProperties.ToString();
                m_vConnectionProperties.Pooling = true;
              }
              else
              {
                sConnectionString = m_vConnectionProperties.ToString();
              }
              OracleConnection meltalinConn = new OracleConnection(sConnectionString);
              meltalinConn.Open();
              meltalinConn.Close();
            }
            catch (Exception exception)
            {
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                  "OracleProviderConnectionUIControl.ProcessParentFormAcceptButtonClick",
                  "Exception opening the connection.",
                  0,
                  exception);

              OracleProviderUtilities.VSGPkg.ShowMessageBox(
                OracleUILGlobal.UILContext.MessageBoxTitle,
                exception.Message,
                0,
                OracleVSGMsgBoxBtns.Ok,
                OracleVSGMsgBoxBtn.Ok,
                OracleVSGMsgBoxIcon.Warning);
              bShowMsgBox = true;
            }
          }
          finally
          {
            // Marking the name box as modified stops SetConnectionName from overwriting the name
            // on later user-name or alias edits, whether or not the test succeeded.
            m_connectionNameTextBox.Modified = true;
          }
        }
      }
    
      if (bShowMsgBox)
      {
        if (m_vLastParentForm != null)
          m_vLastParentForm.DialogResult = DialogResult.None;
      }
      return;
    }

    /// <summary>
    /// Trims the typed name once the details page validates and records it as the last connection
    /// name.
    /// </summary>
    private void ProcessConnectionDetailsPageValidated(object sender, EventArgs e)
    {
      string connectionName = m_connectionNameTextBox.Text.Trim();
      m_connectionNameTextBox.Text = connectionName;
      OracleProviderConnectionUIControl.s_vLastConnectionName = connectionName;
    }

    /// <summary>
    /// Runs after the filters tab is selected; schema lists and editors are rebuilt only when the
    /// properties changed or the last fetch failed.
    /// </summary>
    private void ProcessSelectedFiltersPage(object sender, System.Windows.Forms.TabControlEventArgs e)
    {
      if ((e.TabPage == m_vFiltersPage) && ConnectionSchemasNeedUpdating())
      {
        RefreshConnectionPersistentData();
        InitializeFiltersPage();
      }
      return;
    }

    /// <summary>
    /// Applies the stored default category and then resets it to Connection. The commit handler is
    /// called directly because setting SelectedItem in code does not raise
    /// SelectionChangeCommitted.
    /// </summary>
    private void InitializeFiltersPage()
    {
      // Select default filter
      m_vFilteredEntityCB.SelectedItem = ControlInputState.SelectedFilterEntity;
      ControlInputState.SelectedFilterEntity = OracleFilterCategoryType.Connection;
      ProcessSelectionChangeCommittedEntityToFilter(m_vFilteredEntityCB, null);
    }

    /// <summary>
    /// Owner-draws category names through the item type's converter, so each enum value shows as
    /// its converted string; the focus rectangle is drawn only when the state is exactly Selected.
    /// </summary>
    private void ProcessDrawItemEntityToFilter(object sender, System.Windows.Forms.DrawItemEventArgs e)
    {
      ComboBox combo = sender as ComboBox;
      Object item = combo.Items[e.Index];
      TypeConverter converter = TypeDescriptor.GetConverter(item.GetType());

      e.DrawBackground();
      e.Graphics.DrawString(converter.ConvertToString(item), e.Font, new SolidBrush(e.ForeColor), e.Bounds.Location);
      if (e.State == DrawItemState.Selected)
      {
        e.DrawFocusRectangle();
      }
      return;
    }

    /// <summary>
    /// Format direction of the match-mode binding: MatchAllConditions becomes true and any other
    /// mode becomes false for the Match-all radio.
    /// </summary>
    private void ProcessFormatCombineConditionsMode(object sender, System.Windows.Forms.ConvertEventArgs e)
    {
      if (e.DesiredType == typeof(bool))
      {
        e.Value = (((OracleCategoryFilterConditionsMatchMode)e.Value) == OracleCategoryFilterConditionsMatchMode.MatchAllConditions);
      }
      return;
    }

    /// <summary>
    /// Parse direction: a checked Match-all radio stores MatchAllConditions and an unchecked one
    /// stores MatchAnyCondition.
    /// </summary>
    private void ProcessParseCombineConditionsMode(object sender, System.Windows.Forms.ConvertEventArgs e)
    {
      if (e.DesiredType == typeof(OracleCategoryFilterConditionsMatchMode))
      {
        e.Value = (bool)e.Value ? OracleCategoryFilterConditionsMatchMode.MatchAllConditions : OracleCategoryFilterConditionsMatchMode.MatchAnyCondition;
      }
      return;
    }

    /// <summary>
    /// Resets the editors for a newly chosen property. Its type selects the operator enum and a
    /// starting value: enums use the type's DefaultValueAttribute, bool is true, DateTime is now,
    /// string is empty, string arrays and node visibility get empty sets, and anything else is
    /// decimal 0.
    /// </summary>
    private void ProcessSelectionChangeCommittedProperty(object sender, EventArgs e)
    {
      System.Windows.Forms.ComboBox cb = sender as System.Windows.Forms.ComboBox;
      PropertyDescriptor propertyDescriptor = cb.SelectedItem as PropertyDescriptor;
      if (m_vLastSelectedFilterProperty == propertyDescriptor)
        return;
      m_vLastSelectedFilterProperty = propertyDescriptor;
      object valueToSet = null;
      Type conditionOperatorType = null;

      Type valueType = propertyDescriptor.PropertyType;
      if (valueType.IsEnum)
      {
        conditionOperatorType = typeof(OracleCategoryFilterConditionEnumOperators);
        AttributeCollection attributes = TypeDescriptor.GetAttributes(valueType);
        DefaultValueAttribute valueDefault = null;
        // Stops at the first DefaultValueAttribute on the enum type; if there is none, the
        // starting value comes from the converter fallback below.
        foreach (Attribute attr in attributes)
        {
          valueDefault = attr as DefaultValueAttribute;
          if (valueDefault != null)
            break;
        }

        if (valueDefault != null)
        {
          valueToSet = valueDefault.Value;
        }
        else
        {
          TypeConverter converter = TypeDescriptor.GetConverter(conditionOperatorType);
          if ((converter != null) && converter.CanConvertTo(typeof(int)))
          {
            valueToSet = converter.ConvertTo(0, typeof(int));
          }
        }
      }
      else if (valueType == typeof(bool))
      {
        conditionOperatorType = typeof(OracleCategoryFilterConditionBooleanOperators);
        valueToSet = true;
      }
      else if (valueType == typeof(DateTime))
      {
        conditionOperatorType = typeof(OracleCategoryFilterConditionDateOperators);
        valueToSet = DateTime.Now;
      }
      else if (valueType == typeof(string))
      {
        conditionOperatorType = typeof(OracleCategoryFilterConditionStringOperators);
        valueToSet = string.Empty;
      }
      else if (valueType == typeof(string[]) || valueType == typeof(OracleProviderConnectionNodesVisibility))
      {
        conditionOperatorType = typeof(OraclePropertyDataConditionOperators);
        m_vValueEditor.SetPickerEditor.AvailableValues = OracleProviderConnectionSupport.s_cEmptyStringArray;
        valueToSet = OracleProviderConnectionSupport.s_cEmptyStringArray;
      }
      else
      {
        conditionOperatorType = typeof(OracleCategoryFilterConditionNumeralOperators);
        valueToSet = (decimal)0;
      }
      m_vValueEditor.Value = valueToSet;

      // The operator editor starts at the operator enum's DefaultValueAttribute, or at its first
      // declared value when no such attribute exists.
      AttributeCollection conditionOperatorTypeAttributes = TypeDescriptor.GetAttributes(conditionOperatorType);
      DefaultValueAttribute conditionOperatorTypeDefault = null;
      foreach (Attribute attr in conditionOperatorTypeAttributes)
      {
        conditionOperatorTypeDefault = attr as DefaultValueAttribute;
        if (conditionOperatorTypeDefault != null)
          break;
      }

      if (conditionOperatorTypeDefault != null)
      {
        m_vConditionEditor.Value = conditionOperatorTypeDefault.Value;
      }
      else
      {
        m_vConditionEditor.Value = Enum.GetValues(conditionOperatorType).GetValue(0);
      }
      return;
    }

    /// <summary>
    /// Loads an existing condition into the three editors; the condition integer is turned back
    /// into the operator enum with that type's converter. Setting m_vLastSelectedFilterProperty
    /// first means a later commit of the same property keeps these values. For the Connection
    /// category the set picker is configured per property, and Schemas may query the server.
    /// </summary>
    internal void UpdateConditionsEditors(OracleCategoryFilterCondition fc)
    {
      m_vLastSelectedFilterProperty = fc.Property;
      m_vPropertyEditor.SelectedItem = fc.Property;
      object conditionValue = fc.Value;
      Type conditionOperatorType = fc.GetConditionOperatorType();
      TypeConverter converter = TypeDescriptor.GetConverter(conditionOperatorType);
      m_vConditionEditor.Value = converter.ConvertFrom(fc.Condition);

      if (m_vWorkingCategoryFilter.CategoryType == OracleFilterCategoryType.Connection)
      {
        OracleProviderSetPicker setPicker = m_vValueEditor.SetPickerEditor;
        if (fc.Property.Name == "Schemas")
        {
          setPicker.AvailableValues = ConnectionAvailableSchemas;
          setPicker.SetPickerDialogCaption = OracleSVCRes.GetString(OracleRESStr.SelectSchemasDialogCaption);
          setPicker.AvailableElementsText = OracleSVCRes.GetString(OracleRESStr.LblCaptionAvailableSchemas);
          setPicker.SelectedElementsText = OracleSVCRes.GetString(OracleRESStr.LblCaptionDisplayedSchemas);
        }
        else if (fc.Property.Name == "VisibileCollections")
        {
          setPicker.AvailableValues = OracleProviderConnectionNodesVisibility.CollectionNodeNames;
          // The set picker edits string arrays, so the visibility value is converted to string[]
          // here and back again in ProcessUpdateCondition.
          conditionValue = (string[])(OracleProviderConnectionNodesVisibility)conditionValue;
          setPicker.SetPickerDialogCaption = OracleSVCRes.GetString(OracleRESStr.SelectCollectionsDialogCaption);
          setPicker.AvailableElementsText = OracleSVCRes.GetString(OracleRESStr.LblCaptionAvailableCollections);
          setPicker.SelectedElementsText = OracleSVCRes.GetString(OracleRESStr.LblCaptionDisplayedCollections);
        }
      }
      m_vValueEditor.Value = conditionValue;
      return;
    }

    /// <summary>
    /// Adds a condition built from the editors only when every child control validates, then
    /// enables Remove and Update since the list now has a current row.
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
      return;
    }

    /// <summary>
    /// Position is -1 for an empty list, so the editors are only reloaded when a row is current.
    /// </summary>
    private void ProcessSelectedConditionChanged(object sender, EventArgs e)
    {
      if (m_vCategoryFilterConditionsCollectionBindingSource.Position >= 0)
      {
        UpdateConditionsEditors((OracleCategoryFilterCondition)m_vCategoryFilterConditionsCollectionBindingSource.Current);
      }
      return;
    }

    /// <summary>
    /// Overwrites the current condition after validation. For a node-visibility property the
    /// editor's string array is converted back to that type, and ResetCurrentItem makes the grid
    /// redraw the changed row.
    /// </summary>
    private void ProcessUpdateCondition(object sender, EventArgs e)
    {
      if (this.ValidateChildren())
      {
        OracleCategoryFilterCondition fc = (OracleCategoryFilterCondition)m_vCategoryFilterConditionsCollectionBindingSource.Current;
        fc.Property = (PropertyDescriptor)m_vPropertyEditor.SelectedItem;
        fc.Condition = (int)m_vConditionEditor.Value;
        if (fc.Property.PropertyType == typeof(OracleProviderConnectionNodesVisibility))
        {
          fc.Value = (OracleProviderConnectionNodesVisibility)(string[])m_vValueEditor.Value;
        }
        else
        {
          fc.Value = m_vValueEditor.Value;
        }
        m_vCategoryFilterConditionsCollectionBindingSource.ResetCurrentItem();
      }
      return;
    }

    /// <summary>
    /// After removal the editors show the new current row, or Remove and Update are disabled when
    /// no row is left.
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
        UpdateConditionsEditors((OracleCategoryFilterCondition)m_vCategoryFilterConditionsCollectionBindingSource.Current);
      }
      return;
    }

    /// <summary>
    /// Guards entry to the filters tab only; selecting other tabs passes through. Entry is
    /// cancelled when the connection information is incomplete or when a test open fails, with the
    /// reason shown in a message box.
    /// </summary>
    private void ProcessSelectingTabPage(object sender, System.Windows.Forms.TabControlCancelEventArgs e)
    {
      if (!e.Cancel && e.TabPage == m_vFiltersPage)
      {
        if (!m_vConnectionProperties.ConnectionPropertiesAccessor.IsComplete)
        {
          OracleProviderUtilities.VSGPkg.ShowMessageBox(
            OracleUILGlobal.UILContext.MessageBoxTitle,
            OracleSVCRes.GetString(OracleRESStr.MsgInvalidConnInfoForFiltersTab),
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.Warning);
          e.Cancel = true;
        }
        else
        {
          try
          {
            using (OracleConnection conn = new OracleConnection(m_vConnectionProperties.ConnectionPropertiesAccessor.ToString()))
            {
              conn.Open();
              conn.Close();
            }
          }
          catch (Exception connectionException)
          {
            OracleProviderUtilities.VSGPkg.ShowMessageBox(
              OracleUILGlobal.UILContext.MessageBoxTitle,
              connectionException.Message,
              0,
              OracleVSGMsgBoxBtns.Ok,
              OracleVSGMsgBoxBtn.Ok,
              OracleVSGMsgBoxIcon.Warning);
            e.Cancel = true;
          }
        }
      }
      return;
    }

    /// <summary>
    /// Switches the working filter to the committed category. Connection uses ConnectionData with
    /// add, remove, match and disable controls off; other categories use the dictionary entry,
    /// creating and storing a new filter when the entry is null or the lookup throws. Rebinding the
    /// filter source also re-points the condition and property-descriptor sources, which hang off
    /// it.
    /// </summary>
    private void ProcessSelectionChangeCommittedEntityToFilter(object sender, EventArgs e)
    {
      System.Windows.Forms.ComboBox cb = sender as System.Windows.Forms.ComboBox;
      OracleFilterCategoryType selectedFilterCategoryType = (OracleFilterCategoryType)cb.SelectedValue;
      if (selectedFilterCategoryType == OracleFilterCategoryType.Connection)
      {
        m_vAddCondition.Enabled = false;
        m_vRemoveCondition.Enabled = false;
        m_vAllConditionsRB.Enabled = false;
        m_vAnyConditionRB.Enabled = false;
        m_vDisableFilterCheckBox.Enabled = false;
        m_vWorkingCategoryFilter = m_vConnectionPersistentData.ConnectionData;
      }
      else
      {
        m_vAddCondition.Enabled = true;
        m_vAllConditionsRB.Enabled = true;
        m_vAnyConditionRB.Enabled = true;
        m_vDisableFilterCheckBox.Enabled = true;
        try
        {
          m_vWorkingCategoryFilter = m_vConnectionPersistentData.CategoryFiltersDictionary[selectedFilterCategoryType];
          if (m_vWorkingCategoryFilter == null)
          {
            m_vWorkingCategoryFilter = new OracleCategoryFilter(selectedFilterCategoryType);
            m_vConnectionPersistentData.CategoryFiltersDictionary[selectedFilterCategoryType] = m_vWorkingCategoryFilter;
          }
        }
        catch
        {
          m_vWorkingCategoryFilter = new OracleCategoryFilter(selectedFilterCategoryType);
          m_vConnectionPersistentData.CategoryFiltersDictionary[selectedFilterCategoryType] = m_vWorkingCategoryFilter;
        }
      }

      m_vCategoryFilterBindingSource.DataSource = m_vWorkingCategoryFilter;

      {
        // The "Name" property descriptor is preselected when the filter has one; otherwise the
        // combo keeps whatever the rebinding selected.
        foreach (PropertyDescriptor pd in m_vWorkingCategoryFilter.CategoryFilterPropertyDescriptors)
        {
          if (pd.Name == "Name")
          {
            m_vPropertyEditor.SelectedItem = pd;
            break;
          }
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

      // An empty condition list gets the default editors for the selected property; otherwise the
      // current condition is loaded and only non-Connection categories may remove it.
      if (m_vCategoryFilterConditionsCollectionBindingSource.Count == 0)
      {
        ProcessSelectionChangeCommittedProperty(m_vPropertyEditor, null);
        m_vUpdateCondition.Enabled = false;
        m_vRemoveCondition.Enabled = false;
      }
      else
      {
        UpdateConditionsEditors((OracleCategoryFilterCondition)m_vCategoryFilterConditionsCollectionBindingSource.Current);
        m_vUpdateCondition.Enabled = true;

        if (m_vWorkingCategoryFilter.CategoryType == OracleFilterCategoryType.Connection)
        {
          m_vRemoveCondition.Enabled = false;
        }
        else 
        {
          m_vRemoveCondition.Enabled = true;
        }
      }
      {
        // Widens the property drop-down to the widest display name plus 4 pixels, adding the
        // scrollbar width when the list overflows. For example, 12 items of height 15 give 180,
        // which exceeds a 106-pixel drop-down height, so the scrollbar width is added.
        string measurestring;
        Font itemFont = m_vPropertyEditor.Font;
        {
          int testwidth = 0;
          {
            int longestwidth = 0;
            {
              int i = 0;
              foreach (PropertyDescriptor pd in m_vWorkingCategoryFilter.CategoryFilterPropertyDescriptors)
              {
                measurestring = pd.DisplayName;
                testwidth = TextRenderer.MeasureText(measurestring, itemFont).Width;
                if (longestwidth < testwidth)
                {
                  longestwidth = testwidth;
                }
                ++i;
              }
              i *= m_vPropertyEditor.ItemHeight;
              if (i > m_vPropertyEditor.DropDownHeight)
              {
                m_vPropertyEditor.DropDownWidth = longestwidth + SystemInformation.VerticalScrollBarWidth + 4;
              }
              else
              {
                m_vPropertyEditor.DropDownWidth = longestwidth + 4;
              }
            }
          }
        }
      }
      return;
    }

    /// <summary>
    /// Each user-name edit recomputes the automatic connection name.
    /// </summary>
    private void ProcessUserNameTextBoxTextChanged(object sender, System.EventArgs e)
    {
      SetConnectionName();
      return;
    }

    /// <summary>
    /// Upper-cases the user name when the box loses focus unless it is wrapped in double quotes:
    /// scott becomes SCOTT while "Scott" is kept as typed; an empty name stays empty.
    /// </summary>
    private void ProcessUserNameTextBoxLostFocus(object sender, EventArgs e)
    {
      string userName = m_vConnectionProperties.UserID;
      int len = userName.Length;
      //
      // check if username is already in double quotes
      //
      if (!(len >= 2 && userName[0] == '"' && userName[len - 1] == '"'))
      {
        m_vConnectionProperties.UserID = userName.ToUpper();
      }
      return;
    }

    /// <summary>
    /// Writes the integrated-security choice to both the persistent data and the properties
    /// accessor. Switching it on disables the credential fields, remembers the typed values, sets
    /// the user name to "/" and clears the password; the role text is remembered but left as is.
    /// Switching it off restores all three values.
    /// </summary>
    private void ProcessNativeAuthRadioButtonCheckedChanged(object sender, System.EventArgs e)
    {
      bool nativeAuth = m_nativeAuthRadioButton.Checked;
      m_vConnectionPersistentData.ConnectionDataProperties.IntegratedSecurity = 
        m_vConnectionProperties.ConnectionPropertiesAccessor.IntegratedSecurity = nativeAuth;
      if (nativeAuth)
      {
        this.m_userNameTextBox.Enabled = false;
        this.m_passwordTextBox.Enabled = false;
        this.m_savePasswordCheckBox.Enabled = false;
        this.m_vPrevUserName = this.m_userNameTextBox.Text;
        this.m_userNameTextBox.Text = "/";
        this.m_vPrevPassword = this.m_passwordTextBox.Text;
        this.m_passwordTextBox.Text = "";
        this.m_vPrevRole = this.m_roleComboBox.Text;
      }
      else
      {
        this.m_userNameTextBox.Enabled = true;
        this.m_passwordTextBox.Enabled = true;
        this.m_savePasswordCheckBox.Enabled = true;
        this.m_userNameTextBox.Text = this.m_vPrevUserName;
        this.m_passwordTextBox.Text = this.m_vPrevPassword;
        this.m_roleComboBox.Text = this.m_vPrevRole;
      }
      return;
    }

    private void ProcessTnsAliasComboBoxTextChanged(object sender, System.EventArgs e)
    {
      SetConnectionName();
      return;
    }

    /// <summary>
    /// Keeps the Match-any radio opposite to Match-all, since only Match-all is bound to the
    /// filter's mode.
    /// </summary>
    private void ProcessMatchAllCheckedChanged(object sender, System.EventArgs e)
    {
      m_vAnyConditionRB.Checked = !m_vAllConditionsRB.Checked;
      return;
    }

    /// <summary>
    /// Builds an automatic name only for new connections whose name box the user has not modified.
    /// The user part is the typed name, or USERDOMAIN\USERNAME upper-cased under integrated
    /// security. The data source loses surrounding quotes and everything from its first dot. For
    /// example, user "scott" with alias "ORCL.WORLD" gives "scott.ORCL", and an alias of two quote
    /// marks becomes empty and yields "scott.(Local Database)".
    /// </summary>
    private void SetConnectionName()
    {
      if (!m_connectionNameTextBox.Modified && m_vNewConnection)
      {
        string connectionName = string.Empty;
        string dataSource = string.Empty;

        if (m_vConnectionPersistentData.ConnectionDataProperties.IntegratedSecurity)
        {
          connectionName = Environment.GetEnvironmentVariable("USERDOMAIN") + @"\" + Environment.UserName.ToUpper();
        }
        else
        {
          connectionName = m_userNameTextBox.Text;
        }
        connectionName = connectionName.Trim();

        dataSource = m_tnsAliasComboBox.Text;
        int dataSourceLen = dataSource.Length;
        if (dataSourceLen > 1 && dataSource[0] == '"' && dataSource[dataSourceLen - 1] == '"')
        {
          dataSource = dataSource.Substring(1, dataSourceLen - 2);
        }
        int iStrPos;
        if (dataSource.Length > 0)
        {
          iStrPos = dataSource.IndexOf('.');
          if (-1 != iStrPos)
          {
            dataSource = dataSource.Substring(0, iStrPos);
          }
        }
        else
        {
          dataSource = "(Local Database)";
        }
        dataSource = dataSource.Trim();
        
        string newConnectionName = connectionName + "." + dataSource;
        // Setting Text in code does not mark the box as modified, so automatic naming keeps
        // working until the user types a name.
        m_connectionNameTextBox.Text = newConnectionName;
        m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName = newConnectionName;
        OracleProviderConnectionUIControl.s_vLastConnectionName = newConnectionName;
      }
      return;
    }

    /// <summary>
    /// Has a side effect: when the properties changed it discards both cached schema lists so the
    /// next fetch queries the server again.
    /// </summary>
    private bool ConnectionSchemasNeedUpdating()
    {
      if (ConnectionPropertiesChanged)
      {
        m_vConnectionSelectedSchemas = null;
        m_vConnectionAvailableSchemas = null;
        return true;
      }
      else
      {
        return !m_vConnectionSchemasUpToDate;
      }
    }

    /// <summary>
    /// Fetches schemas, stores the selected list (empty on failure) and gives the data a copy of
    /// the global node visibility if it has none. Re-parsing the snapshot from the current
    /// properties makes ConnectionPropertiesChanged false until the next edit.
    /// </summary>
    private void RefreshConnectionPersistentData()
    {
      m_vConnectionSchemasUpToDate = GetAvailableAndSelectedSchemas();
      m_vConnectionPersistentData.ConnectionDataProperties.Schemas = ConnectionSelectedSchemas;

      if (m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections == null)
      {
        m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections = (OracleProviderConnectionNodesVisibility)OracleProviderConnectionNodesVisibility.ConnectionNodesVisibility.Clone();
      }

      m_vPrevConnectionProperties.ConnectionPropertiesAccessor.Parse(m_vConnectionProperties.ConnectionPropertiesAccessor.ToDisplayString());
    }

    /// <summary>
    /// Queries the server only when no schemas are selected yet and returns false after showing and
    /// logging a failure. A connection with a role, or an owner in either system-user list, gets
    /// every user schema available and selected; any other owner gets only its own schema selected.
    /// The debug environment is restored in every case.
    /// </summary>
    private bool GetAvailableAndSelectedSchemas()
    {
      try
      {
        if (m_vConnectionSelectedSchemas == null || m_vConnectionSelectedSchemas.Length == 0)
        {
          OracleProviderUtilities.VSGPkg.VSGDebugHost.SetOraDebugEnv(null);

          string connectionString;
					bool poolingSetting = m_vConnectionProperties.Pooling;
					if (poolingSetting)
					{
						m_vConnectionProperties.Pooling = false;
						connectionString = m_vConnectionProperties.ToString();
						m_vConnectionProperties.Pooling = true;
					}
					else
					{
						connectionString = m_vConnectionProperties.ToString();
					}
          OracleConnection meltalinConn = new OracleConnection(connectionString);
          meltalinConn.Open();

          OracleProviderUtilities.DisplayStatementTracing(
            m_vConnectionProperties.ConnectionPropertiesAccessor.ToDisplayString());

          Oracle.Management.Omo.Connection connection = new Oracle.Management.Omo.Connection(meltalinConn);
          connection.Initialize();

          
          bool isSelectedSchemasNeeded = false;
          string owner = connection.OwnerSchemaName;
          
          if (connection.Role != OmoConnectionRole.Undefined)
          {
            isSelectedSchemasNeeded = true;
          }
          else if ((Array.BinarySearch(OracleProviderConnectionSupport.s_vSystemUnquotedUserNames, owner, StringComparer.InvariantCultureIgnoreCase) >= 0) ||
              (Array.BinarySearch(OracleProviderConnectionSupport.s_vSystemQuotedUserNames, owner, StringComparer.InvariantCulture) >= 0))
          {
            isSelectedSchemasNeeded = true;
          }

          if (isSelectedSchemasNeeded == false)
          {
            m_vConnectionSelectedSchemas = new string[] {owner};
          }
          else
          {
            ArrayList userNames = connection.GetUserNames(true);
            userNames.Sort();
            m_vConnectionAvailableSchemas = (string[])userNames.ToArray(typeof(string));
            m_vConnectionSelectedSchemas = (string[])m_vConnectionAvailableSchemas.Clone();
          }
            
          connection.Close();
          connection = null;
        }
        return true;
      }
      catch (Exception exception) 
      {
        OracleProviderUtilities.VSGPkg.ShowMessageBox(
            OracleUILGlobal.UILContext.MessageBoxTitle,
            exception.Message,
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.Warning);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
            "OracleConnectionUIControl.GetSchemaListsFromNewConnection",
            "Exception when getting include and exclude schema lists",
            0,
            exception);
        return false;
      }
      finally
      {
        OracleProviderUtilities.VSGPkg.VSGDebugHost.RestoreOraDebugEnv();
      }
    }

    /// <summary>
    /// Removes every binding added by the two binding initializers so no control keeps writing into
    /// the data objects.
    /// </summary>
    private void ClearDataBindings()
    {
      m_connectionNameTextBox.DataBindings.Clear();
      m_userNameTextBox.DataBindings.Clear();
      m_passwordTextBox.DataBindings.Clear();
      m_savePasswordCheckBox.DataBindings.Clear();
      m_roleComboBox.DataBindings.Clear();
      m_tnsAliasComboBox.DataBindings.Clear();
      m_nativeAuthRadioButton.DataBindings.Clear();
      m_vDisableFilterCheckBox.DataBindings.Clear();
      m_vAllConditionsRB.DataBindings.Clear();
    }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container, which holds the binding sources and tooltip, only
			// on an explicit dispose, then lets the base class clean up.
			if( disposing )
        if (components != null)
			    components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_vConnectionPropertiesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.m_vConnectionDataPropertiesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.m_vTNSNamesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.m_vCategoryFilterBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.m_vCategoryFilterConditionsCollectionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.m_vCategoryFilterPropertiesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.m_vToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_vFiltersPage = new System.Windows.Forms.TabPage();
            this.m_vFilteredEntityLabel = new System.Windows.Forms.Label();
            this.m_vFilteredEntityCB = new System.Windows.Forms.ComboBox();
            this.m_vDisableFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.m_vAnyConditionRB = new System.Windows.Forms.RadioButton();
            this.m_vAllConditionsRB = new System.Windows.Forms.RadioButton();
            this.m_vConditionsListGroup = new System.Windows.Forms.GroupBox();
            this.m_vConditionValueLabel = new System.Windows.Forms.Label();
            this.m_vConditionConditionLabel = new System.Windows.Forms.Label();
            this.m_vConditionPropertyLabel = new System.Windows.Forms.Label();
            this.m_vRemoveCondition = new System.Windows.Forms.Button();
            this.m_vUpdateCondition = new System.Windows.Forms.Button();
            this.m_vAddCondition = new System.Windows.Forms.Button();
            this.m_vConditionsGridView = new System.Windows.Forms.DataGridView();
            this.propertyGridDisplayStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.conditionGridDisplayStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valueGridDisplayStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_vValueEditor = new Oracle.VsDevTools.DDEX2.OracleProviderValueEditor();
            this.m_vConditionEditor = new Oracle.VsDevTools.DDEX2.OracleProviderValueEditor();
            this.m_vPropertyEditor = new System.Windows.Forms.ComboBox();
            this.m_connectionDetailsTabPage = new System.Windows.Forms.TabPage();
            this.m_specifyConnDetailsLabel = new System.Windows.Forms.Label();
            this.m_dataSourceNameLabel = new System.Windows.Forms.Label();
            this.m_tnsAliasComboBox = new System.Windows.Forms.ComboBox();
            this.m_nativeAuthRadioButton = new System.Windows.Forms.RadioButton();
            this.m_passwordAuthRadioButton = new System.Windows.Forms.RadioButton();
            this.m_userNameLabel = new System.Windows.Forms.Label();
            this.m_userNameTextBox = new System.Windows.Forms.TextBox();
            this.m_passwordTextBox = new System.Windows.Forms.TextBox();
            this.m_connectionNameTextBox = new System.Windows.Forms.TextBox();
            this.m_passwordLabel = new System.Windows.Forms.Label();
            this.m_savePasswordCheckBox = new System.Windows.Forms.CheckBox();
            this.m_roleLabel = new System.Windows.Forms.Label();
            this.m_roleComboBox = new System.Windows.Forms.ComboBox();
            this.m_connectionNameLabel = new System.Windows.Forms.Label();
            this.m_tabControl = new System.Windows.Forms.TabControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_vConnectionPropertiesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_vConnectionDataPropertiesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_vTNSNamesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_vCategoryFilterBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_vCategoryFilterConditionsCollectionBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_vCategoryFilterPropertiesBindingSource)).BeginInit();
            this.m_vFiltersPage.SuspendLayout();
            this.m_vConditionsListGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_vConditionsGridView)).BeginInit();
            this.m_connectionDetailsTabPage.SuspendLayout();
            this.m_tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_vConnectionPropertiesBindingSource
            // 
            this.m_vConnectionPropertiesBindingSource.DataSource = typeof(Oracle.VsDevTools.DDEX2.OracleProviderConnectionProperties);
            // 
            // m_vConnectionDataPropertiesBindingSource
            // 
            this.m_vConnectionDataPropertiesBindingSource.DataSource = typeof(Oracle.VsDevTools.DDEX2.OracleConnectionDataProperties);
            // 
            // m_vCategoryFilterBindingSource
            // 
            this.m_vCategoryFilterBindingSource.DataSource = typeof(Oracle.VsDevTools.DDEX2.OracleCategoryFilter);
            // 
            // m_vCategoryFilterConditionsCollectionBindingSource
            // 
            this.m_vCategoryFilterConditionsCollectionBindingSource.DataMember = "FilterConditionsCollection";
            this.m_vCategoryFilterConditionsCollectionBindingSource.DataSource = this.m_vCategoryFilterBindingSource;
            this.m_vCategoryFilterConditionsCollectionBindingSource.PositionChanged += new System.EventHandler(this.ProcessSelectedConditionChanged);
            // 
            // m_vCategoryFilterPropertiesBindingSource
            // 
            this.m_vCategoryFilterPropertiesBindingSource.DataMember = "CategoryFilterPropertyDescriptors";
            this.m_vCategoryFilterPropertiesBindingSource.DataSource = this.m_vCategoryFilterBindingSource;
            // 
            // m_vFiltersPage
            // 
            this.m_vFiltersPage.Controls.Add(this.m_vFilteredEntityLabel);
            this.m_vFiltersPage.Controls.Add(this.m_vFilteredEntityCB);
            this.m_vFiltersPage.Controls.Add(this.m_vDisableFilterCheckBox);
            this.m_vFiltersPage.Controls.Add(this.m_vAnyConditionRB);
            this.m_vFiltersPage.Controls.Add(this.m_vAllConditionsRB);
            this.m_vFiltersPage.Controls.Add(this.m_vConditionsListGroup);
            this.m_vFiltersPage.Location = new System.Drawing.Point(4, 22);
            this.m_vFiltersPage.Name = "m_vFiltersPage";
            this.m_vFiltersPage.Padding = new System.Windows.Forms.Padding(3);
            this.m_vFiltersPage.Size = new System.Drawing.Size(427, 362);
            this.m_vFiltersPage.TabIndex = 2;
            this.m_vFiltersPage.Text = "Filters";
            this.m_vFiltersPage.UseVisualStyleBackColor = true;
            // 
            // m_vFilteredEntityLabel
            // 
            this.m_vFilteredEntityLabel.AutoSize = true;
            this.m_vFilteredEntityLabel.Location = new System.Drawing.Point(17, 14);
            this.m_vFilteredEntityLabel.Name = "m_vFilteredEntityLabel";
            this.m_vFilteredEntityLabel.Size = new System.Drawing.Size(92, 13);
            this.m_vFilteredEntityLabel.TabIndex = 0;
            this.m_vFilteredEntityLabel.Text = "S&elect a collection";
            // 
            // m_vFilteredEntityCB
            // 
            this.m_vFilteredEntityCB.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_vFilteredEntityCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_vFilteredEntityCB.FormattingEnabled = true;
            this.m_vFilteredEntityCB.Location = new System.Drawing.Point(149, 11);
            this.m_vFilteredEntityCB.Name = "m_vFilteredEntityCB";
            this.m_vFilteredEntityCB.Size = new System.Drawing.Size(141, 22);
            this.m_vFilteredEntityCB.TabIndex = 1;
            this.m_vFilteredEntityCB.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ProcessDrawItemEntityToFilter);
            this.m_vFilteredEntityCB.SelectionChangeCommitted += new System.EventHandler(this.ProcessSelectionChangeCommittedEntityToFilter);
            // 
            // m_vDisableFilterCheckBox
            // 
            this.m_vDisableFilterCheckBox.AutoSize = true;
            this.m_vDisableFilterCheckBox.Location = new System.Drawing.Point(17, 45);
            this.m_vDisableFilterCheckBox.Name = "m_vDisableFilterCheckBox";
            this.m_vDisableFilterCheckBox.Size = new System.Drawing.Size(87, 17);
            this.m_vDisableFilterCheckBox.TabIndex = 2;
            this.m_vDisableFilterCheckBox.Text = "&Disable Filter";
            this.m_vDisableFilterCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_vAnyConditionRB
            // 
            this.m_vAnyConditionRB.AutoSize = true;
            this.m_vAnyConditionRB.Location = new System.Drawing.Point(206, 69);
            this.m_vAnyConditionRB.Name = "m_vAnyConditionRB";
            this.m_vAnyConditionRB.Size = new System.Drawing.Size(75, 17);
            this.m_vAnyConditionRB.TabIndex = 4;
            this.m_vAnyConditionRB.TabStop = true;
            this.m_vAnyConditionRB.Text = "Match a&ny";
            this.m_vAnyConditionRB.UseVisualStyleBackColor = true;
            // 
            // m_vAllConditionsRB
            // 
            this.m_vAllConditionsRB.AutoSize = true;
            this.m_vAllConditionsRB.Checked = true;
            this.m_vAllConditionsRB.Location = new System.Drawing.Point(17, 68);
            this.m_vAllConditionsRB.Name = "m_vAllConditionsRB";
            this.m_vAllConditionsRB.Size = new System.Drawing.Size(67, 17);
            this.m_vAllConditionsRB.TabIndex = 3;
            this.m_vAllConditionsRB.TabStop = true;
            this.m_vAllConditionsRB.Text = "Match a&ll";
            this.m_vAllConditionsRB.UseVisualStyleBackColor = true;
            this.m_vAllConditionsRB.CheckedChanged += new System.EventHandler(this.ProcessMatchAllCheckedChanged);
            // 
            // m_vConditionsListGroup
            // 
            this.m_vConditionsListGroup.Controls.Add(this.m_vConditionValueLabel);
            this.m_vConditionsListGroup.Controls.Add(this.m_vConditionConditionLabel);
            this.m_vConditionsListGroup.Controls.Add(this.m_vConditionPropertyLabel);
            this.m_vConditionsListGroup.Controls.Add(this.m_vRemoveCondition);
            this.m_vConditionsListGroup.Controls.Add(this.m_vUpdateCondition);
            this.m_vConditionsListGroup.Controls.Add(this.m_vAddCondition);
            this.m_vConditionsListGroup.Controls.Add(this.m_vConditionsGridView);
            this.m_vConditionsListGroup.Controls.Add(this.m_vValueEditor);
            this.m_vConditionsListGroup.Controls.Add(this.m_vConditionEditor);
            this.m_vConditionsListGroup.Controls.Add(this.m_vPropertyEditor);
            this.m_vConditionsListGroup.Location = new System.Drawing.Point(7, 92);
            this.m_vConditionsListGroup.Name = "m_vConditionsListGroup";
            this.m_vConditionsListGroup.Size = new System.Drawing.Size(411, 262);
            this.m_vConditionsListGroup.TabIndex = 5;
            this.m_vConditionsListGroup.TabStop = false;
            this.m_vConditionsListGroup.Text = "Find items in the collection matching these criteria";
            // 
            // m_vConditionValueLabel
            // 
            this.m_vConditionValueLabel.AutoSize = true;
            this.m_vConditionValueLabel.Location = new System.Drawing.Point(244, 17);
            this.m_vConditionValueLabel.Name = "m_vConditionValueLabel";
            this.m_vConditionValueLabel.Size = new System.Drawing.Size(37, 13);
            this.m_vConditionValueLabel.TabIndex = 4;
            this.m_vConditionValueLabel.Text = "&Value:";
            // 
            // m_vConditionConditionLabel
            // 
            this.m_vConditionConditionLabel.AutoSize = true;
            this.m_vConditionConditionLabel.Location = new System.Drawing.Point(125, 17);
            this.m_vConditionConditionLabel.Name = "m_vConditionConditionLabel";
            this.m_vConditionConditionLabel.Size = new System.Drawing.Size(56, 13);
            this.m_vConditionConditionLabel.TabIndex = 2;
            this.m_vConditionConditionLabel.Text = "Cond&ition:";
            // 
            // m_vConditionPropertyLabel
            // 
            this.m_vConditionPropertyLabel.AutoSize = true;
            this.m_vConditionPropertyLabel.Location = new System.Drawing.Point(5, 17);
            this.m_vConditionPropertyLabel.Name = "m_vConditionPropertyLabel";
            this.m_vConditionPropertyLabel.Size = new System.Drawing.Size(53, 13);
            this.m_vConditionPropertyLabel.TabIndex = 0;
            this.m_vConditionPropertyLabel.Text = "&Property:";
            // 
            // m_vRemoveCondition
            // 
            this.m_vRemoveCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_vRemoveCondition.Location = new System.Drawing.Point(208, 233);
            this.m_vRemoveCondition.Name = "m_vRemoveCondition";
            this.m_vRemoveCondition.Size = new System.Drawing.Size(75, 23);
            this.m_vRemoveCondition.TabIndex = 9;
            this.m_vRemoveCondition.Text = "&Remove";
            this.m_vRemoveCondition.UseVisualStyleBackColor = true;
            this.m_vRemoveCondition.Click += new System.EventHandler(this.ProcessRemoveCondition);
            // 
            // m_vUpdateCondition
            // 
            this.m_vUpdateCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_vUpdateCondition.Location = new System.Drawing.Point(111, 233);
            this.m_vUpdateCondition.Name = "m_vUpdateCondition";
            this.m_vUpdateCondition.Size = new System.Drawing.Size(75, 23);
            this.m_vUpdateCondition.TabIndex = 8;
            this.m_vUpdateCondition.Text = "&Update";
            this.m_vUpdateCondition.UseVisualStyleBackColor = true;
            this.m_vUpdateCondition.Click += new System.EventHandler(this.ProcessUpdateCondition);
            // 
            // m_vAddCondition
            // 
            this.m_vAddCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_vAddCondition.Location = new System.Drawing.Point(10, 233);
            this.m_vAddCondition.Name = "m_vAddCondition";
            this.m_vAddCondition.Size = new System.Drawing.Size(75, 23);
            this.m_vAddCondition.TabIndex = 7;
            this.m_vAddCondition.Text = "&Add";
            this.m_vAddCondition.UseVisualStyleBackColor = true;
            this.m_vAddCondition.Click += new System.EventHandler(this.ProcessAddCondition);
            // 
            // m_vConditionsGridView
            // 
            this.m_vConditionsGridView.AllowUserToAddRows = false;
            this.m_vConditionsGridView.AllowUserToDeleteRows = false;
            this.m_vConditionsGridView.AllowUserToResizeRows = false;
            this.m_vConditionsGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_vConditionsGridView.CausesValidation = false;
            this.m_vConditionsGridView.ColumnHeadersHeight = 25;
            this.m_vConditionsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_vConditionsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.propertyGridDisplayStringDataGridViewTextBoxColumn,
            this.conditionGridDisplayStringDataGridViewTextBoxColumn,
            this.valueGridDisplayStringDataGridViewTextBoxColumn});
            this.m_vConditionsGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.m_vConditionsGridView.EnableHeadersVisualStyles = false;
            this.m_vConditionsGridView.Location = new System.Drawing.Point(8, 71);
            this.m_vConditionsGridView.MultiSelect = false;
            this.m_vConditionsGridView.Name = "m_vConditionsGridView";
            this.m_vConditionsGridView.ReadOnly = true;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_vConditionsGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_vConditionsGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToFirstHeader;
            this.m_vConditionsGridView.RowTemplate.ReadOnly = true;
            this.m_vConditionsGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_vConditionsGridView.Size = new System.Drawing.Size(396, 152);
            this.m_vConditionsGridView.TabIndex = 6;
            // 
            // propertyGridDisplayStringDataGridViewTextBoxColumn
            // 
            this.propertyGridDisplayStringDataGridViewTextBoxColumn.DataPropertyName = "PropertyGridDisplayString";
            this.propertyGridDisplayStringDataGridViewTextBoxColumn.HeaderText = "Property";
            this.propertyGridDisplayStringDataGridViewTextBoxColumn.Name = "propertyGridDisplayStringDataGridViewTextBoxColumn";
            this.propertyGridDisplayStringDataGridViewTextBoxColumn.ReadOnly = true;
            this.propertyGridDisplayStringDataGridViewTextBoxColumn.Width = 150;
            // 
            // conditionGridDisplayStringDataGridViewTextBoxColumn
            // 
            this.conditionGridDisplayStringDataGridViewTextBoxColumn.DataPropertyName = "ConditionGridDisplayString";
            this.conditionGridDisplayStringDataGridViewTextBoxColumn.HeaderText = "Condition";
            this.conditionGridDisplayStringDataGridViewTextBoxColumn.Name = "conditionGridDisplayStringDataGridViewTextBoxColumn";
            this.conditionGridDisplayStringDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // valueGridDisplayStringDataGridViewTextBoxColumn
            // 
            this.valueGridDisplayStringDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.valueGridDisplayStringDataGridViewTextBoxColumn.DataPropertyName = "ValueGridDisplayString";
            this.valueGridDisplayStringDataGridViewTextBoxColumn.HeaderText = "Value";
            this.valueGridDisplayStringDataGridViewTextBoxColumn.Name = "valueGridDisplayStringDataGridViewTextBoxColumn";
            this.valueGridDisplayStringDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // m_vValueEditor
            // 
            this.m_vValueEditor.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.m_vValueEditor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_vValueEditor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_vValueEditor.Location = new System.Drawing.Point(247, 36);
            this.m_vValueEditor.Name = "m_vValueEditor";
            this.m_vValueEditor.Size = new System.Drawing.Size(156, 21);
            this.m_vValueEditor.TabIndex = 5;
            // 
            // m_vConditionEditor
            // 
            this.m_vConditionEditor.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.m_vConditionEditor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_vConditionEditor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_vConditionEditor.Location = new System.Drawing.Point(127, 36);
            this.m_vConditionEditor.Name = "m_vConditionEditor";
            this.m_vConditionEditor.Size = new System.Drawing.Size(114, 21);
            this.m_vConditionEditor.TabIndex = 3;
            // 
            // m_vPropertyEditor
            // 
            this.m_vPropertyEditor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_vPropertyEditor.DropDownWidth = 152;
            this.m_vPropertyEditor.FormattingEnabled = true;
            this.m_vPropertyEditor.Location = new System.Drawing.Point(7, 36);
            this.m_vPropertyEditor.Name = "m_vPropertyEditor";
            this.m_vPropertyEditor.Size = new System.Drawing.Size(114, 21);
            this.m_vPropertyEditor.TabIndex = 1;
            this.m_vPropertyEditor.SelectionChangeCommitted += new System.EventHandler(this.ProcessSelectionChangeCommittedProperty);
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
            this.m_connectionDetailsTabPage.Controls.Add(this.m_passwordTextBox);
            this.m_connectionDetailsTabPage.Controls.Add(this.m_connectionNameTextBox);
            this.m_connectionDetailsTabPage.Controls.Add(this.m_passwordLabel);
            this.m_connectionDetailsTabPage.Controls.Add(this.m_savePasswordCheckBox);
            this.m_connectionDetailsTabPage.Controls.Add(this.m_roleLabel);
            this.m_connectionDetailsTabPage.Controls.Add(this.m_roleComboBox);
            this.m_connectionDetailsTabPage.Controls.Add(this.m_connectionNameLabel);
            this.m_connectionDetailsTabPage.Location = new System.Drawing.Point(4, 22);
            this.m_connectionDetailsTabPage.Name = "m_connectionDetailsTabPage";
            this.m_connectionDetailsTabPage.Size = new System.Drawing.Size(427, 362);
            this.m_connectionDetailsTabPage.TabIndex = 0;
            this.m_connectionDetailsTabPage.Text = "Connection Details";
            this.m_connectionDetailsTabPage.Validated += new System.EventHandler(this.ProcessConnectionDetailsPageValidated);
            // 
            // m_specifyConnDetailsLabel
            // 
            this.m_specifyConnDetailsLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_specifyConnDetailsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_specifyConnDetailsLabel.Location = new System.Drawing.Point(9, 9);
            this.m_specifyConnDetailsLabel.Name = "m_specifyConnDetailsLabel";
            this.m_specifyConnDetailsLabel.Size = new System.Drawing.Size(322, 23);
            this.m_specifyConnDetailsLabel.TabIndex = 0;
            this.m_specifyConnDetailsLabel.Text = "Specify the following details to add a new connection.";
            this.m_specifyConnDetailsLabel.UseMnemonic = false;
            // 
            // m_dataSourceNameLabel
            // 
            this.m_dataSourceNameLabel.AutoSize = true;
            this.m_dataSourceNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_dataSourceNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dataSourceNameLabel.Location = new System.Drawing.Point(9, 51);
            this.m_dataSourceNameLabel.Name = "m_dataSourceNameLabel";
            this.m_dataSourceNameLabel.Size = new System.Drawing.Size(98, 13);
            this.m_dataSourceNameLabel.TabIndex = 5;
            this.m_dataSourceNameLabel.Text = "&Data source name:";
            this.m_dataSourceNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_tnsAliasComboBox
            // 
            this.m_tnsAliasComboBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_tnsAliasComboBox.ItemHeight = 13;
            this.m_tnsAliasComboBox.Location = new System.Drawing.Point(165, 47);
            this.m_tnsAliasComboBox.Name = "m_tnsAliasComboBox";
            this.m_tnsAliasComboBox.Size = new System.Drawing.Size(159, 21);
            this.m_tnsAliasComboBox.Sorted = true;
            this.m_tnsAliasComboBox.TabIndex = 10;
            this.m_tnsAliasComboBox.TextChanged += new System.EventHandler(this.ProcessTnsAliasComboBoxTextChanged);
            // 
            // m_nativeAuthRadioButton
            // 
            this.m_nativeAuthRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_nativeAuthRadioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_nativeAuthRadioButton.Location = new System.Drawing.Point(9, 83);
            this.m_nativeAuthRadioButton.Name = "m_nativeAuthRadioButton";
            this.m_nativeAuthRadioButton.Size = new System.Drawing.Size(279, 21);
            this.m_nativeAuthRadioButton.TabIndex = 15;
            this.m_nativeAuthRadioButton.Text = "Use &Windows integrated authentication";
            this.m_nativeAuthRadioButton.CheckedChanged += new System.EventHandler(this.ProcessNativeAuthRadioButtonCheckedChanged);
            // 
            // m_passwordAuthRadioButton
            // 
            this.m_passwordAuthRadioButton.Checked = true;
            this.m_passwordAuthRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_passwordAuthRadioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_passwordAuthRadioButton.Location = new System.Drawing.Point(9, 123);
            this.m_passwordAuthRadioButton.Name = "m_passwordAuthRadioButton";
            this.m_passwordAuthRadioButton.Size = new System.Drawing.Size(279, 21);
            this.m_passwordAuthRadioButton.TabIndex = 20;
            this.m_passwordAuthRadioButton.TabStop = true;
            this.m_passwordAuthRadioButton.Text = "Use &Oracle server authentication:";
            // 
            // m_userNameLabel
            // 
            this.m_userNameLabel.AutoSize = true;
            this.m_userNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_userNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_userNameLabel.Location = new System.Drawing.Point(24, 163);
            this.m_userNameLabel.Name = "m_userNameLabel";
            this.m_userNameLabel.Size = new System.Drawing.Size(62, 13);
            this.m_userNameLabel.TabIndex = 25;
            this.m_userNameLabel.Text = "&User name:";
            this.m_userNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_userNameTextBox
            // 
            this.m_userNameTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_userNameTextBox.Location = new System.Drawing.Point(165, 159);
            this.m_userNameTextBox.Name = "m_userNameTextBox";
            this.m_userNameTextBox.Size = new System.Drawing.Size(159, 21);
            this.m_userNameTextBox.TabIndex = 30;
            this.m_userNameTextBox.TextChanged += new System.EventHandler(this.ProcessUserNameTextBoxTextChanged);
            this.m_userNameTextBox.LostFocus += new System.EventHandler(this.ProcessUserNameTextBoxLostFocus);
            // 
            // m_passwordTextBox
            // 
            this.m_passwordTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_passwordTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_passwordTextBox.Location = new System.Drawing.Point(165, 191);
            this.m_passwordTextBox.Name = "m_passwordTextBox";
            this.m_passwordTextBox.PasswordChar = '*';
            this.m_passwordTextBox.Size = new System.Drawing.Size(159, 21);
            this.m_passwordTextBox.TabIndex = 40;
            // 
            // m_connectionNameTextBox
            // 
            this.m_connectionNameTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_connectionNameTextBox.Location = new System.Drawing.Point(165, 295);
            this.m_connectionNameTextBox.Name = "m_connectionNameTextBox";
            this.m_connectionNameTextBox.Size = new System.Drawing.Size(159, 21);
            this.m_connectionNameTextBox.TabIndex = 65;
            // 
            // m_passwordLabel
            // 
            this.m_passwordLabel.AutoSize = true;
            this.m_passwordLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_passwordLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_passwordLabel.Location = new System.Drawing.Point(24, 195);
            this.m_passwordLabel.Name = "m_passwordLabel";
            this.m_passwordLabel.Size = new System.Drawing.Size(57, 13);
            this.m_passwordLabel.TabIndex = 35;
            this.m_passwordLabel.Text = "&Password:";
            this.m_passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_savePasswordCheckBox
            // 
            this.m_savePasswordCheckBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_savePasswordCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_savePasswordCheckBox.Location = new System.Drawing.Point(25, 227);
            this.m_savePasswordCheckBox.Name = "m_savePasswordCheckBox";
            this.m_savePasswordCheckBox.Size = new System.Drawing.Size(263, 21);
            this.m_savePasswordCheckBox.TabIndex = 45;
            this.m_savePasswordCheckBox.Text = "&Save password";
            // 
            // m_roleLabel
            // 
            this.m_roleLabel.AutoSize = true;
            this.m_roleLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_roleLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_roleLabel.Location = new System.Drawing.Point(9, 267);
            this.m_roleLabel.Name = "m_roleLabel";
            this.m_roleLabel.Size = new System.Drawing.Size(32, 13);
            this.m_roleLabel.TabIndex = 50;
            this.m_roleLabel.Text = "&Role:";
            this.m_roleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_roleComboBox
            // 
            this.m_roleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_roleComboBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_roleComboBox.ItemHeight = 13;
            this.m_roleComboBox.Items.AddRange(new object[] {
            "Default",
            "SYSDBA"});
            this.m_roleComboBox.Location = new System.Drawing.Point(165, 263);
            this.m_roleComboBox.Name = "m_roleComboBox";
            this.m_roleComboBox.Size = new System.Drawing.Size(104, 21);
            this.m_roleComboBox.TabIndex = 55;
            // 
            // m_connectionNameLabel
            // 
            this.m_connectionNameLabel.AutoSize = true;
            this.m_connectionNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_connectionNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_connectionNameLabel.Location = new System.Drawing.Point(9, 299);
            this.m_connectionNameLabel.Name = "m_connectionNameLabel";
            this.m_connectionNameLabel.Size = new System.Drawing.Size(94, 13);
            this.m_connectionNameLabel.TabIndex = 60;
            this.m_connectionNameLabel.Text = "&Connection name:";
            this.m_connectionNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_tabControl
            // 
            this.m_tabControl.Controls.Add(this.m_connectionDetailsTabPage);
            this.m_tabControl.Controls.Add(this.m_vFiltersPage);
            this.m_tabControl.Location = new System.Drawing.Point(3, 3);
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            this.m_tabControl.Size = new System.Drawing.Size(435, 388);
            this.m_tabControl.TabIndex = 0;
            this.m_tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.ProcessSelectingTabPage);
            this.m_tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.ProcessSelectedFiltersPage);
            // 
            // OracleProviderConnectionUIControl
            // 
            this.Controls.Add(this.m_tabControl);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "OracleProviderConnectionUIControl";
            this.Size = new System.Drawing.Size(447, 404);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProcessHelpRequested);
            this.ParentChanged += new System.EventHandler(this.ProcessParentChanged);
            ((System.ComponentModel.ISupportInitialize)(this.m_vConnectionPropertiesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_vConnectionDataPropertiesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_vTNSNamesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_vCategoryFilterBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_vCategoryFilterConditionsCollectionBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_vCategoryFilterPropertiesBindingSource)).EndInit();
            this.m_vFiltersPage.ResumeLayout(false);
            this.m_vFiltersPage.PerformLayout();
            this.m_vConditionsListGroup.ResumeLayout(false);
            this.m_vConditionsListGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_vConditionsGridView)).EndInit();
            this.m_connectionDetailsTabPage.ResumeLayout(false);
            this.m_connectionDetailsTabPage.PerformLayout();
            this.m_tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

    }
		#endregion

    /// <summary>
    /// Settings the host sets before showing the dialog. They start as no Filters tab, the
    /// Undefined category and the "Objects" hierarchy view.
    /// </summary>
    internal class OracleConnectionUIControlInputState
    {
      bool m_vStartWithApplyFiltersTab;

      public bool StartWithApplyFiltersTab
      {
        get { return m_vStartWithApplyFiltersTab; }
        set { m_vStartWithApplyFiltersTab = value; }
      }

      public OracleFilterCategoryType SelectedFilterEntity
      {
        get { return m_vSelectedFilterEntity; }
        set { m_vSelectedFilterEntity = value; }
      }

      public string SelectedHierarchyView
      {
        get { return m_vSelectedHierarchyView; }
        set { m_vSelectedHierarchyView = value; }
      }

      OracleFilterCategoryType m_vSelectedFilterEntity = OracleFilterCategoryType.Undefined;
      string m_vSelectedHierarchyView = "Objects";      
    }
	}
}
