/*
 * Gives one shared command handler for a node type whose Initialize replaces the command-builder
 * dictionary with a new, empty one. As a result, this handler registers no menu command builders
 * of its own.
 */
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{

    /******************************************************************************
    * OracleProviderAdvancedQueuesCommandHandler
    ******************************************************************************/
    internal class OracleProviderAdvancedQueuesCommandHandler : OracleProviderBaseCommandHandler
    {
        // Single instance of OracleProviderAdvancedQueuesCommandHandler
        private static OracleProviderAdvancedQueuesCommandHandler m_vInstance =
        new OracleProviderAdvancedQueuesCommandHandler();

        //
        // Returns the single instance of this class
        //
        public static OracleProviderAdvancedQueuesCommandHandler Instance
        {
            get
            {
                // Returns the instance built by the static field initializer when the type is
                // first used. The constructor is public, so this is not the only instance that can
                // exist.
                return m_vInstance;
            }
        }

        //
        // Constructor
        //
        public OracleProviderAdvancedQueuesCommandHandler()
            : base()
        {
        }

        //
        // Initialize required data
        //
        public override void Initialize()
        {
            //
            // Initialize command dictionary
            //
            m_vCommandBuilderDictionary = new Dictionary<System.ComponentModel.Design.CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
        }
    }
}
