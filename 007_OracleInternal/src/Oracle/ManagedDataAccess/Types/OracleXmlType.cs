namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>An Oracle XMLType value (its XML text), or null.</summary>
  public sealed class OracleXmlType : INullable
  {
    internal string m_xml;

    public static readonly OracleXmlType Null = new OracleXmlType(null);

    internal OracleXmlType(string xml) { m_xml = xml; }

    public bool IsNull { get { return m_xml == null; } }

    internal bool m_bClosed;

    /// <summary>Closes the value when its connection closes.</summary>
    internal void Close() { m_bClosed = true; }

    public string Value
    {
      get
      {
        if (m_xml == null) throw new OracleNullValueException();
        return m_xml;
      }
    }
  }
}
