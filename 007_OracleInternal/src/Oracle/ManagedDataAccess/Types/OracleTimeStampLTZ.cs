/*
 * Stores a DateTime exactly as given, plus a not-null flag, so default and Null are null.
 * Comparison orders null first, and Equals follows it.
 */
using System;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An Oracle TIMESTAMP WITH LOCAL TIME ZONE value (in the session's time zone), or null.</summary>
  public struct OracleTimeStampLTZ : IComparable, INullable
  {
    readonly DateTime m_value;
    readonly bool m_bNotNull;

    public static readonly OracleTimeStampLTZ Null = new OracleTimeStampLTZ();

    public OracleTimeStampLTZ(DateTime dt) { m_value = dt; m_bNotNull = true; }

    public bool IsNull { get { return !m_bNotNull; } }

    public DateTime Value
    {
      get
      {
        if (!m_bNotNull) throw new OracleNullValueException();
        return m_value;
      }
    }

    public int CompareTo(object obj)
    {
      OracleTimeStampLTZ other = (OracleTimeStampLTZ)obj;
      if (IsNull) return other.IsNull ? 0 : -1;
      if (other.IsNull) return 1;
      // DateTime.CompareTo compares ticks and ignores Kind, so a Utc value and a Local value with
      // the same clock reading are equal.
      return m_value.CompareTo(other.m_value);
    }

    public override bool Equals(object obj) { return obj is OracleTimeStampLTZ && CompareTo(obj) == 0; }

    public override int GetHashCode() { return IsNull ? 0 : m_value.GetHashCode(); }

    /// <summary>
    /// Prints seven fraction digits and a 24-hour clock.
    /// </summary>
    public override string ToString() { return IsNull ? "null" : m_value.ToString("yyyy-MM-dd HH:mm:ss.fffffff"); }
  }
}
