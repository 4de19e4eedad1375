/*
 * Specializes connection support for the thin provider. It finds the explorer connection under the
 * thin provider GUID and the current connection string, reports the managed data access provider
 * to the management layer, and returns a fixed provider GUID string.
 */
using System.Data.OleDb;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using Oracle.Management.Omo;
using Microsoft.Win32;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderThinConnectionSupport : OracleProviderConnectionSupport
  {
    public override IVsDataExplorerConnection ExplorerConnection
    {
      get
      {
        return
            OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
            OracleProviderConstants.s_vProviderThinGuid, ConnectionString, false);
      }
    }

    public override Oracle.Management.Omo.DbProvider OracleDbProvider
    {
      get
      {
        return Oracle.Management.Omo.DbProvider.OracleManagedDataAccessDbProvider;
      }
    }

    public override string GetDataProviderGuidString()
    {
      return "9D8FDBB9-EE60-4787-B7AE-49831D34AD4B";
    }
  }
}
