/*
 * Defines and creates a destination Oracle table through the Oracle.Management.Omo object model,
 * based on the checked column rows of a wizard grid. Init resets the reusable RelationalTable and
 * adds a Column for each checked row, with type-specific size, precision, scale or XML settings
 * from PopulateColumnParameters. It also gathers any primary key columns into one constraint.
 * CreateTable then issues the create and records success or failure in the
 * ImpTblCreatedTableEventArgs that Result returns, so Init must run first. When the create fails
 * and the table object reports itself as existing, the table is force-dropped.
 */
namespace Oracle.VsDevTools {
    using System;
    using System.Data;

    using Oracle.Management.Omo;

    internal class ImpTblTableWrapper {
        Connection m_omoConnection;
        RelationalTable m_omoTable;
        ImpTblCreatedTableEventArgs m_createdTableResult;
        /// <summary>
        /// Forwarded unchanged to Create and DropForce.
        /// </summary>
        bool m_bAppendSchemaName;

        // public methods
        internal ImpTblTableWrapper(Connection omoConnection, Schema omoSchema, bool bAppendSchemaName) {
            this.m_omoConnection = omoConnection;
            this.m_bAppendSchemaName = bAppendSchemaName;
            // One RelationalTable per wrapper, reused across Init calls.
            this.m_omoTable = new RelationalTable(omoSchema);
        }

        internal ImpTblCreatedTableEventArgs Result {
            get { return this.m_createdTableResult; }
        }

        internal void Init(string destTableName, DataView columnsView) {
            this.m_createdTableResult = new ImpTblCreatedTableEventArgs(destTableName);
            // Clearing both collections lets a second Init on the same wrapper start from an empty
            // definition instead of adding to the previous columns.
            this.m_omoTable.Columns.Clear();
            this.m_omoTable.Constraints.Clear();
            this.m_omoTable.Name = destTableName;

            Column omoColumn;
            OracleUILImpTblDataRow tableColumn;
            bool bPKColumnsExist = false;
            // Built on every call but added to the table only when at least one checked row is a
            // key column.
            PrimaryKeyConstraint omoPKConstraint = new PrimaryKeyConstraint(this.m_omoTable);

            // Create the Columns
            foreach (DataRowView row in columnsView) {
                tableColumn = (row.Row as OracleUILImpTblDataRow);
                if (tableColumn.IsChecked) {
                    omoColumn = new Column(this.m_omoTable);
                    omoColumn.Name = tableColumn.DestColumnName;
                    // The Omo type must be set before PopulateColumnParameters, which switches on
                    // it.
                    omoColumn.DataType.OracleType = tableColumn.ColumnDbType;
                    this.PopulateColumnParameters(omoColumn, tableColumn, omoColumn.DataType.OracleType);
                    omoColumn.IsNullable = tableColumn.IsNullable;
                    // Key column names are added in view order, so a composite key follows the
                    // grid's row order.
                    if (tableColumn.IsPK) {
                        ((ConstraintBase)omoPKConstraint).ColumnNames.Add(tableColumn.DestColumnName, tableColumn.DestColumnName);
                        bPKColumnsExist = true;
                    }
                    this.m_omoTable.Columns.Add(omoColumn);
                }
            }

            // Create the Prim Key constraint
            if (bPKColumnsExist) {
                this.m_omoTable.Constraints.Add(omoPKConstraint);
            }
        }

        /// <summary>
        /// Catches any exception instead of letting it propagate: the error is logged and stored on
        /// the result with HasError set, so the caller learns of it only through Result.
        /// </summary>
        internal void CreateTable() {
            try {
                this.m_omoTable.Create(this.m_bAppendSchemaName);
            } catch (Exception oraEx) {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                    "ImpTblTableWrapper.CreateTable", 
                    "Exception when creating table in the target database", 0, oraEx);
                this.m_createdTableResult.HasError = true;
                this.m_createdTableResult.ErrorMessage = oraEx.Message;
                // A table object left in the Existing state after the failure is force-dropped
                // from the database.
                if (this.m_omoTable.State == ObjectState.Existing) {
                    this.m_omoTable.DropForce(this.m_bAppendSchemaName);
                }
            }
        }

        // private methods
        private void PopulateColumnParameters(Column omoColumn, OracleUILImpTblDataRow tableColumn, DataBaseType omoDbType) {
            int precision;
            int scale;

            switch (omoDbType) {
                // Char, NChar and VarChar also take length semantics from the row. The other sized
                // types take only a size.
                case DataBaseType.Char:
                case DataBaseType.NChar:
                case DataBaseType.VarChar:
                    omoColumn.DataType.Size = (decimal)tableColumn.Length;
                    omoColumn.DataType.LengthSemantics = (LengthSemantics)tableColumn.LengthSemantics;
                    break;
                case DataBaseType.NVarChar:
                case DataBaseType.Raw:
                    omoColumn.DataType.Size = (decimal)tableColumn.Length;
                    break;
                case DataBaseType.Float:
                    precision = tableColumn.Precision;
                    if (precision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision) {
                        omoColumn.DataType.IsDefaultPrecision = false;
                        omoColumn.DataType.Precision = precision;
                    }
                    break;
                case DataBaseType.Number:
                    precision = tableColumn.Precision;
                    scale = tableColumn.Scale;
                    if (precision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision) {
                        omoColumn.DataType.IsDefaultPrecision = false;
                        omoColumn.DataType.Precision = precision;
                    }
                    if (scale != OracleUILOracleDataTypeInfo.InvalidNumericScale) {
                        omoColumn.DataType.IsDefaultScale = false;
                        omoColumn.DataType.Scale = scale;
                    }
                    break;
                case DataBaseType.IntervalDS:
                    precision = tableColumn.Precision;
                    scale = tableColumn.Scale;
                    if (precision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision) {
                        omoColumn.DataType.IsDefaultPrecision = false;
                        omoColumn.DataType.Precision = precision;
                    }
                    if (scale != OracleUILOracleDataTypeInfo.InvalidNumericScale) {
                        omoColumn.DataType.IsDefaultScale = false;
                        omoColumn.DataType.Scale = scale;
                    }
                    break;
                case DataBaseType.IntervalYM:
                    precision = tableColumn.Precision;
                    if (precision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision) {
                        omoColumn.DataType.IsDefaultPrecision = false;
                        omoColumn.DataType.Precision = precision;
                    }
                    break;
                case DataBaseType.Timestamp:
                case DataBaseType.TimestampWithTZ:
                case DataBaseType.TimestampWithLTZ:
                    // For timestamp types the row's Precision value goes into the column's Scale,
                    // and it is checked against the precision sentinel rather than the scale one.
                    scale = tableColumn.Precision;
                    if (scale != OracleUILOracleDataTypeInfo.InvalidNumericPrecision) {
                        omoColumn.DataType.IsDefaultScale = false;
                        omoColumn.DataType.Scale = scale;
                    }
                    break;
                case DataBaseType.Long:
                case DataBaseType.Clob:
                case DataBaseType.NClob:
                case DataBaseType.Blob:
                case DataBaseType.LongRaw:
                case DataBaseType.BFile:
                case DataBaseType.BinaryFloat:
                case DataBaseType.BinaryDouble:
                    break;
                case DataBaseType.NonPrecisionTimestamp:
                    // This type takes its setting from the row's Length as a size, not from
                    // Precision.
                    omoColumn.DataType.Size = (decimal)tableColumn.Length;
                    break;
                case DataBaseType.XMLType:
                    // XMLType columns carry the row's schema name and root element instead of a
                    // size.
                    omoColumn.XMLSchema = tableColumn.XMLSchemaName;
                    omoColumn.XMLRootElement = tableColumn.XMLRootElement;
                    break;
                case DataBaseType.UserDefined:
                    // User-defined columns are typed by the row's type name string.
                    omoColumn.DataType.UserDefinedType = tableColumn.ColumnTypeName;
                    break;
            }
        }
    }
}
