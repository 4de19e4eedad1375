/*
 * A collection of schema trigger objects, reporting the SchemaTriggers collection type and the
 * SchemaTrigger element type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScSchemaTriggerCollection : OracleScObjectCollection<OracleScSchemaTrigger>
	{
		public override OracleScObjectsCollectionType CollectionType => OracleScObjectsCollectionType.SchemaTriggers;

		public override OracleScObjectType ElementObjectType => OracleScObjectType.SchemaTrigger;
	}
}
