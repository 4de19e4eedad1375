using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Populator of settings differentiating between different PL/SQL object elements.
    /// </summary>
    internal class OracleScPlSqlSettingsDbPopulator : OracleScObjectDbPopulator
    {
        #region fields

        /// <summary>
        /// Dictionary type name bound to PARAMETER1; holds the value from the last call, and
        /// "PROCEDURE" until the first call.
        /// </summary>
        protected string m_vParentObjectType = "PROCEDURE";

        #endregion fields

        #region constructors

        public OracleScPlSqlSettingsDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.CodeObjectPlSqlSettings, builder)
        {
        }

        #endregion constructors

        #region public methods

        /// <summary>
        /// Retrieves code object PL/SQL settings data from db and returns it wrapped in DbDataReader.
        /// </summary>
        /// <param name="setOfParentObjects">
        /// Data population algorithm request (PL/SQL code object type to be populated)
        /// </param>
        /// <returns>
        /// A data containing code object PL/SQL settings from the database
        /// </returns>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            // Only the first parent object is inspected; the loop breaks after one pass, so the
            // whole collection is assumed to share one object type.
            foreach (IOracleScObject pPlsqlCode in setOfParentObjects)
            {
                switch (pPlsqlCode.ObjectType)
                {
                    case OracleScObjectType.Procedure:
                        m_vParentObjectType = "PROCEDURE";
                        break;
                    case OracleScObjectType.Function:
                        m_vParentObjectType = "FUNCTION";
                        break;
                    case OracleScObjectType.Package:
                        m_vParentObjectType = "PACKAGE";
                        break;
                    case OracleScObjectType.PackageBody:
                        m_vParentObjectType = "PACKAGE BODY";
                        break;
                    // All trigger variants map to the single dictionary type "TRIGGER".
                    case OracleScObjectType.Trigger:
                    case OracleScObjectType.TableTrigger:
                    case OracleScObjectType.ViewTrigger:
                    case OracleScObjectType.SchemaTrigger:
                    case OracleScObjectType.DatabaseTrigger:
                        m_vParentObjectType = "TRIGGER";
                        break;
                    // Unlisted types fall back to "PROCEDURE"; an empty parent set leaves the
                    // previous value in place.
                    default:
                        m_vParentObjectType = "PROCEDURE";
                        break;
                }

                // There is only one code object PL/SQL settings for the whole type collection, no need to iterate due to breaks above.
                break;
            }

            OracleScDbPopulationProcessingContext context = m_vPopulatorBuilder.PopulationContext;

            // The SQL text is chosen by database version and this populator's object type, so each
            // version may use a different query.
            DbCommand dbCommand = context.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(context.DbVersion, m_vObjectType), context.Connection);

            dbCommand.Parameters.Add(context.DbProvider.CreateDbProviderParameter("PARAMETER1", "Varchar2", m_vParentObjectType, System.Data.ParameterDirection.Input));
            dbCommand.Parameters.Add(context.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", context.ActiveSchema, System.Data.ParameterDirection.Input));

            // The caller owns the returned reader and must close it.
            return dbCommand.ExecuteReader();
        }

        /// <summary>
        /// Unifies a code object PL/SQL settings retrieved from db.
        /// </summary>
        /// <param name="plSqlSettings">
        /// The code object PL/SQL settings that is to be populated with retrieved data.
        /// </param>
        public override void PopulateObjectData(OracleScCodeObjectPlSqlSettings plSqlSettings)
        {
            // Column order must match the settings query: name, optimize level, code type, debug,
            // warnings, NLS length semantics, conditional compilation flags.
            plSqlSettings.Name = m_vDataReader.GetString(0);
            // Optimize level is numeric and stays null when the column is NULL rather than
            // becoming 0.
            plSqlSettings.OptimizeLevel = m_vDataReader.IsDBNull(1) ? null : (Nullable<Decimal>)m_vDataReader.GetDecimal(1);
            plSqlSettings.CodeType = m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2);
            plSqlSettings.Debug = m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3);
            plSqlSettings.Warnings = m_vDataReader.IsDBNull(4) ? null : m_vDataReader.GetString(4);
            plSqlSettings.NlsLengthSemantics = m_vDataReader.IsDBNull(5) ? null : m_vDataReader.GetString(5);
            plSqlSettings.CcFlags = m_vDataReader.IsDBNull(6) ? null : m_vDataReader.GetString(6);
        }

        #endregion public methods
    } // class OracleScPlSqlSettingsDbPopulator
} // Oracle.VsDevTools.SchemaCompare
