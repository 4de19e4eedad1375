// Stand-in for the Server Explorer side of the data designer host (Microsoft.VisualStudio.Data.Services):
// the data host service, its explorer connection manager and the named connections the user added.
// Called members only; the node tree of Server Explorer is not kept.
using System;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Data.Services
{
    public class HostDataService : IVsDataHostService
    {
        readonly Dictionary<Type, object> m_services = new Dictionary<Type, object>();

        public HostDataService(IVsDataExplorerConnectionManager explorerConnectionManager)
        {
            m_services[typeof(IVsDataExplorerConnectionManager)] = explorerConnectionManager;
        }
        public T GetService<T>() { return (T)GetService(typeof(T)); }
        /// <summary>
        /// Only the explorer connection manager passed to the constructor is ever returned. The
        /// real data host service resolves the shell's other services as well, but here every other
        /// type gives null.
        /// </summary>
        public object GetService(Type serviceType) { object s; return m_services.TryGetValue(serviceType, out s) ? s : null; }
    }

    public class HostExplorerConnectionManager : IVsDataExplorerConnectionManager
    {
        public IDictionary<string, IVsDataExplorerConnection> Connections { get; } = new Dictionary<string, IVsDataExplorerConnection>();

        public IVsDataExplorerConnection FindConnection(Guid provider, string connectionString, bool encryptedString)
        {
            string plain = encryptedString ? DataProtection.DecryptString(connectionString) : connectionString;
            foreach (IVsDataExplorerConnection c in Connections.Values)
                if (c.Provider == provider && c.ConnectionString == plain)
                    return c;
            return null;
        }
        public IVsDataExplorerConnection AddConnection(string connectionName, Guid provider, string connectionString, bool encryptedString)
        {
            HostExplorerConnection c = new HostExplorerConnection(provider) { DisplayName = connectionName };
            if (encryptedString) c.EncryptedConnectionString = connectionString; else c.ConnectionString = connectionString;
            Connections[connectionName] = c;
            return c;
        }
        public void RemoveConnection(IVsDataExplorerConnection explorerConnection) { Connections.Remove(explorerConnection.DisplayName); }
        /// <summary>
        /// This does nothing in this stub. In Visual Studio it selects the connection's node in
        /// Server Explorer.
        /// </summary>
        public void SelectConnection(IVsDataExplorerConnection explorerConnection) { }
    }

    public class HostExplorerConnection : IVsDataExplorerConnection
    {
        public HostExplorerConnection(Guid provider) { Provider = provider; }
        /// <summary>
        /// Always null in this stub. The real explorer connection returns the live data connection
        /// object.
        /// </summary>
        public IVsDataConnection Connection { get { return null; } }
        public string ConnectionString { get; set; }
        public string EncryptedConnectionString
        {
            get { return DataProtection.EncryptString(ConnectionString); }
            set { ConnectionString = DataProtection.DecryptString(value); }
        }
        public string DisplayName { get; set; }
        public Guid Provider { get; private set; }
        public Guid Source { get { return Guid.Empty; } }
        public IVsDataExplorerNode ConnectionNode { get { return null; } }
        public IVsDataExplorerNodeSelection SelectedNodes { get { return null; } }
        public IVsDataExplorerNode FindNode(int itemId) { return null; }
        public IVsDataExplorerNode FindNode(string nodeFullName) { return null; }
        public event EventHandler<DataExplorerNodeEventArgs> NodeChanged { add { } remove { } }
        public event EventHandler<DataExplorerNodeEventArgs> NodeExpandedOrRefreshed { add { } remove { } }
        public event EventHandler<DataExplorerNodeEventArgs> NodeInserted { add { } remove { } }
        public event EventHandler<DataExplorerNodeEventArgs> NodeRemoving { add { } remove { } }
    }
}
