/*
 * Holds one account's settings as plain fields: tablespaces, profile, lock state, password expiry,
 * authentication type, global name and password. It offers a field-by-field copy and a reset to
 * defaults.
 */
namespace Oracle.Management.Omo
{
	/// <summary>
	/// This class serves as a holding container for Account specific attributes like
	/// Authentication, Password, etc.
	/// </summary>
	/// 
	
	internal class UserAttributes
	{
		#region Internal Members
		internal string m_defaultTableSpace = string.Empty;
		internal string m_temporaryTableSpace = string.Empty;
		internal string m_profile = string.Empty;
		internal LockAccount m_lockAccount = LockAccount.No;
		internal bool m_expirePassword = new bool();
		internal AuthenticationType m_authenticationType = AuthenticationType.Password;
		internal string m_globalName = string.Empty;
		internal string m_password = string.Empty;
		#endregion
		
		#region Internal Methods
		/// <summary>
		/// Copies every field from src, including the password. All fields are strings, enums or a
		/// bool, so after the copy the two objects share no mutable state.
		/// </summary>
		internal void Copy(UserAttributes src)
		{
			this.m_defaultTableSpace	= src.m_defaultTableSpace;
			this.m_temporaryTableSpace	= src.m_temporaryTableSpace;
			this.m_profile				= src.m_profile;
			this.m_lockAccount			= src.m_lockAccount;
			this.m_expirePassword		= src.m_expirePassword;
			this.m_authenticationType	= src.m_authenticationType;
			this.m_globalName			= src.m_globalName;
			this.m_password				= src.m_password;
		}
		#endregion

		#region Protected Internal MEthods
		/// <summary>
		/// Resets the string fields to empty, the lock state to LockAccount.No and authentication
		/// to Password, matching the field initializers.
		/// </summary>
		protected internal void InitAttributes()
		{
			this.m_defaultTableSpace = string.Empty;
			this.m_temporaryTableSpace = string.Empty;
			this.m_profile = string.Empty;
			this.m_lockAccount = LockAccount.No;
			this.m_authenticationType = AuthenticationType.Password;
			this.m_globalName = string.Empty;
			this.m_password = string.Empty;
		}
		#endregion
		
	}
}
