/*
 * Builds a read-only document that shows the results of a run as two DataTables, one of input
 * values and one of output values, filled from the OracleUILRunDialog passed in. The constructor
 * stores the dialog first, because PopulateParamsDataTable reads every value through UILRunDialog,
 * and then builds both tables. LoadParameter adds one row per value and sets HasRefCursors for
 * cursor values. GetParamDetails later turns an output row whose value is a DataSet into an
 * OracleUILParameterDetails view, cached by name and ordinal. Saving writes nothing, and the
 * document always reports itself as not dirty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Oracle.VsDevTools
{
    public class OracleUILOutputDoc : OracleUILDocDataBase
    {
        internal const string ShowConfig = "ShowConfig";
        internal const string OrdinalColumn = "Ordinal";
        /// <summary>
        /// Column name present only in the output table; it flags rows that hold cursor results.
        /// </summary>
        internal const string RefCursorParam = "RefCursorParam";//bug 9313695
        /// <summary>
        /// Table names; CreateDataTableColumns and LoadParameter compare against the output name to
        /// choose the seven-column layout and the cursor columns.
        /// </summary>
        internal const string InputParamValuesDataTableName = "InputParamValuesDataTable";
        internal const string OutputParamValuesDataTableName = "OutputParamValuesDataTable";
        internal const string AddConfig = "AddConfig";
        /// <summary>
        /// Column name of the only output-table column not marked ReadOnly. LoadParameter sets it
        /// to false for cursor rows whose value is a DataSet.
        /// </summary>
        internal const string SelectForConfig = "SelectForConfig";

        internal OracleUILRunDialog UILRunDialog
        {
            get { return m_uilRunDialog; }
        }

        internal DataTable InputParamValuesDataTable
        {
            get { return m_inputParamValuesDataTable; }
        }

        internal DataTable OutputParamValuesDataTable
        {
            get { return m_outputParamValuesDataTable; }
        }

        /// <summary>
        /// True once any cursor value has been loaded into either table.
        /// </summary>
        internal bool HasRefCursors
        {
            get { return m_HasRefCursors; }
        }

        private OracleUILRunDialog m_uilRunDialog;
        private bool m_HasRefCursors;

        private DataTable m_inputParamValuesDataTable;
        private DataTable m_outputParamValuesDataTable;

        /// <summary>
        /// Created lazily by GetParamDetails and keyed by parameter name, an underscore and the
        /// ordinal.
        /// </summary>
        private Dictionary<string, OracleUILParameterDetails> m_ParamNameAndParmDetails;

        //make it false to enable edit
        private bool m_readOnly = true;

        public OracleUILOutputDoc(string docID, string docCaption, OracleUILRunDialog uilRunDialog)
        {
            try
            {
                //make it false to enable edit
                m_readOnly = true;

                m_uilRunDialog = uilRunDialog;

                Id = docID;
                Caption = docCaption;

                HelpKeywords = new string[]{"Oracle.ODT.VSDevTools.Run_Dialog_Box"};

                PopulateParamsDataTable();
            }
            catch
            {
            }
        }

        public override void OnRefresh()
        {
        }

        /// <summary>
        /// Always true, because m_readOnly is only ever assigned true.
        /// </summary>
        public bool ReadOnly
        {
            get { return m_readOnly; }
        }

        public override bool IsDirty
        {
            get { return false; }
        }

        /// <summary>
        /// Accepts the save without writing anything, after checking args through
        /// OracleSVCDbg.ThrowIf.
        /// </summary>
        public override bool OnSave(OracleUILDocDataSaveArgs args)
        {
            OracleSVCDbg.ThrowIf(args == null);
            return true; //WE JUST HAVE TO RETURN SOME VALUE
        }

        /// <summary>
        /// Appends one row to dt, or does nothing when dt is null. The value column gets the null
        /// text, a details caption for a DataSet, or the value as a string.
        /// </summary>
        private void LoadParameter(string paramName, ParameterDirection paramDir,
            string paramType, DataTable dt,
            object paramValue,
            decimal ordinal, bool isRefcurs)
        {
            if (dt != null)
            {
                DataRow row = dt.NewRow();
                row[UILRunDialog.ParamNameColumn] = paramName;

                string paramDirStr = string.Empty;
                // A negative ordinal marks the row as a return value when the direction text is
                // formatted.
                bool isReturnValue = ordinal < 0 ? true : false;
                paramDirStr = OracleUILParameter.GetOracleParamDirectionForDisplay(paramDir, isReturnValue);

                row[UILRunDialog.ParamDirColumn] = paramDirStr;
                row[UILRunDialog.ParamTypeColumn] = paramType;
                if (isRefcurs)
                {
                    // Only the output table has the RefCursorParam and SelectForConfig columns,
                    // and writing a column that a table lacks throws. For that reason, cursor
                    // values going to the input table get neither column set.
                    if (dt.TableName == OracleUILOutputDoc.OutputParamValuesDataTableName)//bug 9313695
                    {
                        row[RefCursorParam] = isRefcurs;
                        if (paramValue is DataSet)
                            row[SelectForConfig] = false;
                    }
                    // Set for any cursor value, whichever table it goes to.
                    m_HasRefCursors = true;
                }

                if (paramValue == null || paramValue is DBNull)
                {
                    // Index 3 is the display-value column in both layouts.
                    row[3] = OracleUILParameter.NullStr;
                }
                else if (paramValue is DataSet)
                {
                    row[UILRunDialog.ParamDisplayValue] = OracleSVCRes.GetString(OracleRESStr.CaptionDetails);
                }
                else
                {
                    string value = Convert.ToString(paramValue);
                    //Bug:7011611-Max length of 4000 is set due to performance issues caused by UI
                    if (value.Length > 4000)
                    {
                        value = value.Substring(0, 4000) + " ...";
                    }
                    row[UILRunDialog.ParamDisplayValue] = value;
                }
                row[OracleUILOutputDoc.OrdinalColumn] = ordinal;
                dt.Rows.Add(row);
            }
        }

        /// <summary>
        /// Output table columns: name, direction, type, display value, SelectForConfig, Ordinal,
        /// RefCursorParam. Input table columns: the first four, then Ordinal. Every column except
        /// SelectForConfig is marked ReadOnly.
        /// </summary>
        private void CreateDataTableColumns(DataTable dt)
        {
            if (dt != null)
            {
                DataColumn[] columns = null;

                if (dt.TableName == OracleUILOutputDoc.OutputParamValuesDataTableName)
                    columns = new DataColumn[7];
                else
                    columns = new DataColumn[5];

                columns[0] = new DataColumn(UILRunDialog.ParamNameColumn, typeof(string));
                columns[0].ReadOnly = true;
                columns[1] = new DataColumn(UILRunDialog.ParamDirColumn, typeof(string));
                columns[1].ReadOnly = true;
                columns[2] = new DataColumn(UILRunDialog.ParamTypeColumn, typeof(string));
                columns[2].ReadOnly = true;
                if (dt.TableName == OracleUILOutputDoc.OutputParamValuesDataTableName)
                {
                    columns[3] = new DataColumn(UILRunDialog.ParamDisplayValue, typeof(string));
                    columns[3].ReadOnly = true;
                    columns[4] = new DataColumn(OracleUILOutputDoc.SelectForConfig, typeof(System.Boolean));
                    columns[4].ReadOnly = false;
                    columns[5] = new DataColumn(OracleUILOutputDoc.OrdinalColumn, typeof(decimal));
                    columns[5].ReadOnly = true;
                    columns[6] = new DataColumn(OracleUILOutputDoc.RefCursorParam, typeof(bool));//bug 9313695
                    columns[6].ReadOnly = true;
                }
                else
                {
                    columns[3] = new DataColumn(UILRunDialog.ParamDisplayValue, typeof(string));
                    columns[3].ReadOnly = true;
                    columns[4] = new DataColumn(OracleUILOutputDoc.OrdinalColumn, typeof(decimal));
                    columns[4].ReadOnly = true;
                }
                dt.Columns.AddRange(columns);

                // The default view also forbids adding, deleting and editing rows, whatever the
                // column flags say.
                dt.DefaultView.AllowDelete = false;
                dt.DefaultView.AllowNew = false;
                dt.DefaultView.AllowEdit = false;
            }
        }

        private void PopulateParamsDataTable()
        {
            // The table names decide the column layout, so they must be set here, before
            // CreateDataTableColumns runs.
            m_inputParamValuesDataTable = new DataTable(OracleUILOutputDoc.InputParamValuesDataTableName);
            m_outputParamValuesDataTable = new DataTable(OracleUILOutputDoc.OutputParamValuesDataTableName);

            CreateDataTableColumns(m_inputParamValuesDataTable);
            CreateDataTableColumns(m_outputParamValuesDataTable);

            // BeginLoadData suspends notifications, index maintenance and constraints until
            // EndLoadData at the end of this method.
            m_inputParamValuesDataTable.BeginLoadData();
            m_outputParamValuesDataTable.BeginLoadData();

            string paramType = string.Empty;

            // Rows go in this order: implicit result sets first, then the return value, then the
            // declared parameters in list order.
            if (UILRunDialog.ImplicitRefCursors != null)
            {
                foreach (string key in UILRunDialog.ImplicitRefCursors.Keys)
                {
                    ImplicitRSData irsData = UILRunDialog.ImplicitRefCursors[key];

                    // The caption shows the negated ordinal, while the row's Ordinal column
                    // receives irsData.Ordinal unchanged. For example, Ordinal 2 puts -2 after the
                    // resource text in the name.
                    decimal ordinal = -1 * irsData.Ordinal;

                    StringBuilder sb = new StringBuilder();
                    sb.Append(OracleSVCRes.GetString(OracleRESStr.ImplicitResultSet));
                    sb.Append(" ");
                    sb.Append(ordinal);

                    paramType = OracleSVCRes.GetString(OracleRESStr.REFCursor);
                    LoadParameter(sb.ToString(), ParameterDirection.Output, paramType, m_outputParamValuesDataTable, irsData.Data, irsData.Ordinal, true);
                }
            }

            // The return value goes to the output table only.
            if (UILRunDialog.ReturnValue != null)
            {
                paramType = UILRunDialog.ReturnValue.ParameterTypeForDisplay;

                LoadParameter(UILRunDialog.ReturnValue.Name,
                    UILRunDialog.ReturnValue.ParameterDirection,
                    paramType,
                    m_outputParamValuesDataTable,
                    UILRunDialog.ReturnValue.OutValue,
                    UILRunDialog.ReturnValue.Ordinal,
                    UILRunDialog.ReturnValue.IsRefCursor);
            }

            foreach (OracleUILParameter param in UILRunDialog.Parameters)
            {
                paramType = param.ParameterTypeForDisplay;

                // InputOutput values appear in both tables, and the input-side row is never
                // flagged as a cursor. Directions other than these three are not loaded at all.
                switch (param.ParameterDirection)
                {
                    case ParameterDirection.Input:

                        LoadParameter(param.Name,
                            param.ParameterDirection,
                            paramType,
                            m_inputParamValuesDataTable,
                            param.InValue,
                            param.Ordinal, false);
                        break;
                    case ParameterDirection.InputOutput:

                        LoadParameter(param.Name,
                            param.ParameterDirection,
                            paramType,
                            m_inputParamValuesDataTable,
                            param.InValue,
                            param.Ordinal,
                            false);

                        LoadParameter(param.Name,
                            param.ParameterDirection,
                            paramType,
                            m_outputParamValuesDataTable,
                            param.OutValue,
                            param.Ordinal,
                            param.IsRefCursor);

                        break;
                    case ParameterDirection.Output:

                        LoadParameter(param.Name,
                            param.ParameterDirection,
                            paramType,
                            m_outputParamValuesDataTable,
                            param.OutValue,
                            param.Ordinal,
                            param.IsRefCursor);
                        break;
                }
            }

            m_inputParamValuesDataTable.EndLoadData();
            m_outputParamValuesDataTable.EndLoadData();
        }

        /// <summary>
        /// Returns the details view for a row whose value is a DataSet, or null otherwise. The
        /// ordinal's sign picks the source: a positive ordinal searches Parameters by name and
        /// ordinal, a negative one looks ParamName up in ImplicitRefCursors, and zero uses the
        /// return value. Example: name P with ordinal 2 gives the cache key "P_2".
        /// </summary>
        internal OracleUILParameterDetails GetParamDetails(string ParamName, decimal ordinal)
        {
            OracleUILParameterDetails obj = null;

            StringBuilder sb = new StringBuilder();
            StringBuilder sbOrdinalName = new StringBuilder();

            if (m_ParamNameAndParmDetails == null)
            {
                m_ParamNameAndParmDetails = new Dictionary<string, OracleUILParameterDetails>();
            }

            sbOrdinalName.Append(ParamName);
            sbOrdinalName.Append("_");
            sbOrdinalName.Append(ordinal);

            // Cached views are reused. A null result is never cached, so a miss is searched again
            // on the next call.
            if (m_ParamNameAndParmDetails.ContainsKey(sbOrdinalName.ToString()))
            {
                obj = m_ParamNameAndParmDetails[sbOrdinalName.ToString()];
            }
            else
            {
                if (ordinal > 0)
                {
                    foreach (OracleUILParameter param in UILRunDialog.Parameters)
                    { //Bug - 7723454 Parameter name collides between Output and Return Value
                        // Matching on the ordinal as well as the name keeps an output parameter
                        // apart from a return value or another parameter with the same name.
                        if (param.Name == ParamName && param.Ordinal == ordinal)
                        {
                            if (param.OutValue is DataSet)
                            {
                                sb.Append(OracleSVCRes.GetString(OracleRESStr.CaptionParameterDetails));
                                sb.Append(" ");
                                sb.Append("-");
                                sb.Append(" ");
                                sb.Append(ParamName);
                                sb.Append(":");

                                // The view is built from the DataSet's table named "Tabledata".
                                // Its caption is the resource text, " - ", the parameter name and
                                // a colon.
                                obj = new OracleUILParameterDetails(this, sb.ToString(), ((DataSet)param.OutValue).Tables["Tabledata"]);
                                m_ParamNameAndParmDetails.Add(sbOrdinalName.ToString(), obj);
                            }
                            // Stops at the first match, even when that parameter's value is not a
                            // DataSet.
                            break;
                        }
                    }
                }
                else if (ordinal < 0)
                {
                    // Here ParamName must be the ImplicitRefCursors key itself.
                    if (UILRunDialog.ImplicitRefCursors != null && UILRunDialog.ImplicitRefCursors.ContainsKey(ParamName))
                    {
                        sb.Append(OracleSVCRes.GetString(OracleRESStr.ImplicitResultSetDetails));
                        sb.Append(" ");
                        sb.Append("-");
                        sb.Append(" ");
                        sb.Append(ParamName);
                        sb.Append(":");

                        ImplicitRSData data = UILRunDialog.ImplicitRefCursors[ParamName];

                        obj = new OracleUILParameterDetails(this, sb.ToString(), data.Data.Tables["Tabledata"]);
                        m_ParamNameAndParmDetails.Add(sbOrdinalName.ToString(), obj);
                    }
                }
                else
                {

                    // Only a return value holding a DataSet yields a view; any other value leaves
                    // obj null.
                    if (UILRunDialog.ReturnValue != null && UILRunDialog.ReturnValue.OutValue is DataSet)
                    {
                        sb.Append(OracleSVCRes.GetString(OracleRESStr.CaptionParameterDetails));
                        sb.Append(" ");
                        sb.Append("-");
                        sb.Append(" ");
                        sb.Append(ParamName);
                        sb.Append(":");

                        obj = new OracleUILParameterDetails(this, sb.ToString(), ((DataSet)UILRunDialog.ReturnValue.OutValue).Tables["Tabledata"]);
                        m_ParamNameAndParmDetails.Add(sbOrdinalName.ToString(), obj);
                    }
                }
            }
            return obj;
        }
    }
}
