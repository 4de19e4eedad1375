/*
 * Opens and closes the editor windows of files in the Oracle database project, replacing parts of
 * the standard file document manager's behaviour. Close asks the user before closing a window this
 * hierarchy opened, using a Yes/No/Cancel box whose answer can be remembered project-wide in the
 * hierarchy's m_iDeleteItemApplyToAll field. Open chooses between the primary view and a
 * project-specific editor, based on the requested logical view or a per-file property of the
 * project hierarchy. It then calls OpenEditor, which follows the base class's open sequence and
 * also attaches a command filter when the view is an OracleVSGSQLEdtrView. Because the base
 * class's running-document-table overload calls the virtual Open, that path also ends up here.
 */
using System;
using System.Text;
using Microsoft.VisualStudio.Project;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using Microsoft.Win32;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
    public class OracleVSDBFileDocumentManager : FileDocumentManager
    {
        /// <summary>
        /// Win32 IDYES; the only message box result that lets Close go on to close the window.
        /// </summary>
        private const int IdYes = 6;
        /// <summary>
        /// Win32 MB_ICONWARNING, MB_YESNOCANCEL and MB_DEFBUTTON2 values, so the prompt shows a
        /// warning icon with Yes, No and Cancel, and No is the default button.
        /// </summary>
        private const int MessageBoxIconWarning = 0x30;
        private const int MessageBoxYesNoCancel = 0x3;
        private const int MessageBoxDefaultButton2 = 0x100;
        /// <summary>
        /// Property id passed to GetSpecificEditorProperty; a result of 1 sends the file to its
        /// project-specific editor.
        /// </summary>
        private const int SpecificEditorPropertyId = -5100;

        public OracleVSDBFileDocumentManager(FileNode node) : base(node){}

        /// <summary>
        /// overridden to close doc tabs when the project node is closed.
        /// done as a fix for 619693.
        /// </summary>
        public override int Close(__FRAMECLOSE closeFlag)
        {
            // Nothing is closed for a missing node or a closed project; E_FAIL is returned.
            if(Node == null ||
                Node.ProjectMgr == null ||
                Node.ProjectMgr.IsClosed
                )
            {
                return VSConstants.E_FAIL;
            }

            // Close the view frame if it's open
            bool isOpen, isDirty, isOpenedByUs;
            uint itemid;
            IVsPersistDocData persistDocData;
            // Only isOpenedByUs is used: when it is false, nothing is closed and S_OK is returned.
            GetDocInfo(out isOpen, out isDirty, out isOpenedByUs, out itemid, out persistDocData);

            // If we opened the doc, we need to close it as well
            if (isOpenedByUs)
            {
                //ask
                int nRes = 0;
                bool supressAskAgain = false;
                // The remembered answer is shared by all nodes of the project: 0 means ask, and
                // any other value is reused as the answer. E.g. choosing Yes (6) with the
                // don't-ask-again box ticked stores 6, so later closes skip the prompt and close
                // directly; a stored No (7) makes later closes return E_ABORT without asking.
                int doIHavetoAsk = ((OracleVsDBProjHierarchy)(Node.ProjectMgr)).m_iDeleteItemApplyToAll;

                if (doIHavetoAsk == 0)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DbProjProjectType), string.Format(OracleSVCRes.GetString(OracleRESStr.DbProjCloseEditor), this.Node.Caption), MessageBoxIconWarning, MessageBoxYesNoCancel, MessageBoxDefaultButton2, true, out nRes, out supressAskAgain);
                    if (supressAskAgain)
                    {
                        ((OracleVsDBProjHierarchy)(Node.ProjectMgr)).m_iDeleteItemApplyToAll = nRes;
                    }
                }
                else
                {
                    nRes = doIHavetoAsk;
                }

                if (nRes != IdYes)//6 IDYES, 7 IDNO
                {
                    // No, Cancel or any other answer leaves the window open and reports E_ABORT to
                    // the caller.
                    return VSConstants.E_ABORT;
                }
                else
                {
                    IVsUIShellOpenDocument uiShellOpenDocument = Node.ProjectMgr.Site.GetService(
                        typeof(IVsUIShellOpenDocument)) as IVsUIShellOpenDocument;

                    IVsUIHierarchy hierarchy;
                    uint[] pitemid = new uint[1];
                    IVsWindowFrame windowFrame;
                    int openDoc;

                    Guid viewGuid = Guid.Empty;

                    // The open frame is found by hierarchy, item id and document path.
                    ErrorHandler.ThrowOnFailure(uiShellOpenDocument.IsDocumentOpen(
                        (IVsUIHierarchy)Node.ProjectMgr,
                        Node.ID,
                        Node.Url,
                        ref viewGuid,
                        0,
                        out hierarchy,
                        pitemid,
                        out windowFrame,
                        out openDoc
                        )
                    );

                    // If no frame is found, the method falls through to S_OK.
                    if (windowFrame != null)
                    {
                        itemid = 0;
                        // The caller's closeFlag is passed to CloseFrame, and its result becomes
                        // the return value.
                        return windowFrame.CloseFrame((uint)closeFlag);
                    }
                }
            }

            return VSConstants.S_OK;
        }

        /// <summary>
        /// Overrides the base virtual Open, so this logic also runs for the base class's overloads
        /// that first take doc data from the running document table.
        /// </summary>
        public override int Open(bool newFile, bool openWith, ref Guid logicalView, IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
        {
            int returnValue = 0;
            windowFrame = null;
            Guid editorType = Guid.Empty;

            if (openWith == true)//for 'open with' command
            {
                // Open With keeps the base path, which shows the shell's Open With dialog.
                returnValue = base.Open(newFile, openWith, ref logicalView, docDataExisting, out windowFrame, windowFrameAction);
            }
            else if (openWith == false)
            {
                bool isLogicalViewProjectSpecificEditor = false;
                Guid realLogicalView = Guid.Empty ;

                // The project-specific logical view only selects the specific-editor path; the
                // editor itself is opened on the primary view.
                if (OracleEXTVs.LOGVIEWID_ProjectSpecificEditor == logicalView)
                {
                    isLogicalViewProjectSpecificEditor = true;
                    realLogicalView = OracleEXTVs.LOGVIEWID_Primary;
                }
                else
                {
                    isLogicalViewProjectSpecificEditor = false;
                    realLogicalView = logicalView;
                }

                //for clr view and forms view
                if (!isLogicalViewProjectSpecificEditor)
                {
                    object val = null;
                    // For other views, the project hierarchy can still mark the file for its
                    // specific editor: the property must return S_OK with the value 1.
                    returnValue = ((OracleVsDBProjHierarchy)this.Node.ProjectMgr).GetSpecificEditorProperty(this.Node.Url, SpecificEditorPropertyId, out val);
                    if (VSConstants.S_OK == returnValue && (int)val == 1)
                    {
                        isLogicalViewProjectSpecificEditor = true;
                    }
                    // A failed property lookup is not an error here; the file then opens in its
                    // default editor.
                    returnValue = VSConstants.S_OK;
                }


                if (isLogicalViewProjectSpecificEditor)//for clr view and forms view
                {
                    // Only an E_FAIL result from GetSpecificEditorType stops here.
                    returnValue = ((OracleVsDBProjHierarchy)this.Node.ProjectMgr).GetSpecificEditorType(this.Node.Url, out editorType);
                    if (returnValue == VSConstants.E_FAIL)
                    {
                        return returnValue;
                    }
                    if (editorType == Guid.Empty)
                    {
                        // An empty guid must be rejected because OpenEditor would otherwise fall
                        // back to the best standard editor instead of the specific one.
                        return VSConstants.E_FAIL;
                    }

                    // A non-empty editorType sends OpenEditor to OpenSpecificEditor, which
                    // receives 0x10000000 as its editor flags and realLogicalView as the view.
                    returnValue = OpenEditor(newFile, openWith, 0x10000000 /* __VSOSEFLAGS.OSE_UseOpenWithDialog*/, ref editorType, null, ref realLogicalView, docDataExisting, out windowFrame, windowFrameAction);
                    if (returnValue == VSConstants.E_FAIL)
                    {
                        return returnValue;
                    }
                }
                else//for primary view
                {
                    // editorType is still Guid.Empty here, so OpenEditor picks the best standard
                    // editor for the file.
                    returnValue = OpenEditor(newFile, openWith, 0, ref editorType, null, ref realLogicalView, docDataExisting, out windowFrame, windowFrameAction);
                    if (returnValue == VSConstants.E_FAIL)
                    {
                        return returnValue;
                    }
                }
            }

            return returnValue;
        }

        public override int OpenWithSpecific(uint editorFlags, ref Guid editorType, string physicalView, ref Guid logicalView, IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
        {
            windowFrame = null;
            bool newFile = false, openWith = false;
            // Goes through OpenEditor with the caller's editor, so the command-filter step applies
            // to this path as well.
            return OpenEditor(newFile, openWith, editorFlags, ref editorType, physicalView, ref logicalView, docDataExisting, out windowFrame, windowFrameAction);
        }

        #region overridden methods (LOGVIEWID.Primary)
        /// <summary>
        /// This is the function that really opens a View (be it Primary or Designer)
        /// Use the rDataExisting doc data to initialize the editor rather than the file
        /// </summary>
        /// <param name="openWith">Will be true if we are calling OpenWith</param>
        /// <param name="logicalView">LOGVIEWID of the view to open</param>
        /// <param name="docDataExisting">IUnknown of the doc data to initialize the view with</param>
        /// <param name="windowFrame">out param to get windowframe back</param>
        private int OpenEditor(bool newFile, bool openWith, uint editorFlags, ref Guid editorType, string physicalView, ref Guid logicalView, System.IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
        {
            // Repeats the base class's private Open, which this class cannot call because it is
            // private. The differences are the command filter added after the frame is shown and a
            // catch block that does not trace.
            windowFrame = null;

            if (Node == null ||
                Node.ProjectMgr == null ||
                Node.ProjectMgr.IsClosed
                )
            {
                return VSConstants.E_FAIL;
            }

            int returnValue = 0;
            string Caption = this.GetOwnerCaption();
            string fullPath = GetFullPathForDocument();

            if (!((FileNode)Node).IsFileOnDisk(true))
            {
                //this file does not exist in the expected location. Update the project to show the right icon.
                this.Node.OnInvalidateItems(this.Node.Parent);
                // A missing file refreshes the item's icon and returns S_FALSE without opening
                // anything.
                return VSConstants.S_FALSE;
            }

            IVsUIShellOpenDocument openDoc = Node.ProjectMgr.Site.GetService(typeof(SVsUIShellOpenDocument)) as IVsUIShellOpenDocument;
            Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp = Node.ProjectMgr.Site.GetService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider)) as Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

            try
            {
                Node.ProjectMgr.OnOpenItem(fullPath);
                
                int hr = VSConstants.E_FAIL;
                if (openWith)
                {
                    hr = openDoc.OpenStandardEditor(
                        (uint)__VSOSEFLAGS.OSE_UseOpenWithDialog,
                        fullPath,
                        ref logicalView,
                        Caption,
                        (IVsUIHierarchy)Node.ProjectMgr,
                        Node.ID,
                        docDataExisting,
                        psp,
                        out windowFrame);

                }
                else
                {
                    __VSOSEFLAGS openFlags = 0;
                    if (newFile)
                    {
                        openFlags |= __VSOSEFLAGS.OSE_OpenAsNewFile;
                    }

                    if (editorType != Guid.Empty)//open as a specified type
                    {
                        hr = openDoc.OpenSpecificEditor(editorFlags, fullPath, ref editorType, physicalView, ref logicalView, Caption, (IVsUIHierarchy)Node.ProjectMgr, Node.ID, docDataExisting, psp, out windowFrame);
                    }
                    else//open with the default type
                    {
                        openFlags |= __VSOSEFLAGS.OSE_ChooseBestStdEditor;

                        hr = openDoc.OpenStandardEditor((uint)openFlags, fullPath, ref logicalView, Caption, (IVsUIHierarchy)Node.ProjectMgr, Node.ID, docDataExisting, psp, out windowFrame);
                    }
                }

                // S_FALSE and OLE_E_PROMPTSAVECANCELLED are accepted without throwing; work
                // continues only if a frame came back.
                if ((hr != VSConstants.S_OK) && (hr != VSConstants.S_FALSE) && (hr != VSConstants.OLE_E_PROMPTSAVECANCELLED))
                {
                    ErrorHandler.ThrowOnFailure(hr);
                }
                if (windowFrame != null)
                {
                    object pvar;

                    if (newFile)
                    {
                        
                        ErrorHandler.ThrowOnFailure(windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocData, out pvar));
                        IVsPersistDocData persistFile = (IVsPersistDocData)pvar;
                        ErrorHandler.ThrowOnFailure(persistFile.SetUntitledDocPath(fullPath));

                    }

                    //Associate window with project and hierarchy. This will enable us to reuse the same window.
                    //NOTE: Any other actions on the hierarchy or windows will not be able to set the association.

                    // get the doc cookie
                    pvar = null;
                    ErrorHandler.ThrowOnFailure(windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocCookie, out pvar));
                    // Unboxed as int, then converted, because a boxed int cannot be unboxed
                    // directly to uint.
                    Node.DocCookie = (uint)(int)pvar;

                    if (windowFrameAction == WindowFrameShowAction.Show)
                    {
                        ErrorHandler.ThrowOnFailure(windowFrame.Show());
                    }
                    else if (windowFrameAction == WindowFrameShowAction.ShowNoActivate)
                    {
                        ErrorHandler.ThrowOnFailure(windowFrame.ShowNoActivate());
                    }
                    else if (windowFrameAction == WindowFrameShowAction.Hide)
                    {
                        ErrorHandler.ThrowOnFailure(windowFrame.Hide());
                    }


                    // Add command filter to our edtior view.
                    int comVal = windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out pvar);
                    // The view lookup result is only tested, not thrown, so a frame without a
                    // reachable view still opens successfully; only an OracleVSGSQLEdtrView gets
                    // the command filter.
                    if (OracleEXTCom.SUCCEEDED(comVal))
                    {
                        OracleVSGSQLEdtrView oracleView = pvar as OracleVSGSQLEdtrView;
                        if (oracleView != null)
                        {
                            // Runs on every OpenEditor call that yields this view type, after the
                            // frame has been shown or hidden.
                            oracleView.AddCommandFilter();
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                returnValue = e.ErrorCode;
                // On a COM failure the frame is closed and the error code is returned.
                DocumentManager.CloseWindowFrame(ref windowFrame);
            }


            return returnValue;

        }
        #endregion
    }
}
