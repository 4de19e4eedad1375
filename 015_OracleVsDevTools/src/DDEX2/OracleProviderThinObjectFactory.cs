/*
 * Fills the same role as OracleProviderObjectFactory, answering requests for DDEX support entities
 * by interface type under its own Guid attribute. It differs in three points: it binds connection
 * properties to DbProvider.OracleManagedDataAccessDbProvider, gives the UI control
 * s_vOracleDDEX2ThinProviderGuid, and supplies OracleProviderThinConnectionSupport. The view,
 * specializer, comparer and connector objects are the same classes as in the other factory. A new
 * object is built per request, and types without an assignment return null.
 */
using System;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Oracle.Management.Omo;
using Type = System.Type;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Defines a class that manages the OracleManagedDataAccess provider.
    /// </summary>

    #region DDEX2 Oracle Thin CLR Provider GUIDs

    [Guid("6A61AE9B-CBFF-48D1-A377-51ED463B37BC")]
    internal class OracleProviderThinObjectFactory : DataProviderObjectFactory
    {
        public OracleProviderThinObjectFactory()
            : base()
        {
        }

        /// <summary>
        /// Matches objType by exact Type equality, and the first matching branch decides the
        /// result.
        /// </summary>
        public override object CreateObject(Type objType)
        {
            object obj = null;
            if (objType == typeof(IVsDataConnectionPromptDialog))
            {
                obj = new OracleProviderConnectionPromptDialog();
            }
            else if (objType == typeof(IVsDataConnectionUIControl))
            {
                // Passes the thin provider guid, so the UI control is built for this provider
                // rather than the one served by OracleProviderObjectFactory.
                obj = new OracleProviderConnectionUIControl(Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid);
            }
            else if (objType == typeof(IVsDataConnectionProperties))
            {
                // Each connection-properties interface gets the ConnectionPropertiesAccessor of
                // its own new wrapper built for the managed provider, so the two results are
                // separate objects.
                obj = new OracleProviderConnectionProperties(DbProvider.OracleManagedDataAccessDbProvider).ConnectionPropertiesAccessor;
            }
            else if (objType == typeof(IVsDataConnectionSupport))
            {
                // Connection support is the only entity here whose class differs from the one the
                // other factory creates.
                obj = new OracleProviderThinConnectionSupport();
            }
            else if (objType == typeof(IVsDataProviderDynamicSupport))
            {
            }
            else if (objType == typeof(IVsDataSourceSpecializer))
            {
                obj = new OracleProviderSourceSpecializer();
            }
            else if (objType == typeof(IVsDataViewSupport))
            {
                obj = new OracleProviderViewSupport();
            }
            else if (objType == typeof(IVsDataViewDocumentProvider))
            {
                obj = new OracleProviderViewDocumentProvider();
            }
            else if (objType == typeof(IVsDataConnectionEquivalencyComparer))
            {
                obj = new OracleProviderConnectionEquivalencyComparer();
            }
            else if (objType == typeof(IVsDataConnectionUIConnector))
            {
                obj = new OracleProviderConnectionUIConnector();
            }
            else if (objType == typeof(IVsDataConnectionUIProperties))
            {
                obj = new OracleProviderConnectionProperties(DbProvider.OracleManagedDataAccessDbProvider).ConnectionPropertiesAccessor;
            }
            else if (objType == typeof(IVsDataConnectionUITester))
            {
            }
            // Stays null for any type not assigned above.
            return obj;
        }
    }
    #endregion
}
