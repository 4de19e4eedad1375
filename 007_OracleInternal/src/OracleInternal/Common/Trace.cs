/*
 * Formats one trace line per call when the call's level is enabled, and appends it under a shared
 * lock either to a per-process trace file or to the standard error.
 */
using System;
using System.IO;
using System.Text;

namespace OracleInternal.Common
{
  /// <summary>
  /// Writes trace lines (time, thread, level, tag, class::function, text) to the trace file named by
  /// OracleConfiguration.TraceFileLocation, or to the standard error when none is set.
  /// </summary>
  internal static partial class Trace
  {
    static readonly object s_lock = new object();
    internal static string s_traceFileLocation;

    internal static void Write(OracleTraceLevel level, OracleTraceTag tag, OracleTraceClassName className,
      OracleTraceFuncName funcName, params string[] text)
    {
      Write(level, tag, className, funcName, null, text);
    }

    internal static void Write(OracleTraceLevel level, OracleTraceTag tag, OracleTraceClassName className,
      OracleTraceFuncName funcName, object traceObj, params string[] text)
    {
      // The level is a bit flag tested against the configured mask, so a call whose bit is clear
      // returns before any formatting work is done.
      if ((ProviderConfig.m_traceLevel & (int)level) == 0)
        return;
      StringBuilder sb = new StringBuilder();
      sb.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffffff")).Append(' ')
        .Append(System.Threading.Thread.CurrentThread.ManagedThreadId).Append(' ')
        .Append(level).Append(" (").Append(tag).Append(") ")
        .Append(className).Append("::").Append(funcName).Append("()");
      if (traceObj != null)
        sb.Append(' ').Append(traceObj);
      if (text != null)
        foreach (string s in text)
          sb.Append(' ').Append(s);
      // The lock serializes writers, so lines from different threads never interleave and only one
      // thread appends to the file at a time.
      lock (s_lock)
      {
        // The file is named after the process id inside the TraceFileLocation directory, e.g.
        // "MELTALIN_4242.trc", and it is reopened and appended to for every line.
        if (string.IsNullOrEmpty(s_traceFileLocation))
          Console.Error.WriteLine(sb.ToString());
        else
          File.AppendAllText(Path.Combine(s_traceFileLocation, "MELTALIN_" +
            System.Diagnostics.Process.GetCurrentProcess().Id + ".trc"), sb.ToString() + Environment.NewLine);
      }
    }
  }
}
