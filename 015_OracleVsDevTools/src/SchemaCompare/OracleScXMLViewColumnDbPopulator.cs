/*
 * Loads the columns of XML views owned by the active schema. RetrieveObjectsData runs the
 * version-specific basic query bound to PARAMETER_OWNER and returns the open reader.
 * PopulateObjectData copies the reader's current row into one OracleScXMLViewColumn.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    #region OracleScXMLViewColumnDbPopulator
    internal class OracleScXMLViewColumnDbPopulator : OracleScObjectDbPopulator
    {
        #region Constructors and Destructors
        public OracleScXMLViewColumnDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.XMLViewColumn, builder)
        {

        }
        #endregion // Constructors and Destructors

        #region Public methods
        public override void PopulateObjectData(OracleScXMLViewColumn xmlViewColumn)
        {
            // View name and column name in columns 0 and 1 must not be NULL; XML schema, schema
            // owner and element name may be NULL and become null.
            xmlViewColumn.ViewName = m_vDataReader.GetString(0);
            xmlViewColumn.Name = m_vDataReader.GetString(1);
            xmlViewColumn.XMLSchema = m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2);
            xmlViewColumn.SchemaOwner = m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3);
            xmlViewColumn.ElementName = m_vDataReader.IsDBNull(4) ? null : m_vDataReader.GetString(4);
        }

        public override System.Data.Common.DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext populationContext = m_vPopulatorBuilder.PopulationContext;
            // The owner bound below is the only filter, so setOfParentObjects and requestType do
            // not change the rows returned.
            System.Data.Common.DbCommand command = populationContext.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(populationContext.DbVersion, m_vObjectType), populationContext.Connection);
            command.Parameters.Add(populationContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER"
, "Varchar2", populationContext.ActiveSchema, System.Data.ParameterDirection.Input));
			return command.ExecuteReader();
        }
        #endregion // Public methods
    }
    #endregion // OracleScXMLViewColumnDbPopulator
}
