/*
 * Object field holding an OracleScRelIOTMappingProp, reporting RelIOTMappingTable as its field
 * type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
  internal class OracleScRelIOTMappingPropField : OracleScObjectField<OracleScRelIOTMappingProp>
  {
    public override OracleScObjectType FieldType
    {
      get
      {
        return OracleScObjectType.RelIOTMappingTable;
      }
    }
  }
}
