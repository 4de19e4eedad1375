/*
 * Supplies the Oracle connection layer for Visual Studio data connections on top of the ADO.NET
 * base support. It keeps pooling out of the connection string stored in the base and puts it back
 * on read. It answers service requests, and it opens the connection with the debug environment set
 * around the call. It lazily builds one OracleUILConn wrapper and one shared OracleUILConnCtx for
 * the connection, and it caches per-connection persisted settings keyed by connection string.
 * GetOracleUILConnection opens the base connection when it is closed and then calls
 * InitializeConnection, which picks the visible schemas and pushes a schema filter for all open
 * Oracle connections to the provider. InvalidateConnectionInfo, Close and Dispose tear that state
 * down to different depths.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Globalization;
using System.Collections;

// VS specific
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.AdoDotNet;

// MELTALIN.Net specific
using System.Data.Common;
using static Oracle.Management.Omo.DbProvider;
using System.Reflection;

using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
    internal class OracleConnectionSupport : AdoDotNetConnectionSupport
    {

        /// <summary>
        /// When set through UseGlobalServerDataRefresh, every instance's ServerDataRefresh returns
        /// s_vGlobalServerDataRefresh instead of its own value.
        /// </summary>
        static bool s_vUseGlobalServerDataRefresh = false;
        static bool s_vGlobalServerDataRefresh = false;

        private OracleConnectionCollectionsProperties m_vCollectionsProperties =
            new OracleConnectionCollectionsProperties();
        private DataTable m_vSynonymsDataTable = null;
        /// <summary>
        /// Read-and-reset value: the ServerDataRefresh getter puts it back to true after each read,
        /// so setting false affects only the next read.
        /// </summary>
        private bool m_vServerDataRefresh = true;
        /// <summary>
        /// True when the connection string last assigned asked for pooling; the base then holds a
        /// copy with pooling switched off.
        /// </summary>
        private bool m_vPooling = false;
        /// <summary>
        /// Whether POOLING was written explicitly in that assigned string, which decides how the
        /// getter puts pooling back.
        /// </summary>
        private bool m_vPoolingSerialized = false;
        private OracleConnectionPersistentData m_vConnectionPersistentData = null;
        private OracleObjectsNavigationStatus m_vSynonymsNavigationStatus = null;
        private OracleUILConn m_vUILConn = null;
        private OracleUILConnCtx m_vUILConnectionCtx = null;
        /// <summary>
        /// Set through ServerExplorerNodesVisibilityChanged and consumed, then cleared, by
        /// RefreshNodesVisbility.
        /// </summary>
        private bool m_vSENodesVisibilityChanged = false;

        private OracleHierarchyEventHandler m_vHierarchyEventHandler = null;
        private OracleAddNodeItem m_vAddNodeItem = null;

        /// <summary>
        /// This and s_vOracleViewSupportSchemas share one resource name and differ only in view
        /// type; GetServiceImpl hands out the schemas view to SYSDBA connections and this one
        /// otherwise.
        /// </summary>
        static OracleViewSupport s_vOracleViewSupport = new OracleViewSupport(
            "Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.OracleViewSupport", OracleViewType.ObjectsView);

        static OracleViewSupport s_vOracleViewSupportSchemas = new OracleViewSupport(
            "Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.OracleViewSupport", OracleViewType.SchemasView);

        static OracleObjectSupport s_vOracleObjectSupport = new OracleObjectSupport();

        /// <summary>
        /// Sorted case-insensitively in the static constructor, which Array.BinarySearch in
        /// InitializeConnection needs because it searches with the same comparer.
        /// </summary>
        public static string[] s_vSystemUnquotedUsernames =
            new string[] {"SYS",
            "SYSTEM"};

        /// <summary>
        /// Quoted forms are sorted and searched case-sensitively, so "\"SYS\"" matches only in that
        /// exact case.
        /// </summary>
        public static string[] s_vSystemQuotedUsernames =
            new string[] {"\"SYS\"",
            "\"SYSTEM\""};

        public readonly static string[] s_cEmptyStringArray = new string[0];

        /// <summary>
        /// This will be used for setting all connections in the Server Explorer temporarily.
        /// </summary>
        public static bool UseGlobalServerDataRefresh
        {
            get { return OracleConnectionSupport.s_vUseGlobalServerDataRefresh; }
            set { OracleConnectionSupport.s_vUseGlobalServerDataRefresh = value; }
        }

        /// <summary>
        /// Server data refresh value to use when UseGlobalServerDataRefresh is true.
        /// </summary>
        public static bool GlobalServerDataRefresh
        {
            get {
                return OracleConnectionSupport.s_vGlobalServerDataRefresh; }
            set { OracleConnectionSupport.s_vGlobalServerDataRefresh = value; }
        }

        public OracleObjectsNavigationStatus SynonymsNavigationStatus
        {
            get
            {
                if (m_vSynonymsNavigationStatus == null)
                {
                    m_vSynonymsNavigationStatus = new OracleObjectsNavigationStatus();
                }

                return m_vSynonymsNavigationStatus;
            }
        }

        /// <summary>
        /// Built on first use with six string columns plus RowNum, which auto-increments from 1 by
        /// 1, so the first three rows added get 1, 2 and 3. CaseSensitive makes string comparisons
        /// on the table treat "Emp" and "EMP" as different.
        /// </summary>
        public DataTable SynonymsDataTable
        {
            get
            {
                if (m_vSynonymsDataTable == null)
                {
                    m_vSynonymsDataTable = new DataTable();
                    m_vSynonymsDataTable.Locale = CultureInfo.CurrentCulture;
                    m_vSynonymsDataTable.Columns.Add("OWNER", typeof(String));
                    m_vSynonymsDataTable.Columns.Add("SYNONYM_NAME", typeof(String));
                    m_vSynonymsDataTable.Columns.Add("REFERENCED_OWNER", typeof(String));
                    m_vSynonymsDataTable.Columns.Add("REFERENCED_NAME", typeof(String));
                    m_vSynonymsDataTable.Columns.Add("REFERENCED_TYPE", typeof(String));
                    m_vSynonymsDataTable.Columns.Add("REFERENCED_DB_LINK", typeof(String));
                    DataColumn c_Col = new DataColumn("RowNum", typeof(System.UInt32));
                    c_Col.AutoIncrement = true;
                    c_Col.AutoIncrementSeed = 1;
                    c_Col.AutoIncrementStep = 1;
                    m_vSynonymsDataTable.Columns.Add(c_Col);
                    m_vSynonymsDataTable.CaseSensitive = true;
                }

                return m_vSynonymsDataTable;
            }
        }

        /// <summary>
        /// Undoes what the setter did. Assigning a string with an explicit Pooling=true stores
        /// Pooling=false in the base, and this getter writes Pooling=true back. If pooling was on
        /// without POOLING being written, the entry is cleared instead. Without pooling, the base
        /// string is returned unchanged.
        /// </summary>
        public override string ConnectionString
        {
            get
            {
                string cbString = null;
                if (m_vPooling)
                {
                    OracleConnectionProperties cbParser = new OracleConnectionProperties(base.ConnectionString);
                    if (m_vPoolingSerialized)
                    {
                        cbParser.Pooling = true;
                    }
                    else
                    {
                        cbParser["POOLING"] = null;
                    }

                    cbString = cbParser.ToFullString();
                }
                else
                {
                    cbString = base.ConnectionString;
                }

                return cbString;
            }

            set
            {
                // When pooling is requested, the base always receives a full string with Pooling
                // forced to false; the original request survives only in m_vPooling and
                // m_vPoolingSerialized.
                OracleConnectionProperties cbParser = new OracleConnectionProperties(value);
                m_vPooling = cbParser.Pooling;
                if (m_vPooling)
                {
                    m_vPoolingSerialized = cbParser.IsPropertySerialized("POOLING");
                    cbParser.Pooling = false;
                    base.ConnectionString = cbParser.ToFullString();
                }
                else
                {
                    base.ConnectionString = value;
                }
            }
        }

        public bool ServerDataRefresh
        {
            get
            {
                // The global override wins and leaves the per-instance value untouched, so the
                // reset to true below does not happen while it is active.
                if (OracleConnectionSupport.s_vUseGlobalServerDataRefresh)
                    return OracleConnectionSupport.s_vGlobalServerDataRefresh;

                bool lastVal = m_vServerDataRefresh;
                m_vServerDataRefresh = true; // paranoid, just one more time
                return lastVal;
            }

            set { m_vServerDataRefresh = value; }
        }

        public bool ServerExplorerNodesVisibilityChanged
        {
            set { m_vSENodesVisibilityChanged = value; }
        }

        /// <summary>
        /// Looks the connection up in Server Explorer by the getter form of ConnectionString, with
        /// pooling restored. Callers throughout the class treat null as not being shown in Server
        /// Explorer.
        /// </summary>
        public DataExplorerConnection ExplorerConnection
        {
            get
            {
                return OracleProviderUtilities.ExplorerConnectionManager.FindConnection(
                    OracleProviderUtilities.s_vFilterProvider, this.ConnectionString, false);
            }
        }

        public OracleUILConn UILConnection
        {
            get { return this.GetOracleUILConnection(); }
        }

        public OracleHierarchyEventHandler HierarchyEventHandler
        {
            get { return m_vHierarchyEventHandler; }

            // Assigning the current handler does nothing. Otherwise the old handler is detached
            // and unsubscribed first. A new handler is kept only when the connection is in Server
            // Explorer; if it is not, the field stays null and the passed value is dropped.
            set
            {
                if (m_vHierarchyEventHandler == value)
                    return;

                if (m_vHierarchyEventHandler != null)
                {
                    m_vHierarchyEventHandler.DetachFromHierarchy();
                    m_vHierarchyEventHandler.PropertyChangedEvent -=
                    new OracleHierarchyEventHandler.PropertyChanged(PropertyChangedEventHandler);
                    m_vHierarchyEventHandler = null;
                }

                if (value != null)
                {
                    DataExplorerConnection de = ExplorerConnection;
                    if (de != null)
                    {
                        m_vHierarchyEventHandler = value;
                        m_vHierarchyEventHandler.PropertyChangedEvent +=
                        new OracleHierarchyEventHandler.PropertyChanged(PropertyChangedEventHandler);
                        m_vHierarchyEventHandler.AttachToHierarchy(de.Hierarchy);
                    }
                }
            }
        }

        public OracleAddNodeItem AddNodeItem
        {
            get
            {
                if (m_vAddNodeItem == null)
                    m_vAddNodeItem = new OracleAddNodeItem();

                return m_vAddNodeItem;
            }
        }

        public OracleConnectionPersistentData ConnectionPersistentData
        {
            // Built once per instance and cleared again by InvalidateConnectionInfo and Dispose.
            // Any exception from the dictionary lookup, such as a missing key, leads to a new
            // entry.
            get
            {
                if (m_vConnectionPersistentData == null)
                {
                    OracleProviderConnectionPersistentData oppd =
                        OracleProviderPersistentData.ProviderConnectionPersistentData;

                    try
                    {
                        m_vConnectionPersistentData = 
                        oppd.ConnectionPersistentDataDictionary[this.ConnectionString];
                    }
                    catch
                    {
                        // If this is the 1st time this connection is being used ...

                        m_vConnectionPersistentData = new OracleConnectionPersistentData();
                        // The new entry carries the display form of the connection string and is
                        // registered in the dictionary under that form.
                        m_vConnectionPersistentData.ConnectionString =
                            new OracleConnectionProperties(this.ConnectionString).ToDisplayString();

                        // Starts from a clone of the shared node-visibility settings rather than
                        // the shared object itself.
                        m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections =
                            (OracleConnectionNodesVisibility)OracleConnectionNodesVisibility.ConnectionNodesVisibility.Clone();

                        // Regardless we need to do this to update the dictionary
                        OracleProviderPersistentData.ProviderConnectionPersistentData.
                            ConnectionPersistentDataDictionary[m_vConnectionPersistentData.ConnectionString] =
                            m_vConnectionPersistentData;
                    }
                }
                return m_vConnectionPersistentData;
            }

            set { m_vConnectionPersistentData = value; }
        }

        public OracleConnectionCollectionsProperties CollectionsProperties
        {
            get { return m_vCollectionsProperties; }
        }

        static OracleConnectionSupport()
        {
            // Sorting here, before any instance exists, keeps the BinarySearch calls in
            // InitializeConnection valid.
            Array.Sort(s_vSystemUnquotedUsernames, StringComparer.InvariantCultureIgnoreCase);
            Array.Sort(s_vSystemQuotedUsernames, StringComparer.InvariantCulture);
        }

        public OracleConnectionSupport()
            : base("Oracle.DataAccess.Client.1.0")
        {
        }

        public override DataParameter CreateParameter()
        {
            // The parameter is bound to the base connection through an as-cast, so it gets null
            // when that connection is not a DbConnection.
            return new OracleDataParameter(base.Connection as DbConnection);
        }

        /// <summary>
        /// Most services get a new object on each request. View support and object support come
        /// from shared static instances, and unknown types fall through to the base class.
        /// </summary>
        protected override object GetServiceImpl(Type serviceType)
        {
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
            // The DBA privilege is read from the getter form of the connection string; a
            // case-insensitive SYSDBA match selects the schemas view.
            OracleConnectionProperties odt =
                    new OracleConnectionProperties(this.ConnectionString);

            // Check if SYSDBA.
            if (String.Compare(odt.DBAPrivilege, "SYSDBA",
                    StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                    return s_vOracleViewSupportSchemas;
            }

                return s_vOracleViewSupport;
            }

            if (serviceType == typeof(DataObjectSupport))
            {
                return s_vOracleObjectSupport; ;
            }

            if (serviceType == typeof(DataSourceSpecializer))
            {
                return new OracleDataSourceSpecializer();
            }

            return base.GetServiceImpl(serviceType);
        }

    //This method requires Microsoft.VisualStudio.Data.Framework.dll
    public override DataParameter[] DeriveParameters(string commandText, int commandType, int commandTimeout)
    {
      // Only non-null command text with command type 4 or 5 is derived here; everything else goes
      // to the base implementation.
      if (commandText == null)
      {
        return base.DeriveParameters(commandText, commandType, commandTimeout);
      }

      if (commandType != 4 && commandType != 5)
      {
        return base.DeriveParameters(commandText, commandType, commandTimeout);
      }

      DbConnection conn = base.Connection as DbConnection;

      DbCommand cmd = OracleDataAccessDbProvider.CreateDbProviderCommand(commandText, conn);
      // The command is forced to StoredProcedure, whatever the incoming command type, before the
      // provider derives its parameters.
      cmd.CommandType = CommandType.StoredProcedure;

      OracleDataAccessDbProvider.DeriveParameters(cmd);

      OracleDataParameter[] parameters = new OracleDataParameter[cmd.Parameters.Count];
      for (int i=0; i < parameters.Length; i++)
      {
        // Each derived parameter is wrapped while still in the command's collection, and the
        // collection is cleared afterwards, so the returned wrappers hold the parameter objects
        // and the command no longer lists them.
        parameters[i] = new OracleDataParameter(conn, cmd.Parameters[i]);
      }

      cmd.Parameters.Clear();

      return parameters;
    }


        public override bool Open(bool doPromptCheck)
        {
            bool open = false;

            // An already open connection returns at once, so no new hierarchy handler is created
            // for it.
            if (base.State == DataConnectionState.Open)
                return true;

            // The two branches open the connection in the same way. They differ only in failure
            // handling: with doPromptCheck, errors 1005 and 1017 return false instead of throwing;
            // without it, every exception is logged and rethrown.
            if (doPromptCheck)
            {
                try
                {
                    // Paired with RestoreOraDebugEnv in the finally block, so the environment is
                    // restored whether base.Open succeeds, throws or leaves through a catch
                    // return.
                    OracleUILGlobal.SetOraDebugEnv(null);

                    open = base.Open(doPromptCheck);
                    if (open)
                    {
                        OracleDataAccessDbProvider.SetDbProviderOdtConnection(true);
                    }

                    // If ExplorerConnection is null, and this is the active connection, close it
                    if (m_vUILConn != null && ExplorerConnection == null)
                    {
                        InvalidateConnectionInfo(false);
                    }
                    // opening and ExplorerConnectionlazy and this is our instance is not existing, open the connection
                    else if (m_vUILConn == null && ExplorerConnection != null)
                    {
                        this.GetOracleUILConnection();
                    }
                }
                catch (Exception ex)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleConnectionSupport.Open","Exception opening the connection.",0,ex);

                    int nErrorOraG = Oracle.Management.Omo.DbProvider.OracleDataAccessDbProvider.GetDbProviderExceptionNumber(ex);
                    if ( nErrorOraG == 1005)
                    {
                        return false;
                    }
                    else if ( nErrorOraG == 1017) // invalid username/password, logon denied
                    {
                        // For 1017, a UserID of exactly "/" still rethrows; any other user id
                        // turns the failure into a false result.
                        if (String.Compare(new OracleConnectionProperties(this.ConnectionString).UserID, 
                            "/", StringComparison.InvariantCultureIgnoreCase) == 0)
                            throw;

                        return false;
                    }
                    else throw;
                }
                finally
                {
                    OracleUILGlobal.RestoreOraDebugEnv();
                }
            }
            else
            {
                try
                {
                    OracleUILGlobal.SetOraDebugEnv(null);

                    open = base.Open(doPromptCheck);
                    if (open)
                    {
                        OracleDataAccessDbProvider.SetDbProviderOdtConnection(true);
                    }

                    // If ExplorerConnection is null, and this is the active connection, close it
                    if (m_vUILConn != null && ExplorerConnection == null)
                    {
                        InvalidateConnectionInfo(false);
                    }
                    // opening and ExplorerConnectionlazy and this is our instance is not existing, open the connection
                    else if (m_vUILConn == null && ExplorerConnection != null)
                    {
                        this.GetOracleUILConnection();
                    }
                }
                catch (Exception ex)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleConnectionSupport.Open","Exception opening the connection.",0,ex);

                    throw;
                }
                finally
                {
                    OracleUILGlobal.RestoreOraDebugEnv();
                }

            }

            // If the connection is open only then the HierarchyEventHandler
            // instance should be created and attached to the explorer connection.
            //
            if (open)
            {
                // The setter detaches any previous handler and attaches this one only if the
                // connection is in Server Explorer.
                this.HierarchyEventHandler = new OracleHierarchyEventHandler();
            }

            return open;
        }

        public override void Close()
        {
            // Passing true closes the wrapper and context but keeps both references and the
            // OpenConnection subscription, so OpenConnectionFromUILConn can still run for this
            // wrapper after Close.
            this.InvalidateConnectionInfo(true);
            base.Close();
        }

        /// <summary>
        /// Always drops the cached persisted data so it is looked up again next time. With
        /// skipInnerObjects false, the context and wrapper are also released and the OpenConnection
        /// handler is removed; with true, they are closed but kept.
        /// </summary>
        internal void InvalidateConnectionInfo(bool skipInnerObjects)
        {
            if (m_vUILConn != null)
                OracleProviderUtilities.DisplayStatementTracing(m_vUILConn.Name);

            m_vConnectionPersistentData = null;

            if (m_vUILConnectionCtx != null)
            {
                m_vUILConnectionCtx.Close(false, true);

                if (!skipInnerObjects)
                    m_vUILConnectionCtx = null;
            }

            if (m_vUILConn != null)
            {
                if (!skipInnerObjects)
                    m_vUILConn.OpenConnection -= new EventHandler(OpenConnectionFromUILConn);

                // skipInnerObjects is passed on, so the wrapper's own close follows the same
                // keep-or-release choice.
                m_vUILConn.Close(true, skipInnerObjects);

                if (!skipInnerObjects)
                    m_vUILConn = null;
            }
        }

        /// <summary>
        /// Goes through GetOracleUILConnection first, which may open and initialize the connection.
        /// Null or empty schemaName returns the single shared context; any other name gets a
        /// context derived from it by CreateUILConnCtxForSchema on each call.
        /// </summary>
        internal OracleUILConnCtx GetOracleUILConnectionCtx(String schemaName)
        {
            OracleUILConn ouilc = this.GetOracleUILConnection();

            if (m_vUILConnectionCtx == null)
                m_vUILConnectionCtx = new OracleUILConnCtx(ouilc);

            if (schemaName == null || schemaName.Length == 0)
                return m_vUILConnectionCtx;
            else
                return m_vUILConnectionCtx.CreateUILConnCtxForSchema(schemaName);
        }

        private int PropertyChangedEventHandler(IVsHierarchy hierarchy, uint itemid, int propid, uint flags)
        {
            // ExpandItem results in VSITEMID_ROOT changing which means we flow into the
            // root check below which we process even though we don't want to;
            if (propid == (int)__VSHPROPID.VSHPROPID_NIL)
            {
                try
                {
                    // Exceptions from expanding are swallowed, so a failed expand never stops the
                    // caption check below or changes the S_OK result.
                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(hierarchy as IVsUIHierarchy,
                        itemid, EXPANDFLAGS.EXPF_ExpandFolder);
                }
                catch (Exception)
                {
                }
            }

            // Check if the Connection node is being renamed
            if (itemid == VSConstants.VSITEMID_ROOT &&
                propid == (int)__VSHPROPID.VSHPROPID_Caption)
            {
                object varName;
                // The new caption is read back from the hierarchy, because the event passes only
                // the property id.
                int hr = hierarchy.GetProperty(VSConstants.VSITEMID_ROOT,
                    (int)__VSHPROPID.VSHPROPID_Caption, out varName);

                if (hr == VSConstants.S_OK)
                {
                    String value = varName as String;
                    // Name and display name are both overwritten, and only when the caption
                    // differs from the stored name, so repeated events with the same caption
                    // change nothing.
                    if (value != this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName)
                    {
                        // Connection has been renamed
                        this.ConnectionPersistentData.ConnectionDataProperties.ConnectionDisplayName = value;
                        this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName = value;
                    }
                }
            }

            return VSConstants.S_OK;
        }

        /// <summary>
        /// Unlike Close, this releases everything: the context is closed before the wrapper, the
        /// wrapper's handler is removed, and the hierarchy handler is unsubscribed and detached
        /// before the base class is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            m_vConnectionPersistentData = null;

            if (m_vUILConnectionCtx != null)
            {
                m_vUILConnectionCtx.Close(false, true);
                m_vUILConnectionCtx = null;
            }

            // OraDDConnection might call this 1st and then OraConnection.Close() might be called again and that might
            // successfully terminate things. It is not deterministic.
            if (m_vUILConn != null)
            {
                m_vUILConn.OpenConnection -= new EventHandler(OpenConnectionFromUILConn);
                m_vUILConn.Close(true, false);
                m_vUILConn = null;
            }

            if (m_vHierarchyEventHandler != null)
            {
                m_vHierarchyEventHandler.PropertyChangedEvent -= new OracleHierarchyEventHandler.PropertyChanged(PropertyChangedEventHandler);
                m_vHierarchyEventHandler.DetachFromHierarchy();
                m_vHierarchyEventHandler = null;
            }

            base.Dispose(disposing);
        }

        internal void InitializeConnection(bool openConnection)
        {
            // The wrapper is created once and named from the persisted connection name; its
            // OpenConnection event is routed back to OpenConnectionFromUILConn.
            if (m_vUILConn == null)
            {
                OracleProviderUtilities.DisplayStatementTracing(this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName);

                m_vUILConn = new OracleUILConn(base.Connection as DbConnection,
                    ConnectionPersistentData.ConnectionDataProperties.ConnectionName);

                m_vUILConn.OpenConnection += new EventHandler(OpenConnectionFromUILConn);
            }

            try
            {
                // BeginUpdate is balanced by EndUpdate in the finally block, including on the
                // early return when the wrapper is still opening.
                m_vUILConn.BeginUpdate();
                
                // A wrapper in the middle of opening is left alone; the setup below runs on a
                // later call.
                if (m_vUILConn.State == OracleUILConnState.Opening)
                    return;

                OracleConnectionProperties cbParser = new OracleConnectionProperties(this.ConnectionString);

                m_vUILConn.Id = cbParser.Identifier;
                m_vUILConn.SavePw = cbParser.PersistSecurityInfo;

                String connectionName = null;

                if (ExplorerConnection != null)
                {
                    // if connection exists in server explorer, display server explorer connection
                    connectionName = ExplorerConnection.DisplayName;

                    // Server Explorer's display name wins. The wrapper name and both persisted
                    // names are updated together, and only when they differ.
                    if (m_vUILConn.Name == null || !m_vUILConn.Name.Equals(connectionName))
                    {
                        m_vUILConn.Name = connectionName;
                        // Keeping the connectionName in synch with the UILConn name
                        this.ConnectionPersistentData.ConnectionDataProperties.ConnectionDisplayName = connectionName;
                        this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName = connectionName;
                    }
                }

                OracleProviderUtilities.DisplayStatementTracing(this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName);

                // The Omo connection is created only once, and the wrapper is opened only from the
                // None state.
                if (m_vUILConn.OmoConn == null)
                    m_vUILConn.CreateOmoConnection(base.Connection as DbConnection);

                if (m_vUILConn.State == OracleUILConnState.None)
                    m_vUILConn.Open(false, false);

                // Runs only while no schemas are persisted; once a list is saved, later calls
                // reuse it. A role other than Default shows every user. So does a Default role
                // whose schema is SYS or SYSTEM in any case, or "\"SYS\"" or "\"SYSTEM\"" exactly.
                // Any other schema, for example HR, sees just HR.
                if (this.ConnectionPersistentData.ConnectionDataProperties.Schemas == null ||
                    this.ConnectionPersistentData.ConnectionDataProperties.Schemas.Length == 0)
                {
                    // User attribute of connection is not set, so showing sys/system objects is determined by role
                    bool bShowSchemas = false;

                    string currentDatabaseSchema = m_vUILConn.OmoConn.OwnerSchemaName;

                    if (m_vUILConn.Role != Oracle.Management.Omo.DBAPrivilegeType.Default)
                    {
                        bShowSchemas = true;
                    }
                    else if (Array.BinarySearch(s_vSystemUnquotedUsernames,
                        currentDatabaseSchema, StringComparer.InvariantCultureIgnoreCase) >= 0 ||
                        Array.BinarySearch(s_vSystemQuotedUsernames,
                        currentDatabaseSchema, StringComparer.InvariantCulture) >= 0)
                    {
                        bShowSchemas = true;
                    }

                    if (bShowSchemas)
                    {
                        ArrayList allUserNamesList = new ArrayList(
                            m_vUILConn.OmoConn.GetUserNames(true));

                        // The names are sorted with ArrayList's default comparer before being
                        // persisted.
                        allUserNamesList.Sort();
                            ConnectionPersistentData.ConnectionDataProperties.Schemas =
                            (String[])allUserNamesList.ToArray(typeof(String));
                    }
                    else
                    {
                        ConnectionPersistentData.ConnectionDataProperties.Schemas =
                            new String[1] { currentDatabaseSchema };
                    }
                }

                // Exclusions are reset to empty on every initialization; only the include list
                // comes from persisted settings.
                m_vUILConn.ExcludeSchemaNames = s_cEmptyStringArray; // init as empty

                String[] includeSchemaNames;
                // The persisted names go through ConvertSchemaNames with true before becoming the
                // wrapper's include list.
                OracleUILHelper.ConvertSchemaNames(ConnectionPersistentData.ConnectionDataProperties.Schemas,
                    out includeSchemaNames, true);
                m_vUILConn.IncludeSchemaNames = includeSchemaNames;

                m_vUILConn.IsDisplayPublicSynonym = ConnectionPersistentData.ConnectionDataProperties.DisplayPublicSynonyms;

                // Builds one map from connection string to include list for every open Oracle
                // connection. Reading UILConnection on another connection runs its
                // GetOracleUILConnection, which can initialize that connection. Hashtable.Add
                // throws ArgumentException on a repeated key.
                DataConnection[] oracleCons = OracleProviderUtilities.GetOracleConnections();

                System.Collections.Hashtable mapConIncludeSchemas = new System.Collections.Hashtable();

				if (oracleCons != null && oracleCons.Length > 0)
				{
                    foreach (DataConnection con in oracleCons)
                    {
                        if (con.State == DataConnectionState.Open)
                        {
                            OracleConnectionSupport oraCon = con.ConnectionSupport as OracleConnectionSupport;
                            mapConIncludeSchemas.Add(oraCon.ConnectionString, oraCon.UILConnection.IncludeSchemaNames);
                        }
                    }
                }

                // A connection not in Server Explorer is not among the listed connections, so it
                // is added here for the filter to cover it as well.
                if (m_vUILConn != null && ExplorerConnection == null)
                {
                    mapConIncludeSchemas.Add(this.ConnectionString, m_vUILConn.IncludeSchemaNames);
                }

                // The provider receives the whole map at once, so each initialization replaces the
                // filter for all open connections.
                OracleDataAccessDbProvider.SetSchemaFilter(mapConIncludeSchemas);
            }
            finally
            {
                m_vUILConn.EndUpdate();
            }
        }

        /// <summary>
        /// This method checks whether user has attempted to save the connection
        /// in the data connections dialog and in that case resets the nodes visibility.
        /// By resetting, means that the changes made in the SE Options dialog now reflects
        /// in the newly created/modified connections.
        /// </summary>
        internal void RefreshNodesVisbility()
        {
            // 1. We should refresh only on explicit notification from SE Options dialog.
            // 2. We should refresh only if this is in the Server Explorer.
            if (m_vSENodesVisibilityChanged)
            {
                // Without a Server Explorer connection there are no nodes to drop, but the flag is
                // still cleared below.
                DataExplorerConnection deConn = this.ExplorerConnection;

                if (deConn != null)
                {
                    DataViewHierarchyAccessor dvha = new DataViewHierarchyAccessor(deConn.Hierarchy);

                    int nodeItemId = -1, tmpItemId = -1;
                    // Walks the root's direct children, where -1 marks the end. The next sibling
                    // is fetched before the current node is dropped, so the walk never reads from
                    // a removed node.
                    nodeItemId = (int)dvha.GetProperty(unchecked((int)VSConstants.VSITEMID_ROOT), (int)__VSHPROPID.VSHPROPID_FirstChild);

                    if (nodeItemId != -1)
                    {
                        do
                        {
                            tmpItemId = (int)dvha.GetProperty(nodeItemId, (int)__VSHPROPID.VSHPROPID_NextSibling);
                            dvha.DropObjectNode(nodeItemId);
                            nodeItemId = tmpItemId;

                        } while (nodeItemId != -1);
                    }
                }

                m_vSENodesVisibilityChanged = false;
            }
        }

        /// <summary>
        /// Reopens with prompting, adopts the sender as the wrapper (null if it is not an
        /// OracleUILConn), then reinitializes it.
        /// </summary>
        private void OpenConnectionFromUILConn(object sender, EventArgs ea)
        {
            this.Open(true);
            m_vUILConn = sender as OracleUILConn;

            this.InitializeConnection(false);
        }

        private OracleUILConn GetOracleUILConnection()
        {
            // A missing wrapper, or one in any state other than Opened, triggers a full setup. A
            // closed base connection is opened first, and a failed open returns null without
            // initializing.
            if (m_vUILConn == null || m_vUILConn.State != OracleUILConnState.Opened)
            {
                if (base.State == DataConnectionState.Closed)
                {
                    bool success = this.Open(true);
                    if (!success)
                        return null;
                }

                this.InitializeConnection(false);
            }
            else if (ExplorerConnection != null)
            {
                // An Opened wrapper only gets its name synced: after a Server Explorer rename, the
                // new display name is copied to the wrapper and both persisted names.
                String connectionName = ExplorerConnection.DisplayName;

                // setter has to be called to trigger the state change.
                if (m_vUILConn.Name == null || !m_vUILConn.Name.Equals(connectionName))
                {
                    // if connection exists in server explorer, display server explorer connection
                    m_vUILConn.Name = connectionName;
                    // Keeping the connectionName in synch with the UILConn name
                    this.ConnectionPersistentData.ConnectionDataProperties.ConnectionDisplayName = connectionName;
                    // Note that we are not able to change the connection Caption of 
                    // the connection returned by DataConnection.Site
                    this.ConnectionPersistentData.ConnectionDataProperties.ConnectionName = connectionName;
                }
            }

            return m_vUILConn;
        }
    }
}
