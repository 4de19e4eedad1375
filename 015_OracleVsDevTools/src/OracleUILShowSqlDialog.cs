/*
 * Holds the SQL text for a show-SQL dialog in a one-row DataTable, builds the dialog's view with
 * itself, and keeps the connection it was given.
 */
using System;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using System.Data;
using System.Text;

namespace Oracle.VsDevTools
{
    public class OracleUILShowSqlDialog : OracleUILDialogBase
    {
        private OracleUIVShowSqlDialog m_uivShowSqlDialog;
        public readonly DataTable GeneralDataTable;
        private DataRow m_drGen;
        private OracleUILConn m_uilConn;

        public OracleUILShowSqlDialog(OracleUILConn conn)
        {
            this.GeneralDataTable = new DataTable("General");
            GeneralDataTable.Columns.Add("Sql", typeof(string[]));

            // The single row starts with one empty string, so Sql reads as a bare CRLF until it is
            // set.
            m_drGen = GeneralDataTable.Rows.Add(new Object[] { new string[] { String.Empty } });

            m_uivShowSqlDialog = new OracleUIVShowSqlDialog(this);
            UIVDialog = m_uivShowSqlDialog;
            m_uilConn = conn;
        }

        /// <summary>
        /// The getter rejoins the stored pieces with a CRLF after each one; the setter splits at
        /// each '\n', so "a\nb" is stored as {"a","b"} and read back as "a\r\nb\r\n". A null value
        /// trips the assertion and leaves the text unchanged.
        /// </summary>
        public StringBuilder Sql
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach(String sql in (string [])m_drGen["Sql"])
                {
                    sb.Append(sql);
                    sb.Append("\r\n");
                }
                return sb;
            }

            set
            {
                OracleSVCDbg.Assert(value != null);
                if (value == null)
                {
                    return;
                }

                m_drGen["Sql"] = value.ToString().Split(new char[]{'\n'});
            }
        } 
        
        public OracleUILConn Conn
        {
            get
            {
                return m_uilConn;
            }

            set
            {
                m_uilConn = value;
            }
        }
    }
}
