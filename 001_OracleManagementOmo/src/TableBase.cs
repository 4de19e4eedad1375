//===============================================================================
// Title: TableBase.cs
// Description: This file contains contents related to Oracle tables.
// This class firstly wraps RelationalDB tables, but that does not means that this
// class will not work for relational ob*ject tables. It will expose what it has to
// expose as a RelationalDB table, but the subclasses can overload that behaviour
// and returns things according to what they are. e.g. for an object type table,
// a subclass may expose columns property with a different behaviour which will
// show the attribute that make up the objec*ts of table, and they will be actual
// columns.
//=============================================================================
using System;
using System.Collections;
using System.Data;
using System.Text;
using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// This is the base class for all tables.
	/// </summary>
	public abstract class TableBase : TableViewBase
	{
		/// <summary>
		/// The invariant name of the tablespace.
		/// </summary>
		private string m_tableSpaceName = string.Empty;

		/// <summary>
		/// The storage parameters will be in two forms.
		/// 1. As currAttributes, the attributes required while creating.
		/// 2. As dbAttributes, the attribtes when the object is to be saved, 
		/// tells us whether an alter is required, and also change the unit.
		/// </summary>
		private StorageClause m_currAttributes;

		/// <summary>
		/// the current attributes for the overflow tablespace
		/// </summary>
		private StorageClause m_overflowTabAttributes;
		
		/// <summary>
		/// the Original attributes are saved here
		/// </summary>
		internal StorageClause m_dbAttributes;

		private static StorageClauseSQLGenerator m_storageClauseSQLGenerator;

		//Flag set to true if a mapping table exists
		internal bool m_mappingTableExists;

		//The Oveflow Tablespace
		internal string m_oveflowTablespace = string.Empty;

		//The type of the Index organized table
		internal IndexOrganizedTableType m_IOTType;

		/// <summary>
		/// This is the internal constructor. This class has no significance in 
		/// end user's namespace. <br></br> Does not set the invariant 
		/// name here to null, since a derived class might have taken care of that.
		/// </summary>
		/// <param name="schema">containing database</param>
		/// <param name="pdatabaseObjectType">the databae object type eg. physical or versioning.</param>
		internal TableBase(Schema schema, TypeOfDatabaseObject pdatabaseObjectType) : base(schema, SchemaObjectType.Table, pdatabaseObjectType)
		{
			m_currAttributes = new StorageClause();
			m_overflowTabAttributes = new StorageClause();
			// One generator is shared by all tables and created by the first constructor that
			// runs.
			if (TableBase.m_storageClauseSQLGenerator == null)
				TableBase.m_storageClauseSQLGenerator = new StorageClauseSQLGenerator();

			//This is for 8i
			// ALTER DELETE INDEX INSERT REFERENCES SELECT UPDATE
			m_availablePrivilegeList8i.Add("ALTER");
			m_availablePrivilegeList8i.Add("DELETE");
			m_availablePrivilegeList8i.Add("INDEX");
			m_availablePrivilegeList8i.Add("INSERT");
			m_availablePrivilegeList8i.Add("REFERENCES");
			m_availablePrivilegeList8i.Add("SELECT");
			m_availablePrivilegeList8i.Add("UPDATE");

			//This is from 9i onwards
			// ALTER DEBUG DELETE FLASHBACK INDEX INSERT REFERENCES SELECT UPDATE
			m_availablePrivilegeList9iTo11g.Add("ALTER");
			m_availablePrivilegeList9iTo11g.Add("DELETE");
			m_availablePrivilegeList9iTo11g.Add("DEBUG");
			m_availablePrivilegeList9iTo11g.Add("FLASHBACK");
			m_availablePrivilegeList9iTo11g.Add("INDEX");
			m_availablePrivilegeList9iTo11g.Add("INSERT");
			m_availablePrivilegeList9iTo11g.Add("ON COMMIT REFRESH");
			m_availablePrivilegeList9iTo11g.Add("QUERY REWRITE");
			m_availablePrivilegeList9iTo11g.Add("REFERENCES");
			m_availablePrivilegeList9iTo11g.Add("SELECT");
			m_availablePrivilegeList9iTo11g.Add("UPDATE");

			m_typeOfObject=SchemaObjectType.Table;
		}

		#region Properties

		/// <summary>
		/// Makes sure the index organized table parameters have been fetched
		/// for a table that exists in the database.
		/// </summary>
		private void EnsureIOTParametersFetched()
		{
			// Only tables in the database fetch lazily, and they must be initialized first.
			// Non-IOT tables and tables not yet created return the stored values as they are.
			if (m_state == ObjectState.InDatabase)
			{
				if (!m_isInitialized)
					throw new InvalidOperationException();
				if (m_IOTType == IndexOrganizedTableType.IOT && !m_fetchedInformation.IOTPropsForCreateTblSet)
					FetchIOTParameters();
			}
		}

		/// <summary>
		/// True if the index organized table has a mapping table.
		/// </summary>
		public bool MappingTableExists
		{
			get
			{
				EnsureIOTParametersFetched();
				return m_mappingTableExists;
			}
		}

		/// <summary>
		/// The overflow tablespace of the index organized table.
		/// </summary>
		public string OverflowTablespace
		{
			get
			{
				EnsureIOTParametersFetched();
				return m_oveflowTablespace;
			}
		}

		/// <summary>
		/// The storage attributes of the overflow segment.
		/// </summary>
		internal StorageClause OverflowTabAttributes
		{
			get
			{
				EnsureIOTParametersFetched();
				return m_overflowTabAttributes;
			}
		}

		/// <summary>
		/// The index organized type of the table.
		/// </summary>
		public IndexOrganizedTableType IOTType
		{
			get
			{
				return m_IOTType;
			}
		}

		/// <summary>
		/// The physical attributes of the table.
		/// </summary>
		public PhysicalAttributesClause PhysicalAttributes
		{
			get
			{
				if (!m_fetchedInformation.Storage)
					FetchStorageParameters(null, false);
				return m_currAttributes.m_physicalAttrs;
			}
		}

		/// <summary>
		/// The tablespace of the table. Can only be set before the table is created;
		/// the physical attributes of a known tablespace are copied to the table.
		/// </summary>
		public string TableSpace
		{
			get
			{
				if (!m_fetchedInformation.TableSpace)
					FetchStorageParameters(null, false);
				return m_tableSpaceName;
			}
			set
			{
				// Only before creation. Null means no tablespace. A name not found among the
				// connection's tablespaces is stored as given. A known one supplies its own name,
				// and its physical attributes are copied over the table's.
				if (m_state == ObjectState.InDatabase)
					throw new InvalidOperationException();
				if (value == null)
					value = string.Empty;
				if (m_currAttributes.m_physicalAttrs == null)
					m_currAttributes.m_physicalAttrs = new PhysicalAttributesClause();

				TableSpace tblspace = FindTableSpace(OmoObject.DBFormattedString(value, m_conn.PreserveCase));
				if (tblspace == null)
				{
					m_tableSpaceName = value;
					return;
				}
				if (!tblspace.IsInitialized)
					tblspace.Initialize();
				m_currAttributes.m_physicalAttrs.Copy(tblspace.PhysicalAttributes);
				m_tableSpaceName = tblspace.Name;
			}
		}

		public OracleDecimal PercentFree
		{
			get
			{
				if (!m_fetchedInformation.Storage)
					FetchStorageParameters(null, false);
				return m_currAttributes.m_percentFree;
			}
			set
			{
				// Allowed before creation, or once a table in the database has been initialized.
				if (m_state == ObjectState.InDatabase && !m_isInitialized)
					throw new InvalidOperationException();
				// Only a real change is recorded, and SaveDBAttributes runs while the field still
				// holds the old value.
				if (m_currAttributes.m_percentFree != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_percentFree = value;
				}
			}
		}

		public OracleDecimal PercentUsed
		{
			get
			{
				if (!m_fetchedInformation.Storage)
					FetchStorageParameters(null, false);
				return m_currAttributes.m_percentUsed;
			}
			set
			{
				if (m_state == ObjectState.InDatabase && !m_isInitialized)
					throw new InvalidOperationException();
				if (m_currAttributes.m_percentUsed != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_percentUsed = value;
				}
			}
		}

		public OracleDecimal InitialTransactions
		{
			get
			{
				if (!m_fetchedInformation.Storage)
					FetchStorageParameters(null, false);
				return m_currAttributes.m_initialTransactions;
			}
			set
			{
				if (m_state == ObjectState.InDatabase && !m_isInitialized)
					throw new InvalidOperationException();
				if (m_currAttributes.m_initialTransactions != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_initialTransactions = value;
				}
			}
		}

		public OracleDecimal MaxTransactions
		{
			get
			{
				if (!m_fetchedInformation.Storage)
					FetchStorageParameters(null, false);
				return m_currAttributes.m_maxTransactions;
			}
			set
			{
				if (m_state == ObjectState.InDatabase && !m_isInitialized)
					throw new InvalidOperationException();
				if (m_currAttributes.m_maxTransactions != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_maxTransactions = value;
				}
			}
		}

		public OracleDecimal FreeLists
		{
			get
			{
				if (!m_fetchedInformation.Storage)
					FetchStorageParameters(null, false);
				return m_currAttributes.m_freeLists;
			}
			set
			{
				if (m_state == ObjectState.InDatabase && !m_isInitialized)
					throw new InvalidOperationException();
				if (m_currAttributes.m_freeLists != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_freeLists = value;
				}
			}
		}

		public OracleDecimal FreeListGroups
		{
			get
			{
				if (!m_fetchedInformation.Storage)
					FetchStorageParameters(null, false);
				return m_currAttributes.m_freeListGroups;
			}
			set
			{
				// Unlike the other storage setters, free list groups can only be set before
				// creation and do not go through SaveDBAttributes.
				if (m_state == ObjectState.InDatabase)
					throw new InvalidOperationException();
				m_currAttributes.m_freeListGroups = value;
			}
		}

		public BufferPool BufferPool
		{
			get
			{
				if (!m_fetchedInformation.Storage)
					FetchStorageParameters(null, false);
				return m_currAttributes.m_bufferPool;
			}
			set
			{
				if (m_state == ObjectState.InDatabase && !m_isInitialized)
					throw new InvalidOperationException();
				if (m_currAttributes.m_bufferPool != value)
				{
					SaveDBAttributes(InternalObjectState.Modified);
					m_currAttributes.m_bufferPool = value;
				}
			}
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// Single-table IOT fetch. Every returned row is applied, so a mapping row and an overflow
		/// row can both set values.
		/// </summary>
		internal void FetchIOTParameters()
		{
			OracleDataReader reader = null;
			try
			{
				// fetch attributes
				string qry = TableSqlList.GetFetchIOTPropQuery(false);
				ArrayList parameters = new ArrayList();
				parameters.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input));
				parameters.Add(new OracleParameter("OWNERSCHEMA", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input));
				reader = Utils.Execute(
					m_conn,
					qry,
					parameters,
					true,
					false,
                    null);
					
				while (reader.Read())
				{
					ReadIOTParameters( reader);
				}
				// Marked fetched even when no rows came back.
				m_fetchedInformation.IOTPropsForCreateTblSet = true;
			}
			catch (OracleException ex)
			{
				throw new OmoException(ex);
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
		}

		/// <summary>
		/// Fetches the index organized table parameters (mapping table, overflow segment)
		/// for all the tables passed in one shot.
		/// </summary>
		protected static void FetchIOTParametersInBatch(Hashtable tables, Connection conn, bool useOnlySchemas)
		{
			// Groups table names by owner for the batched WHERE clause. paramArray receives the
			// bind parameters that clause uses.
			Hashtable multipleNamesPerSchema = new Hashtable(20);
			foreach(TableBase tblBase in tables.Values)
			{
				if (multipleNamesPerSchema.ContainsKey(tblBase.m_ownerSchema) == false)
					multipleNamesPerSchema[tblBase.m_ownerSchema] = new ArrayList(20);
				((ArrayList)multipleNamesPerSchema[tblBase.m_ownerSchema]).Add(tblBase.m_name);
			}

			StringBuilder strBuilder = new StringBuilder(256);
			ArrayList paramArray = new ArrayList(20);
			Utils.completeBatchWhereClause(strBuilder, "OWNER", "IOT_NAME", multipleNamesPerSchema, paramArray, useOnlySchemas);

			OracleDataReader reader = null;
			try
			{
				string sqlText = TableSqlList.GetFetchIOTPropQuery(true).Replace("<WHERECLAUSE>", strBuilder.ToString());
				reader = Utils.Execute(
					conn,
					sqlText,
					paramArray,
					true,
					false,
					null);

				while (reader.Read())
				{
					object temp = reader["IOT_NAME"];
					if (temp is DBNull)
					{
						continue;
					}
					object owner = reader["OWNER"];
					if (owner is DBNull)
					{
						continue;
					}
					string tmpDBName = temp as string;
					string tmpOwner = owner as string;
					// Rows are matched by owner.name. Rows with a null name or owner, or for a
					// table not in the set, are skipped.
					TableBase tbl = tables[tmpOwner + "." + tmpDBName] as TableBase;
					if (tbl != null)
					{
						tbl.ReadIOTParameters(reader);
					}
				}
				// Every table is marked fetched, including those with no IOT rows. An IOT without
				// overflow or mapping segment is therefore not queried again.
				foreach(TableBase tblBase in tables.Values)
				{
					tblBase.m_fetchedInformation.IOTPropsForCreateTblSet = true;
				}
			}
			catch (OracleException ex)
			{
				throw new OmoException(ex);
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
			}
		}

		/// <summary>
		/// Reads one row of the IOT properties - a mapping table row marks the existence
		/// of a mapping table, an overflow row gives the overflow tablespace and storage.
		/// </summary>
		private void ReadIOTParameters(OracleDataReader reader)
		{
			object temp = reader["IOT_TYPE"];
			if (temp is DBNull)
				return;

			IndexOrganizedTableType iotType = Utils.GetIOTType(temp as string);
			if (iotType == IndexOrganizedTableType.IOTMapping)
			{
				m_mappingTableExists = true;
			}
			else if (iotType == IndexOrganizedTableType.IOTOverflow)
			{
				temp = reader["TABLESPACE_NAME"];
				if (!(temp is DBNull))
				{
					m_oveflowTablespace = temp as string;
					FillStorageParameters(reader, IndexOrganizedTableType.IOTOverflow);
				}
			}
		}

		#region Batch Operations

		/// <summary>
		/// Fetches full hierarchical information of a table and it's sub objects in one shot for the 
		/// tables identified by the parameters passed. 
		/// </summary>
		/// <param name="tables">Table(s) for which data needs to be fetched</param>
		/// <param name="conn">Connection identifying DB on which the query has to be
		/// executed.</param>
		/// <returns>True if all objects were found and properties were fetched as mentioned in the flags, False otherwise</returns>
		internal static new bool  BatchInitialize(Hashtable tables, Connection con, bool useSchema)
		{
			return BatchUpdateAll(tables, con, false, useSchema);
		}

		/// <summary>
		/// Fetches hierarchical information of a table and it's sub objects in one shot for the 
		/// tables identified by the parameters passed. 
		/// </summary>
		/// <param name="tables">Tables for which data needs to be refreshed</param>
		/// <param name="conn">Connection identifying DB on which the query has to be
		/// executed.</param>
		internal static new bool BatchRefresh(Hashtable tables, Connection con, bool useSchema)
		{
			return BatchUpdateAll(tables, con, true, useSchema);
		}

		/// <summary>
		/// Shared by batch initialize and batch refresh. Every value in tables must be a TableBase.
		/// Storage, IOT settings, collections and constraint columns are fetched only when refresh
		/// is true.
		/// </summary>
		private static bool BatchUpdateAll(Hashtable tables, Connection con, bool refresh, bool useSchema)
		{
			try
			{
				//CLASSIFY TABLES BY TYPE - Relational, Object, XML, IOT, CLUSTER
				Hashtable relObjTables = new Hashtable(10);
				Hashtable objectTables = new Hashtable(10);
				Hashtable xmlTables = new Hashtable(10);
				Hashtable iotTables = new Hashtable(10);
				Hashtable otherTables = new Hashtable(10);
				foreach (DictionaryEntry de in tables)
				{
					// The as-cast is dereferenced at once, so a non-TableBase value fails here.
					// Types other than the three listed are only split by IOT type.
					TableBase tbl = de.Value as TableBase;
					switch (tbl.Type)
					{
						case Omo.Type.RelationalType:
							relObjTables[de.Key] = de.Value;
							break;
						case Omo.Type.ObjectType:
							objectTables[de.Key] = de.Value;
							break;
						case Omo.Type.XMLType:
							xmlTables[de.Key] = de.Value;
							break;
					}
					if (refresh == false)
					{
						//Mark all child collections as not fetched
						//Helps in suppressing fetches of data while SetRange ..
						tbl.MarkChildObjectsAsNotFetched(true);
					}
				 
					// IOT tables need the IOT storage query and the separate overflow/mapping
					// fetch. All others use the plain storage query.
					if (tbl.IOTType == IndexOrganizedTableType.IOT)
						iotTables[de.Key] = de.Value;
					else
						otherTables[de.Key] = de.Value;
				}
				
				//NEED THESE HASHTABLES SINCE I MIGHT ADD ONLY THOSE TABLES FOR WHICH I NEED TO FETCH ATTRs
				Hashtable tablesForColAttrs = new Hashtable(10);
				Hashtable tablesForAttrsXml = new Hashtable(10);
				Hashtable tableLookupCache = new Hashtable(10);
				Hashtable colAttrsLookupCache = new Hashtable(10);
				Hashtable xmlLookupCache = new Hashtable(10);
				string whereClause = string.Empty;
				OracleParameter param = new OracleParameter("TYPE", OracleDbType.Varchar2, "TABLE", ParameterDirection.Input);
				OracleDataReader reader=null;

				//GET THE SQL, THE COLUMN NAMES IN THE ORDER IN WHICH THEY WILL BE RETURNED
				//AND THE WHERE CLAUSE!
				if (con.DBVersion > DatabaseVersion.Ora8i)	//it is sticking like glue
				{
					// Both variants return the same aliases in the same order. Releases up to 8.0
					// select NULL for TCCHARUSED and TCCHARLENGTH, so FillTableColumnData always
					// reads one shape. ORDER BY TABLE_NAME, COLUMN_ID delivers each table's
					// columns in column order.
					whereClause = @"SELECT BATCH.TABLE_NAME AS TABLE_NAME,
				BATCH.OWNER AS OWNER,
				BATCH.COLUMN_NAME AS TCCOLUMNNAME, 
        BATCH.DATA_TYPE_MOD AS TCDATATYPEMOD, 
        BATCH.DATA_TYPE AS TCDATATYPE, 
        BATCH.DATA_TYPE_OWNER AS TCDATATYPEOWNER, 
        BATCH.DATA_LENGTH AS TCDATALENGTH, 
        BATCH.DATA_PRECISION AS TCDATAPRECISION, 
        BATCH.DATA_SCALE AS TCDATASCALE, 
        BATCH.NULLABLE AS TCISNULLABLE, 
        BATCH.DATA_DEFAULT AS TCDEFAULTVALUE, 
        BATCH.CHAR_USED AS TCCHARUSED, 
        BATCH.CHAR_LENGTH AS TCCHARLENGTH, 
        BATCH.COLUMN_ID AS TCCOLUMNID 
        FROM ALL_TAB_COLUMNS BATCH, ALL_OBJECTS AO
				WHERE <WHERECLAUSE>
        AND BATCH.TABLE_NAME = AO.OBJECT_NAME
        AND BATCH.OWNER = AO.OWNER
        AND AO.OBJECT_TYPE = :TYPE
        ORDER BY BATCH.TABLE_NAME, BATCH.COLUMN_ID";
					
				}
				else
				{
					whereClause = @"SELECT BATCH.TABLE_NAME AS TABLE_NAME,
				BATCH.OWNER AS OWNER,
				BATCH.COLUMN_NAME AS TCCOLUMNNAME, 
        BATCH.DATA_TYPE_MOD AS TCDATATYPEMOD, 
        BATCH.DATA_TYPE AS TCDATATYPE, 
        BATCH.DATA_TYPE_OWNER AS TCDATATYPEOWNER, 
        BATCH.DATA_LENGTH AS TCDATALENGTH, 
        BATCH.DATA_PRECISION AS TCDATAPRECISION, 
        BATCH.DATA_SCALE AS TCDATASCALE, 
        BATCH.NULLABLE AS TCISNULLABLE, 
        BATCH.DATA_DEFAULT AS TCDEFAULTVALUE, 
        NULL AS TCCHARUSED, 
        NULL AS TCCHARLENGTH, 
        BATCH.COLUMN_ID AS TCCOLUMNID 
        FROM ALL_TAB_COLUMNS BATCH, ALL_OBJECTS AO
				WHERE <WHERECLAUSE>
        AND BATCH.TABLE_NAME = AO.OBJECT_NAME
        AND BATCH.OWNER = AO.OWNER
        AND AO.OBJECT_TYPE = :TYPE
        ORDER BY BATCH.TABLE_NAME, BATCH.COLUMN_ID";
				}

				ArrayList paramList = new ArrayList(20);
				paramList.Add(param);
				reader = ConstructAndExecuteQryTableView(
						con,
						whereClause,
						"<WHERECLAUSE>",
						tables,
						true,
						false,	//whereClause does not have a filter condition
						false,
						true,
						paramList,
					useSchema);				
				
 				//SET THE INTERNAL STATE AND THE STATE OF THE OBJECTS!
				foreach (TableBase tblBase in tables.Values)
				{
					// Reset before reading, so a table that returns no column rows stays
					// Dropped/NotInDatabase. Its columns are reset to Dropped as well, and only
					// the columns read again are restored.
					tblBase.m_internalState = InternalObjectState.Dropped;
					tblBase.m_state = ObjectState.NotInDatabase;
					if (refresh)
						tblBase.PreRefresh();
					else
						tblBase.PreInitialize();
					tblBase.m_columns.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
				}
				//Now go through the records one by one, and find the appropriate table.
				//will have to follow the same order
				bool objectTypeCol = false;
				bool xmlTypeCol = false;
				TableBase currTable = null;
				// One reader serves all tables. FindTableOrView maps each row to its table through
				// tableLookupCache, and rows for which it returns null are skipped.
				while (reader.Read())
				{
					TableViewBase tblb=FindTableOrView(
						reader, 
						tables, 
						tableLookupCache,
						true);
					if (tblb != null)
					{
						currTable = (TableBase) tblb;
						currTable.FillTableColumnData(
							reader, 
							out objectTypeCol,
							out xmlTypeCol);
						currTable.m_state = ObjectState.InDatabase ;
						currTable.m_internalState = InternalObjectState.Database;
					
						//While filling the object information - I also look for OBJECT data types in XML Schema.
						//If that is the case, I add the table to themap or do i do more
						//Even if there is one object column, then I add it to that map
						if (objectTypeCol)
						{
							// Keyed by owner.name, the same form looked up in tables further down.
							// Only tables found under that key reach ExtenedColumnPropertiesBatch.
							tablesForColAttrs[currTable.OwnerSchemaName + "." + currTable.Name] = 
								currTable.OwnerSchemaName + "." + currTable.Name;
						}
						if (xmlTypeCol)
						{
							tablesForAttrsXml[currTable.OwnerSchemaName + "." + currTable.Name] = 
								currTable.OwnerSchemaName + "." + currTable.Name;
						}
					}
				}
				reader.Dispose();
				reader = null;

				// Object tables are added even without object columns. The hashtable drops
				// duplicates so each table is queried once, and only the keys are used.
				Hashtable tablesForColAttrsDistinct = new Hashtable(10);
				foreach(DictionaryEntry de in tablesForColAttrs)
				{
					tablesForColAttrsDistinct[de.Key] = de.Key;
				}
				foreach(DictionaryEntry de in objectTables)
				{
					tablesForColAttrsDistinct[de.Key] = de.Key;
				}

				//In this method I add more columns
				if (tablesForColAttrsDistinct.Count != 0 && con.DBVersion > DatabaseVersion.Ora9iR1)
				{
					// Substitutability is read only above 9.0. On older releases this step is
					// skipped, and the columns keep what FillTableColumnData set.
					whereClause = @"SELECT BATCH.OWNER AS OWNER,
      BATCH.TABLE_NAME AS TABLE_NAME,
      BATCH.COLUMN_NAME AS TCCOLUMNNAME,
      TRIM(BATCH.SUBSTITUTABLE) AS TCSUBSTITUTABLE 
      FROM ALL_OBJ_COLATTRS BATCH, ALL_OBJECTS AO
      WHERE <WHERECLAUSE>
      AND AO.OWNER = BATCH.OWNER
      AND AO.OBJECT_NAME = BATCH.TABLE_NAME
      AND AO.OBJECT_TYPE = :TYPE";

					paramList = new ArrayList(20);
					paramList.Add(param);
					reader = ConstructAndExecuteQryTableView(
							con,
							whereClause,
							"<WHERECLAUSE>",
							tablesForColAttrsDistinct,
							false,
							false,
							false,
							true,
						paramList,
						useSchema);	
					currTable = null;
					while (reader.Read())
					{
						TableViewBase tblb=FindTableOrView(
							reader, 
							tables, 
							colAttrsLookupCache,
							true);	
						if (tblb != null)
						{
							currTable = (TableBase) tblb;
							currTable.FillObjectAndXmlTypePropertiesOfColumns(reader, true, false);
						}
					}
					reader.Dispose();
				}

				//AND GET all type attrs
				if (tablesForColAttrs.Count > 0)
				{
					// Rebuilds a key-to-table map from the key-only hashtable, dropping any key
					// not present in tables. The same colAttrsLookupCache is passed along.
					Hashtable clonedHashtbl= new Hashtable(tablesForColAttrs.Count);
					foreach(DictionaryEntry de1 in tablesForColAttrs)
					{
						object value = tables[de1.Key];
						if (value != null)
							clonedHashtbl.Add(de1.Key, value);
					}
					if (clonedHashtbl.Count > 0)
						ExtenedColumnPropertiesBatch(
							con, 
							clonedHashtbl, 
							colAttrsLookupCache, 
							true, 
							true,
							useSchema);	
				}
				reader = null;

				//IF Oracle >= 9i then FETCH THE XML 	ATTRIBUTES OF THE TABLES IDENTIFIED!!!!
				//That goes to the current connection as well as to the db connection.
				//The query can be identical modulus the source of the query is different
				if (tablesForAttrsXml.Count != 0)
				{
					// XML columns are not expected on 8.0 or earlier, so finding one there is
					// reported as an internal error.
					if (con.DBVersion <= DatabaseVersion.Ora8i)
					{
						throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
					}

					whereClause = @"SELECT BATCH.OWNER AS OWNER,
      BATCH.TABLE_NAME AS TABLE_NAME,
      BATCH.COLUMN_NAME AS TCCOLUMNNAME,
      BATCH.XMLSCHEMA AS TCCOLXMLSCHEMA, 
      BATCH.SCHEMA_OWNER AS TCCOLSCHEMAOWNER, 
      BATCH.ELEMENT_NAME AS TCCOLELEMENTNAME, 
      BATCH.STORAGE_TYPE AS TCCOLSTORAGETYPE 
      FROM ALL_XML_TAB_COLS BATCH, ALL_OBJECTS AO
      WHERE <WHERECLAUSE>
      AND AO.OWNER = BATCH.OWNER
      AND AO.OBJECT_NAME = BATCH.TABLE_NAME
      AND AO.OBJECT_TYPE = :TYPE";

					paramList = new ArrayList(20);
					paramList.Add(param);
					reader = ConstructAndExecuteQryTableView(
							con,
							whereClause,
							"<WHERECLAUSE>",
							tablesForAttrsXml,
							false,
							false,
							false,
							true,
						paramList,
						useSchema);	
					currTable = null;
					while (reader.Read())
					{
						TableViewBase tblb=FindTableOrView(
							reader, 
							tables, 
							xmlLookupCache,
							true);
						if (tblb != null)
						{
							currTable = (TableBase) tblb;
							currTable.FillObjectAndXmlTypePropertiesOfColumns(reader, false, true);
						}
					}
					reader.Dispose();

				}
				// Columns count as fetched for every table, including those that returned no rows.
				foreach(DictionaryEntry de1 in tables)
				{
					((TableBase)de1.Value).m_fetchedInformation.Columns = true;
				}
				
				//Fetch only in case of a refresh! This behaviour is much different than what we
				//have in Initialize - We want to ensure that when objects are Created (and
				//subsequently instantiated) - this step doesnt happen.
				if (refresh)
				{
					// IOT tables take the IOT storage query. Their overflow and mapping data come
					// from the separate IOT fetch.
					if (iotTables.Count > 0)
					{
						FetchStorageParametersInBatch(iotTables, con, useSchema, true);
						FetchIOTParametersInBatch(iotTables, con, useSchema);
					}
					if (otherTables.Count > 0)
						FetchStorageParametersInBatch(otherTables, con, useSchema, false);
					TableViewBase.RefreshCollections(tables, con, true, useSchema);
					TableViewBase.FetchAndFillConstraintColumnsInBatch(tables, con, useSchema, SchemaObjectType.Table);
					TableViewBase.FetchAndFillReferencedColsForForeignKeyInBatch(tables, con, useSchema, SchemaObjectType.Table);
				}
				return TableViewBase.PostBatchUpdate(con, tables, refresh, true);
			} // try
			catch (OracleException oraEx)
			{
				throw new OmoException(oraEx);
			}
		}

		protected static void FetchStorageParametersInBatch(Hashtable tables, Connection conn, bool useOnlySchemas, 
			bool bIOTTables)
		{
			Hashtable multipleNamesPerSchema = new Hashtable(20);
			foreach(TableBase tblBase in tables.Values)
			{
				if (multipleNamesPerSchema.ContainsKey(tblBase.m_ownerSchema) == false)
					multipleNamesPerSchema[tblBase.m_ownerSchema] = new ArrayList(20);
				((ArrayList)multipleNamesPerSchema[tblBase.m_ownerSchema]).Add(tblBase.m_name);
			}

			//Where clause SHOULD BE APPENDED more carefully...since we cannot possibly pass
			//a lot of owners and names in one shot!
			StringBuilder strBuilder = new StringBuilder(256);
			ArrayList paramArray = new ArrayList(20);
			Utils.completeBatchWhereClause(strBuilder, "OWNER", "TABLE_NAME", multipleNamesPerSchema, paramArray, useOnlySchemas);
			string sqlText;
			if (bIOTTables == true)
				sqlText = TableSqlList.GetTableStorageQueryForIOTTablespace( true);
			else
				sqlText = TableSqlList.GetTableStorageQuery(conn.DBVersion, true);
			
			sqlText = sqlText.Replace("<WHERECLAUSE>", strBuilder.ToString());

			OracleDataReader reader = null;
			try
			{
				reader = Utils.Execute(
					conn,
					sqlText,
					paramArray,
					true,
					false,
                    null);
				
				//Now go through the records one by one, and find the appropriate table.
				//will have to follow the same order
				while (reader.Read())
				{
					object temp = reader["TABLE_NAME"];
					if (temp is DBNull)
					{
						continue;
					}
					object owner = reader["OWNER"];
					if (owner is DBNull)
					{
						continue;
					}
					string tmpDBName = temp as string;
					string tmpOwner = owner as string;
					// Same owner.name matching as the table keys. A row for a table outside the
					// set is skipped.
					TableBase tbl = tables[tmpOwner + "." + tmpDBName] as TableBase;
					if (tbl == null)
					{
						continue;	//lost the plot somehow - cant find the right table ..
					}

					//Fill the properties
					tbl.FillStorageParameters(
						reader, 
						IndexOrganizedTableType.None);	//since IOT I wont be able to pass in IndexOrganizedTableType.None
					// Only tables that returned a row are marked. The rest keep Storage false, so
					// their property getters fetch them singly on next access.
					tbl.m_fetchedInformation.Storage = true;
				}
			}
			finally
			{
				if (reader != null)
					reader.Dispose();
				// The bind parameters built for the WHERE clause are disposed even when the query
				// fails.
				Utils.DisposeParamArray(paramArray);
			}
		}

		internal virtual void FillObjectTableSpecificProperties(OracleDataReader reader)
		{
		}

		internal virtual void FillXmlTableSpecificProperties(OracleDataReader reader)
		{
		}

		/// <summary>
		/// Handles one column row. Columns are found by their quoted internal name. A new one is
		/// added with the collection's read-only flag lifted for the call. The flags tell the
		/// caller which tables need extra object or XML attributes.
		/// </summary>
		protected internal void FillTableColumnData(
			OracleDataReader reader, 
			out bool isThereAnyObjectTypeColumn, 
			out bool isThereAnyXmlTypeColumn)
		{
			isThereAnyObjectTypeColumn = false;
			isThereAnyXmlTypeColumn = false;
			//Columns
			object colName = reader["TCCOLUMNNAME"];
			string name = string.Empty;
			string ownerSchema = string.Empty;
			string internalName =   colName as string;
								
			Column column = (Column)m_columns["\"" + internalName  + "\""];
			if (column == null)
			{
				column = new Column((TableBase) this);
				column.InternalName = internalName;
				m_columns.BackupReadOnly();
				m_columns.Add(column);
				m_columns.RestoreReadOnly();
			}
			else
			{
				// The old name and owner are kept before FillColumnProperties so the lookup can be
				// re-keyed afterwards. A new column has neither and skips the re-keying.
				name = column.m_name;
				ownerSchema = column.m_ownerSchema;
			}
			// The column is held NotInDatabase/New while its properties are filled, and set to
			// InDatabase/Database only at the end.
			column.m_state = ObjectState.NotInDatabase;
			column.m_internalState = InternalObjectState.New;
			column.FillColumnProperties(reader);

			//Boldly change the lookup
			if (name.Length != 0 && ownerSchema.Length != 0)
				m_columns.ReplaceInHash(ownerSchema, name, column);

			if (column.DataType.OracleType == DataBaseType.USERDEFINEDTYPE)
			{
				isThereAnyObjectTypeColumn = true;
			}
			else
			{
				// Only reached for non-user-defined columns, so a column is never flagged as both
				// object and XML. XMLTYPE or any type the type utils call XML counts.
				if (column.DataType.OracleType == DataBaseType.XMLTYPE || m_conn.GetTypeUtilsInst().IsXML(column.DataType))
				{
					isThereAnyXmlTypeColumn = true;
				}
			}
			column.m_state = ObjectState.InDatabase;
			column.m_internalState = InternalObjectState.Database;		
		}

		#endregion
		
		#region Accessor Methods
		/// <summary>
		/// Copies the members of the given object to the this instance.
		/// Should be called by the containing class only. Therefore not in 
		/// end-user name space.
		/// </summary>
		/// <param name="src">The source object from which data is cloned.</param>
		internal void CopyTableData(TableBase src, bool cloneConstituents)
		{
			m_tableSpaceName = src.m_tableSpaceName;
			CopyTableViewData(src, cloneConstituents);
		}

		#endregion

		#region Protected Methods
		/// <summary>
		/// Checks whether the object has been dropped from the database
		/// </summary>
		/// <param name="paramlist">Collection of parameters to pass to the select query</param>
		/// <returns>True if the object is not found, false otherwise</returns>
		protected bool ObjectDeletedFromDB(ArrayList paramlist)
		{			
			// paramlist must bind OWNERSCHEMA and NAME. ALL_ALL_TABLES lists relational and object
			// tables alike, so any table kind counts as present.
			string  sqlQuery="SELECT TABLE_NAME FROM ALL_ALL_TABLES \r\n      WHERE OWNER = :OWNERSCHEMA AND TABLE_NAME = :NAME";
			
			//when a table is dropped, its private synonym in the
			//current schema is also dropped. whereas in case of other objects(packages,etc)
			//private synonym needs not be dropped
			//so in that case, we have to check whether the object exists
			OracleDataReader reader = Utils.Execute(
				m_conn,
				sqlQuery,
				paramlist,
				true,
                false,
                null);
			if (reader.Read())
			{
				reader.Dispose();			
				return false;
			}
			reader.Dispose();
			return true;
		}
		#endregion 
		#region Abstract Method Overrides
		protected override void CloneAttributes()
		{
			// Copies only while no snapshot exists, so repeated edits keep the first values.
			// PostRefresh clears it again.
			if (m_dbAttributes == null)
			{
				m_dbAttributes = new StorageClause();
				m_dbAttributes.Copy(m_currAttributes);
			}
		}
		#endregion
		
		#region Internal Methods

		/// <summary>
		/// finds a tablespace by name
		/// </summary>
		/// <param name="tableSpaceName">the user defined name of the tablespace</param>
		/// <returns>a reference of TableSpace if tablespace is found, else null</returns>
		internal TableSpace FindTableSpace(string tableSpaceName)
		{	 
			// The table's parent's parent must be the Connection. Names are compared after
			// formatting with PreserveCase, so lookup case follows that setting.
			TableSpaceCollection tablespaceColl = ((Connection)m_parent.m_parent).GetTableSpaces( false);
			foreach(TableSpace tblspace in tablespaceColl)
			{
				if (tblspace.Name == Utils.DBFormattedString(tableSpaceName, m_conn.PreserveCase))
					return tblspace;

			}//foreach

			return null;
		}

		/// <summary>
		/// This method fetches the storage parameters for the table from the Database.
		/// </summary>
		/// <remarks>Conditions: -
		/// 1. Database contains a table
		/// 2. Objects parent schema is instantiated
		/// 3. calling user has plenty of privileges to access the stuff</remarks>
		internal void FetchStorageParameters(ArrayList paramlist, bool refreshData)
		{
			// Nothing to fetch for a table not yet created.
			if (m_state == ObjectState.NotInDatabase)
				return;
			// refreshData forces a new read even when storage was already fetched.
			if (m_fetchedInformation.Storage == false || refreshData == true)
			{
				bool paramlistcreated = false;
				if ( paramlist == null )
				{
					paramlist = new ArrayList();
					paramlist.Add(new OracleParameter("NAME",OracleDbType.Varchar2, m_name, ParameterDirection.Input));
					paramlist.Add(new OracleParameter("OWNERSCHEMA",OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input));
					paramlistcreated = true;
				}
				string cmdText;
				if (IOTType == IndexOrganizedTableType.IOT)
				{
					cmdText = TableSqlList.GetTableStorageQueryForIOTTablespace(false);
				}
				else
				{
					cmdText = TableSqlList.GetTableStorageQuery(m_conn.DBVersion,false);
				}
				OracleDataReader reader = Utils.Execute(
					m_conn,
					cmdText,
					paramlist,
					true,
                    false,
                    null);
				try
				{
					while (reader.Read())
					{
						// Every row goes to the main clause, so with several rows the last one
						// wins.
						FillStorageParameters(reader, IndexOrganizedTableType.None);
					}
				}
				finally
				{
					if ( reader != null )
						reader.Dispose();
					// Only parameters created here are removed and disposed. A caller's list is
					// left intact.
					if ( paramlistcreated )
					{
						for ( int i = paramlist.Count-1 ; i >= 0 ; i-- )
						{
							OracleParameter param = paramlist[i] as OracleParameter;
							paramlist.RemoveAt(i);
							param.Dispose();
						}
					}
				}
				m_fetchedInformation.Storage = true;
			}
		}

		/// <summary>
		/// Fills one storage row into the main clause, or into the overflow clause when iotType is
		/// IOTOverflow. Only the main clause also reads the tablespace name. State is held at
		/// NotInDatabase/New while filling and set to InDatabase/Database only at the end.
		/// </summary>
		protected void FillStorageParameters(OracleDataReader reader, IndexOrganizedTableType iotType)
		{
			m_state = ObjectState.NotInDatabase;
			m_internalState = InternalObjectState.New;
			StorageClause clause;
			if (iotType == IndexOrganizedTableType.IOTOverflow)
			{
				clause = m_overflowTabAttributes;
			}
			else
			{
				clause = m_currAttributes;
				ReadTableSpaceName(reader);
			}

			//PCTUSED does not apply to an IOT on a indexed_only table
			//Buffer pools apply to IOT as well
			//Logging apply to IOT as well
			//PCTFREE applies to IOT as well
			//INI_TRANS and MAX_TRANS applies to IOT as well
			object temp = reader["BUFFER_POOL"];
			if (!(temp is DBNull))
			{
				clause.m_bufferPool = Utils.GetBufferPool(temp as string);
				// An unrecognised BUFFER_POOL value is reported as an internal error rather than
				// stored.
				if (clause.m_bufferPool == (BufferPool)Utils.ENTRY_NOT_FOUND)
				{
					throw new OmoException(
						ErrRes.OMO_INTERNAL_ERR);
				}
			}
			
			temp = reader["LOGGING"];
			if (!(temp is DBNull))
			{
				string logText = temp as string;
				// LOGGING must be exactly YES or NO, and anything else raises an internal error. A
				// null leaves the current setting.
				if (logText == "YES")
				{
					clause.m_physicalAttrs.Logging = true;
				}
				else if (logText == "NO")
				{
					clause.m_physicalAttrs.Logging = false;
				}
				else
				{
					throw new OmoException(
						ErrRes.OMO_INTERNAL_ERR);
				}
			}

			OracleDecimal temp4;
			int ord = reader.GetOrdinal("PCT_FREE");
			// GetOracleValue gives an OracleDecimal for these NUMBER columns, so a database NULL
			// shows as IsNull rather than DBNull. Every null numeric value below is stored as -1.
			temp = reader.GetOracleValue(ord);
			temp4 = (OracleDecimal) temp;
			if (!temp4.IsNull)
			{
				clause.m_percentFree = temp4;
			}
			else
			{
				clause.m_percentFree = -1;
			}

			// PCT_USED is read for non-IOT tables and for the overflow segment only. For the top
			// segment of an IOT the previous value is kept.
			if (IOTType == IndexOrganizedTableType.None || iotType == IndexOrganizedTableType.IOTOverflow)
			{
				ord = reader.GetOrdinal("PCT_USED");
				temp = reader.GetOracleValue(ord);
				temp4 = (OracleDecimal) temp;
				if (!temp4.IsNull)
				{
					clause.m_percentUsed = temp4;
				}
				else
				{
					clause.m_percentUsed = -1;
				}
			}
			
			//INI_TRANS AND MAX_TRANS apply to IOT as well
			ord= reader.GetOrdinal("INI_TRANS");
			temp = reader.GetOracleValue(ord);
			temp4 = (OracleDecimal) temp;
			if (!temp4.IsNull)
			{
				clause.m_initialTransactions = temp4;
			}
			else
			{
				clause.m_initialTransactions = -1;
			}

			ord= reader.GetOrdinal("MAX_TRANS");
			temp = reader.GetOracleValue(ord);
			temp4 = (OracleDecimal) temp;
			if (!temp4.IsNull)
			{
				clause.m_maxTransactions = temp4;
			}
			else
			{
				clause.m_maxTransactions = -1;
			}

			//Freelist
			ord = reader.GetOrdinal("FREELISTS");
			temp = reader.GetOracleValue(ord);
			temp4 = (OracleDecimal) temp;
			if (!temp4.IsNull)
			{
				clause.m_freeLists = temp4;
			}
			else
			{
				clause.m_freeLists = -1;
			}

			ord = reader.GetOrdinal("FREELIST_GROUPS");
			temp = reader.GetOracleValue(ord);
			temp4 = (OracleDecimal) temp;
			if (!temp4.IsNull)
			{
				clause.m_freeListGroups = temp4;
			}
			else
			{
				clause.m_freeListGroups = -1;
			}

			ord = reader.GetOrdinal("INITIAL_EXTENT");
			temp = reader.GetOracleValue(ord);
			// Dictionary extent sizes are taken as bytes, so the unit is set before the value. A
			// value of 65536 is kept as 65536 Bytes, not converted.
			clause.m_physicalAttrs.InitialExtentUnit = MemoryUnit.Bytes;
			temp4 = (OracleDecimal) temp;
			if (!temp4.IsNull)
			{
				clause.m_physicalAttrs.InitialExtent = temp4;
			}
			else
			{
				clause.m_physicalAttrs.InitialExtent = -1;
			}
			
			ord = reader.GetOrdinal("NEXT_EXTENT");
			temp = reader.GetOracleValue(ord);
			clause.m_physicalAttrs.NextExtentUnit = MemoryUnit.Bytes;
			temp4 = (OracleDecimal) temp;
			if (!temp4.IsNull)
			{
				clause.m_physicalAttrs.NextExtent = temp4;
			}
			else
			{
				clause.m_physicalAttrs.NextExtent = -1;
			}
			
			ord = reader.GetOrdinal("MIN_EXTENTS");
			temp = reader.GetOracleValue(ord);
			temp4 = (OracleDecimal) temp;
			if (!temp4.IsNull)
			{
				clause.m_physicalAttrs.MinimumExtents = temp4;
			}
			else
			{
				clause.m_physicalAttrs.MinimumExtents = -1;
			}
			
			ord = reader.GetOrdinal("MAX_EXTENTS");
			temp = reader.GetOracleValue(ord);
			temp4 = (OracleDecimal) temp;
			if (!temp4.IsNull)
			{
				clause.m_physicalAttrs.MaximumExtents = temp4;
			}
			else
			{
				clause.m_physicalAttrs.MaximumExtents = -1;
			}
			
			ord = reader.GetOrdinal("PCT_INCREASE");
			temp = reader.GetOracleValue(ord);
			temp4 = (OracleDecimal) temp;
			if (!temp4.IsNull)
			{
				clause.m_physicalAttrs.PercentIncrease = temp4;
			}
			else
			{
				clause.m_physicalAttrs.PercentIncrease = -1;
			}
			m_state = ObjectState.InDatabase;
			m_internalState = InternalObjectState.Database;
		}

		protected override void ReadSpecificBasicProperties(OracleDataReader reader)
		{
			//SOME POINTS!
			//IOT_TYPE is either NULL or IOT or IOT_OVERFLOW or IOT_MAPPING.
			object temp = reader["IOT_TYPE"];
			if (!(temp is DBNull))
			{
				IndexOrganizedTableType typeIOT = Utils.GetIOTType((string) temp);
				// An unrecognised IOT_TYPE is treated like null, and the table is handled as
				// non-IOT.
				if (typeIOT != (IndexOrganizedTableType) Utils.ENTRY_NOT_FOUND)
				{
					m_IOTType = typeIOT;
				}
				else
				{
					m_IOTType = IndexOrganizedTableType.None; 
				}
			}
			else
			{
				m_IOTType = IndexOrganizedTableType.None;
			}
		}

		internal void ReadTableSpaceName( OracleDataReader reader)
		{
			//Table Space
			object temp = reader["TABLESPACE_NAME"];
			if (!(temp is DBNull))
			{
				m_tableSpaceName = (string) temp;
			}
			else
			{
				m_tableSpaceName = string.Empty;
			}

			// Marked fetched even when the column was null, so the getter does not query again for
			// a table without a tablespace.
			m_fetchedInformation.TableSpace = true;
		}
		#endregion 

		#region Private Methods

		private void ContainedObjectAltered()
		{
			// Changes made before creation need no tracking against database values.
			if (m_state == ObjectState.InDatabase)
			{
				  SaveDBAttributes(InternalObjectState.Modified);
			}
		}
		#endregion

		#region Property registration for properly handling changes
		internal override void RegisterForChanges()
		{
			m_currAttributes.m_physicalAttrs.RegisterDelegate(new ObjectAltered(this.ContainedObjectAltered));
		}
		internal override void UnregisterForChanges()
		{
			m_currAttributes.m_physicalAttrs.UnRegisterDelegate();
		}
		#endregion
 		

		#region Accessor Methods 
		internal StorageClause GetCurrentAttributes()
		{
			return m_currAttributes;
		}

		internal StorageClause GetOriginalAttributes()
		{
			return m_dbAttributes;
		}
		#endregion

		#region Static methods
		internal static StorageClauseSQLGenerator GetStorageClauseSQLGenerator()
		{
			return TableBase.m_storageClauseSQLGenerator;
		}
		#endregion 

		/// <summary>
		/// Clean up methods.
		/// </summary>
		internal override void PostRefresh()
		{
			//Regardless of state tell configuration objects to start tracking changes
			if (m_columns != null)
			foreach(Column constraint in m_columns)
			{
				constraint.RegisterForChanges();
			}
			// Cleared so CloneAttributes can take a fresh copy of the refreshed values on the next
			// change.
			m_dbAttributes = null;	

		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Creates the table in the database.
		/// </summary>
		/// <remarks>
		/// Conditions: - the table object is not in database. 
		/// It has associated row and is not named NULL</remarks>
		public virtual void Create( bool appendSchemaName)
		{
			if (m_state == ObjectState.InDatabase)
				throw new InvalidOperationException();

			if (!m_parent.m_isInitialized)
				throw new OmoException(
					ErrRes.PARENT_NOT_INITIALIZED, 
					new string[] {m_parent.InternalName});
			
			// Only relational tables are required to have at least one column here.
			if(this is RelationalTable)
			{
				//no tables with no columns can be created
				if (m_columns == null || m_columns.Count < 1)
				{
					throw new OmoException(
						ErrRes.TABLE_WITH_NO_COL,
						new string[] {Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true)});
				}
			}
			try
			{
				ArrayList alterSqlColl, createSQL;
				alterSqlColl = null;
				//Create now always requires a second step - Since mostly we have to set up buffer pools in each storage clause
				createSQL = TableViewBase.m_tableSQLGenerator.GetCreateSQLs(this, out alterSqlColl, true, appendSchemaName );

				// i counts every entry, including skipped empty ones, so alterSqlColl[i] stays
				// aligned with createSQL at the same index.
				int i = -1;
				foreach(object obj in createSQL)
				{
					i++;
					string inStr = obj as string;
					if (inStr == null || inStr.Length == 0)
					{
						continue;	//can that happen ?
					}
					Utils.ExecuteNonQuery(m_conn, inStr	, null, false);
					ArrayList element = alterSqlColl[i] as ArrayList;
					SetElementStates(element);
				}					

				//AND CHANGE WHATEVER NEEDS CHANGING
				RefreshColumnExpressionsOfIndexes(alterSqlColl);
				//touching the property makes sure the constraints are fetched
				object constraints = Constraints;
				m_fetchedInformation.Columns = true;
				m_fetchedInformation.Constraints = true;
			}
			catch (OracleException oraEx)
			{
				throw new OmoException(oraEx);
			}
		}
		
		/// <summary>
		/// Truncates all the records in the database.
		/// </summary>
		public virtual void TruncateData(bool appendSchemaName)
		{
			// Requires a table that exists and is initialized. This path passes checkRequired
			// true, while the public GetTruncateSQL passes false.
			if (m_state == ObjectState.NotInDatabase || m_isInitialized == false)
				throw new InvalidOperationException();

			if (!m_parent.m_isInitialized)
				throw new OmoException(
					ErrRes.PARENT_NOT_INITIALIZED, 
					new string[] {m_parent.InternalName});
			
			try
			{
				Utils.ExecuteNonQuery(m_conn, 
					GetTruncateSQL(true, appendSchemaName), null, false);
			}
			catch (OracleException oraEx)
			{
				throw new OmoException(oraEx);
			}
					
		}

		/// <summary>
		/// returns the truncate statement as string
		/// This method is exposed to the user
		/// </summary>
		/// <returns>the truncate sql text</returns>
		public string  GetTruncateSQL(bool appendSchamaName)
		{
			return GetTruncateSQL(false, appendSchamaName);
		}	

		/// <summary>
		/// This method returns the truncate sql text
		/// </summary>
		/// <param name="checkRequired">If true, this method makes sure that an
		/// ALTER or a TRUNCATE will be returned only if necessary.
		/// Used while creating the object and fot direct calls (no checks required)</param>
		private string GetTruncateSQL(bool checkRequired, bool appendSchemaName)
		{
			return TableViewBase.m_tableSQLGenerator.GetTruncateSQL(this, checkRequired, appendSchemaName);
		}
		#endregion

		#region Abstract Method Implementations
		protected override void FetchStorageInfo(ArrayList paramList, bool refresh)
		{
			FetchStorageParameters(paramList, refresh);
		}
		protected override void RefreshYourCollections(ArrayList paramlist, bool fetchAll)
		{
			InstantiateCollections(RequiredCollection.All );
			GetCollectionsFromDB(RequiredCollection.All, paramlist);
		}
		protected override void FetchBasicPropertiesTableView()
		{
			OracleCommand cmd = null;
			OracleDataReader reader = null;
			//Theory is lets fetch the tableOwner and tableName also, so that if any exception occurs while 
			//fetching these info - we will comeout to the containing exception handlers!
			try
			{
				// Three possible conditions:
				// 1. Name NULL and associated row = sentinel value(NotInDatabase) 
				// 		-> Thorw exception, state mismatch
				// 2. Name = Value, and not NULL , and associated row = sentinel value(NotInDatabase)
				// 		-> Cant have a name for a non existent object
				// 3. Name not NULL, and associated row not NULL, and valid - this is the instantiate object state, try finding the object by 
				// 		QUERYING THE m_name and m_ownerSchema

				cmd = new OracleCommand();
				cmd.Connection = m_conn.GetConnection();
				cmd.CommandType = CommandType.Text;
				//Same query no matter whether relational or XML or whatever
				string cmdText;
				// Above 9.2 the DROPPED='NO' filter is added so tables marked dropped are not
				// matched. Older releases run the same query without it. Both keep only non-nested
				// tables and IOT top segments, never overflow or mapping segments.
				if (m_conn.DBVersion > DatabaseVersion.Ora9iR2)
				{
					//I want to fatch all the information
					//including IOT type and table type on 9i and above
					cmdText = string.Format(@"SELECT  SELTAB.TABLE_NAME,
        SELTAB.OWNER,
        SELTAB.TABLE_TYPE,
        SELTAB.TABLESPACE_NAME,
        SELTAB.IOT_TYPE
FROM    ALL_ALL_TABLES SELTAB
WHERE   TABLE_NAME = :NAME
AND     OWNER = :OWNERSCHEMA
AND     NESTED ='NO'
AND     DROPPED='NO'
AND    (IOT_TYPE IS NULL OR IOT_TYPE='IOT')");
			
				}
				else
				{
					cmdText = string.Format(@"SELECT  SELTAB.TABLE_NAME,
        SELTAB.OWNER,
        SELTAB.TABLE_TYPE,
        SELTAB.TABLESPACE_NAME,
        SELTAB.IOT_TYPE
FROM    ALL_ALL_TABLES SELTAB
WHERE   TABLE_NAME = :NAME
AND     OWNER = :OWNERSCHEMA
AND     NESTED ='NO'
AND    (IOT_TYPE IS NULL OR IOT_TYPE='IOT')");
				}
				
				cmd.CommandText = cmdText;
				ArrayList paramlist = new ArrayList();
				paramlist.Add(new OracleParameter("NAME",OracleDbType.Varchar2, m_name, ParameterDirection.Input));
				paramlist.Add(new OracleParameter("OWNERSCHEMA",OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input));

				reader = Utils.Execute(
					m_conn,
					cmdText,
					paramlist,
					true,
                    false,
                    null);
				
				// bFound true means the table was not matched. It starts true and is cleared by
				// any row read. The checks below set it back to true when the row's TABLE_TYPE
				// does not fit this class. A true value ends in HandleBackendObjectDeletion.
				bool bFound = true;
				while (reader.Read())
				{
					bFound = false;//Means that the object has been found in the db if at least one row is read
					//since the tablename, ownername, and nonnull cols are identifiers of the table
					//we will not write code for them here - just shows that we are committed to them !
					SetObjectStateInitialized(false);

					object temp = reader["TABLE_TYPE"];
					ReadTableSpaceName(reader);
					//call the virutal which will read any type specific information
					ReadBasicProperties(reader);


					//BE OPEN MINDED, WE MIGHT HAVE GOT A XML TABLE - CANT FIND IT -
					//BUT WE MIGHT ALSO HAVE GOT A NON XML TABLE - WE ARENT SURE
					//THEN WHATS THE POINT IN GETTING THE XML  STUFF RIGHT AWAY - DO ANY DB HOP ONLY WHEN IT IS KNOWN
					if (temp is DBNull)
					{
						// A null TABLE_TYPE marks a relational table, so an XMLTable or
						// ObjectTable instance treats the row as not found.
						if (this is XMLTable || this is ObjectTable)
						{
							bFound = true;
						}
					}
					else
					{
						// A non-null TABLE_TYPE names the row type of an object or XML table, so a
						// RelationalTable instance treats the row as not found.
						if (this is RelationalTable)
						{
							bFound = true;
						}
					}
					// Marked initialized again only after the tablespace and type-specific
					// properties of the row have been read.
					SetObjectStateInitialized(true);
				}
				reader.Close();
				reader.Dispose();
				reader = null;
				cmd.Parameters.Clear();

				//Object not found - so dont call it initialised - push it to this
				if (bFound == true)
				{
					// Runs before the XML and object lookups below, which can call it again if
					// their own rows are missing.
					HandleBackendObjectDeletion(true, true);
				}

				if (this is XMLTable)
				{
					string sqlQuerystr = @"SELECT TAB.XMLSCHEMA, 
      TAB.ELEMENT_NAME, 
      TAB.STORAGE_TYPE,
      OBJ.OBJECT_ID_TYPE
      FROM ALL_OBJECT_TABLES OBJ, ALL_XML_TABLES TAB
      WHERE TAB.OWNER = :OWNERSCHEMA 
      AND TAB.TABLE_NAME = :NAME
      AND TAB.OWNER = OBJ.OWNER
      AND TAB.TABLE_NAME = OBJ.TABLE_NAME";
				
					//Since we might have fallen through the net - we still might have an XML Table
					OracleDataReader readerXmlTable = Utils.Execute(
						m_conn, 
						sqlQuerystr,
						paramlist,
						true,
                        false,
                        null);
					// No row in ALL_XML_TABLES for this owner and name is handled as the table
					// having been dropped.
					if (readerXmlTable.Read())
					{
						FillXmlTableSpecificProperties(readerXmlTable);
					}
					else
					{
						readerXmlTable.Close();
						readerXmlTable.Dispose();
						HandleBackendObjectDeletion(true, true);
					}
					readerXmlTable.Close();
					readerXmlTable.Dispose();
					cmd.Parameters.Clear();
				}

				if (this is ObjectTable)
				{
					string sqlQuerystr = @"SELECT TAB.OBJECT_ID_TYPE, 
      TAB.TABLE_TYPE, 
      TAB.TABLE_TYPE_OWNER
      FROM ALL_OBJECT_TABLES TAB
      WHERE TAB.OWNER = :OWNERSCHEMA 
      AND TAB.TABLE_NAME = :NAME";
				
					//Since we might have fallen through the net - we still might have an Object Table
					OracleDataReader readerObjTable = Utils.Execute(
						m_conn, 
						sqlQuerystr,
						paramlist,
						true,
                        false,
                        null);
					// No row in ALL_OBJECT_TABLES for this owner and name is handled as the table
					// having been dropped.
					if (readerObjTable.Read())
					{
						FillObjectTableSpecificProperties(readerObjTable);
					}
					else
					{
						readerObjTable.Close();
						readerObjTable.Dispose();
						HandleBackendObjectDeletion(true, true);
					}
					readerObjTable.Close();
					readerObjTable.Dispose();
					cmd.Parameters.Clear();
				}
			} // try			
			catch (OracleException oraEx)
			{
				throw new OmoException(oraEx);
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				if (cmd != null)
				{
					cmd.Dispose();
				}
			}
		}		
		#endregion
	}//End of class
}//End of namespace
