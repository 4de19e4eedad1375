namespace OracleInternal.Sharding
{
 /// <summary>
 /// Indicates the sharding algorithm used for a sharding configuration.  
 /// </summary>
  internal enum ShardingType { NONE,
      /// <summary>
      /// NONE, declared just above, takes 0 and is the default. HASH, LIST and RANGE follow as 1 to
      /// 3.
      /// </summary>
      HASH,
      LIST,
      RANGE      };
}
