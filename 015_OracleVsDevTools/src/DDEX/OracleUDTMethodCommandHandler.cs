namespace Oracle.VsDevTools.DDEX {
    using System;
    using Microsoft.VisualStudio.Data;
    using Microsoft.VisualStudio.Shell.Interop;
    using Oracle.Management.Omo;

    /// <summary>
    /// Context-menu handler for methods of user-defined object types: command 81 opens the type in
    /// the PL/SQL editor, command 79 opens its body. Both drop explorer nodes whose objects no
    /// longer exist.
    /// </summary>
    internal class OracleUDTMethodCommandHandler : OracleBaseCommandHandler {
        //**********************************************
        // Constructor.
        //**********************************************
        public OracleUDTMethodCommandHandler() : base() {
        }

        //**********************************************
        // InitializeCommands
        //**********************************************
        protected override void InitializeCommands() {
            // Command 81 opens the type itself; the id must match the OleCommand key added below
            // or the handler is never found.
            OracleVSGCmd vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 81u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(this.OnEditObject);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 81), vCmd);

            // Command 79 opens the type body; GetCommandStatus hides it when no body exists.
            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 79u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(this.OnEditObjectBody);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 79), vCmd);
        }

        //**********************************************
        // OnEditObject
        //**********************************************
        private void OnEditObject(object sender, OracleVSGCmdExecArgs args) {

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                "OracleUDTMethodCommandHandler.OnEditObject", "Begin launching PL/SQL editor for object type", 0, null);

            // A failed cast leaves vArgs null, and the dereference below is outside the try, so it
            // is not caught or logged here.
            OracleCommandArguments vArgs = args.Args[0] as OracleCommandArguments;

            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor vDVA = this.DataViewHierarchyAccessor;
            OracleConnectionSupport vSupport = vDVA.Connection.ConnectionSupport as OracleConnectionSupport;
            int vIID = vArgs.m_vItemID;
            try {

                OracleProviderUtilities.DisplayStatementTracing(vSupport.UILConnection.Name);

                string vSchemaName = vDVA.GetObjectProperty(vIID, "Owner") as string;
                string vObjectTypeName = vDVA.GetObjectProperty(vIID, "TypeName") as string;
                OracleUILConnCtx vUcc = vSupport.GetOracleUILConnectionCtx(vSchemaName);

                //Look up the object type
                ObjectType vObjectType = vUcc.GetObjectType(vObjectTypeName, vSchemaName);

                //Check for the object type's existance and status. remove item from the server explorer if obj NOT FOUND
                if ((vObjectType == null) || (vObjectType.State == ObjectState.NotInDatabase)) {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                        "OracleUDTMethodCommandHandler.OnEditObject",
                        string.Format("Error - Cannot launch PL/SQL editor for object type: {0}.{1}. Object type does not exist in the database", vSchemaName, vObjectTypeName), 0, null);
                    // A missing type removes this method node from the explorer and ends without
                    // opening an editor.
                    HandleObjectNotFound(vIID);
                    return;
                }

                //initialize object type by filling in all the properties
                if (!vObjectType.IsInitialized) {
                    vObjectType.Initialize();
                }
                //Get the object node's "parent" node so the ObjectChanged event handler can locate it if the object is deleted.
                int vParentItemId = (int)vDVA.GetProperty(vIID, (int)__VSHPROPID.VSHPROPID_Parent);
                string vParentNodePath = OracleEventCommandHandler.GetNodePath(vDVA, vParentItemId);

                // Save the object node path in case some gets changed out from under us 
                string vThisNodePath = vParentNodePath;

                // Now get the node path of the object node's parent (the container node).  We will use this to make
                // sure we update the correct container.
                vParentItemId = (int)vDVA.GetProperty(vParentItemId, (int)__VSHPROPID.VSHPROPID_Parent);
                vParentNodePath = OracleEventCommandHandler.GetNodePath(vDVA, vParentItemId);

                //Create ObjectChange listener and register with UILConnection.
                OracleRefreshObjectEventCommandHandler vRefreshHandler = new OracleRefreshObjectEventCommandHandler(vDVA, vParentNodePath, vThisNodePath);
                //launch PL/SQL Editor for type
                OracleUILMethodDoc vEditor = OracleUILMethodDoc.LaunchDocWindow(vObjectType, vUcc, null, false, false, vRefreshHandler);

                // A null editor means no new window was created, so no save sink is attached.
                if (null != vEditor) {
                    //the editor could be null if it was loaded from another session.
                    OracleSaveObjectEventCommandHandler vSaveSink = new OracleSaveObjectEventCommandHandler(vDVA, vParentNodePath, vThisNodePath);
                    // 56 selects the save event for the type editor; the body editor uses 57.
                    vSaveSink.AttachEventHandler(vEditor, 56);
                }
            }
            catch (OmoException vEx) {
                OracleSVCDbg.WriteLine(vEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTMethodCommandHandler.OnEditObject", "Object type no longer exists in the database", 0, vEx);
                //remove item from the server explorer if obj NOT FOUND
                if ((OracleOmoErrors.OBJECT_DELETED == vEx.ErrorCode) ||
                    (OracleDatabaseErrors.IsObjectNotExistsError(vEx.ErrorCode))) {
                    HandleObjectNotFound(vIID);
                }
            }
            catch (Exception vEx) {
                OracleSVCDbg.WriteLine(vEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTMethodCommandHandler.OnEditObject", "Exception when launching PL/SQL editor for object type", 0, vEx);
            }
            finally {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    "OracleUDTMethodCommandHandler.OnEditObject", "End launching PL/SQL editor for object type", 0, null);
            }
        }

        private void OnEditObjectBody(object sender, OracleVSGCmdExecArgs args) {

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                "OracleUDTMethodCommandHandler.OnEditObjectBody", "Begin launching PL/SQL editor for object type body", 0, null);

            OracleCommandArguments vArgs = args.Args[0] as OracleCommandArguments;

            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor vDVA = this.DataViewHierarchyAccessor;
            OracleConnectionSupport vSupport = vDVA.Connection.ConnectionSupport as OracleConnectionSupport;
            int vIID = vArgs.m_vItemID;
            try {

                OracleProviderUtilities.DisplayStatementTracing(vSupport.UILConnection.Name);

                string vSchemaName = vDVA.GetObjectProperty(vIID, "Owner") as string;
                string vObjectTypeName = vDVA.GetObjectProperty(vIID, "TypeName") as string;

                // Find the object node's parent's node path (the UserDefinedTypes container node).  This will
                // be used for the TypeBody node also, since the body node is a sibling of this specific
                // object node.
                int vParentItemId = (int)vDVA.GetProperty(vIID, (int)__VSHPROPID.VSHPROPID_Parent);
                vParentItemId = (int)vDVA.GetProperty(vParentItemId, (int)__VSHPROPID.VSHPROPID_Parent);
                string vParentNodePath = OracleEventCommandHandler.GetNodePath(vDVA, vParentItemId);

                OracleUILConnCtx vUcc = vSupport.GetOracleUILConnectionCtx(vSchemaName);

                //Look up the object type
                ObjectType vObjectType = vUcc.GetObjectType(vObjectTypeName, vSchemaName);

                //Check for the object type's existance and status. remove item from the server explorer if obj NOT FOUND
                if ((vObjectType == null) || (vObjectType.State == ObjectState.NotInDatabase)) {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                        "OracleUDTMethodCommandHandler.OnEditObjectBody",
                        string.Format("Error - Cannot launch PL/SQL editor with object type body for object type: {0}.{1}. Object type does not exist in the database", vSchemaName, vObjectTypeName), 0, null);
                    HandleObjectNotFound(vIID);
                    return;
                }
                //Look up the object type body for the given type
                System.Text.StringBuilder vBuffTypeBodyNodePath = new System.Text.StringBuilder(256);
                vBuffTypeBodyNodePath.Append(vParentNodePath);
                vBuffTypeBodyNodePath.Append('/');
                // The body node path is built as parent path + '/' + the UDTTypeBody id from
                // schema and type name, to find its explorer node when the body is missing.
                vBuffTypeBodyNodePath.Append(OracleEventCommandHandler.OwnerNameBuildObjectId("UDTTypeBody", new object[] {vSchemaName, vObjectTypeName}));
                string vTypeBodyNodePath = vBuffTypeBodyNodePath.ToString();
                ObjectTypeBody vObjectTypeBody = vUcc.GetObjectTypeBody(vObjectTypeName, vSchemaName);

                //Check for the body existance and status. remove item from the server explorer if obj NOT FOUND
                if (vObjectTypeBody == null) {
                    // A missing body removes only its own explorer node, and only if one is shown
                    // (-1 means none); the method node stays.
                    int vBodyIID = vDVA.GetItemIdFromNodePath(vTypeBodyNodePath);
                    if (vBodyIID != -1) {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                            "OracleUDTMethodCommandHandler.OnEditObjectBody",
                            string.Format("Error - Cannot launch PL/SQL editor with object type body for object type: {0}.{1}. Object type does not exist in the database", vSchemaName, vObjectTypeName), 0, null);

                        HandleObjectNotFound(vBodyIID);
                    }
                    return;
                }
                //initialize object type body by filling in all the properties
                if (!vObjectTypeBody.IsInitialized) {
                    vObjectTypeBody.Initialize();
                }
                //Create ObjectChange listener and register with UILConnection.
                OracleRefreshObjectEventCommandHandler vRefreshHandler = new OracleRefreshObjectEventCommandHandler(vDVA, vParentNodePath, vTypeBodyNodePath);
                //launch PL/SQL Editor for type
                OracleUILMethodDoc vEditor = OracleUILMethodDoc.LaunchDocWindow(vObjectTypeBody, vUcc, null, false, false, vRefreshHandler);

                if (null != vEditor) {
                    //the editor could be null if it was loaded from another session.
                    OracleSaveObjectEventCommandHandler vSaveSink = new OracleSaveObjectEventCommandHandler(vDVA, vParentNodePath, vTypeBodyNodePath);
                    vSaveSink.AttachEventHandler(vEditor, 57);
                }
            }
            catch (OmoException vEx) {
                OracleSVCDbg.WriteLine(vEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTMethodCommandHandler.OnEditObjectBody", "Object type no longer exists in the database", 0, vEx);
                //remove item from the server explorer if obj NOT FOUND
                if ((OracleOmoErrors.OBJECT_DELETED == vEx.ErrorCode) ||
                    (OracleDatabaseErrors.IsObjectNotExistsError(vEx.ErrorCode))) {
                    // This removes the method node, not the body node, even when the body is what
                    // failed.
                    HandleObjectNotFound(vIID);
                }
            }
            catch (Exception vEx) {
                OracleSVCDbg.WriteLine(vEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTMethodCommandHandler.OnEditObjectBody", "Exception when launching PL/SQL editor for object type body", 0, vEx);
            }
            finally {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    "OracleUDTMethodCommandHandler.OnEditObjectBody", "End launching PL/SQL editor for object type body", 0, null);
            }
        }

        //**********************************************
        // GetCommandStatus
        //**********************************************
        public override OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status) {
            // Only commands the base handler supports get the body and hide checks below.
            status = base.GetCommandStatus(itemIds, command, textType, status);
            if (status.Supported) {
                string vType = string.Empty;
                bool vSqlobj = false;
                string vTypeKind = string.Empty;
                int vItemId = 0;
                int vParent = 0;
                int vParentParent = 0;

                // Find the object node's parent's node path (the UserDefinedTypes container node).  This will
                // be used for the TypeBody node also, since the body node is a sibling of this specific
                // object node. Check if Flag is UserDefinedType, if yes then Hide the context menu.
                vItemId = itemIds[0];
                vParent = (int)DataViewHierarchyAccessor.GetProperty(vItemId, (int)__VSHPROPID.VSHPROPID_Parent);
                vParentParent = (int)DataViewHierarchyAccessor.GetProperty(vParent, (int)__VSHPROPID.VSHPROPID_Parent);
                // The grandparent is tested only when its id is positive.
                if (vParentParent > 0) {
                    // Several node kinds carry the kind under different property names; the first
                    // non-null one is used.
                    vTypeKind = DataViewHierarchyAccessor.GetObjectProperty(vParentParent, "TypeKind") as string;

                    if (vTypeKind == null) {
                        vTypeKind = DataViewHierarchyAccessor.GetObjectProperty(vParentParent, "SuperTypeKind") as string;
                    }
                    if (vTypeKind == null) {
                        vTypeKind = DataViewHierarchyAccessor.GetObjectProperty(vParentParent, "DataTypeKind") as string;
                    }
                    if (vTypeKind == null) {
                        vTypeKind = DataViewHierarchyAccessor.GetObjectProperty(vParentParent, "TableTypeKind") as string;
                    }
                    if (vTypeKind == null) {
                        vTypeKind = DataViewHierarchyAccessor.GetObjectProperty(vParentParent, "ViewTypeKind") as string;
                    }

                    if ((vTypeKind != null) && (string.Compare(vTypeKind, "USERDEFINEDTYPE", System.StringComparison.InvariantCulture) == 0)) {
                        vSqlobj = true;
                    }
                }

                // Methods under a USERDEFINEDTYPE node get neither command, so both are hidden and
                // disabled.
                if (vSqlobj) {
                    status.Visible = false;
                    status.Enabled = false;
                    return status;
                }

                // vType ends up as the last selected item's type; earlier items are overwritten.
                foreach (int vArrIterator in itemIds) {
                    vType = this.DataViewHierarchyAccessor.GetObjectProperty(vArrIterator, "Type") as string;
                }

                if (string.Compare(vType, "UDTMethod", System.StringComparison.InvariantCultureIgnoreCase) == 0 && command.CommandId == 79) {
                    bool vBodyEnable = true;
                    // Hide the "Object Type Body" item in the explorer if there is no body.
                    // To do that, we have to go to the schema and look.  
                    object[] vParts = null;
                    OracleConnectionSupport vConnSupport = this.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
                    foreach (int vArrIterator in itemIds) {

                        // Get the schema name and proc name
                        vParts = this.DataViewHierarchyAccessor.GetObjectIdentifier(vArrIterator);
                        OracleUILConnCtx vUcc = vConnSupport.GetOracleUILConnectionCtx(vParts[0] as string);
                        OracleProviderUtilities.DisplayStatementTracing(vConnSupport.UILConnection.Name);

                        //look up the object type
                        ObjectType vObjectType = vUcc.GetObjectType((string)vParts[1], (string)vParts[0]);
                        // A missing type or body for any item disables the command for the whole
                        // selection; the loop stops at the first miss.
                        if (vObjectType == null) {
                            vBodyEnable = false;
                            break;
                        }
                        //initialize object type by filling in all the properties
                        if (!vObjectType.IsInitialized) {
                            vObjectType.Initialize();
                        }
                        ObjectTypeBody vObjectTypeBody = vUcc.GetObjectTypeBody(vObjectType.Name, vObjectType.OwnerSchemaName);
                        if (vObjectTypeBody == null) {
                            vBodyEnable = false;
                        }

                        if (!vBodyEnable) {
                            break;
                        }
                    }

                    if (command.CommandId == 79) {
                        // Visible and Enabled follow whether every selected item has a body.
                        status.Visible = status.Enabled = vBodyEnable;
                    }

                }
            }
            return status;
        }

    }
}
