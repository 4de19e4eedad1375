using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Wraps the progress dialog that shows a title and a message.
    /// </summary>
    public class OracleUILProgressDlg : OracleUILDialogBase
    {
        /// <summary>
        /// The view is handed this wrapper at construction. Title and Message pass straight through
        /// to it.
        /// </summary>
        OracleUIVProgressDlg m_uivDlg;
        /// <summary>
        /// Reachable both directly and through CloseFlag. This class only stores the value and
        /// never reads it.
        /// </summary>
        public bool m_closeFlag;
        /// <summary>
        /// Initializes the progress dialog.
        /// </summary>
        /// <param name="vsgPkg">
        /// The package object, that sits on the UI thread.
        /// </param>
        public OracleUILProgressDlg(OracleVSGPkg vsgPkg)
        {
            m_uivDlg = new OracleUIVProgressDlg(this);
        }

        /// <summary>
        /// Text to be displayed as the title of the progress dialog.
        /// </summary>
        public string Title
        {
            set
            {
                m_uivDlg.Text = value;
            }
            get
            {
                return m_uivDlg.Text;
            }
        }

        /// <summary>
        /// Text to be displayed as the message of the progress dialog.
        /// </summary>
        public string Message
        {
            set
            {
                m_uivDlg.Message = value;
            }
            get
            {
                return m_uivDlg.Message;
            }
        }

        /// <summary>
        /// Flag telling whether the dialog is to be closed.
        /// </summary>
        public bool CloseFlag
        {
            set
            {
                m_closeFlag = value;
            }
            get
            {
                return m_closeFlag;
            }
        }

        /// <summary>
        /// ShowDialog is modal and blocks the caller until the dialog closes. End therefore has to
        /// be reached from code that runs while that modal loop is active.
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
