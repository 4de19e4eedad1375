using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using IOLEServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Oracle.VsDevTools
{
    // this class handles opening sql scripts
    public class OracleVSGSQLEdtrFactory : IVsEditorFactory
    {
        /// <summary>
        /// Set once in the constructor; it is passed to every document and view this factory
        /// creates.
        /// </summary>
        private OracleVSGPkg m_parentPackage;
        /// <summary>
        /// Assigned only through SetSite and never released in Close.
        /// </summary>
        private IOLEServiceProvider m_serviceProvider;

        public OracleVSGSQLEdtrFactory(OracleVSGPkg parentPackage)
        {
            // save the vs package handle
            m_parentPackage = parentPackage;
        }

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
            // Initialize to null
            int retVal = VSConstants.E_FAIL;
            ppunkDocView = IntPtr.Zero;
            ppunkDocData = IntPtr.Zero;
            pbstrEditorCaption = "";
            pguidCmdUI = Guid.Empty;
            pgrfCDW = 0;

            // Early exit if they are requesting something we can't handle

            // Validate the flags
            if ((grfCreateDoc & (VSConstants.CEF_OPENFILE | VSConstants.CEF_SILENT)) == 0)
            {
                // Either CEF_OPENFILE or CEF_SILENT must be present; any request carrying neither
                // flag is rejected by throwing rather than by returning an HRESULT.
                throw new ArgumentException("Only Open or Silent is valid");
            }

            // If you are being opened with an existing doc pointer
            // (ie, first and second Window and Reopen With... scenarios)
            if (punkDocDataExisting != IntPtr.Zero)
            {
                // The core service will take care of our document pointer so we don't have to create
                // our own in these scenarios.
                return VSConstants.VS_E_INCOMPATIBLEDOCDATA;
            }

            // Create document and view objects
            OracleVSGSQLEdtrDoc newDoc =
                new OracleVSGSQLEdtrDoc(m_parentPackage, pszMkDocument, pvHier);

            // Test that the document was created successfully
            if (null != newDoc)
            {
                IObjectWithSite newDocObjWithSite = newDoc as IObjectWithSite;
                if (null != newDocObjWithSite)
                {
                    // m_serviceProvider is null until SetSite has been called, so a factory used
                    // before siting passes null to the document here.
                    newDocObjWithSite.SetSite(m_serviceProvider);
                }

                // Set the language service
                Guid sqlGuid = OracleRESSat.guidSqlLangService;
                ((IVsTextBuffer)newDoc).SetLanguageServiceID(ref sqlGuid);

                // Set OLE serialization mode
                Guid sSCC_OLESERIALIZE = new Guid(0x17F375ACu, 0xC814, 0x11D1, 0x88, 0xAD, 0x00, 0x00, 0xF8, 0x75, 0x79, 0xD2);
                // The SetData call below clears the OLE serialization flag on the text buffer; a
                // failing HRESULT is turned into an exception rather than returned.
                IVsUserData uData = (IVsUserData)newDoc.VsTextBuffer;
                int hr = uData.SetData(ref sSCC_OLESERIALIZE, false);
                OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

                // Create view. You can have multiple views to one document but in this case we create only one.
                OracleVSGSQLEdtrView newView = new OracleVSGSQLEdtrView(m_parentPackage, newDoc);

                // Set the buffer in the view
                if (null != newView)
                {
                    ((IVsCodeWindow)newView).SetBuffer((IVsTextLines)newDoc.VsTextBuffer);

                    // Get IUnknown pointers to the document and view and return them to the caller
                    ppunkDocView = Marshal.GetIUnknownForObject(newView);
                    // The doc data handed back is the text buffer itself, not the wrapper
                    // document, so the shell later treats the IVsTextBuffer as the document data.
                    ppunkDocData = Marshal.GetIUnknownForObject(newDoc.VsTextBuffer);

                    // Return required GUIDs and other properties
                    pguidCmdUI = OracleEXTVs.GUID_VsTextEditor;
                    pbstrEditorCaption = "";

                    // All done
                    retVal = VSConstants.S_OK;
                }
            }

            // Stays E_FAIL only if document or view construction yields null; all other failures
            // surface as exceptions.
            return retVal;
        }

        public int Close()
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Only the designer and primary logical views are supported; both map to the default
        /// physical view (null), and every other view returns E_NOTIMPL.
        /// </summary>
        public int MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView)
        {
            // Initalize output parameters
            int retVal = VSConstants.E_NOTIMPL;
            pbstrPhysicalView = null;

            // And the Guid for the designer view
            if (rguidLogicalView.Equals(OracleEXTVs.LOGVIEWID_Designer) || rguidLogicalView.Equals(OracleEXTVs.LOGVIEWID_Primary))
            {
                // Both views map to the default physical view
                retVal = VSConstants.S_OK;
            }

            return retVal;
        }

        public int SetSite(IOLEServiceProvider psp)
        {
            m_serviceProvider = psp;
            return VSConstants.S_OK;
        }
    }
}
