namespace OracleInternal.TTC
{
  /// <summary>The function that attaches a pooled server process (DRCP) to the session.</summary>
  internal class TTCSessionGet : TTCFunction
  {
    internal TTCSessionGet(MarshallingEngine mEngine)
      : base(mEngine, 162, 0)
    {
    }
  }
}
