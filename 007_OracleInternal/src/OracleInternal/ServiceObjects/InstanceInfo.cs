namespace OracleInternal.ServiceObjects
{
  /// <summary>A database instance of a sharded database and the chunk it serves for the connection's sharding key.</summary>
  internal class InstanceInfo
  {
    internal string InstanceName;
    internal string ChunkName;
    internal int ChunkId;
  }
}
