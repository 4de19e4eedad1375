/*
 * Keeps the trace level and splits it into one flag for each OracleTraceLevel bit, so tracing
 * checks can read a bool instead of masking each time.
 */
using System;

namespace OracleInternal.Common
{
  /// <summary>
  /// Provider-wide settings read once: the trace level (OracleConfiguration.TraceLevel) decides
  /// which Trace.Write calls are made.
  /// </summary>
  internal static partial class ProviderConfig
  {
    internal static int m_traceLevel;
    internal static bool m_bTraceLevelPublic;
    internal static bool m_bTraceLevelPrivate;
    internal static bool m_bTraceLevelNetwork;
    internal static bool m_bTraceLevelSecure;

    /// <summary>
    /// Each flag is set when its bit appears in traceLevel, so one value can turn on several levels
    /// at once. Zero clears every flag.
    /// </summary>
    internal static void SetTraceLevel(int traceLevel)
    {
      m_traceLevel = traceLevel;
      m_bTraceLevelPublic = (traceLevel & (int)OracleTraceLevel.Public) != 0;
      m_bTraceLevelPrivate = (traceLevel & (int)OracleTraceLevel.Private) != 0;
      m_bTraceLevelNetwork = (traceLevel & (int)OracleTraceLevel.Network) != 0;
      m_bTraceLevelSecure = (traceLevel & (int)OracleTraceLevel.Secure) != 0;
    }
  }
}
