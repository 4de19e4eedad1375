namespace OracleInternal.ConnectionPool
{
  /// <summary>
  /// Describes how many connections to remove for one service and instance combination.
  /// </summary>
  internal class UnPopulatePoolArgs
  {
    internal string m_instanceName; // string version of the hostname and instancename
    internal int  m_decrementCount; // the number of conncurrent connections being UNPOPULATED
    internal string m_serviceName;
    /// <summary>
    /// When this is true, the removal may go below the minimum pool size; it defaults to false.
    /// </summary>
    internal bool m_ignoreMinPoolSize; // For RAC5, if we are being service drained, RAC5 will ask to rebalance the min pool as well.
    //For ConnectionPool, however we do not want to rebalance that, so added this flag

    public UnPopulatePoolArgs(string serviceName, string instanceName, int decrementCount, bool ignoreMinPoolSize = false)
    {
     m_serviceName = serviceName;
     m_instanceName = instanceName;  
     m_decrementCount = decrementCount;
     m_ignoreMinPoolSize = ignoreMinPoolSize;

    }
  }

}
