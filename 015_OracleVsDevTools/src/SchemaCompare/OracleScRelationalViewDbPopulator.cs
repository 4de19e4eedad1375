/*
 * Fills relational view objects, either from a data reader or from DataRowView rows, where column
 * 0 is the name, 1 the text and 2 the read-only setting. RetrieveObjectsData runs the basic view
 * query for the active schema. UseGCSPopulator names the view type as parent, with no child or
 * aggregate type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
namespace Oracle.VsDevTools.SchemaCompare
{

	internal class OracleScRelationalViewDbPopulator : OracleScObjectDbPopulator
	{
		public OracleScRelationalViewDbPopulator(OracleScObjectDbPopulatorBuilder builder)
			: base(OracleScObjectType.RelationalView, builder)
		{
		}

		/// <summary>
		/// Column 0 has no null check, so the name must be present. DBNull in columns 1 and 2
		/// becomes null.
		/// </summary>
		public override void PopulateObjectData(OracleScRelationalView relView)
		{
			relView.Name = this.m_vDataReader.GetString(0);
			relView.Text = this.m_vDataReader.IsDBNull(1) ? null : this.m_vDataReader.GetString(1);
			relView.ReadOnly = this.m_vDataReader.IsDBNull(2) ? null : this.m_vDataReader.GetString(2);
		}

		public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
		{
			OracleScDbPopulationProcessingContext pc = this.m_vPopulatorBuilder.PopulationContext;
			// The SQL is chosen by database version and object type. The active schema is bound as
			// the owner parameter, and the initial long fetch size is set to -1 before the reader
			// opens.
			DbCommand command = pc.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(pc.DbVersion, this.m_vObjectType), pc.Connection);
			command.Parameters.Add(pc.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", pc.ActiveSchema, ParameterDirection.Input));
			pc.DbProvider.SetDbProviderCommandInitialLongFetchSize(command, -1);

			return command.ExecuteReader();
		}

		protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType,
			out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
		{
			scParentObjType = OracleScObjectType.RelationalView;
			scChildObjType = OracleScObjectType.None;
			scAggObjType = OracleScAggregateType.None;
			bSetLongFetchSize = true;
			return true;
		}

		protected override void PopulateObjectData(IOracleScObject scObject, System.Data.DataRowView drv)
		{
			OracleScRelationalView relView = scObject as OracleScRelationalView;
			// The cast throws if column 0 holds DBNull, so the same non-null name rule applies as
			// for the reader path.
			relView.Name = (string)drv[0];
			object o = drv[1];
			relView.Text = o is DBNull ? null : ((string)o);
			o = drv[2];
			relView.ReadOnly = o is DBNull ? null : ((string)o);
		}
	}
}
