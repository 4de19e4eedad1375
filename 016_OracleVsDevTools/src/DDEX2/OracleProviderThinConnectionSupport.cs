namespace Oracle.VsDevTools.DDEX2
{
    using System;

    using Microsoft.VisualStudio.Data.Services;
    using Oracle.Management.Omo;

    /// <summary>
    /// Class that provides the connection support for the thin provider
    /// </summary>
    internal class OracleProviderThinConnectionSupport : OracleProviderConnectionSupport
    {
        /// <summary>
        /// Gets the explorer connection.
        /// </summary>
        /// <value>The explorer connection.</value>
        public override IVsDataExplorerConnection ExplorerConnection
        {
            get
            {
                // The lookup is keyed by the thin provider's GUID plus the current connection
                // string, so a connection registered under a different provider GUID is not
                // matched even with the same string.
                return OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
                    OracleProviderConstants.s_vProviderThinGuid,
                    this.ConnectionString,
                    false
                );
            }
        }

        /// <summary>
        /// Gets the Oracle OMO DbProvider.
        /// </summary>
        public override DbProvider OracleDbProvider
        {
            get
            {
                // This selects the managed OMO provider, which must agree with the thin provider
                // GUIDs used elsewhere in this class.
                return DbProvider.OracleManagedDataAccessDbProvider;
            }
        }


        /// <summary>
        /// Gets the data provider Guid string.
        /// </summary>
        /// <returns>A string containing the data provider guid for the thin provider.</returns>
        public override string GetDataProviderGuidString()
        {
            // Must stay identical to the GUID this provider is registered under; any change breaks
            // the designer's binding to it.
            return "9D8FDBB9-EE60-4787-B7AE-49831D34AD4B";
        }
    }
}
