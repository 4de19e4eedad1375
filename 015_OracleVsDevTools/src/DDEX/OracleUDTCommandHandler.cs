/*
 * Answers command requests for user-defined type nodes in the data view hierarchy, covering both
 * object types and collection types. InitializeCommands binds each command id to a handler in the
 * inherited m_vCommands table, and GetCommandStatus hides commands that do not fit the selected
 * kind. Each handler reads the node's Name and Owner, gets a connection context for that owner
 * schema, and looks the type up as an object type or a collection type. It then initializes the
 * type and opens an editor, compiles, builds a script or runs the class wizard. Missing objects go
 * to HandleObjectNotFound. Drops run OnPreDropData, then OnDropData or OnForceDropData, and both
 * of those end in the base OnDropData.
 */
namespace Oracle.VsDevTools.DDEX
{/*{{*/
         using System;
         using System.Text;
         using System.Windows.Forms;
         using System.Data;
         using Microsoft.VisualStudio;
         using Microsoft.VisualStudio.Data;
         using Microsoft.VisualStudio.OLE.Interop;
         using Microsoft.VisualStudio.Designer.Interfaces;
         using Oracle.Management.Omo;

         /// <summary>
         /// Relies on members it inherits from OracleBaseCommandHandler: the m_vCommands table, the
         /// DataViewHierarchyAccessor property, HandleObjectNotFound, and the handlers
         /// OnGenerateCreateScriptToProject, OnDrop, OnPrivileges and OnLaunchQueryCommand.
         /// InitializeCommands binds those handlers, but this class does not define them.
         /// </summary>
         internal class OracleUDTCommandHandler : OracleBaseCommandHandler
         {/*{{*/
                 /// <summary>
                 /// Holds the result of the second pass in GetCommandStatus. UDT_UnknownTC is both
                 /// the starting value and the result for a mixed selection, so an empty selection
                 /// and a mix of object and collection types end up in the same switch branch.
                 /// </summary>
                 private enum UDTObjectTypeCode
                 {
                         UDT_ObjectTC,
                         UDT_CollectionTC,
                         UDT_UnknownTC
                 }

                 /// <summary>
                 /// Holds no state of its own; the command table is filled in InitializeCommands.
                 /// </summary>
                 public OracleUDTCommandHandler()
                 {
                 }

                /// <summary>
                /// Registers eleven commands, each built the same way. Each command is created on,
                /// visible and enabled, with its Execed event wired to one handler. It is stored in
                /// m_vCommands under an OleCommand with the same guid and id as the OracleVSGCmd.
                /// These starting flags are only defaults, and GetCommandStatus narrows them for
                /// each selection. A new command added here is hidden for mixed selections unless
                /// it is also added to the whitelist in GetCommandStatus.
                /// </summary>
                protected override void InitializeCommands()
                {/*{{*/
                    // Edit opens the collection editor. GetCommandStatus removes it when all
                    // selected nodes are object types, and the mixed-selection branch removes it
                    // too, so it is offered only for collections.
                    OracleVSGCmd vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet,(int)OracleRESSat.cmdidEdit);
                    vsgCmd.On       = true;
                    vsgCmd.Hidden   = false;
                    vsgCmd.Enabled  = true;
                    vsgCmd.Execed  += new OracleVSGCmdExecHandler(this.OnEditCollection);
                    m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidEdit), vsgCmd);
                    
                    // Opens the object specification editor; GetCommandStatus hides it for
                    // collection and mixed selections.
                    vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet,(int)OracleRESSat.cmdidEditObjSpec);
                    vsgCmd.On       = true;
                    vsgCmd.Hidden   = false;
                    vsgCmd.Enabled  = true;
                    vsgCmd.Execed  += new OracleVSGCmdExecHandler(this.OnEditObject);
                    m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidEditObjSpec), vsgCmd);

                    // Opens the body editor, which for a type without a body may generate one (see
                    // OnEditObjectBody); hidden for collection and mixed selections.
                    vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet,(int)OracleRESSat.cmdidEditObjBody);
                    vsgCmd.On       = true;
                    vsgCmd.Hidden   = false;
                    vsgCmd.Enabled  = true;
                    vsgCmd.Execed  += new OracleVSGCmdExecHandler(this.OnEditObjectBody);
                    m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidEditObjBody), vsgCmd);

                    // Compile is kept for every selection kind, including a mix, because
                    // CompileNode falls back from object type to collection type.
                    vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet,(int)OracleRESSat.cmdidCompile);
                    vsgCmd.On       = true;
                    vsgCmd.Hidden   = false;
                    vsgCmd.Enabled  = true;
                    vsgCmd.Execed  += new OracleVSGCmdExecHandler(this.OnCompile);
                    m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCompile), vsgCmd);

                    // Debug compile shares CompileNode with Compile but is hidden for collections
                    // and for mixed selections.
                    vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet,(int)OracleRESSat.cmdidCompileDebug);
                    vsgCmd.On       = true;
                    vsgCmd.Hidden   = false;
                    vsgCmd.Enabled  = true;
                    vsgCmd.Execed  += new OracleVSGCmdExecHandler(this.OnCompileDebug);
                    m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCompileDebug), vsgCmd);

                    // Create script is kept for all selection kinds; its handler also falls back
                    // to a collection type when no object type is found.
                    vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet,(int)OracleRESSat.cmdidCreateScript);
                    vsgCmd.On       = true;
                    vsgCmd.Hidden   = false;
                    vsgCmd.Enabled  = true;
                    vsgCmd.Execed  += new OracleVSGCmdExecHandler(this.OnGenerateCreateScript);
                    m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateScript), vsgCmd);

                    // Bound to the inherited OnGenerateCreateScriptToProject; the whitelist in
                    // GetCommandStatus keeps it for mixed selections.
                    vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet,(int)OracleRESSat.cmdidCreateScript2Project);
                    vsgCmd.On       = true;
                    vsgCmd.Hidden   = false;
                    vsgCmd.Enabled  = true;
                    vsgCmd.Execed  += new OracleVSGCmdExecHandler(this.OnGenerateCreateScriptToProject);
                    m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateScript2Project), vsgCmd);

                    // Custom class generation is kept for all selection kinds; the handler itself
                    // refuses object types that are not instantiable.
                    vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet,(int)OracleRESSat.cmdidGenCustomClass);
                    vsgCmd.On       = true;
                    vsgCmd.Hidden   = false;
                    vsgCmd.Enabled  = true;
                    vsgCmd.Execed  += new OracleVSGCmdExecHandler(this.OnGenerateCustomClass);
                    m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidGenCustomClass), vsgCmd);

                    // Delete belongs to the shell's standard command set rather than the provider
                    // set, so it is keyed under OracleEXTVs.guidVSStd97. GetCommandStatus compares
                    // only command.CommandId, so its case labels mix this id with the provider
                    // ids.
                    vsgCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, (int)VSConstants.VSStd97CmdID.Delete);
                    vsgCmd.On = true;
                    vsgCmd.Hidden = false;
                    vsgCmd.Enabled = true;
                    vsgCmd.Execed += new OracleVSGCmdExecHandler(this.OnDrop);
                    m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, (int)VSConstants.VSStd97CmdID.Delete), vsgCmd);

                    // Privileges stays for object-only and collection-only selections but is
                    // dropped from a mixed one, because the whitelist in the default branch leaves
                    // it out.
                    vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidPrivileges);
                    vsgCmd.On = true;
                    vsgCmd.Hidden = false;
                    vsgCmd.Enabled = true;
                    vsgCmd.Execed += new OracleVSGCmdExecHandler(this.OnPrivileges);
                    m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidPrivileges), vsgCmd);

                    // Launch query follows the same visibility rule as Privileges.
                    vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidLaunchQuery);
                    vsgCmd.On = true;
                    vsgCmd.Hidden = false;
                    vsgCmd.Enabled = true;
                    vsgCmd.Execed += new OracleVSGCmdExecHandler(this.OnLaunchQueryCommand);
                    m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidLaunchQuery), vsgCmd);
                }/*}}*/

                /// <summary>
                /// Refines the base status in two passes over the selected item ids. The first pass
                /// confirms that every item sits under a "UserDataTypes" parent. The second
                /// classifies the selection as object types, collections or a mix, and the switch
                /// then strips commands that do not suit that class. Example: for a single object
                /// type, a query for cmdidEdit comes back with Supported, Visible and Enabled all
                /// false, while cmdidCompile keeps the base status unchanged.
                /// </summary>
                public override OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status)
                {/*{{*/

                        // Only commands that the base reports as supported are refined; any other
                        // command is returned exactly as the base produced it.
                        status = base.GetCommandStatus(itemIds, command, textType, status);
                        if (status.Supported == true)
                        {/*{{*/
                                String strTypeCode = null;
                                UDTObjectTypeCode typeCode = UDTObjectTypeCode.UDT_UnknownTC;

                                // if any item is not a UDT - hide and exit
                                bool bIsUDT = true;
                                // Starts at -1 so the test below can treat a parent id of -1 as
                                // having no parent.
                                int hierarchyId = -1;

                                // With an empty itemIds both loops do nothing: bIsUDT stays true
                                // and typeCode stays UDT_UnknownTC. The default branch then keeps
                                // only the five whitelisted commands.
                                foreach (int itemId in itemIds)
                                {/*{{*/
                                        // The ID of the parent node; -1000 is '__VSHPROPID.VSHPROPID_Parent'
                                        hierarchyId = (int)(DataViewHierarchyAccessor.GetProperty(itemId, -1000));

                                        // The parent's object type is compared ignoring case in
                                        // the invariant culture. The first item whose parent id is
                                        // -1, or whose parent has a different type, stops the
                                        // loop, and later items are not checked.
                                        if (hierarchyId == -1 || string.Compare(DataViewHierarchyAccessor.GetObjectType(hierarchyId), "UserDataTypes", StringComparison.InvariantCultureIgnoreCase) != 0)
                                        {/*{{*/
                                                bIsUDT = false;
                                                break;
                                        }/*}}*/
                                }/*}}*/

                                // Hidden and disabled here, but Supported is left true as the base
                                // returned it.
                                if (bIsUDT == false)
                                {/*{{*/
                                        status.Visible = false;
                                        status.Enabled = false;

                                        return status;
                                }/*}}*/

                                // Tracks the kind seen so far: the first item sets it, and the
                                // first item of the other kind turns it into UDT_UnknownTC and
                                // ends the loop. Example: a TypeCode of OBJECT followed by any
                                // other code gives UDT_ObjectTC after the first item and
                                // UDT_UnknownTC at the second. Two codes that are both not OBJECT
                                // give UDT_CollectionTC.
                                foreach (int itemId in itemIds)
                                {/*{{*/
                                        // A value that is not a string becomes null through the as
                                        // cast. Null never equals "OBJECT", so such an item is
                                        // counted as a collection.
                                        strTypeCode = this.DataViewHierarchyAccessor.GetObjectProperty(itemId, "TypeCode") as string;

                                        if (String.Compare("OBJECT", strTypeCode, StringComparison.InvariantCultureIgnoreCase) == 0)
                                        {/*{{*/
                                                // if any one of the selected node is not an object type, then don't display
                                                if (typeCode == UDTObjectTypeCode.UDT_CollectionTC)
                                                {/*{{*/
                                                        typeCode = UDTObjectTypeCode.UDT_UnknownTC;
                                                        break;
                                                }/*}}*/

                                                typeCode = UDTObjectTypeCode.UDT_ObjectTC;
                                        }/*}}*/
                                        else
                                        {/*{{*/
                                                // if any one of the selected node is not a varray/nested table type, then don't display
                                                if (typeCode == UDTObjectTypeCode.UDT_ObjectTC)
                                                {/*{{*/
                                                        typeCode = UDTObjectTypeCode.UDT_UnknownTC;
                                                        break;
                                                }/*}}*/

                                                typeCode = UDTObjectTypeCode.UDT_CollectionTC;
                                        }/*}}*/
                                }/*}}*/

                                switch (typeCode)
                                {/*{{*/
                                        // For all object types, only the collection editor is
                                        // removed; it is marked unsupported as well as hidden and
                                        // disabled.
                                        case UDTObjectTypeCode.UDT_ObjectTC:     // object type
                                                switch (command.CommandId)
                                                {/*{{*/
                                                        case (int)OracleRESSat.cmdidEdit:
                                                                {/*{{*/
                                                                        status.Supported = false;
                                                                        status.Visible = false;
                                                                        status.Enabled = false;
                                                                }/*}}*/
                                                                break;
                                                }/*}}*/
                                                break;
                                        // For all collections, the commands that only make sense
                                        // for object types are removed: debug compile,
                                        // specification and body editing, and adding a body.
                                        case UDTObjectTypeCode.UDT_CollectionTC:     // varray/nested table
                                                switch (command.CommandId)
                                                {/*{{*/
                                                        // cmdidAddObjBody is hidden here even though
                                                        // InitializeCommands does not register it on this
                                                        // handler.
                                                        case (int)OracleRESSat.cmdidCompileDebug:
                                                        case (int)OracleRESSat.cmdidEditObjBody:
                                                        case (int)OracleRESSat.cmdidEditObjSpec:
                                                        case (int)OracleRESSat.cmdidAddObjBody:
                                                                {/*{{*/
                                                                        status.Supported = false;
                                                                        status.Visible = false;
                                                                        status.Enabled = false;
                                                                }/*}}*/
                                                                break;
                                                }/*}}*/
                                                break;
                                        // For a mixed or empty selection, only commands whose
                                        // handlers work on both kinds survive; every other command
                                        // is marked unsupported, hidden and disabled.
                                        default:
                                                {/*{{*/
                                                        switch (command.CommandId)
                                                        {/*{{*/
                                                                // These keep the base status. The compile,
                                                                // create-script and custom-class handlers here look
                                                                // up an object type and fall back to a collection
                                                                // type, and OnPreDropData does the same for delete,
                                                                // so each of them handles either kind.
                                                                case (int)VSConstants.VSStd97CmdID.Delete:
                                                                case (int)OracleRESSat.cmdidCompile:
                                                                case (int)OracleRESSat.cmdidGenCustomClass:
                                                                case (int)OracleRESSat.cmdidCreateScript:
                                                                case (int)OracleRESSat.cmdidCreateScript2Project:
                                                                        break;
                                                                // Edit, the specification and body editors, debug
                                                                // compile, privileges and launch query all land here
                                                                // for a mixed selection.
                                                                default:
                                                                        {/*{{*/
                                                                                status.Supported = false;
                                                                                status.Visible = false;
                                                                                status.Enabled = false;
                                                                        }/*}}*/
                                                                        break;
                                                        }/*}}*/
                                                }/*}}*/
                                                break;
                                }/*}}*/
                        }/*}}*/

                        // Reached on every path except the early non-UDT return, carrying
                        // whichever flags the switch changed.
                        return status;
                }/*}}*/

                /// <summary>
                /// Opens the source editor for the collection type named by the clicked node. The
                /// document window gets a refresh handler when it is launched. Save and compile
                /// handlers are attached afterward, each keyed to the user data type code and to
                /// the parent and node paths. Errors are logged and not rethrown, and a deleted
                /// object triggers HandleObjectNotFound.
                /// </summary>
                private void OnEditCollection(object sender, OracleVSGCmdExecArgs args)
                {/*{{*/
                        // Used as the source name in every activity-log entry this method writes.
                        string strProcName = "OracleUDTCommandHandler.OnEditCollection";
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strProcName
                                                     , "Begin launching PL/SQL editor for varray/nested table type", 0, null);

                        // These lookups sit outside the try block, so an exception from them is
                        // not caught here and the exit log entry is not written.
                        OracleCommandArguments cmd = args.Args[0] as OracleCommandArguments;
                        DataViewHierarchyAccessor hvAccessor = DataViewHierarchyAccessor;
                        OracleConnectionSupport connSupport = hvAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
                        int itemId = cmd.m_vItemID;
                        try
                        {/*{{*/
                                // Shows statement tracing for this connection before the lookups
                                // below reach the database.
                                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                                // Name and Owner come from the node's own properties. Owner picks
                                // the connection context, so a type in another schema resolves
                                // against its owner.
                                string objName = hvAccessor.GetObjectProperty(itemId, "Name") as string;
                                string schemaName = hvAccessor.GetObjectProperty(itemId, "Owner") as string;

                                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                                CollectionType objColl = connCtx.GetCollectionType(objName, schemaName);

                                // A null result and a type that is known but no longer in the
                                // database are treated alike. The method logs the error, lets
                                // HandleObjectNotFound deal with the node, and opens nothing.
                                if (objColl == null || objColl.State ==  ObjectState.NotInDatabase)
                                {/*{{*/
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strProcName
                                                    , String.Format("Error launching PL/SQL editor for varray/nested table type: {0}.{1}"
                                                              , schemaName, objName), 0, null);

                                        HandleObjectNotFound(itemId);

                                        return;
                                }/*}}*/

                                // Initialize runs only when the object has not been loaded yet, so
                                // reopening the editor does not repeat it.
                                if (objColl.IsInitialized == false)
                                {/*{{*/
                                        objColl.Initialize();
                                }/*}}*/

                                // nodePath is the path of the parent node, the folder holding the
                                // type, and thisPath is the path of the clicked node. The refresh,
                                // save and compile handlers all receive this same pair.
                                string nodePath = OracleEventCommandHandler.GetNodePath(hvAccessor,(Int32) hvAccessor.GetProperty(itemId, -1000));
                                string thisPath = OracleEventCommandHandler.GetNodePath(hvAccessor, itemId);

                                OracleRefreshObjectEventCommandHandler refreshEventHndl = new OracleRefreshObjectEventCommandHandler(hvAccessor, nodePath, thisPath);

                                // The refresh handler is passed in here, but the save and compile
                                // handlers are attached only when a document comes back. The fifth
                                // argument is false here; it is true only when OnEditObjectBody
                                // opens a newly generated body.
                                OracleUILMethodDoc objDoc = OracleUILMethodDoc.LaunchDocWindow(objColl, connCtx, null, false, false, refreshEventHndl);

                                if (objDoc != null)
                                {/*{{*/
                                        OracleSaveObjectEventCommandHandler saveEventHndl = new OracleSaveObjectEventCommandHandler(hvAccessor, nodePath, thisPath);
                                        // Both handlers are registered under UserDataTypeType, the
                                        // same code OnEditObject uses for object type
                                        // specifications.
                                        saveEventHndl.AttachEventHandler(objDoc, (int)OracleProviderTypes.UserDataTypeType);

                                        OracleCompileObjectEventCommandHandler compileEventHndl = new OracleCompileObjectEventCommandHandler(hvAccessor, nodePath, thisPath);
                                        compileEventHndl.AttachEventHandler(objDoc, (int)OracleProviderTypes.UserDataTypeType);
                                }/*}}*/
                        }/*}}*/
                        catch (OmoException omoExp)
                        {/*{{*/
                                OracleSVCDbg.WriteLine(omoExp);

                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strProcName
                                                           , "Collection type no longer exists in the database", 0, omoExp);

                                // Only OBJECT_DELETED or a not-exists database error leads to
                                // HandleObjectNotFound; any other OmoException code is only
                                // logged.
                                if (OracleOmoErrors.OBJECT_DELETED == omoExp.ErrorCode ||
                                     OracleDatabaseErrors.IsObjectNotExistsError(omoExp.ErrorCode))
                                {/*{{*/
                                        HandleObjectNotFound(itemId);
                                }/*}}*/
                        }/*}}*/
                        catch (Exception exp)
                        {/*{{*/
                                // Any other exception is written to debug output and the activity
                                // log and then swallowed, so the command ends without an error
                                // reaching the caller.
                                OracleSVCDbg.WriteLine(exp);

                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strProcName
                                                           , "Exception when launching PL/SQL editor for varray/nested table type", 0, exp);
                        }/*}}*/
                        finally
                        {/*{{*/
                                // The finally block writes the exit entry on every path through
                                // the try, including the early return for a missing object.
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strProcName
                                                             , "End launching PL/SQL editor for varray/nested table type", 0, null);
                        }/*}}*/
                }/*}}*/

                /// <summary>
                /// Object type counterpart of OnEditCollection, with the same flow. The lookup uses
                /// GetObjectType only, with no fallback to collection types, and a null result is
                /// reported as not found.
                /// </summary>
                private void OnEditObject(object sender, OracleVSGCmdExecArgs args)
                {/*{{*/
                        string strProcName = "OracleUDTCommandHandler.OnEditObject";
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strProcName
                                                     , "Begin launching PL/SQL editor for object type", 0, null);

                        OracleCommandArguments cmd = args.Args[0] as OracleCommandArguments;
                        DataViewHierarchyAccessor hvAccessor = DataViewHierarchyAccessor;
                        OracleConnectionSupport connSupport = hvAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
                        int itemId = cmd.m_vItemID;
                        try
                        {/*{{*/
                                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                                string objName = hvAccessor.GetObjectProperty(itemId, "Name") as string;
                                string schemaName = hvAccessor.GetObjectProperty(itemId, "Owner") as string;

                                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                                ObjectType objType = connCtx.GetObjectType(objName, schemaName);

                                if (objType == null || objType.State == ObjectState.NotInDatabase)
                                {/*{{*/
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strProcName
                                                , String.Format("Error - Cannot launching PL/SQL editor for object type: {0}.{1}. Object type does not exist in the database", schemaName, objName),0, null);
                                        HandleObjectNotFound(itemId);
                                        return;
                                }/*}}*/

                                if (objType.IsInitialized == false)
                                {/*{{*/
                                        objType.Initialize();
                                }/*}}*/

                                // As in OnEditCollection, nodePath is the parent node's path and
                                // thisPath is the clicked node's path.
                                string nodePath = OracleEventCommandHandler.GetNodePath(hvAccessor, (Int32)hvAccessor.GetProperty(itemId, -1000));
                                string thisPath = OracleEventCommandHandler.GetNodePath(hvAccessor, itemId);

                                OracleRefreshObjectEventCommandHandler refreshEventHndl = new OracleRefreshObjectEventCommandHandler(hvAccessor, nodePath, thisPath);

                                OracleUILMethodDoc objDoc = OracleUILMethodDoc.LaunchDocWindow(objType, connCtx, null, false, false, refreshEventHndl);

                                if (objDoc != null)
                                {/*{{*/
                                        OracleSaveObjectEventCommandHandler saveEventHndl = new OracleSaveObjectEventCommandHandler(hvAccessor, nodePath, thisPath);
                                        // Registered under UserDataTypeType, the same code the
                                        // collection editor uses.
                                        saveEventHndl.AttachEventHandler(objDoc, (int)OracleProviderTypes.UserDataTypeType);

                                        OracleCompileObjectEventCommandHandler compileEventHndl = new OracleCompileObjectEventCommandHandler(hvAccessor, nodePath, thisPath);
                                        compileEventHndl.AttachEventHandler(objDoc, (int)OracleProviderTypes.UserDataTypeType);
                                }/*}}*/
                        }/*}}*/
                        catch (OmoException omoExp)
                        {/*{{*/
                                OracleSVCDbg.WriteLine(omoExp);

                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strProcName
                                                           , "Object type no longer exists in the database", 0, omoExp);

                                // Uses the same deleted-object test as OnEditCollection; the
                                // itemId handed on is the clicked type node.
                                if (OracleOmoErrors.OBJECT_DELETED == omoExp.ErrorCode ||
                                     OracleDatabaseErrors.IsObjectNotExistsError(omoExp.ErrorCode))
                                {/*{{*/
                                        HandleObjectNotFound(itemId);
                                }/*}}*/
                        }/*}}*/
                        catch (Exception exp)
                        {/*{{*/
                                OracleSVCDbg.WriteLine(exp);

                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strProcName
                                                           , "Exception when launching PL/SQL editor for object type", 0, exp);
                        }/*}}*/
                        finally
                        {/*{{*/
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strProcName
                                                             , "End launching PL/SQL editor for object type", 0, null);
                        }/*}}*/
                }/*}}*/

                /// <summary>
                /// Opens the body of an object type, with three possible outcomes. An existing body
                /// is opened for editing. A missing body whose node still exists in the tree is
                /// reported as not found. A missing body with no node is generated from the type's
                /// methods, or refused with a message when the type has none. Example: a type with
                /// two methods and no body node opens a generated body, with its handlers attached
                /// under nodePath and a null node path.
                /// </summary>
                private void OnEditObjectBody(object sender, OracleVSGCmdExecArgs args)
                {/*{{*/
                        string strProcName = "OracleUDTCommandHandler.OnEditObjectBody";
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strProcName
                                                     , "Begin launching PL/SQL editor with object type body for object type", 0, null);

                        OracleCommandArguments cmd = args.Args[0] as OracleCommandArguments;
                        DataViewHierarchyAccessor hvAccessor = DataViewHierarchyAccessor;
                        OracleConnectionSupport connSupport = hvAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
                        int itemId = cmd.m_vItemID;
                        try
                        {/*{{*/
                                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                                string objName = hvAccessor.GetObjectProperty(itemId, "Name") as string;
                                string schemaName = hvAccessor.GetObjectProperty(itemId, "Owner") as string;
                                // Unlike the specification editors, nodePath here is the path of
                                // the type node itself, because the body node path is built below
                                // as a child of it.
                                string nodePath = OracleEventCommandHandler.GetNodePath(hvAccessor, itemId);

                                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                                ObjectType objType = connCtx.GetObjectType(objName, schemaName);

                                if (objType == null || objType.State == ObjectState.NotInDatabase)
                                {/*{{*/
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strProcName
                                                , String.Format("Error - Cannot launching PL/SQL editor with object type body for object type: {0}.{1}. Object type does not exist in the database", schemaName, objName), 0, null);
                                        HandleObjectNotFound(itemId);
                                        return;
                                }/*}}*/

                                // The body node path is the type node path, then '/', then the
                                // object id built from "UDTTypeBody", the owner and the name. The
                                // 256 is only the starting capacity of the builder.
                                StringBuilder typeBodyNodePath = new StringBuilder(256);

                                typeBodyNodePath.Append(nodePath);
                                typeBodyNodePath.Append('/');
                                typeBodyNodePath.Append(OracleEventCommandHandler.OwnerNameBuildObjectId("UDTTypeBody", schemaName, objName));

                                string typeBodyThisPath = typeBodyNodePath.ToString();

                                // Looked up after the type check, so a missing type is reported
                                // before the body is considered.
                                ObjectTypeBody objBody = connCtx.GetObjectTypeBody(objName, schemaName);

                                if (objBody == null)
                                {/*{{*/
                                        // A result of -1 means no node exists at that path. When a
                                        // body node exists in the tree but the database returns no
                                        // body, HandleObjectNotFound is called for the body node
                                        // rather than the type node, and nothing is opened.
                                        int typebodyItemId = hvAccessor.GetItemIdFromNodePath(typeBodyThisPath);
                                        if (typebodyItemId != -1)
                                        {/*{{*/
                                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strProcName
                                                                                        , String.Format("Error - Cannot launching PL/SQL editor with object type body for object type: {0}.{1}. Object type body does not exist in the database",
                                                                                        schemaName, objName), 0, null);

                                                HandleObjectNotFound(typebodyItemId);
                                                return;
                                        }/*}}*/

                                        // The type must be loaded before its Methods collection is
                                        // read.
                                        if (objType.IsInitialized == false)
                                        {/*{{*/
                                                objType.Initialize();
                                        }/*}}*/

                                        // A type without methods gets a critical message box and
                                        // no editor, and no body object is created.
                                        if (objType.Methods.Count <= 0)
                                        {/*{{*/
                                                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                                    OracleSVCRes.GetString(OracleRESStr.MsgTypeBodyCannotGenerate),
                                                                          0, OracleVSGMsgBoxBtns.Ok,
                                                                          OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                                                return;
                                        }/*}}*/
                                        else
                                        {/*{{*/
                                                // Creates a new, unsaved body under the type's
                                                // parent. Parent is cast with as, so a parent that
                                                // is not a Schema is passed on as null.
                                                objBody = new ObjectTypeBody(objType.Parent as Schema);
                                                // take care of double quote issue
                                                objBody.OwnerSchemaName = "\"" + objType.OwnerSchemaName + "\"";
                                                objBody.Name = "\"" + objType.Name + "\"";
                                                // The body's source is the create SQL generated from
                                                // the type, passed through RemoveCreateFromText with
                                                // TypeOfDatabaseObject.ObjectTypeBody.
                                                objBody.SourceText = OracleUILHelper.RemoveCreateFromText(objBody.GetCreateSQL(objType, OracleUILConn.AppendSchemaName), TypeOfDatabaseObject.ObjectTypeBody);

                                                // No thisPath is passed because the body node does
                                                // not exist yet. The handlers are attached for the
                                                // type body.
                                                OracleRefreshObjectEventCommandHandler refreshEventHndl = new OracleRefreshObjectEventCommandHandler(hvAccessor, nodePath, null);

                                                // The fifth argument is true only here, on the path
                                                // that opens a body not yet in the database.
                                                OracleUILMethodDoc objDoc = OracleUILMethodDoc.LaunchDocWindow(objBody, connCtx, null, false, true, refreshEventHndl);

                                                if (objDoc != null)
                                                {/*{{*/
                                                        // The save and compile handlers also get a null node
                                                        // path and are registered under UDTTypeBodyType,
                                                        // matching the refresh handler above.
                                                        OracleSaveObjectEventCommandHandler saveEventHndl = new OracleSaveObjectEventCommandHandler(hvAccessor, nodePath, null);
                                                        saveEventHndl.AttachEventHandler(objDoc, (int)OracleProviderTypes.UDTTypeBodyType);

                                                        OracleCompileObjectEventCommandHandler compileEventHndl = new OracleCompileObjectEventCommandHandler(hvAccessor, nodePath, null);
                                                        compileEventHndl.AttachEventHandler(objDoc, (int)OracleProviderTypes.UDTTypeBodyType);
                                                }/*}}*/
                                        }/*}}*/
                                }/*}}*/
                                else
                                {/*{{*/
                                        // For an existing body, the body is loaded if needed and
                                        // opened. All three handlers receive the computed body
                                        // path as their node path.
                                        if (objBody.IsInitialized == false)
                                        {/*{{*/
                                                objBody.Initialize();
                                        }/*}}*/

                                        OracleRefreshObjectEventCommandHandler refreshEventHndl = new OracleRefreshObjectEventCommandHandler(hvAccessor, nodePath, typeBodyThisPath);

                                        OracleUILMethodDoc objDoc = OracleUILMethodDoc.LaunchDocWindow(objBody, connCtx, null, false, false, refreshEventHndl);

                                        if (objDoc != null)
                                        {/*{{*/
                                                OracleSaveObjectEventCommandHandler saveEventHndl = new OracleSaveObjectEventCommandHandler(hvAccessor, nodePath, typeBodyThisPath);
                                                // An existing body is also hooked as a type body,
                                                // unlike the specification editors.
                                                saveEventHndl.AttachEventHandler(objDoc, (int)OracleProviderTypes.UDTTypeBodyType);

                                                OracleCompileObjectEventCommandHandler compileEventHndl = new OracleCompileObjectEventCommandHandler(hvAccessor, nodePath, typeBodyThisPath);
                                                compileEventHndl.AttachEventHandler(objDoc, (int)OracleProviderTypes.UDTTypeBodyType);
                                        }/*}}*/
                                }/*}}*/
                        }/*}}*/
                        catch (OmoException omoExp)
                        {/*{{*/
                                OracleSVCDbg.WriteLine(omoExp);

                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strProcName
                                                           , "Object type no longer exists in the database", 0, omoExp);

                                if (OracleOmoErrors.OBJECT_DELETED == omoExp.ErrorCode ||
                                     OracleDatabaseErrors.IsObjectNotExistsError(omoExp.ErrorCode))
                                {/*{{*/
                                        // Reports the type node (itemId) as not found, even when
                                        // the failure concerned the body.
                                        HandleObjectNotFound(itemId);
                                }/*}}*/
                        }/*}}*/
                        catch (Exception exp)
                        {/*{{*/
                                // Other exceptions are logged and swallowed, as in the other
                                // editor commands.
                                OracleSVCDbg.WriteLine(exp);

                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strProcName
                                                           , "Exception when launching PL/SQL editor with object type body for object type", 0, exp);
                        }/*}}*/
                        finally
                        {/*{{*/
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strProcName
                                                             , "End launching PL/SQL editor with object type body for object type", 0, null);
                        }/*}}*/
                }/*}}*/

                /// <summary>
                /// Shared by OnCompile and OnCompileDebug, which differ only in compileType. It
                /// resolves the node to an object type or, failing that, a collection type. For
                /// object types it first saves a dirty open body editor. It then compiles and
                /// refreshes the node only when the compile reports success. Unlike the editor
                /// commands, it rethrows any exception that is not an OmoException to its caller.
                /// </summary>
                private void CompileNode(object sender, OracleVSGCmdExecArgs args, OracleVSPLSCompileType compileType)
                {/*{{*/
                        OracleCommandArguments cmd = args.Args[0] as OracleCommandArguments;
                        DataViewHierarchyAccessor hvAccessor = DataViewHierarchyAccessor;

                        OracleConnectionSupport connSupport = hvAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
                        int itemId = cmd.m_vItemID;
                        try
                        {/*{{*/
                                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                                string objName = hvAccessor.GetObjectProperty(itemId, "Name") as string;
                                string schemaName = hvAccessor.GetObjectProperty(itemId, "Owner") as string;

                                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                                ObjectType objType = connCtx.GetObjectType(objName, schemaName);
                                CollectionType objColl = null;

                                SourceTypeBase syncObj = null;

                                // GetObjectType is tried first, and the name is looked up as a
                                // collection only when that returns null. syncObj holds whichever
                                // one was found.
                                if (objType == null)
                                {/*{{*/
                                        objColl = connCtx.GetCollectionType(objName, schemaName);
                                        syncObj = objColl;
                                }/*}}*/
                                else
                                {/*{{*/
                                        syncObj = objType;
                                }/*}}*/

                                // Missing or not-in-database objects are logged under the
                                // CompileNode name and reported for the clicked node, and nothing
                                // is compiled.
                                if (syncObj == null || syncObj.State == ObjectState.NotInDatabase)
                                {/*{{*/
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUDTCommandHandler.CompileNode"
                                                , String.Format("Error when Compiling object type: {0}.{1}. Object type does not exist in the database", schemaName, objName), 0, null);
                                        HandleObjectNotFound(itemId);
                                        return;
                                }/*}}*/

                                if (syncObj.IsInitialized == false)
                                {/*{{*/
                                        syncObj.Initialize();
                                }/*}}*/

                                // Only object types can have a body, so the open-editor check is
                                // skipped for collections.
                                if (objType != null)
                                {/*{{*/
                                        ObjectTypeBody objBody = connCtx.GetObjectTypeBody(objName, schemaName);
                                        if (objBody != null)
                                        {/*{{*/
                                                // check if object type body is opened - apply editor changes if exists
                                                string docId = OracleUILMethodDoc.GetDocId(connCtx.UILConn, objBody);
                                                // The as cast yields null when no document is
                                                // registered under the body's document id or the
                                                // document is not a method document; in that case
                                                // nothing is saved.
                                                OracleUILMethodDoc objTypeBodyDoc = OracleUILGlobal.GetDoc(docId) as OracleUILMethodDoc;

                                                if (objTypeBodyDoc != null)
                                                {/*{{*/
                                                        try
                                                        {/*{{*/
                                                                // The body editor is saved only when it is dirty,
                                                                // and always before the compile below runs.
                                                                if (objTypeBodyDoc.IsDirty)
                                                                {/*{{*/
                                                                        objTypeBodyDoc.OnSave(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));
                                                                }/*}}*/
                                                        }/*}}*/
                                                        catch (InvalidOperationException iOperEx)
                                                        {/*{{*/
                                                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTCommandHandler.CompileNode"
                                                                        , String.Format("Exception when Compiling object type: {0}.{1}. Invalid Operation Exception", schemaName, objName), 0, iOperEx);
                                                        }/*}}*/
                                                }/*}}*/
                                        }/*}}*/
                                }/*}}*/

                                // The static CompileNode reports success as a bool; when it
                                // returns false, the node is not refreshed. itemId is passed to
                                // the refresh by ref.
                                if (OracleUILMethodDoc.CompileNode(connCtx, syncObj, compileType, null))
                                {/*{{*/
                                        // Refresh the node (to update the status icon)
                                        HierarchyCompileNodeRefresh(hvAccessor, ref itemId, false);
                                }/*}}*/
                        }/*}}*/
                        catch (OmoException omoExp)
                        {/*{{*/
                                OracleSVCDbg.WriteLine(omoExp);

                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTCommandHandler.CompileNode"
                                                           , "Object type no longer exists in the database", 0, omoExp);

                                // Deleted objects are reported as not found and the exception is
                                // not rethrown.
                                if (OracleOmoErrors.OBJECT_DELETED == omoExp.ErrorCode ||
                                     OracleDatabaseErrors.IsObjectNotExistsError(omoExp.ErrorCode))
                                {/*{{*/
                                        HandleObjectNotFound(itemId);
                                }/*}}*/
                        }/*}}*/
                        catch (Exception exp)
                        {/*{{*/
                                OracleSVCDbg.WriteLine(exp);

                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTCommandHandler.CompileNode"
                                                           , "Exception when Compiling object type", 0, exp);

                                // Other exceptions go back to OnCompile or OnCompileDebug. Neither
                                // has a handler of its own, so their exit log entry is not written
                                // in that case.
                                throw exp;
                        }/*}}*/
                }/*}}*/

                /// <summary>
                /// Wraps CompileNode in entry and exit log entries. There is no finally, so the
                /// exit entry is written only when CompileNode returns normally.
                /// </summary>
                internal override void OnCompile(object sender, OracleVSGCmdExecArgs args)
                {/*{{*/
                        string strProcName = "OracleUDTCommandHandler.OnCompile";
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strProcName
                                                     , "Begin compile object type", 0, null);

                        CompileNode(sender, args, OracleVSPLSCompileType.Compile);

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strProcName
                                                     , "End compile object type", 0, null);
                }/*}}*/

                /// <summary>
                /// Same as OnCompile but with CompileDebug. GetCommandStatus offers it only for
                /// object type selections, though CompileNode itself also accepts collections.
                /// </summary>
                internal override void OnCompileDebug(object sender, OracleVSGCmdExecArgs args)
                {/*{{*/
                        string strProcName = "OracleUDTCommandHandler.OnCompileDebug";
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strProcName
                                                     , "Begin compile debug object type", 0, null);

                        CompileNode(sender, args, OracleVSPLSCompileType.CompileDebug);

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strProcName
                                                     , "End compile debug object type", 0, null);
                }/*}}*/

                /// <summary>
                /// Builds the create script for a user-defined type. The type is resolved as an
                /// object type or else a collection type, then loaded and refreshed, and its tree
                /// node is refreshed as well. A SQL generation dialog then runs on the type,
                /// together with its body when it has one. OmoException deletion errors report the
                /// node as not found, and every exception is logged and swallowed.
                /// </summary>
                internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
                {/*{{*/
                        string strProcName = "OracleUDTCommandHandler.OnGenerateCreateScript";
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strProcName
                                                     , "Begin Generating Create Script for user-defined type", 0, null);

                        OracleCommandArguments cmd = args.Args[0] as OracleCommandArguments;
                        DataViewHierarchyAccessor hvAccessor = DataViewHierarchyAccessor;
                        OracleConnectionSupport connSupport = hvAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
                        int itemId = cmd.m_vItemID;
                        try
                        {/*{{*/
                                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                                string objName  = hvAccessor.GetObjectProperty(itemId, "Name") as string;
                                string schemaName = hvAccessor.GetObjectProperty(itemId, "Owner") as string;

                                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                                // Typed as SourceTypeBase so one variable can hold the object type
                                // or, after the fallback, the collection type.
                                SourceTypeBase syncObj = connCtx.GetObjectType(objName, schemaName);
                                if (syncObj == null)
                                {/*{{*/
                                        syncObj = connCtx.GetCollectionType(objName, schemaName);
                                }/*}}*/
                                if (syncObj == null || syncObj.State == ObjectState.NotInDatabase)
                                {/*{{*/
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strProcName
                                                , String.Format("Error when Generating create script for user-defined type: {0}.{1}. Object type does not exist in the database", schemaName, objName), 0, null);
                                        HandleObjectNotFound(itemId);
                                        return;
                                }/*}}*/

                                if (syncObj.IsInitialized == false)
                                {/*{{*/
                                        syncObj.Initialize();
                                }/*}}*/

                                // The object and its tree node are both refreshed before the
                                // dialog is built, so the node is updated even if building or
                                // running the dialog throws.
                                syncObj.Refresh();
                                OracleBaseCommandHandler.HierarchyRefreshNode(hvAccessor, itemId, false);

                                // A collection gives null here, which selects the single-object
                                // branch.
                                ObjectType objType = syncObj as ObjectType;
                                if (objType != null && objType.Body != null)
                                {/*{{*/
                                        // When a body is present, the dialog receives two objects,
                                        // the type first and the body second.
                                        new OracleUILGenerateSqlDialog(connCtx.UILConn, new OmoObject[] { syncObj, objType.Body }).Run();
                                }/*}}*/
                                else 
                                {/*{{*/
                                        new OracleUILGenerateSqlDialog(connCtx.UILConn, new OmoObject[] { syncObj }).Run();
                                }/*}}*/
                        }/*}}*/
                        catch (OmoException omoExp)
                        {/*{{*/
                                OracleSVCDbg.WriteLine(omoExp);

                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strProcName
                                                           , "User-defined type no longer exists in the database", 0, omoExp);

                                if (OracleOmoErrors.OBJECT_DELETED == omoExp.ErrorCode ||
                                     OracleDatabaseErrors.IsObjectNotExistsError(omoExp.ErrorCode))
                                {/*{{*/
                                        HandleObjectNotFound(itemId);
                                }/*}}*/
                        }/*}}*/
                        catch (Exception exp)
                        {/*{{*/
                                OracleSVCDbg.WriteLine(exp);

                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strProcName
                                                           , "Exception when Generating Create Script for user-defined type", 0, exp);
                        }/*}}*/
                        finally
                        {/*{{*/
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strProcName 
                                                             , "End Generating Create Script for user-defined type", 0, null);
                        }/*}}*/
                 }/*}}*/

                /// <summary>
                /// Runs the class generation wizard for a type. Object types must be instantiable,
                /// and that check comes before the existence check. A non-instantiable object type
                /// therefore gets a warning and returns before its database state is examined.
                /// Collections skip the instantiability test.
                /// </summary>
                private void OnGenerateCustomClass(object sender, OracleVSGCmdExecArgs args)
                {/*{{*/
                        string strProcName = "OracleUDTCommandHandler.OnGenerateCustomClass";
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strProcName
                                                     , "Begin Launching Oracle Custom Class Wizard for user-defined type", 0, null);

                        OracleCommandArguments cmd = args.Args[0] as OracleCommandArguments;
                        DataViewHierarchyAccessor hvAccessor = DataViewHierarchyAccessor;
                        OracleConnectionSupport connSupport = hvAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
                        int itemId = cmd.m_vItemID;
                        try
                        {/*{{*/
                                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                                string objName = hvAccessor.GetObjectProperty(itemId, "Name") as string;
                                string schemaName = hvAccessor.GetObjectProperty(itemId, "Owner") as string;

                                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                                ObjectType objType = connCtx.GetObjectType(objName, schemaName);
                                CollectionType objColl = null;
                                SourceTypeBase syncObj = null;

                                if (objType == null)
                                {/*{{*/
                                        objColl = connCtx.GetCollectionType(objName, schemaName);
                                        syncObj = objColl;
                                }/*}}*/
                                else
                                {/*{{*/
                                        syncObj = objType;
                                        // IsInstantiable is read before Initialize runs below.
                                        if (!objType.IsInstantiable)
                                        {/*{{*/
                                                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                                                   OracleSVCRes.GetString(OracleRESStr.MsgNotInstantiable),
                                                                                    0, OracleVSGMsgBoxBtns.Ok,
                                                                                    OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                                                return;
                                        }/*}}*/
                                }/*}}*/

                                if (syncObj == null || syncObj.State == ObjectState.NotInDatabase)
                                {/*{{*/
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strProcName
                                                , String.Format("Error - Cannot launch Oracle Custom Class Wizard for user-defined type: {0}.{1}. USer-defined type does not exist in the database", schemaName, objName), 0, null);
                                        HandleObjectNotFound(itemId);
                                        return;
                                }/*}}*/

                                if (syncObj.IsInitialized == false)
                                {/*{{*/
                                        syncObj.Initialize();
                                }/*}}*/

                                // The wizard gets the loaded type and its connection context, and
                                // Run is called right away.
                                OracleUILClassGenWizard classGenWiz = new OracleUILClassGenWizard(syncObj, connCtx);
                                classGenWiz.Run();
                        }/*}}*/
                        catch (OmoException omoExp)
                        {/*{{*/
                                OracleSVCDbg.WriteLine(omoExp);

                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strProcName
                                                           , "Object Type or Collection type no longer exists in the database", 0, omoExp);

                                // As in the other handlers, only deletion or not-exists codes
                                // report the node as not found; other OmoException codes are only
                                // logged.
                                if (OracleOmoErrors.OBJECT_DELETED == omoExp.ErrorCode ||
                                     OracleDatabaseErrors.IsObjectNotExistsError(omoExp.ErrorCode))
                                {/*{{*/
                                        HandleObjectNotFound(itemId);
                                }/*}}*/
                        }/*}}*/
                        catch (Exception exp)
                        {/*{{*/
                                OracleSVCDbg.WriteLine(exp);

                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strProcName
                                                           , "Exception when launching Oracle Custom Class Wizard for user-defined type", 0, exp);
                        }/*}}*/
                        finally
                        {/*{{*/
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strProcName
                                                             , "End Launching Oracle Custom Class Wizard for user-defined type", 0, null);
                        }/*}}*/
                }/*}}*/

                /// <summary>
                /// Drops the resolved object type or collection directly, with no prompt, and
                /// removes its tree node only when dropTheNode is true. Unlike the other handlers,
                /// it checks only for a null lookup, not ObjectState.NotInDatabase. It rethrows
                /// every exception after writing it to debug output.
                /// </summary>
                private void OnDropAndDelete(object sender, OracleVSGCmdExecArgs args, bool dropTheNode)
                {/*{{*/
                        OracleCommandArguments cmd = args.Args[0] as OracleCommandArguments;
                        DataViewHierarchyAccessor hvAccessor = DataViewHierarchyAccessor;

                        OracleConnectionSupport connSupport = hvAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
                        int itemId = cmd.m_vItemID;
                        try
                        {/*{{*/
                                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                                string objName = hvAccessor.GetObjectProperty(itemId, "Name") as string;
                                string schemaName = hvAccessor.GetObjectProperty(itemId, "Owner") as string;

                                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                                ObjectType objType = connCtx.GetObjectType(objName, schemaName);
                                CollectionType objColl = null;

                                SourceTypeBase syncObj = null;

                                if (objType == null)
                                {/*{{*/
                                        objColl = connCtx.GetCollectionType(objName, schemaName);
                                        syncObj = objColl;
                                }/*}}*/
                                else
                                {/*{{*/
                                        syncObj = objType;
                                }/*}}*/

                                if (syncObj == null)
                                {/*{{*/
                                        HandleObjectNotFound(itemId);
                                        return;
                                }/*}}*/

                                if (syncObj.IsInitialized == false)
                                {/*{{*/
                                        syncObj.Initialize();
                                }/*}}*/
                                // The drop SQL is shown in the output pane before Drop runs, so
                                // the statement appears even if the drop fails.
                                if (objType != null)
                                {/*{{*/
                                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(objType.GetDropSQL(OracleUILConn.AppendSchemaName));
                                        objType.Drop(OracleUILConn.AppendSchemaName);
                                }/*}}*/
                                else if (objColl != null)
                                {/*{{*/
                                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(objColl.GetDropSQL(OracleUILConn.AppendSchemaName));
                                        objColl.Drop(OracleUILConn.AppendSchemaName);
                                }/*}}*/

                                // The tree node is removed only after the drop returns without an
                                // exception.
                                if (dropTheNode)
									{/*{{*/
                                        hvAccessor.DropObjectNode(itemId);
                                }/*}}*/
                        }/*}}*/
                        catch (Exception exp)
                        {/*{{*/
                                OracleSVCDbg.WriteLine(exp);
                                throw exp;
                        }/*}}*/
                }/*}}*/

                /// <summary>
                /// Resolves the object to drop and returns the result of OnObjectDeletedPromptUser.
                /// bCanForceDrop is always true here, and TypeOfDatabaseObject.ObjectType is passed
                /// for collections as well. When neither lookup finds the name, omoObject stays
                /// null and is still handed to the prompt.
                /// </summary>
                protected override bool OnPreDropData(string objectName, string schemaName, string nodeName, int itemId, string objTypename, OracleUILConnCtx connCtx, out OmoObject omoObject, out bool bCanForceDrop)
                {/*{{*/
                        // Both out parameters are assigned at the top, as C# requires before the
                        // method returns.
                        omoObject = null;
                        bCanForceDrop = true;

                        OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
                        // Tries the object type first and the collection type only when that
                        // returns null.
                        omoObject = connCtx.GetObjectType(objectName, schemaName);
                        if (omoObject == null)
                        {/*{{*/
	                        omoObject = connCtx.GetCollectionType(objectName, schemaName);
                        }/*}}*/

                        return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename,
                                                         TypeOfDatabaseObject.ObjectType, false);
                }/*}}*/

                /// <summary>
                /// Performs the ordinary drop and then hands over to the base OnDropData. With
                /// justDoTheCleanUp true, the database drop is skipped and only the base step runs.
                /// A null omoObject returns at once and skips the base step too.
                /// </summary>
                protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp) 
                {/*{{*/
						if (omoObject == null)
						{/*{{*/
							return;
						}/*}}*/
                        OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
                        // Cast to SourceTypeBase so Initialize can be called whichever kind the
                        // object is.
                        SourceTypeBase omoSourceType = omoObject as SourceTypeBase;

                        ObjectType omoType = null;
                        CollectionType omoColl = null;
                        // Any object that is not an ObjectType takes the collection branch.
                        bool isTrueObjectType = true;  // false means collection type

                        omoType = omoObject as ObjectType;
                        if (omoType == null)
                        {/*{{*/
                                omoColl = omoObject as CollectionType;
                                isTrueObjectType = false;
                        }/*}}*/

                        // The object is initialized before its drop SQL is generated, and the SQL
                        // is shown in the output pane before the drop executes.
                        if (justDoTheCleanUp == false)
                        {/*{{*/
                                omoSourceType.Initialize();

                                if (isTrueObjectType == true)
                                {/*{{*/
                                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoType.GetDropSQL(OracleUILConn.AppendSchemaName));
                                        omoType.Drop(OracleUILConn.AppendSchemaName);
                                }/*}}*/
                                else
                                {/*{{*/
                                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoColl.GetDropSQL(OracleUILConn.AppendSchemaName));
                                        omoColl.Drop(OracleUILConn.AppendSchemaName);
                                }/*}}*/
                        }/*}}*/

                        String tmpObjSchemaName = null;
                        String tmpObjName = null;
                        if (isTrueObjectType == true)
                        {/*{{*/
                                tmpObjSchemaName = omoObject.OwnerSchemaName;
                                tmpObjName = omoObject.Name;

                                omoType = null;
                        }/*}}*/
                        else
                        {/*{{*/
                                omoColl = null;
                        }/*}}*/

                        omoSourceType = null;
  
                        // The base receives the original omoObject and the same justDoTheCleanUp
                        // flag, after the drop above has run.
                        base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
                }/*}}*/

                /// <summary>
                /// Force-drop counterpart of OnDropData. It always initializes and force-drops the
                /// object, with no null guard and no cleanup-only mode. It then finishes through
                /// base.OnDropData with justDoTheCleanUp false.
                /// </summary>
                protected override void OnForceDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId)
                {/*{{*/
                        OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
                        SourceTypeBase omoSourceType = omoObject as SourceTypeBase;

                        ObjectType omoType = null;
                        CollectionType omoColl = null;
                        bool isTrueObjectType = true;  // false means collection type

                        omoType = omoObject as ObjectType;
                        if (omoType == null)
                        {/*{{*/
                                omoColl = omoObject as CollectionType;
                                isTrueObjectType = false;
                        }/*}}*/

                        omoSourceType.Initialize();

                        if (isTrueObjectType == true)
                        {/*{{*/
                                // GetDropForceSQL is shown in the output pane before DropForce
                                // runs, in the same order as the ordinary drop.
                                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoType.GetDropForceSQL(OracleUILConn.AppendSchemaName));
                                omoType.DropForce(OracleUILConn.AppendSchemaName);
                        }/*}}*/
                        else
                        {/*{{*/
                                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoColl.GetDropForceSQL(OracleUILConn.AppendSchemaName));
                                omoColl.DropForce(OracleUILConn.AppendSchemaName);
                        }/*}}*/

                        String tmpObjSchemaName = null;
                        String tmpObjName = null;
                        if (isTrueObjectType == true)
                        {/*{{*/
                                tmpObjSchemaName = omoObject.OwnerSchemaName;
                                tmpObjName = omoObject.Name;

                                omoType = null;
                        }/*}}*/
                        else
                        {/*{{*/
                                omoColl = null;
                        }/*}}*/

                        omoSourceType = null;

                        // Calls the base OnDropData directly rather than this class's override, so
                        // the drop above is not repeated. The false flag matches what the
                        // non-cleanup path passes.
                        base.OnDropData(omoObject, connCtx, itemId, false);
                }/*}}*/
         }/*}}*/
/*}}*/
}
