using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    // I am only overloading the enhanced OracleUIVDataGridViewRadioButtonColumn with an enhanced cell here b/c I want the Visual Designer to recognize this type of column
    class OracleUIVDataGridViewRadioButtonColumn : DataGridViewColumn
    {
        /// <summary>
        /// The template cell decides the type of every cell created for this column.
        /// </summary>
        public OracleUIVDataGridViewRadioButtonColumn() : base(new OracleUIVDataGridViewRadioButtonCell()) { }
    }
}
