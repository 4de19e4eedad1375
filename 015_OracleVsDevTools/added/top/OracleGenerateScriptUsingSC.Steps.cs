using System.Collections.Generic;
using Oracle.VsDevTools.SchemaCompare;

namespace Oracle.VsDevTools
{
    public abstract partial class OracleGenerateScriptUsingSC
    {
        /// <summary>
        /// Builds the create or update script for the compared objects in the given direction into
        /// strSqlScript; the add-to-project job calls it for each batch.
        /// </summary>
        internal abstract GenerateScriptResult GenerateCreateOrUpdateScript(
            OracleScComparisonDirectionDisplay diffDirection,
            List<KeyValuePair<IOracleScObject, string>> sqls,
            ref string strSqlScript);

        /// <summary>
        /// Asks the running script generation to stop.
        /// </summary>
        internal abstract void CancelOperation();
    }
}
