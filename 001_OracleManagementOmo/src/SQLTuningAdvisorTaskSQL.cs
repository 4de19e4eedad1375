/*
 * Holds one SQL statement examined by a SQL Tuning Advisor execution; it is filled from a result
 * row by FillSQLStatementData and reaches its execution through Parent. Findings are kept in a
 * collection. Separate counters record how many info and error findings, and how many
 * recommendations of each type, were reported through the On...Added methods. Four explain-plan
 * DataSets are fetched on first access and then cached, each query bound to the execution's task
 * id, to its execution name on 11g and later, and to this statement's object id.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    public class SQLTuningAdvisorTaskSQL : SQLStatement
    {
        decimal m_objectId;
        string m_parsingSchemaName;
        int m_infoFindingCnt;
        int m_errorFindingCnt;
        SQLTuningAdvisorTaskFindingCollection m_findings;

        /// <summary>
        /// A null field means the plan has not been fetched yet; only the getters assign these
        /// fields, so each query runs at most once per object.
        /// </summary>
        DataSet m_OriginalExpPlanDS;
        DataSet m_AdjustedExpPlanDS;
        DataSet m_SQLProfileExpPlanDS;
        DataSet m_IndexExpPlanDS;
        Hashtable m_recTypeMap;         // key=string(recType) value=int(count)

        internal SQLTuningAdvisorTaskSQL(SQLTuningAdvisorTaskExecution execution)
            : base(execution)
        {
            if (execution == null) throw new ArgumentNullException();

            m_objectId = 0;
            m_parsingSchemaName = "";
            m_infoFindingCnt = 0;
            m_errorFindingCnt = 0;
            m_findings = new SQLTuningAdvisorTaskFindingCollection(m_conn.PreserveCase);

            m_OriginalExpPlanDS = null;
            m_AdjustedExpPlanDS = null;
            m_SQLProfileExpPlanDS = null;
            m_IndexExpPlanDS = null;
            m_recTypeMap = new Hashtable();
        }

        public SQLTuningAdvisorTaskExecution Execution
        {
            get
            {
                // Null when the parent is missing or is not a SQLTuningAdvisorTaskExecution;
                // GetExplainPlan needs it to be set.
                SQLTuningAdvisorTaskExecution ex = (Parent == null) ? null : Parent as SQLTuningAdvisorTaskExecution;
                return ex;
            }
        }

        public decimal ObjectId
        {
            get { return m_objectId; }
        }

        public string ParsingSchemaName
        {
            get { return m_parsingSchemaName; }
        }

        public bool HasInfoFinding
        {
            get { return (m_infoFindingCnt > 0) ? true : false; }
        }

        public bool HasErrorFinding
        {
            get { return (m_errorFindingCnt > 0) ? true : false; }
        }

        public SQLTuningAdvisorTaskFindingCollection Findings
        {
            get { return m_findings; }
        }

        public DataSet OriginalExplainPlan
        {
            get
            {
                // The first read runs the plan query, plus the test-execution statistics query on
                // 11g and later; later reads return the same DataSet.
                if (m_OriginalExpPlanDS == null)
                {
                    m_OriginalExpPlanDS = GetExplainPlan(ExplainPlanType.Original);
                }

                return m_OriginalExpPlanDS;
            }
        }

        public DataSet AdjustedExplainPlan
        {
            get
            {
                if (m_AdjustedExpPlanDS == null)
                {
                    m_AdjustedExpPlanDS = GetExplainPlan(ExplainPlanType.Adjusted);
                }

                return m_AdjustedExpPlanDS;
            }
        }

        public DataSet SQLProfileExplainPlan
        {
            get
            {
                if (m_SQLProfileExpPlanDS == null)
                {
                    m_SQLProfileExpPlanDS = GetExplainPlan(ExplainPlanType.SQLProfile);
                }

                return m_SQLProfileExpPlanDS;
            }
        }

        public DataSet IndexExplainPlan
        {
            get
            {
                if (m_IndexExpPlanDS == null)
                {
                    m_IndexExpPlanDS = GetExplainPlan(ExplainPlanType.Index);
                }

                return m_IndexExpPlanDS;
            }
        }

        /// <summary>
        /// Returns false for a type that was never reported, and because counts are only
        /// incremented, any stored entry is at least 1. A null recType throws from
        /// Hashtable.ContainsKey.
        /// </summary>
        public bool HasRecommendationType(string recType)
        {
            if (m_recTypeMap.ContainsKey(recType))
            {
                int cnt = (int)m_recTypeMap[recType];
                return (cnt > 0);
            }
            else
            {
                return false;
            }
        }

        internal override void FillSQLStatementData(OracleDataReader dataReader)
        {
            base.FillSQLStatementData(dataReader);

            // OBJECT_ID is cast straight to decimal, so the column must not be null; a null
            // PARSING_SCHEMA_NAME becomes empty.
            m_objectId = (decimal)dataReader["OBJECT_ID"];

            object tmpObj = dataReader["PARSING_SCHEMA_NAME"];
            m_parsingSchemaName = (tmpObj is System.DBNull) ? "" : (string)tmpObj;
        }

        internal void OnInfoFindingAdded()
        {
            m_infoFindingCnt++;
        }

        internal void OnErrorFindingAdded()
        {
            m_errorFindingCnt++;
        }

        /// <summary>
        /// The first report of a type stores 1 and each later report adds 1, so reporting type A
        /// three times leaves A mapped to 3.
        /// </summary>
        internal void OnRecommendationAdded(string recType)
        {
            if (m_recTypeMap.ContainsKey(recType))
            {
                int cnt = (int)m_recTypeMap[recType];
                m_recTypeMap[recType] = cnt + 1;
            }
            else
            {
                m_recTypeMap[recType] = 1;
            }
        }

        DataSet GetExplainPlan(ExplainPlanType expPlanType)
        {
            OracleDataAdapter oracleDataAdapter = null;
            OracleCommand cmd = null;
            string sqlStr = null;

            try
            {
                DataSet dataSet = new DataSet();
                // Makes string comparisons within the DataSet's tables case-sensitive.
                dataSet.CaseSensitive = true;

                // 1st table
                sqlStr = SQLTuningAdvisorTaskExecSQLContainer.GetExplainPlanSQL(m_conn.DBVersion, Execution.UseDBAView, expPlanType);

                cmd = new OracleCommand(sqlStr);
                cmd.Connection = m_conn.GetConnection();
                cmd.CommandType = CommandType.Text;
                // The command bypasses the statement cache and binds parameters by name, so the
                // order in which they are added does not matter and the 10g query text can leave
                // out EXECUTION_NAME. InitialLONGFetchSize sets how much LONG column data is
                // fetched along with each row.
                cmd.AddToStatementCache = false;
                cmd.InitialLONGFetchSize = Utils.InitLongFetchSize;
                cmd.BindByName = true;

                cmd.Parameters.Add(new OracleParameter("TASK_ID", OracleDbType.Decimal, Execution.TaskId, ParameterDirection.Input));

                // An execution name exists only from 11g on; versions before 10g are rejected
                // before any query runs.
                if (m_conn.DBVersion >= DatabaseVersion.Ora11g)
                {
                    cmd.Parameters.Add(new OracleParameter("EXECUTION_NAME", OracleDbType.Varchar2, Execution.Name, ParameterDirection.Input));
                }
                else if (m_conn.DBVersion < DatabaseVersion.Ora10g)
                {
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
                }

                cmd.Parameters.Add(new OracleParameter("OBJECT_ID", OracleDbType.Decimal, m_objectId, ParameterDirection.Input));

                oracleDataAdapter = new OracleDataAdapter(cmd);
                string tblName = expPlanType.ToString() + "ExpPlanTab";  // "OriginalExpPlanTab", "AdjustedExpPlanTab", etc
                oracleDataAdapter.Fill(dataSet, tblName);
                // The adapter and command are released after each table so the next query builds
                // fresh ones, and the finally block releases them if a query throws partway
                // through.
                oracleDataAdapter.Dispose();
                cmd.Parameters.Clear();
                cmd.Dispose();

                // 2nd table (TEST_EXECUTE_STATS)
                if (m_conn.DBVersion >= DatabaseVersion.Ora11g)
                {
                    // The test-execution statistics become a second table only on 11g and later;
                    // on 10g the DataSet holds just the plan table.
                    sqlStr = SQLTuningAdvisorTaskExecSQLContainer.GetTestExecStatsSQL(m_conn.DBVersion, Execution.UseDBAView, expPlanType);

                    cmd = new OracleCommand(sqlStr);
                    cmd.Connection = m_conn.GetConnection();
                    cmd.CommandType = CommandType.Text;
                    cmd.AddToStatementCache = false;
                    cmd.InitialLONGFetchSize = Utils.InitLongFetchSize;
                    cmd.BindByName = true;

                    cmd.Parameters.Add(new OracleParameter("TASK_ID", OracleDbType.Decimal, Execution.TaskId, ParameterDirection.Input));
                    cmd.Parameters.Add(new OracleParameter("EXECUTION_NAME", OracleDbType.Varchar2, Execution.Name, ParameterDirection.Input));
                    cmd.Parameters.Add(new OracleParameter("OBJECT_ID", OracleDbType.Decimal, m_objectId, ParameterDirection.Input));

                    oracleDataAdapter = new OracleDataAdapter(cmd);
                    string tblName2 = expPlanType.ToString() + "TestExecStatsTab";  // "OriginalTestExecStatsTab", "AdjustedTestExecStatsTab", etc
                    oracleDataAdapter.Fill(dataSet, tblName2);
                    oracleDataAdapter.Dispose();
                    cmd.Parameters.Clear();
                    cmd.Dispose();
                }
                else if (m_conn.DBVersion < DatabaseVersion.Ora10g)
                {
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
                }

                return dataSet;
            }
            catch (OracleException err)
            {
                // Provider errors are rewrapped as OmoException, while an OmoException for an
                // unsupported version passes through unchanged.
                throw new OmoException(err);
            }
            finally
            {
                if (oracleDataAdapter != null) oracleDataAdapter.Dispose();
                if (cmd != null) { cmd.Parameters.Clear(); cmd.Dispose(); }
            }
        }
    }
}
