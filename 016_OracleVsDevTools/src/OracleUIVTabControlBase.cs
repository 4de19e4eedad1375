/*
 * Tab control that keeps the document view it was built with and links each added page back to
 * itself.
 */
namespace Oracle.VsDevTools
{
	using System.Windows.Forms;
    
	public class OracleUIVTabControlBase : TabControl
	{
		private OracleUIVDocViewBase m_uiv;
		public OracleUIVTabControlBase(OracleUIVDocViewBase uiv)
		{
			m_uiv = uiv;
		}

		public void AddPage(OracleUIVTabPageBase tp)
		{
			this.Controls.Add(tp);
			// Gives the page a link back to this control.
			tp.TabControl = this;
		}

		public OracleUIVDocViewBase UIV
		{
			get
			{
				return m_uiv;
			}
		}
	}

}
