using System.Data;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    #region OracleUILParameterDetails

    //this class is so that parameter value and parameter detail are can be saved and restored
    // user opened a ref cursor, view the content , and allow its states to be saved even when
    // the user runs query multiple times
    internal class OracleUILParameterDetails
    {
        /// <summary>
        /// Holds a label and a private copy of the table so a parameter view can be rebuilt after
        /// later query runs replace the live data.
        /// </summary>
        public string m_ParamDetaillabel;
        public DataTable m_parameterDataTable;

        public OracleUILParameterDetails(OracleUILOutputDoc uildoc, string label, DataTable dt)
        {
            m_ParamDetaillabel = label;
            // The copy keeps the saved state apart from the caller's table, which may be changed
            // or reused by a later run.
            m_parameterDataTable = dt.Copy();
            //data grid table populated, set to read only
            m_parameterDataTable.DefaultView.AllowEdit = false;
            m_parameterDataTable.DefaultView.AllowDelete = false;
            // Marks every copied row as unchanged, so the saved table carries no pending edits.
            m_parameterDataTable.AcceptChanges();
        }
    }
    #endregion
}
