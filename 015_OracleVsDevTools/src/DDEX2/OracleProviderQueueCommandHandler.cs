/*
 * Handles explorer context-menu commands for queue nodes. Initialize fills the inherited builder
 * dictionary so that each registered CommandID yields an OracleProviderViewMenuCommand bound to a
 * handler here. Each action handler takes the node from the command's item id, reads name and
 * schema from its identifier, refreshes it, fetches and initializes the Queue through the schema's
 * connection context, and then launches OracleUILQueueDesigner on a specific tab. A missing queue,
 * or a deleted or not-exists error code, goes to HandleObjectNotFound. OnUpdateCommandStatus sets
 * visibility from node properties and the admin flag, and Instance exposes one shared handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Defines a class that handles the execution of menu commands defined in the GUIDCMDSET tab
    /// of the Command.vsct file:
    ///     - OracleProviderQueue commands
    /// </summary>
    internal class OracleProviderQueueCommandHandler : OracleProviderBaseCommandHandler
    {
        //Instance
        static OracleProviderQueueCommandHandler m_vInstance = new OracleProviderQueueCommandHandler();


        /// <summary>
        /// Returns the single handler made by the static field initializer, so the dictionary that
        /// Initialize builds on it is shared by every caller that goes through Instance.
        /// </summary>
        public static OracleProviderQueueCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleProviderQueueCommandHandler"/> class.
        /// </summary>
        public OracleProviderQueueCommandHandler()
        {
        }

        /// <summary>
        /// Initializes the command handler.
        /// </summary>
        /// <remarks>
        /// Sets up the menu command factory
        /// </remarks>
        public override void Initialize()
        {
            // Assigns a new dictionary on each call, so Initialize can run again and rebuild the
            // table instead of adding the same keys twice. Each entry is a builder, not a command:
            // its lambda runs per item id and view hierarchy and creates a new
            // OracleProviderViewMenuCommand wrapping the handler for that CommandID.
            this.m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            this.m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidDesignQueue), (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnDesignQueue)); });
            this.m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidManageSubscribers), (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnManageSubscribers)); });
            // This entry alone passes two handlers. OnUpdateCommandStatus is the one that sets
            // Visible and Enabled, and its cmdidManagePropagations branch hides and disables the
            // command unless the connection is an admin connection.
            this.m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidManagePropagations), (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnUpdateCommandStatus)
                                                                                                                                                      , new OracleProviderCommandHandler(this.OnManagePropagations)); });
        }

        /// <summary>
        /// Opens the queue designer on its options tab for the selected node. All exceptions are
        /// caught and logged inside the method, so none reach the menu command that invoked it.
        /// </summary>
        private void OnDesignQueue(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderQueueCommandHandler.OnDesignQueue";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin processing Design Queue command");

                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
                // The 'as' cast yields null if the connection's IVsDataConnectionSupport is not an
                // OracleProviderConnectionSupport. The next statement would then throw and end in
                // the general catch, which only logs the failure.
                OracleProviderConnectionSupport connSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                //Display statements tracing if the Oracle Tools Tracing option is turned on.
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // The command carries only the hierarchy item id, so the node, and through it the
                // object identifier, has to be looked up here.
                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);

                IVsDataObjectIdentifier id = node.Object.Identifier;

                // Identifier parts are read by position using OracleProviderObjectIds, and the
                // casts expect string values at those positions.
                string objName = (string)id[(int)OracleProviderObjectIds.Name];
                string schema = (string)id[(int)OracleProviderObjectIds.Schema];
                // The type name is captured so that HandleObjectNotFound can be told what kind of
                // object went missing.
                string objType = node.Object.Type.Name;

                //Refresh the queue object node to get the latest object status.
                node.Refresh(true);

                // The context is requested for the queue's own schema, and both the queue lookup
                // and the designer launch below use it.
                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(schema);

                // Retrieve the queue object.
                Queue queue = uilConnCtx.GetQueue(objName, schema);
                // A null result and a State of NotInDatabase both count as missing: the identifier
                // and type go to HandleObjectNotFound and the method returns. The finally block
                // still writes the end log entry.
                if (queue == null || queue.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, id, objType);
                    return;
                }
                // Initialize runs only when the Queue reports it has not been initialized yet; an
                // already initialized queue is passed on as is.
                if (!queue.IsInitialized)
                    queue.Initialize();

                // Built from the parent's and the node's full names, which tie it to this explorer
                // node. Here it is passed into Launch, whereas the other two handlers attach a
                // save handler to the returned designer instead.
                OracleProviderRefreshObjectEventCommandHandler parentCommandHandler =
                    new OracleProviderRefreshObjectEventCommandHandler(explorerConn, node.Parent.FullName, node.FullName);

                // Launch the queue designer
                OracleUILQueueDesigner.Launch(uilConnCtx, false, queue, schema, QueueDesignerTabPage.QueueOptionTabPage, string.Empty, parentCommandHandler);

            }
            catch (OmoException ex)
            {
                // This catch must stay ahead of the general Exception catch, because C# rejects a
                // catch for a derived type placed after one for its base type.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Queue no longer exists in the database", 0, ex);

                // Every OmoException is logged with the same "no longer exists" text, but only a
                // deleted-object code or a database not-exists code leads to HandleObjectNotFound.
                // The item-id overload is used because the identifier variable is local to the try
                // block.
                if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception while processing Design Queue command", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "End processing Design Queue command");
            }
        }

        /// <summary>
        /// Follows the same lookup and checks as OnDesignQueue, but opens the designer on the
        /// subscriber tab and keeps the designer that Launch returns.
        /// </summary>
        private void OnManageSubscribers(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderQueueCommandHandler.OnManageSubscribers";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin processing Manage Subscribers Queue command");

                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                //Display statements tracing if the Oracle Tools Tracing option is turned on.
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);

                IVsDataObjectIdentifier id = node.Object.Identifier;

                string objName = (string)id[(int)OracleProviderObjectIds.Name];
                string schema = (string)id[(int)OracleProviderObjectIds.Schema];
                string objType = node.Object.Type.Name;

                //Refresh the queue object node to get the latest object status.
                node.Refresh(true);

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(schema);

                // Retrieve the queue object.
                Queue queue = uilConnCtx.GetQueue(objName, schema);
                if (queue == null || queue.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, id, objType);
                    return;
                }
                if (!queue.IsInitialized)
                    queue.Initialize();

                // Launch the queue designer
                OracleUILQueueDesigner designer = OracleUILQueueDesigner.Launch(uilConnCtx, false, queue, schema, QueueDesignerTabPage.QueueSubscriberTabPage, string.Empty);
                // Launch can return null, and in that case no save handler is attached.
                if (designer != null)
                {
                    // Attached after the launch together with the queue object type, which ties
                    // the designer's save events to the explorer node named by the parent and node
                    // full names.
                    OracleProviderSaveObjectEventCommandHandler eventHandler =
                        new OracleProviderSaveObjectEventCommandHandler(explorerConn, node.Parent.FullName, node.FullName);
                    eventHandler.AttachEventHandler(designer, (int)OracleProviderObjectTypes.QueueType);
                }
            }
            catch (OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Queue no longer exists in the database", 0, ex);

                if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception while processing Manage Subscribers Queue command", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "End processing Manage Subscribers command");
            }
        }

        /// <summary>
        /// Identical to OnManageSubscribers except that the designer opens on the propagation tab.
        /// Its menu command also uses OnUpdateCommandStatus, so the command is shown only on admin
        /// connections.
        /// </summary>
        private void OnManagePropagations(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderQueueCommandHandler.OnManagePropagations";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin processing Manage Propagations Queue command");

                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                //Display statements tracing if the Oracle Tools Tracing option is turned on.
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);

                IVsDataObjectIdentifier id = node.Object.Identifier;

                string objName = (string)id[(int)OracleProviderObjectIds.Name];
                string schema = (string)id[(int)OracleProviderObjectIds.Schema];
                string objType = node.Object.Type.Name;

                //Refresh the queue object node to get the latest object status.
                node.Refresh(true);

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(schema);

                // Retrieve the queue object.
                Queue queue = uilConnCtx.GetQueue(objName, schema);
                if (queue == null || queue.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, id, objType);
                    return;
                }
                if (!queue.IsInitialized)
                    queue.Initialize();

                // Launch the queue designer
                OracleUILQueueDesigner designer = OracleUILQueueDesigner.Launch(uilConnCtx, false, queue, schema, QueueDesignerTabPage.QueuePropagationTabPage, string.Empty);
                if (designer != null)
                {
                    OracleProviderSaveObjectEventCommandHandler eventHandler =
                        new OracleProviderSaveObjectEventCommandHandler(explorerConn, node.Parent.FullName, node.FullName);
                    eventHandler.AttachEventHandler(designer, (int)OracleProviderObjectTypes.QueueType);
                }
            }
            catch (OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Queue no longer exists in the database", 0, ex);

                if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception while processing Manage Propagations Queue command", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "End processing Manage Propagations command");
            }
        }

        /// <summary>
        /// Sets Visible and Enabled together for each known command id; an id it does not recognise
        /// leaves the command unchanged. It has no try block, so a property value that is null or
        /// not a bool makes the unboxing cast throw to the caller.
        /// </summary>
        private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
        {
            IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
            IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);

            // Each enable/disable pair is mutually exclusive. For example, with EnqueueEnabled
            // true, Enable Enqueue is hidden and disabled while Disable Enqueue is shown and
            // enabled; with it false, the two swap.
            if (command.CommandID.ID == (int)OracleRESSat.cmdidEnableEnqueue)
            {
                bool enqueueEnabled = (bool)(node.Object.Properties["EnqueueEnabled"]);

                command.Visible = !enqueueEnabled;
                command.Enabled = !enqueueEnabled;
            }
            else if (command.CommandID.ID == (int)OracleRESSat.cmdidDisableEnqueue)
            {
                bool enqueueEnabled = (bool)(node.Object.Properties["EnqueueEnabled"]);

                command.Visible = enqueueEnabled;
                command.Enabled = enqueueEnabled;
            }
            else if (command.CommandID.ID == (int)OracleRESSat.cmdidEnableDequeue)
            {
                // Follows the same rule as the enqueue pair, read from the DequeueEnabled property
                // instead.
                bool dequeueEnabled = (bool)(node.Object.Properties["DequeueEnabled"]);

                command.Visible = !dequeueEnabled;
                command.Enabled = !dequeueEnabled;
            }
            else if (command.CommandID.ID == (int)OracleRESSat.cmdidDisableDequeue)
            {
                bool dequeueEnabled = (bool)(node.Object.Properties["DequeueEnabled"]);

                command.Visible = dequeueEnabled;
                command.Enabled = dequeueEnabled;
            }
            else if (command.CommandID.ID == (int)OracleRESSat.cmdidManagePropagations)
            {
                // Depends on the connection rather than the node: both flags simply follow
                // UILConnection.IsAdminConn.
                OracleProviderConnectionSupport connSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                command.Visible = connSupport.UILConnection.IsAdminConn;
                command.Enabled = connSupport.UILConnection.IsAdminConn;
            }
        }
    }
}
