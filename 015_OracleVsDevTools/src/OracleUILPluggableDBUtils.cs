/*
 * Static helpers for pluggable database tasks: confirmation prompts with a don't-show-again
 * option, building a connect string for a new or cloned PDB, adding Server Explorer connections to
 * it, granting administrator privileges, and reading or appending tnsnames.ora entries. The
 * connect string is either an EZConnect host:port/service built from the current connection's data
 * source, or a new alias appended to tnsnames.ora that copies the protocol, host and port of the
 * current alias. AddConnectionToServerExplorer and CloneConnectionInServerExplorer call
 * GetTNSAlias first and then reuse a matching connection or add a new one. The prompt flags and
 * UnplugInfoList are static, so every caller in the process shares them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.Win32;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools
{
	internal class OracleUILPluggableDBUtils
	{
		/// <summary>
		/// The private constructor stops callers outside the class from creating instances; all
		/// members are static.
		/// </summary>
		private OracleUILPluggableDBUtils() {}

		/// <summary>
		/// Each flag stays true until the user ticks the don't-show-again box and answers Yes;
		/// while it is false, the matching prompt method returns true without asking.
		/// </summary>
		static private bool m_gShowDropPluggableDBMsg = true;
		static private bool m_gShowMakeSourcePDBReadOnlyMsg = true;
		static private bool m_gShowConfirmAdminPrivilegesGrantedMsg = true;
		static private bool m_gShowConfirmAdminPrivilegesNotGrantedMsg = true;

		/// <summary>
		/// Shared across calls and exposed through UnplugInfoList; nothing in this class adds
		/// entries to it.
		/// </summary>
		static private SortedList m_unplugInfoList = new SortedList();

		internal static SortedList UnplugInfoList
		{
			get { return m_unplugInfoList; }
		}

		internal static bool ShowDropPluggableDBMsg(string pdbName)
		{
			if (m_gShowDropPluggableDBMsg)
			{
				DialogResult result = DialogResult.No;
				bool bDoNotShowThisMsg = false;

				string strMsgBoxMessage = null;
				// A null name selects the message for dropping several PDBs; otherwise the name is
				// formatted into the single-PDB text.
				if (pdbName == null)
					strMsgBoxMessage = OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBDropMultiplePDBDescriptionLabel);
				else
					strMsgBoxMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBDropPDBDescriptionLabel), pdbName);

				result = OracleUILGlobal.VSGPkg.ShowLargeMessageBox(
					OracleSVCRes.GetString(OracleRESStr.DialogCaptionDropPluggableDB),
					strMsgBoxMessage,
					System.Windows.Forms.MessageBoxIcon.Warning,
					System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxDefaultButton.Button1,
					OracleSVCRes.GetString(OracleRESStr.MsgDontShowAgain),
					7,
					out bDoNotShowThisMsg);

				// The checkbox state is stored first, but a No answer restores the flag, so opting
				// out only sticks when the user confirms with Yes.
				m_gShowDropPluggableDBMsg = !bDoNotShowThisMsg;
				if (result != DialogResult.Yes)
				{
					m_gShowDropPluggableDBMsg = true;
					return false;
				}
			}
			return true;
		}

		internal static bool ShowMakeSourcePDBReadOnlyMsg()
		{
			if (m_gShowMakeSourcePDBReadOnlyMsg)
			{
				DialogResult result = DialogResult.No;
				bool bDoNotShowThisMsg = false;

				result = OracleUILGlobal.VSGPkg.ShowLargeMessageBox(
					OracleSVCRes.GetString(OracleRESStr.DialogCaptionClonePluggableDB),
					OracleSVCRes.GetString(OracleRESStr.CaptionPluggableDBClonePDBDescriptionLabel),
					System.Windows.Forms.MessageBoxIcon.Warning,
					System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxDefaultButton.Button1,
					OracleSVCRes.GetString(OracleRESStr.MsgDontShowAgain),
					7,
					out bDoNotShowThisMsg);

				// Same rule as the drop prompt: the opt-out is kept only on a Yes answer.
				m_gShowMakeSourcePDBReadOnlyMsg = !bDoNotShowThisMsg;
				if (result != DialogResult.Yes)
				{
					m_gShowMakeSourcePDBReadOnlyMsg = true;
					return false;
				}
			}
			return true;
		}

		// ShowConfirmAdminPrivilegesGranted
		internal static bool ShowConfirmAdminPrivilegesGrantedMsg(
			string adminName,
			string pdbName)
		{
			if (m_gShowConfirmAdminPrivilegesGrantedMsg)
			{
				DialogResult result = DialogResult.No;
				bool bDoNotShowThisMsg = false;

				string message = string.Format(
					OracleSVCRes.GetString(OracleRESStr.MsgConfirmAdminPrivilegesGrantedForPDB),
					adminName, pdbName);

				result = OracleUILGlobal.VSGPkg.ShowLargeMessageBox(
					OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewPluggableDB),
					message,
					System.Windows.Forms.MessageBoxIcon.Warning,
					System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxDefaultButton.Button1,
					OracleSVCRes.GetString(OracleRESStr.MsgDontShowAgain),
					7,
					out bDoNotShowThisMsg);

				// The opt-out is kept only when the user answers Yes.
				m_gShowConfirmAdminPrivilegesGrantedMsg = !bDoNotShowThisMsg;
				if (result != DialogResult.Yes)
				{
					m_gShowConfirmAdminPrivilegesGrantedMsg = true;
					return false;
				}
			}
			return true;
		}

		// ShowConfirmAdminPrivilegesNotGranted
		internal static bool ShowConfirmAdminPrivilegesNotGrantedMsg(
			string adminName,
			string pdbName)
		{
			if (m_gShowConfirmAdminPrivilegesNotGrantedMsg)
			{
				DialogResult result = DialogResult.No;
				bool bDoNotShowThisMsg = false;

				string message = string.Format(
					OracleSVCRes.GetString(OracleRESStr.MsgConfirmAdminPrivilegesNotGrantedForPDB),
					adminName, pdbName);

				result = OracleUILGlobal.VSGPkg.ShowLargeMessageBox(
					OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewPluggableDB),
					message,
					System.Windows.Forms.MessageBoxIcon.Warning,
					System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxDefaultButton.Button1,
					OracleSVCRes.GetString(OracleRESStr.MsgDontShowAgain),
					7,
					out bDoNotShowThisMsg);

				// The opt-out is kept only when the user answers Yes.
				m_gShowConfirmAdminPrivilegesNotGrantedMsg = !bDoNotShowThisMsg;
				if (result != DialogResult.Yes)
				{
					m_gShowConfirmAdminPrivilegesNotGrantedMsg = true;
					return false;
				}
			}
			return true;
		}


		// GetTNSAlias
		internal static void GetTNSAlias(
			OracleUILConnCtx connCtx,
			string pdbName,
			bool isManagedProvider,
			OracleProviderConnectionType connType,
			out string tnsAlias)
		{
			tnsAlias = null;

			// Connection types other than EZConnect and TNS leave the alias null and end in the
			// exception below.
			if (OracleProviderConnectionType.EZConnect == connType)
				tnsAlias = GetEZConnectString(connCtx, pdbName);
			else if (OracleProviderConnectionType.TNS == connType)
				tnsAlias = AddTNSAliasToTnsnamesDotOra(connCtx, pdbName, isManagedProvider);

			if (tnsAlias == null)
				throw new Exception(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingSEConnForPDB), pdbName));
		}

		// AddConnectionToServerExplorer
		internal static void AddConnectionToServerExplorer(
			OracleUILConnCtx connCtx,
			string pdbName,
			string adminName,
			string adminPassword,
			bool isManagedProvider,
			OracleProviderConnectionType connType,
			out string connName,
			out string tnsAlias)
		{
			connName = null;
			tnsAlias = null;

			// Throws before any Server Explorer work if no connect string could be produced.
			GetTNSAlias(connCtx, pdbName, isManagedProvider, connType, out tnsAlias);

			IVsDataExplorerConnection SEConn = null;

			string queryUserName = null;
			// A name that needs quoting is wrapped in double quotes and then single quotes for
			// USER ID, e.g. my admin becomes '"my admin"'.
			if (OracleUIVHelper.IdentifierNeedsQuotes(adminName))
				queryUserName = string.Format("'\"{0}\"'", adminName);
			else
				queryUserName = adminName;

			// The requested display name is user.PDB for EZConnect, e.g. ADMIN1.PDB1, or
			// user.alias for TNS; the final name is read back from the connection at the end.
			if (OracleProviderConnectionType.EZConnect == connType)
				connName = queryUserName + "." + pdbName;
			else if (OracleProviderConnectionType.TNS == connType)
				connName = queryUserName + "." + tnsAlias;

			const string strConnFormat = "DATA SOURCE={0};PERSIST SECURITY INFO=True;USER ID={1};PASSWORD={2}";
			// The connection string is encrypted first, and the same encrypted text is passed to
			// both FindConnection and AddConnection.
			string config = DataProtection.EncryptString(string.Format(strConnFormat,
				tnsAlias, queryUserName, adminPassword));

			// Use non-managed provider, managed provider, or the "Determined by connection" options.
			Guid oracleProviderGuid;
			// The managed flag picks one of two provider GUIDs, and the same GUID is used for the
			// lookup and for adding.
			if (isManagedProvider)
				oracleProviderGuid = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid;
			else
				oracleProviderGuid = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid;

			// An existing connection with the same provider and string is reused rather than added
			// again; a newly added one is connected and its node expanded right away.
			SEConn = OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
				oracleProviderGuid, config, true);
			if (SEConn == null)
			{
				SEConn = OracleProviderUtilities.DataExplorerConnectionManager.AddConnection(
					connName, oracleProviderGuid, config, true);
				if (SEConn != null)
				{
					SEConn.Connection.EnsureConnected();
					SEConn.ConnectionNode.Expand();
				}
			}

			// connName is replaced by the display name Server Explorer actually uses.
			connName = SEConn.DisplayName;
		}

		// CloneConnectionInServerExplorer
		internal static void CloneConnectionInServerExplorer(
			OracleUILConnCtx connCtx,
			string pdbName,
			string pdbNameSource,
			string adminName,
			string adminPassword,
			bool isManagedProvider,
			OracleProviderConnectionType connType,
			out string connName,
			out string tnsAlias)
		{
			connName = null;
			tnsAlias = null;

			// Use non-managed provider, managed provider, or the "Determined by connection" options.
			Guid oracleProviderGuid;
			if (isManagedProvider)
				oracleProviderGuid = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid;
			else
				oracleProviderGuid = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid;

			// We need to create an omo connection instance for using OmoDbProvider.GetDataTableDbProviderDataSources() call, 
			// which in turn uses NDP's DbProviderFactory's method CreateDataSourceEnumerator() without taking DbConnection. 
			DbProvider omoProvider = DbProvider.GetInstance(connCtx.UILConn.MeltalinConn);

			GetTNSAlias(connCtx, pdbName, isManagedProvider, connType, out tnsAlias);

			IVsDataExplorerConnection SEConn = null;

			string queryUserName = null;

			if (OracleUIVHelper.IdentifierNeedsQuotes(adminName))
				queryUserName = string.Format("'\"{0}\"'", adminName);
			else if ('\"' == adminName[0])
				queryUserName = string.Format("'{0}'", adminName);
			else
				queryUserName = adminName;

			// The display name uses adminName as given, not the quoted form.
			if (OracleProviderConnectionType.EZConnect == connType)
				connName = adminName + "." + pdbName;
			else if (OracleProviderConnectionType.TNS == connType)
				connName = adminName + "." + tnsAlias;

			const string strConnFormat = "DATA SOURCE={0};PERSIST SECURITY INFO=True;USER ID={1};PASSWORD={2}";
			string config = DataProtection.EncryptString(string.Format(strConnFormat,
				tnsAlias, queryUserName, adminPassword));

			SEConn = OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
				oracleProviderGuid, config, true);
			if (SEConn == null)
			{
				SEConn = OracleProviderUtilities.DataExplorerConnectionManager.AddConnection(
					connName, oracleProviderGuid, config, true);
				if (SEConn != null)
				{
					SEConn.Connection.EnsureConnected();
					SEConn.ConnectionNode.Expand();
				}
			}

			connName = SEConn.DisplayName;
		}

		// GrantAdminPrivileges
		internal static void GrantAdministratorPrivileges(
			OracleUILConnCtx connCtx,
			string pdbName,
			string adminName,
			OracleProviderConnectionType connType)
		{
			string pdbTnsAlias = null;

			// For TNS the grant connects through an EZConnect string built from the current
			// alias's host and port, not through a tnsnames.ora entry; a missing or ambiguous
			// alias yields an empty string and the exception below.
			if (OracleProviderConnectionType.EZConnect == connType)
				pdbTnsAlias = GetEZConnectString(connCtx, pdbName);
			else if (OracleProviderConnectionType.TNS == connType)
				pdbTnsAlias = GetEZConnectStringFromTnsAlias(connCtx, pdbName);

			if (pdbTnsAlias == null || pdbTnsAlias.Length == 0)
				throw new Exception(string.Format(
					OracleSVCRes.GetString(OracleRESStr.MsgErrorGrantingAdminPrivilegesForPDB), adminName, pdbName));

			string queryUserName = null;

			// The grant runs as the current connection's user and password, not as the new admin.
			if (OracleUIVHelper.IdentifierNeedsQuotes(connCtx.UILConn.UserId))
				queryUserName = string.Format("'\"{0}\"'", connCtx.UILConn.UserId);
			else
				queryUserName = connCtx.UILConn.UserId;
			
            // The connection asks for SYSDBA privilege and turns off both pooling and metadata
            // pooling, so it is opened fresh each time.
            string strConnFormat = "DATA SOURCE={0};PERSIST SECURITY INFO=True;" +
                "USER ID={1};PASSWORD={2};DBA PRIVILEGE=SYSDBA;" +
                "METADATA POOLING=FALSE;POOLING=FALSE";

			string newConnStr = string.Format(strConnFormat, pdbTnsAlias, queryUserName, connCtx.UILConn.Password);
            string sqlQuery = "GRANT DBA, UNLIMITED TABLESPACE TO \"{0}\" CONTAINER=CURRENT";

			// Double quotes in adminName are doubled so the name stays a single quoted identifier;
			// e.g. a"b appears as "a""b" in the GRANT.
			string queryAdminName = string.Format(sqlQuery, adminName == null ? null : adminName.Replace("\"", "\"\""));
			DbConnection dbProviderConn = null;
			DbCommand dbCmd = null;

			try
			{
				DbProvider omoProvider = DbProvider.GetInstance(connCtx.UILConn.MeltalinConn);
				dbProviderConn = omoProvider.CreateDbProviderConnection(newConnStr);
				dbCmd = omoProvider.CreateDbProviderCommand(queryAdminName, dbProviderConn);
				dbCmd.Parameters.Clear();
				try
				{
					// The debug environment is set only around Open and is restored in finally
					// even if Open throws.
					OracleUILGlobal.SetOraDebugEnv(null);
					dbProviderConn.Open();
				}
				finally
				{
					OracleUILGlobal.RestoreOraDebugEnv();
				}
				dbCmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				// Any failure is rethrown with the admin and PDB names followed by the original
				// message, and the original kept as the inner exception.
				string message = string.Format(
					OracleSVCRes.GetString(OracleRESStr.MsgErrorGrantingAdminPrivilegesForPDB),
					adminName, pdbName);
				message += "\n\n" + ex.Message;
				throw new Exception(message, ex);
			}
			finally
			{
				// The command is disposed before the connection is closed and disposed.
				if (dbCmd != null)
					dbCmd.Dispose();

				if (dbProviderConn != null && ConnectionState.Open == dbProviderConn.State)
					dbProviderConn.Close();
				if (dbProviderConn != null)
					dbProviderConn.Dispose();
			}
		}

		// AddTNSAliasToTnsnamesDotOra
		internal static string AddTNSAliasToTnsnamesDotOra(
			OracleUILConnCtx connCtx,
			string pdbName,
			bool isManagedProvider)
		{
			DataRow[] dataRow = null;

			// We need to create an omo connection instance for using OmoDbProvider.GetDataTableDbProviderDataSources() call, 
			// which in turn uses NDP's DbProviderFactory's method CreateDataSourceEnumerator() without taking DbConnection. 
			DbProvider omoProvider = DbProvider.GetInstance(connCtx.UILConn.MeltalinConn);
			string strPDBName = pdbName;

			// With a database domain the service name becomes pdb.domain, e.g. PDB1 in domain
			// example gives PDB1.example; the alias written to the file stays without the domain.
			if (connCtx.UILConn.OmoConn.DomainExists)
				strPDBName = pdbName + "." + connCtx.UILConn.OmoConn.DomainName;

			string tnsDotOraPath = OracleProviderUtilities.GetDefaultTnsNamesDotOraDirectory(omoProvider);

			// The file must already exist; it is never created here.
			if (tnsDotOraPath == null || tnsDotOraPath.Length == 0 ||
				File.Exists(tnsDotOraPath) == false)
				throw new Exception(string.Format(
					OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingTNSAliasForPDB), strPDBName));

			DataTable dataSourcesTbl = omoProvider.GetDbProviderDataSources();

			// Primary key of DataSources table: PROVIDER_NAME;INSTANCE_NAME
			// Get information of TNS Alias "BRR" from data source
			dataRow = dataSourcesTbl.Select(string.Format("InstanceName = '{0}'", connCtx.UILConn.TnsAlias));

			// The current alias must match exactly one data source row, or no alias is added.
			if (dataRow == null || dataRow.Length != 1)
				throw new Exception(string.Format(
					OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingTNSAliasForPDB), strPDBName));

			DataRow dr = dataRow[0];
			const string strTNSFormat = "(DESCRIPTION=(ADDRESS=(PROTOCOL={0})(HOST={1})(PORT={2}))(CONNECT_DATA=(SERVICE_NAME={3})))";
			// The new entry copies protocol, host and port from the current alias and points
			// SERVICE_NAME at the PDB service.
			string infoNeededToCreateNewTNS = string.Format(strTNSFormat,
				dr["Protocol"] as string, dr["ServerName"] as string, dr["Port"] as string, strPDBName);
			string newTNS = pdbName;

			// See if that same service name exists already
			int i = 2;
			// Picks the first free alias, PDB1, then PDB1_2, PDB1_3 and so on, checked against the
			// data sources read before the append.
			while (true)
			{
				dataRow = dataSourcesTbl.Select(string.Format("InstanceName = '{0}'", newTNS));
				if (dataRow == null || dataRow.Length == 0)
					break;
				newTNS = string.Format("{0}_{1}", pdbName, i);
				++i;
			}

			// Appended on a new line as alias = description; nothing else in the file changes.
			File.AppendAllText(tnsDotOraPath, "\r\n" + newTNS + " = " +
				infoNeededToCreateNewTNS);

			// After updating tnsnames.ora, refresh it and update our datasource.
			dataSourcesTbl = omoProvider.GetDbProviderDataSources();

			return newTNS;
		}

		// GetEZConnectString
		internal static string GetEZConnectString(
			OracleUILConnCtx connCtx,
			string pdbName)
		{
			string strPDBName = pdbName;
			if (connCtx.UILConn.OmoConn.DomainExists)
				strPDBName = pdbName + "." + connCtx.UILConn.OmoConn.DomainName;

			// Entries 0 and 1 of the parsed current data source fill the parts before and after
			// the colon, e.g. values a and b with PDB1 give a:b/PDB1.
			Dictionary<int, string> protocolHost =
				OracleProviderUtilities.ParseEZConnectDataSource(connCtx.UILConn.TnsAlias);

			const string strFormat = "{0}:{1}/{2}";
			string EZConnectString = string.Format(strFormat,
				protocolHost[0],
				protocolHost[1], 
				strPDBName);

			return EZConnectString;
		}

		// GetEZConnectStringFromTnsAlias
		internal static string GetEZConnectStringFromTnsAlias(
			OracleUILConnCtx connCtx,
			string pdbName)
		{
			string strPDBName = pdbName;
			if (connCtx.UILConn.OmoConn.DomainExists)
				strPDBName = pdbName + "." + connCtx.UILConn.OmoConn.DomainName;

			// We need to create an omo connection instance for using OmoDbProvider.GetDataTableDbProviderDataSources() call, 
			// which in turn uses NDP's DbProviderFactory's method CreateDataSourceEnumerator() without taking DbConnection. 
			DbProvider omoProvider = DbProvider.GetInstance(connCtx.UILConn.MeltalinConn);
			DataTable dataSourcesTbl = omoProvider.GetDbProviderDataSources();
			
			// Primary key of DataSources table: PROVIDER_NAME;INSTANCE_NAME
			// Get information of TNS Alias "BRR" from data source
			DataRow[] dataRow = dataSourcesTbl.Select(string.Format("InstanceName = '{0}'", connCtx.UILConn.TnsAlias));
			// Returns an empty string rather than null when the alias is missing or ambiguous;
			// GrantAdministratorPrivileges treats both as failure.
			if (dataRow == null || dataRow.Length != 1)
				return string.Empty;

			DataRow dr = dataRow[0];
			const string strFormat = "{0}:{1}/{2}";
			// Built as host:port/service, e.g. dbhost, 1521 and PDB1 give dbhost:1521/PDB1.
			string EZConnectString = string.Format(strFormat, 
				dr["ServerName"] as string, dr["Port"] as string, strPDBName);

			return EZConnectString;
		}

		// GetTNSAliasesFromTnsnamesDotOra
		internal static Hashtable GetTNSAliasesFromTnsnamesDotOra(
			OracleUILConnCtx connCtx,
			string pdbName,
			bool isManagedProvider)
		{
			DataRow[] dataRow = null;
			DbProvider omoProvider = DbProvider.GetInstance(connCtx.UILConn.MeltalinConn);
			DataTable dataSourcesTbl = omoProvider.GetDbProviderDataSources();
			string newPDBName;

			// Primary key of DataSources table: PROVIDER_NAME;INSTANCE_NAME
			// Get information of TNS Alias "BRR" from data source
			dataRow = dataSourcesTbl.Select(string.Format("InstanceName = '{0}'", connCtx.UILConn.TnsAlias));

			// Null means the current alias did not resolve to exactly one row.
			if (dataRow == null || dataRow.Length != 1)
				return null;

			DataRow dr = dataRow[0];
			newPDBName = pdbName;
			if (connCtx.UILConn.OmoConn.DomainExists)
				newPDBName = pdbName + "." + connCtx.UILConn.OmoConn.DomainName;
			// Find TNS aliases that have the same connection information.
			const string strFormat = "ServerName = '{0}' AND ServiceName = '{1}' AND Protocol = '{2}' AND Port = '{3}'";
			// Matches every alias with the same host, protocol and port whose service is the PDB
			// service, domain included when the connection has one.
			string queryExpr = string.Format(strFormat,
				dr["ServerName"] as string, newPDBName, dr["Protocol"] as string, dr["Port"] as string);

			dataRow = dataSourcesTbl.Select(queryExpr);

			if (dataRow == null)
				return null;

			// Done this way so that managed and unmanaged tns aliases are treated as one entry.
			Hashtable TnsAliasTable = new Hashtable();
			for (int i = 0; i < dataRow.Length; i++)
			{
				string tnsAlias = dataRow[i]["InstanceName"] as string;
				// Key and value are both the alias name, so callers can look an alias up directly.
				TnsAliasTable.Add(tnsAlias, tnsAlias);
			}

			return TnsAliasTable;
		}
	}
}
