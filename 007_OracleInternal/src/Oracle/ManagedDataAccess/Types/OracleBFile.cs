namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An Oracle BFILE locator (a file in a server directory), or null.</summary>
  public sealed class OracleBFile : INullable
  {
    internal string m_directoryName;
    internal string m_fileName;

    public static readonly OracleBFile Null = new OracleBFile(null, null);

    internal bool m_bClosed;

    /// <summary>Closes the file when its connection closes.</summary>
    internal System.Threading.Tasks.Task CloseAsync()
    {
      m_bClosed = true;
      return System.Threading.Tasks.Task.CompletedTask;
    }

    internal OracleBFile(string directoryName, string fileName)
    {
      m_directoryName = directoryName;
      m_fileName = fileName;
    }

    public bool IsNull { get { return m_fileName == null; } }
  }
}
