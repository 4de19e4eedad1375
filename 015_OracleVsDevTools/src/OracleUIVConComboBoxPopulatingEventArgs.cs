using System;
using System.Data;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// EventArgs for when OracleUIVConComboBox is Populating.
	/// </summary>
	public class OracleUIVConComboBoxPopulatingEventArgs : EventArgs
	{
		// OracleUIVConComboBox for which we've been called.
		public readonly OracleUIVConComboBox OracleUIVConComboBox;

		// Our constructor just takes and saves the controller.
		public OracleUIVConComboBoxPopulatingEventArgs(
			OracleUIVConComboBox controller) : base()
		{
			// The args carry only the controller; handlers fill the list through it, for example
			// with AddItem.
			OracleUIVConComboBox = controller;
		}

		//
		// The Row currently being edited by the OracleUIVConComboBox or
		//   OracleUIVDataGridComboBoxColumnStyle.
		//
		public DataRow Row
		{
			// In a grid this is the current DataView row; outside a grid it comes from the base
			// Row, and it may be null.
			get {return OracleUIVConComboBox.Row;}
		}
	}
}
