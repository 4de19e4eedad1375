/*
 * Populates index-organized-table overflow-segment objects for both relational and XML tables
 * through one shared base class. The abstract base binds the active schema, runs the query and
 * reads the name and owner. It marks every populated object with OverFlowSegment set to "Y". The
 * two subclasses only choose the object type passed to the base and the parent type reported by
 * UseGCSPopulator.
 */
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Data;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal abstract class OracleScIOTOverFlowSegmentDbPopulator : OracleScObjectDbPopulator
    {
        public OracleScIOTOverFlowSegmentDbPopulator(OracleScObjectType objType, OracleScObjectDbPopulatorBuilder builder)
            : base(objType, builder)
        { }

        /// <summary>
        /// The name in column 0 must be non-null for GetString; a null owner in column 1 becomes
        /// null.
        /// </summary>
        public override void PopulateObjectData(OracleScIOTOverFlowSegment iotOverFlowSegment)
        {
            iotOverFlowSegment.Name = m_vDataReader.GetString(0);
            iotOverFlowSegment.Owner = m_vDataReader.IsDBNull(1) ? null : m_vDataReader.GetString(1);
            // Set to "Y" for every row, whatever the query's columns contain.
            iotOverFlowSegment.OverFlowSegment = "Y";
        }

        /// <summary>
        /// Uses the SQL text for this populator's object type, so each subclass runs its own query
        /// through this same code.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext provider = this.m_vPopulatorBuilder.PopulationContext;
            DbCommand command = provider.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(provider.DbVersion, this.m_vObjectType), provider.Connection);
            command.Parameters.Add(provider.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", provider.ActiveSchema, ParameterDirection.Input));
            return command.ExecuteReader();
        }

        /// <summary>
        /// Row-view path: like the reader path, a null owner here gives null.
        /// </summary>
        protected override void PopulateObjectData(IOracleScObject scObject, DataRowView drv)
        {
            OracleScIOTOverFlowSegment scIotOverFlowSegment= scObject as OracleScIOTOverFlowSegment;

            // The string cast throws on a DBNull name, whereas the as cast below turns a DBNull
            // owner into null.
            scIotOverFlowSegment.Name = (string)drv[0];
            scIotOverFlowSegment.Owner = drv[1] as string;
            scIotOverFlowSegment.OverFlowSegment = "Y";
        }

    }

    /// <summary>
    /// Relational-table variant that registers RelIOTOverFlowSegment as its object type.
    /// </summary>
    internal class OracleScRelIOTOverFlowSegmentDbPopulator : OracleScIOTOverFlowSegmentDbPopulator
    {

        public OracleScRelIOTOverFlowSegmentDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.RelIOTOverFlowSegment, builder)
        { }

        /// <summary>
        /// Returning true selects the row-view path, with relational tables as parents and no
        /// aggregate type or long fetch size.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
        {
            scParentObjType = OracleScObjectType.RelationalTable;
            scChildObjType = OracleScObjectType.RelIOTOverFlowSegment;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }
    }

    /// <summary>
    /// XML-table variant of the same base logic, with XMLIOTOverFlowSegment as its object type.
    /// </summary>
    internal class OracleScXMLIOTOverFlowSegmentDbPopulator : OracleScIOTOverFlowSegmentDbPopulator
    {
        public OracleScXMLIOTOverFlowSegmentDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.XMLIOTOverFlowSegment, builder)
        { }

        /// <summary>
        /// Same row-view choice as the relational variant, but with XML tables as the parent type.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
        {
            scParentObjType = OracleScObjectType.XMLTable;
            scChildObjType = OracleScObjectType.XMLIOTOverFlowSegment;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }
    }
}
