// Start of OMO: opens an OMO Connection over the unmanaged driver on the database stand-in
// (stubs/OracleServer/start.sh; settings ORACLE_STANDIN_*) and prints the CREATE script of a new
// table (columns, primary key, index) and of a new sequence, built from the object model.
using System;
using Oracle.DataAccess.Client;
using Oracle.Management.Omo;

class Program
{
    static string Env(string name, string def)
    {
        string v = Environment.GetEnvironmentVariable(name);
        return String.IsNullOrEmpty(v) ? def : v;
    }

    static int Main()
    {
        // The driver connection is opened here and handed to OMO, which finishes its own Open on it.
        OracleConnection driverConn = new OracleConnection(
            "User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password=" + Env("ORACLE_STANDIN_PASSWORD", "tiger") +
            ";Data Source=" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") + "/" + Env("ORACLE_STANDIN_DATABASE", "orcl"));
        driverConn.Open();
        Connection conn = new Connection(driverConn);
        Console.WriteLine("Connected: server " + conn.ServerVersion + " (" + conn.DBVersion + "), schema " + conn.OwnerSchema.Name);

        RelationalTable table = new RelationalTable(conn.OwnerSchema);
        table.Name = "EMP_DEMO";
        Column id = new Column(table);
        id.Name = "ID";
        id.DataType.OracleType = DataBaseType.NUMBER;
        table.Columns.Add(id);
        Column name = new Column(table);
        name.Name = "NAME";
        name.DataType.OracleType = DataBaseType.VARCHAR2;
        name.DataType.Size = 40;
        table.Columns.Add(name);

        PrimaryKeyConstraint pk = new PrimaryKeyConstraint(table);
        pk.Name = "EMP_DEMO_PK";
        pk.ColumnNames.Add("1", "\"ID\"");
        table.Constraints.Add(pk);

        Index idx = new Index(table);
        idx.Name = "EMP_DEMO_NAME_IX";
        IndexedColumn ic = new IndexedColumn(idx);
        ic.Name = "NAME";
        idx.IndexedColumns.Add(ic);

        // A new index joins the table's collection when it is created in the database, so its
        // script is printed after the table's.
        Console.WriteLine(table.GenerateCreateSQLScript(true));
        Console.WriteLine(idx.GetCreateSQL(true));
        Console.WriteLine();

        Sequence seq = new Sequence(conn.OwnerSchema);
        seq.Name = "EMP_DEMO_SEQ";
        Console.WriteLine(seq.GetCreateSQL(true));

        conn.Close();
        return 0;
    }
}
