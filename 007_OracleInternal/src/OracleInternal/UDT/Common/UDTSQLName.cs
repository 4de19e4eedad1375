namespace OracleInternal.UDT.Common
{
  /// <summary>
  /// The schema-qualified name of a user-defined type, with the type id the server gave it.
  /// </summary>
  internal class UDTSQLName
  {
    internal string m_schema;
    internal string m_typeName;
    internal byte[] m_toid;

    internal UDTSQLName(string schema, string typeName, byte[] toid = null)
    {
      m_schema = schema;
      m_typeName = typeName;
      m_toid = toid;
    }

    internal string FullName
    {
      get { return string.IsNullOrEmpty(m_schema) ? m_typeName : m_schema + "." + m_typeName; }
    }

    public override string ToString()
    {
      return FullName;
    }
  }
}
