/*
 * Copies edits from the table designer's DataSet rows into the Oracle.Management.Omo table and
 * column objects when saving, and looks up the designer's rows for columns, constraints and
 * indexes by id or name. Each save writer takes one source row and a set of DataColumns to copy,
 * usually the set from GetChangedColumns, and reports whether any of them mapped to a property.
 * OnSave_GetRenameOrder orders renamed rows so that no rename takes a name another row still
 * holds, and OnSave_CommitColumn accepts one column's edit while keeping the rest pending. The
 * lookups all read the shared DataSet, and m_drGen is the general table row whose "Create" flag
 * marks a table not yet created.
 */
using Oracle.Management.Omo;
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    public partial class OracleUILTabDesDocData : OracleUILDocDataBase
    {
        /// <summary>
        /// Copies the table-level values in dcs from drGen onto omoTable and returns true when at
        /// least one column in dcs matched a property, even if its DBNull value was then skipped.
        /// Columns that match neither a table property nor an XMLTable or ObjectTable property
        /// leave the count unchanged.
        /// </summary>
        bool OnSave_WriteDrToTab(DataRow drGen,
                                 TableBase omoTable, ICollection dcs) {
            // The count goes up for every column and is taken back only on the path that falls out
            // of the default branch, so each continue counts as a match.
            int cnt = 0;
            foreach (DataColumn dc in dcs) {
                object obj = drGen[dc];
                string dcName = dc.ColumnName;

                ++cnt;
                switch (dcName) {
                case "Tablespace":
                    if (obj == DBNull.Value) continue;
                    omoTable.TableSpace = (string)obj;
                    continue;

                case "PctFree":
                    if (obj == DBNull.Value) continue;
                    omoTable.PercentFree = (Decimal)obj;
                    continue;

                case "PctUsed":
                    if (obj == DBNull.Value) continue;
                    omoTable.PercentUsed = (Decimal)obj;
                    continue;

                case "InitTrans":
                    if (obj == DBNull.Value) continue;
                    omoTable.InitialTransactions = (Decimal)obj;
                    continue;

                case "MaxTrans":
                    if (obj == DBNull.Value) continue;
                    omoTable.MaxTransactions = (Decimal)obj;
                    continue;

                // The size and unit columns are applied together, whichever of them changed, and
                // only when both have values. An empty unit means bytes, "K" means kilobytes, and
                // any other value means megabytes.
                case "InitExt": case "InitExtUnit":
                    // The check reads both columns from the row itself and not obj. If dcs holds
                    // both "InitExt" and "InitExtUnit", this block runs twice and sets the same
                    // values twice.
                    if (drGen["InitExt"] == DBNull.Value ||
                        drGen["InitExtUnit"] == DBNull.Value ) continue;

                    omoTable.PhysicalAttributes.InitialExtent =
                        (Decimal)drGen["InitExt"];
                    // Unit mapping: "" gives Bytes and "K" gives KiloBytes. Any other string, such
                    // as "M", gives MegaBytes.
                    omoTable.PhysicalAttributes.InitialExtentUnit =
                        (string)drGen["InitExtUnit"] == "" ?
                            MemoryUnit.Bytes :
                            (string)drGen["InitExtUnit"] == "K" ?
                                MemoryUnit.KiloBytes : MemoryUnit.MegaBytes;
                     continue;

                case "NextExt": case "NextExtUnit":
                    if (drGen["NextExt"] == DBNull.Value ||
                        drGen["NextExtUnit"] == DBNull.Value ) continue;

                    omoTable.PhysicalAttributes.NextExtent =
                        (Decimal)drGen["NextExt"];
                    // Uses the same unit mapping as the initial extent.
                    omoTable.PhysicalAttributes.NextExtentUnit =
                        (string)drGen["NextExtUnit"] == "" ?
                            MemoryUnit.Bytes :
                                (string)drGen["NextExtUnit"] == "K" ?
                                    MemoryUnit.KiloBytes : MemoryUnit.MegaBytes;

                    continue;

                case "MinExt":
                    if (obj == DBNull.Value) continue;
                    omoTable.PhysicalAttributes.MinimumExtents = (Decimal)obj;
                    continue;

                case "MaxExt":
                    if (obj == DBNull.Value) continue;
                    // The Decimal built from three all-ones 32-bit words with scale 0 is the
                    // largest decimal value. It marks unlimited maximum extents, so MaximumExtents
                    // is not set in that case.
                    if ((Decimal)obj == new Decimal(-1, -1, -1, false, 0))
                        omoTable.PhysicalAttributes.UnlimitedMaximumExtents = true;
                    else
                        omoTable.PhysicalAttributes.MaximumExtents = (Decimal)obj;
                    continue;

                case "PctInc":
                    if (obj == DBNull.Value) continue;
                    omoTable.PhysicalAttributes.PercentIncrease = (Decimal)obj;
                    continue;

                case "FreeLists":
                    if (obj == DBNull.Value) continue;
                    omoTable.FreeLists = (Decimal) obj;
                    continue;

                case "FreeListGroups":
                    if (obj == DBNull.Value) continue;
                    omoTable.FreeListGroups = (Decimal) obj;
                    continue;

                case "BufferPool":
                    // A BufferPool value of zero on a table still to be created (the general row's
                    // "Create" flag is true) is left unset on the OMO table. Otherwise the value
                    // is applied. This case has no DBNull check, so the cell must hold a
                    // BufferPool value.
                    if ((BufferPool)obj == (BufferPool)0
                        && (bool)m_drGen["Create"]) continue;
                    omoTable.BufferPool = (BufferPool)obj;
                    continue;

                case "Logging":
                    if (obj == DBNull.Value) continue;
                    // Turning DefaultLogging off goes with an explicit Logging value, so the
                    // stored true or false is what gets applied.
                    omoTable.PhysicalAttributes.DefaultLogging = false;
                    omoTable.PhysicalAttributes.Logging = (bool)obj;
                    continue;

                default:
                    // XMLTable props
                    if (omoTable is XMLTable) {
                        // Names are wrapped in double quotes before they are stored, so ABC
                        // becomes "ABC". An empty string leaves the property unchanged.
                        XMLTable tab = (XMLTable)omoTable;
                        switch (dcName) {
                        case "OID":
                            tab.ObjectIdentifier = (TableOIDType)obj;
                            continue;

                        case StrXmlSchema:
                            if ((string)obj != String.Empty)
                                tab.XMLSchema = string.Format("\"{0}\"", (string)obj);
                            continue;
                        case StrXmlRootElement:
                            if ((string)obj != String.Empty) {
                                tab.XMLRootElement = string.Format("\"{0}\"", (string)obj);
                            }
                            continue;
                        case StrStoreAs:
                            tab.StoreAs = (SpecialTypeStoreAs)obj;
                            continue;
                        case StrBinaryStorageOptions:
                            // Maps the single enum to the two flags: AllowAll sets both,
                            // AllowNonSchema sets IsNonSchema only, and AllowAnySchema sets
                            // IsAnySchema only. Any other value, None included, clears both.
                            switch ((BinaryStorageOptions)obj) {
                            case BinaryStorageOptions.AllowAll:
                                tab.IsNonSchema = true;
                                tab.IsAnySchema = true;
                                break;
                            case BinaryStorageOptions.AllowNonSchema:
                                tab.IsNonSchema = true;
                                tab.IsAnySchema = false;
                                break;
                            case BinaryStorageOptions.AllowAnySchema:
                                tab.IsAnySchema = true;
                                tab.IsNonSchema = false;
                                break;
                            default:
                                tab.IsAnySchema = false;
                                tab.IsNonSchema = false;
                                break;
                            }
                            continue;

                        default:
                            break;
                        }
                    }

                    // ObjectTable props
                    //
                    if (omoTable is ObjectTable) {
                        ObjectTable objTab = (ObjectTable)omoTable;
                        switch (dcName) {
                        case "IsOIDSystemGenerated":
                            // Only a true value takes effect. A false flag leaves ObjectIdentifier
                            // as it was, so the other OID flag decides.
                            if (!(bool)obj) continue;
                            objTab.ObjectIdentifier =
                                TableOIDType.SystemGenerated;
                            continue;
                        case "IsOIDPrimaryKey":
                            if (!(bool)obj) continue;
                            objTab.ObjectIdentifier = TableOIDType.UserDefined;
                            continue;
                        case "ObjectTypeOwner":
                            if ((string)obj != string.Empty)
                                objTab.DataTypeOwner = string.Format("\"{0}\"", (string)obj);
                            continue;
                        case "ObjectType":
                            if ((string)obj != string.Empty)
                                objTab.ObjectType = string.Format("\"{0}\"", (string)obj);
                            continue;
                        case "SubstitutableAtAllLevels":
                            objTab.SubstituteAtAllLevels = (bool)obj;
                            continue;
                        default:
                            break;
                        }
                    }

                    // Reached only when the name matched no case in any switch that applies to
                    // this table kind. This takes back the count added above.
                    --cnt;
                    break;
                }
            }

            // False means none of the given columns maps to a table property.
            return cnt > 0;
        }

        /// <summary>
        /// Copies the column-level values in dcs from dr onto omoCol and returns true when at least
        /// one of them matched a handled case. Unlike the table writer, most cases cast without a
        /// DBNull check, so the cells must hold typed values.
        /// </summary>
        bool OnSave_WriteDrToCol(DataRow dr,
                                 Column omoCol, ICollection dcs)
        {
            int cnt = 0;
            foreach (DataColumn dc in dcs) {
                object obj = dr[dc];
                string dcName = dc.ColumnName;

                // DataType is applied in a first pass, before any other value, so that the later
                // cases that cast or read omoCol.DataType (size, precision, scale, semantics, REF
                // handling) work against the new type whatever order dcs has.
                if (dcName == "DataType")
                    omoCol.DataType.OracleType = (DataBaseType) obj;
            }

            foreach (DataColumn dc in dcs) {
                bool b;
                
                object obj = dr[dc];
                string dcName = dc.ColumnName;

                // Same counting rule as the table writer: a case that ends with continue counts as
                // a match, and one that falls to the bottom is taken back.
                ++cnt;
                switch (dcName) {

                case IdentityCol:
                    omoCol.Identity = (bool) obj;
                    continue;

                case GenerationType:
                    omoCol.GenerationType = (GenType) obj;
                    continue;

                case MinimumValue:
                    omoCol.MinimumValue = (Decimal) obj;
                    continue;

                case MaximumValue:
                    omoCol.MaximumValue = (Decimal) obj;
                    continue;

                case Interval:
                    omoCol.Interval = (Decimal) obj;
                    continue;

                case StartWith:
                    omoCol.StartWith = (string) obj;
                    continue;

                case Recycle:
                    omoCol.Recycle = (bool) obj;
                    continue;

                case OrderBy:
                    omoCol.Order = (bool) obj;
                    continue;

                case CacheSize:
                    omoCol.CacheSize = (Decimal) obj;
                    continue;

                case "NotNull":
                    // The designer stores "NotNull" while OMO stores nullability, so the flag is
                    // inverted.
                    omoCol.IsNullable = !(bool) obj;
                    continue;

                // The type name and its owner are quoted like the table-level names. An empty
                // string is still wrapped here, which gives "".
                case "UserDefinedType":
                    ((DataTypeBase) omoCol.DataType).UserDefinedType =
                        string.Format("\"{0}\"", (string) obj);
                    continue;

                case "UserDefinedTypeOwner":
                    ((DataTypeBase) omoCol.DataType).TypeSchema =
                        string.Format("\"{0}\"", (string) obj);
                    continue;

                // The cell holds an int, which is unboxed first and then widened to Decimal.
                // Casting the boxed value straight to Decimal would throw.
                case "Length":
                    ((DataTypeBase) omoCol.DataType).Size = (Decimal) (int) obj;
                    continue;

                case "Precision":
                    // Int32.MinValue means no explicit precision, which sets IsDefaultPrecision
                    // and leaves Precision as it was. For example, 10 clears the default flag and
                    // sets Precision to 10.
                    if ((int) obj != Int32.MinValue) {
                        ((DataTypeBase) omoCol.DataType).IsDefaultPrecision = false;
                        ((DataTypeBase) omoCol.DataType).Precision = (Decimal) (int) obj;
                    } else
                        ((DataTypeBase) omoCol.DataType).IsDefaultPrecision = true;
                    continue;

                case "Scale":
                    // Scale follows the same Int32.MinValue rule as precision.
                    if ((int) obj != Int32.MinValue) {
                        ((DataTypeBase) omoCol.DataType).IsDefaultScale = false;
                        ((DataTypeBase) omoCol.DataType).Scale = (Decimal) (int) obj;
                    } else
                        ((DataTypeBase) omoCol.DataType).IsDefaultScale = true;
                    continue;

                case "LengthSemantics":
                    ((DataTypeBase) omoCol.DataType).LengthSemantics = (LengthSemantics) obj;
                    continue;

                case "DefaultValue":
                    omoCol.DefaultValue = (string) obj;
                    continue;

                case StrStoreAs:
                    omoCol.StoreSpecialAs = (SpecialTypeStoreAs)obj;
                    continue;

                case StrBinaryStorageOptions:
                    // The same mapping as for XML tables, except that an unlisted value other than
                    // None leaves both flags unchanged.
                    switch ((BinaryStorageOptions) obj) {
                    case BinaryStorageOptions.AllowAll:
                        omoCol.IsNonSchema = true;
                        omoCol.IsAnySchema = true;
                        break;
                    case BinaryStorageOptions.AllowNonSchema:
                        omoCol.IsNonSchema = true;
                        omoCol.IsAnySchema = false;
                        break;
                    case BinaryStorageOptions.AllowAnySchema:
                        omoCol.IsAnySchema = true;
                        omoCol.IsNonSchema = false;
                        break;
                    case BinaryStorageOptions.None:
                        omoCol.IsAnySchema = false;
                        omoCol.IsNonSchema = false;
                        break;
                    }
                    continue;

                case StrXmlSchema:
                    if ((string)obj != String.Empty)
                        omoCol.XMLSchema = string.Format("\"{0}\"", (string)obj);
                    continue;
                case StrXmlRootElement:
                    if ((string)obj != String.Empty) {
                        omoCol.XMLRootElement = string.Format("\"{0}\"", (string)obj);
                    }
                    continue;

                case "CreateAsRef":
                    b = (bool)obj;
                    // The REF-with-ROWID form is used only when the type is already REF. On other
                    // types the flag is ignored. OMO has no REF WITH ROWID type, so the column stays REF.
                    if (omoCol.DataType.OracleType == DataBaseType.REF) {
                        if (b) {
                            omoCol.DataType.OracleType =
                                DataBaseType.REF;
                        }
                    }
                    break;

                // Already applied in the first pass. The continue is there only so the column
                // counts as a match.
                case "DataType":
                    continue;

                default:
                    break;
                }
                --cnt;
            }

            // True when at least one column in dcs was recognised.
            return cnt > 0;
        }

        /// <summary>
        /// Marks only columnName's current value as accepted. Every other column keeps its pending
        /// edit and its original value, so a later save still sees those columns as changed.
        /// </summary>
        void OnSave_CommitColumn(DataRow dr, string columnName) {
            DataColumnCollection dci = dr.Table.Columns;
            DataColumn dc = dci[columnName];

            // Snapshot of all current values, used to put the other columns' edits back after
            // AcceptChanges.
            object[] rastore = dr.ItemArray;

            // Temporaily make row unmodified by setting values of modified
            // columns to their original values and then calling AcceptChanges
            //
            foreach (DataColumn cdi in dci)
                if (cdi != dc) {
                    // Reading the Original version throws when the row has none, as an added row
                    // does. In that case the current value is written back to itself.
                    try {
                        dr[cdi] = dr[cdi, DataRowVersion.Original];
                    } catch {
                        dr[cdi] = dr[cdi, DataRowVersion.Current];
                    }
                }

            // Accept the change to the given column only, then restore
            // the other values
            //
            dr.AcceptChanges();
            // AcceptChanges made every current value the original. Putting the snapshot back gives
            // the other columns their pending values again, while columnName's original now equals
            // its current value.
            dr.ItemArray = rastore;
        }

        // drsRenamed - will be a list of changed datarows in the order they should
        //              be updated in the database
        //
        bool OnSave_GetRenameOrder(
            DataTable dt, string nameColumn, OracleUILDocDataSaveEventArgs eventArgs,
            int errorId, string cyclicalRenameErrMessage, string namingConflictErrMessage,
            out DataRow[] drsRenamed, out string errorMessage)
        {
            // A cyclical rename such as X -> Y and Y -> X is rejected.
            //
            drsRenamed = null;
            errorMessage = string.Empty;

            // Rows kept in table order, skipping deleted rows. A row's index here is the position
            // that order2pos records.
            ArrayList drsOrdered = new ArrayList();
            // Maps each non-added row's original name to its position in drsOrdered.
            SortedList order2pos = new SortedList();
            // Holds current names seen so far, to find two rows that would end up with the same
            // name.
            SortedList origName2order = new SortedList();
            // One flag per ordered row. It is true when the row needs no rename or has already
            // been put into a chain.
            ArrayList isreset = new ArrayList();
            int cnt = 0;
            foreach (DataRow dr in dt.Rows) {
                DataRowState state = dr.RowState;
                if (state != DataRowState.Deleted ) {
                    // A null name would throw on the SortedList lookup below, so every kept row
                    // needs a name.
                    string key = (string)dr[nameColumn, DataRowVersion.Current];

                    // A second row with the same current name stops the save. The error names the
                    // offending row by its new name if it was added, or by its original name
                    // otherwise.
                    if (origName2order[key] != null) {
                        OracleUILGlobal.WriteToVsActivityLog(
                           OracleVSTraceMsgType.ERROR, 
                           "OracleUILTabDesDocData.OnSave_GetRenameOrder",
                           String.Format(
                              "Error when getting rename ordering for" + 
                                 " column/constraint/index - Multiple" +
                                 " columns/constraints/indexes are named {0}",
                                 key),
                           0, null);
                        errorMessage = String.Format(
                           namingConflictErrMessage, OracleUIVHelper.FormatIdentifier(key));
                        OracleUILTabDesDocDataError e = new OracleUILTabDesDocDataError(
                           this, errorId, errorMessage, dr, nameColumn);
                        if (state == DataRowState.Added)
                           e.NameOfObjectInError = key;
                        else
                           e.NameOfObjectInError = (string)
                              dr[nameColumn, DataRowVersion.Original];
                        OnSaveError(eventArgs, e);
                        return false;
                    }
                    // The value is unused. Only key presence matters.
                    origName2order.Add(key, key);
                    drsOrdered.Add(dr);

                    string origName;         // origName is key to order2pos
                    if (state == DataRowState.Added) {
                        origName = (string) dr[nameColumn];
                    } else {
                        origName =
                            (string) dr[nameColumn, DataRowVersion.Original];
                    }
                    // This is keyed by original name: the position of the row that held a name
                    // before editing. Added rows held no name before editing, so they are not
                    // keyed.
                    if (state != DataRowState.Added)
                        order2pos.Add(origName, cnt);

                    // rows that keep their name need no rename
                    //
                    isreset.Add(state == DataRowState.Added
                                || state == DataRowState.Unchanged
                                || key == origName);
                    // The counter advances only for kept rows, so it stays the index into
                    // drsOrdered and isreset.
                    ++cnt;
                }
            }

            // Total number of non-deleted rows.
            int tot = cnt;
            ArrayList rv = new ArrayList();
            cnt = 0;
            // Walks each rename chain from its first unprocessed row: follows the row's current
            // name to the row that originally held that name. The chain stops when the current
            // name was never an original name; reaching the chain's own first row means the names
            // loop, and reaching the start of an earlier chain joins that chain.
            while (cnt < tot) {
                // Only renamed rows not yet placed in a chain start a new chain.
                if (!(bool)isreset[cnt]) {
                    int pos = cnt;
                    DataRow dr;
                    string curName;
                    bool cyclic = true;
                    Stack chain = new Stack();
                    // Worked example: row 0 renames A to B and row 1 renames B to C. From row 0,
                    // the current name B is original at position 1, so row 1 is pushed next. Its
                    // name C was never an original name, so the chain ends with row 1 on top.
                    do {
                        dr = (DataRow) drsOrdered[pos];
                        chain.Push(dr);
                        isreset[pos] = true;
                        curName = (string) dr[nameColumn,
                                        DataRowVersion.Current];
                        // SortedList returns null for a missing key, which ends the chain because
                        // the name is free.
                        object obj = order2pos[curName];
                        if (obj == null) {
                            cyclic = false;
                            break;
                        }
                        pos = (int) obj;
                    } while (!(bool) isreset[pos]);

                    // The walk looped back to the row it started from, as with A to B and B to A:
                    // starting at row 0 it reaches row 1, whose name A leads back to position 0.
                    // The error reports the name that closed the loop.
                    if (cyclic && pos == cnt) {
                        OracleUILGlobal.WriteToVsActivityLog(
                           OracleVSTraceMsgType.ERROR, 
                           "OracleUILTabDesDocData.OnSave_GetRenameOrder",
                           String.Format("Error when renaming column/constraint/index {0} - Cannot cyclically rename columns/constraints/indexes", nameColumn),
                           0, null);
                        string errmsg = String.Format(
                            cyclicalRenameErrMessage,
                                                  OracleUIVHelper.FormatIdentifier(curName));
                        OracleUILTabDesDocDataError e = 
                                new OracleUILTabDesDocDataError(
                                    this, errorId, errmsg, dr, nameColumn);
                        e.NameOfObjectInError = (string)
                                dr[nameColumn, DataRowVersion.Original];
                        OnSaveError(eventArgs, e);
                        return false;
                    }
                    // Enumerating a Stack yields the last pushed row first, so B to C is added
                    // before A to B and B is freed before it is taken. A chain that stopped at a
                    // row placed earlier is added after that row.
                    rv.AddRange(chain);
                }
                ++cnt;
            }

            cnt = 0;
            drsRenamed = new DataRow[rv.Count];
            // Each chain was added from its end back to its head, and a chain that joins an
            // earlier chain follows it, so the array runs from the end of each chain back to its head.
            foreach (DataRow dr in rv)
                drsRenamed[cnt++] = dr;
            return true;
        }
        /// <summary>
        /// Collects the columns whose current and original values differ. Reading the Original
        /// version throws for a row without one, such as an added row, and reading Current throws
        /// for a deleted row.
        /// </summary>
        ICollection GetChangedColumns (DataRow dr) {
            ArrayList rv = new ArrayList();
            foreach (DataColumn dc in dr.Table.Columns) {
                object newVal = dr[dc, DataRowVersion.Current];
                object oldVal = dr[dc, DataRowVersion.Original];
                // The first test is a reference check on the boxed values. It lets identical
                // references such as DBNull.Value pass quickly, and Equals then decides for
                // separate boxes holding equal values.
                if (newVal != oldVal)
                    if (newVal == null || !newVal.Equals(oldVal))
                        rv.Add(dc);
            }
            return rv;
        }

        /// <summary>
        /// Without a general row the table counts as existing, and setting the flag does nothing.
        /// </summary>
        public override bool IsNew { 
            get {
                if (m_drGen == null) return false;
                return (bool)m_drGen["Create"];
            }
            set {
                if (m_drGen == null) return;
                m_drGen["Create"] = value;
            }
        }

        /// <summary>
        /// Replaces the foreign key's column rows for constraint conId with one new row per column
        /// of the referenced primary key or unique constraint, and returns the new rows. The old
        /// rows are deleted first, so any early exit leaves the constraint with no column rows.
        /// </summary>
        public DataRow[] ResetFkeyConstraintColumns(int conId) {

            RemoveConstraintColumns(conId);

            ArrayList rv = new ArrayList();
            DataRow dr = GetConstraint(conId);
            if (dr != null) {
                // A self-referencing key points to another constraint in the same designer data.
                // Otherwise the referenced constraint is read from the database through ConnCtx.
                bool fkSelf = (bool) dr["FkeyIsSelfRef"];
                if (fkSelf) {

                    // self-ref
                    //
                    int fkConId = (int) dr["FkeyConstraintId"];
                    DataRow drFkCon = GetConstraint(fkConId);
                    if (drFkCon != null) {
                        OracleUILConstraintType conType =
                            (OracleUILConstraintType) drFkCon["Type"];
                        if (conType == OracleUILConstraintType.PrimaryKey ||
                            conType == OracleUILConstraintType.Unique) {

                            // Each new row points at the local key's column row through
                            // FkeyConstraintColumnId and leaves FkeyColumn empty. Which local
                            // column it maps to is left to InitNewConstraintColumnsRow and later
                            // edits.
                            DataRow[] drsCon = GetConstraintColumns(fkConId);
                            foreach (DataRow drCon in drsCon) {
                                int cid = (int) drCon["Id"];
                                DataRow drw = m_dtConCols.NewRow();
                                InitNewConstraintColumnsRow(drw, conId);
                                drw["FkeyColumn"] = string.Empty;
                                drw["FkeyConstraintColumnId"] = cid;
                                m_dtConCols.Rows.Add(drw);
                                rv.Add(drw);
                            }
                        }
                    }
                } else {

                    // out of line reference
                    //
                    string tabName = (string) dr["FkeyTable"];
                    string tabOwn = (string) dr["FkeyTableOwner"];

                    // With both the table name and the owner empty there is nothing to look up,
                    // and the method returns no rows.
                    if (tabName != string.Empty || tabOwn != string.Empty) {
                        TableBase omoRefTable = null;
                        ConstraintBase omoRefCons = null;
                        // The wait cursor is shown only while an OMO object is initialized, and
                        // the finally block always restores the cursor saved here.
                        Cursor oldsurCursor = Cursor.Current;
                        try {
                            omoRefTable =
                                ConnCtx.GetTable(tabName, tabOwn);
                            if (omoRefTable != null) {
                                // OMO objects are loaded on demand. The table, the constraint and
                                // every column are initialized only if they have not been already.
                                if (!omoRefTable.IsInitialized) {
                                    Cursor.Current = Cursors.WaitCursor;
                                    omoRefTable.Initialize();
                                }
                                string conName = (string)dr["FkeyConstraintName"];
                                // The constraint collection is keyed by the quoted name, so FK1 is
                                // looked up as "FK1".
                                omoRefCons =
                                    omoRefTable.Constraints[
                                        string.Format("\"{0}\"", conName)];
                                if (omoRefCons != null) {
                                    if (!omoRefCons.IsInitialized) {
                                        Cursor.Current = Cursors.WaitCursor;
                                        omoRefCons.Initialize();
                                    }

                                    // columns the constraint references need initializing too
                                    foreach (Column col in omoRefTable.Columns) {
                                        if (!col.IsInitialized) {
                                            Cursor.Current = Cursors.WaitCursor;
                                            col.Initialize();
                                        }
                                    }
                                }
                            }
                        } catch (Exception e) {
                            // Any failure while loading is logged. The method then returns the
                            // rows built so far, which on this branch is none.
                            OracleSVCDbg.WriteLine(e);
                            OracleUILGlobal.WriteToVsActivityLog(
                                OracleVSTraceMsgType.EXCEPTION, 
                                "OracleUILTabDesDocData.ResetFKeyConstaintColumns", 
                                "Exception when resetting foreign key constraint columns", 
                                0, 
                                e);
                            return (DataRow[]) rv.ToArray(typeof(DataRow));
                        } finally {
                            Cursor.Current = oldsurCursor;
                        }

                        // add a row for each column of the referenced constraint
                        //
                        if (omoRefCons is PrimaryKeyConstraint ||
                            omoRefCons is Oracle.Management.Omo.UniqueConstraint) {

                            // Only primary key and unique constraints supply columns. A missing
                            // constraint or any other kind adds no rows.
                            foreach (string str in omoRefCons.ColumnNames.Values) {
                                DataRow drw = m_dtConCols.NewRow();
                                InitNewConstraintColumnsRow(drw, conId);

                                string strfk = str;
                                // A name stored in quotes, such as "Emp", is unquoted and then
                                // formatted for display. The length test keeps a lone quote
                                // character as it is.
                                if (str.StartsWith("\"") && str.EndsWith("\"")
                                    && str.Length >= 2) {
                                    strfk = OracleUIVHelper.FormatIdentifier(str.Substring(1, str.Length - 2));
                                }
                                drw["FkeyColumn"] = strfk;
                                // -1 marks no link: no local constraint column is referenced and
                                // no local column is matched until the type check below succeeds.
                                drw["FkeyConstraintColumnId"] = -1;
                                drw["Expression"] = string.Empty;
                                drw["ColumnId"] = -1;

                                // The referenced column is matched by its quoted name, and the
                                // local column by the same name as it appears in ColumnNames.
                                Column omoRefCol =
                                    omoRefTable.Columns[
                                        string.Format("\"{0}\"", str)];
                                if (omoRefCol != null) {
                                    DataRow drColumn = GetColumn(str);
                                    if (drColumn != null) {
                                        DataBaseType fordbt =
                                            (DataBaseType) drColumn["DataType"];
                                        DataBaseType rftdbt =
                                           omoRefCol.DataType.OracleType;
                                        string forutype =
                                            (string) drColumn["UserDefinedType"];
                                        string rftutype =
                                            ((DataTypeBase) omoRefCol.DataType)
                                           .UserDefinedType;
                                        string foruos =
                                           (string) drColumn["UserDefinedTypeOwner"];
                                        string rftuos =
                                           ((DataTypeBase) omoRefCol.DataType).
                                           TypeSchema;

                                        // link to the local column when its type matches the referenced one
                                        //
                                        if (fordbt == rftdbt &&
                                            forutype == rftutype &&
                                            foruos == rftuos)
                                            drw["ColumnId"] = drColumn["Id"];

                                    }
                                }

                                // The row is added whether or not a local column was matched.
                                m_dtConCols.Rows.Add(drw);
                                rv.Add(drw);
                            }
                        }
                    }
                }
            }

            return (DataRow[]) rv.ToArray(typeof(DataRow));
        }

        /// <summary>
        /// Delete removes an added row at once and only marks other rows as deleted, so removals of
        /// saved rows still reach the save.
        /// </summary>
        public void RemoveConstraintColumns(int conId) {
            DataRow[] rows = GetConstraintColumns(conId);
            foreach (DataRow dr in rows)
                dr.Delete();
        }

        /// <summary>
        /// The general row can be null, as IsNew allows for.
        /// </summary>
        public DataRow GetGeneralRow() {
            return m_drGen;
        }

        /// <summary>
        /// The column lookups sort by "Order", so when several rows match, the first in column
        /// order is returned. The overloads without a row state see current rows only.
        /// </summary>
        public DataRow GetColumn(int id) {
            return GetThing("Columns", id, "Order", DataViewRowState.CurrentRows);
        }

        public DataRow GetColumn(int id, DataViewRowState rowState) {
            return GetThing("Columns", id, "Order", rowState);
        }

        public DataRow GetColumn(string name) {
            return GetThing("Columns", name, "Order", DataViewRowState.CurrentRows);
        }

        public DataRow GetColumn(string name, DataViewRowState rowState) {
            return GetThing("Columns", name, "Order", rowState);
        }

        public DataRow GetConstraint(int id) {
            return GetThing("Constraints", id, "Id", DataViewRowState.CurrentRows);
        }

        public DataRow GetConstraint(int id, DataViewRowState rowState) {
            return GetThing("Constraints", id, "Id", rowState);
        }

        public DataRow GetConstraint(string name) {
            return GetThing("Constraints", name, "Id", DataViewRowState.CurrentRows);
        }

        public DataRow GetConstraint(string name, DataViewRowState rowState) {
            return GetThing("Constraints", name, "Id", rowState);
        }

        public DataRow GetIndex(int id) {
            return GetThing("Indexes", id, "Id", DataViewRowState.CurrentRows);
        }

        public DataRow GetIndex(int id, DataViewRowState rowState) {
            return GetThing("Indexes", id, "Id", rowState);
        }

        public DataRow GetIndex(string name, string owner) {
            return GetIndex(name, owner, DataViewRowState.CurrentRows);
        }

        /// <summary>
        /// Both the name and the owner must match exactly. A null for either one returns null
        /// without searching.
        /// </summary>
        public DataRow GetIndex(string name, string owner, DataViewRowState rowState) {

            if (name == null || owner == null)
                return null;

            // Selects every row in the requested state, sorted by Id, and scans it linearly.
            DataRow[] rows =
                DataSet.Tables["Indexes"].Select(null, "Id", rowState);
            foreach (DataRow row in rows) {
                string tname = (string) row[NAMECOLUMNFORALL];
                string towner = (string) row["Owner"];
                if (tname == name && towner == owner)
                    return row;
            }
            return null;
        }

        public DataRow GetIndexKey(int id) {
            return GetThing("IndexColumns", id, "Order", DataViewRowState.CurrentRows);
        }

        public DataRow GetConstraintColumn(int id, DataViewRowState rowState) {
            return GetThing("ConstraintColumns", id, "Order", rowState);
        }

        public DataRow GetConstraintColumn(int id) {
            return GetThing("ConstraintColumns", id, "Order", DataViewRowState.CurrentRows);
        }

        public DataRow GetIndexColumn(int id, DataViewRowState rowState) {
            return GetThing("IndexColumns", id, "Order", rowState);
        }

        public DataRow GetIndexColumn(int id) {
            return GetThing("IndexColumns", id, "Order", DataViewRowState.CurrentRows);
        }

        /// <summary>
        /// With a null table the lookup uses the DataSet's "ConstraintColumns" table and current
        /// rows.
        /// </summary>
        public DataRow[] GetConstraintColumns(int id) {
            return GetConstraintColumns(null, id, DataViewRowState.CurrentRows);
        }

        public DataRow[] GetConstraintColumns(
            DataTable dt, int id, DataViewRowState rowState) {
            // The filter is built from the id, so id 5 selects rows where "ConstraintId = 5", in
            // "Order" order. The dt overload runs the same filter against another table with the
            // same schema.
            if (dt == null)
                return DataSet.Tables["ConstraintColumns"].Select(
                    string.Format("ConstraintId = {0}", id), "Order", rowState);
            else
                return dt.Select(
                    string.Format("ConstraintId = {0}", id), "Order", rowState);

        }
        public DataRow[] GetIndexColumns(int id) {
            return GetIndexColumns(null, id, DataViewRowState.CurrentRows);
        }
        public DataRow[] GetIndexColumns(
            DataTable dt, int id, DataViewRowState rowState) {
            // Same pattern as the constraint columns, filtered on IndexId.
            if (dt == null)
                return DataSet.Tables["IndexColumns"].Select(
                    string.Format("IndexId = {0}", id), "Order", rowState);
            else
                return dt.Select(
                    string.Format("IndexId = {0}", id), "Order", rowState);
        }

        /// <summary>
        /// Returns the first row whose Id equals id in the given sort and row state, or null if
        /// there is none.
        /// </summary>
        public DataRow GetThing(string dataTableName,
                                int id, string sort, DataViewRowState rowState) {
            DataRow[] rows =
                DataSet.Tables[dataTableName].Select(
                    string.Format("Id = {0}", id), sort, rowState);
            if (rows.Length == 0)
                return null;
            return rows[0];
        }

        /// <summary>
        /// Name match is an exact, case-sensitive comparison on NAMECOLUMNFORALL. The first match
        /// in sort order is returned, and a null name returns null.
        /// </summary>
        public DataRow GetThing(string dataTableName,
                                string name, string sort, DataViewRowState rowState) {
            if (name == null)
                return null;
            DataRow[] rows =
                DataSet.Tables[dataTableName].Select(null, sort, rowState);
            foreach (DataRow row in rows) {
                string tname = (string) row[NAMECOLUMNFORALL];
                if (tname == name)
                    return row;
            }
            return null;
        }

        /// <summary>
        /// Reports whether colName, trimmed of surrounding spaces, names an attribute of the object
        /// type given by the general row's ObjectType and ObjectTypeOwner. If that type cannot be
        /// found, the answer is false.
        /// </summary>
        bool ResolveColumnTypeHelperForObjectType(string colName,
                                                  DataRow drGen) {

            ObjectType ot =
                ConnCtx.GetObjectType(
                    (string)drGen["ObjectType"], (string)drGen["ObjectTypeOwner"]);

            if (ot == null) return false;

            ObjectAttributeCollection ocol = ot.Attributes;
            bool found = false;
            foreach (ObjectAttribute oa in ocol) {
                // Only colName is trimmed. Attribute names are compared exactly as OMO returns
                // them.
                if (colName.Trim().Equals(oa.Name)) {
                    found = true;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Returns the text shown for a constraint column: the linked column's name, or its
        /// expression when it has no column. srcIsCol tells the caller whether that text names a
        /// real column or object-type attribute.
        /// </summary>
        public string ResolveConstraintColumn(int id, out bool srcIsCol) {
            srcIsCol = false;

            DataRow dr = GetConstraintColumn(id);
            if (dr == null)
                return null;

            // A ColumnId of -1 means the entry is only an expression. On an object table the
            // expression can still name a type attribute, so the general row (the first row of
            // DATATABLEFORTABLE) is checked.
            if ((int) dr["ColumnId"] == -1) {
                DataTable dt = DataSet.Tables[DATATABLEFORTABLE];
                DataRow drgen = dt.Rows[0];
                if ((string) drgen["ObjectType"] != string.Empty)
                    srcIsCol = ResolveColumnTypeHelperForObjectType(
                        (string) dr["Expression"],
                        drgen);
                return (string) dr["Expression"];
            }

            DataRow colrow =
                ResolveConstraintColumnToDataRow(id);
            // The linked column may no longer be among the current rows, for example after it was
            // deleted. The expression is then used, and srcIsCol stays false.
            if (colrow == null)
                return (string) dr["Expression"];
            srcIsCol = true;
            return (string) colrow[NAMECOLUMNFORALL];
        }

        /// <summary>
        /// Prefers the linked column's name, then the expression, and gives null only when the
        /// constraint column row itself is missing.
        /// </summary>
        public string ResolveConstraintColumn(int id) {
            DataRow colrow = ResolveConstraintColumnToDataRow(id);
            if (colrow != null)
                return (string) colrow[NAMECOLUMNFORALL];
            DataRow conrow = GetConstraintColumn(id);
            if (conrow == null)
                return null;
            return (string) conrow["Expression"];
        }

        public DataRow ResolveConstraintColumnToDataRow(int id) {
            return ResolveConstraintColumnToDataRow
                (id, DataViewRowState.CurrentRows);
        }

        /// <summary>
        /// Follows ColumnId from the constraint column row to the Columns table in the given row
        /// state. The result is null when either row is missing or the entry is unlinked.
        /// </summary>
        public DataRow ResolveConstraintColumnToDataRow(
            int id, DataViewRowState colRowState) {
            DataRow dr = GetConstraintColumn(id);
            if (dr == null)
                return null;
            // -1 is the unlinked marker that ResetFkeyConstraintColumns writes.
            int cid = (int) dr["ColumnId"];
            if (cid == -1)
                return null;
            DataRow col = GetColumn(cid, colRowState);
            return col;
        }
    } // end of class OracleUILTabDesDocData
}
