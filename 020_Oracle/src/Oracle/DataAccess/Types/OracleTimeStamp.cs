using System;
using System.Globalization;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle TIMESTAMP: a date and time with fractional seconds (to the 100 ns a DateTime holds)
/// and a null flag. Its binary form is Oracle's 11-byte TIMESTAMP; its value context is an
/// OpoTSValCtx.
/// </summary>
[Serializable]
public struct OracleTimeStamp : IComparable, INullable
{
    #region Private variables declaration
    private bool m_bNotNull;
    private DateTime m_dateTime;

    /// <summary>
    /// The session's default NLS_TIMESTAMP_FORMAT (DD-MON-RR HH.MI.SSXFF AM).
    /// </summary>
    internal const string DefaultFormat = "dd-MMM-yy hh.mm.ss.fffffff tt";
    #endregion

    public static readonly OracleTimeStamp Null = new OracleTimeStamp();

    #region Constructors
    public OracleTimeStamp(DateTime dt)
    {
        m_dateTime = DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
        m_bNotNull = true;
    }

    /// <summary>
    /// Reads a timestamp in the session format, or any date/time text the current culture reads.
    /// </summary>
    public OracleTimeStamp(string tsStr) : this(ParseDateTime(tsStr, DefaultFormat)) { }

    /// <summary>
    /// Builds the timestamp from Oracle's 11-byte TIMESTAMP form (7 bytes also read, as a DATE).
    /// </summary>
    public OracleTimeStamp(byte[] bytes) : this(FromBytes(bytes, bytes != null && bytes.Length == 7 ? 7 : 11)) { }

    /// <summary>
    /// Reads the timestamp out of a value context (OpoTSValCtx) handed over by the
    /// external-procedure host.
    /// </summary>
    public OracleTimeStamp(IntPtr valCtx) : this(FromValCtx(OpoValCtx.ReadStruct<OpoTSValCtx>(valCtx))) { }
    #endregion

    #region Properties
    public bool IsNull
    {
        get { return !m_bNotNull; }
    }

    public DateTime Value
    {
        get
        {
            if (!m_bNotNull)
                throw new OracleNullValueException();
            return m_dateTime;
        }
    }

    public byte[] BinData
    {
        get { return ToBytes(Value, 11); }
    }

    public int Year { get { return Value.Year; } }
    public int Month { get { return Value.Month; } }
    public int Day { get { return Value.Day; } }
    public int Hour { get { return Value.Hour; } }
    public int Minute { get { return Value.Minute; } }
    public int Second { get { return Value.Second; } }
    #endregion

    #region Methods
    public IntPtr AllocValCtxFromCtx()
    {
        return OpoValCtx.AllocStruct(ToValCtx(Value, TimeStampType.TSType_TS, TimeSpan.Zero));
    }

    public OracleDate ToOracleDate()
    {
        return IsNull ? OracleDate.Null : new OracleDate(m_dateTime);
    }

    /// <summary>
    /// The timestamp taken as a time in the session (local) time zone.
    /// </summary>
    public OracleTimeStampTZ ToOracleTimeStampTZ()
    {
        return IsNull ? OracleTimeStampTZ.Null : new OracleTimeStampTZ(m_dateTime);
    }

    public OracleTimeStampLTZ ToOracleTimeStampLTZ()
    {
        return IsNull ? OracleTimeStampLTZ.Null : new OracleTimeStampLTZ(m_dateTime);
    }

    public override string ToString()
    {
        if (!m_bNotNull)
            return "null";
        return m_dateTime.ToString(DefaultFormat, CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    public int CompareTo(object obj)
    {
        if (!(obj is OracleTimeStamp))
            throw new ArgumentException("obj");
        OracleTimeStamp other = (OracleTimeStamp)obj;
        if (IsNull || other.IsNull)
            return (IsNull ? 0 : 1) - (other.IsNull ? 0 : 1);
        return m_dateTime.CompareTo(other.m_dateTime);
    }

    public override bool Equals(object obj)
    {
        return obj is OracleTimeStamp && CompareTo(obj) == 0;
    }

    public override int GetHashCode()
    {
        return IsNull ? 0 : m_dateTime.GetHashCode();
    }
    #endregion

    #region Helpers shared by the date and time types
    /// <summary>
    /// Reads text in the given session format (any case), else as the current culture reads it.
    /// </summary>
    internal static DateTime ParseDateTime(string text, string format)
    {
        if (text == null)
            throw new ArgumentNullException("text");
        DateTime dt;
        if (DateTime.TryParseExact(text.Trim(), format, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
            return dt;
        return DateTime.Parse(text, CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Oracle's DATE (7 bytes: century+100, year+100, month, day, hour+1, minute+1, second+1) and
    /// TIMESTAMP (11 bytes: the same, then the nanoseconds big-endian) forms.
    /// </summary>
    internal static byte[] ToBytes(DateTime dt, int length)
    {
        byte[] bytes = new byte[length];
        bytes[0] = (byte)(dt.Year / 100 + 100);
        bytes[1] = (byte)(dt.Year % 100 + 100);
        bytes[2] = (byte)dt.Month;
        bytes[3] = (byte)dt.Day;
        bytes[4] = (byte)(dt.Hour + 1);
        bytes[5] = (byte)(dt.Minute + 1);
        bytes[6] = (byte)(dt.Second + 1);
        if (length >= 11)
        {
            int nanos = (int)(dt.Ticks % TimeSpan.TicksPerSecond) * 100;
            bytes[7] = (byte)(nanos >> 24);
            bytes[8] = (byte)(nanos >> 16);
            bytes[9] = (byte)(nanos >> 8);
            bytes[10] = (byte)nanos;
        }
        return bytes;
    }

    internal static DateTime FromBytes(byte[] bytes, int length)
    {
        if (bytes == null)
            throw new ArgumentNullException("bytes");
        if (bytes.Length < length)
            throw new ArgumentException("bytes");
        DateTime dt = new DateTime((bytes[0] - 100) * 100 + (bytes[1] - 100), bytes[2], bytes[3],
            bytes[4] - 1, bytes[5] - 1, bytes[6] - 1);
        if (length >= 11)
        {
            int nanos = (bytes[7] << 24) | (bytes[8] << 16) | (bytes[9] << 8) | bytes[10];
            dt = dt.AddTicks(nanos / 100);
        }
        return dt;
    }

    internal static DateTime FromValCtx(OpoTSValCtx ctx)
    {
        return new DateTime(ctx.m_year, ctx.m_month, ctx.m_day, ctx.m_hour, ctx.m_minute, ctx.m_second)
            .AddTicks(ctx.m_fSecond / 100);
    }

    internal static OpoTSValCtx ToValCtx(DateTime dt, TimeStampType type, TimeSpan offset)
    {
        OpoTSValCtx ctx = new OpoTSValCtx();
        ctx.m_year = (short)dt.Year;
        ctx.m_month = (byte)dt.Month;
        ctx.m_day = (byte)dt.Day;
        ctx.m_hour = (byte)dt.Hour;
        ctx.m_minute = (byte)dt.Minute;
        ctx.m_second = (byte)dt.Second;
        ctx.m_fSecond = (int)(dt.Ticks % TimeSpan.TicksPerSecond) * 100;
        ctx.m_tzHour = (sbyte)offset.Hours;
        ctx.m_tzMinute = (sbyte)offset.Minutes;
        ctx.m_type = (byte)type;
        return ctx;
    }
    #endregion
}
