// Two types of the debug engine: the HRESULT constants its files name as Constants.*, and
// the property node of a PL/SQL record variable (OracleDebugUDTProperty.CreateProperty makes it for
// UDTTYP_RECORD values, beside the object, varray and table nodes).
namespace Oracle.VsDevTools
{
    /// <summary>
    /// HRESULT values the debug engine returns to the debugger.
    /// </summary>
    internal static class Constants
    {
        public const int S_OK = 0;
        public const int S_FALSE = 1;
        public const int E_NOTIMPL = unchecked((int)0x80004001);
        public const int E_FAIL = unchecked((int)0x80004005);
    }

    /// <summary>
    /// Composite debug property tagged as a PL/SQL record.
    /// </summary>
    internal class OracleDebugRecordProperty : OracleDebugCompositeProperty
    {
        internal OracleDebugRecordProperty(string strExpr, JDWPRefValue objRef) : base(strExpr, objRef, PROPERTY_TYPE.PROPTYP_RECORD)
        {
        }
    }
}
