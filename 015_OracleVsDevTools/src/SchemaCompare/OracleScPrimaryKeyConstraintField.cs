/*
 * Field holding one OracleScPrimaryKeyConstraint; it reports PrimaryKeyConstraint as its field
 * type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
  internal class OracleScPrimaryKeyConstraintField : OracleScObjectField<OracleScPrimaryKeyConstraint>
  {
    public override OracleScObjectType FieldType
    {
      get
      {
        return OracleScObjectType.PrimaryKeyConstraint;
      }
    }
  }
}
