namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// What a connection negotiated with a server (protocol, character sets, conversion flags,
  /// capabilities), kept under a key so the next connection to it can skip the negotiation.
  /// </summary>
  internal class ConnectionCookie
  {
    internal string m_cookieKey;
    internal byte m_serverProtocol;
    internal string m_protocolServerString;
    internal short m_serverCharSet;
    internal short m_serverNCharSet;
    internal byte m_serverFlags;
    internal byte[] m_serverCompiletimeCapabilities;
    internal byte[] m_serverRuntimeCapabilities;
  }
}
