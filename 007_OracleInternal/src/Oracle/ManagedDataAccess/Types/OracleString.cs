/*
 * Wraps a string, and a null string is the null value, so there is no separate flag. Value, Length
 * and the string cast throw for null.
 */
using System;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An Oracle character value (VARCHAR2, CHAR, ...), or null.</summary>
  public struct OracleString : IComparable, INullable
  {
    readonly string m_value;

    public static readonly OracleString Null = new OracleString();

    public OracleString(string data) { m_value = data; }

    public bool IsNull { get { return m_value == null; } }

    public string Value
    {
      get
      {
        if (m_value == null) throw new OracleNullValueException();
        return m_value;
      }
    }

    public int Length { get { return Value.Length; } }

    public static explicit operator OracleString(string value) { return new OracleString(value); }
    public static explicit operator string(OracleString value) { return value.Value; }

    public int CompareTo(object obj)
    {
      OracleString other = (OracleString)obj;
      // CompareOrdinal puts null before any string and treats two nulls as equal. Ordinal order is
      // by character code, so "B" sorts before "a".
      return string.CompareOrdinal(m_value, other.m_value);
    }

    /// <summary>
    /// String == is ordinal and case-sensitive, and null equals null.
    /// </summary>
    public override bool Equals(object obj) { return obj is OracleString && ((OracleString)obj).m_value == m_value; }

    public override int GetHashCode() { return m_value == null ? 0 : m_value.GetHashCode(); }

    /// <summary>
    /// The null value and the text "null" print the same way.
    /// </summary>
    public override string ToString() { return m_value ?? "null"; }
  }
}
