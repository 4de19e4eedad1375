/*
 * Represents a debugger object value as a composite property tagged PROPTYP_OBJECT, built from an
 * expression and a reference value.
 */
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    internal class OracleDebugObjectProperty : OracleDebugCompositeProperty
    {
        internal OracleDebugObjectProperty(string strExpr, JDWPRefValue objRef) : base(strExpr, objRef, PROPERTY_TYPE.PROPTYP_OBJECT)
        {
        }
    }
}
