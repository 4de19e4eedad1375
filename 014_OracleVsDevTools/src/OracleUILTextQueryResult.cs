#region Using Directives

using System;
using System.Text;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Forms;
using System.Threading;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
#endregion

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Displays the execution result inside a text buffer (obsolete class).
    /// </summary>
    internal class OracleUILTextQueryResult : OracleUILQueryResult
    {
        /// <summary>
        /// Exists only while the reader-based ProcessResult runs. It is created unsignaled at the
        /// start and closed and nulled in its finally. The worker waits on it after each flushed
        /// batch, and CancelResult, ProcessResult() and ResetDataReader set it to release the
        /// worker. Outside a run it is null, so those calls do nothing.
        /// </summary>
        private AutoResetEvent m_autoResetEvent = null;

        protected StringBuilder m_textResult;

        /// <summary>
        /// Indexed by a nibble (0..15), so every byte maps to exactly two upper-case characters.
        /// </summary>
        static char[] hexDigits = {
            '0', '1', '2', '3', '4', '5', '6', '7',
            '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'}; 

        #region Fields for buffered mode

        ///<summary>
        /// Data reader to process buffered data. 
        ///</summary>
        protected IDataReader m_dr;

        ///<summary>
        /// Table schema to process buffered data
        ///</summary>
        protected DataTable m_tblSchema;

        ///<summary>
        /// Number of columns to display in the result window.
        /// This is a running counter to allow for implementation of a buffered mode query result data processing
        /// vs. ProcessResult() method processing the entire dataset in one shot.
        ///</summary>
        protected int m_colCount;

        ///<summary>
        /// Column max lengths array to display in the result window
        ///</summary>
        protected int[] m_colMaxLengths;
        ///<summary>
        /// Column names to display in the result window
        ///</summary>
        protected string[] m_colNames;
        ///<summary>
        /// Column formatters to display in the result window
        ///</summary>
        protected string[] m_colFormatters;
        ///<summary>
        /// Column types to display in the result window
        ///</summary>
        protected Type[] m_colTypes;
        ///<summary>
        /// Column provider types to display in the result window
        ///</summary>
        protected Oracle.DataAccess.Client.OracleDbType[] m_colProviderTypes;

        ///<summary>
        /// Max size of the data that is buffered when buffered mode is used to display query result.
        ///</summary>
        protected readonly int m_batchUpdateSize = 3000;

        #endregion

        ///<summary>
        /// Initializes an instance of the OracleUILTextQueryResult class.
        ///</summary>
        public OracleUILTextQueryResult()
        {
            // One buffer is reused for every batch and result set. It is emptied by setting Length
            // to 0, not by allocating a new one.
            m_textResult = new StringBuilder();
        }

        /// <summary>
        /// Cancels processing of commands.
        /// </summary>
        public override void CancelResult()
        {
            // Releases a worker blocked after a batch. The worker then reads QueryState itself, so
            // cancelling also depends on that state having been set to Cancelling.
            if (m_autoResetEvent != null)
            {
                m_autoResetEvent.Set();
            }
        }

        ///<summary>
        /// This is the original ProcessResult meant to work with text editor (obsolete public method). 
        ///</summary>
        ///<param name="s">
        /// Text to be written in the output
        ///</param>
        public override void ProcessResult(string s)
        {
            FireQueryResultEvent(s);
        }

        /// <summary>
        /// Disposes of the resources (other than memory) used.
        /// </summary>
        ///<param name="disposing">
        /// True if called (unmanaged + managed resources) else (unmanged resources) 
        /// from the object's finalizer</param>
        protected override void Dispose(bool disposing)
        {
            using (new MethodTracer("OracleUILTextQueryResult.Dispose"))
            {
                if (disposing)
                {
                    // Get rid of managed resources, call Dispose on member variables...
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

                // Get rid of unmanaged resources...
                // Always call into the base class disposal method
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// This method writes formatted information into the text resource.
        /// Type-specific formatting.
        /// </summary>
        ///<param name="i">
        /// Tells the routine which column src, generic object format string to use. 
        ///</param>
        ///<param name="data">
        /// The generic object parameter is cast to the appropriate type based on the src type. 
        ///</param>
        private void FormatDateTimeField(int i, object data)
        {
            DateTime dt = (DateTime)data;
            // The following is string literal and does not need to be localized.
            string dtStr = dt.ToString("dd-MM-yy", DateTimeFormatInfo.InvariantInfo);
            // The column formatter pads to the column width. A positive width right-aligns the
            // text and a negative one left-aligns it. The trailing space separates columns.
            string ss = string.Format(m_colFormatters[i], dtStr);

            m_textResult.Append(ss);
            m_textResult.Append(' ');
        }

        private void FormatStringField(int i, object data)
        {
            string str = (string)data;

            // First format with the string-spec.
            string ss = string.Format(m_colFormatters[i], str);

            m_textResult.Append(ss);
            m_textResult.Append(' ');
        }

        private void FormatDBNullField(int i, object data)
        {
            // The following is string literal and does not need to be localized.
            string nullstr = "<NULL>";

            // First format with the string-spec.
            string ss = string.Format(m_colFormatters[i], nullstr);

            m_textResult.Append(ss);
            m_textResult.Append(' ');
        }

        public static string ToHexString(byte[] bytes)
        {
            // Two output characters per input byte. An empty array gives an empty string. Example:
            // byte 0xA7 gives b >> 4 = 10 -> 'A' and b & 0xF = 7 -> '7', so "A7".
            char[] chars = new char[bytes.Length * 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                int b = bytes[i];
                chars[i * 2] = hexDigits[b >> 4];
                chars[i * 2 + 1] = hexDigits[b & 0xF];
            }
            return new string(chars);
        }

        private void FormatByteArrayField(int i, object data)
        {
            byte[] bytes = (byte[])data;
            string byteStr = ToHexString(bytes);
            string ss = string.Format(m_colFormatters[i], byteStr);

            m_textResult.Append(ss);
            m_textResult.Append(' ');
        }

        private void FormatOtherField(int i, object data)
        {
            // Let ToString take care of other types.
            string str = data.ToString();

            // First format with the string-spec.
            string ss = string.Format(m_colFormatters[i], str);

            m_textResult.Append(ss);
            m_textResult.Append(' ');
        }

        /// <summary>
        /// Every shown cell goes through here, including the row number, which is passed in as a
        /// string. If conversion or formatting throws, the exception is logged and nothing is
        /// appended for that cell, so the row continues with the next column's text.
        /// </summary>
        void FormatField(int i, object data)
        {
            try
            {
                string ss = string.Format(m_colFormatters[i], OracleUILQueryCommand.ConvertToValueFromOracleType(data).ToString());
                m_textResult.Append(ss);
                m_textResult.Append(' ');
            }
            catch (InvalidCastException ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTextQueryResult.FormatField", 
                    "Exception when doing type-specific formatting to display the results. InvalidCast Exception. ", 0, ex);
            }
            catch (Exception e)
            {
                // Logging Exception information to the VS Log.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTextQueryResult.FormatField",
                    "Exception when doing type-specific formatting to display the results. Generic Exception. ", 0, e);
            }
        }

        /// <summary>
        /// Must run after GetSchemaTable has filled the column arrays for the current result set.
        /// It writes two lines: the names padded by each column's formatter, then a rule of
        /// m_colMaxLengths[i] dashes. Example: width 10 gives "----------".
        /// </summary>
        private void PrepareHeader()
        {
            // Write header
            for (int i = 0; i < m_colCount; i++)
            {
                string ss = string.Format(m_colFormatters[i], m_colNames[i]);

                m_textResult.Append(ss);
                m_textResult.Append(' ');
            }
            m_textResult.Append("\n");
            for (int i = 0; i < m_colCount; i++)
            {
                StringBuilder fmt = new StringBuilder();
                // Dynamic column resizing and character width increase support for colms without defined widths 
                for (int j = 0; j < m_colMaxLengths[i]; j++)
                {
                    fmt.Append('-');
                }

                string ss = string.Format(m_colFormatters[i], fmt.ToString());

                m_textResult.Append(ss);
                m_textResult.Append(' ');
            }
            m_textResult.Append("\n");
        }

        ///<summary>
        /// Some data types are statically defined size. To obtain the length from these data types, pass through the data type. 
        /// If the data type involved is defined as "LengthDefinitionRequired", then the length matcher created here does not apply 
        /// as this method does not return a length for the data types specified as requires length definition. ("VARRAY", "NCHAR", 
        /// "NVARCHAR2","RAW" and "VARCHAR2"), because these types require you to specify the columns maximum column size.
        ///</summary>
        ///<param name="dbType">
        /// Data type to retrieve length for.
        ///</param>
        ///<param name="length">
        /// Statically length defined for the data type specified (this is an "out" parameter). 
        ///</param>
        ///<returns>
        /// True or False depending on whether or not the data type is of the statically defined 
        /// length type.
        ///</returns>
        private static bool IsStaticallyDefinedSizeType(Oracle.DataAccess.Client.OracleDbType dbType, out int length)
        {
            // The numeric types listed get a fixed width of 10, and the date, timestamp and
            // interval types get 15. For any other type this returns false, and the caller falls
            // back to the schema's ColumnSize.
            switch (dbType)
            {
                case Oracle.DataAccess.Client.OracleDbType.Byte:
                case Oracle.DataAccess.Client.OracleDbType.Decimal:
                case Oracle.DataAccess.Client.OracleDbType.Double:
                case Oracle.DataAccess.Client.OracleDbType.Int16:
                case Oracle.DataAccess.Client.OracleDbType.Int32:
                case Oracle.DataAccess.Client.OracleDbType.Int64:
                case Oracle.DataAccess.Client.OracleDbType.Single:
                    length = 10;
                    return true;
                case Oracle.DataAccess.Client.OracleDbType.Date:
                case Oracle.DataAccess.Client.OracleDbType.IntervalDS:
                case Oracle.DataAccess.Client.OracleDbType.IntervalYM:
                case Oracle.DataAccess.Client.OracleDbType.TimeStamp:
                case Oracle.DataAccess.Client.OracleDbType.TimeStampLTZ:
                case Oracle.DataAccess.Client.OracleDbType.TimeStampTZ:
                    length = 15;
                    return true;
                default:
                    length = 0;
                    return false;
            }
        }

        ///<summary>
        /// This method uses a standard data reader and retrieves the schematable and uses that
        /// to layout column headers to render the query results appropriately in the query window.
        ///<param name="bShowRowNum">
        /// Flag which determines whether or not the Query Results need to contain the Row Numbers.
        /// Row Numbers need not be displayed for non-SELECT SQL.
        ///</param>
        ///</summary>
        private bool GetSchemaTable(bool bShowRowNum)
        {
            // A false return makes the caller skip the header, the rows and the row total for this
            // result set. It still flushes, checks state and reports status.
            if (m_dr == null) return false;

            // See if the data reader supports GetSchemaTable
            m_tblSchema = m_dr.GetSchemaTable();
            if (m_tblSchema == null) return false;

            if (bShowRowNum)
            {
                // One extra slot at index 0 holds the row number, so every data column is shifted
                // by one.
                m_colCount = m_tblSchema.Rows.Count + 1;
            }
            else
            {
                m_colCount = m_tblSchema.Rows.Count;
            }

            m_colMaxLengths = new int[m_colCount];
            m_colNames = new string[m_colCount];
            m_colFormatters = new string[m_colCount];
            m_colTypes = new Type[m_colCount];
            m_colProviderTypes = new Oracle.DataAccess.Client.OracleDbType[m_colCount];

            // Include the row number as the first column.
            if (bShowRowNum)
            {
                m_colNames[0] = "ROW NO.";
                m_colTypes[0] = typeof(int);
                m_colProviderTypes[0] = Oracle.DataAccess.Client.OracleDbType.Int32;
                m_colMaxLengths[0] = 10;
                // Gives "{0,10}": the row number is right-aligned in 10 characters.
                string fmt = string.Format("{0},{1}", 0, m_colMaxLengths[0]);
                // Generate the format string..
                m_colFormatters[0] = "{" + fmt + "}";
            }

            for (int j = 0; j < m_colCount; j++)
            {
                // With row numbers there is one fewer schema row than m_colCount, so the last
                // iteration must stop before indexing past the schema table.
                if (bShowRowNum && j == m_colCount - 1) break;
                // Set the standard size to the minimum column size.
                int size = 6;

                int ordinal = (int)m_tblSchema.Rows[j]["ColumnOrdinal"];
                // k is the display slot and j is the schema row. They differ by one only when the
                // row-number column occupies slot 0.
                int k = bShowRowNum ? j + 1 : j;
                m_colNames[k] = m_tblSchema.Rows[j]["ColumnName"] as string;
                m_colTypes[k] = m_tblSchema.Rows[j]["DataType"] as Type;
                m_colProviderTypes[k] = (Oracle.DataAccess.Client.OracleDbType)m_tblSchema.Rows[j]["ProviderType"];

                int length;
                if (IsStaticallyDefinedSizeType(m_colProviderTypes[k], out length))
                {
                    // Width is the largest of 6, the type's fixed length and the header length.
                    // Example: an Int32 column named "EMPLOYEE_ID_NUMBER" (18 characters) gives
                    // max(10, 18) = 18 and the formatter "{0,18}", right-aligned.
                    size = Math.Max(size, length);
                    m_colMaxLengths[k] = Math.Max(size, m_colNames[k].Length);
                    string fmt = string.Format("{0},{1}", 0, m_colMaxLengths[k]);
                    // Generate the format string..
                    m_colFormatters[k] = "{" + fmt + "}";
                }
                else
                {
                    // Width starts at ColumnSize with a floor of 6. It is doubled for byte[]
                    // columns because each byte prints as two hex characters, raised to the header
                    // length, and capped at 1024. Example: a byte[] column of size 16 named "ID"
                    // gives 32 and "{0,-32}", left-aligned.
                    size = (int)m_tblSchema.Rows[j]["ColumnSize"];
                    size = Math.Max(size, 6);
                    if (m_colTypes[k] == typeof(byte[])) // Multiply by 2 for each byte (to make two hex chars).
                    {
                        // Sizes at or above 0x3FFFFFFF are left undoubled so that size * 2 stays
                        // within int range. The 1024 cap applies either way.
                        if (size < 0x3FFFFFFF) // Cannot multiply further without overflowing.
                            size *= 2;
                    }
                    // If length of column header is greater than column size specified. choose column 
                    // header length as the width for the results window.
                    size = Math.Max(size, m_colNames[k].Length);
                    m_colMaxLengths[k] = Math.Min(size, 1024);

                    // A negative width makes string.Format left-align values of variable length.
                    string fmt = string.Format("{0},{1}", 0, m_colMaxLengths[k] * -1);
                    // Generate the format string..
                    m_colFormatters[k] = "{" + fmt + "}";
                }
                OracleSVCDbg.WriteLine(String.Format(@"Column: ordinal={0}, size={1}, type={2}, ptype={3}", j, m_colMaxLengths[k], m_colTypes[k].ToString(),
                    Enum.Format(typeof(Oracle.DataAccess.Client.OracleDbType), m_colProviderTypes[k], "G")));
            }
            return true;
        }

        ///<summary>
        /// This method prepares and writes the result to the Text editor.
        ///</summary>
        ///<param name="queryCmd">
        /// OracleUILQuery command object used for executing the SQL/PL-SQL 
        ///</param>
        ///<param name="queryData">
        /// OracleUILQueryData object used to wrap the results into.
        ///</param>
        internal override void ProcessResult(OracleUILQueryCommand queryCmd, 
            OracleUILQueryData queryData)
        {
            try
            {
                using (new MethodTracer("OracleUILQueryResult.ProcessResult"))
                {
                    // Stays 0 if reading the options throws, so the row-number column is then left
                    // out.
                    byte bShowRowNum = 0;

                    try
                    {
                        // Get the toolsoptions values.
                        OracleSVCCfg.ReadQueryWindowToolsOptionsValues(out bShowRowNum);
                    }
                    catch (Exception ex)
                    {
                        OracleSVCDbg.WriteLine(ex);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTextQueryResult.ProcessResult",
                            "Exception when processing the results.", 0, ex);
                    }

                    // Row number is not required for SQs other than SELECT.
                    bool bShowRowNumberOption = (bShowRowNum == 1 ? true : false);

                    // Construct auto reset event for synchronization
                    m_autoResetEvent = new AutoResetEvent(false);
                    // Keep track of number of fetched rows
                    int fetchedCounter = 0;
                    // Keep track of number of fetched rows
                    int rowCounter = 0;

                    // Clears any text left in the buffer before this run.
                    m_textResult.Length = 0;

                    m_dr = queryData.QueryDataReader;
                    // No reader means no result set. Only the completion status is sent. Returning
                    // here still runs the finally block, which closes the event.
                    if (m_dr == null)
                    {
                        OracleSVCDbg.WriteLine("Processing result with no resultset.");
                        // The next line is string literal and does not need to be localized.
                        string str1 = OracleSVCRes.GetString(OracleRESStr.MsgCommandCompleted) +
                        "\n\n";     // only use the command completed string without rows affected (as there is no resultset.
                        FireQueryStatusEvent(str1);
                        return;
                    }
                    OracleSVCDbg.WriteLine("Processing result with resultset.");

                    // Put the headers in.
                    m_textResult.Append("\n");
                    // The next two lines are string literals and does not need to be localized.
                    m_textResult.Append(String.Format("{0}\n{1}\n\n", OracleSVCRes.GetString(OracleRESStr.LblCaptionSqlQueryExecuted), queryData.QueryString));
                    // One pass per result set. The schema, header, row count and status are
                    // rebuilt for each set before NextResult advances.
                    do
                    {
                        bool getSchemaTable = GetSchemaTable(bShowRowNumberOption);
                        if (getSchemaTable)
                        {
                            PrepareHeader();
                            rowCounter = 0;
                            int batchCounter = 0; // Keep count of the number of rows fetched between flushes
                            if (m_dr is Oracle.DataAccess.Client.OracleDataReader)
                            {
                                // NOTE:
                                // Use the opaque object of the client data reader, if the reader returned from
                                // the ExecuteQuery call is an instance of the OracleDataReader.
                                // The custom formatters are used only if the Opaque Object is used for retrieval. 
                                Oracle.DataAccess.Client.OracleDataReader or = m_dr as Oracle.DataAccess.Client.OracleDataReader;
                                // State is checked before Read, so once the query leaves
                                // Retrieving no further row is fetched.
                                while (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Retrieving &&
                                    or.Read())
                                {
                                    // The check runs before the next row is processed, so each
                                    // flushed batch holds exactly m_FetchSize rows. The worker
                                    // then blocks until the UI calls ProcessResult(),
                                    // ResetDataReader() or CancelResult.
                                    if (batchCounter == OracleUILQueryResult.m_FetchSize)
                                    {
                                        batchCounter = 0;
                                        if (m_textResult.Length > 0)
                                        {
                                            FireQueryResultEvent(m_textResult.ToString());
                                            m_textResult.Length = 0;
                                        }
                                        // Let the UI thread process the batch and wait on the event.
                                        m_autoResetEvent.WaitOne();
                                        // After waking, Cancelling means the user cancelled. Any
                                        // other state than Retrieving ends the run as an implicit
                                        // cancel.
                                        if (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                                        {
                                            throw new OracleIntEx(OracleIntExType.UserCancel);
                                        }
                                        else
                                            if (queryCmd.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                                            {
                                                throw new OracleIntEx(OracleIntExType.ImplicitCancel);
                                            }
                                    }
                                    batchCounter++;
                                    fetchedCounter++;
                                    rowCounter++;
                                    // Checked again for every row, so a state change between
                                    // batches stops output before this row is formatted.
                                    if (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                                    {
                                        throw new OracleIntEx(OracleIntExType.UserCancel);
                                    }
                                    else
                                        if (queryCmd.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                                        {
                                            throw new OracleIntEx(OracleIntExType.ImplicitCancel);
                                        }
                                    if (bShowRowNumberOption)
                                    {
                                        FormatField(0, String.Format("{0}", rowCounter));
                                    }
                                    int columnNumber = 0;
                                    for (int i = 0; i < or.FieldCount; i++)
                                    {
                                        // bShowRowNum is the raw option byte. A value of 1 shifts
                                        // past the row-number slot and 0 leaves the index
                                        // unchanged.
                                        columnNumber = i + (bShowRowNum);
                                        // Object and Array columns are read with GetValue. All
                                        // other columns are read as provider-specific values
                                        // through GetOracleValue, which FormatField converts back
                                        // with ConvertToValueFromOracleType.
                                        if (m_colProviderTypes[columnNumber] == Oracle.DataAccess.Client.OracleDbType.Object
                                            || m_colProviderTypes[columnNumber] == Oracle.DataAccess.Client.OracleDbType.Array)
                                        {
                                            FormatField(columnNumber, or.GetValue(i));
                                        }
                                        else
                                        {
                                            FormatField(columnNumber, or.GetOracleValue(i));
                                        }
                                    }
                                    m_textResult.Append("\n");
                                } // End of while
                            }
                            else
                            {
                                while (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Retrieving &&
                                    m_dr.Read())
                                {
                                    // Same batching and cancel protocol as the OracleDataReader
                                    // branch above, for readers of any other type.
                                    if (batchCounter == OracleUILQueryResult.m_FetchSize)
                                    {
                                        batchCounter = 0;
                                        if (m_textResult.Length > 0)
                                        {
                                            FireQueryResultEvent(m_textResult.ToString());
                                            m_textResult.Length = 0;
                                        }
                                        // Let the UI thread process the batch and wait on the event.
                                        m_autoResetEvent.WaitOne();
                                        if (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                                        {
                                            throw new OracleIntEx(OracleIntExType.UserCancel);
                                        }
                                        else
                                            if (queryCmd.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                                            {
                                                throw new OracleIntEx(OracleIntExType.ImplicitCancel);
                                            }
                                    }
                                    batchCounter++;
                                    fetchedCounter++;
                                    rowCounter++;
                                    if (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                                    {
                                        throw new OracleIntEx(OracleIntExType.UserCancel);
                                    }
                                    else
                                        if (queryCmd.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                                        {
                                            throw new OracleIntEx(OracleIntExType.ImplicitCancel);
                                        }
                                    if (bShowRowNumberOption)
                                    {
                                        FormatField(0, String.Format("{0}", rowCounter));
                                    }
                                    for (int i = 0; i < m_dr.FieldCount; i++)
                                    {
                                        if (bShowRowNumberOption)
                                        {
                                            FormatField(i + 1, m_dr[i]);
                                        }
                                        else // do not add 1 for "srcField"
                                        {
                                            FormatField(i, m_dr[i]);
                                        }
                                    }
                                    m_textResult.Append("\n");
                                } // End While
                            }

                            // The row total is written only for result sets that produced a
                            // schema, after their last row.
                            m_textResult.Append("\n");
                            m_textResult.Append(String.Format(OracleSVCRes.GetString(OracleRESStr.LblCaptionTotalNumberOfRows), rowCounter));
                            m_textResult.Append("\n");
                        } // End of GetSchemaTable if

                        // Checked after each result set, so a cancel that arrives during the final
                        // batch throws before any status is reported.
                        if (queryCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
                        {
                            throw new OracleIntEx(OracleIntExType.UserCancel);
                        }
                        else
                            if (queryCmd.AsyncQueryCommand.QueryState != QueryStates.Retrieving)
                            {
                                throw new OracleIntEx(OracleIntExType.ImplicitCancel);
                            }

                        // Flushes the rows left over from the last partial batch before the status
                        // message is fired.
                        if (m_textResult.Length > 0)
                        {
                            FireQueryResultEvent(m_textResult.ToString());
                            m_textResult.Length = 0;
                        }

                        // IDataReader returns -1 for RecordsAffected when the statement changes no
                        // rows, such as a SELECT.
                        int rowsAffected = m_dr.RecordsAffected; // Get the status message rows affected count.
                        OracleUILQueryCommandType commandType = queryData.QueryCommandType;
                        switch (commandType)
                        {
                            case OracleUILQueryCommandType.Select:
                                // For a SELECT, a status line is sent only when no rows came back,
                                // for example "0" followed by the rows-affected text.
                                if (rowCounter == 0) // Don't display rows retrieved if queries successful.
                                {
                                    // The next lines are string literals and do not need to be localized.
                                    string str = "\n" + rowCounter + OracleSVCRes.GetString(OracleRESStr.MsgRowsAffected) + "\n";
                                    FireQueryStatusEvent(str); // Fire a query status event for the result.
                                }
                                break;
                            case OracleUILQueryCommandType.At:
                            case OracleUILQueryCommandType.Other:
                            default:
                                // -1 means no count applies, so only the generic completion
                                // message is shown.
                                if (rowsAffected == -1)
                                {
                                    // The next line is string literal and does not need to be localized.
                                    string str2 = "\n" + OracleSVCRes.GetString(OracleRESStr.MsgCommandCompleted) + "\n";
                                    FireQueryStatusEvent(str2);
                                }
                                else
                                {
                                    // The next lines are string literals and do not need to be localized.
                                    string str3 = "\n" + rowsAffected + OracleSVCRes.GetString(OracleRESStr.MsgRowsAffected) + "\n";
                                    FireQueryStatusEvent(str3);
                                }
                                break;
                            // PL/SQL blocks send no status line at all.
                            case OracleUILQueryCommandType.PlsqlBlock: // Do not display rows affected for PL/SQL blocks.
                                break;
                        }
                    } while (m_dr.NextResult());
                    OracleSVCDbg.WriteLine("Rows processed: " + fetchedCounter);
                }//End of Method Tracer
            }
            finally
            {
                // Close the datareader since it is done.
                if (m_dr != null && !m_dr.IsClosed)
                {
                    m_dr.Close();
                    m_dr.Dispose();
                    m_dr = null;
                }
                // Nulling the event after closing it keeps later CancelResult, ProcessResult() and
                // ResetDataReader() calls from touching a closed handle.
                m_autoResetEvent.Close();
                m_autoResetEvent = null;
            }
        }

        /// <summary>
        /// Called after a batch has been consumed, to let the worker fetch the next one.
        /// </summary>
        internal override void ProcessResult()
        {
            if (m_autoResetEvent != null)
                m_autoResetEvent.Set();
        }

        /// <summary>
        /// Releases the waiting worker in the same way as ProcessResult(). The worker then decides
        /// from QueryState whether to continue.
        /// </summary>
        internal override void ResetDataReader()
        {
            if (m_autoResetEvent != null)
                m_autoResetEvent.Set();
        }
    }//End of Class OracleUILTextQueryResult
}//End of namespace OracleVsDevTools
