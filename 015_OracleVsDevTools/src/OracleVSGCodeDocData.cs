/*
 * Ties a code document's dirty state to its Visual Studio text buffer: IsDirty reads and writes
 * the BSF_MODIFIED state flag of m_vsTextLines, and SetVsTextLines hands the base class the PL/SQL
 * language service GUID together with the document's TextData.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools
{
    public class OracleVSGCodeDocData : OracleVSGCodeDocDataBase
    {
        #region Fields

        public static readonly Guid s_guidCodeWinUserData = new Guid("9FC4BAC6-CB6D-43A6-ADC3-C501C94D020A");

        #endregion

        #region Constructor

        public OracleVSGCodeDocData(OracleUILCodeDocData uilDocData)
            : base(uilDocData)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Dirty when the buffer carries BSF_MODIFIED, or when the UIL document data is an
        /// OracleUILCodeDocData with MarkDirtyOnCreate set. The second test ignores the buffer, so
        /// after setting IsDirty to false it still reads true while MarkDirtyOnCreate stays true.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                uint uiState = 0;
                int hr = ((IVsTextBuffer)m_vsTextLines).GetStateFlags(out uiState);
                OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);
                if ((uiState & (uint)BUFFERSTATEFLAGS.BSF_MODIFIED) == (uint)BUFFERSTATEFLAGS.BSF_MODIFIED ||
                    (UILDocData is OracleUILCodeDocData && ((OracleUILCodeDocData)UILDocData).MarkDirtyOnCreate == true))
                    return true;
                else
                    return false;
            }

            set
            {
                // Both branches read the current flags first and change only the BSF_MODIFIED bit,
                // so every other buffer state flag is written back as it was.
                if (value == false) //If code is set clean it
                {
                    uint mask = (uint)BUFFERSTATEFLAGS.BSF_MODIFIED;
                    int hr = VSConstants.S_OK;
                    uint uiState = 0;

                    hr = m_vsTextLines.GetStateFlags(out uiState);
                    OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);

                    uiState &= ~mask;

                    hr = m_vsTextLines.SetStateFlags(uiState);
                    OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);
                }
                else
                {
                    uint mask = (uint)BUFFERSTATEFLAGS.BSF_MODIFIED;
                    int hr = VSConstants.S_OK;
                    uint uiState = 0;

                    hr = m_vsTextLines.GetStateFlags(out uiState);
                    OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);

                    uiState |= mask;

                    hr = m_vsTextLines.SetStateFlags(uiState);
                    OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);
                }
            }

        }

        #endregion

        #region Methods

        public override void SetVsTextLines()
        {
            // UILDocData must be an OracleUILCodeDocData here; the direct cast throws
            // InvalidCastException otherwise, unlike the is test in IsDirty.
            SetVsTextLines(OracleRESSat.guidPLSQLLanguageService,
                          ((OracleUILCodeDocData)UILDocData).TextData);
        }
        public override void SetMarkDirtyOnCreate()
        {
            // Moves MarkDirtyOnCreate into the buffer by setting its modified flag; when the flag
            // is false nothing changes.
            if (((OracleUILCodeDocData)UILDocData).MarkDirtyOnCreate == true)
                IsDirty = true;
        }
        #endregion
    }
}
