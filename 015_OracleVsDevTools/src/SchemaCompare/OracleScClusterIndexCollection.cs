using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// A class to represent cluster indexes collection.
    /// </summary>
    internal class OracleScClusterIndexCollection : OracleScObjectCollection<OracleScClusterIndex>
    {
        /// <summary>
        /// Instance property.
        /// Collection Type.
        /// </summary>
        public override OracleScObjectsCollectionType CollectionType
        {
            get { return OracleScObjectsCollectionType.ClusterIndexes; }
        }
        /// <summary>
        /// Instance property.
        /// Collection elements' object type.
        /// </summary>
        public override OracleScObjectType ElementObjectType
        {
            get { return OracleScObjectType.ClusterIndex; }
        }

        /// <summary>
        /// Instance method.
        /// Constructor.
        /// </summary>
        public OracleScClusterIndexCollection()
            : base()
        {
        }
    }
}
