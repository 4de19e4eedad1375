/*
 * Bundles one data type's name, provider type, DDEX object type and the delegate that enumerates
 * it into a single record.
 */
namespace Oracle.VsDevTools.DDEX
{
    using Oracle.Management.Omo;

    internal class OracleDataTypeEnumeratorInfo
    {
        internal OracleDataTypeEnumeratorDelegate m_vDataTypeEnumerator;
        internal string m_vDataTypeName;
        internal OracleProviderTypes m_vDataType;
        internal OracleDDEXObjectTypes m_vDDEXObjectType;

        /// <summary>
        /// Leaves every field at its default, so the delegate and name stay null until they are
        /// assigned directly.
        /// </summary>
        public OracleDataTypeEnumeratorInfo() { }

        public OracleDataTypeEnumeratorInfo(string typeName, OracleProviderTypes type, OracleDDEXObjectTypes ddexObjectType, OracleDataTypeEnumeratorDelegate enumerator)
        {
            m_vDataTypeEnumerator = enumerator;
            m_vDataTypeName = typeName;
            m_vDataType = type;
            m_vDDEXObjectType = ddexObjectType;
        }

    }
}
