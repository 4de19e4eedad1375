/*
 * Supplies the context-menu commands for function nodes through one shared handler instance.
 * Initialize fills a dictionary that maps command IDs to delegates, and each delegate builds an
 * OracleProviderViewMenuCommand for a given item. Creating a PL/SQL function runs the method
 * dialog, inserts the new node or refreshes the existing one, and opens an editor with refresh,
 * save and compile handlers tied to the node's paths. Creating a .NET function runs the deployment
 * wizard on the existing connection. Its menu entry goes through a version builder and carries a
 * status handler that enables it only for DBA-role connections.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel.Design;

using System.Data;
using System.Data.Common;

using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Oracle;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderFunctionsCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Built once when the type is first used and returned by Instance. The constructor is
        /// still public, so other instances can exist.
        /// </summary>
        private static OracleProviderFunctionsCommandHandler m_vInstance = new OracleProviderFunctionsCommandHandler();

        public OracleProviderFunctionsCommandHandler() : base() { }

        public static OracleProviderFunctionsCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        /// <summary>
        /// Replaces the dictionary on every call, so calling it again drops any entries added
        /// earlier. It adds two entries, one per function command.
        /// </summary>
        public override void Initialize()
        {
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // The PL/SQL command gets only an execute handler. It has no status handler, so
            // nothing here enables or disables it.
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSatCmd.cmdidFunction),
                delegate(
                    int itemId,
                    IVsDataViewHierarchy viewHierarchy,
                    CommandID command)
                {
                    return new OracleProviderViewMenuCommand(
                        itemId,
                        viewHierarchy,
                        command,
                        new OracleProviderCommandHandler(OnCreatePlSqlFunction));
                });


            // The inner builder is wrapped in an OracleProviderViewCommandVersionBuilder together
            // with the string "10.2.0.0.0". The dictionary stores the wrapper's
            // CreateViewMenuCommand, not the inner delegate.
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSatCmd.cmdidDotNetFunction),
                new OracleProviderViewMenuCommandBuilderDelegate(
                    new OracleProviderViewCommandVersionBuilder(
                        delegate(
                            int itemId,
                            IVsDataViewHierarchy viewHierarchy,
                            CommandID command)
                        {
                            // The first handler is the status update and the second is the execute
                            // action.
                            return new OracleProviderViewMenuCommand(
                                itemId,
                                viewHierarchy,
                                command,
                                new OracleProviderCommandHandler(OnUpdateCommandStatus),
                                new OracleProviderCommandHandler(OnCreateDotNetFunction));
                        },
                        "10.2.0.0.0",
                        null).CreateViewMenuCommand));


     }

        /// <summary>
        /// Creates a PL/SQL function from the clicked item. The connection context is scoped to
        /// that item's owner schema, and the method dialog runs on it. When the function is
        /// created, the new node is found or inserted and the function editor opens.
        /// </summary>
        private void OnCreatePlSqlFunction(OracleProviderViewMenuCommand command)
        {
            string methodName = "OracleProviderFunctionsCommandHandler.OnCreatePlSqlFunction";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.METHOD_ENTRY,
                    methodName,
                    "Begin launching function designer to create a new PL/SQL function",
                    0,
                    null);

                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                // The owner schema comes from the clicked item, so the dialog creates the function
                // in that item's schema.
                string ownerSchemaName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(explorerConnection, command.ItemId);
                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(ownerSchemaName);
                OracleUILMethodDialog dlg = new OracleUILMethodDialog(connCtx, true);
                dlg.Run();
                Function newFunction = dlg.Function;
                if (newFunction != null && newFunction.State == ObjectState.Created)
                {
                    OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.INFO,
                        methodName,
                        string.Format("Adding the function node {0}.{1} to Server Explorer",
                                newFunction.OwnerSchemaName,
                                newFunction.Name),
                        0,
                        null);

                    // The key order is owner first, then name. FindChild and InsertItem both
                    // receive this same array to identify the function node.
                    object[] nameValues = new object[]{newFunction.OwnerSchemaName, newFunction.Name};

                    int childItemId = OracleProviderDataExplorerConnectionUtilities.FindChild(explorerConnection, command.ItemId, nameValues);
                    IVsDataExplorerNode functionNode;
                    // When the node is missing, a new item id is allocated and inserted under the
                    // clicked item as a "Function" node. If the insert fails or throws,
                    // functionNode stays null and the code below falls back to the parent.
                    if (childItemId == OracleProviderDataExplorerConnectionUtilities.ITEM_NOT_FOUND)
                    {
                        childItemId = command.ViewHierarchy.CreateNewItem();
                        try
                        {
                            if (!command.ViewHierarchy.InsertItem(command.ItemId, "Function", childItemId, nameValues))
                            {
                                functionNode = null;
                            }
                            else
                            {
                                functionNode = explorerConnection.FindNode(childItemId);
                                functionNode.Select();
                            }
                        }
                        catch (Exception x)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(
                                OracleVSTraceMsgType.EXCEPTION,
                                methodName,
                                "Exception occurred while inserting function node",
                                0,
                                x);
                            functionNode = null;
                        }
                    }
                    else
                    {
                        functionNode = explorerConnection.FindNode(childItemId);
                        functionNode.Refresh();
                        functionNode.Select();
                    }

                    string parentPath, nodePath;
                    // When the node exists, parentPath is its parent's full name and nodePath is
                    // its own. Otherwise parentPath is the clicked item's full name and nodePath
                    // is null. For example, a failed insert under a Functions folder yields that
                    // folder's path and null.
                    if (functionNode != null)
                    {
                        parentPath = functionNode.Parent.FullName;
                        nodePath = functionNode.FullName;
                    }
                    else
                    {
                        functionNode = explorerConnection.FindNode(command.ItemId);
                        parentPath = functionNode.FullName;
                        nodePath = null;
                    }

                    // The refresh handler gets the same paths, so the editor can refresh the same
                    // node or parent as the save and compile handlers.
                    OracleProviderRefreshObjectEventCommandHandler refreshHandler = new OracleProviderRefreshObjectEventCommandHandler(explorerConnection, parentPath, nodePath);

                    OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.INFO,
                        methodName,
                        string.Format("Launching the editor with the function : {0}.{1}",
                                newFunction.OwnerSchemaName,
                                newFunction.Name),
                        0,
                        null);

                    OracleUILMethodDoc ddWin = OracleUILMethodDoc.LaunchDocWindow(
                        newFunction,
                        connCtx,
                        null,
                        false,
                        false,
                        refreshHandler);

                    // Save and compile handlers are attached only when a window was returned. Both
                    // attach to the same cmdidSaveProjectItem command.
                    if (ddWin != null)
                    {
                        OracleProviderSaveObjectEventCommandHandler saveHandler = new OracleProviderSaveObjectEventCommandHandler(explorerConnection, parentPath, nodePath);
                        saveHandler.AttachEventHandler(ddWin, (int)OracleVSGCmd.cmdidSaveProjectItem);

                        OracleProviderCompileObjectEventCommandHandler compileHandler = new OracleProviderCompileObjectEventCommandHandler(explorerConnection, parentPath, nodePath);
                        compileHandler.AttachEventHandler(ddWin, (int)OracleVSGCmd.cmdidSaveProjectItem);
                    }
                }
            }
            catch (Exception x)
            {
                // A user cancellation ends silently with no message. Unlike the AWR handler, no
                // cancel flag is set here.
                OracleIntEx oie = x as OracleIntEx;
                if (oie == null || oie.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(x);
                    OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.EXCEPTION,
                        methodName,
                        "Exception when launching function designer to create a new PL/SQL function",
                        0,
                        x);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                  x.Message, 0U,
                                                  OracleVSGMsgBoxBtns.Ok,
                                                  OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.METHOD_EXIT,
                    methodName,
                    "End launching function designer to create a new PL/SQL function",
                    0,
                    null);
            }
        }

        /// <summary>
        /// Runs the CLR deployment wizard on the connection's UIL connection directly. No owner
        /// schema or connection context is derived from the clicked item.
        /// </summary>
        private void OnCreateDotNetFunction(OracleProviderViewMenuCommand command)
        {
            string methodName = "OracleProviderFunctionsCommandHandler.OnCreateDotNetFunction";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.METHOD_ENTRY,
                    methodName,
                    "Begin launching .NET Deployment wizard to create a new .NET function",
                    0,
                    null);

                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                OracleUILCLRWizard wizDotNetDeploy = new OracleUILCLRWizard();

                wizDotNetDeploy.Conn = connSupport.UILConnection;
                // Skip the connection page since the VS data connection this connection context was created from already has the needed information.
                ((OracleUIVCLRWizard)wizDotNetDeploy.UIVDialog).SkipConnectionPage = true;
                wizDotNetDeploy.Run();
            }
            catch (Exception x)
            {
                OracleIntEx oie = x as OracleIntEx;
                if (oie == null || oie.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(x);
                    OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.EXCEPTION,
                        methodName,
                        "Exception when launching .NET Deployment wizard to create a new .NET function",
                        0,
                        x);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                    x.Message, 0U,
                                                        OracleVSGMsgBoxBtns.Ok,
                                                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.METHOD_EXIT,
                    methodName,
                    "End launching .NET Deployment wizard to create a new .NET function",
                    0,
                    null);
            }
        }

        /// <summary>
        /// Only the .NET function command is affected. Any other command id returns without
        /// changing Enabled.
        /// </summary>
        private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
        {
            IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
            IVsDataExplorerNode selectedNode = explorerConnection.FindNode(command.ItemId);

            OracleProviderConnectionSupport connSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
            if (command.CommandID.ID == (int)OracleRESSatCmd.cmdidDotNetFunction)
            {
                // The command is enabled only when the connection's role is exactly Dba. Any other
                // role, such as a normal user connection, disables it.
                if (connSupport.UILConnection.OmoConn.Role != DBAPrivilegeType.Dba)
                {
                    command.Enabled = false;
                    return;
                }
                else
                {
                    command.Enabled = true;
                    return;
                }
            }
        }


    }
}
