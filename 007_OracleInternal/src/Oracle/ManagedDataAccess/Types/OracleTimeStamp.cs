/*
 * Wraps a DateTime exactly as given, with its fraction and Kind, plus a flag that only the
 * constructor sets. Default and Null are therefore null, and Value throws for them.
 */
using System;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An Oracle TIMESTAMP value, or null.</summary>
  public struct OracleTimeStamp : INullable
  {
    readonly DateTime m_value;
    readonly bool m_bNotNull;

    public static readonly OracleTimeStamp Null = new OracleTimeStamp();

    public OracleTimeStamp(DateTime dt) { m_value = dt; m_bNotNull = true; }

    public bool IsNull { get { return !m_bNotNull; } }

    public DateTime Value
    {
      get
      {
        if (!m_bNotNull) throw new OracleNullValueException();
        return m_value;
      }
    }
  }
}
