/*
 * Holds a byte array that is cloned both in the constructor and in Value, so later changes to the
 * caller's array never reach the stored value. A null array, like default and Null, is the null
 * value, and Value throws for it.
 */
using System;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An Oracle RAW value, or null.</summary>
  public struct OracleBinary : INullable
  {
    readonly byte[] m_value;

    public static readonly OracleBinary Null = new OracleBinary();

    public OracleBinary(byte[] bytes) { m_value = bytes == null ? null : (byte[])bytes.Clone(); }

    public bool IsNull { get { return m_value == null; } }

    public byte[] Value
    {
      get
      {
        if (m_value == null) throw new OracleNullValueException();
        return (byte[])m_value.Clone();
      }
    }
  }
}
