/*
 * Maps one command of the OracleRESSat.guidCmdSet command set to a handler that opens the user
 * designer for a new user on the selected explorer connection. Initialize builds the
 * command-to-builder map that the base handler uses to create menu commands. OnCreateUser resolves
 * the Oracle connection support from the explorer connection, turns on statement tracing for that
 * connection, and gets a connection context for the default schema. It then builds a refresh
 * handler for the node the command was invoked on and launches the designer with a null user. Any
 * failure is logged and shown in a message box, and method entry and exit are always written to
 * the activity log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderUsersCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Created eagerly when the type is initialized and handed out through Instance.
        /// </summary>
        private static OracleProviderUsersCommandHandler m_vInstance = new OracleProviderUsersCommandHandler();
        public static OracleProviderUsersCommandHandler Instance
        {
            get { return m_vInstance; }
        }
        public OracleProviderUsersCommandHandler()
            : base()
        {

        }
        public override void Initialize()
        {
            // Each call replaces the map with a fresh dictionary, so the single Add below never
            // meets a duplicate key.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 97)
                , new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    // The builder closes over OnCreateUser, so every menu command built for this
                    // ID runs the same handler with its own item ID and hierarchy.
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCreateUser));
                }));
        }
        private void OnCreateUser(OracleProviderViewMenuCommand command)
        {
            string sMethodName = "OracleProviderUsersCommandHandler.OnCreateUser";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sMethodName,
                    "Begin launching user designer to create a new user", 0, null);

                IVsDataExplorerConnection conn = command.ViewHierarchy.ExplorerConnection;
                // The as cast yields null when the connection's support service is not the Oracle
                // implementation; the following lines would then throw into the catch block.
                OracleProviderConnectionSupport sup = conn.Connection.GetService(
                    typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(sup.UILConnection.Name);
               
                // The connection context is taken for the connection's default schema.
                OracleUILConnCtx connCtx = sup.GetOracleUILConnectionCtx(sup.UILConnection.DefaultSchemaName);

                // Looks up the explorer node under the item the command was invoked on; its full
                // name keys the refresh handler.
                IVsDataExplorerNode node = conn.FindNode(command.ItemId);

                OracleProviderRefreshObjectEventCommandHandler refreshHandler =
                    new OracleProviderRefreshObjectEventCommandHandler(conn,
                    node.FullName,
                    null);

                // Casting null to User selects the LaunchDocWindow overload that takes a User
                // object.
                OracleUILUserDesDocData.LaunchDocWindow((Oracle.Management.Omo.User)null, sup.UILConnection, connCtx, refreshHandler);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMethodName,
                    "Begin launching user designer to create a new user", 0, ex);
                OracleProviderUtilities.VSGPkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle,
                    ex.Message,
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // In finally, so the exit entry is written on both success and failure.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sMethodName,
                    "Begin launching user designer to create a new user", 0, null);
            }
        }
    }
}
