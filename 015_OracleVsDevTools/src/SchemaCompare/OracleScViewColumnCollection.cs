/*
 * Typed collection of view columns whose overrides report the ViewColumns collection kind and the
 * ViewColumn element type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScViewColumnCollection : OracleScObjectCollection<OracleScViewColumn>
    {
        public override OracleScObjectsCollectionType CollectionType
        {
            get { return OracleScObjectsCollectionType.ViewColumns; }
        }

        public override OracleScObjectType ElementObjectType
        {
            get { return OracleScObjectType.ViewColumn; }
        }
    }
}
