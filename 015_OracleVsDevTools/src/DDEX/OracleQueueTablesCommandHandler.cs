/*
 * Opens the queue table designer for a new queue table from the Queue Tables category node.
 * InitializeCommands registers Create, Privileges, Get Data and Filters; only Create is handled in
 * this class. OnCreateQueueTable finds the clicked node's owner schema and gets a connection
 * context bound to it. It then launches the designer in create mode with no existing object. A
 * refresh handler holding the category node's path goes with the designer.
 */
using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Command Handler for Queue Tables.
    /// </summary>
    class OracleQueueTablesCommandHandler : OracleCategoryNodeCommandHandler
    {
        #region Constructor

        /// <summary>
        /// This constructor uses default set of commands
        /// </summary>
        public OracleQueueTablesCommandHandler()
            : base()
        {
        }

        #endregion

        #region Overridden OracleCommandHandler Methods

        /// <summary>
        /// Initializes the Queue Tables command handler's library of commands.
        /// </summary>
        protected override void InitializeCommands()
        {
            // Four commands share one variable. Each is switched on, shown and enabled, given its
            // Execed handler, and stored in m_vCommands keyed by an OleCommand with the same guid
            // and id.
            OracleVSGCmd cmd = null;

            // Create a new Queue Table
            cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateQueueTable);
            cmd.On = true;
            cmd.Hidden = false;
            cmd.Enabled = true;
            cmd.Execed += OnCreateQueueTable;
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateQueueTable), cmd);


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
        /// Nothing is looked up from the database here. itemID, from args.Args[0], is the category
        /// node that was clicked.
        /// </summary>
        private void OnCreateQueueTable(object sender, OracleVSGCmdExecArgs args)
        {
            string source = "OracleQueueTablesCommandHandler.OnCreateQueueTable";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, 
                source, "Begin launching queue table designer to create a new queue table object", 0, null);
            // The argument, hierarchy, schema and context lookups all run before the try and are
            // not handled by its catch.
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hierarchy = DataViewHierarchyAccessor;
            OracleConnectionSupport conn = hierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemID = cmdArgs.m_vItemID;

            // Launch the designer in the schema that clicked Create a new queue table object
            string schema = OracleEventCommandHandler.GetOwnerSchemaName(hierarchy, itemID);
            OracleUILConnCtx uilConnCtx = conn.GetOracleUILConnectionCtx(schema);
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(conn.UILConnection.Name);

                // OracleDocData.UnhandledException is handled in this class
                OracleRefreshObjectEventCommandHandler refreshObjectCommandHandler = new
                    OracleRefreshObjectEventCommandHandler(hierarchy, 
                                                        OracleEventCommandHandler.GetNodePath(hierarchy, itemID), null);
                // true with a null object opens the designer for a new queue table in the
                // context's OwnerSchemaName. The refresh handler gets the category node's path and
                // null as its second path, where the queue node handlers pass a queue node's path.
                OracleUILQueueTableDesigner.Launch(uilConnCtx, true, null, uilConnCtx.OwnerSchemaName, refreshObjectCommandHandler);
            }
            catch (System.Exception ex)
            {
                // Any failure from tracing or Launch is traced, logged under source, and shown by
                // its Message. The tree is not changed here.
                OracleSVCDbg.WriteLine(ex);
                // Log this message in the VSLog file
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, source, 
                    "Exception when launching queue table designer to create a new queue table object", 0, ex);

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
                    source, "End launching queue table designer to create a new queue table object", 0, null);
            }
        }
        #endregion
    }
}
