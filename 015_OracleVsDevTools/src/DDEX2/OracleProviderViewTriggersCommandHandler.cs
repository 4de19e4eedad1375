/*
 * Adds a Server Explorer menu command that creates a trigger on a view, starting from a node whose
 * parent is the view node. Initialize maps the command ID to a delegate that wraps OnAddTrigger in
 * an OracleProviderViewMenuCommand. OnAddTrigger reads the view's owner and name from the parent
 * node, refreshes that parent and reloads the view from the server. If the view is gone, it
 * removes the stale node. Otherwise it runs the trigger dialog, adds or refreshes a ViewTrigger
 * node under the clicked node, and opens the PL/SQL editor on the new trigger with refresh, save
 * and compile handlers attached. Errors are logged, and none are shown to the user.
 */
using System;
using System.ComponentModel.Design;
using System.Collections.Generic;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderViewTriggersCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Returns the single object made by the static field initializer; the protected
        /// constructor limits creation to this class and subclasses.
        /// </summary>
        public static OracleProviderViewTriggersCommandHandler Instance { get { return m_vInstance; } }

        protected OracleProviderViewTriggersCommandHandler() { }

        public override void Initialize() 
        {
            // Each call replaces the dictionary, so repeated calls do not hit duplicate keys in
            // Add.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int) OracleRESSat.cmdidAddTrig),
                                                          delegate(int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy viewHierarchy, CommandID command)
                                                          {
                                                              // One menu command is built per item id and
                                                              // hierarchy, each bound to OnAddTrigger.
                                                              return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnAddTrigger));
                                                          });
        }
        
        void OnAddTrigger(OracleProviderViewMenuCommand command)
        {
            // Tags each activity-log entry from this method so entry, exit and error records can
            // be matched.
            String function_name = "OracleProviderViewTriggersCommandHandler.OnAddTrigger";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, function_name, 
                                                     "Begin launching trigger designer to create a new trigger for View object",
                                                     0, null);
                
                Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnection conn = command.ViewHierarchy.ExplorerConnection;
                // The as-cast yields null if the service is another type, and the next line would
                // then throw into the generic catch.
                OracleProviderConnectionSupport connSupport
                    = ((IServiceProvider)conn.Connection).GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode node = conn.FindNode(command.ItemId);

                // The parent node's identifier holds the owner at index 0 and the view name at
                // index 1; a part that is not a string becomes null through the as-cast.
                Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier identifier = node.Parent.Object.Identifier;
                String objectName = identifier[1] as String;
                String ownerName = identifier[0] as String;
                String objectType = node.Parent.Object.Type.Name;

                // Refresh the parent node so that when new trigger is added and the trigger node is added
                // to Server Explorer, we will NOT mistakenly detect that the new trigger node already exist.
                node.Parent.Refresh(true);

                // Get the View object off the server so that we can launch the trigger
                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                // A null result or ObjectState.NotInDatabase means the view is gone from the server. The
                // stale node is then removed instead of opening the designer.
                TableViewBase view = connCtx.GetView(objectName, ownerName);
                if (view == null || view.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, function_name,
                                                         String.Format(
                                                             "Cannot launch trigger designer to create a new trigger for View object: {0}.{1}",
                                                             ownerName, objectName),
                                                         0, null);
                    // This removes the view node by its identifier and type name, then returns
                    // before the dialog; only the exit log in finally follows.
                    HandleObjectNotFound(command.ViewHierarchy, identifier, objectType);
                    return;
                }

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, function_name,
                                                     String.Format("Launching trigger designer to create a new trigger for View object: {0}.{1}",
                                                                   ownerName, objectName),
                                                     0, null);
                
                // Launch trigger designer to create a new trigger
                OracleUILTriggerDialog dlg = new OracleUILTriggerDialog(connCtx, view, false);
                // A null Trigger after Run means no node is added and no editor opens.
                dlg.Run();
                if (dlg.Trigger != null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, function_name,
                                                         String.Format("Adding the trigger node {0}.{1} to Server Explorer for View object: {2}.{3}",
                                                                       dlg.Trigger.OwnerSchemaName, dlg.Trigger.Name,
                                                                       ownerName, objectName),
                                                         0, null);

                    // Add the newly created trigger to server explorer
                    object[] newObjectId = new object[] { ownerName, objectName, dlg.Trigger.Name };
                    // The trigger id has three parts: view owner, view name and trigger name, for
                    // example {"S", "V", "T"}. It uses the view owner, not the trigger's
                    // OwnerSchemaName. FindChild searches under the clicked node.
                    int index = OracleProviderDataExplorerConnectionUtilities.FindChild(conn, command.ItemId, newObjectId);

                    Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode newNode;
                    if (index == -1)
                    {
                        index = command.ViewHierarchy.CreateNewItem();
                        // A failed insert throws here, and the generic catch below only logs it,
                        // so no editor opens for that trigger.
                        if (!command.ViewHierarchy.InsertItem(command.ItemId, "ViewTrigger", index, newObjectId))
                        {
                            String msg = String.Format("Could not insert the {0} trigger into the hierarchy!", dlg.Trigger.Name);
                            throw new Exception(msg);
                        }
                        
                        newNode = conn.FindNode(index);

                        // Select the newly added node.
                        newNode.Select();
                    }
                    else
                    {
                        newNode = conn.FindNode(index);
                        // Refreshing an existing node makes it show the trigger as it now is after
                        // the dialog.
                        newNode.Refresh();

                        // Select the newly added node.
                        newNode.Select();
                    }

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, function_name,
                                                         String.Format(
                                                             "Launching the PL/SQL editor with the trigger body for trigger: {0}.{1}",
                                                             dlg.Trigger.OwnerSchemaName, dlg.Trigger.Name), 0,
                                                         null);

                    // Fire up the PL/SQL editor for the new trigger
                    String ownerNodeFullName = newNode.Parent.FullName;
                    String triggerFullName = newNode.FullName;
                    OracleProviderRefreshObjectEventCommandHandler refreshHandler =
                        new OracleProviderRefreshObjectEventCommandHandler(conn, ownerNodeFullName, triggerFullName);
                    // The editor opens on the trigger object returned by the dialog rather than on
                    // one fetched again from the server. Save and compile handlers are attached
                    // only when a document comes back.
                    OracleUILMethodDoc doc =
                        OracleUILMethodDoc.LaunchDocWindow(dlg.Trigger, connCtx, null, false, false, refreshHandler);

                    // Add the save and compile event handlers
                    if (doc != null)
                    {
                        OracleProviderSaveObjectEventCommandHandler saveHandler =
                            new OracleProviderSaveObjectEventCommandHandler(conn, ownerNodeFullName, triggerFullName);
                        saveHandler.AttachEventHandler(doc, (int)OracleProviderObjectTypes.ViewTriggerType);

                        OracleProviderCompileObjectEventCommandHandler compileDBObjHandler =
                            new OracleProviderCompileObjectEventCommandHandler(conn, ownerNodeFullName,
                                                                               triggerFullName);
                        compileDBObjHandler.AttachEventHandler(doc, (int)OracleProviderObjectTypes.ViewTriggerType);
                    }
                }
            }
            catch (OmoException omoEx)
            {
                // Every OmoException is logged. The node is removed only for a deleted-object or
                // object-not-exists error code, and this path removes the clicked item by item id,
                // unlike the identifier-based removal above.
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, function_name,
                                                     "View no longer exists in the database",
                                                     0, omoEx);

                // When we attempt to refresh a View object that already gone from the database, OmoException is thrown
                // so we need to remove it from Server Explorer.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (OracleIntEx intEx)
            {
                // A user cancel is swallowed without logging; other OracleIntEx errors are written
                // to debug output and the activity log, with no message box.
                if (intEx.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(intEx);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, function_name, 
                                                         "Error when launching trigger designer to create a new trigger for View object",
                                                         0, intEx);
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including the insert failure thrown above, is only logged.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, function_name,
                                                     "Exception when launching trigger designer to create a new trigger for View object",
                                                     0, ex);
            }
            finally
            {
                // Runs on every path, including the early return for a missing view, so each entry
                // record has a matching exit record.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, function_name, 
                                                     "End launching trigger designer to create a new trigger for View object",
                                                     0, null);
            }
        }
        
        /// <summary>
        /// Created once during static initialization of the class and exposed through Instance.
        /// </summary>
        private static OracleProviderViewTriggersCommandHandler m_vInstance = new OracleProviderViewTriggersCommandHandler();
    }
}
