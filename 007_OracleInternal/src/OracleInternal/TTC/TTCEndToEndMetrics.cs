namespace OracleInternal.TTC
{
  /// <summary>
  /// The piggyback with the end-to-end metrics of the session (action, client info, client id, DB
  /// operation, module, ...): each modified value travels with the next call.
  /// </summary>
  internal class TTCEndToEndMetrics : TTCFunction
  {
    internal TTCEndToEndMetrics(MarshallingEngine mEngine)
      : base(mEngine, 163, 0)
    {
      m_ttcCode = TTIPFN;
    }

    internal void Write(string[] metrics, bool[] modified)
    {
      WriteFunctionHeader();
      int n = metrics.Length < modified.Length ? metrics.Length : modified.Length;
      for (int i = 0; i < n; i++)
      {
        if (!modified[i])
        {
          m_marshallingEngine.MarshalNullPointer();
          continue;
        }
        m_marshallingEngine.MarshalPointer();
        byte[] value = metrics[i] == null ? null
          : m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(metrics[i], 0, metrics[i].Length);
        m_marshallingEngine.MarshalDALC(value);
      }
    }
  }
}
