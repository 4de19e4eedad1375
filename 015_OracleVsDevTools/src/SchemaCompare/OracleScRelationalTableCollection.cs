/*
 * Collects relational tables for the schema comparison engine. It only states its collection kind
 * and element object type, and the generic base collection supplies storage and comparison.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Represents a collection of <see cref="OracleScRelationalTable"/> objects
    /// </summary>
    internal class OracleScRelationalTableCollection : OracleScObjectCollection<OracleScRelationalTable>
    {
#region Properties

        /// <see cref="IOracleScObjectsCollection.CollectionType"/>
        public override OracleScObjectsCollectionType CollectionType
        {
            // A constant, so each instance reports the same kind regardless of contents.
            get { return OracleScObjectsCollectionType.RelationalTables; }
        }

        /// <see cref="OracleScObjectCollection{OracleScRelationalTable}.ElementObjectType"/>
        public override OracleScObjectType ElementObjectType
        {
            get { return OracleScObjectType.RelationalTable; }
        }

#endregion

        public OracleScRelationalTableCollection()
        {
        }
    }
}
