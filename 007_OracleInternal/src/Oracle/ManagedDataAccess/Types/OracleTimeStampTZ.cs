/*
 * Stores a local date and time with Kind set to Unspecified, its offset, and that offset as
 * "+HH:MI" text. The offset comes from the machine's zone or is parsed from text. Comparison,
 * equality and hashing go through DateTimeOffset, so they judge the instant rather than the clock
 * reading.
 */
using System;
using System.Globalization;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An Oracle TIMESTAMP WITH TIME ZONE value: a local date and time and its zone offset ("+HH:MI").</summary>
  public struct OracleTimeStampTZ : IComparable, INullable
  {
    readonly DateTime m_value;
    readonly TimeSpan m_offset;
    readonly string m_timeZone;
    readonly bool m_bNotNull;

    public static readonly OracleTimeStampTZ Null = new OracleTimeStampTZ();

    /// <summary>
    /// Uses the local zone's offset at dt, including daylight time.
    /// </summary>
    public OracleTimeStampTZ(DateTime dt) : this(dt, TimeZoneInfo.Local.GetUtcOffset(dt)) { }

    public OracleTimeStampTZ(DateTime dt, string timeZone) : this(dt, ParseOffset(timeZone)) { }

    OracleTimeStampTZ(DateTime dt, TimeSpan offset)
    {
      // DateTimeOffset rejects a Utc or Local DateTime whose offset disagrees with its Kind.
      // Clearing the Kind lets ToDateTimeOffset accept any offset.
      m_value = DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
      m_offset = offset;
      // Builds the text from the magnitude, so an offset of -8 hours becomes "-08:00".
      m_timeZone = (offset < TimeSpan.Zero ? "-" : "+") + offset.Duration().ToString(@"hh\:mm");
      m_bNotNull = true;
    }

    // "+05:30", "-8:00", "05:30:00" (TimeSpan text) are offsets
    static TimeSpan ParseOffset(string tz)
    {
      string s = tz == null ? string.Empty : tz.Trim();
      bool negative = s.StartsWith("-");
      s = s.TrimStart('+', '-');
      // Traced example: "+05:30" becomes "05:30", which has two parts, so it is parsed as
      // "05:30:00", giving 5 h 30 min. A null or empty zone throws FormatException.
      TimeSpan t = TimeSpan.Parse(s.Split(':').Length == 2 ? s + ":00" : s, CultureInfo.InvariantCulture);
      return negative ? -t : t;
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

    public string TimeZone { get { return IsNull ? null : m_timeZone; } }

    /// <summary>
    /// Unlike Value, this does not throw for null; it gives TimeSpan.Zero.
    /// </summary>
    public TimeSpan GetTimeZoneOffset() { return m_offset; }

    public DateTimeOffset ToDateTimeOffset() { return new DateTimeOffset(Value, m_offset); }

    public int CompareTo(object obj)
    {
      OracleTimeStampTZ other = (OracleTimeStampTZ)obj;
      if (IsNull) return other.IsNull ? 0 : -1;
      if (other.IsNull) return 1;
      // Compares instants, so 10:00 +02:00 equals 08:00 +00:00.
      return ToDateTimeOffset().CompareTo(other.ToDateTimeOffset());
    }

    public override bool Equals(object obj) { return obj is OracleTimeStampTZ && CompareTo(obj) == 0; }

    /// <summary>
    /// DateTimeOffset hashes the UTC instant, which keeps the hash consistent with Equals.
    /// </summary>
    public override int GetHashCode() { return IsNull ? 0 : ToDateTimeOffset().GetHashCode(); }

    public override string ToString() { return IsNull ? "null" : m_value.ToString("yyyy-MM-dd HH:mm:ss.fffffff") + " " + m_timeZone; }
  }
}
