/*
 * Collects constraint columns for the schema comparison engine. It only states its collection kind
 * and element object type, leaving storage and comparison to the generic base collection.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Represents a collection of <see cref="OracleScConstraintColumn"/> objects
    /// </summary>
    internal class OracleScConstraintColumnCollection : OracleScObjectCollection<OracleScConstraintColumn>
    {
#region Properties

        /// <see cref="IOracleScObjectsCollection.CollectionType"/>
        public override OracleScObjectsCollectionType CollectionType
        {
            // A constant, so every instance reports the same kind whatever it contains.
            get { return OracleScObjectsCollectionType.ConstraintColumns; }
        }

        /// <see cref="OracleScObjectCollection{OracleScConstraintColumn}.ElementObjectType"/>
        public override OracleScObjectType ElementObjectType
        {
            get { return OracleScObjectType.ConstraintColumn; }
        }

#endregion

        public OracleScConstraintColumnCollection()
        {
        }
    }
}
