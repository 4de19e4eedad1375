/*
 * Provides the property grid and automation view of a database project node. Each value is read
 * live from the node: its caption, its project manager, its default database reference or its
 * document moniker. All visible properties are read-only. A component editor request gets a
 * launcher bound to the node's site, and both property page queries report an empty page set.
 */
using System;
using System.Drawing.Design;
using System.IO;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [CLSCompliant(false)]
    public class DBProjNodeProperties : NodeProperties
    {
        public DBProjNodeProperties(HierarchyNode node)
            : base(node)
        {
        }
        /// <summary>
        /// Only a ComponentEditor request gets the launcher. Any other editor type falls through to
        /// the base lookup.
        /// </summary>
        public override object GetEditor(Type editorBaseType)
        {
            if (editorBaseType == typeof(System.ComponentModel.ComponentEditor))
            {
                Microsoft.VisualStudio.OLE.Interop.IServiceProvider sp;
                // The site is fetched on each call. ThrowOnFailure turns a failed HRESULT into an
                // exception, so no launcher is built without a service provider.
                ErrorHandler.ThrowOnFailure(this.Node.GetSite(out sp));
                return new PropertiesEditorLauncher(new ServiceProvider(sp));
            }
            return base.GetEditor(editorBaseType);
        }
        [Oracle.VsDevTools.DDEX.OracleDisplayName("DbProjPropNameName")]
        [System.ComponentModel.ReadOnly(true)]
        [Oracle.VsDevTools.DDEX.OracleDescription("DbProjPropDescProjectName")]
        [SRCategoryAttribute(SR.Misc)]
        [AutomationBrowsable(false)]
        public string AName
        {
            get { return Node.Caption; }
        }
        [Oracle.VsDevTools.DDEX.OracleDisplayName("DbProjPropNameDefDbRef")]
        [Oracle.VsDevTools.DDEX.OracleDescription("DbProjPropDescDefDbRef")]
        [SRCategoryAttribute(SR.Misc)]
        [AutomationBrowsable(false)]
        [System.ComponentModel.ReadOnly(true)]
        public string DefaultDBRef
        {
            get
            {
                string DBRef = string.Empty;
                string p3 = string.Empty;
                (this.Node as OracleVsDBProjHierarchy).GetDefaultDBReference(out DBRef, out p3);
                return DBRef;
            }
        }
        [Oracle.VsDevTools.DDEX.OracleDisplayName("DbProjPropNameFileName")]
        [Oracle.VsDevTools.DDEX.OracleDescription("DbProjPropDescProjectFileName")]
        [SRCategoryAttribute(SR.Misc)]
        [AutomationBrowsable(false)]
        [System.ComponentModel.ReadOnly(true)]
        public string FileName
        {
            get { return this.Node.ProjectMgr.Url; }
        }
        /// <summary>
        /// Browsable(false) hides this from the property grid, while AutomationBrowsable(true)
        /// still exposes it to automation clients.
        /// </summary>
        [AutomationBrowsable(true)]
        [System.ComponentModel.Browsable(false)]
        public new string FullPath
        {
            get
            {
                string fullPath = Path.GetDirectoryName(this.Node.GetMkDocument());
                // GetDirectoryName turns "C:\Proj\Db.dbp" into "C:\Proj", so a separator is
                // appended to give "C:\Proj\". For a file at a drive root it gives "C:\", which
                // already ends in one, so the check avoids doubling it.
                return fullPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) ? fullPath : fullPath + Path.DirectorySeparatorChar;
            }
        }
        public override string GetClassName()
        {
            return String.Empty;
        }
        public override int GetCfgProvider(out IVsCfgProvider p)
        {
            return base.GetCfgProvider(out p);
        }
        public override void GetPages(CAUUID[] pages)
        {
            // Writes into the caller's first slot, so the caller must pass a non-empty array. A
            // count of zero means no property pages are offered.
            pages[0] = new CAUUID();
            pages[0].cElems = 0;
        }
        public override int GetProjectDesignerPages(CAUUID[] pages)
        {
            // Same empty page set as GetPages. Returning S_OK reports the empty set as success
            // rather than as an error.
            pages[0] = new CAUUID();
            pages[0].cElems = 0;
            return VSConstants.S_OK;
        }
    }
}
