/*
 * Populates triggers. RetrieveObjects maps the populator's trigger object type to a base object
 * string: TABLE, VIEW, SCHEMA or DATABASE. It binds that string as PARAMETER1 and the active
 * schema as PARAMETER_OWNER, requests a long-fetch size and returns the open reader.
 * PopulateObjectData copies columns 1 through 11 of the current row into the trigger, turning
 * database nulls into null strings. The view-trigger subclass fixes the object type to
 * ViewTrigger, so it queries with VIEW.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal abstract class OracleScTriggerDbPopulator : OracleScObjectDbPopulator
    {
        /// <summary>
        /// Starts as TABLE and keeps its last value between calls. It is bound as the query's first
        /// parameter.
        /// </summary>
        protected string m_vBaseObjectType = "TABLE";

        public OracleScTriggerDbPopulator(OracleScObjectType objectType, OracleScObjectDbPopulatorBuilder builder)
            : base(objectType, builder)
        {
        }

        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            // The loop body runs at most once and does not use the parent object. The switch
            // depends only on m_vObjectType. An empty set skips the loop, so the previous base
            // type, initially TABLE, is bound.
            foreach (IOracleScObject parentObj in setOfParentObjects)
            {                
                OracleScObjectType eTriggerType = m_vObjectType;

                switch (eTriggerType)
                {
                    case OracleScObjectType.TableTrigger:
                        m_vBaseObjectType = "TABLE";
                        break;
                    case OracleScObjectType.ViewTrigger:
                        m_vBaseObjectType = "VIEW";
                        break;
                    case OracleScObjectType.SchemaTrigger:
                        m_vBaseObjectType = "SCHEMA";
                        break;
                    case OracleScObjectType.DatabaseTrigger:
                        m_vBaseObjectType = "DATABASE";
                        break;
                    // Plain triggers and any unlisted type fall back to TABLE.
                    case OracleScObjectType.Trigger:
                    default:
                        m_vBaseObjectType = "TABLE";
                        break;
                }
            
                
                break;
            }

            OracleScDbPopulationProcessingContext populationContext = this.m_vPopulatorBuilder.PopulationContext;

            DbCommand command = populationContext.DbProvider.CreateDbProviderCommand(
                OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(populationContext.DbVersion, this.m_vObjectType),
                populationContext.Connection);
            command.Parameters.Add(populationContext.DbProvider.CreateDbProviderParameter(
                "PARAMETER1",
                "Varchar2",
                this.m_vBaseObjectType,
                ParameterDirection.Input));
            command.Parameters.Add(populationContext.DbProvider.CreateDbProviderParameter(
                "PARAMETER_OWNER",
                "Varchar2", populationContext.ActiveSchema,
                ParameterDirection.Input));
            // Try to set a long-fetch size
            populationContext.DbProvider.SetDbProviderCommandInitialLongFetchSize(command, -1);
            return command.ExecuteReader();
        }

        /// <summary>
        /// Column 0 is not read. The name in column 1 is read without a null check, so a null name
        /// throws. Every later column becomes null when the database value is null.
        /// </summary>
        public override void PopulateObjectData(OracleScTrigger trigger)
        {
            trigger.Name = this.m_vDataReader.GetString(1);
            trigger.Type = this.m_vDataReader.IsDBNull(2) ? null : this.m_vDataReader.GetString(2);
            trigger.TriggeringEvent = this.m_vDataReader.IsDBNull(3) ? null : this.m_vDataReader.GetString(3);
            trigger.TableOwner = this.m_vDataReader.IsDBNull(4) ? null : this.m_vDataReader.GetString(4);
            trigger.TableName = this.m_vDataReader.IsDBNull(5) ? null : this.m_vDataReader.GetString(5);
            trigger.ColumnName = this.m_vDataReader.IsDBNull(6) ? null : this.m_vDataReader.GetString(6);
            trigger.ReferencingNames = this.m_vDataReader.IsDBNull(7) ? null : this.m_vDataReader.GetString(7);
            trigger.WhenClause = this.m_vDataReader.IsDBNull(8) ? null : this.m_vDataReader.GetString(8);
            trigger.Description = this.m_vDataReader.IsDBNull(9) ? null : this.m_vDataReader.GetString(9);
            trigger.ActionType = this.m_vDataReader.IsDBNull(10) ? null : this.m_vDataReader.GetString(10);
            trigger.TriggerBody = this.m_vDataReader.IsDBNull(11) ? null : this.m_vDataReader.GetString(11);
        }
    }

    internal class OracleScViewTriggerDbPopulator : OracleScTriggerDbPopulator
    {
        public OracleScViewTriggerDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.ViewTrigger, builder)
        {
        }
    }
}
