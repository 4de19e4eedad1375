using System;
using System.Collections;
using System.Data.Common;

using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
  /// Represents a XMLType Table in the database.
  /// </summary>   
  /// <remarks>
  /// The developer can use this class to perform operations on
  /// a XMLType table in the database. Class
  /// <see cref="TableBase">TableBase</see> should be referred
  /// for generic operations on a table. This class allows added functionalities
  /// over TableBase which are specific for XMLTable like specifying 
  /// store as option, specifying schema (with optional root element) 
  /// or to tell OMD to lookup for the schema, configuring OID type etc.
  /// <para>
  /// The following code snippet declares a reference to a database XMLType table.
  /// This snippet can be used whenever similar behavior needs to be demonstrated
  /// for code examples.
  /// </para> 
  /// <para>
  /// <c>
  /// Connection conn = new Connection();<br></br>
  /// conn.ConnectString =<br></br> 
  /// "User ID=&lt;user&gt;;Password=&lt;password&gt;;Data Source=&lt;data source&gt;;";<br></br>
  /// conn.Open();<br></br>  
  /// Schema defSchema = new Schema(conn);<br></br>
  /// XMLTable xmlTableRef = defSchema.XMLTables["TABLE_NAME"];<br></br><br></br>
  /// </c> 
  /// </para> 
  /// </remarks>
  public partial class XMLTable : TableBase
  {
    #region Public Properties

    /// <summary>
    /// <para>
    /// Specifies the xml schema of the XMLType
    /// </para>
    /// </summary>
    /// <remarks>
    /// Refer introduction part of this class to see usage of this property.
    /// <para>Private XML schemas may be specified in any one of the following ways:</para>
    /// <para>A valid XML schema name: For example, Xdb.xdb$schema.po_xsd.po.xsd.</para>
    /// <para>URL value of the schema.</para>
    /// <para>
    /// If a specific schema is not specified then XMLSchema 'ANY' is indicated 
    /// in SQL to create the table i.e. an xml document whose schema is either 
    /// un-known or does not have corresponding schema stored in the database.
    /// </para>
    /// This property cannot be altered for an existing database object since
    /// the server support for this is not available now.
    /// </remarks>
    public string XMLSchema
    {
      get
      {
        return m_XMLSchema;
      }
      set
      {
        // A table that exists in the database must be initialized before this is set. A table not
        // yet in the database accepts it at any time. The same rule guards the other XML setters.
        if (m_state == ObjectState.InDatabase && !m_isInitialized)
          throw new System.InvalidOperationException();

        // Null is stored as an empty string, so the getter never returns null.
        if (value == null)
          value = String.Empty;
        // we will not check for validity as we cannot ensure that given
        // one is a valid file on the m/c where the DB is present
        // also can be any valid Url
        m_XMLSchema =  Utils.RemoveQuotes(value);
      }
    }

    /// <summary>
    /// <para>
    /// Specifies the element within the Xml Schema that will be treated 
    /// as the starting point from where the documents begin.
    /// </para>
    /// This property is valid only when a valid XML schema has been specified 
    /// using XMLSchema attribute above.
    /// </summary>
    public string XMLRootElement
    {
      get
      {
        return m_XMLRootElement;
      }
      set
      {
        if (m_state == ObjectState.InDatabase && !m_isInitialized)
          throw new System.InvalidOperationException();

        if (value == null)
          value = String.Empty;
        // The root element is formatted for the connection's case setting. XMLSchema only has its
        // quotes removed.
        m_XMLRootElement = Utils.DBFormattedString(value, m_conn.PreserveCase);
      }
    }

    /// <summary>
    /// The XML-specific fields start empty or at their defaults until set by a caller or loaded by
    /// FillXmlTableSpecificProperties.
    /// </summary>
    private string m_XMLSchema = String.Empty;
    private string m_XMLRootElement = String.Empty;
    private SpecialTypeStoreAs m_storeAs;
    private TableOIDType m_objectIdentifier = TableOIDType.SystemGenerated;


    /// <summary>
    /// <para>
    /// Specifies the storage format for the XMLType table.
    /// </para>
    /// <para>
    /// If it is set to SpecialTypeStoreAs.UndefinedStorage then XMLType 
    /// will be stored as OBJECT-RELATIONAL when all the following conditions 
    /// are met:
    /// The version of the XDB system storages is 1.1 (isBinaryXML==0). 
    /// To verify, use "dbms_xmlstorage.isBinaryXML"
    /// CLOB Type is of an object-relational column that is part of an 
    /// object type or embedded in a XMLType column of an object-relational 
    /// table if the version is 1.1. Verify using "obj.IsXMLType".
    /// The above conditions are not met then DB default CLOB storage will apply.
    /// Refer Oracle document for more details.
    /// </para>
    /// This property can be set only at creation of new objects.
    /// </summary>
    public SpecialTypeStoreAs StoreAs
    {
      get
      {
        return m_storeAs;
      }
      set
      {
        if (m_state == ObjectState.InDatabase && !m_isInitialized)
          throw new System.InvalidOperationException();
        m_storeAs = value;
      }
    }

    /// <summary>
    /// <para>Specifies the type of Object Identifier (OID) of the table.</para>
    /// <para>
    /// The Default value for this property is set to SystemGenerated.
    /// </para>
    /// </summary>
    public TableOIDType ObjectIdentifier
    {
      get
      {
        return m_objectIdentifier;
      }
      set
      {
        if (m_state == ObjectState.InDatabase && !m_isInitialized)
          throw new System.InvalidOperationException();

        m_objectIdentifier = value;
      }
    }
    #endregion
    
    #region Constructors
    public XMLTable(Schema schema)
      :base(schema, TypeOfDatabaseObject.XmlTable)
    {
			// make sure that the server version supports XMLType tables
			if (schema.m_conn.DBVersion <= DatabaseVersion.Ora9iR1)
				throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);

      m_tabVweTyp = Type.XMLType;
      // Callers cannot edit the columns. The column list is filled only from the database in
      // GetFromDB.
      m_columns.ReadOnly = true;
    }

    #endregion

    #region Public Methods

    internal override void ReInitialize()
    {
      base.ReInitialize();
    }
    #endregion

    internal override void GetFromDB(bool refresh, ArrayList paramlist,
      string oderBy, out bool isThereAnyObjCol, out bool isThereAnyXMLCol)
    {
      OracleDataReader colReader = null;
      // The server version selects which column query runs. Both take the same parameter list.
      if (m_conn.DBVersion > DatabaseVersion.Ora8i)
      {
        colReader = Utils.Execute(m_conn,
          TableSqlList.TableColumnInitQuery,
          paramlist, true, false, null);
      }
      else
      {
        colReader = Utils.Execute(m_conn,
          TableSqlList.TableColumnInitQuery8i,
          paramlist, true, false, null);
      }

      // All cached columns are marked Dropped first, and those still Dropped after the read are
      // removed. The order must stay: mark, read, then prune.
      m_columns.ChangeInternalStateAllObjects(InternalObjectState.Dropped);

      isThereAnyObjCol = false;
      isThereAnyXMLCol = false;

      int cnt = 0;
      while (colReader.Read())
      {
        cnt++;
        bool isObjCol = false, isXmlCol = false;
        FillTableColumnData(colReader, out isObjCol, out isXmlCol);
        // The flags are OR-ed, so a single object or XML column sets them. They start false, so a
        // read with no rows reports false.
        isThereAnyObjCol = isThereAnyObjCol | isObjCol;
        isThereAnyXMLCol = isThereAnyXMLCol | isXmlCol;
      }

      colReader.Dispose();

      // zero columns for the object type requested.
      if (cnt == 0)
      {
        // No column rows means the table is treated as deleted in the database, and the Dropped
        // columns are not pruned here.
        HandleBackendObjectDeletion(true, true);
      }
      else
      {
        // Columns which were present earlier; but now dont exist
        // in the backend should be removed from the collection
        m_columns.RemoveObjects(InternalObjectState.Dropped, true);
      }
    }

    internal override void FillXmlTableSpecificProperties(OracleDataReader reader)
    {
      // reader itself has NULL objects
      object objXmlSchema = reader["XMLSCHEMA"];
      // A DBNull value becomes an empty string, the same normalisation the setters apply to null.
      if (!(objXmlSchema is DBNull))
        m_XMLSchema = objXmlSchema as string;
      else
        m_XMLSchema = String.Empty;

      object objEleName = reader["ELEMENT_NAME"];
      if (!(objEleName is DBNull))
        m_XMLRootElement = objEleName as string;
      else
        m_XMLRootElement = String.Empty;

      object objStorageType = reader["STORAGE_TYPE"];
      if (!(objStorageType is DBNull))
      {
        SpecialTypeStoreAs storeAs = Utils.GetSpecialType(objStorageType as string);

        // An unrecognised storage type is an internal error, not a silent default. A NULL
        // STORAGE_TYPE leaves m_storeAs as it was.
        if ((int)storeAs != Utils.ENTRY_NOT_FOUND)
          m_storeAs = storeAs;
        else
          throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
      }

      object objOIDType = reader["OBJECT_ID_TYPE"];
      if (!(objOIDType is DBNull))
      {
        // The comparison is exact and case-sensitive. Any other non-null value maps to PrimaryKey,
        // and NULL maps to SystemGenerated.
        m_objectIdentifier = (objOIDType as string == "SYSTEM GENERATED")
          ? TableOIDType.SystemGenerated : TableOIDType.UserDefined;
      }
      else
        m_objectIdentifier = TableOIDType.SystemGenerated;
    }

    internal override TableViewBase Clone()
    {
      // The clone is built through the public constructor, so the version check runs again.
      XMLTable xmlTab = new XMLTable(m_parent as Schema);
      if (xmlTab != null)
        xmlTab.CopyTableData(this, true);

      // The XML-specific fields are copied here, after CopyTableData.
      xmlTab.m_XMLSchema = m_XMLSchema;
      xmlTab.m_XMLRootElement = m_XMLRootElement;
      xmlTab.m_storeAs = m_storeAs;
      xmlTab.m_objectIdentifier = m_objectIdentifier;

      return xmlTab;
    }

    internal override void Copy(TableViewBase src)
    {
      // src must be an XMLTable. Otherwise dest is null and the copies below throw after the base
      // data has already been copied.
      CopyTableData(src as TableBase, false);
      XMLTable dest = src as XMLTable;
      this.m_XMLSchema = dest.m_XMLSchema;
      this.m_XMLRootElement = dest.m_XMLRootElement;
      this.m_storeAs = dest.m_storeAs;
      this.m_objectIdentifier = dest.m_objectIdentifier;
    }


    internal static bool BatchUpdate(Hashtable tables,
      Connection con, bool refresh)
    {
      bool isTableDropped = true;

      return isTableDropped;
    }
  }
}
