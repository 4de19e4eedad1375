using System.Data;
using System.Globalization;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Implement the concept of a navigated collection,
  /// for types that exhibit nested functionality (i.e. a child
  /// whose detail information is contained within a member collection).
  /// So, a Table's detail is available via Constraints, DmlTriggers, for
  /// exampe.
  /// </summary>
  internal class OracleProviderNavigationObjectSelector : OracleProviderObjectSelector
  {
    /// <summary>
    /// Schema for a navigated object list is entity set name and relative collection name.
    /// </summary>
    protected override DataTable ObjectDataTable
    {
      get
      {
        // The table is built once, on first use, with two string columns: the entity name and the
        // child collection name.
        if (null == m_vObjectDataTable)
        {
          m_vObjectDataTable                    = new DataTable();
          m_vObjectDataTable.Locale             = CultureInfo.CurrentCulture;
          m_vObjectDataTable.Columns.Add("Name", typeof(string));
          m_vObjectDataTable.Columns.Add("Collection", typeof(string));
          // Names are compared case-sensitively, so names differing only in case stay distinct.
          m_vObjectDataTable.CaseSensitive      = true;
        }
        return m_vObjectDataTable;
      }
    }


    /// <summary>
    /// default ctor.
    /// </summary>
    public OracleProviderNavigationObjectSelector()
    {
    }

    /// <summary>
    /// the only ctor actually used.
    /// </summary>
    /// <param name="connection">input data connection</param>
    public OracleProviderNavigationObjectSelector(Microsoft.VisualStudio.Data.Services.IVsDataConnection connection)
      : base(connection)
    {
    }

    /// <summary>
    /// Holds one row: the name from parameters[0] and the collection from restrictions[1]; the
    /// database is not queried.
    /// </summary>
    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      // Cleared first so the previous navigation row does not remain.
      ObjectDataTable.Clear();
      ObjectDataTable.Rows.Add(new object[]{parameters[0] as string, restrictions[1] as string});
    }
  }
}
