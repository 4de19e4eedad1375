namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
  /// <summary>
  /// Class containing a pair of source schema name and target schema name.
  /// </summary>
  internal class SchemaCompareSrcTargetSchemaNames
  {
    /// <summary>
    /// Private field: Source schema name.
    /// </summary>
    private string m_src;
    /// <summary>
    /// Private field: Target schema name.
    /// </summary>
    private string m_tgt;
    /// <summary>
    /// Property for source schema name.
    /// </summary>
    /// <value>Returns source schema name.</value>
    internal string SourceSchemaName
    {
      // Read-only after construction: the pair cannot be changed once built, so it can be shared
      // freely.
      get
      {
        return m_src;
      }
    }
    /// <summary>
    /// Property for target schema name.
    /// </summary>
    /// <value>Returns target schema name.</value>
    internal string TargetSchemaName
    {
      get
      {
        return m_tgt;
      }
    }

    /// <summary>
    /// Public constructos for SchemaCompareSrcTargetSchemaNames class.
    /// </summary>
    /// <param name="src">Source schema name parameter.</param>
    /// <param name="tgt">Target schema name parameter.</param>
    public SchemaCompareSrcTargetSchemaNames(string src, string tgt)
    {
      // Both names are stored exactly as passed; null or empty values are kept as they are and no
      // check is made.
      m_src = src;
      m_tgt = tgt;
    }

  }
}
