/*
 * Carries one reported error or warning as public read-only properties over internal fields that
 * the provider fills in. Source is always set to a fixed provider string, and ToString returns
 * only the message.
 */
using System;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>One error or warning the database or the provider reported.</summary>
  public sealed class OracleError
  {
    internal int m_number;
    internal string m_message;
    internal string m_source;
    internal string m_procedure;
    internal string m_dataSource;
    /// <summary>
    /// -1 means the error is not tied to an array-bind row; only the five-argument constructor sets
    /// a row index.
    /// </summary>
    internal int m_arrayBindIndex = -1;

    internal OracleError(int number, string dataSource, string procedure, string message)
    {
      m_number = number;
      m_dataSource = dataSource;
      m_procedure = procedure;
      m_message = message;
      m_source = "Oracle Data Provider for .NET, Managed Driver";
    }

    internal OracleError(int number, string dataSource, string procedure, string message, int arrayBindIndex)
      : this(number, dataSource, procedure, message)
    {
      m_arrayBindIndex = arrayBindIndex;
    }

    public int Number { get { return m_number; } }
    public string Message { get { return m_message; } }
    public string Source { get { return m_source; } }
    public string Procedure { get { return m_procedure; } }
    public string DataSource { get { return m_dataSource; } }
    public int ArrayBindIndex { get { return m_arrayBindIndex; } }

    public override string ToString() { return m_message; }
  }
}
