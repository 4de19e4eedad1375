/*
 * Loads procedure-level attributes for the active schema, one row per procedure, by either of two
 * routes that read the same column ordinals. RetrieveObjectsData returns a reader over the
 * version-specific SQL, which the DbDataReader overload consumes row by row. UseGCSPopulator
 * returning true selects the path that passes rows as DataRowView objects to the other overload. A
 * change to the query's select list must be mirrored in both overloads.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScProcedureDbPopulator : OracleScObjectDbPopulator
    {
        #region Constructor
        public OracleScProcedureDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.Procedure, builder)
        {
        }
        #endregion

        #region Object Retrieve Method Implementation
        /// <summary>
        /// Binds only the active schema name as PARAMETER_OWNER and executes the command; no long
        /// fetch size is set before executing.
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
        public override void PopulateObjectData(OracleScProcedure procedure)
        {
            // Column 0 is read without a NULL check, so a NULL name throws; columns 1 to 6 map
            // NULL to null.
            procedure.Name = m_vDataReader.GetString(0);
            procedure.Aggregate = (m_vDataReader.IsDBNull(1)) ? null : m_vDataReader.GetString(1);
            procedure.Pipelined = (m_vDataReader.IsDBNull(2)) ? null : m_vDataReader.GetString(2);
            procedure.Parallel = (m_vDataReader.IsDBNull(3)) ? null : m_vDataReader.GetString(3);
            procedure.Interface = (m_vDataReader.IsDBNull(4)) ? null : m_vDataReader.GetString(4);
            procedure.Deterministic = (m_vDataReader.IsDBNull(5)) ? null : m_vDataReader.GetString(5);
            procedure.AuthID = (m_vDataReader.IsDBNull(6)) ? null : m_vDataReader.GetString(6);
        }
        #endregion

        #region GCS Methods
        /// <summary>
        /// Procedure is the parent type and no child type is named, with no aggregate and no long
        /// fetch size. Returning true opts into the DataRowView path.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
        {
            scParentObjType = OracleScObjectType.Procedure;
            scChildObjType = OracleScObjectType.None;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }

        protected override void PopulateObjectData(IOracleScObject scObject, System.Data.DataRowView drv)
        {
            // scObject must be an OracleScProcedure; otherwise pr is null and the next line
            // throws. A DBNull in drv[0] throws InvalidCastException on the string cast, while the
            // other six columns map DBNull to null.
            OracleScProcedure pr = scObject as OracleScProcedure;
            pr.Name = (string)drv[0];
            object val = drv[1];
            pr.Aggregate = (val is System.DBNull) ? null : (string)val;
            val = drv[2];
            pr.Pipelined = (val is System.DBNull) ? null : (string)val;
            val = drv[3];
            pr.Parallel = (val is System.DBNull) ? null : (string)val;
            val = drv[4];
            pr.Interface = (val is System.DBNull) ? null : (string)val;
            val = drv[5];
            pr.Deterministic = (val is System.DBNull) ? null : (string)val;
            val = drv[6];
            pr.AuthID = (val is System.DBNull) ? null : (string)val;
        }
        #endregion
    }
}
