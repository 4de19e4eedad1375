/*
 * Builds the SQL text that reads ADDM advisor findings, recommendations, actions and rationale,
 * plus the report query, for a given database version. A static getter first picks a lazily
 * created shared query list. Versions from Ora11g up use the base templates, which filter by task
 * and execution name. Versions from Ora10g up to below Ora11g use overriding templates with no
 * execution name, and anything older throws. The chosen list then picks the single-task or batch
 * template, fills the owner-column placeholder for batch text and swaps the view prefix to DBA or
 * USER. The batch text still carries the <WHERECLAUSE> placeholder, and every template keeps its
 * bind variables.
 */
using System;

namespace Oracle.Management.Omo
{
  internal class ADDMTaskExecSQLContainer
  {
    // Column names of the execution queries, read from the readers by name.
    internal enum Column { FINDING_ID, PARENT, FINDING_TYPE, REC_ID, ACTION_ID, RATIONALE, EXECUTION_NAME }

    // Column names of the task view (DBA_/USER_ADVISOR_TASKS).
    internal enum TaskViewColumn { OWNER, TASK_NAME }

    /// <summary>
    /// Holds the templates used from 11g on as constants and exposes them through virtual
    /// properties, so a subclass can supply its own text while reusing the placeholder-filling
    /// getters below.
    /// </summary>
    private class BaseSQLList
    {
      /// <summary>
      /// Hierarchical query that starts at root findings (PARENT = 0) and walks down to child
      /// findings, limited to one task and execution; ORDER SIBLINGS BY keeps tree order while
      /// sorting children of one parent by finding id. :TASK_ID and :EXECUTION_NAME each appear
      /// twice.
      /// </summary>
      protected const string FindingsSQL =
@"SELECT F.FINDING_ID,
       F.PARENT,
       F.TYPE_ID AS FINDING_TYPE,
       F.MESSAGE AS FINDING,
       F.FINDING_NAME,
       F.IMPACT
FROM   <DBA_OR_USER>_ADVISOR_FINDINGS F
CONNECT BY PRIOR F.FINDING_ID = F.PARENT AND
                 F.TASK_ID = :TASK_ID AND
                 F.EXECUTION_NAME = :EXECUTION_NAME
START WITH F.TASK_ID = :TASK_ID AND
           F.EXECUTION_NAME = :EXECUTION_NAME AND
           F.PARENT = 0
ORDER SIBLINGS BY F.FINDING_ID";

      /// <summary>
      /// Batch form: the roots are chosen by the &lt;WHERECLAUSE&gt; text, which must use the
      /// MAINTABLE alias, and the PRIOR conditions on task and execution keep each child in the
      /// same task and execution as its parent, since no bind variable narrows the rows here.
      /// </summary>
      protected const string BatchFindingsSQL =
@"SELECT MAINTABLE.TASK_NAME, <OWNER_COLUMN>
       MAINTABLE.EXECUTION_NAME,
       MAINTABLE.FINDING_ID,
       MAINTABLE.PARENT,
       MAINTABLE.TYPE_ID AS FINDING_TYPE,
       MAINTABLE.MESSAGE AS FINDING,
       MAINTABLE.FINDING_NAME,
       MAINTABLE.IMPACT
FROM   <DBA_OR_USER>_ADVISOR_FINDINGS MAINTABLE
CONNECT BY PRIOR MAINTABLE.FINDING_ID = MAINTABLE.PARENT AND
           PRIOR MAINTABLE.TASK_ID = MAINTABLE.TASK_ID AND
           PRIOR MAINTABLE.EXECUTION_NAME = MAINTABLE.EXECUTION_NAME
START WITH <WHERECLAUSE> AND
           MAINTABLE.PARENT = 0
ORDER SIBLINGS BY <OWNER_COLUMN>MAINTABLE.TASK_NAME, MAINTABLE.EXECUTION_NAME, MAINTABLE.FINDING_ID";

      /// <summary>
      /// Rows come back ordered by finding id, then recommendation id, for the one task and
      /// execution bound.
      /// </summary>
      protected const string RecommendationsSQL =
@"SELECT R.FINDING_ID,
       R.REC_ID,
       R.TYPE AS RECOMMENDATION_TYPE,
       R.BENEFIT
FROM   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R
WHERE  R.TASK_ID = :TASK_ID AND
       R.EXECUTION_NAME = :EXECUTION_NAME
ORDER BY R.FINDING_ID, R.REC_ID";

      /// <summary>
      /// &lt;OWNER_COLUMN&gt; appears in both the select list and the ORDER BY; the filled value
      /// ends with a comma and space, so it fits before the next column in both places.
      /// </summary>
      protected const string BatchRecommendationsSQL =
@"SELECT MAINTABLE.TASK_NAME, <OWNER_COLUMN>
       MAINTABLE.EXECUTION_NAME,
       MAINTABLE.FINDING_ID,
       MAINTABLE.REC_ID,
       MAINTABLE.TYPE AS RECOMMENDATION_TYPE,
       MAINTABLE.BENEFIT
FROM   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS MAINTABLE
WHERE  <WHERECLAUSE>
ORDER BY <OWNER_COLUMN>MAINTABLE.TASK_NAME, MAINTABLE.EXECUTION_NAME, MAINTABLE.FINDING_ID, MAINTABLE.REC_ID";

      /// <summary>
      /// Joins recommendations to actions on REC_ID and outer-joins (Oracle (+) syntax) the
      /// SQL-type advisor objects, so an action with no such object still returns, with null SQL_ID
      /// and SQL_TEXT. The TYPE = 'SQL' filter carries (+) too; without it those actions would be
      /// dropped.
      /// </summary>
      protected const string ActionsSQL =
@"SELECT R.FINDING_ID,
       R.REC_ID,
       A.ACTION_ID,
       A.COMMAND_ID AS ACTION_CODE,
       A.MESSAGE AS DESCRIPTION,
       A.ATTR1,
       A.ATTR2,
       A.ATTR3,
       O.ATTR1 AS SQL_ID,
       O.ATTR4 AS SQL_TEXT
FROM   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R,
       <DBA_OR_USER>_ADVISOR_ACTIONS A,
       <DBA_OR_USER>_ADVISOR_OBJECTS O
WHERE  R.TASK_ID = :TASK_ID AND
       R.EXECUTION_NAME = :EXECUTION_NAME AND
       A.TASK_ID = :TASK_ID AND
       A.EXECUTION_NAME = :EXECUTION_NAME AND
       R.REC_ID = A.REC_ID AND
       O.TASK_ID(+) = :TASK_ID AND
       O.EXECUTION_NAME(+) = :EXECUTION_NAME AND
       O.TYPE(+) = 'SQL' AND
       A.OBJECT_ID = O.OBJECT_ID(+)
ORDER BY R.FINDING_ID, R.REC_ID, A.ACTION_ID";

      /// <summary>
      /// Here MAINTABLE is the actions view, so &lt;WHERECLAUSE&gt; filters actions;
      /// recommendations join to it on task, execution and REC_ID, and objects are outer-joined the
      /// same way as in the single-task form.
      /// </summary>
      protected const string BatchActionsSQL =
@"SELECT R.TASK_NAME, <OWNER_COLUMN>
       R.EXECUTION_NAME,
       R.FINDING_ID,
       R.REC_ID,
       MAINTABLE.ACTION_ID,
       MAINTABLE.COMMAND_ID AS ACTION_CODE,
       MAINTABLE.MESSAGE AS DESCRIPTION,
       MAINTABLE.ATTR1,
       MAINTABLE.ATTR2,
       MAINTABLE.ATTR3,
       O.ATTR1 AS SQL_ID,
       O.ATTR4 AS SQL_TEXT
FROM   <DBA_OR_USER>_ADVISOR_ACTIONS MAINTABLE,
       <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R,
       <DBA_OR_USER>_ADVISOR_OBJECTS O
WHERE  <WHERECLAUSE> AND
       R.TASK_ID = MAINTABLE.TASK_ID AND
       R.EXECUTION_NAME = MAINTABLE.EXECUTION_NAME AND
       R.REC_ID = MAINTABLE.REC_ID AND
       O.TASK_ID(+) = MAINTABLE.TASK_ID AND
       O.EXECUTION_NAME(+) = MAINTABLE.EXECUTION_NAME AND
       O.TYPE(+) = 'SQL' AND
       O.OBJECT_ID(+) = MAINTABLE.OBJECT_ID
ORDER BY <OWNER_COLUMN>MAINTABLE.TASK_NAME, MAINTABLE.EXECUTION_NAME, R.FINDING_ID, R.REC_ID, MAINTABLE.ACTION_ID";

      /// <summary>
      /// Rationale rows are joined to recommendations on REC_ID to pick up the finding id, ordered
      /// by finding, recommendation and rationale id.
      /// </summary>
      protected const string RationaleSQL =
@"SELECT R.FINDING_ID,
       R.REC_ID,
       RA.RATIONALE_ID,
       RA.MESSAGE AS RATIONALE
FROM   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R,
       <DBA_OR_USER>_ADVISOR_RATIONALE RA
WHERE  R.TASK_ID = :TASK_ID AND
       R.EXECUTION_NAME = :EXECUTION_NAME AND
       RA.TASK_ID = :TASK_ID AND
       RA.EXECUTION_NAME = :EXECUTION_NAME AND
       R.REC_ID = RA.REC_ID
ORDER BY R.FINDING_ID, R.REC_ID, RA.RATIONALE_ID";

      /// <summary>
      /// MAINTABLE is the rationale view here, so &lt;WHERECLAUSE&gt; applies to rationale rows,
      /// joined to recommendations on task, execution and REC_ID.
      /// </summary>
      protected const string BatchRationaleSQL =
@"SELECT R.TASK_NAME, <OWNER_COLUMN>
       R.EXECUTION_NAME,
       R.FINDING_ID,
       R.REC_ID,
       MAINTABLE.RATIONALE_ID,
       MAINTABLE.MESSAGE AS RATIONALE
FROM   <DBA_OR_USER>_ADVISOR_RATIONALE MAINTABLE,
       <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R
WHERE  <WHERECLAUSE> AND
       R.TASK_ID = MAINTABLE.TASK_ID AND
       R.EXECUTION_NAME = MAINTABLE.EXECUTION_NAME AND
       R.REC_ID = MAINTABLE.REC_ID
ORDER BY <OWNER_COLUMN>MAINTABLE.TASK_NAME, MAINTABLE.EXECUTION_NAME, R.FINDING_ID, R.REC_ID, MAINTABLE.RATIONALE_ID";

      /// <summary>
      /// One-row query from DUAL calling DBMS_ADDM.GET_REPORT; only :TASK_NAME is bound, unlike the
      /// 10g text, which also takes :OWNER.
      /// </summary>
      protected const string GetReportSQL =
@"SELECT DBMS_ADDM.GET_REPORT(:TASK_NAME)
FROM   DUAL";

      /// <summary>
      /// getter for FindingsSQL to be implemented in derived class
      /// </summary>
      protected virtual string FindingsSQLPROP
      {
        // Constants bind at compile time in the class that names them, so this getter always
        // yields the base text; a subclass's same-named constants take effect only through
        // overriding properties like those in SQLList10g.
        get { return ADDMTaskExecSQLContainer.BaseSQLList.FindingsSQL; }
      }

      /// <summary>
      /// getter for BatchFindingsSQL to be implemented in derived class
      /// </summary>
      protected virtual string BatchFindingsSQLPROP
      {
        get { return ADDMTaskExecSQLContainer.BaseSQLList.BatchFindingsSQL; }
      }

      /// <summary>
      /// getter for RecommendationsSQL to be implemented in derived class
      /// </summary>
      protected virtual string RecommendationsSQLPROP
      {
        get { return ADDMTaskExecSQLContainer.BaseSQLList.RecommendationsSQL; }
      }

      /// <summary>
      /// getter for BatchRecommendationsSQL to be implemented in derived class
      /// </summary>
      protected virtual string BatchRecommendationsSQLPROP
      {
        get { return ADDMTaskExecSQLContainer.BaseSQLList.BatchRecommendationsSQL; }
      }

      /// <summary>
      /// getter for ActionsSQL to be implemented in derived class
      /// </summary>
      protected virtual string ActionsSQLPROP
      {
        get { return ADDMTaskExecSQLContainer.BaseSQLList.ActionsSQL; }
      }

      /// <summary>
      /// getter for BatchActionsSQL to be implemented in derived class
      /// </summary>
      protected virtual string BatchActionsSQLPROP
      {
        get { return ADDMTaskExecSQLContainer.BaseSQLList.BatchActionsSQL; }
      }

      /// <summary>
      /// getter for RationaleSQL to be implemented in derived class
      /// </summary>
      protected virtual string RationaleSQLPROP
      {
        get { return ADDMTaskExecSQLContainer.BaseSQLList.RationaleSQL; }
      }

      /// <summary>
      /// getter for BatchRationaleSQL to be implemented in derived class
      /// </summary>
      protected virtual string BatchRationaleSQLPROP
      {
        get { return ADDMTaskExecSQLContainer.BaseSQLList.BatchRationaleSQL; }
      }
      
      /// <summary>
      /// getter for GetReportSQL to be implemented in derived class
      /// </summary>
      protected virtual string GetReportSQLPROP
      {
        get { return ADDMTaskExecSQLContainer.BaseSQLList.GetReportSQL; }
      }

      /// <summary>
      /// getter for FindingsSQL property
      /// </summary>
      /// <param name="fUseDBAView"></param>
      /// <returns></returns>
      internal virtual string GetFindingsSQL(bool fUseDBAView, bool fBatch)
      {
        string strSQL = null;

        // Only batch templates contain <OWNER_COLUMN>, so the single-task text needs no such
        // replacement.
        if(fBatch)
        {
          strSQL = BatchFindingsSQLPROP;
          // Replace fills every occurrence: for the DBA view the select reads
          // "MAINTABLE.TASK_NAME, MAINTABLE.OWNER," and ordering starts with MAINTABLE.OWNER;
          // otherwise the placeholder vanishes and ordering starts with MAINTABLE.TASK_NAME.
          strSQL = strSQL.Replace("<OWNER_COLUMN>", fUseDBAView ? "MAINTABLE.OWNER, " : string.Empty);
        }
        else
        {
          strSQL = FindingsSQLPROP;
        }

        // Replaces every occurrence, so queries that join several views switch them all at once;
        // true gives names such as DBA_ADVISOR_FINDINGS, false gives USER_ADVISOR_FINDINGS.
        strSQL = strSQL.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" : "USER");
        return strSQL;
      }

      /// <summary>
      /// getter for RecommendationsSQL property
      /// </summary>
      /// <param name="fUseDBAView"></param>
      /// <returns></returns>
      internal virtual string GetRecommendationsSQL(bool fUseDBAView, bool fBatch)
      {
        string strSQL = null;

        // Same two-step fill as the findings getter, applied to the recommendation templates.
        if(fBatch)
        {
          strSQL = BatchRecommendationsSQLPROP;
          strSQL = strSQL.Replace("<OWNER_COLUMN>", fUseDBAView ? "MAINTABLE.OWNER, " : string.Empty);
        }
        else
        {
          strSQL = RecommendationsSQLPROP;
        }

        strSQL = strSQL.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" : "USER");
        return strSQL;
      }

      /// <summary>
      /// getter for ActionsSQL property
      /// </summary>
      /// <param name="fUseDBAView"></param>
      /// <returns></returns>
      internal virtual string GetActionsSQL(bool fUseDBAView, bool fBatch)
      {
        string strSQL = null;

        // Same fill; all three view names in the join get the same prefix.
        if(fBatch)
        {
          strSQL = BatchActionsSQLPROP;
          strSQL = strSQL.Replace("<OWNER_COLUMN>", fUseDBAView ? "MAINTABLE.OWNER, " : string.Empty);
        }
        else
        {
          strSQL = ActionsSQLPROP;
        }

        strSQL = strSQL.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" : "USER");
        return strSQL;
      }

      /// <summary>
      /// getter for RationaleSQL property
      /// </summary>
      /// <param name="fUseDBAView"></param>
      /// <returns></returns>
      internal virtual string GetRationaleSQL(bool fUseDBAView, bool fBatch)
      {
        string strSQL = null;

        // Same fill, applied to the rationale templates.
        if(fBatch)
        {
          strSQL = BatchRationaleSQLPROP;
          strSQL = strSQL.Replace("<OWNER_COLUMN>", fUseDBAView ? "MAINTABLE.OWNER, " : string.Empty);
        }
        else
        {
          strSQL = RationaleSQLPROP;
        }

        strSQL = strSQL.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" : "USER");
        return strSQL;
      }
      
      /// <summary>
      /// getter for GetReportSQL property
      /// </summary>
      /// <returns></returns>
      internal virtual string GetGetReportSQL()
      {
        // The report text has no view prefix or owner placeholder, so it is returned unchanged.
        return GetReportSQLPROP;
      }
    }

    /// <summary>
    /// For 11g and above
    /// </summary>
    private class SQLList11g : ADDMTaskExecSQLContainer.BaseSQLList
    {
      /// <summary>
      /// Lazily created on the first GetInstance call and reused afterward; it is separate from
      /// SQLList10g's field of the same name, so each list caches its own instance.
      /// </summary>
      private static ADDMTaskExecSQLContainer.BaseSQLList m_instance;

      internal static ADDMTaskExecSQLContainer.BaseSQLList GetInstance()
      {
        if(m_instance == null)
        {
          m_instance = new ADDMTaskExecSQLContainer.SQLList11g();
        }

        return m_instance;
      }
    }

    /// <summary>
    /// For 10g and above
    /// </summary>
    private class SQLList10g : ADDMTaskExecSQLContainer.BaseSQLList
    {
      /// <summary>
      /// Hides the base constant of the same name and takes effect only through the overriding
      /// property below. It reads TYPE rather than TYPE_ID, has no FINDING_NAME, and filters by
      /// task alone.
      /// </summary>
      protected const string FindingsSQL =
@"SELECT F.FINDING_ID,
       F.PARENT,
       F.TYPE AS FINDING_TYPE,
       F.MESSAGE AS FINDING,
       F.IMPACT
FROM   <DBA_OR_USER>_ADVISOR_FINDINGS F
CONNECT BY PRIOR F.FINDING_ID = F.PARENT AND
                 F.TASK_ID = :TASK_ID
START WITH F.TASK_ID = :TASK_ID AND
           F.PARENT = 0
ORDER SIBLINGS BY F.FINDING_ID";

      /// <summary>
      /// Without execution names, the PRIOR link and the ordering use task name and finding id
      /// only, and no EXECUTION_NAME column is returned.
      /// </summary>
      protected const string BatchFindingsSQL =
@"SELECT MAINTABLE.TASK_NAME, <OWNER_COLUMN>
       MAINTABLE.FINDING_ID,
       MAINTABLE.PARENT,
       MAINTABLE.TYPE AS FINDING_TYPE,
       MAINTABLE.MESSAGE AS FINDING,
       MAINTABLE.IMPACT
FROM   <DBA_OR_USER>_ADVISOR_FINDINGS MAINTABLE
CONNECT BY PRIOR MAINTABLE.FINDING_ID = MAINTABLE.PARENT AND
           PRIOR MAINTABLE.TASK_ID = MAINTABLE.TASK_ID
START WITH <WHERECLAUSE> AND
           MAINTABLE.PARENT = 0
ORDER SIBLINGS BY <OWNER_COLUMN>MAINTABLE.TASK_NAME, MAINTABLE.FINDING_ID";

      /// <summary>
      /// Filtered by :TASK_ID only, so this text needs just one bind variable.
      /// </summary>
      protected const string RecommendationsSQL =
@"SELECT R.FINDING_ID,
       R.REC_ID,
       R.TYPE AS RECOMMENDATION_TYPE,
       R.BENEFIT
FROM   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R
WHERE  R.TASK_ID = :TASK_ID
ORDER BY R.FINDING_ID, R.REC_ID";

      protected const string BatchRecommendationsSQL =
@"SELECT MAINTABLE.TASK_NAME, <OWNER_COLUMN>
       MAINTABLE.FINDING_ID,
       MAINTABLE.REC_ID,
       MAINTABLE.TYPE AS RECOMMENDATION_TYPE,
       MAINTABLE.BENEFIT
FROM   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS MAINTABLE
WHERE  <WHERECLAUSE>
ORDER BY <OWNER_COLUMN>MAINTABLE.TASK_NAME, MAINTABLE.FINDING_ID, MAINTABLE.REC_ID";

      /// <summary>
      /// Same outer join to SQL-type objects as the base text, with every execution-name condition
      /// removed.
      /// </summary>
      protected const string ActionsSQL =
@"SELECT R.FINDING_ID,
       R.REC_ID,
       A.ACTION_ID,
       A.COMMAND_ID AS ACTION_CODE,
       A.MESSAGE AS DESCRIPTION,
       A.ATTR1,
       A.ATTR2,
       A.ATTR3,
       O.ATTR1 AS SQL_ID,
       O.ATTR4 AS SQL_TEXT
FROM   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R,
       <DBA_OR_USER>_ADVISOR_ACTIONS A,
       <DBA_OR_USER>_ADVISOR_OBJECTS O
WHERE  R.TASK_ID = :TASK_ID AND
       A.TASK_ID = :TASK_ID AND
       R.REC_ID = A.REC_ID AND
       O.TASK_ID(+) = :TASK_ID AND
       O.TYPE(+) = 'SQL' AND
       A.OBJECT_ID = O.OBJECT_ID(+)
ORDER BY R.FINDING_ID, R.REC_ID, A.ACTION_ID";

      /// <summary>
      /// Batch actions joined on task and REC_ID only; the &lt;WHERECLAUSE&gt; text still applies
      /// to the actions view aliased MAINTABLE.
      /// </summary>
      protected const string BatchActionsSQL =
@"SELECT R.TASK_NAME, <OWNER_COLUMN>
       R.FINDING_ID,
       R.REC_ID,
       MAINTABLE.ACTION_ID,
       MAINTABLE.COMMAND_ID AS ACTION_CODE,
       MAINTABLE.MESSAGE AS DESCRIPTION,
       MAINTABLE.ATTR1,
       MAINTABLE.ATTR2,
       MAINTABLE.ATTR3,
       O.ATTR1 AS SQL_ID,
       O.ATTR4 AS SQL_TEXT
FROM   <DBA_OR_USER>_ADVISOR_ACTIONS MAINTABLE,
       <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R,
       <DBA_OR_USER>_ADVISOR_OBJECTS O
WHERE  <WHERECLAUSE> AND
       R.TASK_ID = MAINTABLE.TASK_ID AND
       R.REC_ID = MAINTABLE.REC_ID AND
       O.TASK_ID(+) = MAINTABLE.TASK_ID AND
       O.TYPE(+) = 'SQL' AND
       O.OBJECT_ID(+) = MAINTABLE.OBJECT_ID
ORDER BY <OWNER_COLUMN>MAINTABLE.TASK_NAME, R.FINDING_ID, R.REC_ID, MAINTABLE.ACTION_ID";

      /// <summary>
      /// Rationale joined to recommendations on REC_ID within the one bound task.
      /// </summary>
      protected const string RationaleSQL =
@"SELECT R.FINDING_ID,
       R.REC_ID,
       RA.RATIONALE_ID,
       RA.MESSAGE AS RATIONALE
FROM   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R,
       <DBA_OR_USER>_ADVISOR_RATIONALE RA
WHERE  R.TASK_ID = :TASK_ID AND
       RA.TASK_ID = :TASK_ID AND
       R.REC_ID = RA.REC_ID
ORDER BY R.FINDING_ID, R.REC_ID, RA.RATIONALE_ID";

      /// <summary>
      /// Batch rationale without execution names, ordered by owner (when filled), task, finding,
      /// recommendation and rationale id.
      /// </summary>
      protected const string BatchRationaleSQL =
@"SELECT R.TASK_NAME, <OWNER_COLUMN>
       R.FINDING_ID,
       R.REC_ID,
       MAINTABLE.RATIONALE_ID,
       MAINTABLE.MESSAGE AS RATIONALE
FROM   <DBA_OR_USER>_ADVISOR_RATIONALE MAINTABLE,
       <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R
WHERE  <WHERECLAUSE> AND
       R.TASK_ID = MAINTABLE.TASK_ID AND
       R.REC_ID = MAINTABLE.REC_ID
ORDER BY <OWNER_COLUMN>MAINTABLE.TASK_NAME, R.FINDING_ID, R.REC_ID, MAINTABLE.RATIONALE_ID";

      /// <summary>
      /// Calls DBMS_ADVISOR.GET_TASK_REPORT with the literal values 'TEXT', 'TYPICAL' and 'ALL', so
      /// callers must bind :OWNER as well as :TASK_NAME.
      /// </summary>
      protected const string GetReportSQL =
@"SELECT DBMS_ADVISOR.GET_TASK_REPORT(:TASK_NAME, 'TEXT',
             'TYPICAL', 'ALL', :OWNER)
FROM   DUAL";
      private static ADDMTaskExecSQLContainer.BaseSQLList m_instance;

      internal static ADDMTaskExecSQLContainer.BaseSQLList GetInstance()
      {
        if(m_instance == null)
        {
          // Creates the 10g list once; later calls return the cached object.
          m_instance = new ADDMTaskExecSQLContainer.SQLList10g();
        }

        return m_instance;
      }

      /// <summary>
      /// getter for FindingsSQL to be implemented in derived class
      /// </summary>
      protected override string FindingsSQLPROP
      {
        // Unqualified, this name resolves to the 10g constant declared in this class, which is how
        // the base getters receive the 10g text.
        get { return FindingsSQL; }
      }

      /// <summary>
      /// getter for BatchFindingsSQL to be implemented in derived class
      /// </summary>
      protected override string BatchFindingsSQLPROP
      {
        get { return BatchFindingsSQL; }
      }

      /// <summary>
      /// getter for RecommendationsSQL to be implemented in derived class
      /// </summary>
      protected override string RecommendationsSQLPROP
      {
        get { return RecommendationsSQL; }
      }

      /// <summary>
      /// getter for BatchRecommendationsSQL to be implemented in derived class
      /// </summary>
      protected override string BatchRecommendationsSQLPROP
      {
        get { return BatchRecommendationsSQL; }
      }

      /// <summary>
      /// getter for ActionsSQL to be implemented in derived class
      /// </summary>
      protected override string ActionsSQLPROP
      {
        get { return ActionsSQL; }
      }

      /// <summary>
      /// getter for BatchActionsSQL to be implemented in derived class
      /// </summary>
      protected override string BatchActionsSQLPROP
      {
        get { return BatchActionsSQL; }
      }

      /// <summary>
      /// getter for RationaleSQL to be implemented in derived class
      /// </summary>
      protected override string RationaleSQLPROP
      {
        get { return RationaleSQL; }
      }

      /// <summary>
      /// getter for BatchRationaleSQL to be implemented in derived class
      /// </summary>
      protected override string BatchRationaleSQLPROP
      {
        get { return BatchRationaleSQL; }
      }
      
      /// <summary>
      /// getter for GetReportSQL to be implemented in derived class
      /// </summary>
      protected override string GetReportSQLPROP
      {
        get { return GetReportSQL; }
      }
    }

    /// <summary>
    /// Checks versions from the highest down: at or above Ora11g yields the 11g list, then at or
    /// above Ora10g yields the 10g list, and anything lower throws OmoException with
    /// NOT_SUPPORTED_IN_THIS_VERSION.
    /// </summary>
    private static ADDMTaskExecSQLContainer.BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion)
    {
      if (pDatabaseVersion >= DatabaseVersion.Ora11g)
      {
        return ADDMTaskExecSQLContainer.SQLList11g.GetInstance();
      }
      else if(pDatabaseVersion >= DatabaseVersion.Ora10g)
      {
        return ADDMTaskExecSQLContainer.SQLList10g.GetInstance();
      }
      else
      {
        //Not suported
        throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
      }
    }

    /// <summary>
    /// getter for FindingsSQL property
    /// </summary>
    /// <param name="pDBVersion"></param>
    /// <param name="fUseDBAView"></param>
    /// <returns></returns>
    internal static string GetFindingsSQL(DatabaseVersion pDBVersion, bool fUseDBAView, bool fBatch)
    {
      // Resolves the list for the version first, so an unsupported version throws before any SQL
      // is built.
      ADDMTaskExecSQLContainer.BaseSQLList sqllist = ADDMTaskExecSQLContainer.GetInstance(pDBVersion);
      return sqllist.GetFindingsSQL(fUseDBAView, fBatch);
    }

    /// <summary>
    /// getter for RecommendationsSQL property
    /// </summary>
    /// <param name="pDBVersion"></param>
    /// <param name="fUseDBAView"></param>
    /// <returns></returns>
    internal static string GetRecommendationsSQL(DatabaseVersion pDBVersion, bool fUseDBAView, bool fBatch)
    {
      // Same resolve-then-delegate step for recommendations.
      ADDMTaskExecSQLContainer.BaseSQLList sqllist = ADDMTaskExecSQLContainer.GetInstance(pDBVersion);
      return sqllist.GetRecommendationsSQL(fUseDBAView, fBatch);
    }

    /// <summary>
    /// getter for ActionsSQL property
    /// </summary>
    /// <param name="pDBVersion"></param>
    /// <param name="fUseDBAView"></param>
    /// <returns></returns>
    internal static string GetActionsSQL(DatabaseVersion pDBVersion, bool fUseDBAView, bool fBatch)
    {
      // Same resolve-then-delegate step for actions.
      ADDMTaskExecSQLContainer.BaseSQLList sqllist = ADDMTaskExecSQLContainer.GetInstance(pDBVersion);
      return sqllist.GetActionsSQL(fUseDBAView, fBatch);
    }

    /// <summary>
    /// getter for RationaleSQL property
    /// </summary>
    /// <param name="pDBVersion"></param>
    /// <param name="fUseDBAView"></param>
    /// <returns></returns>
    internal static string GetRationaleSQL(DatabaseVersion pDBVersion, bool fUseDBAView, bool fBatch)
    {
      // Same resolve-then-delegate step for rationale.
      ADDMTaskExecSQLContainer.BaseSQLList sqllist = ADDMTaskExecSQLContainer.GetInstance(pDBVersion);
      return sqllist.GetRationaleSQL(fUseDBAView, fBatch);
    }

    /// <summary>
    /// getter for GetReportSQL property
    /// </summary>
    /// <param name="pDBVersion"></param>
    /// <returns></returns>
    internal static string GetGetReportSQL(DatabaseVersion pDBVersion)
    {
      // The report text differs by version in its package call and bind variables, so the version
      // alone decides it.
      ADDMTaskExecSQLContainer.BaseSQLList sqllist = ADDMTaskExecSQLContainer.GetInstance(pDBVersion);
      return sqllist.GetGetReportSQL();
    }
  }
}
