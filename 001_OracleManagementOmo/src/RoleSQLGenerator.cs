using System;
using System.Text;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// This class generates create/alter/drop role DDL.
	/// </summary>
	internal class RoleSQLGenerator : OmoSQLGenerator
	{
		/// <summary>
		/// Array of string tokens, the create/alter statement single-dimension
		/// </summary>
		private StringTemps [] m_createAlterStatement;
		/// <summary>
		/// CREATE OR ALTER clause
		/// </summary>
		private StringTemps m_tokenCreateOrAlter;
		/// <summary>
		/// Name clause
		/// </summary>
		private StringTemps m_nameClause;
		/// <summary>
		/// Identified clause
		/// </summary>
		private StringTemps m_identifiedClause;
		/// <summary>
		/// Array of string tokens for the identified clause (second-dimension)
		/// </summary>
		private StringTemps [] m_identifiedClauseSpec;

		/// <summary>
		/// Constructor
		/// </summary>
		internal RoleSQLGenerator()
		{
			// The statement is four tokens in a fixed order: verb, the ROLE keyword, name and
			// identified clause. Reordering these slots reorders the emitted DDL.
			m_createAlterStatement = new StringTemps[4];
			m_tokenCreateOrAlter = new StringTemps();
			m_nameClause = new StringTemps();
			m_identifiedClause = new StringTemps();
			// A line break and indent put the IDENTIFIED clause on its own line. AddSpaceBefore is
			// off so no space comes before the break.
			StringTemps identifiedTo = new StringTemps("\r\n  ");
			identifiedTo.AddSpaceBefore = false;
			m_createAlterStatement[0] = m_tokenCreateOrAlter;
			// This is the first token of the statement, so it takes no leading space.
			m_tokenCreateOrAlter.AddSpaceBefore = false;
			m_createAlterStatement[1] = m_keywordTokens.ROLE;
			m_createAlterStatement[2] = m_nameClause;
			m_createAlterStatement[3] = m_identifiedClause;
		
			m_identifiedClauseSpec = new StringTemps[2];
			m_identifiedClauseSpec[0] = identifiedTo;
			m_identifiedClauseSpec[1] = new StringTemps();
			m_identifiedClauseSpec[1].AddSpaceBefore = false;
		}

		/// <summary>
		/// Re-allocate all tokens
		/// </summary>
		private void InitCreateAlterStatement()
		{
			// The same token objects are reused on every call. Each build therefore starts by
			// clearing the clause values left by the previous one.
			m_tokenCreateOrAlter.Value = string.Empty;
			m_nameClause.Value = string.Empty;
			m_identifiedClause.Value = string.Empty;
		}

		/// <summary>
		/// Create CREATE role command
		/// </summary>
		/// <param name="obj">object for which the create/alter query is to be
		/// created</param>
		/// <param name="checkRequired">Whether or not there will be checks on
		/// the values set. input param</param>
		/// <returns>The Create Query</returns>
		internal string GetCreateSQL(OmoObject obj, bool checkRequired)
		{
			this.InitCreateAlterStatement();
			Role role = (Role)obj;
			m_tokenCreateOrAlter.Value = "CREATE";
			m_nameClause.Value = role.InternalName;
			BuildCreateAlterQuery(role, checkRequired, true);
			return StringTemps.GetStringStmtFromArray(m_createAlterStatement);
		}

		/// <summary>
		/// Create ALTER role command
		/// </summary>
		/// <param name="obj">object for which the create/alter query is to be
		/// created</param>
		/// <param name="checkRequired">Whether or not there will be checks on
		/// the values set. input param</param>
		/// <returns>The Alter Query</returns>
		internal string GetAlterSQL(OmoObject obj, bool checkRequired)
		{
			this.InitCreateAlterStatement();
			Role role = (Role)obj;
			// Only a role marked Modified yields ALTER text. In every other case the result is an
			// empty string, and callers must read that as "no statement".
			if (role.m_internalState != InternalObjectState.Modified)
			{
				// nothing to do
				return string.Empty;
			}
			Role.RoleAttributes origAttributes = role.GetOriginalConstraintAttributes();
			Role.RoleAttributes curAttributes = role.GetCurrentConstraintAttributes();
			if (curAttributes == null || curAttributes == origAttributes)
			{
				// nothing to do
				return string.Empty;
			}

			m_tokenCreateOrAlter.Value = "ALTER";
			m_nameClause.Value = role.InternalName;
			BuildCreateAlterQuery(role, checkRequired, false);
			return StringTemps.GetStringStmtFromArray(m_createAlterStatement);
		}

		/// <summary>
		/// Get Drop command for role
		/// </summary>
		/// <param name="obj">The object to drop</param>
		/// <param name="checkRequired">not used</param>
		/// <returns>The drop command</returns>
		internal static string GetDropSQL(OmoObject obj, bool checkRequired)
		{
			StringBuilder sbRet = new StringBuilder();
			// The text starts with a space and has no terminator. The name is used exactly as
			// InternalName returns it.
			sbRet.Append(" DROP ROLE ").Append(obj.InternalName);
			return sbRet.ToString();
		}

		/// <summary>
		/// Build a create/alter query from the role object attributes.
		/// </summary>
		/// <param name="role">The role object for SQL generation</param>
		/// <param name="checkRequired">Whether or not there will be checks on
		/// the values set. input param</param>
		/// <param name="bCreating">Yes if creating new role; false if altering
		/// a role</param>
		private void BuildCreateAlterQuery(Role role, bool checkRequired,
			bool bCreating)
		{
			// A new role without authentication gets no IDENTIFIED clause, so the result is only
			// CREATE ROLE and the name.
			if (bCreating && !role.AuthenticationRequired)
			{
				return;
			}
			switch (role.AuthenticationType)
			{
				case AuthenticationType.None:
					m_identifiedClauseSpec[1].Value = "NOT IDENTIFIED";
					break;
				case AuthenticationType.External:
					m_identifiedClauseSpec[1].Value = "IDENTIFIED EXTERNALLY";
					break;
				case AuthenticationType.Global:
					m_identifiedClauseSpec[1].Value = "IDENTIFIED GLOBALLY";
					break;
				case AuthenticationType.Password:
					// With checks off, the real password is replaced by a fixed mask. That text is
					// for display only; run as-is it would set the mask as the password.
					string password = checkRequired ? role.InternalPassword : "*******";
					m_identifiedClauseSpec[1].Value = "IDENTIFIED BY " + password;
					break;
			}
			// The clause is attached only after the spec value has been chosen, so the identified
			// tokens follow the name.
			m_identifiedClause.ValuseAsArray = m_identifiedClauseSpec;
		}

	}
}
