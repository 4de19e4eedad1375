/*
 * Registers no view menu commands: Initialize gives this handler a new, empty command builder
 * dictionary, so no command ID maps to a builder. Callers reach the handler through the static
 * Instance property, which returns the object created by the static field initializer.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;
using Oracle.VsDevTools.DDEX2.Resources;


namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderAdvancedQueuesCommandHandler : OracleProviderBaseCommandHandler
    {
        #region Instance

        public static OracleProviderAdvancedQueuesCommandHandler Instance
        {
            get { return m_vInstance; }
        }

        #endregion

        //---------------------------------------------------------------------
        // CTOR
        //---------------------------------------------------------------------

        #region Ctor

        public OracleProviderAdvancedQueuesCommandHandler()
        {
        }

        #endregion

        #region Private members

        // used to construct an instance of the command handler
        static private OracleProviderAdvancedQueuesCommandHandler m_vInstance = new OracleProviderAdvancedQueuesCommandHandler();

        #endregion

        #region Public methods

        public override void Initialize()
        {
            // A new dictionary replaces whatever the inherited field held before, so a second
            // Initialize call also leaves it empty.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
        }

        #endregion

    }
}
