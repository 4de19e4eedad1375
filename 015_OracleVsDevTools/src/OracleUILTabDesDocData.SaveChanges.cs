using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Text;

using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;

using DataBaseType = Oracle.Management.Omo.DataBaseType;


namespace Oracle.VsDevTools
{
    public partial class OracleUILTabDesDocData : OracleUILDocDataBase
    {
        // methods
        protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
        {
            // variables
            bool bHadCreated = false;             // table got created
            // bHadCreated, declared above, turns true only after table.Create succeeds. The
            // finally block uses it to mark a failed save whose table already exists in the
            // database, and to decide whether the database object needs a refresh. strMethod tags
            // every activity log entry this method writes.
            string strMethod = "OracleUILTabDesDocData.OnSave";

            // The entry log is written before any checks. A save that stops at the open-designer
            // check or the connection check therefore logs this entry without the matching exit
            // entry, which is only written from the finally block.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethod, string.Format("Begin saving changes for table designer: {0}", Caption), 0, null);

            string caption = string.Empty;
            // The document id is built from the current name and schema, so a pending rename is
            // checked against the name the table will have. A true result stops the save before
            // any database work, so nothing needs undoing; the caption returned by IsDesignerOpen
            // goes into the error.
            if (OracleUILHelper.IsDesignerOpen(OracleUILDocDataBase.GetDocId(m_drGen[NAMECOLUMNFORALL] as string, m_drGen[TABLESCHEMACOLUMN] as string, TypeIDForDoc, ConnCtx.UILConn.Id),
                out caption, this))
            {
                OnSaveError(eventArgs, new OracleUILTabDesDocDataError(this, 1, caption, null, false, null, false));
                return;
            }

            // make certain that connection is still open
            try
            {
                // Open is attempted on every save. A failure returns before the wait cursor, the
                // output header and the try/finally, so no failed-save text or footer reaches the
                // output pane for this path; the only traces are the activity log entry and the
                // OnSaveError report.
                ConnCtx.UILConn.Open();
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception Connection Error for table designer: {0}", Caption), 0, e);
                // The reported text wraps the connection-error message in the generic saving-error
                // format, and the exception is attached to the error object.
                OnSaveError(eventArgs, new OracleUILTabDesDocDataError(this, 2, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow)), null, false, e, false));
                return;
            }

            // set once all changes got saved
            bool bSuccess = false;

            // table object
            Oracle.Management.Omo.TableBase table = null;

            // The cursor in effect before the save is kept so the finally block can put it back on
            // every path that reaches the try.
            Cursor cCurr = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // The Original version of the name is what the database still holds. It is used to
            // fetch the existing table and, compared with the current value, to detect a rename.
            // Example: original EMP with current STAFF means a rename is pending; EMP and EMP
            // means none. strFullName, formatted against the connection's owner schema, is used
            // only in messages.
            string strOriginalName = (string)m_drGen[NAMECOLUMNFORALL, DataRowVersion.Original];
            string strFullName = OracleUIVHelper.FormatIdentifier((string)m_drGen[TABLESCHEMACOLUMN], (string)m_drGen[NAMECOLUMNFORALL], null, null, ConnCtx.OwnerSchemaName);
            // Create on the general row marks a design that has not yet been saved. bNew can also
            // be switched on below when the saved table has vanished from the database.
            bool bNew = (bool)m_drGen["Create"];

            // Every path from here on runs inside the try, so DisplayDoneFooter in the finally
            // block closes this header.
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSavingToDatabase), strFullName));

            // try/finally
            try
            {
                // get the table object from the database
                table = null;

                // Existing design: the table is fetched by its original name and schema. An object
                // whose State is NotInDatabase is handled exactly like a missing one, so both lead
                // to the recreate branch further down.
                if (bNew == false)
                {
                    table = ConnCtx.GetTable(strOriginalName, (string)m_drGen[TABLESCHEMACOLUMN]);
                    if (table != null && ((Oracle.Management.Omo.OmoObject)table).State == Oracle.Management.Omo.ObjectState.NotInDatabase) // we could not retrieve the object
                    {
                        table = null;
                    }

                    // if the table exists, initialize
                    if (table != null)
                    {
                        // objError always holds the object currently being initialized, so the
                        // catch can tell a failure on the table itself from one on a child index,
                        // constraint, ref constraint or column.
                        Oracle.Management.Omo.OmoObject objError = null;
                        try
                        {
                            objError = table;

                            if (!table.IsInitialized) table.Initialize();
                            // Indexes, constraints, ref constraints and columns are all
                            // initialized now. This happens before the clone taken further down
                            // and before the lookups by quoted name that the drop, rename and
                            // alter steps perform on these collections.
                            foreach (ICollection objCol in new ICollection[] { table.Indexes, table.Constraints, table.RefConstraints, table.Columns })
                            {
                                foreach (Oracle.Management.Omo.OmoObject obj in objCol)
                                {
                                    objError = obj;
                                    obj.Initialize();
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Only an OmoException with ErrorCode -1451 thrown while initializing
                            // the table itself is absorbed: table becomes null and the save
                            // proceeds as a recreate. The same code from a child object, or any
                            // other exception, reports the error and ends the save.
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception getting table object and initializing for table designer: {0}", Caption), 0, e);

                            // If the table was dropped, we need to create a new one.
                            if (objError is Oracle.Management.Omo.TableBase &&
                                e is Oracle.Management.Omo.OmoException && ((Oracle.Management.Omo.OmoException)e).ErrorCode == -1451)
                            {
                                // Behave as if the table did not exist.
                                table = null;
                            }
                            else
                            {
                                OnSaveError(eventArgs, new OracleUILTabDesDocDataError(this, 1,
                                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), e.Message), e));
                                return; // return, this is a valid return
                            }
                        }
                    }

                    // Recreate path, reached when the lookup found nothing, found NotInDatabase,
                    // or absorbed -1451 above. The error built here carries a second, confirming
                    // message. The save goes on only when OnSaveError returns true; otherwise it
                    // ends with nothing written to the database.
                    if (table == null)  // table doesn't exist, just recreate it.
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, strMethod, string.Format("Saving changes from Table designer: {0}. Table object does not exist in the database.", Caption), 0, null);
                        OracleUILTabDesDocDataError errorEventArgs = new OracleUILTabDesDocDataError(this, 2,
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectNoLongerExists), strFullName),
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmSaveNotExist), strFullName),
                            true, null, false);
                        errorEventArgs.NameOfObjectInError = strFullName;
                        if (!OnSaveError(eventArgs, errorEventArgs))
                        {
                            return;
                        }
                        // The six DataTables are snapshotted into ArrayLists. Every row that is
                        // neither Detached nor Deleted gets Create=true, committed through
                        // OnSave_CommitColumn. From here the whole design, including columns,
                        // constraints and indexes saved before, is treated as new, and deleted
                        // rows are left out of it.
                        ICollection[] cols = new ICollection[]{
                            new ArrayList(m_dtGen.Rows),
                            new ArrayList(m_dtCols.Rows),
                            new ArrayList(m_dtCons.Rows),
                            new ArrayList(m_dtConCols.Rows),
                            new ArrayList(m_dtIdxs.Rows),
                            new ArrayList(m_dtIdxCols.Rows)};
                        for (int i = 0; i < cols.Length; i++)
                        {
                            foreach (DataRow dr in cols[i])
                            {
                                if (dr.RowState != DataRowState.Detached && dr.RowState != DataRowState.Deleted)
                                {
                                    dr["Create"] = true;
                                    OnSave_CommitColumn(dr, "Create");
                                }
                            }
                        }
                        // bNew switches the method onto the create branch, so the stale table
                        // reference, now null, is never cloned.
                        bNew = true;
                    }
                }

                // The target name must be checked when the table is new or renamed; an existing
                // table keeping its name skips this block. Example: renaming EMP to STAFF looks up
                // STAFF; a new table DEPT looks up DEPT.
                if (table == null || ((string)m_drGen[NAMECOLUMNFORALL]) != strOriginalName) // will rename
                {
                    // check for the availability of the table name
                    Oracle.Management.Omo.TableBase otExist = null;
                    try
                    {
                        // The current name and schema are looked up, and an object in the
                        // NotInDatabase state again counts as absent.
                        otExist = ConnCtx.GetTable((string)m_drGen[NAMECOLUMNFORALL], (string)m_drGen[TABLESCHEMACOLUMN]);
                        if (otExist != null && ((Oracle.Management.Omo.OmoObject)otExist).State == Oracle.Management.Omo.ObjectState.NotInDatabase) otExist = null;
                    }
                    catch (Exception e)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {1} when checking for existing table with name: {0}.", (string)m_drGen[NAMECOLUMNFORALL], Caption), 0, e);
                        OnSaveError(eventArgs, new OracleUILTabDesDocDataError(this, 1,
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), e.Message), e));
                        return; // return, we cannot check the availability of the name
                    }


                    // table name already exists
                    if (otExist != null)     // table exists, ask for message and drop table
                    {
                        // warn about force drop
                        string name =
                            OracleUIVHelper.FormatIdentifier(otExist.OwnerSchemaName, otExist.Name, null, null, ConnCtx.OwnerSchemaName);
                        // The name is taken, so the error offers to overwrite the existing table.
                        // When OnSaveError returns false, the general row's name goes back to its
                        // Original value, and UpdateId and UpdateCaption rebuild the document id
                        // and caption from it. The designer is left pointing at the old name. The
                        // same revert follows every later failure in this block.
                        OracleUILTabDesDocDataError errorEventArgs = new OracleUILTabDesDocDataError(this, 4,
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectAlreadyExists), name),
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectAlreadyExistsOverwrite), name),
                            true, null, false);
                        errorEventArgs.NameOfObjectInError = name;
                        if (!OnSaveError(eventArgs, errorEventArgs))
                        {
                            m_drGen[NAMECOLUMNFORALL] = m_drGen[NAMECOLUMNFORALL, DataRowVersion.Original];
                            UpdateId();
                            UpdateCaption();
                            return;
                        }

                        // bDropped chains three stages. First the existing table is initialized,
                        // then a normal drop is attempted. A force drop is attempted only when the
                        // normal drop failed and OnSaveError returned true for its confirming
                        // message.
                        bool bDropped = false;
                        try
                        {
                            if (!otExist.IsInitialized) otExist.Initialize();
                        }
                        catch (Exception e)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {1} when initializing existing table object {0} before deleting in database", name, Caption), 0, e);
                            // ErrorCode -1451 during Initialize counts as the table being already
                            // dropped, so both drop attempts are skipped and the save goes on. Any
                            // other failure reverts the name and ends the save.
                            if (e is Oracle.Management.Omo.OmoException && ((Oracle.Management.Omo.OmoException)e).ErrorCode == -1451)
                            {
                                // Clean drop in progress. We can ignore this.
                                bDropped = true;
                            }
                            else
                            {
                                // initialization failed
                                errorEventArgs = new OracleUILTabDesDocDataError(this, 5,
                                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDropping), name, e.Message), e);
                                errorEventArgs.NameOfObjectInError = name;
                                OnSaveError(eventArgs, errorEventArgs);
                                m_drGen[NAMECOLUMNFORALL] = m_drGen[NAMECOLUMNFORALL, DataRowVersion.Original];
                                UpdateId();
                                UpdateCaption();
                                return;
                            }
                        }

                        // In Common Drop Request
                        if (!bDropped)
                        {
                            try
                            {
                                // The DROP statement is written to the output pane before Drop
                                // runs, so the statement shows even when it fails.
                                WriteToOutputWindow(new string[] { otExist.GetDropSQL(OracleUILConn.AppendSchemaName) });
                                otExist.Drop(OracleUILConn.AppendSchemaName);
                                // bDropped is set only after Drop returns, so an exception leaves
                                // it false for the force-drop stage.
                                WriteToOutputWindow(OracleRESStr.MsgTableDropped);
                                bDropped = true;
                            }
                            catch (Exception e)
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {1} when dropping existing table object {0} in database", name, Caption), 0, e);

                                // A failed normal drop asks, through a second message, whether to
                                // force the drop. If OnSaveError returns true, bDropped stays
                                // false and the force drop below runs; if it returns false, the
                                // name is reverted and the save ends.
                                errorEventArgs = new OracleUILTabDesDocDataError(this, 5,
                                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDropping), name, e.Message),
                                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDroppingQueryForce), name, e.Message), true, e, false);
                                errorEventArgs.NameOfObjectInError = name;
                                if (!OnSaveError(eventArgs, errorEventArgs))
                                {
                                    m_drGen[NAMECOLUMNFORALL] = m_drGen[NAMECOLUMNFORALL, DataRowVersion.Original];
                                    UpdateId();
                                    UpdateCaption();
                                    return;
                                }
                            }
                        }

                        // In Force Drop Request
                        if (!bDropped)
                        {
                            try
                            {
                                // Force drop is the final attempt. Its failure reverts the name,
                                // reports the error and ends the save with no further fallback.
                                WriteToOutputWindow(new string[] { otExist.GetDropForceSQL(OracleUILConn.AppendSchemaName) });
                                otExist.DropForce(OracleUILConn.AppendSchemaName);
                                WriteToOutputWindow(OracleRESStr.MsgTableDropped);
                            }
                            catch (Exception e)
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {1} when force dropping existing table object {0} in database", name, Caption), 0, e);
                                m_drGen[NAMECOLUMNFORALL] = m_drGen[NAMECOLUMNFORALL, DataRowVersion.Original];
                                UpdateId();
                                UpdateCaption();
                                errorEventArgs = new OracleUILTabDesDocDataError(this, 5,
                                                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDropping), name, e.Message), e);
                                errorEventArgs.NameOfObjectInError = name;
                                OnSaveError(eventArgs, errorEventArgs);
                                return;
                            }
                        }
                    }
                }

                // Create branch: the Omo table class follows the designer's Type value
                // (Relational, XML or Object) and is bound to the connection's schema object.
                if (bNew)           // table must be created
                {
                    // create a database schema instance
                    Oracle.Management.Omo.Schema schema = ConnCtx.OmoSchema;

                    switch ((OracleUILTabDesDocData.OracleUILTableType)m_drGen["Type"])
                    {
                        case OracleUILTabDesDocData.OracleUILTableType.Relational:
                            table = new Oracle.Management.Omo.RelationalTable(schema);
                            break;
                        case OracleUILTabDesDocData.OracleUILTableType.XML:
                            table = new Oracle.Management.Omo.XMLTable(schema);
                            break;
                        case OracleUILTabDesDocData.OracleUILTableType.Object:
                            table = new Oracle.Management.Omo.ObjectTable(schema);
                            break;
                    }

                    // Owner and name are wrapped in double quotes so Oracle keeps their exact
                    // case. The lookups in Omo collections throughout this method likewise use
                    // quoted names.
                    table.OwnerSchemaName = "\"" + (string)m_drGen[TABLESCHEMACOLUMN] + "\"";
                    // mark name as quoted
                    table.Name = string.Format("\"{0}\"", ((string)m_drGen[NAMECOLUMNFORALL]));
                }
                else
                {
                    // allow OMO to do the diffs for alter
                    table = table.Clone() as Oracle.Management.Omo.TableBase;

                    // A pending table rename runs on its own, before every other change. Its SQL
                    // is displayed, Rename executes, and on success OnSave_CommitColumn commits
                    // the name column of the general row. Example: EMP renamed to STAFF issues
                    // only the rename here, while column and constraint edits wait for later steps
                    // and go against the clone.
                    if (((string)m_drGen[NAMECOLUMNFORALL]) != strOriginalName)
                    {
                        try
                        {
                            // GetRenameSQL is shown before Rename executes, so the output holds
                            // the statement whether or not it succeeds; both receive the quoted
                            // new name.
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(table.GetRenameSQL(string.Format("\"{0}\"", (string)m_drGen[NAMECOLUMNFORALL]), OracleUILConn.AppendSchemaName));
                            table.Rename(string.Format("\"{0}\"", (string)m_drGen[NAMECOLUMNFORALL]), OracleUILConn.AppendSchemaName);
                            WriteToOutputWindow(OracleRESStr.MsgTableRenamed);
                        }
                        catch (Exception e)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {1} while renaming table object: {0}", (string)m_drGen[NAMECOLUMNFORALL], Caption), 0, e);
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSavingTable), e.Message);
                            // A failed rename reports against the name column of the general row.
                            // It then reverts the name to its Original value and rebuilds the id
                            // and caption, so the designer keeps the name the database still has.
                            OracleUILTabDesDocDataError oSaveException = new OracleUILTabDesDocDataError(this, 6,
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingTable), OracleUIVHelper.FormatIdentifier(strOriginalName), OracleUIVHelper.FormatIdentifier((string)m_drGen[NAMECOLUMNFORALL]), e.Message),
                                        e, m_drGen, NAMECOLUMNFORALL);
                            oSaveException.NameOfObjectInError = strOriginalName;
                            OnSaveError(eventArgs, oSaveException);
                            m_drGen[NAMECOLUMNFORALL] = m_drGen[NAMECOLUMNFORALL, DataRowVersion.Original];
                            UpdateId();
                            UpdateCaption();
                            return;
                        }
                        OnSave_CommitColumn(m_drGen, NAMECOLUMNFORALL);
                    }
                }


                // A new table takes every column of the general DataTable; an existing one takes
                // only the fields that GetChangedColumns reports as edited on the general row.
                // OnSave_WriteDrToTab writes them into the Omo object, and its result,
                // bGenModified, decides whether the general ALTER runs further down.
                ICollection oColTab;

                // write out general
                if (bNew)
                    oColTab = m_dtGen.Columns;
                else
                    oColTab = GetChangedColumns(m_drGen);

                bool bGenModified = OnSave_WriteDrToTab(m_drGen, table, oColTab);


                // columns
                DataRow[] drCreateCols = m_dtCols.Select("Create", "Order", DataViewRowState.CurrentRows);
                // drCreateCols holds the current rows flagged Create, sorted by Order. It is used
                // again by the all-columns-dropped cases, the final column adds, the constraint
                // helper and several rollbacks. For a new table each row is added to the Omo
                // object in that order. A false return means OnSave_AddCol has already reported
                // the error, so the save only sets table to null and returns.
                if (bNew)
                {
                    foreach (DataRow drCol in drCreateCols)
                    {
                        Oracle.Management.Omo.Column col;
                        if (!OnSave_AddCol(drCol, table, m_dtCols, out col, eventArgs, OracleSVCRes.GetString(OracleRESStr.MsgErrorSavingTable)))
                        {
                            table = null;
                            return; // Error was handled by helper function.
                        }
                    }
                }

                // These selections are taken before anything is dropped, so they still reflect the
                // designer's edits: altered existing constraints, and deleted or altered existing
                // indexes.
                DataRow[] drAltCons = m_dtCons.Select("NOT Create", null, DataViewRowState.ModifiedCurrent);
                DataRow[] drDelIdxs = m_dtIdxs.Select("NOT Create", null, DataViewRowState.Deleted);
                DataRow[] drAltIdxs = m_dtIdxs.Select("NOT Create", null, DataViewRowState.ModifiedCurrent);

                // alter & drop on existing table
                if (!bNew)
                {
                    // process general tab alter
                    if (bGenModified)
                    {
                        // This runs only when OnSave_WriteDrToTab reported edits. A failure
                        // rejects the general row's changes, returning its fields to their
                        // Original values before reporting. Success accepts them, so the same
                        // edits are not sent again.
                        try
                        {
                            // GetAlterSQLs is written out before Alter runs, the same pattern used
                            // for every ALTER in this method, so the statements appear in the
                            // output even when execution throws.
                            WriteToOutputWindow(table.GetAlterSQLs(OracleUILConn.AppendSchemaName));
                            table.Alter(OracleUILConn.AppendSchemaName);
                            WriteToOutputWindow(OracleRESStr.MsgTableModified);
                        }
                        catch (Exception e)
                        {
                            // reject changes in datarows
                            m_drGen.RejectChanges();
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {2} when altering existing table object {0}.{1}", table.OwnerSchemaName, table.Name, Caption), 0, e);
                            OracleUILTabDesDocDataError oSaveException = new OracleUILTabDesDocDataError(this, 7,
                                                                                                         string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAlteringTable), e.Message),
                                                                                                         e, m_drGen);
                            // The error is tied to the whole general row and names the table by
                            // its Omo name.
                            oSaveException.NameOfObjectInError = table.Name;
                            OnSaveError(eventArgs, oSaveException);
                            return;
                        }

                        // changes took place
                        m_drGen.AcceptChanges();
                    }


                    // handle dropping of constraints
                    DataRow[] drDroppedCons = m_dtCons.Select("NOT Create", null, DataViewRowState.Deleted);
                    // Pruning pass: a deleted constraint whose original name is no longer in the
                    // clone's Constraints or RefConstraints (chosen by its Original Type) is
                    // already gone on the server. Its row is deleted and accepted, which removes
                    // it from the DataTable, so no DROP is attempted. Deleted rows are read
                    // through their Original version because ADO.NET gives no current version for
                    // them.
                    bool bDeletedCons = false;
                    foreach (DataRow drCon in drDroppedCons)
                    {
                        // Constraint keys are quoted names; for example, original name PK_EMP
                        // gives the key "PK_EMP".
                        string strName = "\"" + (string)drCon[NAMECOLUMNFORALL, DataRowVersion.Original] + "\"";

                        Oracle.Management.Omo.ConstraintBase conExist;
                        if ((OracleUILTabDesDocData.OracleUILConstraintType)drCon["Type", DataRowVersion.Original] !=
                            OracleUILTabDesDocData.OracleUILConstraintType.Ref)
                            conExist = table.Constraints[strName];
                        else
                            conExist = table.RefConstraints[strName];

                        // constraint got dropped, cascade
                        if (conExist == null)
                        {
                            // OracleSVCDbg only records the pruned name; nothing is reported to
                            // the user for constraints that vanished on the server.
                            OracleSVCDbg.WriteLine("Constraint no longer exists: {0}", strName);
                            drCon.Delete();
                            drCon.AcceptChanges();
                            bDeletedCons = true;
                        }
                    }
                    // Re-selecting leaves out the pruned rows, keeping only constraints that still
                    // need a DROP.
                    if (bDeletedCons)
                        drDroppedCons = m_dtCons.Select("NOT Create", null, DataViewRowState.Deleted);

                    // there might be "cascading" dropped columns (deleted constraints)
                    bool bDeletedAltCons = false;
                    // The same pruning runs for altered constraints. Type is read from the current
                    // version since these rows are not deleted. The name still comes from Original
                    // because a pending rename has not reached the database yet.
                    foreach (DataRow drCon in drAltCons)
                    {
                        string strName = "\"" + (string)drCon[NAMECOLUMNFORALL, DataRowVersion.Original] + "\"";

                        Oracle.Management.Omo.ConstraintBase conExist;
                        if ((OracleUILTabDesDocData.OracleUILConstraintType)drCon["Type"] !=
                            OracleUILTabDesDocData.OracleUILConstraintType.Ref)
                            conExist = table.Constraints[strName];
                        else
                            conExist = table.RefConstraints[strName];

                        // constraint got dropped, cascade
                        if (conExist == null)
                        {
                            OracleSVCDbg.WriteLine("Constraint no longer exists: {0}", strName);
                            drCon.Delete();
                            drCon.AcceptChanges();
                            bDeletedAltCons = true;
                        }
                    }
                    if (bDeletedAltCons)
                        drAltCons = m_dtCons.Select("NOT Create", null, DataViewRowState.ModifiedCurrent);

                    // constraints on dropped columns already dropped
                    foreach (DataRow drCon in drDroppedCons)
                    {
                        // Each remaining deleted constraint is taken out of the Omo collection and
                        // sent as its own ALTER, then its row is accepted, so a failure leaves
                        // earlier drops done. Example: deleted constraints A then B; if B fails, A
                        // is already gone and accepted, while B is put back into its collection
                        // and its row rejected, so it reappears in the designer.
                        string strName = (string)drCon[NAMECOLUMNFORALL, DataRowVersion.Original];
                        string strQName = "\"" + strName + "\"";

                        // drop constraint
                        Oracle.Management.Omo.ConstraintBase con;
                        if ((OracleUILTabDesDocData.OracleUILConstraintType)drCon["Type", DataRowVersion.Original] !=
                            OracleUILTabDesDocData.OracleUILConstraintType.Ref)
                        {
                            // Lookups use the Original name and Type because the row is deleted.
                            // Removing the constraint from the clone is what makes the following
                            // Alter generate its drop.
                            con = table.Constraints[strQName];
                            table.Constraints.Remove(con);
                        }
                        else
                        {
                            con = table.RefConstraints[strQName];
                            table.RefConstraints.Remove(con);
                        }

                        try
                        {
                            WriteToOutputWindow(table.GetAlterSQLs(OracleUILConn.AppendSchemaName));
                            table.Alter(OracleUILConn.AppendSchemaName);
                            WriteToOutputWindow(OracleRESStr.MsgConstDropped);
                        }
                        catch (Exception e)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {3} when dropping constraint {0} on table {1}.{2}", strName, table.OwnerSchemaName, table.Name, Caption), 0, e);

                            // ErrorCode 2443 is absorbed: the constraint stays out of the Omo
                            // collection and the row is accepted as dropped. Any other error puts
                            // the constraint back in RefConstraints or Constraints, chosen by its
                            // runtime type.
                            if (e is Oracle.Management.Omo.OmoException && ((Oracle.Management.Omo.OmoException)e).ErrorCode == 2443)   // Constraint does not exist, cascade manually
                            {
                                // The constraint got dropped on the server, while we were trying to drop it.
                                // Ignore this and move on.
                            }
                            else
                            {
                                // re-add constraint
                                if (con is Oracle.Management.Omo.RefConstraint)
                                    table.RefConstraints.Add(con);
                                else
                                    table.Constraints.Add(con);

                                drCon.RejectChanges();
                                string message = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorDroppingConstraint),
                                    OracleUIVHelper.FormatIdentifier(strName), e.Message);
                                OracleUILTabDesDocDataError oSaveException = new OracleUILTabDesDocDataError(this, 13, message, e, drCon);
                                oSaveException.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(strName);
                                OnSaveError(eventArgs, oSaveException);
                                return;
                            }
                        }

                        // constraint got dropped successfully
                        drCon.AcceptChanges();
                    }


                    // handle dropping of indexes
                    bool bDeletedIdxs = false;
                    // Indexes are keyed by an owner-qualified quoted name, unlike constraints and
                    // columns. Example: owner HR and index IX_EMP give the key "HR"."IX_EMP". A
                    // missing index has its row deleted and accepted, as with constraints.
                    foreach (DataRow drIdx in drDelIdxs)
                    {
                        string strName = (string)drIdx[NAMECOLUMNFORALL, DataRowVersion.Original];
                        string strQName = "\"" + (string)drIdx["Owner", DataRowVersion.Original] + "\".\"" + strName + "\"";
                        Oracle.Management.Omo.Index idxExist = table.Indexes[strQName];

                        // constraint got dropped, cascade
                        if (idxExist == null)
                        {
                            OracleSVCDbg.WriteLine("Index no longer exists: {0}", strQName);
                            drIdx.Delete();
                            drIdx.AcceptChanges();
                            bDeletedIdxs = true;
                        }
                    }
                    if (bDeletedIdxs)
                        drDelIdxs = m_dtIdxs.Select("NOT Create", null, DataViewRowState.Deleted);

                    // there might be "cascading" dropped columns (deleted indexes)
                    bool bDeletedAltIdxs = false;
                    // Altered indexes are pruned the same way, using the Original owner and name
                    // because a pending rename has not run yet.
                    foreach (DataRow drIdx in drAltIdxs)
                    {
                        // Make sure the index still exists
                        string strName = "\"" + (string)drIdx["Owner", DataRowVersion.Original] + "\".\"" + (string)drIdx[NAMECOLUMNFORALL, DataRowVersion.Original] + "\"";
                        Oracle.Management.Omo.Index idxExist = table.Indexes[strName];

                        // constraint got dropped, cascade
                        if (idxExist == null)
                        {
                            OracleSVCDbg.WriteLine("Index no longer exists: {0}", strName);
                            drIdx.Delete();
                            drIdx.AcceptChanges();
                            bDeletedAltIdxs = true;
                        }
                    }
                    if (bDeletedAltIdxs)
                        drAltIdxs = m_dtIdxs.Select("NOT Create", null, DataViewRowState.ModifiedCurrent);

                    // constraints on dropped columns already dropped
                    foreach (DataRow drIdx in drDelIdxs)
                    {
                        // Deleted indexes follow the constraint pattern: remove from the clone,
                        // issue one ALTER, accept the row. Here the index is put back into the
                        // collection before the error code is checked. An absorbed 1418 therefore
                        // leaves it in the Omo object while its row is accepted as dropped.
                        string strName = (string)drIdx[NAMECOLUMNFORALL, DataRowVersion.Original];
                        string strOwner = (string)drIdx["Owner", DataRowVersion.Original];
                        string strQName = "\"" + strOwner + "\"" + ".\"" + strName + "\"";

                        // drop index
                        Oracle.Management.Omo.Index idx = table.Indexes[strQName];
                        // The index is removed from the clone so the following Alter generates the
                        // statements that drop it.
                        table.Indexes.Remove(idx);

                        try
                        {
                            WriteToOutputWindow(table.GetAlterSQLs(OracleUILConn.AppendSchemaName));
                            table.Alter(OracleUILConn.AppendSchemaName);
                            WriteToOutputWindow(OracleRESStr.MsgIndexDropped);
                        }
                        catch (Exception e)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {1} when dropping index {0} on table.", strName, Caption), 0, e);

                            // re-add index
                            table.Indexes.Add(idx);

                            if (e is Oracle.Management.Omo.OmoException && ((Oracle.Management.Omo.OmoException)e).ErrorCode == 1418)   // Index does not exist, cascade manually
                            {
                                // Index no longer exists on server (could have gotten deleted)
                            }
                            else
                            {
                                // Any other failure un-deletes the row and reports it. Every row
                                // in drCreateCols is then reset to Create=true with AcceptChanges
                                // before the save ends.
                                drIdx.RejectChanges();
                                string message = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorDroppingIndex),
                                    OracleUIVHelper.FormatIdentifier(strName), e.Message);
                                OracleUILTabDesDocDataError oSaveException = new OracleUILTabDesDocDataError(this, 14, message, e, drIdx);
                                oSaveException.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(strName);
                                OnSaveError(eventArgs, oSaveException);
                                foreach (DataRow drCol in drCreateCols)
                                {
                                    drCol["Create"] = true;
                                    drCol.AcceptChanges();
                                }
                                return;
                            }
                        }

                        // index got dropped successfully
                        drIdx.AcceptChanges();
                    }

                    // handle column deletion
                    DataRow[] drDelCols = m_dtCols.Select("NOT Create", null, DataViewRowState.Deleted);
                    DataRow[] drAltCols = m_dtCols.Select("NOT Create", null, DataViewRowState.ModifiedCurrent);

                    // constraints on dropped columns already dropped
                    // there might be "cascading" dropped columns (deleted constraints)
                    bool bDeletedCols = false;
                    // Deleted columns that the clone no longer has are pruned like constraints and
                    // indexes; the re-selections below keep only the rows that still need a DROP.
                    foreach (DataRow drCol in drDelCols)
                    {
                        // Check whether the column still exists.
                        string strName = "\"" + (string)drCol[NAMECOLUMNFORALL, DataRowVersion.Original] + "\"";

                        // Columns use the plain quoted name, without an owner, as their key.
                        Oracle.Management.Omo.Column colExist = table.Columns[strName];

                        // column got already dropped
                        if (colExist == null)
                        {
                            OracleSVCDbg.WriteLine("Column no longer exists: {0}", strName);
                            drCol.Delete();
                            drCol.AcceptChanges();
                            bDeletedCols = true;
                        }
                    }

                    if (bDeletedCols)
                        drDelCols = m_dtCols.Select("NOT Create", null, DataViewRowState.Deleted);

                    bool bDeletedAltCols = false;
                    // Altered columns are checked by Original name too, so a column renamed in the
                    // designer is still found under its database name.
                    foreach (DataRow drCol in drAltCols)
                    {
                        // Make sure the column still exists
                        string strName = "\"" + (string)drCol[NAMECOLUMNFORALL, DataRowVersion.Original] + "\"";

                        Oracle.Management.Omo.Column colExist = table.Columns[strName];

                        // column got already dropped
                        if (colExist == null)
                        {
                            OracleSVCDbg.WriteLine("Column no longer exists: {0}", strName);
                            drCol.Delete();
                            drCol.AcceptChanges();
                            bDeletedAltCols = true;
                        }
                    }

                    if (bDeletedAltCols)
                        drAltCols = m_dtCols.Select("NOT Create", null, DataViewRowState.ModifiedCurrent);

                    #region Alter on Remaining Existing Columns for Relational Tables.
                    // Alter on remaining Existing Columns only for relational tables

                    // Remove and undo some column drop/add cases
                    DataRow drTempDropColumn = null;        // special case #1
                    DataRow drTempAddColumn = null;         // special case #2

                    // bSameDrop is true when the number of deleted column rows equals the column
                    // count of the loaded table, meaning every existing column is being dropped.
                    // Example: a three-column table with all three deleted and NEWCOL added gives
                    // 3 == 3 and the special handling below. Deleting two of the three gives 2 !=
                    // 3 and the ordinary drop, rename, modify and add path.
                    int iExDelColumns = table.Columns.Count;
                    int iCrtDelColumns = drDelCols.Length;
                    bool bSameDrop = iCrtDelColumns == iExDelColumns;

                    // We cannot delete all the edit all the columns on a relational table
                    // Delete the existing columns and remove some to check this condition
                    if (bSameDrop)
                    {
                        int iCrtAddColumns = drCreateCols.Length;
                        // With no added columns the table would be left with none. Every delete is
                        // undone with RejectChanges, and the error is reported against the columns
                        // DataTable.
                        if (iCrtAddColumns == 0)
                        {
                            foreach (DataRow dr in drDelCols)
                            {
                                dr.RejectChanges();
                            }
                            // The log entry and the error both go out, and the save ends with the
                            // column deletions restored in the designer.
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethod, string.Format("Error cannot drop all columns in a table when saving changes from table designer: {0}", Caption), 0, null);
                            OracleUILTabDesDocDataError errorEventArgs = new OracleUILTabDesDocDataError(this, 8, OracleSVCRes.GetString(OracleRESStr.MsgErrorDropAllTableColumns), m_dtCols);
                            errorEventArgs.NameOfObjectInError = string.Empty;
                            OnSaveError(eventArgs, errorEventArgs);
                            return;
                        }


                        // The first deleted row and the first added row in Order drive the name
                        // and LONG checks that follow.
                        DataRow drDelColumn = drDelCols[0];
                        string strDelName = (string)drDelColumn[NAMECOLUMNFORALL, DataRowVersion.Original];
                        DataRow drAddColumn = drCreateCols[0];
                        string strAddName = (string)drAddColumn[NAMECOLUMNFORALL];

                        // Case where just one column is Deleted and one is Added.
                        if (iCrtAddColumns == 1 && iCrtDelColumns == 1)
                        {
                            // That column could be already added when adding indexes and constraints
                            // Alter, Rename and Drop Special case but only for LONGS, Decide here
                            if (strAddName == strDelName)
                            {
                                // One delete plus one add under the same name is refused. This
                                // path adds a new column before dropping the last old one, so the
                                // two names would clash. All deletes are rejected and the user is
                                // told to split the work over several saves. Example: only column
                                // C exists, C is deleted and a new C is added.
                                foreach (DataRow dr in drDelCols)
                                {
                                    dr.RejectChanges();
                                }
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethod, string.Format("Error when saving changes for table designer: {0}. An error occurred while dropping the columns: Cannot perform the specifed column additions and deletions in a single save. Try adding a temporary column and performing the modifications in multiple saves.", Caption), 0, null);
                                OracleUILTabDesDocDataError errorEventArgs = new OracleUILTabDesDocDataError(this, 9, OracleSVCRes.GetString(OracleRESStr.MsgErrorCannotPerformColumnOpsInASingleSave), m_dtCols);
                                errorEventArgs.NameOfObjectInError = strAddName;
                                OnSaveError(eventArgs, errorEventArgs);
                                return;

                            }
                        }

                        // LONG and LONG_RAW are treated alike. Oracle allows at most one such
                        // column per table, and this path adds before it drops. The next three
                        // checks refuse layouts that would need a second LONG-type column present,
                        // or that would reuse a dropped name before the drop.
                        DataBaseType dbtDelColumnType = (DataBaseType)drDelColumn["DataType", DataRowVersion.Original];
                        DataBaseType dbtAddColumnType = (DataBaseType)drAddColumn["DataType"];
                        bool bDelIsLong = dbtDelColumnType == DataBaseType.LONG || dbtDelColumnType == DataBaseType.LONG_RAW;
                        bool bAddIsLong = dbtAddColumnType == DataBaseType.LONG || dbtAddColumnType == DataBaseType.LONG_RAW;

                        // Case where just one column is Deleted (which is a LONG) and a LONG is Added.
                        if (iCrtDelColumns == 1)
                        {
                            // One deleted column that is LONG-type, with a first added column that
                            // is also LONG-type, is refused whatever else is added, and every
                            // delete is rejected.
                            if (bDelIsLong)
                            {
                                if (bAddIsLong)
                                {
                                    foreach (DataRow dr in drDelCols)
                                    {
                                        dr.RejectChanges();
                                    }
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethod, string.Format("Error when saving changes from table designer {0}. An error occurred while dropping LONG or LONGRAW datatype columns: Cannot perform the specifed column additions and deletions in a single save. Try adding a temporary column and performing the modifications in multiple saves.", Caption), 0, null);
                                    OracleUILTabDesDocDataError errorEventArgs = new OracleUILTabDesDocDataError(this, 9, OracleSVCRes.GetString(OracleRESStr.MsgErrorCannotPerformColumnOpsInASingleSave), m_dtCols);
                                    errorEventArgs.NameOfObjectInError = strAddName;
                                    OnSaveError(eventArgs, errorEventArgs);
                                    return;
                                }
                            }
                        }

                        // Two adds and one LONG-type delete are refused when one added column
                        // reuses the deleted name while the other is LONG-type. Example: delete
                        // LONG column DOC, add A as LONG and then DOC; A is LONG and the second
                        // name equals DOC, so the save stops.
                        if (iCrtAddColumns == 2 && iCrtDelColumns == 1)
                        {
                            if (bDelIsLong)
                            {
                                DataRow drAddedColumn = drCreateCols[1];
                                string strAddedName = (string)drAddedColumn[NAMECOLUMNFORALL];
                                DataBaseType dbtAddedColumnType = (DataBaseType)drAddedColumn["DataType"];
                                bool ExistingAddIsLong = dbtAddedColumnType == DataBaseType.LONG || dbtAddedColumnType == DataBaseType.LONG_RAW;
                                if ((bAddIsLong && strAddedName == strDelName) || (ExistingAddIsLong && strAddName == strDelName))
                                {
                                    foreach (DataRow dr in drDelCols)
                                    {
                                        dr.RejectChanges();
                                    }
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethod, string.Format("Error when saving changes  for table designer: {0}. An error occurred while dropping LONG datatype columns: Cannot perform the specifed column additions and deletions in a single save. Try adding a temporary column and performing the modifications in multiple saves.", Caption), 0, null);
                                    OracleUILTabDesDocDataError errorEventArgs = new OracleUILTabDesDocDataError(this, 9, OracleSVCRes.GetString(OracleRESStr.MsgErrorCannotPerformColumnOpsInASingleSave), m_dtCols);
                                    errorEventArgs.NameOfObjectInError = strAddedName;
                                    OnSaveError(eventArgs, errorEventArgs);
                                    return;
                                }
                            }
                        }

                        // Mirror case with one LONG-type add and two deletes: it is refused when
                        // the added name equals one deleted name while the other deleted column is
                        // LONG-type.
                        if (iCrtAddColumns == 1 && iCrtDelColumns == 2)
                        {
                            if (bAddIsLong)
                            {
                                DataRow drDeletedColumn = drDelCols[1];
                                string strDeletedName = (string)drDeletedColumn[NAMECOLUMNFORALL, DataRowVersion.Original];
                                DataBaseType dbtDeletedColumnType = (DataBaseType)drDeletedColumn["DataType", DataRowVersion.Original];
                                bool ExistingDelIsLong = dbtDeletedColumnType == DataBaseType.LONG || dbtDeletedColumnType == DataBaseType.LONG_RAW;
                                // We like to Undo, Rename, Drop and then Add, if the ADDED COLUMN is dropped or made Temporary
                                if ((bDelIsLong && strAddName == strDeletedName) || (ExistingDelIsLong && strDelName == strAddName))
                                {
                                    foreach (DataRow dr in drDelCols)
                                    {
                                        dr.RejectChanges();
                                    }
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethod, string.Format("Error when saving changes for table designer:{0}. An error occurred while adding LONG datatype columns: Cannot perform the specifed column additions and deletions in a single save. Try adding a temporary column and performing the modifications in multiple saves.", Caption), 0, null);
                                    OracleUILTabDesDocDataError errorEventArgs = new OracleUILTabDesDocDataError(this, 9, OracleSVCRes.GetString(OracleRESStr.MsgErrorCannotPerformColumnOpsInASingleSave), m_dtCols);
                                    errorEventArgs.NameOfObjectInError = strDeletedName;
                                    OnSaveError(eventArgs, errorEventArgs);
                                    return;
                                }
                            }
                        }

                        // Remove some add/drop cases and perform them as regulary or error them out if they are not supported or fail.
                        if (iCrtDelColumns > 1)
                        {
                            // With several deletes, the first added row becomes drTempDropColumn,
                            // the column created before the last drop. drTempAddColumn is the
                            // first deleted row whose Original name differs from it and, when that
                            // added column is LONG-type, which is not LONG-type itself; this row
                            // is dropped last. If no deleted row qualifies, it stays null.
                            drTempDropColumn = drCreateCols[0];
                            string strCurrentName = (string)drTempDropColumn[NAMECOLUMNFORALL];
                            DataBaseType dbtCurrentType = (DataBaseType)drTempDropColumn["DataType"];
                            drTempAddColumn = null;
                            foreach (DataRow drDrop in drDelCols)
                            {
                                string strExistingName = (string)drDrop[NAMECOLUMNFORALL, DataRowVersion.Original];
                                if (strExistingName == strCurrentName)
                                    continue;
                                DataBaseType dbtExistingType = (DataBaseType)drDrop["DataType", DataRowVersion.Original];
                                if ((bAddIsLong) &&
                                    (dbtExistingType == DataBaseType.LONG || dbtExistingType == DataBaseType.LONG_RAW))
                                    continue;
                                drTempAddColumn = drDrop;
                                break;
                            }

                        } // iCrtDelColumns > 1
                        else
                        {
                            // With one delete, that row is held back as drTempAddColumn.
                            // drTempDropColumn is the first added row with a different name that,
                            // when the deleted column is LONG-type, is not LONG-type. Example:
                            // delete X (LONG), add X then Y (NUMBER): Y is chosen, so Y is added,
                            // old X is dropped, and the new X is added in the final loop.
                            drTempAddColumn = drDelCols[0];
                            string strDeletedName = (string)drTempAddColumn[NAMECOLUMNFORALL, DataRowVersion.Original];
                            DataBaseType dbtDeletedType = (DataBaseType)drTempAddColumn["DataType", DataRowVersion.Original];
                            drTempDropColumn = null;
                            foreach (DataRow drAdd in drCreateCols)
                            {
                                string strCurrentName = (string)drAdd[NAMECOLUMNFORALL];
                                if (strCurrentName == strDeletedName)
                                    continue;
                                DataBaseType dbtCurrentType = (DataBaseType)drAdd["DataType"];
                                if ((bDelIsLong) &&
                                    (dbtCurrentType == DataBaseType.LONG || dbtCurrentType == DataBaseType.LONG_RAW))
                                    continue;
                                drTempDropColumn = drAdd;
                                break;
                            }

                        } // else iCrtDelColumns > 1
                    }

                    // column to drop (that is not the special column we skipped)
                    foreach (DataRow drCol in drDelCols)
                    {
                        // skip special case column because we skip add/drop on same name for Oracle.
                        if (bSameDrop && drCol == drTempAddColumn) continue; // This is to circumvent a Oracle restriction.
                        // Ordinary drops go through OnSave_AlterDropCol, which returns false after
                        // reporting its own error. When every column is being dropped, the
                        // held-back row waits until a new column exists.
                        if (!OnSave_AlterDropCol(drCol, table, eventArgs)) return; // in case error occurred
                    }

                    // Special case, column to drop add and drop again
                    if (bSameDrop)
                    {
                        // Adding the chosen new column before dropping the held-back old one keeps
                        // at least one column in the table at each step.
                        if (!OnSave_AlterAddCol(drTempDropColumn, table, m_dtCols, eventArgs)) return; // in case error occurred

                        // column to drop (that is the special column we skipped)
                        if (!OnSave_AlterDropCol(drTempAddColumn, table, eventArgs)) return; // in case error occurred
                    }

                    //
                    // Update any existing columns
                    //

                    // First Rename any existing columns
                    if (!bSameDrop)
                    {
                        #region Rename Columns
                        // Renames and modifications run only when not every existing column is
                        // dropped, since otherwise no existing column survives.
                        // OnSave_GetRenameOrder returns the rows to rename in the order to apply
                        // them, receiving the error id and the messages for cyclical and duplicate
                        // renames. A false return ends the save.
                        string strError = string.Empty;
                        DataRow[] drRenameCols;
                        if (!OnSave_GetRenameOrder(m_dtCols, NAMECOLUMNFORALL, eventArgs, 10, OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingColumnsCyclical),
                            OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingColumnsDuplicate), out drRenameCols, out strError))
                            return; // in case error occurred

                        foreach (DataRow drCol in drRenameCols)
                        {
                            string strColName = (string)drCol[NAMECOLUMNFORALL];
                            string strOldColName = (string)drCol[NAMECOLUMNFORALL, DataRowVersion.Original];
                            string strQColName = "\"" + strOldColName + "\"";

                            // The Omo column is found by its Original name, the name it still has
                            // in the database. Only rows whose name actually changed issue a
                            // rename.
                            Oracle.Management.Omo.Column col = table.Columns[strQColName];

                            if (strColName != strOldColName) // did rename:
                            {
                                try
                                {
                                    string strName = string.Format("\"{0}\"", strColName);
                                    // The rename SQL is displayed before Rename runs, with the new
                                    // name quoted to keep its case.
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(col.GetRenameSQL(strName, OracleUILConn.AppendSchemaName));
                                    col.Rename(strName, OracleUILConn.AppendSchemaName);
                                    WriteToOutputWindow(OracleRESStr.MsgColumnRenamed);
                                }
                                catch (Exception e)
                                {
                                    OracleSVCDbg.WriteLine(e);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {2} when renaming column: {0} to {1}", strOldColName, strColName, Caption), 0, e);
                                    string strErrorMsg =
                                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingColumn),
                                        OracleUIVHelper.FormatIdentifier(strOldColName), OracleUIVHelper.FormatIdentifier(strColName), e.Message);
                                    OracleUILTabDesDocDataError oSaveException = new OracleUILTabDesDocDataError(this, 10, strErrorMsg, drCol, NAMECOLUMNFORALL);
                                    oSaveException.NameOfObjectInError = strOldColName;
                                    OnSaveError(eventArgs, oSaveException);
                                    // A failed rename rejects every pending change of the row, not
                                    // just the name, after the error is reported against its name
                                    // column.
                                    drCol.RejectChanges();
                                    return;
                                }
                                OnSave_CommitColumn(drCol, NAMECOLUMNFORALL);
                            }
                        }
                        #endregion

                        #region Change Columns

                        // Then Change any existing columns
                        foreach (DataRow drCol in drAltCols)
                        {
                            // Renames have run, so the current name is now the lookup key.
                            // OnSave_WriteDrToCol writes only the fields that GetChangedColumns
                            // lists into the Omo column and returns whether any were written; each
                            // modified column then gets its own ALTER.
                            string strColName = (string)drCol[NAMECOLUMNFORALL];
                            string strQColName = "\"" + strColName + "\"";

                            Oracle.Management.Omo.Column col = table.Columns[strQColName];

                            // get changed columns
                            oColTab = GetChangedColumns(drCol);
                            bool bWriteToColSuccess = OnSave_WriteDrToCol(drCol, col, oColTab);
                            // at least one column modified
                            if (bWriteToColSuccess)
                            {
                                try
                                {
                                    // Apply any default value change
                                    if ((string)drCol["DefaultValue", DataRowVersion.Original] != (string)drCol["DefaultValue"] &&
                                        ((string)col.DefaultValue) == string.Empty)
                                    {
                                        // When the default was edited and the Omo column ends up
                                        // with an empty default, the text NULL is set before the
                                        // SQL is generated.
                                        col.DefaultValue = "NULL";
                                    }
                                    // Each modified column is altered on its own. A failure leaves
                                    // earlier column changes applied and accepted, while the
                                    // failing row stays modified.
                                    WriteToOutputWindow(table.GetAlterSQLs(OracleUILConn.AppendSchemaName));
                                    table.Alter(OracleUILConn.AppendSchemaName);
                                    WriteToOutputWindow(OracleRESStr.MsgColumnmodified);
                                }
                                catch (Exception e)
                                {
                                    OracleSVCDbg.WriteLine(e);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {1} when modifying column: {0}", col.Name, Caption), 0, e);
                                    string strErrorMsg =
                                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorModifyingColumn),
                                            OracleUIVHelper.FormatIdentifier(col.Name), e.Message);
                                    OracleUILTabDesDocDataError oSaveException = new OracleUILTabDesDocDataError(this, 11, strErrorMsg, e, drCol);
                                    oSaveException.NameOfObjectInError = col.Name;
                                    OnSaveError(eventArgs, oSaveException);
                                    return;
                                }

                                // changes applied
                                drCol.AcceptChanges();
                            }
                        }
                        #endregion
                    }

                    // At the end add all newly created columns.
                    foreach (DataRow drCol in drCreateCols)
                    {
                        // skip Special Case Column because we skipped add/drop on same name for Oracle.
                        if (bSameDrop && drCol == drTempDropColumn) continue;
                        // New columns are added last, in Order, after all drops, renames and
                        // modifications. The one already added in the all-columns-dropped path is
                        // skipped.
                        if (!OnSave_AlterAddCol(drCol, table, m_dtCols, eventArgs)) return; // in case error occurred
                    }

                    #endregion Alter on Remaining Existing Columns for Relational Tables.
                }

                #region Apply Changes to Constraints and Indexes. Create New Table.

                // Now apply any constraint renames
                // We do this here, since it is important to rename constraints used
                // as index columns
                string sErrorMessage = string.Empty;
                DataRow[] drRenameCons;
                // OnSave_GetRenameOrder supplies the constraint rows to rename in the order to
                // apply them, and a false return ends the save. This runs for new and existing
                // tables alike.
                if (!OnSave_GetRenameOrder(m_dtCons, NAMECOLUMNFORALL, eventArgs, 18, OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingConstraintsCyclical),
                    OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingConstraintsDuplicate), out drRenameCons, out sErrorMessage))
                    return; // in case error occurred

                foreach (DataRow drCt in drRenameCons)
                {
                    string strConstrName = (string)drCt[NAMECOLUMNFORALL];
                    string strOldConstrName = (string)drCt[NAMECOLUMNFORALL, DataRowVersion.Original];
                    // alter constraint here, since we have to alter ref constraints anyway to
                    // change fks...
                    string name = string.Format("\"{0}\"", strOldConstrName);
                    // Each constraint is found by its Original quoted name in Constraints or
                    // RefConstraints, chosen by its current Type.
                    Oracle.Management.Omo.ConstraintBase cCon;
                    if ((OracleUILTabDesDocData.OracleUILConstraintType)drCt["Type"] !=
                                OracleUILTabDesDocData.OracleUILConstraintType.Ref)
                    {
                        cCon = table.Constraints[name];
                    }
                    else
                    {
                        cCon = table.RefConstraints[name];
                    }

                    // On success the name column is committed through OnSave_CommitColumn; on
                    // failure the whole row is rejected before reporting.
                    if (strConstrName != strOldConstrName) // did rename:
                    {
                        try
                        {
                            string strName = string.Format("\"{0}\"", strConstrName);
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(cCon.GetRenameSQL(strName, OracleUILConn.AppendSchemaName));
                            cCon.Rename(strName, OracleUILConn.AppendSchemaName);
                            WriteToOutputWindow(OracleRESStr.MsgConstRenamed);
                        }
                        catch (Exception e)
                        {
                            OracleSVCDbg.WriteLine(e);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {2} when renaming constraint: {0} to: {1}", strOldConstrName, strConstrName, Caption), 0, e);
                            string strErrorMessage =
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingConstraint),
                                OracleUIVHelper.FormatIdentifier(strOldConstrName), OracleUIVHelper.FormatIdentifier(strConstrName), e.Message);
                            drCt.RejectChanges();
                            OracleUILTabDesDocDataError oSaveException = new OracleUILTabDesDocDataError(this, 18, strErrorMessage, e, drCt, NAMECOLUMNFORALL);
                            oSaveException.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(strOldConstrName);
                            OnSaveError(eventArgs, oSaveException);
                            return;
                        }
                        OnSave_CommitColumn(drCt, NAMECOLUMNFORALL);
                    }
                }

                // Now make any additional constraint changes
                foreach (DataRow drCt in drAltCons)
                {
                    // Altered constraints are found by Original name. OnSave_WriteDrToCon copies
                    // the changed fields into the Omo constraint, receiving the index table and
                    // error id 19, and returns whether anything was written. When it also sets
                    // bDeleted, the row's changes are rejected and the save ends without an ALTER.
                    string strConstraintName = (string)drCt[NAMECOLUMNFORALL, DataRowVersion.Original];
                    string name = string.Format("\"{0}\"", strConstraintName);
                    Oracle.Management.Omo.ConstraintBase cCon;
                    // find constraint
                    if ((OracleUILTabDesDocData.OracleUILConstraintType)drCt["Type"] !=
                                OracleUILTabDesDocData.OracleUILConstraintType.Ref)
                    {
                        cCon = table.Constraints[name];
                    }
                    else
                    {
                        cCon = table.RefConstraints[name];
                    }

                    oColTab = GetChangedColumns(drCt);
                    bool bDeleted;
                    if (OnSave_WriteDrToCon(drCt, cCon, oColTab, m_dtIdxs, eventArgs, 19, out bDeleted))
                    {
                        if (bDeleted)
                        {
                            drCt.RejectChanges();
                            return;
                        }
                        try
                        {
                            WriteToOutputWindow(table.GetAlterSQLs(OracleUILConn.AppendSchemaName));
                            table.Alter(OracleUILConn.AppendSchemaName);
                            WriteToOutputWindow(OracleRESStr.MsgConstModified);
                        }
                        catch (Exception e)
                        {
                            OracleSVCDbg.WriteLine(e);
                            // A failed constraint alter rejects the row's edits before reporting,
                            // so the designer shows the constraint with its Original values.
                            drCt.RejectChanges();
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {1} when modifying constraint: {0}", strConstraintName, Caption), 0, e);
                            string strErrorMessage =
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorModifyingConstraint),
                                OracleUIVHelper.FormatIdentifier(strConstraintName), e.Message);
                            OracleUILTabDesDocDataError oSaveException = new OracleUILTabDesDocDataError(this, 18, strErrorMessage, e, drCt, null);
                            oSaveException.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(strConstraintName);
                            OnSaveError(eventArgs, oSaveException);
                            return;
                        }

                        // changes applied
                        drCt.AcceptChanges();
                    }
                }

                // now add new constraints and columns on new table
                ArrayList oListOfDeferred = new ArrayList();

                // add constraints without using index now, the others
                // might refer to indexes and are added later.
                DataRow[] drCons =
                    m_dtCons.Select("Create", null, DataViewRowState.CurrentRows);

                // AddConstraintToSaveTable receives drCreateCols and bNew. For a new table the
                // constraint joins the Omo object before Create, which is why these rows have
                // Create cleared once the table is created. A false return ends the save. Rows
                // with any UsingIndexId other than -1 wait in oListOfDeferred.
                foreach (DataRow drConstraint in drCons)
                {
                    if ((int)drConstraint["UsingIndexId"] == -1)
                    {
                        // add column

                        if (AddConstraintToSaveTable(table, drConstraint, eventArgs, drCreateCols, bNew))
                            continue;
                        return; // bubble up cancellation
                    }
                    else
                        oListOfDeferred.Add(drConstraint);
                }

                if (bNew)       // Create
                {
                    // commit new table
                    try
                    {
                        // The whole table, with its columns and early constraints, is created in
                        // one call. Afterwards every row in drCons has Create cleared and is
                        // accepted, and Create is also cleared on the constraint column rows.
                        WriteToOutputWindow(table.GetCreateSQLs(OracleUILConn.AppendSchemaName));
                        table.Create(OracleUILConn.AppendSchemaName);
                        WriteToOutputWindow(OracleRESStr.MsgTableCreated);
                        bHadCreated = true;

                        foreach (DataRow drConstraint in drCons)
                        {
                            drConstraint["Create"] = false;
                            drConstraint.AcceptChanges();

                            // Constraint column rows are matched by the constraint's Id through
                            // GetConstraintColumns.
                            int iConstrId = (int)drConstraint["Id"];

                            DataRow[] drConCols = GetConstraintColumns(iConstrId);

                            foreach (DataRow drConCol in drConCols)
                            {
                                drConCol["Create"] = false;
                                drConstraint.AcceptChanges();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {2} when creating table: {0}.{1}", table.OwnerSchemaName, table.Name, Caption), 0, e);
                        Oracle.Management.Omo.OmoException objOmoE = e as Oracle.Management.Omo.OmoException;
                        string msg = string.Empty;
                        // An OmoException with ErrorCode -1051 is reported with the no-column
                        // message naming the owner and table; any other failure shows the
                        // exception text.
                        if (objOmoE != null && objOmoE.ErrorCode == -1051)
                            msg = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSavingTable),
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgNoColumnInTable),
                                table.OwnerSchemaName, table.Name));
                        else
                            msg = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSavingTable), e.Message);

                        OracleUILTabDesDocDataError oSaveException =
                            new OracleUILTabDesDocDataError(this, 12, msg, e, m_dtCols);
                        // The error is tied to the columns DataTable and names the table by its
                        // quoted Omo name.
                        oSaveException.NameOfObjectInError = table.Name;
                        OnSaveError(eventArgs, oSaveException);
                        // table is set to null, and the added column rows go back to Create=true
                        // and are accepted. Since bHadCreated is still false, the finally block
                        // runs neither refresh.
                        table = null;
                        foreach (DataRow drCol in drCreateCols)
                        {
                            drCol["Create"] = true;
                            drCol.AcceptChanges();
                        }
                        return; // on error
                    }

                    // Only after a successful create are the general row and the column rows
                    // committed and their Create flags cleared. UpdateId and UpdateCaption then
                    // resync the document with the saved table.
                    m_drGen.AcceptChanges();
                    m_drGen["Create"] = false;
                    foreach (DataRow drCol in drCreateCols)
                    {
                        drCol["Create"] = false;
                    }
                    // Accepting the whole columns table commits all column rows at once, including
                    // the cleared Create flags.
                    m_dtCols.AcceptChanges();
                    UpdateId();
                    UpdateCaption();
                }

                #endregion

                #region Apply Changes to Indexes. Create Indexes at the end.

                // Now apply any index renames
                DataRow[] drRenameIdxs;
                // Index renames run after the table exists. The lookup key combines the current
                // Owner value with the Original index name, and only rows whose name changed issue
                // a rename. Success commits the name column; failure rejects the row.
                if (!OnSave_GetRenameOrder(m_dtIdxs, NAMECOLUMNFORALL, eventArgs, 15, OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingIndexesCyclical),
                    OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingIndexesDuplicate), out drRenameIdxs, out sErrorMessage))
                    return; // in case error occurred

                foreach (DataRow drIxDr in drRenameIdxs)
                {
                    string strIxName = (string)drIxDr[NAMECOLUMNFORALL];
                    string strOldIxName = (string)drIxDr[NAMECOLUMNFORALL, DataRowVersion.Original];
                    string strOwner = (string)drIxDr["Owner"];
                    string strQOldIx = "\"" + strOwner + "\"" + "." +
                                   "\"" + strOldIxName + "\"";
                    Oracle.Management.Omo.Index oIx = table.Indexes[strQOldIx];

                    if (strIxName != strOldIxName) // did rename:
                    {
                        try
                        {
                            string strName = string.Format("\"{0}\"", strIxName);
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(oIx.GetRenameSQL(strName, OracleUILConn.AppendSchemaName));
                            oIx.Rename(strName, OracleUILConn.AppendSchemaName);
                            WriteToOutputWindow(OracleRESStr.MsgIndexRenamed);
                        }
                        catch (Exception e)
                        {
                            OracleSVCDbg.WriteLine(e);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {0} when renaming index: {1} to {2}", Caption, strOldIxName, strIxName), 0, e);
                            string strErrorMessage =
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingIndex),
                                OracleUIVHelper.FormatIdentifier(strOldIxName), OracleUIVHelper.FormatIdentifier(strIxName), e.Message);
                            drIxDr.RejectChanges();
                            OracleUILTabDesDocDataError oSaveException = new OracleUILTabDesDocDataError(this, 15, strErrorMessage, e, drIxDr, NAMECOLUMNFORALL);
                            oSaveException.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(strOldIxName);
                            OnSaveError(eventArgs, oSaveException);
                            return;
                        }
                        OnSave_CommitColumn(drIxDr, NAMECOLUMNFORALL);
                    }
                }


                // commit changes to indexes
                foreach (DataRow drIxDr in drAltIdxs)
                {
                    // Altered index rows are only accepted here: in this method the only change
                    // sent for an existing index is the rename above.
                    drIxDr.AcceptChanges();
                }

                // create new indexes
                DataRow[] drNewIdxs = m_dtIdxs.Select("Create", null, DataViewRowState.CurrentRows);
                SortedList oShortCutToCols = new SortedList();
                foreach (DataRow drCol in DataSet.Tables["Columns"].Rows)
                {
                    oShortCutToCols[drCol["Id"]] = drCol;
                }

                foreach (DataRow drIxDr in drNewIdxs)
                {
                    // Each new index is an Omo Index on the table. It is owned by the connection's
                    // schema as converted by ConvertSchemaName with the connection's case setting,
                    // not by the table's schema column.
                    Oracle.Management.Omo.Index ix = new Oracle.Management.Omo.Index(table);
                    ix.OwnerSchemaName = OracleUILHelper.ConvertSchemaName(ConnCtx.OwnerSchemaName, OracleUILHelper.PreserveCase(ConnCtx));
                    string strIxName = (string)drIxDr[NAMECOLUMNFORALL];
                    // The index name is quoted to keep its case, and its Id selects its column
                    // rows through GetIndexColumns.
                    ix.Name = string.Format("\"{0}\"", strIxName);
                    int iIxId = (int)drIxDr["Id"];
                    DataRow[] ixCols = GetIndexColumns(iIxId);

                    // An index without column rows fails before any SQL is sent, with the error
                    // tied to the index row.
                    if (ixCols.Length == 0)
                    {
                        string strErrorMessage =
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingIndex),
                            OracleUIVHelper.FormatIdentifier(strIxName), OracleSVCRes.GetString(OracleRESStr.MsgIndexMustContainOneKey));
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethod, strErrorMessage, 0, null);
                        OracleUILTabDesDocDataError oSaveException =
                            new OracleUILTabDesDocDataError(this, 17, strErrorMessage, null, drIxDr);
                        oSaveException.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(strIxName);
                        OnSaveError(eventArgs, oSaveException);
                        return;
                    }

                    foreach (DataRow drIxCol in ixCols)
                    {
                        // One IndexedColumn is built for each index column row and added to the
                        // index in the order GetIndexColumns returns them.
                        Oracle.Management.Omo.IndexedColumn ic = new Oracle.Management.Omo.IndexedColumn(ix);
                        int iColId = (int)drIxCol["Id"];
                        bool boIsColumn;
                        // ResolveIndexColumn turns an index column row into either a column name
                        // or an expression, reporting which through boIsColumn. A null or empty
                        // result ends the save, with the error tied to ColumnId or Expression
                        // accordingly. Column names are quoted and expressions passed through:
                        // column SAL becomes "SAL", while expression UPPER(ENAME) stays as is.
                        string strIxColExp = ResolveIndexColumn(iColId, out boIsColumn);
                        if (strIxColExp == null || strIxColExp == string.Empty)
                        {
                            string strErrorMessage =
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingIndexInvalidColumn),
                            OracleUIVHelper.FormatIdentifier(strIxName));
                            if (boIsColumn)
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethod, string.Format("Error in table designer: {0}. Invalid Column(s) when adding index: {1}", Caption, strIxName), 0, null);
                                OracleUILTabDesDocDataError oSaveException =
                                new OracleUILTabDesDocDataError(this, 16, strErrorMessage, drIxCol, "ColumnId");
                                oSaveException.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(strIxName);
                                OnSaveError(eventArgs, oSaveException);
                            }
                            else
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethod, string.Format("Error in table designer: {0}. Invalid Expression when adding index: {1}", Caption, strIxName), 0, null);
                                OracleUILTabDesDocDataError oSaveException =
                                new OracleUILTabDesDocDataError(this, 16, strErrorMessage, drIxCol, "Expression");
                                oSaveException.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(strIxName);
                                OnSaveError(eventArgs, oSaveException);
                            }
                            return;
                        }
                        if (boIsColumn)
                            ic.Expression = string.Format("\"{0}\"", strIxColExp);
                        else
                            ic.Expression = strIxColExp;

                        // The sort direction comes from the Asc field of each index column row.
                        ic.Ascending = (bool)drIxCol["Asc"];
                        ix.IndexedColumns.Add(ic);
                    }

                    // Bitmap overrides the other flags: when it is set, Reverse and Unique are
                    // forced false whatever the row holds. Example: Bitmap true and Unique true
                    // yield a non-unique bitmap index.
                    bool bBitmap = (bool)drIxDr["Bitmap"];
                    bool bReverse = bBitmap ? false : (bool)drIxDr["Reverse"];
                    bool bUnique = bBitmap ? false : (bool)drIxDr["Unique"];

                    ix.IsBitmap = bBitmap;
                    ix.IsReverse = bReverse;
                    ix.IsUnique = bUnique;

                    table.Indexes.Add(ix);        // this checks for index below maximum et al and throws otherwise

                    // Each index is sent as its own ALTER right after it joins the collection. A
                    // failure removes it again, leaves its row flagged Create and ends the save.
                    // Success clears Create on the index row and its column rows and accepts them.
                    try
                    {
                        WriteToOutputWindow(table.GetAlterSQLs(OracleUILConn.AppendSchemaName));
                        table.Alter(OracleUILConn.AppendSchemaName);
                        WriteToOutputWindow(OracleRESStr.MsgIndexAdded);
                    }
                    catch (Exception e)
                    {
                        table.Indexes.Remove(ix);
                        OracleSVCDbg.WriteLine(e);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {0} when adding index: {1}", Caption, strIxName), 0, e);
                        string strErrorMessage =
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingIndex),
                                OracleUIVHelper.FormatIdentifier(strIxName), e.Message);
                        OracleUILTabDesDocDataError oSaveException = new OracleUILTabDesDocDataError(this, 17, strErrorMessage, e, drIxDr);
                        oSaveException.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(strIxName);
                        OnSaveError(eventArgs, oSaveException);
                        return;
                    }

                    // success
                    drIxDr["Create"] = false;
                    foreach (DataRow c in ixCols)
                    {
                        c["Create"] = false;
                        c.AcceptChanges();
                    }
                    drIxDr.AcceptChanges();
                }

                #endregion

                // now create deferred ones, since they might refer to others
                for (int i = 0; i < oListOfDeferred.Count; i++)
                {
                    // Index-based constraints are added last, once every new index exists. false
                    // is passed in place of bNew since a new table has been created by this point.
                    DataRow drConstraint = (DataRow)oListOfDeferred[i];
                    if (AddConstraintToSaveTable(table, drConstraint, eventArgs, drCreateCols, false))
                        continue;
                    return; // bubble up cancellation
                }

                // bSuccess is set only here, after the final step, so every earlier return reaches
                // the finally block as a failure.
                bSuccess = true;
                UpdateId();
            }// try
            finally
            {
                // report the failure in the output window
                if (!bSuccess)
                {
                    new System.Text.StringBuilder(2);

                    // A failed save writes a generic message to the output pane or, when
                    // LastFatalError is an OracleUILTabDesDocDataError, its failed message and
                    // text.
                    OracleUILTabDesDocDataError omoException = eventArgs.LastFatalError as OracleUILTabDesDocDataError;

                    if (omoException == null)
                        WriteToOutputWindow(OracleRESStr.MsgFailedSavingChangesInTableDesigner);
                    else
                    {
                        // When a new table was created before a later step failed, the error is
                        // marked TableGotCreated.
                        WriteToOutputWindow(new string[] { omoException.GetFailedMessage() });
                        WriteToOutputWindow(eventArgs.LastFatalError.Text);

                        // PLSQL-6130
                        if (bHadCreated)
                            omoException.TableGotCreated = true;
                    }
                }
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

                // On failure with a non-null table, a forced RefreshDBObject runs for an existing
                // table, or for a new one whose CREATE succeeded. Example: the table is created,
                // then an index add fails; bNew and bHadCreated are true, so the object is
                // refreshed. A failed CREATE has set table to null and is skipped.
                if (bNew == true && bHadCreated == true || bNew == false)
                {
                    if (table != null && !bSuccess)
                    {
                        try
                        {
                            // This is important. We need to ignore State=Clean objects after creation.
                            OracleUILDocDataRefreshArgs refreshArgst = new OracleUILDocDataRefreshArgs();
                            refreshArgst.Force = true;
                            RefreshDBObject(new OracleUILDocDataRefreshEventArgs(this, refreshArgst));
                        }
                        catch (Exception e)
                        {
                            OracleSVCDbg.WriteLine("Exception during Refresh Table Object.");
                            OracleSVCDbg.WriteLine(e);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {0} during refresh table object after save", Caption), 0, e);
                        }
                    }
                }

                // On success Refresh(true) reloads the designer. Exceptions from either refresh
                // are only logged, so the cursor restore and the exit log below still run.
                if (table != null &&
                    bSuccess)      // no catastrophic event happened
                {
                    try
                    {
                        // table got saved, just refresh
                        Refresh(true);
                    }
                    catch (Exception e)
                    {
                        OracleSVCDbg.WriteLine("Exception during Refresh.");
                        OracleSVCDbg.WriteLine(e);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethod, string.Format("Exception in table designer: {0} during refresh after save", Caption), 0, e);
                    }
                }

                Cursor.Current = cCurr;

                // The exit entry pairs with the entry logged at the start. It is written from
                // finally, so it appears for every path that entered the try.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethod, string.Format("End saving changes for table designer: {0}", Caption), 0, null);
            }
        }
    }
}
