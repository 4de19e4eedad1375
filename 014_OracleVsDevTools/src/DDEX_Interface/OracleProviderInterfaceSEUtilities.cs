/*
 * Makes a stored procedure, function or assembly appear and be selected in Server Explorer under
 * its owner schema, then opens an editor for procedures and functions. The connection id's prefix
 * picks one of two code paths, "{2.0}" through the DDEX2 helpers and "{1.0}" through the DDEX
 * helpers. An id with neither prefix does nothing. Each path walks down from the start position,
 * optionally through Schemas and the owner schema, then to the object type folder, and returns
 * quietly whenever a step reports -1. For procedures and functions, the editor window gets a
 * refresh connector at launch and save and compile handlers afterward, all built from the node's
 * parent and own full names.
 */
using System;
using System.Resources;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.PlatformUI;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextTemplating;
using Microsoft.VisualStudio.TextTemplating.Interop;
using System.Xml.Serialization;
using Oracle.Management.Omo;
using Oracle.Management.Util;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser.Nodes;
using Microsoft.Data.ConnectionUI;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.PropertyPage;
using Microsoft.VisualStudio.Data.Framework;
using Oracle.VsDevTools;
using DDEXScriptSupportLangImpl;

namespace Oracle.VsDevTools.DDEX_Interface
{
    class OracleProviderInterfaceSEUtilities
    {
        public OracleProviderInterfaceSEUtilities()
        {
        }
        /// <summary>
        /// uilConn is by reference because the "{1.0}" path replaces it with the connection
        /// support's UIL connection. The "{2.0}" path leaves it unchanged.
        /// </summary>
        public static void AddStoredProcedureObjectToSE(ref OracleUILConn uilConn, Oracle.Management.Omo.FunctionProcedureBase omoObj)
        {
            string omoObjTypeName = null;
            string hierNodeTypeName = null;
            int command = -1;
            string uilConnId = uilConn.Id;
            // Any object type other than Procedure is handled as a function, choosing the
            // Functions folder, the Function node type and the stored-function menu command.
            if (omoObj.DatabaseObjectType == TypeOfDatabaseObject.Procedure)
            {
                omoObjTypeName = "Procedures";
                hierNodeTypeName = "Procedure";
                command = (int)OracleContextMenu.StoredProcedure;
            }
            else
            {
                omoObjTypeName = "Functions";
                hierNodeTypeName = "Function";
                command = (int)OracleContextMenu.StoredFunction;
            }
            string nodeFullName = null;
            string lastNodeUID = null;
            OracleUILConnCtx uilConnCtx = null;
            IOracleProviderDocumentDataEventConnector connector = null;
            int errIfNotFoundVal = -1;
            // Starts at -2, which differs from the -1 not-found value. When the Schemas steps are
            // skipped, the check that follows them still passes and the type folder search begins
            // from this start value.
            int lastHierChildValInPath = -2;
            if (uilConnId.StartsWith("{2.0}"))
            {
                IVsDataExplorerConnection conn = DDEX2.OracleProviderUtilities.FindExplorerConnection(uilConnId);
                if (conn == null)
                    return;
                // The global view hierarchy is mapped to the one for this connection. If none
                // exists yet, expanding the connection node is tried once, and the method gives up
                // if there is still none.
                IVsDataViewHierarchy viewHierarchy = DDEX2.OracleProviderViewSupport.GlobalViewHierarchy;
                if (viewHierarchy != null)
                {
                    viewHierarchy = viewHierarchy.GetOtherViewHierarchy(conn);
                }
                else
                {
                    conn.ConnectionNode.Expand();
                    viewHierarchy = DDEX2.OracleProviderViewSupport.GlobalViewHierarchy;
                    if (viewHierarchy != null)
                        viewHierarchy = viewHierarchy.GetOtherViewHierarchy(conn);
                    else
                        return;
                }
                // Only the Schemas view nests objects under a Schemas folder and a per-schema
                // node. In other views the search goes straight to the type folder.
                if (viewHierarchy.CurrentView.Name == DDEX2.OracleServerExplorerDataViews.Schemas.ToString())
                {
                    lastHierChildValInPath = DDEX2.OracleProviderDataExplorerConnectionUtilities.FindChildType(conn, lastHierChildValInPath, "Schemas");
                    if (lastHierChildValInPath == errIfNotFoundVal)
                        return;
                    lastHierChildValInPath = DDEX2.OracleProviderDataExplorerConnectionUtilities.FindChild(conn, lastHierChildValInPath, new object[] { omoObj.OwnerSchemaName });
                }
                if (lastHierChildValInPath == errIfNotFoundVal)
                    return;
                lastHierChildValInPath = DDEX2.OracleProviderDataExplorerConnectionUtilities.FindChildType(conn, lastHierChildValInPath, omoObjTypeName);
                if (lastHierChildValInPath == errIfNotFoundVal)
                    return;
                // A node's identity is the pair of owner schema and object name, used both to find
                // an existing node and to insert a new one.
                object[] UIDs = new object[] { omoObj.OwnerSchemaName, omoObj.Name };
                IVsDataExplorerNode node = DDEX2.OracleProviderDataExplorerConnectionUtilities.FindChildNode(conn, lastHierChildValInPath, UIDs);
                // A missing node is created and inserted under the type folder. An insertion
                // failure throws instead of returning quietly like the lookup steps do.
                if (node == null)
                {
                    int nodeID = viewHierarchy.CreateNewItem();
                    if (!viewHierarchy.InsertItem(lastHierChildValInPath, hierNodeTypeName, nodeID, UIDs))
                    {
                        throw new Exception(String.Format("Could not insert the {0} procedure into the hierarchy!", omoObj.Name));
                    }
                    node = conn.FindNode(nodeID);
                    if (node != null)
                        node.Select();
                }
                else
                {
                    // An existing node is refreshed before selection so it reflects the object
                    // just saved to the database.
                    node.Refresh();
                    node.Select();
                }
                // The parent's full name and the node's own full name identify the tree location
                // for the refresh, save and compile handlers created below.
                nodeFullName = node.Parent.FullName;
                lastNodeUID = node.FullName;
                IVsDataConnection vsDataConn = conn.Connection;
                DDEX2.OracleProviderConnectionSupport oconnSupport = vsDataConn.GetService(typeof(IVsDataConnectionSupport)) as DDEX2.OracleProviderConnectionSupport;
                // The editor runs against the connection context of the object's owner schema, not
                // the connection's default schema.
                uilConnCtx = oconnSupport.GetOracleUILConnectionCtx(omoObj.OwnerSchemaName);
                connector = new DDEX2.OracleProviderRefreshObjectEventCommandHandler(conn, nodeFullName, lastNodeUID);
                // The refresh connector is handed over at launch. The save and compile handlers
                // are attached only when a document window is actually returned, each tagged with
                // the menu command chosen at the top.
                OracleUILMethodDoc pkgDoc = (OracleUILMethodDoc)OracleUILMethodDoc.LaunchDocWindow(omoObj, uilConnCtx, null, false, false, connector);
                if (pkgDoc != null)
                {
                    IOracleProviderDocumentDataEventConnector connector1 = new DDEX2.OracleProviderSaveObjectEventCommandHandler(conn, nodeFullName, lastNodeUID);
                    connector1.AttachEventHandler(pkgDoc, (int)command);
                    IOracleProviderDocumentDataEventConnector connector2 = new DDEX2.OracleProviderCompileObjectEventCommandHandler(conn, nodeFullName, lastNodeUID);
                    connector2.AttachEventHandler(pkgDoc, (int)command);
                }
            }
            else if (uilConnId.StartsWith("{1.0}"))
            {
                // This path uses the DDEX accessor API, where HierarchyAddOrRefreshNode combines
                // the lookup, insert and refresh steps that the "{2.0}" path performs separately.
                DataExplorerConnection conn = DDEX.OracleProviderUtilities.FindExplorerConnection(uilConnId);
                if (conn == null)
                    return;
                DataViewHierarchyAccessor viewHierarchy = new DataViewHierarchyAccessor(conn.Hierarchy);
                if (viewHierarchy.SelectedDataView == DDEX.OracleServerExplorerDataViews.SchemasView.ToString())
                {
                    lastHierChildValInPath = DDEX.OracleEventCommandHandler.FindChildType(viewHierarchy, lastHierChildValInPath, "Schemas");
                    if (lastHierChildValInPath == errIfNotFoundVal)
                        return;
                    lastHierChildValInPath = DDEX.OracleEventCommandHandler.FindChild(viewHierarchy, lastHierChildValInPath, new object[] { omoObj.OwnerSchemaName });
                }
                if (lastHierChildValInPath == errIfNotFoundVal)
                    return;
                lastHierChildValInPath = DDEX.OracleEventCommandHandler.FindChildType(viewHierarchy, lastHierChildValInPath, omoObjTypeName);
                // No editor is opened and uilConn is not replaced unless the add-or-refresh call
                // reports success.
                if (DDEX.OracleBaseCommandHandler.HierarchyAddOrRefreshNode(viewHierarchy, lastHierChildValInPath, omoObjTypeName, hierNodeTypeName, omoObj.Name, omoObj.OwnerSchemaName, false, out nodeFullName, out lastNodeUID))
                {
                    DDEX.OracleConnectionSupport oconnSupport = viewHierarchy.Connection.ConnectionSupport as DDEX.OracleConnectionSupport;
                    uilConn = oconnSupport.UILConnection;
                    uilConnCtx = oconnSupport.GetOracleUILConnectionCtx(omoObj.OwnerSchemaName);
                    connector = new DDEX.OracleRefreshObjectEventCommandHandler(viewHierarchy, nodeFullName, lastNodeUID);
                    OracleUILMethodDoc pkgDoc = (OracleUILMethodDoc)OracleUILMethodDoc.LaunchDocWindow(omoObj, uilConnCtx, null, false, false, connector);
                    if (pkgDoc != null)
                    {
                        IOracleProviderDocumentDataEventConnector connector1 = new DDEX.OracleSaveObjectEventCommandHandler(viewHierarchy, nodeFullName, lastNodeUID);
                        connector1.AttachEventHandler(pkgDoc, (int)command);
                        IOracleProviderDocumentDataEventConnector connector2 = new DDEX.OracleCompileObjectEventCommandHandler(viewHierarchy, nodeFullName, lastNodeUID);
                        connector2.AttachEventHandler(pkgDoc, (int)command);
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same lookup and insert path as AddStoredProcedureObjectToSE but only places
        /// and selects the Assemblies node. No editor window or event handlers are involved.
        /// </summary>
        public static void AddAssemblyObjectToSE(ref OracleUILConn uilConn, Oracle.Management.Omo.Assembly omoAssembly)
        {
            string omoObjTypeName = null;
            string hierNodeTypeName = null;
            string uilConnId = uilConn.Id;
            omoObjTypeName = "Assemblies";
            hierNodeTypeName = "Assembly";
            int errIfNotFoundVal = -1;
            int lastHierChildValInPath = -2;
            if (uilConnId.StartsWith("{2.0}"))
            {
                IVsDataExplorerConnection conn = DDEX2.OracleProviderUtilities.FindExplorerConnection(uilConnId);
                if (conn == null)
                    return;
                IVsDataViewHierarchy viewHierarchy = DDEX2.OracleProviderViewSupport.GlobalViewHierarchy;
                if (viewHierarchy != null)
                {
                    viewHierarchy = viewHierarchy.GetOtherViewHierarchy(conn);
                }
                else
                {
                    conn.ConnectionNode.Expand();
                    viewHierarchy = DDEX2.OracleProviderViewSupport.GlobalViewHierarchy;
                    if (viewHierarchy != null)
                        viewHierarchy = viewHierarchy.GetOtherViewHierarchy(conn);
                    else
                        return;
                }
                if (viewHierarchy.CurrentView.Name == DDEX2.OracleServerExplorerDataViews.Schemas.ToString())
                {
                    lastHierChildValInPath = DDEX2.OracleProviderDataExplorerConnectionUtilities.FindChildType(conn, lastHierChildValInPath, "Schemas");
                    if (lastHierChildValInPath == errIfNotFoundVal)
                        return;
                    lastHierChildValInPath = DDEX2.OracleProviderDataExplorerConnectionUtilities.FindChild(conn, lastHierChildValInPath, new object[] { omoAssembly.OwnerSchemaName });
                }
                if (lastHierChildValInPath == errIfNotFoundVal)
                    return;
                lastHierChildValInPath = DDEX2.OracleProviderDataExplorerConnectionUtilities.FindChildType(conn, lastHierChildValInPath, omoObjTypeName);
                if (lastHierChildValInPath == errIfNotFoundVal)
                    return;
                object[] uids = new object[] { omoAssembly.OwnerSchemaName, omoAssembly.Name };
                IVsDataExplorerNode node = DDEX2.OracleProviderDataExplorerConnectionUtilities.FindChildNode(conn, lastHierChildValInPath, uids);
                if (node == null)
                {
                    int nodeID = viewHierarchy.CreateNewItem();
                    // On failure the message joins the identity parts with dots. For example,
                    // {"HR", "ASM1"} builds "HR.ASM1." and then drops the trailing dot.
                    if (!viewHierarchy.InsertItem(lastHierChildValInPath, hierNodeTypeName, nodeID, uids))
                    {
                        StringBuilder uidsStr = new StringBuilder(64);
                        if (uids != null)
                        {
                            foreach (object uid in uids)
                            {
                                uidsStr.Append(uid.ToString());
                                uidsStr.Append('.');
                            }
                            // uids always holds two elements here, so there is always a trailing
                            // dot to remove.
                            uidsStr.Length -= 1;
                        }
                        throw new System.ApplicationException(string.Format("Failed to add the {0} node of {1} type to Server Explorer.", uidsStr.ToString(), "Assembly"));
                    }
                    node = conn.FindNode(nodeID);
                    if (node != null)
                        node.Select();
                }
                else
                {
                    // Refresh(false) is passed explicitly here, while the procedure path calls the
                    // parameterless Refresh.
                    node.Refresh(false);
                    node.Select();
                }
            }
            else if (uilConnId.StartsWith("{1.0}"))
            {
                DataExplorerConnection conn = DDEX.OracleProviderUtilities.FindExplorerConnection(uilConnId);
                if (conn == null)
                    return;
                DataViewHierarchyAccessor viewHierarchy = new DataViewHierarchyAccessor(conn.Hierarchy);
                if (viewHierarchy.SelectedDataView == DDEX.OracleServerExplorerDataViews.SchemasView.ToString())
                {
                    lastHierChildValInPath = DDEX.OracleEventCommandHandler.FindChildType(viewHierarchy, lastHierChildValInPath, "Schemas");
                    if (lastHierChildValInPath == errIfNotFoundVal)
                        return;
                    lastHierChildValInPath = DDEX.OracleEventCommandHandler.FindChild(viewHierarchy, lastHierChildValInPath, new object[] { omoAssembly.OwnerSchemaName });
                }
                if (lastHierChildValInPath == errIfNotFoundVal)
                    return;
                lastHierChildValInPath = DDEX.OracleEventCommandHandler.FindChildType(viewHierarchy, lastHierChildValInPath, omoObjTypeName);
                String nodeFullName;
                String lastNodeUID;
                // The success flag and both name outputs are ignored. uilConn is replaced from the
                // connection support whatever the result.
                DDEX.OracleBaseCommandHandler.HierarchyAddOrRefreshNode(viewHierarchy, lastHierChildValInPath, omoObjTypeName, hierNodeTypeName, omoAssembly.Name, omoAssembly.OwnerSchemaName, false, out nodeFullName, out lastNodeUID);
                DDEX.OracleConnectionSupport oconnSupport = viewHierarchy.Connection.ConnectionSupport as DDEX.OracleConnectionSupport;
                uilConn = oconnSupport.UILConnection;
            }
        }
    }
}
