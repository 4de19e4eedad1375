/*
 * Opens the existing queue in the queue designer from a node whose parent node is a queue,
 * starting on the subscriber tab. InitializeCommands registers Design Queue, Privileges and Get
 * Data; only Design Queue is handled in this class. OnDesignQueue takes the owner and name stored
 * on the parent queue node and loads the queue through a context bound to that owner. A missing
 * queue sends the clicked node to HandleObjectNotFound. Otherwise the queue is initialized if
 * needed and launched. The designer receives a refresh handler built from the queue node's path
 * and its parent's path.
 */
using System;
using System.Collections.Generic;

using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Command Handler for Queue Subscribers.
    /// </summary>
    class OracleQueueSubscribersCommandHandler : OracleBaseCommandHandler
    {
        #region Constructor

        /// <summary>
        /// This constructor uses default set of commands
        /// </summary>
        public OracleQueueSubscribersCommandHandler()
            : base()
        {
        }

        #endregion

        #region Overridden OracleCommandHandler Methods

        /// <summary>
        /// Initializes the Queue Subscribers command handler's library of commands.
        /// </summary>
        protected override void InitializeCommands()
        {
            // Three commands are registered and no Filters. Each is turned on, visible and
            // enabled, given its Execed handler, and keyed in m_vCommands by an OleCommand with
            // the same guid and id it was built with.
            OracleVSGCmd cmd = null;

            // Design Queue
            cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidDesignQueue);
            cmd.On = true;
            cmd.Hidden = false;
            cmd.Enabled = true;
            cmd.Execed += OnDesignQueue;
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, OracleRESSat.cmdidDesignQueue), cmd);

            // Privileges
            cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidPrivileges);
            cmd.On = true;
            cmd.Hidden = false;
            cmd.Enabled = true;
            cmd.Execed += OnPrivileges;
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, OracleRESSat.cmdidPrivileges), cmd);


            // Get Data
            cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidLaunchQuery);
            cmd.On = true;
            cmd.Hidden = false;
            cmd.Enabled = true;
            cmd.Execed += OnLaunchQueryCommand;
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, OracleRESSat.cmdidLaunchQuery), cmd);


        }

        /// <summary>
        /// The clicked node only points to the queue: both owner and name are read from its parent
        /// node.
        /// </summary>
        private void OnDesignQueue(object sender, OracleVSGCmdExecArgs args)
        {
            string source = "OracleQueueSubscribersCommandHandler.OnDesignQueue";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, 
                source, "Begin launching queue designer to create a new queue object", 0, null);
            // These reads sit outside the try. The catch and finally below cover only the work
            // from the tracing call on.
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hierarchy = DataViewHierarchyAccessor;
            OracleConnectionSupport conn = hierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemID = cmdArgs.m_vItemID;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(conn.UILConnection.Name);

                // Get the object
                string name, schema;
                // Example: for this node under queue node Q in schema S, parentId is Q's id, so
                // schema becomes S and name becomes Q's name.
                int parentId = (int)hierarchy.GetProperty(itemID, (int)__VSHPROPID.VSHPROPID_Parent);
                schema = (string)hierarchy.GetObjectProperty(parentId, OracleDataViewHierarchyOmoProperties.Owner);
                name = (string)hierarchy.GetObjectProperty(parentId, OracleDataViewHierarchyOmoProperties.Name);

                // Find the queue that the queue subscriber belongs to
                OracleUILConnCtx uilConnCtx = conn.GetOracleUILConnectionCtx(schema);
                // GetQueue is called on a context bound to the queue's owner, with the parent
                // node's name and that owner.
                Queue queue = uilConnCtx.GetQueue(name, schema);
                // Either a null queue or one whose State is NotInDatabase counts as deleted. No
                // designer opens in that case.
                if (queue == null || queue.State == ObjectState.NotInDatabase)
                {
                    // The underlying queue is deleted, remove the node from the hierarchy
                    HandleObjectNotFound(itemID);
                    // Past this return the designer opens the existing queue (false) on
                    // QueueSubscriberTabPage. Its refresh handler holds the path of the queue
                    // node's parent and the path of the queue node.
                    return;
                }

                // OmoObject must be initialized before firing any events
                if (!queue.IsInitialized)
                    queue.Initialize();

                // OracleDocData.UnhandledException is handled in this class
                OracleRefreshObjectEventCommandHandler refreshObjectCommandHandler = new
                    OracleRefreshObjectEventCommandHandler(hierarchy, 
                                                        OracleEventCommandHandler.GetNodePath(hierarchy, 
                                                                                        (int)hierarchy.GetProperty(parentId, (int)__VSHPROPID.VSHPROPID_Parent)),
                                                        OracleEventCommandHandler.GetNodePath(hierarchy, parentId));

                // Launch the Queue designer
                OracleUILQueueDesigner.Launch(uilConnCtx, false, queue, schema, QueueDesignerTabPage.QueueSubscriberTabPage, string.Empty, refreshObjectCommandHandler);
            }
            catch (System.Exception ex)
            {
                // Any failure from tracing through Launch, such as from GetQueue or Initialize, is
                // traced, logged under source, and shown by its Message. The tree is not changed.
                OracleSVCDbg.WriteLine(ex);
                // Log this message in the VSLog file
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                    source, "Exception while processing Design Queue command", 0, ex);

                // Show the error message
                OracleProviderUtilities.VSGPkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle,
                    ex.Message,
                    0u,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // Reached after the early return too, so every path into the try writes
                // METHOD_EXIT.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                                                    source, "End processing Design Queue command", 0, null);
            }
        }

        #endregion
    }
}
