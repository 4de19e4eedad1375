/*
 * A command handler for a single-assembly node that registers no commands: its shared instance
 * initializes an empty builder dictionary.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Microsoft.VisualStudio.VSHelp;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderAssemblyCommandHandler : OracleProviderBaseCommandHandler
    {
        private static OracleProviderAssemblyCommandHandler m_vInstance = new OracleProviderAssemblyCommandHandler();

        public static OracleProviderAssemblyCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        public OracleProviderAssemblyCommandHandler()
            : base()
        {
        }

        /// <summary>
        /// Leaving the dictionary empty means no view menu commands are built for this node type.
        /// </summary>
        public override void Initialize()
        {
            // Create an empty command builder dictionary
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
        }
    }
}
