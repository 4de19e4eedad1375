/*
 * Backs a schema-compare difference document by holding the source and target data connections,
 * the difference being shown, and a lazily created update script generator. Its DDL methods pass
 * either one object difference with a direction or one source object to that generator and return
 * the script text. The document always reports itself as not dirty.
 */
namespace Oracle.VsDevTools.SchemaCompare.UI
{
    using System;
    using System.ComponentModel.Design;
    using System.Text;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Data.Core;
    using Microsoft.VisualStudio.Data.Services;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.TextManager.Interop;

    using Oracle.VsDevTools.SchemaCompare;
    using Oracle.VsDevTools.SchemaCompare.UserInterface;

    /// <summary>
    /// OracleScSchemaDifferenceDocData
    /// </summary>
    public class OracleScSchemaDifferenceDocData : OracleUILDocDataBase
    {
        #region Instance Data

        /// <summary>
        /// This is created on first use by UpdateScriptGenerator and reused after that.
        /// </summary>
        OracleScUpdateScriptGenerator m_usg = null;
        #endregion

        #region Properties

        internal OracleScBaseDifference Diff { get; set; }
        internal IVsDataConnection SourceDataConnection { get; private set; }
        internal IVsDataConnection TargetDataConnection { get; private set; }
        internal OracleScUpdateScriptGenerator UpdateScriptGenerator
        {
            get
            {
                if (m_usg == null)
                {
                    // The generator is constructed with two empty strings, and every later DDL
                    // call shares this instance.
                    m_usg = new OracleScUpdateScriptGenerator(String.Empty, String.Empty);
                }
                return m_usg;
            }
        }

        /// <summary>
        /// Gets or sets whether the view is dirty and needs to be saved
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // The getter returns a fixed false and the setter discards its value, so this
                // document never registers as needing a save.
                return false;
            }
            set
            {
            }
        }

        #endregion

        #region Internal Methods


        /// <summary>
        /// The connections are fixed at construction; Diff is assigned separately through its
        /// setter.
        /// </summary>
        internal OracleScSchemaDifferenceDocData(IVsDataConnection dcSource, IVsDataConnection dcTarget)
        {
            SourceDataConnection = dcSource;
            TargetDataConnection = dcTarget;
        }


        /// <summary>
        /// Generates the update script and returns it as a string
        /// </summary>
        internal string GetDifferenceDDL(OracleScObjectDifference diffObj, OracleScComparisonDirectionDisplay diffDirection)
        {
            // The object difference and direction are passed to GenerateUpdateScript with null and
            // three false flags, and the returned text is copied into a new string.
            return  new StringBuilder(UpdateScriptGenerator.GenerateUpdateScript(diffObj, diffDirection, null, false,
                                                                   false, false)).ToString();           
        }

        internal string GetCreateDDL(IOracleScObject src)
        {
            // Create DDL for a single source object comes from the same shared generator, with
            // null as the second argument.
            return new StringBuilder(UpdateScriptGenerator.GenerateCreateScript(src, null)).ToString();

        }

        internal string GenerateUpdateScript(OracleScComparisonDirectionDisplay diffDirection)
        {
            return String.Empty;
        }

        #endregion
    }
}
