namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An Oracle REF (a reference to an object row), or null.</summary>
  public sealed class OracleRef : INullable
  {
    internal byte[] m_refBytes;

    public static readonly OracleRef Null = new OracleRef(null);

    internal OracleRef(byte[] refBytes) { m_refBytes = refBytes; }

    public bool IsNull { get { return m_refBytes == null; } }

    internal bool m_bClosed;

    /// <summary>Closes the reference when its connection closes.</summary>
    internal void Close() { m_bClosed = true; }
  }
}
