/*
 * Typed collection of package methods whose overrides report the PackageMethods collection kind
 * and the PackageMethod element type.
 */
namespace Oracle.VsDevTools.SchemaCompare {
    internal class OracleScPackageMethodCollection : OracleScObjectCollection<OracleScPackageMethod> {
        #region Public Properties

        public override OracleScObjectsCollectionType CollectionType {
            get { return OracleScObjectsCollectionType.PackageMethods; }
        }

        public override OracleScObjectType ElementObjectType {
            get { return OracleScObjectType.PackageMethod; }
        }

        #endregion
    }
}
