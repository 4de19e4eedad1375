// The CREATE generator OracleScDDLGeneratorBuilder hands out; it transforms the SXML of the
// object to be created with the type's create stylesheet, the way OracleScAlterDDLGenerator does
// with the alter one.
namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScCreateDDLGenerator : OracleScAlterDDLGenerator
    {
        protected override OracleScDifferenceType DifferenceType
        {
            get { return OracleScDifferenceType.RightOperandMissing; }
        }

        internal OracleScCreateDDLGenerator(OracleScObjectType objType)
            : base(objType)
        {
        }
    }
}
