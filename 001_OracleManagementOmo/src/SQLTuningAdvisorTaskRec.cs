/*
 * Gives SQLTuningAdvisorTaskRec objects a typed collection over the Omo CollectionBase, and builds
 * the query text used to read SQL Tuning Advisor task data from the data dictionary. In the
 * collection, each object-typed override casts its argument and forwards it to a typed overload,
 * which calls the base implementation. SQLTuningAdvisorTaskExecSQLContainer maps a DatabaseVersion
 * to a cached per-release SQL list and asks that list for a query. The list replaces <DBA_OR_USER>
 * with DBA or USER, and for plan queries replaces <EXPPLAN_TYPE> with the plan attribute text. The
 * 10g list hides base constants and overrides the matching virtual properties, and the base
 * methods read query text only through those properties. Callers still bind the named parameters
 * such as :TASK_ID themselves.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.Data.SqlTypes;

using Oracle.DataAccess;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// Represents a collection of SQLTuningAdvisorTaskRec objects.
  /// </summary>
  ///  <remarks>
  /// </remarks>

  public class SQLTuningAdvisorTaskRecCollection : CollectionBase
  {
    internal
    SQLTuningAdvisorTaskRecCollection( bool preserveCase): base(preserveCase)
    {
      // These inherited fields are set per instance, so every collection, including those made
      // through CreateNewCollection, starts with its own empty Hashtable and with m_keyIsNameOnly
      // set.
      m_hashedObjects = new System.Collections.Hashtable();
      m_keyIsNameOnly = true;
    }

    /// <summary>
    /// Lets the base class produce another collection of this concrete type. The new collection is
    /// empty and carries over only the case flag passed in, not this collection's members.
    /// </summary>
    internal override 
    CollectionBase CreateNewCollection( bool preserveCase)
    {
      return new SQLTuningAdvisorTaskRecCollection( preserveCase);
    }

    // Member functions which enable the formation of Omo collection views.
    public SQLTuningAdvisorTaskRecCollection
      CreateCollectionView(OmoCollectionObjectPredicate predicate) 
    {
      // Passes this collection and the predicate to CollectionsViewFactory, typed to this class,
      // so the view comes back as a SQLTuningAdvisorTaskRecCollection rather than as the base
      // type.
      return CollectionsViewFactory.CreateCollectionView<
          SQLTuningAdvisorTaskRecCollection>(this,predicate);
    }

    /// <summary>
    /// Gets or sets the member of the collection at the specified index.
    /// </summary>
    /// 
    /// <param name="index">The index of the collection member to access
    /// </param> 
    ///  <remarks>
    /// </remarks>

    public SQLTuningAdvisorTaskRec this[int index]
    {
      get 
      { 
        // The explicit cast throws InvalidCastException if the stored element is not a
        // SQLTuningAdvisorTaskRec. A null element is returned as null.
        return (SQLTuningAdvisorTaskRec) base[index]; 
      }
      set
      { 
        // No type check is needed here, because the property type already limits value to
        // SQLTuningAdvisorTaskRec or null.
        base[index] = value;
      }
    }
    /// <summary>
    /// Gets the member of the collection with the specified name. 
    /// </summary>
    /// 
    /// <param name="name">The name of the collection member to access
    /// </param> 
    ///  <remarks>
    /// </remarks>

    public SQLTuningAdvisorTaskRec this[string name]
    {
      get 
      {               
        // Uses as rather than a cast, so if GetByName returns null or an object of another type,
        // the result is null instead of an exception.
        return GetByName(name) as SQLTuningAdvisorTaskRec; 
      }
    }

    /// <summary>
    /// Inserts a SQLTuningAdvisorTaskRec object at the specified index.
    /// </summary>
    /// 
    /// <param name="index">The index for the new SQLTuningAdvisorTaskRec object.
    /// </param>
    /// <param name="value">The SQLTuningAdvisorTaskRec object to insert.
    /// </param>   
    ///  <remarks>
    /// </remarks>

    public void Insert(int index, SQLTuningAdvisorTaskRec value)
    {
      // The base prefix matters: a plain Insert(index, value) with this argument type would
      // resolve to this same overload and recurse without end.
      base.Insert(index, value);
    }

    /// <summary>
    /// Removes a SQLTuningAdvisorTaskRec object from the collection. 
    /// </summary>
    /// 
    /// <param name="value">The SQLTuningAdvisorTaskRec object to remove.
    /// </param>   
    ///  <remarks>
    /// </remarks>
      
    public void Remove(SQLTuningAdvisorTaskRec value)
    {
      // As in Insert, the base prefix stops this call from resolving back to this typed overload.
      base.Remove(value);
    }

    /// <summary>
    /// Indicates whether the specified SQLTuningAdvisorTaskRec object
    /// is contained in this collection.
    /// </summary>
    /// 
    /// <param name="value">The SQLTuningAdvisorTaskRec object to locate.
    /// </param>
    /// <returns>True if this collection contains the SQLTuningAdvisorTaskRec
    /// object; otherwise false. 
    /// </returns>
    ///  <remarks>
    /// </remarks>
 
    public bool Contains(SQLTuningAdvisorTaskRec value)
    {
      // The base prefix keeps the call from binding to this overload again.
      return base.Contains(value);
    }

    /// <summary>
    /// Gets the index in this collection of the specified SQLTuningAdvisorTaskRec 
    /// object.
    /// </summary>
    /// 
    /// <param name="value">The SQLTuningAdvisorTaskRec object to locate.
    /// </param>
    /// <returns>The index of the SQLTuningAdvisorTaskRec object if found; 
    /// otherwise -1.
    /// </returns>
    ///  <remarks>
    /// </remarks>
 
    public int IndexOf(SQLTuningAdvisorTaskRec value)
    {
      // Calls the base implementation directly; without the prefix, overload resolution would pick
      // this method itself.
      return base.IndexOf(value);
    }

    /// <summary>
    /// Adds a SQLTuningAdvisorTaskRec object to this collection.
    /// </summary>
    /// 
    /// <param name="value">The SQLTuningAdvisorTaskRec object to add.
    /// </param> 
    ///  <remarks>
    /// </remarks>
 
    public int Add(SQLTuningAdvisorTaskRec value)
    {
      // Returns whatever index the base Add reports for the new member.
      return base.Add(value);
    }

    /// <summary>
    /// Accepts only SQLTuningAdvisorTaskRec instances and signals any other OmoObject with
    /// InvalidCastException rather than storing it.
    /// </summary>
    internal override 
    void AddOrReplace( OmoObject obj)
    {
      // The is test is false for null, so a null obj also takes the throwing branch.
      if( obj is SQLTuningAdvisorTaskRec)
      {
        // Reached only after the type check, so this path never passes another OmoObject type to
        // the base helper.
        this.AddOrReplaceInColl( obj);
        return;
      }
      else
      {
        throw( new InvalidCastException());
      }
    }

    /// <summary>
    /// Inserts a SQLTuningAdvisorTaskRec object at the specified index.
    /// </summary>
    /// 
    /// <param name="index">The index for the new SQLTuningAdvisorTaskRec 
    /// object.
    /// </param>
    /// <param name="value">The SQLTuningAdvisorTaskRec object to insert.
    /// </param>   
    ///  <remarks>
    /// </remarks> 

    public override void Insert(int index, Object value)
    {
      // The cast makes overload resolution choose the typed Insert; without it the call would bind
      // to this override and recurse. A non-SQLTuningAdvisorTaskRec value throws
      // InvalidCastException here, while null passes the cast.
      Insert(index, ( SQLTuningAdvisorTaskRec) value);
    }

    /// <summary>
    /// Removes a SQLTuningAdvisorTaskRec object from this collection.
    /// </summary>
    /// 
    /// <param name="value">The SQLTuningAdvisorTaskRec object to remove.
    /// </param>   
    ///  <remarks>
    /// </remarks>
   
    public override void Remove(Object value)
    {
      // The cast routes to the typed Remove; an argument of another type throws
      // InvalidCastException instead of silently matching nothing.
      Remove( (SQLTuningAdvisorTaskRec) value);
    }

    /// <summary>
    /// Determines whether the specified SQLTuningAdvisorTaskRec object
    /// is contained in this collection.
    /// </summary>
    /// 
    /// <param name="value">The SQLTuningAdvisorTaskRec object to locate.
    /// </param>
    /// <returns>True if this collection contains the SQLTuningAdvisorTaskRec
    /// object; otherwise false.
    /// </returns>   
    ///  <remarks>
    /// </remarks>

    public override bool Contains(Object value)
    {
      // Because of the cast, asking about an object of another type throws InvalidCastException
      // rather than returning false.
      return Contains( (SQLTuningAdvisorTaskRec) value);
    }

    /// <summary>
    /// Gets the index in this collection of the specified 
    /// SQLTuningAdvisorTaskRec object.
    /// </summary>
    /// 
    /// <param name="value">The SQLTuningAdvisorTaskRec object to locate.
    /// </param>
    /// <returns>The index of the SQLTuningAdvisorTaskRec object if found; 
    /// otherwise -1.
    /// </returns>    
    ///  <remarks>
    /// </remarks>
  
    public override int IndexOf(Object value)
    {
      // As with Contains, a value of another type throws InvalidCastException instead of producing
      // -1.
      return IndexOf( (SQLTuningAdvisorTaskRec) value);
    }

    /// <summary>
    /// Adds an object to this collection.
    /// </summary>
    /// 
    /// <param name="value">The SQLTuningAdvisorTaskRec object to add.
    /// </param>  
    ///  <remarks>
    /// </remarks>
      
    public override int Add(Object value)
    {
      // The cast selects the typed Add and rejects other types with InvalidCastException before
      // anything is stored.
      return Add((SQLTuningAdvisorTaskRec) value);
    }
  }

  //==========================================================================
  class SQLTuningAdvisorTaskExecSQLContainer
  {

    //===========================================================================
    class BaseSQLList
    {
      // SQL Tuning Advisor
      protected const string SQLStatementsSTSSQL =
        "SELECT O.OBJECT_ID,\r\n   S.SQL_ID,\r\n   S.SQL_TEXT,\r\n   S.PARSING_SCHEMA_NAME\r\nFROM   <DBA_OR_USER>_ADVISOR_OBJECTS O,\r\n" +
        "   TABLE(DBMS_SQLTUNE.SELECT_SQLSET(:SQLSET_NAME, NULL, NULL, NULL,\r\n                                    NULL, NULL, 1, NULL, NULL, NULL,\r\n" +
        "                                    :SQLSET_OWNER)) S\r\nWHERE  O.TYPE_ID = 7 AND\r\n   O.TASK_ID = :TASK_ID AND\r\n   O.EXECUTION_NAME = :EXECUTION_NAME AND\r\n" +
        "   O.ATTR1 = S.SQL_ID\r\nORDER BY O.OBJECT_ID";


      /// <summary>
      /// The 11g text-based statement query reads the statement straight from the advisor object
      /// rows, aliasing ATTR1, ATTR4 and ATTR3. It tests EXECUTION_NAME IS NULL instead of binding
      /// a value, so :TASK_ID is its only bind.
      /// </summary>
      protected const string SQLStatementsTextSQL =
        "SELECT O.OBJECT_ID,\r\n   O.ATTR1 AS SQL_ID,\r\n   O.ATTR4 AS SQL_TEXT,\r\n   O.ATTR3 AS PARSING_SCHEMA_NAME\r\nFROM   <DBA_OR_USER>_ADVISOR_OBJECTS O\r\n" +
        "WHERE  O.TYPE_ID = 7 AND\r\n   O.TASK_ID = :TASK_ID AND\r\n   EXECUTION_NAME IS NULL\r\nORDER BY O.OBJECT_ID";

      /// <summary>
      /// TYPE_ID is aliased FINDING_TYPE; the 10g text selects F.TYPE under the same alias, so
      /// readers see one column name on both releases.
      /// </summary>
      protected const string FindingsSQL =
        "SELECT F.OBJECT_ID,\r\n     F.FINDING_ID,\r\n     F.TYPE_ID AS FINDING_TYPE,\r\n     F.MESSAGE AS FINDING\r\n" +
        "FROM   <DBA_OR_USER>_ADVISOR_FINDINGS F\r\nWHERE  F.TASK_ID = :TASK_ID AND\r\n   F.EXECUTION_NAME = :EXECUTION_NAME\r\nORDER BY F.OBJECT_ID, F.FINDING_ID";

      /// <summary>
      /// Recommendations are joined to findings on FINDING_ID to supply OBJECT_ID. Both tables are
      /// filtered by task and execution, so :TASK_ID and :EXECUTION_NAME each occur twice. A caller
      /// binding by position rather than by name would need one value per occurrence.
      /// </summary>
      protected const string RecommendationsSQL =
        "SELECT F.OBJECT_ID,\r\n   R.FINDING_ID,\r\n   R.REC_ID,\r\n   R.TYPE AS RECOMMENDATION_TYPE,\r\n   R.BENEFIT\r\n" +
        "FROM   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R,\r\n   <DBA_OR_USER>_ADVISOR_FINDINGS F\r\nWHERE  R.TASK_ID = :TASK_ID AND\r\n" +
        "   R.EXECUTION_NAME = :EXECUTION_NAME AND\r\n   F.TASK_ID = :TASK_ID AND\r\n   F.EXECUTION_NAME = :EXECUTION_NAME AND\r\n" +
        "   R.FINDING_ID = F.FINDING_ID\r\nORDER BY F.OBJECT_ID, R.FINDING_ID, R.REC_ID";

      /// <summary>
      /// Three-way join from actions through recommendations to findings, matched on REC_ID,
      /// FINDING_ID and OBJECT_ID. The ORDER BY lists rows grouped by statement, then finding, then
      /// recommendation, then action.
      /// </summary>
      protected const string ActionsSQL =
        "SELECT F.OBJECT_ID,\r\n   R.FINDING_ID,\r\n   A.REC_ID,\r\n   A.ACTION_ID,\r\n   A.MESSAGE AS RECOMMENDATION,\r\n" +
        "   A.COMMAND_ID AS ACTION_CODE,\r\n   A.ATTR1,\r\n   A.ATTR2,\r\n   A.ATTR3\r\nFROM   <DBA_OR_USER>_ADVISOR_ACTIONS A,\r\n   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R,\r\n" +
        "   <DBA_OR_USER>_ADVISOR_FINDINGS F\r\nWHERE  A.TASK_ID = :TASK_ID AND\r\n   A.EXECUTION_NAME = :EXECUTION_NAME AND\r\n   R.TASK_ID = :TASK_ID AND\r\n" +
        "   R.EXECUTION_NAME = :EXECUTION_NAME AND\r\n   F.TASK_ID = :TASK_ID AND\r\n   F.EXECUTION_NAME = :EXECUTION_NAME AND\r\n   A.REC_ID = R.REC_ID AND\r\n" +
        "   R.FINDING_ID = F.FINDING_ID AND\r\n   A.OBJECT_ID = F.OBJECT_ID\r\nORDER BY F.OBJECT_ID, R.FINDING_ID, A.REC_ID, A.ACTION_ID";

      /// <summary>
      /// Has the same shape as ActionsSQL, with rationale rows in place of actions, and is ordered
      /// down to RATIONALE_ID.
      /// </summary>
      protected const string RationaleSQL =
        "SELECT F.OBJECT_ID,\r\n   R.FINDING_ID,\r\n   RA.REC_ID,\r\n   RA.RATIONALE_ID,\r\n   RA.MESSAGE AS RATIONALE\r\n" +
        "FROM   <DBA_OR_USER>_ADVISOR_RATIONALE RA,\r\n   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R,\r\n" +
        "   <DBA_OR_USER>_ADVISOR_FINDINGS F\r\nWHERE  RA.TASK_ID = :TASK_ID AND\r\n   RA.EXECUTION_NAME = :EXECUTION_NAME AND\r\n   R.TASK_ID = :TASK_ID AND\r\n" +
        "   R.EXECUTION_NAME = :EXECUTION_NAME AND\r\n   F.TASK_ID = :TASK_ID AND\r\n   F.EXECUTION_NAME = :EXECUTION_NAME AND\r\n   RA.REC_ID = R.REC_ID AND\r\n" +
        "   R.FINDING_ID = F.FINDING_ID AND\r\n   RA.OBJECT_ID = F.OBJECT_ID\r\nORDER BY F.OBJECT_ID, R.FINDING_ID, RA.REC_ID, RA.RATIONALE_ID";

      /// <summary>
      /// Walks the plan as a tree, starting from the row with ID = 0 and following PARENT_ID links.
      /// The task, execution, object and attribute filters are repeated in both CONNECT BY and
      /// START WITH, so the walk stays inside one plan. ORDER SIBLINGS BY POSITION keeps child
      /// steps in order under each parent.
      /// </summary>
      protected const string ExplainPlanSQL =
        "SELECT ID,\r\n   PARENT_ID,\r\n   OPERATION || ' ' || OPTIONS || ' ' || OBJECT_NAME AS OPERATION,\r\n" +
        "   OPTIMIZER,\r\n   COST,\r\n   CARDINALITY,\r\n   BYTES,\r\n   PARTITION_START,\r\n   PARTITION_STOP,\r\n   CPU_COST,\r\n   IO_COST,\r\n   ACCESS_PREDICATES,\r\n" +
        "   FILTER_PREDICATES,\r\n   TIME\r\nFROM   <DBA_OR_USER>_ADVISOR_SQLPLANS\r\nCONNECT BY PRIOR ID = PARENT_ID AND\r\n  TASK_ID = :TASK_ID AND\r\n" +
        "  EXECUTION_NAME = :EXECUTION_NAME AND\r\n  OBJECT_ID = :OBJECT_ID AND\r\n  ATTRIBUTE = '<EXPPLAN_TYPE>'\r\nSTART WITH ID = 0 AND\r\n" +
        "  TASK_ID = :TASK_ID AND\r\n  EXECUTION_NAME = :EXECUTION_NAME AND\r\n  OBJECT_ID = :OBJECT_ID AND\r\n  ATTRIBUTE = '<EXPPLAN_TYPE>'\r\nORDER SIBLINGS BY POSITION";

      /// <summary>
      /// P.ID = 0 picks the single root plan row for the chosen plan type, and PLAN_ID joins it to
      /// that plan's statistics. DECODE yields 'PARTIAL' when EXECUTIONS is 0 and 'COMPLETE' for
      /// any other value.
      /// </summary>
      protected const string TestExecStatsSQL =
        "SELECT S.PARSE_TIME,\r\n   S.ELAPSED_TIME,\r\n   S.CPU_TIME,\r\n   S.USER_IO_TIME,\r\n   S.BUFFER_GETS,\r\n   S.DISK_READS,\r\n   S.DIRECT_WRITES,\r\n   S.ROWS_PROCESSED,\r\n" +
        "   S.EXECUTIONS,\r\n   S.FETCHES,\r\n   DECODE(S.EXECUTIONS,\r\n          0, 'PARTIAL',\r\n          'COMPLETE') AS COMPLETION_STATUS\r\nFROM   <DBA_OR_USER>_ADVISOR_SQLPLANS P,\r\n" +
        "   <DBA_OR_USER>_ADVISOR_SQLSTATS S\r\nWHERE P.ID = 0 AND\r\n  P.TASK_ID = :TASK_ID AND\r\n  P.EXECUTION_NAME = :EXECUTION_NAME AND\r\n  P.OBJECT_ID = :OBJECT_ID AND\r\n  P.ATTRIBUTE =  '<EXPPLAN_TYPE>' AND\r\n" +
        "  S.TASK_ID = :TASK_ID AND\r\n  S.EXECUTION_NAME = :EXECUTION_NAME AND\r\n  S.OBJECT_ID = :OBJECT_ID AND\r\n  P.PLAN_ID = S.PLAN_ID";

      /// <summary>
      /// Reads ALL_TAB_STATISTICS, which is not templated, so the DBA/USER choice does not apply.
      /// It binds :OBJECT_OWNER and :OBJECT_NAME.
      /// </summary>
      protected const string TabStatsSQL =
        "SELECT S.LAST_ANALYZED\r\nFROM   ALL_TAB_STATISTICS S\r\nWHERE  S.OWNER = :OBJECT_OWNER AND\r\n   S.TABLE_NAME = :OBJECT_NAME";

      /// <summary>
      /// Same as TabStatsSQL but for index statistics, matched on INDEX_NAME.
      /// </summary>
      protected const string IndStatsSQL =
        "SELECT S.LAST_ANALYZED\r\nFROM   ALL_IND_STATISTICS S\r\nWHERE  S.OWNER = :OBJECT_OWNER AND\r\n   S.INDEX_NAME = :OBJECT_NAME";

      /// <summary>
      /// Always queries DBA_SQL_PROFILES in the DEFAULT category. It matches by the signature
      /// DBMS_SQLTUNE.SQLTEXT_TO_SIGNATURE computes from :SQL_TEXT, so the caller binds the
      /// statement text rather than a profile name.
      /// </summary>
      protected const string SQLProfileSQL =
        "SELECT CREATED,\r\n   LAST_MODIFIED\r\nFROM   DBA_SQL_PROFILES\r\n" +
        "WHERE  CATEGORY = 'DEFAULT' AND\r\n   SIGNATURE = DBMS_SQLTUNE.SQLTEXT_TO_SIGNATURE(:SQL_TEXT)";

      /// <summary>
      /// Selecting from DUAL returns the report as a single row. This 11g form binds :TASK_NAME,
      /// :OWNER and :EXECUTION_NAME.
      /// </summary>
      protected const string GetReportSQL =
        "SELECT DBMS_SQLTUNE.REPORT_TUNING_TASK(:TASK_NAME, 'TEXT',\r\n" +
        "         'TYPICAL', 'ALL', NULL, NULL, :OWNER, :EXECUTION_NAME)\r\nFROM   DUAL";

      //--------------------------------------------------------------------------
      // sort of abstract types to override to get per-database version objects
      protected virtual string SQLStatementsSTSSQLPROP
      {
        // Base methods read query text only through these virtual properties, never through the
        // constants directly. That is what lets the hiding constants in SQLList10g take effect.
        get { return SQLStatementsSTSSQL; }
      }

      protected virtual string SQLStatementsTextSQLPROP
      {
        get { return SQLStatementsTextSQL; }
      }

      protected virtual string FindingsSQLPROP
      {
        get { return FindingsSQL; }
      }

      protected virtual string RecommendationsSQLPROP
      {
        get { return RecommendationsSQL; }
      }

      protected virtual string ActionsSQLPROP
      {
        get { return ActionsSQL; }
      }

      protected virtual string RationaleSQLPROP
      {
        get { return RationaleSQL; }
      }

      protected virtual string ExplainPlanSQLPROP
      {
        get { return ExplainPlanSQL; }
      }

      /// <summary>
      /// SQLList10g does not override this property, so both lists return this same text.
      /// </summary>
      protected virtual string TestExecStatsSQLPROP
      {
        get { return TestExecStatsSQL; }
      }

      /// <summary>
      /// Not overridden in SQLList10g; the table-statistics text is identical for every supported
      /// release.
      /// </summary>
      protected virtual string TabStatsSQLPROP
      {
        get { return TabStatsSQL; }
      }

      protected virtual string IndStatsSQLPROP
      {
        get { return IndStatsSQL; }
      }

      /// <summary>
      /// Also not overridden in SQLList10g, so the profile lookup text is shared by both lists.
      /// </summary>
      protected virtual string SQLProfileSQLPROP
      {
        get { return SQLProfileSQL; }
      }

      protected virtual string GetReportSQLPROP
      {
        get { return GetReportSQL; }
      }

      //--------------------------------------------------------------------------
      internal virtual string GetSQLStatementsSTSSQL(bool fUseDBAView)
      {
        // The set-based statement query joins advisor objects to the rows returned by
        // DBMS_SQLTUNE.SELECT_SQLSET on SQL_ID. It binds :SQLSET_NAME, :SQLSET_OWNER, :TASK_ID and
        // :EXECUTION_NAME.
        string ret = SQLStatementsSTSSQLPROP;
        // Replace substitutes every occurrence. For example, true gives DBA_ADVISOR_OBJECTS and
        // false gives USER_ADVISOR_OBJECTS.
        ret = ret.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" : "USER");

        return ret;
      }

      internal virtual string GetSQLStatementsTextSQL(bool fUseDBAView)
      {
        string ret = SQLStatementsTextSQLPROP;
        // With fUseDBAView false, the query reads USER_ADVISOR_OBJECTS.
        ret = ret.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" : "USER");

        return ret;
      }

      internal virtual string GetFindingsSQL(bool fUseDBAView)
      {
        string ret = FindingsSQLPROP;
        // For example, true yields FROM DBA_ADVISOR_FINDINGS F.
        ret = ret.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" : "USER");

        return ret;
      }

      internal virtual string GetRecommendationsSQL(bool fUseDBAView)
      {
        string ret = RecommendationsSQLPROP;
        // Both the recommendations and the findings table names are rewritten together, so the two
        // always come from the same view family.
        ret = ret.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" : "USER");

        return ret;
      }

      internal virtual string GetActionsSQL(bool fUseDBAView)
      {
        string ret = ActionsSQLPROP;
        // All three joined table names take the same prefix in one pass.
        ret = ret.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" : "USER");

        return ret;
      }

      internal virtual string GetRationaleSQL(bool fUseDBAView)
      {
        string ret = RationaleSQLPROP;
        ret = ret.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" : "USER");

        return ret;
      }

      /// <summary>
      /// Needs two substitutions: the view prefix, and the plan attribute literal that picks which
      /// stored plan to walk.
      /// </summary>
      internal virtual string GetExplainPlanSQL(bool fUseDBAView,
        ExplainPlanType expPlanType)
      {
        string ret = ExplainPlanSQLPROP;
        ret = ret.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" :
          "USER");

        // Get the explain plan type text for the query
        // This is used to distinguish among the different types of Explain Plans 
        string expPlanTypeText = String.Empty;
        // Each known ExplainPlanType maps to the ATTRIBUTE text written into the query. Any other
        // value leaves nothing between the quotes.
        switch (expPlanType)
        {
          case ExplainPlanType.Original:
            expPlanTypeText = "Original";
            break;

          case ExplainPlanType.Adjusted:
            expPlanTypeText = "Original with adjusted cost";
            break;

          case ExplainPlanType.SQLProfile:
            expPlanTypeText = "Using SQL profile";
            break;

          case ExplainPlanType.Index:
            expPlanTypeText = "Using new indices";
            break;

          default:
            expPlanTypeText = String.Empty;
            break;
        }

        // Both occurrences are replaced, the one in CONNECT BY and the one in START WITH. For
        // example, Adjusted gives ATTRIBUTE = 'Original with adjusted cost' in each.
        ret = ret.Replace("<EXPPLAN_TYPE>", expPlanTypeText);

        return ret;
      }

      /// <summary>
      /// Repeats the plan-type mapping of GetExplainPlanSQL, so a change to one switch's text must
      /// be made in the other to keep the two queries on the same plan.
      /// </summary>
      internal virtual string GetTestExecStatsSQL(bool fUseDBAView,
        ExplainPlanType expPlanType)
      {
        string ret = TestExecStatsSQLPROP;
        ret = ret.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" :
          "USER");

        // Get the explain plan type text for the query
        // This is used to distinguish among the different types of Explain Plans 
        string expPlanTypeText = String.Empty;
        switch (expPlanType)
        {
          case ExplainPlanType.Original:
            expPlanTypeText = "Original";
            break;

          case ExplainPlanType.Adjusted:
            expPlanTypeText = "Original with adjusted cost";
            break;

          case ExplainPlanType.SQLProfile:
            expPlanTypeText = "Using SQL profile";
            break;

          case ExplainPlanType.Index:
            expPlanTypeText = "Using new indices";
            break;

          default:
            expPlanTypeText = String.Empty;
            break;
        }

        // TestExecStatsSQL holds the placeholder once, in the P.ATTRIBUTE condition.
        ret = ret.Replace("<EXPPLAN_TYPE>", expPlanTypeText);

        return ret;
      }

      /// <summary>
      /// Takes no fUseDBAView, because this query uses the ALL_ view with no placeholder.
      /// </summary>
      internal virtual string GetTabStatsSQL()
      {
        string ret = TabStatsSQLPROP;

        return ret;
      }

      internal virtual string GetIndStatsSQL()
      {
        string ret = IndStatsSQLPROP;

        return ret;
      }

      /// <summary>
      /// Returned as is; the DBA_SQL_PROFILES name is fixed in the text.
      /// </summary>
      internal virtual string GetSQLProfileSQL()
      {
        string ret = SQLProfileSQLPROP;

        return ret;
      }

      /// <summary>
      /// Takes no substitution, so the selected list alone decides between the one-argument and the
      /// full REPORT_TUNING_TASK call.
      /// </summary>
      internal virtual string GetGetReportSQL()
      {
        string ret = GetReportSQLPROP;

        return ret;
      }
    };

    //===========================================================================
    // Instances of the following are the versions of SQL for the different
    // releases of the database that we support.  It may be that a given 
    // release will make only minor adjustments to its predecessor, or it may 
    // be that the version will differ significantly.  Whatever it is, we'll
    // capture the appropriate version of SQL in these classes.
    private class SQLList11g : BaseSQLList
    {
      /// <summary>
      /// SQLList11g adds nothing to BaseSQLList, so the 11g list is exactly the base text.
      /// </summary>
      private static SQLList11g m_instance;

      internal static BaseSQLList GetInstance()
      {
        // Created on the first call and reused afterwards; the instance holds no per-call state.
        if (m_instance == null)
          m_instance = new SQLList11g();

        return m_instance;
      }
    }

    ///===========================================================================
    private class SQLList10g : BaseSQLList
    {
      // SQL Tuning Advisor
      protected new const string SQLStatementsSTSSQL =
        "SELECT O.OBJECT_ID,\r\n   S.SQL_ID,\r\n   S.SQL_TEXT,\r\n   S.PARSING_SCHEMA_NAME\r\nFROM   <DBA_OR_USER>_ADVISOR_OBJECTS O,\r\n" +
      "   TABLE(DBMS_SQLTUNE.SELECT_SQLSET(:SQLSET_NAME, NULL, NULL, NULL,\r\n                                    NULL, NULL, 1, NULL, NULL, NULL,\r\n" +
      "                                    :SQLSET_OWNER)) S\r\nWHERE  O.TYPE_ID = 7 AND\r\n   O.TASK_ID = :TASK_ID AND\r\n" +
      "   O.ATTR1 = S.SQL_ID\r\nORDER BY O.OBJECT_ID";

      /// <summary>
      /// Unlike the base text, this has no EXECUTION_NAME condition, so :TASK_ID is its only bind.
      /// </summary>
      protected new const string SQLStatementsTextSQL =
        "SELECT O.OBJECT_ID,\r\n   O.ATTR1 AS SQL_ID,\r\n   O.ATTR4 AS SQL_TEXT,\r\n   O.ATTR3 AS PARSING_SCHEMA_NAME\r\nFROM   <DBA_OR_USER>_ADVISOR_OBJECTS O\r\n" +
        "WHERE  O.TYPE_ID = 7 AND\r\n   O.TASK_ID = :TASK_ID\r\nORDER BY O.OBJECT_ID";

      /// <summary>
      /// Selects F.TYPE instead of F.TYPE_ID, and filters only by task, without an execution name.
      /// </summary>
      protected new const string FindingsSQL =
        "SELECT F.OBJECT_ID,\r\n     F.FINDING_ID,\r\n     F.TYPE AS FINDING_TYPE,\r\n     F.MESSAGE AS FINDING\r\n" +
        "FROM   <DBA_OR_USER>_ADVISOR_FINDINGS F\r\nWHERE  F.TASK_ID = :TASK_ID\r\nORDER BY F.OBJECT_ID, F.FINDING_ID";

      /// <summary>
      /// Filters both tables by :TASK_ID alone; no :EXECUTION_NAME appears.
      /// </summary>
      protected new const string RecommendationsSQL =
        "SELECT F.OBJECT_ID,\r\n   R.FINDING_ID,\r\n   R.REC_ID,\r\n   R.TYPE AS RECOMMENDATION_TYPE,\r\n   R.BENEFIT\r\n" +
        "FROM   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R,\r\n   <DBA_OR_USER>_ADVISOR_FINDINGS F\r\nWHERE  R.TASK_ID = :TASK_ID AND\r\n" +
        "   F.TASK_ID = :TASK_ID AND\r\n   R.FINDING_ID = F.FINDING_ID\r\nORDER BY F.OBJECT_ID, R.FINDING_ID, R.REC_ID";

      /// <summary>
      /// Same joins and ordering as the base ActionsSQL, minus every execution-name condition.
      /// </summary>
      protected new const string ActionsSQL =
        "SELECT F.OBJECT_ID,\r\n   R.FINDING_ID,\r\n   A.REC_ID,\r\n   A.ACTION_ID,\r\n   A.MESSAGE AS RECOMMENDATION,\r\n" +
        "   A.COMMAND_ID AS ACTION_CODE,\r\n   A.ATTR1,\r\n   A.ATTR2,\r\n   A.ATTR3\r\nFROM   <DBA_OR_USER>_ADVISOR_ACTIONS A,\r\n   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R,\r\n" +
        "   <DBA_OR_USER>_ADVISOR_FINDINGS F\r\nWHERE  A.TASK_ID = :TASK_ID AND\r\n   R.TASK_ID = :TASK_ID AND\r\n   F.TASK_ID = :TASK_ID AND\r\n   A.REC_ID = R.REC_ID AND\r\n" +
        "   R.FINDING_ID = F.FINDING_ID AND\r\n   A.OBJECT_ID = F.OBJECT_ID\r\nORDER BY F.OBJECT_ID, R.FINDING_ID, A.REC_ID, A.ACTION_ID";

      /// <summary>
      /// Same shape as the base RationaleSQL, but filtered by task only.
      /// </summary>
      protected new const string RationaleSQL =
        "SELECT F.OBJECT_ID,\r\n   R.FINDING_ID,\r\n   RA.REC_ID,\r\n   RA.RATIONALE_ID,\r\n   RA.MESSAGE AS RATIONALE\r\n" +
        "FROM   <DBA_OR_USER>_ADVISOR_RATIONALE RA,\r\n   <DBA_OR_USER>_ADVISOR_RECOMMENDATIONS R,\r\n" +
        "   <DBA_OR_USER>_ADVISOR_FINDINGS F\r\nWHERE  RA.TASK_ID = :TASK_ID AND\r\n   R.TASK_ID = :TASK_ID AND\r\n   F.TASK_ID = :TASK_ID AND\r\n" +
        "   RA.REC_ID = R.REC_ID AND\r\n   R.FINDING_ID = F.FINDING_ID AND\r\n   RA.OBJECT_ID = F.OBJECT_ID\r\nORDER BY F.OBJECT_ID, R.FINDING_ID, RA.REC_ID, RA.RATIONALE_ID";

      /// <summary>
      /// Reads the _SQLTUNE_PLANS view instead of _ADVISOR_SQLPLANS. The walk is bounded by task,
      /// object and attribute, with no execution name.
      /// </summary>
      protected new const string ExplainPlanSQL =
        "SELECT ID,\r\n   PARENT_ID,\r\n   OPERATION || ' ' || OPTIONS || ' ' || OBJECT_NAME AS OPERATION,\r\n" +
        "   OPTIMIZER,\r\n   COST,\r\n   CARDINALITY,\r\n   BYTES,\r\n   PARTITION_START,\r\n   PARTITION_STOP,\r\n   CPU_COST,\r\n   IO_COST,\r\n   ACCESS_PREDICATES,\r\n" +
        "   FILTER_PREDICATES,\r\n   TIME\r\nFROM   <DBA_OR_USER>_SQLTUNE_PLANS\r\nCONNECT BY PRIOR ID = PARENT_ID AND\r\n  TASK_ID = :TASK_ID AND\r\n" +
        "  OBJECT_ID = :OBJECT_ID AND\r\n  ATTRIBUTE = '<EXPPLAN_TYPE>'\r\nSTART WITH ID = 0 AND\r\n" +
        "  TASK_ID = :TASK_ID AND\r\n  OBJECT_ID = :OBJECT_ID AND\r\n  ATTRIBUTE = '<EXPPLAN_TYPE>'\r\nORDER SIBLINGS BY POSITION";

      /// <summary>
      /// The one-argument call binds only :TASK_NAME, so :OWNER and :EXECUTION_NAME are absent from
      /// this text.
      /// </summary>
      protected new const string GetReportSQL =
        "SELECT DBMS_SQLTUNE.REPORT_TUNING_TASK(:TASK_NAME)\r\nFROM   DUAL";

      /// <summary>
      /// A separate static field from the one in SQLList11g, so each class caches its own instance.
      /// </summary>
      private static SQLList10g m_instance;

      internal static BaseSQLList GetInstance()
      {
        if (m_instance == null)
          m_instance = new SQLList10g();

        return m_instance;
      }

      /// <summary>
      /// These overrides are needed because const members cannot be virtual. Without them, the base
      /// getters would keep returning the base constants despite the new declarations above.
      /// </summary>
      protected override string SQLStatementsSTSSQLPROP
      {
        get { return SQLStatementsSTSSQL; }
      }

      protected override string SQLStatementsTextSQLPROP
      {
        get { return SQLStatementsTextSQL; }
      }

      protected override string FindingsSQLPROP
      {
        get { return FindingsSQL; }
      }

      protected override string RecommendationsSQLPROP
      {
        get { return RecommendationsSQL; }
      }

      protected override string ActionsSQLPROP
      {
        get { return ActionsSQL; }
      }

      protected override string RationaleSQLPROP
      {
        get { return RationaleSQL; }
      }

      /// <summary>
      /// Returns the 10g plan text, so GetExplainPlanSQL yields the _SQLTUNE_PLANS query for 10g.
      /// </summary>
      protected override string ExplainPlanSQLPROP
      {
        get { return ExplainPlanSQL; }
      }

      protected override string GetReportSQLPROP
      {
        get { return GetReportSQL; }
      }
    };

    //-------------------------------------------------------------------------
    static BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion)
    {
      // If we're on 11g or newer, use the 11g version
      if (pDatabaseVersion >= DatabaseVersion.Ora11g)
        return SQLList11g.GetInstance();

      // If we're on 10g, use the 10g version
      if (pDatabaseVersion >= DatabaseVersion.Ora10g)
        return SQLList10g.GetInstance();

      // Earlier releases are not supported.
      throw (new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null));
    }

    /// <summary>
    /// Each wrapper resolves the list again through GetInstance, so every call repeats the version
    /// check. Any call for a release older than 10g throws OmoException.
    /// </summary>
    internal static string GetSQLStatementsSTSSQL(DatabaseVersion pDBVersion,
      bool fUseDBAView)
    {
      BaseSQLList list = GetInstance(pDBVersion);
      // For example, Ora10g with fUseDBAView true yields the 10g set-based text, which binds no
      // :EXECUTION_NAME, over DBA_ADVISOR_OBJECTS.
      return (list.GetSQLStatementsSTSSQL(fUseDBAView));
    }

    internal static string GetSQLStatementsTextSQL(DatabaseVersion pDBVersion,
      bool fUseDBAView)
    {
      BaseSQLList list = GetInstance(pDBVersion);
      return (list.GetSQLStatementsTextSQL(fUseDBAView));
    }

    internal static string GetFindingsSQL(DatabaseVersion pDBVersion,
      bool fUseDBAView)
    {
      BaseSQLList list = GetInstance(pDBVersion);
      // An 11g or newer version gets the TYPE_ID form with an execution filter; 10g gets the TYPE
      // form filtered by task only.
      return (list.GetFindingsSQL(fUseDBAView));
    }

    internal static string GetRecommendationsSQL(DatabaseVersion pDBVersion,
      bool fUseDBAView)
    {
      BaseSQLList list = GetInstance(pDBVersion);
      return (list.GetRecommendationsSQL(fUseDBAView));
    }

    internal static string GetActionsSQL(DatabaseVersion pDBVersion,
      bool fUseDBAView)
    {
      BaseSQLList list = GetInstance(pDBVersion);
      return (list.GetActionsSQL(fUseDBAView));
    }

    internal static string GetRationaleSQL(DatabaseVersion pDBVersion,
      bool fUseDBAView)
    {
      BaseSQLList list = GetInstance(pDBVersion);
      return (list.GetRationaleSQL(fUseDBAView));
    }

    /// <summary>
    /// For example, Ora10g, false and Original give a walk over USER_SQLTUNE_PLANS with ATTRIBUTE =
    /// 'Original'.
    /// </summary>
    internal static string GetExplainPlanSQL(DatabaseVersion pDBVersion,
      bool fUseDBAView, ExplainPlanType expPlanType)
    {
      BaseSQLList list = GetInstance(pDBVersion);
      return (list.GetExplainPlanSQL(fUseDBAView, expPlanType));
    }

    /// <summary>
    /// Because SQLList10g does not override this query, 10g receives the base text, which names
    /// _ADVISOR_SQLPLANS and _ADVISOR_SQLSTATS and binds :EXECUTION_NAME.
    /// </summary>
    internal static string GetTestExecStatsSQL(DatabaseVersion pDBVersion,
      bool fUseDBAView, ExplainPlanType expPlanType)
    {
      BaseSQLList list = GetInstance(pDBVersion);
      return (list.GetTestExecStatsSQL(fUseDBAView, expPlanType));
    }

    /// <summary>
    /// The version only chooses the list; both lists return the same text, but a release older than
    /// 10g still throws.
    /// </summary>
    internal static string GetTabStatsSQL(DatabaseVersion pDBVersion)
    {
      BaseSQLList list = GetInstance(pDBVersion);
      return (list.GetTabStatsSQL());
    }

    internal static string GetIndStatsSQL(DatabaseVersion pDBVersion)
    {
      BaseSQLList list = GetInstance(pDBVersion);
      return (list.GetIndStatsSQL());
    }

    /// <summary>
    /// The profile text is the same on every supported release; the version argument only triggers
    /// the support check.
    /// </summary>
    internal static string GetSQLProfileSQL(DatabaseVersion pDBVersion)
    {
      BaseSQLList list = GetInstance(pDBVersion);
      return (list.GetSQLProfileSQL());
    }

    /// <summary>
    /// Returns the three-bind report call for 11g or newer and the task-name-only call for 10g.
    /// </summary>
    internal static string GetGetReportSQL(DatabaseVersion pDBVersion)
    {
      BaseSQLList list = GetInstance(pDBVersion);
      return (list.GetGetReportSQL());
    }
  };
}
