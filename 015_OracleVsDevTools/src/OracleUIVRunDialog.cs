/*
 * Specializes the shared parameter dialog for running a PL/SQL object. The constructor takes the
 * caption and column layout from the run-dialog model, makes the type and direction columns
 * read-only, and sets the help key. The two overrides give the base dialog its list of type
 * choices and turn a chosen type name back into an int code, both through the parameter helper
 * class.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using Microsoft.VisualStudio.Package;

using Oracle.Management.Omo;

#endregion

namespace Oracle.VsDevTools
{
	/// <summary>
	/// <para>Dialog for entering parameter values before a PL/SQL object is run.</para>
	/// </summary>
	internal class OracleUIVRunDialog : OracleUIVParamDialog
	{
		#region Data Members

		/// <summary>
		/// Model that supplies the caption, column indices and type lists; it is set once in the
		/// constructor and read again by GetTypeNamesForDisplay.
		/// </summary>
		private readonly OracleUILRunDialog m_uilRunDialog = null;
		
		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Class Constructor
		/// </summary>
		/// <param name="uilRunDialog">OracleUILRunDialog</param>
		public OracleUIVRunDialog(OracleUILRunDialog uilRunDialog) : base (uilRunDialog)
		{

			m_uilRunDialog = uilRunDialog;
			this.Text = m_uilRunDialog.Caption;
			m_parametersLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParameters) + ":";
			// Only the columns other than type and direction stay editable in this dialog.
			m_parametersDataGrid.Columns[uilRunDialog.ParamTypeColumn].ReadOnly = true;
			m_parametersDataGrid.Columns[uilRunDialog.ParamDirColumn].ReadOnly = true;
			Refresh();
            RunDialogHelpKey = "Oracle.ODT.VSDevTools.Run_Dialog_Box";
		}

		#endregion

		#region Interface

		private void OnTextBoxEnter(object sender, EventArgs e)
		{
			DataGridTextBox tbox = (DataGridTextBox)sender;
			DataGrid dataGrid = (DataGrid)tbox.Parent;
			// Entering an edit box in any column but 3 hides that box and moves the current cell
			// to column 3 of the same row, so typing only happens there.
			if (m_parametersDataGrid.CurrentCell.ColumnIndex != 3)
			{
                tbox.Visible = false;
				m_parametersDataGrid.CurrentCell = m_parametersDataGrid[3, m_parametersDataGrid.CurrentCell.RowIndex];
			}
		}

		/// <summary>
		/// Gets the names of PLSQL parameter types.
		/// </summary>
		/// <param name="paramDir">ParameterDirection</param>
		/// <returns>ArrayList - names of PLSQL parameter types.</returns>
		protected override ArrayList GetTypeNamesForDisplay(ParameterDirection paramDir)
		{
			// The model's list is copied into a new ArrayList, so the removals below leave the
			// model's own list unchanged.
			ArrayList typeNames = new ArrayList(m_uilRunDialog.GetPLSQLTypesForDisplay(paramDir));

			// Input and InputOutput parameters lose four more type names, and every direction
			// loses the four removed after this block; ArrayList.Remove does nothing when a name
			// is not in the list.
			if (paramDir == ParameterDirection.Input || paramDir == ParameterDirection.InputOutput)
			{
				typeNames.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay((PLSQLType)0x2e));
				typeNames.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay((PLSQLType)0x37));
				typeNames.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay((PLSQLType)0x35));
				typeNames.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay((PLSQLType)0x2d));
			}

			typeNames.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay((PLSQLType)0x36));
			typeNames.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay((PLSQLType)0x39));
			typeNames.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay((PLSQLType)0x28));
			typeNames.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay((PLSQLType)0x38));

			return typeNames;
		}

		/// <summary>
		/// Gets PLSQL parameter types from a string.
		/// </summary>
		/// <param name="typeName">string</param>
		/// <returns>Int - PLSQL parameter types.</returns>
		protected override int GetParamTypeFromString(string typeName)
		{
			return OracleUILPLSQLParameter.GetParameterTypefromString(typeName);
		}
		#endregion
	}
}
