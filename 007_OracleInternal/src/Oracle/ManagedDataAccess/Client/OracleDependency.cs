using System;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// A change-notification registration for the results of a command; OnChange is raised when
  /// their data changes. The database stand-in sends no change notifications.
  /// </summary>
  public sealed class OracleDependency
  {
    readonly Guid m_id = Guid.NewGuid();
    internal OracleCommand m_command;
    internal bool m_bIsNotifiedOnce;
    internal long m_timeout;
    internal bool m_bIsPersistent;

    public OracleDependency(OracleCommand cmd, bool isNotifiedOnce, long timeout, bool isPersistent)
    {
      if (cmd == null)
        throw new ArgumentNullException("cmd");
      m_bIsNotifiedOnce = isNotifiedOnce;
      m_timeout = timeout;
      m_bIsPersistent = isPersistent;
      m_command = cmd;
    }

    public string Id { get { return m_id.ToString(); } }

    public event OnChangeEventHandler OnChange;
  }
}
