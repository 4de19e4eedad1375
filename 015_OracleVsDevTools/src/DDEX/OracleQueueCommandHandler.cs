/*
 * Registers and runs Server Explorer context-menu commands for Oracle queue nodes and for queue
 * subscriber nodes. Each handler's InitializeCommands fills m_vCommands with one OracleVSGCmd per
 * command, keyed by command-set GUID and id, and wires its Execed event to a private handler.
 * Every execute handler follows the same path: read the node's properties through
 * DataViewHierarchyAccessor, take the connection context for the node's Owner schema, look up the
 * Queue, and call HandleObjectNotFound when it is missing. Otherwise it initializes the queue and
 * opens the queue designer, a generated-SQL dialog or a drop. Dropping a whole queue goes through
 * the OnPreDropData and OnDropData overrides, while dropping a subscriber is done directly by
 * OnDropSubscriber.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualStudio.Data.Services;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using Oracle.Management.Omo;
using Omo = Oracle.Management.Omo;
using Microsoft.VisualStudio.Data;

using ProviderServices = Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX
{
    using Oracle.VsDevTools.DDEX_Interface;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.Data.ConnectionUI;

    using System.Windows;
    using Microsoft.VisualStudio.Data.Framework;

    /// <summary>
    /// Command handler for queue nodes. It registers eight commands and sets visibility for a few
    /// command ids at status time. Each of the design, manage and generate-script handlers logs and
    /// swallows its own exceptions, so those commands never raise an error back to the shell.
    /// </summary>
    internal class OracleQueueCommandHandler : OracleBaseCommandHandler
    {
        public OracleQueueCommandHandler()
        {
        }

        /// <summary>
        /// Every entry is created On, visible and enabled. Whether the entry is shown at runtime is
        /// decided later in GetCommandStatus. The OleCommand key repeats the GUID and id given to
        /// the OracleVSGCmd, so the command the shell passes in finds this entry.
        /// </summary>
        protected override void InitializeCommands()
        {            
            //design queue
            OracleVSGCmd vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 111u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            // Execed fires when the shell runs the command; OnDesignQueue then reads the clicked
            // node from args.Args[0].
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnDesignQueue);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 111), vsgCmd);

            //manage queue subscribers
            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 112u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnManageSubscribers);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 112), vsgCmd);

            //manage queue propagations
            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 113u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnManagePropagations);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 113), vsgCmd);

            //generate create script
            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 62), vsgCmd);

            //generate create script to project
            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 87u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 87), vsgCmd);

            //drop queue
            vsgCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
            m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17), vsgCmd);

            //view privileges
            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), vsgCmd);

            //run query command
            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), vsgCmd);
        }

        /// <summary>
        /// Decides how a command appears for the selected node. When the command is not in
        /// m_vCommands, the indexer throws KeyNotFoundException; that is logged, vsgCmd stays null
        /// and the base class decides. Registered ids that have a branch below overwrite Visible,
        /// Enabled and Supported and return without consulting the base.
        /// </summary>
        public override OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status)
        {
            OracleVSGCmd vsgCmd = null;
            try
            {
                vsgCmd = m_vCommands[command];
            }
            catch (KeyNotFoundException ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }

            if (vsgCmd != null)
            {                
                // Default for registered commands without a special branch; the branches below
                // replace it.
                status.Supported = vsgCmd.On;
                //enqueue
                if (vsgCmd.CmdId == 107u)
                {
                    bool enqueueEnabled = (bool)base.DataViewHierarchyAccessor.GetObjectProperty(itemIds[0], "EnqueueEnabled");

                    status.Visible = !enqueueEnabled;
                    status.Enabled = !enqueueEnabled;
                    status.Supported = !enqueueEnabled;
                    
                    return status;
                }
                //disable enqueue
                else if (vsgCmd.CmdId == 108u)
                {
                    // Mirror of the branch above: visible only while the node reports enqueue as
                    // enabled.
                    bool enqueueEnabled = (bool)base.DataViewHierarchyAccessor.GetObjectProperty(itemIds[0], "EnqueueEnabled");

                    status.Visible = enqueueEnabled;
                    status.Enabled = enqueueEnabled;
                    status.Supported = enqueueEnabled;
                    
                    return status;
                }
                //dequeue
                else if (vsgCmd.CmdId == 109u)
                {
                    // Same pattern driven by DequeueEnabled: id 109 shows only while dequeue is
                    // off, id 110 only while it is on.
                    bool dequeueEnabled = (bool)base.DataViewHierarchyAccessor.GetObjectProperty(itemIds[0], "DequeueEnabled");
                    
                    status.Visible = !dequeueEnabled;
                    status.Enabled = !dequeueEnabled;
                    status.Supported = !dequeueEnabled;
                    
                    return status;
                }
                //disable dequeue
                else if (vsgCmd.CmdId == 110u)
                {
                    bool dequeueEnabled = (bool)base.DataViewHierarchyAccessor.GetObjectProperty(itemIds[0], "DequeueEnabled");

                    status.Visible = dequeueEnabled;
                    status.Enabled = dequeueEnabled;
                    status.Supported = dequeueEnabled;                    

                    return status;
                }
                //manage queue propagations
                else if (vsgCmd.CmdId == 113u)
                {
                    // Manage propagations is offered only on an admin connection. The node's Owner
                    // picks the connection context, and its UILConn.IsAdminConn sets all three
                    // flags, so a non-admin connection hides the command entirely.
                    DataViewHierarchyAccessor hva = base.DataViewHierarchyAccessor;
                    OracleConnectionSupport connSupport = hva.Connection.ConnectionSupport as OracleConnectionSupport;
                    string schemaName = hva.GetObjectProperty(itemIds[0], "Owner") as string;
                    OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);

                    status.Visible = connCtx.UILConn.IsAdminConn;
                    status.Enabled = connCtx.UILConn.IsAdminConn;
                    status.Supported = connCtx.UILConn.IsAdminConn;                    

                    return status;
                }
            }

            // Reached for unregistered commands and for registered ones without a special branch;
            // the base class applies its own rules to status.
            return base.GetCommandStatus(itemIds, command, textType, status);
        }

        /// <summary>
        /// Opens the queue designer on its options tab. A refresh handler, built from the node
        /// paths of the queue and its parent, is passed into Launch. If the queue is missing from
        /// the database, or an Omo error reports it deleted, HandleObjectNotFound is called; any
        /// other exception is only logged.
        /// </summary>
        private void OnDesignQueue(object sender, OracleVSGCmdExecArgs args)
        {
            string procName = "OracleQueueCommandHandler.OnDesignQueue";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, procName, "Begin processing Design Queue command", 0, null);

            // args.Args[0] carries the OracleCommandArguments for the clicked node; m_vItemID is
            // its hierarchy item id, used for every lookup below.
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hva = base.DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport = hva.Connection.ConnectionSupport as OracleConnectionSupport;
            // Read before the try block so the catch blocks can pass the same id to
            // HandleObjectNotFound.
            int itemId = cmdArgs.m_vItemID;
            try
            {
                // Runs before any queue lookup, so it happens even when the queue then turns out
                // to be missing.
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                string queueName = hva.GetObjectProperty(itemId, "Name") as string;
                // Owner serves twice: it selects the connection context and it is the schema
                // passed to GetQueue.
                string schemaName = hva.GetObjectProperty(itemId, "Owner") as string;

                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                Queue queue = connCtx.GetQueue(queueName, schemaName);

                // Null means the lookup found nothing, and NotInDatabase means the object no
                // longer exists. Both are handed to HandleObjectNotFound and the command stops
                // without opening a designer; the finally block still writes the end log entry.
                if (null == queue || ObjectState.NotInDatabase == queue.State)
                {
                    HandleObjectNotFound(itemId);
                    return;
                }

                // Initialize is skipped when the Queue object reports it is already initialized.
                if (!queue.IsInitialized)
                    queue.Initialize();

                // The handler receives two paths: the parent of the queue node, found through
                // VSHPROPID_Parent, and the queue node itself.
                OracleRefreshObjectEventCommandHandler handler = new OracleRefreshObjectEventCommandHandler(hva, OracleEventCommandHandler.GetNodePath(hva, (int)hva.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent)), OracleEventCommandHandler.GetNodePath(hva, itemId));
                // string.Empty goes where the subscriber-node version passes a subscriber name.
                OracleUILQueueDesigner.Launch(connCtx, false, queue, schemaName, QueueDesignerTabPage.QueueOptionTabPage, string.Empty, handler);                                  
            }
            catch (OmoException oException)
            {
                // Only errors whose code is OBJECT_DELETED, or a database not-exists error, mark
                // the node not found. Other Omo errors are logged under the same message and
                // otherwise ignored.
                OracleSVCDbg.WriteLine(oException);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, "Queue no longer exists in the database", 0, oException);
                if (OracleOmoErrors.OBJECT_DELETED == oException.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(oException.ErrorCode))
                    HandleObjectNotFound(itemId);
            }
            catch (Exception ex)
            {
                // Any other failure is logged and swallowed, so the command ends without an error
                // reaching the shell.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, "Exception while processing Design Queue command", 0, ex);                
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, procName, "End processing Design Queue command", 0, null);
            }
        }

        /// <summary>
        /// Same lookup and not-found handling as OnDesignQueue, but the designer opens on the
        /// subscriber tab. A save handler is attached to the returned designer after launch instead
        /// of being passed into Launch. When Launch returns null, no handler is attached.
        /// </summary>
        private void OnManageSubscribers(object sender, OracleVSGCmdExecArgs args)
        {
            string procName = "OracleQueueCommandHandler.OnManageSubscribers";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, procName, "Begin processing Manage Subscribers Queue command", 0, null);

            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hva = base.DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport = hva.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemId = cmdArgs.m_vItemID;
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                string queueName = hva.GetObjectProperty(itemId, "Name") as string;
                string schemaName = hva.GetObjectProperty(itemId, "Owner") as string;

                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                Queue queue = connCtx.GetQueue(queueName, schemaName);

                if (null == queue || ObjectState.NotInDatabase == queue.State)
                {
                    HandleObjectNotFound(itemId);
                    return;
                }

                if (!queue.IsInitialized)
                    queue.Initialize();

                OracleUILQueueDesigner queueDesigner = OracleUILQueueDesigner.Launch(connCtx, false, queue, schemaName, QueueDesignerTabPage.QueueSubscriberTabPage, string.Empty);                
                if (queueDesigner != null)
                {
                    // The save handler gets the parent and queue node paths and is attached with
                    // the Queue object type.
                    OracleSaveObjectEventCommandHandler handler = new OracleSaveObjectEventCommandHandler(hva, OracleEventCommandHandler.GetNodePath(hva, (int)hva.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent)), OracleEventCommandHandler.GetNodePath(hva, itemId));
                    handler.AttachEventHandler(queueDesigner, (int)OracleUILObjectType.Queue);                    
                }                
            }
            catch (OmoException oException)
            {
                OracleSVCDbg.WriteLine(oException);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, "Queue no longer exists in the database", 0, oException);
                if (OracleOmoErrors.OBJECT_DELETED == oException.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(oException.ErrorCode))
                    HandleObjectNotFound(itemId);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, "Exception while processing Manage Subscribers Queue command", 0, ex);   
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, procName, "End processing Manage Subscribers command", 0, null);
            }
        }

        /// <summary>
        /// Identical to OnManageSubscribers except that the designer opens on the propagation tab.
        /// GetCommandStatus shows this command only on admin connections.
        /// </summary>
        private void OnManagePropagations(object sender, OracleVSGCmdExecArgs args)
        {
            string procName = "OracleQueueCommandHandler.OnManagePropagations";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, procName, "Begin processing Manage Propagations Queue command", 0, null);

            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hva = base.DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport = hva.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemId = cmdArgs.m_vItemID;
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                string queueName = hva.GetObjectProperty(itemId, "Name") as string;
                string schemaName = hva.GetObjectProperty(itemId, "Owner") as string;

                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                Queue queue = connCtx.GetQueue(queueName, schemaName);

                if (null == queue || ObjectState.NotInDatabase == queue.State)
                {
                    HandleObjectNotFound(itemId);
                    return;
                }

                if (!queue.IsInitialized)
                    queue.Initialize();

                OracleUILQueueDesigner queueDesigner = OracleUILQueueDesigner.Launch(connCtx, false, queue, schemaName, QueueDesignerTabPage.QueuePropagationTabPage, string.Empty);
                if (queueDesigner != null)
                {
                    OracleSaveObjectEventCommandHandler handler = new OracleSaveObjectEventCommandHandler(hva, OracleEventCommandHandler.GetNodePath(hva, (int)hva.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent)), OracleEventCommandHandler.GetNodePath(hva, itemId));
                    handler.AttachEventHandler(queueDesigner, (int)OracleUILObjectType.Queue);
                }   
            }
            catch (OmoException oException)
            {
                OracleSVCDbg.WriteLine(oException);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, "Queue no longer exists in the database", 0, oException);
                if (OracleOmoErrors.OBJECT_DELETED == oException.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(oException.ErrorCode))
                    HandleObjectNotFound(itemId);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, "Exception while processing Manage Propagations Queue command", 0, ex);   
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, procName, "End processing Manage Propagations command", 0, null);
            }
        }

        /// <summary>
        /// Shows a dialog with generated SQL for the queue. Unlike the designer handlers, a missing
        /// queue is also logged as an ERROR entry naming the schema and queue. The queue and its
        /// tree node are both refreshed before the dialog is built from the Queue object.
        /// </summary>
        internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
        {
            string procName = "OracleQueueCommandHandler.OnGenerateCreateScript";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, procName, "Begin processing Generate Create Script for Queue command", 0, null);

            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hva = base.DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport = hva.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemId = cmdArgs.m_vItemID;
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                string queueName = hva.GetObjectProperty(itemId, "Name") as string;
                string schemaName = hva.GetObjectProperty(itemId, "Owner") as string;

                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                Queue queue = connCtx.GetQueue(queueName, schemaName);

                if (null == queue || ObjectState.NotInDatabase == queue.State)
                {
                    // Schema comes first in the message: Owner HR and Name ORDERS_Q give "HR.
                    // ORDERS_Q".
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, procName, String.Format("Error - Cannot generate Create Script for queue object: {0}. {1}. Queue object does not exist in database", schemaName, queueName), 0, null);
                    HandleObjectNotFound(itemId);
                    return;
                }

                if (!queue.IsInitialized)
                    queue.Initialize();

                // Refresh runs on every call, also for a queue that was initialized earlier. It is
                // followed by a refresh of the tree node at itemId, so both are refreshed before
                // the dialog reads the queue.
                queue.Refresh();
                OracleBaseCommandHandler.HierarchyRefreshNode(hva, itemId, false);
                // The dialog takes an array of Omo objects; here it holds just this queue.
                OracleUILGenerateSqlDialog omoSQLDialog = new OracleUILGenerateSqlDialog(connCtx.UILConn, new OmoObject[] { queue });
                omoSQLDialog.Run();                
            }
            catch (OmoException oException)
            {
                OracleSVCDbg.WriteLine(oException);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, "Queue no longer exists in the database", 0, oException);
                if (OracleOmoErrors.OBJECT_DELETED == oException.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(oException.ErrorCode))
                    HandleObjectNotFound(itemId);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, "Exception while processing Generate Create Script for Queue object", 0, ex);                
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, procName, "End processing Generate Create Script for Queue object", 0, null);
            }
        }

        /// <summary>
        /// First half of dropping a queue. Both out values are assigned up front so every return
        /// path sets them, and bCanForceDrop stays false for queues. The fetched queue goes back
        /// through omoObject, possibly null when the lookup found nothing. The bool result is
        /// whatever OnObjectDeletedPromptUser returns after checking it.
        /// </summary>
        protected override bool OnPreDropData(string objectName, string schemaName, string nodeName, int itemId, string objTypename, OracleUILConnCtx connCtx, out Omo.OmoObject omoObject, out bool bCanForceDrop)
        {
            omoObject = null;
            bCanForceDrop = false;

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            omoObject = connCtx.GetQueue(objectName, schemaName);

            // Check if the Queue object has been dropped by another user or not
            return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, Omo.TypeOfDatabaseObject.Queue, false);
        }

        /// <summary>
        /// Second half of the drop. A null object ends the method at once, before the base cleanup.
        /// When justDoTheCleanUp is false, the queue is initialized, stopped, scripted to the
        /// output pane and dropped. When it is true, all database work is skipped and only
        /// base.OnDropData runs.
        /// </summary>
        protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
        {
            if (null == omoObject) return;

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            // The code below relies on omoObject being a Queue, as GetQueue returns in
            // OnPreDropData.
            Queue queue = omoObject as Queue;

            if (justDoTheCleanUp == false)
            {
                // Called without the IsInitialized check that the command handlers use.
                queue.Initialize();
                try
                {
                    // The queue is stopped for both enqueue and dequeue, with wait set, before
                    // Drop. A failure to stop is only logged, so the drop is still attempted.
                    queue.Stop(OracleUILConn.AppendSchemaName, 
                               enqueue: true, 
                               dequeue: true, 
                               wait: true);
                }
                catch (Exception exStop)
                {
                    OracleSVCDbg.WriteLine(exStop);
                } 

                // The drop SQL is displayed before Drop runs, so the statement is visible even if
                // Drop throws. An exception from Drop is not caught here and leaves the method
                // before the base cleanup.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(queue.GetDropSQL(OracleUILConn.AppendSchemaName));
                queue.Drop(OracleUILConn.AppendSchemaName);
            }
            
            queue = null;
            // Base cleanup runs on both the real-drop and cleanup-only paths, with the original
            // omoObject.
            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
        }
    }

    /// <summary>
    /// Handles commands on queue subscriber nodes: opening the owning queue's designer and dropping
    /// one subscriber. A subscriber node carries QueueName and Owner for its queue and Name for
    /// itself. The queue node is found two levels up the hierarchy. GetCommandStatus is not
    /// overridden, so the base class sets status.
    /// </summary>
    internal class OracleQueueSubscriberCommandHandler : OracleBaseCommandHandler
    {
        public OracleQueueSubscriberCommandHandler()
        {
        }

        /// <summary>
        /// Reuses the design id and the standard drop command of the queue handler, but wires them
        /// to this class's subscriber-specific handlers; only these two are registered.
        /// </summary>
        protected override void InitializeCommands()
        {
            //design
            OracleVSGCmd vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 111u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnDesignQueue);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 111), vsgCmd);
            
            //drop subscriber
            vsgCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnDropSubscriber);
            m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17), vsgCmd);
        }
        
        /// <summary>
        /// Opens the queue designer on the subscriber tab and passes subscriberName where the queue
        /// version passes string.Empty. HandleObjectNotFound receives the subscriber's item id,
        /// while the refresh handler is built from the queue node and its parent.
        /// </summary>
        private void OnDesignQueue(object sender, OracleVSGCmdExecArgs args)
        {
            string procName = "OracleQueueCommandHandler.OnDesignQueue - Launched from subscriber Node";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, procName, "Begin processing Design Queue command", 0, null);

            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hva = base.DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport = hva.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemId = cmdArgs.m_vItemID;
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // The queue is identified by the node's QueueName property; Name here is the
                // subscriber's own name.
                string queueName = hva.GetObjectProperty(itemId, "QueueName") as string;
                string schemaName = hva.GetObjectProperty(itemId, "Owner") as string;
                string subscriberName = hva.GetObjectProperty(itemId, "Name") as string;
                // Two VSHPROPID_Parent lookups climb from the subscriber node to its grandparent,
                // which is treated as the queue node. For example, subscriber item 42 with parent
                // 40, whose parent is 37, gives queueNodeId 37. Each unboxing cast needs an int
                // result.
                int queueNodeId = (int)hva.GetProperty((int)hva.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent), (int)__VSHPROPID.VSHPROPID_Parent);

                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                Queue queue = connCtx.GetQueue(queueName, schemaName);

                if (null == queue || ObjectState.NotInDatabase == queue.State)
                {
                    HandleObjectNotFound(itemId);
                    return;
                }

                if (!queue.IsInitialized)
                    queue.Initialize();

                // Paths come from the queue node and its parent, not from the subscriber node.
                OracleRefreshObjectEventCommandHandler handler = new OracleRefreshObjectEventCommandHandler(hva, OracleEventCommandHandler.GetNodePath(hva, (int)hva.GetProperty(queueNodeId, (int)__VSHPROPID.VSHPROPID_Parent)), OracleEventCommandHandler.GetNodePath(hva, queueNodeId));
                OracleUILQueueDesigner.Launch(connCtx, false, queue, schemaName, QueueDesignerTabPage.QueueSubscriberTabPage, subscriberName, handler);
            }
            catch (OmoException oException)
            {
                OracleSVCDbg.WriteLine(oException);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, "Queue no longer exists in the database", 0, oException);
                if (OracleOmoErrors.OBJECT_DELETED == oException.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(oException.ErrorCode))
                    HandleObjectNotFound(itemId);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, "Exception while processing Design Queue command", 0, ex);                
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, procName, "End processing Design Queue command", 0, null);
            }
        }

        /// <summary>
        /// Asks for confirmation, removes one subscriber from its queue, then refreshes the queue
        /// node. Unlike the other handlers, this one throws back to its caller. Declining the
        /// prompt, or any non-Omo error, ends in one exception built from a fixed HRESULT. Omo
        /// errors inside the inner block and the not-found cases are handled locally and return
        /// normally.
        /// </summary>
        private void OnDropSubscriber(object sender, OracleVSGCmdExecArgs args)
        {
            string procName = "OracleQueueSubscriberCommandHandler.OnDropSubscriber";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, procName, "Begin processing drop subscriber command", 0, null);

            // Holds the single exception used for both a declined prompt and failures. It is
            // created lazily with Marshal.GetExceptionForHR, and the catch blocks compare by
            // reference so it is rethrown unchanged rather than being logged or reported again.
            Exception ceOperationCancelledEx = null;
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hva = base.DataViewHierarchyAccessor;
            OracleConnectionSupport connSupport = hva.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemId = cmdArgs.m_vItemID;
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                string subscriberName = hva.GetObjectProperty(itemId, "Name") as string;
                string queueName = hva.GetObjectProperty(itemId, "QueueName") as string;
                string schemaName = hva.GetObjectProperty(itemId, "Owner") as string;
                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                Queue queue = connCtx.GetQueue(queueName, schemaName);
                // Computed before the existence check with the same two parent lookups as
                // OnDesignQueue.
                int queueNodeId = (int)hva.GetProperty((int)hva.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent), (int)__VSHPROPID.VSHPROPID_Parent);
                if (null == queue || ObjectState.NotInDatabase == queue.State)
                {
                    HandleObjectNotFound(itemId);
                    return;
                }

                // This inner block separates failures of the prompt and removal, which get a
                // message box and a failed footer in the output pane, from failures in the lookups
                // above, which the outer catch only logs.
                try
                {                    
                    if (!queue.IsInitialized)
                        queue.Initialize();            
                    // The prompt names the subscriber and schema.queue; any answer other than Yes
                    // cancels.
                    OracleVSGMsgBoxBtn retVal = OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDropSubscriber), subscriberName, schemaName + "." + queueName), 0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.Warning);
                    // Declining sets args.Cancel and throws the shared exception. Both catch
                    // blocks recognize it by reference and rethrow it, so no error box or failure
                    // footer appears.
                    if (retVal != OracleVSGMsgBoxBtn.Yes)
                    {
                        args.Cancel = true;
                        if (null == ceOperationCancelledEx)                            
                            ceOperationCancelledEx = System.Runtime.InteropServices.Marshal.GetExceptionForHR(unchecked((int)0x80040E4E));
                        throw ceOperationCancelledEx;
                    }

                    // drop subscriber
                    Subscriber subscriber = queue.Subscribers[subscriberName];
                    // A name not found in queue.Subscribers falls to the else branch and is
                    // handled like a deleted node.
                    if (subscriber != null)
                    {
                        // Output pane messages come in this order: the dropping notice, the
                        // generated drop SQL, then the success line and done footer after the tree
                        // refresh.
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDropingQueueSubscriber), subscriberName, schemaName + "." + queueName));                        

                        if (null != subscriber && !subscriber.IsInitialized)
                            subscriber.Initialize();

                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(subscriber.GetDropSQL(false, OracleUILConn.AppendSchemaName));
                        // The drop SQL was shown on the previous line, so it stays visible even if
                        // RemoveSubscriber throws.
                        queue.RemoveSubscriber(subscriber, OracleUILConn.AppendSchemaName);
                        // The queue node, not the removed subscriber's node, is expanded with
                        // EXPF_SelectItem and refreshed. This is skipped when the parent lookups
                        // gave -1.
                        if (queueNodeId != -1)
                        {
                            OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(base.DataViewHierarchyAccessor.Hierarchy, (uint)queueNodeId, EXPANDFLAGS.EXPF_SelectItem);
                            OracleBaseCommandHandler.HierarchyRefreshNode(base.DataViewHierarchyAccessor, queueNodeId, false);
                        }
                        // The success message is formatted with 0 and 0; the failure path below
                        // formats MsgFailed with 1 and 0.
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                    }
                    else
                    {
                        // Returns normally without the shared exception; the finally block still
                        // logs the end.
                        HandleObjectNotFound(itemId);
                        return;                        
                    }                    
                }
                catch (OmoException oException)
                {
                    // Omo errors here are logged and, when they report a deleted or missing
                    // object, mark the node not found. Unlike other errors, they are not turned
                    // into the shared exception, so the method returns normally.
                    OracleSVCDbg.WriteLine(oException);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, "Queue no longer exists in the database", 0, oException);
                    if (OracleOmoErrors.OBJECT_DELETED == oException.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(oException.ErrorCode))
                        HandleObjectNotFound(itemId);
                }
                catch (Exception ex)
                {
                    // The exception thrown above for a declined prompt passes straight through.
                    // Any other error gets its text from PrepareAQErrorMessages and is shown in a
                    // message box and in the output pane with a failed footer. It is then replaced
                    // by the same HRESULT-based exception used for a declined prompt.
                    if (ex == ceOperationCancelledEx) throw ex;
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, String.Format("Exception when processing droping command for propagation {0} on {1}", subscriberName, schemaName + "." + queueName), 0, ex);
                    string exMsg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(ex.Message, ex);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                          exMsg,
                                           0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(exMsg);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                    if (null == ceOperationCancelledEx)                        
                        ceOperationCancelledEx = System.Runtime.InteropServices.Marshal.GetExceptionForHR(unchecked((int)0x80040E4E));
                    throw ceOperationCancelledEx;
                }   
            }
            catch (Exception ex)
            {
                // Reached for errors raised before the inner try, including Omo errors from
                // GetQueue or Initialize outside it, and for exceptions rethrown by the inner
                // catch blocks. The shared exception is rethrown as is. Anything else is logged
                // without a message box and then replaced by that exception.
                if (ex == ceOperationCancelledEx) throw ex;
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, procName, "Exception while processing droping propagation command", 0, ex);   
                if (null == ceOperationCancelledEx)                    
                    ceOperationCancelledEx = System.Runtime.InteropServices.Marshal.GetExceptionForHR(unchecked((int)0x80040E4E));
                throw ceOperationCancelledEx;
            }
            finally
            {
                // Runs on every path, including the returns after HandleObjectNotFound and the
                // thrown exception.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, procName, "End processing droping propagation command", 0, null);                
            }
        }
    }
}
