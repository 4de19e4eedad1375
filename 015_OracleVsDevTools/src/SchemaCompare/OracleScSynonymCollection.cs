namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// OracleScSynonymCollection is an OracleScObjectCollection wrapper class that
    /// specifies the abstract implementation of the CollectionType and ObjectType for a
    /// OracleScObjectCollection of type OracleScSynonym.
    /// </summary>
    internal class OracleScSynonymCollection : OracleScObjectCollection<OracleScSynonym>
    {
        #region Protected properties

        /// <summary>
        /// Indicates the OracleScObjectCollection type.
        /// </summary>
        public override OracleScObjectsCollectionType CollectionType
        {
            get
            {
                // Ties this collection to the synonym kind.
                return (OracleScObjectsCollectionType.Synonyms);
            }
        }

        /// <summary>
        /// Indicates the OracleScObject type.
        /// </summary>
        public override OracleScObjectType ElementObjectType
        {
            get
            {
                return (OracleScObjectType.Synonym);
            }
        }
        #endregion
    }
}
