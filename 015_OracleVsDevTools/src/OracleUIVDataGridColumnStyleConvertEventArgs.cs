/*
 * Carries the CurrencyManager and the row number that a conversion belongs to, alongside the value
 * and target type held by ConvertEventArgs. Both are fixed in the constructor and exposed as
 * read-only fields.
 */
namespace Oracle.VsDevTools
{
  using System;
  using System.Windows.Forms;

  // This type is public
  public class OracleUIVDataGridColumnStyleConvertEventArgs : ConvertEventArgs
  {
    public readonly CurrencyManager DataSource;
    public readonly int RowNum;

    public OracleUIVDataGridColumnStyleConvertEventArgs(object value, Type type, 
      CurrencyManager dataSource, int rowNum)
      : base(value, type)
    {
      this.DataSource = dataSource;
      this.RowNum = rowNum;
    }
  }
}
