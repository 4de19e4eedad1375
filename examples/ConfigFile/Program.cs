using System;
using System.IO;
using System.Text;
using Oracle.ManagedDataAccess.Client;

// Opens a connection whose connection string names a JSON configuration file (config-file://<path>).
// Without an argument, a configuration for the database stand-in is written from the
// ORACLE_STANDIN_* settings (stubs/OracleServer/start.sh) to a temporary file first.
class Program
{
  static string Env(string name, string dflt)
  {
    string v = Environment.GetEnvironmentVariable(name);
    return string.IsNullOrEmpty(v) ? dflt : v;
  }

  static int Main(string[] args)
  {
    string path = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "meltalin-config.json");
    if (args.Length == 0)
      File.WriteAllText(path,
        "{ \"connect_descriptor\": \"" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") + "/" + Env("ORACLE_STANDIN_DATABASE", "orcl") + "\",\n" +
        "  \"user\": \"" + Env("ORACLE_STANDIN_USER", "scott") + "\",\n" +
        "  \"password\": { \"type\": \"base64\", \"value\": \"" + Convert.ToBase64String(Encoding.UTF8.GetBytes(Env("ORACLE_STANDIN_PASSWORD", "tiger"))) + "\" } }\n");

    using (OracleConnection conn = new OracleConnection("config-file://" + path))
    {
      conn.Open();
      Console.WriteLine("Connected to " + conn.DataSource + " (server " + conn.ServerVersion + ")");
      using (OracleCommand cmd = new OracleCommand("select user from dual", conn))
        Console.WriteLine("user: " + cmd.ExecuteScalar());
    }
    return 0;
  }
}
