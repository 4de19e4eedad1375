/*
 * Creates the browse object for a table or view explorer item by wrapping the item id, this
 * provider's Site and the automatic browse object in an OracleProviderTableViewBrowseObject.
 * Everything else comes from the OracleProviderViewBrowseObjectProvider base class.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;

using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.VsDevTools.DDEX;
using Oracle.VsDevTools.DDEX2;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Shell;
using Task = System.Threading.Tasks.Task;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderTableViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
    {
        #region Public

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleProviderTableViewBrowseObjectProvider"/> class.
        /// </summary>
        public OracleProviderTableViewBrowseObjectProvider()
        {
        }

        /// <summary>
        /// Builds a new browse object on every call; nothing is cached per item id.
        /// </summary>
        public override object CreateBrowseObject(int itemId, object autoBrowseObj)
        {
            return new OracleProviderTableViewBrowseObject(itemId, this.Site, autoBrowseObj);
        }

        #endregion

    }
}
