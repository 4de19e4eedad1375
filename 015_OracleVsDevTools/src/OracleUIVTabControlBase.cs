/*
 * Tab control that keeps its owning document view; AddPage places a page in the control and links
 * that page back to this control.
 */
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    public class OracleUIVTabControlBase : TabControl
    {
        private OracleUIVDocViewBase m_uiv;

        public OracleUIVTabControlBase(OracleUIVDocViewBase uiv)
        {
            m_uiv = uiv;
        }

        public void AddPage(OracleUIVTabPageBase tp)
        {
            Controls.Add(tp);
            tp.TabControl = this;
        }

        public OracleUIVDocViewBase UIV
        {
            get { return m_uiv; }
        }

    }
}
