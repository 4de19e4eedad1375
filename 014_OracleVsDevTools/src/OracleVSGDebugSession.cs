/*
 * Runs one PL/SQL debugging session for an Explorer connection. It resolves the package's UIL
 * connection, opens a separate unpooled OracleConnection, enables PL/SQL debugging on it, attaches
 * it to a debugger over TCP, and runs a chosen procedure, function or package method through a run
 * dialog. Each public method is synchronous: it packs its inputs into an args object, posts a
 * callback to the UI thread through InvokeInUIThread or to the worker thread through
 * EnqueueWorkItem, blocks on the AsyncWaitHandle, then reads the results the callback wrote back
 * into that object. Call Initialize first, OpenConnection before Execute or the debugger calls,
 * and Dispose or CloseSession last.
 */
#region Imports

using System;
using System.Data;
using System.Runtime.InteropServices;

using Oracle.DataAccess.Client;
using Oracle.Management.Omo;

using Oracle.VsDevTools.DDEX_Interface;

#endregion
namespace Oracle.VsDevTools
{
	/// <summary>
	/// One debugging session per instance. The private MELTALIN.NET connection m_meltalinConn is only opened,
	/// used and closed by work items on m_workerThread. Work that needs the UI thread is marshalled
	/// through InvokeInUIThread. m_lock guards m_host, m_uilConn, m_workerThread and m_isDisposed.
	/// Initialize must be called before any other member.
	/// </summary>
	[ComVisible(true)]
	internal class OracleVSGDebugSession : IOracleVSGDebugSession, IDisposable
	{
		#region Fields and constants

		/// <summary>
		/// Slot layout of the object[] shared by Execute and LaunchRunDialogUIThread. The caller
		/// fills only the path slot, and the callback writes the return code, run dialog, exec
		/// result and error text. ArgsCount is the array length both sides check.
		/// </summary>
		private const int LaunchRunDialogUIThreadAsyncRetValArgIdx = 0;
		private const int LaunchRunDialogUIThreadPathArgIdx = 1;
		private const int LaunchRunDialogUIThreadRunDlgArgIdx = 2;
		private const int LaunchRunDialogUIThreadExecResultArgIdx = 3;
		private const int LaunchRunDialogUIThreadErrorTextArgIdx = 4;
		private const int LaunchRunDialogUIThreadArgsCount = 5;

		/// <summary>
		/// Slot layout shared by OpenConnection and OpenUILConnUIThread. The caller fills only the
		/// connection slot, and the callback fills the other three. The callback writes back only
		/// when the array length equals OpenUILConnUIThreadArgsCount.
		/// </summary>
		private const int OpenUILConnUIThreadAsyncRetValArgIdx = 0;
		private const int OpenUILConnUIThreadConnArgIdx = 1;
		private const int OpenUILConnUIThreadExecResultArgIdx = 2;
		private const int OpenUILConnUIThreadErrorTextArgIdx = 3;
		private const int OpenUILConnUIThreadArgsCount = 4;

		/// <summary>
		/// Slot layout for ExecuteMethodWorkerThread. Execute places the run dialog from the UI
		/// step at index 1. The callback writes status, dialog, exec result and error text into the
		/// remaining slots.
		/// </summary>
		private const int ExecuteMethodWorkerThreadAsyncRetValArgIdx = 0;
		private const int ExecuteMethodWorkerThreadRunDlgArgIdx = 1;
		private const int ExecuteMethodWorkerThreadExecResultArgIdx = 2;
		private const int ExecuteMethodWorkerThreadErrorTextArgIdx = 3;
		private const int ExecuteMethodWorkerThreadArgsCount = 4;

		private object m_lock;
		/// <summary>
		/// Created and started in Initialize and stopped in WorkerDispose. Every open, close,
		/// command and method execution on m_meltalinConn is queued here as a work item.
		/// </summary>
		private OracleUILWorkerThread m_workerThread;
		private bool m_isDisposed;
		private OracleVSGDebugHost m_host;

		/// <summary>
		/// Set by OpenConnection and cleared when an open fails and in CloseConnection. While it is
		/// non-null, a second OpenConnection throws its precondition check.
		/// </summary>
		private OracleUILConn m_uilConn;
		/// <summary>
		/// Built in WorkerOpenConnection from m_uilConn's connection string with pooling turned
		/// off. Debug commands and the executed method run on this connection, not on the Explorer
		/// connection.
		/// </summary>
		private OracleConnection m_meltalinConn;

		#endregion
		#region Constructors and destructors

		/// <summary>
		/// Only the lock is created here. The host and worker thread come from Initialize.
		/// </summary>
		public OracleVSGDebugSession ()
		{
			m_lock = new object ();
		}

		/// <summary>
		/// The finalizer releases nothing. It only asserts that WorkerDispose has already run.
		/// </summary>
		~OracleVSGDebugSession ()
		{
			OracleSVCDbg.Assert (m_isDisposed);
		}
		#endregion
		#region IDisposable Members

		/// <summary>
		/// Queues WorkerDispose and blocks until it has run, because only the worker thread may
		/// close m_meltalinConn. Exceptions are written to the activity log as warnings and are not
		/// rethrown.
		/// </summary>
		public void Dispose ()
		{
			try {
				IAsyncResult asyncResult = null;

				bool lockTaken = false;
				try {
					System.Threading.Monitor.Enter (m_lock, ref lockTaken);
					// A second Dispose returns at once.
					if (true == m_isDisposed) {
						return;
					}

					if (null != m_workerThread) {
						// Queued items are cleared before the teardown item is added, so
						// WorkerDispose is not queued behind earlier items.
						m_workerThread.ClearWorkItems ();
						asyncResult = m_workerThread.EnqueueWorkItem (
							new AsyncCallback (WorkerDispose), null);
					}
				}
				finally {
					if (true == lockTaken) {
						System.Threading.Monitor.Exit (m_lock);
					}
				}

				// The wait happens after m_lock is released. WorkerDispose itself enters m_lock,
				// so waiting while holding the lock would deadlock.
				if (null != asyncResult) {
					asyncResult.AsyncWaitHandle.WaitOne ();
					OracleSVCDbg.Assert (true == asyncResult.IsCompleted);
				}
			}
			catch (Exception e) {
				OracleSVCDbg.WriteLine (e);
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.WARNING,
					"OracleVSGDebugSession.Dispose", "Exception on Dispose. Ignore Exception",
					0, e);
			}
		}

		/// <summary>
		/// Runs as a work item on the worker thread, because only that thread touches m_meltalinConn. A
		/// failing Close is logged and ignored so the rest of teardown still runs. m_isDisposed
		/// becomes true only here.
		/// </summary>
		private void WorkerDispose (IAsyncResult result)
		{
			bool lockTaken = false;

			try {
				// The lock is held for the whole teardown, so no other caller can enqueue work or
				// read m_host while the fields are being cleared.
				System.Threading.Monitor.Enter (m_lock, ref lockTaken);

				// Close the connection and release resources
				if (null != m_meltalinConn) {
					try {
						m_meltalinConn.Close ();
					}
					catch (Exception e) {
						OracleSVCDbg.WriteLine (e);
						OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.WARNING,
							"OracleVSGDebugSession.WorkerDispose",
							"Exception while closing. Ignore exception.", 0, e);
					}
					// Dispose and the null assignment run even when Close threw, because that
					// exception is caught just above.
					m_meltalinConn.Dispose ();
					m_meltalinConn = null;
				}

				if (null != m_workerThread) {
					m_workerThread.Stop (true);
					m_workerThread = null;
				}

				if (null != m_host) {
					m_host = null;
				}

				m_isDisposed = true;
			}
			finally {
				if (true == lockTaken) {
					System.Threading.Monitor.Exit (m_lock);
				}
			}
		}
		#endregion
		#region IOracleVSGDebugSession Members

		/// <summary>
		/// Stores the host and starts the worker thread under the lock. It throws if host is null
		/// or if the session was already initialized or disposed, so it succeeds only once per
		/// instance.
		/// </summary>
		public void Initialize (OracleVSGDebugHost host)
		{
			OracleSVCDbg.ThrowIf (null == host);

			bool lockTaken = false;
			try {
				System.Threading.Monitor.Enter (m_lock, ref lockTaken);
				OracleSVCDbg.ThrowIf (null != m_host || true == m_isDisposed);

				// Create a worker thread and start it
				bool success = false;
				// If Start throws, the finally stops and drops the half-built thread and clears
				// m_host. The session is then uninitialized again and Initialize may be retried.
				try {
					m_host = host;
					m_workerThread = new OracleUILWorkerThread ();
					m_workerThread.Start ();

					success = true;
				}
				finally {
					if (false == success) {
						if (null != m_workerThread) {
							m_workerThread.Stop (true);
							m_workerThread = null;
						}
						m_host = null;
					}
				}
			}
			finally {
				if (true == lockTaken) {
					System.Threading.Monitor.Exit (m_lock);
				}
			}
		}

		//
		// OracleID must be the connection ID
		//
		public int OpenConnection (string connectionId, out int pExecResult, out string pErrorText)
		{
			// Works in two steps. On the UI thread, OpenUILConnUIThread makes sure the Explorer
			// connection is open. Then on the worker thread, WorkerOpenConnection opens
			// m_meltalinConn from that connection's string. Returns S_OK, or a failure code with
			// the exec result and error text in the out parameters.
			IAsyncResult asyncResult = null;
			WorkerOpenConnectionArgs workerArgs = new WorkerOpenConnectionArgs ();
			// uilConnSet records whether this call wrote m_uilConn. The catch then clears the
			// field only in that case and does not wipe a connection held by an earlier successful
			// open when the precondition check throws.
			bool uilConnSet = false;

			try {
				OracleSVCDbg.ThrowIf (null == connectionId);
				bool lockTaken = false;
				try {
					System.Threading.Monitor.Enter (m_lock, ref lockTaken);
					// Requires Initialize to have run and no open connection in this session, so
					// opens and closes must alternate.
					OracleSVCDbg.ThrowIf (null == m_host || null != m_uilConn);

					m_uilConn = OracleProviderInterfaceUtilities.FindPackageConnection (connectionId);
					uilConnSet = true;
					OracleSVCDbg.ThrowIf (null == m_uilConn);

					object[] argsT = new object[OpenUILConnUIThreadArgsCount];
					argsT[OpenUILConnUIThreadConnArgIdx] = m_uilConn;

					// Ensure connection is open in UI thread
					OracleVSGPkg vsgPkg = m_host.VSGPkg;
					OracleSVCDbg.ThrowIf (null == vsgPkg);

					IAsyncResult asyncResultT = vsgPkg.InvokeInUIThread (
						new AsyncCallback (OpenUILConnUIThread), argsT);
					OracleSVCDbg.ThrowIf (null == asyncResultT);
					OracleSVCDbg.ThrowIf (null == asyncResultT.AsyncWaitHandle);
					// m_lock stays held during this wait. OpenUILConnUIThread does not enter
					// m_lock, so it can run while this thread is blocked.
					asyncResultT.AsyncWaitHandle.WaitOne (-1, true);
					OracleSVCDbg.ThrowIf (false == asyncResultT.IsCompleted);

					// Slot 0 can be cast to int here because the callback's finally fills it
					// whenever the array has the expected length.
					int retVal = (int)argsT[OpenUILConnUIThreadAsyncRetValArgIdx];
					if (OracleVSGCommon.S_OK == retVal) {
						// Open the connection with connection string in worker thread
						workerArgs.MeltalinConnStr = m_uilConn.GetMeltalinConnectionString (true);
						// Pooling is turned off so the debug connection is a fresh server session.
						// For example, a string ending in "Data Source=db" becomes "...Data
						// Source=db;POOLING=false".
						workerArgs.MeltalinConnStr += ";POOLING=false";
						OracleSVCDbg.ThrowIf (null == workerArgs.MeltalinConnStr);
						// The item is enqueued under the lock but waited on only after the lock is
						// released below, because WorkerOpenConnection enters m_lock.
						asyncResult = m_workerThread.EnqueueWorkItem (
							new AsyncCallback (WorkerOpenConnection), workerArgs);
					}
					else {
						// On UI-side failure the callback's error is copied out and m_uilConn is
						// cleared so a retry is allowed. No worker item is queued in this case.
						pExecResult = (int)argsT[OpenUILConnUIThreadExecResultArgIdx];
						pErrorText = (string)argsT[OpenUILConnUIThreadErrorTextArgIdx];
						m_uilConn = null;
						return (retVal);
					}
				}
				finally {
					if (true == lockTaken) {
						System.Threading.Monitor.Exit (m_lock);
					}
				}

				asyncResult.AsyncWaitHandle.WaitOne ();
				OracleSVCDbg.ThrowIf (false == asyncResult.IsCompleted);
				// A failed worker open clears m_uilConn under the lock, so OpenConnection can be
				// called again.
				if (OracleEXTCom.FAILED (workerArgs.RetVal)) {
					lock (m_lock) {
						m_uilConn = null;
					}
				}

				// Show error dialog if open connection for debugging failed, but not a regular error.
				// Regular errors are shown in script.
				if (OracleEXTCom.FAILED (workerArgs.RetVal) && 0 != workerArgs.ExecResult) {
					OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.ERROR,
						"OracleVSGDebugSession.OpenConnection",
						string.Format (
						"Error when opening connection. An error occurred while opening a debug connection: {0}",
						workerArgs.ErrorText), 0, null);
					OracleVSGMsgBoxBtn[] asyncRetVal = new OracleVSGMsgBoxBtn[1];
					ShowMessageBox (true, OracleSVCRes.GetString (OracleRESStr.ExplorerWindow),
						string.Format (OracleSVCRes.GetString (OracleRESStr.MsgPLSQLDebugOpenConnFailed),
						workerArgs.ErrorText), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.Critical, out asyncRetVal);
				}

				pExecResult = workerArgs.ExecResult;
				pErrorText = workerArgs.ErrorText;
				return (workerArgs.RetVal);
			}
			catch (Exception e) {
				OracleSVCDbg.WriteLine (e);
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
					"OracleVSGDebugSession.OpenConnection",
					"Exception while opening a connection for debugging", 0, e);
				if (uilConnSet) {
					lock (m_lock) {
						m_uilConn = null;
					}
				}
				// Any exception, including a failed precondition, ends in an unexpected-error box,
				// exec result -1, empty text and E_FAIL.
				OracleVSGMsgBoxBtn[] asyncRetVal = new OracleVSGMsgBoxBtn[1];
				ShowMessageBox (true, OracleSVCRes.GetString (OracleRESStr.ExplorerWindow),
					OracleSVCRes.GetString (OracleRESStr.MsgUnexpectedError), 0, OracleVSGMsgBoxBtns.Ok,
					OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical, out asyncRetVal);

				pExecResult = -1;
				pErrorText = string.Empty;
				return (OracleEXTCom.E_FAIL);
			}
		}

		/// <summary>
		/// On an OracleException, the number and message go back to the caller and the connection
		/// is dropped. This leaves m_meltalinConn null again, so the check above passes on the next
		/// attempt.
		/// </summary>
		private void WorkerOpenConnection (IAsyncResult result)
		{
			WorkerOpenConnectionArgs argV = result.AsyncState as WorkerOpenConnectionArgs;
			OracleSVCDbg.ThrowIf (null == argV);

			try {
				bool lockTaken = false;
				try {
					// The lock is taken only to check that the worker still exists. m_meltalinConn
					// is read and written outside the lock because only this thread touches it.
					System.Threading.Monitor.Enter (m_lock, ref lockTaken);
					OracleSVCDbg.ThrowIf (null == m_workerThread);
				}
				finally {
					if (true == lockTaken) {
						System.Threading.Monitor.Exit (m_lock);
					}
				}

				OracleSVCDbg.ThrowIf (null != m_meltalinConn);
				// Created before the inner try so that a failed Open can dispose it and reset the
				// field.
				m_meltalinConn = new OracleConnection (argV.MeltalinConnStr);

				try {
					try {
						// Well, we gotta clear out ORADEBUG to prevent the connection pooling from leaking it's setting
						m_host.VSGPkg.VSGDebugHost.SetOraDebugEnv (null);
						m_meltalinConn.Open ();
					}
					catch (OracleException e) {
						OracleSVCDbg.WriteLine (e);
						argV.ExecResult = e.Number;
						argV.ErrorText = e.Message;
						argV.RetVal = OracleEXTCom.E_FAIL;

						m_meltalinConn.Dispose ();
						m_meltalinConn = null;
						return;
					}
				}
				finally {
					m_host.VSGPkg.VSGDebugHost.RestoreOraDebugEnv ();
				}

				// On success the exec result and text are cleared, so OpenConnection returns 0 and
				// an empty string.
				argV.ExecResult = 0;
				argV.ErrorText = string.Empty;
				argV.RetVal = OracleVSGCommon.S_OK;
			}
			catch (Exception e) {
				// Non-Oracle failures report exec result 0, so OpenConnection logs nothing for
				// them and shows no box.
				OracleSVCDbg.WriteLine (e);
				argV.ExecResult = 0;
				argV.ErrorText = string.Empty;
				argV.RetVal = OracleEXTCom.E_FAIL;
			}
		}

		/// <summary>
		/// Blocks until the worker has closed m_meltalinConn. It returns E_FAIL if no connection is
		/// open, because the worker asserts one exists.
		/// </summary>
		public int CloseConnection ()
		{
			WorkerCloseConnectionArgs workerArgs = new WorkerCloseConnectionArgs ();

			try {
				bool lockTaken = false;
				IAsyncResult asyncResult;
				try {
					System.Threading.Monitor.Enter (m_lock, ref lockTaken);
					OracleSVCDbg.ThrowIf (null == m_workerThread);
					// m_uilConn is cleared before the close item is queued, so a later
					// OpenConnection passes its check even if the close fails.
					m_uilConn = null;

					asyncResult = m_workerThread.EnqueueWorkItem (new AsyncCallback (WorkerCloseConnection),
						workerArgs);
				}
				finally {
					if (true == lockTaken) {
						System.Threading.Monitor.Exit (m_lock);
					}
				}

				// The wait happens outside the lock because WorkerCloseConnection enters m_lock.
				asyncResult.AsyncWaitHandle.WaitOne (-1, false);
				OracleSVCDbg.ThrowIf (false == asyncResult.IsCompleted);

				return (workerArgs.RetVal);
			}
			catch (Exception e) {
				OracleSVCDbg.WriteLine (e);
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
					"OracleVSGDebugSession.CloseConnection",
					"Exception while closing the connection used for debugging", 0, e);

				return (OracleEXTCom.E_FAIL);
			}
		}

		/// <summary>
		/// Close runs in a try whose finally disposes and nulls m_meltalinConn, so the field is
		/// cleared even when Close throws. That exception then reaches the outer catch and RetVal
		/// becomes E_FAIL. With no open connection, the assertion throws and the result is also
		/// E_FAIL.
		/// </summary>
		private void WorkerCloseConnection (IAsyncResult result)
		{
			WorkerCloseConnectionArgs argV = result.AsyncState as WorkerCloseConnectionArgs;
			OracleSVCDbg.ThrowIf (null == argV);

			try {
				bool lockTaken = false;
				try {
					System.Threading.Monitor.Enter (m_lock, ref lockTaken);
					OracleSVCDbg.ThrowIf (null == m_workerThread);
				}
				finally {
					if (true == lockTaken) {
						System.Threading.Monitor.Exit (m_lock);
					}
				}

				OracleSVCDbg.ThrowIf (null == m_meltalinConn);
				try {
					m_meltalinConn.Close ();
				}
				finally {
					m_meltalinConn.Dispose ();
					m_meltalinConn = null;
				}

				argV.RetVal = OracleVSGCommon.S_OK;
			}
			catch (Exception e) {
				OracleSVCDbg.WriteLine (e);
				argV.RetVal = OracleEXTCom.E_FAIL;
			}
		}

		/// <summary>
		/// path is the method path understood by OracleVSGDebugHost.ParseMethodPath. The UI thread
		/// builds and runs the run dialog. The worker thread then executes the method on m_meltalinConn,
		/// so OpenConnection must have succeeded first. On success pErrorText is null rather than
		/// empty.
		/// </summary>
		public int Execute (string path, out int pExecResult, out string pErrorText)
		{
			try {
				// Get a run dialog and launch the execute dialog
				OracleSVCDbg.ThrowIf (null == path);
				OracleSVCDbg.ThrowIf (null == m_host);

				// Only the path slot is filled. The other slots are written by
				// LaunchRunDialogUIThread.
				object[] argsT = new object[LaunchRunDialogUIThreadArgsCount];
				argsT[LaunchRunDialogUIThreadPathArgIdx] = path;

				// Get a run dialog instance in ui thread
				OracleVSGPkg vsgPkg = m_host.VSGPkg;
				OracleSVCDbg.ThrowIf (null == vsgPkg);

				IAsyncResult asyncResultT = vsgPkg.InvokeInUIThread (
					new AsyncCallback (LaunchRunDialogUIThread), argsT);
				OracleSVCDbg.ThrowIf (null == asyncResultT);
				OracleSVCDbg.ThrowIf (null == asyncResultT.AsyncWaitHandle);
				// This blocks until the run dialog has finished, because the dialog runs
				// synchronously on the UI thread while the user fills it in.
				asyncResultT.AsyncWaitHandle.WaitOne (-1, true);
				OracleSVCDbg.ThrowIf (false == asyncResultT.IsCompleted);

				int retVal = (int)argsT[LaunchRunDialogUIThreadAsyncRetValArgIdx];
				if (OracleVSGCommon.S_OK != retVal) {
					pExecResult = (int)argsT[LaunchRunDialogUIThreadExecResultArgIdx];
					pErrorText = (string)argsT[LaunchRunDialogUIThreadErrorTextArgIdx];
					return (retVal);
				}

				// The dialog built on the UI thread is handed to the worker thread, which executes
				// its method on the debug connection.
				OracleUILRunDialog runDlg = argsT[LaunchRunDialogUIThreadRunDlgArgIdx]
					as OracleUILRunDialog;
				OracleSVCDbg.ThrowIf (null == runDlg);

				// A new array with the ExecuteMethodWorkerThread layout replaces the first,
				// because the two callbacks use different slot numbers.
				argsT = new object[ExecuteMethodWorkerThreadArgsCount];
				argsT[ExecuteMethodWorkerThreadRunDlgArgIdx] = runDlg;

				// Run the work in worker thread
				asyncResultT = m_workerThread.EnqueueWorkItem ( new AsyncCallback (
					ExecuteMethodWorkerThread), argsT);
				OracleSVCDbg.ThrowIf (null == asyncResultT);
				OracleSVCDbg.ThrowIf (null == asyncResultT.AsyncWaitHandle);
				asyncResultT.AsyncWaitHandle.WaitOne (-1, true);
				OracleSVCDbg.ThrowIf (false == asyncResultT.IsCompleted);

				retVal = (int)argsT[ExecuteMethodWorkerThreadAsyncRetValArgIdx];
				if (OracleVSGCommon.S_OK != retVal) {
					pExecResult = (int)argsT[ExecuteMethodWorkerThreadExecResultArgIdx];
					pErrorText = (string)argsT[ExecuteMethodWorkerThreadErrorTextArgIdx];
					return (retVal);
				}

				// Success returns exec result 0 and null text.
				pExecResult = 0;
				pErrorText = null;
				return (OracleVSGCommon.S_OK);
			}
			catch (Exception e) {
				OracleSVCDbg.WriteLine (e);
				// Any exception here sets exec result -1 and the unexpected-error text, which is
				// also shown in the box.
				pExecResult = -1;
				pErrorText = OracleSVCRes.GetString (OracleRESStr.MsgUnexpectedError);
				OracleVSGMsgBoxBtn[] asyncRetVal = new OracleVSGMsgBoxBtn[1];
				ShowMessageBox (true, OracleSVCRes.GetString (OracleRESStr.ExplorerWindow),
					string.Format (OracleSVCRes.GetString (OracleRESStr.MsgPLSQLDebugExecuteError),
					pErrorText), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
					OracleVSGMsgBoxIcon.Critical, out asyncRetVal);
				return (OracleEXTCom.E_FAIL);
			}
		}

		/// <summary>
		/// Parses the path, looks up the named procedure, function or package method, wraps it in a
		/// run dialog and runs the dialog. Each failure becomes E_FAIL with an error text, plus the
		/// error number for OracleException or OmoException. The finally shows a box unless the
		/// call succeeded or the user canceled, then writes the results into argsT.
		/// </summary>
		private void LaunchRunDialogUIThread (IAsyncResult result)
		{
			object[] argsT = result.AsyncState as object[];
			int retVal = OracleVSGCommon.E_FAIL;
			OracleUILRunDialog runDlg = null;
			int execResult = 0;
			string errorText = null;
			OracleVSGPkg vsgPkg = null;
			// logError starts true, so any exit that reaches neither the success lines nor a
			// cancel case shows a box.
			bool logError = true;

			try {
				OracleSVCDbg.ThrowIf (null == m_host);
				vsgPkg = m_host.VSGPkg;
				OracleSVCDbg.ThrowIf (null == vsgPkg);

				// Compares thread references and throws when called off the UI thread, because the
				// dialog and the Explorer connection are used there.
				bool insideUIThread = object.ReferenceEquals (vsgPkg.UIThread, System.Threading.Thread.CurrentThread);
				OracleSVCDbg.ThrowIf (!insideUIThread);

				OracleSVCDbg.ThrowIf (null == argsT || LaunchRunDialogUIThreadArgsCount != argsT.Length);
				string connectionPath = argsT[LaunchRunDialogUIThreadPathArgIdx] as string;
				OracleSVCDbg.ThrowIf (null == connectionPath);

				// Parse the connection path
				OracleVSGDebugType debugType;
				string ownerName;
				string packageName;
				string procName;
				bool parseSuccess = OracleVSGDebugHost.ParseMethodPath (connectionPath, out debugType,
					out ownerName, out packageName, out procName);
				OracleSVCDbg.ThrowIf (!parseSuccess);

				OracleSVCDbg.ThrowIf (null == m_uilConn);
				OracleUILConnCtx connCtx = null;
				// For an admin connection the context targets the owner schema parsed from the
				// path. Otherwise the connection's own context is used.
				if (true == m_uilConn.IsAdminConn) {
					// Admin connection should connect to user schema passed in
					connCtx = new OracleUILConnCtx (m_uilConn, ownerName);
				}
				else {
					connCtx = new OracleUILConnCtx (m_uilConn);
				}

				OmoObject targetObj = null;
				string[] nodePath = null;

                //
                // .NET 4.0: We need @procName in case where we next() over from an overloaded procedure/function
                //           (e.g. HR.COMPLEX_TYPES.NESTED_TABLE_PRO)
                //

				switch (debugType) {
					case OracleVSGDebugType.ProcedureType:
						targetObj = connCtx.GetStoredProcedure (procName, ownerName);
						break;
					case OracleVSGDebugType.FunctionType:
						targetObj = connCtx.GetFunction (procName, ownerName);
						break;
					// Both package kinds look the method up inside the package, initializing the
					// package on demand. The key is the name in double quotes, so procName FOO is
					// looked up as "FOO". A missing package or method raises ObjNoLongerExists.
					case OracleVSGDebugType.PackageType:
					case OracleVSGDebugType.PackageBodyType:
						Package omoPackage = connCtx.GetPackage (packageName, ownerName);
						if (null != omoPackage) {
							if (false == omoPackage.IsInitialized) {
								omoPackage.Initialize ();
							}
							targetObj = omoPackage.Methods[@"""" + procName + @""""];
							OracleSVCDbg.ThrowIf (null == targetObj, OracleIntExType.ObjNoLongerExists);
						}
						else {
							throw (new OracleIntEx (OracleIntExType.ObjNoLongerExists));
						}
						break;
					default:
						throw (new OracleIntEx ());
				}

				// A procedure or function lookup that returns null ends in the same
				// ObjNoLongerExists handling.
				if (null == targetObj) {
					throw (new OracleIntEx (OracleIntExType.ObjNoLongerExists));
				}

				if (false == targetObj.IsInitialized) {
					targetObj.Initialize ();
				}

				// Get the run dialog from the connection node UIL object
				OracleUILConnChildNodeBase uilConnChildNodeBase = null;
				if (null != nodePath) {
					uilConnChildNodeBase = OracleUILNodeBase.PathToNode 
						(OracleUILGlobal.UILOE.RootNode, nodePath) as OracleUILConnChildNodeBase;
					if (null != uilConnChildNodeBase) {
						runDlg = uilConnChildNodeBase.RunDialog;
					}
				}

				// Create the run dialog
				if (null == runDlg) {
					runDlg = new OracleUILRunDialog (targetObj, m_uilConn);
					if (null != uilConnChildNodeBase) {
						uilConnChildNodeBase.RunDialog = runDlg;
					}
				}

				// We are going to do it explicitly. This ensures that the execute button is
				// enabled to receive a click
				runDlg.ExplicitlyExecuteMethod = true;
				runDlg.Run ();  // This executes the method dlg. We are synchronous.
				runDlg.ExplicitlyExecuteMethod = false;

				retVal = OracleVSGCommon.S_OK;
				logError = false;
			}
			catch (OracleIntEx e) {
				// ObjNoLongerExists is logged and shown with its own text. UserCancel is silent.
				// Any other OracleIntEx shows the generic unexpected-error text.
				OracleSVCDbg.WriteLine (e);

				switch (e.ExType) {
					case OracleIntExType.ObjNoLongerExists:
						retVal = OracleVSGCommon.E_FAIL;
						errorText = OracleSVCRes.GetString (OracleRESStr.MsgSchemaObjectNoLongerExists);
						OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
							"OracleVSGDebugSession.LaunchRunDialogUIThread",
							"Exception while launching run dialog in ui thread. Schema object no longer exists",
							0, e);
						break;

					case OracleIntExType.UserCancel:
						retVal = OracleVSGCommon.E_FAIL;
						errorText = OracleSVCRes.GetString (OracleRESStr.MsgCancelledByUser);
						logError = false;
						break;

					default:
						retVal = OracleVSGCommon.E_FAIL;
						errorText = OracleSVCRes.GetString (OracleRESStr.MsgUnexpectedError);
						OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
							"OracleVSGDebugSession.LaunchRunDialogUIThread",
							"Exception while launching run dialog in ui thread. Unexpected error",
							0, e);
						break;
				}
			}
			catch (OracleException e) {
				// The server error number becomes the exec result that Execute returns to its
				// caller.
				OracleSVCDbg.WriteLine (e);
				retVal = OracleVSGCommon.E_FAIL;
				execResult = e.Number;
				errorText = e.Message;
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
					"OracleVSGDebugSession.LaunchRunDialogUIThread",
					"Exception while launching run dialog in ui thread. MELTALIN.NET Exception",
					0, e);
			}
			catch (OmoException e) {
				OracleSVCDbg.WriteLine (e);
				retVal = OracleVSGCommon.E_FAIL;
				execResult = e.ErrorCode;
				errorText = e.Message;
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
					"OracleVSGDebugSession.LaunchRunDialogUIThread",
					"Exception while launching run dialog in ui thread. OMO Exception",
					0, e);
			}
			catch (Exception e) {
				OracleSVCDbg.WriteLine (e);
				retVal = OracleVSGCommon.E_FAIL;
				errorText = e.Message;
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
					"OracleVSGDebugSession.LaunchRunDialogUIThread",
					"Exception while launching run dialog in ui thread",
					0, e);
			}
			finally {
				// If a critical error happened we need to inform user
				if (true == logError) {
					OracleVSGMsgBoxBtn[] asyncRetVal = null;
					ShowMessageBox (true, OracleSVCRes.GetString (OracleRESStr.ExplorerWindow),
						string.Format (OracleSVCRes.GetString (OracleRESStr.MsgPLSQLDebugExecuteError),
						errorText), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.Critical, out asyncRetVal);
				}

				// Results are written only when argsT has the expected length. Otherwise the
				// caller's array is left as it was.
				if (null != argsT && LaunchRunDialogUIThreadArgsCount == argsT.Length) {
					argsT[LaunchRunDialogUIThreadAsyncRetValArgIdx] = retVal;
					argsT[LaunchRunDialogUIThreadRunDlgArgIdx] = runDlg;
					argsT[LaunchRunDialogUIThreadExecResultArgIdx] = execResult;
					argsT[LaunchRunDialogUIThreadErrorTextArgIdx] = errorText;
				}
			}
		}

		private void OpenUILConnUIThread (IAsyncResult result)
		{
			// Checks the Explorer connection on the UI thread and, when it is neither Opened nor
			// Opening, fetches it again by its Id through GetUILConnection. Failures map to E_FAIL
			// with an error text, plus a number for Oracle and OMO errors.
			object[] argsT = result.AsyncState as object[];
			int retVal = OracleVSGCommon.E_FAIL;
			int execResult = 0;
			string errorText = null;
			OracleVSGPkg vsgPkg = null;
			bool logError = true;

			try {
				OracleSVCDbg.ThrowIf (null == m_host);
				vsgPkg = m_host.VSGPkg;
				OracleSVCDbg.ThrowIf (null == vsgPkg);

				bool insideUIThread = object.ReferenceEquals (vsgPkg.UIThread, System.Threading.Thread.CurrentThread);
				OracleSVCDbg.ThrowIf (!insideUIThread);

				OracleSVCDbg.ThrowIf (null == argsT || OpenUILConnUIThreadArgsCount != argsT.Length);
				OracleUILConn uilConn = argsT[OpenUILConnUIThreadConnArgIdx] as OracleUILConn;
				OracleSVCDbg.ThrowIf (null == uilConn);

				// Open the connection in UI thread, since this is the thread in which the connection is used
				// Suppress the prompt for user credentials
				if (uilConn.State != OracleUILConnState.Opened &&
					uilConn.State != OracleUILConnState.Opening) {
					uilConn = OracleProviderInterfaceUtilities.GetUILConnection (uilConn.Id);
				}

				retVal = OracleVSGCommon.S_OK;
				logError = false;
			}
			catch (OracleIntEx e) {
				OracleSVCDbg.WriteLine (e);
				switch (e.ExType) {
					// Cancel is silent. Any other OracleIntEx still shows a box but is not written
					// to the activity log.
					case OracleIntExType.UserCancel:
						retVal = OracleVSGCommon.E_FAIL;
						errorText = OracleSVCRes.GetString (OracleRESStr.MsgCancelledByUser);
						logError = false;
						break;
					default:
						retVal = OracleVSGCommon.E_FAIL;
						errorText = e.Message;
						break;
				}
			}
			catch (OracleException e) {
				OracleSVCDbg.WriteLine (e);
				retVal = OracleVSGCommon.E_FAIL;
				execResult = e.Number;
				errorText = e.Message;
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
					"OracleVSGDebugSession.OpenUILConnUIThread",
					"Exception while opening the Server Explorer connection in ui thread. MELTALIN.NET Exception",
					0, e);
			}
			catch (OmoException e) {
				OracleSVCDbg.WriteLine (e);
				retVal = OracleVSGCommon.E_FAIL;
				execResult = e.ErrorCode;
				errorText = e.Message;
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
					"OracleVSGDebugSession.OpenUILConnUIThread",
					"Exception while opening the Server Explorer connection in ui thread. OMO Exception.",
					0, e);
			}
			catch (Exception e) {
				OracleSVCDbg.WriteLine (e);
				retVal = OracleVSGCommon.E_FAIL;
				errorText = e.Message;
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
					"OracleVSGDebugSession.OpenUILConnUIThread",
					"Exception while opening the Server Explorer connection in ui thread",
					0, e);
			}
			finally {
				// If a critical error happened we need to inform user
				if (true == logError) {
					OracleVSGMsgBoxBtn[] asyncRetVal = null;
					// The "{0}\n{1}" format puts the fixed heading and the error detail on
					// separate lines.
					ShowMessageBox (true, OracleSVCRes.GetString (OracleRESStr.ExplorerWindow),
						string.Format ("{0}\n{1}", OracleSVCRes.GetString (OracleRESStr.MsgErrorOpeningConnection),
						errorText), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.Critical, out asyncRetVal);
				}

				if (null != argsT && OpenUILConnUIThreadArgsCount == argsT.Length) {
					argsT[OpenUILConnUIThreadAsyncRetValArgIdx] = retVal;
					argsT[OpenUILConnUIThreadExecResultArgIdx] = execResult;
					argsT[OpenUILConnUIThreadErrorTextArgIdx] = errorText;
				}
			}
		}

		/// <summary>
		/// Runs on the worker thread, because the method is executed on m_meltalinConn. Errors are shown
		/// in a box but not written to the activity log.
		/// </summary>
		private void ExecuteMethodWorkerThread (IAsyncResult result)
		{
			object[] argsT = result.AsyncState as object[];
			int retVal = OracleVSGCommon.E_FAIL;
			OracleUILRunDialog runDlg = null;
			int execResult = 0;
			string errorText = null;
			OracleVSGPkg vsgPkg = null;
			bool logError = true;

			try {
				OracleSVCDbg.ThrowIf (null == m_host);
				vsgPkg = m_host.VSGPkg;
				OracleSVCDbg.ThrowIf (null == vsgPkg);

				OracleSVCDbg.ThrowIf (null == argsT || ExecuteMethodWorkerThreadArgsCount != argsT.Length);
				runDlg = argsT[ExecuteMethodWorkerThreadRunDlgArgIdx] as OracleUILRunDialog;
				OracleSVCDbg.ThrowIf (null == runDlg);

				// The dialog's method runs on the debug connection, so it runs in the session that
				// PLSQL_DEBUG and the debugger connection were set up on.
				runDlg.ExecuteMethod (m_meltalinConn);

				retVal = OracleVSGCommon.S_OK;
				logError = false;
			}
			catch (OracleIntEx e) {
				OracleSVCDbg.WriteLine (e);
				switch (e.ExType) {
					case OracleIntExType.ObjNoLongerExists:
						retVal = OracleVSGCommon.E_FAIL;
						execResult = 0;
						errorText = OracleSVCRes.GetString (OracleRESStr.MsgSchemaObjectNoLongerExists);
						break;
					case OracleIntExType.UserCancel:
						retVal = OracleVSGCommon.E_FAIL;
						execResult = 0;
						errorText = OracleSVCRes.GetString (OracleRESStr.MsgCancelledByUser);
						logError = false;
						break;
					default:
						retVal = OracleVSGCommon.E_FAIL;
						errorText = OracleSVCRes.GetString (OracleRESStr.MsgUnexpectedError);
						break;
				}
			}
			catch (OracleException e) {
				OracleSVCDbg.WriteLine (e);
				retVal = OracleVSGCommon.E_FAIL;
				execResult = e.Number;
				errorText = e.Message;
			}
			catch (OmoException e) {
				OracleSVCDbg.WriteLine (e);
				retVal = OracleVSGCommon.E_FAIL;
				execResult = e.ErrorCode;
				errorText = e.Message;
			}
			catch (Exception e) {
				OracleSVCDbg.WriteLine (e);
				retVal = OracleVSGCommon.E_FAIL;
				errorText = e.Message;
			}
			finally {
				// If resetting target is the reason for failure, don't log the error message.
				if ( 30687 == execResult ) {
					logError = false;
				}

				// If a critical error happened we need to inform user
				if (true == logError) {
					OracleVSGMsgBoxBtn[] asyncRetVal = null;
					ShowMessageBox (true, OracleSVCRes.GetString (OracleRESStr.ExplorerWindow),
						string.Format (OracleSVCRes.GetString (OracleRESStr.MsgPLSQLDebugExecuteError),
						errorText), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.Critical, out asyncRetVal);
				}

				// Results are written back only when the array has the expected length, just as in
				// the UI-thread callbacks.
				if (null != argsT && ExecuteMethodWorkerThreadArgsCount == argsT.Length) {
					argsT[ExecuteMethodWorkerThreadAsyncRetValArgIdx] = retVal;
					argsT[ExecuteMethodWorkerThreadRunDlgArgIdx] = runDlg;
					argsT[ExecuteMethodWorkerThreadExecResultArgIdx] = execResult;
					argsT[ExecuteMethodWorkerThreadErrorTextArgIdx] = errorText;
				}
			}
		}

		private void WorkerExecuteCommand (IAsyncResult result)
		{
			// Binds the command to m_meltalinConn and runs it as a non-query on the worker thread.
			// An OracleException reports its number and message, and any other exception reports
			// -1 and empty text. On success ExecResult stays 0 and ErrorText stays null. The
			// command is disposed here only if DisposeCommand is true.
			WorkerExecuteCommandArgs argV = result.AsyncState as WorkerExecuteCommandArgs;
			OracleSVCDbg.ThrowIf (null == argV);

			try {
				bool lockTaken = false;
				try {
					System.Threading.Monitor.Enter (m_lock, ref lockTaken);
					OracleSVCDbg.ThrowIf (null == m_workerThread);
				}
				finally {
					if (true == lockTaken) {
						System.Threading.Monitor.Exit (m_lock);
					}
				}

				OracleCommand command = argV.Command;
				OracleSVCDbg.ThrowIf (null == command);

				// The inner finally disposes the command, when asked to, whether or not execution
				// threw.
				try {
					OracleSVCDbg.ThrowIf (null == m_meltalinConn);

					command.Connection = m_meltalinConn;
					OracleSVCDbg.ThrowIf (null == command);

					OracleUILHelper.ExecuteNonQuery (command);

					argV.RetVal = OracleVSGCommon.S_OK;
				}
				finally {
					if (true == argV.DisposeCommand) {
						command.Dispose ();
					}
				}
			}
			catch (OracleException e) {
				OracleSVCDbg.WriteLine (e);
				argV.ExecResult = e.Number;
				argV.ErrorText = e.Message;
				argV.RetVal = OracleVSGCommon.E_FAIL;
			}
			catch (Exception e) {
				OracleSVCDbg.WriteLine (e);
				argV.ExecResult = -1;
				argV.ErrorText = string.Empty;
				argV.RetVal = OracleVSGCommon.E_FAIL;
			}
		}

		/// <summary>
		/// Wraps Dispose with entry and exit log lines. Dispose catches its own exceptions, so this
		/// normally returns S_OK.
		/// </summary>
		public int CloseSession ()
		{
			OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.METHOD_ENTRY,
				"OracleVSGDebugSession.CloseSession", "Begin closing debugging session", 0, null);
			try {
				Dispose ();
				return (OracleVSGCommon.S_OK);
			}
			catch (Exception e) {
				OracleSVCDbg.WriteLine (e);
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
					"OracleVSGDebugSession.CloseSession", "Exception when closing debugging session", 0, e);
				return (OracleEXTCom.E_FAIL);
			}
			finally {
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.METHOD_EXIT,
					"OracleVSGDebugSession.CloseSession", "End closing debugging session", 0, null);
			}
		}

		/// <summary>
		/// Runs two statements in order on the debug connection: it enables PLSQL_DEBUG, then calls
		/// DBMS_DEBUG_JDWP.CONNECT_TCP with host and port. A failure of the first shows a box but
		/// does not stop the second. The return value is the second call's RetVal. One command is
		/// reused, so DisposeCommand is false and the using block disposes it.
		/// </summary>
		public int ConnectToDebugger (string hostAddress, string port)
		{
			OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.METHOD_ENTRY,
				"OracleVSGDebugSession.ConnectToDebugger",
				"Begin connecting to Oracle Developer Tools PL/SQL Debugger", 0, null);
			try {
				OracleSVCDbg.ThrowIf (null == hostAddress || null == port);

				OracleCommand command;
				WorkerExecuteCommandArgs workerArgs;
				IAsyncResult asyncResult;

				using (command = new OracleCommand ()) {

					// alter session set plsql_debug=true
					command.CommandText = "ALTER SESSION SET PLSQL_DEBUG = TRUE";
					command.CommandType = CommandType.Text;
					workerArgs = new WorkerExecuteCommandArgs ();
					workerArgs.Command = command;
					workerArgs.DisposeCommand = false;

					bool lockTaken = false;
					try {
						System.Threading.Monitor.Enter (m_lock, ref lockTaken);
						// If Dispose has already cleared m_workerThread, this throws. The catch
						// below then shows the unexpected-error box and returns E_FAIL.
						asyncResult = m_workerThread.EnqueueWorkItem (new AsyncCallback (WorkerExecuteCommand),
							workerArgs);
					}
					finally {
						if (true == lockTaken) {
							System.Threading.Monitor.Exit (m_lock);
						}
					}

					// No matter what, we continue
					asyncResult.AsyncWaitHandle.WaitOne (-1, false);
					OracleSVCDbg.ThrowIf (false == asyncResult.IsCompleted);
					// A box appears for E_FAIL with a nonzero exec result. That covers an
					// OracleException number, and -1 for any other exception, which shows empty
					// text.
					if (workerArgs.RetVal == OracleVSGCommon.E_FAIL
						&& 0 != workerArgs.ExecResult) {
						OracleVSGMsgBoxBtn[] asyncREtVal = new OracleVSGMsgBoxBtn[1];
						ShowMessageBox (true, OracleSVCRes.GetString (OracleRESStr.ExplorerWindow),
							string.Format (OracleSVCRes.GetString (OracleRESStr.MsgPLSQLDebugExecuteError),
							workerArgs.ErrorText), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
							OracleVSGMsgBoxIcon.Critical, out asyncREtVal);
					}

					// Execute dbms_debug_jdwp.connect_tcp('host','port')
					command.CommandText = "DBMS_DEBUG_JDWP.CONNECT_TCP";
					command.CommandType = CommandType.StoredProcedure;

					// Param 1
					OracleParameter param1 = new OracleParameter ();
					command.Parameters.Add (param1);
					param1.OracleDbType = OracleDbType.Varchar2;
					param1.Value = hostAddress;

					// Param 2
					OracleParameter param2 = new OracleParameter ();
					command.Parameters.Add (param2);
					param2.OracleDbType = OracleDbType.Varchar2;
					param2.Value = port;

					workerArgs = new WorkerExecuteCommandArgs ();
					workerArgs.Command = command;
					workerArgs.DisposeCommand = false;

					// This second enqueue also checks m_host, so a session torn down between the
					// two statements fails here.
					lock (m_lock) {
						OracleSVCDbg.ThrowIf (null == m_host);
						asyncResult = m_workerThread.EnqueueWorkItem (new AsyncCallback (WorkerExecuteCommand),
							workerArgs);
					}

					// No matter what, we continue
					asyncResult.AsyncWaitHandle.WaitOne (-1, false);
					OracleSVCDbg.ThrowIf (false == asyncResult.IsCompleted);
					if (workerArgs.RetVal == OracleVSGCommon.E_FAIL
						&& 0 != workerArgs.ExecResult) {
						OracleVSGMsgBoxBtn[] asyncRetVal = new OracleVSGMsgBoxBtn[1];
						ShowMessageBox (true, OracleSVCRes.GetString (OracleRESStr.ExplorerWindow),
							string.Format (OracleSVCRes.GetString (OracleRESStr.MsgPLSQLDebugExecuteError),
							workerArgs.ErrorText), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
							OracleVSGMsgBoxIcon.Critical, out asyncRetVal);
					}

					// Only the CONNECT_TCP result is returned. An earlier PLSQL_DEBUG failure is
					// reported only through its box.
					return (workerArgs.RetVal);
				}
			}
			catch (Exception e) {
				OracleSVCDbg.WriteLine (e);
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
					"OracleVSGDebugSession.ConnectToDebugger",
					"Exception when connecting to Oracle Developer Tools PL/SQL Debugger", 0, e);
				OracleVSGMsgBoxBtn[] asyncRetVal = new OracleVSGMsgBoxBtn[1];
				ShowMessageBox (true, OracleSVCRes.GetString (OracleRESStr.ExplorerWindow),
					OracleSVCRes.GetString (OracleRESStr.MsgUnexpectedError), 0,
					OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical,
					out asyncRetVal);

				return (OracleEXTCom.E_FAIL);
			}
			finally {
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.METHOD_EXIT,
					"OracleVSGDebugSession.ConnectToDebugger",
					"End connecting to Oracle Developer Tools PL/SQL Debugger", 0, null);
			}
		}

		/// <summary>
		/// Runs DBMS_DEBUG_JDWP.DISCONNECT on the debug connection and returns the worker's RetVal.
		/// Unlike ConnectToDebugger, it shows no box: failures are only logged, and a thrown
		/// exception returns E_FAIL.
		/// </summary>
		public int DisconnectFromDebugger ()
		{
			OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.METHOD_ENTRY,
				"OracleVSGDebugSession.DisconnectFromDebugger",
				"Begin disconnecting from Oracle Developer Tools PL/SQL Debugger", 0, null);
			OracleCommand command = null;
			try {
				using (command = new OracleCommand ()) {
					command.CommandText = "DBMS_DEBUG_JDWP.DISCONNECT";
					command.CommandType = CommandType.StoredProcedure;

					WorkerExecuteCommandArgs workerArgs = new WorkerExecuteCommandArgs ();
					workerArgs.Command = command;
					workerArgs.DisposeCommand = false;

					bool lockTaken = false;
					IAsyncResult asyncResult;
					try {
						System.Threading.Monitor.Enter (m_lock, ref lockTaken);
						OracleSVCDbg.ThrowIf (null == m_host);
						asyncResult = m_workerThread.EnqueueWorkItem (new AsyncCallback (WorkerExecuteCommand),
							workerArgs);
					}
					finally {
						if (true == lockTaken) {
							System.Threading.Monitor.Exit (m_lock);
						}
					}

					// No matter what, we continue
					asyncResult.AsyncWaitHandle.WaitOne (-1, false);
					OracleSVCDbg.ThrowIf (false == asyncResult.IsCompleted);

					return (workerArgs.RetVal);
				}
			}
			catch (Exception e) {
				OracleSVCDbg.WriteLine (e);
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.EXCEPTION,
					"OracleVSGDebugSession.DisconnectFromDebugger",
					"Exception when disconnecting from Oracle Developer Tools PL/SQL Debugger", 0, e);
				return (OracleEXTCom.E_FAIL);
			}
			finally {
				if (null != command) {
					command.Dispose ();
				}
				OracleUILGlobal.WriteToVsActivityLog (OracleVSTraceMsgType.METHOD_EXIT,
					"OracleVSGDebugSession.DisconnectFromDebugger",
					"End disconnecting from Oracle Developer Tools PL/SQL Debugger", 0, null);
			}
		}
	/// <summary>
	/// Posts ShowMessageBoxHelper to the UI thread with the arguments packed into an array. The
	/// button array goes in slot 0 so the helper can write the chosen button into it. When
	/// synchronous is true, this blocks until the box is answered; otherwise the caller can wait on
	/// the returned result.
	/// </summary>
	private IAsyncResult ShowMessageBox(bool synchronous, string title, string text, uint helpCtxId, OracleVSGMsgBoxBtns btns, OracleVSGMsgBoxBtn defBtn, OracleVSGMsgBoxIcon icon, out OracleVSGMsgBoxBtn[] asyncRetVal)
	{
		// A fresh one-element array is created and returned through the out parameter, so arrays
		// allocated by callers beforehand are not filled.
		asyncRetVal = null;
		asyncRetVal = new OracleVSGMsgBoxBtn[1];
		IAsyncResult asyncResult = m_host.VSGPkg.InvokeInUIThread(new AsyncCallback(ShowMessageBoxHelper), new object[]{asyncRetVal, title, text, helpCtxId, btns, defBtn, icon});
		if (synchronous)
		{
			asyncResult.AsyncWaitHandle.WaitOne(-1, true);
		}
		return asyncResult;
	}
	private void ShowMessageBoxHelper(IAsyncResult asyncResult)
	{
		// Unpacks slots 0 to 6 in the order ShowMessageBox packed them and stores the pressed
		// button in retVal[0].
		object[] args = asyncResult.AsyncState as object[];
		OracleVSGMsgBoxBtn[] retVal = args[0] as OracleVSGMsgBoxBtn[];
		string title = args[1] as string;
		string text = args[2] as string;
		uint helpCtxId = (uint)args[3];
		OracleVSGMsgBoxBtns btns = args[4] as OracleVSGMsgBoxBtns;
		OracleVSGMsgBoxBtn defBtn = args[5] as OracleVSGMsgBoxBtn;
		OracleVSGMsgBoxIcon icon = args[6] as OracleVSGMsgBoxIcon;
		retVal[0] = m_host.VSGPkg.ShowMessageBox(title, text, helpCtxId, btns, defBtn, icon);
	}
		#endregion

		#region Helper classes

		/// <summary>
		/// MeltalinConnStr is the input. RetVal, ExecResult and ErrorText are written by
		/// WorkerOpenConnection.
		/// </summary>
		private class WorkerOpenConnectionArgs
		{
			public int RetVal;

			public string MeltalinConnStr;
			public int ExecResult;
			public string ErrorText;
		}

		/// <summary>
		/// Carries only the close result written by WorkerCloseConnection.
		/// </summary>
		private class WorkerCloseConnectionArgs
		{
			public int RetVal;
		}

		/// <summary>
		/// Command and DisposeCommand are inputs. On success ExecResult and ErrorText keep their
		/// defaults, 0 and null, which callers test with 0 != ExecResult.
		/// </summary>
		private class WorkerExecuteCommandArgs
		{
			public OracleCommand Command;
			public bool DisposeCommand;

			public int ExecResult;
			public string ErrorText;
			public int RetVal;
		}

		#endregion
	}
}
