// OracleEXTCom as 014's OracleSVCDBProject.cs holds it (that file stays out of the build: its
// OracleSVCDBProject and OracleSVCCfg are built from 015 and 017), with the two OLE command
// status codes the 015 callers also name.
namespace Oracle.VsDevTools
{
    using System;
    using OleConstants = Microsoft.VisualStudio.OLE.Interop.Constants;

#pragma warning disable 0169, 0169
    /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom"]/*' />
    public class OracleEXTCom
    {
        // Constants
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.S_OK"]/*' />
        public const int S_OK = 0;
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.S_FALSE"]/*' />
        public const int S_FALSE = 1;
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_ABORT"]/*' />
        public const int E_ABORT = unchecked((int)0x80004004);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_ACCESSDENIED"]/*' />
        public const int E_ACCESSDENIED = unchecked((int)0x80070005);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_FAIL"]/*' />
        public const int E_FAIL = unchecked((int)0x80004005);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_HANDLE"]/*' />
        public const int E_HANDLE = unchecked((int)0x80070006);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_INVALIDARG"]/*' />
        public const int E_INVALIDARG = unchecked((int)0x80070057);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_NOINTERFACE"]/*' />
        public const int E_NOINTERFACE = unchecked((int)0x80004002);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_NOTIMPL"]/*' />
        public const int E_NOTIMPL = unchecked((int)0x80004001);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_OUTOFMEMORY"]/*' />
        public const int E_OUTOFMEMORY = unchecked((int)0x8007000E);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_PENDING"]/*' />
        public const int E_PENDING = unchecked((int)0x8000000A);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_POINTER"]/*' />
        public const int E_POINTER = unchecked((int)0x80004003);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_UNEXPECTED"]/*' />
        public const int E_UNEXPECTED = unchecked((int)0x8000FFFF);

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.OLE_E_FIRST"]/*' />
        public const int OLE_E_FIRST = unchecked((int)0x80040000);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.OLE_E_LAST"]/*' />
        public const int OLE_E_LAST = unchecked((int)0x800400FF);

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.DISP_E_MEMBERNOTFOUND"]/*' />
        public const int DISP_E_MEMBERNOTFOUND = unchecked((int)0x80020003);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.DISP_E_TYPEMISMATCH"]/*' />
        public const int DISP_E_TYPEMISMATCH = unchecked((int)0x80028CA0);

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.DISPID_UNKNOWN"]/*' />
        public const int DISPID_UNKNOWN = unchecked((int)(-1));

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.DB_E_CANCELED"]/*' />
        public const int DB_E_CANCELED = unchecked((int)0x80040E4E);

        public const int OLECMDERR_E_NOTSUPPORTED = (int)OleConstants.OLECMDERR_E_NOTSUPPORTED;
        public const int OLECMDERR_E_DISABLED = (int)OleConstants.OLECMDERR_E_DISABLED;

        // Static GUIDs
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.IID_IUnknown"]/*' />
        public readonly static System.Guid IID_IUnknown = new System.Guid("{00000000-0000-0000-C000-000000000046}");
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.IID_IOleComponent"]/*' />
        public readonly static System.Guid IID_IOleComponent = new System.Guid("{000C0600-0000-0000-C000-000000000046}");

        // Methods
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.OleSaveToStream"]/*' />
        [System.Runtime.InteropServices.DllImport("ole32.dll")]
        public static extern int OleSaveToStream(Microsoft.VisualStudio.OLE.Interop.IPersistStream pPStm, Microsoft.VisualStudio.OLE.Interop.IStream pStm);

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.CreateStreamOnHGlobal"]/*' />
        [System.Runtime.InteropServices.DllImport("ole32.dll")]
        public static extern int CreateStreamOnHGlobal(IntPtr hGlobal, bool fDeleteOnRelease, out Microsoft.VisualStudio.OLE.Interop.IStream ppstm);

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.SUCCEEDED"]/*' />
        public static bool SUCCEEDED(int hr)
        {
            // HRESULT success means the sign bit is clear, so S_FALSE (1) also counts as success.
            return (hr >= 0);
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.FAILED"]/*' />
        public static bool FAILED(int hr)
        {
            // Any negative value, e.g. E_FAIL, is a failure.
            return (hr < 0);
        }
    }
#pragma warning restore 0169, 0169
}
