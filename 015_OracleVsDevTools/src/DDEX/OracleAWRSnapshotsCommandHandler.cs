/*
 * Runs the create command for the AWR Snapshots category node and registers the node's three
 * commands in the inherited m_vCommands table. Get Data and Filters are served by inherited
 * handlers. OnCreateAWRSnapshot asks for a connection context bound to no schema. It stops with a
 * message for a database older than Ora10g or for a non-admin connection. Otherwise it runs the
 * snapshot dialog, and a snapshot that reaches the database is added as a child of the clicked
 * node with an empty owner. No schema comparison is made, and nothing is opened afterwards.
 */
using System;
using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Command Handler for AWR Snapshots.
    /// </summary>
    class OracleAWRSnapshotsCommandHandler : OracleCategoryNodeCommandHandler
    {
        #region Constructor

        /// <summary>
        /// This constructor uses default set of commands
        /// </summary>
        public OracleAWRSnapshotsCommandHandler()
            : base()
        {
        }

        #endregion
        #region Overridden OracleCommandHandler Methods

        /// <summary>
        /// Initializes the AWR Snapshots command handler's library of commands.
        /// </summary>
        protected override void InitializeCommands()
        {
            // The command variable is reassigned per block. Every command is keyed in m_vCommands
            // by an OleCommand with the same guid and id it was created with, so Create, Get Data
            // and Filters each reach their own Execed handler.
            OracleVSGCmd cmd = null;

            // Create a snap shot
            cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateAWRSnapshot);
            cmd.On = true;
            cmd.Hidden = false;
            cmd.Enabled = true;
            cmd.Execed += OnCreateAWRSnapshot;
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateAWRSnapshot), cmd);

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
        #endregion

        #region Event Handlers
        /// <summary>
        /// itemID, read from args.Args[0], is the category node that receives the new snapshot's
        /// node.
        /// </summary>
        private void OnCreateAWRSnapshot(object sender, OracleVSGCmdExecArgs args)
        {
            // Returns inside the try still run the finally, so every exit after the entry log
            // writes METHOD_EXIT.
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                    "OracleAWRSnapshotsCommandHandler.OnCreateAWRSnapshot", "Begin launching AWR Snapshot dialog to create a new AWR Snapshot object", 0, null);

                OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
                DataViewHierarchyAccessor hierarchy = DataViewHierarchyAccessor;
                OracleConnectionSupport conn = hierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
                int itemID = cmdArgs.m_vItemID;

                // Passing null asks for a context not tied to any schema. The snapshot's node is
                // likewise added with an empty owner below.
                OracleUILConnCtx uilConnCtx = conn.GetOracleUILConnectionCtx(null);
                OracleProviderUtilities.DisplayStatementTracing(conn.UILConnection.Name);
                
                // AWR snapshots can only be created in DBA connection
                if (uilConnCtx.UILConn.OmoConn.DBVersion < DatabaseVersion.Ora10g)
                {
                    // Tested before the admin flag, so a pre-Ora10g database shows only this
                    // message.
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        OracleSVCRes.GetString(OracleRESStr.MsgFeatureRequires10gR1), 0u, OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                        return;
                }
                else if (!uilConnCtx.UILConn.IsAdminConn)
                {
                    // Reached only for an Ora10g or later database on a connection whose
                    // IsAdminConn is false.
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        OracleSVCRes.GetString(OracleRESStr.MsgNotDBAConnection), 0u, OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    return;
                }

                OracleUILAWRSnapshotDialog awrSnapshotDialog = new OracleUILAWRSnapshotDialog(uilConnCtx);
                awrSnapshotDialog.Run();
                AWRSnapshot awrSnapshot = awrSnapshotDialog.AWRSnapshot;
                // Only a snapshot whose State is InDatabase reaches the tree. A null snapshot or
                // any other state ends the command with no message.
                if (awrSnapshot != null && awrSnapshot.State == ObjectState.InDatabase)
                {
                    // Add the AWR Snapshot to the hierarchy
                    string name = awrSnapshot.Name;
                    string owner = string.Empty;
                    string newNodePath, existingNodePath;
                    // Adds or refreshes a c_AWRSnapshot node under the c_AWRSnapshots node at
                    // itemID. This is the last step; no document window follows.
                    HierarchyAddOrRefreshNode(hierarchy, itemID, OracleDataViewHierarchyOmoTypes.c_AWRSnapshots,
                        OracleDataViewHierarchyOmoTypes.c_AWRSnapshot, name, owner, false, out newNodePath, out existingNodePath);
                }
            }
            catch (System.Exception ex)
            {
                // AWRSnapshotDialog will throw exception to cancel wizard
                OracleIntEx intEx = ex as OracleIntEx;
                // UserCancel sets args.Cancel and shows no message. Every other exception is
                // traced, logged with the exception attached, and shown by its Message.
                if (intEx != null && intEx.ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                }
                else
                {
                    OracleSVCDbg.WriteLine(ex);
                    // Log this message in the VSLog file
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                        "OracleAWRSnapshotsCommandHandler.OnCreateAWRSnapshot", "Exception when launching AWR Snapshot dialog to create a new AWR Snapshot object", 0, ex);

                    // Show the error message
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        ex.Message,
                        0u,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    "OracleAWRSnapshotsCommandHandler.OnCreateAWRSnapshot", "End launching AWR Snapshot dialog to create a new AWR Snapshot object", 0, null);
            }
        }
        #endregion

    }
}
