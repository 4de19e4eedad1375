/*
 * Loads XML-typed table column metadata for the active schema. RetrieveObjectsData builds a
 * command from the version-specific basic SQL for this object type. It binds the active schema as
 * the owner and returns the open reader. Two PopulateObjectData overloads copy the same eight
 * columns, in the same order, into an OracleScXMLTableColumn. One reads from m_vDataReader and the
 * other from a DataRowView. UseGCSPopulator reports relational tables as parents and XML table
 * columns as children, with no aggregate type and no long fetch size, and returns true. The column
 * positions in both overloads must match the select list of that SQL.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;

    //************************************************************
    /// <summary>
    /// Populator for XMLTableColumns
    /// </summary>
    //
    //************************************************************
    internal class OracleScXMLTableColumnDbPopulator : OracleScObjectDbPopulator
    {
        #region Constructors
        //---------------------------------------------------------
        // Name: OracleScXMLTableColumnDbPopulator
        /// <summary>
        /// Constructor for OracleScXMLTableColumnDbPopulator
        /// </summary>
        /// <param name="builder">The OracleScObjectDbPopulatorBuilder instance that will be used to provide us the connection and 
        /// other population contextual information</param>
        //---------------------------------------------------------
        public OracleScXMLTableColumnDbPopulator(OracleScObjectDbPopulatorBuilder builder)
            : base(OracleScObjectType.XMLTableColumn, builder)
        { 
        }

        #endregion

        #region public members

        //---------------------------------------------------------
        // Name: PopulateObjectData
        // Overrides from OracleScObjectDbPopulator
        //---------------------------------------------------------
        public override void PopulateObjectData(OracleScXMLTableColumn xmlTableColumn)
        {
            // Columns 0 and 1 are read without a DBNull check, so table and column names must be
            // non-null in every row. Columns 2 to 7 map DBNull to null.
            xmlTableColumn.TableName    = m_vDataReader.GetString(0);
            xmlTableColumn.Name         = m_vDataReader.GetString(1);
            xmlTableColumn.XMLSchema = m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2);
            xmlTableColumn.SchemaOwner  = m_vDataReader.IsDBNull(3) ? null : m_vDataReader.GetString(3);
            xmlTableColumn.ElementName  = m_vDataReader.IsDBNull(4) ? null : m_vDataReader.GetString(4);
            xmlTableColumn.StorageType  = m_vDataReader.IsDBNull(5) ? null : m_vDataReader.GetString(5);
            xmlTableColumn.AnySchema    = m_vDataReader.IsDBNull(6) ? null : m_vDataReader.GetString(6);
            xmlTableColumn.NonSchema = m_vDataReader.IsDBNull(7) ? null : m_vDataReader.GetString(7);
        }

        //---------------------------------------------------------
        // Name: RetrieveObjectsData
        // Overrides from OracleScObjectDbPopulator
        //---------------------------------------------------------
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
        {
            // The population context supplies the provider, database version, connection and
            // active schema used below.
            OracleScDbPopulationProcessingContext context = m_vPopulatorBuilder.PopulationContext;

            // The SQL text is selected by database version and object type, so the same populator
            // serves different server versions.
            DbCommand cmdPopulation = context.DbProvider.CreateDbProviderCommand(
               OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(context.DbVersion, m_vObjectType),
                context.Connection);

            // Only the owner filter is bound. setOfParentObjects and requestType do not narrow the
            // query, so every XML table column in the active schema is returned.
            cmdPopulation.Parameters.Add(context.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER",
                "Varchar2", context.ActiveSchema, System.Data.ParameterDirection.Input)); 

            // The reader is returned still open. Consuming and closing it, along with the command,
            // is left to the caller.
            DbDataReader reader = cmdPopulation.ExecuteReader();

            return reader;
        }
        #endregion

        #region protected members

        //---------------------------------------------------------
        // Name: UseGCSPopulator
        // Overrides from OracleScObjectDbPopulator
        //---------------------------------------------------------
        protected override bool UseGCSPopulator(
            out OracleScObjectType scParentObjType, 
            out OracleScObjectType scChildObjType,
            out OracleScAggregateType scAggObjType, 
            out bool bSetLongFetchSize)
        {
            // The parent is a relational table and the child is an XML table column. No aggregate
            // type and no long fetch size are requested.
            scParentObjType   = OracleScObjectType.RelationalTable;
            scChildObjType    = OracleScObjectType.XMLTableColumn;
            scAggObjType      = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }

        //---------------------------------------------------------
        // Name: PopulateObjectData
        // Overrides from OracleScObjectDbPopulator
        //---------------------------------------------------------
        protected override void PopulateObjectData(IOracleScObject scObject, System.Data.DataRowView drv)
        {
            // scObject must be an OracleScXMLTableColumn. Otherwise the as cast gives null and the
            // next assignment throws.
            OracleScXMLTableColumn xmlTableColumn    = scObject as OracleScXMLTableColumn;
            // The direct string casts in columns 0 and 1 throw InvalidCastException if the row
            // holds DBNull there.
            xmlTableColumn.TableName                 = (System.String)drv[0];
            xmlTableColumn.Name                      = (System.String)drv[1];
            // o is reused for each nullable column, so each value is tested for DBNull before it
            // is cast.
            object o                                 = (drv[2]);
            xmlTableColumn.XMLSchema                 = (o is System.DBNull)?null:(System.String)o;
            o                                        = (drv[3]);
            xmlTableColumn.SchemaOwner               = (o is System.DBNull)?null:(System.String)o;
            o                                        = (drv[4]);
            xmlTableColumn.ElementName               = (o is System.DBNull)?null:(System.String)o;
            o                                        = (drv[5]);
            xmlTableColumn.StorageType               = (o is System.DBNull)?null:(System.String)o;
            o                                        = (drv[6]);
            xmlTableColumn.AnySchema                 = (o is System.DBNull)?null:(System.String)o;
            o                                        = (drv[7]);
            xmlTableColumn.NonSchema = (o is System.DBNull) ? null : (System.String)o;
        }

        #endregion
    }
}
