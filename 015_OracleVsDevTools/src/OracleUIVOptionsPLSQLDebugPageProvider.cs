using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools
{
	//GUID should be unique
    [Guid("60BF0332-AC39-444d-A6D4-C4BA93A41256")]
	internal class OracleUIVOptionsPLSQLDebugPageProvider : DialogPage
	{
		private OracleUIVOptionsPLSQLDebugPage m_optionsPage;
		private bool m_pageDeactvated = false;
		// The window handle gets used by VS to host our control in its property grid
		protected override IWin32Window Window
		{
			get
			{
				// Each call builds a new control, so the field always refers to the one most
				// recently handed out.
				m_optionsPage = new OracleUIVOptionsPLSQLDebugPage(OracleUILGlobal.VSGPkg);
				return m_optionsPage;
			}
		}
		//This function will be called by VS to let us do tasks to load settings from
		//external storage .
		public override void LoadSettingsFromStorage()
		{
			// Until the page is first shown no control exists, so loading and saving do nothing.
			if (m_optionsPage != null)
			{
				m_optionsPage.ReadValuesFromRegistry();
			}
		}
		//This function will be called by VS to let us do tasks to save settings to
		//external storage
		public override void SaveSettingsToStorage()
		{
			if (m_optionsPage != null)
			{
				m_optionsPage.WriteValuesToRegistry();
			}
		}

        protected override void OnDeactivate(CancelEventArgs e)
		{
			m_pageDeactvated = true;
			m_optionsPage.OnDeactivate(e);
		}
		protected override void OnActivate(CancelEventArgs e)
		{
			if (m_optionsPage != null)
			{
				// Reload from the registry only when the page was not deactivated since the dialog
				// last closed. Coming back from another page keeps the user's unsaved edits in the
				// control.
				if (!m_pageDeactvated)
				{
					m_optionsPage.ReadValuesFromRegistry();
				}
				else
				{
					m_pageDeactvated = false;
				}
				// This runs on every activation, whether the values were reloaded or kept.
				m_optionsPage.EnableDisableMoveBtn();
			}
			base.OnActivate(e);
		}
		//This function will be called by VS to let us implement custom onclick
		//event handling
		protected override void OnApply(DialogPage.PageApplyEventArgs e)
		{
			base.OnApply(e);
		}
		protected override void OnClosed(EventArgs e)
		{
			// Clearing the flag here makes the next opening of the dialog reload the values from
			// the registry.
			m_pageDeactvated = false;
			base.OnClosed(e);
		}

		public override void ResetSettings()
		{
			base.ResetSettings();
		}
	}
}
