/*
 * Loads the constraint-column metadata of the active schema into OracleScConstraintColumn objects.
 * RetrieveObjectsData runs the version-specific basic SQL for this object type, filtered by owner,
 * and returns an open reader. PopulateObjectData then copies one row into one object, either from
 * that reader or from a DataRowView. UseGCSPopulator names Constraint as the parent type and
 * ConstraintColumn as the child type and returns true.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    #region OracleScConstraintColumnDbPopulator
	internal class OracleScConstraintColumnDbPopulator : OracleScObjectDbPopulator
	{
        #region Constructors and Destructors
		// Constructors
		public OracleScConstraintColumnDbPopulator(OracleScObjectDbPopulatorBuilder builder)
			: base(OracleScObjectType.ConstraintColumn, builder)
		{

		}
        #endregion // Constructors and Destructors
       
        #region Public methods
		public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
		{
		    OracleScDbPopulationProcessingContext populationContext = m_vPopulatorBuilder.PopulationContext;
            DbCommand command = populationContext.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(populationContext.DbVersion, m_vObjectType), populationContext.Connection);
            // The active schema bound to PARAMETER_OWNER is the only filter, so setOfParentObjects
            // and requestType have no effect on the rows returned.
            command.Parameters.Add(populationContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", populationContext.ActiveSchema, ParameterDirection.Input));
			return command.ExecuteReader();
		}

		public override void PopulateObjectData(OracleScConstraintColumn constraintColumn)
		{
			// Reads the reader's current row, so the caller must already have advanced
			// m_vDataReader; column 0 is not used here.
			constraintColumn.ConstraintName = m_vDataReader.GetString(1); 
			constraintColumn.TableName = m_vDataReader.GetString(2); 
			// Column name and position may be database NULL; IsDBNull is checked first because
			// GetString and GetDecimal would throw on NULL.
			constraintColumn.ColumnName = m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3);
			constraintColumn.ColumnPosition = m_vDataReader.IsDBNull(4) ? (decimal?)null : m_vDataReader.GetDecimal(4);
		}

		protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
		{
			scParentObjType = OracleScObjectType.Constraint;
			scChildObjType  = OracleScObjectType.ConstraintColumn;
			scAggObjType    = OracleScAggregateType.None;
			bSetLongFetchSize = false;
			return true;
		}
		
		protected override void PopulateObjectData(IOracleScObject scObject, DataRowView drv)
		{
			// scObject must be an OracleScConstraintColumn: for any other type the as cast gives
			// null and the first assignment throws.
			OracleScConstraintColumn constraintColumn = scObject as OracleScConstraintColumn;

			constraintColumn.ConstraintName = (string)drv[1];
			constraintColumn.TableName = (string)drv[2];
			object val = drv[3];
			// Same column layout as the reader overload: DBNull in index 3 or 4 becomes null, and
			// the other two columns must hold strings for the casts to succeed.
			constraintColumn.ColumnName = val is System.DBNull ? null : (string)val;
			val = drv[4];
			constraintColumn.ColumnPosition = val is System.DBNull ? (decimal?)null : (decimal?)val;
		}
        #endregion // Public methods
    }
    #endregion // Class OracleScConstraintColumnDbPopulator
}
