/*
 * Builds and runs the Server Explorer commands for a procedures node. Initialize maps command ID
 * 23 to a builder for the PL/SQL procedure dialog. It maps command ID 24, through a version
 * builder given "10.2.0.0.0", to the .NET deployment wizard, with a status handler that enables it
 * only for a SysDBA connection. After a PL/SQL procedure is created, the handler finds or inserts
 * its node, selects it and opens an editor with refresh, save and compile callbacks. Both create
 * handlers log entry and exit and show failures in a message box, except when the user cancels.
 */
using System;
using System.Collections.Generic;
using Oracle.VsDevTools.DDEX2;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Initialize must run before the inherited m_vCommandBuilderDictionary is read, because that
    /// call is what creates it.
    /// </summary>
    internal class OracleProviderProceduresCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// The shared instance is built when the type initializes, but the public constructor still
        /// lets callers create separate instances, each with its own dictionary.
        /// </summary>
        private static OracleProviderProceduresCommandHandler m_vInstance = new OracleProviderProceduresCommandHandler();

        public static OracleProviderProceduresCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        public OracleProviderProceduresCommandHandler() { }

        public override void Initialize()
        {
            // Each call replaces the dictionary instead of adding to it, so calling Initialize
            // twice does not hit Dictionary.Add's duplicate-key exception.
            m_vCommandBuilderDictionary = new Dictionary<System.ComponentModel.Design.CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // Command 23 gets only an execute handler, so no status callback changes its Enabled
            // state here.
            m_vCommandBuilderDictionary.Add(new System.ComponentModel.Design.CommandID(OracleRESSat.guidCmdSet, 23),
                new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, System.ComponentModel.Design.CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                     new OracleProviderCommandHandler(OnCreatePlSqlProcedure));
                }
                ));

            // .NET Procedure specific 
            // Create a command that is available only when the DB supports .NET stored procedures (Oracle 10.2 or later)
            m_vCommandBuilderDictionary.Add(new System.ComponentModel.Design.CommandID(OracleRESSat.guidCmdSet, 24),
                new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(
                    new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, System.ComponentModel.Design.CommandID command)
                    {
                        // OnUpdateCommandStatus sets the command's Enabled flag from the
                        // connection role, and OnCreateDotNetProcedure runs the wizard.
                        return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                            new OracleProviderCommandHandler(OnUpdateCommandStatus),
                            new OracleProviderCommandHandler(OnCreateDotNetProcedure));
                    }
                ),
                "10.2.0.0.0",
                null).CreateViewMenuCommand));
        }

        /// <summary>
        /// Runs the create-method dialog, then joins the new procedure into the explorer tree and
        /// opens it for editing.
        /// </summary>
        private void OnCreatePlSqlProcedure(OracleProviderViewMenuCommand command)
        {
            string source = "OracleProviderProceduresCommandHandler.OnCreatePlSqlProcedure";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, source, "Begin launching procedure designer to create a new PL/SQL procedure", 0, null);
                // Configure the context...
                IVsDataExplorerConnection de = command.ViewHierarchy.ExplorerConnection;
                // The as-cast yields null for any other support type, and the next line would then
                // throw; the outer catch turns that into a message box.
                OracleProviderConnectionSupport csSupport = de.Connection.GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(csSupport.UILConnection.Name);

                // The owner comes from the clicked node's item id, not from the connection.
                string owner = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(de, command.ItemId);

                // Pass in the owner explicitly here, because the Connection Support could be a proxy
                // Connection based on another provider, as it happens in when launching the procedure
                // editor from the Tables Node.
                OracleUILConnCtx connCtx = csSupport.GetOracleUILConnectionCtx(owner);

                // Whether a procedure was created is judged after Run returns, only from the
                // dialog's StoredProcedure property.
                OracleUILMethodDialog createMethod = new OracleUILMethodDialog(connCtx, false);
                createMethod.Run();

                // Some meaning has been derived from the dialog on whether the create
                // method has succeeded.
                Oracle.Management.Omo.StoredProcedure sp = createMethod.StoredProcedure;
                // If the dialog produced no procedure, or its state is not InDatabase, the method
                // adds no node and opens no editor.
                if ((sp != null) && (sp.State == Oracle.Management.Omo.ObjectState.InDatabase))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, source, String.Format("Adding the procedure node {0}.{1} to Server Explorer", sp.OwnerSchemaName, sp.Name), 0, null);
                    // Add the new node and select it...
                    object[] newIdParts = new object[] { sp.OwnerSchemaName, sp.Name };
                    // The child is matched on the pair owner and name; -1 means no loaded child
                    // matches, for example when the folder was never expanded.
                    int newChildNodeId = OracleProviderDataExplorerConnectionUtilities.FindChild(de, command.ItemId, newIdParts);
                    IVsDataExplorerNode newChildNode;
                    // The Procedure node has not been expanded. Need to insert.
                    if (newChildNodeId == -1)
                    {
                        // Create the child Id as per hierarchy item id unknown to dataexplorer
                        newChildNodeId = command.ViewHierarchy.CreateNewItem();
                        // An insert that throws is logged and treated like one that returns false,
                        // so the editor below still opens.
                        try
                        {
                            // Try to insert the item below the current node (can't do it otherwise)
                            if (command.ViewHierarchy.InsertItem(command.ItemId /*parentId*/, "Procedure",
                                newChildNodeId /*child item id*/, newIdParts))
                            {
                                // The node is looked up by the new item id so it can be selected
                                // at once.
                                newChildNode = de.FindNode(newChildNodeId);
                                newChildNode.Select();
                            }
                            else
                            {
                                newChildNode = null;
                            }
                        }
                        catch (Exception x)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, source, "exception occurred while inserting procedure node to hierarchy", 0, x);
                            newChildNode = null;
                        }
                    }
                    else
                    {
                        // The new child already exist, refresh the corresponding node and select it
                        newChildNode = de.FindNode(newChildNodeId);
                        // Refresh makes the existing node show the newly created procedure before
                        // it is selected.
                        newChildNode.Refresh();
                        newChildNode.Select();
                    }

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, source, String.Format("Launching the editor with the procedure : {0}.{1}", sp.OwnerSchemaName, sp.Name), 0, null);
                    // Prepare for refreshing the node ...
                    string parentNodeId;
                    string nodeId;
                    // When no child node is available, the clicked folder node is used instead.
                    // Its full name becomes the parent id and nodeId stays null, so the callbacks
                    // target the folder.
                    if (newChildNode != null)
                    {
                        parentNodeId = newChildNode.Parent.FullName;
                        nodeId = newChildNode.FullName;
                    }
                    else
                    {
                        newChildNode = de.FindNode(command.ItemId);
                        parentNodeId = newChildNode.FullName;
                        nodeId = null;
                    }
                    // Configure the refresh handler...
                    OracleProviderRefreshObjectEventCommandHandler evtsCallback = new OracleProviderRefreshObjectEventCommandHandler(de, parentNodeId, nodeId);

                    // Finally, launch the edit on a parameter node ...
                    OracleUILMethodDoc oDocView = OracleUILMethodDoc.LaunchDocWindow(sp, connCtx, null, false, false, evtsCallback);
                    // LaunchDocWindow can return null, and the save and compile handlers are
                    // attached only when a window exists.
                    if (oDocView != null)
                    {
                        // Also attach events clbck for the Save and Compile operations ...
                        OracleProviderSaveObjectEventCommandHandler evtsCallback2 = new OracleProviderSaveObjectEventCommandHandler(de, parentNodeId, nodeId);
                        evtsCallback2.AttachEventHandler(oDocView, 39);
                        OracleProviderCompileObjectEventCommandHandler evtsCallback3 = new OracleProviderCompileObjectEventCommandHandler(de, parentNodeId, nodeId);
                        evtsCallback3.AttachEventHandler(oDocView, 39);
                    }
                }
            }
            catch (Exception x)
            {
                OracleIntEx intEx = x as OracleIntEx;
                // A UserCancel OracleIntEx is dropped silently. Any other exception, including
                // non-Oracle ones, goes to the debug output, the activity log and a message box
                // showing x.Message.
                if (intEx == null || ! (intEx.ExType == OracleIntExType.UserCancel))
                {
                    OracleSVCDbg.WriteLine(x);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, source, "Exception when launching procedure designer to create a new PL/SQL procedure", 0, x);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        x.Message,
                        0u /*ContextHelpId*/,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                }
                
            }
            finally
            {
                // The exit entry is written on every path, including a cancelled dialog or a
                // handled exception.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, source, "End launching procedure designer to create a new PL/SQL procedure", 0, null);
            }
        }

        /// <summary>
        /// Opens the CLR deployment wizard bound to the explorer connection; the wizard itself does
        /// the deployment.
        /// </summary>
        private void OnCreateDotNetProcedure(OracleProviderViewMenuCommand command)
        {
            string source = "OracleProviderProceduresCommandHandler.OnCreateDotNetProcedure";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, source, "Begin launching .NET Deployment wizard to create a new .NET procedure", 0, null);
                // Configure the context...
                IVsDataExplorerConnection de = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport csSupport = de.Connection.GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(csSupport.UILConnection.Name);

                OracleUILCLRWizard wiz = new OracleUILCLRWizard();
                // The wizard reuses the explorer's connection, which is why its connection page is
                // skipped before Run.
                wiz.Conn = csSupport.UILConnection;
                ((OracleUIVCLRWizard)wiz.UIVDialog).SkipConnectionPage = true;
                wiz.Run();
            }
            catch (Exception x)
            {
                // Same filter as the PL/SQL handler: user cancellation produces no log entry or
                // message.
                OracleIntEx intEx = x as OracleIntEx;
                if (intEx == null || !(intEx.ExType == OracleIntExType.UserCancel))
                {
                    OracleSVCDbg.WriteLine(x);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, source, "Exception when launching .NET Deployment wizard to create a new .NET procedure", 0, x);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        x.Message,
                        0u /*ContextHelpId*/,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, source, "End launching .NET Deployment wizard to create a new .NET procedure", 0, null);
            }

        }

        /// <summary>
        /// Status callback for the .NET procedure command; it only sets Enabled and runs no
        /// database work.
        /// </summary>
        private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
        {
            IVsDataExplorerConnection de = command.ViewHierarchy.ExplorerConnection;
            OracleProviderConnectionSupport csSupport = de.Connection.GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

            // Only command 24 is given this handler in Initialize, and for any other ID, Enabled
            // is left as it was.
            if (command.CommandID.ID == 24)
            {
                // Any role other than SysDBA, including a normal connection, disables the command,
                // and only SysDBA enables it.
                if (csSupport.UILConnection.OmoConn.Role != Oracle.Management.Omo.DBAPrivilegeType.SysDBA)
                {
                    command.Enabled = false;
                }
                else
                {
                    command.Enabled = true;
                }
            }
        }
    }
}
