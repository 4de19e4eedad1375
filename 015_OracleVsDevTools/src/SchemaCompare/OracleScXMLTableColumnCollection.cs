/*
 * Typed collection of XML table columns that only reports its collection type as XMLTableColumns
 * and its element type as XMLTableColumn; storage and all other behaviour come from
 * OracleScObjectCollection.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScXMLTableColumnCollection : OracleScObjectCollection<OracleScXMLTableColumn>
    {
        #region Constructors
        public OracleScXMLTableColumnCollection()
            : base()
        {
        }
        #endregion

        #region Overriden collection base class methods

        public override OracleScObjectsCollectionType CollectionType
        {
            get { return (OracleScObjectsCollectionType.XMLTableColumns); }
        }

        public override OracleScObjectType ElementObjectType
        {
            get { return (OracleScObjectType.XMLTableColumn); }
        }
        #endregion
    }
}
