namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// OracleScUniqueKeyConstraintCollection is an OracleScObjectCollection wrapper class that
    /// specifies the abstract implementation of the CollectionType and ObjectType for a
    /// OracleScObjectCollection of type OracleScUniqueKeyConstraint.
    /// </summary>
    internal class OracleScUniqueKeyConstraintCollection : OracleScObjectCollection<OracleScUniqueKeyConstraint>
    {
        #region Public Properties
        /// <summary>
        /// Indicates if the collection is sorted.
        /// </summary>
        public bool Sorted
        {
            get
            {
                // Always true unless a subclass changes the protected flag.
                return (this.m_vSorted);
            }
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Indicates the OracleScObjectCollection type.
        /// </summary>
        public override OracleScObjectsCollectionType CollectionType
        {
            get
            {
                return (OracleScObjectsCollectionType.UniqueKeyConstraints);
            }
        }

        /// <summary>
        /// Indicates the OracleScObject type.
        /// </summary>
        public override OracleScObjectType ElementObjectType
        {
            get
            {
                return (OracleScObjectType.UniqueKeyConstraint);
            }
        }
        #endregion

        #region Protected Data
        /// <summary>
        /// Protected flag for colection sorted.
        /// </summary>
        protected bool m_vSorted = true;
        #endregion
    }
}
