/*
 * Handles two Server Explorer commands on Oracle table nodes: opening the table designer and
 * renaming. InitializeCommands binds each command ID to a handler through m_vCommands. Both
 * handlers read the selected hierarchy item from the first command argument and get a connection
 * context for the node's owner schema. Designing walks up to the nearest Table node, turns away
 * nested-table-type tables and tables with a non-zero IOTType, and launches the designer with a
 * refresh handler. Renaming changes the database only for TableIndex nodes: it renames the index,
 * reports to the output pane, updates the node's path in the hierarchy and refreshes any open
 * designer for the table.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Command handler for table nodes; all of its behaviour is set up in the InitializeCommands
    /// override and carried out by the two private handlers it registers.
    /// </summary>
    class OracleTableDesignCommandHandler : OracleBaseCommandHandler
    {
        public OracleTableDesignCommandHandler()
        {
        }

        protected override void InitializeCommands()
        {
            OracleVSGCmd vCmd;
            //Design table
            {
                // Command 18 in the package command group; the OleCommand key added below must
                // carry the same group and ID as the command object.
                vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 18u);
                vCmd.On = true;
                vCmd.Hidden = false;
                vCmd.Enabled = true;
                vCmd.Execed += new OracleVSGCmdExecHandler(OnDesignTable);
                m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet,
                    18), vCmd);
            }
          

            //Rename
            {
                // Rename is bound to the standard VSStd97 Rename command rather than to a
                // package-specific ID.
                vCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, (int)Microsoft.VisualStudio.VSConstants.VSStd97CmdID.Rename);
                vCmd.On = true;
                vCmd.Hidden = false;
                vCmd.Enabled = true;
                vCmd.Execed += new OracleVSGCmdExecHandler(OnRename);
                m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97,
                    (int)Microsoft.VisualStudio.VSConstants.VSStd97CmdID.Rename), vCmd);
            }
        }

        /// <summary>
        /// Opens the table designer for the selected node or its nearest Table ancestor. Every
        /// exception is only written to the debug output, so a failure shows the user nothing.
        /// </summary>
        private void OnDesignTable(object sender, OracleVSGCmdExecArgs args)
        {
            OracleCommandArguments omCArgs = args.Args[0] as OracleCommandArguments;
            OracleConnectionSupport connSupport =
                DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;

            int itemId = omCArgs.m_vItemID;
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor dataViewHierarchyAccessor =
                this.DataViewHierarchyAccessor;
            try
            {
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                // The walk starts at the selected item itself, so a Table node is used directly
                // while a node below a table climbs one parent per step; a parent of -1 ends the
                // walk with no table found, and then nothing is launched.
                while (itemId != -1)
                {
                    String sType = dataViewHierarchyAccessor.GetObjectType(itemId) as String;
                    if (sType == "Table")
                    {
                        break;
                    }
                    itemId =
                        (int)dataViewHierarchyAccessor.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent);
                }

                if (itemId != -1)
                {
                    string tableName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;
                    string owner = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;
                    // The context is chosen by the node's Owner, so the table is read under that
                    // schema.
                    OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(owner);
                    Oracle.Management.Omo.TableBase tableObj = uilConnCtx.GetTable(tableName, owner);

                    // A null table object skips both checks below, and the designer is still
                    // launched for it.
                    if (tableObj != null && OracleUILHelper.IsNestedTableTypeTable(tableObj, uilConnCtx))
                    {
                        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                 OracleSVCRes.GetString(OracleRESStr.MsgOperationNotSupportedForNestedTable),
                                 0,
                                 OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                 OracleVSGMsgBoxIcon.NoIcon);
                        return;
                    }
                    // Any non-zero IOTType blocks the designer with its own caption and message.
                    if (tableObj != null && ((Oracle.Management.Omo.TableBase)tableObj).IOTType != 0)
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                                                             OracleSVCRes.GetString(OracleRESStr.CaptionTableDesigner),
                                                             OracleSVCRes.GetString(OracleRESStr.MsgErrorIOTNotSupported),
                                                             0,
                                                             OracleVSGMsgBoxBtns.Ok,
                                                             OracleVSGMsgBoxBtn.Ok,
                                                             OracleVSGMsgBoxIcon.NoIcon);

                        return;
                    }

                    // The refresh handler is given the path of the table's parent node and the
                    // path of the table node, and is passed to the designer as a plain object.
                    OracleRefreshObjectEventCommandHandler evtRefreshTable
                       = new OracleRefreshObjectEventCommandHandler(dataViewHierarchyAccessor, 
                           OracleEventCommandHandler.GetNodePath(dataViewHierarchyAccessor, 
                              (int)dataViewHierarchyAccessor.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Parent)),
                           OracleEventCommandHandler.GetNodePath(dataViewHierarchyAccessor, itemId));

                    // The designer gets its context from a second GetOracleUILConnectionCtx call
                    // with the same owner.
                    OracleUILTabDesDocData.Launch(tableName,
                                                          owner,
                                                          connSupport.GetOracleUILConnectionCtx(owner),
                                                          (System.Object)evtRefreshTable);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
        }

        /// <summary>
        /// Serves the rename command in three ways: with no argument array it reads the node
        /// caption and does nothing more; with arguments whose last element is null it returns the
        /// current Name through m_vResult; otherwise it renames the object to that last element.
        /// Only TableIndex nodes lead to a database change.
        /// </summary>
        private void OnRename(object sender, OracleVSGCmdExecArgs args)
        {
            OracleConnectionSupport connSupport =
                this.DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;

            OracleCommandArguments omCArgs = args.Args[0] as OracleCommandArguments;
            int itemId = omCArgs.m_vItemID;
            
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor dataViewHierarchyAccessor =
                this.DataViewHierarchyAccessor;

            string newName = null;
            object[] refinedArgs = ((OracleCommandArguments)args.Args[0]).m_vArguments as object[];

            // If first refinedArgs is null, edit Label only, otherwise rename object
            if (refinedArgs == null)
            {
                // Filling newName from the caption makes the newName == null test below fail, so a
                // label-only edit never reaches the rename code.
                newName = dataViewHierarchyAccessor.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_Caption) as string;
            }

            OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
            if (newName == null)
            {

                int nArgs = refinedArgs.Length;
                // The new name is the last argument; e.g. for arguments {x, "IDX_NEW"}, nArgs is 2
                // and refinedArgs[1] is used. An empty array or a null last element goes to the
                // else branch instead.
                if (nArgs > 0 && refinedArgs[nArgs - 1] != null)
                {
                    try
                    {
                        try
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleTableDesignCommandHandler.OnRename", "Begin renaming table");
                            newName = refinedArgs[nArgs - 1] as string;

                            String objName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Name") as string;
                            // An index node carries its parent table in the "Table" property,
                            // separate from its own "Name".
                            String tableName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Table") as string;
                            String schemaName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Owner") as string;

                            OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(schemaName);

                            Oracle.Management.Omo.TableViewBase tableObj = uilConnCtx.GetTable(tableName, schemaName);
                            // When the table is gone, the missing-object handling is applied to
                            // the enclosing Table node, found by climbing from the item's parent;
                            // with no Table ancestor the method only returns.
                            if (tableObj == null || tableObj.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                            {
                                //Ancestor chain ordering is different for table index object.

                                var parentTableNodeId = (int)dataViewHierarchyAccessor.GetProperty(itemId,
                                         (int)__VSHPROPID.VSHPROPID_Parent);

                                while (parentTableNodeId != -1)
                                {
                                    String parentType = dataViewHierarchyAccessor.GetObjectType(parentTableNodeId) as String;
                                    if (parentType == "Table")
                                    {
                                        break;
                                    }
                                    parentTableNodeId =
                                        (int)dataViewHierarchyAccessor.GetProperty(parentTableNodeId, (int)__VSHPROPID.VSHPROPID_Parent);
                                }

                                if (parentTableNodeId != -1)
                                {
                                    HandleObjectNotFound(parentTableNodeId);
                                }
                                return;
                            }
                            // The table is initialized before its Indexes collection is read
                            // below.
                            if (!tableObj.IsInitialized)
                            {
                                tableObj.Initialize();
                            }

                            // newName goes through UnquoteIdentifierPart before it is compared
                            // with the node's Name; it is converted to database form only after
                            // the rename SQL has been displayed.
                            newName = Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceObjectIdentifierUtilities.UnquoteIdentifierPart(
                                newName);

                            string sType = dataViewHierarchyAccessor.GetObjectType(itemId) as string;
                            // Nodes of any other type fall through with no database change and no
                            // message.
                            if (sType == "TableIndex")
                            {
                                // String.Compare is case-sensitive here, so renaming idx to IDX is
                                // not treated as no change.
                                if (String.Compare(objName, newName) == 0)
                                {
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                                                  "OracleTableDesignCommandHandler.OnRename",
                                                  string.Format("Nothing to rename. New name for index object is same as existing name: {0}", objName));
                                    return;
                                }
                                // The converted objName is the key used for tableObj.Indexes;
                                // schemaName gets the same conversion further down before it
                                // appears in the messages and the node path.
                                objName = Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objName);
                                Oracle.Management.Omo.Index indexObj = tableObj.Indexes[objName];

                                if (indexObj == null)
                                {
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                                  "OracleTableDesignCommandHandler.OnRename",
                                                  string.Format("Error - Cannot rename index object: {0}.{1}. Index object does not exist in the database",
                                                  schemaName, objName));

                                    // Here the index node itself, not the table, is treated as
                                    // missing.
                                    HandleObjectNotFound(itemId);

                                    return;
                                }
                                if (!indexObj.IsInitialized)
                                {
                                    indexObj.Initialize();
                                }
                                schemaName = Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(schemaName);
                                // The header shows the old and new qualified names, e.g. S.IDX_A
                                // to S.IDX_B; the new name is still in its unquoted form at this
                                // point.
                                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(
                                   OracleSVCRes.GetString(OracleRESStr.MsgRenaming),
                                   OracleSVCRes.GetString(OracleRESStr.NodeTypeIdx),
                                   schemaName + "." + objName,
                                   schemaName + "." + newName));

                                // The rename SQL is generated from the unquoted name and shown
                                // before the rename is executed.
                                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(indexObj.GetRenameSQL(newName, true));
                                 // Only the value passed to Rename is in database representation.
                                 newName= Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(newName);
                                try
                                {
                                    // A failure here is reported in the output pane and the
                                    // activity log and ends the method, so the outer catch blocks
                                    // and their message box are not reached; the finally below
                                    // writes the footer after success and failure alike.
                                    indexObj.Rename(newName, true);

                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                                       OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                                }
                                catch (Exception ex)
                                {
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                                       OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ex.Message);

                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                     "OracleTableDesignCommandHandler.OnRename",
                                                     string.Format("Exception when renaming table in database from {0}.{1} to {2}.{3}",
                                                     schemaName, objName, schemaName, newName), 0, ex);

                                    return;
                                }
                                finally
                                {
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                                }

                                // docId identifies a designer document for this table on this
                                // connection; a null result from GetDoc means none is open.
                                string docId = OracleUILDocDataBase.GetDocId(tableObj.Name, tableObj.OwnerSchemaName, "Table", uilConnCtx.UILConn.Id);
                                OracleUILTabDesDocData tableDoc = (OracleUILTabDesDocData)OracleUILGlobal.GetDoc(docId);

                                // The new node path is the parent's path, '/', and an identifier
                                // built from the index's Name as it stands after Rename;
                                // HierarchyUpdateNodePath receives itemId by ref and may change
                                // the local copy.
                                String absChildNodePath = OracleEventCommandHandler.GetNodePath(dataViewHierarchyAccessor,
                                    (int)dataViewHierarchyAccessor.GetProperty(itemId, (int)(__VSHPROPID.VSHPROPID_Parent)))
                                    + '/' +
                                    OracleEventCommandHandler.TableObjectBuildObjectId("TableIndex",
                                            schemaName, tableName, indexObj.Name);

                                OracleBaseCommandHandler.HierarchyUpdateNodePath(dataViewHierarchyAccessor, ref itemId,
                                    absChildNodePath, false);

                                // Refresh(true) is called only when a designer document for the
                                // table is open.
                                if (tableDoc != null)
                                {
                                    tableDoc.Refresh(true);
                                }
                            }

                        }
                        
                        catch (Oracle.Management.Omo.OmoException omoEx)
                        {
                            OracleSVCDbg.WriteLine(omoEx);

                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                    "OracleTableDesignCommandHandler.OnRename",
                                                    "Table no longer exists in the database", 0, omoEx);


                            // Only deletion or not-exists error codes mark the node as missing;
                            // any other OMO error is logged with no dialog.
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
                                                    "OracleTableDesignCommandHandler.OnRename",
                                                    "Exception when renaming table", 0, ex);

                            // Of the exceptions that reach this point, only non-OMO ones are shown
                            // to the user, with their message text.
                            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                     ex.Message,
                                     0,
                                     OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                     OracleVSGMsgBoxIcon.NoIcon);
                        }
                    }
                    finally
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleTableDesignCommandHandler.OnRename", "End renaming table");
                    }
                }
                else
                {
                    //No new name given, return the current name
                    var strObjName = dataViewHierarchyAccessor.GetObjectProperty(itemId, "Name");
                    omCArgs.m_vResult = strObjName;
                }
            }
        }
    }
}
