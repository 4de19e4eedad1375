using System;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Net;

using Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools
{
	internal sealed class OracleUILPLSQLDbgConfigDialog : OracleUILDialogBase
	{
		#region Public Constructor

		internal OracleUILPLSQLDbgConfigDialog(bool useIPv4AddrOnly)
		{
			OracleSVCDbg.EnterFxn();
			try
			{
				this.m_useIPv4AddrOnly = useIPv4AddrOnly;
				this.UIVDialog         = new OracleUIVPLSQLDbgConfigDialog(this);
			}
			finally
			{
				OracleSVCDbg.ExitFxn();
			}
		}

		#endregion

		#region Internal Properties

		internal IPAddress DebugIPAddress { get { return m_ipAddress; } set { m_ipAddress = value; } }
		internal bool UseIPv4AddressOnly { get { return m_useIPv4AddrOnly; } set { m_useIPv4AddrOnly = value; } } 

		#endregion

		#region Override Methods

		protected override void PreRun()
		{
		}

		/// <summary>
		/// Any result other than OK, including closing the window, marks the dialog as cancelled.
		/// </summary>
		protected override void PostRun(DialogResult result)
		{
			if (UIVDialog.DialogResult != DialogResult.OK)
			{
				SetCancelled(true);
			}
		}

		#endregion
				
		#region Internal Methods

		/// <summary>
		/// Returns true only when the debug host can reserve a port range on hostIP. The reserved
		/// socket is closed at once, so nothing stays bound after the check.
		/// </summary>
		internal bool ValidateIPAddress(IPAddress hostIP)
		{
			try
			{
				// TCP Ports are available thru 65535.
				ushort iLowPort = 0, iHighPort = 0;
				// Ask the debug host to reserve (as in reserve and lock to a new socket instance) the low/high port 
				// range for debugging on a specific IPAddress (hostIP).
				Socket socket = OracleUILGlobal.VSGPkg.VSGDebugHost.ReservePort(ref iLowPort, ref iHighPort, ref hostIP);
                if (socket != null)
                {
					// A port could be reserved on this address; release it again.
					socket.Close();
					return true;
				}
			}
			catch (SocketException ex)
			{
				// Socket errors go to the caller; any other exception is logged and the address is
				// reported as unusable.
				throw ex;
			}
			catch (Exception ex)
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILPLSQLDbgConfigDialog.ValidateIPAddress", String.Format("Exception when checking if a port is available for debugging on IPAddress {0}", hostIP), 0, ex);
			}
			// Also reached when ReservePort returns no socket.
			return false;
		}

		#endregion

		#region Private Data Members
		private bool m_useIPv4AddrOnly;
		private IPAddress m_ipAddress;
		#endregion
	}
}
