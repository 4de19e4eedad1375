/*
 * Handles the create command on the roles node of the data explorer by opening an empty role
 * designer. A shared instance registers one command id in Initialize, and that id's builder
 * delegate wraps OnCreateRole in a menu command for the clicked item. OnCreateRole gets the
 * connection support service and its connection context, builds a refresh handler for the clicked
 * node, and launches the designer with no existing role. Any failure is logged and its message is
 * also shown to the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
internal class OracleProviderRolesCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Static instance of this class
        /// </summary>
        private static OracleProviderRolesCommandHandler m_vInstance = new OracleProviderRolesCommandHandler();

        /// <summary>
        /// Gets the singleton instance of the command handler.
        /// </summary>
        public static OracleProviderRolesCommandHandler Instance
        {
            get
            {
                return OracleProviderRolesCommandHandler.m_vInstance;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleProviderRolesCommandHandler() {
        }

        /// <summary>
        /// Each call creates a new dictionary before registering the single command id, so repeated
        /// calls do not fail on a duplicate key.
        /// </summary>
        public override void Initialize() {

            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, 96),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    // The delegate captures the clicked item id and hierarchy so OnCreateRole can
                    // read them back from the command.
                    return (
                        new OracleProviderViewMenuCommand(
                            itemId,
                            viewHierarchy,
                            command,
                            new OracleProviderCommandHandler(OnCreateRole)
                        )
                    );
                }
            );
        }

        /// <summary>
        /// Handler for the OnCreateRole command
        /// </summary>
        /// <param name="command">Instance of command which invoked the event</param>
        private void OnCreateRole(OracleProviderViewMenuCommand command) {
            string strMethod = "OracleProviderRolesCommandHandler.OnCreateRole";
            try {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethod, "Begin launching role designer to create a new role");

                IVsDataExplorerConnection vsDataExplorerConn = command.ViewHierarchy.ExplorerConnection;
                // If the service is not an OracleProviderConnectionSupport, the cast yields null
                // and the next line throws into the catch below.
                OracleProviderConnectionSupport connSup =
                    vsDataExplorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSup.UILConnection.Name);
                OracleUILConnCtx connCtx = connSup.GetOracleUILConnectionCtx(connSup.UILConnection.DefaultSchemaName);

                IVsDataExplorerNode vsDataExplorerNode = vsDataExplorerConn.FindNode(command.ItemId);
                // The refresh handler is built from the clicked node's full name with a null
                // second name, matching the null role passed to the designer, and is handed to the
                // designer window.
                OracleProviderRefreshObjectEventCommandHandler handler =
                    new OracleProviderRefreshObjectEventCommandHandler(vsDataExplorerConn, 
                                                                           vsDataExplorerNode.FullName,
                                                                           null);
                // Passing null as the role makes the designer create a new role rather than edit
                // an existing one.
                OracleUILRoleDesDocData.LaunchDocWindow(null, connSup.UILConnection, connCtx, handler);
            }
            catch (Exception e) {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, "Exception when launching role designer to create a new role", 0, e);
                // Unlike the edit handler, failures here are also shown to the user, with the
                // exception message and a single OK button.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                              e.Message,
                                                              (uint)0,
                                                              OracleVSGMsgBoxBtns.Ok,
                                                              OracleVSGMsgBoxBtn.Ok,
                                                              OracleVSGMsgBoxIcon.NoIcon);
            }
            finally {
                // Logged on every exit, including after an error.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethod, "End launching role designer to create a new role");
            }
         }
    }
}
