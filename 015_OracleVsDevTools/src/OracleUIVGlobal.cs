namespace Oracle.VsDevTools
{
    using System.Windows.Forms;
    using System.Diagnostics.CodeAnalysis;

    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.OLE.Interop;

    // ------------------------------------------------------------------
    // OracleUIVGlobal - Global class for static UIV methods
    // ------------------------------------------------------------------
    public sealed class OracleUIVGlobal
    {
        #region Constructor
        /// <summary>
        /// The try/finally only sets and asserts a local flag. The instance holds no state.
        /// </summary>
        public OracleUIVGlobal()
        {
            // Nothing to do, use constructor just to shut up code analysis
            bool fDbg = false;
            try
            {
                fDbg = true;
            }
            finally
            {
                OracleSVCDbg.Assert(fDbg);
            }
        }
        #endregion
    }
}
