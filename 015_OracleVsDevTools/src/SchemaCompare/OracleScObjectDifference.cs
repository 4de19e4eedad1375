/*
 * Marks a composite difference as an object-level difference; its only behaviour is reporting
 * OracleScObjectDifferenceType.Object.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScObjectDifference : OracleScCompositeDifference
    {
        #region Properties
        public override OracleScObjectDifferenceType ObjectDifferenceType
        {
            get
            {
                return OracleScObjectDifferenceType.Object;
            }
        }
        #endregion

        #region Ctor
        public OracleScObjectDifference()
        {
        }
        #endregion
    }
}
