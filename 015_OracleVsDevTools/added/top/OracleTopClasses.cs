using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// One method the PL/SQL language service offers as a method tip: its name, its return type
    /// ("RETURN NUMBER") and its parameters.
    /// </summary>
    public class OracleMLSMethod
    {
        public string Name;
        public string Description;
        public string Type;
        public IList<OracleMLSMethodParameter> Parameters;
    }

    /// <summary>
    /// One parameter of a method tip; Display is what the tip shows ("P_ID IN NUMBER").
    /// </summary>
    public class OracleMLSMethodParameter
    {
        public string Name;
        public string Display;
        public string Description;
    }

    /// <summary>
    /// One completion entry of the language service: the text shown and its tip (the kind of
    /// object, such as "COLUMN").
    /// </summary>
    public struct ORACLECOMPLETIONITEM
    {
        public string bstrDisplayText;
        public string bstrTextTip;
    }

    /// <summary>
    /// The base of the package's WinForms dialogs and wizards.
    /// </summary>
    public class OracleUIVFormBase : Form
    {
        public OracleUIVFormBase()
        {
        }
    }

    /// <summary>
    /// The document window a WinForms document view (query window, designers) is hosted in: the
    /// view's controls sit on its window pane, which the shell shows as the document's view.
    /// </summary>
    public class OracleVSGDocView : OracleVSGDocViewBase, IVsWindowPane
    {
        public readonly OracleVSGWindowPane VSGWindowPane;

        /// <summary>
        /// Raised when the document window is activated, so the view can refresh the status bar.
        /// </summary>
        public event EventHandler StatusBarActivated;

        public OracleVSGDocView(OracleUIVDocViewBase uivDocView)
            : base(uivDocView)
        {
            VSGWindowPane = new OracleVSGWindowPane(this);
            this.Activated += new EventHandler(OnDocViewActivated);
        }

        private void OnDocViewActivated(object sender, EventArgs e)
        {
            if (StatusBarActivated != null)
            {
                StatusBarActivated(this, e);
            }
        }

        /// <summary>
        /// Creates the shell's document window with this view as its pane and the document's doc
        /// data, and registers the doc data under the window's cookie.
        /// </summary>
        public override IVsWindowFrame OnCreateWindow()
        {
            IVsWindowFrame vsWinFrame;
            OracleUILDocDataBase uilDocData = UIVDocView.UILDocData;

            IVsUIShell vsUIShell = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsUIShell();
            OracleSVCDbg.ThrowIf(vsUIShell == null);

            Guid persistenceSlotGUID = Guid.Empty;
            Guid editorTypeGUID = Guid.Empty;
            int[] priNewDocCookie = new int[1] { 0 };
            IntPtr punkDocView = IntPtr.Zero;
            IntPtr punkDocData = IntPtr.Zero;
            uint itemId = uilDocData.VSGDocData.Id;
            int result;

            try
            {
                punkDocView = Marshal.GetIUnknownForObject(this);
                punkDocData = Marshal.GetIUnknownForObject(uilDocData.VSGDocData);

                result = vsUIShell.CreateDocumentWindow(
                    0,
                    uilDocData.VSGDocData.Path,
                    OracleUILGlobal.UILOE.VSGOE.ComOuter as IVsUIHierarchy,
                    itemId, punkDocView, punkDocData,
                    ref editorTypeGUID,
                    null,
                    ref persistenceSlotGUID,
                    (Microsoft.VisualStudio.OLE.Interop.IServiceProvider)null,
                    uilDocData.Caption,
                    this.UIVDocView.ViewCaption,
                    priNewDocCookie,
                    out vsWinFrame);
                OracleSVCDbg.ThrowIf(result != OracleEXTCom.S_OK);
            }
            finally
            {
                if (punkDocView != IntPtr.Zero)
                {
                    Marshal.Release(punkDocView);
                }

                if (punkDocData != IntPtr.Zero)
                {
                    Marshal.Release(punkDocData);
                }
            }

            object propDocCookie;
            result = vsWinFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocCookie, out propDocCookie);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(result));

            result = uilDocData.VSGDocData.OnRegisterDocData((uint)(int)propDocCookie, OracleUILGlobal.UILOE.VSGOE.ComOuter as IVsHierarchy, itemId);
            OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(result));

            return vsWinFrame;
        }

        #region IVsWindowPane Members

        public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
        {
            return this.VSGWindowPane.SetSite(psp);
        }

        public int CreatePaneWindow(IntPtr hwndParent, int x, int y, int cx, int cy, out IntPtr hwnd)
        {
            return this.VSGWindowPane.CreatePaneWindow(hwndParent, x, y, cx, cy, out hwnd);
        }

        public int GetDefaultSize(SIZE[] pSize)
        {
            return this.VSGWindowPane.GetDefaultSize(pSize);
        }

        public int ClosePane()
        {
            return this.VSGWindowPane.ClosePane();
        }

        public int LoadViewState(IStream pStream)
        {
            return this.VSGWindowPane.LoadViewState(pStream);
        }

        public int SaveViewState(IStream pStream)
        {
            return this.VSGWindowPane.SaveViewState(pStream);
        }

        public int TranslateAccelerator(MSG[] lpmsg)
        {
            return this.VSGWindowPane.TranslateAccelerator(lpmsg);
        }

        #endregion
    }

    /// <summary>
    /// The "Database References" folder of a database project: it holds the project's database
    /// references, one of which is the default the project's scripts run on.
    /// </summary>
    internal class OracleVsDBProjDBRefs : HierarchyNode
    {
        internal OracleVsDBProjDBRefs(ProjectNode root, string Path, ProjectElement e)
            : base(root, e)
        {
            VirtualNodeName = Path.TrimEnd('\\');
            ExcludeNodeFromScc = true;
            IsExpanded = true;
        }

        /// <summary>
        /// The reference marked as default, or null when none is.
        /// </summary>
        internal OracleVsDBProjDBRef GetDefDBRef()
        {
            for (HierarchyNode child = this.FirstChild; child != null; child = child.NextSibling)
            {
                OracleVsDBProjDBRef dbRef = child as OracleVsDBProjDBRef;
                if (dbRef != null && dbRef.GetIsDefault())
                {
                    return dbRef;
                }
            }
            return null;
        }

        public override Guid ItemTypeGuid
        {
            get { return VSConstants.GUID_ItemType_VirtualFolder; }
        }

        public override string Url
        {
            get { return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ProjectMgr.Url), VirtualNodeName) + "\\"; }
        }

        public override string Caption
        {
            get
            {
                string[] rgstrCaption = this.VirtualNodeName.Split(System.IO.Path.DirectorySeparatorChar);
                return rgstrCaption[rgstrCaption.GetUpperBound(0)];
            }
        }

        public override object GetIconHandle(bool open)
        {
            return (ProjectMgr as OracleVsDBProjHierarchy).DBImageHandler.GetIconHandle((int)OracleDBImageIIndex.IMG_FOLDER);
        }

        public override string GetMkDocument()
        {
            return this.Url;
        }
    }

    /// <summary>
    /// The precise type of a dragged Server Explorer node (read from the node's
    /// GUID_OraclePreciseType property); the connection node's own value is 100.
    /// </summary>
    internal enum OracleDragAndDropElementType
    {
        PT_TABLE_COLUMN = 101,
        PT_VIEW_COLUMN = 102,
        PT_PACKAGE_METHOD = 103
    }

    /// <summary>
    /// One object dropped onto a database project to be scripted.
    /// </summary>
    public struct OracleDragAndDropElement
    {
    }

    /// <summary>
    /// The PL/SQL debugger's settings as OracleSVCCfg stores them.
    /// </summary>
    internal class OracleDebugCfg
    {
        internal string RuntimePath;
    }

    internal delegate void ImpTblCreatingTableEventHandler(object sender, ImpTblCreatingTableEventArgs e);
    internal delegate void ImpTblCreatedTableEventHandler(object sender, ImpTblCreatedTableEventArgs e);
    internal delegate void ImpTblImportingDataEventHandler(object sender, ImpTblImportingDataEventArgs e);
    internal delegate void ImpTblImportedDataEventHandler(object sender, ImpTblImportedDataEventArgs e);
}

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Separators of the qualified names and captions the dialogs build ("SCHEMA.NAME",
    /// "Package@Connection").
    /// </summary>
    internal static class OracleUIConstants
    {
        internal const string AT = "@";
        internal const string DOT = ".";
    }
}
