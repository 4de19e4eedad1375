namespace OracleInternal.ConnectionPool
{
  internal enum ComparisonType
  {
    Default,
    UserId,
    Passw,
    ProxyPassw,
    WalletPassw
  }

  /// <summary>
  /// The byte base keeps the value to one byte. Unknown (0) is the default.
  /// </summary>
  internal enum ConnectionPoolType : byte
  {
    Unknown = 0,
    OCP = 1,
    CCP = 2
  }
  /// <summary>
  /// This internal enum is used to specify to a poolitem
  /// where its deletion originated. This enumeration is
  /// mainly used in Deactivate method of poolitem to properly
  /// handle pool management.
  /// </summary>
  internal enum DeletionRequestor
  {
    /// <summary>
    /// None is 0. The other requestors are numbered implicitly from 1 in declaration order.
    /// </summary>
    None = 0,
    ClearPool,
    ConnectionLifetime,
    PoolRegulator,
    HA,
    Put
  }

  internal enum PoolManagerDispenseType
  {
    RoundRobin = 0,
    RLB = 1,
    DistribTransNodeAffnity = 2
  }

  internal enum RLBFlag
  {
    GOOD = 0,
    BLOCKED = 1,
    VIOLATING = 2,
    NO_DATA = 3,
    UNKNOWN = 4
  }
}
