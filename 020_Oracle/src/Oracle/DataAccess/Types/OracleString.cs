using System;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle character value (CHAR, VARCHAR2, NCHAR, NVARCHAR2, LONG), held as a string with a null
/// flag.
/// </summary>
[Serializable]
public struct OracleString : IComparable, INullable
{
    private bool m_bNotNull;
    private string m_value;

    public static readonly OracleString Null = new OracleString();

    /// <summary>
    /// A null string gives Null.
    /// </summary>
    public OracleString(string data)
    {
        m_value = data;
        m_bNotNull = data != null;
    }

    public bool IsNull
    {
        get { return !m_bNotNull; }
    }

    public string Value
    {
        get
        {
            if (!m_bNotNull)
                throw new OracleNullValueException();
            return m_value;
        }
    }

    public int Length
    {
        get { return Value.Length; }
    }

    public override string ToString()
    {
        return m_bNotNull ? m_value : "null";
    }

    public int CompareTo(object obj)
    {
        if (!(obj is OracleString))
            throw new ArgumentException("obj");
        OracleString other = (OracleString)obj;
        if (IsNull || other.IsNull)
            return (IsNull ? 0 : 1) - (other.IsNull ? 0 : 1);
        return string.CompareOrdinal(m_value, other.m_value);
    }

    public override bool Equals(object obj)
    {
        return obj is OracleString && CompareTo(obj) == 0;
    }

    public override int GetHashCode()
    {
        return IsNull ? 0 : m_value.GetHashCode();
    }

    public static bool operator ==(OracleString value1, OracleString value2) { return value1.CompareTo(value2) == 0; }
    public static bool operator !=(OracleString value1, OracleString value2) { return value1.CompareTo(value2) != 0; }
    public static implicit operator OracleString(string value) { return new OracleString(value); }
    public static explicit operator string(OracleString value) { return value.Value; }
}
