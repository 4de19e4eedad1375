/*
 * Acts as a script file node in a Visual Studio database project hierarchy, extending the managed
 * package framework's FileNode. It customizes renaming (in-place label edits and Save As), icons,
 * the F1 help context, deletion rules and the properties object, and routes run, run-on and cancel
 * commands to the package's database project services. A label edit flows from SetEditLabel into
 * RenameFileDocument and then into either RenameFileNode or RenameCaseOnlyChange, with file-change
 * notifications and MSBuild evaluation suspended around the work and restored in finally blocks.
 * Run uses the default database reference under the project's database references node and falls
 * back to the Run On dialog when there is none; both paths end in ExecuteScript with the caller's
 * file names.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using VSConstants = Microsoft.VisualStudio.VSConstants;
using ErrorHandler = Microsoft.VisualStudio.ErrorHandler;
using VsMenus = Microsoft.VisualStudio.Shell.VsMenus;
using PackageUtilities = Microsoft.VisualStudio.Shell.PackageUtilities;
using IServiceProvider = System.IServiceProvider;
using OleConstants = Microsoft.VisualStudio.OLE.Interop.Constants;
using VsCommands2K = Microsoft.VisualStudio.VSConstants.VSStd2KCmdID;
using VsCommands97 = Microsoft.VisualStudio.VSConstants.VSStd97CmdID;

using Oracle.VsDevTools;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Project;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// File node for project items, adding rename, Save As, icon, help-context and script-run
  /// behavior on top of the framework FileNode.
  /// </summary>
  internal class OracleVsDBProjFile : Microsoft.VisualStudio.Project.FileNode
  {
    #region ctor
    internal OracleVsDBProjFile(ProjectNode root, ProjectElement e)
      : base(root, e)
    {
    }
    #endregion

    #region overridden methods
    /// <summary>
    /// Context menu id for the node, chosen from the host version string held by the package.
    /// </summary>
    public override int MenuCommandId
    {
      get 
      {
        // Kept when the version string is null or empty, has only one character, does not start
        // with '1', or has a second character other than '1' or '2'.
        int CmDefault = 4176;
        string VersionStr = OracleUILGlobal.VSGPkg.VisualStudioVersion;
        if ((VersionStr != null) && (VersionStr.Length > 0))
        {
          char firstChar = VersionStr[0];
          if (firstChar == '1')
          { //10.0, 11.0, 12.0
            if (VersionStr.Length > 1)
            {
              char secondChar = VersionStr[1];
              // Examples: "12.0" gives '1' then '2', so the id is 4197; "10.0" has '0' second and
              // "15.0" has '5' second, so both keep 4176; "9.0" fails the first check and keeps
              // 4176.
              if ((secondChar == '1') || (secondChar == '2')) //11.0 or 12.0
              {
                CmDefault = 4197;
              }
            }
          }
        }
        return CmDefault; 
      }
    }

    /// <summary>
    /// Builds the new full path from the directory of relativePath plus the label. Returns S_FALSE
    /// when the names match exactly and throws when the target exists or is too long; otherwise it
    /// delegates to RenameFileDocument. The result is S_FALSE when the node ID changed during the
    /// rename and S_OK otherwise.
    /// </summary>
    protected internal override int SetEditLabel(string label, string relativePath)
    {
      int returnValue = VSConstants.S_OK;
      uint oldId = this.ID;
      string basePath = Path.GetDirectoryName(relativePath);

      if (!Path.IsPathRooted(relativePath))
      {
        // A relative path is resolved against the project file's folder, e.g. project C:\P\p.proj
        // and relativePath "Scripts\a.sql" give basePath C:\P\Scripts.
        basePath = Path.Combine(Path.GetDirectoryName(this.ProjectMgr.BaseURI.Uri.LocalPath), basePath);
      }
      string newFileName = Path.Combine(basePath, label);
      // When IsSamePath matches but the ordinal comparison below differs, only the case changed,
      // and the rename continues without the existence and length checks.
      if (NativeMethods.IsSamePath(newFileName, this.Url))
      {
        // This is really a no-op since the names are the same
        if (String.Compare(newFileName, this.Url, StringComparison.Ordinal) == 0)
        {
          return VSConstants.S_FALSE;
        }
      }
      else
      {
        // Validate file name. Will throw if file already exist.
        if (this.IsFileOnDisk(newFileName))
        {
          // If the renamed file already exists and it is not simply a rename of the file changing the case then it is an error (because we don't overwrite).
          // If Url is not on disk then no need to check for file existence and the existing file will be overwritten because it belongs to another existing node

		  if ((this.IsFileOnDisk(this.Url) ||
               (String.Compare(Path.GetFileName(newFileName), Path.GetFileName(this.Url), StringComparison.Ordinal) != 0)))
		  {
              // Throws if the target exists and either the current file is also on disk or the
              // bare file names differ ordinally; a missing source with an identically named
              // target is let through.
              throw new System.InvalidOperationException(String.Format(CultureInfo.CurrentCulture, SR.GetString(SR.FileCannotBeRenamedToAnExistingFile, CultureInfo.CurrentUICulture), label));
          }
        }
        // Rejects targets longer than MAX_PATH before any state is changed.
        if (newFileName.Length > NativeMethods.MAX_PATH)
        {
          throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, SR.GetString(SR.PathTooLong, CultureInfo.CurrentUICulture), label));
        }
      }
      string oldName = this.Url;

      // The Include value is captured before renaming so it can be restored on a declined rename
      // or passed to failure recovery.
      string oldInclude = this.ItemNode.GetMetadata(ProjectFileConstants.Include);

      try
      {
        // A false result means the rename was declined (no running document table, document owned
        // by another hierarchy, or tracker veto), so the item's Include is put back and its
        // properties refreshed.
        if (!RenameFileDocument(oldName, newFileName))
        {
          this.ItemNode.Rename(oldInclude);
          this.ItemNode.RefreshProperties();
        }

        if (this is DependentFileNode)
        {
          // Dependent nodes make their parent re-query its items so the tree reflects the renamed
          // child.
          this.OnInvalidateItems(this.Parent);
        }
      }
      catch (Exception e)
      {
        Trace.WriteLine("Exception : " + e.Message);
        // Recovery receives the new name and the old Include before the exception is rethrown to
        // the caller.
        this.RecoverFromRenameFailure(newFileName, oldInclude);
        returnValue = Marshal.GetHRForException(e);
        throw;
      }
      if (returnValue == VSConstants.S_OK || returnValue == VSConstants.S_FALSE ||
          returnValue == VSConstants.OLE_E_PROMPTSAVECANCELLED) //this is the only one we need to recall
      {
        // The node's ID is compared with the one captured at entry; a different ID yields S_FALSE
        // instead of S_OK.
        if (oldId != this.ID)
        {
          return VSConstants.S_FALSE;
        }
        return VSConstants.S_OK;
      }
      return returnValue;
    }

    /// <summary>
    /// Opens a specific file in an editor and renames it also on the hierarchy.
    /// </summary>
    /// <param name="oldName">Old name of the file.</param>
    /// <param name="newName">New name of the file.</param>
    /// <returns>true if the file name was successfully changed and the file reopened, false otherwise.</returns>
    internal bool RenameFileDocument(string oldName, string newName)
    {
      // Without the running document table the method returns false, and SetEditLabel then
      // restores the old Include.
      IVsRunningDocumentTable rdt = this.GetService(typeof(IVsRunningDocumentTable)) as IVsRunningDocumentTable;

      if (rdt == null)
      {
        return false;
      }

      IntPtr docData = IntPtr.Zero;
      IVsHierarchy ivsHier = null;
      uint itemId;
      uint cookie;

      // File-change notifications for the new path are suspended here and resumed in the outer
      // finally, whichever way the method exits.
      Microsoft.VisualStudio.Project.SuspendFileChanges fileChange = new Microsoft.VisualStudio.Project.SuspendFileChanges(this.ProjectMgr.Site, newName);

      fileChange.Suspend();

      try
      {
        VSRENAMEFILEFLAGS renameflags = VSRENAMEFILEFLAGS.VSRENAMEFILEFLAGS_NoFlags;

        try
        {
          // MSBuild is suspended for the whole rename and resumed in the inner finally, which
          // re-evaluates the project file target named by ReEvaluateProjectFileTargetName.
          this.ProjectMgr.SuspendMSBuild();
          // RDT_NoLock looks the document up without taking a lock; a non-zero docData pointer is
          // released in the outer finally.
          ErrorHandler.ThrowOnFailure(rdt.FindAndLockDocument((uint)(_VSRDTFLAGS.RDT_NoLock), oldName,
            out ivsHier, out itemId, out docData, out cookie));
          
          // A document open under some other hierarchy is not renamed here; the early return still
          // runs both finally blocks but skips OnItemRenamed.
          if (ivsHier != null && !Utilities.IsSameComObject(ivsHier, this.ProjectMgr))
          {
            return false;
          }

          if (!this.ProjectMgr.Tracker.CanRenameItem(oldName, newName, renameflags))
          {
            return false;
          }

          // The file on disk is moved unless the old file is missing and the new one already
          // exists.
          if (IsFileOnDisk(oldName) || !IsFileOnDisk(newName))
          {
            RenameInStorage(oldName, newName);
          }

          string newCaption = Path.GetFileName(newName);

          DocumentManager.UpdateCaption(this.ProjectMgr.Site, newCaption, docData);
          
          bool sameFileName = NativeMethods.IsSamePath(oldName, newName);

          // We want to allow case-insensitive renames (i.e. a rename of "Foo.cs" to "foo.cs"), so when comparing files we should ignore whether there
          // were any failures due to the fact that the destinination file name is the same as the source file name
          if (!sameFileName)
          {
            // If the project file cannot be edited, the rename aborts with an exception carrying
            // OLE_E_PROMPTSAVECANCELLED.
            if (!this.ProjectMgr.QueryEditProjectFile(false))
            {
              throw Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
            }

			      // The current flags are saved and tracker events are switched off while the node
			      // is rebuilt, then restored in finally, so the tracker is told of the rename
			      // only once, through OnItemRenamed.
			      ProjectNode.EventTriggering EventTriggeringFlag = this.ProjectMgr.EventTriggeringFlag;
      			this.ProjectMgr.EventTriggeringFlag |= ProjectNode.EventTriggering.DoNotTriggerTrackerEvents;
      			try
      			{
              this.RenameFileNode(oldName, newName);
            }
      			finally
      			{
        			this.ProjectMgr.EventTriggeringFlag = EventTriggeringFlag;
    			}
          }
          else
          {
            // Paths that IsSamePath treats as equal only need the Include text and caption
            // updated, so the node is kept rather than rebuilt.
            RenameCaseOnlyChange(newCaption);
          }
        }
        finally
        {
          this.ProjectMgr.ResumeMSBuild(ProjectMgr.ReEvaluateProjectFileTargetName);
        }
        // Reached only after the whole rename succeeds and MSBuild has been resumed; early returns
        // and exceptions skip this notification.
        this.ProjectMgr.Tracker.OnItemRenamed(oldName, newName, renameflags);
      }
      finally
      {
        fileChange.Resume();
        if (docData != IntPtr.Zero)
          Marshal.Release(docData);
      }

      return true;
    }

    /// <summary>
    /// Passes the current parent's ID so the renamed node stays in the same folder.
    /// </summary>
    private FileNode RenameFileNode(string oldFileName, string newFileName)
    {
      return RenameFileNode(oldFileName, newFileName, this.Parent.ID);
    }

    /// <summary>
    /// newFileName is a bare file name (the caption), not a path.
    /// </summary>
    private void RenameCaseOnlyChange(string newFileName)
    {
      //Rename the node
      string oldRelPath = this.ItemNode.Item.EvaluatedInclude;

      // If the Include is just the file name (ignoring case) it is replaced whole; otherwise its
      // folder part is kept, e.g. "Scripts\Foo.sql" renamed to "foo.sql" becomes
      // "Scripts\foo.sql".
      if (String.Compare(oldRelPath, newFileName, StringComparison.OrdinalIgnoreCase) == 0)
      {
        this.ItemNode.Item.Xml.Include = newFileName;
      }
      else
      {
        string oldRelPathFolder = Path.GetDirectoryName(oldRelPath);
        this.ItemNode.Item.Xml.Include = Path.Combine(oldRelPathFolder, newFileName);
      }

      this.ItemNode.RefreshProperties();

      ReDraw(UIHierarchyElement.Caption);

      // Child nodes are renamed along with this one, then the property browser is refreshed; a
      // missing UI shell throws.
      this.RenameChildNodes(this);
      IVsUIShell shell = this.ProjectMgr.Site.GetService(typeof(SVsUIShell)) as IVsUIShell;
      if (null == shell)
      {
        throw new InvalidOperationException();
      }

      ErrorHandler.ThrowOnFailure(shell.RefreshPropertyBrowser(0));
      
      //Select the new node in the hierarchy
      IVsUIHierarchyWindow w = UIHierarchyUtilities.GetUIHierarchyWindow(this.ProjectMgr.Site, HierarchyNode.SolutionExplorer);

      // When a Solution Explorer window exists, the node is expanded and added to the selection.
      if (w != null)
      {
        ErrorHandler.ThrowOnFailure(w.ExpandItem((IVsUIHierarchy)this.ProjectMgr, this.ID, EXPANDFLAGS.EXPF_AddSelectItem));
      }
    }

    /// <summary>
    /// Gets properties of the hierarchyitem
    /// </summary>
    public override object GetProperty(int propId)
    {
      // For the user-context property, a single context object stored on the project hierarchy is
      // created lazily. On each call it is cleared of subcontexts and attributes and given one F1
      // lookup keyword. Every other property id goes to the base class.
      if (propId == (int)__VSHPROPID.VSHPROPID_UserContext)
      {
        if ((this.ProjectMgr as OracleVsDBProjHierarchy).UserContext == null)
        {
          (this.ProjectMgr as OracleVsDBProjHierarchy).UserContext = Oracle.VsDevTools.DDEX.OracleProviderUtilities.VSGPkg.ServiceProvider.CreateEmptyUserContext();
        }
        (this.ProjectMgr as OracleVsDBProjHierarchy).UserContext.RemoveAllSubcontext();
        (this.ProjectMgr as OracleVsDBProjHierarchy).UserContext.RemoveAttribute(null, null);
        (this.ProjectMgr as OracleVsDBProjHierarchy).UserContext.AddAttribute(VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1, "keyword", "Oracle.ODT.VSDevTools.ORADBPROJ.FILENODE");

        return (this.ProjectMgr as OracleVsDBProjHierarchy).UserContext;
      }
      return base.GetProperty(propId);
    }

    /// <summary>
    /// Returns the small image of the FileNode.
    /// </summary>
    public override object GetIconHandle(bool open)
    {
      // -1 marks "no custom icon chosen", which sends the call to the base class.
      int imageIndex = -1;
      try
      {
        // Serves only as an existence probe: if the attributes cannot be read, the catch assigns
        // the missing-file image. An existing ".sql" file gets IMG_FILE, and any other existing
        // file keeps the base icon.
        System.IO.File.GetAttributes(Url);
        if (Url.EndsWith(".sql", StringComparison.CurrentCultureIgnoreCase))
        {
          imageIndex = (int)OracleDBImageIIndex.IMG_FILE;
        }
      }
      catch
      {
        imageIndex = (int)OracleDBImageIIndex.IMG_FILEM;
      }

      if (-1 == imageIndex)
      {
        return base.GetIconHandle(open);
      }
      // The chosen index is resolved through the image handler held by the project hierarchy.
      return (this.ProjectMgr as OracleVsDBProjHierarchy).DBImageHandler.GetIconHandle(imageIndex);
    }

    protected internal override DocumentManager GetDocumentManager()
    {
        // Each call returns a new document manager bound to this node.
        return new OracleVSDBFileDocumentManager(this);
    }

    /// <summary>
    /// Only remove-from-project and delete-from-storage can be allowed, and then only if the
    /// project permits deleting items; every other operation is refused.
    /// </summary>
    protected override bool CanDeleteItem(__VSDELETEITEMOPERATION deleteOperation)
    {
      if(deleteOperation == __VSDELETEITEMOPERATION.DELITEMOP_RemoveFromProject ||
        deleteOperation == __VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage)
      {
        return this.ProjectMgr.CanProjectDeleteItems;
      }
      else
      {
        return false;
      }
    }
    #endregion

    #region overridden properties

    /// <summary>
    /// Returns properties that can be modified in the properties browser.
    /// </summary>
    /// <returns>An instance of a NodeProperties or a derived class</returns>
    protected override NodeProperties CreatePropertiesObject()
    {
      // The properties browser shows a DBFileNodeProperties object for this node instead of the
      // default file properties.
      return new DBFileNodeProperties(this);
    }
    #endregion

    #region Connection/Source/Target
    #region ODTCommand

    /// <summary>
    /// Command ids within the data command group; ExecuteODTCommand and QueryStatusOnNode both use
    /// them.
    /// </summary>
    private const VsCommands2K CmdIdDBRun = (VsCommands2K)12313;
    private const VsCommands2K CmdIdDBRunOn = (VsCommands2K)12314;

    /// <summary>
    /// Execute on Node
    /// </summary>
    internal int ExecuteODTCommand(string strFileNames, Guid guidCmdGroup, uint cmd, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
    {
      // Dispatches by command group and id. Unmatched commands are ignored, and S_OK is returned
      // in every case.
      if (guidCmdGroup == OracleEXTVs.guidDataCmdId)
      {
          VsCommands2K Cmd = (VsCommands2K)cmd;
          switch (Cmd)
          {
            case CmdIdDBRun:
              {
                this.OnCmdRun(strFileNames);
                break;
              }
            case CmdIdDBRunOn:
              {
                this.OnCmdRunOn(strFileNames);
                break;
              }
            default:
              {
                break;
              }
          }
      }
      else if (guidCmdGroup == OracleRESSat.guidCmdSet)
      {
        switch (cmd)
        {
          case (uint)OracleRESSat.cmdidCancelRun:
            OracleUILGlobal.VSGPkg.DBProjectServices.CancelScriptRun();
            break;
        }
      }

      return VSConstants.S_OK;
    }

    /// <summary>
    /// Querystatus on Node
    /// </summary>
    protected override int QueryStatusOnNode(Guid guidCmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result)
    {
      // Cut, Copy, Paste, Open and Open With are always reported as supported and enabled.
      if (guidCmdGroup == VsMenus.guidStandardCommandSet97)
      {
        VsCommands97 nCmd = (VsCommands97)cmd;
        switch(nCmd)
        {
          case VsCommands97.Cut:
          case VsCommands97.Copy:
          case VsCommands97.Paste:
          case VsCommands97.OpenWith:
          case VsCommands97.Open:
            {
              result |= QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
              return VSConstants.S_OK;
            }
        }
      }
      else if(guidCmdGroup == OracleEXTVs.guidDataCmdId)
      {
        // Run and Run On are enabled only while no script is running; below, Cancel uses the
        // inverse rule, so only one side is enabled at a time.
        bool bIsRunning = false;
        OracleUILGlobal.VSGPkg.DBProjectServices.IsScriptRunning(out bIsRunning);

        VsCommands2K Cmd = (VsCommands2K)cmd;
        switch (Cmd)
        {
          case CmdIdDBRun:
            {
              result |= bIsRunning ? QueryStatusResult.SUPPORTED : QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
              return VSConstants.S_OK;
            }
          case CmdIdDBRunOn:
            {
              result |= bIsRunning ? QueryStatusResult.SUPPORTED : QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
              return VSConstants.S_OK;
            }
        }
      }
      else if (guidCmdGroup == OracleRESSat.guidCmdSet)
      {
        bool bIsRunning = false;
        OracleUILDBProjectServices dbProjSvrs = OracleUILGlobal.VSGPkg.DBProjectServices;
        dbProjSvrs.IsScriptRunning(out bIsRunning);

        switch (cmd)
        {
          case (uint)OracleRESSat.cmdidCancelRun:
            result |= bIsRunning ? QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED : QueryStatusResult.SUPPORTED;
            return VSConstants.S_OK;
          }
      }
      // Commands not matched above keep the base framework's status handling.
      return base.QueryStatusOnNode(guidCmdGroup, cmd, pCmdText, ref result);;
    }

    /// <summary>
    /// Executes Run Command on the current node
    /// </summary>
    /// <returns>S_OK if command executed normally, appropriate error code otherwise.</returns>
    /// <remarks>Based on <seealso cref="OracleVsDBProjDBRefs.GetDefDBRef"/>, either Run or RunOn is invoked.</remarks>
    internal int OnCmdRun(string strFileNames)
    {
      // Locates the database references node by name under the project; if it is absent the method
      // returns E_UNEXPECTED.
      int hr = 0;
      HierarchyNode pNode = null;
      OracleVsDBProjDBRefs pNodeDBRefs = null;

      pNode = this.ProjectMgr.FindChild(OracleVSDBHelper.DatabaseReferences);
      if (pNode == null)
      {
          return VSConstants.E_UNEXPECTED;//Database Reference node is missing... ??
      }

      pNodeDBRefs = pNode as OracleVsDBProjDBRefs;
      OracleVsDBProjDBRef defDBRef = null;
      defDBRef = pNodeDBRefs.GetDefDBRef();

      // With no default reference the user picks a target through the Run On dialog instead.
      if (defDBRef == null)
      {
        // If there is not any default db ref then call OnCmdRunOn
        return this.OnCmdRunOn(strFileNames);
      }

      hr = this.OnCmdRun(defDBRef, strFileNames);
      return hr;
    }
    
    /// <summary>
    /// Executes Run On Command on the current node
    /// </summary>
    /// <returns>Returns the result of the operation as code</returns>
    internal int OnCmdRunOn(string strFileNames)
    {
      HierarchyNode pNodeDBRefs = null;
      OracleVsDBProjDBRefs pProjDBRefs = null;

      pNodeDBRefs = this.ProjectMgr.FindChild(OracleVSDBHelper.DatabaseReferences);
      if (pNodeDBRefs == null)
      {
          return VSConstants.E_UNEXPECTED;//Database Reference node is missing... ??
      }
      pProjDBRefs = (OracleVsDBProjDBRefs)pNodeDBRefs;

      string bsTargetDB = string.Empty;
      string bsTargetDBs = string.Empty;
      string bsDefTargetDBName = string.Empty;
      string bsDefTargetDBConStr = string.Empty;
      OracleVsDBProjDBRef connDBRef = (OracleVsDBProjDBRef)null;
      // Walks the reference children and builds two newline-terminated lists in matching order.
      // For example, references A (default), B and C give names "B\nC\n", connection strings
      // "connB\nconnC\n" and default name "A". The default is passed separately and kept out of
      // the lists.
      pNodeDBRefs = pProjDBRefs.FirstChild;
      while (null != pNodeDBRefs)
      {
        connDBRef = (OracleVsDBProjDBRef)pNodeDBRefs;

        if (connDBRef.GetIsDefault())
        {
          bsDefTargetDBName = connDBRef.Caption;
          bsDefTargetDBConStr = (connDBRef.NodeProperties as DBRefNodeProperties).ConnectionString;
          pNodeDBRefs = pNodeDBRefs.NextSibling; // Don't want Default add; it's always on top...
        }
        else
        {
          string bsTmp = connDBRef.Caption;
          string bsTmp2 = bsTmp;
          bsTargetDB = bsTargetDB + bsTmp2 + "\n";

          bsTmp = (connDBRef.NodeProperties as DBRefNodeProperties).ConnectionString;
          bsTmp2 = bsTmp;
          bsTargetDBs = bsTargetDBs + bsTmp2 + "\n";

          pNodeDBRefs = pNodeDBRefs.NextSibling;
        }
      }

      OracleUILDBProjectServices dbProjSvrs =
        OracleUILGlobal.VSGPkg.DBProjectServices;
      if (dbProjSvrs == null)
      {
        return VSConstants.E_UNEXPECTED;
      }

      string bsSelectedDbName = string.Empty;
      string bsSelectedDbConStr = string.Empty;
      string bsSelectedSchema = string.Empty;
      uint uiIsPredefinedDbSelected = 0;
      dbProjSvrs.LaunchRunOnDialog(bsTargetDB, bsTargetDBs, bsDefTargetDBName,
        bsDefTargetDBConStr, out bsSelectedDbName, out bsSelectedDbConStr, out bsSelectedSchema,
        out uiIsPredefinedDbSelected);

      // When the dialog returns neither a name nor a connection string, it is treated as cancelled
      // and S_OK is returned without running anything.
      if(string.IsNullOrEmpty(bsSelectedDbConStr) && string.IsNullOrEmpty(bsSelectedDbName))
      {
        return VSConstants.S_OK;
      }
      
      string strDBConStr = string.Empty;
      // A value of 1 means a project reference was picked. It is found by the path formed from the
      // references node caption, a backslash and the name (e.g. "Refs\B"), and its stored
      // connection string is used; otherwise the dialog's connection string is used.
      if(1 == uiIsPredefinedDbSelected)
      {
        pNodeDBRefs = pProjDBRefs.FindChild(pProjDBRefs.Caption + @"\" + bsSelectedDbName);
        connDBRef = (OracleVsDBProjDBRef)pNodeDBRefs;
        strDBConStr = (connDBRef.NodeProperties as DBRefNodeProperties).ConnectionString;
      }
      else
      {
        strDBConStr = bsSelectedDbConStr;
      }
      
      // The services object is fetched again and null-checked before the script is executed.
      dbProjSvrs = OracleUILGlobal.VSGPkg.DBProjectServices;
      if (dbProjSvrs == null)
      {
        return VSConstants.E_UNEXPECTED;
      }

      // Update Confignuration combobox
      this.OnPropertyChanged(this, -2005, 0);
      
      string bsUserIDPwd = string.Empty; // NULL: ask password from user
      dbProjSvrs.ExecuteScript(bsSelectedDbName,
        strDBConStr, bsSelectedSchema, strFileNames, bsUserIDPwd,
        false);

      // Returns 0, the same value as S_OK.
      return 0;
    }

    /// <summary>
    /// Validates the new path, then works out the target folder. A change of directory outside the
    /// project folder is rejected. Otherwise the new parent is chosen: the current parent for the
    /// same directory, the project root for the project folder, or else the folder node found or
    /// created for that directory. The file is then re-added and the editor reopened.
    /// </summary>
    protected override int AfterSaveItemAs(IntPtr docData, string newFilePath)
    {
        if (String.IsNullOrEmpty(newFilePath))
        {
            throw new ArgumentException(SR.GetString(SR.ParameterCannotBeNullOrEmpty, CultureInfo.CurrentUICulture), "newFilePath");
        }

        int returnValue = VSConstants.S_OK;
        newFilePath.Trim();
        string newPath = Path.GetDirectoryName(newFilePath);
        Uri uri = new Uri(newPath);
        string oldPath = uri.LocalPath;
        oldPath = oldPath.TrimEnd(Path.DirectorySeparatorChar);
        string oldFilePath = new Uri(Path.GetDirectoryName(this.GetMkDocument())).LocalPath;
        oldFilePath = oldFilePath.TrimEnd(Path.DirectorySeparatorChar);
        string linkedFileMessage = String.Empty;
        // oldPath here holds the directory of the new path, and oldFilePath the directory of the
        // current document.
        bool samePath = NativeMethods.IsSamePath(oldPath, oldFilePath);
        bool sameFilePath = NativeMethods.IsSamePath(newFilePath, this.Url);

        string oldProjectPath = new Uri(this.ProjectMgr.ProjectFolder).LocalPath;
        oldProjectPath = oldProjectPath.TrimEnd(Path.DirectorySeparatorChar);

        // The target directory counts as outside the project when it does not contain the project
        // folder text, e.g. project C:\P with target C:\Other throws, while C:\P\Sub continues.
        if (!samePath && oldPath.IndexOf(oldProjectPath, StringComparison.OrdinalIgnoreCase) == -1)
        {
            linkedFileMessage = SR.GetString(SR.LinkedItemsAreNotSupported, CultureInfo.CurrentUICulture);
            linkedFileMessage = String.Format(CultureInfo.CurrentCulture, linkedFileMessage, Path.GetFileNameWithoutExtension(newFilePath));
            throw new InvalidOperationException(linkedFileMessage);
        }

        HierarchyNode child = null;

        // if oldPath and newPath are the same, we are just performing a rename, so we want to use the same parent
        if (samePath)
        {
            child = this.Parent;
        }
        // If OldPath is ProjectPath, we want to add the new file to the root
        else if (NativeMethods.IsSamePath(oldPath, oldProjectPath))
        {
            child = this.ProjectMgr;
        }
        else
        {
            child = this.ProjectMgr.FindChild(newPath);
            // A node found at the target directory that is a file rather than a folder means a
            // name clash, so Save As is refused.
            if (child != null && child is FileNode)
            {
                linkedFileMessage = String.Format(CultureInfo.CurrentCulture, SR.GetString(SR.FileAlreadyExistsAndCannotBeRenamed, CultureInfo.CurrentUICulture), Path.GetFileNameWithoutExtension(newFilePath));
                throw new InvalidOperationException(linkedFileMessage);
            }
        }

        if (null == child)
        {
            // New folder added from the "save as ..." dialog.

            string relativePath = PackageUtilities.GetPathDistance(this.ProjectMgr.BaseURI.Uri, uri);
            // A directory that is not yet in the tree is turned into folder nodes along its path
            // relative to the project base URI.
            child = this.ProjectMgr.CreateFolderNodes(relativePath);
        }

        // File-change notifications are suspended for the old file, taken from the Include
        // relative to the project folder, while the hierarchy is updated.
        string oldName = this.ItemNode.GetMetadata(ProjectFileConstants.Include);
        string oldFile = Path.Combine(this.ProjectMgr.ProjectFolder, oldName);

        Microsoft.VisualStudio.Project.SuspendFileChanges fileChange = new Microsoft.VisualStudio.Project.SuspendFileChanges(this.ProjectMgr.Site, oldFile);

        fileChange.Suspend();

        try
        {
            //if the parentodes are not the same we proceed 
            if (!sameFilePath || this.Parent.ID != child.ID)
            {
                //Use AddItemToHierarchyOnSaveAs() to add the file to the correct folder
                //This maintains tree integrity without recreating the entire tree 
                String[] temp_newNames = new String[1];
                temp_newNames[0] = newFilePath;
                VSADDRESULT[] result = new VSADDRESULT[1];
                // Adds the saved file into the chosen parent as an open-file operation; a failing
                // HRESULT becomes an exception handled below.
                ErrorHandler.ThrowOnFailure((this.ProjectMgr as OracleVsDBProjHierarchy).AddItemToHierarchyOnSaveAs(child.ID, (uint)VSADDITEMOPERATION.VSADDITEMOP_OPENFILE, temp_newNames, result));
                // The old parent re-queries its items so the tree reflects the move.
                this.OnInvalidateItems(this.Parent);
            }
        }
        catch (Exception e)
        {
            Trace.WriteLine("Exception : " + e.Message);
            // Recovery receives the new path and the old Include before the exception is rethrown.
            this.RecoverFromRenameFailure(newFilePath, oldName);
            throw e;
        }
        finally
        {
            fileChange.Resume();

            // Whenever the full path changed, even after an exception, the old window is closed
            // and the new file is opened if the hierarchy contains it.
            if (!sameFilePath)
            {
                CloseDocumentWindow(this);

                OpenFileInEditor(newFilePath);
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Opens the file only if FindChild locates a node for the full path, using the empty logical
    /// view GUID for the default view, and shows any returned frame.
    /// </summary>
    private void OpenFileInEditor(string fileName)
    {
        if (!String.IsNullOrEmpty(fileName))
        {
            // Check if the file is already in the project
            // There is the assumption here is that the solution explorer is showing the files so the full path is constructed
            // propertly based on containment by the hierarchy
            HierarchyNode node = this.ProjectMgr.FindChild(fileName);
            if (node != null)
            {
                IVsWindowFrame windowFrame;
                Guid logicalView = Guid.Empty;
                ErrorHandler.ThrowOnFailure(this.ProjectMgr.OpenItem(node.ID, ref logicalView, IntPtr.Zero, out windowFrame));
                if (windowFrame != null)
                {
                    ErrorHandler.ThrowOnFailure(windowFrame.Show());
                }
            }
        }
    }

    /// <summary>
    /// Executes Run Command on the current node
    /// </summary>
    /// <returns>Returns the result of the operation as code</returns>
    internal int OnCmdRun(OracleVsDBProjDBRef pNodeDBRef, string strFileNames)
    {
      // Only references whose item type GUID is the virtual-folder GUID are accepted; any other
      // node returns E_FAIL.
      if (VSConstants.GUID_ItemType_VirtualFolder != pNodeDBRef.ItemTypeGuid)
      {
        return VSConstants.E_FAIL;
      }

      string bsDBConStr = (pNodeDBRef.NodeProperties as DBRefNodeProperties).ConnectionString;

      OracleUILDBProjectServices dbProjSvrs = OracleUILGlobal.VSGPkg.DBProjectServices;
      if (dbProjSvrs == null)
      {
        return VSConstants.E_UNEXPECTED;
      }

      // Update Confignuration combobox
      this.OnPropertyChanged(this, -2005, 0);

      // Runs the files against the reference, using its caption as the database name, its
      // connection string and an empty credential string.
      dbProjSvrs.ExecuteScript(pNodeDBRef.Caption,
        bsDBConStr, bsDBConStr, strFileNames, string.Empty, false);

      return VSConstants.S_OK;
    }

  };
}
#endregion
#endregion
