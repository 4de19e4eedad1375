using System;
using System.Text;
using System.Threading;
using System.Data;
using System.Data.Common;
using System.Globalization;


namespace Oracle.VsDevTools
{
    /// <summary>
    /// Writes query results as fixed-width text: one header line, one dashed line, then rows in
    /// batches of m_FetchSize, with a pause between batches until the next batch is asked for.
    /// </summary>
    internal class OracleUILTextQueryResult : OracleUILQueryResult
    {
        protected StringBuilder m_textResult = null;

        /// <summary>
        /// The reader that is open for the query being processed. It is closed and set to null in
        /// the finally block of ProcessResult, and again in Dispose.
        /// </summary>
        protected DbDataReader m_dr = null;

        protected DataTable m_tblSchema = null;

        /// <summary>
        /// Number of display columns. With row numbers on, this is one more than the number of
        /// schema rows, and index 0 is the row number column.
        /// </summary>
        protected int m_colCount = 0;

        /// <summary>
        /// Display width of each column. The dashed line under the header is drawn this many
        /// characters wide.
        /// </summary>
        protected int[] m_colMaxLengths = null;

        protected string[] m_colNames = null;

        /// <summary>
        /// Composite format item for each column, such as "{0,10}" (right-aligned) or "{0,-30}"
        /// (left-aligned). The width only pads: String.Format never cuts off a longer value.
        /// </summary>
        protected string[] m_colFormatters = null;

        protected Type[] m_colTypes = null;

        protected object[] m_colProviderTypes = null;

        /// <summary>
        /// Signalled by CancelResult, ProcessResult() or ResetDataReader to let a waiting batch
        /// loop go on. It only exists while ProcessResult(queryCmd, queryData) is running.
        /// </summary>
        private AutoResetEvent m_autoResetEvent = null;

        /// <summary>
        /// Not read anywhere in this class. The batch size used is
        /// OracleUILQueryResult.m_FetchSize.
        /// </summary>
        protected readonly int m_batchUpdateSize = 3000; 

        public OracleUILTextQueryResult(Management.Omo.DbProvider dbProvider)
            : base()
        {
            m_textResult = new StringBuilder();
            // sets the dbprovider same as the query command object m_dbProvider
            // for which we are processing the results
            m_dbProvider =  dbProvider; 
        }

        /// <summary>
        /// Only wakes the batch loop. The loop then reads QueryState and throws UserCancel if the
        /// state is Cancelling.
        /// </summary>
        public override void CancelResult()
        {
            if (m_autoResetEvent != null)
            {
                m_autoResetEvent.Set();
            }
        }

        public override void ProcessResult(OracleUILQueryCommandType commandType, DataSet ds)
        {  
            //Since we are showing NN as part of query window results, we will not use this 
		//implementation, here to keep the code uniform with OracleSqlPlusResult class
            throw new NotSupportedException();
        }

        public override void ProcessResult(string s)
        {
            FireQueryResultEvent(s);
        }

        protected override void Dispose(bool disposing)
        {
            using (MethodTracer mt = new MethodTracer("OracleUILTextQueryResult.Dispose"))
            {
                if (disposing)
                {
                    if (m_textResult != null)
                    {
                        m_textResult = null;
                    }

                    if (m_dr != null)
                    {
                        m_dr.Dispose();
                        m_dr = null;
                    }

                    if (m_tblSchema != null)
                    {
                        m_tblSchema.Dispose();
                        m_tblSchema = null;
                    }
                }
                                
                base.Dispose(disposing);
            }
        }

        private void FormatDateTimeField(int i, object data)
        {
            DateTime dateData = (DateTime)data;
            // Dates are shown with only a two-digit year and no time, whatever the current culture
            // is.
            string dateTimeString = dateData.ToString("dd-MM-yy", DateTimeFormatInfo.InvariantInfo);
            string formattedString = String.Format(m_colFormatters[i], dateTimeString);
            m_textResult.Append(formattedString);
            m_textResult.Append(' ');
        }

        private void FormatStringField(int i, object data)
        {
            string dataString = (string)data;
            string formattedString = String.Format(m_colFormatters[i], dataString);
            m_textResult.Append(formattedString);
            m_textResult.Append(' ');
        }
        
        private static char[] hexDigits = {
            	'0', '1', '2', '3', '4', '5', '6', '7',
            	'8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};
 
        /// <summary>
        /// Gives two uppercase hex digits per byte, high nibble first. For example, { 0x0A, 0xFF }
        /// gives "0AFF". An empty array gives an empty string.
        /// </summary>
        public static string ToHexString(byte[] bytes)
        {
            char[] chars = new char[bytes.Length * 2];
            	for (int i = 0; i < bytes.Length; i++)
            	{
            		int b = bytes[i];
            		chars[i*2] = hexDigits[b >> 4];
            		chars[i*2 + 1] = hexDigits[b & 0xF];
            	}
            	return new string(chars);      
        }

        private void FormatByteArrayField(int i, object data)
        {
           byte[] dataArray = (byte[])data;
           string strHexString = OracleUILTextQueryResult.ToHexString(dataArray);

            string formattedString = String.Format(m_colFormatters[i], strHexString);
            m_textResult.Append(formattedString);
            m_textResult.Append(' ');
        }

        /// <summary>
        /// No trimming is done here: the format item pads the value but does not shorten it.
        /// </summary>
        private void FormatOtherField(int i, object data)
        {
            // Convert value to string and trim to width needed.
            string dataString = data.ToString();
            string formattedString = String.Format(m_colFormatters[i], dataString);
            m_textResult.Append(formattedString);
            m_textResult.Append(' ');
        }

        /// <summary>
        /// This method returns the string representation of data after
        /// applying the appropriate conversion
        /// and set its format
        /// </summary>
        /// <param name="i"></param>
        /// <param name="data"></param>
        private void FormatField(int i, object data)
        {
            try
            {
                string outPutData;
                // Convert the provider-specific value before formatting it.
                object localData = OracleUILQueryCommand.ConvertToValueFromOracleType(data, m_dbProvider);
                if (localData is System.DBNull	|| localData == null)
                {
                    localData  = OracleUILParameter.NullStr;
                }
                outPutData = String.Format(m_colFormatters[i], localData.ToString());
                m_textResult.Append(outPutData);
                m_textResult.Append(' ');
            }
            //we are wrapping the exception in a try catch loop - since we do not represent the results in the right format
            catch (InvalidCastException ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTextQueryResult.FormatField",
                    "Exception when doing type-specific formatting to display the results. InvalidCast Exception. ", 0, ex);
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTextQueryResult.FormatField",
                    "Exception when doing type-specific formatting to display the results. Generic Exception. ", 0, ex);
            }
        }

        /// <summary>
        /// Writes the column names as a header followed by a line of dashes
        /// for each column
        /// </summary>
        private void PrepareHeader()
        {
            for(int i = 0; i < m_colCount; i++)
            {
                String outPutData = String.Format(m_colFormatters[i], m_colNames[i]);
                m_textResult.Append(outPutData);
                m_textResult.Append(' ');
            }
            
            m_textResult.Append("\r\n");
            // Each dash run is exactly m_colMaxLengths[i] long, so it lines up with the padded
            // header above it.
            for(int i = 0; i < m_colCount; i++)
            {
                StringBuilder colDashes = new StringBuilder();
                colDashes.Insert(0, "-", m_colMaxLengths[i]);
                string outPutData = String.Format(m_colFormatters[i], colDashes.ToString());
                m_textResult.Append(outPutData);
                m_textResult.Append(' ');
            }
            m_textResult.Append("\r\n"); 
        }

        /// <summary>
        /// Builds an column containing rownum and then adding the column info
        /// to the datatable colinfo, set its max length and
        /// formatting string for each column respectively.
        /// </summary>
        /// <param name="bShowRowNum"></param>
        /// <returns></returns>
        private bool GetSchemaTable(bool bShowRowNum)
        {
            if(m_tblSchema == null)
            {
                return false;
            }

            //if bShowRowNum is true add 1 to the schema column count, to
            //accomodate the rownum column count
            if(bShowRowNum == true)
            {
                m_colCount = m_tblSchema.Rows.Count + 1;
            }
            else
            {
                m_colCount = m_tblSchema.Rows.Count;
            }

            //intialize column attributes
            m_colMaxLengths = new int[m_colCount];
            m_colNames = new string[m_colCount];
            m_colFormatters = new string[m_colCount];
            m_colTypes = new Type[m_colCount];
            m_colProviderTypes = new object[m_colCount];
           
            if(bShowRowNum)
            {
                string  formattingString;
                m_colNames[0] = "ROW NO.";
                m_colTypes[0] = typeof(int);
                m_colProviderTypes[0] = m_dbProvider.GetProviderDbType("Int32");
                // Ten characters is enough for any int row number. Right-aligned, as numbers are.
                m_colMaxLengths[0] = 10; 
                formattingString = String.Format("0,{0}", m_colMaxLengths[0]); 
                m_colFormatters[0] = "{" + formattingString + "}";    
            }

            int colLen;
            int statLen = 0;            

            for (int j = 0; j < m_colCount; j++)
            {
                // bShowRowNum - if its false we do not show ROW NO. so we cannot exclude 
                //                  the last column
                // bShowRowNum - if its true we show ROW NO, the last column 
				//                  has to be excluded as it will create an unwanted extra colspace
                //                  in the query window
                if (bShowRowNum && j == (m_colCount - 1))
                {
                    break;
                }

                // Minimum width of 6, so short columns still have room for values like NULL.
                colLen = 6;
                int colOrdinal = (int)m_tblSchema.Rows[j]["ColumnOrdinal"];
                // if we have rownum the orginal ordinals has to have an offset of 1
                int arrayIndex = j; 
                if (bShowRowNum == true)
                {
                    arrayIndex = j + 1;
                }
                m_colNames[arrayIndex] = m_tblSchema.Rows[j]["ColumnName"] as string;
                m_colTypes[arrayIndex] = m_tblSchema.Rows[j]["DataType"] as System.Type;
                m_colProviderTypes[arrayIndex] = m_tblSchema.Rows[j]["ProviderType"]; 
                
                // statLen is passed by ref and holds the fixed width the provider reports for this
                // type. Fixed-size types are right-aligned.
                if (m_dbProvider.IsStaticallyDefinedSizeType(m_colProviderTypes[arrayIndex], out statLen))
                {
                    colLen = Math.Max(colLen, statLen); //this takes care of Boolean type
                    m_colMaxLengths[arrayIndex] = Math.Max(colLen, this.m_colNames[arrayIndex].Length);
                    string formattingString = String.Format("0,{0}", m_colMaxLengths[arrayIndex]);
                    m_colFormatters[arrayIndex] = "{" + formattingString + "}";
                }
                else
                {
                    colLen = (int)m_tblSchema.Rows[j]["ColumnSize"];
                    colLen = Math.Max(colLen, 6); 

                    //We are not taking bit length into account, since most of the check constraints of our system is set to 1 re. Boolean Y
                    // We multiply byte [] data-type by 2, since the colLen is for the entire array and not per each index.
                    if ((m_colTypes[arrayIndex] == typeof(System.Byte[]))
                        && (colLen < int.MaxValue / 2))
                    {
                        colLen = colLen * 2;
                    }
                         
                    colLen = Math.Max(colLen, this.m_colNames[arrayIndex].Length); //just to make sure column data / column header fit into display area
                    // Variable-size columns are capped at 1024 characters and left-aligned through
                    // the negative alignment. For example, a VARCHAR column of size 4000 gets
                    // "{0,-1024}".
                    m_colMaxLengths[arrayIndex] = Math.Min(colLen, 1024);
                    string formattingString = String.Format("0,{0}", (m_colMaxLengths[arrayIndex] * -1));
                    m_colFormatters[arrayIndex] = "{" + formattingString + "}";
                }               

                // Logs j, the schema position, as "ordinal", not the ColumnOrdinal value read
                // above.
                OracleSVCDbg.WriteLine(String.Format("Column: ordinal={0}, size={1}, type={2}, ptype={3}",
                    j,
                    m_colMaxLengths[arrayIndex],
                    m_colTypes[arrayIndex].ToString(),
                    m_dbProvider.GetProviderDbTypeName(m_colProviderTypes[arrayIndex])));
            }

            return true;
        }

        /// <summary>
        /// This method process the result set and send them to query output window
        /// </summary>
        /// <param name="queryCmd"></param>
        /// <param name="queryData"></param>
        internal override void ProcessResult(OracleUILQueryCommand queryCmd, OracleUILQueryData queryData)
        {
            try
            {
                using (MethodTracer mt = new MethodTracer("OracleUILQueryResult.ProcessResult"))
                {
                    // Read flag to determine whether to show row numbers.
                    byte showRowNum = 0;
                    try
                    {
                        // If reading the options fails, the error is logged and row numbers stay
                        // off (showRowNum stays 0).
                        OracleSVCCfg.ReadQueryWindowToolsOptionsValues(out showRowNum);
                    }
                    catch (System.Exception ex)
                    {
                        OracleSVCDbg.WriteLine(ex);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleUILTextQueryResult.ProcessResult",
                            "Exception when processing the results.", 0, ex);
                    }

                    bool bShowRowNum = (showRowNum == 1) ? true : false;

                    // Has to be created before the first batch wait, and before any CancelResult
                    // call that should reach this run.
                    m_autoResetEvent = new AutoResetEvent(false);

                    int rowAffected = 0;
                    int rn_count = 0;
                    string msg;
                    // Clears any text left over from an earlier run before new output is added.
                    m_textResult.Length = 0;

                    m_dr = queryData.QueryDataReader;
                    // Process-Display a Non-select query
                    if ((m_dr == null) && (queryData.QueryCommandType != OracleUILQueryCommandType.AnonymousPlSqlBlock))
                    {
                        OracleSVCDbg.WriteLine("Processing result with no resultset.");
                        msg = OracleSVCRes.GetString(OracleRESStr.MsgCommandCompleted) + "\n\n";
                        FireQueryStatusEvent(msg);
                        return;
                    }
                    else
                    {
                        OracleSVCDbg.WriteLine("Processing result with resultset.");
                        m_textResult.Append("\r\n");
                        m_textResult.Append(String.Format("{0}\n{1}\n\n",
                            OracleSVCRes.GetString(OracleRESStr.LblCaptionSqlQueryExecuted), queryData.QueryString));

                        //Process-Display the anonymous block case for display
                        if (OracleUILQueryCommandType.AnonymousPlSqlBlock == queryData.QueryCommandType)
                        {
                            //Process the out params - implicit/explicit ref cursors
                            ProcessPLSQLBlockResult(queryCmd, queryData);
                            return;
                        }
                        else
                        {
                            // ******** Process and Display the select query  ********
                            do
                            {
                                if (m_dr != null)
                                {
                                    m_tblSchema = m_dbProvider.GetSchemaTable(m_dr);
                                }
                                //no schema table
                                if (GetSchemaTable(bShowRowNum) == false)
                                {
                                    if (m_dr == null)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    PrepareHeader();
                                    rn_count = 0;

                                    //Display normal select query retults 
                                    if (m_dr != null)
                                    {
                                        ProcessDataReader(bShowRowNum, showRowNum, queryCmd, m_dr, out rn_count);
                                    }

                                    m_textResult.Append("\r\n");
                                    m_textResult.Append(
                                        String.Format(OracleSVCRes.GetString(OracleRESStr.LblCaptionTotalNumberOfRows), rn_count));
                                    m_textResult.Append("\r\n");
                                }
                                // ********** END of Process select query display ********
                                // ********** Display normal select query comments when the cursor is closed, user cancels the query etc.
                                if (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                                {
                                    throw new OracleIntEx(OracleIntExType.UserCancel);
                                }
                                if (queryCmd.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                                {
                                    throw new OracleIntEx(OracleIntExType.ImplicitCancel);
                                }
                                //Display normal select query comments - cursor is closed, user cancels the query etc.
                                if (m_textResult.Length > 0)
                                {
                                    this.FireQueryResultEvent(m_textResult.ToString());
                                    m_textResult.Length = 0;
                                }

                                // Runs for every command type. When m_dr is null at this point,
                                // this line throws a NullReferenceException.
                                int recordsAffected = m_dr.RecordsAffected;
                                //Display normal sql command  (other than select - desc, comment) messages
                                switch (queryData.QueryCommandType)
                                {
                                    case OracleUILQueryCommandType.Select:
                                        {
                                            // For a select, the row count is only sent as a status
                                            // message when there are no rows. Otherwise the total
                                            // line above already shows it.
                                            if (rn_count == 0)
                                            {
                                                msg = "\r\n" + rn_count + OracleSVCRes.GetString(OracleRESStr.MsgRowsAffected) + "\r\n";
                                                this.FireQueryStatusEvent(msg);
                                            }
                                        }
                                        break;
                                    case OracleUILQueryCommandType.PlsqlBlock:
                                    case OracleUILQueryCommandType.AnonymousPlSqlBlock:
                                        break;
                                    case OracleUILQueryCommandType.Comment:
                                    case OracleUILQueryCommandType.Desc:
                                    case OracleUILQueryCommandType.Other:
                                    default:
                                        {
                                            // RecordsAffected is -1 when the statement reports no
                                            // count, so a plain "command completed" message is
                                            // shown instead.
                                            if (recordsAffected == -1)
                                            {
                                                //Display normal sql command  (other than select, desc, comment) messages
                                                msg = "\r\n" + OracleSVCRes.GetString(OracleRESStr.MsgCommandCompleted) + "\r\n";
                                            }
                                            else
                                            {
                                                msg = "\r\n" + recordsAffected + OracleSVCRes.GetString(OracleRESStr.MsgRowsAffected) + "\r\n";
                                            }

                                            this.FireQueryStatusEvent(msg);
                                        }
                                        break;
                                }

                            } while (m_dr.NextResult()); //loop through each result sets if available
                        } // End of if... else
                    } // end of else of if  no resultset.

                    OracleSVCDbg.WriteLine("Rows processed: " + rowAffected);

                } // end of using
            }
            finally
            {
                // The reader is closed here whether the method returns, breaks or throws,
                // including on a cancel.
                if ((m_dr != null) && m_dr.IsClosed == false)
                {
                    m_dr.Close();
                    m_dr.Dispose();
                    m_dr = null;
                }

                // This throws a NullReferenceException if an exception happens before
                // m_autoResetEvent was created.
                m_autoResetEvent.Close();
                m_autoResetEvent = null;
            }
        }

        /// <summary>
        /// Lets the batch loop move on to the next m_FetchSize rows.
        /// </summary>
        internal override void ProcessResult()
        {
            if (m_autoResetEvent != null)
            {
                m_autoResetEvent.Set();
            }
        }

        internal override void ResetDataReader()
        {
            if(m_autoResetEvent != null)
            {
                m_autoResetEvent.Set();
            }
        }
        
        /// <summary>
        /// This method processes output parameter that are pl/sql block comming from 
        /// Anonymous pl/sql blcoks
        /// This method showsout-params - binded cursors, array cursors, invokes the implicit
        /// ref cursors method etc..
        /// </summary>
        /// <param name="queryCmd"></param>
        /// <param name="queryData"></param>
        internal void ProcessPLSQLBlockResult(OracleUILQueryCommand queryCmd, OracleUILQueryData queryData)
        {
            if (queryData.UILBindParamaters != null)
            {
                ProcessPLSQLBlockInAndInOutParams(queryCmd, queryData);
                m_textResult.Append("\r\n");
                string strOutParams = OracleSVCRes.GetString(OracleRESStr.Out) + " " + OracleSVCRes.GetString(OracleRESStr.CaptionParameters) + ":";
                m_textResult.Append(strOutParams);
                string[] colmformatters = new String[4];
                int[] colmaxlengths = new int[4];
                this.PreparePLSQLBlockResultHeader(queryData, colmformatters, colmaxlengths);
                this.ProcessImplicitRefCursors(queryCmd, queryData, colmformatters, colmaxlengths);
                this.ProcessInOutAndOutParams(queryCmd, queryData, colmformatters, colmaxlengths);
            }
            else 
            {
                if (m_textResult.Length > 0)
                {
                    this.FireQueryResultEvent(m_textResult.ToString());
                    m_textResult.Length = 0;
                }
            }
        }

        /// <summary>
        /// This method processes input parameters comming from
        /// Anonymous pl/sql blcoks, 
        /// </summary>
        /// <param name="queryCmd"></param>
        /// <param name="queryData"></param>
        internal void ProcessPLSQLBlockInAndInOutParams(OracleUILQueryCommand queryCmd, OracleUILQueryData queryData)
        {
            bool atleastOneIn = false;
            // The IN section and its header are only written if there is at least one Input or
            // InputOutput parameter.
            foreach (OracleUILParameter uilparameter in queryData.UILBindParamaters)
            {
                if ((uilparameter.ParameterDirection == ParameterDirection.InputOutput) ||
                (uilparameter.ParameterDirection == ParameterDirection.Input))
                {
                    atleastOneIn = true;
                    break;
                }
            }

            if (atleastOneIn == true)
            {
                m_textResult.Append("\r\n");
                string strInParams = OracleSVCRes.GetString(OracleRESStr.CaptionParameters) + ":" ;
                m_textResult.Append(strInParams);
                string[] colmformatters = new String[4];
                int[] colmaxlengths = new int[4];
                this.PreparePLSQLBlockResultHeader(queryData, colmformatters, colmaxlengths);

                string strParamName = string.Empty;
                string strParamDirection = string.Empty;
                string strParamType = string.Empty;
                string strParamValue = string.Empty;

                foreach (OracleUILParameter uilparameter in queryData.UILBindParamaters)
                {
                    // Only Output is skipped, so IN OUT parameters are listed here with their
                    // input values, and again with their output values in
                    // ProcessInOutAndOutParams.
                    if (uilparameter.ParameterDirection != ParameterDirection.Output)
                    {
                        object pramValue = uilparameter.InValue;
                        ProcessParams(uilparameter, pramValue, queryCmd, queryData, colmformatters, colmaxlengths);
                    }
                }
            }
        }

        /// <summary>
        /// This method prepares the out put parameters header which is
        /// displayed with 4 fixed columns - ParamName, Directions, Type, value 
        /// </summary>
        /// <param name="colFormatters"></param>
        /// <param name="colMaxLengths"></param>
        private void PreparePLSQLBlockResultHeader(OracleUILQueryData queryData,
            string[] colFormatters, int[] colMaxLengths)
        {
            String[] outPutData = new String[4] {
                OracleSVCRes.GetString(OracleRESStr.CaptionParamName), //"Param Name"
                OracleSVCRes.GetString(OracleRESStr.CaptionParamDirection), //"Direction"
                OracleSVCRes.GetString(OracleRESStr.CaptionParamType), //Type
                OracleSVCRes.GetString(OracleRESStr.CaptionParamValue) //Value
            };

            // Has to run before the format items are built, because they take their widths from
            // colMaxLengths.
            this.SetMaxLengthOfColumns(queryData, colMaxLengths);

            //we will write only four columns
            String formattingString = String.Empty; 
            // All four parameter columns are right-aligned, since the widths are positive.
            for (int i = 0; i < colMaxLengths.Length; i++)
            {
                formattingString = String.Format("0,{0}", colMaxLengths[i]);
                colFormatters[i] = "{" + formattingString + "}";
            }

            m_textResult.Append("\r\n");

            for (int i = 0; i < 4; i++)
            {
                String outPutItem = String.Format(colFormatters[i], outPutData[i]);
                m_textResult.Append(outPutItem);
                m_textResult.Append(' ');
            }

            m_textResult.Append("\r\n");

            for (int i = 0; i < 4; i++)
            {
                StringBuilder colDashes = new StringBuilder();
                colDashes.Insert(0, "-", colMaxLengths[i]);
                String outPutItem = String.Format(colFormatters[i], colDashes.ToString());
                m_textResult.Append(outPutItem);
                m_textResult.Append(' ');
            }
            
            m_textResult.Append("\r\n");
        }

        /// <summary>
        /// This methods display the sql output parameters - IN params, IN OUT params, OUT params
        /// </summary>
        /// <param name="uilparameter"> the output parameter</param>
        /// <param name="pramValue">the value property of the output parameter - cursor or data set</param>
        private void ProcessParams(OracleUILParameter uilparameter,
            object pramValue, OracleUILQueryCommand queryCmd,
            OracleUILQueryData queryData, string[] colFormatters, int[] colMaxLengths)
        {
            string strParamName = string.Empty;
            strParamName = String.Format(colFormatters[0], uilparameter.Name);
            m_textResult.Append(strParamName);
            m_textResult.Append(' ');

            //Form the parameter name string for display -- beautify indexed params
            bool bIndexed = uilparameter.Ordinal < 0 ? true : false;

            //process the parameter direction
            string strParamDirection =
                OracleUILParameter.GetOracleParamDirectionForDisplay(
                uilparameter.ParameterDirection,
                bIndexed);

            //Process the param type
            string strParamType = uilparameter.ParameterTypeForDisplay;     
            
            strParamDirection = String.Format(colFormatters[1], strParamDirection);
            m_textResult.Append(strParamDirection);
            m_textResult.Append(' ');

            strParamType = String.Format(colFormatters[2], strParamType);
            m_textResult.Append(strParamType);
            m_textResult.Append(' ');

            //analyse for dataset if yes process the data set

            ///check out if the pram value represents a Cursor of indexed bind attribute 
            ////check out if the pram value represents an array cursor(may be data of associative arrays)
            if (!(pramValue is DataSet))
            {
                string strParamValue = String.Format(colFormatters[3], pramValue);
                m_textResult.Append(strParamValue);
                m_textResult.Append(' ');

                m_textResult.Append("\r\n");
                if (m_textResult.Length > 0)
                {
                    //This is the display the string representation of out params from the method
                    //ProcessplSqlBlock
                    this.FireQueryResultEvent(m_textResult.ToString());
                    m_textResult.Length = 0;
                }

            }

            else //gets here only for normal ref cursor - (explicit ref cursor param)
            {
                /******below proc added to display the PL/SQL ref cursors processing**************/
                m_textResult.Append("\r\n");
                this.ProcessPLSQLBlockRefCursorsParams(queryCmd, queryData, (DataSet)pramValue, colMaxLengths);
                m_textResult.Append("\r\n");
            }
        }

        /// <summary>
        /// This function is called by the Method "ProcessPLsqlBlock for procssing the anonymous
        /// PL/Sql blocks dataset" 
        /// This function will process the result from both indexed and explicit type i.e.
        /// explicit / array cursor type - and display it to the user
        /// </summary>
        /// <param name="queryCmd"></param>
        /// <param name="queryData"></param>
        /// <param name="ds"></param>
        /// <param name="colmaxlengths"></param>
        internal void ProcessPLSQLBlockRefCursorsParams(OracleUILQueryCommand queryCmd,
            OracleUILQueryData queryData, DataSet ds, int[] colmaxlengths)
        {
            //for query display - sets default
            byte showRowNum = 0;
            // Row numbers are always off for cursor output, because showRowNum is fixed at 0.
            bool bShowRowNum = (showRowNum == 1) ? true : false;
          
            int rn_count = 0;
            //Display - when there is out params of type - resultset/REF cursor
            if (ds.Tables != null && ds.Tables["TableSchema"] != null)
            {
                // Points the shared schema field at a table this DataSet owns. Dispose will
                // dispose it later.
                m_tblSchema = ds.Tables["TableSchema"]; 
                this.GetSchemaTable(bShowRowNum);
                this.PrepareHeader();
                rn_count = 0;
                this.ProcessDataSet(bShowRowNum, showRowNum, queryCmd, ds, out rn_count);

                if (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                {
                    throw new OracleIntEx(OracleIntExType.UserCancel);
                }

                if (queryCmd.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                {
                    throw new OracleIntEx(OracleIntExType.ImplicitCancel);
                }

                if (m_textResult.Length > 0)
                {
                    this.FireQueryResultEvent(m_textResult.ToString());
                    m_textResult.Length = 0;
                }


                // Counts all rows in "Tabledata", even when a cancel stopped the display earlier.
                // This line throws if the DataSet has "TableSchema" but no "Tabledata".
                int rowAffected = ds.Tables["Tabledata"].Rows.Count;
                string msg = string.Empty;

                switch (queryData.QueryCommandType)
                {
                    case OracleUILQueryCommandType.PlsqlBlock:
                    case OracleUILQueryCommandType.AnonymousPlSqlBlock:
                        {
                            // For block commands, no status message is sent for each cursor.
                            return;
                        }
                    case OracleUILQueryCommandType.Select: 
                        {
                            if (rn_count == 0)
                            {
                                msg = "\r\n" + rn_count +
                                OracleSVCRes.GetString(OracleRESStr.MsgRowsAffected) + "\r\n";
                                this.FireQueryStatusEvent(msg);
                            }
                            return;
                        }
                      
                    case OracleUILQueryCommandType.Comment:
                    case OracleUILQueryCommandType.Desc:
                    case OracleUILQueryCommandType.Other:
                    default :
                        {
                            if (rowAffected == -1)
                            {
                                msg = "\r\n" + OracleSVCRes.GetString(OracleRESStr.MsgCommandCompleted) + "\r\n";
                            }
                            else
                            {
                                msg = "\r\n" + rowAffected + OracleSVCRes.GetString(OracleRESStr.MsgRowsAffected) + "\r\n";
                            }
                        }
                        break;
                } //end of switch-case
                this.FireQueryStatusEvent(msg);
            }//end of if- if (ds.Tables != null && ds.Tables["TableSchema"] != null)
         }

        /// <summary>
        /// This function processes a dataset obtained from the plsql block . 
        /// IN a dataset - there is only one table and hence needed
        /// </summary>
        /// <param name="bShowRowNum"></param>
        /// <param name="showRowNo"></param>
        /// <param name="queryCmd"></param>
        /// <param name="ds"></param>
        /// <param name="rowAffected"></param>
        private void ProcessDataSet(bool bShowRowNum, byte showRowNo,
            OracleUILQueryCommand queryCmd, DataSet ds, out int rowAffected)
        {
            int rn_count = 0;
            //processes the query result
            rowAffected = 0;
            int row = 0;
            if ((ds.Tables != null) && (ds.Tables["Tabledata"] != null))
            {
                while (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Retrieving &&
                    row < ds.Tables["Tabledata"].Rows.Count)
                {
                    // After each full batch, sends the text and then waits on m_autoResetEvent
                    // until the next batch is requested or the query is cancelled.
                    if (rn_count == OracleUILQueryResult.m_FetchSize)
                    {
                        rn_count = 0;

                        if (m_textResult.Length > 0)
                        {
                            this.FireQueryResultEvent(m_textResult.ToString());
                            m_textResult.Length = 0;
                        }

                        //wait for user to request
                        m_autoResetEvent.WaitOne();

                        if (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                        {
                            throw new OracleIntEx(OracleIntExType.UserCancel);
                        }

                        if (queryCmd.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                        {
                            throw new OracleIntEx(OracleIntExType.ImplicitCancel);
                        }
                    }

                    rn_count++;
                    rowAffected++;

                    if (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                    {
                        throw new OracleIntEx(OracleIntExType.UserCancel);
                    }

                    if (queryCmd.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                    {
                        throw new OracleIntEx(OracleIntExType.ImplicitCancel);
                    }

                    if (bShowRowNum == true)
                    {
                        this.FormatField(0, String.Format("{0}", rowAffected));
                    }

                    //process each column in a row
                    for (int i = 0; i < ds.Tables["Tabledata"].Columns.Count; i++)
                    {
                        // Uses the column format item as it is, without provider conversion or
                        // NULL substitution. Only the bShowRowNum=false path calls this, so index
                        // i matches the schema.
                        String outPutData = String.Format(m_colFormatters[i],
                            ds.Tables["Tabledata"].Rows[row][i].ToString());
                        m_textResult.Append(outPutData);
                        m_textResult.Append(' ');
                    }

                    m_textResult.Append("\r\n");
                    row++;
                }
            }
        }

        /// <summary>
        /// This methods sets colmaxlength for the display columns for output parameters display
        /// </summary>
        /// <param name="queryData"></param>
        /// <param name="colMaxLengths"></param>
        private void SetMaxLengthOfColumns(OracleUILQueryData queryData, int[] colMaxLengths)
        {
            int namecolwidth = 15; //default width
            int directioncolwidth = 12;//default width
            // Reads Length before the null check below, so a null UILBindParamaters throws here.
            int maxwidth = queryData.UILBindParamaters.Length;

            if ((queryData.UILBindParamaters != null) && (maxwidth > 0))
            {
                namecolwidth = queryData.UILBindParamaters[0].Name.Length;
                for (int i = 0; i < maxwidth; i++)
                {

                    if (namecolwidth < queryData.UILBindParamaters[i].Name.Length)
                    {
                        namecolwidth = queryData.UILBindParamaters[i].Name.Length; ;
                    }
                }
                // Implicit result rows show a caption as the name and a longer direction label, so
                // both columns are widened.
                if (queryData.ImplicitRefCursorsData != null)
                {
                    directioncolwidth = 17;
                    if (namecolwidth < 20) //for implicit result name is 20 chars long
                    {
                        namecolwidth = 20;
                    }
                }
                colMaxLengths[0] = namecolwidth + 2;

                string paramtype = queryData.UILBindParamaters[0].ParameterTypeForDisplay;
                // namecolwidth is reused here to hold the width of the type column.
                namecolwidth = paramtype.Length;
                for (int i = 0; i < maxwidth; i++)
                {
                    paramtype = queryData.UILBindParamaters[i].ParameterTypeForDisplay;
                    if (namecolwidth < paramtype.Length)
                    {
                        namecolwidth = paramtype.Length; ;
                    }
                }
                colMaxLengths[1] = directioncolwidth;
                colMaxLengths[2] = namecolwidth + 2;
                colMaxLengths[3] = 12;//This value is hardcoded as 12 esp. for nummeric no of digits
            }
        }

        /// <summary>
        /// process output params and display the results depending up on it type.
        /// The loop checks for ouput params - ref cursor & pl/sql ref cursor 
        /// </summary>
        /// <param name="queryCmd"></param>
        /// <param name="queryData"></param>
        /// <param name="colFormatters"></param>
        /// <param name="colMaxLengths"></param>
        private void ProcessInOutAndOutParams(OracleUILQueryCommand queryCmd,
            OracleUILQueryData queryData, string[] colFormatters, int[] colMaxLengths)
        {
            string strParamName = string.Empty;
            string strParamDirection = string.Empty;
            string strParamType = string.Empty;
            string strParamValue = string.Empty;

            foreach (OracleUILParameter uilparameter in queryData.UILBindParamaters)
            {
                if ((uilparameter.ParameterDirection == ParameterDirection.InputOutput) ||
                (uilparameter.ParameterDirection == ParameterDirection.Output))
                {
                    ProcessParams(uilparameter, uilparameter.OutValue, queryCmd,
                    queryData, colFormatters, colMaxLengths);
                }
            }
        }

        /// <summary>
        /// Method process implicit results and display the results - cursor or simple pl/sql ref ...
        /// The Loop over each dataset - display each dataset sepeartely - invoking the same procedure 
        /// used to process the PL/Sql ref cursors params
        /// </summary>
        /// <param name="queryCmd"></param>
        /// <param name="queryData"></param>
        /// <param name="colFormatters"></param>
        /// <param name="colMaxLengths"></param>
        private void ProcessImplicitRefCursors(OracleUILQueryCommand queryCmd, OracleUILQueryData queryData,
            string[] colFormatters, int[] colMaxLengths)
        {
            if (queryData.ImplicitRefCursorsData != null)
            { 
                int i = 1;
                string strParamName = string.Empty;
                string strResultSetString = string.Empty;
                StringBuilder sb;
                foreach (DataSet ds in queryData.ImplicitRefCursorsData)
                {
                    //beautify the string
                    sb = new StringBuilder();
                    sb.Append(OracleSVCRes.GetString(OracleRESStr.ImplicitResultSet));
                    sb.Append(" ");
                    sb.Append(i);
                    strParamName = String.Format(colFormatters[0], sb.ToString());
                    m_textResult.Append(strParamName);
                    m_textResult.Append(' ');

                    strResultSetString = String.Format(colFormatters[1], OracleSVCRes.GetString(OracleRESStr.ImplicitResult));
                    m_textResult.Append(strResultSetString);
                    m_textResult.Append(' ');

                    strResultSetString = String.Format(colFormatters[2], OracleSVCRes.GetString(OracleRESStr.REFCursor));
                    m_textResult.Append(strResultSetString);
                    m_textResult.Append(' ');
                    m_textResult.Append("\r\n");

                    ProcessPLSQLBlockRefCursorsParams(queryCmd, queryData, ds, colMaxLengths);
                    m_textResult.Append("\r\n");
                    i++;
                }

            }
        }

        private void ProcessDataReader(bool bShowRowNum, byte showRowNo,
            OracleUILQueryCommand queryCmd, DbDataReader dr, out int rowAffected)
        {
            int rn_count = 0;
            //processes the query result
            rowAffected = 0;
            if (dr != null)
            {
                while (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Retrieving
                    && dr.Read() == true)
                {
                    if (rn_count == OracleUILQueryResult.m_FetchSize)
                    {
                        rn_count = 0;

                        if (m_textResult.Length > 0)
                        {
                            this.FireQueryResultEvent(m_textResult.ToString());
                            m_textResult.Length = 0;
                        }

                        //wait for user to request
                        m_autoResetEvent.WaitOne();

                        if (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                        {
                            throw new OracleIntEx(OracleIntExType.UserCancel);
                        }

                        if (queryCmd.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                        {
                            throw new OracleIntEx(OracleIntExType.ImplicitCancel);
                        }
                    }

                    rn_count++;
                    rowAffected++;

                    if (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                    {
                        throw new OracleIntEx(OracleIntExType.UserCancel);
                    }

                    if (queryCmd.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                    {
                        throw new OracleIntEx(OracleIntExType.ImplicitCancel);
                    }

                    if (bShowRowNum == true)
                    {
                        this.FormatField(0, String.Format("{0}", rowAffected));
                    }

                    int j = 0;
                    //process each column in a row
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        // showRowNo is 0 or 1, so reader field i moves to display column i+1 when
                        // row numbers are on.
                        j = i + showRowNo;

                        // This if has no braces and controls only the next if statement. For the
                        // managed provider, every field goes through GetDbProviderValue.
                        if (m_dbProvider != Management.Omo.DbProvider.OracleManagedDataAccessDbProvider)
                        if ((m_colProviderTypes[j] == m_dbProvider.GetProviderDbType("Object")) || //Object Types
                                (m_colProviderTypes[j]	== m_dbProvider.GetProviderDbType("Array")))  //Array Types are not acceptable
                        {         
                            // Object and array types take the raw reader value instead of the
                            // provider-specific value.
                            FormatField(j, dr.GetValue(i));
                            continue;
                        }
                        FormatField(j, m_dbProvider.GetDbProviderValue(dr, i));
                    }

                    m_textResult.Append("\r\n");
                }
            }
        }
    }    
}
