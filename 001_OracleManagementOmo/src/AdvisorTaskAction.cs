/*
 * Models one action of an advisor task recommendation and loads it from a data reader row. The
 * base class takes its parent and connection from the recommendation it belongs to. It starts with
 * a zero id and an undefined code, and FillAdvisorTaskActionData reads the id and code columns.
 * The SQL tuning subclass calls that base fill first and then reads four text columns. Execution
 * and SQLStatement are not stored on the action but are read through the parent recommendation.
 * DoRefresh does nothing, so values change only when a fill runs again.
 */
using System;

using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	///////////////////////////////////////////////////////////////////////////////////////////////
 	//  AdvisorTaskAction
	///////////////////////////////////////////////////////////////////////////////////////////////
	public class AdvisorTaskAction : OmoObject
	{
		#region friends
		private decimal					m_actionId;
		private ActionCode				m_actionCode;

		/// <summary>
		/// The action shares the recommendation's connection and gets empty schema names. A null
		/// recommendation raises ArgumentNullException.
		/// </summary>
		internal AdvisorTaskAction(AdvisorTaskRec recommendation) : base(TypeOfDatabaseObject.AdvisorTaskAction)
		{
			if (null == recommendation)
				throw new ArgumentNullException();

			m_parent		= recommendation;

			m_ownerSchema	= String.Empty;
			m_schema		= String.Empty;
			m_conn			= recommendation.m_conn;

			m_actionId		= (decimal)0;
			m_actionCode	= ActionCode.Undefined;
		}
		#endregion

		#region properties
        public decimal					ActionId   {get {return m_actionId;}}
        public ActionCode				ActionCode {get {return m_actionCode;}}
		#endregion

		#region public methods
		public override void Initialize()
		{
			// An object that is not yet in the database stays uninitialized.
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
		internal virtual void		FillAdvisorTaskActionData(OracleDataReader dataReader)
		{
			// Unboxing with a decimal cast requires a non-null NUMBER value; a DBNull in this
			// column throws InvalidCastException.
			m_actionId		= (decimal)dataReader["ACTION_ID"];
			// The boxed decimal is unboxed, narrowed to int and then cast to the enum, so a code
			// of 3 becomes the ActionCode whose value is 3.
			m_actionCode	= (ActionCode) (int) (decimal) dataReader["ACTION_CODE"];
		}

		#endregion
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
 	//  SQLTuningAdvisorTaskAction
	///////////////////////////////////////////////////////////////////////////////////////////////
	public class SQLTuningAdvisorTaskAction : AdvisorTaskAction
	{
		#region members
		string								m_recommendation;
		string								m_actionArg1;
		string								m_actionArg2;
		string								m_actionArg3;
		#endregion

		#region friends
		internal SQLTuningAdvisorTaskAction(SQLTuningAdvisorTaskRec recommendation) : base(recommendation)
		{
			if (null == recommendation)
				throw new ArgumentNullException();

			// These start empty so the properties never return null before a fill.
			m_recommendation	= String.Empty;
			m_actionArg1		= String.Empty;
			m_actionArg2		= String.Empty;
			m_actionArg3		= String.Empty;
		}
		#endregion

		#region properties
		/// <summary>
		/// The value is read from the parent each time rather than cached, and it is null when
		/// there is no parent.
		/// </summary>
		public SQLTuningAdvisorTaskExecution	Execution		{get {return (null == Parent) ? null : (Parent as SQLTuningAdvisorTaskRec).Execution;}}
		public SQLTuningAdvisorTaskSQL			SQLStatement	{get {return (null == Parent) ? null : (Parent as SQLTuningAdvisorTaskRec).SQLStatement;}}
		public string						Recommendation	{get {return m_recommendation;}}
        public string						ActionArg1		{get {return m_actionArg1;}}
        public string						ActionArg2		{get {return m_actionArg2;}}
        public string						ActionArg3		{get {return m_actionArg3;}}
		#endregion

		#region public methods
		#endregion

		#region private methods
		#endregion

		#region internal methods
		internal override void		FillAdvisorTaskActionData(OracleDataReader dataReader)
		{
			// The base columns are read first, so if they throw, the text fields keep their
			// previous values.
			base.FillAdvisorTaskActionData(dataReader);

			object			data_obj;

			data_obj			= dataReader["RECOMMENDATION"];
			// A database null becomes an empty string, so after a fill none of the four text
			// properties is null.
			m_recommendation	= (data_obj is DBNull) ? String.Empty : (string) data_obj;

			data_obj			= dataReader["ATTR1"];
			m_actionArg1		= (data_obj is DBNull) ? String.Empty : (string) data_obj;

			data_obj			= dataReader["ATTR2"];
			m_actionArg2		= (data_obj is DBNull) ? String.Empty : (string) data_obj;

			data_obj			= dataReader["ATTR3"];
			m_actionArg3		= (data_obj is DBNull) ? String.Empty : (string) data_obj;
		}
		#endregion

		#region protected methods
		#endregion
	}
}
