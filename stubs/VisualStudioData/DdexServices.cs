// Stand-in for the Visual Studio data designer API (Microsoft.VisualStudio.Data.Services and
// .Services.SupportEntities, DDEX 2.0): the services and entities the data provider of the tools
// assembly (015 src/DDEX2) uses. Called members only; the shell that implements them is not here.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Microsoft.VisualStudio.Data.Services
{
    public enum DataItemTypeFormat { Invalid = 0, ProviderNative = 1, SystemType = 2, Management = 3 }
    public enum DataObjectIdentifierFormat { None = 0, ForDisplay = 1, WithQuotes = 2, WithoutQuotes = 4 }

    public interface IVsDataObjectIdentifier : IComparable
    {
        int Count { get; }
        object this[int index] { get; }
        object[] ToArray();
    }

    public interface IVsDataObjectType
    {
        string Name { get; }
    }

    public interface IVsDataObject
    {
        string Name { get; }
        IVsDataObjectType Type { get; }
        IVsDataObjectIdentifier Identifier { get; }
        IDictionary<string, object> Properties { get; }
        IVsDataObjectStore Store { get; }
    }

    public interface IVsDataObjectStore
    {
        IVsDataObject GetObject(string typeName, object[] identifier);
        void InvalidateObjects(string typeName, object[] restrictions);
    }

    public class DataObjectChangedEventArgs : EventArgs
    {
        public DataObjectChangedEventArgs(string typeName, object[] identifier) { TypeName = typeName; Identifier = identifier; }
        public string TypeName { get; private set; }
        public object[] Identifier { get; private set; }
    }
    public class DataObjectAddedEventArgs : DataObjectChangedEventArgs
    {
        public DataObjectAddedEventArgs(string typeName, object[] identifier) : base(typeName, identifier) { }
    }
    public class DataObjectDeletedEventArgs : DataObjectChangedEventArgs
    {
        public DataObjectDeletedEventArgs(string typeName, object[] identifier) : base(typeName, identifier) { }
    }

    public interface IVsDataObjectChangeEvents
    {
        event EventHandler<DataObjectAddedEventArgs> ObjectAdded;
        event EventHandler<DataObjectChangedEventArgs> ObjectChanged;
        event EventHandler<DataObjectDeletedEventArgs> ObjectDeleted;
    }

    public interface IVsDataExplorerChildNodeCollection : IEnumerable<IVsDataExplorerNode>
    {
        int Count { get; }
        IVsDataExplorerNode this[int index] { get; }
    }

    public interface IVsDataExplorerNodeSelection : IEnumerable<IVsDataExplorerNode>
    {
        int Count { get; }
        IVsDataExplorerNode this[int index] { get; }
    }

    public interface IVsDataExplorerConnection
    {
        IVsDataConnection Connection { get; }
        string ConnectionString { get; set; }
        string EncryptedConnectionString { get; set; }
        string DisplayName { get; set; }
        Guid Provider { get; }
        Guid Source { get; }
        IVsDataExplorerNode ConnectionNode { get; }
        IVsDataExplorerNodeSelection SelectedNodes { get; }
        IVsDataExplorerNode FindNode(int itemId);
        IVsDataExplorerNode FindNode(string nodeFullName);
        event EventHandler<DataExplorerNodeEventArgs> NodeChanged;
        event EventHandler<DataExplorerNodeEventArgs> NodeExpandedOrRefreshed;
        event EventHandler<DataExplorerNodeEventArgs> NodeInserted;
        event EventHandler<DataExplorerNodeEventArgs> NodeRemoving;
    }

    public interface IVsDataExplorerNode
    {
        int ItemId { get; }
        string Name { get; }
        string Caption { get; }
        string FullName { get; }
        IVsDataExplorerNode Parent { get; }
        IVsDataExplorerNode NextSibling { get; }
        IVsDataExplorerChildNodeCollection Children { get; }
        IVsDataExplorerChildNodeCollection GetChildren(bool ensurePopulated);
        IVsDataExplorerConnection ExplorerConnection { get; }
        IVsDataObject Object { get; }
        bool IsExpanded { get; }
        bool IsPlaced { get; }
        bool IsRefreshing { get; }
        bool HasBeenExpanded { get; }
        bool IsDiscarded { get; }
        void Refresh();
        void Refresh(bool refreshChildren);
        void Select();
        void AddToSelection();
        void Expand();
        void ExpandToShow();
        void Collapse();
        void Delete();
        System.ComponentModel.Design.MenuCommand GetCommand(System.ComponentModel.Design.CommandID command);
    }

    public interface IVsDataExplorerConnectionManager
    {
        IDictionary<string, IVsDataExplorerConnection> Connections { get; }
        IVsDataExplorerConnection FindConnection(Guid provider, string connectionString, bool encryptedString);
        IVsDataExplorerConnection AddConnection(string connectionName, Guid provider, string connectionString, bool encryptedString);
        void RemoveConnection(IVsDataExplorerConnection explorerConnection);
        void SelectConnection(IVsDataExplorerConnection explorerConnection);
    }

    public partial interface IVsDataConnectionDialog : IDisposable
    {
        string Title { get; set; }
        Guid SelectedSource { get; set; }
        Guid SelectedProvider { get; set; }
        string EncryptedConnectionString { get; set; }
        IVsDataConnection ShowDialog(bool connect);
    }

    public interface IVsDataConnectionDialogFactory
    {
        IVsDataConnectionDialog CreateConnectionDialog();
    }

    public interface IVsDataConnectionManager
    {
        IVsDataConnection GetConnection(Guid provider, string connectionString, bool encryptedString);
    }

    /// <summary>
    /// IVsDataProviderManager is empty in this stub, while the real service exposes the registered
    /// providers through its Providers property.
    /// </summary>
    public interface IVsDataProviderManager { }

    public partial interface IVsDataHostService : IServiceProvider
    {
        T GetService<T>();
    }

    public class DataExplorerNodeEventArgs : EventArgs
    {
        public DataExplorerNodeEventArgs(IVsDataExplorerNode node) { Node = node; }
        public IVsDataExplorerNode Node { get; private set; }
    }

}

namespace Microsoft.VisualStudio.Data.Services.SupportEntities
{
    public enum DataCommandType { Text = 1, Prepare = 2, StoredProcedure = 4, TableDirect = 8, Seek = 16, TableFunction = 32 }
    public enum DataParameterDirection { Unknown = 0, In = 1, Out = 2, InOut = 3, ReturnValue = 4 }

    public interface IVsDataView
    {
        string Name { get; }
    }

    /// <summary>The data view hierarchy (a connection's tree in Server Explorer).</summary>
    public interface IVsDataViewHierarchy : IServiceProvider
    {
        IVsDataExplorerConnection ExplorerConnection { get; }
        IServiceProvider ServiceProvider { get; }
        IVsDataView CurrentView { get; }
        IDictionary<string, object> PersistentProperties { get; }
        int CreateNewItem();
        bool InsertItem(int parentItemId, string typeName, int itemId, object[] identifierOrRestrictions);
        void DiscardItem(int itemId);
    }
    public interface IVsDataConnectionSupport
    {
        string ConnectionString { get; set; }
        object ProviderObject { get; }
    }
    /// <summary>
    /// In this stub, IVsDataConnectionProperties and the interfaces below it declare no members.
    /// The real data designer interfaces do declare members; IVsDataReader, for one, has Read. Code
    /// built against this stub can only hold, pass or cast these types, not call into them.
    /// </summary>
    public interface IVsDataConnectionProperties { }
    public interface IVsDataConnectionUIProperties : IVsDataConnectionProperties { }
    public interface IVsDataParameter { }
    public interface IVsDataReader : IDisposable { }
    public interface IVsDataReaderDescriptor { }
    public interface IVsDataSourceVersionComparer : IComparable<string> { }
    public interface IVsDataSourceInformation { }
    public interface IVsDataObjectSupportModel
    {
        IDictionary<string, IVsDataObjectSupportType> Types { get; }
    }
    public interface IVsDataObjectSupportType
    {
        IList<string> Identifier { get; }
    }
    public interface IVsDataObjectSelector
    {
        IVsDataReader SelectObjects(string typeName, object[] restrictions, string[] properties, object[] parameters);
    }
    public interface IVsDataViewVisibilityProvider { }
    public interface IVsDataObjectMemberComparer { int Compare(string typeName, string propertyName, object value1, object value2); }
    public interface IVsDataViewDocumentProvider { }
    public interface IVsDataViewSupport { }
    public interface IVsDataViewCommandProvider { }
    public interface IVsDataSourceSpecializer { }
    public interface IVsDataProviderDynamicSupport { }
    public interface IVsDataConnectionUITester { }
    public interface IVsDataConnectionUIControl { }
    public interface IVsDataConnectionUIConnector { }
    public interface IVsDataConnectionPromptDialog { }
    public interface IVsDataConnectionEquivalencyComparer { }
    public interface IVsDataObjectSupport { }
    public interface IVsDataObjectIdentifierResolver { }
    public interface IVsDataObjectIdentifierConverter { }
    public interface IVsDataMappedObjectConverter { }
    public interface IDSRefBuilder { }
    public interface IVsDataViewCaptionProvider { }
    public interface IVsDataViewIconProvider { }
    public interface IVsDataViewUserContextProvider { }

    public class DataViewNodeEventArgs : EventArgs
    {
        public DataViewNodeEventArgs(int itemId) { ItemId = itemId; }
        public int ItemId { get; private set; }
    }
}

namespace Microsoft.VisualStudio.Data.Services.SupportEntities.Interop
{
    [Flags]
    public enum __DSREFTYPE : uint
    {
        DSREFTYPE_NULL = 0x0,
        DSREFTYPE_COLLECTION = 0x1,
        DSREFTYPE_MULTIPLE = 0x2,
        DSREFTYPE_MIXED = 0x4,
        DSREFTYPE_DATASOURCEROOT = 0x10,
        DSREFTYPE_FIELD = 0x100,
        DSREFTYPE_TABLE = 0x200,
        DSREFTYPE_QUERY = 0x400,
        DSREFTYPE_DATABASE = 0x800,
        DSREFTYPE_TRIGGER = 0x1000,
        DSREFTYPE_STOREDPROCEDURE = 0x2000,
        DSREFTYPE_EXTENDED = 0x4000,
        DSREFTYPE_SCHEMADIAGRAM = 0x8000,
        DSREFTYPE_HASFIRSTCHILD = 0x10000,
        DSREFTYPE_HASNEXTSIBLING = 0x20000,
        DSREFTYPE_HASNAME = 0x40000,
        DSREFTYPE_HASMONIKER = 0x80000,
        DSREFTYPE_VIEW = 0x100000,
        DSREFTYPE_HASOWNER = 0x200000,
        DSREFTYPE_HASPROP = 0x400000,
        DSREFTYPE_SYNONYM = 0x800000,
        DSREFTYPE_FUNCTION = 0x1000000,
        DSREFTYPE_PACKAGE = 0x2000000,
        DSREFTYPE_PACKAGEBODY = 0x4000000,
        DSREFTYPE_RELATIONSHIP = 0x8000000,
        DSREFTYPE_INDEX = 0x10000000,
        DSREFTYPE_USERDEFINEDTYPE = 0x20000000,
        DSREFTYPE_VIEWTRIGGER = 0x40000000,
        DSREFTYPE_VIEWINDEX = 0x80000000
    }

    /// <summary>Reads a DSRef (the description of dragged data objects).</summary>
    public interface IDSRefConsumer
    {
        IntPtr GetFirstChildNode(IntPtr node);
        IntPtr GetNextSiblingNode(IntPtr node);
        __DSREFTYPE GetType(IntPtr node);
        string GetName(IntPtr node);
        string GetOwner(IntPtr node);
        object GetProperty(IntPtr node, ref Guid propertyGuid);
    }

    /// <summary>Writes a DSRef.</summary>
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

namespace Microsoft.VisualStudio.Data.Services
{
    /// <summary>Encrypts connection strings the way the shell stores them (user-scoped DPAPI).</summary>
    public static class DataProtection
    {
        public static string EncryptString(string s) { return Microsoft.VisualStudio.Data.DataProtection.EncryptString(s); }
        public static string DecryptString(string s) { return Microsoft.VisualStudio.Data.DataProtection.DecryptString(s); }
    }
}

namespace Microsoft.VisualStudio.Data.Services
{
    /// <summary>The members of a data connection the provider (015 src/DDEX2) calls besides those of Services.cs.</summary>
    public partial interface IVsDataConnection
    {
        Guid Provider { get; }
        void EnsureConnected();
        void Lock();
        void Unlock();
    }
}
