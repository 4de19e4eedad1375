using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools.DDEX_Interface
{
  /// <summary>
  /// This fixed GUID identifies the options page to the shell; changing it makes it a different
  /// page.
  /// </summary>
  [GuidAttribute("4AD85BDE-9F7F-4702-A368-0F456A171CE1")]
  class OracleProviderDDEXOptionsPageProvider : DialogPage
  {
    private OracleProviderDDEXOptionsPage m_optionsPage;

    protected override IWin32Window Window
    {
      get
      {
        // A new control is built each time Window is read, and m_optionsPage tracks the latest one
        // for load and save.
        m_optionsPage = new OracleProviderDDEXOptionsPage();
        return m_optionsPage;
      }
    }

    public override void LoadSettingsFromStorage()
    {
      // m_optionsPage stays null until the page has been shown, so load and save do nothing before
      // that.
      if (m_optionsPage != null)
      {
        // We need to re-read our values from the storage because the
        // message pump may have caused some processing while we were
        // waiting for the user to click OK or Cancel.  If he does
        // cancel then it is important to put back (restore) the
        // original values
        //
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
    
    /// <summary>
    /// Ensure all values are committed.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnDeactivate(CancelEventArgs e)
    {
      // No null check here; the page window must exist before it is deactivated.
      m_optionsPage.OnDeactivate(e);
    }
  }
}
