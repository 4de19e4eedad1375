/*
 * Checks how OracleConnection joins System.Transactions transactions, both through
 * TransactionScope and through EnlistTransaction. The constructor creates odp14_txn if needed and
 * empties it before each test, and Dispose drops it afterwards. The helpers open a connection,
 * insert one id, and read back all committed ids in id order as one comma-separated string.
 */
using System;
using System.Transactions;
using Oracle.DataAccess.Client;
using Xunit;

namespace OracleDataAccess.Tests
{
    /// <summary>Connections in a System.Transactions transaction; a table of their own for each test.</summary>
    public class EnlistmentTests : IDisposable
    {
        public EnlistmentTests()
        {
            using (OracleConnection con = Open())
            {
                ItemsTable.Run(con, "CREATE TABLE IF NOT EXISTS odp14_txn (id numeric)");
                // The table may survive an earlier failed run, so its rows are cleared here rather
                // than counting on a fresh create.
                ItemsTable.Run(con, "DELETE FROM odp14_txn");
            }
        }

        public void Dispose()
        {
            using (OracleConnection con = Open())
                ItemsTable.Run(con, "DROP TABLE odp14_txn");
        }

        static OracleConnection Open()
        {
            OracleConnection con = new OracleConnection(StandIn.ConnectionString());
            con.Open();
            return con;
        }

        static void Insert(OracleConnection con, int id)
        {
            ItemsTable.Run(con, "INSERT INTO odp14_txn VALUES (" + id + ")");
        }

        /// <summary>
        /// Called only after each scope has ended, on a new connection, so it sees just the
        /// committed rows. On an empty table it returns null.
        /// </summary>
        static string Ids()
        {
            using (OracleConnection con = Open())
            using (OracleCommand cmd = new OracleCommand("SELECT string_agg(id::text, ',' ORDER BY id) FROM odp14_txn", con))
                return cmd.ExecuteScalar() as string;
        }

        [Fact]
        public void TransactionScopeCommitsOrRollsBackEachConnectionsWork()
        {
            using (TransactionScope scope = new TransactionScope())
            {
                using (OracleConnection a = Open())
                using (OracleConnection b = Open())
                {
                    Insert(a, 1);
                    Insert(b, 2);
                }
                // Calling Complete before the scope is disposed commits the work of both enlisted
                // connections.
                scope.Complete();
            }
            Assert.Equal("1,2", Ids());

            // This scope never calls Complete, so disposing it rolls back ids 3 and 4.
            using (new TransactionScope())
            {
                using (OracleConnection a = Open())
                using (OracleConnection b = Open())
                {
                    Insert(a, 3);
                    Insert(b, 4);
                }
                // the sessions still in the transaction are not handed to a connection outside it
                using (new TransactionScope(TransactionScopeOption.Suppress))
                using (OracleConnection outside = Open())
                    Insert(outside, 5);
            }
            // Id 5 was written under Suppress, outside the rolled-back transaction, so it stays
            // while 3 and 4 are gone.
            Assert.Equal("1,2,5", Ids());
        }

        [Fact]
        public void EnlistTransactionCommitsOrRollsBackAndCanEnlistAgain()
        {
            using (OracleConnection con = Open())
            {
                CommittableTransaction txn = new CommittableTransaction();
                con.EnlistTransaction(txn);
                Insert(con, 1);
                con.EnlistTransaction(txn);   // the same transaction again: accepted
                txn.Commit();

                // After the first transaction has committed, the same connection may enlist in a
                // new one. Rolling that one back undoes only id 2.
                txn = new CommittableTransaction();
                con.EnlistTransaction(txn);
                Insert(con, 2);
                txn.Rollback();
            }
            Assert.Equal("1", Ids());
        }

        [Fact]
        public void EnlistingInASecondTransactionIsRefused()
        {
            using (OracleConnection con = Open())
            using (CommittableTransaction txn = new CommittableTransaction())
            {
                con.EnlistTransaction(txn);
                // The message is matched exactly, so any change to the driver's wording fails this
                // test.
                InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => con.EnlistTransaction(new CommittableTransaction()));
                Assert.Equal("Connection is already part of a local or a distributed transaction", e.Message);
            }
        }
    }
}
