/*
 * Reads and stores OLE clipboard data for the SQL editors. DragDropHelper maps a DataFormat to a
 * clipboard format id, builds the FORMATETC that asks for that format as an HGLOBAL, and queries
 * or fetches it from any IDataObject. VSDataObject is a minimal data object that keeps one HGLOBAL
 * per format id and hands it back on GetData. TEXT uses the fixed Unicode text format; every other
 * DataFormat uses the "CF_DSREF" format, which is registered on first use and then cached.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// The clipboard and drag-and-drop formats the SQL editors exchange (DataFormat) and reading
    /// them from an OLE data object: plain text, and the data view nodes (a persisted DSRef)
    /// dragged from the server explorer.
    /// </summary>
    internal static class DragDropHelper
    {
        private const ushort CF_UNICODETEXT = 13;
        /// <summary>
        /// Registered id of "CF_DSREF"; it stays 0 until the first non-text request registers it.
        /// </summary>
        private static ushort s_cfDSRef;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern ushort RegisterClipboardFormat(string format);

        private static ushort GetClipboardFormat(DataFormat format)
        {
            if (format == DataFormat.TEXT)
                return CF_UNICODETEXT;
            // RegisterClipboardFormat returns 0 on failure, so a failed registration is tried
            // again on the next call.
            if (s_cfDSRef == 0)
                s_cfDSRef = RegisterClipboardFormat("CF_DSREF");
            return s_cfDSRef;
        }

        internal static FORMATETC CreateFormatEtc(DataFormat format)
        {
            FORMATETC fmt = new FORMATETC();
            fmt.cfFormat = GetClipboardFormat(format);
            fmt.ptd = IntPtr.Zero;
            fmt.dwAspect = (uint)DVASPECT.DVASPECT_CONTENT;
            // With -1, the whole of the data is requested rather than one piece of it.
            fmt.lindex = -1;
            fmt.tymed = (uint)TYMED.TYMED_HGLOBAL;
            return fmt;
        }

        internal static int QueryGetData(IDataObject dataObject, ref FORMATETC fmt)
        {
            // A null data object gives E_INVALIDARG instead of a null dereference.
            if (dataObject == null)
                return VSConstants.E_INVALIDARG;
            return dataObject.QueryGetData(new FORMATETC[] { fmt });
        }

        internal static STGMEDIUM GetData(IDataObject dataObject, ref FORMATETC fmt)
        {
            STGMEDIUM[] medium = new STGMEDIUM[1];
            // This interop GetData returns nothing and reports failure by throwing, so medium[0]
            // is only read after a successful call; its unionmember holds the HGLOBAL.
            dataObject.GetData(new FORMATETC[] { fmt }, medium);
            return medium[0];
        }

        /// <summary>The text an HGLOBAL of the TEXT format holds.</summary>
        internal static string GetData(IntPtr hglobal)
        {
            // Reads UTF-16 characters up to the first null, as CF_UNICODETEXT data is stored.
            return Marshal.PtrToStringUni(hglobal);
        }
    }

    /// <summary>
    /// An OLE data object that hands out the HGLOBALs set on it, one per clipboard format (the
    /// editor's copy of selected text).
    /// </summary>
    internal class VSDataObject : IDataObject
    {
        private const int DV_E_FORMATETC = unchecked((int)0x80040064);
        private const int OLE_E_ADVISENOTSUPPORTED = unchecked((int)0x80040003);
        /// <summary>
        /// Keyed by format id only, so setting the same format twice replaces the earlier handle.
        /// </summary>
        private readonly Dictionary<ushort, IntPtr> m_data = new Dictionary<ushort, IntPtr>();

        internal void SetData(FORMATETC format, IntPtr data)
        {
            m_data[format.cfFormat] = data;
        }

        public void GetData(FORMATETC[] pformatetcIn, STGMEDIUM[] pRemoteMedium)
        {
            IntPtr data;
            // An unknown format throws with DV_E_FORMATETC, the same code QueryGetData returns for
            // it.
            if (!m_data.TryGetValue(pformatetcIn[0].cfFormat, out data))
                Marshal.ThrowExceptionForHR(DV_E_FORMATETC);
            STGMEDIUM medium = new STGMEDIUM();
            medium.tymed = (uint)TYMED.TYMED_HGLOBAL;
            medium.unionmember = data;
            pRemoteMedium[0] = medium;
        }

        public void GetDataHere(FORMATETC[] pFormatetc, STGMEDIUM[] pRemoteMedium)
        {
            Marshal.ThrowExceptionForHR(VSConstants.E_NOTIMPL);
        }

        public int QueryGetData(FORMATETC[] pFormatetc)
        {
            return m_data.ContainsKey(pFormatetc[0].cfFormat) ? VSConstants.S_OK : DV_E_FORMATETC;
        }

        public int GetCanonicalFormatEtc(FORMATETC[] pformatectIn, FORMATETC[] pformatetcOut)
        {
            return VSConstants.E_NOTIMPL;
        }

        public void SetData(FORMATETC[] pFormatetc, STGMEDIUM[] pmedium, int fRelease)
        {
            // Only the first entry's format and the medium's handle are stored.
            SetData(pFormatetc[0], pmedium[0].unionmember);
        }

        /// <summary>
        /// Formats cannot be enumerated, so callers have to ask for a known format id through
        /// QueryGetData.
        /// </summary>
        public int EnumFormatEtc(uint dwDirection, out IEnumFORMATETC ppenumFormatEtc)
        {
            ppenumFormatEtc = null;
            return VSConstants.E_NOTIMPL;
        }

        public int DAdvise(FORMATETC[] pFormatetc, uint ADVF, IAdviseSink pAdvSink, out uint pdwConnection)
        {
            pdwConnection = 0;
            return OLE_E_ADVISENOTSUPPORTED;
        }

        public void DUnadvise(uint dwConnection)
        {
            Marshal.ThrowExceptionForHR(OLE_E_ADVISENOTSUPPORTED);
        }

        public int EnumDAdvise(out IEnumSTATDATA ppenumAdvise)
        {
            ppenumAdvise = null;
            return OLE_E_ADVISENOTSUPPORTED;
        }
    }
}
