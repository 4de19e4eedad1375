/*
 * Picks the DDL generator for one schema-compare difference. A missing left operand gets a drop
 * generator and a missing right operand gets a create generator. Objects that differ get a create
 * generator if they are stored code or triggers, and an alter generator otherwise.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    #region Class OracleScDDLGeneratorBuilder
    internal class OracleScDDLGeneratorBuilder
    {
        #region Constructors and Destructor
		public OracleScDDLGeneratorBuilder()
		{

		}
		#endregion // Constructors and Destructor
 
        #region Public methods

		public static OracleScBaseDDLGenerator GetDDLGenerator(OracleScObjectType objType, OracleScDifferenceType oprType)
        {
            OracleScBaseDDLGenerator generator = null;
            // Only three difference types have a case; for any other value, such as Identical, no
            // case matches and the method returns null, so callers must allow for a null
            // generator.
            switch (oprType)
            {
                case OracleScDifferenceType.LeftOperandMissing:
					generator = new OracleScDropDDLGenerator(objType);
					break;
                case OracleScDifferenceType.Different:
                    switch (objType)
                    {
                        case OracleScObjectType.Procedure:
                        case OracleScObjectType.Function:
                        case OracleScObjectType.Package:
                        case OracleScObjectType.Trigger:

                        case OracleScObjectType.TableTrigger:
                        case OracleScObjectType.ViewTrigger:
                        case OracleScObjectType.SchemaTrigger:
                        case OracleScObjectType.DatabaseTrigger:
                            // For procedures, functions, packages and all four trigger types a
                            // difference is handled by the create generator, not by an alter
                            // generator.
                            generator = new OracleScCreateDDLGenerator(objType);
                    		break;
                        default:
                            generator = new OracleScAlterDDLGenerator(objType);
                            break;
                    }
                    break;
                case OracleScDifferenceType.RightOperandMissing:
					generator = new OracleScCreateDDLGenerator(objType);
					break;
            }
			return generator;
		}
        #endregion // Public methods
    }
	#endregion // Class OracleScDDLGeneratorBuilder
}
