/*
 * Implements the Visual Studio project node for a database script project, built on the managed
 * project framework's ProjectNode. Creating a project from a template marks it as new and creates
 * a fixed folder tree on disk. Reload then offers to add a first database reference and builds the
 * reference nodes from MSBuild items. Add-item calls record whether items are new or existing,
 * which later decides whether overwrite prompts appear. Drag events share the drop type cached by
 * DragEnter, a delete confirmation sets a cancel flag that DeleteItem reads afterward, and the
 * editor mapping for .sql files is cached from a per-user registry value.
 */
namespace Oracle.VsDevTools
{
  using System;
  using System.Text;
  using System.Collections;
  using System.Collections.Generic;
  using System.IO;
  using System.Windows.Forms;
  using System.Runtime.InteropServices;
  using Microsoft.Build.Evaluation;
  using Microsoft.VisualStudio;
  using Microsoft.VisualStudio.Shell;
  using Microsoft.VisualStudio.OLE.Interop;
  using Microsoft.VisualStudio.Data.Interop;
  using Microsoft.VisualStudio.Data.Services;
  using Microsoft.VisualStudio.Shell.Interop;
  using Microsoft.VisualStudio.Package;
  using Microsoft.VisualStudio.Project;
  using Microsoft.VisualStudio.Project.Automation;
  using Microsoft.Win32;
  using Oracle.VsDevTools.DDEX;
  using Oracle.VsDevTools.DDEX2;
  using Oracle.VsDevTools.DDEX_Interface;
  using Oracle.VsDevTools.SchemaCompare.UserInterface;
  using IDataObject = Microsoft.VisualStudio.OLE.Interop.IDataObject;
  using OracleDSRefConstants = Oracle.VsDevTools.DDEX.OracleDSRefConstants;
  using OracleProviderUtilities = Oracle.VsDevTools.DDEX.OracleProviderUtilities;

  /// <summary>
  /// The project node class, which also answers the shell's editor-mapping queries and
  /// delete-message callbacks. Many members cast ProjectMgr back to this type to reach the flags it
  /// keeps, such as AddItemType and CancelIsPressed.
  /// </summary>
  [Guid("770E43D8-9AED-4ABD-B93A-D19FE0F13792")]
  internal class OracleVsDBProjHierarchy : ProjectNode,
    IVsProjectSpecificEditorMap2,
    IVsProjectSpecificEditorMap,
    IOracleDBProjectHierachy,
    IVsHierarchyDeleteHandler2
  {
    #region Fields

    /// <summary>
    /// Precise type of a connection node.
    /// </summary>
    private const Int32 m_PT_CONNECTION = 100;

    /// <summary>
    /// Command id in the data command group that both ExecCommandOnNode and QueryStatusOnNode
    /// handle as add new item; it opens the add-item dialog in new-item mode.
    /// </summary>
    private const int m_CMDID_ADDNEWITEM = 12348;
    /// <summary>
    /// Together with the next id, matched by IsODTCommand in the data command group; these commands
    /// are routed to the first selected file node rather than to the base class.
    /// </summary>
    private const uint m_CMDID_VIEWCODE = 12313;
    private const uint m_CMDID_VIEWDESIGNER = 12314;
    /// <summary>
    /// Matched by IsODTCommand only when it arrives in the package's own command set, not in the
    /// data command group.
    /// </summary>
    private const uint m_CMDID_VIEWDBPROJDES = 88;
    /// <summary>
    /// Standard-97 command id for which QueryStatusOnNode returns S_OK and leaves the incoming
    /// status unchanged, instead of deferring to the base class.
    /// </summary>
    private const int m_CMDID_KEEPSTATUS = 882;
    /// <summary>
    /// Bit tested in the drag key state; Shift alone, or no modifier at all, yields a move for
    /// project-item and storage drops.
    /// </summary>
    private const uint m_MK_SHIFT = 4;
    /// <summary>
    /// Bit tested in the drag key state; Control alone yields a copy, and Control together with
    /// Shift yields no effect from this class.
    /// </summary>
    private const uint m_MK_CONTROL = 8;
    /// <summary>
    /// Clipboard format id of a shell file-drop list; ProcessSelectionDataObjectForDBRefNodes tries
    /// it last, after both project-item formats return an empty list.
    /// </summary>
    private const ushort m_CF_HDROP = 15;

    /// <summary>
    /// Caching flag for the editor map; InitProjectSpecificEditorMap sets it, and
    /// SetSpecificEditorProperty clears it so the next initialization rereads the registry.
    /// </summary>
    internal bool ms_fProjectSpecificEditorMapInitialized;
    /// <summary>
    /// Cached setting for .sql documents; it is true unless the registry holds zero, and
    /// GetSpecificEditorProperty reports it as 1 for true and -1 for false.
    /// </summary>
    internal bool ms_vbSqlUseGlobalEditorByDefault;
    /// <summary>
    /// Backing store for DBImageHandler, created on first access.
    /// </summary>
    private ImageHandler m_DBimageHandler;
    /// <summary>
    /// Oracle drop data type.
    /// </summary>
    private OracleVSDBHelper.OracleDropDataType m_ddt;
    /// <summary>
    /// Set by InitializeForOuter when the project is created from a template; Reload checks it to
    /// decide whether to offer the add-database-reference dialog.
    /// </summary>
    private bool m_isNewfile;
    /// <summary>
    /// Reset to 0 by the constructor and by both delete-message callbacks.
    /// </summary>
    internal int m_iDeleteItemApplyToAll;
    /// <summary>
    /// Written by AddItemToHierarchy before the dialog opens; CanOverwriteExistingItem reads it, so
    /// adding existing items never overwrites a file that is already in the project.
    /// </summary>
    internal HierarchyAddType AddItemType;
    /// <summary>
    /// Set by ShowSpecificDeleteRemoveMessage when the user does not confirm a removal; DeleteItem
    /// then returns S_OK without removing anything.
    /// </summary>
    private bool m_CancelIsPressed;
    /// <summary>
    /// F1 help context, created lazily by GetProperty and reused on every later request.
    /// </summary>
    internal IVsUserContext UserContext;

    #endregion Fields

    #region OracleVsDBProjHierarchy

    internal OracleVsDBProjHierarchy()
      : base()
    {
      // Lets the base class offer delete and remove on this project's items.
      CanProjectDeleteItems = true;
      m_iDeleteItemApplyToAll = 0;
      UserContext = null;
    }

    #endregion OracleVsDBProjHierarchy

    #region Properties

    internal bool CancelIsPressed
    {
      get { return m_CancelIsPressed; }
    }

    public override Guid ProjectGuid
    {
      get { return typeof(OracleVsDBProjFactory).GUID; }
    }

    public override string ProjectType
    {
      get { return OracleSVCRes.GetString(OracleRESStr.DbProjProjectType); }
    }

    /// <summary>
    /// Helps determine which command list (project menu, item menu, etc) to show
    /// when right-clicking on the project node.  This number is also passed to
    /// ExecCommand, so the commands on the project node need to be set accordingly.
    /// This is one of the properties of the project node that can be aggregated.
    /// </summary>
    public override int MenuCommandId
    {
      get
      {
        // Default menu id. It changes only when the reported Visual Studio version string starts
        // with '1' and its second character is '1' or '2'.
        int id = 4180; //Project menu
        string strVsVersion = OracleUILGlobal.VSGPkg.VisualStudioVersion;
        if (strVsVersion != null && strVsVersion.Length > 0)
        {
          // Worked examples: "12.0" gives '1' then '2', so 4201; "10.0" gives '1' then '0', so
          // 4180; "9.0" fails the first test, so 4180.
          char version = strVsVersion[0];
          if (version == '1' && strVsVersion.Length > 1)
          {
            char subversion = strVsVersion[1];
            if (subversion == '1' || subversion == '2')
            {
              id = 4201; //Project menu
            }
          }
        }
        return id;
      }
    }

    #endregion Properties

    #region Override methods from ProjectNode

    /// <summary>
    /// Deletes an item from the project.
    /// </summary>
    /// <param name="delItemOp">Flags whose values take the form of the__VSDELETEITEMOPERATION enumeration.</param>
    /// <param name="itemId">Item identifier for the item being deleted.</param>
    /// <returns>S_OK if delete successful.</returns>
    public override int DeleteItem(uint delItemOp, uint itemId)
    {
      // The selection pseudo-id names no single node, so it is rejected; this method works on one
      // concrete item id.
      if (VSConstants.VSITEMID_SELECTION == itemId)
        return VSConstants.E_INVALIDARG;

      OracleVsDBProjHierarchy projMgr = this.ProjectMgr as OracleVsDBProjHierarchy;
      // Set when the user cancelled the custom removal prompt; returning S_OK here reports success
      // without touching the item.
      if (projMgr.CancelIsPressed)
        return VSConstants.S_OK;

      // Any other operation code is accepted as a no-op, so only the two known operations reach
      // the removal below.
      if (delItemOp != (uint)__VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage &&
         delItemOp != (uint)__VSDELETEITEMOPERATION.DELITEMOP_RemoveFromProject)
        return VSConstants.S_OK;

      HierarchyNode node = ProjectMgr.NodeFromItemId(itemId);
      if (null != node)
      {
        // The DeleteFromStorage bit makes Remove also delete the file on disk; RemoveFromProject
        // alone only detaches the node from the project.
        node.Remove(((__VSDELETEITEMOPERATION)delItemOp & __VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage) != 0);
      }
      else
        return VSConstants.E_FAIL;

      return VSConstants.S_OK;
    }

    /// <summary>
    /// This is the imagehandler for the project.
    /// </summary>
    internal ImageHandler DBImageHandler
    {
      get
      {
        // The bitmap strip is loaded by its manifest resource name from the assembly that defines
        // ProjectNode and is kept for the life of the node.
        if (m_DBimageHandler == null)
        {
          m_DBimageHandler = new ImageHandler(
            typeof(ProjectNode).Assembly.GetManifestResourceStream(
            "Oracle.VsDevTools.src.OracleVsObjects.OracleDBProject.Resources.OracleVsDBProjNodeIcons.bmp"));
        }
        return m_DBimageHandler;
      }
    }

    protected override NodeProperties CreatePropertiesObject()
    {
      DBProjNodeProperties properties = new DBProjNodeProperties(this);
      return properties;
    }

    public override object GetAutomationObject()
    {
      return new OracleVsDBOAProject(this);
    }

    public override object GetIconHandle(bool open)
    {
      // Image 0 of the strip serves both the expanded and the collapsed state, so the open
      // argument is ignored.
      int imageindex = 0;
      return (this.ProjectMgr as OracleVsDBProjHierarchy).DBImageHandler.GetIconHandle(imageindex);
    }

    /// <summary>
    /// Get the index into the list of icons that is held by the hierarchy.
    /// </summary>
    public override int ImageIndex
    {
      // The project node reports no index into the hierarchy image list; its icon comes from
      // GetIconHandle instead.
      get { return -1; }
    }

    /// <summary>
    /// Prompts user to select items to add.
    /// </summary>
    /// <param name="itemIdLoc">Identifier of the project node we are adding items to.</param>
    /// <param name="op">A VSADDITEMOPERATION flags that determines what operation to add.</param>
    /// <param name="itemName">String name of the item to be added.</param>
    /// <param name="filesToOpen">Number of files added.</param>
    /// <param name="files">Double-null terminated array of files to be added to the project.</param>
    /// <param name="dlgOwner">Handle of the dialog that is opened to search a file path.</param>
    /// <param name="result">An array of VSADDRESULT value, which represent the result of the add items.</param>
    /// <returns>S_OK if succeeded</returns>
    public override int AddItem(uint itemIdLoc, VSADDITEMOPERATION op, string itemName, uint filesToOpen, string[] files, IntPtr dlgOwner, VSADDRESULT[] result)
    {
      // Forwards with the DoOpen flag and no specific editor or view, so a single added file opens
      // in its default editor.
      Guid emptyGuid = Guid.Empty;
      return AddItemWithSpecific(itemIdLoc, op, itemName, filesToOpen, files,
            dlgOwner, (uint)__VSSPECIFICEDITORFLAGS.VSSPECIFICEDITOR_DoOpen,
            ref emptyGuid, null, ref emptyGuid, result);
    }

    protected override int AddItemToHierarchy(HierarchyAddType addType)
    {
      IVsAddProjectItemDlg addItemDialog;
      string strFilter = String.Empty;
      int iDontShowAgain;
      uint flags;

      // The project manager serves as the IVsProject3 that the dialog adds items to; the dialog
      // starts in the project file's folder.
      IVsProject3 project = this.ProjectMgr;
      string strDirectory = Path.GetDirectoryName(this.ProjectMgr.BaseURI.Uri.LocalPath);
      Guid T_GUIDEmpty = this.ProjectMgr.ProjectGuid;

      //Get a reference to the IVsAddProjectItemDlg
      addItemDialog = this.GetService(typeof(IVsAddProjectItemDlg)) as IVsAddProjectItemDlg;

      // The new-item mode suggests a template name, while the existing-item mode allows several
      // files at once and a remembered filter; the chosen mode is stored before the dialog runs.
      if (addType == HierarchyAddType.AddNewItem)
      {
        flags = (uint)(__VSADDITEMFLAGS.VSADDITEM_AddNewItems | __VSADDITEMFLAGS.VSADDITEM_SuggestTemplateName |
                       __VSADDITEMFLAGS.VSADDITEM_AllowHiddenTreeView);
        (this.ProjectMgr as OracleVsDBProjHierarchy).AddItemType = HierarchyAddType.AddNewItem;
      }
      else //addexistingitems
      {
        flags = (uint)(__VSADDITEMFLAGS.VSADDITEM_AddExistingItems | __VSADDITEMFLAGS.VSADDITEM_AllowMultiSelect |
                       __VSADDITEMFLAGS.VSADDITEM_AllowStickyFilter);
        (this.ProjectMgr as OracleVsDBProjHierarchy).AddItemType = HierarchyAddType.AddExistingItem;
      }

      try
      {
        // ThrowOnFailure turns a failing HRESULT from the dialog into an exception, so failures
        // other than an ArgumentException propagate to the caller.
        ErrorHandler.ThrowOnFailure(addItemDialog.AddProjectItemDlg(this.ID, ref T_GUIDEmpty, project, flags,
          OracleSVCRes.GetString(OracleRESStr.DbProjAddItemTemplatesEntry),
          OracleSVCRes.GetString(OracleRESStr.DbProjSqlItemType),
          ref strDirectory, ref strFilter, out iDontShowAgain));
      }
      catch (System.ArgumentException) // Invalid folder path caught
      {
        // An invalid folder path surfaces as ArgumentException and is reported as a cancelled
        // prompt instead of an error.
        return VSConstants.OLE_E_PROMPTSAVECANCELLED;
      }
      return VSConstants.S_OK;
    }

    /// <summary>
    /// Initializes the outer project.
    /// </summary>
    /// <param name="filename">Item filename.</param>
    /// <param name="location">Item location (URI).</param>
    /// <param name="name">Item name.</param>
    /// <param name="flags">Creation flags defined by the CreateProjectFlags enum.</param>
    /// <param name="iid">Id of the interface that the caller wants returned.</param>
    /// <param name="projectPointer">Reference to a pointer that receives the interface.</param>
    /// <param name="canceled">Flag that the operation was canceled.</param>
    public override int InitializeForOuter(string filename, string location, string name, uint flags, ref Guid iid, out IntPtr projectPointer, out int canceled)
    {
      // The CPF_CLONEFILE bit marks creation from a template; an existing project being opened
      // skips the folder setup entirely.
      if (((uint)__VSCREATEPROJFLAGS.CPF_CLONEFILE & flags) != 0)
      {
        //This is a new file.
        m_isNewfile = true;

        string strDir = location;
        strDir = strDir.Trim();
        // Ensures a trailing separator before the names are appended: "C:\Work\Db" becomes
        // "C:\Work\Db\", while "C:\Work\Db\" or "C:\Work\Db/" is left as is.
        if (!strDir.EndsWith("\\") && !strDir.EndsWith("/"))
          strDir += "\\";

        //Create the default folders by default.

        OracleUILHelper.CreateDirectory(strDir + "AQ");
        OracleUILHelper.CreateDirectory(strDir + "AQ" + "\\" + "Queue Tables");
        OracleUILHelper.CreateDirectory(strDir + "AQ" + "\\" + "Queues");
        OracleUILHelper.CreateDirectory(strDir + "Functions");
        OracleUILHelper.CreateDirectory(strDir + "Packages");
        OracleUILHelper.CreateDirectory(strDir + "Procedures");
        OracleUILHelper.CreateDirectory(strDir + "Scripts");
        OracleUILHelper.CreateDirectory(strDir + "Security");
        OracleUILHelper.CreateDirectory(strDir + "Security" + "\\" + "Permissions");
        OracleUILHelper.CreateDirectory(strDir + "Security" + "\\" + "Roles");
        OracleUILHelper.CreateDirectory(strDir + "Security" + "\\" + "Users");
        OracleUILHelper.CreateDirectory(strDir + "Sequences");
        OracleUILHelper.CreateDirectory(strDir + "Synonyms");
        OracleUILHelper.CreateDirectory(strDir + "Tables");
        OracleUILHelper.CreateDirectory(strDir + "Tables" + "\\" + "Triggers");
        OracleUILHelper.CreateDirectory(strDir + "User Defined Types");
        OracleUILHelper.CreateDirectory(strDir + "User Defined Types" + "\\" + "Nested Tables");
        OracleUILHelper.CreateDirectory(strDir + "User Defined Types" + "\\" + "Objects");
        OracleUILHelper.CreateDirectory(strDir + "User Defined Types" + "\\" + "VARRAYs");
        OracleUILHelper.CreateDirectory(strDir + "Views");
        OracleUILHelper.CreateDirectory(strDir + "Views" + "\\" + "Triggers");
        OracleUILHelper.CreateDirectory(strDir + "XML Schemas");
        OracleUILHelper.CreateDirectory(strDir + "Pluggable Databases");
      }

      // The base initialization runs after the folders exist, and its HRESULT, pointer and cancel
      // flag are returned unchanged.
      int hr = base.InitializeForOuter(filename, location, name, flags, ref iid, out projectPointer, out canceled);
      return hr;
    }

    /// <summary>
    /// Asks the user if it is ok to overwrite a files.
    /// </summary>
    /// <param name="originalFileName">Original file name.</param>
    /// <param name="computedNewFileName">New file name.</param>
    /// <returns>E_INVALIDARG if the file name is not valid, S_OK if the existing item should be overwritten, S_FALSE if it should be kept.</returns>
    protected override int CanOverwriteExistingItem(string originalFileName, string computedNewFileName)
    {
      // Both names are required; either one null or empty yields E_INVALIDARG before any prompt is
      // shown.
      if (string.IsNullOrEmpty(originalFileName) || string.IsNullOrEmpty(computedNewFileName))
      {
        return VSConstants.E_INVALIDARG;
      }

      OracleVsDBProjHierarchy projMgr = this.ProjectMgr as OracleVsDBProjHierarchy;
      // When existing items are being added, the item already in the project is kept without
      // asking, and the S_FALSE makes AddItemWithSpecific stop with a cancel result.
      if (projMgr.AddItemType == HierarchyAddType.AddExistingItem)
        return VSConstants.S_FALSE;

      DialogResult result = OracleUILGlobal.VSGPkg.ShowMessageBox(
        OracleSVCRes.GetString(OracleRESStr.DbProjProjectType),
        string.Format(OracleSVCRes.GetString(OracleRESStr.DbProjReplaceFile), computedNewFileName),
        MessageBoxIcon.Exclamation, MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button1);

      // No and Cancel are treated alike, both keeping the existing item; only Yes allows the
      // overwrite.
      if (result != DialogResult.Yes)
        return VSConstants.S_FALSE;

      return VSConstants.S_OK;
    }

    protected override void WalkSourceProjectAndAdd(IVsHierarchy sourceHierarchy, uint itemId, HierarchyNode targetNode, bool addSiblings)
    {
      // One object slot is reused for three different property reads: the browse object, the first
      // child and the next sibling.
      object isLink = null;
      HierarchyNode currentTarget = targetNode;
      if (itemId != VSConstants.VSITEMID_NIL)
      {
        string sourceMoniker;

        //Get source URL.
        ErrorHandler.ThrowOnFailure(((IVsProject)sourceHierarchy).GetMkDocument(itemId, out sourceMoniker));

        // Trimming separators lets a folder moniker still yield its last segment; "C:\Src\Tables\"
        // gives "Tables", and that name is placed under the target node's base directory.
        string name = Path.GetFileName(sourceMoniker.TrimEnd('/', '\\'));
        string strNewItem = Path.Combine(GetBaseDirectoryForAddingFiles(targetNode), name);

        // E_NOTIMPL is passed as an accepted code, so a source item without a browse object does
        // not throw and simply is not treated as a link.
        ErrorHandler.ThrowOnFailure(sourceHierarchy.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_BrowseObject, out isLink), VSConstants.E_NOTIMPL);
        VSLangProj.FileProperties fileProperties = isLink as VSLangProj.FileProperties;
        // Only items whose file properties report a link are copied here, with overwrite set to
        // true, so a file already at the target path is replaced.
        if (fileProperties != null && fileProperties.IsLink)
        {
          //Note: File.Copy and Clone will throw an exception if the target file exists. Overwrite it.
          File.Copy(sourceMoniker, strNewItem, true);
        }

        // The node for this item becomes the parent under which its own children are attached.
        currentTarget = AddNodeIfTargetExistInStorage(targetNode, name, strNewItem);

        // Process Children
        isLink = null;
        ErrorHandler.ThrowOnFailure(sourceHierarchy.GetProperty(itemId, (int)__VSHPROPID.VSHPROPID_FirstVisibleChild, out isLink));
        // The item id comes back boxed as an int, so it is unboxed as int and then converted;
        // VSITEMID_NIL arrives as -1 and becomes 0xFFFFFFFF, which ends the recursion on the next
        // call.
        uint nextChild = (uint)(int)isLink;
        // Children are walked with addSiblings true, so the whole subtree under this item is
        // copied.
        WalkSourceProjectAndAdd(sourceHierarchy, nextChild, currentTarget, true);

        // Process sibblings
        if (addSiblings)
        {
          //Process Siblings.
          nextChild = itemId;
          isLink = null;

          ErrorHandler.ThrowOnFailure(sourceHierarchy.GetProperty(nextChild, (int)__VSHPROPID.VSHPROPID_NextVisibleSibling, out isLink));
          nextChild = (uint)(int)isLink;
          // Siblings attach to the original targetNode, not to currentTarget, so they stay at the
          // same level as this item.
          WalkSourceProjectAndAdd(sourceHierarchy, nextChild, targetNode, true);
        }
      }
    }

    public override int AddItemWithSpecific(uint itemIdLoc, VSADDITEMOPERATION op, string itemName, uint filesToOpen, string[] files, IntPtr dlgOwner, uint editorFlags, ref Guid editorType, string physicalView, ref Guid logicalView, VSADDRESULT[] result)
    {
      // Only result[0] is ever written, and one status is reported for the whole batch, yet an
      // empty result array is still rejected.
      if (files == null || result == null || files.Length == 0 || result.Length == 0)
      {
        return VSConstants.E_INVALIDARG;
      }

      //Find the direct parent for this file.
      HierarchyNode targetFolder = NodeFromItemId(itemIdLoc);
      if (targetFolder == null)
      {
        return VSConstants.E_INVALIDARG;
      }

      // Climbs to the nearest container; a file node is accepted only when file nodes may have
      // children, so a file in a folder normally resolves to that folder.
      while (!(targetFolder is ProjectNode) &&
            !(targetFolder is FolderNode) &&
            !(CanFileNodesHaveChilds && targetFolder is FileNode))
      {
        targetFolder = targetFolder.Parent;
      }

      switch (op)
      {
        case VSADDITEMOPERATION.VSADDITEMOP_LINKTOFILE:
          // Linking to a file is not supported and throws, rather than returning an HRESULT.
          throw new NotImplementedException("VSADDITEMOP_LINKTOFILE");

        case VSADDITEMOPERATION.VSADDITEMOP_RUNWIZARD:
          // The wizard receives the first entry of files as its path, and its outcome goes
          // straight into result[0].
          result[0] = this.RunWizard(targetFolder, itemName, files[0], dlgOwner);
          return VSConstants.S_OK;

        default: // add new file and clone existing file
          // Holds the target paths in order of success; the open step reads it, and its length
          // equals files.Length.
          string[] fileNames = new string[files.Length];
          VSQUERYADDFILEFLAGS[] queryFileFlags = GetQueryAddFileFlags(files);

          // Find the main project directory
          string baseDir = this.GetBaseDirectoryForAddingFiles(targetFolder);

          if (string.IsNullOrEmpty(baseDir))
          {
            return VSConstants.E_FAIL;
          }

          List<string> fileNamesToAddRelative = new List<string>();

          // Get the base name of all the files
          for (int i = 0; i < files.Length; i++)
          {
            string fileNameToAdd = string.Empty;
            string srcFilePath = files[i];

            // Cloning names the target after itemName, while opening names it after the source
            // file; with base "C:\Db\Tables\" and itemName "Emp.sql" the clone target is
            // "C:\Db\Tables\Emp.sql". Any other operation leaves an empty string.
            switch (op)
            {
              case VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE:
                string fileName1 = Path.GetFileName(itemName);
                fileNameToAdd = Path.Combine(baseDir, fileName1);
                break;
              case VSADDITEMOPERATION.VSADDITEMOP_OPENFILE:
                string fileName2 = Path.GetFileName(srcFilePath);
                fileNameToAdd = Path.Combine(baseDir, fileName2);
                break;
            }

            fileNamesToAddRelative.Add(fileNameToAdd);
          }

          // The tracker can refuse the whole batch, for example through source control, before any
          // file is written.
          if (!Tracker.CanAddItems(fileNamesToAddRelative.ToArray(), queryFileFlags))
          {
            return VSConstants.E_FAIL;
          }

          // If the project file cannot be edited, the cancel HRESULT is thrown as an exception,
          // not returned.
          if (!ProjectMgr.QueryEditProjectFile(false))
          {
            throw Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
          }

          //Add all files to the project.
          int actualFilesAdded = 0;
          List<string> filesAddedToHierarchy = new List<string>();
          for (int cnt = 0; cnt < fileNamesToAddRelative.Count; cnt++)
          {
            bool fOverwrite = false;
            string currFileNameToAddRel = fileNamesToAddRelative[cnt];
            string currFileNameToAddAbs = files[cnt];
            // Reset at the start of each pass, so an exception partway through leaves Failure as
            // the reported result.
            result[0] = VSADDRESULT.ADDRESULT_Failure;

            //Find the node just before this one.
            HierarchyNode nodeToAdd = FindChild(currFileNameToAddRel);
            if (nodeToAdd != null)
            {
              int hr = CanOverwriteExistingItem(currFileNameToAddAbs, currFileNameToAddRel);
              if (hr == VSConstants.S_FALSE)
              {
                result[0] = VSADDRESULT.ADDRESULT_Cancel;
                return hr;
              }
              else if (hr == VSConstants.S_OK)
              {
                fOverwrite = true;
              }
              else
              {
                return hr;
              }
            }

            // When the source already is the target, nothing is copied and only the hierarchy is
            // updated.
            if (!Microsoft.VisualStudio.Project.NativeMethods.IsSamePath(currFileNameToAddAbs, currFileNameToAddRel))
            {
              //Don't overwrite file in case we haven't explicitly notified we want to overwrite it.
              if (!fOverwrite && File.Exists(currFileNameToAddRel))
              {
                // Ask the user if we should overwrite or not.
                DialogResult dlgresult = OracleUILGlobal.VSGPkg.ShowMessageBox(
                  OracleSVCRes.GetString(OracleRESStr.DbProjProjectType),
                  string.Format(OracleSVCRes.GetString(OracleRESStr.DbProjReplaceFile), currFileNameToAddRel),
                  MessageBoxIcon.Exclamation, MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button1);

                if (dlgresult != DialogResult.Yes)
                {
                  result[0] = VSADDRESULT.ADDRESULT_Cancel;
                  return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_CANCELED;
                }
              }

              // Cloning expands a template into the target, while any other operation copies the
              // source URL to the target path.
              if (op == VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE)
              {
                AddFileFromTemplate(currFileNameToAddAbs, currFileNameToAddRel);
              }
              else
              {
                Microsoft.VisualStudio.Shell.PackageUtilities.CopyUrlToLocal(new Uri(currFileNameToAddAbs), currFileNameToAddRel);
              }
            }

            // An overwritten item keeps its existing node; only new paths are queued for node
            // creation below.
            if (fOverwrite)
            {
              OverwriteExistingItem(nodeToAdd);
            }
            else
            {
              filesAddedToHierarchy.Add(currFileNameToAddRel);
            }

            result[0] = VSADDRESULT.ADDRESULT_Success;
            fileNames[actualFilesAdded++] = currFileNameToAddRel;
          }

          // Marked as failure while nodes are created, so an exception during hierarchy insertion
          // leaves Failure reported.
          result[0] = VSADDRESULT.ADDRESULT_Failure;

          //Add new files to the project hierarchy.
          foreach (string fileNameToAddRel in filesAddedToHierarchy)
          {
            this.AddNewFileNodeToHierarchy(targetFolder, fileNameToAddRel);
          }

          result[0] = VSADDRESULT.ADDRESULT_Success;

          // If we have actually added any items...
          if (actualFilesAdded > 0)
          {
            // A single notification for the folder is raised after all nodes are added, and only
            // when at least one file was processed.
            targetFolder.OnItemsAppended(targetFolder);
          }

          //Open file if the flag VSSPECIFICEDITOR_DoOpen is set.
          if (fileNames.Length == 1)
          {
            bool fOpenFile = (editorFlags & (uint)__VSSPECIFICEDITORFLAGS.VSSPECIFICEDITOR_DoOpen) != 0;
            if (fOpenFile && (fileNames.Length <= filesToOpen))
            {
              for (int i = 0; i < filesToOpen; i++)
              {
                if (!String.IsNullOrEmpty(fileNames[i]))
                {
                  string fileName = fileNames[i];
                  HierarchyNode child = FindChild(fileName);
                  if (null != child)
                  {
                    IntPtr docDataExisting = IntPtr.Zero;
                    // A no-lock lookup in the running document table picks up document data that
                    // is already open, and that data is handed to the open call.
                    IVsRunningDocumentTable rdt = GetService(typeof(IVsRunningDocumentTable)) as IVsRunningDocumentTable;

                    if (rdt != null)
                    {
                      IVsHierarchy hierarchy;
                      uint itemid;
                      uint uiVsDocCookie;

                      ErrorHandler.ThrowOnFailure(rdt.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_NoLock,
                            fileName, out hierarchy, out itemid, out docDataExisting, out uiVsDocCookie));
                    }

                    IVsWindowFrame windowFrame;
                    // An empty editor type opens the primary logical view with the default editor;
                    // otherwise the caller's editor, physical view and logical view are used.
                    if (editorType == Guid.Empty)
                    {
                      Guid viewGuid = Guid.Empty; //LOGVIEWID_Primary
                      ErrorHandler.ThrowOnFailure(OpenItem(child.ID, ref viewGuid, docDataExisting, out windowFrame));
                    }
                    else
                    {
                      ErrorHandler.ThrowOnFailure(OpenItemWithSpecific(child.ID, editorFlags, ref editorType, physicalView,
                          ref logicalView, docDataExisting, out windowFrame));
                    }

                    if (windowFrame != null)
                    {
                      ErrorHandler.ThrowOnFailure(windowFrame.Show());
                    }
                  }
                }
              }
            }
          }
          break;
      }

      return VSConstants.S_OK;
    }

    /// <summary>
    /// Registers files that a Save As already wrote to disk. Unlike AddItemWithSpecific, it neither
    /// prompts nor copies; it only creates or refreshes nodes.
    /// </summary>
    internal int AddItemToHierarchyOnSaveAs(uint targetContainerId, uint filesToOpen, string[] files,
            VSADDRESULT[] result)
    {
      if (files == null || result == null || files.Length == 0 || result.Length == 0)
      {
        return VSConstants.E_INVALIDARG;
      }

      //Find the direct parent for this file.
      HierarchyNode targetFolder = this.ProjectMgr.NodeFromItemId(targetContainerId);
      if (targetFolder == null)
      {
        return VSConstants.E_INVALIDARG;
      }

      // Unlike AddItemWithSpecific, only project or folder nodes can be the target; a file node
      // always resolves to its container.
      while (!(targetFolder is ProjectNode) &&
             !(targetFolder is FolderNode))
      {
        targetFolder = targetFolder.Parent;
      }

      string[] fileNames = new string[files.Length];
      VSQUERYADDFILEFLAGS[] queryFileFlags = GetQueryAddFileFlags(files);

      // Find the main project directory
      string baseDir = this.ProjectMgr.GetBaseDirectoryForAddingFiles(targetFolder);

      if (String.IsNullOrEmpty(baseDir))
      {
        return VSConstants.E_FAIL;
      }

      List<string> fileNamesToAddRelative = new List<string>();

      // Get the base name of all the files
      for (int i = 0; i < files.Length; i++)
      {
        string fileNameToAdd = String.Empty;
        string srcFilePath = files[i];

        // Each target is named after its source file within the base directory, for example
        // "C:\Out\a.sql" with base "C:\Db\Views\" gives "C:\Db\Views\a.sql".
        string fileName1 = Path.GetFileName(srcFilePath);
        fileNameToAdd = Path.Combine(baseDir, fileName1);

        fileNamesToAddRelative.Add(fileNameToAdd);
      }


      if (!ProjectMgr.Tracker.CanAddItems(fileNamesToAddRelative.ToArray(), queryFileFlags))
      {
        return VSConstants.E_FAIL;
      }

      if (!ProjectMgr.QueryEditProjectFile(false))
      {
        throw Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
      }

      // Add all files to the project.
      int actualFilesAdded = 0;

      for (int cnt = 0; cnt < fileNamesToAddRelative.Count; cnt++)
      {
        bool fOverwrite = false;
        string currFileNameToAddRel = fileNamesToAddRelative[cnt];

        result[0] = VSADDRESULT.ADDRESULT_Failure;

        //Find the node just before this one.
        HierarchyNode nodeToAdd = this.ProjectMgr.FindChild(currFileNameToAddRel);

        // A node that already exists is overwritten without asking, because the file on disk was
        // already saved by the caller.
        if (nodeToAdd != null)
          fOverwrite = true;

        if (fOverwrite)
        {
          OverwriteExistingItem(nodeToAdd);
        }
        else
        {
          AddNewFileNodeToHierarchy(targetFolder, currFileNameToAddRel);
        }

        result[0] = VSADDRESULT.ADDRESULT_Success;
        fileNames[actualFilesAdded++] = currFileNameToAddRel;
      }

      // If we have actually added any items...
      if (actualFilesAdded > 0)
      {
        targetFolder.OnItemsAppended(targetFolder);
      }

      return VSConstants.S_OK;
    }

    /// <summary>
    /// Builds the project.
    /// </summary>
    /// <param name="config">The requested configuration.</param>
    /// <returns></returns>
    public override MSBuildResult Build(uint vsopts, string config, IVsOutputWindowPane output, string target)
    {
      // Building is a no-op; every configuration and target reports success without running
      // MSBuild.
      return MSBuildResult.Successful;
    }

    /// <summary>
    /// Create a file node based on an msbuild item.
    /// </summary>
    /// <param name="item">Project item.</param>
    /// <returns></returns>
    public override FileNode CreateFileNode(ProjectElement item)
    {
      // When the file exists, its attributes are reset to Normal, which clears read-only, and its
      // write time is refreshed before the node is created.
      string strItemFullPath = item.GetFullPathForElement();
      if (File.Exists(strItemFullPath))
      {
        FileInfo file = new FileInfo(strItemFullPath);
        file.Attributes = FileAttributes.Normal;
        File.SetLastWriteTime(strItemFullPath, DateTime.UtcNow);
      }

      // Every file item becomes the project's own file node type, which other members test for
      // with is and as.
      return new OracleVsDBProjFile(this, item);
    }

    /// <summary>
    /// Create a folder node based on a msbuild item.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    protected internal override FolderNode CreateFolderNode(string path, ProjectElement element)
    {
      return new OracleVsDBProjFolder(this, path, element);
    }

    /// <summary>
    /// Create a node for the reference node.
    /// </summary>
    /// <returns></returns>
    protected override ReferenceContainerNode CreateReferenceContainerNode()
    {
      // Returning null gives the project no References container.
      return null;
    }

    /// <summary>
    /// Create a DBRefs node based on the msbuild item.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    protected OracleVsDBProjDBRefs CreateDBRefsNode(ProjectElement item, string strPath)
    {
      return new OracleVsDBProjDBRefs(this, strPath, item);
    }

    /// <summary>
    /// Create a DBRef node based on the msbuild item.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    protected OracleVsDBProjDBRef CreateDBRefNode(ProjectElement item, string strPath)
    {
      return new OracleVsDBProjDBRef(this, strPath, item);
    }

    /// <summary>
    /// Processes the DBRefs nodes from the msbuild project and create the nodes.
    /// </summary>
    protected void ProcessDBRefs()
    {
      // Only the first DBRefs item is used; any further ones are ignored.
      ICollection<ProjectItem> alProjectItems = this.ProjectMgr.BuildProject.GetItems("DBRefs");
      ProjectElement item = null;
      string strItemPath = null;
      foreach (ProjectItem projectItem in alProjectItems)
      {
        strItemPath = projectItem.EvaluatedInclude;
        item = new ProjectElement(this, projectItem, true);
        break;
      }
      // The container node is added even when the project file has no DBRefs item, in which case
      // its element and path are null.
      AddChild(CreateDBRefsNode(item, strItemPath));
    }

    /// <summary>
    /// Filter out the item types that should not be parsed from the xml project file as items,
    /// they should be parsed as special items.
    /// </summary>
    /// <param name="itemType"></param>
    /// <returns></returns>
    protected override bool FilterItemTypeToBeAddedToHierarchy(string itemType)
    {
      // Returning true keeps Folder, DBRef and DBRefs items out of the generic item pass; the two
      // reference types are built by ProcessDBRefs and ProcessDBRef instead. The comparison
      // ignores case.
      if (string.Compare(itemType, "Folder", System.StringComparison.OrdinalIgnoreCase) == 0
        || string.Compare(itemType, "DBRef", System.StringComparison.OrdinalIgnoreCase) == 0
        || string.Compare(itemType, "DBRefs", System.StringComparison.OrdinalIgnoreCase) == 0)
        return true;

      return false;
    }

    /// <summary>
    /// Processes the DBRef nodes from the msbuild project and create the nodes.
    /// </summary>
    protected void ProcessDBRef()
    {
      // Finds the container that ProcessDBRefs added, so this method must run after it.
      HierarchyNode DBRefsParentNode = (HierarchyNode)ProjectMgr.FindChild("Database References");

      bool fIsFirstDBRef = true;
      ProjectElement item = null;
      ICollection<ProjectItem> msbuildItems = this.ProjectMgr.BuildProject.GetItems("DBRef");
      string strDBRefName;
      HierarchyNode DBRefNode;
      foreach (ProjectItem document in msbuildItems)
      {
        strDBRefName = document.EvaluatedInclude;
        item = new ProjectElement(this, document, false);

        DBRefNode = CreateDBRefNode(item, strDBRefName);
        // IsDefault metadata matching "true" in any case marks the reference as default. More than
        // one item can be marked, since each match is applied.
        if (document.GetMetadataValue("IsDefault").ToLower().Equals("true"))
        {
          (DBRefNode as OracleVsDBProjDBRef).SetIsDefault(true);
          fIsFirstDBRef = false;
        }
        DBRefsParentNode.AddChild(DBRefNode);
      }
      // With no item marked, the last reference added becomes the default; for DBRef items A, B
      // and C without IsDefault, C is chosen.
      if (fIsFirstDBRef && DBRefsParentNode.LastChild != null)
      {
        (DBRefsParentNode.LastChild as OracleVsDBProjDBRef).SetIsDefault(true);
      }
    }

    /// <summary>
    /// Reload the project from the file system.
    /// </summary>
    protected override void Reload()
    {
      // A project file that lacks ProductVersion receives fixed ProductVersion and ProjectGuid
      // values before the base reload evaluates it.
      if (String.IsNullOrEmpty(ProjectMgr.BuildProject.GetPropertyValue("ProductVersion")))
      {
        ProjectMgr.BuildProject.SetProperty("ProductVersion", "12.1.0.2");
        ProjectMgr.BuildProject.SetProperty("ProjectGuid", "218574D1-FF94-4b95-8577-A6D58C11C315");
      }
      // The base reload builds the normal file and folder nodes; the reference items are handled
      // afterward by the calls at the end.
      base.Reload();

      OracleUILDBProjectServices projectServices = OracleUILGlobal.VSGPkg.DBProjectServices;
      string connectString = String.Empty;
      string dbrefName = String.Empty;
      string dbrefConnstr = String.Empty;

      if (m_isNewfile)
      {
        // A new project offers the add-reference dialog once; an empty returned name means no
        // reference was chosen and nothing is added.
        projectServices.LaunchAddDatabaseReferenceDialog(1, connectString, dbrefName, out dbrefName, out dbrefConnstr);
        if (dbrefName.Length > 0)
        {
          // Includes carry a trailing backslash; a reference named "Dev" becomes the DBRef include
          // "Database References\Dev\" and is stored with its connection string and marked as the
          // default.
          this.BuildProject.AddItem("DBRefs", "Database References\\");
          ProjectItem projectItem_DbRef = this.BuildProject.AddItem("DBRef", "Database References\\" + dbrefName + "\\")[0];
          projectItem_DbRef.SetMetadataValue("ConnectionString", dbrefConnstr);
          projectItem_DbRef.SetMetadataValue("IsDefault", "true");
        }
      }

      // The container must be created before its children, because ProcessDBRef looks it up by
      // name.
      this.ProcessDBRefs();
      this.ProcessDBRef();
    }

    /// <summary>
    /// Displays a context menu.
    /// </summary>
    protected override int DisplayContextMenu(IList<HierarchyNode> selectedNodes, IntPtr pointerToVariant)
    {
      // With no selection or no point variant there is nothing to show, so the command is reported
      // as unsupported.
      if (selectedNodes == null || selectedNodes.Count == 0 || pointerToVariant == IntPtr.Zero)
        return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;

      int iMenuCommandId = 0;
      // One selected node uses its own menu id. A mixed selection that includes the project node
      // uses 4180, or 4201 when the version string's second character is '1', as in "11.0". Any
      // other mix uses 4190.
      foreach (HierarchyNode node in selectedNodes)
      {
        if (iMenuCommandId == 0)
          iMenuCommandId = node.MenuCommandId;
        else if (iMenuCommandId != node.MenuCommandId)
        {
          if (node.MenuCommandId == Microsoft.VisualStudio.Shell.VsMenus.IDM_VS_CTXT_PROJNODE)
          {
            iMenuCommandId = 4180;
            string strVsVersion = OracleUILGlobal.VSGPkg.VisualStudioVersion;
            if (strVsVersion != null && strVsVersion.Length > 0)
            {
              char version = strVsVersion[0];
              if (version == '1' && strVsVersion.Length > 1)
              {
                char subversion = strVsVersion[1];
                if (subversion == '1')
                {
                  iMenuCommandId = 4201;
                }
              }
            }
          }
          else
            iMenuCommandId = 4190;
        }
      }
      // The variant packs the screen point into 32 bits, x in the low half and y in the high half;
      // 0x00C80064 gives x = 100 and y = 200. The casts to short make halves above 32767 negative.
      object ptvariant = Marshal.GetObjectForNativeVariant(pointerToVariant);
      uint lPoints = (uint)ptvariant;
      short xLoc = (short)(lPoints & 65535);
      short yLoc = (short)((lPoints & 4294901760) / 65536);
      POINTS pts = new POINTS();
      pts.x = xLoc;
      pts.y = yLoc;
      // The chosen menu is looked up in the package's command set, not in the shell's.
      return this.ShowContextMenu(iMenuCommandId, OracleRESSat.guidCmdSet, pts);
    }

    /// <summary>
    /// Executes a command for a given node
    /// </summary>
    /// <param name="guidCmdGroup">The GUIDCmdGroup for the command</param> 
    /// <param name="cmd">The command ID</param> 
    /// <param name="nCmdexecopt">Specifies how the object should execute the command.</param> 
    /// <param name="pvaIn">Pointer to a VARIANTARG structure containing input arguments. Can be NULL.</param> 
    /// <param name="pvaOut">VARIANTARG structure to receive command output. Can be NULL.</param> 
    /// <returns>E_NOTIMPL if the command cannot be processed otherwise S_OK</returns> 
    protected override int ExecCommandOnNode(System.Guid guidCmdGroup, uint cmd, uint nCmdexecopt, System.IntPtr pvaIn, System.IntPtr pvaOut)
    {
      // Only add-new-item is taken over in the data command group; all other commands go to the
      // base handler.
      if (guidCmdGroup == OracleEXTVs.guidDataCmdId)
      {
        switch ((int)cmd)
        {
          case m_CMDID_ADDNEWITEM:
            {
              this.AddItemToHierarchy(HierarchyAddType.AddNewItem);
              return VSConstants.S_OK;
            }
        }
      }
      return base.ExecCommandOnNode(guidCmdGroup, cmd, nCmdexecopt, pvaIn, pvaOut);
    }

    /// <summary>
    /// Determines whether an object is overriden.
    /// </summary>
    /// <param name="cmdGroup">The GUID cmd group.</param>
    /// <param name="cmd">The command id.</param>
    /// <param name="pCmdText">The PWS cmd text.</param>
    /// <param name="result">The query result.</param>
    /// <returns>Returns whether an item is overriden.</returns>
    protected override int QueryStatusOnNode(System.Guid guidCmdGroup, uint cmd, System.IntPtr pCmdText, ref QueryStatusResult result)
    {
      // Clipboard and add commands in the standard set are always supported and enabled on this
      // node, whatever the selection.
      if (guidCmdGroup == Microsoft.VisualStudio.Shell.VsMenus.guidStandardCommandSet97)
      {
        VSConstants.VSStd97CmdID command = (VSConstants.VSStd97CmdID)cmd;

        switch (command)
        {
          case VSConstants.VSStd97CmdID.Copy:
          case VSConstants.VSStd97CmdID.Cut:
          case VSConstants.VSStd97CmdID.Paste:
          case VSConstants.VSStd97CmdID.AddNewItem:
          case VSConstants.VSStd97CmdID.AddExistingItem:
          case VSConstants.VSStd97CmdID.NewFolder:
            result = result | QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
            return VSConstants.S_OK;
          // For this id the caller's status is returned unchanged, which stops the base class from
          // changing it.
          case (VSConstants.VSStd97CmdID)m_CMDID_KEEPSTATUS:
            result = result;
            return VSConstants.S_OK;
          default:
            break;
        }
      }
      else if (guidCmdGroup == OracleEXTVs.guidDataCmdId)
      {
        if ((int)cmd == m_CMDID_ADDNEWITEM)
        {
          result = result | QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
          return VSConstants.S_OK;
        }
      }
      return base.QueryStatusOnNode(guidCmdGroup, cmd, pCmdText, ref result);
    }

    #endregion Override methods from ProjectNode

    #region IVsProjectSpecificEditorMap2 Members

    /// <summary>
    /// Requests whether the project wants to override the user's default editor settings.
    /// </summary>
    /// <param name="mkDocument">[in] The complete document path, including the file name.</param>
    /// <param name="propid">[in] The identifier of the project property.
    /// Valid prop IDs are values of the __VSPPROPID catalog.
    /// At the moment only one value is possible for the propId:
    /// __VSPPROPID_UseGlobalEditorByDefault = -5100.
    /// </param>
    /// <param name="result">[out] 1 indicates to always use the global editor,
    /// -1 indicates not to use the global editor.</param>
    /// <remarks>
    /// Supported property is read from registry.
    /// </remarks>
    public int GetSpecificEditorProperty(string mkDocument, int propid, out object result)
    {
      // An empty moniker throws instead of returning an HRESULT; result stays null on every early
      // return.
      result = null;
      if (string.IsNullOrEmpty(mkDocument))
      {
        throw new ArgumentException("Was null or empty", "mkDocument");
      }

      // Find the node for the document.
      uint itemid;
      // The moniker must resolve to an item in this project, and only the project's file node type
      // is answered; anything else gets E_NOTIMPL.
      ErrorHandler.ThrowOnFailure(ParseCanonicalName(mkDocument, out itemid));
      HierarchyNode node = this.ProjectMgr.NodeFromItemId(itemid);
      if (node == null || !(node is OracleVsDBProjFile))
      {
        return VSConstants.E_NOTIMPL;
      }

      //Test that this document has supported extension.
      string strExtension = mkDocument;
      // The check applies to the whole moniker: "C:\Db\Tables\Emp.sql" passes, "C:\Db\readme.txt"
      // returns E_FAIL, and a name without any dot also returns E_FAIL.
      int iIndex = strExtension.LastIndexOf('.');
      if (iIndex != -1)
      {
        strExtension.Remove(iIndex);
        if (!strExtension.EndsWith(".sql", StringComparison.CurrentCultureIgnoreCase))
        {
          return VSConstants.E_FAIL;
        }
      }
      else
      {
        return VSConstants.E_FAIL;
      }

      // Initialize ProjectSpecific EditorMap if it is not done yet
      InitProjectSpecificEditorMap();
      switch (propid)
      {
        case (int)__VSPSEPROPID.VSPSEPROPID_UseGlobalEditorByDefault:
          if (ms_vbSqlUseGlobalEditorByDefault)
          {
            result = (int)1;
          }
          else
          {
            result = -1;
          }
          break;
        default:
          // An unknown property id still returns S_OK, with E_INVALIDARG placed in result rather
          // than returned.
          result = VSConstants.E_INVALIDARG;
          break;
      }

      return VSConstants.S_OK;
    }

    /// <summary>
    /// Requests the project-specific mapping of physical view identifier to the
    /// CLSID of the editor factory to instantiate for the view.
    /// </summary>
    /// <param name="mkDocument">[in] The complete document path, including the file name.</param>
    /// <param name="pguidEditorType">[out] The editor to use.</param>
    /// <returns></returns>
    /// <remarks>
    /// Sql files use the SQL editor. Return S_OK and guid for SQL editor factory.
    /// </remarks>
    public int GetSpecificEditorType(string mkDocument, out Guid pguidEditorType)
    {
      //Test that document has supported extension.
      string strExtension = mkDocument;
      // A .sql moniker maps to the SQL editor factory; this check needs no project item, so any
      // path ending in .sql qualifies.
      int iIndex = strExtension.LastIndexOf('.');
      if (iIndex != -1)
      {
        strExtension.Remove(iIndex);
        if (strExtension.EndsWith(".sql", StringComparison.CurrentCultureIgnoreCase))
        {
          pguidEditorType = OracleRESSat.guidSqlEdtrFactory;
          return VSConstants.S_OK;
        }
      }
      //If editor type isn't set editor factory will use user's default
      //depending on what SetSpecificEditorProperty returned.
      pguidEditorType = Guid.Empty;
      return VSConstants.E_FAIL;
    }

    /// <summary>
    /// Requests the project-specific mapping of physical view identifier to the 
    /// CLSID of the language service for this document.
    /// </summary>
    /// <param name="mkDocument">[in] The complete document path, including the file name</param>
    /// <param name="pguidLanguageService">[out] The language service used for this document.</param>
    /// <returns></returns>
    public int GetSpecificLanguageService(string mkDocument, out System.Guid pguidLanguageService)
    {
      //Test that document has supported extension.
      string strExtension = mkDocument;
      // The same .sql test as GetSpecificEditorType selects the SQL language service.
      int iIndex = strExtension.LastIndexOf('.');
      if (iIndex != -1)
      {
        strExtension.Remove(iIndex);
        if (strExtension.EndsWith(".sql", StringComparison.CurrentCultureIgnoreCase))
        {
          pguidLanguageService = OracleRESSat.guidSqlLangService;
          return VSConstants.S_OK;
        }
      }
      //If correct editor type isn't set lanugage service GUID will be set by
      //editor factory depending on what GetSpecificEditorType returned.
      pguidLanguageService = Guid.Empty;
      return VSConstants.E_FAIL;
    }

    /// <summary>
    /// Sets the project-specific mapping of physical view identifier to the
    /// CLSID of the editor factory to instantiate for the view.
    /// </summary>
    /// <param name="mkDocument">[in] The complete document path, including the file name.</param>
    /// <param name="propid">[in] The identifier of the project property.
    /// Valid prop IDs are values of the __VSPPROPID catalog.
    /// At the moment only one property value is supported:
    /// __VSPPROPID_UseGlobalEditorByDefault.
    /// </param>
    /// <param name="var">[in] true indicates to always use the global editor,
    /// false indicates not to use the global editor.
    /// </param>
    /// <returns></returns>
    public int SetSpecificEditorProperty(string mkDocument, int propid, object var)
    {
      // Writes the setting under the current user's hive, so it applies per user rather than per
      // project.
      int hr = VSConstants.S_OK;
      string pUseGlobalEditorByDefaultKey = null;
      RegistryKey rootUser = Registry.CurrentUser;
      RegistryKey tempKey;
      int tempVal = 0;

      if (mkDocument == null)
      {
        return VSConstants.E_POINTER;
      }
      //Now test that this document has supported extension.
      string strExtension = mkDocument;
      int iIndex = strExtension.LastIndexOf('.');
      if (iIndex != -1)
      {
        strExtension.Remove(iIndex);
        if (!strExtension.EndsWith(".sql", StringComparison.CurrentCultureIgnoreCase))
        {
          return VSConstants.E_FAIL;
        }
      }
      else
      {
        return VSConstants.E_FAIL;
      }

      switch (propid)
      {
        case (int)__VSPSEPROPID.VSPSEPROPID_UseGlobalEditorByDefault:
          // Builds the key path from the shell's virtual registry root; only an E_FAIL from that
          // step stops the write.
          hr = GetProjectEditorsKeyString(out pUseGlobalEditorByDefaultKey);
          if (hr == VSConstants.E_FAIL)
          {
            return hr;
          }
          // CreateSubKey opens the key or creates it, so the Editors and .sql subkeys exist after
          // these calls even if the write is then rejected.
          tempKey = rootUser.CreateSubKey(pUseGlobalEditorByDefaultKey);
          tempKey = tempKey.CreateSubKey(".sql");
          // A null value is rejected with E_FAIL; any other value is unboxed as bool, and a
          // non-bool value throws InvalidCastException.
          if (var == null)
          {
            return VSConstants.E_FAIL;
          }
          else
          {
            if (!(bool)var)
            {
              tempVal = 0;
            }
            else
            {
              tempVal = 1;
            }
          }
          // Stores true as DWORD 1 and false as DWORD 0, which InitProjectSpecificEditorMap reads
          // back.
          tempKey.SetValue("UseGlobalEditorByDefault", tempVal, Microsoft.Win32.RegistryValueKind.DWord);
          // Clearing the flag forces the next initialization to reread the value just written,
          // keeping the cached setting in step with the registry.
          ms_fProjectSpecificEditorMapInitialized = false;
          InitProjectSpecificEditorMap();
          return VSConstants.S_OK;
        default:
          break;
      }
      return VSConstants.E_INVALIDARG;
    }

    #endregion IVsProjectSpecificEditorMap2 Members

    #region Helper Methods

    /// <summary>
    /// Gets a key to ProjectMapping.
    /// </summary>
    /// <returns>string value</returns>
    internal int GetProjectEditorsKeyString(out string strKey)
    {
      int hr = VSConstants.S_OK;
      strKey = null;
      IVsShell objShell = this.GetService(typeof(SVsShell)) as IVsShell;
      object dirKeyObject = null;
      // The shell's virtual registry root is the base of the key; a failing read returns before
      // strKey is set.
      hr = objShell.GetProperty((int)__VSSPROPID.VSSPROPID_VirtualRegistryRoot, out dirKeyObject);
      if (hr == VSConstants.E_FAIL)
        return hr;
      else
        strKey = (string)dirKeyObject;
      // Produces "<root>\Projects\{<project type guid>}\Editors"; both the writer and the reader
      // open the ".sql" subkey beneath it.
      strKey += "\\Projects\\{" + OracleRESSat.guidDBProjectType + "}" + "\\Editors";
      return hr;
    }

    /// <summary>
    /// Initializes data for work on ProjectMapping.
    /// </summary>
    /// <returns>S_OK, or E_FAIL if the registry settings could not be read.</returns>
    internal int InitProjectSpecificEditorMap()
    {
      int hr = VSConstants.S_OK;
      try
      {
        // Returns at once after the first run, so the registry is read only on the first call or
        // after SetSpecificEditorProperty resets the flag.
        if (ms_fProjectSpecificEditorMapInitialized)
        {
          return VSConstants.S_OK;
        }
        // Both values are set before any registry access, so a failed read below still leaves the
        // map marked initialized with the default of true.
        ms_vbSqlUseGlobalEditorByDefault = true;
        ms_fProjectSpecificEditorMapInitialized = true;
        string strKey = null;
        hr = GetProjectEditorsKeyString(out strKey);
        if (hr == VSConstants.E_FAIL)
        {
          return hr;
        }

        Microsoft.Win32.RegistryKey rootUser = Microsoft.Win32.Registry.CurrentUser;
        RegistryKey tempKey;
        int tempVal;
        if ((tempKey = rootUser.OpenSubKey(strKey)) != null)
        {
          if ((tempKey = tempKey.OpenSubKey(".sql")) != null)
          {
            // The stored DWORD matches SetSpecificEditorProperty: a nonzero value means the global
            // editor is used, so the flag becomes true; zero makes it false, and a missing key
            // leaves the default of true.
            tempVal = (int)tempKey.GetValue("UseGlobalEditorByDefault");
            ms_vbSqlUseGlobalEditorByDefault = (tempVal != 0);
          }
        }
      }
      catch (Exception exc)
      {
        // If the value exists but is not an integer, the unboxing cast throws; any exception is
        // logged and reported as E_FAIL.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "InitProjectSpecificEditorMap", "Initialization of editor map failed", 0, exc);
        return VSConstants.E_FAIL;
      }

      return VSConstants.S_OK;
    }

    #endregion Helper Methods

    #region Drag and drop implementation

    /// <summary>
    /// Classifies the dragged data once and caches it in m_ddt for DragOver and Drop; DragLeave
    /// clears it again.
    /// </summary>
    public override int DragEnter(IDataObject pDataObject, uint grfKeyState, uint itemid, ref uint pdwEffect)
    {
      int hr = 0;

      if (null == pDataObject)
        return VSConstants.E_POINTER;

      pdwEffect = (uint)DragDropEffects.None;

      // A non-zero result, including S_FALSE for shell file drops and unsupported data, returns
      // here with no effect and never reaches the base class.
      m_ddt = QueryOracleDropDataType(pDataObject, out hr);

      if (0 != hr)
        return hr;

      hr = QueryDropEffect(m_ddt, grfKeyState, itemid, out pdwEffect);

      // S_OK means this class decided the effect, which may be None; anything else lets the base
      // class handle the drag.
      if (0 == hr)
        return hr;

      return base.DragEnter(pDataObject, grfKeyState, itemid, ref pdwEffect);
    }

    /// <summary>
    /// Decides the drop effect for a given target node, layering the node-type rules on top of the
    /// key-state rules in the overload below.
    /// </summary>
    private int QueryDropEffect(OracleVSDBHelper.OracleDropDataType ddt, uint grfKeyState, uint itemid, out uint pdwEffects)
    {
      int hr = 0;

      HierarchyNode pTargetNode = null;

      pdwEffects = (int)DragDropEffects.None;

      switch (ddt)
      {
        case OracleVSDBHelper.OracleDropDataType.VsRef:
        case OracleVSDBHelper.OracleDropDataType.Shell:
        case OracleVSDBHelper.OracleDropDataType.VsStg:
        case OracleVSDBHelper.OracleDropDataType.DsRef:
          break;

        default:
          return VSConstants.S_FALSE;
      }

      pTargetNode = ProjectMgr.NodeFromItemId(itemid);

      if (null == pTargetNode)
        return VSConstants.E_FAIL;

      // Files and the references container refuse drops, but the S_OK return keeps the base class
      // from offering its own effect.
      if (pTargetNode is OracleVsDBProjFile || // cannot drop onto file
          pTargetNode is OracleVsDBProjDBRefs)  // cannot drop onto Database Reference
        return VSConstants.S_OK;

      // On a single reference node, project files are copied, meaning run against that reference;
      // a data-explorer object gets no effect.
      if (pTargetNode is OracleVsDBProjDBRef)  // can only drop onto Database Reference
      {
        if (OracleVSDBHelper.OracleDropDataType.DsRef == ddt)
          return VSConstants.S_OK;

        pdwEffects = (uint)DragDropEffects.Copy;
        return VSConstants.S_OK;
      }

      // Any other target, such as a folder or the project node, falls back to the key-state rules.
      hr = this.QueryDropEffect(ddt, grfKeyState, out pdwEffects);
      return hr;
    }

    /// <summary>
    /// Key-state rules shared by the hover and drop paths. Only the four supported drop types
    /// produce an effect; anything else returns S_FALSE.
    /// </summary>
    private int QueryDropEffect(OracleVSDBHelper.OracleDropDataType ddt, uint grfKeyState, out uint pdwEffects)
    {
      pdwEffects = (uint)DragDropEffects.None;

      switch (ddt)
      {
        case OracleVSDBHelper.OracleDropDataType.VsRef:
        case OracleVSDBHelper.OracleDropDataType.Shell:
        case OracleVSDBHelper.OracleDropDataType.VsStg:
        case OracleVSDBHelper.OracleDropDataType.DsRef:
          break;

        default:
          return VSConstants.S_FALSE;
      }

      switch (ddt)
      {
        case OracleVSDBHelper.OracleDropDataType.VsRef:
        case OracleVSDBHelper.OracleDropDataType.Shell:
        case OracleVSDBHelper.OracleDropDataType.VsStg:
          // Control plus Shift gives S_FALSE and no effect; Control alone gives Copy; Shift alone
          // or no key gives Move. For example, a key state of 8 gives Copy and 4 gives Move.
          if (((grfKeyState & m_MK_CONTROL) != 0) && ((grfKeyState & m_MK_SHIFT) != 0))
            return VSConstants.S_FALSE;
          else if ((grfKeyState & m_MK_CONTROL) != 0)
          { pdwEffects = (uint)DragDropEffects.Copy; return VSConstants.S_OK; }
          else if ((grfKeyState & m_MK_SHIFT) != 0)
          { pdwEffects = (uint)DragDropEffects.Move; return VSConstants.S_OK; }
          else
          {
            pdwEffects = (uint)DragDropEffects.Move; return VSConstants.S_OK;
          }

        // Data-explorer objects are always copied, whatever the keys.
        case OracleVSDBHelper.OracleDropDataType.DsRef:
          pdwEffects = (uint)DragDropEffects.Copy;
          return VSConstants.S_OK;
      }

      return VSConstants.S_FALSE;
    }

    /// <summary>
    /// Maps the framework's drop classification to the local enumeration and reports S_OK only for
    /// project items, storage items or a supported data-explorer reference.
    /// </summary>
    private OracleVSDBHelper.OracleDropDataType QueryOracleDropDataType(IDataObject pDataObject, out int error)
    {
      OracleVSDBHelper.OracleDropDataType ddt = OracleVSDBHelper.OracleDropDataType.None;

      if (null == pDataObject)
      {
        error = VSConstants.E_POINTER;
        return ddt;
      }

      DropDataType ddtBasic = ProjectNode.QueryDropDataType(pDataObject);

      switch (ddtBasic)
      {
        // Shell file lists are classified but not returned early, so they end with S_FALSE and the
        // caller treats them as unhandled.
        case DropDataType.Shell:
          ddt = OracleVSDBHelper.OracleDropDataType.Shell;
          break;

        case DropDataType.VsRef:
          ddt = OracleVSDBHelper.OracleDropDataType.VsRef;
          error = VSConstants.S_OK;
          return ddt;

        case DropDataType.VsStg:
          ddt = OracleVSDBHelper.OracleDropDataType.VsStg;
          error = VSConstants.S_OK;
          return ddt;

        // Data the framework does not recognize is probed for the DSRef clipboard format, and it
        // must also pass IsDSRefSupported.
        case DropDataType.None:

          FORMATETC[] fmtetc = new FORMATETC[1];

          fmtetc[0].cfFormat = OracleVsDBProjFactory.CF_DSREF;
          fmtetc[0].ptd = IntPtr.Zero;
          fmtetc[0].dwAspect = (uint)DVASPECT.DVASPECT_CONTENT;
          fmtetc[0].lindex = -1;
          fmtetc[0].tymed = (uint)TYMED.TYMED_HGLOBAL;

          if (0 == pDataObject.QueryGetData(fmtetc) && true == this.IsDSRefSupported(pDataObject))
          {
            ddt = OracleVSDBHelper.OracleDropDataType.DsRef;
            error = VSConstants.S_OK;
            return ddt;
          }

          break;
      }

      error = VSConstants.S_FALSE;
      return ddt;
    }

    /// <summary>
    /// Accepts a data-explorer drag only when its first root child comes from one of the three
    /// accepted providers and at least one of that child's children is an object other than a
    /// connection, a table column, a view column or a package method.
    /// </summary>
    private bool IsDSRefSupported(IDataObject pDataObject)
    {
      if (null == pDataObject)
        return false;

      int hr = 0;
      bool fSupported = false;

      FORMATETC[] format = new FORMATETC[1];
      STGMEDIUM[] medium = new STGMEDIUM[1];

      IDSRefConsumer pDSRefConsumer;

      IntPtr pNode = OracleDSRefConstants.DSREFNODEID_NIL;
      IntPtr pNodeChild = OracleDSRefConstants.DSREFNODEID_NIL;

      format[0].cfFormat = OracleVsDBProjFactory.CF_DSREF;
      format[0].ptd = IntPtr.Zero;
      format[0].dwAspect = (uint)DVASPECT.DVASPECT_CONTENT;
      format[0].lindex = -1;
      format[0].tymed = (uint)TYMED.TYMED_HGLOBAL;

      hr = pDataObject.QueryGetData(format);

      if (0 != hr)
        return fSupported;

      pDataObject.GetData(format, medium);

      object objProvider;

      // false means releasing the stream does not free the HGLOBAL; the medium is freed explicitly
      // at the end instead.
      IStream pStream = OracleEXTWin32.CreateStreamOnHGlobal(medium[0].unionmember, false);

      byte[] guid = new byte[Marshal.SizeOf(typeof(Guid))];
      uint uiBytesRead = 0;

      // The stream starts with the CLSID of the consumer object, and the rest is its persisted
      // state, loaded by IPersistStream.Load.
      pStream.Read(guid, (uint)Marshal.SizeOf(typeof(Guid)), out uiBytesRead);

      object pObject = null;

      Guid clsidConsumer = new Guid(guid);

      pObject = Activator.CreateInstance(Type.GetTypeFromCLSID(clsidConsumer));

      ((IPersistStream)pObject).Load(pStream);

      pDSRefConsumer = pObject as IDSRefConsumer;

      // Only the first child of the root is inspected, as the connection-level node that carries
      // the provider property.
      pNode = pDSRefConsumer.GetFirstChildNode(OracleDSRefConstants.DSREFNODEID_ROOT);

      if (IntPtr.Zero != pNode)
      {
        objProvider = pDSRefConsumer.GetProperty(pNode, ref OracleDSRefConstants.GUID_DSRefProperty_Provider);

        if (null != objProvider)
        {
          // The provider property is a guid string, and it is compared with the three provider ids
          // listed below.
          Guid providerId = new Guid(objProvider as string);

          // Currently only ODAC providers are supported
          if (providerId == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid ||
            providerId == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid ||
            providerId == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
          {
            objProvider = null;

            pNodeChild = pDSRefConsumer.GetFirstChildNode(pNode);

            // Scans siblings until one qualifies; a child with no precise type ends the scan, so
            // children after it are never examined.
            while (IntPtr.Zero != pNodeChild && OracleDSRefConstants.DSREFNODEID_NIL != pNodeChild)
            {
              Guid preciseTypeGuid = new System.Guid(OracleDSRefConstants.GUID_OraclePreciseType.ToString());
              objProvider = pDSRefConsumer.GetProperty(pNodeChild, ref preciseTypeGuid);
              if (null == objProvider)
                break;

              // For children typed as a table column and then a table, the column is skipped and
              // the table makes the drag supported.
              if (OracleVsDBProjHierarchy.m_PT_CONNECTION != (int)objProvider)
              {
                OracleDragAndDropElementType preciseType = (OracleDragAndDropElementType)((int)objProvider);
                switch (preciseType)
                {
                  case OracleDragAndDropElementType.PT_TABLE_COLUMN:
                  case OracleDragAndDropElementType.PT_VIEW_COLUMN:
                  case OracleDragAndDropElementType.PT_PACKAGE_METHOD:
                    break;
                  default:
                    fSupported = true;
                    break;
                }
              }

              objProvider = null;

              if (fSupported == true)
                break;

              pNodeChild = pDSRefConsumer.GetNextSiblingNode(pNodeChild);
            }
          }
        }
      }

      // Releases the medium obtained from GetData on every path that reached it.
      OracleEXTWin32.ReleaseStgMedium(ref medium[0]);
      return fSupported;
    }

    /// <summary>
    /// Reuses the drop type cached by DragEnter, so DragEnter must have run first; after DragLeave
    /// the type is None and the base class decides.
    /// </summary>
    public override int DragOver(uint grfKeyState, uint itemid, ref uint pdwEffect)
    {
      int hr = 0;

      pdwEffect = (uint)DragDropEffects.None;

      hr = this.QueryDropEffect(m_ddt, grfKeyState, itemid, out pdwEffect);

      if (0 == hr)
        return hr;

      return base.DragOver(grfKeyState, itemid, ref pdwEffect);
    }

    /// <summary>
    /// Performs the drop. Files and the references container refuse it with S_FALSE; otherwise the
    /// data is processed, and any non-zero outcome, S_FALSE included, is passed to the base
    /// implementation.
    /// </summary>
    public override int Drop(IDataObject pDataObject, uint grfKeyState, uint itemid, ref uint pdwEffect)
    {
      int hr = 0;

      if (null == pDataObject)
        return VSConstants.E_INVALIDARG;

      pdwEffect = (uint)DragDropEffects.None;

      HierarchyNode pTargetNode = ProjectMgr.NodeFromItemId(itemid);

      if (null == pTargetNode)
        return VSConstants.E_FAIL;

      if (pTargetNode is OracleVsDBProjFile || // cannot drop onto file
        pTargetNode is OracleVsDBProjDBRefs)   // cannot drop onto Database Reference
        return VSConstants.S_FALSE;

      OracleVSDBHelper.OracleDropDataType pddt = OracleVSDBHelper.OracleDropDataType.None;

      hr = ProcessSelectionDataObject(pDataObject, grfKeyState, itemid,
        false, out pddt, out pdwEffect);

      // pdwEffect is set here only for successful data-explorer drops; the base call may overwrite
      // it.
      if (0 != hr)
        return base.Drop(pDataObject, grfKeyState, itemid, ref pdwEffect);

      return hr;
    }

    /// <summary>
    /// Clears the cached type so a later DragOver without DragEnter takes the base path.
    /// </summary>
    public override int DragLeave()
    {
      m_ddt = OracleVSDBHelper.OracleDropDataType.None;
      return base.DragLeave();
    }

    /// <summary>
    /// Finds the first offered format in the order project references, storage items, DSRef, checks
    /// the effect from the key state, and then either generates scripts from data-explorer objects
    /// or runs dropped files against a reference node.
    /// </summary>
    private int ProcessSelectionDataObject(IDataObject pDataObject,
      uint grfKeyState,
      uint itemId,
      bool fPaste,
      out OracleVSDBHelper.OracleDropDataType pddt,
      out uint pdwEffect)
    {
      pddt = OracleVSDBHelper.OracleDropDataType.None;
      pdwEffect = (uint)DragDropEffects.None;
      int hr = 0;

      if (null == pDataObject)
        return VSConstants.E_POINTER;

      HierarchyNode pParent = this.NodeFromItemId(itemId);

      // register clipboard format
      FORMATETC[] fmtetc = new FORMATETC[1];

      fmtetc[0].cfFormat = Microsoft.VisualStudio.Project.DragDropHelper.CF_VSREFPROJECTITEMS;
      fmtetc[0].ptd = IntPtr.Zero;
      fmtetc[0].dwAspect = (uint)DVASPECT.DVASPECT_CONTENT;
      fmtetc[0].lindex = -1;
      fmtetc[0].tymed = (uint)TYMED.TYMED_HGLOBAL;

      // Each failed probe moves on to the next format; if all three fail, the last HRESULT is
      // returned and Drop falls back to the base class.
      hr = pDataObject.QueryGetData(fmtetc);

      if (0 != hr)
      {
        fmtetc[0].cfFormat = Microsoft.VisualStudio.Project.DragDropHelper.CF_VSSTGPROJECTITEMS;
        fmtetc[0].ptd = IntPtr.Zero;
        fmtetc[0].dwAspect = (uint)DVASPECT.DVASPECT_CONTENT;
        fmtetc[0].lindex = -1;
        fmtetc[0].tymed = (uint)TYMED.TYMED_HGLOBAL;

        hr = pDataObject.QueryGetData(fmtetc);

        if (0 != hr)
        {
          fmtetc[0].cfFormat = OracleVsDBProjFactory.CF_DSREF;
          fmtetc[0].ptd = IntPtr.Zero;
          fmtetc[0].dwAspect = (uint)DVASPECT.DVASPECT_CONTENT;
          fmtetc[0].lindex = -1;
          fmtetc[0].tymed = (uint)TYMED.TYMED_HGLOBAL;

          hr = pDataObject.QueryGetData(fmtetc);

          if (0 != hr)
            return hr;
        }
      }

      // Local variables ///////////////////////////////////////////
      OracleVSDBHelper.OracleDropDataType ddt = OracleVSDBHelper.OracleDropDataType.None;

      // Determine whether COPY/MOVE/LINK
      if (Microsoft.VisualStudio.Project.DragDropHelper.CF_VSREFPROJECTITEMS == fmtetc[0].cfFormat)
      {
        ddt = OracleVSDBHelper.OracleDropDataType.VsRef;
      }
      else if (Microsoft.VisualStudio.Project.DragDropHelper.CF_VSSTGPROJECTITEMS == fmtetc[0].cfFormat)
      {
        ddt = OracleVSDBHelper.OracleDropDataType.VsStg;
      }
      else if (OracleVsDBProjFactory.CF_DSREF == fmtetc[0].cfFormat)
      {
        ddt = OracleVSDBHelper.OracleDropDataType.DsRef;
      }

      uint local_effect = (int)DragDropEffects.None;

      // Control plus Shift gives S_FALSE here, which sends Drop to the base class before any data
      // is read.
      hr = QueryDropEffect(ddt, grfKeyState, out local_effect);

      if (0 != hr)
        return hr;

      STGMEDIUM[] medium = new STGMEDIUM[1];

      pDataObject.GetData(fmtetc, medium);

      // Only HGLOBAL media are processed; any other medium is released and reported as handled
      // with S_OK.
      if ((uint)TYMED.TYMED_HGLOBAL != medium[0].tymed)
      {
        OracleEXTWin32.ReleaseStgMedium(ref medium[0]);
        return VSConstants.S_OK;
      }

      // The effect and type are reported only when script generation returns S_OK; file drops
      // report none.
      if (OracleVSDBHelper.OracleDropDataType.DsRef == ddt)
      {
        hr = ProcessSelectionDataObjectDSRef(pParent, medium[0].unionmember, itemId);
        if (VSConstants.S_OK == hr)
        {
          pddt = ddt;
          pdwEffect = local_effect;
        }
      }
      else
      {
        hr = ProcessSelectionDataObjectForDBRefNodes(pDataObject, pParent, medium[0].unionmember, fPaste, local_effect);
      }

      OracleEXTWin32.ReleaseStgMedium(ref medium[0]);
      return hr;
    }

    /// <summary>
    /// True when the project is already dirty, or when the query-edit service allows editing the
    /// project file in place and the project is still open.
    /// </summary>
    internal bool CanMakeDirty()
    {
      int hr = VSConstants.S_OK;
      int pfDirty;
      this.IsDirty(out pfDirty);
      if (pfDirty == 1)
        return true;

      IVsQueryEditQuerySave2 pQuerySave = this.GetService(typeof(SVsQueryEditQuerySave)) as IVsQueryEditQuerySave2;

      string strDoc = this.FileName;
      uint pResult;
      uint QESResult;
      string[] strArrayDoc = new string[1] { strDoc };
      // QEF_DisallowInMemoryEdits asks for real permission to change the file on disk, not an
      // in-memory edit.
      hr = pQuerySave.QueryEditFiles(
          (uint)tagVSQueryEditFlags.QEF_DisallowInMemoryEdits,
          //Pass 1 for the cDocuments param since the strMkDocuments array
          //parameter represents only 1 document.
          1,
          strArrayDoc,
          null,
          null,
          out pResult,
          out QESResult);

      tagVSQueryEditResult pQESResult = (tagVSQueryEditResult)pResult;
      if (ErrorHandler.Failed(hr) || pQESResult != tagVSQueryEditResult.QER_EditOK)
        return false;

      // Even after an edit is allowed, a closed project returns false.
      return !this.IsClosed;
    }

    /// <summary>
    /// Runs dropped project files against the reference node they were dropped on. Items are
    /// resolved through the solution, must be physical files of this same project, and are passed
    /// as one batch to the first file's run command.
    /// </summary>
    private int ProcessSelectionDataObjectForDBRefNodes(IDataObject dataObj, HierarchyNode pParent, IntPtr hGlobal, bool fPaste, uint dwEffect)
    {
      if (!(pParent is OracleVsDBProjDBRef))
        return VSConstants.S_FALSE;
      int hr = 0;

      HierarchyNode pNode = null;
      List<HierarchyNode> files = new List<HierarchyNode>();
      List<IVsHierarchy> projects = new List<IVsHierarchy>();
      List<uint> itemIds = new List<uint>();

      if (IntPtr.Zero == hGlobal)
        return VSConstants.E_INVALIDARG;

      IVsSolution pSol = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();
      if (null == pSol)
        hr = VSConstants.E_OUTOFMEMORY;

      if (!this.CanMakeDirty())
        hr = VSConstants.OLE_E_PROMPTSAVECANCELLED;

      DropDataType pddt;
      // Dropped names are taken from the first of storage items, project references or a shell
      // file list that yields any entries.
      IList<string> dropFileList = Microsoft.VisualStudio.Project.DragDropHelper.GetDroppedFiles
        (Microsoft.VisualStudio.Project.DragDropHelper.CF_VSSTGPROJECTITEMS, dataObj, out pddt);

      if (dropFileList.Count == 0)
        dropFileList = Microsoft.VisualStudio.Project.DragDropHelper.GetDroppedFiles
          (Microsoft.VisualStudio.Project.DragDropHelper.CF_VSREFPROJECTITEMS, dataObj, out pddt);

      if (dropFileList.Count == 0)
        dropFileList = Microsoft.VisualStudio.Project.DragDropHelper.GetDroppedFiles
          (m_CF_HDROP, dataObj, out pddt);

      int count = dropFileList.Count;

      for (int i = 0; i < count; i++)
      {
        uint pitemid;
        IVsHierarchy pHier;
        string pbstrPrjRef;

        // Cancel or abort stops the whole loop; any other failure skips just that entry.
        hr = pSol.GetItemOfProjref(dropFileList[i], out pHier, out pitemid, out pbstrPrjRef, null);

        if (hr == VSConstants.E_ABORT || hr == VSConstants.OLE_E_PROMPTSAVECANCELLED)
        {
          hr = VSConstants.OLE_E_PROMPTSAVECANCELLED;
          break;
        }

        if (0 != hr)
        {
          continue;
        }

        if (null == pHier)
        {
          hr = VSConstants.E_UNEXPECTED;
          continue;
        }

        Guid pguidProject = Guid.Empty;

        // Find out whether dragged project item is a physical file or folder

        hr = pHier.GetGuidProperty(pitemid, (int)__VSHPROPID.VSHPROPID_TypeGuid, out pguidProject);

        // Virtual items are skipped; only physical files and folders continue.
        if (0 == hr &&
          pguidProject != VSConstants.GUID_ItemType_PhysicalFile &&
          pguidProject != VSConstants.GUID_ItemType_PhysicalFolder)
        {
          hr = VSConstants.E_FAIL;
          continue;
        }

        if (hr == VSConstants.E_ABORT || hr == VSConstants.OLE_E_PROMPTSAVECANCELLED)
        {
          hr = VSConstants.OLE_E_PROMPTSAVECANCELLED;
          break;
        }

        bool fIsThisHierarchy = false;
        // An item from another project, or a failed check, stops collection, while files gathered
        // before it are still run.
        hr = this.IsThisHierarchy(pHier, out fIsThisHierarchy);

        if (0 != hr || !fIsThisHierarchy)
        {
          if (0 != hr)
          {
            break;
          }

          hr = VSConstants.E_FAIL;
          break;
        }

        hr = BuildNodeFromHierItem(pHier, pitemid, out pNode);

        if (0 != hr)
          break;

        // A folder stops collection here, because only physical files can be run.
        if (VSConstants.GUID_ItemType_PhysicalFile != pNode.ItemTypeGuid)
        {
          pNode = null;
          hr = VSConstants.E_FAIL;
          break;
        }

        files.Add(pNode);
        projects.Add(pHier);
        itemIds.Add(pitemid);
        pNode = null;
      }

      // Process file
      int iCount = files.Count;

      if (iCount > 0)
      {
        // The first node must be the project's file node type; it receives every collected file,
        // and the method returns S_OK whatever happened in the loop.
        OracleVsDBProjFile pFile = files[0] as OracleVsDBProjFile;

        if (null != pFile)
          pFile.OnCmdRun(pParent as OracleVsDBProjDBRef, GetConcatenatedFileNames(files, iCount));
      }

      return VSConstants.S_OK;
    }

    /// <summary>
    /// Maps an item of another hierarchy object to this framework's node by going through the
    /// automation object of its root; callers first confirm it is this same project.
    /// </summary>
    private int BuildNodeFromHierItem(IVsHierarchy pHier, uint itemid, out HierarchyNode ppNode)
    {
      int hr = 0;
      Guid pidItemTypeGuid = Guid.Empty;

      ppNode = null;

      // convert the hierarchy into a node

      hr = pHier.GetGuidProperty(itemid, (int)__VSHPROPID.VSHPROPID_TypeGuid, out pidItemTypeGuid);

      if (0 != hr)
        return hr;

      if (pidItemTypeGuid != VSConstants.GUID_ItemType_PhysicalFile &&
        pidItemTypeGuid != VSConstants.GUID_ItemType_PhysicalFolder)
        return VSConstants.E_FAIL;

      object pvar;

      pHier.GetProperty((uint)VSConstants.VSITEMID.Root, (int)__VSHPROPID.VSHPROPID_ExtObject, out pvar);

      // The automation object must wrap this hierarchy type; ProjectMgr of that instance then
      // looks up the node by item id.
      Microsoft.VisualStudio.Project.ProjectNode pProject = ((pvar as OAProject).Object as OracleVsDBProjHierarchy).ProjectMgr;

      ppNode = pProject.NodeFromItemId(itemid);

      return hr;
    }

    /// <summary>
    /// Decides whether pHier is this project by comparing the root's canonical name with this
    /// project's root document, using an exact, case-sensitive match.
    /// </summary>
    private int IsThisHierarchy(IVsHierarchy pHier, out bool pfIsThisHierarchy)
    {
      pfIsThisHierarchy = false;

      if (null == pHier)
        return VSConstants.S_OK;

      int hr = 0;
      string pbstrMkDocument1;

      hr = pHier.GetCanonicalName((uint)VSConstants.VSITEMID.Root, out pbstrMkDocument1);

      // No name means this is not our hierarchy.

      if (0 != hr)
        return VSConstants.S_OK;

      string pbstrMkDocument2;

      hr = this.GetMkDocument((uint)VSConstants.VSITEMID.Root, out pbstrMkDocument2);

      if (0 != hr)
        return hr;

      if (pbstrMkDocument2.Equals(pbstrMkDocument1))
        pfIsThisHierarchy = true;

      return hr;
    }

    /// <summary>
    /// Generates create scripts into the project for a data-explorer drop. The drop data is read
    /// the same way as in IsDSRefSupported, and the target folder is the dropped-on item's path
    /// relative to the project folder.
    /// </summary>
    private int ProcessSelectionDataObjectDSRef(HierarchyNode pParent, System.IntPtr hGlobal, uint itemId)
    {
      int hr = 0;

      IDSRefConsumer pDSRefConsumer;

      IntPtr pNode = OracleDSRefConstants.DSREFNODEID_NIL;

      if (null == pParent)
        return VSConstants.E_INVALIDARG;

      IStream pStream = OracleEXTWin32.CreateStreamOnHGlobal(hGlobal, false);

      byte[] guid = new byte[Marshal.SizeOf(typeof(Guid))];
      uint uiBytesRead = 0;

      pStream.Read(guid, (uint)Marshal.SizeOf(typeof(Guid)), out uiBytesRead);

      object pObject = null;

      Guid clsidConsumer = new Guid(guid);

      pObject = Activator.CreateInstance(Type.GetTypeFromCLSID(clsidConsumer));

      ((IPersistStream)pObject).Load(pStream);

      pDSRefConsumer = pObject as IDSRefConsumer;

      // A drop whose root has no first child produces nothing and returns S_FALSE.
      pNode = pDSRefConsumer.GetFirstChildNode(OracleDSRefConstants.DSREFNODEID_ROOT);

      if (IntPtr.Zero == pNode)
        return VSConstants.S_FALSE;

      object objProvider;

      objProvider = pDSRefConsumer.GetProperty(pNode, ref OracleDSRefConstants.GUID_DSRefProperty_Provider);

      if (null == objProvider)
        return VSConstants.S_FALSE;

      Guid providerId = new Guid(objProvider as string);

      // Data from other providers is ignored with S_OK, so Drop treats it as handled and does not
      // call the base class.
      if (providerId != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid &&
        providerId != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid &&
        providerId != OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
        // Currently only ODAC providers are supported
        return VSConstants.S_OK;

      objProvider = null;

      string projectName = pParent.ProjectMgr.Caption;
      string projPath = pParent.ProjectMgr.ProjectFolder + "\\";
      string folderName = "";
      // Example: project folder "C:\Db" makes projPath "C:\Db\"; a canonical name
      // "C:\Db\Tables\Triggers\" keeps "Tables\Triggers\" after the prefix, and cutting at the
      // last backslash gives "Tables\Triggers".
      pParent.GetCanonicalName(itemId, out folderName);
      // Remove keeps the first projPath.Length characters as the prefix, so a canonical name
      // shorter than projPath throws ArgumentOutOfRangeException.
      string filepath = folderName.Remove(projPath.Length);
      folderName = folderName.Substring(filepath.Length);
      int folderendindex = folderName.LastIndexOfAny(new char[] { '\\' });
      if (folderendindex > -1)
      {
        folderName = folderName.Substring(0, folderendindex);
      }

      // The connection identifier is read from the same root child; a missing or empty value
      // returns S_FALSE.
      objProvider = pDSRefConsumer.GetProperty(pNode, ref DDEX2.OracleDSRefConstants.GUID_OracleConnIdentifier);

      if (null == objProvider)
        return VSConstants.S_FALSE;

      string connString = objProvider as string;

      if (connString == string.Empty)
        return VSConstants.S_FALSE;

      int localNo = 0;
      OracleDragAndDropElement[] elems = new OracleDragAndDropElement[localNo];

      if (null == elems)
        return VSConstants.E_OUTOFMEMORY;

      OracleUILDBProjectServices projectServices = OracleUILGlobal.VSGPkg.DBProjectServices;

      if (null == projectServices)
        return VSConstants.E_UNEXPECTED;

      // A configuration switch chooses between the schema-compare based generator, which uses the
      // matching explorer connection, and the project services path, which receives an empty
      // element array.
      if (OracleSVCCfg.UseSCModelForGCS())
      {
        IVsDataExplorerConnection tmpIVsDataExplorerConnection = DDEX2.OracleProviderUtilities.FindExplorerConnection(connString);
        OracleGenerateCreateScriptUsingSC genScriptObj = new OracleGenerateCreateScriptUsingSC(OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptToProjectJobName),
        OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScriptToProject), tmpIVsDataExplorerConnection, folderName);

        genScriptObj.GenerateScriptToProjectUsingSC();
      }
      else
        projectServices.MultipleGenerateCreateScriptToProject(projectName, folderName, connString, connString, localNo, elems);
      return hr;
    }

    /// <summary>
    /// Answers a few properties directly and defers all others to the base class; the project
    /// directory always ends with a backslash.
    /// </summary>
    public override object GetProperty(int propId)
    {
      if (propId == (int)__VSHPROPID.VSHPROPID_ProjectDir) return ProjectFolder + "\\";
      // A new automation wrapper is created on each request.
      if (propId == (int)__VSHPROPID.VSHPROPID_ExtObject) return GetAutomationObject();
      if (propId == (int)__VSHPROPID.VSHPROPID_IconImgList)
        return (this.ProjectMgr as OracleVsDBProjHierarchy).DBImageHandler.ImageList.Handle;
      if (propId == (int)__VSHPROPID.VSHPROPID_ConfigurationProvider) return null;
      // F1 help context for the project node
      if (propId == (int)__VSHPROPID.VSHPROPID_UserContext)
      {
        // The context is created once, then cleared and refilled with one F1 keyword on each
        // request, so earlier attributes do not accumulate.
        if (UserContext == null)
          UserContext = OracleProviderUtilities.VSGPkg.ServiceProvider.CreateEmptyUserContext();

        UserContext.RemoveAllSubcontext();
        UserContext.RemoveAttribute(null, null);
        UserContext.AddAttribute(VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1, "keyword", "Oracle.ODT.VSDevTools.ORADBPROJ.PROJECTNODE");
        return UserContext;
      }
      return base.GetProperty(propId);
    }

    /// <summary>
    /// Sends view code, view designer and project designer commands to the first selected node when
    /// it is the project's file node type, passing every selected name; otherwise the base class
    /// handles the command.
    /// </summary>
    protected override int InternalExecCommand(Guid cmdGroup, uint cmdId, uint cmdExecOpt, IntPtr vaIn, IntPtr vaOut, CommandOrigin commandOrigin)
    {
      if (IsODTCommand(cmdGroup, cmdId))
      {
        // A closed project or an empty command group makes these commands unsupported.
        if (this.ProjectMgr == null || this.ProjectMgr.IsClosed)
        {
          return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        if (cmdGroup == Guid.Empty)
        {
          return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        // Only the first node's type is checked, but all selected nodes are passed as names,
        // whatever their type.
        IList<Microsoft.VisualStudio.Project.HierarchyNode> selectedNodes = this.ProjectMgr.GetSelectedNodes();
        int nCount = selectedNodes.Count;
        if (nCount > 0)
        {
          OracleVsDBProjFile pFile = selectedNodes[0] as OracleVsDBProjFile;
          if (null != pFile)
          {
            return pFile.ExecuteODTCommand(
                  GetConcatenatedFileNames(selectedNodes, nCount), cmdGroup, cmdId, cmdExecOpt, vaIn, vaOut);
          }
        }
      }
      return base.InternalExecCommand(cmdGroup, cmdId, cmdExecOpt, vaIn, vaOut, commandOrigin);
    }


    /// <summary>
    /// True for view code or view designer in the data command group, and for the project designer
    /// id in the package's command set.
    /// </summary>
    private bool IsODTCommand(Guid cmdGroup, uint cmdId)
    {
      bool isODTCommand = false;
      if (cmdGroup == OracleEXTVs.guidDataCmdId &&
        (cmdId == m_CMDID_VIEWCODE || cmdId == m_CMDID_VIEWDESIGNER))
        isODTCommand = true;
      else if (cmdGroup == OracleRESSat.guidCmdSet && cmdId == m_CMDID_VIEWDBPROJDES)
        isODTCommand = true;
      return isODTCommand;
    }

    /// <summary>
    /// Joins node URLs in selection order, each wrapped as @'...' and separated by newlines;
    /// "C:\Db\a.sql" and "C:\Db\b.sql" give "@'C:\Db\a.sql'" and "@'C:\Db\b.sql'" on two lines.
    /// nCount must not exceed the list length.
    /// </summary>
    private String GetConcatenatedFileNames(IList<HierarchyNode> selectedNodes, int nCount)
    {
      HierarchyNode selectedNode = null;
      StringBuilder sbFileNames = new StringBuilder();
      for (int iNodeIndex = 0; iNodeIndex < nCount; iNodeIndex++)
      {
        selectedNode = selectedNodes[iNodeIndex];
        if (iNodeIndex != 0)
          sbFileNames.Append("\n");
        sbFileNames.Append(String.Format("@'{0}'", selectedNode.Url));
      }
      return sbFileNames.ToString();
    }
    #endregion Drag and drop implementation


    /// <summary>
    /// Returns empty strings when the references container or a default reference is missing;
    /// otherwise it returns the default reference's caption and connection string.
    /// </summary>
    public void GetDefaultDBReference(out string defdbrefname, out string defdbrefconnstr)
    {
      defdbrefname = String.Empty;
      defdbrefconnstr = String.Empty;

      OracleVsDBProjDBRefs dbRefFolder = null;
      // The cast throws InvalidCastException if a node with this name is not a references
      // container.
      dbRefFolder = (OracleVsDBProjDBRefs)this.ProjectMgr.FindChild("Database References");
      if (dbRefFolder == null)
        return;

      OracleVsDBProjDBRef defDBRef = null;
      defDBRef = dbRefFolder.GetDefDBRef();
      if (defDBRef != null)
      {
        defdbrefname = defDBRef.Caption;
        defdbrefconnstr = (defDBRef.NodeProperties as DBRefNodeProperties).ConnectionString;
      }
    }

    /// <summary>
    /// Lists every child of the references container, each name and connection string followed by a
    /// newline; references A and B give "A\nB\n" and "&lt;connA&gt;\n&lt;connB&gt;\n", and the same
    /// position lines up in both strings.
    /// </summary>
    public void GetAllDBReferences(out string dbrefnames, out string dbrefconnstrs)
    {
      dbrefnames = String.Empty;
      dbrefconnstrs = String.Empty;

      HierarchyNode dbRefFolder = null;
      OracleVsDBProjDBRefs tempDBRefFolder = null;
      dbRefFolder = ProjectMgr.FindChild("Database References");
      if (dbRefFolder == null)
        return;

      tempDBRefFolder = (OracleVsDBProjDBRefs)dbRefFolder;
      String allDBNames = String.Empty;
      String allDBConnStrs = String.Empty;
      OracleVsDBProjDBRef eachDBRef = null;
      for (dbRefFolder = tempDBRefFolder.FirstChild; dbRefFolder != null; dbRefFolder = dbRefFolder.NextSibling)
      {
        // Every child is cast to a reference node, so any other child type throws.
        eachDBRef = (OracleVsDBProjDBRef)dbRefFolder;
        String dbName = eachDBRef.Caption;
        allDBNames = allDBNames + dbName + "\n";
        String dbConnString = (eachDBRef.NodeProperties as DBRefNodeProperties).ConnectionString;
        allDBConnStrs = allDBConnStrs + dbConnString + "\n";
      }
      dbrefnames = allDBNames;
      dbrefconnstrs = allDBConnStrs;
    }

    /// <summary>
    /// Shows the add-to-project dialog modally and copies its script, summary and failed-object
    /// list back to the caller after it closes.
    /// </summary>
    public GenerateScriptResult GenerateScriptToProject(string strProjFilePath, OracleGenerateScriptUsingSC genScriptObj, string strCancelQuestion, ref string strGeneratedScript, ref string strSummary, string specificFolderName)
    {
      OracleUIVScAddToDBProjDialog wndAddToDbProj = new OracleUIVScAddToDBProjDialog(this, strProjFilePath, genScriptObj, strCancelQuestion, specificFolderName);
      wndAddToDbProj.ShowDialog();
      strGeneratedScript = wndAddToDbProj.GeneratedScript;
      strSummary = wndAddToDbProj.FileAddSummary;
      genScriptObj.ObjectsFailedToAdd = wndAddToDbProj.ObjectsFailedToAdd;
      return wndAddToDbProj.GenerateScriptResult;
    }

    /// <summary>
    /// Writes the text to the full path and adds it as a Content item under folderNode, returning
    /// true only when all steps succeed.
    /// </summary>
    public bool AddFileToHierarchy(HierarchyNode folderNode, string strFileWithFullPath, string strFileWithRelPath, string strFileText, out HierarchyNode addedFileNode)
    {
      bool retVal = false;
      addedFileNode = null;
      try
      {
        string[] files = { strFileWithFullPath };
        VSQUERYADDFILEFLAGS[] flags = this.GetQueryAddFileFlags(files);
        // The tracker can refuse the add, which returns false without writing anything.
        if (this.Tracker.CanAddItems(files, flags))
        {
          // WriteAllText creates the file or replaces an existing one before the node exists.
          File.WriteAllText(strFileWithFullPath, strFileText);
          ProjectElement newItem = new ProjectElement(this, strFileWithRelPath, "Content", true);
          newItem.SetMetadata("SubType", "Content");
          // CreateFileNode also clears the file's attributes and refreshes its write time.
          HierarchyNode newChild = this.CreateFileNode(newItem);
          folderNode.AddChild(newChild, true);
          addedFileNode = newChild;
          this.Tracker.OnItemAdded(strFileWithFullPath, VSADDFILEFLAGS.VSADDFILEFLAGS_NoFlags);
          retVal = true;
        }
      }
      catch
      {
      }

      return retVal;
    }

    /// <summary>
    /// Never cancels a multi-item delete; it only resets the apply-to-all counter.
    /// </summary>
    public int ShowMultiSelDeleteOrRemoveMessage(uint dwDelItemOp, uint cDelItems, uint[] rgDelItems, out int pfCancelOperation)
    {
      m_iDeleteItemApplyToAll = 0;
      pfCancelOperation = System.Convert.ToInt32(false);
      return VSConstants.S_OK;
    }

    /// <summary>
    /// Replaces the standard shell prompt only for remove-from-project, with a confirmation naming
    /// the item, or a general one for several items; other operations keep the standard message.
    /// The cancel flag is reset on every call.
    /// </summary>
    public int ShowSpecificDeleteRemoveMessage(uint dwDelItemOps, uint cDelItems, uint[] rgDelItems, out int pfShowStandardMessage, out uint pdwDelItemOp)
    {
      string strDelMsg;

      m_iDeleteItemApplyToAll = 0;
      pfShowStandardMessage = System.Convert.ToInt32(true);
      pdwDelItemOp = dwDelItemOps;
      m_CancelIsPressed = false;

      // Matches only when the operation is exactly RemoveFromProject, not when other bits are
      // combined with it.
      if ((uint)__VSDELETEITEMOPERATION.DELITEMOP_RemoveFromProject == dwDelItemOps)
      {
        pfShowStandardMessage = System.Convert.ToInt32(false);

        if (1 == cDelItems)
        {
          // For one item, the message shows that item's caption and the project caption;
          // rgDelItems[0] must be an item id of this project.
          strDelMsg = string.Format(OracleSVCRes.GetString(OracleRESStr.DbProjDelSingleDBRefMsg),
            this.ProjectMgr.NodeFromItemId(rgDelItems[0]).Caption, this.ProjectMgr.Caption);
        }
        else
        {
          strDelMsg = string.Format(OracleSVCRes.GetString(OracleRESStr.DbProjDelMultipleDBRefMsg), this.ProjectMgr.Caption);
        }

        DialogResult result = OracleUILGlobal.VSGPkg.ShowMessageBox(
        OracleSVCRes.GetString(OracleRESStr.DbProjProjectType), strDelMsg,
        MessageBoxIcon.Exclamation, MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button1);

        // Anything but OK sets the flag that makes DeleteItem skip the removal, while this
        // callback still returns S_OK.
        if (result != DialogResult.OK)
        {
          m_CancelIsPressed = true;
        }
      }

      return VSConstants.S_OK;
    }
  }
}
