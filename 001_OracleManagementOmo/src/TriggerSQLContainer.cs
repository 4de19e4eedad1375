/*
 * Supplies the SQL text that reads Oracle trigger metadata: refreshing one trigger or many,
 * trigger column lists, body text and dependencies. Each static method picks a query set from the
 * database version and delegates to it. All three query sets derive from BaseSQLList and none
 * overrides a member, so every supported version gets the same text. The queries carry
 * placeholders: a where marker for the filter and a body marker for the optional body column. The
 * BaseSQLList methods replace these placeholders, and the single-object variants fill the filter
 * with :NAME and :SCHEMA binds.
 */
using System;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Contains the Trigger SQL queries used in an abstracted way.
	/// </summary>
	internal class TriggerSQLContainer : SqlListBase
	{
		#region Private Inner Classes
		/// <summary>
		/// Most methods read their text through virtual properties, so a subclass can change one
		/// piece of text by overriding only that property.
		/// </summary>
		private class BaseSQLList
		{
			#region Protected_Data_Members

			/// <summary>
			/// This query binds table owner, table name, trigger name and schema directly and has
			/// no where marker. The body marker follows a trailing comma, so the select list stays
			/// valid whether the marker is replaced or deleted.
			/// </summary>
			protected const string DMLTriggerRefreshSQL =
				@"
SELECT
      OBJ.CREATED AS CREATED, 
      OBJ.LAST_DDL_TIME AS LAST_DDL_TIME,
      OBJ.STATUS AS STATUS,
      BATCH.TRIGGER_TYPE AS TRIGGER_TYPE, 
      BATCH.TRIGGERING_EVENT AS TRIGGERING_EVENT, 
      BATCH.BASE_OBJECT_TYPE AS BASE_OBJECT_TYPE,<BODYMARKER>
      BATCH.STATUS AS ISENABLED
      FROM ALL_OBJECTS OBJ, ALL_TRIGGERS BATCH
      WHERE BATCH.TABLE_OWNER = :PARENTOWNER
      AND BATCH.OWNER = OBJ.OWNER 
      AND BATCH.TRIGGER_NAME = OBJ.OBJECT_NAME
      AND BATCH.TABLE_NAME = :PARENTNAME
      AND BATCH.TRIGGER_NAME = :NAME
      AND BATCH.OWNER = :SCHEMA
";

		/// <summary>
		/// The where marker is filled by the caller's choice of clause; the joins tie each trigger
		/// to its ALL_OBJECTS row of type TRIGGER.
		/// </summary>
		protected const string SchemaTriggerRefreshSQL =
			@"SELECT  AT.OWNER,
        AT.TRIGGER_NAME NAME,
        OBJ.CREATED AS CREATED, 
      OBJ.LAST_DDL_TIME AS LAST_DDL_TIME,
      OBJ.STATUS AS STATUS,
        AT.TRIGGER_TYPE, <BODYMARKER>
        AT.TRIGGERING_EVENT,
				AT.STATUS ISENABLED,
        AT.TABLE_OWNER, 
        AT.BASE_OBJECT_TYPE
FROM     ALL_OBJECTS OBJ, ALL_TRIGGERS AT
WHERE   <WHERECLSMARKER>
AND  OBJ.OWNER = AT.OWNER
AND  OBJ.OBJECT_NAME = AT.TRIGGER_NAME
AND  OBJ.OBJECT_TYPE = 'TRIGGER'";

			/// <summary>
			/// Only columns with COLUMN_LIST = 'YES' are returned, ordered by owner and then
			/// trigger name.
			/// </summary>
			protected const string DMLTriggerInitializeQuery =
				@"SELECT  TRIGGER_OWNER OWNER,
        TRIGGER_NAME NAME,
        AC.COLUMN_NAME
FROM    ALL_TRIGGER_COLS AC
WHERE   <WHERECLSMARKER>
AND     AC.COLUMN_LIST = 'YES'
ORDER BY TRIGGER_OWNER, TRIGGER_NAME";

			/// <summary>
			/// The added join to ALL_OBJECTS keeps only triggers whose base object has the type
			/// bound to :TYPE.
			/// </summary>
			protected const string DMLTriggerInitializeQueryBATCH =
				@"SELECT  TRIGGER_OWNER OWNER,
        TRIGGER_NAME NAME,
        AC.COLUMN_NAME
FROM    ALL_TRIGGER_COLS AC, ALL_OBJECTS AO
WHERE   <WHERECLSMARKER>
AND     AC.COLUMN_LIST = 'YES'
AND     AO.OBJECT_TYPE=:TYPE
AND     AO.OBJECT_NAME = AC.TABLE_NAME
AND     AO.OWNER = AC.TABLE_OWNER
ORDER BY TRIGGER_OWNER, TRIGGER_NAME";

			protected const string DMLTriggerInitWhereClause =
				@" AC.TRIGGER_OWNER = :SCHEMA	
AND     AC.TRIGGER_NAME = :NAME";

			protected const string TriggerBodyTextSQL =
				@"SELECT  OWNER,
        TRIGGER_NAME NAME,
        TRIGGER_BODY
FROM    ALL_TRIGGERS
WHERE   <WHERECLSMARKER>
ORDER BY  OWNER, TRIGGER_NAME";

			protected const string TriggerBodyWhereClause=
				@" OWNER = :SCHEMA
AND     TRIGGER_NAME = :NAME";

			/// <summary>
			/// This query uses its own WHERECLAUSE placeholder rather than WHERECLAUSEMARKER, and
			/// binds :TYPE and :TYPE1 for the dependent and base object types.
			/// </summary>
			protected const string BATCHDEPENDENCYSQL =
				@"SELECT UNIQUE AD.OWNER,
        AD.NAME,
        AD.REFERENCED_OWNER,
        AD.REFERENCED_NAME,
        AD.REFERENCED_TYPE,
        AD.REFERENCED_LINK_NAME,
        AD.DEPENDENCY_TYPE
FROM    ALL_DEPENDENCIES AD, ALL_OBJECTS AO, ALL_TRIGGERS AT
WHERE <WHERECLAUSE>AND AD.TYPE = :TYPE  
AND AD.OWNER = AT.OWNER
AND AD.NAME = AT.TRIGGER_NAME
AND AO.OBJECT_NAME = AT.TABLE_NAME
AND AO.OWNER = AT.TABLE_OWNER
AND AO.OBJECT_TYPE = :TYPE1
ORDER BY OWNER, NAME, REFERENCED_OWNER, REFERENCED_NAME";

			#endregion Protected_Datamembers

			#region Private_Datamembers
			   
			/// <summary>
			/// assumes alias name AT
			/// </summary>
			protected string SchemaTriggerRefWhereClause = 
				@"AT.TRIGGER_NAME = :NAME 
AND     AT.OWNER = :SCHEMA";

			/// <summary>
			/// useful only for schema trigger refreshes
			/// </summary>
			protected string TriggerBodyName =
				@" 
        AT.TRIGGER_BODY, ";

			/// <summary>
			/// Used for batch schema refresh
			/// </summary>
			protected string SchemaTriggerRefBatOrderClause =
				@"ORDER BY OWNER, TRIGGER_NAME";

			#endregion Private_Datamembers

			#region Private_Properties

			/// <summary>
			/// assumes alias names OBJ & BATCH
			/// </summary>
			protected virtual string DMLTriggerRefreshSQLPROP
			{
				get { return DMLTriggerRefreshSQL; }
			}

			/// <summary>
			/// assumes alias names OBJ & AT
			/// </summary>
			protected virtual string SchemaTriggerRefreshSQLPROP
			{
				get { return SchemaTriggerRefreshSQL; }
			}
			   
			/// <summary>
			/// assumes alias name AT
			/// </summary>
			protected virtual string SchemaTriggerRefWhereClausePROP
			{
				get { return SchemaTriggerRefWhereClause; }
			}

			/// <summary>
			/// useful only for schema trigger refreshes
			/// </summary>
			protected virtual string TriggerBodyNamePROP
			{
				get { return TriggerBodyName; }
			}

			/// <summary>
			/// Used for batch schema refresh
			/// </summary>
			protected virtual string SchemaTriggerRefBatOrderClausePROP
			{
				get { return SchemaTriggerRefBatOrderClause;}
			}

			protected virtual string DMLTriggerInitializeQueryPROP
			{
				get { return DMLTriggerInitializeQuery; }
			}
			protected virtual string DMLTriggerInitializeQueryPROPBatch
			{
				get { return DMLTriggerInitializeQueryBATCH; }
			}

			protected virtual string DMLTriggerInitWhereClausePROP
			{
				get { return DMLTriggerInitWhereClause; }
			}

			/// <summary>
			/// return select trigger body text sql with "where" clause
			/// bind variable must be ":NAME" and ":SCHEMA"
			/// </summary>
			protected virtual string TriggerBodyTextSQLPROP
			{
				get { return TriggerBodyTextSQL; }
			}

			protected virtual string TriggerBodyWhereClausePROP
			{
				get { return TriggerBodyWhereClause; }
			}

			/// <summary>
			/// return batch dependency sql
			/// </summary>
			protected virtual string BATCHDEPENDENCYSQLPROP
			{
				get { return BATCHDEPENDENCYSQL; }
			}
						
			#endregion Private_Properties

			#region Public_Methods

			internal virtual string GetTriggerRefreshSQL(
				TriggerBasedOn TriggType,
				bool forBatch,
				bool getBodyAlso)
			{
				string retVal = string.Empty;

				// Any basis other than DML takes the schema-trigger query.
				if (TriggType == TriggerBasedOn.DML)
					retVal = this.DMLTriggerRefreshSQLPROP;
				else //since no meta data trigger is supported in oms
					retVal = this.SchemaTriggerRefreshSQLPROP;

				// Example: with the body requested, the DML select list gains TRIGGER_BODY after
				// BASE_OBJECT_TYPE; without it, the marker is simply deleted.
				if (getBodyAlso)
				{
					retVal = retVal.Replace(
						TriggerSQLContainer.BodyMarker,
						TriggerSQLContainer.BodyColumn
						);
				}
				else
				{
					retVal = retVal.Replace(
							TriggerSQLContainer.BodyMarker,
							String.Empty
							);
				}

				// The batch path only appends an ORDER BY, leaving any where marker in the text
				// for the caller to fill.
				if (forBatch)
				{
					if (TriggType == TriggerBasedOn.DML)
						retVal += "ORDER BY BATCH.OWNER, BATCH.TRIGGER_NAME";
					else
						retVal += this.SchemaTriggerRefBatOrderClausePROP;
				}
				else
				{
					// The single-trigger path fills the marker in the schema query with the
					// AT-aliased name and schema binds; the DML query has no marker, so it comes
					// back unchanged apart from the body column.
					retVal = retVal.Replace(
								 TriggerSQLContainer.WHERECLAUSEMARKER,
								 this.SchemaTriggerRefWhereClausePROP
								 );
				}

				return retVal;
			}

			/// <summary>
			/// Batch callers receive the text with the where marker still present; single-trigger
			/// callers get it filled with :SCHEMA and :NAME on the AC alias.
			/// </summary>
			internal virtual string GetTriggerInitializedSQL(bool forBatch)
			{
				if (forBatch)
					return this.DMLTriggerInitializeQueryPROP;

				return BaseSQLList.DMLTriggerInitializeQuery.Replace(
					TriggerSQLContainer.WHERECLAUSEMARKER,
					this.DMLTriggerInitWhereClausePROP
					);
			}

			internal virtual string GetTriggerBatchColumnSQL()
			{				
				return this.DMLTriggerInitializeQueryPROPBatch;
			}

			/// <summary>
			/// This follows the same split as the column query: the marker stays for batch calls
			/// and is filled with OWNER and TRIGGER_NAME binds otherwise.
			/// </summary>
			internal virtual string GetTriggerBodyTextSQL(bool forBatch)
			{
				if (forBatch)
					return this.TriggerBodyTextSQLPROP;

				return BaseSQLList.TriggerBodyTextSQL.Replace(
					TriggerSQLContainer.WHERECLAUSEMARKER,
					this.TriggerBodyWhereClausePROP
					);
			}

			internal virtual string GetDependencySQLBatch()
			{
				return (this.BATCHDEPENDENCYSQLPROP);
			}
			#endregion Public_Methods
		}

		private class SQLList9i : BaseSQLList
		{
			#region Private_Datamembers
			private static SQLList9i m_instance = null;

			#endregion Private_Datamembers

			#region Accessors
			/// <summary>
			/// Creates the instance on the first request and returns that same instance on every
			/// later request.
			/// </summary>
			internal static BaseSQLList GetInstance()
			{
				if (m_instance == null)
					m_instance = new SQLList9i();

				return m_instance;
			}
			#endregion Instance_Accessor

		}

		private class SQLList8i : BaseSQLList
		{
			
			#region Private_Datamembers
			private static SQLList8i m_instance = null;
			#endregion Private_Datamembers

			#region Accessors
			internal static BaseSQLList GetInstance()
			{
				if (m_instance == null)
					m_instance = new SQLList8i();

				return m_instance;
			}
			#endregion Instance_Accessor
		}

		private class SQLList10g : BaseSQLList
		{
			#region Private_Datamembers
			private static SQLList10g m_instance = null;

			#endregion Private_Datamembers

			#region Accessors
			internal static BaseSQLList GetInstance()
			{
				if (m_instance == null)
					m_instance = new SQLList10g();

				return m_instance;
			}
			#endregion Instance_Accessor
		}
		#endregion Private Inner classes

		#region Constants

		#region Public_Constants

		/// <summary>
		/// The markers must match the placeholders in the query text exactly, because filling is a
		/// plain string Replace. The owner and name pairs are column names qualified by the AT, AC
		/// and AD aliases, or left unqualified for the body query.
		/// </summary>
		internal const string WHERECLAUSEMARKER = "<WHERECLSMARKER>";
		internal const string TRIGGEROWNER = "AT.OWNER";
		internal const string TRIGGERNAME = "AT.TRIGGER_NAME";
		internal const string COLOWNER = "AC.TRIGGER_OWNER";
		internal const string COLNAME = "AC.TRIGGER_NAME";
		internal const string BODYOWNER = "OWNER";
		internal const string BODYNAME = "TRIGGER_NAME";
		internal const string DEPENDOWNER = "AD.OWNER";
		internal const string DEPENDNAME = "AD.NAME";

		/// <summary>
		/// BodyColumn carries its own trailing comma because the next select item follows the
		/// marker directly.
		/// </summary>
		internal const string BodyMarker = "<BODYMARKER>";
		internal const string BodyColumn = "TRIGGER_BODY,";
		#endregion Public_Constants

		#endregion Constants

		#region Internal_Static_Methods
		/// <summary>
		/// The checks run from newest to oldest: 10g and later get the 10g set, both 9i releases
		/// get the 9i set, 8i gets the 8i set, and anything older raises OmoException with
		/// NOT_SUPPORTED_IN_THIS_VERSION.
		/// </summary>
		private static BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion)
		{
			if (pDatabaseVersion >= DatabaseVersion.Ora10g)
				return SQLList10g.GetInstance();

			if (pDatabaseVersion >= DatabaseVersion.Ora9iR2)
				return SQLList9i.GetInstance();

			if (pDatabaseVersion >= DatabaseVersion.Ora9iR1)
				return SQLList9i.GetInstance();
			
			if (pDatabaseVersion >= DatabaseVersion.Ora8i)
				return SQLList8i.GetInstance();

			throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, (string[])null);
		}

		/// <summary>
		/// Each static entry point resolves the query set on every call, so an unsupported version
		/// raises the same exception on every call.
		/// </summary>
		internal static string GetTriggerRefreshSQL(
			TriggerBasedOn TriggType,
			Boolean forBatch, 
			DatabaseVersion pDatabaseVersion,
			Boolean getBodyAlso)
		{
			return GetInstance(pDatabaseVersion).GetTriggerRefreshSQL(TriggType, forBatch, getBodyAlso);
		}


		internal static string GetTriggerInitializedSQL(DatabaseVersion pDatabaseVersion, bool forBatch)
		{
			return GetInstance(pDatabaseVersion).GetTriggerInitializedSQL(forBatch);
		}
  
		internal static string GetTriggerBodyTextSQL(DatabaseVersion pDatabaseVersion, bool forBatch)
		{
			return GetInstance(pDatabaseVersion).GetTriggerBodyTextSQL(forBatch);
		}

		internal static string GetTriggerBatchColumnSQL(DatabaseVersion pDatabaseVersion)
		{
			return GetInstance(pDatabaseVersion).GetTriggerBatchColumnSQL();
		}
		
		internal static string GetDependencySQLBatch(DatabaseVersion pDatabaseVersion)
		{
			return GetInstance(pDatabaseVersion).GetDependencySQLBatch();
		}

		#endregion


	}
}
