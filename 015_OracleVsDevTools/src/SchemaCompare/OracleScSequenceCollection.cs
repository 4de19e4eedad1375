namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// OracleScSequenceCollection is an OracleScObjectCollection wrapper class
    /// that specifies the abstract implementation of the CollectionType and
    /// ObjectType for a OracleScObjectCollection of type OracleScSequence.
    /// </summary>
    internal class OracleScSequenceCollection : OracleScObjectCollection<OracleScSequence>
    {
        #region Protected properties

        /// <summary>
        /// Indicates the OracleScObjectCollection type.
        /// </summary>
        public override OracleScObjectsCollectionType CollectionType
        {
            get
            {
                // Ties this collection to the sequence kind.
                return (OracleScObjectsCollectionType.Sequences);
            }
        }

        /// <summary>
        /// Indicates the OracleScObject type.
        /// </summary>
        public override OracleScObjectType ElementObjectType
        {
            get
            {
                return (OracleScObjectType.Sequence);
            }
        }
        #endregion
    }
}
