/*
 * Stores a decimal plus a not-null flag, so default and Null are null. Values can be built from
 * integers, from doubles, or from invariant-culture text. The relational operators follow SQL and
 * give false whenever either side is null. Equals and CompareTo instead treat null as a value: it
 * equals null and sorts first.
 */
using System;
using System.Globalization;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An Oracle NUMBER value, or null.</summary>
  public struct OracleDecimal : IComparable, INullable
  {
    /// <summary>
    /// The range is therefore the range of decimal, about ±7.9e28 with 28 to 29 significant digits.
    /// </summary>
    readonly decimal m_value;
    readonly bool m_bNotNull;

    public static readonly OracleDecimal Null = new OracleDecimal();
    public static readonly OracleDecimal Zero = new OracleDecimal(0m);

    public OracleDecimal(decimal decX) { m_value = decX; m_bNotNull = true; }
    public OracleDecimal(int intX) : this((decimal)intX) { }
    public OracleDecimal(long longX) : this((decimal)longX) { }
    /// <summary>
    /// The decimal cast throws OverflowException for NaN, for infinities and for magnitudes beyond
    /// decimal's range.
    /// </summary>
    public OracleDecimal(double doubleX) : this((decimal)doubleX) { }
    /// <summary>
    /// NumberStyles.Float accepts a sign, a point and an exponent but no group separators, so
    /// "1.5E3" gives 1500. A null string throws.
    /// </summary>
    public OracleDecimal(string numStr) : this(decimal.Parse(numStr, NumberStyles.Float, CultureInfo.InvariantCulture)) { }

    public bool IsNull { get { return !m_bNotNull; } }

    public decimal Value
    {
      get
      {
        if (!m_bNotNull) throw new OracleNullValueException();
        return m_value;
      }
    }

    public static implicit operator OracleDecimal(decimal value) { return new OracleDecimal(value); }
    public static implicit operator OracleDecimal(int value) { return new OracleDecimal(value); }
    public static implicit operator OracleDecimal(long value) { return new OracleDecimal(value); }
    public static explicit operator OracleDecimal(double value) { return new OracleDecimal(value); }
    public static explicit operator decimal(OracleDecimal value) { return value.Value; }
    /// <summary>
    /// The cast truncates toward zero, so 2.9 gives 2. It throws OverflowException outside the int
    /// range, and Value throws for null.
    /// </summary>
    public static explicit operator int(OracleDecimal value) { return (int)value.Value; }
    public static explicit operator long(OracleDecimal value) { return (long)value.Value; }
    public static explicit operator double(OracleDecimal value) { return (double)value.Value; }

    // Comparisons with a null operand are false (as in SQL).
    public static bool operator ==(OracleDecimal a, OracleDecimal b) { return !a.IsNull && !b.IsNull && a.m_value == b.m_value; }
    /// <summary>
    /// Because this is also false when a side is null, neither a == b nor a != b holds then.
    /// </summary>
    public static bool operator !=(OracleDecimal a, OracleDecimal b) { return !a.IsNull && !b.IsNull && a.m_value != b.m_value; }
    public static bool operator <(OracleDecimal a, OracleDecimal b) { return !a.IsNull && !b.IsNull && a.m_value < b.m_value; }
    public static bool operator >(OracleDecimal a, OracleDecimal b) { return !a.IsNull && !b.IsNull && a.m_value > b.m_value; }
    public static bool operator <=(OracleDecimal a, OracleDecimal b) { return !a.IsNull && !b.IsNull && a.m_value <= b.m_value; }
    public static bool operator >=(OracleDecimal a, OracleDecimal b) { return !a.IsNull && !b.IsNull && a.m_value >= b.m_value; }

    public int CompareTo(object obj)
    {
      OracleDecimal other = (OracleDecimal)obj;
      // Unlike the operators, null sorts before every number, and two nulls compare equal.
      if (IsNull) return other.IsNull ? 0 : -1;
      if (other.IsNull) return 1;
      return m_value.CompareTo(other.m_value);
    }

    public override bool Equals(object obj)
    {
      if (!(obj is OracleDecimal)) return false;
      OracleDecimal other = (OracleDecimal)obj;
      // Two nulls are equal here, so Null.Equals(Null) is true while Null == Null is false.
      return IsNull ? other.IsNull : (!other.IsNull && m_value == other.m_value);
    }

    /// <summary>
    /// Decimal equality ignores scale, so 1.0 and 1.00 are equal and give the same hash.
    /// </summary>
    public override int GetHashCode() { return IsNull ? 0 : m_value.GetHashCode(); }

    /// <summary>
    /// The invariant format keeps the scale, so 1.50m prints "1.50".
    /// </summary>
    public override string ToString() { return IsNull ? "null" : m_value.ToString(CultureInfo.InvariantCulture); }
  }
}
