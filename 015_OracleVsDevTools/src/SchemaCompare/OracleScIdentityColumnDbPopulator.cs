/*
 * Fills identity-column objects with database data for schema comparison. RetrieveObjectsData runs
 * the basic identity-column query for the active schema. Each row is then mapped by one of two
 * PopulateObjectData overloads, one reading the live data reader and one reading a DataRowView,
 * and both pass the options text to FillIdentityColumOptions. UseGCSPopulator names relational
 * tables as the parent type of identity columns.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Collections.Generic;

    internal class OracleScIdentityColumnDbPopulator : OracleScObjectDbPopulator
    {
        /// <summary>
        /// Keys expected in the options text; the switch compares them exactly, including case and
        /// the space inside START WITH.
        /// </summary>
        protected const string s_strStartWith = "START WITH";
        protected const string s_strIncrementBy = "INCREMENT BY";
        protected const string s_strMaxValue = "MAX_VALUE";
        protected const string s_strMinValue = "MIN_VALUE";
        protected const string s_strCycleFlag = "CYCLE_FLAG";
        protected const string s_strCacheSize = "CACHE_SIZE";
        protected const string s_strOrderFlag = "ORDER_FLAG";
        public OracleScIdentityColumnDbPopulator(OracleScObjectDbPopulatorBuilder builder) :
            base(OracleScObjectType.IdentityColumn, builder) { }
        public override DbDataReader RetrieveObjectsData(
            IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext vProcContext = m_vPopulatorBuilder.PopulationContext;
            // The query text is chosen by database version and object type, then bound to the
            // current connection.
            DbCommand vCommand = vProcContext.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(vProcContext.DbVersion, m_vObjectType),
                vProcContext.Connection);

            // Binds the active schema name as the PARAMETER_OWNER input.
            vCommand.Parameters.Add(vProcContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER",
             "Varchar2", vProcContext.ActiveSchema, ParameterDirection.Input));

            return vCommand.ExecuteReader();
        }
        public override void PopulateObjectData(OracleScIdentityColumn identityColumn)
        {
            // Columns 1 and 2 are read as non-null strings; only columns 3 and 4 are checked for
            // DBNull.
            identityColumn.TableName = m_vDataReader.GetString(1);
            identityColumn.ColumnName = m_vDataReader.GetString(2);
            identityColumn.GenerationType = m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3);                            
            string strIdentityOptions = m_vDataReader.IsDBNull(4) ? null : m_vDataReader.GetString(4);            

            FillIdentityColumOptions(identityColumn, strIdentityOptions);
        }

        /// <summary>
        /// Splits the text on commas, then each item on a colon; for example START WITH: 1,
        /// INCREMENT BY: 1 sets StartWith to 1 and IncrementBy to 1.
        /// </summary>
        private void FillIdentityColumOptions(OracleScIdentityColumn identityColumn, string strIdentityOptions)
        {
            // Null, empty or whitespace-only text leaves every option property unchanged.
            if ( ! string.IsNullOrWhiteSpace(strIdentityOptions))
            {
                string[] strOptions = strIdentityOptions.Split(',');
                string strKey, strValue;
                string[] vKeyValue;
                foreach (string strOption in strOptions)
                {
                    // Every item needs a colon, or index 1 is out of range and an exception is
                    // thrown; text after a second colon is dropped.
                    vKeyValue = strOption.Split(':');
                    strKey = vKeyValue[0].Trim();
                    strValue = vKeyValue[1].Trim();
                    switch (strKey)
                    {
                        case s_strStartWith:
                            identityColumn.StartWith = strValue;
                            break;
                        case s_strIncrementBy:
                            identityColumn.IncrementBy = strValue;
                            break;
                        case s_strMaxValue:
                            identityColumn.MaxValue = strValue;
                            break;
                        case s_strMinValue:
                            identityColumn.MinValue = strValue;
                            break;
                        case s_strCycleFlag:
                            identityColumn.CycleFlag = strValue;
                            break;
                        case s_strCacheSize:
                            identityColumn.Cache = strValue;
                            break;
                        case s_strOrderFlag:
                            identityColumn.OrderFlag = strValue;
                            break;
                        // Unknown keys are skipped without error.
                        default:
                            break;


                    }
                }

            }

        }        
        /// <summary>
        /// Always true, with relational tables as parents of identity columns, no aggregate type
        /// and long fetch size off.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize)
        {
            scParentObjType = OracleScObjectType.RelationalTable;
            scChildObjType = OracleScObjectType.IdentityColumn;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }

        /// <summary>
        /// Row-view twin of the reader overload, using the same column positions; the as cast
        /// leaves null for any other object type, which then throws on the first assignment.
        /// </summary>
        protected override void PopulateObjectData(IOracleScObject scObject, System.Data.DataRowView drv)
        {
            OracleScIdentityColumn vIdentityColumn = scObject as OracleScIdentityColumn;
            vIdentityColumn.TableName = (string)drv[1];
            vIdentityColumn.ColumnName = (string)drv[2];
            
            object oValue = drv[3];
            vIdentityColumn.GenerationType = (oValue is DBNull) ?
                null : (string)oValue;
            oValue = drv[4];
            string strIdentityOptions = (oValue is DBNull) ?
                null : (string)oValue;           

            FillIdentityColumOptions(vIdentityColumn, strIdentityOptions);
        }        
    }

}
