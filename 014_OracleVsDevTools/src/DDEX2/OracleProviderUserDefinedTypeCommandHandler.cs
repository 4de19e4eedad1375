/*
 * Connects Visual Studio data explorer menu commands on user-defined type nodes (object types and
 * VARRAY or nested table collection types) to actions that open PL/SQL editor windows, compile the
 * type, or run the custom class generation wizard. Initialize fills a dictionary keyed by
 * CommandID whose builder delegates wrap OnUpdateCommandStatus, which sets visibility, and one
 * execute handler per command. Each execute handler follows the same path: find the clicked
 * explorer node, read the type name and owner from its identifier, get a connection context for
 * that owner, and look the type up in the database. If the type is gone, HandleObjectNotFound runs
 * instead. Editor windows get refresh, save and compile event handlers so explorer nodes can be
 * refreshed later.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

#pragma warning disable 219, 168


namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Command handler for user-defined type nodes; shares the command-dictionary mechanism of
    /// OracleProviderBaseCommandHandler.
    /// </summary>
    internal class OracleProviderUserDefinedTypeCommandHandler : OracleProviderBaseCommandHandler
    {
        #region Singleton Pattern Members

        /// <summary>
        /// Shared handler created once by the static field initializer when the type is first used.
        /// </summary>
        public static OracleProviderUserDefinedTypeCommandHandler Instance
        {
            get { return m_vInstance; }
        }

        /// <summary>
        /// Eagerly created instance returned by Instance; its command table stays empty until
        /// Initialize is called on it.
        /// </summary>
        private static OracleProviderUserDefinedTypeCommandHandler m_vInstance = new OracleProviderUserDefinedTypeCommandHandler();

        #endregion

        #region Methods
        /// <summary>
        /// Builds nothing; m_vCommandBuilderDictionary is only assigned in Initialize here, so
        /// Initialize must run before the handler's commands can be looked up.
        /// </summary>
        public OracleProviderUserDefinedTypeCommandHandler() {

        }
        /// <summary>
        /// initializes the UDT Command handler with the command and it's associating delegate
        /// </summary>
        public override void Initialize()
        {
            // A fresh dictionary is created on every call, so calling Initialize again replaces
            // the table instead of adding to it; Add throws ArgumentException if two entries use
            // the same CommandID.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            // Each key pairs the shared command set GUID with one command id; the delegate runs
            // when a menu command is needed for an explorer item and returns a command whose
            // status callback is OnUpdateCommandStatus and whose execute callback is the matching
            // handler below.
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, ((int)OracleRESSat.CmdEditCollection)),
                delegate(int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    // Edit Collection opens the PL/SQL editor for a VARRAY or nested table type
                    // through OnEditCollection.
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                        new OracleProviderCommandHandler(OnUpdateCommandStatus),
                        new OracleProviderCommandHandler(OnEditCollection));
                }
            );
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, ((int)OracleRESSat.CmdUDTObjectExplorerWindow)),
                delegate(int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    // Opening an object type node routes to OnEditObject, which edits the type
                    // specification.
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                        new OracleProviderCommandHandler(OnUpdateCommandStatus),
                        new OracleProviderCommandHandler(OnEditObject));
                }
            );
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, ((int)OracleRESSat.CmdUDTViewBody)),
                delegate(int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    // View Body routes to OnEditObjectBody, which opens an existing body or
                    // generates a new one.
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                        new OracleProviderCommandHandler(OnUpdateCommandStatus),
                        new OracleProviderCommandHandler(OnEditObjectBody));
                }
            );
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, ((int)OracleRESSat.CmdUDTCompile)),
                delegate(int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy viewHierarchy, CommandID command){
                    // Plain compile routes to OnCompile, which passes
                    // OracleVSPLSCompileType.Compile to CompileNode.
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                        new OracleProviderCommandHandler(OnUpdateCommandStatus),
                        new OracleProviderCommandHandler(OnCompile)); 
            }
            );
            // Unlike the other entries, this one stores the CreateViewMenuCommand method of an
            // OracleProviderViewCommandVersionBuilder built with the version string "9.2.0.0.0"
            // and a null second argument. Command creation for Compile Debug therefore goes
            // through that builder rather than straight through the delegate.
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, ((int)OracleRESSat.CmdUDTCompileDebug)),
                new OracleProviderViewCommandVersionBuilder(delegate(int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                        new OracleProviderCommandHandler(OnUpdateCommandStatus),
                        new OracleProviderCommandHandler(OnCompileDebug));
                }, "9.2.0.0.0", null).CreateViewMenuCommand
            );
            // The custom class wizard command is built like the others and handled by
            // OnGenerateCustomClass.
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, ((int)OracleRESSat.CmdCustomClassGenWizard)),
                delegate(int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                        new OracleProviderCommandHandler(OnUpdateCommandStatus),
                        new OracleProviderCommandHandler(OnGenerateCustomClass));
                }
            );
        }
        #endregion

        #region Command Handlers

        /// <summary>
        /// Handles the CmdEditCollection command. 
        /// Launch PL/SQL editor on the collection type selected in data connection explorer
        /// </summary>
        /// <param name="command"></param>
        private void OnEditCollection(OracleProviderViewMenuCommand command)
        {
            // Tag passed with every activity log entry so entry, error and exit lines of this
            // handler can be matched.
            string funcEvent = "OracleProviderUserDefinedTypeCommandHandler.OnEditCollection";               
            try
            {
                // Logged before any lookup; the finally block writes the matching exit entry on
                // every path, including the early returns.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, funcEvent, "Begin launching PL/SQL editor for varray/nested table type");

                // The explorer connection links the clicked item id to its node and to the
                // underlying data connection.
                Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnection vsDataExpConn = command.ViewHierarchy.ExplorerConnection;
                // The connection is used as an IServiceProvider to get its connection support. The
                // as-cast gives null if the service is another type, and the next line would then
                // throw NullReferenceException, which the general catch logs.
                OracleProviderConnectionSupport connectionSupport = ((IServiceProvider)vsDataExpConn.Connection).GetService(
                        typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

                // Resolves the menu command's item id to the explorer node the user clicked.
                Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode vsDataExpNode = vsDataExpConn.FindNode(command.ItemId);

                Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier dataObjectIdentifier = vsDataExpNode.Object.Identifier;

                // The identifier is read as an ordered list and indexed by the UserDefinedType
                // enum positions for name and owner; as string yields null if a part is not a
                // string.
                string type_name = ((IList<object>)dataObjectIdentifier)[(int)(UserDefinedType.Name)] as string;
                string owner = ((IList<object>)dataObjectIdentifier)[(int)UserDefinedType.Owner] as string;

                // The connection context is requested per owner, so objects in another schema are
                // opened through the context for that schema.
                OracleUILConnCtx oracleConnCtx = connectionSupport.GetOracleUILConnectionCtx(owner);

                Oracle.Management.Omo.CollectionType collType = oracleConnCtx.GetCollectionType(type_name, owner);

                // A null result or a State of None both mean the type is not in the database. The
                // stale explorer node is handed to HandleObjectNotFound and no editor opens.
                if (collType == null || collType.State == Oracle.Management.Omo.ObjectState.None)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcEvent,
                                                         "Error launching PL/SQL editor for varray/nested table type: " + owner + "." + type_name);
                    
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }

                // The collection is loaded before the editor opens so the document has the type's
                // details; an already initialized object is not loaded again.
                if (!collType.IsInitialized)
                {
                    collType.Initialize();
                }

                //Get Parent and self FullName for refreshing
                string parentFullName = vsDataExpNode.Parent.FullName;
                // Parent and node full names identify which explorer nodes the event handlers
                // below refresh after the editor acts.
                string nodeFullName = vsDataExpNode.FullName;

                // The refresh handler goes to LaunchDocWindow together with the type and context,
                // so the document window can trigger a refresh of these explorer nodes.
                OracleProviderRefreshObjectEventCommandHandler refreshHandler = 
                        new OracleProviderRefreshObjectEventCommandHandler(vsDataExpConn, parentFullName, nodeFullName);

                // Opens the PL/SQL editor for the collection; a null result means no document was
                // produced, and no save or compile handlers are attached.
                OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(collType, oracleConnCtx, null, false, false, refreshHandler);

                if (doc != null)
                {
                    OracleProviderSaveObjectEventCommandHandler saveHandler =
                        new OracleProviderSaveObjectEventCommandHandler(vsDataExpConn, parentFullName, nodeFullName);

                    // Save and compile handlers are attached with CmdUDTEdit so saving or
                    // compiling in the editor refreshes the same parent and node names.
                    saveHandler.AttachEventHandler(doc, NodeCommands.CmdUDTEdit);

                    OracleProviderCompileObjectEventCommandHandler compileHandler =
                        new OracleProviderCompileObjectEventCommandHandler(vsDataExpConn, parentFullName, nodeFullName);

                    compileHandler.AttachEventHandler(doc, NodeCommands.CmdUDTEdit);
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                // Omo errors are written to the debug output and the activity log before the error
                // code is checked.
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcEvent,
                                                         "Collection type no longer exists in the database", 0, omoEx);

                // Only a deleted-object code or a database not-exists code is treated as a missing
                // type and removes the stale node; any other Omo error is only logged.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }
            }
            catch (Exception exp)
            {
                // Any other failure is logged and not rethrown, so the menu action ends quietly
                // for the user.
                OracleSVCDbg.WriteLine(exp);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcEvent,
                                                         "Exception when launching PL/SQL editor for varray/nested table type", 0, exp);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, funcEvent, "End launching PL/SQL editor for varray/nested table type");
            }
                        
        }

        /// <summary>
        /// Handles the CmdUDTObjectExplorerWindow command. 
        /// Launch PL/SQL editor on the object type when clicks the Objec Type node in data connection explorer
        /// </summary>
        /// <param name="command"></param>
        private void OnEditObject(OracleProviderViewMenuCommand command)
        {
            // Tag used for this handler's activity log entries.
            string funcEvent = "OracleProviderUserDefinedTypeCommandHandler.OnEditObject";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, funcEvent, "Begin launching PL/SQL editor for object type");

                // Same lookup path as OnEditCollection, but the node is treated as an object type
                // specification.
                Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnection vsDataExpConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connectionSupport = ((IServiceProvider)vsDataExpConn.Connection).GetService(
                        typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

                Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode vsDataExpNode = vsDataExpConn.FindNode(command.ItemId);

                Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier dataObjectIdentifier = vsDataExpNode.Object.Identifier;

                // Name and owner come from the node identifier at the UserDefinedType positions;
                // owner also selects the connection context below.
                string type_name = ((IList<object>)dataObjectIdentifier)[(int)(UserDefinedType.Name)] as string;
                string owner = ((IList<object>)dataObjectIdentifier)[(int)UserDefinedType.Owner] as string;
                

                OracleUILConnCtx oracleConnCtx = connectionSupport.GetOracleUILConnectionCtx(owner);

                // Looks up an object type only; a collection type with this name returns null here
                // and is reported as not found.
                Oracle.Management.Omo.ObjectType objType = oracleConnCtx.GetObjectType(type_name, owner);

                // A missing or State None object type is logged, and its explorer node is passed
                // to HandleObjectNotFound.
                if (objType == null || objType.State == Oracle.Management.Omo.ObjectState.None)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcEvent,
                                                         "Error - Cannot launching PL/SQL editor for object type: " + owner + "."
                                                         + type_name + ". Object type does not exist in the database");

                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;

                }


                // Loads the type's details before the editor opens.
                if (!objType.IsInitialized)
                {
                    objType.Initialize();
                }

                //Get Parent and self FullName for refreshing
                string parentFullName = vsDataExpNode.Parent.FullName;
                string nodeFullName = vsDataExpNode.FullName;

                OracleProviderRefreshObjectEventCommandHandler refreshHandler =
                        new OracleProviderRefreshObjectEventCommandHandler(vsDataExpConn, parentFullName, nodeFullName);

                // Opens the specification editor with the same flags as the collection editor; the
                // refresh handler targets the type node and its parent.
                OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(objType, oracleConnCtx, null, false, false, refreshHandler);

                if (doc != null)
                {
                    OracleProviderSaveObjectEventCommandHandler saveHandler =
                        new OracleProviderSaveObjectEventCommandHandler(vsDataExpConn, parentFullName, nodeFullName);

                    // Both handlers use CmdUDTEdit and the same parent and node names as the
                    // refresh handler.
                    saveHandler.AttachEventHandler(doc, NodeCommands.CmdUDTEdit);

                    OracleProviderCompileObjectEventCommandHandler compileHandler =
                        new OracleProviderCompileObjectEventCommandHandler(vsDataExpConn, parentFullName, nodeFullName);

                    compileHandler.AttachEventHandler(doc, NodeCommands.CmdUDTEdit);
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcEvent,
                                                         "Object type no longer exists in the database", 0, omoEx);
                // Only deleted or not-exists error codes remove the node; other Omo errors are
                // just logged.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }                
            }
            catch (Exception exp)
            {
                // Non-Omo failures are logged and swallowed; the finally block still logs the
                // method exit.
                OracleSVCDbg.WriteLine(exp);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcEvent,
                                                         "Exception when launching PL/SQL editor for object type", 0, exp);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, funcEvent, "End launching PL/SQL editor for object type");
            }                                          

        }  

        /// <summary>
        /// Handles the CmdUDTViewBody command. 
        /// Launch PL/SQL editor with Object Type body  on the object type selected in data connection explorer
        /// </summary>
        /// <param name="command"></param>
        private void OnEditObjectBody(OracleProviderViewMenuCommand command)
        {
            // Tag used for this handler's activity log entries.
            string funcEvent = "OracleProviderUserDefinedTypeCommandHandler.OnEditObjectBody";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, funcEvent,
                                                     "Begin launching PL/SQL editor with object type body for object type");

                // The node is resolved and the object type checked the same way as in OnEditObject
                // before the body is handled.
                Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnection vsDataExpConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connectionSupport = ((IServiceProvider)vsDataExpConn.Connection).GetService(
                        typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

                Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode vsDataExpNode = vsDataExpConn.FindNode(command.ItemId);

                Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier dataObjectIdentifier = vsDataExpNode.Object.Identifier;

                string type_name = ((IList<object>)dataObjectIdentifier)[(int)(UserDefinedType.Name)] as string;
                string owner = ((IList<object>)dataObjectIdentifier)[(int)UserDefinedType.Owner] as string;
                

                OracleUILConnCtx oracleConnCtx = connectionSupport.GetOracleUILConnectionCtx(owner);

                Oracle.Management.Omo.ObjectType objType = oracleConnCtx.GetObjectType(type_name, owner);

                // The body can only be opened or generated when the object type itself exists.
                if (objType == null || objType.State == Oracle.Management.Omo.ObjectState.None)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcEvent,
                                                         "Error - Cannot launching PL/SQL editor with object type body for object type: " + owner + "."
                                                         + type_name + ". Object type does not exist in the database");

                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }

                // Path of owner then type name, used to look under the clicked node for a child
                // that stands for the type body.
                object[] nodePath = new object[] { owner, type_name };
                // FindChild returns the child's item id, or -1 when the explorer shows no body
                // node under this type.
                int child = OracleProviderDataExplorerConnectionUtilities.FindChild(vsDataExpConn, command.ItemId, nodePath);

                // A null result means the database has no body for this type.
                Oracle.Management.Omo.ObjectTypeBody objTypeBody = oracleConnCtx.GetObjectTypeBody(type_name, owner);

                // The body is missing from the database, and two cases follow from whether the
                // explorer still shows a body node.
                if (objTypeBody == null)
                {
                    // A body node exists in the explorer but not in the database, so the explorer
                    // is stale; the node is handled as not found instead of generating a new body.
                    if (child != -1)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcEvent,
                                                             "Error - Cannot launching PL/SQL editor with object type body for object type: " + owner + "."
                                                             + type_name + ". Object type body does not exist in the database");

                        HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                        return;
                    } 
                    else
                    {
                        // Initialize the Object Type to get the methods
                        if (!objType.IsInitialized)
                        {
                            // The type must be loaded before its Methods list can be read.
                            objType.Initialize();
                        }

                        // With no methods there is nothing to implement in a body, so the user
                        // sees an error box and no editor opens.
                        if (objType.Methods.Count <= 0)
                        {
                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                        OracleSVCRes.GetString(OracleRESStr.MsgTypeBodyCannotGenerate),
                                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                            return;
                        }

                        // A new, unsaved body object is created in the type's parent schema; the
                        // as-cast passes null if that parent is not a Schema.
                        objTypeBody = new Oracle.Management.Omo.ObjectTypeBody(objType.Parent as Oracle.Management.Omo.Schema);

                        // Owner and name are wrapped in double quotes, so owner HR and type EMP_T
                        // become "HR" and "EMP_T" as quoted identifiers that keep their exact
                        // case.
                        objTypeBody.OwnerSchemaName = string.Format("\"{0}\"", objType.OwnerSchemaName);
                        objTypeBody.Name = string.Format("\"{0}\"", objType.Name);

                        // The body text is generated from the type with GetCreateSQL, honoring the
                        // AppendSchemaName setting, and then passed to RemoveCreateFromText for a
                        // type body. This gives the new editor starting source for the type's
                        // methods.
                        objTypeBody.SourceText = OracleUILHelper.RemoveCreateFromText(objTypeBody.GetCreateSQL(objType, Oracle.VsDevTools.DDEX.OracleUILConn.AppendSchemaName),
                                                                                        Oracle.Management.Omo.TypeOfDatabaseObject.TypeBody);

                        // No body node exists yet, so the type node acts as the parent to refresh
                        // and the node name is null.
                        string nodeFullName = vsDataExpNode.FullName;
                        OracleProviderRefreshObjectEventCommandHandler refreshHandler =
                                new OracleProviderRefreshObjectEventCommandHandler(vsDataExpConn, nodeFullName, null);

                        // The fifth argument is true only in this branch, where the body is new
                        // and not yet in the database; the existing-object paths pass false.
                        OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(objTypeBody, oracleConnCtx, null, false, true, refreshHandler);

                        if (doc != null)
                        {
                            OracleProviderSaveObjectEventCommandHandler saveHandler =
                                new OracleProviderSaveObjectEventCommandHandler(vsDataExpConn, nodeFullName, null);

                            // The new body's handlers use CmdUDTEditBody instead of CmdUDTEdit,
                            // with the type node as parent and no body node.
                            saveHandler.AttachEventHandler(doc, NodeCommands.CmdUDTEditBody);

                            OracleProviderCompileObjectEventCommandHandler compileHandler =
                                new OracleProviderCompileObjectEventCommandHandler(vsDataExpConn, nodeFullName, null);

                            compileHandler.AttachEventHandler(doc, NodeCommands.CmdUDTEditBody);
                        }
                    }


                }
                else
                {
                    // Existing body: it is loaded before its editor opens.
                    if (!objTypeBody.IsInitialized)
                    {
                        objTypeBody.Initialize();
                    }

                    Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode vsDataExpNodeBody = null;

                    // The body node is looked up only when FindChild found one; -1 leaves it null.
                    if (child != -1)
                    {
                        vsDataExpNodeBody = vsDataExpConn.FindNode(child);
                    }

                    string parentFullName;
                    string nodeFullName;
                    // With a body node, the refresh targets that node and its parent. Without one,
                    // the type node is the parent and the node name is null, the same pairing the
                    // generated-body branch uses.
                    if (vsDataExpNodeBody != null)
                    {
                        parentFullName = vsDataExpNodeBody.Parent.FullName;
                        nodeFullName = vsDataExpNodeBody.FullName;
                    }
                    else
                    {
                        parentFullName = vsDataExpNode.FullName;
                        nodeFullName = null;
                    }

                    OracleProviderRefreshObjectEventCommandHandler refreshHandler =
                            new OracleProviderRefreshObjectEventCommandHandler(vsDataExpConn, parentFullName, nodeFullName);

                    // The existing body opens with the fifth argument false, like the other
                    // existing objects.
                    OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(objTypeBody, oracleConnCtx, null, false, false, refreshHandler);

                    if (doc != null)
                    {
                        OracleProviderSaveObjectEventCommandHandler saveHandler =
                            new OracleProviderSaveObjectEventCommandHandler(vsDataExpConn, parentFullName, nodeFullName);

                        // Existing-body editors use CmdUDTEdit, unlike the generated-body branch.
                        saveHandler.AttachEventHandler(doc, NodeCommands.CmdUDTEdit);

                        OracleProviderCompileObjectEventCommandHandler compileHandler =
                            new OracleProviderCompileObjectEventCommandHandler(vsDataExpConn, parentFullName, nodeFullName);

                        compileHandler.AttachEventHandler(doc, NodeCommands.CmdUDTEdit);
                    }
                }

            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcEvent,
                                                         "Object type no longer exists in the database", 0, omoEx);
                // Deleted or not-exists codes remove the node; other Omo errors are only logged.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }                
            }
            catch (Exception exp)
            {
                // Other exceptions are logged and not rethrown; the finally block records the
                // exit.
                OracleSVCDbg.WriteLine(exp);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcEvent,
                                                         "Exception when launching PL/SQL editor with object type body for object type", 0, exp);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, funcEvent, "End launching PL/SQL editor with object type body for object type");
            }                          

        }
       

      
        /// <summary>
        /// Compile Object type or Collection type
        /// </summary>
        /// <param name="command"></param>
        /// <param name="compileType"></param>
        private void CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
        {
            // Shared by OnCompile and OnCompileDebug; it has no entry or exit logging of its own,
            // because the callers write it.
            string funcEvent = "OracleProviderUserDefinedTypeCommandHandler.CompileNode";

            try
            {
                // Same node, identifier and connection-context lookup as the editor handlers.
                Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnection vsDataExpConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connectionSupport = ((IServiceProvider)vsDataExpConn.Connection).GetService(
                        typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

                Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode vsDataExpNode = vsDataExpConn.FindNode(command.ItemId);

                Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier dataObjectIdentifier = vsDataExpNode.Object.Identifier;

                string type_name = ((IList<object>)dataObjectIdentifier)[(int)(UserDefinedType.Name)] as string;
                string owner = ((IList<object>)dataObjectIdentifier)[(int)UserDefinedType.Owner] as string;
                
                OracleUILConnCtx oracleConnCtx = connectionSupport.GetOracleUILConnectionCtx(owner);

                // The object type is tried first and the collection type only when that returns
                // null, so an object type wins if both lookups could match. SourceTypeBase holds
                // whichever was found so the rest of the method handles both kinds alike.
                Oracle.Management.Omo.ObjectType objType = oracleConnCtx.GetObjectType(type_name, owner);
                Oracle.Management.Omo.CollectionType collType = null;
                Oracle.Management.Omo.SourceTypeBase typeObj = null;

                if (objType == null)
                {
                    collType = oracleConnCtx.GetCollectionType(type_name, owner);
                    typeObj = collType;
                }
                else
                {
                    typeObj = objType;
                }

                // Neither kind found, or found with State None, counts as missing and removes the
                // stale node.
                if (typeObj == null || typeObj.State == Oracle.Management.Omo.ObjectState.None)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcEvent,
                                                         "Error when Compiling object type: " + owner + "."
                                                         + type_name + ". Object type does not exist in the database");
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }

                // The type is loaded before compiling.
                if (!typeObj.IsInitialized)
                {
                    typeObj.Initialize();
                }

                // Only object types have bodies, so the save step below is skipped for collection
                // types.
                if (objType != null)
                {
                    Oracle.Management.Omo.ObjectTypeBody typeBody = oracleConnCtx.GetObjectTypeBody(type_name, owner);

                    if (typeBody != null)
                    {
                        // The document id is derived from the connection and the body, so an open
                        // editor for this body is found by its id.
                        string typeBodyDocId = OracleUILMethodDoc.GetDocId(oracleConnCtx.UILConn, typeBody);

                        // GetDoc gives null when no editor for the body is open, in which case
                        // there is nothing to save.
                        OracleUILMethodDoc typeBodyDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(typeBodyDocId);

                        if (typeBodyDoc != null)
                        {
                            try
                            {
                                // Unsaved changes in an open body editor are saved before the
                                // compile, so the compile does not run against an older body than
                                // the one on screen.
                                if (typeBodyDoc.IsDirty)
                                {
                                    typeBodyDoc.OnSave(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));
                                }
                            }
                            catch (InvalidOperationException saveEx)
                            {
                                // This log entry uses a different tag string from funcEvent, so it
                                // will not match the other entries for this method.
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTCommandHandler.CompileNode",
                                                         "Exception when Compiling object type: " + owner + "."
                                                         + type_name + ". Invalid Operation Exception", 0, saveEx);

                                // WE want to ignore this exception and try and compile if we can!
                            }
                        }
                    }

                }
                // Compile the object type or type body
                if (OracleUILMethodDoc.CompileNode(oracleConnCtx, typeObj, compileType, null))
                {
                    // The explorer node is refreshed only when CompileNode reports true; a false
                    // result leaves the node as it was.
                    vsDataExpNode.Refresh();
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcEvent,
                                                         "Object type no longer exists in the database", 0, omoEx);
                // As in the other handlers, only deleted or not-exists codes remove the node.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }                
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcEvent,
                                                         "Exception when Compiling object type", 0, exp);
                // Unlike the other handlers, non-Omo failures are rethrown after logging, so they
                // reach OnCompile or OnCompileDebug and skip those methods' exit log entries.
                throw exp;
            }            
        }


        /// <summary>
        /// Executes when the Compile menu item is clicked on a Object type/collection type node in data connection explorer
        /// </summary>
        /// <param name="command"></param>
        internal void OnCompile(OracleProviderViewMenuCommand command)
        {
            // Tag for the entry and exit log lines around the compile.
            string funcEvent = "OracleProviderUserDefinedTypeCommandHandler.OnCompile";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, funcEvent, "Begin compile object type");
            // Plain compile; any rethrown exception from CompileNode leaves this method before the
            // exit entry is logged.
            CompileNode(command, OracleVSPLSCompileType.Compile);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, funcEvent, "End compile object type");

        }


        /// <summary>
        /// Executes when the Compile Debug menu item is clicked on a Object type/collection type node in data connection explorer
        /// </summary>
        /// <param name="command"></param>
        internal void OnCompileDebug(OracleProviderViewMenuCommand command)
        {
            // Tag for the debug compile log lines.
            string funcEvent = "OracleProviderUserDefinedTypeCommandHandler.OnCompileDebug";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, funcEvent, "Begin compile debug object type");
            // Same path as OnCompile but with CompileDebug. This handler is reached through the
            // version builder registered in Initialize.
            CompileNode(command, OracleVSPLSCompileType.CompileDebug);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, funcEvent, "End compile debug object type");
        }


        /// <summary>
        /// Handles the CmdCustomClassGenWizard command. 
        /// Lauch Custom Class Generation Wizard for object type or collection type
        /// </summary>
        /// <param name="command"></param>
        private void OnGenerateCustomClass(OracleProviderViewMenuCommand command)
        {
            // Tag used for this handler's activity log entries.
            string funcEvent = "OracleProviderUserDefinedTypeCommandHandler.OnGenerateCustomClass";
            // Written before the try block, so it is logged even if the lookup below fails.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, funcEvent,
                                                 "Begin Launching Oracle Custom Class Wizard for user-defined type");
            
            try
            {

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, funcEvent,
                                                     "Begin Launching Oracle Custom Class Wizard for user-defined type");

                // Same node, identifier and connection-context lookup as the other handlers.
                Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnection vsDataExpConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connectionSupport = ((IServiceProvider)vsDataExpConn.Connection).GetService(
                        typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

                Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode vsDataExpNode = vsDataExpConn.FindNode(command.ItemId);

                Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier dataObjectIdentifier = vsDataExpNode.Object.Identifier;

                string type_name = ((IList<object>)dataObjectIdentifier)[(int)(UserDefinedType.Name)] as string;
                string owner = ((IList<object>)dataObjectIdentifier)[(int)UserDefinedType.Owner] as string;
                
                OracleUILConnCtx oracleConnCtx = connectionSupport.GetOracleUILConnectionCtx(owner);

                Oracle.Management.Omo.ObjectType objType = oracleConnCtx.GetObjectType(type_name, owner);
                Oracle.Management.Omo.CollectionType collType = null;
                Oracle.Management.Omo.SourceTypeBase typeObj = null;

                // Object type first and collection type as fallback, the same order as
                // CompileNode.
                if (objType == null)
                {
                    collType = oracleConnCtx.GetCollectionType(type_name, owner);
                    typeObj = collType;
                }
                else
                {
                    typeObj = objType;

                    // A non-instantiable object type is rejected with a warning box before the
                    // existence check; the finally block still logs the exit.
                    if (!objType.IsInstantiable)
                    {
                        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                        OracleSVCRes.GetString(OracleRESStr.MsgNotInstantiable), 0, OracleVSGMsgBoxBtns.Ok,
                                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                        return;
                    }
                }

                // Neither kind found, or found with State None, removes the stale node instead of
                // starting the wizard.
                if (typeObj == null || typeObj.State == Oracle.Management.Omo.ObjectState.None)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, funcEvent,
                                                         "Error - Cannot launch Oracle Custom Class Wizard for user-defined type: " + owner + "."
                                                         + type_name + ". USer-defined type does not exist in the database");

                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;

                }


                // The wizard receives a loaded type so it can read the type's details.
                if (!typeObj.IsInitialized)
                {
                    typeObj.Initialize();
                }
                // The wizard works from the loaded type object and the owner's connection context.
                OracleUILClassGenWizard wizard = new OracleUILClassGenWizard(typeObj, oracleConnCtx);
                wizard.Run();

            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcEvent,
                                                         "Object Type or Collection type no longer exists in the database", 0, omoEx);
                // Deleted or not-exists codes remove the node; other Omo errors are only logged.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }                
            }
            catch (Exception exp)
            {
                // Other failures are logged and swallowed; the finally block logs the exit.
                OracleSVCDbg.WriteLine(exp);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, funcEvent,
                                                         "Exception when launching Oracle Custom Class Wizard for user-defined type", 0, exp);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, funcEvent,
                                                     "End Launching Oracle Custom Class Wizard for user-defined type");
            }                                                      
        }

        /// <summary>
        /// Status callback given to every command built in Initialize. It sets Supported, Visible
        /// and Enabled from the node's TypeCode property and the command id.
        /// </summary>
        private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
        {
            // Starts as unknown; only the comparisons below can change it.
            UDTObjectTypeCode objTypeCode = UDTObjectTypeCode.UDT_UnknownTC;
            string typeCode;

            Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnection vsDataExpConn = command.ViewHierarchy.ExplorerConnection;
            Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode vsDataExpNode = vsDataExpConn.FindNode(command.ItemId);
            
            string udtType = vsDataExpNode.Parent.Object.Type.Name;

            // TypeCode is read from the node's property bag; as string yields null when the value
            // is not a string.
            typeCode = ((IDictionary<string, object>)vsDataExpNode.Object.Properties)["TypeCode"] as string;

            // Comparisons ignore case, so "varray" counts as a collection. A null typeCode matches
            // none of them and falls through to unknown.
            if (string.Compare("OBJECT", typeCode, StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                objTypeCode = UDTObjectTypeCode.UDT_ObjectTC;
            }
            else if ((string.Compare("NESTEDTABLE", typeCode, StringComparison.InvariantCultureIgnoreCase) == 0) ||
                    (string.Compare("VARRAY", typeCode, StringComparison.InvariantCultureIgnoreCase) == 0))
            {
                objTypeCode = UDTObjectTypeCode.UDT_CollectionTC;
            }
            else
            {
                objTypeCode = UDTObjectTypeCode.UDT_UnknownTC;
            }

            // The command id is cast to uint so it can be matched against the uint case labels
            // below.
            uint cmdId = (uint)command.CommandID.ID;

            switch (objTypeCode)
            {
                // Object Type
                case UDTObjectTypeCode.UDT_ObjectTC:
                    // For object types, Edit Collection is hidden and disabled. View body, compile
                    // debug, the object editor and the literal id 80 are shown and enabled. Ids
                    // not listed here, such as CmdUDTCompile and CmdCustomClassGenWizard, keep
                    // whatever state the command already has.
                    switch (cmdId)
                    {
                        case (uint)OracleRESSat.CmdEditCollection:
                            command.Supported = false;
                            command.Visible = false;
                            command.Enabled = false;
                            break;
                        case (uint)OracleRESSat.CmdUDTViewBody:
                        case 80:
                        case (uint)OracleRESSat.CmdUDTCompileDebug:
                        case (uint)OracleRESSat.CmdUDTObjectExplorerWindow:
                            command.Supported = true;
                            command.Visible = true;
                            command.Enabled = true;
                            break;
                    }
                    break;
                // Collection Type
                case UDTObjectTypeCode.UDT_CollectionTC:
                    // For collection types the result is reversed: the object-only commands are
                    // hidden and disabled, and Edit Collection is shown and enabled. Unlisted ids
                    // are again left unchanged.
                    switch (cmdId)
                    {
                        case (uint)OracleRESSat.CmdUDTViewBody:
                        case 80:
                        case (uint)OracleRESSat.CmdUDTCompileDebug:
                        case (uint)OracleRESSat.CmdUDTObjectExplorerWindow:
                            command.Supported = false;
                            command.Visible = false;
                            command.Enabled = false;
                            break;

                        case (uint)OracleRESSat.CmdEditCollection:
                            command.Supported = true;
                            command.Visible = true;
                            command.Enabled = true;
                            break;
                    }
                    break;
                // For an unknown type code, compile, the class wizard and the literal ids 17, 62
                // and 87 keep their current state. Every other command, including Edit Collection
                // and View Body, is hidden, disabled and marked unsupported.
                default:
                    switch (cmdId)
                    {
                        case 17:
                        case (uint)OracleRESSat.CmdUDTCompile:
                        case 62:
                        case (uint)OracleRESSat.CmdCustomClassGenWizard:
                        case 87:
                            break;
                        default:
                            command.Supported = false;
                            command.Visible = false;
                            command.Enabled = false;
                            break;
                    }
                    break;
            }
        }        
      
        #endregion 
    }
}
