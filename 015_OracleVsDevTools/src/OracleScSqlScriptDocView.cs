using System;
using System.Linq;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

using Oracle.Management.Omo;

using SysTask = System.Threading.Tasks.Task;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// View object for displaying sql script in the plugin.
  /// </summary>
  internal class OracleScSqlScriptDocView : OracleUIVDocViewBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="OracleScSqlScriptDocView"/> class.
    /// </summary>
    /// <param name="uilDoc">The script document data.</param>
    public OracleScSqlScriptDocView(OracleScSqlScriptDocData uilDoc)
      : base(uilDoc)
    {
      // The caption comes from the shared string catalog so it follows the UI language.
      ViewCaption = OracleVsDevToolsCatalog.SqlEditorView_Caption;

      CtxMenuGuid = OracleRESSat.guidCmdSet;
      // This id together with CtxMenuGuid selects the context menu in the command set; both must
      // match the command table entry.
      CtxMenuId = 4194;
      
    }

    /// <summary>
    /// Gets the context menu GUID.
    /// </summary>
    public Guid CtxMenuGuid
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the context menu id.
    /// </summary>
    public int CtxMenuId
    {
      get;
      private set;
    }

    /// <summary>
    /// Creates the VSG doc view.
    /// </summary>
    /// <returns>The doc view object for getting/setting the current data from the view collrect object.</returns>
    protected override OracleVSGDocViewBase CreateVSGDocView()
    {
      return new OracleVSGSqlScriptView(this);
    }

    /// <summary>
    /// Called to initialize command target.
    /// </summary>
    protected override void OnInitCmdTarget()
    {
      // The false argument is passed straight to the base overload.
      this.OnInitCmdTarget(false);
    }
  }
}
