/*
 * Loads index column metadata for the active schema by two routes that must stay in step.
 * RetrieveObjectsData and the DbDataReader overload of PopulateObjectData read rows directly.
 * UseGCSPopulator returning true selects a path that hands each row as a DataRowView to the second
 * overload. Both read the same column ordinals, so a change to the SQL select list has to be
 * mirrored in both.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScIndexColumnDbPopulator : OracleScObjectDbPopulator
    {
        #region Constructor
        public OracleScIndexColumnDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.IndexColumn, builder)
        {
        }
        #endregion

        #region Object Retrieve Method Implementation
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext popCtx = m_vPopulatorBuilder.PopulationContext;
            DbCommand dbCommand = popCtx.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(popCtx.DbVersion, m_vObjectType),
                popCtx.Connection);
            dbCommand.Parameters.Add(popCtx.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2",
                popCtx.ActiveSchema, System.Data.ParameterDirection.Input));
            return dbCommand.ExecuteReader();
        }
        #endregion

        #region Object Data Reader Method Implementation
        public override void PopulateObjectData(OracleScIndexColumn indexColumn)
        {
            // Column 2 is never read; the ordinals jump from 1 to 3. Columns 0, 1, 3, 5 and 6 are
            // read without a NULL check, so a NULL in any of them throws from the reader.
            indexColumn.IndexOwner = m_vDataReader.GetString(0);
            indexColumn.IndexName = m_vDataReader.GetString(1);
            indexColumn.TableName = m_vDataReader.GetString(3);
            indexColumn.ColumnName = (m_vDataReader.IsDBNull(4)) ? null : m_vDataReader.GetString(4);
            indexColumn.ColumnPosition = m_vDataReader.GetDecimal(5);
            indexColumn.ColumnLength = m_vDataReader.GetDecimal(6);
            indexColumn.CharacterLength = (m_vDataReader.IsDBNull(7)) ? null : (decimal?)m_vDataReader.GetDecimal(7);
            indexColumn.Descend = (m_vDataReader.IsDBNull(8)) ? null : m_vDataReader.GetString(8);
            indexColumn.TableOwner = (m_vDataReader.IsDBNull(9)) ? null : m_vDataReader.GetString(9);
        }
        #endregion

        #region GCS Methods
        /// <summary>
        /// Declares Index as the parent type and IndexColumn as the child, with no aggregate and no
        /// long fetch size, and returns true to opt into the DataRowView path.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
        {
            scParentObjType = OracleScObjectType.Index;
            scChildObjType = OracleScObjectType.IndexColumn;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }

        protected override void PopulateObjectData(IOracleScObject scObject, System.Data.DataRowView drv)
        {
            // scObject must be an OracleScIndexColumn; otherwise the as cast gives null and the
            // first assignment throws. Direct casts such as (string)drv[0] throw
            // InvalidCastException on DBNull, so only ordinals 4, 7, 8 and 9 tolerate NULL.
            OracleScIndexColumn indexCol = scObject as OracleScIndexColumn;
            indexCol.IndexOwner = (string)drv[0];
            indexCol.IndexName = (string)drv[1];
            indexCol.TableName = (string)drv[3];
            object val = drv[4];
            indexCol.ColumnName = (val is System.DBNull) ? null : (string)val;
            indexCol.ColumnPosition = (decimal)drv[5];
            indexCol.ColumnLength = (decimal)drv[6];
            val = drv[7];
            indexCol.CharacterLength = (val is System.DBNull) ? null : (decimal?)val;
            val = drv[8];
            indexCol.Descend = (val is System.DBNull) ? null : (string)val;
            val = drv[9];
            indexCol.TableOwner = (val is System.DBNull) ? null : (string)val;
        }
        #endregion
    }
}
