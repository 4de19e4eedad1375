/*
 * Runs the SQL text of one query window and sends every piece of output to a result object built
 * for the current output mode. ExecuteInternal splits the text into statements and classifies each
 * one by its first token. One shared OracleCommand then runs each statement, an explain plan or a
 * DESC. A tuning run goes through an advisor task instead. Initialize must run before any execute,
 * cancel or result call, because it creates the command and the first result. SetQueryOutput
 * replaces that result whenever the mode changes, and a transaction is held between commits only
 * when the connection is not in auto-commit mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters;
using System.Security.Permissions;
using System.Text;
using Oracle.VsDevTools;
using Oracle.VsDevTools.ManagedLangSvc;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Runs the statements of one query window over a single MELTALIN.NET command and sends output to a
    /// result object that matches the current output mode. It also holds the open transaction when
    /// the connection is not in auto-commit mode.
    /// </summary>
    class OracleUILQueryCommand : IDisposable
    {
        /// <summary>
        /// Caption and column position of a row-number column, kept as internal constants so other
        /// classes in the assembly can read them.
        /// </summary>
        internal const string m_strHeaderRowNum = "ROW NO.";
        internal const int m_nRowNumberColNum = 0;

        /// <summary>
        /// Limit used twice: as the initial LOB and LONG fetch size in Initialize, and as the
        /// longest UDT text kept by ConvertToValueFromOracleType, where a 5000-character UDT string
        /// is cut to its first 4000 characters.
        /// </summary>
        private const int MaxFetchSize = 4000;

        /// <summary>
        /// Name of the DataTable that ExecuteExplainPlanUsingDataSet fills with plan rows.
        /// </summary>
        internal const string m_strDataTableName = "TableData";

        /// <summary>
        /// Backing delegate for the event below. Each new OracleUILQueryResult is given the value
        /// this field holds at that moment, and delegates are immutable, so a handler subscribed
        /// later does not reach a result that already exists. Subscribe before Initialize or
        /// SetQueryOutput.
        /// </summary>
        private OracleUILQueryResultEventHandler oh;

        /// <summary>
        /// Custom accessors that update the delegate without a lock, so subscribers on different
        /// threads cannot lose each other's changes.
        /// </summary>
        public event OracleUILQueryResultEventHandler UILQueryResultEventHandler
        {
          add
          {
            OracleUILQueryResultEventHandler i1, i2;
            do
            {
                i1 = oh;
                OracleUILQueryResultEventHandler i3 = (OracleUILQueryResultEventHandler)Delegate.Combine(i1, value);
                // The swap only happens if the field still holds the delegate read above. If
                // another thread changed it in between, CompareExchange returns that other value,
                // the loop condition fails, and the combine is redone on the fresh value.
                i2 = System.Threading.Interlocked.CompareExchange<OracleUILQueryResultEventHandler>(ref oh, i3, i1);
            }
            while ((object)i2 != (object)i1);
          }
          remove
          {
            OracleUILQueryResultEventHandler i1, i2;
            do
            {
                i1 = oh;
                // Same retry loop as add. Delegate.Remove yields null once the last handler is
                // gone, so the field can become null again.
                OracleUILQueryResultEventHandler i3 = (OracleUILQueryResultEventHandler)Delegate.Remove(i1, value);
                i2 = System.Threading.Interlocked.CompareExchange<OracleUILQueryResultEventHandler>(ref oh, i3, i1);
            }
            while ((object)i2 != (object)i1);
          }
        }

        /// <summary>
        /// Mode in force when the current run started. ResetOutputMode and SetOutputMode go back to
        /// it after a script forced text output.
        /// </summary>
        private QueryOutputMode m_lastMode;
        private bool m_flagModeChanged; // Flag to indicate if the m_mode was changed because of Scripts with more than 1 query
        /// <summary>
        /// True only when the last ExecuteInternal call switched to Text because it had more than
        /// one statement. SetOutputMode clears it when it restores the earlier mode.
        /// </summary>
        internal bool OutputModeChangedImplicitely
        {
            get { return m_flagModeChanged; }
        }

        /// <summary>
        /// Owning asynchronous command. Its QueryState is polled for cancellation and set to
        /// Retrieving, and its document view supplies the connection context for SQL tuning.
        /// </summary>
        private OracleUILAsyncQueryCommand m_asyncQueryCmd;
        internal OracleUILAsyncQueryCommand AsyncQueryCommand
        {
            get { return m_asyncQueryCmd; }
        }

        /// <summary>
        /// Set by ExecuteTuneSQLUsingOmo. CancelQuery in TuneSQL mode asserts it is non-null and
        /// cancels it.
        /// </summary>
        private SQLTuningAdvisorTask m_sqlTuningTask = null;

        /// <summary>
        /// Current output sink. SetQueryOutput disposes it before replacing it, and Dispose
        /// releases it.
        /// </summary>
        private OracleUILQueryResult m_queryResult;
        private OracleUILConn m_uilConn;
        /// <summary>
        /// Single command reused for every statement, explain-plan step and DESC caption. Each use
        /// overwrites CommandText, so it holds only the last text set.
        /// </summary>
        private OracleCommand m_cmd;
        /// <summary>
        /// Non-null only while the connection is used without auto-commit. ExecuteCommit and
        /// ExecuteRollback use its presence to decide whether to act or only print a message.
        /// </summary>
        private OracleTransaction m_txn;
        private IAsyncResult m_ar;
        /// <summary>
        /// Starts at the enum's default value, so Initialize builds its first result for that
        /// default unless SetQueryOutput ran before it.
        /// </summary>
        private QueryOutputMode m_mode;
        /// <summary>
        /// Directory prefix for @ files given without a path. It is joined to the file name as is,
        /// so it must end with a backslash.
        /// </summary>
        private string m_scriptDir;

        /// <summary>
        /// Stores only the owner. The command and result are not created until Initialize.
        /// </summary>
        public OracleUILQueryCommand(OracleUILAsyncQueryCommand cmd)
        {
            m_asyncQueryCmd = cmd;
        }

        /// <summary>
        /// Creates the result for the current mode and a text-type command with no connection yet.
        /// ExecuteInternal attaches the connection on each run, so execute, cancel and result
        /// methods all need this call to have happened first.
        /// </summary>
        public void Initialize(OracleUILConn uilConn)
        {
            m_uilConn = uilConn;
            m_uilConn.SavePw = uilConn.SavePw;

            // Create a new query result
            m_queryResult = OracleUILQueryResult.CreateQueryResult(m_mode);
            // Passes the handlers subscribed so far to the new result.
            m_queryResult.UILQueryResultEventHandler += this.oh;

            m_cmd = new OracleCommand();
            m_cmd.CommandType = CommandType.Text;
            // Caps the first fetch of each LOB and LONG column value at MaxFetchSize with the row.
            m_cmd.InitialLOBFetchSize = MaxFetchSize;
            m_cmd.InitialLONGFetchSize = MaxFetchSize;
            // Keeps ad hoc statements from this window out of the MELTALIN.NET statement cache.
            m_cmd.AddToStatementCache = false;
        }

        /// <summary>
        /// Keeps the handle of the asynchronous operation started for this command.
        /// </summary>
        public void SetAsyncResult(IAsyncResult ar)
        {
            m_ar = ar;
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the command and the current result and sets both to null, so a second call
        /// finds nothing left to release.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the disposing branch does any work. Both fields are null-checked, so Dispose is
        /// safe to call before Initialize or more than once.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            using (new MethodTracer("OracleUILQueryCommand.Dispose"))
            {
                if (disposing)
                {
                    if (m_cmd != null)
                    {
                        m_cmd.Dispose();
                        m_cmd = null;
                    }

                    if (m_queryResult != null)
                    {
                        m_queryResult.Dispose();
                        m_queryResult = null;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Stops the running work. In TuneSQL mode it cancels the advisor task on the document's
        /// connection context; in any other mode it cancels the command and clears its text.
        /// Failures are logged and not thrown. The result is cancelled in every case, so
        /// m_queryResult must already exist.
        /// </summary>
        public void CancelQuery(QueryExecuteMode executeMode)
        {
            using (new MethodTracer("OracleUILQueryCommand.CancelQuery"))
            {
                if (m_cmd != null)
                {
                    try
                    {
                        if (executeMode == QueryExecuteMode.TuneSQL)
                        {
                            OracleSVCDbg.Assert(m_sqlTuningTask != null);
                            OracleUILADDMUtils.CancelSQLTuningTask(m_asyncQueryCmd.UIVDocView.UILDocData.ConnCtx, m_sqlTuningTask);
                        }
                        else
                        {
                            m_cmd.Cancel();
                            // Clearing the text, as ExecuteQueryInternal does after execution,
                            // leaves the command without a statement on the connection.
                            m_cmd.CommandText = string.Empty;
                        }

                    }
                    catch (Exception e)
                    {
                        OracleSVCDbg.WriteLine("Exception=" + e.Message);
                        // If Cancel threw, CommandText still holds the statement being cancelled,
                        // so the log names it.
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.CancelQuery", String.Format("Exception when canceling the active query: {0}", m_cmd.CommandText), 0, e);
                    }
                }

                m_queryResult.CancelResult();
            }
        }

        /// <summary>
        /// Does nothing when the mode is unchanged. Otherwise it disposes the old result, with any
        /// rows it still held, and builds a new result for the mode with the current handlers.
        /// ExecuteInternal calls this to go from Grid to Text for a multi-statement script.
        /// </summary>
        public void SetQueryOutput(QueryOutputMode mode)
        {
            using (new MethodTracer("OracleUILQueryCommand.CancelQuery"))
            {
                if (m_mode == mode)
                {
                    return;
                }

                OracleSVCDbg.WriteLine("Setting QueryOutputMode to " + mode);
                m_mode = mode;

                // Create a new query result
                if (m_queryResult != null)
                {
                    m_queryResult.Dispose();
                }

                m_queryResult = OracleUILQueryResult.CreateQueryResult(m_mode);
                m_queryResult.UILQueryResultEventHandler += oh;
            }
        }

        /// <summary>
        /// Sets the folder used by ExecuteAtCommand for bare file names. For example, a folder
        /// ending in a backslash followed by a.sql gives a full path, while a folder without the
        /// trailing backslash runs the two names together.
        /// </summary>
        public void SetScriptFileDir(string dir)
        {
            m_scriptDir = dir;
        }

        /// <summary>
        /// Disposes any held transaction without calling Commit or Rollback here. When mode is true
        /// it starts a new one, which is how manual-commit mode is entered. MeltalinConn must be
        /// open for BeginTransaction.
        /// </summary>
        public void ResetTransaction(bool mode)
        {
            if (m_txn != null)
            {
                m_txn.Dispose();
                m_txn = null;
            }

            if (mode)
            {
                m_txn = m_uilConn.MeltalinConn.BeginTransaction();
            }
        }

        /// <summary>
        /// Determines the kind of statement the query is
        /// </summary>
        /// <param name="query">INPUTS - Sql query</param>
        /// <returns>OUTPUTS - The command type of the query</returns>
        internal static OracleUILQueryCommandType GetCommandType(String query)
        {
            // Let's tokenize the string
            List<ManagedLangSvc.SqlAndPlsqlParser.LexerToken> tokenList = ManagedLangSvc.SqlAndPlsqlParser.LexerToken.parse(query);
            // A query with no tokens, such as empty or whitespace-only text, falls through as
            // Other.
            int tokenTotal = tokenList.Count;

            if (tokenTotal == 0)
            {
                return OracleUILQueryCommandType.Other;
            }

            // The block test comes before the keyword tests and covers the whole token range, so a
            // text the parser accepts as a PL/SQL block is never classified by its first word.
            if (ManagedLangSvc.SqlAndPlsqlParser.StackParser.IsBlockStatement(0, tokenTotal - 1, tokenList))
            {
                return OracleUILQueryCommandType.PlsqlBlock;
            }

            // Get the very 1st word of the query. No need for capitalized or lower case
            String lexerResult = tokenList[0].content.ToLower();
            if (lexerResult.Equals("@"))
            {
                return OracleUILQueryCommandType.At;
            }

            if (lexerResult.Equals("desc") || lexerResult.Equals("describe"))
            {
                return OracleUILQueryCommandType.Desc;
            }
            
            if (lexerResult.Equals("select") || lexerResult.Equals("with"))
            {
                return OracleUILQueryCommandType.Select;
            }

            // Everything else, including DML and DDL, is Other and is executed through MELTALIN.NET.
            return OracleUILQueryCommandType.Other;
        }

        /// <summary>
        /// Restores the mode saved at the start of the last run whether or not it was changed,
        /// while SetOutputMode restores it only after an implicit switch.
        /// </summary>
        internal void ResetOutputMode()
        {
            this.SetQueryOutput(m_lastMode);
        }

        /// <summary>
        /// Reads server output through an OracleCommand member found by reflection. When the loaded
        /// MELTALIN.NET has no such member, nothing is printed. Errors are only logged, never thrown,
        /// because this runs from a finally block.
        /// </summary>
        private void GetDbmsOutput()
        {
            try
            {
                Type myType = typeof(OracleCommand);
                // The lookup includes non-public instance members, so a GetPlsqlOutput that the
                // provider does not expose publicly is still found.
                System.Reflection.MethodInfo myGetPlsqlOutput = myType.GetMethod("GetPlsqlOutput", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

                if (myGetPlsqlOutput != null)
                {
                    // The result is treated as a string array. If the call returns null, reading
                    // Length throws, and the generic catch below logs it.
                    string[] dbmsOutput = (string[])myGetPlsqlOutput.Invoke(m_cmd, null);


                    for (int i = 0; i < dbmsOutput.Length; i++)
                    {
                        // A newline is added to each line of server output, so each one prints as
                        // its own line in the result.
                        m_queryResult.ProcessResult(dbmsOutput[i] + "\n");
                    }
                }
            }
            catch (OracleException e)
            {
                // The provider error details go to the debug trace, and the exception then goes to
                // the activity log.
                OracleSVCDbg.WriteLine("Exception:  " + e.Message);
                OracleSVCDbg.WriteLine("ErrorCount: " + e.Errors.Count);
                OracleSVCDbg.WriteLine("DataSource: " + e.DataSource);
                OracleSVCDbg.WriteLine("Source:     " + e.Source);
                OracleSVCDbg.WriteLine("Number:     " + e.Number);
                OracleSVCDbg.WriteLine("**** OracleException: " + e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.GetDbmsOutput", "Exception getting the output of DBMS_OUTPUT methods. OracleException", 0, e);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine("**** Exception: " + e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.GetDbmsOutput", "Exception getting the output of DBMS_OUTPUT methods.  Generic Exception", 0, e);
            }
        }

        /// <summary>
        /// Runs the given text as ordinary statements.
        /// </summary>
        public void ExecuteQuery(String queryString, bool lastQueryOnly)
        {
            this.ExecuteInternal(QueryExecuteMode.Query, queryString, lastQueryOnly);
        }

        /// <summary>
        /// Splits text into statements with the same parser as ExecuteInternal, without running
        /// anything.
        /// </summary>
        internal ArrayList GetQueries(string queryString)
        {
            ArrayList queries;
            ManagedLangSvc.SqlAndPlsqlParser.StackParser.ParseQueryString(queryString, out queries);
            return queries;
        }

        /// <summary>
        /// Explains one statement of the text. ExecuteInternal picks the first of the selected
        /// statements.
        /// </summary>
        public void ExecuteExplainPlan(String queryString, bool lastQueryOnly)
        {
            this.ExecuteInternal(QueryExecuteMode.ExplainPlan, queryString, lastQueryOnly);
        }

        /// <summary>
        /// Sends one statement of the text to the SQL tuning advisor.
        /// </summary>
        public void ExecuteTuneSQL(String queryString, bool lastQueryOnly)
        {
            this.ExecuteInternal(QueryExecuteMode.TuneSQL, queryString, lastQueryOnly);
        }

        /// <summary>
        /// Central entry for all three run modes. With lastQueryOnly, only the final parsed
        /// statement is kept, so with three statements only the third runs, is explained or is
        /// tuned. ImplicitCancel is rethrown unchanged and UserCancel as a new exception. Other
        /// OracleIntEx kinds end the call without propagating, and all other exceptions propagate.
        /// </summary>
        private void ExecuteInternal(QueryExecuteMode executeMode, String queryString, bool lastQueryOnly)
        {
            // Saved before any switch below, so a later restore returns to the mode the user had
            // chosen.
            m_lastMode = m_mode;
            m_flagModeChanged = false;

            using (new MethodTracer("OracleUILQueryCommand.ExecuteInternal"))
            {
                ArrayList queries;
                ManagedLangSvc.SqlAndPlsqlParser.StackParser.ParseQueryString(queryString, out queries);

                // Text that parses to no statements produces no output and leaves the mode
                // unchanged.
                if (queries.Count == 0)
                {
                    return;
                }

                ArrayList qs;
                if (lastQueryOnly == true)
                {
                    // If lastQueryOnly, we don't need a loop here
                    qs = new ArrayList();
                    qs.Add(queries[queries.Count - 1]);
                }
                else
                {
                    qs = queries;

                    // If it is more than 1 statement and Mode==Grid, let's switch output to Text 
                    if (qs.Count > 1)
                    {
                        m_flagModeChanged = true;
                        SetQueryOutput(QueryOutputMode.Text);
                    }
                }

                try
                {
                    // Assigned on every run rather than once in Initialize, so the command always
                    // uses the connection's current MeltalinConn.
                    m_cmd.Connection = m_uilConn.MeltalinConn;

                    if (executeMode == QueryExecuteMode.Query)
                    {
                        ExecuteQueryInternal(qs, null);
                    }
                    else if (executeMode == QueryExecuteMode.ExplainPlan)
                    {
                        // Explain plan and tuning only look at the first selected statement.
                        // Without lastQueryOnly, that is the first statement of the whole text.
                        String query = qs[0].ToString();
                        OracleSVCDbg.WriteLine(String.Format("**** Query=\"{0}\"", query));
                        ExecuteExplainPlanInternal(query);
                    }
                    else if (executeMode == QueryExecuteMode.TuneSQL)
                    {
                        String query = qs[0].ToString();
                        OracleSVCDbg.WriteLine(String.Format("**** Query=\"{0}\"", query));
                        ExecuteTuneSQLInternal(qs[0].ToString());
                    }
                }
                catch (OracleIntEx e)
                {
                    // ImplicitCancel is rethrown with its original stack, while a user cancel is
                    // replaced by a fresh exception of the same kind.
                    if (e.ExType == OracleIntExType.ImplicitCancel)
                    {
                        throw;
                    }
                    else if (e.ExType == OracleIntExType.UserCancel)
                    {
                        throw new OracleIntEx(OracleIntExType.UserCancel);
                    }
                }
            }
        }

        /// <summary>
        /// Works in two phases. First it wraps every statement in an OracleUILQueryData and queues
        /// it, running Select, PlsqlBlock and Other statements on the shared command. Then it
        /// dequeues them in order and renders each one. For example, "select ...; desc emp; begin
        /// ... end;" runs the select and the block first, and then prints select rows, DESC output
        /// and block output in script order.
        /// </summary>
        private void ExecuteQueryInternal(ArrayList queries, string atFile)
        {
            using (new MethodTracer("OracleUILQueryCommand.ExecuteQueryInternal"))
            {
                Queue<OracleUILQueryData> resultQueue = new Queue<OracleUILQueryData>();

                try
                {
                    for (int i = 0; i < queries.Count; i++)
                    {
                        // We don't execute statements, which are not one of following 'select, plsql, misc'
                        // This is to avoid problems with SQL*Plus commands, which MELTALIN does not support
                        // @ is not possible to execute in non-SQL*Plus mode
                        // DESC, even though it is supported in MELTALIN, could work without error
                        // however the restuls cannot be displayed. So we ignore it as well.
                        OracleUILQueryData data = new OracleUILQueryData(queries[i].ToString());
                        // Queued before the cancel check, so the finally block can dispose this
                        // item if the run is cancelled.
                        resultQueue.Enqueue(data);

                        // We try to cancel during this loop
                        if (m_asyncQueryCmd.QueryState == QueryStates.Cancelling)
                        {
                            throw new OracleIntEx(OracleIntExType.UserCancel);
                        }

                        OracleUILQueryCommandType iqct = data.QueryCommandType;
                        switch (iqct)
                        {
                            case OracleUILQueryCommandType.Select:
                            case OracleUILQueryCommandType.PlsqlBlock:
                            case OracleUILQueryCommandType.Other:
                                // Runs the statement on the shared command and keeps its reader,
                                // warning or ExecutionException in data for the second phase. At
                                // and Desc items are only queued here.
                                data.CreateDataReader(this, m_cmd);
                                break;
                            
                            default:
                                break;
                        }
                    }

                    // Clear the CommandText so that the MELTALIN cmd is no longer using
                    // the connection. Otherwise, there will be an MELTALIN exception if
                    // we change the IDE timeout preference before execution
                    m_cmd.CommandText = string.Empty;

                    // Next, we retireve & process the result.
                    m_asyncQueryCmd.QueryState = QueryStates.Retrieving;
                    while (resultQueue.Count != 0)
                    {
                        OracleUILQueryData data = resultQueue.Dequeue();
                       
                        // When called from ExecuteInternal, Grid mode only ever comes with a
                        // single statement, because longer scripts were switched to Text first.
                        switch (data.QueryCommandType)
                        {
                            case OracleUILQueryCommandType.At:
                                // @ statements are not run. They only print a not-supported
                                // message containing their text.
                                m_queryResult.ProcessResult(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedInQueryWindow), data.QueryString));
                                break;

                            case OracleUILQueryCommandType.Select:
                                if (m_mode == QueryOutputMode.Grid)
                                {
                                    ProcessResultUsingDataSet(data);
                                }
                                else
                                {
                                    ProcessResultUsingDataReader(data);
                                }
                                break;

                            case OracleUILQueryCommandType.PlsqlBlock:
                            case OracleUILQueryCommandType.Other:
                                // The reader path disposes its item itself after rendering it.
                                ProcessResultUsingDataReader(data);
                                break;

                            case OracleUILQueryCommandType.Desc:
                                ExecuteDescUsingSQLPlus(data);
                                break;
                         }
                     }
                }
                finally
                {
                    // Disposes any items still queued when the loop stopped early, such as after a
                    // cancel or an exception.
                    if (resultQueue.Count > 0)
                    {
                        while (resultQueue.Count != 0)
                        {
                            resultQueue.Dequeue().Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Static counter shared by every instance. It forms the plan-table statement id 'STMTID'
        /// plus the number, such as STMTID1 and then STMTID2, and increases after each explain-plan
        /// attempt, whether it worked or not.
        /// </summary>
        private static int g_explainPlanStmtId = 1;
        /// <summary>
        /// Reclassifies the single statement. Only Select, PlsqlBlock and Other are explained; At
        /// and Desc produce no output at all.
        /// </summary>
        private void ExecuteExplainPlanInternal(string queryText)
        {
            using (new MethodTracer("OracleUILQueryCommand.ExecuteExplainPlanInternal"))
            {
                // Next, we check the query is ultimately supported
                // We don't execute statements, which are not one of following 'select, plsql, misc'
                // This is to avoid problems with SQL*Plus commands, which MELTALIN does not support
                // DESC, even though it is supported in MELTALIN, could work without error
                // however the restuls cannot be displayed. So we ignore it as well.
                OracleUILQueryCommandType iqct = GetCommandType(queryText);
                switch (iqct)
                {
                    case OracleUILQueryCommandType.Select:
                    case OracleUILQueryCommandType.PlsqlBlock:
                    case OracleUILQueryCommandType.Other:
                        ExecuteExplainPlanUsingDataSet(iqct, queryText);
                        break;

                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Asserts that it runs on a thread-pool thread, then delegates to the advisor code.
        /// </summary>
        private void ExecuteTuneSQLInternal(string queryText)
        {
            OracleSVCDbg.Assert(System.Threading.Thread.CurrentThread.IsThreadPoolThread);
            this.ExecuteTuneSQLUsingOmo(queryText);
        }

        /// <summary>
        /// Runs a script file. The name gets ".sql" appended unless its last four characters
        /// already match it case-insensitively: "emp" becomes "emp.sql", "a.SQL" is kept, and
        /// "abc.txt" becomes "abc.txt.sql". The whole file is then run as a multi-statement query.
        /// </summary>
        private void ExecuteAtCommand(String atFile)
        {
            using (new MethodTracer("OracleUILQueryCommand.ExecuteAtCommand"))
            {
                FileStream fs = null;

                try
                {
                    // If the file does not have an extension, let's add '.sql'
                    String ext;
                    // A name of four characters or fewer cannot carry both a stem and ".sql", so
                    // it always gets the extension, and "x.sq" becomes "x.sq.sql".
                    if (atFile.Length <= 4)
                    {
                        atFile = (atFile = atFile + ".sql");
                    }
                    else
                    {
                        ext = atFile.Substring(atFile.Length - 4, 4);
                        if (ext.ToLower() != ".sql")
                        {
                            atFile = (atFile = atFile + ".sql");
                        }
                    }

                    // Now, let's create a filepath so that we can find it
                    // If the file name has a path in it, let's create the path
                    // Otherwise, use the default path
                    int dirInd = atFile.LastIndexOf('\\');
                    if (dirInd == -1)
                    {
                        // The filename does not have a path in it
                        // So we assume it is in the same dir as the calling script
                        if (m_scriptDir != null)
                        {
                            atFile = m_scriptDir + atFile;
                        }
                    }
                    else
                    {
                        // A name that contains a path makes its folder, including the trailing
                        // backslash, the new base for later bare @ names.
                        m_scriptDir = atFile.Substring(0, dirInd + 1);
                    }

                    fs = new FileStream(atFile, FileMode.Open, FileAccess.Read);
                    StreamReader sr = new StreamReader(fs);

                    string fileContent = sr.ReadToEnd();
                    // Line ends are normalized to LF before the text goes to the statement parser.
                    fileContent = fileContent.Replace("\r\n", "\n");

                    // The nested run uses the same command, result and mode handling as a run
                    // typed into the window.
                    ExecuteInternal(QueryExecuteMode.Query, fileContent, false);
                }
                catch (OracleException e)
                {
                    // User canceled
                    if (e.Number == 1013)
                    {
                        throw new OracleIntEx(OracleIntExType.UserCancel);
                    }
                    m_queryResult.ProcessResult(e);
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    if (fs != null)
                    {
                        // The file stream is closed on every path, including cancel.
                        fs.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Processes the result of a query using a Data Reader and disposes
        /// the query data afterwards.
        /// </summary>
        /// <param name="queryData">Query data to be processed</param>
        private void ProcessResultUsingDataReader(OracleUILQueryData queryData)
        {
            using(new MethodTracer("OracleUILQueryCommand.ProcessResultUsingDataReader"))
            {
                bool preStmtExecSucceed = false;
                try
                {
                    // Next, ExecuteReader. If this function returns, then the query is OK.  Otherwise, it is not
                    if (queryData.WarningMessage != null)
                        m_queryResult.ProcessResult("\n" + queryData.WarningMessage + "\n");
                    else if (queryData.ExecutionException != null)
                        m_queryResult.ProcessResult(queryData.ExecutionException);
                    else
                    {

                        // Then, we get its Meta Data so that we can display column names
                        m_queryResult.ProcessResult(this, queryData);
                        // Set only after rendering succeeded; it controls the completion message
                        // below.
                        preStmtExecSucceed = true;
                    }
                }
                catch (OracleIntEx e)
                {
                    // ImplicitCancel is rethrown. Any other OracleIntEx, including a user cancel,
                    // is absorbed here, so the finally block still runs and the next queued
                    // statement is still rendered.
                    if (e.ExType == OracleIntExType.ImplicitCancel)
                    {
                        throw e;
                    }
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.ExecuteQueryUsingDataReader", "Exception when executing command(s). ", 0, e);
                    throw;
                }
                finally
                {
                    // For a PL/SQL block, server output is printed even when the block failed, but
                    // the completion message only appears on success. A block that raised an error
                    // shows the error and then any buffered lines.
                    if (queryData.QueryCommandType == OracleUILQueryCommandType.PlsqlBlock)
                    {
                        GetDbmsOutput();
                        if (preStmtExecSucceed)
                        {
                            m_queryResult.ProcessResult("\n" + OracleSVCRes.GetString(OracleRESStr.MsgPlsqlCompleted) + "\n\n");
                        }
                    }
                    if (queryData != null)
                    {
                        queryData.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Runs the command text through a SQL*Plus context. It gets the package's input/output
        /// interface through COM, creates the context, prints a caption with the text, and runs the
        /// script with the connection's credentials and connection string. A nonzero status becomes
        /// an exception whose message is that status.
        /// </summary>
        private void ExecuteQueryUsingSQLPlus()
        {
            IntPtr pCtx = IntPtr.Zero;
            try
            {
                // get the IOutputInterface
                Guid iid = OracleRESSat.guidOracleInputOutputInterface;
                IntPtr intf;
                IntPtr pUnk = Marshal.GetIUnknownForObject(OracleUILGlobal.VSGPkg);
                Marshal.QueryInterface(pUnk, ref iid, out intf);
                // Releases only the IUnknown reference taken above. The interface pointer from
                // QueryInterface is what the context is created with.
                Marshal.Release(pUnk);

                // Create a SQL*Plus context
                OracleSVCSqlplus.CreateCtx(intf, out pCtx);
                // When no context could be created, nothing is printed and the method returns.
                // ReleaseCtx in finally still runs, with a zero pointer.
                if (pCtx == IntPtr.Zero)
                {
                    return;
                }

                ProcessResult("\n" + OracleSVCRes.GetString(OracleRESStr.LblCaptionSqlQueryExecuted) + "\n" + m_cmd.CommandText + "\n\n");
                // While the script runs, ActiveQueryCommands maps this context to this instance.
                OracleUILGlobal.VSGPkg.ActiveQueryCommands.Add(pCtx, this);
                int status = OracleSVCSqlplus.ExecuteScript(pCtx,
                                                       m_uilConn.UserId,
                                                       m_uilConn.Password,
                                                       m_uilConn.TnsAlias,
                                                       (int)OracleUILHelper.GetConnectRoleFromPrivilegeType(m_uilConn.Role),
                                                       m_cmd.CommandText,
                                                       string.Empty,
                                                       m_uilConn.GetMeltalinConnectionString(true),
                                                       2,
                                                       2,
                                                       2);
                OracleUILGlobal.VSGPkg.ActiveQueryCommands.Remove(pCtx);

                if (status != 0)
                {
                    throw new Exception(status.ToString());
                }

                ProcessResult("\n");
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.ExecuteQueryUsingSQLPlus", "Exception when executing command(s). ", 0, e);
                throw;
            }
            finally
            {
                // Release the resource
                OracleSVCSqlplus.ReleaseCtx(pCtx);
                pCtx = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Same SQL*Plus flow as ExecuteQueryUsingSQLPlus, but runs DESC. The statement text is
        /// first put into CommandText, so the printed caption and the ExecuteDesc call both use it.
        /// </summary>
        private void ExecuteDescUsingSQLPlus(OracleUILQueryData curReader)
        {
            m_cmd.CommandText = curReader.QueryString;

            IntPtr pCtx = IntPtr.Zero;
            try
            {
                // get the IOutputInterface
                Guid iid = OracleRESSat.guidOracleInputOutputInterface;
                IntPtr intf;
                IntPtr pUnk = Marshal.GetIUnknownForObject(OracleUILGlobal.VSGPkg);
                Marshal.QueryInterface(pUnk, ref iid, out intf);
                Marshal.Release(pUnk);

                // Create a SQL*Plus context
                OracleSVCSqlplus.CreateCtx(intf, out pCtx);
                if (pCtx == IntPtr.Zero)
                {
                    return;
                }

                uint depth = 0;
                // The describe depth comes from the tools options and is passed to ExecuteDesc.
                OracleSVCCfg.ReadToolsOptionsDescDepthValue(out depth);

                ProcessResult("\n" + OracleSVCRes.GetString(OracleRESStr.LblCaptionSqlQueryExecuted) + "\n" + m_cmd.CommandText + "\n\n");
                OracleUILGlobal.VSGPkg.ActiveQueryCommands.Add(pCtx, this);
                int status = OracleSVCSqlplus.ExecuteDesc(pCtx, m_uilConn.UserId, m_uilConn.Password, m_uilConn.TnsAlias, (int)OracleUILHelper.GetConnectRoleFromPrivilegeType(m_uilConn.Role), m_cmd.CommandText, m_uilConn.GetMeltalinConnectionString(true), 2, 2, (int)depth, 1, 0);
                OracleUILGlobal.VSGPkg.ActiveQueryCommands.Remove(pCtx);

                if (status != 0)
                {
                    // A nonzero status is logged by the catch below and then propagates, which
                    // stops the remaining items in ExecuteQueryInternal.
                    throw new Exception(status.ToString());
                }

                ProcessResult("\n");
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.ExecuteDescUsingSQLPlus", "Exception when executing command(s). ", 0, e);
                throw;
            }
            finally
            {
                // Release the resource
                OracleSVCSqlplus.ReleaseCtx(pCtx);
                pCtx = IntPtr.Zero;
            }
        }
        /// <summary>
        /// Internal pass-through that writes text to whichever result is current when it is called.
        /// </summary>
        internal void ProcessResult(string output)
        {
            m_queryResult.ProcessResult(output);
        }

        /// <summary>
        /// Grid rendering for a single Select. A stored execution error is shown instead of rows.
        /// ImplicitCancel is rethrown, other OracleIntEx kinds are absorbed, and any other
        /// exception is logged and rethrown.
        /// </summary>
        private void ProcessResultUsingDataSet(OracleUILQueryData queryData)
            {
                try
                {
                    if (queryData.ExecutionException != null)
                    {
                        m_queryResult.ProcessResult(queryData.ExecutionException);
                    }
                    else
                    {
                        m_queryResult.ProcessResult(this, queryData);
                    }
                }
                catch (OracleIntEx e)
                {
                    if (e.ExType == OracleIntExType.ImplicitCancel)
                    {
                        throw e;
                    }
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine("**** Exception: " + e.Message);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.ProcessResultUsingDataSet", "Exception when executing command(s). ", 0, e);
                    throw;
                }               
            }

        /// <summary>
        /// Explains one statement through the plan table. It runs EXPLAIN PLAN under the current
        /// statement id, reads back the plan tree for that id into TableData, and passes the
        /// DataSet to the result. On databases up to version 9.2 it also deletes that id's rows
        /// before and after.
        /// </summary>
        private void ExecuteExplainPlanUsingDataSet(OracleUILQueryCommandType cmdType, string queryText)
        {
            using (new MethodTracer("OracleUILQueryCommand.ExecuteExplainPlanUsingDataSet"))
            {
                OracleDataAdapter oda = null;
                try
                {
                    // Next we clean-up the Explain Plan table
                    String query = String.Empty;
                    // The database version decides both whether cleanup runs and which optional
                    // plan columns are selected.
                    DatabaseVersion dbVer = m_uilConn.GetDBVersionFromMeltalinConn();
    
                    // Cleaning up is only done for Oracle 9.2 and earlier, so we save the extra round trip by checking the DB version
                    if (dbVer <= DatabaseVersion.ORA920)
                    {
                        // Yields, for id 3, DELETE FROM the plan table WHERE the statement id
                        // column = 'STMTID3'. The same text is kept in query for the cleanup after
                        // the read; on later versions query stays empty and is not used.
                        query = String.Format("DELETE FROM {0} WHERE {1} = 'STMTID{2}'", PlanTableDDF.TABLE_NAME, PlanTableDDF.STATEMENT_ID, g_explainPlanStmtId.ToString());

                        m_cmd.CommandText = query;
                        try
                        {
                            // Cleanup failures are only logged, so an old row set under the same
                            // id does not stop the explain.
                            OracleUILHelper.ExecuteNonQuery(m_cmd);
                        }
                        catch (Exception e)
                        {
                            OracleSVCDbg.WriteLine(e);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.ExecuteExplainPlanUsingDataSet", "Exception when cleaning up Explain Plan table in an Oracle 9.2.x or earlier versions of database. ", 0, e);
                        }
                    }

                    // Execute 'Explain Plan for' statement
                    StringBuilder sb = new StringBuilder();
                    sb.Append(@"Explain Plan set statement_id = 'STMTID");
                    sb.Append(g_explainPlanStmtId.ToString());
                    sb.Append(@"' for ");
                    // For id 7 and "select * from emp" this builds: Explain Plan set statement_id
                    // = 'STMTID7' for select * from emp.
                    sb.Append(queryText);

                    m_cmd.CommandText = sb.ToString();
                    OracleUILHelper.ExecuteNonQuery(m_cmd);

                    // Next, let's run Explain Plan statement to get query plan
                    using (DataSet ds = new DataSet())
                    {
                        sb.Remove(0, sb.Length);
                        sb.Append("SELECT");
                        sb.Append(" ");
                        sb.Append(PlanTableDDF.ID);
                        sb.Append(",");
                        sb.Append(PlanTableDDF.PARENT_ID);

                        sb.Append(",");
                        sb.Append(PlanTableDDF.OPERATION);
                        sb.Append("||'");
                        // Include an extra space to separate the keyword Operation with Options/object name i.e. to add space while concatenating
                        sb.Append(" ");
                        // OPERATION, OPTIONS and OBJECT_NAME are joined with single spaces into
                        // one column aliased OPERATION, as in "TABLE ACCESS FULL EMP".
                        sb.Append("'||");

                        sb.Append(PlanTableDDF.OPTIONS);
                        sb.Append("||'");
                        // Include an extra space to separate the keyword Operation with Options/object name i.e. to add space while concatenating
                        sb.Append(" ");
                        sb.Append("'||");

                        sb.Append(PlanTableDDF.OBJECT_NAME);
                        sb.Append(" ");
                        sb.Append("OPERATION"); // computes using the concatenation, like '-----INDEX' as an alias
                        sb.Append(",");

                        sb.Append(PlanTableDDF.OPTIMIZER);
                        sb.Append(",");

                        sb.Append(PlanTableDDF.COST);
                        sb.Append(",");
                        sb.Append(PlanTableDDF.CARDINALITY);
                        sb.Append(",");
                        sb.Append(PlanTableDDF.BYTES);

                        sb.Append(",");
                        sb.Append(PlanTableDDF.PARTITION_START);
                        sb.Append(",");
                        sb.Append(PlanTableDDF.PARTITION_STOP);

                        // Versions from ORA904 on also get CPU cost, IO cost and both predicate
                        // columns, and versions from ORA1001 on also get TIME, so the column count
                        // depends on the server.
                        if (dbVer >= DatabaseVersion.ORA904)
                        {
                            sb.Append(",");
                            sb.Append(PlanTableDDF.CPU_COST);
                            sb.Append(",");
                            sb.Append(PlanTableDDF.IO_COST);
                            sb.Append(",");
                            sb.Append(PlanTableDDF.ACCESS_PREDICATES);
                            sb.Append(",");
                            sb.Append(PlanTableDDF.FILTER_PREDICATES);
                        }

                        if (dbVer >= DatabaseVersion.ORA1001)
                        {
                            sb.Append(",");
                            sb.Append(PlanTableDDF.TIME);
                        }

                        sb.Append(" ");
                        sb.Append("FROM");
                        sb.Append(" ");
                        sb.Append(PlanTableDDF.TABLE_NAME);
                        sb.Append(" ");
                        // The hierarchical query starts at the row with ID 0 for this statement id
                        // and follows parent links within the same statement id. ORDER BY ID then
                        // lists the steps by id.
                        sb.Append("CONNECT BY prior");
                        sb.Append(" ");
                        sb.Append(PlanTableDDF.ID);
                        sb.Append("=");
                        sb.Append(PlanTableDDF.PARENT_ID);
                        sb.Append(" ");
                        sb.Append("AND prior");
                        sb.Append(" ");
                        sb.Append(PlanTableDDF.STATEMENT_ID);
                        sb.Append("=");
                        sb.Append(PlanTableDDF.STATEMENT_ID);
                        sb.Append(" ");
                        sb.Append("START WITH");
                        sb.Append(" ");
                        sb.Append(PlanTableDDF.ID);
                        sb.Append(" = 0");
                        sb.Append(" ");
                        sb.Append("AND");
                        sb.Append(" ");
                        sb.Append(PlanTableDDF.STATEMENT_ID);
                        sb.Append(" = 'STMTID");
                        sb.Append(g_explainPlanStmtId.ToString());
                        sb.Append("'");
                        sb.Append(" ");
                        sb.Append("ORDER BY");
                        sb.Append(" ");
                        sb.Append(PlanTableDDF.ID);

                        m_cmd.CommandText = sb.ToString();
                        oda = new OracleDataAdapter(m_cmd);
                        // Fill runs the plan query on the shared command and loads the rows into
                        // the TableData table.
                        oda.Fill(ds, m_strDataTableName);

                        // We create a case-sensitive DataSet base on the result
                        ds.CaseSensitive = true;

                        m_queryResult.ProcessResult(cmdType, ds);

                        // The second delete removes this id's rows after they have been read,
                        // again only on 9.2 and earlier, and only logs failures.
                        if (dbVer <= DatabaseVersion.ORA920)
                        {
                            m_cmd.CommandText = query;
                            try
                            {
                                OracleUILHelper.ExecuteNonQuery(m_cmd);
                            }
                            catch (Exception e)
                            {
                                OracleSVCDbg.WriteLine(e);
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.ExecuteExplainPlanUsingDataSet", "Exception when retrieving Explain Plan results from database. ", 0, e);
                            }
                        }

                    }
                }
                catch (OracleException e)
                {
                    OracleSVCDbg.WriteLine("Exception:  " + e.Message);
                    OracleSVCDbg.WriteLine("ErrorCount: " + e.Errors.Count);
                    OracleSVCDbg.WriteLine("DataSource: " + e.DataSource);
                    OracleSVCDbg.WriteLine("Source:     " + e.Source);
                    OracleSVCDbg.WriteLine("Number:     " + e.Number);
                    // User canceled
                    if (e.Number == 1013)
                    {
                        throw new OracleIntEx(OracleIntExType.UserCancel);
                    }
                    m_queryResult.ProcessResult(e);
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.ExecuteExplainPlanUsingDataSet", "Exception when executing command(s). ", 0, e);
                    throw;
                }
                finally
                {
                    // To guarantee a unique statement_id, we increment the id by 1 every time we call Explain Plan
                    // The flaw is that if it hit int.MaxValue, int will rollover to negative values, but this does not
                    // seem to have any effect
                    g_explainPlanStmtId++;

                    // We do not have use the results anymore
                    if (oda != null)
                    {
                        oda.Dispose();
                    }           
                }
            }
        }

        /// <summary>
        ///  Creates and executes a SQL tuning advisor task for the query and processes its result.
        /// </summary>
        /// <param name="queryText">Query text to be tuned.</param>
        internal void ExecuteTuneSQLUsingOmo(string queryText)
        {
            // Tune SQL
            OracleUILDocDataBase uildata = m_asyncQueryCmd.UIVDocView.UILDocData;
            m_sqlTuningTask = OracleUILADDMUtils.CreateSTATaskWithSQLStmt(m_asyncQueryCmd.UIVDocView, uildata.ConnCtx, 0, 0, queryText);
            if (m_sqlTuningTask == null)
            {
                return;
            }

            SQLTuningAdvisorTaskExecution staresult = OracleUILADDMUtils.ExecuteSQLTuningTask(m_asyncQueryCmd.UIVDocView, uildata.ConnCtx, m_sqlTuningTask, queryText);

            m_queryResult.ProcessResult((OmoObject)staresult);
        }


        /// <summary>
        ///  Did an implicit conversion to the .NET type
        /// </summary>
        /// <param name="dataType">data type to be converted to .Net type</param>
        /// <returns>returns a mapped .Net data type equivalent to the Oracle type passed in</returns>
        internal static object ConvertToValueFromOracleType(object dataType)
        {
            object value;
            const string nullString = "<NULL>";

            // Because value might be null or <DBNull> about 80% of the time, we should do those 1st
            if (dataType is DBNull)
            {
                value = nullString;
            }
            else if (dataType == null)
            {
                value = nullString;
            }
            else if (dataType is OracleClob)
            {
                OracleClob tempClob = (OracleClob)dataType;
                if (tempClob.IsNull)
                {
                    value = nullString;
                }
                else
                {
                    value = tempClob.Value;
                }
            }
            else if (dataType is OracleBlob)
            {
                OracleBlob tempBlob = (OracleBlob)dataType;
                if (tempBlob.IsNull)
                {
                    value = nullString;
                }
                else
                {
                    // BLOB bytes are rendered by ToHexString rather than returned as a byte array.
                    value = OracleUILTextQueryResult.ToHexString(tempBlob.Value);
                }
            }
            else if (dataType is OracleBFile)
            {
                OracleBFile tempBFile = (OracleBFile)dataType;
                if (tempBFile.IsNull)
                {
                    value = nullString;
                }
                else
                {
                    value = OracleUILTextQueryResult.ToHexString(tempBFile.Value);
                }
            }
            else if (dataType is OracleXmlType)
            {
                OracleXmlType tempXmlType = (OracleXmlType)dataType;
                if (tempXmlType.IsNull)
                {
                    value = nullString; ;
                }
                else
                {
                    value = tempXmlType.Value;
                }
            }
            else if (dataType is OracleBinary)
            {
                OracleBinary tempBinary = (OracleBinary)dataType;
                if (tempBinary.IsNull)
                {
                    value = nullString;
                }
                else
                {
                    value = OracleUILTextQueryResult.ToHexString(tempBinary.Value);
                }
            }
            else if (dataType is OracleDate)
            {
                if (((OracleDate)dataType).IsNull)
                {
                    value = nullString;
                }
                else
                {
                    value = dataType;
                }
            }
            else if (dataType is OracleDecimal)
            {
                if (((OracleDecimal)dataType).IsNull)
                {
                    value = nullString;
                }
                else
                {
                    value = dataType;
                }
            }
            else if (dataType is OracleIntervalDS)
            {
                if (((OracleIntervalDS)dataType).IsNull)
                {
                    value = nullString;
                }
                else
                {
                    value = dataType; ;
                }
            }
            else if (dataType is OracleIntervalYM)
            {
                if (((OracleIntervalYM)dataType).IsNull)
                {
                    value = nullString;
                }
                else
                {
                    value = dataType;
                }
            }
            else if (dataType is OracleRefCursor)
            {
                OracleRefCursor tempRefCursor = (OracleRefCursor)dataType;
                if (tempRefCursor.IsNull)
                {
                    value = nullString;
                }
                else
                {
                    value = dataType;
                }
            }
            else if (dataType is OracleString)
            {
                if (((OracleString)dataType).IsNull)
                {
                    value = nullString;
                }
                else
                {
                    value = dataType;
                }
            }
            else if (dataType is OracleTimeStamp)
            {
                if (((OracleTimeStamp)dataType).IsNull)
                {
                    value = nullString;
                }
                else
                {
                    value = dataType;
                }
            }
            else if (dataType is OracleTimeStampLTZ)
            {
                if (((OracleTimeStampLTZ)dataType).IsNull)
                {
                    value = nullString;
                }
                else
                {
                    value = dataType;
                }
            }
            else if (dataType is OracleTimeStampTZ)
            {
                if (((OracleTimeStampTZ)dataType).IsNull)
                {
                    value = nullString;
                }
                else
                {
                    value = dataType;
                }
            }
            else if (dataType is OracleUdtWrapper)
            {
              // A UDT shows its ToString text. Empty text counts as null, and text longer than
              // MaxFetchSize keeps only its first 4000 characters.
              string s = dataType.ToString();
              if (s.Length > 0)
              {
                if (s.Length > MaxFetchSize)
                  value = s.Substring(0, MaxFetchSize);
                else
                  value = s;
              }
              else
                value = nullString;
            }
            else if (dataType is OracleRef)
            {
                value = (dataType as OracleRef).Value.ToString();
            }
            else
            {
                value = dataType;
            }

            return value;
        }

        /// <summary>
        /// Shows an exception in the current result. Any exception raised while showing it is
        /// logged and not rethrown, so the caller's error handling is not interrupted.
        /// </summary>
        public void ProcessException(Exception e)
        {
            using (new MethodTracer("OracleUILQueryCommand.ProcessException"))
            {
                try
                {
                    m_queryResult.ProcessResult(e);
                }
                catch (Exception ex)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.ProcessException", "Exception when processing exceptions", 0, ex);
                }
            }
        }

        /// <summary>
        /// When a transaction is held, it commits, prints a message and begins a new transaction,
        /// so the window stays in manual-commit mode. With no transaction, nothing is sent to the
        /// server and a notice goes to the output pane. Failures are only logged. If
        /// BeginTransaction fails, m_txn stays null and later commits are treated as auto-commit.
        /// </summary>
        public void ExecuteCommit()
        {
            try
            {
                if (m_txn != null)
                {
                    m_txn.Commit();
                    m_txn.Dispose();
                    m_txn = null;
                    m_queryResult.ProcessResult("Commit Completed");
                    m_txn = m_uilConn.MeltalinConn.BeginTransaction();
                }
                else
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage("Commit Command ignored. Database Connection in Auto-Commit mode");
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.ExecuteCommit", "Exception when processing COMMIT command. ", 0, e);
            }
        }

        /// <summary>
        /// Mirrors ExecuteCommit: it rolls back, prints a message and begins a fresh transaction,
        /// or only prints a notice in auto-commit mode. Failures are only logged.
        /// </summary>
        public void ExecuteRollback()
        {
            try
            {
                if (m_txn != null)
                {
                    m_txn.Rollback();
                    m_txn.Dispose();
                    m_txn = null;

                    m_queryResult.ProcessResult("Rollback Completed");
                    m_txn = m_uilConn.MeltalinConn.BeginTransaction();
                }
                else
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage("Rollback Command ignored. Database Connection in Auto-Commit mode");
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommand.ExecuteRollback", "Exception when processing ROLLBACK command. ", 0, e);
            }
        }

        /// <summary>
        /// As part of the async operation, we execute the query then retrieve data
        /// one screen at a time. If we know that there is still more to retrieve,
        /// we set the status and call FetchNextSetOfRecords to process it
        /// without having to re-execute the query from the database.
        /// </summary>
        internal void FetchNextSetOfRecords()
        {
            // The parameterless call lets the result continue from the reader it already holds,
            // reading the next screen of rows without running the query again.
            m_queryResult.ProcessResult();
        }

        /// <summary>
        /// If we want to re-start from the SQL*Plus window after set the resultSet.
        /// This is important if we want the pagination to work after we clear the windows
        /// </summary>
        internal void ResetResultSet()
        {
            // The state goes back to Ready before the result rewinds its reader, so paging can
            // start over after the window is cleared.
            m_asyncQueryCmd.QueryState = QueryStates.Ready;
            m_queryResult.ResetDataReader();
        }

        /// <summary>
        /// Restores the earlier mode only after an implicit switch to Text, clearing the flag first
        /// so a repeated call does nothing.
        /// </summary>
        internal void SetOutputMode()
        {
            if (m_flagModeChanged == true)
            {
                m_flagModeChanged = false;
                SetQueryOutput(m_lastMode);
            }
        }
    }
}
