/*
 * Builds the version-specific Oracle data-dictionary SELECT statements that fill schema-compare
 * objects, each with an owner filter spliced in. GetInstance walks a descending ladder of database
 * versions and returns a lazily created singleton from a chain of nested BaseSQLList subclasses.
 * Each subclass overrides only the statements whose columns differ for its release. The base
 * constructor reads the virtual statement properties into two dictionaries, keyed by object type
 * and by aggregate type, so each singleton holds its most-derived texts. The static GetBasicSQL
 * methods fetch a statement and replace the <WHERECLAUSE> marker with the owner predicate from
 * GetWhereClause; callers then bind :PARAMETER_OWNER and, for some types, :PARAMETER1.
 */
using System;
using System.Collections.Generic;


namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Holds only static members and nested types. The nested statement lists are protected, so
    /// code outside this class and its subclasses reaches the SQL only through the internal static
    /// GetBasicSQL and GetWhereClause methods.
    /// </summary>
    internal class OracleScObjectDbPopulatorSqlContainer
    {
        /// <summary>
        /// Container class for the SQL statements used for RAPTOR SCA.An instance of the relevant class base upon the connection database version
        /// wil be created.
        /// </summary>
        #region CONSTANTS

        public const string s_strWhereClauseMarker = "<WHERECLAUSE>";
        /// <summary>
        /// Bind-variable name that matches the :PARAMETER_OWNER placeholders. Those placeholders
        /// are written straight into many statements and are also emitted by GetWhereClause, so the
        /// caller binds the schema owner once under this name.
        /// </summary>
        public const string s_strParamOwner = "PARAMETER_OWNER";
        public const string s_strParamName = "PARAMETER_NAME";        

        #endregion

        #region STATIC METHODS

        /// <summary>
        /// Picks the statement set for a server version by testing from newest to oldest and
        /// returning the first match. Example: a version that compares below 12.0 but at or above
        /// 11.2 fails the first test, passes the second and gets SQLList11gR2. The checks must stay
        /// in descending order, or a newer server would match an older rung first.
        /// </summary>
        protected static BaseSQLList GetInstance(OracleScDbVersion pDatabaseVersion)
        {
            if(pDatabaseVersion.CompareTo(OracleScDbVersion.s_vDbVersion_12_0) >= 0)
                return SQLList12cR1.Instance;
            if (pDatabaseVersion.CompareTo(OracleScDbVersion.s_vDbVersion_11_2) >= 0)
                return SQLList11gR2.Instance;
            if (pDatabaseVersion.CompareTo(OracleScDbVersion.s_vDbVersion_11_1) >= 0)
                return SQLList11gR1.Instance;
            if (pDatabaseVersion.CompareTo(OracleScDbVersion.s_vDbVersion_10_2) >= 0)
                return SQLList10gR2.Instance;
            if (pDatabaseVersion.CompareTo(OracleScDbVersion.s_vDbVersion_10_1) >= 0)
                return SQLList10gR1.Instance;

            // Any version below 10.1 falls through to the 9iR2 set, including versions the ladder
            // does not list.
            return SQLList9iR2.Instance;
        }

        #endregion

        /// <summary>
        /// Returns a ready-to-bind statement: the version's template with the owner predicate from
        /// GetWhereClause in place of the marker. Templates without the marker, such as the
        /// argument and DB-link queries, come back unchanged because they bind :PARAMETER_OWNER
        /// themselves. Example: Sequence yields "... FROM ALL_SEQUENCES WHERE  SEQUENCE_OWNER =
        /// :PARAMETER_OWNER ORDER BY SEQUENCE_NAME".
        /// </summary>
        internal static string GetBasicSQL(OracleScDbVersion pDBVersion, OracleScObjectType pObjectType)
        {
           string strSQL = GetInstance(pDBVersion).GetBasicSQL(pObjectType)  ;
           string strWhereClause = GetWhereClause(pDBVersion, pObjectType);

           // For relational tables, two correlated NOT IN subqueries are put in front of the owner
           // predicate. They drop materialized-view container tables and materialized-view log
           // tables that belong to the same owner as the ALL_TABLES row. The trailing AND needs a
           // non-empty owner predicate after it, which holds because RelationalTable maps to the
           // OWNER column.
           if (pObjectType == OracleScObjectType.RelationalTable)
           {
               strWhereClause =
              @" TABLE_NAME NOT IN (SELECT MVIEW_NAME FROM ALL_MVIEWS WHERE ALL_MVIEWS.OWNER = ALL_TABLES.OWNER) AND 
                                             TABLE_NAME NOT IN (SELECT LOG_TABLE FROM ALL_MVIEW_LOGS WHERE ALL_MVIEW_LOGS.LOG_OWNER = ALL_TABLES.OWNER) AND " + strWhereClause;
           }

           // Replaces every occurrence of the marker. Each template shown carries it once, so one
           // predicate is inserted.
           strSQL = strSQL.Replace(s_strWhereClauseMarker, strWhereClause);
           return strSQL;
        }

        /// <summary>
        /// Aggregate counterpart of the method above, with no table-specific prefix. Indexes,
        /// TableConstraints and Triggers all filter on the OWNER column of their view.
        /// </summary>
        internal static string GetBasicSQL(OracleScDbVersion pDBVersion, OracleScAggregateType pObjectType)
        {
            string strSQL = GetInstance(pDBVersion).GetBasicSQL(pObjectType);
            string strWhereClause = GetWhereClause(pDBVersion, pObjectType);
            strSQL = strSQL.Replace(s_strWhereClauseMarker, strWhereClause);
            return strSQL;
        }

        /// <summary>
        /// Builds the owner predicate and pads it with spaces so it can sit right after WHERE or
        /// AND in a template. Example: Package reports AO.OWNER as its owner column, so the result
        /// is " AO.OWNER = :PARAMETER_OWNER ". Object types that fall to the default branch of the
        /// column switch get an empty string.
        /// </summary>
        internal static string GetWhereClause(OracleScDbVersion pDBVersion, OracleScObjectType pObjectType)
        {
            string strWhereClause = string.Empty;
            string strOwner = string.Empty;
            string strName = string.Empty;

            // The called switch assigns both ref arguments on every path. Their empty starting
            // values exist only because C# requires ref arguments to be definitely assigned before
            // the call.
            GetInstance(pDBVersion).GetOwnerAndNameColumns(pObjectType, ref strOwner, ref strName);
            if(!string.IsNullOrWhiteSpace(strOwner))
                strWhereClause = string.Format(" {0} = :{1} ", strOwner, s_strParamOwner);
            // Stored source is also filtered by unit type, giving " OWNER = :PARAMETER_OWNER  AND
            // TYPE=:PARAMETER1". For this type the caller must bind PARAMETER1 as well as the
            // owner. CodeObjectSource maps to OWNER, so the leading predicate is present before
            // the AND.
            if (pObjectType == OracleScObjectType.CodeObjectSource)
                strWhereClause += " AND TYPE=:PARAMETER1";

            return strWhereClause;
        }

        /// <summary>
        /// Aggregate form of the owner predicate. Triggers, Indexes and TableConstraints each
        /// produce " OWNER = :PARAMETER_OWNER "; any other aggregate value produces an empty
        /// string.
        /// </summary>
        internal static string GetWhereClause(OracleScDbVersion pDBVersion, OracleScAggregateType pObjectType)
        {
            string strWhereClause = string.Empty;
            string strOwner = string.Empty;
            string strName = string.Empty;

            GetInstance(pDBVersion).GetOwnerAndNameColumns(pObjectType, ref strOwner, ref strName);
            if (!string.IsNullOrWhiteSpace(strOwner))
                strWhereClause = string.Format(" {0} = :{1} ", strOwner, s_strParamOwner);

            return strWhereClause;
        }

        #region HELPER CLASSES

        /// This class contains all the SQL statements used for populationg the SCA objects from the Database.
        protected class BaseSQLList
        {
            #region INTERNAL PROPERTIES

            /// <summary>
            /// Filled once by the constructor from the virtual statement properties. GetBasicSQL
            /// reads it by key, and no method here changes it after construction.
            /// </summary>
            protected Dictionary<OracleScObjectType, string> BasicSQLObjectTypeDictionary;
            /// <summary>
            /// Same arrangement for the three aggregate types: Indexes, TableConstraints and
            /// Triggers.
            /// </summary>
            protected Dictionary<OracleScAggregateType, string> BasicSQLAggregateTypeDictionary;
            #endregion

            #region SQL STATEMENTS

            /// <summary>
            /// Reads stored PL/SQL source one line per row. Ordering by NAME and then LINE lets a
            /// reader join the TEXT rows of each unit in sequence. The marker receives both the
            /// owner and the TYPE predicates.
            /// </summary>
            protected virtual string CodeObjSrcSql
            {
                get
                {
                    return
@"SELECT NAME, 
         LINE, 
         TEXT,
         OWNER
FROM ALL_SOURCE 
WHERE <WHERECLAUSE>
ORDER BY NAME, LINE";
                }
            }

            /// <summary>
            /// The first column is an empty-string placeholder. The (+) outer join to ALL_TAB_COLS
            /// keeps constraint columns that have no matching row there, because NVL turns the
            /// missing hidden_column into 'NO'. Columns flagged as hidden are excluded. The owner
            /// column is qualified as ALL_CONS_COLUMNS.OWNER because both joined views have an
            /// OWNER column.
            /// </summary>
            protected virtual string ConstColSql
            {
                get
                {
                    return
@"SELECT '', 
         ALL_CONS_COLUMNS.CONSTRAINT_NAME, 
         ALL_CONS_COLUMNS.TABLE_NAME, 
         ALL_CONS_COLUMNS.COLUMN_NAME, 
         ALL_CONS_COLUMNS.POSITION,
         ALL_CONS_COLUMNS.OWNER
        FROM ALL_CONS_COLUMNS, ALL_TAB_COLS atc
        WHERE 
        ALL_CONS_COLUMNS.OWNER=atc.OWNER(+) AND
        ALL_CONS_COLUMNS.TABLE_NAME=atc.TABLE_NAME(+) AND
        ALL_CONS_COLUMNS.COLUMN_NAME=atc.COLUMN_NAME(+) AND
        NVL(atc.hidden_column,'NO') = 'NO' AND
      <WHERECLAUSE>
      ORDER BY ALL_CONS_COLUMNS.TABLE_NAME, ALL_CONS_COLUMNS.CONSTRAINT_NAME, ALL_CONS_COLUMNS.POSITION";
                }
            }


            /// <summary>
            /// PARENT is the referencing constraint and CHILD is the primary or unique key it
            /// points to, found through PARENT.R_OWNER and R_CONSTRAINT_NAME. ALL_CONS_COLUMNS then
            /// supplies the key columns of CHILD. The marker becomes " PARENT.OWNER =
            /// :PARAMETER_OWNER ", so referencing constraints of the bound schema pick up
            /// referenced keys in any schema.
            /// </summary>
            protected virtual string ForeignKeyReferenceConstColSql
            {
                get
                {
                    return
		@"SELECT 
				PARENT.CONSTRAINT_NAME PARENT_CONSTRAINT_NAME,
				PARENT.TABLE_NAME PARENT_TABLE_NAME,
				ALL_CONS_COLUMNS.CONSTRAINT_NAME, 
				ALL_CONS_COLUMNS.TABLE_NAME, 
				ALL_CONS_COLUMNS.COLUMN_NAME, 
				ALL_CONS_COLUMNS.POSITION,
				ALL_CONS_COLUMNS.OWNER
            FROM 
				ALL_CONSTRAINTS PARENT, ALL_CONSTRAINTS CHILD, ALL_CONS_COLUMNS
            WHERE <WHERECLAUSE>
                AND PARENT.R_OWNER=CHILD.OWNER
				AND PARENT.R_CONSTRAINT_NAME=CHILD.CONSTRAINT_NAME
				AND CHILD.CONSTRAINT_TYPE IN('P','U')
				AND ALL_CONS_COLUMNS.OWNER=CHILD.OWNER
				AND ALL_CONS_COLUMNS.CONSTRAINT_NAME= CHILD.CONSTRAINT_NAME
			ORDER BY PARENT.CONSTRAINT_NAME, PARENT.TABLE_NAME, ALL_CONS_COLUMNS.POSITION";
                }
            }

            /// <summary>
            /// Whole-schema constraint listing whose owner filter is written directly as
            /// :PARAMETER_OWNER rather than coming through the marker.
            /// </summary>
            protected virtual string ConstraintSql
            {
                get
                {
                    return
@"SELECT ONWER, TABLE_NAME, 
                CONSTRAINT_NAME,
                CONSTRAINT_TYPE, 
                SEARCH_CONDITION,
                R_OWNER, 
                R_CONSTRAINT_NAME,
                DELETE_RULE, 
                STATUS, 
                DEFERRABLE, 
                DEFERRED, 
                INDEX_OWNER,
                INDEX_NAME, 
                VIEW_RELATED,
                GENERATED
FROM ALL_CONSTRAINTS
WHERE OWNER=:PARAMETER_OWNER
ORDER BY TABLE_NAME, CONSTRAINT_NAME";
                }


            }

            /// <summary>
            /// Has no marker: database links are filtered by a fixed :PARAMETER_OWNER binding and
            /// ordered by link name.
            /// </summary>
            protected virtual string DBLinkSql
            {
                get
                {
                    return
@"SELECT DB_LINK,  
            USERNAME,
            HOST 
FROM ALL_DB_LINKS
WHERE OWNER=:PARAMETER_OWNER
ORDER BY DB_LINK";

                }
            }

            /// <summary>
            /// Top-level arguments of standalone functions. DATA_LEVEL = 0 leaves out the nested
            /// attribute rows that ALL_ARGUMENTS lists for composite types. The inline view limits
            /// OBJECT_IDs to FUNCTION objects of the bound owner. DEFAULTED is the constant 'N'
            /// here; the 11gR1 set reads the real column.
            /// </summary>
            protected virtual string FunctionArgSql
            {
                get
                {
                    return
@"SELECT ua.OBJECT_NAME,
            ua.ARGUMENT_NAME,
            ua.POSITION,
            ua.SEQUENCE,
            ua.DATA_LEVEL, 
            ua.DATA_TYPE, 
            'N' as DEFAULTED,
            ua.DEFAULT_VALUE, 
            ua.DEFAULT_LENGTH,
            ua.IN_OUT,
            ua.DATA_LENGTH,
            ua.DATA_PRECISION,
            ua.DATA_SCALE,
            ua.RADIX,
            ua.CHARACTER_SET_NAME,
            ua.TYPE_OWNER, 
            ua.TYPE_NAME,
            ua.TYPE_SUBNAME,
            ua.TYPE_LINK,
            ua.PLS_TYPE,
            ua.CHAR_LENGTH, 
            ua.CHAR_USED
FROM ALL_ARGUMENTS ua, 
(select OBJECT_ID from ALL_OBJECTS where OBJECT_TYPE='FUNCTION' AND OWNER= :PARAMETER_OWNER) up 
WHERE up.OBJECT_ID=ua.OBJECT_ID AND ua.DATA_LEVEL = 0 
ORDER BY ua.OBJECT_NAME, ua.POSITION";
                }
            }

            /// <summary>
            /// Joins procedures, objects and PL/SQL settings on owner, name and type, so one row is
            /// returned per function. IsCompiledWithDebug is 'True' when PLSQL_DEBUG is 'TRUE' or
            /// the optimize level is 0 or 1. Example: level 2 with debug off gives 'False'. The AP
            /// alias is why the owner predicate is AP.OWNER.
            /// </summary>
            protected virtual string FunctionSql
            {
                get
                {
                    return
@"SELECT AP.OBJECT_NAME AS Name, 
            AP.AGGREGATE,
            AP.PIPELINED,
            AP.PARALLEL, 
            AP.INTERFACE,
            AP.DETERMINISTIC, 
            AP.AUTHID
            ,AP.OWNER AS Schema,
            CASE WHEN APS.PLSQL_DEBUG = 'TRUE' OR APS.PLSQL_OPTIMIZE_LEVEL = 0 OR APS.PLSQL_OPTIMIZE_LEVEL = 1 THEN 'True' ELSE 'False' END AS IsCompiledWithDebug
            FROM ALL_PROCEDURES AP, ALL_OBJECTS AO, ALL_PLSQL_OBJECT_SETTINGS APS
            WHERE AP.OBJECT_TYPE='FUNCTION' 
            AND AP.OWNER = AO.OWNER
            AND AP.OBJECT_NAME = AO.OBJECT_NAME
            AND AP.OBJECT_TYPE = AO.OBJECT_TYPE
            AND AP.OWNER = APS.OWNER
            AND AP.OBJECT_NAME = APS.NAME
            AND AP.OBJECT_TYPE = APS.TYPE
            AND <WHERECLAUSE>
            ORDER BY AP.OBJECT_NAME";
                }
            }

            /// <summary>
            /// The third column is an empty-string placeholder. Rows are filtered on INDEX_OWNER
            /// and ordered by table, index and position, so the columns of one index arrive
            /// together and in order.
            /// </summary>
            protected virtual string IndexColumnSql
            {
                get
                {
                    return
@"SELECT INDEX_OWNER, 
            INDEX_NAME,
            '',
            TABLE_NAME,
            COLUMN_NAME,
            COLUMN_POSITION, 
            COLUMN_LENGTH,
            CHAR_LENGTH, 
            DESCEND,
            TABLE_OWNER
FROM ALL_IND_COLUMNS WHERE <WHERECLAUSE>
ORDER BY TABLE_NAME, INDEX_NAME, COLUMN_POSITION";
                }
            }

            /// <summary>
            /// Full attribute list of every index of the bound owner. The owner is bound directly
            /// instead of through the marker.
            /// </summary>
            protected virtual string IndexSql
            {
                get
                {
                    return
@"SELECT TABLE_NAME, 
            INDEX_NAME,
            INDEX_TYPE,
            TABLE_OWNER,
            TABLE_TYPE,
            UNIQUENESS,
            COMPRESSION,
            PREFIX_LENGTH,
            TABLESPACE_NAME,
            INI_TRANS,
            MAX_TRANS, 
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS,
            MAX_EXTENTS,
            PCT_INCREASE,
            PCT_THRESHOLD,
            INCLUDE_COLUMN,
            FREELISTS,
            FREELIST_GROUPS,
            PCT_FREE,
            LOGGING, 
            DEGREE,
            INSTANCES,
            PARTITIONED,     
            SECONDARY, 
            BUFFER_POOL,
            ITYP_OWNER,
            ITYP_NAME,
            PARAMETERS,
            JOIN_INDEX,
            GENERATED 
FROM ALL_INDEXES 
WHERE OWNER=:PARAMETER_OWNER 
ORDER BY TABLE_NAME, INDEX_NAME";
                }
            }

            /// <summary>
            /// Aggregate index statement used for the Indexes key. Its marker becomes " OWNER =
            /// :PARAMETER_OWNER ", which filters on the owner of the index.
            /// </summary>
            protected virtual string IndexAggContSql
            {
                get
                {
                    return
@"SELECT TABLE_NAME, 
            INDEX_NAME,
            INDEX_TYPE,
            TABLE_OWNER,
            TABLE_TYPE, 
            UNIQUENESS,
            ITYP_OWNER,
            ITYP_NAME, 
            JOIN_INDEX,
            OWNER,
            GENERATED
FROM ALL_INDEXES WHERE <WHERECLAUSE>
ORDER BY INDEX_NAME";
                }
            }

            /// <summary>
            /// Expression text of function-based index columns, shaped like the index-column query:
            /// an empty placeholder third column and ordering by table, index and position.
            /// </summary>
            protected virtual string IndexExpressionSql
            {
                get
                {
                    return
@"SELECT INDEX_OWNER, 
            INDEX_NAME,
            '',
            TABLE_NAME,
            COLUMN_EXPRESSION,
            COLUMN_POSITION,
            TABLE_OWNER
FROM ALL_IND_EXPRESSIONS WHERE <WHERECLAUSE> 
ORDER BY TABLE_NAME, INDEX_NAME, COLUMN_POSITION";
                }
            }

            /// <summary>
            /// Packages of the bound owner with the same debug flag derivation as functions and
            /// procedures. The AO alias is the one GetOwnerAndNameColumns returns for Package.
            /// </summary>
            protected virtual string PackageSql
            {
                get
                {
                    return
@"SELECT AO.OBJECT_NAME AS Name,
            AO.OWNER AS Schema,
            CASE WHEN APS.PLSQL_DEBUG = 'TRUE' OR APS.PLSQL_OPTIMIZE_LEVEL = 0 OR APS.PLSQL_OPTIMIZE_LEVEL = 1 THEN 'True' ELSE 'False' END AS IsCompiledWithDebug
            FROM ALL_OBJECTS AO, ALL_PLSQL_OBJECT_SETTINGS APS
            WHERE AO.OBJECT_TYPE = 'PACKAGE'
            AND AO.OWNER = APS.OWNER
            AND AO.OBJECT_NAME = APS.NAME
            AND AO.OBJECT_TYPE = APS.TYPE
            AND <WHERECLAUSE>
            ORDER BY AO.OBJECT_NAME";
                }
            }

            /// <summary>
            /// Package bodies are listed from ALL_OBJECTS by name and owner only, without the
            /// settings join used for package specifications.
            /// </summary>
            protected virtual string PackageBodySql
            {
                get
                {
                    return
@"SELECT OBJECT_NAME,
OWNER 
FROM ALL_OBJECTS
WHERE OBJECT_TYPE = 'PACKAGE BODY'
AND <WHERECLAUSE> 
ORDER BY OBJECT_NAME";
                }
            }

            /// <summary>
            /// Top-level arguments of packaged subprograms. PACKAGE_NAME IS NOT NULL keeps only
            /// subprograms inside packages. Ordering by package, subprogram, overload and position
            /// groups the arguments of each overload. DEFAULTED is a constant 'N' until the 11gR1
            /// override.
            /// </summary>
            protected virtual string PackageMethArgSql
            {
                get
                {
                    return
@"SELECT ua.OBJECT_NAME, 
            ua.PACKAGE_NAME,
            ua.OVERLOAD,
            ua.ARGUMENT_NAME,
            ua.POSITION,
            ua.SEQUENCE,
            ua.DATA_LEVEL,
            ua.DATA_TYPE, 
            'N' as DEFAULTED,
            ua.DEFAULT_VALUE,
            ua.DEFAULT_LENGTH,
            ua.IN_OUT,
            ua.DATA_LENGTH, 
            ua.DATA_PRECISION,
            ua.DATA_SCALE, 
            ua.RADIX,
            ua.CHARACTER_SET_NAME, 
            ua.TYPE_OWNER,
            ua.TYPE_NAME, 
            ua.TYPE_SUBNAME,
            ua.TYPE_LINK, 
            ua.PLS_TYPE,
            ua.CHAR_LENGTH, 
            ua.CHAR_USED 
FROM ALL_ARGUMENTS ua 
WHERE ua.PACKAGE_NAME IS NOT NULL AND 
ua.DATA_LEVEL = 0 AND OWNER=:PARAMETER_OWNER 
ORDER BY ua.PACKAGE_NAME, ua.OBJECT_NAME, ua.OVERLOAD, ua.POSITION";
                }
            }

            /// <summary>
            /// Lists the subprograms inside packages. The join to ALL_ARGUMENTS keeps only those
            /// that have an argument row with SEQUENCE 0 or 1 under the same owner and package, and
            /// DISTINCT folds back rows the join can repeat. The 10gR2 set replaces this with a
            /// query on ALL_PROCEDURES alone.
            /// </summary>
            protected virtual string PackageMethodSql
            {
                get
                {
                    return
@"SELECT DISTINCT AP.OBJECT_NAME,
            PROCEDURE_NAME,
            OVERLOAD,
            AGGREGATE, 
            PIPELINED,
            PARALLEL,
            INTERFACE,
            DETERMINISTIC,
            AUTHID
FROM ALL_PROCEDURES AP, ALL_OBJECTS AO, ALL_ARGUMENTS AA
WHERE AP.OBJECT_TYPE = 'PACKAGE' 
AND AO.OWNER= :PARAMETER_OWNER  
AND AO.OBJECT_NAME = AP.OBJECT_NAME
AND AO.OWNER = AP.OWNER
AND AA.OWNER=AP.OWNER
AND AA.OBJECT_NAME = AP.PROCEDURE_NAME
AND AA.PACKAGE_NAME = AP.OBJECT_NAME
AND AA.SEQUENCE IN (0,1)
AND AP.PROCEDURE_NAME IS NOT NULL 
ORDER BY AP.OBJECT_NAME, AP.PROCEDURE_NAME, OVERLOAD";
                }
            }

            /// <summary>
            /// Compiler settings per object. The caller binds PARAMETER1 to the object type and
            /// PARAMETER_OWNER to the owner. PLSQL_CCFLAGS is a NULL placeholder so the column list
            /// matches the 10gR2 version, which reads the real column.
            /// </summary>
            protected virtual string CodeObjPlSql
            {
                get
                {
                    return
@"SELECT NAME, 
            PLSQL_OPTIMIZE_LEVEL, 
            PLSQL_CODE_TYPE, 
            PLSQL_DEBUG,
            PLSQL_WARNINGS, 
            NLS_LENGTH_SEMANTICS,
            NULL AS PLSQL_CCFLAGS
FROM ALL_PLSQL_OBJECT_SETTINGS
WHERE TYPE=:PARAMETER1 
AND OWNER=:PARAMETER_OWNER
ORDER BY NAME";
                }
            }

            /// <summary>
            /// Same shape as the function-argument query, limited to PROCEDURE objects, with the
            /// same DATA_LEVEL = 0 rule and constant DEFAULTED.
            /// </summary>
            protected virtual string ProcedureArgSql
            {
                get
                {
                    return
@"SELECT ua.OBJECT_NAME, ua.ARGUMENT_NAME,
            ua.POSITION, ua.SEQUENCE, ua.DATA_LEVEL, 
            ua.DATA_TYPE, 'N' as DEFAULTED, ua.DEFAULT_VALUE, 
            ua.DEFAULT_LENGTH, ua.IN_OUT, ua.DATA_LENGTH, 
            ua.DATA_PRECISION, ua.DATA_SCALE, ua.RADIX,
            ua.CHARACTER_SET_NAME, ua.TYPE_OWNER, ua.TYPE_NAME,
            ua.TYPE_SUBNAME, ua.TYPE_LINK,ua.PLS_TYPE, ua.CHAR_LENGTH, ua.CHAR_USED 
            FROM ALL_ARGUMENTS ua, (select OBJECT_ID from ALL_OBJECTS where OBJECT_TYPE='PROCEDURE' AND OWNER= :PARAMETER_OWNER ) up 
            WHERE up.OBJECT_ID=ua.OBJECT_ID AND ua.DATA_LEVEL = 0 
            ORDER BY ua.OBJECT_NAME, ua.POSITION";
                }
            }

            /// <summary>
            /// Procedure counterpart of the function statement, with the same joins and the same
            /// IsCompiledWithDebug rule.
            /// </summary>
            protected virtual string ProcedureSql
            {
                get
                {
                    return
@"SELECT AP.OBJECT_NAME AS Name, 
            AP.AGGREGATE, 
            AP.PIPELINED, AP.PARALLEL, AP.INTERFACE,
            AP.DETERMINISTIC, AP.AUTHID,
            AP.OWNER AS Schema,
            CASE WHEN APS.PLSQL_DEBUG = 'TRUE' OR APS.PLSQL_OPTIMIZE_LEVEL = 0 OR APS.PLSQL_OPTIMIZE_LEVEL = 1 THEN 'True' ELSE 'False' END AS IsCompiledWithDebug
            FROM ALL_PROCEDURES AP, ALL_OBJECTS AO, ALL_PLSQL_OBJECT_SETTINGS APS
            WHERE AP.OBJECT_TYPE = 'PROCEDURE'
            AND AP.OWNER = AO.OWNER
            AND AP.OBJECT_NAME = AO.OBJECT_NAME
            AND AP.OBJECT_TYPE = AO.OBJECT_TYPE
            AND AP.OWNER = APS.OWNER
            AND AP.OBJECT_NAME = APS.NAME
            AND AP.OBJECT_TYPE = APS.TYPE
            AND <WHERECLAUSE>
            ORDER BY AP.OBJECT_NAME";
                }
            }

            /// <summary>
            /// The IOT_TYPE test keeps ordinary tables and index-organized tables but drops their
            /// overflow and mapping segments, which have their own statements below. For
            /// RelationalTable, GetBasicSQL also inserts the materialized-view exclusions before
            /// the owner predicate.
            /// </summary>
            protected virtual string RelTableSql
            {
                get
                {
                    return
@"SELECT TABLE_NAME AS Name,
                  IOT_TYPE, 
                  OWNER AS Schema,
                  READ_ONLY,
                  'RELATIONAL' AS Kind
                  FROM ALL_TABLES WHERE (IOT_TYPE IS NULL OR IOT_TYPE = 'IOT') AND <WHERECLAUSE>
ORDER BY TABLE_NAME";
                }
            }

            /// <summary>
            /// DEFAULT_ON_NULL is a NULL placeholder here. The 12cR1 set replaces this statement
            /// with one that reads the real column, so the column list is the same for every
            /// version.
            /// </summary>
            protected virtual string TableColSql
            {
                get
                {
                    return
@"SELECT utc.TABLE_NAME, 
utc.COLUMN_NAME, utc.DATA_TYPE, 
utc.DATA_TYPE_MOD, utc.DATA_TYPE_OWNER,
utc.DATA_LENGTH, utc.DATA_PRECISION, utc.DATA_SCALE, utc.NULLABLE, utc.COLUMN_ID,
utc.DEFAULT_LENGTH, utc.DATA_DEFAULT, utc.CHARACTER_SET_NAME, utc.CHAR_COL_DECL_LENGTH, 
utc.CHAR_LENGTH, utc.CHAR_USED,
utc.OWNER, NULL AS DEFAULT_ON_NULL
FROM ALL_TAB_COLUMNS utc WHERE <WHERECLAUSE>
ORDER BY utc.TABLE_NAME, utc.COLUMN_NAME";
                }
            }

            /// <summary>
            /// Aggregate constraint statement for the TableConstraints key. It includes VALIDATED
            /// and filters on OWNER through the marker.
            /// </summary>
            protected virtual string TableConstAggSql
            {
                get
                {
                    return
@"SELECT OWNER,
            TABLE_NAME, 
            CONSTRAINT_NAME,
            CONSTRAINT_TYPE,
            SEARCH_CONDITION,
            R_OWNER, 
            R_CONSTRAINT_NAME,
            DELETE_RULE,
            STATUS,
            DEFERRABLE,
            DEFERRED,
            INDEX_OWNER, 
            INDEX_NAME,
            VIEW_RELATED,
            GENERATED,
            VALIDATED
FROM ALL_CONSTRAINTS WHERE <WHERECLAUSE> 
ORDER BY TABLE_NAME, CONSTRAINT_NAME";
                }
            }

            /// <summary>
            /// Same PARENT/CHILD pairing as the foreign-key column query, returning the attributes
            /// of the referenced primary or unique constraint together with the referencing
            /// constraint's name, owner and table. The marker filters on PARENT.OWNER.
            /// </summary>
            protected virtual string ForeignKeyReferencedConstraintSql
            {
                get
                {
                    return
@"SELECT 
                PARENT.CONSTRAINT_NAME PARENT_CONSTRAINT_NAME,
                PARENT.OWNER PARENT_CONSTRAINT_OWNER,
                PARENT.TABLE_NAME PARENT_TABLE_NAME,
                CHILD.OWNER, 
                CHILD.TABLE_NAME, 
                CHILD.CONSTRAINT_NAME,
                CHILD.CONSTRAINT_TYPE, 
                CHILD.SEARCH_CONDITION,
                CHILD.R_OWNER, 
                CHILD.R_CONSTRAINT_NAME,
                CHILD.DELETE_RULE, 
                CHILD.STATUS, 
                CHILD.DEFERRABLE, 
                CHILD.DEFERRED, 
                CHILD.INDEX_OWNER,
                CHILD.INDEX_NAME, 
                CHILD.VIEW_RELATED,
                CHILD.GENERATED
                FROM 
                  ALL_CONSTRAINTS PARENT, ALL_CONSTRAINTS CHILD
                WHERE <WHERECLAUSE>
                  AND PARENT.R_OWNER=CHILD.OWNER
                  AND PARENT.R_CONSTRAINT_NAME=CHILD.CONSTRAINT_NAME
                  AND CHILD.CONSTRAINT_TYPE IN('P','U')
                  ORDER BY CHILD.TABLE_NAME, CHILD.CONSTRAINT_NAME";
                }

            }

            protected virtual string TableTrigSql
            {
                /// Put this in as a placeholder..
                get { return ""; }
            }

            /// <summary>
            /// Identity columns filtered on OWNER through the marker and ordered by table and
            /// column.
            /// </summary>
            protected virtual string IdentityColSql
            {
                get
                {
                    return
@"SELECT OWNER,
         TABLE_NAME,
         COLUMN_NAME,
         GENERATION_TYPE,
         IDENTITY_OPTIONS
FROM ALL_TAB_IDENTITY_COLS 
WHERE <WHERECLAUSE>
ORDER BY TABLE_NAME, COLUMN_NAME";
                }
            }


            /// <summary>
            /// VIEW_TYPE IS NULL keeps plain relational views and drops typed object views. The
            /// version subclasses change only how READ_ONLY is produced.
            /// </summary>
            protected virtual string RelViewSql
            {
                get
                {
                    return
@"SELECT VIEW_NAME AS Name, TEXT, READ_ONLY,
OWNER AS Schema, 'RELATIONAL' AS Kind
FROM ALL_VIEWS WHERE <WHERECLAUSE>
AND VIEW_TYPE IS NULL ORDER BY VIEW_NAME";
                }
            }

            /// <summary>
            /// ALL_TAB_COLUMNS also lists view columns, so view columns are read from the same view
            /// as table columns, filtered on OWNER. This statement has no DEFAULT_ON_NULL column.
            /// </summary>
            protected virtual string ViewColSql
            {
                get
                {
                    return
@"SELECT utc.TABLE_NAME, utc.COLUMN_NAME, utc.DATA_TYPE, 
                   utc.DATA_TYPE_MOD, utc.DATA_TYPE_OWNER,
utc.DATA_LENGTH, utc.DATA_PRECISION, utc.DATA_SCALE, utc.NULLABLE, utc.COLUMN_ID,
utc.DEFAULT_LENGTH, utc.DATA_DEFAULT, utc.CHARACTER_SET_NAME, utc.CHAR_COL_DECL_LENGTH, 
utc.CHAR_LENGTH, utc.CHAR_USED,
utc.OWNER
FROM ALL_TAB_COLUMNS utc
WHERE <WHERECLAUSE>
ORDER BY utc.TABLE_NAME, utc.COLUMN_NAME";
                }
            }

            /// <summary>
            /// Reads USER_ROLE_PRIVS, so it returns the roles of the connected session user. It has
            /// no marker and no owner binding.
            /// </summary>
            protected virtual string RoleSql { get { return @"SELECT USERNAME, 
            GRANTED_ROLE,
            ADMIN_OPTION,
            DEFAULT_ROLE,
            OS_GRANTED
FROM USER_ROLE_PRIVS 
ORDER BY GRANTED_ROLE"; } }

            /// <summary>
            /// Returns the single ALL_USERS row whose USERNAME equals the bound owner.
            /// </summary>
            protected virtual string SchemaSql
            {
                get
                {
                    return
@"SELECT USERNAME,
            USER_ID,
            CREATED
FROM ALL_USERS 
WHERE USERNAME=:PARAMETER_OWNER
ORDER BY USERNAME";
                }
            }

            /// <summary>
            /// The sequence owner column is SEQUENCE_OWNER, so GetOwnerAndNameColumns returns that
            /// name for Sequence instead of OWNER.
            /// </summary>
            protected virtual string SequnceSql
            {
                get
                {
                    return
@"SELECT SEQUENCE_NAME AS Name,
            MIN_VALUE,
            MAX_VALUE,
            INCREMENT_BY,
            CYCLE_FLAG, 
            ORDER_FLAG,
            CACHE_SIZE,
            LAST_NUMBER,
            SEQUENCE_OWNER AS Schema
FROM ALL_SEQUENCES WHERE <WHERECLAUSE>
ORDER BY SEQUENCE_NAME";
                }
            }

            /// <summary>
            /// Aliases the target owner and name as ReferencedOwner and ReferencedName, next to the
            /// Schema and Name aliases shared by the top-level object queries.
            /// </summary>
            protected virtual string SynonymSql
            {
                get
                {
                    return
@"SELECT SYNONYM_NAME AS Name, 
            TABLE_OWNER AS ReferencedOwner,
            TABLE_NAME AS ReferencedName,
            DB_LINK,
            OWNER AS Schema
FROM ALL_SYNONYMS
WHERE <WHERECLAUSE>
ORDER BY SYNONYM_NAME";
                }
            }

            /// <summary>
            /// The first column is an empty-string placeholder. The caller binds PARAMETER1 to the
            /// base object type and PARAMETER_OWNER to the trigger owner.
            /// </summary>
            protected virtual string TriggerSql
            {
                get
                {
                    return
@"SELECT '', 
            TRIGGER_NAME, 
            TRIGGER_TYPE, 
            TRIGGERING_EVENT, 
            TABLE_OWNER, 
            TABLE_NAME,
            COLUMN_NAME, 
            REFERENCING_NAMES,
            WHEN_CLAUSE,
            DESCRIPTION,
            ACTION_TYPE,
            TRIGGER_BODY 
FROM ALL_TRIGGERS 
WHERE BASE_OBJECT_TYPE = :PARAMETER1 
AND OWNER=:PARAMETER_OWNER
ORDER BY TRIGGER_NAME";
                }
            }

            /// <summary>
            /// Aggregate trigger statement for the Triggers key. It returns BASE_OBJECT_TYPE as a
            /// column instead of filtering on it, and filters only by owner through the marker.
            /// </summary>
            protected virtual string TriggerAggSql
            {
                get
                {
                    return
@"SELECT OWNER,
            TRIGGER_NAME,
            TRIGGER_TYPE,
            TRIGGERING_EVENT,
            TABLE_OWNER, 
            TABLE_NAME,
            COLUMN_NAME,
            REFERENCING_NAMES,
            WHEN_CLAUSE,
            DESCRIPTION,
            ACTION_TYPE,
            TRIGGER_BODY,
            BASE_OBJECT_TYPE 
FROM ALL_TRIGGERS WHERE <WHERECLAUSE> 
ORDER BY TRIGGER_NAME";
                }
            }

            /// <summary>
            /// ANYSCHEMA and NONSCHEMA are NULL placeholders until the 11gR1 set reads them. The
            /// filter is on OWNER through the marker.
            /// </summary>
            protected virtual string XmlTabColSql
            {
                get
                {
                    return
@"SELECT TABLE_NAME, 
            COLUMN_NAME, XMLSCHEMA, 
            SCHEMA_OWNER, ELEMENT_NAME, 
            STORAGE_TYPE, NULL AS ANYSCHEMA,
            NULL AS NONSCHEMA,
            OWNER
            FROM ALL_XML_TAB_COLS 
            WHERE  <WHERECLAUSE>
            ORDER BY TABLE_NAME, COLUMN_NAME";
                }
            }

            /// <summary>
            /// Joins ALL_ALL_TABLES to ALL_XML_TABLES on owner and name. Both have an OWNER column,
            /// which is why the XMLTable predicate is written as AAT.OWNER.
            /// </summary>
            protected virtual string XmlTabSql
            {
                get
                {
                    return
@"SELECT AAT.TABLE_NAME AS Name,
                   XMLSCHEMA, 
                   SCHEMA_OWNER, 
                   ELEMENT_NAME, 
                   STORAGE_TYPE, 
                   NULL AS ANYSCHEMA,
                   NULL AS NONSCHEMA,
                   AAT.OWNER AS Schema,
                   IOT_TYPE
FROM  ALL_ALL_TABLES AAT, ALL_XML_TABLES AXT 
WHERE AAT.OWNER =  AXT.OWNER AND
AAT.TABLE_NAME =  AXT.TABLE_NAME AND
<WHERECLAUSE>
ORDER BY AAT.TABLE_NAME";
                }
            }

            /// <summary>
            /// SCHEMA_OWNER is returned under the alias OWNER, but OWNER in the WHERE clause still
            /// refers to the view's own OWNER column, because Oracle does not resolve select-list
            /// aliases in WHERE.
            /// </summary>
            protected virtual string XmlViewColSql
            {
                get
                {
                    return
@"SELECT VIEW_NAME,
            COLUMN_NAME,
            XMLSCHEMA,
            SCHEMA_OWNER AS OWNER,
            ELEMENT_NAME 
FROM ALL_XML_VIEW_COLS 
WHERE OWNER=:PARAMETER_OWNER 
ORDER BY VIEW_NAME, COLUMN_NAME";
                }
            }

            /// <summary>
            /// Joins ALL_XML_VIEWS to ALL_VIEWS on owner and name to pick up the view TEXT. The AXV
            /// alias is the one used by the owner predicate.
            /// </summary>
            protected virtual string XmlViewSql
            {
                get
                {
                    return
@"SELECT AXV.VIEW_NAME AS Name, 
            XMLSCHEMA, 
            SCHEMA_OWNER, 
            ELEMENT_NAME,
            TEXT, 
            OID_TEXT,
            AXV.OWNER AS Schema
FROM ALL_XML_VIEWS AXV, ALL_VIEWS AV
WHERE AXV.OWNER =  AV.OWNER AND
AXV.VIEW_NAME =  AV.VIEW_NAME AND
<WHERECLAUSE>
ORDER BY AXV.VIEW_NAME";
                }
            }

            /// <summary>
            /// Storage attributes of overflow segments, found by IOT_TYPE 'IOT_OVERFLOW'. The
            /// marker becomes " OWNER = :PARAMETER_OWNER ". The constructor registers this text
            /// under three keys, and no ORDER BY is applied.
            /// </summary>
            protected virtual string IOTOVFPropertiesSql
            {
                get
                {
                    return
               @"SELECT IOT_NAME,
                OWNER,                
                TABLESPACE_NAME, 
                PCT_FREE,
                INI_TRANS, 
                MAX_TRANS, 
                INITIAL_EXTENT, 
                NEXT_EXTENT, 
                MIN_EXTENTS, 
                MAX_EXTENTS, 
                PCT_INCREASE, 
                FREELISTS, 
                FREELIST_GROUPS, 
                LOGGING,
                PARTITIONED,
                COMPRESSION,
                PCT_USED,
                NESTED,            
                CLUSTER_NAME,
                COMPRESS_FOR            
                FROM ALL_ALL_TABLES
                WHERE  IOT_TYPE ='IOT_OVERFLOW'
                AND  <WHERECLAUSE>";
                }
            }

            /// <summary>
            /// Properties of the index behind an index-organized table, found by INDEX_TYPE 'IOT -
            /// TOP'. The marker filters on the index OWNER column.
            /// </summary>
            protected virtual string IOTPropertiesSql
            {
                get
                {
                    return
@"SELECT TABLE_NAME, 
            INDEX_NAME,
            INDEX_TYPE,
            TABLE_OWNER,
            TABLE_TYPE, 
            UNIQUENESS,
            COMPRESSION,
            PREFIX_LENGTH,
            TABLESPACE_NAME,
            INI_TRANS, 
            MAX_TRANS,
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS,
            MAX_EXTENTS,
            PCT_INCREASE, 
            PCT_THRESHOLD,
            INCLUDE_COLUMN, 
            FREELISTS,
            FREELIST_GROUPS,
            PCT_FREE,
            LOGGING,
            DEGREE,
            INSTANCES,
            PARTITIONED, 
            SECONDARY,
            BUFFER_POOL,
            ITYP_OWNER,
            ITYP_NAME, 
            PARAMETERS,
            JOIN_INDEX,
            GENERATED ,
            OWNER
FROM ALL_INDEXES WHERE INDEX_TYPE = 'IOT - TOP' AND <WHERECLAUSE>
ORDER BY INDEX_NAME";
                }
            }

            /// <summary>
            /// Storage attributes of relational tables. COMPRESS_FOR is a real column here and in
            /// the 11gR1 set, but a NULL placeholder in the 10gR1 and 10gR2 sets.
            /// </summary>
            protected virtual string RelTableStoragePropertiesSql
            {
                get
                {
                    return @"SELECT TABLE_NAME, 
            OWNER,
            TABLESPACE_NAME,            
            PCT_FREE, 
            INI_TRANS, 
            MAX_TRANS,
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS,
            MAX_EXTENTS,
            PCT_INCREASE,
            FREELISTS,
            FREELIST_GROUPS,
            LOGGING, 
            PARTITIONED,
            COMPRESSION,
            PCT_USED, 
            NESTED,            
            CLUSTER_NAME,
            COMPRESS_FOR                        
FROM ALL_TABLES  WHERE <WHERECLAUSE>
ORDER BY TABLE_NAME";
                }
            }

            /// <summary>
            /// XML-table counterpart of the relational storage query, limited to TABLE_TYPE
            /// 'XMLTYPE' in ALL_ALL_TABLES.
            /// </summary>
            protected virtual string XMLTableStoragePropertiesSql
            {

                get
                {
                    return @"SELECT TABLE_NAME AS Name, 
            OWNER,
            TABLESPACE_NAME,            
            PCT_FREE, 
            INI_TRANS, 
            MAX_TRANS,
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS,
            MAX_EXTENTS,
            PCT_INCREASE,
            FREELISTS,
            FREELIST_GROUPS,
            LOGGING, 
            PARTITIONED,
            COMPRESSION,
            PCT_USED, 
            NESTED,            
            CLUSTER_NAME,
            COMPRESS_FOR                        
FROM ALL_ALL_TABLES WHERE TABLE_TYPE = 'XMLTYPE' AND <WHERECLAUSE>
ORDER BY TABLE_NAME";
                }
            }

            /// <summary>
            /// Index storage for the index that backs a table's primary key. The correlated
            /// subquery matches the constraint on table name and type 'P', and takes the index
            /// owner from INDEX_OWNER or, when that is NULL, from the constraint OWNER.
            /// </summary>
            protected virtual string IndexStoragePropertiesSql
            {
                get
                {
                    return
@"SELECT TABLE_NAME AS Name, 
            OWNER,
            TABLESPACE_NAME,
            PCT_FREE, 
            INI_TRANS, 
            MAX_TRANS,
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS,
            MAX_EXTENTS,
            PCT_INCREASE,
            FREELISTS,
            FREELIST_GROUPS,            
            BUFFER_POOL
FROM ALL_INDEXES IDX WHERE <WHERECLAUSE>
AND IDX.INDEX_NAME = ( SELECT CST.INDEX_NAME FROM ALL_CONSTRAINTS CST WHERE 
CST.TABLE_NAME = IDX.TABLE_NAME
AND CST.CONSTRAINT_TYPE = 'P' AND IDX.OWNER = NVL(CST.INDEX_OWNER, CST.OWNER))
ORDER BY TABLE_NAME";
                }
            }

            /// <summary>
            /// Bitmap join index columns, filtered on INDEX_OWNER and exposed under the OWNER and
            /// Name aliases.
            /// </summary>
            protected virtual string BitMapJoinIndexColsSql
            {
                get
                {
                    return
@"SELECT INDEX_OWNER AS OWNER,
            INDEX_NAME AS Name,
            INNER_TABLE_OWNER,
            INNER_TABLE_NAME, 
            INNER_TABLE_COLUMN,
            OUTER_TABLE_OWNER,
            OUTER_TABLE_NAME, 
            OUTER_TABLE_COLUMN
FROM ALL_JOIN_IND_COLUMNS WHERE <WHERECLAUSE>
ORDER BY INDEX_NAME";
                }
            }

            /// <summary>
            /// Mapping tables of index-organized tables. IOT_NAME identifies the parent table,
            /// which is why these types use OWNER and IOT_NAME as their owner and name columns.
            /// </summary>
            protected virtual string IOTMappingTableSql
            {
                get
                {
                    return
               @"SELECT  IOT_NAME,
                OWNER
                FROM ALL_ALL_TABLES
                WHERE  IOT_TYPE = 'IOT_MAPPING'
                AND  <WHERECLAUSE>";

                }
            }

            /// <summary>
            /// Names and owners of overflow segments only, with the same filter columns as the
            /// mapping-table query.
            /// </summary>
            protected virtual string IOTOverFlowSegmentSql
            {
                get
                {
                    return
               @"SELECT  IOT_NAME,
                OWNER		            
                FROM ALL_ALL_TABLES
                WHERE  IOT_TYPE = 'IOT_OVERFLOW'
                AND  <WHERECLAUSE>";

                }
            }

            /// <summary>
            /// TABLE_OWNER is returned as OWNER, but the owner predicate in WHERE resolves against
            /// the ALL_INDEXES.OWNER column, which is the index owner. The relational and XML IOT
            /// storage keys share this text.
            /// </summary>
            protected virtual string IOTIndexStorageProperties
            {
                get
                {
                    return @"SELECT TABLE_NAME,
            TABLE_OWNER as OWNER,            
            TABLESPACE_NAME,
            PCT_FREE,
            INI_TRANS,
            MAX_TRANS, 
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS,
            MAX_EXTENTS,
            PCT_INCREASE,
            FREELISTS,
            FREELIST_GROUPS,            
            LOGGING,
            PARTITIONED,
            COMPRESSION,
            PCT_THRESHOLD,
            INCLUDE_COLUMN,            
            GENERATED,
            PREFIX_LENGTH
FROM ALL_INDEXES WHERE INDEX_TYPE = 'IOT - TOP' AND <WHERECLAUSE>
ORDER BY INDEX_NAME";
                }
            }

            /// <summary>
            /// Storage attributes of indexes on ordinary tables (TABLE_TYPE 'TABLE'), with
            /// INDEX_NAME added to the IOT index column list and ordering by table and index.
            /// </summary>
            protected virtual string TableIdxStoragePropertiesSql
            {
                get
                {
                    return @"SELECT TABLE_NAME,
            TABLE_OWNER as OWNER,            
            TABLESPACE_NAME,
            PCT_FREE,
            INI_TRANS,
            MAX_TRANS, 
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS,
            MAX_EXTENTS,
            PCT_INCREASE,
            FREELISTS,
            FREELIST_GROUPS,            
            LOGGING,
            PARTITIONED,
            COMPRESSION,
            PCT_THRESHOLD,
            INCLUDE_COLUMN,            
            GENERATED,
            PREFIX_LENGTH,
            INDEX_NAME
           FROM ALL_INDEXES 
          WHERE TABLE_TYPE = 'TABLE' AND <WHERECLAUSE>
ORDER BY TABLE_NAME, INDEX_NAME";
                }
            }

            #endregion

            /// <summary>
            /// Runs before any subclass constructor body, yet each property read below dispatches
            /// to the most-derived override, so a subclass changes a statement just by overriding
            /// its property. Dictionary.Add throws ArgumentException on a repeated key, so each
            /// type may be registered only once.
            /// </summary>
            protected BaseSQLList()
            {
                BasicSQLObjectTypeDictionary = new Dictionary<OracleScObjectType, string>();
                BasicSQLAggregateTypeDictionary = new Dictionary<OracleScAggregateType, string>();

                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.CodeObjectSource, CodeObjSrcSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.ConstraintColumn, ConstColSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.ForeignKeyReferenceConstraintColumn, ForeignKeyReferenceConstColSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.DbLink, DBLinkSql);                                
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.FunctionArgument, FunctionArgSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.Function, FunctionSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.IndexColumn, IndexColumnSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.Index, IndexSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.IndexExpression, IndexExpressionSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.PackageBody, PackageBodySql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.Package, PackageSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.PackageMethodArgument, PackageMethArgSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.PackageMethod, PackageMethodSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.CodeObjectPlSqlSettings, CodeObjPlSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.Procedure, ProcedureSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.ProcedureArgument, ProcedureArgSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.RelationalTable, RelTableSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.RelationalView, RelViewSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.Role, RoleSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.Schema, SchemaSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.Sequence, SequnceSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.Synonym, SynonymSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.TableColumn, TableColSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.Trigger, TriggerSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.ViewColumn, ViewColSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.XMLTable, XmlTabSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.XMLTableColumn, XmlTabColSql);            
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.XMLView, XmlViewSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.XMLViewColumn, XmlViewColSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.IdentityColumn, IdentityColSql);                                
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.IOTProperties, IOTPropertiesSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.IOTOverFlowProperties, IOTOVFPropertiesSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.ForeignKeyReferencedConstraint, ForeignKeyReferencedConstraintSql);

                // The aggregate dictionary has exactly these three keys; other aggregate values
                // fail at lookup.
                BasicSQLAggregateTypeDictionary.Add(OracleScAggregateType.Indexes, IndexAggContSql);
                BasicSQLAggregateTypeDictionary.Add(OracleScAggregateType.TableConstraints, TableConstAggSql);
                BasicSQLAggregateTypeDictionary.Add(OracleScAggregateType.Triggers, TriggerAggSql);

                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.RelTableStorageProperties, RelTableStoragePropertiesSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.XMLTableStorageProperties, XMLTableStoragePropertiesSql);
                
                // Related relational and XML IOT types deliberately share one statement, since
                // only the owner and name filter matter and it is identical for both.
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.RelTableIOTStorageProperties, IOTIndexStorageProperties);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.XMLTableIOTStorageProperties, IOTIndexStorageProperties);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.RelTableIOTOvfStorageProperties, IOTOVFPropertiesSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.XMLTableIOTOvfStorageProperties, IOTOVFPropertiesSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.RelIOTMappingTable, IOTMappingTableSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.XMLIOTMappingTable, IOTMappingTableSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.RelIOTOverFlowSegment, IOTOverFlowSegmentSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.XMLIOTOverFlowSegment, IOTOverFlowSegmentSql);

                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.TableIndexStorageProperties, TableIdxStoragePropertiesSql);
                BasicSQLObjectTypeDictionary.Add(OracleScObjectType.BitMapJoinIdxColumn, BitMapJoinIndexColsSql);
            }

            ///Returns the SQL statement for the given object type.
            internal string GetBasicSQL(OracleScObjectType pObjectType)
            {
                // A type that was never registered makes the dictionary indexer throw
                // KeyNotFoundException before this check. The ArgumentException is reached only
                // when the stored text is null.
                string strSQL = BasicSQLObjectTypeDictionary[pObjectType];
                if (strSQL == null)
                {
                    throw new ArgumentException();
                }
                return strSQL;
            }


            /// Returns the SQL statement for the given aggregate type.
            internal string GetBasicSQL(OracleScAggregateType pObjectType)
            {
                // Same lookup rules as the object-type overload, applied to the aggregate
                // dictionary.
                string strSQL = BasicSQLAggregateTypeDictionary[pObjectType];
                if (strSQL == null)
                {
                    throw new ArgumentException();
                }
                return strSQL;
            }

            /// <summary>
            /// Returns the owner and name columns exactly as they must be written inside that
            /// type's template. Qualified forms are used where the template joins views that share
            /// column names, because an unqualified OWNER would be ambiguous there.
            /// </summary>
            internal void GetOwnerAndNameColumns(OracleScObjectType scObjType, ref string strOwner, ref string strName)
            {
                switch (scObjType)
                {
                    case OracleScObjectType.RelationalTable:
                    case OracleScObjectType.TableColumn:
                    case OracleScObjectType.XMLTableColumn:
                    case OracleScObjectType.ViewColumn:
                    case OracleScObjectType.IdentityColumn:
                    case OracleScObjectType.IOTProperties:
                    case OracleScObjectType.RelTableStorageProperties:
                    case OracleScObjectType.XMLTableStorageProperties:
                    case OracleScObjectType.RelTableIOTStorageProperties:
                    case OracleScObjectType.XMLTableIOTStorageProperties:
                    case OracleScObjectType.TableIndexStorageProperties:

                        // All these templates read one view, or an index view, whose columns are
                        // OWNER and TABLE_NAME. For the IOT and table-index storage queries, OWNER
                        // here means the index owner.
                        strOwner = "OWNER";
                        strName = "TABLE_NAME";
                        break;
                    case OracleScObjectType.ConstraintColumn:
                        // Qualified because the constraint-column template outer-joins
                        // ALL_TAB_COLS, which also has OWNER and TABLE_NAME.
                        strOwner = "ALL_CONS_COLUMNS.OWNER";
                        strName = "ALL_CONS_COLUMNS.TABLE_NAME";
                        break;
                    case OracleScObjectType.RelationalView:
                        strOwner = "OWNER";
                        strName = "VIEW_NAME";
                        break;
                    case OracleScObjectType.Sequence:
                        strOwner = "SEQUENCE_OWNER";
                        strName = "SEQUENCE_NAME";
                        break;
                    case OracleScObjectType.Synonym:
                        strOwner = "OWNER";
                        strName = "SYNONYM_NAME";
                        break;
                    case OracleScObjectType.IndexColumn:
                    case OracleScObjectType.IndexExpression:
                        strOwner = "INDEX_OWNER";
                        strName = "INDEX_NAME";
                        break;
                    case OracleScObjectType.TableTrigger:
                    case OracleScObjectType.ViewTrigger:
                        strOwner = "OWNER";
                        strName = "TRIGGER_NAME";
                        break;
                    case OracleScObjectType.Procedure:
                    case OracleScObjectType.Function:
                        // Procedures and functions share this mapping because both templates alias
                        // ALL_PROCEDURES as AP.
                        strOwner = "AP.OWNER";
                        strName = "AP.OBJECT_NAME";
                        break;
                    case OracleScObjectType.CodeObjectSource:
                        strOwner = "OWNER";
                        strName = "NAME";
                        break;
                    case OracleScObjectType.Package:
                        strOwner = "AO.OWNER";
                        strName = "AO.OBJECT_NAME";
                        break;
                    case OracleScObjectType.PackageBody:
                        strOwner = "OWNER";
                        strName = "OBJECT_NAME";
                        break;
                    case OracleScObjectType.IOTOverFlowProperties:
                    case OracleScObjectType.RelTableIOTOvfStorageProperties:
                    case OracleScObjectType.XMLTableIOTOvfStorageProperties:
                    case OracleScObjectType.RelIOTMappingTable:
                    case OracleScObjectType.XMLIOTMappingTable:
                    case OracleScObjectType.RelIOTOverFlowSegment:
                    case OracleScObjectType.XMLIOTOverFlowSegment:
                        // Overflow and mapping segments are matched on the IOT they belong to, not
                        // on their own table name.
                        strOwner = "OWNER";
                        strName = "IOT_NAME";
                        break;
                    case OracleScObjectType.XMLTable:
                        strOwner = "AAT.OWNER";
                        strName = "AAT.TABLE_NAME";
                        break;
                    case OracleScObjectType.XMLView:
                        strOwner = "AXV.OWNER";
                        strName = "AXV.VIEW_NAME";
                        break;

                    case OracleScObjectType.BitMapJoinIdxColumn:
                        strOwner = "INDEX_OWNER";
                        strName = "INDEX_NAME";
                        break;
                    case OracleScObjectType.ForeignKeyReferencedConstraint:
                        // Filters foreign keys by the referencing constraint's owner. The name
                        // column is PARENT.TABLE_NAME here but CHILD.TABLE_NAME for the
                        // constraint-column type below.
                        strOwner = "PARENT.OWNER";
                        strName = "PARENT.TABLE_NAME";
                        break;
                    case OracleScObjectType.ForeignKeyReferenceConstraintColumn:
                        strOwner = "PARENT.OWNER";
                        strName = "CHILD.TABLE_NAME";
                        break;
                    default:
                        // Unlisted types get empty strings, and GetWhereClause then returns an
                        // empty predicate for them.
                        strOwner = string.Empty;
                        strName = string.Empty;
                        break;
                }
            }

            /// <summary>
            /// Aggregate mapping: the three aggregates all use OWNER and TABLE_NAME. Anything else
            /// gets empty strings.
            /// </summary>
            internal void GetOwnerAndNameColumns(OracleScAggregateType scAggObjType, ref string strOwner, ref string strName)
            {
                switch (scAggObjType)
                {
                    case OracleScAggregateType.Triggers:
                    case OracleScAggregateType.Indexes:
                    case OracleScAggregateType.TableConstraints:
                        strOwner = "OWNER";
                        strName = "TABLE_NAME";
                        break;
                    default:
                        strOwner = string.Empty;
                        strName = string.Empty;
                        break;
                }
            }

            /// <summary>
            /// Returns result-set column names rather than source columns. The listed top-level
            /// queries alias owner and name as Schema and Name, while the two constraint-column
            /// queries expose plain OWNER and TABLE_NAME.
            /// </summary>
            internal void GetOwnerAndNameColumnsAlias(OracleScObjectType scObjType, ref string strOwner, ref string strName)
            {
                switch (scObjType)
                {
                    case OracleScObjectType.RelationalTable:
                    case OracleScObjectType.XMLTable:
                    case OracleScObjectType.RelationalView:
                    case OracleScObjectType.XMLView:
                    case OracleScObjectType.Procedure:
                    case OracleScObjectType.Function:
                    case OracleScObjectType.Package:
                    case OracleScObjectType.Synonym:
                    case OracleScObjectType.Sequence:
                        strOwner = "Schema";
                        strName = "Name";
                        break;
                    case OracleScObjectType.ConstraintColumn:
                    case OracleScObjectType.ForeignKeyReferenceConstraintColumn:
                        strOwner = "OWNER";
                        strName = "TABLE_NAME";
                        break;
                    default:
                        strOwner = string.Empty;
                        strName = string.Empty;
                        break;
                }
            }
        }

        /// Database version 9i2 and 8i3 SQL statements.
        protected class SQLList9iR2 : BaseSQLList
        {
            /// <summary>
            /// Created on the first Instance read and reused after that.
            /// </summary>
            private static SQLList9iR2 m_instance;
            #region SQL STATEMENTS

            /// <summary>
            /// READ_ONLY is the constant 'NO' in this set, so table rows keep the same columns as
            /// in sets that read the real column.
            /// </summary>
            protected override string RelTableSql
            {
                get
                {
                    return
@"SELECT TABLE_NAME AS Name,
                  IOT_TYPE, 
                  OWNER AS Schema,
                 'NO' as READ_ONLY,
                  'RELATIONAL' AS Kind
                  FROM ALL_TABLES WHERE (IOT_TYPE IS NULL OR IOT_TYPE = 'IOT') AND <WHERECLAUSE>
				ORDER BY TABLE_NAME";

                }
            }

            /// <summary>
            /// The 9i set returns READ_ONLY as NULL so that the view row shape still matches
            /// later versions.
            /// </summary>
            protected override string RelViewSql
            {
                get
                {
                    return
                 @"SELECT VIEW_NAME AS Name, TEXT, NULL AS READ_ONLY,
OWNER AS Schema, 'RELATIONAL' AS Kind
FROM ALL_VIEWS WHERE <WHERECLAUSE>
AND VIEW_TYPE IS NULL ORDER BY VIEW_NAME";
                }
            }

            #endregion
            /// <summary>
            /// Creates the 9iR2 list on first access; the base constructor fills its dictionaries
            /// from this class's overrides.
            /// </summary>
            internal static BaseSQLList Instance
            {
                get
                {
                    if (m_instance == null)
                    {
                        m_instance = new SQLList9iR2();
                    }
                    return m_instance;
                }

            }

            /// <summary>
            /// Empty body; all setup happens in the BaseSQLList constructor.
            /// </summary>
            internal SQLList9iR2()
            {
            }
        }

        /// Database version 10gR1 SQL statements.
        protected class SQLList10gR1 : BaseSQLList
        {


            /// <summary>
            /// Singleton for the 10gR1 list. This class derives directly from BaseSQLList, not from
            /// the 9iR2 list, so it repeats the READ_ONLY overrides it needs.
            /// </summary>
            private static SQLList10gR1 m_instance;


            #region SQL STATEMENTS

            /// <summary>
            /// READ_ONLY is returned as NULL for views, so rows have the same shape as in the 11gR1
            /// set, which reads the real column.
            /// </summary>
            protected override string RelViewSql
            {
                get
                {
                    return
                 @"SELECT VIEW_NAME AS Name, TEXT, NULL AS READ_ONLY,
OWNER AS Schema, 'RELATIONAL' AS Kind
FROM ALL_VIEWS WHERE <WHERECLAUSE>
AND VIEW_TYPE IS NULL ORDER BY VIEW_NAME";
                }
            }

            /// <summary>
            /// Same column list as the base XML-table statement, with NULL standing in for
            /// ANYSCHEMA and NONSCHEMA.
            /// </summary>
            protected override string XmlTabSql
            {
                get
                {
                    return
@"SELECT AAT.TABLE_NAME AS Name,
            XMLSCHEMA, 
            SCHEMA_OWNER, 
            ELEMENT_NAME,
            STORAGE_TYPE, 
            NULL AS ANYSCHEMA,
            NULL AS NONSCHEMA,            
            AAT.OWNER AS Schema,
            IOT_TYPE
FROM  ALL_ALL_TABLES AAT, ALL_XML_TABLES AXT 
WHERE AAT.OWNER =  AXT.OWNER AND
AAT.TABLE_NAME =  AXT.TABLE_NAME AND
<WHERECLAUSE>
ORDER BY AAT.TABLE_NAME";
                }
            }
            /// <summary>
            /// COMPRESS_FOR is a NULL placeholder in this set, and 10gR2 inherits it; 11gR1
            /// switches back to the real column.
            /// </summary>
            protected override string RelTableStoragePropertiesSql
            {
                get
                {
                    return @"SELECT TABLE_NAME,
            OWNER, 
            TABLESPACE_NAME,            
            PCT_FREE, 
            INI_TRANS, 
            MAX_TRANS,
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS,
            MAX_EXTENTS,
            PCT_INCREASE,
            FREELISTS,
            FREELIST_GROUPS,
            LOGGING, 
            PARTITIONED,                    
            COMPRESSION,            
            PCT_USED, 
            NESTED,            
            CLUSTER_NAME,
            NULL AS COMPRESS_FOR            
FROM ALL_TABLES WHERE <WHERECLAUSE>
ORDER BY TABLE_NAME";
                }
            }

            /// <summary>
            /// XML-table storage query with the same NULL COMPRESS_FOR placeholder as the
            /// relational one above.
            /// </summary>
            protected override string XMLTableStoragePropertiesSql
            {
                get
                {
                    return @"SELECT TABLE_NAME AS Name,
            OWNER, 
            TABLESPACE_NAME,            
            PCT_FREE, 
            INI_TRANS, 
            MAX_TRANS,
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS,
            MAX_EXTENTS,
            PCT_INCREASE,
            FREELISTS,
            FREELIST_GROUPS,
            LOGGING, 
            PARTITIONED,                    
            COMPRESSION,            
            PCT_USED, 
            NESTED,            
            CLUSTER_NAME,
            NULL AS COMPRESS_FOR            
FROM ALL_ALL_TABLES WHERE TABLE_TYPE = 'XMLTYPE' AND <WHERECLAUSE>
ORDER BY TABLE_NAME";
                }
            }

            /// <summary>
            /// Overflow-segment storage query with COMPRESS_FOR returned as NULL, like the other
            /// storage statements of this set.
            /// </summary>
            protected override string IOTOVFPropertiesSql
            {
                get
                {
                    return
               @"SELECT IOT_NAME,
                OWNER,                
            TABLESPACE_NAME,
            PCT_FREE, 
            INI_TRANS, 
            MAX_TRANS, 
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS, 
            MAX_EXTENTS, 
            PCT_INCREASE,
            FREELISTS, 
            FREELIST_GROUPS, 
            LOGGING,
                PARTITIONED,
            COMPRESSION, 
                PCT_USED,
                NESTED,            
                CLUSTER_NAME,
                NULL AS COMPRESS_FOR  
                FROM ALL_ALL_TABLES
                WHERE  IOT_TYPE ='IOT_OVERFLOW'
                AND  <WHERECLAUSE>";
                }
            }

            /// <summary>
            /// Tables report READ_ONLY as the constant 'NO', the same as in the 9iR2 set.
            /// </summary>
            protected override string RelTableSql
            {
                get
                {
                    return
@"SELECT TABLE_NAME AS Name,
                  IOT_TYPE, 
                  OWNER AS Schema,
                 'NO' as READ_ONLY,
                  'RELATIONAL' AS Kind
                  FROM ALL_TABLES WHERE (IOT_TYPE IS NULL OR IOT_TYPE = 'IOT') AND <WHERECLAUSE>
ORDER BY TABLE_NAME";

                }
            }
            #endregion

            /// <summary>
            /// Lazily created singleton. Subclasses declare their own Instance, and GetInstance
            /// names each class explicitly, so the matching level's list is the one returned.
            /// </summary>
            internal static BaseSQLList Instance
            {
                get
                {
                    if (m_instance == null)
                    {
                        m_instance = new SQLList10gR1();
                    }
                    return m_instance;
                }
            }

            /// <summary>
            /// Empty body; the base constructor registers the statements.
            /// </summary>
            internal SQLList10gR1()
            {
            }
        }
        /// <summary>
        /// Inherits every 10gR1 override and replaces the function, procedure and package-method
        /// statements to read from ALL_PROCEDURES. It also reads the real PLSQL_CCFLAGS column.
        /// </summary>
        protected class SQLList10gR2 : SQLList10gR1
        {


            /// <summary>
            /// Singleton for the 10gR2 list.
            /// </summary>
            private static SQLList10gR2 m_instance;
            /// <summary>
            /// Takes function OBJECT_IDs from ALL_PROCEDURES instead of ALL_OBJECTS. The column
            /// list and the DATA_LEVEL = 0 filter stay the same, and DEFAULTED is still constant.
            /// </summary>
            protected override string FunctionArgSql
            {
                get
                {
                    return
 @"SELECT ua.OBJECT_NAME, ua.ARGUMENT_NAME,
            ua.POSITION, ua.SEQUENCE, ua.DATA_LEVEL, 
            ua.DATA_TYPE, 'N' as DEFAULTED, ua.DEFAULT_VALUE, 
            ua.DEFAULT_LENGTH, ua.IN_OUT, ua.DATA_LENGTH, 
            ua.DATA_PRECISION, ua.DATA_SCALE, ua.RADIX,
            ua.CHARACTER_SET_NAME, ua.TYPE_OWNER, ua.TYPE_NAME, 
            ua.TYPE_SUBNAME, ua.TYPE_LINK, ua.PLS_TYPE, ua.CHAR_LENGTH, ua.CHAR_USED 
            FROM ALL_ARGUMENTS ua, (select OBJECT_ID from ALL_PROCEDURES where OBJECT_TYPE='FUNCTION' AND OWNER= :PARAMETER_OWNER) up 
            WHERE up.OBJECT_ID=ua.OBJECT_ID AND ua.DATA_LEVEL = 0 
            ORDER BY ua.OBJECT_NAME, ua.POSITION";
                }
            }
            /// <summary>
            /// Drops the ALL_OBJECTS join from the base statement and matches ALL_PROCEDURES
            /// directly to ALL_PLSQL_OBJECT_SETTINGS, with the same debug-flag rule.
            /// </summary>
            protected override string FunctionSql
            {

                get
                {
                    return @"SELECT AP.OBJECT_NAME AS Name, 
            AP.AGGREGATE, AP.PIPELINED,
            AP.PARALLEL, AP.INTERFACE,
            AP.DETERMINISTIC, AP.AUTHID,
            AP.OWNER AS Schema,
            CASE WHEN APS.PLSQL_DEBUG = 'TRUE' OR APS.PLSQL_OPTIMIZE_LEVEL = 0 OR APS.PLSQL_OPTIMIZE_LEVEL = 1 THEN 'True' ELSE 'False' END AS IsCompiledWithDebug
            FROM ALL_PROCEDURES AP, ALL_PLSQL_OBJECT_SETTINGS APS
            WHERE AP.OBJECT_TYPE='FUNCTION' 
            AND AP.OWNER = APS.OWNER
            AND AP.OBJECT_NAME = APS.NAME
            AND AP.OBJECT_TYPE = APS.TYPE
            AND <WHERECLAUSE>
            ORDER BY AP.OBJECT_NAME";
                }
            }

            /// <summary>
            /// Reads packaged subprograms from ALL_PROCEDURES alone, with no argument join and no
            /// DISTINCT. PROCEDURE_NAME IS NOT NULL drops the row that stands for the package
            /// itself.
            /// </summary>
            protected override string PackageMethodSql
            {
                get
                {
                    return @"SELECT OBJECT_NAME, 
            PROCEDURE_NAME, 
            OVERLOAD, 
            AGGREGATE, 
            PIPELINED, 
            PARALLEL,
            INTERFACE,
            DETERMINISTIC, 
            AUTHID
FROM ALL_PROCEDURES 
WHERE OBJECT_TYPE = 'PACKAGE' 
AND OWNER= :PARAMETER_OWNER 
AND PROCEDURE_NAME IS NOT NULL
ORDER BY OBJECT_NAME, PROCEDURE_NAME, OVERLOAD";
                }
            }
            /// <summary>
            /// Reads the real PLSQL_CCFLAGS column in place of the NULL placeholder; PARAMETER1
            /// still binds the object type.
            /// </summary>
            protected override string CodeObjPlSql
            {
                get
                {
                    return @"SELECT NAME, 
            PLSQL_OPTIMIZE_LEVEL, 
            PLSQL_CODE_TYPE,
            PLSQL_DEBUG,
            PLSQL_WARNINGS,
            NLS_LENGTH_SEMANTICS,
            PLSQL_CCFLAGS
FROM ALL_PLSQL_OBJECT_SETTINGS
WHERE TYPE=:PARAMETER1 
AND OWNER=:PARAMETER_OWNER
ORDER BY NAME";
                }
            }

            /// <summary>
            /// Procedure arguments keyed on OBJECT_IDs from ALL_PROCEDURES, mirroring the
            /// function-argument change above.
            /// </summary>
            protected override string ProcedureArgSql
            {
                get
                {
                    return @"SELECT ua.OBJECT_NAME, 
            ua.ARGUMENT_NAME,
            ua.POSITION,
            ua.SEQUENCE,
            ua.DATA_LEVEL, 
            ua.DATA_TYPE,
            'N' as DEFAULTED,
            ua.DEFAULT_VALUE, 
            ua.DEFAULT_LENGTH,
            ua.IN_OUT,
            ua.DATA_LENGTH, 
            ua.DATA_PRECISION, 
            ua.DATA_SCALE,
            ua.RADIX,
            ua.CHARACTER_SET_NAME,
            ua.TYPE_OWNER, 
            ua.TYPE_NAME,
            ua.TYPE_SUBNAME, 
            ua.TYPE_LINK,
            ua.PLS_TYPE,
            ua.CHAR_LENGTH, 
            ua.CHAR_USED 
FROM ALL_ARGUMENTS ua, 
(select OBJECT_ID from ALL_PROCEDURES where OBJECT_TYPE='PROCEDURE' AND OWNER= :PARAMETER_OWNER ) up 
WHERE up.OBJECT_ID=ua.OBJECT_ID 
AND ua.DATA_LEVEL = 0 
ORDER BY ua.OBJECT_NAME, ua.POSITION";
                }
            }
            /// <summary>
            /// Procedure statement without the ALL_OBJECTS join, matching the function statement of
            /// this set.
            /// </summary>
            protected override string ProcedureSql
            {
                get
                {
                    return @"SELECT AP.OBJECT_NAME AS Name,
            AP.AGGREGATE, 
            AP.PIPELINED, 
            AP.PARALLEL,
            AP.INTERFACE,
            AP.DETERMINISTIC,
            AP.AUTHID,
            AP.OWNER AS Schema,
            CASE WHEN APS.PLSQL_DEBUG = 'TRUE' OR APS.PLSQL_OPTIMIZE_LEVEL = 0 OR APS.PLSQL_OPTIMIZE_LEVEL = 1 THEN 'True' ELSE 'False' END AS IsCompiledWithDebug
            FROM ALL_PROCEDURES AP, ALL_PLSQL_OBJECT_SETTINGS APS
            WHERE AP.OBJECT_TYPE = 'PROCEDURE' 
AND AP.OWNER = APS.OWNER
AND AP.OBJECT_NAME = APS.NAME
AND AP.OBJECT_TYPE = APS.TYPE
AND <WHERECLAUSE>
ORDER BY AP.OBJECT_NAME";
                }
            }

            /// <summary>
            /// Returns this level's own singleton, separate from the 10gR1 one.
            /// </summary>
            internal static BaseSQLList Instance
            {
                get
                {
                    if (m_instance == null)
                    {
                        m_instance = new SQLList10gR2();
                    }
                    return m_instance;
                }
            }

            /// <summary>
            /// Empty body; construction runs the base registration.
            /// </summary>
            internal SQLList10gR2()
            {
            }
        }
        /// <summary>
        /// Inherits 10gR2 and switches several placeholder columns to real ones: DEFAULTED, view
        /// and table READ_ONLY, ANYSCHEMA and NONSCHEMA, and COMPRESS_FOR.
        /// </summary>
        protected class SQLList11gR1 : SQLList10gR2
        {


            /// <summary>
            /// Singleton for the 11gR1 list.
            /// </summary>
            private static SQLList11gR1 m_instance;
            /// <summary>
            /// Reads the real DEFAULTED column instead of the constant 'N'; everything else matches
            /// the 10gR2 function-argument query.
            /// </summary>
            protected override string FunctionArgSql
            {
                get
                {
                    return @"SELECT ua.OBJECT_NAME,
            ua.ARGUMENT_NAME,
            ua.POSITION, 
            ua.SEQUENCE, 
            ua.DATA_LEVEL, 
            ua.DATA_TYPE, 
            ua.DEFAULTED, 
            ua.DEFAULT_VALUE, 
            ua.DEFAULT_LENGTH,
            ua.IN_OUT,
            ua.DATA_LENGTH, 
            ua.DATA_PRECISION,
            ua.DATA_SCALE,
            ua.RADIX,
            ua.CHARACTER_SET_NAME,
            ua.TYPE_OWNER,
            ua.TYPE_NAME, 
            ua.TYPE_SUBNAME,
            ua.TYPE_LINK, 
            ua.PLS_TYPE,
            ua.CHAR_LENGTH,
            ua.CHAR_USED 
FROM ALL_ARGUMENTS ua, 
(select OBJECT_ID from ALL_PROCEDURES where OBJECT_TYPE='FUNCTION' AND OWNER= :PARAMETER_OWNER) up 
WHERE up.OBJECT_ID=ua.OBJECT_ID 
AND ua.DATA_LEVEL = 0 
ORDER BY ua.OBJECT_NAME, ua.POSITION";
                }
            }
            /// <summary>
            /// Packaged-subprogram arguments with the real DEFAULTED column.
            /// </summary>
            protected override string PackageMethArgSql
            {
                get
                {
                    return @"SELECT ua.OBJECT_NAME,   
            ua.PACKAGE_NAME,
            ua.OVERLOAD,
            ua.ARGUMENT_NAME,
            ua.POSITION,
            ua.SEQUENCE,
            ua.DATA_LEVEL,
            ua.DATA_TYPE,
            ua.DEFAULTED,
            ua.DEFAULT_VALUE,
            ua.DEFAULT_LENGTH,
            ua.IN_OUT,
            ua.DATA_LENGTH, 
            ua.DATA_PRECISION,
            ua.DATA_SCALE, 
            ua.RADIX,
            ua.CHARACTER_SET_NAME, 
            ua.TYPE_OWNER,
            ua.TYPE_NAME, 
            ua.TYPE_SUBNAME,
            ua.TYPE_LINK, 
            ua.PLS_TYPE, 
            ua.CHAR_LENGTH, 
            ua.CHAR_USED 
FROM ALL_ARGUMENTS ua 
WHERE ua.PACKAGE_NAME IS NOT NULL 
AND ua.DATA_LEVEL = 0 
AND OWNER=:PARAMETER_OWNER 
ORDER BY ua.PACKAGE_NAME, ua.OBJECT_NAME,
ua.OVERLOAD, ua.POSITION";
                }
            }
            /// <summary>
            /// Procedure arguments with the real DEFAULTED column.
            /// </summary>
            protected override string ProcedureArgSql
            {
                get
                {
                    return @"SELECT ua.OBJECT_NAME,
            ua.ARGUMENT_NAME,
            ua.POSITION,
            ua.SEQUENCE,
            ua.DATA_LEVEL, 
            ua.DATA_TYPE,
            ua.DEFAULTED,
            ua.DEFAULT_VALUE, 
            ua.DEFAULT_LENGTH, 
            ua.IN_OUT, ua.DATA_LENGTH, 
            ua.DATA_PRECISION,
            ua.DATA_SCALE,
            ua.RADIX,
            ua.CHARACTER_SET_NAME,
            ua.TYPE_OWNER, 
            ua.TYPE_NAME,
            ua.TYPE_SUBNAME,
            ua.TYPE_LINK,
            ua.PLS_TYPE,
            ua.CHAR_LENGTH,
            ua.CHAR_USED 
FROM ALL_ARGUMENTS ua, 
(select OBJECT_ID from ALL_PROCEDURES where OBJECT_TYPE='PROCEDURE' AND OWNER= :PARAMETER_OWNER ) up 
WHERE up.OBJECT_ID=ua.OBJECT_ID 
AND ua.DATA_LEVEL = 0 
ORDER BY ua.OBJECT_NAME, ua.POSITION";
                }
            }
            /// <summary>
            /// Reads the real READ_ONLY column, overriding the NULL inherited from 10gR1.
            /// </summary>
            protected override string RelViewSql
            {
                get
                {
                    return @"SELECT VIEW_NAME AS Name,
            TEXT,
            READ_ONLY,
            OWNER AS Schema, 
            'RELATIONAL' AS Kind
FROM ALL_VIEWS 
WHERE <WHERECLAUSE> 
AND VIEW_TYPE IS NULL 
ORDER BY VIEW_NAME";
                }
            }
            /// <summary>
            /// Reads the real ANYSCHEMA and NONSCHEMA columns for XML table columns.
            /// </summary>
            protected override string XmlTabColSql
            {
                get
                {
                    return @"SELECT TABLE_NAME, 
            COLUMN_NAME, 
            XMLSCHEMA, 
            SCHEMA_OWNER,
            ELEMENT_NAME, 
            STORAGE_TYPE,
            ANYSCHEMA,
            NONSCHEMA,
            OWNER
FROM ALL_XML_TAB_COLS 
WHERE  <WHERECLAUSE>
ORDER BY TABLE_NAME, COLUMN_NAME";
                }
            }

            /// <summary>
            /// XML-table statement with the real ANYSCHEMA and NONSCHEMA columns.
            /// </summary>
            protected override string XmlTabSql
            {
                get
                {
                    return
 @"SELECT AAT.TABLE_NAME AS Name,
            XMLSCHEMA, 
            SCHEMA_OWNER, 
            ELEMENT_NAME,
            STORAGE_TYPE, 
            ANYSCHEMA,
            NONSCHEMA,
            AAT.OWNER AS Schema,
            IOT_TYPE
FROM  ALL_ALL_TABLES AAT, ALL_XML_TABLES AXT 
WHERE AAT.OWNER =  AXT.OWNER AND
AAT.TABLE_NAME =  AXT.TABLE_NAME AND
<WHERECLAUSE>
ORDER BY AAT.TABLE_NAME";
                }
            }

            /// <summary>
            /// Relational storage query with the real COMPRESS_FOR column, overriding the NULL
            /// inherited from 10gR1.
            /// </summary>
            protected override string RelTableStoragePropertiesSql
            {
                get
                {
                    return @"SELECT TABLE_NAME,
            OWNER, 
            TABLESPACE_NAME,            
            PCT_FREE, 
            INI_TRANS, 
            MAX_TRANS,
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS,
            MAX_EXTENTS,
            PCT_INCREASE,
            FREELISTS,
            FREELIST_GROUPS,
            LOGGING, 
            PARTITIONED,
            COMPRESSION,            
            PCT_USED, 
            NESTED,            
            CLUSTER_NAME,
            COMPRESS_FOR            
FROM ALL_TABLES WHERE <WHERECLAUSE>
ORDER BY TABLE_NAME";

                }
            }
            /// <summary>
            /// XML-table storage query with the real COMPRESS_FOR column.
            /// </summary>
            protected override string XMLTableStoragePropertiesSql
            {
                get
                {
                    return @"SELECT TABLE_NAME AS Name,
            OWNER, 
            TABLESPACE_NAME,
            PCT_FREE, 
            INI_TRANS, 
            MAX_TRANS,
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS,
            MAX_EXTENTS,
            PCT_INCREASE,
            FREELISTS,
            FREELIST_GROUPS,
            LOGGING, 
            PARTITIONED,
            COMPRESSION,            
            PCT_USED, 
            NESTED,            
            CLUSTER_NAME,
            COMPRESS_FOR            
FROM ALL_ALL_TABLES WHERE TABLE_TYPE = 'XMLTYPE' AND  <WHERECLAUSE>
ORDER BY TABLE_NAME";
                }
            }
            /// <summary>
            /// Overflow-segment storage query with the real COMPRESS_FOR column.
            /// </summary>
            protected override string IOTOVFPropertiesSql
            {
                get
                {

                    return
               @"SELECT IOT_NAME,
                OWNER,                
                TABLESPACE_NAME,                
                PCT_FREE,
            INI_TRANS, 
            MAX_TRANS, 
            INITIAL_EXTENT,
            NEXT_EXTENT,
            MIN_EXTENTS, 
            MAX_EXTENTS, 
            PCT_INCREASE,
            FREELISTS, 
            FREELIST_GROUPS, 
            LOGGING,
                PARTITIONED,
            COMPRESSION, 
                PCT_USED,
                NESTED,            
                CLUSTER_NAME,
                COMPRESS_FOR          
                FROM ALL_ALL_TABLES
                WHERE  IOT_TYPE ='IOT_OVERFLOW'
                AND  <WHERECLAUSE>";
                }
            }

            /// <summary>
            /// Lazily created 11gR1 singleton.
            /// </summary>
            internal static BaseSQLList Instance
            {
                get
                {
                    if (m_instance == null)
                    {
                        m_instance = new SQLList11gR1();
                    }
                    return m_instance;
                }
            }

            /// <summary>
            /// Empty body; the base constructor picks up this class's overrides.
            /// </summary>
            internal SQLList11gR1()
            {
            }

            /// <summary>
            /// Reads the real READ_ONLY column for tables, overriding the constant 'NO' inherited
            /// from 10gR1.
            /// </summary>
            protected override string RelTableSql
            {
                get
                {
                    return
@"SELECT TABLE_NAME AS Name,
                  IOT_TYPE, 
                  OWNER AS Schema,
                  READ_ONLY,
                  'RELATIONAL' AS Kind
                  FROM ALL_TABLES WHERE (IOT_TYPE IS NULL OR IOT_TYPE = 'IOT') AND <WHERECLAUSE>
ORDER BY TABLE_NAME";

                }
            }
        }

        /// <summary>
        /// Overrides no statements, so its SQL is the same as 11gR1's. It exists as a separate rung
        /// for GetInstance.
        /// </summary>
        protected class SQLList11gR2 : SQLList11gR1
        {
            /// <summary>
            /// Singleton for the 11gR2 list.
            /// </summary>
            private static SQLList11gR2 m_instance;

            /// <summary>
            /// The new modifier hides the inherited static Instance, so SQLList11gR2.Instance
            /// returns an 11gR2 object.
            /// </summary>
            internal static new BaseSQLList Instance
            {
                get
                {
                    if (m_instance == null)
                    {
                        m_instance = new SQLList11gR2();
                    }
                    return m_instance;
                }
            }

            /// <summary>
            /// Empty body; the statements come from the inherited overrides through the base
            /// constructor.
            /// </summary>
            internal SQLList11gR2()
            {
            }
        }

        /// <summary>
        /// Newest rung. It inherits everything from 11gR2 and changes only the table-column
        /// statement.
        /// </summary>
        protected class SQLList12cR1 : SQLList11gR2
        {
            /// <summary>
            /// Singleton for the 12cR1 list.
            /// </summary>
            private static SQLList12cR1 m_instance;
            /// <summary>
            /// Reads the real DEFAULT_ON_NULL column that the base statement returns as NULL.
            /// Column order and ordering are unchanged.
            /// </summary>
            protected override string TableColSql
            {
                get
                {
                    return
@"SELECT utc.TABLE_NAME, 
utc.COLUMN_NAME, utc.DATA_TYPE, 
utc.DATA_TYPE_MOD, utc.DATA_TYPE_OWNER,
utc.DATA_LENGTH, utc.DATA_PRECISION, utc.DATA_SCALE, utc.NULLABLE, utc.COLUMN_ID,
utc.DEFAULT_LENGTH, utc.DATA_DEFAULT, utc.CHARACTER_SET_NAME, utc.CHAR_COL_DECL_LENGTH, 
utc.CHAR_LENGTH, utc.CHAR_USED,
utc.OWNER, utc.DEFAULT_ON_NULL
FROM ALL_TAB_COLUMNS utc WHERE <WHERECLAUSE>
ORDER BY utc.TABLE_NAME, utc.COLUMN_NAME";
                }
            }
            /// <summary>
            /// Hides the inherited Instance, so GetInstance's first branch gets a 12cR1 object.
            /// </summary>
            internal static new BaseSQLList Instance
            {
                get
                {
                    if (m_instance == null)
                    {
                        m_instance = new SQLList12cR1();
                    }
                    return m_instance;
                }
            }

            /// <summary>
            /// Empty body; registration happens in the BaseSQLList constructor.
            /// </summary>
            internal SQLList12cR1()
            {
            }
        }
        #endregion
    }
}
