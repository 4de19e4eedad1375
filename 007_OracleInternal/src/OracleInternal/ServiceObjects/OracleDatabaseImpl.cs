/*
 * Runs database startup and shutdown over an existing connection by turning the requested mode
 * into an integer flag and sending it through TTC message objects built on the connection's
 * marshalling engine. Each operation first calls init, which captures the connection's
 * implementation and creates both message objects. Each operation then takes the connection locks,
 * queues pending piggyback requests, sends its message or messages, and releases the locks in a
 * finally block, so they are freed even when a send throws.
 */
using System;
namespace OracleInternal.ServiceObjects
{
    internal class OracleDatabaseImpl
    {
        private Oracle.ManagedDataAccess.Client.OracleConnection m_conn;
        private OracleConnectionImpl m_connImpl;
        private OracleInternal.TTC.TTCStartupShutdown m_ttcStartupShutdown;
        private OracleInternal.TTC.TTCSpfp m_ttcSpfp;
        /// <summary>
        /// Nothing is read from conn here; init reads its implementation object later, when the
        /// first operation runs.
        /// </summary>
        internal OracleDatabaseImpl(Oracle.ManagedDataAccess.Client.OracleConnection conn)
        {
            m_conn = conn;
        }
        internal void init()
        {
            // Once m_connImpl is set, later calls do nothing, so the TTC objects built on that
            // first marshalling engine are reused. If the connection has no implementation yet,
            // every field stays null and the next call tries again.
            if (m_connImpl == null)
            {
                m_connImpl = m_conn.m_oracleConnectionImpl;
                
                if (m_connImpl != null)
                {
                    m_ttcStartupShutdown = 
                            new OracleInternal.TTC.TTCStartupShutdown(m_connImpl.m_marshallingEngine);
                    m_ttcSpfp =
                            new OracleInternal.TTC.TTCSpfp(m_connImpl.m_marshallingEngine);
                }
            }
        }
        internal void doShutdown(Oracle.ManagedDataAccess.Client.OracleDBShutdownMode mode)
        {
            init();
            try
            {
               // Any mode not matched below keeps 4; each listed mode replaces it with its own
               // flag, which is then passed to doOV6STOP.
               int iMode = 4;
               if (mode == Oracle.ManagedDataAccess.Client.OracleDBShutdownMode.Transactional)
                   iMode = 128;
               else if (mode == Oracle.ManagedDataAccess.Client.OracleDBShutdownMode.TransactionalLocal)
                   iMode = 256;
               else if (mode == Oracle.ManagedDataAccess.Client.OracleDBShutdownMode.Immediate)
                   iMode = 2;
               else if (mode == Oracle.ManagedDataAccess.Client.OracleDBShutdownMode.Final)
                   iMode = 8;
               else if (mode == Oracle.ManagedDataAccess.Client.OracleDBShutdownMode.Abort)
                   iMode = 64;

                // The lock is taken before piggyback requests are queued, so queuing and sending
                // happen under one hold of the lock.
                m_connImpl.AcquireConnectionLocks(false);

                try
                {
                    m_connImpl.AddAllPiggyBackRequests(true, false);
                    m_ttcStartupShutdown.doOV6STOP(iMode);
                }
                finally
                {
                    m_connImpl.ReleaseConnectionLocks(false, false);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        internal void doStartup(Oracle.ManagedDataAccess.Client.OracleDBStartupMode mode)
        {
            init();
            try
            {
                // A mode other than Force or Restrict sends 0.
                int iMode = 0;
                if (mode == Oracle.ManagedDataAccess.Client.OracleDBStartupMode.Force)
                    iMode = 16;
                else if (mode == Oracle.ManagedDataAccess.Client.OracleDBStartupMode.Restrict)
                    iMode = 1;

                m_connImpl.AcquireConnectionLocks(false);

                try
                {
                    // Pending requests are queued before each of the two messages, so each send
                    // carries whatever is pending at that moment.
                    m_connImpl.AddAllPiggyBackRequests(true, false);
                    m_ttcSpfp.DoOSPFPPUT();
                    m_connImpl.AddAllPiggyBackRequests(true, false);
                    m_ttcStartupShutdown.doOV6STRT(iMode);
                }
                finally
                {
                    m_connImpl.ReleaseConnectionLocks(false, false);
                }
           }
           catch (Exception)
           {
               throw;
           }
	}
    }
}
