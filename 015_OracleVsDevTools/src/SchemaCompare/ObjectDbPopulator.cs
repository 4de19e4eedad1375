/*
 * Defines database populators for table triggers, schema triggers, table columns and package
 * methods. The trigger populators only fix their object type and leave the work to
 * OracleScTriggerDbPopulator. The column and package method populators build a command whose SQL
 * is chosen by database version and object type. They bind the active schema as PARAMETER_OWNER
 * and copy result columns by ordinal into the object's properties. The table column populator has
 * a second mapping, from a DataRowView, which UseGCSPopulator opts into. Both of its mappings
 * apply the same ordinals and rules.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Adds nothing but the TableTrigger object type; retrieval and mapping come from the trigger
    /// base class.
    /// </summary>
    internal class OracleScTableTriggerDbPopulator : OracleScTriggerDbPopulator
    {
        public OracleScTableTriggerDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.TableTrigger, builder)
        {
        }
    }

    internal class OracleScTableColumnDbPopulator : OracleScObjectDbPopulator
    {
        public OracleScTableColumnDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.TableColumn, builder)
        {
        }

        /// <summary>
        /// Neither setOfParentObjects nor requestType shapes the command. The only input bound is
        /// the active schema, so the reader covers the columns selected for that owner in one
        /// query.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(System.Collections.Generic.IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext vPopulationContext = m_vPopulatorBuilder.PopulationContext;

            System.Data.Common.DbCommand sqlCommand = vPopulationContext.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(vPopulationContext.DbVersion, this.m_vObjectType), vPopulationContext.Connection);

            sqlCommand.Parameters.Add(vPopulationContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", vPopulationContext.ActiveSchema, System.Data.ParameterDirection.Input));
            // Passes -1 as the initial LONG fetch size. Column 11, the default expression, is then
            // read whole through GetValue.
            vPopulationContext.DbProvider.SetDbProviderCommandInitialLongFetchSize(sqlCommand, -1);

            return sqlCommand.ExecuteReader();
        }

        /// <summary>
        /// Ordinals 0, 1 and 16 are read without an IsDBNull check, so the query must never return
        /// null there. Every other column maps DBNull to null.
        /// </summary>
        public override void PopulateObjectData(OracleScTableColumn tableColumn)
        {
            tableColumn.TableName = m_vDataReader.GetString(0);
            tableColumn.Name = m_vDataReader.GetString(1);

            tableColumn.DataType = m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2);
            tableColumn.DataTypeModifier = m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3);
            tableColumn.DataTypeOwner = m_vDataReader.IsDBNull(4) ? null : m_vDataReader.GetString(4);

            // Picks where DataLength comes from. When IsCharColumn accepts the type, DataLength is
            // taken from column 14 and so equals CharacterColumnLength. Otherwise it comes from
            // column 5.
            if (IsCharColumn(tableColumn.DataType))
                tableColumn.DataLength = m_vDataReader.IsDBNull(14) ? null : (decimal?)m_vDataReader.GetDecimal(14);
            else
                tableColumn.DataLength = m_vDataReader.IsDBNull(5) ? null : (decimal?)m_vDataReader.GetDecimal(5);

            tableColumn.DataPrecision = m_vDataReader.IsDBNull(6) ? null : (decimal?)m_vDataReader.GetDecimal(6);
            tableColumn.DataScale = m_vDataReader.IsDBNull(7) ? null : (decimal?)m_vDataReader.GetDecimal(7);

            tableColumn.Nullable = m_vDataReader.IsDBNull(8) ? null : m_vDataReader.GetString(8);
            tableColumn.ColumnID = m_vDataReader.IsDBNull(9) ? null : (decimal?)m_vDataReader.GetDecimal(9);
            tableColumn.DefaultLength = m_vDataReader.IsDBNull(10) ? null : (decimal?)m_vDataReader.GetDecimal(10);

            // Read through GetValue and a cast rather than GetString, so a value that is not a
            // string here throws InvalidCastException.
            tableColumn.DataDefault = m_vDataReader.IsDBNull(11) ? null : (string)m_vDataReader.GetValue(11);
            tableColumn.CharacterSetName = m_vDataReader.IsDBNull(12) ? null : m_vDataReader.GetString(12);
            tableColumn.DeclarationCharacterColumnLength = m_vDataReader.IsDBNull(13) ? null : (decimal?)m_vDataReader.GetDecimal(13);
            tableColumn.CharacterColumnLength = m_vDataReader.IsDBNull(14) ? null : (decimal?)m_vDataReader.GetDecimal(14);
            tableColumn.CharUsed = m_vDataReader.IsDBNull(15) ? null : m_vDataReader.GetString(15);
            tableColumn.Owner = m_vDataReader.GetString(16);
            tableColumn.DefaultOnNull = m_vDataReader.IsDBNull(17) ? null : m_vDataReader.GetString(17);

            // The test ignores case, so "xmltype" also matches. A null DataType makes
            // String.Equals return false, so no XML field is created for it.
            if (String.Equals(tableColumn.DataType, "XMLTYPE", StringComparison.InvariantCultureIgnoreCase))
            {
                tableColumn.XMLTypeColumn = new OracleScXMLTableColumnField();
                tableColumn.XMLTypeColumn.Initialize(tableColumn);
            }
        }


        /// <summary>
        /// Returns true to select the DataRowView path of the base class. The out values describe
        /// table columns as children of relational tables with no aggregate, and ask for the long
        /// fetch size to be set, as the reader path does.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType,
            out OracleScObjectType scChildObjType,
            out OracleScAggregateType scAggObjType,
            out bool bSetLongFetchSize
            )
        {
            scParentObjType = OracleScObjectType.RelationalTable;
            scChildObjType = OracleScObjectType.TableColumn;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = true;

            return true;
        }

        /// <summary>
        /// Must stay in step with the reader overload above: same ordinals, same null rules, same
        /// choice of length column. (decimal?)obj unboxes, so each numeric cell must hold a boxed
        /// decimal; a boxed int or long would throw InvalidCastException.
        /// </summary>
        protected override void PopulateObjectData(IOracleScObject scObject, DataRowView drv)
        {
            // If scObject is not a table column, the as-cast yields null and the next assignment
            // throws NullReferenceException.
            OracleScTableColumn tableColumn = scObject as OracleScTableColumn;

            tableColumn.TableName = (string)drv[0];
            tableColumn.Name = (string)drv[1];

            Object obj = drv[2];
            tableColumn.DataType = (obj is System.DBNull) ? null : (string)obj;

            obj = drv[3];
            tableColumn.DataTypeModifier = (obj is System.DBNull) ? null : (string)obj;

            obj = drv[4];
            tableColumn.DataTypeOwner = (obj is System.DBNull) ? null : (string)obj;

            // Same rule as the reader overload: character types take their length from ordinal 14,
            // all others from ordinal 5.
            if (IsCharColumn(tableColumn.DataType))
            {
                obj = drv[14];
                tableColumn.DataLength = (obj is System.DBNull) ? null : (decimal?)obj;
            }
            else
            {
                obj = drv[5];
                tableColumn.DataLength = (obj is System.DBNull) ? null : (decimal?)obj;
            }

            obj = drv[6];
            tableColumn.DataPrecision = (obj is System.DBNull) ? null : (decimal?)obj;

            obj = drv[7];
            tableColumn.DataScale = (obj is System.DBNull) ? null : (decimal?)obj;

            obj = drv[8];
            tableColumn.Nullable = (obj is System.DBNull) ? null : (string)obj;

            obj = drv[9];
            tableColumn.ColumnID = (obj is System.DBNull) ? null : (decimal?)obj;

            obj = drv[10];
            tableColumn.DefaultLength = (obj is System.DBNull) ? null : (decimal?)obj;

            obj = drv[11];
            tableColumn.DataDefault = (obj is System.DBNull) ? null : (string)obj;

            obj = drv[12];
            tableColumn.CharacterSetName = (obj is System.DBNull) ? null : (string)obj;

            obj = drv[13];
            tableColumn.DeclarationCharacterColumnLength = (obj is System.DBNull) ? null : (decimal?)obj;

            obj = drv[14];
            tableColumn.CharacterColumnLength = (obj is System.DBNull) ? null : (decimal?)obj;

            obj = drv[15];
            tableColumn.CharUsed = (obj is System.DBNull) ? null : (string)obj;

            // A direct cast, so DBNull in the owner column throws here, as GetString does in the
            // reader overload.
            tableColumn.Owner = (string)drv[16];

            obj = drv[17];
            tableColumn.DefaultOnNull = (obj is System.DBNull) ? null : (string)obj;

            // Only when the row's type is XMLTYPE does the column get an XML field, which is
            // initialised from the column just filled.
            if (String.Equals(tableColumn.DataType, "XMLTYPE", StringComparison.InvariantCultureIgnoreCase))
            {
                tableColumn.XMLTypeColumn = new OracleScXMLTableColumnField();
                tableColumn.XMLTypeColumn.Initialize(tableColumn);
            }
        }
    }

    /// <summary>
    /// Adds nothing but the SchemaTrigger object type; everything else comes from the trigger base
    /// class.
    /// </summary>
    internal class OracleScSchemaTriggerDbPopulator : OracleScTriggerDbPopulator
    {
        public OracleScSchemaTriggerDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.SchemaTrigger, builder)
        {
        }
    }

    internal class OracleScPackageMethodDbPopulator : OracleScObjectDbPopulator
    {
        public OracleScPackageMethodDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.PackageMethod, builder)
        {
        }

        /// <summary>
        /// Built like the column query: the SQL is chosen by version and object type and filtered
        /// only by owner. No LONG fetch size is set, because nothing read below comes through
        /// GetValue.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(System.Collections.Generic.IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext vPopulationContext = m_vPopulatorBuilder.PopulationContext;

            System.Data.Common.DbCommand sqlCommand = vPopulationContext.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(vPopulationContext.DbVersion, this.m_vObjectType), vPopulationContext.Connection);

            sqlCommand.Parameters.Add(vPopulationContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", vPopulationContext.ActiveSchema, System.Data.ParameterDirection.Input));

            return sqlCommand.ExecuteReader();
        }

        /// <summary>
        /// Only Name, at ordinal 1, is read without a null check. PackageName and the flag columns
        /// become null when empty.
        /// </summary>
        public override void PopulateObjectData(OracleScPackageMethod packageMethod)
        {
            packageMethod.PackageName = m_vDataReader.IsDBNull(0) ? null : m_vDataReader.GetString(0);
            packageMethod.Name = m_vDataReader.GetString(1);
            // A null overload becomes "1", so a method whose overload column is null gets the same
            // Overload value as one reporting "1".
            packageMethod.Overload = m_vDataReader.IsDBNull(2) ? "1" : m_vDataReader.GetString(2);
            packageMethod.Aggregate = m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3);
            packageMethod.Pipelined = m_vDataReader.IsDBNull(4) ? null : m_vDataReader.GetString(4);
            packageMethod.Parallel = m_vDataReader.IsDBNull(5) ? null : m_vDataReader.GetString(5);
            packageMethod.Interface = m_vDataReader.IsDBNull(6) ? null : m_vDataReader.GetString(6);
            packageMethod.Deterministic = m_vDataReader.IsDBNull(7) ? null : m_vDataReader.GetString(7);
            packageMethod.AuthID = m_vDataReader.IsDBNull(8) ? null : m_vDataReader.GetString(8);
        }
    }
}
