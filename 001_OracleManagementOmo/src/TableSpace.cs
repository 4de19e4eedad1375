using System;
using System.Collections;
using System.Data;

using Oracle.DataAccess.Client;

//It's appropriate to use "DataAccess" instead of "MELTALIN" here
//since they represent Oracle data type converters
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// Represents a TableSpace on an Oracle instance. 
  /// </summary>
  public class TableSpace: OmoObject
  {
    /// <summary>
    /// This is loaded lazily. Each fetch swaps in a new instance, and a failed fetch leaves it
    /// null.
    /// </summary>
    private PhysicalAttributesClause m_physicalAttrs;

    // Flag that tell us if physical attributes have been fetched from database
	private bool m_bPhysicalAttribsFetched;

    internal TableSpaceContents m_contents; 

    //Constructor 
    internal TableSpace(Connection connection)
      : base(TypeOfDatabaseObject.TableSpace)
    {
      m_parent = connection;
      m_conn = (Connection)connection;
      m_schema = string.Empty;
      m_ownerSchema = string.Empty;
      m_physicalAttrs = new PhysicalAttributesClause();
    }

    /// <summary>
    /// A collection of physical attribute clauses on the tablespace. 
    /// </summary>
    public PhysicalAttributesClause PhysicalAttributes
    {
      get 
      {
        // An object that is not in the database returns the attributes it already holds and runs
        // no query.
        if (this.m_state == ObjectState.InDatabase)
        {
          // For an object in the database, reading this before Initialize throws.
          if (m_isInitialized == false)
            throw new InvalidOperationException();
          // The query runs once, then again only after InitAttributes clears the flag, which
          // happens on refresh or ReInitialize.
          if (m_bPhysicalAttribsFetched == false) 
          {
            FetchPhysicalAttributes();
          }
        }
        return m_physicalAttrs;
      }
    }

    /// <summary>
    /// The TableSpaceContents enum value, which represents TEMPORARY, 
    /// UNDO, or PERMANENT. 
    /// </summary>
    public TableSpaceContents Contents
    {
      get
      {
        return m_contents;
      }
    }

    /// <summary>
    /// Initializes the object. Prepares it for adding to the parent.
    /// </summary>
    public override void Initialize() 
    {
      //Initialize it only if it has been "touched"
      if (m_state == ObjectState.NotInDatabase)
        throw new InvalidOperationException();
      
      // A second call does nothing.
      if (m_isInitialized == true)
        return; //Already initialized
      
      m_isInitialized = true;
    }

    // Redo getting information about this tablespace from the database.
    // If the tablespace no longer exists because it is 
    // deleted, the object is put in the <c> NotInDatabase </c> state.
    protected override void DoRefresh() 
    {
      if (m_state == ObjectState.NotInDatabase ||
          m_isInitialized == false)
        throw new InvalidOperationException();

      // There is no handle to the physical attributes for the tablespace.
      // So reset the flag so they are updated on the next property get.
      InitAttributes();

      OracleDataReader dr = null;
      ArrayList paramList = new ArrayList();
      try
      {
        // The name is captured before the fill loop because FillTableSpaceProperties overwrites
        // m_name. The old name is the key whose cache entry gets replaced.
        string tableSpaceName = m_name;

        paramList.Add(new OracleParameter(KeywordTokens.NAME, OracleDbType.Varchar2,
                      m_name,
                      ParameterDirection.Input));
        string strQuery = ConnectionSQLContainer.GetBasicTblSpcSQL(
                  m_conn.DBVersion, true, false);

        dr = Utils.Execute(m_conn, strQuery, paramList, true, false, null);

        int cnt = 0;
        while (dr.Read() == true)
        {
          cnt++;
          FillTableSpaceProperties(dr, true);
        }

        // No rows means the tablespace is gone. The object is removed from the connection and
        // reset, and OBJECT_DELETED is thrown.
        if (cnt == 0)
          HandleBackendObjectDeletion(true);
        else
        {
          // From 8.1.5, tablespace names must be unique across the database
          ((Connection)m_parent).GetTableSpaces(false).ReplaceInHash(null, tableSpaceName, this);
        }
      }
      catch (OracleException eoo)
      {
        throw new OmoException(eoo);
      }
      finally
      {
        if (dr != null)
          dr.Dispose();
        // The parameters are disposed here even when the query or the fill throws.
        Utils.DisposeParamArray(paramList);
      }
    }

    // Fills the given table space object with properties from the underlying
    // OracleReader object. The OracleReader object is usually the result of a 
    // SQL query.
    // The parameter bFillBasicPpts decides whether the properties being fetched
    // are the ones fetched during initial refresh or lazily. 
    internal void FillTableSpaceProperties(OracleDataReader reader,
                                           bool bFillBasicPpts)
    {
      object value;

      // The reader must contain the columns for the chosen mode: NAME and CONTENTS for the basic
      // load, the storage columns otherwise.
      if (bFillBasicPpts == true)
      {
        // We fetched only the basic properties from database
        m_name = reader[SchemaKeywordTokens.NAME] as string;
        value = reader[SchemaKeywordTokens.CONTENTS];
        // A NULL CONTENTS value leaves m_contents as it was.
        if ((value is DBNull) == false)
        {
          m_contents = Utils.GetTableSpaceContents(value as string);
          if (m_contents == (TableSpaceContents)Utils.ENTRY_NOT_FOUND)
            throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
        }
      }
      else
      {
        // We fethced the physical attributes from the database
        value = reader[SchemaKeywordTokens.LOGGING];
        if ((value is DBNull) == false)
        {
          string strLogging = value as string;
          // Only the exact LOGGING or NOLOGGING strings are accepted. Anything else is an internal
          // error, and NULL leaves Logging unchanged.
          if (strLogging == SchemaKeywordTokens.LOGGING)                    
            m_physicalAttrs.Logging = true;
          else if (strLogging == SchemaKeywordTokens.NOLOGGING)
            m_physicalAttrs.Logging = false;
          else
            throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
        }

        int ordinalInitExtent = reader.GetOrdinal(SchemaKeywordTokens.INITIAL_EXTENT);
        value = reader.GetOracleValue(ordinalInitExtent);
        // The unit is set to Bytes even when the value is NULL.
        m_physicalAttrs.InitialExtentUnit = MemoryUnit.Bytes;
        // GetOracleValue returns a NUMBER column as OracleDecimal, and NULL as OracleDecimal.Null
        // rather than DBNull, which is why IsNull is checked and not DBNull.
        OracleDecimal dec = (OracleDecimal)value;
        if (dec.IsNull == false)
          m_physicalAttrs.InitialExtent = dec;
        else
          m_physicalAttrs.InitialExtent = -1;

        int ordinalNxtExtent = reader.GetOrdinal(SchemaKeywordTokens.NEXT_EXTENT);
        value = reader.GetOracleValue(ordinalNxtExtent);
        m_physicalAttrs.NextExtentUnit = MemoryUnit.Bytes;
        dec = (OracleDecimal)value;
        if (dec.IsNull == false)
          m_physicalAttrs.NextExtent = dec;
        else
          m_physicalAttrs.NextExtent = -1;

        int ordinalMinExt = reader.GetOrdinal(SchemaKeywordTokens.MIN_EXTENTS);
        value = reader.GetOracleValue(ordinalMinExt);
        dec = (OracleDecimal)value;
        // There is no -1 fallback here. A NULL leaves MinimumExtents at the value the new clause
        // was created with.
        if (dec.IsNull == false)
          m_physicalAttrs.MinimumExtents = dec;
        int ordinalMaxExt = reader.GetOrdinal(SchemaKeywordTokens.MAX_EXTENTS);
        value = reader.GetOracleValue(ordinalMaxExt);
        dec = (OracleDecimal)value;
        if (dec.IsNull == false)
          m_physicalAttrs.MaximumExtents = dec;
        else
          m_physicalAttrs.MaximumExtents = -1;

        int ordinalPctInc = reader.GetOrdinal(SchemaKeywordTokens.PCT_INCREASE);
        value = reader.GetOracleValue(ordinalPctInc);
        dec = (OracleDecimal)value;
        if (dec.IsNull == false)
          m_physicalAttrs.PercentIncrease = dec;
        else
          m_physicalAttrs.PercentIncrease = -1;
      }
    }

    // Handles the deletion of this object from the database by other executing
    // sessions. It does so by updating/removing entries from its cache, and
    // changing the state of this object.
    private void HandleBackendObjectDeletion(bool throwException)
    {
      ((Connection)m_parent).RemoveTableSpace(this);
      // The object is reset before the throw so that callers catching the exception see it in the
      // NotInDatabase state.
      ReInitialize();

      // This line must be last
      if (throwException == true)
        throw new OmoException(ErrRes.OBJECT_DELETED, InternalName);
    }

    internal override void ReInitialize()
    {
      // After this, Initialize and DoRefresh throw until the state changes, and physical
      // attributes will be fetched again.
      m_state = ObjectState.NotInDatabase;
      m_internalState = InternalObjectState.New;
      m_isInitialized = false;
      InitAttributes();
    }

    /// <summary>
    /// If several rows come back, the last row's values win. With no rows, the fresh empty clause
    /// is kept and the flag is still set.
    /// </summary>
    private void FetchPhysicalAttributes()
    {
      // Re-create the object with no properties being set
      m_physicalAttrs = new PhysicalAttributesClause();
      OracleDataReader dr = null;

      try
      {
        ArrayList paramList = new ArrayList();

        paramList.Add(new OracleParameter(KeywordTokens.NAME, OracleDbType.Varchar2,
                     m_name,
                     ParameterDirection.Input));
        string strQuery = ConnectionSQLContainer.GetTblSpcPhysicalAttribsSQL(
                  m_conn.DBVersion, true);

        dr = Utils.Execute(m_conn, strQuery, paramList, true, false, null);
        while (dr.Read() == true)
        {
          FillTableSpaceProperties(dr, false);
        }
        // The flag is set only after every row has been read. On an error it stays false, so the
        // next property get tries again.
        m_bPhysicalAttribsFetched = true;        
      }
      catch (OracleException eoo)
      {
        m_physicalAttrs = null;
        throw new OmoException(eoo);
      }
      finally
      {
        if (dr != null)
          dr.Dispose();
      }
    }

    // Initializes the attributes. Design pattern followed in this typically
    // Contains only members that are lazily loaded in a shallow load.
    // This function is called before refresh, or by the constructor.
    protected internal void InitAttributes()
    {
      // Most problems in this algorithm stem from the fact that when data members
      // are fetched, they may become undefined when a refresh occurs, or certain
      // changes are made that don't need a refresh, and may leak memory. The rule
      // of the thumb is to set the flag in this function to false and in doing so 
      // make sure that the getters will have to re-fetch data from database on
      // its next invocation.
      m_bPhysicalAttribsFetched = false;
    }
  } //OmoObject subclass
}
