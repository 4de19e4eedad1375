/*
 * Stores a DateTime cut to whole seconds, plus a flag that only the constructor sets, so default
 * and Null are null. Value and the DateTime cast throw for null.
 */
using System;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An Oracle DATE value (to the second), or null.</summary>
  public struct OracleDate : IComparable, INullable
  {
    readonly DateTime m_value;
    readonly bool m_bNotNull;

    public static readonly OracleDate Null = new OracleDate();

    /// <summary>
    /// For example, 10:15:30.750 is stored as 10:15:30, and the Kind is kept.
    /// </summary>
    public OracleDate(DateTime dt)
    {
      // DATE keeps no fractions of a second
      m_value = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Kind);
      m_bNotNull = true;
    }

    public bool IsNull { get { return !m_bNotNull; } }

    public DateTime Value
    {
      get
      {
        if (!m_bNotNull) throw new OracleNullValueException();
        return m_value;
      }
    }

    public static explicit operator DateTime(OracleDate value) { return value.Value; }
    public static explicit operator OracleDate(DateTime value) { return new OracleDate(value); }

    public int CompareTo(object obj)
    {
      // Unboxing throws InvalidCastException when obj is not an OracleDate.
      OracleDate other = (OracleDate)obj;
      // Null sorts before every date, and two nulls compare equal.
      if (IsNull) return other.IsNull ? 0 : -1;
      if (other.IsNull) return 1;
      return m_value.CompareTo(other.m_value);
    }

    public override bool Equals(object obj)
    {
      // Compares the raw fields, so two nulls are equal.
      return obj is OracleDate && ((OracleDate)obj).m_bNotNull == m_bNotNull && ((OracleDate)obj).m_value == m_value;
    }

    public override int GetHashCode() { return IsNull ? 0 : m_value.GetHashCode(); }

    public override string ToString() { return IsNull ? "null" : m_value.ToString(); }
  }
}
