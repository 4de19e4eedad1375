/*
 * Lists database users from ALL_USERS and copies each name into an OracleScUser.
 * RetrieveObjectsData executes the fixed query below, and PopulateObjectData reads the reader's
 * current row.
 */
using System.Collections.Generic;
using System.Text;
using Oracle.VsDevTools.ManagedLangSvc;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    #region OracleScUserDbPopulator class
    internal class OracleScUserDbPopulator: OracleScObjectDbPopulator
    {
        #region Constructor

        public OracleScUserDbPopulator(OracleScObjectDbPopulatorBuilder builder) : base(OracleScObjectType.User, builder)
        {
        }

        #endregion

        #region OracleScObjectDbPopulator members

        public override void PopulateObjectData(OracleScUser user)
        {
            // Ordinal 0 is USERNAME in the query below.
            user.Name = m_vDataReader.GetString(0);
        }

        /// <summary>
        /// This is fixed text rather than GetBasicSQL, so it is the same for every database
        /// version. ORDER BY USERNAME returns users sorted by name.
        /// </summary>
        protected const string c_vPopulateStatement = 
@"SELECT USERNAME, USER_ID, CREATED
FROM ALL_USERS 
ORDER BY USERNAME";

        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext processingContext = m_vPopulatorBuilder.PopulationContext;
            // No parameters are bound because the query has no placeholders.
            DbCommand cmd = processingContext.DbProvider.CreateDbProviderCommand(c_vPopulateStatement, processingContext.Connection);
            return cmd.ExecuteReader();
        }

        #endregion
    }
    #endregion
}
