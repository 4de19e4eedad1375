/*
 * Builds the text of Oracle data-dictionary queries that list schema objects, choosing SQL that
 * fits the connected database release. A static facade picks one lazily created BaseSQLList
 * subclass for the version and forwards each request to it. Each subclass fills its lookup tables
 * once, in its constructor. It reads every template through virtual properties, so a release only
 * overrides the templates that differ. Most templates carry quoted markers that
 * CompleteSQLWithWhere turns into an owner filter of numbered placeholders, adding one Varchar2
 * parameter per schema name to the caller's collection, which has to be bound together with the
 * returned text.
 */
using System;
using System.Text;
using System.Collections;
using System.Resources;
using System.Reflection;

using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Holds only constants, static forwarding methods and nested list classes; each Get method
	/// differs only in which BaseSQLList method it reaches after GetInstance has chosen the list
	/// for the version.
	/// </summary>
	internal class ConnectionSQLContainer
	{
		internal const string OWNERBIND = ":OWNERID";
		/// <summary>
		/// Named placeholder that COMMONSQL, DEPENDENCYSQL and the debug-flag queries use for the
		/// object type; CompleteSQLWithWhere adds only owner binds, so a value for this one has to
		/// come from the caller.
		/// </summary>
		internal const string TYPEBIND = ":OBJECTTYPE";
		internal const string ORDERBY = " ORDER BY ";
		/// <summary>
		/// The quote characters belong to the marker, so templates spell it with doubled quotes
		/// inside verbatim strings; the sequence written as ""&lt;WHERECLAUSE&gt;""""&lt;AND&gt;""
		/// therefore puts the where marker and the AND marker back to back with nothing between
		/// them.
		/// </summary>
		internal const string WhereClsMarker = @"""<WHERECLAUSE>""";

		/// <summary>
		/// Takes the first threshold the release reaches: 112 maps to the 11g
		/// list, 102 to 10g, 92 to 9i R2, 90 to 9i R1, and 81 to 8i. Anything below 80 throws. Each
		/// list is built on first request and reused afterwards.
		/// </summary>
		private static BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion)
		{
			// The checks run from newest to oldest with >=, so a version between two thresholds
			// gets the nearest older list; moving a lower check above a higher one would make it
			// capture every newer version as well.
			if (pDatabaseVersion >= DatabaseVersion.Ora11g)
			{
				return SQLList11g.GetInstance();
			}
			if (pDatabaseVersion >= DatabaseVersion.Ora10g)
			{
				return SQLList10g.GetInstance();
			}
			if (pDatabaseVersion >= DatabaseVersion.Ora9iR2)
			{
				return SQLList9iR2.GetInstance();
			}
			if (pDatabaseVersion >= DatabaseVersion.Ora9iR1)
			{
				return SQLList9iR1.GetInstance();
			}
			if (pDatabaseVersion >= DatabaseVersion.Ora8i)
			{
				return SQLList8i.GetInstance();
			}
			throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
		}

		/// <summary>
		/// Fails with OMO_INTERNAL_ERR when the chosen list has no template for the type, for
		/// example Assembly on any version below the 10g check, since only SQLList10g and
		/// SQLList11g register it.
		/// </summary>
		internal static string GetBasicSQL(DatabaseVersion pDBVersion, SchemaObjectType pObjectType, ArrayList includeSchemaNames, OracleParameterCollection paramList)
		{
			return GetInstance(pDBVersion).GetBasicSQL(pObjectType, includeSchemaNames, paramList);
		}

		internal static string GetXMLTableSQL(DatabaseVersion pDBVersion, ArrayList includeSchemaNames, OracleParameterCollection paramList)
		{
			return GetInstance(pDBVersion).GetXMLTableSQL(includeSchemaNames, paramList);
		}

		internal static string GetObjectTableSQL(DatabaseVersion pDBVersion, ArrayList includeSchemaNames, OracleParameterCollection paramList)
		{
			return GetInstance(pDBVersion).GetObjectTableSQL(includeSchemaNames, paramList);
		}

		internal static string GetDependencySQL(DatabaseVersion pDBVersion, ArrayList includeSchemaNames, OracleParameterCollection paramList)
		{
			return GetInstance(pDBVersion).GetDependencySQL(includeSchemaNames, paramList);
		}

		/// <summary>
		/// Comes back with its where marker still in place and without adding any parameters.
		/// </summary>
		internal static string GetDependencySQLBatch(DatabaseVersion pDBVersion)
		{
			return GetInstance(pDBVersion).GetDependencySQLBatch();
		}

		internal static string GetSynObjectTypeSQL(DatabaseVersion pDBVersion, ArrayList includeSchemaNames, OracleParameterCollection paramList)
		{
			return GetInstance(pDBVersion).GetSynObjectTypeSQL(includeSchemaNames, paramList);
		}

		internal static string GetXMLViewSQL(DatabaseVersion pDBVersion, ArrayList includeSchemaNames, OracleParameterCollection paramList)
		{
			return GetInstance(pDBVersion).GetXMLViewSQL(includeSchemaNames, paramList);
		}

		internal static string GetCompilerFlagSQL(DatabaseVersion pDBVersion, ArrayList includeSchemaNames, OracleParameterCollection paramList)
		{
			return GetInstance(pDBVersion).GetCompilerFlagSQL(includeSchemaNames, paramList);
		}

		internal static string GetTransformationSQL(DatabaseVersion pDBVersion, ArrayList includeSchemaNames, OracleParameterCollection paramList, bool useDBATable)
		{
			return GetInstance(pDBVersion).GetTransformationSQL(includeSchemaNames, paramList, useDBATable);
		}

		/// <summary>
		/// Only the 10g and 11g lists put anything in the DBA and USER tables, and only ADDMTask
		/// and SQLTuningAdvisorTask; any other type, or an older version, ends in OMO_INTERNAL_ERR.
		/// </summary>
		internal static string GetBasicDBASQL(DatabaseVersion pDBVersion, SchemaObjectType pObjectType, ArrayList includeSchemaNames, OracleParameterCollection paramList)
		{
			return GetInstance(pDBVersion).GetBasicDBASQL(pObjectType, includeSchemaNames, paramList);
		}

		internal static string GetBasicUSERSQL(DatabaseVersion pDBVersion, SchemaObjectType pObjectType, ArrayList includeSchemaNames, OracleParameterCollection paramList)
		{
			return GetInstance(pDBVersion).GetBasicUSERSQL(pObjectType, includeSchemaNames, paramList);
		}

		internal static string CompleteSQLWithWhere(DatabaseVersion pDBVersion, string pSQLtoConvert, ArrayList includeSchemaNames, OracleParameterCollection paramList)
		{
			return GetInstance(pDBVersion).CompleteSQLWithWhere(pSQLtoConvert, includeSchemaNames, paramList);
		}

		internal static string GetChangeQueryObjectType(DatabaseVersion pDBVersion)
		{
			return GetInstance(pDBVersion).GetCollTypeChangeQuery();
		}

		internal static string GetChangeQueryCollectionType(DatabaseVersion pDBVersion)
		{
			return GetInstance(pDBVersion).GetObjTypeChangeQuery();
		}

		internal static string GetBasicTblSpcSQL(DatabaseVersion pDBVersion, bool refresh, bool leaveMarker)
		{
			return GetInstance(pDBVersion).GetBasicTblSpcSQL(refresh, leaveMarker);
		}

		internal static string GetTblSpcPhysicalAttribsSQL(DatabaseVersion pDBVersion, bool bFromRefresh)
		{
			return GetInstance(pDBVersion).GetTblSpcPhysicalAttribsSQL(bFromRefresh);
		}

		internal static string GetObjectExistenceSQL(DatabaseVersion pDBVersion)
		{
			return GetInstance(pDBVersion).GetObjectExistenceSQL();
		}

		
		/// <summary>
		/// Wraps one template so the Hashtable can hold it as an object, and a lookup with as
		/// yields null for a type that has no entry.
		/// </summary>
		private class SQLListCollection
		{
			protected internal string SQL = string.Empty;
			internal SQLListCollection(string pSQL) { SQL = pSQL; }
		}
		/// <summary>
		/// Holds the base templates and the code that fills and completes them. Nothing here fills
		/// the tables on construction, so they stay null until a subclass constructor calls
		/// InitializeHashTable.
		/// </summary>
		public class BaseSQLList
		{
			/// <summary>
			/// Starts with a line break so the clause begins on its own line after the FROM list.
			/// </summary>
			protected const string WHERE = @"
WHERE   ";
			
			/// <summary>
			/// CompleteSQLWithWhere filters on SELTAB.OWNER, so every template with a where marker
			/// must give this alias to the table whose owner is to be filtered.
			/// </summary>
			protected const string TABLEALIAS = "SELTAB";  // Table Alias
			protected const string OWNER = "OWNER";
			/// <summary>
			/// Sits between the where marker and a template's own predicates; CompleteSQLWithWhere
			/// turns it into AND, while the USER advisor queries strip it before the where marker
			/// becomes a bare WHERE.
			/// </summary>
			internal const string AndClsMarker = @"""<AND>""";
			protected const string AND = @"
AND     ";
			protected const string OR = @"
OR      ";
			protected const string tempTableSql = @"SELECT  SELTAB.TABLE_NAME,
        SELTAB.OWNER,
        SELTAB.TABLE_TYPE,
        SELTAB.TABLESPACE_NAME,
        SELTAB.IOT_TYPE  
FROM    ALL_ALL_TABLES SELTAB""<WHERECLAUSE>""""<AND>""NESTED ='NO'
AND     (IOT_TYPE IS NULL OR IOT_TYPE='IOT')";

			/// <summary>
			/// Leaves out nested tables and keeps heap and IOT rows; this base text also requires
			/// DROPPED='NO', which the 8i and 9i lists leave out of their own copies.
			/// </summary>
			protected const string TABLESQL = @"SELECT  SELTAB.TABLE_NAME,
        SELTAB.OWNER,
        SELTAB.TABLE_TYPE,
        SELTAB.TABLESPACE_NAME,
        SELTAB.IOT_TYPE  
FROM    ALL_ALL_TABLES SELTAB""<WHERECLAUSE>""""<AND>""NESTED ='NO'
AND     (IOT_TYPE IS NULL OR IOT_TYPE='IOT')AND  DROPPED='NO'";
			
			protected const string SYNONYMSQL = @"SELECT  SYNONYM_NAME,
        OWNER,
        TABLE_OWNER,
        TABLE_NAME,
        DB_LINK 
FROM    ALL_SYNONYMS SELTAB""<WHERECLAUSE>""";

			/// <summary>
			/// Returns two kinds of row in one result: one BASICINFO row per view and one CONSINFO
			/// row per constraint on a view, told apart by INFOTYPE and sorted so every BASICINFO
			/// row comes first. Both halves of the UNION carry markers, and both get the same owner
			/// predicate.
			/// </summary>
			protected const string VIEWSQL = @"SELECT  O.OBJECT_NAME TABLE_NAME,
        O.OWNER,
        O.CREATED,
        O.LAST_DDL_TIME,
        O.STATUS,
        VIEW_TYPE,
        VIEW_TYPE_OWNER, 
        SUPERVIEW_NAME, 
        NULL as vConstraintType,
        'BASICINFO' AS INFOTYPE
FROM    ALL_OBJECTS O, ALL_VIEWS SELTAB""<WHERECLAUSE>""""<AND>""O.OBJECT_NAME = SELTAB.VIEW_NAME 
AND     O.SUBOBJECT_NAME IS NULL 
AND     O.OBJECT_TYPE = 'VIEW' 
AND     SELTAB.OWNER = O.OWNER 
UNION ALL
SELECT  SELTAB.VIEW_NAME,
        SELTAB.OWNER,
        NULL,
        NULL,
        NULL,
        NULL,
        NULL, 
        NULL, 
        CONSTRAINT_TYPE as vConstraintType,
        'CONSINFO' AS INFOTYPE
FROM    ALL_VIEWS SELTAB, ALL_CONSTRAINTS cons""<WHERECLAUSE>""""<AND>""SELTAB.OWNER = CONS.OWNER
AND     SELTAB.VIEW_NAME = CONS.TABLE_NAME
ORDER BY INFOTYPE";
			
			/// <summary>
			/// SELTAB here names ALL_OBJECTS, so the owner filter applies to the object row and
			/// SEQUENCE_OWNER is tied to it through the join.
			/// </summary>
			protected const string SEQUENCESQL = @"SELECT  OBJECT_NAME NAME,
        OWNER,
        CREATED,
        LAST_DDL_TIME,
        STATUS,
        MIN_VALUE,
        MAX_VALUE,
        INCREMENT_BY,
        CYCLE_FLAG,
        ORDER_FLAG,
        CACHE_SIZE,
        LAST_NUMBER 
FROM    ALL_OBJECTS SELTAB, ALL_SEQUENCES SELTAB1""<WHERECLAUSE>""""<AND>""OBJECT_NAME = SEQUENCE_NAME 
AND     SUBOBJECT_NAME IS NULL 
AND     OBJECT_TYPE = 'SEQUENCE' 
AND     SEQUENCE_OWNER = SELTAB.OWNER ";

			/// <summary>
			/// Shared by stored procedures, functions, packages, package bodies and object type
			/// bodies; only the value bound to :OBJECTTYPE tells them apart.
			/// </summary>
			protected const string COMMONSQL = @"SELECT  OBJECT_NAME NAME,
        OWNER,
        CREATED,
        LAST_DDL_TIME,
        STATUS 
FROM    ALL_OBJECTS SELTAB""<WHERECLAUSE>""""<AND>""OBJECT_TYPE = :OBJECTTYPE
AND     SUBOBJECT_NAME IS NULL";
			
			protected const string OBJECTTYPESQL = @"SELECT  O.OBJECT_NAME NAME,
        O.OWNER,
        O.CREATED,
        O.LAST_DDL_TIME,
        O.STATUS,
        ATTRIBUTES,
        METHODS,
        PREDEFINED,
        INCOMPLETE,
        FINAL,
        INSTANTIABLE,
        SUPERTYPE_OWNER,
        SUPERTYPE_NAME,
        LOCAL_ATTRIBUTES,
        LOCAL_METHODS 
FROM    ALL_OBJECTS O, ALL_TYPES SELTAB""<WHERECLAUSE>""""<AND>""O.OBJECT_NAME = SELTAB.TYPE_NAME 
AND     O.SUBOBJECT_NAME IS NULL 
AND     SELTAB.TYPECODE='OBJECT' 
AND     O.OBJECT_TYPE = 'TYPE' 
AND     SELTAB.OWNER = O.OWNER ";

			protected const string COLLECTINOTYPESQL = @"SELECT  O.OBJECT_NAME NAME,
        O.OWNER,
        O.CREATED,
        O.LAST_DDL_TIME,
        O.STATUS,
        COLL_TYPE,
        UPPER_BOUND,
        ELEM_TYPE_MOD,
        ELEM_TYPE_OWNER,
        ELEM_TYPE_NAME,
        LENGTH,
        PRECISION,
        SCALE 
FROM    ALL_OBJECTS O, ALL_COLL_TYPES SELTAB""<WHERECLAUSE>""""<AND>""OBJECT_NAME = TYPE_NAME 
AND     SUBOBJECT_NAME IS NULL 
AND     OBJECT_TYPE = 'TYPE' 
AND     SELTAB.OWNER = O.OWNER";

			protected const string QUEUESQL = @"SELECT SELTAB.NAME NAME,
        SELTAB.OWNER OWNER,
        QUEUE_TYPE,
        QUEUE_TABLE,
        MAX_RETRIES,
        RETRY_DELAY,
        ENQUEUE_ENABLED,
        DEQUEUE_ENABLED,
        RETENTION, 
        USER_COMMENT 
FROM    ALL_QUEUES SELTAB""<WHERECLAUSE>""";

			/// <summary>
			/// CREATED and LAST_DDL_TIME come from scalar subqueries on the queue table's TABLE
			/// object, so a queue table with no such object row gets NULL in both columns rather
			/// than dropping out of the result.
			/// </summary>
			protected const string QUEUETABLESQL = @"SELECT  QUEUE_TABLE NAME,
        OWNER,
        TYPE,
        OBJECT_TYPE,
        SORT_ORDER,
        RECIPIENTS,
        MESSAGE_GROUPING,
        COMPATIBLE,
        PRIMARY_INSTANCE,
        SECONDARY_INSTANCE,
        USER_COMMENT,
        SECURE,
        (SELECT O.CREATED FROM ALL_OBJECTS O WHERE O.OWNER = SELTAB.OWNER AND O.OBJECT_NAME = SELTAB.QUEUE_TABLE AND O.OBJECT_TYPE = 'TABLE') CREATED,
        (SELECT O.LAST_DDL_TIME FROM ALL_OBJECTS O WHERE O.OWNER = SELTAB.OWNER AND O.OBJECT_NAME = SELTAB.QUEUE_TABLE AND O.OBJECT_TYPE = 'TABLE') LAST_DDL_TIME
FROM    ALL_QUEUE_TABLES SELTAB""<WHERECLAUSE>""";

			/// <summary>
			/// Neither transformation template carries a marker; the DBA form also returns OWNER,
			/// while the USER form covers the connected user's transformations.
			/// </summary>
			protected const string DBATRANSFORMATIONSQL = @"
SELECT TRANSFORMATION_ID,
       OWNER,
       NAME
FROM   DBA_TRANSFORMATIONS";

			protected const string TRANSFORMATIONSQL = @"
SELECT TRANSFORMATION_ID,
       NAME
FROM   USER_TRANSFORMATIONS";


			// 10g
			//
			protected const string ADDMTASKSQL = @"SELECT TASK_NAME, <OWNER_COLUMN>CREATED,
        LAST_MODIFIED,
        TASK_ID,
        DESCRIPTION,
        STATUS,
        EXECUTION_START,
        EXECUTION_END,
        READ_ONLY
FROM <DBA_OR_USER>_ADVISOR_TASKS SELTAB""<WHERECLAUSE>""""<AND>""ADVISOR_NAME = 'ADDM'";

			/// <summary>
			/// Like the ADDM template above, this has &lt;OWNER_COLUMN&gt; and &lt;DBA_OR_USER&gt;
			/// placeholders, unquoted, that only the 10g and 11g InitializeHashTable fill: the DBA
			/// form gains an OWNER column and keeps both markers, the USER form loses the owner
			/// column and both markers.
			/// </summary>
			protected const string SQLTUNADVTASKSQL = @"SELECT TASK_NAME, <OWNER_COLUMN>CREATED,
        LAST_MODIFIED,
        TASK_ID,
        DESCRIPTION,
        STATUS,
        EXECUTION_START,
        EXECUTION_END,
        READ_ONLY
FROM <DBA_OR_USER>_ADVISOR_TASKS SELTAB""<WHERECLAUSE>""""<AND>""ADVISOR_NAME = 'SQL Tuning Advisor'";



			
			// XML Schema
			//
			protected const string XMLSCHEMASQL = @"SELECT  O.OBJECT_NAME NAME,
        SELTAB.OWNER,
        O.CREATED,
        O.LAST_DDL_TIME,
        O.STATUS,
        SELTAB.LOCAL,
        SELTAB.SCHEMA_URL,
        SELTAB.INT_OBJNAME,
        SELTAB.QUAL_SCHEMA_URL 
FROM    ALL_OBJECTS O, ALL_XML_SCHEMAS SELTAB""<WHERECLAUSE>""""<AND>""SELTAB.INT_OBJNAME = O.OBJECT_NAME 
AND     O.SUBOBJECT_NAME IS NULL 
AND     O.OBJECT_TYPE = 'XML SCHEMA' ";
			
			/// <summary>
			/// Calls DBMS_JAVA.LONGNAME on each row so the full class name comes back next to the
			/// stored OBJECT_NAME.
			/// </summary>
			protected const string JAVACLASSSQL = @"SELECT  OBJECT_NAME,
        DBMS_JAVA.LONGNAME (OBJECT_NAME) AS OBJECTLONGNAME,
        OWNER,
        CREATED,
        LAST_DDL_TIME,
        STATUS 
FROM    ALL_OBJECTS SELTAB""<WHERECLAUSE>""""<AND>""SUBOBJECT_NAME IS NULL 
AND     OBJECT_TYPE = 'JAVA CLASS'";
			
			protected const string DBLINKSSQL = @"SELECT  OWNER, 
        DB_LINK, 
        USERNAME, 
        HOST 
FROM    ALL_DB_LINKS SELTAB""<WHERECLAUSE>""";

			/// <summary>
			/// Lists only triggers whose base object is the DATABASE or a SCHEMA; the OR pair is
			/// parenthesised so it does not split the AND chain.
			/// </summary>
			protected const string TRIGGERSQL = @"SELECT  AO.OWNER,
        AO.OBJECT_NAME NAME,
        AO.LAST_DDL_TIME,
        AO.CREATED,
        AO.STATUS,
        SELTAB.TRIGGER_TYPE,
        SELTAB.TRIGGERING_EVENT,
        SELTAB.STATUS ISENABLED,
        SELTAB.TABLE_OWNER,
        SELTAB.BASE_OBJECT_TYPE
FROM    ALL_TRIGGERS SELTAB, ALL_OBJECTS AO""<WHERECLAUSE>""""<AND>""AO.OBJECT_TYPE = 'TRIGGER' 
AND     AO.OBJECT_NAME = SELTAB.TRIGGER_NAME
AND     AO.OWNER = SELTAB.OWNER
AND     AO.SUBOBJECT_NAME IS NULL
AND     (SELTAB.BASE_OBJECT_TYPE = 'DATABASE' 
OR      SELTAB.BASE_OBJECT_TYPE = 'SCHEMA')";
			
			// 10g
			//
			protected const string ASSEMBLYSQL = @"SELECT  SELTAB.OBJECT_NAME,
        SELTAB.OWNER,
        CREATED,
        LAST_DDL_TIME,
        SELTAB.STATUS,
        FILE_SPEC 
FROM    ALL_OBJECTS SELTAB, ALL_LIBRARIES L""<WHERECLAUSE>""""<AND>""SELTAB.OBJECT_TYPE= 'LIBRARY'
AND     L.LIBRARY_NAME=SELTAB.OBJECT_NAME
AND     L.OWNER = SELTAB.OWNER
AND     (UPPER(L.FILE_SPEC) LIKE '%\BIN\CLR\%')";

			/// <summary>
			/// Has a where marker but no AND marker and no SELTAB alias; GetBasicTblSpcSQL replaces
			/// the marker itself instead of going through CompleteSQLWithWhere.
			/// </summary>
			protected const string TABLESPACESQL = @"SELECT  TABLESPACE_NAME NAME,
        CONTENTS
FROM    USER_TABLESPACES""<WHERECLAUSE>""";

			protected const string TABLESPACEPHYSICALATTRIBSSQL = @"SELECT  TABLESPACE_NAME NAME,
        INITIAL_EXTENT,
        NEXT_EXTENT,
        MIN_EXTENTS,
        MAX_EXTENTS,
        PCT_INCREASE,
        LOGGING
FROM    USER_TABLESPACES""<WHERECLAUSE>""";

			/// <summary>
			/// Put in place of the where marker when one tablespace is read again; :NAME has to be
			/// bound by the caller.
			/// </summary>
			protected const string TABLESPACEWHERESQL = @"
WHERE   TABLESPACE_NAME = :NAME";

			/// <summary>
			/// Gives the type of every object with the given name in the given schema; both :NAME
			/// and :SCHEMA come from the caller.
			/// </summary>
			protected const string OBJECTEXISTENCESQL = @"
      SELECT OBJECT_TYPE 
      FROM ALL_OBJECTS
      WHERE OBJECT_NAME = :NAME
      AND OWNER = :SCHEMA";

			protected const string OBJTBLPROPSQL = @"SELECT  TABLE_NAME, 
        OWNER, 
        OBJECT_ID_TYPE, 
        TABLE_TYPE,
        TABLE_TYPE_OWNER  
FROM    ALL_OBJECT_TABLES SELTAB""<WHERECLAUSE>""";

			/// <summary>
			/// OBJECT_ID_TYPE is taken from ALL_OBJECT_TABLES, matched on owner and table name,
			/// while the owner filter applies to the ALL_XML_TABLES row.
			/// </summary>
			protected const string XMLTBLPROPSQL = @"SELECT  SELTAB.TABLE_NAME, 
        SELTAB.OWNER,
        SELTAB.STORAGE_TYPE,
        SELTAB.XMLSCHEMA,
        SELTAB.ELEMENT_NAME, 
        O.OBJECT_ID_TYPE 
FROM    ALL_OBJECT_TABLES O, ALL_XML_TABLES SELTAB""<WHERECLAUSE>""""<AND>""O.OWNER=SELTAB.OWNER 
AND     O.TABLE_NAME=SELTAB.TABLE_NAME ";

			/// <summary>
			/// UNIQUE drops repeated dependency rows, and the ORDER BY keeps each object's
			/// references together by owner and name.
			/// </summary>
			protected const string DEPENDENCYSQL = @"SELECT UNIQUE OWNER,
        NAME,
        REFERENCED_OWNER,
        REFERENCED_NAME,
        REFERENCED_TYPE,
        REFERENCED_LINK_NAME,
        DEPENDENCY_TYPE
FROM    ALL_DEPENDENCIES SELTAB""<WHERECLAUSE>""""<AND>""TYPE = :OBJECTTYPE  
ORDER BY OWNER, NAME, REFERENCED_OWNER, REFERENCED_NAME";

			/// <summary>
			/// Already writes WHERE before the marker and binds :TYPE, so putting
			/// CompleteSQLWithWhere output there, which begins with its own WHERE, would give WHERE
			/// twice; the marker is meant to be replaced by a bare predicate.
			/// </summary>
			protected const string DEPENDENCYSQLBATCH = @"SELECT UNIQUE OWNER,
        NAME,
        REFERENCED_OWNER,
        REFERENCED_NAME,
        REFERENCED_TYPE,
        REFERENCED_LINK_NAME,
        DEPENDENCY_TYPE
FROM    ALL_DEPENDENCIES 
WHERE ""<WHERECLAUSE>"" AND TYPE = :TYPE  
ORDER BY OWNER, NAME, REFERENCED_OWNER, REFERENCED_NAME";

			/// <summary>
			/// The owner filter applies to the synonym's owner; the object row is matched on the
			/// synonym's TABLE_OWNER and name, which yields the type of the object each synonym
			/// points to.
			/// </summary>
			protected const string SYNONYMOBJTYPESQL = @"SELECT  SYNONYM_NAME,
        SELTAB.OWNER,
        OBJECT_TYPE 
FROM    ALL_OBJECTS O, ALL_SYNONYMS SELTAB""<WHERECLAUSE>""""<AND>""OBJECT_NAME = TABLE_NAME 
AND     O.OWNER = SELTAB.TABLE_OWNER 
AND     SUBOBJECT_NAME IS NULL ";
			
			protected const string XMLVIEWSQL = @"SELECT  OWNER, 
        VIEW_NAME TABLE_NAME, 
        XMLSCHEMA, 
        SCHEMA_OWNER, 
        ELEMENT_NAME 
FROM    ALL_XML_VIEWS SELTAB""<WHERECLAUSE>""";

			/// <summary>
			/// Reads PLSQL_DEBUG from ALL_PLSQL_OBJECT_SETTINGS; the 9i lists read name and value
			/// pairs from ALL_STORED_SETTINGS instead, and 11g adds PLSQL_OPTIMIZE_LEVEL.
			/// </summary>
			protected const string DEBUGFLAGSQL = @"SELECT  OWNER,
        NAME,
        PLSQL_DEBUG
FROM    ALL_PLSQL_OBJECT_SETTINGS SELTAB""<WHERECLAUSE>""""<AND>""TYPE = :OBJECTTYPE  
ORDER BY OWNER, NAME";

			/// <summary>
			/// Returns a row when the named type exists in the schema as a collection type;
			/// COLLTYPECHANGE below does the same for an object type.
			/// </summary>
			protected const string OBJTYPECHANGE = @"SELECT TYPE_NAME
FROM ALL_TYPES
WHERE TYPE_NAME= :NAME
AND TYPECODE= 'COLLECTION'
AND OWNER = :SCHEMA";
			
			protected const string COLLTYPECHANGE = @"SELECT TYPE_NAME
FROM ALL_TYPES
WHERE TYPE_NAME= :NAME
AND TYPECODE= 'OBJECT'
AND OWNER = :SCHEMA";

			/// <summary>
			/// Every template is read through one of these virtual properties because a constant
			/// redeclared in a subclass only hides the base one: base code would still see the base
			/// text unless the matching property is overridden as well.
			/// </summary>
			protected virtual string TABLESQLPROP
			{
				get{ return TABLESQL; }
			}
			
			protected virtual string SYNONYMSQLPROP
			{
				get{ return SYNONYMSQL; }
			}

			protected virtual string VIEWSQLPROP
			{
				get{ return VIEWSQL; }
			}

			protected virtual string SEQUENCESQLPROP
			{
				get{ return SEQUENCESQL; }
			}

			protected virtual string COMMONSQLPROP
			{
				get{ return COMMONSQL; }
			}

			protected virtual string OBJECTTYPESQLPROP
			{
				get{ return OBJECTTYPESQL; }
			}

			protected virtual string COLLECTINOTYPESQLPROP
			{
				get{ return COLLECTINOTYPESQL; }
			}

			protected virtual string QUEUESQLPROP
			{
				get{ return QUEUESQL; }
			}

			protected virtual string QUEUETABLESQLPROP
			{
				get{ return QUEUETABLESQL; }
			}

			protected virtual string TRANSFORMATIONSQLPROP
			{
				get{ return TRANSFORMATIONSQL; }
			}

			protected virtual string DBATRANSFORMATIONSQLPROP
			{
				get{ return DBATRANSFORMATIONSQL; }
			}

			protected virtual string ADDMTASKSQLPROP
			{
				get{ return ADDMTASKSQL; }
			}

			protected virtual string SQLTUNADVTASKSQLPROP
			{
				get{ return SQLTUNADVTASKSQL; }
			}

			protected virtual string XMLSCHEMASQLPROP
			{
				get{ return XMLSCHEMASQL; }
			}

			protected virtual string JAVACLASSSQLPROP
			{
				get{ return JAVACLASSSQL; }
			}

			protected virtual string DBLINKSSQLPROP
			{
				get{ return DBLINKSSQL; }
			}

			protected virtual string TRIGGERSQLPROP
			{
				get{ return TRIGGERSQL; }
			}

			protected virtual string ASSEMBLYSQLPROP
			{
				get{ return ASSEMBLYSQL; }
			}

			protected virtual string TABLESPACESQLPROP
			{
				get{ return TABLESPACESQL; }
			}

			protected virtual string TABLESPACEPHYSICALATTRIBSSQLPROP
			{
				get{ return TABLESPACEPHYSICALATTRIBSSQL; }
			}

			protected virtual string TABLESPACEWHERESQLPROP
			{
				get{ return TABLESPACEWHERESQL; }
			}

			protected virtual string OBJECTEXISTENCESQLPROP
			{
				get{ return OBJECTEXISTENCESQL; }
			}

			protected virtual string OBJTBLPROPSQLPROP
			{
				get{ return OBJTBLPROPSQL; }
			}

			protected virtual string XMLTBLPROPSQLPROP
			{
				get{ return XMLTBLPROPSQL; }
			}

			protected virtual string DEPENDENCYSQLPROP
			{
				get{ return DEPENDENCYSQL; }
			}

			protected virtual string DEPENDENCYSQLBATCHPROP
			{
				get{ return DEPENDENCYSQLBATCH; }
			}

			protected virtual string SYNONYMOBJTYPESQLPROP
			{
				get{ return SYNONYMOBJTYPESQL; }
			}

			protected virtual string XMLVIEWSQLPROP
			{
				get{ return XMLVIEWSQL; }
			}

			protected virtual string DEBUGFLAGSQLPROP
			{
				get{ return DEBUGFLAGSQL; }
			}

			protected virtual string OBJTYPECHANGEPROP
			{
				get{ return OBJTYPECHANGE; }
			}
			
			protected virtual string COLLTYPECHANGEPROP
			{
				get{ return COLLTYPECHANGE; }
			}

			
			/// <summary>
			/// Map SchemaObjectType values to SQLListCollection entries: the first for ordinary
			/// list queries, the DBA and USER tables for the advisor task queries that exist in two
			/// forms.
			/// </summary>
			protected Hashtable HashTableBasicSQL;
			protected Hashtable HashTableBasicDBASQL;
			protected Hashtable HashTableBasicUSERSQL;
			protected string[]  SYSNAMES = new string[]{ "SYS" } ;
			/// <summary>
			/// Creates fresh tables on every call, so an override must call this first and add its
			/// entries afterwards; Hashtable.Add throws on a key that is already present, so an
			/// override cannot register again a type added here.
			/// </summary>
			internal virtual void InitializeHashTable()
			{
				HashTableBasicSQL = new Hashtable();

				// Table
				HashTableBasicSQL.Add( SchemaObjectType.Table,
					new SQLListCollection(TABLESQLPROP));
				
				// Synonym
				HashTableBasicSQL.Add( SchemaObjectType.Synonym,
					new SQLListCollection(SYNONYMSQLPROP));
			
				// View
				HashTableBasicSQL.Add( SchemaObjectType.View,
					new SQLListCollection(VIEWSQLPROP));

				// Sequence 
				HashTableBasicSQL.Add( SchemaObjectType.Sequence,
					new SQLListCollection(SEQUENCESQLPROP));

				// Stored procedure
				HashTableBasicSQL.Add( SchemaObjectType.StoredProcedure,
					new SQLListCollection(COMMONSQLPROP));
			
				// Function
				HashTableBasicSQL.Add( SchemaObjectType.Function,
					new SQLListCollection(COMMONSQLPROP));

				// Package
				HashTableBasicSQL.Add( SchemaObjectType.Package,
					new SQLListCollection(COMMONSQLPROP));

				// Package Body
				HashTableBasicSQL.Add( SchemaObjectType.PackageBody,
					new SQLListCollection(COMMONSQLPROP));
			
				// Object type
				HashTableBasicSQL.Add( SchemaObjectType.ObjectType,
					new SQLListCollection(OBJECTTYPESQLPROP));

				// Object type body 
				HashTableBasicSQL.Add( SchemaObjectType.ObjectTypeBody,
					new SQLListCollection(COMMONSQLPROP));

				// Collection type
				HashTableBasicSQL.Add( SchemaObjectType.CollectionType,
					new SQLListCollection(COLLECTINOTYPESQLPROP));

				// Queue
				HashTableBasicSQL.Add( SchemaObjectType.Queue,
					new SQLListCollection(QUEUESQLPROP));
			
				// Queue Table
				HashTableBasicSQL.Add( SchemaObjectType.QueueTable,
					new SQLListCollection(QUEUETABLESQLPROP));

				// User Transformation
				HashTableBasicSQL.Add( SchemaObjectType.Transformation,
					new SQLListCollection(TRANSFORMATIONSQLPROP));

				// XML Schema
				HashTableBasicSQL.Add( SchemaObjectType.XmlSchema,
					new SQLListCollection(XMLSCHEMASQLPROP));

				// Java Class
				HashTableBasicSQL.Add( SchemaObjectType.JavaClass,
					new SQLListCollection(JAVACLASSSQLPROP));

				// Database Link
				HashTableBasicSQL.Add( SchemaObjectType.DatabaseLink,
					new SQLListCollection(DBLINKSSQLPROP));

				// Trigger
				HashTableBasicSQL.Add( SchemaObjectType.Trigger,
					new SQLListCollection(TRIGGERSQLPROP));

				// Stay empty here; only the 10g and 11g overrides put entries in them.
				HashTableBasicDBASQL = new Hashtable();
				HashTableBasicUSERSQL = new Hashtable();
			}
			
			/// <summary>
			/// Turns the where marker into a parenthesised OR list of owner tests with one bind per
			/// schema name, then the AND marker into AND. For names A and B it appends two Varchar2
			/// parameters holding A and B and writes WHERE (SELTAB.OWNER = :1, a line break, OR
			/// SELTAB.OWNER = :2). Placeholders are numbered from 1 on every call, whatever
			/// paramList already holds.
			/// </summary>
			internal virtual string CompleteSQLWithWhere(string pSQLtoConvert, ArrayList includeSchemanames, OracleParameterCollection paramList)
			{
				// An empty list is refused because the loop would otherwise leave just WHERE
				// followed by a closing parenthesis in the text.
				if (includeSchemanames == null || includeSchemanames.Count == 0)
				{
					throw new ArgumentException();
				}

				StringBuilder whereClause = new StringBuilder();
				whereClause.Append(WHERE);
				int index = 0;
				// foreach casts each element to string, so a non-string item throws
				// InvalidCastException after the earlier names have already been added to
				// paramList.
				foreach (string ownerId in includeSchemanames)
				{
					OracleParameter bind = new OracleParameter();
					bind.OracleDbType = OracleDbType.Varchar2;
					bind.Value = ownerId;
					paramList.Add(bind);
					// The first name opens the parenthesis and later ones are joined by OR, so the
					// whole list forms a single term beside the template's AND predicates.
					if (index > 0)
					{
						whereClause.Append(OR);
					}
					else
					{
						whereClause.Append("(");
					}

					whereClause.Append(TABLEALIAS).Append(".").Append(OWNER);
					whereClause.Append(" ").Append("=");
					whereClause.Append(" ");
					whereClause.Append(":").Append(index + 1);
					++index;
				}

				whereClause.Append(")").Append("\r\n");
			    // Replace substitutes every occurrence, so a template with the marker in several
			    // places, such as VIEWSQL, gets the same clause in each; a template without
			    // markers comes back as it was, while the parameters are still added.
			    string formattedSQL = pSQLtoConvert.Replace(WhereClsMarker, whereClause.ToString() );
				formattedSQL = formattedSQL.Replace(AndClsMarker, AND);
				return formattedSQL;
			}

			internal string GetBasicSQL(SchemaObjectType pObjectType, ArrayList includeSchemaNames, OracleParameterCollection paramList)
			{
				// The indexer returns null for a missing key, and as gives null for any other
				// value, so a type not registered for this release ends in OMO_INTERNAL_ERR.
				SQLListCollection item = HashTableBasicSQL[pObjectType] as SQLListCollection;
				if (item == null)
				{
					throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
				}

				return CompleteSQLWithWhere(item.SQL, includeSchemaNames, paramList);
			}
			
			internal string GetSynObjectTypeSQL(ArrayList includeSchemas, OracleParameterCollection paramList)
			{
				return CompleteSQLWithWhere(SYNONYMOBJTYPESQLPROP, includeSchemas, paramList);
			}


			internal string GetBasicDBASQL(SchemaObjectType pObjectType, ArrayList includeSchemas, OracleParameterCollection paramList)
			{
				SQLListCollection item = HashTableBasicDBASQL[pObjectType] as SQLListCollection;
				if (item == null)
				{
					throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
				}

				return CompleteSQLWithWhere(item.SQL, includeSchemas, paramList);
			}

			internal string GetBasicUSERSQL(SchemaObjectType pObjectType, ArrayList includeSchemas, OracleParameterCollection paramList)
			{
				// The USER templates no longer contain either marker, so the call below leaves
				// their text unchanged, but it still needs a non-empty name list and still adds
				// one parameter per name.
				SQLListCollection item = HashTableBasicUSERSQL[pObjectType] as SQLListCollection;
				if (item == null)
				{
					throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
				}

				return CompleteSQLWithWhere(item.SQL, includeSchemas, paramList);
			}

			/// <summary>
			/// leaveMarker wins over refresh and returns the template with the where marker still
			/// in it. Otherwise refresh puts in the one-tablespace filter on :NAME, and without
			/// refresh the marker is removed so every tablespace is listed.
			/// </summary>
			internal virtual string GetBasicTblSpcSQL(bool refresh, bool leaveMarker)
			{
				string completeSql = TABLESPACESQLPROP;
				if(leaveMarker)
				{
					return completeSql;
				}
				if(refresh)
				{
					completeSql = completeSql.Replace(WhereClsMarker, TABLESPACEWHERESQLPROP);
				}
				else
				{	
					completeSql = completeSql.Replace(WhereClsMarker, string.Empty);
				}
				return completeSql;
			}

			/// <summary>
			/// Same marker handling as GetBasicTblSpcSQL, without the option of keeping the marker.
			/// </summary>
			internal virtual string GetTblSpcPhysicalAttribsSQL(bool bFromRefresh)
			{
				string completeSql = TABLESPACEPHYSICALATTRIBSSQLPROP;
				if(bFromRefresh)
				{
					completeSql = completeSql.Replace(WhereClsMarker, TABLESPACEWHERESQLPROP);
				}
				else
				{
					completeSql = completeSql.Replace(WhereClsMarker, string.Empty);
				}
				return completeSql;

			}

			internal virtual string GetObjectExistenceSQL()
			{
				return OBJECTEXISTENCESQLPROP;
			}

			internal string GetXMLTableSQL(ArrayList includeSchemaNames, OracleParameterCollection paramList)
			{
				return CompleteSQLWithWhere(XMLTBLPROPSQLPROP, includeSchemaNames, paramList);
			}

			internal string GetObjectTableSQL(ArrayList includeSchemaNames, OracleParameterCollection paramList)
			{
				return CompleteSQLWithWhere(OBJTBLPROPSQLPROP, includeSchemaNames, paramList);
			}

			internal virtual string GetDependencySQL(ArrayList includeSchemaNames, OracleParameterCollection paramList)
			{
				return CompleteSQLWithWhere(DEPENDENCYSQLPROP, includeSchemaNames, paramList);
			}
			

			/// <summary>
			/// Returned as it is, with the where marker left in and no parameters added.
			/// </summary>
			internal virtual string GetDependencySQLBatch()
			{
				return DEPENDENCYSQLBATCHPROP;
			}
		
			internal string GetXMLViewSQL(ArrayList includeSchemaNames, OracleParameterCollection paramList)
			{
				return CompleteSQLWithWhere(XMLVIEWSQLPROP, includeSchemaNames, paramList);
			}

			internal virtual string GetCompilerFlagSQL(ArrayList includeSchemaNames, OracleParameterCollection paramList)
			{
				return CompleteSQLWithWhere(DEBUGFLAGSQLPROP, includeSchemaNames, paramList);
			}

			/// <summary>
			/// useDBATable picks the DBA_TRANSFORMATIONS form, which has an OWNER column; otherwise
			/// the USER_TRANSFORMATIONS form is used.
			/// </summary>
			internal virtual string GetTransformationSQL(ArrayList includeSchemaNames, OracleParameterCollection paramList, bool useDBATable)
			{
				return CompleteSQLWithWhere((useDBATable == true)? DBATRANSFORMATIONSQLPROP : TRANSFORMATIONSQLPROP, includeSchemaNames, paramList);
			}

			internal virtual string GetObjTypeChangeQuery()
			{
				return OBJTYPECHANGEPROP;
			}

			internal virtual string GetCollTypeChangeQuery()
			{
				return COLLTYPECHANGEPROP;
			}
			

		}	// class BaseSQLList

		/// <summary>
		/// Overrides the table, debug-flag and XML schema templates; everything else comes from
		/// BaseSQLList, and it registers no Assembly or advisor task entries.
		/// </summary>
		private class SQLList9iR1 : BaseSQLList
		{
			protected const string TABLESQL = @"SELECT  SELTAB.TABLE_NAME,
        SELTAB.OWNER,
        SELTAB.TABLE_TYPE,
        SELTAB.TABLESPACE_NAME,
        SELTAB.IOT_TYPE  
FROM    ALL_ALL_TABLES SELTAB""<WHERECLAUSE>""""<AND>""NESTED ='NO'
AND     (IOT_TYPE IS NULL OR IOT_TYPE='IOT')";

			/// <summary>
			/// Returns one row per stored setting as a PARAM_NAME and PARAM_VALUE pair, not a
			/// PLSQL_DEBUG column, and filters on OBJECT_TYPE rather than TYPE.
			/// </summary>
			protected const string DEBUGFLAGSQL = @"SELECT  OWNER,
        OBJECT_NAME NAME,
        PARAM_NAME,
        PARAM_VALUE
FROM    ALL_STORED_SETTINGS SELTAB""<WHERECLAUSE>""""<AND>""OBJECT_TYPE = :OBJECTTYPE  
ORDER BY OWNER, NAME";

			/// <summary>
			/// Reads ALL_XML_SCHEMAS alone, so unlike the base form there are no CREATED,
			/// LAST_DDL_TIME or STATUS columns, and NAME comes from INT_OBJNAME.
			/// </summary>
			protected const string XMLSCHEMASQL = @"SELECT  SELTAB.INT_OBJNAME NAME,
        SELTAB.OWNER,
        SELTAB.LOCAL,
        SELTAB.SCHEMA_URL,
        SELTAB.INT_OBJNAME,
        SELTAB.QUAL_SCHEMA_URL 
FROM    ALL_XML_SCHEMAS SELTAB""<WHERECLAUSE>""";

			/// <summary>
			/// These overrides are what make the hiding constants above reach InitializeHashTable.
			/// </summary>
			protected override string TABLESQLPROP { get { return TABLESQL; } }
			protected override string DEBUGFLAGSQLPROP { get { return DEBUGFLAGSQL; } }
			protected override string XMLSCHEMASQLPROP { get { return XMLSCHEMASQL; } }
			
			// This instance.
			private static SQLList9iR1 m_instance;
			/// <summary>
			/// Created on the first call, kept in a static field and returned on every later call,
			/// so the tables are filled only once.
			/// </summary>
			internal static BaseSQLList GetInstance()
			{
				if(m_instance == null)
				{
					m_instance = new SQLList9iR1();
				}
				return m_instance;
			}
			/// <summary>
			/// Calls InitializeHashTable itself because the base class does not; the virtual call
			/// reaches the most derived override.
			/// </summary>
			internal SQLList9iR1()
			{
				InitializeHashTable();
			}
		}	/* End of SQLList9iR1 */

		/// <summary>
		/// Same three overrides as SQLList9iR1 with identical text, so both releases produce the
		/// same SQL.
		/// </summary>
		private class SQLList9iR2 : BaseSQLList
		{
			protected const string TABLESQL = @"SELECT  SELTAB.TABLE_NAME,
        SELTAB.OWNER,
        SELTAB.TABLE_TYPE,
        SELTAB.TABLESPACE_NAME,
        SELTAB.IOT_TYPE  
FROM    ALL_ALL_TABLES SELTAB""<WHERECLAUSE>""""<AND>""NESTED ='NO'
AND     (IOT_TYPE IS NULL OR IOT_TYPE='IOT')";

			protected const string DEBUGFLAGSQL = @"SELECT  OWNER,
        OBJECT_NAME NAME,
        PARAM_NAME,
        PARAM_VALUE
FROM    ALL_STORED_SETTINGS SELTAB""<WHERECLAUSE>""""<AND>""OBJECT_TYPE = :OBJECTTYPE  
ORDER BY OWNER, NAME";

			protected const string XMLSCHEMASQL = @"SELECT  SELTAB.INT_OBJNAME NAME,
        SELTAB.OWNER,
        SELTAB.LOCAL,
        SELTAB.SCHEMA_URL,
        SELTAB.INT_OBJNAME,
        SELTAB.QUAL_SCHEMA_URL 
FROM    ALL_XML_SCHEMAS SELTAB""<WHERECLAUSE>""";

			protected override string TABLESQLPROP { get { return TABLESQL; } }
			protected override string DEBUGFLAGSQLPROP { get { return DEBUGFLAGSQL; } }
			protected override string XMLSCHEMASQLPROP { get { return XMLSCHEMASQL; } }
			
			// This instance.
			private static SQLList9iR2 m_instance;
			internal static BaseSQLList GetInstance()
			{
				if(m_instance == null)
				{
					m_instance = new SQLList9iR2();
				}
				return m_instance;
			}
			internal SQLList9iR2()
			{
				InitializeHashTable();
			}
		}	/* End of SQLList9iR2 */

		/// <summary>
		/// Overrides the table, view and object type templates for the oldest supported list; like
		/// the 9i lists it registers no Assembly or advisor task entries.
		/// </summary>
		private class SQLList8i : BaseSQLList
		{
			protected const string TABLESQL = @"SELECT  SELTAB.TABLE_NAME,
        SELTAB.OWNER,
        SELTAB.TABLE_TYPE,
        SELTAB.TABLESPACE_NAME,
        SELTAB.IOT_TYPE  
FROM    ALL_ALL_TABLES SELTAB""<WHERECLAUSE>""""<AND>""NESTED ='NO'
AND     (IOT_TYPE IS NULL OR IOT_TYPE='IOT')";

			/// <summary>
			/// Only the BASICINFO half, without SUPERVIEW_NAME or vConstraintType, so no CONSINFO
			/// rows come back on this release.
			/// </summary>
			protected const string VIEWSQL = @"SELECT  O.OBJECT_NAME TABLE_NAME,
        O.OWNER,
        O.CREATED,
        O.LAST_DDL_TIME,
        O.STATUS,
        VIEW_TYPE,
        VIEW_TYPE_OWNER,
        'BASICINFO' AS INFOTYPE
FROM    ALL_OBJECTS O, ALL_VIEWS SELTAB""<WHERECLAUSE>""""<AND>""O.OBJECT_NAME = SELTAB.VIEW_NAME 
AND     O.SUBOBJECT_NAME IS NULL 
AND     O.OBJECT_TYPE = 'VIEW' 
AND     SELTAB.OWNER = O.OWNER";

			/// <summary>
			/// Stops at INCOMPLETE, leaving out the FINAL, INSTANTIABLE, supertype and local count
			/// columns of the base form.
			/// </summary>
			protected const string OBJECTTYPESQL = @"SELECT  O.OBJECT_NAME NAME,
        O.OWNER,
        O.CREATED,
        O.LAST_DDL_TIME,
        O.STATUS,
        ATTRIBUTES,
        METHODS,
        PREDEFINED,
        INCOMPLETE
FROM    ALL_OBJECTS O, ALL_TYPES SELTAB""<WHERECLAUSE>""""<AND>""O.OBJECT_NAME = SELTAB.TYPE_NAME 
AND     O.SUBOBJECT_NAME IS NULL 
AND     SELTAB.TYPECODE='OBJECT' 
AND     O.OBJECT_TYPE = 'TYPE' 
AND     SELTAB.OWNER = O.OWNER ";

			protected override string TABLESQLPROP { get { return TABLESQL; } }
			protected override string VIEWSQLPROP { get { return VIEWSQL; } }
			protected override string OBJECTTYPESQLPROP { get { return OBJECTTYPESQL; } }

			// This instance.
			private static SQLList8i m_instance;
			internal static BaseSQLList GetInstance()
			{
				if(m_instance == null)
				{
					m_instance = new SQLList8i();
				}
				return m_instance;
			}
			internal SQLList8i()
			{
				InitializeHashTable();
			}
		}	/* End of SQLList8i */


		/// <summary>
		/// Uses every base template unchanged and only adds entries: Assembly in the basic table,
		/// plus DBA and USER forms of the ADDM and SQL Tuning Advisor task queries.
		/// </summary>
		private class SQLList10g : BaseSQLList
		{
			// This instance.
			private static SQLList10g m_instance;
			internal static BaseSQLList GetInstance()
			{
				if(m_instance == null)
				{
					m_instance = new SQLList10g();
				}
				return m_instance;
			}

			internal override void InitializeHashTable()
			{
				base.InitializeHashTable();

				// Assembly
				HashTableBasicSQL.Add( SchemaObjectType.Assembly,
					new SQLListCollection(ASSEMBLYSQLPROP));

				// ADDM Task
				string sqlText = null;
				string sqlText1 = null;
				
				sqlText = ADDMTASKSQLPROP;
				// The DBA form gains OWNER in the select list and keeps both markers, so
				// CompleteSQLWithWhere can still add the owner filter.
				sqlText = sqlText.Replace("<OWNER_COLUMN>", "OWNER, ");
				sqlText = sqlText.Replace("<DBA_OR_USER>", "DBA");
				HashTableBasicDBASQL.Add( SchemaObjectType.ADDMTask,
					new SQLListCollection(sqlText));
				
				sqlText1 = ADDMTASKSQLPROP;
				sqlText1 = sqlText1.Replace("<OWNER_COLUMN>", string.Empty );
				sqlText1 = sqlText1.Replace("<DBA_OR_USER>", "USER");
				// Removing the AND marker matters: left in, CompleteSQLWithWhere would later turn
				// it into AND right after the bare WHERE. The result reads USER_ADVISOR_TASKS with
				// ADVISOR_NAME = 'ADDM' as its only predicate.
				sqlText1 = sqlText1.Replace(AndClsMarker, string.Empty);
				sqlText1 = sqlText1.Replace(WhereClsMarker, WHERE);
				HashTableBasicUSERSQL.Add( SchemaObjectType.ADDMTask,
					new SQLListCollection(sqlText1));
				
				// SQL Tuning Adviosr Task
				sqlText = SQLTUNADVTASKSQLPROP;
				sqlText = sqlText.Replace("<OWNER_COLUMN>", "OWNER, ");
				sqlText = sqlText.Replace("<DBA_OR_USER>", "DBA");
				HashTableBasicDBASQL.Add( SchemaObjectType.SQLTuningAdvisorTask,
					new SQLListCollection(sqlText));
				
				sqlText1 = SQLTUNADVTASKSQLPROP;
				sqlText1 = sqlText1.Replace("<OWNER_COLUMN>", string.Empty );
				sqlText1 = sqlText1.Replace("<DBA_OR_USER>", "USER");
				sqlText1 = sqlText1.Replace(AndClsMarker, string.Empty);
				sqlText1 = sqlText1.Replace(WhereClsMarker, WHERE);
				HashTableBasicUSERSQL.Add( SchemaObjectType.SQLTuningAdvisorTask,
					new SQLListCollection(sqlText1));

			}

			/// <summary>
			/// Reaches the override above, which calls the base version first so the tables exist
			/// before its own Add calls.
			/// </summary>
			internal SQLList10g()
			{
				InitializeHashTable();
			}
		}	/* End of SQLList10g */


		/// <summary>
		/// Adds the same entries as SQLList10g, repeated here since it derives straight from
		/// BaseSQLList, and swaps in a debug-flag query that also returns PLSQL_OPTIMIZE_LEVEL.
		/// </summary>
		private class SQLList11g : BaseSQLList
		{
			protected const string DEBUGFLAGSQL = @"SELECT  OWNER,
        NAME,
        PLSQL_DEBUG,
        PLSQL_OPTIMIZE_LEVEL
FROM    ALL_PLSQL_OBJECT_SETTINGS SELTAB""<WHERECLAUSE>""""<AND>""TYPE = :OBJECTTYPE  
ORDER BY OWNER, NAME";

			protected override string DEBUGFLAGSQLPROP
			{
				get { return DEBUGFLAGSQL; }
			}
			
			// This instance.
			private static SQLList11g m_instance;
			internal static BaseSQLList GetInstance()
			{
				if(m_instance == null)
				{
					m_instance = new SQLList11g();
				}
				return m_instance;
			}

			/// <summary>
			/// Repeats SQLList10g.InitializeHashTable step for step, so a change to the Assembly or
			/// advisor entries has to be made in both classes.
			/// </summary>
			internal override void InitializeHashTable()
			{
				base.InitializeHashTable();

				// Assembly
				HashTableBasicSQL.Add( SchemaObjectType.Assembly,
					new SQLListCollection(ASSEMBLYSQLPROP));

				// ADDM Task
				string sqlText = null;
				string sqlText1 = null;
				
				sqlText = ADDMTASKSQLPROP;
				sqlText = sqlText.Replace("<OWNER_COLUMN>", "OWNER, ");
				sqlText = sqlText.Replace("<DBA_OR_USER>", "DBA");
				HashTableBasicDBASQL.Add( SchemaObjectType.ADDMTask,
					new SQLListCollection(sqlText));
				
				sqlText1 = ADDMTASKSQLPROP;
				sqlText1 = sqlText1.Replace("<OWNER_COLUMN>", string.Empty );
				sqlText1 = sqlText1.Replace("<DBA_OR_USER>", "USER");
				sqlText1 = sqlText1.Replace(AndClsMarker, string.Empty);
				sqlText1 = sqlText1.Replace(WhereClsMarker, WHERE);
				HashTableBasicUSERSQL.Add( SchemaObjectType.ADDMTask,
					new SQLListCollection(sqlText1));
				
				// SQL Tuning Adviosr Task
				sqlText = SQLTUNADVTASKSQLPROP;
				sqlText = sqlText.Replace("<OWNER_COLUMN>", "OWNER, ");
				sqlText = sqlText.Replace("<DBA_OR_USER>", "DBA");
				HashTableBasicDBASQL.Add( SchemaObjectType.SQLTuningAdvisorTask,
					new SQLListCollection(sqlText));
				
				sqlText1 = SQLTUNADVTASKSQLPROP;
				sqlText1 = sqlText1.Replace("<OWNER_COLUMN>", string.Empty );
				sqlText1 = sqlText1.Replace("<DBA_OR_USER>", "USER");
				sqlText1 = sqlText1.Replace(AndClsMarker, string.Empty);
				sqlText1 = sqlText1.Replace(WhereClsMarker, WHERE);
				HashTableBasicUSERSQL.Add( SchemaObjectType.SQLTuningAdvisorTask,
					new SQLListCollection(sqlText1));
			}

			/// <summary>
			/// The virtual call resolves to the override above, which fills the tables once for
			/// this cached instance.
			/// </summary>
			internal SQLList11g()
			{
				InitializeHashTable();
			}
		}	/* End of SQLList11g */
	}	// ConnectionSQLContainer
}
