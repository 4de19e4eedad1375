/*
 * Implements a project folder node whose menus, help keyword, icon and add-item dialog are set for
 * the database project. Add-new and add-existing both open the shell's add-item dialog at the
 * folder's Url, after recording the chosen mode on the project hierarchy. Removal first removes
 * the children and detaches the folder only if none remain. It then removes the folder from the
 * project file, deletes it from disk if asked, and notifies the tracker. Canonical-name lookup
 * checks this node, then its subtree, then later siblings. Like the reference node, it reuses the
 * hierarchy's single F1 user context.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;   // VSConstants
using Microsoft.VisualStudio.Project;
using VSLangProj;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Implements support for a folder in our project.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [CLSCompliant(false)]
    [ComVisible(true)]
    internal class OracleVsDBProjFolder : FolderNode
    {
        /// <summary>
        /// Data-group command that opens the add-new-item dialog; it must match in
        /// ExecCommandOnNode and QueryStatusOnNode.
        /// </summary>
        private const uint cmdidAddNewItem = 0x303C;

        internal OracleVsDBProjFolder(ProjectNode root, string Path, ProjectElement e)
            : base(root, Path, e)
        {

        }

        // we get called a lot, don't create a new UserContext, always reuse the same one
        public override object GetProperty(int propId)
        {
            // Same shared-context pattern as the reference node but with the folder keyword; the
            // context is rewritten on each request.
            if (propId == (int)__VSHPROPID.VSHPROPID_UserContext)
            {
                if ((ProjectMgr as OracleVsDBProjHierarchy).UserContext == null)
                {
                    (ProjectMgr as OracleVsDBProjHierarchy).UserContext = OracleProviderUtilities.VSGPkg.ServiceProvider.CreateEmptyUserContext();
                }
                (ProjectMgr as OracleVsDBProjHierarchy).UserContext.RemoveAllSubcontext();
                (ProjectMgr as OracleVsDBProjHierarchy).UserContext.RemoveAttribute(null, null);
                (ProjectMgr as OracleVsDBProjHierarchy).UserContext.AddAttribute(VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1, "keyword", "Oracle.ODT.VSDevTools.ORADBPROJ.FOLDERNODE");
                return (ProjectMgr as OracleVsDBProjHierarchy).UserContext;
            }
            else return base.GetProperty(propId);
        }

        /// <overrides/>
        protected override int AddItemToHierarchy(HierarchyAddType addType)
        {
            IVsAddProjectItemDlg addDlg;
            string absFileName = String.Empty;
            int res = 0;

            // Get the file path to start at.
            string strBrowseLocation;

            // Get Browse Location 
            strBrowseLocation = this.Url;

            // Get the project item guid
            Guid projectItemGuid = ProjectMgr.ProjectGuid;

            // Get the add project item dialog
            addDlg = GetService(typeof(IVsAddProjectItemDlg)) as IVsAddProjectItemDlg;

            // Get the flags right;
            uint nFlags;
            // The mode is stored on the project hierarchy before the dialog opens. New items get
            // suggested template names; existing items allow multi-select and a sticky filter.
            if (addType == HierarchyAddType.AddNewItem)
            {
                nFlags = (uint)(__VSADDITEMFLAGS.VSADDITEM_AddNewItems | __VSADDITEMFLAGS.VSADDITEM_SuggestTemplateName | __VSADDITEMFLAGS.VSADDITEM_AllowHiddenTreeView);
                (ProjectMgr as OracleVsDBProjHierarchy).AddItemType = HierarchyAddType.AddNewItem;

            }
            else
            {
                nFlags = (uint)(__VSADDITEMFLAGS.VSADDITEM_AddExistingItems | __VSADDITEMFLAGS.VSADDITEM_AllowMultiSelect | __VSADDITEMFLAGS.VSADDITEM_AllowStickyFilter);
                (ProjectMgr as OracleVsDBProjHierarchy).AddItemType = HierarchyAddType.AddExistingItem;

            }
            // Opens at this folder's Url with its item id, using resource strings for the template
            // entry and item-type filter; a failing HRESULT throws, otherwise S_OK is returned
            // whatever the dialog's out result.
            ErrorHandler.ThrowOnFailure(addDlg.AddProjectItemDlg((uint)ID, ref projectItemGuid, (IVsProject)ProjectMgr, nFlags, OracleSVCRes.GetString(OracleRESStr.DbProjAddItemTemplatesEntry), OracleSVCRes.GetString(OracleRESStr.DbProjSqlItemType), ref strBrowseLocation, ref absFileName, out res));
            return VSConstants.S_OK;
        }

        /// <overrides/>
        protected override NodeProperties CreatePropertiesObject()
        {
            return new DBFolderNodeProperties(this);
        }

        /// <overrides/>
        public override void Remove(bool removeFromStorage)
        {
            // The tracker is asked first, and if it refuses, nothing is changed.
            string file = this.GetMkDocument();
            string[] filePaths = new string[] { file };
            VSQUERYREMOVEFILEFLAGS[] queryFlags = this.GetQueryRemoveFileFlags(filePaths);
            if (!this.ProjectMgr.Tracker.CanRemoveItems(filePaths, queryFlags))
            {
                return;
            }
            DocumentManager manager = this.GetDocumentManager();
            if (manager != null)
            {
                // Open editors close without saving when deleting from disk and with a save prompt
                // otherwise; cancelling the prompt stops the removal.
                if (manager.Close(removeFromStorage ? __FRAMECLOSE.FRAMECLOSE_NoSave : __FRAMECLOSE.FRAMECLOSE_PromptSave) == VSConstants.E_ABORT)
                {
                    return;
                }
            }
            // The project file must be editable; a refusal surfaces as a prompt-save-cancelled COM
            // exception.
            if (!this.ProjectMgr.QueryEditProjectFile(false))
            {
                throw Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
            }

            // Children are removed first. If any child declines, such as a default reference whose
            // confirmation was answered No, it stays and the folder is kept.
            for (HierarchyNode child = this.FirstChild; child != null; child = child.NextSibling)
            {
                child.Remove(removeFromStorage);
            }
            if (this.FirstChild != null)
            {
                return;
            }

            //let us remove from parent if we have one.
            if (null != this.Parent)
            {
                // The folder is detached from its parent before its entry leaves the project file.
                this.Parent.RemoveChild(this);
            }

            this.OnItemDeleted();

            //Remove from the project file
            string document = this.GetMkDocument();
            // The path was captured before the item is dropped from the project file, so
            // DeleteFromStorage still receives it.
            this.ItemNode.RemoveFromProjectFile();

            // Remove it from storage if requested.
            if (removeFromStorage)
                DeleteFromStorage(document);

            // Since all the nodes that needed to be removed from the hierarchy
            // have been removed then explictly close the document. Failure
            // to do so will cause the project to be reloaded next time it is opened.
            //
            // The file must be closed after it has been removed from the hierarchy.
            // Otherwise the project node will be hidden and the Solution Explorer will
            // show the next project in the list.
            CloseDocumentWindow(this);

            // Fire out the change event if there is no one throwing the 
            // event at the project level
            VSREMOVEFILEFLAGS[] removeFileFlags = this.GetRemoveFileFlags(filePaths);
            // Only the first flag is used because filePaths holds a single entry.
            this.ProjectMgr.Tracker.OnItemRemoved(file, removeFileFlags[0]);

            this.OnInvalidateItems(this.Parent);
            // The parent is invalidated so the tree redraws, then this node is disposed and must
            // not be used afterwards.
            this.Dispose(true);
        }

        /// <overrides/>
        public override int ParseCanonicalName(string name, out uint itemId)
        {
            // The item id starts as nil and is only replaced when a node matches.
            const uint VSITEMID_NIL = uint.MaxValue;
            itemId = VSITEMID_NIL;
            // A trailing backslash on either side is ignored and case does not matter, so
            // "...\Sql" matches a Url of "...\sql\".
            name = name.TrimEnd('\\');
            string strUrl = Url.TrimEnd('\\');
            if (String.Compare(name, strUrl, StringComparison.OrdinalIgnoreCase) == 0)
            {
                itemId = this.ID;
                return VSConstants.S_OK;
            }

            // On a miss, the first child searches the subtree, then following siblings are tried;
            // S_FALSE means no node matched.
            if (FirstChild != null)
                FirstChild.ParseCanonicalName(name, out itemId);

            if (itemId == VSITEMID_NIL && NextSibling != null)
                NextSibling.ParseCanonicalName(name, out itemId);

            if (itemId != VSITEMID_NIL)
                return VSConstants.S_OK;
            return VSConstants.S_FALSE;
        }

        /// <overrides/>
        public override int MenuCommandId
        {
            get
            {
                // 4177 is the fallback id; a version string starting with "11" or "12" switches it
                // to 4198, e.g. "11.0" gives 4198 and "10.0" keeps 4177.
                int iID = 4177;
                string sVsVersion = OracleUILGlobal.VSGPkg.VisualStudioVersion;
                if (sVsVersion != null)
                    if (sVsVersion.Length > 0)
                        if (sVsVersion[0] == '1')
                            if (sVsVersion.Length > 1)
                                if ((sVsVersion[1] == '1') || (sVsVersion[1] == '2'))
                                    iID = 4198; // This wss changed for projects in VS2011 (1000) and VS2012 (1100)
                return iID;
            }
        }

        /// <overrides/>
        public override object GetIconHandle(bool open)
        {
            // Folders always show image 1, whether open or closed.
            int iCloseFolder = 1;
            return (ProjectMgr as OracleVsDBProjHierarchy).DBImageHandler.GetIconHandle(iCloseFolder);
        }

        /// <overrides/>
        protected override bool CanDeleteItem(__VSDELETEITEMOPERATION deleteOperation)
        {
            // Unlike references, folders also allow deletion from storage, still only when the
            // project permits deletion.
            return (deleteOperation == __VSDELETEITEMOPERATION.DELITEMOP_RemoveFromProject || deleteOperation == __VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage) && ProjectMgr.CanProjectDeleteItems;
        }
        /// <overrides/>
        protected override int ExecCommandOnNode(Guid guidCmdGroup, uint cmd, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            if (guidCmdGroup == OracleEXTVs.guidDataCmdId)
            {
                switch (cmd)
                {
                    case cmdidAddNewItem:
                        {
                            // The dialog's own return value is not passed on; the command reports
                            // S_OK once the dialog returns.
                            AddItemToHierarchy(HierarchyAddType.AddNewItem);
                            return VSConstants.S_OK;
                        }
                }
            }
            return base.ExecCommandOnNode(guidCmdGroup, cmd, nCmdexecopt, pvaIn, pvaOut);
        }

        /// <overrides/>
        protected override int QueryStatusOnNode(Guid guidCmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result)
        {
            if (guidCmdGroup == VsMenus.guidStandardCommandSet97)
            {
                // Clipboard, add-item and new-folder commands are forced on for folders; other
                // standard commands fall through to the base node.
                VSConstants.VSStd97CmdID id = (VSConstants.VSStd97CmdID)cmd;
                switch (id)
                {
                    case VSConstants.VSStd97CmdID.Copy:
                    case VSConstants.VSStd97CmdID.Cut:
                    case VSConstants.VSStd97CmdID.Paste:
                    case VSConstants.VSStd97CmdID.AddNewItem:
                    case VSConstants.VSStd97CmdID.AddExistingItem:
                    case VSConstants.VSStd97CmdID.NewFolder:
                        {
                            result |= QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
                            return VSConstants.S_OK;
                        }
                }
            }
            else if (guidCmdGroup == OracleEXTVs.guidDataCmdId)
            {
                switch (cmd)
                {
                    case cmdidAddNewItem:
                        {

                            // The data-group add command is always shown and enabled on folders.
                            result |= QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
                            return VSConstants.S_OK;
                        }
                }
            }
            return base.QueryStatusOnNode(guidCmdGroup, cmd, pCmdText, ref result);
        }

    }
}
