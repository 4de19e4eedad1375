using System.Text.Json;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;

namespace OracleInternal.ServiceObjects
{
    // This class holds application continuity related properties across initialization, opening of connections and recreation
    internal class ACProperties
    {
        // Whether in general AC is enabled.
        internal bool m_bACEnabled;
        // how many times should we perform reconnect attempts when a connection is invalidated
        internal int m_reconnectRetries;
        // time delay between the reconnect attempts
        internal int m_reconnectDelay = 10;
        // whether AC functionality should be enabled for datasource connections execution
        internal bool m_bAutoACEnabled;
        // whether TAC is enabled or not.
        internal bool m_bTransactionReplayEnabled;
        // whether to replay in dynamic mode - true -> replay in dynamic mode, false -> replay in static mode.
        internal bool m_bReplayInDynamicMode;
        // Amount of time replay could wait for a planned shutdown event when it is running in dynamic mode.
        internal int m_replayInitiationTimeout = 300;
        // determine what needs to be restored as part of the reconnect process.
        internal ACConstants.StateRestorationType m_stateRestorationType;
        // AC property values
        internal string m_strACPropValues;
    }

}
