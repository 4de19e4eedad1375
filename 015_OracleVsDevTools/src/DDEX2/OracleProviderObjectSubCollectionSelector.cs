using System.Data;
using Microsoft.VisualStudio.Data.Services;
using System.Globalization;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// An extension from OracleProviderObjectSelector to enhance the execution of sub collection select.
  /// This object will only limit the result data table with only the requested restriction value.
  /// This will be more flexible since it will be universal and use a common data table.
  /// </summary>
  internal class OracleProviderObjectSubCollectionSelector : OracleProviderObjectSelector
  {
    #region overrides
    /// <summary>
    /// CaseSensitive makes row lookups tell names apart by case, so "Emp" and "EMP" stay separate
    /// rows.
    /// </summary>
    protected override DataTable ObjectDataTable
    {
      get
      {
        if (m_vObjectDataTable == null)
        {
          m_vObjectDataTable = new DataTable();
          m_vObjectDataTable.Locale = CultureInfo.CurrentCulture;
          m_vObjectDataTable.Columns.Add("Name", typeof(string));
          m_vObjectDataTable.CaseSensitive = true;             
        }
        return m_vObjectDataTable;
      }
    }

    /// <summary>
    /// Nothing is queried. The table always ends up holding exactly one row whose Name is the first
    /// restriction, and the other arguments are ignored.
    /// </summary>
    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      //
      // parameter contains the items in restriction collection.
      //  Duplicated any information that were in restriction collection.
      //
      //Create a dummy data row with generic name column
      ObjectDataTable.Clear();
      // Throws if restrictions is null or empty, and a null first restriction becomes a row with a
      // null Name.
      ObjectDataTable.Rows.Add(new object[] { restrictions[0] });
    }
   #endregion
   #region constructors

    public OracleProviderObjectSubCollectionSelector()
    : base()
    {
    }
    
    public OracleProviderObjectSubCollectionSelector(IVsDataConnection connection)
    : base(connection)
    {
    }
    #endregion
  }
}
