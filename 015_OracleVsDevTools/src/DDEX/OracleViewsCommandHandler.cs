/*
 * Context-menu handler for the Views category node. InitializeCommands registers six commands: ids
 * 19, 49 and 86 create relational, XML and object views, 76 and 54 use the inherited privileges
 * and query handlers, and 101 opens filters. This class has no GetCommandStatus override, so the
 * status of these commands comes from the base classes. Each create command leads into
 * OnCreateView, which resolves the owner schema of the clicked node, builds a refresh handler for
 * that node and launches the view designer for the chosen view type.
 */
using System;

using Microsoft.VisualStudio;

using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// the command handler for the Views node
    /// </summary>
    internal class OracleViewsCommandHandler : OracleCategoryNodeCommandHandler
    {
        #region Constructors and finializer

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleViewsCommandHandler()
        {
        }

        #endregion Constructors and finalizer

        #region OracleBaseCommandHandler Members
        /// <summary>
        /// Initializes all context menu commands for the Views node
        /// </summary>
        protected override void InitializeCommands()
        {
            // Same construction pattern as the other category handlers; the guid and id pair
            // appears both on the command and on its m_vCommands key.
            OracleVSGCmd vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 19u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnCreateRelationalView);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 19), vCmd);

            // Id 49 is registered without any XML-support check in this class.
            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 49u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnCreateXMLView);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 49), vCmd);

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 86u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnCreateObjView);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 86), vCmd);

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), vCmd);

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), vCmd);

            // Add Filters command
            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 101u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            // OnFilters is the shared handler from OracleCategoryNodeCommandHandler.
            vCmd.Execed += new OracleVSGCmdExecHandler(OnFilters);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 101), vCmd);
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Handler function for Create View (Relational) context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnCreateRelationalView(object sender, OracleVSGCmdExecArgs args)
        {
            // The three create handlers differ only in the ViewType they pass on.
            OnCreateView(sender, args, OracleUILViewDesDocData.ViewType.Relational);
        }

        /// <summary>
        /// Handler function for Create XML View context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnCreateXMLView(object sender, OracleVSGCmdExecArgs args)
        {
            OnCreateView(sender, args, OracleUILViewDesDocData.ViewType.XML);
        }

        /// <summary>
        /// Handler function for Create Object View context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnCreateObjView(object sender, OracleVSGCmdExecArgs args)
        {
            OnCreateView(sender, args, OracleUILViewDesDocData.ViewType.Object);
        }

        /// <summary>
        /// Handler function for Create View context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnCreateView(object sender, OracleVSGCmdExecArgs args,
                       OracleUILViewDesDocData.ViewType typeOfView)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                             "OracleViewsCommandHandler.OnCreateView",
                             "Begin launching view designer to create a new view");

            // The argument, accessor, connection support and owner schema are resolved before the
            // try, so failures there bypass the message box and the exit log.
            OracleCommandArguments cmdArg = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hier = DataViewHierarchyAccessor;

            OracleConnectionSupport consup =
                       hier.Connection.ConnectionSupport as OracleConnectionSupport;

            string ownSchema = OracleEventCommandHandler.GetOwnerSchemaName(hier, cmdArg.m_vItemID);

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(consup.UILConnection.Name);

                // The refresh handler targets the clicked Views node's path with a null relative
                // path; the designer receives it, and this class does not refresh the tree itself.
                OracleRefreshObjectEventCommandHandler refreshObjHandler =
                                                          new OracleRefreshObjectEventCommandHandler(hier,
                                                          OracleEventCommandHandler.GetNodePath(hier, cmdArg.m_vItemID), null);
                OracleUILConnCtx connCtx = consup.GetOracleUILConnectionCtx(ownSchema);

                // The view designer opens in the owner schema's context with the requested view
                // type.
                OracleUILViewDesDocData.Launch(true, typeOfView, connCtx, refreshObjHandler);

            }
            catch (Exception ex)
            {
                // Every exception is logged to the debug output and the activity log, and then its
                // message is shown; there is no separate cancel handling.
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                         "OracleViewsCommandHandler.OnCreateView",
                         "Exception when launching view designer to create a new view", ex);

                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                         ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                         OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // Exit logging runs whether or not the launch failed.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                         "OracleViewsCommandHandler.OnCreateView",
                         "End launching view designer to create a new view");
            }
        }
        #endregion Helper methods
    }
}
