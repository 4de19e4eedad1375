/*
 * Tracks one local transaction of a connection from Begin until Commit or Rollback, after which
 * every further call throws. Creation checks and records the isolation level. Begin then creates
 * the transaction object and, for Serializable, issues SET TRANSACTION on the connection, so Begin
 * must run before Commit. Savepoints and the serializable setting are plain SQL statements run
 * through Run on the same connection.
 */
using System;
using System.Data;
using System.Data.Common;
using OracleInternal.ServiceObjects;

namespace Oracle.DataAccess.Client {
    internal enum OTransMode {
        Stateless = 0,
        Stateful_LightWeight,
        Stateful_NonLightWeight
    }

    /// <summary>A local transaction of a connection.</summary>
    public sealed class OracleTransaction : DbTransaction {
        OracleConnection m_connection;
        IsolationLevel m_isolationLevel;
        OTransMode m_mode;
        bool m_completed;
        OracleTransactionImpl m_txnImpl;

        /// <summary>
        /// Stands for the transaction the connection's session is in; Begin starts one on the
        /// server.
        /// </summary>
        internal OracleTransaction(OracleConnection con, IsolationLevel isolationLevel, OTransMode mode) {
            // Only ReadCommitted, Serializable and Unspecified are accepted, and Unspecified is
            // stored and reported as ReadCommitted.
            if (isolationLevel != IsolationLevel.ReadCommitted && isolationLevel != IsolationLevel.Serializable &&
                isolationLevel != IsolationLevel.Unspecified)
                throw new ArgumentException(OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[] { isolationLevel.ToString() }));
            m_connection = con;
            m_isolationLevel = isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.ReadCommitted : isolationLevel;
            m_mode = mode;
        }

        internal void Begin() {
            m_txnImpl = new OracleTransactionImpl(m_connection.m_oracleConnectionImpl);
            // Oracle requires SET TRANSACTION to be the first statement of a transaction, so it
            // runs straight after the transaction object is created.
            if (m_isolationLevel == IsolationLevel.Serializable)
                Run("SET TRANSACTION ISOLATION LEVEL SERIALIZABLE");
        }

        public new OracleConnection Connection {
            // Returns null once the transaction is completed.
            get { return m_completed ? null : m_connection; }
        }

        protected override DbConnection DbConnection {
            get { return Connection; }
        }

        public override IsolationLevel IsolationLevel {
            get { return m_isolationLevel; }
        }

        internal bool Completed {
            get { return m_completed; }
        }

        public override void Commit() {
            CheckActive();
            // The transaction is marked completed before the server call, so even a failed commit
            // leaves it completed, and later Commit or Rollback calls throw.
            m_completed = true;
            // Relies on Begin having set m_txnImpl.
            m_txnImpl.Commit();
        }

        public override void Rollback() {
            CheckActive();
            m_completed = true;
            // Failures of the native abort below are raised through Check.
            if (m_txnImpl != null) {
                m_txnImpl.Rollback();
                return;
            }
            // the transaction the session was found in on close, begun by no OracleTransaction
            IntPtr errCtx;
            int ret = OpsDTCTxn.LocalTxnAbort(m_connection.m_opoConCtx.opsConCtx, out errCtx);
            Check(ret, errCtx);
        }

        /// <summary>Rolls back to the savepoint; the transaction stays open.</summary>
        public void Rollback(string savepointName) {
            CheckActive();
            // The savepoint name is placed in the statement as given; completion is not marked,
            // because the transaction continues.
            Run("ROLLBACK TO SAVEPOINT " + savepointName);
        }

        public void Save(string savepointName) {
            CheckActive();
            Run("SAVEPOINT " + savepointName);
        }

        protected override void Dispose(bool disposing) {
            // Only an open, unfinished transaction is rolled back on disposal; with a closed
            // connection, Rollback's check would throw.
            if (disposing && !m_completed && m_connection.State == ConnectionState.Open)
                Rollback();
            base.Dispose(disposing);
        }

        void Run(string sql) {
            // A new command is created for each statement and disposed once the statement has run.
            using (OracleCommand cmd = new OracleCommand(sql, m_connection))
                cmd.ExecuteNonQuery();
        }

        void CheckActive() {
            if (m_completed)
                throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.TXN_COMPLETED));
            // Completion is checked first, and then the connection must be open.
            m_connection.CheckOpen();
        }

        void Check(int ret, IntPtr errCtx) {
            if (ret != ErrRes.SUCCESS)
                OracleException.HandleError(ret, m_connection, errCtx, this);
        }
    }
}
