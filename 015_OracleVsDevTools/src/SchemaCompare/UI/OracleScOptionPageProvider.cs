/*
 * Hosts the option page in the Visual Studio options dialog through DialogPage. Each read of
 * Window builds a new page control and keeps it in a field, and the overrides forward to that
 * control. Activation reloads the tree from the current options, deactivation is cancelled while
 * child validation fails, and load and save act only once a control exists.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools.SchemaCompare.UI
{
    [Guid("4816FB33-F2A2-4848-A30C-8C8BA4D0C4EC")]
    class OracleScOptionPageProvider : DialogPage
    {
        protected override IWin32Window  Window
        {
            get
            {
                 m_vDbSchemaDiffOptionPage = new OracleScOptionPage();
            
                 return m_vDbSchemaDiffOptionPage;
            }
        }


        public override void LoadSettingsFromStorage()
        {
            //Use this method to load the values from the storage.

            if (m_vDbSchemaDiffOptionPage != null)
            {
                m_vDbSchemaDiffOptionPage.InitializeObjectComparisonOptions();
            }
        }

        public override void SaveSettingsToStorage()
        {
            //Use this method to save the values to the storage.

            if (m_vDbSchemaDiffOptionPage != null)
            {
                m_vDbSchemaDiffOptionPage.SaveObjectComparisonOptions();
            }
        }

        protected override void OnDeactivate(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !m_vDbSchemaDiffOptionPage.ValidateChildren();
        }

        protected override void OnActivate(System.ComponentModel.CancelEventArgs e)
        {
            m_vDbSchemaDiffOptionPage.InitializeObjectComparisonOptions();
            
            // The base call comes after the reload, so base activation sees a tree that is already
            // filled.
            base.OnActivate(e); //This is DEFINITELY a MUST TO CALL
        }

        protected override void OnApply(PageApplyEventArgs e)
        {
            base.OnApply(e);
        }

        OracleScOptionPage m_vDbSchemaDiffOptionPage = null;
    }

}
