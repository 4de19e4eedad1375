using System;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{	 
	 /// <summary>
	 /// Provides object table information for an Oracle database.
	 /// </summary>
	 /// 
	 public class ObjectTable : TableBase 
	 {
		private TableOIDType m_objectIdentifier = TableOIDType.SystemGenerated;
		private string m_objectType = string.Empty;
		private string m_dataTypeOwner = string.Empty;
		private bool m_substituteAtAllLevels;

		public TableOIDType ObjectIdentifier
		{
			get
			{
				return m_objectIdentifier;
			}
			set
			{
				// Changes are refused only while the object is in the database but not yet loaded.
				// After loading, or for objects not in the database, any value is accepted.
				if(!m_isInitialized && ObjectState.InDatabase == m_state)
				{
					throw new InvalidOperationException();
				}
				m_objectIdentifier = value;
			}
		}

		public string ObjectType
		{
			get 
			{
				return m_objectType;
			}
			set
			{
				if(!m_isInitialized && ObjectState.InDatabase == m_state)
				{
					throw new InvalidOperationException();
				}
				// Null or empty is rejected here, whereas DataTypeOwner turns null into an empty
				// string.
				if(value == null || value.Length == 0)
				{
					throw new ArgumentException();
				}
				// Stored without quotes; InternalObjectType adds them. A stored EMP_T is returned
				// as "EMP_T" in double quotes.
				m_objectType = OmoObject.DBFormattedString(value, m_conn.PreserveCase);
			}
		}

		internal string InternalObjectType
		{
			get
			{
				if(m_objectType == null || m_objectType.Length == 0)
				{
					return string.Empty;
				}
				else 
				{
					return "\"" + m_objectType + "\"";
				}
			}
		}

		public string DataTypeOwner
		{
			get 
			{
				return m_dataTypeOwner;
			}
			set
			{
				// Unlike the other setters, this one refuses every change once the object is in
				// the database, loaded or not.
				if(ObjectState.InDatabase == m_state)
				{
					throw new InvalidOperationException();
				}
				if(value == null)
				{
					m_dataTypeOwner = string.Empty;
				}
				else 
				{
					m_dataTypeOwner = OmoObject.DBFormattedString(value, m_conn.PreserveCase);
				}
			}
		}

		internal string InternalDataTypeOwner
		{
			get
			{
				if(m_dataTypeOwner == null || m_dataTypeOwner.Length == 0)
				{
					return string.Empty;
				}
				else
				{
					return "\"" + m_dataTypeOwner + "\"";
				}
			}
		}

		public bool SubstituteAtAllLevels
		{
			get
			{
				if((!m_isInitialized) && (ObjectState.InDatabase == m_state))
				{					
					throw new InvalidOperationException();
				}
				// Both accessors throw for ORA90 and earlier. The getter checks the load state
				// first and the setter checks the version first, so the same object can raise a
				// different exception in each.
				if(m_conn.DBVersion <= DatabaseVersion.Ora9iR1)
				{
					throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
				}
				return m_substituteAtAllLevels;				
			}
			set
			{	
				if(m_conn.DBVersion <= DatabaseVersion.Ora9iR1)
				{
					throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
				}
				if((!m_isInitialized) && (ObjectState.InDatabase == m_state))
				{					
					throw new InvalidOperationException();
				}
				m_substituteAtAllLevels = value;
			}
		}

		#region CONSTRUCTORS / INITIALIZERS

		/// <summary>
		/// Constructs an ObjectTable object.
		/// </summary>
		/// <param name="schema"> The schema to use for the object table object.</param>
		public ObjectTable(Schema schema) : base(schema, TypeOfDatabaseObject.ObjectTable)
		{ 
			m_tabVweTyp = Type.ObjectType;
			// Callers cannot edit the column collection of an object table.
			m_columns.ReadOnly = true;
		}

		/// <summary>
		/// ReInitializes an ObjectTable object.
		/// </summary>
		internal override void ReInitialize()
		{
			base.ReInitialize();
		}

		/// <summary>
		/// Gets the data for column information properties from
		/// the database and calls FillTableColumnData method to
		/// update the column list.
		/// Internal Use Only.
		/// </summary>
		/// <param name="refresh"> If true program will load 
		/// the properties only which are not populated; else the
		/// whole object will be refreshed.</param>
		/// <param name="paramlist"> List of parameters for the query.</param>
		/// <param name="orderBy"> Query ordering.</param>
		/// <param name="isThereAnyObjCol"> Does the table have any column
		/// of type ObjectTable or XMLType? </param>
		/// <param name="isThereAnyXMLCol"> Does the table have any column
		/// of type XMLType?</param>
		internal override void GetFromDB(bool refresh, ArrayList paramlist, 
			string orderBy, out bool isThereAnyObjCol, 
			out bool isThereAnyXMLCol)
		{
			OracleDataReader reader = null;

			#region USER_TAB_COLUMNS or ALL_TAB_COLUMNS
			// User_Tab_Columns virtual table was modified in 9.2 so that DATA_PRECISION 
			// and DATA_SCALE became NUMBER types.
			System.String sql = null;
			if(m_conn.DBVersion > DatabaseVersion.Ora8i)
			{
				sql =		
					"SELECT COLUMN_NAME AS TCCOLUMNNAME, " +
					"DATA_TYPE_MOD AS TCDATATYPEMOD, " +
					"DATA_TYPE AS TCDATATYPE, " +
					"DATA_TYPE_OWNER AS TCDATATYPEOWNER, " +
					"DATA_LENGTH AS TCDATALENGTH, " +
					"DATA_PRECISION AS TCDATAPRECISION, " +
					"DATA_SCALE AS TCDATASCALE, " +
					"NULLABLE AS TCISNULLABLE, " +
					"DATA_DEFAULT AS TCDEFAULTVALUE, " +
					"CHAR_USED AS TCCHARUSED, " +
					"CHAR_LENGTH AS TCCHARLENGTH, " +
					"COLUMN_ID AS TCCOLUMNID " +
					"FROM ALL_TAB_COLUMNS" +
					"\r\nWHERE OWNER = :OWNERSCHEMA AND " +
					"TABLE_NAME = :NAME";
			}
			else 
			{
				// This branch returns NULL for CHAR_USED and CHAR_LENGTH, so both queries expose
				// the same aliases and FillTableColumnData can read either result.
				sql = "SELECT COLS.COLUMN_NAME AS TCCOLUMNNAME, " +
					"COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, " +
					"COLS.DATA_TYPE AS TCDATATYPE, " +
					"COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, " +
					"COLS.DATA_LENGTH AS TCDATALENGTH, " +
					"COLS.DATA_PRECISION AS TCDATAPRECISION, " +
					"COLS.DATA_SCALE AS TCDATASCALE, " +
					"COLS.NULLABLE AS TCISNULLABLE, " +
					"COLS.DATA_DEFAULT AS TCDEFAULTVALUE, " +
					"NULL AS TCCHARUSED, " +
					"NULL AS TCCHARLENGTH, " +
					"COLS.COLUMN_ID AS TCCOLUMNID " +
					"FROM ALL_TAB_COLUMNS COLS" +
					"\r\nWHERE COLS.OWNER = :OWNERSCHEMA AND " +
					"COLS.TABLE_NAME = :NAME" +
					"\r\nORDER BY COLS.COLUMN_ID";
			}
			#endregion USER_TAB_COLUMNS

			// Set INTERNAL_STATE of all the columns to DROPPED
			m_columns.ChangeInternalStateAllObjects(InternalObjectState.Dropped);

			// Any column still marked Dropped after the read loop is removed below. The marking
			// must therefore happen before the reader is consumed.
			reader = Utils.Execute(m_conn, sql, paramlist, true);
		
			isThereAnyObjCol = false;
			isThereAnyXMLCol = false;
			// Counts rows only to detect an empty result.
			int i = 0;
			while (reader.Read())
			{
				i++;
				bool isObjColPresent = false;
				bool isXMLColumn = false;
				FillTableColumnData(reader, out isObjColPresent, out isXMLColumn);
				isThereAnyObjCol |= isObjColPresent;
				isThereAnyXMLCol |= isXMLColumn;
			}
			reader.Dispose();
			
			// If there are no rows returned, it means that the
			// underlying backend object has been deleted or 
			// this is a newly constructed object.
			if(i == 0)
			{
				HandleBackendObjectDeletion(true, true);
			}
			else 
			{
				// Remove the unaltered objects from the collection.
				m_columns.RemoveObjects(InternalObjectState.Dropped, true);
				isThereAnyObjCol = true;
			}
		}

		internal override void FillObjectTableSpecificProperties(OracleDataReader reader)
		{
			// First set properties specific to ObjectTable for Oracle9i
			object tmp = reader["OBJECT_ID_TYPE"];
			if(!(tmp is DBNull))
			{
				// DBNull maps to SystemGenerated; any string other than "SYSTEM GENERATED" maps to
				// PrimaryKey.
				m_objectIdentifier = (((string)tmp) == "SYSTEM GENERATED")? 
					TableOIDType.SystemGenerated: TableOIDType.UserDefined;
			}
			else 
			{
				m_objectIdentifier = TableOIDType.SystemGenerated;
			}
            
			tmp = reader["TABLE_TYPE"];
			if(!(tmp is DBNull))
			{
				// Stored as read from the catalogue, without the DBFormattedString step the setter
				// applies.
				m_objectType = (string)tmp;
			}
			else 
			{
				m_objectType = string.Empty;
			}

			tmp = reader["TABLE_TYPE_OWNER"];
			if(!(tmp is DBNull))
			{
				m_dataTypeOwner = (string)tmp;
			}
			else 
			{
				m_dataTypeOwner = string.Empty;
			}
		}
		#endregion CONSTRUCTORS / INITIALIZERS

		#region INTERNAL METHODS

		// This method creates a deep copy of the given TableViewBase object and
		// returns it.
		//
		// The table constraints are not cloned.
		//
		internal override TableViewBase Clone()
		{
			// The clone gets the same parent schema and copies the object-table fields directly,
			// bypassing the setter guards.
			ObjectTable clonedObj = new ObjectTable(m_parent as Schema);
			clonedObj.CopyTableData(this, true);
			clonedObj.m_objectIdentifier = m_objectIdentifier;
			clonedObj.m_objectType = m_objectType;
			clonedObj.m_dataTypeOwner = m_dataTypeOwner;
			clonedObj.m_substituteAtAllLevels = m_substituteAtAllLevels;
			return clonedObj; 
		}
		    
		internal override void Copy(TableViewBase src)
		{
			CopyTableData(src as TableBase, false);
			// src must be an ObjectTable; otherwise objSrc is null and the next line throws.
			ObjectTable objSrc = src as ObjectTable;
			m_objectIdentifier = objSrc.m_objectIdentifier;
			m_objectType = objSrc.m_objectType;
			m_dataTypeOwner = objSrc.m_dataTypeOwner;
			m_substituteAtAllLevels = objSrc.m_substituteAtAllLevels;
		}

		internal static bool BatchUpdate(Hashtable tables, Connection con, bool refresh)
		{
			return true;
		}

		#endregion INTERNAL METHODS
	 }
}
