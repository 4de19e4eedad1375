/*
 * Base populator for schema-compare storage properties, mapping a fixed 16-column query result
 * onto OracleScStorageProperties. Two paths fill the same object in the same column order.
 * PopulateObjectData reads the current row of the shared data reader, and PopulateData reads a
 * DataRowView. The order is name, owner and tablespace, then numeric transaction and extent
 * settings, then the logging, partitioned and compression strings. RetrieveObjectsData runs the
 * basic SQL chosen for the database version and object type, bound to the active schema as owner,
 * and returns the open reader. Subclasses read further columns from index 16 on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Oracle.VsDevTools.SchemaCompare;
using System.Data;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal abstract class OracleScStoragePropertiesDbPopulator : OracleScObjectDbPopulator
    {
        // constructor
        public OracleScStoragePropertiesDbPopulator(OracleScObjectType objType, OracleScObjectDbPopulatorBuilder builder) : 
            base(objType, builder)
        {
        }

        /// <summary>
        /// m_vDataReader must be positioned on a row. Columns 0 and 1 are read without a null
        /// check, so a NULL name or owner throws, while columns 2 through 15 map database NULL to
        /// null.
        /// </summary>
        public virtual void PopulateObjectData(OracleScStorageProperties storageProperties)
        {
            storageProperties.Name = m_vDataReader.GetString(0);
            storageProperties.Owner = m_vDataReader.GetString(1);

            storageProperties.TablespaceName = m_vDataReader.IsDBNull(2) ? null : m_vDataReader.GetString(2);
            // Decimal? keeps a NULL setting distinct from 0, so an unset value is not taken as
            // zero.
            storageProperties.PercentageFree = m_vDataReader.IsDBNull(3) ? (Decimal?)null : m_vDataReader.GetDecimal(3);
            storageProperties.InitialTransactions = m_vDataReader.IsDBNull(4) ? (Decimal?)null : m_vDataReader.GetDecimal(4);
            storageProperties.MaximumTransactions = m_vDataReader.IsDBNull(5) ? (Decimal?)null : m_vDataReader.GetDecimal(5);
            storageProperties.InitialExtent = m_vDataReader.IsDBNull(6) ? (Decimal?)null : m_vDataReader.GetDecimal(6);
            storageProperties.NextExtent = m_vDataReader.IsDBNull(7) ? (Decimal?)null : m_vDataReader.GetDecimal(7);
            storageProperties.MinimumExtents = m_vDataReader.IsDBNull(8) ? (Decimal?)null : m_vDataReader.GetDecimal(8);
            storageProperties.MaximumExtents = m_vDataReader.IsDBNull(9) ? (Decimal?)null : m_vDataReader.GetDecimal(9);
            storageProperties.PercentageIncrease = m_vDataReader.IsDBNull(10) ? (Decimal?)null : m_vDataReader.GetDecimal(10);
            storageProperties.Freelists = m_vDataReader.IsDBNull(11) ? (Decimal?)null : m_vDataReader.GetDecimal(11);
            storageProperties.FreelistGroups = m_vDataReader.IsDBNull(12) ? (Decimal?)null : m_vDataReader.GetDecimal(12);
            storageProperties.Logging = m_vDataReader.IsDBNull(13) ? null : m_vDataReader.GetString(13);
            storageProperties.Partitioned = m_vDataReader.IsDBNull(14) ? null : m_vDataReader.GetString(14);
            storageProperties.Compression = m_vDataReader.IsDBNull(15) ? null : m_vDataReader.GetString(15);
        }

        // Method called from the override of the base class to populate specific data on the object instance from the data reader
        protected void PopulateData(IOracleScObject scObject, DataRowView drv)
        {
            // scObject must be an OracleScStorageProperties; for any other type the as cast gives
            // null and the next assignment throws NullReferenceException.
            OracleScStorageProperties storageProp = scObject as OracleScStorageProperties;
            // Name is cast directly, so DBNull here throws InvalidCastException; Owner, unlike on
            // the reader path, accepts DBNull and becomes null.
            storageProp.Name = (string)drv[0];
            object o;
            o = drv[1];
            storageProp.Owner = (o is System.DBNull) ? null : (string)o;

            o = drv[2];
            storageProp.TablespaceName = (o is System.DBNull) ? null : (string)o;
            o = drv[3];
            // Unboxing to Decimal? needs a boxed decimal in the column; a boxed int, for example,
            // throws InvalidCastException.
            storageProp.PercentageFree = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[4];
            storageProp.InitialTransactions = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[5];
            storageProp.MaximumTransactions = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[6];
            storageProp.InitialExtent = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[7];
            storageProp.NextExtent = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[8];
            storageProp.MinimumExtents = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[9];
            storageProp.MaximumExtents = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[10];
            storageProp.PercentageIncrease = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[11];
            storageProp.Freelists = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[12];
            storageProp.FreelistGroups = (o is System.DBNull) ? (Decimal?)null : (Decimal?)o;
            o = drv[13];
            storageProp.Logging = (o is System.DBNull) ? null : (string)o;
            o = drv[14];
            storageProp.Partitioned = (o is System.DBNull) ? null : (string)o;
            o = drv[15];
            storageProp.Compression = (o is System.DBNull) ? null : (string)o;
        }
        public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, 
                                                         OracleScPopulationAlgorithmRequestType requestType)
        {
            OracleScDbPopulationProcessingContext popContext = m_vPopulatorBuilder.PopulationContext;
            // The SQL text is looked up by both DbVersion and object type, so each subclass gets
            // its own query through the object type it passes to the constructor.
            DbCommand dbCommand = popContext.DbProvider.CreateDbProviderCommand(OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(popContext.DbVersion, m_vObjectType), popContext.Connection);

            // Binds the active schema as the Varchar2 input PARAMETER_OWNER, so one query returns
            // the rows for every object of this type owned by that schema.
            dbCommand.Parameters.Add(popContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", popContext.ActiveSchema, ParameterDirection.Input));
            return dbCommand.ExecuteReader();
            }
        }
}
