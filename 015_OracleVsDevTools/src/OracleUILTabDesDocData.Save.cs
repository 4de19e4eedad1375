/*
 * Builds a SQL script, without running it, that brings a database table in line with the table
 * designer's edited buffers, and works on a snapshot of the designer's DataSet. It loads the
 * existing table through the connection context's object model, or switches to a full create when
 * no such table exists. It then applies the buffered edits to a working table object. Statements
 * are appended in dependency order: a clashing table drop and the table rename, constraint and
 * index drops, column work, constraint renames and alters, immediate constraints, the table
 * create, index renames and creates, and last the constraints that use a new index. Each failure
 * stops the build and returns what was written so far.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Oracle.Management.Omo;
using System.Data;

namespace Oracle.VsDevTools
{
  public partial class OracleUILTabDesDocData : OracleUILDocDataBase
  {
    /// <summary>
    /// Builds the preview script for the designer's pending edits. Every failure path returns the
    /// script built so far, with errorMessage set when the failure is reported to the caller.
    /// Exceptions escaping the main body are logged and reported through errorMessage.
    /// </summary>
    public override StringBuilder OnCreateSqlStmt(out string errorMessage)
    {
      // Used only as the source tag in activity-log entries written by this method.
      String className = "OracleUILTabDesDocData.OnCreateSqlStmt";

      // Is this an object table
      bool isObjectTable = false;

      // Starts empty so a caller can treat an empty message as success; each reported failure path
      // below overwrites it before returning.
      errorMessage = String.Empty;
      // The script accumulates here; every statement is appended with a trailing semicolon and
      // CRLF, so partial results returned on failure are still well-formed statement lists.
      StringBuilder sbStmt = new StringBuilder(1024);

      // The connection must be open before any object-model lookup through ConnCtx; if it cannot
      // be opened, nothing else is attempted and an empty script is returned with a reopen-window
      // message.
      try
      {
        this.ConnCtx.UILConn.Open();
      }
      catch (Exception oex)
      {
        errorMessage = OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, className,
          String.Format("Exception Connection Error for table designer: {0}", Caption), 0, oex);
        // Returned before the wait cursor is set, so there is no cursor to restore on this path.
        return sbStmt;
      }

      // Copy to avoid having to deal with the table designer being updated at the same time.
      DataSet dataSet = this.DataSet.Copy();
      DataTable table = dataSet.Tables[DATATABLEFORTABLE];
      DataTable tableColumns = dataSet.Tables["Columns"];
      DataTable tableConstraints = dataSet.Tables["Constraints"];
      DataTable tableConstraintColumns = dataSet.Tables["ConstraintColumns"];
      DataTable tableIndexes = dataSet.Tables["Indexes"];
      DataTable tableIndexColumns = dataSet.Tables["IndexColumns"];
      // The table buffer is expected to hold its single describing row at index 0.
      DataRow tableDr = table.Rows[0];
      TableBase preTable = null;
      // The previous cursor is restored in the finally block at the end, which covers every return
      // inside the main try.
      Cursor preCurs = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;

      string tableName = (string)tableDr[NAMECOLUMNFORALL];
      string tableSchemaName = (string)tableDr[TABLESCHEMACOLUMN];
      // The original name is the name the table has in the database; comparing it with the current
      // name detects a rename, for example Original EMP and current STAFF.
      string oldTableName = (string)tableDr[NAMECOLUMNFORALL, DataRowVersion.Original];

      // Create a new table
      bool create = (bool)tableDr["Create"];

      try
      {
        #region Getting Previous Table If it Exists
        preTable = null;

        // Store the existing state of all objects in the table
        if (!create)
        {
          // Looked up by the original name, because a pending rename has not reached the database
          // yet.
          preTable = this.ConnCtx.GetTable(oldTableName, tableSchemaName);

          // A cached object that the model marks as NotInDatabase counts as absent, which sends
          // the method down the full-create path below.
          if (preTable != null && preTable.State == ObjectState.NotInDatabase)
          {
            preTable = null;
          }

          if (preTable != null)
          {
            // Tracks which object was being initialized when an exception occurs, so the handler
            // can tell a failure on the table itself from one on an index, constraint or column.
            OmoObject preObj = null;

            try
            {
              preObj = preTable;

              // The table is initialized before its child collections are read, and then each
              // index, constraint, ref constraint and column is initialized so that the clone and
              // comparisons below see loaded state.
              if (!preTable.IsInitialized)
                preTable.Initialize();

              ICollection[] preTablesCollection = new ICollection[] {
									preTable.Indexes, preTable.Constraints, 
									preTable.RefConstraints, preTable.Columns };

              foreach (ICollection preCol in preTablesCollection)
              {
                foreach (OmoObject preItem in preCol)
                {
                  preObj = preItem;
                  preItem.Initialize();
                }
              }
            }
            catch (Exception e)
            {
              OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.EXCEPTION,
                        className,
                        String.Format("Exception getting table object and initializing for table designer: {0}", Caption),
                        0, e);
              // Only error code -1451 raised while initializing the table object itself is
              // tolerated; it is handled as if the table did not exist, which leads to a full
              // create. Any other failure, or any failure on a child object, ends the build with
              // the exception message.
              if (preObj is TableBase &&
                e is OmoException && ((OmoException)e).ErrorCode == -1451)
              {
                preTable = null;
              }
              else
              {
                errorMessage = e.Message;
                return sbStmt;
              }
            }
          }

          // With no usable existing table, every live row in all six buffer tables is flagged
          // Create and committed, so the rest of the method generates a full create instead of an
          // alter. Detached and deleted rows are skipped because they have no current values to
          // write.
          if (preTable == null)
          {
            // we need to create everything first ... :(
            ICollection[] cols = new ICollection[] {
						 new ArrayList(table.Rows),
						 new ArrayList(tableColumns.Rows),
						 new ArrayList(tableConstraints.Rows),
						 new ArrayList(tableConstraintColumns.Rows),
						 new ArrayList(tableIndexes.Rows),
						 new ArrayList(tableIndexColumns.Rows) };
            foreach (ICollection col in cols)
            {
              foreach (DataRow rowItem in col)
              {
                if (rowItem.RowState != DataRowState.Detached &&
                     rowItem.RowState != DataRowState.Deleted)
                {
                  rowItem["Create"] = true;
                  // OnSave_CommitColumn is called for the Create column of each flagged row, so
                  // the flag does not remain a pending change when rows are later selected by row
                  // state.
                  OnSave_CommitColumn(rowItem, "Create");
                }
              }
            }
            // From here on the method runs the same path as a brand-new table.
            create = true;
          }
        }

        #endregion Getting Previous Table If it Exists

        #region Generate Drop SQL Statements for Previous Object
        // Table is created or exists in the buffers and:
        // * changed it's name
        // * changed the schema name
        // * changed both the schema name and the name
        if (create || (oldTableName != tableName))
        {
          TableBase noTable = null;

          try
          {
            // Looked up by the new name in the same schema; a lookup failure aborts the build,
            // because the script could not safely decide whether a drop is needed.
            noTable = this.ConnCtx.GetTable(tableName, tableSchemaName);
          }
          catch (Exception renameException)
          {
            errorMessage = renameException.Message;
            OracleUILGlobal.WriteToVsActivityLog(
                     OracleVSTraceMsgType.EXCEPTION,
                     className,
                     String.Format("Exception in table designer: {1} when checking for existing table with name: {0}.", tableName, Caption),
                     0, renameException);
            return sbStmt;
          }


          // Only a table the model reports as InDatabase is dropped. For example, renaming T1 to
          // T2 while a table T2 exists emits the drop of T2 first, followed later by the rename of
          // T1 to T2.
          if (noTable != null &&
            noTable.State == Oracle.Management.Omo.ObjectState.InDatabase)
          {

            // Table exists. Delete existing table and all columns to start from scratch.
            string preFullName = OracleUIVHelper.FormatIdentifier(noTable.OwnerSchemaName,
                        noTable.Name, null, null, this.ConnCtx.OwnerSchemaName);
            try
            {
              // The clashing table is initialized before its drop SQL is generated; if
              // initialization fails, no drop is emitted and the build stops.
              if (!noTable.IsInitialized)
                noTable.Initialize();
            }
            catch (Exception e)
            {
              OracleUILGlobal.WriteToVsActivityLog(
                       OracleVSTraceMsgType.EXCEPTION,
                       className,
                       String.Format("Exception in table designer: {1} when initializing existing table object {0} before deleting in database", preFullName, Caption),
                       0, e);
              if (e is OmoException)
              {
                int errorCode = ((OmoException)e).ErrorCode;
              }

              // Keep original name to handle multiple saves of table with invalid preTable name.
              tableDr[NAMECOLUMNFORALL] = tableDr[NAMECOLUMNFORALL, DataRowVersion.Original];
              errorMessage = e.Message;
              return sbStmt;

            }
            // The drop statement uses the schema-qualification setting shared by every statement
            // generated in this method, OracleUILConn.AppendSchemaName.
            sbStmt.Append(noTable.GetDropSQL(OracleUILConn.AppendSchemaName) + ";\r\n");
          }
        }

        #endregion Generate Drop SQL Statements for Previous Object

        #region Populating Table Object Model

        // On the create path, a new model object of the kind chosen by the buffer's Type is built
        // in the connection's schema. On the alter path, the existing table is cloned and edits
        // are applied to the clone.
        if (create)
        {
          Schema schema = ConnCtx.OmoSchema;

          switch ((OracleUILTableType)tableDr["Type"])
          {
            case OracleUILTableType.Relational:
              preTable = new RelationalTable(schema);
              break;
            case OracleUILTableType.XML:
              preTable = new XMLTable(schema);
              break;
            case OracleUILTableType.Object:
              preTable = new ObjectTable(schema);
              // Object tables are flagged so that the column-creation loop below is skipped for
              // them.
              isObjectTable = true;
              break;
          }

          // Schema and table names are wrapped in double quotes so they are handled as quoted
          // identifiers with exact case; a buffer name Emp becomes "Emp".
          preTable.OwnerSchemaName = String.Format("\"{0}\"", ((string)tableDr[TABLESCHEMACOLUMN]));
          preTable.Name = String.Format("\"{0}\"", tableName);
        }
        else
        {
          // Clone
          preTable = preTable.Clone() as TableBase;

          // A table rename is emitted immediately, ahead of every column, constraint and index
          // statement that follows in the script.
          if (oldTableName != tableName)
          {
            string fullName = String.Format("\"{0}\"", tableName);

            sbStmt.Append(preTable.GetRenameSQL(fullName, OracleUILConn.AppendSchemaName) + ";\r\n");
          }
        }

        ICollection changed;
        DataRow[] cpd;
        if (create)
        {
          // On create, every DataColumn of the table buffer is passed as changed so that all table
          // properties are written to the new object; otherwise only the columns that differ in
          // the row are passed.
          changed = table.Columns;
        }
        else
        {
          changed = GetChangedColumns(tableDr);
        }

        // The result tells whether any table-level property changed; on the alter path that
        // decides whether table alter statements are generated below.
        bool changedTable = OnSave_WriteDrToTab(tableDr, preTable, changed);

        #region Set Up Objects

        // New column rows are those with Create set, sorted by their Order value so that columns
        // are created in the designer's order. The same array also feeds the rename pairing and
        // the final column adds.
        DataRow[] colCreateRows = tableColumns.Select("Create", "Order",
                       DataViewRowState.CurrentRows);
        // For a new relational or XML table, each new column is built, filled from its buffer row
        // and added to the model; its SQL comes later from the table's create statements rather
        // than from separate add statements.
        if (create && !isObjectTable)
        {
          // Create columns for creation, with order.
          foreach (DataRow newRow in colCreateRows)
          {
            string columnName = (string)newRow[NAMECOLUMNFORALL];
            Column column = new Column(preTable);
            column.Name = String.Format("\"{0}\"", columnName);
            OnSave_WriteDrToCol(newRow, column, tableColumns.Columns);

            try
            {
              preTable.Columns.Add(column);
            }
            catch (OmoException colddlException)
            {
              // A duplicate-name error from the model becomes a user message naming the column;
              // any other model error passes its own message through.
              if (colddlException.ErrorCode == OracleOmoErrors.DUPLICATE_OBJECT)
              {
                errorMessage = String.Format(OracleSVCRes.GetString(
                      OracleRESStr.MsgErrorRenamingColumnsDuplicate),
                      OracleUIVHelper.FormatIdentifier(column.Name));
              }
              else
              {
                errorMessage = colddlException.Message;
              }
              OracleUILGlobal.WriteToVsActivityLog(
                 OracleVSTraceMsgType.EXCEPTION,
                 className,
                         String.Format("Exception in table designer: {0}. Column name {1} is already in use", Caption, column.Name),
                 0, colddlException);
              return sbStmt;
            }
          }
        }
        #endregion Set Up Objects

        #endregion Populating Table Object Model

        #region Saving Table Properties

        // Save constraints to second list and delete from copy in the preTable collections.
        // Cannot delete from original list until later; requires pre-existing objects.
        DataRow[] conRenRows = tableConstraints.Select("NOT Create", null,
                     DataViewRowState.ModifiedCurrent);
        DataRow[] indRenRows = tableIndexes.Select("NOT Create", null,
                     DataViewRowState.ModifiedCurrent);

        // The rest of this region runs only for an existing table, where edits must be expressed
        // as drops, renames, alters and adds against the cloned model.
        if (!create)
        {
          // Save storage and permanent options and constraints to preTable.
          //
          if (changedTable)
          {
            // Any constraints or index stuff is determined by comparing buffers to preTable and
            // creating the appropriate SQL statements in the statement below.
            ArrayList preAlterSQLs = preTable.GetAlterSQLs(OracleUILConn.AppendSchemaName);
            foreach (object preSQL in preAlterSQLs)
            {
              sbStmt.Append((string)preSQL + ";\r\n");
            }

            // Only clear updates if the change applied to table.
            tableDr.AcceptChanges();
          }

          // Deleted constraint rows are first checked against the model; a row whose constraint is
          // no longer in the clone is removed from the buffers so that no drop is attempted for
          // it.
          DataRow[] delRows = tableConstraints.Select("NOT Create", null,
                 DataViewRowState.Deleted);
          bool re_DataSelect = false;

          foreach (DataRow delRow in delRows)
          {
            String fullName = String.Format("\"{0}\"",
                         ((string)delRow[NAMECOLUMNFORALL, DataRowVersion.Original]));
            ConstraintBase constraintItem;

            // The type is read from the Original version because the row is deleted. Ref
            // constraints live in a separate collection from the other constraint types, so the
            // lookup must choose the matching collection.
            if (((OracleUILConstraintType)delRow["Type", DataRowVersion.Original]) !=
                 OracleUILConstraintType.Ref)
            {
              constraintItem = preTable.Constraints[fullName];
            }
            else
            {
              constraintItem = preTable.RefConstraints[fullName];
            }

            if (constraintItem == null)
            {
              OracleSVCDbg.WriteLine("Constraint no longer exists: {0}", fullName);
              delRow.Delete();
              delRow.AcceptChanges();
              re_DataSelect = true;
            }
          }
          // The selection is taken again only when rows were removed, so that the drop loop below
          // sees only constraints still present in the model.
          if (re_DataSelect)
          {
            delRows = tableConstraints.Select("NOT Create", null,DataViewRowState.Deleted);
          }

          // The loop runs over a saved reference to the array, so reassigning conRenRows
          // afterwards does not disturb the iteration.
          DataRow[] conRenRows_ = conRenRows;
          re_DataSelect = false;
          // Modified existing constraint rows are pruned the same way: a row whose original name
          // has no match in the model is removed so that no rename or alter is generated for it.
          foreach (DataRow conRenRow in conRenRows_)
          {
            string fullName = String.Format("\"{0}\"",
                         ((string)conRenRow[NAMECOLUMNFORALL, DataRowVersion.Original]));
            ConstraintBase constraintItem;

            if (((OracleUILConstraintType)conRenRow["Type"]) !=
                 OracleUILConstraintType.Ref)
            {
              constraintItem = preTable.Constraints[fullName];
            }
            else
            {
              constraintItem = preTable.RefConstraints[fullName];
            }

            if (constraintItem == null)
            {
              OracleSVCDbg.WriteLine("Constraint no longer exists: {0}", fullName);
              conRenRow.Delete();
              conRenRow.AcceptChanges();
              re_DataSelect = true;
            }
          }
          if (re_DataSelect)
          {
            conRenRows = tableConstraints.Select("NOT Create", null, DataViewRowState.ModifiedCurrent);
          }

          // Each remaining deleted constraint is removed from the clone before its drop SQL is
          // taken, so later model-generated statements no longer include it. Accepting the row
          // then takes it out of the buffer.
          foreach (DataRow delRow in delRows)
          {
            string constraintName = (string)delRow[NAMECOLUMNFORALL, DataRowVersion.Original];
            string fullName = String.Format("\"{0}\"", constraintName);
            ConstraintBase constraintItem;

            if (((OracleUILConstraintType)delRow["Type", DataRowVersion.Original]) !=
                 OracleUILConstraintType.Ref)
            {
              constraintItem = preTable.Constraints[fullName];
              preTable.Constraints.Remove(constraintItem);
            }
            else
            {
              constraintItem = preTable.RefConstraints[fullName];
              preTable.RefConstraints.Remove(constraintItem);
            }

            sbStmt.Append(constraintItem.GetDropSQL(OracleUILConn.AppendSchemaName) + ";\r\n");
            delRow.AcceptChanges();
          }

          #region Index Drop Check...Oracle 9i OMO
          DataRow[] delRows1 = tableIndexes.Select("NOT Create", null,
                 DataViewRowState.Deleted);
          re_DataSelect = false;
          foreach (DataRow delRow1 in delRows1)
          {
            // Index keys in the model are qualified as "owner"."name", unlike constraints and
            // columns, which are keyed by a quoted name alone.
            string fullName = String.Format("\"{0}\".\"{1}\"",
                         ((string)delRow1["Owner", DataRowVersion.Original]),
                         ((string)delRow1[NAMECOLUMNFORALL, DataRowVersion.Original]));
            Index indexDrop;

            // Deleted index rows with no matching index in the model are removed from the buffers
            // and the selection is redone, in the same way as constraints.
            indexDrop = preTable.Indexes[fullName];
            if (indexDrop == null)
            {
              OracleSVCDbg.WriteLine("Index no longer exists: {0}", fullName);
              delRow1.Delete();
              delRow1.AcceptChanges();
              re_DataSelect = true;
            }
          }
          if (re_DataSelect)
          {
            delRows1 = tableIndexes.Select("NOT Create", null, DataViewRowState.Deleted);
          }

          DataRow[] indRenRows_ = indRenRows;
          re_DataSelect = false;
          // Modified existing index rows whose original owner-qualified name is missing from the
          // model are removed, and the modified selection is taken again.
          foreach (DataRow indRenRow in indRenRows_)
          {
            string fullName = String.Format("\"{0}\".\"{1}\"",
                         ((string)indRenRow["Owner", DataRowVersion.Original]),
                         ((string)indRenRow[NAMECOLUMNFORALL, DataRowVersion.Original]));
            Index indexDrop;

            indexDrop = preTable.Indexes[fullName];
            if (indexDrop == null)
            {
              OracleSVCDbg.WriteLine("Index no longer exists: {0}", fullName);
              indRenRow.Delete();
              indRenRow.AcceptChanges();
              re_DataSelect = true;
            }
          }
          if (re_DataSelect)
          {
            indRenRows = tableIndexes.Select("NOT Create", null,DataViewRowState.ModifiedCurrent);
          }

          // The index drop statements follow the constraint drops in the script.
          foreach (DataRow delRow1 in delRows1)
          {
            string indexName =
                            (string)delRow1[NAMECOLUMNFORALL, DataRowVersion.Original];
            string indexOwner =
                            (string)delRow1["Owner", DataRowVersion.Original];
            string fullName = String.Format("\"{0}\".\"{1}\"", indexOwner, indexName);
            Index indexDrop;

            indexDrop = preTable.Indexes[fullName];

            // No check if the index exists because we have already called preTable.GetAlterSQLs
            // which handles index dependencies according to the OMO. If the index does not exist
            // then OMO has already handled the generation of the correct approach.
            preTable.Indexes.Remove(indexDrop);
            sbStmt.Append(indexDrop.GetDropSQL(OracleUILConn.AppendSchemaName) + ";\r\n");
            delRow1.AcceptChanges();
          }

          #endregion Index Drop Check...Oracle 9i OMO

          #region Column Preparation and Deletion/Rename Statements

          // Deleted and modified rows of existing columns are selected together before pruning,
          // and both are refreshed when rows are removed, so that later column loops see only
          // columns the clone still contains.
          DataRow[] delColRows = tableColumns.Select("NOT Create", null, DataViewRowState.Deleted);
          DataRow[] updColRows = tableColumns.Select("NOT Create", null, DataViewRowState.ModifiedCurrent);

          re_DataSelect = false;
          // To address SCM9050 
          foreach (DataRow delColRow in delColRows)
          {
            String fullName = String.Format("\"{0}\"",
                          ((string)delColRow[NAMECOLUMNFORALL, DataRowVersion.Original]));

            Column columnItem = preTable.Columns[fullName];
            if (columnItem == null)
            {
              delColRow.Delete();
              delColRow.AcceptChanges();
              re_DataSelect = true;
            }
          }
          if (re_DataSelect)
          {
            delColRows = tableColumns.Select("NOT Create", null,DataViewRowState.Deleted);
          }

          DataRow[] updColRows_ = updColRows;
          re_DataSelect = false;
          foreach (DataRow rowItem in updColRows_)
          {
            String fullName = String.Format("\"{0}\"",
                         ((string)rowItem[NAMECOLUMNFORALL, DataRowVersion.Original]));

            Column column = preTable.Columns[fullName];

            if (column == null)
            {
              rowItem.Delete();
              rowItem.AcceptChanges();
              re_DataSelect = true;
            }
          }
          if (re_DataSelect)
          {
            updColRows = tableColumns.Select("NOT Create", null,DataViewRowState.ModifiedCurrent);
          }

          DataRow dupColRow = null, renColRow = null;
          // When the number of deleted columns equals the number of columns the model holds, every
          // existing column is being dropped. A table cannot be left without columns, so one drop
          // is replaced by an add-then-drop pair. For example, with columns A and B both deleted
          // and C and D added, B is dropped, C is added, A is dropped, and D is added.
          int sizeofCol = (preTable.Columns).Count;
          int sizeofColRow = delColRows.Length;
          bool rename = (sizeofColRow == sizeofCol);
          if (rename)
          {
            // Filter out superflous renames that cannot work in Oracle (with respect
            // to the generated SQL).
            int crSize = colCreateRows.Length;
            // Deleting every column with nothing new to add is refused; the deletions are rolled
            // back in the snapshot and an error is returned.
            if (crSize == 0)
            {
              foreach (DataRow rowItem in delColRows)
              {
                rowItem.RejectChanges();
              }

              errorMessage = OracleSVCRes.GetString(OracleRESStr.MsgErrorDropAllTableColumns);
              return sbStmt;
            }

            DataRow delColumnRow = delColRows[0];
            string delColName = (string)delColumnRow[NAMECOLUMNFORALL,
                         DataRowVersion.Original];
            DataRow addColumnRow = colCreateRows[0];
            string addColName = (string)addColumnRow[NAMECOLUMNFORALL];

            // A single column deleted and re-added under the same name cannot go through the
            // add-then-drop pairing, because the new column would clash with the one still
            // present.
            if ((colCreateRows.Length == 1) &&
                  (delColRows.Length == 1) &&
                  (addColName == delColName))
            {
              // Cannot rename a single column to itself in a renaming loop.
              foreach (DataRow renRow in delColRows)
              {
                renRow.RejectChanges();
              }

              errorMessage = OracleSVCRes.GetString(OracleRESStr.MsgErrorCannotPerformColumnOpsInASingleSave);
              return sbStmt;
            }

            DataBaseType oldDataType =
                          (DataBaseType)delColumnRow["DataType", DataRowVersion.Original];
            DataBaseType newDataType = (DataBaseType)addColumnRow["DataType"];
            // Only CLOB and LONG_RAW count as long or LOB types in these checks; the flags come
            // from the first deleted row and the first new row.
            bool oldLongOrLob = (oldDataType == DataBaseType.CLOB ||
                       oldDataType == DataBaseType.LONG_RAW);
            bool newLongOrLob = (newDataType == DataBaseType.CLOB ||
                       newDataType == DataBaseType.LONG_RAW);

            // One dropped long or LOB column replaced by one new long or LOB column is refused
            // with the single-save message and the deletions are rolled back.
            if (delColRows.Length == 1)
            {
              if (oldLongOrLob)
              {
                if (newLongOrLob)
                {
                  // Cannot rename a single LONG to another LONG in a renaming loop.
                  foreach (DataRow renRow in delColRows)
                  {
                    renRow.RejectChanges();
                  }

                  errorMessage = OracleSVCRes.GetString(
                            OracleRESStr.MsgErrorCannotPerformColumnOpsInASingleSave);
                  return sbStmt;
                }
                // else do nothing
              }
              // else do nothing
            }
            // With one long or LOB column dropped and two columns added, the pairing fails in two
            // cases: the first new column is long or LOB and the second reuses the dropped name,
            // or the second new column is long or LOB and the first reuses that name.
            if (delColRows.Length == 1 && colCreateRows.Length == 2)
            {
              if (oldLongOrLob)
              {
                DataRow sameColumnRow = colCreateRows[1];
                string sameName = (string)sameColumnRow[NAMECOLUMNFORALL];
                DataBaseType sameDataType = (DataBaseType)sameColumnRow["DataType"];
                bool sameLong = (sameDataType == DataBaseType.CLOB ||
                    sameDataType == DataBaseType.LONG_RAW);
                if ((newLongOrLob && sameName == delColName) ||
                      (sameLong && addColName == delColName))
                {
                  // Cannot add a rename of a LONG to a long column in a renaming loop.
                  foreach (DataRow rowItem in delColRows)
                  {
                    rowItem.RejectChanges();
                  }

                  errorMessage = OracleSVCRes.GetString(
                     OracleRESStr.MsgErrorCannotPerformColumnOpsInASingleSave);
                  return sbStmt;
                }
              }
            }

            // With two columns dropped and one long or LOB column added, the save is refused when
            // one dropped column is long or LOB and the other dropped column's name equals the new
            // column's name.
            if (delColRows.Length == 2 && colCreateRows.Length == 1)
            {
              if (newLongOrLob)
              {
                string renLongColName = (string)delColumnRow[NAMECOLUMNFORALL, DataRowVersion.Original];
                DataBaseType delDataType = (DataBaseType)delColumnRow["DataType", DataRowVersion.Original];
                bool delLong = (delDataType == DataBaseType.CLOB ||
                      delDataType == DataBaseType.LONG_RAW);

                DataRow duplicateRow = delColRows[1];
                string dupColName = (string)duplicateRow[NAMECOLUMNFORALL,
                              DataRowVersion.Original];
                DataBaseType dupDataType =
                              (DataBaseType)duplicateRow["DataType", DataRowVersion.Original];
                bool dupLong = (dupDataType == DataBaseType.CLOB ||
                      dupDataType == DataBaseType.LONG_RAW);
                if (delLong && dupColName == addColName ||
                      dupLong && renLongColName == addColName)
                {

                  // Cannot drop and rename LONG (to another LONG) in a renaming loop.
                  foreach (DataRow rowItem in delColRows)
                  {
                    rowItem.RejectChanges();
                  }

                  errorMessage = OracleSVCRes.GetString(
                      OracleRESStr.MsgErrorCannotPerformColumnOpsInASingleSave);
                  return sbStmt;
                }
              }
            }

            // Pair the first new column with a dropped column that is replaced by it.
            if (delColRows.Length > 1)
            {
              dupColRow = colCreateRows[0];
              string keepColName = (string)dupColRow[NAMECOLUMNFORALL];

              newDataType = (DataBaseType)dupColRow["DataType"];

              // Find a column in the drop list not of long or lob type.
              renColRow = null;
              foreach (DataRow drItem in delColRows)
              {
                if ((string)drItem[NAMECOLUMNFORALL, DataRowVersion.Original]
                      != keepColName)
                {
                  DataRow checkRow = drItem;
                  DataBaseType check = (DataBaseType)drItem["DataType", DataRowVersion.Original];

                  if (newLongOrLob)
                  {
                    switch (check)
                    {
                        // Check for types that should not be renamed.
                      case DataBaseType.CLOB:
                      case DataBaseType.LONG_RAW:
                        {
                          // In C#, this continue applies to the enclosing foreach, so a long or
                          // LOB candidate is passed over and the search moves to the next deleted
                          // row.
                          continue;
                        }
                    }
                  }

                  renColRow = checkRow;
                  break;
                }
              }
            }
            else // Only this rename in the rename and delete batch
            {
              // With one deleted column, that column is the one dropped last, and the column added
              // first is the first new column with a different name, skipping long or LOB new
              // columns when the dropped one is long or LOB.
              renColRow = delColRows[0];
              string ignoreName = (string)renColRow[NAMECOLUMNFORALL,
                         DataRowVersion.Original];

              oldDataType = (DataBaseType)renColRow["DataType",
                           DataRowVersion.Original];

              // Find a column in the create list not of long or lob type.
              dupColRow = null;
              foreach (DataRow crItem in colCreateRows)
              {
                if ((string)crItem[NAMECOLUMNFORALL] != ignoreName)
                {
                  DataRow checkRow = crItem;
                  DataBaseType check = (DataBaseType)crItem["DataType"];

                  if (oldLongOrLob)
                  {
                    switch (check)
                    {
                      case DataBaseType.CLOB:
                      case DataBaseType.LONG_RAW:
                        {
                          continue;
                        }
                    }
                  }

                  dupColRow = checkRow;
                  break;
                }
              }
            }
          }

          // Remove columns from the object model.
          foreach (DataRow delRow in delColRows)
          {
            // The deleted column chosen for the add-then-drop pairing is skipped here and dropped
            // after its partner has been added; every other deleted column is removed from the
            // clone and dropped now.
            if (rename && (delRow == renColRow))
              continue; // We've arbitrarily selected this as one to rename.

            string columnName = (string)delRow[NAMECOLUMNFORALL,
                         DataRowVersion.Original];
            string fullName = String.Format("\"{0}\"", columnName);
            Column columnItem = preTable.Columns[fullName];

            preTable.Columns.Remove(columnItem);
            sbStmt.Append(columnItem.GetDropSQL(OracleUILConn.AppendSchemaName) + ";\r\n");
            delRow.AcceptChanges();
          }
          #endregion Column Preparation and Deletion/Rename Statements

          #region Column Rename and Add Statements

          if (rename)
          {
            // Handle the by now remembered rows: add the new column, then drop the old one.
            Column renCol = null;
            // The paired new column is added to the model and its create SQL is emitted before the
            // remaining old column is dropped, so the table keeps at least one column at every
            // step of the script.
            if (OnSave_AddCol(dupColRow, preTable, tableColumns, out renCol, null, null))
            {
              sbStmt.Append(renCol.GetCreateSQL(OracleUILConn.AppendSchemaName) + ";\r\n");
              dupColRow.AcceptChanges();
            }
            else
            {
              return sbStmt;
            }
            dupColRow.AcceptChanges();

            string renColName = (string)renColRow[NAMECOLUMNFORALL, DataRowVersion.Original];
            string renFullName = String.Format("\"{0}\"", renColName);
            renCol = preTable.Columns[renFullName];
            preTable.Columns.Remove(renCol);
            sbStmt.Append(renCol.GetDropSQL(OracleUILConn.AppendSchemaName) + ";\r\n");
            renColRow.AcceptChanges();
          }
          else
          {
            // Without an all-columns replacement, column renames are ordered by
            // OnSave_GetRenameOrder, which fails with the cyclical or duplicate message it is
            // given; for example, swapping the names of two columns cannot be ordered directly.
            if (!OnSave_GetRenameOrder(
                              tableColumns,
                              NAMECOLUMNFORALL,
                              null, // Tuner N/A
                              10,
                              OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingColumnsCyclical),
                              OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingColumnsDuplicate),
                              out cpd,
                              out errorMessage))
            {
              return sbStmt;
            }

            // The ordered rows are applied in sequence, and each column is found in the model by
            // its original name.
            foreach (DataRow updColRow in cpd)
            {
              string nextColName = (string)updColRow[NAMECOLUMNFORALL];
              string oldColName = (string)updColRow[NAMECOLUMNFORALL,
                           DataRowVersion.Original];
              string fullName = String.Format("\"{0}\"", oldColName);

              Column updCol = preTable.Columns[fullName];

              // Check for a new name to rename; if not, general loop will find and check
              // changed attributes to match SQL and buffers.
              if (nextColName != oldColName)
              {
                // Make the changes to reflect the new name, and store buffers in a dr.
                // Check the remaining attributes, and build the statement.
                string newColName = String.Format("\"{0}\"", nextColName);

                // The new name is committed in the buffer row first, so GetChangedColumns reports
                // only the other edited properties.
                OnSave_CommitColumn(updColRow, NAMECOLUMNFORALL);

                changed = GetChangedColumns(updColRow);

                // When no other property changed, only the rename is emitted. Otherwise the alter
                // statement is emitted under the old name and the rename follows it, and the row
                // is accepted.
                if (!OnSave_WriteDrToCol(updColRow, updCol, changed))
                {
                  sbStmt.Append(updCol.GetRenameSQL(newColName, OracleUILConn.AppendSchemaName) + ";\r\n");
                }
                else
                { // First verify and set default value requirement prior to generating statement.
                  // When the default was edited and the model's default ends up empty, the model
                  // default is set to the text NULL before the alter statement is generated.
                  if (((string)updColRow["DefaultValue", DataRowVersion.Original] !=
                      (string)updColRow["DefaultValue"]) && (updCol.DefaultValue == String.Empty))
                  {
                    updCol.DefaultValue = "NULL";
                  }
                  sbStmt.Append(updCol.GetAlterSQL(OracleUILConn.AppendSchemaName) + ";\r\n");

                  sbStmt.Append(updCol.GetRenameSQL(newColName, OracleUILConn.AppendSchemaName) + ";\r\n");

                  // Only clear updates if the change applied to column.
                  updColRow.AcceptChanges();
                }
              }
            }
          }
          #endregion Column Rename and Add Statements

          #region Column Modification Statements

          // Alter the other modified columns (not the ones that have been conclusively and
          // uniquely renamed).
          foreach (DataRow updColRow in updColRows)
          {
            // The current name is used because columns renamed above have already had their new
            // name committed, so the lookup must match the name the row now carries; rows with no
            // match in the model are skipped.
            string updColName = (string)updColRow[NAMECOLUMNFORALL, DataRowVersion.Current];
            string fullName = String.Format("\"{0}\"", updColName);
            Column updCol = preTable.Columns[fullName];
            // For some reason the update col was modified but not found in the buffer?  Seen this, but do not know how.
            if (updCol != null)
            {
              // Save property changes in preTable
              changed = GetChangedColumns(updColRow);

              // An alter statement is produced only when writing the row into the model reports a
              // change, and only then is the row accepted.
              if (OnSave_WriteDrToCol(updColRow, updCol, changed))
              {
                // SCM 9126: Only a constraint should exist, no column default.
                // OMO does not handle NULL to '' on not-new columns. 
                if (((string)updColRow["DefaultValue", DataRowVersion.Original] !=
                  (string)updColRow["DefaultValue"]) && (updCol.DefaultValue == String.Empty))
                {
                  updCol.DefaultValue = "NULL";
                }
                sbStmt.Append(updCol.GetAlterSQL(OracleUILConn.AppendSchemaName) + ";\r\n");

                // Only clear updates if the change applied to column.
                updColRow.AcceptChanges();
              }
            }
          }
          #endregion Column Modification Statements

          #region Specialized New Column Additions for Single Drop/Add LOB or Renaming LONG/LOB

          // Include specialized LOB column adds.
          foreach (DataRow colCreateRow in colCreateRows)
          {
            // The column already added by the add-then-drop pairing is skipped; every other new
            // column is added to the clone and gets its own create statement.
            if (!rename || (colCreateRow != dupColRow))
            {
              // Columns.
              Column columnItem = null;

              // Generate SQL; check LONG/LOB once; if non, then write column attrs.
              if (OnSave_AddCol(colCreateRow, preTable, tableColumns, out columnItem, null, null))
              {
                sbStmt.Append(columnItem.GetCreateSQL(OracleUILConn.AppendSchemaName) + ";\r\n");

                // Only clear updates if the change applied to column.
                colCreateRow.AcceptChanges();
              }
              else
              {
                // Keep creating = true; nothing was done yet and sql is not assured.
                return sbStmt;
              }
            }
          }
          #endregion Specialized New Column Additions for Single Drop/Add LOB or Renaming LONG/LOB
        }

        #endregion Saving Table Properties

        #region Saving Index, Constraint, and Column Attributes with new Index

        // Constraints Modification and Add Statements
        if (!OnSave_GetRenameOrder(
                          tableConstraints,
                          NAMECOLUMNFORALL,
                          null, // Tuner N/A
                          18,
                          OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingConstraintsCyclical),
                          OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingConstraintsDuplicate),
                          out cpd,
                          out errorMessage))
        {
          // Create is still true, set as dirty and return.
          foreach (DataRow drow in colCreateRows)
          {
            // On failure, the new column rows are flagged Create again and accepted, so those
            // columns still count as pending creation.
            drow["Create"] = true;
            drow.AcceptChanges();
          }
          return sbStmt;
        }

        foreach (DataRow conRow in cpd)
        {
          string tConstraintName = (string)conRow[NAMECOLUMNFORALL];
          string oConstraintName = (string)conRow[NAMECOLUMNFORALL, DataRowVersion.Original];
          string fullName = String.Format("\"{0}\"", oConstraintName);
          ConstraintBase conCon;

          // Ref constraints are looked up in their own collection; the rename statement is
          // appended first and the new name is then committed in the row.
          if (((OracleUILConstraintType)conRow["Type"]) !=
              OracleUILConstraintType.Ref)
          {
            conCon = preTable.Constraints[fullName];
          }
          else
          {
            conCon = preTable.RefConstraints[fullName];
          }

          if (tConstraintName != oConstraintName)
          {
            // Make the changes to reflect the new name, and store buffers in a dr.
            string newConName = String.Format("\"{0}\"", tConstraintName);

            sbStmt.Append(conCon.GetRenameSQL(newConName, OracleUILConn.AppendSchemaName) + ";\r\n");

            OnSave_CommitColumn(conRow, NAMECOLUMNFORALL);
          }
        }

        // The remaining property edits on existing constraints are written into the model with the
        // index buffer available. An alter statement follows only when that reports a change.
        foreach (DataRow conRow in conRenRows)
        {
          string constraintName = (string)conRow[NAMECOLUMNFORALL, DataRowVersion.Original];
          string fullName = String.Format("\"{0}\"", constraintName);
          ConstraintBase conCon;

          if (((OracleUILConstraintType)conRow["Type"]) !=
              OracleUILConstraintType.Ref)
          {
            conCon = preTable.Constraints[fullName];
          }
          else
          {
            conCon = preTable.RefConstraints[fullName];
          }

          // Save property changes in preTable. Will report intelligent alter statements,
          // based on column/constraint type.
          ICollection conChanged = GetChangedColumns(conRow);
          bool conCritFail;
          if (OnSave_WriteDrToCon(conRow,
                          conCon,
                          conChanged,
                          tableIndexes,
                          null,
                          19,
                          out conCritFail))
          {
            // A critical failure reported by OnSave_WriteDrToCon rejects the row's changes and
            // stops the build.
            if (conCritFail)
            {
              //Reset index creation flag in conRow.
              conRow.RejectChanges();

              return sbStmt;
            }
            else
            {
              sbStmt.Append(conCon.GetAlterSQL(OracleUILConn.AppendSchemaName) + ";\r\n");

              // Only clear updates if the change applied to constraint.
              conRow.AcceptChanges();
            }
          }
        } // foreach constraint; 

        // Constraints that use an automatically created index are generated now; the others
        // are deferred until after the new indexes have been created.

        // Index Columns for later population
        ArrayList prePendConRows = new ArrayList();

        // New constraints whose UsingIndexId is -1 are generated now. Those that refer to an index
        // are queued and generated only after the new indexes below have been created, because
        // they depend on those indexes.
        DataRow[] crePkuRows = tableConstraints.Select("Create", null, DataViewRowState.CurrentRows);

        foreach (DataRow conRow in crePkuRows)
        {
          if ((int)conRow["UsingIndexId"] == -1)
          {
            // Generate from scratch; get columns, handle may modified columns, etc.
            if (!AddConstraintsToGeneratePreviewSql(preTable, tableConstraints, tableConstraintColumns,
                  conRow, tableIndexes, tableDr, create, ref sbStmt, out errorMessage))
            {
              return sbStmt;
            }
          }
          else // Add index to post list for constraint after population and index creation
          {
            prePendConRows.Add(conRow);
          }
        }

        // On the create path, the table's create statements come from the fully populated model at
        // this point, after the new columns and the immediate constraints have been added to it.
        if (create)
        {
          // Add table to generate sql, then set create to false.
          ArrayList createSQLs = preTable.GetCreateSQLs(OracleUILConn.AppendSchemaName);
          foreach (object createSQL in createSQLs)
          {
            sbStmt.Append((string)createSQL + ";\r\n");
          }
          // After the create statements have been emitted, the table and column rows are marked as
          // existing and committed, so a later failure does not regenerate their creation.
          tableDr["Create"] = false;
          tableDr.AcceptChanges();

          // Update columns; add sql is added during the create table processing.
          foreach (DataRow colCreRow in colCreateRows)
          {
            colCreRow["Create"] = false;
          }
          tableColumns.AcceptChanges();
        }


        #endregion Saving Index, Constraint, and Column Attributes with new Index
        #region Handling Index and Constraints with New Index

        // Index renames are ordered by the same helper, with index-specific messages; on failure
        // the new columns are again flagged Create and committed.
        if (!OnSave_GetRenameOrder(tableIndexes,
                        NAMECOLUMNFORALL,
                        null, // Tuner N/A
                        15,
                        OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingIndexesCyclical),
                        OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingIndexesDuplicate),
                        out cpd,
                        out errorMessage))
        {
          // Create is still true, set as dirty and return.
          foreach (DataRow drow in colCreateRows)
          {
            drow["Create"] = true;
            drow.AcceptChanges();
          }
          return sbStmt;
        }

        foreach (DataRow indexRow in cpd)
        {
          string tIndexName = (string)indexRow[NAMECOLUMNFORALL];
          string oIndexName = (string)indexRow[NAMECOLUMNFORALL, DataRowVersion.Original];
          // The owner comes from the current row value, while the name comes from the Original
          // version, to form the key under which the index exists in the model before the rename.
          string oIndexOwner = (string)indexRow["Owner"];
          string fullName = String.Format("\"{0}\".\"{1}\"", oIndexOwner, oIndexName);
          Index conInd = preTable.Indexes[fullName];

          if (tIndexName != oIndexName)
          {
            // Make the changes to reflect the new name, and store buffers in a dr.
            string newIndName = String.Format("\"{0}\"", tIndexName);

            sbStmt.Append(conInd.GetRenameSQL(newIndName, OracleUILConn.AppendSchemaName) + ";\r\n");
            OnSave_CommitColumn(indexRow, NAMECOLUMNFORALL);
          }
        }

        // Modified existing index rows are accepted here; apart from the renames above, this
        // method emits no statement for their edits.
        foreach (DataRow indRow in indRenRows)
        {
          indRow.AcceptChanges();
        }

        // Handle new indexes after renaming for STR007123, STR007177, and STR007233
        DataRow[] creIndRows = tableIndexes.Select("Create", null,
                         DataViewRowState.CurrentRows);

        // Ensure the correct column order in the buffers selected for setting.
        SortedList colIdHashTable = new SortedList();
        foreach (DataRow colDataSourceRow in dataSet.Tables["Columns"].Rows)
        {
          colIdHashTable[colDataSourceRow["Id"]] = colDataSourceRow;
        }

        // Now load the buffers and perform a creation on each legal new index.
        foreach (DataRow newRow in creIndRows)
        {
          // Generate create SQL here, after getting buffers and making an index from scratch.
          Index indCreate = new Index(preTable);
          // New indexes are owned by the connection's schema, converted with the connection's
          // case-preservation setting.
          indCreate.OwnerSchemaName = OracleUILHelper.ConvertSchemaName(ConnCtx.OwnerSchemaName,
                                OracleUILHelper.PreserveCase(ConnCtx));
          string indexName = (string)newRow[NAMECOLUMNFORALL];
          indCreate.Name = String.Format("\"{0}\"", indexName);

          int indexId = (int)newRow["Id"];
          // If an in-memory table create with new indexes and constraints, can lead to no cols.
          DataRow[] indColRows = GetIndexColumns(tableIndexColumns, indexId,
                       DataViewRowState.CurrentRows);
          // A new index with no current column rows is refused with a message saying an index
          // needs at least one key, and the new columns are flagged Create again.
          if (indColRows.Length == 0)
          {
            foreach (DataRow wriRows in colCreateRows)
            {
              wriRows["Create"] = true;
              wriRows.AcceptChanges();
            }
            errorMessage = String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingIndex),
                    OracleUIVHelper.FormatIdentifier(indexName),
                    OracleSVCRes.GetString(OracleRESStr.MsgIndexMustContainOneKey));
            return sbStmt;
          }
          foreach (DataRow indColRow in indColRows)
          {
            IndexedColumn indColIx = new IndexedColumn(indCreate);

            // Either full column name or expression; a single statement of properties check.
            int colId = (int)indColRow["Id"];
            bool tablePref;
            // ResolveIndexColumn maps the column id to a name or text. An empty result ends the
            // build with an invalid-column message; when tablePref is set, the result is quoted as
            // an identifier, otherwise it is used unchanged as the expression.
            string resColumn = ResolveIndexColumn(colId, out tablePref);

            if (resColumn == null || resColumn == String.Empty)
            {
              errorMessage = String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingIndexInvalidColumn), OracleUIVHelper.FormatIdentifier(indexName));

              foreach (DataRow wriRows in colCreateRows)
              {
                wriRows["Create"] = true;
                wriRows.AcceptChanges();
              }

              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, className, String.Format(
                         "Error in table designer: {0}. Please specify a valid set of columns for the index {1}", Caption, indexName), 0, null);

              return sbStmt;
            }

            if (tablePref)
              indColIx.Expression = String.Format("\"{0}\"", resColumn);
            else
              indColIx.Expression = resColumn;

            indColIx.Ascending = (bool)indColRow["Asc"];

            indCreate.IndexedColumns.Add(indColIx);
          }

          // Reading only, and set valid order wrapper.
          bool bitmap = (bool)newRow["Bitmap"];
          bool reverse;
          // A bitmap index is always written as non-reverse and non-unique, whatever the Reverse
          // and Unique buffer values hold.
          if (bitmap)
            reverse = false;
          else
            reverse = (bool)newRow["Reverse"];
          bool unique;
          if (bitmap)
            unique = false;
          else
            unique = (bool)newRow["Unique"];

          // Setting: insert statement valid order now.
          indCreate.IsBitmap = bitmap;
          indCreate.IsReverse = reverse;
          indCreate.IsUnique = unique;

          try
          {
            // Adding the index to the model can fail on a name clash; a duplicate reports the
            // index-duplicate message, and any other model error passes its own message through.
            preTable.Indexes.Add(indCreate);
          }
          catch (OmoException indddlExcep)
          {
            if (indddlExcep.ErrorCode == OracleOmoErrors.DUPLICATE_OBJECT)
            {
              errorMessage = String.Format(OracleSVCRes.GetString(
                      OracleRESStr.MsgErrorRenamingIndexesDuplicate),
                      OracleUIVHelper.FormatIdentifier(indCreate.Name));
            }
            else
            {
              errorMessage = indddlExcep.Message;
            }
            OracleUILGlobal.WriteToVsActivityLog(
                     OracleVSTraceMsgType.ERROR, className,
                        String.Format("Exception in table designer: {0}. Index Name {1} is already in use", Caption, indCreate.Name), 0, indddlExcep);

            return sbStmt;
          }
          // After its create SQL has been emitted, the index row and its column rows are marked as
          // no longer pending creation and accepted.
          sbStmt.Append(indCreate.GetCreateSQL(OracleUILConn.AppendSchemaName) + ";\r\n");
          // Force creation of e.g. other indexes that may have failed earlier.
          newRow["Create"] = false;

          foreach (DataRow indColRow in indColRows)
          {
            indColRow["Create"] = false;
            indColRow.AcceptChanges();
          }

          newRow.AcceptChanges();
        }

        // Deferred constraints for indexes, if success...
        foreach (DataRow conRow in prePendConRows)
        {
          // Constraints that refer to an index are now generated against a model that includes the
          // new indexes, with create passed as false because the table's create statements have
          // already been emitted.
          if (!AddConstraintsToGeneratePreviewSql(preTable, tableConstraints, tableConstraintColumns,
                       conRow, tableIndexes, tableDr, false, ref sbStmt, out errorMessage))
          {
            return sbStmt;
          }
        }

        #endregion Handling Index and Constraints with New Index
      }
      catch (Exception oex)
      {
        // Any unexpected exception keeps the script built so far and reports its message, and the
        // script is still returned below.
        errorMessage = oex.Message;
        OracleUILGlobal.WriteToVsActivityLog(
            OracleVSTraceMsgType.EXCEPTION,
            className,
            String.Format("Exception in table designer: {0} when generating create or alter SQL statement(s)", Caption),
            0, oex);
      }
      finally
      {
        // Restores whatever cursor was showing before the wait cursor was set.
        Cursor.Current = preCurs;
      }

      return sbStmt;
    }
  }
}
