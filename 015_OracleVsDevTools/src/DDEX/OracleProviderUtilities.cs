using System;
using System.Diagnostics;
using System.Reflection;
using System.Drawing;
using System.Data.Common;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Data.SqlTypes;

using EnvDTE;
using EnvDTE80;
using Microsoft.Win32;
using VSLangProj;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Designer.Interfaces;
using Microsoft.VisualStudio.OLE.Interop;

using OLEDB = System.Data.OleDb;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using Type = System.Type;
using StackFrame = System.Diagnostics.StackFrame;
using MethodBase = System.Reflection.MethodBase;
using DataProtection = Microsoft.VisualStudio.Data.DataProtection;

namespace Oracle.VsDevTools.DDEX
{
    internal static class OracleProviderUtilities
    {

        //Constants
        public static readonly Guid GUID_ServerExplorer = System.ComponentModel.Design.StandardToolWindows.ServerExplorer;
        internal static Guid s_vFilterSource = OracleProviderInterfaceProviderConstants.s_vOracleDataSource;
        internal static Guid s_vFilterProvider = OracleProviderInterfaceProviderConstants.s_vMELTALINProvider;
        public const string s_vProviderName = "Oracle.DataAccess.Client.1.0";
        public static RunningVSVersion s_vRunningVSVersion = RunningVSVersion.VSVersionNone;

        // Hierarchy root item id and the data connection "connect" command id
        private const int s_vRootItemId = -2;
        private const int s_vDataConnectionConnectCmdId = 12309;

        // Caching
        static private string s_vApplicationDataDirectory = null;
        static private OracleVSGPkg s_vVSGPkg = null;
        static private DataConnectionManager s_vDataConnectionManager = null;
        static private DataExplorerConnectionManager s_vDataExplorerConnectionManager = null;
        static private DataConnectionDialogFactory s_vDataConnectionDialogFactory = null;
        static private Microsoft.VisualStudio.Data.DataViewManager s_vDataViewManager = null;
        static private DataProviderManager s_vDataProviderManager = null;
        static private uint s_vProviderObjectFactoryCookie = 0;
        static private OracleProviderObjectFactory s_vOracleProviderObjectFactory = null;
        static private OracleHierarchyEventHandler s_SEDataConnectionHierarchyEventHandler = null;

        #region Utilities

        static public OracleVSGPkg VSGPkg
        {
            get { return s_vVSGPkg; }
        }

        static public OracleProviderObjectFactory ProviderObjectFactory
        {
            get
            {
                if (s_vOracleProviderObjectFactory == null)
                {
                    s_vOracleProviderObjectFactory = new OracleProviderObjectFactory();
                }

                return s_vOracleProviderObjectFactory;
            }
        }

        static public DataConnectionDialogFactory ConnectionDialogFactory
        {
            get
            {
                if (s_vDataConnectionDialogFactory == null)
                {
                    s_vDataConnectionDialogFactory = OracleProviderInterfaceUtilities.SystemServiceProvider.GetService(typeof(DataConnectionDialogFactory)) as DataConnectionDialogFactory;
                }

                return s_vDataConnectionDialogFactory;
            }
        }

        static public DataConnectionManager ConnectionManager
        {
            get
            {
                if (s_vDataConnectionManager == null)
                {
                    s_vDataConnectionManager = OracleProviderInterfaceUtilities.SystemServiceProvider.GetService(typeof(DataConnectionManager)) as DataConnectionManager;
                }

                return s_vDataConnectionManager;
            }
        }

        static public Microsoft.VisualStudio.Data.DataViewManager ViewManager
        {
            get
            {
                if (s_vDataViewManager == null)
                {
                    s_vDataViewManager = OracleProviderInterfaceUtilities.SystemServiceProvider.GetService(typeof(Microsoft.VisualStudio.Data.DataViewManager)) as Microsoft.VisualStudio.Data.DataViewManager;
                }

                return s_vDataViewManager;
            }
        }

        static public DataExplorerConnectionManager ExplorerConnectionManager
        {
            get
            {
                if (s_vDataExplorerConnectionManager == null)
                {
                    s_vDataExplorerConnectionManager = OracleProviderInterfaceUtilities.SystemServiceProvider.GetService(typeof(DataExplorerConnectionManager)) as DataExplorerConnectionManager;
                }

                return s_vDataExplorerConnectionManager;
            }
        }

        static public DataProviderManager DataProviderManager
        {
            get
            {
                if (s_vDataProviderManager == null)
                {
                    s_vDataProviderManager = OracleProviderInterfaceUtilities.SystemServiceProvider.GetService(typeof(DataProviderManager)) as DataProviderManager;
                }

                return s_vDataProviderManager;
            }
        }

        static public OracleHierarchyEventHandler SEDataConnectionHierarchyEventHandler
        {
            get
            {
                if (s_SEDataConnectionHierarchyEventHandler == null)
                {
                    IVsUIHierarchy ivsUIHier;
                    // The cached handler attaches to whichever hierarchy is commonly selected at
                    // first access. A failed lookup returns null and is retried on the next
                    // access.
                    int retval = OracleProviderInterfaceUtilities.UIHierarchyWindow.FindCommonSelectedHierarchy(1u, out ivsUIHier);

                    if (retval != OracleEXTCom.S_OK || ivsUIHier == null)
                    {
                        return null;
                    }

                    OracleHierarchyEventHandler seDataConnEventHierarchyHandler = new OracleHierarchyEventHandler();
                    retval = seDataConnEventHierarchyHandler.AttachToHierarchy(ivsUIHier);

                    // The handler is cached only when attaching succeeds, so a failed attach is
                    // retried on a later call.
                    if (retval == OracleEXTCom.S_OK)
                    {
                        s_SEDataConnectionHierarchyEventHandler = seDataConnEventHierarchyHandler;
                    }
                }

                return s_SEDataConnectionHierarchyEventHandler;
            }
        }

        static public bool EnableOnlySysDBA
        {
            get
            {
                return OracleProviderInterfaceUtilities.EnableOnlySysDBA;
            }
            set
            {
                OracleProviderInterfaceUtilities.EnableOnlySysDBA = value;
            }
        }

        static public RunningVSVersion VisualStudioVersion
        {
            get
            {
                // The version is parsed once from the first characters of the package version
                // string. A leading '1' maps to VS10 only when followed by '0'; anything else
                // leaves VSVersionNone, which makes the next access parse again.
                if (s_vRunningVSVersion == RunningVSVersion.VSVersionNone)
                {
                    string strVSVersion = VSGPkg.VisualStudioVersion;
                    if (strVSVersion != null && strVSVersion.Length > 0)
                    {
                        switch (strVSVersion[0])
                        {
                            case '7':
                                s_vRunningVSVersion = RunningVSVersion.VSVersion7;
                                break;

                            case '8':
                                s_vRunningVSVersion = RunningVSVersion.VSVersion8;
                                break;

                            case '9':
                                s_vRunningVSVersion = RunningVSVersion.VSVersion9;
                                break;

                            case '1':
                                if (strVSVersion.Length > 1)
                                {
                                    if (strVSVersion[1] == '0')
                                        s_vRunningVSVersion = RunningVSVersion.VSVersion10;
                                    break;
                                }
                                break;

                            default:
                                s_vRunningVSVersion = RunningVSVersion.VSVersionNone;
                                break;
                        }
                    }
                }
                return s_vRunningVSVersion;
            }
        }

        static public string ApplicationDataDirectory
        {
            get
            {

                // A failed shell query caches an empty string, so later calls return "" without
                // querying again; only null triggers the lookup.
                if (s_vApplicationDataDirectory == null)
                {
                    IVsShell shellSVC = VSGPkg.ServiceProvider.GetIVsShell();
                    object szAppDatadirectory;

                    int retVal = shellSVC.GetProperty((int)__VSSPROPID.VSSPROPID_AppDataDir, out szAppDatadirectory);

                    if (retVal != OracleEXTCom.S_OK)
                    {
                        s_vApplicationDataDirectory = string.Empty;
                    }
                    else
                    {
                        s_vApplicationDataDirectory = szAppDatadirectory as string;
                    }
                }
                return s_vApplicationDataDirectory;
            }
        }
        #endregion

        #region Provider Initialization / Uninitialization Functions

        /// <summary>
        /// The first package passed wins; later calls are ignored until UninitializeProvider clears
        /// it.
        /// </summary>
        static public void InitializeProvider(OracleVSGPkg pkg)
        {
            // If already initialized, do not do anything
            if (s_vVSGPkg == null)
            {
                s_vVSGPkg = pkg;
           }
        }

        static public void UninitializeProvider()
        {
            // Teardown order: the interface library is uninitialized first, then connection data
            // is saved before the persistent-data class is uninitialized, and the hierarchy
            // handler is detached before the object factory is revoked. Nothing runs if the
            // provider was never initialized.
            if (s_vVSGPkg != null)
            {
                // Uninitialize DDEX Interface library
                OracleProviderInterfaceUtilities.UninitializeProvider(DbProvider.OracleDataAccessDbProvider);

                // Save the connection persistent data
                OracleProviderPersistentData.ProviderConnectionPersistentData.Save(OracleProviderPersistentData.ProviderConnectionDataFile);

                // Uninitialize the OracleProviderPersistentData class
                OracleProviderPersistentData.Uninitialize();

                // Detach from the DataConnection Hierarchy, if attached
                if (s_SEDataConnectionHierarchyEventHandler != null) {
                    s_SEDataConnectionHierarchyEventHandler.DetachFromHierarchy();
                    s_SEDataConnectionHierarchyEventHandler = null;
                }

                // Unregister DataObjectFactory
                IProfferService proffSVC = null;

                proffSVC = (IProfferService)s_vVSGPkg.ServiceProvider.GetService(typeof(SProfferService), typeof(IProfferService));
                OracleSVCDbg.ThrowIf(proffSVC == null);

                // Revoking with the stored cookie must succeed; the cookie is zeroed afterwards so
                // it is not revoked twice.
                int retVal = proffSVC.RevokeService(s_vProviderObjectFactoryCookie);
                OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(retVal));
                s_vProviderObjectFactoryCookie = 0;

                s_vVSGPkg = null;
            }
        }
        #endregion

        #region Server Connection/Explorer Connection Functions

        /********************
        * Caller    : Packages
        * Function  : Lauches Add Connection dialog
        * Output    : string, name of the newly added connection
        *             Guid , Returns the the guid of the provider here
        * Returns   : true, if a new connection was added
        *             false, if an existing connection got selected
        *********************/
        static public bool LaunchAddConnectionDialog(bool bOpenConnection, out string strNewConnName, out Guid provider)
        {
            // Returns true only when a new explorer connection was added. Selecting a connection
            // string that already exists returns false but still reports its display name.
            bool retVal = false;

            strNewConnName = null;
            provider = s_vFilterProvider;

            // Create connection dialog
            DataConnectionDialog DCD = ConnectionDialogFactory.CreateConnectionDialog();


            // Adding Oracle Filtering callback
            // This enables filtering on the drop down list inside Server Explorer's Add Connection Dialog
            // Note that this drop down list is NOT the same as the Provider Info page's data source/provider 
            DCD.AddSources(new DataConnectionDialogFilterCallback(DataSourceFilter));


            // Fill up the dialog into Oracle's data source / provider type
            DCD.SelectedSource = s_vFilterSource;


            //Above two lines [in DCD.AddSources() and DCD.SelectedSource] are used to customize Server Explorer's Add Connection dialog 

            DCD.SelectedProvider = s_vFilterProvider;

            // Launch Dialog - show data conn dialog
            DataConnection DC = DCD.ShowDialog(bOpenConnection);

            // Check if there was a wellformed datasource created, by user, in the newly launched SE "AddConnection" dialog
            if (DC != null)
            {
                //Extract Connection name from the OracleConnectionSupport object
                strNewConnName = (DC.ConnectionSupport as OracleConnectionSupport).ConnectionPersistentData.ConnectionDataProperties.ConnectionName;

                if (strNewConnName != null && strNewConnName.Length > 0)
                {
                    // User did not cancel the dialog   

                    // Check to see if the new connection exists "under the covers" (not necessarily appearing in Server Explorer),
                    // with the same connection string
                    DataExplorerConnection DEC = ExplorerConnectionManager.FindConnection(s_vFilterProvider, DC.EncryptedConnectionString, true);

                    // If no existing connection found, proceed creating a new connection - and adding it to explorer connection manager
                    if (DEC == null)
                    {
                        retVal = true;
                        DEC = ExplorerConnectionManager.AddConnection(strNewConnName, DC.Provider, DC.EncryptedConnectionString, true);
                    }

                    // If there was a new connection, or an existing connection matching the id of the new connection
                    if (DEC != null)
                    {
                        // Update the Connection Name
                        strNewConnName = DEC.DisplayName;

                        // If the connection was opened already, use it, else, open it
                        DataViewHierarchyAccessor DVHA = new DataViewHierarchyAccessor(DEC.Hierarchy);

                        if (DVHA != null)
                        {
                            DataConnection dcTemp = DVHA.Connection;
                            
                            // Only a closed connection gets the connect command on the root item;
                            // an already open one is left as it is.
                            if (dcTemp!=null && dcTemp.State == DataConnectionState.Closed)
                            {
                                // Refresh-Reconnect
                                DVHA.ExecuteCommand(s_vRootItemId, new Microsoft.VisualStudio.Data.OleCommand(OracleEXTVs.guidDataCmdId, s_vDataConnectionConnectCmdId));
                            }
                        }
                    }
                }                
                else
                {
                    strNewConnName = null;
                }

            }
           
            // The connection-name out parameter is null when the dialog was cancelled or produced
            // an empty name.
            DC = null;

            return retVal;
        }


        /********************
        * Caller    : OL Explorer, Packages
        * Function  : Lauches Apply Filters dialog - for IDE Calls
        * Output    : None
        * Returns   : None
        *********************/
        static public void LaunchApplyFiltersDialog(DataConnection dc)
        {
            if (dc != null)
            {

                // Create connection dialog
                DataConnectionDialog DCD = ConnectionDialogFactory.CreateConnectionDialog();


                // Set DCD.Title (The title of the dialog - in this case it is "ApplyFilters")
                DCD.Title = OracleSVCRes.GetString(OracleRESStr.DialogCaptionApplyFilters);


                // Adding Oracle Filtering callback
                // This enables filtering on the drop down list inside Server Explorer's Add Connection Dialog
                // Note that this drop down list is NOT the same as the Provider Info page's data source/provider 
                DCD.AddSources(new DataConnectionDialogFilterCallback(DataSourceFilter));


                // Fill up the dialog into Oracle's data source / provider type
                DCD.SelectedSource = s_vFilterSource;

                //Above two lines [in DCD.AddSources() and DCD.SelectedSource] are used to customize Server Explorer's Add Connection dialog 

                DCD.SelectedProvider = s_vFilterProvider;

                // Set start-tab to "Apply Filters" tab
                OracleConnectionUIControl.ControlInputState.StartWithApplyFiltersTab = true;


                // Passing connectionstring to DCD - from input connection
                // Need to use EncryptedConnectionString inorder to preserve preferred credentials in DCD
                DCD.EncryptedConnectionString = dc.EncryptedConnectionString;

                // Launch Dialog - show data conn dialog
                DataConnection newDataConnectionGenerated = DCD.ShowDialog(true);

                // Refreshing the explorer connection is necessary only if the new connection generated was "non-null"
                if (newDataConnectionGenerated != null)
                {

                    // Find existing DataExplorerConnection
                    DataExplorerConnection dataExplorerConnection = ExplorerConnectionManager.FindConnection(newDataConnectionGenerated.Provider, newDataConnectionGenerated.EncryptedConnectionString, true);

                    // Create explorer connection, if no existing connection found
                    if (dataExplorerConnection == null)
                    {
                        // User has changed something which defines connection-identity like database, data source, user
                        // Need to remove old explorer connection entry and add a new explorer connection entry to get refresh

                        // Get Connection name to "re-use" and create a new explorer connection entry
                        string generatedExplorerConnectionName = (newDataConnectionGenerated.ConnectionSupport as OracleConnectionSupport).ConnectionPersistentData.ConnectionDataProperties.ConnectionName;

                        // Ensuring that the connection name is not null/empty - else use the old connection name
                        if (generatedExplorerConnectionName == null || generatedExplorerConnectionName.Length ==0)
                        {
                            generatedExplorerConnectionName = (dc.ConnectionSupport as OracleConnectionSupport).ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
                        }

                        // Remove old explorer connection
                        ExplorerConnectionManager.RemoveConnection(ExplorerConnectionManager.FindConnection(dc.Provider, dc.EncryptedConnectionString, true));

                        // Add new explorer connection with new connection name and new connection string
                        dataExplorerConnection = ExplorerConnectionManager.AddConnection(generatedExplorerConnectionName, newDataConnectionGenerated.Provider, newDataConnectionGenerated.EncryptedConnectionString, true);

                        // Connect to the connection
                        DataViewHierarchyAccessor dva = new DataViewHierarchyAccessor(dataExplorerConnection.Hierarchy);

                        dva.ExecuteCommand(s_vRootItemId, new Microsoft.VisualStudio.Data.OleCommand(OracleEXTVs.guidDataCmdId, s_vDataConnectionConnectCmdId));
                    }

                    // Select newly created connection if user created new - or selected one from existing list
                    ExplorerConnectionManager.SelectConnection(dataExplorerConnection);
                }

            }

        }

        /********************
        * Caller    : OL Explorer, Packages
        * Function  : Lauches Connection Filters dialog - for SE Calls
        * Output    : None
        * Returns   : None
        *********************/
        static public void LaunchConnectionFiltersDialog(DataViewHierarchyAccessor dva, int nodeId)
        {
            // Derive filter-category-type from object-type-name
            OracleFilterCategoryType filterCategoryType;
            string ownerSchemaName = OracleEventCommandHandler.GetOwnerSchemaName(dva, nodeId);
            DataConnection dataConnection = dva.Connection;
            OracleConnectionSupport ocs = dataConnection.ConnectionSupport as OracleConnectionSupport;
            string objectTypeName = dva.GetObjectType(nodeId);
            OracleProviderTypes providerObjectType = OracleProviderTypeNames.GetProviderObjectType(objectTypeName);

            switch (providerObjectType)
            {
                case OracleProviderTypes.AssembliesType:
                    filterCategoryType = OracleFilterCategoryType.Assemblies;
                    break;

                case OracleProviderTypes.FunctionsType:
                    filterCategoryType = OracleFilterCategoryType.Functions;
                    break;

                case OracleProviderTypes.Java_ClassesType:
                    filterCategoryType = OracleFilterCategoryType.JavaClasses;
                    break;

                case OracleProviderTypes.PackagesType:
                    filterCategoryType = OracleFilterCategoryType.Packages;
                    break;

                case OracleProviderTypes.ProceduresType:
                    filterCategoryType = OracleFilterCategoryType.Procedures;
                    break;

                case OracleProviderTypes.RolesType:
                    filterCategoryType = OracleFilterCategoryType.Roles;
                    break;

                case OracleProviderTypes.SequencesType:
                    filterCategoryType = OracleFilterCategoryType.Sequences;
                    break;

                case OracleProviderTypes.SynonymsType:
                    filterCategoryType = OracleFilterCategoryType.Synonyms;
                    break;

                case OracleProviderTypes.TablesType:
                    filterCategoryType = OracleFilterCategoryType.Tables;
                    break;

                case OracleProviderTypes.UserDataTypesType:
                    filterCategoryType = OracleFilterCategoryType.UDTs;
                    break;

                case OracleProviderTypes.SchemasType:
                case OracleProviderTypes.UsersType:
                    filterCategoryType = OracleFilterCategoryType.Users;
                    break;

                case OracleProviderTypes.ViewsType:
                    filterCategoryType = OracleFilterCategoryType.Views;
                    break;

                case OracleProviderTypes.XML_SchemasType:
                    filterCategoryType = OracleFilterCategoryType.XMLSchemas;
                    break;

                case OracleProviderTypes.QueuesType:
                    filterCategoryType = OracleFilterCategoryType.Queues;
                    break;

                case OracleProviderTypes.QueueTablesType:
                    filterCategoryType = OracleFilterCategoryType.QueueTables;
                    break;

                case OracleProviderTypes.ADDMTasksType:
                    filterCategoryType = OracleFilterCategoryType.ADDMTasks;
                    break;

                case OracleProviderTypes.AWRSnapshotsType:
                    filterCategoryType = OracleFilterCategoryType.AWRSnapshots;
                    break;

                // Object types without their own filter category fall back to the connection-level
                // filter.
                default:
                    filterCategoryType = OracleFilterCategoryType.Connection;
                    break;
            }

            // An owner schema that could not be found becomes an empty string rather than staying
            // null.
            if (ownerSchemaName == null)
            {
                ownerSchemaName = string.Empty;
            }

            // Create connection dialog
            DataConnectionDialog DCD = ConnectionDialogFactory.CreateConnectionDialog();


            // Set DCD.Title (The title of the dialog - the conditions dialog caption)
            DCD.Title = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogCaption);


            // Adding Oracle Filtering callback
            // This enables filtering on the drop down list inside Server Explorer's Add Connection Dialog
            // Note that this drop down list is NOT the same as the Provider Info page's data source/provider 
            DCD.AddSources(new DataConnectionDialogFilterCallback(DataSourceFilter));


            // Fill up the dialog into Oracle's data source / provider type
            DCD.SelectedSource = s_vFilterSource;


            //Above two lines [in DCD.AddSources() and DCD.SelectedSource] are used to customize Server Explorer's Add Connection dialog 

            DCD.SelectedProvider = s_vFilterProvider;

            // Set User-input-state for DCD UserCtrl | Connprops | UIControl | ....
            // DDEX provider searches this static-structure, so can keep it static and initialized all time
            OracleConnectionUIControl.ControlInputState.StartWithApplyFiltersTab = true;
            // The filter category and view are passed to the dialog through static state because
            // the dialog creates its own UI control.
            OracleConnectionUIControl.ControlInputState.SelectedFilterEntity = filterCategoryType;
            OracleConnectionUIControl.ControlInputState.SelectedHierarchyView = dva.SelectedDataView;


            // Passing connectionstring to DCD - from input connection
            // Need to use EncryptedConnectionString inorder to preserve preferred credentials in DCD
            DCD.EncryptedConnectionString = dataConnection.EncryptedConnectionString;


            // Launch Dialog - show data conn dialog
            DataConnection newDataConnection = DCD.ShowDialog(true);

            // Refreshing the explorer connection is necessary only if the new connection generated was same as original connection
            if (newDataConnection == dataConnection)
            {
                // Same connection; different filters - programmatically expand the item
                OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(dva.Hierarchy, (uint)nodeId, EXPANDFLAGS.EXPF_ExpandFolder);
            }
        }

        /********************
        * Caller    : launchmrudialog
        * Function  : Returns list of oracle connections found in SE
        * Returns   : Oracle Datatype Connections if found, else, null
        *********************/
        static public DataConnection[] GetOracleConnections()
        {
            DataConnection dataConn = null;

            // Dynamically sized array, though capacity can be started with initial capacity
            List<DataConnection> connectionsLst = new List<DataConnection>();

            foreach (DataExplorerConnection dataExplorerConnection in ExplorerConnectionManager)
            {
                // Only connections of this provider are included; CompareTo equal to 0 means the
                // GUIDs are equal.
                if (OracleProviderUtilities.s_vFilterProvider.CompareTo(dataExplorerConnection.Provider) == 0)
                {
                    dataConn = ConnectionManager.GetDataConnection(OracleProviderUtilities.s_vFilterProvider, dataExplorerConnection.EncryptedConnectionString, true);

                    // Current assumption -> 1 oracle SE connection will get only 1 (valid or null) datatype connection
                    if (dataConn != null)
                    {
                        connectionsLst.Add(dataConn);
                    }
                }
            }// end-foreach-Dataexplorerconnection

            // Return null - if no connections found
            if (connectionsLst.Count == 0)
            {
                return null;
            }
            else
            {
                DataConnection[] connectionsArray = new DataConnection[connectionsLst.Count];
                connectionsLst.CopyTo(connectionsArray);

                return connectionsArray;
            }
        }

        /********************
        * Function  : Returns the explorer connections of the Oracle provider
        * Returns   : array of explorer connections, empty if none found
        *********************/
        static public DataExplorerConnection[] GetExplorerOracleConnections()
        {
            List<DataExplorerConnection> connectionsLst = new List<DataExplorerConnection>();
            DataExplorerConnectionManager explorerConnectionManager = ExplorerConnectionManager;

            // If the service is unavailable, an empty array is returned instead of throwing.
            if (explorerConnectionManager != null)
            {
                foreach (DataExplorerConnection dataExplorerConnection in explorerConnectionManager)
                {
                    if (OracleProviderUtilities.s_vFilterProvider.CompareTo(dataExplorerConnection.Provider) == 0)
                    {
                        connectionsLst.Add(dataExplorerConnection);
                    }
                }
            }

            return connectionsLst.ToArray();
        }

        #endregion

        #region Misc Functions

        /********************
        * Callee    : Oracle Add Connection SE dialog callback filter - for both C# SE and OL SE
        * Function  : Filters connection lists based on the provider
        * Returns   : TRUE - if the provider is the Oracle filter provider
        *             FALSE - all other cases
        *********************/
        static private bool DataSourceFilter(Guid source, Guid provider)
        {
            if (OracleProviderUtilities.s_vFilterProvider.CompareTo(provider) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }        

        /********************
        * Callee    : Packages SP
        * Function  : Returns packages connection based on connection id
        * Return    : If found, oracle packages connection, else null
        *********************/
        static public OracleUILConn FindPackageConnection(string connId)
        {
            DataExplorerConnection dataExplorerConnection = OracleProviderUtilities.FindExplorerConnection(connId);

            if (dataExplorerConnection != null)
            {
                DataConnection dataConnection = OracleProviderUtilities.ConnectionManager.GetDataConnection(s_vFilterProvider, dataExplorerConnection.EncryptedConnectionString, true);

                if (dataConnection != null)
                {
                    return (dataConnection.ConnectionSupport as OracleConnectionSupport).UILConnection;
                }
            }

            return null;
        }

        // Return - If found, oracle packages connection, else null
        static public OracleUILConn FindPackageConnectionByName(string connName)
        {           
            DataConnection dataConnection = null;
            OracleUILConn uiConn = null;

            // Find if we already have the connection loaded in explorer
            foreach (DataExplorerConnection dataExplorerConnection in OracleProviderUtilities.ExplorerConnectionManager)
            {
                if (OracleProviderUtilities.s_vFilterProvider.CompareTo(dataExplorerConnection.Provider) == 0)
                {
                    dataConnection = OracleProviderUtilities.ConnectionManager.GetDataConnection(s_vFilterProvider, dataExplorerConnection.EncryptedConnectionString, true);

                    if (dataConnection != null)
                    {
                        uiConn = (dataConnection.ConnectionSupport as OracleConnectionSupport).UILConnection;

                        // Name comparison here is exact and case-sensitive, unlike the id lookup;
                        // the first match is returned.
                        if (uiConn.Name == connName)
                        {
                            return uiConn;
                        }
                    }
                }
            }
            
            return null;
        }
        
        // Return - If found, oracle packages connection, else null
        static public OracleUILConn GetPackageConnectionByName(string connName)
        {
            // Get explorer connection object
            DataExplorerConnection dataExplorerConnection = ExplorerConnectionManager.FindConnection(connName);

            // Proceed only if connection is found
            if (dataExplorerConnection != null)
            {
                // Using data exp conn get data conn object
                DataViewHierarchyAccessor DVHA = new DataViewHierarchyAccessor(dataExplorerConnection.Hierarchy);

                DataConnection dataConn = DVHA.Connection;

                if (dataConn != null)
                {
                    if (dataConn.State == DataConnectionState.Closed)
                    {
                        // Refresh-Reconnect
                        DVHA.ExecuteCommand(s_vRootItemId, new Microsoft.VisualStudio.Data.OleCommand(OracleEXTVs.guidDataCmdId, s_vDataConnectionConnectCmdId));
                    }

                    // Using data conn object get connSupport obj
                    OracleConnectionSupport ocs = dataConn.ConnectionSupport as OracleConnectionSupport;

                    // Using OracleConnectionSuppport get packages UILConnection
                    return ocs.UILConnection;
                }
            }
            return null;
            
        }        

        // Return - The Oracle explorer connection whose identifier matches the given id, else null
        static public DataExplorerConnection FindExplorerConnection(string connId)
        {
            DataExplorerConnection[] oracleConnections = GetExplorerOracleConnections();

            foreach (DataExplorerConnection explorerConn in oracleConnections)
            {               
                string connIdTemp = (new OracleConnectionProperties(DataProtection.DecryptString(explorerConn.EncryptedConnectionString))).Identifier;
                // Identifiers are compared case-insensitively. Each candidate's connection string
                // is decrypted to read its identifier, and the first match wins.
                if (0 == string.Compare(connIdTemp, connId, StringComparison.InvariantCultureIgnoreCase))
                {
                    return explorerConn;
                }
            }

            // Not found
            return null;
        }

        /********************
        * Caller    : Packages UI Hanlders [No Warnings for Exceptions]
        * Function  : Returns connection persistent data
        * Return    : instance of connection persistent data, if found, else null
        *********************/
        static public OracleConnectionPersistentData GetProviderConnectionPersistentData(DataExplorerConnection dataExpConn)
        {
            OracleConnectionPersistentData providerConnectionPersistentData = null;

            // Any failure, including a decryption error or a connection string missing from the
            // dictionary, yields null instead of an exception.
            try
            {
                string decryptedConnectionString = DataProtection.DecryptString(dataExpConn.EncryptedConnectionString);
                providerConnectionPersistentData = OracleProviderPersistentData.ProviderConnectionPersistentData.ConnectionPersistentDataDictionary[decryptedConnectionString];
            }
            catch
            {
                providerConnectionPersistentData = null;
            }

            return providerConnectionPersistentData;
        }      
        
        static public string GetExplorerConnectionIdFromConnectionName(string connName)
        {
            foreach (DataExplorerConnection dataExpConn in GetExplorerOracleConnections())
            {
                // Display names are compared case-insensitively here, but GetConnectionString
                // compares them exactly.
                if (0 == string.Compare(dataExpConn.DisplayName, connName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return (new OracleConnectionProperties(DataProtection.DecryptString(dataExpConn.EncryptedConnectionString))).Identifier;
                }
            }

            return null;
        }

        static public string[] GetExplorerOracleConnectionIdentifierList()
        {
            DataExplorerConnection[] oracleConnections = GetExplorerOracleConnections();

            if (oracleConnections == null)
            {
                return new string[0];
            }

            string[] connIds = new string[oracleConnections.Length];
            int i=0;
            foreach (DataExplorerConnection dataExpConn in oracleConnections)
            {
                connIds[i++] = (new OracleConnectionProperties(DataProtection.DecryptString(dataExpConn.EncryptedConnectionString))).Identifier;
            }
            
            return connIds;
        }

        static public string[] GetExplorerOracleConnectionNameList()
        {
            DataExplorerConnection[] oracleConnections = GetExplorerOracleConnections();

            if (oracleConnections == null)
            {
                return new string [0];
            }

            string[] connNames = new string[oracleConnections.Length];
            int i=0;
            foreach (DataExplorerConnection dataExpConn in oracleConnections)
            {
                connNames[i++] = dataExpConn.DisplayName;
            }
            
            return connNames;
        }
              
        static public int GetExplorerOracleConnectionDebugOrder(string connId)
        {
            // -1 is returned when the id matches no connection or the connection has no persistent
            // data, so it is distinct from 0, which means unordered.
            int debugOrder = -1;
            DataExplorerConnection dataExpConn = FindExplorerConnection(connId);

            if (dataExpConn != null)
            {
                OracleConnectionPersistentData ocpd = GetProviderConnectionPersistentData(dataExpConn);
                if (ocpd != null)
                {
                    debugOrder = ocpd.ConnectionDataProperties.DebugOrder;
                }
            }

            return debugOrder;
        }

        static public void SetExplorerOracleConnectionDebugOrder(string connId, int orderToSet)
        {
            DataExplorerConnection dataExpConn = FindExplorerConnection(connId);

            if (dataExpConn != null)
            {
                OracleConnectionPersistentData ocpd = GetProviderConnectionPersistentData(dataExpConn);

                if (ocpd != null)
                {
                    ocpd.ConnectionDataProperties.DebugOrder = orderToSet;
                }
            }
        }

        /// <summary>
        /// Fills the caller's sortedItems with connections that have a nonzero debug order, sorted
        /// ascending, and returns the rest as an array. Connections without persistent data are
        /// left out of both.
        /// </summary>
        static public object[] GetExplorerOracleConnectionDebugOrderList(ArrayList sortedItems)
        {
            ArrayList unsortedItems = new ArrayList();
            ArrayList debugOrderArray = new ArrayList();

            foreach (DataExplorerConnection dataExpConn in GetExplorerOracleConnections())
            {
                OracleConnectionPersistentData ocpd = GetProviderConnectionPersistentData(dataExpConn);
                if (ocpd != null)
                {
                    OracleUIVOptionsPLSQLDebugPage.AvailableConnectionsItem aci = new OracleUIVOptionsPLSQLDebugPage.AvailableConnectionsItem();

                    aci.ConnName = dataExpConn.DisplayName;
                    int debugOrder = ocpd.ConnectionDataProperties.DebugOrder;
                    aci.OraProvConnDebugProperties.DebugOrder = debugOrder;
                    aci.OraProvConnDebugProperties.ConnId = (new OracleConnectionProperties(DataProtection.DecryptString(dataExpConn.EncryptedConnectionString))).Identifier;

                    // Debug order 0 means unordered; those items are returned separately and never
                    // placed in sortedItems.
                    if (debugOrder == 0)
                    {
                        unsortedItems.Add(aci);
                        continue;
                    }

                    // Keeps debugOrderArray sorted ascending and inserts each item into
                    // sortedItems at the same index, so the caller's list ends up ordered by debug
                    // order. This holds only if sortedItems starts empty, since its indexes must
                    // match debugOrderArray.
                    int srchidx = debugOrderArray.BinarySearch(debugOrder);

                    if (srchidx < 0)
                    {
                        // BinarySearch returns the bitwise complement of the insertion point when
                        // the value is absent, e.g. -3 becomes index 2. When the value is present,
                        // the new item goes at the found index, ahead of that match.
                        srchidx = ~srchidx;      // since it is not found we get the index of the nearest, we need to get the insertion index back using the ~
                    }

                    debugOrderArray.Insert(srchidx, debugOrder);
                    sortedItems.Insert(srchidx, aci);
                }
            }



            object[] unsortedItemsArray = new object[unsortedItems.Count];

            if (unsortedItems.Count > 0)
            {
                unsortedItems.CopyTo(unsortedItemsArray);
            }

            return unsortedItemsArray;
        }

        static public bool GetConnectionString(string connName, out string strDisplayConnString, out string strConnString)
        {
            // Returns the DISPLAY connection-string and the ENCRYPTED password connection-string back to caller

            OracleConnectionProperties oracleConnectionProperties = null;
            GetConnectionString(connName, out strDisplayConnString, out strConnString, out oracleConnectionProperties);


            if (oracleConnectionProperties == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        
        static public void GetConnectionString(string connName, out string strDisplayConnString, out string strConnString, out OracleConnectionProperties oraConnProps)
        {
            strDisplayConnString = null;
            strConnString = null;
            oraConnProps = null;

            DataExplorerConnection[] oracleConnections = GetExplorerOracleConnections();

            foreach (DataExplorerConnection dataExpConn in oracleConnections)
            {
                // displayName is same as connection name
                if (dataExpConn.DisplayName.CompareTo(connName) == 0)
                {
                    oraConnProps = new OracleConnectionProperties(dataExpConn.EncryptedConnectionString,true);

                    if (oraConnProps == null)
                    {
                        break;
                    }

                    // The display string is taken before pooling is changed, so it reflects the
                    // stored settings.
                    strDisplayConnString = oraConnProps.ToDisplayString();

                    // Pooling is being explicitly disabled - SQLcommands always need real-orasession and NOT pooled-orasession from MELTALINConnectionPool
                    oraConnProps.Pooling = false;

                    strConnString = oraConnProps.ToFullString();

                    return;
                }
            }
            
            return;
        }

        static public void GetConnectionNamesFromSE(bool bOnlySysdbaConns, out string[] connArray)
        {
            connArray = new string[0];
            
            DataExplorerConnection[] oracleConnections = GetExplorerOracleConnections();
            if (oracleConnections == null || oracleConnections.Length == 0)
            {
                return;
            }

            ArrayList tempConnList = new ArrayList();

            OracleConnectionProperties oCP;
            foreach (DataExplorerConnection dataExpConn in oracleConnections)
            {
                if (bOnlySysdbaConns)
                {
                    oCP = new OracleConnectionProperties(dataExpConn.EncryptedConnectionString,true);
                    // Only connections whose DBA privilege is SYSDBA, in any casing, are kept when
                    // filtering is requested.
                    if (string.Compare(oCP.DBAPrivilege, "SYSDBA", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        tempConnList.Add(dataExpConn.DisplayName);
                    }
                    oCP = null;
                }
                else
                {
                    tempConnList.Add(dataExpConn.DisplayName);
                }
            }

            if (tempConnList.Count > 0)
            {
                connArray = new string[tempConnList.Count];
                tempConnList.CopyTo(connArray);
                // Names are returned sorted. The id/name variant below keeps explorer order so its
                // two arrays stay index-aligned.
                Array.Sort(connArray);
                tempConnList = null;
            }
            
            oracleConnections = null;
        }
    
        static public void GetConnectionIdsNamesFromSE(bool bOnlySysdbaConns, out string[] connIds, out string[] connNames)
        {
            connIds = new string[0];
            connNames = new string[0];

            DataExplorerConnection[] oracleConnections = GetExplorerOracleConnections();
            if (oracleConnections == null || oracleConnections.Length == 0)
            {
                return;
            }

            ArrayList connIdsArrayList = new ArrayList();
            ArrayList connNamesArrayList = new ArrayList();

            OracleConnectionProperties oCP;
            foreach (DataExplorerConnection dataExpConn in oracleConnections)
            {
                oCP = new OracleConnectionProperties(dataExpConn.EncryptedConnectionString, true);
                if (bOnlySysdbaConns)
                {                    
                    if (string.Compare(oCP.DBAPrivilege, "SYSDBA", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        connIdsArrayList.Add(oCP.Identifier);
                        connNamesArrayList.Add(dataExpConn.DisplayName);
                    }
                }
                else
                {
                    // Ids and names are added together, so connIds[i] always belongs to
                    // connNames[i].
                    connIdsArrayList.Add(oCP.Identifier);
                    connNamesArrayList.Add(dataExpConn.DisplayName);
                }
            }
            connIds = new string[connIdsArrayList.Count];
            connIdsArrayList.CopyTo(connIds);
            connNames = new string[connNamesArrayList.Count];
            connNamesArrayList.CopyTo(connNames);

            connIdsArrayList = null;
            connNamesArrayList = null;
            oracleConnections = null;
        }

        static public OracleUILConn GetUILConnection(string connId)
        {
            OracleUILConn ouilConn = null;

            DataExplorerConnection dataExpConn = FindExplorerConnection(connId);

            if (dataExpConn != null)
            {
                DataViewHierarchyAccessor DVHA = new DataViewHierarchyAccessor(dataExpConn.Hierarchy);

                DataConnection dataConn = DVHA.Connection;

                // The connection is opened directly here; other lookups use the connect command
                // instead.
                if (dataConn != null && dataConn.State == DataConnectionState.Closed)
                {
                    dataConn.Open();
                }

                if (dataConn != null)
                {
                    ouilConn = (dataConn.ConnectionSupport as OracleConnectionSupport).UILConnection;
                }
            }

            return ouilConn;
        }

        //Caller - MiscForUIHelpers.cs
        static public byte[] ParseHexStringRepresentationToByteArray(string byteArrayStringRepresentation)
        {
            // A null input returns null rather than an empty array.
            if (byteArrayStringRepresentation == null)
            {
                return null;
            }

            int outCounter = 0;

            //byteccounter is the total length of the passed bytearray 'string representation'
            int byteccounter = byteArrayStringRepresentation.Length;
           
            // Each byte is represented by 2 "chars" - so add one for odd length cases
            byte[] ba_tempOutputBytes = new byte[((byteccounter + 1)/2)];
            
            char current_char;

            // Represents the byte being built from two hex characters
            int currentByte = 0;
            int ucHalfByte = 0;

            int inCounter; //Counter for the string to be parsed

            // Hex parser state machine: ucHalfByte is 0 before the first nibble of a byte and 1
            // after it; the second nibble completes the byte and resets both. Example "0A ff"
            // gives 0x0A, 0xFF.
            for (inCounter = 0; inCounter < byteccounter; inCounter ++)
            {
                current_char = byteArrayStringRepresentation[inCounter];

                // Whitespace ends a pending single nibble as its own byte, so "A B" gives 0x0A,
                // 0x0B rather than 0xAB; whitespace with no pending nibble is skipped.
                if (Char.IsWhiteSpace(current_char))
                {
                    //Reset....
                    if (ucHalfByte == 1)
                    {
                        ba_tempOutputBytes[outCounter++] = (byte)currentByte;

                        //Reset to 0
                        currentByte = 0;

                        // Reset to 0;
                        ucHalfByte = 0;
                    }

                    continue;
                }

                if (Char.IsDigit(current_char))
                {
                    if (ucHalfByte == 0)
                    {
                        // '9' - '0' = 9 etc
                        currentByte = (int)(current_char - '0');
                    }
                    else
                    {
                        // Shift the first nibble and add the second one
                        currentByte = ((currentByte << 4)| (int)(current_char - '0'));
                    }

                    if (ucHalfByte == 1)
                    {
                        // Output/Maintain the [valid byte-representation]
                        ba_tempOutputBytes[outCounter++] = (byte)currentByte;

                        // Make it to 0 - as the final output was computed and recorded above
                        currentByte = 0;

                        // make its value back to 0
                        ucHalfByte = 0;
                    }
                    else
                    {
                        ucHalfByte = 1;
                    }

                    continue;             
                }


                if (current_char >= 'a' && current_char <= 'f')
                {                    

                    if (ucHalfByte == 0)
                    {
                        // 'b' - 'a' + 10 = 11 etc
                        currentByte = (int)(current_char - 'a' + 10);
                    }
                    else
                    {
                        // Shift the first nibble and add the second one
                        currentByte = ((currentByte << 4)| (int)(current_char - 'a' + 10));
                    }
                    if (ucHalfByte == 1)
                    {
                        // Output/Maintain the [valid byte-representation]
                        ba_tempOutputBytes[outCounter++] = (byte)currentByte;

                        // Make it to 0 - as the final output was computed and recorded above
                        currentByte = 0;
                        ucHalfByte = 0;
                    }
                    else
                    {
                        ucHalfByte = 1;
                    }
                    
                    continue;
                }
                
                if (current_char >= 'A' && current_char <= 'F')
                {

                    if (ucHalfByte == 0)
                    {
                        // 'B' - 'A' + 10 = 11 etc
                        currentByte = (int)(current_char - 'A' + 10);
                    }
                    else
                    {
                        // Shift the first nibble and add the second one
                        currentByte = ((currentByte << 4) | (int)(current_char - 'A' + 10));
                    }

                    if (ucHalfByte == 1)
                    {
                        // Output/Maintain the [valid byte-representation]
                        ba_tempOutputBytes[outCounter++] = (byte) currentByte;

                        // Make it to 0 - as the final output was computed and recorded above
                        currentByte = 0;

                        // Make it to 0 - as the final output was computed and recorded above
                        ucHalfByte = 0;
                    }
                    else
                    {
                        ucHalfByte = 1;
                    }       

                    continue;
                }

                // Any character that is not whitespace, a digit or a-f/A-F stops the loop early,
                // leaving inCounter below the length so the check after the loop throws.
                break;
            }

            // inCounter equals the length only when every character was consumed; otherwise it is
            // the zero-based position of the first bad character, which the message reports.
            if (inCounter < byteccounter)
            {
                throw new System.FormatException(string.Format("The passed hexadecimal string representation for byte array is wrong at {0} character position", inCounter));
            }

            // A trailing single nibble with no whitespace after it is dropped: "ABC" yields only
            // 0xAB. The buffer holds (length+1)/2 bytes, the most possible, and is trimmed here to
            // the bytes actually written.
            byte[] ba_OutputBytes = new byte[outCounter];

            System.Array.Copy(ba_tempOutputBytes, 0, ba_OutputBytes, 0, outCounter);

            return ba_OutputBytes;
        }

        #endregion

        #region Misc Utilities

        static public DataExplorerConnection AddConnection(string connName, string connString, bool bIsConnStringEncrypted, bool bRefresh)
        {
            DataExplorerConnection explorerConn = null;
            try
            {
                // A plain connection string is encrypted before being added, so the manager always
                // receives an encrypted string.
                if (!bIsConnStringEncrypted)
                {
                    connString = DataProtection.EncryptString(connString);
                    bIsConnStringEncrypted = true;
                }
                explorerConn = ExplorerConnectionManager.AddConnection(connName, OracleProviderUtilities.s_vFilterProvider, connString, bIsConnStringEncrypted);
                if (explorerConn != null)
                {
                    if (bRefresh)
                    {
                        // Since we got new connection information, we connect it so that the newly created connection shows up
                        new DataViewHierarchyAccessor(explorerConn.Hierarchy).
                            ExecuteCommand(s_vRootItemId,
                                           new Microsoft.VisualStudio.Data.OleCommand(OracleEXTVs.guidDataCmdId, s_vDataConnectionConnectCmdId));
                    }
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                explorerConn = null;
            }
            return explorerConn;
        }

        static public void DisplayStatementTracing(string connName)
        {
            // If Db tracing is disabled, just return
            if (OracleUILGlobal.VSGPkg.TraceLevel < 1u)
            {
                return;
            }

            if (connName != null && connName != String.Empty)
            {
                // Frame 1 is the caller of this method; its type and method name label the trace
                // header.
                StackFrame frame = new StackFrame(1, true);
                MethodBase method = frame.GetMethod();
                Type type = method.DeclaringType;
                string methodName = method.Name;
                OracleUILHelper.DisplayStatementTracingHeader(new StatementTracingEventArgs("ODT", type.Name, methodName, null, null));
            }
        }
        #endregion

        #region Database-Version (IP'v6) Switch-Point

        /// <summary>
        /// Starts the direct database debugger for the given object, without parent object information
        /// </summary>
        internal static void StartDebuggerForDirDbg(OracleConnectionSupport ocs, OracleUILConnCtx connCtx, OracleVSGDebugType debugType, OracleVSGDirectDebugMode debugMode, string schemaName, string objectName)
        {
            StartDebuggerForDirDbg(ocs, connCtx, debugType, debugMode, schemaName, objectName, null, null);
        }

        /// <summary>
        /// Gets the host IP-Address and ports and starts the direct database debugger for the given object
        /// </summary>
        internal static void StartDebuggerForDirDbg(OracleConnectionSupport ocs, OracleUILConnCtx connCtx, OracleVSGDebugType debugType, OracleVSGDirectDebugMode debugMode, string schemaName, string objectName, string parentObjectOwnerSchemaName, string parentObjectName)
        {
            bool isLocalHost = false;
            OracleConnectionProperties connStrProps = new OracleConnectionProperties(ocs.ConnectionString);

            // An empty data source is treated as the local host when choosing the debugger
            // address.
            if (connStrProps.DataSource.Equals(string.Empty))
            {
                // If the database is not given in the connection string, then we treat it as loop back
                isLocalHost = true;
            }

            ushort debuggedAppPortNum = 0;
            ushort debuggedServerPortNum = 0;
            IPAddress ipAddr = null;

            //Helper function that helps us decide V4 vs V6
            OracleUILHelper.GetHostIPandPort(out debuggedAppPortNum,
                out debuggedServerPortNum,
                ref ipAddr,
                OracleUILHelper.UseIPv4AddressOnly(connCtx.UILConn.OmoConn.ServerVersion),
                isLocalHost);

            // The debugger does not start unless both ports and an address were obtained;
            // returning without starting is silent.
            if (debuggedAppPortNum <= 0 || debuggedServerPortNum <= 0 || ipAddr == null)
            {
                return;
            }

            OracleVSGDebugHost debugHost = OracleProviderUtilities.VSGPkg.VSGDebugHost;
            debugHost.DebugIPAddress = ipAddr;
            debugHost.StartDebuggerForDirDbg(connCtx.UILConn.Id, debugType, debugMode, schemaName, objectName, parentObjectOwnerSchemaName, parentObjectName);
        }

        #endregion

        #region Filter functions

        internal static ICollection GetFilteredObjects(Oracle.Management.Omo.CollectionBase collToFilter, OracleUILConnCtx connCtx, OracleConnectionSupport cs, OracleFilterCategoryType filterCategoryType, OracleDDEXObjectTypes DDEXObjectType, string strActiveSchema)
        {
            ICollection possiblyFilteredObjects;
      
            string strFilterString = null;
            // The dictionary lookup assumes an entry for this category exists; a null entry means
            // no filter.
            OracleCategoryFilter oracleCategoryFilter = cs.ConnectionPersistentData.CategoryFiltersDictionary[filterCategoryType];
            if (oracleCategoryFilter != null && (!oracleCategoryFilter.Disabled)) 
            {
                strFilterString = oracleCategoryFilter.FilterString;
            }

            // Do not apply filter if no filter string is given or filter is disabled
            if (strFilterString == null && DDEXObjectType != OracleDDEXObjectTypes.OraDDEX_ADDMTask) 
            {
                possiblyFilteredObjects = collToFilter;
            }
            else
            {
                possiblyFilteredObjects = connCtx.UILConn.OmoConn.GetFilterdObjects(collToFilter, DDEXObjectType, strFilterString, strActiveSchema);
            }

            return possiblyFilteredObjects;
        }

        #endregion Filter functions

        #region Packages-SP functions

        internal static string GetAppConfigforActiveEntityDesigner()
        {
            return OracleProviderInterfaceUtilities.GetAppConfigforActiveEntityDesigner();
        }

        #endregion

        #region Add-FxnImport-Dialog-Object-shared-by-SE-BonusTools

        internal static bool IsInAddFunctionImportDialog()
        {
            return OracleProviderInterfaceUtilities.IsInAddFunctionImportDialog();
        }

        #endregion

        #region Methods needed in EDM

        /// <summary>
        /// used while we are connecting to EDM
        /// </summary>
        /// <returns></returns>
        internal static DataTable GetDataSources(DbProvider dbProvider)
        {
            return dbProvider.GetDbProviderDataSources();
        }

        /// <summary>
        /// Used to populate the drop down in the config wizard
        /// </summary>
        /// <returns></returns>
        internal static string[] GetDataSourceNames(out bool isLocalDbInstance)
        {
            //Currenly we dont have file-database support
            // Hence hardcoding it to false here
            isLocalDbInstance = false;
            string[] retval = new string[0];

            // Returns an empty array when no data sources are found; the local-instance flag is
            // always false.
            ArrayList dataSources = DbProvider.OracleDataAccessDbProvider.GetDbProviderDataSourceNames();
            if (dataSources.Count > 0)
            {
                retval = (string[])dataSources.ToArray(typeof(string));
            }
            return retval;
        }
        #endregion Methods needed in EDM
    }
}
