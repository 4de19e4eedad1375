/*
 * Supplies the parameterless constructor for this document view, which builds its child controls
 * and then hides m_lConScopeTabName, along with two key fields that start empty.
 */
using System.ComponentModel.Design;
using System.Data;
using System.Text;
using System.Resources;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Threading;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.Data.Entity.Design.Model.Database;
using Microsoft.Data.Entity.Design.Model;
using Microsoft.Data.Entity.Design.Model.Designer;
using Microsoft.Data.Entity.Design.VisualStudio.ModelBrowser;
using System.Runtime;

namespace Oracle.VsDevTools
{
    public partial class OracleUIVTabDesDocView : OracleUIVDesDocViewBase
    {
        #region Constants


        #endregion

        #region Private Members
        /// <summary>
        /// Starts as an empty string rather than null, so any read before the first assignment
        /// still gets a usable string.
        /// </summary>
        private string m_DataGridIndexesSelectedIndexKey = string.Empty;
        /// <summary>
        /// Same empty-string start as the indexes key above.
        /// </summary>
        private string m_DataGridConstraintsSelectedIndexKey = string.Empty;
        #endregion

        #region Constructor

        /// <summary>
        /// class constructor, calls InitializeComponent to create and initialize all child controls
        /// </summary>
        public OracleUIVTabDesDocView()
            : base()
        {
            InitializeComponent();
            // Set after InitializeComponent so this value overrides any Visible setting made
            // there.
            m_lConScopeTabName.Visible = false;
        }
        #endregion
    }
}
