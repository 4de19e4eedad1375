using System;
using System.Data;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    //------------------------------------------------------------------
    //  Oracle.VsDevTools.OracleUILDataAdapterWizardParamsDialog
    //------------------------------------------------------------------
    /// <summary>
    /// Is the UI side Params dialog - is an OracleUILDialogBase subclass that is responsible for "driving" the dialog. Data for the dialog
    /// are passed via a Dataset created by the caller; the caller also retrieves the modified data via the same Dataset.
    ///Other responsibilities include:
    /// 	- providing and connecting to a GUI implementation. The default is the class "OracleUIVDataAdapterWizardParamsDialog", which is a WinForms object.
    /// in another scenario, the GUI object could be a Web-style dialog.
    /// - doing any data validation - although validation could be done on the GUI side instead. Commonly both.
    /// </summary>
    internal class OracleUILDataAdapterWizardParamsDialog : OracleUILDialogBase
    {
        #region --- Private Members ---

        private OracleUILDataAdapterWizard m_uilWiz;
        private OracleUIVDataAdapterWizardParamsDialog m_uiv;

        /// <summary>
        /// Is set via the constructor, which creates the DataSet. Tables include:
        /// 	- "General" -  indicates cmdId and BindByName
        /// 	"Parameters" = parameters for the given cmdId
        /// </summary>
        internal readonly DataSet DataSet;
        #endregion

        internal OracleUILDataAdapterWizardParamsDialog(OracleUILDataAdapterWizard uilWiz, int cmdId)
        {
            m_uilWiz = uilWiz;

            //------------------------------------------------------------------
            // Prepare the DataSet that will hold the data for the dialog
            //------------------------------------------------------------------
            DataSet = new DataSet();
            // String comparisons in Select filters on this DataSet are case-sensitive.
            DataSet.CaseSensitive = true;

            // General table
            DataTable dtGeneral = DataSet.Tables.Add("General");
            dtGeneral.Columns.Add("CmdId", typeof(Int32));
            dtGeneral.Columns.Add("BindByName", typeof(bool));
            // The single General row holds the command id and that command's BindByName flag.
            // Other code reads it as Rows[0].
            dtGeneral.Rows.Add(new object[] { cmdId, (bool)m_uilWiz.GetDrCmd(cmdId)["BindByName"] });

            // Parameters table
            DataTable dtParamsMaster = m_uilWiz.DataSet.Tables["Parameters"];
            // For cmdId 3 the filter is "CmdId = 3".
            string filter = "CmdId = " + cmdId;
            DataRow[] drsTmp = dtParamsMaster.Select(filter);
            // Clone copies the columns and schema but no rows.
            DataTable dtParams = dtParamsMaster.Clone();    // Clone is taken to preserve relation (not implemented), constraints (not implemented), etc
            DataSet.Tables.Add(dtParams);

            // Note that at this point we have copies of all the relevant rows; these are
            // copies (not clones) in that DataRowState is preserved at this point - added, modified, etc.
            foreach (DataRow dr in drsTmp)
            {
                // Values are copied into new rows of the local table. Edits in the dialog leave
                // the wizard's rows untouched until PostRun.
                dtParams.Rows.Add(dr.ItemArray);
            }

            //------------------------------------------------------------------
            // Register/create the UI View
            //------------------------------------------------------------------
            m_uiv = new OracleUIVDataAdapterWizardParamsDialog(this);
            base.UIVDialog = m_uiv;
        }

        /// <summary>
        /// Initializes a new row to be used by the dialog
        /// </summary>
        internal void InitNewParametersRow(DataRow dr)
        {
            // Determine the default name
            int i = 0;
            string name;
            DataTable dt = DataSet.Tables["Parameters"];
            bool bFound;
            do
            {
                // Picks the first unused name from PARAM0 upward. With PARAM0 and PARAM2 present,
                // PARAM1 is chosen. The comparison is case-sensitive.
                name = "PARAM" + (i++);
                bFound = false;
                foreach (DataRow drWork in dt.Rows)
                {
                    if (name == (string)drWork["Name"])
                    {
                        bFound = true;
                        break;
                    }
                }
            } while (bFound);

            // New rows take the command id from the single General row, so they belong to this
            // dialog's command.
            dr["CmdId"] = DataSet.Tables["General"].Rows[0]["CmdId"];
            dr["Name"] = name;
        }

        /// <summary>
        /// This method performs any VS-oriented work after actually running the dialog.
        /// On OK, the parameters and the BindByName value are copied back to the wizard's DataSet.
        /// </summary>
        protected override void PostRun(DialogResult result)
        {
            // Only OK writes back. Cancel and any other result leave the wizard's DataSet
            // unchanged.
            switch (result)
            {
                case DialogResult.OK:
                    // Save the name and bindbyname value for the given cmdID
                    DataRow drGeneral = DataSet.Tables["General"].Rows[0];
                    // Remove all of the param rows from the Master DataSet for the specified cmdId,
                    // then copy the rows form this dialog's DataSet into the Master DataSet. Simply merging
                    // the two datasets won't work because the rows from this dialog's DataSet would be marked
                    // as UnChanged.
                    DataTable dtParamsMaster = m_uilWiz.DataSet.Tables["Parameters"];
                    string filter = "CmdId = " + (int)drGeneral["CmdId"];
                    foreach (DataRow dr in dtParamsMaster.Select(filter))
                    {
                        // Select returns an array, so removing rows while looping over it does not
                        // disturb the loop.
                        dtParamsMaster.Rows.Remove(dr);
                    }

                    foreach (DataRow dr in DataSet.Tables["Parameters"].Rows)
                    {
                        // Each row is added again from its values, so it enters the master table
                        // as a new row.
                        dtParamsMaster.Rows.Add(dr.ItemArray);
                    }

                    // Written after the parameters, under the same command id.
                    m_uilWiz.GetDrCmd((int)drGeneral["CmdId"])["BindByName"] = (bool)drGeneral["BindByName"];

                    break;
                case DialogResult.Cancel:
                    break;
                default:
                    break;
            }
        }
    } // OracleUILDataAdapterWizardParamsDialog
} // Oracle.VsDevTools
