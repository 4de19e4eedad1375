/*
 * Wraps an OracleUILDocDataBase so that Visual Studio's running document table can treat it as
 * document data. Its moniker is "oracle:" plus the wrapped object's Id, and dirty state and saving
 * are delegated to the wrapped object. When the table registers the document, OnRegisterDocData
 * keeps the cookie and sets table flags. The public Save then asks the table to save this item by
 * hierarchy, item id and cookie. Load, reload, read-only changes, untitled paths and editor type
 * are not supported, and a rename succeeds only when the moniker stays the same.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using VSDiag = Microsoft.VisualStudio.TextManager.Interop;
using VSShell = Microsoft.VisualStudio.Shell;

using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
    public class OracleVSGDocDataBase :
        IVsPersistDocData2,
        IVsPersistDocData,
        IDisposable
    {
        // To detect redundant calls
        private bool m_bIsDisposed;

        /// <summary>
        /// Runs Dispose(false) only when Dispose was never called. Failures are logged, not thrown.
        /// </summary>
        ~OracleVSGDocDataBase()
        {
            if (!m_bIsDisposed)
            {
                try
                {
                    Dispose(false);
                    OracleSVCDbg.Assert(m_bIsDisposed, "Dispose was called, but m_bIsDisposed was false.");
                }
                catch (Exception x)
                {
                    OracleSVCDbg.Assert(false, "Exception during Dispose");
                    OracleSVCDbg.WriteLine(x);
                }
            }
        }

        #region public properties and methods
        //exposes document path to IVsRunningDocumentTable
        public string Path
        {
            get
            {
                // The moniker changes only if the wrapped object's Id does. SaveDocData returns
                // this value and RenameDocData compares against it.
                return "oracle:" + m_uilDocData.Id;
            }
        }
        public uint Id
        {
            get
            {
                // 0 marks an unassigned item id. On that read VSGOE.ReserveItemId(this) is called
                // first, and then m_itemId is returned as it stands after that call.
                if (m_itemId == 0)
                {
                    OracleUILGlobal.UILOE.VSGOE.ReserveItemId(this);
                }
                return m_itemId;
            }
            set
            {
                m_itemId = value;
            }
        }

        /// <summary>
        /// Read only by OnRegisterDocData. When it is false there, the table gets RDT_DontSaveAs
        /// for this document, so it must be set before registration to have an effect.
        /// </summary>
        internal bool SaveAs
        {
            get
            {
                return m_bSaveAs;
            }
            set
            {
                m_bSaveAs = value;
            }
        }

        /// <summary>
        /// Repeat calls return at once. Exceptions from Dispose(true) are logged and swallowed.
        /// </summary>
        public void Dispose()
        {
            if (m_bIsDisposed)
            {
                return;
            }
            try
            {
                Dispose(true);
                OracleSVCDbg.Assert(m_bIsDisposed, "Dispose was called, but m_bIsDisposed was false.");
            }
            catch (Exception x)
            {
                OracleSVCDbg.Assert(false, "Exception during Dispose");
                OracleSVCDbg.WriteLine(x);
            }
        }
        public bool IsDisposed
        {
            get { return m_bIsDisposed; }
        }
        /// <summary>
        /// Releases the wrapped object and sets the flag; an override must call this base or the
        /// disposed assertions fail. Members that read UILDocData, such as Path and IsDirty, need
        /// it still set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            this.m_uilDocData = null;
            m_bIsDisposed = true;
        }

        public OracleUILDocDataBase UILDocData
        {
            get
            {
                return m_uilDocData;
            }
        }
        public uint DocCookie
        {
            get
            {
                return m_docCookie;
            }
        }
        /// <summary>
        /// Forwards reads and writes to the wrapped object. IsDocDataDirty and SetDocDataDirty both
        /// go through this property, so an override changes both.
        /// </summary>
        public virtual bool IsDirty
        {
            get
            {
                return UILDocData.IsDirty;
            }
            set
            {
                UILDocData.IsDirty = value;
            }
        }
        #endregion //public properties and methods

        #region IVsPersistDocData, IVsPersistDocData2 Members

        public int IsDocDataDirty(out int pfDirty)
        {
            try
            {
                //IVsRunningDocumentTable.GetDocumentInfo uses pfDirty to set a flag bit,
                //e.g. flags |= _VSRDTFLAGS.RDT_DirtyFlags;
                pfDirty = this.IsDirty ? 1 : 0;
                return OracleEXTCom.S_OK;
            }
            catch (Exception x)
            {
                // Errors are logged and reported as clean with E_FAIL.
                pfDirty = 0;
                OracleSVCDbg.WriteLine(x);
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// Maps the shell's save flag to the wrapped object's save type and lets that object save.
        /// A true result reports not canceled. A false result, an unknown flag or an exception
        /// reports canceled.
        /// </summary>
        public int SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled)
        {
            OracleUILDocDataSaveType uilsaveType;
            try
            {
                switch (dwSave)
                {
                    case VSSAVEFLAGS.VSSAVE_Save:
                        uilsaveType = OracleUILDocDataSaveType.Save;
                        break;
                    case VSSAVEFLAGS.VSSAVE_SaveAs:
                        uilsaveType = OracleUILDocDataSaveType.SaveAs;
                        break;
                    case VSSAVEFLAGS.VSSAVE_SaveCopyAs:
                        uilsaveType = OracleUILDocDataSaveType.SaveCopyAs;
                        break;
                    case VSSAVEFLAGS.VSSAVE_SilentSave:
                        uilsaveType = OracleUILDocDataSaveType.SilentSave;
                        break;
                    default:
                        {
                            // An unrecognized flag asserts and returns E_INVALIDARG; the finally
                            // block still sets the new moniker.
                            OracleSVCDbg.Assert(false);
                            pfSaveCanceled = 1;
                            return OracleEXTCom.E_INVALIDARG;
                        }
                }

                bool bResult = this.UILDocData.Save(new OracleUILDocDataSaveArgs(uilsaveType));
                //bResult == true results in VS RDT saving the DocData
                if (bResult)
                {
                    pfSaveCanceled = 0;
                }
                else
                {
                    pfSaveCanceled = 1;
                }
                return OracleEXTCom.S_OK;
            }
            catch (Exception x)
            {
                pfSaveCanceled = 1;
                OracleSVCDbg.WriteLine(x);
                return OracleEXTCom.E_FAIL;
            }
            finally
            {
                // Runs on every exit, so the reported new moniker is the current Path even for
                // Save As.
                pbstrMkDocumentNew = this.Path;
            }
        }

        /// <summary>
        /// Loading from a moniker is not supported: the method logs and returns E_NOTIMPL.
        /// SetDocDataReadOnly, SetUntitledDocPath, GetGuidEditorType, IsDocDataReloadable and
        /// ReloadDocData follow the same pattern.
        /// </summary>
        public int LoadDocData(string pszMkDocument)
        {
            try
            {
                OracleSVCDbg.WriteLine();
                return OracleEXTCom.E_NOTIMPL;
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                return OracleEXTCom.E_FAIL;
            }
        }


        public int SetDocDataReadOnly(int fReadOnly)
        {
            try
            {
                OracleSVCDbg.WriteLine();
                return OracleEXTCom.E_NOTIMPL;
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                return OracleEXTCom.E_FAIL;
            }
        }

        public int SetUntitledDocPath(string pszDocDataPath)
        {
            try
            {
                OracleSVCDbg.WriteLine();
                return OracleEXTCom.E_NOTIMPL;
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                return OracleEXTCom.E_FAIL;
            }
        }

        public int GetGuidEditorType(out Guid pClassID)
        {
            try
            {
                OracleSVCDbg.WriteLine();
                pClassID = Guid.Empty;
                return OracleEXTCom.E_NOTIMPL;
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                pClassID = Guid.Empty;
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// Raises Closed for listeners and returns S_OK. An exception from a handler is logged and
        /// turns into E_FAIL.
        /// </summary>
        public int Close()
        {
            try
            {
                if (this.Closed != null)
                {
                    this.Closed(this, new EventArgs());
                }
                //do not close OracleUILDocDataBase
                return OracleEXTCom.S_OK;
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                return OracleEXTCom.E_FAIL;
            }
        }

        public int IsDocDataReloadable(out int pfReloadable)
        {
            try
            {
                OracleSVCDbg.WriteLine();
                pfReloadable = 0;
                return OracleEXTCom.E_NOTIMPL;

            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                pfReloadable = 0;
                return OracleEXTCom.E_FAIL;
            }
        }

        public int SetDocDataDirty(int fDirty)
        {
            try
            {
                OracleSVCDbg.WriteLine();
                // Only exactly 1 counts as dirty: fDirty 1 sets IsDirty true, while 0 or any other
                // value, such as -1, clears it.
                this.IsDirty = fDirty == 1;
                return OracleEXTCom.S_OK;
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                return OracleEXTCom.E_FAIL;
            }
        }

        public int IsDocDataReadOnly(out int pfReadOnly)
        {
            try
            {
                pfReadOnly = 0; //return S_OK; set flag to false
                return OracleEXTCom.S_OK;
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                pfReadOnly = 0;
                return OracleEXTCom.E_FAIL;
            }
        }
        public int RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
        {
            try
            {
                OracleSVCDbg.WriteLine();
                // Only a rename to the same moniker succeeds; any other new moniker returns
                // E_FAIL, so the document cannot move. The hierarchy and item id arguments are
                // ignored.
                if (this.Path == pszMkDocumentNew)
                {
                    //Rename() with no change -- just return S_OK
                    return OracleEXTCom.S_OK;
                }
                else
                {
                    return OracleEXTCom.E_FAIL;
                }
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                return OracleEXTCom.E_FAIL;
            }
        }
        public int ReloadDocData(uint grfFlags)
        {
            try
            {
                OracleSVCDbg.WriteLine();
                return OracleEXTCom.E_NOTIMPL;
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// Called when the table registers this document. The cookie is stored for Save and
        /// DocCookie. The table is always told to keep the document off the most-recently-used
        /// list, and to block Save As unless SaveAs is true. Flag failures only assert; the method
        /// still returns S_OK.
        /// </summary>
        public int OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
        {
            try
            {
                OracleSVCDbg.WriteLine();
                this.m_docCookie = docCookie;

                IVsRunningDocumentTable rdt = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsRunningDocumentTable();
                int err = OracleEXTCom.S_OK;
                if (!m_bSaveAs)
                {
                    err = rdt.ModifyDocumentFlags(m_docCookie, (uint)_VSRDTFLAGS.RDT_DontSaveAs, 1 /*true, add flag*/);
                    OracleSVCDbg.Assert(err == OracleEXTCom.S_OK);
                }

                err = rdt.ModifyDocumentFlags(m_docCookie, (uint)_VSRDTFLAGS.RDT_DontAddToMRU, 1 /*true, add flag*/);
                OracleSVCDbg.Assert(err == OracleEXTCom.S_OK);

                return OracleEXTCom.S_OK;
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                return OracleEXTCom.E_FAIL;
            }
        }
        #endregion //IVsPersistDocData2, IVsPersistDocData Members

        /// <summary>
        /// Asks the running document table to save this document, identified by the VSGOE
        /// hierarchy, Id and the stored cookie, so OnRegisterDocData must have run first.
        /// </summary>
        public bool Save(__VSRDTSAVEOPTIONS saveOptions)
        {
            IVsRunningDocumentTable rdt = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsRunningDocumentTable();
            int err = rdt.SaveDocuments((uint)saveOptions,
                OracleUILGlobal.UILOE.VSGOE.ComOuter as IVsHierarchy, this.Id, m_docCookie);

            // A user cancel surfaces as an OracleIntEx of type UserCancel rather than as a return
            // value.
            if (err == OracleEXTCom.E_ABORT)
            {
                throw new OracleIntEx(OracleIntExType.UserCancel);
            }
            // Any code other than S_OK, S_FALSE or E_ABORT asserts and then yields false.
            OracleSVCDbg.Assert(err == OracleEXTCom.S_OK || err == OracleEXTCom.S_FALSE);
            //return true if saved
            //return false if the user chose 'no' when prompted
            return err == OracleEXTCom.S_OK;
        }

        public event EventHandler Closed;

        /// <summary>
        /// Shared comparer for sorting or searching collections of these objects by item id.
        /// </summary>
        public static readonly IComparer IdComparer = new OracleVSGDocDataItemIdComparer();

        #region privates
        /// <summary>
        /// Cookie from the running document table. It stays 0 until OnRegisterDocData runs, and
        /// Save and DocCookie use it.
        /// </summary>
        private uint m_docCookie;
        private bool m_bSaveAs;
        private uint m_itemId;
        private OracleUILDocDataBase m_uilDocData;

        /// <summary>
        /// SaveAs starts false, so registration adds RDT_DontSaveAs unless it is set first.
        /// </summary>
        public OracleVSGDocDataBase(OracleUILDocDataBase uilDocData)
        {
            m_bSaveAs = false;
            m_uilDocData = uilDocData;
        }
        /// <summary>
        /// Accepts either an OracleVSGDocDataBase or a boxed uint on each side, so a sorted
        /// collection of documents can be searched with a bare id. Example: a document with Id 5
        /// compared with 7u gives -1. Any other argument type fails the uint cast, and reading Id
        /// on a document whose id is 0 triggers its reservation.
        /// </summary>
        internal class OracleVSGDocDataItemIdComparer : IComparer
        {
            public OracleVSGDocDataItemIdComparer()
            {
                ;
            }

            private uint GetUInt(object x)
            {
                if (x is OracleVSGDocDataBase)
                {
                    return ((OracleVSGDocDataBase)x).Id;
                }
                else
                {
                    return (uint)x;
                }
            }

            public int Compare(object x, object y)
            {
                uint a = GetUInt(x);
                uint b = GetUInt(y);
                return a.CompareTo(b);
            }
        }
        #endregion //privates
    }
}
