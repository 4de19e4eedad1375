using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio;

namespace Oracle.VsDevTools
{
    // This edtitor factory only expects .sql files
    public class OracleVSGSQLEdtrFactory : IVsEditorFactory
    {
        private OracleVSGPkg m_parentPackage;
        private Microsoft.VisualStudio.OLE.Interop.IServiceProvider m_serviceProvider;

        const int S_OK = 0;
        const int E_FAIL = unchecked((int)0x80004005);
        const int VS_E_INCOMPATIBLEDOCDATA = unchecked ((int)0x80041FEA);
        const int E_NOTIMPL = unchecked((int)0x80004001);
        const uint CEF_OPENFILE = 0x00000002;
        const uint CEF_SILENT = 0x00000004;

        public OracleVSGSQLEdtrFactory(OracleVSGPkg parentPackage)
        {
            this.m_parentPackage = parentPackage;
        }
 
        //-------------------------------------------------------------------
        // IVsEditorFactory interface functions.

        public int CreateEditorInstance(
            uint grfCreateDoc,
            string pszMkDocument,
            string pszPhysicalView,
            IVsHierarchy pvHier,
            uint itemid, 
            IntPtr punkDocDataExisting,
            out IntPtr ppunkDocView,
            out IntPtr ppunkDocData,
            out string pbstrEditorCaption,
            out Guid pguidCmdUI,
            out int pgrfCDW)
        {
            // Validate inputs
            int hr = E_FAIL;
            // Every out parameter is set before any return or throw. hr starts as E_FAIL, so any
            // path that skips creation reports failure.
            ppunkDocView = IntPtr.Zero;
            ppunkDocData = IntPtr.Zero;
            pbstrEditorCaption = "";
            pguidCmdUI = Guid.Empty;
            pgrfCDW = 0;

            // Either flag is enough. With neither, this throws instead of returning an HRESULT.
            if ((grfCreateDoc & (CEF_OPENFILE | CEF_SILENT)) == 0)
            {
                throw new ArgumentException("Only Open or Silent is valid");
            }
            // Existing document data is never reused; this factory always builds its own buffer.
            if (punkDocDataExisting != IntPtr.Zero)
            {
                return VS_E_INCOMPATIBLEDOCDATA;
            }

            // Create a new Text buffer
            OracleVSGSQLEdtrDoc docData = new OracleVSGSQLEdtrDoc(m_parentPackage, pszMkDocument, pvHier);

            if (docData != null)
            {
                // Site the data buffer so it knows the service provider
                IObjectWithSite objWithSite = (IObjectWithSite)docData;
                if (objWithSite != null)
                {
                    // This is whatever SetSite last stored, and it is null if SetSite has not yet
                    // been called.
                    objWithSite.SetSite(this.m_serviceProvider);
                }


                // Set the buffer's language service
                Guid lsid = OracleRESSat.guidSqlLangService;
                ((IVsTextBuffer)docData).SetLanguageServiceID(ref lsid);

                // Cast the buffer to user data and turn off language detection so the
                // language service set above is kept
                Guid bufferDetectLangSID = new Guid("{17F375AC-C814-11D1-88AD-0000F87579D2}");
                IVsUserData userData = (IVsUserData)docData.VsTextBuffer;
                int hrLocal = userData.SetData(ref bufferDetectLangSID, false);
                // A failed HRESULT here is turned into an exception, not returned.
                OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hrLocal));

                // Create a new code window to view the Sql.
                OracleVSGSQLEdtrView codeWindow = new OracleVSGSQLEdtrView(m_parentPackage, docData);

                if (codeWindow != null)
                {
                    // VS needs the IvsCodeWindow hooked to an IvsTextLines
                    ((IVsCodeWindow)codeWindow).SetBuffer((IVsTextLines)docData.VsTextBuffer);

                    // Pass back the pointers for the VS interface
                    ppunkDocView = Marshal.GetIUnknownForObject(codeWindow);
                    // The doc data handed back is the inner text buffer, not the
                    // OracleVSGSQLEdtrDoc wrapper.
                    ppunkDocData = Marshal.GetIUnknownForObject(docData.VsTextBuffer);


                    // Return with editor support...
                    pguidCmdUI = OracleEXTVs.GUID_VsTextEditor;
                    pbstrEditorCaption = "";
                    hr = S_OK;

                } // End if CodeWindow.
            } // End if docData

            return hr;
        }

        /// <summary>
        /// Nothing is held that needs releasing.
        /// </summary>
        public int Close()
        {
            return S_OK;
        }

        /// <summary>
        /// Only the Designer and Primary views are accepted, and both map to a null physical view.
        /// Any other view gets E_NOTIMPL.
        /// </summary>
        public int MapLogicalView( ref Guid rguidLogicalView, out string pbstrPhysicalView)
        {
            int hr = E_NOTIMPL;
            pbstrPhysicalView = null;

            // Limited logical views supported
            if ( rguidLogicalView.Equals(OracleEXTVs.LOGVIEWID_Designer)
                || rguidLogicalView.Equals(OracleEXTVs.LOGVIEWID_Primary))
            {
                hr = S_OK;
            }

            return hr;
        }

        public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
        {
            this.m_serviceProvider = psp;
            return S_OK;
        }

        // IVsEditorFactory interface functions.
        //-------------------------------------------------------------------
    }
}
