/*
 * Adapts a report document to the editor text buffer, taking its dirty state from both the
 * buffer's modified flag and the report's IsSaved flag. SetMarkDirtyOnCreate sets IsSaved to
 * false, so a newly opened report reads as dirty before any edit. SetVsTextLines loads the
 * report's TextData into the buffer.
 */
namespace Oracle.VsDevTools
{
    using System;
    using Microsoft.VisualStudio.TextManager.Interop;

    internal class OracleVSGReportData : OracleVSGCodeDocDataBase
    {
        public OracleVSGReportData(OracleUILReportDoc uilDocData)
            : base(uilDocData)
        {
        }

        public override bool IsDirty
        {
            get
            {
                uint dwFlags = 0;

                int hr = ((IVsTextBuffer)m_vsTextLines).GetStateFlags(out dwFlags);
                OracleSVCDbg.ThrowIf((0 != hr));

                OracleUILReportDoc reportDoc = UILDocData as OracleUILReportDoc;
                // The document is dirty when the buffer's BSF_MODIFIED bit is set or the report is
                // not saved. If UILDocData is not an OracleUILReportDoc, only the buffer flag is
                // checked.
                if (0 != ((Int32)(dwFlags & ((uint)BUFFERSTATEFLAGS.BSF_MODIFIED))) || (reportDoc != null && reportDoc.IsSaved == false))
                {
                    return true;
                }

                return false;
            }
            set
            {
                // Only the BSF_MODIFIED bit changes: the current flags are read first and then
                // OR-ed or masked, so other buffer state bits are kept. Clearing the bit does not
                // touch IsSaved, so a report still marked unsaved continues to read as dirty.
                if (true == value)
                {
                    uint dwSetFlags = (uint)BUFFERSTATEFLAGS.BSF_MODIFIED;
                    uint dwCurrentFlags = 0;
                    int hr = 0;

                    hr = m_vsTextLines.GetStateFlags(out dwCurrentFlags);
                    OracleSVCDbg.ThrowIf((0 != hr));

                    dwSetFlags = (dwCurrentFlags | dwSetFlags);

                    // and set it back
                    hr = m_vsTextLines.SetStateFlags(dwSetFlags);
                    OracleSVCDbg.ThrowIf((0 != hr));
                }
                else // clear the dirty flag
                {
                    uint dwClearFlags = (uint)BUFFERSTATEFLAGS.BSF_MODIFIED;

                    uint dwCurrentFlags = 0;
                    int hr = 0;

                    hr = m_vsTextLines.GetStateFlags(out dwCurrentFlags);
                    OracleSVCDbg.ThrowIf((0 != hr));
                    dwClearFlags = (dwCurrentFlags & (~dwClearFlags));

                    hr = m_vsTextLines.SetStateFlags(dwClearFlags);
                    OracleSVCDbg.ThrowIf((0 != hr));
                }
            }
        }

        public override void SetVsTextLines()
        {
            // The cast throws if UILDocData is not an OracleUILReportDoc; the report text is
            // passed along with Guid.Empty.
            SetVsTextLines(System.Guid.Empty, ((OracleUILReportDoc)UILDocData).TextData);
        }

        /// <summary>
        /// Callback for Document Type, to override the default values when
        /// opening this type of document window
        /// </summary>
        public override void SetMarkDirtyOnCreate()
        {
            ((OracleUILReportDoc)UILDocData).IsSaved = false;
        }
    }
}
