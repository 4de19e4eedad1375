/*
 * Builds the Oracle connection page of the data connection dialog, with two tabs: connection
 * details bound to the connection properties, and filters that edit a cloned persistent-data
 * record holding schema lists and per-category filter conditions. On its first call LoadProperties
 * snapshots the initial properties, clones the stored record, fills the TNS list and binds the
 * controls; later calls only rebind and may refresh the Filters tab. Entering the Filters tab
 * requires complete connection details and a passing test, and schemas are fetched over a live
 * connection when the snapshot shows the properties changed. On OK, the accept-button handler
 * validates and tests the connection, then the FormClosed handler writes the working record into
 * the shared dictionary, invalidates explorer data where needed and schedules a save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using static Oracle.Management.Omo.DbProvider;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.VSHelp;

using Omo = Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// This UI Control class handles Tools/Options GUI like the add new connection UI and the connection selection page filters.
    /// </summary>
    internal class OracleConnectionUIControl : DataConnectionUIControl
    {
        /// <summary>
        /// This class acts as the area for passing input (specifying the filter entity type and the hierarchy to active)
        /// from other modules prior to displaying the UI filters tab
        /// </summary>
        internal class OracleConnectionUIControlInputState
        {
            /// <summary>
            /// Whether the user's view of the Oracle UI Control should start with the Apply Filters tab.  The default
            /// is starting with the Connection Details tab
            /// </summary>
            private bool  m_vStartWithApplyFiltersTab;

            /// <summary>
            /// Property to get the value of whether the user's view of the Oracle UI Control should start with the Apply
            /// Filters tab
            /// </summary>
            public bool StartWithApplyFiltersTab
            {
                get
                {
                    return m_vStartWithApplyFiltersTab;
                }

                set
                {
                    // LoadProperties reads this only on its first call and sets it back to false
                    // after switching tabs, so it is a one-shot request that a caller must set
                    // again before each dialog that should open on the Filters tab.
                    m_vStartWithApplyFiltersTab = value;
                }
            }

            /// <summary>
            /// If an entity type to change the filter for is specified, the value is used to initialize the Filters tab
            /// </summary>
            private OracleFilterCategoryType m_vSelectedFilterEntity = OracleFilterCategoryType.Undefined;

            /// <summary>
            /// Property to get the value indicating the selected filter entity type prior to bringing up the Filters tab
            /// </summary>
            public OracleFilterCategoryType SelectedFilterEntity
            {
                get
                {
                    return m_vSelectedFilterEntity;
                }

                set
                {
                    // InitializeFiltersPage selects this entity in the collection combo box and
                    // then resets it to Connection, so a value set here affects only the next time
                    // the Filters tab is initialized.
                    m_vSelectedFilterEntity = value;
                }
            }

            /// <summary>
            /// Value indicating which hierarchy should be active when bringing up the Apply Filters tab
            /// </summary>
            private string m_vSelectedHierarchyView = "Objects";

            /// <summary>
            /// Property to get the value of the hierarchy view name for the hierarchy which should be active when the
            /// Filters tab is displayed
            /// </summary>
            public string SelectedHierarchyView
            {
                get
                {
                    return m_vSelectedHierarchyView;
                }

                set
                {
                    m_vSelectedHierarchyView = value;
                }
            }
        }

        /// <summary>
        /// Static state of the control's input (like specifying which hierarchy view or filter entity type should
        /// be active when the filter UI is displayed)
        /// </summary>
        private static OracleConnectionUIControlInputState s_vControlInputState = new OracleConnectionUIControlInputState();

        /// <summary>
        /// Static property returning the static state of the control's input used to indicate which hierarchy object
        /// or filter condition is the start of the input for the GUI
        /// </summary>
        public static OracleConnectionUIControlInputState ControlInputState
        {
            get
            {
                // The instance is static, so every control in the process reads and changes the
                // same input state; callers set it before the control loads.
                return s_vControlInputState;
            }
        }

        /// <summary>
        /// Static value retaining the last input connection name for support of the simple GUI connection dialog
        /// </summary>
        private static string s_vLastConnectionName = string.Empty;

        /// <summary>
        /// Static value for the last input connection name
        /// </summary>
        public static string LastConnectionName
        {
            get
            {
                return s_vLastConnectionName;
            }

            set
            {
                // Written by SetConnectionName, ProcessConnectionDetailsPageValidated and the
                // first LoadProperties of an existing connection, so it holds whichever name any
                // instance produced most recently.
                s_vLastConnectionName = value;
            }
        }

        /// <summary>
        /// An array returned with the possible schema values for this connection if the test for the connection is
        /// successful.  If the test failed, the value is null
        /// </summary>
        private string[] m_vConnectionAvailableSchemas = null;

        /// <summary>
        /// An array returned with the schemas value for this connection if the test for the connection is
        /// successful.  If the test failed, the value is null
        /// </summary>
        private string[] m_vConnectionSelectedSchemas = null;

        /// <summary>
        /// If the provider has a child UI, then it needs to update the data binding when the UI becomes active
        /// and accept the input otherwise when the data is saved into the connection property, certain edits will
        /// be undone.  This member remembers the active parent form, so this class knows when the UI parent is
        /// active which means controls are being updated
        /// </summary>
        private Form m_vLastParentForm = null;

        /// <summary>
        /// Current properties of this connection
        /// </summary>
        private OracleConnectionProperties m_vConnectionProperties;

        /// <summary>
        /// Previous properties of this connection
        /// </summary>
        private OracleConnectionProperties m_vPrevConnectionProperties = null;

        /// <summary>
        /// The initial connection string prior to the user's edits.  This may be empty for a new connection
        /// entry
        /// </summary>
        private string m_vInitialConnectionString = null;

        /// <summary>
        /// This flag indicates that this object has initialized the property UI, on subsequent structure
        /// may change for the connection (like changing the TNS alias)
        /// </summary>
        private bool m_vPropertiesLoaded = false;

        /// <summary>
        /// Flag indicating new connections for simplified address connections
        /// </summary>
        private bool m_vNewConnection = false;

        /// <summary>
        /// Flag indicating whether the connection schema list needs to be updated when navigating to the filters tab.
        /// This is set if the connection properties have changed so that the available schema list needs to be
        /// reacquired and returns true, or if the available schemas has not been acquired yet for this connection, too.
        /// It can be set to false by code in the retrieval of the schemas element when the available schemas list has
        /// been updated
        /// </summary>
        private bool m_vConnectionSchemasUpToDate = false;

        /// <summary>
        /// Working copy of the connection persistent data which is committed to the collection when the data dialog OK
        /// button is selected
        /// </summary>
        private OracleConnectionPersistentData  m_vConnectionPersistentData;

        /// <summary>
        /// The category filter currently edited in the Filters tab
        /// </summary>
        private OracleCategoryFilter  m_vWorkingCategoryFilter;

        /// <summary>
        /// The property last selected in the condition property editor
        /// </summary>
        private PropertyDescriptor  m_vLastSelectedFilterProperty;

        /// <summary>
        /// This property returns true if the current and previous connection data properties are different
        /// </summary>
        /// <returns>true if new and old connection properties are not equivalent</returns>
        private bool  ConnectionPropertiesChanged
        {
            get
            {
                // Compares the live properties with the snapshot taken on the first LoadProperties
                // and re-parsed by RefreshConnectionPersistentData, so it reports edits made since
                // the last schema refresh. The snapshot is null until the first LoadProperties has
                // run, so this is only meaningful after that call.
                return !m_vConnectionProperties.EquivalentTo((DataConnectionProperties)m_vPrevConnectionProperties);
            }
        }

        /// <summary>
        /// This property returns the array containing the available schemas.  A connection needs to be made to get the
        /// schemas
        /// </summary>
        /// <returns>(array containing schemas)</returns>
        private string[]  ConnectionAvailableSchemas
        {
            get
            {
                try
                {
                    // The array is fetched lazily and reused; ConnectionSchemasNeedUpdating clears
                    // it when the connection properties change. A failed fetch leaves it null, so
                    // the next access tries again.
                    if (m_vConnectionAvailableSchemas == null)
                    {
                        OracleUILGlobal.SetOraDebugEnv(null);

                        OracleConnectionProperties  vConnectionProperties = ConnectionProperties as OracleConnectionProperties;

                        // The provider connection is built from the internal full string of the
                        // current dialog properties, so the query uses the user's current edits,
                        // including the password, rather than any saved form of the connection.
                        System.Data.Common.DbConnection	netConnection = OracleDataAccessDbProvider.CreateDbProviderConnection(vConnectionProperties.ToInternalFullString());

                        netConnection.Open();

                        OracleProviderUtilities.DisplayStatementTracing(vConnectionProperties.ConnectionName);

                        Omo.Connection  omoConnection = new Omo.Connection((Oracle.DataAccess.Client.OracleConnection)netConnection);

                        omoConnection.Initialize();

                        // The user names reported through the wrapper become the schemas the user
                        // may pick from; sorting gives the set picker an alphabetical list.
                        ArrayList  vUserNamesAL = omoConnection.GetUserNames(true);

                        omoConnection.Close();

                        omoConnection = null;

                        vUserNamesAL.Sort();

                        m_vConnectionAvailableSchemas = (string [])vUserNamesAL.ToArray(typeof(string));
                    }
                }
                catch (System.Exception vNetException)
                {
                    // Failures are shown to the user and logged rather than rethrown, and the
                    // property then returns null because the field was never assigned.
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, vNetException.Message, 0,
                                                                  OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.get_ConnectionAvailableSchemas", "Exception when getting the available schema list", 0, vNetException);
                }

                return m_vConnectionAvailableSchemas;
            }
        }

        /// <summary>
        /// This property returns the array containing the selected schemas.  A connection needs to be made to get the
        /// available schemas
        /// </summary>
        /// <returns>(array containing schemas)</returns>
        private string[]  ConnectionSelectedSchemas
        {
            get
            {
                if (m_vConnectionSelectedSchemas == null)
                {
                    // Callers always get an array: while nothing has been fetched an empty shared
                    // array is returned, so RefreshConnectionPersistentData stores an empty schema
                    // list rather than null.
                    return OracleConnectionSupport.s_cEmptyStringArray;
                }

                return m_vConnectionSelectedSchemas;
            }
        }

        /// <summary>
        /// This member retains the user name for native authentication prior to setting/unsetting connection string
        /// information
        /// </summary>
        private string  m_vPrevUserName = string.Empty;

        /// <summary>
        /// This member retains the password for native authentication prior to setting/unsetting connection string
        /// information
        /// </summary>
        private string  m_vPrevPassword = string.Empty;

        /// <summary>
        /// This method retains the role for native authentication prior to setting/unsetting connection string
        /// information
        /// </summary>
        private string  m_vPrevRole = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleConnectionUIControl()
        {
            // Designer setup must come first because InitializeFromResourceFile writes captions to
            // the controls it creates.
            InitializeComponent();

            InitializeFromResourceFile();

            // Called before any LoadProperties looks up this connection's record in the same
            // shared provider data.
            OracleProviderPersistentData.ProviderConnectionPersistentData.SynchronizeData();
        }

        /// <summary>
        /// This method returns true if the connection schema array is no longer valid (because the connection properties
        /// have changed), or if the available connections is not up to date
        /// </summary>
        /// <returns>true if the connection property schemas array is stale</returns>
        private bool  ConnectionSchemasNeedUpdating()
        {
            // When the live properties differ from the snapshot, both cached schema arrays are
            // dropped so GetAvailableAndSelectedSchemas queries again and
            // ConnectionAvailableSchemas refetches for the new connection. Otherwise the
            // up-to-date flag decides; it is false before the first refresh and after a failed
            // one.
            if (ConnectionPropertiesChanged)
            {
                m_vConnectionSelectedSchemas = m_vConnectionAvailableSchemas = null;

                return true;
            }

            return !m_vConnectionSchemasUpToDate;
        }

        /// <summary>
        /// Called upon dialog create and tab change
        /// </summary>
        public override void LoadProperties()
        {
            try
            {
                m_vConnectionProperties = ConnectionProperties as OracleConnectionProperties;

                // IsNew is read on every call, but later calls overwrite it from
                // m_vInitialConnectionString so the state decided on the first load wins.
                m_vNewConnection = m_vConnectionProperties.IsNew;

                // The first call builds all working state; every later call, made on tab changes,
                // only rebinds and may refresh the Filters tab.
                if (!m_vPropertiesLoaded)
                {
                    m_vPropertiesLoaded = true;

                    // The display string is the key for the persistent dictionary and the explorer
                    // lookup below, and a parsed copy of it becomes the snapshot that
                    // ConnectionPropertiesChanged compares against.
                    string  vInitialConnectionString = m_vConnectionProperties.ToDisplayString();

                    // make a copy of the initial properties
                    m_vPrevConnectionProperties = new OracleConnectionProperties(vInitialConnectionString);

                    OracleProviderConnectionPersistentData  vProviderPersistentData = OracleProviderPersistentData.ProviderConnectionPersistentData;

                    // The stored record is cloned so dialog edits reach the shared dictionary only
                    // when ProcessFormClosed writes the working copy back on OK. A missing key or
                    // any other failure falls into the catch, which starts an empty record keyed
                    // by the same string.
                    try
                    {
                        // copy the retained persistent data record
                        m_vConnectionPersistentData = (OracleConnectionPersistentData)vProviderPersistentData.ConnectionPersistentDataDictionary[vInitialConnectionString].Clone();

                        // Reusing the saved selected schemas makes GetAvailableAndSelectedSchemas
                        // skip its query when this list is non-empty.
                        m_vConnectionSelectedSchemas = m_vConnectionPersistentData.ConnectionDataProperties.Schemas;
                    }
                    catch
                    {
                        m_vConnectionPersistentData = new OracleConnectionPersistentData();

                        m_vConnectionPersistentData.ConnectionString = vInitialConnectionString;
                    }

                    // For an existing connection, the explorer's display name, when a match is
                    // found, overrides the stored name, display name, property name and static
                    // last name, and m_vInitialConnectionString is set. For a new connection it
                    // stays null, which later calls use to tell new from existing.
                    if (!m_vNewConnection)
                    {
                        DataExplorerConnection  vExplorerConnection = OracleProviderUtilities.ExplorerConnectionManager.FindConnection(OracleProviderUtilities.s_vFilterProvider, vInitialConnectionString, false);

                        if (vExplorerConnection != null)
                        {
                            string  vConnectionName = vExplorerConnection.DisplayName;

                            m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName =
                            m_vConnectionPersistentData.ConnectionDataProperties.ConnectionDisplayName =
                            m_vConnectionProperties.ConnectionName = s_vLastConnectionName = vConnectionName;
                        }

                        m_vInitialConnectionString = vInitialConnectionString;
                    }

                    // The TNS list is filled only on the first load, since PopulateTnsNames
                    // appends items without clearing them.
                    PopulateTnsNames();

                    InitializeConnectionDetailsPageDataBinding();

                    // The one-shot tab request from ControlInputState is honoured and cleared
                    // here, after the bindings exist.
                    if (ControlInputState.StartWithApplyFiltersTab)
                    {
                        m_tabControl.SelectedTab = m_vFiltersPage;

                        ControlInputState.StartWithApplyFiltersTab = false;
                    }
                }
                else
                {
                    m_vNewConnection = m_vInitialConnectionString == null;        // keep the new/existing state from the first load

                    // Rebinding on every call keeps the controls attached to the current
                    // properties object and working record.
                    InitializeConnectionDetailsPageDataBinding();   // binding updated on each change of tab page

                    // Schemas are refreshed here only if the Filters tab is already showing when
                    // the host reloads; otherwise ProcessSelectedFiltersPage does it when the tab
                    // is entered.
                    if (m_tabControl.SelectedTab == m_vFiltersPage)
                    {
                        if (ConnectionSchemasNeedUpdating())
                        {
                            RefreshConnectionPersistentData();

                            InitializeFiltersPage();
                        }
                    }
                }
            }
            catch (System.Exception vNetException)
            {
                // Any failure is logged and passed to the debug helper; the control keeps whatever
                // state was set before the exception.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.LoadProperties", "Exception when loading connection properties", 0, vNetException);

                OracleSVCDbg.OnException(vNetException);
            }
        }

        /// <summary>
        /// Initializes text for controls from resource in this user control
        /// </summary>
        private void InitializeFromResourceFile()
        {
            // Replaces the designer's fixed captions with resource strings; it must run after
            // InitializeComponent has created these controls.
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

            // The three grid columns take their header text from resources and, further down, use
            // the same strings as their tooltips.
            propertyGridDisplayStringDataGridViewTextBoxColumn.HeaderText   = OracleSVCRes.GetString(OracleRESStr.ConditionsListPropertyHeaderName);

            conditionGridDisplayStringDataGridViewTextBoxColumn.HeaderText  = OracleSVCRes.GetString(OracleRESStr.ConditionsListConditionHeaderName);

            valueGridDisplayStringDataGridViewTextBoxColumn.HeaderText      = OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName);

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

            propertyGridDisplayStringDataGridViewTextBoxColumn.ToolTipText  = OracleSVCRes.GetString(OracleRESStr.ConditionsListPropertyHeaderName);

            conditionGridDisplayStringDataGridViewTextBoxColumn.ToolTipText = OracleSVCRes.GetString(OracleRESStr.ConditionsListConditionHeaderName);

            valueGridDisplayStringDataGridViewTextBoxColumn.ToolTipText     = OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName);

            m_vToolTip.SetToolTip(m_vPropertyEditor, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogPropertyTooltip));

            m_vToolTip.SetToolTip(m_vConditionEditor, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionTooltip));

            // The condition and value editors are composite controls, and a ToolTip applies only
            // to the control it is set on, so each child control is given the same tooltip as its
            // editor.
            foreach (Control vControl in m_vConditionEditor.Controls)
            {
                m_vToolTip.SetToolTip(vControl, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionTooltip));
            }

            m_vToolTip.SetToolTip(m_vValueEditor, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogValueTooltip));

            foreach (Control vControl in m_vValueEditor.Controls)
            {
                m_vToolTip.SetToolTip(vControl, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogValueTooltip));
            }
        }

        /// <summary>
        /// Initializes the data binding for the simplified new connection control
        /// </summary>
        private void InitializeConnectionDetailsPageDataBinding()
        {
            // Every binding is cleared before being re-added because this method runs on each
            // LoadProperties call, and WinForms rejects a second binding to the same control
            // property.
            m_connectionNameTextBox.DataBindings.Clear();

            // The connection name binds to the persistent record, not the connection properties;
            // SetConnectionName and ProcessConnectionDetailsPageValidated copy it into the
            // properties separately.
            Binding         vBinding = new Binding("Text", m_vConnectionPersistentData.ConnectionDataProperties, "ConnectionName");

            // OnPropertyChanged pushes each change to the data source at once, so the properties
            // are current when the accept-button handler and tab guard test them.
            vBinding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;

            m_connectionNameTextBox.DataBindings.Add(vBinding);

            m_userNameTextBox.DataBindings.Clear();

            // These bindings address the connection properties by their keyword names, so edits
            // change the connection string that Test uses and that is saved on OK.
            vBinding = new Binding("Text", m_vConnectionProperties, "USER ID");

            vBinding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;

            m_userNameTextBox.DataBindings.Add(vBinding);

            m_passwordTextBox.DataBindings.Clear();

            vBinding = new Binding("Text", m_vConnectionProperties, "PASSWORD");

            vBinding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;

            m_passwordTextBox.DataBindings.Add(vBinding);

            m_roleComboBox.DataBindings.Clear();

            vBinding = new Binding("SelectedItem", m_vConnectionProperties, "DBA PRIVILEGE");

            vBinding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;

            // When only SYSDBA is allowed, the property is forced before the binding is added, so
            // the disabled combo box shows SYSDBA from the start.
            if (OracleProviderUtilities.EnableOnlySysDBA)
            {
                m_vConnectionProperties.DBAPrivilege = "SYSDBA";

                m_roleComboBox.Enabled = false;
            }

            m_roleComboBox.DataBindings.Add(vBinding);

            m_savePasswordCheckBox.DataBindings.Clear();

            vBinding = new Binding("Checked", m_vConnectionProperties, "PERSIST SECURITY INFO");

            vBinding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;

            m_savePasswordCheckBox.DataBindings.Add(vBinding);

            m_tnsAliasComboBox.DataBindings.Clear();

            vBinding = new Binding("Text", m_vConnectionProperties, "DATA SOURCE");

            vBinding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;

            m_tnsAliasComboBox.DataBindings.Add(vBinding);

            m_nativeAuthRadioButton.DataBindings.Clear();

            // The native authentication radio button binds to the persistent record;
            // OnNativeAuthRadioButton_CheckedChanged copies the value into the connection
            // properties as well.
            vBinding = new Binding("Checked", m_vConnectionPersistentData.ConnectionDataProperties, "IntegratedSecurity");

            vBinding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;

            m_nativeAuthRadioButton.DataBindings.Add(vBinding);
        }

        /// <summary>
        /// If user name is changed, update the displayed connection for new connections
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUserNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Each change to the user name recomputes the automatic connection name, subject to
            // the checks in SetConnectionName.
            SetConnectionName();
        }

        /// <summary>
        /// When the user name textbox loses the focus, switch the input to all uppercase
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUserNameTextBox_LostFocus(object sender, EventArgs e)
        {
            // The bound property is read instead of the text box; with OnPropertyChanged binding
            // both hold the same text.
            string  vUserName = m_vConnectionProperties.UserID;

            int     vUserNameLength = vUserName.Length;

            // Names wrapped in double quotes keep their case; all other names are uppercased. For
            // example scott becomes SCOTT while "Scott" stays as typed. A one-character name such
            // as a cannot hold both quotes and becomes A, and an empty name stays empty.
            if (vUserNameLength < 2 || vUserName[0] != '\"' || vUserName[vUserNameLength - 1] != '\"')
            {
                m_userNameTextBox.Text = vUserName.ToUpper();
            }
        }

        /// <summary>
        /// When the native authentication survey changes, change the controls to either support native authentication or username/password authentication with the
        /// option of having a user name and password in the connection information itself.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNativeAuthRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both when the button becomes checked and when it becomes
            // unchecked, so this handles switching in either direction.
            bool    vNativeAuth = m_nativeAuthRadioButton.Checked;

            // The flag is written to both the persistent record and the connection properties so
            // the saved record and the connection string agree.
            m_vConnectionPersistentData.ConnectionDataProperties.IntegratedSecurity =
            m_vConnectionProperties.IntegratedSecurity = vNativeAuth;

            if (vNativeAuth)
            {
                m_userNameTextBox.Enabled = false;
                m_passwordTextBox.Enabled = false;
                m_savePasswordCheckBox.Enabled = false;

                // Before switching to native authentication the typed user name and password are
                // saved; the user name becomes a single slash and the password is cleared. Because
                // the boxes are bound, these assignments also update the connection properties
                // and, through TextChanged, the automatic connection name.
                m_vPrevUserName = m_userNameTextBox.Text;
                m_userNameTextBox.Text = "/";

                m_vPrevPassword = m_passwordTextBox.Text;
                m_passwordTextBox.Text = "";

                // The role is saved but left unchanged here, so the other branch can restore all
                // three values together.
                m_vPrevRole = m_roleComboBox.Text;
            }
            else
            {
                m_userNameTextBox.Enabled = true;
                m_passwordTextBox.Enabled = true;
                m_savePasswordCheckBox.Enabled = true;

                // Switching back restores what was typed before; if native authentication was
                // never selected, the saved values are still empty strings.
                m_userNameTextBox.Text = m_vPrevUserName;
                m_passwordTextBox.Text = m_vPrevPassword;
                m_roleComboBox.Text = m_vPrevRole;
            }
        }

        /// <summary>
        /// When the TNS combo box is changed, update the name name for the connection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTnsAliasComboBox_TextChanged(object sender, EventArgs e)
        {
            SetConnectionName();
        }

        /// <summary>
        /// Populates the TNS aliases combo box with the data source names
        /// </summary>
        private void PopulateTnsNames()
        {
            // If GetDataSourceNames throws, the flag and array keep these initial values, so no
            // local entry is added and no aliases are listed.
            bool        vIncludeLocal = false;

            string[]    vDataSourceNames = null;

            try
            {
                vDataSourceNames = OracleProviderUtilities.GetDataSourceNames(out vIncludeLocal);
            }
            catch (System.Exception vNetException)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.PopulateTnsNames", "Exception when populating TNS Names array", 0, vNetException);
            }

            if (vIncludeLocal)
            {
                // The local entry uses the same text SetConnectionName falls back to for an empty
                // alias. The combo box is sorted, so its final position depends on the sort, not
                // on the order of adds.
                m_tnsAliasComboBox.Items.Add("(Local Database)");
            }

            if (vDataSourceNames != null)
            {
                foreach (string vDataSourceName in vDataSourceNames)
                {
                    // Aliases beginning with either prefix, in any letter case, are left out of
                    // the list.
                    if (!vDataSourceName.StartsWith("EXTPROC_CONNECTION_DATA", StringComparison.InvariantCultureIgnoreCase) &&
                        !vDataSourceName.StartsWith("ORACLR_CONNECTION_DATA", StringComparison.InvariantCultureIgnoreCase))
                    {
                        m_tnsAliasComboBox.Items.Add(vDataSourceName);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the persistent data by retrieving both the available schemas from OMO and the list of schemas
        /// </summary>
        private void RefreshConnectionPersistentData()
        {
            // copy all the available schemas from Omo

            m_vConnectionSchemasUpToDate = GetAvailableAndSelectedSchemas();

            // The fetch result sets m_vConnectionSchemasUpToDate, so after a failure the next
            // entry to the Filters tab retries. The selected schemas are then stored in the
            // record, as an empty array if none were fetched.
            m_vConnectionPersistentData.ConnectionDataProperties.Schemas = ConnectionSelectedSchemas;

            // A record without visible-collections settings gets its own clone of the global
            // default, so later edits do not change the shared default.
            if (m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections == null)
            {
                m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections = (OracleConnectionNodesVisibility)
                                                                                            OracleConnectionNodesVisibility.ConnectionNodesVisibility.Clone();
            }

            // Re-parsing the snapshot from the current properties makes
            // ConnectionPropertiesChanged report false until the user edits the connection again;
            // it follows the fetch so the snapshot describes the connection the schemas came from.
            m_vPrevConnectionProperties.Parse(m_vConnectionProperties.ToDisplayString());
        }

        /// <summary>
        /// This message is called in response to the two changes for native authentication/username mode, the username, and TNS Alias which changes the name of
        /// the connection to be <userName>.<TNS Alias> like Server Explorer
        /// </summary>
        private void  SetConnectionName()
        {
            // Automatic naming applies only to new connections and only while the user has not
            // typed in the name box. Assigning Text from code resets Modified, so the names this
            // method writes do not stop later updates.
            if (!m_connectionNameTextBox.Modified && m_vNewConnection)
            {
                string      vUserName = string.Empty, vAlias = string.Empty;

                if (m_vConnectionProperties.IntegratedSecurity)
                {
                    // Native authentication names the connection after the Windows domain and
                    // account, with the account uppercased.
                    vUserName = System.Environment.GetEnvironmentVariable("USERDOMAIN") + '\\' + System.Environment.UserName.ToUpper();
                }
                else
                {
                    vUserName = m_userNameTextBox.Text;
                }

                vUserName = vUserName.Trim();

                vAlias = m_tnsAliasComboBox.Text;

                int     vNameLength = vAlias.Length;

                // Quoted aliases lose their quotes, then everything from the first dot on is
                // dropped, and an empty alias becomes the local-database text. For example, user
                // SCOTT with alias orcl.world gives SCOTT.orcl, alias "db1.x" gives SCOTT.db1, and
                // no alias gives SCOTT.(Local Database).
                if (vNameLength > 1  && vAlias[0] == '\"' && vAlias[vNameLength - 1] == '\"')
                {
                    vAlias = vAlias.Substring(1, vNameLength - 2);
                }

                if (vAlias.Length > 0)
                {
                    int     vDotPosition = vAlias.IndexOf('.');

                    if (-1 != vDotPosition)
                    {
                        vAlias = vAlias.Substring(0, vDotPosition);
                    }
                }
                else
                {
                    vAlias = "(Local Database)";
                }

                vAlias = vAlias.Trim();

                string  vConnectionName = vUserName + '.' + vAlias;

                // The same name goes to the text box, the connection properties and the static
                // last name so all three agree.
                m_connectionNameTextBox.Text = vConnectionName;

                m_vConnectionProperties.ConnectionName = vConnectionName;

                s_vLastConnectionName = vConnectionName;
            }
        }

        /// <summary>
        /// This method updates the available and selected schema arrays.
        /// If unable to retrieve available and selected schemas, false is returned.
        /// </summary>
        /// <returns>bool</returns>
        private bool  GetAvailableAndSelectedSchemas()
        {
            try
            {
                // The query runs only while no selected schemas are known; a non-empty list from
                // the persisted record or an earlier fetch is kept, and the method still returns
                // true.
                if (m_vConnectionSelectedSchemas == null || m_vConnectionSelectedSchemas.Length == 0)
                {
                    OracleUILGlobal.SetOraDebugEnv(null);

                    OracleConnectionProperties  vConnectionProperties = ConnectionProperties as OracleConnectionProperties;

                    System.Data.Common.DbConnection	vDbConnection = OracleDataAccessDbProvider.CreateDbProviderConnection(vConnectionProperties.ToInternalFullString());

                    vDbConnection.Open();

                    OracleProviderUtilities.DisplayStatementTracing(vConnectionProperties.ConnectionName);

                    Omo.Connection  omoConnection = new Omo.Connection((Oracle.DataAccess.Client.OracleConnection)vDbConnection);

                    omoConnection.Initialize();

                    // A connection counts as a system connection if it uses a non-default DBA role
                    // or its owner is in one of the system user lists. Unquoted names match
                    // ignoring case and quoted names match exactly; Array.BinarySearch requires
                    // each list to be sorted under the comparer used with it.
                    bool            vSystemSchemaConnection = false;

                    string          vOwner = omoConnection.OwnerSchemaName;

                    if (omoConnection.Role != Omo.DBAPrivilegeType.Default)
                    {
                        vSystemSchemaConnection = true;
                    }

                    // connections owned by system schemas see all user schemas
                    else if ((Array.BinarySearch(OracleConnectionSupport.s_vSystemUnquotedUsernames, vOwner, StringComparer.InvariantCultureIgnoreCase) >= 0 ||
                              Array.BinarySearch(OracleConnectionSupport.s_vSystemQuotedUsernames, vOwner, StringComparer.InvariantCulture) >= 0))
                    {
                        vSystemSchemaConnection = true;
                    }

                    // An ordinary user is limited to its own schema, and the available list is
                    // left untouched, so ConnectionAvailableSchemas fetches it later if the
                    // Schemas picker needs it. A system connection gets every user name, sorted,
                    // with all of them selected as a separate copy.
                    if (!vSystemSchemaConnection)
                    {
                        m_vConnectionSelectedSchemas = new string[] { vOwner };
                    }
                    else
                    {
                        ArrayList   vUserNamesAL = omoConnection.GetUserNames(true);

                        vUserNamesAL.Sort();

                        m_vConnectionAvailableSchemas = (string[])vUserNamesAL.ToArray(typeof(string));

                        // select all schemas

                        m_vConnectionSelectedSchemas = (string[])m_vConnectionAvailableSchemas.Clone();
                    }

                    omoConnection.Close();

                    omoConnection = null;
                }

                return true;
            }
            catch (Exception vNetException)
            {
                // Errors are shown and logged and reported as false, which leaves the up-to-date
                // flag false in RefreshConnectionPersistentData.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, vNetException.Message, 0,
                                                              OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.GetSchemaListsFromNewConnection", "Exception when getting include and exclude schema lists", 0, vNetException);

                return false;
            }
            finally
            {
                // Runs on every path, including the one that skipped the query.
                OracleUILGlobal.RestoreOraDebugEnv();
            }
        }

        #region setup control event handlers

        /// <summary>
        /// Launch F1 filter help but just catch exceptions so as not to bring up the entire help system
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void  ProcessHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                // A failure to show the topic is logged and leaves Handled false so normal help
                // handling continues; reaching the end, including when no help service is
                // returned, marks the event handled.
                Microsoft.VisualStudio.VSHelp.Help    vHelp = OracleProviderUtilities.VSGPkg.ServiceProvider.GetHelp();

                if (vHelp != null)
                {
                    vHelp.DisplayTopicFromF1Keyword("Oracle.ODT.VSDevTools.Connection_Dialog_Box");
                }
            }
            catch (System.Exception vNetException)
            {
                OracleSVCDbg.WriteLine(vNetException);

                hlpevent.Handled = false;

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.ProcessHelpRequested", "Exception when launching F1 help for Oracle Developer Tools Connection UI Control in Server Explorer Add Connection Dialog", 0, vNetException);

                return;
            }

            hlpevent.Handled = true;
        }

        /// <summary>
        /// On dialog OK, save the connection information to the provider's persistence mechanism
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessFormClosed(object sender, FormClosedEventArgs e)
        {
            // Saving happens only when the dialog closed with OK and for one of the three listed
            // close reasons; any other reason closes without writing anything.
            if (ParentForm.DialogResult == DialogResult.OK)
            {
                switch (e.CloseReason)
                {
                    case CloseReason.None:
                    case CloseReason.UserClosing:
                    case CloseReason.FormOwnerClosing:
                    {
                        // If the properties changed after the Filters tab was last refreshed, or
                        // the tab was never visited, the schemas are fetched now so the saved
                        // record matches the final connection.
                        if (ConnectionSchemasNeedUpdating())
                        {
                            RefreshConnectionPersistentData();
                        }

                        // The display string of the final properties serves as both the dictionary
                        // key and the explorer lookup key.
                        string                                  vConnectionString = m_vConnectionProperties.ToDisplayString();

                        m_vConnectionPersistentData.ConnectionString = vConnectionString;

                        DataExplorerConnection                  vExplorerConnection = OracleProviderUtilities.ExplorerConnectionManager.FindConnection(OracleProviderUtilities.s_vFilterProvider, vConnectionString, false);

                        OracleProviderConnectionPersistentData  vProviderPersistentData = OracleProviderPersistentData.ProviderConnectionPersistentData;

                        // A new connection's record is stored only when no explorer connection
                        // with this string exists yet; the save below is scheduled either way.
                        if (m_vNewConnection)
                        {
                            if (vExplorerConnection == null)
                            {
                                vProviderPersistentData.ConnectionPersistentDataDictionary[vConnectionString] = m_vConnectionPersistentData;

                                OracleUpdateConnectionDisplayNameEventHandler   vDisplayNameUpdate = new OracleUpdateConnectionDisplayNameEventHandler(m_vConnectionProperties);
                            }
                        }
                        else
                        {
                            // For an existing connection the final properties are compared with
                            // the string captured on first load; equivalent means the connection
                            // itself is unchanged and only persistent data such as the name or
                            // filters may differ.
                            bool    vConnectionPropertiesEquivalent = m_vConnectionProperties.EquivalentTo((DataConnectionProperties)new OracleConnectionProperties(m_vInitialConnectionString));

                            if (vConnectionPropertiesEquivalent)
                            {
                                // The old record is read before being replaced so the two can be
                                // compared; a missing key leaves it null, which is handled further
                                // down by invalidating the connection's information.
                                OracleConnectionPersistentData      vOldPersistentData = null;

                                try
                                {
                                    vOldPersistentData = vProviderPersistentData.ConnectionPersistentDataDictionary[vConnectionString];
                                }
                                catch { }

                                vProviderPersistentData.ConnectionPersistentDataDictionary[vConnectionString] = m_vConnectionPersistentData;

                                if (vExplorerConnection != null)
                                {
                                    OracleConnectionSupport     vConnectionSupport = null;

                                    // A display-name update handler is constructed only when the
                                    // explorer's name differs from the edited name; String.Compare
                                    // here is case-sensitive.
                                    if (String.Compare(vExplorerConnection.DisplayName, m_vConnectionPersistentData.ConnectionDataProperties.ConnectionName) != 0)
                                    {
                                        OracleUpdateConnectionDisplayNameEventHandler   vDisplayNameUpdate = new OracleUpdateConnectionDisplayNameEventHandler(m_vConnectionProperties);
                                    }

                                    DataViewHierarchyAccessor   vHierarchyAccessor = new DataViewHierarchyAccessor(vExplorerConnection.Hierarchy);

                                    vConnectionSupport = vHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;

                                    if (vOldPersistentData != null)
                                    {
                                        // The comparer returns a bit mask of the differing parts.
                                        // A schema or visible-collections bit invalidates the
                                        // connection's cached information; any other difference
                                        // only clears the support object's persistent data. Both
                                        // cases construct an update handler with the old record
                                        // and the mask, and a zero mask does nothing.
                                        uint    vDifferencesMask = (uint)OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.Compare(vOldPersistentData, m_vConnectionPersistentData);

                                        if (vDifferencesMask != 0)
                                        {
                                            if ((vDifferencesMask & (uint)OracleConnectionPersistentDataComparer.DataToCompare.Schemas) != 0 ||
                                                (vDifferencesMask & unchecked((uint)OracleConnectionPersistentDataComparer.DataToCompare.VisibleCollections)) != 0)
                                            {
                                                vConnectionSupport.InvalidateConnectionInfo(true);
                                            }
                                            else
                                            {
                                                vConnectionSupport.ConnectionPersistentData = null;
                                            }

                                            OracleUpdateConnectionPersistentDataEventHandler    vPersistentDataUpdate = new OracleUpdateConnectionPersistentDataEventHandler(vHierarchyAccessor, vOldPersistentData, vDifferencesMask);
                                        }
                                    }
                                    else
                                    {
                                        // Without an old record to compare against, the
                                        // connection's information is always invalidated.
                                        vConnectionSupport.InvalidateConnectionInfo(true);
                                    }
                                }
                            }
                            else
                            {
                                // When the connection itself changed, the record under the initial
                                // string and any record already under the new string are removed
                                // before the working copy is added under the new key, so the old
                                // key is left with no record.
                                vProviderPersistentData.ConnectionPersistentDataDictionary.Remove(m_vInitialConnectionString);

                                vProviderPersistentData.ConnectionPersistentDataDictionary.Remove(vConnectionString);

                                vProviderPersistentData.ConnectionPersistentDataDictionary[vConnectionString] = m_vConnectionPersistentData;

                                if (vExplorerConnection == null)
                                {
                                    OracleUpdateConnectionDisplayNameEventHandler   vDisplayNameUpdate = new OracleUpdateConnectionDisplayNameEventHandler(m_vConnectionProperties);
                                }
                            }
                        }

                        // Every accepted path schedules a save of the provider's connection data
                        // file.
                        vProviderPersistentData.ScheduleSave(OracleProviderPersistentData.ProviderConnectionDataFile);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes/unsubscribes to events for parent UI to modify the UI based on whether this is a create new or modify
        /// connection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessParentChanged(object sender, EventArgs e)
        {
            // Handlers are removed from the previous parent before being added to the new one, so
            // re-parenting never leaves duplicate subscriptions; removal with a fresh delegate
            // works because delegates for the same method on the same object compare equal.
            if (m_vLastParentForm != null)
            {
                Button  vAcceptButton = m_vLastParentForm.AcceptButton as Button;

                if (vAcceptButton != null)
                {
                    vAcceptButton.Click -= new EventHandler(ProcessParentFormAcceptButtonClick);
                }

                m_vLastParentForm.FormClosed -= new FormClosedEventHandler(ProcessFormClosed);
            }

            // ParentForm is null while the control is not on a form, and then nothing is
            // subscribed.
            m_vLastParentForm = ParentForm;

            if (m_vLastParentForm != null)
            {
                Button  vAcceptButton = m_vLastParentForm.AcceptButton as Button;

                if (vAcceptButton != null)
                {
                    vAcceptButton.Click += new EventHandler(ProcessParentFormAcceptButtonClick);
                }

                m_vLastParentForm.FormClosed += new FormClosedEventHandler(ProcessFormClosed);
            }
        }

        /// <summary>
        /// Test is performed when the accept button is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessParentFormAcceptButtonClick(object sender, EventArgs e)
        {
            // Runs on the parent's accept-button click, ahead of FormClosed. It checks for an
            // empty name, then for an existing explorer connection with the edited string, then a
            // live test; any failure resets the parent's DialogResult to None so the dialog stays
            // open and ProcessFormClosed saves nothing.
            bool    vDialogOperationFailed = false;

            string  vConnectionName = m_vConnectionProperties.ConnectionName;

            if (vConnectionName == null || vConnectionName.Length == 0)
            {
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgConnectionNameEmpty), 0,
                                                              OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                vDialogOperationFailed = true;
            }
            else
            {
                try
                {
                    // Only an existing connection whose properties were edited is checked for
                    // duplicates; if the explorer already has a connection with the new string,
                    // the warning names it.
                    if (m_vInitialConnectionString != null)
                    {
                        OracleConnectionProperties  vInitialsConnectionProperties = new OracleConnectionProperties(m_vInitialConnectionString);

                        if (!vInitialsConnectionProperties.EquivalentTo((DataConnectionProperties)m_vConnectionProperties))
                        {
                            DataExplorerConnection  vExplorerConnection = OracleProviderUtilities.ExplorerConnectionManager.FindConnection(OracleProviderUtilities.s_vFilterProvider, m_vConnectionProperties.ToDisplayString(),
                                                                                                                                           false);
                            if (vExplorerConnection != null)
                            {
                                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgEquivalentConnectionExistsInSE), vExplorerConnection.DisplayName), 0,
                                                                              OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                                vDialogOperationFailed = true;
                            }
                        }
                    }
                }
                catch
                {
                    /// ignore exceptions trying to compare the connections since this may be the first time
                    /// where they will be saved.  The equivalent connection check will not be performed in
                    /// this case
                }

                // test the connection before accepting the dialog
                if (!vDialogOperationFailed)
                {
                    try
                    {
                        // The test runs only when the earlier checks passed, so one click shows at
                        // most one warning.
                        m_vConnectionProperties.Test();
                    }
                    catch (System.Exception vNetException)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.ProcessParentFormAcceptButtonClick", "Exception opening the connection.", 0, vNetException);

                        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, vNetException.Message, 0,
                                                                      OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                        vDialogOperationFailed = true;
                    }
                }
            }

            if (vDialogOperationFailed)
            {
                if (m_vLastParentForm != null)
                {
                    m_vLastParentForm.DialogResult = DialogResult.None;
                }
            }
        }

        /// <summary>
        /// This function executes when the database connection page is validated.  It takes the resulting name and copies it into the connection properties
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessConnectionDetailsPageValidated(object sender, EventArgs e)
        {
            // Leading and trailing spaces are removed, so ' SCOTT.orcl ' becomes 'SCOTT.orcl', and
            // the result is copied to the text box, the properties and the static last name.
            string  vConnectionName = m_connectionNameTextBox.Text.Trim();

            m_connectionNameTextBox.Text = vConnectionName;

            m_vConnectionProperties.ConnectionName = vConnectionName;

            s_vLastConnectionName = vConnectionName;
        }

        /// <summary>
        /// This function executes when the Filters Page is selected by the user so that they data can be initialized for the selected logical entity
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessSelectedFiltersPage(object sender, TabControlEventArgs e)
        {
            // Runs after ProcessSelectingTabPage has allowed the switch, so schemas are fetched
            // only for a complete connection that has just passed a test.
            if (e.TabPage == m_vFiltersPage)
            {
                if (ConnectionSchemasNeedUpdating())
                {
                    RefreshConnectionPersistentData();

                    InitializeFiltersPage();
                }
            }
        }
        #endregion

        #region Methods for Filters tab page

        /// <summary>
        /// This method initializes the Filter tab Page for filter initialization
        /// </summary>
        private void  InitializeFiltersPage()
        {
            // Every category except Undefined is offered, in the enum's value order.
            System.Collections.ArrayList    vAL = new System.Collections.ArrayList();

            foreach (object vEnumValue in Enum.GetValues(typeof(OracleFilterCategoryType)))
            {

                if ((OracleFilterCategoryType)vEnumValue != OracleFilterCategoryType.Undefined)
                {
                    vAL.Add(vEnumValue);
                }
            }

            m_vFilteredEntityCB.DataSource = vAL;

            m_vFilteredEntityCB.SelectedItem = s_vControlInputState.SelectedFilterEntity;

            // Resetting to Connection makes later initializations start on the Connection entity
            // unless a caller sets another entity first.
            s_vControlInputState.SelectedFilterEntity = OracleFilterCategoryType.Connection;

            // Setting SelectedItem from code does not raise SelectionChangeCommitted, so the
            // handler is called directly to load the working filter for the selected entity.
            ProcessSelectionChangeCommittedEntityToFilter(m_vFilteredEntityCB, null);
        }

        /// <summary>
        /// This method initializes the Filter tab Page for a new selected filter data entity
        /// </summary>
        private void  InitializeFilterData()
        {
            // The grid's binding source is pointed at the working filter's condition collection,
            // so adds and removes in the grid change that filter directly.
            m_vOracleCategoryFilterConditionBindingSource.DataSource = m_vWorkingCategoryFilter.FilterConditionsCollection;

            m_vDisableFilterCheckBox.DataBindings.Clear();

            m_vDisableFilterCheckBox.DataBindings.Add(new Binding("Checked", m_vWorkingCategoryFilter, "Disabled", false, DataSourceUpdateMode.OnPropertyChanged));

            // Format and Parse convert between the radio button's bool and the filter's match
            // mode; only the All button is bound, and the Any button is set to its opposite
            // afterwards.
            Binding     vBinding = new Binding("Checked", m_vWorkingCategoryFilter, "CombineConditionsMode");

            vBinding.ControlUpdateMode = ControlUpdateMode.OnPropertyChanged;

            vBinding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;

            vBinding.Format += new ConvertEventHandler(ProcessFormatCombineConditionsMode);

            vBinding.Parse += new ConvertEventHandler(ProcessParseCombineConditionsMode);

            m_vAllConditionsRB.DataBindings.Clear();

            m_vAnyConditionRB.Checked = true;  // initialize to a radio button which defaults to issue match none (this guarantees the one time event is triggered)

            m_vAllConditionsRB.DataBindings.Add(vBinding);

            m_vAnyConditionRB.Checked = !m_vAllConditionsRB.Checked;

            m_vPropertyEditor.DataSource = m_vWorkingCategoryFilter.m_vCategoryFilterProperties.CategoryFilterProperties;

            m_vPropertyEditor.DisplayMember = "DisplayName";

            PropertyDescriptorCollection    vPropertiesCollection = m_vWorkingCategoryFilter.m_vCategoryFilterProperties.CategoryFilterProperties;

            // The property editor starts on the property named Name when the category has one;
            // otherwise the combo box keeps the selection its data source gives it.
            foreach (PropertyDescriptor vPropertyDisplayed in vPropertiesCollection)
            {
                if (vPropertyDisplayed.Name == "Name")
                {
                    m_vPropertyEditor.SelectedItem = vPropertyDisplayed;

                    break;
                }
            }

            // With no conditions, the editors are seeded with defaults for the selected property
            // and Update and Remove are disabled; otherwise the current condition is loaded.
            // Connection conditions can be updated but never removed.
            if (m_vOracleCategoryFilterConditionBindingSource.Count == 0)
            {
                ProcessSelectionChangeCommittedProperty(m_vPropertyEditor, null);

                m_vUpdateCondition.Enabled = m_vRemoveCondition.Enabled = false;
            }
            else
            {
                UpdateConditionsEditors((OracleCategoryFilterCondition)m_vOracleCategoryFilterConditionBindingSource.Current);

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

            // The drop-down is widened to the longest display name, with room for a scroll bar
            // when the list is taller than the drop-down. vPropertyCount is reused for the total
            // item height: 8 properties at ItemHeight 15 give 120 pixels, and if DropDownHeight
            // were 106 the width would be the widest text, say 140, plus the scroll bar width plus
            // 4.
            string          vStringDisplayed;

            Font            vFont = m_vPropertyEditor.Font;

            int             vPropertyWidth = 0, vMaxPropertyWidth = 0, vPropertyCount = 0;

            foreach (PropertyDescriptor vProperty in vPropertiesCollection)
            {
                vStringDisplayed = vProperty.DisplayName;

                vPropertyWidth = TextRenderer.MeasureText(vStringDisplayed, vFont).Width;

                if (vMaxPropertyWidth < vPropertyWidth)
                {
                    vMaxPropertyWidth = vPropertyWidth;
                }

                ++vPropertyCount;
            }

            vPropertyCount *= m_vPropertyEditor.ItemHeight;

            if (vPropertyCount > m_vPropertyEditor.DropDownHeight)
            {
                m_vPropertyEditor.DropDownWidth = vMaxPropertyWidth + SystemInformation.VerticalScrollBarWidth + 4;
            }
            else
            {
                m_vPropertyEditor.DropDownWidth = vMaxPropertyWidth + 4;
            }
        }

        /// <summary>
        /// This is executed when the user selects a new entity to be filtered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessSelectionChangeCommittedEntityToFilter(object sender, EventArgs e)
        {
            // sender must be a ComboBox whose SelectedValue is a category; InitializeFiltersPage
            // meets this by passing the entity combo box.
            ComboBox                comboBox = sender as ComboBox;

            OracleFilterCategoryType vSelectedFilterCategoryType = (OracleFilterCategoryType)comboBox.SelectedValue;

            // The Connection category edits the record's fixed connection data, so adding,
            // removing, the match mode and disabling are all turned off.
            if (vSelectedFilterCategoryType == OracleFilterCategoryType.Connection)
            {
                m_vAddCondition.Enabled = m_vRemoveCondition.Enabled = m_vAllConditionsRB.Enabled = m_vAnyConditionRB.Enabled = m_vDisableFilterCheckBox.Enabled = false;

                m_vWorkingCategoryFilter = m_vConnectionPersistentData.ConnectionData;
            }
            else
            {
                m_vAddCondition.Enabled = m_vAllConditionsRB.Enabled = m_vAnyConditionRB.Enabled = m_vDisableFilterCheckBox.Enabled = true;

                // Other categories use their dictionary entry; a null entry or a failed lookup
                // both create a new filter and store it, so the dictionary always holds the filter
                // being edited.
                try
                {
                    m_vWorkingCategoryFilter = m_vConnectionPersistentData.CategoryFiltersDictionary[vSelectedFilterCategoryType];

                    if (m_vWorkingCategoryFilter == null)
                    {
                        m_vWorkingCategoryFilter = new OracleCategoryFilter(vSelectedFilterCategoryType);

                        m_vConnectionPersistentData.CategoryFiltersDictionary[vSelectedFilterCategoryType] = m_vWorkingCategoryFilter;
                    }
                }
                catch
                {
                    m_vWorkingCategoryFilter = new OracleCategoryFilter(vSelectedFilterCategoryType);

                    m_vConnectionPersistentData.CategoryFiltersDictionary[vSelectedFilterCategoryType] = m_vWorkingCategoryFilter;
                }
            }

            // Whichever branch ran, the filter page is rebound to the new working filter.
            InitializeFilterData();
        }

        /// <summary>
        /// This function draws the entity to be filtered to allow the icon to be displayed as well in the combo box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessDrawItemEntityToFilter(object sender, DrawItemEventArgs e)
        {
            // The combo box is owner-drawn, so each entry is drawn at the top-left of its bounds
            // using the text from its type converter.
            ComboBox            vComboBox = sender as ComboBox;

            object              vComboVBoxItem = vComboBox.Items[e.Index];

            TypeConverter       vConverter = TypeDescriptor.GetConverter(vComboVBoxItem.GetType());

            string              vEntity = vConverter.ConvertToString(vComboVBoxItem);

            e.DrawBackground();

            e.Graphics.DrawString(vEntity, e.Font, new SolidBrush(e.ForeColor), e.Bounds.Location);

            if (e.State == DrawItemState.Selected)
            {
                e.DrawFocusRectangle();
            }
        }

        /// <summary>
        /// Property changed method to initialize the combine all/any radio button from property when the control value is desired
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessFormatCombineConditionsMode(object sender, ConvertEventArgs e)
        {
            // Only bool requests are answered: All maps to checked and Any to unchecked.
            if (e.DesiredType == typeof(Boolean))
            {
                e.Value = m_vWorkingCategoryFilter.CombineConditionsMode == OracleCategoryFilterConditionsMatchMode.All;
            }
        }

        /// <summary>
        /// Property changed method to initialize the property from control when the property is to be saved
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessParseCombineConditionsMode(object sender, ConvertEventArgs e)
        {
            // The filter's mode is set directly as well as through e.Value, so the filter changes
            // as soon as the button's state is parsed.
            if (e.DesiredType == typeof(OracleCategoryFilterConditionsMatchMode))
            {
                e.Value = m_vWorkingCategoryFilter.CombineConditionsMode =
                          ((RadioButton)((Binding)sender).Control).Checked ? OracleCategoryFilterConditionsMatchMode.All : OracleCategoryFilterConditionsMatchMode.Any;
            }
        }

        /// <summary>
        /// Property picker changed method where default values are selected according to present type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessSelectionChangeCommittedProperty(object sender, EventArgs e)
        {
            ComboBox                vComboBox = sender as ComboBox;

            PropertyDescriptor      vSelectedProperty = vComboBox.SelectedItem as PropertyDescriptor;

            // Re-committing the same property returns early so the values already in the editors
            // are not replaced by defaults.
            if (m_vLastSelectedFilterProperty == vSelectedProperty)
            {
                return;
            }

            m_vLastSelectedFilterProperty = vSelectedProperty;

            object                  vDefaultValueAttribute = null;

            Type                    vConditionOperatorType = null;

            Type                    vPropertyType = vSelectedProperty.PropertyType;

            AttributeCollection     vAttributes;

            DefaultValueAttribute   vDefaultAttribute = null;

            // The property type selects the operator enum and a starting value: enums, bool
            // starting at true, DateTime at now, string at empty, string arrays and node
            // visibility at an empty set with the set picker emptied too, and all other types as
            // numbers starting at 0.
            if (vPropertyType.IsEnum)
            {
                vConditionOperatorType = typeof(OracleCategoryFilterConditionEnumOperators);

                vAttributes = TypeDescriptor.GetAttributes(vPropertyType);

                // For enums, a DefaultValueAttribute on the enum type is used when present;
                // otherwise the operator type's converter is asked for 0 as Int32 if it supports
                // that conversion.
                foreach (Attribute vAttribute in vAttributes)
                {
                    vDefaultAttribute = vAttribute as DefaultValueAttribute;

                    if (vDefaultAttribute != null)
                    {
                        break;
                    }
                }

                if (vDefaultAttribute != null)
                {
                    vDefaultValueAttribute = vDefaultAttribute.Value;
                }
                else
                {
                    TypeConverter   vConverter = TypeDescriptor.GetConverter(vConditionOperatorType);

                    if (vConverter != null && vConverter.CanConvertTo(typeof(Int32)))
                    {
                        vDefaultValueAttribute = vConverter.ConvertTo(0, typeof(Int32));
                    }
                }
            }
            else if (vPropertyType == typeof(Boolean))
            {
                vConditionOperatorType = typeof(OracleCategoryFilterConditionBooleanOperators);

                vDefaultValueAttribute = true;
            }
            else if (vPropertyType == typeof(DateTime))
            {
                vConditionOperatorType = typeof(OracleCategoryFilterConditionDateOperators);

                vDefaultValueAttribute = DateTime.Now;
            }
            else if (vPropertyType == typeof(string))
            {
                vConditionOperatorType = typeof(OracleCategoryFilterConditionStringOperators);

                vDefaultValueAttribute = string.Empty;
            }
            else if (vPropertyType == typeof(string []) ||
                     vPropertyType == typeof(OracleConnectionNodesVisibility))
            {
                vConditionOperatorType = typeof(OraclePropertyDataConditionOperators);

                m_vValueEditor.SetPickerEditor.AvailableValues = OracleConnectionSupport.s_cEmptyStringArray;

                vDefaultValueAttribute = OracleConnectionSupport.s_cEmptyStringArray;
            }
            else
            {
                vConditionOperatorType = typeof(OracleCategoryFilterConditionNumeralOperators);

                vDefaultValueAttribute = new Decimal(0);
            }

            m_vValueEditor.Value = vDefaultValueAttribute;

            // The condition editor starts on the operator type's DefaultValueAttribute if it has
            // one, otherwise on the type's first enum value.
            vAttributes = TypeDescriptor.GetAttributes(vConditionOperatorType);

            vDefaultAttribute = null;

            foreach (Attribute vAttribute in vAttributes)
            {
                vDefaultAttribute = vAttribute as DefaultValueAttribute;

                if (vDefaultAttribute != null)
                {
                    break;
                }
            }

            if (vDefaultAttribute != null)
            {
                m_vConditionEditor.Value = vDefaultAttribute.Value;
            }
            else
            {
                m_vConditionEditor.Value = Enum.GetValues(vConditionOperatorType).GetValue(0);
            }
        }

        /// <summary>
        /// This function updates the configures the selected filtering entity, the selected condition, and the value editor for the selected filtering entity
        /// </summary>
        /// <param name="fc"></param>
        internal void  UpdateConditionsEditors(OracleCategoryFilterCondition fc)
        {
            // A property data condition shows only its own property in the Property editor
            OraclePropertyDataCondition     pdc = fc as OraclePropertyDataCondition;

            // A property data condition shows only its own property, so the combo box's data
            // source is detached before Items is edited, since WinForms does not allow changing
            // Items while DataSource is set; DisplayMember is restored after detaching.
            if (pdc != null)
            {
                if (m_vPropertyEditor.DataSource != null)
                {
                    m_vPropertyEditor.DataSource = null;

                    m_vPropertyEditor.DisplayMember = "DisplayName";
                }

                m_vPropertyEditor.Items.Clear();

                m_vPropertyEditor.Items.Add(fc.Property);
            }

            // Recording the property before selecting it makes a later commit of the same property
            // return early in ProcessSelectionChangeCommittedProperty, keeping the loaded values.
            m_vLastSelectedFilterProperty = fc.Property;

            m_vPropertyEditor.SelectedItem = fc.Property;

            object          vObject = fc.Value;

            Type            vConditionOperatorType = fc.GetConditionOperatorType();

            TypeConverter   vConverter = TypeDescriptor.GetConverter(vConditionOperatorType);

            // The stored condition is an integer and is converted to the operator enum through its
            // type converter.
            m_vConditionEditor.Value = vConverter.ConvertFrom(fc.Condition);

            // For the Connection entity the set picker is set up per property: Schemas offers the
            // available schemas, which may open a database connection through
            // ConnectionAvailableSchemas, and VisibileCollections offers node names, with the
            // value converted to a string array.
            if ((OracleFilterCategoryType)m_vFilteredEntityCB.SelectedItem == OracleFilterCategoryType.Connection)
            {
                OracleSetPicker     vSetEditor = m_vValueEditor.SetPickerEditor;

                if (fc.Property.Name == "Schemas")
                {
                    vSetEditor.AvailableValues = ConnectionAvailableSchemas;

                    vSetEditor.SetPickerDialogCaption = OracleSVCRes.GetString(OracleRESStr.SelectSchemasDialogCaption);

                    vSetEditor.AvailableElementsText = OracleSVCRes.GetString(OracleRESStr.LblCaptionAvailableSchemas);

                    vSetEditor.SelectedElementsText = OracleSVCRes.GetString(OracleRESStr.LblCaptionDisplayedSchemas);
                }
                else if (fc.Property.Name == "VisibileCollections")
                {
                    vSetEditor.AvailableValues = OracleConnectionNodesVisibility.CollectionNodeNames;

                    vObject = (string[])(OracleConnectionNodesVisibility)vObject;

                    vSetEditor.SetPickerDialogCaption = OracleSVCRes.GetString(OracleRESStr.SelectCollectionsDialogCaption);

                    vSetEditor.AvailableElementsText = OracleSVCRes.GetString(OracleRESStr.LblCaptionAvailableCollections);

                    vSetEditor.SelectedElementsText = OracleSVCRes.GetString(OracleRESStr.LblCaptionDisplayedCollections);
                }
            }

            // The value is assigned after the set picker has been configured.
            m_vValueEditor.Value = vObject;
        }

        /// <summary>
        /// This method adds a condition based on the editor selections to the current object list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessAddCondition(object sender, EventArgs e)
        {
            // ValidateChildren must pass before the editors are read; the new condition takes the
            // editors' property, integer condition and value.
            if (ValidateChildren())
            {
                OracleCategoryFilterCondition   vFC = new OracleCategoryFilterCondition();

                vFC.Property = (PropertyDescriptor)m_vPropertyEditor.SelectedItem;

                vFC.Condition = (Int32)m_vConditionEditor.Value;

                vFC.Value = m_vValueEditor.Value;

                m_vOracleCategoryFilterConditionBindingSource.Add(vFC);

                // Adding the first item triggers a full reset with a metadata change so the grid
                // rebuilds for the now non-empty list.
                if (m_vOracleCategoryFilterConditionBindingSource.Count == 1)
                {
                    m_vOracleCategoryFilterConditionBindingSource.ResetBindings(true);
                }

                // The new condition becomes the current row, and Update and Remove are enabled
                // because a condition now exists.
                m_vOracleCategoryFilterConditionBindingSource.Position = m_vOracleCategoryFilterConditionBindingSource.Count - 1;

                m_vRemoveCondition.Enabled = m_vUpdateCondition.Enabled = true;
            }
        }

        /// <summary>
        /// This method updates the condition editors based on the selected conditional data item in the grid view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessSelectCondition(object sender, DataGridViewCellEventArgs e)
        {
            // Both RowEnter and CellEnter call this; the position check skips the second call for
            // the same row and any row that is already current.
            if (m_vOracleCategoryFilterConditionBindingSource.Position != e.RowIndex)
            {
                m_vOracleCategoryFilterConditionBindingSource.Position = e.RowIndex;

                UpdateConditionsEditors((OracleCategoryFilterCondition)m_vOracleCategoryFilterConditionBindingSource.Current);
            }
        }

        /// <summary>
        /// This method updates the selected condition based on controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessUpdateCondition(object sender, EventArgs e)
        {
            if (ValidateChildren())
            {
                OracleCategoryFilterCondition   vFC = (OracleCategoryFilterCondition)m_vOracleCategoryFilterConditionBindingSource.Current;

                vFC.Property = (PropertyDescriptor)m_vPropertyEditor.SelectedItem;

                vFC.Condition = (Int32)m_vConditionEditor.Value;

                // Node-visibility values come back from the set picker as a string array and are
                // converted back to the visibility type, the reverse of the conversion in
                // UpdateConditionsEditors.
                if (vFC.Property.PropertyType == typeof(OracleConnectionNodesVisibility))
                {
                    vFC.Value = (OracleConnectionNodesVisibility)(string [])m_vValueEditor.Value;
                }
                else
                {
                    vFC.Value = m_vValueEditor.Value;
                }

                // Refreshes the current grid row so it shows the edited condition.
                m_vOracleCategoryFilterConditionBindingSource.ResetCurrentItem();
            }
        }

        /// <summary>
        /// This method removes the selected condition and updates the controls accordingly as well as the selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessRemoveCondition(object sender, EventArgs e)
        {
            // After removal the binding source moves to a neighbouring item, which is loaded into
            // the editors; with nothing left, Update and Remove are disabled. The grid row at the
            // new position is then selected when that row exists.
            m_vOracleCategoryFilterConditionBindingSource.RemoveCurrent();

            if (m_vOracleCategoryFilterConditionBindingSource.Count == 0)
            {
                m_vRemoveCondition.Enabled = m_vUpdateCondition.Enabled = false;
            }
            else
            {
                UpdateConditionsEditors((OracleCategoryFilterCondition)m_vOracleCategoryFilterConditionBindingSource.Current);
            }

            int     vPosition = m_vOracleCategoryFilterConditionBindingSource.Position;

            if (vPosition >= 0 && vPosition < m_vConditionsGridView.Rows.Count)
            {
                m_vConditionsGridView.Rows[vPosition].Selected = true;
            }
        }

        /// <summary>
        /// This function prevents users from viewing the Filters tab if an connection to the database cannot be made.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  ProcessSelectingTabPage(object sender, TabControlCancelEventArgs e)
        {
            // Entering the Filters tab requires complete connection details and a successful test;
            // either failure shows a warning and cancels the switch, so ProcessSelectedFiltersPage
            // never fetches schemas over an unusable connection.
            if (!e.Cancel && e.TabPage == m_vFiltersPage)
            {
                if (!m_vConnectionProperties.IsComplete)
                {
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgInvalidConnInfoForFiltersTab), 0,
                                                                  OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                    e.Cancel = true;
                }
                else
                {
                    try
                    {
                        m_vConnectionProperties.Test();
                    }
                    catch (System.Exception vNetException)
                    {
                        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, vNetException.Message, 0,
                                                                      OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

                        e.Cancel = true;
                    }
                }
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private IContainer components;
        /// <summary>
        /// InitializeFilterData replaces its DataSource with the working filter's condition
        /// collection.
        /// </summary>
        private BindingSource m_vOracleCategoryFilterConditionBindingSource;
        private ToolTip m_vToolTip;
        private TabPage m_vFiltersPage;
        private Label m_vFilteredEntityLabel;
        private ComboBox m_vFilteredEntityCB;
        private CheckBox m_vDisableFilterCheckBox;
        private RadioButton m_vAnyConditionRB;
        private RadioButton m_vAllConditionsRB;
        private GroupBox m_vConditionsListGroup;
        private Label m_vConditionValueLabel;
        private Label m_vConditionConditionLabel;
        private Label m_vConditionPropertyLabel;
        private Button m_vRemoveCondition;
        private Button m_vUpdateCondition;
        private Button m_vAddCondition;
        private DataGridView m_vConditionsGridView;
        private DataGridViewTextBoxColumn propertyGridDisplayStringDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn conditionGridDisplayStringDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn valueGridDisplayStringDataGridViewTextBoxColumn;
        /// <summary>
        /// The value and condition editors are internal, so other code in the assembly can reach
        /// them.
        /// </summary>
        internal OracleValueEditor m_vValueEditor;
        internal OracleValueEditor m_vConditionEditor;
        internal ComboBox m_vPropertyEditor;
        private TabPage m_connectionDetailsTabPage;
        private Label m_specifyConnDetailsLabel;
        private Label m_dataSourceNameLabel;
        private ComboBox m_tnsAliasComboBox;
        private RadioButton m_nativeAuthRadioButton;
        private RadioButton m_passwordAuthRadioButton;
        private Label m_userNameLabel;
        private TextBox m_userNameTextBox;
        private TextBox m_passwordTextBox;
        private TextBox m_connectionNameTextBox;
        private Label m_passwordLabel;
        private CheckBox m_savePasswordCheckBox;
        private Label m_roleLabel;
        private ComboBox m_roleComboBox;
        private Label m_connectionNameLabel;
        private TabControl m_tabControl;

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container frees the components created with it, such as the binding
            // source and the tooltip.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out both tab pages and wires every event handler in this class; the
        /// constructor calls it before the resource captions are applied.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle vRowHeadersCellStyle = new DataGridViewCellStyle();
            this.m_vOracleCategoryFilterConditionBindingSource = new BindingSource(this.components);
            this.m_vToolTip = new ToolTip(this.components);
            this.m_vFiltersPage = new TabPage();
            this.m_vFilteredEntityLabel = new Label();
            this.m_vFilteredEntityCB = new ComboBox();
            this.m_vDisableFilterCheckBox = new CheckBox();
            this.m_vAnyConditionRB = new RadioButton();
            this.m_vAllConditionsRB = new RadioButton();
            this.m_vConditionsListGroup = new GroupBox();
            this.m_vConditionValueLabel = new Label();
            this.m_vConditionConditionLabel = new Label();
            this.m_vConditionPropertyLabel = new Label();
            this.m_vRemoveCondition = new Button();
            this.m_vUpdateCondition = new Button();
            this.m_vAddCondition = new Button();
            this.m_vConditionsGridView = new DataGridView();
            this.propertyGridDisplayStringDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.conditionGridDisplayStringDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.valueGridDisplayStringDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.m_vValueEditor = new OracleValueEditor();
            this.m_vConditionEditor = new OracleValueEditor();
            this.m_vPropertyEditor = new ComboBox();
            this.m_connectionDetailsTabPage = new TabPage();
            this.m_specifyConnDetailsLabel = new Label();
            this.m_dataSourceNameLabel = new Label();
            this.m_tnsAliasComboBox = new ComboBox();
            this.m_nativeAuthRadioButton = new RadioButton();
            this.m_passwordAuthRadioButton = new RadioButton();
            this.m_userNameLabel = new Label();
            this.m_userNameTextBox = new TextBox();
            this.m_passwordTextBox = new TextBox();
            this.m_connectionNameTextBox = new TextBox();
            this.m_passwordLabel = new Label();
            this.m_savePasswordCheckBox = new CheckBox();
            this.m_roleLabel = new Label();
            this.m_roleComboBox = new ComboBox();
            this.m_connectionNameLabel = new Label();
            this.m_tabControl = new TabControl();
            ((ISupportInitialize)(this.m_vOracleCategoryFilterConditionBindingSource)).BeginInit();
            this.m_vFiltersPage.SuspendLayout();
            this.m_vConditionsListGroup.SuspendLayout();
            ((ISupportInitialize)(this.m_vConditionsGridView)).BeginInit();
            this.m_connectionDetailsTabPage.SuspendLayout();
            this.m_tabControl.SuspendLayout();
            this.SuspendLayout();
            //
            // m_vOracleCategoryFilterConditionBindingSource
            //
            this.m_vOracleCategoryFilterConditionBindingSource.DataSource = typeof(OracleCategoryFilterCondition);
            //
            // m_vFiltersPage
            //
            this.m_vFiltersPage.Controls.Add(this.m_vFilteredEntityLabel);
            this.m_vFiltersPage.Controls.Add(this.m_vFilteredEntityCB);
            this.m_vFiltersPage.Controls.Add(this.m_vDisableFilterCheckBox);
            this.m_vFiltersPage.Controls.Add(this.m_vAnyConditionRB);
            this.m_vFiltersPage.Controls.Add(this.m_vAllConditionsRB);
            this.m_vFiltersPage.Controls.Add(this.m_vConditionsListGroup);
            this.m_vFiltersPage.Location = new Point(4, 22);
            this.m_vFiltersPage.Name = "m_vFiltersPage";
            this.m_vFiltersPage.Padding = new Padding(3);
            this.m_vFiltersPage.Size = new Size(427, 362);
            this.m_vFiltersPage.TabIndex = 2;
            this.m_vFiltersPage.Text = "Filters";
            this.m_vFiltersPage.UseVisualStyleBackColor = true;
            //
            // m_vFilteredEntityLabel
            //
            this.m_vFilteredEntityLabel.AutoSize = true;
            this.m_vFilteredEntityLabel.Location = new Point(17, 14);
            this.m_vFilteredEntityLabel.Name = "m_vFilteredEntityLabel";
            this.m_vFilteredEntityLabel.Size = new Size(92, 13);
            this.m_vFilteredEntityLabel.TabIndex = 0;
            this.m_vFilteredEntityLabel.Text = "S&elect a collection";
            //
            // m_vFilteredEntityCB
            //
            this.m_vFilteredEntityCB.DrawMode = DrawMode.OwnerDrawFixed;
            this.m_vFilteredEntityCB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_vFilteredEntityCB.FormattingEnabled = true;
            this.m_vFilteredEntityCB.Location = new Point(149, 11);
            this.m_vFilteredEntityCB.Name = "m_vFilteredEntityCB";
            this.m_vFilteredEntityCB.Size = new Size(141, 22);
            this.m_vFilteredEntityCB.TabIndex = 1;
            this.m_vFilteredEntityCB.DrawItem += new DrawItemEventHandler(this.ProcessDrawItemEntityToFilter);
            this.m_vFilteredEntityCB.SelectionChangeCommitted += new EventHandler(this.ProcessSelectionChangeCommittedEntityToFilter);
            //
            // m_vDisableFilterCheckBox
            //
            this.m_vDisableFilterCheckBox.AutoSize = true;
            this.m_vDisableFilterCheckBox.Location = new Point(17, 45);
            this.m_vDisableFilterCheckBox.Name = "m_vDisableFilterCheckBox";
            this.m_vDisableFilterCheckBox.Size = new Size(87, 17);
            this.m_vDisableFilterCheckBox.TabIndex = 2;
            this.m_vDisableFilterCheckBox.Text = "&Disable Filter";
            this.m_vDisableFilterCheckBox.UseVisualStyleBackColor = true;
            //
            // m_vAnyConditionRB
            //
            this.m_vAnyConditionRB.AutoSize = true;
            this.m_vAnyConditionRB.Location = new Point(206, 69);
            this.m_vAnyConditionRB.Name = "m_vAnyConditionRB";
            this.m_vAnyConditionRB.Size = new Size(75, 17);
            this.m_vAnyConditionRB.TabIndex = 4;
            this.m_vAnyConditionRB.TabStop = true;
            this.m_vAnyConditionRB.Text = "Match a&ny";
            this.m_vAnyConditionRB.UseVisualStyleBackColor = true;
            //
            // m_vAllConditionsRB
            //
            this.m_vAllConditionsRB.AutoSize = true;
            this.m_vAllConditionsRB.Checked = true;
            this.m_vAllConditionsRB.Location = new Point(17, 68);
            this.m_vAllConditionsRB.Name = "m_vAllConditionsRB";
            this.m_vAllConditionsRB.Size = new Size(67, 17);
            this.m_vAllConditionsRB.TabIndex = 3;
            this.m_vAllConditionsRB.TabStop = true;
            this.m_vAllConditionsRB.Text = "Match a&ll";
            this.m_vAllConditionsRB.UseVisualStyleBackColor = true;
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
            this.m_vConditionsListGroup.Location = new Point(7, 92);
            this.m_vConditionsListGroup.Name = "m_vConditionsListGroup";
            this.m_vConditionsListGroup.Size = new Size(411, 262);
            this.m_vConditionsListGroup.TabIndex = 5;
            this.m_vConditionsListGroup.TabStop = false;
            this.m_vConditionsListGroup.Text = "Find items in the collection matching these criteria";
            //
            // m_vConditionValueLabel
            //
            this.m_vConditionValueLabel.AutoSize = true;
            this.m_vConditionValueLabel.Location = new Point(244, 17);
            this.m_vConditionValueLabel.Name = "m_vConditionValueLabel";
            this.m_vConditionValueLabel.Size = new Size(37, 13);
            this.m_vConditionValueLabel.TabIndex = 4;
            this.m_vConditionValueLabel.Text = "&Value:";
            //
            // m_vConditionConditionLabel
            //
            this.m_vConditionConditionLabel.AutoSize = true;
            this.m_vConditionConditionLabel.Location = new Point(125, 17);
            this.m_vConditionConditionLabel.Name = "m_vConditionConditionLabel";
            this.m_vConditionConditionLabel.Size = new Size(56, 13);
            this.m_vConditionConditionLabel.TabIndex = 2;
            this.m_vConditionConditionLabel.Text = "Cond&ition:";
            //
            // m_vConditionPropertyLabel
            //
            this.m_vConditionPropertyLabel.AutoSize = true;
            this.m_vConditionPropertyLabel.Location = new Point(5, 17);
            this.m_vConditionPropertyLabel.Name = "m_vConditionPropertyLabel";
            this.m_vConditionPropertyLabel.Size = new Size(53, 13);
            this.m_vConditionPropertyLabel.TabIndex = 0;
            this.m_vConditionPropertyLabel.Text = "&Property:";
            //
            // m_vRemoveCondition
            //
            this.m_vRemoveCondition.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_vRemoveCondition.Location = new Point(208, 233);
            this.m_vRemoveCondition.Name = "m_vRemoveCondition";
            this.m_vRemoveCondition.Size = new Size(75, 23);
            this.m_vRemoveCondition.TabIndex = 9;
            this.m_vRemoveCondition.Text = "&Remove";
            this.m_vRemoveCondition.UseVisualStyleBackColor = true;
            this.m_vRemoveCondition.Click += new EventHandler(this.ProcessRemoveCondition);
            //
            // m_vUpdateCondition
            //
            this.m_vUpdateCondition.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_vUpdateCondition.Location = new Point(111, 233);
            this.m_vUpdateCondition.Name = "m_vUpdateCondition";
            this.m_vUpdateCondition.Size = new Size(75, 23);
            this.m_vUpdateCondition.TabIndex = 8;
            this.m_vUpdateCondition.Text = "&Update";
            this.m_vUpdateCondition.UseVisualStyleBackColor = true;
            this.m_vUpdateCondition.Click += new EventHandler(this.ProcessUpdateCondition);
            //
            // m_vAddCondition
            //
            this.m_vAddCondition.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_vAddCondition.Location = new Point(10, 233);
            this.m_vAddCondition.Name = "m_vAddCondition";
            this.m_vAddCondition.Size = new Size(75, 23);
            this.m_vAddCondition.TabIndex = 7;
            this.m_vAddCondition.Text = "&Add";
            this.m_vAddCondition.UseVisualStyleBackColor = true;
            this.m_vAddCondition.Click += new EventHandler(this.ProcessAddCondition);
            //
            // m_vConditionsGridView
            //
            this.m_vConditionsGridView.AllowUserToAddRows = false;
            this.m_vConditionsGridView.AllowUserToDeleteRows = false;
            this.m_vConditionsGridView.AllowUserToResizeRows = false;
            this.m_vConditionsGridView.AutoGenerateColumns = false;
            this.m_vConditionsGridView.BackgroundColor = SystemColors.Window;
            this.m_vConditionsGridView.CausesValidation = false;
            this.m_vConditionsGridView.ColumnHeadersHeight = 25;
            this.m_vConditionsGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_vConditionsGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.propertyGridDisplayStringDataGridViewTextBoxColumn,
                this.conditionGridDisplayStringDataGridViewTextBoxColumn,
                this.valueGridDisplayStringDataGridViewTextBoxColumn});
            this.m_vConditionsGridView.DataSource = this.m_vOracleCategoryFilterConditionBindingSource;
            this.m_vConditionsGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.m_vConditionsGridView.EnableHeadersVisualStyles = false;
            this.m_vConditionsGridView.Location = new Point(8, 71);
            this.m_vConditionsGridView.MultiSelect = false;
            this.m_vConditionsGridView.Name = "m_vConditionsGridView";
            this.m_vConditionsGridView.ReadOnly = true;
            vRowHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            vRowHeadersCellStyle.BackColor = SystemColors.Control;
            vRowHeadersCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            vRowHeadersCellStyle.ForeColor = SystemColors.WindowText;
            vRowHeadersCellStyle.SelectionBackColor = SystemColors.Control;
            vRowHeadersCellStyle.SelectionForeColor = SystemColors.WindowText;
            vRowHeadersCellStyle.WrapMode = DataGridViewTriState.True;
            this.m_vConditionsGridView.RowHeadersDefaultCellStyle = vRowHeadersCellStyle;
            this.m_vConditionsGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToFirstHeader;
            this.m_vConditionsGridView.RowTemplate.ReadOnly = true;
            this.m_vConditionsGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.m_vConditionsGridView.Size = new Size(396, 152);
            this.m_vConditionsGridView.TabIndex = 6;
            this.m_vConditionsGridView.RowEnter += new DataGridViewCellEventHandler(this.ProcessSelectCondition);
            this.m_vConditionsGridView.CellEnter += new DataGridViewCellEventHandler(this.ProcessSelectCondition);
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
            this.valueGridDisplayStringDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.valueGridDisplayStringDataGridViewTextBoxColumn.DataPropertyName = "ValueGridDisplayString";
            this.valueGridDisplayStringDataGridViewTextBoxColumn.HeaderText = "Value";
            this.valueGridDisplayStringDataGridViewTextBoxColumn.Name = "valueGridDisplayStringDataGridViewTextBoxColumn";
            this.valueGridDisplayStringDataGridViewTextBoxColumn.ReadOnly = true;
            //
            // m_vValueEditor
            //
            this.m_vValueEditor.AutoValidate = AutoValidate.Disable;
            this.m_vValueEditor.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_vValueEditor.ForeColor = SystemColors.ControlText;
            this.m_vValueEditor.Location = new Point(247, 36);
            this.m_vValueEditor.Name = "m_vValueEditor";
            this.m_vValueEditor.Size = new Size(156, 21);
            this.m_vValueEditor.TabIndex = 5;
            //
            // m_vConditionEditor
            //
            this.m_vConditionEditor.AutoValidate = AutoValidate.Disable;
            this.m_vConditionEditor.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_vConditionEditor.ForeColor = SystemColors.ControlText;
            this.m_vConditionEditor.Location = new Point(127, 36);
            this.m_vConditionEditor.Name = "m_vConditionEditor";
            this.m_vConditionEditor.Size = new Size(114, 21);
            this.m_vConditionEditor.TabIndex = 3;
            //
            // m_vPropertyEditor
            //
            this.m_vPropertyEditor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_vPropertyEditor.DropDownWidth = 152;
            this.m_vPropertyEditor.FormattingEnabled = true;
            this.m_vPropertyEditor.Location = new Point(7, 36);
            this.m_vPropertyEditor.Name = "m_vPropertyEditor";
            this.m_vPropertyEditor.Size = new Size(114, 21);
            this.m_vPropertyEditor.TabIndex = 1;
            this.m_vPropertyEditor.SelectionChangeCommitted += new EventHandler(this.ProcessSelectionChangeCommittedProperty);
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
            this.m_connectionDetailsTabPage.Location = new Point(4, 22);
            this.m_connectionDetailsTabPage.Name = "m_connectionDetailsTabPage";
            this.m_connectionDetailsTabPage.Size = new Size(427, 362);
            this.m_connectionDetailsTabPage.TabIndex = 0;
            this.m_connectionDetailsTabPage.Text = "Connection Details";
            this.m_connectionDetailsTabPage.Validated += new EventHandler(this.ProcessConnectionDetailsPageValidated);
            //
            // m_specifyConnDetailsLabel
            //
            this.m_specifyConnDetailsLabel.Font = new Font("Tahoma", 8.25F);
            this.m_specifyConnDetailsLabel.ImeMode = ImeMode.NoControl;
            this.m_specifyConnDetailsLabel.Location = new Point(9, 9);
            this.m_specifyConnDetailsLabel.Name = "m_specifyConnDetailsLabel";
            this.m_specifyConnDetailsLabel.Size = new Size(322, 23);
            this.m_specifyConnDetailsLabel.TabIndex = 0;
            this.m_specifyConnDetailsLabel.Text = "Specify the following details to add a new connection.";
            this.m_specifyConnDetailsLabel.UseMnemonic = false;
            //
            // m_dataSourceNameLabel
            //
            this.m_dataSourceNameLabel.AutoSize = true;
            this.m_dataSourceNameLabel.Font = new Font("Tahoma", 8.25F);
            this.m_dataSourceNameLabel.ImeMode = ImeMode.NoControl;
            this.m_dataSourceNameLabel.Location = new Point(9, 51);
            this.m_dataSourceNameLabel.Name = "m_dataSourceNameLabel";
            this.m_dataSourceNameLabel.Size = new Size(98, 13);
            this.m_dataSourceNameLabel.TabIndex = 5;
            this.m_dataSourceNameLabel.Text = "&Data source name:";
            this.m_dataSourceNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // m_tnsAliasComboBox
            //
            this.m_tnsAliasComboBox.Font = new Font("Tahoma", 8.25F);
            this.m_tnsAliasComboBox.ItemHeight = 13;
            this.m_tnsAliasComboBox.Location = new Point(165, 47);
            this.m_tnsAliasComboBox.Name = "m_tnsAliasComboBox";
            this.m_tnsAliasComboBox.Size = new Size(159, 21);
            this.m_tnsAliasComboBox.Sorted = true;
            this.m_tnsAliasComboBox.TabIndex = 10;
            this.m_tnsAliasComboBox.TextChanged += new EventHandler(this.OnTnsAliasComboBox_TextChanged);
            //
            // m_nativeAuthRadioButton
            //
            this.m_nativeAuthRadioButton.Font = new Font("Tahoma", 8.25F);
            this.m_nativeAuthRadioButton.ImeMode = ImeMode.NoControl;
            this.m_nativeAuthRadioButton.Location = new Point(9, 83);
            this.m_nativeAuthRadioButton.Name = "m_nativeAuthRadioButton";
            this.m_nativeAuthRadioButton.Size = new Size(279, 21);
            this.m_nativeAuthRadioButton.TabIndex = 15;
            this.m_nativeAuthRadioButton.Text = "Use &Windows integrated authentication";
            this.m_nativeAuthRadioButton.CheckedChanged += new EventHandler(this.OnNativeAuthRadioButton_CheckedChanged);
            //
            // m_passwordAuthRadioButton
            //
            this.m_passwordAuthRadioButton.Checked = true;
            this.m_passwordAuthRadioButton.Font = new Font("Tahoma", 8.25F);
            this.m_passwordAuthRadioButton.ImeMode = ImeMode.NoControl;
            this.m_passwordAuthRadioButton.Location = new Point(9, 123);
            this.m_passwordAuthRadioButton.Name = "m_passwordAuthRadioButton";
            this.m_passwordAuthRadioButton.Size = new Size(279, 21);
            this.m_passwordAuthRadioButton.TabIndex = 20;
            this.m_passwordAuthRadioButton.TabStop = true;
            this.m_passwordAuthRadioButton.Text = "Use &Oracle server authentication:";
            //
            // m_userNameLabel
            //
            this.m_userNameLabel.AutoSize = true;
            this.m_userNameLabel.Font = new Font("Tahoma", 8.25F);
            this.m_userNameLabel.ImeMode = ImeMode.NoControl;
            this.m_userNameLabel.Location = new Point(24, 163);
            this.m_userNameLabel.Name = "m_userNameLabel";
            this.m_userNameLabel.Size = new Size(62, 13);
            this.m_userNameLabel.TabIndex = 25;
            this.m_userNameLabel.Text = "&User name:";
            this.m_userNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // m_userNameTextBox
            //
            this.m_userNameTextBox.Font = new Font("Tahoma", 8.25F);
            this.m_userNameTextBox.Location = new Point(165, 159);
            this.m_userNameTextBox.Name = "m_userNameTextBox";
            this.m_userNameTextBox.Size = new Size(159, 21);
            this.m_userNameTextBox.TabIndex = 30;
            this.m_userNameTextBox.TextChanged += new EventHandler(this.OnUserNameTextBox_TextChanged);
            this.m_userNameTextBox.LostFocus += new EventHandler(this.OnUserNameTextBox_LostFocus);
            //
            // m_passwordTextBox
            //
            this.m_passwordTextBox.Font = new Font("Tahoma", 8.25F);
            this.m_passwordTextBox.ImeMode = ImeMode.NoControl;
            this.m_passwordTextBox.Location = new Point(165, 191);
            this.m_passwordTextBox.Name = "m_passwordTextBox";
            this.m_passwordTextBox.PasswordChar = '*';
            this.m_passwordTextBox.Size = new Size(159, 21);
            this.m_passwordTextBox.TabIndex = 40;
            //
            // m_connectionNameTextBox
            //
            this.m_connectionNameTextBox.Font = new Font("Tahoma", 8.25F);
            this.m_connectionNameTextBox.Location = new Point(165, 295);
            this.m_connectionNameTextBox.Name = "m_connectionNameTextBox";
            this.m_connectionNameTextBox.Size = new Size(159, 21);
            this.m_connectionNameTextBox.TabIndex = 65;
            //
            // m_passwordLabel
            //
            this.m_passwordLabel.AutoSize = true;
            this.m_passwordLabel.Font = new Font("Tahoma", 8.25F);
            this.m_passwordLabel.ImeMode = ImeMode.NoControl;
            this.m_passwordLabel.Location = new Point(24, 195);
            this.m_passwordLabel.Name = "m_passwordLabel";
            this.m_passwordLabel.Size = new Size(57, 13);
            this.m_passwordLabel.TabIndex = 35;
            this.m_passwordLabel.Text = "&Password:";
            this.m_passwordLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // m_savePasswordCheckBox
            //
            this.m_savePasswordCheckBox.Font = new Font("Tahoma", 8.25F);
            this.m_savePasswordCheckBox.ImeMode = ImeMode.NoControl;
            this.m_savePasswordCheckBox.Location = new Point(25, 227);
            this.m_savePasswordCheckBox.Name = "m_savePasswordCheckBox";
            this.m_savePasswordCheckBox.Size = new Size(263, 21);
            this.m_savePasswordCheckBox.TabIndex = 45;
            this.m_savePasswordCheckBox.Text = "&Save password";
            //
            // m_roleLabel
            //
            this.m_roleLabel.AutoSize = true;
            this.m_roleLabel.Font = new Font("Tahoma", 8.25F);
            this.m_roleLabel.ImeMode = ImeMode.NoControl;
            this.m_roleLabel.Location = new Point(9, 267);
            this.m_roleLabel.Name = "m_roleLabel";
            this.m_roleLabel.Size = new Size(32, 13);
            this.m_roleLabel.TabIndex = 50;
            this.m_roleLabel.Text = "&Role:";
            this.m_roleLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // m_roleComboBox
            //
            this.m_roleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_roleComboBox.Font = new Font("Tahoma", 8.25F);
            this.m_roleComboBox.ItemHeight = 13;
            this.m_roleComboBox.Items.AddRange(new object[] {
                "Default",
                "SYSDBA"});
            this.m_roleComboBox.Location = new Point(165, 263);
            this.m_roleComboBox.Name = "m_roleComboBox";
            this.m_roleComboBox.Size = new Size(104, 21);
            this.m_roleComboBox.TabIndex = 55;
            //
            // m_connectionNameLabel
            //
            this.m_connectionNameLabel.AutoSize = true;
            this.m_connectionNameLabel.Font = new Font("Tahoma", 8.25F);
            this.m_connectionNameLabel.ImeMode = ImeMode.NoControl;
            this.m_connectionNameLabel.Location = new Point(9, 299);
            this.m_connectionNameLabel.Name = "m_connectionNameLabel";
            this.m_connectionNameLabel.Size = new Size(94, 13);
            this.m_connectionNameLabel.TabIndex = 60;
            this.m_connectionNameLabel.Text = "&Connection name:";
            this.m_connectionNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // m_tabControl
            //
            this.m_tabControl.Controls.Add(this.m_connectionDetailsTabPage);
            this.m_tabControl.Controls.Add(this.m_vFiltersPage);
            this.m_tabControl.Location = new Point(3, 3);
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            this.m_tabControl.Size = new Size(435, 388);
            this.m_tabControl.TabIndex = 0;
            this.m_tabControl.Selecting += new TabControlCancelEventHandler(this.ProcessSelectingTabPage);
            this.m_tabControl.Selected += new TabControlEventHandler(this.ProcessSelectedFiltersPage);
            //
            // OracleConnectionUIControl
            //
            this.Controls.Add(this.m_tabControl);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "OracleConnectionUIControl";
            this.Size = new Size(447, 404);
            this.HelpRequested += new HelpEventHandler(this.ProcessHelpRequested);
            this.ParentChanged += new EventHandler(this.ProcessParentChanged);
            ((ISupportInitialize)(this.m_vOracleCategoryFilterConditionBindingSource)).EndInit();
            this.m_vFiltersPage.ResumeLayout(false);
            this.m_vFiltersPage.PerformLayout();
            this.m_vConditionsListGroup.ResumeLayout(false);
            this.m_vConditionsListGroup.PerformLayout();
            ((ISupportInitialize)(this.m_vConditionsGridView)).EndInit();
            this.m_connectionDetailsTabPage.ResumeLayout(false);
            this.m_connectionDetailsTabPage.PerformLayout();
            this.m_tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
