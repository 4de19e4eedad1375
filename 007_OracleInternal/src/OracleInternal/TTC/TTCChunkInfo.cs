namespace OracleInternal.TTC
{
  /// <summary>The piggyback with the sharding key, super sharding key and chunk the session works on.</summary>
  internal class TTCChunkInfo : TTCFunction
  {
    internal TTCChunkInfo(MarshallingEngine mEngine)
      : base(mEngine, 190, 0)
    {
      m_ttcCode = TTIPFN;
    }

    internal void AddAsPiggyback(string shardingKey, string superShardingKey, string chunkName)
    {
      WriteFunctionHeader();
      MarshalString(shardingKey);
      MarshalString(superShardingKey);
      MarshalString(chunkName);
    }

    void MarshalString(string s)
    {
      m_marshallingEngine.MarshalDALC(s == null ? null
        : m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(s, 0, s.Length));
    }
  }
}
