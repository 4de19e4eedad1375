/*
 * Wraps one database connection's schema and forwards lookups, renames, additions and removals of
 * schema objects to that connection. Nearly every method requires Initialize to have been called
 * first and throws InvalidOperationException otherwise. BatchRefresh and BatchInitialize collect
 * the given objects into a hashtable keyed by "owner.name" and hand it, with the connection, to
 * the batch routine of the class matching the object type. The two Check methods run a per-version
 * query to see whether a type still exists as its recorded kind, and if not, swap the cached
 * object for one of the other kind.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo 
{
  /// <summary>
  /// This class wraps the schema of a database connection.
  /// Among the functions provided by the connection is retrieving a list of
  /// objects and their types within that connection. 
  /// </summary>
  ///

  public class Schema : OmoObject
  {

    #region public methods


    /// <summary>
    /// Marks this schema as initialized.
    /// </summary>
    public override void Initialize()
    {
      // Only sets the flag that the other members check, and calling it again does nothing; no
      // database work happens here.
      if (!m_isInitialized)
      {
        m_isInitialized = true;
      }
    }

    /// <summary>
    /// Verifies that this schema has been initialized.
    /// </summary>
    protected override void DoRefresh()
    {
        // Refreshing a schema loads nothing; it only rejects use before Initialize.
        if (!m_isInitialized)
        {
            throw new InvalidOperationException();
        }
        
    }
    #endregion public methods

    /// <summary>
    /// Every object passed in must already be initialized, unlike BatchInitialize, which skips
    /// initialized ones. An empty list is rejected with ArgumentException rather than treated as a
    /// no-op. The result is whatever the chosen type's BatchRefresh returns.
    /// </summary>
    private bool BatchRefresh(SchemaObjectType objtype, ArrayList objList)
    {
        if (!m_isInitialized)
        {
            throw new InvalidOperationException();
        }

        if (objList == null)
        {
            throw new ArgumentNullException();
        }

        if (objList.Count == 0)
        {
            throw new ArgumentException();
        }

        int initialCapacity = 11;
        // The capacity is only a starting size; the Hashtable grows as entries are added.
        Hashtable objHash = new Hashtable(initialCapacity);

        // Each element is cast to OmoObject, so an element of another type throws
        // InvalidCastException before any database call is made.
        foreach(OmoObject obj in objList)
        {
            if (!(obj.IsInitialized))
            {
                throw new InvalidOperationException();
            }
            // The key joins owner and name with a dot, so owner "HR" and name "EMP" give "HR.EMP".
            // Two list entries with the same owner and name end up as one entry, and the later one
            // wins.
            objHash[obj.m_ownerSchema + "." + obj.m_name] = obj;
        }

        bool retval = false;
        // Some type routines take a third argument, always false here, and others take only the
        // table and the connection; the mix must match each class's own BatchRefresh signature.
        switch (objtype)
        {
            case SchemaObjectType.StoredProcedure:
                retval = StoredProcedure.BatchRefresh(objHash, m_conn, false);
                break;
            case SchemaObjectType.Function:
                retval = Oracle.Management.Omo.Function.BatchRefresh(objHash, m_conn, false);
                break;
            case SchemaObjectType.Package:
                retval = Oracle.Management.Omo.Package.BatchRefresh(objHash, m_conn, false);
                break;
            case SchemaObjectType.PackageBody:
                retval = Oracle.Management.Omo.PackageBody.BatchRefresh(objHash, m_conn, false);
                break;
            case SchemaObjectType.Table:
                retval = Oracle.Management.Omo.TableBase.BatchRefresh(objHash, m_conn, false);
                break;
            case SchemaObjectType.View:
                retval = Oracle.Management.Omo.ViewBase.BatchRefresh(objHash, m_conn, false);
                break;
            case SchemaObjectType.Sequence:
                retval = Oracle.Management.Omo.Sequence.BatchRefresh(objHash, m_conn, false);
                break;
            case SchemaObjectType.Synonym:
                retval = Oracle.Management.Omo.Synonym.BatchRefresh(objHash, m_conn, false);
                break;
            case SchemaObjectType.JavaClass:
                retval = Oracle.Management.Omo.JavaClass.BatchRefresh(objHash, m_conn);
                break;
            case SchemaObjectType.ObjectType:
                retval = Oracle.Management.Omo.ObjectType.BatchRefresh(objHash, m_conn, false);
                break;
            case SchemaObjectType.ObjectTypeBody:
                retval = Oracle.Management.Omo.ObjectTypeBody.BatchRefresh(objHash, m_conn, false);
                break;
            case SchemaObjectType.CollectionType:
                retval = Oracle.Management.Omo.CollectionType.BatchRefresh(objHash, m_conn);
                break;
            case SchemaObjectType.XmlSchema:
                retval = Oracle.Management.Omo.XMLSchema.BatchRefresh(objHash, m_conn);
                break;
            case SchemaObjectType.Trigger:
                retval = Oracle.Management.Omo.DDLOrEventTrigger.BatchRefresh(objHash, m_conn);
                break;
            case SchemaObjectType.Assembly:
                retval = Oracle.Management.Omo.Assembly.BatchRefresh(objHash, m_conn);
                break;
            case SchemaObjectType.DatabaseLink:
                retval = Oracle.Management.Omo.DatabaseLink.BatchRefresh(objHash, m_conn);
                break;
            case SchemaObjectType.Queue:
                retval = Oracle.Management.Omo.Queue.BatchRefresh(objHash, m_conn, false);
                break;
            case SchemaObjectType.QueueTable:
                retval = Oracle.Management.Omo.QueueTable.BatchRefresh(objHash, m_conn, false);
                break;
            case SchemaObjectType.Transformation:
                retval = Oracle.Management.Omo.Transformation.BatchRefresh(objHash, m_conn);
                break;
            case SchemaObjectType.ADDMTask:
                retval = Oracle.Management.Omo.ADDMTask.BatchRefresh(objHash, m_conn);
                break;
            case SchemaObjectType.SQLTuningAdvisorTask:
                retval = Oracle.Management.Omo.SQLTuningAdvisorTask.BatchRefresh(objHash, m_conn);
                break;
            default:
                // A type with no case here, such as Schema-level or unlisted kinds, fails instead
                // of returning false.
                throw new NotSupportedException();
        }

        return retval;
    }

    /// <summary>
    /// Loads many objects of one type in a single pass. Objects already initialized are left out of
    /// the batch, so the call only works on the rest. Returns true with no database work when
    /// nothing is left to load.
    /// </summary>
    public bool BatchInitialize(SchemaObjectType objtype, ArrayList objList)
    {
      if (!m_isInitialized)
      {
        throw new InvalidOperationException();
      }

      if (objList == null)
      {
          throw new ArgumentNullException();
      }

      if (objList.Count == 0)
      {
          throw new ArgumentException();
      }

      int initialCapacity = 11;
      Hashtable objHash = new Hashtable(initialCapacity);

      foreach(OmoObject obj in objList)
      {
          // The NotInDatabase check runs for every object, initialized or not, and fires before
          // any database call, so one such object aborts the whole batch.
          if (obj.m_state == ObjectState.NotInDatabase)
          {
              throw new InvalidOperationException();
          }

          if(!(obj.IsInitialized))
          { 
              // Same "owner.name" key as in BatchRefresh; for example, a list of three where two
              // are initialized yields a table with one entry.
              objHash[obj.m_ownerSchema + "." + obj.m_name] = obj;
          }
      }

      // Without this early return an empty table would be passed to the type routine.
      if(objHash.Count == 0) //All were initialized
      {
          return true;
      }

      bool retVal = false;
      // Queue, QueueTable and Transformation have cases in BatchRefresh but not here, so asking to
      // initialize them reaches the default case and throws NotSupportedException.
      switch (objtype)
      {
          case SchemaObjectType.StoredProcedure:
              retVal = StoredProcedure.BatchInitialize(objHash, m_conn, false);
              break;
          case SchemaObjectType.Function:
              retVal = Oracle.Management.Omo.Function.BatchInitialize(objHash, m_conn, false);
              break;
          case SchemaObjectType.Table:
              retVal = Oracle.Management.Omo.TableBase.BatchInitialize(objHash, m_conn, false);
              break;
          case SchemaObjectType.View:
              retVal = Oracle.Management.Omo.ViewBase.BatchInitialize(objHash, m_conn, false);
              break;
          case SchemaObjectType.Package:
              retVal = Oracle.Management.Omo.Package.BatchInitialize(objHash, m_conn, false);
              break;
          case SchemaObjectType.PackageBody:
              retVal = Oracle.Management.Omo.PackageBody.BatchInitialize(objHash, m_conn, false);
              break;
          case SchemaObjectType.Sequence:
              retVal = Oracle.Management.Omo.Sequence.BatchInitialize(objHash, m_conn, false);
              break;
          case SchemaObjectType.Synonym:
              retVal = Oracle.Management.Omo.Synonym.BatchInitialize(objHash, m_conn, false);
              break;
          case SchemaObjectType.JavaClass:
              retVal = Oracle.Management.Omo.JavaClass.BatchInitialize(objHash, m_conn);
              break;
          case SchemaObjectType.ObjectType:
              retVal = Oracle.Management.Omo.ObjectType.BatchInitialize(objHash, m_conn);
              break;
          case SchemaObjectType.ObjectTypeBody:
              retVal = Oracle.Management.Omo.ObjectTypeBody.BatchInitialize(objHash, m_conn);
              break;
          case SchemaObjectType.CollectionType:
              retVal = Oracle.Management.Omo.CollectionType.BatchInitialize(objHash, m_conn);
              break;
          case SchemaObjectType.XmlSchema:
              retVal = Oracle.Management.Omo.XMLSchema.BatchInitialize(objHash, m_conn);
              break;
          case SchemaObjectType.Trigger:
              retVal = Oracle.Management.Omo.DDLOrEventTrigger.BatchInitialize(objHash, m_conn);
              break;
          case SchemaObjectType.Assembly:
              retVal = Oracle.Management.Omo.Assembly.BatchInitialize(objHash, m_conn);
              break;
          case SchemaObjectType.DatabaseLink:
              retVal = Oracle.Management.Omo.DatabaseLink.BatchInitialize(objHash, m_conn);
              break;
            case SchemaObjectType.ADDMTask:
                retVal = Oracle.Management.Omo.ADDMTask.BatchInitialize(objHash, m_conn);
                break;
            case SchemaObjectType.SQLTuningAdvisorTask:
                retVal = Oracle.Management.Omo.SQLTuningAdvisorTask.BatchInitialize(objHash, m_conn);
                break;
          default:
              throw new NotSupportedException();
      }

      return retVal;
    }


    #region internal methods

    ///
    /// <summary>
    /// Constructor.
    /// </summary>
    /// 
    internal Schema(Connection conn) 
      : base (TypeOfDatabaseObject.Schema)
    {
      // A null connection is reported as ArgumentException, not ArgumentNullException.
      if (conn == null)
      {
        throw new ArgumentException();
      }

      // The connection serves both as the target for every forwarded call and as this object's
      // parent.
      m_conn = conn;
      m_parent = conn;
    }

    /// <summary>
    /// Looks up an object of the given type through the connection.
    /// </summary>
    /// <param name="SchemaName">The schema to search</param>
    /// <param name="objectName">The object to look for</param>
    /// <param name="pObjectType">Object type</param>
    internal OmoObject FindDBObject(string SchemaName, string objectName, SchemaObjectType pObjectType)
    {
      // Schema and object names must be non-null; empty strings are passed through to the
      // connection unchanged.
      if (!m_isInitialized)
      {
        throw new InvalidOperationException();
      }

      if(SchemaName == null || objectName == null)
      {
        throw new ArgumentException();
      }

      return m_conn.FindDBObject(SchemaName, objectName, pObjectType);      
    }

    
    /// <summary>
    /// Tells the connection that an object's name changed so it can update whatever it holds under
    /// the old name. Both a null object and a null or empty old name are rejected.
    /// </summary>
    internal void NameChanged(OmoObject objWithNameChanged, string oldName, SchemaObjectType pObjectType)
    {
      if (!m_isInitialized)
      {
        throw new InvalidOperationException();
      }

      if (objWithNameChanged == null || oldName == null || oldName.Length == 0)
      {
        throw new ArgumentException();
      }

      m_conn.NameChanged(objWithNameChanged, oldName, pObjectType);
    }

    /// <summary>
    /// Only the object and oldName are validated here; oldOwnerSchema goes to the connection as
    /// given, null included.
    /// </summary>
    internal void NameOwnerChanged(OmoObject objWithNameChanged, string oldOwnerSchema, string oldName, SchemaObjectType pObjectType)
    {
      if (!m_isInitialized)
      {
        throw new InvalidOperationException();
      }

      if (objWithNameChanged == null || oldName == null || oldName.Length == 0)
      {
        throw new ArgumentException();
      }

      m_conn.NameOwnerChanged(objWithNameChanged, oldOwnerSchema, oldName, pObjectType);
    }

    /// <summary>
    /// Forwards the object and its type to the connection, which decides whether it is added or
    /// replaces an existing entry.
    /// </summary>
    internal void AddOrReplaceDBObject(OmoObject sproc, SchemaObjectType pObjectType)
    {
      if (!m_isInitialized)
      {
        throw new InvalidOperationException();
      }

      if (sproc == null)
      {
        throw new ArgumentException();
      }

      m_conn.AddOrReplaceDBObject(sproc, pObjectType);
    }

    /// <summary>
    /// Unlike the other forwarding methods this one is public, but it has the same initialization
    /// and null guards.
    /// </summary>
    public void RemoveDBObject(OmoObject pObject, SchemaObjectType pObjectType)
    {
      if (!m_isInitialized)
      {
        throw new InvalidOperationException();
      }

      if (pObject == null)
      {
        throw new ArgumentException();
      }

      m_conn.RemoveDBObject(pObject, pObjectType);
    }

    #endregion internal methods

    #region private methods

    /// <summary>
    /// Adds nothing of its own; the override only calls the base implementation.
    /// </summary>
    internal override void ReInitialize()
    {
      base.ReInitialize();
    }

    #endregion private methods

		/// <summary>
		/// Checks if the given collection type no longer exists in DB and modified in DB. ie, its been modified to an object type
		/// </summary>
		/// <param name="collType">Collection type to check against the DB</param>
		/// <returns>ObjectType object if the given collection type no longer exists as collection type and is modified to object type</returns>
		public ObjectType CheckIfObjectExistsInDBAndFetch(CollectionType collType)
		{
      OracleCommand cmd = new OracleCommand();
      try
      {
          cmd.Connection = m_conn.GetConnection();
          // The SQL text is picked by server version and bound by the NAME and SCHEMA parameters
          // added below.
          cmd.CommandText = ConnectionSQLContainer.GetChangeQueryCollectionType(m_conn.DBVersion);
          OracleParameter nameParam = new OracleParameter ("NAME", OracleDbType.Varchar2, collType.Name, System.Data.ParameterDirection.Input);
          cmd.Parameters.Add (nameParam);
          nameParam = new OracleParameter ("SCHEMA", OracleDbType.Varchar2, collType.OwnerSchemaName, System.Data.ParameterDirection.Input);
          cmd.Parameters.Add (nameParam);
          OracleDataReader rdr = Utils.Execute (cmd);
          int count = 0;
          // Rows are only counted, and their contents are never read; all that matters is whether
          // there are zero rows or more.
          while (rdr.Read ())
          {
              count++;
          }
          if (count < 1)
          {
              // The old entry is removed before the replacement is built, so if FetchStateFromDB
              // throws an OmoException the collection type is already gone from the connection and
              // null is returned.
              RemoveDBObject(collType, SchemaObjectType.CollectionType);
              ObjectType objType = new ObjectType (this);              
              // Name and owner are wrapped through AddQuotes before the fetch, so the fetch works
              // with those forms rather than the raw values.
              objType.Name = AddQuotes(collType.Name);
              objType.OwnerSchemaName = AddQuotes(collType.OwnerSchemaName);                            
              objType.FetchStateFromDB ();
              // The warning flag is copied from the old object after the fetch, so a value set
              // during FetchStateFromDB is overwritten.
              objType.HasWarnings = collType.HasWarnings;
              // Registered under ObjectType so later lookups of this name and kind find the new
              // object.
              this.AddOrReplaceDBObject(objType, SchemaObjectType.ObjectType);
              return objType;
          }
          else
          {
              return null;
          }
      }
      catch (OmoException)
      {
          return null;
      }
      finally
      {
          // Runs on every path, including the early returns, so the parameters are cleared and the
          // command is disposed even when an exception is caught.
          cmd.Parameters.Clear ();
          cmd.Dispose ();
      }
		}

        /// <summary>
        /// Checks if the given object type no longer exists in DB and modified in DB. ie, its been modified to a collection type
        /// </summary>
        /// <param name="collType">Object type to check against the DB</param>
        /// <returns>CollectionType object if the given object type no longer exists as object type and is modified to collection type otherwise null</returns>
        public CollectionType CheckIfCollectionTypeExistsInDBAndFetch(ObjectType collType)
        {
            OracleCommand cmd = new OracleCommand();
            try
            {
                cmd.Connection = m_conn.GetConnection();
                // Uses the object-type query variant, bound by the same NAME and SCHEMA
                // parameters.
                cmd.CommandText = ConnectionSQLContainer.GetChangeQueryObjectType (m_conn.DBVersion);
                OracleParameter nameParam = new OracleParameter("NAME", OracleDbType.Varchar2, collType.Name, System.Data.ParameterDirection.Input);
                cmd.Parameters.Add(nameParam);
                nameParam = new OracleParameter("SCHEMA", OracleDbType.Varchar2, collType.OwnerSchemaName, System.Data.ParameterDirection.Input);
                cmd.Parameters.Add(nameParam);
                OracleDataReader rdr = Utils.Execute(cmd);
                int count = 0;
                while (rdr.Read())
                {
                    count++;
                }
                // Any row at all, even one, means the object type still exists and nothing is
                // replaced.
                if (count < 1)
                {
                    // As in the collection case, removal happens before the fetch, so a failed
                    // fetch leaves neither object registered.
                    RemoveDBObject (collType, SchemaObjectType.ObjectType);
                    CollectionType collec = new CollectionType (this);
                    collec.Name = AddQuotes(collType.Name);
                    collec.OwnerSchemaName = AddQuotes(collType.OwnerSchemaName);
                    // The fetch comes after the quoted name and owner are assigned; HasWarnings is
                    // copied afterwards and so overrides the fetched value.
                    collec.FetchStateFromDB();
                    collec.HasWarnings = collType.HasWarnings;
                    this.AddOrReplaceDBObject (collec, SchemaObjectType.CollectionType);
                    return collec;
                }
                else
                {
                    return null;
                }
            }
            catch (OmoException)
            {
                // Only OmoException is caught here; other exceptions still propagate after the
                // finally block runs.
                return null;
            }
            finally
            {
                cmd.Parameters.Clear();
                cmd.Dispose();
            }
        }
  }
}
