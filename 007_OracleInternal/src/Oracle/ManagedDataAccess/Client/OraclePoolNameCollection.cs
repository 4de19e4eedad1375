using System;
using System.Collections.Generic;
using OracleInternal.Common;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// A mapping helper for associating a connection pool name with a password less connection string. 
  /// </summary>
  public sealed class OraclePoolNameCollection
  {
    /// <summary>
    /// Static, so every instance shares one lock and changes to the shared mapping are serialized.
    /// </summary>
    internal static object s_syncObj = new object();

    internal OraclePoolNameCollection()
    {
    }

    /// <summary>
    /// Adds an entry to the connection pool mappings. A connection string that doesn't have a Password User Id or Password can be used to access a specific connection pool 
    /// assuming a similar entry was added earlier.  
    /// </summary>
    /// <param name="poolName">The connection pool name of the associating connection pool entry</param>
    /// <param name="passwordLessConnectionString">The connection string that does not have User Id, Password and other password related information</param>
    /// <remarks>
    /// <para>
    /// <b>Note:</b> The trailing and the leading blanks are trimmed from the provided "poolName" and "passwordLessConnectionString".
    /// </para>
    /// </remarks>
    public void Add(string poolName, string passwordLessConnectionString)
    {
      lock (s_syncObj)
      {
        // The indexer overwrites, so adding the same trimmed connection string again replaces its
        // pool name instead of throwing. A null argument throws before the mapping changes.
        ConfigBaseClass.m_connectionPoolNameMapping[passwordLessConnectionString.Trim()] = poolName.Trim();
      }

      // Tracing runs after the lock is released and writes the arguments untrimmed.
      if (ProviderConfig.m_bTraceLevelPublic)
      {
        Trace.Write(OracleTraceLevel.Public,
                      OracleTraceTag.Config,
                      OracleTraceClassName.OraclePoolNameCollection,
                      OracleTraceFuncName.Add,
                      string.Format(": {0} : {1}", poolName, passwordLessConnectionString));
      }
    }

    /// <summary>
    /// Removes an entry from the connection string pool mapping. 
    /// </summary>
    /// <param name="poolName">The connection pool name</param>
    /// <remarks>
    /// <b>Note:</b> The trailing and the leading blanks are trimmed from the "poolName" provided.
    /// </remarks>
    public void Remove(string poolName)
    {
      lock (s_syncObj)
      {
        // Every entry mapped to this pool name is removed; if none matches, nothing changes. A null argument throws.
        string trimmedPoolName = poolName.Trim();
        List<string> keysToRemove = new List<string>();
        foreach (var key in ConfigBaseClass.m_connectionPoolNameMapping.Keys)
        {
          if (trimmedPoolName.Equals(ConfigBaseClass.m_connectionPoolNameMapping[key]))
            keysToRemove.Add(key.ToString());
        }
        foreach (string key in keysToRemove)
          ConfigBaseClass.m_connectionPoolNameMapping.Remove(key);
      }
      if (ProviderConfig.m_bTraceLevelPublic)
      {
        Trace.Write(OracleTraceLevel.Public,
                      OracleTraceTag.Config,
                      OracleTraceClassName.OraclePoolNameCollection,
                      OracleTraceFuncName.Remove,
                      string.Format(": {0} ", poolName));
      }
    }

  }
}
