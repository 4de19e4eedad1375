/*
 * Dialog controller that holds a one-row position and maximum in a case-sensitive DataSet and
 * exposes them as typed properties. It marks itself cancelled when the dialog closes with Cancel.
 */
using System.Data;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    public sealed class OracleUILRowDialog : OracleUILDialogBase 
    {
        public readonly DataSet DataSet;
        DataRow m_drRow;

        public OracleUILRowDialog() 
        {
            DataSet = new DataSet();
            DataSet.CaseSensitive = true;
            DataTable dtRow = DataSet.Tables.Add("Row");
            dtRow.Columns.Add("Row", typeof(int));
            dtRow.Columns.Add("MaxRows", typeof(int));


            // The single row is created and added once, and both properties read and write this
            // row, so Row and MaxRows start at 1.
            m_drRow = dtRow.NewRow();
            m_drRow["Row"] = 1;
            m_drRow["MaxRows"] = 1;
            dtRow.Rows.Add(m_drRow);

            UIVDialog = new OracleUIVRowDialog(this);
        }

        public int MaxRows 
        {
            get { return (int)m_drRow["MaxRows"]; }
            set { m_drRow["MaxRows"] = value; }
        }

        public int Row
        {
            get { return (int)m_drRow["Row"]; }
            set { m_drRow["Row"] = value; }
        }

        protected override void PostRun(
            DialogResult result)
        {
            SetCancelled(result == DialogResult.Cancel);
        }
    }
}
