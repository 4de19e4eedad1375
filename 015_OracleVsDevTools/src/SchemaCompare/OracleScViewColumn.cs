/*
 * Treats a view column as a table column with ViewColumn type and its own populator overload.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScViewColumn : OracleScTableColumn
	{
		public override OracleScObjectType ObjectType
		{
			get { return OracleScObjectType.ViewColumn; }
		}

		public OracleScViewColumn()
		{
		}

		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
			populator.PopulateObjectData(this);
		}
	}
}
