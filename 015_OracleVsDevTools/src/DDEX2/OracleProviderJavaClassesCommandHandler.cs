using System.Collections.Generic;
using EnvDTE;
using EnvDTE80;
using System.ComponentModel.Design;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using System.Windows.Forms;
namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// A command handler that registers no commands; Initialize leaves its command table empty.
    /// </summary>
    internal class OracleProviderJavaClassesCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Created eagerly as a static field, so Instance is never null. The public constructor
        /// still allows separate instances.
        /// </summary>
        private static OracleProviderJavaClassesCommandHandler m_vInstance = new OracleProviderJavaClassesCommandHandler();

        /// <summary>Gets the singleton instance for this class.</summary>
        public static OracleProviderJavaClassesCommandHandler Instance
        {
            get { return m_vInstance; }
        }

        /// <summary>Default public constructor.</summary>
        public OracleProviderJavaClassesCommandHandler()
        {
        }

        /// <summary>Initializes the handler.</summary>
        /// <remarks>This method should be overridden by derived classes to populate the command binding table; the caller will basically take ownership of the command binding dictionary and set the value for the <seealso cref="OracleProviderBaseCommandHandler.CommandBuilderDictionary"/> accessor.</remarks>
        public override void Initialize()
        {
            // Starts as an empty dictionary rather than null, so callers that read the command
            // table find no commands instead of failing.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
        }

      
    }
}
