/*
 * Connects the explain-plan options control to the Visual Studio options dialog, rebuilding the
 * control on each window request and passing the loading and saving of settings to its registry
 * methods.
 */
using System;
using System.Resources;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools
{
    [System.Runtime.InteropServices.Guid("946532CD-721E-41bb-BAA4-54749A61E344")]
    class OracleUIVOptionsExplainPlanPageProvider : DialogPage
    {

        OracleUIVOptionsExplainPlanPage m_optionsPage;

        protected override System.Windows.Forms.IWin32Window Window
        {
            get
            {
                // Replaces the field on every get, so load and save reach the latest control.
                m_optionsPage = new OracleUIVOptionsExplainPlanPage(OracleUILGlobal.VSGPkg);
                return m_optionsPage;
            }
        }


        public override void LoadSettingsFromStorage()
        {
            // The field is null until the window is first requested, so loading does nothing
            // before then.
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
