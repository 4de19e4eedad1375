/*
 * Opens the role designer document window for a new role from the Roles category node.
 * InitializeCommands registers New Role, Privileges, Get Data and Filters; only New Role is
 * handled in this class. OnCreateRole gets a connection context bound to the connection's default
 * schema rather than to the clicked node's owner. It then launches the role designer with no
 * existing role. A refresh handler holding the clicked node's path goes with the window.
 */
using System;

using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Command Handler for Roles.
    /// </summary>
    class OracleRolesCommandHandler : OracleCategoryNodeCommandHandler
    {
        #region Constructor

        /// <summary>
        /// This constructor uses default set of commands
        /// </summary>
        public OracleRolesCommandHandler() : base()
        {
        }

        #endregion
        #region Overridden OracleCommandHandler Methods

        /// <summary>
        /// Initializes the Roles command handler's library of commands.
        /// </summary>
        protected override void InitializeCommands()
        {
            // Four commands share one variable. Each is switched on, shown and enabled, given its
            // Execed handler, and stored in m_vCommands under an OleCommand with the same guid and
            // id.
            OracleVSGCmd cmd = null;

            // Create Role
            cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidNewRole);
            cmd.On = true;
            cmd.Hidden = false;
            cmd.Enabled = true;
            cmd.Execed += OnCreateRole;
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, OracleRESSat.cmdidNewRole), cmd);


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
        /// itemID, from args.Args[0], is used only to build the refresh handler's node path.
        /// </summary>
        private void OnCreateRole(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                "OracleRolesCommandHandler.OnCreateRole", "Begin launching role designer to create a new role", 0, null);
            // These reads run before the try, so their failures skip the catch and finally below.
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hierarchy = DataViewHierarchyAccessor;
            OracleConnectionSupport conn = hierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemID = cmdArgs.m_vItemID;

            try
            {
                // The context uses DefaultSchemaName, so the role designer is opened for the
                // connection's default schema whatever node was clicked.
                OracleProviderUtilities.DisplayStatementTracing(conn.UILConnection.Name);

                // Launch the role designer
                OracleUILConnCtx uilConnCtx = conn.GetOracleUILConnectionCtx(conn.UILConnection.DefaultSchemaName);
                // OracleDocData.UnhandledException is handled in this class
                OracleRefreshObjectEventCommandHandler refreshObjectCommandHandler = new
                    OracleRefreshObjectEventCommandHandler(hierarchy, 
                                                        OracleEventCommandHandler.GetNodePath(hierarchy, itemID), null);
                // null stands for no existing role. Both the connection itself and the
                // default-schema context are passed, with the refresh handler holding the category
                // node's path.
                OracleUILRoleDesDocData.LaunchDocWindow(null,conn.UILConnection,uilConnCtx,refreshObjectCommandHandler);
            }
            catch (System.Exception ex)
            {
                // Failures from tracing through LaunchDocWindow are traced, logged and shown by
                // their Message.
                OracleSVCDbg.WriteLine(ex);
                // Log this message in the VSLog file
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleRolesCommandHandler.OnCreateRole", "Exception when launching role designer to create a new role", 0, ex);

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
                // Runs on both the normal and the exception path of the try.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    "OracleRolesCommandHandler.OnCreateRole", "End launching role designer to create a new role", 0, null);
            }
        }
        #endregion

    }
}
