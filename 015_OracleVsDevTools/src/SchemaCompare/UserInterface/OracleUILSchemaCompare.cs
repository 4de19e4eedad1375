using System.Collections.Generic;

using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    /// <summary>
    /// An instance of this internal class represents the SchemaCompare editor in the Server Explorer environment.
    /// </summary>
    internal class OracleUILSchemaCompare
    {
        #region Constructors
        /// <summary>
        /// Constructs an instance of an internal UI Schema Compare. 
        /// </summary>
        public OracleUILSchemaCompare()
        {
            // Connections are cached by explorer connection id so the same connection name always
            // resolves to the same object.
            AllUILConnections = new Dictionary<string, OracleUILConn>();
            AllUILConnectionCtxs = new Dictionary<OracleUILConn, OracleUILConnCtx>();
        }
        #endregion

        #region Internal properties
        /// <summary>
        /// Gets a dictionary containing all UI connections built during execution of this UI Schema Compare, 
        /// keyed by their IDs.
        /// </summary>
        internal Dictionary<string, OracleUILConn> AllUILConnections { get; private set; }

        /// <summary>
        /// Gets a dictionary containing all UI connection contexts built during execution of this UI Schema Compare,
        /// keyed by their parent UI connections.
        /// </summary>
        internal Dictionary<OracleUILConn, OracleUILConnCtx> AllUILConnectionCtxs { get; private set; }
        #endregion

        #region Internal methods
        /// <summary>
        /// Gets (possibly new) UI connection object from UI connection name.
        /// </summary>
        /// <param name="connName">Connection name.</param>
        /// <returns>UI connection object.</returns>
        internal OracleUILConn GetNewUILConnectionFromConnName(string connName)
        {
            OracleUILConn uiConn;
            // The name is converted to its explorer id first, so the cache key is the id and not
            // the display name.
            string connId = OracleProviderInterfaceUtilities.GetExplorerConnectionIdFromConnectionName(connName);
            if (AllUILConnections.ContainsKey(connId))
            {
                uiConn = AllUILConnections[connId];
            }
            else
            {
                OracleUILConn meltalinUiConn = OracleProviderInterfaceUtilities.GetUILConnection(connId);
                uiConn = new OracleUILConn(meltalinUiConn);
                // A connection whose MeltalinConn is null is returned but not cached, so the next call
                // for that id tries to build it again.
                if (null != uiConn.MeltalinConn)
                {
                    AllUILConnections[connId] = uiConn;
                }
            }
            return uiConn;
        }

        /// <summary>
        /// Gets a new or existing UI connection context to the given UI connection.
        /// </summary>
        /// <param name="conn">UI connection.</param>
        /// <returns>UI connection context.</returns>
        internal OracleUILConnCtx GetConnectionContext(OracleUILConn conn)
        {
            OracleUILConnCtx uiCtx;
            // Contexts are keyed by the connection object, so one context exists per cached
            // connection; an uncached connection gets a new context on each call.
            if (AllUILConnectionCtxs.ContainsKey(conn))
            {
                uiCtx = AllUILConnectionCtxs[conn];
            }
            else
            {
                uiCtx = new OracleUILConnCtx(conn);
                AllUILConnectionCtxs[conn] = uiCtx;
            }
            return uiCtx;
        }
        #endregion
    }
}
