/*
 * Populates packages for the active schema. RetrieveObjects runs the version-specific SQL for the
 * package type with the schema bound as the owner and returns the open reader. Each row's column 0
 * becomes the package name. UseGCSPopulator reports Package as the parent type with no child or
 * aggregate type and no long-fetch size, and the DataRowView overload also reads the name from
 * column 0.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Security.AccessControl;
using System.Text;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScPackageDbPopulator : OracleScObjectDbPopulator
    {
        public OracleScPackageDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.Package, builder)
        {
        }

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
            return command.ExecuteReader();
        }

        public override void PopulateObjectData(OracleScPackage package)
        {
            package.Name = this.m_vDataReader.GetString(0);
        }

        /// <summary>
        /// Returning true selects this populator's GCS path with the settings assigned through the
        /// out parameters.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
        {
            scParentObjType = OracleScObjectType.Package;
            scChildObjType = OracleScObjectType.None;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;

            return true;
        }

        protected override void PopulateObjectData(IOracleScObject scObject, DataRowView drv)
        {
            OracleScPackage currObjectPackage = scObject as OracleScPackage;
            // The object must be an OracleScPackage. Any other type makes the as-cast yield null,
            // and setting Name then throws.
            currObjectPackage.Name = (string)drv[0];
        }
    }
}
