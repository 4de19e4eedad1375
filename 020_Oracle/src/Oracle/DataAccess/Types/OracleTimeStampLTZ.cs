using System;
using System.Globalization;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle TIMESTAMP WITH LOCAL TIME ZONE: a timestamp in the session's (this machine's local)
/// time zone, with a null flag. Binary form and value context as OracleTimeStamp.
/// </summary>
[Serializable]
public struct OracleTimeStampLTZ : IComparable, INullable
{
    private bool m_bNotNull;
    private DateTime m_dateTime;

    public static readonly OracleTimeStampLTZ Null = new OracleTimeStampLTZ();

    #region Constructors
    /// <summary>
    /// A UTC DateTime is converted to local time; any other is taken as local time.
    /// </summary>
    public OracleTimeStampLTZ(DateTime dt)
    {
        m_dateTime = DateTime.SpecifyKind(dt.Kind == DateTimeKind.Utc ? dt.ToLocalTime() : dt, DateTimeKind.Unspecified);
        m_bNotNull = true;
    }

    public OracleTimeStampLTZ(string tsStr) : this(OracleTimeStamp.ParseDateTime(tsStr, OracleTimeStamp.DefaultFormat)) { }

    public OracleTimeStampLTZ(byte[] bytes) : this(OracleTimeStamp.FromBytes(bytes, 11)) { }

    public OracleTimeStampLTZ(IntPtr valCtx) : this(OracleTimeStamp.FromValCtx(OpoValCtx.ReadStruct<OpoTSValCtx>(valCtx))) { }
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
        get { return OracleTimeStamp.ToBytes(Value, 11); }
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
        return OpoValCtx.AllocStruct(OracleTimeStamp.ToValCtx(Value, TimeStampType.TSType_TSL, TimeSpan.Zero));
    }

    public OracleDate ToOracleDate()
    {
        return IsNull ? OracleDate.Null : new OracleDate(m_dateTime);
    }

    public OracleTimeStamp ToOracleTimeStamp()
    {
        return IsNull ? OracleTimeStamp.Null : new OracleTimeStamp(m_dateTime);
    }

    public OracleTimeStampTZ ToOracleTimeStampTZ()
    {
        return IsNull ? OracleTimeStampTZ.Null : new OracleTimeStampTZ(m_dateTime);
    }

    public override string ToString()
    {
        if (!m_bNotNull)
            return "null";
        return m_dateTime.ToString(OracleTimeStamp.DefaultFormat, CultureInfo.InvariantCulture).ToUpperInvariant();
    }

    public int CompareTo(object obj)
    {
        if (!(obj is OracleTimeStampLTZ))
            throw new ArgumentException("obj");
        OracleTimeStampLTZ other = (OracleTimeStampLTZ)obj;
        if (IsNull || other.IsNull)
            return (IsNull ? 0 : 1) - (other.IsNull ? 0 : 1);
        return m_dateTime.CompareTo(other.m_dateTime);
    }

    public override bool Equals(object obj)
    {
        return obj is OracleTimeStampLTZ && CompareTo(obj) == 0;
    }

    public override int GetHashCode()
    {
        return IsNull ? 0 : m_dateTime.GetHashCode();
    }
    #endregion
}
