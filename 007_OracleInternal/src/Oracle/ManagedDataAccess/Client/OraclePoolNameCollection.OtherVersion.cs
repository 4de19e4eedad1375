using System;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;

#nullable enable
namespace Oracle.ManagedDataAccess.Client
{
  ///<summary>
  /// Encapsulates access to Pool name configurations
  ///</summary>
  public sealed class OraclePoolNameCollection
  {
    internal OraclePoolNameCollection()
    { }

    /// <summary>
    /// Static, so every instance serializes its edits to the shared static mapping through this one
    /// lock.
    /// </summary>
    internal static object s_syncObj = new object();

    /// <summary>
    /// Adds a poolname and its con string to the PoolNameMapping.
    /// Replaces the pool name if the con string is already mapped. Does not change AppConfig.
    /// </summary>
    public void Add(string poolName, string passwordLessConnectionString)
    {
      lock (s_syncObj)
      {
        // Key and value are trimmed, so connection strings differing only in outer whitespace
        // share one entry, and the indexer overwrites any earlier name. A null argument throws
        // from Trim before the mapping changes.
        ConfigBaseClass.m_connectionPoolNameMapping[passwordLessConnectionString.Trim()] = poolName.Trim();
      }

      // Tracing runs outside the lock and logs the untrimmed arguments.
      if (ProviderConfig.m_bTraceLevelPublic)
      {
        Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Config, OracleTraceClassName.OraclePoolNameCollection,
                OracleTraceFuncName.Add,
                String.Format(": {0} : {1}", poolName, passwordLessConnectionString));
      }
    }

    /// <summary>
    /// Removes a pool name from the PoolNameMapping config section in memory
    /// Does not change AppConfig.
    /// </summary>
    public void Remove(string poolName)
    {
      lock (s_syncObj)
      {
        // A null name throws from Trim before anything is removed.
        ConfigBaseClass.m_connectionPoolNameMapping.Remove(poolName.Trim());
      }
      if (ProviderConfig.m_bTraceLevelPublic)
      {
        Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Config, OracleTraceClassName.OraclePoolNameCollection,
               OracleTraceFuncName.Remove, String.Format(": {0} ", poolName));
      }
    }
  }// class OraclePoolNameCollection
}// namespace Oracle.ManagedDataAccess.Client
