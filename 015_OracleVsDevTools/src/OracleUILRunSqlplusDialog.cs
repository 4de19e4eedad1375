/*
 * Runs one or more script files against a Server Explorer connection on a background thread and
 * exposes completion, error code, cancel and reset members for the dialog's view. ExecuteScript
 * resolves the connection, maps its privilege role, builds a command of "@'file'" lines and starts
 * ExecuteScriptMethod through a delegate's BeginInvoke, keeping the IAsyncResult in m_ar. The
 * worker creates a native context through OracleSVCSqlplus, runs the command and releases the
 * context. CancelScriptExecution shares that context with the worker under m_ctxLock.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    internal class OracleUILRunSqlplusDialog : OracleUILDialogBase
    {
        /// <summary>
        /// Null before a run starts and after a run ends or is cancelled; AsyncCmdCompleted treats
        /// null as completed.
        /// </summary>
        private IAsyncResult m_ar;
        /// <summary>
        /// Zero means no error; otherwise it holds the nonzero code returned by the native
        /// ExecuteScript call. It is reset to zero at the start of each ExecuteScript.
        /// </summary>
        private int m_executeError;
        /// <summary>
        /// The current run's native context, or zero when no run holds one.
        /// </summary>
        private IntPtr m_sqlPlusCtx = IntPtr.Zero;
        // Guards m_sqlPlusCtx between the worker and CancelScriptExecution.
        private readonly object m_ctxLock = new object();
        private string m_strMsgExecuting = string.Empty;

        internal OracleUILRunSqlplusDialog()
        {
            UIVDialog = new OracleUIVRunSqlplusDialog(this);
            InitializeFromResourceFile();
        }

        /// <summary>
        /// True when no run is pending (m_ar is null) or the background call has finished.
        /// </summary>
        internal bool AsyncCmdCompleted
        {
            get { return m_ar == null || m_ar.IsCompleted; }
        }

        internal int ExecuteError
        {
            get { return m_executeError; }
        }

        /// <summary>
        /// Passes the flag through and searches across all Oracle provider types.
        /// </summary>
        internal void GetConnectionNames(bool bOnlySysdbaConns, out string[] connections)
        {
            OracleUILGlobal.GetConnectionNames(bOnlySysdbaConns,
                                                OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.OracleAllProviders,
                                                out connections);
        }

        public String GetDisplayConnectionString(String connName)
        {
            string displayConnectionStr;

            // On any exception the failure is logged and an empty string is returned, so callers
            // get an empty string instead of an exception.
            try
            {
                string xmlData;
                OracleProviderInterfaceUtilities.GetConnectionString(connName, out displayConnectionStr, out xmlData);
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILRunSqlplusDialog.GetDisplayConnectionString", string.Format("Exception when trying to get connection string from Server Explorer for connection {0}", connName), 0, ex);
                return string.Empty;
            }

            return displayConnectionStr;
        }

        internal void ExecuteScript(string connName, string scriptFileName)
        {
            // Clears the previous run's error and handle before the connection is fetched, so a
            // failed lookup leaves AsyncCmdCompleted true.
            m_executeError = 0;
            m_ar = null;

            OracleUILConn conn = null;
            try
            {
                conn = OracleUILGlobal.GetConnection(connName);
			
            }
            catch (OracleIntEx iex)
            {
                // A user-cancelled connection attempt is neither logged nor shown; every failure
                // path still calls ResetControls with false before returning.
                if (iex.ExType != OracleIntExType.UserCancel)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILRunSqlplusDialog.ExecuteScript", string.Format("Exception when trying to get connection from Server Explorer for connection {0}. A connection error occurred.", connName), 0, iex);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
									OracleSVCRes.GetString(OracleRESStr.MsgConnectionError),
									0,
									OracleVSGMsgBoxBtns.Ok,OracleVSGMsgBoxBtn.Ok,
									OracleVSGMsgBoxIcon.Query);
                }
                ResetControls(false);
                return;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILRunSqlplusDialog.ExecuteScript", string.Format("Exception when trying to get connection from Server Explorer for connection {0}", connName), 0, ex);
                // Falls back to the generic connection error text when the exception has no
                // message.
                if (msg == null ||
                    msg.Length == 0)
                    msg = OracleSVCRes.GetString(OracleRESStr.MsgConnectionError);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
								msg,
								0,
								OracleVSGMsgBoxBtns.Ok,OracleVSGMsgBoxBtn.Ok,
								OracleVSGMsgBoxIcon.Query);
                ResetControls(false);
                return;
            }

            if (conn != null)
            {
                OracleDbConnectRole role = OracleDbConnectRole.DEFAULT_ROLE;

                // Any role other than SysDBA or SysOPER runs with DEFAULT_ROLE.
                switch (conn.Role)
                {
                    case DBAPrivilegeType.Default:
                        role = OracleDbConnectRole.DEFAULT_ROLE;
                        break;
                    case DBAPrivilegeType.SysDBA:
                        role = OracleDbConnectRole.SYSDBA_ROLE;
                        break;
                    case DBAPrivilegeType.SysOPER:
                        role = OracleDbConnectRole.SYSOPER_ROLE;
                        break;
                }

                OracleUILGlobal.VSGOutputWindowPane.Clear();

                // create command to execute script
                // part 1: ensure each filename is within quotes
                String[] scriptArr = scriptFileName.Split(';');
                // Worked example: "a.sql;b.sql" (length 11, 2 parts) gives a capacity of 11 + 6 +
                // 1 = 18, exactly the length of "@'a.sql'\n@'b.sql'\n"; the three per part plus
                // one make up for the removed semicolons. Empty parts, such as one after a
                // trailing ';', are skipped, which makes the capacity only an upper bound.
                StringBuilder command = new StringBuilder((scriptFileName.Length + (scriptArr.Length * 3) + 1)); // filenames + quotes + at + end of lines
                foreach (String script in scriptArr)
                    if (script != string.Empty)
                        command.AppendFormat("@'{0}'\n", script);

                ExecuteScriptMethodDelegate executeScriptDelegata = new ExecuteScriptMethodDelegate(ExecuteScriptMethod);

                // The command text goes in as the scriptFilename argument, with an empty script
                // directory and the connection name as connInfo. No callback or state is given, so
                // completion is observed only through m_ar.
                m_ar = executeScriptDelegata.BeginInvoke(conn.UserId,
                                                          conn.Password,
														  OracleUILHelper.GetDataSourceForRunSQLScript(conn),
                                                          role,
                                                          command.ToString(),
                                                          string.Empty,
                                                          connName,
                                                          null,
                                                          null);

                // The view's timer starts only if the call has not already finished by the time
                // BeginInvoke returns.
                if (m_ar.IsCompleted == false)
                    ((OracleUIVRunSqlplusDialog)(object)UIVDialog).StartTimer();
            }
            else
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
								OracleSVCRes.GetString(OracleRESStr.MsgConnectionError),
								0,
								OracleVSGMsgBoxBtns.Ok,OracleVSGMsgBoxBtn.Ok,
								OracleVSGMsgBoxIcon.Query);
                ResetControls(false);
            }
        }

        private delegate void ExecuteScriptMethodDelegate(String userName,
                                                            String password,
                                                            String tnsAlias,
                                                            OracleDbConnectRole role,
                                                            String scriptFilename,
                                                            String scriptDir,
                                                            String connInfo);

        /// <summary>
        /// Runs on the background thread. Any exception is written to debug output and not
        /// rethrown, leaving m_executeError as it was.
        /// </summary>
        internal void ExecuteScriptMethod(String userName,
                                            String password,
                                            String tnsAlias,
                                            OracleDbConnectRole role,
                                            String scriptFilename,
                                            String scriptDir,
                                            String connInfo)
        {
            int rc = 0;
            IntPtr localSqlplusCtx = IntPtr.Zero;
            try
            {
                m_sqlPlusCtx = IntPtr.Zero;
                Guid iid = OracleRESSat.guidOracleInputOutputInterface;
                IntPtr inputOutputInterface = IntPtr.Zero;
                // GetIUnknownForObject adds a reference, so pUnk is released right after the
                // package is queried by GUID for the input/output interface; that interface
                // pointer is handed to CreateCtx.
                IntPtr pUnk = Marshal.GetIUnknownForObject(OracleUILGlobal.VSGPkg);
                Marshal.QueryInterface(pUnk, ref iid, out inputOutputInterface);
                Marshal.Release(pUnk);
                OracleSVCSqlplus.CreateCtx(inputOutputInterface, out localSqlplusCtx);

                // When no context was created the method returns early, and finally has nothing to
                // release.
                if (localSqlplusCtx == IntPtr.Zero)
                {
                    m_executeError = rc;
                    return;
                }
                else
                    m_sqlPlusCtx = localSqlplusCtx;

                rc = OracleSVCSqlplus.ExecuteScript(localSqlplusCtx,
                                                    userName,
                                                    password,
                                                    tnsAlias,
                                                    (int)role,
                                                    scriptFilename,
                                                    scriptDir,
                                                    connInfo,
                                                    1, // bIsDevStudio
                                                    1, // bShowMsgs
                                                    1  // bClearCmdWindow
                                                    );
                // Clearing m_ar here makes AsyncCmdCompleted report true as soon as the native
                // call returns, before the delegate's own completion is signalled.
                m_ar = null;

                // A return code of zero counts as success; any other value is kept for
                // ExecuteError.
                if (rc != 0)
                {
                    m_executeError = rc;
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
            finally
            {
                // The local copy is released, not the field, because CancelScriptExecution may
                // already have zeroed the field. The field is cleared only while it still holds
                // this run's context, so a newer run started after a cancel keeps its own.
                if (localSqlplusCtx != IntPtr.Zero)
                {
                    // Holding the same lock as CancelScriptExecution means a cancel either runs
                    // before this release or finds the field already cleared, so it never acts on
                    // this released context.
                    lock (m_ctxLock)
                    {
                        OracleSVCSqlplus.ReleaseCtx(localSqlplusCtx);
                        if (m_sqlPlusCtx == localSqlplusCtx)
                            m_sqlPlusCtx = IntPtr.Zero;
                        localSqlplusCtx = IntPtr.Zero;
                    }
                }
            }
        }

        /// <summary>
        /// Clears m_ar first, so AsyncCmdCompleted reports true at once, then cancels the current
        /// context under the lock, if there is one, and zeroes the field; releasing that context is
        /// left to the worker's finally block.
        /// </summary>
        internal void CancelScriptExecution()
        {
            m_ar = null;

            lock (m_ctxLock)
            {
                if (m_sqlPlusCtx != IntPtr.Zero)
                {
                    OracleSVCSqlplus.CancelScript(m_sqlPlusCtx);
                    m_sqlPlusCtx = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Forwards the prompt to the view and returns whatever value the view returns.
        /// </summary>
        internal string GetInputValue(string inputPromptMsg)
        {
            return ((OracleUIVRunSqlplusDialog)(object)UIVDialog).GetInputValue(inputPromptMsg);
        }

        internal void UpdateStatusMessage(String msg)
        {
        }

        /// <summary>
        /// Same as ResetControls(true), so the connection controls are reset as well.
        /// </summary>
        internal void ResetControls()
        {
            ResetControls(true);
        }

        internal void ResetControls(bool bResetConnControls)
        {
            ((OracleUIVRunSqlplusDialog)(object)UIVDialog).ResetControls(bResetConnControls);
        }

        private void InitializeFromResourceFile()
        {
            m_strMsgExecuting = OracleSVCRes.GetString(OracleRESStr.MsgExecuting);
        }
    }
}
