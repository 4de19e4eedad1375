using System;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// An Oracle specialized implementation of DataSourceSpecializer. Every connection string
  /// is resolved to this provider's data source.
  /// </summary>
  internal class OracleDataSourceSpecializer : DataSourceSpecializer
  {
    /// <summary>
    /// Default constructor. 
    /// </summary>
    public OracleDataSourceSpecializer()
      : base()
    {
    }

    /// <summary>
    /// Performs the data source resolution. This implementation always claims the
    /// connection string for this provider's data source.
    /// </summary>
    /// <param name="connectionString"></param>
    /// <returns></returns>
    public override Guid DeriveDataSource(string connectionString)
    {
      // Every connection string maps to the same data source GUID, whatever it contains.
      return OracleProviderUtilities.s_vFilterSource;
    }
  }
}
