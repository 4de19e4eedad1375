using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>Builds and reads connection strings of this driver ("key=value;" pairs, keys without case).</summary>
  public sealed class OracleConnectionStringBuilder : DbConnectionStringBuilder
  {
    public OracleConnectionStringBuilder() { }

    public OracleConnectionStringBuilder(string connectionString)
    {
      ConnectionString = connectionString;
    }

    /// <summary>True when the connection string names the attribute (with a value).</summary>
    internal bool IsConnectionStringAttributeSet(string keyword)
    {
      object value;
      return TryGetValue(keyword, out value) && value != null && value.ToString().Length > 0;
    }
  }
}
