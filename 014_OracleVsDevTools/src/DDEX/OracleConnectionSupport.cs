/*
 * Adapts Oracle connections to the Visual Studio data designer connection model: it keeps pooling
 * out of the stored connection string, hands out Oracle-specific services and derives
 * stored-procedure parameters. Open wraps the base open with debug-environment setup and error
 * filtering, and after a successful open attaches a fresh hierarchy event handler and subscribes
 * to the package Idle event; Close and Dispose take these down. A lazily built OracleUILConn and
 * its context are configured by InitializeConnection, which also chooses default schema filters
 * and passes the schema filters of every open Oracle connection to EFOracleProviderServices.
 * Background changes are queued by AddNodeToRefresh and drained under a lock in
 * RefreshNodesOnIdle, while a second list holds nodes being refreshed so they are not queued
 * again.
 */
namespace Oracle.VsDevTools.DDEX
{
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Data;
    using Microsoft.VisualStudio.Data.AdoDotNet;
    using Microsoft.VisualStudio.Shell.Interop;
    using Oracle.DataAccess.Client;
    using Oracle.Management.Omo;
    using Oracle.VsDevTools.DDEX_Interface;
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// One instance exists per data connection. The static fields are shared by every instance,
    /// while the UIL connection, the persistent data and the refresh queues belong to one
    /// connection.
    /// </summary>
    internal class OracleConnectionSupport : AdoDotNetConnectionSupport
    {
        /// <summary>
        /// When true, the ServerDataRefresh getter of every instance returns
        /// s_vGlobalServerDataRefresh instead of its own per-instance flag.
        /// </summary>
        private static bool s_vUseGlobalServerDataRefresh;
        private static bool s_vGlobalServerDataRefresh;

        /// <summary>
        /// Shared by all connections and returned from GetServiceImpl; the Schemas variant is
        /// handed out only to SYSDBA connections.
        /// </summary>
        private static OracleViewSupport s_vOracleViewSupport;
        private static OracleViewSupport s_vOracleViewSupportSchemas;

        private static OracleObjectSupport s_vOracleObjectSupport;

        private DataTable m_vSynonymsDataTable;
        private OracleConnectionCollectionsProperties m_vCollectionsProperties = new OracleConnectionCollectionsProperties();
        /// <summary>
        /// True when the last connection string assigned had pooling enabled; the base class then
        /// holds a copy of that string with pooling switched off.
        /// </summary>
        private bool m_vPooling;
        /// <summary>
        /// Records whether POOLING was written explicitly in the assigned string, so the getter can
        /// either restore it or leave the key out.
        /// </summary>
        private bool m_vPoolingSerialized;
        private OracleConnectionPersistentData m_vConnectionPersistentData;
        private OracleObjectsNavigationStatus m_vSynonymsNavigationStatus;
        private OracleUILConn m_vUILConn;
        private OracleUILConnCtx m_vUILConnectionCtx;
        /// <summary>
        /// Per-instance refresh flag; the ServerDataRefresh getter resets it on every read.
        /// </summary>
        private bool m_vServerDataRefresh;
        /// <summary>
        /// Set through ServerExplorerNodesVisibilityChanged and consumed and cleared by
        /// RefreshNodesVisbility.
        /// </summary>
        private bool m_vSENodesVisibilityChanged;
        private OracleHierarchyEventHandler m_vHierarchyEventHandler;
        private OracleAddNodeItem m_vAddNodeItem;
        /// <summary>
        /// One-shot flag: the getter returns the stored value and clears it in the same call.
        /// </summary>
        private bool m_vMarkAsRefreshedFromDB;

        // Maintains a queue of nodes to refresh, when the underlying objects are changed in the background.
        // The objects are first enqueued to this list, and then in OnIdle, the nodes are actually refreshed.
        ArrayList m_vNodeItemsToRefresh;

        // Maintains a queue of nodes being refreshed, to make sure that while one node is being refreshed, it is not
        // again queued for refresh in the Idle time
        ArrayList m_vNodeItemsRefreshing;

        /// <summary>
        /// Sorted in the static constructor with the same comparer that InitializeConnection later
        /// passes to Array.BinarySearch; a binary search only gives correct results on an array
        /// sorted that way.
        /// </summary>
        public static string[] s_vSystemUnquotedUsernames;
        /// <summary>
        /// Sorted and searched with a case-sensitive comparer, so only an exact match counts. For
        /// example "\"SYS\"" matches but "\"Sys\"" does not.
        /// </summary>
        public static string[] s_vSystemQuotedUsernames;
        /// <summary>
        /// Assigned to ExcludeSchemaNames in InitializeConnection so that no schema is excluded.
        /// </summary>
        public static readonly string[] s_cEmptyStringArray = new string[0];

        static OracleConnectionSupport()
        {
            s_vOracleViewSupport = new OracleViewSupport("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.OracleViewSupport", OracleViewType.ObjectsView);
            s_vOracleViewSupportSchemas = new OracleViewSupport("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.OracleViewSupport", OracleViewType.SchemasView);
            s_vOracleObjectSupport = new OracleObjectSupport();

            s_vSystemUnquotedUsernames = new string[] { "SYS", "SYSTEM" };
            s_vSystemQuotedUsernames = new string[] { "\"SYS\"", "\"SYSTEM\"" };
            // Each comparer here must stay identical to the one used in the matching BinarySearch
            // in InitializeConnection, or lookups can miss names that are present.
            Array.Sort(s_vSystemUnquotedUsernames, StringComparer.InvariantCultureIgnoreCase);
            Array.Sort(s_vSystemQuotedUsernames, StringComparer.InvariantCulture);
        }

        /// <summary>
        /// Passes this provider identifier to the AdoDotNetConnectionSupport base; everything else
        /// is set up lazily.
        /// </summary>
        public OracleConnectionSupport() : base("Oracle.DataAccess.Client.1.0")
        {
        }

        // Use the Server Explorer nodes refresh flag. For Internal purposes only.
        public static bool UseGlobalServerDataRefresh
        {
            get
            {
                return OracleConnectionSupport.s_vUseGlobalServerDataRefresh;
            }
            set
            {
                OracleConnectionSupport.s_vUseGlobalServerDataRefresh = value;
            }
        }

        // Use the Server Explorer nodes refresh flag. For Internal purposes only.
        public static bool GlobalServerDataRefresh
        {
            get
            {
                return OracleConnectionSupport.s_vGlobalServerDataRefresh;
            }
            set
            {
                OracleConnectionSupport.s_vGlobalServerDataRefresh = value;
            }
        }

        // Synonyms navigation status - Used for back and forth navigation between external and Oracle object synonyms.
        public OracleObjectsNavigationStatus SynonymsNavigationStatus
        {
            get
            {
                // Created on first access and kept for the life of this instance.
                if (m_vSynonymsNavigationStatus == null)
                {
                    m_vSynonymsNavigationStatus = new OracleObjectsNavigationStatus();
                }
                return m_vSynonymsNavigationStatus;
            }
        }

        // Data table to hold the synonyms.
        public DataTable SynonymsDataTable
        {
            get
            {
                if (m_vSynonymsDataTable == null)
                {
                    // Built once on first access; later reads return the same table along with any
                    // rows added to it.
                    m_vSynonymsDataTable = new DataTable();
                    // Set the current culture.
                    // The CurrentCulture and CurrentUICulture should be the culture of the VS user interface.
                    m_vSynonymsDataTable.Locale = CultureInfo.CurrentCulture;
                    m_vSynonymsDataTable.Columns.Add("OWNER", typeof(System.String));
                    m_vSynonymsDataTable.Columns.Add("SYNONYM_NAME", typeof(System.String));
                    m_vSynonymsDataTable.Columns.Add("IsRefreshedFromDB", typeof(bool));
                    m_vSynonymsDataTable.Columns.Add("REFERENCED_OWNER", typeof(System.String));
                    m_vSynonymsDataTable.Columns.Add("REFERENCED_NAME", typeof(System.String));
                    m_vSynonymsDataTable.Columns.Add("REFERENCED_TYPE", typeof(System.String));
                    m_vSynonymsDataTable.Columns.Add("REFERENCED_DB_LINK", typeof(System.String));
                    // RowNum numbers rows in insertion order: the first row gets 1, the second 2,
                    // and so on, whatever the data columns hold.
                    DataColumn vColumn = new DataColumn("RowNum", typeof(System.UInt32));
                    vColumn.AutoIncrement = true;
                    vColumn.AutoIncrementSeed = 1;
                    vColumn.AutoIncrementStep = 1;
                    m_vSynonymsDataTable.Columns.Add(vColumn);

                    // With CaseSensitive set, string comparisons in this table treat "Emp" and
                    // "EMP" as different values.
                    m_vSynonymsDataTable.CaseSensitive = true;
                }
                return m_vSynonymsDataTable;
            }
        }

        public override string ConnectionString
        {
            get
            {
                // The getter rebuilds the string the caller assigned. For example, setting "User
                // Id=a;Pooling=true" stores a pooling-off copy in the base class, and reading it
                // back yields a string with Pooling=true again.
                if (m_vPooling)
                {
                    OracleConnectionProperties vConnectionProperties = new OracleConnectionProperties(base.ConnectionString);
                    if (m_vPoolingSerialized)
                    {
                        vConnectionProperties.Pooling = true;
                    }
                    else
                    {
                        // When pooling was on only by default and never written, the key is
                        // removed so the returned string does not gain a POOLING entry.
                        vConnectionProperties["POOLING"] = null;
                    }
                    return vConnectionProperties.ToFullString();
                }
                return base.ConnectionString;
            }
            set
            {
                OracleConnectionProperties vConnectionProperties = new OracleConnectionProperties(value);
                m_vPooling = vConnectionProperties.Pooling;

                if (m_vPooling)
                {
                    // Must be read before Pooling is forced to false on the next line, because
                    // that assignment changes what the properties object reports.
                    m_vPoolingSerialized = vConnectionProperties.IsPropertySerialized("POOLING");
                    vConnectionProperties.Pooling = false;
                    base.ConnectionString = vConnectionProperties.ToFullString();
                }
                else
                {
                    // Strings without pooling are stored unchanged, and the getter then returns
                    // them as they are.
                    base.ConnectionString = value;
                }
            }
        }

        // If to refresh Server Explorer node hierarchies.
        public bool ServerDataRefresh
        {
            get
            {
                // The global override wins, and the per-instance flag is then neither read nor
                // reset.
                if (OracleConnectionSupport.s_vUseGlobalServerDataRefresh)
                {
                    return OracleConnectionSupport.s_vGlobalServerDataRefresh;
                }

                // Returns the stored value and then resets it: to true under VSVersion8 and to
                // false otherwise. On other versions a value set to true is therefore reported by
                // only one read.
                bool vServerDataRefresh = this.m_vServerDataRefresh;
                if (OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8)
                {
                    this.m_vServerDataRefresh = true;
                }
                else
                {
                    this.m_vServerDataRefresh = false;
                }
                return vServerDataRefresh;
            }
            set
            {
                this.m_vServerDataRefresh = value;
            }
        }

        /// <summary>
        /// Set the flag so that when the nodes are refreshed, the nodes which are marked 
        /// to be displayed are not visible and vice versa.
        /// </summary>
        public bool ServerExplorerNodesVisibilityChanged
        {
            set
            {
                m_vSENodesVisibilityChanged = value;
            }
        }

        /// <summary>
        /// Returns the Connection node in the Server Explorer.
        /// This is the connection in the Server Explorer whose UIConnection instance
        /// is maintained by this Oracle connection support.
        /// </summary>
        public DataExplorerConnection ExplorerConnection
        {
            get
            {
                // Looks the connection up by the provider filter and by the full string from the
                // ConnectionString getter, so it matches on the pooling-restored form. The result
                // is null when the connection is not in Server Explorer.
                return OracleProviderUtilities.ExplorerConnectionManager.FindConnection(
                    OracleProviderUtilities.s_vFilterProvider, this.ConnectionString, false);
            }
        }

        /// <summary>
        /// UIConnection instance maintained by this connection support.
        /// </summary>
        public OracleUILConn UILConnection
        {
            get
            {
                return this.GetOracleUILConnection();
            }
        }

        /// <summary>
        /// Returns the hierarchy event handler for this connection support.
        /// </summary>
        public OracleHierarchyEventHandler HierarchyEventHandler
        {
            get
            {
                return m_vHierarchyEventHandler;
            }
            set
            {
                // Assigning the handler that is already attached does nothing, which avoids
                // detaching it and attaching it again.
                if (m_vHierarchyEventHandler == value)
                {
                    return;
                }
                // Detach the hierarchy event handler and reset the variable to null
                if (m_vHierarchyEventHandler != null)
                {
                    // The old handler is detached and unsubscribed before it is replaced, so it
                    // stops routing property changes here.
                    m_vHierarchyEventHandler.DetachFromHierarchy();
                    m_vHierarchyEventHandler.PropertyChangedEvent -= new OracleHierarchyEventHandler.PropertyChanged(this.PropertyChangedEventHandler);
                    m_vHierarchyEventHandler = null;
                }

                // If the new value is not null, and if it is in the Server Explorer, then replace the variable with the new value,
                // and attach the new value to the Server Explorer hierarchy.
                if (value != null)
                {
                    // If the connection is not shown in Server Explorer the new handler is not
                    // kept, and the property stays null.
                    DataExplorerConnection connection = this.ExplorerConnection;
                    if (connection != null)
                    {
                        m_vHierarchyEventHandler = value;
                        m_vHierarchyEventHandler.PropertyChangedEvent += new OracleHierarchyEventHandler.PropertyChanged(this.PropertyChangedEventHandler);
                        m_vHierarchyEventHandler.AttachToHierarchy(connection.Hierarchy);
                    }
                }
            }
        }

        /// <summary>
        /// Add schema, package, table node, etc. Object.
        /// </summary>
        public OracleAddNodeItem AddNodeItem
        {
            get
            {
                if (m_vAddNodeItem == null)
                {
                    m_vAddNodeItem = new OracleAddNodeItem();
                }
                return m_vAddNodeItem;
            }
        }

        /// <summary>
        /// Returns the query filter data optionally maintained by connection support.
        /// </summary>
        public OracleConnectionPersistentData ConnectionPersistentData
        {
            get
            {
                // The cached value stays in use until InvalidateConnectionInfo or Dispose clears
                // it, and the next read then looks it up again.
                if (m_vConnectionPersistentData == null)
                {
                    OracleProviderConnectionPersistentData vProviderConnectionPersistentData = OracleProviderPersistentData.ProviderConnectionPersistentData;
                    try
                    {
                        // The cached data is looked up by the display form of the connection string. A missing
                        // key throws, and the catch creates defaults instead.
                        m_vConnectionPersistentData = vProviderConnectionPersistentData.ConnectionPersistentDataDictionary[new OracleConnectionProperties(this.ConnectionString).ToDisplayString()];
                    }
                    catch
                    {
                        // Defaults: the entry is keyed by the display string and starts from a
                        // Clone of the global ConnectionNodesVisibility.
                        m_vConnectionPersistentData = new OracleConnectionPersistentData();
                        m_vConnectionPersistentData.ConnectionString = new OracleConnectionProperties(this.ConnectionString).ToDisplayString();
                        m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections = (OracleConnectionNodesVisibility)OracleConnectionNodesVisibility.ConnectionNodesVisibility.Clone();
                        // Registers the new entry under its display string, so the next lookup for
                        // the same connection finds it instead of failing.
                        OracleProviderPersistentData.ProviderConnectionPersistentData.ConnectionPersistentDataDictionary[m_vConnectionPersistentData.ConnectionString] = m_vConnectionPersistentData;
                    }
                }
                return m_vConnectionPersistentData;
            }
            set
            {
                m_vConnectionPersistentData = value;
            }
        }

        /// <summary>
        /// Returns the object which this connection supports to add new subfolders and object nodes to a connection (sockle) node.
        /// Note that these nodes can only be added to a connection (sockle) node.
        /// </summary>
        public OracleConnectionCollectionsProperties CollectionsProperties
        {
            get { return m_vCollectionsProperties; }
        }

        internal ArrayList ItemsToRefresh
        {
            get
            {
                // Created on demand; AddNodeToRefresh creates the same list itself if it is still
                // null.
                if (m_vNodeItemsToRefresh == null)
                {
                    m_vNodeItemsToRefresh = new ArrayList();
                }
                return m_vNodeItemsToRefresh;
            }
        }

        internal bool MarkAsRefreshedFromDB
        {
            get
            {
                // Read-and-clear: a value of true set once is reported to exactly one reader.
                bool vMarkAsRefreshedFromDB = m_vMarkAsRefreshedFromDB;
                m_vMarkAsRefreshedFromDB = false;
                return vMarkAsRefreshedFromDB;
            }

            set
            {
                m_vMarkAsRefreshedFromDB = value;
            }
        }

        /// <summary>
        /// Creates a new Oracle parameter.
        /// </summary>
        public override DataParameter CreateParameter()
        {
            // The as-cast yields null when the current connection is not an OracleConnection.
            return new OracleDataParameter(this.Connection as OracleConnection);
        }

        /// <summary>
        /// Adds a node info to a queue of Oracle nodes to refresh.
        /// </summary>
        /// <param name="dva">The hierarchy accessor.</param>
        /// <param name="itemid">The ID of the node to refresh.</param>
        internal void AddNodeToRefresh(DataViewHierarchyAccessor dva, int itemid)
        {
            // Only the list of nodes being refreshed is checked here, so a node already waiting in
            // the pending queue can be added to it a second time.
            if (this.FindRefreshingNode(dva, itemid) != -1)
            {
                return;
            }

            if (m_vNodeItemsToRefresh == null)
            {
                m_vNodeItemsToRefresh = new ArrayList();
            }

            // Monitor.Enter with a ref flag sets vLocked only once the lock is taken, so the
            // finally block releases only a lock that is held. The list itself is the lock object,
            // the same one RefreshNodesOnIdle locks.
            bool vLocked = false;
            object vObject = m_vNodeItemsToRefresh;
            try
            {
                Monitor.Enter(vObject, ref vLocked);

                try
                {
                    // A failure while adding is ignored, and the lock is still released.
                    m_vNodeItemsToRefresh.Add(new OracleRefreshNodeEventArgs(dva, itemid));
                }
                catch
                {
                }
            }
            finally
            {
                if (vLocked)
                {
                    Monitor.Exit(vObject);
                }
            }
        }

        /// <summary>
        /// Called by RefreshNodesOnIdle just before a node is refreshed, and without a lock;
        /// RemoveRefreshingNode takes the entry out afterwards.
        /// </summary>
        internal void AddRefreshingNode(OracleRefreshNodeEventArgs nodeArgs)
        {
            if (m_vNodeItemsRefreshing == null)
            {
                m_vNodeItemsRefreshing = new ArrayList();
            }

            try
            {
                m_vNodeItemsRefreshing.Add(nodeArgs);
            }
            catch { }
        }

        internal int FindRefreshingNode(OracleRefreshNodeEventArgs nodeInfo)
        {
            return this.FindRefreshingNode(nodeInfo.m_vDva, nodeInfo.m_vItemId);
        }

        /// <summary>
        /// Linear search on both the accessor and the item id. It returns the index of the first
        /// match, or -1 when the list is null, nothing matches or an exception stops the search.
        /// </summary>
        internal int FindRefreshingNode(DataViewHierarchyAccessor dva, int itemId)
        {
            int vItemIndex = -1;

            if (m_vNodeItemsRefreshing == null)
            {
                return vItemIndex;
            }

            try
            {
                OracleRefreshNodeEventArgs vNodeInfo = null;
                for (int vIndex = 0; vIndex < m_vNodeItemsRefreshing.Count; vIndex++)
                {
                    vNodeInfo = m_vNodeItemsRefreshing[vIndex] as OracleRefreshNodeEventArgs;
                    if ((vNodeInfo.m_vDva == dva) && (vNodeInfo.m_vItemId == itemId))
                    {
                        vItemIndex = vIndex;
                        break;
                    }
                }
            }
            catch { }

            return vItemIndex;
        }

        internal void RemoveRefreshingNode(OracleRefreshNodeEventArgs nodeArgs)
        {
            // Only the first matching entry is removed, and a node that is not found is ignored.
            int vItemIndex = this.FindRefreshingNode(nodeArgs);

            if ((vItemIndex == -1) || (m_vNodeItemsRefreshing == null))
            {
                return;
            }

            try
            {
                m_vNodeItemsRefreshing.RemoveAt(vItemIndex);
            }
            catch { }
        }

        /// <summary>
        /// Returns an object that implements the requested service.
        /// </summary>
        /// <param name="serviceType">The Type of service object to get.</param>
        protected override object GetServiceImpl(Type serviceType)
        {
            // Most services are built as new objects on each request, while the view and object
            // supports are the shared static instances.
            if (serviceType == typeof(DataConnectionSupport))
            {
                return this;
            }

            if (serviceType == typeof(DataObjectIdentifierResolver))
            {
                return new OracleObjectIdentifierResolver(this);
            }

            if (serviceType == typeof(DataObjectItemComparer))
            {
                return new OracleObjectItemComparer(base.Site as DataConnection);
            }

            if (serviceType == typeof(DataObjectIdentifierConverter))
            {
                return new OracleObjectIdentifierConverter();
            }

            if (serviceType == typeof(DataObjectRestrictionMapper))
            {
                return new OracleObjectRestrictionMapper();
            }

            if (serviceType == typeof(DataSourceInformation))
            {
                return new OracleSourceInformation(base.Site as DataConnection);
            }

            if (serviceType == typeof(DataSourceVersionComparer))
            {
                return new OracleSourceVersionComparer();
            }

            if (serviceType == typeof(DataViewSupport))
            {
                OracleConnectionProperties vProperties = new OracleConnectionProperties(this.ConnectionString);
                // DBAPrivilege is compared case-insensitively, so "sysdba" also selects the
                // schemas view.
                if (String.Compare(vProperties.DBAPrivilege, "SYSDBA", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return OracleConnectionSupport.s_vOracleViewSupportSchemas;
                }
                else
                {
                    return OracleConnectionSupport.s_vOracleViewSupport;
                }
            }

            if (serviceType == typeof(DataObjectSupport))
            {
                return OracleConnectionSupport.s_vOracleObjectSupport;
            }

            if (serviceType == typeof(DataSourceSpecializer))
            {
                return new OracleDataSourceSpecializer();
            }

            return base.GetServiceImpl(serviceType);
        }

        /// <summary>
        /// Returns the parameters used to execute a command.
        /// </summary>
        /// <param name="commandText">The command for which to obtain parameters.</param>
        /// <param name="commandType">The type of command identified by commandText.</param>
        /// <param name="commandTimeout">The number of seconds to wait before timing out a command attempt.</param>
        public override DataParameter[] DeriveParameters(string commandText, int commandType, int commandTimeout)
        {
            // Null command text, or any command type other than StoredProcedure or the value 5, is
            // passed to the base implementation.
            if ((commandText == null) || ((commandType != (int)CommandType.StoredProcedure) && (commandType != 5)))
            {
                return base.DeriveParameters(commandText, commandType, commandTimeout);
            }
            OracleConnection vOracleConnection = this.Connection as OracleConnection;
            OracleCommand vCommand = new OracleCommand(commandText, vOracleConnection);
            // The command type is forced to StoredProcedure, even when the value 5 was requested.
            vCommand.CommandType = CommandType.StoredProcedure;

            // OracleCommandBuilder.DeriveParameters fills vCommand.Parameters from the server's
            // description of the procedure, so the connection must already be open.
            OracleCommandBuilder.DeriveParameters(vCommand);

            OracleDataParameter[] vDataParameters = new OracleDataParameter[vCommand.Parameters.Count];

            for (int vIndex = 0; vIndex < vDataParameters.Length; vIndex++)
            {
                vDataParameters[vIndex] = new OracleDataParameter(vOracleConnection, vCommand.Parameters[vIndex]);
            }
            // The command's collection is emptied once every parameter has been wrapped in an
            // OracleDataParameter.
            vCommand.Parameters.Clear();

            return vDataParameters;
        }

        /// <summary>
        /// Opens the domain-specific connection represented by this support object.
        /// </summary>
        /// <param name="doPromptCheck">true to allow UI when getting the connection state at the time of the call; othewise, false to avoid UI.</param>
        public override bool Open(bool doPromptCheck)
        {
            bool vEventFlag = false;

            // An already open connection returns true at once, so the hierarchy handler and the
            // Idle subscription are not set up again.
            if (base.State == DataConnectionState.Open)
            {
                return true;
            }

            // Both branches do the same work. Only the prompting branch turns some Oracle errors
            // into a false result; the other one logs every exception and rethrows it.
            if (doPromptCheck)
            {
                try
                {
                    // SetOraDebugEnv is paired with RestoreOraDebugEnv in the finally block, so
                    // the environment is restored even when opening throws.
                    OracleProviderUtilities.VSGPkg.VSGDebugHost.SetOraDebugEnv(null);
                    vEventFlag = base.Open(doPromptCheck);
                    if (vEventFlag)
                    {
                        // SetOdtConnection(true) is called only after the base open reports
                        // success.
                        OracleConnection.SetOdtConnection(true);
                    }

                    // Aligns the UIL connection with Server Explorer: it is torn down completely
                    // when the connection has left Server Explorer, and built when the connection
                    // is shown there but has none yet.
                    if ((m_vUILConn != null) && (this.ExplorerConnection == null))
                    {
                        this.InvalidateConnectionInfo(false);
                    }
                    else if ((m_vUILConn == null) && (this.ExplorerConnection != null))
                    {
                        this.GetOracleUILConnection();
                    }
                }
                catch (OracleException vOException)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionSupport.Open", "Exception opening the connection.", 0, vOException);
                    // Oracle error number 1005 makes Open return false instead of throwing; the
                    // finally block still restores the debug environment.
                    if (vOException.Number == 1005)
                    {
                        return false;
                    }
                    // Error 1017 also returns false, unless the user id is "/"; in that case the
                    // exception is rethrown to the caller.
                    if (vOException.Number == 1017)
                    {
                        OracleConnectionProperties vConnectionProp = new OracleConnectionProperties(this.ConnectionString);
                        if (String.Compare(vConnectionProp.UserID, "/", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            throw;
                        }
                        return false;
                    }
                    throw;
                }
                finally
                {
                    OracleProviderUtilities.VSGPkg.VSGDebugHost.RestoreOraDebugEnv();
                }
            }
            else
            {
                try
                {
                    OracleProviderUtilities.VSGPkg.VSGDebugHost.SetOraDebugEnv(null);
                    vEventFlag = base.Open(doPromptCheck);
                    if (vEventFlag)
                    {
                        OracleConnection.SetOdtConnection(true);
                    }

                    if ((m_vUILConn != null) && (this.ExplorerConnection == null))
                    {
                        this.InvalidateConnectionInfo(false);
                    }
                    else if ((m_vUILConn == null) && (this.ExplorerConnection != null))
                    {
                        this.GetOracleUILConnection();
                    }
                }
                catch (Exception vException)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionSupport.Open", "Exception opening the connection.", 0, vException);
                    throw;
                }
                finally
                {
                    OracleProviderUtilities.VSGPkg.VSGDebugHost.RestoreOraDebugEnv();
                }
            }

            // Only a successful open from a non-open state gets here with true. The setter
            // detaches any earlier handler, and each such open adds one Idle subscription, which
            // Close removes.
            if (vEventFlag)
            {
                this.HierarchyEventHandler = new OracleHierarchyEventHandler();
                OracleProviderUtilities.VSGPkg.Idle += new EventHandler(RefreshNodesOnIdle);
            }

            return vEventFlag;
        }

        public override void Close()
        {
            //Close the current internal domain-specific connection.

            this.InvalidateConnectionInfo(true);
            // InvalidateConnectionInfo(true) runs first, which closes the UIL objects but keeps
            // them for reuse before the base connection closes.
            base.Close();
            // The package may already be null, and then the Idle handler is not unsubscribed.
            if (OracleProviderUtilities.VSGPkg != null)
            {
                OracleProviderUtilities.VSGPkg.Idle -= new EventHandler(this.RefreshNodesOnIdle);
            }
        }

        /// <summary>
        /// With skipInnerObjects true (from Close), the context and UIL connection are closed but
        /// kept, along with the OpenConnection subscription. With false, they are unsubscribed and
        /// set to null, so the next use rebuilds them.
        /// </summary>
        internal void InvalidateConnectionInfo(bool skipInnerObjects)
        {
            if (m_vUILConn != null)
            {
                OracleProviderUtilities.DisplayStatementTracing(m_vUILConn.Name);
            }
            // Always cleared, so the next ConnectionPersistentData read looks the data up again
            // from the current connection string.
            m_vConnectionPersistentData = null;

            if (m_vUILConnectionCtx != null)
            {
                m_vUILConnectionCtx.Close(false, true);
                if (!skipInnerObjects)
                {
                    m_vUILConnectionCtx = null;
                }
            }

            if (m_vUILConn != null)
            {
                if (!skipInnerObjects)
                {
                    m_vUILConn.OpenConnection -= new EventHandler(OpenConnectionFromUILConn);
                }
                m_vUILConn.Close(true, skipInnerObjects);
                if (!skipInnerObjects)
                {
                    m_vUILConn = null;
                }
            }
        }

        /// <summary>
        /// Fetching the UIL connection first may open the connection and initialize it. The base
        /// context is created once and reused; a blank schema name returns it, and any other name
        /// gets a context built from it for that schema.
        /// </summary>
        internal OracleUILConnCtx GetOracleUILConnectionCtx(string schemaName)
        {
            OracleUILConn vConn = this.GetOracleUILConnection();

            if (m_vUILConnectionCtx == null)
            {
                m_vUILConnectionCtx = new OracleUILConnCtx(vConn);
            }

            if ((schemaName == null) || (schemaName.Length == 0))
            {
                return m_vUILConnectionCtx;
            }
            return m_vUILConnectionCtx.CreateUILConnCtxForSchema(schemaName);
        }

        private int PropertyChangedEventHandler(IVsHierarchy hierarchy, uint itemid, int propid, uint flags)
        {
            // A VSHPROPID_NIL notification expands and selects the item in the hierarchy window,
            // and any failure there is ignored.
            if (propid == (int)__VSHPROPID.VSHPROPID_NIL)
            {
                try
                {
                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(hierarchy as IVsUIHierarchy, itemid, EXPANDFLAGS.EXPF_SelectItem);
                }
                catch (Exception) { }
            }

            // A change to the root caption, for example a rename in Server Explorer, is copied
            // into both the name and the display name of the persistent data.
            if ((itemid == VSConstants.VSITEMID_ROOT) && (propid == (int)__VSHPROPID.VSHPROPID_Caption))
            {
                object oPropertyValue;
                int hr = hierarchy.GetProperty(
                    VSConstants.VSITEMID_ROOT,
                    (int)__VSHPROPID.VSHPROPID_Caption,
                    out oPropertyValue);
                if (hr == VSConstants.S_OK)
                {
                    string vName = oPropertyValue as string;
                    if (vName != this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName)
                    {
                        this.ConnectionPersistentData.ConnectionDataProperties.ConnectionDisplayName = vName;
                        this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName = vName;
                    }
                }
            }
            // Always returns S_OK, whatever happened above.
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Tears down fully, like InvalidateConnectionInfo(false), and also unsubscribes and
        /// detaches the hierarchy event handler before the base dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            m_vConnectionPersistentData = null;
            if (m_vUILConnectionCtx != null)
            {
                m_vUILConnectionCtx.Close(false, true);
                m_vUILConnectionCtx = null;
            }
            if (m_vUILConn != null)
            {
                m_vUILConn.OpenConnection -= new EventHandler(OpenConnectionFromUILConn);
                m_vUILConn.Close(true, false);
                m_vUILConn = null;
            }
            if (m_vHierarchyEventHandler != null)
            {
                m_vHierarchyEventHandler.PropertyChangedEvent -= new OracleHierarchyEventHandler.PropertyChanged(this.PropertyChangedEventHandler);
                m_vHierarchyEventHandler.DetachFromHierarchy();
                m_vHierarchyEventHandler = null;
            }
            base.Dispose(disposing);
        }

        internal void InitializeConnection(bool openConnection)
        {
            // The UIL connection is created once, named from the persistent data, and subscribed
            // to OpenConnection so it can ask this support to open.
            if (m_vUILConn == null)
            {
                OracleProviderUtilities.DisplayStatementTracing(this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName);
                m_vUILConn = new OracleUILConn(this.Connection as OracleConnection, this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName);
                m_vUILConn.OpenConnection += new EventHandler(OpenConnectionFromUILConn);
            }

            try
            {
                // BeginUpdate is paired with the EndUpdate in the finally block, so it also runs
                // on the early return below.
                m_vUILConn.BeginUpdate();

                // Returns without changes while the UIL connection is in the Opening state;
                // OpenConnectionFromUILConn runs this method again after opening.
                if (m_vUILConn.State == OracleUILConnState.Opening)
                {
                    return;
                }

                OracleConnectionProperties vConnProps = new OracleConnectionProperties(this.ConnectionString);
                // Copies the identifier and the PersistSecurityInfo setting from the connection
                // string into the UIL connection.
                m_vUILConn.Id = vConnProps.Identifier;
                m_vUILConn.SavePw = vConnProps.PersistSecurityInfo;

                if (this.ExplorerConnection != null)
                {
                    // Keeps the UIL name and the persistent names equal to the Server Explorer
                    // display name when they differ.
                    string vExplorerConnectionDisplayName = this.ExplorerConnection.DisplayName;
                    if ((m_vUILConn.Name == null) || (!m_vUILConn.Name.Equals(vExplorerConnectionDisplayName)))
                    {
                        m_vUILConn.Name = vExplorerConnectionDisplayName;
                        this.ConnectionPersistentData.ConnectionDataProperties.ConnectionDisplayName = vExplorerConnectionDisplayName;
                        this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName = vExplorerConnectionDisplayName;
                    }
                }
                OracleProviderUtilities.DisplayStatementTracing(this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName);

                // The Omo connection is created only once, and the UIL connection is opened only
                // when it is closed.
                if (m_vUILConn.OmoConn == null)
                {
                    m_vUILConn.CreateOmoConnection(this.Connection as OracleConnection);
                }

                if (m_vUILConn.State == OracleUILConnState.Closed)
                {
                    m_vUILConn.Open(false, false);
                }

                //Get the schemas to obtain and filter the objects.
                if ((this.ConnectionPersistentData.ConnectionDataProperties.Schemas == null) ||
                this.ConnectionPersistentData.ConnectionDataProperties.Schemas.Length == 0)
                {
                    // Default schema filter: a role other than Normal, or a SYS or SYSTEM login,
                    // selects every user name in sorted order; any other user sees only their own
                    // schema. For example "system" matches the unquoted list, and "SCOTT" gets {
                    // "SCOTT" }.
                    bool vSysUser = false;
                    string vUserName = m_vUILConn.OmoConn.OwnerSchemaName;
                    if (m_vUILConn.Role != OmoUserRole.Normal)
                    {
                        vSysUser = true;
                    }
                    // When a database filter is not set, need to select by default all the schemas that are not SYS or SYSTEM.
                    else if ((Array.BinarySearch(s_vSystemUnquotedUsernames, vUserName, StringComparer.InvariantCultureIgnoreCase) >= 0) ||
                    (Array.BinarySearch(s_vSystemQuotedUsernames, vUserName, StringComparer.InvariantCulture) >= 0))
                    {
                        vSysUser = true;
                    }

                    if (vSysUser)
                    {
                        ArrayList vSchemaNames = new ArrayList(m_vUILConn.OmoConn.GetUserNames(true));
                        // ArrayList.Sort with no comparer uses the default string comparer, which
                        // orders names by the current culture.
                        vSchemaNames.Sort();
                        this.ConnectionPersistentData.ConnectionDataProperties.Schemas = (string[])vSchemaNames.ToArray(typeof(string));
                    }
                    else
                    {
                        this.ConnectionPersistentData.ConnectionDataProperties.Schemas = new string[] { vUserName };
                    }
                }
                m_vUILConn.ExcludeSchemaNames = s_cEmptyStringArray;
                string[] vSchemaIncludeNames;
                // The stored schema names are converted into the include list; nothing is
                // excluded.
                OracleUILHelper.ConvertSchemaNames(this.ConnectionPersistentData.ConnectionDataProperties.Schemas, out vSchemaIncludeNames, true);
                m_vUILConn.IncludeSchemaNames = vSchemaIncludeNames;

                m_vUILConn.IsDisplayPublicSynonym = this.ConnectionPersistentData.ConnectionDataProperties.DisplayPublicSynonyms;

                // Get the data service connections which are open at this time
                // If the data service connections are open, get their corresponding schema names
                // and create a hash table from the DataService connection and the schema names.
                DataConnection[] vDBCnxns = OracleProviderUtilities.GetOracleConnections();
                // Maps each open Oracle connection's string to its included schema names.
                // Hashtable.Add throws on a key that is already present, so each string can appear
                // only once.
                Hashtable vDSConnHash = new Hashtable();
                if ((vDBCnxns != null) && (vDBCnxns.Length > 0))
                {
                    OracleConnectionSupport vCnxnSupport;
                    foreach (DataConnection vCnxn in vDBCnxns)
                    {
                        if (vCnxn.State == DataConnectionState.Open)
                        {
                            vCnxnSupport = vCnxn.ConnectionSupport as OracleConnectionSupport;
                            // Reading UILConnection goes through GetOracleUILConnection, which can
                            // open and initialize that connection's UIL objects as a side effect.
                            vDSConnHash.Add(vCnxnSupport.ConnectionString, vCnxnSupport.UILConnection.IncludeSchemaNames);
                        }
                    }
                }

                // Always consider the current UILConnection.
                // Because we do not add DataService connections, they should not exist, but just in case,
                // if the connection is not added, overwrite the current connection string schema names.
                if ((m_vUILConn != null) && (this.ExplorerConnection == null))
                {
                    // Only a connection that is not in Server Explorer is added here under its own
                    // string.
                    vDSConnHash.Add(this.ConnectionString, m_vUILConn.IncludeSchemaNames);
                }

                // Set the schema name filters.
                EFOracleProviderServices.setSchemaFilter(vDSConnHash);
            }
            finally
            {
                m_vUILConn.EndUpdate();
            }
        }

        internal void RefreshNodesVisbility()
        {
            // Runs only after ServerExplorerNodesVisibilityChanged was set. The flag is cleared
            // afterwards even when the connection is not in Server Explorer.
            if (m_vSENodesVisibilityChanged)
            {
                DataExplorerConnection vServerExplorerConnection = this.ExplorerConnection;
                if (vServerExplorerConnection != null)
                {
                    DataViewHierarchyAccessor vDataViewAccessor = new DataViewHierarchyAccessor(vServerExplorerConnection.Hierarchy);
                    int vItemId = -1;
                    int vNextItemId = -1;

                    // VSITEMID_ROOT is unsigned, so it is cast to int with unchecked. A result of
                    // -1 means the root has no children.
                    vItemId = (int)vDataViewAccessor.GetProperty(unchecked((int)VSConstants.VSITEMID_ROOT), (int)__VSHPROPID.VSHPROPID_FirstChild);
                    if (vItemId != -1)
                    {
                        do
                        {
                            // The next sibling is read before the current node is dropped, so the
                            // walk can continue after removing it.
                            vNextItemId = (int)vDataViewAccessor.GetProperty(vItemId, (int)__VSHPROPID.VSHPROPID_NextSibling);
                            vDataViewAccessor.DropObjectNode(vItemId);
                            vItemId = vNextItemId;
                        }
                        while (vItemId != -1);
                    }
                }
                m_vSENodesVisibilityChanged = false;
            }
        }

        private void OpenConnectionFromUILConn(object sender, EventArgs ea)
        {
            // Opens this support with prompting, adopts the sender as the UIL connection, and then
            // configures it again; the result of Open is not checked.
            this.Open(true);
            m_vUILConn = sender as OracleUILConn;
            InitializeConnection(false);
        }

        private OracleUILConn GetOracleUILConnection()
        {
            // Any UIL connection that is not in the Opened state is rebuilt. A closed base
            // connection is opened first, and a declined open returns null.
            if ((m_vUILConn == null) || (m_vUILConn.State != OracleUILConnState.Opened))
            {
                if (base.State == DataConnectionState.Closed)
                {
                    bool vOpen = this.Open(true);
                    if (!vOpen)
                    {
                        return null;
                    }
                }
                this.InitializeConnection(false);
            }
            else if (this.ExplorerConnection != null)
            {
                // An opened UIL connection is returned as it is, after its name is synced with the
                // Server Explorer display name.
                string vExplorerConnectionDisplayName = this.ExplorerConnection.DisplayName;
                if ((m_vUILConn.Name == null) || (!m_vUILConn.Name.Equals(vExplorerConnectionDisplayName)))
                {
                    m_vUILConn.Name = vExplorerConnectionDisplayName;
                    this.ConnectionPersistentData.ConnectionDataProperties.ConnectionDisplayName = vExplorerConnectionDisplayName;
                    this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName = vExplorerConnectionDisplayName;
                }
            }
            return m_vUILConn;
        }

        private void RefreshNodesOnIdle(object sender, EventArgs e)
        {
            OracleRefreshNodeEventArgs vNodeInfo = null;
            try
            {
                if (m_vNodeItemsToRefresh != null)
                {
                    // The count is taken once, so only the items queued at the start of this idle
                    // pass are processed. For example, with 3 queued and 1 added during the pass,
                    // 3 are refreshed now and 1 on the next idle.
                    int vItemsCnt = m_vNodeItemsToRefresh.Count;
                    while (vItemsCnt > 0)
                    {
                        bool vLocked = false;
                        object vObject = m_vNodeItemsToRefresh;
                        try
                        {
                            Monitor.Enter(vObject, ref vLocked);

                            // This is because the number of objects may increase while refreshing them.
                            try
                            {
                                if (m_vNodeItemsToRefresh.Count > 0)
                                {
                                    // Dequeues from the front under the lock; the refresh itself
                                    // runs after the lock is released, so AddNodeToRefresh is not
                                    // blocked while it runs.
                                    vNodeInfo = m_vNodeItemsToRefresh[0] as OracleRefreshNodeEventArgs;
                                    m_vNodeItemsToRefresh.RemoveAt(0);
                                    vItemsCnt--;
                                }
                            }
                            catch { }
                        }
                        finally
                        {
                            if (vLocked)
                            {
                                Monitor.Exit(vObject);
                            }
                        }

                        try
                        {
                            if (vNodeInfo != null)
                            {
                                // The node is listed as refreshing while the hierarchy refresh
                                // runs, so change notifications raised by that refresh do not
                                // queue it again.
                                AddRefreshingNode(vNodeInfo);
                                OracleBaseCommandHandler.HierarchyRefreshNode(vNodeInfo.m_vDva, vNodeInfo.m_vItemId, true);
                                this.RemoveRefreshingNode(vNodeInfo);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
