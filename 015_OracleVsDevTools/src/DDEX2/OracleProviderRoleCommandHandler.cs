/*
 * Opens the role designer for the role node that a data explorer menu command was invoked on.
 * Initialize maps one command ID to a builder whose menu commands route to OnEdit, and the handler
 * is exposed through a static singleton. OnEdit resolves the connection support, reads the role
 * name from the node's identifier, refreshes the node and looks the role up in the connection
 * context; a missing role goes to not-found handling instead of opening anything. When the
 * designer returns document data, a save handler built from the node's parent and full names is
 * attached to it.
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
    // This class implements commands on the Role node
    internal class OracleProviderRoleCommandHandler : OracleProviderBaseCommandHandler
    {
        // Singleton instance
        static OracleProviderRoleCommandHandler m_vInstance = new OracleProviderRoleCommandHandler();

        /// <summary>
        /// The singleton instance of <see cref="OracleProviderRoleCommandHandler"/>.
        /// </summary>
        public static OracleProviderRoleCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleProviderRoleCommandHandler()
        {
        }

        // Initialize Role node command
        public override void Initialize()
        {
            // Each call replaces the builder dictionary, so entries from an earlier Initialize do
            // not survive.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // Command 3 of the command set gets a builder that, given the item ID, hierarchy and
            // command, returns a menu command whose execution calls OnEdit.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 3), delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEdit));
                });

        }

        // This is the OnEdit handler for all Role node commands
        private void OnEdit(OracleProviderViewMenuCommand command)
        {
            string methodName = "OracleProviderRoleCommandHandler.OnEdit";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName, "Begin launching Role designer for role object", 0, null);

                // Cache VS global data structures
                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;                
                OracleProviderConnectionSupport connSupport =
                    explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // Write statement trace in the output window if needed
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // Fetch the node
                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);

                // Get role name
                IVsDataObjectIdentifier omoObjectIdentifier = node.Object.Identifier;
                // Part 0 of the identifier holds the role name; if it is not a string the name
                // becomes null.
                string roleName = omoObjectIdentifier[0] as string;

                // Store object identifiers for later validation
                IVsDataObjectIdentifier omoObjectIdentifier2 = node.Object.Identifier;
                // The identifier and type name are captured before node.Refresh, so the not-found
                // handling below receives the values the node had when the command ran.
                string typeName = node.Object.Type.Name;

                // Refresh node
                node.Refresh(true);

                // The context uses the connection's default schema; the role is then fetched from
                // its role collection by the name converted to its database form.
                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(connSupport.UILConnection.DefaultSchemaName);
                // Retrieve role by role name
                Role role = uilConnCtx.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(roleName)];

                // Confirm node still exists
                if (role == null || role.State == ObjectState.NotInDatabase)
                {
                    // A role that is absent or no longer in the database goes to not-found
                    // handling with the captured identifier and type, and no designer opens.
                    HandleObjectNotFound(command.ViewHierarchy, omoObjectIdentifier2, typeName);
                    return;
                }

                // Initialize the OMO object
                if (!role.IsInitialized)
                {
                    // Initialize runs only when the role object is not yet initialized, before it
                    // is handed to the designer.
                    role.Initialize();
                }

                 // Create a RefreshObject event handler to be passed to the document data
                OracleProviderRefreshObjectEventCommandHandler retHandler =
                    new OracleProviderRefreshObjectEventCommandHandler(explorerConn,
                        node.Parent.FullName, node.FullName);

                // Launch editor window
                OracleUILRoleDesDocData docData =
                    OracleUILRoleDesDocData.LaunchDocWindow(role, connSupport.UILConnection,
                        uilConnCtx, retHandler);

                // Attach a SaveObject event handler to the document data if the document data is not null
                if (docData != null)
                {
                    // A save handler is attached only when LaunchDocWindow returned document data;
                    // it is given the same parent and node names as the refresh handler.
                    OracleProviderSaveObjectEventCommandHandler saveHandler =
                        new OracleProviderSaveObjectEventCommandHandler(explorerConn,
                            node.Parent.FullName, node.FullName);

                    saveHandler.AttachEventHandler(docData, 55);
                }
            }
            catch (OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, "Role object no longer exists in the database", 0, e);
                // Every OMO error is logged, but only the deleted-object or object-not-exists
                // codes lead to not-found handling, here keyed by item ID; other codes are only
                // logged.
                if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception e)
            {
                // Any other exception is only logged; no message is shown to the user.
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, "Exception when launching Role designer for role object", 0, e);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName, "End launching Role designer for role object", 0, null);
            }
        }
    }// OracleProviderRoleCommandHandler
}
