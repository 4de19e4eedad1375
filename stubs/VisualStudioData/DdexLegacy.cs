// Stand-in for the first Visual Studio data designer API (Microsoft.VisualStudio.Data and
// Microsoft.VisualStudio.Data.AdoDotNet, DDEX 1.0): the classes the first data provider of the
// tools assembly (015 src/DDEX) derives from and calls. Called and overridden members only; the
// shell's data view (Server Explorer) is not here: a hierarchy accessor holds its nodes itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Data
{
    public enum OleCommandTextType { None = 0, Name = 1, Status = 2 }
    public enum OleCommandExecutionOption { DoDefault = 0, PromptUser = 1, DontPromptUser = 2, ShowHelp = 3 }

    /// <summary>A command of a command set, as the shell hands it to a command handler.</summary>
    public class OleCommand
    {
        public OleCommand(Guid groupGuid, int commandId) { GroupGuid = groupGuid; CommandId = commandId; }
        public OleCommand(Guid groupGuid, uint commandId) : this(groupGuid, unchecked((int)commandId)) { }
        public Guid GroupGuid { get; private set; }
        public int CommandId { get; private set; }
        public override bool Equals(object obj)
        {
            OleCommand other = obj as OleCommand;
            return other != null && other.GroupGuid == GroupGuid && other.CommandId == CommandId;
        }
        public override int GetHashCode() { return GroupGuid.GetHashCode() ^ CommandId; }
    }

    /// <summary>The state of a command (OLECMDF flags) as a command handler reports it.</summary>
    public class OleCommandStatus
    {
        public OleCommandStatus() { }
        public OleCommandStatus(bool supported) { Supported = supported; }
        public bool Supported { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get { return !Hidden; } set { Hidden = !value; } }
        public bool Hidden { get; set; }
        public bool Checked { get { return On; } set { On = value; } }
        public bool On { get; set; }
        public bool Execed { get; set; }
        public string Text { get; set; }
    }

    public class DataConnectionPropertyChangedEventArgs : EventArgs
    {
        public DataConnectionPropertyChangedEventArgs(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; private set; }
    }
    public delegate void DataConnectionPropertyChangedEventHandler(object sender, DataConnectionPropertyChangedEventArgs e);

    /// <summary>The keyword a connection property stands for in the connection string.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NameAttribute : Attribute
    {
        public NameAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class BasicPropertyAttribute : Attribute
    {
        public BasicPropertyAttribute(bool isBasic) { IsBasic = isBasic; }
        public bool IsBasic { get; private set; }
    }

    public abstract class DataConnectionSupport : IDisposable
    {
        public virtual string ConnectionString { get; set; }
        public virtual bool Open(bool doPromptCheck) { return true; }
        public virtual void Close() { }
        public virtual DataParameter CreateParameter() { return null; }
        public virtual DataParameter[] DeriveParameters(string commandText, int commandType, int commandTimeout) { return new DataParameter[0]; }
        public virtual object ProviderObject { get { return null; } }
        public object GetService(Type serviceType) { return GetServiceImpl(serviceType); }
        protected virtual object GetServiceImpl(Type serviceType) { return null; }
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
    }

    /// <summary>An open connection of the data view: its support object and display text.</summary>
    public class DataConnection : IServiceProvider
    {
        public DataConnection(DataConnectionSupport support) { ConnectionSupport = support; }
        public DataConnectionSupport ConnectionSupport { get; private set; }
        /// <summary>
        /// This stub gives the whole connection string, secrets included. In Visual Studio the
        /// display form leaves out sensitive values such as a password.
        /// </summary>
        public string DisplayConnectionString { get { return ConnectionSupport.ConnectionString; } }
        public DataConnectionState State { get; private set; }
        public DataSourceInformation SourceInformation { get; set; }
        public Guid Provider { get; set; }
        public void EnsureConnected() { if (State != DataConnectionState.Open) { ConnectionSupport.Open(false); State = DataConnectionState.Open; } }
        public void Close() { ConnectionSupport.Close(); State = DataConnectionState.Closed; }
        public object GetService(Type serviceType) { return ConnectionSupport.GetService(serviceType); }
        public string EncryptedConnectionString { get { return DataProtection.EncryptString(ConnectionSupport.ConnectionString); } }
        public void Open() { EnsureConnected(); }
        /// <summary>
        /// No lock is taken here: the provider object comes straight back, and UnlockProviderObject
        /// does nothing. In Visual Studio the object stays locked to the caller until it is
        /// unlocked.
        /// </summary>
        public object GetLockedProviderObject() { return ConnectionSupport.ProviderObject; }
        public void UnlockProviderObject() { }
    }

    /// <summary>Encrypts connection strings the way the shell stores them (user-scoped DPAPI).</summary>
    public static class DataProtection
    {
        public static string EncryptString(string s)
        {
            return s == null ? null : Convert.ToBase64String(System.Security.Cryptography.ProtectedData.Protect(System.Text.Encoding.UTF8.GetBytes(s), null, System.Security.Cryptography.DataProtectionScope.CurrentUser));
        }
        public static string DecryptString(string s)
        {
            return s == null ? null : System.Text.Encoding.UTF8.GetString(System.Security.Cryptography.ProtectedData.Unprotect(Convert.FromBase64String(s), null, System.Security.Cryptography.DataProtectionScope.CurrentUser));
        }
    }

    public delegate bool DataConnectionDialogFilterCallback(Guid source, Guid provider);

    /// <summary>The shell's Add Connection dialog.</summary>
    public abstract class DataConnectionDialog : IDisposable
    {
        public string Title { get; set; }
        public Guid SelectedSource { get; set; }
        public Guid SelectedProvider { get; set; }
        public string EncryptedConnectionString { get; set; }
        public abstract void AddSources();
        public abstract void AddSources(DataConnectionDialogFilterCallback filterCallback);
        public abstract DataConnection ShowDialog(bool connect);
        public void Dispose() { }
    }

    /// <summary>An object of the first data designer API that is sited on a data connection.</summary>
    public abstract class DataConnectionSiteable
    {
        private DataConnection m_site;
        public virtual DataConnection Site { get { return m_site; } set { m_site = value; } }
        public DataConnection Connection { get { return Site; } }
    }

    public abstract class DataSourceInformation : DataConnectionSiteable
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        protected void AddProperty(string propertyName) { m_values[propertyName] = null; }
        protected void AddProperty(string propertyName, object value) { m_values[propertyName] = value; }
        public object this[string propertyName] { get { object v; return m_values.TryGetValue(propertyName, out v) && v != null ? v : RetrieveValue(propertyName); } }
        protected virtual object RetrieveValue(string propertyName) { return null; }
    }

    /// <summary>The nodes of one connection's tree in the data view, by item id: a view on the
    /// tree's hierarchy (DataViewHierarchy), whose nodes it shares with every accessor of the same
    /// hierarchy.</summary>
    public class DataViewHierarchyAccessor
    {
        private readonly DataViewHierarchy m_tree;
        /// <summary>
        /// A hierarchy that is not a DataViewHierarchy gets a new, empty node store of its own, so
        /// the nodes read here are not that hierarchy's. In Visual Studio the accessor reads the
        /// hierarchy it is given.
        /// </summary>
        public DataViewHierarchyAccessor(IVsUIHierarchy hierarchy) { m_tree = hierarchy as DataViewHierarchy ?? new DataViewHierarchy(); Hierarchy = hierarchy ?? m_tree; }
        public IVsUIHierarchy Hierarchy { get; private set; }
        public DataConnection Connection { get { return m_tree.Connection; } set { m_tree.Connection = value; } }
        public IServiceProvider ServiceProvider { get { return m_tree.ServiceProvider; } set { m_tree.ServiceProvider = value; } }
        public IDictionary<int, DataViewNode> Nodes { get { return m_tree.Nodes; } }
        public class DataViewNode
        {
            public int ParentId = -1;
            public string Path;
            public string ObjectType;
            public object[] Identifier;
            public IDictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // The command handler the provider's view support binds to the node's type.
            public DataViewCommandHandler CommandHandler;
        }
        private DataViewNode Node(int itemId) { DataViewNode n; return Nodes.TryGetValue(itemId, out n) ? n : null; }
        public string GetObjectType(int itemId) { DataViewNode n = Node(itemId); return n == null ? null : n.ObjectType; }
        public object[] GetObjectIdentifier(int itemId) { DataViewNode n = Node(itemId); return n == null ? null : n.Identifier; }
        public object GetObjectProperty(int itemId, string propertyName)
        {
            DataViewNode n = Node(itemId); object v = null;
            return n != null && n.Properties.TryGetValue(propertyName, out v) ? v : null;
        }
        public object GetProperty(int itemId, int propertyId)
        {
            object value;
            return Hierarchy.GetProperty((uint)itemId, propertyId, out value) == 0 ? value : null;
        }
        public int GetItemIdFromNodePath(string nodePath)
        {
            foreach (KeyValuePair<int, DataViewNode> n in Nodes) if (n.Value.Path == nodePath) return n.Key;
            return -1;
        }
        public void DropObjectNode(int itemId) { Nodes.Remove(itemId); }
        public int CreateObjectNode() { return m_tree.CreateNode(); }
        public void SetNodePath(int itemId, string nodePath) { DataViewNode n = Node(itemId); if (n != null) n.Path = nodePath; }
        public string GetNodeName(int itemId) { object name = GetObjectProperty(itemId, "Name"); return name as string; }
        public int[] SelectedItems { get { return m_tree.SelectedItems; } set { m_tree.SelectedItems = value; } }
        /// <summary>
        /// Selection here is only what a caller last stored in SelectedItems, which starts empty.
        /// Unlike Visual Studio, this stub never reads the nodes currently selected in Server
        /// Explorer.
        /// </summary>
        public int[] GetSelectedItems() { return SelectedItems; }
        // The handler of nodes that have none of their own.
        public DataViewCommandHandler CommandHandler { get { return m_tree.CommandHandler; } set { m_tree.CommandHandler = value; } }
        public object ExecuteCommand(int itemId, OleCommand command)
        {
            DataViewCommandHandler handler = m_tree.HandlerOf(itemId);
            return handler == null ? null : handler.ExecuteCommand(itemId, command, OleCommandExecutionOption.DoDefault, null);
        }
        public string SelectedDataView { get { return m_tree.SelectedDataView; } set { m_tree.SelectedDataView = value; } }
    }

    public abstract class DataViewCommandHandler
    {
        public IServiceProvider Site { get; set; }
        public DataViewHierarchyAccessor DataViewHierarchyAccessor { get; set; }
        public virtual OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status) { return status; }
        public virtual object ExecuteCommand(int itemId, OleCommand command, OleCommandExecutionOption executionOption, object arguments) { return null; }
        public virtual object[] ExecuteCommand(int[] itemIds, OleCommand command, OleCommandExecutionOption executionOption, object arguments)
        {
            object[] results = new object[itemIds.Length];
            for (int i = 0; i < itemIds.Length; i++) results[i] = ExecuteCommand(itemIds[i], command, executionOption, arguments);
            return results;
        }
    }

    public abstract class DataConnectionProperties
    {
        public event DataConnectionPropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(DataConnectionPropertyChangedEventArgs e) { if (PropertyChanged != null) PropertyChanged(this, e); }
        public virtual object this[string propertyName] { get { return null; } set { } }
        public virtual void Add(string propertyName) { }
        public virtual bool Contains(string propertyName) { return false; }
        public virtual void Remove(string propertyName) { }
        public virtual void Reset() { }
        public virtual void Reset(string propertyName) { }
        public virtual void Parse(string s) { }
        public virtual bool IsSensitive(string propertyName) { return false; }
        public virtual bool IsComplete { get { return true; } }
        public virtual bool IsExtensible { get { return false; } }
        public virtual string[] GetBasicProperties() { return new string[0]; }
        public virtual bool EquivalentTo(DataConnectionProperties connectionProperties) { return ToFullString() == connectionProperties.ToFullString(); }
        public virtual string ToDisplayString() { return ToFullString(); }
        public virtual string ToFullString() { return string.Empty; }
        public virtual void Test() { }
        public virtual IEnumerator GetEnumerator() { yield break; }
        protected virtual string GetValueAsString(string propertyName) { object v = this[propertyName]; return v == null ? null : v.ToString(); }
        protected virtual StringCollection OrderedProperties { get { return new StringCollection(); } }
        protected virtual bool ShouldPersistProperty(string propertyName) { return true; }
    }

    public class DataConnectionUIControl : UserControl
    {
        public DataConnectionProperties ConnectionProperties { get; set; }
        public virtual void Initialize(DataConnectionProperties connectionProperties) { ConnectionProperties = connectionProperties; }
        public virtual void LoadProperties() { }
    }

    public class DataConnectionPromptDialog : Form
    {
        public DataConnectionSupport ConnectionSupport { get; set; }
    }

    /// <summary>The data view XML of a provider, read from a manifest resource.</summary>
    public abstract class DataViewSupport : DataConnectionSiteable
    {
        private readonly string m_resourceName;
        private readonly System.Reflection.Assembly m_assembly;
        protected DataViewSupport(string resourceName, System.Reflection.Assembly assembly) { m_resourceName = resourceName; m_assembly = assembly; }
        public virtual Stream GetDataViews() { return m_assembly.GetManifestResourceStream(m_resourceName); }
    }

    /// <summary>The data object XML of a provider, read from a manifest resource.</summary>
    public abstract class DataObjectSupport : DataConnectionSiteable
    {
        private readonly string m_resourceName;
        private readonly System.Reflection.Assembly m_assembly;
        protected DataObjectSupport(string resourceName, System.Reflection.Assembly assembly) { m_resourceName = resourceName; m_assembly = assembly; }
        public virtual Stream GetDataObjectTypes() { return m_assembly.GetManifestResourceStream(m_resourceName); }
    }

    public abstract class DataSourceSpecializer : DataConnectionSiteable
    {
        public abstract Guid DeriveDataSource(string connectionString);
    }

    public abstract class DataSourceVersionComparer : DataConnectionSiteable
    {
        public abstract int Compare(string versionA, string versionB);
    }

    public abstract class DataObjectIdentifierConverter : DataConnectionSiteable
    {
        protected DataObjectIdentifierConverter() { }
        protected DataObjectIdentifierConverter(string[] reservedWords, char quoteCharacter, char separatorCharacter) { ReservedWords = reservedWords; QuoteCharacter = quoteCharacter; SeparatorCharacter = separatorCharacter; }
        protected string[] ReservedWords { get; private set; }
        protected char QuoteCharacter { get; private set; }
        protected char SeparatorCharacter { get; private set; }
        public virtual object[] ConvertToArray(string typeName, string identifier) { return identifier.Split('.'); }
        public virtual string ConvertToString(string typeName, object[] identifier, DataObjectIdentifierFormat format) { return string.Join(".", Array.ConvertAll(identifier, o => (string)o)); }
        protected virtual string BuildString(string typeName, string[] identifierParts, bool forDisplay) { return string.Join(".", identifierParts); }
        protected virtual string FormatPart(string typeName, object identifierPart, bool withQuotes) { return identifierPart as string; }
        protected virtual object UnformatPart(string typeName, string identifierPart) { return identifierPart; }
    }

    public abstract class DataObjectIdentifierResolver : DataConnectionSiteable
    {
        protected virtual object[] QuickExpandIdentifier(string typeName, object[] partialIdentifier) { return partialIdentifier; }
        protected virtual object[] QuickContractIdentifier(string typeName, object[] fullIdentifier) { return fullIdentifier; }
    }

    public abstract class DataObjectEnumerator : DataConnectionSiteable
    {
        public abstract DataReader EnumerateObjects(string typeName, object[] items, object[] restrictions, string sort, object[] parameters);
    }

    public abstract class DataObjectConceptMapper : DataConnectionSiteable
    {
        public abstract object MapValuesToConcept(string typeName, string conceptName, object[] values);
    }

    public abstract class DataObjectRestrictionMapper : DataConnectionSiteable
    {
        public virtual object MapValuesToRestriction(string conceptName, int index, object[] values) { return values[index]; }
        public virtual void AppendToDSRef(object dsRef, string typeName, object[] identifier, object[] parameters) { }
    }

    public abstract class DataObjectItemComparer : DataConnectionSiteable
    {
        public virtual int Compare(string typeName, object[] identifier, int identifierPart, object value) { return Comparer.Default.Compare(identifier[identifierPart], value); }
        public virtual int Compare(string typeName, string propertyName, object value1, object value2) { return Comparer.Default.Compare(value1, value2); }
    }

    public interface IDataConnectionUIControl { }
    public interface IDataConnectionProperties { }

    public abstract class DataReader : IDisposable
    {
        public abstract bool Read();
        public abstract object GetItem(int index);
        public abstract void Close();
        public void Dispose() { Close(); }
    }

    public abstract class DataParameter
    {
        private object m_value;
        public object Value { get { return m_value; } set { m_value = value; SetValueImpl(value); } }
        protected virtual int DefaultSize { get { return 0; } }
        protected virtual byte DefaultPrecision { get { return 0; } }
        protected virtual byte DefaultScale { get { return 0; } }
        public virtual void Parse(string valueStr) { SetValueImpl(valueStr); }
        protected virtual bool IsValidType(string type) { return true; }
        protected virtual string GetTypeFrom(object objValue) { return objValue == null ? null : objValue.GetType().Name; }
        protected virtual string GetTypeImpl() { return null; }
        protected virtual void SetTypeImpl(string newType) { }
        protected virtual void SetValueImpl(object newValue) { }
    }

    public class DataExplorerNodeEventArgs : EventArgs
    {
        public DataExplorerNodeEventArgs(int itemId) { ItemId = itemId; }
        public int ItemId { get; private set; }
    }

    /// <summary>A connection node of the data view (Server Explorer).</summary>
    public class DataExplorerConnection
    {
        public DataExplorerConnection(DataConnection connection, IVsUIHierarchy hierarchy) { Connection = connection; Hierarchy = hierarchy; }
        public DataConnection Connection { get; private set; }
        public IVsUIHierarchy Hierarchy { get; private set; }
        public string DisplayName { get; set; }
        public string ConnectionString { get; set; }
        public Guid Provider { get; set; }
        public string EncryptedConnectionString { get { return DataProtection.EncryptString(ConnectionString); } }
    }

    public partial class DataExplorerConnectionManager : IEnumerable<DataExplorerConnection>
    {
        public IEnumerator<DataExplorerConnection> GetEnumerator() { return Connections.Values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public int Count { get { return Connections.Count; } }
        public IDictionary<string, DataExplorerConnection> Connections { get; } = new Dictionary<string, DataExplorerConnection>();
        public DataExplorerConnection FindConnection(Guid provider, string connectionString, bool encryptedString)
        {
            if (encryptedString) connectionString = DataProtection.DecryptString(connectionString);
            // The string it was added with, or the one its open connection has now.
            foreach (DataExplorerConnection c in Connections.Values)
                if (c.Provider == provider && (c.ConnectionString == connectionString || (c.Connection != null && c.Connection.ConnectionSupport.ConnectionString == connectionString))) return c;
            return null;
        }
        public DataExplorerConnection AddConnection(string displayName, Guid provider, string connectionString, bool encryptedString)
        {
            // encryptedString is ignored, so an encrypted string is kept as it was passed, and the
            // entry has neither a DataConnection nor a hierarchy. Unlike Visual Studio, no node
            // appears in Server Explorer. An earlier entry with the same display name is replaced.
            DataExplorerConnection c = new DataExplorerConnection(null, null) { DisplayName = displayName, Provider = provider, ConnectionString = connectionString };
            Connections[displayName] = c;
            return c;
        }
        public void RemoveConnection(DataExplorerConnection connection) { Connections.Remove(connection.DisplayName); }
        public DataExplorerConnection FindConnection(string displayName) { DataExplorerConnection c; return Connections.TryGetValue(displayName, out c) ? c : null; }
        /// <summary>
        /// This does nothing, whereas Visual Studio selects the connection's node in Server
        /// Explorer.
        /// </summary>
        public void SelectConnection(DataExplorerConnection connection) { }
    }

    public enum DataObjectIdentifierFormat { None = 0, ForDisplay = 1, WithQuotes = 2 }
    [Flags]
    public enum DataParameterDirection { Unknown = 0, In = 1, Out = 2, InOut = 3, ReturnValue = 4 }

    public abstract class DataViewBrowseObjectProvider
    {
        public DataViewHierarchyAccessor DataViewHierarchyAccessor { get; set; }
        public abstract object GetBrowseObject(int itemId, object autoBrowseObj);
    }

    public abstract class DSRefBuilder : DataConnectionSiteable
    {
        public virtual void AppendToDSRef(object dsRef, string typeName, object[] identifier, object[] parameters) { }
    }

    public abstract partial class DataConnectionManager
    {
        public abstract DataConnection GetDataConnection(Guid provider, string connectionString, bool encryptedString);
    }
    /// <summary>The shell's data connections: those of the connections Server Explorer holds.</summary>
    public class ExplorerDataConnectionManager : DataConnectionManager
    {
        private readonly DataExplorerConnectionManager m_explorer;
        public ExplorerDataConnectionManager(DataExplorerConnectionManager explorer) { m_explorer = explorer; }
        public override DataConnection GetDataConnection(Guid provider, string connectionString, bool encryptedString)
        {
            DataExplorerConnection c = m_explorer.FindConnection(provider, connectionString, encryptedString);
            // Entries made by AddConnection carry no DataConnection, so for them this gives null
            // even when they are found, and it also gives null when nothing matches. Visual
            // Studio's connection manager hands back a data connection, creating one where none
            // exists.
            return c == null ? null : c.Connection;
        }
    }
    public class DataProviderManager { }
    public abstract class DataConnectionDialogFactory
    {
        public abstract DataConnectionDialog CreateConnectionDialog();
    }
    public class DataViewManager { }

    public static class GuidList { }
}

namespace Microsoft.VisualStudio.Data.AdoDotNet
{
    public class AdoDotNetConnectionSupport : DataConnectionSupport
    {
        private DbConnection m_connection;
        public AdoDotNetConnectionSupport() { }
        public AdoDotNetConnectionSupport(string providerInvariantName) { ProviderInvariantName = providerInvariantName; }
        public string ProviderInvariantName { get; private set; }
        public DbConnection Connection { get { return m_connection; } }
        public DataConnection Site { get; set; }
        public DataConnectionState State { get { return m_connection == null ? DataConnectionState.Closed : (m_connection.State == System.Data.ConnectionState.Open ? DataConnectionState.Open : DataConnectionState.Closed); } }
        public override string ConnectionString
        {
            get { return m_connection == null ? null : m_connection.ConnectionString; }
            set { m_connection.ConnectionString = value; }
        }
        public override object ProviderObject { get { return m_connection; } }
        public virtual void Initialize(object providerObj) { m_connection = providerObj as DbConnection; }
        /// <summary>
        /// doPromptCheck is ignored and true is always returned, so a failure to connect surfaces
        /// only as the provider's exception. In Visual Studio a prompt check can instead yield
        /// false when connection information is missing.
        /// </summary>
        public override bool Open(bool doPromptCheck) { m_connection.Open(); return true; }
        public override void Close() { if (m_connection != null) m_connection.Close(); }
    }

    public abstract class AdoDotNetProviderObjectFactory
    {
        public virtual object CreateObject(Type objType) { return null; }
    }

    public class AdoDotNetParameter : DataParameter
    {
        public AdoDotNetParameter(string providerInvariantName) { ProviderInvariantName = providerInvariantName; }
        public AdoDotNetParameter(string providerInvariantName, DbParameter parameter) : this(providerInvariantName) { Parameter = parameter; }
        public AdoDotNetParameter(string providerInvariantName, DbParameter parameter, bool isDerived) : this(providerInvariantName, parameter) { IsDerived = isDerived; }
        public bool IsDerived { get; private set; }
        public string ProviderInvariantName { get; private set; }
        public DbParameter Parameter { get; private set; }
    }

    /// <summary>Reads a DataTable through the first data designer reader.</summary>
    public class AdoDotNetDataTableReader : DataReader
    {
        private readonly System.Data.DataTable m_table;
        private int m_row = -1;
        public AdoDotNetDataTableReader(System.Data.DataTable table) { m_table = table; }
        public override bool Read() { return ++m_row < m_table.Rows.Count; }
        public override object GetItem(int index) { return m_table.Rows[m_row][index]; }
        public override void Close() { }
    }

    /// <summary>Reads a provider data reader through the first data designer reader.</summary>
    public class AdoDotNetDataReader : DataReader
    {
        private readonly System.Data.IDataReader m_reader;
        public AdoDotNetDataReader(System.Data.IDataReader reader) { m_reader = reader; }
        public override bool Read() { return m_reader.Read(); }
        public override object GetItem(int index) { return m_reader.GetValue(index); }
        public override void Close() { m_reader.Close(); }
    }

    public class AdoDotNetDataSourceInformation : DataSourceInformation
    {
        public AdoDotNetDataSourceInformation(DataConnection connection) { Site = connection; }
        public AdoDotNetDataSourceInformation(DataConnection connection, ICollection propertyNames) : this(connection) { foreach (object name in propertyNames) AddProperty((string)name); }
        public AdoDotNetDataSourceInformation(DataConnection connection, IDictionary properties) : this(connection) { foreach (DictionaryEntry e in properties) AddProperty((string)e.Key, e.Value); }
    }

    public class AdoDotNetObjectItemComparer : DataObjectItemComparer
    {
        public AdoDotNetObjectItemComparer(DataConnection connection) { Site = connection; }
    }
}

namespace Microsoft.VisualStudio.Data.Interop
{
    using Microsoft.VisualStudio.Data.Services.SupportEntities.Interop;

    /// <summary>The precise types a DSRef node carries (its PreciseType property).</summary>
    public enum DBOBJECT_PreciseTypes
    {
        DBOBJECT_DB = 1,
        DBOBJECT_TABLE = 2,
        DBOBJECT_VIEW = 3,
        DBOBJECT_SPROC = 4,
        DBOBJECT_SYNONYM = 5,
        DBOBJECT_PACKAGE = 6,
        DBOBJECT_OBJECTTYPE = 7,
        DBOBJECT_VARRAY = 8,
        DBOBJECT_NESTEDTABLE = 9
    }

    /// <summary>Reads a DSRef (the description of dragged or copied data view nodes): its nodes
    /// by id and their names, types and properties.</summary>
    public interface IDSRefConsumer
    {
        IntPtr GetFirstChildNode(IntPtr node);
        IntPtr GetNextSiblingNode(IntPtr node);
        object GetProperty(IntPtr node, ref Guid propertyGuid);
        uint GetType(IntPtr node);
        string GetName(IntPtr node);
        string GetOwner(IntPtr node);
    }

    /// <summary>Writes a DSRef (first data designer API).</summary>
    public interface IDSRefProvider
    {
        IntPtr CreateFirstChildNode(IntPtr parentNode);
        IntPtr CreateNextSiblingNode(IntPtr node);
        void SetType(IntPtr node, __DSREFTYPE type);
        void SetExtendedType(IntPtr node, ref Guid extendedType);
        void SetName(IntPtr node, string name);
        void SetOwner(IntPtr node, string owner);
        void SetProperty(IntPtr node, ref Guid propertyGuid, object value);
    }
}
