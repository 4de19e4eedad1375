using System;
using System.Collections.Generic;
using System.Threading;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.ServiceObjects;

namespace OracleInternal.ConnectionPool
{
  /// <summary>
  /// The connections of one pool manager: idle ones wait here to be handed out again; at most
  /// Max Pool Size exist at a time, a request beyond that waits up to Connection Timeout.
  /// </summary>
  internal class OraclePool
  {
    internal OraclePoolManager m_pm;
    readonly Stack<OracleConnectionImpl> m_idle = new Stack<OracleConnectionImpl>();
    int m_total;
    readonly object m_sync = new object();

    // Performance-counter switches (the counters themselves are Windows performance counters).
    internal static bool m_bPerfHardConnectsPerSecond;
    internal static bool m_bPerfNumberOfReclaimedConnections;

    static readonly int[] s_metrics = new int[Enum.GetValues(typeof(OraclePerfParams.CounterIndex)).Length];

    internal OraclePool(OraclePoolManager pm)
    {
      m_pm = pm;
    }

    internal int IdleCount { get { lock (m_sync) return m_idle.Count; } }
    internal int TotalCount { get { lock (m_sync) return m_total; } }

    /// <summary>An idle connection of this pool, or a new one connected with cs.</summary>
    internal OracleConnectionImpl Get(ConnectionString cs, OracleConnection connRefForCriteria)
    {
      int timeout = cs.m_connectionTimeout > 0 ? cs.m_connectionTimeout * 1000 : Timeout.Infinite;
      lock (m_sync)
      {
        while (m_idle.Count == 0 && m_total >= cs.m_maxPoolSize)
        {
          if (!Monitor.Wait(m_sync, timeout))
            throw new OracleException(ResourceStringConstants.CON_POOL_TIMEOUT, string.Empty, string.Empty,
              OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CON_POOL_TIMEOUT));
        }
        if (m_idle.Count > 0)
        {
          OracleConnectionImpl impl = m_idle.Pop();
          impl.m_bPickedFromResourcePool = true;
          impl.m_lastUsedTime = DateTime.Now;
          return impl;
        }
        m_total++;
      }
      OracleConnectionImpl newImpl = new OracleConnectionImpl();
      newImpl.m_pm = m_pm;
      newImpl.m_cp = this;
      try
      {
        newImpl.Connect(cs, true, connRefForCriteria);
      }
      catch
      {
        lock (m_sync)
        {
          m_total--;
          Monitor.Pulse(m_sync);
        }
        throw;
      }
      return newImpl;
    }

    /// <summary>Takes a connection back: it waits for the next Get, or is closed when it may not stay.</summary>
    internal void Put(OracleConnectionImpl impl, OracleConnection connRefForCriteria)
    {
      bool keep = impl.m_bConnected && impl.m_deletionRequestor == DeletionRequestor.None && m_pm.m_cs.m_pooling;
      if (!keep)
      {
        Remove(impl, connRefForCriteria);
        return;
      }
      lock (m_sync)
      {
        impl.m_lastUsedTime = DateTime.Now;
        m_idle.Push(impl);
        Monitor.Pulse(m_sync);
      }
    }

    /// <summary>Closes a connection and lets a waiting request create another.</summary>
    internal void Remove(OracleConnectionImpl impl, OracleConnection connRefForCriteria)
    {
      try
      {
        impl.DisConnect(connRefForCriteria);
      }
      finally
      {
        lock (m_sync)
        {
          m_total--;
          Monitor.Pulse(m_sync);
        }
      }
    }

    /// <summary>Closes the idle connections (ClearPool).</summary>
    internal void Clear()
    {
      List<OracleConnectionImpl> idle;
      lock (m_sync)
      {
        idle = new List<OracleConnectionImpl>(m_idle);
        m_idle.Clear();
      }
      foreach (OracleConnectionImpl impl in idle)
      {
        impl.m_deletionRequestor = DeletionRequestor.ClearPool;
        try { Remove(impl, null); }
        catch (Exception) { }
      }
    }

    internal static void MetricsCounterIncrement(OraclePerfParams.CounterIndex counter, OracleConnectionImpl impl, OraclePool cp)
    {
      Interlocked.Increment(ref s_metrics[(int)counter]);
    }

    internal static void PerformanceCounterIncrement(OraclePerfParams.CounterIndex counter, OracleConnectionImpl impl, OraclePool cp)
    {
      Interlocked.Increment(ref s_metrics[(int)counter]);
    }

    internal static int GetMetricsCounter(OraclePerfParams.CounterIndex counter)
    {
      return s_metrics[(int)counter];
    }
  }
}
