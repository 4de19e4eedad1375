/*
 * Binds the trigger node's commands to handlers that act on one view trigger in the Oracle schema.
 * Each handler reads the node's View, Owner and Name properties and gets a connection context for
 * that owner. It resolves the view from that context, then the trigger from the view's Triggers
 * collection. A missing view sends the nearest "View" ancestor node to HandleObjectNotFound; a
 * missing trigger sends the trigger node itself. Dropping is split in two: OnPreDropData resolves
 * and confirms the trigger, and OnDropData issues the DROP and removes the trigger from the view's
 * Triggers collection before the base cleanup runs.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Class that implements OracleBaseCommandHandler for Oracle View Trigger
    /// </summary>
    /// <remarks>
    /// Supports opening the trigger in an editor, compiling it, generating its
    /// create script and dropping it.
    /// </remarks>
    internal class OracleViewTriggerCommandHandler : OracleBaseCommandHandler
    {
        /// <summary>
        /// Constructor for OracleViewTriggerCommandHandler
        /// </summary>
        public OracleViewTriggerCommandHandler()
        {
        }

        /// <summary>
        /// Function used to initialize all commands. Any platform specific commands
        /// must override this method and implemented it initialized the m_vCommands
        /// collection with their commands
        /// </summary>
        protected override void InitializeCommands()
        {
            // vCmd is reused for every registration. Each command is created on, visible and
            // enabled, gets its Execed handler, and is stored in m_vCommands under an OleCommand
            // with the same GUID and ID, so the uint and int IDs in each pair must stay equal.
            OracleVSGCmd vCmd = null;

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 3u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnEditTrigger);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                3), vCmd);

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 35u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnCompile);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                35), vCmd);

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 61u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnCompileDebug);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                61), vCmd);

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                62), vCmd);

            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 87u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                87), vCmd);

            // Unlike the others, the drop command is keyed under guidVSStd97 instead of the
            // provider's own command set.
            vCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17u);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
            m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17), vCmd);
        }

        /// <summary>
        /// Function used to open a Trigger editor to edit a trigger on an view.
        /// </summary>
        /// <param name="sender">the command used to pass status info back to the caller</param>
        /// <param name="args">arguments passed to and from this method</param>
        private void OnEditTrigger(object sender, OracleVSGCmdExecArgs args)
        {
            // sThisMethod tags every activity log entry written by this handler, including the
            // entry and exit pair.
            const string sThisMethod = "OracleViewTriggerCommandHandler.OnEditTrigger";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sThisMethod, "Begin launching PL/SQL editor for trigger on a view");
            OracleCommandArguments vArgs = args.Args[0] as OracleCommandArguments;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor vDataViewHierAccessor = DataViewHierarchyAccessor;
            OracleConnectionSupport vConnSupport = vDataViewHierAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            int iItemID = vArgs.m_vItemID;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(vConnSupport.UILConnection.Name);
                // These three node properties drive both lookups below: owner and view name find
                // the view, and the trigger name finds the trigger inside it.
                string sViewName = vDataViewHierAccessor.GetObjectProperty(iItemID, "View") as string;
                string sOwnerName = vDataViewHierAccessor.GetObjectProperty(iItemID, "Owner") as string;
                string sTriggerName = vDataViewHierAccessor.GetObjectProperty(iItemID, "Name") as string;

                // we need to get the view Node in case there is a delete listener out there
                // that will close the DocData window
                int iParentItemID = (int)vDataViewHierAccessor.GetProperty(iItemID, (int)__VSHPROPID.VSHPROPID_Parent);
                // Climbs from the trigger's parent until it reaches a node of type "View" or runs
                // out at VSITEMID_NIL. For a trigger under a ViewTriggers folder under a view, the
                // first parent is the folder and the second is the view, so the loop stops after
                // one step.
                while (iParentItemID != unchecked((int)VSConstants.VSITEMID_NIL) &&
                    vDataViewHierAccessor.GetObjectType(iParentItemID) != "View")
                {
                    iParentItemID = (int)vDataViewHierAccessor.GetProperty(iParentItemID, (int)__VSHPROPID.VSHPROPID_Parent);
                }

                // The context is chosen by the owner schema, so the view and trigger are resolved
                // in that schema's context.
                OracleUILConnCtx vConnCtx = vConnSupport.GetOracleUILConnectionCtx(sOwnerName);
                Oracle.Management.Omo.ViewBase vView = vConnCtx.GetView(sViewName, sOwnerName);
                // A null view or one marked NotInDatabase stops here without opening an editor;
                // the view node, when one was found, goes to HandleObjectNotFound instead of the
                // trigger node.
                if (vView == null || vView.State == ObjectState.NotInDatabase)
                {
                    if (iParentItemID != unchecked((int)VSConstants.VSITEMID_NIL))
                    {
                        HandleObjectNotFound(iParentItemID);
                    }
                    return;
                }

                // The Triggers collection is indexed by the name wrapped in double quote
                // characters: a trigger named TRG_A is looked up with the key "TRG_A", quotes
                // included. CompileNode, OnGenerateCreateScript and OnPreDropData build the key
                // the same way.
                Oracle.Management.Omo.TriggerBase vOmoTrigger = vView.Triggers[
                    string.Format("\"{0}\"", sTriggerName)];
                if (vOmoTrigger == null || vOmoTrigger.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(iItemID);
                    return;
                }

                // Create callback for the DocData/VSWindow creation
                StringBuilder vSB = new StringBuilder(0x100);
                // The parent path for the event handlers is rebuilt from the view node: its path,
                // a slash, then the object id of the ViewTriggers child found under that view. The
                // 0x100 is only the builder's starting capacity of 256 characters.
                vSB.Append(OracleEventCommandHandler.GetNodePath(vDataViewHierAccessor, iParentItemID));
                vSB.Append('/');
                vSB.Append(OracleEventCommandHandler.CategoriesBuildObjectId("ViewTriggers",
                    vDataViewHierAccessor.GetObjectIdentifier(OracleEventCommandHandler.FindChildType(vDataViewHierAccessor, iParentItemID,
                        "ViewTriggers"))));
                string sParentNodePath = vSB.ToString();
                // The refresh, save and compile handlers all receive the same pair: the folder
                // path built above and the trigger node's own path.
                string sChildNodePath = OracleEventCommandHandler.GetNodePath(vDataViewHierAccessor, iItemID);
                OracleRefreshObjectEventCommandHandler RefreshObjectEventHandler =
                    new OracleRefreshObjectEventCommandHandler(vDataViewHierAccessor,
                    sParentNodePath, sChildNodePath);

                // The refresh handler goes in with the launch. The save and compile handlers are
                // attached only when a window object comes back, so a null result skips them.
                OracleUILMethodDoc DocWin = OracleUILMethodDoc.LaunchDocWindow(vOmoTrigger, vConnCtx, null, false, false,
                    RefreshObjectEventHandler);

                if (DocWin != null)
                {
                    OracleSaveObjectEventCommandHandler SaveObjectEventHandler =
                        new OracleSaveObjectEventCommandHandler(vDataViewHierAccessor,
                        sParentNodePath, sChildNodePath);
                    // Save and compile handlers are attached to the same window with the same
                    // argument, 38.
                    SaveObjectEventHandler.AttachEventHandler(DocWin, 38);

                    OracleCompileObjectEventCommandHandler CompileObjectEventHandler =
                        new OracleCompileObjectEventCommandHandler(vDataViewHierAccessor,
                        sParentNodePath, sChildNodePath);
                    CompileObjectEventHandler.AttachEventHandler(DocWin, 38);
                }
            }
            catch (OmoException ex)
            {
                // This clause must stay above catch (Exception), because C# rejects a specific
                // catch placed after a more general one.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sThisMethod, "Trigger no longer exists in the database", 0, ex);

                // Deleted-object or object-not-exists codes remove the stale trigger node via
                // HandleObjectNotFound. Any other OmoException shows a warning box holding the
                // generic error text, then the exception message on a second line.
                if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(iItemID);
                }
                else
                {
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        string.Format("{0}\n{1}", OracleSVCRes.GetString(OracleRESStr.ErrGeneric), ex.Message),
                        0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged and shown in the same warning box format.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sThisMethod, "Exception when launching PL/SQL editor for a view trigger", 0, ex);
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                    string.Format("{0}\n{1}", OracleSVCRes.GetString(OracleRESStr.ErrGeneric), ex.Message),
                    0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
            }
            finally
            {
                // Being in finally, the exit entry is written on every path, including the early
                // returns for a missing view or trigger.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sThisMethod, "End launching PL/SQL editor for trigger on a view");
            }
        }

        /// <summary>
        /// OnCompile and OnCompileDebug differ only in the compile type they pass to CompileNode.
        /// </summary>
        internal override void OnCompile(object sender, OracleVSGCmdExecArgs args)
        {
            const string sThisMethod = "OracleViewTriggerCommandHandler.OnCompile";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sThisMethod, "Begin compile trigger");

            CompileNode(sender, args, OracleVSPLSCompileType.Compile);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sThisMethod, "End compile trigger");
        }

        internal override void OnCompileDebug(object sender, OracleVSGCmdExecArgs args)
        {
            const string sThisMethod = "OracleViewTriggerCommandHandler.OnCompileDebug";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sThisMethod, "Begin compile debug trigger");

            CompileNode(sender, args, OracleVSPLSCompileType.CompileDebug);

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sThisMethod, "End compile debug trigger");
        }

        /// <summary>
        /// Shared by both compile commands. It resolves the view and trigger and initializes each
        /// only if it is not yet initialized. It compiles through OracleUILMethodDoc.CompileNode
        /// and refreshes the hierarchy only when that call returns true. Failures here are only
        /// logged; no message box is shown.
        /// </summary>
        private void CompileNode(object sender, OracleVSGCmdExecArgs args, OracleVSPLSCompileType compileType)
        {
            const string sThisMethod = "OracleViewTriggerCommandHandler.CompileNode";
            OracleCommandArguments vArgs = args.Args[0] as OracleCommandArguments;
            OracleConnectionSupport vConnSupport = DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            int iItemID = vArgs.m_vItemID;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor vDataViewHierAccessor = DataViewHierarchyAccessor;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(vConnSupport.UILConnection.Name);
                string sViewName = vDataViewHierAccessor.GetObjectProperty(iItemID, "View") as string;
                string sOwnerName = vDataViewHierAccessor.GetObjectProperty(iItemID, "Owner") as string;
                string sTriggerName = vDataViewHierAccessor.GetObjectProperty(iItemID, "Name") as string;

                OracleUILConnCtx vConnCtx = vConnSupport.GetOracleUILConnectionCtx(sOwnerName);
                Oracle.Management.Omo.ViewBase vView = vConnCtx.GetView(sViewName, sOwnerName);
                // Unlike OnEditTrigger, the climb to the "View" ancestor runs only when the view
                // is missing, since the node path is not needed otherwise.
                if (vView == null || vView.State == ObjectState.NotInDatabase)
                {
                    // we need to get the view Node in case there is a delete listener out there
                    // that will close the DocData window
                    int iParentItemID = (int)vDataViewHierAccessor.GetProperty(iItemID, (int)__VSHPROPID.VSHPROPID_Parent);
                    while (iParentItemID != unchecked((int)VSConstants.VSITEMID_NIL) &&
                        vDataViewHierAccessor.GetObjectType(iParentItemID) != "View")
                    {
                        iParentItemID = (int)vDataViewHierAccessor.GetProperty(iParentItemID, (int)__VSHPROPID.VSHPROPID_Parent);
                    }

                    if (iParentItemID != unchecked((int)VSConstants.VSITEMID_NIL))
                    {
                        HandleObjectNotFound(iParentItemID);
                    }
                    return;
                }

                // The view is initialized, if it is not yet, before its Triggers collection is
                // read.
                if (!vView.IsInitialized)
                {
                    vView.Initialize();
                }

                Oracle.Management.Omo.TriggerBase vOmoTrigger = vView.Triggers[string.Format("\"{0}\"", sTriggerName)];
                if (vOmoTrigger == null || vOmoTrigger.State == ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(iItemID);
                    return;
                }

                if (!vOmoTrigger.IsInitialized)
                {
                    vOmoTrigger.Initialize();
                }

                // A false result leaves the hierarchy untouched. iItemID goes by ref, so the
                // refresh may change it, and the catch blocks below then use the updated value.
                if (OracleUILMethodDoc.CompileNode(vConnCtx, vOmoTrigger, compileType, null))
                {
                    HierarchyCompileNodeRefresh(vDataViewHierAccessor, ref iItemID, false);
                }
            }
            catch (OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sThisMethod, "Trigger no longer exists in the database", 0, ex);

                // Only deleted or not-exists codes lead to node removal; other OmoExceptions are
                // logged and otherwise ignored.
                if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(iItemID);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sThisMethod, "Exception when compiling a trigger on a table", 0, ex);
            }
        }

        /// <summary>
        /// Uses the same view and trigger resolution as CompileNode, with error log entries for
        /// each missing object. It then reloads the trigger, refreshes its hierarchy node and opens
        /// the SQL generation dialog for that single trigger.
        /// </summary>
        internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
        {
            const string sThisMethod = "OracleViewTriggerCommandHandler.OnGenerateCreateScript";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sThisMethod, "Begin Generating Create Script for a view trigger");

            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor vDataViewHierAccessor = DataViewHierarchyAccessor;
            OracleConnectionSupport vConnSupport = vDataViewHierAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            OracleCommandArguments vArgs = args.Args[0] as OracleCommandArguments;
            int iItemID = vArgs.m_vItemID;

            try
            {
                string sViewName = vDataViewHierAccessor.GetObjectProperty(iItemID, "View") as string;
                string sOwnerName = vDataViewHierAccessor.GetObjectProperty(iItemID, "Owner") as string;
                string sTriggerName = vDataViewHierAccessor.GetObjectProperty(iItemID, "Name") as string;

                OracleUILConnCtx vConnCtx = vConnSupport.GetOracleUILConnectionCtx(sOwnerName);
                OracleProviderUtilities.DisplayStatementTracing(vConnSupport.UILConnection.Name);
                Oracle.Management.Omo.ViewBase vOmoView = vConnCtx.GetView(sViewName, sOwnerName);
                // A missing view is logged with its owner and name, then the nearest "View"
                // ancestor is reported as not found.
                if (vOmoView == null || vOmoView.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sThisMethod,
                        string.Format("Error - Cannot generate Create Script for view object: {0}.{1}. View object does not exist in database",
                        sOwnerName, sViewName));
                    // we need to get the view Node in case there is a delete listener out there
                    // that will close the DocData window
                    int iParentItemID = (int)vDataViewHierAccessor.GetProperty(iItemID, (int)__VSHPROPID.VSHPROPID_Parent);
                    while (iParentItemID != unchecked((int)VSConstants.VSITEMID_NIL) &&
                        vDataViewHierAccessor.GetObjectType(iParentItemID) != "View")
                    {
                        iParentItemID = (int)vDataViewHierAccessor.GetProperty(iParentItemID, (int)__VSHPROPID.VSHPROPID_Parent);
                    }

                    if (iParentItemID != unchecked((int)VSConstants.VSITEMID_NIL))
                    {
                        HandleObjectNotFound(iParentItemID);
                    }
                    return;
                }

                if (!vOmoView.IsInitialized)
                {
                    vOmoView.Initialize();
                }

                Oracle.Management.Omo.TriggerBase vOmoTrigger = vOmoView.Triggers[
                    string.Format("\"{0}\"", sTriggerName)];
                if (vOmoTrigger == null || vOmoTrigger.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sThisMethod,
                        string.Format("Error - Cannot refresh view trigger object: {0}.{1}.{2}. Trigger object does not exist in database",
                        sOwnerName, sViewName, sTriggerName));
                    HandleObjectNotFound(iItemID);
                    return;
                }

                if (!vOmoTrigger.IsInitialized)
                {
                    vOmoTrigger.Initialize();
                }
                // Refresh runs on every call, even right after Initialize, so it always comes
                // before the node refresh and the dialog.
                vOmoTrigger.Refresh();

                HierarchyRefreshNode(vDataViewHierAccessor, iItemID, false);
                // The dialog gets the context's connection and a one-element array holding only
                // this trigger.
                OracleUILGenerateSqlDialog dlg = new OracleUILGenerateSqlDialog(vConnCtx.UILConn,
                    new Oracle.Management.Omo.OmoObject[] { vOmoTrigger });
                dlg.Run();
            }
            catch (OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sThisMethod, "Trigger no longer exists in the database", 0, ex);

                if (OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(iItemID);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sThisMethod, "Exception when generating create script for a view trigger", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sThisMethod, "End Generating Create Script for a view trigger");
            }
        }

        /// <summary>
        /// Resolves the parent view from the node's View property and the schemaName argument, and
        /// prompts once for the view. If that prompt allows it, the trigger is fetched by its
        /// quoted name. A second prompt runs for the trigger, and its result is the return value.
        /// bCanForceDrop is always false, and omoObject stays null when the first prompt returns
        /// false.
        /// </summary>
        protected override bool OnPreDropData(string objectName, string schemaName,
            string nodeName, int itemId, string objTypename,
            OracleUILConnCtx connCtx, out Oracle.Management.Omo.OmoObject omoObject,
            out bool bCanForceDrop)
        {
            bool bContinue = true;

            omoObject = null;
            bCanForceDrop = false;

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            // The view name comes from the node's own View property, while the owner comes from
            // the schemaName parameter.
            string vtableName =
                DataViewHierarchyAccessor.GetObjectProperty(itemId, "View") as string;

            Oracle.Management.Omo.TableViewBase vOmoView = connCtx.GetView(vtableName, schemaName);

            // This first result only decides whether the trigger is looked up; it is not returned.
            bContinue = OnObjectDeletedPromptUser(vOmoView, connCtx,
                nodeName, itemId, objTypename,
                Oracle.Management.Omo.TypeOfDatabaseObject.View, false);

            if (bContinue)
            {
                omoObject = vOmoView.Triggers[string.Format("\"{0}\"", objectName)];
            }
            return OnObjectDeletedPromptUser(omoObject, connCtx,
                nodeName, itemId, objTypename, Oracle.Management.Omo.TypeOfDatabaseObject.Trigger, false);
        }

        protected override void OnDropData(Oracle.Management.Omo.OmoObject omoObject,
            OracleUILConnCtx connCtx,
            int itemId, bool justDoTheCleanUp)
        {
            // A null object ends the call at once, so neither the drop nor the base cleanup runs.
            if (omoObject == null)
            {
                return;
            }

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            Oracle.Management.Omo.TriggerBase vOmoTrigger = omoObject as Oracle.Management.Omo.TriggerBase;

            // drop the trigger if required
            if (!justDoTheCleanUp)
            {
                // Initialize runs before the DROP text is produced. The text is written to the
                // output pane before Drop executes, so it is shown even if the drop then throws.
                vOmoTrigger.Initialize();

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                    vOmoTrigger.GetDropSQL(OracleUILConn.AppendSchemaName));
                // The same AppendSchemaName flag goes to GetDropSQL and Drop, so the displayed
                // statement and the executed one use the same naming.
                vOmoTrigger.Drop(OracleUILConn.AppendSchemaName);
            }

            // The owning view is found from the trigger's Parent name and owner schema. The
            // trigger is removed from that view's Triggers collection on both the real-drop and
            // the cleanup-only paths, but only when the view is found.
            Oracle.Management.Omo.TableViewBase vOmoView = connCtx.GetView(vOmoTrigger.Parent.Name,
                vOmoTrigger.Parent.OwnerSchemaName);
            if (vOmoView != null)
            {
                vOmoView.Triggers.Remove(vOmoTrigger);
            }

            // The base cleanup runs last, after the trigger is gone from the view's collection.
            base.OnDropData(omoObject, connCtx,
                itemId, justDoTheCleanUp);
        }
    }
}
