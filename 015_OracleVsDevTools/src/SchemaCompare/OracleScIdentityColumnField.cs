/*
 * Object field holding an OracleScIdentityColumn, reporting IdentityColumn as its field type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
  internal class OracleScIdentityColumnField : OracleScObjectField<OracleScIdentityColumn>
  {
    public override OracleScObjectType FieldType
    {
      get
      {
        return OracleScObjectType.IdentityColumn;
      }
    }
  }
}
