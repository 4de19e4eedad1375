
/*
 * Adds to OracleScCodeObjectArgument only a fixed ProcedureArgument object type and a populator
 * hook that passes the instance with its concrete static type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScProcedureArgument : OracleScCodeObjectArgument
    {
        public override OracleScObjectType ObjectType
        {
            get
            {
                return OracleScObjectType.ProcedureArgument;
            }
        }

        public OracleScProcedureArgument()
        {
        }

        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData(this);
        }
    }

}
