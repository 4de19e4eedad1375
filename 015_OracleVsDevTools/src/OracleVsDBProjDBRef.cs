/*
 * Models a database reference as a virtual-folder node in the project tree, with no file behind it
 * and excluded from source control. A private flag marks a reference as the default. The
 * set-as-default command clears the flag on the node that the Database References container
 * reports as default and sets it here. It then raises icon-change notifications for both nodes, so
 * image 4 (default) and image 5 (other) swap. Removing the default asks the user first. Renaming
 * updates the virtual name and the project item, then refreshes the property browser and reselects
 * the node. F1 help reuses one user context held by the project hierarchy.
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
using System.IO;
using System.Globalization;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Represents a database reference to a database defined in Server Explorer.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(true)]
    internal class OracleVsDBProjDBRef : HierarchyNode
    {
        /// <summary>
        /// Command identifier in the data command group, used by both ExecCommandOnNode and
        /// QueryStatusOnNode; the two must agree for the menu item to both appear and run.
        /// </summary>
        private const uint cmdidSetAsDefault = 0x301C;

        //Url - the full path to the virtual folder
        //VirtualNodeName - the folder name with no path info
        private bool m_fIsDefault;

        /// <summary>
        /// Construct the database reference node.
        /// </summary>
        /// <param name="root">Project node</param>
        /// <param name="Path">like db2} or {home\server1\dbname1 </param>
        /// <param name="e">Project Element the Database Reference</param>
        internal OracleVsDBProjDBRef(ProjectNode root, string Path, ProjectElement e)
            : base(root, e)
        {
            // Trailing backslashes are stripped so Caption's split and Url's combine work on a
            // clean path; e.g. "home\server1\dbname1\" becomes "home\server1\dbname1".
            VirtualNodeName = Path.TrimEnd('\\');
            // The reference maps to no file, so it is kept out of source control.
            ExcludeNodeFromScc = true;
            IsExpanded = false;
            // Default status is not read from the project element here; it stays false until
            // SetIsDefault is called.
            m_fIsDefault = false;
        }

        /// <overrides/>
        public override void Remove(bool removeFromStorage)
        {
            // Removing the default reference needs confirmation; No is preselected, and any answer
            // other than Yes leaves the node in place.
            if (GetIsDefault())
            {
                string strMsg = OracleSVCRes.GetString(OracleRESStr.DbProjRemoveDefDbRef);
                OracleVSGMsgBoxBtn msgBoxRes = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, strMsg, 0,
                    OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.NoIcon);
                if (msgBoxRes != OracleVSGMsgBoxBtn.Yes)
                    return;
            }
            base.Remove(removeFromStorage);
        }

        /// <overrides/>
        protected override bool CanDeleteItem(__VSDELETEITEMOPERATION deleteOperation)
        {
            // Only remove-from-project is allowed, never delete-from-storage, because nothing
            // exists on disk; the project itself must also permit deletion.
            return deleteOperation == __VSDELETEITEMOPERATION.DELITEMOP_RemoveFromProject && ProjectMgr.CanProjectDeleteItems;
        }

        /// <summary>
        /// Determine if the database reference is used by default, for clitargets
        /// </summary>
        /// <returns>True if default</returns>
        internal bool GetIsDefault()
        {
            return m_fIsDefault;
        }

        /// <summary>
        /// Set the connection string for the reference
        /// </summary>
        /// <param name="connStr">the connection string</param>
        internal void SetConnectionString(string connStr)
        {
            // Stored as metadata on the project item, so the value lives with the item in the
            // project file rather than on this node.
            ItemNode.SetMetadata("ConnectionString", connStr);
        }

        /// <summary>
        /// Set the reference to be used by default, for clitargets
        /// </summary>
        /// <param name="fIsDefault">Set to default</param>
        internal void SetIsDefault(bool fIsDefault)
        {
            // Only updates the flag; callers must raise the icon property change themselves, as
            // OnCmdSetAsDefault does, or the tree keeps the old icon.
            m_fIsDefault = fIsDefault;
        }

        /// <summary>
        /// Set the reference as default, for clitargets
        /// </summary>
        /// <returns>S_OK for success, an error code otherwise</returns>
        private int OnCmdSetAsDefault()
        {
            HierarchyNode pNode = null;
            OracleVsDBProjDBRefs pNodeDbRefs = null;
            // The container is found by its caption text; if it is absent the command fails with
            // E_UNEXPECTED before any flag changes.
            pNode = ProjectMgr.FindChild("Database References");
            if (pNode == null)
            {
                return VSConstants.E_UNEXPECTED;
            }
            pNodeDbRefs = (OracleVsDBProjDBRefs)pNode;

            // Captured before any change so its flag can be cleared and its icon refreshed
            // afterwards; null when no reference is default yet.
            OracleVsDBProjDBRef oldDBRefNode = pNodeDbRefs.GetDefDBRef();

            // The project must be allowed to become dirty before any flag is touched, so a refusal
            // leaves the old and new defaults unchanged.
            if (!(ProjectMgr as OracleVsDBProjHierarchy).CanMakeDirty())
                return VSConstants.E_FAIL;

            // Clearing the old default before setting this one keeps at most one reference flagged
            // through this command.
            if (oldDBRefNode != null)
                oldDBRefNode.SetIsDefault(false);

            SetIsDefault(true);

            // Icon changes are announced for both nodes because GetIconHandle chooses the image
            // from the flag.
            if (oldDBRefNode != null)
                (ProjectMgr as OracleVsDBProjHierarchy).OnPropertyChanged(oldDBRefNode, (int)__VSHPROPID.VSHPROPID_IconIndex, 0);

            (ProjectMgr as OracleVsDBProjHierarchy).OnPropertyChanged(this, (int)__VSHPROPID.VSHPROPID_IconIndex, 0);
            return VSConstants.S_OK;

        }

        /// <overrides/>
        public override object GetIconHandle(bool open)
        {
            int iReferenceIcon = -1;

            // Default references use image 4 and the others image 5 from the project's image list;
            // the open argument plays no part.
            if (m_fIsDefault)
                iReferenceIcon = 4;
            else
                iReferenceIcon = 5;

            return (ProjectMgr as OracleVsDBProjHierarchy).DBImageHandler.GetIconHandle(iReferenceIcon);
        }

        /// <overrides/>
        protected override NodeProperties CreatePropertiesObject()
        {
            return new DBRefNodeProperties(this);
        }

        /// <overrides/>
        protected override int ExecCommandOnNode(Guid guidCmdGroup, uint cmd, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            // Only set-as-default in the data group is handled here; every other command goes to
            // the base node.
            if (guidCmdGroup == OracleEXTVs.guidDataCmdId)
            {
                switch (cmd)
                {
                    case cmdidSetAsDefault:
                        {
                            if (GetIsDefault())
                            {
                                // If it's already the default - then we don't need to do anything.
                                // Just pretend it worked
                                return VSConstants.S_OK;
                            }
                            // Otherwise, change it for them.
                            else
                            {
                                return OnCmdSetAsDefault();
                            }
                        }
                }
            }
            return base.ExecCommandOnNode(guidCmdGroup, cmd, nCmdexecopt, pvaIn, pvaOut);
        }

        /// <overrides/>
        public override int MenuCommandId
        {
            get
            {
                // 4179 is the fallback id; a version string starting with "11" or "12" switches it
                // to 4200. E.g. "12.0" gives 4200, while "10.0", "9.0", null or a one-character
                // string keep 4179.
                int iID = 4179;
                string sVsVersion = OracleUILGlobal.VSGPkg.VisualStudioVersion;
                if (sVsVersion != null)
                    if (sVsVersion.Length > 0)
                        if (sVsVersion[0] == '1')
                            if (sVsVersion.Length > 1)
                                if ((sVsVersion[1] == '1') || (sVsVersion[1] == '2'))
                                    iID = 4200; // This wss changed for projects in VS2011 (1000) and VS2012 (1100)
                return iID;
            }
        }

        // we are virtual, so we sit in a virtual folder

        /// <overrides/>
        public override Guid ItemTypeGuid
        {
            get
            {
                // Reports a virtual folder item type, matching the lack of a backing file.
                return Microsoft.VisualStudio.VSConstants.GUID_ItemType_VirtualFolder;
            }
        }

        // we get called a lot, don't create a new UserContext, always reuse the same one
        /// <overrides/>
        public override object GetProperty(int propId)
        {
            // The single user context stored on the project hierarchy is created lazily and shared
            // with folder nodes. It is stripped and given this node's F1 keyword on every request,
            // so the node that asked last decides the help lookup.
            if (propId == (int)__VSHPROPID.VSHPROPID_UserContext)
            {
                if ((ProjectMgr as OracleVsDBProjHierarchy).UserContext == null)
                {
                    (ProjectMgr as OracleVsDBProjHierarchy).UserContext = OracleProviderUtilities.VSGPkg.ServiceProvider.CreateEmptyUserContext();
                }
                (ProjectMgr as OracleVsDBProjHierarchy).UserContext.RemoveAllSubcontext();
                (ProjectMgr as OracleVsDBProjHierarchy).UserContext.RemoveAttribute(null, null);
                (ProjectMgr as OracleVsDBProjHierarchy).UserContext.AddAttribute(VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1, "keyword", "Oracle.ODT.VSDevTools.ORADBPROJ.DBREFNODE");
                return (ProjectMgr as OracleVsDBProjHierarchy).UserContext;
            }
            else return base.GetProperty(propId);
        }

        /// <overrides/>
        public override string Url
        {
            get
            {
                // Built from the project file's directory plus the virtual name, with a trailing
                // backslash; e.g. a project at C:\p\a.proj and name db2 give C:\p\db2\.
                return Path.Combine(Path.GetDirectoryName(ProjectMgr.Url), VirtualNodeName) + "\\";
            }
        }

        /// <overrides/>
        public override string Caption
        {
            get
            {
                string strCaption = this.VirtualNodeName;
                // The caption is the last backslash-separated segment; "home\server1\dbname1"
                // shows as "dbname1", and a name with no separator shows whole.
                string[] rgstrCaption = strCaption.Split(Path.DirectorySeparatorChar);
                strCaption = rgstrCaption[rgstrCaption.GetUpperBound(0)];
                return strCaption;
            }
        }

        /// <overrides/>
        protected override int QueryStatusOnNode(Guid guidCmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result)
        {
            if (guidCmdGroup == VsMenus.guidStandardCommandSet97)
            {
                switch ((VSConstants.VSStd97CmdID)cmd)
                {
                    // Delete is shown and enabled, while Copy, Cut and Rename are reported as
                    // supported but invisible, so they drop out of this node's menus.
                    case VSConstants.VSStd97CmdID.Delete:
                        result |= QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
                        return VSConstants.S_OK;
                    case VSConstants.VSStd97CmdID.Copy:
                    case VSConstants.VSStd97CmdID.Cut:
                    case VSConstants.VSStd97CmdID.Rename:
                        result |= QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
                        return VSConstants.S_OK;
                }
            }
            else if (guidCmdGroup == OracleEXTVs.guidDataCmdId)
            {
                switch (cmd)
                {
                    case cmdidSetAsDefault:
                        {
                            // Set-as-default is always enabled; LATCHED checks it on the current
                            // default, and running it there again returns S_OK with no change.
                            result |= QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
                            if (GetIsDefault())
                                result |= QueryStatusResult.LATCHED;
                            return VSConstants.S_OK;
                        }
                }
            }

            return base.QueryStatusOnNode(guidCmdGroup, cmd, pCmdText, ref result);
        }

        /// <overrides/>
        public override int SetEditLabel(string label)
        {
            string fileName = Path.GetFileName(Url.TrimEnd('\\'));
            // An unchanged name, compared case-sensitively, is accepted without work.
            if (String.Compare(fileName, label, StringComparison.Ordinal) == 0)
            {
                return VSConstants.S_OK;
            }
            string newPath = System.IO.Path.Combine(new System.IO.DirectoryInfo(
                                        this.Url).Parent.FullName, label);
            // Siblings are compared by caption ignoring case, so a name that differs only in case
            // from another reference is refused with a message box, yet S_OK is still returned.
            for (HierarchyNode n = Parent.FirstChild; n != null; n = n.NextSibling)
            {
                if (n != this && String.Compare(n.Caption, label,
                    StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return ShowDBRefAlreadExistsErrorMessage(newPath);
                }
            }

            try
            {
                // The new virtual name keeps the parent's virtual name as its prefix, and the
                // project item is renamed to match.
                newPath = System.IO.Path.Combine(Parent.VirtualNodeName, label);
                VirtualNodeName = newPath;
                ItemNode.Rename(VirtualNodeName);
                IVsUIShell shell = ProjectMgr.GetService(typeof(SVsUIShell)) as IVsUIShell;
                // The property browser refresh, the caption notification and reselection in
                // Solution Explorer make the new name visible; any failure in this block is
                // rethrown as InvalidOperationException with the rename-folder message.
                ErrorHandler.ThrowOnFailure(shell.RefreshPropertyBrowser(0));

                OnPropertyChanged(this, (int)__VSHPROPID.VSHPROPID_Caption, 0);
                IVsUIHierarchyWindow w = UIHierarchyUtilities.GetUIHierarchyWindow(ProjectMgr.Site, HierarchyNode.SolutionExplorer);
                ErrorHandler.ThrowOnFailure(w.ExpandItem((IVsUIHierarchy)ProjectMgr, ID, EXPANDFLAGS.EXPF_SelectItem));
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture,
                    SR.GetString(SR.RenameFolder, CultureInfo.CurrentUICulture), e.Message));
            }

            return VSConstants.S_OK;
        }

        /// <summary>
        /// Shows a critical OK-only box naming the conflicting path and returns S_OK, so the caller
        /// treats the conflict as handled.
        /// </summary>
        int ShowDBRefAlreadExistsErrorMessage(string newPath)
        {
            string message = string.Format(CultureInfo.CurrentCulture, SR.GetString(
                SR.ReferenceAlreadyExists,
                CultureInfo.CurrentUICulture), newPath);
            string title = null;
            OLEMSGICON icon = OLEMSGICON.OLEMSGICON_CRITICAL;
            OLEMSGBUTTON buttons = OLEMSGBUTTON.OLEMSGBUTTON_OK;
            OLEMSGDEFBUTTON defaultButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;
            VsShellUtilities.ShowMessageBox(ProjectMgr.Site, title, message, icon, buttons, defaultButton);
            return VSConstants.S_OK;
        }

        /// <overrides/>
        public override string GetMkDocument()
        {
            // The document moniker is the synthetic Url, not a real file path.
            return Url; ;
        }
    }
}
