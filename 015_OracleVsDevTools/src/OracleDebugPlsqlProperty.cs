/*
 * A debugger property for a PL/SQL value; edits to its text go straight to the underlying value.
 */
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
  internal class OracleDebugPlsqlProperty : OracleDebugProperty
  {
    internal OracleDebugPlsqlProperty(string strExpr, JDWPValue jdwpValue)
      : base(strExpr, jdwpValue, PROPERTY_TYPE.PROPTYP_PLSQL)
    {
    }

    public override bool SetValueAsString(string pszValue)
    {
      return m_jdwpValue.SetValue(pszValue);
    }
  }
}
