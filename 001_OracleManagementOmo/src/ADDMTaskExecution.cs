using System;
using System.Text;
using System.Data;
using System.Collections;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Encapsulates an ADDM task execution or task type.
	/// </summary>
	public class ADDMTaskExecution : AdvisorTaskExecution
	{
		ADDMTaskFindingCollection m_findings;
		ADDMTaskFindingCollection m_infofindings;
		/// <summary>
		/// Nested symptom findings waiting for their parent. Emptied by ProcessSymptoms when the
		/// next root arrives or after the last row.
		/// </summary>
		System.Collections.Queue m_symptomFindingsQ;
		decimal m_rootFindingId;
		/// <summary>
		/// Symptom collection of the current root finding. Null means queued symptoms for this root
		/// are dequeued without being kept.
		/// </summary>
		ADDMTaskFindingCollection m_rootSymptomFindings;
		/// <summary>
		/// Forward-only positions in m_findings and in the current finding's recommendations,
		/// shared by the recommendation, action and rationale passes and rewound by each PreFetch
		/// method.
		/// </summary>
		int m_currFindingIdx;
		int m_currRecIdx;

		internal ADDMTaskExecution(ADDMTask task) : base(task)
		{
			if (task == null)
				throw new ArgumentNullException();

			m_findings = new ADDMTaskFindingCollection(m_conn.PreserveCase);
			m_infofindings = new ADDMTaskFindingCollection(m_conn.PreserveCase);
			m_symptomFindingsQ = new System.Collections.Queue();
			m_rootFindingId = 0;
			m_rootSymptomFindings = null;
			m_currFindingIdx = 0;
			m_currRecIdx = 0;
		}

		#region Properties
		/// <summary>
		/// Gets the start time of the analysis period.
		/// </summary>
		public DateTime PeriodStartTime
		{
			get
			{ 
				DateTime startTime = DateTime.MinValue;
				AdvisorTaskParameter taskParameter = ((ADDMTask)m_parent).Parameters["START_TIME"];

				//While building the OracleTimeStamp, we need to use a provider specific
				//string format so we need to override the client globalization
				OracleGlobalization orclGlobalization = OracleGlobalization.GetThreadInfo();
				string oldTimeStampFormat = orclGlobalization.TimeStampFormat;
				try
				{
					// OracleTimeStamp parses its string argument with the thread's timestamp
					// format, so the format is switched to the one the START_TIME value is stored
					// in. The finally block restores the caller's format even if parsing throws.
					orclGlobalization.TimeStampFormat = "MM-DD-YYYY HH24:MI:SS";
					OracleGlobalization.SetThreadInfo(orclGlobalization);

					OracleTimeStamp oraTimeStamp = new OracleTimeStamp(taskParameter.Value);
					startTime = oraTimeStamp.Value;
				}
				finally
				{
					//Revert the client globalization
					orclGlobalization.TimeStampFormat = oldTimeStampFormat;
					OracleGlobalization.SetThreadInfo(orclGlobalization);
				}
				return startTime;
			}
		}

		/// <summary>
		/// Gets the end time of the analysis period.
		/// </summary>
		public DateTime PeriodEndTime
		{
			get
			{ 
				DateTime endTime = DateTime.MinValue;
				AdvisorTaskParameter taskParameter = ((ADDMTask)m_parent).Parameters["END_TIME"];

				//While building the OracleTimeStamp, we need to use a provider specific
				//string format so we need to override the client globalization
				OracleGlobalization orclGlobalization = OracleGlobalization.GetThreadInfo();
				string oldTimeStampFormat = orclGlobalization.TimeStampFormat;
				try
				{
					// Same format switch and restore as PeriodStartTime, for END_TIME.
					orclGlobalization.TimeStampFormat = "MM-DD-YYYY HH24:MI:SS";
					OracleGlobalization.SetThreadInfo(orclGlobalization);

					OracleTimeStamp oraTimeStamp = new OracleTimeStamp(taskParameter.Value);
					endTime = oraTimeStamp.Value;
				}
				finally
				{
					//Revert the client globalization
					orclGlobalization.TimeStampFormat = oldTimeStampFormat;
					OracleGlobalization.SetThreadInfo(orclGlobalization);
				}
				return endTime;
			}
		}

		/// <summary>
		/// Gets the duration of the analysis period in minutes.
		/// </summary>
		public double PeriodDuration
		{
			get
			{ 
				TimeSpan timeSpan = PeriodEndTime.Subtract(PeriodStartTime);
				// Fractional minutes, e.g. a 90-second period gives 1.5.
				return timeSpan.TotalMinutes;
			}
		}

		/// <summary>
		/// Gets the duration of the analysis period as TimeSpan.
		/// </summary>
		public TimeSpan PeriodDurationAsTimeSpan
		{
			get
			{ 
				TimeSpan timeSpan = PeriodEndTime.Subtract(PeriodStartTime);
				return timeSpan;
			}
		}

		/// <summary>
		/// Gets the aggregated elapsed time, in microseconds, consumed by user SQL and PL/SQL statements during the analysis period.
		/// </summary>
		public decimal DatabaseTime
		{
			get
			{ 
				AdvisorTaskParameter taskParameter = ((ADDMTask)m_parent).Parameters["DB_ELAPSED_TIME"];
				// Parsed with the current culture. A missing or non-numeric value throws.
				decimal databaseTime = decimal.Parse(taskParameter.Value);
				return databaseTime;
			}
		}

		/// <summary>
		/// Gets the aggregated elapsed time consumed by user SQL and PL/SQL statements during the analysis period.
		/// </summary>
		public TimeSpan DatabaseTimeAsTimeSpan
		{
			get
			{				
				decimal databaseTime = DatabaseTime;
				// Microseconds divided by 1000 give milliseconds, e.g. 2,500,000 gives 2500 ms,
				// i.e. 2.5 s.
				TimeSpan databaseTimeSpan = TimeSpan.FromMilliseconds((double)(databaseTime/1000));
				return databaseTimeSpan;
			}
		}

		/// <summary>
		/// Gets the average active sessions during the analysis period.
		/// </summary>
		public double AvgActiveSessions
		{ 
			get
			{
				TimeSpan timespan = PeriodEndTime.Subtract(PeriodStartTime);
				decimal PeriodDurationInSecs = (decimal)timespan.TotalSeconds;
				decimal databaseTime1 = (this.DatabaseTime/1000000);
				// Database seconds over wall-clock seconds, e.g. 3,600,000,000 microseconds of DB
				// time over a 30-minute period gives 3600 / 1800 = 2.0. A zero-length period makes
				// the decimal division throw DivideByZeroException.
				return (double)(databaseTime1/PeriodDurationInSecs);
			}
		}
		
		/// <summary>
		/// Gets the snapshot ID associated with the start time of the analysis period.
		/// </summary>
		public decimal BeginSnapshot
		{
			get
			{				
				AdvisorTaskParameter taskParameter = ((ADDMTask)m_parent).Parameters["START_SNAPSHOT"];
				try
				{
					decimal beginSnap = decimal.Parse(taskParameter.Value);
					return beginSnap;
				}
				catch (Exception)
				{
					//No valid snapshots found case
				}
				
				// -1 marks a snapshot value that could not be parsed, for example when no valid
				// snapshot exists.
				return -1;
			}
		}
			
		/// <summary>
		/// Gets the snapshot ID associated with the end time of the analysis period.
		/// </summary>
		public decimal EndSnapshot
		{
			get
			{				
				AdvisorTaskParameter taskParameter = ((ADDMTask)m_parent).Parameters["END_SNAPSHOT"];

				try
				{
					decimal endSnap = decimal.Parse(taskParameter.Value);
					return endSnap;
				}
				catch (Exception)
				{
					//No valid snapshots found case
				}

				// -1 marks a snapshot value that could not be parsed, as in BeginSnapshot.
				return -1;
			}
		}
			
		/// <summary>
		/// Gets the collection of root findings.
		/// These root findings may contain the symptom findings in their collections.
		/// </summary>
		public ADDMTaskFindingCollection Findings
		{
			get
			{
				// Throws only when this object exists in the database but its sub-objects were not
				// loaded. A new execution returns its collection, which may be empty.
				if (!m_isInitialized)
				{
					if (m_state==ObjectState.InDatabase)
					{
						throw new InvalidOperationException();
					}
				}
				
				return m_findings;
			}
		}

		/// <summary>
		/// Gets the collection of information level findings.
		/// </summary>
		public ADDMTaskFindingCollection InformationFindings
		{
			get
			{
				if (!m_isInitialized)
				{
					if (m_state==ObjectState.InDatabase)
					{
						throw new InvalidOperationException();
					}
				}
				
				return m_infofindings;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Gets the much more elaborate textual report.
		/// </summary>
		public string GetReport()
		{
			string oReport = String.Empty;
			OracleDataReader reader=null;

			try
			{
				string oQuery = ADDMTaskExecSQLContainer.GetGetReportSQL(this.m_conn.DBVersion);
				ArrayList oParameters = new ArrayList();

				OracleParameter orclParam;
				orclParam = new OracleParameter("TASK_NAME", OracleDbType.Varchar2, this.TaskName, ParameterDirection.Input);
				oParameters.Add(orclParam);

				// From 11g the report query takes no owner, so it works only for tasks owned by
				// the connected schema. Before 11g the owner is bound so other owners' tasks can
				// be read.
				if (m_conn.DBVersion >= DatabaseVersion.Ora11g)
				{	
					if (!(m_conn.OwnerSchemaName.Equals(this.TaskOwner)))
					{					
						throw new InvalidOperationException();
					}
				}
				else if (m_conn.DBVersion >= DatabaseVersion.Ora10g)
				{
					//Add the owner information for Physical Standby
					orclParam = new OracleParameter("OWNER", OracleDbType.Varchar2, this.TaskOwner, ParameterDirection.Input);
					oParameters.Add(orclParam);
				}
				else
					throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

				reader = Utils.Execute(m_conn, oQuery, oParameters, true);
										
				if (reader.Read())
				{
					oReport = (string) reader[0];
					
					//For winforms just \n is enough but for Web we need \r\n as well
					oReport = oReport.Replace("\n", "\r\n");
				}
			}
			catch (OracleException ex) 
			{
				throw new OmoException(ex);
			}
			finally 
			{
				if (reader!=null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
			
			return oReport;
		}
		#endregion //Methods

		#region Internal and Protected Methods
		internal static bool BatchInitialize(Hashtable executions, Connection conn)
		{
			bool retVal = true;
			
			try
			{
				// The result of BatchUpdate is returned, but sub-objects are fetched whatever it
				// is.
				retVal = BatchUpdate(executions, conn, false);

				BatchFetchSubObjects(executions, conn);
			}
			catch (OracleException ex) 
			{
				throw new OmoException(ex);
			}

			return retVal;
		}

		internal static bool BatchRefresh(Hashtable executions, Connection conn)
		{
			bool retVal = true;
			
			try
			{
				// Same as BatchInitialize except for the flag passed to BatchUpdate.
				retVal = BatchUpdate(executions, conn, true);

				BatchFetchSubObjects(executions, conn);
			}
			catch (OracleException ex) 
			{
				throw new OmoException(ex);
			}

			return retVal;
		}

		/// <summary>
		/// Fetches the sub objects.
		/// </summary>
		protected override void FetchSubObjects()
		{			
			// Order matters: recommendations need the findings, and actions and rationale need the
			// recommendations, all still in fetch order. Sorting comes last because the merge
			// walks rely on that order.
			FetchFindings();
			FetchRecommendations();
			FetchActions();
			FetchRationale();
			SortSubObjects();
		}
		
		/// <summary>
		/// Loads sub-objects for many executions with one query per kind, filtered by an OR of
		/// per-execution conditions, e.g. ((MAINTABLE.TASK_ID = 12 AND MAINTABLE.EXECUTION_NAME =
		/// 'E1') OR (MAINTABLE.TASK_ID = 12 AND MAINTABLE.EXECUTION_NAME = 'E2')).
		/// </summary>
		internal static void BatchFetchSubObjects(Hashtable executions, Connection conn)
		{
			StringBuilder whereClause = new StringBuilder();

			bool first = true;
			whereClause.Append("(");
			foreach(DictionaryEntry dictEntry in executions)
			{
				ADDMTaskExecution subExecution = dictEntry.Value as ADDMTaskExecution;

				if (!first)
				{
					whereClause.Append(" ");
					whereClause.Append("OR");
					whereClause.Append(" ");
				}

				first = false;

				whereClause.Append("(");

					whereClause.Append("MAINTABLE");
					whereClause.Append(".");
					whereClause.Append("TASK_ID");
					whereClause.Append(" ");
					whereClause.Append("=");
					whereClause.Append(" ");
					whereClause.Append(subExecution.TaskId.ToString());

					// Checked inside the loop so an unsupported version throws before any query
					// runs. With an empty table no check happens and the BatchFetch methods return
					// early.
					if (conn.DBVersion < DatabaseVersion.Ora10g)
						throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
						
					// Before 11g a task has at most one execution, so the task id alone identifies
					// it.
					if (conn.DBVersion >= DatabaseVersion.Ora11g)
					{
						whereClause.Append(" ");
						whereClause.Append("AND");
						whereClause.Append(" ");
						whereClause.Append("MAINTABLE");
						whereClause.Append(".");
						whereClause.Append("EXECUTION_NAME");
						whereClause.Append(" ");
						whereClause.Append("=");
						whereClause.Append(" ");
						whereClause.Append("'");
						// The name is written into the SQL as a literal, so quote characters must
						// be escaped.
						whereClause.Append(Utils.EscapeSpecialStringLiteralCharacters(subExecution.Name));
						whereClause.Append("'");
					}

				whereClause.Append(")");
			}

			whereClause.Append(")");
			String whereClauseString = whereClause.ToString();

			// Same order as FetchSubObjects: findings, recommendations, actions, rationale, then
			// sorting.
			BatchFetchFindings(executions, conn, ref whereClauseString); 
			BatchFetchRecommendations(executions, conn, ref whereClauseString); 
			BatchFetchActions(executions, conn, ref whereClauseString); 
			BatchFetchRationale(executions, conn, ref whereClauseString); 

			//SORT
			foreach (DictionaryEntry dictEntry in executions)
			{
				ADDMTaskExecution subExecution = dictEntry.Value as ADDMTaskExecution;
				subExecution.SortSubObjects();
			}
		}		

		/// <summary>
		/// Fetch the findings
		/// </summary>
		protected void FetchFindings()
		{
			OracleDataReader reader = null;
			
			try 
			{
				string sqlString = ADDMTaskExecSQLContainer.GetFindingsSQL(this.m_conn.DBVersion, this.UseDBAView, false);
				reader = this.ExecuteSQLQuery(sqlString, true, null);

				PreFetchFindings();

				while (reader.Read())
				{
					ProcessFinding(reader);
				}

				PostFetchFindings();
			}
			catch (OracleException ex) 
			{
				throw new OmoException(ex);
			}
			finally 
			{
				if (reader!=null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
		}

		protected void PreFetchFindings()
		{
			m_findings.Clear();
			m_infofindings.Clear();
			m_symptomFindingsQ.Clear();
			m_rootFindingId = new decimal(0);
			m_rootSymptomFindings = null;
		}

		protected void ProcessFinding(OracleDataReader reader)
		{
			//Values from the DB
			object findingTypeAsObj;
			FindingType oFindingType = FindingType.Unknown;
			string findingName;
						
			if (m_conn.DBVersion >= DatabaseVersion.Ora11g)
			{
				// From 11g the type column is numeric and maps straight onto FindingType. Before
				// 11g it is text and is parsed, with DBNull read as an empty string.
				oFindingType = (FindingType)(decimal)reader[ADDMTaskExecSQLContainer.Column.FINDING_TYPE.ToString()];
			}
			else if (m_conn.DBVersion >= DatabaseVersion.Ora10g)
			{
				findingTypeAsObj = reader[ADDMTaskExecSQLContainer.Column.FINDING_TYPE.ToString()];
				findingName = (findingTypeAsObj is DBNull) ? String.Empty : (string)findingTypeAsObj;
				oFindingType = AdvisorTaskFinding.ParseFindingType(findingName);
			}
			else
				throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

			decimal findingId = (decimal)reader[ADDMTaskExecSQLContainer.Column.FINDING_ID.ToString()];
			string name = findingId.ToString();

			decimal parent = (decimal)reader[ADDMTaskExecSQLContainer.Column.PARENT.ToString()];

			// A new root row means every queued symptom of the previous root has been read. They
			// are flushed into that root before m_rootFindingId is overwritten further down.
			if (parent == 0)
			{
				//Before processing add any symptom findings if any
				ProcessSymptoms(m_symptomFindingsQ, m_rootFindingId, m_rootSymptomFindings);
			}

			// A symptom with no parent is kept as a root finding. Only nested symptoms (parent !=
			// 0) go to the queue branch below.
			if ((oFindingType == FindingType.Problem) || (oFindingType == FindingType.Symptom && parent == 0))
			{
				// Lookup by quoted id lets a repeated row for the same finding refill the existing
				// object instead of adding a duplicate.
				ADDMTaskFinding finding = m_findings[OmoObject.AddQuotes(name)];

				if (finding == null)
				{
					finding = new ADDMTaskFinding(this);
					finding.m_name = name;
					m_findings.Add(finding);

					if (m_conn.DBVersion < DatabaseVersion.Ora10g)
						throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

					if (m_conn.DBVersion < DatabaseVersion.Ora11g)
						finding.DisplayName = "Finding" + (m_findings.Count);
				}

				finding.FillAdvisorTaskFindingData(reader);
				finding.SetObjectStateInitialized(true);

				//determine the root finding
				if (parent == 0)
				{
					m_rootFindingId = findingId;
					// Symptoms read after this row are attached to this collection until the next
					// root row replaces it.
					m_rootSymptomFindings = finding.SymptomFindings;
				}
			}
			else if (oFindingType == FindingType.Information)
			{
				ADDMTaskFinding infofinding = m_infofindings[OmoObject.AddQuotes(name)];

				if (infofinding == null)
				{
					infofinding = new ADDMTaskFinding(this);
					infofinding.m_name = name;
					m_infofindings.Add(infofinding);

					if (m_conn.DBVersion < DatabaseVersion.Ora10g)
						throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

					if (m_conn.DBVersion < DatabaseVersion.Ora11g)
						infofinding.DisplayName = "Finding" + (m_infofindings.Count);
				}

				infofinding.FillAdvisorTaskFindingData(reader);
				infofinding.SetObjectStateInitialized(true);

				//determine the root finding
				if (parent == 0)
				{
					m_rootFindingId = findingId;
					// Information findings can also be roots, so their nested symptoms attach to
					// the information finding.
					m_rootSymptomFindings = infofinding.SymptomFindings;
				}
			}
			else if (oFindingType == FindingType.Symptom)
			{
				ADDMTaskFinding symptomFinding = new ADDMTaskFinding(this);
				symptomFinding.m_name = name;
				// Nested symptoms are not placed yet; their parent may be a symptom that itself is
				// still queued.
				m_symptomFindingsQ.Enqueue(symptomFinding);

				symptomFinding.FillAdvisorTaskFindingData(reader);
				symptomFinding.SetObjectStateInitialized(true);

				if (parent == 0)
				{
					m_rootFindingId = 0;
					m_rootSymptomFindings = null;
				}
			}
		}

		/// <summary>
		/// Flushes symptoms of the last root, since no further root row follows to trigger
		/// ProcessSymptoms.
		/// </summary>
		protected void PostFetchFindings()
		{
			//Do post processing
			ProcessSymptoms(m_symptomFindingsQ, m_rootFindingId, m_rootSymptomFindings);
		}

		/// <summary>
		/// Attaches queued symptoms to the finding with the given id, depth first. The queue must
		/// hold symptoms in pre-order (each symptom right after its parent or an earlier sibling's
		/// subtree). The loop stops at the first head whose parent is not findingId, and that
		/// symptom stays queued for a later call.
		/// </summary>
		protected void ProcessSymptoms(System.Collections.Queue symptomFindingsQ, decimal findingId, ADDMTaskFindingCollection symptomFindings)
		{
			ADDMTaskFinding symptomFinding = null;

			while (symptomFindingsQ.Count > 0)
			{								
				symptomFinding = (ADDMTaskFinding)symptomFindingsQ.Peek();

				if (findingId == symptomFinding.ParentId)
				{
					// Dequeued even when symptomFindings is null, so a symptom under a root with
					// no symptom collection is dropped from the queue rather than blocking the
					// rest.
					symptomFinding = (ADDMTaskFinding)symptomFindingsQ.Dequeue();

					if (symptomFindings != null)
					{
						//We can have no symptoms right now but the 
						//child symptoms can be populated at later.
						//because we are doing bread-first traversal
						symptomFindings.Add(symptomFinding);
					}

					//Do now recursive call here.
					//Not sure how the collections are implemented 
					//so using the passed in collection is much safer..
					ProcessSymptoms(symptomFindingsQ, symptomFinding.FindingId, symptomFinding.SymptomFindings);
				}
				else
				{
					break;
				}				
			}
		}

		/// <summary>
		/// Fetch the recommendations
		/// </summary>
		protected void FetchRecommendations()
		{
			OracleDataReader reader = null;
			
			try 
			{
				string sqlString = ADDMTaskExecSQLContainer.GetRecommendationsSQL(this.m_conn.DBVersion, this.UseDBAView, false);
				reader = this.ExecuteSQLQuery(sqlString, true, null);

				PreFetchRecommendations();

				while (reader.Read())
				{
					ProcessRecommendation(reader);
				}

				PostFetchRecommendations();
			}
			catch (OracleException ex) 
			{
				throw new OmoException(ex);
			}
			finally 
			{
				if (reader!=null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
		}		

		protected void PreFetchRecommendations()
		{
			// Rewinds the merge cursor. Without it a second pass would start past findings matched
			// earlier and skip their rows.
			m_currFindingIdx = 0;
		}

		protected void ProcessRecommendation(OracleDataReader reader)
		{
			object findingIdObj = reader[ADDMTaskExecSQLContainer.Column.FINDING_ID.ToString()];
			if (findingIdObj is DBNull)
				return;

			decimal findingId = (decimal)findingIdObj;

			// Forward-only merge walk: the rows must arrive in ascending FINDING_ID order and
			// m_findings must already be in ascending FindingId order, which holds before
			// SortSubObjects runs because findings are added in query order. A row whose finding
			// id is behind the cursor, or that matches no root finding (information or nested
			// symptom findings), is skipped.
			while (m_currFindingIdx < m_findings.Count && findingId > m_findings[m_currFindingIdx].FindingId)
			{
				m_currFindingIdx++;
			}

			if (m_currFindingIdx < m_findings.Count && findingId == m_findings[m_currFindingIdx].FindingId)
			{		
				ADDMTaskFinding finding = m_findings[m_currFindingIdx];
												
				decimal recId = (decimal)reader[ADDMTaskExecSQLContainer.Column.REC_ID.ToString()];
				string name = recId.ToString();

				ADDMTaskRecCollection recs = finding.Recommendations;
				ADDMTaskRec recommendation = recs[OmoObject.AddQuotes(name)];
				if (recommendation == null)
				{
					recommendation = new ADDMTaskRec(finding);
					recommendation.m_name = name;
					recs.Add(recommendation);
					// Temporary name, e.g. "Recommendation2" for the second new one.
					// SortSubObjects renumbers after sorting.
					recommendation.DisplayName = "Recommendation" + (recs.Count);
				}

				recommendation.FillAdvisorTaskRecData(reader);
				recommendation.SetObjectStateInitialized(true);
			}
		}

		protected void PostFetchRecommendations()
		{
			//Do post processing here
		}

		/// <summary>
		/// Fetch the actions
		/// </summary>
		protected void FetchActions()
		{
			OracleDataReader reader = null;
			
			try 
			{
				string sqlString = ADDMTaskExecSQLContainer.GetActionsSQL(this.m_conn.DBVersion, this.UseDBAView, false);
				reader = this.ExecuteSQLQuery(sqlString, true, null);

				PreFetchActions();

				while (reader.Read())
				{
					ProcessAction(reader);
				}

				PostFetchActions();
			}
			catch (OracleException ex) 
			{
				throw new OmoException(ex);
			}
			finally 
			{
				if (reader!=null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
		}

		protected void PreFetchActions()
		{
			// Both cursors rewind. A stale m_currRecIdx would skip recommendations of the first
			// finding.
			m_currFindingIdx = 0;
			m_currRecIdx = 0;
		}

		protected void ProcessAction(OracleDataReader reader)
		{
			object findingIdObj = reader[ADDMTaskExecSQLContainer.Column.FINDING_ID.ToString()];
			
			if (findingIdObj is DBNull)
				return;

			decimal findingId = (decimal)findingIdObj;
			decimal recId = (decimal)reader[ADDMTaskExecSQLContainer.Column.REC_ID.ToString()];

			// Moving to another finding restarts the recommendation cursor, because recommendation
			// indexes are per finding.
			while (m_currFindingIdx < m_findings.Count && findingId > m_findings[m_currFindingIdx].FindingId)
			{
				m_currFindingIdx++;
				m_currRecIdx = 0;
			}

			if (m_currFindingIdx < m_findings.Count && findingId == m_findings[m_currFindingIdx].FindingId)
			{		
				ADDMTaskFinding finding = m_findings[m_currFindingIdx];
				ADDMTaskRecCollection recommendations = finding.Recommendations;

				// Same forward-only walk inside the finding: action rows for one finding must come
				// in ascending REC_ID order, matching the order recommendations were added.
				while (m_currRecIdx < recommendations.Count && recId > recommendations[m_currRecIdx].RecId)
				{
					m_currRecIdx++;
				}

				if (m_currRecIdx < recommendations.Count && recId == recommendations[m_currRecIdx].RecId)
				{	
					ADDMTaskRec recommendation = recommendations[m_currRecIdx];

					decimal actionId = (decimal)reader[ADDMTaskExecSQLContainer.Column.ACTION_ID.ToString()];
					string name = actionId.ToString();

					ADDMTaskActionCollection actions = recommendation.Actions;
					ADDMTaskAction action = actions[OmoObject.AddQuotes(name)];
					if (action == null)
					{
						action = new ADDMTaskAction(recommendation);
						action.m_name = name;
						actions.Add(action);
						action.DisplayName = "Action" + (actions.Count);
					}

					action.FillAdvisorTaskActionData(reader);
					action.SetObjectStateInitialized(true);
				}
			}
		}

		protected void PostFetchActions()
		{
			//Do post processing here
		}

		/// <summary>
		/// Fetch the rationale
		/// </summary>
		protected void FetchRationale()
		{
			OracleDataReader reader = null;
			
			try 
			{
				string sqlString = ADDMTaskExecSQLContainer.GetRationaleSQL(this.m_conn.DBVersion, this.UseDBAView, false);
				reader = this.ExecuteSQLQuery(sqlString, true, null);

				PreFetchRationale();

				while (reader.Read())
				{
					ProcessRationale(reader);
				}

				PostFetchRationale();
			}
			catch (OracleException ex) 
			{
				throw new OmoException(ex);
			}
			finally 
			{
				if (reader!=null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
		}

		protected void PreFetchRationale()
		{
			m_currFindingIdx = 0;
			m_currRecIdx = 0;
		}

		protected void ProcessRationale (OracleDataReader reader)
		{
			object findingIdObj = null;
			
			findingIdObj = (object)reader[ADDMTaskExecSQLContainer.Column.FINDING_ID.ToString()];
			if (findingIdObj is DBNull)
				return;

			decimal findingId = (decimal)findingIdObj;
			decimal recId = (decimal)reader[ADDMTaskExecSQLContainer.Column.REC_ID.ToString()];


			while (m_currFindingIdx < m_findings.Count && findingId > m_findings[m_currFindingIdx].FindingId)
			{
				m_currFindingIdx++;
				m_currRecIdx = 0;
			}

			if (m_currFindingIdx < m_findings.Count && findingId == m_findings[m_currFindingIdx].FindingId)
			{		
				ADDMTaskFinding finding = m_findings[m_currFindingIdx];
				ADDMTaskRecCollection recommendations = finding.Recommendations;

				// Same two-level walk as ProcessAction; the rationale rows must be ordered by
				// finding id, then recommendation id.
				while (m_currRecIdx < recommendations.Count && recId > recommendations[m_currRecIdx].RecId)
				{
					m_currRecIdx++;
				}

				if (m_currRecIdx < recommendations.Count && recId == recommendations[m_currRecIdx].RecId)
				{		
					ADDMTaskRec recommendation = recommendations[m_currRecIdx];				

					findingIdObj = (object) reader[ADDMTaskExecSQLContainer.Column.RATIONALE.ToString()];
					string Rationale = (findingIdObj is DBNull) ? String.Empty : (string)findingIdObj;

					// Null or empty rationale text is not stored. Several rows for one
					// recommendation add several strings.
					if (Rationale.Length > 0)
						recommendation.Rationale.Add(Rationale);
				}
			}
		}

		protected void PostFetchRationale()
		{
			//Do post processing here
		}

		/// <summary>
		/// Fetch the findings across all executions
		/// </summary>
		protected static void BatchFetchFindings(Hashtable executions, Connection conn, ref string whereClauseString)
		{
			OracleDataReader reader = null;
			ADDMTaskExecution subExecution = null;

			if (executions.Count == 0)
				return;
			
			try 
			{
				//For 11g and above DBA views the primary key should be <task_name, task_owner, execution_name>
				bool bUseDBAView = conn.HasDBAViewPrivs("DBA_ADVISOR_FINDINGS");

				// Every execution is cleared before the query, so one with no returned rows ends
				// with empty collections rather than stale ones.
				foreach(DictionaryEntry dictEntry in executions)
				{
					subExecution = dictEntry.Value as ADDMTaskExecution;
					subExecution.PreFetchFindings();
				}

				string sqlString = ADDMTaskExecSQLContainer.GetFindingsSQL(conn.DBVersion, bUseDBAView, true);
				
				// The filter is inlined into the statement, so no bind parameters are passed.
				sqlString = sqlString.Replace("<WHERECLAUSE>", whereClauseString);	
				
				ArrayList oParameters = new ArrayList();

				reader = Utils.Execute(conn, sqlString, oParameters, true);

				subExecution = null;

				while (reader.Read())
				{
					string taskName = String.Empty, taskOwner = String.Empty, executionName = String.Empty;
					object findingIdObj = null;

					//For DBA_ Views the task_name refers to the Advisor Task PK
					findingIdObj = reader[ADDMTaskExecSQLContainer.TaskViewColumn.TASK_NAME.ToString()];
					taskName = findingIdObj as string;

					if (bUseDBAView)
					{
						//For DBA_ Views the owner refers to the Advisor Task Owner one of the PK attribute						
						findingIdObj = reader[ADDMTaskExecSQLContainer.TaskViewColumn.OWNER.ToString()];
						taskOwner = findingIdObj as string;
					}
					else
					{
						//For USER_ Views the owner is the User logged in 
						taskOwner = conn.OwnerSchemaName;
					}

					if (conn.DBVersion >= DatabaseVersion.Ora11g)
					{
						//For 11g and above DBA views the primary key should be <task_name, task_owner, execution_name>
						//For DBA_ Views the execution_name refers to the Advisor Task Execution PK
						findingIdObj = reader[ADDMTaskExecSQLContainer.Column.EXECUTION_NAME.ToString()];
						executionName = findingIdObj as string;
					}
					else if (conn.DBVersion >= DatabaseVersion.Ora10g)
					{
						//For 10g release 1 we'll always have max of one execution for one task
						//so we'll fake the execution name
						executionName = "EXECUTION1";
					}					
					else
						throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

					// Reuses the last execution while consecutive rows belong to it and looks the
					// table up only on a change. Per-execution state lives on each instance, so
					// rows of different executions may interleave.
					if (subExecution == null ||
						!subExecution.Name.Equals(executionName) || 
						!subExecution.TaskName.Equals(taskName) ||
						!subExecution.TaskOwner.Equals(taskOwner))
					{
						// The table must be keyed as owner + "." + execution name and hold an
						// entry for every returned row.
						subExecution = (ADDMTaskExecution)executions[taskOwner + "." + executionName];
					}

					subExecution.ProcessFinding(reader);
				}
				
				// Flushes each execution's remaining queued symptoms, including executions that
				// got no rows.
				foreach(DictionaryEntry dictEntry in executions)
				{
					subExecution = dictEntry.Value as ADDMTaskExecution;
					subExecution.PostFetchFindings();
				}
			}
			catch (OracleException ex) 
			{
				throw new OmoException(ex);
			}
			finally 
			{
				if (reader!=null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
		}
				
		/// <summary>
		/// Fetch the recommendations across all executions
		/// </summary>
		protected static void BatchFetchRecommendations(Hashtable executions, Connection conn, ref string whereClauseString)
		{
			OracleDataReader reader = null;
			ADDMTaskExecution subExecution = null;

			if (executions.Count == 0)
				return;

			try 
			{
				//For 11g and above DBA views the primary key should be <task_name, task_owner, execution_name>
				bool bUseDBAView = conn.HasDBAViewPrivs("DBA_ADVISOR_RECOMMENDATIONS");

				foreach(DictionaryEntry dictEntry in executions)
				{
					subExecution = dictEntry.Value as ADDMTaskExecution;
					subExecution.PreFetchRecommendations();
				}

				string sqlString = ADDMTaskExecSQLContainer.GetRecommendationsSQL(conn.DBVersion, bUseDBAView, true);
				
				sqlString = sqlString.Replace("<WHERECLAUSE>", whereClauseString);	
				
				ArrayList oParameters = new ArrayList();

				reader = Utils.Execute(conn, sqlString, oParameters, true);

				subExecution = null;

				while (reader.Read())
				{
					string taskName = String.Empty, taskOwner = String.Empty, executionName = String.Empty;
					object findingIdObj = null;

					//For DBA_ Views the task_name refers to the Advisor Task PK
					findingIdObj = reader[ADDMTaskExecSQLContainer.TaskViewColumn.TASK_NAME.ToString()];
					taskName = findingIdObj as string;
					
					if (bUseDBAView)
					{
						//For DBA_ Views the owner refers to the Advisor Task Owner one of the PK attribute
						findingIdObj = reader[ADDMTaskExecSQLContainer.TaskViewColumn.OWNER.ToString()];
						taskOwner = findingIdObj as string;
					}
					else
					{
						//For USER_ Views the owner is the User logged in 
						taskOwner = conn.OwnerSchemaName;
					}

					if (conn.DBVersion >= DatabaseVersion.Ora11g)
					{
						//For 11g and above DBA views the primary key should be <task_name, task_owner, execution_name>
						//For DBA_ Views the execution_name refers to the Advisor Task Execution PK
						findingIdObj = reader[ADDMTaskExecSQLContainer.Column.EXECUTION_NAME.ToString()];
						executionName = findingIdObj as string;
					}
					else if (conn.DBVersion >= DatabaseVersion.Ora10g)
					{
						//For 10g release 1 we'll always have max of one execution for one task
						//so we'll fake the execution name
						executionName = "EXECUTION1";
					}					
					else
						throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

					if (subExecution == null ||
						!subExecution.Name.Equals(executionName) || 
						!subExecution.TaskName.Equals(taskName) ||
						!subExecution.TaskOwner.Equals(taskOwner))
					{
						subExecution = (ADDMTaskExecution)executions[taskOwner + "." + executionName];
					}

					subExecution.ProcessRecommendation(reader);
				}
			}
			catch (OracleException ex) 
			{
				throw new OmoException(ex);
			}
			finally 
			{
				if (reader!=null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
		}

		/// <summary>
		/// Fetch the actions across all executions
		/// </summary>
		protected static void BatchFetchActions(Hashtable executions, Connection conn, ref string whereClauseString)
		{
			OracleDataReader reader = null;
			ADDMTaskExecution subExecution = null;

			if (executions.Count == 0)
				return;

			try 
			{
				//For 11g and above DBA views the primary key should be <task_name, task_owner, execution_name>
				bool bUseDBAView = conn.HasDBAViewPrivs("DBA_ADVISOR_ACTIONS");

				foreach(DictionaryEntry dictEntry in executions)
				{
					subExecution = dictEntry.Value as ADDMTaskExecution;
					subExecution.PreFetchActions();
				}

				string sqlString = ADDMTaskExecSQLContainer.GetActionsSQL(conn.DBVersion, bUseDBAView, true);
				
				sqlString = sqlString.Replace("<WHERECLAUSE>", whereClauseString);	
				
				ArrayList oParameters = new ArrayList();

				reader = Utils.Execute(conn, sqlString, oParameters, true);

				subExecution = null;

				while (reader.Read())
				{
					string taskName = String.Empty, taskOwner = String.Empty, executionName = String.Empty;
					object findingIdObj = null;

					//For DBA_ Views the task_name refers to the Advisor Task PK
					findingIdObj = reader[ADDMTaskExecSQLContainer.TaskViewColumn.TASK_NAME.ToString()];
					taskName = findingIdObj as string;

					if (bUseDBAView)
					{
						//For DBA_ Views the owner refers to the Advisor Task Owner one of the PK attribute						
						findingIdObj = reader[ADDMTaskExecSQLContainer.TaskViewColumn.OWNER.ToString()];
						taskOwner = findingIdObj as string;
					}
					else
					{
						//For USER_ Views the owner is the User logged in 
						taskOwner = conn.OwnerSchemaName;
					}

					if (conn.DBVersion >= DatabaseVersion.Ora11g)
					{
						//For 11g and above DBA views the primary key should be <task_name, task_owner, execution_name>
						//For DBA_ Views the execution_name refers to the Advisor Task Execution PK
						findingIdObj = reader[ADDMTaskExecSQLContainer.Column.EXECUTION_NAME.ToString()];
						executionName = findingIdObj as string;
					}
					else if (conn.DBVersion >= DatabaseVersion.Ora10g)
					{
						//For 10g release 1 we'll always have max of one execution for one task
						//so we'll fake the execution name
						executionName = "EXECUTION1";
					}					
					else
						throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

					if (subExecution == null ||
						!subExecution.Name.Equals(executionName) || 
						!subExecution.TaskName.Equals(taskName) ||
						!subExecution.TaskOwner.Equals(taskOwner))
					{
						subExecution = (ADDMTaskExecution)executions[taskOwner + "." + executionName];
					}

					subExecution.ProcessAction(reader);
				}
			}
			catch (OracleException ex) 
			{
				throw new OmoException(ex);
			}
			finally 
			{
				if (reader!=null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
		}

		/// <summary>
		/// Fetch the rationale across all executions
		/// </summary>
		protected static void BatchFetchRationale(Hashtable executions, Connection conn, ref string whereClauseString)
		{
			OracleDataReader reader = null;
			ADDMTaskExecution subExecution = null;

			if (executions.Count == 0)
				return;
			
			try 
			{
				//For 11g and above DBA views the primary key should be <task_name, task_owner, execution_name>
				bool bUseDBAView = conn.HasDBAViewPrivs("DBA_ADVISOR_RATIONALE");

				foreach(DictionaryEntry dictEntry in executions)
				{
					subExecution = dictEntry.Value as ADDMTaskExecution;
					subExecution.PreFetchRationale();
				}

				string sqlString = ADDMTaskExecSQLContainer.GetRationaleSQL(conn.DBVersion, bUseDBAView, true);
				
				sqlString = sqlString.Replace("<WHERECLAUSE>", whereClauseString);	
				
				ArrayList oParameters = new ArrayList();

				reader = Utils.Execute(conn, sqlString, oParameters, true);

				subExecution = null;

				while (reader.Read())
				{
					string taskName = String.Empty, taskOwner = String.Empty, executionName = String.Empty;
					object findingIdObj = null;

					//For DBA_ Views the task_name refers to the Advisor Task PK
					findingIdObj = reader[ADDMTaskExecSQLContainer.TaskViewColumn.TASK_NAME.ToString()];
					taskName = findingIdObj as string;

					if (bUseDBAView)
					{
						//For DBA_ Views the owner refers to the Advisor Task Owner one of the PK attribute						
						findingIdObj = reader[ADDMTaskExecSQLContainer.TaskViewColumn.OWNER.ToString()];
						taskOwner = findingIdObj as string;
					}
					else
					{
						//For USER_ Views the owner is the User logged in 
						taskOwner = conn.OwnerSchemaName;
					}

					if (conn.DBVersion >= DatabaseVersion.Ora11g)
					{
						//For 11g and above DBA views the primary key should be <task_name, task_owner, execution_name>
						//For DBA_ Views the execution_name refers to the Advisor Task Execution PK
						findingIdObj = reader[ADDMTaskExecSQLContainer.Column.EXECUTION_NAME.ToString()];
						executionName = findingIdObj as string;
					}
					else if (conn.DBVersion >= DatabaseVersion.Ora10g)
					{
						//For 10g release 1 we'll always have max of one execution for one task
						//so we'll fake the execution name
						executionName = "EXECUTION1";
					}					
					else
						throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

					if (subExecution == null ||
						!subExecution.Name.Equals(executionName) || 
						!subExecution.TaskName.Equals(taskName) ||
						!subExecution.TaskOwner.Equals(taskOwner))
					{
						subExecution = (ADDMTaskExecution)executions[taskOwner + "." + executionName];
					}

					subExecution.ProcessRationale(reader);
				}
			}
			catch (OracleException ex) 
			{
				throw new OmoException(ex);
			}
			finally 
			{
				if (reader!=null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
		}

		/// <summary>
		/// Sorting runs only after every fetch pass, because those passes walk the collections in
		/// fetch order.
		/// </summary>
		protected void SortSubObjects()
		{
			//First sort the findings
			m_findings.SortTheCollection(new ADDMTaskFindingComparer());

			int i = 1;
			foreach (ADDMTaskFinding finding in m_findings)
			{
				if (this.m_conn.DBVersion < DatabaseVersion.Ora10g)
					throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

				// Only before 11g are finding names generated here, renumbered so that "Finding1"
				// is the first in sorted order. Information findings are neither sorted nor
				// renumbered.
				if (this.m_conn.DBVersion < DatabaseVersion.Ora11g)
				{
					finding.DisplayName = "Finding" + (i);
					i++;
				}
				
				//Sort the recommendations also
				finding.Recommendations.SortTheCollection(new ADDMTaskRecComparer());

				int j=1;
				// Recommendation names are always regenerated to follow the sorted order.
				foreach (ADDMTaskRec recommendation in finding.Recommendations)
				{
					recommendation.DisplayName = "Recommendation" + (j);
					j++;
				}
			}
		}

		#endregion // Internal and Protected Methods
	}
}
