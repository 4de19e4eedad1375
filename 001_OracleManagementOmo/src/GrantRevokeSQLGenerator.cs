/*
 * Builds Oracle GRANT and REVOKE text for system privileges and roles, object privileges, queue
 * privileges and the ADMINISTER_RESOURCE_MANAGER privilege. The constructor wires fixed arrays of
 * StringTemps pieces. A few clause objects (keyword, privileges, users, object name, admin option)
 * are shared by reference across several of these templates. Each public method first clears the
 * clauses it uses, fills their Value from its arguments, then passes the matching array to
 * StringTemps.GetStringStmtFromArray. Because the clauses are shared instance state, calls on one
 * instance overwrite each other's values and must not run at the same time.
 */
using System;
using System.Collections;
using System.Text;
namespace Oracle.Management.Omo
{
   /// <summary>
	/// This Class Generates SQL for Grant and Revoke operations
	/// on users and roles.
	/// </summary>
	public class GrantRevokeSQLGenerator : OmoSQLGenerator
	{
		//Grant Revoke for system privileges and Roles
		private StringTemps[] m_grantRevokeRolesSystemPrivileges;
		/// <summary>
		/// Holds the comma-separated privilege list for the role and object templates. The queue
		/// template reuses it for one quoted privilege at a time.
		/// </summary>
		private StringTemps m_privilegesClause;
		/// <summary>
		/// For plain SQL it holds GRANT or REVOKE. For the queue and resource manager templates it
		/// holds the package procedure call prefix instead.
		/// </summary>
		private StringTemps m_grantRevokeKeyword;
		private StringTemps m_toFromKeyword;
		/// <summary>
		/// Holds the grantee text. Its form depends on the method: a joined list for role and
		/// object grants, one quoted name per statement for queue and resource manager calls.
		/// </summary>
		private StringTemps m_usersClause;
		/// <summary>
		/// Either stays empty, points at m_adminOptionClauseSpec for the WITH ... OPTION suffix, or
		/// holds TRUE or FALSE for the PL/SQL procedure parameters.
		/// </summary>
		private StringTemps m_adminOptionClause;

		//Grant Revoke for Object Privileges
		private StringTemps[] m_grantRevokeObjectPrivileges;
		/// <summary>
		/// Holds the object or queue name. It is passed raw for object grants and quoted for queue
		/// grants.
		/// </summary>
		private StringTemps m_objectNameClause;

		//Grant Revoke for Queue Privileges
		private StringTemps[] m_grantRevokeQueuePrivs;
		/// <summary>
		/// Holds the grant_option argument tail. It is spliced into slot 21 of the queue template
		/// only when granting.
		/// </summary>
		private StringTemps[] m_grantQueuePrivs;
		private string GrantQueuePrivsProcedure = "DBMS_AQADM.GRANT_QUEUE_PRIVILEGE(";
		private string RevokeQueuePrivsProcedure = "DBMS_AQADM.REVOKE_QUEUE_PRIVILEGE(";

		//for queue grant (and only queue grant) with and without grant option
		//we have a different adminoption. Which is why we need this extra clause
		private StringTemps[] m_adminOptionClauseSpec;
		/// <summary>
		/// Holds WITH ADMIN OPTION or WITH GRANT OPTION, depending on which SQL method set it last.
		/// </summary>
		private StringTemps m_AdminOrGrantKeyword;


		//Grant Revoke for ARM
		private string GrantARMPrivsProcedure = "DBMS_RESOURCE_MANAGER_PRIVS.GRANT_SYSTEM_PRIVILEGE(";
		private string RevokeARMPrivsProcedure = "DBMS_RESOURCE_MANAGER_PRIVS.REVOKE_SYSTEM_PRIVILEGE(";
		/// <summary>
		/// Holds the anonymous-block templates. The grant form has an admin_option argument; the
		/// revoke form has none.
		/// </summary>
		private StringTemps[] m_grantARMPrivs;
		private StringTemps[] m_revokeARMPrivs;


		/// <summary>
		/// All templates are built once here. Later calls only change the Value of the shared
		/// clause objects, never the arrays themselves.
		/// </summary>
		public GrantRevokeSQLGenerator()
		{

			//Grant Revoke for system privileges and Roles
            m_grantRevokeRolesSystemPrivileges = new StringTemps[6];
			m_privilegesClause = new StringTemps();
			m_usersClause = new StringTemps();
			m_adminOptionClause = new StringTemps();
			m_grantRevokeKeyword = new StringTemps();
			m_toFromKeyword = new StringTemps();
			m_toFromKeyword.AddSpaceBefore = false;

			//Grant Revoke for Queue Privileges
            m_grantQueuePrivs = new StringTemps[6];

			m_AdminOrGrantKeyword = new StringTemps();
			m_AdminOrGrantKeyword.AddSpaceBefore = false;

			// This single instance is placed in several arrays, so every template line break uses
			// the same text.
			StringTemps newLine = new StringTemps("\r\n  ");

			// The slot order is the statement order: keyword, privileges, line break, TO or FROM,
			// grantees, then the optional admin suffix.
			m_grantRevokeRolesSystemPrivileges[0] = m_grantRevokeKeyword ;
			m_grantRevokeRolesSystemPrivileges[1] = m_privilegesClause  ;
			m_grantRevokeRolesSystemPrivileges[2] = newLine  ;
			m_grantRevokeRolesSystemPrivileges[3] = m_toFromKeyword  ;
			m_grantRevokeRolesSystemPrivileges[4] = m_usersClause  ;
			m_grantRevokeRolesSystemPrivileges[5] = m_adminOptionClause  ;


			//Grant Revoke for Object Privileges
            m_grantRevokeObjectPrivileges = new StringTemps[9];
			m_objectNameClause = new StringTemps();

			m_grantRevokeObjectPrivileges[0] = m_grantRevokeKeyword ;
			m_grantRevokeObjectPrivileges[1] = m_privilegesClause  ;
			m_grantRevokeObjectPrivileges[2] = newLine  ;
			m_grantRevokeObjectPrivileges[3] = m_keywordTokens.ON ;
			m_grantRevokeObjectPrivileges[3].AddSpaceBefore = false ;
			m_grantRevokeObjectPrivileges[4] = m_objectNameClause ;
			m_grantRevokeObjectPrivileges[5] = newLine ;
			m_grantRevokeObjectPrivileges[6] = m_toFromKeyword ;
			m_grantRevokeObjectPrivileges[6].AddSpaceBefore = false ;
			m_grantRevokeObjectPrivileges[7] = m_usersClause ;
			m_grantRevokeObjectPrivileges[8] = m_adminOptionClause;


			// Assigned to m_adminOptionClause when an option is requested, so the suffix starts on
			// its own line.
			m_adminOptionClauseSpec = new StringTemps[2];
			m_adminOptionClauseSpec[0] = newLine;
			m_adminOptionClauseSpec[1] = m_AdminOrGrantKeyword;


			//Grant Revoke for Queue Privileges
			//The Commong part for grant and revoke
			m_grantRevokeQueuePrivs = new StringTemps[26];

			// Lays out a BEGIN block that calls the queue procedure with named privilege,
			// queue_name and grantee arguments.
			m_grantRevokeQueuePrivs[0] = m_keywordTokens.BEGIN;
			m_grantRevokeQueuePrivs[1] = m_keywordTokens.NEWLINE;
			m_grantRevokeQueuePrivs[2] = m_keywordTokens.TAB;
			m_grantRevokeQueuePrivs[3] = m_grantRevokeKeyword;
			m_grantRevokeQueuePrivs[4] = m_keywordTokens.NEWLINE;
			m_grantRevokeQueuePrivs[5] = m_keywordTokens.TAB;
			m_grantRevokeQueuePrivs[6] = m_keywordTokens.TAB;
			m_grantRevokeQueuePrivs[7] = new StringTemps("privilege =>");
			m_grantRevokeQueuePrivs[8] = m_privilegesClause;
			m_grantRevokeQueuePrivs[9] = m_keywordTokens.COMMA;
			m_grantRevokeQueuePrivs[10] = m_keywordTokens.NEWLINE;
			m_grantRevokeQueuePrivs[11] = m_keywordTokens.TAB;
			m_grantRevokeQueuePrivs[12] = m_keywordTokens.TAB;
			m_grantRevokeQueuePrivs[13] = new StringTemps("queue_name=>");
			m_grantRevokeQueuePrivs[14] = m_objectNameClause;
			m_grantRevokeQueuePrivs[15] = m_keywordTokens.COMMA;
			m_grantRevokeQueuePrivs[16] = m_keywordTokens.NEWLINE;
			m_grantRevokeQueuePrivs[17] = m_keywordTokens.TAB;
			m_grantRevokeQueuePrivs[18] = m_keywordTokens.TAB;
			m_grantRevokeQueuePrivs[19] = new StringTemps("grantee=>");
			m_grantRevokeQueuePrivs[20] = m_usersClause;
			// Placeholder slot. It is set to m_grantQueuePrivs for grant and emptied for revoke,
			// since only the grant procedure takes grant_option.
			m_grantRevokeQueuePrivs[21] = new StringTemps();
			m_grantRevokeQueuePrivs[22] = m_keywordTokens.CLOSEBRACKET;
			m_grantRevokeQueuePrivs[23] = m_keywordTokens.SEMICOLON;
			m_grantRevokeQueuePrivs[24] = m_keywordTokens.NEWLINE;
			m_grantRevokeQueuePrivs[25] = m_keywordTokens.ENDWITHSEMICOLON;

			//additional for grant
			m_grantQueuePrivs[0] = m_keywordTokens.COMMA;
			m_grantQueuePrivs[1] = m_keywordTokens.NEWLINE;
			m_grantQueuePrivs[2] = m_keywordTokens.TAB;
			m_grantQueuePrivs[3] = m_keywordTokens.TAB;
			m_grantQueuePrivs[4] = new StringTemps("grant_option=>");
			m_grantQueuePrivs[5] = m_adminOptionClause;

			// Grant Revoke for ARM
			m_grantARMPrivs = new StringTemps[25];
			m_grantARMPrivs[0] = m_keywordTokens.BEGIN;
			m_grantARMPrivs[1] = m_keywordTokens.NEWLINE;
			m_grantARMPrivs[2] = m_keywordTokens.TAB;
			m_grantARMPrivs[3] = this.m_grantRevokeKeyword;
			m_grantARMPrivs[4] = m_keywordTokens.NEWLINE;
			m_grantARMPrivs[5] = m_keywordTokens.TAB;
			m_grantARMPrivs[6] = m_keywordTokens.TAB;
			m_grantARMPrivs[7] = new StringTemps("grantee_name=>");
			m_grantARMPrivs[8] = this.m_usersClause;
			m_grantARMPrivs[9] = m_keywordTokens.COMMA;
			m_grantARMPrivs[10] = m_keywordTokens.NEWLINE;
			m_grantARMPrivs[11] = m_keywordTokens.TAB;
			m_grantARMPrivs[12] = m_keywordTokens.TAB;
			// The privilege name is fixed text, so these templates only ever handle
			// ADMINISTER_RESOURCE_MANAGER.
			m_grantARMPrivs[13] = new StringTemps("privilege_name=>'ADMINISTER_RESOURCE_MANAGER'");
			m_grantARMPrivs[14] = m_keywordTokens.COMMA;
			m_grantARMPrivs[15] = m_keywordTokens.NEWLINE;
			m_grantARMPrivs[16] = m_keywordTokens.TAB;
			m_grantARMPrivs[17] = m_keywordTokens.TAB;
			m_grantARMPrivs[18] = new StringTemps("admin_option=>"); 
			m_grantARMPrivs[19] = this.m_adminOptionClause;
			m_grantARMPrivs[20] = new StringTemps();
			m_grantARMPrivs[21] = m_keywordTokens.CLOSEBRACKET;
			m_grantARMPrivs[22] = this.m_keywordTokens.SEMICOLON;
			m_grantARMPrivs[23] = this.m_keywordTokens.NEWLINE;
			m_grantARMPrivs[24] = this.m_keywordTokens.ENDWITHSEMICOLON;
			m_grantARMPrivs[24].AddSpaceBefore = false ;

			m_revokeARMPrivs = new StringTemps[18];
			m_revokeARMPrivs[0] = m_keywordTokens.BEGIN;
			m_revokeARMPrivs[1] = m_keywordTokens.NEWLINE;
			m_revokeARMPrivs[2] = m_keywordTokens.TAB;
			m_revokeARMPrivs[3] = this.m_grantRevokeKeyword;
			m_revokeARMPrivs[4] = m_keywordTokens.NEWLINE;
			m_revokeARMPrivs[5] = m_keywordTokens.TAB;
			m_revokeARMPrivs[6] = m_keywordTokens.TAB;
			m_revokeARMPrivs[7] = new StringTemps("revokee_name =>");
			m_revokeARMPrivs[8] = this.m_usersClause;
			m_revokeARMPrivs[9] = m_keywordTokens.COMMA;
			m_revokeARMPrivs[10] = m_keywordTokens.NEWLINE;
			m_revokeARMPrivs[11] = m_keywordTokens.TAB;
			m_revokeARMPrivs[12] = m_keywordTokens.TAB;
			m_revokeARMPrivs[13] = new StringTemps("privilege_name=>'ADMINISTER_RESOURCE_MANAGER'");
			m_revokeARMPrivs[14] = m_keywordTokens.CLOSEBRACKET;
			m_revokeARMPrivs[15] = this.m_keywordTokens.SEMICOLON;
			m_revokeARMPrivs[16] = this.m_keywordTokens.NEWLINE;
			m_revokeARMPrivs[17] = this.m_keywordTokens.ENDWITHSEMICOLON;

		}


		/// <summary>
		/// Clears every clause used by the role template so values from an earlier call cannot leak
		/// into this statement.
		/// </summary>
		private void InitGrantRevokeRolesSystemPrivilegesClause()
		{
			m_privilegesClause.Value = String.Empty ;
			m_usersClause.Value = String.Empty ;
			m_adminOptionClause.Value = String.Empty ;
			m_grantRevokeKeyword.Value = String.Empty ;
			m_toFromKeyword.Value = String.Empty ;
		}

		private void InitGrantRevokeObjectPrivilegesClause()
		{
			m_privilegesClause.Value = String.Empty ;
			m_usersClause.Value = String.Empty ;
			m_adminOptionClause.Value = String.Empty ;
			m_grantRevokeKeyword.Value = String.Empty ;
			m_toFromKeyword.Value = String.Empty ;
			m_objectNameClause.Value = String.Empty;
		}

		/// <summary>
		/// Resets only the per-statement values. The queue loop calls this before each combination
		/// while keeping the keyword, object name and option.
		/// </summary>
		private void InitSubsetForQueueOnly()
		{
			m_privilegesClause.Value = String.Empty;
			this.m_usersClause.Value = String.Empty;
		}

		/// <summary>
		/// Doubles embedded quotes and wraps the value, so O'Brien becomes 'O''Brien'. A null value
		/// gives two quotes.
		/// </summary>
		private static String QuoteLiteral(String value)
		{
			return "'" + (value == null ? String.Empty : value.Replace("'", "''")) + "'";
		}


		/// <summary>
		/// Emits one statement covering all privileges and users. An empty list leaves that clause
		/// empty, and a null list makes foreach throw NullReferenceException.
		/// </summary>
		public String GetGrantRevokeRolesSystemPrivsSQL(bool forRevoke, ArrayList privList,
														ArrayList userList, bool withAdminOption)
		{
			InitGrantRevokeRolesSystemPrivilegesClause();

			if(forRevoke)
			{
				m_grantRevokeKeyword.Value = "REVOKE" ;
				m_toFromKeyword.Value = "FROM" ;
			}
			else
			{
				m_grantRevokeKeyword.Value = "GRANT" ;
				m_toFromKeyword.Value = "TO" ;
			}
			// When the option is false, nothing is assigned here; m_adminOptionClause keeps
			// whatever the Init step gave it.
			if(withAdminOption)
			{
				m_AdminOrGrantKeyword.Value = "WITH ADMIN OPTION";
				m_adminOptionClause.ValuseAsArray = m_adminOptionClauseSpec ;
			}

			// Joins items with a comma, line break and two spaces. For example, CONNECT and
			// RESOURCE become "CONNECT,\r\n  RESOURCE". A non-string element makes the foreach
			// cast throw InvalidCastException.
			bool isFirst = true ;
			StringBuilder strBuilder = new StringBuilder(256);
			foreach(String aPriv in privList)
			{
				if(!isFirst)
				{
					strBuilder.Append(",").Append("\r\n").Append("  ").Append(aPriv);
				}
				else
				{
					strBuilder.Append(aPriv);
					isFirst = false ;
				}
			}
			m_privilegesClause.Value = strBuilder.ToString() ;
			isFirst = true ;
			// Empties the builder so it can be reused for the user list without keeping the
			// privilege text.
			strBuilder.Length = 0;
			foreach(String user in userList)
			{
				if(!isFirst)
				{
					strBuilder.Append(",").Append("\r\n").Append("  ").Append(user);
				}
				else
				{
					strBuilder.Append(user);
					isFirst = false ;
				}
			}
			m_usersClause.Value = strBuilder.ToString() ;

			return StringTemps.GetStringStmtFromArray(m_grantRevokeRolesSystemPrivileges) ;
		}
		
				/// <summary>
		/// Generates SQL to grant or revoke the ADMINISTER_RESOURCE_MANAGER privilege.
		/// </summary>
		/// <param name="forRevoke">Grant or Revoke</param>
		/// <param name="user">User to which privs file</param>
		/// <param name="withAdminOption">with or without admin option</param>
		/// <returns>Sql to Grant OR Revoke the system privs</returns>
		public String GetGrantRevokeARMPrivsSql(bool forRevoke, String user,
									            bool withAdminOption)
		{
			// Produces one anonymous block for a single user, with the user name quoted through
			// QuoteLiteral.
			StringBuilder strBuilder = new StringBuilder();
			InitSubsetForARMOnly();
			if(withAdminOption)
			{
				m_adminOptionClause.Value = "TRUE";
			}
			else
			{
				m_adminOptionClause.Value = "FALSE";
			}
			m_usersClause.Value = QuoteLiteral(user) ;
			// The keyword clause holds the procedure prefix, and the array chosen decides whether
			// admin_option appears at all.
			if(forRevoke)
			{
				m_grantRevokeKeyword.Value = RevokeARMPrivsProcedure ;
				strBuilder.Append(StringTemps.GetStringStmtFromArray(m_revokeARMPrivs)) ;
			}
			else
			{
				m_grantRevokeKeyword.Value = GrantARMPrivsProcedure ;
				strBuilder.Append(StringTemps.GetStringStmtFromArray(m_grantARMPrivs)) ;
			}
			return strBuilder.ToString() ;
		}

		/// <summary>
		/// Clears only the two clauses this method sets itself. m_usersClause is overwritten right
		/// after.
		/// </summary>
		private void InitSubsetForARMOnly()
		{
			m_adminOptionClause.Value = String.Empty ;
			m_grantRevokeKeyword.Value = String.Empty ;
		}

		/// <summary>
		/// Same flow as the role method but with the ON object slot. The object name is inserted as
		/// given, without quoting.
		/// </summary>
		public String GetGrantRevokeObjectPrivsSQL(bool forRevoke, ArrayList privList,
												   ArrayList userList, String objectName, 				
												   bool withGrantOption)
		{
			InitGrantRevokeObjectPrivilegesClause();

			if(forRevoke)
			{
				m_grantRevokeKeyword.Value = "REVOKE" ;
				m_toFromKeyword.Value = "FROM" ;
			}
			else
			{
				m_grantRevokeKeyword.Value = "GRANT" ;
				m_toFromKeyword.Value = "TO" ;
			}
			if(withGrantOption)
			{
				m_AdminOrGrantKeyword.Value = "WITH GRANT OPTION";
				m_adminOptionClause.ValuseAsArray = m_adminOptionClauseSpec ;
			}

			bool isFirst = true ;
			StringBuilder strBuilder = new StringBuilder(256);
			foreach(String aPriv in privList)
			{
				if(!isFirst)
				{
					strBuilder.Append(",").Append("\r\n").Append("  ").Append(aPriv);
				}
				else
				{
					strBuilder.Append(aPriv);
					isFirst = false ;
				}
			}
			m_privilegesClause.Value = strBuilder.ToString() ;
			isFirst = true ;
			strBuilder.Length = 0;
			foreach(String user in userList)
			{
				if(!isFirst)
				{
					strBuilder.Append(",").Append("\r\n").Append("  ").Append(user);
				}
				else
				{
					strBuilder.Append(user);
					isFirst = false ;
				}
			}
			m_usersClause.Value = strBuilder.ToString() ;

			m_objectNameClause.Value = objectName;

			return StringTemps.GetStringStmtFromArray(m_grantRevokeObjectPrivileges) ;
		}
		
		/// <summary>
		/// Returns a list of separate PL/SQL blocks instead of one string. The queue procedures
		/// take a single privilege and grantee per call, so there is one block for each pair.
		/// </summary>
		public ArrayList GetGrantRevokeQueuePrivsSQL(bool forRevoke, ArrayList privList,
												   ArrayList userList, String objectName, 				
												   bool withGrantOption)
		{
			InitGrantRevokeObjectPrivilegesClause();

			if(forRevoke)
			{
				//reset the m_adminOPtionClause.
				//There is no grant_option parameter in revoke
				m_grantRevokeQueuePrivs[21].Value = String.Empty;
				// No grant_option argument is added on revoke. withGrantOption still sets
				// m_adminOptionClause below, but the revoke output never reaches it.
				m_grantRevokeKeyword.Value = RevokeQueuePrivsProcedure;
			}
			else
			{
				m_grantRevokeKeyword.Value = GrantQueuePrivsProcedure;
				m_grantRevokeQueuePrivs[21].ValuseAsArray = m_grantQueuePrivs;
			}
			// Sets a PL/SQL boolean literal for grant_option instead of a WITH clause.
			if(withGrantOption)
			{
				m_adminOptionClause.Value = "TRUE";
			}
			else
			{
				m_adminOptionClause.Value = "FALSE";
			}
					
			m_objectNameClause.Value = QuoteLiteral(objectName);
			ArrayList lst = new ArrayList(10);
            // Nested loop in privilege-major order. Two privileges and three users yield six
            // blocks, all three users for the first privilege coming first.
            foreach(String aPriv in privList)
			{
				foreach(String user in userList)
				{
					InitSubsetForQueueOnly();
					m_usersClause.Value = QuoteLiteral(user);
					m_privilegesClause.Value= QuoteLiteral(aPriv);
					// Each block is rendered immediately, because the next iteration overwrites
					// the shared users and privilege clauses.
					lst.Add(StringTemps.GetStringStmtFromArray(m_grantRevokeQueuePrivs));
				}
			}
			return lst ;
		}
	}
}
