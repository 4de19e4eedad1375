using System.Threading.Tasks;

namespace OracleInternal.TTC
{
  /// <summary>The ping function: a round trip that only asks whether the server is there.</summary>
  internal class TTCOPing : TTCFunction
  {
    internal TTCOPing(MarshallingEngine mEngine)
      : base(mEngine, 147, 0)
    {
    }

    internal void Write()
    {
      WriteFunctionHeader();
    }

    /// <summary>Makes the round trip; a server that does not answer leaves its error in TTCErrorObject.</summary>
    internal Task ReadResponseAsync()
    {
      m_marshallingEngine.TTCErrorObject.Initialize();
      try
      {
        m_marshallingEngine.m_oracleCommunication.Ping();
      }
      catch (Oracle.ManagedDataAccess.Client.OracleException e)
      {
        m_marshallingEngine.TTCErrorObject.ErrorCode = e.Number;
        m_marshallingEngine.TTCErrorObject.ErrorMessage = e.Message;
      }
      return Task.CompletedTask;
    }
  }
}
