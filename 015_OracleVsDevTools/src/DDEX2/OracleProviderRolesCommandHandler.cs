/*
 * Opens the role designer with no existing role, for the Roles folder node a menu command was
 * invoked on. Initialize maps one command ID to a builder whose menu commands call OnCreateRole,
 * and the handler is exposed through a static singleton. OnCreateRole resolves the connection
 * support and the default-schema connection context, then launches the designer with a refresh
 * handler built from the folder node's full name. Any failure is logged and shown in a message
 * box.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX;
using Oracle.VsDevTools.DDEX_Interface;

using System.ComponentModel.Design;

namespace Oracle.VsDevTools.DDEX2
{
    // This class implements commands on the Roles folder node
    internal class OracleProviderRolesCommandHandler : OracleProviderBaseCommandHandler
    {
        // Singleton instance
        static OracleProviderRolesCommandHandler m_vInstance = new OracleProviderRolesCommandHandler();

        /// <summary>
        /// The singleton instance of <see cref="OracleProviderRolesCommandHandler"/>.
        /// </summary>
        public static OracleProviderRolesCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleProviderRolesCommandHandler()
        {
        }

        /// <summary>
        /// Initialize Roles folder command
        /// </summary>
        public override void Initialize()
        {
            // Replaces any dictionary left from an earlier Initialize call.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // Command 96 of the command set builds menu commands that route to OnCreateRole.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 96), delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCreateRole));
                });
        }

        /// <summary>
        /// Launches the role designer for a new role: the role argument is null and the refresh
        /// handler targets the folder node with a null child name, since no object exists yet.
        /// </summary>
        private void OnCreateRole(OracleProviderViewMenuCommand command)
        {
            string methodName = "OracleProviderRolesCommandHandler.OnCreateRole";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName, "Begin launching role designer to create a new role", 0, null);

                // Cache VS global data structures
                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport =
                    explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // Write statement trace in the output window if needed
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // The context is taken for the connection's default schema, as in the Role node
                // handler.
                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(connSupport.UILConnection.DefaultSchemaName);

                // Find out which node this command was invoked upon
                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);

                // Create a RefreshObject event handler to be passed to the document data
                OracleProviderRefreshObjectEventCommandHandler retHandler =
                    new OracleProviderRefreshObjectEventCommandHandler(explorerConn,
                        node.FullName, null);

                // Launch editor window
                OracleUILRoleDesDocData.LaunchDocWindow(null, connSupport.UILConnection,
                    uilConnCtx, retHandler);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, "Exception when launching role designer to create a new role", 0, e);
                // Unlike the Role node handler, every exception here is also shown to the user
                // with its message.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // The exit entry is written on success and failure alike.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName, "End launching role designer to create a new role", 0, null);
            }
        }
    }// OracleProviderRolesCommandHandler
}
