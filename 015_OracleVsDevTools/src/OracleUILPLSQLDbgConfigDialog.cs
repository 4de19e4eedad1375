/*
 * Holds a PL/SQL debugging configuration dialog's choices: whether only IPv4 addresses are used
 * and which debug IP address is chosen. The view is built in the constructor from the offered
 * addresses, and both choices can be read and written through properties. ValidateIPAddress checks
 * a candidate address by asking the debug host to reserve ports on it. PostRun marks the dialog
 * cancelled unless the view closed with OK.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;


namespace Oracle.VsDevTools
{
    internal sealed class OracleUILPLSQLDbgConfigDialog : OracleUILDialogBase
    {
        /// <summary>
        /// Whether to use IPv4 address only
        /// </summary>
        private bool m_useIPv4AddrOnly;

        /// <summary>
        ///  Selected debug IP Address
        /// </summary>
        private IPAddress m_ipAddress;

        /// <summary>
        /// The constructor
        /// </summary>
        internal OracleUILPLSQLDbgConfigDialog(bool useIPv4AddrOnly, IPAddress[] ipAddrs)
        {
            // The trace enter and exit calls sit in try/finally, so the exit is logged even if
            // building the view throws.
            OracleSVCDbg.EnterFxn();
            try
            {
                m_useIPv4AddrOnly = useIPv4AddrOnly;

                UIVDialog = new OracleUIVPLSQLDbgConfigDialog(this, ipAddrs);
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }
        }

        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it.
        /// </summary>
        internal IPAddress DebugIPAddress
        {
            get
            {
                return m_ipAddress;
            }
            set
            {
                m_ipAddress = value;
            }
        }

        internal bool UseIPv4AddressOnly
        {
            get
            {
                return m_useIPv4AddrOnly;
            }
            set
            {
                m_useIPv4AddrOnly = value;
            }
        }

        protected override void PreRun()
        {
        }

        protected override void PostRun(DialogResult result)
        {
            // This reads the view's own DialogResult, not the result parameter; any value other
            // than OK counts as cancelled.
            if (this.UIVDialog.DialogResult != DialogResult.OK)
            {
                SetCancelled(true);
            }
        }

        internal bool ValidateIPAddress(IPAddress hostIP)
        {
            try
            {
                // Both ports start at zero and are passed by reference; whatever ReservePort
                // writes back is dropped, because only whether a socket comes back matters.
                ushort port = 0;
                ushort port2 = 0;
                Socket sIn = OracleUILGlobal.VSGPkg.VSGDebugHost.ReservePort(ref port, ref port2, ref hostIP);
                // A socket means ports could be reserved on the address, so it is closed at once
                // to free them. A null socket falls through to false. Socket errors reach the
                // caller, and any other exception is logged and also gives false.
                if (sIn != null)
                {
                    sIn.Close();
                    return true;
                }
            }
            catch (SocketException socketEx)
            {
                throw socketEx;
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILPLSQLDbgConfigDialog.ValidateIPAddress",
                    string.Format("Exception when checking if a port is available for debugging on IPAddress {0}",
                    hostIP), 0, ex);
            }
            return false;
        }
    }
}
