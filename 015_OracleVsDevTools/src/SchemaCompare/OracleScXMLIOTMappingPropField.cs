/*
 * Object field holding an OracleScXMLIOTMappingProp, reporting XMLIOTMappingTable as its field
 * type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
  internal class OracleScXMLIOTMappingPropField : OracleScObjectField<OracleScXMLIOTMappingProp>
  {
    public override OracleScObjectType FieldType
    {
      get
      {
        return OracleScObjectType.XMLIOTMappingTable;
      }
    }
  }
}
