using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Populator of database link objects.
    /// </summary>
    internal class OracleScDbLinkDbPopulator : OracleScObjectDbPopulator
    {
        #region constructors

        /// <summary>
        /// Database links are read for the active schema only; no parent objects are used.
        /// </summary>
        public OracleScDbLinkDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.DbLink, builder)
        {
        }

        #endregion constructors

        #region public methods

        /// <summary>
        /// Retrieves database link objects data from db and returns it wrapped in DbDataReader.
        /// </summary>
        /// <param name="setOfParentObjects">
        /// Database schema collection which database link should be populated.
        /// </param>
        /// <returns>
        /// A data containing database link from the database
        /// </returns>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext context = m_vPopulatorBuilder.PopulationContext;

            DbCommand dbCommand = context.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(context.DbVersion, m_vObjectType), context.Connection);

            dbCommand.Parameters.Add(context.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", context.ActiveSchema, System.Data.ParameterDirection.Input));

            return dbCommand.ExecuteReader();
        }

        /// <summary>
        /// Unifies a database link object retrieved from db.
        /// </summary>
        /// <param name="dbLink">
        /// database link object that is to be populated with retrieved data.
        /// </param>
        public override void PopulateObjectData(OracleScDbLink dbLink)
        {
            // Expected column order: link name, user name, host. Name is read without a NULL
            // check, so a NULL name would throw.
            dbLink.Name = m_vDataReader.GetString(0);
            // Username and host keep NULL as null, so a missing value compares distinctly from an
            // empty string.
            dbLink.Username = m_vDataReader.IsDBNull(1) ? null : m_vDataReader.GetString(1);
            dbLink.Host = m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2);
        }

        #endregion public methods
    } // class OracleScDbLinkDbPopulator
} // Oracle.VsDevTools.SchemaCompare
