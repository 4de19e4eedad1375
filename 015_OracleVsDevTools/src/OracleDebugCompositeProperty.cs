/*
 * Abstract base for debugger properties of composite user-defined values; it only passes the
 * expression, object reference and property type to its parent.
 */
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
  internal abstract class OracleDebugCompositeProperty : OracleDebugUDTProperty
  {
    internal OracleDebugCompositeProperty(string strExpr, JDWPRefValue objRef, PROPERTY_TYPE propType)
      : base(strExpr, objRef, propType)
    {
    }
  }
}
