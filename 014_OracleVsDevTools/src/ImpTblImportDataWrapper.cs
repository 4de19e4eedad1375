/*
 * Inserts rows from a source data reader into an Oracle table in batches using ODP.NET array
 * binding, and keeps a running tally of inserted rows and error messages. Init builds one
 * parameterized INSERT with a parameter per checked column, and it must run before BatchInsert.
 * BatchInsert is then called repeatedly until it returns true, and each call refills the same
 * parameter arrays with up to maxNumRows rows. An optional transaction, opened with
 * BeginTransaction and ended with CommitTransaction or RollbackTransaction, can wrap these calls.
 * Result exposes the tally during and after the import.
 */
namespace Oracle.VsDevTools {
    using System;
    using System.Data;
    using System.Text;

    using Oracle.DataAccess.Client;
    using Oracle.Management.Omo;

    class ImpTblImportDataWrapper: IDisposable {
        /// <summary>
        /// Single command reused for every batch; Init sets its text and parameters, and
        /// ResetParameters replaces its per-row value arrays before each batch.
        /// </summary>
        private OracleCommand m_meltalinCmd;
        /// <summary>
        /// Supplied by the caller; Dispose releases the command and transaction but not this
        /// connection.
        /// </summary>
        private OracleConnection m_meltalinConn;
        private OracleTransaction m_txn;
        /// <summary>
        /// Null until Init creates it; BatchInsert adds counts and messages to it, so Init has to
        /// come first.
        /// </summary>
        private ImpTblImportedDataEventArgs m_importDataResult;
        /// <summary>
        /// Errors with this number are not subtracted from the inserted-row count in BatchInsert.
        /// </summary>
        private readonly int s_arrayBindError = 24381;

        // public methods
        public ImpTblImportDataWrapper(OracleConnection meltalinConn) {
            this.m_meltalinConn = meltalinConn;
            this.m_meltalinCmd = new OracleCommand();
            this.m_meltalinCmd.CommandType = CommandType.Text;
            this.m_meltalinCmd.Connection = meltalinConn;
            this.m_importDataResult = null;
            this.m_txn = null;
        }

        internal ImpTblImportedDataEventArgs Result {
            get { return this.m_importDataResult; }
        }

        /// <summary>
        /// Builds the statement from the checked rows of columnsView in view order, pairing each
        /// column with a bind variable of the same name; for checked columns A and B of table T the
        /// text becomes INSERT INTO T(A, B) values (:A, :B). Parameters are added in the same
        /// order, and BatchInsert relies on that when it binds reader column i to parameter i.
        /// </summary>
        internal void Init(string destTableName, DataView columnsView, bool bImportDataIgnoreErrors) {
            this.m_importDataResult = new ImpTblImportedDataEventArgs(destTableName, bImportDataIgnoreErrors);

            // Reset the Command Parameters collection
            this.ResetCmd();

            StringBuilder stmtColBuilder = new StringBuilder(256);
            StringBuilder stmtParamBuilder = new StringBuilder(256);
            stmtColBuilder.Append("INSERT INTO " + destTableName + "(");
            stmtParamBuilder.Append(" values (");

            OracleUILImpTblDataRow tableColumn;
            bool bFirstParameter = true;
            string columnName;
            foreach (DataRowView row in columnsView) {
                tableColumn = (row.Row as OracleUILImpTblDataRow);
                if (tableColumn.IsChecked) {
                    columnName = tableColumn.DestColumnName;
                    if (bFirstParameter) {
                        stmtColBuilder.Append(columnName);
                        stmtParamBuilder.Append(":" + columnName);
                        bFirstParameter = false;
                    } else {
                        stmtColBuilder.Append(", " + columnName);
                        stmtParamBuilder.Append(", :" + columnName);
                    }
                    // The Oracle parameter type is derived from the column's declared database
                    // type.
                    this.AddParameter(columnName, OracleUILTypeMappings.GetDorneNorTypeFromOmoDbType(tableColumn.ColumnDbType));
                }
            }

            stmtColBuilder.Append(")");
            stmtParamBuilder.Append(")");
            this.m_meltalinCmd.CommandText = stmtColBuilder.ToString() + stmtParamBuilder.ToString();
        }

        public void Dispose() {
            if (this.m_txn != null) {
                this.m_txn.Dispose();
            }

            if (this.m_meltalinCmd != null) {
                this.m_meltalinCmd.Dispose();
            }
        }

        /// <summary>
        /// Starts at most one transaction per wrapper; commit and rollback do not clear m_txn, so
        /// later calls keep the first one.
        /// </summary>
        internal void BeginTransaction() {
            if (this.m_txn == null) {
                this.m_txn = this.m_meltalinConn.BeginTransaction();
            }
        }

        /// <summary>
        /// Commit and rollback do nothing when BeginTransaction was never called.
        /// </summary>
        internal void CommitTransaction() {
            if (this.m_txn != null) {
                this.m_txn.Commit();
            }
        }

        internal void RollbackTransaction() {
            if (this.m_txn != null) {
                this.m_txn.Rollback();
            }
        }

        /// <summary>
        /// Reads up to maxNumRows rows and inserts them with one array-bound execution, returning
        /// true once the reader is exhausted. maxNumRows must not exceed
        /// OracleUILImpTblWizard.s_numBatchInsertRows, which is the length of every parameter
        /// array. With maxNumRows 100 and 250 source rows the calls return false, false, and then
        /// true after inserting the last 50; with exactly 200 rows the third call reads none, skips
        /// execution and returns true.
        /// </summary>
        internal bool BatchInsert(string tableName, IDataReader srcReader, int maxNumRows) {
            int columnCount = this.m_meltalinCmd.Parameters.Count;
            int rowIndex = 0;
            int columnIndex = 0;
            bool bIsDbNull;
            bool bEndOfBatch = false;

            // Fresh status and value arrays for each batch, so no slot keeps a value from the
            // previous batch.
            this.ResetParameters();
            while (rowIndex < maxNumRows) {
                if (srcReader.Read()) {
                    for (columnIndex = 0; columnIndex < columnCount; columnIndex++) {
                        // Source column indexes are taken to line up with the parameter order that
                        // Init set.
                        bIsDbNull = srcReader.IsDBNull(columnIndex);
                        if (bIsDbNull) {
                            this.SetParameterValue(columnIndex, rowIndex, bIsDbNull, null);
                        } else {
                            // LOB columns are always OracleDataReaders, so override GetValue to not retrieve locator
                            if (srcReader is OracleDataReader) {
                                this.SetParameterValue(columnIndex, rowIndex, bIsDbNull, ((OracleDataReader)srcReader).GetOracleValue(columnIndex));
                            } else {
                                this.SetParameterValue(columnIndex, rowIndex, bIsDbNull, srcReader.GetValue(columnIndex));
                            }
                        }
                    }
                    rowIndex++;
                } else {
                    bEndOfBatch = true;
                    break;
                }
            }

            if (rowIndex > 0) {
                // Only the first rowIndex slots of each array are sent, so a final short batch can
                // reuse the full-size arrays.
                this.m_meltalinCmd.ArrayBindCount = rowIndex;
                int numRowsInserted = 0;
                try {
                    numRowsInserted = OracleUILHelper.ExecuteNonQuery(this.m_meltalinCmd);
                } catch (OracleException meltalinEx) {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                        "ImpTblImportDataWrapper.BatchInsert",
                        "Exception when doing batch insert of table data in target database", 0, meltalinEx);
                    // The inserted count starts at the batch size and loses one for each reported
                    // error other than s_arrayBindError; a 50-row batch with that error plus three
                    // others records 47.
                    numRowsInserted = this.m_meltalinCmd.ArrayBindCount;
                    this.m_importDataResult.HasError = true;
                    OracleErrorCollection errors = meltalinEx.Errors;
                    foreach (OracleError er in errors) {
                        if (er.Number != this.s_arrayBindError) {
                            numRowsInserted--;
                            this.m_importDataResult.AddImportDataErrorMessage(er.Message);
                        }
                    }
                    // The caller gets an OracleIntEx of type ImpTblBatchInsert, and the finally
                    // block still adds the adjusted count to the result before the exception
                    // propagates.
                    throw new OracleIntEx(OracleIntExType.ImpTblBatchInsert);
                } finally {
                    this.m_importDataResult.AddRowInserted(numRowsInserted);
                }
            } else {
                bEndOfBatch = true;
            }

            return bEndOfBatch;
        }

        // private methods
        private void ResetCmd() {
            this.m_meltalinCmd.CommandText = null;
            this.m_meltalinCmd.Parameters.Clear();
            this.m_meltalinCmd.ArrayBindCount = 0;
        }

        private void ResetParameters() {
            foreach (OracleParameter param in this.m_meltalinCmd.Parameters) {
                param.ArrayBindStatus = new OracleParameterStatus[OracleUILImpTblWizard.s_numBatchInsertRows];
                param.Value = new object[OracleUILImpTblWizard.s_numBatchInsertRows];
            }
        }

        private void AddParameter(string columnName, OracleDbType dorneNorType) {
            OracleParameter meltalinParam = new OracleParameter(columnName, dorneNorType);
            meltalinParam.Direction = ParameterDirection.Input;
            meltalinParam.ArrayBindStatus = new OracleParameterStatus[OracleUILImpTblWizard.s_numBatchInsertRows];
            meltalinParam.Value = new object[OracleUILImpTblWizard.s_numBatchInsertRows];
            this.m_meltalinCmd.Parameters.Add(meltalinParam);
        }

        /// <summary>
        /// A null source value only marks its row NullInsert and leaves the value slot as
        /// ResetParameters allocated it; any other value marks the row Success and is stored at
        /// rowIndex.
        /// </summary>
        private void SetParameterValue(int parameterIndex, int rowIndex, bool bIsDbNull, object parameterValue) {
            OracleParameter meltalinParam = this.m_meltalinCmd.Parameters[parameterIndex];
            if (bIsDbNull) {
                meltalinParam.ArrayBindStatus.SetValue(OracleParameterStatus.NullInsert, rowIndex);
            } else {
                meltalinParam.ArrayBindStatus.SetValue(OracleParameterStatus.Success, rowIndex);
                object[] paramValues = (object[])meltalinParam.Value;
                paramValues.SetValue(parameterValue, rowIndex);
            }
        }
    }
}
