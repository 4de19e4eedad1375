namespace OracleInternal.TTC
{
  /// <summary>
  /// The description of one column the server returns with a query or a bulk copy: its external
  /// type code (SQLT), name, size, precision and scale.
  /// </summary>
  internal class ColumnDescribeInfo
  {
    internal int m_dataType;
    internal string m_columnName;
    internal int m_maxLength;
    internal int m_precision;
    internal int m_scale;
    internal bool m_bNullable = true;
  }
}
