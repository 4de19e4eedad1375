using System;
using System.Globalization;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle DATE: a date and time to the whole second, held as a System.DateTime with a null
/// flag. Its binary form is Oracle's 7-byte DATE; its value context is an OpoDatValCtx.
/// </summary>
[Serializable]
public struct OracleDate : IComparable, INullable
{
    #region Private variables declaration
    private bool m_bNotNull;
    private DateTime m_dateTime;

    /// <summary>
    /// The session's default NLS_DATE_FORMAT (DD-MON-RR), which ToString writes and the string
    /// constructor reads.
    /// </summary>
    internal const string DefaultFormat = "dd-MMM-yy";
    #endregion

    public static readonly OracleDate Null = new OracleDate();
    public static readonly OracleDate MaxValue = new OracleDate(new DateTime(9999, 12, 31, 23, 59, 59));
    public static readonly OracleDate MinValue = new OracleDate(new DateTime(1, 1, 1));

    #region Constructors
    /// <summary>
    /// Fractions of a second are dropped.
    /// </summary>
    public OracleDate(DateTime dt)
    {
        m_dateTime = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
        m_bNotNull = true;
    }

    public OracleDate(int year, int month, int day, int hour, int minute, int second)
        : this(new DateTime(year, month, day, hour, minute, second)) { }

    /// <summary>
    /// Reads a date in the session format (DD-MON-RR), or any date/time text the current culture
    /// reads.
    /// </summary>
    public OracleDate(string dateStr) : this(OracleTimeStamp.ParseDateTime(dateStr, DefaultFormat)) { }

    /// <summary>
    /// Builds the date from Oracle's 7-byte DATE form (as BinData returns it).
    /// </summary>
    public OracleDate(byte[] bytes) : this(OracleTimeStamp.FromBytes(bytes, 7)) { }

    /// <summary>
    /// Reads the date out of a value context (OpoDatValCtx) handed over by the external-procedure
    /// host.
    /// </summary>
    public OracleDate(IntPtr valCtx)
    {
        OpoDatValCtx ctx = OpoValCtx.ReadStruct<OpoDatValCtx>(valCtx);
        m_dateTime = new DateTime(ctx.m_year, ctx.m_month, ctx.m_day, ctx.m_hour, ctx.m_minute, ctx.m_second);
        m_bNotNull = true;
    }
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
        get { return OracleTimeStamp.ToBytes(Value, 7); }
    }

    public int Year { get { return Value.Year; } }
    public int Month { get { return Value.Month; } }
    public int Day { get { return Value.Day; } }
    public int Hour { get { return Value.Hour; } }
    public int Minute { get { return Value.Minute; } }
    public int Second { get { return Value.Second; } }
    #endregion

    #region Methods
    /// <summary>
    /// Creates a value context (OpoDatValCtx) holding this date for the external-procedure host.
    /// </summary>
    public IntPtr AllocValCtxFromCtx()
    {
        DateTime dt = Value;
        OpoDatValCtx ctx = new OpoDatValCtx();
        ctx.m_year = (short)dt.Year;
        ctx.m_month = (byte)dt.Month;
        ctx.m_day = (byte)dt.Day;
        ctx.m_hour = (byte)dt.Hour;
        ctx.m_minute = (byte)dt.Minute;
        ctx.m_second = (byte)dt.Second;
        return OpoValCtx.AllocStruct(ctx);
    }

    public OracleTimeStamp ToOracleTimeStamp()
    {
        return IsNull ? OracleTimeStamp.Null : new OracleTimeStamp(m_dateTime);
    }

    /// <summary>
    /// The date in the session format, e.g. "14-DEC-26"; "null" for Null.
    /// </summary>
    public override string ToString()
    {
        if (!m_bNotNull)
            return "null";
        return m_dateTime.ToString(DefaultFormat, CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    public int CompareTo(object obj)
    {
        if (!(obj is OracleDate))
            throw new ArgumentException("obj");
        OracleDate other = (OracleDate)obj;
        if (IsNull || other.IsNull)
            return (IsNull ? 0 : 1) - (other.IsNull ? 0 : 1);
        return m_dateTime.CompareTo(other.m_dateTime);
    }

    public override bool Equals(object obj)
    {
        return obj is OracleDate && CompareTo(obj) == 0;
    }

    public override int GetHashCode()
    {
        return IsNull ? 0 : m_dateTime.GetHashCode();
    }

    public static bool operator ==(OracleDate value1, OracleDate value2) { return value1.CompareTo(value2) == 0; }
    public static bool operator !=(OracleDate value1, OracleDate value2) { return value1.CompareTo(value2) != 0; }
    public static explicit operator DateTime(OracleDate value) { return value.Value; }
    public static explicit operator OracleDate(DateTime value) { return new OracleDate(value); }
    #endregion
}
