/*
 * Supplies the SQL text used to load XML schema metadata, chosen by database version. BaseSQLList
 * holds the default queries as constants that are read through virtual properties. SQLList9iR2
 * swaps in refresh queries that skip ALL_OBJECTS and has no batch date query, while SQLList10g
 * keeps the defaults. The static methods at the bottom pick the version's list through GetInstance
 * and return its strings; nothing here opens a connection or binds parameters.
 */
using System;
using Oracle.DataAccess.Client;
using System.Text;

namespace Oracle.Management.Omo
{
  /* ***************************************
   *  Updated for 8215060  SCHEMA IS LOCKED
   * The source is now accessed only when required. That is after the initialized     
   * or after Source call is made.
   * Every Source call, hence refreshes source.
   * No Schema call will refresh source after the initialize again, since its cached  
   */
  class XMLSchemaSQLContainer
  {
    #region Column names

    /// <summary>
    /// TypeOwner and SourceOwner name the same column, OWNER, and TypeName and SourceName name the
    /// same column, INT_OBJNAME.
    /// </summary>
    protected internal const string TypeOwner = "OWNER";
    protected internal const string TypeName = "INT_OBJNAME";
    protected internal const string SourceOwner = "OWNER";
    protected internal const string SourceName = "INT_OBJNAME";

    //Refresh Object Name SQL
    protected internal const string ObjName = "OBJECT_NAME";
    protected internal const string ObjOwner = "OWNER";
   
    #endregion

    #region SQL queries local variable

    /// <summary>
    /// Each query is a const that is read only through a virtual PROP property. Constants cannot be
    /// overridden, so a subclass changes a query by redeclaring the constant and overriding the
    /// property that reads it.
    /// </summary>
    private class BaseSQLList
    {
      //SQL Queries
      protected const string XMLSchemaRefreshQuerySch = @"
SELECT	CREATED,
				LAST_DDL_TIME, 
				SCHEMA_URL,
				STATUS, 
				LOCAL, 
				SCH.SCHEMA.GETCLOBVAL() SCHEMATEXT, 
				INT_OBJNAME NAME, 
				QUAL_SCHEMA_URL 
FROM    ALL_XML_SCHEMAS SCH,
				ALL_OBJECTS OBJ
WHERE   INT_OBJNAME =:NAME 
AND     SCH.OWNER = :SCHEMA
AND     SCH.INT_OBJNAME = OBJ.OBJECT_NAME
AND     OBJ.SUBOBJECT_NAME IS NULL";
      protected const string XMLSchemaRefreshQuery = @"
SELECT  CREATED,
				LAST_DDL_TIME, 
				SCHEMA_URL,
				STATUS, 
				LOCAL, 
				INT_OBJNAME NAME, 
				QUAL_SCHEMA_URL 
FROM    ALL_XML_SCHEMAS SCH,
				ALL_OBJECTS OBJ
WHERE   INT_OBJNAME =:NAME 
AND     SCH.OWNER = :SCHEMA
AND     SCH.INT_OBJNAME = OBJ.OBJECT_NAME
AND     OBJ.SUBOBJECT_NAME IS NULL";
      /// <summary>
      /// Reads only ALL_XML_SCHEMAS, so an initialize gets no dates, no status and no schema text.
      /// </summary>
      protected const string XMLSchemaInitializeQuery = @"
SELECT  SCHEMA_URL, 
				LOCAL, 
				INT_OBJNAME NAME, 
				QUAL_SCHEMA_URL 
FROM    ALL_XML_SCHEMAS SCH
WHERE   INT_OBJNAME = :NAME 
AND     SCH.OWNER = :SCHEMA";
      /// <summary>
      /// The constant INFOTYPE value labels the kind of each row: SOURCEINFO here, and TYPEINFO and
      /// DATEINFO in the two batch queries below. The angle-bracket placeholder must be replaced
      /// with a filter before the text is valid SQL.
      /// </summary>
      protected const string XMLSchemaSourceQuery = @"
SELECT  OWNER,
				INT_OBJNAME NAME,
				SCH.SCHEMA.GETCLOBVAL() SCHEMATEXT,
				'SOURCEINFO' INFOTYPE
FROM    ALL_XML_SCHEMAS SCH
WHERE   <WHERECLAUSESRC>";
      protected const string XMLSchemaBatchRefreshSchQuery = @"
SELECT  OWNER,
				SCHEMA_URL, 
				LOCAL, 
				INT_OBJNAME NAME, 
				QUAL_SCHEMA_URL,
				'TYPEINFO' INFOTYPE
FROM    ALL_XML_SCHEMAS SCH
WHERE   <WHERECLAUSETYP>";
      protected const string XMLSchemaBatchRefreshDteQuery = @"
SELECT  OWNER,
        OBJECT_NAME NAME, 
				CREATED,
				LAST_DDL_TIME,
				STATUS,
				'DATEINFO' INFOTYPE
FROM    ALL_OBJECTS
WHERE   <WHERECLAUSEOBJ>";
      protected const string XMLSchemaObjectNameQuery = @"
SELECT  INT_OBJNAME NAME
FROM    ALL_XML_SCHEMAS
WHERE   SCHEMA_URL = :SCHEMAURL";


      protected virtual string XMLSchemaRefreshQuerySchPROP { get { return XMLSchemaRefreshQuerySch; } }

      protected virtual string XMLSchemaRefreshQueryPROP { get { return XMLSchemaRefreshQuery; } }

      protected virtual string XMLSchemaInitializeQueryPROP { get { return XMLSchemaInitializeQuery; } }

      protected virtual string XMLSchemaSourceQueryPROP { get { return XMLSchemaSourceQuery; } }

      protected virtual string XMLSchemaBatchRefreshSchQueryPROP { get { return XMLSchemaBatchRefreshSchQuery; } }

      protected virtual string XMLSchemaBatchRefreshDteQueryPROP { get { return XMLSchemaBatchRefreshDteQuery; } }

      protected virtual string XMLSchemaObjectNameQueryPROP { get { return XMLSchemaObjectNameQuery; } }

      /// <summary>
      /// A single-object filter that GetSourceSQL puts in place of &lt;WHERECLAUSESRC&gt;; it binds
      /// :NAME and :SCHEMA.
      /// </summary>
      protected string SourceWhereClause = "\r\n        INT_OBJNAME=:NAME AND OWNER = :SCHEMA";


      protected virtual string SourceWhereClausePROP { get { return SourceWhereClause; } }

      protected string XmlSchemaBasicPropertiesSQL = @"
SELECT  CREATED, 
				LAST_DDL_TIME, 
        STATUS 
FROM    ALL_OBJECTS
WHERE   OBJECT_NAME = :NAME 
AND			OBJECT_TYPE = :TYPE";

      protected virtual string XmlSchemaBasicPropertiesSQLPROP { get { return XmlSchemaBasicPropertiesSQL; } }

      internal virtual string GetInitializeSQL() { return XMLSchemaInitializeQueryPROP; } 

      internal virtual string GetRefreshSQL() { return XMLSchemaRefreshQueryPROP; }

      internal virtual string GetRefreshSourceSQL() { return XMLSchemaRefreshQuerySchPROP; }

      internal virtual string GetSourceSQL() { return XMLSchemaSourceQueryPROP.Replace("<WHERECLAUSESRC>", SourceWhereClausePROP); }

      internal virtual string GetObjNameSQL() { return XMLSchemaObjectNameQueryPROP;}

      #region SQL for Batch Initialize and Refresh.
      internal virtual string GetBatchRefreshTypeSQL() { return XMLSchemaBatchRefreshSchQueryPROP; }

      internal virtual string GetBatchRefreshDatesSQL() { return XMLSchemaBatchRefreshDteQueryPROP; }

      /// <summary>
      /// Unlike GetSourceSQL, this returns the source query with its placeholder still in place, so
      /// the batch caller must supply the filter.
      /// </summary>
      internal virtual string GetBatchRefreshSrcSQL() { return XMLSchemaSourceQueryPROP; }
      #endregion
      internal virtual string GetBasicPropertiesSQL() { return XmlSchemaBasicPropertiesSQLPROP; }
    }
    /// <summary>
    /// Redeclares the two refresh queries without the ALL_OBJECTS join and overrides their
    /// properties. Without those overrides, the inherited properties would still return the base
    /// constants.
    /// </summary>
    private class SQLList9iR2 : BaseSQLList
    {
      protected const string XMLSchemaRefreshQuerySch = @"
SELECT  SCHEMA_URL,
				LOCAL, 
				SCH.SCHEMA.GETCLOBVAL() SCHEMATEXT, 
				INT_OBJNAME NAME, 
				QUAL_SCHEMA_URL 
FROM    ALL_XML_SCHEMAS SCH
WHERE   INT_OBJNAME = :NAME 
AND     OWNER = :SCHEMA";
      protected const string XMLSchemaRefreshQuery = @"
SELECT  SCHEMA_URL,
			  LOCAL, 
			  INT_OBJNAME NAME, 
			  QUAL_SCHEMA_URL 
FROM    ALL_XML_SCHEMAS SCH
WHERE   INT_OBJNAME = :NAME 
AND     OWNER = :SCHEMA";

      /// <summary>
      /// Created on the first GetInstance call and reused after that.
      /// </summary>
      private static SQLList9iR2 m_instance;
      internal static BaseSQLList GetInstance()
      {
        if (m_instance == null)
        {
          m_instance = new SQLList9iR2();
        }
        return m_instance;
      }

      protected override string XMLSchemaRefreshQuerySchPROP { get { return XMLSchemaRefreshQuerySch; } }

      protected override string XMLSchemaRefreshQueryPROP { get { return XMLSchemaRefreshQuery; } }

      /// <summary>
      /// This version has no dates query, so GetBatchDateSQL returns an empty string instead of
      /// SQL.
      /// </summary>
      internal override string GetBatchRefreshDatesSQL() { return String.Empty; }
    }

    private class SQLList10g : BaseSQLList
    {
      private static SQLList10g m_instance;
      internal static BaseSQLList GetInstance()
      {
        if (m_instance == null)
        {
          m_instance = new SQLList10g();
        }
        return m_instance;
      }
    }
    #endregion
    #region Get Item

    /// <summary>
    /// Versions are tested from newest down, so any version at or above Ora10g gets the 10g list.
    /// Versions from Ora9iR2 up to just below Ora10g get the 9iR2 list, and anything older throws
    /// OmoException with NOT_SUPPORTED_IN_THIS_VERSION.
    /// </summary>
    static private BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion)
    {
      if (pDatabaseVersion >= DatabaseVersion.Ora10g)
      {
        return SQLList10g.GetInstance();
      }
      else if (pDatabaseVersion >= DatabaseVersion.Ora9iR2)
      {
        return SQLList9iR2.GetInstance();
      }
      throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, null);
    }

    /// <summary>
    /// An object that is not initialized always gets the initialize query, whatever
    /// pIsSourceAccessed is; once it is initialized, the flag chooses the refresh query with or
    /// without schema text. For example, Ora10g with (true, false) returns the refresh query joined
    /// to ALL_OBJECTS without SCHEMATEXT, and Ora9iR2 with (false, true) returns the initialize
    /// query.
    /// </summary>
    internal static string GetInitializeRefreshSQL(DatabaseVersion pDBVersion, bool pIsInitialized, bool pIsSourceAccessed)
    {
      BaseSQLList aSQLList = GetInstance(pDBVersion);
      System.Text.StringBuilder strbld = new System.Text.StringBuilder();
      if (pIsInitialized && pIsSourceAccessed == true)
      {
        strbld.Append(aSQLList.GetRefreshSourceSQL());
      }
      else if (pIsInitialized && pIsSourceAccessed == false)
      {
        strbld.Append(aSQLList.GetRefreshSQL());
      }
      else
      {
        strbld.Append(aSQLList.GetInitializeSQL());
      }
      return strbld.ToString();
    }

    /// <summary>
    /// Returns the batch type query with &lt;WHERECLAUSETYP&gt; not yet replaced; the StringBuilder
    /// only copies the text.
    /// </summary>
    internal static string GetBatchSchemaSQL(DatabaseVersion pDBVersion)
    {
      BaseSQLList aSQLList = GetInstance(pDBVersion);
      System.Text.StringBuilder strbld = new System.Text.StringBuilder();
      return strbld.Append(aSQLList.GetBatchRefreshTypeSQL()).ToString();
    }

    /// <summary>
    /// May return an empty string, which happens for 9iR2 databases.
    /// </summary>
    internal static string GetBatchDateSQL(DatabaseVersion pDBVersion)
    {
      BaseSQLList aSQLList = GetInstance(pDBVersion);
      return aSQLList.GetBatchRefreshDatesSQL();
    }

    internal static string GetBatchSrcSQL(DatabaseVersion pDBVersion)
    {
      BaseSQLList aSQLList = GetInstance(pDBVersion);
      System.Text.StringBuilder strbld = new System.Text.StringBuilder();
      return strbld.Append(aSQLList.GetBatchRefreshSrcSQL()).ToString();
    }
    internal static string GetSourceSQL(DatabaseVersion pDBVersion)
    {
      return GetInstance(pDBVersion).GetSourceSQL();
    }

    internal static string GetObjNameSQL(DatabaseVersion pDBVersion)
    {
      return GetInstance(pDBVersion).GetObjNameSQL();
    }

    internal static string GetBasicPropertiesSQL(DatabaseVersion pDBVersion)
    {
      return GetInstance(pDBVersion).GetBasicPropertiesSQL();
    }
    #endregion
  }
}
