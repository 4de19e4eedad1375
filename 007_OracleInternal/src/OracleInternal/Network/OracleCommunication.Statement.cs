using OracleServer.Managed;

namespace OracleInternal.Network
{
  /// <summary>
  /// The statement messages (execute, fetch, close cursor) reach the server session's cursors
  /// through this link.
  /// </summary>
  internal partial class OracleCommunication
  {
    internal ServerSession Session { get { return m_session; } }

    /// <summary>The data source named in errors of this session.</summary>
    internal string DataSource { get { return m_connectionOption == null ? string.Empty : m_connectionOption.Host; } }
  }
}
