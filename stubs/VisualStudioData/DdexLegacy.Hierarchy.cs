// Stand-in for the first Visual Studio data designer API (see DdexLegacy.cs): the hierarchy
// (IVsUIHierarchy) behind one connection's tree in the shell's data view (Server Explorer). It
// keeps the nodes the accessors share, answers the hierarchy properties of their links (parent,
// first child, next sibling) and caption, and routes a node's commands to the command handler
// bound to it (its own, else the tree's). And the shell's Server Explorer window
// (IVsUIHierarchyWindow) that shows those trees: the item it selected and expanded last.
// Called members only.
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Data
{
    public class DataViewHierarchy : IVsUIHierarchy
    {
        public DataConnection Connection { get; set; }
        public System.IServiceProvider ServiceProvider { get; set; }
        public IDictionary<int, DataViewHierarchyAccessor.DataViewNode> Nodes { get; } = new SortedDictionary<int, DataViewHierarchyAccessor.DataViewNode>();
        public int[] SelectedItems { get; set; } = new int[0];
        public DataViewCommandHandler CommandHandler { get; set; }
        public string SelectedDataView { get; set; }
        private int m_nextItemId = 1;
        // The connection node: the hierarchy's root item (VSITEMID_ROOT), of the root type "".
        public const int RootItemId = -2;

        public DataViewHierarchy() { Nodes[RootItemId] = new DataViewHierarchyAccessor.DataViewNode() { ObjectType = "" }; }

        public int CreateNode() { int id = m_nextItemId++; Nodes[id] = new DataViewHierarchyAccessor.DataViewNode(); return id; }

        public DataViewCommandHandler HandlerOf(int itemId)
        {
            DataViewHierarchyAccessor.DataViewNode n;
            return Nodes.TryGetValue(itemId, out n) && n.CommandHandler != null ? n.CommandHandler : CommandHandler;
        }

        // -1 (VSITEMID_NIL) where a node has no such link.
        private int FirstChild(int itemId)
        {
            foreach (KeyValuePair<int, DataViewHierarchyAccessor.DataViewNode> n in Nodes) if (n.Value.ParentId == itemId) return n.Key;
            return -1;
        }
        private int NextSibling(int itemId)
        {
            int parent = Nodes[itemId].ParentId;
            foreach (KeyValuePair<int, DataViewHierarchyAccessor.DataViewNode> n in Nodes) if (n.Key > itemId && n.Value.ParentId == parent) return n.Key;
            return -1;
        }

        public int GetProperty(uint itemid, int propid, out object pvar)
        {
            pvar = null;
            DataViewHierarchyAccessor.DataViewNode node;
            if (!Nodes.TryGetValue((int)itemid, out node))
                return unchecked((int)0x80070057); // E_INVALIDARG
            switch ((__VSHPROPID)propid)
            {
                case __VSHPROPID.VSHPROPID_Parent: pvar = node.ParentId; break;
                case __VSHPROPID.VSHPROPID_FirstChild:
                case __VSHPROPID.VSHPROPID_FirstVisibleChild: pvar = FirstChild((int)itemid); break;
                case __VSHPROPID.VSHPROPID_NextSibling:
                case __VSHPROPID.VSHPROPID_NextVisibleSibling: pvar = NextSibling((int)itemid); break;
                case __VSHPROPID.VSHPROPID_Caption:
                case __VSHPROPID.VSHPROPID_Name:
                    object name;
                    pvar = node.Properties.TryGetValue("Name", out name) ? name : node.ObjectType;
                    break;
                default: return unchecked((int)0x80020003); // DISP_E_MEMBERNOTFOUND
            }
            return 0;
        }

        /// <summary>
        /// pCmdText is ignored and every handler is asked with OleCommandTextType.None, so no name
        /// or status text is written back. A shell hierarchy, by contrast, fills the OLECMDTEXT
        /// buffer when the caller passes one.
        /// </summary>
        public int QueryStatusCommand(uint itemid, ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            DataViewCommandHandler handler = HandlerOf((int)itemid);
            if (handler == null)
                return unchecked((int)0x80040100); // OLECMDERR_E_NOTSUPPORTED
            for (uint i = 0; i < cCmds; i++)
            {
                OleCommandStatus status = handler.GetCommandStatus(new int[] { (int)itemid }, new OleCommand(pguidCmdGroup, prgCmds[i].cmdID), OleCommandTextType.None, new OleCommandStatus());
                prgCmds[i].cmdf = (uint)((status.Supported ? OLECMDF.OLECMDF_SUPPORTED : 0) | (status.Enabled ? OLECMDF.OLECMDF_ENABLED : 0) |
                    (status.Hidden ? OLECMDF.OLECMDF_INVISIBLE : 0) | (status.On ? OLECMDF.OLECMDF_LATCHED : 0));
            }
            return 0;
        }

        // OLECMDEXECOPT_DODEFAULT 0, PROMPTUSER 1, DONTPROMPTUSER 2, SHOWHELP 3: the data view's
        // execution options in the same order.
        public int ExecCommand(uint itemid, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            // pvaIn is not passed on, since the arguments are always null, and whatever the
            // handler returns is dropped instead of being written to pvaOut. In the shell, pvaOut
            // is where a command's output reaches the caller.
            DataViewCommandHandler handler = HandlerOf((int)itemid);
            if (handler == null)
                return unchecked((int)0x80040100); // OLECMDERR_E_NOTSUPPORTED
            handler.ExecuteCommand((int)itemid, new OleCommand(pguidCmdGroup, nCmdID), (OleCommandExecutionOption)(nCmdexecopt & 0xffff), null);
            return 0;
        }

        public int SetProperty(uint itemid, int propid, object var) { return unchecked((int)0x80004001); }
        public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp) { return unchecked((int)0x80004001); }
        public int GetSite(out Microsoft.VisualStudio.OLE.Interop.IServiceProvider ppSP) { ppSP = null; return unchecked((int)0x80004001); }
        public int QueryClose(out int pfCanClose) { pfCanClose = 1; return 0; }
        public int Close() { return 0; }
        public int GetGuidProperty(uint itemid, int propid, out Guid pguid) { pguid = Guid.Empty; return unchecked((int)0x80004001); }
        public int SetGuidProperty(uint itemid, int propid, ref Guid rguid) { return unchecked((int)0x80004001); }
        public int GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested) { ppHierarchyNested = IntPtr.Zero; pitemidNested = 0; return unchecked((int)0x80004001); }
        public int GetCanonicalName(uint itemid, out string pbstrName) { pbstrName = null; return unchecked((int)0x80004001); }
        public int ParseCanonicalName(string pszName, out uint pitemid) { pitemid = 0; return unchecked((int)0x80004001); }
        public int Unused0() { return unchecked((int)0x80004001); }
        /// <summary>
        /// No event sink can be advised here, so creating or dropping nodes raises no OnItemAdded
        /// or OnItemDeleted. A shell hierarchy, by contrast, notifies every sink advised to it.
        /// </summary>
        public int AdviseHierarchyEvents(IVsHierarchyEvents pEventSink, out uint pdwCookie) { pdwCookie = 0; return unchecked((int)0x80004001); }
        public int UnadviseHierarchyEvents(uint dwCookie) { return unchecked((int)0x80004001); }
        public int Unused1() { return unchecked((int)0x80004001); }
        public int Unused2() { return unchecked((int)0x80004001); }
        public int Unused3() { return unchecked((int)0x80004001); }
        public int Unused4() { return unchecked((int)0x80004001); }
    }

    /// <summary>The Server Explorer window (its pane draws nothing): the node selected last
    /// (ExpandItem with EXPF_SelectItem) and the nodes expanded.</summary>
    public class DataExplorerWindow : IVsUIHierarchyWindow, IVsWindowPane
    {
        public IVsUIHierarchy SelectedHierarchy { get; private set; }
        public uint SelectedItem { get; private set; }
        public readonly List<KeyValuePair<IVsUIHierarchy, uint>> Expanded = new List<KeyValuePair<IVsUIHierarchy, uint>>();

        /// <summary>
        /// Only the select and expand flags take effect here. A collapse flag such as
        /// EXPF_CollapseFolder is ignored and nothing is ever removed from Expanded, whereas the
        /// shell's window collapses the node.
        /// </summary>
        public int ExpandItem(IVsUIHierarchy pUIH, uint itemid, EXPANDFLAGS expf)
        {
            if ((expf & EXPANDFLAGS.EXPF_SelectItem) != 0)
            {
                SelectedHierarchy = pUIH;
                SelectedItem = itemid;
            }
            if ((expf & EXPANDFLAGS.EXPF_ExpandFolder) != 0)
                Expanded.Add(new KeyValuePair<IVsUIHierarchy, uint>(pUIH, itemid));
            return 0;
        }
        public int GetCurrentSelection(out IntPtr ppHier, out uint pitemid, out IVsMultiItemSelect ppMIS)
        {
            // This stub reports a single item and ppMIS is always null. The shell's window reports
            // a multiple selection through VSITEMID_SELECTION and an IVsMultiItemSelect.
            ppHier = SelectedHierarchy == null ? IntPtr.Zero : System.Runtime.InteropServices.Marshal.GetIUnknownForObject(SelectedHierarchy);
            pitemid = SelectedItem;
            ppMIS = null;
            return 0;
        }
        public int FindCommonSelectedHierarchy(uint grfOpt, out IVsUIHierarchy lppCommonUIH) { lppCommonUIH = SelectedHierarchy; return SelectedHierarchy == null ? 1 : 0; }
        // __VSHIERARCHYITEMSTATE: selected 2, expanded 32.
        public int GetItemState(IVsUIHierarchy pHier, uint itemid, uint dwStateMask, out uint pdwState)
        {
            pdwState = ((pHier == SelectedHierarchy && itemid == SelectedItem ? 2u : 0u) | (Expanded.Contains(new KeyValuePair<IVsUIHierarchy, uint>(pHier, itemid)) ? 32u : 0u)) & dwStateMask;
            return 0;
        }
        public int Init(IVsUIHierarchy pUIH, uint grfUIHWF, out object ppunkOut) { ppunkOut = null; return unchecked((int)0x80004001); }
        public int AddUIHierarchy(IVsUIHierarchy pUIH, uint grfAddOptions) { return unchecked((int)0x80004001); }
        public int RemoveUIHierarchy(IVsUIHierarchy pUIH) { return unchecked((int)0x80004001); }
        public int SetWindowHelpTopic(string lpszHelpFile, uint dwContext) { return unchecked((int)0x80004001); }
        public int SetCursor(IntPtr hNewCursor, out IntPtr phOldCursor) { phOldCursor = IntPtr.Zero; return unchecked((int)0x80004001); }
        public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp) { return 0; }
        public int CreatePaneWindow(IntPtr hwndParent, int x, int y, int cx, int cy, out IntPtr hwnd) { hwnd = IntPtr.Zero; return unchecked((int)0x80004001); }
        public int GetDefaultSize(SIZE[] pSize) { return unchecked((int)0x80004001); }
        public int ClosePane() { return 0; }
        public int LoadViewState(IStream pStream) { return unchecked((int)0x80004001); }
        public int SaveViewState(IStream pStream) { return unchecked((int)0x80004001); }
        public int TranslateAccelerator(MSG[] lpmsg) { return 1; }
    }
}
