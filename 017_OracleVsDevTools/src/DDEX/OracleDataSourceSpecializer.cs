/*
 * Returns OracleProviderUtilities.s_vFilterSource as the data source GUID for every connection
 * string, without reading the string.
 */
using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
    class OracleDataSourceSpecializer : DataSourceSpecializer
    {
        public OracleDataSourceSpecializer()
        {
        }

        public override Guid DeriveDataSource(string connectionString)
        {
            return OracleProviderUtilities.s_vFilterSource;
        }


    }
}
