/*
 * Hosts the explain plan page inside the Visual Studio options dialog. Load and save are forwarded
 * to the page most recently created, and they do nothing before a page exists.
 */
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
  [System.Runtime.InteropServices.Guid("946532CD-721E-41bb-BAA4-54749A61E344")]
  internal class OracleUIVOptionsExplainPlanPageProvider : DialogPage
  {
    private OracleUIVOptionsExplainPlanPage m_optionsPage = null;

    protected override IWin32Window Window
    {
      get
      {
        // Each read of Window builds a new page that loads the stored value in its constructor,
        // and it replaces any earlier page.
        m_optionsPage = new OracleUIVOptionsExplainPlanPage(OracleUILGlobal.VSGPkg);
        return m_optionsPage;
      }
    }

    public override void LoadSettingsFromStorage()
    {
      if (m_optionsPage != null)
      {
        m_optionsPage.ReadValuesFromRegistry();
      }
    }
    public override void SaveSettingsToStorage()
    {
      if (m_optionsPage != null)
      {
        m_optionsPage.WriteValuesToRegistry();
      }
    }
  }
}
