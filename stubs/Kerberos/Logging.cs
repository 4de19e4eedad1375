// Stand-in for Kerberos.NET's delegate logger (Kerberos.NET.Logging): an ILoggerFactory whose
// loggers hand every entry to one delegate.
using System;
using Microsoft.Extensions.Logging;

namespace Kerberos.NET.Logging
{
  /// <summary>
  /// Builds loggers that forward every entry, with its category, the last scope state, the raw
  /// state and the formatted text, to one delegate; logging is enabled at every level.
  /// </summary>
  public delegate void KerberosLogDelegate(LogLevel level, string categoryName, EventId eventId,
    object scopeState, object logState, Exception exception, string log);

  public class KerberosDelegateLogger : ILoggerFactory
  {
    readonly KerberosLogDelegate m_log;

    public KerberosDelegateLogger(KerberosLogDelegate log)
    {
      m_log = log;
    }

    public void AddProvider(ILoggerProvider provider) { }

    public ILogger CreateLogger(string categoryName) => new DelegateLogger(m_log, categoryName);

    public void Dispose() { }

    sealed class DelegateLogger : ILogger
    {
      readonly KerberosLogDelegate m_log;
      readonly string m_category;
      object m_scope;

      public DelegateLogger(KerberosLogDelegate log, string category)
      {
        m_log = log;
        m_category = category;
      }

      public IDisposable BeginScope<TState>(TState state)
      {
        m_scope = state;
        return null;
      }

      public bool IsEnabled(LogLevel logLevel) => true;

      public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
      {
        m_log(logLevel, m_category, eventId, m_scope, state, exception, formatter(state, exception));
      }
    }
  }
}
