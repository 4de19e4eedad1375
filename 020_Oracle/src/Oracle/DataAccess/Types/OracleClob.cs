using System;
using System.Text;
using Oracle.DataAccess.Client;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle CLOB or NCLOB. The character data is held in memory; a LOB locator handed over by the
/// external-procedure host is a value context holding the characters as UTF-16.
/// </summary>
public sealed class OracleClob : IDisposable, INullable, ICloneable
{
    #region Private variables declaration
    private bool m_bNotNull = true;
    private bool m_doneDispose;
    private bool m_isNClob;
    private StringBuilder m_data = new StringBuilder();
    /// <summary>
    /// The character position Write continues at.
    /// </summary>
    private long m_position;
    private OracleConnection m_connection;
    #endregion

    public static readonly OracleClob Null = new OracleClob();

    #region Constructors
    private OracleClob()
    {
        m_bNotNull = false;
    }

    /// <summary>
    /// A new, empty temporary CLOB on the connection.
    /// </summary>
    public OracleClob(OracleConnection con) : this(con, false, false) { }

    public OracleClob(OracleConnection con, bool bCaching, bool bNCLOB)
    {
        if (con == null)
            throw new ArgumentNullException("con");
        m_connection = con;
        m_isNClob = bNCLOB;
    }

    /// <summary>
    /// A new, empty temporary CLOB of the external-procedure session.
    /// </summary>
    public OracleClob(bool bCaching, bool bNCLOB)
    {
        m_isNClob = bNCLOB;
    }

    /// <summary>
    /// The CLOB whose locator the external-procedure host handed over.
    /// </summary>
    public OracleClob(IntPtr lobLocator, bool bCaching, bool bNCLOB, bool bTemporary)
    {
        m_isNClob = bNCLOB;
        m_data.Append(Encoding.Unicode.GetString(OpoValCtx.ReadBytes(lobLocator)));
    }
    #endregion

    #region Properties
    public bool IsNull
    {
        get { return !m_bNotNull; }
    }

    public bool IsNClob
    {
        get { return m_isNClob; }
    }

    public OracleConnection Connection
    {
        get { return m_connection; }
    }

    /// <summary>
    /// The whole content.
    /// </summary>
    public string Value
    {
        get
        {
            CheckValid();
            return m_data.ToString();
        }
    }

    /// <summary>
    /// The length in characters.
    /// </summary>
    public long Length
    {
        get
        {
            CheckValid();
            return m_data.Length;
        }
    }

    public long Position
    {
        get
        {
            CheckValid();
            return m_position;
        }
        set
        {
            CheckValid();
            if (value < 0 || value > m_data.Length)
                throw new ArgumentOutOfRangeException("value");
            m_position = value;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Writes count characters of buffer from offset at Position, overwriting and extending, and
    /// moves Position past them.
    /// </summary>
    public void Write(char[] buffer, int offset, int count)
    {
        CheckValid();
        CheckRange(buffer, offset, count);
        int position = (int)m_position;
        int overwrite = Math.Min(count, m_data.Length - position);
        m_data.Remove(position, overwrite);
        m_data.Insert(position, buffer, offset, count);
        m_position = position + count;
    }

    /// <summary>
    /// Appends count characters of buffer from offset at the end.
    /// </summary>
    public void Append(char[] buffer, int offset, int count)
    {
        CheckValid();
        CheckRange(buffer, offset, count);
        m_data.Append(buffer, offset, count);
    }

    /// <summary>
    /// Creates a LOB locator (value context) holding the content for the external-procedure host.
    /// </summary>
    public IntPtr AllocValCtxFromCtx()
    {
        return OpoValCtx.AllocBytes(Encoding.Unicode.GetBytes(Value));
    }

    public object Clone()
    {
        CheckValid();
        OracleClob clone = (OracleClob)MemberwiseClone();
        clone.m_data = new StringBuilder(m_data.ToString());
        return clone;
    }

    public void Close()
    {
        Dispose();
    }

    public void Dispose()
    {
        m_doneDispose = true;
    }

    private void CheckValid()
    {
        if (m_doneDispose)
            throw new ObjectDisposedException(GetType().Name);
        if (!m_bNotNull)
            throw new OracleNullValueException();
    }

    internal static void CheckRange(Array buffer, int offset, int count)
    {
        if (buffer == null)
            throw new ArgumentNullException("buffer");
        if (offset < 0 || count < 0 || offset + count > buffer.Length)
            throw new ArgumentOutOfRangeException("count");
    }
    #endregion
}
