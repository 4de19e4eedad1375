// Stand-in for the Visual Studio shell (see Shell.cs): Server Explorer's part, a connection the
// user added (with the first data provider, DDEX 1.0) and the node the user selected in its tree.
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools;

namespace VsPackage
{
    public partial class Shell
    {
        // A connection as Server Explorer holds it (named "standin": the first provider's
        // connection support, made by the provider's object factory, and the hierarchy of its
        // tree) and the node the user selected in it: the connection node (its Role the
        // connection's DBA privilege), a category node under it, or an object node under that (as
        // Server Explorer lists it: owner, name, status). Each node has the command handler the
        // provider names for its type (Oracle<type>CommandHandler).
        public KeyValuePair<DataViewHierarchyAccessor, int> ExplorerNode(string path, string connectionString)
        {
            Type factoryType = typeof(OracleVSGPkg).Assembly.GetType("Oracle.VsDevTools.DDEX.OracleProviderObjectFactory", true);
            object factory = Activator.CreateInstance(factoryType);
            Microsoft.VisualStudio.Data.AdoDotNet.AdoDotNetConnectionSupport support = (Microsoft.VisualStudio.Data.AdoDotNet.AdoDotNetConnectionSupport)
                factoryType.GetMethod("CreateObject").Invoke(factory, new object[] { typeof(DataConnectionSupport) });
            support.Initialize(new Oracle.DataAccess.Client.OracleConnection());
            support.ConnectionString = connectionString;
            System.Data.Common.DbConnectionStringBuilder properties = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = connectionString };
            object user, role;
            properties.TryGetValue("User Id", out user);
            properties.TryGetValue("DBA Privilege", out role);

            DataViewHierarchyAccessor tree = new DataViewHierarchyAccessor(new DataViewHierarchy());
            tree.Connection = new DataConnection(support) { Provider = new Guid("F1E0E30C-003D-4CE4-ABA9-CE0D51A08953") }; // the provider's id
            tree.SelectedDataView = "ObjectsView";
            DataExplorerConnectionManager explorer = (DataExplorerConnectionManager)Services[typeof(DataExplorerConnectionManager).GUID];
            explorer.Connections["standin"] = new DataExplorerConnection(tree.Connection, tree.Hierarchy) { DisplayName = "standin", Provider = tree.Connection.Provider, ConnectionString = support.ConnectionString };

            int item = DataViewHierarchy.RootItemId;
            Bind(tree, item, "standin", null);
            tree.Nodes[item].Properties["Role"] = role as string ?? "";
            string[] parts = path.Split('/');
            if (!parts[0].Equals("connection", StringComparison.OrdinalIgnoreCase))
            {
                item = Add(tree, item, parts[0], parts[0], new object[] { parts[0] });
                if (parts.Length > 1)
                {
                    string owner = ((string)user).ToUpperInvariant();
                    item = Add(tree, item, parts[0].Substring(0, parts[0].Length - 1), parts[1], new object[] { owner, parts[1] });
                    tree.Nodes[item].Properties["Owner"] = owner;
                    tree.Nodes[item].Properties["Status"] = "VALID";
                }
            }

            // The user selects the node in Server Explorer.
            tree.SelectedItems = new int[] { item };
            IVsWindowFrame serverExplorer;
            Guid slot = Microsoft.VisualStudio.VSConstants.StandardToolWindows.ServerExplorer;
            FindToolWindow(0, ref slot, out serverExplorer);
            ((DataExplorerWindow)((Frame)serverExplorer).View).ExpandItem(tree.Hierarchy, (uint)item, EXPANDFLAGS.EXPF_SelectItem);
            return new KeyValuePair<DataViewHierarchyAccessor, int>(tree, item);
        }

        static int Add(DataViewHierarchyAccessor tree, int parent, string type, string name, object[] identifier)
        {
            int item = tree.CreateObjectNode();
            tree.Nodes[item].ParentId = parent;
            tree.Nodes[item].ObjectType = type;
            Bind(tree, item, name, identifier);
            return item;
        }

        static void Bind(DataViewHierarchyAccessor tree, int item, string name, object[] identifier)
        {
            DataViewHierarchyAccessor.DataViewNode node = tree.Nodes[item];
            node.Identifier = identifier;
            node.Properties["Name"] = name;
            node.CommandHandler = (DataViewCommandHandler)Activator.CreateInstance(typeof(OracleVSGPkg).Assembly.GetType("Oracle.VsDevTools.DDEX.Oracle" + (node.ObjectType == "" ? "Connection" : node.ObjectType) + "CommandHandler", true));
            node.CommandHandler.DataViewHierarchyAccessor = tree;
        }
    }
}
