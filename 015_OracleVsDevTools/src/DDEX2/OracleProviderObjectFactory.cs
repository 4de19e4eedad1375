/*
 * Serves as the DDEX provider object factory identified by the class's Guid attribute. Visual
 * Studio asks it for support entities by interface type, and CreateObject answers with a newly
 * built object for each type it recognises. Every request builds a fresh instance, so the factory
 * keeps no state between calls. The connection-related objects are tied to
 * DbProvider.OracleDataAccessDbProvider and to the s_vOracleDDEX2ProviderGuid constant. That
 * binding is what separates this factory from OracleProviderThinObjectFactory, which uses the same
 * view and connection classes. A type that reaches the end without an assignment gets null back.
 */
using System;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework;

using Oracle.Management.Omo;
using Type = System.Type;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Defines a class that manages the Oracle .NET provider.
    /// </summary>

    #region DDEX2 Oracle CLR Provider GUIDs

    [Guid("18147FF9-1F37-4425-865B-5066A33701DE")]
    internal class OracleProviderObjectFactory : DataProviderObjectFactory
    {
        public OracleProviderObjectFactory()
            : base()
        {
        }

        /// <summary>
        /// Compares objType by exact Type equality, so a derived or unrelated interface type falls
        /// through every branch. The first matching branch decides the result, which is returned as
        /// object for the caller to cast.
        /// </summary>
        public override object CreateObject(Type objType)
        {
            // Stays null unless a branch assigns it, and that null is what the caller receives for
            // a type this factory does not provide.
            object obj = null;
            if (objType == typeof(IVsDataConnectionPromptDialog))
            {
                obj = new OracleProviderConnectionPromptDialog();
            }
            else if (objType == typeof(IVsDataConnectionUIControl))
            {
                // The UI control is given the DDEX2 provider guid, while the thin factory passes
                // its own guid at the same point.
                obj = new OracleProviderConnectionUIControl(Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid);
            }
            else if (objType == typeof(IVsDataConnectionProperties))
            {
                // A new properties wrapper is created on each request and only its
                // ConnectionPropertiesAccessor is returned. As a result, the
                // IVsDataConnectionProperties result and the IVsDataConnectionUIProperties result
                // never share one instance.
                obj = new OracleProviderConnectionProperties(DbProvider.OracleDataAccessDbProvider).ConnectionPropertiesAccessor;
            }
            else if (objType == typeof(IVsDataConnectionSupport))
            {
                obj = new OracleProviderConnectionSupport();
            }
            else if (objType ==  typeof(IVsDataProviderDynamicSupport))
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
                obj = new OracleProviderConnectionProperties(DbProvider.OracleDataAccessDbProvider).ConnectionPropertiesAccessor;
            }
            else if (objType == typeof(IVsDataConnectionUITester))
            {
            }
            return obj;
        }
    }
    #endregion
}
