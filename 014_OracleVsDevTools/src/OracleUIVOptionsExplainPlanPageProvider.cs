using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    //OracleUIVOptionsExplainPlanPageProvider implements the COM Tools Options page using VSPackage's DialogPage API.
    [Guid("946532CD-721E-41bb-BAA4-54749A61E344")]
    // Implements basic functionality that you can use to create dialog page
    // If this page is not being derived from 'DialogPage', then Visual Studio will
    // not recognize this page (even though it implements the 'IDialogPage' interface
    // and 'IWin32Window' with 'WS_CHILD' style).
    // So keep this derived from 'DialogPage'.
    internal class OracleUIVOptionsExplainPlanPageProvider : DialogPage
    {
        #region Global Variables
        private OracleUIVOptionsExplainPlanPage m_optionsPage;
        #endregion

        #region Window property
        // OnActivate raised due to the activation of the Option Page.
        // This property will get the page window to display.
        protected override IWin32Window Window
        {
            // Each read creates a new page and replaces m_optionsPage. Load and save then act on
            // the most recently created page.
            get
            {
                this.m_optionsPage = new OracleUIVOptionsExplainPlanPage(OracleUILGlobal.VSGPkg);
                return this.m_optionsPage;
            }
        }
        #endregion

        #region Public Methods
        // Using the 'DialogPage' class allows, you to use the values from Load and save to storag
        // that are set in the property for the 'DialogPage' in the IDE dialog.
        public override void LoadSettingsFromStorage()
        {
            // When the control changes must be handled when OnSave and OnActivate on the 
            // Option Page occur, override the 'SaveSettingsToStorage' and 'LoadSettingsFromStorage'
            // methods.
            if (m_optionsPage != null)
            {
                // Does nothing before the window has been requested. The page's constructor reads
                // the registry itself when it is created.
                m_optionsPage.ReadValuesFromRegistry();
            }
        }

        public override void SaveSettingsToStorage()
        {
            // When the control changes must be handled when OnSave and OnActivate on the 
            // Option Page occur, override the 'SaveSettingsToStorage' and 'LoadSettingsFromStorage'
            // methods.
            if (m_optionsPage != null)
            {
                // If the page was never created, nothing is written and the stored values stay
                // unchanged.
                m_optionsPage.WriteValuesToRegistry();
            }
        }
        #endregion
    }
}
