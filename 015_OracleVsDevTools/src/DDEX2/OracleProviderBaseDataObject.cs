using System;
using System.IO;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using SysData = System.Data;
using SysPath = System.IO.Path;
using VSDATA = Microsoft.VisualStudio.Data;
using Task = System.Threading.Tasks.Task;
using System.Linq;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// The base class for all the Oracle Data Provider objects.
    /// </summary>
    class OracleProviderBaseDataObject
    {
        /// <summary>
        /// It holds no state. Derived objects supply their own data and refresh behavior.
        /// </summary>
        public OracleProviderBaseDataObject()
        {
        }

        /// <summary>
        /// Refreshes the data.
        /// This will be called when F5 Refresh is invoked, e.g. within the Server Explorer.
        /// </summary>
        /// <param name="serverRefresh">true or false whether to get the most recent data from the server, or use a cached version</param>
        public virtual void Refresh (Boolean serverRefresh)
        {
            // default will do nothing
        }
    }
}
