using System.Windows.Forms;

namespace Oracle.VsDevTools
{
	/// <summary>ReadOnly OracleUIVDataGridTableColumnStyle - this is not used in edit mode; nor does it return anything to edit</summary>
	internal class OracleUIVDataGridReadOnlyColumnStyle : OracleUIVDataGridColumnStyleBase
	{
		/// <summary>
		/// Only stored here; this class does not use it in any sizing.
		/// </summary>
		private int m_widthAdjustmentFactor;

		/// <summary>Initializes an instance of the OracleUIVDataGridReadOnlyColumnStyle class.</summary>
		public OracleUIVDataGridReadOnlyColumnStyle()
			: base(null)
		{
		}


		/// <summary>
		/// Adjustment factor for the width of the column.
		/// </summary>
		public int WidthAdjustmentFactor
		{
			get
			{
				return m_widthAdjustmentFactor;
			}
			set 
			{
				m_widthAdjustmentFactor = value;
			}
		}
	}
}
