/*
 * Debugger property for a nested table. The collection base handles everything, given the
 * PROPTYP_NESTEDTABLE type.
 */
namespace Oracle.VsDevTools
{
    internal class OracleDebugNestedTableProperty : OracleDebugCollectionProperty
    {
        #region Constructors
        internal OracleDebugNestedTableProperty(string strExpr, JDWPRefValue objRef)
            : base(strExpr, objRef, PROPERTY_TYPE.PROPTYP_NESTEDTABLE)
        {
        }
        #endregion
    }
}
