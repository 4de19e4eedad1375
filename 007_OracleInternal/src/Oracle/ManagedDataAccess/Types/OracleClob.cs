using System;
using System.Text;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>
  /// A CLOB / NCLOB. One made by the application is a temporary LOB of its connection: written to
  /// here and sent with the command it is bound to.
  /// </summary>
  public sealed class OracleClob : IDisposable, INullable, ICloneable
  {
    OracleConnection m_connection;
    readonly bool m_bNClob;
    readonly bool m_bCaching;
    StringBuilder m_data;
    bool m_bDisposed;

    public static readonly OracleClob Null = new OracleClob();

    OracleClob() { }

    public OracleClob(OracleConnection con) : this(con, false, false) { }

    public OracleClob(OracleConnection con, bool bCaching, bool bNCLOB)
    {
      if (con == null)
        throw new ArgumentNullException("con");
      con.CheckOpen();
      m_connection = con;
      m_bCaching = bCaching;
      m_bNClob = bNCLOB;
      m_data = new StringBuilder();
    }

    internal OracleClob(OracleConnection con, string value)
    {
      m_connection = con;
      m_data = new StringBuilder(value);
    }

    public bool IsNull { get { return m_data == null; } }

    public bool IsNClob { get { return m_bNClob; } }

    public OracleConnection Connection { get { return m_connection; } }

    public long Length { get { CheckUsable(); return m_data.Length; } }

    public string Value { get { CheckUsable(); return m_data.ToString(); } }

    /// <summary>Writes count characters of buffer (from offset) at the end of the LOB.</summary>
    public void Write(char[] buffer, int offset, int count)
    {
      CheckUsable();
      m_data.Append(buffer, offset, count);
    }

    public void Append(OracleClob obj) { CheckUsable(); m_data.Append(obj.Value); }

    public void Erase() { CheckUsable(); m_data.Length = 0; }

    public object Clone()
    {
      CheckUsable();
      return new OracleClob(m_connection, m_data.ToString());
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
