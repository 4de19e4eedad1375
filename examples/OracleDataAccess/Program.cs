// Opens an OracleConnection on the database stand-in, runs SELECT USER FROM DUAL and a query with
// a bind variable, and prints the results. Connection string: first argument, else the
// environment's ORACLE_STANDIN_* settings (as start.sh uses them).
using System;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

static class Program
{
    static string Env(string name, string def)
    {
        string v = Environment.GetEnvironmentVariable(name);
        return String.IsNullOrEmpty(v) ? def : v;
    }

    static int Main(string[] args)
    {
        // A first argument replaces the whole connection string, so none of the environment
        // settings apply in that case.
        string conString = args.Length > 0 ? args[0] :
            "User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password=" + Env("ORACLE_STANDIN_PASSWORD", "tiger") +
            ";Data Source=" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") +
            "/" + Env("ORACLE_STANDIN_DATABASE", "orcl");
        try
        {
            using (OracleConnection con = new OracleConnection(conString))
            {
                con.Open();
                Console.WriteLine("Connected, server version " + con.ServerVersion);

                using (OracleCommand cmd = new OracleCommand("SELECT USER FROM DUAL", con))
                    Console.WriteLine("USER: " + cmd.ExecuteScalar());

                using (OracleCommand cmd = new OracleCommand("SELECT dummy, :n * 2 FROM DUAL WHERE dummy = :x", con))
                {
                    // Parameters bind in the order they are added, matching :n then :x in the
                    // text. With n 21 the second column is 42, and a row appears only if dummy
                    // equals 'X'.
                    cmd.Parameters.Add("n", OracleDbType.Decimal).Value = 21;
                    cmd.Parameters.Add("x", OracleDbType.Varchar2).Value = "X";
                    using (OracleDataReader rdr = cmd.ExecuteReader())
                        while (rdr.Read())
                            Console.WriteLine("DUMMY: {0}, :n * 2: {1}", rdr.GetOracleString(0), rdr.GetOracleDecimal(1));
                }
            }
            return 0;
        }
        catch (OracleException e)
        {
            Console.Error.WriteLine("OracleException " + e.Number + ": " + e.Message);
            return 1;
        }
    }
}
