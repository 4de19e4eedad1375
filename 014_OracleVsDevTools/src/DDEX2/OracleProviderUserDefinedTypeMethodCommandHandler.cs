using System;
using System.ComponentModel.Design;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Context-menu handler for method nodes of an object type. It offers three ways to open a
    /// method: spec only, body only, and body with fallback to spec.
    /// </summary>
    internal class OracleProviderUserDefinedTypeMethodCommandHandler : OracleProviderBaseCommandHandler
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public OracleProviderUserDefinedTypeMethodCommandHandler()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Public accessor for the Handler Instance
        /// </summary>
        public static OracleProviderUserDefinedTypeMethodCommandHandler Instance => m_vInstance;

        #endregion

        #region Initialize

        /// <summary>
        /// Performs any initialization required by the OracleProviderUserDefinedTypeMethodCommandHandler instance.
        /// Initializes the array of command ids handled by the command handler along with the instances that are
        /// used to handle the command execution. 
        /// Derived command handler classes should use the same pattern of creating OracleProviderViewMenuCommands
        /// and delegating the code that will be executed to private methods.
        /// </summary>
        public override void Initialize()
        {
            //Create a Dictionary Instance to hold the command id's and the OracleProviderBaseViewMenuCommand delegate to be used to 
            //call the appropriate method to get the correct command instance.  This dictionary is imporant since it will be contain
            //one entry for each supported commandId.  It is this Id definition that controls which items appear in the Server Explorer
            //node context menu for an object.  Each commandId Guid must match the Guid defined in the OracleRESCommands.cs that will
            //be used in the VSCT resource file for the provider.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            //Add Edit Command to command dictionary
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 3), new OracleProviderViewMenuCommandBuilderDelegate(
            delegate (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                // Only this command gets a status handler, and that handler always hides it. The
                // command stays registered, though.
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnUpdateCommandStatus), new OracleProviderCommandHandler(OnEdit));
            }));
            
            //Add Edit Object Specification Command to command dictionary
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 81), new OracleProviderViewMenuCommandBuilderDelegate(
            delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEditObjectSpec));
            }));

           //Add Edit Object Body Command to command dictionary
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 79), new OracleProviderViewMenuCommandBuilderDelegate(
            delegate (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEditObjectBody));
            }));
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Opens the method in the spec (editBody false, useBodyOnly false). OnEditMethod throws
        /// straight into these catch blocks.
        /// </summary>
        private void OnEditObjectSpec(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderUserDefinedTypeMethodCommandHandler.OnEditObject";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin launching PL/SQL editor for object type ", 0, null);
                OnEditMethod(command, false, false);
            }
            catch (Oracle.Management.Omo.OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Object type no longer exists in the database", 0, e);
                if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when launching PL/SQL editor for object type", 0, e);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End launching PL/SQL editor for object type", 0, null);
            }
        }

        private void OnEditObjectBody(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderUserDefinedTypeMethodCommandHandler.OnEditObjectBody";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin launching PL/SQL editor for object type body ", 0, null);
                // Body only: when no body node is found, OnEditMethod returns without opening
                // anything or logging an error.
                OnEditMethod(command, true, true);
            }
            catch (Oracle.Management.Omo.OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Object type no longer exists in the database", 0, e);
                if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when launching PL/SQL editor for object type", 0, e);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End launching PL/SQL editor for object type", 0, null);
            }
        }

        private void OnEdit(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderUserDefinedTypeMethodCommandHandler.OnEditObject";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin launching PL/SQL editor for object type ", 0, null);
                // Prefers the body and falls back to the spec when no body node is found.
                OnEditMethod(command, true, false);
            }
            catch (Oracle.Management.Omo.OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Object type no longer exists in the database", 0, e);
                if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when launching PL/SQL editor for object type", 0, e);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End launching PL/SQL editor for object type", 0, null);
            }
        }

        /// <summary>
        /// Edit underlying method code
        /// </summary>
        private void OnEditMethod(OracleProviderViewMenuCommand command, bool editBody, bool useBodyOnly)
        {
            // Has no catch of its own, so every caller wraps it. editBody asks for the body
            // source; useBodyOnly forbids falling back to the spec.
            string strMethodName = "OracleProviderUserDefinedTypeMethodCommandHandler.OnEditMethod";
            // Get UIL Connection Context
            IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
            OracleProviderConnectionSupport connectionSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

            // Display Tracing Level
            OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

            // Get PL/SQL source from database
            IVsDataExplorerNode node = explorerConnection.FindNode(command.ItemId);
            IVsDataObjectIdentifier objId = node.Object.Identifier;
            // Identifier parts: [0] is the schema, [1] the type name, [2] the method name and [3]
            // the method index.
            string objName = objId[2] as string;
            string schemaName = objId[0] as string;

            string udtName = objId[1] as string;
            // Unboxing needs exactly a boxed UInt32. Any other boxed type throws
            // InvalidCastException, which the caller's general catch logs.
            UInt32 methodIndex = (UInt32)objId[3];

            OracleUILConnCtx uilConnCtx = connectionSupport.GetOracleUILConnectionCtx(schemaName);
            ObjectType objectType = uilConnCtx.GetObjectType(udtName, schemaName);
            if (null == objectType || objectType.State == ObjectState.None)
            {
                // then the attempt to get the object type from the database failed so 
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error - Cannot launch PL/SQL editor for object type: {0}.{1}. Object type does not exist in the database", schemaName, udtName), 0, null);
                HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                return;
            }
            else
            {
                // OK we successfully loaded an object type
                if (!objectType.IsInitialized)
                {
                    objectType.Initialize();
                }
                ObjectMethod objectMethod = null;
                // With index 0 the method is looked up by its quoted name: GET_AREA becomes the
                // key "\"GET_AREA\"". Otherwise the name and MethodNumber must both match, since
                // several methods can share a name, and the first match wins.
                if (methodIndex == 0)
                {
                    objectMethod = objectType.Methods[string.Format("\"{0}\"", objName)];
                }
                else
                {
                    foreach (ObjectMethod oM in objectType.Methods)
                    {
                        if (oM.Name == objName && oM.MethodNumber == methodIndex)
                        {
                            objectMethod = oM;
                            break;
                        }
                    }
                }

                // No matching method is handled the same way as a missing type.
                if (null == objectMethod)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error - Cannot edit object type method: {0} for UDT: {1}.{2}. Object method does not exist in Object Type in the database", objName, schemaName, udtName), 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
                else
                {
                    // Get Object ID and root ID for refresh
                    string rootNodeID = string.Empty;
                    string currentNodeID = string.Empty;
                    if(editBody)
                    {
                        uilConnCtx.GetObjectTypeBody(udtName, schemaName);
                        // Searches the method node's parent for a child whose identifier is schema
                        // and type name. A result of -1 means no such node.
                        int nodeIndex = OracleProviderDataExplorerConnectionUtilities.FindChild(explorerConnection, node.Parent.ItemId, new object[] { schemaName, udtName });
                        if (nodeIndex != -1)
                        {
                            // The found node is the current id and the method's parent the root.
                            currentNodeID = explorerConnection.FindNode(nodeIndex).FullName;
                            rootNodeID = node.Parent.FullName;
                        }
                        else
                        {
                            // With fallback allowed, the ids are the same as in the spec branch
                            // below. editBody is cleared so the spec is opened.
                            if(!useBodyOnly)
                            {
                                currentNodeID = node.Parent.FullName;
                                rootNodeID = node.Parent.Parent.FullName;
                                editBody = false;  // We must be editing the spec since no body exists to edit
                            }
                            else
                            {
                                // Body-only edit with no body node: returns with no window, no log
                                // entry and no not-found handling.
                                return;
                            }
                        }
                    }
                    else
                    {
                        currentNodeID = node.Parent.FullName;
                        rootNodeID = node.Parent.Parent.FullName;
                    }

                    // Create and Execute Refresh common handler
                    OracleProviderRefreshObjectEventCommandHandler refreshUDTMethodCmdHandler = new OracleProviderRefreshObjectEventCommandHandler(explorerConnection, rootNodeID, currentNodeID);
                    // The final editBody value decides whether the body or the spec is shown.
                    OracleUILMethodDoc docObj = OracleUILMethodDoc.LaunchDocWindow(objectMethod, uilConnCtx, null, editBody, false, refreshUDTMethodCmdHandler);
                    if (docObj != null)
                    {
                        // Create and Execute Save common handler
                        OracleProviderSaveObjectEventCommandHandler saveObjCmdHandler = new OracleProviderSaveObjectEventCommandHandler(explorerConnection, rootNodeID, currentNodeID);
                        // 54 is passed for spec edits too, unlike the attribute handler's 53.
                        saveObjCmdHandler.AttachEventHandler(docObj, 54);

                        // Create and Execute Compile common handler
                        OracleProviderCompileObjectEventCommandHandler compileObjCmdHandler = new OracleProviderCompileObjectEventCommandHandler(explorerConnection, rootNodeID, currentNodeID);
                        compileObjCmdHandler.AttachEventHandler(docObj, 54);
                    }
                }
            }
        }

        /// <summary>
        /// Status callback: only command 3 is changed, and every other id keeps its default state.
        /// </summary>
        private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
        {
            // Get the status of the Command from the OleMenuCommand
            uint commandId = (uint)command.CommandID.ID;

            // Accept all standard icon handling
            switch (commandId)
            {
                case 3:
                    // Hides the Edit command on method nodes every time its status is queried.
                    command.Visible = false;
                    break;
            }
        }



        #endregion

        #region Member Variables
        /// <summary>
        /// Created eagerly at type initialization; Instance never returns null.
        /// </summary>
        private static OracleProviderUserDefinedTypeMethodCommandHandler m_vInstance = new OracleProviderUserDefinedTypeMethodCommandHandler(); //Handler Instance
        #endregion
    }
}
