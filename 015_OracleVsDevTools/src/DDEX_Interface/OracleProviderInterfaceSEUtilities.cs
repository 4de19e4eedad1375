/*
 * Puts a newly created assembly, procedure or function into Server Explorer and selects it. The
 * connection id prefix picks one of two paths: "{2.0}" uses the DDEX 2.0 explorer connection and
 * view hierarchy, and "{1.0}" uses the DDEX 1.0 hierarchy accessor. Both paths walk down from an
 * optional schema node to the category node, then refresh an existing node or insert a new one.
 * The procedure/function path also opens the object's document window and connects refresh, save
 * and compile handlers that point back at that node. The DDEX 1.0 path writes the connection's
 * UILConnection back through the ref parameter.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX;
using Oracle.VsDevTools.DDEX2;

using IVsDataObject = Microsoft.VisualStudio.Data.Services.IVsDataObject;

using OmoAssembly = Oracle.Management.Omo.Assembly;

namespace Oracle.VsDevTools.DDEX_Interface
{
    class OracleProviderInterfaceSEUtilities
    {
        /// <summary>
        /// Category node name and node type name used for assemblies in the explorer hierarchy.
        /// </summary>
        const string category_Assemblies = "Assemblies";
        const string elem_Assembly = "Assembly";

        public OracleProviderInterfaceSEUtilities()
        {
        }

        public static void AddAssemblyObjectToSE(ref OracleUILConn uilConn, OmoAssembly omoAssembly)
        {
            string explorerCategory = null;
            string typeName = null;
            string connectionId = uilConn.Id;
            explorerCategory = OracleProviderInterfaceSEUtilities.category_Assemblies;
            typeName = elem_Assembly;
            // noFind starts at -2 and is passed to the first lookup as the starting item, and each
            // lookup returns the next item id. A result of -1 ends the method without any error.
            int noNode = -1;
            int noFind = -2;

            // Only the "{2.0}" and "{1.0}" prefixes are handled; a connection id with any other
            // prefix does nothing.
            if (connectionId.StartsWith("{2.0}"))
            {
                // Connection is in DDEX 2.0
                IVsDataExplorerConnection expConn = DDEX2.OracleProviderUtilities.FindExplorerConnection(connectionId);
                if (expConn == null)
                    return;
                // The connection support service must be the Oracle implementation, because its
                // DataViewHierarchy is needed to create items. If it or the hierarchy is missing,
                // the method returns without doing anything.
                OracleProviderConnectionSupport connSupportSvc = ((System.IServiceProvider)expConn.Connection).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                if (connSupportSvc == null)
                    return;
                Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy idh = connSupportSvc.DataViewHierarchy;
                if (idh == null)
                    return;
                // In the Schemas view, objects sit under Schemas and then under the owner's schema
                // node, so both levels are resolved before the category. In other views, the
                // category is searched from the starting item.
                if (idh.CurrentView.Name == DDEX2.OracleServerExplorerDataViews.Schemas.ToString())
                {
                    noFind = OracleProviderDataExplorerConnectionUtilities.FindChildType(expConn, noFind, "Schemas");
                    if (noFind == noNode)
                        return;
                    noFind = OracleProviderDataExplorerConnectionUtilities.FindChild(expConn, noFind, new object[] { omoAssembly.OwnerSchemaName });
                }
                if (noFind == noNode)
                    return;
                noFind = OracleProviderDataExplorerConnectionUtilities.FindChildType(expConn, noFind, explorerCategory);
                if (noFind == noNode)
                    return;
                // Nodes are identified by owner and name. For example, {"HR", "MyAsm"} is used
                // both to find an existing node and to insert a new one.
                object[] path = { omoAssembly.OwnerSchemaName, omoAssembly.Name };
                Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode node = OracleProviderDataExplorerConnectionUtilities.FindChildNode(expConn, noFind, path);
                // An existing node is refreshed without a full reload and selected, and no new
                // item is inserted.
                if (node != null)
                {
                    node.Refresh(false);
                    node.Select();
                    return;
                }
                // CreateNewItem gives a cookie that InsertItem binds to the new node under the
                // category. FindNode later uses the same cookie to fetch that node for selection.
                int cookie = idh.CreateNewItem();
                if (!idh.InsertItem(noFind, typeName, cookie, path))
                {
                    // Builds the dotted name for the error text by appending each part plus a dot
                    // and then dropping the final dot. For example, {"HR", "MyAsm"} becomes
                    // "HR.MyAsm".
                    StringBuilder buffer = new StringBuilder(64);
                    if (path != null)
                    {
                        foreach (object o in path)
                        {
                            buffer.Append(o.ToString());
                            buffer.Append('.');
                        }
                        buffer.Length -= 1;
                    }
                    throw new ApplicationException(String.Format("Failed to add the {0} node of {1} type to Server Explorer.", buffer.ToString(), elem_Assembly));
                }
                node = expConn.FindNode(cookie);
                if (node != null)
                {
                    node.Select();
                    return;
                }
            }
            else if (connectionId.StartsWith("{1.0}"))
            {
                // Connection is in DDEX 1.0
                DataExplorerConnection expConn = DDEX.OracleProviderUtilities.FindExplorerConnection(connectionId);
                if (expConn == null)
                    return;
                // DDEX 1.0 works through a DataViewHierarchyAccessor on the explorer connection's
                // hierarchy, using the same Schemas-view logic as the 2.0 path.
                DataViewHierarchyAccessor accessor = new DataViewHierarchyAccessor(expConn.Hierarchy);
                if (accessor.SelectedDataView == DDEX.OracleServerExplorerDataViews.SchemasView.ToString())
                {
                    noFind = OracleEventCommandHandler.FindChildType(accessor, noFind, "Schemas");
                    if (noFind == noNode)
                        return;
                    noFind = OracleEventCommandHandler.FindChild(accessor, noFind, new object[] { omoAssembly.OwnerSchemaName });
                }
                if (noFind == noNode)
                    return;
                noFind = OracleEventCommandHandler.FindChildType(accessor, noFind, explorerCategory);
                // HierarchyAddOrRefreshNode adds or refreshes the assembly node. Its two out
                // values overwrite explorerCategory and typeName, which are not read again
                // afterwards.
                OracleBaseCommandHandler.HierarchyAddOrRefreshNode(accessor, noFind, explorerCategory, typeName, omoAssembly.Name, omoAssembly.OwnerSchemaName, false, out explorerCategory, out typeName);
                OracleConnectionSupport connectionSupport = accessor.Connection.ConnectionSupport as OracleConnectionSupport;
                // The caller's uilConn is replaced with the connection support's UILConnection;
                // the 2.0 path leaves it unchanged.
                uilConn = connectionSupport.UILConnection;
            }
        }

        /// <summary>
        /// Shows a procedure or function in Server Explorer and opens it for editing. Save and
        /// compile events from the document are routed back to the explorer node.
        /// </summary>
        public static void AddStoredProcedureObjectToSE(ref OracleUILConn uilConn, FunctionProcedureBase omoObj)
        {
            string explorerCategory = null;
            string typeName = null;
            int docType = -1;
            string connectionId = uilConn.Id;
            // Anything that is not a Procedure is treated as a function. docType 39 or 40 is
            // passed to each event handler's AttachEventHandler along with the document.
            if (omoObj.DatabaseObjectType == TypeOfDatabaseObject.Procedure)
            {
                explorerCategory = "Procedures";
                typeName = "Procedure";
                docType = 39;
            }
            else
            {
                explorerCategory = "Functions";
                typeName = "Function";
                docType = 40;
            }

            // The following are vars used for adding nodes and attaching events
            string parent = null;               // node qualifier
            // parent and name receive the node's parent full name and the node's own full name.
            // The event handlers use them to find the node again.
            string name = null;                 // node name
            OracleUILConnCtx uilConnCtx = null;    // conn used by child node(s)
            IOracleProviderDocumentDataEventConnector eventHandlerRO = null;
            int noNode = -1;                        // constant indicating no node
            int noFind = -2;                        // constant indicating no node found

            if (connectionId.StartsWith("{2.0}"))
            {
                // Connection is in DDEX 2.0
                IVsDataExplorerConnection expConn = DDEX2.OracleProviderUtilities.FindExplorerConnection(connectionId);
                if (expConn == null)
                    return;
                OracleProviderConnectionSupport connSupportSvc = ((System.IServiceProvider)expConn.Connection).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                if (connSupportSvc == null)
                    return;
                Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy idh = connSupportSvc.DataViewHierarchy;
                if (idh == null)
                    return;
                if (idh.CurrentView.Name == DDEX2.OracleServerExplorerDataViews.Schemas.ToString())
                {
                    noFind = OracleProviderDataExplorerConnectionUtilities.FindChildType(expConn, noFind, "Schemas");
                    if (noFind == noNode)
                        return;
                    noFind = OracleProviderDataExplorerConnectionUtilities.FindChild(expConn, noFind, new object[] { omoObj.OwnerSchemaName });
                }
                if (noFind == noNode)
                    return;
                noFind = OracleProviderDataExplorerConnectionUtilities.FindChildType(expConn, noFind, explorerCategory);
                if (noFind == noNode)
                    return;
                object[] path = { omoObj.OwnerSchemaName, omoObj.Name };
                Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode node = OracleProviderDataExplorerConnectionUtilities.FindChildNode(expConn, noFind, path);
                // A node that is not found is inserted under the category by cookie and selected.
                // If it still cannot be found after insertion, the method returns before any
                // document opens. A failed insert throws.
                if (node == null)
                {
                    int cookie = idh.CreateNewItem();
                    if (!idh.InsertItem(noFind, typeName, cookie, path))
                    {
                        throw new Exception(string.Format("Could not insert the {0} procedure into the hierarchy!", omoObj.Name));
                    }
                    node = expConn.FindNode(cookie);
                    if (node == null)
                        return;
                    node.Select();
                }
                else
                {
                    node.Refresh();
                    node.Select();
                }
                // The node's parent and full names are captured here so that the refresh, save and
                // compile handlers can locate the same node later.
                parent = node.Parent.FullName;
                name = node.FullName;

                // The document runs on the connection context of the object's owner schema.
                uilConnCtx = (connSupportSvc).GetOracleUILConnectionCtx(omoObj.OwnerSchemaName);
                // Attach required events for document
                eventHandlerRO = new OracleProviderRefreshObjectEventCommandHandler(expConn, parent, name);

                // The refresh handler is given to LaunchDocWindow directly. The save and compile
                // handlers are attached only when a document object comes back.
                OracleUILMethodDoc methodDoc = OracleUILMethodDoc.LaunchDocWindow(omoObj, uilConnCtx, null, false, false, eventHandlerRO);
                if (methodDoc != null)
                {
                    IOracleProviderDocumentDataEventConnector eventHandlerS = new OracleProviderSaveObjectEventCommandHandler(expConn, parent, name);
                    eventHandlerS.AttachEventHandler(methodDoc, docType);
                    IOracleProviderDocumentDataEventConnector eventHandlerC = new OracleProviderCompileObjectEventCommandHandler(expConn, parent, name);
                    eventHandlerC.AttachEventHandler(methodDoc, docType);
                }
            }
            else if (connectionId.StartsWith("{1.0}"))
            {
                // Connection is in DDEX 1.0
                DataExplorerConnection expConn = DDEX.OracleProviderUtilities.FindExplorerConnection(connectionId);
                if (expConn == null)
                    return;
                DataViewHierarchyAccessor accessor = new DataViewHierarchyAccessor(expConn.Hierarchy);
                if (accessor.SelectedDataView == DDEX.OracleServerExplorerDataViews.SchemasView.ToString())
                {
                    noFind = OracleEventCommandHandler.FindChildType(accessor, noFind, "Schemas");
                    if (noFind == noNode)
                        return;
                    noFind = OracleEventCommandHandler.FindChild(accessor, noFind, new object[] { omoObj.OwnerSchemaName });
                }
                if (noFind == noNode)
                    return;
                // The DDEX 1.0 path continues only when HierarchyAddOrRefreshNode returns true,
                // and in that case it also fills parent and name for the handlers.
                noFind = OracleEventCommandHandler.FindChildType(accessor, noFind, explorerCategory);
                // Create node in SE
                if (OracleBaseCommandHandler.HierarchyAddOrRefreshNode(accessor, noFind, explorerCategory, typeName, omoObj.Name, omoObj.OwnerSchemaName, false, out parent, out name))
                {
                    OracleConnectionSupport connectionSupport = accessor.Connection.ConnectionSupport as OracleConnectionSupport;
                    // The caller's uilConn is replaced with this connection's UILConnection, and
                    // the owner's context is taken for the document.
                    uilConn = connectionSupport.UILConnection;
                    uilConnCtx = connectionSupport.GetOracleUILConnectionCtx(omoObj.OwnerSchemaName);
                    // Attach required events for document
                    eventHandlerRO = new OracleRefreshObjectEventCommandHandler(accessor, parent, name);
                    // The same document and handler wiring as the 2.0 path, but with the DDEX 1.0
                    // command handler types built on the accessor.
                    OracleUILMethodDoc methodDoc = OracleUILMethodDoc.LaunchDocWindow(omoObj, uilConnCtx, null, false, false, eventHandlerRO);
                    if (methodDoc != null)
                    {
                        IOracleProviderDocumentDataEventConnector eventHandlerS = new OracleSaveObjectEventCommandHandler(accessor, parent, name);
                        eventHandlerS.AttachEventHandler(methodDoc, docType);
                        IOracleProviderDocumentDataEventConnector eventHandlerC = new OracleCompileObjectEventCommandHandler(accessor, parent, name);
                        eventHandlerC.AttachEventHandler(methodDoc, docType);
                    }
                }
            }
        }
    }
}
