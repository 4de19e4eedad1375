/*
 * Holds shared values for the schema comparison user interface: difference colors, localized
 * status labels, comparison symbols, fixed English status texts, and identifier strings for groups
 * of schema objects. All members are static fields set up once when the type is first used. The
 * instance constructor does nothing. Nothing here is readonly, so any code can reassign these
 * values.
 */
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using System.Data;
using System.Data.SqlClient;
using Oracle.VsDevTools.SchemaCompare.UI;
using System.Data.Common;
using System.Drawing;
using System.Data.OleDb;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    internal class OracleUIVScHelper
    {
        #region Constructor
        public OracleUIVScHelper()
        {
        }
        #endregion Constructor

        #region Internal Data
        /// <summary>
        /// Color is a struct, so these fields take copies of the source colors when the type is
        /// initialized. A later change to OracleScSchemaDifferenceColors does not reach them.
        /// </summary>
        internal static Color s_vDifferentObjectColor = OracleScSchemaDifferenceColors.s_vDifferenceColor;
        internal static Color s_vOnlyInSourceColor = OracleScSchemaDifferenceColors.s_vOnlyInSourceColor;
        internal static Color s_vOnlyInTargetColor = OracleScSchemaDifferenceColors.s_vOnlyInTargetColor;
        internal static Color s_vIdenticalObjectColor = Color.White;

        /// <summary>
        /// The resource lookups run during type initialization. If one throws, the first use of any
        /// member of this class fails with TypeInitializationException.
        /// </summary>
        internal static string s_identicalLocalized = OracleSVCRes.GetString(OracleRESStr.LblIdentical);
        internal static string s_differentLocalized = OracleSVCRes.GetString(OracleRESStr.LblDifferent);
        internal static string s_sourceOnly = OracleSVCRes.GetString(OracleRESStr.LblOnlyInSource);
        internal static string s_targetOnly = OracleSVCRes.GetString(OracleRESStr.LblOnlyInTarget);

        /// <summary>
        /// Short symbols for identical, different and one-sided objects, separate from the
        /// localized labels above.
        /// </summary>
        internal static string s_doubleEqualSign = "==";
        internal static string s_unequalSign = "<>";
        internal static string s_unequalSign2 = "<==>";

        /// <summary>
        /// Fixed English texts that are never localized, unlike the labels read from resources.
        /// </summary>
        internal static string s_IdenticalString = "Identical";
        internal static string s_DifferentString = "Different";
        internal static string s_sourceObjectMissing = "Source object missing";
        internal static string s_targetObjectMissing = "Target object missing";
        internal static string s_sourceObjectMissing2 = "=>";
        internal static string s_targetObjectMissing2 = "<=";

        /// <summary>
        /// Plain identifier strings for groups of schema objects. Code that matches against them
        /// depends on their exact text, which does not always equal the field name.
        /// </summary>
        internal static string s_model = "model";
        internal static string s_schemas = "schemas";
        internal static string s_schemaTriggers = "schemaTriggers";
        internal static string s_users = "users";
        internal static string s_roles = "roles";
        internal static string s_pubSyn = "pubSyn";
        internal static string s_dbTriggers = "dbTriggers";
        internal static string s_tables = "tables";
        internal static string s_views = "views";
        internal static string s_functions = "functions";
        internal static string s_procedures = "procedures";
        internal static string s_packages = "packages";
        internal static string s_sequences = "sequences";
        internal static string s_synonymns = "synonyms";
        internal static string s_dbLinks = "dbLinks";
        internal static string s_triggers = "triggers";
        internal static string s_indexes = "indexes";
        internal static string s_tableConstraints = "constrainst";

        #endregion Internal Data

    }

}
