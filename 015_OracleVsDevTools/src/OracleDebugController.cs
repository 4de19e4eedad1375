/*
 * Runs a debug session in which the database connects back to the debugger. StartDebugging
 * launches a background task that opens a listening socket on the host and port given by the debug
 * host, and each incoming connection becomes a virtual machine in VMList. In the direct modes the
 * task also opens a database session, asks it to connect to the listener, waits on m_dbConnected
 * for that connection, runs the program and then ends the session. Terminate is guarded by a lock
 * and a one-time flag; it shuts down one or all virtual machines and reports the end of the
 * program to the debugger.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Windows.Forms;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
  public class OracleDebugController
  {
    private OracleDebugEngine m_debugEngine;
    private JDWPDBListener m_dbListener;
    private List<OracleDebugVirtualMachine> m_lstVirtualMachines;
    /// <summary>
    /// Set after each connection attempt and by Terminate, which releases the controller task from
    /// its wait.
    /// </summary>
    private ManualResetEvent m_dbConnected;
    private bool m_bDebugTerminated;
    /// <summary>
    /// Serializes Terminate so that the end-of-session events are sent only once.
    /// </summary>
    private Object m_terminateLock;

    internal List<OracleDebugVirtualMachine> VMList
    {
      get
      {
        return m_lstVirtualMachines;
      }
    }

    internal OracleDebugController(OracleDebugEngine debugEngine)
    {
      m_debugEngine = debugEngine;
      m_dbListener = new JDWPDBListener();
      m_dbListener.DBConnected += new JDWPDBListener.DBConnectedEventHandler(OnDBConnected);
      m_lstVirtualMachines = new List<OracleDebugVirtualMachine>();
      m_dbConnected = new ManualResetEvent(false);
      m_terminateLock = new Object();
    }

    /// <summary>
    /// Runs for each accepted socket. A machine that fails to initialize is terminated and not
    /// added, but the wait is still released.
    /// </summary>
    private void OnDBConnected(Socket connectedSocket)
    {
      OracleDebugVirtualMachine virtualMachine = new OracleDebugVirtualMachine(m_debugEngine);

      if (virtualMachine.Initialize(connectedSocket))
      {
        m_lstVirtualMachines.Add(virtualMachine);
      }
      else
      {
        virtualMachine.Terminate();
      }

      // Signal that DB connection has been made
      m_dbConnected.Set();
    }

    internal void StartDebugging()
    {
      // The controller work runs on a thread-pool task, so this method returns at once.
      var task = new Task(() =>
      {
        DebugControllerThreadProc(this, m_debugEngine);
      } );

      task.Start();
    }

    internal void Terminate()
    {
      Terminate(null);
    }

    /// <summary>
    /// Terminate debug session
    /// </summary>
    /// <param name="virtualMachine">virtual machine (database) being terminated.
    /// If virtual machine is null, all virtual machines will be terminated</param>
    internal void Terminate(OracleDebugVirtualMachine virtualMachine)
    {
      lock (m_terminateLock)
      {
        // After the session has ended, further calls do nothing, including the signal below.
        if (m_bDebugTerminated == false)
        {
          if (virtualMachine != null)
          {
            virtualMachine.Terminate();
            VMList.Remove(virtualMachine);

            // When all VM has been terminated, it is done debugging
            if (VMList.Count == 0)
            {
              m_dbListener.StopListening();
              m_debugEngine.SDMCallback.OnOutputDebugString( OracleSVCRes.GetString(OracleRESStr.MsgDebugEnd));
              m_debugEngine.SDMCallback.OnProgramDestroy(0);
              m_debugEngine.SDMCallback.OnProcessExit(0);
              m_bDebugTerminated = true;
            }
          }
          else
          {
            // Listening stops first, so no new machine joins while the list is being cleared.
            m_dbListener.StopListening();

            foreach (OracleDebugVirtualMachine vm in m_lstVirtualMachines)
            {
              vm.Terminate();
            }

            m_lstVirtualMachines.Clear();
            m_debugEngine.SDMCallback.OnOutputDebugString(OracleSVCRes.GetString(OracleRESStr.MsgDebugEnd));
            m_debugEngine.SDMCallback.OnProgramDestroy(0);
            m_debugEngine.SDMCallback.OnProcessExit(0);

            m_bDebugTerminated = true;
          }

          // Signal that DB connection has been made to resume debug controller thread
          m_dbConnected.Set();
        }
      }
    }

    /// <summary>
    /// Static, so it reaches the controller's listener, signal and list through the instance passed
    /// in.
    /// </summary>
    private static void DebugControllerThreadProc(OracleDebugController debugController,
      OracleDebugEngine debugEngine)
    {
      OracleVSGDebugHost vsgDebugHost = OracleUILGlobal.VSGPkg.VSGDebugHost;

      try
      {
        debugEngine.SDMCallback.OnOutputDebugString(OracleSVCRes.GetString(OracleRESStr.MsgDebugStart));

        string strHostIP;
        ushort nPort;

        // The debug host supplies the port and address; they are stored on the engine so the
        // messages below can report them.
        vsgDebugHost.GetPortAndHostIP(out nPort, out strHostIP);
        debugEngine.ListeningHost = strHostIP;
        debugEngine.ListeningPort = nPort;

        if (debugController.m_dbListener.StartListening(strHostIP, nPort) == false)
        {
          debugEngine.SDMCallback.OnOutputDebugString(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrListeningPort),
            debugEngine.ListeningHost, debugEngine.ListeningPort));

          return;
        }

        debugEngine.SDMCallback.OnOutputDebugString(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDebugHostAndPort),
          debugEngine.ListeningHost, debugEngine.ListeningPort));

        // Only the direct modes drive the database from here. In other modes the task returns once
        // listening has started, and connections arrive on their own.
        if (vsgDebugHost.DebugProgramInfo.DebugMode == OracleVSGDebugMode.Direct ||
          vsgDebugHost.DebugProgramInfo.DebugMode == OracleVSGDebugMode.Direct_RunDebug)
        {
          OracleVSGDebugSession debugSession = vsgDebugHost.CreateDebugSession();
          int nSvcErrCode;
          string strSvcErrMsg;

          if (debugSession.OpenConnection(vsgDebugHost.DebugProgramInfo.ConnectionId, out nSvcErrCode,
            out strSvcErrMsg) != Microsoft.VisualStudio.VSConstants.S_OK)
          {
            debugEngine.SDMCallback.OnOutputDebugString(OracleSVCRes.GetString(OracleRESStr.MsgErrOpenConn));

            return;
          }

          if (debugSession.ConnectToDebugger(strHostIP, nPort.ToString()) != Microsoft.VisualStudio.VSConstants.S_OK)
          {
            debugEngine.SDMCallback.OnOutputDebugString(OracleSVCRes.GetString(OracleRESStr.MsgErrDebuggerConnect));

            return;
          }

          // Wait until DB has connected back to the port
          debugController.m_dbConnected.WaitOne();

          // Stop listening so that only one connection is allowed
          debugController.m_dbListener.StopListening();

          // Run the Debug Program
          if (debugController.m_lstVirtualMachines.Count == 1 &&
            debugSession.Execute(vsgDebugHost.DebugProgramInfo.NodePath, out nSvcErrCode, out strSvcErrMsg)
            != Microsoft.VisualStudio.VSConstants.S_OK)
          {
            // Reached only when exactly one machine connected and Execute failed; an empty list
            // skips both the run and this message.
            debugEngine.SDMCallback.OnOutputDebugString(OracleSVCRes.GetString(OracleRESStr.MsgErrProgramExecution));

            // The service message is shown only when it has a non-zero code and non-blank text.
            if (nSvcErrCode != 0 && !string.IsNullOrWhiteSpace(strSvcErrMsg))
            {
              debugEngine.SDMCallback.OnOutputDebugString(strSvcErrMsg);
            }
          }

          // If execution fails, client will not terminate session.
          // So close the session manually
          debugSession.CloseSession();
        }
      }
      catch (Exception)
      {
      }
      finally
      {
        // Any exception above is discarded. In the direct modes every exit path, including the
        // early returns on errors, ends the whole session here.
        if (vsgDebugHost.DebugProgramInfo.DebugMode == OracleVSGDebugMode.Direct ||
          vsgDebugHost.DebugProgramInfo.DebugMode == OracleVSGDebugMode.Direct_RunDebug)
        {
          debugController.Terminate();
        }
      }
    }
  }
}
