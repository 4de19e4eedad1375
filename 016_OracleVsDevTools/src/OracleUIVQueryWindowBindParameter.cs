/*
 * Adapts the parameter dialog to the query window's bind parameters. It takes the PL/SQL type
 * names offered by OracleUILQueryWindowBindParameter for a direction and removes those the bind
 * tab leaves out. A chosen name is mapped back to a type code through OracleUILPLSQLParameter.
 */
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Oracle.VsDevTools;


namespace Oracle.VsDevTools
{
	/// <summary>
	/// Used to Manipulate Parameters in the Bind Parameters tab in QueryWindow.
	/// </summary>
	internal class OracleUIVQueryWindowBindParameter : OracleUIVParamDialog
	{
		private readonly OracleUILQueryWindowBindParameter m_uilQWBindParamDialog;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Sets the help key, caption and parameters label after InitializeComponent, which is why
		/// the designer's Text is replaced by the caption.
		/// </summary>
		public OracleUIVQueryWindowBindParameter(OracleUILQueryWindowBindParameter uilparamDialog) : base(uilparamDialog)
		{
			InitializeComponent();
			m_uilQWBindParamDialog = uilparamDialog;
			RunDialogHelpKey = "Oracle.ODT.VSDevTools.QueryParameter_Dialog";
			Text = uilparamDialog.Caption;
			m_parametersLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParameters) + ":";
		}


		/// <summary>
		/// Starts from a copy of the type list, so the source list is not changed. For Input and
		/// InputOutput, the POBJECT, DBARRAY2, PLSQLREC and UDT names are removed as well. The four
		/// names below are removed for every direction. Remove deletes only the first equal element
		/// and does nothing when none is equal.
		/// </summary>
		protected override ArrayList GetTypeNamesForDisplay(ParameterDirection paramDir)
		{
            ArrayList arrayList = new ArrayList(m_uilQWBindParamDialog.GetPLSQLTypesForDisplay(paramDir));
			// Since a Bind parameter is of type input only, If it is a session variable, 
			// then it also can be passed as INPUT_OUTPUT to a procedure execution.
			if (paramDir == ParameterDirection.Input || paramDir == ParameterDirection.InputOutput)
			{
				arrayList.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(Oracle.Management.Omo.PLSQLType.POBJECT));
				arrayList.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(Oracle.Management.Omo.PLSQLType.DBARRAY2));
				arrayList.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(Oracle.Management.Omo.PLSQLType.PLSQLREC));
                arrayList.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(Oracle.Management.Omo.PLSQLType.UDT));
			}

			arrayList.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(Oracle.Management.Omo.PLSQLType.REF_CURSOR));
			arrayList.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(Oracle.Management.Omo.PLSQLType.CWREF_CURSOR));
			arrayList.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(Oracle.Management.Omo.PLSQLType.DATABASE_OBJECT));
			arrayList.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(Oracle.Management.Omo.PLSQLType.RAWLIST));
			

			return arrayList;
		}

		/// <summary>
		/// Maps a display name back to a type code through OracleUILPLSQLParameter, the same class
		/// that produced the names.
		/// </summary>
		protected override int GetParamTypeFromString(string typeName)
		{
			return OracleUILPLSQLParameter.GetParameterTypefromString(typeName);
		}

		#region Code for Windows Form Designer
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "Designer created")]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
						
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "OracleUIVQueryWindowBindParameter";
		}
		#endregion
	}
}
