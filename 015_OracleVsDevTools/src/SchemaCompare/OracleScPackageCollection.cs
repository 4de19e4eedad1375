/*
 * Collection of packages that reports the Packages collection kind and the Package element type,
 * and inherits everything else, its name included, from the generic collection base.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScPackageCollection : OracleScObjectCollection<OracleScPackage>
    {
        public OracleScPackageCollection()
            : base()
        {            
        }

        public override OracleScObjectsCollectionType CollectionType
        {
            get
            {
                return OracleScObjectsCollectionType.Packages;
            }
        }

        public override OracleScObjectType ElementObjectType
        {
            get
            {
                return OracleScObjectType.Package;
            }
        }
    }
}
