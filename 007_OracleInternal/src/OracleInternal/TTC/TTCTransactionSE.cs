namespace OracleInternal.TTC
{
  /// <summary>The transaction start/end function of distributed transaction branches.</summary>
  internal class TTCTransactionSE : TTCFunction
  {
    internal TTCTransactionSE(MarshallingEngine mEngine)
      : base(mEngine, 103, 0)
    {
    }
  }
}
