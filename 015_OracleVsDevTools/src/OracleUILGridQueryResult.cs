/*
 * Turns query results into DataSets for a grid, one batch at a time. For a select, the
 * reader-based ProcessResult builds a table from the reader's schema and copies rows in as
 * strings. After every m_FetchSize rows it hands the current DataSet out through
 * FireQueryResultEvent and blocks on an AutoResetEvent. The parameterless ProcessResult,
 * CancelResult and ResetDataReader all release that wait, and after each release the query state
 * decides whether reading continues. For other command types it only reports a completion or
 * rows-affected message. When a select ends for any reason, the reader and the event are closed.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    internal class OracleUILGridQueryResult : OracleUILQueryResult
    {
        /// <summary>
        /// Created at the start of each select and closed in its finally block; while it is null,
        /// the release methods do nothing.
        /// </summary>
        private AutoResetEvent m_autoResetEvent = null;

        public OracleUILGridQueryResult(DbProvider dbprovider)
        {
            // m_dbProvider takes the constructor argument, but the reader-based ProcessResult
            // picks its own provider from the reader's type.
            m_dbProvider = dbprovider;
        }

        public override void ProcessResult(OracleUILQueryCommandType commandType, DataSet ds)
        {
            // Both public overloads forward the batch DataSet or the text to listeners through the
            // matching event helper.
            FireQueryResultEvent(ds);
        }

        public override void ProcessResult(string s)
        {
            FireQueryResultEvent(s);
        }

        internal override void ProcessResult(OracleUILQueryCommand queryCommand, OracleUILQueryData queryData)
        {
            using (new MethodTracer("ProcessResult"))
            {
                DbDataReader dataReader = queryData.QueryDataReader;

                if (dataReader == null)
                    return;

                DbProvider dbProvider = null;
                // Readers from the Oracle.DataAccess.Client namespace use the unmanaged provider;
                // readers from any other namespace use the managed one.
                if (dataReader.GetType().Namespace.Equals("Oracle.DataAccess.Client"))
                    dbProvider = DbProvider.OracleDataAccessDbProvider;
                else
                    dbProvider = DbProvider.OracleManagedDataAccessDbProvider;

                if (queryData.QueryCommandType == OracleUILQueryCommandType.Select)
                {
                    // get the IncludeROWNUnumber setting
                    byte includeROWNUMnumber = 0;
                    try
                    {
                        // If the options cannot be read, the failure is logged and the flag stays
                        // 0, so no row number column is added. The flag counts as on only when it
                        // equals 1, and it is also subtracted from column indexes further down.
                        OracleSVCCfg.ReadQueryWindowToolsOptionsValues(out includeROWNUMnumber);
                    }
                    catch (Exception ex)
                    {
                        OracleSVCDbg.WriteLine(ex);

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleUILQueryCommand.ExecuteQueryUsingDataSet",
                            "Exception when executing command(s). ", 0, ex);
                    }

                    // The wait is to allow the getting of the next 
                    // portion of batch.
                    m_autoResetEvent = new AutoResetEvent(false);

                    try
                    {
                        if (dataReader != null)
                        {
                            UInt32 count = 0;    // number of rows fetched into one DataSet
                            UInt32 rowOrder = 0;   // the number for each row, used in "ROW NO. " column

                            DataSet ds = new DataSet();
                            DataTable dt = null;
                            ds.CaseSensitive = true;
                            ds.Tables.Add(new DataTable("TableData"));


                            // The schema table has one row per result column, in order, so table
                            // column i maps to reader column i, shifted by one when the row number
                            // column comes first.
                            DataTable schema = dbProvider.GetSchemaTable(dataReader);
                            dt = ds.Tables["TableData"];

                            //Add ROW NO. column
                            if (includeROWNUMnumber == 1)
                            {
                                DataColumn noDataColumn = new DataColumn("ROW NO.");
                                noDataColumn.Caption = "ROW NO.";
                                noDataColumn.DataType = typeof(int);
                                dt.Columns.Add(noDataColumn);
                            }

                            for (int i = 0; i < schema.Rows.Count; i++)
                            {
                                string strColumnName = schema.Rows[i]["ColumnName"] as string;
                                DataColumn dcNew = null;
                                // A name already in the table, such as a repeated column name or
                                // one equal to "ROW NO.", gets a GUID as its column name. The
                                // caption keeps the original text, so the grid still shows the
                                // query's name.
                                if (dt.Columns.Contains(strColumnName))
                                {
                                    Guid uniqueKey = Guid.NewGuid();
                                    dcNew = new DataColumn(uniqueKey.ToString());
                                }
                                else
                                {
                                    dcNew = new DataColumn(strColumnName);
                                }
                                dcNew.Caption = strColumnName;
                                dt.Columns.Add(dcNew);
                            }

                            // Each pass reads one row, and the loop also stops if the reader is
                            // closed.
                            do
                            {
                                // When there are no more rows, hand over the last batch.
                                if (!dataReader.Read())
                                {
                                    ProcessResult(queryData.QueryCommandType, ds);
                                    break;
                                }

                                // Since the batch is over, re-initialize the value the batch counter, and wait for the user to
                                // retrieve more data. If the value of m_FetchSize is 20 then this means that
                                // only 20 rows are fetched at a time.
                                if (count == OracleUILQueryResult.m_FetchSize)
                                {
                                    count = 0;
                                    ProcessResult(queryData.QueryCommandType, ds);
                                    // After the full batch is handed out, this thread blocks until
                                    // ProcessResult(), CancelResult or ResetDataReader sets the
                                    // event, and then the DataSet is rebuilt with the same
                                    // columns. The row just read goes into the new DataSet, so
                                    // with m_FetchSize 20 the first batch holds rows 1 to 20 and
                                    // row 21 starts the second batch.
                                    m_autoResetEvent.WaitOne();
                                    ds.Dispose();
                                    ds = null;

                                    ds = new DataSet();
                                    ds.CaseSensitive = true;
                                    ds.Tables.Add(new DataTable("TableData"));
                                    dt = ds.Tables["TableData"];

                                    //Add ROW NO. column
                                    if (includeROWNUMnumber == 1)
                                    {
                                        DataColumn noDataColumn = new DataColumn("ROW NO.");
                                        noDataColumn.Caption = "ROW NO.";
                                        noDataColumn.DataType = typeof(int);
                                        dt.Columns.Add(noDataColumn);
                                    }

                                    for (int i = 0; i < schema.Rows.Count; i++)
                                    {
                                        string strColumnName = schema.Rows[i]["ColumnName"] as string;
                                        DataColumn dcNew = null;
                                        if (dt.Columns.Contains(strColumnName))
                                        {
                                            dcNew = new DataColumn(System.Guid.NewGuid().ToString());
                                        }
                                        else
                                        {
                                            dcNew = new DataColumn(strColumnName);
                                        }
                                        dcNew.Caption = strColumnName;
                                        dt.Columns.Add(dcNew);
                                    }
                                }

                                // Checked for every row, including right after a wait. Cancelling
                                // ends the loop with UserCancel, and any other state except
                                // Retrieving ends it with ImplicitCancel; the finally block then
                                // closes the reader.
                                if (queryCommand.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                                    throw new OracleIntEx(OracleIntExType.UserCancel);
                                else if (queryCommand.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                                    throw new OracleIntEx(OracleIntExType.ImplicitCancel);

                                DataRow dr = dt.NewRow();

                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    string strColumnName = dt.Columns[i].ColumnName;

                                    // With row numbers on, column 0 gets a running count that
                                    // continues across batches, so with a batch size of 20 the
                                    // second batch starts at 21.
                                    if (includeROWNUMnumber == 1)
                                    {
                                        if (i == 0)
                                        {
                                            rowOrder++;
                                            dr[strColumnName] = rowOrder;
                                            continue;
                                        }
                                    }

                                    // Subtracting the flag maps table column i to reader column i,
                                    // or to i - 1 when column 0 holds the row number.
                                    object objDbColumn = dbProvider.GetDbProviderValue(dataReader, i - includeROWNUMnumber);
                                    object objValue = dbProvider.ConvertToValueFromOracleType(objDbColumn);

                                    // DBNull and null both become OracleUILParameter.NullStr, and
                                    // every value is stored as its ToString text, so each cell
                                    // ends up a string.
                                    if ((objValue is DBNull) || objValue == null)
                                        objValue = OracleUILParameter.NullStr;

                                    dr[strColumnName] = objValue.ToString();
                                }

                                dt.Rows.Add(dr);
                                count++;
                            } while (dataReader != null && !dataReader.IsClosed);
                        }
                    }
                    finally
                    {
                        // Runs whether the loop ended normally or by an exception. The reader is
                        // closed only if it is still open, and the event is closed and cleared so
                        // later release calls do nothing.
                        if (dataReader != null && !dataReader.IsClosed)
                        {
                            dataReader.Close();
                            dataReader.Dispose();
                            dataReader = null;
                        }

                        m_autoResetEvent.Close();
                        m_autoResetEvent = null;
                    }
                }
                else
                {
                    if (dataReader == null)
                    {
                        string queryResultStr = "\n" + OracleSVCRes.GetString(OracleRESStr.MsgCommandCompleted) + "\n";
                        FireQueryStatusEvent(queryResultStr);
                        return;
                    }

                    // Only Insert, Update, Delete and Other produce a message; other non-select
                    // command types report nothing.
                    int rowsAffected = dataReader.RecordsAffected;

                    switch (queryData.QueryCommandType)
                    {
                        case OracleUILQueryCommandType.Insert:
                        case OracleUILQueryCommandType.Update:
                        case OracleUILQueryCommandType.Delete:
                        case OracleUILQueryCommandType.Other:
                            {
                                string queryResultStr;

                                // A RecordsAffected of -1 gives the generic completion text; any
                                // other value is shown as a count, so 3 gives "\n3" followed by
                                // the rows-affected text.
                                if (rowsAffected == -1)
                                {
                                    queryResultStr = "\n" + OracleSVCRes.GetString(OracleRESStr.MsgCommandCompleted) + "\n";
                                }
                                else
                                {
                                    queryResultStr = "\n" + rowsAffected + OracleSVCRes.GetString(OracleRESStr.MsgRowsAffected) + "\n";
                                }
                                FireQueryStatusEvent(queryResultStr);
                            }
                            break;
                    }
                }
            }
        }

        internal override void ProcessResult()
        {
            // Releases a select that is waiting after a full batch so it fetches the next one;
            // does nothing when no select is in progress.
            if (m_autoResetEvent != null)
                m_autoResetEvent.Set();
        }

        public override void CancelResult()
        {
            using (new MethodTracer("OracleUILGridQueryResult.CancelResult"))
            {
                // Releases the same wait as ProcessResult(); the select loop stops only if the
                // query state is no longer Retrieving when it resumes.
                if (m_autoResetEvent != null)
                    m_autoResetEvent.Set();
            }
        }

        internal override void ResetDataReader()
        {
            // Releases the same batch wait as ProcessResult() and CancelResult.
            if (m_autoResetEvent != null)
                m_autoResetEvent.Set();
        }

        protected override void Dispose( bool disposing )
        {
            using( new MethodTracer("OracleUILGridQueryResult.Dispose") )
            {
                // Only adds tracing around the base disposal.
                base.Dispose( disposing );
            }
        }
    }
}
