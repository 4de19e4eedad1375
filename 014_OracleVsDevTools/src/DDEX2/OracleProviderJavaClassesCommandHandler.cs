/*
 * Exposes one eagerly created handler instance through a static property; Initialize gives that
 * handler an empty command-builder dictionary, so it starts with no command builders registered.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderJavaClassesCommandHandler : OracleProviderBaseCommandHandler
    {
        #region Singleton Property

        /// <summary>
        /// Returns the instance built by the static field initializer below; the constructor is
        /// public, so any other instance created elsewhere is separate from this one.
        /// </summary>
        public static OracleProviderJavaClassesCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        #endregion

        #region Constructors

        public OracleProviderJavaClassesCommandHandler()
            : base()
        {
        }

        #endregion

        #region Public Methods

        public override void Initialize()
        {
            // Assigns a new empty dictionary, so calling Initialize again drops whatever entries
            // the earlier dictionary held.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
        }

        #endregion

        #region Private Fields

        private static OracleProviderJavaClassesCommandHandler m_vInstance = new OracleProviderJavaClassesCommandHandler();

        #endregion
    }
}
