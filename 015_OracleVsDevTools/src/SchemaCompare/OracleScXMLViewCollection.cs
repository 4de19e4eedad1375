/*
 * Typed collection of XML views whose overrides return the fixed XMLViews collection kind and
 * XMLView element type for every instance.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    #region OracleScXMLViewCollection class

    internal class OracleScXMLViewCollection : OracleScObjectCollection<OracleScXMLView>
    {
        #region Public Properties

        public override OracleScObjectsCollectionType CollectionType
        {
            get{ return OracleScObjectsCollectionType.XMLViews; }
        }

        public override OracleScObjectType ElementObjectType
        {
            get { return OracleScObjectType.XMLView; }
        }
        #endregion
    }

    #endregion
}
