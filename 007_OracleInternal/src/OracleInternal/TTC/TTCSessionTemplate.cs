namespace OracleInternal.TTC
{
  /// <summary>The session state an application hands over to be restored on another session.</summary>
  internal class DatabaseSessionState
  {
    internal byte[] m_template;
  }

  /// <summary>The piggyback that sends a session state template.</summary>
  internal class TTCSessionTemplate : TTCFunction
  {
    internal TTCSessionTemplate(MarshallingEngine mEngine)
      : base(mEngine, 178, 0)
    {
      m_ttcCode = TTIPFN;
    }

    internal void Write(DatabaseSessionState state)
    {
      WriteFunctionHeader();
      m_marshallingEngine.MarshalDALC(state.m_template);
    }
  }
}
