/*
 * Handles debugger expressions of UDT values: the constructor just forwards to the base, and
 * GetDebugPropertyObject builds the property through OracleDebugUDTProperty.CreateProperty from
 * the stored expression text and JDWP value.
 */
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
    internal class OracleDebugUDTExpression : OracleDebugExpression
    {
        internal OracleDebugUDTExpression(string strExpr,
                                          OracleDebugStackFrame stackFrame,
                                          JDWPValue jdwpValue)
          : base(strExpr, stackFrame, jdwpValue)
        {
        }

        internal override OracleDebugProperty GetDebugPropertyObject()
        {            
            return OracleDebugUDTProperty.CreateProperty(m_strExpression, m_jdwpValue);
        }
    }
}
