using System;
using System.Collections;
using System.Data;
using Oracle.DataAccess.Client;
using System.Text;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// Represents a <i>Transformation</i> objects in the database.
  /// </summary>
  public class Transformation:OmoObject
  {
    #region private variables
    /// <summary>
    /// Stays -1 until a row with a non-null TRANSFORMATION_ID is read.
    /// </summary>
    private int m_id = -1;
    private bool m_bUseDBATable = false;
    #endregion

    #region public properties
    /// <summary>
    /// Returns the ID of the transform
    /// </summary>
    public int ID
    {
      get
      {
        return m_id;
      }
    }

    #endregion

    #region internal methods

    /// <summary>
    /// Sets/Gets whether to use DBA_XS_TRANSFORMATIONS view to get the Transformation objects 
    /// or ALL_XS_TRANSFORMATIONS view. If DBA_XS_TRANSFORMATIONS view is used OMO also shows 
    /// the Tansformation objects for the other users.
    /// </summary>
    internal bool UseDBATable
    {
      set
      {
        m_bUseDBATable = value;
      }
      get
      {
        return m_bUseDBATable;
      }

    }


    #endregion
    #region constructors
    /// <summary>
    /// Constructor to be used by OMO only
    /// </summary>
    /// <param name="paramSchema">The Schema object to which the Transformation object belongs</param>
    public Transformation(Schema paramSchema)
      : base(SchemaObjectType.Transformation, TypeOfDatabaseObject.Transformation)
    {
      // A null schema is rejected before any state is taken from it.
      if (paramSchema == null)
      {
        throw new System.ArgumentNullException();
      }
      m_parent = paramSchema;
      m_conn = m_parent.m_conn;
      m_schema = m_parent.m_schema;
      m_ownerSchema = m_parent.OwnerSchemaName;    
      // New objects start with the DBA view. They switch to the ALL view only after error 942.
      m_bUseDBATable = true;
    }

    #endregion

    #region inherited methods
    public override void Initialize()
    {
      // Only an object already in the database becomes initialized. A new one stays uninitialized,
      // so DoRefresh rejects it.
      if (this.m_state == ObjectState.InDatabase)
        m_isInitialized = true;
    }



    protected override void DoRefresh()
    {
      if (m_state == ObjectState.NotInDatabase || !m_isInitialized)
        throw new System.InvalidOperationException();

      GetDataFromDB();   
    }

    public override void GetBasicProperties(out DateTime dtCreated, out DateTime dtLastModified, out Status status)
    {
      throw new NotSupportedException();
    }
    #endregion

    #region code to get 

    /// <summary>
    /// Fills the Trnsformation object data from the database to the local variables
    /// </summary>
    /// <param name="dataRead">A OracleDataReader object that is returned by running a TransformationSqlList
    /// SQL statement in the workhorse.
    /// </param>
    internal void FillTransformationData(OracleDataReader dataRead)
    {
      object objTransformationID = dataRead["TRANSFORMATION_ID"];
      if (!(objTransformationID is System.DBNull))
        m_id = Convert.ToInt32(objTransformationID);

      m_name = (string)dataRead["NAME"];
      // With the ALL view, the owner is set to the connection's owner schema rather than read from
      // the row. The NAME cast throws if the column is NULL.
      if (m_bUseDBATable)
        m_ownerSchema = (string)dataRead["OWNER"];
      else
        m_ownerSchema = m_conn.m_ownerSchema;
    }

    /// <summary>
    /// Fills the Transformation object data in a Hasttable
    /// </summary>
    /// <param name="hashTransformations"> Hashtable containing Transformation objects with the 
    /// object's name and indexed by owner.objectname
    /// </param>
    /// <param name="conn">The Connection object used to execute database statements</param>
    internal static bool BatchRefresh(Hashtable hashTransformations, Connection conn)
    {
      bool bStillValid = true;

      // An empty batch returns true without querying.
      if (hashTransformations.Count <= 0)
        return bStillValid;

      OracleDataReader transformationReader = null;
      try
      {
        bool bUseDBAXStransformationsTable = true;

        StringBuilder strWhereClause = new StringBuilder();
        strWhereClause.Append("(");
        bool bFirst = true;
        foreach (DictionaryEntry de in hashTransformations)
        {
          Transformation transf = de.Value as Transformation;
          if (!bFirst)
            strWhereClause.Append(" ").Append("OR").Append(" ");
          bFirst = false;
          strWhereClause.Append("(");
          // Both values are escaped string literals. Two entries give ((OWNER = 'A' AND NAME =
          // 'T1') OR (OWNER = 'B' AND NAME = 'T2')).
          strWhereClause.Append("OWNER").Append(" ").Append("=").Append(" ").Append("'").Append(Utils.EscapeSpecialStringLiteralCharacters(transf.m_ownerSchema)).Append("'");
          strWhereClause.Append(" ").Append("AND").Append(" ");
          strWhereClause.Append("NAME").Append(" ").Append("=").Append(" ").Append("'").Append(Utils.EscapeSpecialStringLiteralCharacters(transf.m_name)).Append("'");
          strWhereClause.Append(")");

          // Every object is marked Dropped before the query. Rows read back restore their state
          // through SetStates, and whatever is still Dropped is removed below. Marking must
          // therefore come first.
          transf.m_internalState = InternalObjectState.Dropped;
          transf.m_state = ObjectState.NotInDatabase;
        }
        strWhereClause.Append(")");
        string strQuery = TransformationSqlList.GetTransformationRefreshQuery(bUseDBAXStransformationsTable,
                                                                              true).Replace("<WHERECLSMARKER>",
           (strWhereClause.ToString()));
        try
        {

          transformationReader = Utils.Execute(conn, strQuery, null, true, false, null);
        }
        catch (OracleException ex)
        {
          if (transformationReader != null)
          {
            transformationReader.Dispose();
            transformationReader = null;
          }

          // Oracle error 942 means the table or view does not exist. It switches the batch to the
          // ALL view, and any other error is wrapped and rethrown.
          if (ex.Number == 942)
          {
            // DBA_XS_TRANSFORMATIONS table may not be present so try with ALL table.
            bUseDBAXStransformationsTable = false;
          }
          else
            throw new OmoException(ex);
        }
        if (!bUseDBAXStransformationsTable)
        {
          strWhereClause = new StringBuilder();
          strWhereClause.Append("(");
          bFirst = true;
          foreach (DictionaryEntry de in hashTransformations)
          {
            Transformation transf = de.Value as Transformation;
            // The fallback query asks only about transformations owned by the connection's schema.
            // The rest stay Dropped and are removed below.
            if (transf.m_ownerSchema.Equals(conn.m_ownerSchema))
            {
              if (!bFirst)
                strWhereClause.Append(" ").Append("OR").Append(" ");
              bFirst = false;
              strWhereClause.Append("NAME").Append(" ").Append("=").Append(" ").Append("'").Append(Utils.EscapeSpecialStringLiteralCharacters(transf.m_name)).Append("'");
            }
          }
          strWhereClause.Append(")");
          // bFirst still true means no entry belongs to the connection's schema. No query runs,
          // which avoids the empty "()" condition, and every entry is then removed.
          if (!bFirst)
          {
            strQuery = TransformationSqlList.GetTransformationRefreshQuery(bUseDBAXStransformationsTable, true).Replace("<WHERECLSMARKER>", (strWhereClause.ToString()));
            transformationReader = Utils.Execute(conn, strQuery, null, true, false, null);
          }
        }

        if (transformationReader != null)
        {
          while (transformationReader.Read())
          {
            string strObjName = string.Empty;
            string strObjOwner = string.Empty;
            object objTemp = transformationReader["NAME"];
            strObjName = objTemp as string;
            if (bUseDBAXStransformationsTable)
            {
              objTemp = transformationReader["OWNER"];
              strObjOwner = objTemp as string;
            }
            else
            {
              strObjOwner = conn.m_ownerSchema;
            }

            // The key must be exactly owner.name as returned, for example HR.T1. A row that
            // matches no entry is an internal error.
            Transformation transformation = (Transformation)hashTransformations[strObjOwner + "." + strObjName];
            if (transformation == null)
              throw new OmoException(ErrRes.OMO_INTERNAL_ERR);

            // The old owner and name are kept so the schema can re-index the object if the fill
            // changes them.
            string strOldOwner = transformation.m_ownerSchema;
            string strOldName = transformation.m_name;

            // Set before FillTransformationData, which reads OWNER only when this is true.
            transformation.UseDBATable = bUseDBAXStransformationsTable;
            transformation.FillTransformationData(transformationReader);
            transformation.SetStates();
            (transformation.m_parent as Schema).NameOwnerChanged(transformation, strOldOwner, strOldName, SchemaObjectType.Transformation);
          }
        }

        foreach (DictionaryEntry de in hashTransformations)
        {
          Transformation transformation = de.Value as Transformation;
          // An entry not matched by any row is removed from its schema and reinitialized, and the
          // batch reports false.
          if (transformation.m_internalState == InternalObjectState.Dropped)
          {
            (transformation.Parent as Schema).RemoveDBObject(transformation,SchemaObjectType.Transformation);
            transformation.ReInitialize();
            bStillValid = false;
          }
        }
      }
      catch (OracleException ex)
      {
        // A 942 raised here, for example by the fallback query, is ignored, and the current
        // bStillValid is returned.
        if (ex.Number == 942)
        {
          // XS_TRANSFORMATIONS not registered with schema
          // Don't do anything about it
        }
        else
          throw new OmoException(ex);
      }
      finally
      {
        // The reader is disposed on every path, including the rethrows above.
        if (transformationReader != null)
          transformationReader.Dispose();
      }
      return bStillValid;
    }

    /// <summary>
    /// Sets the Transformation's states after a refresh from the database, to In Database and set other status variables accordingly.
    /// </summary>
    protected void SetStates()
    {
      m_isInitialized = true;
      m_state = ObjectState.InDatabase;
      m_internalState = InternalObjectState.Database;
    }

    /// <summary>
    /// Gets the data about the Transformation object from the database and fills the local variables
    /// </summary>
    private void GetDataFromDB()
    {
      OracleDataReader transformationReader = null;
      try
      {
        int iRowCount = 0;
        if (m_bUseDBATable)
        {
          // Single-object form with bound :OWNER and :NAME parameters.
          string sqlToExec = TransformationSqlList.GetTransformationRefreshQuery(m_bUseDBATable,false);

          ArrayList arlParam = new ArrayList();
          arlParam.Add(new OracleParameter("OWNER", OracleDbType.Varchar2,
            m_ownerSchema, ParameterDirection.Input));
          arlParam.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input));
          try
          {
            transformationReader = Utils.Execute(m_conn, sqlToExec, arlParam, true, false, null);
          }
          catch (OracleException ex)
          {
            if (transformationReader != null)
              transformationReader.Dispose();

            // The switch to the ALL view is stored in the field, so later refreshes of this object
            // skip the DBA view.
            if (ex.Number == 942)
            {
              // DBA_XS_TRANSFORMATIONS not registered with schema or the schema may have a
              // a synonym DBA_XS_TRANSFORMATIONS and it could be pointing to a view or table 
              // which the connected user may not have select permission.
              // Note that OMO wants to use DBA_XS_TRANSFORMATIONS only to get 
              // information about the Transformations objects owned by other schemas
              m_bUseDBATable = false;
            }
            else
              throw new OmoException(ex);
          }

        }
        if (!m_bUseDBATable)
        {
          // Without the DBA view, only the connection's own schema can be read. An object owned
          // elsewhere is treated as deleted, and OBJECT_DELETED is thrown.
          if (m_ownerSchema.Equals(m_conn.m_ownerSchema))
          {
            ArrayList arlParam = new ArrayList();
            arlParam.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input));
            string sqlToExec = TransformationSqlList.GetTransformationRefreshQuery(m_bUseDBATable, false);

            transformationReader = Utils.Execute(m_conn, sqlToExec, arlParam, true, false, null);
          }
          else
          {
            HandleBackendObjectDeletion(true);
            return;
          }
        }

        // Kept before the fill so NameOwnerChanged can find the object under its old key.
        string strOldOwnerSchemaName = m_ownerSchema;
        string strOldName = m_name;

       
        while (transformationReader.Read())
        {
          FillTransformationData(transformationReader);
          iRowCount++;
        }
        // SetStates runs even when no row was read. In that case the deletion handling below
        // immediately removes and reinitializes the object.
        SetStates();

        if (iRowCount == 0)
          HandleBackendObjectDeletion(true);
        else
          (m_parent as Schema).NameOwnerChanged(this, strOldOwnerSchemaName, strOldName,SchemaObjectType.Transformation);
      }
      catch (OracleException ex)
      {
        throw new OmoException(ex);
      }
      finally
      {
        if (transformationReader != null)
          transformationReader.Dispose();
      }
    }

    /// <summary>
    /// Deactivate the database object from the OMO collection
    /// and remove from its existence in OMO
    /// <param name="throwException">Throws an OmoException if true</param>
    /// </summary>
    protected void HandleBackendObjectDeletion(bool throwException)
    {
      (m_parent as Schema).RemoveDBObject(this,SchemaObjectType.Transformation);
      // The object is removed from its schema before it is reinitialized. The error message names
      // the object by its qualified internal owner and name.
      ReInitialize();
      if (throwException)
      {
        int iErrCode = ErrRes.OBJECT_DELETED;
        string[] args = new string[1];     
        args[0] = Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true);
        throw new OmoException(iErrCode, args);
      }
    }
    #endregion
  }
}
