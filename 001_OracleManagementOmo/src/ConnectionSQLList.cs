/*
 * Collects the SQL text used to read users, roles, profiles, privileges, tablespace quotas, AWR
 * snapshots and database objects from Oracle data-dictionary views, plus GRANT and REVOKE
 * templates. Many queries come in a DBA_ variant and a USER_ or ALL_ variant. Each Get method
 * picks one by its flag, then either swaps the <WHERECLAUSE> marker for a fragment filtering on a
 * bind variable such as :NAME, or removes it. Replace and Format return new strings, so these
 * methods never alter the templates themselves, and binding values is left to the caller.
 */
using System;

namespace Oracle.Management.Omo
{
    internal class ConnectionSQLList : SqlListBase
    {
        #region Static SQL Markers

        /// <summary>
        /// Placeholder tokens embedded in the templates. The Get methods below replace the literal
        /// "&lt;WHERECLAUSE&gt;", which is the same text as WhereClauseMarker. &lt;CONDITIONS&gt;
        /// and &lt;DBA_VIEW_NAME&gt; appear in none of the templates in this class.
        /// </summary>
        internal const string WhereClauseMarker = "<WHERECLAUSE>";
        internal const string AndClauseMarker = "<AND>";
        internal const string Conditions = "<CONDITIONS>";
        internal const string DBAViewNameMarker = "<DBA_VIEW_NAME>";

        /// <summary>
        /// Sits on its own final line of m_qryGenericObjects, so a type filter substituted there
        /// follows the SUBOBJECT_NAME condition. Replacing it with an empty string leaves that
        /// condition last.
        /// </summary>
        internal const string TypeConditionMarker = "<TYPECONDITIONMARKER>";				

        #endregion

        

        #region class attributes
        
        // add sql variable names which will be replaced by the database dependent values
        internal const string DATABASELINKVAR = "DATABASELINKVAR";
        internal const string FUNCTIONVAR = "FUNCTIONVAR";         
        internal const string SEQUENCEVAR = "SEQUENCEVAR";				
        internal const string PROCEDUREVAR = "PROCEDUREVAR";             
        internal const string SYNONYMVAR = "SYNONYMVAR";      
        internal const string TABLEVAR = "TABLEVAR";                
        internal const string VIEWVAR = "VIEWVAR";           
        internal const string XMLSCHEMAVAR = "XMLSCHEMAVAR";     
        internal const string JAVACLASSVAR = "JAVACLASSVAR";     
        internal const string LIBRARYVAR = "LIBRARYVAR";     
        internal const string PACKAGEVAR = "PACKAGEVAR";     
        internal const string TYPEVAR = "TYPEVAR";     
        internal const string PACKAGEBODYVAR = "PACKAGEBODYVAR";     
        internal const string TYPEBODYVAR = "TYPEBODYVAR";     
        internal const string QUEUEVAR = "QUEUEVAR";     
        internal const string SYSUSER = "SYSUSER";           
        internal const string OWNERID = "OWNERID";

        #endregion //class attributes

        #region SQL Constants

        /// <summary>
        /// Angle-bracket tokens are substituted before execution. The optional
        /// &lt;WITHGRANTOPTION&gt; comes last, so replacing it with an empty string still leaves a
        /// complete statement, e.g. GRANT SELECT ON T1 TO U1.
        /// </summary>
        internal const string m_grantObjectPrivileges =
            "GRANT <PRIVILEGES> ON <OBJECTNAME> TO <USERNAME> <WITHGRANTOPTION>";

        internal const string m_revokeObjectPrivileges =
            "REVOKE <PRIVILEGES> ON <OBJECTNAME> FROM <USERNAME>";

        /// <summary>
        /// Same pattern for system privileges, with &lt;WITHADMINOPTION&gt; as the trailing
        /// optional clause.
        /// </summary>
        internal const string m_grantSystemPrivileges =
            "GRANT <PRIVILEGES> TO <USERNAME> <WITHADMINOPTION>";

        internal const string m_revokeSystemPrivileges =
            "REVOKE <PRIVILEGES> FROM <USERNAME>";

        /// <summary>
        /// The three system-privilege queries all bind :GRANTEE even though they filter different
        /// columns (GRANTEE, USERNAME, ROLE), so one value bound by that name serves whichever
        /// variant is used.
        /// </summary>
        internal const string m_dbaSysPrivs = "\r\n"
			+"SELECT GRANTEE,"									+ "\r\n"
			+"       PRIVILEGE,"								+ "\r\n"
			+"       ADMIN_OPTION"								+ "\r\n"
			+"FROM   DBA_SYS_PRIVS" 						+ "\r\n"
			+"WHERE  GRANTEE = :GRANTEE"                 ;

		internal const string m_userSysPrivs = "\r\n"
			+"SELECT PRIVILEGE,"								+ "\r\n"
			+"       ADMIN_OPTION " 							+ "\r\n"
			+"FROM   USER_SYS_PRIVS"						+ "\r\n"
			+"WHERE  USERNAME = :GRANTEE"                ;

		internal const string m_roleSysPrivs = "\r\n"
				+"SELECT PRIVILEGE,"							+ "\r\n"
				+"       ADMIN_OPTION " 						+ "\r\n"
				+"FROM   ROLE_SYS_PRIVS"						+ "\r\n"
				+"WHERE  ROLE = :GRANTEE"                    ;

        
		/// <summary>
		/// Filters on object name and grantee only, not on the object's schema, so same-named
		/// objects in different schemas all contribute rows. The role variant below reads
		/// ROLE_TAB_PRIVS with the same two binds.
		/// </summary>
		internal const string m_allTabPrivs = "\r\n"
			+"SELECT PRIVILEGE,"				                            + "\r\n"
            +"       GRANTABLE " 					                        + "\r\n"
			+"FROM   ALL_TAB_PRIVS"			                        + "\r\n"
			+"WHERE  TABLE_NAME = :OBJNAME" 				        + "\r\n"
            +"AND    GRANTEE = :GRANTEE"                 ;

        internal const string m_roleTabPrivs = "\r\n"
                    + "SELECT PRIVILEGE," + "\r\n"
                    + "       GRANTABLE " + "\r\n"
                    + "FROM   ROLE_TAB_PRIVS" + "\r\n"
                    + "WHERE  TABLE_NAME = :OBJNAME" + "\r\n"
                    + "AND    ROLE = :GRANTEE";


        /// <summary>
        /// Here the WHERECLAUSE and AND markers sit inside literal double-quote characters, unlike
        /// the other templates, so a substitution meant to remove the quotes too has to match the
        /// quoted token. SELTAB aliases the view, giving substituted conditions a name to qualify
        /// columns with. SUBOBJECT_NAME IS NULL keeps partition and other subobject rows out.
        /// </summary>
        internal const string m_qryGenericObjects = "\r\n"
                + "SELECT  OWNER," + "\r\n"
                + "        OBJECT_NAME," + "\r\n"
                + "        OBJECT_TYPE" + "\r\n"
                + "FROM    ALL_OBJECTS SELTAB\"<WHERECLAUSE>\"\"<AND>\"SUBOBJECT_NAME IS NULL" + "\r\n"
                + "<TYPECONDITIONMARKER>";

        /// <summary>
        /// Returns the same three column names as m_qryGenericObjects, with OBJECT_TYPE fixed to a
        /// literal, so rows from ALL_COLL_TYPES can be read the same way as ALL_OBJECTS rows.
        /// </summary>
        internal const string m_qryCollectionTypeObjects = "\r\n"
            + "SELECT  OWNER," + "\r\n"
            + "        TYPE_NAME AS OBJECT_NAME," + "\r\n"
            + "        'COLLECTION TYPE' AS OBJECT_TYPE" + "\r\n"
            + "FROM    ALL_COLL_TYPES SELTAB\"<WHERECLAUSE>\"";

        /// <summary>
        /// Restricts ALL_TYPES to TYPECODE 'OBJECT' after the quoted &lt;AND&gt; marker and tags
        /// each row as OBJECT TYPE, matching the other two object queries' columns.
        /// </summary>
        internal const string m_qryObjectTypeObjects = "\r\n"
             + "SELECT  OWNER," + "\r\n"
            + "        TYPE_NAME AS OBJECT_NAME," + "\r\n"
            + "        'OBJECT TYPE' AS OBJECT_TYPE" + "\r\n"
            + "FROM    ALL_TYPES SELTAB\"<WHERECLAUSE>\"\"<AND>\"TYPECODE = 'OBJECT'";


        /// <summary>
        /// Given the trigger's schema and name as :SCHEMA and :NAME, returns the name, owner and
        /// BASE_OBJECT_TYPE of the object the trigger is defined on.
        /// </summary>
        internal const string TriggerParentDetailsQuery = "\r\n"
            + "SELECT  TABLE_NAME," + "\r\n"
            + "        TABLE_OWNER," + "\r\n"
            + "        BASE_OBJECT_TYPE" + "\r\n"
            + "FROM    ALL_TRIGGERS" + "\r\n"
            + "WHERE   OWNER = :SCHEMA " + "\r\n"
            + "AND     TRIGGER_NAME = :NAME";


        /*********** CONSTANTS FOR USER SQL ***************/

        private const string DBAUsersPropSQL = "\r\n"
            + "SELECT  USERNAME," + "\r\n"
            + "        USER_ID," + "\r\n"
            + "        PASSWORD," + "\r\n"
            + "        ACCOUNT_STATUS," + "\r\n"
            + "        LOCK_DATE," + "\r\n"
            + "        EXPIRY_DATE," + "\r\n"
            + "        DEFAULT_TABLESPACE," + "\r\n"
            + "        TEMPORARY_TABLESPACE," + "\r\n"
            + "        CREATED," + "\r\n"
            + "        PROFILE," + "\r\n"
            + "        EXTERNAL_NAME" + "\r\n"
            + "FROM    DBA_USERS <WHERECLAUSE>" + "\r\n"
            + "ORDER BY USERNAME";

        /// <summary>
        /// Replaces the marker in DBAUsersPropSQL, which sits before its ORDER BY, and
        /// GetUserPropSQL also applies it to the ALL_USERS variant. The fragment starts with a line
        /// break, so the filter lands on its own line.
        /// </summary>
        private const string DBAUsersPropWhereSQL = "\r\n"
            + "WHERE USERNAME = :NAME";

        /// <summary>
        /// Non-DBA user query. Only USERNAME and CREATED come back, so code reading GetUserPropSQL
        /// results with useDBATable false cannot rely on DBA columns such as ACCOUNT_STATUS.
        /// </summary>
        private const string ALLUsersPropSQL = "\r\n"
            + "SELECT  USERNAME," + "\r\n"
            + "        CREATED" + "\r\n"
            + "FROM    ALL_USERS <WHERECLAUSE>";

        /// <summary>
        /// Reads the connected user's own row from USER_USERS. It has no marker, so no where
        /// fragment is needed.
        /// </summary>
        private const string CurrentUserPropSQL = "\r\n"
            + "SELECT  USERNAME," + "\r\n"
            + "        USER_ID," + "\r\n"
            + "        ACCOUNT_STATUS," + "\r\n"
            + "        LOCK_DATE," + "\r\n"
            + "        EXPIRY_DATE," + "\r\n"
            + "        DEFAULT_TABLESPACE," + "\r\n"
            + "        TEMPORARY_TABLESPACE," + "\r\n"
            + "        CREATED," + "\r\n"
            + "        EXTERNAL_NAME" + "\r\n"
            + "FROM    USER_USERS ";

        /// <summary>
        /// The join keeps only role grants whose grantee is a user in DBA_USERS. The base text
        /// already has a WHERE, which is why the matching fragment below starts with AND.
        /// </summary>
        private const string DBAUserRolesSQL = "\r\n"
            + "SELECT  USERNAME, " + "\r\n"
            + "        GRANTED_ROLE," + "\r\n"
            + "        ADMIN_OPTION," + "\r\n"
            + "        DEFAULT_ROLE" + "\r\n"
            + "FROM    DBA_USERS, " + "\r\n"
            + "        DBA_ROLE_PRIVS " + "\r\n"
            + "WHERE   GRANTEE = USERNAME <WHERECLAUSE>" + "\r\n"
            + "ORDER BY USERNAME";

        private const string DBAUserRolesWhereSQL = "\r\n"
            + "AND     USERNAME = :NAME";

        /// <summary>
        /// Has no &lt;WHERECLAUSE&gt; marker, so GetUserRolesSQL returns it unchanged whether or
        /// not a where clause is asked for. USER_ROLE_PRIVS already limits rows to the connected
        /// user.
        /// </summary>
        private const string CurrentUserRolesSQL = "\r\n"
            + "SELECT  USERNAME," + "\r\n"
            + "        GRANTED_ROLE," + "\r\n"
            + "        ADMIN_OPTION," + "\r\n"
            + "        DEFAULT_ROLE," + "\r\n"
            + "        OS_GRANTED" + "\r\n"
            + "FROM    USER_ROLE_PRIVS" + "\r\n"
            + "ORDER BY USERNAME";

        /// <summary>
        /// Joining DBA_SYS_PRIVS to DBA_USERS keeps only privileges granted directly to users, not
        /// to roles. The AND fragment below narrows the result to one user.
        /// </summary>
        private const string DBAUserPrivsSQL = "\r\n"
            + "SELECT  USERNAME, " + "\r\n"
            + "        ADMIN_OPTION," + "\r\n"
            + "        PRIVILEGE" + "\r\n"
            + "FROM    DBA_SYS_PRIVS, DBA_USERS" + "\r\n"
            + "WHERE   GRANTEE = USERNAME <WHERECLAUSE>" + "\r\n"
            + "ORDER BY USERNAME";

        private const string DBAUserPrivsWhereSQL = "\r\n"
            + "AND     USERNAME = :NAME";

        /// <summary>
        /// No marker here either, so the includeWhereClause flag has no effect on this variant.
        /// </summary>
        private const string CurrentUserPrivsSQL = "\r\n"
            + "SELECT  USERNAME," + "\r\n"
            + "        PRIVILEGE," + "\r\n"
            + "        ADMIN_OPTION" + "\r\n"
            + "FROM    USER_SYS_PRIVS " + "\r\n"
            + "ORDER BY USERNAME";

        /// <summary>
        /// DBA_TS_QUOTAS holds quotas for every user, hence the optional USERNAME filter. The
        /// USER_TS_QUOTAS variant below covers only the connected user and has no marker.
        /// </summary>
        private const string DBATableSpaceQuotasSQL = "\r\n"
            + "SELECT  TABLESPACE_NAME, " + "\r\n"
            + "        MAX_BYTES" + "\r\n"
            + "FROM    DBA_TS_QUOTAS <WHERECLAUSE>";

        private const string DBATableSpaceQuotasWhereSQL = "\r\n"
            + "WHERE   USERNAME = :NAME";

        private const string CurrentUserTableSpaceQuotasSQL = "\r\n"
            + "SELECT  TABLESPACE_NAME, " + "\r\n"
            + "        MAX_BYTES" + "\r\n"
            + "FROM    USER_TS_QUOTAS";


        /// <summary>
        /// Merges password and kernel limits into one result, with a literal RESOURCE_TYPE column
        /// telling the two apart. UNION ALL keeps duplicate rows instead of removing them.
        /// </summary>
        private const string CurrentUserResourceLimitsSQL = "\r\n"
            + "SELECT    RESOURCE_NAME,"  + "\r\n"
            + "          LIMIT,"          + "\r\n"
            + "          'PASSWORD' RESOURCE_TYPE"  + "\r\n"
            + "FROM      USER_PASSWORD_LIMITS" + "\r\n"
            + "UNION ALL" + "\r\n"
            + "SELECT    RESOURCE_NAME,"  + "\r\n"
            + "          LIMIT,"          + "\r\n"
            + "          'KERNEL' RESOURCE_TYPE"  + "\r\n"
            + "FROM      USER_RESOURCE_LIMITS"  + "\r\n";
        
        /*********** CONSTANTS FOR ROLE SQL ***************/

        private const string DBARoleExistsSQL = "\r\n"
            + "SELECT  ROLE" + "\r\n"
            + "FROM    DBA_ROLES " + "\r\n"
            + "WHERE ROLE = :NAME";

        /// <summary>
        /// Aliases GRANTED_ROLE as ROLE so it returns the same column name as DBARoleExistsSQL.
        /// Only roles granted to the connected user can be found this way.
        /// </summary>
        private const string CurrentRoleExistsSQL = "\r\n"
            + "SELECT  GRANTED_ROLE ROLE" + "\r\n"
            + "FROM    USER_ROLE_PRIVS" + "\r\n"
            + "WHERE USER_ROLE_PRIVS.GRANTED_ROLE = :NAME";

        /// <summary>
        /// With no where clause this lists every role ordered by name. The fragment below restricts
        /// it to the role bound to :NAME.
        /// </summary>
        private const string DBARolePropSQL = "\r\n"
            + "SELECT  ROLE," + "\r\n"
            + "        PASSWORD_REQUIRED" + "\r\n"
            + "FROM    DBA_ROLES <WHERECLAUSE>" + "\r\n"
            + "ORDER BY ROLE";

        private const string DBARolePropWhereSQL = "\r\n"
            + "WHERE ROLE = :NAME";

        /// <summary>
        /// Non-DBA role listing: roles granted to the connected user, aliased to ROLE like the DBA
        /// variant.
        /// </summary>
        private const string CurrentUserRolePropSQL = "\r\n"
            + "SELECT    GRANTED_ROLE ROLE" + "\r\n"
            + "FROM      USER_ROLE_PRIVS <WHERECLAUSE>" + "\r\n"
            + "ORDER BY GRANTED_ROLE";

        private const string CurrentUserRolePropWhereSQL = "\r\n"
            + "WHERE GRANTED_ROLE = :NAME";

        /// <summary>
        /// Joining DBA_ROLE_PRIVS to DBA_ROLES on GRANTEE = ROLE keeps only grants whose grantee is
        /// itself a role, that is, roles granted to roles.
        /// </summary>
        private const string DBARoleRolesSQL = "\r\n"
            + "    SELECT  GRANTEE ROLE," + "\r\n"
            + "        GRANTED_ROLE,   " + "\r\n"
            + "        ADMIN_OPTION" + "\r\n"
            + "    FROM    DBA_ROLE_PRIVS, DBA_ROLES" + "\r\n"
            + "    WHERE   GRANTEE = ROLE <WHERECLAUSE>";

        private const string DBARoleRolesWhereSQL = "\r\n"
            + "AND     ROLE = :NAME";

        /// <summary>
        /// ROLE_ROLE_PRIVS has no WHERE of its own, so its fragment starts with WHERE while the DBA
        /// fragment starts with AND. GetRoleRolesSQL picks the matching one.
        /// </summary>
        private const string CurrentUserRoleRolesSQL = "\r\n"
            + "    SELECT    ROLE," + "\r\n"
            + "              GRANTED_ROLE," + "\r\n"
            + "              ADMIN_OPTION" + "\r\n"
            + "    FROM      ROLE_ROLE_PRIVS <WHERECLAUSE>";

        private const string CurrentUserRoleRolesWhereSQL = "\r\n"
            + "    WHERE ROLE = :NAME";

        /// <summary>
        /// Same join idea as DBARoleRolesSQL, limiting system-privilege grants to grantees that are
        /// roles.
        /// </summary>
        private const string DBARoleSysPrivsSQL = "\r\n"
            + "SELECT  GRANTEE ROLE, " + "\r\n"
            + "        ADMIN_OPTION," + "\r\n"
            + "        PRIVILEGE" + "\r\n"
            + "FROM    DBA_SYS_PRIVS, DBA_ROLES" + "\r\n"
            + "WHERE   GRANTEE = ROLE <WHERECLAUSE>";

        private const string DBARoleSysPrivsWhereSQL = "\r\n"
            + "AND     ROLE = :NAME";

        private const string CurrentUserRoleSysPrivsSQL = "\r\n"
            + "SELECT  ROLE," + "\r\n"
            + "        PRIVILEGE," + "\r\n"
            + "        ADMIN_OPTION" + "\r\n"
            + "FROM    ROLE_SYS_PRIVS <WHERECLAUSE>";

        private const string CurrentUserRoleSysPrivsWhereSQL = "\r\n"
            + "WHERE   ROLE = :NAME";

        /// <summary>
        /// Only a DBA variant exists for profiles, and GetProfileSQL always uses it.
        /// </summary>
        private const string DBAProfileSQL = "\r\n"
            + "SELECT    PROFILE," + "\r\n"
            + "          RESOURCE_NAME," + "\r\n"
            + "          RESOURCE_TYPE," + "\r\n"
            + "          LIMIT" + "\r\n"
            + "FROM      DBA_PROFILES <WHERECLAUSE>";

        private const string DBAProfileWhereSQL = "\r\n"
            + "WHERE     PROFILE = :NAME";



        /*********** SQL FOR TABLESPACE ***************/

        // Query For Default Tablespace
        internal const string DefaultTableSpaceSQL = "SELECT  " + "\r\n"
            + "        DEFAULT_TABLESPACE" + "\r\n"
            + "FROM    USER_USERS ";



	// Begin AWR related SQL

	private const string DBAAWRSnapshotSQL = "\r\n"
            + "SELECT  SNAP_ID," + "\r\n"
	        + "        DBID," + "\r\n"
            + "        INSTANCE_NUMBER," + "\r\n"
            + "        BEGIN_INTERVAL_TIME," + "\r\n"
            + "        END_INTERVAL_TIME," + "\r\n"
            + "        SNAP_LEVEL" + "\r\n"
            + "FROM    DBA_HIST_SNAPSHOT <WHERECLAUSE>";

       /// <summary>
       /// The bind variable here is :SNAP_ID, not the :NAME used by the other filters.
       /// </summary>
       private const string DBAAWRSnapshotWhereSQL = "\r\n"
            + "WHERE   SNAP_ID = :SNAP_ID";

       /// <summary>
       /// Fixed filter with no marker: returns only the end time of the snapshot bound to :SNAP_ID.
       /// </summary>
       private const string DBAAWRSnapshotBasicPropsSQL = "\r\n"
            + "SELECT  END_INTERVAL_TIME" + "\r\n"
            + "FROM    DBA_HIST_SNAPSHOT" + "\r\n"
            + "WHERE   SNAP_ID = :SNAP_ID";




        /*********** SQL FOR USEROBJECTPRIVS ***************/

        private const string UserObjectPrivsWhereSQL = " WHERE GRANTEE = :NAME";

        /// <summary>
        /// Columns are aliased to USERNAME, OBJECT_SCHEMA, OBJECTNAME and ADMIN_OPTION so the DBA
        /// and ALL variants return identical names. ALL_TAB_PRIVS names the owner TABLE_SCHEMA,
        /// hence the different source column below. The marker sits before ORDER BY on the same
        /// line, which is why the fragment begins with a space.
        /// </summary>
        private const string DBAUserObjectPrivsSQL = "\r\n"
           + "SELECT  GRANTEE USERNAME, " + "\r\n"
            + "        OWNER OBJECT_SCHEMA," + "\r\n"
            + "        TABLE_NAME  OBJECTNAME," + "\r\n"
            + "        PRIVILEGE," + "\r\n"
            + "        GRANTABLE ADMIN_OPTION" + "\r\n"
            + "FROM    DBA_TAB_PRIVS <WHERECLAUSE> ORDER BY USERNAME, OBJECT_SCHEMA, OBJECTNAME";

        private const string AllUserObjectPrivsSQL = "\r\n"
             + "SELECT  GRANTEE USERNAME, " + "\r\n"
            + "        TABLE_SCHEMA OBJECT_SCHEMA," + "\r\n"
            + "        TABLE_NAME  OBJECTNAME," + "\r\n"
            + "        PRIVILEGE," + "\r\n"
            + "        GRANTABLE ADMIN_OPTION" + "\r\n"
            + "FROM    ALL_TAB_PRIVS <WHERECLAUSE> ORDER BY USERNAME, OBJECT_SCHEMA, OBJECTNAME";

        //	SYSOPER AND SYSDBA PRIVILEGES
        private const string SysDbaSysOperPrivsWhereSQL  = " WHERE USERNAME = :NAME";
        
        // Used to determine of if the user is sysoper or sysdba
        internal const string SysDbaSysOperPrivsSQL	= "\r\n"
			+"SELECT USERNAME,"								        + "\r\n"
			+"       SYSDBA,"								        + "\r\n"
			+"       SYSOPER " 						                + "\r\n"
			+"FROM   V$PWFILE_USERS <WHERECLAUSE> ORDER BY USERNAME";

        /*********** SQL FOR ROLEOBJECTPRIVS ***************/

        private const string RoleDbaTabWhereSQL = " WHERE GRANTEE = :NAME";

        /// <summary>
        /// Filter for the ROLE_TAB_PRIVS half of the role object-privilege union, paired with
        /// RoleDbaTabWhereSQL for the other half.
        /// </summary>
        private const string RoleRoleTabWhereSQL = " WHERE ROLE = :NAME";

        /// <summary>
        /// Returns the owner only when an object with the bound name, owner and type is visible in
        /// ALL_OBJECTS. An empty result means no match.
        /// </summary>
        internal static string QueryForJavaSupport = "\r\n"
            + "SELECT  OWNER" + "\r\n"
            + "FROM    ALL_OBJECTS" + "\r\n"
			+"WHERE   OBJECT_NAME = :NAME " + "\r\n"
			+"AND     OWNER = :OWNER " + "\r\n" 
			+"AND     OBJECT_TYPE = :TYPE";

        /// <summary>
        /// Reads the connected user's creation time, default and temporary tablespaces and name
        /// from USER_USERS.
        /// </summary>
        internal static string Queryusrschema = "\r\n"
            + "SELECT  CREATED," + "\r\n"
            + "        DEFAULT_TABLESPACE," + "\r\n"
            + "        TEMPORARY_TABLESPACE," + "\r\n"
            + "        USERNAME" + "\r\n"
            + "FROM    USER_USERS";

        /// <summary>
        /// Lists user names and creation times from ALL_USERS, which needs no access to DBA_ views.
        /// </summary>
        internal static string Querysysoperschema = "\r\n"
            + "SELECT  CREATED," + "\r\n"
            + "        USERNAME" + "\r\n"
            + "FROM    ALL_USERS";

        /// <summary>
        /// Lists every user name from DBA_USERS, which does need access to DBA_ views.
        /// </summary>
        internal static string Queryallschema = "\r\n"
            + "SELECT USERNAME" + "\r\n"
            + "FROM   DBA_USERS";

        internal static string QueryGlobalDBName = "\r\n"
            + "SELECT GLOBAL_NAME " + "\r\n"
            + "FROM   GLOBAL_NAME";

        internal static string QueryAllUsers = "\r\n"
            + "SELECT USERNAME " + "\r\n"
            + "FROM   ALL_USERS";

        /// <summary>
        /// Lists the names of the system privileges known to the database, from
        /// SYSTEM_PRIVILEGE_MAP.
        /// </summary>
        internal static string QueryAllSysPrivileges = "\r\n"
			+"SELECT NAME " 								+ "\r\n"
			+"FROM   SYSTEM_PRIVILEGE_MAP";

        /// <summary>
        /// Role grants to the grantee bound to :GRANTEE, with their admin option.
        /// </summary>
        internal static string m_dbaRolesPrivs = "\r\n"
			+"SELECT GRANTED_ROLE,"								+ "\r\n"
			+"       ADMIN_OPTION"								+ "\r\n"
			+"FROM   DBA_ROLE_PRIVS" 						+ "\r\n"
			+"WHERE  GRANTEE = :GRANTEE"                 ;

        /// <summary>
        /// SELECT USER FROM DUAL returns the session's user name as a single row.
        /// </summary>
        internal static string QueryToGetLoggedInUserName = "\r\n"
            + "SELECT USER" + "\r\n"
            + "FROM DUAL";

        /// <summary>
        /// Anonymous PL/SQL block, not a query. :RAC_CLUSTER_STATUS is an output bind set to 1 when
        /// DBMS_UTILITY.IS_CLUSTER_DATABASE reports a clustered database and 0 otherwise, so the
        /// caller binds it as an output parameter.
        /// </summary>
        internal static string QueryRacClusterStatus =
            "BEGIN\n" +
            "IF DBMS_UTILITY.IS_CLUSTER_DATABASE()\n" +
            "THEN\n" +
            ":RAC_CLUSTER_STATUS := 1;\n" +
            "ELSE\n" +
            ":RAC_CLUSTER_STATUS := 0;\n" +
            "END IF;" +
            "END;";

        /// <summary>
        /// Ends in WHERE followed by the marker, and GetQueryDBAViewPrivs returns it unchanged. A
        /// condition therefore has to be substituted for &lt;WHERECLAUSE&gt; before execution, or
        /// the statement is incomplete.
        /// </summary>
        private static string QueryDBAViewPrivs = "\r\n"
           + "SELECT  VIEW_NAME" + "\r\n"
           + "FROM    ALL_VIEWS" + "\r\n"
           + "WHERE   <WHERECLAUSE>";


        /// <summary>
        /// Composite format string for String.Format: {0} is the filter for the DBA_TAB_PRIVS half
        /// and {1} for the ROLE_TAB_PRIVS half. Any literal brace added to this text has to be
        /// doubled, or Format throws a FormatException.
        /// </summary>
        internal static string DBARoleObjectPrivsSQL = "\r\n"
            + "SELECT  GRANTEE ROLENAME," + "\r\n"
            + "        OWNER OBJECT_SCHEMA," + "\r\n"
            + "        TABLE_NAME  OBJECTNAME," + "\r\n"
            + "        PRIVILEGE," + "\r\n"
            + "        GRANTABLE ADMIN_OPTION" + "\r\n"
            + "FROM    DBA_TAB_PRIVS {0} UNION \r\n"
            + "SELECT  ROLE ROLENAME," + "\r\n"
            + "        OWNER OBJECT_SCHEMA," + "\r\n"
            + "        TABLE_NAME  OBJECTNAME," + "\r\n"
            + "        PRIVILEGE," + "\r\n"
            + "        GRANTABLE ADMIN_OPTION" + "\r\n"
            + "FROM   ROLE_TAB_PRIVS {1}  ORDER BY ROLENAME, OBJECT_SCHEMA, OBJECTNAME ";


        /// <summary>
        /// ALL_TAB_PRIVS counterpart with the same {0} and {1} slots and output columns. Its first
        /// half takes the schema from TABLE_SCHEMA instead of OWNER.
        /// </summary>
        internal static string AllRoleObjectPrivsSQL = "\r\n"
            + "SELECT  GRANTEE ROLENAME," + "\r\n"
            + "        TABLE_SCHEMA OBJECT_SCHEMA," + "\r\n"
            + "        TABLE_NAME  OBJECTNAME," + "\r\n"
            + "        PRIVILEGE," + "\r\n"
            + "        GRANTABLE ADMIN_OPTION" + "\r\n"
            + "FROM    ALL_TAB_PRIVS {0} UNION \r\n"
            + "SELECT  ROLE ROLENAME," + "\r\n"
            + "        OWNER OBJECT_SCHEMA," + "\r\n"
            + "        TABLE_NAME  OBJECTNAME," + "\r\n"
            + "        PRIVILEGE," + "\r\n"
            + "        GRANTABLE ADMIN_OPTION" + "\r\n"
            + "FROM   ROLE_TAB_PRIVS {1}  ORDER BY ROLENAME, OBJECT_SCHEMA, OBJECTNAME ";
        #endregion //Sql Constants

        /// <summary>
        /// All members are static or const, and the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private ConnectionSQLList()
        {
        }

        internal static string GetQueryDBAViewPrivs()
        {
            string sql = QueryDBAViewPrivs;
            return sql;
        }

    
        internal static string GetCurrentUserPropSQL()
        {
            return CurrentUserPropSQL;
        }

        internal static string GetCurrentUserLimits() 
        {
            return CurrentUserResourceLimitsSQL;
        }

        /// <summary>
        /// Picks a template by flag, then fills or clears &lt;WHERECLAUSE&gt;. The current-user
        /// template has no marker, so with useDBATable false both branches return it as is. With
        /// true and a where clause, the DBA_TS_QUOTAS query gains WHERE USERNAME = :NAME on a new
        /// line.
        /// </summary>
        internal static string GetUserTSQuotasSQL(bool useDBATable, bool includeWhereClause)
        {
            String sql = String.Empty;
            if (useDBATable)
            {
                sql = DBATableSpaceQuotasSQL;
            }
            else
            {
                sql = CurrentUserTableSpaceQuotasSQL;
            }
            if (includeWhereClause)
            {
                sql = sql.Replace("<WHERECLAUSE>", DBATableSpaceQuotasWhereSQL);
            }
            else
            {
                sql = sql.Replace("<WHERECLAUSE>", String.Empty);
            }
            return sql;
        }


        /// <summary>
        /// Example: (true, true) yields the join of DBA_SYS_PRIVS and DBA_USERS followed by AND
        /// USERNAME = :NAME and then ORDER BY USERNAME. (false, either) returns CurrentUserPrivsSQL
        /// unchanged.
        /// </summary>
        internal static string GetUserPrivsSQL(bool useDBATable, bool includeWhereClause)
        {
            String sql = String.Empty;
            if (useDBATable)
            {
                sql = DBAUserPrivsSQL;
            }
            else
            {
                sql = CurrentUserPrivsSQL;
            }
            if (includeWhereClause)
            {
                sql = sql.Replace("<WHERECLAUSE>", DBAUserPrivsWhereSQL);
            }
            else
            {
                sql = sql.Replace("<WHERECLAUSE>", String.Empty);
            }
            return sql;
        }


        /// <summary>
        /// The DBA template already has WHERE GRANTEE = USERNAME, so the AND fragment extends it.
        /// (true, false) removes the marker and returns roles for every user, ordered by name.
        /// </summary>
        internal static string GetUserRolesSQL(bool useDBATable, bool includeWhereClause)
        {
            String sql = String.Empty;
            if (useDBATable)
            {
                sql = DBAUserRolesSQL;
            }
            else
            {
                sql = CurrentUserRolesSQL;
            }
            if (includeWhereClause)
            {
                sql = sql.Replace("<WHERECLAUSE>", DBAUserRolesWhereSQL);
            }
            else
            {
                sql = sql.Replace("<WHERECLAUSE>", String.Empty);
            }
            return sql;
        }

 
        /// <summary>
        /// Both templates carry the marker, so the same USERNAME filter applies to DBA_USERS and
        /// ALL_USERS; only the selected columns differ between the two.
        /// </summary>
        internal static string GetUserPropSQL(bool useDBATable, bool includeWhereClause)
        {
            String sql = String.Empty;
            if (useDBATable)
            {
                sql = DBAUsersPropSQL;
            }
            else
            {
                sql = ALLUsersPropSQL;
            }
            if (includeWhereClause)
            {
                sql = sql.Replace("<WHERECLAUSE>", DBAUsersPropWhereSQL);
            }
            else
            {
                sql = sql.Replace("<WHERECLAUSE>", String.Empty);
            }
            return sql;
        }


        /// <summary>
        /// No flag for the view: profiles are always read from DBA_PROFILES, optionally filtered to
        /// the profile bound to :NAME.
        /// </summary>
        internal static string GetProfileSQL(bool includeWhereClause)
        {
            String sql = DBAProfileSQL;
            if (includeWhereClause)
            {
                sql = sql.Replace("<WHERECLAUSE>", DBAProfileWhereSQL);
            }
            else
            {
                sql = sql.Replace("<WHERECLAUSE>", String.Empty);
            }
            return sql;
        }


        /// <summary>
        /// Each branch pairs its template with its own fragment: AND for the DBA join, whose text
        /// already has WHERE, and WHERE for ROLE_SYS_PRIVS, which has none.
        /// </summary>
        internal static string GetRoleSysPrivsSQL(bool useDBATable, bool includeWhereClause)
        {
            String sql = String.Empty;
            if (useDBATable)
            {
                sql = DBARoleSysPrivsSQL;
                if (includeWhereClause)
                {
                    sql = sql.Replace("<WHERECLAUSE>", DBARoleSysPrivsWhereSQL);
                }
                else
                {
                    sql = sql.Replace("<WHERECLAUSE>", String.Empty);
                }
            }
            else
            {
                sql = CurrentUserRoleSysPrivsSQL;
                if (includeWhereClause)
                {
                    sql = sql.Replace("<WHERECLAUSE>", CurrentUserRoleSysPrivsWhereSQL);
                }
                else
                {
                    sql = sql.Replace("<WHERECLAUSE>", String.Empty);
                }
            }
            return sql;
        }


        /// <summary>
        /// Neither template has a WHERE, so both fragments start with WHERE. They differ in
        /// filtering ROLE versus GRANTED_ROLE.
        /// </summary>
        internal static string GetRolePropSQL(bool useDBATable, bool includeWhereClause)
        {
            String sql = String.Empty;
            if (useDBATable)
            {
                sql = DBARolePropSQL;
                if (includeWhereClause)
                {
                    sql = sql.Replace("<WHERECLAUSE>", DBARolePropWhereSQL);
                }
                else
                {
                    sql = sql.Replace("<WHERECLAUSE>", String.Empty);
                }
            }
            else
            {
                sql = CurrentUserRolePropSQL;
                if (includeWhereClause)
                {
                    sql = sql.Replace("<WHERECLAUSE>", CurrentUserRolePropWhereSQL);
                }
                else
                {
                    sql = sql.Replace("<WHERECLAUSE>", String.Empty);
                }
            }
            return sql;
        }


        /// <summary>
        /// No marker to fill. The flag alone picks DBA_ROLES or the connected user's granted roles,
        /// and both bind :NAME.
        /// </summary>
        internal static string GetRoleExistsSQL(bool useDBATable)
        {
            if (useDBATable == false)
            {
                return CurrentRoleExistsSQL;
            }
            return DBARoleExistsSQL;
        }


        /// <summary>
        /// Checks useDBATable twice, once for the template and once for the fragment, because the
        /// DBA text needs AND and the current-user text needs WHERE.
        /// </summary>
        internal static string GetRoleRolesSQL(bool useDBATable, bool includeWhereClause)
        {
            String sql = String.Empty;
            if (useDBATable)
            {
                sql = DBARoleRolesSQL;
            }
            else
            {
                sql = CurrentUserRoleRolesSQL;
            }
            if (includeWhereClause)
            {
                if (useDBATable)
                {
                    sql = sql.Replace("<WHERECLAUSE>", DBARoleRolesWhereSQL);
                }
                else
                {
                    sql = sql.Replace("<WHERECLAUSE>", CurrentUserRoleRolesWhereSQL);
                }
            }
            else
            {
                sql = sql.Replace("<WHERECLAUSE>", String.Empty);
            }
            return sql;
        }


        /// <summary>
        /// Reads DBA_HIST_SNAPSHOT only. With a where clause the caller binds :SNAP_ID; without one
        /// every snapshot row is returned.
        /// </summary>
        internal static string GetAWRSnapshotPropSQL(bool includeWhereClause)
        {
            String sql = DBAAWRSnapshotSQL;
            if (includeWhereClause)
            {
                sql = sql.Replace("<WHERECLAUSE>", DBAAWRSnapshotWhereSQL);
            }
            else
            {
                sql = sql.Replace("<WHERECLAUSE>", String.Empty);
            }
            return sql;
        }

        internal static string GetAWRSnapshotBasicPropsSQL()
        {
            String sql = DBAAWRSnapshotBasicPropsSQL;

            return sql;
        }


        /// <summary>
        /// With a where clause both variants filter GRANTEE through the same leading-space
        /// fragment, e.g. FROM DBA_TAB_PRIVS WHERE GRANTEE = :NAME ORDER BY USERNAME,
        /// OBJECT_SCHEMA, OBJECTNAME.
        /// </summary>
        internal static string GetUserObjectPrivsSQL(bool bUseDbaTable, bool bIncludeWhereClause)
        {
            String sql = String.Empty;
            if (bUseDbaTable)
            {
                sql = DBAUserObjectPrivsSQL;
            }
            else
            {
                sql = AllUserObjectPrivsSQL;
            }
            if (bIncludeWhereClause)
            {
                sql = sql.Replace("<WHERECLAUSE>", UserObjectPrivsWhereSQL);
            }
            else
            {
                sql = sql.Replace("<WHERECLAUSE>", String.Empty);
            }
            return sql;
        }

		//	START SYSDBA/SYSOPER GET METHODS
		internal static string GetUserSysDbaSysOperPrivsSQL(bool bIncludeWhereClause)
        {
            // Reads V$PWFILE_USERS, where SYSDBA and SYSOPER are flags per user. The fragment
            // filters to the user bound to :NAME.
            String sql = SysDbaSysOperPrivsSQL;
            if (bIncludeWhereClause)
            {
                sql = sql.Replace("<WHERECLAUSE>", SysDbaSysOperPrivsWhereSQL);
            }
            else
            {
                sql = sql.Replace("<WHERECLAUSE>", String.Empty);
            }
            return sql;
        }
		//	END SYSDBA/SYSOPER GET METHODS

        internal static string GetRoleObjectPrivsSQL(bool bUseDbaTable, bool bIncludeWhereClause)
        {
            // Fills the {0} and {1} format slots instead of replacing a marker. Without a where
            // clause both become empty, so the UNION returns object grants for every grantee and
            // role.
            String sql = String.Empty;
            if (bUseDbaTable)
            {
                sql = DBARoleObjectPrivsSQL;
            }
            else
            {
                sql = AllRoleObjectPrivsSQL;
            }
            if (bIncludeWhereClause)
            {
                // :NAME now occurs once in each half of the UNION. Unless the command binds by
                // name, MELTALIN.NET binds by position and needs one value per occurrence. UNION also
                // drops rows that both views return identically.
                sql = String.Format(sql,
                    RoleDbaTabWhereSQL,
                    RoleRoleTabWhereSQL);
            }
            else
            {
                sql = String.Format(sql,
                    string.Empty,
                    string.Empty );
            }
            return sql;
        }
    }
}
