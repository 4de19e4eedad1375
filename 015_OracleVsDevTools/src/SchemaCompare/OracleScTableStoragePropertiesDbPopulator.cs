/*
 * Concrete storage-property populators for schema compare, arranged as two abstract branches over
 * the shared 16-column base. The table branch adds columns 16 to 19 for percent used, nested,
 * cluster name and compress-for. The index branch adds columns 16 to 19 for threshold, include
 * column, generated and prefix length. Leaf classes fix the object type passed to the base
 * constructor, which selects the SQL. Each leaf also overrides UseGCSPopulator to name a parent
 * type, a relational or XML table, and its child type, with no aggregate and no long fetch size.
 * Each level fills its parent's columns first and then its own, so every index must match the
 * column order of that type's SQL.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Oracle.VsDevTools.SchemaCompare;
using System.Data;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
        ////////////////////////////////////////////////////////////////
        // Class: OracleScTableStoragePropertiesDbPopulator
        ////////////////////////////////////////////////////////////////
    internal abstract class OracleScTableStoragePropertiesDbPopulator : OracleScStoragePropertiesDbPopulator
    {
        /// <summary>
        /// Only forwards the object type, which later selects the query text in
        /// RetrieveObjectsData.
        /// </summary>
        public OracleScTableStoragePropertiesDbPopulator(OracleScObjectType objType, OracleScObjectDbPopulatorBuilder builder) : 
            base(objType, builder)
        {
        }

        /// <summary>
        /// Calls the base first so columns 0 to 15 are filled, then reads columns 16 to 19 from the
        /// same reader row; moving a column in the SQL would shift these assignments.
        /// </summary>
        public override void PopulateObjectData(OracleScTableStorageProperties storageProperties)
        {
            base.PopulateObjectData(storageProperties);
            // A NULL column 16 leaves PercentageUsed null rather than 0.
            storageProperties.PercentageUsed = m_vDataReader.IsDBNull(16) ? (Decimal?)null : m_vDataReader.GetDecimal(16);
            storageProperties.Nested = m_vDataReader.IsDBNull(17) ? null : m_vDataReader.GetString(17);
            storageProperties.ClusterName = m_vDataReader.IsDBNull(18) ? null : m_vDataReader.GetString(18);
            storageProperties.CompressFor = m_vDataReader.IsDBNull(19) ? null : m_vDataReader.GetString(19);
        }

        // Method called from the override of the base class to populate specific data on the object instance from the data reader
        protected override void PopulateObjectData(IOracleScObject scObject, DataRowView drv)
        {
            // PopulateData fills the shared columns 0 to 15 from the row view before the
            // table-specific columns are read.
            PopulateData(scObject, drv);
            // scObject must be an OracleScTableStorageProperties, or the as cast gives null and
            // the next assignment throws.
            OracleScTableStorageProperties tableStorageProp = scObject as OracleScTableStorageProperties; // short cut
            object o = drv[16];
            // As in the base, unboxing to Decimal? requires column 16 to hold a boxed decimal.
            tableStorageProp.PercentageUsed = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[17];
            tableStorageProp.Nested = (o is System.DBNull) ? null : (string)o;
            o = drv[18];
            tableStorageProp.ClusterName = (o is System.DBNull) ? null : (string)o;
            o = drv[19];
            tableStorageProp.CompressFor = (o is System.DBNull) ? null : (string)o;
        }

        /// <summary>
        /// Same pattern as the base: basic SQL for DbVersion and this object type, with the owner
        /// bound to the active schema. The table-storage leaves below inherit this method, so each
        /// runs the query keyed on its own object type.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, 
                                                         OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext popContext = m_vPopulatorBuilder.PopulationContext;
            DbCommand dbCommand = popContext.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(popContext.DbVersion, m_vObjectType), popContext.Connection);

            dbCommand.Parameters.Add(popContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", popContext.ActiveSchema, ParameterDirection.Input));
            return dbCommand.ExecuteReader();
        }
    }
    ////////////////////////////////////////////////////////////////
    // Class: OracleScIdxStoragePropertiesDbPopulator
    ////////////////////////////////////////////////////////////////
    internal abstract class OracleScIdxStoragePropertiesDbPopulator : OracleScStoragePropertiesDbPopulator
    {
        /// <summary>
        /// Passes the leaf's object type through, so index leaves share this column layout but get
        /// their own SQL.
        /// </summary>
        public OracleScIdxStoragePropertiesDbPopulator(OracleScObjectType objType, OracleScObjectDbPopulatorBuilder builder) :
            base(objType, builder)
        {
        }

        /// <summary>
        /// Reuses base columns 0 to 15, then reads threshold, include column and prefix length as
        /// Decimal and Generated as a string from columns 16 to 19.
        /// </summary>
        public override void PopulateObjectData(OracleScIdxStorageProperties storageProperties)
        {
            base.PopulateObjectData(storageProperties);
            storageProperties.PercentageThreshold = m_vDataReader.IsDBNull(16) ? (Decimal?)null : m_vDataReader.GetDecimal(16);
            // IncludeColumn is read as a number, not as a column name; a NULL leaves it null.
            storageProperties.IncludeColumn = m_vDataReader.IsDBNull(17) ? (Decimal?)null : m_vDataReader.GetDecimal(17);
            storageProperties.Generated = m_vDataReader.IsDBNull(18) ? null : m_vDataReader.GetString(18);
            storageProperties.PrefixLength = m_vDataReader.IsDBNull(19) ? (Decimal?)null : m_vDataReader.GetDecimal(19);
        }

        // Method called from the override of the base class to populate specific data on the object instance from the data reader
        protected override void PopulateObjectData(IOracleScObject scObject, DataRowView drv)
        {
            // Fills the shared columns 0 to 15 from the row view first, as on the reader path.
            PopulateData(scObject, drv);
            // scObject must be an OracleScIdxStorageProperties, or the cast gives null and the
            // following assignments throw.
            OracleScIdxStorageProperties idxStorageProp = scObject as OracleScIdxStorageProperties; // short cut
            object o = drv[16];
            idxStorageProp.PercentageThreshold = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[17];
            idxStorageProp.IncludeColumn = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[18];
            // DBNull becomes null, as with the other string columns; any other value must be a
            // string or the cast throws.
            idxStorageProp.Generated = (o is System.DBNull) ? (string)null : (string)o;
            o = drv[19];
            idxStorageProp.PrefixLength = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
        }
        /// <summary>
        /// Same owner-bound query as the other branches, keyed on the index object type supplied by
        /// the leaf.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, 
                                                         OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext popContext = m_vPopulatorBuilder.PopulationContext;
            DbCommand dbCommand = popContext.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(popContext.DbVersion, m_vObjectType), popContext.Connection);

            dbCommand.Parameters.Add(popContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", popContext.ActiveSchema, ParameterDirection.Input));
            return dbCommand.ExecuteReader();
        }
    }
    ////////////////////////////////////////////////////////////////
    // Class: OracleScTableIndexStoragePropertiesDbPopulator
    ////////////////////////////////////////////////////////////////
    internal class OracleScTableIndexStoragePropertiesDbPopulator : OracleScIdxStoragePropertiesDbPopulator
    {
        /// <summary>
        /// Fixes the object type to TableIndexStorageProperties, which picks the SQL whose rows
        /// follow the index layout plus column 20.
        /// </summary>
        public OracleScTableIndexStoragePropertiesDbPopulator(OracleScObjectDbPopulatorBuilder builder) :
            base (OracleScObjectType.TableIndexStorageProperties, builder)
        {
        }

        /// <summary>
        /// The chain reads columns 0 to 15 in the storage base and 16 to 19 in the index base, then
        /// column 20 here, so this type's SQL must return at least 21 columns.
        /// </summary>
        public override void PopulateObjectData(OracleScTableIndexStorageProperties storageProperties)
        {
            base.PopulateObjectData(storageProperties);
            storageProperties.IndexName = m_vDataReader.IsDBNull(20) ? null : m_vDataReader.GetString(20);
        }

        /// <summary>
        /// Fills the shared columns through PopulateData, then sets IndexName from column 20,
        /// mapping DBNull to null.
        /// </summary>
        protected override void PopulateObjectData(IOracleScObject scObject, DataRowView drv)
        {
            PopulateData(scObject, drv);
            // scObject must be an OracleScTableIndexStorageProperties, or the cast gives null and
            // the IndexName assignment throws.
            OracleScTableIndexStorageProperties tableStorageProp = scObject as OracleScTableIndexStorageProperties; // short cut
            object o = drv[20];
            tableStorageProp.IndexName = (o is System.DBNull) ? null : (string)o;
        }
        /// <summary>
        /// Builds its own command with the same owner binding as the index branch, keyed on
        /// TableIndexStorageProperties.
        /// </summary>
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, 
                                                         OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext popContext = m_vPopulatorBuilder.PopulationContext;
            DbCommand dbCommand = popContext.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(popContext.DbVersion, m_vObjectType), popContext.Connection);

            dbCommand.Parameters.Add(popContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", popContext.ActiveSchema, ParameterDirection.Input));
            return dbCommand.ExecuteReader();
        }

        /// <summary>
        /// Names relational tables as parents and table-index storage properties as children, with
        /// no aggregate and no long fetch size, and returns true.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, 
                                                  out OracleScObjectType scChildObjType, 
                                                  out OracleScAggregateType scAggObjType,
                                                  out bool bSetLongFetchSize)

        {
            scParentObjType = OracleScObjectType.RelationalTable;
            scChildObjType = OracleScObjectType.TableIndexStorageProperties;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }
    }
    ////////////////////////////////////////////////////////////////
    // Class: OracleScRelTableStoragePropertiesDbPopulator
    ////////////////////////////////////////////////////////////////
    internal class OracleScRelTableStoragePropertiesDbPopulator : OracleScTableStoragePropertiesDbPopulator
    {
        /// <summary>
        /// Fixes the type to RelTableStorageProperties; rows come from the inherited table-branch
        /// query for that type.
        /// </summary>
        public OracleScRelTableStoragePropertiesDbPopulator(OracleScObjectDbPopulatorBuilder builder) :
            base (OracleScObjectType.RelTableStorageProperties, builder)
        {
        }

        /// <summary>
        /// Parent is the relational table, child is its storage properties; returns true with no
        /// aggregate and no long fetch size.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, 
                                                  out OracleScObjectType scChildObjType, 
                                                  out OracleScAggregateType scAggObjType,
                                                  out bool bSetLongFetchSize)

        {
            scParentObjType = OracleScObjectType.RelationalTable;
            scChildObjType = OracleScObjectType.RelTableStorageProperties;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }
    }
    ////////////////////////////////////////////////////////////////
    // Class: OracleScXMLTableStoragePropertiesDbPopulator
    ////////////////////////////////////////////////////////////////
    internal class OracleScXMLTableStoragePropertiesDbPopulator : OracleScTableStoragePropertiesDbPopulator
    {
        /// <summary>
        /// Fixes the type to XMLTableStorageProperties and keeps the table-branch columns 0 to 19.
        /// </summary>
        public OracleScXMLTableStoragePropertiesDbPopulator(OracleScObjectDbPopulatorBuilder builder) :
            base (OracleScObjectType.XMLTableStorageProperties, builder)
        {
        }


        /// <summary>
        /// Same as the relational case, but with XMLTable as the parent type.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, 
                                                  out OracleScObjectType scChildObjType, 
                                                  out OracleScAggregateType scAggObjType,
                                                  out bool bSetLongFetchSize)

        {
            scParentObjType = OracleScObjectType.XMLTable;
            scChildObjType = OracleScObjectType.XMLTableStorageProperties;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }
    }
    ////////////////////////////////////////////////////////////////
    // Class: OracleScRelIOTIndexStrgPropDbPopulator
    ////////////////////////////////////////////////////////////////
    internal class OracleScRelIOTIndexStrgPropDbPopulator : OracleScIdxStoragePropertiesDbPopulator
    {
        /// <summary>
        /// Fixes the type to RelTableIOTStorageProperties, so rows are read with the index-branch
        /// layout of columns 0 to 19.
        /// </summary>
        public OracleScRelIOTIndexStrgPropDbPopulator(OracleScObjectDbPopulatorBuilder builder) : 
            base(OracleScObjectType.RelTableIOTStorageProperties, builder)
        {
        }

        /// <summary>
        /// Relational table parent paired with its IOT storage-properties child; returns true.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, 
                                                  out OracleScObjectType scChildObjType, 
                                                  out OracleScAggregateType scAggObjType,
                                                  out bool bSetLongFetchSize)

        {
            scParentObjType = OracleScObjectType.RelationalTable;
            scChildObjType = OracleScObjectType.RelTableIOTStorageProperties;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }
    }
    ////////////////////////////////////////////////////////////////
    // Class: OracleScXMLIOTIndexStrgPropDbPopulator
    ////////////////////////////////////////////////////////////////
    internal class OracleScXMLIOTIndexStrgPropDbPopulator : OracleScIdxStoragePropertiesDbPopulator
    {
        /// <summary>
        /// XML counterpart of the relational IOT index populator, with the same index-branch
        /// layout.
        /// </summary>
        public OracleScXMLIOTIndexStrgPropDbPopulator(OracleScObjectDbPopulatorBuilder builder) :
            base(OracleScObjectType.XMLTableIOTStorageProperties, builder)
        {
        }


        /// <summary>
        /// XMLTable parent paired with XMLTableIOTStorageProperties; returns true with no aggregate
        /// and no long fetch size.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, 
                                                  out OracleScObjectType scChildObjType, 
                                                  out OracleScAggregateType scAggObjType,
                                                  out bool bSetLongFetchSize)

        {
            scParentObjType = OracleScObjectType.XMLTable;
            scChildObjType = OracleScObjectType.XMLTableIOTStorageProperties;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }
    }
    ////////////////////////////////////////////////////////////////
    // Class: OracleScRelIOTOverFlowStrgPropDbPopulator
    ////////////////////////////////////////////////////////////////
    internal class OracleScRelIOTOverFlowStrgPropDbPopulator : OracleScTableStoragePropertiesDbPopulator
    {
        /// <summary>
        /// Fixes the type to RelTableIOTOvfStorageProperties, which uses the table-branch layout
        /// rather than the index one.
        /// </summary>
        public OracleScRelIOTOverFlowStrgPropDbPopulator(OracleScObjectDbPopulatorBuilder builder): 
            base(OracleScObjectType.RelTableIOTOvfStorageProperties, builder)
        {
        }

        /// <summary>
        /// Relational table parent paired with its IOT overflow storage-properties child; returns
        /// true.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, 
                                                  out OracleScObjectType scChildObjType, 
                                                  out OracleScAggregateType scAggObjType,
                                                  out bool bSetLongFetchSize)

        {
            scParentObjType = OracleScObjectType.RelationalTable;
            scChildObjType = OracleScObjectType.RelTableIOTOvfStorageProperties;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }
    }
    ////////////////////////////////////////////////////////////////
    // Class: OracleScXMLIOTOverFlowStrgPropDbPopulator
    ////////////////////////////////////////////////////////////////
    internal class OracleScXMLIOTOverFlowStrgPropDbPopulator : OracleScTableStoragePropertiesDbPopulator
    {
        /// <summary>
        /// XML counterpart of the relational overflow populator, with the same table-branch
        /// columns.
        /// </summary>
        public OracleScXMLIOTOverFlowStrgPropDbPopulator(OracleScObjectDbPopulatorBuilder builder): 
            base(OracleScObjectType.XMLTableIOTOvfStorageProperties, builder)
        {
        }

        /// <summary>
        /// XMLTable parent paired with XMLTableIOTOvfStorageProperties; returns true with no
        /// aggregate and no long fetch size.
        /// </summary>
        protected override bool UseGCSPopulator(out OracleScObjectType scParentObjType, 
                                                  out OracleScObjectType scChildObjType, 
                                                  out OracleScAggregateType scAggObjType,
                                                  out bool bSetLongFetchSize)

        {
            scParentObjType = OracleScObjectType.XMLTable;
            scChildObjType = OracleScObjectType.XMLTableIOTOvfStorageProperties;
            scAggObjType = OracleScAggregateType.None;
            bSetLongFetchSize = false;
            return true;
        }
    }
}
