using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Data.Common;

namespace Oracle.VsDevTools
{
	/**
	 * Dialog with advanced setting for a data adapter. This dialog allows the user to specify the parameters of the individual SQL statements 
	 * within the selected data adapter.
	 */
	internal class OracleUILDataAdapterWizardParamsDialog : OracleUILDialogBase
	{
		private OracleUILDataAdapterWizard m_uilWiz; 
		private OracleUIVDataAdapterWizardParamsDialog m_uiv;
		internal readonly DataSet DataSet;

		internal OracleUILDataAdapterWizardParamsDialog(
			OracleUILDataAdapterWizard uilWiz,
			int cmdId
			)
		{
			m_uilWiz = uilWiz;
			DataSet = new DataSet();
			// CaseSensitive is set so that the Select filters and the Name comparison treat names
			// that differ only in case as different.
			DataSet.CaseSensitive = true;
			
			// General table
			DataTable genTable = DataSet.Tables.Add("General");
			genTable.Columns.Add("CmdId", typeof(System.Int32));
			genTable.Columns.Add("BindByName", typeof(System.Boolean));
			// Exactly one row holds the command id and its BindByName flag; PostRun and
			// InitNewParametersRow read Rows[0].
			genTable.Rows.Add(new Object[] { cmdId, (bool) m_uilWiz.GetDrCmd(cmdId)["BindByName"] });

			// Parameters
			DataTable cmdParamsTable = m_uilWiz.DataSet.Tables["Parameters"];
			string paramFilter = string.Format("CmdId = {0}", cmdId);
			DataRow[] cmdParamRows = cmdParamsTable.Select(paramFilter);
			// Clone copies only the schema, so the dialog edits its own copy of the rows and the
			// wizard is not touched until OK.
			DataTable paramsTable = cmdParamsTable.Clone();

			DataSet.Tables.Add(paramsTable);
			foreach(DataRow dr in cmdParamRows )
			{
				paramsTable.Rows.Add(dr.ItemArray);
			}
			// Create a UI instance to represent this UI logic instance.
			m_uiv = new OracleUIVDataAdapterWizardParamsDialog(this);

			// Tell base class which particular UI instance to use
			UIVDialog = m_uiv;
		}

		internal void InitNewParametersRow(DataRow dr)
		{
			int paramIndex = 0;
			string paramName;
			DataTable paramsTable = DataSet.Tables["Parameters"];
			bool fFound;

			do
			{
				// Tries PARAM0, PARAM1 and so on, picking the first name no row uses. With PARAM0
				// and PARAM2 present, the result is PARAM1.
				paramName = String.Format("PARAM{0}", paramIndex++);
				fFound = false;
				foreach (DataRow d in paramsTable.Rows)
				{
					// The cast throws if a row's Name is DBNull.
					if (paramName == (string)d["Name"])
					{
						fFound = true;
						break;
					}
				}
			}
			while (fFound == true);

			dr["CmdId"] = DataSet.Tables["General"].Rows[0]["CmdId"];
			dr["Name"] = paramName;
		}

		protected override void PostRun(DialogResult result)
		{
			if (result == DialogResult.OK)
			{
				DataRow drGeneral = DataSet.Tables["General"].Rows[0];
				DataTable cmdParamsTable = m_uilWiz.DataSet.Tables["Parameters"];
				string paramFilter = string.Format("CmdId = {0}", (int)drGeneral["CmdId"]);

				// Remove existing parameters
				foreach (DataRow dr in cmdParamsTable.Select(paramFilter))
				{
					cmdParamsTable.Rows.Remove(dr);
				}

				// Copy back the new ones
				foreach (DataRow dr in DataSet.Tables["Parameters"].Rows)
				{
					// Rows go back in dialog order after the old ones are removed, so they end up
					// after the other commands' rows.
					cmdParamsTable.Rows.Add(dr.ItemArray);
				}

				// Copy back the BindByName
				m_uilWiz.GetDrCmd((int)drGeneral["CmdId"])["BindByName"] = (bool) drGeneral["BindByName"];

			}
		}

		// run-time type agnostic DbProviderParameter methods:

		internal DbParameter CreateDbProviderParameter()
		{
			return m_uilWiz.VSGDataAdapterWizard.DBProvider.CreateDbProviderParameter();
		}

		/// Get an Array of Oracle Provider DbTypes objects
		/// Used by the Data Adapter Config Wizard for providing the drop down values (IList) of
		/// DB Types
		/// <returns>Array of Oracle Provider DbTypes objects</returns>
		internal Array GetProviderDbTypes()
		{
			return m_uilWiz.VSGDataAdapterWizard.DBProvider.GetProviderDbTypes();
		}

		/// Get the name corresponding to <CODE>oracleDbType</CODE>
		/// Used by the Data Adapter Config Wizard for displaying human-readable 
		/// drop down values (IList) of DB Types
		/// <param name="oracleDbType">DB Type Value</param>
		/// <returns>Name corresponding to <CODE>oracleDbType</CODE></returns>
		internal String GetProviderDbTypeName(Object oracleDbType)
		{
			return m_uilWiz.VSGDataAdapterWizard.DBProvider.GetProviderDbTypeName(oracleDbType);
		}

		/// Set the Oracle Provider DbType property on the given <CODE>Oracle Provider Parameter</CODE>
		/// <param name="meltalinParam">OracleParameter</param>
		/// <param name="oracleDbType">DB Type value</param>
		internal void SetParameterProviderDbType(
			DbParameter meltalinParam, 
			Object oracleDbType)
		{
			m_uilWiz.VSGDataAdapterWizard.DBProvider.SetParameterProviderDbType(meltalinParam, oracleDbType);
		}

		/// Get the Oracle Provider DbType property from the given <CODE>Oracle Provider Parameter</CODE>
		/// <param name="meltalinParam">OracleParameter</param>
		/// <returns>DbType value</returns>
		internal Object GetParameterProviderDbType(DbParameter meltalinParam)
		{
			return m_uilWiz.VSGDataAdapterWizard.DBProvider.GetParameterProviderDbType(meltalinParam);
		}

		internal bool CanSpecifySize(Object value)
		{
			return m_uilWiz.VSGDataAdapterWizard.DBProvider.CanSpecifySize(value);
		}

		internal bool CanSpecifyPrecisionScale(Object value)
		{
			return m_uilWiz.VSGDataAdapterWizard.DBProvider.CanSpecifyPrecisionScale(value);
		}
	}
}
