using System;
using System.IO;
using Oracle.DataAccess.Client;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle BLOB. The data is held in memory; a LOB locator handed over by the
/// external-procedure host is a value context holding the bytes.
/// </summary>
public sealed class OracleBlob : IDisposable, INullable, ICloneable
{
    #region Private variables declaration
    private bool m_bNotNull = true;
    private bool m_doneDispose;
    private MemoryStream m_data = new MemoryStream();
    private OracleConnection m_connection;
    #endregion

    public static readonly OracleBlob Null = new OracleBlob();

    #region Constructors
    private OracleBlob()
    {
        m_bNotNull = false;
    }

    /// <summary>
    /// A new, empty temporary BLOB on the connection.
    /// </summary>
    public OracleBlob(OracleConnection con) : this(con, false) { }

    public OracleBlob(OracleConnection con, bool bCaching)
    {
        if (con == null)
            throw new ArgumentNullException("con");
        m_connection = con;
    }

    /// <summary>
    /// A new, empty temporary BLOB of the external-procedure session.
    /// </summary>
    public OracleBlob(bool bCaching)
    {
    }

    /// <summary>
    /// The BLOB whose locator the external-procedure host handed over.
    /// </summary>
    public OracleBlob(IntPtr lobLocator, bool bCaching, bool bTemporary)
    {
        byte[] data = OpoValCtx.ReadBytes(lobLocator);
        m_data.Write(data, 0, data.Length);
        m_data.Position = 0;
    }
    #endregion

    #region Properties
    public bool IsNull
    {
        get { return !m_bNotNull; }
    }

    public OracleConnection Connection
    {
        get { return m_connection; }
    }

    public byte[] Value
    {
        get
        {
            CheckValid();
            return m_data.ToArray();
        }
    }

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
            return m_data.Position;
        }
        set
        {
            CheckValid();
            m_data.Position = value;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Writes count bytes of buffer from offset at Position and moves Position past them.
    /// </summary>
    public void Write(byte[] buffer, int offset, int count)
    {
        CheckValid();
        OracleClob.CheckRange(buffer, offset, count);
        m_data.Write(buffer, offset, count);
    }

    /// <summary>
    /// Appends count bytes of buffer from offset at the end.
    /// </summary>
    public void Append(byte[] buffer, int offset, int count)
    {
        CheckValid();
        OracleClob.CheckRange(buffer, offset, count);
        long position = m_data.Position;
        m_data.Seek(0, SeekOrigin.End);
        m_data.Write(buffer, offset, count);
        m_data.Position = position;
    }

    /// <summary>
    /// Creates a LOB locator (value context) holding the data for the external-procedure host.
    /// </summary>
    public IntPtr AllocValCtxFromCtx()
    {
        return OpoValCtx.AllocBytes(Value);
    }

    public object Clone()
    {
        CheckValid();
        OracleBlob clone = (OracleBlob)MemberwiseClone();
        clone.m_data = new MemoryStream();
        clone.m_data.Write(m_data.ToArray(), 0, (int)m_data.Length);
        clone.m_data.Position = m_data.Position;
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
    #endregion
}
