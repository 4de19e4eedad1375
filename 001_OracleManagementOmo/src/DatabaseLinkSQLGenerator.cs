/*
 * Generates CREATE and DROP DATABASE LINK statements for a DatabaseLink. The create path can
 * validate required fields, adds PUBLIC when the link is public, chooses a CONNECT TO clause from
 * ConnectAs and ends with a USING clause that holds the quoted host name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Oracle.Management.Omo
{
  internal class DatabaseLinkSQLGenerator : OmoSQLGenerator
  {
    private DatabaseLinkSQLGenerator()
    {
    }

    internal static string GetCreateSQL(OmoObject obj, bool checkRequired)
    {
      DatabaseLink dblink = (DatabaseLink)obj;
      // Validation runs only when requested; UserName and Password are demanded only for FixedUser
      // links.
      if (checkRequired)
      {
        Utils.CheckStringParam("Name", dblink.Name);
        Utils.CheckStringParam("HostName", dblink.HostName);
        if (dblink.ConnectAs == ConnectAs.FixedUser)
        {
          Utils.CheckStringParam("UserName", dblink.UserName);
          Utils.CheckStringParam("Password", dblink.InternalPassword);
        }
      }

      StringBuilder sbSql = new StringBuilder("CREATE ");
      if(dblink.IsPublic)
      {
        sbSql.Append("PUBLIC ");
      }

      sbSql.Append("DATABASE LINK " + dblink.InternalName + " ");

      // The real password is written only when the link is not yet InDatabase and checkRequired is true.
      // Otherwise seven asterisks are written.
      string dblinkPwd = (dblink.m_state == ObjectState.InDatabase || checkRequired != true) ? "*******" : dblink.InternalPassword;
      // Any other ConnectAs value adds no CONNECT TO clause.
      if (dblink.ConnectAs == ConnectAs.CurrentUser) 
      {
        sbSql.Append("CONNECT TO CURRENT_USER ");
      }
      else if (dblink.ConnectAs == ConnectAs.FixedUser)
      {
        CheckQuotedValue("UserName", dblink.UserName);
        CheckQuotedValue("Password", dblinkPwd);
        // User name and password are placed inside double quotes, so CheckQuotedValue first
        // rejects any value that contains one.
        sbSql.Append("CONNECT TO \"").Append(dblink.UserName).Append("\" IDENTIFIED by \"").Append(dblinkPwd + "\" ");
      }

      // Single quotes are doubled so the host name stays inside the SQL string literal; for
      // example O'Host becomes 'O''Host'.
      string hostName = dblink.HostName == null ? null : dblink.HostName.Replace("'", "''");
      sbSql.Append("USING '" + hostName + "'");

      return sbSql.ToString();
    }

    internal static string GetDropSQL(OmoObject obj)
    {
      DatabaseLink dblink = (DatabaseLink)obj;
      StringBuilder sbSql = new StringBuilder("DROP ");

      if(dblink.IsPublic)
      {
        sbSql.Append("PUBLIC ");
      }
      sbSql.Append("DATABASE LINK " + dblink.InternalName + " ");

      return sbSql.ToString();
    }

    /// <summary>
    /// Throws ArgumentException naming the parameter when the value contains a double quote; a null
    /// value passes.
    /// </summary>
    private static void CheckQuotedValue(string paramName, string value)
    {
      if (value != null && value.IndexOf('"') >= 0)
      {
        throw new ArgumentException(paramName);
      }
    }
  }
}
