/*
 * Builds the SQL and PL/SQL text used to read PL/SQL-related schema objects from the Oracle data
 * dictionary: basic properties, source lines, arguments, package methods, compile errors,
 * dependencies and compiler or debug settings. Callers use the static Get...SQL methods of
 * SrcTypeSQLContainer. Each one picks a per-release BaseSQLList subclass from the DatabaseVersion
 * and forwards the call. BaseSQLList holds the default query text and reads it only through
 * virtual properties, so a subclass overrides just the text that differs for its release.
 * Per-object variants replace the <WHERECLSMARKER> token with a name-and-schema filter, while
 * batch variants keep the token for the caller to fill.
 */
using System; 
using System.Collections.Generic; 
using Oracle.DataAccess.Client; 
using System.Collections; 
using Oracle.DataAccess.Types; 

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Static entry point over the nested per-release query lists. It also holds the column-name
    /// constants that readers of the result sets use and two standalone PL/SQL blocks. It is
    /// abstract and has no instance members, so it is used only through its static members.
    /// </summary>
    internal abstract class SrcTypeSQLContainer
    {
        // These are the property names to be
        // populated for Source Level Type
        internal const string OBJ_CREATED = "CREATED";
        internal const string OBJ_LAST_MODIFIED = "LAST_DDL_TIME";
        internal const string OBJ_STATUS = "STATUS";
        
        // These are the property names to be populated in
        // Parameter details object
		internal const string ARG_OBJECT_NAME = "OBJECT_NAME";
		internal const string ARG_OBJECT_ID = "OBJECT_ID";
		internal const string ARG_OVERLOAD = "OVERLOAD";
		internal const string ARG_ARGUMENT_NAME = "ARGUMENT_NAME";
		internal const string ARG_POSITION = "POSITION";
		internal const string ARG_SEQUENCE = "SEQUENCE";
		internal const string ARG_DATA_TYPE = "DATA_TYPE";
		internal const string ARG_IN_OUT = "IN_OUT";
		internal const string ARG_TYPE_OWNER = "TYPE_OWNER";
		internal const string ARG_TYPE_NAME = "TYPE_NAME";
		internal const string ARG_TYPE_SUBNAME = "TYPE_SUBNAME";
		internal const string ARG_PLS_TYPE = "PLS_TYPE";
		
		// Name of Columns in ALL_SOURCE
		internal const string SRC_NAME = "NAME";
		internal const string SRC_TEXT = "TEXT";

		//Name of the Columns in ALL_ERRORS
		internal const string ERR_TYPE = "TYPE";
        internal const string ERR_SEQUENCE = "SEQUENCE";
        internal const string ERR_LINE = "LINE";
        internal const string ERR_POSITION = "POSITION";
        internal const string ERR_TEXT = "TEXT";
        internal const string ERR_ATTRIBUTE = "ATTRIBUTE";
        internal const string ERR_MESSAGE_NUMBER = "MESSAGE_NUMBER";

        // Used in selection clause for Methods of Packages

        internal const string WHERECLAUSEMARKER = "<WHERECLSMARKER>";
        /// <summary>
        /// The names are qualified with the alias AO, which several batch queries give to
        /// ALL_OBJECTS or ALL_PROCEDURES. The qualification keeps a filter on them unambiguous
        /// where that table is joined with ALL_ARGUMENTS.
        /// </summary>
        internal const string BATOWNER = "AO.OWNER";
        internal const string BATNAME = "AO.OBJECT_NAME";        

        /// <summary>
        /// These names are unqualified and suit the single-table ALL_SOURCE queries, where NAME and
        /// OWNER are not ambiguous.
        /// </summary>
        internal const string SRCNAME = "NAME";
        internal const string SRCOWNER = "OWNER";

        /// <summary>
        /// These names match the unqualified columns of the ALL_PROCEDURES auth-id queries, which
        /// select OBJECT_NAME (aliased NAME) and OWNER.
        /// </summary>
        internal const string AUTHIDNAME = "OBJECT_NAME";
        internal const string AUTHIDOWNER = "OWNER";

		/// <summary>
		/// The owner is qualified with AA, the alias the package-method queries give to
		/// ALL_ARGUMENTS. In the batch joins both AA and AO carry an OWNER column, so the
		/// qualification is needed there; PACKAGE_NAME exists only in ALL_ARGUMENTS and stays bare.
		/// </summary>
		internal const string ALLMETHODOWNER = "AA.OWNER";
        internal const string ALLMEHODNAME = "PACKAGE_NAME";
        
        /// <summary>
        /// These names are qualified with SO, the alias the trigger source and trigger debug-flag
        /// queries give to ALL_SOURCE, ALL_PLSQL_OBJECT_SETTINGS or ALL_STORED_SETTINGS.
        /// SO.OBJECT_NAME fits the 9i trigger query, whose SO table has OBJECT_NAME rather than
        /// NAME.
        /// </summary>
        internal const string TRIGGERSRCNAME = "SO.NAME";
        internal const string TRIGGERSRCOWNER = "SO.OWNER";
        internal const string TRIGGERAUTHIDNAME = "SO.OBJECT_NAME";

        /// <summary>
        /// Anonymous PL/SQL block that describes one procedure through
        /// DBMS_DESCRIBE.DESCRIBE_PROCEDURE. :1 binds the procedure name. :2 is in-out: it goes in
        /// as a cap on the argument count and comes back as the real count. :3, :4 and :5 return
        /// the overload, argument-name and default-value arrays. The pieces are joined without
        /// newlines, so their trailing spaces keep tokens apart. Paramcountin is copied from :2
        /// before :2 is overwritten, so the cap test uses the caller's value. Example: cap 10 and a
        /// 3-argument procedure return 3 and the filled arrays; 15 arguments return 15 and empty
        /// arrays.
        /// </summary>
        internal const string GetMethodArgumentDetails = " DECLARE                                                      " +
                                                         "Procname                VARCHAR2(512);                       " +
                                                         "Paramcountin            NUMBER;                              " +
                                                         "V_OverLoad              DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "V_OverLoad_dummy        DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "V_Position              DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "V_Level                 DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "V_Argument_Name         DBMS_DESCRIBE.VARCHAR2_TABLE;        " +
                                                         "V_Argument_Name_dummy   DBMS_DESCRIBE.VARCHAR2_TABLE;        " +
                                                         "V_DataType              DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "V_Default_Value         DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "V_Default_Value_dummy   DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "V_In_Out                DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "V_Length                DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "V_Precision             DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "V_Scale                 DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "V_Radix                 DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "V_Spare                 DBMS_DESCRIBE.NUMBER_TABLE;          " +
                                                         "BEGIN                                                        " +
                                                         "Procname := :1;                                              " +
                                                         "Paramcountin := :2;                                          " +
                                                         "DBMS_DESCRIBE.DESCRIBE_PROCEDURE (                             " +
                                                         "Procname,                                                    " +
                                                         "NULL,                                                        " +
                                                         "NULL,                                                        " +
                                                         "V_OverLoad,                                                  " +
                                                         "V_Position,                                                  " +
                                                         "V_Level,                                                     " +
                                                         "V_Argument_Name,                                             " +
                                                         "V_DataType,                                                  " +
                                                         "V_Default_Value,                                             " +
                                                         "V_In_Out,                                                    " +
                                                         "V_Length,                                                    " +
                                                         "V_Precision,                                                 " +
                                                         "V_Scale,                                                     " +
                                                         "V_Radix,                                                     " +
                                                         "V_Spare);                                                    " +
                                                         ":2 := V_Position.COUNT();                                   " +
                                                         "IF (V_Position.COUNT() > Paramcountin) THEN                       " +
                                                         "V_OverLoad := V_OverLoad_dummy;                              " +
                                                         "V_Argument_Name := V_Argument_Name_dummy;                    " +
                                                         "V_Default_Value := V_Default_Value_dummy;              " +
                                                         "END IF;                                                      " +
                                                         ":3 := V_OverLoad;                                            " +
                                                         ":4 := V_Argument_Name;                                       " +
                                                         ":5 := V_Default_Value;                                       " +
                                                         "END;";

        /// <summary>
        /// PL/SQL block that drains buffered DBMS_OUTPUT lines. :1 is the most lines to fetch and
        /// is passed to DBMS_OUTPUT.GET_LINES, which overwrites it with the number actually read.
        /// The lines come back as an array in :2 and the count in :3. Example: binding 100 while 7
        /// lines are buffered returns 7 lines and :3 = 7; an empty buffer returns :3 = 0.
        /// </summary>
        internal const string sqlToGetTheDBMSOUTPUT = "DECLARE \n" +
                                                      "  linesToRead INTEGER := :1; \n" +
                                                      "  linesToGet DBMS_OUTPUT.CHARARR; \n" +
                                                      "  linesRead NUMBER(38) := 0; \n" +
                                                      "BEGIN \n" +
                                                      "  linesRead := linesToRead;\n" +
                                                      "  DBMS_OUTPUT.GET_LINES(linesToGet, linesToRead);\n" +
                                                      "  linesRead := linesToRead; \n" +
                                                      "  :2 := linesToGet; \n" +
                                                      "  :3 := linesRead; \n" +
                                                      "END; ";

        /// <summary>
        /// Maps a server version to the shared query list for the newest release it reaches. Tests
        /// run from highest to lowest, so the first match wins. Example: Ora10gR2 fails the Ora11g
        /// test and passes Ora10gR2, giving SQLList10gR2, while any version from Ora11g up gets
        /// SQLList11g. This relies on DatabaseVersion values being ordered by release.
        /// </summary>
        private static BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion)
        {
            if (pDatabaseVersion >= DatabaseVersion.Ora11g)
                return SQLList11g.GetInstance();
            if (pDatabaseVersion >= DatabaseVersion.Ora10gR2)
                return SQLList10gR2.GetInstance();
            if (pDatabaseVersion >= DatabaseVersion.Ora10g)
                return SQLList10g.GetInstance();
            if (pDatabaseVersion >= DatabaseVersion.Ora9iR2)
                return SQLList9iR2.GetInstance();
            if (pDatabaseVersion >= DatabaseVersion.Ora9iR1)
                return SQLList9iR1.GetInstance();
            if (pDatabaseVersion >= DatabaseVersion.Ora8i)
                return SQLList8i.GetInstance();
            // Versions below Ora8i have no query list, so every static Get...SQL call for them
            // ends here with an OmoException.
            throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
        }

        /// <summary>
        /// Each wrapper below resolves the version-specific list on every call and forwards its
        /// arguments unchanged. Changing the text for one release therefore means overriding in
        /// that subclass, not editing here.
        /// </summary>
        internal static string GetParameterDetailsSQL(DatabaseVersion pDatabaseVersion, bool forBatch)
        {
            return GetInstance(pDatabaseVersion).GetParameterDetailsSQL(forBatch);
        }

        /// <summary>
        /// Auth-id text for top-level units. On 8i this is an empty string because SQLList8i
        /// overrides the method.
        /// </summary>
        internal static string GetAuthIdSQL(DatabaseVersion pDatabaseVersion, bool forBatch)
        {
            return GetInstance(pDatabaseVersion).GetAuthIdSQL(forBatch);
        }

        /// <summary>
        /// The batch form keeps the marker and adds an owner/name ORDER BY. The per-object form has
        /// the marker filled with AO.OBJECT_NAME and AO.OWNER binds.
        /// </summary>
        internal static string GetBasicPropertiesSQL(DatabaseVersion pDatabaseVersion, SchemaObjectType objType, bool forBatch)
        {
            return GetInstance(pDatabaseVersion).GetBasicPropertiesSQL(objType, forBatch);
        }

        /// <summary>
        /// Returns a UNION ALL query whose first rows carry object properties and whose other rows
        /// carry only debug or compiler settings; the reader has to merge the two kinds of row.
        /// </summary>
        internal static string GetBasicPropertiesAndDebugFlagsSQL(DatabaseVersion pDatabaseVersion)
        {
            return GetInstance(pDatabaseVersion).GetBasicPropertiesAndDebugFlagsSQL();
        }

        /// <summary>
        /// Unlike GetBasicPropertiesSQL, this one branches on the object type: queues and synonyms
        /// get their own queries, and every other type gets the ALL_OBJECTS query.
        /// </summary>
        internal static string GetPropertiesSQL(DatabaseVersion pDatabaseVersion, SchemaObjectType objType)
        {
            return GetInstance(pDatabaseVersion).GetPropertiesSQL(objType);
        }

        /// <summary>
        /// The batch form is ordered by owner, name and line so the lines of several objects arrive
        /// grouped; the per-object form is ordered by line only.
        /// </summary>
        internal static string GetSourceSQL(DatabaseVersion pDatabaseVersion, SchemaObjectType objType, bool forBatch)
        {
            return GetInstance(pDatabaseVersion).GetSourceSQL(objType, forBatch);
        }

        /// <summary>
        /// Dependency rows from ALL_DEPENDENCIES. The marker is filled only for the per-object
        /// form.
        /// </summary>
        internal static string GetDependencySQL(DatabaseVersion pDatabaseVersion, SchemaObjectType objType, bool forBatch)
        {
            return GetInstance(pDatabaseVersion).GetDependencySQL(objType, forBatch);
        }

        /// <summary>
        /// A single statement that joins source lines with their object's ALL_OBJECTS row. It has
        /// no marker and no batch form.
        /// </summary>
        internal static string GetSourceAndBasicSQL(DatabaseVersion pDatabaseVersion, SchemaObjectType objType)
        {
            return GetInstance(pDatabaseVersion).GetSourceAndBasicSQL(objType);
        }

        /// <summary>
        /// Lists package methods from their leading ALL_ARGUMENTS rows. The batch form joins to the
        /// owning package and keeps the marker.
        /// </summary>
        internal static string GetAllPkgMethodBasicDetailsSQL(DatabaseVersion pDatabaseVersion, bool forBatch)
        {
            return GetInstance(pDatabaseVersion).GetAllPkgMethodBasicDetailsSQL(forBatch);
        }

        /// <summary>
        /// Lists every level-0 argument of package methods. The batch form joins to the owning
        /// package and keeps the marker.
        /// </summary>
        internal static string GetAllPkgMethodDetailsSQL(DatabaseVersion pDatabaseVersion, bool forBatch)
        {
            return GetInstance(pDatabaseVersion).GetAllPkgMethodDetailsSQL(forBatch);
        }

        /// <summary>
        /// Returns the per-method ALL_PROCEDURES rows, those with a PROCEDURE_NAME, for packages.
        /// </summary>
        internal static string GetPackageAuthIdSQL(DatabaseVersion pDatabaseVersion, bool forBatch)
        {
            return GetInstance(pDatabaseVersion).GetPackageAuthIdSQL(forBatch);
        }

        /// <summary>
        /// Arguments of one named package method with a given overload; the text binds :SCHEMA,
        /// :PACKAGENAME, :NAME and :OVERLOAD.
        /// </summary>
        internal static string GetPkgMethodDetailsSQL(DatabaseVersion pDatabaseVersion)
        {
            return GetInstance(pDatabaseVersion).GetPkgMethodDetailsSQL();
        }

        /// <summary>
        /// The same filter as GetPkgMethodDetailsSQL, but without the OVERLOAD and SEQUENCE
        /// columns.
        /// </summary>
        internal static string GetPkgMethodParameterDetailsSQL(DatabaseVersion pDatabaseVersion)
        {
            return GetInstance(pDatabaseVersion).GetPkgMethodParameterDetailsSQL();
        }

        /// <summary>
        /// When getBodyErros is true, the returned text also matches a second error type bound to
        /// :TYPE1.
        /// </summary>
        internal static string GetErrorsSQL(DatabaseVersion pDatabaseVersion, bool getBodyErros)
        {
            return GetInstance(pDatabaseVersion).GetErrorsSQL(getBodyErros);
        }

        /// <summary>
        /// bDebugFlagOnly selects the narrower debug-flag query. On 8i the result is an empty
        /// string, and on 9i both choices return the same query.
        /// </summary>
        internal static string GetCompilerFlagSQL(DatabaseVersion pDatabaseVersion, bool forBatch, bool bDebugFlagOnly)
        {
            return GetInstance(pDatabaseVersion).GetCompilerFlagSQL(forBatch, bDebugFlagOnly);
        }

        /// <summary>
        /// Trigger source lines for all triggers on tables of a type bound to :TYPE. The marker is
        /// left for the caller, and the text has no ORDER BY.
        /// </summary>
        internal static string GetTriggerSourceSQLBatch(DatabaseVersion pDatabaseVersion)
        {
            return GetInstance(pDatabaseVersion).GetTriggerSourceSQLBatch();
        }

        /// <summary>
        /// Trigger debug settings joined the same way as the trigger source query; the marker is
        /// left for the caller.
        /// </summary>
        internal static string GetTriggerDebugFlagSQLBatch(DatabaseVersion pDatabaseVersion)
        {
            return GetInstance(pDatabaseVersion).GetTriggerDebugFlagSQLBatch();
        }

        /// <summary>
        /// Default query set, used as-is for any member a release subclass does not override.
        /// Public methods read text only through the virtual ...PROP properties, so an override of
        /// a property changes every method that uses it. Where a subclass declares a same-named
        /// const or field instead, only its property override makes the new text reach these
        /// methods.
        /// </summary>
        class BaseSQLList
        {
			//Query for getting source errors
            protected const string SrcTypeErrorsSQL = "SELECT\tSEQUENCE, \r\n" +
                                                      "        LINE, \r\n" +
                                                      "        POSITION, \r\n" +
                                                      "        TEXT, \r\n" +
                                                      "        TYPE, \r\n" +
                                                      "        MESSAGE_NUMBER, \r\n" +
                                                      "        ATTRIBUTE \r\n" +
                                                      "FROM\t\tALL_ERRORS \r\n" +
                                                      "WHERE\t\tNAME = :NAME\r\n" +
                                                      "AND     ((TYPE = :TYPE) <ORCLAUSE>)\r\n" +
                                                      "AND     OWNER = :SCHEMA \r\n" +
                                                      "ORDER BY TYPE, SEQUENCE";
            
            /// <summary>
            /// Spliced in place of &lt;ORCLAUSE&gt; by GetErrorsSQL. It sits inside the outer
            /// parentheses, so the result reads ((TYPE = :TYPE) OR (TYPE = :TYPE1)) and the owner
            /// and name filters still apply to both types.
            /// </summary>
            protected const string SrcTypeErrorsOrClause = "OR (TYPE = :TYPE1)";

            /// <summary>
            /// Lists what an object references. The marker comes first in WHERE, and the fixed TYPE
            /// filter follows with AND, so any clause put in its place must be a complete
            /// condition.
            /// </summary>
            protected const string DependencySQL = "SELECT  OWNER,\r\n" +
                                                   "        NAME,\r\n" +
                                                   "        REFERENCED_OWNER,\r\n" +
                                                   "        REFERENCED_NAME,\r\n" +
                                                   "        REFERENCED_TYPE,\r\n" +
                                                   "        REFERENCED_LINK_NAME,\r\n" +
                                                   "        DEPENDENCY_TYPE\r\n" +
                                                   "FROM  \tALL_DEPENDENCIES \r\n" +
                                                   "WHERE   <WHERECLSMARKER>\r\n" +
                                                   "AND     TYPE = :TYPE  \r\n" +
                                                   "ORDER BY OWNER, NAME";
            /// <summary>
            /// Per-object filter for the dependency query; it adds binds :SCHEMA and :NAME to the
            /// :TYPE already in the query.
            /// </summary>
            protected const string DependencySQLWhereCls = "OWNER = :SCHEMA \r\n" +
                                                           "AND     NAME = :NAME";


            /// <summary>
            /// Full compiler settings from ALL_PLSQL_OBJECT_SETTINGS, including PLSQL_CCFLAGS and
            /// PLSCOPE_SETTINGS. SQLList10g and SQLList10gR2 override it with shorter column lists,
            /// and SQLList11g inherits this one.
            /// </summary>
            protected const string CompilerFlagSQL = "SELECT  OWNER,\r\n" +
                                                     "        NAME,\r\n" +
                                                     "        PLSQL_OPTIMIZE_LEVEL,\r\n" +
                                                     "        PLSQL_CODE_TYPE,\r\n" +
                                                     "        PLSQL_DEBUG,\r\n" +
                                                     "        PLSQL_WARNINGS,\r\n" +
                                                     "        NLS_LENGTH_SEMANTICS,\r\n" +
                                                     "        PLSQL_CCFLAGS,\r\n" +
                                                     "        PLSCOPE_SETTINGS  \r\n" +
                                                     "FROM  \tALL_PLSQL_OBJECT_SETTINGS\r\n" +
                                                     "WHERE   <WHERECLSMARKER>\r\n" +
                                                     "AND     TYPE = :TYPE  \r\n" +
                                                     "ORDER BY OWNER, NAME";

            /// <summary>
            /// Debug-only variant returned when bDebugFlagOnly is true. The 10g releases inherit
            /// it; SQLList11g adds PLSQL_OPTIMIZE_LEVEL, and 9i returns the compiler-flag query
            /// instead.
            /// </summary>
            protected const string DebugFlagSQL = "SELECT  OWNER,\r\n" +
                                                  "        NAME,\r\n" +
                                                  "        PLSQL_DEBUG\r\n" +
                                                  "FROM  \tALL_PLSQL_OBJECT_SETTINGS\r\n" +
                                                  "WHERE   <WHERECLSMARKER>\r\n" +
                                                  "AND     TYPE = :TYPE  \r\n" +
                                                  "ORDER BY OWNER, NAME";

            /// <summary>
            /// Finds each trigger through ALL_TRIGGERS, then keeps it only when its table's
            /// ALL_OBJECTS row has the type bound to :TYPE. SO.OWNER and SO.NAME are re-aliased so
            /// the columns read OWNER and NAME like in the non-trigger queries.
            /// </summary>
            protected const string TriggerDebugFlagSQL = "SELECT  SO.OWNER OWNER,\r\n" +
                                                         "          SO.NAME NAME,\r\n" +
                                                         "          PLSQL_DEBUG\r\n" +
                                                         "FROM  \tALL_PLSQL_OBJECT_SETTINGS SO, ALL_OBJECTS AO, ALL_TRIGGERS AT\r\n" +
                                                         "WHERE   <WHERECLSMARKER>\r\n" +
                                                         "AND     SO.OWNER = AT.OWNER\r\n" +
                                                         "AND     SO.NAME = AT.TRIGGER_NAME\r\n" +
                                                         "AND     SO.TYPE = 'TRIGGER'\r\n" +
                                                         "AND     AO.OWNER = AT.TABLE_OWNER\r\n" +
                                                         "AND     AO.OBJECT_NAME = AT.TABLE_NAME\r\n" +
                                                         "AND     AO.OBJECT_TYPE = :TYPE\r\n" +
                                                         "ORDER BY OWNER, NAME";
            
            /// <summary>
            /// Per-object filter for the compiler-flag queries. The 9i lists replace it because
            /// ALL_STORED_SETTINGS names its column OBJECT_NAME.
            /// </summary>
            protected const string CompilerFlagSQLWhereCls = "OWNER = :SCHEMA \r\n" +
                                                             "AND     NAME = :NAME";

			/// <summary>
			/// Level-0 arguments of a top-level procedure or function. PACKAGE_NAME IS NULL
			/// excludes package members that share the name. GetParameterDetailsSQL appends the
			/// ORDER BY clause after this text, so it must end without one.
			/// </summary>
			protected string _SrcTypeParameterDetailsSQL  = "SELECT  OWNER,\r\n" +
                                                        "        OBJECT_NAME NAME,\r\n" +
                                                        "        SEQUENCE,\r\n" +
                                                        "        POSITION, \r\n" +
                                                        "        ARGUMENT_NAME, \r\n" +
                                                        "        DATA_TYPE, \r\n" +
														"        PLS_TYPE, \r\n" +
														"        IN_OUT, \r\n" +
														"        TYPE_NAME, \r\n" +
														"        TYPE_SUBNAME, \r\n" +
														"        TYPE_OWNER\r\n" +
														"FROM\t\tALL_ARGUMENTS AO \r\n" +
														"WHERE\t\t" + WHERECLAUSEMARKER + "\r\n" +
														"AND     DATA_LEVEL = 0 \r\n" +
                                                        "AND     PACKAGE_NAME IS NULL";

            // added on 4th Sep for performance
            protected string _SrcTypeParameterDetailsSQLBatch = "SELECT  AA.OWNER,\r\n" +
                                        "        AA.OBJECT_NAME NAME,\r\n" +
                                        "        SEQUENCE,\r\n" +
                                        "        POSITION, \r\n" +
                                        "        ARGUMENT_NAME, \r\n" +
                                        "        DATA_TYPE, \r\n" +
                                        "        PLS_TYPE, \r\n" +
                                        "        IN_OUT, \r\n" +
                                        "        TYPE_NAME, \r\n" +
                                        "        TYPE_SUBNAME, \r\n" +
                                        "        TYPE_OWNER\r\n" +
                                        "FROM\t\tALL_ARGUMENTS AA, ALL_PROCEDURES AO\r\n" +
                                        "WHERE\t\t" + WHERECLAUSEMARKER + "\r\n" +
                                        "AND     DATA_LEVEL = 0 \r\n" +
                                        "AND     PACKAGE_NAME IS NULL \r\n" +
                                        "AND     AA.OBJECT_NAME = AO.OBJECT_NAME\r\n" +
                                        "AND     AA.OWNER = AO.OWNER\r\n" +
                                        "AND     AO.OBJECT_TYPE = :TYPE ";

            /// <summary>
            /// Read by GetParameterDetailsSQL for the per-object form. SQLList9iR1 overrides it
            /// with a query that matches PACKAGE_NAME to OBJECT_NAME instead of IS NULL.
            /// </summary>
            protected virtual string SrcTypeParameterDetailsSQLPROP
            {
              get {return _SrcTypeParameterDetailsSQL;}
            }

            /// <summary>
            /// Read by GetParameterDetailsSQL for the batch form. The base text joins
            /// ALL_PROCEDURES, SQLList10g and SQLList10gR2 swap in an ALL_OBJECTS join, and
            /// SQLList9iR1 drops the join and the :TYPE bind.
            /// </summary>
            protected virtual string SrcTypeParameterDetailsSQLBatchPROP
            {
                get { return _SrcTypeParameterDetailsSQLBatch;}
            }
            
            // newly added for version specific prop for batch operations
            protected string SrcTypeParamIndOrderClause = "ORDER BY SEQUENCE, POSITION";
            /// <summary>
            /// The batch ordering starts with OWNER and NAME, so all rows of one object are
            /// contiguous, and SEQUENCE, POSITION keep each object's arguments in declaration
            /// order.
            /// </summary>
            protected string SrcTypeParamBatOrderClause = "ORDER BY OWNER, NAME, SEQUENCE, POSITION";
            /// <summary>
            /// Replaces the marker in the per-object parameter query; it adds the binds :NAME and
            /// :SCHEMA.
            /// </summary>
            protected string SrcTypeParamWhereClause = "OBJECT_NAME = :NAME \r\n" +
                                                       "AND     OWNER = :SCHEMA";

            /// <summary>
            /// Exposes the per-object parameter ordering, ORDER BY SEQUENCE, POSITION, as an
            /// overridable property.
            /// </summary>
            protected virtual string SrcTypeParamIndOrderClausePROP
            {
                get { return SrcTypeParamIndOrderClause; }
            }

            /// <summary>
            /// Appended after a newline to the batch parameter query by GetParameterDetailsSQL.
            /// </summary>
            protected virtual string SrcTypeParamBatOrderClausePROP
            {
                get { return SrcTypeParamBatOrderClause; }
            }

            /// <summary>
            /// Substituted for the marker only on the per-object path of GetParameterDetailsSQL.
            /// </summary>
            protected virtual string SrcTypeParamWhereClausePROP
            {
                get { return SrcTypeParamWhereClause; }
            }

            /// <summary>
            /// Reads PIPELINED and AUTHID for top-level units. PROCEDURE_NAME IS NULL keeps only
            /// the unit's own row, not rows for methods inside packages. SQLList9iR1 overrides it
            /// to match PROCEDURE_NAME = OBJECT_NAME instead.
            /// </summary>
            protected string _SrcTypeAuthIdSQL = "SELECT  OBJECT_NAME NAME,\r\n" +
                                         "        OWNER,\r\n" +
                                         "        PIPELINED, \r\n" +
                                         "        AUTHID \r\n" +
                                  "FROM    ALL_PROCEDURES \r\n" +
                                  "WHERE\t\t" + WHERECLAUSEMARKER + "\r\n" +
                                  "AND     PROCEDURE_NAME IS NULL";

            /// <summary>
            /// Read by GetAuthIdSQL, which fills the marker only when forBatch is false.
            /// </summary>
            protected virtual string SrcTypeAuthIdSQLPROP
            {
                get { return _SrcTypeAuthIdSQL; }
            }

            /// <summary>
            /// Per-object filter shared by GetAuthIdSQL and GetPackageAuthIdSQL, since both read
            /// ALL_PROCEDURES with the same column names.
            /// </summary>
            protected string SrcTypeAuthIdWhereClause = "OBJECT_NAME = :NAME \r\n" +
                                                        "AND     OWNER = :SCHEMA";
            /// <summary>
            /// Changing this property changes both the unit and the package auth-id queries.
            /// </summary>
            protected virtual string SrcTypeAuthIdWhereClausePROP
            {
                get { return SrcTypeAuthIdWhereClause; }
            }

            /// <summary>
            /// Joins ALL_OBJECTS to ALL_PROCEDURES with Oracle (+) outer joins, so an object with
            /// no ALL_PROCEDURES row still returns, with NULL PIPELINED and AUTHID. The
            /// PROCEDURE_NAME IS NULL test keeps both that null row and the unit's own top-level
            /// row.
            /// </summary>
            protected string _SrcTypeFuncProcBasicPropertiesSQL =
                                 "SELECT  AO.OWNER,\r\n" +
                                         "        AO.OBJECT_NAME NAME, \r\n" +
                                         "        CREATED, \r\n" +
										 "\t\t\t\tLAST_DDL_TIME, \r\n" +
										 "        STATUS,\r\n" +
                                         "        PIPELINED,\r\n" +
                                         "        AUTHID \r\n" +
								  "FROM\t\tALL_OBJECTS AO, ALL_PROCEDURES AP\r\n" +
								  "WHERE\t\t" + WHERECLAUSEMARKER + "\r\n" +
                                  "AND     AO.OBJECT_TYPE = :TYPE\r\n" +
                                  "AND     AO.OBJECT_NAME = AP.OBJECT_NAME(+)\r\n" +
                                  "AND     AO.OWNER = AP.OWNER(+)\r\n" +
                                  "AND     AP.PROCEDURE_NAME IS NULL ";

            /// <summary>
            /// SQLList9iR1 overrides this with a test that also accepts PROCEDURE_NAME equal to the
            /// object name.
            /// </summary>
            protected virtual string SrcTypeFuncProcBasicPropertiesSQLPROP
            {
                get {return _SrcTypeFuncProcBasicPropertiesSQL ;}
            }

            /// <summary>
            /// Appended directly after the batch basic-properties query. It works because that
            /// query ends in ":TYPE " with a trailing space, giving "... = :TYPE ORDER BY OWNER,
            /// NAME".
            /// </summary>
            protected string SrcTypeBasicBatOrderClause = "ORDER BY OWNER, NAME";
            /// <summary>
            /// Both columns are qualified with AO because the basic-properties queries alias
            /// ALL_OBJECTS as AO. GetBasicPropertiesAndDebugFlagsSQL reuses this filter too.
            /// </summary>
            protected string SrcTypeBasicWhereClause = "AO.OBJECT_NAME = :NAME \r\n" +
                                                       "AND     AO.OWNER = :SCHEMA";
            /// <summary>
            /// Queue filter without an alias, matching the unaliased ALL_QUEUES query.
            /// </summary>
            protected string SrcQueueTypeBasicWhereClause = "NAME = :NAME \r\n" +
                                                       "AND     OWNER = :SCHEMA";
            /// <summary>
            /// ALL_QUEUES has no CREATED, LAST_DDL_TIME or STATUS, so the query selects NULL and
            /// 'VALID' under those names to give the same columns the other property readers
            /// expect. Its first two columns come as NAME, OWNER, the reverse of the ALL_OBJECTS
            /// queries.
            /// </summary>
            protected string SrcQueueTypeBasicPropertiesSQL = "SELECT  NAME,\r\n" +
                                                     "        OWNER,\r\n" +
                                                     "        NULL CREATED,\r\n" +
                                                     "        NULL LAST_DDL_TIME,\r\n" +
                                                     "        'VALID' STATUS \r\n" +
                                              "FROM    ALL_QUEUES\r\n" +
                                              "WHERE   " + WHERECLAUSEMARKER;

            /// <summary>
            /// Used only by the batch branch of GetBasicPropertiesSQL.
            /// </summary>
            protected virtual string SrcTypeBasicBatOrderClausePROP
            {
                get { return SrcTypeBasicBatOrderClause; }
            }

            /// <summary>
            /// Also used by GetPropertiesSQL for every type other than queue and synonym.
            /// </summary>
            protected virtual string SrcTypeBasicWhereClausePROP
            {
                get { return SrcTypeBasicWhereClause; }
            }

            /// <summary>
            /// Used only by the queue branch of GetPropertiesSQL.
            /// </summary>
            protected virtual string SrcQueueTypeBasicWhereClausePROP
            {
                get { return SrcQueueTypeBasicWhereClause; }
            }
            
            /// <summary>
            /// Used only by the queue branch of GetPropertiesSQL, before its marker is replaced.
            /// </summary>
            protected virtual string SrcQueueTypeBasicPropertiesSQLPROP
            {
                get { return SrcQueueTypeBasicPropertiesSQL; }
            }


            /// <summary>
            /// Basic properties of one or more objects of the type bound to :TYPE. It ends with a
            /// trailing space so an ORDER BY can be appended without a separator.
            /// </summary>
            protected string SrcTypeBasicPropertiesSQL = "SELECT  AO.OWNER,\r\n" +
                                                 "        AO.OBJECT_NAME NAME, \r\n" +
                                                 "        CREATED, \r\n" +
                                                 "        LAST_DDL_TIME, \r\n" +
                                                 "        STATUS\r\n" +
                                                  "FROM    ALL_OBJECTS AO\r\n" +
                                                  "WHERE   <WHERECLSMARKER>\r\n" +
                                                  "AND     OBJECT_TYPE = :TYPE ";

            /// <summary>
            /// UNION ALL of two six-column halves. The first half carries ALL_OBJECTS properties
            /// with a NULL PLSQL_DEBUG. The second carries only PLSQL_DEBUG from
            /// ALL_PLSQL_OBJECT_SETTINGS and spells out its own OWNER, NAME and TYPE filter,
            /// because the marker's AO.OBJECT_NAME does not fit that view, which has NAME. Both
            /// halves must keep the same column count and order.
            /// </summary>
            protected string _SrcTypeBasicPropertiesAndDebugFlagsSQL = "SELECT  AO.OWNER,\r\n" +
                                                 "        AO.OBJECT_NAME NAME, \r\n" +
                                                 "        CREATED, \r\n" +
                                                 "        LAST_DDL_TIME, \r\n" +
                                                 "        STATUS,\r\n" +
                                                 "        NULL PLSQL_DEBUG\r\n" +
                                                  "FROM    ALL_OBJECTS AO\r\n" +
                                                  "WHERE   <WHERECLSMARKER>\r\n" +
                                                  "AND     AO.OBJECT_TYPE = :TYPE \r\n" +
                                                 "UNION ALL\r\n" +
                                                 "SELECT  NULL,\r\n" +
                                                        "        NULL, \r\n" +
                                                        "        NULL, \r\n" +
                                                        "        NULL, \r\n" +
                                                        "        NULL,\r\n" +
                                                        "        PLSQL_DEBUG\r\n" +
                                                "FROM   ALL_PLSQL_OBJECT_SETTINGS AO\r\n" +
                                                "WHERE  OWNER = :SCHEMA \r\n" +
                                                "AND    NAME = :NAME\r\n" +
                                                "AND    AO.TYPE = :TYPE ";

            /// <summary>
            /// Read by GetBasicPropertiesSQL and by the default branch of GetPropertiesSQL.
            /// </summary>
            protected virtual string SrcTypeBasicPropertiesSQLPROP
            {
                get { return SrcTypeBasicPropertiesSQL; }
            }

            /// <summary>
            /// Read by GetBasicPropertiesAndDebugFlagsSQL. SQLList9iR1, SQLList9iR2 and SQLList11g
            /// override it with seven-column versions.
            /// </summary>
            protected virtual string SrcTypeBasicPropertiesAndDebugFlagsSQLPROP
            {
                get { return _SrcTypeBasicPropertiesAndDebugFlagsSQL; }
            }

            /// <summary>
            /// ALL_SYNONYMS has no creation or status columns, so NULLs and 'VALID' stand in under
            /// the usual names. The first column keeps the name SYNONYM_NAME, not NAME, and the
            /// filter is written in full, so GetPropertiesSQL does no marker replacement for it.
            /// </summary>
            protected string SynonymBasicPropertiesSQL = "SELECT  SYNONYM_NAME,\r\n" +
                                                           "        OWNER,\r\n" +
                                                           "        NULL CREATED,\r\n" +
                                                           "        NULL LAST_DDL_TIME,\r\n" +
                                                           "        'VALID' STATUS \r\n" +
                                                            "FROM    ALL_SYNONYMS\r\n" +
                                                            "WHERE   SYNONYM_NAME = :NAME \r\n" +
                                                            "AND     OWNER = :SCHEMA" ;

            /// <summary>
            /// Returned unchanged by the synonym branch of GetPropertiesSQL.
            /// </summary>
            protected virtual string SynonymBasicPropertiesSQLPROP
            {
                get { return SynonymBasicPropertiesSQL; }
            }


            /// <summary>
            /// Source lines of objects of the type bound to :TYPE. GetSourceSQL appends the ORDER
            /// BY directly, which relies on the trailing space after :TYPE.
            /// </summary>
            protected string SrcTypeSourceTextSQL = "SELECT  OWNER,\r\n" +
                                                   "        NAME,\r\n" +
                                                   "        LINE,\r\n" +
                                                   "        TEXT \r\n" +
                                             "FROM    ALL_SOURCE \r\n" +
                                             "WHERE   <WHERECLSMARKER>\r\n" +
                                             "AND     TYPE = :TYPE ";

            /// <summary>
            /// Source lines of every trigger whose table has the ALL_OBJECTS type bound to :TYPE.
            /// The joins go trigger to ALL_TRIGGERS to its table, and SO.TYPE = 'TRIGGER' keeps
            /// only trigger source. There is no ORDER BY, so row order is not fixed by this text.
            /// </summary>
            protected string TriggerSourceTextSQL = "SELECT  SO.OWNER OWNER,\r\n" +
                                                      "          SO.NAME NAME,\r\n" +
                                                      "          LINE,\r\n" +
                                                      "          TEXT \r\n" +
                                                      "FROM    ALL_SOURCE SO, ALL_OBJECTS AO, ALL_TRIGGERS AT\r\n" +
                                                      "WHERE   <WHERECLSMARKER>\r\n" +
                                                      "AND     SO.OWNER = AT.OWNER\r\n" +
                                                      "AND     SO.NAME = AT.TRIGGER_NAME\r\n" +
                                                      "AND     AO.OWNER = AT.TABLE_OWNER\r\n" +
                                                      "AND     AO.OBJECT_NAME = AT.TABLE_NAME\r\n" +
                                                      "AND     AO.OBJECT_TYPE = :TYPE\r\n" +
                                                      "AND     SO.TYPE = 'TRIGGER'";

            /// <summary>
            /// Read by GetSourceSQL on both paths before the order clause is appended.
            /// </summary>
            protected virtual string SrcTypeSourceTextSQLPROP
            {
                get{ return SrcTypeSourceTextSQL;}
            }

            /// <summary>
            /// Returned as-is by GetTriggerSourceSQLBatch.
            /// </summary>
            protected virtual string TriggerSourceTextSQLPROP
            {
                get { return TriggerSourceTextSQL; }
            }
            
            /// <summary>
            /// Per-object ordering. One object's lines need only LINE to come back in order.
            /// </summary>
            protected string SrcTypeSourceIndOrderClause = "ORDER BY LINE";
            /// <summary>
            /// Batch ordering. OWNER and NAME first keep each object's lines contiguous, and LINE
            /// then puts them in order.
            /// </summary>
            protected string SrcTypeSourceBatOrderClause = "ORDER BY OWNER, NAME, LINE";
            /// <summary>
            /// Unqualified because the ALL_SOURCE query reads a single table.
            /// </summary>
            protected string SrcTypeSourceWhereClause = "NAME = :NAME \r\n" +
                                                         "AND     OWNER = :SCHEMA";

            /// <summary>
            /// Appended by GetSourceSQL before the marker is replaced.
            /// </summary>
            protected virtual string SrcTypeSourceIndOrderClausePROP
            {
                get{return SrcTypeSourceIndOrderClause;}
            }

            /// <summary>
            /// Appended by GetSourceSQL on the batch path, where the marker stays.
            /// </summary>
            protected virtual string SrcTypeSourceBatOrderClausePROP
            {
                get { return SrcTypeSourceBatOrderClause; }
            }

            /// <summary>
            /// Substituted for the marker only on the per-object path of GetSourceSQL.
            /// </summary>
            protected virtual string SrcTypeSourceWhereClausePROP
            {
                get{return SrcTypeSourceWhereClause;}
            }

            /// <summary>
            /// One row per source line, each repeating the object's CREATED, LAST_DDL_TIME and
            /// STATUS, so the source and basic properties arrive in one round trip. ASR.TYPE =
            /// AO.OBJECT_TYPE ties the source to the same object kind as :TYPE. The filter is
            /// fixed, so there is no batch form.
            /// </summary>
            protected string SrcTypeSourceWithBasicSQL = "SELECT\tAO.OWNER,\r\n" +
                                                        "        AO.OBJECT_NAME NAME,\r\n" +
                                                        "        CREATED, \r\n" +
                                                        "        LAST_DDL_TIME, \r\n" +
                                                        "        STATUS, \r\n" +
                                                        "        TEXT \r\n" +
													"FROM\t\tALL_SOURCE ASR, \r\n" +
                                                        "        ALL_OBJECTS AO\r\n" +
													"WHERE\t\tASR.NAME = :NAME\r\n" +
                                                    "AND     ASR.OWNER = :SCHEMA \r\n" +
                                                    "AND     AO.OBJECT_TYPE = :TYPE\r\n" +
													"AND     AO.OBJECT_NAME = ASR.NAME\r\n" +
													"AND     AO.OWNER = ASR.OWNER\r\n" +
													"AND     ASR.TYPE = AO.OBJECT_TYPE\r\n" +
                                                    "ORDER BY LINE";

            /// <summary>
            /// Returned unchanged by GetSourceAndBasicSQL.
            /// </summary>
            protected virtual string SrcTypeSourceWithBasicSQLPROP
            {
                get { return SrcTypeSourceWithBasicSQL; }
            }
            /// <summary>
            /// Overridden by SQLList8i, SQLList9iR1 and SQLList9iR2 to select five columns without
            /// MESSAGE_NUMBER and ATTRIBUTE.
            /// </summary>
            protected virtual string SrcTypeErrorsSQLPROP
            {
                get { return SrcTypeErrorsSQL; }
            }
            /// <summary>
            /// Text that GetErrorsSQL puts in place of &lt;ORCLAUSE&gt; when the second error type
            /// is wanted.
            /// </summary>
            protected virtual string SrcTypeErrorsOrClausePROP
            {
                get { return SrcTypeErrorsOrClause; }
            }
            /// <summary>
            /// Read by GetDependencySQL; no release subclass overrides it.
            /// </summary>
            protected virtual string DependencySQLPROP
            {
                get { return DependencySQL; }
            }
            /// <summary>
            /// Substituted by GetDependencySQL only on the per-object path.
            /// </summary>
            protected virtual string DependencySQLWhereClsPROP
            {
                get { return DependencySQLWhereCls; }
            }
            /// <summary>
            /// Overridden by SQLList9iR1, SQLList9iR2, SQLList10g and SQLList10gR2. SQLList11g uses
            /// the base text.
            /// </summary>
            protected virtual string CompilerFlagSQLPROP
            {
                get { return CompilerFlagSQL; }
            }
            /// <summary>
            /// Chosen over CompilerFlagSQLPROP when bDebugFlagOnly is true. The 9i lists return
            /// their compiler-flag query here, so the flag makes no difference there.
            /// </summary>
            protected virtual string DebugFlagSQLPROP
            {
                get { return DebugFlagSQL; }
            }
            /// <summary>
            /// Returned by GetTriggerDebugFlagSQLBatch. SQLList9iR1, SQLList9iR2 and SQLList11g
            /// override it.
            /// </summary>
            protected virtual string TriggerDebugFlagSQLPROP
            {
                get { return TriggerDebugFlagSQL; }
            }
            /// <summary>
            /// Used for both the debug-only and the full compiler-flag text, since both read the
            /// same view and columns.
            /// </summary>
            protected virtual string CompilerFlagSQLWhereClsPROP
            {
                get { return CompilerFlagSQLWhereCls; }
            }


            /// <summary>
            /// Lists package methods without reading every argument. SEQUENCE IN (0,1) keeps only
            /// the leading rows of each method, and DATA_LEVEL = 0 skips nested attribute rows.
            /// Each method can still return more than one row, so a reader should group by
            /// OBJECT_NAME and OVERLOAD.
            /// </summary>
            protected const string SrcTypeAllPkgMethodBasicDetailsSQL = "SELECT\tOWNER,\r\n" +
                                                      "        PACKAGE_NAME NAME,\r\n" +
                                                      "        OBJECT_NAME, \r\n" +
                                                      "        OVERLOAD, \r\n" +
                                                      "        POSITION, \r\n" +
                                                      "        SEQUENCE \r\n" +
                                                "FROM\t  ALL_ARGUMENTS AA\r\n" +
                                                "WHERE\t  " + WHERECLAUSEMARKER + "\r\n" +
                                                "AND     PACKAGE_NAME IS NOT NULL\r\n" +
                                                "AND     DATA_LEVEL = 0\r\n" +
                                                "AND SEQUENCE IN (0,1)";

            /// <summary>
            /// Every level-0 argument row of the package's methods, with OVERLOAD to tell
            /// same-named methods apart. It has no ORDER BY, so the rows come in no fixed order.
            /// </summary>
            protected const string SrcTypeAllPkgMethodDetailsSQL = "SELECT\tOWNER,\r\n" +
                                                      "        PACKAGE_NAME NAME,\r\n" +
                                                      "        OBJECT_NAME, \r\n" +
                                                      "        OVERLOAD, \r\n" +
                                                      "        ARGUMENT_NAME, \r\n" +
                                                      "        PLS_TYPE, \r\n" +
													  "        POSITION, \r\n" +
													  "        SEQUENCE, \r\n" +
													  "        DATA_TYPE, \r\n" +
                                                      "        IN_OUT, \r\n" +
                                                      "        TYPE_NAME, \r\n" +
                                                      "        TYPE_SUBNAME, \r\n" +
                                                      "        TYPE_OWNER \r\n" +
                                                "FROM\t  ALL_ARGUMENTS AA\r\n" +
                                                "WHERE\t  " + WHERECLAUSEMARKER + "\r\n" +
                                                "AND     PACKAGE_NAME IS NOT NULL\r\n" +
                                                "AND     DATA_LEVEL = 0";

            // for batch we need join whereas not for individual method
            // that's the only difference
            protected const string SrcTypeAllPkgMethodDetailsSQLBatch = "SELECT AA.OWNER,\r\n" +
                                                      "        AA.PACKAGE_NAME NAME,\r\n" +
                                                      "        AA.OBJECT_NAME, \r\n" +
                                                      "        AA.OVERLOAD, \r\n" +
                                                      "        AA.ARGUMENT_NAME, \r\n" +
                                                      "        AA.PLS_TYPE, \r\n" +
													  "        AA.POSITION, \r\n" +
													  "        AA.SEQUENCE, \r\n" +
													  "        AA.DATA_TYPE, \r\n" +
                                                      "        AA.IN_OUT, \r\n" +
                                                      "        AA.TYPE_NAME, \r\n" +
                                                      "        AA.TYPE_SUBNAME, \r\n" +
                                                      "        AA.TYPE_OWNER \r\n" +
												"FROM\t  ALL_OBJECTS AO, ALL_ARGUMENTS AA\r\n" +
												"WHERE\t  " + WHERECLAUSEMARKER + "\r\n" +
                                                "AND     AA.DATA_LEVEL = 0\r\n" +
                                                "AND     AO.OBJECT_NAME = AA.PACKAGE_NAME\r\n" +
                                                "AND     AO.OWNER = AA.OWNER\r\n" +
                                                "AND     AO.OBJECT_TYPE = 'PACKAGE'";

            // for batch we need join whereas not for individual method
            // that's the only difference
            protected const string SrcTypeAllPkgMethodBasicDetailsSQLBatch = "SELECT AA.OWNER,\r\n" +
                                                      "        AA.PACKAGE_NAME NAME,\r\n" +
                                                      "        AA.OBJECT_NAME, \r\n" +
                                                      "        AA.OVERLOAD, \r\n" +
                                                      "        AA.POSITION, \r\n" +
                                                      "        AA.SEQUENCE\r\n" +
                                                "FROM\t  ALL_OBJECTS AO, ALL_ARGUMENTS AA\r\n" +
                                                "WHERE\t  " + WHERECLAUSEMARKER + "\r\n" +
                                                "AND     AA.DATA_LEVEL = 0\r\n" +
                                                "AND     AO.OBJECT_NAME = AA.PACKAGE_NAME\r\n" +
                                                "AND     AO.OWNER = AA.OWNER\r\n" +
                                                "AND     AO.OBJECT_TYPE = 'PACKAGE'\r\n" +
                                                "AND     AA.SEQUENCE IN (0,1)";
                
            /// <summary>
            /// Used on the per-object path of GetAllPkgMethodBasicDetailsSQL. SQLList9iR1 overrides
            /// it with an ALL_OBJECTS join.
            /// </summary>
            protected virtual string SrcTypeAllPkgMethodBasicDetailsSQLPROP
            {
                get { return SrcTypeAllPkgMethodBasicDetailsSQL; }
            }
            /// <summary>
            /// Used on the per-object path of GetAllPkgMethodDetailsSQL. SQLList9iR1 overrides it
            /// with an ALL_OBJECTS join.
            /// </summary>
            protected virtual string SrcTypeAllPkgMethodDetailsSQLPROP
            {
                get { return SrcTypeAllPkgMethodDetailsSQL; }
            }
            /// <summary>
            /// Batch text for all package-method arguments. SQLList11g overrides it to join
            /// ALL_PROCEDURES per method and overload.
            /// </summary>
            protected virtual string SrcTypeAllPkgMethodDetailsSQLBatchPROP
            {
                get { return SrcTypeAllPkgMethodDetailsSQLBatch; }
            }
            /// <summary>
            /// Batch text for the method list. SQLList11g overrides it with the ALL_PROCEDURES
            /// join.
            /// </summary>
            protected virtual string SrcTypeAllPkgMethodBasicDetailsSQLBatchPROP
            {
                get { return SrcTypeAllPkgMethodBasicDetailsSQLBatch; }
            }

            /// <summary>
            /// Owner is qualified with AA so the clause also works in the 9iR1 variants, where
            /// ALL_OBJECTS AO is joined and has its own OWNER; PACKAGE_NAME exists only in
            /// ALL_ARGUMENTS.
            /// </summary>
            protected const string SrcTypeAllPkgMethodWhereClause = "AA.OWNER = :SCHEMA \r\n" +
                                                             "AND \t\tPACKAGE_NAME = :NAME";
            /// <summary>
            /// Filled into both per-object package-method queries; the batch forms never read it.
            /// </summary>
            protected virtual string SrcTypeAllPkgMethodWhereClausePROP
            {
                get{return SrcTypeAllPkgMethodWhereClause;}
            }

			/// <summary>
			/// One row per package member from ALL_PROCEDURES. PROCEDURE_NAME IS NOT NULL excludes
			/// the package's own row, which the top-level auth-id query keeps.
			/// </summary>
			protected string SrcTypePkgAuthIdSQL = "SELECT  OBJECT_NAME NAME,\r\n" +
                                         "        OWNER,\r\n" +
                                         "        PROCEDURE_NAME,\r\n" +
                                         "        AUTHID,\r\n" +
                                         "        PIPELINED \r\n" +
                                  "FROM    ALL_PROCEDURES \r\n" +
                                  "WHERE\t\t" + WHERECLAUSEMARKER + "\r\n" +
                                  "AND     PROCEDURE_NAME IS NOT NULL ";
            /// <summary>
            /// Read by GetPackageAuthIdSQL, which fills the marker with the shared auth-id filter
            /// when forBatch is false.
            /// </summary>
            protected virtual string SrcTypePkgAuthIdSQLPROP
            {
                get{return SrcTypePkgAuthIdSQL;}
            }

			/// <summary>
			/// PIPELINED flag of one method in one package, selected by :NAME, :SCHEMA and
			/// :METHODNAME.
			/// </summary>
			protected const string PkgMthdPipelinedSQL = "SELECT  OBJECT_NAME NAME,\r\n" +
                                           "        PROCEDURE_NAME,\r\n" +
                                           "        OWNER,\r\n" +
                                           "        PIPELINED\r\n" +
									 "from    ALL_PROCEDURES\r\n" +
                                     "WHERE\t\tOBJECT_NAME = :NAME\r\n" +
                                     "AND     OWNER = :SCHEMA\r\n" +
                                     "AND     PROCEDURE_NAME = :METHODNAME";
            /// <summary>
            /// Exposes the single-method PIPELINED query; no Get...SQL method in this class returns
            /// it.
            /// </summary>
            protected virtual string PkgMthdPipelinedSQLPROP
            {
                get{return PkgMthdPipelinedSQL;}
            }

			/// <summary>
			/// Arguments of one package method. (OVERLOAD = :OVERLOAD OR OVERLOAD IS NULL) also
			/// accepts a method that is not overloaded, whose OVERLOAD column is NULL. Binding the
			/// overload to NULL makes the equality unknown, so only rows with a NULL overload
			/// match.
			/// </summary>
			protected const string PackageMethodDetailsSQL = "SELECT  OBJECT_NAME, \r\n" +
                                               "        OVERLOAD, \r\n" +
                                               "        ARGUMENT_NAME, \r\n" +
                                               "        PLS_TYPE, \r\n" +
											   "        POSITION,\r\n" +
											   "        SEQUENCE, \r\n" +
											   "        DATA_TYPE, \r\n" +
											   "        IN_OUT, \r\n" +
												"\t\t\t\tTYPE_NAME, \r\n" +
                                               "        TYPE_SUBNAME, \r\n" +
                                               "        TYPE_OWNER \r\n" +
												"FROM\t\tALL_ARGUMENTS \r\n" +
												"WHERE\t\tOWNER = :SCHEMA\r\n" +
                                                "AND     PACKAGE_NAME = :PACKAGENAME\r\n" +
												"AND\t\t\tOBJECT_NAME = :NAME\r\n" +
                                                "AND     (OVERLOAD = :OVERLOAD OR OVERLOAD IS NULL)";
            /// <summary>
            /// Returned unchanged by GetPkgMethodDetailsSQL.
            /// </summary>
            protected virtual string PackageMethodDetailsSQLPROP
            {
                get{return PackageMethodDetailsSQL;}
            }

            /// <summary>
            /// Same filter as PackageMethodDetailsSQL but without OVERLOAD and SEQUENCE in the
            /// select list. A reader needing argument order relies on POSITION.
            /// </summary>
            protected const string PackageMethodParameterDetailsSQL = "SELECT  OBJECT_NAME, \r\n" +
                                               "        ARGUMENT_NAME, \r\n" +
                                               "        PLS_TYPE, \r\n" +
											   "        POSITION, \r\n" +
											   "        DATA_TYPE, \r\n" +
											   "        IN_OUT, \r\n" +
												"\t\t\t\tTYPE_NAME, \r\n" +
                                               "        TYPE_SUBNAME, \r\n" +
                                               "        TYPE_OWNER \r\n" +
												"FROM\t\tALL_ARGUMENTS \r\n" +
												"WHERE\t\tOWNER = :SCHEMA\r\n" +
                                                "AND     PACKAGE_NAME = :PACKAGENAME\r\n" +
												"AND\t\t\tOBJECT_NAME = :NAME\r\n" +
                                                "AND     (OVERLOAD = :OVERLOAD OR OVERLOAD IS NULL)";
            /// <summary>
            /// Returned unchanged by GetPkgMethodParameterDetailsSQL.
            /// </summary>
            protected virtual string PackageMethodParameterDetailsSQLPROP
            {
                get{return PackageMethodParameterDetailsSQL;}
            }

			/// <summary>
			/// Batch path: the batch query, a newline, then ORDER BY OWNER, NAME, SEQUENCE,
			/// POSITION, with the marker and :TYPE left for the caller. Per-object path: the
			/// single-object query, a newline and ORDER BY SEQUENCE, POSITION; then the marker
			/// becomes "OBJECT_NAME = :NAME AND OWNER = :SCHEMA". The ORDER BY is appended before
			/// the Replace, which is harmless since the order clause has no marker.
			/// </summary>
			internal virtual string GetParameterDetailsSQL(bool forBatch)
            {
                // The initial value is kept only on the per-object path; the batch branch replaces
                // it.
                string sSQLStatement = SrcTypeParameterDetailsSQLPROP;
                // if batch operation then PROPERTY should be different as dependent on DATA_LEVEL, OWNER and PACKAGE_NAME columns
                if(forBatch)
                {
                    sSQLStatement = SrcTypeParameterDetailsSQLBatchPROP + "\r\n" + SrcTypeParamBatOrderClausePROP;
                }
                else
                {
                    sSQLStatement = sSQLStatement + "\r\n" + this.SrcTypeParamIndOrderClause;
                    sSQLStatement = sSQLStatement.Replace(WHERECLAUSEMARKER, SrcTypeParamWhereClausePROP);
                }
                return sSQLStatement;
            }
            
            /// <summary>
            /// Only the per-object form gets the marker filled, with OBJECT_NAME and OWNER binds.
            /// The batch form is returned with the token still in its WHERE.
            /// </summary>
            internal virtual string GetAuthIdSQL(bool forBatch)
            {
                string sSQLStatement = SrcTypeAuthIdSQLPROP;
                if(!forBatch)
                    sSQLStatement = sSQLStatement.Replace(WHERECLAUSEMARKER, SrcTypeAuthIdWhereClausePROP);
                return sSQLStatement;
            }

            /// <summary>
            /// No marker to fill; the query already names all its binds.
            /// </summary>
            internal virtual string GetPkgMethodDetailsSQL()
            {
                return PackageMethodDetailsSQLPROP;
            }

            /// <summary>
            /// No marker to fill; the query already names all its binds.
            /// </summary>
            internal virtual string GetPkgMethodParameterDetailsSQL()
            {
                return PackageMethodParameterDetailsSQLPROP;
            }

            /// <summary>
            /// Reuses the top-level auth-id filter. Its columns, OBJECT_NAME and OWNER, exist in
            /// ALL_PROCEDURES for package members too.
            /// </summary>
            internal virtual string GetPackageAuthIdSQL(bool forBatch)
            {
                string sSQLStatement = SrcTypePkgAuthIdSQLPROP;
                if (!forBatch)
                    sSQLStatement = sSQLStatement.Replace(WHERECLAUSEMARKER, SrcTypeAuthIdWhereClausePROP);
                return sSQLStatement;
            }

            

            /// <summary>
            /// The per-object form fills the marker with owner and package name. The batch form
            /// comes from a different query that joins ALL_OBJECTS and is returned with the marker
            /// intact.
            /// </summary>
            internal virtual string GetAllPkgMethodBasicDetailsSQL(bool forBatch)
            {
                string sSQLStatement = String.Empty;
                if(!forBatch)
                    sSQLStatement = SrcTypeAllPkgMethodBasicDetailsSQLPROP.Replace(WHERECLAUSEMARKER,SrcTypeAllPkgMethodWhereClausePROP);
                else
                    sSQLStatement = SrcTypeAllPkgMethodBasicDetailsSQLBatchPROP;
                return sSQLStatement;
            }

            /// <summary>
            /// Same split as GetAllPkgMethodBasicDetailsSQL, but over the full argument columns.
            /// </summary>
            internal virtual string GetAllPkgMethodDetailsSQL(bool forBatch)
            {
                string sSQLStatement = String.Empty;
                if(!forBatch)
                    sSQLStatement = SrcTypeAllPkgMethodDetailsSQLPROP.Replace(WHERECLAUSEMARKER,SrcTypeAllPkgMethodWhereClausePROP);
                else
                    sSQLStatement = SrcTypeAllPkgMethodDetailsSQLBatchPROP;
                return sSQLStatement;
            }

            /// <summary>
            /// Batch form: "ORDER BY OWNER, NAME" is appended straight after ":TYPE ", keeping the
            /// marker. Per-object form: the marker becomes the AO-qualified name and owner filter
            /// and nothing is appended. The objType argument plays no part in the text.
            /// </summary>
            internal virtual string GetBasicPropertiesSQL(SchemaObjectType objType, bool forBatch)
            {
                string sSQLStatement = SrcTypeBasicPropertiesSQLPROP;
                if(forBatch)
                    sSQLStatement += SrcTypeBasicBatOrderClausePROP;
                else
                    sSQLStatement = sSQLStatement.Replace(WHERECLAUSEMARKER, SrcTypeBasicWhereClausePROP);
                return sSQLStatement;
            }

            /// <summary>
            /// String.Replace changes every marker occurrence. The base and 11g texts have one
            /// marker, while the 9i texts have one in each UNION half and both get the
            /// AO.OBJECT_NAME/AO.OWNER filter, which suits ALL_STORED_SETTINGS aliased AO. There is
            /// no batch form.
            /// </summary>
            internal virtual string GetBasicPropertiesAndDebugFlagsSQL()
            {
                string sSQLStatement = SrcTypeBasicPropertiesAndDebugFlagsSQLPROP;
                sSQLStatement = sSQLStatement.Replace(WHERECLAUSEMARKER, SrcTypeBasicWhereClausePROP);
                return sSQLStatement;
            }

            /// <summary>
            /// Utils.GetSchemaObjectType serves here only as a check: a null or empty mapping
            /// throws OMO_INTERNAL_ERR before any text is built. The same variable is then reused
            /// for the statement. Queue and synonym get their own queries, and any other type gets
            /// the ALL_OBJECTS query with the AO filter.
            /// </summary>
            internal virtual string GetPropertiesSQL(SchemaObjectType objType)
            {
                string sSQLStatement = Utils.GetSchemaObjectType(objType);
                if(sSQLStatement == null || sSQLStatement.Length == 0) throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                if(objType == SchemaObjectType.Queue)
                {
                    sSQLStatement = SrcQueueTypeBasicPropertiesSQLPROP;
                    sSQLStatement = sSQLStatement.Replace(WHERECLAUSEMARKER, SrcQueueTypeBasicWhereClausePROP);
                }
                else if(objType == SchemaObjectType.Synonym)
                {
                    sSQLStatement = SynonymBasicPropertiesSQLPROP;
                }
                else
                {
                    sSQLStatement = SrcTypeBasicPropertiesSQLPROP;
                    sSQLStatement = sSQLStatement.Replace(WHERECLAUSEMARKER, SrcTypeBasicWhereClausePROP);
                }
                return sSQLStatement;
            }

            /// <summary>
            /// The order clause is appended directly after ":TYPE ". Example per-object result:
            /// "... AND TYPE = :TYPE ORDER BY LINE", with the marker turned into "NAME = :NAME AND
            /// OWNER = :SCHEMA". The batch result ends in ORDER BY OWNER, NAME, LINE and keeps the
            /// marker.
            /// </summary>
            internal virtual string GetSourceSQL(SchemaObjectType objType, bool forBatch)
            {
                string sSQLStatement = SrcTypeSourceTextSQLPROP;
                if(forBatch)
                    sSQLStatement += SrcTypeSourceBatOrderClausePROP;
                else
                {
                    sSQLStatement += SrcTypeSourceIndOrderClausePROP;
                    sSQLStatement = sSQLStatement.Replace(WHERECLAUSEMARKER, SrcTypeSourceWhereClausePROP);
                }
                return sSQLStatement;
            }

            /// <summary>
            /// No filter or order work is done; the query is fully written.
            /// </summary>
            internal virtual string GetSourceAndBasicSQL(SchemaObjectType objType)
            {
                return SrcTypeSourceWithBasicSQLPROP;
            }

            /// <summary>
            /// &lt;ORCLAUSE&gt; is replaced on both branches, either with the OR clause or with an
            /// empty string, so the token never reaches the server. With the empty string the
            /// condition reads ((TYPE = :TYPE) ) and binds only :NAME, :TYPE and :SCHEMA; with the
            /// OR clause it adds :TYPE1.
            /// </summary>
            internal virtual string GetErrorsSQL(bool bodyErrorsRequired)
            {
                string sSQLStatement = SrcTypeErrorsSQLPROP;
                if(bodyErrorsRequired)
                    sSQLStatement = sSQLStatement.Replace("<ORCLAUSE>", SrcTypeErrorsOrClausePROP);
                else
                    sSQLStatement = sSQLStatement.Replace("<ORCLAUSE>", String.Empty);
                return sSQLStatement;
            }

            /// <summary>
            /// The marker is filled only for a single object; batch callers supply their own
            /// condition.
            /// </summary>
            internal virtual string GetDependencySQL(SchemaObjectType objType, bool forBatch)
            {
                string sSQLStatement = DependencySQLPROP;
                if(!forBatch)
                    sSQLStatement = sSQLStatement.Replace(WHERECLAUSEMARKER, DependencySQLWhereClsPROP);
                return sSQLStatement;
            }

            /// <summary>
            /// Picks the debug-only or full settings query first, then fills the marker with the
            /// per-object filter unless forBatch is true. On 9i both picks are the same text and
            /// the filter names OBJECT_NAME.
            /// </summary>
            internal virtual string GetCompilerFlagSQL(bool forBatch, bool bDebugFlagOnly)
            {
                string sSQLStatement = (bDebugFlagOnly) ? DebugFlagSQLPROP : CompilerFlagSQLPROP;
                if(!forBatch)
                    sSQLStatement = sSQLStatement.Replace(WHERECLAUSEMARKER, CompilerFlagSQLWhereClsPROP);
                return sSQLStatement;
            }

            /// <summary>
            /// Trigger queries exist only in batch form; the marker is left for the caller.
            /// </summary>
            internal virtual string GetTriggerSourceSQLBatch()
            {
                return TriggerSourceTextSQLPROP;
            }

            /// <summary>
            /// Trigger queries exist only in batch form; the marker is left for the caller.
            /// </summary>
            internal virtual string GetTriggerDebugFlagSQLBatch()
            {
                return TriggerDebugFlagSQLPROP;
            }

        }

        /// <summary>
        /// Query list for 9i release 1. Unlike the other lists, it reads parameters and auth-id
        /// rows where PACKAGE_NAME or PROCEDURE_NAME equals OBJECT_NAME instead of being NULL. It
        /// also joins package-method lists to ALL_OBJECTS even per object, and takes compiler flags
        /// from ALL_STORED_SETTINGS.
        /// </summary>
        class SQLList9iR1: BaseSQLList
        {
            /// <summary>
            /// Five-column error query without MESSAGE_NUMBER and ATTRIBUTE. It keeps
            /// &lt;ORCLAUSE&gt;, so the inherited GetErrorsSQL still works, and reaches it only
            /// through the SrcTypeErrorsSQLPROP override.
            /// </summary>
            protected const string SrcTypeErrorsSQL = "SELECT\tSEQUENCE, \r\n" +
                                                      "        LINE, \r\n" +
                                                      "        POSITION, \r\n" +
                                                      "        TEXT, \r\n" +
                                                      "        TYPE\r\n" +
                                                      "FROM\t\tALL_ERRORS \r\n" +
                                                      "WHERE\t\tNAME = :NAME\r\n" +
                                                      "AND     ((TYPE = :TYPE) <ORCLAUSE>)\r\n" +
                                                      "AND     OWNER = :SCHEMA \r\n" +
                                                      "ORDER BY TYPE, SEQUENCE";
            
            /// <summary>
            /// Reads compiler settings as PARAM_NAME/PARAM_VALUE rows from ALL_STORED_SETTINGS,
            /// kept to the PLSQL_COMPILER_FLAGS parameter. UPPER(LTRIM(RTRIM(...))) makes that
            /// match ignore case and surrounding spaces. The view names its column OBJECT_NAME,
            /// which is aliased to NAME for the shared readers.
            /// </summary>
            protected const string CompilerFlagSQL = "SELECT  OWNER,\r\n" +
                                                     "        OBJECT_NAME NAME,\r\n" +
                                                     "        PARAM_NAME,\r\n" +
                                                     "        PARAM_VALUE\r\n" +
                                                     "FROM    ALL_STORED_SETTINGS\r\n" +
                                                     "WHERE   <WHERECLSMARKER>\r\n" +
                                                     "AND     OBJECT_TYPE = :TYPE  \r\n" +
                                                     "AND     UPPER(LTRIM(RTRIM(PARAM_NAME)))='PLSQL_COMPILER_FLAGS'\r\n" +
                                                     "ORDER BY OWNER, NAME";
            
            /// <summary>
            /// Same trigger join as the base debug-flag query, but over ALL_STORED_SETTINGS, where
            /// the trigger name is in OBJECT_NAME and the kind is in OBJECT_TYPE.
            /// </summary>
            protected const string TriggerDebugFlagSQL = "SELECT  SO.OWNER,\r\n" +
                                                         "          SO.OBJECT_NAME NAME,\r\n" +
                                                         "          PARAM_NAME,\r\n" +
                                                         "          PARAM_VALUE\r\n" +
                                                         "FROM    ALL_STORED_SETTINGS SO, ALL_OBJECTS AO, ALL_TRIGGERS AT\r\n" +
                                                         "WHERE   <WHERECLSMARKER>\r\n" +
                                                         "AND     SO.OWNER = AT.OWNER\r\n" +
                                                         "AND     SO.OBJECT_NAME = AT.TRIGGER_NAME\r\n" +
                                                         "AND     AO.OWNER = AT.TABLE_OWNER\r\n" +
                                                         "AND     AO.OBJECT_NAME = AT.TABLE_NAME\r\n" +
                                                         "AND     AO.OBJECT_TYPE = :TYPE\r\n" +
                                                         "AND     SO.OBJECT_TYPE = 'TRIGGER'\r\n" +
                                                         "AND     UPPER(LTRIM(RTRIM(PARAM_NAME)))='PLSQL_COMPILER_FLAGS'\r\n" +
                                                         "ORDER BY OWNER, NAME";

            /// <summary>
            /// Uses OBJECT_NAME because ALL_STORED_SETTINGS has that column rather than NAME. It is
            /// reached through the CompilerFlagSQLWhereClsPROP override.
            /// </summary>
            protected const string CompilerFlagSQLWhereCls = "OWNER = :SCHEMA \r\n" +
                                                             "AND     OBJECT_NAME = :NAME";


            /// <summary>
            /// Seven columns per half: the first half has object properties with NULL settings, the
            /// second has only PARAM_NAME/PARAM_VALUE. Both halves keep a marker and are filled by
            /// one Replace, so :NAME, :SCHEMA and :TYPE each appear twice in the final text.
            /// </summary>
            protected string SrcTypeBasicPropertiesAndDebugFlagsSQL = "SELECT  AO.OWNER,\r\n" +
                                                 "        AO.OBJECT_NAME NAME, \r\n" +
                                                 "        CREATED, \r\n" +
                                                 "        LAST_DDL_TIME, \r\n" +
                                                 "        STATUS,\r\n" +
                                                 "        NULL PARAM_NAME,\r\n" +
                                                 "        NULL PARAM_VALUE\r\n" +
                                                  "FROM    ALL_OBJECTS AO\r\n" +
                                                  "WHERE   <WHERECLSMARKER>\r\n" +
                                                  "AND     AO.OBJECT_TYPE = :TYPE\r\n" +
                                                  "UNION ALL\r\n" +
                                                  "SELECT  NULL,\r\n" +
                                                        "        null, \r\n" +
                                                        "        NULL, \r\n" +
                                                        "        NULL, \r\n" +
                                                        "        NULL,\r\n" +
                                                        "        PARAM_NAME,\r\n" +
                                                        "        PARAM_VALUE\r\n" +
                                                  "FROM    ALL_STORED_SETTINGS AO\r\n" +
                                                  "WHERE   <WHERECLSMARKER>\r\n" +
                                                  "AND     AO.OBJECT_TYPE = :TYPE\r\n" +
                                                  "AND     UPPER(LTRIM(RTRIM(PARAM_NAME)))='PLSQL_COMPILER_FLAGS'";

            // Parameter defn need DATA_LEVEL since only level 0 parameters have any valid PLSType
            protected string SrcTypeParameterDetailsSQL  = "SELECT  AA.OWNER,\r\n" +
                                                        "        AA.OBJECT_NAME NAME,\r\n" +
                                                        "        SEQUENCE,\r\n" +
                                                        "        POSITION, \r\n" +
                                                        "        ARGUMENT_NAME, \r\n" +
                                                        "        DATA_TYPE, \r\n" +
														"        PLS_TYPE, \r\n" +
														"\t\t\t\tIN_OUT, \r\n" +
														"        TYPE_NAME, \r\n" +
														"        TYPE_SUBNAME, \r\n" +
														"        TYPE_OWNER\r\n" +
														"FROM\t\tALL_ARGUMENTS AA \r\n" +
														"WHERE\t\t" + WHERECLAUSEMARKER + "\r\n" +
														"AND     DATA_LEVEL = 0 \r\n" +
                                                        "AND     PACKAGE_NAME = OBJECT_NAME ";

            /// <summary>
            /// Batch parameter query for this release. It has no join and no :TYPE bind, so the
            /// caller's marker condition alone decides which objects are returned. It is reached
            /// through the SrcTypeParameterDetailsSQLBatchPROP override.
            /// </summary>
            protected string SrcTypeParameterDetailsSQLBatch = "SELECT  OWNER,\r\n" +
                                                        "        OBJECT_NAME NAME,\r\n" +
                                                        "        SEQUENCE,\r\n" +
                                                        "        POSITION, \r\n" +
                                                        "        ARGUMENT_NAME, \r\n" +
                                                        "        DATA_TYPE, \r\n" +
														"        PLS_TYPE, \r\n" +
														"\t\t\t\tIN_OUT, \r\n" +
														"        TYPE_NAME, \r\n" +
														"        TYPE_SUBNAME, \r\n" +
														"        TYPE_OWNER\r\n" +
														"FROM\t\tALL_ARGUMENTS AO \r\n" +
														"WHERE\t\t" + WHERECLAUSEMARKER + "\r\n" +
														"AND     DATA_LEVEL = 0 \r\n" +
                                                        "AND     PACKAGE_NAME = OBJECT_NAME ";

            /// <summary>
            /// Selects the row whose PROCEDURE_NAME equals the unit name rather than a NULL
            /// PROCEDURE_NAME. GetAuthIdSQL and GetPackageAuthIdSQL fill the same marker as in the
            /// base class.
            /// </summary>
            protected string SrcTypeAuthIdSQL = "SELECT  OBJECT_NAME NAME,\r\n" +
                                         "        OWNER,\r\n" +
                                         "        PIPELINED, \r\n" +
                                         "        AUTHID \r\n" +
                                  "FROM    ALL_PROCEDURES \r\n" +
                                  "WHERE\t\t" + WHERECLAUSEMARKER + "\r\n" +
                                  "AND     PROCEDURE_NAME = OBJECT_NAME";

            /// <summary>
            /// Same outer join as the base query. The extra test keeps rows whose PROCEDURE_NAME
            /// equals the object name as well as rows where it is NULL, which includes objects with
            /// no ALL_PROCEDURES match at all.
            /// </summary>
            protected string SrcTypeFuncProcBasicPropertiesSQL =
                                 "SELECT  AO.OWNER,\r\n" +
                                         "        AO.OBJECT_NAME NAME, \r\n" +
                                         "        CREATED, \r\n" +
										 "\t\t\t\tLAST_DDL_TIME, \r\n" +
										 "        STATUS,\r\n" +
                                         "        PIPELINED,\r\n" +
                                         "        AUTHID \r\n" +
								  "FROM\t\tALL_OBJECTS AO, ALL_PROCEDURES AP\r\n" +
								  "WHERE\t\t" + WHERECLAUSEMARKER + "\r\n" +
                                            "AND     AO.OBJECT_TYPE = :TYPE\r\n" +
                                            "AND     AO.OBJECT_NAME = AP.OBJECT_NAME(+)\r\n" +
                                            "AND     AO.OWNER = AP.OWNER(+)\r\n" +
                                            "AND     ((AP.PROCEDURE_NAME = AO.OBJECT_NAME) OR (AP.PROCEDURE_NAME IS NULL)) ";
            
            /// <summary>
            /// Per-object method list joined to ALL_OBJECTS, so only methods of an object typed
            /// 'PACKAGE' are returned. Both tables have OWNER and OBJECT_NAME, so those columns are
            /// qualified; the shared AA.OWNER filter fits this join.
            /// </summary>
            protected const string SrcTypeAllPkgMethodBasicDetailsSQL = "SELECT\tAA.OWNER,\r\n" +
                                                      "        PACKAGE_NAME NAME,\r\n" +
                                                      "        AA.OBJECT_NAME, \r\n" +
                                                      "        OVERLOAD, \r\n" +
                                                      "        POSITION, \r\n" +
                                                      "        SEQUENCE \r\n" +
                                                "FROM\t  ALL_OBJECTS AO, ALL_ARGUMENTS AA\r\n" +
                                                "WHERE\t  " + WHERECLAUSEMARKER + "\r\n" +
                                                "AND     DATA_LEVEL = 0\r\n" +
                                                "AND     AO.OBJECT_NAME = AA.PACKAGE_NAME\r\n" +
                                                "AND     AO.OWNER = AA.OWNER\r\n" +
                                                "AND     AO.OBJECT_TYPE = 'PACKAGE'\r\n" +
                                                "AND SEQUENCE IN (0,1)";

            /// <summary>
            /// Per-object argument list with the same ALL_OBJECTS join, and the same rule about
            /// qualifying OWNER and OBJECT_NAME.
            /// </summary>
            protected const string SrcTypeAllPkgMethodDetailsSQL = "SELECT\tAA.OWNER,\r\n" +
                                                      "        PACKAGE_NAME NAME,\r\n" +
                                                      "        AA.OBJECT_NAME, \r\n" +
                                                      "        OVERLOAD, \r\n" +
                                                      "        ARGUMENT_NAME, \r\n" +
                                                      "        PLS_TYPE, \r\n" +
													  "        POSITION, \r\n" +
													  "        SEQUENCE, \r\n" +
													  "        DATA_TYPE, \r\n" +
                                                      "        IN_OUT, \r\n" +
                                                      "        TYPE_NAME, \r\n" +
                                                      "        TYPE_SUBNAME, \r\n" +
                                                      "        TYPE_OWNER \r\n" +
												"FROM\t  ALL_OBJECTS AO, ALL_ARGUMENTS AA\r\n" +
												"WHERE\t  " + WHERECLAUSEMARKER + "\r\n" +
                                                "AND     DATA_LEVEL = 0\r\n" +
                                                "AND     AO.OBJECT_NAME = AA.PACKAGE_NAME\r\n" +
                                                "AND     AO.OWNER = AA.OWNER\r\n" +
                                                "AND     AO.OBJECT_TYPE = 'PACKAGE'";

            /// <summary>
            /// Holds the one SQLList9iR1 that GetInstance creates on first use.
            /// </summary>
            private static SQLList9iR1  m_instance;

            /// <summary>
            /// Creates the list on the first call and returns that same object afterward; it holds
            /// only query text.
            /// </summary>
            internal static BaseSQLList GetInstance()
            {
                if(m_instance == null)
                    m_instance = new SQLList9iR1();
                return m_instance;
            }

            /// <summary>
            /// Routes GetErrorsSQL to the five-column error query.
            /// </summary>
            protected override string SrcTypeErrorsSQLPROP
            {
                get{return SrcTypeErrorsSQL;}
            }
            protected override string CompilerFlagSQLPROP
            {
                get{return CompilerFlagSQL;}
            }
            protected override string DebugFlagSQLPROP
            {
                // Returns the full compiler-flag query, so GetCompilerFlagSQL returns the same
                // text whether bDebugFlagOnly is true or false.
                get{return  CompilerFlagSQL;}
            }
            /// <summary>
            /// Routes GetBasicPropertiesAndDebugFlagsSQL to the ALL_STORED_SETTINGS union.
            /// </summary>
            protected override string SrcTypeBasicPropertiesAndDebugFlagsSQLPROP
            {
                get{return SrcTypeBasicPropertiesAndDebugFlagsSQL;}
            }
            protected override string TriggerDebugFlagSQLPROP
            {
                get{return TriggerDebugFlagSQL;}
            }
            /// <summary>
            /// Filter with OBJECT_NAME, used for both compiler-flag variants on this release.
            /// </summary>
            protected override string CompilerFlagSQLWhereClsPROP
            {
                get{return CompilerFlagSQLWhereCls;}
            }
            /// <summary>
            /// Swaps in the PACKAGE_NAME = OBJECT_NAME parameter query for per-object reads.
            /// </summary>
            protected override string SrcTypeParameterDetailsSQLPROP
			{
			  get{return SrcTypeParameterDetailsSQL;}
			}
            protected override string SrcTypeParameterDetailsSQLBatchPROP
            {
                get { return SrcTypeParameterDetailsSQLBatch; }
            }
            /// <summary>
            /// Routes both GetAuthIdSQL paths to the PROCEDURE_NAME = OBJECT_NAME query.
            /// </summary>
            protected override string SrcTypeAuthIdSQLPROP
			{
				get {return SrcTypeAuthIdSQL;}
			}
			protected override string SrcTypeFuncProcBasicPropertiesSQLPROP
			{
				get {return SrcTypeFuncProcBasicPropertiesSQL;}
			}

            /// <summary>
            /// Routes the per-object method list to the ALL_OBJECTS join; the batch form is still
            /// the base text.
            /// </summary>
            protected override string SrcTypeAllPkgMethodBasicDetailsSQLPROP
            {
                get { return SrcTypeAllPkgMethodBasicDetailsSQL; }
            }
            /// <summary>
            /// Routes the per-object argument list to the ALL_OBJECTS join; the batch form is still
            /// the base text.
            /// </summary>
            protected override string SrcTypeAllPkgMethodDetailsSQLPROP
            {
                get { return SrcTypeAllPkgMethodDetailsSQL; }
            }
        }

        /// <summary>
        /// Query list for 9i release 2. It shares the release 1 handling of errors and compiler
        /// flags through ALL_STORED_SETTINGS, but inherits the base parameter, auth-id and
        /// package-method queries, including their IS NULL tests.
        /// </summary>
        class SQLList9iR2:BaseSQLList
        {
            /// <summary>
            /// Same five-column error text as the 9i release 1 list, reached through the
            /// SrcTypeErrorsSQLPROP override.
            /// </summary>
            protected const string SrcTypeErrorsSQL = "SELECT\tSEQUENCE, \r\n" +
                                                      "        LINE, \r\n" +
                                                      "        POSITION, \r\n" +
                                                      "        TEXT, \r\n" +
                                                      "        TYPE\r\n" +
                                                      "FROM\t\tALL_ERRORS \r\n" +
                                                      "WHERE\t\tNAME = :NAME\r\n" +
                                                      "AND     ((TYPE = :TYPE) <ORCLAUSE>)\r\n" +
                                                      "AND     OWNER = :SCHEMA \r\n" +
                                                      "ORDER BY TYPE, SEQUENCE";
            
            /// <summary>
            /// Settings rows from ALL_STORED_SETTINGS kept to PLSQL_COMPILER_FLAGS, as in the 9iR1
            /// list.
            /// </summary>
            protected const string CompilerFlagSQL = "SELECT  OWNER,\r\n" +
                                                     "        OBJECT_NAME NAME,\r\n" +
                                                     "        PARAM_NAME,\r\n" +
                                                     "        PARAM_VALUE\r\n" +
                                                     "FROM  \tALL_STORED_SETTINGS\r\n" +
                                                     "WHERE   <WHERECLSMARKER>\r\n" +
                                                     "AND     OBJECT_TYPE = :TYPE  \r\n" +
                                                     "AND     UPPER(LTRIM(RTRIM(PARAM_NAME)))='PLSQL_COMPILER_FLAGS'\r\n" +
                                                     "ORDER BY OWNER, NAME";
            
            /// <summary>
            /// Trigger settings through ALL_STORED_SETTINGS, joined to the trigger's table the same
            /// way as in the base trigger queries.
            /// </summary>
            protected const string TriggerDebugFlagSQL = "SELECT  SO.OWNER,\r\n" +
                                                         "          SO.OBJECT_NAME NAME,\r\n" +
                                                         "          PARAM_NAME,\r\n" +
                                                         "          PARAM_VALUE\r\n" +
                                                         "FROM    ALL_STORED_SETTINGS SO, ALL_OBJECTS AO, ALL_TRIGGERS AT\r\n" +
                                                         "WHERE   <WHERECLSMARKER>\r\n" +
                                                         "AND     SO.OWNER = AT.OWNER\r\n" +
                                                         "AND     SO.OBJECT_NAME = AT.TRIGGER_NAME\r\n" +
                                                         "AND     AO.OWNER = AT.TABLE_OWNER\r\n" +
                                                         "AND     AO.OBJECT_NAME = AT.TABLE_NAME\r\n" +
                                                         "AND     AO.OBJECT_TYPE = :TYPE\r\n" +
                                                         "AND     SO.OBJECT_TYPE = 'TRIGGER'\r\n" +
                                                         "AND     UPPER(LTRIM(RTRIM(PARAM_NAME)))='PLSQL_COMPILER_FLAGS'\r\n" +
                                                         "ORDER BY OWNER, NAME";
            

            /// <summary>
            /// OBJECT_NAME filter matching the ALL_STORED_SETTINGS column name.
            /// </summary>
            protected const string CompilerFlagSQLWhereCls = "OWNER = :SCHEMA \r\n" +
                                                             "AND     OBJECT_NAME = :NAME";


            /// <summary>
            /// Holds the one SQLList9iR2 that GetInstance creates on first use.
            /// </summary>
            private static SQLList9iR2  m_instance;

            /// <summary>
            /// Creates the list on the first call and returns that same object afterward.
            /// </summary>
            internal static BaseSQLList GetInstance()
            {
                if(m_instance == null)
                    m_instance = new SQLList9iR2();
                return m_instance;
            }
            /// <summary>
            /// Seven-column UNION with a marker in each half; one Replace fills both with the
            /// AO-qualified filter, which fits ALL_STORED_SETTINGS aliased AO.
            /// </summary>
            protected string SrcTypeBasicPropertiesAndDebugFlagsSQL = "SELECT  AO.OWNER,\r\n" +
                                                 "        AO.OBJECT_NAME NAME, \r\n" +
                                                 "        CREATED, \r\n" +
                                                 "        LAST_DDL_TIME, \r\n" +
                                                 "        STATUS,\r\n" +
                                                 "        NULL PARAM_NAME,\r\n" +
                                                 "        NULL PARAM_VALUE\r\n" +
                                                  "FROM    ALL_OBJECTS AO\r\n" +
                                                  "WHERE   <WHERECLSMARKER>\r\n" +
                                                  "AND     AO.OBJECT_TYPE = :TYPE\r\n" +
                                                  "UNION ALL\r\n" +
                                                  "SELECT  NULL,\r\n" +
                                                        "        null, \r\n" +
                                                        "        NULL, \r\n" +
                                                        "        NULL, \r\n" +
                                                        "        NULL,\r\n" +
                                                        "        PARAM_NAME,\r\n" +
                                                        "        PARAM_VALUE\r\n" +
                                                  "FROM    ALL_STORED_SETTINGS AO\r\n" +
                                                  "WHERE   <WHERECLSMARKER>\r\n" +
                                                  "AND     AO.OBJECT_TYPE = :TYPE\r\n" +
                                                  "AND     UPPER(LTRIM(RTRIM(PARAM_NAME)))='PLSQL_COMPILER_FLAGS'";

            protected override string SrcTypeErrorsSQLPROP
            {
                get{return SrcTypeErrorsSQL;}
            }
            protected override string CompilerFlagSQLPROP
            {
                get{return CompilerFlagSQL;}
            }
            /// <summary>
            /// Like 9iR1, it returns the full compiler-flag query, so bDebugFlagOnly does not
            /// change the text.
            /// </summary>
            protected override string DebugFlagSQLPROP
            {
                get{return  CompilerFlagSQL;}
            }
            protected override string SrcTypeBasicPropertiesAndDebugFlagsSQLPROP
            {
                get{return SrcTypeBasicPropertiesAndDebugFlagsSQL;}
            }
            protected override string TriggerDebugFlagSQLPROP
            {
                get{return TriggerDebugFlagSQL;}
            }
            protected override string CompilerFlagSQLWhereClsPROP
            {
                get{return CompilerFlagSQLWhereCls;}
            }
        }

        /// <summary>
        /// Query list for 8i. It changes only the error query and turns the auth-id and
        /// compiler-flag text into empty strings; everything else comes from BaseSQLList.
        /// </summary>
        class SQLList8i:BaseSQLList
        {
            /// <summary>
            /// Five-column error query, as on 9i, reached through the SrcTypeErrorsSQLPROP
            /// override.
            /// </summary>
            protected const string SrcTypeErrorsSQL = "SELECT\tSEQUENCE, \r\n" +
                                                      "        LINE, \r\n" +
                                                      "        POSITION, \r\n" +
                                                      "        TEXT, \r\n" +
                                                      "        TYPE\r\n" +
                                                      "FROM\t\tALL_ERRORS \r\n" +
                                                      "WHERE\t\tNAME = :NAME\r\n" +
                                                      "AND     ((TYPE = :TYPE) <ORCLAUSE>)\r\n" +
                                                      "AND     OWNER = :SCHEMA \r\n" +
                                                      "ORDER BY TYPE, SEQUENCE";
            /// <summary>
            /// Holds the one SQLList8i that GetInstance creates on first use.
            /// </summary>
            private static SQLList8i  m_instance;

            /// <summary>
            /// Creates the list on the first call and returns that same object afterward.
            /// </summary>
            internal static BaseSQLList GetInstance()
            {
                if(m_instance == null)
                    m_instance = new SQLList8i();
                return m_instance;
            }

            protected override string SrcTypeErrorsSQLPROP
            {
                get{return SrcTypeErrorsSQL;}
            }

            /// <summary>
            /// Builds the text exactly as the base method does, from the same properties: the batch
            /// form gets the owner/name ORDER BY, and the per-object form gets the AO filter.
            /// </summary>
            internal override string GetBasicPropertiesSQL(SchemaObjectType objType, bool forBatch)
            {
                string sSQLStatement = SrcTypeBasicPropertiesSQLPROP;
                if(forBatch)
                    sSQLStatement += SrcTypeBasicBatOrderClausePROP;
                else
                    sSQLStatement = sSQLStatement.Replace(WHERECLAUSEMARKER, SrcTypeBasicWhereClausePROP);
                return sSQLStatement;
            }

            /// <summary>
            /// An empty string rather than a query: on 8i no auth-id statement is produced for
            /// either path.
            /// </summary>
            internal  override string GetAuthIdSQL(bool forBatch)
            {
                return String.Empty;
            }

            /// <summary>
            /// An empty string rather than a query, for both the batch and per-object paths and
            /// either flag value.
            /// </summary>
            internal override string GetCompilerFlagSQL(bool forBatch, bool bDebugFlagOnly)
            {
                return String.Empty;
            }

        }

        /// <summary>
        /// Query list for 10g. It trims the compiler-flag columns and joins batch parameter reads
        /// to ALL_OBJECTS; every other query comes from BaseSQLList.
        /// </summary>
        class SQLList10g:BaseSQLList
        {
            /// <summary>
            /// Compiler settings without PLSQL_CCFLAGS and PLSCOPE_SETTINGS. It uses the base NAME
            /// filter and is reached through the CompilerFlagSQLPROP override.
            /// </summary>
            protected const string CompilerFlagSQL = "SELECT  OWNER,\r\n" +
                                           "        NAME,\r\n" +
                                           "        PLSQL_OPTIMIZE_LEVEL,\r\n" +
                                           "        PLSQL_CODE_TYPE,\r\n" +
                                           "        PLSQL_DEBUG,\r\n" +
                                           "        PLSQL_WARNINGS,\r\n" +
                                           "        NLS_LENGTH_SEMANTICS\r\n" +
                                     "FROM  \tALL_PLSQL_OBJECT_SETTINGS\r\n" +
                                     "WHERE   <WHERECLSMARKER>\r\n" +
                                     "AND     TYPE = :TYPE  \r\n" +
                                     "ORDER BY OWNER, NAME";

            /// <summary>
            /// Holds the one SQLList10g that GetInstance creates on first use.
            /// </summary>
            private static SQLList10g  m_instance;

            /// <summary>
            /// Creates the list on the first call and returns that same object afterward.
            /// </summary>
            internal static BaseSQLList GetInstance()
            {
                if(m_instance == null)
                    m_instance = new SQLList10g();
                return m_instance;
            }

            protected override string CompilerFlagSQLPROP
            {
                get{return CompilerFlagSQL;}
            }

            /// <summary>
            /// Reads the field declared just below. Its initializer runs at construction, before
            /// any getter can be called.
            /// </summary>
            protected override string SrcTypeParameterDetailsSQLBatchPROP
            {
                get { return SrcTypeParameterDetailsSQLBatch; }

            }

            /// <summary>
            /// Batch parameter query joined to ALL_OBJECTS rather than ALL_PROCEDURES.
            /// AO.OBJECT_TYPE = :TYPE keeps arguments of objects of the requested type only, and
            /// PACKAGE_NAME IS NULL excludes package members.
            /// </summary>
            protected string SrcTypeParameterDetailsSQLBatch = "SELECT  AA.OWNER,\r\n" +
                                        "        AA.OBJECT_NAME NAME,\r\n" +
                                        "        SEQUENCE,\r\n" +
                                        "        POSITION, \r\n" +
                                        "        ARGUMENT_NAME, \r\n" +
                                        "        DATA_TYPE, \r\n" +
                                        "        PLS_TYPE, \r\n" +
                                        "        IN_OUT, \r\n" +
                                        "        TYPE_NAME, \r\n" +
                                        "        TYPE_SUBNAME, \r\n" +
                                        "        TYPE_OWNER\r\n" +
                                        "FROM\t\tALL_ARGUMENTS AA, ALL_OBJECTS AO\r\n" +
                                        "WHERE\t\t" + WHERECLAUSEMARKER + "\r\n" +
                                        "AND     DATA_LEVEL = 0 \r\n" +
                                        "AND     PACKAGE_NAME IS NULL \r\n" +
                                        "AND     AA.OBJECT_NAME = AO.OBJECT_NAME\r\n" +
                                        "AND     AA.OWNER = AO.OWNER\r\n" +
                                        "AND     AO.OBJECT_TYPE = :TYPE ";

        }

        /// <summary>
        /// Query list for 10g release 2. It is the same as the 10g list except that compiler
        /// settings also include PLSQL_CCFLAGS.
        /// </summary>
        class SQLList10gR2:BaseSQLList
        {
            /// <summary>
            /// Adds PLSQL_CCFLAGS to the 10g column list but still leaves out PLSCOPE_SETTINGS.
            /// </summary>
            protected const string CompilerFlagSQL = "SELECT  OWNER,\r\n" +
                                           "        NAME,\r\n" +
                                           "        PLSQL_OPTIMIZE_LEVEL,\r\n" +
                                           "        PLSQL_CODE_TYPE,\r\n" +
                                           "        PLSQL_DEBUG,\r\n" +
                                           "        PLSQL_WARNINGS,\r\n" +
                                           "        NLS_LENGTH_SEMANTICS,\r\n" +
                                           "        PLSQL_CCFLAGS\r\n" +
                                     "FROM  \tALL_PLSQL_OBJECT_SETTINGS\r\n" +
                                     "WHERE   <WHERECLSMARKER>\r\n" +
                                     "AND     TYPE = :TYPE  \r\n" +
                                     "ORDER BY OWNER, NAME";

            /// <summary>
            /// Holds the one SQLList10gR2 that GetInstance creates on first use.
            /// </summary>
            private static SQLList10gR2  m_instance;

            /// <summary>
            /// Creates the list on the first call and returns that same object afterward.
            /// </summary>
            internal static BaseSQLList GetInstance()
            {
                if(m_instance == null)
                    m_instance = new SQLList10gR2();
                return m_instance;
            }

            protected override string CompilerFlagSQLPROP
            {
                get{return CompilerFlagSQL;}
            }

            /// <summary>
            /// Routes the batch form of GetParameterDetailsSQL to the ALL_OBJECTS join below.
            /// </summary>
            protected override string SrcTypeParameterDetailsSQLBatchPROP
            {
                get { return SrcTypeParameterDetailsSQLBatch; }

            }

            /// <summary>
            /// Same ALL_OBJECTS-joined batch parameter query as in the 10g list.
            /// </summary>
            protected string SrcTypeParameterDetailsSQLBatch = "SELECT  AA.OWNER,\r\n" +
                                        "        AA.OBJECT_NAME NAME,\r\n" +
                                        "        SEQUENCE,\r\n" +
                                        "        POSITION, \r\n" +
                                        "        ARGUMENT_NAME, \r\n" +
                                        "        DATA_TYPE, \r\n" +
                                        "        PLS_TYPE, \r\n" +
                                        "        IN_OUT, \r\n" +
                                        "        TYPE_NAME, \r\n" +
                                        "        TYPE_SUBNAME, \r\n" +
                                        "        TYPE_OWNER\r\n" +
                                        "FROM\t\tALL_ARGUMENTS AA, ALL_OBJECTS AO\r\n" +
                                        "WHERE\t\t" + WHERECLAUSEMARKER + "\r\n" +
                                        "AND     DATA_LEVEL = 0 \r\n" +
                                        "AND     PACKAGE_NAME IS NULL \r\n" +
                                        "AND     AA.OBJECT_NAME = AO.OBJECT_NAME\r\n" +
                                        "AND     AA.OWNER = AO.OWNER\r\n" +
                                        "AND     AO.OBJECT_TYPE = :TYPE ";

        }

        /// <summary>
        /// Query list for 11g and every later version GetInstance accepts. It adds
        /// PLSQL_OPTIMIZE_LEVEL to the debug reads and matches batch package methods to
        /// ALL_PROCEDURES by method and overload. Compiler flags use the full base query.
        /// </summary>
        class SQLList11g:BaseSQLList
        {

            /// <summary>
            /// Debug read that also returns PLSQL_OPTIMIZE_LEVEL next to PLSQL_DEBUG; it still uses
            /// the base NAME filter.
            /// </summary>
            protected const string DebugFlagSQL = "SELECT  OWNER,\r\n" +
                                      "        NAME,\r\n" +
                                      "        PLSQL_DEBUG,\r\n" +
                                      "        PLSQL_OPTIMIZE_LEVEL\r\n" +
                                      "FROM  \tALL_PLSQL_OBJECT_SETTINGS\r\n" +
                                      "WHERE   <WHERECLSMARKER>\r\n" +
                                      "AND     TYPE = :TYPE  \r\n" +
                                      "ORDER BY OWNER, NAME";

            /// <summary>
            /// The base trigger debug query plus PLSQL_OPTIMIZE_LEVEL, with the same joins from
            /// trigger to table type.
            /// </summary>
            protected const string TriggerDebugFlagSQL = "SELECT  SO.OWNER OWNER,\r\n" +
                                                         "          SO.NAME NAME,\r\n" +
                                                         "          PLSQL_DEBUG,\r\n" +
                                                         "          PLSQL_OPTIMIZE_LEVEL\r\n" +
                                                         "FROM  \tALL_PLSQL_OBJECT_SETTINGS SO, ALL_OBJECTS AO, ALL_TRIGGERS AT\r\n" +
                                                         "WHERE   <WHERECLSMARKER>\r\n" +
                                                         "AND     SO.OWNER = AT.OWNER\r\n" +
                                                         "AND     SO.NAME = AT.TRIGGER_NAME\r\n" +
                                                         "AND     SO.TYPE = 'TRIGGER'\r\n" +
                                                         "AND     AO.OWNER = AT.TABLE_OWNER\r\n" +
                                                         "AND     AO.OBJECT_NAME = AT.TABLE_NAME\r\n" +
                                                         "AND     AO.OBJECT_TYPE = :TYPE\r\n" +
                                                         "ORDER BY OWNER, NAME";
            
            /// <summary>
            /// Seven columns per half, with NULL PLSQL_OPTIMIZE_LEVEL added to the property half to
            /// keep the counts equal. As in the base text, the second half writes its own OWNER,
            /// NAME and TYPE filter, so only the first marker is replaced.
            /// </summary>
            protected string SrcTypeBasicPropertiesAndDebugFlagsSQL = "SELECT  AO.OWNER,\r\n" +
                                                 "        AO.OBJECT_NAME NAME, \r\n" +
                                                 "        CREATED, \r\n" +
                                                 "        LAST_DDL_TIME, \r\n" +
                                                 "        STATUS,\r\n" +
                                                 "        NULL PLSQL_DEBUG,\r\n" +
                                                 "        NULL PLSQL_OPTIMIZE_LEVEL\r\n" +
                                                  "FROM    ALL_OBJECTS AO\r\n" +
                                                  "WHERE   <WHERECLSMARKER>\r\n" +
                                                  "AND     AO.OBJECT_TYPE = :TYPE \r\n" +
                                                "UNION ALL\r\n" +
                                                "SELECT  NULL,\r\n" +
                                                        "        NULL, \r\n" +
                                                        "        NULL, \r\n" +
                                                        "        NULL, \r\n" +
                                                        "        NULL,\r\n" +
                                                        "        PLSQL_DEBUG,\r\n" +
                                                        "        PLSQL_OPTIMIZE_LEVEL\r\n" +
                                                "FROM   ALL_PLSQL_OBJECT_SETTINGS AO\r\n" +
                                                "WHERE   OWNER = :SCHEMA\r\n" +
                                                "AND     NAME = :NAME\r\n" +
                                                "AND     AO.TYPE = :TYPE ";

            /// <summary>
            /// Batch method list joined to ALL_PROCEDURES on package name, method name and
            /// overload. The overload test counts two NULLs as equal, which plain = would not, so
            /// non-overloaded methods still join. Only methods with a matching ALL_PROCEDURES row
            /// are returned.
            /// </summary>
            protected const string SrcTypeAllPkgMethodBasicDetailsSQLBatch = "SELECT AA.OWNER,\r\n" +
                                                      "        AA.PACKAGE_NAME NAME,\r\n" +
                                                      "        AA.OBJECT_NAME, \r\n" +
                                                      "        AA.OVERLOAD, \r\n" +
                                                      "        AA.POSITION, \r\n" +
                                                      "        AA.SEQUENCE\r\n" +
                                                "FROM\t  ALL_PROCEDURES AO, ALL_ARGUMENTS AA\r\n" +
                                                "WHERE\t  " + WHERECLAUSEMARKER + "\r\n" +
                                                "AND     AA.DATA_LEVEL = 0\r\n" +
                                                "AND     AO.OBJECT_NAME = AA.PACKAGE_NAME\r\n" +
                                                "AND     AO.PROCEDURE_NAME = AA.OBJECT_NAME\r\n" +
                                                "AND     AO.OWNER = AA.OWNER\r\n" +
                                                "AND     AO.OBJECT_TYPE = 'PACKAGE'\r\n" +
                                                "AND     AO.PROCEDURE_NAME IS NOT NULL\r\n" +
                                                "AND     (AO.OVERLOAD = AA.OVERLOAD OR (AO.OVERLOAD IS NULL AND AA.OVERLOAD IS NULL))\r\n" +
                                                "AND     AA.SEQUENCE IN (0,1)";

            /// <summary>
            /// Batch argument list with the same ALL_PROCEDURES join and NULL-aware overload match
            /// as the method list above, but without the SEQUENCE limit.
            /// </summary>
            protected const string SrcTypeAllPkgMethodDetailsSQLBatch = "SELECT  AA.OWNER,\r\n" +
                                                      "        AA.PACKAGE_NAME NAME,\r\n" +
                                                      "        AA.OBJECT_NAME, \r\n" +
                                                      "        AA.OVERLOAD, \r\n" +
                                                      "        AA.ARGUMENT_NAME, \r\n" +
                                                      "        AA.PLS_TYPE, \r\n" +
													  "        AA.POSITION, \r\n" +
													  "        AA.SEQUENCE, \r\n" +
													  "        AA.DATA_TYPE, \r\n" +
                                                      "        AA.IN_OUT, \r\n" +
                                                      "        AA.TYPE_NAME, \r\n" +
                                                      "        AA.TYPE_SUBNAME, \r\n" +
                                                      "        AA.TYPE_OWNER \r\n" +
												"FROM\t  ALL_PROCEDURES AO, ALL_ARGUMENTS AA\r\n" +
												"WHERE\t  " + WHERECLAUSEMARKER + "\r\n" +
                                                "AND     AA.DATA_LEVEL = 0\r\n" +
                                                "AND     AO.OBJECT_NAME = AA.PACKAGE_NAME\r\n" +
                                                "AND     AO.PROCEDURE_NAME = AA.OBJECT_NAME\r\n" +
                                                "AND     AO.OWNER = AA.OWNER\r\n" +
                                                "AND     AO.OBJECT_TYPE = 'PACKAGE'\r\n" +
                                                "AND     AO.PROCEDURE_NAME IS NOT NULL\r\n" +
                                                "AND     (AO.OVERLOAD = AA.OVERLOAD OR (AO.OVERLOAD IS NULL AND AA.OVERLOAD IS NULL))";


            /// <summary>
            /// Holds the one SQLList11g that GetInstance creates on first use.
            /// </summary>
            private static SQLList11g  m_instance;

            /// <summary>
            /// Creates the list on the first call and returns that same object afterward.
            /// </summary>
            internal static BaseSQLList GetInstance()
            {
                if(m_instance == null)
                    m_instance = new SQLList11g();
                return m_instance;
            }


            /// <summary>
            /// Used when bDebugFlagOnly is true; the full compiler-flag query still comes from
            /// BaseSQLList.
            /// </summary>
            protected override string DebugFlagSQLPROP
            {
                get{return DebugFlagSQL;}
            }


            /// <summary>
            /// Routes GetBasicPropertiesAndDebugFlagsSQL to the seven-column union above.
            /// </summary>
            protected override string SrcTypeBasicPropertiesAndDebugFlagsSQLPROP
            {
                get{return SrcTypeBasicPropertiesAndDebugFlagsSQL;}
            }

            /// <summary>
            /// Routes GetTriggerDebugFlagSQLBatch to the query that also returns
            /// PLSQL_OPTIMIZE_LEVEL.
            /// </summary>
            protected override string TriggerDebugFlagSQLPROP
            {
                get{return TriggerDebugFlagSQL;}
            }

            /// <summary>
            /// Only the batch method list changes on this release; the per-object form still uses
            /// the base query.
            /// </summary>
            protected override string SrcTypeAllPkgMethodBasicDetailsSQLBatchPROP
            {
                get { return SrcTypeAllPkgMethodBasicDetailsSQLBatch; }
            }

            /// <summary>
            /// Only the batch argument list changes on this release; the per-object form still uses
            /// the base query.
            /// </summary>
            protected override string SrcTypeAllPkgMethodDetailsSQLBatchPROP
            {
                get { return SrcTypeAllPkgMethodDetailsSQLBatch; }
            }

        }
    }
}
