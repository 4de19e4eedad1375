/*
 * Handles Server Explorer commands on a trigger node that belongs to a table: editing, compiling,
 * compiling for debug, generating a create script, and the data steps of dropping. Each handler
 * reads the node's Table, Owner and Name properties, gets a connection context for the owner
 * schema, loads the table and finds the trigger in its Triggers collection by its name wrapped in
 * double quotes. If the table is missing, the nearest Table ancestor node is passed to
 * HandleObjectNotFound; if only the trigger is missing, the trigger node is. In the command
 * handlers, OMO errors meaning deleted or not existing get the same handling, while other
 * exceptions are only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Command handler for table trigger nodes. OnGenerateCreateScriptToProject and OnDrop are not
    /// defined in this class and so are inherited; the data work of a drop is customized through
    /// the OnPreDropData and OnDropData overrides.
    /// </summary>
    class OracleTableTriggerCommandHandler : OracleBaseCommandHandler
    {
        public OracleTableTriggerCommandHandler()
        {
        }

        protected override void InitializeCommands()
        {
            OracleVSGCmd vCmd;

            //Edit trigger
            {
                // Each command ID is passed as a uint to the command object and as an int to the
                // OleCommand key, and both must be the same number.
                vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 3u);
                vCmd.On = true;
                vCmd.Hidden = false;
                vCmd.Enabled = true;
                vCmd.Execed += new OracleVSGCmdExecHandler(OnEditTrigger);
                m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 
                    3), vCmd);
            }

            // Compile
            {
                vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 35u);
                vCmd.On = true;
                vCmd.Hidden = false;
                vCmd.Enabled = true;
                vCmd.Execed += new OracleVSGCmdExecHandler(OnCompile);
                m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                    35), vCmd);
            }

            //Compile Debug
            {
                vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 61u);
                vCmd.On = true;
                vCmd.Hidden = false;
                vCmd.Enabled = true;
                vCmd.Execed += new OracleVSGCmdExecHandler(OnCompileDebug);
                m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                    61), vCmd);
            }

            //Generate Create Script
            {
                vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u);
                vCmd.On = true;
                vCmd.Hidden = false;
                vCmd.Enabled = true;
                vCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
                m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                    62), vCmd);
            }

            //Generate Create Script to project
            {
                // Command 87 is bound to the inherited OnGenerateCreateScriptToProject, so only
                // the plain create-script command is overridden in this class.
                vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 87u);
                vCmd.On = true;
                vCmd.Hidden = false;
                vCmd.Enabled = true;
                vCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
                m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                    87), vCmd);
            }


            //Drop
            {
                // Drop is bound to the standard VSStd97 Delete command rather than to a
                // package-specific ID.
                vCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, (int)Microsoft.VisualStudio.VSConstants.VSStd97CmdID.Delete);
                vCmd.On = true;
                vCmd.Hidden = false;
                vCmd.Enabled = true;
                vCmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
                m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97,
                    (int)Microsoft.VisualStudio.VSConstants.VSStd97CmdID.Delete), vCmd);
            }

        }

        /// <summary>
        /// Opens the PL/SQL editor for the trigger. When a document window comes back, it attaches
        /// save and compile event handlers that carry the path of the table's TableTriggers folder
        /// and the path of the trigger node.
        /// </summary>
        private void OnEditTrigger(object sender, OracleVSGCmdExecArgs args)
        {
            string methodName = "OracleTableTriggerCommandHandler.OnEditTrigger";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName, "Begin launching PL/SQL editor for trigger on a table");
            OracleCommandArguments omCArgs = args.Args[0] as OracleCommandArguments;
            OracleConnectionSupport connSupport =
                this.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;

            int itemId = omCArgs.m_vItemID;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor dataViewHierarchyAccessor =
                this.DataViewHierarchyAccessor;

            try
            {
                string tableName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Table") as string;
                string owner = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;
                string triggerName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;

                // The walk starts at the parent because the selected node is the trigger;
                // tableItemId ends as -1 when no Table ancestor exists.
                int tableItemId = (int)dataViewHierarchyAccessor.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent);
                while (tableItemId != -1)
                {
                    String sType = dataViewHierarchyAccessor.GetObjectType(tableItemId) as String;
                    if (sType == "Table")
                    {
                        break;
                    }
                    tableItemId =
                        (int)dataViewHierarchyAccessor.GetProperty(tableItemId, (int)__VSHPROPID.VSHPROPID_Parent);
                }
                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(owner);
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                Oracle.Management.Omo.TableViewBase tableObj = uilConnCtx.GetTable(tableName, owner);
                // A missing table is reported against the Table ancestor only when one was found;
                // otherwise the method just returns.
                if (tableObj == null || tableObj.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    if (tableItemId != -1)
                    {
                        HandleObjectNotFound(tableItemId);
                    }
                    return;
                }
                // The lookup key is the node name in double quotes, e.g. the name TRG_A is looked
                // up as "TRG_A".
                Oracle.Management.Omo.TriggerBase triggerObj = tableObj.Triggers[string.Format("\"{0}\"", triggerName)];

                // A trigger that is absent or in the NotInDatabase state marks the trigger node as
                // missing.
                if (triggerObj == null || triggerObj.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(itemId);
                    return;
                }

                // absChildNodePath is the path of the TableTriggers folder: the table node path,
                // '/', then an ID built from the identifier of the table's TableTriggers child. It
                // serves as the parent path for the refresh, save and compile handlers, while
                // absNodePath is the trigger node itself.
                System.Text.StringBuilder sbAbsChildNodePath = new System.Text.StringBuilder(256);
                sbAbsChildNodePath.Append(OracleEventCommandHandler.GetNodePath(dataViewHierarchyAccessor, tableItemId));
                sbAbsChildNodePath.Append('/');
                sbAbsChildNodePath.Append(OracleEventCommandHandler.CategoriesBuildObjectId("TableTriggers",
                    dataViewHierarchyAccessor.GetObjectIdentifier(OracleEventCommandHandler.FindChildType(dataViewHierarchyAccessor, tableItemId, "TableTriggers"))));
                string absChildNodePath = sbAbsChildNodePath.ToString();

                String absNodePath = OracleEventCommandHandler.GetNodePath(dataViewHierarchyAccessor, itemId);

                OracleRefreshObjectEventCommandHandler evtRefreshTable = new OracleRefreshObjectEventCommandHandler(dataViewHierarchyAccessor, absChildNodePath, absNodePath);


                // A null document means no editor window was opened, and then no save or compile
                // handler is attached.
                OracleUILMethodDoc proDoc = OracleUILMethodDoc.LaunchDocWindow(triggerObj, uilConnCtx, null, false, false, evtRefreshTable);
                if (proDoc != null)
                {
                    OracleSaveObjectEventCommandHandler evtSave =
                        new OracleSaveObjectEventCommandHandler(dataViewHierarchyAccessor, absChildNodePath, absNodePath);
                    evtSave.AttachEventHandler(proDoc, 35);

                    OracleCompileObjectEventCommandHandler evtCompile =
                        new OracleCompileObjectEventCommandHandler(dataViewHierarchyAccessor, absChildNodePath, absNodePath);
                    evtCompile.AttachEventHandler(proDoc, 35);
                }
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                        methodName,
                                        "Trigger no longer exists in the database", 0, omoEx);

                // Such errors mark the trigger node (itemId) as missing, even when they were
                // raised while the table was being read.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                      OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(itemId);
                }
            }
            catch (Exception ex)
            {
                // Non-OMO failures are only logged and written to debug output; the user sees no
                // dialog.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                        methodName,
                                        "Exception when launching PL/SQL editor for trigger on a table", 0, ex);

            }
            finally
            {
                // The exit entry sits in finally, so it is written after the early returns and
                // exceptions as well.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName, "End launching PL/SQL editor for trigger on a table");

            }

        }

        /// <summary>
        /// Overrides the base compile command for trigger nodes by calling CompileNode with the
        /// plain Compile type between entry and exit log entries. CompileNode catches every
        /// exception, so the exit entry is written after failures too.
        /// </summary>
        internal override void OnCompile(
      object sender,
      OracleVSGCmdExecArgs args)
        {
            string methodName = "OracleTableTriggerCommandHandler.OnCompile";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName, "Begin compile trigger");

            CompileNode(sender, args, OracleVSPLSCompileType.Compile);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName, "End compile trigger");
        }

        /// <summary>
        /// Same as OnCompile, except that it passes CompileDebug.
        /// </summary>
        internal override void OnCompileDebug(
       object sender,
       OracleVSGCmdExecArgs args)
        {
            string methodName = "OracleTableTriggerCommandHandler.OnCompileDebug";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName, "Begin compile debug trigger");

            CompileNode(sender, args, OracleVSPLSCompileType.CompileDebug);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName, "End compile debug trigger");
        }

        /// <summary>
        /// Shared by both compile commands. It resolves the table and the trigger, initializing
        /// each one if needed, compiles through OracleUILMethodDoc.CompileNode with the given type,
        /// and refreshes the trigger's hierarchy node only when that call returns true.
        /// </summary>
        private void CompileNode(
           object sender,
           OracleVSGCmdExecArgs args,
           OracleVSPLSCompileType compileType)
        {
            string methodName = "OracleTableTriggerCommandHandler.CompileNode";
            OracleCommandArguments omCArgs = args.Args[0] as OracleCommandArguments;
            OracleConnectionSupport connSupport =
                this.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;

            int itemId = omCArgs.m_vItemID;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor dataViewHierarchyAccessor = this.DataViewHierarchyAccessor;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                string tableName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Table") as string;
                string schemaName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;
                string triggerName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                Oracle.Management.Omo.TableViewBase tableObj = uilConnCtx.GetTable(tableName, schemaName);

                // If the table is missing, the Table ancestor is searched for from the item's
                // parent and handed to HandleObjectNotFound; with no ancestor the method only
                // returns.
                if (tableObj == null || tableObj.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    var tableItemId = (int)dataViewHierarchyAccessor.GetProperty(itemId,
                                    (int)__VSHPROPID.VSHPROPID_Parent);
                    while (tableItemId != -1)
                    {
                        String sType = dataViewHierarchyAccessor.GetObjectType(tableItemId) as String;
                        if (sType == "Table")
                        {
                            break;
                        }
                        tableItemId =
                            (int)dataViewHierarchyAccessor.GetProperty(tableItemId, (int)__VSHPROPID.VSHPROPID_Parent);
                    }

                    if (tableItemId != -1)
                    {
                        HandleObjectNotFound(tableItemId);
                    }
                    return;
                }
                // The table is initialized before its Triggers collection is read, and the trigger
                // is initialized below before it is compiled.
                if (!tableObj.IsInitialized)
                {
                    tableObj.Initialize();
                }
                Oracle.Management.Omo.TriggerBase triggerObj = tableObj.Triggers[string.Format("\"{0}\"", triggerName)];
                if (triggerObj == null || triggerObj.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(itemId);
                    return;
                }

                if (!triggerObj.IsInitialized)
                {
                    triggerObj.Initialize();
                }
                var proHelper = OracleUILMethodDoc.CompileNode(uilConnCtx, triggerObj,
                                                              compileType, null);

                // itemId is a local copy of m_vItemID, so any change HierarchyCompileNodeRefresh
                // makes through ref does not reach the command arguments.
                if (proHelper)
                {
                    OracleBaseCommandHandler.HierarchyCompileNodeRefresh(dataViewHierarchyAccessor,
                                                                        ref itemId, false);
                }

                
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                        methodName,
                                        "Trigger no longer exists in the database", 0, omoEx);

                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                      OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(itemId);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                           methodName,
                           "Exception when compiling a trigger on a table", 0, ex);
            }
        }

        /// <summary>
        /// Overrides the base create-script command for trigger nodes. It resolves the table and
        /// trigger as CompileNode does, calls Refresh on the trigger object, refreshes its
        /// hierarchy node, and then runs the SQL generation dialog for that trigger alone.
        /// </summary>
        internal override void OnGenerateCreateScript(
        object sender,
        OracleVSGCmdExecArgs args)
        {
            string methodName = "OracleTableTriggerCommandHandler.OnGenerateCreateScript";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName, "Begin Generating Create Script for a table trigger");
            OracleConnectionSupport connSupport = this.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            OracleCommandArguments omCArgs = args.Args[0] as OracleCommandArguments;
            int itemId = omCArgs.m_vItemID;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor dataViewHierarchyAccessor = this.DataViewHierarchyAccessor;

            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                string tableName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Table") as string;
                string schemaName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;
                string triggerName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;

                OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
                Oracle.Management.Omo.TableViewBase tableObj = uilConnCtx.GetTable(tableName, schemaName);

                if (tableObj == null || tableObj.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    var tableItemId = (int)dataViewHierarchyAccessor.GetProperty(itemId,
                                (int)__VSHPROPID.VSHPROPID_Parent);
                    while (tableItemId != -1)
                    {
                        String sType = dataViewHierarchyAccessor.GetObjectType(tableItemId) as String;
                        if (sType == "Table")
                        {
                            break;
                        }
                        tableItemId =
                            (int)dataViewHierarchyAccessor.GetProperty(tableItemId, (int)__VSHPROPID.VSHPROPID_Parent);
                    }

                    if (tableItemId != -1)
                    {
                        HandleObjectNotFound(tableItemId);
                    }
                    return;
                }
                if (!tableObj.IsInitialized)
                {
                    tableObj.Initialize();
                }
                Oracle.Management.Omo.TriggerBase triggerObj = tableObj.Triggers[string.Format("\"{0}\"", triggerName)];

                if (triggerObj == null || triggerObj.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(itemId);
                    return;
                }

                if (!triggerObj.IsInitialized)
                {
                    triggerObj.Initialize();
                }
                // Refresh is called after the Initialize check, so a trigger that was just
                // initialized is refreshed as well.
                triggerObj.Refresh();

                OracleBaseCommandHandler.HierarchyRefreshNode(dataViewHierarchyAccessor,
                                                             itemId, false);

                // The dialog takes an array of objects, so the single trigger is wrapped in a
                // one-element array.
                OracleUILGenerateSqlDialog sqlGenerator = new OracleUILGenerateSqlDialog(uilConnCtx.UILConn, new Oracle.Management.Omo.OmoObject[]{triggerObj });
                sqlGenerator.Run();
            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                                        "Trigger no longer exists in the database", 0, omoEx);

                // As in the other handlers, only deletion or not-exists codes mark the trigger
                // node as missing.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                      OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(itemId);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                          "Exception when generating create script for a table trigger", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName, "End Generating Create Script for a table trigger");
            }
        }

        /// <summary>
        /// Prepares the drop. The table is checked first with OnObjectDeletedPromptUser for the
        /// Table type, and the trigger is looked up by its quoted name only when that returns true.
        /// The result comes from a second OnObjectDeletedPromptUser call on the trigger, whose
        /// omoObject is still null when the table check failed; bRet only decides whether the
        /// lookup happens.
        /// </summary>
        protected override bool
        OnPreDropData(string objectName,
                    string schemaName, string nodeName,
                    int itemId, string objTypename,
                    OracleUILConnCtx connCtx,
                    out Oracle.Management.Omo.OmoObject omoObject,
                    out bool bCanForceDrop)
        {
            bool bRet = true;
            // Both outputs start as null and false, and bCanForceDrop is never set to true in this
            // override.
            omoObject = null; bCanForceDrop = false;
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            string tableName = this.DataViewHierarchyAccessor.GetObjectProperty(itemId, 
                "Table") as string;
            // The table name comes from the node's "Table" property, while schemaName comes from
            // the caller.
            Oracle.Management.Omo.TableViewBase tableObj = connCtx.GetTable(tableName, schemaName);

            bRet = OnObjectDeletedPromptUser(tableObj, connCtx, nodeName, itemId, objTypename,
                Oracle.Management.Omo.TypeOfDatabaseObject.Table, false);
            if (bRet)
            {
                omoObject = tableObj.Triggers[string.Format("\"{0}\"", objectName)];
            }

            return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename,
                                Oracle.Management.Omo.TypeOfDatabaseObject.Trigger, false);
        }


        /// <summary>
        /// Drops the trigger in the database unless justDoTheCleanUp is set. In both cases it then
        /// removes the trigger from its parent table's Triggers collection before the base class
        /// does its own cleanup. A null omoObject returns at once and skips the base call as well.
        /// </summary>
        protected override void OnDropData(
                    Oracle.Management.Omo.OmoObject omoObject,
                    OracleUILConnCtx connCtx, int itemId,
                    bool justDoTheCleanUp)
        {
            if (omoObject == null)
            {
                return;
            }

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            Oracle.Management.Omo.TriggerBase triggerObj = omoObject as Oracle.Management.Omo.TriggerBase;

            if (!justDoTheCleanUp)
            {
                triggerObj.Initialize();
                // The drop SQL is shown in the output pane before Drop runs, so the statement is
                // visible even if Drop throws; both calls use the same AppendSchemaName setting.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(triggerObj.GetDropSQL(OracleUILConn.AppendSchemaName));
                triggerObj.Drop(OracleUILConn.AppendSchemaName);
            }

            // The table is looked up through the trigger's own Parent name and owner, not through
            // the node properties.
            Oracle.Management.Omo.TableViewBase tableObj = connCtx.GetTable(triggerObj.Parent.Name, triggerObj.Parent.OwnerSchemaName);
            if (tableObj != null)
            {
                tableObj.Triggers.Remove(triggerObj);
            }
            // Clearing the local affects only this method; base.OnDropData still receives the
            // original omoObject.
            triggerObj = null;

            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
        }

    }
}
