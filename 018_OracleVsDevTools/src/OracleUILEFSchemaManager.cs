using System;
using Microsoft.Data.Entity.Design.DatabaseGeneration;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Class for managing the schema namespaces for EDM, SSDL, MSL and EDMX
    /// </summary>
    /// <remarks>
    /// The schema versioning is as follows
    /// Framwork v35 -> EDMX v1 -> EDM v1 -> SSDL v1 -> MSL v1
    /// Framwork v4.0 -> EDMX v2 -> EDM v2 -> SSDL v2 -> MSL v2
    /// Framwork v4.5 -> EDMX v3 -> EDM v3 -> SSDL v3 -> MSL v3 (Other namespaces might/will be added).
    /// </remarks>
    public class OracleUILEFSchemaManager
    {
        // v1
        private const string EDMXNamespaceName_v1 = "http://schemas.microsoft.com/ado/2007/06/edmx";
        /// <summary>
        /// The v1 EDM namespace comes from an earlier year than the v1 EDMX namespace; the values
        /// are fixed schema names and must match exactly, not follow a date order.
        /// </summary>
        private const string EDMNamespaceName_v1 = "http://schemas.microsoft.com/ado/2006/04/edm";
        private const string SSDLNamespaceName_v1 = "http://schemas.microsoft.com/ado/2006/04/edm/ssdl";
        /// <summary>
        /// The store schema generator namespace is the same string in all three versions, so every
        /// version returns the same value for it.
        /// </summary>
        private const string EntityStoreSchemaGeneratorNamespaceName_v1 = "http://schemas.microsoft.com/ado/2007/12/edm/EntityStoreSchemaGenerator";
        /// <summary>
        /// MSL v1 uses a URN form instead of an http form; readers compare it as an exact string.
        /// </summary>
        private const string MSLNamespaceName_v1 = "urn:schemas-microsoft-com:windows:storage:mapping:CS";
        
        // v2
        private const string EDMXNamespaceName_v2 = "http://schemas.microsoft.com/ado/2008/10/edmx";
        private const string EDMNamespaceName_v2 = "http://schemas.microsoft.com/ado/2008/09/edm";
        private const string SSDLNamespaceName_v2 = "http://schemas.microsoft.com/ado/2009/02/edm/ssdl";
        private const string EntityStoreSchemaGeneratorNamespaceName_v2 = "http://schemas.microsoft.com/ado/2007/12/edm/EntityStoreSchemaGenerator";
        /// <summary>
        /// The v2 MSL namespace shares its year part with the v2 EDM namespace, not with the v2
        /// EDMX or SSDL ones.
        /// </summary>
        private const string MSLNamespaceName_v2 = "http://schemas.microsoft.com/ado/2008/09/mapping/cs";
        
        // v3
        private const string EDMXNamespaceName_v3 = "http://schemas.microsoft.com/ado/2009/11/edmx";
        private const string EDMNamespaceName_v3 = "http://schemas.microsoft.com/ado/2009/11/edm";
        private const string SSDLNamespaceName_v3 = "http://schemas.microsoft.com/ado/2009/11/edm/ssdl";
        private const string EntityStoreSchemaGeneratorNamespaceName_v3 = "http://schemas.microsoft.com/ado/2007/12/edm/EntityStoreSchemaGenerator";
        private const string MSLNamespaceName_v3 = "http://schemas.microsoft.com/ado/2009/11/mapping/cs";

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleUILEFSchemaManager"/> class.
        /// </summary>
        public OracleUILEFSchemaManager()
        {
        }
 
        /// <summary>
        /// Determines whether [is valid edm schema version] [the specified version].
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>
        ///     <c>true</c> if [is valid edm schema version] [the specified version]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidEdmSchemaVersion(Version version)
        {
            // Only the major number is checked: 3.5 or 3.0 both count as version 3, and minor
            // parts are ignored.
            switch (version.Major)
            {
                case 1:
                case 2:
                case 3:
                    return true;
                // Anything outside 1 to 3, including 0 or 4, is rejected here, so Initialize
                // throws for it.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets Namespace for the EDMX schema based on the .NET version of the T4 template
        /// </summary>
        public static string GetEDMXNamespaceName(Version version)
        {
            switch (version.Major)
            {
                case 1:
                    return EDMXNamespaceName_v1;
                case 2:
                    return EDMXNamespaceName_v2;
                case 3:
                // Unknown majors fall through to v3 here even though IsValidEdmSchemaVersion
                // rejects them; callers that skip that check get the newest namespace.
                default:
                    return EDMXNamespaceName_v3;
            }
        }

        /// <summary>
        /// Gets Namespace for the EDM schema based on the .NET version of the T4 template
        /// </summary>
        public static string GetEDMNamespaceName(Version version)
        {
            switch (version.Major)
            {
                case 1:
                    return EDMNamespaceName_v1;
                case 2:
                    return EDMNamespaceName_v2;
                case 3:
                // Same fallback as for EDMX: any major other than 1 or 2 yields the v3 name.
                default:
                    return EDMNamespaceName_v3;
            }
        }

        /// <summary>
        /// Gets Namespace for the SSDL schema based on the .NET version of the T4 template
        /// </summary>
        public static string GetSSDLNamespaceName(Version version)
        {
            switch (version.Major)
            {
                case 1:
                    return SSDLNamespaceName_v1;
                case 2:
                    return SSDLNamespaceName_v2;
                case 3:
                // Same fallback: majors other than 1 or 2 map to the v3 SSDL namespace.
                default:
                    return SSDLNamespaceName_v3;
            }
        }

        /// <summary>
        /// Gets Namespace for the EntityStoregSchemaGenerator schema based on the .NET version of the T4 template
        /// </summary>
        public static string GetEntityStoreSchemaGeneratorNamespaceName(Version version)
        {
            switch (version.Major)
            {
                case 1:
                    return EntityStoreSchemaGeneratorNamespaceName_v1;
                case 2:
                    return EntityStoreSchemaGeneratorNamespaceName_v2;
                case 3:
                default:
                    return EntityStoreSchemaGeneratorNamespaceName_v3;
            }
        }

        /// <summary>
        /// Gets Namespace for the MSL schema based on the .NET version of the T4 template
        /// </summary>
        public static string GetMSLNamespaceName(Version version)
        {
            switch (version.Major)
            {
                case 1:
                    return MSLNamespaceName_v1;
                case 2:
                    return MSLNamespaceName_v2;
                case 3:
                default:
                    // Same fallback: majors other than 1 or 2 map to the v3 mapping namespace,
                    // which the MSL writer places on the root element.
                    return MSLNamespaceName_v3;
            }
        }
    }
}
