/*
 * Declares an object field that holds a package body and reports PackageBody as its field type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScPackageBodyField : OracleScObjectField<OracleScPackageBody>
    {
        public override OracleScObjectType FieldType { get { return OracleScObjectType.PackageBody; } }
    }
}
