/*
 * Picks the advisor-objects query for the connected database version and fills in which dictionary
 * view it reads. GetSQLObjectSQL asks GetInstance for that version's lazily created singleton
 * list, then substitutes the view prefix into the shared query text.
 */
using System;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Holds the version specific SQL used by the SQL Tuning Advisor task.
	/// </summary>
	internal class SQLTuningAdvisorTaskSQLContainer
	{

		private static BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion)
		{
			// The checks run newest first, so 11g and later get the 11g list, 10g gets the 10g
			// list, and anything older throws NOT_SUPPORTED_IN_THIS_VERSION.
			if (pDatabaseVersion>=DatabaseVersion.Ora11g)
			{
				return SQLList11g.GetInstance(); 
			}
			else if (pDatabaseVersion>=DatabaseVersion.Ora10g)
			{
				return SQLList10g.GetInstance(); 
			}
			
			throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
		}


		internal static string GetSQLObjectSQL(DatabaseVersion pDBVersion,bool fUseDBAView)
		{
			BaseSQLList SLIST = GetInstance(pDBVersion);
			return SLIST.GetSQLObjectSQL(fUseDBAView);
		}

		
		private class BaseSQLList
		{

			protected const string SQLObjectSQL = @"SELECT TYPE_ID,
       ATTR1,
       ATTR3,
       ATTR4
FROM   <DBA_OR_USER>_ADVISOR_OBJECTS
WHERE  TASK_ID = :TASK_ID AND OBJECT_ID = :OBJECT_ID";

			protected virtual string SQLObjectSQLPROP
			{
				get{return SQLObjectSQL;}
			}

			internal virtual string GetSQLObjectSQL(bool fUseDBAView)
			{
				string SQLObj = SQLObjectSQLPROP;
				// With fUseDBAView true the query reads DBA_ADVISOR_OBJECTS, and with false it
				// reads USER_ADVISOR_OBJECTS. TASK_ID and OBJECT_ID stay as bind variables.
				SQLObj = SQLObj.Replace("<DBA_OR_USER>", fUseDBAView ? "DBA" : "USER");
				return SQLObj;
			}
		}

		private class SQLList11g:BaseSQLList
		{
			private static SQLList11g m_instance;
			/// <summary>
			/// Created on the first call and reused afterwards.
			/// </summary>
			internal static BaseSQLList GetInstance()
			{
				if(null==m_instance)
				{
					m_instance = new SQLList11g();
				}
				return m_instance; 
			}
		}

		private class SQLList10g:BaseSQLList
		{
			private static SQLList10g m_instance;
			internal static BaseSQLList GetInstance()
			{
				if(null==m_instance)
				{
					m_instance = new SQLList10g();
				}
				return m_instance; 
			}
		}

	}
}
