/*
 * Registers one Server Explorer menu command on AWR snapshot nodes and handles it by running the
 * ADDM task dialog. Initialize fills the inherited command dictionary with a builder whose
 * delegate creates a view menu command bound to OnCreateADDMTask. When invoked, the handler checks
 * for an admin connection, runs the dialog, adds or refreshes an "ADDMTask" node in the
 * "ADDMTasks" group under the snapshot's parent, and opens the ADDM editor. Save and refresh
 * handlers are attached to the editor so the tree can follow later changes. Entry and exit are
 * always written to the activity log, even on early return or error.
 */
using System.Data;
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.EventHandling;
using Microsoft.VisualStudio.Data.Interop;
using System.Security.Permissions;
using Microsoft.VisualStudio;
using Oracle.VsDevTools;
using System.ComponentModel.Design;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data.Services.SupportEntities.CodeGeneration;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Implementation of OracleProviderBaseCommandHandler abstract class for
    /// AWRSnapshot DView right click Create ADDM Task Command. 
    /// </summary>
    internal class OracleProviderAWRSnapshotCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Single shared instance created when the type initializes; the Instance property returns
        /// this same object on every call.
        /// </summary>
        private static OracleProviderAWRSnapshotCommandHandler m_vInstance = new OracleProviderAWRSnapshotCommandHandler();

        public static OracleProviderAWRSnapshotCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        /// <summary>
        /// Constructor to create OracleProviderAWRSnapshotCommandHandler object.
        /// </summary>
        public OracleProviderAWRSnapshotCommandHandler()
            : base()
        {
        }

        /// <summary>
        /// Initialize the dictionary which describing the Command and associated function callback.
        /// pair it into the command builder dictionary.
        /// </summary>
        public override void Initialize()
        {
            // Initialize replaces any earlier dictionary instead of adding to it, so calling it
            // twice leaves only this one entry.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            // Maps command id 114 in the OracleRESSat.guidCmdSet set to a version builder. Its
            // CreateViewMenuCommand produces the menu command, and the anonymous delegate binds it
            // to OnCreateADDMTask for whichever item and hierarchy it is created for.
            m_vCommandBuilderDictionary.Add(new CommandID(
                                                OracleRESSat.guidCmdSet,
                                                114),
                                                new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(
                                                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                                                {
                                                    OracleProviderViewMenuCommand menuCommand = new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                                                        new OracleProviderCommandHandler(this.OnCreateADDMTask));
                                                    return menuCommand;
                                                },
                                                "10.0.0.0.0",
                                                null).CreateViewMenuCommand));
        }

        /// <summary>
        /// Handles the menu click. It resolves the connection and clicked node, refuses non-admin
        /// connections, runs the dialog, updates the explorer tree, and launches the editor. Every
        /// exception is caught here, so nothing escapes to the shell.
        /// </summary>
        private void OnCreateADDMTask(OracleProviderViewMenuCommand command)
        {
            string sFunctionName = "OracleProviderAWRSnapshotCommandHandler.OnCreateADDMTask";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sFunctionName,
                    "Begin launching ADDM Task dialog to create a new ADDM Task object", 0, null);

                // The connection-support service is fetched with an "as" cast; its UIL connection
                // and context supply both the tracing name and the connection passed to the dialog
                // and editor.
                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connectionSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport))
                    as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(
                    connectionSupport.UILConnection.Name);
                OracleUILConnCtx uilSchemaConn = 
                    connectionSupport.GetOracleUILConnectionCtx(null);
                IVsDataExplorerNode clickedOnNode = explorerConnection.FindNode(command.ItemId);
                // The first part of the clicked node's identifier is read as the owner schema and
                // passed to the dialog.
                IVsDataObjectIdentifier identifier = clickedOnNode.Object.Identifier;
                String clickedOnOwner = identifier[0] as string;
                // Without an admin connection, the method shows a message and returns before any
                // dialog opens; the finally block still logs the exit.
                if (!uilSchemaConn.UILConn.IsAdminConn)
                {
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        OracleSVCRes.GetString(OracleRESStr.MsgNotDBAConnection), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    return;
                }
                
                OracleUILADDMTaskDialog addmTaskDialog = new OracleUILADDMTaskDialog(uilSchemaConn, clickedOnOwner);
                addmTaskDialog.Run();

                // Once the dialog closed, look for the ADDM Task object. If it is null, 
                // then the user cancelled out of the dialog, don't create anything.
                ADDMTask newADDMTask = addmTaskDialog.ADDMTask;
                if (newADDMTask != null)
                {

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, sFunctionName,
                            string.Format("Adding the ADDM node {0}.{1} to Server Explorer",
newADDMTask.OwnerSchemaName,
newADDMTask.Name), 0, null);

                    // Identifier layout matches what FindChild and InsertItem compare against: [0]
                    // owner schema, [1] task name.
                    object[] nodeIdentifier = new object[2];
                    nodeIdentifier[0] = newADDMTask.OwnerSchemaName;
                    nodeIdentifier[1] = newADDMTask.Name;
                    // When the parent id is -1 or no "ADDMTasks" group is found, nothing further
                    // runs, including the editor launch, even though the task was created.
                    if (clickedOnNode.Parent.ItemId != -1)
                    {
                        int groupId = OracleProviderDataExplorerConnectionUtilities.FindChildType(explorerConnection,
                            clickedOnNode.Parent.ItemId, "ADDMTasks");
                        int childId = -1;
                        if (groupId != -1)
                        {
                            childId = OracleProviderDataExplorerConnectionUtilities.FindChild(explorerConnection,
                                groupId, nodeIdentifier);
                            IVsDataExplorerNode newADDMTaskNode;
                            // A child id of -1 means the task has no node yet, so a new item is
                            // allocated and inserted. Otherwise the existing node is refreshed and
                            // selected, as when a task with the same owner and name is already
                            // shown.
                            if (childId == -1)
                            {
                                childId = command.ViewHierarchy.CreateNewItem();
                                try
                                {
                                    // If InsertItem returns false or throws, newADDMTaskNode is
                                    // left null, and the path fallback below uses the clicked node
                                    // instead.
                                    if (command.ViewHierarchy.InsertItem(groupId,
                                        "ADDMTask", childId, nodeIdentifier))
                                    {
                                        newADDMTaskNode = explorerConnection.FindNode(childId);
                                        newADDMTaskNode.Select();
                                    }
                                    else
                                        newADDMTaskNode = null;
                                }
                                catch (Exception exception)
                                {
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sFunctionName,
                                        "Exception occurred while inserting AWR Snapshot object", 0, exception);
                                    newADDMTaskNode = null;
                                }
                            }
                            else
                            {
                                newADDMTaskNode = explorerConnection.FindNode(childId);
                                newADDMTaskNode.Refresh();
                                newADDMTaskNode.Select();
                            }
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, sFunctionName,
                                string.Format("Launching the editor with the ADDM Task for task : {0}.{1}",
                                    newADDMTask.OwnerSchemaName, 
                                    newADDMTask.Name), 0, null);

                            string parentPath, nodePath;
                            // Example: after a successful insert, parentPath is the group node's
                            // full name and nodePath is the new task's. On the fallback,
                            // parentPath becomes the clicked snapshot's full name and nodePath is
                            // null.
                            if (newADDMTaskNode != null)
                            {
                                parentPath = newADDMTaskNode.Parent.FullName;
                                nodePath = newADDMTaskNode.FullName;
                            }
                            else
                            {
                                newADDMTaskNode = explorerConnection.FindNode(command.ItemId);
                                parentPath = newADDMTaskNode.FullName;
                                nodePath = null;
                            }

                            // The refresh handler is built before the editor launch, but it is
                            // only attached when Launch returns document data.
                            OracleProviderRefreshObjectEventCommandHandler refreshNodeCommandHandler =
                                new OracleProviderRefreshObjectEventCommandHandler(
                                    explorerConnection,
                                    parentPath,
                                    nodePath);

                            // The same connection context is passed for both connection arguments,
                            // together with the task name and owner from the dialog.
                            OracleUILADDMDocData docData = OracleUILADDMDocData.Launch(uilSchemaConn, 
                                uilSchemaConn, newADDMTask.Name, newADDMTask.OwnerSchemaName, true);
                            if (docData != null)
                            {
                                OracleProviderSaveObjectEventCommandHandler saveNodeCommandHandler = new
                                    OracleProviderSaveObjectEventCommandHandler(
                                        explorerConnection,
                                        parentPath,
                                        nodePath);
                                // Save and refresh handlers are hooked to the same document data
                                // with the same value, 70, so saves in the editor can update the
                                // node at parentPath/nodePath.
                                saveNodeCommandHandler.AttachEventHandler(docData, 70);
                                refreshNodeCommandHandler.AttachEventHandler(docData, 70);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A user-cancel OracleIntEx is dropped quietly. Any other exception is written to
                // the debug output and activity log, and its message is shown in a box.
                OracleIntEx oie = e as OracleIntEx;
                if (oie == null || oie.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(e);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sFunctionName,
                        "Exception when launching ADDM Task dialog to create a new ADDM Task object", 0, e);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sFunctionName,
                    "End launching ADDM Task dialog to create a new ADDM Task object", 0, null);
            }
        }
    }
}
