
/*
 * Collection of view indexes that reports the ViewIndexes collection type and the ViewIndex
 * element type to the generic object collection.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScViewIndexCollection : OracleScObjectCollection<OracleScViewIndex>
    {
        public override OracleScObjectsCollectionType CollectionType
        {
            get
            {
                return OracleScObjectsCollectionType.ViewIndexes;
            }
        }
        public override OracleScObjectType ElementObjectType
        {
            get
            {
                return OracleScObjectType.ViewIndex;
            }
        }


    }
}
