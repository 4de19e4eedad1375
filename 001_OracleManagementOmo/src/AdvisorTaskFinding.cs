/*
 * Represents one finding of an advisor task, read from a single result row. The base class takes
 * its parent and connection from the owning object and fills the id, type and text of the finding.
 * How the type is read depends on the connection's database version. On 11g or later it is a
 * number cast to the enum, on 10g it is a name mapped by ParseFindingType, and older versions
 * throw. The SQL tuning subclass holds a recommendation collection, and after the base fill it
 * reports informational and error findings to its parent SQL statement.
 */
using System;

using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	public class AdvisorTaskFinding : OmoObject
	{
		#region friends
		/// <summary>
		/// These are protected so the SQL tuning subclass can test the filled type.
		/// </summary>
		protected decimal					m_findingId;
		protected FindingType				m_findingType;
		protected string					m_finding;

		internal AdvisorTaskFinding(OmoObject obj) : base(TypeOfDatabaseObject.AdvisorTaskFinding)
		{
			if (null == obj)
				throw new ArgumentNullException();

			m_parent		= obj;

			m_ownerSchema	= String.Empty;
			m_schema		= String.Empty;
			m_conn			= obj.m_conn;

			m_findingId		= (decimal)0;
			// The type is Problem until a fill sets it from the row.
			m_findingType	= FindingType.Problem;
			m_finding		= String.Empty;			
		}
		#endregion

		#region properties
        public decimal			FindingId	{get {return m_findingId;}}
		public FindingType		FindingType {get {return m_findingType;}}
        public string			Finding		{get {return m_finding;}}
		#endregion

		#region public methods
		public override void Initialize()
		{
			if (m_state == ObjectState.InDatabase)
				m_isInitialized =  true;
		}
		#endregion

		#region protected methods
		protected override void DoRefresh()
		{
		}
		#endregion

		#region internal methods
		internal virtual void		FillAdvisorTaskFindingData(OracleDataReader dataReader)
		{
			m_findingId		= (decimal)dataReader["FINDING_ID"];

			object				data_obj;

			// The 11g test has to come first, because an 11g or later connection also satisfies
			// the 10g condition and would otherwise be parsed as text.
			if (m_conn.DBVersion >= DatabaseVersion.Ora11g)
				m_findingType = (FindingType) (int) (decimal) dataReader["FINDING_TYPE"];
			else if (m_conn.DBVersion >= DatabaseVersion.Ora10g)
			{
				data_obj		= dataReader["FINDING_TYPE"];
				// A null type column becomes an empty string, which ParseFindingType maps to
				// Unknown.
				string			strFindingType = (data_obj is DBNull) ? String.Empty : (string) data_obj;
				m_findingType	= ParseFindingType(strFindingType );
			}
			else
				throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

			data_obj		= dataReader["FINDING"];
			m_finding		= (data_obj is DBNull) ? String.Empty : (string) data_obj;
		}

		
		/// <summary>
		/// Matching is case-insensitive through ToUpper: "symptom" gives Symptom, and "" or any
		/// unlisted word gives Unknown. A null argument throws at ToUpper.
		/// </summary>
		internal static FindingType ParseFindingType(string strFindingType)
		{
			FindingType type;

			switch (strFindingType.ToUpper())
			{
				case "PROBLEM":
					type = FindingType.Problem;
					break;
				case "SYMPTOM":
					type = FindingType.Symptom;
					break;
				case "ERROR":
					type = FindingType.Error;
					break;
				case "INFORMATION":
					type = FindingType.Information;
					break;
				default:
					type = FindingType.Unknown;
					break;
			}

			return type;			
		}
		#endregion
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
 	//  SQLTuningAdvisorTaskFinding
	///////////////////////////////////////////////////////////////////////////////////////////////
	public class SQLTuningAdvisorTaskFinding : AdvisorTaskFinding
	{
		#region members
		SQLTuningAdvisorTaskRecCollection	m_recommendations;
		#endregion

		#region friends
		internal SQLTuningAdvisorTaskFinding(SQLTuningAdvisorTaskSQL sqlstatement) : base(sqlstatement)
		{
			if (null == sqlstatement)
				throw new ArgumentNullException();

			// The collection starts empty and uses the connection's case-preservation setting.
			m_recommendations		= new SQLTuningAdvisorTaskRecCollection(m_conn.PreserveCase);
		}
		#endregion

		#region properties
		public SQLTuningAdvisorTaskExecution	Execution		{get {return (null == Parent) ? null : (Parent as SQLTuningAdvisorTaskSQL).Execution;}}
		/// <summary>
		/// Null when there is no parent; otherwise the parent is returned as a SQL statement.
		/// </summary>
		public SQLTuningAdvisorTaskSQL			SQLStatement	{get {return (null == Parent) ? null : Parent as SQLTuningAdvisorTaskSQL;}}
		public SQLTuningAdvisorTaskRecCollection	Recommendations		{get {return m_recommendations;}}
		#endregion

		#region public methods
		#endregion

		#region private methods
		#endregion

		#region internal methods
		internal override void		FillAdvisorTaskFindingData(OracleDataReader dataReader)
		{
			// The base fill must run first so m_findingType holds this row's type before any
			// counter is touched. Problem, Symptom and Unknown findings update no counter.
			base.FillAdvisorTaskFindingData(dataReader);

			// Update global analysis information counters
			if (FindingType.Information == m_findingType)
				SQLStatement.OnInfoFindingAdded();
			else if (FindingType.Error == m_findingType)
				SQLStatement.OnErrorFindingAdded();
		}
		#endregion

		#region protected methods
		#endregion
	}
}
