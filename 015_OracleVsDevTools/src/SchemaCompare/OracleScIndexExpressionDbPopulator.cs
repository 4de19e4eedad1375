/*
 * Loads the index expressions of the active schema and copies each row into an
 * OracleScIndexExpression. RetrieveObjectsData runs the version-specific SQL with the owner bound
 * and returns the open reader. The reader overload of PopulateObjectData then fills one object
 * from the reader's current row. UseGCSPopulator returns true and supplies the parent and child
 * types for a second path, whose rows arrive as DataRowView in the other overload. Both overloads
 * read the same column ordinals, so the SQL and both methods must change together.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Oracle.VsDevTools.ManagedLangSvc;
using System.Data;

namespace Oracle.VsDevTools.SchemaCompare
{
    #region OracleScIndexExpressionDbPopulator class
    internal class OracleScIndexExpressionDbPopulator: OracleScObjectDbPopulator
    {
        #region Constructor

        public
        OracleScIndexExpressionDbPopulator (OracleScObjectDbPopulatorBuilder builder) : base(OracleScObjectType.IndexExpression, builder)
        {
        }

        #endregion

        #region OracleScObjectDbPopulator members

        public override DbDataReader 
        RetrieveObjectsData (IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext processingContext = m_vPopulatorBuilder.PopulationContext;
            // GetBasicSQL picks the statement by database version and object type. Whatever it
            // returns must have the index name at ordinal 1, table name at 3, expression at 4 and
            // position at 5, because both PopulateObjectData overloads read those ordinals.
            DbCommand cmd = processingContext.DbProvider.CreateDbProviderCommand(
                                                                                 OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(processingContext.DbVersion, m_vObjectType), 
                                                                                 processingContext.Connection
                                                                                );

            // The name PARAMETER_OWNER must match the placeholder in the statement. The active
            // schema is bound as an input Varchar2.
            cmd.Parameters.Add(processingContext.DbProvider.CreateDbProviderParameter(   
                                                                                      "PARAMETER_OWNER", 
                                                                                      "Varchar2",
                                                                                      processingContext.ActiveSchema,
                                                                                      ParameterDirection.Input
                                                                                     )
                              );

            // This is set before ExecuteReader so that it applies to this query. UseGCSPopulator
            // asks for the same through bSetLongFetchSize.
            processingContext.DbProvider.SetDbProviderCommandInitialLongFetchSize(cmd, -1);
            return cmd.ExecuteReader();
        }


        public override void
        PopulateObjectData (OracleScIndexExpression indexExpression)
        {
            // Ordinals 1, 3 and 5 are read without a null check, so a NULL in any of them throws.
            // Only the expression at ordinal 4 maps NULL to null.
            indexExpression.IndexName = m_vDataReader.GetString(1);
            indexExpression.TableName = m_vDataReader.GetString(3);
            indexExpression.Expression = m_vDataReader.IsDBNull(4) ? null : m_vDataReader.GetString(4);
            indexExpression.ColumnPosition = m_vDataReader.GetDecimal(5);
        }

        /// <summary>
        /// Returns true and names Index as the parent type and IndexExpression as the child type,
        /// with no aggregate. It also sets bSetLongFetchSize to true.
        /// </summary>
        protected override bool UseGCSPopulator (out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, 
                                                 out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
        {
            scParentObjType = OracleScObjectType.Index;
            scChildObjType = OracleScObjectType.IndexExpression;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = true;
            return true;
        }

        protected override void 
        PopulateObjectData (IOracleScObject scObject, DataRowView drv)
        {
            // The as cast yields null for any object that is not an OracleScIndexExpression, and
            // the next line would then throw.
            OracleScIndexExpression indexExpression = scObject as OracleScIndexExpression;
            indexExpression.IndexName = (string)drv[1];
            indexExpression.TableName = (string)drv[3];
            Object obj = drv[4];
            // DBNull is tested before the cast because casting DBNull.Value to string throws.
            indexExpression.Expression =  obj is DBNull ? null : (string)obj;
            // This is an unboxing cast, so the cell must hold a boxed decimal exactly; any other
            // numeric type throws InvalidCastException.
            indexExpression.ColumnPosition = (decimal)drv[5];
        }

        #endregion
    }
    #endregion
}
