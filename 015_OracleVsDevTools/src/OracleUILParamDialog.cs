/*
 * Base dialog wrapper that gathers argument values for a procedure or function call; subclasses
 * supply m_parameters, the dialog to show and the command binding. Run resets the cancel flag,
 * calls PreRun to check parameter types and count the parameters a user can edit, shows the dialog
 * only when one was created, and passes the result to PostRun, throwing a user-cancel exception if
 * Cancelled is then set. ParameterTable exposes the non-output parameters as a DataTable for
 * binding, built lazily by PopulateParameterDataTable with column names taken from the string
 * properties.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interfaces;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools
{
	public class OracleUILParamDialog : OracleUILDialogBase
	{
		/// <summary>
		/// Set by subclasses; PreRun does nothing while it is null or empty.
		/// </summary>
		protected OracleUILParameter[] m_parameters;
		private DataTable m_paramDataTable;
		/// <summary>
		/// Set by PreRun when a parameter has an unsupported type; Run then skips the dialog and
		/// reports Cancel to PostRun.
		/// </summary>
		private bool m_bIsNotSupportedDataType;

		#region Public_DataBinding_Property
		// Column name of datatable for binding with ObjectList
		public string ParamNameColumn
		{
			get { return "Name"; }
		}

		public string ParamDirColumn
		{
			get { return "Direction"; }
		}

		public string ParamTypeColumn
		{
			get { return "Type"; }
		}

		public string ParamNullColumn
		{
			get { return "IsNull"; }
		}

		public string ParamUseDefaultColumn
		{
			get { return "UseDefault"; }
		}

		public string ParamHasDefaultColumn
		{
			get { return "HasDefault"; }
		}

		public string ParamActualDirection
		{
			get { return "ActualDirection"; }
		}

		public string ParamActualValueColumn
		{
			get { return "ActualParamValue"; }
		}

		public string ParamDisplayValue
		{
			get { return "Value"; }
		}

		public string ParamEnumPLSQLType
		{
			get { return "ParamEnumPLSQLType"; }
		}

		public virtual string Caption { get; set; }

		public DataTable ParameterTable
		{
			get
			{
				// Built on first read from m_parameters and cached; a later call to
				// PopulateParameterDataTable replaces the cached table.
				if (m_paramDataTable == null)
					PopulateParameterDataTable(m_parameters);
				return m_paramDataTable;
			}
		}

		public OracleUILParameter[] Parameters
		{
			get { return m_parameters; }
		}

		public OracleUILConn UilConn { get; protected set; }

		// <Default>
		public string strDefault { get; set; }

		// <Null>
		public string strNull { get; set; }
		#endregion Public_DataBinding_Property

		public OracleUILParamDialog()
		{
			m_paramDataTable = null;
			m_parameters = null;
			m_bIsNotSupportedDataType = false;
			StringBuilder sb = new StringBuilder();

			sb.Append("<");
			sb.Append(OracleSVCRes.GetString(OracleRESStr.Default));
			sb.Append(">");
			strDefault = sb.ToString();

			// The builder is cleared and reused, so strNull does not carry the default placeholder
			// text.
			sb.Remove(0, sb.ToString().Length);
			sb.Append("<");
			sb.Append(OracleSVCRes.GetString(OracleRESStr.NULL));
			sb.Append(">");
			strNull = sb.ToString();
		}

		// This table restore the value for binding
		public void PopulateParameterDataTable(OracleUILParameter[] parameters)
		{
			// (Re)Instantiate the parameter table.
			m_paramDataTable = new DataTable("Parameters");

			// Create the parameter table columns
			DataColumn[] cols = new DataColumn[10];
			cols[0] = new DataColumn(ParamNameColumn, typeof(string));
			cols[0].ReadOnly = true;

			cols[1] = new DataColumn(ParamDirColumn, typeof(string));
			// Rows never set this column, so it always shows this default; the real direction is
			// stored in the ActualDirection column.
			cols[1].DefaultValue = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInput);

			cols[2] = new DataColumn(ParamTypeColumn, typeof(string));
			cols[3] = new DataColumn(ParamNullColumn, typeof(bool));
			cols[3].DefaultValue = true;

			cols[4] = new DataColumn(ParamUseDefaultColumn, typeof(bool));
			cols[4].DefaultValue = false;

			cols[5] = new DataColumn(ParamHasDefaultColumn, typeof(bool));
			cols[5].DefaultValue = false;

			cols[6] = new DataColumn(ParamActualValueColumn, typeof(string));
			// Rows whose input value is null or DBNull keep this placeholder, since only the
			// default and explicit-value branches write this column.
			cols[6].DefaultValue = strNull;

			cols[7] = new DataColumn(ParamActualDirection, typeof(ParameterDirection));
			cols[7].DefaultValue = ParameterDirection.InputOutput;
			
			cols[8] = new DataColumn(ParamDisplayValue, typeof(string));
			
			cols[9] = new DataColumn(ParamEnumPLSQLType, typeof(int));

			// Add the columns to the table
			m_paramDataTable.Columns.AddRange(cols);

			// Instantiate the DataRow variable that we'll use to loop thorough
			// each parameter object in the parameters array.
			DataRow newParamRow = null;

			// Determine the string for the direction. This is need for the
			// parameter table. (Just do it once before the loop.)
			string strInput = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInput);
			string strInputOut = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInputOutput);
			string strOutput = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionOutput);

			// Loop through the OracleUILParameter array and create the DataTable
			for (int i = 0; i < parameters.Length; i++)
			{
				// We don't need to display output columns, because they do not allow user to change its value.
				// It will get its argument after calling its procedure/function.
				if (parameters[i].ParameterDirection != ParameterDirection.Output)
				{
					// Output-only parameters get no row, so the table can hold fewer rows than
					// parameters.Length.
					newParamRow = m_paramDataTable.NewRow();
					newParamRow[ParamNameColumn] = parameters[i].Name;
					newParamRow[ParamActualDirection] = parameters[i].ParameterDirection;
					newParamRow[ParamTypeColumn] = parameters[i].ParameterTypeForDisplay;
					newParamRow[ParamEnumPLSQLType] = parameters[i].ParamType;

					if (parameters[i].ParameterDirection == ParameterDirection.Input ||
						parameters[i].ParameterDirection == ParameterDirection.InputOutput)
					{
						// Only IN parameters can use their default; an INOUT parameter that has a
						// default falls through to the null or explicit-value branches.
						if (parameters[i].ParameterDirection == ParameterDirection.Input &&
							parameters[i].HasDefaultValue && parameters[i].UseDefaultValueForBinding)
						{
							newParamRow[ParamActualValueColumn] = strDefault;
							newParamRow[ParamUseDefaultColumn] = true;
							newParamRow[ParamNullColumn] = false;
						}
						else if (parameters[i].InValue == null || parameters[i].InValue == System.DBNull.Value)
						{
							newParamRow[ParamUseDefaultColumn] = false;
							newParamRow[ParamNullColumn] = true;
						}
						else
						{
							newParamRow[ParamActualValueColumn] = parameters[i].InValue;
							newParamRow[ParamUseDefaultColumn] = false;
							newParamRow[ParamNullColumn] = false;
						}
					}
					
					m_paramDataTable.Rows.Add(newParamRow);
				}
			}

			// This is important for DataBinding (Add => Unchanged => Modified)
			m_paramDataTable.AcceptChanges();
		}

		protected virtual void CreateUILParameters()
		{
		}

		// Loops through the input parameters and count how many are input IN or
		// INOUT parameters
		protected override void PreRun()
		{
			if (m_parameters != null && m_parameters.Length > 0)
			{
				int inputCount = 0;
				bool notSupportedDataType = false;
				string notSupportedDataTypeName = string.Empty;
				bool refCursorParam = false;
				foreach (OracleUILParameter param in m_parameters)
				{
					// Both flags are overwritten for each parameter, so after the loop
					// refCursorParam describes the unsupported parameter that caused the break, or
					// else the last one checked.
					notSupportedDataType = !param.IsSupportedType;
					refCursorParam = param.IsRefCursor;
					if (notSupportedDataType)
					{
						notSupportedDataTypeName = param.ParameterTypeForDisplay;
						break;
					}
					else if (!refCursorParam && param.ParameterDirection != ParameterDirection.Output)
						inputCount++;
				}

				m_bIsNotSupportedDataType = notSupportedDataType;
				if (notSupportedDataType)
				{
					ShowMessageBoxForNotSupportedParam(refCursorParam, notSupportedDataType, notSupportedDataTypeName);
					return;
				}
				// Ref cursor and output parameters are not counted, so when every parameter is of
				// those kinds no dialog is created here.
				if (inputCount > 0)
					UIVDialog = getDialog();
			}
		}

		protected virtual void ShowMessageBoxForNotSupportedParam(bool bIsRefCursorParam, bool bIsNotSupportedDataType, string paramTypeName)
		{
		}

		protected virtual OracleUIVDialogBase getDialog()
		{
			return null;
		}

		public override void Run()
		{
			SetCancelled(false);
			PreRun();

			DialogResult dlgResult;
			// An unsupported type takes precedence over a missing dialog, so PostRun sees Cancel;
			// with no dialog it sees OK without any user input.
			if (m_bIsNotSupportedDataType)
				dlgResult = DialogResult.Cancel;
			else if (UIVDialog == null)
				dlgResult = DialogResult.OK;
			else
				dlgResult = UIVDialog.ShowDialog(OracleUILGlobal.VSGPkg.DialogParent);

			PostRun(dlgResult);
			// Callers must be ready for this exception whenever Cancelled is true after PostRun.
			if (Cancelled)
				throw new OracleIntEx(OracleIntExType.UserCancel);
		}

		/// <summary>
		/// No-op in the base class; overrides receive the command and the database version.
		/// </summary>
		public virtual void AddOracleParameter(DbCommand oracleCmd, DatabaseVersion dbVersion)
		{
		}
	}
}
