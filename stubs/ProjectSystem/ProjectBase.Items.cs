// Stand-in, continued: the members of the project framework (Microsoft.VisualStudio.Project) that the
// tools assembly's database project (OracleVsDBProjHierarchy, its file, folder and reference nodes and
// its factory) calls: renaming, removing and adding items on disk and in the project, the project's
// IVsProject3 side, drag and drop of project items, template tokens, and the framework's messages.
// The shell is reached through the services of the site the package hands in. Only the called members.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using IServiceProvider = System.IServiceProvider;
using IDataObject = Microsoft.VisualStudio.OLE.Interop.IDataObject;

namespace Microsoft.VisualStudio.Project
{
    public partial class ProjectElement
    {
        private Microsoft.Build.Evaluation.ProjectItem item;

        /// <summary>An element made from an item of the MSBuild project.</summary>
        public ProjectElement(ProjectNode project, Microsoft.Build.Evaluation.ProjectItem existingItem, bool isVirtual)
            : this(project, existingItem.EvaluatedInclude, existingItem.ItemType, isVirtual)
        {
            this.item = existingItem;
            this.RefreshProperties();
        }

        public Microsoft.Build.Evaluation.ProjectItem Item
        {
            get { return this.item; }
        }

        public void SetMetadata(string attributeName, string attributeValue)
        {
            this.SetMetadataValue(attributeName, attributeValue);
            if (this.item != null)
            {
                if (String.Equals(attributeName, ProjectFileConstants.Include, StringComparison.OrdinalIgnoreCase))
                {
                    this.item.UnevaluatedInclude = attributeValue;
                }
                else
                {
                    this.item.SetMetadataValue(attributeName, attributeValue);
                }
            }
        }

        /// <summary>Reads the item's include and metadata again from the MSBuild item.</summary>
        public void RefreshProperties()
        {
            if (this.item == null)
            {
                return;
            }
            this.SetMetadataValue(ProjectFileConstants.Include, this.item.EvaluatedInclude);
            foreach (Microsoft.Build.Evaluation.ProjectMetadata metadata in this.item.Metadata)
            {
                this.SetMetadataValue(metadata.Name, metadata.EvaluatedValue);
            }
        }
    }

    public abstract partial class HierarchyNode
    {
        public HierarchyNode LastChild
        {
            get
            {
                HierarchyNode last = this.FirstChild;
                while (last != null && last.NextSibling != null)
                {
                    last = last.NextSibling;
                }
                return last;
            }
        }

        /// <summary>Adds the child; when told to, tells the shell the parent's items changed.</summary>
        public virtual void AddChild(HierarchyNode node, bool notify)
        {
            this.AddChild(node);
            if (notify)
            {
                this.OnItemsAppended(this);
            }
        }

        public virtual void OnItemsAppended(HierarchyNode parent)
        {
            // MPF also returns early when the project's EventTriggeringFlag holds
            // DoNotTriggerHierarchyEvents. This stub has no such check, so the advised sinks are
            // told even while the project asks for hierarchy events to be held back.
            if (this.ProjectMgr == null)
            {
                return;
            }
            foreach (IVsHierarchyEvents sink in new List<IVsHierarchyEvents>(this.ProjectMgr.HierarchyEventSinks))
            {
                sink.OnItemsAppended(parent.ID);
            }
        }

        /// <summary>
        /// Tells the hierarchy's listeners (the sinks the shell advised, and PropertyChanged) that a
        /// property of a node changed.
        /// </summary>
        public virtual void OnPropertyChanged(HierarchyNode node, int propid, uint flags)
        {
            // As in OnItemsAppended, MPF skips the sinks when EventTriggeringFlag holds
            // DoNotTriggerHierarchyEvents. This stub always calls them, and then the
            // PropertyChanged delegate.
            if (this.ProjectMgr == null)
            {
                return;
            }
            foreach (IVsHierarchyEvents sink in new List<IVsHierarchyEvents>(this.ProjectMgr.HierarchyEventSinks))
            {
                sink.OnPropertyChanged(node.ID, propid, flags);
            }
            if (this.ProjectMgr.PropertyChanged != null)
            {
                this.ProjectMgr.PropertyChanged(node, propid);
            }
        }

        /// <summary>Tells the shell to read the node's children again.</summary>
        public virtual void InvalidateNode()
        {
            if (this.ProjectMgr == null)
            {
                return;
            }
            foreach (IVsHierarchyEvents sink in new List<IVsHierarchyEvents>(this.ProjectMgr.HierarchyEventSinks))
            {
                sink.OnInvalidateItems(this.ID);
            }
        }

        internal int InternalExecCommandOnNode(Guid cmdGroup, uint cmdId, uint cmdExecOpt, IntPtr vaIn, IntPtr vaOut)
        {
            return this.ExecCommandOnNode(cmdGroup, cmdId, cmdExecOpt, vaIn, vaOut);
        }

        public virtual void ReDraw(UIHierarchyElement element)
        {
            if ((element & UIHierarchyElement.Caption) != 0)
            {
                this.OnPropertyChanged(this, (int)__VSHPROPID.VSHPROPID_Caption, 0);
            }
            if ((element & UIHierarchyElement.Icon) != 0)
            {
                this.OnPropertyChanged(this, (int)__VSHPROPID.VSHPROPID_IconIndex, 0);
            }
            if ((element & UIHierarchyElement.SccState) != 0)
            {
                this.OnPropertyChanged(this, (int)__VSHPROPID.VSHPROPID_StateIconIndex, 0);
            }
        }

        /// <summary>The lower-cased moniker of the node with the given ID.</summary>
        public virtual int GetCanonicalName(uint itemId, out string name)
        {
            HierarchyNode node = this.ProjectMgr != null ? this.ProjectMgr.NodeFromItemId(itemId) : null;
            name = node != null ? node.GetMkDocument() : null;
            if (name != null)
            {
                name = name.ToLower(CultureInfo.InvariantCulture);
            }
            return node != null ? VSConstants.S_OK : VSConstants.E_FAIL;
        }

        protected virtual void CloseDocumentWindow(HierarchyNode node)
        {
            DocumentManager manager = node.GetDocumentManager();
            if (manager != null)
            {
                manager.Close(__FRAMECLOSE.FRAMECLOSE_PromptSave);
            }
        }

        protected virtual void DeleteFromStorage(string path)
        {
            if (File.Exists(path))
            {
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
        }

        protected internal virtual VSQUERYREMOVEFILEFLAGS[] GetQueryRemoveFileFlags(string[] files)
        {
            VSQUERYREMOVEFILEFLAGS[] flags = new VSQUERYREMOVEFILEFLAGS[files.Length];
            for (int i = 0; i < flags.Length; i++)
            {
                flags[i] = VSQUERYREMOVEFILEFLAGS.VSQUERYREMOVEFILEFLAGS_NoFlags;
            }
            return flags;
        }

        protected internal virtual VSREMOVEFILEFLAGS[] GetRemoveFileFlags(string[] files)
        {
            VSREMOVEFILEFLAGS[] flags = new VSREMOVEFILEFLAGS[files.Length];
            for (int i = 0; i < flags.Length; i++)
            {
                flags[i] = VSREMOVEFILEFLAGS.VSREMOVEFILEFLAGS_NoFlags;
            }
            return flags;
        }

        /// <summary>Shows a context menu of the shell at the given point.</summary>
        protected virtual int ShowContextMenu(int menuId, Guid menuGroup, POINTS points)
        {
            IVsUIShell shell = this.GetService(typeof(SVsUIShell)) as IVsUIShell;
            if (shell == null)
            {
                return VSConstants.E_FAIL;
            }
            POINTS[] pnts = new POINTS[] { points };
            return shell.ShowContextMenu(0, ref menuGroup, menuId, pnts, this as IOleCommandTarget);
        }
    }

    public partial class FileNode
    {
        protected internal virtual bool IsFileOnDisk(string path)
        {
            return File.Exists(path);
        }

        protected virtual void RenameInStorage(string oldName, string newName)
        {
            File.Move(oldName, newName);
        }
    }

    /// <summary>A file shown beneath another file of the project.</summary>
    public class DependentFileNode : FileNode
    {
        public DependentFileNode(ProjectNode root, ProjectElement element)
            : base(root, element)
        {
        }
    }

    public abstract partial class ProjectNode : IVsProject3, IVsUIHierarchy
    {
        /// <summary>Which events a change of the project raises.</summary>
        [Flags]
        public enum EventTriggering
        {
            TriggerAll = 0,
            DoNotTriggerHierarchyEvents = 1,
            DoNotTriggerTrackerEvents = 2
        }

        private EventTriggering eventTriggeringFlag = EventTriggering.TriggerAll;
        private int suspendMSBuildCounter;

        /// <summary>Raised by OnPropertyChanged for every node of this project.</summary>
        public Action<HierarchyNode, int> PropertyChanged;

        internal IEnumerable<IVsHierarchyEvents> HierarchyEventSinks
        {
            get { return this.hierarchyEventSinks.Values; }
        }

        public EventTriggering EventTriggeringFlag
        {
            get { return this.eventTriggeringFlag; }
            set { this.eventTriggeringFlag = value; }
        }

        public Url BaseURI
        {
            // MPF's BaseURI is the folder of the project file, with a trailing backslash. This
            // stub wraps the project's Url itself, so it names the project file, not its folder.
            get { return new Url(this.Url); }
        }

        protected virtual bool CanFileNodesHaveChilds
        {
            get { return false; }
        }

        public virtual int IsDirty(out int isDirty)
        {
            isDirty = this.IsProjectFileDirty ? 1 : 0;
            return VSConstants.S_OK;
        }

        /// <summary>Holds back the evaluations of the MSBuild project until ResumeMSBuild.</summary>
        public void SuspendMSBuild()
        {
            this.suspendMSBuildCounter++;
        }

        /// <summary>
        /// The target argument is ignored. When the count falls back to zero and the project has
        /// changed, MPF builds that target, while this stub only re-evaluates the MSBuild project.
        /// A Resume without a matching Suspend leaves the count at zero and re-evaluates at once.
        /// </summary>
        public void ResumeMSBuild(string target)
        {
            if (this.suspendMSBuildCounter > 0)
            {
                this.suspendMSBuildCounter--;
            }
            if (this.suspendMSBuildCounter == 0 && this.BuildProject != null)
            {
                this.BuildProject.ReevaluateIfNecessary();
            }
        }

        protected internal virtual VSQUERYADDFILEFLAGS[] GetQueryAddFileFlags(string[] files)
        {
            VSQUERYADDFILEFLAGS[] flags = new VSQUERYADDFILEFLAGS[files.Length];
            for (int i = 0; i < flags.Length; i++)
            {
                flags[i] = VSQUERYADDFILEFLAGS.VSQUERYADDFILEFLAGS_NoFlags;
            }
            return flags;
        }

        /// <summary>Finds or makes the folder nodes of a path relative to the project; returns the last.</summary>
        public HierarchyNode CreateFolderNodes(string path)
        {
            // A path that is empty or holds only separators gives the project node itself here,
            // where MPF throws ArgumentNullException for an empty path.
            HierarchyNode parent = this;
            string relative = String.Empty;
            foreach (string part in path.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                relative = relative + part + "\\";
                HierarchyNode child = null;
                for (HierarchyNode n = parent.FirstChild; n != null; n = n.NextSibling)
                {
                    if (n is FolderNode && String.Equals(n.VirtualNodeName.TrimEnd('\\'), relative.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
                    {
                        child = n;
                        break;
                    }
                }
                if (child == null)
                {
                    child = this.CreateFolderNode(relative, new ProjectElement(this, relative, ProjectFileConstants.Folder));
                    parent.AddChild(child);
                }
                parent = child;
            }
            return parent;
        }

        /// <summary>Adds a node for an item that already stands on disk: a folder or a file.</summary>
        protected virtual HierarchyNode AddNodeIfTargetExistInStorage(HierarchyNode parentNode, string name, string targetPath)
        {
            if (Directory.Exists(targetPath))
            {
                string relative = this.MakeRelative(targetPath);
                FolderNode folder = this.CreateFolderNode(relative.TrimEnd('\\') + "\\", new ProjectElement(this, relative, ProjectFileConstants.Folder));
                parentNode.AddChild(folder);
                return folder;
            }
            if (File.Exists(targetPath))
            {
                return this.AddNewFileNodeToHierarchy(parentNode, targetPath);
            }
            // When the target is neither a folder nor a file, this gives null, where MPF hands
            // back parentNode unchanged.
            return null;
        }

        /// <summary>Copies a template to the new item's path.</summary>
        protected virtual void AddFileFromTemplate(string source, string target)
        {
            // MPF creates the target's folder before copying. This stub copies at once, so a
            // target folder that does not exist yet makes File.Copy throw. An existing target is
            // overwritten, and when source and target resolve to the same full path, nothing is
            // copied.
            if (!String.Equals(Path.GetFullPath(source), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase))
            {
                File.Copy(source, target, true);
            }
        }

        /// <summary>The node stays; its open document is closed before the file under it is replaced.</summary>
        protected virtual void OverwriteExistingItem(HierarchyNode existingNode)
        {
            this.CloseDocumentWindow(existingNode);
        }

        /// <summary>Runs an add-item wizard of the shell (EnvDTE) for the new item.</summary>
        protected internal virtual VSADDRESULT RunWizard(HierarchyNode parentNode, string itemName, string wizardToRun, IntPtr dlgOwner)
        {
            EnvDTE.DTE dte = this.GetService(typeof(EnvDTE.DTE)) as EnvDTE.DTE;
            if (dte == null)
            {
                return VSADDRESULT.ADDRESULT_Failure;
            }
            object[] contextParams = new object[]
            {
                EnvDTE.Constants.vsWizardAddItem,
                this.Caption,
                null,
                this.GetBaseDirectoryForAddingFiles(parentNode),
                Path.GetFileNameWithoutExtension(itemName),
                String.Empty,
                false
            };
            EnvDTE.wizardResult result = dte.LaunchWizard(wizardToRun, ref contextParams);
            switch (result)
            {
                case EnvDTE.wizardResult.wizardResultSuccess:
                    return VSADDRESULT.ADDRESULT_Success;
                case EnvDTE.wizardResult.wizardResultCancel:
                    return VSADDRESULT.ADDRESULT_Cancel;
                default:
                    return VSADDRESULT.ADDRESULT_Failure;
            }
        }

        /// <summary>The nodes of this project selected in the shell.</summary>
        public IList<HierarchyNode> GetSelectedNodes()
        {
            List<HierarchyNode> selected = new List<HierarchyNode>();
            IVsMonitorSelection monitor = this.GetService(typeof(SVsShellMonitorSelection)) as IVsMonitorSelection;
            if (monitor == null)
            {
                return selected;
            }
            IntPtr hierarchyPtr, containerPtr;
            uint itemId;
            IVsMultiItemSelect multiSelect;
            ErrorHandler.ThrowOnFailure(monitor.GetCurrentSelection(out hierarchyPtr, out itemId, out multiSelect, out containerPtr));
            try
            {
                if (multiSelect != null)
                {
                    uint count;
                    int singleHierarchy;
                    ErrorHandler.ThrowOnFailure(multiSelect.GetSelectionInfo(out count, out singleHierarchy));
                    VSITEMSELECTION[] items = new VSITEMSELECTION[count];
                    ErrorHandler.ThrowOnFailure(multiSelect.GetSelectedItems(0, count, items));
                    foreach (VSITEMSELECTION item in items)
                    {
                        HierarchyNode node = this.NodeFromItemId(item.itemid);
                        if (node != null && (item.pHier == null || Utilities.IsSameComObject(item.pHier, this)))
                        {
                            selected.Add(node);
                        }
                    }
                }
                else if (hierarchyPtr != IntPtr.Zero)
                {
                    // MPF first checks that the hierarchy the shell reports is this project. This
                    // stub looks the item ID up here whatever hierarchy was selected, so an ID
                    // from another project that also exists here gives this project's node.
                    HierarchyNode node = this.NodeFromItemId(itemId);
                    if (node != null)
                    {
                        selected.Add(node);
                    }
                }
            }
            finally
            {
                if (hierarchyPtr != IntPtr.Zero)
                {
                    Marshal.Release(hierarchyPtr);
                }
                if (containerPtr != IntPtr.Zero)
                {
                    Marshal.Release(containerPtr);
                }
            }
            return selected;
        }

        /// <summary>What kind of items a data object carries: shell files, project items, or none.</summary>
        public static DropDataType QueryDropDataType(IDataObject pDataObject)
        {
            if (DragDropHelper.HasFormat(pDataObject, DragDropHelper.CF_HDROP))
            {
                return DropDataType.Shell;
            }
            if (DragDropHelper.HasFormat(pDataObject, DragDropHelper.CF_VSSTGPROJECTITEMS))
            {
                return DropDataType.VsStg;
            }
            if (DragDropHelper.HasFormat(pDataObject, DragDropHelper.CF_VSREFPROJECTITEMS))
            {
                return DropDataType.VsRef;
            }
            return DropDataType.None;
        }

        private string MakeRelative(string path)
        {
            string folder = this.ProjectFolder;
            if (!String.IsNullOrEmpty(folder) && path.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
            {
                return path.Substring(folder.Length).TrimStart('\\', '/');
            }
            return path;
        }

        // IVsUIHierarchy: the shell's view of the project's nodes, by item ID

        private readonly Dictionary<uint, IVsHierarchyEvents> hierarchyEventSinks = new Dictionary<uint, IVsHierarchyEvents>();
        private uint nextEventSinkCookie = 1;

        int IVsHierarchy.SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
        {
            return this.SetSite(psp);
        }

        int IVsHierarchy.GetSite(out Microsoft.VisualStudio.OLE.Interop.IServiceProvider ppSP)
        {
            return this.GetSite(out ppSP);
        }

        int IVsHierarchy.QueryClose(out int pfCanClose)
        {
            pfCanClose = 1;
            return VSConstants.S_OK;
        }

        int IVsHierarchy.Close()
        {
            this.Close();
            return VSConstants.S_OK;
        }

        int IVsHierarchy.GetGuidProperty(uint itemid, int propid, out Guid pguid)
        {
            HierarchyNode node = this.NodeFromItemId(itemid);
            pguid = Guid.Empty;
            return node != null ? node.GetGuidProperty(propid, out pguid) : VSConstants.E_INVALIDARG;
        }

        int IVsHierarchy.SetGuidProperty(uint itemid, int propid, ref Guid rguid)
        {
            // MPF hands SetGuidProperty and SetProperty to the node with that item ID. This stub
            // refuses both for every item, so a change through IVsHierarchy, such as a rename
            // typed into Solution Explorer (VSHPROPID_EditLabel), never reaches the node.
            return VSConstants.E_NOTIMPL;
        }

        int IVsHierarchy.GetProperty(uint itemid, int propid, out object pvar)
        {
            HierarchyNode node = this.NodeFromItemId(itemid);
            pvar = node != null ? node.GetProperty(propid) : null;
            return pvar != null ? VSConstants.S_OK : VSConstants.DISP_E_MEMBERNOTFOUND;
        }

        int IVsHierarchy.SetProperty(uint itemid, int propid, object var)
        {
            return VSConstants.E_NOTIMPL;
        }

        int IVsHierarchy.GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested)
        {
            ppHierarchyNested = IntPtr.Zero;
            pitemidNested = VSConstants.VSITEMID_NIL;
            return VSConstants.E_FAIL;
        }

        int IVsHierarchy.GetCanonicalName(uint itemid, out string pbstrName)
        {
            return this.GetCanonicalName(itemid, out pbstrName);
        }

        int IVsHierarchy.ParseCanonicalName(string pszName, out uint pitemid)
        {
            return this.ParseCanonicalName(pszName, out pitemid);
        }

        int IVsHierarchy.AdviseHierarchyEvents(IVsHierarchyEvents pEventSink, out uint pdwCookie)
        {
            pdwCookie = this.nextEventSinkCookie++;
            this.hierarchyEventSinks[pdwCookie] = pEventSink;
            return VSConstants.S_OK;
        }

        int IVsHierarchy.UnadviseHierarchyEvents(uint dwCookie)
        {
            this.hierarchyEventSinks.Remove(dwCookie);
            return VSConstants.S_OK;
        }

        int IVsHierarchy.Unused0() { return VSConstants.E_NOTIMPL; }
        int IVsHierarchy.Unused1() { return VSConstants.E_NOTIMPL; }
        int IVsHierarchy.Unused2() { return VSConstants.E_NOTIMPL; }
        int IVsHierarchy.Unused3() { return VSConstants.E_NOTIMPL; }
        int IVsHierarchy.Unused4() { return VSConstants.E_NOTIMPL; }

        int IVsUIHierarchy.SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp) { return ((IVsHierarchy)this).SetSite(psp); }
        int IVsUIHierarchy.GetSite(out Microsoft.VisualStudio.OLE.Interop.IServiceProvider ppSP) { return ((IVsHierarchy)this).GetSite(out ppSP); }
        int IVsUIHierarchy.QueryClose(out int pfCanClose) { return ((IVsHierarchy)this).QueryClose(out pfCanClose); }
        int IVsUIHierarchy.Close() { return ((IVsHierarchy)this).Close(); }
        int IVsUIHierarchy.GetGuidProperty(uint itemid, int propid, out Guid pguid) { return ((IVsHierarchy)this).GetGuidProperty(itemid, propid, out pguid); }
        int IVsUIHierarchy.SetGuidProperty(uint itemid, int propid, ref Guid rguid) { return ((IVsHierarchy)this).SetGuidProperty(itemid, propid, ref rguid); }
        int IVsUIHierarchy.GetProperty(uint itemid, int propid, out object pvar) { return ((IVsHierarchy)this).GetProperty(itemid, propid, out pvar); }
        int IVsUIHierarchy.SetProperty(uint itemid, int propid, object var) { return ((IVsHierarchy)this).SetProperty(itemid, propid, var); }
        int IVsUIHierarchy.GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested) { return ((IVsHierarchy)this).GetNestedHierarchy(itemid, ref iidHierarchyNested, out ppHierarchyNested, out pitemidNested); }
        int IVsUIHierarchy.GetCanonicalName(uint itemid, out string pbstrName) { return ((IVsHierarchy)this).GetCanonicalName(itemid, out pbstrName); }
        int IVsUIHierarchy.ParseCanonicalName(string pszName, out uint pitemid) { return ((IVsHierarchy)this).ParseCanonicalName(pszName, out pitemid); }
        int IVsUIHierarchy.AdviseHierarchyEvents(IVsHierarchyEvents pEventSink, out uint pdwCookie) { return ((IVsHierarchy)this).AdviseHierarchyEvents(pEventSink, out pdwCookie); }
        int IVsUIHierarchy.UnadviseHierarchyEvents(uint dwCookie) { return ((IVsHierarchy)this).UnadviseHierarchyEvents(dwCookie); }
        int IVsUIHierarchy.Unused0() { return VSConstants.E_NOTIMPL; }
        int IVsUIHierarchy.Unused1() { return VSConstants.E_NOTIMPL; }
        int IVsUIHierarchy.Unused2() { return VSConstants.E_NOTIMPL; }
        int IVsUIHierarchy.Unused3() { return VSConstants.E_NOTIMPL; }
        int IVsUIHierarchy.Unused4() { return VSConstants.E_NOTIMPL; }

        int IVsUIHierarchy.QueryStatusCommand(uint itemid, ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            // MPF answers this query from the command status of the selected nodes. This stub
            // reports every command as unsupported, whatever the item or group, though ExecCommand
            // below still runs commands on a node.
            return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        int IVsUIHierarchy.ExecCommand(uint itemid, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            HierarchyNode node = this.NodeFromItemId(itemid);
            return node != null ? node.InternalExecCommandOnNode(pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut) : VSConstants.E_INVALIDARG;
        }

        // IVsProject3

        public virtual int IsDocumentInProject(string pszMkDocument, out int pfFound, VSDOCUMENTPRIORITY[] pdwPriority, out uint pitemid)
        {
            HierarchyNode node = this.FindChild(pszMkDocument);
            pfFound = node != null ? 1 : 0;
            pitemid = node != null ? node.ID : VSConstants.VSITEMID_NIL;
            if (pdwPriority != null && pdwPriority.Length > 0)
            {
                pdwPriority[0] = node != null ? VSDOCUMENTPRIORITY.DP_Standard : VSDOCUMENTPRIORITY.DP_Unsupported;
            }
            return VSConstants.S_OK;
        }

        public virtual int GetMkDocument(uint itemid, out string pbstrMkDocument)
        {
            HierarchyNode node = this.NodeFromItemId(itemid);
            pbstrMkDocument = node != null ? node.GetMkDocument() : null;
            return node != null ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
        }

        public virtual int OpenItem(uint itemid, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame)
        {
            ppWindowFrame = null;
            HierarchyNode node = this.NodeFromItemId(itemid);
            DocumentManager manager = node != null ? node.GetDocumentManager() : null;
            if (manager == null)
            {
                return VSConstants.E_FAIL;
            }
            return manager.Open(ref rguidLogicalView, punkDocDataExisting, out ppWindowFrame, WindowFrameShowAction.DoNotShow);
        }

        public virtual int OpenItemWithSpecific(uint itemid, uint grfEditorFlags, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame)
        {
            ppWindowFrame = null;
            HierarchyNode node = this.NodeFromItemId(itemid);
            DocumentManager manager = node != null ? node.GetDocumentManager() : null;
            if (manager == null)
            {
                return VSConstants.E_FAIL;
            }
            return manager.OpenWithSpecific(grfEditorFlags, ref rguidEditorType, pszPhysicalView, ref rguidLogicalView, punkDocDataExisting, out ppWindowFrame, WindowFrameShowAction.DoNotShow);
        }

        public virtual int GetItemContext(uint itemid, out Microsoft.VisualStudio.OLE.Interop.IServiceProvider ppSP)
        {
            ppSP = null;
            return VSConstants.S_OK;
        }

        public virtual int GenerateUniqueItemName(uint itemidLoc, string pszExt, string pszSuggestedRoot, out string pbstrItemName)
        {
            HierarchyNode parent = this.NodeFromItemId(itemidLoc) ?? this;
            string folder = this.GetBaseDirectoryForAddingFiles(parent);
            string root = String.IsNullOrEmpty(pszSuggestedRoot) ? "Item" : pszSuggestedRoot;
            int i = 1;
            pbstrItemName = root + i + pszExt;
            while (File.Exists(Path.Combine(folder, pbstrItemName)) || Directory.Exists(Path.Combine(folder, pbstrItemName)))
            {
                i++;
                pbstrItemName = root + i + pszExt;
            }
            return VSConstants.S_OK;
        }

        public virtual int RemoveItem(uint dwReserved, uint itemid, out int pfResult)
        {
            HierarchyNode node = this.NodeFromItemId(itemid);
            pfResult = node != null ? 1 : 0;
            if (node != null)
            {
                node.Remove(false);
            }
            return node != null ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
        }

        public virtual int ReopenItem(uint itemid, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame)
        {
            return this.OpenItemWithSpecific(itemid, 0, ref rguidEditorType, pszPhysicalView, ref rguidLogicalView, punkDocDataExisting, out ppWindowFrame);
        }

        public virtual int TransferItem(string pszMkDocumentOld, string pszMkDocumentNew, IVsWindowFrame punkWindowFrame)
        {
            HierarchyNode node = this.FindChild(pszMkDocumentOld);
            if (node == null || node.ItemNode == null)
            {
                return VSConstants.E_FAIL;
            }
            node.ItemNode.Rename(this.MakeRelative(pszMkDocumentNew));
            return VSConstants.S_OK;
        }
    }

    /// <summary>The kinds of data a drop onto the project brings.</summary>
    public enum DropDataType
    {
        None,
        Shell,
        VsStg,
        VsRef
    }

    public partial class TrackDocumentsHelper
    {
        public bool CanRenameItem(string oldFileName, string newFileName, VSRENAMEFILEFLAGS flag)
        {
            IVsTrackProjectDocuments2 tracker = this.Tracker;
            // While EventTriggeringFlag holds DoNotTriggerTrackerEvents, MPF's CanRenameItem
            // answers true without asking the tracker. This stub asks the tracker regardless,
            // though OnItemRenamed below does honour that flag. With no tracker service, the
            // rename is allowed.
            if (tracker == null)
            {
                return true;
            }
            int canContinue;
            ErrorHandler.ThrowOnFailure(tracker.OnQueryRenameFile(this.projectMgr as IVsProject, oldFileName, newFileName, flag, out canContinue));
            return canContinue != 0;
        }

        public void OnItemRenamed(string oldFileName, string newFileName, VSRENAMEFILEFLAGS flag)
        {
            IVsTrackProjectDocuments2 tracker = this.Tracker;
            if (tracker != null && (this.projectMgr.EventTriggeringFlag & ProjectNode.EventTriggering.DoNotTriggerTrackerEvents) == 0)
            {
                ErrorHandler.ThrowOnFailure(tracker.OnAfterRenameFile(this.projectMgr as IVsProject, oldFileName, newFileName, flag));
            }
        }
    }

    public abstract partial class DocumentManager
    {
        /// <summary>
        /// Looks the node's document up in the running document table: whether it is open, dirty,
        /// and opened through this node, with its cookie and document data.
        /// </summary>
        protected void GetDocInfo(out bool isOpen, out bool isDirty, out bool isOpenedByUs, out uint docCookie, out IVsPersistDocData persistDocData)
        {
            isOpen = isDirty = isOpenedByUs = false;
            docCookie = 0;
            persistDocData = null;
            if (this.node == null || this.node.ProjectMgr == null || this.node.ProjectMgr.IsClosed)
            {
                return;
            }
            IVsRunningDocumentTable rdt = this.node.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
            if (rdt == null)
            {
                return;
            }
            IVsHierarchy hierarchy;
            uint itemId;
            IntPtr docData = IntPtr.Zero;
            try
            {
                ErrorHandler.ThrowOnFailure(rdt.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_NoLock, this.node.Url, out hierarchy, out itemId, out docData, out docCookie));
                if (docData == IntPtr.Zero)
                {
                    return;
                }
                isOpen = true;
                isOpenedByUs = itemId == this.node.ID && Utilities.IsSameComObject(hierarchy, this.node.ProjectMgr);
                persistDocData = Marshal.GetObjectForIUnknown(docData) as IVsPersistDocData;
                if (persistDocData != null)
                {
                    int dirty;
                    ErrorHandler.ThrowOnFailure(persistDocData.IsDocDataDirty(out dirty));
                    isDirty = dirty != 0;
                }
            }
            finally
            {
                if (docData != IntPtr.Zero)
                {
                    Marshal.Release(docData);
                }
            }
        }

        /// <summary>Sets the owner caption of every document window that shows the given document data.</summary>
        public static void UpdateCaption(IServiceProvider site, string caption, IntPtr docData)
        {
            IVsUIShell shell = site != null ? site.GetService(typeof(SVsUIShell)) as IVsUIShell : null;
            if (shell == null || docData == IntPtr.Zero)
            {
                return;
            }
            IEnumWindowFrames frames;
            ErrorHandler.ThrowOnFailure(shell.GetDocumentWindowEnum(out frames));
            IVsWindowFrame[] frame = new IVsWindowFrame[1];
            uint fetched;
            object docDataObject = Marshal.GetObjectForIUnknown(docData);
            while (frames.Next(1, frame, out fetched) == VSConstants.S_OK && fetched == 1)
            {
                object frameDocData;
                ErrorHandler.ThrowOnFailure(frame[0].GetProperty((int)__VSFPROPID.VSFPROPID_DocData, out frameDocData));
                if (Utilities.IsSameComObject(frameDocData, docDataObject))
                {
                    ErrorHandler.ThrowOnFailure(frame[0].SetProperty((int)__VSFPROPID.VSFPROPID_OwnerCaption, caption));
                }
            }
        }
    }

    public abstract partial class ProjectFactory
    {
        private Microsoft.Build.Evaluation.ProjectCollection buildEngine = Microsoft.Build.Evaluation.ProjectCollection.GlobalProjectCollection;
        private Microsoft.Build.Evaluation.Project buildProject;

        protected Microsoft.Build.Evaluation.ProjectCollection BuildEngine
        {
            get { return this.buildEngine; }
        }

        protected Microsoft.Build.Evaluation.Project BuildProject
        {
            get { return this.buildProject; }
            set { this.buildProject = value; }
        }
    }

    internal static partial class NativeMethods
    {
        public const int MAX_PATH = 260;
        public const int SW_HIDE = 0;
        public const int SW_SHOWNORMAL = 1;
        public const int SW_SHOW = 5;

        /// <summary>True when both paths name the same file.</summary>
        public static bool IsSamePath(string file1, string file2)
        {
            if (String.IsNullOrEmpty(file1) || String.IsNullOrEmpty(file2))
            {
                return String.IsNullOrEmpty(file1) && String.IsNullOrEmpty(file2);
            }
            return String.Equals(Path.GetFullPath(file1).TrimEnd('\\', '/'), Path.GetFullPath(file2).TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase);
        }
    }

    internal static class UnsafeNativeMethods
    {
        // The clipboard format's id through Windows Forms, which registers it with the system's
        // clipboard (user32's RegisterClipboardFormat on Windows; Mono has no user32).
        public static ushort RegisterClipboardFormat(string format)
        {
            return (ushort)System.Windows.Forms.DataFormats.GetFormat(format).Id;
        }
    }

    /// <summary>The names of the project file's items and metadata.</summary>
    public static class ProjectFileConstants
    {
        public const string Include = "Include";
        public const string Folder = "Folder";
        public const string Content = "Content";
        public const string Compile = "Compile";
        public const string SubType = "SubType";
        public const string DependentUpon = "DependentUpon";
        public const string Link = "Link";
    }

    /// <summary>A URL of the project (its file), made from a path or a URI.</summary>
    public class Url
    {
        private readonly Uri uri;

        public Url(string path)
        {
            // MPF's Url keeps a relative path relative and also takes non-file URIs. This stub
            // resolves every string against the current directory through Path.GetFullPath, and an
            // empty or null one gives that directory itself, so AbsoluteUrl is a local full path.
            this.uri = new Uri(Path.GetFullPath(String.IsNullOrEmpty(path) ? "." : path));
        }

        public Uri Uri
        {
            get { return this.uri; }
        }

        public string AbsoluteUrl
        {
            get { return this.uri.LocalPath; }
        }
    }

    /// <summary>Helpers of the framework.</summary>
    public static class Utilities
    {
        /// <summary>True when both objects are the same COM object (same IUnknown).</summary>
        public static bool IsSameComObject(object obj1, object obj2)
        {
            if (obj1 == null || obj2 == null)
            {
                return false;
            }
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }
            IntPtr unknown1 = IntPtr.Zero;
            IntPtr unknown2 = IntPtr.Zero;
            try
            {
                unknown1 = Marshal.GetIUnknownForObject(obj1);
                unknown2 = Marshal.GetIUnknownForObject(obj2);
                return unknown1 == unknown2;
            }
            finally
            {
                if (unknown1 != IntPtr.Zero)
                {
                    Marshal.Release(unknown1);
                }
                if (unknown2 != IntPtr.Zero)
                {
                    Marshal.Release(unknown2);
                }
            }
        }

        /// <summary>Loads the project file anew into the engine, unloading the one loaded before.</summary>
        public static Microsoft.Build.Evaluation.Project ReinitializeMsBuildProject(Microsoft.Build.Evaluation.ProjectCollection buildEngine, string fullProjectPath, Microsoft.Build.Evaluation.Project exitingBuildProject)
        {
            if (exitingBuildProject != null)
            {
                buildEngine.UnloadProject(exitingBuildProject);
            }
            return buildEngine.LoadProject(fullProjectPath);
        }
    }

    /// <summary>Keeps the shell from reacting to changes of a file while the project writes it.</summary>
    public class SuspendFileChanges
    {
        private readonly IServiceProvider site;
        private readonly string documentFileName;
        private bool isSuspending;

        public SuspendFileChanges(IServiceProvider site, string document)
        {
            this.site = site;
            this.documentFileName = document;
        }

        public void Suspend()
        {
            // Besides telling IVsFileChangeEx, MPF finds the document in the running document
            // table and has its IVsDocDataFileChangeControl ignore changes. This stub only tells
            // IVsFileChangeEx, so an open editor of the file is not held back. With no service,
            // Suspend leaves isSuspending false, and Resume then does nothing.
            IVsFileChangeEx fileChange = this.site != null ? this.site.GetService(typeof(SVsFileChangeEx)) as IVsFileChangeEx : null;
            if (this.isSuspending || fileChange == null)
            {
                return;
            }
            ErrorHandler.ThrowOnFailure(fileChange.IgnoreFile(0, this.documentFileName, 1));
            this.isSuspending = true;
        }

        public void Resume()
        {
            IVsFileChangeEx fileChange = this.site != null ? this.site.GetService(typeof(SVsFileChangeEx)) as IVsFileChangeEx : null;
            if (!this.isSuspending || fileChange == null)
            {
                return;
            }
            ErrorHandler.ThrowOnFailure(fileChange.SyncFile(this.documentFileName));
            ErrorHandler.ThrowOnFailure(fileChange.IgnoreFile(0, this.documentFileName, 0));
            this.isSuspending = false;
        }
    }

    /// <summary>The clipboard formats of dragged project items and reading the file names they carry.</summary>
    public static class DragDropHelper
    {
        public const ushort CF_HDROP = 15;
        private static ushort cfVsRefProjectItems;
        private static ushort cfVsStgProjectItems;

        public static ushort CF_VSREFPROJECTITEMS
        {
            get
            {
                if (cfVsRefProjectItems == 0)
                {
                    cfVsRefProjectItems = UnsafeNativeMethods.RegisterClipboardFormat("CF_VSREFPROJECTITEMS");
                }
                return cfVsRefProjectItems;
            }
        }

        public static ushort CF_VSSTGPROJECTITEMS
        {
            get
            {
                if (cfVsStgProjectItems == 0)
                {
                    cfVsStgProjectItems = UnsafeNativeMethods.RegisterClipboardFormat("CF_VSSTGPROJECTITEMS");
                }
                return cfVsStgProjectItems;
            }
        }

        private static FORMATETC CreateFormatEtc(ushort format)
        {
            FORMATETC fmt = new FORMATETC();
            fmt.cfFormat = format;
            fmt.ptd = IntPtr.Zero;
            fmt.dwAspect = (uint)DVASPECT.DVASPECT_CONTENT;
            fmt.lindex = -1;
            fmt.tymed = (uint)TYMED.TYMED_HGLOBAL;
            return fmt;
        }

        internal static bool HasFormat(IDataObject dataObject, ushort format)
        {
            FORMATETC[] fmt = new FORMATETC[] { CreateFormatEtc(format) };
            return dataObject != null && dataObject.QueryGetData(fmt) == VSConstants.S_OK;
        }

        /// <summary>
        /// The file names a data object carries in the given format: a DROPFILES header followed by
        /// the double-null-terminated list of names.
        /// </summary>
        public static IList<string> GetDroppedFiles(ushort format, IDataObject dataObject, out DropDataType ddt)
        {
            ddt = DropDataType.None;
            List<string> droppedFiles = new List<string>();
            if (!HasFormat(dataObject, format))
            {
                return droppedFiles;
            }
            FORMATETC[] fmt = new FORMATETC[] { CreateFormatEtc(format) };
            STGMEDIUM[] stg = new STGMEDIUM[1];
            dataObject.GetData(fmt, stg);
            IntPtr hDropInfo = stg[0].unionmember;
            if (hDropInfo == IntPtr.Zero)
            {
                return droppedFiles;
            }
            // DROPFILES: pFiles (offset of the names), pt (two ints), fNC, fWide
            int offset = Marshal.ReadInt32(hDropInfo, 0);
            bool wide = Marshal.ReadInt32(hDropInfo, 16) != 0;
            IntPtr names = new IntPtr(hDropInfo.ToInt64() + offset);
            while (true)
            {
                string name = wide ? Marshal.PtrToStringUni(names) : Marshal.PtrToStringAnsi(names);
                if (String.IsNullOrEmpty(name))
                {
                    break;
                }
                droppedFiles.Add(name);
                names = new IntPtr(names.ToInt64() + (name.Length + 1) * (wide ? 2 : 1));
            }
            ddt = format == CF_HDROP ? DropDataType.Shell : (format == CF_VSSTGPROJECTITEMS ? DropDataType.VsStg : DropDataType.VsRef);
            return droppedFiles;
        }
    }

    /// <summary>Replaces the tokens of an item template with their values.</summary>
    public class TokenProcessor
    {
        private readonly List<KeyValuePair<string, string>> replacements = new List<KeyValuePair<string, string>>();

        public void AddReplace(string token, string replacement)
        {
            this.replacements.Add(new KeyValuePair<string, string>(token, replacement));
        }

        /// <summary>Writes the source with its tokens replaced to the destination.</summary>
        public void UntokenFile(string source, string destination)
        {
            string text = File.ReadAllText(source);
            foreach (KeyValuePair<string, string> replacement in this.replacements)
            {
                text = text.Replace(replacement.Key, replacement.Value);
            }
            string folder = Path.GetDirectoryName(destination);
            if (!String.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllText(destination, text, Encoding.UTF8);
        }
    }

    /// <summary>The framework's messages, by name.</summary>
    internal static class SR
    {
        public const string FileAlreadyExistsAndCannotBeRenamed = "FileAlreadyExistsAndCannotBeRenamed";
        public const string FileCannotBeRenamedToAnExistingFile = "FileCannotBeRenamedToAnExistingFile";
        public const string LinkedItemsAreNotSupported = "LinkedItemsAreNotSupported";
        public const string ParameterCannotBeNullOrEmpty = "ParameterCannotBeNullOrEmpty";
        public const string PathTooLong = "PathTooLong";
        public const string ReferenceAlreadyExists = "ReferenceAlreadyExists";
        public const string RenameFolder = "RenameFolder";

        private static readonly Dictionary<string, string> s_messages = new Dictionary<string, string>
        {
            { FileAlreadyExistsAndCannotBeRenamed, "A file with name '{0}' already exists and cannot be renamed." },
            { FileCannotBeRenamedToAnExistingFile, "The file cannot be renamed to '{0}': a file of that name already exists." },
            { LinkedItemsAreNotSupported, "Linked items are not supported: '{0}'." },
            { ParameterCannotBeNullOrEmpty, "The parameter cannot be null or empty." },
            { PathTooLong, "The path '{0}' is too long." },
            { ReferenceAlreadyExists, "A reference to '{0}' already exists." },
            { RenameFolder, "The folder could not be renamed: {0}" },
        };

        public static string GetString(string name, CultureInfo culture)
        {
            string message;
            // MPF reads the message from the framework's resources for the given culture and gives
            // null for an unknown name. This stub ignores the culture and gives the English text
            // from its table, or the name itself for a name not in it.
            return s_messages.TryGetValue(name, out message) ? message : name;
        }
    }
}

namespace Microsoft.VisualStudio.Project.Automation
{
    public partial class OAProject
    {
        /// <summary>The project node behind the automation object.</summary>
        public virtual object Object
        {
            get { return this.Project; }
        }
    }
}
