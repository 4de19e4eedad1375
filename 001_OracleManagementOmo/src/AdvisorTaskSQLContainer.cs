/*
 * Builds the SQL text used to read advisor task data: parameters, executions, refresh columns and
 * basic properties. Each static entry point picks a SQL list object from the database version,
 * then fills the template's placeholders from two flags. fUseDBAView selects the DBA_ or USER_
 * views and adds owner columns or an owner bind. fBatch selects a multi-task query that returns
 * TASK_NAME, instead of a single-task query bound to :TASK_ID or :TASK_NAME. Versions below Ora10g
 * are rejected before any SQL is produced.
 */
using System;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
  internal class AdvisorTaskSQLContainer
  {
    /// <summary>
    /// Relies on the DatabaseVersion ordering: a version at or above Ora11g gets the 11g list, one
    /// from Ora10g up to that gets the 10g list, and anything older throws OmoException.
    /// </summary>
    private static BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion)
    {
      if (pDatabaseVersion >= DatabaseVersion.Ora11g)
      {
        return SQLList11g.GetInstance();
      }
      else if (pDatabaseVersion >= DatabaseVersion.Ora10g)
      {
        return SQLList10g.GetInstance();
      }
      else
        throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, (string[])null);
    }

    internal static string GetParametersSQL(DatabaseVersion pDBVersion, bool fUseDBAView, bool fBatch)
    {
      BaseSQLList sqlList = GetInstance(pDBVersion);
      return sqlList.GetParametersSQL(fUseDBAView, fBatch);
    }

    internal static string GetExecutionsSQL(DatabaseVersion pDBVersion, bool fUseDBAView, bool fBatch)
    {
      BaseSQLList sqlList = GetInstance(pDBVersion);
      return sqlList.GetExecutionsSQL(fUseDBAView, fBatch);
    }

    internal static string GetRefreshSQL(DatabaseVersion pDBVersion, bool fUseDBAView, bool fBatch)
    {
      BaseSQLList sqlList = GetInstance(pDBVersion);
      return sqlList.GetRefreshSQL(fUseDBAView, fBatch);
    }

    internal static string GetBasicPropertiesSQL(DatabaseVersion pDBVersion, bool fUseDBAView)
    {
      BaseSQLList sqlList = GetInstance(pDBVersion);
      return sqlList.GetBasicPropertiesSQL(fUseDBAView);
    }

    #region SQLLIST DEFINITIONS

    /// <summary>
    /// Holds the SQL templates and replaces their placeholders; the virtual PROP properties let a
    /// subclass swap a template while reusing the replacement logic. Neither version subclass below
    /// overrides anything, so both return the same text.
    /// </summary>
    private class BaseSQLList
    {
      protected const string ParametersSQL =
        "SELECT PARAMETER_NAME,\r\n   PARAMETER_VALUE\r\n" +
        "FROM   <DBA_OR_USER>_ADVISOR_PARAMETERS\r\n" +
        "WHERE    TASK_ID = :TASK_ID";

      /// <summary>
      /// The batch form returns TASK_NAME, and OWNER for DBA views, on each row so rows from many
      /// tasks can be told apart; the ORDER BY groups them by task.
      /// </summary>
      protected const string BatchParametersSQL =
        "SELECT TASK_NAME, <OWNER_COLUMN>\r\n" +
        "   PARAMETER_NAME,\r\n   PARAMETER_VALUE\r\n" +
        "FROM   <DBA_OR_USER>_ADVISOR_PARAMETERS\r\n" +
        "WHERE  <WHERECLAUSE>\r\n" +
        "ORDER BY <OWNER_COLUMN>TASK_NAME";

      protected const string ExecutionsSQL =
        "SELECT EXECUTION_NAME,\r\n   EXECUTION_LAST_MODIFIED,\r\n" +
        "   EXECUTION_ID,\r\n   DESCRIPTION,\r\n" +
        "   STATUS,\r\n   EXECUTION_START,\r\n" +
        "   EXECUTION_END\r\nFROM   <DBA_OR_USER>_ADVISOR_EXECUTIONS\r\nWHERE  TASK_ID = :TASK_ID";

      protected const string BatchExecutionsSQL =
        "SELECT TASK_NAME, <OWNER_COLUMN>\r\n" +
        "   EXECUTION_NAME,\r\n   EXECUTION_LAST_MODIFIED,\r\n" +
        "   EXECUTION_ID,\r\n   DESCRIPTION,\r\n" +
        "   STATUS,\r\n   EXECUTION_START,\r\n" +
        "   EXECUTION_END\r\n" +
        "FROM   <DBA_OR_USER>_ADVISOR_EXECUTIONS\r\nWHERE  <WHERECLAUSE>\r\n" +
        "ORDER BY <OWNER_COLUMN>TASK_NAME";

      /// <summary>
      /// SELTAB is an alias for the tasks view; &lt;OWNER_CLAUSE&gt; becomes an extra owner
      /// condition only for DBA views.
      /// </summary>
      protected const string RefreshSQL =
        "SELECT CREATED,\r\n   LAST_MODIFIED,\r\n   TASK_ID,\r\n" +
        "   DESCRIPTION,\r\n   STATUS,\r\n   EXECUTION_START,\r\n" +
        "   EXECUTION_END,\r\n   READ_ONLY\r\n" +
        "FROM   <DBA_OR_USER>_ADVISOR_TASKS SELTAB\r\n" +
        "WHERE  TASK_NAME = :TASK_NAME<OWNER_CLAUSE>";

      protected const string BatchRefreshSQL =
        "SELECT TASK_NAME, <OWNER_COLUMN>\r\n" +
        "   CREATED,\r\n   LAST_MODIFIED,\r\n   TASK_ID,\r\n" +
        "   DESCRIPTION,\r\n   STATUS,\r\n   EXECUTION_START,\r\n" +
        "   EXECUTION_END,\r\n   READ_ONLY\r\n" +
        "FROM   <DBA_OR_USER>_ADVISOR_TASKS SELTAB\r\n" +
        "WHERE  <WHERECLAUSE>";

      protected const string BasicPropertiesSQL =
        "SELECT CREATED,\r\n   LAST_MODIFIED\r\n" +
        "FROM   <DBA_OR_USER>_ADVISOR_TASKS SELTAB\r\n" +
        "WHERE  TASK_NAME = :TASK_NAME<OWNER_CLAUSE>";

      protected virtual string ParametersSQLPROP
      {
        get { return ParametersSQL; }
      }

      protected virtual string BatchParametersSQLPROP
      {
        get { return BatchParametersSQL; }
      }

      protected virtual string ExecutionsSQLPROP
      {
        get { return ExecutionsSQL;}
      }

      protected virtual string BatchExecutionsSQLPROP
      {
        get { return BatchExecutionsSQL; }
      }

      protected virtual string RefreshSQLPROP
      {
        get { return RefreshSQL; }
      }

      protected virtual string BatchRefreshSQLPROP
      {
        get { return BatchRefreshSQL; }
      }

      protected virtual string BasicPropertiesSQLPROP
      {
        get { return BasicPropertiesSQL; }
      }


      #region Replacement Functions
      /// <summary>
      /// Example: fUseDBAView true and fBatch true give "SELECT TASK_NAME, OWNER, ... FROM
      /// DBA_ADVISOR_PARAMETERS ... ORDER BY OWNER, TASK_NAME"; with fUseDBAView false the owner
      /// column vanishes and the view is USER_ADVISOR_PARAMETERS. The &lt;WHERECLAUSE&gt;
      /// placeholder is left in the returned text.
      /// </summary>
      internal virtual string GetParametersSQL(bool fUseDBAView, bool fBatch)
      {
        string sql = null;
        if (fBatch)
        {
          sql = this.BatchParametersSQLPROP;
          // The replacement carries its own trailing comma and space, so an empty replacement
          // still leaves valid column and ORDER BY lists.
          sql = sql.Replace("<OWNER_COLUMN>", (fUseDBAView ? "OWNER, " : string.Empty));
        }
        else
        {
          sql = this.ParametersSQLPROP;
        }
        // Applied after the template is chosen because both templates contain this placeholder.
        sql = sql.Replace("<DBA_OR_USER>", (fUseDBAView ? "DBA" : "USER"));

        return sql;
      }

      internal virtual string GetExecutionsSQL(bool fUseDBAView, bool fBatch)
      {
        string sql = null;
        if (fBatch)
        {
          sql = this.BatchExecutionsSQLPROP;
          sql = sql.Replace("<OWNER_COLUMN>", (fUseDBAView ? "OWNER, " : string.Empty));
        }
        else
        {
          sql = this.ExecutionsSQLPROP;
        }
        sql = sql.Replace("<DBA_OR_USER>", (fUseDBAView ? "DBA" : "USER"));

        return sql;
      }

      internal virtual string GetRefreshSQL(bool fUseDBAView, bool fBatch)
      {
        string sql = null;
        if (fBatch)
        {
          sql = this.BatchRefreshSQLPROP;
          sql = sql.Replace("<OWNER_COLUMN>", (fUseDBAView ? "OWNER, " : string.Empty));
        }
        else
        {
          sql = this.RefreshSQLPROP;
          // Only the single-task template has an owner clause; the batch template has
          // <WHERECLAUSE> instead. When fUseDBAView is true the returned text needs :OWNER bound
          // as well as :TASK_NAME.
          sql = sql.Replace("<OWNER_CLAUSE>", (fUseDBAView ? " AND OWNER = :OWNER" : string.Empty));
        }
        sql = sql.Replace("<DBA_OR_USER>", (fUseDBAView ? "DBA" : "USER"));

        return sql;
      }

      /// <summary>
      /// There is no batch form; with a DBA view the result needs both :TASK_NAME and :OWNER bound,
      /// otherwise only :TASK_NAME.
      /// </summary>
      internal virtual string GetBasicPropertiesSQL(bool fUseDBAView)
      {
        string sql = BasicPropertiesSQL;
        sql = sql.Replace("<OWNER_CLAUSE>", (fUseDBAView ? " AND OWNER = :OWNER" : string.Empty));
        sql = sql.Replace("<DBA_OR_USER>", (fUseDBAView ? "DBA" : "USER"));

        return sql;
      }
      #endregion
    }

    private class SQLList10g : BaseSQLList
    {
      private static SQLList10g m_instance;

      /// <summary>
      /// Creates the single instance on first request and returns the same one afterwards.
      /// </summary>
      internal static BaseSQLList GetInstance()
      {
        if (m_instance == null)
        {
          m_instance = new SQLList10g();
        }

        return m_instance;
      }
    }

    private class SQLList11g : BaseSQLList
    {
      private static SQLList11g m_instance;

      /// <summary>
      /// Same lazy single-instance pattern as the 10g list.
      /// </summary>
      internal static BaseSQLList GetInstance()
      {
        if (m_instance == null)
        {
          m_instance = new SQLList11g();
        }

        return m_instance;
      }
    }
    #endregion
  }  // End of AdvisorTaskSQLContainer
}
