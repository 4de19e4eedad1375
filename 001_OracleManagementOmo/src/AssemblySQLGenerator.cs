/*
 * Builds the DDL statements that create or drop a database LIBRARY for an Assembly object, without
 * running them. Each method returns an ArrayList that holds exactly one statement. The
 * checkRequired and appendSchemaName flags are passed on to the name check and to
 * Utils.GetQualifiedName.
 */
using System;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
  class AssemblySQLGenerator : OmoSQLGenerator
  {
    internal AssemblySQLGenerator()
    {
    }

    internal virtual ArrayList GetCreateSQLs(OmoObject obj, bool checkRequired, bool bReplaceFlag, bool appendSchemaName)
    {
      if (checkRequired)
      {
        //Check required
        Utils.CheckStringParam("Name", obj.InternalName);
      }

      ArrayList sqlList = new ArrayList();
      Assembly assem = obj as Assembly;
      string createSQL = "CREATE ";
      if (bReplaceFlag)
      {
        // With bReplaceFlag set, the text reads CREATE  OR REPLACE  LIBRARY, with doubled spaces
        // between the words.
        createSQL += " OR REPLACE ";
      }

      createSQL += " LIBRARY ";
      createSQL += Utils.GetQualifiedName(obj.m_conn,
                                          obj.InternalOwnerSchemaName,
                                          obj.InternalName,
                                          checkRequired,
                                          appendSchemaName);

      string assemblyPath = assem.AssemblyPath;
      // Single quotes in the path are doubled so the path stays one SQL string literal, so
      // lib'x.dll becomes 'lib''x.dll'. A null path adds nothing to the string, giving AS ''.
      createSQL += " AS '" +
                   (assemblyPath == null ? null : assemblyPath.Replace("'", "''"))
                   + "'";
      sqlList.Add(createSQL);
      return sqlList;
    }

    /// <summary>
    /// Works like GetCreateSQLs, with the same name check and qualification, but it adds no path
    /// and has no replace option.
    /// </summary>
    internal override ArrayList GetDropSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
    {
      if (checkRequired)
      {
        //Check required
        Utils.CheckStringParam("Name", obj.InternalName);
      }

      ArrayList sqlList = new ArrayList();
      string dropSQL = "DROP LIBRARY ";
      dropSQL += Utils.GetQualifiedName(obj.m_conn,
                                        obj.InternalOwnerSchemaName,
                                        obj.InternalName,
                                        checkRequired,
                                        appendSchemaName);

      sqlList.Add(dropSQL);
      return sqlList;
    }
  }
}
