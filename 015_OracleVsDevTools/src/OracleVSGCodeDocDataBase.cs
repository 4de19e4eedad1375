using System;
using VsShell = Microsoft.VisualStudio.Shell.Interop;
using VsUIShell = Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using TxtMgrReg = Microsoft.VisualStudio.Package;
using VsTextImpl = Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using VSOle = Microsoft.VisualStudio.OLE.Interop;
using System.Runtime.InteropServices;
using System.IO;



namespace Oracle.VsDevTools
{
    /// <summary>
    /// VSG docdata for data objects.
    /// </summary>
    public class OracleVSGCodeDocDataBase : OracleVSGDocDataBase
    {
        /// <summary>
        /// Guid identifying an IVsUserData interface that can be
        /// used to retrieve an OracleUILDocData instance.
        /// </summary>
        public static readonly Guid guidIdUserData = new Guid("91E2D14B-7ACD-4419-B03D-6954277088B4");

        /// <summary>
        /// IVsTextLines buffer.
        /// </summary>
        protected Microsoft.VisualStudio.TextManager.Interop.IVsTextLines m_vsTextLines;


        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleVSGCodeDocDataBase(OracleUILDocDataBase uilDocData) : base(uilDocData) { }

        /// <summary>
        /// Retrieve readonly state of vs lang buffer.
        /// </summary>
        /// <value>
        /// True if buffer is readonly.
        /// </value>
        public bool ReadOnly
        {
            get
            {
                uint flags = 0;
                int hr = m_vsTextLines.GetStateFlags( out flags );
                OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
                BUFFERSTATEFLAGS bsfFlagsTargetReadOnly = BUFFERSTATEFLAGS.BSF_FILESYS_READONLY | BUFFERSTATEFLAGS.BSF_USER_READONLY;
                // True only when both the file-system and the user read-only bits are set; a
                // buffer with just one of them set reports false.
                if ( (flags & (uint)bsfFlagsTargetReadOnly) == (uint)bsfFlagsTargetReadOnly )
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // Clearing removes both read-only bits and keeps every other buffer state flag as
                // it was.
                if (value == false)
                {
                    uint flags = (uint)( BUFFERSTATEFLAGS.BSF_FILESYS_READONLY |
                                         BUFFERSTATEFLAGS.BSF_USER_READONLY );
                    uint uiExistingFlags = 0;
                    int hr = 0;

                    hr = m_vsTextLines.GetStateFlags(out uiExistingFlags);
                    OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
                    flags = uiExistingFlags & ~flags;
                    hr = m_vsTextLines.SetStateFlags(flags);
                    OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
                }
                else
                {
                    //only take the newly specified readonly flags and pair them with the existing readonly flags from the buffer
                    uint flags = (uint)( BUFFERSTATEFLAGS.BSF_FILESYS_READONLY |
                                         BUFFERSTATEFLAGS.BSF_USER_READONLY ); 
                    int hr = 0;
                    uint uiExistingFlags = 0;
                    hr = m_vsTextLines.GetStateFlags(out uiExistingFlags);
                    OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
                    // Setting ORs both read-only bits into the existing flags, so the other state
                    // flags are kept.
                    flags = uiExistingFlags | flags;
                    hr = m_vsTextLines.SetStateFlags(flags);
                    OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
                }
            }
        }

        /// <summary>
        /// Returns underlying VS textlines interface used to represent contents of document in Visual Studio
        /// </summary>
        public IVsTextLines VsTextLines
        {
            get { return m_vsTextLines; }
        }

        /// <summary>
        /// Sets text lines property from supplied information.
        /// </summary>
        protected void SetVsTextLines(Guid guidLangService, string strTextData)
        {
            Guid guidIID = typeof(Microsoft.VisualStudio.TextManager.Interop.IVsTextLines).GUID;
            IntPtr ptr = IntPtr.Zero;
            int hr = 0;

            // Create text lines buffer.
            VsShell.ILocalRegistry localReg = (VsShell.ILocalRegistry)OracleUILGlobal.VSGPkg.
                                               ServiceProvider.GetService(typeof(VsShell.SLocalRegistry),
                                               typeof(VsShell.ILocalRegistry));
            OracleSVCDbg.ThrowIf( localReg == null );

            // The text buffer is created through the local registry so that it is a shell-created
            // COM object.
            hr = localReg.CreateInstance(typeof(VsTextImpl.VsTextBufferClass).GUID,
                                         null,
                                         ref guidIID,
                                         (uint)VSOle.CLSCTX.CLSCTX_INPROC_SERVER,
                                         out ptr);
            OracleSVCDbg.ThrowIf(hr != OracleEXTCom.S_OK);
            

            m_vsTextLines = Marshal.GetObjectForIUnknown(ptr) as VsTextImpl.IVsTextLines;
            // The runtime callable wrapper holds its own reference, so the raw reference from
            // CreateInstance is released here to avoid a leak.
            Marshal.Release(ptr);
            ptr = IntPtr.Zero;
            
            VSOle.IObjectWithSite iSite = (VSOle.IObjectWithSite)m_vsTextLines;

            // The site must be set before InitializeContent, because the buffer takes its services
            // from the site.
            iSite.SetSite(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);
            // Get and initialize text of buffer.
            m_vsTextLines.InitializeContent(strTextData, strTextData.Length);

            IVsUserData ivsUserData = (IVsUserData)m_vsTextLines;
            Guid idUserData = guidIdUserData;
            // Stores the document Id on the buffer under guidIdUserData, so the document data can
            // be found from the buffer. OnUilPropsChanged keeps this value current.
            hr = ivsUserData.SetData(ref idUserData,
                                     (object)UILDocData.Id);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
            // The handler is added on every call and is never removed here, so calling this method
            // again adds another subscription.
            UILDocData.PropsChanged += new OracleUILDocDataPropsChangedEventHandler(OnUilPropsChanged);

            // With an empty GUID, no language service, file name or code window flag is set.
            if (guidLangService != Guid.Empty)
            {
                // Set the language service.
                Guid guidLangSvc = guidLangService;
                hr = m_vsTextLines.SetLanguageServiceID(ref guidLangSvc);
                OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

                // Set the filename for the language service.
                idUserData = typeof(IVsUserData).GUID;
                hr = ivsUserData.SetData(ref idUserData,
                                         UILDocData.VSGDocData.Path);
                OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

                // Tell the textbuffer that this code window got created with a codeWin.
                idUserData = OracleVSGCodeDocData.s_guidCodeWinUserData;
                hr = ivsUserData.SetData(ref idUserData,
                                         true);
                OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
            }
        }

        /// <summary>
        /// Handles the props changed event of the OracleUILDocData.
        /// </summary>
        /// <param name="source">The OracleUILDocData raising the event.</param>
        /// <param name="args">The event args containing the changed properties.</param>
        private void OnUilPropsChanged(object source, OracleUILDocDataPropsChangedEventArgs args)
        {
            try
            {
                // Exceptions are logged and swallowed, so a failure to update the Id never reaches
                // the object raising the event.
                if (args.PropsChanged.Contains(OracleUILDocDataProp.Id))
                {
                    IVsUserData ivsUserData = (IVsUserData)m_vsTextLines;
                    Guid idUserData = guidIdUserData;
                    int hr = ivsUserData.SetData(ref idUserData,
                                             (object)UILDocData.Id);
                    OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Sets whether doc data should be marked dirty upon
        /// creation. Only applicable to doc data created
        /// directly by the caller by invoking OracleUILDocData.CreateDocData. 
        /// Ignored otherwise.
        /// </summary>
        public virtual void SetMarkDirtyOnCreate()
        {
        }


        /// <summary>
        /// Sets text lines property if this data doc corresponds to a vs doc.
        /// </summary>
        public virtual void SetVsTextLines()
        {
        }

    }
}
