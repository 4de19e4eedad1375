using System;
using System.Text;
using Oracle.DataAccess.Client;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle REF: a reference to a row of an object table, held as the bytes of its hexadecimal form.
/// </summary>
public sealed class OracleRef
{
    #region Private variables declaration
    private byte[] m_refBytes;
    private OracleConnection m_connection;
    #endregion

    /// <summary>
    /// The REF on the connection whose hexadecimal form is hexStr.
    /// </summary>
    public OracleRef(OracleConnection con, string hexStr)
    {
        if (con == null)
            throw new ArgumentNullException("con");
        if (hexStr == null)
            throw new ArgumentNullException("hexStr");
        if (hexStr.Length % 2 != 0)
            throw new ArgumentException(hexStr, "hexStr");
        m_connection = con;
        m_refBytes = new byte[hexStr.Length / 2];
        for (int i = 0; i < m_refBytes.Length; i++)
            m_refBytes[i] = Convert.ToByte(hexStr.Substring(2 * i, 2), 16);
    }

    /// <summary>
    /// The REF in its hexadecimal form.
    /// </summary>
    public string Value
    {
        get
        {
            StringBuilder sb = new StringBuilder(m_refBytes.Length * 2);
            foreach (byte b in m_refBytes)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }
    }
}
