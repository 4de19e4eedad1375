/*
 * Loads index definitions for the schema comparer from the database. RetrieveObjectsData picks the
 * version-specific index SQL, binds the active schema as owner and returns an open reader.
 * PopulateObjectData then copies one row of the inherited m_vDataReader into an OracleScIndex by
 * fixed column position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScIndexDbPopulator : OracleScObjectDbPopulator
    {
        public OracleScIndexDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.Index, builder)
        {
        }

        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext populationContext = m_vPopulatorBuilder.PopulationContext;
            // The SQL text is chosen by the connection's database version, so each version's
            // select list must keep the column positions that PopulateObjectData reads.
            DbCommand dbCommand = populationContext.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(populationContext.DbVersion, m_vObjectType), populationContext.Connection);
            // The parameter name must match the owner bind placeholder in that SQL. Only the
            // active schema is bound, so every index owned by that schema is returned, whatever
            // parent objects are passed.
            dbCommand.Parameters.Add(populationContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", populationContext.ActiveSchema, ParameterDirection.Input));

            // The reader is returned open, and closing it is left to the caller.
            return dbCommand.ExecuteReader();
        }

        public override void PopulateObjectData(OracleScIndex index)
        {
            // Table name and index name are read without a DBNull check, so GetString throws if
            // the query ever returns null in column 0 or 1.
            index.TableName = m_vDataReader.GetString(0);
            index.Name = m_vDataReader.GetString(1);
            index.Type = m_vDataReader.IsDBNull(2) == true ? null : m_vDataReader.GetString(2);
            index.TableOwner = m_vDataReader.IsDBNull(3) == true ? null : m_vDataReader.GetString(3);
            index.IndexedObject = m_vDataReader.IsDBNull(4) == true ? null : m_vDataReader.GetString(4);
            index.Uniqueness = m_vDataReader.IsDBNull(5) == true ? null : m_vDataReader.GetString(5);
            index.Compression = m_vDataReader.IsDBNull(6) == true ? null : m_vDataReader.GetString(6);
            // Numeric columns come back as Decimal and are cast to Decimal?, so DBNull maps to
            // null instead of throwing.
            index.PrefixLength =  m_vDataReader.IsDBNull(7) == true ? null : (Decimal?)m_vDataReader.GetDecimal(7);
            index.TablespaceName = m_vDataReader.IsDBNull(8) == true ? null : m_vDataReader.GetString(8);
            index.InitialTransactions = m_vDataReader.IsDBNull(9) == true ? null : (Decimal?)m_vDataReader.GetDecimal(9);
            index.MaximumTransactions = m_vDataReader.IsDBNull(10) == true ? null : (Decimal?)m_vDataReader.GetDecimal(10);
            index.InitialExtent = m_vDataReader.IsDBNull(11) == true ? null : (Decimal?)m_vDataReader.GetDecimal(11);
            index.NextExtent = m_vDataReader.IsDBNull(12) == true ? null : (Decimal?)m_vDataReader.GetDecimal(12);
            index.MinimumExtents = m_vDataReader.IsDBNull(13) == true ? null : (Decimal?)m_vDataReader.GetDecimal(13);
            index.MaximumExtents = m_vDataReader.IsDBNull(14) == true ? null : (Decimal?)m_vDataReader.GetDecimal(14);
            index.PercentageIncrease = m_vDataReader.IsDBNull(15) == true ? null : (Decimal?)m_vDataReader.GetDecimal(15);
            index.PercentageThreshold = m_vDataReader.IsDBNull(16) == true ? null : (Decimal?)m_vDataReader.GetDecimal(16);
            index.IncludeColumn = m_vDataReader.IsDBNull(17) == true ? null : (Decimal?)m_vDataReader.GetDecimal(17);
            index.Freelists = m_vDataReader.IsDBNull(18) == true ? null : (Decimal?)m_vDataReader.GetDecimal(18);
            index.FreelistGroups = m_vDataReader.IsDBNull(19) == true ? null : (Decimal?)m_vDataReader.GetDecimal(19);
            index.PercentageFree = m_vDataReader.IsDBNull(20) == true ? null : (Decimal?)m_vDataReader.GetDecimal(20);
            index.Logging = m_vDataReader.IsDBNull(21) == true ? null : m_vDataReader.GetString(21);
            // Ordinals 22, 23 and 25 to 30 are skipped. Partitioned and Generated read columns 24
            // and 31, so the select list needs at least 32 columns.
            index.Partitioned = m_vDataReader.IsDBNull(24) == true ? null : m_vDataReader.GetString(24);
            index.Generated = m_vDataReader.IsDBNull(31) == true ? null : m_vDataReader.GetString(31);
        }
    }
}
