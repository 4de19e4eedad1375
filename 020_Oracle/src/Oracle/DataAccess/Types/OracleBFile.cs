using System;
using Oracle.DataAccess.Client;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle BFILE: a read-only file named by a directory alias and a file name. The file's data
/// is held in memory once known; a BFILE locator handed over by the external-procedure host is a
/// value context holding the bytes.
/// </summary>
public sealed class OracleBFile : IDisposable, INullable, ICloneable
{
    #region Private variables declaration
    private bool m_bNotNull = true;
    private bool m_doneDispose;
    private byte[] m_data;
    private string m_directoryName;
    private string m_fileName;
    private OracleConnection m_connection;
    #endregion

    public static readonly OracleBFile Null = new OracleBFile();

    #region Constructors
    private OracleBFile()
    {
        m_bNotNull = false;
    }

    /// <summary>
    /// The BFILE that names fileName in the directory alias directoryName on the connection.
    /// </summary>
    public OracleBFile(OracleConnection con, string directoryName, string fileName)
    {
        if (con == null)
            throw new ArgumentNullException("con");
        m_connection = con;
        m_directoryName = directoryName;
        m_fileName = fileName;
    }

    /// <summary>
    /// The BFILE whose locator the external-procedure host handed over.
    /// </summary>
    public OracleBFile(IntPtr bfileLocator)
    {
        m_data = OpoValCtx.ReadBytes(bfileLocator);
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

    public string DirectoryName
    {
        get { return m_directoryName; }
    }

    public string FileName
    {
        get { return m_fileName; }
    }

    /// <summary>
    /// The file's data; a BFILE that only names a file has not read it and throws.
    /// </summary>
    public byte[] Value
    {
        get
        {
            CheckValid();
            if (m_data == null)
                throw new InvalidOperationException("The BFILE is not open");
            return (byte[])m_data.Clone();
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Creates a BFILE locator (value context) holding the data for the external-procedure host.
    /// </summary>
    public IntPtr AllocValCtxFromCtx()
    {
        return OpoValCtx.AllocBytes(Value);
    }

    public object Clone()
    {
        CheckValid();
        return MemberwiseClone();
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
