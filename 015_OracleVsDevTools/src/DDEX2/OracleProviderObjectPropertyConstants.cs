/*
 * Gathers shared provider object property names (schema, name, object proxy and tablespace) plus
 * an integer identifier length of 30.
 */
using Microsoft.VisualStudio.Data.Services.Design;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.Description;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Description;

namespace Oracle.VsDevTools.DDEX2
{
    static class OracleProviderObjectPropertyConstants
    {
        public const string c_vSchemaPropertyName = "Schema";
        public const string c_vNamePropertyName = "Name";
        public const string c_vObjectProxyPropertyName = "OracleObjectProxy";
        public const string c_vTableSpacePropertyName = "TableSpace";
        /// <summary>
        /// This is the only integer here; the rest are property name strings.
        /// </summary>
        public const int c_vObjectIdentifierLength = 30;
    }
}
