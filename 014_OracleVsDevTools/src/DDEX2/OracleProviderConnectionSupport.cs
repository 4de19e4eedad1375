/*
 * Supplies Visual Studio data-designer connection support for an Oracle provider on top of the
 * ADO.NET OracleConnection that the base class creates. It rewrites the connection string so the
 * live connection never pools, while still reporting the caller's pooling setting back.
 * Per-connection settings (schemas, category filters, visible collections) are kept in a shared
 * dictionary keyed by the display form of the connection string, and travel as a binary-formatted
 * buffer in the view hierarchy's persistent properties. A UI-layer OracleUILConn built lazily over
 * the same OracleConnection is kept in step by Open, Close and InvalidateConnectionInfo.
 * Initialize must run first, since it sets the OracleConnection field and hooks state changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.DataAccess.Client;
using Oracle.Management.Omo;
using Oracle.VsDevTools.UIL;

using static Oracle.VsDevTools.UIL.OracleVSTrace;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderConnectionSupport : AdoDotNetConnectionSupport
    {
        //- private field members

        internal const string                       c_vConnectionPersistentDataPropertyName = "ConnectionPersistentData";
        /// <summary>
        /// When this static switch is true, the ServerDataRefresh getter of every instance returns
        /// the shared s_vGlobalServerDataRefresh value and leaves its own one-shot flag untouched.
        /// </summary>
        private static bool                         s_vUseGlobalServerDataRefresh;
        private static bool                         s_vGlobalServerDataRefresh;
        private OracleConnection                    m_vConnection;
        private OracleUILConn                       m_vUILConn;
        private OracleConnectionPersistentData      m_vConnectionPersistentData;
        private IVsDataViewHierarchy                m_vDataViewHierarchy;
        /// <summary>
        /// Collection objects keyed by collection name. The constructor fills this with a fixed
        /// set, and each load or assignment of persistent data recomputes their Filtered flags.
        /// </summary>
        private Dictionary<string, OracleProviderCollectionDataObject>   m_vCollectionObjectsDictionary;
        /// <summary>
        /// Looked up with Array.BinarySearch in InitializeConnection, so each array must stay in
        /// ascending order for the comparer used there: case-insensitive for the unquoted names,
        /// case-sensitive for the quoted ones.
        /// </summary>
        public static string[]               s_vSystemUnquotedUserNames = {"SYS", "SYSTEM"};
        public static string[]               s_vSystemQuotedUserNames = {"\"SYS\"", "\"SYSTEM\""};
        /// <summary>
        /// Shared empty array, assigned as the UI connection's exclude list on every
        /// initialization.
        /// </summary>
        public static readonly string[]      s_cEmptyStringArray = new string[0];
        private DataTable                           m_vSynonymsDataTable; // DataTable is created on-demand by the SynonymsDataTable property
        private DataTable                           m_vDBLinkDataTable;
        /// <summary>
        /// m_vPooling holds the pooling value the caller asked for. m_vPoolingSerialized records
        /// whether POOLING was written explicitly in that string. The ConnectionString getter uses
        /// both to rebuild the caller's form of the string.
        /// </summary>
        private bool                                m_vPooling;
        private bool                                m_vPoolingSerialized;
        /// <summary>
        /// One-shot flag: the getter returns it and then resets it to true, so a false set here is
        /// seen by exactly one read.
        /// </summary>
        private bool m_vServerDataRefresh = true;
        /// <summary>
        /// Last serialized form of the persistent data. SerializePersistentData(false) republishes
        /// it, and DeserializePersistentData replaces it with the incoming buffer.
        /// </summary>
        protected byte[]                               m_vSerializedBuffer;
        private OracleUILConnCtx                    m_vUILConnectionCtx;
        private OracleProviderDataObjectStoreEventHandler   m_vDataObjectStoreEventHandler;
        private OracleProviderHierarchyEventsHandler   m_vHierarchyEventsHandler;
        //- properties
        public static bool UseGlobalServerDataRefresh
        {
            get { return s_vUseGlobalServerDataRefresh; }
            set { s_vUseGlobalServerDataRefresh = value; }
        }
        public static bool GlobalServerDataRefresh
        {
            get { return s_vGlobalServerDataRefresh; }
            set { s_vGlobalServerDataRefresh = value; }
        }
        public OracleConnection OracleConnection
        {
            get { return m_vConnection; }
        }

        public OracleUILConn UILConnection
        {
            get { return GetOracleUILConnection(); }
        }

        public OracleConnectionPersistentData ConnectionPersistentData
        {
            get
            {
                // The resolved object is cached. InvalidateConnectionInfo and Dispose clear the
                // cache, so the next read repeats the lookup and recomputes the Filtered flags
                // below.
                if (null != m_vConnectionPersistentData) return m_vConnectionPersistentData;

                OracleProviderConnectionPersistentData providerConnectionPersistentData = OracleProviderPersistentData.ProviderConnectionPersistentData;

                try
                {
                    // Any exception here, including a missing key, drops into the catch block,
                    // which creates and registers a fresh entry under the same display-string key.
                    m_vConnectionPersistentData = providerConnectionPersistentData.ConnectionPersistentDataDictionary[new OracleProviderConnectionProperties(ConnectionString).ConnectionPropertiesAccessor.ToDisplayString()];
                }
                catch
                {
                    m_vConnectionPersistentData = new OracleConnectionPersistentData();
                    m_vConnectionPersistentData.ConnectionString = new OracleProviderConnectionProperties(ConnectionString).ConnectionPropertiesAccessor.ToDisplayString();
                    // A new entry starts its visible collections from a clone of the global
                    // connection-nodes visibility setting.
                    m_vConnectionPersistentData.ConnectionDataProperties.VisibileCollections = (OracleProviderConnectionNodesVisibility)OracleProviderConnectionNodesVisibility.ConnectionNodesVisibility.Clone();

                    // Registering the new entry means later lookups with the same display string
                    // find it instead of creating another.
                    OracleProviderPersistentData.ProviderConnectionPersistentData.ConnectionPersistentDataDictionary[m_vConnectionPersistentData.ConnectionString] = m_vConnectionPersistentData;
                }
                OracleFilterCategoryType ofcType;
                OracleCategoryFilter categoryFilter = null;

                // A collection is marked filtered only when its category has a filter that is
                // enabled and has at least one condition. Example: a Tables filter with two
                // conditions and Disabled false gives true; the same filter with Disabled true
                // gives false. Names that map to NOT_SET keep their current flag.
                foreach (OracleProviderCollectionDataObject opcdo in this.CollectionObjectsDictionary.Values)
                {
                    ofcType = OracleProviderUtilities.GetFilterCategoryTypeFromCollectionTypeName(opcdo.Name);
                    if (ofcType != OracleFilterCategoryType.NOT_SET)
                    {
                        categoryFilter = (OracleCategoryFilter)(m_vConnectionPersistentData.CategoryFiltersDictionary[ofcType]);
                        opcdo.Filtered = (categoryFilter == null || (categoryFilter.Disabled) || (categoryFilter.FilterConditionsCollection.Count == 0)) ? false : true;
                    }
                }

                return m_vConnectionPersistentData;
            }
            set
            {
                // Assigning the instance already held does nothing, not even a recompute of the
                // Filtered flags.
                if (!ReferenceEquals(m_vConnectionPersistentData, value))
                {
                    if (null != value)
                    {
                        string key;

                        // Reusing the current entry's ConnectionString as the key makes the new
                        // value overwrite the same dictionary slot. With no current entry, the key
                        // is derived from the connection string, as the getter does.
                        if (null != m_vConnectionPersistentData)
                            key = m_vConnectionPersistentData.ConnectionString;
                        else
                            key = new OracleProviderConnectionProperties(ConnectionString).ConnectionPropertiesAccessor.ToDisplayString();

                        OracleProviderPersistentData.ProviderConnectionPersistentData.ConnectionPersistentDataDictionary[key] = value;

                        m_vConnectionPersistentData = value;

                        OracleFilterCategoryType ofcType;
                        OracleCategoryFilter categoryFilter = null;

                        foreach (OracleProviderCollectionDataObject opcdo in this.CollectionObjectsDictionary.Values)
                        {
                            ofcType = OracleProviderUtilities.GetFilterCategoryTypeFromCollectionTypeName(opcdo.Name);
                            if (ofcType != OracleFilterCategoryType.NOT_SET)
                            {
                                categoryFilter = (OracleCategoryFilter)(m_vConnectionPersistentData.CategoryFiltersDictionary[ofcType]);
                                opcdo.Filtered = (categoryFilter == null || (categoryFilter.Disabled) || (categoryFilter.FilterConditionsCollection.Count == 0)) ? false : true;
                            }
                        }
                    }
                    else
                        m_vConnectionPersistentData = null;
                }
            }
        }

        public bool ServerDataRefresh
        {
            get 
            {
                if (s_vUseGlobalServerDataRefresh)
                    return s_vGlobalServerDataRefresh;
                else
                {
                    // Outside global mode the value is read and then reset. Example: after setting
                    // false, the first read returns false and the second returns true.
                    bool serverDataRefresh = m_vServerDataRefresh;
                    m_vServerDataRefresh = true;
                    return serverDataRefresh; 
                }
            }
            set 
            {
                m_vServerDataRefresh = value; 
            }
        }
        public IVsDataViewHierarchy DataViewHierarchy
        {
            get { return m_vDataViewHierarchy; }
            set 
            {
                if (!ReferenceEquals(m_vDataViewHierarchy, value))
                {
                    // The old hierarchy's node events are unhooked and its events handler disposed
                    // before switching, so the previous explorer connection stops calling into
                    // this instance.
                    if (null != m_vDataViewHierarchy)
                    {
                        m_vDataViewHierarchy.ExplorerConnection.NodeChanged -= new EventHandler<DataExplorerNodeEventArgs>(ProcessNodeChanged);
                        m_vDataViewHierarchy.ExplorerConnection.NodeExpandedOrRefreshed -= new EventHandler<DataExplorerNodeEventArgs>(ProcessNodeExpandedOrRefreshed);
                        m_vDataViewHierarchy.ExplorerConnection.NodeInserted -= new EventHandler<DataExplorerNodeEventArgs>(ProcessNodeInserted);
                        m_vDataViewHierarchy.ExplorerConnection.NodeRemoving -= new EventHandler<DataExplorerNodeEventArgs>(ProcessNodeRemoving);
                        m_vHierarchyEventsHandler.Dispose();
                        m_vHierarchyEventsHandler = null;
                    }
                    m_vDataViewHierarchy = value; 
                    if (null != m_vDataViewHierarchy)
                    {
                        try
                        {
                            // If the hierarchy already holds a byte array under the key, it
                            // becomes this connection's persistent data. If the key is missing or
                            // holds another type, the current data is serialized and written there
                            // instead, which seeds the property for later loads.
                            byte[] bytes = m_vDataViewHierarchy.PersistentProperties[c_vConnectionPersistentDataPropertyName] as byte[];

                            if (null != bytes)
                                DeserializePersistentData(bytes);
                            else
                                SerializePersistentData(true);
                        }
                        catch (KeyNotFoundException)
                        {
                            SerializePersistentData(true);
                        }

                        // Handlers are attached only after the persistent data is loaded or
                        // seeded, and the same four handlers are removed if the hierarchy is
                        // replaced again.
                        m_vDataViewHierarchy.ExplorerConnection.NodeChanged += new EventHandler<DataExplorerNodeEventArgs>(ProcessNodeChanged);
                        m_vDataViewHierarchy.ExplorerConnection.NodeExpandedOrRefreshed += new EventHandler<DataExplorerNodeEventArgs>(ProcessNodeExpandedOrRefreshed);
                        m_vDataViewHierarchy.ExplorerConnection.NodeInserted += new EventHandler<DataExplorerNodeEventArgs>(ProcessNodeInserted);
                        m_vDataViewHierarchy.ExplorerConnection.NodeRemoving += new EventHandler<DataExplorerNodeEventArgs>(ProcessNodeRemoving);
                        m_vHierarchyEventsHandler = new OracleProviderHierarchyEventsHandler(m_vDataViewHierarchy.ExplorerConnection);
                    }
                }
            }
        }

        public Dictionary<string, OracleProviderCollectionDataObject> CollectionObjectsDictionary
        {
            get { return m_vCollectionObjectsDictionary; }
        }

        public DataTable SynonymsDataTable
        {
            get 
            {
                if (m_vSynonymsDataTable == null)
                {
                    m_vSynonymsDataTable = new DataTable();
                    m_vSynonymsDataTable.Locale = CultureInfo.CurrentCulture;

                    // Create the columns.
                    m_vSynonymsDataTable.Columns.Add("OWNER", typeof(System.String));
                    m_vSynonymsDataTable.Columns.Add("SYNONYM_NAME", typeof(System.String));
                    m_vSynonymsDataTable.Columns.Add("REFERENCED_OWNER", typeof(System.String));
                    m_vSynonymsDataTable.Columns.Add("REFERENCED_NAME", typeof(System.String));
                    m_vSynonymsDataTable.Columns.Add("REFERENCED_TYPE", typeof(System.String));
                    m_vSynonymsDataTable.Columns.Add("REFERENCED_DB_LINK", typeof(System.String));

                    // Add an autoincrement column to make each synonym unique. This prevents the duplicate key exception
                    // when there are duplicates in the table namely, when multiple users have synonyms of the same name. 
                    DataColumn dc = new DataColumn("RowNum", typeof(System.UInt32));
                    dc.AutoIncrement = true;
                    dc.AutoIncrementSeed = 1;
                    dc.AutoIncrementStep = 1;
                    m_vSynonymsDataTable.Columns.Add(dc);

                    // With CaseSensitive set, string comparisons in this table distinguish case,
                    // so owner or synonym names that differ only in case are kept as separate
                    // values.
                    m_vSynonymsDataTable.CaseSensitive = true;
                }

                return m_vSynonymsDataTable; 
            }
        }

        public IVsDataExplorerConnection ExplorerConnection
        {
            get
            {
                // The lookup runs on every access, using the provider GUID and the current
                // connection string. A null result means no Data Explorer node holds this string;
                // Open and InitializeConnection use that to detect connections opened outside the
                // explorer.
                return OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(OracleProviderConstants.s_vProviderGuid, ConnectionString, false);
            }
        }

        public DataTable DBLinkDataTable
        {
            get
            {
                if (m_vDBLinkDataTable == null)
                {
                    m_vDBLinkDataTable = new DataTable();
                    // Built lazily like SynonymsDataTable, with four string columns and a
                    // current-culture locale; Dispose releases it if it was ever created.
                    m_vDBLinkDataTable.Locale = CultureInfo.CurrentCulture;

                    // Create the columns.
                    m_vDBLinkDataTable.Columns.Add("Name", typeof(System.String));
                    m_vDBLinkDataTable.Columns.Add("ReferencedOwner", typeof(System.String));
                    m_vDBLinkDataTable.Columns.Add("ReferencedName", typeof(System.String));
                    m_vDBLinkDataTable.Columns.Add("ReferencedDBLink", typeof(System.String));

                    //data table doesn't have any keys!
                }

                return m_vDBLinkDataTable;
            }
        }

        //--------------------------------------------------------------------
        // ConnectionString
        //--------------------------------------------------------------------
        public override string ConnectionString
        {
            get
            {
                // Example: the caller passed Pooling=true, so the setter stored POOLING=false with
                // m_vPoolingSerialized true, and here it is put back to true. Had the caller
                // omitted Pooling, it defaulted to true with m_vPoolingSerialized false, and the
                // key is removed. An explicit Pooling=false leaves m_vPooling false and the stored
                // string is returned unchanged.
                if (m_vPooling)
                {
                    // Pooling only serializes out when it is false and was not set to false in the original connection string
                    OracleProviderConnectionPropertiesAccessor providerConnectionPropertiesAccessor = new OracleProviderConnectionProperties(base.ConnectionString).ConnectionPropertiesAccessor;

                    if (m_vPoolingSerialized)
                    {
                        // Pooling was previously equal to true, so we need to reset it to true
                        providerConnectionPropertiesAccessor.ConnectionProperties.Pooling = true;
                    }
                    else
                    {
                        // Pooling is not necessary in the connection string by default so just remove it
                        providerConnectionPropertiesAccessor["POOLING"] = null;
                    }

                    return providerConnectionPropertiesAccessor.ToString();
                }
                else
                {            
                    return base.ConnectionString; 
                }
            }
            set
            {
                // Create the connection properties and serialize out the information we need to modify. We then drop the data that .NET doesn't recognize to the original string
                OracleProviderConnectionProperties providerConnectionProperties = new OracleProviderConnectionProperties(value);
                OracleProviderConnectionPropertiesAccessor providerConnectionPropertiesAccessor = providerConnectionProperties.ConnectionPropertiesAccessor;

                // Read pooling directly from the connection properties since it defaults to true
                m_vPooling = providerConnectionProperties.Pooling;

                // Only when pooling is on does the stored string differ from the caller's. When
                // pooling is already off, the value is kept as given.
                if (m_vPooling == true)
                {
                    // If pooling was previously set we serialize the boolean
                    m_vPoolingSerialized = providerConnectionPropertiesAccessor.IsPropertySerialized("POOLING");
                    // We set pooling to false so .NET doesn't attempt to pool our connections on the database
                    providerConnectionPropertiesAccessor["POOLING"] = false;

                    base.ConnectionString = providerConnectionPropertiesAccessor.ToString();
                }
                else
                {
                    base.ConnectionString = value;
                }
            }
        }

        public OracleProviderConnectionSupport() : base()
        {
            // The SiteChanged handler uses m_vDataObjectStoreEventHandler, which is created in
            // Initialize.
            base.SiteChanged += ProcessSiteChanged;

            m_vCollectionObjectsDictionary = new Dictionary<string, OracleProviderCollectionDataObject>();

            // Twenty-two fixed collection names. Only those that
            // GetFilterCategoryTypeFromCollectionTypeName maps to a category other than NOT_SET
            // take part in filter tracking. Dictionary.Add throws on a repeated name.
            m_vCollectionObjectsDictionary.Add("Tables",              new OracleProviderCollectionDataObject("Tables"));               
            m_vCollectionObjectsDictionary.Add("Views",               new OracleProviderCollectionDataObject("Views"));                
            m_vCollectionObjectsDictionary.Add("Procedures",          new OracleProviderCollectionDataObject("Procedures"));           
            m_vCollectionObjectsDictionary.Add("Functions",           new OracleProviderCollectionDataObject("Functions"));            
            m_vCollectionObjectsDictionary.Add("Packages",            new OracleProviderCollectionDataObject("Packages"));             
            m_vCollectionObjectsDictionary.Add("Synonyms",            new OracleProviderCollectionDataObject("Synonyms"));             
            m_vCollectionObjectsDictionary.Add("Sequences",           new OracleProviderCollectionDataObject("Sequences"));            
            m_vCollectionObjectsDictionary.Add("XMLDatabase",        new OracleProviderCollectionDataObject("XMLDatabase"));         
            m_vCollectionObjectsDictionary.Add("AQ",                 new OracleProviderCollectionDataObject("AQ"));                  
            m_vCollectionObjectsDictionary.Add("JavaClasses",        new OracleProviderCollectionDataObject("JavaClasses"));         
            m_vCollectionObjectsDictionary.Add("Assemblies",         new OracleProviderCollectionDataObject("Assemblies"));          
            m_vCollectionObjectsDictionary.Add("UserDefinedTypes",   new OracleProviderCollectionDataObject("UserDefinedTypes"));    
            m_vCollectionObjectsDictionary.Add("Users",              new OracleProviderCollectionDataObject("Users"));               
            m_vCollectionObjectsDictionary.Add("Schemas",            new OracleProviderCollectionDataObject("Schemas"));             
            m_vCollectionObjectsDictionary.Add("Roles",              new OracleProviderCollectionDataObject("Roles"));               
            m_vCollectionObjectsDictionary.Add("ADDMTasks",          new OracleProviderCollectionDataObject("ADDMTasks"));           
            m_vCollectionObjectsDictionary.Add("AWRSnapshots",       new OracleProviderCollectionDataObject("AWRSnapshots"));        
            m_vCollectionObjectsDictionary.Add("XMLSchemas",         new OracleProviderCollectionDataObject("XMLSchemas"));          
            m_vCollectionObjectsDictionary.Add("Queues",             new OracleProviderCollectionDataObject("Queues"));              
            m_vCollectionObjectsDictionary.Add("QueueTables",        new OracleProviderCollectionDataObject("QueueTables"));         
            m_vCollectionObjectsDictionary.Add("QueueSubscribers",   new OracleProviderCollectionDataObject("QueueSubscribers"));    
            m_vCollectionObjectsDictionary.Add("QueuePropagations",  new OracleProviderCollectionDataObject("QueuePropagations"));
        }

        //- serialization and deserialization of persistent data methods
        public void SerializePersistentData(bool refreshData)
        {
            try
            {
                // The buffer is rebuilt only when none exists yet or the caller asks for fresh
                // data. Otherwise the cached bytes are written out as they are.
                if (null == m_vSerializedBuffer || refreshData)
                {
                    MemoryStream memoryStream = new MemoryStream();
                    IFormatter formatter = new BinaryFormatter();
                    // Reading ConnectionPersistentData here may look up or create the dictionary
                    // entry. What gets formatted is the serializable representation, not the
                    // persistent data object itself.
                    OracleConnectionPersistentData.SerializeableRepresentation mpdsr = ConnectionPersistentData.ToSerializeableRepresentation();
                    formatter.Serialize(memoryStream, mpdsr);
                    m_vSerializedBuffer = memoryStream.ToArray();
                }
            }
            catch (SerializationException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, nameof(SerializePersistentData), "Failed to serialize connection persistent data.", 0, e);
            }

            // Without an attached hierarchy the buffer is only cached, and it is published on a
            // later call once a hierarchy is set.
            if (null != m_vDataViewHierarchy) m_vDataViewHierarchy.PersistentProperties[c_vConnectionPersistentDataPropertyName] = m_vSerializedBuffer;
        }

        public static OracleConnectionPersistentData DeserializePersistentDataFromBuffer(byte[] buffer)
        {
            MemoryStream memoryStream = new MemoryStream(buffer);
            IFormatter formatter = new BinaryFormatter();
            // The binder decides which types the formatter resolves while reading the buffer.
            // Exceptions other than SerializationException propagate to the caller, because this
            // static method has no handler.
            formatter.Binder = new OracleProviderBindChanger();
            OracleConnectionPersistentData.SerializeableRepresentation mpdsr = (OracleConnectionPersistentData.SerializeableRepresentation)formatter.Deserialize(memoryStream);
            OracleConnectionPersistentData connectionPersistentDataInstance = new OracleConnectionPersistentData();
            connectionPersistentDataInstance.FromSerializeableRepresentation(mpdsr);
            return connectionPersistentDataInstance;
        }

        public void DeserializePersistentData(byte[] buffer)
        {
            try
            {
                // The incoming buffer is cached before deserializing, so it is kept even when
                // deserialization fails, and a later SerializePersistentData(false) republishes
                // it.
                m_vSerializedBuffer = buffer;

                // Going through the property setter stores the result under the existing
                // dictionary key and recomputes every collection's Filtered flag.
                ConnectionPersistentData = OracleProviderConnectionSupport.DeserializePersistentDataFromBuffer(buffer);
            }
            catch (SerializationException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, nameof(DeserializePersistentData), "Failed to deserialize connection persistent data.", 0, e);
            }
        }

        private OracleUILConn GetOracleUILConnection()
        {
            // The UI connection is rebuilt whenever it is missing or not in the Opened state. A
            // closed base connection is first opened with prompting, and a failed or declined open
            // yields null.
            if (m_vUILConn == null || (m_vUILConn.State != OracleUILConnState.Opened))
            {
                if (State == DataConnectionState.Closed)
                {
                    bool opened = Open(true);

                    if (!opened)
                        return null;
                }

                InitializeConnection(false);
            }

            return m_vUILConn;
        }

        internal void InitializeConnection(bool openConnection)
        {
            // Created once and reused until InvalidateConnectionInfo(false) or Dispose drops it.
            // The OpenConnection event lets the UI layer ask this instance to open the base
            // connection.
            if (m_vUILConn == null)
            {
                OracleProviderUtilities.DisplayStatementTracing(ConnectionPersistentData.ConnectionDataProperties.ConnectionName);
                m_vUILConn = new OracleUILConn(OracleConnection, ConnectionPersistentData.ConnectionDataProperties.ConnectionName);
                m_vUILConn.OpenConnection += OpenConnectionFromUILConn;
            }

            try
            {
                // BeginUpdate and EndUpdate bracket every change below. The finally block runs
                // EndUpdate on the early return and on exceptions too.
                m_vUILConn.BeginUpdate();

                if (m_vUILConn.State == OracleUILConnState.Opening)
                {
                    return;
                }

                OracleProviderConnectionProperties connectionProps = new OracleProviderConnectionProperties(ConnectionString);

                // Identifier and password-persistence settings are re-read from the current
                // connection string on every call, so string changes reach the UI connection.
                m_vUILConn.Id = connectionProps.ConnectionPropertiesAccessor.Identifier;
                m_vUILConn.SavePw = connectionProps.PersistSecurityInfo;

                if (ExplorerConnection != null)
                {
                    String displayName = ExplorerConnection.DisplayName;

                    // The explorer's display name wins. When it differs, it is copied into the UI
                    // connection and into both the display name and connection name of the
                    // persistent data, so a renamed node carries through.
                    if (m_vUILConn.Name == null || !m_vUILConn.Name.Equals(displayName))
                    {
                        m_vUILConn.Name = displayName;
                        ConnectionPersistentData.ConnectionDataProperties.ConnectionDisplayName = displayName;
                        ConnectionPersistentData.ConnectionDataProperties.ConnectionName = displayName;
                    }
                }
                OracleProviderUtilities.DisplayStatementTracing(ConnectionPersistentData.ConnectionDataProperties.ConnectionName);

                if (m_vUILConn.OmoConn == null)
                {
                    m_vUILConn.CreateOmoConnection(OracleConnection);
                }

                if (m_vUILConn.State == OracleUILConnState.Closed)
                {
                    m_vUILConn.Open(false, false);
                }

                // Default schemas are chosen only when none are saved. A connection with any role
                // other than NA, or whose owner schema is SYS or SYSTEM, gets every user name in
                // sorted order; any other gets only its own schema. Example: owner "system"
                // matches the unquoted list case-insensitively, so all users are listed.
                if (ConnectionPersistentData.ConnectionDataProperties.Schemas == null || ConnectionPersistentData.ConnectionDataProperties.Schemas.Length == 0)
                {
                    bool exclusiveSchemaOnly = false;
                    string userName = m_vUILConn.OmoConn.OwnerSchemaName;
                    if (m_vUILConn.Role != OracleUILConnRole.NA)
                        exclusiveSchemaOnly = true;
                    else if (Array.BinarySearch(s_vSystemUnquotedUserNames, userName, StringComparer.InvariantCultureIgnoreCase) >= 0 ||
                             Array.BinarySearch(s_vSystemQuotedUserNames, userName, StringComparer.InvariantCulture) >= 0)
                        exclusiveSchemaOnly = true;

                    if (exclusiveSchemaOnly)
                    {
                        ArrayList list = new ArrayList(m_vUILConn.OmoConn.GetUserNames(true));
                        list.Sort();
                        ConnectionPersistentData.ConnectionDataProperties.Schemas = (string[])list.ToArray(typeof(string));
                    }
                    else
                        ConnectionPersistentData.ConnectionDataProperties.Schemas = new string[] { userName };

                }
                // The exclude list is cleared on each call, so the include list built next is the
                // only schema restriction the UI connection receives.
                m_vUILConn.ExcludeSchemaNames = s_cEmptyStringArray;

                string[] includeSchemaNames;
                // The saved schema names are converted by the helper, and its output becomes the
                // UI connection's include list.
                OracleUILHelper.ConvertSchemaNames(ConnectionPersistentData.ConnectionDataProperties.Schemas, out includeSchemaNames, true);
                m_vUILConn.IncludeSchemaNames = includeSchemaNames;

                m_vUILConn.IsDisplayPublicSynonym = ConnectionPersistentData.ConnectionDataProperties.DisplayPublicSynonyms;

                // The Entity Framework provider's schema filter is built from a map of connection
                // string to include list over every open explorer Oracle connection. Reading each
                // one's UILConnection may itself open or initialize that connection's UI layer.
                IVsDataExplorerConnection[] dec = OracleProviderUtilities.GetExplorerOracleConnections();
                Hashtable idx = new Hashtable();
                if (dec != null && dec.Length > 0)
                {
                    OracleProviderConnectionSupport ocs;
                    foreach (IVsDataExplorerConnection oneDec in dec)
                    {
                        if (oneDec.Connection.State == DataConnectionState.Open)
                        {
                            ocs = oneDec.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                            idx.Add(ocs.ConnectionString, ocs.UILConnection.IncludeSchemaNames);
                        }
                    }
                }
                // A connection with no explorer node is not in the list above, so its own include
                // list is added by hand under its connection string.
                if (m_vUILConn != null && ExplorerConnection == null)
                {   //connection may have been opened from External Tools / Active Database in the ODT pad UI..
                    //add to the schema filter.. may get duplicated for the next connection pct/ext format.. just put it in anyway
                    idx.Add(ConnectionString, m_vUILConn.IncludeSchemaNames);
                }
                Oracle.DataAccess.Client.EFOracleProviderServices.setSchemaFilter(idx);

            }
            finally
            {
                m_vUILConn.EndUpdate();
            }
        }

        internal OracleUILConnCtx GetOracleUILConnectionCtx(string schemaName)
        {
            OracleUILConn oracleUILConn = GetOracleUILConnection();

            // The base context is created on the first call and cached. A null or empty schema
            // returns it directly; any other schema gets a context derived from it.
            if (m_vUILConnectionCtx == null) { m_vUILConnectionCtx = new OracleUILConnCtx(oracleUILConn); }

            // Return a new context with the schema switched, which has its own open connection, in some cases.
            if (string.IsNullOrEmpty(schemaName))
                return m_vUILConnectionCtx;
            else
                return m_vUILConnectionCtx.CreateUILConnCtxForSchema(schemaName);
        }

        protected override IVsDataParameter CreateParameterCore()
        {
            return new OracleProviderParameter();;
        }

        protected override void DeriveParametersOn(DbCommand command)
        {
            if (!(command is OracleCommand))
                throw new ArgumentException("The passed command type is not of OracleCommand type.");

            OracleCommandBuilder.DeriveParameters(((OracleCommand)command));
        }

        protected override IVsDataReader ExecuteCore(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout)
        {
            OracleCommand oracleCommand = new OracleCommand(command, base.Connection as OracleConnection);
            // Text and SchemaDefinition run as plain text. StoredProcedure and TableDirect both
            // run as stored procedures. Any other value keeps the OracleCommand default.
            switch (commandType)
            {
                case DataCommandType.Text:
                case DataCommandType.SchemaDefinition:
                    oracleCommand.CommandType = CommandType.Text;
                    break;
                case DataCommandType.StoredProcedure:
                case DataCommandType.TableDirect:
                    oracleCommand.CommandType = CommandType.StoredProcedure;
                    break;
            }

            // Binding by name matches parameters to placeholders by name instead of by position,
            // so the order of the parameters array does not matter.
            oracleCommand.BindByName = true;
            oracleCommand.CommandTimeout = commandTimeout;

            if (parameters != null)
            {
                OracleProviderParameter oppa = null;

                foreach (IVsDataParameter parameter in parameters)
                {
                    // Parameters that are not OracleProviderParameter instances are skipped
                    // without error.
                    oppa = parameter as OracleProviderParameter;
                    if (oppa != null)
                    {
                        oracleCommand.Parameters.Add(oppa.GetOracleParameter());
                    }
                    oppa = null;
                }
            }
            // The reader is wrapped for the designer. Disposing it is left to the caller.
            return new AdoDotNetReader(oracleCommand.ExecuteReader());
        }

        public override bool Open(bool doPromptCheck)
        {
            bool result = false;

            // An already open connection returns true at once, without touching the debug
            // environment or the ODT flag.
            if (State == DataConnectionState.Open)
            {
                return true;
            }

            // The two branches differ only in error handling. The prompting path turns some Oracle
            // errors into a false result, while the non-prompting path logs and rethrows every
            // exception.
            if (doPromptCheck)
            {
                try
                {
                    // The debug environment set here is restored in the finally block on every
                    // path, including the false returns inside the catch.
                    OracleProviderUtilities.VSGPkg.VSGDebugHost.SetOraDebugEnv(null);

                    result = base.Open(doPromptCheck);

                    //Indicates that a connection has been established from ODT.
                    if (result)
                    {
                        OracleConnection.SetOdtConnection(true);
                    }

                    // Dropping the UI connection and its context here makes the next UILConnection
                    // access rebuild them, which reloads the schema list for this explorer-less
                    // connection.
                    if ((m_vUILConn != null) && (ExplorerConnection == null))
                    {
                        // this is case where we need to refresh the schema list when a new schema (with a global connection already existing) is added by an extension development project
                        InvalidateConnectionInfo(false);
                    }

                }
                catch (OracleException e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionSupport.Open", "Exception opening the connection.", 0, e);
                    // If the connection request was cancelled via the dialog, just return false.
                    if (e.Number == 1005) { return false; }

                    // Error number 1017 returns false, except when the user id is "/" (compared
                    // case-insensitively), in which case the exception is rethrown.
                    if (e.Number == 1017)
                    {
                        if (String.Compare(((new OracleProviderConnectionProperties(ConnectionString)).UserID), "/", StringComparison.InvariantCultureIgnoreCase) == 0)
                            throw;
                        else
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

                    result = base.Open(doPromptCheck);

                    //Indicates that a connection has been established from ODT.
                    if (result)
                    {
                        OracleConnection.SetOdtConnection(true);
                    }

                    if ((m_vUILConn != null) && (ExplorerConnection == null))
                    {
                        // this is case where we need to refresh the schema list when a new schema (with a global connection already existing) is added by an extension development project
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
                    OracleProviderUtilities.VSGPkg.VSGDebugHost.RestoreOraDebugEnv();
                }
            }

            return result;
        }

        public override void Close()
        {
            try
            {
                base.Close();
            }
            finally
            {
                // The finally block tears down the UI-layer state even if base.Close throws.
                // Passing true closes the UI objects but keeps them, so GetOracleUILConnection
                // reinitializes the same instances later.
                InvalidateConnectionInfo(true);
            }
        }

        internal void InvalidateConnectionInfo(bool skipInnerObjects)
        {
            if (m_vUILConn != null)
                OracleProviderUtilities.DisplayStatementTracing(m_vUILConn.Name);
            // Clearing the cache forces the next ConnectionPersistentData read to look up the
            // entry again and recompute the Filtered flags.
            m_vConnectionPersistentData = null;

            // With skipInnerObjects true, the context and UI connection are closed but kept, along
            // with the OpenConnection subscription. With false, they are unsubscribed, closed and
            // dropped, so a new UI connection is built on next use.
            if (m_vUILConnectionCtx != null)
            {
                m_vUILConnectionCtx.Close(false, true);
                if (!skipInnerObjects)
                    m_vUILConnectionCtx = null;
            }

            if (m_vUILConn != null)
            {
                if (!skipInnerObjects)
                    m_vUILConn.OpenConnection -= OpenConnectionFromUILConn;

                m_vUILConn.Close(true, skipInnerObjects);
                if (!skipInnerObjects)
                    m_vUILConn = null;
            }
        }

        private void OpenConnectionFromUILConn(object sender, EventArgs ea)
        {
            // The base connection is opened with prompting, and the raising UI connection is
            // adopted as this instance's own. Passing false avoids a second open. A sender of
            // another type leaves m_vUILConn null, so InitializeConnection builds a new one.
            Open(true); // prompt check
            m_vUILConn = sender as OracleUILConn;
            InitializeConnection(false); // dont want to open the connection again
        }

        protected override void Dispose(bool disposing)
        {
            // Tears down the same UI-layer objects as InvalidateConnectionInfo(false), then
            // releases the lazily built tables and the hierarchy events handler before the base
            // dispose.
            m_vConnectionPersistentData = null;

            if (m_vUILConnectionCtx != null)
            {
                m_vUILConnectionCtx.Close(false, true);
                m_vUILConnectionCtx= null;
            }

            if (m_vUILConn != null)
            {
                m_vUILConn.OpenConnection -= OpenConnectionFromUILConn;
                m_vUILConn.Close(true, false);
                m_vUILConn = null;
            }

            if (m_vDBLinkDataTable != null)
                m_vDBLinkDataTable.Dispose();

            if (m_vSynonymsDataTable != null)
                m_vSynonymsDataTable.Dispose();

            if (m_vHierarchyEventsHandler != null)
                m_vHierarchyEventsHandler.Dispose();

            base.Dispose(disposing);
        }

        public override int ConnectionTimeout
        {
            // The getter reads the live connection. The setter rewrites the connection string, so
            // the value returns through the ConnectionString setter and its pooling handling.
            get { return m_vConnection.ConnectionTimeout; }
            set 
            { // connection timeout is NOT in the connection string of the connection, so we need to handle it explicitly inside 
                // ConnectionString here is the getter's output with the caller's pooling form
                // restored. Assigning it back makes the setter disable pooling again.
                OracleProviderConnectionProperties props = new OracleProviderConnectionProperties(ConnectionString);
                props.ConnectionTimeout = value;
                ConnectionString = props.ToString();
            }
        }

        public override void Initialize(object providerObj)
        {
            base.Initialize(providerObj);

            // The base initialization creates the provider connection, and it is kept here typed
            // as OracleConnection for every later use in this class.
            m_vConnection = base.Connection as OracleConnection;

            // The store events handler is created only once, even if Initialize runs again, and it
            // is wired up later when the site changes.
            if (m_vDataObjectStoreEventHandler == null)
                m_vDataObjectStoreEventHandler = new OracleProviderDataObjectStoreEventHandler();

            // State changes of the live connection are translated and re-raised as designer
            // state-change events by ProcessStateChange.
            m_vConnection.StateChange += ProcessStateChange;
        }

        public void GetPersistentDataFromExplorerConnection(IVsDataExplorerConnection dec)
        {
            IVsDataViewHierarchy viewHierarchy = OracleProviderViewSupport.GlobalViewHierarchy;

            // Assigning DataViewHierarchy loads or seeds the persistent data and hooks node
            // events. Nothing happens when no global view hierarchy exists.
            if (viewHierarchy != null)
                DataViewHierarchy = viewHierarchy.GetOtherViewHierarchy(dec);
        }

        //- AdoDotNetConnectionSupport override
        protected override object CreateService(IServiceContainer container, Type serviceType)
        {
            object result;

            // Each DDEX service interface listed gets a new provider object per request, and the
            // ones that need the host are given Site. Any other type is left to the base class.
            if (serviceType == typeof(IVsDataObjectSupport))
                result = new OracleProviderObjectSupport();
            else if (serviceType == typeof(IVsDataObjectIdentifierResolver))
                result = new OracleProviderObjectIdentifierResolver();
            else if (serviceType == typeof(IVsDataObjectIdentifierConverter))
                result = new OracleProviderObjectIdentifierConverter(Site);
            else if (serviceType == typeof(IVsDataObjectMemberComparer))
                result = new Microsoft.VisualStudio.Data.Framework.DataObjectMemberComparer(Site);
            else if (serviceType == typeof(IVsDataSourceVersionComparer))
                result = new OracleProviderSourceVersionComparer(Site);
            else if (serviceType == typeof(IVsDataSourceInformation))
                result = new OracleProviderSourceInformation(Site);
            else if (serviceType == typeof(IVsDataMappedObjectConverter))
                result = new OracleProviderMappedObjectConverter();
            else if (serviceType == typeof(IVsDataObjectSelector))
                result = new OracleProviderObjectSelector(Site);
            else if (serviceType == typeof(IDSRefBuilder))
                result = new OracleProviderDSRefBuilder(Site);
            else
                result = base.CreateService(container, serviceType);
            return result;
        }

        //- private implementation methods
        private void ProcessStateChange(object sender, StateChangeEventArgs e)
        {
            // Broken counts as open, and every other state counts as closed. Example: Open to
            // Broken maps to Open to Open, so the ODT flag is not set again, but a state-changed
            // event is still raised with equal states.
            DataConnectionState oldState = e.OriginalState switch
            {
                System.Data.ConnectionState.Open => DataConnectionState.Open,
                System.Data.ConnectionState.Broken => DataConnectionState.Open,
                _ => DataConnectionState.Closed,
            };
            DataConnectionState currentState = e.CurrentState switch
            {
                System.Data.ConnectionState.Open => DataConnectionState.Open,
                System.Data.ConnectionState.Broken => DataConnectionState.Open,
                _ => DataConnectionState.Closed,
            };

            // The ODT flag is set only on a transition into the open state.
            if (currentState == DataConnectionState.Open && oldState != DataConnectionState.Open)
            {
                //Indicates that a connection has been established from ODT.
                OracleConnection.SetOdtConnection(true);
            }

            OnStateChanged(new DataConnectionStateChangedEventArgs(oldState, currentState));
        }

        /// <summary>
        /// Empty virtual hooks for derived classes, subscribed and unsubscribed by the
        /// DataViewHierarchy setter.
        /// </summary>
        protected virtual void ProcessNodeChanged(object sender, DataExplorerNodeEventArgs e)
        {
        }

        protected virtual void ProcessNodeInserted(object sender, DataExplorerNodeEventArgs e)
        {
        }

        protected virtual void ProcessNodeExpandedOrRefreshed(object sender, DataExplorerNodeEventArgs e)
        {
        }

        protected virtual void ProcessNodeRemoving(object sender, DataExplorerNodeEventArgs e)
        {
        }

        private void ProcessSiteChanged(object sender, EventArgs e)
        {
            // Each site change re-initializes the store events handler with this instance.
            m_vDataObjectStoreEventHandler.Initialize(this);
        }
    }
}
