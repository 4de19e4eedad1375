using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Class defining bit map join index condition collection object
    /// </summary>
    internal class OracleScBMapJoinIdxCondCollection : OracleScObjectCollection<OracleScBMapJoinIdxCondition>
    {
        /// <summary>
        /// Get collection type
        /// </summary>
        public override OracleScObjectsCollectionType CollectionType
        {
            get
            {
                return OracleScObjectsCollectionType.BitMapJoinIdxConditions;
            }
        }

        /// <summary>
        /// Type of objects in the collection
        /// </summary>
        public override OracleScObjectType ElementObjectType
        {
            // The collection kind is BitMapJoinIdxConditions, but each element is reported with
            // the BitMapJoinIdxColumn object type.
            get
            {
                return OracleScObjectType.BitMapJoinIdxColumn;
            }
        }
    }
}
