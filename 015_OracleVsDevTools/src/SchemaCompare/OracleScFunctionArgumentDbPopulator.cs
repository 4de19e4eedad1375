/*
 * Reads one row per function or procedure argument of the active schema from the database and
 * copies its columns into an OracleScFunctionArgument. RetrieveObjectsData runs the
 * version-specific basic SQL for the FunctionArgument type and returns the open reader. The base
 * class then calls PopulateObjectData once for each row it positions on m_vDataReader. The column
 * ordinals used below must match the select list of that SQL, so changing the query means changing
 * every index here.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScFunctionArgumentDbPopulator : OracleScObjectDbPopulator
    {
        #region Constructor
        public OracleScFunctionArgumentDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.FunctionArgument, builder)
        {
        }
        #endregion

        #region Object Retrieve Method Implementation
        /// <summary>
        /// Builds the command from the population context shared through the builder, binds the
        /// schema name as PARAMETER_OWNER and executes it. The rows are selected only by that
        /// owner; setOfParentObjects and requestType do not narrow them.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext popCtx = m_vPopulatorBuilder.PopulationContext;
            DbCommand dbCommand = popCtx.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(popCtx.DbVersion, m_vObjectType),
                popCtx.Connection);
            dbCommand.Parameters.Add(popCtx.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2",
                popCtx.ActiveSchema, System.Data.ParameterDirection.Input));			
            // The fetch size setting is applied before ExecuteReader so that it governs how this
            // reader fetches; the value -1 is passed straight to the provider helper.
            popCtx.DbProvider.SetDbProviderCommandInitialLongFetchSize(dbCommand, - 1);
            return dbCommand.ExecuteReader();
        }
        #endregion

        #region Object Data Reader Method Implementation
        public override void PopulateObjectData(OracleScFunctionArgument functionArgument)
        {
            functionArgument.ObjectName		        = m_vDataReader.GetString(0);
            // A NULL argument name in column 1 is stored as the literal "RETURN VALUE", so a
            // function's return slot still gets a non-null name to compare and display by.
            functionArgument.Name					= (m_vDataReader.IsDBNull(1)) ? "RETURN VALUE" : m_vDataReader.GetString(1);
            functionArgument.Position		        = m_vDataReader.GetDecimal(2);
            functionArgument.Sequence		        = m_vDataReader.GetDecimal(3);
            functionArgument.DataLevel		        = m_vDataReader.GetDecimal(4);
            functionArgument.DataType		        = (m_vDataReader.IsDBNull(5))  ? null : m_vDataReader.GetString(5);
            functionArgument.Defaulted		        = (m_vDataReader.IsDBNull(6))  ? null : m_vDataReader.GetString(6);
            functionArgument.DefaultValue		    = (m_vDataReader.IsDBNull(7))  ? null : m_vDataReader.GetString(7);
            functionArgument.DefaultLength	        = (m_vDataReader.IsDBNull(8))  ? null : (decimal?)m_vDataReader.GetDecimal(8);
            functionArgument.InOut			        = (m_vDataReader.IsDBNull(9))  ? null : m_vDataReader.GetString(9);
            // Columns 10 to 13 map NULL to 0 rather than to null, so a missing length, precision,
            // scale or radix compares equal to an explicit zero. The numeric columns 8 and 20 keep
            // null instead.
            functionArgument.DataLength		        = (m_vDataReader.IsDBNull(10)) ? new decimal(0) : (decimal?)m_vDataReader.GetDecimal(10);
            functionArgument.DataPrecision	        = (m_vDataReader.IsDBNull(11)) ? new decimal(0) : (decimal?)m_vDataReader.GetDecimal(11);
            functionArgument.DataScale		        = (m_vDataReader.IsDBNull(12)) ? new decimal(0) : (decimal?)m_vDataReader.GetDecimal(12);
            functionArgument.Radix			        = (m_vDataReader.IsDBNull(13)) ? new decimal(0) : (decimal?)m_vDataReader.GetDecimal(13);
            functionArgument.CharacterSetName       = (m_vDataReader.IsDBNull(14)) ? null : m_vDataReader.GetString(14);
            functionArgument.TypeOwner		        = (m_vDataReader.IsDBNull(15)) ? null : m_vDataReader.GetString(15);
            functionArgument.TypeName		        = (m_vDataReader.IsDBNull(16)) ? null : m_vDataReader.GetString(16);
            functionArgument.TypeSubname	        = (m_vDataReader.IsDBNull(17)) ? null : m_vDataReader.GetString(17);
            functionArgument.TypeLink		        = (m_vDataReader.IsDBNull(18)) ? null : m_vDataReader.GetString(18);
            functionArgument.PlsType		        = (m_vDataReader.IsDBNull(19)) ? null : m_vDataReader.GetString(19);
            functionArgument.CharacterLength        = (m_vDataReader.IsDBNull(20)) ? null : (decimal?)m_vDataReader.GetDecimal(20);
            functionArgument.CharUsed		        = (m_vDataReader.IsDBNull(21)) ? null : m_vDataReader.GetString(21);            
        }
        #endregion
    }
}
