/*
 * Loads the results of one SQL Tuning Advisor task execution into an in-memory tree (SQL
 * statements, then their findings, the findings' recommendations, and the recommendations' actions
 * and rationale text) and can also return the execution's text report. FetchSubObjects runs five
 * queries in a fixed order, and each later pass attaches its rows to objects built by the passes
 * before it. The later passes move forward-only cursors over the reader and over the collections
 * already built. They rely on both being in ascending id order, and they skip rows whose ids are
 * null or have no matching parent. Each query text is chosen by database version and UseDBAView,
 * Oracle errors are rethrown as OmoException, and every reader is closed in a finally block.
 */
using System;
using System.Data;
using System.Collections;

using System.Data.Common;

using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
  /// <summary> This class represents an execution of a SQL Tuning Advisor Task.  </summary>
	public class SQLTuningAdvisorTaskExecution : AdvisorTaskExecution
	{
    //Attributes
    private decimal m_recommendationCount;
    /// <summary>
    /// Statements in the order their rows were read; the finding, recommendation, action and
    /// rationale passes search this list by position, so that order matters to them.
    /// </summary>
    private SQLTuningAdvisorTaskSQLCollection m_SQLStatements;

    /// <summary>
    /// The base constructor runs before the null check below, so the check only guards the code
    /// that follows it in this constructor.
    /// </summary>
    internal SQLTuningAdvisorTaskExecution(SQLTuningAdvisorTask task) : base(task)
    {
      if (task == null)
      {
        throw new ArgumentNullException();
      }

      //Initialize attributes
      m_recommendationCount = 0;
      // Uses the connection's PreserveCase so that lookups in the collection by quoted object-id
      // name follow the same case rule as the rest of the connection's objects.
      m_SQLStatements = new SQLTuningAdvisorTaskSQLCollection(m_conn.PreserveCase);
    }

		/// <summary>
		/// Returns the recommendation count for the execution.
		/// </summary>
		public decimal RecommendationCount
    {
      get
      {
        // An execution that exists in the database but has not been loaded yet refuses to return a
        // count, rather than returning the constructor's default of 0.
        if (!m_isInitialized && (m_state == ObjectState.InDatabase))
        {
          throw new InvalidOperationException();
        }
        return m_recommendationCount;
      }
    }

		/// <summary>
		/// Returns a collection of SQL statements associated with this execution.
		/// </summary>
    public SQLTuningAdvisorTaskSQLCollection SQLStatements
    {
      get
      {
        // Same guard as RecommendationCount: the collection stays empty until the execution has
        // been initialized.
        if (!m_isInitialized && (m_state == ObjectState.InDatabase))
        {
          throw new InvalidOperationException();
        }

        return m_SQLStatements;
      }
    }

		/// <summary>
		/// Retrieves the execution report for this task execution. The time it take to build the report varies depending on the amount of information stored in the workload repository.
    /// </summary>
    /// <returns>The report</returns>
    public string GetReport()
    {
      // Initialize the variables
      string report = String.Empty;
      // Declared outside the try so the finally block can close the reader even when the query or
      // the version checks throw.
      OracleDataReader Rdr = null;

      try
      {
        // Retrieve the data
        string sqlCmd = SQLTuningAdvisorTaskExecSQLContainer.GetGetReportSQL(m_conn.DBVersion);

        // Populate the parameters
        ArrayList parameterList = new ArrayList();
        // The task name is always bound; the owner and execution name are added only for 11g and
        // later below, so the SQL text returned for each version must expect exactly these
        // parameters.
        OracleParameter taskNameParam = new OracleParameter("TASK_NAME", OracleDbType.Varchar2, (string)this.TaskName, ParameterDirection.Input);

        parameterList.Add(taskNameParam);

        // Versions are compared as integers, so any version at or above Ora11g takes this branch.
        if ((Int32)m_conn.DBVersion >= (Int32)DatabaseVersion.Ora11g)
        {
          OracleParameter ownerParam = new OracleParameter("OWNER", OracleDbType.Varchar2, (string)this.TaskOwner, ParameterDirection.Input);
          OracleParameter execNameParam = new OracleParameter("EXECUTION_NAME", OracleDbType.Varchar2, (string)this.Name, ParameterDirection.Input);

          parameterList.Add(ownerParam);
          parameterList.Add(execNameParam);
        }
        else if ((Int32)m_conn.DBVersion >= (Int32)DatabaseVersion.Ora10g)
        {

          // On 10g nothing beyond the task name is bound, so the report can only be produced when
          // the connection's owner schema is the task owner; otherwise the call fails before any
          // query runs.
          if (!m_conn.OwnerSchemaName.Equals(this.TaskOwner))
          {
            throw new InvalidOperationException();
          }
        }
        else
        {
          // Servers older than 10g have no supported report query, so the call fails here.
          throw new OmoException(Oracle.Management.Omo.ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

        }

        Rdr = Utils.Execute(m_conn, sqlCmd, parameterList, true, false, null);

        // Only the first column of the first row is used; when no row comes back the method
        // returns the empty string it started with.
        if (Rdr.Read())
        {
          report = (string)Rdr[0];
          // Unix line breaks are widened to CR LF, for example "a\nb" becomes "a\r\nb".
          report = report.Replace("\n", "\r\n");
        }
      }
      catch (OracleException Ex)
      {
        throw new OmoException(Ex);
      }
      finally
      {
        if (Rdr != null)
        {
          Rdr.Close();
          Rdr.Dispose();
        }

      }

      // Returned only after the finally block has closed the reader.
      return report;
 
    }

    /// <summary>
    /// The order is required: each later fetch looks up its parent objects in the collections
    /// filled by the fetches before it, and any row without a parent there is dropped.
    /// </summary>
    protected override void FetchSubObjects()
    {
      FetchSQLStatements();
      FetchFindings();
      FetchRecommendations();
      FetchActions();
      FetchRationale();
    }

    protected void FetchSQLStatements()
    {
      OracleDataReader Rdr = null;

      try
      {
        SQLTuningAdvisorTask task = this.m_parent as SQLTuningAdvisorTask;

        // Tasks built on SQL text run a query with no bound parameters, while the other kind reads
        // from a SQL tuning set named by the task's SQLObject and SQLSchema.
        if(task.IsSQLText)
        {
        string sqlCmd = SQLTuningAdvisorTaskExecSQLContainer.GetSQLStatementsTextSQL(this.m_conn.DBVersion, this.UseDBAView);
        Rdr = ExecuteSQLQuery(sqlCmd, false, null);
        }
        else
        {
        string sqlCmd = SQLTuningAdvisorTaskExecSQLContainer.GetSQLStatementsSTSSQL(this.m_conn.DBVersion, this.UseDBAView);
        ArrayList parameterList = new ArrayList();  

        OracleParameter taskParam = new OracleParameter("SQLSET_NAME", OracleDbType.Varchar2, (string)task.SQLObject, ParameterDirection.Input);
        OracleParameter ownerParam = new OracleParameter("SQLSET_OWNER", OracleDbType.Varchar2, (string)task.SQLSchema, ParameterDirection.Input);
      
        parameterList.Add(taskParam);
        parameterList.Add(ownerParam);
      
        Rdr = ExecuteSQLQuery(sqlCmd, true, (ArrayList)parameterList);
        }
        
        // Reloading rebuilds the statements from scratch and restarts the recommendation count,
        // which FetchRecommendations then increments again.
        this.m_SQLStatements.Clear();
        this.m_recommendationCount = 0;

        while (Rdr.Read())
        {

          decimal objId =(decimal)Rdr["OBJECT_ID"];
          String strObjId = objId.ToString();

          // Several rows with the same OBJECT_ID map to one statement object: the first row
          // creates it under its id string and later rows refill that same object.
          SQLTuningAdvisorTaskSQL advSql = this.m_SQLStatements[OmoObject.AddQuotes(strObjId)];

          if (advSql == null)
          {
            advSql = new SQLTuningAdvisorTaskSQL(this);
            advSql.m_name = strObjId;

            this.m_SQLStatements.Add(advSql);
          }

          //Fill the object from the result
          advSql.FillSQLStatementData(Rdr);
          // Marked initialized after each row is applied, so the last row read for an id decides
          // the stored values.
          advSql.SetObjectStateInitialized(true);

        }

      }
      catch (OracleException Ex)
      {
        throw new OmoException(Ex);
      }
      finally
      {
        if (Rdr != null)
        {
          Rdr.Close();
          Rdr.Dispose();
        }

      }
    }

    protected void FetchFindings()
    {
      OracleDataReader Rdr = null;
      try
      {
        string sqlCmd = SQLTuningAdvisorTaskExecSQLContainer.GetFindingsSQL(this.m_conn.DBVersion, this.UseDBAView);
        Rdr = ExecuteSQLQuery(sqlCmd, true ,null);
        // A forward-only cursor into m_SQLStatements that never moves back. For example, with
        // statement ids [1,3,5] and rows 3,4,5, row 4 moves the cursor to id 5, fails the equality
        // test and is skipped, and row 5 then matches.
        int sqlindex = 0;

        while (Rdr.Read())
        {
          object findingId = Rdr["OBJECT_ID"];
          
          // Rows without an OBJECT_ID cannot belong to any statement and are ignored.
          if (!(findingId is DBNull))
          {

            decimal objId =(decimal)findingId;

            for (; sqlindex < this.m_SQLStatements.Count && objId > this.m_SQLStatements[sqlindex].ObjectId; sqlindex++) ;

            if (sqlindex < m_SQLStatements.Count && objId == this.m_SQLStatements[sqlindex].ObjectId)
            {

              //Get the finding collection
              SQLTuningAdvisorTaskSQL advSql = m_SQLStatements[sqlindex];
              
              decimal findingRef = (decimal)Rdr["FINDING_ID"];
              String strFindingId = findingRef.ToString();

              SQLTuningAdvisorTaskFindingCollection findingCollection = advSql.Findings;

              // Findings are keyed by the quoted string of FINDING_ID, so a repeated finding row
              // updates the existing finding instead of adding a second one.
              SQLTuningAdvisorTaskFinding finding = findingCollection[OmoObject.AddQuotes(strFindingId)];

              if (finding == null)
              {
                finding = new SQLTuningAdvisorTaskFinding(advSql);
                finding.m_name = strFindingId;

                findingCollection.Add(finding);
              }

              //Fill the object with results
              finding.FillAdvisorTaskFindingData(Rdr);
              finding.SetObjectStateInitialized(true);
            }
          }
        }
      }
      catch (OracleException Ex)
      {
        throw new OmoException(Ex);
      }
      finally
      {
        if (Rdr != null)
        {
          Rdr.Close();
          Rdr.Dispose();
        }

      }
    }

    protected void FetchRecommendations()
    {
      OracleDataReader Rdr = null;

      try
      {
        string sqlCmd = SQLTuningAdvisorTaskExecSQLContainer.GetRecommendationsSQL(this.m_conn.DBVersion, this.UseDBAView);
        Rdr = ExecuteSQLQuery(sqlCmd, true, null);

        int sqlIndex = 0;
        // The cursor into the current statement's findings; it goes back to 0 each time the
        // statement cursor advances, because that moves to a different statement's findings list.
        int findingIndex = 0;

        while (Rdr.Read())
        {
          object objectId = Rdr["OBJECT_ID"];
          if(!(objectId is DBNull))
          {
            decimal objId = (decimal)objectId;

            object findingId = Rdr["FINDING_ID"];
            if (!(findingId is DBNull))
            {

              decimal finRef = (decimal)findingId;

              for (; sqlIndex < this.m_SQLStatements.Count && objId > this.m_SQLStatements[sqlIndex].ObjectId; sqlIndex++)
              {
                findingIndex = 0;
              }

              if (sqlIndex < m_SQLStatements.Count && objId == this.m_SQLStatements[sqlIndex].ObjectId)
              {

                //Get the finding collection
                SQLTuningAdvisorTaskSQL advSql = m_SQLStatements[sqlIndex];

                SQLTuningAdvisorTaskFindingCollection findingCollection = advSql.Findings;

                // Within one statement, finding rows must also arrive in ascending FINDING_ID
                // order, because this cursor only moves forward.
                for (; findingIndex < findingCollection.Count && finRef > findingCollection[findingIndex].FindingId; findingIndex++);
              
                if (findingIndex < findingCollection.Count && finRef == findingCollection[findingIndex].FindingId)
                {
                  SQLTuningAdvisorTaskFinding finding = findingCollection[findingIndex];

                  decimal recRef = (decimal)Rdr["REC_ID"];
                  String strRecRef = recRef.ToString();

                  SQLTuningAdvisorTaskRecCollection recommendationCollection = finding.Recommendations;

                  SQLTuningAdvisorTaskRec rec = recommendationCollection[OmoObject.AddQuotes(strRecRef)];

                  // Only a newly created recommendation raises m_recommendationCount, so repeated
                  // rows for the same REC_ID are counted once.
                  if (rec == null)
                  {
                    rec = new SQLTuningAdvisorTaskRec(finding);
                    rec.m_name = strRecRef;

                    recommendationCollection.Add(rec);
                    m_recommendationCount++;
                  }

                  //Fill the object with results
                  rec.FillAdvisorTaskRecData(Rdr);
                  rec.SetObjectStateInitialized(true);
                }
              }
            }
          }
        }
      }
      catch (OracleException Ex)
      {
        throw new OmoException(Ex);
      }
      finally
      {
        if (Rdr != null)
        {
          Rdr.Close();
          Rdr.Dispose();
        }

      }
    }

    protected void FetchActions()
    {
      OracleDataReader Rdr = null;

      try
      {
        string sqlCmd = SQLTuningAdvisorTaskExecSQLContainer.GetActionsSQL(this.m_conn.DBVersion, this.UseDBAView);
        Rdr = ExecuteSQLQuery(sqlCmd, true, null);

        int sqlIndex = 0;
        int findingIndex = 0;
        // The third cursor, into the current finding's recommendations, is reset whenever either
        // outer cursor advances.
        int recIndex = 0;

        while (Rdr.Read())
        {
          object objectId = Rdr["OBJECT_ID"];
                    
          if(!(objectId is DBNull))
          {
              decimal objId = (decimal)objectId;

              object findingId = Rdr["FINDING_ID"];



              if (!(findingId is DBNull))
              {
                
                decimal finRef = (decimal)findingId;
                
                // REC_ID is read without a null check here, unlike OBJECT_ID and FINDING_ID above.
                decimal recRef = (decimal)Rdr["REC_ID"];

                for (; sqlIndex < this.m_SQLStatements.Count && objId > this.m_SQLStatements[sqlIndex].ObjectId; sqlIndex++)
                {
                  findingIndex = 0;
                  recIndex = 0;
                }

                if (sqlIndex < m_SQLStatements.Count && objId == this.m_SQLStatements[sqlIndex].ObjectId)
                {

                  //Get the finding collection
                  SQLTuningAdvisorTaskSQL advSql = m_SQLStatements[sqlIndex];

                  SQLTuningAdvisorTaskFindingCollection findingCollection = advSql.Findings;
                                

                  // Moving to a later finding resets the recommendation cursor, since the new
                  // finding has its own recommendation list.
                  for (; findingIndex < findingCollection.Count && finRef > findingCollection[findingIndex].FindingId; findingIndex++)
                  {
                    recIndex = 0;
                  }

                  if (findingIndex < findingCollection.Count && finRef == findingCollection[findingIndex].FindingId)
                  {
                    //Get the finding
                    SQLTuningAdvisorTaskFinding finding = findingCollection[findingIndex];
                    //Get the rec collection
                    SQLTuningAdvisorTaskRecCollection recommendationCollection = finding.Recommendations;
                    
                    for (; recIndex < recommendationCollection.Count && recRef > recommendationCollection[recIndex].RecId; recIndex++);
                        
                    if (recIndex < recommendationCollection.Count && recRef == recommendationCollection[recIndex].RecId)
                    {

                      //Get the recommendation
                      SQLTuningAdvisorTaskRec rec = recommendationCollection[recIndex];

                      decimal actionId = (decimal)Rdr["ACTION_ID"];
                      String strActionId = actionId.ToString();

                      SQLTuningAdvisorTaskActionCollection actCollection = rec.Actions;

                      // Actions are keyed by the quoted string of ACTION_ID, so repeated rows
                      // refill one action object.
                      SQLTuningAdvisorTaskAction action = actCollection[OmoObject.AddQuotes(strActionId)];

                      if (action == null)
                      {
                        action = new SQLTuningAdvisorTaskAction(rec);
                        action.m_name = strActionId;

                        actCollection.Add(action);
                      }

                      //Fill the object with results
                      action.FillAdvisorTaskActionData(Rdr);
                      action.SetObjectStateInitialized(true);
                    }
                  }
                }
              }
          }
        }
      }
      catch (OracleException Ex)
      {
        throw new OmoException(Ex);
      }
      finally
      {
        if (Rdr != null)
        {
          Rdr.Close();
          Rdr.Dispose();
        }

      }
    }

    protected void FetchRationale()
    {
      OracleDataReader Rdr = null;

      try
      {
        string sqlCmd = SQLTuningAdvisorTaskExecSQLContainer.GetRationaleSQL(this.m_conn.DBVersion, this.UseDBAView);
        Rdr = ExecuteSQLQuery(sqlCmd , true, null);

        int sqlIndex = 0;
        int findingIndex = 0;
        int recIndex = 0;

        while (Rdr.Read())
        {

          object objectId = Rdr["OBJECT_ID"];
          if (!(objectId is DBNull))
          {
            decimal objId = (decimal)objectId;

            object findingId = Rdr["FINDING_ID"];

            if(!(findingId is DBNull))
            {
              decimal finRef = (decimal)findingId;
              // In this pass a row with a null REC_ID is skipped before any cursor moves.
              object recId = Rdr["REC_ID"];
              
              if(!(recId is DBNull))
              {
                decimal recRef = (decimal)recId;

                for (; sqlIndex < this.m_SQLStatements.Count && objId > this.m_SQLStatements[sqlIndex].ObjectId; sqlIndex++)
                {
                  findingIndex = 0;
                  recIndex = 0;
                }

                if (sqlIndex < m_SQLStatements.Count && objId == this.m_SQLStatements[sqlIndex].ObjectId)
                {

                  //Get the finding collection
                  SQLTuningAdvisorTaskSQL advSql = m_SQLStatements[sqlIndex];

                  SQLTuningAdvisorTaskFindingCollection findingCollection = advSql.Findings;

                  for (; findingIndex < findingCollection.Count && finRef > findingCollection[findingIndex].FindingId; findingIndex++)
                  {
                    recIndex = 0;
                  }

                  if (findingIndex < findingCollection.Count && finRef == findingCollection[findingIndex].FindingId)
                  {
                    SQLTuningAdvisorTaskFinding finding = findingCollection[findingIndex];

                    SQLTuningAdvisorTaskRecCollection recommendationCollection = finding.Recommendations;

                    for (; recIndex < recommendationCollection.Count && recRef > recommendationCollection[recIndex].RecId; recIndex++) ;
                    
                    if (recIndex < recommendationCollection.Count && recRef == recommendationCollection[recIndex].RecId)
                    {

                      SQLTuningAdvisorTaskRec rec = recommendationCollection[recIndex];

                      object rat = Rdr["RATIONALE"];

                      // A null RATIONALE becomes an empty string, which the length test below then
                      // skips.
                      string strRat = (rat is DBNull) ? String.Empty : (string)rat;
                      
                      // Rationale lines are appended, not keyed, so each qualifying row adds one
                      // entry; recommendations of type "SQL PROFILE" never get rationale text.
                      if (strRat.Length > 0 && !rec.RecommendationType.Equals("SQL PROFILE"))
                      {
                        rec.Rationale.Add(strRat);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      catch (OracleException Ex)
      {
        throw new OmoException(Ex);
      }
      finally
      {
        if (Rdr != null)
        {
          Rdr.Close();
          Rdr.Dispose();
        }

      }
    }  
	}
}
