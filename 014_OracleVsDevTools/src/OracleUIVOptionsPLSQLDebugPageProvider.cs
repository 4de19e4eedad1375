/*
 * Adapts a PL/SQL debugging options control to a Visual Studio options page, forwarding load,
 * save, activate and deactivate to it; settings pass through the control's registry read and write
 * methods.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using Oracle.VsDevTools;


namespace Oracle.VsDevTools
{

  /// <summary>
  /// This is the dialog page provider registered with visual studio.
  /// </summary>
  [Guid( "60BF0332-AC39-444d-A6D4-C4BA93A41256" )]
  internal class OracleUIVOptionsPLSQLDebugPageProvider : DialogPage
  {
    private OracleUIVOptionsPLSQLDebugPage m_optionsPage;

    protected override IWin32Window Window
    {
      get
      {
        // Each read of Window builds a new control and replaces the stored one, so later calls act
        // on the newest control.
        m_optionsPage = new OracleUIVOptionsPLSQLDebugPage( OracleUILGlobal.VSGPkg );
        return m_optionsPage;
      }
    }

    public override void LoadSettingsFromStorage()
    {
      // Storage calls can come before any window exists; then nothing is read.
      if ( null != m_optionsPage )
      {
        m_optionsPage.ReadValuesFromRegistry();
      }
    }

    public override void SaveSettingsToStorage()
    {
      if ( null != m_optionsPage )
      {
        m_optionsPage.WriteValuesToRegistry();
      }
    }

    protected override void OnDeactivate( CancelEventArgs e )
    {
      m_optionsPage.OnDeactivate(e);
    }

    protected override void OnActivate( CancelEventArgs e ) 
		{
      if ( null != m_optionsPage )
      {
        // Refreshes from the registry each time the page is shown, before base activation.
        m_optionsPage.ReadValuesFromRegistry();
      }
			base.OnActivate( e );
		}
  }
}
