/*
 * Runs the create command for the ADDM Tasks category node and registers the node's three commands
 * in the inherited m_vCommands table. Get Data and Filters go to inherited handlers.
 * OnCreateADDMTask resolves the clicked node's owner schema and a connection context bound to it.
 * It stops with a message for a database older than Ora10g, a non-admin connection, or a schema
 * other than the connection's default schema. Otherwise it runs the task dialog, and a task that
 * ends up in the database is added under the clicked node and opened in its document window.
 */
using System;
using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Command Handler for ADDM Tasks.
    /// </summary>
    class OracleADDMTasksCommandHandler : OracleCategoryNodeCommandHandler
    {
        #region Constructor

        /// <summary>
        /// This constructor uses default set of commands
        /// </summary>
        public OracleADDMTasksCommandHandler()
            : base()
        {
        }

        #endregion
        #region Overridden OracleCommandHandler Methods

        /// <summary>
        /// Initializes the ADDM Tasks command handler's library of commands.
        /// </summary>
        protected override void InitializeCommands()
        {
            // One variable is reused for all three commands. Each block makes its command on,
            // visible and enabled, attaches its Execed handler, and stores it in m_vCommands under
            // an OleCommand built from the same guid and id.
            OracleVSGCmd cmd = null;

            // Create Task
            cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateADDMTask);
            cmd.On = true;
            cmd.Hidden = false;
            cmd.Enabled = true;
            cmd.Execed += OnCreateADDMTask;
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, OracleRESSat.cmdidCreateADDMTask), cmd);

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
        /// args.Args[0] carries the clicked category node's id in m_vItemID. That id is used twice:
        /// to find the owner schema, and as the parent when the new task's node is added.
        /// </summary>
        private void OnCreateADDMTask(object sender, OracleVSGCmdExecArgs args)
        {
            // The three early returns below still pass through the finally, so each exit after the
            // entry log also writes METHOD_EXIT.
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, 
                    "OracleADDMTasksCommandHandler.OnCreateADDMTask", "Begin launching ADDM Task dialog to create a new ADDM Task object", 0, null);
                
                OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
				DataViewHierarchyAccessor hierarchy = DataViewHierarchyAccessor;
				OracleConnectionSupport conn = hierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
                int itemID = cmdArgs.m_vItemID;

                OracleProviderUtilities.DisplayStatementTracing(conn.UILConnection.Name);

				// Launch the ADDM Task dialog
                string schema = OracleEventCommandHandler.GetOwnerSchemaName(hierarchy, itemID);
                // The connection in this schema-bound context supplies both the database version
                // and the IsAdminConn flag tested next.
                OracleUILConnCtx uilConnCtx = conn.GetOracleUILConnectionCtx(schema);
                // ADDM tasks can only be created in DBA connection
                if (uilConnCtx.UILConn.OmoConn.DBVersion < DatabaseVersion.Ora10g)
                {
                    // The version test runs first, so a pre-Ora10g database gets only this
                    // message, even on a non-admin connection.
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        OracleSVCRes.GetString(OracleRESStr.MsgFeatureRequires10gR1), 0u, OracleVSGMsgBoxBtns.Ok, 
                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                        return;
                }
                else if (!uilConnCtx.UILConn.IsAdminConn)
                {
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        OracleSVCRes.GetString(OracleRESStr.MsgNotDBAConnection), 0u, OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    return;
                }
                // Example: with default schema APP and a node under HR, Equals is false and
                // creation is refused. A null or empty schema skips the test. String Equals is
                // ordinal and case-sensitive, so hr and HR also count as different.
                if (schema != null && schema.Length > 0 && !conn.UILConnection.DefaultSchemaName.Equals(schema))
				{
					OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        OracleSVCRes.GetString(OracleRESStr.MsgCannotCreateADDMTaskSchema), 0u, OracleVSGMsgBoxBtns.Ok,
						OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
					return;
				}

                OracleUILADDMTaskDialog addmTaskDialog = new OracleUILADDMTaskDialog(uilConnCtx);
                addmTaskDialog.Run();
                ADDMTask addmTask = addmTaskDialog.ADDMTask;
                // A null task, or one whose State is not InDatabase, leaves the tree unchanged.
                if (addmTask != null && addmTask.State == ObjectState.InDatabase)
                {
                    // Add the ADDM Task to the hierarchy
                    string name = addmTask.Name;
					string owner = addmTask.OwnerSchemaName;
					string newNodePath, existingNodePath;
					// Adds or refreshes a c_ADDMTask node, keyed by the task's name and owner,
					// under the c_ADDMTasks node at itemID. The document window opens only when
					// this returns true.
					if (HierarchyAddOrRefreshNode(hierarchy, itemID, OracleDataViewHierarchyOmoTypes.c_ADDMTasks,
						OracleDataViewHierarchyOmoTypes.c_ADDMTask, name, owner, false, out newNodePath, out existingNodePath))
					{
						// Design ADDM Task
						OracleUILADDMDocData.Launch(uilConnCtx, uilConnCtx, name, owner, true);
					}
                }
            }
            catch (System.Exception ex)
            {
                // ADDMTaskDialog will throw exception to cancel wizard
                OracleIntEx intEx = ex as OracleIntEx;
                // A UserCancel only sets args.Cancel and shows nothing. Any other exception is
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
                        "OracleADDMTasksCommandHandler.OnCreateADDMTask", "Exception when launching ADDM Task dialog to create a new ADDM Task object", 0, ex);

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
                    "OracleADDMTasksCommandHandler.OnCreateADDMTask", "End launching ADDM Task dialog to create a new ADDM Task object", 0, null);
            }
        }
        #endregion

    }
}
