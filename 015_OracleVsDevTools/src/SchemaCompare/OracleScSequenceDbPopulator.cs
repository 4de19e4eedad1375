/*
 * Loads sequence definitions for the active schema, one row per sequence, by either of two routes
 * that read the same column ordinals. RetrieveObjectsData returns a reader over the
 * version-specific SQL, which the DbDataReader overload consumes row by row. UseGCSPopulator
 * returning true selects the path that hands rows as DataRowView objects to the other overload.
 * Both overloads must be kept in step with the query's select list.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScSequenceDbPopulator : OracleScObjectDbPopulator
    {
        #region Constructor
        public OracleScSequenceDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.Sequence, builder)
        {
        }
        #endregion

        #region Object Retrieve Method Implementation
        /// <summary>
        /// The rows are selected only by the active schema bound as PARAMETER_OWNER; no long fetch
        /// size is set.
        /// </summary>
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
        public override void PopulateObjectData(OracleScSequence sequence)
        {
            sequence.Name = m_vDataReader.GetString(0);
            // MinValue and MaxValue keep null for NULL. IncrementBy, CacheSize and LastNumber are
            // read unchecked, so a NULL in column 3, 6 or 7 throws.
            sequence.MinValue = (m_vDataReader.IsDBNull(1)) ? null : (decimal?)m_vDataReader.GetDecimal(1);
            sequence.MaxValue = (m_vDataReader.IsDBNull(2)) ? null : (decimal?)m_vDataReader.GetDecimal(2);
            sequence.IncrementBy = m_vDataReader.GetDecimal(3);
            sequence.CycleFlag = (m_vDataReader.IsDBNull(4)) ? null : m_vDataReader.GetString(4);
            sequence.OrderFlag = (m_vDataReader.IsDBNull(5)) ? null : m_vDataReader.GetString(5);
            sequence.CacheSize = m_vDataReader.GetDecimal(6);
            sequence.LastNumber = m_vDataReader.GetDecimal(7);
        }
        #endregion

        #region GCS Methods
        /// <summary>
        /// Sequence is the parent type and no child type is named, with no aggregate and no long
        /// fetch size; returning true selects the DataRowView path.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
        {
            scParentObjType = OracleScObjectType.Sequence;
            scChildObjType = OracleScObjectType.None;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }

        protected override void PopulateObjectData(IOracleScObject scObject, System.Data.DataRowView drv)
        {
            // scObject must be an OracleScSequence, or sequence is null and the next line throws.
            // (decimal?)val and (decimal)drv[n] unbox only a boxed decimal, so a column held as
            // any other numeric type, or a DBNull in columns 3, 6 or 7, throws
            // InvalidCastException.
            OracleScSequence sequence = scObject as OracleScSequence;
            sequence.Name = (string)drv[0];
            object val = drv[1];
            sequence.MinValue = ((val is System.DBNull) ? null : (decimal?)val);
            val = drv[2];
            sequence.MaxValue = ((val is System.DBNull) ? null : (decimal?)val);
            sequence.IncrementBy = (decimal)drv[3];
            val = drv[4];
            sequence.CycleFlag = (val is System.DBNull) ? null : (string)val;
            val = drv[5];
            sequence.OrderFlag = (val is System.DBNull) ? null : (string)val;
            sequence.CacheSize = (decimal)drv[6];
            sequence.LastNumber = (decimal)drv[7];
        }
        #endregion
    }
}
