/*
 * Holds property-name constants and the proxy contract through which provider objects expose named
 * and indexed property values.
 */
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
	{
    internal static class OracleProviderObjectPropertyConstants
        {
        public const string c_vObjectProxyPropertyName = "OracleObjectProxy";
        public const string c_vNamePropertyName = "Name";
        public const string c_vSchemaPropertyName = "Schema";
        public const string c_vTableSpacePropertyName = "TableSpace";

        public const int c_vObjectIdentifierLength = 30;
        }
    internal interface IOracleProviderObjectProxy
        {
        string Name { get; set; }  
     
        string Schema { get; set; }  

        /// <summary>
        /// GetValue and IsNullValue take a property index, while GetProperties returns a SortedList
        /// keyed by string, which keeps keys ordered and rejects duplicates.
        /// </summary>
        object GetValue(int propertyIndex);

        bool IsNullValue(int propertyIndex);

        string[] GetIdentifierPropertyNames();

        System.Collections.Generic.SortedList<string, IOracleProviderObjectProperty> GetProperties();        
        }
	}
