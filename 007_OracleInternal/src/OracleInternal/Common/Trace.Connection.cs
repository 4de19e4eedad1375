/*
 * Builds the bracketed pool description that trace lines carry for a connection, adding only the
 * parts whose values are present.
 */
using OracleInternal.ServiceObjects;

namespace OracleInternal.Common
{
  internal static partial class Trace
  {
    /// <summary>The pool information of a connection's session for its trace lines.</summary>
    internal static string GetCPInfo(OracleConnectionImpl connImpl, object cp, string instanceName, string operation,
      bool bPmInfo = false, bool bPoolInfo = false, string[] shardInstances = null, bool bDetail = false)
    {
      if (connImpl == null)
        return "(cp=none)";
      // The hash code tells implementations apart in the trace; with instance "db1", operation
      // "get" and no pool, the result is "(implid=<hash>)(inst=db1)(op=get)".
      string s = "(implid=" + connImpl.GetHashCode() + ")";
      if (connImpl.m_cp != null)
        s += "(idle=" + connImpl.m_cp.IdleCount + ")(total=" + connImpl.m_cp.TotalCount + ")";
      if (instanceName != null)
        s += "(inst=" + instanceName + ")";
      if (operation != null)
        s += "(op=" + operation + ")";
      if (shardInstances != null)
        s += "(shards=" + string.Join(",", shardInstances) + ")";
      return s;
    }
  }
}
