/*
 * Holds a fixed schema owner, object name and optional CLR type that together identify a database
 * object.
 */
using System;
using System.Resources;

namespace Oracle.Management.Omo
{
  #region class OwnerAndName
  internal class OwnerAndName
  {
    #region private vars

    internal readonly string ownerSchema;
    internal readonly string name;
    internal readonly System.Type type;  // if null, it means the type is unspecified

    #endregion
    
    /// <summary>
    /// Stores the three arguments as given, without checking for null or empty values.
    /// </summary>
    internal OwnerAndName(string ownerschema, string objname, System.Type typ)
    {
      ownerSchema = ownerschema;
      name = objname;
      type = typ;
    }
  }
  #endregion
}
