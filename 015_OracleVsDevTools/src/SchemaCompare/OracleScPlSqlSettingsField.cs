/*
 * Field holding a PL/SQL settings object, reporting CodeObjectPlSqlSettings as its field type and
 * therefore as its name.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScPlSqlSettingsField : OracleScObjectField<OracleScCodeObjectPlSqlSettings>
    {
        public OracleScPlSqlSettingsField()
        {
        }

        public override OracleScObjectType FieldType
        {
            get
            {
                return OracleScObjectType.CodeObjectPlSqlSettings;
            }
        }
    }
}
