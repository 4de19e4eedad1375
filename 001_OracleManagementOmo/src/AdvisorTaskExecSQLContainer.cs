/*
 * Supplies the query that refreshes one advisor task execution row, chosen by the TASK_ID and
 * EXECUTION_NAME binds. The query comes from a list object picked by database version, and its
 * view name is written as a placeholder. Callers use the static GetRefreshSQL, which selects the
 * list and fills in the view prefix.
 */
using System;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Summary description for AdvisorTaskExecSQLContainer.
	/// </summary>
	internal class AdvisorTaskExecSQLContainer
	{
		class BaseSQLList
		{
			#region Private Members
			protected const string RefreshSQL = @"SELECT EXECUTION_LAST_MODIFIED,
       EXECUTION_ID,
       DESCRIPTION,
       STATUS,
       EXECUTION_START,
       EXECUTION_END
FROM   <DBA_OR_USER>_ADVISOR_EXECUTIONS
WHERE  TASK_ID = :TASK_ID AND EXECUTION_NAME = :EXECUTION_NAME";
			protected virtual string RefreshSQLPROP{ get{ return RefreshSQL; } }
			#endregion

			#region Internal Members
			internal virtual string GetRefreshSQL(bool fUseDBAView)
			{
				string sql = this.RefreshSQLPROP;
				// The placeholder becomes DBA or USER, so with fUseDBAView true the query reads
				// DBA_ADVISOR_EXECUTIONS and otherwise USER_ADVISOR_EXECUTIONS.
				sql = sql.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" : "USER");
				return sql;
			}
			#endregion

			public BaseSQLList()
			{

			}
		}

		#region 11g
		class SQLList11g : BaseSQLList
		{
			private static SQLList11g m_instance;
			internal static BaseSQLList GetInstance()
			{
				if (m_instance == null)
					m_instance = new SQLList11g();
				return m_instance;
			}
		}
		#endregion

		#region 10g

		class SQLList10g : BaseSQLList
		{
			private static SQLList10g m_instance;
			internal static BaseSQLList GetInstance()
			{
				if (m_instance == null)
					m_instance = new SQLList10g();
				return m_instance;
			}
		}

		#endregion
		
		#region Private Members
		/// <summary>
		/// Versions are checked from newest down: 11g and later get the 11g list, 10g gets the 10g
		/// list, and anything older throws NOT_SUPPORTED_IN_THIS_VERSION. Each list object is
		/// created on first request and reused after that.
		/// </summary>
		private static BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion)
		{
			if (pDatabaseVersion >= DatabaseVersion.Ora11g)
				return SQLList11g.GetInstance();
			if (pDatabaseVersion >= DatabaseVersion.Ora10g)
				return SQLList10g.GetInstance();
			
			throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
		}
		#endregion
		
		#region Internal Methods
		internal static string GetRefreshSQL(DatabaseVersion pDBVersion, bool fUseDBAView)
		{
			BaseSQLList sqlContainer = GetInstance(pDBVersion);
			return sqlContainer.GetRefreshSQL(fUseDBAView);
		}
		#endregion
	}
}
