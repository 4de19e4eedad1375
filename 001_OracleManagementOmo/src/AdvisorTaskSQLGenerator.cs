/*
 * Builds the PL/SQL blocks for SQL tuning advisor tasks. Each method copies a constant template,
 * fills in its <TOKEN> placeholders with string Replace, and returns the text as the single
 * element of an ArrayList. The base generator returns null from every method, so only the derived
 * class produces statements. Values placed inside quoted literals go through EscapeLiteral, while
 * :SQL_TEXT is left as a bind placeholder for the executing code to supply. The template chosen
 * depends on the connection's database version: 11g adds an execution name and description, and
 * 10g Release 1 sets parameters through a different package.
 */
using System;
using System.Diagnostics;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Every method here returns null, so a caller that reaches the base generator gets no
    /// statement list at all.
    /// </summary>
    class AdvisorTaskSQLGenerator: OmoSQLGenerator
    {
        internal AdvisorTaskSQLGenerator()
        {
        }

        internal override ArrayList GetCreateSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
        {
            return null;
        }

        internal override ArrayList GetAlterSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
        {
            return null;
        }

        internal virtual ArrayList GetRenameSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName, string newTaskName)
        {
            return null;
        }

        internal virtual ArrayList GetDropSQLs(OmoObject obj, bool checkRequired)
        {
            return null;
        }

        internal virtual ArrayList GetExecuteSQLs(OmoObject obj, bool checkRequired, string execName, string execDesc)
        {
            return null;
        }

        internal virtual ArrayList GetPauseSQLs(OmoObject obj, bool checkRequired)
        {
            return null;
        }

        internal virtual ArrayList GetResumeSQLs(OmoObject obj, bool checkRequired)
        {
            return null;
        }

        internal virtual ArrayList GetCancelSQLs(OmoObject obj, bool checkRequired)
        {
            return null;
        }

        internal virtual ArrayList GetResetSQLs(OmoObject obj, bool checkRequired)
        {
            return null;
        }
    }

    class SQLTuningAdvisorTaskSQLGenerator : AdvisorTaskSQLGenerator
    {
        /// <summary>
        /// Used when a task is built from a SQL id over a snapshot range. &lt;PARAMETERS&gt; sits
        /// after the create call inside the same block, so each parameter call acts on the task
        /// that the call has just created.
        /// </summary>
        private const string CreateFromSQLIdSQL =
@"DECLARE
retval VARCHAR2(255);
BEGIN
  retval := DBMS_SQLTUNE.CREATE_TUNING_TASK(begin_snap => <BEGIN_SNAPSHOT>,
                                            end_snap => <END_SNAPSHOT>,
                                            sql_id => '<SQL_ID>',
                                            task_name => '<TASK_NAME>',
                                            description => '<DESCRIPTION>');
<PARAMETERS>
END;";
        /// <summary>
        /// sql_text is a bind variable, not a substituted literal, so GetCreateSQLs never inserts
        /// the SQL text itself.
        /// </summary>
        private const string CreateFromSQLTextSQL =
@"DECLARE
retval VARCHAR2(255);
BEGIN
  retval := DBMS_SQLTUNE.CREATE_TUNING_TASK(sql_text => :SQL_TEXT,
                                            task_name => '<TASK_NAME>',
                                            description => '<DESCRIPTION>');
<PARAMETERS>
END;";
        private const string CreateFromSTSSQL =
@"DECLARE
retval VARCHAR2(255);
BEGIN
  retval := DBMS_SQLTUNE.CREATE_TUNING_TASK(sqlset_name => '<SQLSET_NAME>',
                                            task_name => '<TASK_NAME>',
                                            description => '<DESCRIPTION>',
                                            sqlset_owner => '<SQLSET_OWNER>');
<PARAMETERS>
END;";
        /// <summary>
        /// Each parameter template ends with a line break, so concatenating several of them puts
        /// one call on each line of the block.
        /// </summary>
        private const string ParameterSQL =
@"    DBMS_SQLTUNE.SET_TUNING_TASK_PARAMETER('<TASK_NAME>',
                                           '<PARAM_NAME>',
                                           '<PARAM_VALUE>');
";
        /// <summary>
        /// Chosen only for 10g Release 1, where parameters are set through DBMS_ADVISOR rather than
        /// DBMS_SQLTUNE.
        /// </summary>
        private const string ParameterSQL10gR1 =
@"    DBMS_ADVISOR.SET_TASK_PARAMETER('<TASK_NAME>',
                                    '<PARAM_NAME>',
                                    '<PARAM_VALUE>');
";
        private const string DropSQLTuningAdvisorTaskSQL =
@"BEGIN
  DBMS_SQLTUNE.DROP_TUNING_TASK('<TASK_NAME>');
END;";
        /// <summary>
        /// Used only on 11g and later; ExecuteSQL10g below takes just the task name.
        /// </summary>
        private const string ExecuteSQL =
@"BEGIN
  DBMS_SQLTUNE.EXECUTE_TUNING_TASK(task_name => '<TASK_NAME>',
                                   execution_name => '<EXECUTION_NAME>',
                                   execution_desc => '<EXECUTION_DESC>');
END;";
        private const string ExecuteSQL10g =
@"BEGIN
  DBMS_SQLTUNE.EXECUTE_TUNING_TASK(task_name => '<TASK_NAME>');
END;";
        private const string PauseSQL =
@"BEGIN
  DBMS_SQLTUNE.INTERRUPT_TUNING_TASK('<TASK_NAME>');
END;";
        private const string ResumeSQL =
@"BEGIN
  DBMS_SQLTUNE.RESUME_TUNING_TASK('<TASK_NAME>');
END;";
        private const string CancelSQL =
@"BEGIN
  DBMS_SQLTUNE.CANCEL_TUNING_TASK('<TASK_NAME>');
END;";
        private const string ResetSQL =
@"BEGIN
  DBMS_SQLTUNE.RESET_TUNING_TASK('<TASK_NAME>');
END;";

        internal SQLTuningAdvisorTaskSQLGenerator()
        {
        }

        /// <summary>
        /// Doubles single quotes so the value can be placed inside a SQL string literal
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            // Null stays null, and string.Replace with a null replacement removes the token, so a
            // null name ends up as ''. For example, O'Brien becomes O''Brien and stays a single
            // literal.
            return (value == null) ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Picks one of three templates. If IsSQLText is set and SQLId is non-empty, the task is
        /// built from the SQL id and the snapshot range. If IsSQLText is set without a SQLId, the
        /// task uses the SQL text bind. Otherwise it uses the SQL tuning set named by SQLObject and
        /// owned by SQLSchema. checkRequired validates only the inputs that the chosen branch uses.
        /// </summary>
        internal ArrayList GetCreateSQLs(SQLTuningAdvisorTask task, bool checkRequired, decimal begin_snapshot, decimal end_snapshot)
        {
            if (checkRequired)
            {
                Utils.CheckStringParam("Name", task.InternalName);
            }

            string description = task.Description;
            // A null description becomes empty, so the template receives description => ''.
            if (description == null)
            {
                description = string.Empty;
            }

            string SQL = null;
            if (task.IsSQLText && task.SQLId != null && 0 < task.SQLId.Length)
            {
                if (checkRequired)
                {
                    Utils.CheckStringParam("SQLId", task.SQLId);
                }
                
                SQL = CreateFromSQLIdSQL;
                // The snapshot numbers go in unquoted as numeric arguments; begin_snapshot 120
                // yields begin_snap => 120.
                SQL = SQL.Replace("<BEGIN_SNAPSHOT>", begin_snapshot.ToString());
                SQL = SQL.Replace("<END_SNAPSHOT>", end_snapshot.ToString());
                SQL = SQL.Replace("<SQL_ID>", EscapeLiteral(task.SQLId));
            }
            else if (task.IsSQLText)
            {
                if (checkRequired)
                {
                    Utils.CheckStringParam("SQLObject", task.SQLObject);
                }
                SQL = CreateFromSQLTextSQL;
            }
            else
            {
                if (checkRequired)
                {
                    Utils.CheckStringParam("SQLObject", task.SQLObject);
                    Utils.CheckStringParam("SQLSchema", task.SQLSchema);
                }
                SQL = CreateFromSTSSQL;
                SQL = SQL.Replace("<SQLSET_NAME>", EscapeLiteral(task.SQLObject));
                SQL = SQL.Replace("<SQLSET_OWNER>", EscapeLiteral(task.SQLSchema));

            }

            // The task name and description tokens appear in all three templates, so they are
            // replaced once after the branch.
            SQL = SQL.Replace("<TASK_NAME>", EscapeLiteral(task.Name));
            SQL = SQL.Replace("<DESCRIPTION>", EscapeLiteral(description));

            string parameters = string.Empty;
            // Each parameter adds one call to the block. Two parameters give two SET calls, and
            // none leaves the block holding only the create call. The version check sits inside
            // the loop, so a pre-10g connection throws here only when the task has at least one
            // parameter.
            foreach (AdvisorTaskParameter param in task.Parameters)
            {
                if (checkRequired)
                {
                    Utils.CheckStringParam("Name", param.InternalName);
                }

                string paramValue = param.Value;
                if (paramValue == null)
                {
                    paramValue = string.Empty;
                }

                string parameterSQL = null;
                // Version 10gR2 and later uses DBMS_SQLTUNE, 10gR1 uses DBMS_ADVISOR, and anything
                // older is rejected.
                if (task.m_conn.DBVersion >= DatabaseVersion.Ora10gR2)
                {
                    parameterSQL = ParameterSQL;
                }
                else if (task.m_conn.DBVersion >= DatabaseVersion.Ora10g)
                {
                    parameterSQL = ParameterSQL10gR1;
                }
                else
                {
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
                }
                parameterSQL = parameterSQL.Replace("<TASK_NAME>", EscapeLiteral(task.Name));
                parameterSQL = parameterSQL.Replace("<PARAM_NAME>", EscapeLiteral(param.Name));
                parameterSQL = parameterSQL.Replace("<PARAM_VALUE>", EscapeLiteral(paramValue));
                parameters += parameterSQL;
            }

            SQL = SQL.Replace("<PARAMETERS>", parameters);
            // Normalises the line endings of the verbatim templates so the block sent to the
            // server uses "\n" only.
            SQL = SQL.Replace("\r\n", "\n");
            {
                ArrayList SQLList = new ArrayList();
                SQLList.Add(SQL);
                return SQLList;
            }
        }

        /// <summary>
        /// In debug builds, Debug.Assert(false) stops here; in release builds the call returns
        /// null.
        /// </summary>
        internal override ArrayList GetAlterSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
        {
            System.Diagnostics.Debug.Assert(false);
            return null;
        }

        internal override ArrayList GetRenameSQLs(OmoObject obj, bool checkRequired, 
            bool appendSchemaName, string newTaskName)
        {
            System.Diagnostics.Debug.Assert(false);
            return null;
        }

        internal override ArrayList GetDropSQLs(OmoObject obj, bool checkRequired)
        {
            // The as cast requires obj to be a SQLTuningAdvisorTask, because task.Name is read
            // below without a null check.
            SQLTuningAdvisorTask task = obj as SQLTuningAdvisorTask;
            if (checkRequired)
            {
                Utils.CheckStringParam("Name", obj.InternalName);
            }

            string SQL = DropSQLTuningAdvisorTaskSQL;
            SQL = SQL.Replace("<TASK_NAME>", EscapeLiteral(task.Name));
            SQL = SQL.Replace("\r\n", "\n");

            ArrayList SQLList = new ArrayList();
            SQLList.Add(SQL);

            return SQLList;
        }

        internal override ArrayList GetExecuteSQLs(OmoObject obj, bool checkRequired, string execName, string execDesc)
        {
            SQLTuningAdvisorTask task = obj as SQLTuningAdvisorTask;
            // With checkRequired, 11g and later also require a non-empty execName. Before 10g the
            // method throws here, and it throws again at the version branch even when no check is
            // requested.
            if (checkRequired)
            {
                Utils.CheckStringParam("Name", obj.InternalName);
                if (task.m_conn.DBVersion >= DatabaseVersion.Ora11g)
                {
                    Utils.CheckStringParam("execName", execName);
                }
                else if (task.m_conn.DBVersion < DatabaseVersion.Ora10g)
                {
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
                }
            }

            // A null description becomes an empty literal; on versions before 11g it is not used
            // at all.
            if (execDesc == null)
            {
                execDesc = string.Empty;
            }

            string SQL = null;
            // On 10g and 10gR2, execName and execDesc are ignored because that template takes only
            // the task name.
            if (task.m_conn.DBVersion >= DatabaseVersion.Ora11g)
            {
                SQL = ExecuteSQL;
                SQL = SQL.Replace("<EXECUTION_NAME>", EscapeLiteral(execName));
                SQL = SQL.Replace("<EXECUTION_DESC>", EscapeLiteral(execDesc));
            }
            else if (task.m_conn.DBVersion >= DatabaseVersion.Ora10g)
            {
                SQL = ExecuteSQL10g;
            }
            else
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }
            
            SQL = SQL.Replace("<TASK_NAME>", EscapeLiteral(task.Name));
            SQL = SQL.Replace("\r\n", "\n");

            ArrayList SQLList = new ArrayList();
            SQLList.Add(SQL);

            return SQLList;
        }

        /// <summary>
        /// Pause, resume, cancel and reset all follow the same pattern: an optional name check,
        /// then one task-name substitution into a one-statement block.
        /// </summary>
        internal override ArrayList GetPauseSQLs(OmoObject obj, bool checkRequired)
        {
            SQLTuningAdvisorTask task = obj as SQLTuningAdvisorTask;
            if (checkRequired)
            {
                Utils.CheckStringParam("Name", obj.InternalName);
            }

            string SQL = PauseSQL;
            SQL = SQL.Replace("<TASK_NAME>", EscapeLiteral(task.Name));
            SQL = SQL.Replace("\r\n", "\n");

            ArrayList SQLList = new ArrayList();
            SQLList.Add(SQL);

            return SQLList;
        }

        /// <summary>
        /// Resume uses RESUME_TUNING_TASK, which differs from the pause block only in the package
        /// procedure it calls.
        /// </summary>
        internal override ArrayList GetResumeSQLs(OmoObject obj, bool checkRequired)
        {
            SQLTuningAdvisorTask task = obj as SQLTuningAdvisorTask;
            if (checkRequired)
            {
                Utils.CheckStringParam("Name", obj.InternalName);
            }

            string SQL = ResumeSQL;
            SQL = SQL.Replace("<TASK_NAME>", EscapeLiteral(task.Name));
            SQL = SQL.Replace("\r\n", "\n");

            ArrayList SQLList = new ArrayList();
            SQLList.Add(SQL);

            return SQLList;
        }

        /// <summary>
        /// Cancel gets no version check, so on any connection it produces the same block.
        /// </summary>
        internal override ArrayList GetCancelSQLs(OmoObject obj, bool checkRequired)
        {
            SQLTuningAdvisorTask task = obj as SQLTuningAdvisorTask;
            if (checkRequired)
            {
                Utils.CheckStringParam("Name", obj.InternalName);
            }

            string SQL = CancelSQL;
            SQL = SQL.Replace("<TASK_NAME>", EscapeLiteral(task.Name));
            SQL = SQL.Replace("\r\n", "\n");

            ArrayList SQLList = new ArrayList();
            SQLList.Add(SQL);

            return SQLList;
        }

        /// <summary>
        /// Reset produces its block the same way; the list returned always holds exactly one
        /// statement.
        /// </summary>
        internal override ArrayList GetResetSQLs(OmoObject obj, bool checkRequired)
        {
            SQLTuningAdvisorTask task = obj as SQLTuningAdvisorTask;
            if (checkRequired)
            {
                Utils.CheckStringParam("Name", obj.InternalName);
            }

            string SQL = ResetSQL;
            SQL = SQL.Replace("<TASK_NAME>", EscapeLiteral(task.Name));
            SQL = SQL.Replace("\r\n", "\n");

            ArrayList SQLList = new ArrayList();
            SQLList.Add(SQL);

            return SQLList;
        }
    }
}
