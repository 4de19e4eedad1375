/*
 * Represents an Oracle object view and loads it from the data dictionary. On top of the common
 * view data kept by ViewBase, it holds the view type, the view type's owner, the superview and the
 * object identifier text. GetFromDB runs one of four queries, picked by refresh and by whether the
 * server is newer than Ora8i. It passes column rows to FillViewColumnData and, on refresh,
 * constraint rows to PopulateViewOptions. FillAnySpecificViewInfo and FillOIDInfo read the
 * view-specific columns from a reader, and Clone and Copy carry those fields along with the
 * ViewBase data.
 */
using System;
using System.Collections;
using System.Data;

using Oracle.DataAccess.Client;


namespace Oracle.Management.Omo
{
	/// <summary>
	/// ObjectView dabatase Object.
	/// </summary>
	public class ObjectView : ViewBase
	{
		/// <summary>
		/// Type name of the type that is the root of the new object view hierarchy
		/// </summary>
		/// <value>
		///	<para>
		/// String value indicating the view type name
		///	</para>
		/// </value>
		public string ViewType
		{
			get
			{
				return m_viewType;
			}
				
			set
			{
				// Edits are refused while the object's state is InDatabase and its properties have
				// not been initialized yet. New objects and initialized ones pass this check.
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}

				// Null is stored as an empty string, so the field is never null after a set.
				if(value == null)
				{
					value = string.Empty;
				}

				// The value goes through DBFormattedString with the connection's PreserveCase flag
				// before it is stored, so the stored form depends on that connection setting.
				m_viewType = DBFormattedString(value,m_conn.PreserveCase);
			}
		}

		internal string InternalViewType
		{
			get
			{
				// Returns the type name wrapped in double quotes as a quoted identifier. Example:
				// a stored EMP_T gives "EMP_T", while an empty or null type gives an empty string
				// rather than a pair of quote marks.
				if(m_viewType == null || m_viewType.Length == 0)
				{
					return string.Empty;
				}
				
				return "\"" + m_viewType + "\"";
			}
		}

		/// <summary>
		/// Type name of the type that is the super type of this view hierarchy.
		/// </summary>
		/// <value>
		///	<para>
		/// String value indicating the supertype name.
		///	</para>
		/// </value>
		public string SuperView
		{
			get
			{
				// Superview names are handled only on servers newer than Ora8i. On Ora8i or older,
				// both the getter and the setter throw OmoException with
				// NOT_SUPPORTED_IN_THIS_VERSION instead of using the empty default.
				if(m_conn.DBVersion > DatabaseVersion.Ora8i)
				{
					return m_superView;
				}
				
				throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
			}
				
			set
			{
				if(m_conn.DBVersion > DatabaseVersion.Ora8i)
				{
					if(!m_isInitialized && m_state == ObjectState.InDatabase)
					{
						throw new InvalidOperationException();
					}

					if(value == null)
					{
						value = string.Empty;
					}

					// Calls Utils.DBFormattedString directly, with the same PreserveCase flag as
					// the other name setters.
					m_superView = 
						Utils.DBFormattedString(value,m_conn.PreserveCase);
				}
				else
				{
					throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
				}
			}
		}

		internal string InternalSuperView
		{
			get
			{
				// Same quoting rule as InternalViewType: empty gives empty, anything else is
				// wrapped in double quotes.
				if(m_superView == null || m_superView.Length == 0)
				{
					return string.Empty;
				}
				
				return "\"" + m_superView + "\"";
			}
		}

		/// <summary>
		/// Owner schema of the type indicating the root
		/// of the new object view hierarchy
		/// </summary>
		/// <value>
		///	<para>
		/// String value indicating the view type owner.
		///	</para>
		/// </value>
		public string ViewTypeOwner
		{
			get
			{
				return m_viewTypeOwner;
			}
				
			set
			{
				// Same guard and null handling as the ViewType setter.
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}

				if(value == null)
				{
					value = string.Empty;
				}

				m_viewTypeOwner = DBFormattedString(value,m_conn.PreserveCase);
			}
		}

		internal string InternalViewTypeOwner
		{
			get
			{
				// Same quoting rule as InternalViewType.
				if(m_viewTypeOwner == null || m_viewTypeOwner.Length == 0)
				{
					return string.Empty;
				}
				
				return "\"" + m_viewTypeOwner + "\"";
			}
		}

		/// <summary>
		/// Object Identifier
		/// </summary>
		/// <value>
		/// <para>
		/// The Object Identifier is that part of the object reference that
		/// ensures uniqness amongst all other objects of the same type.
		/// It works as a system generated primary key, used within
		/// REFs to refer to rows of object view
		/// </para>
		/// </value>
		public string ObjectIdentifier
		{
			get
			{
				// Reading is refused on an uninitialized InDatabase object, the same rule the
				// setters apply.
				if(m_state == ObjectState.InDatabase && !m_isInitialized)
				{
					throw new InvalidOperationException();
				}

				// The OID text is loaded lazily. While m_viewTextAndOIDTextFetched is false, a
				// read calls FetchAndReadTheOIDAndViewText; otherwise the cached field is
				// returned.
				if(!m_viewTextAndOIDTextFetched)
				{
					FetchAndReadTheOIDAndViewText(); 
				}

				return m_oidText; 
			}
				
			set
			{
				if(!m_isInitialized && m_state == ObjectState.InDatabase)
				{
					throw new InvalidOperationException();
				}

				if(value == null)
				{
					value = string.Empty;
				}

				// Unlike the name properties, the OID text is stored exactly as given, with no
				// case formatting.
				m_oidText = value;
			}
		}

		/// <summary>
		/// Object Identifier Of an Object view
		/// </summary>
		/// <value>
		/// <para>
		/// Gets the Length of text specified for the Object identifier of the view
		/// The Object Identifier is that part of the object reference that
		/// ensures uniqness amongst all other objects of the same type.
		/// It works as a system generated primary key, used within
		/// REFs to refer to rows of object view.
		/// </para>
		///	<para>
		/// The length value is used in calculating the disk space used by Views.
		///	</para>
		///	<para>
		///	 <see cref="#GetUsedSpace"/>
		///	</para>
		/// </value>
		public decimal ObjectIdentifierLength
		{
			get
			{
				if(m_state == ObjectState.InDatabase && !m_isInitialized)
				{
					throw new InvalidOperationException();
				}

				// Checks the same flag and calls the same fetch as ObjectIdentifier.
				if(!m_viewTextAndOIDTextFetched)
				{
					FetchAndReadTheOIDAndViewText(); 
				}

				return m_oidTextLength; 
			}
		}
		
		/// <summary>
		/// The name fields are stored unquoted; the matching Internal properties add the double
		/// quotes when they are read.
		/// </summary>
		internal string m_viewType = string.Empty;

		internal string m_superView = string.Empty;

		internal string m_viewTypeOwner = string.Empty;

		/// <summary>
		/// Set by FillOIDInfo from VIEWOIDTEXTLENGTH, and 0 when that column is null.
		/// </summary>
		private decimal m_oidTextLength = 0;

		private string m_oidText = string.Empty;	

		#region constructors
		
		/// <summary>
		/// Create a new ObjectView object belonging to the given schema
		/// </summary>
		/// <param name="schema">
		/// The <see cref="#Schema"/> to which this ObjectView belongs
		/// </param>
		public ObjectView (Schema schema) 
			: base(schema,TypeOfDatabaseObject.ObjectView)
		{
			// Records Type.ObjectType in the inherited m_tabVweTyp field to mark this view as an
			// object-type view.
			m_tabVweTyp = Type.ObjectType;
		}

		#endregion

		#region internal methods

		/// <summary>
		/// Reloads the view's columns and, when refresh is true, its header and constraint data.
		/// The refresh queries join ALL_VIEWS and ALL_OBJECTS; without refresh only ALL_TAB_COLUMNS
		/// rows are read. paramlist must already hold the :NAME and :OWNERSCHEMA binds. The out
		/// flags report whether any column was of an object type or an XML type.
		/// </summary>
		internal override void GetFromDB(
			bool refresh,
			ArrayList paramlist,
			string orderBy,
			out bool isThereAnyObjCol,
			out bool isThereAnyXMLCol)
		{
			OracleDataReader reader = null;
			OracleParameter dbParam;
			
			if(refresh)
			{
				// The OBJECTTYPE bind is added only for the refresh queries, the only ones that
				// reference :OBJECTTYPE. It is removed and disposed right after execution, so the
				// caller's list comes back with its earlier contents.
				dbParam = new OracleParameter(
					"OBJECTTYPE",OracleDbType.Varchar2,"VIEW",ParameterDirection.Input);
				
				paramlist.Add(dbParam);

				if(m_conn.DBVersion > DatabaseVersion.Ora8i)
				{
					// For newer servers, the UNION ALL adds one CONSINFO row per constraint, with
					// every column field NULL. Ordering by TCCOLUMNID puts those rows after all
					// column rows, since Oracle sorts NULLs last in ascending order.
					reader = Utils.Execute(m_conn,

		#region sql
					"SELECT \r\n" + 
					"      VWE.OWNER,\r\n" + 
					"      VWE.VIEW_NAME TABLE_NAME,\r\n" + 
					"      VWE.VIEW_TYPE_OWNER, \r\n" + 
					"      VWE.VIEW_TYPE AS VIEWTYPE, \r\n" + 
					"      VWE.SUPERVIEW_NAME, \r\n" + 
					"      OBJ.CREATED, \r\n" + 
					"      OBJ.LAST_DDL_TIME, \r\n" + 
					"      OBJ.STATUS,       \r\n" +
					"      COLS.COLUMN_NAME AS TCCOLUMNNAME, \r\n" + 
					"      COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, \r\n" + 
					"      COLS.DATA_TYPE AS TCDATATYPE, \r\n" + 
					"      COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, \r\n" + 
					"      COLS.DATA_LENGTH AS TCDATALENGTH, \r\n" + 
					"      COLS.DATA_PRECISION AS TCDATAPRECISION, \r\n" + 
					"      COLS.DATA_SCALE AS TCDATASCALE, \r\n" + 
					"      COLS.NULLABLE AS TCISNULLABLE, \r\n" + 
					"      COLS.CHAR_USED AS TCCHARUSED, \r\n" + 
					"      COLS.CHAR_LENGTH AS TCCHARLENGTH, \r\n" + 
					"      COLS.COLUMN_ID AS TCCOLUMNID, \r\n" + 
					"      NULL AS VCONSTRAINTTYPE ,\r\n" +
					"      'BASICINFO' INFOTYPE\r\n" + 
					"      FROM ALL_TAB_COLUMNS COLS,\r\n" + 
					"      ALL_OBJECTS OBJ,\r\n" + 
					"      ALL_VIEWS VWE\r\n" + 
					"      WHERE VWE.OWNER = OBJ.OWNER\r\n" + 
					"      AND VWE.VIEW_NAME = OBJ.OBJECT_NAME\r\n" + 
					"      AND COLS.OWNER = OBJ.OWNER\r\n" + 
					"      AND OBJ.OBJECT_NAME = COLS.TABLE_NAME\r\n" + 
					"      AND OBJ.OBJECT_TYPE = :OBJECTTYPE\r\n" + 
					"      AND OBJ.OBJECT_NAME = :NAME\r\n" + 
					"      AND OBJ.OWNER = :OWNERSCHEMA \r\n" + 
					"      UNION ALL\r\n" + 
					"      SELECT \r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      NULL,\r\n" + 
					"      CONSTRAINT_TYPE AS VCONSTRAINTTYPE,\r\n" + 
					"      'CONSINFO' INFOTYPE\r\n"+
					"      FROM ALL_CONSTRAINTS CONS \r\n" + 
					"      WHERE TABLE_NAME = :NAME\r\n" + 
					"      AND OWNER = :OWNERSCHEMA \r\n" + 
					"      ORDER BY TCCOLUMNID",
		#endregion
				

					paramlist,true,false,null);
				}
				else
				{
					// For Ora8i and older, SUPERVIEW_NAME, TCCHARUSED and TCCHARLENGTH are
					// selected as NULL placeholders so readers find the same column names. No
					// constraint rows or VCONSTRAINTTYPE column are fetched.
					reader = Utils.Execute(m_conn,
		#region sql
					"SELECT \r\n" + 
					"      VWE.OWNER,\r\n" + 
					"      VWE.VIEW_NAME TABLE_NAME,\r\n" + 
					"      VWE.VIEW_TYPE_OWNER, \r\n" + 
					"      VWE.VIEW_TYPE AS VIEWTYPE, \r\n" + 
					"      NULL AS SUPERVIEW_NAME, \r\n" + 
					"      OBJ.CREATED, \r\n" + 
					"      OBJ.LAST_DDL_TIME, \r\n" + 
					"      OBJ.STATUS, \r\n" + 
					"      COLS.COLUMN_NAME AS TCCOLUMNNAME, \r\n" + 
					"      COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, \r\n" + 
					"      COLS.DATA_TYPE AS TCDATATYPE, \r\n" + 
					"      COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, \r\n" + 
					"      COLS.DATA_LENGTH AS TCDATALENGTH, \r\n" + 
					"      COLS.DATA_PRECISION AS TCDATAPRECISION, \r\n" + 
					"      COLS.DATA_SCALE AS TCDATASCALE, \r\n" + 
					"      COLS.NULLABLE AS TCISNULLABLE, \r\n" + 
					"      NULL AS TCCHARUSED, \r\n" + 
					"      NULL AS TCCHARLENGTH, \r\n" + 
					"      COLS.COLUMN_ID AS TCCOLUMNID,\r\n" + 
					"      'BASICINFO' INFOTYPE\r\n"+
					"      FROM ALL_TAB_COLUMNS COLS,\r\n" + 
					"      ALL_OBJECTS OBJ,\r\n" + 
					"      ALL_VIEWS VWE \r\n" + 
					"      WHERE VWE.OWNER = OBJ.OWNER\r\n" + 
					"      AND VWE.VIEW_NAME = OBJ.OBJECT_NAME\r\n" + 
					"      AND COLS.OWNER = OBJ.OWNER\r\n" + 
					"      AND OBJ.OBJECT_NAME = COLS.TABLE_NAME\r\n" + 
					"      AND OBJ.OBJECT_TYPE = :OBJECTTYPE\r\n" + 
					"      AND OBJ.OBJECT_NAME = :NAME\r\n" + 
					"      AND OBJ.OWNER = :OWNERSCHEMA \r\n" + 
					"      ORDER BY COLS.COLUMN_ID",
					
		#endregion
					paramlist,true,false,null);
				}

				paramlist.Remove(dbParam);
				dbParam.Dispose();
			}
			else
			{
				if(m_conn.DBVersion > DatabaseVersion.Ora8i)
				{
					// This path reads no view header, OBJECTTYPE or INFOTYPE column; every row is
					// column metadata.
					reader = Utils.Execute(m_conn,
		#region sql
					"SELECT COLS.OWNER,\r\n" +
					"      COLS.TABLE_NAME AS TABLE_NAME,\r\n" +
					"      COLS.COLUMN_NAME AS TCCOLUMNNAME, \r\n" +
					"      COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, \r\n" +
					"      COLS.DATA_TYPE AS TCDATATYPE, \r\n" +
					"      COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, \r\n" +
					"      COLS.DATA_LENGTH AS TCDATALENGTH, \r\n" +
					"      COLS.DATA_PRECISION AS TCDATAPRECISION, \r\n" +
					"      COLS.DATA_SCALE AS TCDATASCALE, \r\n" +
					"      COLS.NULLABLE AS TCISNULLABLE, \r\n" +
					"      COLS.CHAR_USED AS TCCHARUSED, \r\n" +
					"      COLS.CHAR_LENGTH AS TCCHARLENGTH, \r\n" +
					"      COLS.COLUMN_ID AS TCCOLUMNID\r\n" +
					"      FROM ALL_TAB_COLUMNS COLS\r\n" +
					"      WHERE COLS.OWNER = :OWNERSCHEMA\r\n" +
					"      AND COLS.TABLE_NAME = :NAME\r\n" +
					"      ORDER BY COLS.COLUMN_ID",
		#endregion

					paramlist,true,false,null);
				}
				else
				{
					// Same column list as the branch above, with NULL placeholders for the two
					// character-length columns.
					reader = Utils.Execute(m_conn,
		#region sql
					"SELECT COLS.OWNER,\r\n" + 
					"      COLS.TABLE_NAME AS TABLE_NAME,\r\n" + 
					"      COLS.COLUMN_NAME AS TCCOLUMNNAME, \r\n" + 
					"      COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, \r\n" + 
					"      COLS.DATA_TYPE AS TCDATATYPE, \r\n" + 
					"      COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, \r\n" + 
					"      COLS.DATA_LENGTH AS TCDATALENGTH, \r\n" + 
					"      COLS.DATA_PRECISION AS TCDATAPRECISION, \r\n" + 
					"      COLS.DATA_SCALE AS TCDATASCALE, \r\n" + 
					"      COLS.NULLABLE AS TCISNULLABLE, \r\n" + 
					"      NULL AS TCCHARUSED, \r\n" + 
					"      NULL AS TCCHARLENGTH, \r\n" + 
					"      COLS.COLUMN_ID AS TCCOLUMNID \r\n" + 
					"      FROM ALL_TAB_COLUMNS COLS\r\n" + 
					"      WHERE COLS.OWNER = :OWNERSCHEMA\r\n" + 
					"      AND COLS.TABLE_NAME = :NAME\r\n" + 
					"      ORDER BY COLS.COLUMN_ID",
		#endregion

					paramlist,true,false,null);
				}
			}

			// Every known column is marked Dropped before the rows are read. Any column still
			// marked Dropped after the loop is then removed by RemoveObjects.
			m_columns.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
			isThereAnyObjCol = false;
			isThereAnyXMLCol = false;
			m_readCommonInfo = true;
			
			int noOfRows = 0 ;

			// Name and owner are saved before any row is processed, so NameOwnerChanged receives
			// the values held before this load.
			string oldName = m_name;
			string oldOwnerSchemaName = m_ownerSchema;

			while(reader.Read())
			{
				noOfRows ++;

				bool bIsObjTypeofCol = false;
				bool bIsXMLTypeofCol = false;
				
				if(refresh)
				{
					// INFOTYPE separates the union's rows: BASICINFO rows carry column data and
					// CONSINFO rows carry one constraint type. The CONSINFO branch also checks the
					// server version, although the Ora8i query returns only BASICINFO rows.
					string infoType = reader["INFOTYPE"] as string;
					if( infoType== "BASICINFO")
					{
						FillViewColumnData(reader,refresh,
							out bIsObjTypeofCol,
							out bIsXMLTypeofCol);
					}

					if( infoType== "CONSINFO" && m_conn.DBVersion > DatabaseVersion.Ora8i)
					{
						this.PopulateViewOptions(reader);
					}
				}
				else
				{
					FillViewColumnData(reader,refresh,
						out bIsObjTypeofCol,
						out bIsXMLTypeofCol);
				}

				// The flags are combined with OR, so a single object or XML column anywhere sets
				// them for the whole view.
				isThereAnyObjCol = isThereAnyObjCol | bIsObjTypeofCol;
				isThereAnyXMLCol = isThereAnyXMLCol | bIsXMLTypeofCol;
			}

			reader.Dispose();

			// No rows means the view is missing from the dictionary. HandleBackendObjectDeletion
			// runs and the method returns without notifying the schema or removing the Dropped
			// columns.
			if(noOfRows == 0)
			{
				HandleBackendObjectDeletion(true, false);
				return;
			}
			else
			{
				((Schema)m_parent).NameOwnerChanged(this,oldOwnerSchemaName,oldName,SchemaObjectType.View);
			}

			m_columns.RemoveObjects(InternalObjectState.Dropped,true);
		}

		/// <summary>
		/// Always reads VIEW_TYPE_OWNER, and reads SUPERVIEW_NAME only when bReadSuperViewName is
		/// true, so a caller whose reader lacks that column can pass false. DBNull becomes an empty
		/// string for both.
		/// </summary>
		internal void FillSuperViewAndViewTypeOwner(
			OracleDataReader reader, bool bReadSuperViewName)
		{
			// fetch the superview name and the view type owner
			object objVal;

			if(bReadSuperViewName)
			{
				objVal = reader["SUPERVIEW_NAME"];

				if(!(objVal is DBNull))
				{
					m_superView = (string)objVal;
				}
				else
				{
					m_superView = string.Empty;
				}
			}

			objVal = reader["VIEW_TYPE_OWNER"];
			
			if(!(objVal is DBNull))
			{
				m_viewTypeOwner = (string)objVal;
			}
			else
			{
				m_viewTypeOwner = string.Empty;
			}
		}

		/// <summary>
		/// Builds a copy attached to the same parent schema. CopyViewData copies the ViewBase part,
		/// then the five ObjectView fields are copied directly.
		/// </summary>
		internal override TableViewBase Clone()
		{
			ObjectView cloneView =
				new ObjectView((Schema)m_parent);
			
			if(cloneView != null)
			{
				cloneView.CopyViewData(this,true);
			}

			cloneView.m_viewType = m_viewType;
			cloneView.m_superView = m_superView;
			cloneView.m_viewTypeOwner = m_viewTypeOwner;
			cloneView.m_oidTextLength = m_oidTextLength;
			cloneView.m_oidText = m_oidText;

			return cloneView; 
		}
		
		/// <summary>
		/// Overwrites this object from src. CopyViewData runs first, so if src is not an ObjectView
		/// the cast then throws InvalidCastException after the base data has already been copied.
		/// </summary>
		internal override void Copy(TableViewBase src)
		{
			CopyViewData((ViewBase)src,false);
			
			ObjectView ovSrc = (ObjectView)src;
			
			m_viewType = ovSrc.m_viewType;
			m_superView = ovSrc.m_superView;
			m_viewTypeOwner = ovSrc.m_viewTypeOwner;
			m_oidTextLength = ovSrc.m_oidTextLength;
			m_oidText = ovSrc.m_oidText;
		}

		#endregion

		#region protected methods

		/// <summary>
		/// VIEWOIDTEXTLENGTH is read as decimal, the type MELTALIN.NET gives for an Oracle NUMBER.
		/// DBNull becomes 0, and a DBNull text becomes empty.
		/// </summary>
		protected override void FillOIDInfo(OracleDataReader reader)
		{
			// fetch from the datareader 
			object objVal;

			objVal = reader["VIEWOIDTEXTLENGTH"];
			
			if(!(objVal is DBNull))
			{
				m_oidTextLength = (decimal)objVal;
			}
			else
			{
				m_oidTextLength = 0;
			}

			objVal = reader["VIEWOIDTEXT"];

			if(!(objVal is DBNull))
			{
				m_oidText = (string)objVal;
			}
			else
			{
				m_oidText = string.Empty;
			}
		}

		/// <summary>
		/// Reads VIEWTYPE and then always asks for SUPERVIEW_NAME as well. The Ora8i refresh query
		/// selects NULL AS SUPERVIEW_NAME, so that column exists in both refresh query forms.
		/// </summary>
		protected override void FillAnySpecificViewInfo(OracleDataReader reader)
		{
			// fetch the view type name
			object objVal = reader["VIEWTYPE"];
			
			if(!(objVal is DBNull))
			{
				m_viewType = (string)objVal;
			}
			else
			{
				m_viewType = string.Empty;
			}

			FillSuperViewAndViewTypeOwner(reader, true);
		}
		#endregion

		#region static methods

		internal static bool BatchUpdate(
			Hashtable views, 
			Connection con,
			bool refresh)
		{
			return true;  
		}
		#endregion
	}
}
