/*
 * Builds a connection string from environment variables and opens one connection. It runs a single
 * select against dual in which every column comes from one bind variable. The program prints a
 * header line of column names, then each row, both tab-separated. The bound value is the first
 * command-line argument, or a built-in default when none is given. The connection, command and
 * reader are each released by using blocks, in reverse order of creation.
 */
using System;
using Oracle.ManagedDataAccess.Client;

namespace ManagedDataAccess.Example
{
  // Opens a connection over the managed driver on the database stand-in (stubs/OracleServer/start.sh),
  // runs a query with a bind variable and prints the rows. The data source and the account come
  // from ORACLE_STANDIN_HOST/PORT/DATABASE/USER/PASSWORD (defaults: localhost:5432/orcl, scott/tiger).
  internal static class Program
  {
    static string Env(string name, string dflt)
    {
      string v = Environment.GetEnvironmentVariable(name);
      return string.IsNullOrEmpty(v) ? dflt : v;
    }

    static int Main(string[] args)
    {
      string connStr = "User Id=" + Env("ORACLE_STANDIN_USER", "scott") +
        ";Password=" + Env("ORACLE_STANDIN_PASSWORD", "tiger") +
        ";Data Source=" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") +
        "/" + Env("ORACLE_STANDIN_DATABASE", "orcl");
      string name = args.Length > 0 ? args[0] : "scott";

      using (OracleConnection conn = new OracleConnection(connStr))
      {
        conn.Open();
        Console.WriteLine("Connected to " + conn.DataSource + " (server version " + conn.ServerVersion + ")");

        using (OracleCommand cmd = conn.CreateCommand())
        {
          // Binding by name lets all three uses of :name share the single parameter added below.
          // Binding by position would expect one parameter per placeholder.
          cmd.BindByName = true;
          cmd.CommandText = "select :name as name, upper(:name) as upper_name, length(:name) as len from dual";
          cmd.Parameters.Add("name", OracleDbType.Varchar2).Value = name;
          using (OracleDataReader reader = cmd.ExecuteReader())
          {
            for (int i = 0; i < reader.FieldCount; i++)
              Console.Write((i > 0 ? "\t" : "") + reader.GetName(i));
            Console.WriteLine();
            while (reader.Read())
            {
              // A new array sized to FieldCount is used for each row, so GetValues fills every
              // column. With the name 'abc' the row prints as abc, ABC, 3.
              object[] row = new object[reader.FieldCount];
              reader.GetValues(row);
              Console.WriteLine(string.Join("\t", row));
            }
          }
        }
      }
      return 0;
    }
  }
}
