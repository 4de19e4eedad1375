/*
 * Adapts Visual Studio's ADO.NET connection support to an Oracle connection, adding per-connection
 * persistent settings, an OracleUILConn wrapper and wiring for the explorer node. The
 * ConnectionString override removes pooling from the string given to the base class and puts it
 * back when the string is read, so callers always see their own form. Persistent settings are
 * loaded lazily from a shared cache keyed by connection string. When a DataViewHierarchy is
 * attached, they are binary-serialized into, or restored from, that hierarchy's persistent
 * properties. GetOracleUILConnection opens the connection on demand and runs InitializeConnection,
 * which fills in provider, display name and schema lists, then pushes schema filters for every
 * open connection of the same provider. Open, Close and Dispose keep the UIL connection and its
 * context in step with the underlying DbConnection.
 */
using System;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Oracle.Management.Omo;
using Type = System.Type;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Implements the connection support for the Oracle data provider.
    /// </summary>
    internal class OracleProviderConnectionSupport : AdoDotNetConnectionSupport
    {
        /// <summary>
        /// CONSTANT: The connection persistent data property name.
        /// </summary>
        internal const string c_vConnectionPersistentDataPropertyName = "ConnectionPersistentData";
        /// <summary>
        /// Indicates whether to use the global server data refresh.
        /// </summary>
        private static bool s_vUseGlobalServerDataRefresh;
        /// <summary>
        /// Indicates whether to refresh the server data.
        /// </summary>
        private static bool s_vGlobalServerDataRefresh;
        /// <summary>
        /// The connection object
        /// </summary>
        protected DbConnection m_vConnection;
        /// <summary>
        /// The UIL connection object.
        /// </summary>
        private OracleUILConn m_vUILConn;
        /// <summary>
        /// Indicates whether to refresh the server data.
        /// </summary>
        private bool m_vServerDataRefresh = true;
        /// <summary>
        /// The connection persistent data.
        /// </summary>
        private OracleConnectionPersistentData m_vConnectionPersistentData = null;
        /// <summary>
        /// The data view hierarchy.
        /// </summary>
        IVsDataViewHierarchy m_vDataViewHierarchy = null;
        /// <summary>
        /// The OracleProvider specific collection objects.
        /// </summary>
        Dictionary<string, OracleProviderCollectionDataObject> m_vCollectionObjectsDictionary;
        /// <summary>
        /// The synonyms data table.
        /// </summary>
        DataTable m_vSynonymsDataTable = null;
        /// <summary>
        /// The dblink data table.
        /// </summary>
        DataTable m_vDBLinkDataTable = null;
        /// <summary>
        /// Indicates whether pooling is enabled on this Connection.
        /// </summary>
        bool m_vPooling;
        /// <summary>
        /// Indicates whether pooling has been explicitly serialized on this Connection.
        /// </summary>
        bool m_vPoolingSerialized;
        /// <summary>
        /// The serialized buffer.
        /// </summary>
        protected byte[] m_vSerializedBuffer = null;
        /// <summary>
        /// The UIL connection ctx object.
        /// </summary>
        OracleUILConnCtx m_vUILConnectionCtx;
        /// <summary>
        /// The OracleProvider specific DataObjectStoreEvent handler.
        /// </summary>
        OracleProviderDataObjectStoreEventHandler m_vDataObjectStoreEventHandler;
        /// <summary>
        /// The OracleProvider specific DataViewHierarchy event handler.
        /// </summary>
        OracleProviderHierarchyEventsHandler m_vHierarchyEventsHandler;
        /// <summary>
        /// System User Names which are unquoted upper cased.
        /// </summary>
        public static string[] s_vSystemUnquotedUserNames = { "SYS", "SYSTEM" };
        /// <summary>
        /// System User Names which are quoted.
        /// </summary>
        public static string[] s_vSystemQuotedUserNames = { "\"SYS\"", "\"SYSTEM\"" };
        /// <summary>
        /// Shared zero-length array that InitializeConnection assigns to ExcludeSchemaNames on
        /// every call, so no schema is excluded and no new array is allocated each time.
        /// </summary>
        public static readonly string[] s_cEmptyStringArray = new string[0];

        /// <summary>
        /// Whether to use the GlobalServerDataRefresh field to control 
        /// Oracle Connection nodes data refresh.
        /// </summary>
        public static bool UseGlobalServerDataRefresh
        {
            get
            {
                return s_vUseGlobalServerDataRefresh;
            }
            set
            {
                // While this is true, ServerDataRefresh ignores each instance's own flag and
                // returns GlobalServerDataRefresh for every connection of this class.
                s_vUseGlobalServerDataRefresh = value;
            }
        }

        /// <summary>
        /// Whether all Oracle Connection nodes should refresh data from server.
        /// </summary>
        public static bool GlobalServerDataRefresh
        {
            get
            {
                return s_vGlobalServerDataRefresh;
            }
            set
            {
                // Only read while UseGlobalServerDataRefresh is true; otherwise each instance's
                // m_vServerDataRefresh decides.
                s_vGlobalServerDataRefresh = value;
            }
        }

        /// <summary>
        /// Gets the Oracle provider's connection object.
        /// </summary>
        public DbConnection OracleConnection
        {
            get
            {
                // Null until Initialize calls InitializeOracleConnection, which copies the base
                // Connection into m_vConnection.
                return m_vConnection;
            }
        }

        /// <summary>
        /// Gets the connection object.
        /// </summary>
        public virtual object OracleConnectionObject
        {
            get
            {
                // Virtual and typed as object; this version returns the same instance as
                // OracleConnection.
                return m_vConnection;
            }
        }

        /// <summary>
        /// Gets the Oracle provider's db provider.
        /// </summary>
        public virtual DbProvider OracleDbProvider
        {
            get
            {
                // Every provider-specific call in this class goes through this value: parameter
                // and command creation, bind-by-name, schema filters and error numbers. Overriding
                // it switches all of them to another DbProvider.
                return DbProvider.OracleDataAccessDbProvider;
            }
        }

        /// <summary>
        /// The data provider guid.
        /// </summary>
        /// <returns>The data provider guid string.</returns>
        public virtual string GetDataProviderGuidString()
        {
            // Written into ConnectionDataProperties.DataProvider when ConnectionPersistentData
            // builds a default record. InitializeConnection uses the same literal for
            // DbProvider.OracleDataAccessDbProvider.
            return "068377A0-9A77-45eb-9C83-D6DE15067E0E";
        }

        /// <summary>
        /// Gets the connection ui object.
        /// </summary>
        public OracleUILConn UILConnection
        {
            get
            {
                // A read can open the connection and rerun InitializeConnection when the cached
                // UIL connection is missing or not Opened, so it may prompt the user. It returns
                // null when that open is cancelled.
                return GetOracleUILConnection();
            }
        }

        /// <summary>
        /// Gets the connection persistent data.
        /// </summary>
        public OracleConnectionPersistentData ConnectionPersistentData
        {
            get
            {
                // Loaded only on first read after construction, InvalidateConnectionInfo or
                // Dispose, each of which leaves the field null. Later reads return the same
                // instance.
                if (m_vConnectionPersistentData == null)
                {
                    // Service is used for delay loading upon data demanded, here m_vUILConn may be null
                    OracleProviderConnectionPersistentData persistentData = OracleProviderPersistentData.ProviderConnectionPersistentData;
                    string connectionStringPropertyName;

                    try
                    {
                        // The cache key is the ToSafeString form of the current connection string.
                        // Any exception raised while building it or looking it up, including a
                        // missing key, sends control to the catch block, which builds a default
                        // record.
                        connectionStringPropertyName = new OracleProviderConnectionProperties(OracleDbProvider, this.ConnectionString).ConnectionPropertiesAccessor.ToSafeString();
                        m_vConnectionPersistentData = persistentData.ConnectionPersistentDataDictionary[new OracleProviderConnectionString(connectionStringPropertyName, OracleDbProvider)];
                    }
                    catch
                    {
                        m_vConnectionPersistentData = new OracleConnectionPersistentData();
                        // The default record stores the ToDisplayString form as its
                        // ConnectionString, and the record is then cached under that same string.
                        m_vConnectionPersistentData.ConnectionString = new OracleProviderConnectionProperties(OracleDbProvider, this.ConnectionString).ConnectionPropertiesAccessor.ToDisplayString();
                        m_vConnectionPersistentData.ConnectionDataProperties.DataProvider = GetDataProviderGuidString();
                        // The record gets its own Clone() of the global node visibility, not a
                        // reference to
                        // OracleProviderConnectionNodesVisibility.ConnectionNodesVisibility
                        // itself.
                        m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections = (OracleProviderConnectionNodesVisibility)OracleProviderConnectionNodesVisibility.ConnectionNodesVisibility.Clone();

                        // Update the cached connection persistent data
                        OracleProviderPersistentData.ProviderConnectionPersistentData.ConnectionPersistentDataDictionary[new OracleProviderConnectionString(m_vConnectionPersistentData.ConnectionString, OracleDbProvider)] = m_vConnectionPersistentData;
                    }

                    OracleFilterCategoryType type;
                    OracleCategoryFilter categoryFilter = null;
                    // Whether the record was loaded or just built, each collection object is
                    // marked Filtered when its category has an enabled filter with at least one
                    // condition. A name that maps to Undefined keeps its previous flag.
                    foreach (OracleProviderCollectionDataObject dataObject in CollectionObjectsDictionary.Values)
                    {
                        type = OracleProviderUtilities.GetFilterCategoryTypeFromCollectionTypeName(dataObject.Name);
                        if (type != OracleFilterCategoryType.Undefined)
                        {
                            categoryFilter = m_vConnectionPersistentData.CategoryFiltersDictionary[type];
                            // For example, a filter with Disabled false and two conditions sets
                            // Filtered true. A missing filter, a disabled one or one with zero
                            // conditions sets it false.
                            dataObject.Filtered = (categoryFilter != null && !categoryFilter.Disabled && categoryFilter.FilterConditionsCollection.Count > 0);
                        }
                    }
                }
                return m_vConnectionPersistentData;
            }
            set
            {
                // Assigning the instance already held does nothing. Assigning null only drops the
                // local reference and leaves the shared cache entry in place, so the next read
                // finds it again.
                if (m_vConnectionPersistentData != value)
                {
                    if (value != null)
                    {
                        string connectionString;
                        // The key reuses the previous record's ConnectionString when there is one,
                        // so the new record replaces the old entry. Otherwise the ToSafeString
                        // form of the current connection string is used, matching the getter's
                        // lookup key.
                        if (m_vConnectionPersistentData != null)
                        {
                            connectionString = m_vConnectionPersistentData.ConnectionString;
                        }
                        else
                        {
                            connectionString = new OracleProviderConnectionProperties(OracleDbProvider, this.ConnectionString).ConnectionPropertiesAccessor.ToSafeString();
                        }
                        OracleProviderPersistentData.ProviderConnectionPersistentData.ConnectionPersistentDataDictionary[new OracleProviderConnectionString(connectionString, OracleDbProvider)] = value;
                        m_vConnectionPersistentData = value;

                        OracleFilterCategoryType type;
                        OracleCategoryFilter categoryFilter = null;
                        // Same recalculation as in the getter, now reflecting the filters of the
                        // newly assigned record.
                        foreach (OracleProviderCollectionDataObject dataObject in CollectionObjectsDictionary.Values)
                        {
                            type = OracleProviderUtilities.GetFilterCategoryTypeFromCollectionTypeName(dataObject.Name);
                            if (type != OracleFilterCategoryType.Undefined)
                            {
                                categoryFilter = m_vConnectionPersistentData.CategoryFiltersDictionary[type];
                                dataObject.Filtered = (categoryFilter != null && !categoryFilter.Disabled && categoryFilter.FilterConditionsCollection.Count > 0);
                            }
                        }
                    }
                    else
                    {
                        m_vConnectionPersistentData = null;
                    }
                }
            }
        }

        /// <summary>
        /// In per-instance mode a read is one-shot: the getter returns the stored flag and resets
        /// it to true, so setting false suppresses exactly one server refresh. In global mode the
        /// static flag is returned and the instance flag is left unchanged.
        /// </summary>
        public bool ServerDataRefresh
        {
            get
            {
                if (s_vUseGlobalServerDataRefresh)
                {
                    return s_vGlobalServerDataRefresh;
                }
                else
                {
                    bool returnValue = m_vServerDataRefresh;
                    m_vServerDataRefresh = true;
                    return returnValue;
                }
            }
            set
            {
                m_vServerDataRefresh = value;
            }
        }

        /// <summary>
        /// Gets the data view hierarchy of the data explorer connection node.
        /// </summary>
        public IVsDataViewHierarchy DataViewHierarchy
        {
            get
            {
                // The getter never assigns the field itself. It invokes command 5000 of
                // OracleRESSat.guidCmdSet on the explorer node and returns whatever the field
                // holds afterwards. The result stays null unless that command caused the setter
                // below to run.
                if (m_vDataViewHierarchy == null)
                {
                    // Initial the DataViewHierarchy by fire single click off.
                    MenuCommand uiFireCommand = ExplorerConnection.ConnectionNode.GetCommand(new CommandID(OracleRESSat.guidCmdSet, 5000));
                    if (uiFireCommand != null)
                    {
                        uiFireCommand.Invoke(null);
                    }
                }
                return m_vDataViewHierarchy;
            }
            set
            {
                if (m_vDataViewHierarchy != value)
                {
                    // Handlers are detached from the old hierarchy before the switch, so its
                    // explorer connection stops calling into this instance; its events handler is
                    // then disposed.
                    if (m_vDataViewHierarchy != null)
                    {
                        // Unregister event handler for each old hierarchy node event.
                        m_vDataViewHierarchy.ExplorerConnection.NodeChanged -= ProcessNodeChanged;
                        m_vDataViewHierarchy.ExplorerConnection.NodeExpandedOrRefreshed -= ProcessNodeExpandedOrRefreshed;
                        m_vDataViewHierarchy.ExplorerConnection.NodeInserted -= ProcessNodeInserted;
                        m_vDataViewHierarchy.ExplorerConnection.NodeRemoving -= ProcessNodeRemoving;

                        // Disposing the hierarchy event handler
                        m_vHierarchyEventsHandler.Dispose();
                        m_vHierarchyEventsHandler = null;
                    }

                    m_vDataViewHierarchy = value;

                    // Register event handler for each new hierarchy node event.
                    if (m_vDataViewHierarchy != null)
                    {
                        // Deserialize the connection persistent data
                        try
                        {
                            // Settings saved with the hierarchy take priority: a byte array is
                            // deserialized into ConnectionPersistentData. A missing or non-byte
                            // value causes the current settings to be serialized and written back
                            // into the hierarchy.
                            byte[] buffer = m_vDataViewHierarchy.PersistentProperties[c_vConnectionPersistentDataPropertyName] as byte[];
                            if (buffer != null)
                            {
                                // DeserializePersistentData
                                DeserializePersistentData(buffer);
                            }
                            else
                            {
                                // To serialize the default connection persistent data for the 'Version ' node to display.
                                SerializePersistentData(true);
                            }
                        }
                        catch (KeyNotFoundException)
                        {
                            // A missing property key is treated like an empty slot, and the
                            // current settings are serialized into it.
                            SerializePersistentData(true);
                        }

                        // Register event handler for each hierarchy node event.
                        m_vDataViewHierarchy.ExplorerConnection.NodeChanged += ProcessNodeChanged;
                        // Subscription happens only after the persistent data is restored, so the
                        // node handlers see the restored settings from their first event.
                        m_vDataViewHierarchy.ExplorerConnection.NodeExpandedOrRefreshed += ProcessNodeExpandedOrRefreshed;
                        m_vDataViewHierarchy.ExplorerConnection.NodeInserted += ProcessNodeInserted;
                        m_vDataViewHierarchy.ExplorerConnection.NodeRemoving += ProcessNodeRemoving;

                        //Register event handler for hierarchy events.
                        m_vHierarchyEventsHandler = new OracleProviderHierarchyEventsHandler(m_vDataViewHierarchy.ExplorerConnection);
                    }
                }
            }
        }

        /// <summary>
        /// Keyed by the collection names added in the constructor. The ConnectionPersistentData
        /// accessors walk its values to refresh each Filtered flag.
        /// </summary>
        public Dictionary<string, OracleProviderCollectionDataObject> CollectionObjectsDictionary
        {
            get
            {
                return m_vCollectionObjectsDictionary;
            }
        }

        public DataTable SynonymsDataTable
        {
            get
            {
                // Built once on first read with a fixed column layout and reused until Dispose;
                // rows are never cleared here.
                if (m_vSynonymsDataTable == null)
                {
                    m_vSynonymsDataTable = new DataTable();
                    m_vSynonymsDataTable.Locale = CultureInfo.CurrentCulture;

                    DataColumn cltOwner = m_vSynonymsDataTable.Columns.Add("OWNER", typeof(string));
                    DataColumn colSynonymName = m_vSynonymsDataTable.Columns.Add("SYNONYM_NAME", typeof(string));
                    DataColumn colRefOwner = m_vSynonymsDataTable.Columns.Add("REFERENCED_OWNER", typeof(string));
                    DataColumn colRefName = m_vSynonymsDataTable.Columns.Add("REFERENCED_NAME", typeof(string));
                    DataColumn colRefType = m_vSynonymsDataTable.Columns.Add("REFERENCED_TYPE", typeof(string));
                    DataColumn colRefDBLink = m_vSynonymsDataTable.Columns.Add("REFERENCED_DB_LINK", typeof(string));
                    // RowNum auto-increments from seed 1 in steps of 1, so the first added row
                    // gets 1 and the second gets 2. Each row thus has an ordinal that does not
                    // depend on the string columns.
                    DataColumn colRowNum = new DataColumn("RowNum", typeof(uint));
                    colRowNum.AutoIncrement = true;
                    colRowNum.AutoIncrementSeed = 1;
                    colRowNum.AutoIncrementStep = 1;
                    m_vSynonymsDataTable.Columns.Add(colRowNum);

                    // Set the case sensitivity of this data table as the same as the oracle.
                    m_vSynonymsDataTable.CaseSensitive = true;
                }

                // CaseSensitive was set to true above, so lookups and comparisons in this table
                // treat "Emp" and "EMP" as different names.
                return m_vSynonymsDataTable;
            }
        }

        /// <summary>
        /// Gets the connection node corresponding to this Connection instance.
        /// </summary>
        public virtual IVsDataExplorerConnection ExplorerConnection
        {
            get
            {
                // Looked up on every read, never cached. It searches the explorer connection
                // manager for a connection of this provider whose string equals ConnectionString,
                // and returns null when the connection is not in the explorer. Open and
                // InitializeConnection use that null to treat such connections separately.
                return OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
                    OracleProviderConstants.s_vProviderGuid, ConnectionString, false);
            }
        }

        public DataTable DBLinkDataTable
        {
            get
            {
                // Created lazily with four string columns and reused until Dispose disposes it.
                if (m_vDBLinkDataTable == null)
                {
                    m_vDBLinkDataTable = new DataTable();
                    m_vDBLinkDataTable.Locale = CultureInfo.CurrentCulture;

                    DataColumn colDBLinkName = m_vDBLinkDataTable.Columns.Add("Name", typeof(string));
                    DataColumn colRefOwner = m_vDBLinkDataTable.Columns.Add("ReferencedOwner", typeof(string));
                    DataColumn colRefName = m_vDBLinkDataTable.Columns.Add("ReferencedName", typeof(string));
                    DataColumn colRefDBLink = m_vDBLinkDataTable.Columns.Add("ReferencedDBLink", typeof(string));
                }

                return m_vDBLinkDataTable;
            }
        }

        /// <summary>
        /// Provides an override for getting/setting the property.
        /// </summary>
        public override string ConnectionString
        {
            get
            {
                // When the caller's string had pooling on, the base holds POOLING=false. The
                // getter rebuilds the caller's form: Pooling=true if the caller wrote the key
                // explicitly, or no POOLING key at all if pooling was on without being written.
                if (m_vPooling)
                {
                    OracleProviderConnectionPropertiesAccessor propertiesAccessor = new OracleProviderConnectionProperties(OracleDbProvider, base.ConnectionString).ConnectionPropertiesAccessor;

                    if (m_vPoolingSerialized)
                    {
                        propertiesAccessor.ConnectionProperties.Pooling = true;
                    }
                    else
                    {
                        propertiesAccessor["POOLING"] = null;
                    }
                    return propertiesAccessor.ToString();
                }
                else
                {
                    return base.ConnectionString;
                }
            }
            set
            {
                // Example: "Data Source=orcl;Pooling=true" sets both m_vPooling and
                // m_vPoolingSerialized to true and stores POOLING=false in the base class. Reading
                // ConnectionString then returns the string with Pooling=true again.
                OracleProviderConnectionProperties   connectionStringProperties = new OracleProviderConnectionProperties(OracleDbProvider, value);
                OracleProviderConnectionPropertiesAccessor propertiesAccessor = connectionStringProperties.ConnectionPropertiesAccessor;
                m_vPooling = connectionStringProperties.Pooling;
                if (m_vPooling)
                {
                    m_vPoolingSerialized = propertiesAccessor.IsPropertySerialized("POOLING");

                    // So the base class, and through it the actual DbConnection, always receives
                    // POOLING=false whenever the parsed string reports pooling on.
                    propertiesAccessor["POOLING"] = false;
                    base.ConnectionString = propertiesAccessor.ToString();
                }
                else
                {
                    // With pooling off the string is stored unchanged. m_vPoolingSerialized keeps
                    // its old value, which the getter ignores because m_vPooling is false.
                    base.ConnectionString = value;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the OracleConnectionSupport.
        /// </summary>
        public OracleProviderConnectionSupport()
            : base()
        {
            // ProcessSiteChanged uses m_vDataObjectStoreEventHandler, which only Initialize
            // creates, so Initialize has to run before the site changes.
            base.SiteChanged += ProcessSiteChanged;

            // One collection object per explorer category. Each key equals the object's Name, and
            // Dictionary.Add throws on a repeated key, so every name appears once.
            m_vCollectionObjectsDictionary = new Dictionary<string, OracleProviderCollectionDataObject>();
            m_vCollectionObjectsDictionary.Add("Tables", new OracleProviderCollectionDataObject("Tables"));
            m_vCollectionObjectsDictionary.Add("Views", new OracleProviderCollectionDataObject("Views"));
            m_vCollectionObjectsDictionary.Add("Procedures", new OracleProviderCollectionDataObject("Procedures"));
            m_vCollectionObjectsDictionary.Add("Functions", new OracleProviderCollectionDataObject("Functions"));
            m_vCollectionObjectsDictionary.Add("Packages", new OracleProviderCollectionDataObject("Packages"));
            m_vCollectionObjectsDictionary.Add("Synonyms", new OracleProviderCollectionDataObject("Synonyms"));
            m_vCollectionObjectsDictionary.Add("Sequences", new OracleProviderCollectionDataObject("Sequences"));
            m_vCollectionObjectsDictionary.Add("XMLDatabase", new OracleProviderCollectionDataObject("XMLDatabase"));
            m_vCollectionObjectsDictionary.Add("AQ", new OracleProviderCollectionDataObject("AQ"));
            m_vCollectionObjectsDictionary.Add("JavaClasses", new OracleProviderCollectionDataObject("JavaClasses"));
            m_vCollectionObjectsDictionary.Add("Assemblies", new OracleProviderCollectionDataObject("Assemblies"));
            m_vCollectionObjectsDictionary.Add("UserDefinedTypes", new OracleProviderCollectionDataObject("UserDefinedTypes"));
            m_vCollectionObjectsDictionary.Add("Users", new OracleProviderCollectionDataObject("Users"));
            m_vCollectionObjectsDictionary.Add("Schemas", new OracleProviderCollectionDataObject("Schemas"));
            m_vCollectionObjectsDictionary.Add("Roles", new OracleProviderCollectionDataObject("Roles"));
            m_vCollectionObjectsDictionary.Add("ADDMTasks", new OracleProviderCollectionDataObject("ADDMTasks"));
            m_vCollectionObjectsDictionary.Add("AWRSnapshots", new OracleProviderCollectionDataObject("AWRSnapshots"));
            m_vCollectionObjectsDictionary.Add("PluggableDBs", new OracleProviderCollectionDataObject("PluggableDBs"));
            m_vCollectionObjectsDictionary.Add("XMLSchemas", new OracleProviderCollectionDataObject("XMLSchemas"));
            m_vCollectionObjectsDictionary.Add("Queues", new OracleProviderCollectionDataObject("Queues"));
            m_vCollectionObjectsDictionary.Add("QueueTables", new OracleProviderCollectionDataObject("QueueTables"));
            m_vCollectionObjectsDictionary.Add("QueueSubscribers", new OracleProviderCollectionDataObject("QueueSubscribers"));
            m_vCollectionObjectsDictionary.Add("QueuePropagations", new OracleProviderCollectionDataObject("QueuePropagations"));
        }

        /// <summary>
        /// Serializes the stored ConnectionPersistentData to buffer.
        /// </summary>
        /// <param name="refreshData">It indicates whether to refresh the cached buffer.</param>
        public void SerializePersistentData(bool refreshData)
        {
            // With refreshData false, an existing buffer is reused as it is. Otherwise
            // ConnectionPersistentData, loaded or defaulted by its getter, is converted to its
            // serializable representation and binary-formatted into a new byte array.
            try
            {
                if (m_vSerializedBuffer == null || refreshData)
                {
                    MemoryStream memStm = new MemoryStream();
                    IFormatter fmt = new BinaryFormatter();
                    fmt.Serialize(memStm, ConnectionPersistentData.ToSerializeableRepresentation());
                    m_vSerializedBuffer = memStm.ToArray();
                }
            }
            catch (SerializationException e)
            {
                // Only SerializationException is logged and swallowed. The previous buffer,
                // possibly null, is still written below, and any other exception propagates.
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "SerializePersistentData", "Failed to serialize connection persistent data.", 0, e);
            }

            // The buffer is written into PersistentProperties only while a hierarchy is attached;
            // without one it stays in m_vSerializedBuffer.
            if (m_vDataViewHierarchy != null)
            {
                m_vDataViewHierarchy.PersistentProperties[c_vConnectionPersistentDataPropertyName] = m_vSerializedBuffer;
            }
        }

        /// <summary>
        /// The binder is set before Deserialize so that type resolution goes through
        /// OracleProviderBindChanger. The stream has to hold a SerializeableRepresentation;
        /// anything else makes the cast throw InvalidCastException rather than
        /// SerializationException.
        /// </summary>
        public static OracleConnectionPersistentData DeserializePersistentDataFromBuffer(byte[] buffer)
        {
            MemoryStream memStm = new MemoryStream(buffer);
            IFormatter fmt = new BinaryFormatter();
            fmt.Binder = new OracleProviderBindChanger();
            OracleConnectionPersistentData.SerializeableRepresentation serialRepresentation
                = (OracleConnectionPersistentData.SerializeableRepresentation)fmt.Deserialize(memStm);
            // A fresh record is filled from the representation, so the returned instance shares no
            // state with any cached record.
            OracleConnectionPersistentData connPersistentData = new OracleConnectionPersistentData();
            connPersistentData.FromSerializeableRepresentation(serialRepresentation);
            return connPersistentData;
        }

        public void DeserializePersistentData(byte[] buffer)
        {
            try
            {
                // The buffer is cached before deserializing, so a later
                // SerializePersistentData(false) writes these same bytes back even if
                // deserialization fails.
                m_vSerializedBuffer = buffer;
                // Assigning through the property setter also updates the shared cache and every
                // collection's Filtered flag.
                ConnectionPersistentData = OracleProviderConnectionSupport.DeserializePersistentDataFromBuffer(buffer);
            }
            catch (SerializationException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "DeserializePersistentData", "Failed to deserialize connection persistent data.", 0, e);
            }
        }

        /// <returns>the cached Oracle UIL connection.</returns>
        private OracleUILConn GetOracleUILConnection()
        {
            // Fast path: a cached UIL connection in the Opened state is returned directly.
            // Otherwise a closed DbConnection is opened with prompting, and a cancelled open
            // returns null without initializing anything.
            if (m_vUILConn == null || m_vUILConn.State != OracleUILConnState.Opened)
            {
                if (this.OracleConnection != null && this.OracleConnection.State == ConnectionState.Closed)
                {
                    // Open the OracleConnection to initialize Connection
                    bool bOpened = Open(true);
                    if (!bOpened)
                    {
                        // Not connected
                        return null;
                    }
                }

                // Also runs when the DbConnection was already open or is null, because
                // InitializeConnection is what creates or refreshes the UIL connection.
                InitializeConnection(false);
            }
            return m_vUILConn;
        }

        /// <summary>
        /// Initializes the connection
        /// </summary>
        internal void InitializeConnection(bool openConnection)
        {
            // The UIL connection is created once and then reused. Its OpenConnection event is
            // routed to OpenConnectionFromUILConn, which opens this connection and reruns this
            // method.
            if (m_vUILConn == null)
            {
                OracleProviderUtilities.DisplayStatementTracing(ConnectionPersistentData.ConnectionDataProperties.ConnectionName);

                m_vUILConn = new OracleUILConn(OracleConnection, ConnectionPersistentData.ConnectionDataProperties.ConnectionName);
                m_vUILConn.OpenConnection += this.OpenConnectionFromUILConn;
            }

            try
            {
                // Paired with EndUpdate in the finally block, so every exit closes the update,
                // including the early return below.
                m_vUILConn.BeginUpdate();

                // While the UIL connection is Opening, nothing else is refreshed;
                // OpenConnectionFromUILConn calls this method again after it has opened.
                if (m_vUILConn.State == OracleUILConnState.Opening)
                {
                    return;
                }

                OracleProviderConnectionProperties connectionProperties = new OracleProviderConnectionProperties(OracleDbProvider, this.ConnectionString);
                // Id and SavePw are refreshed from the current connection string on every call, so
                // a changed user id or persist-security-info setting reaches the UIL connection.
                m_vUILConn.Id = connectionProperties.ConnectionPropertiesAccessor.Identifier;
                m_vUILConn.SavePw = connectionProperties.PersistSecurityInfo;
                // DataProvider is filled only when missing, with the literal matching the
                // unmanaged or managed DbProvider. For any other provider it stays null.
                if (ConnectionPersistentData.ConnectionDataProperties.DataProvider == null)
                {
                    if (this.OracleDbProvider == DbProvider.OracleDataAccessDbProvider)
                    {
                        ConnectionPersistentData.ConnectionDataProperties.DataProvider = "068377A0-9A77-45eb-9C83-D6DE15067E0E";
                    }
                    else if (this.OracleDbProvider == DbProvider.OracleManagedDataAccessDbProvider)
                    {
                        ConnectionPersistentData.ConnectionDataProperties.DataProvider = "9D8FDBB9-EE60-4787-B7AE-49831D34AD4B";
                    }
                }

                // For a connection shown in the explorer, the explorer's display name wins. A
                // mismatch renames the UIL connection and overwrites both ConnectionDisplayName
                // and ConnectionName in the persistent data.
                if (this.ExplorerConnection != null)
                {
                    string displayName = this.ExplorerConnection.DisplayName;
                    if(m_vUILConn.Name == null || ! m_vUILConn.Name.Equals(displayName))
                    {
                        // Force update m_vUILConn with latest ds name (this is safe to call frequently).
                        m_vUILConn.Name = displayName;

                        // Check to see if displayname doesn't match connection name and fix.
                        ConnectionPersistentData.ConnectionDataProperties.ConnectionDisplayName = displayName;
                        ConnectionPersistentData.ConnectionDataProperties.ConnectionName = displayName;
                    }
                }

                OracleProviderUtilities.DisplayStatementTracing(ConnectionPersistentData.ConnectionDataProperties.ConnectionName);

                // Created only on the first initialization; the schema logic below reads
                // OwnerSchemaName and user names from it.
                if (m_vUILConn.OmoConn == null)
                {
                    m_vUILConn.CreateOmoConnection(this.OracleConnection);
                }

                // Opened only from the None state; any other state is left as it is.
                if (m_vUILConn.State == OracleUILConnState.None)
                {
                    m_vUILConn.Open(false, false);
                }

                // Initialize the schema names
                // Use all available schemas when the connected user is SYS or SYSTEM or connects with a privileged role.
                if (ConnectionPersistentData.ConnectionDataProperties.Schemas == null 
                    || ConnectionPersistentData.ConnectionDataProperties.Schemas.Length == 0)
                {
                    // Schemas are derived only when none are stored. A non-default privileged
                    // role, or an owner schema named SYS or SYSTEM, gets every user name sorted;
                    // any other user gets only their own schema. For example, owner "sys" with the
                    // default role matches the unquoted list and sees all schemas, while owner
                    // "HR" sees only { "HR" }.
                    bool bOrclScheme = false;
                    // Array.BinarySearch needs sorted input; both lists are in ascending order,
                    // "SYS" before "SYSTEM". The unquoted list is matched ignoring case and the
                    // quoted list exactly.
                    string userName = m_vUILConn.OmoConn.OwnerSchemaName;

                    if(m_vUILConn.Role != DBAPrivilegeType.Default)
                    {
                        bOrclScheme = true;
                    }
                    else if(Array.BinarySearch(s_vSystemUnquotedUserNames, userName, StringComparer.InvariantCultureIgnoreCase) >= 0 
                        || Array.BinarySearch(s_vSystemQuotedUserNames, userName, StringComparer.InvariantCulture) >= 0)
                    {
                        bOrclScheme = true;
                    }

                    if (bOrclScheme)
                    {
                        // ArrayList.Sort uses the default comparer, so the names are in
                        // culture-sensitive ascending order before being stored as a string array.
                        ArrayList availableUserNames = new ArrayList(m_vUILConn.OmoConn.GetUserNames(true));
                        availableUserNames.Sort();
                        ConnectionPersistentData.ConnectionDataProperties.Schemas = (string[])availableUserNames.ToArray(typeof(string));
                    }
                    else
                    {
                        ConnectionPersistentData.ConnectionDataProperties.Schemas = new string[] { userName };
                    }
                }

                // Exclusions are cleared every time, and inclusions are recomputed from the stored
                // Schemas through OracleUILHelper.ConvertSchemaNames.
                m_vUILConn.ExcludeSchemaNames = s_cEmptyStringArray;
                string[] includeSchemaNames;
                OracleUILHelper.ConvertSchemaNames(ConnectionPersistentData.ConnectionDataProperties.Schemas, out includeSchemaNames, true);
                m_vUILConn.IncludeSchemaNames = includeSchemaNames;
                m_vUILConn.IsDisplayPublicSynonym = ConnectionPersistentData.ConnectionDataProperties.DisplayPublicSynonyms;

                // Builds a map from connection string to included schema names for every open
                // explorer connection that uses the same DbProvider, then passes the whole map to
                // SetSchemaFilter. Hashtable.Add throws ArgumentException if two entries share a
                // connection string.
                IVsDataExplorerConnection[] connections = OracleProviderUtilities.GetExplorerOracleConnections();
                Hashtable connectionStringToSchemas = new Hashtable();

                DbProvider currentdbProvider = null;
                if (connections != null && connections.Length > 0)
                {
                    OracleProviderConnectionSupport connSupport;
                    foreach (IVsDataExplorerConnection connection in connections)
                    {
                        if (connection.Connection.State == DataConnectionState.Open)
                        {
                            currentdbProvider = OracleProviderUtilities.GetDbProvider(connection);
                            if (currentdbProvider != null && currentdbProvider == OracleDbProvider)
                            {
                                connSupport = connection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                                // The key is the other connection's ConnectionString in its
                                // caller-visible form, with pooling restored by the getter
                                // override.
                                connectionStringToSchemas.Add(connSupport.ConnectionString, connSupport.UILConnection.IncludeSchemaNames);
                            }
                        }
                    }
                }

                // A connection that is not in the explorer is skipped by the loop above, so its
                // own entry is added here.
                if (m_vUILConn != null && this.ExplorerConnection == null)
                {
                    connectionStringToSchemas.Add(this.ConnectionString, m_vUILConn.IncludeSchemaNames);
                }

                OracleDbProvider.SetSchemaFilter(connectionStringToSchemas);
            }
            finally
            {
                // EndUpdate dereferences m_vUILConn, which was created at the top of this method,
                // so the finally block always has an instance to close.
                m_vUILConn.EndUpdate();
            }
        }

        /// <summary>
        /// Returns the cached Oracle UIL connection ctx. Create one if it is null.
        /// </summary>
        /// <param name="schemaName">The schema name</param>
        /// <returns>The Oracle UIL connection ctx.</returns>
        internal OracleUILConnCtx GetOracleUILConnectionCtx(string schemaName)
        {
            // The root context is created once from the UIL connection fetched first, which may
            // open the connection. It is kept until InvalidateConnectionInfo(false) or Dispose
            // clears it.
            OracleUILConn uilConn = this.GetOracleUILConnection();

            if (m_vUILConnectionCtx == null)
            {
                m_vUILConnectionCtx = new OracleUILConnCtx(uilConn);
            }

            // A null or empty schema name returns the shared root context; any other name gets a
            // new schema-specific context from it on every call.
            if (schemaName == null || schemaName.Length == 0)
            {
                return m_vUILConnectionCtx;
            }
            else
            {
                return m_vUILConnectionCtx.CreateUILConnCtxForSchema(schemaName);
            }
        }

        /// <summary>
        /// Creates an OracleProviderParameter object.
        /// </summary>
        /// <returns>An OracleProviderParameter object.</returns>
        protected override IVsDataParameter CreateParameterCore()
        {
            // The parameter is built for OracleDbProvider, so it matches the provider used by
            // ExecuteCore.
            return new OracleProviderParameter(OracleDbProvider);
        }

        /// <summary>
        /// Creates an DataParameter implementation that is a copy of a DbParameter implementation.
        /// </summary>
        /// <param name="parameter">A DbParameter implementation to copy.</param>
        /// <returns>An IVsDataParameter implementation that is a copy of a DbParameter implementation.</returns>
        protected override IVsDataParameter CreateParameterFrom(DbParameter parameter)
        {
            // The copy is tied to ProviderObject as a DbConnection, which is null when the
            // provider object is not a DbConnection.
            return new OracleProviderParameter(ProviderObject as DbConnection, parameter, OracleDbProvider);
        }

        /// <summary>
        /// Copies parameter information from the provider's command builder on to the specified command.
        /// </summary>
        /// <param name="command">A DbCommand object.</param>
        protected override void DeriveParametersOn(DbCommand command)
        {
            // Parameter derivation goes to the DbProvider instead of a command builder held here.
            OracleDbProvider.DeriveParameters(command);
        }

        /// <summary>
        /// Executes the command command and returns a data reader.
        /// </summary>
        /// <param name="command">The command text to execute.</param>
        /// <param name="commandType">One of the DataCommandType members.</param>
        /// <param name="parameters">The command's parameters.</param>
        /// <param name="commandTimeout">The time in seconds to wait for the command to execute.</param>
        /// <returns>The IVsDataReader for the executed command object.</returns>
        protected override IVsDataReader ExecuteCore(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout)
        {
            // The command is created on the base Connection. Text and Prepare map to Text, and
            // StoredProcedure alone or combined with Text maps to StoredProcedure. Any other value
            // leaves the provider command's default CommandType.
            DbCommand dbCommand = OracleDbProvider.CreateDbProviderCommand(command, Connection);
            switch (commandType)
            {
                case DataCommandType.Text:
                case DataCommandType.Prepare:
                    dbCommand.CommandType = CommandType.Text;
                    break;
                case DataCommandType.StoredProcedure:
                case DataCommandType.StoredProcedure | DataCommandType.Text:
                    dbCommand.CommandType = CommandType.StoredProcedure;
                    break;
            }

            // Bind-by-name is always turned on, so the added parameters are matched to
            // placeholders by name rather than by position.
            OracleDbProvider.SetDbProviderCommandBindByName(dbCommand, true);

            dbCommand.CommandTimeout = commandTimeout;
            if (parameters != null)
            {
                OracleProviderParameter toConvert = null;
                foreach (IVsDataParameter parameter in parameters)
                {
                    // Parameters that are not OracleProviderParameter are skipped without notice;
                    // only converted provider parameters reach the command.
                    toConvert = parameter as OracleProviderParameter;
                    if (toConvert != null)
                    {
                        dbCommand.Parameters.Add(toConvert.GetOracleParameter());
                    }
                    toConvert = null;
                }
            }

            // The executed DbDataReader is wrapped in an AdoDotNetReader and handed back open to
            // the caller.
            return new AdoDotNetReader(dbCommand.ExecuteReader());
        }

        /// <summary>
        /// Opens the connection.
        /// </summary>
        /// <param name="doPromptCheck">It indicates whether to check the flag to prompt for connection.</param>
        /// <returns>true if connection was opened successfully; false if connection was cancelled.</returns>
        public override bool Open(bool doPromptCheck)
        {
            bool bOpened = false;
            // An already open connection returns true at once, without touching the debug
            // environment or the odt flag.
            if (State == DataConnectionState.Open)
            {
                return true;
            }

            if (doPromptCheck)
            {
                try
                {
                    // SetOraDebugEnv(null) is paired with RestoreOraDebugEnv in the finally block,
                    // so the environment is restored whether the open succeeds, returns false or
                    // throws.
                    OracleUILGlobal.SetOraDebugEnv(null);

                    bOpened = base.Open(doPromptCheck);

                    if (bOpened)
                    {
                        // Restore the original odt connection flag.
                        OracleDbProvider.SetDbProviderOdtConnection(true);
                    }

                    //When for connection string configuration, it will just use 
                    //OracleDevToolsConnection to open the connection and doesn't be added into ServerExplorer.
                    //So try to initialize the connection for it.
                    if (m_vUILConn != null && this.ExplorerConnection == null)
                    {
                        // Runs even when the open returned false. For a connection absent from the
                        // explorer that already had a UIL connection, the cached objects are
                        // dropped completely, so the next UIL access rebuilds them.
                        InvalidateConnectionInfo(false);
                    }
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionSupport.Open", "Exception opening the connection.", 0, e);

                    // Error 1005 returns false. Error 1017 returns false unless the user id is
                    // "/", in which case it is rethrown. Any other error number is rethrown.
                    int errorCode = OracleDbProvider.GetDbProviderExceptionNumber(e);

                    const int ORA_01005_NOPASSWORD_EXCEPTION = 1005;
                    const int ORA_01017_INVALIDID_OR_PASSWORD = 1017;
                    if (errorCode == ORA_01005_NOPASSWORD_EXCEPTION)
                    {
                        return false;
                    }
                    else if (errorCode == ORA_01017_INVALIDID_OR_PASSWORD)
                    {
                        OracleProviderConnectionProperties properties =
                            new OracleProviderConnectionProperties(OracleDbProvider, this.ConnectionString);

                        // Throw out the logon exception when user name is OS authenticated
                        if (string.Compare(properties.UserID, "/", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            throw;
                        }
                        // For other users just return false to show logon dialog
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
                finally
                {
                    OracleUILGlobal.RestoreOraDebugEnv();
                }
            }
            else
            {
                // Without prompt checking, every exception is logged and rethrown; password errors
                // never produce a false return here.
                try
                {
                    OracleUILGlobal.SetOraDebugEnv(null);
                    bOpened = base.Open(doPromptCheck);

                    if (bOpened)
                    {
                        // Restore the original odt connection flag.
                        OracleDbProvider.SetDbProviderOdtConnection(true);
                    }

                    //When for connection string configuration, it will just use 
                    //OracleDevToolsConnection to open the connection and doesn't be added into ServerExplorer.
                    //So try to initialize the connection for it.
                    if (m_vUILConn != null && this.ExplorerConnection == null)
                    {
                        InvalidateConnectionInfo(false);
                    }
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionSupport.Open", "Exception opening the connection.", 0, e);
                    throw;
                }
                finally
                {
                    OracleUILGlobal.RestoreOraDebugEnv();
                }
            }

            // False only when the base class reported that the open did not complete; exceptions
            // never reach this line.
            return bOpened;
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public override void Close()
        {
            // InvalidateConnectionInfo(true) runs in finally, so cached persistent data is dropped
            // and the UIL objects are closed even if base.Close throws. The objects themselves are
            // kept for reuse.
            try
            {
                base.Close();
            }
            finally
            {
                InvalidateConnectionInfo(true);
            }
        }

        /// <summary>
        /// Invalidate temporary connection information
        /// </summary>
        /// <param name="skipInnerObjects">It indicates whether to skip the inner objects to close and null.</param>
        internal void InvalidateConnectionInfo(bool skipInnerObjects)
        {
            // With skipInnerObjects true, the UIL context and connection are closed but kept,
            // along with the event subscription. With false, OpenConnectionFromUILConn is also
            // detached and both are nulled, so GetOracleUILConnection builds new ones. Persistent
            // data is dropped in both modes, so the next read reloads it from the shared cache.
            if (m_vUILConn != null)
            {
                OracleProviderUtilities.DisplayStatementTracing(m_vUILConn.Name);
            }

            m_vConnectionPersistentData = null;

            if (m_vUILConnectionCtx != null)
            {
                m_vUILConnectionCtx.Close(false, true);

                if (!skipInnerObjects)
                {
                    m_vUILConnectionCtx = null;
                }
            }

            //m_vUILConn may be null after deserialization from .suo.
            if (m_vUILConn != null)
            {
                if (!skipInnerObjects)
                {
                    m_vUILConn.OpenConnection -= this.OpenConnectionFromUILConn;
                }

                // The same skipInnerObjects flag is passed on to the UIL connection's Close.
                m_vUILConn.Close(true, skipInnerObjects);

                if (!skipInnerObjects)
                {
                    m_vUILConn = null;
                }
            }
        }

        /// <summary>
        /// Handles the UIL connection's OpenConnection event: it opens this connection with
        /// prompting, adopts the sender as the current UIL connection and reinitializes it. A
        /// sender that is not an OracleUILConn leaves m_vUILConn null, and InitializeConnection
        /// then builds a new one.
        /// </summary>
        private void OpenConnectionFromUILConn(object sender, EventArgs ea)
        {
            this.Open(true);

            m_vUILConn = sender as OracleUILConn;
            this.InitializeConnection(false);
        }

        /// <summary>
        /// Implements clean up - calls the Close method on the connection
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Unlike Close, this always detaches and nulls the UIL context and connection. It then
            // disposes the lazily built tables and the hierarchy events handler before the base
            // cleanup.
            m_vConnectionPersistentData = null;

            if (m_vUILConnectionCtx != null)
            {
                m_vUILConnectionCtx.Close(false, true);
                m_vUILConnectionCtx = null;
            }

            if (m_vUILConn != null)
            {
                m_vUILConn.OpenConnection -= this.OpenConnectionFromUILConn;
                m_vUILConn.Close(true, false);
                m_vUILConn = null;
            }

            if (m_vDBLinkDataTable != null)
            {
                m_vDBLinkDataTable.Dispose();
            }

            if (m_vSynonymsDataTable != null)
            {
                m_vSynonymsDataTable.Dispose();
            }

            if (m_vHierarchyEventsHandler != null)
            {
                m_vHierarchyEventsHandler.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets the ConnectionTimeout of the connection object.
        /// </summary>
        public override int ConnectionTimeout
        {
            get
            {
                // Read from the live DbConnection, which is null until Initialize has run.
                return m_vConnection.ConnectionTimeout;
            }
            set
            {
                // Setting goes through the connection string: the value is written into the parsed
                // properties and the rebuilt string is assigned through the ConnectionString
                // setter, which strips pooling again. For example, setting 30 produces a string
                // with a connection timeout of 30.
                OracleProviderConnectionProperties connectionProperties = new OracleProviderConnectionProperties(OracleDbProvider, this.ConnectionString);
                connectionProperties.ConnectionTimeout = value;
                this.ConnectionString = connectionProperties.ToString();
            }
        }

        /// <summary>
        /// Initializes the connection. 
        /// </summary>
        public virtual void InitializeOracleConnection()
        {
            // Virtual, so an override changes what OracleConnection and OracleConnectionObject
            // return for the whole class.
            m_vConnection = Connection;
        }

        /// <summary>
        /// Initialize the connection support.
        /// </summary>
        /// <param name="providerObj">provider object</param>
        public override void Initialize(object providerObj)
        {
            // base.Initialize has to run first, because InitializeOracleConnection and the
            // StateChange subscription read the base Connection. The store event handler is
            // created only once, but the StateChange subscription is added on every call.
            base.Initialize(providerObj);

            // Initialize OracleConnection
            InitializeOracleConnection();

            if (m_vDataObjectStoreEventHandler == null)
            {
                m_vDataObjectStoreEventHandler = new OracleProviderDataObjectStoreEventHandler();
            }

            Connection.StateChange += ProcessStateChange;
        }

        /// <summary>
        /// Creates a service object of the specified type.
        /// </summary>
        /// <param name="container">The IServiceContainer implementation requesting the service.</param>
        /// <param name="serviceType">The Type of service to create.</param>
        /// <returns>An object of the specified type that provides the service</returns>
        protected override object CreateService(IServiceContainer container, Type serviceType)
        {
            // Each request creates a new instance for the listed data-framework service types,
            // several of them receiving Site. Any other type falls through to the base
            // implementation.
            if (serviceType == typeof(IVsDataObjectSupport))
            {
                return new OracleProviderObjectSupport();
            }
            else if (serviceType == typeof(IVsDataObjectIdentifierResolver))
            {
                return new OracleProviderObjectIdentifierResolver();
            }
            else if (serviceType == typeof(IVsDataObjectIdentifierConverter))
            {
                return new OracleProviderObjectIdentifierConverter(Site);
            }
            else if (serviceType == typeof(IVsDataObjectMemberComparer))
            {
                return new DataObjectMemberComparer(Site);
            }
            else if (serviceType == typeof(IVsDataSourceVersionComparer))
            {
                return new OracleProviderSourceVersionComparer(Site);
            }
            else if (serviceType == typeof(IVsDataSourceInformation))
            {
                return new OracleProviderSourceInformation(Site);
            }
            else if (serviceType == typeof(IVsDataMappedObjectConverter))
            {
                return new OracleProviderMappedObjectConverter();
            }
            else if (serviceType == typeof(IVsDataObjectSelector))
            {
                return new OracleProviderObjectSelector(Site);
            }
            else if (serviceType == typeof(IDSRefBuilder))
            {
                return new OracleProviderDSRefBuilder(Site);
            }
            return base.CreateService(container, serviceType);
        }

        /// <summary>
        /// To process the connection state change event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A StateChangeEventArgs that contains the event data.</param>
        private void ProcessStateChange(object sender, StateChangeEventArgs e)
        {
            DataConnectionState original;
            // ADO.NET states are reduced to two: Open and Broken become Open, while Closed and
            // every other state, such as Connecting or Executing, become Closed.
            switch (e.OriginalState)
            {
                case ConnectionState.Open:
                case ConnectionState.Broken:
                    original = DataConnectionState.Open;
                    break;
                case ConnectionState.Closed:
                default:
                    original = DataConnectionState.Closed;
                    break;
            }
            DataConnectionState current;
            switch (e.CurrentState)
            {
                case ConnectionState.Open:
                case ConnectionState.Broken:
                    current = DataConnectionState.Open;
                    break;
                case ConnectionState.Closed:
                default:
                    current = DataConnectionState.Closed;
                    break;
            }

            // Try to restore connection flag to odt.dll
            if (current == DataConnectionState.Open && original != DataConnectionState.Open)
            {
                // Restore the original odt connection flag.
                OracleDbProvider.SetDbProviderOdtConnection(true);
            }

            // The translated pair is raised through OnStateChanged. For example, Closed to Open
            // restores the odt flag first and then raises Closed/Open, while Open to Broken raises
            // Open/Open.
            OnStateChanged(new DataConnectionStateChangedEventArgs(original, current));
        }

        /// <summary>
        /// Handles the NodeChanged event.
        /// </summary>
        /// <param name="sender">The object that is raising the event.</param>
        /// <param name="e">An object that provides connection and node data to the event.</param>
        protected virtual void ProcessNodeChanged(object sender, DataExplorerNodeEventArgs e)
        {
        }

        /// <summary>
        /// Handles the NodeInserted event.
        /// </summary>
        /// <param name="sender">The object that is raising the event.</param>
        /// <param name="e">An object that provides connection and node data to the event.</param>
        protected virtual void ProcessNodeInserted(object sender, DataExplorerNodeEventArgs e)
        {
        }

        /// <summary>
        /// Handles the NodeExpandedOrRefreshed event.
        /// </summary>
        /// <param name="sender">The object that is raising the event.</param>
        /// <param name="e">An object that provides connection and node data to the event.</param>
        protected virtual void ProcessNodeExpandedOrRefreshed(object sender, DataExplorerNodeEventArgs e)
        {
        }

        /// <summary>
        /// Handles the event raised when a node is removed from the connection.
        /// </summary>
        /// <param name="sender">The object that is raising the event.</param>
        /// <param name="e">An object that provides connection and node data to the event.</param>
        protected virtual void ProcessNodeRemoving(object sender, DataExplorerNodeEventArgs e)
        {
        }

        /// <summary>
        /// Runs on every SiteChanged event and reinitializes the store event handler with this
        /// instance; the handler has to exist already, which means Initialize has run.
        /// </summary>
        private void ProcessSiteChanged(object sender, EventArgs e)
        {
            m_vDataObjectStoreEventHandler.Initialize(this);
        }
    }
}
