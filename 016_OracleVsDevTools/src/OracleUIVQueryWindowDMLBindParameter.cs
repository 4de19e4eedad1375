/*
 * Adapts the parameter dialog to DML binds in the query window. Type names come from
 * GetDBTypesForDisplay, each entry of DBtypesNotSupported is passed to Remove, the direction
 * column is hidden, and names map back to codes through OracleUILDatabaseParameter.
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
	internal class OracleUIVQueryWindowDMLBindParameter : OracleUIVParamDialog
	{
		/// <summary>
		/// Each entry is passed to ArrayList.Remove in GetTypeNamesForDisplay. Remove deletes the
		/// first element equal to the entry and leaves the list unchanged when no element is equal.
		/// </summary>
		public Oracle.Management.Omo.DataBaseType[] DBtypesNotSupported = new Oracle.Management.Omo.DataBaseType[]{
			Oracle.Management.Omo.DataBaseType.USER_TYPE, Oracle.Management.Omo.DataBaseType.FILE_TYPE,
			Oracle.Management.Omo.DataBaseType.APPLICATION, Oracle.Management.Omo.DataBaseType.INT, Oracle.Management.Omo.DataBaseType.SMALLINT,
			Oracle.Management.Omo.DataBaseType.DECIMAL, Oracle.Management.Omo.DataBaseType.NUMERIC, Oracle.Management.Omo.DataBaseType.NUMBER,
			Oracle.Management.Omo.DataBaseType.BINARY_FLOAT, Oracle.Management.Omo.DataBaseType.BINARY_DOUBLE, Oracle.Management.Omo.DataBaseType.INTEGER,
			Oracle.Management.Omo.DataBaseType.BIGINT};

		private readonly OracleUILQueryWindowDMLBindParameter m_uilQWDMLBindParamDialog;
		private System.ComponentModel.IContainer components;

		public OracleUIVQueryWindowDMLBindParameter(OracleUILQueryWindowDMLBindParameter uilparamDialog) : base(uilparamDialog)
		{
			InitializeComponent();
			m_uilQWDMLBindParamDialog = uilparamDialog;
			// The direction column is hidden because GetTypeNamesForDisplay ignores the direction
			// and offers every row the same list.
			m_parametersDataGrid.Columns[uilparamDialog.ParamDirColumn].Visible = false;
			RunDialogHelpKey = "Oracle.ODT.VSDevTools.QueryParameter_Dialog";
			Text = uilparamDialog.Caption;
			m_parametersLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParameters) + ":";
		}


		protected override ArrayList GetTypeNamesForDisplay(ParameterDirection paramDir)
		{
            // Copies the list so removals leave the UIL object's list untouched.
            ArrayList arrayList = new ArrayList(m_uilQWDMLBindParamDialog.GetDBTypesForDisplay());
            foreach (Oracle.Management.Omo.DataBaseType oracleDataBaseType in DBtypesNotSupported)
                arrayList.Remove(oracleDataBaseType);
			return arrayList;
		}

		protected override int GetParamTypeFromString(string typeName)
		{
			return OracleUILDatabaseParameter.GetParameterTypefromString(typeName);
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
			this.Text = "OracleUIVQueryWindowDMLBindParameter";
		}
		#endregion		
	}
}
