/*
 * Builds a one-row description of a database link from its schema, name and host restrictions,
 * without any database query. The display name takes the form schema.name@host. The row goes into
 * the connection's shared DBLinkDataTable, which is cleared first and then assigned as the object
 * table.
 */
using System.Data;
using System.Text;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Database links.
  /// </summary>
  internal class OracleProviderDBLinkSelector : OracleProviderObjectSelector
  {
    /// <summary>
    /// default ctor.
    /// </summary>
    public OracleProviderDBLinkSelector()
    {
    }

    /// <summary>
    /// the only ctor actually used.
    /// </summary>
    /// <param name="connection">input data connection</param>
    public OracleProviderDBLinkSelector(Microsoft.VisualStudio.Data.Services.IVsDataConnection connection)
      : base(connection)
    {
    }

    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

      // Indexes 0 to 2 are read unconditionally, so restrictions needs at least three entries; a
      // non-string value turns into null through as.
      string       dbLinkSchemaName = restrictions[0] as string;
      string       dbLinkName       = restrictions[1] as string;
      string       dbLinkHostName   = restrictions[2] as string;
      StringBuilder sbDisplayName   = new StringBuilder(128);

      // A null or empty schema falls back to the connection's default schema, but only for the
      // display name; the row keeps the original schema value. For example, schema null, default
      // HR, name L1 and host H give HR.L1@H.
      if ((null == dbLinkSchemaName) ||
          (0 == dbLinkSchemaName.Length))
      {
        sbDisplayName.Append(ConnectionSupport.UILConnection.DefaultSchemaName);       
      }
      else
      {
         sbDisplayName.Append(dbLinkSchemaName);
      }

      sbDisplayName.Append('.');
      // A null name or host appends nothing, so the dot and the at sign still appear, e.g. HR.@H.
      sbDisplayName.Append(dbLinkName);
      sbDisplayName.Append('@');
      sbDisplayName.Append(dbLinkHostName);

      DataTable dt = ConnectionSupport.DBLinkDataTable;
      // The table is owned by ConnectionSupport and reused. Clearing it drops the previous link's
      // row, and the values are added by position, so they follow that table's column order.
      dt.Clear();
      dt.Rows.Add(new object[]{sbDisplayName.ToString(),dbLinkSchemaName,dbLinkName,dbLinkHostName});
      ObjectDataTable = dt;
    }
  }
}
