/*
 * Opens the queue designer for a new queue from the Queues category node. InitializeCommands
 * registers Create, Privileges, Get Data and Filters; only Create is handled in this class.
 * OnCreateQueue resolves the clicked node's owner schema and a connection context bound to it. It
 * then launches the designer with no existing queue, starting on the options tab. A refresh
 * handler holding the category node's path is handed to the designer.
 */
using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Command Handler for Queues.
    /// </summary>
    class OracleQueuesCommandHandler : OracleCategoryNodeCommandHandler
    {
        #region Constructor

        /// <summary>
        /// This constructor uses default set of commands
        /// </summary>
        public OracleQueuesCommandHandler()
            : base()
        {
        }

        #endregion

        #region Overridden OracleCommandHandler Methods

        /// <summary>
        /// Initializes the Queues command handler's library of commands.
        /// </summary>
        protected override void InitializeCommands()
        {
            // One variable serves four commands. Each is turned on, visible and enabled, wired to
            // its Execed handler, and keyed in m_vCommands by an OleCommand with the same guid and
            // id.
            OracleVSGCmd cmd = null;

            // Create a new Queue 
            cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateQueue);
            cmd.On = true;
            cmd.Hidden = false;
            cmd.Enabled = true;
            cmd.Execed += OnCreateQueue;
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateQueue), cmd);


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


            // Filters
            cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCategoryFilter);
            cmd.On = true;
            cmd.Hidden = false;
            cmd.Enabled = true;
            cmd.Execed += OnFilters;
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCategoryFilter), cmd);
        }

        /// <summary>
        /// No queue is loaded here. itemID, from args.Args[0], is the category node that was
        /// clicked.
        /// </summary>
        private void OnCreateQueue(object sender, OracleVSGCmdExecArgs args)
        {
            string source = "OracleQueuesCommandHandler.OnCreateQueue";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, 
                source, "Begin launching queue designer to create a new queue object", 0, null);
            // These lookups, and the schema and context below, come before the try. Failures in
            // them are not handled by its catch.
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hierarchy = DataViewHierarchyAccessor;
            OracleConnectionSupport conn = hierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemID = cmdArgs.m_vItemID;

            // Launch the designer in the schema that clicked Create a new queue object
            string schema = OracleEventCommandHandler.GetOwnerSchemaName(hierarchy, itemID);
            OracleUILConnCtx uilConnCtx = conn.GetOracleUILConnectionCtx(schema);
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(conn.UILConnection.Name);

                // OracleDocData.UnhandledException is handled in this class
                OracleRefreshObjectEventCommandHandler refreshObjectCommandHandler = new
                    OracleRefreshObjectEventCommandHandler(hierarchy, 
                                                        OracleEventCommandHandler.GetNodePath(hierarchy, itemID), null);
                // true and null open a new queue in the context's OwnerSchemaName, starting on
                // QueueOptionTabPage, with string.Empty as the string argument. The queue node
                // handlers call the same Launch with false and an existing queue.
                OracleUILQueueDesigner.Launch(uilConnCtx, true, null, uilConnCtx.OwnerSchemaName, QueueDesignerTabPage.QueueOptionTabPage, string.Empty, refreshObjectCommandHandler);
            }
            catch (System.Exception ex)
            {
                // Any failure from tracing or Launch is traced, logged under source, and shown by
                // its Message, and the tree is left unchanged.
                OracleSVCDbg.WriteLine(ex);
                // Log this message in the VSLog file
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                    source, "Exception when launching queue designer to create a new queue object", 0, ex);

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
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    source, "End launching queue designer to create a new queue object", 0, null);
            }
        }
        #endregion
    }
}
