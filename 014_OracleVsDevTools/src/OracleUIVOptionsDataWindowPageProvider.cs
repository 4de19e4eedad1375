/*
 * Visual Studio DialogPage that hosts the data-window options control and forwards load and save
 * requests to it.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools
{
	[Guid("E785486A-BF39-4229-8804-0A418A235B41")]
	internal class OracleUIVOptionsDataWindowPageProvider : DialogPage
	{
		/// <summary>
		/// Returns the window handle to the DialogPage control
		/// </summary>
		protected override IWin32Window Window
		{
			get
			{
				// Each read of Window builds a new control, which loads stored values in its
				// constructor, and only the newest one is kept.
				m_optionsPage = new OracleUIVOptionsDataWindowPage(OracleUILGlobal.VSGPkg);
				return m_optionsPage;
			}
		}

		public override void LoadSettingsFromStorage()
		{
			// Before Window has been read, load and save do nothing.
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

		private OracleUIVOptionsDataWindowPage m_optionsPage;
	}
}
