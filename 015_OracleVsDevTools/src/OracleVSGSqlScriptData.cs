/*
 * Decides whether a SQL script document needs saving by combining the text buffer's modified flag
 * with the IsSaved state of its script doc data. The buffer is built from the script's text by
 * SetVsTextLines, and IsDirty reads and writes that buffer's state flags, so the buffer must exist
 * before IsDirty is used.
 */
using System;
using VsShell = Microsoft.VisualStudio.Shell.Interop;
using VsUIShell = Microsoft.VisualStudio.Shell.Interop;
using VsCode = Microsoft.VisualStudio.TextManager.Interop;
using VSOle = Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// A class that manages dirty state for script vsg file.
    /// </summary>
    internal class OracleVSGSqlScriptData : OracleVSGCodeDocDataBase
    {
        public OracleVSGSqlScriptData(OracleScSqlScriptDocData uilDocData)
            : base(uilDocData)
        {
        }

        /// <summary>
        /// Gets whether the data is changed.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                uint dwState;
                int hr = m_vsTextLines.GetStateFlags( out dwState );
                OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
                // If UILDocData is not a script doc data, the cast yields null and only the
                // buffer's modified flag decides the result.
                OracleScSqlScriptDocData docData = this.UILDocData as OracleScSqlScriptDocData;
                // Both checks must pass to be clean: e.g. modified flag clear but IsSaved false
                // still returns true.
                if (((dwState & (uint)BUFFERSTATEFLAGS.BSF_MODIFIED) != (uint)BUFFERSTATEFLAGS.BSF_MODIFIED ) &&
                    (docData == null || docData.IsSaved))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value == false)
                {
                   uint flags = (uint)( BUFFERSTATEFLAGS.BSF_MODIFIED );
                   uint uiExistingFlags = 0;
                   int hr = 0;

                   hr = m_vsTextLines.GetStateFlags(out uiExistingFlags);
                   OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
                   // Masking out only BSF_MODIFIED leaves every other buffer flag, such as the
                   // read-only bits, as it was.
                   flags = uiExistingFlags & ~flags;
                   hr = m_vsTextLines.SetStateFlags(flags);
                   OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
                }
                else
                {
                    uint flags = (uint)( BUFFERSTATEFLAGS.BSF_MODIFIED );
                    int hr = 0;
                    uint uiExistingFlags = 0;
                    hr = m_vsTextLines.GetStateFlags(out uiExistingFlags);
                    OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
                    // OR-ing into the existing flags sets the modified bit without dropping other
                    // flags.
                    flags = uiExistingFlags | flags;
                    hr = m_vsTextLines.SetStateFlags(flags);
                    OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
                }
            }
        }

        /// <summary>
        /// Sets text lines property if this data doc corresponds to a vs doc.
        /// </summary>
        public override void SetVsTextLines()
        {
            // Passing Guid.Empty makes the base skip the language service, file name and code
            // window setup, so only the Id user data is attached.
            SetVsTextLines(Guid.Empty, ((OracleScSqlScriptDocData)UILDocData).TextData);
        }

        /// <summary>
        /// Clearing IsSaved makes IsDirty return true even while the buffer's modified flag is
        /// clear.
        /// </summary>
        public override void SetMarkDirtyOnCreate()
        {
            ((OracleScSqlScriptDocData)UILDocData).IsSaved = false;
        }
    }
}
