using System;

namespace AlnoDex
{
  /// <summary>
  /// Trace settings of the CLR external-procedure host, taken from the environment
  /// (ORACLR_TRACE_LEVEL, ORACLR_PROVIDER_NULL). Level 0 is off; messages of enabled levels go to
  /// standard error.
  /// </summary>
  internal static class OraClrTrace
  {
    internal const uint TraceLevel1 = 0x00000001;
    internal const uint TRACE_LEVEL_FUNCTION_CALL = 0x00000001;

    internal static uint m_TraceLevel;

    /// <summary>
    /// TRUE when a database NULL handed to a parameter of a provider type is given to the method as
    /// that type's Null rather than as null.
    /// </summary>
    internal static uint m_providerNull;

    static OraClrTrace()
    {
      uint.TryParse(Environment.GetEnvironmentVariable("ORACLR_TRACE_LEVEL"), out m_TraceLevel);
      uint.TryParse(Environment.GetEnvironmentVariable("ORACLR_PROVIDER_NULL"), out m_providerNull);
    }

    internal static void Trace(uint level, params string[] messages)
    {
      if ((m_TraceLevel & level) == 0)
        return;

      foreach (string message in messages)
        Console.Error.Write(message);
    }
  }
}
