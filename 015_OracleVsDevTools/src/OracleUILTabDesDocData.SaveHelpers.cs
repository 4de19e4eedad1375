/*
 * Helpers used while saving a table designer document turn the designer's DataRows for constraints
 * and columns into Oracle.Management.Omo objects attached to the table object. When a change is
 * applied to an existing table, they send it to the database with Alter and write the generated
 * SQL to the output window. AddConstraintToSaveTable relies on OnSave_WriteDrToCon for the common
 * constraint flags, and OnSave_AlterAddCol relies on OnSave_AddCol to build and attach the column.
 * Each failure is logged to the activity log and reported through OnSaveError with an error id (20
 * for constraints, 21 for added columns, 22 for dropped columns, 23 for XML columns), and the
 * helper then returns false. When Alter throws, the object just attached to or detached from the
 * table is reversed, so the table object again matches the database.
 */
using System;
using System.Data;
using System.Resources;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.Data.ConnectionUI;
using Microsoft.VisualStudio.OLE.Interop;
using Oracle.VsDevTools;
using Oracle.Management.Omo;
namespace Oracle.VsDevTools
{
    /// <summary>
    /// Summary description for OracleUILTabDesDocData.
    /// </summary>
    public partial class OracleUILTabDesDocData : OracleUILDocDataBase
    {
        #region Helpers

        /// <summary>
        /// Builds one constraint from drConAdded and attaches it to the table; when create is false
        /// it also alters the table at once. Returns true on success and false after reporting any
        /// validation or database error. An existing RefConstraint found by name is reused: it is
        /// neither renamed nor added again. Check and Ref constraints skip the column handling
        /// below. drsColsAdded is read only on the path where a constraint column cannot be
        /// resolved.
        /// </summary>
        private bool AddConstraintToSaveTable(TableBase table, DataRow drConAdded,
          OracleUILDocDataSaveEventArgs eventArgs, DataRow[] drsColsAdded, bool create)
        {
            // Used as the source tag for each activity log entry written by this method.
            string sFnName = "OracleUILTabDesDocData.AddConstraintToSaveTable";
            // Set when the Ref case finds a RefConstraint that already exists on the table. That
            // constraint keeps its own name and is not added to a collection again.
            bool bRefCon = false;

            m_dtCons.Select("Create");
            ConstraintBase omoCon;
            // Set only after the constraint is added to a table collection, so that the catch
            // block removes it again and no other.
            bool bAdd = false;

            // Create appropriate referential constraint.
            OracleUILConstraintType eConType = (OracleUILConstraintType)drConAdded["Type"];
            // An unknown type returns false after a debug assert only. No save error is raised for
            // it.
            switch (eConType)
            {
                case OracleUILConstraintType.PrimaryKey:
                    omoCon = new PrimaryKeyConstraint((TableViewBase)table);
                    break;

                case OracleUILConstraintType.ForeignKey:
                    omoCon = new Oracle.Management.Omo.ForeignKeyConstraint((TableViewBase)table);
                    break;

                case OracleUILConstraintType.Check:
                    omoCon = new CheckConstraint(table);
                    break;

                case OracleUILConstraintType.Ref:
                    // Ref constraints are looked up by their quoted name. For example, a row named
                    // EMP_REF is looked up under the key "\"EMP_REF\"". On a miss a new
                    // RefConstraint is created.
                    omoCon = ((TableViewBase)table).RefConstraints[string.Format("\"{0}\"", (string)drConAdded[NAMECOLUMNFORALL])];
                    if (omoCon != null)
                    {
                        bRefCon = true;
                    } else {
                        omoCon = new RefConstraint((TableViewBase)table);
                    }
                    break;

                case OracleUILConstraintType.Unique:
                    omoCon = new Oracle.Management.Omo.UniqueConstraint((TableViewBase)table);
                    break;

                default:
                    OracleSVCDbg.Assert(false, "Unknown constraint type: {0}", eConType);
                    return false;
            }
            string sName = (string)drConAdded[NAMECOLUMNFORALL];
            // Names are stored quoted, for example ABC becomes "\"ABC\"". A reused ref constraint
            // keeps the name it already has.
            if (!bRefCon)
            {
                omoCon.Name = string.Format("\"{0}\"", sName);
            }
            try
            {

                // Handle rest of values in the constraint datatable.
                bool bWasError;
                // Copies the common flags and the using index. bWasError is set only for an
                // invalid using index, which OnSave_WriteDrToCon has already reported with error
                // id 20. Here it only needs to stop.
                OnSave_WriteDrToCon(drConAdded, omoCon, this.m_dtCons.Columns,
                  this.m_dtIdxs, eventArgs, 20, out bWasError);
                if (bWasError)
                {
                    return false;
                }

                // Stays -1 unless the constraint is a self-referencing foreign key. The
                // column-count check further down runs only when it holds a real constraint id.
                int iTargetPKConstraintId = -1;

                // Setup CheckConstraint.CheckCondition.
                if (eConType == OracleUILConstraintType.Check)
                {
                    CheckConstraint cc = (CheckConstraint)omoCon;
                    string sCheckCondition = (string)drConAdded["CheckCondition"];
                    // A check constraint with a null or empty condition is reported and not built.
                    if ((sCheckCondition == null) || (sCheckCondition.Length == 0))
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sFnName,
                            string.Format("Error in table designer: {1} while adding constraint: {0}. " +
                                          "Please specify a check condition.",
                            sName, Caption));
                        string tmp1 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSpecifyCheckCondition), OracleUIVHelper.FormatIdentifier(sName), OracleSVCRes.GetString(OracleRESStr.MsgCouldNotSet));
                        OracleUILTabDesDocDataError dee1 = new OracleUILTabDesDocDataError(this, 20,
                          tmp1, drConAdded, null);
                        dee1.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(sName);
                        OnSaveError(eventArgs, dee1);
                        return false;
                    }
                    else
                        cc.CheckCondition = sCheckCondition;
                }
                else if (eConType == OracleUILConstraintType.ForeignKey) {
                    // Setup ForeignKeyConstraint.ReferencedSchema, .ReferencedTable and .OnDelete
                    Oracle.Management.Omo.ForeignKeyConstraint fkc = (Oracle.Management.Omo.ForeignKeyConstraint)omoCon;
                    // For a self-reference, the referenced schema and table come from the general
                    // row of the table being designed. sRef receives the schema and sRefOwner the
                    // table name; they end up in ReferencedSchema and ReferencedTable.
                    bool bIsSelfRef = (bool)drConAdded["FkeyIsSelfRef"];
                    string sRef, sRefOwner;
                    if (bIsSelfRef) {
                        sRef = (string)m_drGen[TABLESCHEMACOLUMN];
                        sRefOwner = (string)m_drGen[NAMECOLUMNFORALL];
                        iTargetPKConstraintId = (int)drConAdded["FkeyConstraintId"];
                        // The target constraint chosen in the designer must still exist among the
                        // document's constraints.
                        DataRow drTargetConstraint = GetConstraint(iTargetPKConstraintId);
                        if (drTargetConstraint == null) {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sFnName,
                              string.Format("Error in table designer: {1} when adding constraint {0} to table. The referenced constraint for foreign key constraint is invalid.",
                              sName, this.Caption));

                            string tmp2 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint), OracleUIVHelper.FormatIdentifier(sName), OracleSVCRes.GetString(OracleRESStr.MsgInvalidRefConForFkey));
                            OracleUILTabDesDocDataError dee2 = new OracleUILTabDesDocDataError(this, 20,
                              tmp2, drConAdded, "FkeyConstraintId");
                            dee2.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(sName);
                            this.OnSaveError(eventArgs, dee2);
                            return false;
                        }
                        OracleUILConstraintType eTargetConType =
                            (OracleUILConstraintType)drTargetConstraint["Type"];

                        // PrimaryKey falls through to Unique. A foreign key may only target one of
                        // these two types; any other type is an error attached to the
                        // FkeyConstraintId field.
                        switch (eTargetConType) {
                            case OracleUILConstraintType.PrimaryKey:
                            // No break here on purpose.
                            case OracleUILConstraintType.Unique:
                                break;
                            default:
                                string tmp3 = string.Format(OracleSVCRes.GetString(
                                            OracleRESStr.MsgErrorAddingConstraint),
                                    OracleUIVHelper.FormatIdentifier(sName), OracleSVCRes.GetString(OracleRESStr.MsgInvalidRefConForFkey));
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sFnName,
                                  string.Format("Error in table designer: {1} when adding constraint {0} to table. The referenced constraint for foreign key constraint is invalid",
                                    sName, this.Caption));
                                OracleUILTabDesDocDataError dee3 = new OracleUILTabDesDocDataError(this,
                          20, tmp3, drConAdded, "FkeyConstraintId");
                                dee3.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(sName);
                                OnSaveError(eventArgs, dee3);
                                return false;
                        }
                    }
                    else {
                        // For other tables the owner and table come from the constraint row.
                        // Either one empty means nothing was selected, and the error is attached
                        // to FkeyTable.
                        sRef = (string)drConAdded["FkeyTableOwner"];
                        sRefOwner = (string)drConAdded["FkeyTable"];
                        if (sRefOwner == string.Empty || sRef == string.Empty) {
                            string tmp4 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint),
                                OracleUIVHelper.FormatIdentifier(sName), OracleSVCRes.GetString(OracleRESStr.MsgErrorNoForeignKeyReferenceTable));
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sFnName,
                                string.Format("Error in table designer: {1} when adding constraint {0} to table. Please select a referenced table and referenced constraint.",
                                sName, this.Caption));
                            OracleUILTabDesDocDataError dee4 = new OracleUILTabDesDocDataError(this, 20,
                                tmp4, drConAdded, "FkeyTable");
                            dee4.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(sName);
                            OnSaveError(eventArgs, dee4);
                            return false;
                        }
                    }
                    // Both referenced names are quoted, like the constraint and column names.
                    fkc.ReferencedSchema = string.Format("\"{0}\"", sRef);
                    fkc.ReferencedTable = string.Format("\"{0}\"", sRefOwner);
                    fkc.OnDelete = (OnForeignKeyDelete)drConAdded["OnDelete"];
                }
                
                int iId = (int)drConAdded["Id"];
                // Rows describing this constraint's columns, found by the constraint's Id. They
                // are used for validation, for filling ColumnNames and, when altering, for
                // clearing Create.
                DataRow[] drsConCols = GetConstraintColumns(iId);

                // Only key-type constraints carry column lists. Check and Ref constraints go
                // straight to being attached.
                if ((eConType == OracleUILConstraintType.PrimaryKey) ||
                  (eConType == OracleUILConstraintType.ForeignKey) ||
                  (eConType == OracleUILConstraintType.Unique)) {
                    // For a self-referencing foreign key, the local column count must equal the
                    // target's. For example, 2 local columns against a 1-column primary key is
                    // reported, and the constraint is not built.
                    if (iTargetPKConstraintId != -1 && drsConCols.Length != GetConstraintColumns(iTargetPKConstraintId).Length) {
                        string tmp5 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint),
                            OracleUIVHelper.FormatIdentifier(sName), OracleSVCRes.GetString(OracleRESStr.MsgInvalidFkeyAssoc));
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sFnName,
                          string.Format("Error in table designer: {1} when adding constraint {0} to table. The number of local columns and referenced constraint columns do not match.",
                            sName, this.Caption));
                        OracleUILTabDesDocDataError dee5 = new OracleUILTabDesDocDataError(this, 20,
                          tmp5, drConAdded, "FkeyTable");
                        dee5.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(sName);
                        OnSaveError(eventArgs, dee5);
                        return false;
                    }
                    
                    foreach (DataRow drCol in drsConCols) {
                        int idCol = (int)drCol["Id"];
                        bool bIsPresent;
                        // bIsPresent decides below whether the resolved name is quoted before it
                        // is added to the constraint.
                        string sColName = ResolveConstraintColumn(idCol, out bIsPresent);
                        if (sColName == null || sColName == string.Empty) {
                            string tmp6;
                            // The message is chosen by case. A row with a real ColumnId whose
                            // column no longer resolves gets the "nonexistent" message. Unbound
                            // rows get the PK/Unique message or, by elimination, the foreign key
                            // message.
                            if ((int)drCol["ColumnId"] != -1) {
                                tmp6 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorNonexistantColumnConstraint), OracleUIVHelper.FormatIdentifier(sName));
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sFnName,
                                  string.Format("Error in table designer: {0} - constraint {1} does not exist in the database",
                                    this.Caption, sName));
                            }
                            else if (eConType == OracleUILConstraintType.PrimaryKey ||
                              eConType == OracleUILConstraintType.Unique) {
                                tmp6 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorInvalidColumnsConstraint), OracleUIVHelper.FormatIdentifier(sName));
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sFnName,
                                  string.Format("Error in table designer: {0}. Please specify a valid set of columns for the constraint {1}",
                                  this.Caption, sName));
                            }
                            else {
                                OracleSVCDbg.Assert(eConType == OracleUILConstraintType.ForeignKey);
                                tmp6 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorInvalidColumnsForeignKeyConstraint), OracleUIVHelper.FormatIdentifier(sName));
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sFnName,
                                  string.Format("Error in table designer: {0}. Please specify a valid set of local columns for the constraint {1}",
                                    this.Caption, sName));
                            }
                            // This error is attached to the column row rather than to the
                            // constraint row.
                            OracleUILTabDesDocDataError dee6 = new OracleUILTabDesDocDataError(this, 20,
                              tmp6, drCol);
                            dee6.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(sName);
                            this.OnSaveError(eventArgs, dee6);
                            
                            // On this failure only, every row in drsColsAdded is flagged Create =
                            // true and its changes are accepted before returning.
                            foreach (DataRow dr in drsColsAdded)
                            {
                                dr["Create"] = true;
                                dr.AcceptChanges();
                            }
                            return false;
                        }

                        // Check for duplicates.
                        foreach (string s in omoCon.ColumnNames.Values)
                        {
                            if (sColName == s)
                            {
                                string tmp7 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint),
                                  OracleUIVHelper.FormatIdentifier(sName),
                                  string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorDuplicateColumnConstraint),
                                    OracleUIVHelper.FormatIdentifier(sColName)));
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sFnName,
                                  string.Format("Error in table designer: {0}. Error adding constraint {1} to table. Column {2} appears more than once in the constraint",
                                    this.Caption, sName, sColName));
                                OracleUILTabDesDocDataError dee7 = new OracleUILTabDesDocDataError(this,
                                20, tmp7, drCol);
                                dee7.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(sName);
                                OnSaveError(eventArgs, dee7);
                                return false;
                                
                            }
                        }
                        //Add the column name to the constraint
                        if (bIsPresent)
                            omoCon.ColumnNames.Add(idCol, string.Format("\"{0}\"", sColName));
                        else
                            omoCon.ColumnNames.Add(idCol, sColName);

                        if (eConType == OracleUILConstraintType.ForeignKey)
                        {
                            // Each local column of a foreign key must map to a referenced column.
                            // A null result is reported as an invalid local column set.
                            string sRefColName = ResolveConstraintReferencedColumn(idCol, out bIsPresent);
                            if (sRefColName == null)
                            {
                                string tmp8 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint),
                                  OracleUIVHelper.FormatIdentifier(sName), OracleSVCRes.GetString(OracleRESStr.MsgErrorInvalidColumnsForeignKeyConstraint));
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                                sFnName, string.Format("Error in table designer: {0}. Error in adding constraint {1} to table. Please specify a valid set of local columns for the constraint {2}",
                                this.Caption, sName, sName));
                                OracleUILTabDesDocDataError dee8 = new OracleUILTabDesDocDataError(this,
                                20, tmp8, drCol);
                                dee8.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(sName);
                                OnSaveError(eventArgs, dee8);
                                return false;
                            }
                            // A name without the "." sequence between quotes that is marked
                            // present is quoted. For example, DEPTNO becomes "\"DEPTNO\"".
                            // Otherwise the name is added unchanged. The same string serves as
                            // both key and value.
                            if ((sRefColName.IndexOf("\".\"") == -1) && (bIsPresent!=false))
                                ((Oracle.Management.Omo.ForeignKeyConstraint)omoCon).ReferencedColumnNames.Add(string.Format("\"{0}\"", sRefColName), string.Format("\"{0}\"", sRefColName));
                            else
                                ((Oracle.Management.Omo.ForeignKeyConstraint)omoCon).ReferencedColumnNames.Add(sRefColName, sRefColName);
                        }
                    }
                    // With no column rows the loop above did nothing. Primary key and unique
                    // constraints then need at least one column. For a foreign key, no columns
                    // means no referenced constraint was chosen.
                    if (drsConCols.Length == 0)
                    {
                        switch (eConType)
                        {
                            case OracleUILConstraintType.PrimaryKey:
                            case OracleUILConstraintType.Unique:
                                string tmp9 = string.Format(OracleSVCRes.GetString
                                    (OracleRESStr.MsgErrorNoColumnsConstraint), OracleUIVHelper.FormatIdentifier(sName));
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sFnName,
                                string.Format("Error in table designer: {0}. Please specify at least one column for constraint {1}.",
                                this.Caption, sName));
                                OracleUILTabDesDocDataError dee9 = new OracleUILTabDesDocDataError(this, 20,
                                tmp9, drConAdded);
                                dee9.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(sName);
                                OnSaveError(eventArgs, dee9);
                                return false;
                            
                            case OracleUILConstraintType.ForeignKey:
                                string tmp10 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint),
                                  OracleUIVHelper.FormatIdentifier(sName), OracleSVCRes.GetString(OracleRESStr.MsgErrorNoForeignKeyReferenceConstraint));
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sFnName,
                                  string.Format("Error in table designer: {0}. Error when adding constraint {1} - Please select a referenced constraint", this.Caption, sName));
                                OracleUILTabDesDocDataError dee10 = new OracleUILTabDesDocDataError(this,
                                    20, tmp10, drConAdded);
                                dee10.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(sName);
                                OnSaveError(eventArgs, dee10);
                                return false;
                        }
                    }
                }

                // The constraint's Type picks the collection: ForeignKey goes to RefConstraints
                // and every other type to Constraints. bAdd is set afterwards, so a throw from Add
                // itself does not trigger removal.
                if (!bRefCon) {
                    if (omoCon.Type == ConstraintType.ForeignKey)
                    {
                        ((TableViewBase)table).RefConstraints.Add(omoCon);
                    }
                    else
                    {
                        ((TableViewBase)table).Constraints.Add(omoCon);
                    }
                    bAdd = true;
                }
                // When create is true, nothing goes to the database here, and the constraint stays
                // attached to the table object for the caller to use. Otherwise the table is
                // altered now, the SQL is echoed first, and then Create is cleared on the
                // constraint row and its column rows.
                if (!create)
                {
                    WriteToOutputWindow(((TableViewBase)table).GetAlterSQLs(OracleUILConn.AppendSchemaName));
                    ((TableViewBase)table).Alter(OracleUILConn.AppendSchemaName);
                    WriteToOutputWindow(OracleRESStr.MsgConstAdded);
                    drConAdded["Create"] = false;
                    drConAdded.AcceptChanges();
                    foreach (DataRow dr in drsConCols)
                    {
                        dr["Create"] = false;
                        drConAdded.AcceptChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                // Undoes the in-memory add so the table object does not keep a constraint the
                // database rejected. A RefConstraint is removed from RefConstraints, and any other
                // constraint from Constraints.
                if (bAdd)
                {
                    if (omoCon is RefConstraint)
                    {
                        ((TableViewBase)table).RefConstraints.Remove(omoCon);
                    }
                    else
                    {
                        ((TableViewBase)table).Constraints.Remove(omoCon);
                    }
                }
                // Any exception, from building or from Alter, is logged and reported with its
                // message under error id 20. The row keeps its pending changes.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sFnName,
                  string.Format("Exception in table designer: {1} when adding constraint: {0}.",
                  sName, this.Caption), ex);
                string tmp11 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint),
                  OracleUIVHelper.FormatIdentifier(sName), ex.Message);
                OracleUILTabDesDocDataError dee12 = new OracleUILTabDesDocDataError(this,
                  20, tmp11, ex, drConAdded);
                dee12.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(sName);
                OnSaveError(eventArgs, dee12);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds one column to an existing table. OnSave_AddCol builds the column and attaches it,
        /// and Alter then applies it. On success the row's Create flag is cleared and its changes
        /// are accepted. On failure the column is detached again and false is returned.
        /// </summary>
        private bool OnSave_AlterAddCol(DataRow drCol, TableBase table, DataTable dtCols,
          OracleUILDocDataSaveEventArgs eventArgs)
        {
            Column omoCol;
            string sColName = (string)drCol[NAMECOLUMNFORALL];
            // The outer message is formatted with the column name and a literal "{0}".
            // OnSave_AddCol then formats its specific reason into that slot, so one message
            // carries both.
            if (!OnSave_AddCol(drCol, table, dtCols, out omoCol, eventArgs, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingColumn), OracleUIVHelper.FormatIdentifier(sColName), "{0}")))
            {
                return false;
            }
            try
            {
                // The SQL is written before Alter runs, so it is visible even when Alter throws.
                WriteToOutputWindow(((TableViewBase)table).GetAlterSQLs(OracleUILConn.AppendSchemaName));
                ((TableViewBase)table).Alter(OracleUILConn.AppendSchemaName);
                WriteToOutputWindow(OracleRESStr.MsgColumnAdded);
                drCol["Create"] = false;
            }
            catch (Exception ex)
            {
                ((TableViewBase)table).Columns.Remove(omoCol);
                // The column was detached just before this line. Without that, a later attempt
                // would find it in Columns and report a duplicate column name.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTabDesDocData.OnSave_AlterAddCol",
                  string.Format("Exception when adding column: {0} to {1}.{2}",
                  omoCol.Name, table.OwnerSchemaName, table.Name), ex);
                string tmp12 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingColumn), OracleUIVHelper.FormatIdentifier(omoCol.Name), ex.Message);
                OracleUILTabDesDocDataError dee13 = new OracleUILTabDesDocDataError(this,
                  21, tmp12, drCol);
                dee13.NameOfObjectInError = omoCol.Name;
                OnSaveError(eventArgs, dee13);
                return false;
            }
            // Reached only on success. After a failure the row keeps its pending changes.
            drCol.AcceptChanges();
            return true;
        }

        /// <summary>
        /// Builds a Column from drCol and adds it to the table object without touching the
        /// database. A null baseErrorMessage becomes "{0}", so the specific reason stands alone. On
        /// a duplicate name omoCol is null. On a missing XML root element omoCol is built but not
        /// attached.
        /// </summary>
        private bool OnSave_AddCol(DataRow drCol, TableBase table, DataTable dtCols, out Column omoCol,
          OracleUILDocDataSaveEventArgs eventArgs, string baseErrorMessage)
        {
            if (baseErrorMessage == null)
            {
                baseErrorMessage = "{0}";
            }
            string sName = (string)drCol[NAMECOLUMNFORALL];
            // Duplicates are found by the quoted name. For example, a row named ID collides with
            // an existing "\"ID\"". A null eventArgs suppresses only this error report; false is
            // still returned.
            if (((TableViewBase)table).Columns[string.Format("\"{0}\"", sName)] != null)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILTabDesDocData.OnSave_AddCol",
                  string.Format("Error when adding column - Multiple columns are named {0}", sName));
                string tmp13 = string.Format(baseErrorMessage, string.Format(OracleSVCRes.GetString
                  (OracleRESStr.MsgErrorColumnsDuplicate), OracleUIVHelper.FormatIdentifier(sName)));
                if (eventArgs != null)
                {
                    OracleUILTabDesDocDataError dee14 = new OracleUILTabDesDocDataError(this,
                      21, tmp13, drCol, NAMECOLUMNFORALL);
                    dee14.NameOfObjectInError = OracleUIVHelper.FormatIdentifier(sName);
                    OnSaveError(eventArgs, dee14);
                }
                omoCol = null;
                return false;
            }
            omoCol = new Column(table);
            omoCol.Name = string.Format("\"{0}\"", sName);
            // Copies the remaining row values into the new column using the designer table's
            // column definitions.
            OnSave_WriteDrToCol(drCol, omoCol, dtCols.Columns);
            // For XMLTYPE, an empty schema clears both the schema and the root element. A schema
            // given without a root element is an error under id 23, attached to the root element
            // field.
            if (omoCol.DataType.OracleType == DataBaseType.XMLTYPE)
            {
                string schema = (string)drCol[StrXmlSchema];
                if (schema == string.Empty) // non-registered schema
                {
                    omoCol.XMLSchema = string.Empty;
                    omoCol.XMLRootElement = string.Empty;
                }
                else
                {
                    omoCol.XMLSchema = string.Format("\"{0}\"", schema);
                    string xre = (string)drCol[StrXmlRootElement];
                    if (xre == string.Empty)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILTabDesDocData.OnSave_AddCol",
                          string.Format("Error when adding column {0} - XML root element must be specified if an XML schema is specified", sName));
                        string tmp14 = string.Format(baseErrorMessage, string.Format(OracleSVCRes.GetString
                          (OracleRESStr.MsgXMLRootElmMustBeSpecified)));
                        OracleUILTabDesDocDataError dee15 = new OracleUILTabDesDocDataError(this, 23,
                          tmp14, drCol, StrXmlRootElement);
                        dee15.NameOfObjectInError = omoCol.Name;
                        OnSaveError(eventArgs, dee15);
                        return false;
                    }
                    omoCol.XMLRootElement = string.Format("\"{0}\"", xre);
                }
            }
            ((TableViewBase)table).Columns.Add(omoCol);
            // Only the table object has the column at this point. Callers such as
            // OnSave_AlterAddCol issue the Alter.
            return true;
        }

        /// <summary>
        /// Drops one column from an existing table. The name is read from the Original row version
        /// because a deleted DataRow has no Current version. The column is detached before Alter
        /// and attached again if Alter throws. An ORA-00904 failure is treated as done, and the row
        /// is accepted.
        /// </summary>
        private bool OnSave_AlterDropCol(DataRow drCol, TableBase table, OracleUILDocDataSaveEventArgs eventArgs)
        {
            string sName = (string)drCol[NAMECOLUMNFORALL,
              DataRowVersion.Original];
            string sColName = string.Format("\"{0}\"", sName);
            Column omoCol = ((TableViewBase)table).Columns[sColName];

            ((TableViewBase)table).Columns.Remove(omoCol);

            // The column is already detached here, so GetAlterSQLs produces the drop statement.
            try
            {
                WriteToOutputWindow(((TableViewBase)table).GetAlterSQLs(OracleUILConn.AppendSchemaName));
                ((TableViewBase)table).Alter(OracleUILConn.AppendSchemaName);
                WriteToOutputWindow(OracleRESStr.MsgColumnDropped);
            }
            catch (Exception ex)
            {
                ((TableViewBase)table).Columns.Add(omoCol);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTabDesDocData.OnSave_AlterDropCol",
                  string.Format("Exception when dropping column {0}", sName), ex);

                // Check for ORA-00904 - Invalid identifier. This error comes from dropping of
                // columns in a view where a table column on the underlying table was already
                // deleted/renamed by another user.
                if (!(ex is OmoException && ((OmoException)ex).ErrorCode == 904))
                {
                    // Other errors restore the row to its original values, so a deleted row
                    // reappears in the designer. Error 22 is reported.
                    drCol.RejectChanges();
                    string tmp15 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorDroppingColumn), OracleUIVHelper.FormatIdentifier(sName), ex.Message);
                    OracleUILTabDesDocDataError dee16 = new OracleUILTabDesDocDataError(this,
                      22, tmp15, drCol);
                    dee16.NameOfObjectInError = omoCol.Name;
                    OnSaveError(eventArgs, dee16);
                    return false;
                }
            }

            // Reached after success and after an ORA-00904 failure; both commit the row's
            // deletion.
            drCol.AcceptChanges();
            return true;
        }

        /// <summary>
        /// Writes the data row to the constraint.
        /// </summary>
        /// <param name="drCon">A data row describing the constraint properties.</param>
        /// <param name="omoCon">The object representing the constraint.</param>
        /// <param name="dcs">The collected of data columns describing the columns for drCon
        /// and omoCon.</param>
        private bool OnSave_WriteDrToCon(DataRow drCon, ConstraintBase omoCon,
          ICollection dcs, DataTable dtIdxs, OracleUILDocDataSaveEventArgs eventArgs, int errorId,
          out bool wasError)
        {
            // Walks every data column in dcs and writes the recognised ones (the flags, the
            // initial state, the using index and the ref scope properties) to omoCon. The result
            // is true when at least one column name matched. For example, dcs holding Name, Type
            // and Enabled gives i = 1 and returns true. On an invalid using index, it reports the
            // error, sets wasError and returns true at once, leaving later columns unwritten.
            // Callers must therefore check wasError, not the return value.
            wasError = false;
            int i = 0;
            RefConstraint refCon = omoCon as RefConstraint;
            foreach (DataColumn dc in dcs)
            {
                object o = drCon[dc];
                string sDcName = dc.ColumnName;
                i++;
                switch (sDcName)
                {
                    case "Deferrable":
                        omoCon.Deferrable = (bool)o;
                        break;
                    case "Enabled":
                        omoCon.Enabled = (bool)o;
                        break;
                    case "Initially":
                        omoCon.InitialState = (ConstraintInitialState)o;
                        break;
                    case "Validated":
                        omoCon.Validated = (bool)o;
                        break;
                    case "UsingIndexId":
                        // A using index applies only to primary key and unique constraints. For
                        // other types the column is ignored, though it still counts as matched.
                        if (!(omoCon is PrimaryKeyConstraint) && !(omoCon is Oracle.Management.Omo.UniqueConstraint))
                        {
                            break;
                        }
                        int iUingIndexID = (int)o;
                        // -1 means no using index was chosen.
                        if (iUingIndexID == -1)
                        {
                            break;
                        }
                        // Looks up the index row by Id, for example "Id = 7", and uses the first
                        // match. The index name and owner are quoted before being set.
                        DataRow[] drs = dtIdxs.Select(string.Format("Id = {0}", iUingIndexID));
                        if (drs.Length > 0)
                        {
                            DataRow dr = drs[0];
                            string sIndex = string.Format("\"{0}\"", (string)dr[NAMECOLUMNFORALL]);
                            string sIndexOwner = string.Format("\"{0}\"", (string)dr["Owner"]);
                            if (omoCon is PrimaryKeyConstraint)
                            {
                                PrimaryKeyConstraint pkc = (PrimaryKeyConstraint)omoCon;
                                pkc.UsingIndex = sIndex;
                                pkc.UsingIndexOwner = sIndexOwner;
                            }
                            else
                            {
                                Oracle.Management.Omo.UniqueConstraint uc = (Oracle.Management.Omo.UniqueConstraint)omoCon;
                                uc.UsingIndex = sIndex;
                                uc.UsingIndexOwner = sIndexOwner;
                            }
                            break;
                        }
                        // No index row has that Id. The error is reported under the caller's
                        // errorId and attached to the UsingIndexId field.
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILTabDesDocData.OnSave_WriteDrToCon",
                          string.Format("Error when adding constraint {0}. Please select a valid value for using index", (string)drCon[NAMECOLUMNFORALL]));
                        string tmp16 = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint),
                          OracleUIVHelper.FormatIdentifier((string)drCon[NAMECOLUMNFORALL]), OracleSVCRes.GetString(OracleRESStr.MsgErrorInvalidUsingIndexConstraint));
                        wasError = true;
                        OracleUILTabDesDocDataError dee17 = new OracleUILTabDesDocDataError(this, errorId,
                            tmp16, drCon, "UsingIndexId");
                        dee17.NameOfObjectInError = OracleUIVHelper.FormatIdentifier((string)drCon[NAMECOLUMNFORALL]);
                        OnSaveError(eventArgs, dee17);
                        return true;
                    case "IsScoped":
                        // The scope properties apply only to ref constraints. For others these
                        // columns are skipped, but they still count toward i because only the
                        // default branch decrements it.
                        if (refCon == null)
                        {
                            break;
                        }
                        refCon.IsScoped = (bool)o;
                        break;
                    case "WithRowId":
                        if (refCon == null)
                        {
                            break;
                        }
                        refCon.WithRowID = (bool)o;
                        break;
                    case "ScopeTableOwner":
                        if (refCon == null)
                        {
                            break;
                        }
                        refCon.ScopeTableOwner = OracleUILHelper.ConvertSchemaName((string)o, OracleUILHelper.PreserveCase(ConnCtx));
                        break;
                    case "ScopeTable":
                        if (refCon == null)
                        {
                            break;
                        }
                        refCon.ScopeTableName = OracleUILHelper.ConvertSchemaName((string)o, OracleUILHelper.PreserveCase(ConnCtx));
                        break;

                    default:
                        // Column names not handled here undo the increment above, so they do not
                        // count as written.
                        i--;
                        break;
                }
            }
            // For example, if only unknown columns were present, i returns to 0 and the result is
            // false.
            return i > 0;
        }
#endregion
    }
}
