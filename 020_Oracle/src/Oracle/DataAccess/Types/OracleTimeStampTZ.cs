using System;
using System.Globalization;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle TIMESTAMP WITH TIME ZONE: a timestamp (the time in its own zone) and that zone's
/// offset from UTC, with a null flag. Its binary form is Oracle's 13-byte form (the UTC time as
/// TIMESTAMP, then hour+20 and minute+60 of the offset); its value context an OpoTSValCtx.
/// </summary>
[Serializable]
public struct OracleTimeStampTZ : IComparable, INullable
{
    private bool m_bNotNull;
    private DateTime m_dateTime;
    private TimeSpan m_offset;

    /// <summary>
    /// NLS_TIMESTAMP_TZ_FORMAT (DD-MON-RR HH.MI.SSXFF AM TZR).
    /// </summary>
    internal const string DefaultFormat = OracleTimeStamp.DefaultFormat + " zzz";

    public static readonly OracleTimeStampTZ Null = new OracleTimeStampTZ();

    #region Constructors
    /// <summary>
    /// A UTC DateTime gets offset zero; any other is taken as local time with the local offset.
    /// </summary>
    public OracleTimeStampTZ(DateTime dt)
        : this(dt, dt.Kind == DateTimeKind.Utc ? TimeSpan.Zero : TimeZone.CurrentTimeZone.GetUtcOffset(dt)) { }

    public OracleTimeStampTZ(DateTime dt, TimeSpan offset)
    {
        m_dateTime = DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
        m_offset = offset;
        m_bNotNull = true;
    }

    /// <summary>
    /// Reads the session format with its zone ("+01:00"), or any date/time text with or without an
    /// offset (none meaning local time).
    /// </summary>
    public OracleTimeStampTZ(string tsStr)
    {
        if (tsStr == null)
            throw new ArgumentNullException("tsStr");
        DateTimeOffset dto;
        if (!DateTimeOffset.TryParseExact(tsStr.Trim(), DefaultFormat, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out dto))
            dto = DateTimeOffset.Parse(tsStr, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal);
        m_dateTime = dto.DateTime;
        m_offset = dto.Offset;
        m_bNotNull = true;
    }

    public OracleTimeStampTZ(byte[] bytes)
    {
        DateTime utc = OracleTimeStamp.FromBytes(bytes, 13);
        m_offset = new TimeSpan(bytes[11] - 20, bytes[12] - 60, 0);
        m_dateTime = utc + m_offset;
        m_bNotNull = true;
    }

    public OracleTimeStampTZ(IntPtr valCtx)
    {
        OpoTSValCtx ctx = OpoValCtx.ReadStruct<OpoTSValCtx>(valCtx);
        m_dateTime = OracleTimeStamp.FromValCtx(ctx);
        m_offset = new TimeSpan(ctx.m_tzHour, ctx.m_tzMinute, 0);
        m_bNotNull = true;
    }
    #endregion

    #region Properties
    public bool IsNull
    {
        get { return !m_bNotNull; }
    }

    /// <summary>
    /// The time in its own zone.
    /// </summary>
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
        get
        {
            byte[] bytes = new byte[13];
            OracleTimeStamp.ToBytes(Value - m_offset, 11).CopyTo(bytes, 0);
            bytes[11] = (byte)(m_offset.Hours + 20);
            bytes[12] = (byte)(m_offset.Minutes + 60);
            return bytes;
        }
    }

    public int Year { get { return Value.Year; } }
    public int Month { get { return Value.Month; } }
    public int Day { get { return Value.Day; } }
    public int Hour { get { return Value.Hour; } }
    public int Minute { get { return Value.Minute; } }
    public int Second { get { return Value.Second; } }

    public TimeSpan GetTimeZoneOffset()
    {
        if (!m_bNotNull)
            throw new OracleNullValueException();
        return m_offset;
    }
    #endregion

    #region Methods
    public IntPtr AllocValCtxFromCtx()
    {
        return OpoValCtx.AllocStruct(OracleTimeStamp.ToValCtx(Value, TimeStampType.TSType_TSZ, m_offset));
    }

    public OracleDate ToOracleDate()
    {
        return IsNull ? OracleDate.Null : new OracleDate(m_dateTime);
    }

    /// <summary>
    /// The time in its own zone, the zone dropped.
    /// </summary>
    public OracleTimeStamp ToOracleTimeStamp()
    {
        return IsNull ? OracleTimeStamp.Null : new OracleTimeStamp(m_dateTime);
    }

    /// <summary>
    /// The same instant in the session (local) time zone.
    /// </summary>
    public OracleTimeStampLTZ ToOracleTimeStampLTZ()
    {
        return IsNull ? OracleTimeStampLTZ.Null
            : new OracleTimeStampLTZ(DateTime.SpecifyKind(m_dateTime - m_offset, DateTimeKind.Utc));
    }

    public override string ToString()
    {
        if (!m_bNotNull)
            return "null";
        return new DateTimeOffset(m_dateTime, m_offset).ToString(DefaultFormat, CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    /// <summary>
    /// Compares the instants (UTC).
    /// </summary>
    public int CompareTo(object obj)
    {
        if (!(obj is OracleTimeStampTZ))
            throw new ArgumentException("obj");
        OracleTimeStampTZ other = (OracleTimeStampTZ)obj;
        if (IsNull || other.IsNull)
            return (IsNull ? 0 : 1) - (other.IsNull ? 0 : 1);
        return (m_dateTime - m_offset).CompareTo(other.m_dateTime - other.m_offset);
    }

    public override bool Equals(object obj)
    {
        return obj is OracleTimeStampTZ && CompareTo(obj) == 0;
    }

    public override int GetHashCode()
    {
        return IsNull ? 0 : (m_dateTime - m_offset).GetHashCode();
    }
    #endregion
}
