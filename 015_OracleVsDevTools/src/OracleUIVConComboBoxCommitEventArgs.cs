using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// OracleUIVConCommitEventArgs that allows passing in Text to a ComboBox.
	/// </summary>
	public class OracleUIVConComboBoxCommitEventArgs : OracleUIVConCommitEventArgs
	{
		// Control for which refresh is occurring.
		public readonly OracleUIVConComboBox OracleUIVConComboBox;

		// Default constructor.
		public OracleUIVConComboBoxCommitEventArgs(OracleUIVConComboBox
			controller, Object[] value, Object[] oldValue) :
				base(controller, value, oldValue)
		{
			// The strongly typed controller is kept alongside the base reference, so handlers can
			// reach the combo box-specific members without a cast.
			OracleUIVConComboBox = controller;
		}

		//
		// Common values.
		//

		public ComboBox ComboBox
		{
			get {return OracleUIVConComboBox.ComboBox;}
		}
		/// <summary>
		/// These read the live control at the moment they are called, not a value captured when the
		/// args were made.
		/// </summary>
		public Int32 SelectedIndex
		{
			get {return ComboBox.SelectedIndex;}
		}
		public String Text
		{
			get {return ComboBox.Text;}
		}
	}
}
