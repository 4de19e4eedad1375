/*
 * Keeps SQL Tuning Advisor task executions in a typed collection and builds the PL/SQL block that
 * carries out a single tuning recommendation. SQLTuningAdvisorTaskExecutionCollection narrows the
 * AdvisorTaskExecutionCollection members to SQLTuningAdvisorTaskExecution and forwards to the base
 * for storage and name lookup. SQLTuningAdvisorTaskExecSQLGenerator picks a template from the
 * recommendation's one action code and, for profiles, from the connection's database version, then
 * replaces the angle-bracket placeholders with the action's arguments. The result is a one-element
 * list, or null when the recommendation does not have exactly one action or its action code has no
 * template.
 */
namespace Oracle.Management.Omo
{
	using System;
    using System.Collections;


	/// <summary>
	/// Summary description for SQLTuningAdvisorTaskExecutionCollection.
	/// </summary>
    public class SQLTuningAdvisorTaskExecutionCollection :AdvisorTaskExecutionCollection
    {
        /// <summary>
        /// Passes preserveCase to the base constructor, which also creates the name Hashtable; no
        /// extra state is added here.
        /// </summary>
        internal SQLTuningAdvisorTaskExecutionCollection(bool preserveCase) : base(preserveCase)
        {
        }
        /// <summary>
        /// Overridden so that a collection made through CreateNewCollection has this subtype rather
        /// than the base type.
        /// </summary>
        internal override CollectionBase CreateNewCollection(bool preserveCase)
        {
            return new SQLTuningAdvisorTaskExecutionCollection(preserveCase);
        }

        /// <summary>
        /// This method is used to get a collection based on the conditions passed in the predicate
        /// </summary>
        /// <param name="predicate">the predicate that will be evaluated for each object in the collection</param>
        /// <returns></returns>
        public SQLTuningAdvisorTaskExecutionCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView(this, predicate);
        }

        /// <summary>
        /// These indexers hide the base ones, so a caller holding a base-typed reference gets
        /// AdvisorTaskExecution results. The cast throws InvalidCastException if the stored item is
        /// not the subtype.
        /// </summary>
        public new SQLTuningAdvisorTaskExecution this[int index]  
        {
            get 
            {
                return( (SQLTuningAdvisorTaskExecution) base[index] );
            }
            set 
            {
                // Assigns straight through the base indexer rather than through the typed Insert
                // or Add overloads.
                base[index] = value;
            }
        }

        /// <summary>
        /// indexed property, accessor by an AdvisorTaskExecution name
        /// </summary>
        public new SQLTuningAdvisorTaskExecution this[string name]
        {
            get 
            {
                SQLTuningAdvisorTaskExecution t;
                // Uses the base's name-and-owner-schema search. The 'as' cast yields null both
                // when nothing matches and when the match is a plain AdvisorTaskExecution.
                t = GetByNameAndOwnerSchema(name) as SQLTuningAdvisorTaskExecution;
                return(t);
            }
        }
        /// <summary>
        /// Each typed overload forwards to the base class's typed method of the same name.
        /// </summary>
        public void Insert(int index, SQLTuningAdvisorTaskExecution value) 
        {
            base.Insert(index,value);
        }
        public void Remove(SQLTuningAdvisorTaskExecution value) 
        {
            base.Remove(value);
        }
        public bool Contains(SQLTuningAdvisorTaskExecution value) 
        {
            return( base.Contains(value) );
        }
        public int IndexOf(SQLTuningAdvisorTaskExecution value) 
        {
            return( base.IndexOf(value) );
        }
        public int Add(SQLTuningAdvisorTaskExecution value) 
        {
            return( base.Add(value) );
        }

        /// <summary>
        /// This method adds an object to the collection or replaces it
        /// </summary>
        /// <param name="obj">The object to be added or replaced</param>
        internal override void AddOrReplace(OmoObject obj)
        {
            // Rejects plain AdvisorTaskExecution objects too, so only the SQL tuning subtype is
            // added or replaced.
            if (obj is SQLTuningAdvisorTaskExecution)
            {
                this.AddOrReplaceInColl(obj);
            }
            else{
                throw new InvalidCastException();
            }
        }



        /// <summary>
        /// These overrides replace the base's object overloads, so the cast is to the subtype: a
        /// plain AdvisorTaskExecution passed as object throws InvalidCastException.
        /// </summary>
        public override void Insert(int index, object value)
        {
            Insert(index, (SQLTuningAdvisorTaskExecution)value);
				
        }

        public override void Remove(object value)
        {
            Remove((SQLTuningAdvisorTaskExecution)value);      
        }

        public override bool Contains(object value)
        {
            return Contains((SQLTuningAdvisorTaskExecution)value);
        }

        public override int IndexOf(object value)
        {
            return IndexOf  ((SQLTuningAdvisorTaskExecution)value);
        }

        public override int Add(object value)
        {
            return Add((SQLTuningAdvisorTaskExecution)value);
        }
    }

    /// <summary>
	/// Summary description for SQLTuningAdvisorTaskExecSQLGenerator.
	/// </summary>
	internal class SQLTuningAdvisorTaskExecSQLGenerator : OmoSQLGenerator
	{
        /// <summary>
        /// Template for Ora10gR2 and later. The task name goes inside quotes, the object id goes in
        /// unquoted, and replace receives TRUE or FALSE.
        /// </summary>
        private const string AcceptSQLProfileSQL = 
        @"BEGIN
  DBMS_SQLTUNE.ACCEPT_SQL_PROFILE(task_name => '<TASK_NAME>',
                                  object_id => <OBJECT_ID>,
                                  replace => <REPLACE_SQL_PROFILE>);
END;";
        /// <summary>
        /// Template for Ora10g before R2. The function result must be assigned to a local variable
        /// in PL/SQL, and this call has no replace argument.
        /// </summary>
        private const string AcceptSQLProfileSQL10gR1 =
        @"DECLARE
SQLProfileName VARCHAR2(255);
BEGIN
  SQLProfileName := 
    DBMS_SQLTUNE.ACCEPT_SQL_PROFILE(task_name => '<TASK_NAME>',
                                    object_id => <OBJECT_ID>);
END;";        
        /// <summary>
        /// Replace variant for the same versions. Before accepting, it drops the first
        /// DEFAULT-category profile whose signature matches the :SQL_TEXT bind value, closing the
        /// cursor on both branches. The bind variable stays in the text, so whoever runs the block
        /// must supply it.
        /// </summary>
        private const string AcceptSQLProfileSQL10gR1Replace =
        @"DECLARE
  CURSOR c1 IS
      SELECT NAME
      FROM DBA_SQL_PROFILES
      WHERE CATEGORY = 'DEFAULT' AND
            SIGNATURE = DBMS_SQLTUNE.SQLTEXT_TO_SIGNATURE(:SQL_TEXT);
  SQLProfileName VARCHAR2(255);
BEGIN
  OPEN c1;
  FETCH c1 INTO SQLProfileName;
  IF c1%FOUND THEN
      CLOSE c1;
      DBMS_SQLTUNE.DROP_SQL_PROFILE(SQLProfileName);
  ELSE
      CLOSE c1;
  END IF;

  SQLProfileName := 
      DBMS_SQLTUNE.ACCEPT_SQL_PROFILE(task_name => '<TASK_NAME>',
                                      object_id => <OBJECT_ID>);
END;";
        /// <summary>
        /// &lt;CASCADE&gt; becomes either an extra ", cascade =&gt; TRUE" argument or nothing, so
        /// the argument list stays well formed in both cases.
        /// </summary>
        private const string GatherTableStatisticsSQL =
        @"BEGIN
  DBMS_STATS.GATHER_TABLE_STATS(ownname => '<OWNER_NAME>',
                                tabname => '<TABLE_NAME>',
                                estimate_percent => DBMS_STATS.AUTO_SAMPLE_SIZE,
                                method_opt => 'FOR ALL COLUMNS SIZE AUTO'<CASCADE>);
END;";
        private const string GatherIndexStatisticsSQL =
        @"BEGIN
  DBMS_STATS.GATHER_INDEX_STATS(ownname => '<OWNER_NAME>',
                                indname => '<INDEX_NAME>',
                                estimate_percent => DBMS_STATS.AUTO_SAMPLE_SIZE);
END;";
        internal SQLTuningAdvisorTaskExecSQLGenerator() : base()
        {                 
        }

        // Doubles single quotes so the value can be placed inside a SQL string literal.
        private static String EscapeLiteral(String value)
        {
            // Null passes through as null; for example, a'b becomes a''b.
            if (value == null)
                return null;
            return value.Replace("'", "''");
        }

        // This method returns the SQL text that implements a recommendation.   
        internal ArrayList GetImplementSQLs(SQLTuningAdvisorTaskRec rec, bool checkRequired, bool fReplaceSQLProfile)
        {
            // There should only be one recommended action for each recommendation.
            if (rec.Actions.Count != 1)
                return null;

            // Only this single action is read. Depending on ActionCode, its arguments carry the
            // task name and object id, or the owner, object name and cascade flag.
            SQLTuningAdvisorTaskAction action=rec.Actions[0];
            String SQLText = null;
            String CascadeSub = null;

            switch (action.ActionCode)
            {
                case ActionCode.AcceptSQLProfile:
                {
                    // With checkRequired false, the arguments are not validated before the text is
                    // built.
                    if (checkRequired)
                    {
                        Utils.CheckStringParam("ActionArg1", action.ActionArg1);
                    }
                    // Versions are tested from newest to oldest: Ora10gR2 and later use the
                    // replace parameter, Ora10g uses the older templates, and anything earlier
                    // throws NOT_SUPPORTED_IN_THIS_VERSION.
                    if (rec.m_conn.DBVersion >= DatabaseVersion.Ora10gR2)
                    {
                        SQLText = AcceptSQLProfileSQL;
                        SQLText = SQLText.Replace("<TASK_NAME>", EscapeLiteral(action.ActionArg1));
                        // The object id is inserted as given, since the template places it outside
                        // quotes.
                        SQLText = SQLText.Replace("<OBJECT_ID>", action.ActionArg2);
                        // Example: fReplaceSQLProfile set to true gives "replace => TRUE" in the
                        // block.
                        if(fReplaceSQLProfile)
                            SQLText = SQLText.Replace("<REPLACE_SQL_PROFILE>", "TRUE");
                        else
                            SQLText = SQLText.Replace("<REPLACE_SQL_PROFILE>", "FALSE");
                    }
                    else if (rec.m_conn.DBVersion >= DatabaseVersion.Ora10g)
                    {
                        // Without a replace parameter, replacement is done by the drop-then-accept
                        // template.
                        if(fReplaceSQLProfile)
                            SQLText = AcceptSQLProfileSQL10gR1Replace;
                        else
                            SQLText = AcceptSQLProfileSQL10gR1;
                        SQLText = SQLText.Replace("<TASK_NAME>", EscapeLiteral(action.ActionArg1));
                        SQLText = SQLText.Replace("<OBJECT_ID>", action.ActionArg2);
                    }
                    else
                    {
                        // this feature is not supported previous to 10.0.
                        throw new OmoException(
                            ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
                    }
                    break;
                }
                case ActionCode.GatherTableStatistics:
                {
                    if (checkRequired)
                    {
                        Utils.CheckStringParam("ActionArg1", action.ActionArg1);
                        Utils.CheckStringParam("ActionArg2", action.ActionArg2);
                    }
                    // A null ActionArg3 counts as empty. Only a value equal to CASCADE after
                    // trimming and upper-casing adds the argument: " Cascade " does, "YES" does
                    // not.
                    CascadeSub = action.ActionArg3;
                    if (CascadeSub == null)
                        CascadeSub = String.Empty;
                    SQLText = GatherTableStatisticsSQL;
                    // Owner and table names pass through Utils.AddQuotes before being placed
                    // between the template's single quotes.
                    SQLText = SQLText.Replace("<OWNER_NAME>", Utils.AddQuotes(action.ActionArg1));
                    SQLText = SQLText.Replace("<TABLE_NAME>", Utils.AddQuotes(action.ActionArg2));
                    if (CascadeSub.Trim().ToUpper().Equals("CASCADE"))
                        SQLText = SQLText.Replace("<CASCADE>", ", cascade => TRUE");
                    else
                        SQLText = SQLText.Replace("<CASCADE>", String.Empty);
                    break;
                }
                case ActionCode.GatherIndexStatistics:
                {
                    if (checkRequired)
                    {
                        Utils.CheckStringParam("ActionArg1", action.ActionArg1);
                        Utils.CheckStringParam("ActionArg2", action.ActionArg2);
                    }
                    SQLText = GatherIndexStatisticsSQL;
                    SQLText = SQLText.Replace("<OWNER_NAME>", Utils.AddQuotes(action.ActionArg1));
                    SQLText = SQLText.Replace("<INDEX_NAME>", Utils.AddQuotes(action.ActionArg2));
                    break;
                }
                // No need to exccute the remaining two cases.
                // For create index/materialized view, 
                // acceptSQLProfile is executed later.
                default:
                    // Any action code without a template returns null, the same result as the
                    // action-count check.
                    return null;
            }
            // CRLF line breaks in the verbatim templates become LF, so the block uses one
            // line-break style whatever the source file's line endings.
            SQLText = SQLText.Replace("\r\n", "\n");
            // A list is returned even though it holds a single statement.
            ArrayList SQLs = new ArrayList();
            SQLs.Add(SQLText);
            return SQLs;
        }

 
    }
}
