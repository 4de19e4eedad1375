/*
 * Populates procedure arguments for the active schema. RetrieveObjects runs the version-specific
 * SQL with the schema bound as PARAMETER_OWNER, requests a long-fetch size and returns the open
 * reader. PopulateObjectData maps the current row's columns 0 through 21 to the argument's
 * properties. Null handling differs by field: some columns are required, one is given a label,
 * some numbers default to zero and the rest stay null.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScProcedureArgumentDbPopulator : OracleScObjectDbPopulator
    {
        public OracleScProcedureArgumentDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.ProcedureArgument, builder)
        {
        }

        /// <summary>
        /// The parent objects and request type are not used here; the query is restricted by owner
        /// alone.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext populationContext = this.m_vPopulatorBuilder.PopulationContext;

            DbCommand command = populationContext.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(populationContext.DbVersion, this.m_vObjectType),
                populationContext.Connection);
            command.Parameters.Add(populationContext.DbProvider.CreateDbProviderParameter(
                "PARAMETER_OWNER",
                "Varchar2", populationContext.ActiveSchema,
                ParameterDirection.Input));
            // Try to set a long-fetch size
            populationContext.DbProvider.SetDbProviderCommandInitialLongFetchSize(command, -1);
            return command.ExecuteReader();
        }

        /// <summary>
        /// Columns 0, 2, 3 and 4 (object name, position, sequence and data level) are read without
        /// null checks, so a null in any of them throws.
        /// </summary>
        public override void PopulateObjectData(OracleScProcedureArgument procedureArgument)
        {
            procedureArgument.ObjectName = this.m_vDataReader.GetString(0);
            // A row with no argument name is labeled "RETURN VALUE" instead of getting a null
            // name.
            procedureArgument.Name = this.m_vDataReader.IsDBNull(1) ? "RETURN VALUE" : this.m_vDataReader.GetString(1);
            procedureArgument.Position = this.m_vDataReader.GetDecimal(2);
            procedureArgument.Sequence = this.m_vDataReader.GetDecimal(3);
            procedureArgument.DataLevel = this.m_vDataReader.GetDecimal(4);
            procedureArgument.DataType = this.m_vDataReader.IsDBNull(5) ? null : this.m_vDataReader.GetString(5);
            procedureArgument.Defaulted = this.m_vDataReader.IsDBNull(6) ? null : this.m_vDataReader.GetString(6);
            procedureArgument.DefaultValue = this.m_vDataReader.IsDBNull(7) ? null : this.m_vDataReader.GetString(7);
            // Default length stays null when absent, unlike the lengths below.
            procedureArgument.DefaultLength = this.m_vDataReader.IsDBNull(8) ? null : (decimal?)this.m_vDataReader.GetDecimal(8);
            procedureArgument.InOut = this.m_vDataReader.IsDBNull(9) ? null : this.m_vDataReader.GetString(9);
            // Data length, precision, scale and radix become 0 when null. A row with all four null
            // therefore reads as 0/0/0/0, not as unknown.
            procedureArgument.DataLength = this.m_vDataReader.IsDBNull(10) ? (decimal?)0 : this.m_vDataReader.GetDecimal(10);
            procedureArgument.DataPrecision = this.m_vDataReader.IsDBNull(11) ? (decimal?)0 : this.m_vDataReader.GetDecimal(11);
            procedureArgument.DataScale = this.m_vDataReader.IsDBNull(12) ? (decimal?)0 : this.m_vDataReader.GetDecimal(12);
            procedureArgument.Radix = this.m_vDataReader.IsDBNull(13) ? (decimal?)0 : this.m_vDataReader.GetDecimal(13);
            procedureArgument.CharacterSetName = this.m_vDataReader.IsDBNull(14) ? null : this.m_vDataReader.GetString(14);
            procedureArgument.TypeOwner = this.m_vDataReader.IsDBNull(15) ? null : this.m_vDataReader.GetString(15);
            procedureArgument.TypeName = this.m_vDataReader.IsDBNull(16) ? null : this.m_vDataReader.GetString(16);
            procedureArgument.TypeSubname = this.m_vDataReader.IsDBNull(17) ? null : this.m_vDataReader.GetString(17);
            procedureArgument.TypeLink = this.m_vDataReader.IsDBNull(18) ? null : this.m_vDataReader.GetString(18);
            procedureArgument.PlsType = this.m_vDataReader.IsDBNull(19) ? null : this.m_vDataReader.GetString(19);
            // Character length keeps null, matching default length rather than the zero-defaulted
            // numbers.
            procedureArgument.CharacterLength = this.m_vDataReader.IsDBNull(20) ? null : (decimal?)this.m_vDataReader.GetDecimal(20);
            procedureArgument.CharUsed = this.m_vDataReader.IsDBNull(21) ? null : this.m_vDataReader.GetString(21);
        }
    }
}
