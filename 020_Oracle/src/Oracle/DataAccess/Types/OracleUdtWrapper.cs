using System;
namespace Oracle.DataAccess.Types;

/// <summary>
/// A value of a user-defined type as the developer tools show it: its text.
/// </summary>
public sealed class OracleUdtWrapper
{
    #region Private variables declaration
    private string m_text;
    #endregion

    internal OracleUdtWrapper(string text)
    {
        m_text = text ?? String.Empty;
    }

    /// <summary>
    /// The value as text, for example SCOTT.ADDRESS('Main St', 10).
    /// </summary>
    public override string ToString()
    {
        return m_text;
    }
}
