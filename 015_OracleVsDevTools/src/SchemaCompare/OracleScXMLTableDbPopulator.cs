/*
 * Loads the XML tables of the active schema, filling each one from a query row read either through
 * a data reader or through a DataRowView, with the same column positions in both. The class
 * supplies the basic query, the GCS query settings and the two row mappings to its base populator.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScXMLTableDbPopulator : OracleScObjectDbPopulator
    {
        public OracleScXMLTableDbPopulator( OracleScObjectDbPopulatorBuilder builder ) :
            base( OracleScObjectType.XMLTable, builder )
        {
        }

        /// <summary>
        /// Column 0 is read without a null check and must hold a value. Column 8 is only tested for
        /// null: any value gives IndexOrganized "Y" and a null gives "N". Initialize runs last,
        /// after every field is set.
        /// </summary>
        public override void PopulateObjectData( OracleScXMLTable xmlTable )
        {
            xmlTable.Name = m_vDataReader.GetString( 0 );

            xmlTable.XMLSchema = m_vDataReader.IsDBNull( 1 ) ? null : m_vDataReader.GetString( 1 );
            xmlTable.SchemaOwner = m_vDataReader.IsDBNull( 2 ) ? null : m_vDataReader.GetString( 2 );
            xmlTable.ElementName = m_vDataReader.IsDBNull( 3 ) ? null : m_vDataReader.GetString( 3 );
            xmlTable.StorageType = m_vDataReader.IsDBNull( 4 ) ? null : m_vDataReader.GetString( 4 );
            xmlTable.AnySchema = m_vDataReader.IsDBNull( 5 ) ? null : m_vDataReader.GetString( 5 );
            xmlTable.NonSchema = m_vDataReader.IsDBNull( 6 ) ? null : m_vDataReader.GetString( 6 );
            xmlTable.Owner = m_vDataReader.IsDBNull( 7 ) ? null : m_vDataReader.GetString( 7 );
            xmlTable.IndexOrganized = m_vDataReader.IsDBNull( 8 ) ? "N" : "Y";
            xmlTable.Initialize();
        }

        public override DbDataReader RetrieveObjectsData( IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType )
        {
            // The query text is chosen by database version and this populator's object type, with
            // the owner bound to the active schema; unlike the index query, no long fetch size is
            // set here.
            OracleScDbPopulationProcessingContext context = m_vPopulatorBuilder.PopulationContext;
            DbCommand command = context.DbProvider.CreateDbProviderCommand( OracleScObjectDbPopulatorSqlContainer.GetBasicSQL( context.DbVersion, m_vObjectType ), context.Connection );
            command.Parameters.Add( context.DbProvider.CreateDbProviderParameter( "PARAMETER_OWNER", "Varchar2", context.ActiveSchema, ParameterDirection.Input ) );

            return command.ExecuteReader();
        }


        /// <summary>
        /// Settings for the GCS query: the XML table itself as parent, with no child or aggregate
        /// type and no long fetch size.
        /// </summary>
        protected override bool UseGCSPopulator( out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize )
        {
            scParentObjType = OracleScObjectType.XMLTable;
            scChildObjType = OracleScObjectType.None;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;

            return true;
        }


        /// <summary>
        /// Same mapping as the reader overload; column 0 is cast straight to string, so a DBNull
        /// there raises InvalidCastException.
        /// </summary>
        protected override void PopulateObjectData( IOracleScObject scObject, DataRowView drv )
        {
            OracleScXMLTable xmlTable = scObject as OracleScXMLTable;

            xmlTable.Name = (string)drv[0];

            object val = drv[1];
            xmlTable.XMLSchema = ( val is DBNull ) ? null : (string)val;
            val = drv[2];
            xmlTable.SchemaOwner = ( val is DBNull ) ? null : (string)val;
            val = drv[3];
            xmlTable.ElementName = ( val is DBNull ) ? null : (string)val;
            val = drv[4];
            xmlTable.StorageType = ( val is DBNull ) ? null : (string)val;
            val = drv[5];
            xmlTable.AnySchema = ( val is DBNull ) ? null : (string)val;
            val = drv[6];
            xmlTable.NonSchema = ( val is DBNull ) ? null : (string)val;
            val = drv[7];
            xmlTable.Owner = ( val is DBNull ) ? null : (string)val;
            val = drv[8];
            xmlTable.IndexOrganized = ( val is DBNull ) ? "N" : "Y";
            xmlTable.Initialize();
        }
    }
}
