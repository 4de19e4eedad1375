/*
 * Builds the PL/SQL blocks that analyze, execute, pause, cancel, reset and drop ADDM advisor
 * tasks, choosing the text by the connection's database version. Each Get...SQLs method can first
 * validate the task name, then fills the placeholders of a constant template, normalizes line
 * endings and returns the block as the only entry of an ArrayList. 11g and later use DBMS_ADDM for
 * analysis and dropping, 10g calls DBMS_ADVISOR directly, and anything older raises
 * NOT_SUPPORTED_IN_THIS_VERSION. Pause, cancel and reset use one template for every version.
 */
using System;
using System.Data.Common;
using System.Collections;

namespace Oracle.Management.Omo
{
    internal class ADDMTaskSQLGenerator : AdvisorTaskSQLGenerator
    {
        // Create the ADDM task and start the task execution
        const string AnalyzeSQL =
@"DECLARE
    task_exists NUMBER;
BEGIN
    SELECT COUNT(*) INTO task_exists
    FROM   USER_ADVISOR_TASKS
    WHERE  TASK_NAME = :TASK_NAME;

    DBMS_ADDM.ANALYZE_DB(:TASK_NAME, <BEGIN_SNAPSHOT>, <END_SNAPSHOT>);
EXCEPTION
    WHEN OTHERS THEN
        BEGIN
            IF task_exists = 0 THEN
                DBMS_ADDM.DELETE(:TASK_NAME);
            END IF;
        EXCEPTION
            WHEN OTHERS THEN
                NULL;
        END;
        RAISE;
END;";

        /// <summary>
        /// Uses the same recovery pattern as the 11g block. The task count is taken before anything
        /// changes, and on failure the task is deleted only if it did not exist before. Errors from
        /// that cleanup are swallowed and the original error is re-raised. Here the task is
        /// created, given its snapshot range and executed through separate DBMS_ADVISOR calls.
        /// </summary>
        const string AnalyzeSQL10g =
@"DECLARE
    task_exists NUMBER;
BEGIN
    SELECT COUNT(*) INTO task_exists
    FROM   USER_ADVISOR_TASKS
    WHERE  TASK_NAME = :TASK_NAME;

    DBMS_ADVISOR.CREATE_TASK('ADDM', :TASK_NAME, '<DESCRIPTION>');
    DBMS_ADVISOR.SET_TASK_PARAMETER(:TASK_NAME, 'START_SNAPSHOT', <BEGIN_SNAPSHOT>);
    DBMS_ADVISOR.SET_TASK_PARAMETER(:TASK_NAME, 'END_SNAPSHOT', <END_SNAPSHOT>);
    DBMS_ADVISOR.EXECUTE_TASK(:TASK_NAME);
EXCEPTION
    WHEN OTHERS THEN
        BEGIN
            IF task_exists = 0 THEN
                DBMS_ADVISOR.DELETE_TASK(:TASK_NAME);
            END IF;
        EXCEPTION
            WHEN OTHERS THEN
                NULL;
        END;
        RAISE;
END;";

        //Drop the ADDM task
        const string DropADDMTaskSQL =
@"BEGIN
    DBMS_ADDM.DELETE('<TASK_NAME>');
END;";

        /// <summary>
        /// 10g counterpart of DropADDMTaskSQL, deleting the task through DBMS_ADVISOR.
        /// </summary>
        const string DropADDMTaskSQL10g =
@"BEGIN
    DBMS_ADVISOR.DELETE_TASK('<TASK_NAME>');
END;";

        // Executes an ADDM task
        const string ExecuteSQL =
@"DECLARE
    retval VARCHAR2(255);
BEGIN
    retval :=
    DBMS_ADVISOR.EXECUTE_TASK(task_name => '<TASK_NAME>',
                              execution_name => '<EXECUTION_NAME>',
                              execution_desc => '<EXECUTION_DESC>');
END;";

        /// <summary>
        /// The 10g EXECUTE_TASK call takes no execution name or description, so GetExecuteSQLs does
        /// not substitute them for 10g.
        /// </summary>
        const string ExecuteSQL10g =
@"BEGIN
    DBMS_ADVISOR.EXECUTE_TASK(task_name => '<TASK_NAME>');
END;";

        // Pauses an ADDM task execution
        const string PauseSQL = 
@"BEGIN
    DBMS_ADVISOR.INTERRUPT_TASK('<TASK_NAME>');
END;";

        // Cancel ADDM task execution
        const string CancelSQL =
@"BEGIN
    DBMS_ADVISOR.CANCEL_TASK('<TASK_NAME>');
END;";

        // Resets an ADDM task
        const string ResetSQL =
@"BEGIN
    DBMS_ADVISOR.RESET_TASK('<TASK_NAME>');
END;";

        internal ADDMTaskSQLGenerator()
        {}

        // Escapes a value placed inside a quoted SQL literal
        static string ToLiteral(string value)
        {
            // Doubles each single quote so the value stays inside its quoted literal, e.g. it's
            // becomes it''s. Null stays null, and string.Replace with a null replacement removes
            // the placeholder, leaving an empty literal.
            return (value == null) ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// The task name stays a :TASK_NAME bind placeholder here, unlike the other generators,
        /// which splice the name in as a literal. The description is used only by the 10g template,
        /// with null treated as empty, and the snapshot ids are written as decimal text.
        /// </summary>
        internal ArrayList GetAnalyzeSQLs(ADDMTask task, bool checkRequired, decimal begin_snapshot, decimal end_snapshot)
        {
            if (checkRequired)
            {
                Utils.CheckStringParam("Name", task.InternalName);
            }

            string taskDesc = task.Description;
            if (taskDesc == null)
                taskDesc = "";

            string anaSQL;
            if (task.m_conn.DBVersion >= DatabaseVersion.Ora11g)
            {
                anaSQL = AnalyzeSQL;
            }
            else if (task.m_conn.DBVersion >= DatabaseVersion.Ora10g)
            {
                anaSQL = AnalyzeSQL10g;
                anaSQL = anaSQL.Replace("<DESCRIPTION>", ToLiteral(taskDesc));
            }
            else
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }

            anaSQL = anaSQL.Replace("<BEGIN_SNAPSHOT>", begin_snapshot.ToString());
            anaSQL = anaSQL.Replace("<END_SNAPSHOT>", end_snapshot.ToString());
            // Verbatim literals keep the line breaks stored in the source file, so CRLF is reduced
            // to LF and the same text is sent whatever line endings the file used.
            anaSQL = anaSQL.Replace("\r\n", "\n");
            ArrayList strList = new ArrayList();
            strList.Add(anaSQL);

            return strList;
        }

        /// <summary>
        /// The database version picks DBMS_ADDM.DELETE or DBMS_ADVISOR.DELETE_TASK, and the task
        /// name is quoted through ToLiteral.
        /// </summary>
        internal override ArrayList GetDropSQLs(OmoObject obj, bool checkRequired)
        {
            if (checkRequired)
            {
                Utils.CheckStringParam("Name", obj.InternalName);
            }

            ADDMTask task = obj as ADDMTask;

            string dropSQL;
            if (task.m_conn.DBVersion >= DatabaseVersion.Ora11g)
            {
                dropSQL = DropADDMTaskSQL;
            }
            else if (task.m_conn.DBVersion >= DatabaseVersion.Ora10g)
            {
                dropSQL = DropADDMTaskSQL10g;
            }
            else
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }

            dropSQL = dropSQL.Replace("<TASK_NAME>", ToLiteral(task.Name));
            dropSQL = dropSQL.Replace("\r\n", "\n");
            ArrayList strList = new ArrayList();
            strList.Add(dropSQL);

            return strList;
        }

        internal override ArrayList GetExecuteSQLs(OmoObject obj, bool checkRequired, string execName, string execDesc)
        {
            ADDMTask task = obj as ADDMTask;

            // With checkRequired set, 11g and later also require a non-empty execution name, and
            // versions before 10g fail here before any text is built. 10g needs only the task
            // name.
            if (checkRequired)
            {
                Utils.CheckStringParam("Name", obj.InternalName);
                if (task.m_conn.DBVersion >= DatabaseVersion.Ora11g)
                {
                    Utils.CheckStringParam("execName", execName);
                }
                else if (task.m_conn.DBVersion < DatabaseVersion.Ora10g)
                {
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
                }
            }

            if (execDesc == null)
                execDesc = "";

            string execSQL;
            // On 11g the block assigns the result of the EXECUTE_TASK function to a local variable
            // that is never read. The execution name and description go in as quoted literals.
            if (task.m_conn.DBVersion >= DatabaseVersion.Ora11g)
            {
                execSQL = ExecuteSQL;
                execSQL = execSQL.Replace("<EXECUTION_NAME>", ToLiteral(execName));
                execSQL = execSQL.Replace("<EXECUTION_DESC>", ToLiteral(execDesc));
            }
            else if (task.m_conn.DBVersion >= DatabaseVersion.Ora10g)
            {
                execSQL = ExecuteSQL10g;
            }
            else
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }

            // The task name is substituted after the version branch because both templates share
            // the <TASK_NAME> placeholder.
            execSQL = execSQL.Replace("<TASK_NAME>", ToLiteral(task.Name));
            execSQL = execSQL.Replace("\r\n", "\n");
            ArrayList strList = new ArrayList();
            strList.Add(execSQL);

            return strList;
        }

        /// <summary>
        /// Pause, cancel and reset share one template for every version and make no version check,
        /// unlike analyze, drop and execute.
        /// </summary>
        internal override ArrayList GetPauseSQLs(OmoObject obj, bool checkRequired)
        {
            ADDMTask task = obj as ADDMTask;

            if (checkRequired)
            {
                Utils.CheckStringParam("Name", obj.InternalName);
            }

            string pauseSQL = PauseSQL;
            pauseSQL = pauseSQL.Replace("<TASK_NAME>", ToLiteral(task.Name));
            pauseSQL = pauseSQL.Replace("\r\n", "\n");
            ArrayList strList = new ArrayList();
            strList.Add(pauseSQL);

            return strList;
        }

        /// <summary>
        /// Same shape as GetPauseSQLs, wrapping DBMS_ADVISOR.CANCEL_TASK.
        /// </summary>
        internal override ArrayList GetCancelSQLs(OmoObject obj, bool checkRequired)
        {
            ADDMTask task = obj as ADDMTask;

            if (checkRequired)
            {
                Utils.CheckStringParam("Name", obj.InternalName);
            }

            string cancelSQL = CancelSQL;
            cancelSQL = cancelSQL.Replace("<TASK_NAME>", ToLiteral(task.Name));
            cancelSQL = cancelSQL.Replace("\r\n", "\n");
            ArrayList strList = new ArrayList();
            strList.Add(cancelSQL);

            return strList;
        }

        /// <summary>
        /// Same shape again, wrapping DBMS_ADVISOR.RESET_TASK.
        /// </summary>
        internal override ArrayList GetResetSQLs(OmoObject obj, bool checkRequired)
        {
            ADDMTask task = obj as ADDMTask;

            if (checkRequired)
            {
                Utils.CheckStringParam("Name", obj.InternalName);
            }

            string resetSQL = ResetSQL;
            resetSQL = resetSQL.Replace("<TASK_NAME>", ToLiteral(task.Name));
            resetSQL = resetSQL.Replace("\r\n", "\n");
            ArrayList strList = new ArrayList();
            strList.Add(resetSQL);

            return strList;
        }
    }
}
