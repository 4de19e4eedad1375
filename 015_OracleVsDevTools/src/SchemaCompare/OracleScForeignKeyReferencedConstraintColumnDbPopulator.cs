/*
 * Fills foreign-key referenced-constraint-column objects from a catalog query limited to the
 * active schema. Rows come in by one of two paths. In the first, RetrieveObjectsData returns a
 * reader that the reader-based PopulateObjectData consumes. In the second, the protected overload
 * handles DataRowView rows; UseGCSPopulator returning true selects this path, with constraints as
 * the parent objects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Data;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScForeignKeyReferencedConstraintColumnDbPopulator : OracleScObjectDbPopulator
    {
        public OracleScForeignKeyReferencedConstraintColumnDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.ForeignKeyReferenceConstraintColumn, builder)
        { }

        /// <summary>
        /// Picks the SQL text for the connected database version and this object type, binds the
        /// active schema as PARAMETER_OWNER and hands the open reader back to the caller.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext provider = this.m_vPopulatorBuilder.PopulationContext;
            DbCommand command = provider.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(provider.DbVersion, this.m_vObjectType), provider.Connection);
            command.Parameters.Add(provider.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", provider.ActiveSchema, ParameterDirection.Input));
            return command.ExecuteReader();
        }

        /// <summary>
        /// Columns 0 to 3 must be non-null strings, since GetString throws on a database null.
        /// Columns 4 and 5 map a database null to null.
        /// </summary>
        public override void PopulateObjectData(OracleScForeignKeyReferencedConstraintColumn constraintColumn)
        {
            constraintColumn.ParentConstraintName = m_vDataReader.GetString(0);
            constraintColumn.ParentTableName = m_vDataReader.GetString(1);
            constraintColumn.ConstraintName = m_vDataReader.GetString(2);
            constraintColumn.TableName = m_vDataReader.GetString(3);
            constraintColumn.ColumnName = m_vDataReader.IsDBNull(4) ? null : m_vDataReader.GetString(4);
            constraintColumn.ColumnPosition = m_vDataReader.IsDBNull(5) ? (decimal?)null : m_vDataReader.GetDecimal(5);

        }

        /// <summary>
        /// Returning true selects the row-view path, with Constraint as the parent type, no
        /// aggregate type and no long fetch size.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
        {
            scParentObjType = OracleScObjectType.Constraint;
            scChildObjType = OracleScObjectType.ForeignKeyReferenceConstraintColumn;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }

        /// <summary>
        /// Index 0 of the row is not read, and each remaining column sits one place earlier than in
        /// the reader path. The parent constraint name and parent table name are not set here.
        /// </summary>
        protected override void PopulateObjectData(IOracleScObject scObject, DataRowView drv)
        {
            OracleScConstraintColumn constraintColumn = scObject as OracleScConstraintColumn;

            constraintColumn.ConstraintName = (string)drv[1];
            constraintColumn.TableName = (string)drv[2];
            object val3 = drv[3];
            constraintColumn.ColumnName = (val3 is DBNull) ? null : (string)val3;
            object val4 = drv[4];
            // Unboxing to decimal? needs a boxed decimal, so a value of any other numeric type
            // throws InvalidCastException.
            constraintColumn.ColumnPosition = (val4 is DBNull) ? (decimal?)null : (decimal?)(val4);
        }
    }
}
