namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// OracleScXMLTableCollection is an OracleScObjectCollection wrapper class that specifies the
    /// abstract implementation of the CollectionType and ObjectType for a
    ///  OracleScObjectCollection of type OracleScXMLTable.
    /// </summary>
    internal class OracleScXMLTableCollection : OracleScObjectCollection<OracleScXMLTable>
    {
        #region Protected properties

        /// <summary>
        /// Indicates the OracleScObjectCollection type.
        /// </summary>
        public override OracleScObjectsCollectionType CollectionType
        {
            get
            {
                // Ties this collection to the XML table kind used in lookups by collection type.
                return (OracleScObjectsCollectionType.XMLTables);
            }
        }

        /// <summary>
        /// Indicates the OracleScObject type.
        /// </summary>
        public override OracleScObjectType ElementObjectType
        {
            get
            {
                return (OracleScObjectType.XMLTable);
            }
        }

        #endregion
    }
}
