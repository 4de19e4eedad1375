using System;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// The error of one statement of a grant or revoke operation: the statement and the error the
  /// database gave for it.
  /// </summary>
  public class GrantRevokeError
  {
    private string m_statement;
    private Exception m_error;

    internal GrantRevokeError(string statement, Exception error)
    {
      m_statement = statement;
      m_error = error;
    }

    /// <summary>
    /// The grant or revoke statement that failed.
    /// </summary>
    public string Statement
    {
      get { return m_statement; }
    }

    /// <summary>
    /// The error raised for the statement.
    /// </summary>
    public Exception Error
    {
      get { return m_error; }
    }
  }
}
