/*
 * Stores a TimeSpan plus a not-null flag, so default and Null are null. Values come from a
 * TimeSpan, from separate parts, from fractional days, or from the "D HH:MI:SS.FF" text, and every
 * path ends in whole ticks. Comparison orders null first, and Equals follows CompareTo. ToString
 * writes a fixed-width signed form.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An Oracle INTERVAL DAY TO SECOND value, or null.</summary>
  public struct OracleIntervalDS : IComparable, INullable
  {
    readonly TimeSpan m_value;
    readonly bool m_bNotNull;

    public static readonly OracleIntervalDS Null = new OracleIntervalDS();

    public OracleIntervalDS(TimeSpan ts) { m_value = ts; m_bNotNull = true; initialZoneId = 0; }

    /// <summary>Days, hours, minutes, seconds and milliseconds.</summary>
    public OracleIntervalDS(int days, int hours, int minutes, int seconds, double milliSeconds)
      : this(new TimeSpan(days, hours, minutes, seconds) + TimeSpan.FromTicks((long)Math.Round(milliSeconds * TimeSpan.TicksPerMillisecond))) { }

    /// <summary>The time zone region id of a session time zone given as this offset (-1: none).</summary>
    internal int initialZoneId;

    /// <summary>A number of days (with fractions).</summary>
    public OracleIntervalDS(double totalDays) : this(TimeSpan.FromTicks((long)Math.Round(totalDays * TimeSpan.TicksPerDay))) { }

    /// <summary>The Oracle text form "[+|-]D HH:MI:SS[.FF]".</summary>
    public OracleIntervalDS(string intervalStr)
    {
      // A null string becomes empty, fails the match and throws FormatException. The groups are: 1
      // the sign, 2 the days, 3 to 5 the hours, minutes and seconds, 7 the fraction.
      Match m = Regex.Match(intervalStr == null ? string.Empty : intervalStr.Trim(),
        @"^([+-])?(\d+) (\d{1,2}):(\d{1,2}):(\d{1,2})(\.(\d{1,9}))?$");
      if (!m.Success)
        throw new FormatException(intervalStr);
      // The hour, minute and second fields are not range-checked, so "0 25:00:00" becomes 1 day 1
      // hour.
      long ticks = long.Parse(m.Groups[2].Value) * TimeSpan.TicksPerDay
        + long.Parse(m.Groups[3].Value) * TimeSpan.TicksPerHour
        + long.Parse(m.Groups[4].Value) * TimeSpan.TicksPerMinute
        + long.Parse(m.Groups[5].Value) * TimeSpan.TicksPerSecond;
      if (m.Groups[7].Success)
        ticks += (long)(double.Parse("0." + m.Groups[7].Value, CultureInfo.InvariantCulture) * TimeSpan.TicksPerSecond);
      // The sign applies to the whole sum, so "-1 12:00:00" is minus 1.5 days.
      m_value = TimeSpan.FromTicks(m.Groups[1].Value == "-" ? -ticks : ticks);
      m_bNotNull = true;
    }

    public bool IsNull { get { return !m_bNotNull; } }

    public TimeSpan Value
    {
      get
      {
        if (!m_bNotNull) throw new OracleNullValueException();
        return m_value;
      }
    }

    public int CompareTo(object obj)
    {
      OracleIntervalDS other = (OracleIntervalDS)obj;
      if (IsNull) return other.IsNull ? 0 : -1;
      if (other.IsNull) return 1;
      return m_value.CompareTo(other.m_value);
    }

    public override bool Equals(object obj) { return obj is OracleIntervalDS && CompareTo(obj) == 0; }

    public override int GetHashCode() { return IsNull ? 0 : m_value.GetHashCode(); }

    public override string ToString()
    {
      if (IsNull) return "null";
      // Duration gives the magnitude, and the sign is written separately. The tick remainder times
      // 100 is nanoseconds, so minus 1.5 days prints "-000000001 12:00:00.000000000".
      TimeSpan t = m_value.Duration();
      return (m_value < TimeSpan.Zero ? "-" : "+") + t.Days.ToString("D9") + " " + t.Hours.ToString("D2") + ":" +
        t.Minutes.ToString("D2") + ":" + t.Seconds.ToString("D2") + "." + (t.Ticks % TimeSpan.TicksPerSecond * 100).ToString("D9");
    }
  }
}
