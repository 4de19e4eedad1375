/*
 * Drives a dialog that grants PL/SQL debugging rights to one database user. Host address and port
 * range are loaded at construction from stored debugger options and can be replaced through Save.
 * GrantDebugPrivileges then runs two GRANT statements in order and, on version 12 and above, a
 * block that adds a network access entry for that host and port range. GetStmtToExecute builds the
 * same statements as literal text for the preview dialog. Progress goes to the view's queue, and
 * result lines come back as an array for the output pane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using System.Data.Common;
using System.Net;
using System.Data;
using Oracle.Management.Omo;
using Microsoft.Data.Entity.Design.DatabaseGeneration;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
	#region Grant Debugging Privileges dialog
	/// <summary>
	/// To grant debugging privileges to the specified database user
	/// </summary>
	/// 
	internal sealed class OracleUILGrantDbgPrivilegesDialog : OracleUILWPFDialogBase
	{
		#region Constants

		//Please note that these are the characters displayed in the dialog as the privilege for 12x
		internal const string DBGCONNECTSESSION_STRING = "DEBUG CONNECT SESSION";

		/// <summary>
		/// These strings appear both in the GRANT text and in the progress and output messages, so
		/// changing one changes what runs and what is shown.
		/// </summary>
		internal const string DBGANYPROCEDURE_STRING = "DEBUG ANY PROCEDURE";

		/// <summary>
		/// {0} is the privilege and {1} the formatted user identifier. The statement is built by
		/// string formatting, not bound.
		/// </summary>
		private const string GRANTPRIVS_SQL = "GRANT {0} TO {1}";
		#region Statement to execute when granting the debugging permission for PLSQL Debugging Host..
		/// <summary>
		/// Run only for version 12 and above. GrantDebugPrivileges binds the four named values,
		/// while GetStmtToExecute replaces the same names with literals for the preview.
		/// </summary>
		private const string APPENDHOSTACESQL =
@"
BEGIN
DBMS_NETWORK_ACL_ADMIN.APPEND_HOST_ACE(
HOST => :IPAddress,
LOWER_PORT => :StartPort,
UPPER_PORT => :EndPort,
ACE => XS$ACE_TYPE(PRIVILEGE_LIST => XS$NAME_LIST('jdwp'),
                   PRINCIPAL_NAME => :SchemaName,
                   PRINCIPAL_TYPE => XS_ACL.PTYPE_DB)); 
END;";
		#endregion
		#region Parameters for the above statement..
		/// <summary>
		/// These names must match the colon-prefixed names in the block, both for binding and for
		/// the preview text replacement.
		/// </summary>
		private const string PARAMNAME_IPADDRESS = "IPAddress";

		private const string PARAMNAME_STARTPORT = "StartPort";

		private const string PARAMNAME_ENDPORT = "EndPort";

		private const string PARAMNAME_SCHEMANAME = "SchemaName";
		#endregion
		#endregion

		#region Private members

		private string m_schemaName = string.Empty;

		/// <summary>
		/// Host and port values are kept as text. They are filled in the constructor and may be
		/// overwritten by GetValues or Save.
		/// </summary>
		private string m_plsqlDbgHostIPAddress = null;

		private string m_plsqlDbgStartingPortNumber = null;

		private string m_plsqlDbgEndingPortNumber = null;

		private OracleUILConn m_uilConn;

		private OracleUILConnCtx m_connCtx;

		private OracleUIVGrantDbgPrivilegesDialog m_uivGrantDbgPrivilegesDialog;
		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="connCtx">The connection context that should be passed</param>
		/// <param name="schemaName">The schema to which grant permissions</param>
		internal OracleUILGrantDbgPrivilegesDialog(OracleUILConnCtx connCtx, string schemaName)
		{
			m_schemaName = schemaName;
			m_connCtx = connCtx;
			m_uilConn = connCtx.UILConn;
			// Runs before the view is created, so the address and port properties already hold the
			// stored values when the view is constructed.
			ReadValuesFromRegistry();
			m_uivGrantDbgPrivilegesDialog = new OracleUIVGrantDbgPrivilegesDialog(this, "Oracle.ODT.VSDevTools.GrantDebugPrivs_Dialog");
			this.UIVDialog = m_uivGrantDbgPrivilegesDialog;
		}

		#endregion

		#region Internal properties

		internal string SchemaName
		{
			get { return m_schemaName; }
		}

		internal bool IsDBVersion12
		{
			get
			{
				// Compares the numeric DBVersion against 120. With no connection it reports false,
				// which skips the access entry step.
				if((null != m_uilConn) && ((int)m_uilConn.DBVersion >= 120))
				{
					return true;
				}
				return false;
			}
		}

		internal string HostIPAddress
		{
			get { return m_plsqlDbgHostIPAddress; }
		}

		internal string StartingPortNumber
		{
			get { return m_plsqlDbgStartingPortNumber; }
		}

		internal string EndingPortNumber
		{
			get { return m_plsqlDbgEndingPortNumber; }
		}

		#endregion

		#region Overriden Methods

		protected override void PreRun()
		{
			//do nothing..
		}

		protected override void PostRun(Nullable<bool> result)
		{
			// A null or false dialog result marks the run as cancelled.
			if (!result.HasValue || !result.Value)
			{
				this.SetCancelled(true);
			}
		}

		#endregion

		#region Internal Methods

		internal void DisplayPreviewSqlDialog()
		{
			try
			{
				// The preview receives literal statement text from GetStmtToExecute. Any failure
				// is written to the activity log instead of being thrown.
				OracleUILPreviewSqlDialog ld = new OracleUILPreviewSqlDialog(GetStmtToExecute(), string.Empty, m_schemaName, OracleUILObjectType.User, m_connCtx);
				ld.Run();
			}
			catch (Exception ex)
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, @"OracleUILGrantDbgPrivilegesDialog.DisplayPreviewSqlDialog", string.Format(@"Exception when displaying the Preview SQL dialog fron Grant Debugging Privileges dialog for user : {0}", m_schemaName), 0, ex);
			}
		}

		/// <summary>
		/// Prefers the values saved for the session in OracleUILGlobal. Only when no session host
		/// address exists does it read the stored options again, where a missing address becomes an
		/// empty string.
		/// </summary>
		internal void GetValues()
		{
			if (string.IsNullOrEmpty(OracleUILGlobal.PlSQLDbgHostIPAddress))
			{
				//Read from the local machine..
				ushort pStartingPort;
				ushort pEndingPort;
				System.Net.IPAddress pIPAddress;
				OracleSVCCfg.ReadPLSQLDebuggingToolsOptionsIPAddrNPortNumbers(out pStartingPort, out pEndingPort, out pIPAddress);
				m_plsqlDbgHostIPAddress = (null != pIPAddress) ? pIPAddress.ToString() : string.Empty;
				m_plsqlDbgStartingPortNumber = pStartingPort.ToString();
				m_plsqlDbgEndingPortNumber = pEndingPort.ToString();
			}
			else
			{
				m_plsqlDbgHostIPAddress = OracleUILGlobal.PlSQLDbgHostIPAddress;
				m_plsqlDbgStartingPortNumber = OracleUILGlobal.PLSQLDbgStartingPortNumber;
				m_plsqlDbgEndingPortNumber = OracleUILGlobal.PLSQLDbgEndingPortNumber;
			}
		}

		internal void ReadValuesFromRegistry()
		{
			ushort startingPort;
			ushort endingPort;
			System.Net.IPAddress iPAddress;
			OracleSVCCfg.ReadPLSQLDebuggingToolsOptionsIPAddrNPortNumbers(out startingPort, out endingPort, out iPAddress);
			m_plsqlDbgStartingPortNumber = startingPort.ToString();
			m_plsqlDbgEndingPortNumber = endingPort.ToString();
			m_plsqlDbgHostIPAddress = (null != iPAddress) ? iPAddress.ToString() : string.Empty;
		}

		/// <summary>
		/// Runs the statements one at a time on the dialog's connection, reusing one command. Each
		/// successful step adds a heading line and a success line. errorString stays null on full
		/// success and otherwise holds the first failure message. If the first grant fails, the
		/// method returns with outputPaneStrings still empty; later failures return the lines
		/// collected so far.
		/// </summary>
		internal void GrantDebugPrivileges(out string[] outputPaneStrings, out string errorString)
		{
			outputPaneStrings = new string[] { };
			errorString = null;
			ArrayList outputPaneArrayList = new ArrayList();

			// This formatted identifier is used in the GRANT text, in the messages and as the
			// schema bind value.
			string identifier = OracleUIVHelper.FormatIdentifier(m_schemaName);

			m_uivGrantDbgPrivilegesDialog.ProgressQueue.Enqueue(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgProgGrantingPrivilege), DBGCONNECTSESSION_STRING));

			StringBuilder strBld = new StringBuilder(512);
			strBld.AppendLine(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGrantingPrivilege), DBGCONNECTSESSION_STRING, identifier));
			strBld.AppendLine(string.Empty);
			outputPaneArrayList.Add(strBld.ToString());

			DbProvider dbProvider = m_uilConn.DbProvider;
			DbCommand cmd = dbProvider.CreateDbProviderCommand();

			cmd.Connection = m_uilConn.OmoConn.GetConnection();
			cmd.CommandType = System.Data.CommandType.Text;
			cmd.CommandText = string.Format(GRANTPRIVS_SQL, DBGCONNECTSESSION_STRING, OracleUIVHelper.FormatIdentifier(identifier));

			// Each statement text runs once, so the command is kept out of the provider's
			// statement cache.
			dbProvider.SetDbProviderCommandAddToStatementCache(cmd, false);  // Execute once then discard

			//Exec Grant Debug session first..
			try
			{
				OracleUILHelper.ExecuteNonQuery(cmd);
			}
			catch (Exception exc)
			{
				OracleSVCDbg.WriteLine(exc);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILGrantDbgPrivilegesDialog.GrantDebugPrivileges", "Exception when " + cmd.CommandText, 0, exc);
				errorString = exc.Message;
				return;
			}

			if (null != errorString)
			{
				outputPaneStrings = new string[outputPaneArrayList.Count];
				outputPaneArrayList.CopyTo(outputPaneStrings);
				return;
			}

			// Full sequence on version 12: DEBUG CONNECT SESSION, then DEBUG ANY PROCEDURE, then
			// the access entry block, each preceded by a progress message.
			outputPaneArrayList.Add(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
			//Exec Debugging any procedure privilege..
			m_uivGrantDbgPrivilegesDialog.ProgressQueue.Enqueue(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgProgGrantingPrivilege), DBGANYPROCEDURE_STRING));

			strBld.Clear();
			strBld.AppendLine(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGrantingPrivilege), DBGANYPROCEDURE_STRING, identifier));
			strBld.AppendLine(string.Empty);
			outputPaneArrayList.Add(strBld.ToString());

			try
			{
				// The same command is reused with new text. It has no parameters at this point.
				cmd.CommandText = string.Format(GRANTPRIVS_SQL, DBGANYPROCEDURE_STRING, identifier);
				OracleUILHelper.ExecuteNonQuery(cmd);
			}
			catch (Exception exc)
			{
				OracleSVCDbg.WriteLine(exc);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILGrantDbgPrivilegesDialog.GrantDebugPrivileges", "Exception when " + cmd.CommandText, 0, exc);
				errorString = exc.Message;
			}
			if (null != errorString)
			{
				outputPaneStrings = new string[outputPaneArrayList.Count];
				outputPaneArrayList.CopyTo(outputPaneStrings);
				return;
			}

			outputPaneArrayList.Add(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
			//Do this only for 12c and above
			if (IsDBVersion12)
			{
				//Exec Debugging on PLSQL debugging tools
				m_uivGrantDbgPrivilegesDialog.ProgressQueue.Enqueue(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgProgGrantingDbgPermission)));

				strBld.Clear();
				strBld.AppendLine(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGrantingDbgPermission), m_plsqlDbgHostIPAddress, m_plsqlDbgStartingPortNumber, m_plsqlDbgEndingPortNumber, identifier));
				strBld.AppendLine(string.Empty);
				outputPaneArrayList.Add(strBld.ToString());

				// The four values are bound by name as VARCHAR2 text; the port numbers are passed
				// as their string form.
				cmd.CommandText = APPENDHOSTACESQL;
				DbParameter param = dbProvider.CreateDbProviderParameter();

				param = dbProvider.CreateDbProviderParameter();
				param.ParameterName = PARAMNAME_IPADDRESS;
				param.Value = m_plsqlDbgHostIPAddress;
				dbProvider.SetParameterProviderDbType(param, dbProvider.GetProviderDbType(PLSQLType.VARCHAR2)); //using the same
				cmd.Parameters.Add(param);
				param = dbProvider.CreateDbProviderParameter();
				param.ParameterName = PARAMNAME_STARTPORT;
				param.Value = m_plsqlDbgStartingPortNumber;
				dbProvider.SetParameterProviderDbType(param, dbProvider.GetProviderDbType(PLSQLType.VARCHAR2));
				cmd.Parameters.Add(param);
				param = dbProvider.CreateDbProviderParameter();
				param.ParameterName = PARAMNAME_ENDPORT;
				param.Value = m_plsqlDbgEndingPortNumber;
				dbProvider.SetParameterProviderDbType(param, dbProvider.GetProviderDbType(PLSQLType.VARCHAR2));
				cmd.Parameters.Add(param);
				param = dbProvider.CreateDbProviderParameter();
				param.ParameterName = PARAMNAME_SCHEMANAME;
				param.Value = identifier;
				dbProvider.SetParameterProviderDbType(param, dbProvider.GetProviderDbType(PLSQLType.VARCHAR2));
				cmd.Parameters.Add(param);
				try
				{
					OracleUILHelper.ExecuteNonQuery(cmd);
					outputPaneArrayList.Add(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
				}
				catch (Exception exc)
				{
					OracleSVCDbg.WriteLine(exc);
					// A failure here is logged and returned in errorString. The earlier lines,
					// including both grant success lines, are still returned.
					errorString = exc.Message;
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILGrantDbgPrivilegesDialog.GrantDebugPrivileges", errorString, 0, exc);
				}
			}
			// Reached both after the access entry attempt and when that step was skipped.
			outputPaneStrings = new string[outputPaneArrayList.Count];
			outputPaneArrayList.CopyTo(outputPaneStrings);
		}

		/// <summary>
		/// Builds the preview text: both GRANT statements ending in semicolons and, for version 12
		/// and above, the block with its binds replaced by literals. The address and schema name
		/// are wrapped in single quotes and the ports are inserted bare. The schema literal uses
		/// the unformatted m_schemaName, while execution binds the formatted identifier.
		/// </summary>
		internal StringBuilder GetStmtToExecute()
		{
			string identifier = OracleUIVHelper.FormatIdentifier(m_schemaName);
			StringBuilder stmt = new StringBuilder();

			stmt.Append(string.Format(GRANTPRIVS_SQL, DBGCONNECTSESSION_STRING, identifier)).Append(";").Append("\r\n").Append("\r\n");
			stmt.Append(string.Format(GRANTPRIVS_SQL, DBGANYPROCEDURE_STRING, identifier)).Append(";").Append("\r\n");

			if ((int)m_uilConn.DBVersion >= 120)
			{
				string hostAceSQLStmt = APPENDHOSTACESQL;
				hostAceSQLStmt = hostAceSQLStmt.Replace(@":IPAddress", string.Format(@"'{0}'", m_plsqlDbgHostIPAddress));
				hostAceSQLStmt = hostAceSQLStmt.Replace(@":StartPort", m_plsqlDbgStartingPortNumber);
				hostAceSQLStmt = hostAceSQLStmt.Replace(@":EndPort", m_plsqlDbgEndingPortNumber);
				hostAceSQLStmt = hostAceSQLStmt.Replace(@":SchemaName", string.Format(@"'{0}'", m_schemaName));

				stmt.Append(hostAceSQLStmt);
			}

			return stmt;
		}

		/// <summary>
		/// Always updates this dialog's values. With bSaveForSession it also stores them globally,
		/// so later GetValues calls return these values instead of the stored options.
		/// </summary>
		internal void Save(string strIPAddress, string startingPortNumber, string endingPortNumber, bool bSaveForSession)
		{
			m_plsqlDbgHostIPAddress = strIPAddress;
			m_plsqlDbgStartingPortNumber = startingPortNumber;
			m_plsqlDbgEndingPortNumber = endingPortNumber;
			if (bSaveForSession)
			{
				OracleUILGlobal.PlSQLDbgHostIPAddress = strIPAddress;
				OracleUILGlobal.PLSQLDbgStartingPortNumber = startingPortNumber;
				OracleUILGlobal.PLSQLDbgEndingPortNumber = endingPortNumber;
			}
		}

		#endregion
	}

	#endregion
}
