/*
 * Handles the Server Explorer commands for a package body node: edit, compile, compile for debug,
 * generate a create script (to a dialog or to a project) and delete. InitializeCommands binds each
 * command id to its handler in m_vCommands. The edit, compile and create-script handlers follow
 * the same path. They read the item id from the first command argument and read the node's Name
 * and Owner from the hierarchy. They get the connection context for that owner and fetch the
 * PackageBody, stopping with HandleObjectNotFound when it is null or not in the database. Deletion
 * is split between OnPreDropData, which looks up the object and prompts the user, and OnDropData,
 * which runs the DROP and then defers to the base class.
 */
using System;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.Data.ConnectionUI;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Command handler for package body nodes; m_vCommands and DataViewHierarchyAccessor used below
    /// are not declared here and come from OracleBaseCommandHandler.
    /// </summary>
    class OraclePackageBodyCommandHandler : OracleBaseCommandHandler
    {
        public OraclePackageBodyCommandHandler()
            : base()
        {
        }


        #region Commands

        /// <summary>
        /// Every command is registered as on, visible and enabled, keyed by an OleCommand built
        /// from the same guid and id as the OracleVSGCmd it maps to.
        /// </summary>
        protected override void InitializeCommands()
        {

            OracleVSGCmd oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidEdit);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(OnEditPackageBody);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidEdit), oCmd);

            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCompile);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(OnCompile);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCompile), oCmd);

            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCompileDebug);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(OnCompileDebug);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCompileDebug), oCmd);

            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCreateScript);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateScript), oCmd);

            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCreateScript2Project);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateScript2Project), oCmd);

            // Delete is taken from the standard VS97 command set rather than the provider's own
            // set, so the shell's Delete command on this node is routed to OnDrop.
            oCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, (uint)OracleEXTVs.cmdidDelete);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
            m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, (int)OracleEXTVs.cmdidDelete), oCmd);


        }

        /// <summary>
        /// Opens the package body in the PL/SQL editor window, then hooks save and compile events
        /// on that window so they can act on this node's place in the tree.
        /// </summary>
        private void OnEditPackageBody(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OraclePackageBodyCommandHandler.OnEditPackageBody", "Begin launching PL/SQL editor with package body");    
            // The hierarchy item id of the clicked node travels in the first command argument;
            // every later lookup is keyed on it.
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor accessor = DataViewHierarchyAccessor;
            OracleConnectionSupport oConSup = accessor.Connection.ConnectionSupport as OracleConnectionSupport;
            int id = cmdArgs.m_vItemID;

            try
            {
                // Tracing is switched on for the connection by name before any database work
                // starts.
                OracleProviderUtilities.DisplayStatementTracing(oConSup.UILConnection.Name);
                string strName = accessor.GetObjectProperty(id, "Name") as string;
                string strSchemaName = accessor.GetObjectProperty(id, "Owner") as string;
                // The context is chosen by the node's Owner, so objects in another schema are
                // reached through a context for that schema.
                OracleUILConnCtx uilConnCtx = oConSup.GetOracleUILConnectionCtx(strSchemaName);

                PackageBody oPackageBody = uilConnCtx.GetPackageBody(strName, strSchemaName);
                // A null result and an object whose state is NotInDatabase are treated the same
                // way: log an error, hand the item id to HandleObjectNotFound and return without
                // opening anything.
                if (null == oPackageBody || (oPackageBody.State == ObjectState.NotInDatabase))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OraclePackageBodyCommandHandler.OnEditPackageBody", 
                        string.Format("Error - Cannot edit package body for package: {0}.{1}. Package body object does not exist in the database", strSchemaName, strName));
                    HandleObjectNotFound(id);
                    return;
                }

                // Initialize runs only when the object is not yet initialized, so an already
                // loaded object is reused.
                if (!oPackageBody.IsInitialized)
                    oPackageBody.Initialize();

                // The handlers below are given the parent node path and this node's own path, not
                // the item id.
                string nodePath = OracleEventCommandHandler.GetNodePath(accessor, (int)accessor.GetProperty(id, (int)__VSHPROPID.VSHPROPID_Parent));
                string childNodePath = OracleEventCommandHandler.GetNodePath(accessor, id);

                OracleRefreshObjectEventCommandHandler refreshObjHandler = new OracleRefreshObjectEventCommandHandler(accessor, nodePath, childNodePath);
                // The refresh handler is passed into LaunchDocWindow itself, while the save and
                // compile handlers are attached only when a window object comes back non-null.
                OracleUILMethodDoc oUILMethodDoc = OracleUILMethodDoc.LaunchDocWindow(oPackageBody, uilConnCtx, null, false, false, refreshObjHandler);
                
                if (oUILMethodDoc != null)
                {
                    OracleSaveObjectEventCommandHandler saveObjHandler = new OracleSaveObjectEventCommandHandler(accessor, nodePath, childNodePath);
                    saveObjHandler.AttachEventHandler(oUILMethodDoc, 45);

                    OracleCompileObjectEventCommandHandler compileObjHandler = new OracleCompileObjectEventCommandHandler(accessor, nodePath, childNodePath);
                    compileObjHandler.AttachEventHandler(oUILMethodDoc,45);
                }
            }
            catch (OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePackageBodyCommandHandler.OnEditPackageBody", "Package body object no longer exists in the database", 0, omoEx);
                // Only OBJECT_DELETED leads to HandleObjectNotFound here; any other OmoException
                // is just logged, unlike CompileNode, which also checks IsObjectNotExistsError.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode)
                {
                    HandleObjectNotFound(id);
                }
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePackageBodyCommandHandler.OnEditPackageBody", "Exception when launching PL/SQL editor with package body", 0, exception);

            }
            finally
            {
                // The exit entry is written in finally, so it also appears after the early return
                // for a missing object and after a caught exception.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OraclePackageBodyCommandHandler.OnEditPackageBody", "End launching PL/SQL editor with package body");
            }
        }

        /// <summary>
        /// Normal compile; shares all its logic with OnCompileDebug through CompileNode, differing
        /// only in the compile type passed.
        /// </summary>
        internal override void OnCompile(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OraclePackageBodyCommandHandler.OnCompile", "Begin compile package body object");
            CompileNode(sender, args, OracleVSPLSCompileType.Compile);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OraclePackageBodyCommandHandler.OnCompile", "End compile package body object");       
        }

        internal override void OnCompileDebug(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OraclePackageBodyCommandHandler.OnCompileDebug", "Begin compile debug package body object");
            CompileNode(sender, args, OracleVSPLSCompileType.CompileDebug);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OraclePackageBodyCommandHandler.OnCompileDebug", "End compile debug package body object");       
        }


        /// <summary>
        /// Compiles the package body with the given compile type and, on success, refreshes the
        /// tree and reselects the package body node.
        /// </summary>
        private void CompileNode(object sender, OracleVSGCmdExecArgs args, OracleVSPLSCompileType compileType)
        {
            
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor accessor = DataViewHierarchyAccessor;
            OracleConnectionSupport oConSup = accessor.Connection.ConnectionSupport as OracleConnectionSupport;
            int id = cmdArgs.m_vItemID;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(oConSup.UILConnection.Name);
                string strName = accessor.GetObjectProperty(id, "Name") as string;
                string strSchemaName = accessor.GetObjectProperty(id, "Owner") as string;
                OracleUILConnCtx uilConnCtx = oConSup.GetOracleUILConnectionCtx(strSchemaName);

                PackageBody oPackageBody = uilConnCtx.GetPackageBody(strName, strSchemaName);
                if (null == oPackageBody || (oPackageBody.State == ObjectState.NotInDatabase))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OraclePackageBodyCommandHandler.CompileNode", 
                        string.Format("Error - Cannot compile package body for package: {0}.{1}. Package body object does not exist in the database", strSchemaName, strName));
                    HandleObjectNotFound(id);
                    return;
                }

                if (!oPackageBody.IsInitialized)
                    oPackageBody.Initialize();

                // The tree is touched only when CompileNode reports success; a failed compile
                // leaves the hierarchy as it was.
                if (OracleUILMethodDoc.CompileNode(uilConnCtx, oPackageBody, compileType, null))
                {
                    // The refresh works from the parent item, not from this node, and may rewrite
                    // itemid through the ref parameter.
                    int itemid = (int)accessor.GetProperty(id, (int)__VSHPROPID.VSHPROPID_Parent);
                    OracleBaseCommandHandler.HierarchyCompileNodeRefresh(accessor, ref itemid, false);
                    // A value of -1 after the refresh means no parent item is available, so
                    // nothing is located or selected.
                    if (itemid != -1)
                    {
                        // The package body item is found again by its type name under the parent,
                        // and id is overwritten with the result; a result of -1 skips the
                        // selection.
                        id = OracleEventCommandHandler.FindChildType(accessor, itemid, "PackageBody");
                        if (id != -1)
                        {
                            // Expanding with EXPF_SelectItem also selects the node again after the
                            // refresh.
                            OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(accessor.Hierarchy, (uint)id, EXPANDFLAGS.EXPF_SelectItem);
                        }
                    }
                }

            }
            catch (OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePackageBodyCommandHandler.CompileNode", "Package object no longer exists in the database", 0, omoEx);
                // Both the OMO deleted-object code and a database object-not-exists code count as
                // a missing object here.
                if ((OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode) ||
                (OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode)))
                {
                    HandleObjectNotFound(id);
                }
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePackageBodyCommandHandler.CompileNode", "Exception when Compiling package body object", 0, exception);

            }

        }


        /// <summary>
        /// Generates a create script for the package body by opening the generate-SQL dialog for
        /// that single object.
        /// </summary>
        internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
        {
            string strMethod = "OraclePackageBodyCommandHandler.OnGenerateCreateScript";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethod, "Begin Generating Create Script for package body object");    
            
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor accessor = DataViewHierarchyAccessor;
            OracleConnectionSupport oConSup = accessor.Connection.ConnectionSupport as OracleConnectionSupport;
            int id = cmdArgs.m_vItemID;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(oConSup.UILConnection.Name);
                string strName = accessor.GetObjectProperty(id, "Name") as string;
                string strSchemaName = accessor.GetObjectProperty(id, "Owner") as string;
                OracleUILConnCtx uilConnCtx = oConSup.GetOracleUILConnectionCtx(strSchemaName);

                PackageBody oPackageBody = uilConnCtx.GetPackageBody(strName, strSchemaName);
                if (null == oPackageBody || (oPackageBody.State == ObjectState.NotInDatabase))
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethod, 
                        string.Format("Error - Cannot generate create script for package body of package: {0}.{1}. Package body object does not exist in the database", strSchemaName, strName));
                    HandleObjectNotFound(id);
                    return;
                }

                if (!oPackageBody.IsInitialized)
                    oPackageBody.Initialize();

                // Refresh is called on every run, even for an object that was just initialized,
                // before the tree node is refreshed and the object is passed to the dialog.
                oPackageBody.Refresh();
                OracleBaseCommandHandler.HierarchyRefreshNode(accessor, id, false);
                // The dialog takes an array of objects; here it always holds exactly one element,
                // the package body.
                OracleUILGenerateSqlDialog dlg = new OracleUILGenerateSqlDialog(uilConnCtx.UILConn,new OmoObject[] { oPackageBody });
                dlg.Run();
            }
            catch (OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, "Package object no longer exists in the database", 0, omoEx);
                if ((OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode) ||
                    (OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode)))
                {
                    HandleObjectNotFound(id);
                }
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, "Exception when Generating Create Script for package body object");
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethod, "End Generating Create Script for package body object");    
            }
        }

        #endregion Commands

        #region On drop event support

        /// <summary>
        /// Looks up the package body to drop and returns the result of the user prompt; the object
        /// found is handed back through omoObject.
        /// </summary>
        protected override bool OnPreDropData(string objectName, string schemaName, string nodeName, int itemId, string objTypename, OracleUILConnCtx connCtx, out OmoObject omoObject,
            out bool bCanForceDrop)
        {
            // Both out parameters are assigned before any call that could throw; bCanForceDrop
            // stays false for package bodies on every path.
            omoObject = null;
            bCanForceDrop = false;
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            omoObject = connCtx.GetPackageBody(objectName, schemaName);

            // The object type is passed as PackageBody so the shared prompt handles this kind of
            // object; the final false is passed through unchanged.
            return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, TypeOfDatabaseObject.PackageBody, false);
        }

        protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
        {
            // A null object returns at once, so the base class clean-up is skipped as well.
            if (omoObject == null)
            {
                return;
            }

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            PackageBody objPackageBody = omoObject as PackageBody;

            // With justDoTheCleanUp set, no SQL is sent to the database and only the base clean-up
            // below runs.
            if (!justDoTheCleanUp) // Do this only if we are not doing just clean up, not if drop has succeded.
            {
                objPackageBody.Initialize();
                // The DROP statement is written to the output pane before it is executed; both the
                // shown text and the Drop call use the same AppendSchemaName setting.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(objPackageBody.GetDropSQL(OracleUILConn.AppendSchemaName));
                objPackageBody.Drop(OracleUILConn.AppendSchemaName);
            }

            objPackageBody = null;


            // The base class receives the original omoObject and flag in both the drop and the
            // clean-up-only case.
            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
        }

        #endregion On drop event support

    }
}
