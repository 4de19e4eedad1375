/*
 * Serves as the base for designer tab pages. It stores the owning document passed to the
 * constructor and the UIV tab page that subclasses assign. It also offers empty OnRefresh, OnSave
 * and Dispose hooks for subclasses to override. Doc is fixed after construction, while UIVTabPage
 * can be replaced at any time.
 */
namespace Oracle.VsDevTools
{
    public class OracleUILTabPageBase
    {

        private OracleUILDocDataBase m_doc = null;
        private OracleUIVTabPageBase m_uiv = null;
     
        //Constructor
        public OracleUILTabPageBase(OracleUILDocDataBase doc)
        {
            m_doc = doc;
        }

        //Properties
        public OracleUILDocDataBase Doc
        {
            get
            {
                return m_doc;
            }
        }

        public OracleUIVTabPageBase UIVTabPage
        {
            get
            {
                return m_uiv;
            }

            set
            {
                m_uiv = value;
            }
        }

        //Virtual Methods
        protected virtual void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
        {
        }

        protected virtual void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
        {
        }
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
