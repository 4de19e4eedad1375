using System;
using OracleInternal.Common;

namespace OracleInternal.TTC
{
  /// <summary>
  /// The base of the TTC functions: the function code and sequence number of the message, the
  /// marshalling engine it is written through, and the message header.
  /// </summary>
  internal class TTCFunction
  {
    // Function codes.
    internal const byte OXSCTX = 210;

    // The TTC message codes: a function call, and a piggyback call sent ahead of the next function.
    internal const byte TTIFUN = 3;
    internal const byte TTIPFN = 17;

    internal MarshallingEngine m_marshallingEngine;
    internal byte m_functionCode;
    internal byte m_sequenceNumber;
    internal byte m_ttcCode = TTIFUN;

    internal TTCFunction(MarshallingEngine mEngine, byte functionCode, byte sequenceNumber)
    {
      m_marshallingEngine = mEngine;
      m_functionCode = functionCode;
      m_sequenceNumber = sequenceNumber;
    }

    internal TTCFunction(MarshallingEngine mEngine)
    {
      m_marshallingEngine = mEngine;
    }

    /// <summary>Binds the function to the marshalling engine of a new session of the connection.</summary>
    internal virtual void ReInit(MarshallingEngine mEngine)
    {
      m_marshallingEngine = mEngine;
    }

    /// <summary>The header of the message: its TTC code, function code and sequence number.</summary>
    internal void WriteFunctionHeader()
    {
      m_marshallingEngine.MarshalUB1(m_ttcCode);
      m_marshallingEngine.MarshalUB1(m_functionCode);
      m_marshallingEngine.MarshalUB1(m_sequenceNumber);
    }
  }
}
