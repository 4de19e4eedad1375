/*
 * Handles context-menu commands on trigger nodes that belong to a view: editing the trigger body
 * in the PL/SQL editor, compiling it, and compiling it for debug. Initialize maps command ids 3
 * and 35 directly to handlers; id 61 goes through a version builder wrapping the debug handler.
 * Each handler reads the owner, view and trigger name from the trigger node identifier and
 * refreshes the node two levels up. It then fetches the view and its trigger by quoted name,
 * reporting whichever is missing to HandleObjectNotFound. Compile and compile-debug share
 * CompileNode and differ only in the compile type.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Class to handle ViewTrigger menu commands
    /// </summary>
    internal class OracleProviderViewTriggerCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// OracleProviderViewTriggerCommandHandler singleton instance
        /// </summary>
        public static OracleProviderViewTriggerCommandHandler Instance
        {
            // Returns the object built by the static initializer. The protected constructor means
            // only this class and its subclasses can create instances.
            get { return m_vInstance; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        protected OracleProviderViewTriggerCommandHandler()
        {
        }

        /// <summary>
        /// Initialize the command handler with the view menu commands and their builders
        /// </summary>
        public override void Initialize()
        {
            // Builders from an earlier call are dropped, because a new dictionary is assigned.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // Command id 3 builds a menu command that calls OnEditTrigger.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 3),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEditTrigger));
                });
            // Command id 35 builds a menu command that calls OnCompile.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 35),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCompile));
                });

            // The debug delegate is wrapped in an OracleProviderViewCommandVersionBuilder together
            // with the version string and null. That object's CreateViewMenuCommand method, not
            // the delegate itself, becomes the builder for command id 61.
            OracleProviderViewCommandVersionBuilder commandDebugBuilder = new OracleProviderViewCommandVersionBuilder(
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCompileDebug));
                }, @"9.2.0.0.0", null);

            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 61),
                commandDebugBuilder.CreateViewMenuCommand);
        }

        /// <summary>
        /// Method to handle the Edit Trigger command
        /// </summary>
        /// <param name="command">The ViewTrigger menu command</param>
        private void OnEditTrigger(OracleProviderViewMenuCommand command)
        {
            string msgSrc = "OracleProviderViewTriggerCommandHandler.OnEditTrigger";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, msgSrc, "Begin launching PL/SQL editor for Trigger object", 0, null);

                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport))
                    as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // The trigger identifier holds the owner at index 0, the view name at index 1 and
                // the trigger name at index 2, the same parts OnAddTrigger in the view handler
                // inserts.
                IVsDataExplorerNode triggerNode = explorerConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier triggerNodeIdentifier = triggerNode.Object.Identifier;
                string viewName = triggerNodeIdentifier[1] as string;
                string ownerName = triggerNodeIdentifier[0] as string;
                string triggerObjName = triggerNodeIdentifier[2] as string;

                // Relies on the tree shape view, then triggers group, then trigger: the trigger
                // node's grandparent is taken as the view node.
                IVsDataObjectIdentifier viewNodeIdentifier = triggerNode.Parent.Parent.Object.Identifier;
                // A second reference to the same identifier, used when the trigger itself is
                // reported missing.
                IVsDataObjectIdentifier triggerNodeIdentifier2 = triggerNode.Object.Identifier;

                string viewNodeObjType = triggerNode.Parent.Parent.Object.Type.Name;
                string triggerNodeObjType = triggerNode.Object.Type.Name;

                // Refresh the parent node since a new trigger may have been added to the
                // View node after the user has expanded it
                triggerNode.Parent.Parent.Refresh(true);

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                ViewBase viewObject = uilConnCtx.GetView(viewName, ownerName);

                // A missing view is reported against the grandparent view node, with that node's
                // identifier and type name.
                if (viewObject == null || viewObject.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, viewNodeIdentifier, viewNodeObjType);
                    return;
                }
                else
                {
                    // Initialize the view object in case it has not been so means properties like triggers have been populated
                    if (!viewObject.IsInitialized)
                    {
                        // Initialize runs only when IsInitialized is false, so a view that is
                        // already initialized is used as is before Triggers is read.
                        viewObject.Initialize();
                    }

                    // Triggers is indexed by the name wrapped in double quotes. For a trigger
                    // named TRG1, the key is the six characters "TRG1" including both quote marks.
                    TriggerBase triggerObject = viewObject.Triggers[string.Format("\"{0}\"", triggerObjName)];

                    // The trigger check is separate from the view check, so a view that still
                    // exists can have a trigger that is gone; that case is reported against the
                    // trigger node.
                    if (triggerObject == null || triggerObject.State == ObjectState.NotInDatabase)
                    {
                        HandleObjectNotFound(command.ViewHierarchy, triggerNodeIdentifier2, triggerNodeObjType);
                        return;
                    }
                    else
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, msgSrc, string.Format("Launching PL/SQL editor for existing trigger object: {0}.{1}", ownerName, triggerObjName), 0, null);

                        // The parent here is the triggers group node. These two full names are
                        // shared by the refresh, save and compile handlers for this trigger.
                        string parentNodeFullName = triggerNode.Parent.FullName;
                        string childNodeFullName = triggerNode.FullName;

                        OracleProviderRefreshObjectEventCommandHandler commandHandler =
                            new OracleProviderRefreshObjectEventCommandHandler(explorerConnection, parentNodeFullName, childNodeFullName);

                        // Open a Edit PL/SQL editor of the trigger body
                        OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(triggerObject, uilConnCtx, null, false, false, commandHandler);

                        // No save or compile handler is attached when LaunchDocWindow returns
                        // null.
                        if (doc != null)
                        {
                            // Attach event handlers for Save event to save the changes to the database
                            OracleProviderSaveObjectEventCommandHandler saveCommandHandler = 
                                new OracleProviderSaveObjectEventCommandHandler(explorerConnection, parentNodeFullName, childNodeFullName);
                            // Uses the same values, 35 for save and 38 for compile, as
                            // OnAddTrigger does when it opens a new trigger's editor.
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
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, msgSrc, "OMO Exception when launching PL/SQL editor for trigger object", 0, omoExc);

                if (OracleOmoErrors.OBJECT_DELETED == omoExc.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoExc.ErrorCode))
                {
                    // Only OBJECT_DELETED or an object-not-exists code sends the clicked trigger
                    // item to HandleObjectNotFound; other Omo errors are only logged.
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, msgSrc, "Exception when launching PL/SQL editor for trigger object", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, msgSrc, "End launching PL/SQL editor for trigger object", 0, null);
            }
        }

        /// <summary>
        /// Method to handle the Compile command
        /// </summary>
        /// <param name="command">The ViewTrigger menu command</param>
        private void OnCompile(OracleProviderViewMenuCommand command)
        {
            string msgSrc = "OracleProviderViewTriggerCommandHandler.OnCompile";
            // Entry and exit are logged here rather than in CompileNode. Because CompileNode
            // catches exceptions itself, the exit entry below is reached after a failed compile
            // too.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, msgSrc, "Begin compile Trigger object", 0, null);

            CompileNode(command, OracleVSPLSCompileType.Compile);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, msgSrc, "End compile Trigger object", 0, null);
        }
        /// <summary>
        /// Method to handle the Compile Debug command
        /// </summary>
        /// <param name="command">The ViewTrigger menu command</param>
        private void OnCompileDebug(OracleProviderViewMenuCommand command)
        {
            string msgSrc = "OracleProviderViewTriggerCommandHandler.OnCompileDebug";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, msgSrc, "Begin compile debug Trigger object", 0, null);

            // Same path as OnCompile, with CompileDebug as the compile type.
            CompileNode(command, OracleVSPLSCompileType.CompileDebug);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, msgSrc, "End compile debug Trigger object", 0, null);
        }

        /// <summary>
        /// Shared body of OnCompile and OnCompileDebug. It repeats the lookup, refresh and
        /// existence checks of OnEditTrigger, initializes the trigger if needed and compiles it
        /// with the given type. Its catch blocks log without rethrowing, so lookup or compile
        /// exceptions do not reach the callers.
        /// </summary>
        private void CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
        {
            string msgSrc = "OracleProviderViewTriggerCommandHandler.CompileNode";

            try
            {
                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport))
                    as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode triggerNode = explorerConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier triggerNodeIdentifier = triggerNode.Object.Identifier;
                string viewName = triggerNodeIdentifier[1] as string;
                string ownerName = triggerNodeIdentifier[0] as string;
                string triggerObjName = triggerNodeIdentifier[2] as string;

                // As in OnEditTrigger, the grandparent of the trigger node is taken as the view
                // node.
                IVsDataObjectIdentifier viewNodeIdentifier = triggerNode.Parent.Parent.Object.Identifier;
                IVsDataObjectIdentifier triggerNodeIdentifier2 = triggerNode.Object.Identifier;

                string viewNodeObjType = triggerNode.Parent.Parent.Object.Type.Name;
                string triggerNodeObjType = triggerNode.Object.Type.Name;

                // Refresh the parent node since a new trigger may have been added to the
                // View node after the user has expanded it
                triggerNode.Parent.Parent.Refresh(true);

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                ViewBase viewObject = uilConnCtx.GetView(viewName, ownerName);

                if (viewObject == null || viewObject.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(command.ViewHierarchy, viewNodeIdentifier, viewNodeObjType);
                    return;
                }
                else
                {
                    // Initialize the view object in case it has not been so means properties like triggers have been populated
                    if (!viewObject.IsInitialized)
                    {
                        viewObject.Initialize();
                    }

                    // Same quoted-name lookup as OnEditTrigger.
                    TriggerBase triggerObject = viewObject.Triggers[string.Format("\"{0}\"", triggerObjName)];

                    if (triggerObject == null || triggerObject.State == ObjectState.NotInDatabase)
                    {
                        HandleObjectNotFound(command.ViewHierarchy, triggerNodeIdentifier2, triggerNodeObjType);
                        return;
                    }
                    else
                    {
                        // Initialize the trigger object in case it has not been so means properties like code is not loaded
                        if (!triggerObject.IsInitialized)
                        {
                            triggerObject.Initialize();
                        }

                        // Only a true result from the compile refreshes the trigger node; false
                        // leaves the explorer node as it was.
                        if (OracleUILMethodDoc.CompileNode(uilConnCtx, triggerObject, compileType, null))
                        {
                            triggerNode.Refresh();
                        }
                    }
                }
            }
            catch (OmoException omoExc)
            {
                OracleSVCDbg.WriteLine(omoExc);
                // This text is logged for every OmoException. HandleObjectNotFound is called only
                // for OBJECT_DELETED or an object-not-exists code.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, msgSrc, "Trigger object no longer exists in the database", 0, omoExc);

                if (OracleOmoErrors.OBJECT_DELETED == omoExc.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoExc.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, msgSrc, "Exception when compiling trigger object", 0, ex);
            }
        }

        /// <summary>
        /// Built at type initialization through the protected constructor, which is reachable here
        /// because the initializer sits inside the class.
        /// </summary>
        private static OracleProviderViewTriggerCommandHandler m_vInstance = new OracleProviderViewTriggerCommandHandler();
    }
}
