using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// OracleUIVConRefreshEventArgs that allows passing in a selected index
	///   and text for a ComboBox.
	///
	/// This class doesn't cater to changing the item lists being used by
	///   ComboBox.
	/// </summary>
	public class OracleUIVConComboBoxRefreshEventArgs :
		OracleUIVConRefreshEventArgs
	{
		//
		// Member variable(s) and constructor
		//

		// Text of the combo box to initialize.
		protected String   m_text;
		/// <summary>
		/// -1 means no item is selected; OnRefreshing fills this in and OnRefreshed reads it
		/// instead of searching again.
		/// </summary>
		public int SelectedIndex;

		// Control for which refresh is occurring.
		public readonly OracleUIVConComboBox OracleUIVConComboBox;

		public OracleUIVConComboBoxRefreshEventArgs(OracleUIVConComboBox
			controller, Object[] values) : base(controller, values)
		{
			OracleUIVConComboBox = controller;
			// The text starts empty rather than null because the Text setter asserts non-null.
			m_text = String.Empty;
			SelectedIndex = -1;
		}
		
		public ComboBox ComboBox
		{
			get
			{
				return OracleUIVConComboBox.ComboBox;
			}
		}

		//
		// Properties
		//

		//
		// Text used in to initialize combo box.
		//
		public String Text
		{
			get {return m_text;}
			set
			{
				// OnRefreshed treats a null text with no selection as an error and uses empty in
				// its place.
				OracleSVCDbg.Assert(value != null, "value cannot be null");
				m_text = value;
			}
		}
	}
}
