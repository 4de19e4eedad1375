using System;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>
  /// A BLOB. One made by the application is a temporary LOB of its connection: written to here and
  /// sent with the command it is bound to.
  /// </summary>
  public sealed class OracleBlob : IDisposable, INullable, ICloneable
  {
    OracleConnection m_connection;
    MemoryStream m_data;
    bool m_bDisposed;

    public static readonly OracleBlob Null = new OracleBlob();

    OracleBlob() { }

    public OracleBlob(OracleConnection con) : this(con, false) { }

    public OracleBlob(OracleConnection con, bool bCaching)
    {
      if (con == null)
        throw new ArgumentNullException("con");
      con.CheckOpen();
      m_connection = con;
      m_data = new MemoryStream();
    }

    internal OracleBlob(OracleConnection con, byte[] value)
    {
      m_connection = con;
      m_data = new MemoryStream();
      m_data.Write(value, 0, value.Length);
    }

    public bool IsNull { get { return m_data == null; } }

    public OracleConnection Connection { get { return m_connection; } }

    public long Length { get { CheckUsable(); return m_data.Length; } }

    public byte[] Value { get { CheckUsable(); return m_data.ToArray(); } }

    /// <summary>Writes count bytes of buffer (from offset) at the end of the LOB.</summary>
    public void Write(byte[] buffer, int offset, int count)
    {
      CheckUsable();
      m_data.Seek(0, SeekOrigin.End);
      m_data.Write(buffer, offset, count);
    }

    public void Erase() { CheckUsable(); m_data.SetLength(0); }

    public object Clone()
    {
      CheckUsable();
      return new OracleBlob(m_connection, m_data.ToArray());
    }

    void CheckUsable()
    {
      if (m_data == null) throw new OracleNullValueException();
      if (m_bDisposed) throw new ObjectDisposedException(GetType().Name);
    }

    public void Dispose()
    {
      m_bDisposed = true;
      m_connection = null;
    }

    /// <summary>Closes the LOB when its connection closes.</summary>
    internal System.Threading.Tasks.Task CloseAsync()
    {
      Dispose();
      return System.Threading.Tasks.Task.CompletedTask;
    }
  }
}
