using System;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle RAW / LONG RAW value, held as a byte array with a null flag.
/// </summary>
[Serializable]
public struct OracleBinary : IComparable, INullable
{
    private bool m_bNotNull;
    private byte[] m_value;

    public static readonly OracleBinary Null = new OracleBinary();

    /// <summary>
    /// A null array gives Null; the bytes are copied.
    /// </summary>
    public OracleBinary(byte[] bytes)
    {
        m_value = bytes == null ? null : (byte[])bytes.Clone();
        m_bNotNull = bytes != null;
    }

    public bool IsNull
    {
        get { return !m_bNotNull; }
    }

    public byte[] Value
    {
        get
        {
            if (!m_bNotNull)
                throw new OracleNullValueException();
            return (byte[])m_value.Clone();
        }
    }

    public int Length
    {
        get { return Value.Length; }
    }

    /// <summary>
    /// The bytes in hexadecimal, as Oracle shows RAW data; "null" for Null.
    /// </summary>
    public override string ToString()
    {
        return m_bNotNull ? BitConverter.ToString(m_value).Replace("-", "") : "null";
    }

    /// <summary>
    /// Compares byte by byte; a shorter prefix sorts first.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (!(obj is OracleBinary))
            throw new ArgumentException("obj");
        OracleBinary other = (OracleBinary)obj;
        if (IsNull || other.IsNull)
            return (IsNull ? 0 : 1) - (other.IsNull ? 0 : 1);
        for (int i = 0; i < m_value.Length && i < other.m_value.Length; i++)
        {
            if (m_value[i] != other.m_value[i])
                return m_value[i].CompareTo(other.m_value[i]);
        }
        return m_value.Length.CompareTo(other.m_value.Length);
    }

    public override bool Equals(object obj)
    {
        return obj is OracleBinary && CompareTo(obj) == 0;
    }

    public override int GetHashCode()
    {
        return IsNull ? 0 : m_value.Length;
    }

    public static implicit operator OracleBinary(byte[] bytes) { return new OracleBinary(bytes); }
    public static explicit operator byte[](OracleBinary value) { return value.Value; }
}
