/*
 * Runs SQL text from a query window against an Oracle connection and sends each statement's
 * outcome to a result renderer whose kind follows the output mode. A caller constructs it with the
 * owning async command, calls Initialize to bind a connection and build the reusable DbCommand and
 * renderer, then calls ExecuteQuery, ExecuteExplainPlan or ExecuteTuneSQL. All three parse the
 * text into statements and go through ExecuteInternal. Plain queries are executed in one pass and
 * rendered in a second, explain plans go through a plan table keyed by a static per-call statement
 * id, tuning goes through an advisor task, and DESC is answered from object metadata. The single
 * DbCommand, the renderer and an optional manual transaction are shared by all of these calls, and
 * user cancellation surfaces as OracleIntEx exceptions.
 */
using System;
using System.Collections;
using System.Text;
using System.Data.Common;
using System.Data;
using System.IO;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;
using System.Collections.Generic;
using System.Threading;
using Oracle.Management.Omo;
using System.Runtime.InteropServices;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Creates its DbCommand and result renderer in Initialize and releases both in Dispose. The
    /// transaction in m_txn is replaced by ResetTransaction, ExecuteCommit and ExecuteRollback.
    /// </summary>
    internal class OracleUILQueryCommand : IDisposable
    {
        #region Constants
        /// <summary>
        /// Prefix for tracer and activity-log source names, joined as CLASS_NAME plus ".Method".
        /// </summary>
        private const string CLASS_NAME = "OracleUILQueryCommand";
        /// <summary>
        /// Header text and column index for the row-number column, internal so other classes in the
        /// assembly can read them.
        /// </summary>
        internal const string m_strHeaderRowNum = "ROW NO.";
        internal const int m_nRowNumberColNum = 0;
        /// <summary>
        /// Name given to the table that DbDataAdapter.Fill creates inside the explain-plan DataSet.
        /// </summary>
        internal const string m_strDataTableName = "TableData";
        private const string m_strDoubleQuote = "\"";
        /// <summary>
        /// Initial LOB and LONG fetch size applied to the command in Initialize, limiting how much
        /// of each such column value is fetched up front.
        /// </summary>
        private const int MaxFetchSize = 4000;
        #endregion

        #region Private fields
        // This is used to keep track of "Explain Plan" statements so as to generate unique statement_id.
        // The statement_id of Explain Plan statements will have this number appended to STMTID.
        // So I can delete them from the plan_table table at the end.
        private static int g_explainPlanStmtId = 1; 

        /// <summary>
        /// Combined delegate of every handler subscribed through UILQueryResultEventHandler. It is
        /// added to each new renderer at the moment that renderer is created.
        /// </summary>
        private OracleUILQueryResultEventHandler aqn;
        /// <summary>
        /// Advisor task created by the most recent tuning run. CancelQuery uses it in TuneSQL mode,
        /// so it must be set before a tuning cancel is requested.
        /// </summary>
        private SQLTuningAdvisorTask m_sqlTuningTask;
        /// <summary>
        /// Renderer that receives rows, messages and exceptions. It is replaced whenever the output
        /// mode changes, so other code must not hold on to an old reference.
        /// </summary>
        private OracleUILQueryResult m_queryResult;
        /// <summary>
        /// Manual transaction on the connection. A null value means auto-commit mode, and
        /// ExecuteCommit and ExecuteRollback use this to decide whether to act or only report.
        /// </summary>
        private DbTransaction m_txn;
        private IAsyncResult m_ar;
        /// <summary>
        /// Directory prepended to @ script names that have no path. It is set by SetScriptFileDir
        /// or taken from the last path-qualified script name, and must end with a separator for the
        /// prefixing to produce a valid path.
        /// </summary>
        private string m_scriptDir;
        /// <summary>
        /// Single command reused for every statement, explain-plan step and DESC lookup. Each step
        /// overwrites its CommandText, so calls on one instance must not overlap.
        /// </summary>
        private DbCommand m_cmd;
        private OracleUILConn m_uilConn;
        /// <summary>
        /// Current output mode. It selects the renderer type and, for SELECT, decides between the
        /// DataSet path (Grid) and the data reader path.
        /// </summary>
        private QueryOutputMode m_mode;
        private OracleUILAsyncQueryCommand m_asyncQueryCmd;
        private DbProvider m_dbProvider;
        #endregion

        #region Public Event
        /// <summary>
        /// Subscriptions use a compare-and-swap loop on aqn instead of a lock. Each pass combines
        /// the handler with the snapshot it read and retries if another thread changed aqn in
        /// between. Initialize and SetQueryOutput copy the current aqn onto a new renderer, so a
        /// handler added later receives results only once a new renderer is created.
        /// </summary>
        public event OracleUILQueryResultEventHandler UILQueryResultEventHandler
        {
            add
            {
                OracleUILQueryResultEventHandler current = aqn;
                OracleUILQueryResultEventHandler del;
                do
                {
                    del = current;
                    // Delegate.Combine returns a new delegate. Delegates are immutable, so the
                    // snapshot in del stays valid for the comparison below.
                    OracleUILQueryResultEventHandler newDel = (OracleUILQueryResultEventHandler)Delegate.Combine(del, value);
                    // CompareExchange stores newDel only if aqn still equals del, and it returns
                    // the value it found. A mismatch means a concurrent change, so the loop
                    // retries with that value.
                    current = Interlocked.CompareExchange<OracleUILQueryResultEventHandler>(ref aqn, newDel, del);
                }
                while (current != del);
            }
            remove
            {
                OracleUILQueryResultEventHandler current = aqn;
                OracleUILQueryResultEventHandler del;
                do
                {
                    del = current;
                    // Delegate.Remove returns null when the last handler is removed, which leaves
                    // aqn empty.
                    OracleUILQueryResultEventHandler newDel = (OracleUILQueryResultEventHandler)Delegate.Remove(del, value);
                    current = Interlocked.CompareExchange<OracleUILQueryResultEventHandler>(ref aqn, newDel, del);
                }
                while (current != del);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The shared command. It is null before Initialize and after Dispose.
        /// </summary>
        public DbCommand OrclCommand
        {
            get { return m_cmd; }
        }
        #endregion

        #region Internal Property
        internal OracleUILConn UILConn
        {
            get { return m_uilConn; }
        }

        public QueryOutputMode QueryMode
        {
            get { return m_mode; }
        }

        internal OracleUILAsyncQueryCommand AsyncQueryCommand
        {
            get { return m_asyncQueryCmd; }
        }

        internal DbProvider DbProvider
        {
            get { return m_dbProvider; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Only records the owning async command, whose state and document view are read during
        /// execution and cancellation. Initialize must run before any Execute method, because the
        /// command and renderer are created there.
        /// </summary>
        public OracleUILQueryCommand(OracleUILAsyncQueryCommand cmd)
        {
            m_asyncQueryCmd = cmd;
        }
        #endregion

        #region Public Methods
        // Binds this command object with the database connection given and
        // initializes application wide db command settings
        public void Initialize(OracleUILConn uilConn)
        {
            m_uilConn = uilConn;
            m_uilConn.SavePw = uilConn.SavePw;

            // Create the provider specific vendor objects 
            m_dbProvider = DbProvider.GetInstance(uilConn.MeltalinConn);

            // Create the initial query result context
            m_queryResult = OracleUILQueryResult.CreateQueryResult(m_mode, m_dbProvider);
            // The renderer receives the handler set as it stands now, so subscribe before calling
            // Initialize if every listener should get results.
            m_queryResult.UILQueryResultEventHandler += aqn;

            // Create command object (except command text)
            m_cmd = m_dbProvider.CreateDbProviderCommand();
            // Command text is set per statement later. CommandType stays Text for the query and
            // explain-plan steps.
            m_cmd.CommandType = CommandType.Text;

            // Set maximum size for fetching LOB data
            m_dbProvider.SetDbProviderCommandInitialLOBFetchSize(m_cmd, MaxFetchSize);
            // LOB and LONG columns get the same MaxFetchSize limit.
            m_dbProvider.SetDbProviderCommandInitialLongFetchSize(m_cmd, MaxFetchSize);

            // Turns off statement caching for this command, whose text is user-supplied and
            // changes on nearly every call.
            m_dbProvider.SetDbProviderCommandAddToStatementCache(m_cmd, false);
        }

        // Set the asynchronous action that got executed for the query result
        public void SetAsyncResult(IAsyncResult ar)
        {
            m_ar = ar;
        }
        public void Dispose()
        {
            // Forwards to Dispose(true), which releases the command and renderer and nulls them,
            // so a second call finds nothing to release.
            Dispose(true);
        }
        #endregion

        #region Protected Methods
        protected void Dispose(bool disposing)
        {
            using (new MethodTracer(CLASS_NAME + ".Dispose"))
            {
                if (disposing)
                {
                    // Each field is nulled after disposal, so a repeated Dispose skips it.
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

        #region Public Execute Query Methods
        /// <summary>
        /// In TuneSQL mode the advisor task is cancelled through the document's connection context.
        /// In any other mode the running command is cancelled and its text cleared. Failures are
        /// logged and swallowed. The renderer is then told to cancel its result whether or not a
        /// command existed.
        /// </summary>
        public void CancelQuery(QueryExecuteMode executeMode)
        {
            using (new MethodTracer(CLASS_NAME + ".CancelQuery"))
            {
                if (m_cmd != null)
                {
                    try
                    {
                        if (executeMode == QueryExecuteMode.TuneSQL)
                        {
                            // in this case OMO:Cancel must be called
                            OracleSVCDbg.Assert(m_sqlTuningTask != null);

                            // we use this call in order to cancel both the SQLTuningAdvisorTask and the SQLTuningAdvisorTaskExecution
                            OracleUILADDMUtils.CancelSQLTuningTask(m_asyncQueryCmd.UIVDocView.UILDocData.ConnCtx, m_sqlTuningTask);
                        }
                        else
                        {
                            m_cmd.Cancel();
                            m_cmd.CommandText = String.Empty;
                        }
                    }
                    catch (Exception e)
                    {
                        OracleSVCDbg.WriteLine("Exception=" + e.Message);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME + ".CancelQuery", String.Format("Exception when canceling the active query: {0}", m_cmd.CommandText), 0, e);
                    }
                }
                // Runs even when m_cmd is null or the cancel attempt failed, so the renderer
                // always learns of the cancel.
                m_queryResult.CancelResult();
            }
        }

        /// <summary>
        /// Does nothing when the mode is unchanged. Otherwise the old renderer is disposed, along
        /// with whatever it held, and a new one of the requested kind is built and given the
        /// current handlers.
        /// </summary>
        public void SetQueryOutput(QueryOutputMode mode)
        {
            using (new MethodTracer(CLASS_NAME + ".CancelQuery"))
            {
                if (m_mode == mode)
                {
                    return;
                }

                OracleSVCDbg.WriteLine("Setting QueryOutputMode to " + mode);
                m_mode = mode;
                if (m_queryResult != null)
                    m_queryResult.Dispose();
                // Relies on m_dbProvider, which only Initialize sets.
                m_queryResult = OracleUILQueryResult.CreateQueryResult(m_mode, m_dbProvider);
                m_queryResult.UILQueryResultEventHandler += aqn;
            }
        }

        public void SetScriptFileDir(string dir)
        {
            m_scriptDir = dir;
        }

        /// <summary>
        /// Disposes any current transaction without calling Commit or Rollback, then starts a new
        /// one when mode is true. Passing false leaves m_txn null, which ExecuteCommit and
        /// ExecuteRollback treat as auto-commit.
        /// </summary>
        public void ResetTransaction(bool mode)
        {
            if (m_txn != null)
            {
                m_txn.Dispose();
                m_txn = null;
            }

            if (mode == true)
            {
                m_txn = m_uilConn.MeltalinConn.BeginTransaction();
            }
        }
        #endregion

        #region Static Utility Methods
        /// <summary>
        /// Classifies a statement by a block check, then by its first lexer token. Text that
        /// StackParser sees as a block is PlsqlBlock when it starts with CREATE and
        /// AnonymousPlSqlBlock otherwise. Next, '@', desc/describe, select/with and the insert,
        /// update and delete keywords map to their own types. Anything else, including text with no
        /// tokens, is Other. Example: 'WITH t AS (...) SELECT ...' lowers to 'with' and becomes
        /// Select.
        /// </summary>
        internal static OracleUILQueryCommandType GetCommandType(String query)
        {
            OracleUILQueryCommandType ctype = OracleUILQueryCommandType.Other;
            List<LexerToken> tokenList = LexerToken.parse(query);

            int tokenCount = tokenList.Count;

            if (tokenCount > 0)
            {
                // The token is lower-cased, so each literal it is later compared with must be
                // lower case to match. The CREATE test ignores case anyway.
                string firstWord = tokenList[0].content.ToLower();
                // The block test runs first, so 'CREATE OR REPLACE PROCEDURE ...' becomes
                // PlsqlBlock rather than Other.
                if (StackParser.IsBlockStatement(0, tokenCount - 1, tokenList))
                {
                    if (firstWord.Equals("CREATE", StringComparison.OrdinalIgnoreCase))
                        ctype = OracleUILQueryCommandType.PlsqlBlock;
                    else
                        ctype = OracleUILQueryCommandType.AnonymousPlSqlBlock;
                }
                else if (firstWord.Equals("@"))
                {
                    ctype = OracleUILQueryCommandType.At;
                }
                else if (firstWord.Equals(m_strDesc1) || firstWord.Equals(m_strDesc2))
                {
                    ctype = OracleUILQueryCommandType.Desc;
                }
                else if (firstWord.Equals("select") || firstWord.Equals("with"))
                {
                    ctype = OracleUILQueryCommandType.Select;
                }
                else if (firstWord.Equals(LazyNode.m_strInsert))
                {
                    ctype = OracleUILQueryCommandType.Insert;
                }
                else if (firstWord.Equals(LazyNode.m_strUpdate))
                {
                    ctype = OracleUILQueryCommandType.Update;
                }
                else if (firstWord.Equals(LazyNode.m_strDelete))
                {
                    ctype = OracleUILQueryCommandType.Delete;
                }
            }
            return ctype;
        }
        #endregion

        #region Dbms_Output Retreival
        /// <summary>
        /// Pulls the lines PL/SQL wrote through DBMS_OUTPUT on the command and sends each one to
        /// the renderer with a trailing newline. Any failure is logged and swallowed, so it does
        /// not reach the caller.
        /// </summary>
        private void GetDbmsOutput()
        {
            try
            {
                string[] dbmsOutputs = m_dbProvider.GetDbProviderCommandDbmsOutput(m_cmd);

                for (int i = 0; i < dbmsOutputs.Length; i++)
                {
                    m_queryResult.ProcessResult(dbmsOutputs[i] + "\n");
                }
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine("**** Exception: " + e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME + ".GetDbmsOutput", "Exception getting the output of DBMS_OUTPUT methods.  Generic Exception", 0, e);
            }
        }
        #endregion

        /// <summary>
        /// When lastQueryOnly is set, only the final parsed statement runs. Otherwise every
        /// statement runs in order.
        /// </summary>
        public void ExecuteQuery(String queryString, bool lastQueryOnly)
        {
            ExecuteInternal(QueryExecuteMode.Query, queryString, lastQueryOnly);
        }

        /// <summary>
        /// Returns the statement split that StackParser produces, without executing anything.
        /// ExecuteInternal uses the same split.
        /// </summary>
        internal ArrayList GetQueries(String queryString)
        {
            ArrayList queries;
            StackParser.ParseQueryString(queryString,out queries);
            return queries;
        }

        /// <summary>
        /// Only one statement is explained: the last one when lastQueryOnly is set, otherwise the
        /// first.
        /// </summary>
        public void ExecuteExplainPlan(string queryString, bool lastQueryOnly)
        {
            ExecuteInternal(QueryExecuteMode.ExplainPlan, queryString, lastQueryOnly);
        }

        /// <summary>
        /// As with explain plan, only one statement is tuned: the last one when lastQueryOnly is
        /// set, otherwise the first.
        /// </summary>
        public void ExecuteTuneSQL(string queryString, bool lastQueryOnly)
        {
            ExecuteInternal(QueryExecuteMode.TuneSQL, queryString, lastQueryOnly);
        }

        /// <summary>
        /// Splits the text, picks the statements to run, binds the command to the connection and
        /// dispatches on executeMode. Running several statements while in Grid mode switches the
        /// instance to Text mode, and that switch persists for later runs. ImplicitCancel is
        /// rethrown as is, UserCancel is rethrown as a fresh instance, and any other OracleIntEx
        /// type ends the call quietly. Other exception types pass through unchanged.
        /// </summary>
        private void ExecuteInternal(QueryExecuteMode executeMode, string queryString, bool lastQueryOnly)
        {
            using (new MethodTracer(CLASS_NAME + ".ExecuteInternal"))
            {

                ArrayList queries;

                StackParser.ParseQueryString(queryString, out queries);

                // Text that parses to no statements returns without touching the command or the
                // renderer.
                if (queries.Count == 0)
                {
                    return;
                }
                ArrayList validQueries;

                if (lastQueryOnly)
                {
                    validQueries = new ArrayList();
                    // Example: 'select 1 from dual; select 2 from dual' with lastQueryOnly set
                    // runs only the second select.
                    validQueries.Add(queries[queries.Count - 1]);
                }
                else
                {
                    validQueries = queries;
                    // The switch happens only when more than one statement runs. A single
                    // statement keeps Grid mode.
                    if (validQueries.Count > 1 && m_mode == QueryOutputMode.Grid)
                    {
                        // We may not be able to display features using a UI Grid. So lets
                        // switch to text mode.
                        SetQueryOutput(QueryOutputMode.Text);
                    }
                }

                try
                {
                    // The command is rebound on every call to the connection object that m_uilConn
                    // currently holds.
                    m_cmd.Connection = m_uilConn.MeltalinConn;
                    if (executeMode == QueryExecuteMode.Query)
                    {
                        ExecuteQueryInternal(validQueries, null);
                    }
                    else if (executeMode == QueryExecuteMode.ExplainPlan)
                    {
                        // validQueries[0] is the last statement when lastQueryOnly is set and the
                        // first statement otherwise.
                        string queryText = validQueries[0].ToString();
                        OracleSVCDbg.WriteLine(String.Format("**** Query=\"{0}\"", queryText));
                        ExecuteExplainPlanInternal(queryText);
                    }
                    else if (executeMode == QueryExecuteMode.TuneSQL)
                    {
                        string queryText = validQueries[0].ToString();
                        OracleSVCDbg.WriteLine(String.Format("**** Query=\"{0}\"", queryText));
                        ExecuteTuneSQLInternal(validQueries[0].ToString());
                    }
                }
                catch (OracleIntEx e)
                {
                    if (e.ExType == OracleIntExType.ImplicitCancel)
                    {
                        // A bare throw keeps the original stack trace.
                        throw;
                    }
                    else if (e.ExType == OracleIntExType.UserCancel)
                    {
                        // Create a new OracleIntEx as we see this exception again in FinishExecuteQueryProc and
                        // there we don't want to properly process Connection
                        throw new OracleIntEx(OracleIntExType.UserCancel);
                    }
                }
            }
        }

        /// <summary>
        /// Works in two passes. The first pass builds an OracleUILQueryData per statement and, for
        /// executable types, creates its data reader, checking the async command's state for a
        /// cancel before each statement. The second pass sets the state to Retrieving, dequeues the
        /// entries in order and renders each one by type.
        /// </summary>
        private void ExecuteQueryInternal(ArrayList queries, string atFile)
        {
            using (new MethodTracer(CLASS_NAME + ".ExecuteQueryInternal"))
            {
                Queue<OracleUILQueryData> gQData = new Queue<OracleUILQueryData>();

                try
                {
                    for (int i = 0; i < queries.Count; i++)
                    {
                        OracleUILQueryData qData = new OracleUILQueryData(queries[i].ToString(), m_uilConn);

                        // Each entry is enqueued before the cancel check, so an entry created just
                        // before a cancel is still disposed by the finally block.
                        gQData.Enqueue(qData);
                        // Cancellation is only checked between statements. A statement already
                        // running is stopped by CancelQuery on the command.
                        if (m_asyncQueryCmd.QueryState == QueryStates.Cancelling)
                        {
                            throw new OracleIntEx(OracleIntExType.UserCancel);
                        }
                        switch (qData.QueryCommandType)
                        {
                            // @ and Desc are not executed in this pass. @ only produces a message
                            // later, and Desc runs its own lookup in the second pass.
                            case OracleUILQueryCommandType.At:
                                break;
                            case OracleUILQueryCommandType.Select:
                            case OracleUILQueryCommandType.Insert:
                            case OracleUILQueryCommandType.Update:
                            case OracleUILQueryCommandType.Delete:
                            case OracleUILQueryCommandType.PlsqlBlock:
                            case OracleUILQueryCommandType.AnonymousPlSqlBlock:
                            case OracleUILQueryCommandType.Other:
                                // Executes the statement through the shared command. The second
                                // pass reads the outcome from qData, including ExecutionException
                                // and, on the reader path, WarningMessage.
                                qData.CreateDataReader(this, m_cmd);

                                break;
                            default:
                                break;
                        }
                    }
                    m_cmd.CommandText = string.Empty;
                    // From here on, the work is only rendering of statements that have already
                    // been executed.
                    m_asyncQueryCmd.QueryState = QueryStates.Retrieving;

                    while (gQData.Count != 0)
                    {
                        OracleUILQueryData qData = gQData.Dequeue();

                        switch (qData.QueryCommandType)
                        {
                            case OracleUILQueryCommandType.At:
                                // @ scripts are reported as unsupported in the query window
                                // instead of being run.
                                m_queryResult.ProcessResult(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedInQueryWindow), qData.QueryString));
                                break;
                            case OracleUILQueryCommandType.Select:
                                // We have major performance issues while performing Databinding with 
                                // source being a DataReader
                                // So to avoid that in the grid mode, we fall back to using a Dataset for grid
                                // and use Data Reader only in text mode.
                                if (m_mode == QueryOutputMode.Grid)
                                {
                                    ProcessResultUsingDataSet(qData);
                                }
                                else
                                {
                                    ProcessResultUsingDataReader(qData);
                                }
                                break;
                            case OracleUILQueryCommandType.Insert:
                            case OracleUILQueryCommandType.Update:
                            case OracleUILQueryCommandType.Delete:
                            case OracleUILQueryCommandType.PlsqlBlock:
                            case OracleUILQueryCommandType.AnonymousPlSqlBlock:
                            case OracleUILQueryCommandType.Other:
                                // DML, PL/SQL and other statements always render through the data
                                // reader path, which also fetches DBMS_OUTPUT for PL/SQL blocks.
                                ProcessResultUsingDataReader(qData);
                                break;

                            // We treat DESC as a special case since we don't
                            // know what the query text is until runtime.

                            case OracleUILQueryCommandType.Desc:
                                // Runs in the second pass after every statement has been executed,
                                // and in queue order, so its output still appears in statement
                                // order.
                                ExecuteDescCommand(qData.QueryString);
                                break;
                        }
                    }
                }
                finally
                {
                    // Cancel any queries we didn't get to.
                    if (gQData.Count > 0)
                    {
                        // Entries still queued after an exception or cancel are disposed here.
                        // Entries already dequeued are not revisited.
                        while (gQData.Count != 0)
                        {
                            gQData.Dequeue().Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-classifies the statement and explains only executable kinds. @ and DESC text produce
        /// no output at all.
        /// </summary>
        private void ExecuteExplainPlanInternal(string queryText)
        {
            using (new MethodTracer(CLASS_NAME + ".ExecuteExplainPlanInternal"))
            {
                OracleUILQueryCommandType cmdType = GetCommandType(queryText);

                switch (cmdType)
                {
                    case OracleUILQueryCommandType.Select:
                    case OracleUILQueryCommandType.Insert:
                    case OracleUILQueryCommandType.Update:
                    case OracleUILQueryCommandType.Delete:
                    case OracleUILQueryCommandType.PlsqlBlock:
                    case OracleUILQueryCommandType.AnonymousPlSqlBlock:
                    case OracleUILQueryCommandType.Other:
                        ExecuteExplainPlanUsingDataSet(cmdType, queryText);
                        break;
                    default:
                        break;
                }
            }
        }

        private void ExecuteTuneSQLInternal(string queryText)
        {
            // Debug-asserts that the advisor run starts on a thread-pool thread.
            OracleSVCDbg.Assert(Thread.CurrentThread.IsThreadPoolThread);

            ExecuteTuneSQLUsingOmo(queryText);
        }

        /// <summary>
        /// Resolves an @ script name to a .sql file, reads the whole file and runs all of its
        /// statements through ExecuteInternal in Query mode, so the output goes to the same
        /// renderer. Provider error number 1013 becomes a UserCancel, other provider errors are
        /// rendered as results, and non-provider errors propagate.
        /// </summary>
        private void ExecuteAtCommand(String atFile)
        {
            using (new MethodTracer(CLASS_NAME + ".ExecuteAtCommand"))
            {
                FileStream fStream = null;

                try
                {
                    // See if the extension is present and verify
                    // that it is .SQL - otherwise assume no
                    // extension
                    String ext;
                    // A name of four characters or fewer always gets the extension appended.
                    // Example: 'emp' becomes 'emp.sql'.
                    if (atFile.Length <= 4)
                    {
                        atFile = atFile + ".sql";
                    }
                    else
                    {
                        ext = atFile.Substring(atFile.Length - 4, 4);
                        // The comparison ignores case: 'run.SQL' is kept as is, while 'run.txt'
                        // becomes 'run.txt.sql'.
                        if (ext.ToLower() != ".sql")
                        {
                            atFile = atFile + ".sql";
                        }
                    }
                    // Check if a path has been given. If one has
                    // then reset the scriptDir to the path from
                    // the target file.
                    int i;
                    // Only a backslash counts as a path separator. Example: 'C:\s\run.sql' sets
                    // m_scriptDir to 'C:\s\', and a later plain 'next' then resolves to
                    // 'C:\s\next.sql'.
                    if ((i = atFile.LastIndexOf('\\')) == -1)
                    {
                        // No path given in filename
                        if (m_scriptDir != null)
                        {
                            // Prepend filename with scriptDir
                            atFile = m_scriptDir + atFile;
                        }
                    }
                    else
                    {
                        // A path was given - reset working directory
                        m_scriptDir = atFile.Substring(0, i + 1);
                    }

                    // Open the file for reading.
                    fStream = new FileStream(atFile, FileMode.Open,
                                  FileAccess.Read);

                    StreamReader strmReader = new StreamReader(fStream);
                    string scriptText = strmReader.ReadToEnd();
                    // CRLF pairs become LF, so the parser receives LF-only line endings.
                    scriptText = scriptText.Replace("\r\n", "\n");
                    // lastQueryOnly is false, so every statement in the script runs, and several
                    // statements in Grid mode switch the output to Text.
                    ExecuteInternal(QueryExecuteMode.Query, scriptText, false);
                }
                catch (Exception ex)
                {
                    if (!m_dbProvider.IsDbProviderException(ex))
                    {
                        throw;
                    }

                    int exceptionNumber = m_dbProvider.GetDbProviderExceptionNumber(ex);

                    // Provider error number 1013 is turned into a UserCancel, so the caller
                    // handles it like a cancel request.
                    if (exceptionNumber == 1013)
                    {
                        throw new OracleIntEx(OracleIntExType.UserCancel);
                    }
                    // Any other provider error is shown in the results instead of aborting the
                    // caller.
                    m_queryResult.ProcessResult(ex);
                }
                finally
                {
                    if (fStream != null)
                    {
                        // Closing the stream here happens on success, failure and cancel alike.
                        fStream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Renders one executed statement. A warning takes precedence over an execution exception,
        /// and results are rendered only when neither is present, which sets isCmdProcessedFully.
        /// An OracleIntEx other than ImplicitCancel is absorbed, and any other exception is logged
        /// and rethrown. For PL/SQL blocks the finally block always fetches DBMS_OUTPUT, so output
        /// written before a failure is still shown, and it adds the completion message only after a
        /// full render. It then disposes queryData.
        /// </summary>
        private void ProcessResultUsingDataReader(OracleUILQueryData queryData)
        {
            using (new MethodTracer(CLASS_NAME + ".ProcessResultUsingDataReader"))
            {
                bool isCmdProcessedFully = false;

                try
                {
                    if (queryData.WarningMessage != null)
                    {
                        m_queryResult.ProcessResult("\n" + queryData.WarningMessage + "\n");
                    }
                    else if (queryData.ExecutionException != null)
                    {
                        m_queryResult.ProcessResult(queryData.ExecutionException);
                    }
                    else
                    {
                        m_queryResult.ProcessResult(this, queryData);
                        isCmdProcessedFully = true;
                    }
                }
                catch (OracleIntEx e)
                {
                    if (e.ExType == OracleIntExType.ImplicitCancel)
                    {
                        throw e;
                    }
                }
                catch (System.Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME + ".ExecuteQueryUsingDataReader", "Exception when executing command(s). ", 0, e);
                    throw;
                }
                finally
                {
                    if (queryData.QueryCommandType == OracleUILQueryCommandType.AnonymousPlSqlBlock
                        || queryData.QueryCommandType == OracleUILQueryCommandType.PlsqlBlock)
                    {
                        // DBMS_OUTPUT is fetched before the completion message, so its lines
                        // appear above it.
                        GetDbmsOutput();
                        if (isCmdProcessedFully)
                        {
                            m_queryResult.ProcessResult("\n" + OracleSVCRes.GetString(OracleRESStr.MsgPlsqlCompleted) + "\n\n");
                        }
                    }
                    // Disposes the entry once it has been dequeued and rendered. The finally block
                    // in ExecuteQueryInternal only covers entries still in the queue.
                    if (queryData != null)
                        queryData.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs the current CommandText through a native OracleSVCSqlplus context instead of the
        /// ADO.NET command. It gets the package's COM interface for the interface GUID, creates a
        /// context from it and echoes the statement. It registers this instance in
        /// ActiveQueryCommands under the context, then executes the text with the connection's
        /// credentials, role and connect string. A nonzero return becomes an exception, every
        /// exception is logged and rethrown, and the context is released in finally.
        /// </summary>
        private void ExecuteQueryUsingSQLPlus()
        {
            IntPtr ctx = IntPtr.Zero;

            try
            {
                Guid IID_ILastCtrl = OracleRESSat.guidOracleInputOutputInterface;

                IntPtr ppMC = IntPtr.Zero;
                IntPtr pMC = Marshal.GetIUnknownForObject(OracleUILGlobal.VSGPkg);
                Marshal.QueryInterface(pMC, ref IID_ILastCtrl, out ppMC);
                // The IUnknown from GetIUnknownForObject holds a reference, which is released once
                // QueryInterface has produced ppMC.
                Marshal.Release(pMC);

                OracleSVCSqlplus.CreateCtx(ppMC, out ctx);

                if (ctx == IntPtr.Zero)
                {
                    // With no context nothing runs. The finally block still calls ReleaseCtx with
                    // IntPtr.Zero.
                    return;
                }

                ProcessResult(String.Format("\n{0}\n{1}\n\n", OracleSVCRes.GetString(OracleRESStr.LblCaptionSqlQueryExecuted), m_cmd.CommandText));

                // The entry is added just before the native call and removed right after it
                // returns, mapping the context to this command while the script runs.
                OracleUILGlobal.VSGPkg.ActiveQueryCommands.Add(ctx, this);

                int retVal = OracleSVCSqlplus.ExecuteScript(ctx, m_uilConn.UserId, m_uilConn.Password, m_uilConn.TnsAlias,
                                                            (int)OracleUILHelper.GetConnectRoleFromPrivilegeType(m_uilConn.Role),
                                                            m_cmd.CommandText, string.Empty,
                                                            m_uilConn.GetMeltalinConnectionString(true), 2, 2, 2);

                OracleUILGlobal.VSGPkg.ActiveQueryCommands.Remove(ctx);

                if (retVal != 0)
                {
                    // Example: a return value of 3 throws an exception whose message is '3'.
                    throw new System.Exception(retVal.ToString());
                }

                ProcessResult("\n");
            }
            catch (System.Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME + ".ExecuteQueryUsingSQLPlus", "Exception when executing command(s). ", 0, e);
                throw;
            }
            finally
            {
                OracleSVCSqlplus.ReleaseCtx(ctx);
                ctx = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Sends text to whichever renderer is current, so the output follows mode changes.
        /// </summary>
        internal void ProcessResult(String output)
        {
            m_queryResult.ProcessResult(output);
        }

        /// <summary>
        /// Grid-mode SELECT rendering. It shows the recorded execution exception if there is one,
        /// otherwise it hands the statement to the renderer. ImplicitCancel is rethrown, other
        /// OracleIntEx values are absorbed, and anything else is logged and rethrown.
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
                    // We propagate this type of exception back.
                    throw e;
                }
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine("**** Exception: " + e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME + ".ProcessResultUsingDataSet", "Exception when executing command(s). ", 0, e);
                throw;
            }
        }

        /// <summary>
        /// Explains one statement under the id 'STMTID' plus the static counter, reads the plan
        /// tree back into a DataSet table and hands it to the renderer with cmdType. On databases
        /// up to 9iR2 it deletes rows with that id before the explain and after reading. Example:
        /// with the counter at 7 the statement runs as Explain Plan set statement_id = 'STMTID7'
        /// for ..., and the counter then moves to 8 even if a step failed.
        /// </summary>
        private void ExecuteExplainPlanUsingDataSet(OracleUILQueryCommandType cmdType, string queryText)
        {
            using (new MethodTracer(CLASS_NAME + ".ExecuteExplainPlanUsingDataSet"))
            {
                DbDataAdapter dAdapt = null;

                try
                {
                    string cleanUpStatementId = string.Empty;
                    // The version comparisons below rely on DatabaseVersion values being ordered
                    // from older to newer releases.
                    DatabaseVersion dBVersion = m_uilConn.GetDBVersionFromMeltalinConn();

                    if (dBVersion <= DatabaseVersion.Ora9iR2)
                    {
                        // The counter restarts at 1 in every process, so older rows can share this
                        // id. They are removed first so the plan read back holds only this
                        // statement.
                        cleanUpStatementId = string.Format("DELETE FROM {0} WHERE {1} = 'STMTID{2}'", PlanTableDDF.TABLE_NAME, PlanTableDDF.STATEMENT_ID, g_explainPlanStmtId.ToString());
                        m_cmd.CommandText = cleanUpStatementId;

                        try
                        {
                            // A failed cleanup is logged and ignored, so the explain still runs.
                            OracleUILHelper.ExecuteNonQuery(m_cmd);
                        }
                        catch (System.Exception e)
                        {
                            OracleSVCDbg.WriteLine(e);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME + ".ExecuteExplainPlanUsingDataSet", "Exception when cleaning up Explain Plan table in an Oracle 9.2.x or earlier versions of database. ", 0, e);
                        }
                    }

                    StringBuilder buf = new StringBuilder();
                    buf.Append("Explain Plan set statement_id = 'STMTID");
                    buf.Append(g_explainPlanStmtId.ToString());
                    buf.Append("' for ");
                    // The statement text is appended unchanged after 'for'.
                    buf.Append(queryText);

                    m_cmd.CommandText = buf.ToString();
                    OracleUILHelper.ExecuteNonQuery(m_cmd);

                    using (DataSet pReturn = new DataSet())
                    {
                        // The builder is emptied and reused for the plan query.
                        buf.Remove(0, buf.Length);
                        buf.Append("SELECT");
                        buf.Append(" ");
                        buf.Append(PlanTableDDF.ID); buf.Append(",");
                        buf.Append(PlanTableDDF.PARENT_ID); buf.Append(",");
                        // OPERATION, OPTIONS and OBJECT_NAME are joined with spaces into a single
                        // column aliased OPERATION.
                        buf.Append(PlanTableDDF.OPERATION); buf.Append("||' '||");
                        buf.Append(PlanTableDDF.OPTIONS); buf.Append("||' '||");
                        buf.Append(PlanTableDDF.OBJECT_NAME); buf.Append(" ");
                        buf.Append("OPERATION"); buf.Append(",");
                        buf.Append(PlanTableDDF.OPTIMIZER); buf.Append(",");
                        buf.Append(PlanTableDDF.COST); buf.Append(",");
                        buf.Append(PlanTableDDF.CARDINALITY); buf.Append(",");
                        buf.Append(PlanTableDDF.BYTES); buf.Append(",");
                        buf.Append(PlanTableDDF.PARTITION_START); buf.Append(",");
                        buf.Append(PlanTableDDF.PARTITION_STOP);
                        // 9iR1 and later add CPU_COST, IO_COST and the access and filter
                        // predicates, and 10g and later also add TIME, so the column set grows
                        // with the version.
                        if (dBVersion >= DatabaseVersion.Ora9iR1)
                        {
                            buf.Append(",");
                            buf.Append(PlanTableDDF.CPU_COST); buf.Append(",");
                            buf.Append(PlanTableDDF.IO_COST); buf.Append(",");
                            buf.Append(PlanTableDDF.ACCESS_PREDICATES); buf.Append(",");
                            buf.Append(PlanTableDDF.FILTER_PREDICATES);
                        }

                        if (dBVersion >= DatabaseVersion.Ora10g)
                        {
                            buf.Append(",");
                            buf.Append(PlanTableDDF.TIME);
                        }


                        buf.Append(" ");
                        buf.Append("FROM"); buf.Append(" ");
                        buf.Append(PlanTableDDF.TABLE_NAME); buf.Append(" ");
                        // CONNECT BY walks from the root row with ID 0 down through PARENT_ID
                        // links, stays within one statement id, and the rows are then ordered by
                        // ID.
                        buf.Append("CONNECT BY prior"); buf.Append(" ");
                        buf.Append(PlanTableDDF.ID); buf.Append("=");
                        buf.Append(PlanTableDDF.PARENT_ID); buf.Append(" ");
                        buf.Append("AND prior"); buf.Append(" ");
                        buf.Append(PlanTableDDF.STATEMENT_ID); buf.Append("=");
                        buf.Append(PlanTableDDF.STATEMENT_ID); buf.Append(" ");
                        buf.Append("START WITH"); buf.Append(" ");
                        buf.Append(PlanTableDDF.ID); buf.Append(" = 0"); buf.Append(" ");
                        buf.Append("AND"); buf.Append(" ");
                        buf.Append(PlanTableDDF.STATEMENT_ID); buf.Append(" = 'STMTID");
                        buf.Append(g_explainPlanStmtId.ToString()); buf.Append("'"); buf.Append(" ");
                        buf.Append("ORDER BY"); buf.Append(" ");
                        buf.Append(PlanTableDDF.ID);

                        m_cmd.CommandText = buf.ToString();
                        // The adapter reads through the same command, so CommandText must hold the
                        // plan query before Fill.
                        dAdapt = m_dbProvider.CreateDbProviderDataAdapter(m_cmd);
                        dAdapt.Fill(pReturn, m_strDataTableName);

                        // Make case sensitive to restore column sensitivity and behavior as used to protect VEF 
                        // against different behavior between Oracle and SQL Server
                        pReturn.CaseSensitive = true;

                        m_queryResult.ProcessResult(cmdType, pReturn);

                        // We cleanup the STMTID we added for just this set of data
                        // only for Oracle versions 9.2 or earlier
                        if (dBVersion <= DatabaseVersion.Ora9iR2)
                        {
                            // Reuses the DELETE text built before the explain. On newer versions
                            // no delete is issued and the plan rows stay in the table.
                            m_cmd.CommandText = cleanUpStatementId;

                            try
                            {
                                OracleUILHelper.ExecuteNonQuery(m_cmd);
                            }
                            catch (System.Exception e)
                            {
                                OracleSVCDbg.WriteLine(e);
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME + ".ExecuteExplainPlanUsingDataSet", "Exception when retrieving Explain Plan results from database. ", 0, e);
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    // Non-provider exceptions are logged and rethrown. Provider exceptions are
                    // traced: 1013 becomes UserCancel and anything else is rendered as a result.
                    if (!m_dbProvider.IsDbProviderException(e))
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME + ".ExecuteExplainPlanUsingDataSet", "Exception when executing command(s). ", 0, e);
                        throw;
                    }

                    int err = m_dbProvider.GetDbProviderExceptionNumber(e);

                    OracleSVCDbg.WriteLine("Exception:  " + e.Message);
                    OracleSVCDbg.WriteLine("ErrorCount: " + m_dbProvider.GetDbProviderExceptionErrors(e).Count);
                    OracleSVCDbg.WriteLine("DataSource: " + m_dbProvider.GetDbProviderExceptionDataSource(e));
                    OracleSVCDbg.WriteLine("Source:     " + e.Source);
                    OracleSVCDbg.WriteLine("Number:     " + err);

                    if (err == 1013)
                    {
                        // if the explain plan query was cancelled, we go back to the ready state ..
                        // so we can still execute queries

                        throw new OracleIntEx(OracleIntExType.UserCancel);
                    }

                    m_queryResult.ProcessResult(e);
                }
                finally
                {
                    // The counter is incremented on every call, success or failure, so the next
                    // explain uses a fresh id. It is static and shared by all instances.
                    g_explainPlanStmtId++;
                    if (dAdapt != null)
                    {
                        dAdapt.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Creates an advisor task for the statement through the document's connection context and
        /// stores it in m_sqlTuningTask, where CancelQuery can reach it. It then runs the task and
        /// renders the returned execution. A null task ends the call with nothing rendered.
        /// </summary>
        internal void ExecuteTuneSQLUsingOmo(String queryText)
        {
            OracleUILDocDataBase uilDocData = m_asyncQueryCmd.UIVDocView.UILDocData;

            // we need to create the TuningTask - but not execute it yet
            m_sqlTuningTask = OracleUILADDMUtils.CreateSTATaskWithSQLStmt(m_asyncQueryCmd.UIVDocView,
                                                                            uilDocData.ConnCtx,
                                                                            0m, 0m, queryText);

            if (m_sqlTuningTask == null)
            {
                return;
            }

            SQLTuningAdvisorTaskExecution result = OracleUILADDMUtils.ExecuteSQLTuningTask(m_asyncQueryCmd.UIVDocView, uilDocData.ConnCtx, m_sqlTuningTask, queryText);

            // The cast to OmoObject selects the renderer overload that takes that type.
            m_queryResult.ProcessResult((OmoObject)result);
        }

        /// <summary>
        /// Static pass-through, so callers without an instance can convert a provider value through
        /// the given DbProvider.
        /// </summary>
        internal static object ConvertToValueFromOracleType(object dataType, DbProvider dbProvider)
        {
            return dbProvider.ConvertToValueFromOracleType(dataType);
        }

        /// <summary>
        /// Renders an exception as a result. A failure while rendering is logged and swallowed, so
        /// this method does not throw from the renderer.
        /// </summary>
        public void ProcessException(Exception e)
        {
            using (new MethodTracer(CLASS_NAME + ".ProcessException"))
            {
                try
                {
                    m_queryResult.ProcessResult(e);
                }
                catch (Exception ex)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME + ".ProcessException", "Exception when processing exceptions", 0, ex);
                }
            }
        }

        /// <summary>
        /// With a transaction open, it commits, reports completion and immediately begins a new
        /// transaction, so later statements stay in manual mode. With no transaction it only posts
        /// a note to the output pane. Errors are logged and rendered through ProcessException
        /// rather than thrown.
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
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME + ".ExecuteCommit", "Exception when processing COMMIT command. ", 0, e);
                ProcessException(e);
            }
        }

        /// <summary>
        /// Mirrors ExecuteCommit but calls Rollback, then opens a new transaction the same way.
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
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME + ".ExecuteRollback", "Exception when processing ROLLBACK command. ", 0, e);
                ProcessException(e);
            }
        }

        // when the user clicks the MoreData button this function is called from the UIL
        // it is on this occasion that records are fetched from the server
        internal void FetchNextSetOfRecords()
        {
            m_queryResult.ProcessResult();
        }

        internal void ResetResultSet()
        {
            // This will ensure that the more data button and te task bar item in the grid are
            // consistent with the data that s dispalyed
            m_asyncQueryCmd.QueryState = QueryStates.Ready;
            m_queryResult.ResetDataReader();
        }

        // this is called when pressing the record mode button on the grid
        // if the mode has changed the relevant member is set
        // the next time that the user executes a query, the mode should be used
        internal void SetOutputMode(QueryOutputMode mode)
        {
            // Same as SetQueryOutput: an unchanged mode is ignored, and a changed mode replaces
            // the renderer at once.
            SetQueryOutput(mode);
        }
        #region DESC Helpers

        /// <summary>
        /// Both spellings are lower case because tokens are lower-cased before they are compared.
        /// </summary>
        const string m_strDesc1 = "desc";
        const string m_strDesc2 = "describe";

        /// <summary>
        /// Reduces a DESC token list to the keyword followed by the tokens from the first
        /// significant one to the last. It drops leading whitespace and trailing whitespace and
        /// semicolons, and keeps whitespace tokens in between. It returns an empty list when the
        /// first token is not desc or describe, or when there is more than one trailing semicolon.
        /// Example: 'desc scott.emp;' gives desc, scott, ., emp.
        /// </summary>
        private List<LexerToken> PreProcessTokenList(List<LexerToken> inList)
        {
            List<LexerToken> outList = new List<LexerToken>();
            // The list must not be empty; CheckValidityOfDescCommand checks the count before
            // calling.
            switch (inList[0].content.Trim().ToLower())
            {
                case m_strDesc1:
                case m_strDesc2:
                    break;
                default:
                    return outList;
            }
            outList.Add(inList[0]);//desc

            // locate the start 
            int start;

            for (start = 1; start < inList.Count; start++)
            {
                if (inList[start].type != Token.WS)
                {
                    break;
                }
            }

            // find the end ( skipping all the trailing ';' and spaces )
            // and count the trailing ';'
            int end;
            int countOfComma = 0;
            for (end = inList.Count - 1; end >= start; end--)
            {
                if (inList[end].type == Token.WS)
                    continue;
                // Each trailing ';' is counted and skipped.
                if (inList[end].type == Token.OPERATION && inList[end].content.Equals(";"))
                {
                    countOfComma++;
                    continue;
                }
                break;
            }

            // desc dept; is valid as well as desc dept - more than one
            // trailing ";" is flagged as an error
            if (countOfComma > 1)
            {
                // Example: 'desc emp;;' has two trailing semicolons and yields an empty list,
                // which the caller reports as usage.
                outList.Clear();
                return outList;
            }

            // (start, end ) defines the range of non whitespace tokens
            for (int i = start; i <= end; i++)
            {
                // If only the keyword was given, end ends up below start and nothing is added,
                // leaving a one-token list.
                outList.Add(inList[i]);
            }

            return outList;
        }

        /// <summary>
        /// Accepts two shapes after preprocessing, desc object and desc schema.object, with no
        /// whitespace around the dot. For these it fills the out names and returns true. Every
        /// other shape returns false with errorMesg left at the usage text, with two exceptions: a
        /// dangling dot ('desc scott.') gets a missing-identifier message, and a database link
        /// ('desc scott.emp@lnk') gets a not-supported message. dblink is always returned empty.
        /// </summary>
        private bool CheckValidityOfDescCommand(string query,
                                                out string schemaName,
                                                out string objectName,
                                                out string dblink,
                                                out string errorMesg)
        {
            schemaName = string.Empty;
            objectName = string.Empty;
            dblink = string.Empty;
            // Usage text is the default message, so every plain false return reports usage.
            errorMesg = OracleSVCRes.GetString(OracleRESStr.MsgDescUsage);

            if (String.IsNullOrEmpty(query))
                return false;
            List<LexerToken> tokenList = LexerToken.ParseWithSpacesWithoutComments(query.Trim());

            if (tokenList.Count == 0)
                return false;
            tokenList = PreProcessTokenList(tokenList);
            if (tokenList.Count == 0)
            {
                return false;
            }

            // A quoted name counts only if it is a complete pair of double quotes.
            if (tokenList.Count == 1 || !IsValidToken(tokenList[1]))
            {
                return false;
            }
            else if (tokenList.Count == 2)
            {
                // Example: 'desc emp' gives objectName 'emp' and leaves schemaName empty, so the
                // default schema is used later.
                objectName = tokenList[1].content;
                return true;
            }
            else if (tokenList.Count == 3)
            {
                if (tokenList[2].content.Equals("."))
                {
                    System.Text.StringBuilder buf = new System.Text.StringBuilder();
                    buf.Append(OracleSVCRes.GetString(OracleRESStr.MsgQueryError))
                        .Append(":")
                        .Append("\r\n");
                    buf.Append(OracleSVCRes.GetString(OracleRESStr.ErrMissingIdentifier));
                    buf.Append("\r\n");
                    errorMesg = buf.ToString();
                }
                return false;
            }

            // token count >= 4

            if (!tokenList[2].content.Equals(".") || !IsValidToken(tokenList[3]))
            {
                return false;
            }

            if (tokenList.Count == 4)
            {
                // Example: 'desc scott.emp' gives schemaName 'scott' and objectName 'emp'.
                objectName = tokenList[3].content;
                schemaName = tokenList[1].content;
                return true;
            }
            else if (tokenList[4].content.Equals("@") && tokenList.Count == 6 && IsValidToken(tokenList[5]))
            {
                // Only the exact form schema.object@link gets this message. Any other extra tokens
                // fall back to usage.
                errorMesg = OracleSVCRes.GetString(OracleRESStr.NoSupportForDbLinkInDesc);
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A null token fails. A double-quoted token passes only if it starts and ends with a quote
        /// and is longer than one character, so a lone quote fails. Every other token type passes.
        /// </summary>
        private bool IsValidToken(LexerToken token)
        {
            if (token == null)
                return false;
            if (token.type == Token.DQUOTED_STRING)
            {
                if (token.content.StartsWith("\"") &&
                    token.content.EndsWith("\"") &&
                    token.content.Length > 1)
                {
                    return true;
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Validates the DESC text and resolves the schema, using the connection's default schema
        /// when none was named and passing flags that tell the metadata lookup which case applies.
        /// It fetches the object's metadata through the shared command and echoes the statement. It
        /// then shows, in this priority, a cyclic-synonym message, an invalid-object error or the
        /// metadata text. Validation failures show their message, and the catch-all handler keeps
        /// every exception from reaching the query loop.
        /// </summary>
        private void ExecuteDescCommand(string query)
        {
            try
            {
                query = query.Trim();
                bool isSchemaNameSpecified = false;
                bool isDefaultSchemaName = true;
                string objectName = string.Empty;
                string schemaName = string.Empty;
                string dblink;
                string errorMesg;

                if (!CheckValidityOfDescCommand(query,
                                                out schemaName,
                                                out objectName,
                                                out dblink,
                                                out errorMesg))
                {
                    ProcessResult(errorMesg);
                    return;
                }

                if (!String.IsNullOrEmpty(schemaName))
                {
                    isSchemaNameSpecified = true;
                    isDefaultSchemaName = false;
                }
                else
                {
                    // The flags keep their not-specified, default values, so the lookup knows the
                    // user did not type this schema.
                    schemaName = this.UILConn.DefaultSchemaName;
                }

                OracleObjectMetaData oraObjMetaData = new OracleObjectMetaData(this.DbProvider, m_cmd, m_uilConn);
                string validity = string.Empty;
                string objectType = string.Empty;
                bool isObjectCyclic = false;
                string consolidatedMsg = oraObjMetaData.GetObjectMetaData(objectName, schemaName, true, isDefaultSchemaName, isSchemaNameSpecified, ref validity, ref objectType, ref isObjectCyclic);
                // The caption and query are echoed after the lookup, so an exception in the lookup
                // skips the echo.
                ProcessResult(String.Format("\n{0}\n{1}\n\n", OracleSVCRes.GetString(OracleRESStr.LblCaptionSqlQueryExecuted), query));
                if (isObjectCyclic)
                {
                    System.Text.StringBuilder buf = new System.Text.StringBuilder();
                    buf.Append(String.Format(OracleSVCRes.GetString(OracleRESStr.CyclicSynonym), objectName))
                        .Append("\r\n");
                    ProcessResult(buf.ToString());
                }
                else if (String.Equals(validity.ToUpper(), "INVALID"))
                {
                    System.Text.StringBuilder buf = new System.Text.StringBuilder();
                    buf.Append(OracleSVCRes.GetString(OracleRESStr.MsgQueryError))
                        .Append(":")
                        .Append("\r\n");
                    buf.Append(OracleSVCRes.GetString(OracleRESStr.ErrObjInvalid));
                    buf.Append("\r\n");
                    ProcessResult(buf.ToString());
                }
                else
                {
                    // An empty metadata message produces no output beyond the echoed query.
                    if (!String.IsNullOrEmpty(consolidatedMsg))
                        ProcessResult(consolidatedMsg);
                }
            }
            catch (Exception e)
            {
                // Exceptions with a null message are swallowed without output or logging.
                if (e.Message != null)
                {
                    System.Text.StringBuilder buf = new System.Text.StringBuilder();
                    buf.Append("\r\n")
                        .Append(OracleSVCRes.GetString(OracleRESStr.MsgQueryError))
                        .Append("\r\n");
                    buf.Append(e.Message);
                    buf.Append("\r\n");
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME + ".ExecuteDescCommand", "Error processing query. ", 0, e);
                    ProcessResult(buf.ToString());
                }
            }
        }
        #endregion

        /// <summary>
        /// Upper-case type category names stored as exact strings, so a case-sensitive match must
        /// use these spellings.
        /// </summary>
        static string[] UserDefinedDataType = 
        {
            "NESTED TABLE",
            "OPAQUE TYPE",
            "OPAQUE/XMLTYPE",  
            "OBJECT",
            "PL/SQL TABLE",
            "PL/SQL RECORD",
            "REF CURSOR",
            "TABLE",
            "TIME" ,          
            "TIME WITH TIME ZONE",
            "UNDEFINED",
            "VARAYING ARRAY",
            "VARRAY",
        };
    }
}
