/*
 * Collects package method arguments for the schema comparison engine. It only reports which
 * collection kind it is and which object type its elements have. Storage and comparison come from
 * the generic base collection.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Represents a collection of <see cref="OracleScPackageMethodArgument"/> objects
    /// </summary>
    internal class OracleScPackageMethodArgumentCollection : OracleScObjectCollection<OracleScPackageMethodArgument>
    {
#region Properties

        /// <see cref="IOracleScObjectsCollection.CollectionType"/>
        public override OracleScObjectsCollectionType CollectionType
        {
            // A fixed value, the same for every instance whatever its contents.
            get { return OracleScObjectsCollectionType.PackageMethodArguments; }
        }

        /// <see cref="OracleScObjectCollection{OracleScPackageMethodArgument}.ElementObjectType"/>
        public override OracleScObjectType ElementObjectType
        {
            get { return OracleScObjectType.PackageMethodArgument; }
        }

#endregion

        public OracleScPackageMethodArgumentCollection()
        {
        }
    }
}
