using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Class represents the external application debugging port dialog for
  /// handling dialog initialization, events and process results.
  /// </summary>
  internal sealed class OracleUILExtAppDebugPortDialog : OracleUILDialogBase
  {
    /// <summary>
    /// Constructs a new OracleUILExtAppDebugPortDialog.
    /// </summary>
    internal OracleUILExtAppDebugPortDialog()
    {
      OracleSVCDbg.EnterFxn();
      try
      {
        this.UIVDialog = new OracleUIVExtAppDebugPortDialog(this);
      }
      finally
      {
        OracleSVCDbg.ExitFxn();
      }
    }

    /// <summary>
    /// Checks if the specified port is available for binding on before showing UI.
    /// </summary>
    /// <param name="hostIP">Ip Address of the host.</param>
    /// <param name="port">Port number to check for availability.</param>
    /// <returns>True if port is available, and false if it's not available.</returns>
    internal bool IsPortAvailable(IPAddress hostIP, ushort port)
    {
      try
      {
        // Min and max are both the requested port, so only that one port is tried. ReservePort may
        // change them by ref.
        ushort minPort = port;
        ushort maxPort = port;
        Socket socket = OracleUILGlobal.VSGPkg.VSGDebugHost.ReservePort(ref minPort, ref maxPort, ref hostIP);
        // A socket means the port could be bound. It is closed at once so the port is free again.
        // This only checks the port; it holds nothing for later.
        if (socket != null)
        {
          //If port found is available close the socket  and return true
          socket.Close();
          return true;
        }
      }
      catch (SocketException e)
      {
        // Socket errors go to the caller. Any other failure is logged and reported as unavailable.
        throw e;
      }
      catch (Exception e)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILExtAppDebugPortDialog.IsPortAvailable",
          String.Format("Exception when checking if port number {0} is available on IP Address {1}", port, hostIP), 0, e);
      }
      // Reached when ReservePort returns null or a non-socket exception occurred.
      return false;
    }

    /// <summary>
    /// Sets the Host IP Address and the external host port where the PL/SQL should attach
    /// to for external application debugging.
    /// </summary>
    /// <param name="hostIP">Ip Address of the host.</param>
    /// <param name="port">Port number for external application debugging.</param>
    internal void SetHostIPandPortForDebugging(IPAddress hostIP, ushort port)
    {
      OracleUILGlobal.VSGPkg.VSGDebugHost.DebugIPAddress = hostIP;
      OracleUILGlobal.VSGPkg.VSGDebugHost.ExternalAppDebugPort = port;

      //write the values to the tools options
      OracleSVCCfg.WriteToolsOptionsPLSQLDebuggingValues(0, 0, null, hostIP);
    }

    /// <summary>
    /// Do any initialization before dialog gets shown.
    /// </summary>
    protected override void PreRun()
    {
    }

    /// <summary>
    /// Do any processing after dialog is closed.
    /// </summary>
    protected override void PostRun(DialogResult result)
    {
      // Any result other than OK marks the dialog cancelled.
      if (this.UIVDialog.DialogResult != DialogResult.OK)
        this.SetCancelled(true);
    }
  }
}
