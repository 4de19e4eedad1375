using System;
using System.Globalization;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle NUMBER, held as a System.Decimal (28-29 significant digits) with a null flag. Its
/// binary form (BinData) is the decimal's four 32-bit parts, 16 bytes; a number value context
/// holds the same bytes.
/// </summary>
[Serializable]
public struct OracleDecimal : IComparable, INullable
{
    #region Private variables declaration
    /// <summary>
    /// False for Null, which is also what default(OracleDecimal) holds.
    /// </summary>
    private bool m_bNotNull;
    private decimal m_value;
    #endregion

    #region Static fields
    public static readonly OracleDecimal Null = new OracleDecimal();
    public static readonly OracleDecimal MaxValue = new OracleDecimal(decimal.MaxValue);
    public static readonly OracleDecimal MinValue = new OracleDecimal(decimal.MinValue);
    public static readonly OracleDecimal Zero = new OracleDecimal(0m);
    public static readonly OracleDecimal One = new OracleDecimal(1m);
    #endregion

    #region Constructors
    public OracleDecimal(decimal decValue)
    {
        m_value = decValue;
        m_bNotNull = true;
    }

    public OracleDecimal(int intValue) : this((decimal)intValue) { }

    public OracleDecimal(long longValue) : this((decimal)longValue) { }

    public OracleDecimal(float floatValue) : this((decimal)floatValue) { }

    public OracleDecimal(double doubleValue) : this((decimal)doubleValue) { }

    /// <summary>
    /// Parses the number's text (invariant culture, exponent allowed).
    /// </summary>
    public OracleDecimal(string numStr)
    {
        if (numStr == null)
            throw new ArgumentNullException("numStr");
        m_value = decimal.Parse(numStr, NumberStyles.Float, CultureInfo.InvariantCulture);
        m_bNotNull = true;
    }

    /// <summary>
    /// Builds the number from its binary form, as BinData returns it.
    /// </summary>
    public OracleDecimal(byte[] bytes)
    {
        if (bytes == null)
            throw new ArgumentNullException("bytes");
        if (bytes.Length != 16)
            throw new ArgumentException("bytes");
        int[] bits = new int[4];
        Buffer.BlockCopy(bytes, 0, bits, 0, 16);
        m_value = new decimal(bits);
        m_bNotNull = true;
    }

    /// <summary>
    /// Reads the number out of a value context handed over by the external-procedure host.
    /// </summary>
    public OracleDecimal(IntPtr valCtx) : this(OpoValCtx.ReadBytes(valCtx)) { }
    #endregion

    #region Properties
    public bool IsNull
    {
        get { return !m_bNotNull; }
    }

    public decimal Value
    {
        get
        {
            if (!m_bNotNull)
                throw new OracleNullValueException();
            return m_value;
        }
    }

    public byte[] BinData
    {
        get
        {
            int[] bits = decimal.GetBits(Value);
            byte[] bytes = new byte[16];
            Buffer.BlockCopy(bits, 0, bytes, 0, 16);
            return bytes;
        }
    }
    #endregion

    #region Value contexts
    /// <summary>
    /// The value was copied out of the host's context when this instance was built, so the
    /// instance stays valid after the host frees that context.
    /// </summary>
    public void KeepValCtx()
    {
    }

    /// <summary>
    /// Creates a number value context holding value (any number, numeric text, OracleDecimal,
    /// OracleString or BinData bytes) for the external-procedure host.
    /// </summary>
    public static IntPtr AllocValCtx(object value)
    {
        return OpoValCtx.AllocBytes(ToOracleDecimal(value).BinData);
    }

    /// <summary>
    /// Converts value (as AllocValCtx accepts it) to an Int32; a fraction is truncated.
    /// </summary>
    public static int ConvertToInt(object value)
    {
        return ToOracleDecimal(value).ToInt32();
    }

    private static OracleDecimal ToOracleDecimal(object value)
    {
        if (value is OracleDecimal)
            return (OracleDecimal)value;
        if (value is OracleString)
            return new OracleDecimal(((OracleString)value).Value);
        if (value is byte[])
            return new OracleDecimal((byte[])value);
        if (value is string)
            return new OracleDecimal((string)value);
        if (value is char)
            return new OracleDecimal((int)(char)value);
        return new OracleDecimal(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
    }
    #endregion

    #region Conversions
    public int ToInt32()
    {
        return decimal.ToInt32(decimal.Truncate(Value));
    }

    public long ToInt64()
    {
        return decimal.ToInt64(decimal.Truncate(Value));
    }

    public float ToSingle()
    {
        return decimal.ToSingle(Value);
    }

    public double ToDouble()
    {
        return decimal.ToDouble(Value);
    }

    /// <summary>
    /// The number without trailing fractional zeros, e.g. "1.5" or "-3"; "null" for Null.
    /// </summary>
    public override string ToString()
    {
        if (!m_bNotNull)
            return "null";
        return (m_value / 1.0000000000000000000000000000m).ToString(CultureInfo.InvariantCulture);
    }

    public static implicit operator OracleDecimal(decimal value) { return new OracleDecimal(value); }
    public static implicit operator OracleDecimal(int value) { return new OracleDecimal(value); }
    public static implicit operator OracleDecimal(long value) { return new OracleDecimal(value); }
    public static explicit operator OracleDecimal(double value) { return new OracleDecimal(value); }
    public static explicit operator decimal(OracleDecimal value) { return value.Value; }
    public static explicit operator int(OracleDecimal value) { return value.ToInt32(); }
    public static explicit operator long(OracleDecimal value) { return value.ToInt64(); }
    public static explicit operator double(OracleDecimal value) { return value.ToDouble(); }
    #endregion

    #region Arithmetic and comparison
    /// <summary>
    /// Arithmetic with a Null operand gives Null.
    /// </summary>
    public static OracleDecimal operator +(OracleDecimal value1, OracleDecimal value2)
    {
        return (value1.IsNull || value2.IsNull) ? Null : new OracleDecimal(value1.m_value + value2.m_value);
    }

    public static OracleDecimal operator -(OracleDecimal value1, OracleDecimal value2)
    {
        return (value1.IsNull || value2.IsNull) ? Null : new OracleDecimal(value1.m_value - value2.m_value);
    }

    public static OracleDecimal operator *(OracleDecimal value1, OracleDecimal value2)
    {
        return (value1.IsNull || value2.IsNull) ? Null : new OracleDecimal(value1.m_value * value2.m_value);
    }

    public static OracleDecimal operator /(OracleDecimal value1, OracleDecimal value2)
    {
        return (value1.IsNull || value2.IsNull) ? Null : new OracleDecimal(value1.m_value / value2.m_value);
    }

    /// <summary>
    /// Null sorts before every value and equals only Null.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj == null || obj == DBNull.Value)
            return IsNull ? 0 : 1;
        if (!(obj is OracleDecimal))
            throw new ArgumentException("obj");
        OracleDecimal other = (OracleDecimal)obj;
        if (IsNull || other.IsNull)
            return (IsNull ? 0 : 1) - (other.IsNull ? 0 : 1);
        return m_value.CompareTo(other.m_value);
    }

    public override bool Equals(object obj)
    {
        return obj is OracleDecimal && CompareTo(obj) == 0;
    }

    public override int GetHashCode()
    {
        return IsNull ? 0 : m_value.GetHashCode();
    }

    public static bool operator ==(OracleDecimal value1, OracleDecimal value2) { return value1.CompareTo(value2) == 0; }
    public static bool operator !=(OracleDecimal value1, OracleDecimal value2) { return value1.CompareTo(value2) != 0; }
    public static bool operator <(OracleDecimal value1, OracleDecimal value2) { return value1.CompareTo(value2) < 0; }
    public static bool operator >(OracleDecimal value1, OracleDecimal value2) { return value1.CompareTo(value2) > 0; }
    public static bool operator <=(OracleDecimal value1, OracleDecimal value2) { return value1.CompareTo(value2) <= 0; }
    public static bool operator >=(OracleDecimal value1, OracleDecimal value2) { return value1.CompareTo(value2) >= 0; }
    #endregion
}
