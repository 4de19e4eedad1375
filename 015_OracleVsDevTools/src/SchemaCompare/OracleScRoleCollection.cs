/*
 * A collection of role objects, reporting the Roles collection type and the Role element type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScRoleCollection : OracleScObjectCollection<OracleScRole>
	{
		public override OracleScObjectsCollectionType CollectionType => OracleScObjectsCollectionType.Roles;

		public override OracleScObjectType ElementObjectType => OracleScObjectType.Role;
	}
}
