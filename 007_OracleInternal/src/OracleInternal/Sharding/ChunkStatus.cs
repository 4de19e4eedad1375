namespace OracleInternal.Sharding
{
 /// <summary>
 /// Indicates the status of a chunk. 
 /// </summary>
  public enum ChunkStatus {
    /// <summary>
    /// The chunk has availability for both READ and WRITE
    /// </summary>
    Up,
    /// <summary>
    /// The chunk is only available for READ operations only
    /// </summary>
    ReadOnly,
    /// <summary>
    /// The chunk is NOT available for any operations
    /// </summary>
    Down };
}
