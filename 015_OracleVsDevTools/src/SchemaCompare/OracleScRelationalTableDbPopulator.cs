/*
 * Loads relational table rows for the active schema and maps each row onto an
 * OracleScRelationalTable. Rows arrive either through a live data reader or through a DataRowView.
 * Both mapping paths use the same column order: name, a column whose presence marks an
 * index-organized table, owner, and read-only.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScRelationalTableDbPopulator : OracleScObjectDbPopulator
	{
		public OracleScRelationalTableDbPopulator(OracleScObjectDbPopulatorBuilder builder)
			: base(OracleScObjectType.RelationalTable, builder)
		{
		}

		public override void PopulateObjectData(OracleScRelationalTable relTable)
		{
			// This reads the current row of m_vDataReader, so the reader must already be
			// positioned on a row.
			relTable.Name = m_vDataReader.GetString(0);
			// Only whether the column is null matters. Any non-null value gives "Y".
			relTable.IndexOrganized = (m_vDataReader.IsDBNull(1) ? "N" : "Y");
			relTable.Owner = (m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2));
			relTable.ReadOnly = (m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3));
			// Initialize runs only after all four fields are set. The DataRowView overload below
			// does not call it.
			relTable.Initialize();
		}

		public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
		{
			OracleScDbPopulationProcessingContext populationContext = m_vPopulatorBuilder.PopulationContext;
            // The SQL text is chosen by the database version and this populator's object type.
            System.Data.Common.DbCommand dbProviderCommand = populationContext.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(populationContext.DbVersion, m_vObjectType), populationContext.Connection);
			// PARAMETER_OWNER binds the active schema, so only that schema's tables are returned.
			// The reader is returned open.
			dbProviderCommand.Parameters.Add(populationContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", populationContext.ActiveSchema, System.Data.ParameterDirection.Input));
			return dbProviderCommand.ExecuteReader();
		}

		/// <summary>
		/// This returns true, with relational table as the parent type, no child or aggregate type,
		/// and no long fetch size.
		/// </summary>
		protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
		{
			scParentObjType = OracleScObjectType.RelationalTable;
			scChildObjType = OracleScObjectType.None;
			scAggObjType = OracleScAggregateType.None;
			bSetLongFetchSize = false;
			return true;
		}

		protected override void PopulateObjectData(IOracleScObject scObject, System.Data.DataRowView drv)
		{
			OracleScRelationalTable relTable = scObject as OracleScRelationalTable;
			// A direct cast is used here, so a DBNull name throws InvalidCastException, whereas
			// the other columns are tested for DBNull first.
			relTable.Name = (string)drv[0];
			object testForNull = drv[1];
			relTable.IndexOrganized = ((testForNull is System.DBNull) ? "N" : "Y");
			testForNull = drv[2];
			relTable.Owner = ((testForNull is System.DBNull) ? null : ((string)testForNull));
			testForNull = drv[3];
			relTable.ReadOnly = ((testForNull is System.DBNull) ? null : ((string)testForNull));
		}
	}
}
