using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// A class to represent with read only constraints collection.
    /// </summary>
    internal class OracleScWithReadOnlyConstraintCollection : OracleScObjectCollection<OracleScWithReadOnlyConstraint>
    {
        /// <summary>
        /// Protected instance field.
        /// Holder for the sorted flag.
        /// </summary>
        protected bool m_vSorted = true;

        /// <summary>
        /// Instance property.
        /// Holder for the sorted flag.
        /// </summary>
        public bool Sorted
        {
            get { return m_vSorted; }
        }

        /// <summary>
        /// Instance property.
        /// Collection Type.
        /// </summary>
        public override OracleScObjectsCollectionType CollectionType
        {
            get { return OracleScObjectsCollectionType.WithReadOnlyConstraints; }
        }
        /// <summary>
        /// Instance property.
        /// Collection elements' object type.
        /// </summary>
        public override OracleScObjectType ElementObjectType
        {
            get { return OracleScObjectType.WithReadOnlyConstraint; }
        }

        /// <summary>
        /// Instance method.
        /// Constructor.
        /// </summary>
        public OracleScWithReadOnlyConstraintCollection()
            : base()
        {
        }
    }
}
