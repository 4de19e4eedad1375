/*
 * Reads the columns of the views in the active schema into view column objects.
 * RetrieveObjectsData opens a reader over the version-specific SQL for this populator's object
 * type, with the schema bound as owner, and PopulateObjectData maps the reader's current row into
 * a column by position. The data length comes from column 14 for character columns and from column
 * 5 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;


namespace Oracle.VsDevTools.SchemaCompare
{
    #region Class OracleScViewColumnDbPopulator

    internal class OracleScViewColumnDbPopulator : OracleScObjectDbPopulator
    {

        #region Constructors

        /// <summary>
        /// The object type is fixed to ViewColumn here, and RetrieveObjectsData uses it to pick the
        /// SQL.
        /// </summary>
        public OracleScViewColumnDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.ViewColumn, builder)
        {
        }

        #endregion

        /// <summary>
        /// The same query pattern as the table constraints populator: basic SQL for m_vObjectType,
        /// PARAMETER_OWNER bound to the active schema, a long fetch size of -1 set before
        /// execution, and the open reader returned for the caller to consume and close.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext popCxt = m_vPopulatorBuilder.PopulationContext;

            DbCommand cmd = popCxt.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(popCxt.DbVersion, m_vObjectType),
                popCxt.Connection);

            // owner...
            cmd.Parameters.Add(
                popCxt.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER",
                "Varchar2", popCxt.ActiveSchema,
                System.Data.ParameterDirection.Input));

            popCxt.DbProvider.SetDbProviderCommandInitialLongFetchSize(cmd, -1);;

            DbDataReader reader = cmd.ExecuteReader();

            return reader;
        }

        /// <summary>
        /// Maps the row the reader is currently on; it must be called after a successful Read.
        /// Columns 0 and 1 (table and column name) are read without a null check, so they must not
        /// be DBNull; the other columns become null when DBNull.
        /// </summary>
        public override void PopulateObjectData(OracleScViewColumn viewColumn)
        {
            viewColumn.TableName = m_vDataReader.GetString(0);
            viewColumn.Name = m_vDataReader.GetString(1);
            viewColumn.DataType = (m_vDataReader.IsDBNull(2)) ? null : m_vDataReader.GetString(2);
            viewColumn.DataTypeModifier = (m_vDataReader.IsDBNull(3)) ? null : m_vDataReader.GetString(3);
            viewColumn.DataTypeOwner = (m_vDataReader.IsDBNull(4)) ? null : m_vDataReader.GetString(4);
            // The data type read just above decides where the length comes from. When IsCharColumn
            // returns true, column 14 fills both DataLength and CharacterColumnLength, and column
            // 5 is not read. For example, a row with 40 in column 5 and 10 in column 14 gives a
            // DataLength of 10 for a character column and 40 otherwise.
            if (IsCharColumn(viewColumn.DataType))
            {
                viewColumn.DataLength = (m_vDataReader.IsDBNull(14)) ? null : (Decimal?)m_vDataReader.GetDecimal(14);
            }
            else
            {
                viewColumn.DataLength = (m_vDataReader.IsDBNull(5)) ? null : (Decimal?)m_vDataReader.GetDecimal(5);
            }
            viewColumn.DataPrecision = (m_vDataReader.IsDBNull(6)) ? null : (Decimal?)m_vDataReader.GetDecimal(6);
            viewColumn.DataScale = (m_vDataReader.IsDBNull(7)) ? null : (Decimal?)m_vDataReader.GetDecimal(7);
            viewColumn.Nullable = (m_vDataReader.IsDBNull(8)) ? null : m_vDataReader.GetString(8);
            viewColumn.ColumnID = (m_vDataReader.IsDBNull(9)) ? null : (Decimal?)m_vDataReader.GetDecimal(9);
            viewColumn.DefaultLength = (m_vDataReader.IsDBNull(10)) ? null : (Decimal?)m_vDataReader.GetDecimal(10);
            // The default value is read with GetValue and then cast, so the provider must return
            // it as a string; any other non-null value would throw InvalidCastException.
            viewColumn.DataDefault = (m_vDataReader.IsDBNull(11)) ? null : (String)m_vDataReader.GetValue(11);
            viewColumn.CharacterSetName = (m_vDataReader.IsDBNull(12)) ? null : m_vDataReader.GetString(12);
            viewColumn.DeclarationCharacterColumnLength = (m_vDataReader.IsDBNull(13)) ? null : (Decimal?)m_vDataReader.GetDecimal(13);
            viewColumn.CharacterColumnLength = (m_vDataReader.IsDBNull(14)) ? null : (Decimal?)m_vDataReader.GetDecimal(14);
            viewColumn.CharUsed = (m_vDataReader.IsDBNull(15)) ? null : m_vDataReader.GetString(15);
        }
    }

        #endregion
}
