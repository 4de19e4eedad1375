/*
 * Typed collection of view triggers. Its two overrides return the constant ViewTriggers as its
 * collection kind and ViewTrigger as the type of its elements.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    #region OracleScViewTriggerCollection class
    internal class OracleScViewTriggerCollection : OracleScObjectCollection<OracleScViewTrigger>
    {
        #region Public Properties

        public override OracleScObjectsCollectionType CollectionType
        {
            get{ return OracleScObjectsCollectionType.ViewTriggers; }
        }

        public override OracleScObjectType ElementObjectType
        {
            get { return OracleScObjectType.ViewTrigger; }
        }
        #endregion
    }
    #endregion
}
