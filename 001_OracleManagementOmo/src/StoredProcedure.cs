using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Represents a StoredProcedure for the OMO User. 
	/// </summary>
	public class StoredProcedure: FunctionProcedureBase
	{
    /// <summary>
    /// The base class gets both the schema object type and the database object type, which here is
    /// Procedure.
    /// </summary>
    public StoredProcedure(Schema objSchema)
      :base(objSchema, SchemaObjectType.StoredProcedure, 
        TypeOfDatabaseObject.Procedure)
		{
		}

    internal override void ReInitialize()
    {
      base.ReInitialize();
    }

    // This function is to be called only from functions that can bubble the
    // OMO exception to the user. The only need to worry about this function
    // is if you are trying to do only a subset of actions that a particular
    // function is required to do before returning to the user.
    internal override void ObjectNotExists(bool throwException)
    {
      // The object is reset before it is removed from the parent schema. The error message uses
      // the schema-qualified name without a connection.
      ReInitialize();

      ((Schema)m_parent).RemoveDBObject(this, 
                                        SchemaObjectType.StoredProcedure);

      // This line must be last 
      if (throwException == true)
        throw new OmoException(ErrRes.OBJECT_DELETED, 
                      Utils.GetQualifiedName(null, 
                                       InternalOwnerSchemaName, 
                                       InternalName, 
                                       false, true));
    }

    /// <summary>
    /// This differs from BatchRefresh only in passing false to BatchUpdate. OracleException is
    /// wrapped in OmoException, and other exceptions pass through unchanged.
    /// </summary>
    internal static bool BatchInitialize(Hashtable hProcedures, 
                                         Connection conn, bool useSchemasOnly)
    {
      try 
      {
        return FunctionProcedureBase.BatchUpdate(hProcedures, conn, false, 
                  SchemaObjectType.StoredProcedure, useSchemasOnly);
      }
      catch (OracleException eoo)
      {
        throw new OmoException(eoo);
      }
    }

    /// <summary>
    /// This passes true to BatchUpdate for a refresh. Apart from that it matches BatchInitialize.
    /// </summary>
    internal static bool BatchRefresh(Hashtable hProcedures, 
                                    Connection conn, bool useSchemasOnly)
    {
      try 
      {
        return FunctionProcedureBase.BatchUpdate(hProcedures, conn, true, 
                   SchemaObjectType.StoredProcedure, useSchemasOnly);
      }
      catch (OracleException eoo)
      {
        throw new OmoException(eoo);
      }
    }

    protected override SchemaObjectType GiveMyType()
    {
      return SchemaObjectType.StoredProcedure;
    }
	}
}
