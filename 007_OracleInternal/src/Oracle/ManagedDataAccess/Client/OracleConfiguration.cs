using System;
using System.Collections.Generic;
using OracleInternal.Common;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>
  /// Provider-wide settings an application makes in code before it opens connections: tracing and
  /// which configuration providers (connection strings from a cloud or file store) may be used.
  /// </summary>
  public static partial class OracleConfiguration
  {
    internal static readonly object s_syncObj = new object();

    /// <summary>The driver's awaits do not return to the caller's context.</summary>
    internal static bool bConfigureAwait = false;

    /// <summary>OpenTelemetry spans of the database calls for connections that set nothing of their own.</summary>
    public static bool OpenTelemetryTracing { get; set; }

    // Every provider is enabled unless the application narrows the set.
    internal static HashSet<UrlProviderType> m_enabledConfigProviders = new HashSet<UrlProviderType>(
      (UrlProviderType[])Enum.GetValues(typeof(UrlProviderType)));

    /// <summary>The trace level: OR-ed OracleTraceLevel bits (0 = off).</summary>
    public static int TraceLevel
    {
      get { return ProviderConfig.m_traceLevel; }
      set { ProviderConfig.SetTraceLevel(value); }
    }

    /// <summary>The folder trace files are written to (standard error when not set).</summary>
    public static string TraceFileLocation
    {
      get { return Trace.s_traceFileLocation; }
      set { Trace.s_traceFileLocation = value; }
    }

    internal static bool IsConfigProviderEnabled(UrlProviderType providerType)
    {
      lock (s_syncObj)
        return m_enabledConfigProviders.Contains(providerType);
    }
  }
}
