/*
 * Runs the Server Explorer commands on an Oracle table node: open the designer, view data, add a
 * trigger, generate a create script, rename and drop. InitializeCommands binds each command id to
 * a handler in the inherited m_vCommands table. Each handler takes the node's item id from the
 * first command argument and reads the node's Name and Owner through the
 * DataViewHierarchyAccessor. It then gets a connection context for that owner. Most handlers load
 * the table through that context and call HandleObjectNotFound instead of acting when it is
 * missing. Dropping is split across OnPreDropData, which finds the table and prompts, and
 * OnDropData or OnForceDropData, which run the SQL and finish in the base OnDropData.
 */
using System;
using System.Data;
using System.Text;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

using Microsoft.VisualStudio.Data.Framework;
using ORDDTB = Oracle.Management.Omo;

using Microsoft.VisualStudio.TextManager.Interop;

using VSConstants = Microsoft.VisualStudio.VSConstants;

using Oracle.VsDevTools.DDEX_Interface;


namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Command handler for table nodes. It has no fields of its own: the command table and the
    /// DataViewHierarchyAccessor every method reads both come from OracleBaseCommandHandler.
    /// </summary>
    internal class OracleTableCommandHandler : OracleBaseCommandHandler
    {

        /// <summary>
        /// Holds no state, so all setup is left to the base constructor and the InitializeCommands
        /// override.
        /// </summary>
        public OracleTableCommandHandler() : base()
        { }

        /// <summary>
        /// Registers nine commands, each with the same four steps. It creates an OracleVSGCmd for a
        /// (command set guid, id) pair and marks it on, visible and enabled. It then attaches the
        /// handler to Execed and stores the command in m_vCommands under an OleCommand key with the
        /// same guid and id. In every pair the uint id and the int id are kept equal.
        /// </summary>
        protected override void InitializeCommands()
        {
            // Design command. The uint id here and the int id in the OleCommand key below name the
            // same command.
            OracleVSGCmd pCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 6u);
            pCmd.On = true;
            pCmd.Hidden = false;
            pCmd.Enabled = true;
            pCmd.Execed += OnDesignTable;
            this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 6), pCmd);

            // pCmd is only a reused local. Each registration builds a new OracleVSGCmd, so every
            // stored command keeps its own handler.
            pCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 5u);
            pCmd.On = true;
            pCmd.Hidden = false;
            pCmd.Enabled = true;
            pCmd.Execed += this.OnRetrieveTableData;
            this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 5), pCmd);
            pCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 16u);
            pCmd.On = true;
            pCmd.Hidden = false;
            pCmd.Enabled = true;
            pCmd.Execed += this.OnAddTrigger;
            this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 16), pCmd);
            pCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u);
            pCmd.On = true;
            pCmd.Hidden = false;
            pCmd.Enabled = true;
            pCmd.Execed += this.OnGenerateCreateScript;
            this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 62), pCmd);
            pCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 87u);
            pCmd.On = true;
            pCmd.Hidden = false;
            pCmd.Enabled = true;
            pCmd.Execed += this.OnGenerateCreateScriptToProject;
            this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 87), pCmd);
            // This entry and the one bound to OnRename use guidVSStd97 rather than
            // OracleRESSat.guidCmdSet. OnDrop, OnPrivileges, OnLaunchQueryCommand and
            // OnGenerateCreateScriptToProject are not declared in this class and come from the
            // base class chain.
            pCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17u);
            pCmd.On = true;
            pCmd.Hidden = false;
            pCmd.Enabled = true;
            pCmd.Execed += this.OnDrop;
            this.m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17), pCmd);
            pCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
            pCmd.On = true;
            pCmd.Hidden = false;
            pCmd.Enabled = true;
            pCmd.Execed += OnPrivileges;
            this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), pCmd);
            pCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
            pCmd.On = true;
            pCmd.Hidden = false;
            pCmd.Enabled = true;
            pCmd.Execed += OnLaunchQueryCommand;
            this.m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), pCmd);
            pCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 150u);
            pCmd.On = true;
            pCmd.Hidden = false;
            pCmd.Enabled = true;
            pCmd.Execed += OnRename;
            this.m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 150), pCmd);

        }
        /*
         As "Design" command launches a VS editor on a table node.
         */
        void OnDesignTable(object sender, OracleVSGCmdExecArgs args)
        {
            // The same tag marks the entry, info, exception and exit records of one call, so they
            // can be matched in the activity log.
            string traceTag = "OracleTableCommandHandler.OnDesignTable";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, traceTag, "Begin launching Table designer for table object", 0, null);

            // The clicked node's item id travels in the first element of args.Args as an
            // OracleCommandArguments.
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
            // Cast to the Oracle-specific connection support to reach UILConnection and the
            // per-owner connection contexts.
            OracleConnectionSupport cs = this.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;

            int nItemId = cmdArgs.m_vItemID;
            DataViewHierarchyAccessor AccessorObj = this.DataViewHierarchyAccessor;

            try
            {
                // Points statement tracing at this connection by name before the table is loaded.
                OracleProviderUtilities.DisplayStatementTracing(cs.UILConnection.Name);

                // Name and Owner are read from the hierarchy node, not from the database. Both
                // feed GetTable and the designer launch.
                string tableName = AccessorObj.GetObjectProperty(nItemId, "Name") as string;
                string ownerName = AccessorObj.GetObjectProperty(nItemId, "Owner") as string;

                // The context is chosen per owner, so a table in another schema is loaded through
                // that owner's context.
                OracleUILConnCtx oraConnCtx = cs.GetOracleUILConnectionCtx(ownerName);
                ORDDTB.TableBase oraTableObj = oraConnCtx.GetTable(tableName, ownerName);

                // Absence shows up either as a null from GetTable or as a NotInDatabase state.
                // Both route to HandleObjectNotFound and stop before any designer opens.
                if (oraTableObj == null || oraTableObj.State == ORDDTB.ObjectState.NotInDatabase)
                {
                    HandleObjectNotFound(nItemId);
                    return;
                }

                // An index-organized table (any IOTType other than None) gets a message box and no
                // designer.
                if (oraTableObj.IOTType != ORDDTB.IndexOrganizedTableType.None)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionTableDesigner),
                               OracleSVCRes.GetString(OracleRESStr.MsgErrorIOTNotSupported),
                               (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    return;
                }

                // Tables that IsNestedTableTypeTable flags are refused too, with the explorer
                // caption instead of the designer caption.
                if (OracleUILHelper.IsNestedTableTypeTable(oraTableObj, oraConnCtx))
                {
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                               OracleSVCRes.GetString(OracleRESStr.MsgOperationNotSupportedForNestedTable),
                               (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    return;
                }
                 
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                        traceTag,
                        string.Format("Launching Table designer for existing table object: {0}.{1}", ownerName, tableName),
                        0, null);
                // The refresh handler is built from two paths, the parent node's and the table
                // node's own. The designer receives it below.
                OracleRefreshObjectEventCommandHandler handler = new OracleRefreshObjectEventCommandHandler(AccessorObj, OracleEventCommandHandler.GetNodePath(AccessorObj, (int)AccessorObj.GetProperty(nItemId, (int)__VSHPROPID.VSHPROPID_Parent)), OracleEventCommandHandler.GetNodePath(AccessorObj, nItemId));
                
                // Asks for the owner's connection context a second time rather than reusing
                // oraConnCtx.
                OracleUILTabDesDocData.Launch(tableName, ownerName, cs.GetOracleUILConnectionCtx(ownerName), handler);
            }
            catch (ORDDTB.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        traceTag,
                        "OMO Exception when launching Table designer for table object",
                        0, omoEx);
                // Only an object-deleted code or a not-exists error prunes the node. Any other OMO
                // error is logged and nothing more.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(nItemId);
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged only, so this method shows the user no message for
                // it.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        traceTag,
                        "Exception when launching Table designer for table object",
                        0, ex);
            }
            finally
            {
                // The early returns above sit inside try, so this exit record is written on every
                // path and pairs with the entry record.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, traceTag, "End launching Table designer for table object", 0, null);
            }
            return;
        }
        /*
         As "Data" command launches a VS editor on a table node.
         */
        void OnRetrieveTableData(object sender, OracleVSGCmdExecArgs args)
        {
            // Same entry, exit and exception logging pattern as the design handler, under its own
            // tag.
            string traceTag = "OracleTableCommandHandler.OnRetrieveTableData";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, traceTag, "Begin launching data window for table object", 0, null);

            // Takes the same setup steps as the design handler, with the connection support read
            // first.
            OracleConnectionSupport cs = this.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;

            int nItemId = cmdArgs.m_vItemID;
            DataViewHierarchyAccessor AccessorObj = this.DataViewHierarchyAccessor;

            // Here tracing is set before the try block, so a failure in this call is not handled
            // by the catch below.
            OracleProviderUtilities.DisplayStatementTracing(cs.UILConnection.Name);
            try
            {
                // Unlike the design and trigger paths, the table is not loaded or checked for
                // existence. The names go straight to the data window.
                string tableName = AccessorObj.GetObjectProperty(nItemId, "Name") as string;
                string ownerName = AccessorObj.GetObjectProperty(nItemId, "Owner") as string;

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                traceTag,
                string.Format("Launching data window for table object: {0}.{1}", ownerName, tableName),
                0, null);

                // The refresh handler is built from the parent path and the table path, exactly as
                // in the design handler.
                OracleRefreshObjectEventCommandHandler handler = new OracleRefreshObjectEventCommandHandler(
                      AccessorObj,
                      OracleEventCommandHandler.GetNodePath(AccessorObj, (int)AccessorObj.GetProperty(nItemId, (int)__VSHPROPID.VSHPROPID_Parent)),
                      OracleEventCommandHandler.GetNodePath(AccessorObj, nItemId));

                // Opens the data window for owner.table with the flag set to true and the owner's
                // context.
                OracleUILTableViewDataDocData.Launch(tableName,
                     ownerName,
                     true,
                     cs.GetOracleUILConnectionCtx(ownerName), handler);
            }
            catch (Exception ex)
            {
                // Failures are logged only. No node pruning happens here, because no existence
                // check was made.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                           traceTag,
                           "Exception when launching data window for table object",
                           0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, traceTag, "End launching data window for table object", 0, null);
            }

            return;
        }

        /*
         As "Add Trigger" command launches a VS editor on a table node.
         */
        void OnAddTrigger(object sender, OracleVSGCmdExecArgs args)
        {
            // Drives the whole flow: create a trigger in a dialog, place its node in the explorer,
            // then open its body for editing.
            string traceTag = "OracleTableCommandHandler.OnAddTrigger";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, traceTag, "Begin launching trigger designer to create a new trigger for table object", 0, null);

            OracleConnectionSupport cs = this.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;

            // Item id of the table node, used below both as the parent for the trigger path and
            // for refreshing.
            int nItemId = cmdArgs.m_vItemID;
            DataViewHierarchyAccessor AccessorObj = this.DataViewHierarchyAccessor;

            OracleProviderUtilities.DisplayStatementTracing(cs.UILConnection.Name);
            try
            {
                string tableName = AccessorObj.GetObjectProperty(nItemId, "Name") as string;
                string ownerName = AccessorObj.GetObjectProperty(nItemId, "Owner") as string;
                // The table node's path is captured before the dialog runs. It is the prefix of
                // the category and trigger paths built later.
                string nodePath = OracleEventCommandHandler.GetNodePath(AccessorObj, nItemId);

                OracleUILConnCtx connCtx = cs.GetOracleUILConnectionCtx(ownerName);
                ORDDTB.TableBase tableObj = connCtx.GetTable(tableName, ownerName);

                // Same existence check as the design handler, with an ERROR record logged before
                // the node is pruned.
                if (tableObj == null || tableObj.State == ORDDTB.ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                      traceTag,
                                      string.Format("Cannot launch trigger designer to create a new trigger for table object: {0}.{1}", ownerName, tableName),
                                      0, null);

                    HandleObjectNotFound(nItemId);
                    return;
                }
                
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                        traceTag,
                        string.Format("Launching trigger designer to create a new trigger for table object: {0}.{1}", ownerName, tableName),
                        0, null);

                //show trigger designer box.

                OracleUILTriggerDialog dialog = new OracleUILTriggerDialog(connCtx, tableObj, true);
                // Afterwards dialog.Trigger holds the created trigger. A null value means nothing
                // was created, and the method just falls through to the exit log.
                dialog.Run();

                if (dialog.Trigger != null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                               traceTag,
                                               string.Format("Adding the trigger node {0}.{1} to Server Explorer for table object: {2}.{3}", dialog.Trigger.OwnerSchemaName, dialog.Trigger.Name, ownerName, tableName),
                                               0, null);

                    //add the newly created trigger node to the server explorer.
                    StringBuilder nodePathBuf = new StringBuilder(256);
                    // Builds "table path/category id/trigger id". For example, table path P,
                    // category id C and trigger id T give categoryNodePath "P/C" and nodePath
                    // "P/C/T".
                    nodePathBuf.Append(nodePath);
                    nodePathBuf.Append('/');
                    // The category id comes from the object identifier of the TableTriggers child
                    // found under the table node.
                    nodePathBuf.Append(OracleEventCommandHandler.CategoriesBuildObjectId("TableTriggers", AccessorObj.GetObjectIdentifier(OracleEventCommandHandler.FindChildType(AccessorObj, nItemId, "TableTriggers"))));

                    // Snapshot of the path down to the category, taken before the trigger part is
                    // appended. The refresh, save and compile handlers all use it.
                    string categoryNodePath = nodePathBuf.ToString();

                    nodePathBuf.Append('/');
                    // The trigger's id is built from an identifier array whose first two parts are
                    // null and whose third is the trigger name.
                    nodePathBuf.Append(OracleEventCommandHandler.TableObjectBuildObjectId(ORDDTB.TypeOfDatabaseObject.Trigger.ToString(), new object[] { null, null, dialog.Trigger.Name }));

                    nodePath = nodePathBuf.ToString();

                    // A result of -1 means no node exists at that path yet.
                    int nOraItemId = AccessorObj.GetItemIdFromNodePath(nodePath);

                    if (-1 == nOraItemId)
                    {
                        // A new node is created and given the full trigger path, so later lookups
                        // by path will find it.
                        nOraItemId = AccessorObj.CreateObjectNode();
                        AccessorObj.SetNodePath(nOraItemId, nodePath);
                    }
                    else
                    {
                        // The node already exists, so nOraItemId is reset to the table item and a
                        // compile refresh runs from there. The expand below then targets the table
                        // item.
                        nOraItemId = nItemId;
                        HierarchyCompileNodeRefresh(AccessorObj, ref nOraItemId, false);
                    }
                    //Expand the node
                    OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(AccessorObj.Hierarchy, (uint)nOraItemId, EXPANDFLAGS.EXPF_ExpandFolder);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                        traceTag,
                        string.Format("Launching the PL/SQL editor with the trigger body for trigger: {0}.{1}", dialog.Trigger.OwnerSchemaName, dialog.Trigger.Name),
                        0, null);
                    // Refresh handler for the editor, scoped to the category path and the trigger
                    // path.
                    OracleRefreshObjectEventCommandHandler refreshHandler = new OracleRefreshObjectEventCommandHandler(AccessorObj, categoryNodePath, nodePath);
                    //open the trigger body in the VS editor.
                    OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(dialog.Trigger, connCtx, null, false, false, refreshHandler);

                    // If no document window opened, no save or compile handlers are attached.
                    if (doc != null)
                    {
                        OracleSaveObjectEventCommandHandler saveHandler = new OracleSaveObjectEventCommandHandler(AccessorObj, categoryNodePath, nodePath);

                        // The save and compile handlers both attach to the same document with the
                        // same argument 35, and both share the category and trigger paths.
                        saveHandler.AttachEventHandler(doc, 35);

                        OracleCompileObjectEventCommandHandler compileObjectHandler = new OracleCompileObjectEventCommandHandler(AccessorObj, categoryNodePath, nodePath);

                        compileObjectHandler.AttachEventHandler(doc, 35);
                    }
                }
            }
            catch (ORDDTB.OmoException omoEx)
            {
                // Same deleted or not-exists handling as the design handler. The logged text is
                // fixed regardless of the error code.
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        traceTag,
                        "Table no longer exists in the database",
                        0, omoEx);
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(nItemId);
                }
            }
            catch (OracleIntEx intEx)
            {
                // A user cancel is reported back through args.Cancel and not logged. Any other
                // internal exception is logged.
                if (intEx.ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                }
                else
                {
                    OracleSVCDbg.WriteLine(intEx);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                          traceTag,
                          "Error when launching trigger designer to create a new trigger for table object",
                          0, intEx);
                }
            }
            catch (Exception ex)
            {
                // The fallback catch only logs. No message box is shown.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        traceTag,
                        "Exception when launching trigger designer to create a new trigger for table object",
                        0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, traceTag, "End launching trigger designer to create a new trigger for table object", 0, null);
            }
            return;
        }

        /// <summary>
        /// Overrides the base handler to open the generate-SQL dialog for a single table, after
        /// reloading its properties and the node.
        /// </summary>
        internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
        {
            string traceTag = "OracleTableCommandHandler.OnGenerateCreateScript";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, traceTag, "Begin Generating Create Script for table object", 0, null);

            OracleConnectionSupport cs = this.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;

            // Item id of the node. HandleObjectNotFound and the node refresh both use it.
            int nItemId = cmdArgs.m_vItemID;
            DataViewHierarchyAccessor AccessorObj = this.DataViewHierarchyAccessor;

            OracleProviderUtilities.DisplayStatementTracing(cs.UILConnection.Name);
            try
            {
                string tableName = AccessorObj.GetObjectProperty(nItemId, "Name") as string;
                string ownerName = AccessorObj.GetObjectProperty(nItemId, "Owner") as string;

                OracleUILConnCtx connCtx = cs.GetOracleUILConnectionCtx(ownerName);

                ORDDTB.TableBase tableObj = connCtx.GetTable(tableName, ownerName);

                // A missing table is logged as an ERROR and the node is pruned before any dialog
                // appears.
                if (tableObj == null || tableObj.State == ORDDTB.ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                      traceTag,
                                      string.Format("Error - Cannot generate Create Script for table object: {0}.{1}. Table object does not exist in database", ownerName, tableName),
                                      0, null);

                    HandleObjectNotFound(nItemId);
                    return;
                }
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                        traceTag,
                        string.Format("Generating Create Script for table object: {0}.{1}", ownerName, tableName),
                        0, null);
                // Refresh the Node Properties
                if (!tableObj.IsInitialized)
                    tableObj.Initialize();
                // Initialize runs only once per object, but RefreshAllProperties runs on every
                // call. The dialog therefore receives freshly reloaded properties.
                tableObj.RefreshAllProperties();

                // Refresh Node.
                OracleBaseCommandHandler.HierarchyRefreshNode(AccessorObj, nItemId, false);

                // Show Dialog Box.
                OracleUILGenerateSqlDialog sqlDialog = new OracleUILGenerateSqlDialog(connCtx.UILConn, new ORDDTB.OmoObject[] { tableObj });
                // The dialog gets a one-element OmoObject array with this table and the
                // connection's UILConn.
                sqlDialog.Run();
            }
            catch (ORDDTB.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        traceTag,
                        "Table no longer exists in the database",
                        0, omoEx);
                // Same deleted or not-exists test as the other handlers. Only these codes prune
                // the node.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                {
                    HandleObjectNotFound(nItemId);
                }
            }
            catch (Exception ex)
            {
                // Other exceptions are logged and nothing more.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        traceTag,
                        "Exception when Generating Create Script for table object",
                        0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, traceTag, "End Generating Create Script for table object", 0, null);
            }
        }

        /// <summary>
        /// Has two modes. When m_vArguments holds an object array whose last element is non-null,
        /// that element is the new name and the table is renamed. When the array is empty or ends
        /// in null, the current Name is returned in m_vResult. When no array is passed, only the
        /// caption is read and nothing further happens.
        /// </summary>
        void OnRename(object sender, OracleVSGCmdExecArgs args)
        {
            OracleConnectionSupport cs = this.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;

            int nItemId = cmdArgs.m_vItemID;
            DataViewHierarchyAccessor AccessorObj = this.DataViewHierarchyAccessor;

            //check if this is called from explorer
            OracleCommandArguments arOracleArgs = ((OracleCommandArguments)args.Args[0]);
            // oldName is set only when there is no argument array, so a non-null value here means
            // the call did not come with rename arguments.
            String oldName = null;
            Object[] allParams = arOracleArgs.m_vArguments as Object[];
            if (allParams == null)
            {
                // Reads the node's caption through the hierarchy property rather than an object
                // property.
                oldName = (string)AccessorObj.GetProperty(nItemId, (int)__VSHPROPID.VSHPROPID_Caption);
            }

            //change the sqlDisplayer to connection-level.
            OracleProviderUtilities.DisplayStatementTracing(cs.UILConnection.Name);

            // Entered whenever an argument array was supplied. The array is treated as non-null
            // from this point on.
            if (oldName == null)
            {
                int nCount = allParams.Length;

                // The new name is the last element. An empty array or a null last element drops to
                // the query branch at the end.
                if ((nCount > 0) && (null != allParams[nCount - 1]))
                {
                    string traceTag = "OracleTableCommandHandler.OnRename";

                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, traceTag, "Begin renaming table", 0, null);

                        string newName = allParams[nCount - 1] as String;

                        string tableName = AccessorObj.GetObjectProperty(nItemId, "Name") as string;

                        // Quotes are stripped from the new name by UnquoteIdentifierPart before it
                        // is compared and used.
                        newName = OracleProviderInterfaceObjectIdentifierUtilities.UnquoteIdentifierPart(newName);

                        // string.Compare is case-sensitive, so "EMP" against "emp" is not equal
                        // and the rename goes ahead. Only an exact match returns early.
                        if (string.Compare(tableName, newName) == 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                                 traceTag,
                                                 string.Format("Nothing to rename. New name for table object is same as existing name: {0}", tableName),
                                                 0, null);
                            return;
                        }

                        string ownerName = AccessorObj.GetObjectProperty(nItemId, "Owner") as string;

                        OracleUILConnCtx connCtx = cs.GetOracleUILConnectionCtx(ownerName);

                        // Document id the table would have under its new name. If a designer is
                        // already open with that id, errMsg is shown and nothing is renamed.
                        string renameDocId = OracleUILDocDataBase.GetDocId(newName, ownerName, ORDDTB.TypeOfDatabaseObject.Table.ToString(), connCtx.UILConn.Id);

                        string errMsg = string.Empty;
                        if (OracleUILHelper.IsDesignerOpen(renameDocId, out errMsg, null))
                        {
                            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                         errMsg, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                            return;
                        }
                        
                        // The table is loaded only after the name and open-designer checks pass.
                        ORDDTB.TableBase TableObj = connCtx.GetTable(tableName, ownerName);

                        if (TableObj == null || TableObj.State == ORDDTB.ObjectState.NotInDatabase)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                                traceTag,
                                                string.Format("Error - Cannot rename table object: {0}.{1}. Table object does not exist in the database", ownerName, tableName),
                                                0, null);
                            HandleObjectNotFound(nItemId);
                            return;
                        }
                        
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                        traceTag,
                        string.Format("renaming table: {0}.{1} to {2}.{3}", ownerName, tableName, ownerName, newName),
                        0, null);

                        // Initialize is needed before GetRenameSQL and Rename, and runs only if
                        // the object is not yet initialized.
                        if (!TableObj.IsInitialized)
                            TableObj.Initialize();

                        // All three names are converted to their database form after the log
                        // record. The output header and the SQL therefore use that form, while the
                        // log shows the unconverted names.
                        ownerName = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(ownerName);
                        tableName = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(tableName);
                        newName = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(newName);

                        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgRenaming), OracleSVCRes.GetString(OracleRESStr.NodeTypeTab), ownerName + "." + tableName, ownerName + "." + newName));

                        // The rename SQL is shown in the output pane before it runs.
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(TableObj.GetRenameSQL(newName, true));

                        connCtx.GetTables();

                        // The id for the old name is computed before Rename, so an open designer
                        // can still be found under the id it was registered with.
                        string docId = OracleUILDocDataBase.GetDocId(TableObj.Name, TableObj.OwnerSchemaName, ORDDTB.TypeOfDatabaseObject.Table.ToString(), connCtx.UILConn.Id);

                        OracleUILTabDesDocData tableDoc = (OracleUILTabDesDocData)OracleUILGlobal.GetDoc(docId);

                        try
                        {
                            // On success, the success message is shown with the arguments 0 and 0.
                            TableObj.Rename(newName, true);
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                        }
                        catch (ORDDTB.OmoException omoEx)
                        {
                            // The code treats error code 942 as the table not existing: it logs
                            // that and prunes the node. In every case a failure message and the
                            // error text are shown, and the method returns.
                            if (omoEx.ErrorCode == 942)
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                            traceTag,
                                            string.Format("Error - Cannot rename table object: {0}.{1}. Table object does not exist in the database", ownerName, tableName),
                                            0, null);
                                HandleObjectNotFound(nItemId);
                            }
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);

                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                               traceTag,
                                               string.Format("Exception when renaming table in database from {0}.{1} to {2}.{3}", ownerName, tableName, ownerName, newName),
                                               0, omoEx);
                            // Returning here skips the node path update and the designer refresh
                            // below.
                            return;
                        }
                        catch (Exception ex)
                        {
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ex.Message);

                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                               traceTag,
                                               string.Format("Exception when renaming table in database from {0}.{1} to {2}.{3}", ownerName, tableName, ownerName, newName),
                                               0, ex);
                            return;
                        }
                        finally
                        {
                            // The done footer is written whether the rename succeeded or failed.
                            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                        }

                        // The new path is the parent's path plus an id built from TableObj's owner
                        // and name, read after Rename.
                        string nodePath = OracleEventCommandHandler.GetNodePath(AccessorObj, (int)AccessorObj.GetProperty(nItemId, (int)__VSHPROPID.VSHPROPID_Parent));

                        nodePath += '/' + OracleEventCommandHandler.OwnerNameBuildObjectId(ORDDTB.TypeOfDatabaseObject.Table.ToString(), TableObj.OwnerSchemaName, TableObj.Name);

                        // nItemId is passed by ref, so HierarchyUpdateNodePath can replace it.
                        OracleBaseCommandHandler.HierarchyUpdateNodePath(AccessorObj, ref nItemId, nodePath, false);

                        // An open designer is updated in four steps: the Name in its general row,
                        // a refresh, a new Id matching the renamed table, and its caption.
                        if (tableDoc != null)
                        {
                            DataRow drGeneral = tableDoc.GetGeneralRow();
                            drGeneral["Name"] = TableObj.Name;
                            tableDoc.Refresh(true);
                            tableDoc.Id = OracleUILDocDataBase.GetDocId(TableObj.Name, TableObj.OwnerSchemaName, ORDDTB.TypeOfDatabaseObject.Table.ToString(), connCtx.UILConn.Id);
                            tableDoc.UpdateCaption();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure outside the inner rename block ends here and is shown in a
                        // message box, not in the output pane.
                        OracleSVCDbg.WriteLine(ex);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                      traceTag,
                                      "Exception when renaming table",
                                      0, ex);
                        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                         ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    }
                    finally
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, traceTag, "End renaming table", 0, null);
                    }
                }
                else
                {
                    // Query mode: the node's Name is returned to the caller without touching the
                    // database.
                    arOracleArgs.m_vResult = AccessorObj.GetObjectProperty(nItemId, "Name");
                }
            }
        }

        /// <summary>
        /// First drop stage. It loads the table and asks OnObjectDeletedPromptUser, with the Table
        /// type and false, whether to go on. That call's result is returned, and force drop is
        /// always allowed.
        /// </summary>
        protected override bool OnPreDropData(string objectName, string schemaName, string nodeName,
                    int itemId, string objTypename, OracleUILConnCtx connCtx,
                    out ORDDTB.OmoObject omoObject, out bool bCanForceDrop)
        {
            // Both out parameters are assigned before anything that could throw, as C# requires.
            omoObject = null;
            bCanForceDrop = true;

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            // omoObject is handed out even when the prompt returns false, so the caller receives
            // whatever GetTable returned.
            omoObject = connCtx.GetTable(objectName, schemaName);

            return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename,
                        ORDDTB.TypeOfDatabaseObject.Table, false);
        }

        /// <summary>
        /// Second drop stage. Unless justDoTheCleanUp is set, it shows and runs the drop SQL, then
        /// passes to the base for the common cleanup.
        /// </summary>
        protected override void OnDropData(ORDDTB.OmoObject omoObject,
                        OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
        {
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            // A null object returns at once, so the base cleanup is skipped as well.
            if (omoObject == null)
                return;

            ORDDTB.TableBase table = omoObject as ORDDTB.TableBase;
            if (!justDoTheCleanUp)
            {
                // Initialize runs before both GetDropSQL and Drop. The SQL is shown and then
                // executed with the same AppendSchemaName setting.
                table.Initialize();
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(table.GetDropSQL(OracleUILConn.AppendSchemaName));
                table.Drop(OracleUILConn.AppendSchemaName);
            }

            // Clears only the local reference. The base call still receives omoObject.
            table = null;
            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
        }

        /// <summary>
        /// Force variant of the second stage. It always initializes and runs the force drop SQL,
        /// then calls the base OnDropData with justDoTheCleanUp set to false.
        /// </summary>
        protected override void OnForceDropData(ORDDTB.OmoObject omoObject, OracleUILConnCtx connCtx, int itemId)
        {
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            ORDDTB.TableBase table = omoObject as ORDDTB.TableBase;
            table.Initialize();
            // The force SQL is shown before it is executed, with the same AppendSchemaName setting
            // for both.
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(table.GetDropForceSQL(OracleUILConn.AppendSchemaName));
            table.DropForce(OracleUILConn.AppendSchemaName);
            
            table = null;

            // The cleanup goes through base.OnDropData, not a base force method, so both drop
            // paths end in the same cleanup.
            base.OnDropData(omoObject, connCtx, itemId, false);
        }
    }
}
