using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// The user-defined types of a schema: object types and collection types.
    /// </summary>
    public abstract class UserDefinedTypeBase : SourceTypeBase
    {
        protected UserDefinedTypeBase(OmoObject objSchema, SchemaObjectType objType, TypeOfDatabaseObject pdatabaseObjectType)
            : base(objSchema, objType, pdatabaseObjectType)
        {
        }
    }
}
