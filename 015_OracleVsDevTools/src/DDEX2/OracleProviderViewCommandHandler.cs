/*
 * Handles context-menu commands on view nodes in the data explorer: opening the view designer,
 * opening a data window on the view, and creating a trigger on the view. Initialize fills the
 * inherited builder dictionary, mapping each CommandID to a delegate that wraps one private
 * handler in an OracleProviderViewMenuCommand for the clicked item. Every handler first resolves
 * the connection support and reads the owner and view name from the node identifier. It then
 * refreshes the node and fetches the view through the owner's connection context. Finally it
 * either reports the view as missing or launches the matching tool. Handlers log their own entry
 * and exit and catch exceptions themselves.
 */
using System.Data;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Class to handle View menu commands
    /// </summary>
    internal class OracleProviderViewCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// OracleProviderViewCommandHandler singleton instance
        /// </summary>
        public static OracleProviderViewCommandHandler Instance
        {
            // Returns the one object built by the static field initializer at the end of the
            // class. Initialize must still run on it to fill the command builder dictionary, which
            // this class assigns only there.
            get { return m_vInstance; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public OracleProviderViewCommandHandler()
        {
        }

        /// <summary>
        /// Implementation of abstract method to initialize the command handler with the view menu commands and their builders
        /// </summary>
        public override void Initialize()
        {
            // A fresh dictionary is assigned on every call, so calling Initialize again drops the
            // earlier builders instead of adding to them. Dictionary.Add on one dictionary would
            // throw ArgumentException for a repeated CommandID.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // Command id 6 in the command set is bound to OnDesignView. The delegate receives the
            // item id, the view hierarchy and the CommandID, and stores them in the menu command
            // so the handler later knows which node was clicked.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 6),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnDesignView));
                });
            // Command id 5 uses the same builder shape, bound to OnRetrieveViewData.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 5),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnRetrieveViewData));
                });
            // Command id 16 is bound to OnAddTrigger.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 16),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnAddTrigger));
                });
        }

        /// <summary>
        /// Method to handle the View Design command
        /// </summary>
        /// <param name="command">The View menu command</param>
        private void OnDesignView(OracleProviderViewMenuCommand command)
        {
            // msgSrc tags every activity log entry this method writes, including the exit entry in
            // the finally block.
            string msgSrc = "OracleProviderViewCommandHandler.OnDesignView";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, msgSrc, "Begin launching View designer for view object", 0, null);

                // The hierarchy's explorer connection is the starting point for both the service
                // lookup and the node lookup below.
                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                // The service is cast with as to the provider's own connection support type. If it
                // is another type the result is null, the member access that follows throws, and
                // the general catch logs it.
                OracleProviderConnectionSupport connSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport))
                    as OracleProviderConnectionSupport;
                // Statement tracing is shown for the connection, by its name, before any database
                // work in this handler.
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // The clicked item id carried by the command is turned back into its explorer
                // node. That node's object identifier holds the owner at index 0 and the view name
                // at index 1.
                IVsDataExplorerNode viewNode = explorerConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier viewNodeIdentifier = viewNode.Object.Identifier;
                string viewName = viewNodeIdentifier[1] as string;
                string ownerName = viewNodeIdentifier[0] as string;
                // The object type name is kept so HandleObjectNotFound can be told what kind of
                // node is missing.
                string viewNodeObjType = viewNode.Object.Type.Name;

                // Refresh the node since a new view may have been added to the
                // View node after the user has expanded it
                viewNode.Refresh(true);

                // The connection context is looked up per owner. A view owned by schema OWNER1 is
                // therefore fetched through the context for OWNER1, not through a shared one.
                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                ViewBase viewObject = uilConnCtx.GetView(viewName, ownerName);

                // A null result and a NotInDatabase state both count as the view being gone. The
                // node goes to HandleObjectNotFound and the method returns, and the finally block
                // still writes the exit entry.
                if (viewObject == null || viewObject.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, viewNodeIdentifier, viewNodeObjType);
                    return;
                }
                else
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, msgSrc, string.Format("Launching View designer for existing view object: {0}.{1}", ownerName, viewName), 0, null);

                    // The refresh handler identifies the explorer node by the full names of its
                    // parent and of the view node, not by the item id.
                    OracleProviderRefreshObjectEventCommandHandler commandHandler =
                        new OracleProviderRefreshObjectEventCommandHandler(explorerConnection, viewNode.Parent.FullName, viewNode.FullName);

                    // The designer is launched by owner and view name, not with the ViewBase
                    // object fetched above. The refresh handler is passed along with them.
                    OracleUILViewDesDocData.Launch(viewName, ownerName, connSupport.GetOracleUILConnectionCtx(ownerName), commandHandler);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, such as a null connection support or node, is written to debug
                // output and the activity log and is not rethrown to the menu command.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, msgSrc, "Exception when launching View designer for view object", 0, ex);
            }
            finally
            {
                // Runs after success, after an exception, and after the early return for a missing
                // view.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, msgSrc, "End launching View designer for view object", 0, null);
            }
        }

        /// <summary>
        /// Method to handle the Retrieve Data command
        /// </summary>
        /// <param name="command">The View menu command</param>
        private void OnRetrieveViewData(OracleProviderViewMenuCommand command)
        {
            string msgSrc = "OracleProviderViewCommandHandler.OnRetrieveViewData";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, msgSrc, "Begin launching data window for view object", 0, null);

                // Follows the same lookup, refresh and existence steps as OnDesignView; only the
                // window that is launched differs.
                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport))
                    as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode viewNode = explorerConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier viewNodeIdentifier = viewNode.Object.Identifier;
                string viewName = viewNodeIdentifier[1] as string;
                string ownerName = viewNodeIdentifier[0] as string;
                string viewNodeObjType = viewNode.Object.Type.Name;

                // Refresh the node since a new view may have been added to the
                // View node after the user has expanded it
                viewNode.Refresh(true);

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                ViewBase viewObject = uilConnCtx.GetView(viewName, ownerName);

                // Same existence test as OnDesignView: a null view or a NotInDatabase state sends
                // the node to HandleObjectNotFound.
                if (viewObject == null || viewObject.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, viewNodeIdentifier, viewNodeObjType);
                    return;
                }
                else
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, msgSrc, string.Format("Launching data window for view object: {0}.{1}", ownerName, viewName), 0, null);

                    OracleProviderRefreshObjectEventCommandHandler commandHandler =
                        new OracleProviderRefreshObjectEventCommandHandler(explorerConnection, viewNode.Parent.FullName, viewNode.FullName);

                    // Opens the data window by owner and view name, with false as the third
                    // argument, the owner's connection context and the refresh handler for this
                    // view node.
                    OracleUILTableViewDataDocData.Launch(viewName, ownerName, false, connSupport.GetOracleUILConnectionCtx(ownerName), commandHandler);
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged and swallowed, as in the other handlers.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, msgSrc, "Exception when launching data window for view object", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, msgSrc, "End launching data window for view object", 0, null);
            }
        }

        /// <summary>
        /// Method to handle the Add Trigger command
        /// </summary>
        /// <param name="command">The View menu command</param>
        private void OnAddTrigger(OracleProviderViewMenuCommand command)
        {
            string msgSrc = "OracleViewCommandHandler.OnAddTrigger";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, msgSrc, "Begin launching trigger designer to create a new trigger for view object", 0, null);

                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport))
                    as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode viewNode = explorerConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier viewNodeIdentifier = viewNode.Object.Identifier;
                string viewName = viewNodeIdentifier[1] as string;
                string ownerName = viewNodeIdentifier[0] as string;
                string viewNodeObjType = viewNode.Object.Type.Name;

                // Refresh the node since a new view may have been added to the
                // View node after the user has expanded it
                viewNode.Refresh(true);

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                ViewBase viewObject = uilConnCtx.GetView(viewName, ownerName);

                if (viewObject == null || viewObject.State == ObjectState.NotInDatabase)
                {
                    // Unlike the other two handlers, this one writes an ERROR entry before
                    // reporting the missing view.
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, msgSrc, string.Format("Cannot launch trigger designer to create a new trigger for view object: {0}.{1}", ownerName, viewName), 0, null);

                    HandleObjectNotFound(command.ViewHierarchy, viewNodeIdentifier, viewNodeObjType);
                    return;
                }
                else
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, msgSrc, string.Format("Launching trigger designer to create a new trigger for view object: {0}.{1}", ownerName, viewName), 0, null);

                    // The dialog receives the connection context and the fetched view object
                    // itself, so the new trigger is tied to that view; the third argument is
                    // false.
                    OracleUILTriggerDialog triggerDialog = new OracleUILTriggerDialog(uilConnCtx, viewObject, false);
                    triggerDialog.Run();

                    // When Run leaves Trigger null, every explorer and editor step is skipped and
                    // only the exit entry is logged.
                    if (triggerDialog.Trigger != null)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, msgSrc, string.Format("Adding the trigger node {0}.{1} to Server Explorer for view object: {2}.{3}", triggerDialog.Trigger.OwnerSchemaName, triggerDialog.Trigger.Name, ownerName, viewName), 0, null);

                        // Find node for view triggers group
                        int viewTriggersNodeItemId = OracleProviderDataExplorerConnectionUtilities.FindChildType(explorerConnection, command.ItemId, "ViewTriggers");

                        // Find node for the new trigger object
                        object[] triggerIndentifierParts = new object[3] { ownerName, viewName, triggerDialog.Trigger.Name };
                        // The identifier has three parts, owner, view name and trigger name, in
                        // the order that the ViewTrigger handler later reads at indexes 0, 1 and
                        // 2. FindChild returns -1 when the ViewTriggers group has no child with
                        // these parts.
                        int triggerNodeItemId = OracleProviderDataExplorerConnectionUtilities.FindChild(explorerConnection, viewTriggersNodeItemId, triggerIndentifierParts);

                        // Assigned in both branches below; the branch only decides whether the
                        // node must be inserted first.
                        IVsDataExplorerNode triggerNode;

                        // If node for the trigger doesn't exist in the "view triggers" group node, create a new one and insert it
                        if (triggerNodeItemId == -1)
                        {
                            // Create a new node and insert it in the hierarchy
                            triggerNodeItemId = command.ViewHierarchy.CreateNewItem();
                            // CreateNewItem yields an item id, and InsertItem places it under the
                            // ViewTriggers group as a ViewTrigger item with the three identifier
                            // parts. A false result is turned into an exception that the general
                            // catch below logs.
                            if (!command.ViewHierarchy.InsertItem(viewTriggersNodeItemId, "ViewTrigger", triggerNodeItemId, triggerIndentifierParts))
                            {
                                throw new System.Exception(string.Format("Could not insert the %s trigger into the hierarchy!", triggerDialog.Trigger.Name));
                            }
                            
                            // Creates the node in Server Explorer
                            triggerNode = explorerConnection.FindNode(triggerNodeItemId);

                            // Select the new trigger node in Server Explorer
                            triggerNode.Select();
                        }
                        // If node for the trigger already exists (i.e. created by fresh executions), select the existing node and refresh it
                        else
                        {
                            triggerNode = explorerConnection.FindNode(triggerNodeItemId);
                            triggerNode.Refresh();
                            triggerNode.Select();
                        }

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, msgSrc, string.Format("Launching the PL/SQL editor with the trigger body for trigger: {0}.{1}", triggerDialog.Trigger.OwnerSchemaName, triggerDialog.Trigger.Name), 0, null);

                        // These full names are read after the node has been found or inserted and
                        // selected. The same pair is shared by the refresh, save and compile
                        // handlers.
                        string parentNodeFullName = triggerNode.Parent.FullName;
                        string childNodeFullName = triggerNode.FullName;

                        OracleProviderRefreshObjectEventCommandHandler refreshCommandHandler =
                            new OracleProviderRefreshObjectEventCommandHandler(explorerConnection, parentNodeFullName, childNodeFullName);

                        // Open the PL/SQL editor with the new trigger's body
                        OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(triggerDialog.Trigger, uilConnCtx, null, false, false, refreshCommandHandler);
                        // When LaunchDocWindow returns null, no save or compile handler is
                        // attached; the trigger node is still selected.
                        if (doc != null)
                        {
                            // Attach event handlers for Save event to save the changes to the database
                            OracleProviderSaveObjectEventCommandHandler saveCommandHandler = 
                                new OracleProviderSaveObjectEventCommandHandler(explorerConnection, parentNodeFullName, childNodeFullName);
                            // The save and compile handlers are attached with the values 35 and
                            // 38. They target the same parent and child names as the refresh
                            // handler.
                            saveCommandHandler.AttachEventHandler(doc, 35);

                            // Attach event handlers for Compile event to compile the changes in the database
                            OracleProviderCompileObjectEventCommandHandler compileCommandHandler = 
                                new OracleProviderCompileObjectEventCommandHandler(explorerConnection, parentNodeFullName, childNodeFullName);
                            compileCommandHandler.AttachEventHandler(doc, 38);
                        }
                    }
                }
            }
            catch (OmoException omoExc)
            {
                OracleSVCDbg.WriteLine(omoExc);
                // Every OmoException is logged with this text, whatever its code.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, msgSrc, "View no longer exists in the database", 0, omoExc);

                // Only OBJECT_DELETED or an object-not-exists database code hands the clicked item
                // to HandleObjectNotFound, through the overload that takes an item id. Other Omo
                // errors are only logged.
                if (OracleOmoErrors.OBJECT_DELETED == omoExc.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoExc.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (OracleIntEx intExc)
            {
                // Do nothing for UserCancel because it is caused by deliberate user cancellation action
                // Non-UserCancel ones should be captured and shown
                if (intExc.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(intExc);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, msgSrc, "Error when launching trigger designer to create a new trigger for view object", 0, intExc);
                }
            }
            catch (System.Exception ex)
            {
                // The more specific catches come first; this one takes everything else, including
                // the exception raised when InsertItem fails.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, msgSrc, "Exception when launching trigger designer to create a new trigger for view object", 0, ex);
            }
            finally
            {
                // Written on every path, including a user cancellation that logs nothing else.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, msgSrc, "End launching trigger designer to create a new trigger for view object", 0, null);
            }
        }

        /// <summary>
        /// Created during type initialization; Instance returns this object.
        /// </summary>
        private static OracleProviderViewCommandHandler m_vInstance = new OracleProviderViewCommandHandler();

    }
}
