/*
 * Turns an Oracle data reader's output into results for a query window. For a select, rows are
 * copied into DataSets in batches, and each batch is raised as a result event; for other
 * statements a status string is raised instead. The worker running ProcessResult(queryCommand,
 * queryData) hands over each batch through FireQueryResultEvent and then blocks on an
 * AutoResetEvent. It stays blocked until the parameterless ProcessResult, CancelResult or
 * ResetDataReader signals it. The event exists only while a select is being read: it is created
 * before the read loop and closed in that loop's finally block.
 */
using System;
using System.Data;
using System.Security;
using System.Data.SqlTypes;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;
using Oracle.Management.Omo;
#region OracleUILQueryResult
namespace Oracle.VsDevTools
{
    internal class OracleUILGridQueryResult : OracleUILQueryResult
    {
 
		#region AutoResetEvent
		/// <summary>
		/// The UI side sets this to release the reader thread after taking a batch; it is null when
		/// no select is in progress, which is why every signalling method checks for null first.
		/// </summary>
		private System.Threading.AutoResetEvent m_autoResetEvent = null;
		#endregion

        #region Constructor

        #endregion
        #region public method
        /// <summary>
        /// The command type is ignored here; every DataSet goes straight to FireQueryResultEvent.
        /// </summary>
        public override void ProcessResult(OracleUILQueryCommandType commandType, DataSet ds)
        {
            FireQueryResultEvent(ds);
        }

        /// <summary>
        /// Windows Thread
        /// </summary>
        /// <param name="s"></param>
        public override void ProcessResult(string s)
        {
            FireQueryResultEvent(s);
        }

        /// <summary>
        /// 线程procedure
        /// </summary>
        /// <param name="queryCommand"></param>
        /// <param name="queryData"></param>
        internal override void ProcessResult(OracleUILQueryCommand queryCommand, OracleUILQueryData queryData)
        {
            using (new MethodTracer("ProcessResult"))
            {
			// Only an OracleDataReader is handled; any other reader, or none, ends the call
			// without raising any event.
			OracleDataReader dr = queryData.QueryDataReader as OracleDataReader;
            if ( dr == null )
                return;

            // Only Select goes through the batching path; every other command type reports at most
            // a status line.
            if (queryData.QueryCommandType == OracleUILQueryCommandType.Select)//Select
            {
                byte bRowNumberOption = 0;

                try
                {
                    // If the options cannot be read, the failure is logged and the option stays 0,
                    // so no row-number column is added.
                    OracleSVCCfg.ReadQueryWindowToolsOptionsValues(out bRowNumberOption);
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.ExecuteQueryUsingDataSet"
                                        , "Exception when executing command(s). ", 0, ex);
                }

                // The event is created before the first batch is sent, so the UI can signal it
                // from the first handover on.
                m_autoResetEvent = new System.Threading.AutoResetEvent(false);

                try
                {
                    if ( dr != null )
                    {
                        uint uiCurrentFetch = 0;
                        uint uiRowCount = 0;   //UI row count start from 1
                        DataSet ds = new DataSet();
                        DataTable dt = null;
                        ds.CaseSensitive = true;
                        ds.Tables.Add(new DataTable("TableData"));


                        DataTable schemaTable = dr.GetSchemaTable();

                        //Populate data to the Table one row at a time
                        dt = ds.Tables["TableData"];

                        // Add A ROW NUMBER Column.
                        if (bRowNumberOption == 1)
                        {
                            // With the option set, the row-number column takes index 0, and every
                            // reader column sits one place to the right.
                            DataColumn n = new DataColumn("ROW NO."); // 3909006
                            n.Caption = "ROW NO.";
                            n.DataType = typeof(int);
                            dt.Columns.Add(n);
                                   
                        }

                        //Add columns using information from the schema table
                        for (int i = 0; i < schemaTable.Rows.Count; i++)
                        {
                            string strColName = schemaTable.Rows[i]["ColumnName"] as string;
                            DataColumn colData;
                            // A repeated column name gets a fresh GUID as its internal name while
                            // Caption keeps the query's name: two columns named ID become ID and a
                            // GUID-named column, both shown as ID.
                            if (dt.Columns.Contains(strColName))
                            {
                                //USE GUID TO BE THE POSTFIX
                                Guid gd = new Guid();
                                gd = Guid.NewGuid();
                                colData = new DataColumn(gd.ToString());
                            }
                            else
                                colData = new DataColumn(strColName);

                            colData.Caption = strColName;
                            dt.Columns.Add(colData);
                        }

                        do
                        {

                            // Read comes before the batch-size check, so at end of data the
                            // current DataSet, possibly holding no rows, is sent and the method
                            // returns; the finally block still closes the reader and the event.
                            if (!dr.Read())
                            {
                                ProcessResult(queryData.QueryCommandType, ds);

                                return;
                            }

                            // A full batch is sent only once one more row has been read. With a
                            // fetch size of 100, rows 1 to 100 fill the first DataSet; reading row
                            // 101 sends it, and row 101 becomes the first row of the next DataSet.
                            if (uiCurrentFetch == OracleUILQueryResult.m_FetchSize)
                            {
                                uiCurrentFetch = 0;

                                //通知UI线程
                                ProcessResult(queryData.QueryCommandType, ds);

                                //wait UI线程ReadyProcessResultEvent.Set();
                                m_autoResetEvent.WaitOne();
                                // The old DataSet is disposed only after WaitOne returns, that is,
                                // after the UI side has signalled through ProcessResult(),
                                // CancelResult or ResetDataReader.
                                ds.Dispose();
                                ds = null;
                                ds = new DataSet();
                                ds.CaseSensitive = true;
                                ds.Tables.Add(new DataTable("TableData"));

                                dt = ds.Tables["TableData"];
                                // Add A ROW NUMBER Column.
                                if (bRowNumberOption == 1)
                                {
                                    // The new table repeats the first table's layout and captions,
                                    // but duplicate names get new GUIDs in every batch, so their
                                    // internal names differ between batches.
                                    DataColumn n = new DataColumn("ROW NO."); // 3909006
                                    n.Caption = "ROW NO.";
                                    n.DataType = typeof(int);
                                    dt.Columns.Add(n);

                                }

                                //Add columns using information from the schema table
                                for (int i = 0; i < schemaTable.Rows.Count; i++)
                                {
                                    string strColName = schemaTable.Rows[i]["ColumnName"] as string;
                                    DataColumn colData;
                                    if (dt.Columns.Contains(strColName))
                                    {
                                        Guid gd = new Guid();
                                        gd = Guid.NewGuid();
                                        colData = new DataColumn(gd.ToString());
                                    }
                                    else
                                        colData = new DataColumn(strColName);
                                    colData.Caption = strColName;
                                    dt.Columns.Add(colData);
                                }
                            }
                            // The state is checked after each successful read: Cancelling raises a
                            // user cancel, and any state other than Retrieving raises an implicit
                            // cancel; both leave through the finally block.
                            if (queryCommand.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                            {
                                throw new OracleIntEx(OracleIntExType.UserCancel);
                            }
                            if (queryCommand.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                            {
                                throw new OracleIntEx(OracleIntExType.ImplicitCancel);
                            }
                            DataRow dr_r = dt.NewRow();

                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                string strColName = dt.Columns[i].ColumnName;

                                //The row_number is calculated from 1..
                                if ((bRowNumberOption == 1) && (i == 0))
                                {
                                    // uiRowCount is not reset between batches, so numbering
                                    // continues: with 100-row batches, the first row of the second
                                    // batch is numbered 101.
                                    uiRowCount = uiRowCount + 1; //uiRowCount starts from 1
                                    dr_r[strColName] = uiRowCount;
                                }
                                else
                                {
                                    // Subtracting the option (0 or 1) maps the table column index
                                    // to the reader ordinal; with row numbers on, table column 3
                                    // reads reader column 2.
                                    object oData = dr.GetOracleValue(i - bRowNumberOption);

                                    // The data columns were created without a DataType, which
                                    // makes them string columns, so each value is stored as the
                                    // text of its converted form.
                                    dr_r[strColName] = OracleUILQueryCommand.ConvertToValueFromOracleType(oData).ToString();
                                }

                            }

                        
                            dt.Rows.Add(dr_r);
                            // This counts the rows in the current batch only and is compared
                            // against the fetch size on the next pass.
                            uiCurrentFetch++;
                    
                    //The condition checking corresponds to bug Bug# 4274280
                    } while (dr != null && !dr.IsClosed);

                    }// if rs != NULL
                }

                finally
                {
                    //Close and dispose the data reader object.
                    //here we don't want to cancel the command since we want the other statements to proceed. Bug 4163294
                    if (dr != null && !dr.IsClosed)
                    {
                        dr.Close();
                        dr.Dispose();
                        dr = null;
                    }

                    // The event is closed and cleared on every exit path, so later signals from
                    // the UI side find null and do nothing.
                    m_autoResetEvent.Close();
                    m_autoResetEvent = null;

                }
            }
            else
            {
                if (dr == null)
                {
                    string strData = "\n" + OracleSVCRes.GetString(OracleRESStr.MsgCommandCompleted) + "\n";
                    FireQueryStatusEvent(strData);
                }
                else
                {
                    // RecordsAffected is read once, before branching on the command type.
                    int recordsAffected = dr.RecordsAffected;
                    // Command types other than PlsqlBlock and Other produce no status message.
                    switch (queryData.QueryCommandType)
                    {
                        // PL/SQL blocks raise no status message here.
                        case OracleUILQueryCommandType.PlsqlBlock:
                            break;
                        case OracleUILQueryCommandType.Other:
                            string strData;
                            if (recordsAffected == -1)//create/alter/drop
                            {
                                strData = "\n" + OracleSVCRes.GetString(OracleRESStr.MsgCommandCompleted) + "\n";

                            }
                            else
                            {

                                // For example, 5 affected rows give a newline, then 5 followed by
                                // the rows-affected text, then a newline.
                                strData = "\n" + recordsAffected + OracleSVCRes.GetString(OracleRESStr.MsgRowsAffected) + "\n";


                            }
                            FireQueryStatusEvent(strData);
                            break;
                    }
                }
            }
            }
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        internal override void ProcessResult()
        {
            //通知worker thread UI线程准备好
            if (m_autoResetEvent != null)
                m_autoResetEvent.Set();
        }

        /// <summary>
        /// Cancel
        /// </summary>
        public override void CancelResult()
        {
            using (new MethodTracer("OracleUILGridQueryResult.CancelResult"))
            {
			// Like the parameterless ProcessResult, this only wakes a worker blocked in WaitOne;
			// that worker then finds the Cancelling state at its next state check.
			if(this.m_autoResetEvent != null)
				this.m_autoResetEvent.Set();
            }
		}

        internal override void ResetDataReader()
        {
            // Releases a waiting worker in the same way, without touching the reader or the query
            // state.
            if(this.m_autoResetEvent != null)
                this.m_autoResetEvent.Set();
        }

        protected override void Dispose(bool disposing)
        {
            using (new MethodTracer("OracleUILGridQueryResult.Dispose"))
            {
                // This class releases nothing of its own here, since the event is already closed
                // by the select loop.
                base.Dispose(disposing);
            }

           
        }
        #endregion public method

}
}
#endregion
