using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.ServiceObjects;

namespace OracleInternal.ConnectionPool
{
  /// <summary>
  /// Hands out connections: finds (or creates) the pool manager of the connection string's pool
  /// key and takes a connection from its pool; a connection string with Pooling=false gets a
  /// connection of its own, closed again when it is put back.
  /// </summary>
  internal static class OracleConnectionDispenser<PM, CP, PR>
    where PM : OraclePoolManager
    where CP : OraclePool
    where PR : OracleConnectionImpl
  {
    static readonly Dictionary<string, OraclePoolManager> s_pms = new Dictionary<string, OraclePoolManager>();

    internal static ValueTask<OracleConnectionImpl> GetAsync(ConnectionString cs, OraclePoolManager pm, ConnectionString pmCS,
      OracleOpaqueString opaquePassw, OracleOpaqueString opaqueProxyPassw, OracleConnection proxy, bool bAsync)
    {
      if (pm == null)
        pm = GetPoolManager(cs, pmCS);
      OracleConnectionImpl impl = pm.m_pool.Get(pm.m_cs, proxy);
      return new ValueTask<OracleConnectionImpl>(impl);
    }

    /// <summary>Gives a connection back to its pool.</summary>
    internal static void Put(OracleConnectionImpl impl, OracleConnection proxy)
    {
      impl.m_pm.m_pool.Put(impl, proxy);
    }

    /// <summary>Closes the idle connections of the pool manager of cs.</summary>
    internal static void ClearPool(ConnectionString cs)
    {
      OraclePoolManager pm;
      lock (s_pms)
        if (!s_pms.TryGetValue(PoolKey(cs), out pm))
          return;
      pm.m_pool.Clear();
    }

    static OraclePoolManager GetPoolManager(ConnectionString cs, ConnectionString pmCS)
    {
      if (!cs.m_pooling)
        return new OraclePoolManager(cs);
      string key = PoolKey(cs);
      lock (s_pms)
      {
        OraclePoolManager pm;
        if (!s_pms.TryGetValue(key, out pm))
        {
          pm = new OraclePoolManager(pmCS ?? cs);
          s_pms[key] = pm;
        }
        cs.m_pm = pm;
        return pm;
      }
    }

    static string PoolKey(ConnectionString cs)
    {
      return cs.m_conPoolKey != null ? cs.m_conPoolKey.ToString() : cs.m_compString;
    }

    internal static string Dump()
    {
      StringBuilder sb = new StringBuilder();
      lock (s_pms)
        foreach (KeyValuePair<string, OraclePoolManager> kv in s_pms)
          sb.Append("(pm=").Append(kv.Value.GetHashCode()).Append(")(total=").Append(kv.Value.m_pool.TotalCount)
            .Append(")(idle=").Append(kv.Value.m_pool.IdleCount).Append(')');
      return sb.ToString();
    }

    internal static string Dump(string txnid)
    {
      return Dump();
    }
  }
}
