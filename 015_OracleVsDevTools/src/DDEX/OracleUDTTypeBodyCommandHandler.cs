/*
 * Serves the context-menu commands for an object type body node: editing, compiling normally or
 * for debugging, generating a create script, generating a custom class and dropping. Each handler
 * reads the node's Name and Owner and gets the connection context for that schema. It then loads
 * the ObjectTypeBody and sends a missing body to HandleObjectNotFound before doing its work. Both
 * compile commands go through CompileNode. Dropping is split in two: OnPreDropData fetches the
 * body and returns what OnObjectDeletedPromptUser decides, and OnDropData runs the drop and the
 * base cleanup. GetCommandStatus hides and disables supported commands when the node's grandparent
 * is a user-defined type.
 */
using System;
using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Summary description for OracleUDTTypeBodyCommandHandler.
    /// </summary>
    internal class OracleUDTTypeBodyCommandHandler : OracleBaseCommandHandler
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OracleUDTTypeBodyCommandHandler()
        {
        }

        #region Override Functions

        /// <summary>
        /// Registers seven commands, each on, enabled and not hidden. Six use
        /// OracleRESSat.guidCmdSet; the last, bound to OnDrop, uses OracleEXTVs.guidVSStd97. For
        /// every entry, the uint id given to OracleVSGCmd and the int id in the OleCommand key are
        /// the same.
        /// </summary>
        protected override void InitializeCommands()
        {
            OracleVSGCmd gmdObj;

            // gmdObj is reassigned for each command, but every instance is stored in m_vCommands
            // before the next assignment, so each entry keeps its own object.
            gmdObj = new OracleVSGCmd(OracleRESSat.guidCmdSet, 79u);
            gmdObj.On = true;
            gmdObj.Hidden = false;
            gmdObj.Enabled = true;
            gmdObj.Execed += new OracleVSGCmdExecHandler(OnEditObjectBody);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 79), gmdObj);

            gmdObj = new OracleVSGCmd(OracleRESSat.guidCmdSet, 35u);
            gmdObj.On = true;
            gmdObj.Hidden = false;
            gmdObj.Enabled = true;
            gmdObj.Execed += new OracleVSGCmdExecHandler(OnCompile);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 35), gmdObj);

            gmdObj = new OracleVSGCmd(OracleRESSat.guidCmdSet, 61u);
            gmdObj.On = true;
            gmdObj.Hidden = false;
            gmdObj.Enabled = true;
            gmdObj.Execed += new OracleVSGCmdExecHandler(OnCompileDebug);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 61), gmdObj);

            gmdObj = new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u);
            gmdObj.On = true;
            gmdObj.Hidden = false;
            gmdObj.Enabled = true;
            gmdObj.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 62), gmdObj);

            gmdObj = new OracleVSGCmd(OracleRESSat.guidCmdSet, 87u);
            gmdObj.On = true;
            gmdObj.Hidden = false;
            gmdObj.Enabled = true;
            gmdObj.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 87), gmdObj);

            gmdObj = new OracleVSGCmd(OracleRESSat.guidCmdSet, 78u);
            gmdObj.On = true;
            gmdObj.Hidden = false;
            gmdObj.Enabled = true;
            gmdObj.Execed += new OracleVSGCmdExecHandler(OnGenerateCustomClass);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 78), gmdObj);

            gmdObj = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17u);
            gmdObj.On = true;
            gmdObj.Hidden = false;
            gmdObj.Enabled = true;
            gmdObj.Execed += new OracleVSGCmdExecHandler(OnDrop);
            m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17), gmdObj);
        }

        #endregion Override Functions

        #region Command Execution Methods

        /// <summary>
        /// Opens the body in the PL/SQL editor, looking it up by the node's Name property rather
        /// than TypeName as the attribute handler does. When a window opens, both a save and a
        /// compile handler are attached to it, each given the node and parent paths.
        /// </summary>
        private void OnEditObjectBody(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUDTTypeBodyCommandHandler.OnEditObjectBody", "Begin launching PL/SQL editor for object type body", 0, null);
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor viewHier = base.DataViewHierarchyAccessor;
            OracleConnectionSupport oraConnSupport = viewHier.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemID = cmdArgs.m_vItemID;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(oraConnSupport.UILConnection.Name);

                string objName = viewHier.GetObjectProperty(itemID, "Name") as String;
                string schemaName = viewHier.GetObjectProperty(itemID, "Owner") as String;
                OracleUILConnCtx nextUILConnCtx = oraConnSupport.GetOracleUILConnectionCtx(schemaName);
                ObjectTypeBody udt = nextUILConnCtx.GetObjectTypeBody(objName, schemaName);

                // Null or NotInDatabase ends the command through HandleObjectNotFound; the finally
                // block still writes the exit log.
                if ((udt == null) || (udt.State == Oracle.Management.Omo.ObjectState.NotInDatabase))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUDTTypeBodyCommandHandler.OnEditObjectBody", String.Format("Error - Cannot launch PL/SQL editor with object type body for object type: {0}.{1}. Object type does not exist in the database", schemaName, objName), 0, null);
                    HandleObjectNotFound(itemID);
                    return;
                }

                //initialize the user defined type, this is done to allow exception to be thrown when the user created type does not exist in the database.
                if (!udt.IsInitialized)
                    udt.Initialize();

                // These two paths are shared by the refresh, save and compile handlers created
                // below.
                string hierNodePath = OracleEventCommandHandler.GetNodePath(viewHier, (int)viewHier.GetProperty(itemID, (int)Microsoft.VisualStudio.Shell.Interop.__VSHPROPID.VSHPROPID_Parent));
                string nodePath = OracleEventCommandHandler.GetNodePath(viewHier, itemID);
                OracleRefreshObjectEventCommandHandler refreshObjEventCmdHandler = new OracleRefreshObjectEventCommandHandler(viewHier, hierNodePath, nodePath);

                OracleUILMethodDoc methodDoc = OracleUILMethodDoc.LaunchDocWindow(udt, nextUILConnCtx, null, false, false, refreshObjEventCmdHandler);
                if (methodDoc != null)
                {
                    OracleSaveObjectEventCommandHandler savEvntHndler = new OracleSaveObjectEventCommandHandler(viewHier, hierNodePath, nodePath);
                    // Save and compile handlers are attached only when LaunchDocWindow returns a
                    // window, and both receive the same numeric argument.
                    savEvntHndler.AttachEventHandler(methodDoc, 57);

                    OracleCompileObjectEventCommandHandler compEvntHndler = new OracleCompileObjectEventCommandHandler(viewHier, hierNodePath, nodePath);
                    compEvntHndler.AttachEventHandler(methodDoc, 57);
                }
            }
            catch (OmoException omoe)
            {
                OracleSVCDbg.WriteLine(omoe);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTTypeBodyCommandHandler.OnEditObjectBody", "Object type no longer exists in the database", 0, omoe);
                if ((OracleOmoErrors.OBJECT_DELETED == omoe.ErrorCode) || OracleDatabaseErrors.IsObjectNotExistsError(omoe.ErrorCode))
                    HandleObjectNotFound(itemID);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTTypeBodyCommandHandler.OnEditObjectBody", "Exception when launching PL/SQL editor for object type body", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUDTTypeBodyCommandHandler.OnEditObjectBody", "End launching PL/SQL editor for object type body", 0, null);
            }
        }

        /// <summary>
        /// Shared body of OnCompile and OnCompileDebug, which differ only in compileType. It looks
        /// up and initializes the body as the other handlers do, then compiles through
        /// OracleUILMethodDoc.CompileNode. The tree node is refreshed only when that call returns
        /// true. It writes no entry or exit log of its own, leaving that to the two callers.
        /// </summary>
        private void CompileNode(object sender, OracleVSGCmdExecArgs args, OracleVSPLSCompileType compileType)
        {
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor viewHier = base.DataViewHierarchyAccessor;
            OracleConnectionSupport oraConnSupport = viewHier.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemID = cmdArgs.m_vItemID;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(oraConnSupport.UILConnection.Name);
                string objName = viewHier.GetObjectProperty(itemID, "Name") as String;
                string schemaName = viewHier.GetObjectProperty(itemID, "Owner") as String;
                OracleUILConnCtx nextUILConnCtx = oraConnSupport.GetOracleUILConnectionCtx(schemaName);
                ObjectTypeBody udt = nextUILConnCtx.GetObjectTypeBody(objName, schemaName);

                if ((udt == null) || (udt.State == Oracle.Management.Omo.ObjectState.NotInDatabase))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUDTTypeBodyCommandHandler.CompileNode", String.Format("Error when Compiling object type body for object type: {0}.{1}. Object type does not exist in the database", schemaName, objName), 0, null);
                    HandleObjectNotFound(itemID);
                    return;
                }

                //initialize the user defined type, this is done to allow exception to be thrown when the user created type does not exist in the database.
                if (!udt.IsInitialized)
                    udt.Initialize();

                // itemID is passed by ref, so the hierarchy refresh may change the value held
                // here.
                if (OracleUILMethodDoc.CompileNode(nextUILConnCtx, udt, compileType, null))
                    OracleBaseCommandHandler.HierarchyCompileNodeRefresh(viewHier, ref itemID, false);
            }
            catch (OmoException omoe)
            {
                OracleSVCDbg.WriteLine(omoe);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTTypeBodyCommandHandler.CompileNode", "Object type no longer exists in the database", 0, omoe);
                // Deleted or not-existing objects go to HandleObjectNotFound; any other Omo error
                // stops here and is not rethrown.
                if ((OracleOmoErrors.OBJECT_DELETED == omoe.ErrorCode) || OracleDatabaseErrors.IsObjectNotExistsError(omoe.ErrorCode))
                    HandleObjectNotFound(itemID);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTTypeBodyCommandHandler.CompileNode", "Exception when Compiling object type body", 0, ex);
                // Unlike the Omo branch, any other exception is rethrown to the caller. OnCompile
                // or OnCompileDebug then skips its exit log line, since neither has a finally
                // block.
                throw ex;
            }
        }

        /// <summary>
        /// Normal compile: wraps CompileNode with entry and exit log lines. The exit line is
        /// written only when CompileNode returns without throwing.
        /// </summary>
        internal override void OnCompile(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUDTTypeBodyCommandHandler.OnCompile", "Begin compile object type body", 0, null);
            CompileNode(sender, args, OracleVSPLSCompileType.Compile);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUDTTypeBodyCommandHandler.OnCompile", "End compile object type body", 0, null);
        }

        /// <summary>
        /// Same as OnCompile except that it passes OracleVSPLSCompileType.CompileDebug and uses its
        /// own log text.
        /// </summary>
        internal override void OnCompileDebug(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUDTTypeBodyCommandHandler.OnCompileDebug", "Begin compile debug object type body", 0, null);
            CompileNode(sender, args, OracleVSPLSCompileType.CompileDebug);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUDTTypeBodyCommandHandler.OnCompileDebug", "End compile debug object type body", 0, null);
        }

        /// <summary>
        /// Shows the generate-SQL dialog for this one body. Before the dialog is built, the body is
        /// initialized, then refreshed, then its tree node is refreshed. Any failure is logged and
        /// not rethrown.
        /// </summary>
        internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
        {
            string sourceMethod = "OracleUDTTypeBodyCommandHandler.OnGenerateCreateScript";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sourceMethod, "Begin Generating Create Script for object type body", 0, null);
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor viewHier = base.DataViewHierarchyAccessor;
            OracleConnectionSupport oraConnSupport = viewHier.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemID = cmdArgs.m_vItemID;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(oraConnSupport.UILConnection.Name);
                string objName = viewHier.GetObjectProperty(itemID, "Name") as String;
                string schemaName = viewHier.GetObjectProperty(itemID, "Owner") as String;
                OracleUILConnCtx nextUILConnCtx = oraConnSupport.GetOracleUILConnectionCtx(schemaName);
                ObjectTypeBody udt = nextUILConnCtx.GetObjectTypeBody(objName, schemaName);

                if ((udt == null) || (udt.State == Oracle.Management.Omo.ObjectState.NotInDatabase))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sourceMethod, String.Format("Error when Generating create script for object type body: {0}.{1}. Object type does not exist in the database", schemaName, objName), 0, null);
                    HandleObjectNotFound(itemID);
                    return;
                }

                //initialize the user defined type, this is done to allow exception to be thrown when the user created type does not exist in the database.
                if (!udt.IsInitialized)
                    udt.Initialize();

                //refresh the user defined type or else it will refuse to generate its source due to the recompile flag.
                udt.Refresh();
                // The tree node is refreshed right after the object itself and before the dialog
                // is shown.
                HierarchyRefreshNode(viewHier, itemID, false);

                // The dialog takes an array of objects; here it holds only this body.
                OracleUILGenerateSqlDialog generateSqlDlg = new OracleUILGenerateSqlDialog(nextUILConnCtx.UILConn, new OmoObject[] { udt });
                generateSqlDlg.Run();
            }
            catch (OmoException omoe)
            {
                OracleSVCDbg.WriteLine(omoe);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sourceMethod, "Object type body no longer exists in the database", 0, omoe);
                if ((OracleOmoErrors.OBJECT_DELETED == omoe.ErrorCode) || OracleDatabaseErrors.IsObjectNotExistsError(omoe.ErrorCode))
                    HandleObjectNotFound(itemID);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sourceMethod, "Exception when Generating Create Script for object type body", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sourceMethod, "End Generating Create Script for object type body", 0, null);
            }
        }

        /// <summary>
        /// Runs the custom class wizard for the type that shares this body's name. The body is
        /// checked and initialized first, so a missing body goes to HandleObjectNotFound before any
        /// type lookup. The wizard itself is built from the ObjectType, not from the body.
        /// </summary>
        private void OnGenerateCustomClass(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUDTTypeBodyCommandHandler.OnGenerateCustomClass", "Begin Launching Oracle Custom Class Wizard for object type body", 0, null);
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor viewHier = base.DataViewHierarchyAccessor;
            OracleConnectionSupport oraConnSupport = viewHier.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemID = cmdArgs.m_vItemID;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(oraConnSupport.UILConnection.Name);
                string objName = viewHier.GetObjectProperty(itemID, "Name") as String;
                string schemaName = viewHier.GetObjectProperty(itemID, "Owner") as String;
                OracleUILConnCtx nextUILConnCtx = oraConnSupport.GetOracleUILConnectionCtx(schemaName);
                ObjectTypeBody udtbody = nextUILConnCtx.GetObjectTypeBody(objName, schemaName);

                if ((udtbody == null) || (udtbody.State == Oracle.Management.Omo.ObjectState.NotInDatabase))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUDTTypeBodyCommandHandler.OnGenerateCustomClass", String.Format("Error when launching Oracle Custom Class Wizard for object type body: {0}.{1}. Object type does not exist in the database", schemaName, objName), 0, null);
                    HandleObjectNotFound(itemID);
                    return;
                }

                //initialize the user defined type body, this is done to allow exception to be thrown when the user created type does not exist in the database.
                if (!udtbody.IsInitialized)
                    udtbody.Initialize();

                // The type is fetched by the body's own name and schema; if that returns null, the
                // command ends with no wizard and no message.
                ObjectType udt = nextUILConnCtx.GetObjectType(objName, schemaName);
                if (udt != null)
                {
                    OracleUILClassGenWizard oraUILCusClsGenWiz = new OracleUILClassGenWizard(udt, nextUILConnCtx);
                    oraUILCusClsGenWiz.Run();
                }
            }
            catch (OmoException omoe)
            {
                OracleSVCDbg.WriteLine(omoe);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTTypeBodyCommandHandler.OnGenerateCustomClass", "Object type body no longer exists in the database", 0, omoe);
                if ((OracleOmoErrors.OBJECT_DELETED == omoe.ErrorCode) || OracleDatabaseErrors.IsObjectNotExistsError(omoe.ErrorCode))
                    HandleObjectNotFound(itemID);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTTypeBodyCommandHandler.OnGenerateCustomClass", "Exception when launching Oracle Custom Class Wizard for object type body", 0, null);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUDTTypeBodyCommandHandler.OnGenerateCustomClass", "End Launching Oracle Custom Class Wizard for object type body", 0, null);
            }

        }

        #endregion Command Execution Methods

        #region Overriden Command Setup Methods

        /// <summary>
        /// Fetches the body to drop and returns the result of OnObjectDeletedPromptUser, passing
        /// ObjectType as the database object kind. bCanForceDrop is always false here. omoObject is
        /// set before that call, so the caller receives the fetched body, which may be null.
        /// </summary>
        protected override bool OnPreDropData(string objectName, string schemaName, string nodeName, int itemId, string objTypename, OracleUILConnCtx connCtx, out OmoObject omoObject, out bool bCanForceDrop)
        {
            // Out parameters must be assigned on every path; these defaults hold until the lookup
            // replaces omoObject.
            omoObject = null;
            bCanForceDrop = false;

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            omoObject = connCtx.GetObjectTypeBody(objectName, schemaName);

            return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, Oracle.Management.Omo.TypeOfDatabaseObject.ObjectType, false);
        }

        /// <summary>
        /// Drops the body unless justDoTheCleanUp is set, and in either case lets the base class
        /// clean up for the node. A null object returns at once and skips the base cleanup too. The
        /// as-cast expects the ObjectTypeBody that OnPreDropData fetched.
        /// </summary>
        protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
        {
            if (omoObject == null) return;

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            ObjectTypeBody udtBody = omoObject as ObjectTypeBody;

            if (!justDoTheCleanUp)
            {
                // The drop statement goes to the output pane before Drop runs, so it appears even
                // if the drop fails. Both calls use the OracleUILConn.AppendSchemaName setting.
                udtBody.Initialize();
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(udtBody.GetDropSQL(OracleUILConn.AppendSchemaName));
                udtBody.Drop(OracleUILConn.AppendSchemaName); //drop the user defined type body.
            }

            udtBody = null;

            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
        }

        /// <summary>
        /// Same check as the attribute handler. For a supported command, the grandparent's kind is
        /// read from the first of five properties that yields a string, and USERDEFINEDTYPE hides
        /// and disables the command. Only itemIds[0] is examined.
        /// </summary>
        public override OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status)
        {
            status = base.GetCommandStatus(itemIds, command, textType, status);

            if (status.Supported)
            {
                bool isUserDefinedType = false;
                string typeKind = string.Empty;
                int itemID = 0;
                int parentItemID = 0;
                int grandParentItemID = 0;

                itemID = itemIds[0];
                parentItemID = (int)base.DataViewHierarchyAccessor.GetProperty(itemID, (int)Microsoft.VisualStudio.Shell.Interop.__VSHPROPID.VSHPROPID_Parent);
                grandParentItemID = (int)base.DataViewHierarchyAccessor.GetProperty(parentItemID, (int)Microsoft.VisualStudio.Shell.Interop.__VSHPROPID.VSHPROPID_Parent);
                // A grandparent id of zero or less keeps the base status as returned.
                if (grandParentItemID > 0)
                {
                    // Example: TypeKind and SuperTypeKind null, then DataTypeKind
                    // "USERDEFINEDTYPE", gives a match. An empty string from any of these
                    // properties stops the chain without a match.
                    typeKind = base.DataViewHierarchyAccessor.GetObjectProperty(grandParentItemID, "TypeKind") as string;
                    if(typeKind == null)
                        typeKind = base.DataViewHierarchyAccessor.GetObjectProperty(grandParentItemID, "SuperTypeKind") as string;
                    if(typeKind == null)
                        typeKind = base.DataViewHierarchyAccessor.GetObjectProperty(grandParentItemID, "DataTypeKind") as string;
                    if(typeKind == null)
                        typeKind = base.DataViewHierarchyAccessor.GetObjectProperty(grandParentItemID, "TableTypeKind") as string;
                    if(typeKind == null)
                        typeKind = base.DataViewHierarchyAccessor.GetObjectProperty(grandParentItemID, "ViewTypeKind") as string;

                    if (typeKind != null)
                    {
                        // The comparison is case-sensitive, so only the exact upper-case text
                        // hides the command.
                        if (String.Compare(typeKind, "USERDEFINEDTYPE", StringComparison.InvariantCulture) == 0)
                            isUserDefinedType = true;
                    }
                }

                if (isUserDefinedType)
                {
                    status.Visible = false;
                    status.Enabled = false;
                }
            }
            return status;
        }

        #endregion Overriden Command Setup Methods
    }
}
