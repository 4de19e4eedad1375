using System;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// This class represents the dynamically assembled specializer.
  /// </summary>
  class OracleDataSourceSpecializer : DataSourceSpecializer
  {
    public OracleDataSourceSpecializer()
      : base()
    {
    } // Constructor

    /// <summary>
    /// Every connection string maps to the same data source, whatever the string holds.
    /// </summary>
    public override Guid DeriveDataSource(string connectionString)
    {
      return OracleProviderUtilities.s_vFilterSource;
    } // DeriveDataSource
  } // OracleDataSourceSpecializer
} // namespace Oracle.VsDevTools.DDEX
