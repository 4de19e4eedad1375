/*
 * Manages opening and closing editors for files in the Oracle database project. Close asks the
 * user before closing a visible editor, and keeps the answer on the project hierarchy when the
 * user applies it to all items. Open passes Open With requests to the base class. Otherwise it
 * chooses between an editor type recorded by the project and the best standard editor, and both
 * paths go through OpenEditor. OpenEditor checks that the file is on disk, asks the shell to open
 * it, stores the frame's document cookie on the node and shows the frame as requested.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Oracle.VsDevTools
{ 
  public class OracleVSDBFileDocumentManager: FileDocumentManager
  {
    public OracleVSDBFileDocumentManager(FileNode node): base(node)
    {   
    }

    public override int Close(__FRAMECLOSE closeFlag)
    {
      // With no node or a closed project there is nothing to close, so the call fails.
      if (Node == null || Node.ProjectMgr == null || Node.ProjectMgr.IsClosed)
      {
        return VSConstants.E_FAIL;
      }

      bool IsDirty, IsOpen, bWindowFrameShow; 
      uint itemid; 
      IVsPersistDocData persistDocData;
      GetDocInfo(out IsOpen, out IsDirty, out bWindowFrameShow, out itemid, out persistDocData);
      // When the document has no visible frame, no prompt or close happens and the method returns
      // S_OK.
      if (bWindowFrameShow == true)
      {
        int iResult =(int)DialogResult.Yes;
        bool bApplyAll = false;
        // Zero means no answer has been kept yet, so the user is asked. Any other value is a
        // stored answer that is reused without prompting.
        int iApplyToAllResult = ((OracleVsDBProjHierarchy)Node.ProjectMgr).m_iDeleteItemApplyToAll;
        if (iApplyToAllResult == 0)
        {
            // The prompt offers Yes, No and Cancel, with the second button as default. It reports
            // both the chosen button and the state of the apply-to-all check box.
            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DbProjProjectType), 
               String.Format(OracleSVCRes.GetString(OracleRESStr.DbProjCloseEditor), Node.Caption), 48, OLEMSGBUTTON.OLEMSGBUTTON_YESNOCANCEL, (uint)OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_SECOND, true, out iResult, out bApplyAll);
           
            // The answer is stored only when the check box is set, so later closes of other items
            // reuse it.
            if (bApplyAll == true)
            {
              ((OracleVsDBProjHierarchy)Node.ProjectMgr).m_iDeleteItemApplyToAll = iResult;
            }
        }
        else
        {
          iResult = iApplyToAllResult;
        }
        // No and Cancel both abort the close and leave the editor open.
        if ((iResult != (int)DialogResult.Yes))
        {
          return VSConstants.E_ABORT;    
        }
        IVsUIShellOpenDocument vsOpenDoc = Node.ProjectMgr.Site.GetService(typeof(IVsUIShellOpenDocument)) as IVsUIShellOpenDocument;
        Guid editorType = Guid.Empty;
        uint grfIDO = 0;
        IVsUIHierarchy pHierOpen = null;
        uint[] itemidOpen = new uint[1];
        IVsWindowFrame windowFrameOpen;
        int iOpen;

        // Looks up the open frame for this node so it can be closed with the caller's close flags.
        ErrorHandler.ThrowOnFailure(vsOpenDoc.IsDocumentOpen(Node.ProjectMgr as IVsUIHierarchy, Node.ID, Node.Url, ref editorType, grfIDO, out pHierOpen, itemidOpen, out windowFrameOpen, out iOpen));
        if (windowFrameOpen != null)
        {
          itemid = 0;
          return windowFrameOpen.CloseFrame((uint)closeFlag);
        }
      }
      return VSConstants.S_OK;
    }

    public override int Open(bool newFile, bool openWith, ref Guid logicalView, IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
    {
      int hr = VSConstants.S_OK;
      windowFrame = null;
      Guid editorType = Guid.Empty;
      // Open With requests go unchanged to the base implementation.
      if (openWith == true)
      {
         hr = base.Open(newFile, openWith, ref logicalView, docDataExisting, out windowFrame, windowFrameAction);       
      }
      else
      {  // Check if the project specific editor is requested
         bool bOpenStandardEditorAsDefault = false;
         Guid newLogicalView = Guid.Empty;
         // A request for the project-specific editor becomes a request for the primary view of the
         // editor type the project records for this file.
         if (OracleEXTVs.LOGVIEWID_ProjectSpecificEditor == logicalView)
         {
           bOpenStandardEditorAsDefault = true;
           newLogicalView = OracleEXTVs.LOGVIEWID_Primary;
         }
         else
         {  // This is a custom editor
           bOpenStandardEditorAsDefault = false;
           newLogicalView = logicalView;
         }
         if (bOpenStandardEditorAsDefault == false)
         {
           // Determine whether it should use the standard editor as the default editor
           object oEditorDefault;
           // A project property for this file can also set the flag: a successful read whose value
           // is 1 sets it.
           hr = ((OracleVsDBProjHierarchy)Node.ProjectMgr).GetSpecificEditorProperty(Node.Url, -5100, out oEditorDefault);
           if ((hr == VSConstants.S_OK) && ((int)oEditorDefault == 1))
           {
             bOpenStandardEditorAsDefault = true;
           }
           // A failed property read does not fail Open; it only leaves the flag false.
           hr = VSConstants.S_OK;
         }
         
         if (bOpenStandardEditorAsDefault == true)
         {
           Guid g = Guid.Empty;
           // Check if there is a specific editor for the file.
           hr = ((OracleVsDBProjHierarchy)Node.ProjectMgr).GetSpecificEditorType(Node.Url, out g);
           // If GetSpecificEditorType fails or returns an empty Guid, the open ends with E_FAIL
           // before any editor is launched.
           if (hr == VSConstants.E_FAIL) return hr;
           if (g == Guid.Empty)
           {
              return VSConstants.E_FAIL;
           }
           hr = OpenEditor(newFile, openWith, (uint)(__VSOSEFLAGS.OSE_UseOpenWithDialog), ref g, null, 
                           ref newLogicalView, docDataExisting, out windowFrame, windowFrameAction);
           if (hr == VSConstants.E_FAIL) return hr;
         }
         else
         { // Open with standard editor.
           // An empty editor type makes OpenEditor choose the best standard editor.
           hr = OpenEditor(newFile, openWith, 0, ref editorType, null, ref newLogicalView, docDataExisting,
                           out windowFrame, windowFrameAction);
           if (hr == VSConstants.E_FAIL) return hr;

         }
        
      }
      return hr; 
    }
   
    private int OpenEditor(bool newFile, bool openWith, uint editorFlags, ref Guid editorType, string physicalView, ref Guid
     logicalView, IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
    {
      windowFrame = null;
      if ((Node == null) || (Node.ProjectMgr == null) || (Node.ProjectMgr.IsClosed))
      {
        return VSConstants.E_FAIL;
      }
      int hr = VSConstants.S_OK;
      string docCaption = GetOwnerCaption();
      string url = GetFullPathForDocument();
      // Verify that the file exists (which should be necessary to get this far, but other parts of the code also do a full file validation.)
      if (!((FileNode)Node).IsFileOnDisk(true))
      {
        // When the file is missing, the parent node is told to invalidate its items and nothing is
        // opened.
        Node.OnInvalidateItems(Node.Parent);
        return 1; // Operation was cancelled
      }
      IVsUIShellOpenDocument vsOpenDoc = Node.ProjectMgr.Site.GetService(typeof(SVsUIShellOpenDocument)) as IVsUIShellOpenDocument;
      IOleServiceProvider sp = Node.ProjectMgr.Site.GetService(typeof(IOleServiceProvider)) as IOleServiceProvider;
      try
      {
        // The project is notified of the URL before any shell call is made.
        Node.ProjectMgr.OnOpenItem(url);
        Int32 altHr = VSConstants.E_FAIL;
        if (openWith == true)
        {
          altHr = vsOpenDoc.OpenStandardEditor(268435456 /* OSE_UseOpenWithDialog */, url, ref logicalView, docCaption,
                             Node.ProjectMgr as IVsUIHierarchy, Node.ID, docDataExisting, sp, out windowFrame);
        }
        else
        {  // Use standard editor.
          __VSOSEFLAGS flags = 0;
          if (newFile == true)
          {
            flags = flags | __VSOSEFLAGS.OSE_OpenAsNewFile;
          }
          if (editorType != Guid.Empty)
          {
            // When an editor type is given, that editor is opened with the caller's editorFlags
            // and physical view.
            altHr = vsOpenDoc.OpenSpecificEditor(editorFlags, url, ref editorType, physicalView,
                ref logicalView, docCaption, Node.ProjectMgr as IVsUIHierarchy, Node.ID, docDataExisting, sp, out windowFrame);
          }
          else
          {
            flags = flags | __VSOSEFLAGS.OSE_ChooseBestStdEditor;

            altHr = vsOpenDoc.OpenStandardEditor((uint)flags, url, ref logicalView, docCaption, Node.ProjectMgr, Node.ID, docDataExisting, sp, out windowFrame);

          }
        }

        // S_FALSE and OLE_E_PROMPTSAVECANCELLED count as non-errors. Any other failure is thrown
        // as a COMException and handled in the catch block. The shell's result code is not passed
        // on, so these paths return S_OK.
        if (altHr != ((int)VSConstants.S_OK) && altHr != ((int)VSConstants.S_FALSE) && altHr != ((int)VSConstants.OLE_E_PROMPTSAVECANCELLED))
        {
          ErrorHandler.ThrowOnFailure(altHr);
        }
        if (windowFrame != null)
        {
          object pvar;
          if (newFile)
          {
            // For a new file, the frame's document data is fetched so its untitled path can be set
            // to the document's full path.
            ErrorHandler.ThrowOnFailure(windowFrame.GetProperty(-4004, out pvar));
            IVsPersistDocData persistDocData = (IVsPersistDocData)pvar;

            ErrorHandler.ThrowOnFailure(persistDocData.SetUntitledDocPath(url));
          }
          pvar = null;
          // The property value arrives as a boxed int and is stored on the node as its document
          // cookie.
          ErrorHandler.ThrowOnFailure(windowFrame.GetProperty(-4000, out pvar));
          // When a document is opened, and limited UI mode is in effect, then there is independent doc data
          // for the command UI context version of the open. This is why it is safe to modify the document
          // cookie on this path (because this is specific to the context, not the hierarchy).
          Node.DocCookie = (uint)((int)pvar);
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
          // WindowFrameShowAction.DoNotShow -> do nothing, simply leave it to the shell how to display the window
        }
      }
      catch (COMException e)
      {
        // Any COM failure in the try block, including those raised by ThrowOnFailure, becomes the
        // return code, and the frame is passed to CloseWindowFrame.
        hr = e.ErrorCode;
        CloseWindowFrame(ref windowFrame);
      }
      return hr;
    }
  }
}
