/*
 * Lets the user pick a source and a target Oracle connection from the Server Explorer connections
 * and returns data connections for them. Both combo boxes are bound to one shared array of
 * explorer connections, each through its own binding source, so each list keeps its own selection.
 * The constructor creates the designer controls first; the custom setup then binds the lists,
 * checks every object type and sets the button states. Adding a connection reloads the array and
 * restores each earlier selection by display text. OK is enabled when both lists have a selection,
 * and this is recomputed at setup and on each committed selection change.
 */
namespace Oracle.VsDevTools.SchemaCompare.UI
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Data;
    using Microsoft.VisualStudio.Data.Framework;
    using Microsoft.VisualStudio.Data.Services;
    using Microsoft.VisualStudio.OLE.Interop;
    using Oracle.VsDevTools.DDEX2;

    public partial class OracleScConnectionPickerDialog : Form
    {
        public OracleScConnectionPickerDialog()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it uses the controls created there.
            InitializeComponentCustom();
        }

        internal IVsDataExplorerConnection SourceDataExplorerConnection
        {
            get
            {
                // Null when nothing is selected, since `as` yields null for a missing or
                // non-matching item.
                return m_vSourceSchemaSources.SelectedItem as IVsDataExplorerConnection;
            }
        }

        internal IVsDataExplorerConnection TargetDataExplorerConnection
        {
            get
            {
                return m_vTargetSchemaSources.SelectedItem as IVsDataExplorerConnection;
            }
        }

        /// <summary>
        /// Each selected explorer connection is resolved through the provider's connection manager
        /// from its encrypted connection string; an out value is null when its list has no
        /// selection.
        /// </summary>
        public void GetSourceAndTargetConnections(out IVsDataConnection sourceConn, out IVsDataConnection targetConn)
        {
            IVsDataExplorerConnection explorerConnection = null;

            explorerConnection = m_vSourceSchemaSources.SelectedItem as IVsDataExplorerConnection;
            if (explorerConnection != null)
            {
                 sourceConn = OracleProviderUtilities.DataConnectionManager.GetConnection(
                     OracleProviderConstants.s_vProviderGuid, explorerConnection.EncryptedConnectionString, true);
            }
            else
            {
                sourceConn = null;
            }

            explorerConnection = m_vTargetSchemaSources.SelectedItem as IVsDataExplorerConnection;
            if (explorerConnection != null)
            {
                targetConn = OracleProviderUtilities.DataConnectionManager.GetConnection(
                    OracleProviderConstants.s_vProviderGuid, explorerConnection.EncryptedConnectionString, true);
            }
            else
            {
                targetConn = null;
            }
        } 

        #region Private functions and delegates

        private void InitializeComponentCustom()
        {
            // Separate binding sources over the same array give each combo box its own current
            // item; a single shared source would make both lists move together.
            this.m_vSourcesBindingSource = new BindingSource();
            this.m_vTargetsBindingSource = new BindingSource();
            this.m_vOracleExplorerConnections = OracleProviderUtilities.GetExplorerOracleConnections();
            m_vSourcesBindingSource.DataSource = m_vOracleExplorerConnections;
            m_vTargetsBindingSource.DataSource = m_vOracleExplorerConnections;
            m_vSourceSchemaSources.DataSource = m_vSourcesBindingSource;
            m_vSourceSchemaSources.DisplayMember = "DisplayName";
            m_vTargetSchemaSources.DataSource = m_vTargetsBindingSource;
            m_vTargetSchemaSources.DisplayMember = "DisplayName";
            // Every object type starts checked.
            for (int i = 0; i < m_vObjectsSelection.Items.Count; i++) { m_vObjectsSelection.SetItemChecked(i, true); }
            // SelectedIndex is -1 when the array is empty, so both edit buttons and OK start
            // disabled.
            m_vEditSourceConnection.Enabled = m_vSourceSchemaSources.SelectedIndex >= 0;
            m_vEditTargetConnection.Enabled = m_vTargetSchemaSources.SelectedIndex >= 0;
            m_vOk.Enabled = (m_vEditSourceConnection.Enabled && m_vEditTargetConnection.Enabled);
        }

        void EditConnection_Click(object sender, EventArgs e)
        {
            if (sender == m_vEditSourceConnection)
            {
                IVsDataExplorerConnection connection = m_vSourceSchemaSources.SelectedItem as IVsDataExplorerConnection;
            }
            else
            {
                IVsDataExplorerConnection connection = m_vTargetSchemaSources.SelectedItem as IVsDataExplorerConnection;
            }
        }

        void NewConnection_Click(object sender, EventArgs e)
        {
            string connectionStr;
            Guid providerGuid;
            // The lists are rebuilt only when the add-connection dialog reports success.
            if (OracleProviderUtilities.LaunchAddConnectionDialog(false, out connectionStr, out providerGuid))
            {
                // Selections are saved as display text before rebinding, because assigning a new
                // data source can change the current item.
                string selectedText = m_vSourceSchemaSources.GetItemText(m_vSourceSchemaSources.SelectedItem);
                string targetSelectedText = m_vTargetSchemaSources.GetItemText(m_vTargetSchemaSources.SelectedItem);
                m_vOracleExplorerConnections = OracleProviderUtilities.GetExplorerOracleConnections();
                m_vSourcesBindingSource.DataSource = m_vOracleExplorerConnections;
                m_vTargetsBindingSource.DataSource = m_vOracleExplorerConnections;
                // BeginUpdate and EndUpdate stop the list from repainting while it is rebound and
                // reselected.
                m_vSourceSchemaSources.BeginUpdate();
                m_vSourceSchemaSources.DataSource = m_vSourcesBindingSource;
                m_vSourceSchemaSources.DisplayMember = "DisplayName";
                // FindStringExact returns -1 when the earlier name is no longer present, and the
                // selection left by rebinding then stays; if "HR" was selected and still exists,
                // it is reselected at its new index.
                int selectedIndex = m_vSourceSchemaSources.FindStringExact(selectedText);
                if (selectedIndex >= 0) { m_vSourceSchemaSources.SelectedIndex = selectedIndex; }
                m_vSourceSchemaSources.EndUpdate();
                
                selectedText = targetSelectedText;
                m_vTargetSchemaSources.BeginUpdate();
                m_vTargetSchemaSources.DataSource = m_vTargetsBindingSource;
                m_vTargetSchemaSources.DisplayMember = "DisplayName";
                selectedIndex = m_vTargetSchemaSources.FindStringExact(selectedText);
                if (selectedIndex >= 0) { m_vTargetSchemaSources.SelectedIndex = selectedIndex; }
                m_vTargetSchemaSources.EndUpdate();
            }
        }

        /// <summary>
        /// Both combo boxes share this handler, so it recomputes both buttons whichever one raised
        /// the event.
        /// </summary>
        void SchemaSource_SelectionChangeCommited(object sender, EventArgs e)
        {
            m_vEditSourceConnection.Enabled = m_vSourceSchemaSources.SelectedIndex >= 0;
            m_vEditTargetConnection.Enabled = m_vTargetSchemaSources.SelectedIndex >= 0;
            m_vOk.Enabled = (m_vEditSourceConnection.Enabled && m_vEditTargetConnection.Enabled);
        }
        #endregion
    }
}
