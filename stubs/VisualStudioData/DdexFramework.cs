// Stand-in for the Visual Studio data designer API (Microsoft.VisualStudio.Data.Framework and
// .Framework.AdoDotNet, DDEX 2.0): the base classes the data provider of the tools assembly
// (015 src/DDEX2) derives from. Called and overridden members only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Microsoft.VisualStudio.Data.Framework
{
    /// <summary>An object that is sited on a data designer entity (a connection, a hierarchy).</summary>
    public class DataSiteableObject<T> where T : class
    {
        private T m_site;
        public DataSiteableObject() { }
        public DataSiteableObject(T site) { m_site = site; }
        public virtual T Site
        {
            get { return m_site; }
            set { if (m_site != value) { m_site = value; OnSiteChanged(EventArgs.Empty); } }
        }
        public event EventHandler SiteChanged;
        protected virtual void OnSiteChanged(EventArgs e) { if (SiteChanged != null) SiteChanged(this, e); }
    }

    /// <summary>The keyword a connection property stands for in the connection string.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NameAttribute : Attribute
    {
        public NameAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public abstract class DataObjectSelector : DataSiteableObject<IVsDataConnection>, IVsDataObjectSelector
    {
        protected DataObjectSelector() { }
        protected DataObjectSelector(IVsDataConnection connection) : base(connection) { }
        IVsDataReader IVsDataObjectSelector.SelectObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            return SelectObjects(typeName, restrictions, properties, parameters);
        }
        protected abstract IVsDataReader SelectObjects(string typeName, object[] restrictions, string[] properties, object[] parameters);

        /// <summary>The mapped name to native name pairs of a NameMapping parameter (entries or two-item arrays).</summary>
        protected static IDictionary<string, object> GetMappings(object[] parameters)
        {
            if (parameters == null)
                return null;
            Dictionary<string, object> mappings = new Dictionary<string, object>();
            foreach (object parameter in parameters)
            {
                if (parameter is System.Collections.DictionaryEntry)
                {
                    System.Collections.DictionaryEntry entry = (System.Collections.DictionaryEntry)parameter;
                    mappings[(string)entry.Key] = entry.Value;
                }
                else if (parameter is object[] pair && pair.Length == 2)
                {
                    mappings[(string)pair[0]] = pair[1];
                }
            }
            return mappings;
        }
    }

    public abstract class DataProviderObjectFactory
    {
        public abstract object CreateObject(Type objType);
    }

    public abstract class DataSourceSpecializer : DataSiteableObject<IVsDataConnection>
    {
        public abstract Guid DeriveSource(string connectionString);
        public virtual object CreateObject(Guid source, Type objType) { return null; }
    }

    /// <summary>The data object support XML of a provider, read from a manifest resource.</summary>
    public abstract class DataObjectSupport
    {
        private readonly string m_resourceName;
        private readonly System.Reflection.Assembly m_assembly;
        protected DataObjectSupport() { }
        protected DataObjectSupport(string resourceName, System.Reflection.Assembly assembly) { m_resourceName = resourceName; m_assembly = assembly; }
        public virtual Stream OpenSupportStream() { return m_assembly == null ? null : m_assembly.GetManifestResourceStream(m_resourceName); }
    }

    /// <summary>The data view support XML of a provider, read from a manifest resource.</summary>
    public abstract class DataViewSupport : IServiceProvider
    {
        public IVsDataConnection Connection { get; set; }
        public IVsDataViewHierarchy ViewHierarchy { get; set; }
        private readonly string m_resourceName;
        private readonly System.Reflection.Assembly m_assembly;
        protected DataViewSupport() { }
        protected DataViewSupport(string resourceName, System.Reflection.Assembly assembly) { m_resourceName = resourceName; m_assembly = assembly; }
        public virtual void Initialize() { }
        public virtual void Close() { }
        public virtual Stream OpenSupportStream() { return m_assembly == null ? null : m_assembly.GetManifestResourceStream(m_resourceName); }
        protected virtual object CreateService(Type serviceType) { return null; }
        public object GetService(Type serviceType) { return CreateService(serviceType); }
    }

    public abstract class DataMappedObjectConverter : DataSiteableObject<IVsDataConnection>
    {
        protected DataMappedObjectConverter() { }
        protected DataMappedObjectConverter(IVsDataConnection connection) : base(connection) { }
        protected virtual object ConvertToMappedMember(string typeName, string mappedMemberName, object[] underlyingValues, object[] parameters) { return null; }
        protected virtual object ConvertToUnderlyingRestriction(string mappedTypeName, int substitutionValueIndex, object[] mappedRestrictions, object[] parameters) { return null; }
        public object ConvertToUnderlyingRestriction(string mappedTypeName, int substitutionValueIndex, object[] mappedRestrictions) { return ConvertToUnderlyingRestriction(mappedTypeName, substitutionValueIndex, mappedRestrictions, null); }
    }

    public abstract class DataObjectIdentifierResolver : DataSiteableObject<IVsDataConnection>
    {
        protected DataObjectIdentifierResolver() { }
        protected DataObjectIdentifierResolver(IVsDataConnection connection) : base(connection) { }
        public abstract object[] ExpandIdentifier(string typeName, object[] partialIdentifier);
        public virtual object[] ContractIdentifier(string typeName, object[] fullIdentifier) { return fullIdentifier; }
    }

    public abstract class DataObjectIdentifierConverter : DataSiteableObject<IVsDataConnection>
    {
        protected DataObjectIdentifierConverter() { }
        protected DataObjectIdentifierConverter(IVsDataConnection connection) : base(connection) { }
        protected virtual string BuildString(string typeName, string[] identifierParts, Microsoft.VisualStudio.Data.Services.DataObjectIdentifierFormat format) { return string.Join(".", identifierParts); }
        protected virtual string FormatPart(string typeName, object identifierPart, Microsoft.VisualStudio.Data.Services.DataObjectIdentifierFormat format) { return identifierPart as string; }
        protected virtual string[] SplitIntoParts(string typeName, string identifier) { return identifier.Split('.'); }
        protected virtual object UnformatPart(string typeName, string identifierPart) { return identifierPart; }
    }

    public abstract class DataConnectionEquivalencyComparer
    {
        protected abstract bool AreEquivalent(IVsDataConnectionProperties connectionProperties1, IVsDataConnectionProperties connectionProperties2);
    }

    public abstract class DataConnectionPromptDialog : Form
    {
        private IVsDataConnectionUIProperties m_connectionUIProperties;
        public IVsDataConnectionSupport ConnectionSupport { get; set; }
        protected IVsDataConnectionUIProperties ConnectionUIProperties { get { return m_connectionUIProperties ?? (m_connectionUIProperties = CreateConnectionUIProperties()); } }
        protected abstract IVsDataConnectionUIProperties CreateConnectionUIProperties();
        protected virtual void LoadProperties() { }
        protected virtual void SaveProperties() { }
    }

    public abstract class DataConnectionUIConnector
    {
    }

    public class DataConnectionUIControl : UserControl
    {
        public virtual void LoadProperties() { }
    }

    /// <summary>Runs commands on a data connection. The shell's own implementation is not here:
    /// the provider's command overrides what it runs; the base members report that.</summary>
    public abstract class DataCommand : DataSiteableObject<IVsDataConnection>
    {
        protected DataCommand() { }
        /// <summary>
        /// The connection passed here is only stored as the Site. No command runs unless a derived
        /// class overrides the Execute members.
        /// </summary>
        protected DataCommand(IVsDataConnection connection) : base(connection) { }
        public abstract IVsDataParameter CreateParameter();
        public abstract IVsDataParameter[] DeriveParameters(string command, DataCommandType commandType, int commandTimeout);
        public virtual IVsDataReader DeriveSchema(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout) { throw new NotSupportedException("DeriveSchema"); }
        public virtual IVsDataReader Execute(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout) { throw new NotSupportedException("Execute"); }
        public virtual int ExecuteWithoutResults(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout) { throw new NotSupportedException("ExecuteWithoutResults"); }
        public virtual string Prepare(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout) { return command; }
    }

    public abstract class DataParameter : IVsDataParameter
    {
        protected DataParameter() { }
        protected DataParameter(bool isDerived) { IsDerived = isDerived; }
        public bool IsDerived { get; private set; }
        public object Value { get { return GetValueCore(); } set { SetValueCore(value); } }
        protected virtual bool IsFixedSize { get { return false; } }
        protected virtual int DefaultSize { get { return 0; } }
        protected abstract Microsoft.VisualStudio.Data.Services.SupportEntities.DataParameterDirection GetDirectionCore();
        protected abstract void SetDirectionCore(Microsoft.VisualStudio.Data.Services.SupportEntities.DataParameterDirection value);
        protected abstract object GetValueCore();
        protected abstract void SetValueCore(object value);
        protected abstract string GetNameCore();
        protected abstract void SetNameCore(string value);
        protected abstract string GetTypeCore();
        protected abstract void SetTypeCore(string value);
        protected abstract int GetSizeCore();
        protected abstract void SetSizeCore(int value);
        protected virtual bool GetIsNullableCore() { return true; }
        protected virtual bool IsValidType(string type) { return true; }
        protected virtual string GetTypeFrom(object value) { return value == null ? null : value.GetType().Name; }
        public virtual void Parse(string stringValue) { SetValueCore(stringValue); }
    }

    public abstract class DataReader : IVsDataReader
    {
        protected virtual bool HasDescriptor { get { return false; } }
        public abstract bool IsClosed { get; }
        public abstract int ItemCount { get; }
        public virtual int Status { get { return 0; } }
        public abstract bool Read();
        public virtual bool NextResult() { return false; }
        public abstract object GetItem(int index);
        public virtual object GetItem(string name) { return GetItem(GetItemIndex(name)); }
        public abstract int GetItemIndex(string name);
        public abstract string GetItemName(int index);
        public virtual object GetItemType(int index, DataItemTypeFormat itemTypeFormat) { return null; }
        public virtual int GetItemMaxLength(int index) { return -1; }
        public virtual bool IsNullItem(int index) { object o = GetItem(index); return o == null || o is DBNull; }
        public virtual int GetBytes(int index, byte[] buffer, int bufferIndex, int length) { return 0; }
        public abstract void Close();
        public void Dispose() { Close(); }
    }

    /// <summary>Compares the members (properties) of data objects.</summary>
    public class DataObjectMemberComparer : DataSiteableObject<IVsDataConnection>, IVsDataObjectMemberComparer
    {
        public DataObjectMemberComparer(IVsDataConnection connection) : base(connection) { }
        public virtual int Compare(string typeName, string propertyName, object value1, object value2) { return System.Collections.Comparer.Default.Compare(value1, value2); }
    }

    public abstract class DataViewCommandProvider : DataSiteableObject<IVsDataViewHierarchy>
    {
        protected virtual MenuCommand CreateCommand(int itemId, CommandID commandId, object[] parameters) { return null; }
        protected virtual MenuCommand CreateSelectionCommand(CommandID commandId, object[] parameters) { return null; }
        protected virtual void UpdateCommandStatus(MenuCommand command, object[] parameters) { }
    }

    public class DataViewMenuCommand : MenuCommand
    {
        public DataViewMenuCommand(int itemId, CommandID command, EventHandler handler) : base(handler, command) { ItemId = itemId; }
        public DataViewMenuCommand(CommandID command, EventHandler handler) : base(handler, command) { }
        public DataViewMenuCommand(int itemId, CommandID command) : base(null, command) { ItemId = itemId; }
        public DataViewMenuCommand(int itemId, CommandID command, EventHandler statusHandler, EventHandler handler) : base(handler, command) { ItemId = itemId; m_statusHandler = statusHandler; }
        private readonly EventHandler m_statusHandler;
        public override int OleStatus { get { if (m_statusHandler != null) m_statusHandler(this, EventArgs.Empty); return base.OleStatus; } }
        public int ItemId { get; private set; }
    }

    public abstract class DSRefBuilder : DataSiteableObject<IVsDataConnection>
    {
        protected DSRefBuilder() { }
        protected DSRefBuilder(IVsDataConnection connection) : base(connection) { }
        protected virtual void AppendToDSRef(object dsRef, string typeName, object[] identifier, object[] parameters) { }
    }

    public abstract class DataViewDocumentProvider : DataSiteableObject<IVsDataViewHierarchy>
    {
    }

    /// <summary>The object the Properties window shows for a data view node: the automatic
    /// browse object of the node's data object, with the class and component names it reports and
    /// the properties the provider sets or removes.</summary>
    public abstract class DataViewBrowseObject : CustomTypeDescriptor
    {
        private readonly object m_baseBrowseObject;
        private PropertyDescriptorCollection m_properties;
        protected DataViewBrowseObject(object baseBrowseObject) { m_baseBrowseObject = baseBrowseObject; }
        public object BaseBrowseObject { get { return m_baseBrowseObject; } }
        public override string GetClassName() { return m_baseBrowseObject == null ? null : TypeDescriptor.GetClassName(m_baseBrowseObject); }
        public override string GetComponentName() { return m_baseBrowseObject == null ? null : TypeDescriptor.GetComponentName(m_baseBrowseObject); }
        public override PropertyDescriptorCollection GetProperties() { return m_properties ?? TypeDescriptor.GetProperties(this, true); }
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return GetProperties(); }
        protected void SetProperties(PropertyDescriptor[] properties) { m_properties = new PropertyDescriptorCollection(properties); }
        protected void RemoveProperties(string[] propertyNames)
        {
            if (propertyNames == null) return;
            PropertyDescriptorCollection current = GetProperties();
            System.Collections.Generic.List<PropertyDescriptor> kept = new System.Collections.Generic.List<PropertyDescriptor>();
            foreach (PropertyDescriptor pd in current)
                if (Array.IndexOf(propertyNames, pd.Name) < 0) kept.Add(pd);
            m_properties = new PropertyDescriptorCollection(kept.ToArray());
        }
    }

    public abstract class DataViewBrowseObjectProvider : DataSiteableObject<IVsDataViewHierarchy>
    {
        public virtual object CreateBrowseObject(int itemId, object autoBrowseObj) { return autoBrowseObj; }
    }
}

namespace Microsoft.VisualStudio.Data.Framework.AdoDotNet
{
    using Microsoft.VisualStudio.Data.Framework;

    public class DataConnectionStateChangedEventArgs : EventArgs
    {
        public DataConnectionStateChangedEventArgs(DataConnectionState oldState, DataConnectionState newState) { OldState = oldState; NewState = newState; }
        public DataConnectionState OldState { get; private set; }
        public DataConnectionState NewState { get; private set; }
    }

    /// <summary>Reads the rows of a DataTable through the data designer reader interface.</summary>
    public class AdoDotNetTableReader : DataReader
    {
        private readonly DataTable m_table;
        private int m_row = -1;
        private bool m_closed;
        public AdoDotNetTableReader(DataTable table) { m_table = table; }
        public override bool IsClosed { get { return m_closed; } }
        public override int ItemCount { get { return m_table.Columns.Count; } }
        public override bool Read() { return ++m_row < m_table.Rows.Count; }
        public override object GetItem(int index) { return m_table.Rows[m_row][index]; }
        public override int GetItemIndex(string name) { return m_table.Columns.IndexOf(name); }
        public override string GetItemName(int index) { return m_table.Columns[index].ColumnName; }
        public override void Close() { m_closed = true; }
    }

    /// <summary>The data source information of a connection: properties the provider adds and values it retrieves.</summary>
    public class AdoDotNetSourceInformation : DataSiteableObject<IVsDataConnection>, IVsDataSourceInformation
    {
        public AdoDotNetSourceInformation() { }
        public AdoDotNetSourceInformation(IVsDataConnection connection) : base(connection) { }
        private readonly System.Collections.Generic.Dictionary<string, object> m_values = new System.Collections.Generic.Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        protected void AddProperty(string propertyName) { m_values[propertyName] = null; }
        protected void AddProperty(string propertyName, object value) { m_values[propertyName] = value; }
        protected void RemoveProperty(string propertyName) { m_values.Remove(propertyName); }
        /// <summary>
        /// A value added with AddProperty wins only when it is non-null; otherwise RetrieveValue is
        /// asked. In this stub RetrieveValue returns null, so standard source information
        /// properties come back null unless the provider overrides it. The real class reads them
        /// from the connection.
        /// </summary>
        public object this[string propertyName] { get { object v; return m_values.TryGetValue(propertyName, out v) && v != null ? v : RetrieveValue(propertyName); } }
        protected virtual object RetrieveValue(string propertyName) { return null; }
    }

    /// <summary>Reads a provider DbDataReader through the data designer reader interface.</summary>
    public class AdoDotNetReader : DataReader
    {
        private readonly DbDataReader m_reader;
        public AdoDotNetReader(DbDataReader reader) { m_reader = reader; }
        public override bool IsClosed { get { return m_reader.IsClosed; } }
        public override int ItemCount { get { return m_reader.FieldCount; } }
        public override bool Read() { return m_reader.Read(); }
        public override bool NextResult() { return m_reader.NextResult(); }
        public override object GetItem(int index) { return m_reader.GetValue(index); }
        public override int GetItemIndex(string name) { return m_reader.GetOrdinal(name); }
        public override string GetItemName(int index) { return m_reader.GetName(index); }
        public override void Close() { m_reader.Close(); }
    }

    public class AdoDotNetConnectionSupport : IVsDataConnectionSupport, IDisposable
    {
        private DbConnection m_connection;
        private DataConnectionState m_state;
        public DbConnection Connection { get { return m_connection; } }
        public IVsDataConnection Site { get; set; }
        public event EventHandler SiteChanged;
        protected void OnSiteChanged() { if (SiteChanged != null) SiteChanged(this, EventArgs.Empty); }
        public DataConnectionState State { get { return m_state; } }
        public event EventHandler<DataConnectionStateChangedEventArgs> StateChanged;
        /// <summary>
        /// Only an explicit call to this method updates State and raises StateChanged. Open and
        /// Close below never call it, so a provider running on this stub sees no state change when
        /// its connection opens or closes, unlike the real class.
        /// </summary>
        protected virtual void OnStateChanged(DataConnectionStateChangedEventArgs e) { m_state = e.NewState; if (StateChanged != null) StateChanged(this, e); }
        public virtual string ConnectionString
        {
            get { return m_connection == null ? null : m_connection.ConnectionString; }
            set { m_connection.ConnectionString = value; }
        }
        /// <summary>
        /// The setter discards its value in this stub, so the timeout always reads back from the
        /// DbConnection as it is. With no connection it reads as 0.
        /// </summary>
        public virtual int ConnectionTimeout { get { return m_connection == null ? 0 : m_connection.ConnectionTimeout; } set { } }
        public virtual object ProviderObject { get { return m_connection; } }
        /// <summary>
        /// The provider object is kept only if it is a DbConnection; anything else leaves the
        /// connection null. In that case the ConnectionString setter and Open fail with a
        /// NullReferenceException, while the getters and Close tolerate it.
        /// </summary>
        public virtual void Initialize(object providerObj) { m_connection = providerObj as DbConnection; }
        /// <summary>
        /// The doPromptCheck argument is ignored and no prompt dialog is ever shown. Open always
        /// returns true once the DbConnection opens, and raises no StateChanged event.
        /// </summary>
        public virtual bool Open(bool doPromptCheck) { m_connection.Open(); return true; }
        public virtual void Close() { if (m_connection != null) m_connection.Close(); }
        /// <summary>
        /// Returns null for every service in this stub. The real class supplies the standard
        /// ADO.NET support services, such as the command and source information objects, for a
        /// connection.
        /// </summary>
        protected virtual object CreateService(IServiceContainer container, Type serviceType) { return null; }
        protected virtual IVsDataParameter CreateParameterCore() { return null; }
        protected virtual IVsDataParameter CreateParameterFrom(DbParameter parameter) { return null; }
        protected virtual void DeriveParametersOn(DbCommand command) { }
        /// <summary>
        /// Returns null in this stub, so no command text is ever sent to the DbConnection. The real
        /// base class runs the command through a DbCommand and wraps the result in a reader.
        /// </summary>
        protected virtual IVsDataReader ExecuteCore(string command, DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout) { return null; }
        public void Dispose() { Dispose(true); }
        /// <summary>
        /// Empty in this stub, so disposing neither closes nor releases the DbConnection. The
        /// caller must call Close itself.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
    }
}
