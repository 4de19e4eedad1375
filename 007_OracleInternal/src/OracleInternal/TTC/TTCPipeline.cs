/*
 * Writes the piggyback function that opens a pipelined block: after the function header it
 * marshals mode, operations and flags as three UB4 values, in that order.
 */
namespace OracleInternal.TTC
{
  /// <summary>The piggyback that opens a pipelined block of calls.</summary>
  internal class TTCPipeline : TTCFunction
  {
    internal TTCPipeline(MarshallingEngine mEngine)
      : base(mEngine, 199, 0)
    {
      m_ttcCode = TTIPFN;
    }

    internal void AddAsPiggybackBlock(long mode, long operations, long flags)
    {
      WriteFunctionHeader();
      m_marshallingEngine.MarshalUB4(mode);
      m_marshallingEngine.MarshalUB4(operations);
      m_marshallingEngine.MarshalUB4(flags);
    }
  }
}
