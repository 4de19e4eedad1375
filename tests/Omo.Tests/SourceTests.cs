/*
 * Exercises StoredProcedure objects of the object model: how source text is classified, how the
 * Parameters collection handles a replace followed by a re-add, and how a compile warning from the
 * server is reported. The first two tests work in memory on a connection opened for each test.
 * CompileWarningTests opens its own driver connection and wraps it in a Connection, so the temp
 * table and the procedure are made on one session.
 */
using System;
using Oracle.DataAccess.Client;
using Oracle.Management.Omo;
using Xunit;

namespace Omo.Tests
{
    /// <summary>PL/SQL sources and their parameters in the object model.</summary>
    public class SourceTests : IDisposable
    {
        readonly Connection m_conn = StandIn.Open();

        public void Dispose()
        {
            m_conn.Close();
        }

        [Fact]
        public void SourceTextStartingWithAnOpenCommentIsTaken()
        {
            StoredProcedure proc = new StoredProcedure(m_conn.OwnerSchema);
            // Source that opens a comment without closing it must still be accepted, and must not
            // be counted as wrapped.
            proc.SourceText = "/* P1: to be written";
            Assert.False(proc.IsWrapped);
        }

        [Fact]
        public void ReplacedParameterCanBeAddedAgain()
        {
            StoredProcedure proc = new StoredProcedure(m_conn.OwnerSchema);
            Parameter p1 = new Parameter(proc);
            p1.Name = "P1";
            Parameter p2 = new Parameter(proc);
            p2.Name = "P2";
            proc.Parameters.Add(p1);
            // Replacing slot 0 takes p1 out of the collection, so adding p1 afterwards must
            // succeed and put it at index 1, behind p2.
            proc.Parameters[0] = p2;
            proc.Parameters.Add(p1);
            Assert.Same(p1, proc.Parameters[1]);
        }
    }

    /// <summary>A procedure created on the stand-in, whose server answers with a notice (a warning).</summary>
    public class CompileWarningTests
    {
        [Fact]
        public void ProcedureCreatedWithWarningsIsInvalid()
        {
            // Pooling=false gives this test a session of its own, and the temp table W1 lives only
            // in that session.
            OracleConnection driverConn = StandIn.OpenDriver(";Pooling=false");
            Connection conn = new Connection(driverConn);
            try
            {
                using (OracleCommand cmd = new OracleCommand("CREATE TEMP TABLE W1 (ID NUMERIC)", driverConn))
                    cmd.ExecuteNonQuery();
                // A parameter of a column's type makes the server answer with a notice, its warning.
                StoredProcedure proc = new StoredProcedure(conn.OwnerSchema);
                proc.Name = "W1_P";
                proc.SourceText = "PROCEDURE W1_P(A W1.ID%TYPE) LANGUAGE plpgsql AS $$ BEGIN NULL; END $$";
                // CreateOrReplace returns false when the server answers with a warning, and the
                // procedure's Status must then read Invalid.
                Assert.False(proc.CreateOrReplace(false, false));
                Assert.Equal(Status.Invalid, proc.Status);
            }
            finally
            {
                // IF EXISTS lets the cleanup run even when the create failed before any procedure
                // existed.
                using (OracleCommand cmd = new OracleCommand("DROP PROCEDURE IF EXISTS W1_P", driverConn))
                    cmd.ExecuteNonQuery();
                conn.Close();
            }
        }
    }
}
