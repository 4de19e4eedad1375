/*
 * Collects the static helpers the data provider uses inside Visual Studio's data tools: cached
 * service lookups, registration of the provider object factory, connection and filter dialogs, and
 * searches over Server Explorer connections. Service properties resolve on first read, mostly
 * through DataHostService, and keep what they find in static fields for later calls.
 * InitializeProvider must run before members that read VSGPkg, and UninitializeProvider reverses
 * its registration with the cookie it stored. Most connection searches take the explorer
 * connections whose provider GUID is the Oracle provider GUID, decrypt and parse each stored
 * connection string, and compare its identifier or display name. The dialog helpers share one
 * pattern: create a dialog, restrict its sources, preselect source and provider, show it, then
 * reconcile the returned connection with Server Explorer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;

using Oracle.VsDevTools.DDEX_Interface;

using Microsoft.VisualStudio.VCProjectEngine;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using System.Data;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// All state lives in static fields, so every caller in the process shares one service cache,
    /// one package reference and one factory cookie; only UninitializeProvider resets the package
    /// and cookie fields, and a cached service stays set once found.
    /// </summary>
    internal static class OracleProviderUtilities
    {
        /// <summary>
        /// Root data service; the explorer connection manager, connection manager, dialog factory
        /// and provider manager caches are all obtained from it.
        /// </summary>
        static IVsDataHostService s_vDataHostService = null;
        static IVsDataExplorerConnectionManager s_vDataExplorerConnectionManager = null;
        static IVsDataConnectionManager s_vDataConnectionManager = null;
        static IVsDataConnectionDialogFactory s_vDataConnectionDialogFactory = null;
        static IVsDataProviderManager s_vDataProviderManager = null;
        /// <summary>
        /// Null means not yet queried; an empty string records a failed shell query and counts as
        /// cached.
        /// </summary>
        static string s_vApplicationDataDirectory = null;
        static OracleVSGPkg s_vVSGPkg = null;
        /// <summary>
        /// Cookie from ProfferService in InitializeProvider, handed back to RevokeService in
        /// UninitializeProvider; zero while nothing is registered.
        /// </summary>
        static uint s_vProviderObjectFactoryCookie = 0;
        static OracleProviderObjectFactory s_vOracleProviderObjectFactory = null;
        /// <summary>
        /// Public and writable; VisualStudioVersion parses the version string only while this still
        /// holds VSVersionNone.
        /// </summary>
        public static RunningVSVersion s_vRunningVSVersion = RunningVSVersion.VSVersionNone;
        static System.Data.DataViewManager s_vDataViewManager = null;
        //Define a hashtable for Privilege mapping.
        internal static Hashtable s_vProviderObjectTypeToPrivilegeNodeTypeMapping;

        /// <summary>
        /// Null until InitializeProvider stores a package and again after UninitializeProvider;
        /// VisualStudioVersion, ApplicationDataDirectory and StartDebuggerForDirDbg dereference it.
        /// </summary>
        public static OracleVSGPkg VSGPkg
        {
            get
            {
                return s_vVSGPkg;
            }
        }

        public static IVsDataHostService DataHostService
        {
            get
            {
                //Make sure the data host services are added
                if (s_vDataHostService == null)
                {
                    // The as-cast gives null if the returned object isn't an IVsDataHostService; a
                    // null result isn't cached, so the next read asks again.
                    s_vDataHostService = OracleProviderInterfaceUtilities.SystemServiceProvider.GetService(
                        typeof(IVsDataHostService)) as IVsDataHostService;
                }

                return s_vDataHostService;
            }
        }

        public static IVsDataExplorerConnectionManager DataExplorerConnectionManager
        {
            get
            {
                if (s_vDataExplorerConnectionManager == null)
                {
                    // Used by every Server Explorer lookup here: FindConnection, AddConnection,
                    // RemoveConnection, SelectConnection and the Connections enumeration.
                    s_vDataExplorerConnectionManager = DataHostService.GetService<IVsDataExplorerConnectionManager>();
                }

                return s_vDataExplorerConnectionManager;
            }
        }

        public static IVsDataConnectionManager DataConnectionManager
        {
            get
            {
                if (s_vDataConnectionManager == null)
                {
                    s_vDataConnectionManager = DataHostService.GetService<IVsDataConnectionManager>();
                }

                return s_vDataConnectionManager;
            }
        }

        public static OracleProviderObjectFactory ProviderObjectFactory
        {
            get
            {
                if (s_vOracleProviderObjectFactory == null)
                {
                    // Created directly on first read instead of through a service lookup; its
                    // type's GUID is also the service GUID proffered in InitializeProvider.
                    s_vOracleProviderObjectFactory = new OracleProviderObjectFactory();
                }

                return s_vOracleProviderObjectFactory;
            }
        }

        public static IVsDataConnectionDialogFactory DataConnectionDialogFactory
        {
            get
            {
                if (s_vDataConnectionDialogFactory == null)
                {
                    // Only the factory is cached; each dialog helper asks it for a fresh dialog
                    // per call.
                    s_vDataConnectionDialogFactory = DataHostService.GetService<IVsDataConnectionDialogFactory>();
                }

                return s_vDataConnectionDialogFactory;
            }
        }

        public static System.Data.DataViewManager ViewManager
        {
            get
            {
                if (s_vDataViewManager == null)
                {
                    // Looked up by the System.Data.DataViewManager type on the system service
                    // provider, not through DataHostService; a null result is retried on the next
                    // read.
                    s_vDataViewManager = OracleProviderInterfaceUtilities.SystemServiceProvider.GetService(typeof(System.Data.DataViewManager)) as System.Data.DataViewManager;
                }
                return s_vDataViewManager;
            }
        }

        public static IVsDataProviderManager DataProviderManager
        {
            get
            {
                if (s_vDataProviderManager == null)
                {
                    s_vDataProviderManager = DataHostService.GetService<IVsDataProviderManager>();
                }

                return s_vDataProviderManager;
            }
        }

        public static bool EnableOnlySysDBA
        {
            get
            {
                // Passes straight through to OracleProviderInterfaceUtilities, so this class keeps
                // no copy of the flag.
                return OracleProviderInterfaceUtilities.EnableOnlySysDBA;
            }
            set
            {
                OracleProviderInterfaceUtilities.EnableOnlySysDBA = value;
            }
        }

        public static RunningVSVersion VisualStudioVersion
        {
            get
            {
                // The parsed value is cached in s_vRunningVSVersion, but only a recognised version
                // sticks; an unknown or missing version string leaves VSVersionNone and is parsed
                // again on every read.
                if (s_vRunningVSVersion == RunningVSVersion.VSVersionNone)
                {
                    string strVsVersion = VSGPkg.VisualStudioVersion;
                    if (strVsVersion != null && strVsVersion.Length > 0)
                    {
                        // Only the first one or two characters are examined: "8.0" gives
                        // VSVersion8, "9.0" gives VSVersion9, and "7.1" gives VSVersion7.
                        switch (strVsVersion[0])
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
                                {
                                    // "10.0" passes both checks and gives VSVersion10; "11.0" or a
                                    // lone "1" fail the second-character test and leave
                                    // VSVersionNone.
                                    if (strVsVersion.Length > 1 && strVsVersion[1] == '0')
                                    {
                                        s_vRunningVSVersion = RunningVSVersion.VSVersion10;
                                    }
                                }
                                break;
                            default:
                                // Any other leading character also leaves VSVersionNone, so the
                                // next read tries the string again.
                                s_vRunningVSVersion = RunningVSVersion.VSVersionNone;
                                break;
                        }
                    }

                }

                return s_vRunningVSVersion;
            }
        }

        public static string ApplicationDataDirectory
        {
            get
            {
                if (s_vApplicationDataDirectory == null)
                {
                    IVsShell vShell = VSGPkg.ServiceProvider.GetIVsShell();

                    object data;
                    // Asks the shell for property -9021 through the package's service provider, so
                    // this needs InitializeProvider to have run.
                    int retVal = vShell.GetProperty(-9021, out data);
                    if (retVal != OracleEXTCom.S_OK)
                    {
                        // Storing an empty string instead of null stops later reads from querying
                        // the shell again after a failure.
                        s_vApplicationDataDirectory = String.Empty;
                    }
                    else
                    {
                        // If the property value isn't a string the as-cast stores null, and the
                        // next read queries the shell again.
                        s_vApplicationDataDirectory = data as String;
                    }

                }
                return s_vApplicationDataDirectory;
            }
        }

        static OracleProviderUtilities()
        {
            // Running the mapping setup here fills the privilege table before any static member of
            // this class is first used.
            InitProviderObjectTypeToPrivilegeNodeTypeMapping();
        }

        public static void InitializeProvider(OracleVSGPkg pkg)
        {
            // The body runs only while no package is stored, so a second call is ignored until
            // UninitializeProvider clears s_vVSGPkg.
            if (s_vVSGPkg == null)
            {
                // not null
                OracleSVCDbg.ThrowIf(pkg == null);
                int retVal;

                IProfferService vProfferService = null;
                // The proffer service comes from the package's own service provider, which is also
                // where UninitializeProvider fetches it again.
                vProfferService = (IProfferService)pkg.ServiceProvider.GetService(
                    typeof(SProfferService), typeof(IProfferService));

                OracleSVCDbg.ThrowIf(vProfferService == null);

                // The package is proffered under the GUID of OracleProviderObjectFactory, and the
                // returned cookie is kept for the later revoke.
                Guid serviceGuid = typeof(OracleProviderObjectFactory).GUID;
                retVal = vProfferService.ProfferService(
                    ref serviceGuid, pkg, out s_vProviderObjectFactoryCookie);

                OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(retVal));

                // The package is stored only after the proffer call and its result check, so
                // members reading VSGPkg see it only once registration has been attempted.
                s_vVSGPkg = pkg;

                // Interface-side initialization comes last, after this class already holds the
                // package.
                OracleProviderInterfaceUtilities.InitializeProvider(pkg);
            }
        }

        public static void UninitializeProvider()
        {
            // Undoes InitializeProvider in reverse: interface-side utilities first, then
            // persistent data, then the proffered service.
            if (s_vVSGPkg != null)
            {
                OracleProviderInterfaceUtilities.UninitializeProvider();

                // Persist all the data to a file so it can be restored for the next time the provider is initialized
                OracleProviderPersistentData.Uninitialize();

                int retVal;

                IProfferService vProfferService = null;
                vProfferService = (IProfferService)s_vVSGPkg.ServiceProvider.GetService(
                    typeof(SProfferService), typeof(IProfferService));

                OracleSVCDbg.ThrowIf(vProfferService == null);

                // Revoking needs the saved cookie and the still-stored package, because the
                // proffer service is fetched through s_vVSGPkg; the package is cleared only
                // afterwards.
                retVal = vProfferService.RevokeService(s_vProviderObjectFactoryCookie);

                OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(retVal));

                // Resetting both fields lets a later InitializeProvider register again.
                s_vProviderObjectFactoryCookie = 0;
                s_vVSGPkg = null;
            }
        }

        //this function should be called from options page only.
        public static bool LaunchAddConnectionDialog(bool bOpenConnection, out string strNewConnName)
        {
            // Becomes true only when the dialog's connection had no Server Explorer entry yet and
            // one was added; an existing entry, an empty name or no returned connection all give
            // false.
            bool bSessionPoolForEFDbContext = false;

            strNewConnName = null;
            // Each call builds a new dialog from the cached factory.
            IVsDataConnectionDialog oDataConnectionDialog = DataConnectionDialogFactory.CreateConnectionDialog();

            // Add the data source callback function to filter on only Oracle providers
            oDataConnectionDialog.AddSources(DataSourceFilter);

            // Specify the provider as the "Oracle Provider for .NET" 
            oDataConnectionDialog.SelectedSource = OracleProviderConstants.s_vAssociatedSourceGuid;
            // Preselecting source and provider makes the dialog open on the Oracle provider
            // instead of asking the user to pick one.
            oDataConnectionDialog.SelectedProvider = OracleProviderConstants.s_vProviderGuid;

            // A null result skips all later steps, so strNewConnName stays null and the method
            // returns false.
            IVsDataConnection dc = oDataConnectionDialog.ShowDialog(bOpenConnection);
            if (dc != null)
            {
                // The dialog can return a connection for either the DDEX2 provider or the MELTALIN
                // provider. Each keeps its connection name in a different support object.
                if (dc.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProviderDDEX2)
                {
                    // The as-cast gives null if the service object isn't an
                    // OracleProviderConnectionSupport.
                    OracleProviderConnectionSupport providerSideConnSupport = dc.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                    strNewConnName = providerSideConnSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
                }
                else if (dc.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
                {
                    // We don't use OracleProviderConnectionSupport here because enabling SessinPool from 
                    // Visual SQL may cause 2 simultaneous sessions per connection. This approach could mislead
                    // the users.
                    Oracle.VsDevTools.DDEX.OracleConnectionSupport oraConnSupport = dc.GetService(typeof(Microsoft.VisualStudio.Data.DataConnectionSupport)) as Oracle.VsDevTools.DDEX.OracleConnectionSupport;
                    strNewConnName = oraConnSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
                }

                // If the provider matched neither branch the name is still null here, so nothing
                // is added and null is returned in strNewConnName.
                if (String.IsNullOrEmpty(strNewConnName) == false)
                {
                   
                    // add it to the Server Explorer and open it
                    IVsDataExplorerConnection newExplorerConn = DataExplorerConnectionManager.FindConnection(OracleProviderConstants.s_vProviderGuid,
                                            dc.EncryptedConnectionString, true);
                    // The lookup above searches under the Oracle provider GUID, but a new entry is
                    // added under the provider the dialog returned, which can be the MELTALIN
                    // provider.
                    if (newExplorerConn == null)
                    {
                        // This is the first time when the user reaches to this point.
                        bSessionPoolForEFDbContext = true;
                        // The last argument true tells AddConnection that the passed connection
                        // string is already encrypted.
                        newExplorerConn = DataExplorerConnectionManager.AddConnection(strNewConnName,
                                            dc.Provider, dc.EncryptedConnectionString, true);
                    }

                    if (newExplorerConn != null)
                    {
                        // The name reported back is the explorer's display name, which can differ
                        // from the name kept in the connection data.
                        strNewConnName = newExplorerConn.DisplayName;
                        //Make sure the connection is open
                        newExplorerConn.Connection.EnsureConnected();
                    }
                }
                else
                {
                    strNewConnName = null;
                }
            }
            dc = null;
            return bSessionPoolForEFDbContext;
        }


        public static void LaunchApplyFiltersDialog(IVsDataConnection dc)
        {
            // A null connection makes the method do nothing.
            if (dc != null)
            {
                IVsDataConnectionDialog oDataConnectionDialog = DataConnectionDialogFactory.CreateConnectionDialog();
                // Same dialog setup as LaunchAddConnectionDialog, with a filter-specific title.
                oDataConnectionDialog.Title = OracleSVCRes.GetString(OracleRESStr.DialogCaptionApplyFilters);

                // Add the data source callback function to filter on only Oracle providers
                oDataConnectionDialog.AddSources(DataSourceFilter);

                // Specify the provider as the "Oracle Provider for .NET" 
                oDataConnectionDialog.SelectedSource = OracleProviderConstants.s_vAssociatedSourceGuid;
                oDataConnectionDialog.SelectedProvider = OracleProviderConstants.s_vProviderGuid;

                // A static flag the connection UI control reads; it has to be set before
                // ShowDialog so the dialog opens on its filters tab.
                OracleProviderConnectionUIControl.ControlInputState.StartWithApplyFiltersTab = true;

                // Seeding the dialog with the current connection string makes it edit that
                // connection's filters instead of starting blank.
                oDataConnectionDialog.EncryptedConnectionString = dc.EncryptedConnectionString;

                IVsDataConnection newConnection = oDataConnectionDialog.ShowDialog(true);

                if (newConnection != null)
                {
                    // When the edited string still matches an explorer entry, that entry is only
                    // selected; when filters changed the string, no entry matches and the old one
                    // is replaced below.
                    IVsDataExplorerConnection orgExplorerConn = DataExplorerConnectionManager.FindConnection(newConnection.Provider,
                                                                                                          newConnection.EncryptedConnectionString, true);
                    if (orgExplorerConn == null)
                    {
                        OracleProviderConnectionSupport providerSideConnSupport = newConnection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                        String strFilterConnName = providerSideConnSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;

                        // Falls back to the original connection's name when the edited connection
                        // carries no name of its own.
                        if (string.IsNullOrEmpty(strFilterConnName) == true)
                        {
                            // this is for instance filter settings when the connection manager has't set a connection name
                            // use the original connection name
                            OracleProviderConnectionSupport orgProviderSCSpt = dc.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                            strFilterConnName = orgProviderSCSpt.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
                        }
                        
                        // The original entry is looked up by its own provider and string and
                        // removed before the filtered version is added, so Server Explorer doesn't
                        // list both.
                        IVsDataExplorerConnection orgExplorerConnToDel = DataExplorerConnectionManager.FindConnection(dc.Provider, dc.EncryptedConnectionString, true);
                        // This is a virtual connection and we don't need to keep it in the mem after it's been replaced with the filter version.
                        DataExplorerConnectionManager.RemoveConnection(orgExplorerConnToDel);
                        // add it to the Server Explorer and open it
                        orgExplorerConn = DataExplorerConnectionManager.AddConnection(strFilterConnName,
                                                                     newConnection.Provider, newConnection.EncryptedConnectionString, true);
                        // Refresh its inside contents because the user might have modified them.
                        orgExplorerConn.FindNode(-2).Refresh();
                    }

                    // select the connection
                    DataExplorerConnectionManager.SelectConnection(orgExplorerConn);
                }
            }
        }

        /// <summary>
        /// Resolves the type name to a provider object type and then to a filter category; a name
        /// that resolves to TablesType, for example, gives Tables.
        /// </summary>
        public static OracleFilterCategoryType GetFilterCategoryTypeFromCollectionTypeName(string typeName)
        {
            OracleFilterCategoryType filterCategoryType;
            switch (OracleProviderObjectTypeNames.GetProviderObjectType(typeName))
            {
                case OracleProviderObjectTypes.AssembliesType:
                    filterCategoryType = OracleFilterCategoryType.Assemblies;
                    break;

                case OracleProviderObjectTypes.FunctionsType:
                    filterCategoryType = OracleFilterCategoryType.Functions;
                    break;

                case OracleProviderObjectTypes.Java_ClassesType:
                    filterCategoryType = OracleFilterCategoryType.JavaClasses;
                    break;

                case OracleProviderObjectTypes.PackagesType:
                    filterCategoryType = OracleFilterCategoryType.Packages;
                    break;

                case OracleProviderObjectTypes.ProceduresType:
                    filterCategoryType = OracleFilterCategoryType.Procedures;
                    break;

                case OracleProviderObjectTypes.RolesType:
                    filterCategoryType = OracleFilterCategoryType.Roles;
                    break;

                case OracleProviderObjectTypes.SequencesType:
                    filterCategoryType = OracleFilterCategoryType.Sequences;
                    break;

                case OracleProviderObjectTypes.SynonymsType:
                    filterCategoryType = OracleFilterCategoryType.Synonyms;
                    break;

                case OracleProviderObjectTypes.TablesType:
                    filterCategoryType = OracleFilterCategoryType.Tables;
                    break;

                case OracleProviderObjectTypes.UserDefinedTypesType:
                    filterCategoryType = OracleFilterCategoryType.UDTs;
                    break;

                // Schemas and users share one filter category, so both collection types edit the
                // same filter.
                case OracleProviderObjectTypes.SchemasType:
                case OracleProviderObjectTypes.UsersType:
                    filterCategoryType = OracleFilterCategoryType.Users;
                    break;

                case OracleProviderObjectTypes.ViewsType:
                    filterCategoryType = OracleFilterCategoryType.Views;
                    break;

                case OracleProviderObjectTypes.XMLSchemasType:
                    filterCategoryType = OracleFilterCategoryType.XMLSchemas;
                    break;

                case OracleProviderObjectTypes.QueuesType:
                    filterCategoryType = OracleFilterCategoryType.Queues;
                    break;

                case OracleProviderObjectTypes.QueueTablesType:
                    filterCategoryType = OracleFilterCategoryType.QueueTables;
                    break;

                case OracleProviderObjectTypes.ADDMTasksType:
                    filterCategoryType = OracleFilterCategoryType.ADDMTasks;
                    break;

                case OracleProviderObjectTypes.AWRSnapshotsType:
                    filterCategoryType = OracleFilterCategoryType.AWRSnapshots;
                    break;

                default:
                    // Any type not listed above, including the connection node itself, falls back
                    // to the connection-level category.
                    filterCategoryType = OracleFilterCategoryType.Connection;
                    break;
            }
            return filterCategoryType;
        }


        public static void LaunchConnectionFiltersDialog(IVsDataExplorerNode en, int nodeId)
        {
            OracleFilterCategoryType fType;

            System.Collections.Generic.IDictionary<string, object> objectProperties = en.Object.Properties;
            // Expects the node's properties to hold an OracleProviderCollectionDataObject under
            // the "OracleObject" key; the as-cast gives null for any other value.
            OracleProviderCollectionDataObject collObject = objectProperties["OracleObject"] as OracleProviderCollectionDataObject;

            string strActiveSchema = collObject.Schema;

            IVsDataConnection originalDC = en.ExplorerConnection.Connection;

            string strTypeName = en.Object.Type.Name;
            // The category chosen from the node's type is later preselected in the dialog.
            fType = GetFilterCategoryTypeFromCollectionTypeName(strTypeName);
            
            if (strActiveSchema == null)
                strActiveSchema = String.Empty;

            IVsDataConnectionDialog oDataConnectionDialog = DataConnectionDialogFactory.CreateConnectionDialog();
            oDataConnectionDialog.Title = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogCaption);

            // Add the data source callback function to filter on only Oracle providers
            oDataConnectionDialog.AddSources(DataSourceFilter);

            // Specify the provider as the "Oracle Provider for .NET" 
            oDataConnectionDialog.SelectedSource = OracleProviderConstants.s_vAssociatedSourceGuid;
            oDataConnectionDialog.SelectedProvider = OracleProviderConstants.s_vProviderGuid;

            // Three static values are set on the UI control before ShowDialog so the dialog opens
            // on the filters tab with this node's category and the current hierarchy view
            // selected.
            OracleProviderConnectionUIControl.ControlInputState.StartWithApplyFiltersTab = true;
            OracleProviderConnectionUIControl.ControlInputState.SelectedFilterEntity = fType;

            // The view name read here comes from the hierarchy paired with this explorer
            // connection.
            IVsDataViewHierarchy cview = OracleProviderViewSupport.GlobalViewHierarchy.GetOtherViewHierarchy(en.ExplorerConnection);
            OracleProviderConnectionUIControl.ControlInputState.SelectedHierarchyView = cview.CurrentView.Name;

            // The dialog edits the node's own connection string, so saving changes filters for
            // that connection.
            oDataConnectionDialog.EncryptedConnectionString = originalDC.EncryptedConnectionString;

            IVsDataConnection newConnection = oDataConnectionDialog.ShowDialog(true);

            // The node is selected only when the dialog returns the very same connection object
            // the node belongs to; a different or null result leaves the explorer as it is.
            if (newConnection == originalDC)
            {
                // we select/expand the given node
                en.Select();
            }
        }

        public static IVsDataConnection[] GetOracleConnections()
        {
            // Only connections under the Oracle provider GUID are collected; MELTALIN connections
            // and those of other providers are skipped.
            List<IVsDataConnection> lodc = new List<IVsDataConnection>();
            foreach (IVsDataExplorerConnection expDC in DataExplorerConnectionManager.Connections.Values)
            {
                if (OracleProviderConstants.s_vProviderGuid.CompareTo(expDC.Provider) == 0)
                {
                    lodc.Add(expDC.Connection);
                }
            }

            if (lodc.Count == 0)
            {
                // Returns null instead of an empty array when nothing matches, so callers of this
                // method must check for null.
                return null;
            }
            else
            {
                IVsDataConnection[] conn_array = new IVsDataConnection[lodc.Count];
                lodc.CopyTo(conn_array);
                return conn_array;
            }
        }

        public static IVsDataExplorerConnection[] GetExplorerProviderConnections(Guid provider)
        {
            // Unlike GetOracleConnections, this keeps the explorer wrappers and returns an empty
            // array, never null, when nothing matches.
            List<IVsDataExplorerConnection> lodc = new List<IVsDataExplorerConnection>();
            foreach (IVsDataExplorerConnection expDC in DataExplorerConnectionManager.Connections.Values)
            {
                if (provider.CompareTo(expDC.Provider) == 0)
                {
                    lodc.Add(expDC);
                }
            }
            return lodc.ToArray();
        }

        public static IVsDataExplorerConnection[] GetExplorerOracleConnections()
        {
            // Shared by most searches below, which therefore see only Oracle provider connections.
            return GetExplorerProviderConnections(OracleProviderConstants.s_vProviderGuid);
        }

        /// <summary>
        /// Callback for AddSources: admits a data source only when it equals the associated source
        /// GUID and ignores the provider argument, so every provider under that source stays
        /// listed.
        /// </summary>
        private static bool DataSourceFilter(Guid source, Guid provider)
        {
            if (OracleProviderConstants.s_vAssociatedSourceGuid.CompareTo(source) != 0)
            {
                return false;
            }

            return true;
        }

        public static OracleUILConn FindPackageConnection(string connId)
        {
            OracleUILConn retOraConn = null;
            // Finds the entry by identifier and returns its UIL connection without opening it,
            // unlike GetUILConnection.
            IVsDataExplorerConnection expDC = FindExplorerConnection(connId);
            if (expDC != null)
            {
                IVsDataConnection dc = expDC.Connection;
                OracleProviderConnectionSupport oracleConnSup = dc.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                retOraConn = oracleConnSup.UILConnection;
            }
            return retOraConn;
        }
        
        public static OracleUILConn FindPackageConnectionByName(string connName)
        {
            OracleUILConn retOraConn = null;
            // Walks Oracle explorer connections in enumeration order and returns the first whose
            // UIL connection name equals connName exactly, case included; the connection's open
            // state is left unchanged.
            foreach (IVsDataExplorerConnection expDC in DataExplorerConnectionManager.Connections.Values)
            {
                if (OracleProviderConstants.s_vProviderGuid.CompareTo(expDC.Provider) == 0)
                {
                    OracleProviderConnectionSupport oracleConnSup = expDC.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                    retOraConn = oracleConnSup.UILConnection;
                    if (retOraConn.Name == connName)
                    {
                        return retOraConn;
                    }
                }
            }
            return null;
        }

        public static OracleUILConn GetPackageConnectionByName(string connName)
        {
            OracleUILConn retOraConn = null;
            // Same search as FindPackageConnectionByName, but the matched connection is opened
            // with EnsureConnected before it is returned.
            foreach (IVsDataExplorerConnection expDC in DataExplorerConnectionManager.Connections.Values)
            {
                if (OracleProviderConstants.s_vProviderGuid.CompareTo(expDC.Provider) == 0)
                {
                    OracleProviderConnectionSupport oracleConnSup = expDC.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                    retOraConn = oracleConnSup.UILConnection;
                    if (retOraConn.Name == connName)
                    {
                        expDC.Connection.EnsureConnected();
                        return retOraConn;
                    }
                }
            }
            return null;
        }
        

        public static IVsDataExplorerConnection FindExplorerProviderConnection(string connId, Guid provider)
        {
            // Each candidate's stored string is decrypted and parsed so its Identifier can be
            // compared with connId ignoring case; the first match wins and null means none
            // matched.
            foreach (IVsDataExplorerConnection expDC in GetExplorerProviderConnections(provider))
            {
                OracleProviderConnectionProperties connProp = new OracleProviderConnectionProperties(DataProtection.DecryptString(expDC.EncryptedConnectionString));
                if (String.Compare(connProp.ConnectionPropertiesAccessor.Identifier, connId, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return expDC;
                }
            }
            return null;
        }

        public static IVsDataExplorerConnection FindExplorerConnection(string connId)
        {
            // Same search as FindExplorerProviderConnection, fixed to the Oracle provider GUID.
            foreach (IVsDataExplorerConnection expDC in GetExplorerOracleConnections())
            {
                OracleProviderConnectionProperties connProp = new OracleProviderConnectionProperties(DataProtection.DecryptString(expDC.EncryptedConnectionString));
                if (String.Compare(connProp.ConnectionPropertiesAccessor.Identifier, connId, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return expDC;
                }
            }
            return null;
        }

        public static OracleConnectionPersistentData GetProviderConnectionPersistentData(IVsDataExplorerConnection dataExpConn)
        {
            try
            {
                // The persistent-data dictionary is keyed by the decrypted connection string; a
                // missing key or any exception during decryption or lookup returns null.
                return OracleProviderPersistentData.ProviderConnectionPersistentData.ConnectionPersistentDataDictionary[DataProtection.DecryptString(dataExpConn.EncryptedConnectionString)];
            }
            catch
            {
                return null;
            }
        }

        public static string GetExplorerConnectionIdFromConnectionName(string connName)
        {
            foreach (IVsDataExplorerConnection expDC in GetExplorerOracleConnections())
            {
                // Display names are compared ignoring case, and the identifier comes from the
                // first matching entry's parsed connection string.
                if (String.Compare(expDC.DisplayName, connName, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    OracleProviderConnectionProperties connProp = new OracleProviderConnectionProperties(DataProtection.DecryptString(expDC.EncryptedConnectionString));
                    return connProp.ConnectionPropertiesAccessor.Identifier;
                }
            }
            return null;
        }

        public static String[] GetExplorerOracleConnectionIdentifierList()
        {
            IVsDataExplorerConnection[] oraclConns = GetExplorerOracleConnections();
            if (oraclConns == null)
            {
                return new string[0];
            }
            else
            {
                // One slot per Oracle explorer connection, filled in the same order the
                // connections are enumerated.
                String[] connIds = new String[oraclConns.Length];
                int i = 0;
                foreach (IVsDataExplorerConnection expDC in oraclConns)
                {
                    OracleProviderConnectionProperties connProp = new OracleProviderConnectionProperties(DataProtection.DecryptString(expDC.EncryptedConnectionString));
                    connIds[i++] = connProp.ConnectionPropertiesAccessor.Identifier;
                }
                return connIds;
            }
        }

        public static String[] GetExplorerOracleConnectionNameList()
        {
            IVsDataExplorerConnection[] oraclConns = GetExplorerOracleConnections();
            if (oraclConns == null)
            {
                return new String[0];
            }
            else
            {
                // Display names are copied as they are, unsorted, unlike GetConnectionNamesFromSE.
                String[] connNames = new String[oraclConns.Length];
                int i = 0;
                foreach (IVsDataExplorerConnection expDC in oraclConns)
                {
                    connNames[i++] = expDC.DisplayName;
                }
                return connNames;
            }
        }

        public static int GetExplorerOracleConnectionDebugOrder(string connId)
        {
            // -1 is returned when the identifier matches no connection or that connection has no
            // persistent data.
            int retVal = -1;
            IVsDataExplorerConnection expDC = FindExplorerConnection(connId);
            if (expDC != null)
            {
                OracleConnectionPersistentData conPersistData = GetProviderConnectionPersistentData(expDC);
                if (conPersistData != null)
                {
                    retVal = conPersistData.ConnectionDataProperties.DebugOrder;
                }
            }
            return retVal;
        }

        public static void SetExplorerOracleConnectionDebugOrder(string connId, int orderToSet)
        {
            IVsDataExplorerConnection expDC = FindExplorerConnection(connId);
            if (expDC != null)
            {
                // Does nothing in the same cases where the getter returns -1; otherwise the value
                // is written into the object taken from the persistent-data dictionary.
                OracleConnectionPersistentData conPersistData = GetProviderConnectionPersistentData(expDC);
                if (conPersistData != null)
                {
                    conPersistData.ConnectionDataProperties.DebugOrder = orderToSet;
                }
            }
        }

        public static object[] GetExplorerOracleConnectionDebugOrderList(ArrayList sortedItems)
        {
            // Connections with DebugOrder 0 go into this list and are returned; all others go into
            // the caller's sortedItems in ascending order.
            ArrayList retOjbArray = new ArrayList();

            // Mirrors the orders already placed in sortedItems so BinarySearch can find each
            // insertion index; the indexes only line up when sortedItems starts empty.
            ArrayList debugOrderArray = new ArrayList();
            IVsDataExplorerConnection[] oraclConns = GetExplorerOracleConnections();
            foreach (IVsDataExplorerConnection expDC in oraclConns)
            {
                OracleConnectionPersistentData conPersistData = GetProviderConnectionPersistentData(expDC);
                if (conPersistData != null)
                {
                    OracleUIVOptionsPLSQLDebugPage.AvailableConnectionsItem item = new OracleUIVOptionsPLSQLDebugPage.AvailableConnectionsItem();

                    item.ConnName = expDC.DisplayName;

                    int iDebugOrder = conPersistData.ConnectionDataProperties.DebugOrder;
                    item.OraProvConnDebugProperties.DebugOrder = iDebugOrder;
                    
                    item.OraProvConnDebugProperties.ConnId = (new OracleProviderConnectionProperties(
                        DataProtection.DecryptString(expDC.EncryptedConnectionString))).ConnectionPropertiesAccessor.Identifier;

                    // Connections without persistent data are skipped entirely and appear in
                    // neither result.
                    if (iDebugOrder == 0)
                    {
                        retOjbArray.Add(item);
                    }
                    else
                    {
                        // Search for the insertion point for this entry so the array retains sorted order.
                        int insertionPoint = debugOrderArray.BinarySearch(iDebugOrder);
                        // A miss returns the complement of the next larger index, which ~ turns
                        // back into that index; for orders 3, 1, 2 the indexes are 0, 0, 1, giving
                        // 1, 2, 3. A duplicate order returns an equal entry's index and the new
                        // item goes before it.
                        if (insertionPoint < 0)
                            insertionPoint = ~insertionPoint;

                        debugOrderArray.Insert(insertionPoint, iDebugOrder);
                        sortedItems.Insert(insertionPoint, item);
                    }
                }
            }

            // Return the result as an array
            object[] result = new object[retOjbArray.Count];
            // Copying only when non-empty keeps the zero-length result for the no-match case.
            if (retOjbArray.Count > 0)
                retOjbArray.CopyTo(result);

            return result;
        }

        public static bool GetConnectionString(string connName, out string strDisplayConnString, out string strConnString)
        {
            OracleProviderConnectionProperties oraConnProps = null;
            // Delegates to the four-output overload and reports success by whether connection
            // properties were found.
            GetConnectionString(connName, out strDisplayConnString, out strConnString, out oraConnProps);
            if (oraConnProps == null)
            {
                return false;
            }
            return true;
        }
        // This function does not open the connection!!!!
        public static void GetConnectionString(string connName, out string strDisplayConnString, out string strConnString, out OracleProviderConnectionProperties oraConnProps)
        {
            // All three outputs start null and stay null when no display name matches.
            strDisplayConnString = null;
            strConnString = null;
            oraConnProps = null;
            IVsDataExplorerConnection[] oracConns = GetExplorerOracleConnections();

            foreach (IVsDataExplorerConnection expDC in oracConns)
            {
                // Display names are compared case-sensitively with the current culture, unlike the
                // identifier searches, which ignore case.
                if (expDC.DisplayName.CompareTo(connName) == 0)
                {
                    oraConnProps = new OracleProviderConnectionProperties(DataProtection.DecryptString(expDC.EncryptedConnectionString));
                    if (oraConnProps == null)
                    {
                        break;
                    }

                    // The display string is built before Pooling is turned off, so it shows the
                    // stored settings while the returned connection string and properties have
                    // pooling disabled.
                    strDisplayConnString = oraConnProps.ConnectionPropertiesAccessor.ToDisplayString();

                    oraConnProps.Pooling = false;

                    strConnString = oraConnProps.ConnectionPropertiesAccessor.ToString();
                    return;
                }
            }
            return;
        }

        public static void GetConnectionNamesFromSE(bool bOnlySysdbaConns, out String[] connArray)
        {
            // An empty array is the result when there are no Oracle connections or none qualify.
            connArray = new String[0];
            IVsDataExplorerConnection[] oracConns = GetExplorerOracleConnections();
            if (oracConns == null || oracConns.Length == 0)
            {
                return;
            }
            ArrayList aNames = new ArrayList();
            foreach (IVsDataExplorerConnection expDC in oracConns)
            {
                if (bOnlySysdbaConns)
                {
                    OracleProviderConnectionProperties oraConnProps = new OracleProviderConnectionProperties(DataProtection.DecryptString(expDC.EncryptedConnectionString));
                    // With bOnlySysdbaConns only connections whose DBAPrivilege equals SYSDBA,
                    // ignoring case, are listed.
                    if (String.Compare(oraConnProps.DBAPrivilege, "SYSDBA", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        aNames.Add(expDC.DisplayName);
                    }
                    oraConnProps = null;
                }
                else
                {
                    aNames.Add(expDC.DisplayName);
                }
            }
            if (aNames.Count > 0)
            {
                connArray = new String[aNames.Count];
                aNames.CopyTo(connArray);
                // The names come back sorted with the default string comparer, not in explorer
                // order.
                Array.Sort<string>(connArray);
                aNames = null;
            }
            oracConns = null;
        }

        public static void GetConnectionIdsNamesFromSE(bool bOnlySysdbaConns, out String[] connIds, out String[] connNames)
        {
            // Both outputs start empty and stay empty when there are no Oracle connections.
            connIds = new String[0];
            connNames = new String[0];

            IVsDataExplorerConnection[] oracConns = GetExplorerOracleConnections();
            if (oracConns == null || oracConns.Length == 0)
            {
                return;
            }

            ArrayList aIds = new ArrayList();
            ArrayList aNames = new ArrayList();

            foreach (IVsDataExplorerConnection expDC in oracConns)
            {
                // Every string is decrypted and parsed here because the identifier is needed in
                // both branches, filtered or not.
                OracleProviderConnectionProperties oraConnProps = new OracleProviderConnectionProperties(DataProtection.DecryptString(expDC.EncryptedConnectionString));
                if (bOnlySysdbaConns)
                {
                    if (String.Compare(oraConnProps.DBAPrivilege, "SYSDBA", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        aIds.Add(oraConnProps.ConnectionPropertiesAccessor.Identifier);
                        aNames.Add(expDC.DisplayName);
                    }
                }
                else
                {
                    aIds.Add(oraConnProps.ConnectionPropertiesAccessor.Identifier);
                    aNames.Add(expDC.DisplayName);
                }
            }

            // The two arrays stay parallel in explorer order and aren't sorted, so connIds[i]
            // belongs to connNames[i].
            connIds = new String[aIds.Count];
            aIds.CopyTo(connIds);

            connNames = new String[aNames.Count];
            aNames.CopyTo(connNames);

            aIds = null;
            aNames = null;
            oracConns = null;
        }

        //We don't duplicate a connection anymore. All the connections from DDEX2 are reusable.
        public static OracleUILConn GetUILConnection(string connId)
        {
            OracleUILConn retOraConn = null;
            IVsDataExplorerConnection expDC = FindExplorerConnection(connId);
            if (expDC != null)
            {
                IVsDataConnection dc = expDC.Connection;
                // The connection is opened before its support object is read, so the returned UIL
                // connection belongs to an opened connection; null means no explorer connection
                // has this identifier.
                dc.EnsureConnected();
                OracleProviderConnectionSupport oracleConnSup = dc.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;                
                retOraConn = oracleConnSup.UILConnection;
            }
            return retOraConn;
        }

        public static IVsDataExplorerConnection AddConnection(string connName, string connString,
                                                              bool bIsConnStringEncrypted, bool bRefresh)
        {
            IVsDataExplorerConnection expDC = null;
            try
            {
                // A plain string is encrypted first so Server Explorer always receives an
                // encrypted connection string.
                if (bIsConnStringEncrypted == false)
                {
                    connString = DataProtection.EncryptString(connString);
                    bIsConnStringEncrypted = true;
                }

                // The entry is always added under the Oracle provider GUID, whatever the string
                // describes.
                expDC = DataExplorerConnectionManager.AddConnection(connName, OracleProviderConstants.s_vProviderGuid,
                                                                        connString, bIsConnStringEncrypted);

                if (expDC != null)
                {
                    // Refreshing the new node right away, with errors not ignored, is optional
                    // through bRefresh.
                    if (bRefresh)
                        expDC.ConnectionNode.Refresh(false /*bIgnoreError*/);
                }
            }
            catch(Exception ex)
            {
              // Any failure during encryption, adding or refresh is logged and turned into a null
              // return instead of being rethrown.
              OracleSVCDbg.WriteLine(ex);
              expDC = null;
            }
          
            return expDC;
        }

        public static void DisplayStatementTracing(string connName)
        {
            // Tracing is skipped unless the package trace level is at least 1.
            if (OracleUILGlobal.VSGPkg.TraceLevel < 1)
            {
                return;
            }

            if (connName != null && connName != String.Empty)
            {
                // Frame 1 skips this method's own frame, so the header names the method that
                // called DisplayStatementTracing and its declaring type.
                System.Diagnostics.StackFrame stackFrame = new System.Diagnostics.StackFrame(1, true);
                System.Reflection.MethodBase stackFrameMethod = stackFrame.GetMethod();
                OracleUILHelper.DisplayStatementTracingHeader(new StatementTracingEventArgs("ODT",
                    stackFrameMethod.DeclaringType.Name, stackFrameMethod.Name, (System.Data.Common.DbCommand)null, (string)null));
            }
        }

        internal static void StartDebuggerForDirDbg(OracleProviderConnectionSupport ocs,
            OracleUILConnCtx connCtx, OracleVSGDebugType debugType,
            OracleVSGDirectDebugMode debugMode, string schemaName, string objectName)
        {
            // Overload without a parent object; both parent arguments are passed as null.
            StartDebuggerForDirDbg(ocs, connCtx, debugType, debugMode, schemaName, objectName, null, null);
        }

        internal static void StartDebuggerForDirDbg(OracleProviderConnectionSupport ocs,
            OracleUILConnCtx connCtx, OracleVSGDebugType debugType,
            OracleVSGDirectDebugMode debugMode, string schemaName, string objectName,
            string parentObjectOwnerSchemaName, string parentObjectName)
        {
            bool isBequeathConnection = false;
            OracleProviderConnectionProperties connProperties =
                        new OracleProviderConnectionProperties(ocs.ConnectionString);
            // An empty DataSource marks the connection as bequeath, which changes how the host
            // address is chosen below.
            string service = connProperties.DataSource;
            if (String.IsNullOrEmpty(service))
            {
                isBequeathConnection = true;
            }

            ushort port = (ushort)0;
            ushort prevDbgPort = (ushort)0;
            IPAddress debugIPAddress = null;

            // Fills the port, previous debug port and address; the server version decides whether
            // only IPv4 addresses are used.
            Oracle.VsDevTools.DDEX_Interface.OracleUILHelper.GetHostIPandPort(
                out port, out prevDbgPort, ref debugIPAddress,
                Oracle.VsDevTools.DDEX_Interface.OracleUILHelper.UseIPv4AddressOnly(connCtx.UILConn.OmoConn.ServerVersion),
                isBequeathConnection);

            // The debugger starts only when both ports are positive and an address was found;
            // otherwise the method returns without starting anything.
            if (port > 0 && prevDbgPort > 0 && debugIPAddress != null)
            {
                OracleVSGDebugHost debugHost = VSGPkg.VSGDebugHost;

                // The address is set on the shared debug host before the start call that uses it.
                debugHost.DebugIPAddress = debugIPAddress;

                debugHost.StartDebuggerForDirDbg(connCtx.UILConn.Id, debugType,
                    debugMode, schemaName, objectName, parentObjectOwnerSchemaName, parentObjectName);
            }
        }

        private static void InitProviderObjectTypeToPrivilegeNodeTypeMapping()
        {
            // Holds 27 entries, within the initial capacity of 30; Hashtable.Add throws on a
            // repeated key, so each name may appear only once.
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping = new Hashtable(30);

            // The connection node maps on its own; every other object kind is entered under both
            // its plural collection name and its singular object name.
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("OracleConnection", OracleUILPrivilegesDialog.ObjectTypeOfNode.Connection);

            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Tables", OracleUILPrivilegesDialog.ObjectTypeOfNode.Table);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Table", OracleUILPrivilegesDialog.ObjectTypeOfNode.Table);

            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Views", OracleUILPrivilegesDialog.ObjectTypeOfNode.View);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("View", OracleUILPrivilegesDialog.ObjectTypeOfNode.View);

            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Procedures", OracleUILPrivilegesDialog.ObjectTypeOfNode.Procedure);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Procedure", OracleUILPrivilegesDialog.ObjectTypeOfNode.Procedure);

            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Functions", OracleUILPrivilegesDialog.ObjectTypeOfNode.Function);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Function", OracleUILPrivilegesDialog.ObjectTypeOfNode.Function);

            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Synonyms", OracleUILPrivilegesDialog.ObjectTypeOfNode.Synonym);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Synonym", OracleUILPrivilegesDialog.ObjectTypeOfNode.Synonym);
            
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Sequences", OracleUILPrivilegesDialog.ObjectTypeOfNode.Sequence);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Sequence", OracleUILPrivilegesDialog.ObjectTypeOfNode.Sequence);
            
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Packages", OracleUILPrivilegesDialog.ObjectTypeOfNode.Package);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Package", OracleUILPrivilegesDialog.ObjectTypeOfNode.Package);

            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("UserDefinedTypes", OracleUILPrivilegesDialog.ObjectTypeOfNode.UserDefinedType);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("UserDefinedType", OracleUILPrivilegesDialog.ObjectTypeOfNode.UserDefinedType);
            
            // Users and schemas, plural and singular, all map to the same User node type.
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Users", OracleUILPrivilegesDialog.ObjectTypeOfNode.User);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Schemas", OracleUILPrivilegesDialog.ObjectTypeOfNode.User);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("User", OracleUILPrivilegesDialog.ObjectTypeOfNode.User);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Schema", OracleUILPrivilegesDialog.ObjectTypeOfNode.User);

            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Roles", OracleUILPrivilegesDialog.ObjectTypeOfNode.Role);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Role", OracleUILPrivilegesDialog.ObjectTypeOfNode.Role);

            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Queues", OracleUILPrivilegesDialog.ObjectTypeOfNode.Queue);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("Queue", OracleUILPrivilegesDialog.ObjectTypeOfNode.Queue);

            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("QueueTables", OracleUILPrivilegesDialog.ObjectTypeOfNode.QueueTable);
            s_vProviderObjectTypeToPrivilegeNodeTypeMapping.Add("QueueTable", OracleUILPrivilegesDialog.ObjectTypeOfNode.QueueTable);
        }

        /// <summary>
        /// Returns either the unfiltered collection or the result of the connection's OMO filtering
        /// for the given category, object type and schema.
        /// </summary>
        internal static System.Collections.ICollection GetFilteredObjects(Oracle.Management.Omo.CollectionBase collToFilter,
            OracleUILConnCtx connCtx, OracleProviderConnectionSupport cs,
            OracleFilterCategoryType filterCategoryType, Oracle.Management.Omo.OracleDDEXObjectTypes DDEXObjectType, string strActiveSchema)
        {
            System.Collections.ICollection collFiltered;

            string filterString = null;

            //for Function/Procedure/Package Node
            OracleCategoryFilter pfFilter = cs.ConnectionPersistentData.CategoryFiltersDictionary[filterCategoryType];

            // A disabled or absent filter leaves filterString null, which counts as no filter.
            if (pfFilter != null && (!pfFilter.Disabled))
            {
                filterString = pfFilter.FilterString;
            }

            if (filterString == null && DDEXObjectType != OracleDDEXObjectTypes.Package)
            {
                // When there is no filter is available - don't try to get the filterd objects
                // Always consider OracleDDEXObjectTypes.Package to be false, because all its
                // functions/procedures must be viewable.
                collFiltered = collToFilter;
            }
            else
            {
                // For Package this call happens even when filterString is still null.
                collFiltered = connCtx.UILConn.OmoConn.GetFilterdObjects(collToFilter, DDEXObjectType, filterString, strActiveSchema);
            }

            return collFiltered;
        }

        internal static string GetAppConfigforActiveEntityDesigner()
        {
            // Pass-through to the interface-side utilities.
            return OracleProviderInterfaceUtilities.GetAppConfigforActiveEntityDesigner();
        }
        
        internal static bool IsInAddFunctionImportDialog()
        {
            // Pass-through to the interface-side utilities.
            return OracleProviderInterfaceUtilities.IsInAddFunctionImportDialog();
        }
    }
}
