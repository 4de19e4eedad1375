using System;
using System.Data;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Logic half of the script-run dialog. It runs a semicolon-separated list of script files on a
  /// saved connection on a thread pool thread. The visual half is OracleUIVRunSqlplusDialog.
  /// </summary>
  class OracleUILRunSqlplusDialog : OracleUILDialogBase
  {
    //
    // The SqlPlus context to use a handle in
    // calls to marshalable methods
    //
    private IntPtr m_sqlPlusCtx = IntPtr.Zero;
    //
    // Guards m_sqlPlusCtx between the worker and CancelScriptExecution
    //
    private readonly object m_ctxLock = new object();
    //
    // The async result object that we'll use to keep track
    // of any async calls made to sqlplus sycleep 
    //
    private IAsyncResult m_ar;

    //
    // The error/info/warning message, to be displaye when
    // a command is being executed.
    string m_strMsgExecuting = string.Empty;
     

    internal OracleUILRunSqlplusDialog()
    {
      // Instantiate the visual instance that best corresponds to
      // the logics defined above
      UIVDialog = new OracleUIVRunSqlplusDialog(this);

      // Initialize the strings for the dialog resource file
      InitializeFromResourceFile();
    }

    //
    // check if the async operation is done.
    internal bool 
    AsyncCmdCompleted
    {
      get 
      {
        // A call that was never made and a finished call both count as completed. The worker and
        // CancelScriptExecution also null m_ar, so this can read true before the worker has
        // exited.
        if(m_ar == null || m_ar.IsCompleted)
          return true;
        else
          return false;
      }
    }

    //
    // Get the server explorer connection names, optionally only Oracle Provider connections
    // and only those connections that can be used to open a SysDba connection
    internal void
    GetConnectionNames(bool bOnlySysdbaConns, out string[] connections)
    {
      OracleUILGlobal.GetConnectionNames(bOnlySysdbaConns, out connections);
    }

    //
    // Gets the connctioning string of the Server Explorer connection
    // that is being used for the script execution. 
    public string
    GetDisplayConnectionString(string connName)
    {
      string connString = null;
      try
      {
        string timeOut;
        // The timeout is discarded. Any exception yields an empty string plus an activity-log
        // entry.
        OracleProviderInterfaceUtilities.GetConnectionString(connName,
          out connString, out timeOut);
      }
      catch (Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION, 
          "OracleUILRunSqlplusDialog.GetDisplayConnectionString",
          string.Format("Exception when trying to get connection string from Server Explorer for connection {0}", connName), 
          0, ex);       
        return string.Empty;
      }

      return connString;
    }

    // This method is called to execute a script. OracleUILRunSqlplusDialog gets the connection information if exists
    // from Server Explorer for the Server Explorer connection name selected in the Run SQLPlus Script dialog.
    // Then, it calls via COM Interface Oracle Package ExecuteScript method which in turn calls SQLPlusOps.ExecuteScript
    // that actually executes the script. Output of the "sqlplus script" is streamed as execution progress to the UI
    // via the IOracleOutputPane that is implemented by the qeurypane. 
    //
    // Execution can be cancelled by calling the GetUIValues's CancelExecution. We need this to support cancelling
    // the execution of a "sqlplus script".
    internal void
    ExecuteScript(string connName, string scriptFileName)
    {
      // We reset the async object because we're starting new again.
      this.m_ar = null;

      // Lets try to connect to the database using the user provided credentials

      // Step 1 of 3: Get connection from Server Explorer
      OracleUILConn oraUILConn = null;
      try
      {
        oraUILConn = OracleUILGlobal.GetConnection(connName);
      } 
      catch(OracleIntEx exc)
      {
        // A user cancel of the connection prompt is neither logged nor shown. Both failure paths
        // reset with false, which keeps the connection controls as they are.
        if (exc.ExType != OracleIntExType.UserCancel)
        {
          OracleUILGlobal.WriteToVsActivityLog(
            OracleVSTraceMsgType.EXCEPTION, 
            "OracleUILRunSqlplusDialog.ExecuteScript",
            string.Format("Exception when trying to get connection from Server Explorer for connection {0}. A connection error occurred.", connName), 0, exc);
          OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
            OracleSVCRes.GetString(OracleRESStr.MsgConnectionError), 
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.Query
            );
        }
        ResetControls(false);
        return;
      }
      catch (Exception ex)
      {
        string connErrMsg = ex.Message;

        OracleUILGlobal.WriteToVsActivityLog
          (OracleVSTraceMsgType.EXCEPTION, "OracleUILRunSqlplusDialog.ExecuteScript",
          string.Format("Exception when trying to get connection from Server Explorer for connection {0}", connName), 0, ex);
        // Falls back to the generic connection message when the exception text is empty.
        if (connErrMsg == null || connErrMsg.Length == 0)
        {
          connErrMsg = OracleSVCRes.GetString(OracleRESStr.MsgConnectionError);
        }
        OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
          connErrMsg,
          0,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Query
          );
        ResetControls(false);
        return;
      }

      // Step 2 of 3: Use connection context obtained from Server Explorer to obtain Oracle connection
      if (oraUILConn!=null)
      {
        // Map the role to the Oracle DB role
        OracleDbConnectRole role = OracleDbConnectRole.DEFAULT_ROLE;
        // Role values not listed here keep DEFAULT_ROLE.
        switch(oraUILConn.Role)
        {
          case Management.Omo.DBAPrivilegeType.Normal:
            role = OracleDbConnectRole.DEFAULT_ROLE;
            break;
          case Management.Omo.DBAPrivilegeType.SysDba:
            role = OracleDbConnectRole.SYSDBA_ROLE;
            break;
          case Management.Omo.DBAPrivilegeType.SysOper:
            role = OracleDbConnectRole.SYSOPER_ROLE;
            break;
          default:
            break;
        }

        // Initialize the output window
        OracleUILGlobal.VSGOutputWindowPane.Clear();

        // Bug 5192870 OEM: ECOPS: PLAK SCRIPTS WITH <;> SEMICOLONS
        // Bug 5011509 HANDLE SEMI COLON SEPARATED LIST OF SCRIPTS
        // Split the semi-colon seperated list of filenames into a separate line for each file. 
        //  This has been done to support the list of script files in the Run Sql*Plus Script dialog.
        // NOTE: Eventually, we may allow this kind of functionality in sqlplus proper
        //
        string[] listScriptFileName = scriptFileName.Split(new Char[] {';'});
        // The capacity is exact. The separators are already counted in scriptFileName.Length, and
        // each name gains "@'", "'" and a newline. For example, "a.sql;b.sql" has length 11; 11 +
        // 2*3 + 1 = 18, which is the length of the two generated lines.
        StringBuilder sbScriptFileNameList = new StringBuilder(scriptFileName.Length + listScriptFileName.Length * 3 + 1);
        foreach(string strScriptFileName in listScriptFileName)
        {
          // Empty entries from leading, trailing or doubled semicolons are skipped.
          if (strScriptFileName != string.Empty)
          {
            sbScriptFileNameList.AppendFormat("@'{0}'\n", strScriptFileName);
          }
        }

        // Step 3 of 3 : start a background thread to call ExecuteScript marhsalable method of this class

        ExecuteScriptMethodDelegate d = new ExecuteScriptMethodDelegate(ExecuteScriptMethod);

        // No callback is passed, so completion is seen only by polling AsyncCmdCompleted. The
        // whole list of @ lines goes in as the script file name, and connName goes in as connInfo.
        m_ar = d.BeginInvoke(oraUILConn.UserId, oraUILConn.Password, oraUILConn.TnsAlias, role, 
          sbScriptFileNameList.ToString() /*sqlcommand*/, string.Empty /* scriptdir */,
          connName, null, null);

        // The timer starts only if the call is still running right after BeginInvoke.
        if(!AsyncCmdCompleted)
        {
          ((OracleUIVRunSqlplusDialog)UIVDialog).StartTimer();
        }
      }
      else
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.CaptionRunSqlplusScriptDialog),
          OracleSVCRes.GetString(OracleRESStr.MsgConnectionError), 
          0,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Query
          );
        ResetControls(false);
      }
    }

    //
    // This method is invoked via async delegate from the thread pool.
    // It calls Marshalable methods to execute the sqlplus script.
    //
    internal void
    ExecuteScriptMethod(
      string userName,
      string password,
      string tnsAlias,
      OracleDbConnectRole role,
      string scriptFilename,
      string scriptDir,
      string connInfo
    )
    {
      int status = 0;
      IntPtr ctx = IntPtr.Zero;
      try
      {
        // Get a pointer to the package as the strongly-typed Oracle
        // options
        Guid oleInterfaceGuid = OracleRESSat.guidOracleInputOutputInterface;  
        IntPtr ioPtr=IntPtr.Zero;
        // The package is queried for its input/output interface, and that pointer is handed to
        // CreateCtx. The IUnknown is released right after the query.
        IntPtr iptrUnk = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(
          OracleUILGlobal.VSGPkg);
        System.Runtime.InteropServices.Marshal.QueryInterface(iptrUnk,
          ref oleInterfaceGuid, out ioPtr);
        System.Runtime.InteropServices.Marshal.Release(iptrUnk);

        // create the sqlplus context
        ctx = IntPtr.Zero;
         
        OracleSVCSqlplus.CreateCtx(ioPtr, out ctx);
        // With no context, the method returns early; finally still calls ReleaseCtx, with a zero
        // handle.
        if(ctx == IntPtr.Zero)
        {
          return;
        }
        lock(m_ctxLock)
        {
          m_sqlPlusCtx = ctx;
        }

        // execute the script
        status = OracleSVCSqlplus.ExecuteScript(
          ctx,
          userName,
          password,
          tnsAlias,
          (int)role,
          scriptFilename,
          scriptDir,
          connInfo,
          1, 1, 1);
        
        // sqlplus has returned (could be cancel as well), so reset it for this
        // dialog 
        m_ar = null;
        // m_ar was cleared before this check, so the dialog sees completion on failure too. A
        // nonzero status is thrown only to reach the catch, which logs it and shows nothing, so a
        // cancel produces no message.
        if(status != 0)
        {
          throw new System.Exception(status.ToString());
        }
      }
      catch(Exception exception)
      {
        OracleSVCDbg.WriteLine(exception);
        // we need to release/release this object but do not bother
        // showing the error (otherwise  when user cancels msg is shown to user)
      }
      finally
      {
        // Released and cleared on every path, so a later CancelScriptExecution skips CancelScript.
        lock(m_ctxLock)
        {
          if(m_sqlPlusCtx == ctx)
          {
            m_sqlPlusCtx = IntPtr.Zero;
          }
          OracleSVCSqlplus.ReleaseCtx(ctx);
        }
      }
    }

    //
    // cancel the sqlplus operation. this should be run from a separate thread 
    // than execute script.
    internal void
    CancelScriptExecution()
    {
      // Clearing m_ar first makes AsyncCmdCompleted read true at once, while the worker keeps
      // running until sqlplus returns.
      m_ar = null;
      lock(m_ctxLock)
      {
        if(m_sqlPlusCtx != IntPtr.Zero)
        {
          OracleSVCSqlplus.CancelScript(m_sqlPlusCtx);
        }
      }
    }


    // Opens an input prompt box showing the input prompt message
    internal string
    GetInputValue(string inputPromptMsg)
    {
      // The constructor always sets UIVDialog to an OracleUIVRunSqlplusDialog, so this cast holds.
      return ((OracleUIVRunSqlplusDialog)UIVDialog).GetInputValue(inputPromptMsg);
    }
    


    // Display's the message to the user, the message can
    // be an error message, informational message or warning message
    internal void
    UpdateStatusMessage(
      string msg
    )
    {
    }


    //
    // Description: Reset the state of the dialog - current implementation clears all fields
    //
    internal void
    ResetControls()
    {
      // The parameterless form also resets the connection controls.
      ResetControls(true);
    }

    //
    // Description: Reset the state of the dialog - allow specification of whether
    //              Connection controls should be reset or not. This function is
    //              useful to avoid resetting controls after a script execution is
    //              cancelled or completed. 
    //
    internal void
    ResetControls(
      bool bResetConnControls
    )
    {
      ((OracleUIVRunSqlplusDialog)UIVDialog).ResetControls(bResetConnControls);
    }

    // Initialize the strings for the dialog resource file
    private void
    InitializeFromResourceFile()
    {
      // Loaded once, when the dialog is constructed.
      m_strMsgExecuting = OracleSVCRes.GetString(OracleRESStr.MsgExecuting);
    }


    //
    // The following delegate is used to define a continuation method
    // whose invocation is handed over to the asyc command thread.
    private delegate void ExecuteScriptMethodDelegate(
                                                        string userName
                                                        , string password
                                                        , string tnsAlias
                                                        , OracleDbConnectRole role
                                                        , string scriptFilename
                                                        , string scriptDir
                                                        , string connInfo
                                                        );
  }
}
