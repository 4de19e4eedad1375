using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    #region Class OracleScSynonymDbPopulator
    internal class OracleScSynonymDbPopulator : OracleScObjectDbPopulator
    {
        #region Constructors and Destructors
		// Constructors
        public OracleScSynonymDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.Synonym, builder)
        {

        }
        #endregion // Constructors and Destructors

        #region Public methods
        public override System.Data.Common.DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext populationContext = m_vPopulatorBuilder.PopulationContext;
            System.Data.Common.DbCommand command = populationContext.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(populationContext.DbVersion, this.m_vObjectType), populationContext.Connection);
            command.Parameters.Add(populationContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", populationContext.ActiveSchema, ParameterDirection.Input));
			return command.ExecuteReader();
        }

        /// <summary>
        /// Columns 1 and 3 may be DBNull and become null. Columns 0, 2 and 4 must not be DBNull,
        /// because GetString throws on DBNull.
        /// </summary>
        public override void PopulateObjectData(OracleScSynonym synonym)
        {
            synonym.Name = m_vDataReader.GetString(0);
            synonym.ObjectOwner = m_vDataReader.IsDBNull(1) ? null : m_vDataReader.GetString(1);
            synonym.ObjectName = m_vDataReader.GetString(2);
            synonym.DbLink = m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3);
			// Owner is populated last because it is a part of the object's identity.
			// Assigning it last will change object's hash code. The order of setting
			// properties is changed so that the object's hash code doesn't change while
			// other remaining properties are being set. This is done to preserve the order
			// of extracted meta data - this allows performance optimization.
            synonym.Owner = m_vDataReader.GetString(4);
        }

        /// <summary>
        /// Returning true selects the shared populator for Synonym rows, with no child or aggregate
        /// type and no long fetch size.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
        {
            scParentObjType = OracleScObjectType.Synonym;
            scChildObjType = OracleScObjectType.None;
            scAggObjType = OracleScAggregateType.None;
			bSetLongFetchSize = false;

            return true;
        }

        /// <summary>
        /// This row-view path never sets Owner. Column indexes match the reader path, and string
        /// casts throw if column 0 or 2 is DBNull.
        /// </summary>
        protected override void PopulateObjectData(IOracleScObject scObject, DataRowView drv)
        {
			OracleScSynonym synonym = scObject as OracleScSynonym;

			synonym.Name = (string)drv[0];
			object val = drv[1];
			synonym.ObjectOwner = val is System.DBNull ? null : (string)val;
			synonym.ObjectName = (string)drv[2];
			val = drv[3];
			synonym.DbLink = val is System.DBNull ? null : (string)val;
        }
        #endregion // Public methods
    }
    #endregion // Class OracleScSynonymDbPopulator
}
