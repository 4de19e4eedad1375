using System;
using System.Data;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// XMLView represents an XML schema-based view in the database.
	///
	/// Use this object to create an XML schema-based view, or to list properties
	/// of existing XML schema-based views. 
	/// Does not currently support the editing of an existing XML view.
	/// </summary>
	public class XMLView : ViewBase
	{
		#region constructors/destructors

		/// <summary>
		/// Constructor for a new XML view.
		/// </summary>
		/// <param name="schema">The schema to which this XML view belongs.</param>
		public XMLView(Schema schema) : base(schema, TypeOfDatabaseObject.XmlView)
		{
			// Creating an XML schema-based view is refused on Version9 and earlier, so every
			// instance, including clones, exists only on a later server.
			if (schema.m_conn.DBVersion <= DatabaseVersion.Ora9iR1)
				throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
			
			this.m_tabVweTyp = Oracle.Management.Omo.Type.XMLType;
		}
		
		
		#endregion

				
		#region Property handling
		
		/// <summary>
		/// This property sets the XML schema against which the documents created under this 
		/// type will be validated.
		/// This property must be a fully-qualified XML schema.
		/// This property can only be set for a new xml-schema view.
		/// </summary>
		public string XmlSchema
		{
			get { return this.m_xmlSchema; }
			set 
			{ 
				if (this.m_state == ObjectState.InDatabase) 
					throw new InvalidOperationException();
				if (value == null)
					value = string.Empty;
				// Only the surrounding quotes are stripped here, while XmlRootElement is formatted
				// according to the connection's case setting.
				this.m_xmlSchema = Utils.RemoveQuotes(value); 
			}
		}
		
		
		/// <summary>
		/// This property sets the default element name for the created XML documents. It is the
		/// name of the top-level element of any document created using this XML view.
		/// If this property is not specified, then it defaults to the database name of the XML
		/// view being created.
		/// This property can only be set for a new xml-schema view.
		/// </summary>
		public string XmlRootElement
		{
			get { return this.m_xmlRootElement; }
			set 
			{					
				if (this.m_state == ObjectState.InDatabase) 
					throw new InvalidOperationException();
				if (value == null)
					value = string.Empty;
				// Null is stored as an empty string, and the name is then formatted according to
				// the connection's PreserveCase setting.
				this.m_xmlRootElement = Utils.DBFormattedString(value, this.m_conn.PreserveCase); 
			}
		}
		
		
		/// <summary>
		/// The XML schema owner.
		/// </summary>
		/// <remarks>
		/// This property is read-only.
		/// </remarks>
		public string XmlSchemaOwner
		{
			get { return this.m_xmlSchemaOwner; }
		}
			
		
		/// <summary>
		/// Sets the object identifier to be created for this XmlView. If this
		/// property is not set, then by default the database generates and assigns
		/// an object identifier for the view on creation.
		/// </summary>
		public string ObjectIdentifier
		{
			get
			{
				// For a view already in the database the OID is available only after
				// initialization; it is fetched once, together with the view text, on first
				// access.
				if ((this.m_state == ObjectState.InDatabase) && !this.m_isInitialized)
					throw new InvalidOperationException();
				if (!this.m_viewTextAndOIDTextFetched)	
					this.FetchAndReadTheOIDAndViewText();
				return this.m_oidText;
			}
			set
			{
				// The OID may be set on a new view or on an initialized one that is already in the
				// database, and a null value is stored as an empty string.
				if (!this.m_isInitialized && (this.m_state == ObjectState.InDatabase))
					throw new InvalidOperationException();
				if (value == null)
					value = string.Empty;
				this.m_oidText = DBFormattedString(value, m_conn.PreserveCase);
			}
		}
		
		
		
		/// <summary>
		/// The Object Identifier Length
		/// </summary>
		/// <remarks>
		/// This property is read-only.
		/// </remarks>
		public decimal ObjectIdentifierLength
		{
			get
			{
				if ((this.m_state == ObjectState.InDatabase) && !this.m_isInitialized)
					throw new InvalidOperationException();
				// The length is fetched by the same one-time call as the OID text, so reading
				// either property fills both.
				if (!this.m_viewTextAndOIDTextFetched)	
					this.FetchAndReadTheOIDAndViewText();
				return this.m_oidTextLength;
			}
			// No set property is possible
		}
		
		
		#endregion

		
		#region methods

		internal override void GetFromDB(bool refresh, ArrayList paramlist, string orderBy, 
										 out bool isThereAnyObjCol,
										 out bool isThereAnyXMLCol)
		{
			OracleDataReader reader = null;

			// The owner and name are captured before reading so that NameOwnerChanged can re-key
			// the schema's table if reading the rows changes them.
			string oldSchema   = m_ownerSchema;
			string oldViewName = m_name;
			OracleParameter objtype;
			if (refresh)
			{
				// OBJECTTYPE is needed only by the refresh query; it is removed and disposed
				// afterwards so the caller's paramlist comes back as it was passed in.
				objtype = new OracleParameter("OBJECTTYPE", OracleDbType.Varchar2, "VIEW", ParameterDirection.Input);
				paramlist.Add(objtype);
				
				// On versions above 8 the query also reads CHAR_USED and CHAR_LENGTH and appends
				// one row per constraint; older servers get NULLs in those columns instead.
				if (m_conn.DBVersion > DatabaseVersion.Ora8i)
					//only 9I and above support constraints
				{
					// Constraint rows carry a NULL TCCOLUMNID, and Oracle sorts NULLs last in
					// ascending order, so every CONSINFO row arrives after all the BASICINFO
					// column rows.
					reader = Utils.Execute(m_conn,
						@"SELECT OBJ.OWNER ,
      OBJ.OBJECT_NAME TABLE_NAME,
      OBJ.CREATED, 
      OBJ.LAST_DDL_TIME, 
      OBJ.STATUS, 
      COLS.COLUMN_NAME AS TCCOLUMNNAME, 
      COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, 
      COLS.DATA_TYPE AS TCDATATYPE, 
      COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, 
      COLS.DATA_LENGTH AS TCDATALENGTH, 
      COLS.DATA_PRECISION AS TCDATAPRECISION, 
      COLS.DATA_SCALE AS TCDATASCALE, 
      COLS.NULLABLE AS TCISNULLABLE, 
      COLS.CHAR_USED AS TCCHARUSED, 
      COLS.CHAR_LENGTH AS TCCHARLENGTH, 
      COLS.COLUMN_ID AS TCCOLUMNID,
      NULL AS VCONSTRAINTTYPE,
      'BASICINFO' INFOTYPE 
      FROM ALL_TAB_COLUMNS COLS,
      ALL_OBJECTS OBJ
      WHERE COLS.OWNER = OBJ.OWNER
      AND OBJ.OBJECT_NAME = COLS.TABLE_NAME
      AND OBJ.SUBOBJECT_NAME IS NULL 
      AND OBJ.OBJECT_TYPE = :OBJECTTYPE
      AND OBJ.OBJECT_NAME = :NAME
      AND OBJ.OWNER = :OWNERSCHEMA 
      UNION ALL
      SELECT NULL,
      NULL,
      NULL, 
      NULL, 
      NULL, 
      NULL, 
      NULL, 
      NULL, 
      NULL, 
      NULL, 
      NULL, 
      NULL, 
      NULL, 
      NULL, 
      NULL, 
      NULL,
      CONSTRAINT_TYPE AS VCONSTRAINTTYPE,
      'CONSINFO' INFOTYPE
      FROM ALL_CONSTRAINTS CONS 
      WHERE TABLE_NAME = :NAME
      AND OWNER = :OWNERSCHEMA 
      ORDER BY TCCOLUMNID", paramlist, true, false, null);
				}
				else
				{
					reader = Utils.Execute(m_conn,
						@"SELECT OBJ.OWNER,
      OBJ.OBJECT_NAME TABLE_NAME,
      OBJ.CREATED, 
      OBJ.LAST_DDL_TIME, 
      OBJ.STATUS, 
      COLS.COLUMN_NAME AS TCCOLUMNNAME, 
      COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, 
      COLS.DATA_TYPE AS TCDATATYPE, 
      COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, 
      COLS.DATA_LENGTH AS TCDATALENGTH, 
      COLS.DATA_PRECISION AS TCDATAPRECISION, 
      COLS.DATA_SCALE AS TCDATASCALE, 
      COLS.NULLABLE AS TCISNULLABLE, 
      NULL AS TCCHARUSED, 
      NULL AS TCCHARLENGTH, 
      COLS.COLUMN_ID AS TCCOLUMNID,
      'BASICINFO' INFOTYPE 
      FROM ALL_TAB_COLUMNS COLS,
      ALL_OBJECTS OBJ
      WHERE COLS.OWNER = OBJ.OWNER
      AND OBJ.OBJECT_NAME = COLS.TABLE_NAME
      AND OBJ.SUBOBJECT_NAME IS NULL 
      AND OBJ.OBJECT_NAME = :NAME
      AND OBJ.OWNER = :OWNERSCHEMA
      ORDER BY COLS.COLUMN_ID", paramlist, true, false, null);
				}
				paramlist.Remove(objtype);
				objtype.Dispose();
			}
			else
			{
				if (m_conn.DBVersion > DatabaseVersion.Ora8i)
				{
					reader = Utils.Execute(m_conn,
						@"SELECT COLS.OWNER,
      COLS.TABLE_NAME AS TABLE_NAME,
      COLS.COLUMN_NAME AS TCCOLUMNNAME, 
      COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, 
      COLS.DATA_TYPE AS TCDATATYPE, 
      COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, 
      COLS.DATA_LENGTH AS TCDATALENGTH, 
      COLS.DATA_PRECISION AS TCDATAPRECISION, 
      COLS.DATA_SCALE AS TCDATASCALE, 
      COLS.NULLABLE AS TCISNULLABLE, 
      COLS.CHAR_USED AS TCCHARUSED, 
      COLS.CHAR_LENGTH AS TCCHARLENGTH, 
      COLS.COLUMN_ID AS TCCOLUMNID
      FROM ALL_TAB_COLUMNS COLS
      WHERE COLS.OWNER = :OWNERSCHEMA
      AND COLS.TABLE_NAME = :NAME
      ORDER BY COLS.COLUMN_ID", paramlist, true, false, null);
				}
				else
				{
					reader = Utils.Execute(m_conn,
						@"SELECT COLS.OWNER,
      COLS.TABLE_NAME AS TABLE_NAME,
      COLS.COLUMN_NAME AS TCCOLUMNNAME, 
      COLS.DATA_TYPE_MOD AS TCDATATYPEMOD, 
      COLS.DATA_TYPE AS TCDATATYPE, 
      COLS.DATA_TYPE_OWNER AS TCDATATYPEOWNER, 
      COLS.DATA_LENGTH AS TCDATALENGTH, 
      COLS.DATA_PRECISION AS TCDATAPRECISION, 
      COLS.DATA_SCALE AS TCDATASCALE, 
      COLS.NULLABLE AS TCISNULLABLE, 
      NULL AS TCCHARUSED, 
      NULL AS TCCHARLENGTH, 
      COLS.COLUMN_ID AS TCCOLUMNID 
      FROM ALL_TAB_COLUMNS COLS
      WHERE COLS.OWNER = :OWNERSCHEMA
      AND COLS.TABLE_NAME = :NAME
      ORDER BY COLS.COLUMN_ID", paramlist, true, false, null);
				}
			}
			
			// Every column is marked Dropped first; any column still marked Dropped after the loop
			// is removed from the collection below.
			this.m_columns.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
			isThereAnyObjCol = false;
			isThereAnyXMLCol = false;
			
			m_readCommonInfo = true;
			int numofRows = 0;
			while (reader.Read())
			{
				numofRows++;
				bool objCol = false;
				bool refCol = false;
				// constraint info is present only in the new query (which is used
				// when refreshing)
				if (refresh)
				{
					// Only the refresh query has an INFOTYPE column, which tells a column row
					// apart from a constraint row.
					string infoType = reader["INFOTYPE"] as string;
					if (infoType == "BASICINFO")
					{
						this.FillViewColumnData(reader, refresh, out objCol, out refCol);
					}
					if ((infoType == "CONSINFO") && (this.m_conn.DBVersion > DatabaseVersion.Ora8i))
					{
						PopulateViewOptions(reader);
					}
				}
				else
				{
					this.FillViewColumnData(reader, refresh, out objCol, out refCol);
				}
				
				// The flags are ORed across rows, so a single object or XML column anywhere in the
				// view sets them for the whole view.
				isThereAnyObjCol = isThereAnyObjCol | objCol;
				isThereAnyXMLCol = isThereAnyXMLCol | refCol;
			}			
			reader.Close();
			reader.Dispose();
			
			// Zero rows of any kind, column or constraint, is taken to mean the view no longer
			// exists in the database.
			if (numofRows == 0)
				this.HandleBackendObjectDeletion(true, false);
			else
			{
				//Updating the schema's hashtable if necc
				((Schema)(m_parent)).NameOwnerChanged(this, oldSchema, oldViewName, SchemaObjectType.View);
				//Remove columns that do not exist any more in the database
				this.m_columns.RemoveObjects(InternalObjectState.Dropped, true);
			}
		}
		
		
		/// <summary>
		/// NULL columns are stored as empty strings, so these properties never return null after a
		/// read.
		/// </summary>
		internal override void FillXmlViewSpecificProperties(OracleDataReader reader)
		{
			// Read the XML Schema URL
			object retobj = reader["XMLSCHEMA"];
			if ((retobj is System.DBNull) == false)
				this.m_xmlSchema = retobj as string;
			else
				this.m_xmlSchema = string.Empty;
				
			// Read the XML Schema Owner
			retobj = reader["SCHEMA_OWNER"];
			if ((retobj is System.DBNull) == false)
				this.m_xmlSchemaOwner = retobj as string;
			else
				this.m_xmlSchemaOwner = string.Empty;

			// Read the XML schema root element
			retobj = reader["ELEMENT_NAME"];
			if ((retobj is System.DBNull) == false)
				this.m_xmlRootElement = retobj as string;
			else
				this.m_xmlRootElement = string.Empty;
		}
		
		
		
		/// <summary>
		/// Creates a copy of this XML view.
		/// <B>WARNING</B>: No relationship is set between the original object and this copied object
		/// even though the original object is in a schema. This copied object will stand on its own in 
		/// this schema unless the SetRelationship() method is called to explicitly set the relationship 
		/// with the original object.
		/// Note that this copy method doesnt make a copy of the constraints and indexes specified on the 
		/// original object.
        /// This clones just the view specific information.
		/// </summary>
		/// <returns>A copy of the current XML view</returns>
		internal override TableViewBase Clone()
		{
			// The clone is built through the public constructor, so the version check applies to
			// it as well.
			XMLView xv = new XMLView((Schema)(this.m_parent));
			if (xv != null)
				xv.CopyViewData(this, true);
			// XMLView specific properties
			xv.m_xmlSchema = this.m_xmlSchema;
			xv.m_xmlRootElement = this.m_xmlRootElement;
			xv.m_xmlSchemaOwner = this.m_xmlSchemaOwner;
			// The OID text and its length are copied as a pair so that they stay consistent in the
			// clone.
			xv.m_oidText = this.m_oidText;
			xv.m_oidTextLength = this.m_oidTextLength;

			return xv;
		}
		
		
		/// <summary>
		/// This copies the contents of the XML View into the current object
		/// namely column information, also copies the constraints and default value info
		/// along with all OmoObject specific stuff.
		/// </summary>
		/// <param name="src">Source XML View to copy</param>
		internal override void Copy(TableViewBase src)
		{
			CopyViewData((ViewBase)src, false);
			// Copy the XMLView-specific things
			XMLView x = (XMLView)src;
			m_xmlSchema = x.m_xmlSchema;
			m_xmlRootElement = x.m_xmlRootElement;
			m_xmlSchemaOwner = x.m_xmlSchemaOwner;
			m_oidText = x.m_oidText;
			m_oidTextLength = x.m_oidTextLength;
		}		
		
		
		/// <summary>
		/// Method to fill in the view specific information
		/// </summary>
		/// <param name="reader">The reader that contains the XML View information</param>
		protected override void FillOIDInfo(OracleDataReader reader)
		{
			// Read the oid info
			object retobj = reader["VIEWOIDTEXTLENGTH"];
			// The length arrives as a decimal, and NULL is read as 0.
			if ((retobj is System.DBNull) == false)
				this.m_oidTextLength = (decimal)retobj;
			else
				this.m_oidTextLength = 0;
			retobj = reader["VIEWOIDTEXT"];
			if ((retobj is System.DBNull) == false)
				this.m_oidText = (string)retobj;
			else
				this.m_oidText = string.Empty;
		}


		/// <summary>
		/// Static Method for batch updating the list of XML Views; XML views need no batch work
		/// </summary>
		/// <param name="views">The views to be batch-updated</param>
		/// <param name="con">the Connection to which its the part of </param>
		/// <param name="refresh">If refresh is true then every updated object's 
		/// beforestate is replaced with its afterstate</param>
		/// <returns>Always returns true</returns>
		internal static bool BatchUpdate(Hashtable views, Connection con, bool refresh)
		{
			// XML views need no batch work, so this returns true without touching the views.
			return true;
		}
		
		
		#endregion
		
		
		#region private members, properties	
		
		/// <summary>
		/// Every string field starts empty, and the setters map null to empty, so null is never
		/// stored here.
		/// </summary>
		private string		 m_xmlSchema = string.Empty;
		private string 		 m_xmlRootElement = string.Empty;
		private string		 m_xmlSchemaOwner = string.Empty;
		private string		 m_oidText = string.Empty;
		private decimal      m_oidTextLength;
		
		#endregion
	}
}
