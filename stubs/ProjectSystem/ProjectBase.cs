// Stand-in for the base classes of the Visual Studio project framework (Microsoft.VisualStudio.Project:
// HierarchyNode, ProjectNode, FileNode, FolderNode, ReferenceNode, ProjectFactory, ProjectPackage,
// DocumentManager, NodeProperties, OAProject ...) that the tools assembly's database project derives
// from. The running shell and its solution explorer are not rebuilt: a node keeps its children, its
// project file element and its properties; the calls into the shell are made through the site the
// package hands in. Only the members the tools assembly calls or overrides.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using IServiceProvider = System.IServiceProvider;
using OleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using IDataObject = Microsoft.VisualStudio.OLE.Interop.IDataObject;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Oracle.VsDevTools")]

namespace Microsoft.VisualStudio.Project
{
    /// <summary>How an item is being added to the hierarchy.</summary>
    public enum HierarchyAddType
    {
        AddNewItem,
        AddExistingItem
    }

    /// <summary>Where a command came from.</summary>
    public enum CommandOrigin
    {
        UiHierarchy,
        OleCommandTarget
    }

    /// <summary>Marks a property as visible or not to automation.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class, Inherited = false)]
    public sealed class AutomationBrowsableAttribute : Attribute
    {
        private readonly bool browsable;

        public AutomationBrowsableAttribute(bool browsable)
        {
            this.browsable = browsable;
        }

        public bool Browsable
        {
            get { return this.browsable; }
        }
    }

    /// <summary>The Properties window category of a property, by name.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SRCategoryAttribute : CategoryAttribute
    {
        public SRCategoryAttribute(string category)
            : base(category)
        {
        }
    }

    /// <summary>The type converter a property page uses for an enum.</summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Class, Inherited = false)]
    public sealed class PropertyPageTypeConverterAttribute : Attribute
    {
        private readonly Type converterType;

        public PropertyPageTypeConverterAttribute(Type type)
        {
            this.converterType = type;
        }

        public Type ConverterType
        {
            get { return this.converterType; }
        }
    }

    /// <summary>Shows the OutputType values by their names.</summary>
    public class OutputTypeConverter : EnumConverter
    {
        public OutputTypeConverter()
            : base(typeof(OutputType))
        {
        }
    }

    /// <summary>
    /// One item of the project file (an element of the MSBuild project) or a virtual item of a
    /// node that has none; it holds the item's metadata by name.
    /// </summary>
    public partial class ProjectElement
    {
        private readonly ProjectNode itemProject;
        private readonly Dictionary<string, string> metadata = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private string itemName;
        private bool isVirtual;
        private bool deleted;

        public ProjectElement(ProjectNode project, string itemPath, string itemType)
        {
            this.itemProject = project;
            this.itemName = itemType;
            this.SetMetadataValue("Include", itemPath);
        }

        public ProjectElement(ProjectNode project, string itemPath, string itemType, bool isVirtual)
            : this(project, itemPath, itemType)
        {
            this.isVirtual = isVirtual;
        }

        public string ItemName
        {
            get { return this.itemName; }
            set { this.itemName = value; }
        }

        public bool IsVirtual
        {
            get { return this.isVirtual; }
        }

        public string GetMetadata(string attributeName)
        {
            string value;
            return this.metadata.TryGetValue(attributeName, out value) ? value : String.Empty;
        }

        public void SetMetadataValue(string attributeName, string attributeValue)
        {
            this.metadata[attributeName] = attributeValue;
        }

        public string GetFullPathForElement()
        {
            string path = this.GetMetadata("Include");
            if (!Path.IsPathRooted(path) && this.itemProject != null && !String.IsNullOrEmpty(this.itemProject.ProjectFolder))
            {
                path = Path.Combine(this.itemProject.ProjectFolder, path);
            }
            return path;
        }

        public void Rename(string newPath)
        {
            this.SetMetadataValue("Include", newPath);
        }

        /// <summary>
        /// This stub only marks the element deleted; the framework's RemoveFromProjectFile also
        /// removes the item from the MSBuild project, so here the project file keeps it.
        /// </summary>
        public void RemoveFromProjectFile()
        {
            this.deleted = true;
        }
    }

    /// <summary>
    /// A node of the project hierarchy: its item ID, its place among its siblings, its project
    /// element and the properties the shell asks for.
    /// </summary>
    public abstract partial class HierarchyNode : IDisposable
    {
        public static readonly Guid SolutionExplorer = new Guid(EnvDTE.Constants.vsWindowKindSolutionExplorer);
        public const int NoImage = -1;

        private static uint s_nextId = 1;
        private ProjectNode projectMgr;
        private ProjectElement itemNode;
        private HierarchyNode parentNode;
        private HierarchyNode firstChild;
        private HierarchyNode nextSibling;
        private uint hierarchyId;
        private uint docCookie;
        private NodeProperties nodeProperties;
        private bool isExpanded;

        protected HierarchyNode()
        {
            this.hierarchyId = VSConstants.VSITEMID_ROOT;
        }

        protected HierarchyNode(ProjectNode root, ProjectElement element)
        {
            this.projectMgr = root;
            this.itemNode = element;
            // IDs come from one counter shared by all projects, and the node enters its project's
            // ItemIdMap only when AddChild is called; the framework takes the ID from its own
            // project's map when the node is constructed.
            this.hierarchyId = s_nextId++;
        }

        public ProjectNode ProjectMgr
        {
            get { return this.projectMgr; }
            set { this.projectMgr = value; }
        }

        public ProjectElement ItemNode
        {
            get { return this.itemNode; }
            set { this.itemNode = value; }
        }

        public HierarchyNode Parent
        {
            get { return this.parentNode; }
            set { this.parentNode = value; }
        }

        public HierarchyNode FirstChild
        {
            get { return this.firstChild; }
            set { this.firstChild = value; }
        }

        public HierarchyNode NextSibling
        {
            get { return this.nextSibling; }
            set { this.nextSibling = value; }
        }

        public uint ID
        {
            get { return this.hierarchyId; }
            internal set { this.hierarchyId = value; }
        }

        public uint DocCookie
        {
            get { return this.docCookie; }
            set { this.docCookie = value; }
        }

        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set { this.isExpanded = value; }
        }

        public NodeProperties NodeProperties
        {
            get
            {
                if (this.nodeProperties == null)
                {
                    this.nodeProperties = this.CreatePropertiesObject();
                }
                return this.nodeProperties;
            }
        }

        public virtual string Url
        {
            get { return this.itemNode != null ? this.itemNode.GetFullPathForElement() : String.Empty; }
        }

        public virtual string Caption
        {
            get { return Path.GetFileName(this.Url); }
        }

        public virtual Guid ItemTypeGuid
        {
            get { return Guid.Empty; }
        }

        public virtual int MenuCommandId
        {
            get { return Microsoft.VisualStudio.Shell.VsMenus.IDM_VS_CTXT_NOCOMMANDS; }
        }

        public virtual int ImageIndex
        {
            get { return NoImage; }
        }

        private string virtualNodeName = String.Empty;
        private bool excludeNodeFromScc;

        public virtual string VirtualNodeName
        {
            get { return this.virtualNodeName; }
            set { this.virtualNodeName = value; }
        }

        public bool ExcludeNodeFromScc
        {
            get { return this.excludeNodeFromScc; }
            set { this.excludeNodeFromScc = value; }
        }

        /// <summary>
        /// Links the node in without telling the shell; the framework's AddChild also raises the
        /// item-added event to the hierarchy's event sinks, which is how Solution Explorer learns
        /// of the node.
        /// </summary>
        public virtual void AddChild(HierarchyNode node)
        {
            node.Parent = this;
            if (this.firstChild == null)
            {
                this.firstChild = node;
            }
            else
            {
                HierarchyNode last = this.firstChild;
                while (last.nextSibling != null)
                {
                    last = last.nextSibling;
                }
                last.nextSibling = node;
            }
            if (this.projectMgr != null)
            {
                this.projectMgr.ItemIdMap[node.ID] = node;
            }
        }

        public virtual void RemoveChild(HierarchyNode node)
        {
            if (this.firstChild == node)
            {
                this.firstChild = node.nextSibling;
            }
            else
            {
                for (HierarchyNode n = this.firstChild; n != null; n = n.nextSibling)
                {
                    if (n.nextSibling == node)
                    {
                        n.nextSibling = node.nextSibling;
                        break;
                    }
                }
            }
            node.nextSibling = null;
            node.Parent = null;
            if (this.projectMgr != null)
            {
                this.projectMgr.ItemIdMap.Remove(node.ID);
            }
        }

        /// <summary>
        /// The node (searched depth first) with the given virtual name (virtual folders such as a
        /// project's "Database References"), or, for files and folders, with the given path.
        /// </summary>
        public HierarchyNode FindChild(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }
            for (HierarchyNode child = this.firstChild; child != null; child = child.nextSibling)
            {
                if (!String.IsNullOrEmpty(child.VirtualNodeName) && String.Equals(child.VirtualNodeName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return child;
                }
                if ((String.IsNullOrEmpty(child.VirtualNodeName) || child is FolderNode)
                    && (String.Equals(child.Url, name, StringComparison.OrdinalIgnoreCase) || NativeMethods.IsSamePath(child.GetMkDocument(), name)))
                {
                    return child;
                }
                HierarchyNode found = child.FindChild(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// removeFromStorage is ignored in this stub: no file is deleted, no document is closed and
        /// the shell is not told. The framework deletes the file from disk when it is true.
        /// </summary>
        public virtual void Remove(bool removeFromStorage)
        {
            if (this.parentNode != null)
            {
                this.parentNode.RemoveChild(this);
            }
            if (this.itemNode != null)
            {
                this.itemNode.RemoveFromProjectFile();
            }
        }

        /// <summary>
        /// Only these few property IDs are answered in this stub; the framework's GetProperty
        /// answers many more, such as the icon index and the save name.
        /// </summary>
        public virtual object GetProperty(int propId)
        {
            switch ((__VSHPROPID)propId)
            {
                case __VSHPROPID.VSHPROPID_Caption:
                case __VSHPROPID.VSHPROPID_Name:
                    return this.Caption;
                case __VSHPROPID.VSHPROPID_Parent:
                    return this.parentNode != null ? (object)this.parentNode.ID : VSConstants.VSITEMID_NIL;
                case __VSHPROPID.VSHPROPID_FirstChild:
                    return this.firstChild != null ? this.firstChild.ID : VSConstants.VSITEMID_NIL;
                case __VSHPROPID.VSHPROPID_NextSibling:
                    return this.nextSibling != null ? this.nextSibling.ID : VSConstants.VSITEMID_NIL;
                case __VSHPROPID.VSHPROPID_Expanded:
                    return this.isExpanded;
                case __VSHPROPID.VSHPROPID_BrowseObject:
                    return this.NodeProperties;
            }
            return null;
        }

        public virtual int GetGuidProperty(int propid, out Guid guid)
        {
            guid = Guid.Empty;
            if (propid == (int)__VSHPROPID.VSHPROPID_TypeGuid)
            {
                guid = this.ItemTypeGuid;
                return VSConstants.S_OK;
            }
            return VSConstants.DISP_E_MEMBERNOTFOUND;
        }

        public virtual object GetIconHandle(bool open)
        {
            return null;
        }

        public virtual string GetMkDocument()
        {
            return this.Url;
        }

        public virtual int SetEditLabel(string label)
        {
            return VSConstants.E_NOTIMPL;
        }

        public virtual int ParseCanonicalName(string name, out uint itemId)
        {
            HierarchyNode node = this.FindChild(name);
            itemId = node != null ? node.ID : VSConstants.VSITEMID_NIL;
            return node != null ? VSConstants.S_OK : VSConstants.E_FAIL;
        }

        public virtual object GetAutomationObject()
        {
            return null;
        }

        public virtual int GetSite(out Microsoft.VisualStudio.OLE.Interop.IServiceProvider site)
        {
            site = this.projectMgr != null ? this.projectMgr.Site.GetService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider)) as Microsoft.VisualStudio.OLE.Interop.IServiceProvider : null;
            return site != null ? VSConstants.S_OK : VSConstants.E_FAIL;
        }

        public object GetService(Type type)
        {
            return this.projectMgr != null && this.projectMgr.Site != null ? this.projectMgr.Site.GetService(type) : null;
        }

        public virtual void OnInvalidateItems(HierarchyNode parent)
        {
        }

        public virtual void OnItemDeleted()
        {
        }

        protected virtual NodeProperties CreatePropertiesObject()
        {
            return null;
        }

        protected virtual bool CanDeleteItem(__VSDELETEITEMOPERATION deleteOperation)
        {
            return this.projectMgr != null && this.projectMgr.CanProjectDeleteItems;
        }

        protected virtual int AddItemToHierarchy(HierarchyAddType addType)
        {
            return VSConstants.E_NOTIMPL;
        }

        protected virtual int ExecCommandOnNode(Guid guidCmdGroup, uint cmd, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        protected virtual int QueryStatusOnNode(Guid guidCmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result)
        {
            return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        /// <summary>
        /// No menu is shown here, unlike the framework, which opens the node's context menu through
        /// the shell.
        /// </summary>
        protected virtual int DisplayContextMenu(IList<HierarchyNode> selectedNodes, IntPtr pointerToVariant)
        {
            return VSConstants.S_OK;
        }

        protected virtual int InternalExecCommand(Guid cmdGroup, uint cmdId, uint cmdExecOpt, IntPtr vaIn, IntPtr vaOut, CommandOrigin commandOrigin)
        {
            return this.ExecCommandOnNode(cmdGroup, cmdId, cmdExecOpt, vaIn, vaOut);
        }

        protected internal virtual DocumentManager GetDocumentManager()
        {
            return null;
        }

        protected internal virtual int SetEditLabel(string label, string relativePath)
        {
            return VSConstants.E_NOTIMPL;
        }

        public virtual string GetOwnerCaption()
        {
            return this.projectMgr != null ? this.projectMgr.Caption : this.Caption;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>A file of the project.</summary>
    public partial class FileNode : HierarchyNode
    {
        public FileNode(ProjectNode root, ProjectElement element)
            : base(root, element)
        {
        }

        public virtual string FileName
        {
            get { return this.Caption; }
            set { this.ItemNode.Rename(value); }
        }

        /// <summary>
        /// showMessage is ignored in this stub; the framework shows a message box when it is true
        /// and the file is missing.
        /// </summary>
        public virtual bool IsFileOnDisk(bool showMessage)
        {
            return File.Exists(this.Url);
        }

        protected internal override DocumentManager GetDocumentManager()
        {
            return new FileDocumentManager(this);
        }

        protected virtual int AfterSaveItemAs(IntPtr docData, string newFilePath)
        {
            return VSConstants.S_OK;
        }

        protected virtual void RenameChildNodes(FileNode parentNode)
        {
        }

        protected virtual void RecoverFromRenameFailure(string fileThatFailed, string originalFileName)
        {
        }

        protected virtual FileNode RenameFileNode(string oldFileName, string newFileName, uint newParentId)
        {
            this.ItemNode.Rename(newFileName);
            return this;
        }
    }

    /// <summary>A folder of the project.</summary>
    public partial class FolderNode : HierarchyNode
    {
        public FolderNode(ProjectNode root, string relativePath, ProjectElement element)
            : base(root, element)
        {
            this.VirtualNodeName = relativePath;
        }

        public override string Url
        {
            get { return Path.Combine(this.ProjectMgr != null ? this.ProjectMgr.ProjectFolder ?? String.Empty : String.Empty, this.VirtualNodeName ?? String.Empty); }
        }

        public override string Caption
        {
            get { return Path.GetFileName((this.VirtualNodeName ?? String.Empty).TrimEnd('\\', '/')); }
        }
    }

    /// <summary>A reference of the project.</summary>
    public abstract partial class ReferenceNode : HierarchyNode
    {
        protected ReferenceNode(ProjectNode root, ProjectElement element)
            : base(root, element)
        {
        }
    }

    /// <summary>The folder node that holds the project's references.</summary>
    public class ReferenceContainerNode : HierarchyNode
    {
        public ReferenceContainerNode(ProjectNode root)
            : base(root, new ProjectElement(root, "References", "References", true))
        {
        }
    }

    /// <summary>A project nested in another.</summary>
    public class NestedProjectNode : HierarchyNode
    {
        private IVsHierarchy nestedHierarchy;

        public NestedProjectNode(ProjectNode root, ProjectElement element)
            : base(root, element)
        {
        }

        public IVsHierarchy NestedHierarchy
        {
            get { return this.nestedHierarchy; }
        }
    }

    /// <summary>
    /// The project (the root node): its file, folder and GUIDs, the map from item IDs to nodes, the
    /// site of the package, and the item operations the shell asks it for.
    /// </summary>
    public abstract partial class ProjectNode : HierarchyNode
    {
        private readonly Dictionary<uint, HierarchyNode> itemIdMap = new Dictionary<uint, HierarchyNode>();
        private IServiceProvider site;
        private ProjectPackage package;
        private Microsoft.Build.Evaluation.Project buildProject;
        private string filename;
        private bool isClosed;
        private bool isDirty;
        private TrackDocumentsHelper tracker;

        protected ProjectNode()
        {
            this.ProjectMgr = this;
            this.itemIdMap[this.ID] = this;
            this.tracker = new TrackDocumentsHelper(this);
        }

        internal Dictionary<uint, HierarchyNode> ItemIdMap
        {
            get { return this.itemIdMap; }
        }

        public IServiceProvider Site
        {
            get { return this.site; }
        }

        public ProjectPackage Package
        {
            get { return this.package; }
            set { this.package = value; }
        }

        public Microsoft.Build.Evaluation.Project BuildProject
        {
            get { return this.buildProject; }
            set { this.buildProject = value; }
        }

        public TrackDocumentsHelper Tracker
        {
            get { return this.tracker; }
        }

        public abstract Guid ProjectGuid { get; }

        public abstract string ProjectType { get; }

        public string FileName
        {
            get { return this.filename; }
        }

        public string ProjectFolder
        {
            get { return String.IsNullOrEmpty(this.filename) ? String.Empty : Path.GetDirectoryName(this.filename); }
        }

        public override string Url
        {
            get { return this.filename ?? String.Empty; }
        }

        public override string Caption
        {
            get { return Path.GetFileNameWithoutExtension(this.Url); }
        }

        public bool IsClosed
        {
            get { return this.isClosed; }
        }

        public bool IsProjectFileDirty
        {
            get { return this.isDirty; }
        }

        private bool canProjectDeleteItems = true;

        public virtual bool CanProjectDeleteItems
        {
            get { return this.canProjectDeleteItems; }
            set { this.canProjectDeleteItems = value; }
        }

        public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider site)
        {
            this.site = new Microsoft.VisualStudio.Shell.ServiceProvider(site);
            return VSConstants.S_OK;
        }

        public HierarchyNode NodeFromItemId(uint itemId)
        {
            HierarchyNode node;
            return this.itemIdMap.TryGetValue(itemId, out node) ? node : null;
        }

        public void SetProjectFileDirty(bool value)
        {
            this.isDirty = value;
        }

        /// <summary>
        /// Always true in this stub; the framework first asks the shell's query-edit service, which
        /// can check the file out of source control or refuse the edit.
        /// </summary>
        public virtual bool QueryEditProjectFile(bool suppressUI)
        {
            return true;
        }

        public virtual void OnOpenItem(string fullPathToSourceFile)
        {
        }

        /// <summary>
        /// Loads the project file and its nodes. A new project (CPF_CLONEFILE) is the template
        /// written into the location under the project's name, with the template's extension.
        /// </summary>
        public virtual void Load(string fileName, string location, string name, uint flags, ref Guid iidProject, out int canceled)
        {
            this.filename = fileName;
            canceled = 0;
            if ((flags & (uint)__VSCREATEPROJFLAGS.CPF_CLONEFILE) != 0)
            {
                this.filename = Path.Combine(location, name + Path.GetExtension(fileName));
                Directory.CreateDirectory(location);
                File.Copy(fileName, this.filename);
            }
            if (File.Exists(this.filename))
            {
                this.buildProject = new Microsoft.Build.Evaluation.Project(Microsoft.Build.Construction.ProjectRootElement.Open(this.filename));
                this.Reload();
            }
        }

        public virtual int InitializeForOuter(string filename, string location, string name, uint flags, ref Guid iid, out IntPtr projectPointer, out int canceled)
        {
            this.Load(filename, location, name, flags, ref iid, out canceled);
            projectPointer = Marshal.GetIUnknownForObject(this);
            return VSConstants.S_OK;
        }

        public virtual FileNode CreateFileNode(ProjectElement item)
        {
            return new FileNode(this, item);
        }

        protected internal virtual FolderNode CreateFolderNode(string path, ProjectElement element)
        {
            return new FolderNode(this, path, element);
        }

        protected virtual ReferenceContainerNode CreateReferenceContainerNode()
        {
            return new ReferenceContainerNode(this);
        }

        protected virtual bool FilterItemTypeToBeAddedToHierarchy(string itemType)
        {
            return false;
        }

        public virtual int AddItem(uint itemIdLoc, VSADDITEMOPERATION op, string itemName, uint filesToOpen, string[] files, IntPtr dlgOwner, VSADDRESULT[] result)
        {
            Guid empty = Guid.Empty;
            return this.AddItemWithSpecific(itemIdLoc, op, itemName, filesToOpen, files, dlgOwner, 0, ref empty, null, ref empty, result);
        }

        /// <summary>
        /// This stub only adds a Content file node under the target for each path, ignoring op,
        /// itemName, filesToOpen and the editor arguments. The framework also copies files into the
        /// project, creates new items from templates, consults the track-documents service and
        /// opens the files.
        /// </summary>
        public virtual int AddItemWithSpecific(uint itemIdLoc, VSADDITEMOPERATION op, string itemName, uint filesToOpen, string[] files, IntPtr dlgOwner, uint editorFlags, ref Guid editorType, string physicalView, ref Guid logicalView, VSADDRESULT[] result)
        {
            HierarchyNode parent = this.NodeFromItemId(itemIdLoc) ?? this;
            foreach (string file in files ?? new string[0])
            {
                FileNode node = this.CreateFileNode(new ProjectElement(this, file, "Content"));
                parent.AddChild(node);
            }
            if (result != null && result.Length > 0)
            {
                result[0] = VSADDRESULT.ADDRESULT_Success;
            }
            return VSConstants.S_OK;
        }

        public virtual HierarchyNode AddNewFileNodeToHierarchy(HierarchyNode parentNode, string fileName)
        {
            FileNode child = this.CreateFileNode(new ProjectElement(this, fileName, "Content"));
            parentNode.AddChild(child);
            return child;
        }

        public virtual int DeleteItem(uint delItemOp, uint itemId)
        {
            HierarchyNode node = this.NodeFromItemId(itemId);
            if (node == null)
            {
                return VSConstants.E_INVALIDARG;
            }
            node.Remove(delItemOp == (uint)__VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This stub refuses whenever the target file exists; the framework asks the user whether
        /// to replace it.
        /// </summary>
        protected virtual int CanOverwriteExistingItem(string originalFileName, string computedNewFileName)
        {
            return File.Exists(computedNewFileName) ? (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_CANCELED : VSConstants.S_OK;
        }

        /// <summary>
        /// Empty in this stub; the framework walks the dragged or pasted hierarchy and adds its
        /// items under targetNode.
        /// </summary>
        protected virtual void WalkSourceProjectAndAdd(IVsHierarchy sourceHierarchy, uint itemId, HierarchyNode targetNode, bool addSiblings)
        {
        }

        /// <summary>
        /// Reports success without running MSBuild, unlike the framework, which builds the given
        /// target.
        /// </summary>
        public virtual MSBuildResult Build(uint vsopts, string config, IVsOutputWindowPane output, string target)
        {
            return MSBuildResult.Successful;
        }

        /// <summary>
        /// The project's folders: a folder node for each Folder item, under its parent folder's
        /// (taken by path, so parents come first).
        /// </summary>
        protected virtual void Reload()
        {
            // Only Folder items become nodes in this stub; the framework's Reload also creates the
            // project's file and reference nodes.
            foreach (Microsoft.Build.Evaluation.ProjectItem item in System.Linq.Enumerable.OrderBy(this.buildProject.GetItems("Folder"), i => i.EvaluatedInclude, StringComparer.Ordinal))
            {
                string path = item.EvaluatedInclude.TrimEnd('\\', '/');
                int slash = path.LastIndexOfAny(new char[] { '\\', '/' });
                HierarchyNode parent = slash < 0 ? this : this.FindChild(path.Substring(0, slash)) ?? this;
                parent.AddChild(this.CreateFolderNode(path, new ProjectElement(this, item, false)));
            }
        }

        /// <summary>
        /// Every drag gets effect 0 (no drop) in this stub; the framework works out a copy or move
        /// effect from the data object.
        /// </summary>
        public virtual int DragEnter(IDataObject pDataObject, uint grfKeyState, uint itemid, ref uint pdwEffect)
        {
            pdwEffect = 0;
            return VSConstants.S_OK;
        }

        public virtual int DragOver(uint grfKeyState, uint itemid, ref uint pdwEffect)
        {
            pdwEffect = 0;
            return VSConstants.S_OK;
        }

        public virtual int Drop(IDataObject pDataObject, uint grfKeyState, uint itemid, ref uint pdwEffect)
        {
            pdwEffect = 0;
            return VSConstants.S_OK;
        }

        public virtual int DragLeave()
        {
            return VSConstants.S_OK;
        }

        public virtual void SetInnerProject(IntPtr inner)
        {
        }

        public virtual string GetBaseDirectoryForAddingFiles(HierarchyNode nodeToAddFile)
        {
            return nodeToAddFile is FolderNode ? nodeToAddFile.Url : this.ProjectFolder;
        }

        /// <summary>The target run when the project file is evaluated again after a change.</summary>
        public string ReEvaluateProjectFileTargetName
        {
            get { return "AddNewItem"; }
        }

        public virtual void Close()
        {
            this.isClosed = true;
        }
    }

    /// <summary>
    /// Asks the shell's track-documents service (SVsTrackProjectDocuments) whether items may be
    /// added or removed and tells it when they were.
    /// </summary>
    public partial class TrackDocumentsHelper
    {
        private readonly ProjectNode projectMgr;

        public TrackDocumentsHelper(ProjectNode project)
        {
            this.projectMgr = project;
        }

        private IVsTrackProjectDocuments2 Tracker
        {
            get { return this.projectMgr.Site != null ? this.projectMgr.Site.GetService(typeof(SVsTrackProjectDocuments)) as IVsTrackProjectDocuments2 : null; }
        }

        public bool CanAddItems(string[] files, VSQUERYADDFILEFLAGS[] flags)
        {
            IVsTrackProjectDocuments2 tracker = this.Tracker;
            if (tracker == null)
            {
                return true;
            }
            VSQUERYADDFILERESULTS[] summary = new VSQUERYADDFILERESULTS[1];
            ErrorHandler.ThrowOnFailure(tracker.OnQueryAddFiles(this.projectMgr as IVsProject, files.Length, files, flags, summary, null));
            return summary[0] != VSQUERYADDFILERESULTS.VSQUERYADDFILERESULTS_AddNotOK;
        }

        public bool CanRemoveItems(string[] files, VSQUERYREMOVEFILEFLAGS[] flags)
        {
            IVsTrackProjectDocuments2 tracker = this.Tracker;
            if (tracker == null)
            {
                return true;
            }
            VSQUERYREMOVEFILERESULTS[] summary = new VSQUERYREMOVEFILERESULTS[1];
            ErrorHandler.ThrowOnFailure(tracker.OnQueryRemoveFiles(this.projectMgr as IVsProject, files.Length, files, flags, summary, null));
            return summary[0] != VSQUERYREMOVEFILERESULTS.VSQUERYREMOVEFILERESULTS_RemoveNotOK;
        }

        public void OnItemAdded(string file, VSADDFILEFLAGS flag)
        {
            IVsTrackProjectDocuments2 tracker = this.Tracker;
            if (tracker != null)
            {
                ErrorHandler.ThrowOnFailure(tracker.OnAfterAddFilesEx(this.projectMgr as IVsProject, 1, new string[] { file }, new VSADDFILEFLAGS[] { flag }));
            }
        }

        public void OnItemRemoved(string file, VSREMOVEFILEFLAGS flag)
        {
            IVsTrackProjectDocuments2 tracker = this.Tracker;
            if (tracker != null)
            {
                ErrorHandler.ThrowOnFailure(tracker.OnAfterRemoveFiles(this.projectMgr as IVsProject, 1, new string[] { file }, new VSREMOVEFILEFLAGS[] { flag }));
            }
        }
    }

    /// <summary>The browse object of a node (what the Properties window shows).</summary>
    public partial class NodeProperties
    {
        private readonly HierarchyNode node;

        public NodeProperties(HierarchyNode node)
        {
            this.node = node;
        }

        public HierarchyNode Node
        {
            get { return this.node; }
        }

        public virtual string GetClassName()
        {
            return this.GetType().Name;
        }

        public virtual object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public virtual int GetCfgProvider(out IVsCfgProvider p)
        {
            p = null;
            return VSConstants.E_NOTIMPL;
        }

        public virtual void GetPages(CAUUID[] pages)
        {
            pages[0] = new CAUUID();
            pages[0].cElems = 0;
        }

        public virtual int GetProjectDesignerPages(CAUUID[] pages)
        {
            pages[0] = new CAUUID();
            pages[0].cElems = 0;
            return VSConstants.S_OK;
        }
    }

    /// <summary>The browse object of the project node.</summary>
    public class ProjectNodeProperties : NodeProperties
    {
        public ProjectNodeProperties(ProjectNode node)
            : base(node)
        {
        }
    }

    /// <summary>Interface IDs the framework compares against.</summary>
    internal static partial class NativeMethods
    {
        public static readonly Guid IID_IUnknown = new Guid("{00000000-0000-0000-C000-000000000046}");
    }

    /// <summary>Opens the document of a node in an editor.</summary>
    public abstract partial class DocumentManager
    {
        private readonly HierarchyNode node;

        protected DocumentManager(HierarchyNode node)
        {
            this.node = node;
        }

        protected HierarchyNode Node
        {
            get { return this.node; }
        }

        public virtual int Open(ref Guid logicalView, IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
        {
            windowFrame = null;
            return VSConstants.E_NOTIMPL;
        }

        public virtual int OpenWithSpecific(uint editorFlags, ref Guid editorType, string physicalView, ref Guid logicalView, IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
        {
            windowFrame = null;
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// Closes nothing in this stub; the framework's version finds the document's open window
        /// frame and closes it.
        /// </summary>
        public virtual int Close(__FRAMECLOSE closeFlag)
        {
            return VSConstants.S_OK;
        }

        /// <summary>Closes a window frame and forgets it.</summary>
        public static void CloseWindowFrame(ref IVsWindowFrame windowFrame)
        {
            if (windowFrame != null)
            {
                try
                {
                    ErrorHandler.ThrowOnFailure(windowFrame.CloseFrame(0));
                }
                finally
                {
                    windowFrame = null;
                }
            }
        }

        protected string GetOwnerCaption()
        {
            return this.node.GetOwnerCaption();
        }

        protected string GetFullPathForDocument()
        {
            return this.node.Url;
        }
    }

    /// <summary>The images of the project's nodes, by index.</summary>
    public class ImageHandler : IDisposable
    {
        private ImageList imageList;
        private readonly List<IntPtr> iconHandles = new List<IntPtr>();

        public ImageHandler(Stream resourceStream)
        {
            this.imageList = new ImageList();
            this.imageList.ColorDepth = ColorDepth.Depth24Bit;
            this.imageList.ImageSize = new Size(16, 16);
            this.imageList.TransparentColor = Color.Magenta;
            if (resourceStream != null)
            {
                using (Bitmap strip = new Bitmap(resourceStream))
                {
                    this.imageList.Images.AddStrip(strip);
                }
            }
        }

        public ImageHandler(ImageList list)
        {
            this.imageList = list;
        }

        public ImageList ImageList
        {
            get { return this.imageList; }
            set { this.imageList = value; }
        }

        /// <summary>
        /// Makes a new handle on every call; the framework creates one handle per index and hands
        /// back the same handle afterwards.
        /// </summary>
        public IntPtr GetIconHandle(int iconIndex)
        {
            Bitmap bitmap = (Bitmap)this.imageList.Images[iconIndex];
            IntPtr handle = bitmap.GetHicon();
            this.iconHandles.Add(handle);
            return handle;
        }

        /// <summary>
        /// The handles are only forgotten here; the framework destroys each icon handle before
        /// dropping the list.
        /// </summary>
        public void Close()
        {
            this.iconHandles.Clear();
            if (this.imageList != null)
            {
                this.imageList.Dispose();
                this.imageList = null;
            }
        }

        public void Dispose()
        {
            this.Close();
        }
    }

    /// <summary>
    /// Creates projects of the package's project type: the shell hands it the project file, it
    /// makes the project node, sites it and loads the file. A project factory of the shell
    /// (IVsProjectFactory), which the package registers with it.
    /// </summary>
    public abstract partial class ProjectFactory : Microsoft.VisualStudio.Shell.Flavor.FlavoredProjectFactoryBase
    {
        private readonly Microsoft.VisualStudio.Shell.Package package;

        protected ProjectFactory(Microsoft.VisualStudio.Shell.Package package)
        {
            this.package = package;
        }

        protected Microsoft.VisualStudio.Shell.Package Package
        {
            get { return this.package; }
        }

        protected abstract ProjectNode CreateProject();

        protected override void CreateProject(string fileName, string location, string name, uint flags, ref Guid projectGuid, out IntPtr project, out int canceled)
        {
            ProjectNode node = (ProjectNode)this.PreCreateForOuter(IntPtr.Zero);
            Guid iid = typeof(IVsHierarchy).GUID;
            node.InitializeForOuter(fileName, location, name, flags, ref iid, out project, out canceled);
        }

        // The project node, sited on the package's site.
        protected override object PreCreateForOuter(IntPtr outerProjectIUnknown)
        {
            ProjectNode node = this.CreateProject();
            node.SetSite((Microsoft.VisualStudio.OLE.Interop.IServiceProvider)((System.IServiceProvider)this.package).GetService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider)));
            return node;
        }
    }

    /// <summary>A package that offers project types.</summary>
    public abstract class ProjectPackage : Microsoft.VisualStudio.Shell.Package
    {
        private readonly List<SolutionListener> solutionListeners = new List<SolutionListener>();

        /// <summary>The solution listeners the package keeps; Initialize adds the project-reference one.</summary>
        protected internal IList<SolutionListener> SolutionListeners
        {
            get { return this.solutionListeners; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.solutionListeners.Add(new SolutionListenerForProjectReferenceUpdate(this));
        }

        public virtual string ProductUserContext
        {
            get { return String.Empty; }
        }
    }

}

namespace Microsoft.VisualStudio.Project.Automation
{
    /// <summary>The automation object (EnvDTE.Project) of a project.</summary>
    [ComVisible(true)]
    public partial class OAProject
    {
        private readonly ProjectNode project;

        public OAProject(ProjectNode project)
        {
            this.project = project;
        }

        public ProjectNode Project
        {
            get { return this.project; }
        }

        public virtual string Name
        {
            get { return this.project.Caption; }
        }

        public virtual string FullName
        {
            get { return this.project.Url; }
        }

        public virtual EnvDTE.ConfigurationManager ConfigurationManager
        {
            // null in this stub; the framework returns an automation configuration manager for the
            // project.
            get { return null; }
        }
    }
}
