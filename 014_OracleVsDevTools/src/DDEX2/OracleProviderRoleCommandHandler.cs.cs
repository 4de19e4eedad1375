/*
 * Handles the edit command on a single role node in the data explorer by opening the role designer
 * for that role. A shared instance registers one command id in Initialize, and that id's builder
 * delegate wraps OnEdit in a menu command bound to the clicked item. OnEdit resolves the explorer
 * node to an Omo Role through the connection's support service, initializes the role if needed,
 * opens the designer and attaches a save handler tied to the node and its parent. A missing or
 * removed role, or an Omo error meaning the object was deleted or does not exist, goes to
 * HandleObjectNotFound; any other failure is only logged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{
internal class OracleProviderRoleCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Static instance of this class
        /// </summary>
        private static OracleProviderRoleCommandHandler m_vInstance = new OracleProviderRoleCommandHandler();

        /// <summary>
        /// Gets the singleton instance of the command handler.
        /// </summary>
        public static OracleProviderRoleCommandHandler Instance
        {
            get
            {
                return OracleProviderRoleCommandHandler.m_vInstance;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleProviderRoleCommandHandler() {
        }

        /// <summary>
        /// Initializer
        /// </summary>
        public override void Initialize() {

            // Each call creates a new dictionary, so Initialize can run again without Add failing
            // on a duplicate key.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, 3),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    // The delegate defers building the command until it is needed. It captures the
                    // clicked item id and hierarchy, which OnEdit later reads back from the
                    // command.
                    return (
                        new OracleProviderViewMenuCommand(
                            itemId,
                            viewHierarchy,
                            command,
                            new OracleProviderCommandHandler(OnEdit)
                        )
                    );
                }
            );
        }

        /// <summary>
        /// Handler for the edit command
        /// </summary>
        /// <param name="command">Instance of command which invoked the event</param>
         private void OnEdit(OracleProviderViewMenuCommand command) {
            string strMethod = "OracleProviderRoleCommandHandler.OnEdit";
            try {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethod, "Begin launching Role designer for role object");

                IVsDataExplorerConnection vsDataExplorerConn = command.ViewHierarchy.ExplorerConnection;
                // If the service is not an OracleProviderConnectionSupport, the cast yields null
                // and the next line throws into the general catch, where the error is only logged.
                OracleProviderConnectionSupport connSup =
                    vsDataExplorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSup.UILConnection.Name);

                IVsDataExplorerNode vsDataExplorerNode = vsDataExplorerConn.FindNode(command.ItemId);
                IVsDataObjectIdentifier id = vsDataExplorerNode.Object.Identifier;
                // The first identifier part holds the role name, which is converted to its
                // database form before the lookup.
                string type = id[0] as string;
                Role role = connSup.UILConnection.OmoConn.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(type)];

                // A missing or already-removed role gets the same not-found handling as the
                // deleted-object database errors below.
                if (role == null || role.State == ObjectState.Removed)
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }

                // The designer is always given an initialized role.
                if (!role.IsInitialized) {
                    role.Initialize();
                }

                OracleUILConnCtx connCtx = connSup.GetOracleUILConnectionCtx(connSup.UILConnection.DefaultSchemaName);
                OracleUILRoleDesDocData docData = OracleUILRoleDesDocData.LaunchDocWindow(role, connSup.UILConnection, connCtx);
                // When no document data comes back, no save handler is attached.
                if (docData != null)
                {
                    OracleProviderSaveObjectEventCommandHandler handler =
                        new OracleProviderSaveObjectEventCommandHandler(vsDataExplorerConn,
                                                                  vsDataExplorerNode.Parent.FullName,
                                                                  vsDataExplorerNode.FullName);

                    handler.AttachEventHandler(docData, 52);
                }
            }
            catch (OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, "Role object no longer exists in the database", 0, e);
                
                // Only the deleted or nonexistent-object codes trigger not-found handling; any
                // other Omo error is just logged.
                if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode)) 
                {
                    // Error indicates that Role does not exist
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception e) {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, "Exception when launching Role designer for role object", 0, e);
            }
            finally {
                // Runs on every exit, including the early return for a missing role.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethod, "End launching Role designer for role object");
            }
        }
    }
}
