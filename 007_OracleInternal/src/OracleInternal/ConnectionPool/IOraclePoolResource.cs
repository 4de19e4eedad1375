/*
 * Contract for a pooled resource that connects, attaches or detaches a server process, and
 * disconnects; each connect overload takes the same connection string, session and criteria
 * arguments, so implementers can share one code path.
 */
using System.Threading.Tasks;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.ConnectionPool
{
  internal interface IOraclePoolResource
  {
    /// <summary>
    /// bAsync defaults to false here too, so callers must pass it to request asynchronous
    /// behaviour.
    /// </summary>
    ValueTask ConnectAsync (ConnectionString cs,
      bool bOpenEndUserSession, OracleConnection connRefForCriteria, string instanceName = null, bool bAsync=false);

    void Connect (ConnectionString cs,
    bool bOpenEndUserSession, OracleConnection connRefForCriteria, string instanceName = null, bool bAsync=false);

    /// <summary>
    /// s2cSessionFlags is passed by ref, so an implementation can hand back updated flags.
    /// </summary>
    void AttachServerProcess (long sessionFlags, bool bUseDRCPMultiTag, ref long s2cSessionFlags);

    void DetachServerProcess (string drcpTagName, bool bUseDRCPMultiTag);

    void DisConnect (OracleConnection connRefForCriteria);

  }//Interface IOraclePoolResource
}
