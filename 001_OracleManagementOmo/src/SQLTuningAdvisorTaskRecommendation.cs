using System;
using System.Collections;

using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	///////////////////////////////////////////////////////////////////////////////////////////////
 	//  SQLTuningAdvisorTaskRec
	///////////////////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// A recommendation of a SQL Tuning Advisor finding: its type, benefit, actions and rationale,
	/// filled by SQLTuningAdvisorTaskExecution from the RecommendationsSQL, ActionsSQL and
	/// RationaleSQL rows.
	/// </summary>
	public class SQLTuningAdvisorTaskRec : AdvisorTaskRec
	{
		#region members
		string									m_recommendationType;
		decimal									m_benefit;
		SQLTuningAdvisorTaskActionCollection	m_actions;
		ArrayList								m_rationale;
		private static SQLTuningAdvisorTaskExecSQLGenerator m_SQLGenerator;
		#endregion

		#region friends
		internal SQLTuningAdvisorTaskRec(SQLTuningAdvisorTaskFinding finding) : base(finding)
		{
			m_recommendationType	= String.Empty;
			m_benefit				= 0;
			m_actions				= new SQLTuningAdvisorTaskActionCollection(m_conn.PreserveCase);
			m_rationale				= new ArrayList();

			if (m_SQLGenerator == null)
				m_SQLGenerator = new SQLTuningAdvisorTaskExecSQLGenerator();
		}
		#endregion

		#region properties
		public SQLTuningAdvisorTaskExecution	Execution		{get {return (null == Parent) ? null : (Parent as SQLTuningAdvisorTaskFinding).Execution;}}
		public SQLTuningAdvisorTaskSQL			SQLStatement	{get {return (null == Parent) ? null : (Parent as SQLTuningAdvisorTaskFinding).SQLStatement;}}
		public string							RecommendationType	{get {return m_recommendationType;}}
		public decimal							Benefit			{get {return m_benefit;}}
		// BENEFIT of a SQL tuning recommendation is given in hundredths of a percent.
		public double							BenefitPct		{get {return (double)(m_benefit / 100);}}
		public SQLTuningAdvisorTaskActionCollection	Actions		{get {return m_actions;}}
		public ArrayList						Rationale		{get {return m_rationale;}}
		#endregion

		#region public methods
		/// <summary>
		/// Runs the statement that implements this recommendation.
		/// </summary>
		public void Implement(bool fReplaceSQLProfile)
		{
			if (m_state != ObjectState.InDatabase)
				throw new InvalidOperationException();

			ArrayList implSQLs = m_SQLGenerator.GetImplementSQLs(this, true, fReplaceSQLProfile);
			if (implSQLs == null || implSQLs.Count == 0)
				throw new InvalidOperationException();

			try
			{
				Utils.ExecuteNonQuery(m_conn, implSQLs[0] as string, null, false);
			}
			catch (OracleException ex)
			{
				throw new OmoException(ex);
			}
		}

		/// <summary>
		/// Returns the statement that Implement would run, or an empty string when there is none.
		/// </summary>
		public string GetPreviewSQL()
		{
			ArrayList previewSQLs = m_SQLGenerator.GetImplementSQLs(this, true, false);
			if (previewSQLs == null || previewSQLs.Count == 0)
				return string.Empty;
			return previewSQLs[0] as string;
		}
		#endregion

		#region internal methods
		internal override void FillAdvisorTaskRecData(OracleDataReader dataReader)
		{
			base.FillAdvisorTaskRecData(dataReader);

			object obj = dataReader["RECOMMENDATION_TYPE"];
			m_recommendationType = (obj is DBNull) ? String.Empty : (string)obj;

			obj = dataReader["BENEFIT"];
			m_benefit = (obj is DBNull) ? 0 : (decimal)obj;
		}
		#endregion
	}
}
