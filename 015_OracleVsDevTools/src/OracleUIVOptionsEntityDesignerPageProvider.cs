using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools
{
    // This class defines Custom Options properties for the users to set.
    [System.Runtime.InteropServices.Guid("5E5BB08F-E035-4A1C-896C-5CAF3C941FD7")]
    class OracleUIVOptionsEntityDesignerPageProvider : DialogPage
    {
        private OracleUIVOptionsEntityDesignerPage m_optionsPage;

        /// <summary>
        /// The overriden window that will appear to the user.
        /// </summary>
        protected override System.Windows.Forms.IWin32Window Window
        {
            get
            {
                // Each access builds a new page that reads its values from the registry, so
                // unsaved edits on an earlier page are not carried over.
                m_optionsPage = new OracleUIVOptionsEntityDesignerPage(OracleUILGlobal.VSGPkg);
                return m_optionsPage;
            }
        }

        /// <summary>
        /// Refresh the UI controls by fetching values from the underlying store.
        /// </summary>
        public override void LoadSettingsFromStorage()
        {
            // Before the page has been created there are no controls to load, so this does
            // nothing.
            if (null != m_optionsPage)
                m_optionsPage.ReadValuesFromRegistry();
        }

        /// <summary>
        /// Save values to the underlying store
        /// </summary>
        public override void SaveSettingsToStorage()
        {
            // If the page was never shown, nothing is saved and the stored values stay as they
            // were.
            if (null != m_optionsPage)
                m_optionsPage.WriteValuesToRegistry();
        }
    }    
}
