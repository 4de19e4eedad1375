/*
 * Sends one namespace's session key/value pairs as a piggyback function. WriteMessage writes the
 * function header, the namespace name and the pair count as a UB4, then each key followed by its
 * value, in the order the dictionary enumerates them.
 */
using System.Collections.Generic;

namespace OracleInternal.TTC
{
  /// <summary>A namespace of session key/value pairs (ORA$HA, CLIENTCONTEXT, ...).</summary>
  internal class NameSpace
  {
    internal string m_name;
    internal Dictionary<string, string> m_keyValues = new Dictionary<string, string>();

    internal NameSpace(string name)
    {
      m_name = name;
    }
  }

  /// <summary>The piggyback that sends the key/value pairs of a namespace.</summary>
  internal class TTCOkeyVal : TTCFunction
  {
    internal TTCOkeyVal(MarshallingEngine mEngine)
      : base(mEngine, 154, 0)
    {
      m_ttcCode = TTIPFN;
    }

    internal void WriteMessage(NameSpace ns)
    {
      WriteFunctionHeader();
      MarshalString(ns.m_name);
      m_marshallingEngine.MarshalUB4(ns.m_keyValues.Count);
      foreach (KeyValuePair<string, string> kv in ns.m_keyValues)
      {
        MarshalString(kv.Key);
        MarshalString(kv.Value);
      }
    }

    void MarshalString(string s)
    {
      // Strings go through the database character set converter; a null name or value is
      // marshalled as a null DALC instead of being converted.
      m_marshallingEngine.MarshalDALC(s == null ? null
        : m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(s, 0, s.Length));
    }
  }
}
