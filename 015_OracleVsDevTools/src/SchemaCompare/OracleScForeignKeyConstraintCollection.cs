namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Represents a collection of <see cref="OracleScForeignKeyConstraint"/> objects
    /// </summary>
    internal class OracleScForeignKeyConstraintCollection : OracleScObjectCollection<OracleScForeignKeyConstraint>
    {
#region Class attributes

        /// <summary>
        /// <see cref="P:Sorted"/>
        /// </summary>
        protected bool m_vSorted = true;

        /// <summary>
        /// Specifies whether or not the collection is sorted
        /// </summary>
        public bool Sorted
        {
            get { return m_vSorted; }
        }

#endregion

#region Properties

        /// <see cref="IOracleScObjectsCollection.CollectionType"/>
        public override OracleScObjectsCollectionType CollectionType
        {
            // This value tells the engine to treat the collection as foreign key constraints. It
            // must agree with the element object type returned below.
            get { return OracleScObjectsCollectionType.ForeignKeyConstraints; }
        }

        /// <see cref="OracleScObjectCollection{OracleScForeignKeyConstraint}.ElementObjectType"/>
        public override OracleScObjectType ElementObjectType
        {
            get { return OracleScObjectType.ForeignKeyConstraint; }
        }

#endregion

        /// <summary>
        /// The Sorted flag starts true and nothing in this class ever changes it, so it always
        /// reports true. This type also defines no pre-comparison sort.
        /// </summary>
        public OracleScForeignKeyConstraintCollection()
        {
        }
    }
}
