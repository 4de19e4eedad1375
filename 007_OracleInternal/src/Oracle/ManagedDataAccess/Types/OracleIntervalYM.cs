/*
 * Stores a signed total of months plus a not-null flag, so default and Null are null. Values can
 * be built from years and months or parsed from "Y-M" text. Years and Months split the total back
 * apart. Comparison orders null first, and Equals follows it.
 */
using System;
using System.Text.RegularExpressions;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An Oracle INTERVAL YEAR TO MONTH value (a number of months), or null.</summary>
  public struct OracleIntervalYM : IComparable, INullable
  {
    readonly long m_months;
    readonly bool m_bNotNull;

    public static readonly OracleIntervalYM Null = new OracleIntervalYM();

    public OracleIntervalYM(long totalMonths) { m_months = totalMonths; m_bNotNull = true; }

    /// <summary>
    /// The long multiplication avoids int overflow. Months are not range-checked, so (1, 14) is 26
    /// months and (1, -3) is 9.
    /// </summary>
    public OracleIntervalYM(int years, int months) : this((long)years * 12 + months) { }

    /// <summary>The Oracle text form "[+|-]Y-M".</summary>
    public OracleIntervalYM(string intervalStr)
    {
      Match m = Regex.Match(intervalStr == null ? string.Empty : intervalStr.Trim(), @"^([+-])?(\d+)-(\d{1,2})$");
      if (!m.Success)
        throw new FormatException(intervalStr);
      // "2-11" gives 35 months. The month part may have one or two digits, so "1-13" is accepted
      // as 25 months.
      long months = long.Parse(m.Groups[2].Value) * 12 + long.Parse(m.Groups[3].Value);
      m_months = m.Groups[1].Value == "-" ? -months : months;
      m_bNotNull = true;
    }

    public bool IsNull { get { return !m_bNotNull; } }

    /// <summary>The interval as a number of months.</summary>
    public long Value
    {
      get
      {
        if (!m_bNotNull) throw new OracleNullValueException();
        return m_months;
      }
    }

    /// <summary>
    /// Both properties go through Value, so they throw for null. Division truncates toward zero, so
    /// -14 months gives Years -1 and Months -2.
    /// </summary>
    public int Years { get { return (int)(Value / 12); } }
    public int Months { get { return (int)(Value % 12); } }

    public int CompareTo(object obj)
    {
      OracleIntervalYM other = (OracleIntervalYM)obj;
      if (IsNull) return other.IsNull ? 0 : -1;
      if (other.IsNull) return 1;
      return m_months.CompareTo(other.m_months);
    }

    public override bool Equals(object obj) { return obj is OracleIntervalYM && CompareTo(obj) == 0; }

    public override int GetHashCode() { return IsNull ? 0 : m_months.GetHashCode(); }

    public override string ToString()
    {
      if (IsNull) return "null";
      long a = Math.Abs(m_months);
      // Uses the magnitude with a separate sign, so -14 months prints "-000000001-02".
      return (m_months < 0 ? "-" : "+") + (a / 12).ToString("D9") + "-" + (a % 12).ToString("D2");
    }
  }
}
