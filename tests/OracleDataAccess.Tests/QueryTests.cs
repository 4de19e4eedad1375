/*
 * ItemsTable is an xUnit class fixture, built once for QueryTests. It creates odp_items if
 * missing, clears it and inserts ids 1 to 3, so every test starts from the same three rows. Its
 * static Run and Count helpers are also used by the project's other test classes. QueryTests
 * checks binding by position and by name, typed Oracle values from a reader, a rolled-back insert,
 * a DataAdapter fill and the exception raised for a server error.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Xunit;

namespace OracleDataAccess.Tests
{
    /// <summary>A table of three rows, made anew for the tests of this class.</summary>
    public class ItemsTable
    {
        public ItemsTable()
        {
            using (OracleConnection con = new OracleConnection(StandIn.ConnectionString()))
            {
                con.Open();
                Run(con, "CREATE TABLE IF NOT EXISTS odp_items (id numeric PRIMARY KEY, created date, name varchar(30))");
                // CREATE IF NOT EXISTS keeps any table left by an earlier run, so this delete is
                // what makes the three rows below the only ones.
                Run(con, "DELETE FROM odp_items");
                for (int i = 1; i <= 3; i++)
                {
                    // Row i gets id i, the i-th day of the month and the name "item" + i; for
                    // example, row 2 is id 2, day 2, "item2".
                    using (OracleCommand cmd = new OracleCommand("INSERT INTO odp_items (id, created, name) VALUES (:id, :created, :name)", con))
                    {
                        cmd.Parameters.Add("id", OracleDbType.Decimal).Value = new OracleDecimal(i);
                        cmd.Parameters.Add("created", OracleDbType.Date).Value = new OracleDate(2024, 1, i, 0, 0, 0);
                        cmd.Parameters.Add("name", OracleDbType.Varchar2).Value = "item" + i;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        internal static void Run(OracleConnection con, string sql)
        {
            using (OracleCommand cmd = new OracleCommand(sql, con))
                cmd.ExecuteNonQuery();
        }

        internal static decimal Count(OracleConnection con)
        {
            // The cast expects the driver to return count(*) as a boxed decimal.
            using (OracleCommand cmd = new OracleCommand("SELECT count(*) FROM odp_items", con))
                return (decimal)cmd.ExecuteScalar();
        }
    }

    public class QueryTests : IClassFixture<ItemsTable>
    {
        [Fact]
        public void BindsAndTypedValues()
        {
            using (OracleConnection con = new OracleConnection(StandIn.ConnectionString()))
            {
                con.Open();
                // bound by position: :minid takes the first parameter whatever its name
                OracleCommand cmd = new OracleCommand("SELECT id, created, name FROM odp_items WHERE id >= :minid AND name <> :skip ORDER BY id", con);
                // The names "a" and "b" match no placeholder. Bound by position, "a" gives :minid
                // the value 2 and "b" gives :skip the value item3.
                cmd.Parameters.Add("a", OracleDbType.Decimal).Value = 2;
                cmd.Parameters.Add("b", OracleDbType.Varchar2).Value = "item3";
                // With id >= 2 and name <> item3, only row 2 qualifies, so the first Read finds it
                // and the second returns false.
                using (OracleDataReader rdr = cmd.ExecuteReader())
                {
                    Assert.True(rdr.Read());
                    OracleDecimal id = rdr.GetOracleDecimal(0);
                    OracleDate created = rdr.GetOracleDate(1);
                    Assert.Equal(2m, id.Value);
                    Assert.Equal(new DateTime(2024, 1, 2), created.Value);
                    Assert.Equal("item2", rdr.GetString(2));
                    Assert.Equal("item2", rdr.GetOracleString(2).Value);
                    Assert.IsType<OracleDecimal>(rdr.GetOracleValue(0));
                    Assert.False(rdr.Read());
                }
            }
        }

        [Fact]
        public void BindByNameIgnoresParameterOrder()
        {
            using (OracleConnection con = new OracleConnection(StandIn.ConnectionString()))
            {
                con.Open();
                OracleCommand cmd = new OracleCommand("SELECT name FROM odp_items WHERE id >= :minid AND name <> :skip ORDER BY id", con);
                // With BindByName, parameters are matched by name, so skip = item1 and minid = 1
                // leave items 2 and 3. ExecuteScalar returns the first column of the first row in
                // id order, item2.
                cmd.BindByName = true;
                cmd.Parameters.Add("skip", OracleDbType.Varchar2).Value = "item1";
                cmd.Parameters.Add("minid", OracleDbType.Decimal).Value = 1;
                Assert.Equal("item2", cmd.ExecuteScalar());
            }
        }

        [Fact]
        public void DmlInTransactionRolledBack()
        {
            using (OracleConnection con = new OracleConnection(StandIn.ConnectionString()))
            {
                con.Open();
                decimal before = ItemsTable.Count(con);
                OracleTransaction txn = con.BeginTransaction();
                OracleCommand cmd = new OracleCommand("INSERT INTO odp_items (id, name) VALUES (:id, :name)", con);
                cmd.Parameters.Add("id", OracleDbType.Decimal).Value = 99;
                cmd.Parameters.Add("name", OracleDbType.Varchar2).Value = "rolled back";
                // The same connection sees its own uncommitted insert, so the count rises by one
                // before the rollback.
                Assert.Equal(1, cmd.ExecuteNonQuery());
                Assert.Equal(before + 1, ItemsTable.Count(con));
                txn.Rollback();
                Assert.Equal(before, ItemsTable.Count(con));
                // A transaction that has been rolled back can no longer be committed.
                Assert.Throws<InvalidOperationException>(() => txn.Commit());
            }
        }

        [Fact]
        public void DataAdapterFillsDataTable()
        {
            using (OracleConnection con = new OracleConnection(StandIn.ConnectionString()))
            {
                // The connection is never opened here. Fill opens it and closes it again, which
                // the last assert checks.
                OracleDataAdapter da = new OracleDataAdapter("SELECT id, created, name FROM odp_items WHERE id <= :maxid ORDER BY id", con);
                da.SelectCommand.Parameters.Add("maxid", OracleDbType.Decimal).Value = 2;
                DataTable t = new DataTable();
                // maxid = 2 keeps ids 1 and 2, so Fill returns 2 and row index 1 is item2. The
                // column types come from the driver's mapping of the numeric and date columns.
                Assert.Equal(2, da.Fill(t));
                Assert.Equal(typeof(decimal), t.Columns["id"].DataType);
                Assert.Equal(typeof(DateTime), t.Columns["created"].DataType);
                Assert.Equal("item2", t.Rows[1]["name"]);
                Assert.Equal(ConnectionState.Closed, con.State);
            }
        }

        [Fact]
        public void ServerErrorBecomesOracleException()
        {
            using (OracleConnection con = new OracleConnection(StandIn.ConnectionString()))
            {
                con.Open();
                OracleCommand cmd = new OracleCommand("SELECT * FROM no_such_table", con);
                // The failure shows up at ExecuteReader and carries the server's message, which
                // names the missing table.
                OracleException e = Assert.Throws<OracleException>(() => cmd.ExecuteReader());
                Assert.Equal(942, e.Number);
                Assert.Contains("no_such_table", e.Message);
            }
        }
    }
}
