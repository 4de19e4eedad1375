/*
 * Writes driver trace text to System.Diagnostics.Trace, but only while
 * ConfigBaseClass.m_TraceLevel is not Off. OraTrace writes raw lines with no line end added.
 * MELTALINTrace writes one formatted line per call and can also be switched on by its own
 * m_TraceLevel flag.
 */
using System;
using System.Diagnostics;
using Oracle.DataAccess.Client;

namespace OracleInternal.Common
{
  internal enum OracleTraceLevel
  {
    None = 0x00000000,
    Public = 0x00000001,
    Private = 0x00000002,
    Network = 0x00000004,
    Secure = 0x00000008,
    Config = 0x10000000
  }

  [Flags]
  internal enum OracleTraceTag : long
  {
    None = 0x0,
    Entry = 0x1,
    Exit = 0x2,
    Error = 0x4,
    Basic = 0x8,
    SQL = 0x10,
    CP = 0x20,
    MTS = 0x40,
    MELTALIN_LIFECYCLE = 0x80,
    Version = 0x100
  }

  /// <summary>Trace output of the driver, written when ConfigBaseClass.m_TraceLevel is on.</summary>
  internal class OraTrace
  {
    internal static void Trace(uint level, params string[] lines)
    {
      // Off is 0, so any configured level (Public, Private or Network) lets the lines through; the
      // level argument does not change that.
      if (ConfigBaseClass.m_TraceLevel == 0)
        return;
      // Trace.Write adds no line end, so callers that want one include it, as TraceExceptionInfo
      // does with "\n".
      foreach (string line in lines)
        System.Diagnostics.Trace.Write(line);
    }

    internal static void Trace(uint level, string line)
    {
      // The array argument matches only the params overload, so this call does not come back here.
      Trace(level, new string[] { line });
    }

    internal static void TraceExceptionInfo(Exception e)
    {
      Trace(MELTALINTrace.PUBNAMVERBEG, e.ToString() + "\n");
    }
  }

  internal static class MELTALINTrace
  {
    internal const uint PUBNAMVERBEG = 1;
    internal static bool m_TraceLevel = false;

    internal static void Write(OracleTraceLevel level, OracleTraceTag tag, OracleTraceClassName className, OracleTraceFuncName funcName, string text = null)
    {
      // Either gate is enough: a configured level other than Off, or m_TraceLevel set on this
      // class.
      if (ConfigBaseClass.m_TraceLevel == 0 && !m_TraceLevel)
        return;
      // Example: Public with Entry|Exit gives "Public Entry, Exit C::F() text"; a null text leaves
      // the line ending in a space.
      System.Diagnostics.Trace.WriteLine(String.Format("{0} {1} {2}::{3}() {4}", level, tag, className, funcName, text));
    }

    /// <summary>Connection pool information for a trace line.</summary>
    internal static string GetCPInfo(object conImpl, object a, object b, object c, bool d, bool e)
    {
      // A session whose hash code is 42 gives "(implid=42)"; a null one gives an empty string.
      return conImpl == null ? String.Empty : "(implid=" + conImpl.GetHashCode() + ")";
    }
  }

  /// <summary>Start-up of the driver; the native client library is the OraOps assembly.</summary>
  internal static class OracleInit
  {
    internal static bool bSetDllDirectoryInvoked = false;

    internal static void Initialize()
    {
      bSetDllDirectoryInvoked = true;
    }
  }
}
