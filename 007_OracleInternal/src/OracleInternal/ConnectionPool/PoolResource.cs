using System;
using System.Threading.Tasks;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;

namespace OracleInternal.ConnectionPool
{
  /// <summary>
  /// A resource the pool hands out (the base of OracleConnectionImpl): the pool manager and pool it
  /// belongs to, the connection string it was opened with, and its life in the pool.
  /// </summary>
  internal abstract class PoolResource<PM, CP, PR> : IOraclePoolResource
    where PM : class
    where CP : class
    where PR : PoolResource<PM, CP, PR>
  {
    internal PM m_pm;
    internal CP m_cp;
    internal ConnectionString m_cs;
    internal DateTime m_creationTime = DateTime.Now;
    internal DateTime m_lastUsedTime = DateTime.Now;
    internal bool m_bPickedFromResourcePool;
    internal DeletionRequestor m_deletionRequestor = DeletionRequestor.None;
    internal bool m_bConnected;

    static int s_lastId;
    internal readonly int m_id = System.Threading.Interlocked.Increment(ref s_lastId);

    /// <summary>Written in the trace lines of this resource.</summary>
    internal object TraceObj { get { return "(implid=" + m_id + ")"; } }

    /// <summary>True until the resource has been handed out once.</summary>
    internal bool IsNewConnection
    {
      get { return !m_bPickedFromResourcePool; }
    }

    public abstract void Connect(ConnectionString cs, bool bOpenEndUserSession, OracleConnection connRefForCriteria,
      string instanceName = null, bool bAsync = false);

    public virtual ValueTask ConnectAsync(ConnectionString cs, bool bOpenEndUserSession, OracleConnection connRefForCriteria,
      string instanceName = null, bool bAsync = false)
    {
      Connect(cs, bOpenEndUserSession, connRefForCriteria, instanceName, bAsync);
      return default(ValueTask);
    }

    public abstract void AttachServerProcess(long sessionFlags, bool bUseDRCPMultiTag, ref long s2cSessionFlags);

    public abstract void DetachServerProcess(string drcpTagName, bool bUseDRCPMultiTag);

    public abstract void DisConnect(OracleConnection connRefForCriteria);

    /// <summary>Whether the server still answers on this resource.</summary>
    internal abstract Task<bool> PingServerAsync(int socketTimeoutInMilliSeconds = 0x0);
  }
}
