/*
 * Backs a connection dialog: it holds the values the view edits, loads them from an existing
 * connection and writes them back into a connection. The constructors create the view, flagged as
 * either a new or an edited connection; for an edit they load the connection's values before the
 * view sets its initial state. GetSchemaListsFromNewConnection opens a temporary connection built
 * from the current values to work out the schema lists, and its outcome sets OpenConnAgain. On OK,
 * PostRun writes the values into the edited connection, or into a new one added to UILOE, and then
 * opens it if OpenConnAgain allows.
 */
using System;
using System.Text;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using Microsoft.Win32;
using System.Data;
using System.ComponentModel.Design;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	internal sealed class OracleUILConnectionDialog : OracleUILDialogBase
	{
		/// <summary>
		/// The view is built with this instance passed in, and PostRun reads its DialogResult.
		/// </summary>
		private OracleUIVConnectionDialog m_uivConnDlg;

		private OracleUILConn m_conn;

		private string m_connectionName;

		private string m_password;

		private string m_userName;

		private string m_tnsAlias;

		private string m_role;

		private string[] m_excludeSchemaNames;

		private string[] m_includeSchemaNames;

		private bool m_bSavePassword;

		private bool m_bNativeAuth;

		private bool m_bDisplayPublicSynonym;

		/// <summary>
		/// Set only by PostRun, after a newly created connection has been added to UILOE.
		/// </summary>
		private bool m_addedToOE;

        internal bool m_filtersNotCorrect;

        /// <summary>
        /// When set while an existing connection is being edited, PostRun saves the values and
        /// closes that connection instead of reopening it.
        /// </summary>
        internal bool m_bConnOpenFailed;

		internal OracleUILConnectionDialog()
			: this((OracleUILConn)null, false)
		{
		}

		public OracleUILConnectionDialog(bool sysdbaOnly)
			: this((OracleUILConn)null, sysdbaOnly)
		{
		}

		public OracleUILConnectionDialog(OracleUILConn conn)
			: this(conn, false)
		{
		}

        /// <summary>
        /// Starts true. GetSchemaListsFromNewConnection sets it false when its temporary connection
        /// fails and true on success, and PostRun only reopens the connection while it is true.
        /// </summary>
        private bool m_bOpenConnAgain = true;

		public OracleUILConnectionDialog(OracleUILConn conn, bool sysdbaOnly)
		{
			// A null connection means a new one. Otherwise m_conn is assigned before ReadUILConn
			// because the schema-name setters read m_conn.OmoConn.PreserveCase, and the fields are
			// loaded before SetInitialState so the view starts from them.
			if (conn == null)
			{
				m_conn = null;
				m_uivConnDlg = new OracleUIVConnectionDialog(this, true, sysdbaOnly);
			}
			else
			{
				m_conn = conn;
				m_uivConnDlg = new OracleUIVConnectionDialog(this, false, sysdbaOnly);
				ReadUILConn(m_conn);
				m_uivConnDlg.SetInitialState();
			}
			UIVDialog = m_uivConnDlg;
		}

		internal OracleUILConnectionDialog(OracleUILConn conn, int connTabIndex)
			: this(conn)
		{
			if (m_uivConnDlg != null)
			{
				// Runs after the chained constructor has loaded the connection, so the tab switch
				// happens on a fully initialised view.
				m_uivConnDlg.SetActiveTab(connTabIndex);
			}
		}

		internal OracleUILConn Conn
		{
			get
			{
				return m_conn;
			}
			set
			{
				if (m_conn != value)
				{
					m_conn = value;
				}
			}
		}

		internal string ConnectionName
		{
			get
			{
				return m_connectionName;
			}
			set
			{
				m_connectionName = value;
			}
		}

		internal string TNSAlias
		{
			get
			{
				return m_tnsAlias;
			}
			set
			{
				m_tnsAlias = value;
			}
		}

		internal bool OSAuth
		{
			get
			{
				return m_bNativeAuth;
			}
			set
			{
				m_bNativeAuth = value;
			}
		}

		internal string Username
		{
			get
			{
				return m_userName;
			}
			set
			{
				m_userName = value;
			}
		}

		internal string Password
		{
			get
			{
				return m_password;
			}
			set
			{
				m_password = value;
			}
		}

		internal bool SavePassword
		{
			get
			{
				return m_bSavePassword;
			}
			set
			{
				m_bSavePassword = value;
			}
		}

		internal string Role
		{
			get
			{
				return m_role;
			}
			set
			{
				m_role = value;
			}
		}

		public bool AddedToOE
		{
			get
			{
				return m_addedToOE;
			}
		}

		internal string[] ExcludeSchemaNames
		{
			get
			{
				return m_excludeSchemaNames;
			}
			set
			{
				// Stores a converted copy rather than the given array: case is preserved only when
				// an attached OmoConn says so, otherwise false is passed. IncludeSchemaNames below
				// follows the same rule.
				if (m_conn != null && m_conn.OmoConn != null)
				{
					OracleUILHelper.ConvertSchemaNames(value, out m_excludeSchemaNames, m_conn.OmoConn.PreserveCase);
				}
				else
				{
					OracleUILHelper.ConvertSchemaNames(value, out m_excludeSchemaNames, false);
				}
			}
		}

		internal string[] IncludeSchemaNames
		{
			get
			{
				return m_includeSchemaNames;
			}
			set
			{
				if (m_conn != null && m_conn.OmoConn != null)
				{
					OracleUILHelper.ConvertSchemaNames(value, out m_includeSchemaNames, m_conn.OmoConn.PreserveCase);
				}
				else
				{
					OracleUILHelper.ConvertSchemaNames(value, out m_includeSchemaNames, false);
				}
			}
		}

		internal bool DisplayPublicSynonym
		{
			get
			{
				return m_bDisplayPublicSynonym;
			}
			set
			{
				m_bDisplayPublicSynonym = value;
			}
		}

		internal bool OpenConnAgain
		{
			get
			{
				return m_bOpenConnAgain;
			}
			set
			{
				m_bOpenConnAgain = value;
			}
		}

		internal void ReadUILConn(OracleUILConn con)
		{
			if (con != null)
			{
				m_connectionName = con.Name;
				m_bSavePassword = con.SavePw;
				m_password = con.Password;
				// A user id of "/" (surrounding spaces are trimmed, so " / " also counts) marks OS
				// authentication; the user name is then cleared.
				if (con.UserId != null && con.UserId.Trim().Equals("/"))
				{
					m_bNativeAuth = true;
					m_userName = null;
				}
				else
				{
					m_bNativeAuth = false;
					m_userName = con.UserId;
				}
				// A role outside these three cases leaves m_role at its previous value.
				switch (con.Role)
				{
				case DBAPrivilegeType.Default:
					m_role = "Default";
					break;
				case DBAPrivilegeType.SysDBA:
					m_role = "SYSDBA";
					break;
				case DBAPrivilegeType.SysOPER:
					m_role = "SYSOPER";
					break;
				}
				m_tnsAlias = con.TnsAlias;
				m_bDisplayPublicSynonym = con.IsDisplayPublicSynonym;
				if (con.IncludeSchemaNames != null)
				{
					IncludeSchemaNames = con.IncludeSchemaNames;
				}
				// The exclude list is copied when it has entries, or when both lists are null or
				// empty. Example: include {A} with exclude null leaves m_excludeSchemaNames
				// untouched.
				if ((con.ExcludeSchemaNames != null && con.ExcludeSchemaNames.Length > 0) || ((con.ExcludeSchemaNames == null || con.ExcludeSchemaNames.Length == 0) && (con.IncludeSchemaNames == null || con.IncludeSchemaNames.Length == 0)))
				{
					ExcludeSchemaNames = con.ExcludeSchemaNames;
				}
				m_filtersNotCorrect = con.m_filtersNotCorrect;
			}
		}

		internal void TestConnection(string password)
		{
			// Tests a throwaway connection so the edited connection is never changed. The pushed
			// UIL context is popped in finally, so the prompt and title settings are undone even
			// if Test throws.
			OracleUILConn oracleUILConn = new OracleUILConn();
			WriteUILConn(oracleUILConn);
			OracleUILGlobal.PushUILContext();
			try
			{
				OracleUILGlobal.UILContext.CanPrompt = true;
				OracleUILGlobal.UILContext.MessageBoxTitle = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgTestingConn), m_connectionName);
				oracleUILConn.Password = password;
				oracleUILConn.Test(false);
			}
			finally
			{
				OracleUILGlobal.PopUILContext();
			}
		}

		internal bool IsUniqueConnectionName(string connName)
		{
			// For a new connection any existing name is a clash. When editing, the connection
			// itself is skipped by reference, so keeping its own name is allowed. The ==
			// comparison is case-sensitive.
			if (m_conn == null)
			{
				OracleUILConn conn = OracleUILGlobal.UILOE.GetConn(connName);
				if (conn == null)
				{
					return true;
				}
				return false;
			}
			foreach (OracleUILConn value in OracleUILGlobal.UILOE.GetAllConns().Values)
			{
				if (!object.ReferenceEquals(value, m_conn) && connName == value.Name)
				{
                    return false;
				}
			}
            return true;
		}

		internal void WriteUILConn(OracleUILConn con)
		{
			if (con != null)
			{
				// EndUpdate sits in finally so the update bracket closes even if a setter throws.
				con.BeginUpdate();
				try
				{
					con.Name = ConnectionName;
					// OS authentication mirrors ReadUILConn: the password is never saved, UserId
					// becomes "/" and the password is null.
					if (m_bNativeAuth)
					{
						con.SavePw = false;
					}
					else
					{
						con.SavePw = SavePassword;
					}
					if (m_bNativeAuth)
					{
						con.UserId = "/";
						con.Password = null;
					}
					else
					{
						// Empty strings are stored as null. m_userName, m_password, m_role and
						// m_tnsAlias must be non-null here because their members are read
						// directly.
						if (m_userName.Length > 0)
						{
							con.UserId = m_userName;
						}
						else
						{
							con.UserId = null;
						}
						if (m_password.Length > 0)
						{
							con.Password = m_password;
						}
						else
						{
							con.Password = null;
						}
					}
					// An unrecognised role string leaves con.Role unchanged.
					if (m_role.Equals("Default"))
					{
						con.Role = DBAPrivilegeType.Default;
					}
					else if (m_role.Equals("SYSDBA"))
					{
						con.Role = DBAPrivilegeType.SysDBA;
					}
					else if (m_role.Equals("SYSOPER"))
					{
						con.Role = DBAPrivilegeType.SysOPER;
					}
					if (m_tnsAlias.Length > 0)
					{
						// "(Local Database)" and an empty alias both become an empty TnsAlias.
						if (!m_tnsAlias.Equals("(Local Database)"))
						{
							con.TnsAlias = m_tnsAlias;
						}
						else
						{
							con.TnsAlias = string.Empty;
						}
					}
					else
					{
						con.TnsAlias = string.Empty;
					}
					// Only the include list is written; the exclude list is left as the connection
					// already has it.
					if (m_includeSchemaNames != null)
					{
						con.IncludeSchemaNames = m_includeSchemaNames;
					}
					con.IsDisplayPublicSynonym = m_bDisplayPublicSynonym;
                    con.m_filtersNotCorrect = m_filtersNotCorrect;
				}
				finally
				{
					con.EndUpdate();
				}
			}
		}

		internal bool GetSchemaListsFromNewConnection(out string[] includedSchemas, out string[] excludedSchemas, bool doNotGiveOldThings)
		{
			includedSchemas = null;
			excludedSchemas = null;
            try
            {
				OracleUILConn oracleUILConn = new OracleUILConn();
				WriteUILConn(oracleUILConn);
                try
                {
                    // A failed open returns false with both lists null and blocks the reopen in
                    // PostRun.
                    oracleUILConn.Open(false, false);
				}
				catch
				{
					includedSchemas = null;
					excludedSchemas = null;
					m_bOpenConnAgain = false;
					return false;
				}
                OracleUILConnCtx oracleUILConnCtx = new OracleUILConnCtx(oracleUILConn);
                string[] array = null;
                // Seeds ExcludeSchemaNames: defaults for a new unfiltered connection or when
                // doNotGiveOldThings is set, otherwise the existing include list, or failing that
                // the exclude list. The swaps below then move the seed into IncludeSchemaNames.
                if ((m_conn == null && ((m_excludeSchemaNames == null || m_excludeSchemaNames.Length == 0) && (m_includeSchemaNames == null || m_includeSchemaNames.Length == 0))) || doNotGiveOldThings)
                {
                    SetNewExcludeSchemasList(oracleUILConn);
                }
                else if (m_includeSchemaNames != null && m_includeSchemaNames.Length > 0)
                {
                    oracleUILConn.ExcludeSchemaNames = m_includeSchemaNames;
                    oracleUILConn.IncludeSchemaNames = null;
                }
                else if (m_excludeSchemaNames != null && m_excludeSchemaNames.Length > 0)
                {
                    oracleUILConn.ExcludeSchemaNames = m_excludeSchemaNames;
                    oracleUILConn.IncludeSchemaNames = null;
                }
                OracleUILHelper.ConvertSchemaNames(oracleUILConnCtx.GetSchemas(), out array, oracleUILConn.OmoConn.PreserveCase);
                bool flag = false;
                // SYS and SYSTEM match case-insensitively when unquoted, and exactly when quoted.
                if (string.Compare(oracleUILConn.UserId, "SYS", true) == 0 || string.Compare(oracleUILConn.UserId, "SYSTEM", true) == 0 || string.Compare(oracleUILConn.UserId, "\"SYS\"", false) == 0 || string.Compare(oracleUILConn.UserId, "\"SYSTEM\"", false) == 0)
                {
                    flag = true;
                }
                // Example: a new SYSDBA login gets every schema as include and an empty exclude. A
                // new SCOTT login with the Default role has {SCOTT} seeded as exclude, which the
                // else branch moves to include, leaving all schemas as exclude.
                if (flag || oracleUILConn.Role == DBAPrivilegeType.SysDBA)
                {
                    if (m_conn == null || doNotGiveOldThings)
                    {
                        oracleUILConn.IncludeSchemaNames = array;
                        oracleUILConn.ExcludeSchemaNames = new string[0];
                    }
                    else if (m_excludeSchemaNames != null && m_excludeSchemaNames.Length > 0)
                    {
                        oracleUILConn.IncludeSchemaNames = array;
                    }
                    else
                    {
                        oracleUILConn.IncludeSchemaNames = oracleUILConn.ExcludeSchemaNames;
                        oracleUILConn.ExcludeSchemaNames = array;
                    }
                }
                else if (m_conn != null && m_excludeSchemaNames != null && m_excludeSchemaNames.Length > 0)
                {
                    oracleUILConn.IncludeSchemaNames = array;
                }
                else
                {
                    oracleUILConn.IncludeSchemaNames = oracleUILConn.ExcludeSchemaNames;
                    oracleUILConn.ExcludeSchemaNames = array;
                }
                // Both outputs are converted with case preserved, then the temporary connection is
                // closed before returning true.
                OracleUILHelper.ConvertSchemaNames(oracleUILConn.ExcludeSchemaNames, out excludedSchemas, true);
                OracleUILHelper.ConvertSchemaNames(oracleUILConn.IncludeSchemaNames, out includedSchemas, true);
                oracleUILConn.Close(true, false);
                oracleUILConnCtx = null;
                oracleUILConn = null;
                m_bOpenConnAgain = true;
                return true;
            }
            catch
            {
                // Any other failure, including GetSchemas, is treated like a failed open.
                includedSchemas = null;
                excludedSchemas = null;
                m_bOpenConnAgain = false;
                return false;
			}
		}

		protected override void PostRun(DialogResult result)
		{
			// Decides from the view's DialogResult, not from the result parameter.
			if (m_uivConnDlg.DialogResult == DialogResult.OK)
			{
				bool flag = m_conn == null;
                if (!flag && m_bConnOpenFailed)
                {
                    // Existing connection whose open failed: the values are saved, m_propsChanged
                    // is cleared inside the update bracket, the connection is closed and the flag
                    // reset, and the method returns without reopening.
                    m_conn.BeginUpdate();
                    WriteUILConn(m_conn);
                    m_conn.m_propsChanged = null;
                    m_conn.EndUpdate();
                    m_conn.Close(true, false);
                    m_bConnOpenFailed = false;
                    return;
                }
				if (flag)
				{
					m_conn = new OracleUILConn();
				}
				m_conn.BeginUpdate();
				try
				{
					WriteUILConn(m_conn);
					// A new connection is added to UILOE inside the update bracket, after its
					// values are written.
					if (flag)
					{
						OracleUILGlobal.UILOE.AddConn(m_conn);
						m_addedToOE = true;
					}
				}
				finally
				{
					m_conn.EndUpdate();
				}
                if (m_bOpenConnAgain)
                {
                    // Skipped when the last schema probe failed; if no probe ran, the initial true
                    // lets it open.
                    m_conn.Open();
                }
			}
			else
			{
				// Any result other than OK marks the dialog cancelled.
				SetCancelled(true);
			}
		}

		private void SetNewExcludeSchemasList(OracleUILConn conn)
		{
			// num is 0 when the owner is SYSTEM, compared case-insensitively, or "SYSTEM" in
			// quotes, compared exactly.
			int num = string.Compare(conn.OmoConn.OwnerSchemaName, "SYSTEM", true);
			if (num != 0)
			{
				num = string.Compare(conn.OmoConn.OwnerSchemaName, "\"SYSTEM\"", false);
			}
			// A Default-role login that is not SYSTEM excludes only its own owner schema, and only
			// when that schema is non-null. SYSDBA or SYSTEM gets an empty list. Any other role
			// leaves the list unchanged.
			if (conn.Role == DBAPrivilegeType.Default && num != 0)
			{
				if (conn.OmoConn.OwnerSchemaName != null)
				{
					conn.ExcludeSchemaNames = new string[1]
					{
						conn.OmoConn.OwnerSchemaName
					};
				}
			}
			else if (conn.Role == DBAPrivilegeType.SysDBA || num == 0)
			{
				conn.ExcludeSchemaNames = new string[0];
			}
		}
	}
}
