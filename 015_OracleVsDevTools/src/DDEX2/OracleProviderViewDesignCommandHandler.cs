/*
 * Handles the View Design command for nodes that belong to a view in the data explorer tree.
 * Initialize maps command id 6 to OnViewDesign. That handler uses FindParentType to locate the
 * View node the clicked node belongs to and reads the owner and view name from it. It then
 * refreshes that node, fetches the view through the owner's connection context and opens the view
 * designer. When no View node is found, nothing is launched. A missing view, or an Omo error
 * saying the object is deleted or does not exist, goes to HandleObjectNotFound; other exceptions
 * are only logged.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using System;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Class to handle View Design menu commands
    /// </summary>
    internal class OracleProviderViewDesignCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// OracleProviderViewDesignCommandHandler singleton instance
        /// </summary>
        public static OracleProviderViewDesignCommandHandler Instance
        {
            // Returns the object built by the static initializer at the end of the class.
            get { return m_vInstance; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
       public OracleProviderViewDesignCommandHandler()
        {
        }

        /// <summary>
        /// Implementation of abstract method to initialize the command handler with the view menu commands and their builders
        /// </summary>
        public override void Initialize()
        {
            // Assigning a new dictionary replaces any builders from an earlier Initialize call.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // The single registered command: the delegate binds the clicked item id and the
            // hierarchy into a menu command that calls OnViewDesign.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 6),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnViewDesign));
                });
        }

        /// <summary>
        /// Method to handle the View Design command
        /// </summary>
        /// <param name="command">The View menu command</param>
        private void OnViewDesign(OracleProviderViewMenuCommand command)
        {
            string msgSrc = "OracleProviderViewDesignCommandHandler.OnViewDesign";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, msgSrc, "Begin launching View designer for View object", 0, null);

                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport))
                    as OracleProviderConnectionSupport;
                // The service must be the provider's own connection support type; otherwise the
                // cast yields null, this access throws, and the general catch logs it.
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // Find node of the view that the selected node belongs to
                int viewNodeItemId = OracleProviderDataExplorerConnectionUtilities.FindParentType(explorerConnection, command.ItemId, "View");
                // The view node will not be found if a trigger node not under a view node is selected
                if (viewNodeItemId != -1)
                {
                    // From here on, the View node supplies the owner at index 0 and the view name
                    // at index 1, not the clicked node.
                    IVsDataExplorerNode viewNode = explorerConnection.FindNode(viewNodeItemId);
                    IVsDataObjectIdentifier viewNodeIdentifier = viewNode.Object.Identifier;
                    string viewName = viewNodeIdentifier[1] as string;
                    string ownerName = viewNodeIdentifier[0] as string;
                    string viewNodeObjType = viewNode.Object.Type.Name;

                    // Refresh the node since a new view may have been added to the
                    // View node after the user has expanded it
                    viewNode.Refresh(true);

                    OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                    ViewBase viewObject = uilConnCtx.GetView(viewName, ownerName);

                    // A null view or a NotInDatabase state is reported with the View node's
                    // identifier and type, not with the clicked node's.
                    if (viewObject == null || viewObject.State == ObjectState.NotInDatabase)
                    {
                        HandleObjectNotFound(command.ViewHierarchy, viewNodeIdentifier, viewNodeObjType);
                        return;
                    }
                    else
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, msgSrc, string.Format("Launching View designer for existing view object: {0}.{1}", ownerName, viewName), 0, null);

                        OracleProviderRefreshObjectEventCommandHandler commandHandler =
                            new OracleProviderRefreshObjectEventCommandHandler(explorerConnection, viewNode.Parent.FullName, viewNode.FullName);

                        OracleUILViewDesDocData.Launch(viewName, ownerName, connSupport.GetOracleUILConnectionCtx(ownerName), commandHandler);
                    }
                }
            }
            catch (OmoException omoExc)
            {
                // This path passes the clicked item id, so the selected node, not its View node,
                // is handed to HandleObjectNotFound.
                OracleSVCDbg.WriteLine(omoExc);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, msgSrc, "OMO Exception when launching View designer for View object", 0, omoExc);

                if (OracleOmoErrors.OBJECT_DELETED == omoExc.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoExc.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception ex)
            {
                // All other failures are logged and swallowed.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, msgSrc, "Exception when launching View designer for View object", 0, ex);
            }
            finally
            {
                // Also written when no View node was found, since that case falls straight through
                // to here.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, msgSrc, "End launching View designer for View object", 0, null);
            }
        }

        private static OracleProviderViewDesignCommandHandler m_vInstance = new OracleProviderViewDesignCommandHandler();

    }
}
