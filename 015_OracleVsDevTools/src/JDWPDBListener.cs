/*
 * Accepts an inbound TCP connection from the database side of a JDWP debug session. StartListening
 * binds the socket and starts an asynchronous accept. Each accepted socket goes through the JDWP
 * handshake exchange and, if the peer echoes the handshake string, is handed to DBConnected
 * subscribers. StopListening clears the listening flag and closes the socket, and the accept
 * callback does nothing once that flag is false.
 */
namespace Oracle.VsDevTools
{
    #region Imports

    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;

    #endregion Imports

    public class JDWPDBListener
    {
        #region Type Definitions

        public delegate void DBConnectedEventHandler(Socket connectedSocket);

        #endregion Type Definitions

        #region Member Variables

        private bool m_bListening;
        private Socket m_listeningSocket;

        #endregion Member Variables

        #region Events

        /// <summary>
        /// This event is raised when the listener has successfully established a connection.
        /// </summary>
        public event DBConnectedEventHandler DBConnected;

        #endregion Events

        #region Constructors

        // Because this class is instantiated by the debug engine and exposed to the outside world, any change to the signatures 
        // of these methods should be carefully considered.
        public JDWPDBListener()
        {
            m_bListening = false;
        }

        #endregion Constructors

        #region Member Functions

        internal bool StartListening(string strHostIP, ushort nPort)
        {
            try
            {
                // IPAddress.Parse throws on a malformed address. The empty catch below turns that,
                // and any bind or listen failure, into a false result, because m_bListening is set
                // only after every step has run.
                IPAddress hostip = IPAddress.Parse(strHostIP);
                m_listeningSocket = new Socket(hostip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                m_listeningSocket.Bind(new IPEndPoint(hostip, nPort));
                // Allows a backlog of one pending connection.
                m_listeningSocket.Listen(1);
                m_listeningSocket.BeginAccept(new AsyncCallback(AcceptConnectCallBack), m_listeningSocket);
                m_bListening = true;
            }
            catch
            {
            }

            return m_bListening;
        }

        private void AcceptConnectCallBack(IAsyncResult ar)
        {
            if (m_bListening)
            {
                Socket listeningSocket = ar.AsyncState as Socket;
                Socket connectedSocket = listeningSocket.EndAccept(ar);
                // The accept is re-armed before the handshake, so another incoming connection can
                // be accepted while this one is still being checked.
                listeningSocket.BeginAccept(new AsyncCallback(AcceptConnectCallBack), listeningSocket);
                connectedSocket.Send(System.Text.Encoding.UTF8.GetBytes("JDWP-Handshake"));
                // "JDWP-Handshake" is 14 ASCII characters, so the buffer is 14 bytes, the same
                // size as the string just sent.
                byte[] bytehandshake = new Byte["JDWP-Handshake".Length];
                connectedSocket.Receive(bytehandshake);

                string strhandshakestring = Encoding.UTF8.GetString(bytehandshake);

                if (strhandshakestring.Equals("JDWP-Handshake") && this.DBConnected != null)
                {
                    this.DBConnected(connectedSocket);
                }
            }
        }

        internal void StopListening()
        {
            if (m_bListening)
            {
                m_bListening = false;

                if (m_listeningSocket != null)
                {
                    m_listeningSocket.Close();
                }
            }
        }

        #endregion Member Functions
    }
}
