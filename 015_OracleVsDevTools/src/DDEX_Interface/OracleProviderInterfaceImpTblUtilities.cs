/*
 * Runs the Visual Studio connection dialog for importing tables, with its data sources limited to
 * supported source and provider pairs. It then registers the chosen connection with the data
 * explorer connection manager and returns the connection's name and display string.
 */
namespace Oracle.VsDevTools.DDEX_Interface
{
    using System;
    using Microsoft.Win32;
    using Microsoft.VisualStudio.Data;
    using Microsoft.VisualStudio.Data.Services;
    using Microsoft.VisualStudio.Data.Framework;
    using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
    using Microsoft.VisualStudio.Data.Services.SupportEntities;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.TextManager.Interop;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using Oracle.VsDevTools.DDEX;
    using Oracle.VsDevTools.DDEX2;

    class OracleProviderInterfaceImpTblUtilities
    {
        public OracleProviderInterfaceImpTblUtilities() { }

        /// <summary>
        /// Returns false, with both outputs left null, when the dialog is closed without a
        /// connection.
        /// </summary>
        internal static bool LaunchImportTablesConnectionDialog(out string connName, out string connDisplayString)
        {
            connName = null;
            connDisplayString = null;

            Microsoft.VisualStudio.Data.Services.IVsDataConnectionDialog dlgConn = Oracle.VsDevTools.DDEX2.OracleProviderUtilities.DataConnectionDialogFactory.CreateConnectionDialog();
            IVsDataConnection connResult = null;
            DataConnectionDialogFilterCallback filterCallback = new DataConnectionDialogFilterCallback(ImportTablesDataSourceFilter);
            Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnectionManager vConnectionManager = Oracle.VsDevTools.DDEX2.OracleProviderUtilities.DataExplorerConnectionManager;

            // The filter is registered before the previous selections are loaded.
            dlgConn.AddSources(filterCallback);
            dlgConn.LoadProviderSelections();
            dlgConn.LoadSourceSelection();

            // If the remembered source and provider pair is unsupported, the dialog starts on the
            // SQL Server source with the SqlClient provider.
            if (!OracleUILImpTblProviderBase.IsSupportedConnection(dlgConn.SelectedSource, dlgConn.SelectedProvider))
            {
                dlgConn.SelectedSource = OracleProviderInterfaceProviderConstants.s_vSqlServerDataSource;
                dlgConn.SelectedProvider = OracleProviderInterfaceProviderConstants.s_vSqlClientProvider;
            }

            connResult = dlgConn.ShowDialog(true);

            // The selections are saved before the null test, so they are stored even when the user
            // cancels.
            if (dlgConn.SaveSelection)
            {
                dlgConn.SaveProviderSelections();
                dlgConn.SaveSourceSelection();
            }

            if (connResult == null)
            {
                return false;
            }

            // The name stays null for any other provider, or when the lookup throws, because the
            // catch swallows the exception. The connection is still added either way.
            string vOldConnectionName = null;
            try
            {
                // The two DDEX2 providers expose their persisted name through
                // IVsDataConnectionSupport. The other provider reaches it through the
                // DataConnectionSupport service.
                if ((connResult.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid)
                   || (connResult.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid))
                {
                    OracleProviderConnectionSupport vConnectionSupport = ((IServiceProvider)connResult).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                    vOldConnectionName = vConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
                }
                else if (connResult.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
                {
                    OracleConnectionSupport vConnectionSupport = ((IServiceProvider)connResult).GetService(typeof(DataConnectionSupport)) as OracleConnectionSupport;
                    vOldConnectionName = vConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
                }
            }
            catch
            {
            }

            vConnectionManager.AddConnection(vOldConnectionName, connResult.Provider, connResult.DisplayConnectionString, false);
            connName = vOldConnectionName;
            connDisplayString = connResult.DisplayConnectionString;

            return true;
        }

        /// <summary>
        /// Filter callback for the dialog's source list; it applies the same test used for the
        /// fallback above.
        /// </summary>
        private static bool ImportTablesDataSourceFilter(Guid source, Guid provider)
        {
            return OracleUILImpTblProviderBase.IsSupportedConnection(source, provider);
        }
    }
}
