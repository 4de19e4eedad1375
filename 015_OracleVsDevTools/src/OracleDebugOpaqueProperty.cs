/*
 * A composite debug property over an object reference, marked with the opaque property type.
 */
namespace Oracle.VsDevTools
{
    #region Using Directives
    #endregion Using Directives

    internal class OracleDebugOpaqueProperty : OracleDebugCompositeProperty
    {
        internal OracleDebugOpaqueProperty(string strExpr, JDWPRefValue objRef) :
                base(strExpr, objRef, PROPERTY_TYPE.PROPTPY_OPAQUE)
        {
        }
    }
}
