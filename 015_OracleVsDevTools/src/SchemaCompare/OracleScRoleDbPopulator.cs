/*
 * Reads granted roles into OracleScRole objects. RetrieveObjectsData runs the statement that
 * GetBasicSQL returns for the database version and the Role type, with no parameters bound.
 * PopulateObjectData copies the current reader row into one role.
 */
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using Oracle.VsDevTools.ManagedLangSvc;
using System.Data;

namespace Oracle.VsDevTools.SchemaCompare
{
    #region OracleScRoleDbPopulator class
    internal class OracleScRoleDbPopulator: OracleScObjectDbPopulator
    {
        #region Constructor

        public OracleScRoleDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.Role, builder)
        {
        }

        #endregion

        #region OracleScObjectDbPopulator members

        public override void PopulateObjectData(OracleScRole role)
        {
            // Ordinal 0 is the only column read without a null check, so a NULL user name throws.
            // Ordinals 1 to 4 map NULL to null.
            role.UserName = m_vDataReader.GetString(0);
            role.Name = m_vDataReader.IsDBNull(1) ? null : m_vDataReader.GetString(1);
            role.AdminOption = m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2);
            role.DefaultRole = m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3);
            role.OsGranted = m_vDataReader.IsDBNull(4) ? null : m_vDataReader.GetString(4);
        }


        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext processingContext = m_vPopulatorBuilder.PopulationContext;
            // Unlike the index expression and XML view populators, this binds no owner parameter,
            // so the chosen statement cannot contain an unbound placeholder without failing at
            // execution.
            DbCommand cmd = processingContext.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(processingContext.DbVersion, m_vObjectType), processingContext.Connection);
            return cmd.ExecuteReader();
        }

        #endregion
    }

    #endregion	
}
