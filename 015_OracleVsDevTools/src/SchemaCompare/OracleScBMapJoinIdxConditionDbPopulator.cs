/*
 * Loads bitmap join index condition rows for the active schema. RetrieveObjectsData runs the basic
 * SQL chosen for the database version and this object type, binding the schema as PARAMETER_OWNER,
 * and returns the reader. PopulateObjectData then copies the eight string columns of the current
 * row of m_vDataReader into one condition object.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
  internal class 
    OracleScBMapJoinIdxConditionDbPopulator : OracleScObjectDbPopulator
  {
    public OracleScBMapJoinIdxConditionDbPopulator(OracleScObjectDbPopulatorBuilder builder) :
      base(OracleScObjectType.BitMapJoinIdxColumn, builder)
    {
    }

    public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects,
                                                     OracleScPopulationAlgorithmRequestType requestType)
    {
      OracleScDbPopulationProcessingContext processingContext = m_vPopulatorBuilder.PopulationContext;
      // The SQL text comes from a shared container keyed by version and object type, so changing
      // its column order breaks the ordinal reads below.
      DbCommand vDBCommand = processingContext.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(processingContext.DbVersion, this.m_vObjectType),
                                                                                  processingContext.Connection);
      //Add parameter PARAMETER_OWNER
      vDBCommand.Parameters.Add(
        processingContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", processingContext.ActiveSchema,
                                                               System.Data.ParameterDirection.Input));
      processingContext.DbProvider.SetDbProviderCommandInitialLongFetchSize(vDBCommand, -1);

      return vDBCommand.ExecuteReader();
    }

    /// <summary>
    /// Reads by ordinal, so the query must return exactly this column order; GetString gives no
    /// empty-string fallback for a null column.
    /// </summary>
    public override void PopulateObjectData(OracleScBMapJoinIdxCondition bitmapJoinCondition)
    {
      //Fetch attribute of a Bitmap join index DML SQL:
      // 0    Data.INDEX_OWNER
      // 1    Data.INDEX_NAME
      // 2    Data.INNER_TABLE_OWNER
      // 3    Data.INNER_TABLE_NAME
      // 4    Data.INNER_TABLE_COLUMN
      // 5    Data.OUTER_TABLE_OWNER 
      // 6    Data.OUTER_TABLE_NAME 
      // 7    Data.OUTER_TABLE_COLUMN
      bitmapJoinCondition.IndexOwner = this.m_vDataReader.GetString(0);
      bitmapJoinCondition.IndexName = this.m_vDataReader.GetString(1);
      // The object's Name is the index name, so rows of one index produce objects with the same
      // Name.
      bitmapJoinCondition.Name = bitmapJoinCondition.IndexName;
      bitmapJoinCondition.InnerTblOwner = this.m_vDataReader.GetString(2);
      bitmapJoinCondition.InnerTblName = this.m_vDataReader.GetString(3);
      bitmapJoinCondition.InnerTblColumn = this.m_vDataReader.GetString(4);
      bitmapJoinCondition.OuterTblOwner = this.m_vDataReader.GetString(5);
      bitmapJoinCondition.OuterTblName = this.m_vDataReader.GetString(6);
      bitmapJoinCondition.OuterTblColumn = this.m_vDataReader.GetString(7);
    }
  }
}
