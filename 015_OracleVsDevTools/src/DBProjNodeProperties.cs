/*
 * Exposes a database project node's properties to the Visual Studio property grid and to
 * automation. Three read-only grid entries (caption, default database reference, project file URL)
 * and one automation-only folder path are each read from the wrapped node on every get, so nothing
 * is cached here. The overrides return an empty class name and hand component-editor requests to a
 * launcher built from the node's site. Both page requests are answered with an empty page list, so
 * no property pages are offered for this node.
 */
using Microsoft.VisualStudio;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Designer.Interfaces;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools
{
    [ComVisible(true)]
    public class DBProjNodeProperties : NodeProperties
    {
        #region Properties
        /// <summary>
        /// Shown in the grid under Misc as read-only and hidden from automation, with display text
        /// looked up from resource keys; the value is the node's current caption.
        /// </summary>
        [SRCategory("Misc")]
        [OracleDisplayName("DbProjPropNameName")]
        [OracleDescription("DbProjPropDescProjectName")]
        [AutomationBrowsable(false)]
        [ReadOnly(true)]
        public string AName
        {
            get
            {
                return this.Node.Caption;
            }
        }

        [SRCategory("Misc")]
        [OracleDisplayName("DbProjPropNameDefDbRef")]
        [OracleDescription("DbProjPropDescDefDbRef")]
        [AutomationBrowsable(false)]
        [ReadOnly(true)]
        public string DefaultDBRef
        {
            get
            {
                // GetDefaultDBReference fills two out values, but only the reference name is
                // returned and the Linux path is dropped. The node must be an
                // OracleVsDBProjHierarchy, because the as-cast is used directly.
                String dbref, databasePathLinux;
                (this.Node as OracleVsDBProjHierarchy).GetDefaultDBReference(out dbref, out databasePathLinux);
                return dbref;
            }
        }

        [SRCategory("Misc")]
        [OracleDisplayName("DbProjPropNameFileName")]
        [OracleDescription("DbProjPropDescProjectFileName")]
        [AutomationBrowsable(false)]
        [ReadOnly(true)]
        public string FileName
        {
            get
            {
                // The project manager's Url is the project file location, so the grid shows the
                // file rather than its folder.
                return this.Node.ProjectMgr.Url;
            }
        }

        /// <summary>
        /// Hidden from the grid but reachable through automation. Callers get the folder with a
        /// trailing separator, so a file name can be appended directly.
        /// </summary>
        [Browsable(false)]
        [AutomationBrowsable(true)]
        public string FullPath
        {
            get
            {
                // The project file's folder: for example, C:\Proj\db.dbp gives C:\Proj\.
                string fullPath = Path.GetDirectoryName(this.Node.GetMkDocument());
                // Make sure that we end with a "\"
                if (!fullPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                {
                    return fullPath + Path.DirectorySeparatorChar;
                }
                else
                {
                    return fullPath;
                }
            }
        }
        #endregion properties

        public DBProjNodeProperties(HierarchyNode node)
            : base(node)
        {
        }

        #region overriden methods
        public override string GetClassName()
        {
            return string.Empty;
        }

        public override object GetEditor(Type editorBaseType)
        {
            // Only a ComponentEditor request gets the launcher; any other editor type falls
            // through to the base behavior.
            if (editorBaseType == typeof(System.ComponentModel.ComponentEditor))
            {
                Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider;

                // GetSite returns an OLE service provider, which the launcher cannot use directly,
                // so it is wrapped in a managed Shell.ServiceProvider. A failing HRESULT throws
                // here instead of passing an unset provider on.
                ErrorHandler.ThrowOnFailure(this.Node.GetSite(out serviceProvider));
                return new PropertiesEditorLauncher(new Microsoft.VisualStudio.Shell.ServiceProvider(serviceProvider));
            }
            return base.GetEditor(editorBaseType);
        }

        public override int GetCfgProvider(out Microsoft.VisualStudio.Shell.Interop.IVsCfgProvider p)
        {
            // Delegates unchanged to the base configuration provider lookup.
            return base.GetCfgProvider(out p);
        }

        public override void GetPages(Microsoft.VisualStudio.OLE.Interop.CAUUID[] pages)
        {
            // The caller's array must have at least one slot. A new CAUUID with cElems set to 0
            // tells the host there are no property pages.
            pages[0] = new Microsoft.VisualStudio.OLE.Interop.CAUUID();
            pages[0].cElems = 0;
        }

        public override int GetProjectDesignerPages(Microsoft.VisualStudio.OLE.Interop.CAUUID[] pages)
        {
            // Same empty page list as GetPages, but the project designer also needs an HRESULT, so
            // S_OK reports success with zero pages.
            pages[0] = new Microsoft.VisualStudio.OLE.Interop.CAUUID();
            pages[0].cElems = 0;
            return VSConstants.S_OK;
        }
        #endregion overriden methods
    }
}
