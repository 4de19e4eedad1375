/*
 * Wraps a progress form: callers set its title and message, show it modally with Start and close
 * it with End, while CloseFlag stores a bool that nothing here acts on.
 */
using System.Windows.Forms;


namespace Oracle.VsDevTools
{
    public class OracleUILProgressDlg : OracleUILDialogBase
    {
        private OracleUIVProgressDlg m_uivDlg;
        public bool m_closeFlag;

        public OracleUILProgressDlg(OracleVSGPkg vsgPkg)
        {
            // Created once; every property and call below goes through this one form.
            m_uivDlg = new OracleUIVProgressDlg(this);
        }

        public string Title
        {
            get
            {
                return m_uivDlg.Text;
            }
            set
            {
                m_uivDlg.Text = value;
            }
        }

        public string Message
        {
            get
            {
                return m_uivDlg.Message;
            }
            set
            {
                m_uivDlg.Message = value;
            }
        }
        public bool CloseFlag
        {
            get
            {
                return m_closeFlag;
            }
            set
            {
                m_closeFlag = value;
            }
        }

        /// <summary>
        /// ShowDialog blocks the caller until the form closes, so End must run from code active
        /// during that modal loop.
        /// </summary>
        public DialogResult Start()
        {
            return m_uivDlg.ShowDialog();
        }

        public void End()
        {
            m_uivDlg.Close();
        }
    }
}
