/*
 * A collection of XML view columns, reporting the XMLViewColumns collection type and the
 * XMLViewColumn element type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScXMLViewColumnCollection : OracleScObjectCollection<OracleScXMLViewColumn>
	{
		public override OracleScObjectsCollectionType CollectionType => OracleScObjectsCollectionType.XMLViewColumns;

		public override OracleScObjectType ElementObjectType => OracleScObjectType.XMLViewColumn;
	}
}
