/*
 * Runs one debugger-driven PL/SQL debug session for a package connection. OpenConnection finds the
 * connection by id, checks or recovers it on the UI thread, and then opens its own non-pooled
 * provider connection. ConnectToDebugger enables PL/SQL debugging on that connection and asks the
 * server to connect to the debugger's host and port. Execute resolves a method path on the UI
 * thread, shows a run dialog and runs the chosen method on the same connection, and CloseSession
 * closes it. Each call to the UI thread passes an object[] whose slots are fixed by the index
 * constants below: the caller fills the input slots, blocks on the wait handle, and reads the
 * result slots that the worker writes in its finally block.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.VisualStudio;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Being exposed to COM, each public method reports failure as an HRESULT-style int plus out
    /// parameters, with catch blocks that turn exceptions into return values and message boxes.
    /// </summary>
    [ComVisible(true)]
    class OracleVSGDebugSession
    {
        /// <summary>
        /// Set once by OpenConnection; a non-null value makes a second OpenConnection fail its
        /// argument check. LaunchRunDialogUIThread reads it to build the connection context and the
        /// run dialog.
        /// </summary>
        private OracleUILConn m_uilConn;
        /// <summary>
        /// Opened by OpenConnection, used by Execute and ConnectToDebugger, and closed and set to
        /// null by CloseSession.
        /// </summary>
        private DbConnection m_meltalinConn;
        /// <summary>
        /// Taken from m_uilConn's OMO connection. It creates the connection, commands and
        /// parameters, and maps exceptions to error numbers, including in the catch blocks of both
        /// UI-thread workers, so those workers rely on OpenConnection having set it.
        /// </summary>
        private DbProvider m_dbProvider;

        /// <summary>
        /// Slots of the array shared with LaunchRunDialogUIThread. Execute writes only the path
        /// slot; the worker fills the return code, run dialog, exec result and error text slots.
        /// </summary>
        private const int LaunchRunDialogUIThreadAsyncRetValArgIdx = 0;
        private const int LaunchRunDialogUIThreadPathArgIdx = 1;
        private const int LaunchRunDialogUIThreadRunDlgArgIdx = 2;
        private const int LaunchRunDialogUIThreadExecResultArgIdx = 3;
        private const int LaunchRunDialogUIThreadErrorTextArgIdx = 4;
        /// <summary>
        /// The worker checks the array against this length before it reads the path or writes any
        /// result.
        /// </summary>
        private const int LaunchRunDialogUIThreadArgsCount = 5;

        /// <summary>
        /// Slots of the array shared with OpenUILConnUIThread. OpenConnection writes only the
        /// connection slot, and the worker writes the return code, exec result and error text.
        /// </summary>
        private const int OpenUILConnUIThreadAsyncRetValArgIdx = 0;
        private const int OpenUILConnUIThreadConnArgIdx = 1;
        private const int OpenUILConnUIThreadExecResultArgIdx = 2;
        private const int OpenUILConnUIThreadErrorTextArgIdx = 3;
        /// <summary>
        /// Array length the worker checks before it reads the connection or writes results.
        /// </summary>
        private const int OpenUILConnUIThreadArgsCount = 4;

        // this method is called by the debugger to open connection if
        // editor connection is not found
        public int OpenConnection(string connectionId, out int pExecResult, out string pErrorText)
        {
            // Defaults cover any exit that never reaches the provider step: exec result -1, empty
            // text and E_FAIL, unless a later step overwrites them.
            pExecResult = -1;
            pErrorText = string.Empty;
            int result = VSConstants.E_FAIL;

            // Any exception in this block, including a failed check, goes to the outer handler,
            // which logs it, shows a generic unexpected-error box and returns E_FAIL.
            try
            {
                // make sure the arguments are all valid
                OracleSVCDbg.ThrowIf(connectionId == null ||
                    m_uilConn != null);

                // Looks the connection up by id; a null result means none matches, and the check
                // below fails.
                m_uilConn = OracleProviderInterfaceUtilities.FindPackageConnection(connectionId);
                OracleSVCDbg.ThrowIf(m_uilConn == null);

                // cache the meltalin based connection
                m_dbProvider = m_uilConn.OmoConn.DbProvider;

                // Sized to the worker's expected count; only the connection slot is filled here.
                object[] args = new object[OpenUILConnUIThreadArgsCount];
                // assign ref parameter to UI thread
                args[OpenUILConnUIThreadConnArgIdx] = m_uilConn;

                // The callback runs on the package's UI thread while this thread waits below, so
                // args is read only after the worker has finished writing to it.
                IAsyncResult asyncResult = OracleUILGlobal.VSGPkg.InvokeInUIThread(
                    new AsyncCallback(this.OpenUILConnUIThread),
                    args);

                // A missing async result or wait handle would leave nothing to wait on, so either
                // one counts as a failure.
                OracleSVCDbg.ThrowIf(asyncResult == null);
                OracleSVCDbg.ThrowIf(asyncResult.AsyncWaitHandle == null);
                // With exitContext set to true, WaitOne leaves the synchronization context before
                // it blocks, and it waits with no timeout.
                asyncResult.AsyncWaitHandle.WaitOne(Timeout.Infinite, true);
                OracleSVCDbg.ThrowIf(!asyncResult.IsCompleted);

                // The worker stores its HRESULT here in its finally block. A nonzero value means
                // it failed and has already shown its own box (unless the user cancelled), so its
                // exec result and text are copied out and E_FAIL is returned without a second box.
                int uiRetVal = (int)args[OpenUILConnUIThreadAsyncRetValArgIdx];
                if (uiRetVal != 0)
                {
                    pExecResult = (int)args[OpenUILConnUIThreadExecResultArgIdx];
                    pErrorText = (string)args[OpenUILConnUIThreadErrorTextArgIdx];
                    return result;
                }

                // open the db connection
                try
                {
                    // also set the env var for the connection being opened
                    OracleUILGlobal.SetOraDebugEnv(null);

                    // POOLING=false means closing this connection ends the database session
                    // instead of returning it to a pool, where session state set by
                    // ConnectToDebugger would otherwise remain.
                    m_meltalinConn =
                        m_dbProvider.CreateDbProviderConnection(m_uilConn.GetMeltalinConnectionString(true) + ";POOLING=false");
                    // S_OK is set only after Open returns, so any exception from creating or
                    // opening the connection leaves result at E_FAIL.
                    m_meltalinConn.Open();
                    result = VSConstants.S_OK;
                }
                catch (Exception ex)
                {
                    // If CreateDbProviderConnection itself throws, m_meltalinConn is still null and the
                    // Dispose call below would throw into the outer handler.
                    pExecResult = m_dbProvider.GetDbProviderExceptionNumber(ex);
                    // The message feeds both the activity log entry and the message box below.
                    pErrorText = ex.Message;
                    // meltalin based connection could be paritiallly open, close it to be safe
                    m_meltalinConn.Dispose();
                    m_meltalinConn = null;
                }
                finally
                {
                    // restore the env to be safe
                    OracleUILGlobal.RestoreOraDebugEnv();
                }

                // The log entry and box appear only when the open failed with a nonzero provider
                // error number. If the provider maps the exception to 0, the failure is returned
                // quietly, and on success the check is skipped because result is S_OK.
                if (OracleEXTCom.FAILED(result) &&
                    pExecResult != 0)
                {
                    // The error is logged first and then shown, and both include the provider's
                    // message.
                    OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.ERROR, "OracleVSGDebugSession.OpenConnection",
                        string.Format("Error when opening connection. An error occurred while opening a debug connection: {0}", pErrorText),
                        0, null);

                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        string.Format(
                            OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugOpenConnFailed),
                            pErrorText),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Critical);
                }
            }
            catch (Exception ex)
            {
                // This catch handles failed checks, a failed UI-thread call and cast errors on the
                // returned slots, as well as anything thrown inside the inner finally or message
                // code.
                OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugSession.OpenConnection",
                        "Exception while opening a connection for debugging",
                        0, ex);

                OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Critical);
            }

            // Returns S_OK only when the provider connection opened; every other path returns
            // E_FAIL.
            return result;
        }

        // this method is called by the debugger to execute a method
        public int Execute(string path, out int pExecResult, out string pErrorText)
        {
            // Execute depends on OpenConnection having set m_meltalinConn and m_dbProvider, since the
            // chosen method runs on that debug connection.
            pExecResult = -1;
            // Defaults let the outer bare catch return E_FAIL with exec result -1 when the failure
            // happens before the method runs.
            pErrorText = string.Empty;
            int result = VSConstants.E_FAIL;
            // Any exception not handled by the inner try, such as a failed check, a failed
            // UI-thread call or a bad slot cast, reaches the bare catch. That catch sets the
            // unexpected-error text and shows a box, leaving pExecResult as it was.
            try
            {
                // make sure the arguments are all valid
                OracleSVCDbg.ThrowIf(path == null);

                // Only the path slot is input; the other four are filled by
                // LaunchRunDialogUIThread.
                object[] args = new object[LaunchRunDialogUIThreadArgsCount];
                args[LaunchRunDialogUIThreadPathArgIdx] = path;
                // Resolving the path and showing the run dialog must happen on the UI thread, so
                // this thread blocks until the worker completes.
                IAsyncResult method = OracleUILGlobal.VSGPkg.InvokeInUIThread(new AsyncCallback(this.LaunchRunDialogUIThread), args);

                OracleSVCDbg.ThrowIf(method == null || method.AsyncWaitHandle == null);
                method.AsyncWaitHandle.WaitOne(Timeout.Infinite, true);
                OracleSVCDbg.ThrowIf(!method.IsCompleted);
                // A nonzero worker HRESULT is returned unchanged, unlike OpenConnection, which
                // returns its own result. The worker has already shown any error box, so none is
                // shown here.
                int uiRetVal = (int)args[LaunchRunDialogUIThreadAsyncRetValArgIdx];
                if (uiRetVal != 0)
                {
                    pExecResult = (int)args[LaunchRunDialogUIThreadExecResultArgIdx];
                    pErrorText = (string)args[LaunchRunDialogUIThreadErrorTextArgIdx];
                    return uiRetVal;
                }

                // The worker fills this slot with the dialog it created or reused. The as cast
                // turns a missing or wrong value into null, which fails the check.
                OracleUILRunDialog runDlg = args[LaunchRunDialogUIThreadRunDlgArgIdx] as OracleUILRunDialog;
                OracleSVCDbg.ThrowIf(runDlg == null);
                // The flag is cleared on success and on a user cancel; every other failure leaves
                // it set, so the finally block shows a box.
                bool display_error_msg = true;

                try
                {
                    // The method runs on the debug connection from OpenConnection, not on the
                    // package connection the dialog was built with.
                    runDlg.ExecuteMethod(m_meltalinConn);
                    pExecResult = 0;
                    pErrorText = string.Empty;
                    result = VSConstants.S_OK;
                    display_error_msg = false;
                }
                catch (OracleIntEx ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    // Every internal exception sets exec result 0 and a localized message; only
                    // UserCancel also suppresses the box.
                    switch (ex.ExType)
                    {
                        case OracleIntExType.ObjNoLongerExists:
                            // map the object no longer exists exception
                            pExecResult = 0;
                            pErrorText = OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectNoLongerExists);
                            break;
                        case OracleIntExType.UserCancel:
                            pExecResult = 0;
                            pErrorText = OracleSVCRes.GetString(OracleRESStr.MsgCancelledByUser);
                            // if the user cancelled the operation, don't display error message
                            display_error_msg = false;
                            break;
                        default:
                            // map the exception to unexpected exception
                            pExecResult = 0;
                            pErrorText = OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError);
                            break;
                    }
                }
                catch (OmoException ex)
                {
                    // OMO failures forward their own error code and message.
                    pExecResult = ex.ErrorCode;
                    pErrorText = ex.Message;
                }
                catch (Exception ex)
                {
                    // Any other exception is mapped to a provider error number, which the finally
                    // block also compares before showing the box.
                    pExecResult = m_dbProvider.GetDbProviderExceptionNumber(ex);
                    pErrorText = ex.Message;
                }
                finally
                {
                    // This runs after success too, where the cleared flag skips the box.
                    if (display_error_msg && pExecResult != 30687)
                    {
                        // Bug 6161764: display error message when error occurred during execution 
                        // but don't display it if the error is a PL/SQL compilation error since
                        // the same error message will be displayed in to OutputWindow by debugger
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                            string.Format(
                                OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugExecuteError),
                                pErrorText),
                            0,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.Critical);
                    }
                }
            }
            catch
            {
                // Only the text is replaced here; pExecResult keeps whatever value it had when the
                // exception was thrown, and result stays E_FAIL.
                pErrorText = OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError);
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                    string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugExecuteError),
                        pErrorText),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.Critical);
            }

            // Returns S_OK only when ExecuteMethod completed without an exception.
            return result;
        }


        // this method is the worker to launch the app wizard in the ui thread
        private void LaunchRunDialogUIThread(IAsyncResult result)
        {
            // AsyncState carries the caller's array. The as cast yields null for anything else,
            // and the finally block writes results back only when the array has the expected
            // length.
            object[] args = result.AsyncState as object[];
            // Only the full success path sets S_OK and clears the display flag; each catch keeps
            // hr at E_FAIL and sets the text.
            int hr = VSConstants.E_FAIL;
            OracleUILRunDialog runDlg = null;
            int execResult = 0;
            string errorText = null;
            bool display_error_msg = true;
            try
            {
                // This must run on the package's UI thread. A failed check here, or a wrong-sized
                // array, is handled by the catch blocks below like any other failure.
                bool b_isNotUIThread = (OracleUILGlobal.VSGPkg.UIThread != Thread.CurrentThread);
                OracleSVCDbg.ThrowIf(b_isNotUIThread);
                OracleSVCDbg.ThrowIf(args == null || args.Length != LaunchRunDialogUIThreadArgsCount);

                string debugPath = args[LaunchRunDialogUIThreadPathArgIdx] as string;
                OracleSVCDbg.ThrowIf(debugPath == null);
                // decompose to the path
                OracleVSGDebugType objType;
                string owner;
                string package_name;
                string name;
                // Splits the debugger path into object type, owner, package name and method name;
                // a path that cannot be parsed fails the check.
                bool parsed = OracleVSGDebugHost.ParseMethodPath(debugPath, out objType, out owner, out package_name, out name);
                // in global dbg mode, names defined in packages are not displayed.
                // packages don't have a specifc run command in global dbg mode and
                // user cannot execute them, but user can expand a package node to view
                // methods defined in the package. If user debugs a method, the path
                // has no information about the package.
                OracleSVCDbg.ThrowIf(!parsed);

                // The worker needs the package connection stored by OpenConnection to build the
                // context and the run dialog.
                OracleSVCDbg.ThrowIf(m_uilConn == null);
                // get the schema from the connection
                OracleUILConnCtx connCtx = null;
                // for admin connections, the connection context has a schema qualifier. So,
                // it is not good for the objects in this object tree. So, create a new connection
                // context and avoid touching the admin object tree.
                if (m_uilConn.IsAdminConn)
                {
                    // The owner parsed from the path is passed as the context's schema for admin
                    // connections; other connections use the plain context.
                    connCtx = new OracleUILConnCtx(m_uilConn, owner);
                }
                else
                {
                    connCtx = new OracleUILConnCtx(m_uilConn);
                }

                OmoObject subprog = null;
                string[] nodePathSegs = null;
                // Procedures and functions are looked up directly by name and owner. Package and
                // package body paths look up the package and then the method inside it, and any
                // other type throws a default internal exception, which is reported as an
                // unexpected error.
                switch (objType)
                {
                    case OracleVSGDebugType.ProcedureType:
                        subprog = connCtx.GetStoredProcedure(name, owner);
                        break;
                    case OracleVSGDebugType.FunctionType:
                        subprog = connCtx.GetFunction(name, owner);
                        break;
                    case OracleVSGDebugType.PackageType:
                    case OracleVSGDebugType.PackageBodyType:
                        // navigate to the object in the tree
                        Package pkg = connCtx.GetPackage(package_name, owner);

                        if (pkg != null)
                        {
                            // The package is initialized on demand, before its Methods collection
                            // is read.
                            if (!pkg.IsInitialized)
                                pkg.Initialize();

                            // Methods is keyed by the double-quoted name, so a method parsed as
                            // ADD_EMP is looked up under the key "ADD_EMP" with the quotes
                            // included.
                            subprog = pkg.Methods[string.Format("\"{0}\"", name)];

                            OracleSVCDbg.ThrowIf(
                                subprog == null,
                                OracleIntExType.ObjNoLongerExists);
                        }
                        else
                        {
                            throw new OracleIntEx(OracleIntExType.ObjNoLongerExists);
                        }
                        break;
                    default:
                        throw new OracleIntEx();
                }

                // A procedure or function lookup that returned null is reported as the object no
                // longer existing, not as an unexpected error.
                if (subprog == null)
                {
                    throw new OracleIntEx(OracleIntExType.ObjNoLongerExists);
                }

                // setup the run dialog
                if (!subprog.IsInitialized)
                    subprog.Initialize();

                OracleUILConnChildNodeBase parentNode = null;
                if (nodePathSegs != null)
                {
                    parentNode =
                        OracleUILNodeBase.PathToNode(
                        OracleUILGlobal.UILOE.RootNode,
                        nodePathSegs) as OracleUILConnChildNodeBase;
                    if (parentNode != null)
                    {
                        runDlg = parentNode.RunDialog;
                    }
                }
                // When no dialog was taken from a tree node, a new one is built for the subprogram
                // on the package connection, and it is stored on the parent node when one was
                // found.
                if (runDlg == null)
                {
                    runDlg = new OracleUILRunDialog(subprog, m_uilConn);
                    if (parentNode != null)
                    {
                        parentNode.RunDialog = runDlg;
                    }
                }

                // tell the run dialog we want to run it now, bypassing any checks
                runDlg.ExplicitlyExecuteMethod = true;

                // argument chosen by user or no argument list, lauch the run dialog
                runDlg.Run();

                runDlg.ExplicitlyExecuteMethod = false;

                // Success: Execute reads runDlg from its slot and runs the chosen method on the
                // debug connection.
                hr = VSConstants.S_OK;
                display_error_msg = false;

            }
            catch (OracleIntEx oex)
            {
                OracleSVCDbg.WriteLine(oex);

                // Each internal exception returns E_FAIL with a localized message and exec result
                // 0. The missing-object and default cases are logged; UserCancel is neither logged
                // nor shown.
                switch (oex.ExType)
                {
                    case OracleIntExType.ObjNoLongerExists:
                        hr = VSConstants.E_FAIL;
                        errorText = OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectNoLongerExists);
                        OracleUILGlobal.WriteToVsActivityLog(
                            OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugSession.LaunchRunDialogUIThread",
                            "Exception while launching run dialog in ui thread. Schema object no longer exists",
                            0, oex);

                        break;
                    case OracleIntExType.UserCancel:
                        hr = VSConstants.E_FAIL;
                        errorText = OracleSVCRes.GetString(OracleRESStr.MsgCancelledByUser);
                        // if user cancelled the operation, don't display error message
                        display_error_msg = false;
                        break;
                    default:
                        hr = VSConstants.E_FAIL;
                        errorText = OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError);
                        OracleUILGlobal.WriteToVsActivityLog(
                            OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugSession.LaunchRunDialogUIThread",
                            "Exception while launching run dialog in ui thread. Unexpected error",
                            0, oex);
                        break;
                }
            }
            catch (OmoException oex)
            {
                // The OMO error code and message become the exec result and error text that
                // Execute returns.
                OracleSVCDbg.WriteLine(oex);
                // OMO exceptions
                hr = VSConstants.E_FAIL;
                execResult = oex.ErrorCode;
                errorText = oex.Message;

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugSession.LaunchRunDialogUIThread",
                    "Exception while launching run dialog in ui thread. OMO Exception",
                    0, oex);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                // MELTALIN.NET exceptions
                execResult = m_dbProvider.GetDbProviderExceptionNumber(ex);
                string debugMsg = null;
                // A positive number marks a provider error, and it changes only the log text; hr
                // and the text are set the same way either way.
                if (execResult > 0)
                {
                    debugMsg = "Exception while launching run dialog in ui thread. MELTALIN.NET Exception";
                }
                else
                {
                    debugMsg = "Exception while launching run dialog in ui thread";
                }

                hr = VSConstants.E_FAIL;
                errorText = ex.Message;
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugSession.LaunchRunDialogUIThread",
                    debugMsg,
                    0, ex);
            }
            finally
            {
                // The box is shown on the UI thread before the results are written back, so the
                // waiting caller resumes only after the user has dismissed it.
                if (display_error_msg)
                {
                    // Bug 6161764: display error message when error occurred during execution
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        string.Format(
                            OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugExecuteError),
                            errorText),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Critical);
                }

                // return values
                if (args != null && args.Length == LaunchRunDialogUIThreadArgsCount)
                {
                    // Written in finally so that every path, success or failure, leaves the return
                    // code, dialog, exec result and text for Execute to read after the wait.
                    args[LaunchRunDialogUIThreadAsyncRetValArgIdx] = hr;
                    args[LaunchRunDialogUIThreadRunDlgArgIdx] = runDlg;
                    args[LaunchRunDialogUIThreadExecResultArgIdx] = execResult;
                    args[LaunchRunDialogUIThreadErrorTextArgIdx] = errorText;
                }
            }
        }

        // this method is the worker to open connection in the ui thread
        private void OpenUILConnUIThread(IAsyncResult result)
        {
            // The array's layout is fixed by the OpenUILConnUIThread constants; the results are
            // written back in finally only if its length matches.
            object[] args = result.AsyncState as object[];
            // The defaults mean any failure returns E_FAIL with exec result 0, and only a full
            // pass through the try block clears the display flag.
            int hr = VSConstants.E_FAIL;
            int execResult = 0;
            string errorText = null;
            bool display_error_msg = true;
            try
            {
                // This runs only on the package's UI thread; a failed check is reported by the
                // catch blocks below.
                bool b_isNotUIThread = (OracleUILGlobal.VSGPkg.UIThread != Thread.CurrentThread);
                OracleSVCDbg.ThrowIf(b_isNotUIThread);
                OracleSVCDbg.ThrowIf(args == null || args.Length != OpenUILConnUIThreadArgsCount);
                OracleUILConn uilConn = args[OpenUILConnUIThreadConnArgIdx] as OracleUILConn;
                OracleSVCDbg.ThrowIf(uilConn == null);

                // the connection might be already closed/disposed/deleted,
                // in that case, let's try to recover by calling GetUILConnection on it
                if (uilConn.State != OracleUILConnState.Opened &&
                    uilConn.State != OracleUILConnState.Opening)
                {
                    // A connection that is neither Opened nor Opening is looked up again by its Id
                    // through GetUILConnection.
                    uilConn = OracleProviderInterfaceUtilities.GetUILConnection(uilConn.Id);
                }

                // Reaching this point means the connection checks passed, so no box is shown and
                // OpenConnection goes on to open the provider connection.
                hr = VSConstants.S_OK;
                display_error_msg = false;

            }
            catch (OracleIntEx oex)
            {
                OracleSVCDbg.WriteLine(oex);
                // UserCancel returns E_FAIL without a box; other internal exceptions show their
                // own message.
                switch (oex.ExType)
                {
                    case OracleIntExType.UserCancel:
                        hr = VSConstants.E_FAIL;
                        execResult = 0;
                        errorText = OracleSVCRes.GetString(OracleRESStr.MsgCancelledByUser);
                        display_error_msg = false;
                        break;
                    default:
                        hr = VSConstants.E_FAIL;
                        execResult = 0;
                        errorText = oex.Message;
                        break;
                }
            }
            catch (OmoException oex)
            {
                OracleSVCDbg.WriteLine(oex);
                // The OMO code and message become the exec result and text that OpenConnection
                // copies out.
                hr = VSConstants.E_FAIL;
                execResult = oex.ErrorCode;
                errorText = (oex as Exception).Message;

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugSession.OpenUILConnUIThread",
                    "Exception while opening the Server Explorer connection in ui thread. OMO Exception.",
                    0, oex);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                hr = VSConstants.E_FAIL;
                errorText = ex.Message;
                execResult = m_dbProvider.GetDbProviderExceptionNumber(ex);
                string debugMsg = null;
                // A positive provider number only changes the log text.
                if (execResult > 0)
                {
                    debugMsg = "Exception while opening the Server Explorer connection in ui thread. MELTALIN.NET Exception";
                }
                else
                {
                    debugMsg = "Exception while opening the Server Explorer connection in ui thread";
                }

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugSession.OpenUILConnUIThread",
                    debugMsg,
                    0, ex);
            }
            finally
            {
                // The box puts a localized heading on the first line and the error text on the
                // second.
                if (display_error_msg)
                {
                    // Bug 6161764: display error message when error occurred during execution
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        string.Format(
                            "{0}\n{1}",
                            OracleSVCRes.GetString(OracleRESStr.MsgErrorOpeningConnection),
                            errorText),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Critical);
                }

                // return values
                if (args != null && args.Length == OpenUILConnUIThreadArgsCount)
                {
                    // OpenConnection reads these slots once its wait on the handle ends.
                    args[OpenUILConnUIThreadAsyncRetValArgIdx] = hr;
                    args[OpenUILConnUIThreadExecResultArgIdx] = execResult;
                    args[OpenUILConnUIThreadErrorTextArgIdx] = errorText;
                }
            }
        }

        public int CloseSession()
        {
            // Entry and exit are logged so that the close shows in the activity log even when it
            // fails.
            OracleUILGlobal.WriteToVsActivityLog(
                OracleVSTraceMsgType.METHOD_ENTRY, "OracleVSGDebugSession.CloseSession",
                "Begin closing debugging session",
                0, null);

            // When no debug connection is open, nothing is closed and E_FAIL is returned, so a
            // second CloseSession call returns E_FAIL.
            int hr = VSConstants.E_FAIL;
            try
            {
                if (m_meltalinConn != null)
                {
                    // The connection is closed before it is disposed; because pooling is off,
                    // closing it ends the database session.
                    m_meltalinConn.Close();
                    m_meltalinConn.Dispose();
                    m_meltalinConn = null;
                    hr = VSConstants.S_OK;
                }
            }
            catch (Exception ex)
            {
                // A failure while closing is only logged, with no box, and E_FAIL is returned.
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugSession.CloseSession",
                    "Exception when closing debugging session",
                    0, ex);
            }
            finally
            {
                // Runs on every path, so each entry log line is matched by an exit line.
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.METHOD_EXIT, "OracleVSGDebugSession.CloseSession",
                    "End closing debugging session",
                    0, null);
            }

            return hr;
        }

        // this method is called by the debugger to have the OraTargetDebugger dll
        // call PL/SQL debugger to connect to the oracle debugger
        public int ConnectToDebugger(string hostAddress, string port)
        {
            // Requires a successful OpenConnection first, because both m_dbProvider and m_meltalinConn
            // are used here without a null check.
            OracleUILGlobal.WriteToVsActivityLog(
                OracleVSTraceMsgType.METHOD_ENTRY, "OracleVSGDebugSession.ConnectToDebugger",
                "Begin connecting to Oracle Developer Tools PL/SQL Debugger",
                0, null);

            // Stays E_FAIL unless both statements run; each failure path returns it after showing
            // a box.
            int result = VSConstants.E_FAIL;
            try
            {
                // make sure the arguments are all valid
                OracleSVCDbg.ThrowIf(
                    hostAddress == null ||
                    port == null);

                // The using block disposes the command on every exit, including the early returns
                // from the inner catch blocks.
                using (DbCommand cmd = m_dbProvider.CreateDbProviderCommand())
                {
                    // set session variables
                    cmd.CommandText = "ALTER SESSION SET PLSQL_DEBUG = TRUE";
                    // Enables PL/SQL debug compilation for this session only, which is the
                    // non-pooled session opened by OpenConnection.
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = m_meltalinConn;
                    try
                    {
                        // If this fails, CONNECT_TCP is never attempted: a box is shown and E_FAIL
                        // is returned.
                        OracleUILHelper.ExecuteNonQuery(cmd);
                    }
                    catch (Exception ex)
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                            string.Format(
                                OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugExecuteError),
                                ex.Message),
                            0,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.Critical);

                        return result;
                    }

                    // connect to the target
                    cmd.CommandText = "DBMS_DEBUG_JDWP.CONNECT_TCP";
                    // The same command object is reused as a stored procedure call. The two
                    // parameters have no names, so they are bound in the order they are added:
                    // host address first, then port, both as strings.
                    cmd.CommandType = CommandType.StoredProcedure;
                    DbParameter param = m_dbProvider.CreateDbProviderParameter();
                    cmd.Parameters.Add(param);
                    param.DbType = DbType.String;
                    param.Value = hostAddress;
                    param = m_dbProvider.CreateDbProviderParameter();
                    cmd.Parameters.Add(param);
                    param.DbType = DbType.String;
                    param.Value = port;
                    try
                    {
                        // A failure here is shown with the database message and returns E_FAIL,
                        // while the session keeps PLSQL_DEBUG enabled.
                        OracleUILHelper.ExecuteNonQuery(cmd);
                    }
                    catch (Exception ex)
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                            string.Format(
                                OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugExecuteError),
                                ex.Message),
                            0,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.Critical);

                        return result;
                    }

                    // S_OK is reached only after both statements have run without an exception.
                    result = VSConstants.S_OK;
                }
            }
            catch (Exception ex)
            {
                // Failed argument checks and errors while creating the command end up here, where
                // they are logged and shown as a generic unexpected error.
                OracleUILGlobal.WriteToVsActivityLog(
                OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugSession.ConnectToDebugger",
                "Exception when connecting to Oracle Developer Tools PL/SQL Debugger",
                0, ex);

                OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Critical);
            }
            finally
            {
                // A finally block runs even on the early returns inside the nested catches, so the
                // exit is logged on every path.
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.METHOD_EXIT, "OracleVSGDebugSession.ConnectToDebugger",
                    "End connecting to Oracle Developer Tools PL/SQL Debugger",
                    0, null);
            }

            return result;
        }
    }
}
