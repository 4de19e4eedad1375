using System;
using System.Data.Common;
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Derives the data source for the Oracle DDEX provider.
    /// </summary>
    class OracleProviderSourceSpecializer : DataSourceSpecializer
    {
        /// <summary>
        /// Initializes a new instance of the OracleProviderSourceSpecializer class.
        /// </summary>
        public OracleProviderSourceSpecializer()
            : base()
        {
        }

        /// <summary>
        /// When overridden in a derived class, returns a specific data source identifier.
        /// </summary>
        /// <param name="connectionString">Specified associated connection string or empty.</param>
        /// <returns>Returns the specific associated data source identifier.</returns>
        public override Guid DeriveSource(string connectionString)
        {
            // The connection string is never inspected, so every connection maps to the same
            // associated data source, including an empty string.
            return OracleProviderConstants.s_vAssociatedSourceGuid;
        }

        /// <summary>
        /// When overridden in a derived class, creates an object with the specified identifier.
        /// </summary>
        /// <param name="source">The GUID identifier of the object to create.</param>
        /// <param name="objType">The Type identifier of the object to create.</param>
        /// <returns>Returns an instance of the specified object or null.</returns>
        public override object CreateObject(Guid source, Type objType)
        {
            // Delegates unchanged to the framework base, so this class adds no object creation of
            // its own.
            return base.CreateObject(source, objType);
        }
    }
}
