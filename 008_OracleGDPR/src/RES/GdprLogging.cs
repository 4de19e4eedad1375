/*
 * Writes GDPR audit rows into a gdpr_log table through one IDbConnection. The constructor first
 * creates that table if it is absent. Each WriteToLog overload then inserts one row and, in the
 * same transaction, deletes rows whose TimeStamp is more than 90 days old. Every method opens the
 * connection only when it isn't already open and closes it in its finally block, so the connection
 * is closed between calls. Errors are caught, any started transaction is rolled back, and the
 * caller sees only a false result.
 */
using System;
using System.Data;
using Oracle.GDPR.Common;

namespace Oracle.GDPR.RES
{
    public class GdprLogging
    {
        private IDbConnection m_connection;
        
        private static GdprLogging m_instance;
        /// <summary>
        /// Creates the shared instance lazily; the connection argument matters only on the first
        /// call, and later calls return the existing instance even when they pass a different
        /// connection.
        /// </summary>
        public static GdprLogging Instance(IDbConnection connection)
        {
            if (m_instance == null)
            {
                m_instance = new GdprLogging(connection);
            }
            return m_instance;
        }

        /// <summary>
        /// The constructor is public, so an instance built directly runs table creation again and
        /// is separate from the one returned by Instance.
        /// </summary>
        public GdprLogging(IDbConnection connection)
        {
            m_connection = connection;
            // The bool from table creation is discarded here, so construction completes even when
            // the table could not be created.
            CreateGdprLogTable();
        }

        private bool CreateGdprLogTable()
        {
            bool result = true;
            IDbTransaction transaction = null;
            try
            {
                if (m_connection.State != System.Data.ConnectionState.Open)
                {
                    m_connection.Open();
                }
                IDbCommand command = m_connection.CreateCommand();
                // The IF NOT EXISTS test against sysobjects runs the CREATE only when no user
                // table named gdpr_log exists, so building the class again does not fail on an
                // existing table.
                command.CommandText = "IF NOT EXISTS (SELECT 1 FROM sysobjects WHERE name='gdpr_log' AND type='U') execute('CREATE TABLE gdpr_log(LogID INTEGER DEFAULT AUTOINCREMENT, FunctionIdentifier VARCHAR(100), EmployeeID INT NOT NULL, TimeStamp DATETIME NOT NULL DEFAULT GETDATE(), PeriodFrom DATETIME NULL, PeriodTo DATETIME NULL)')";
                transaction = m_connection.BeginTransaction();
                command.Transaction = transaction;
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception)
            {
                result = false;
                if (transaction != null)
                {
                    // Rollback errors are swallowed, so the original failure is reported as a
                    // false result and not replaced by a new exception.
                    try
                    {
                        transaction.Rollback();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            finally
            {
                // Closing in finally leaves the connection closed on every path, even when it was
                // already open before this method ran.
                if (m_connection != null)
                {
                    m_connection.Close();
                }
            }
            return result;
        }

        public bool WriteToLog(string functionIdentifier, Int64 employeeID, DateTime periodFrom, DateTime periodTo)
        {
            bool result = false;
            IDbTransaction transaction = null;
            try
            {
                if (m_connection.State != System.Data.ConnectionState.Open)
                {
                    m_connection.Open();
                }
                IDbCommand command = m_connection.CreateCommand();
                // The ? markers are filled by position, so the Add calls below must follow the
                // column order FunctionIdentifier, EmployeeID, PeriodFrom, PeriodTo.
                command.CommandText = "INSERT INTO gdpr_log (FunctionIdentifier, EmployeeID, PeriodFrom, PeriodTo) VALUES (?, ?, ?, ?)";
                IDbDataParameter param = command.CreateParameter();
                param.ParameterName = "@FunctionIdentifier";
                param.Value = functionIdentifier;
                param.DbType = DbType.String;
                command.Parameters.Add(param);
                param = command.CreateParameter();
                param.ParameterName = "@EmployeeID";
                param.Value = employeeID;
                param.DbType = DbType.Int64;
                command.Parameters.Add(param);
                param = command.CreateParameter();
                param.ParameterName = "@PeriodFrom";
                param.Value = periodFrom;
                param.DbType = DbType.DateTime;
                command.Parameters.Add(param);
                param = command.CreateParameter();
                param.ParameterName = "@PeriodTo";
                param.Value = periodTo;
                param.DbType = DbType.DateTime;
                command.Parameters.Add(param);
                // The transaction starts only after all parameters are built, so a failure while
                // building them leaves transaction null and the catch skips rollback.
                transaction = m_connection.BeginTransaction();
                command.Transaction = transaction;
                command.ExecuteNonQuery();

                IDbCommand command2 = m_connection.CreateCommand();
                // Retention cleanup runs on every write. The cutoff comes from the client's
                // DateTime.Now, while TimeStamp is filled by the database's GETDATE default. A row
                // stamped 91 days before the call is deleted, and one stamped 89 days before is
                // kept.
                command2.CommandText = "DELETE FROM gdpr_log WHERE TimeStamp < ?";
                param = command2.CreateParameter();
                param.ParameterName = "@TimeStamp";
                param.Value = DateTime.Now.Subtract(new TimeSpan(90, 0, 0, 0, 0));
                param.DbType = DbType.DateTime;
                command2.Parameters.Add(param);
                command2.Transaction = transaction;
                command2.ExecuteNonQuery();

                // Commit makes the insert and the cleanup take effect together; if either
                // statement throws, the catch rolls both back.
                transaction.Commit();
                result = true;
            }
            catch (Exception)
            {
                result = false;
                if (transaction != null)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            finally
            {
                m_connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Same flow as the overload with a period, but PeriodFrom and PeriodTo are not supplied,
        /// so those nullable columns stay NULL for this row.
        /// </summary>
        public bool WriteToLog(string functionIdentifier, Int64 employeeID)
        {
            bool result = false;
            IDbTransaction transaction = null;
            try
            {
                if (m_connection.State != System.Data.ConnectionState.Open)
                {
                    m_connection.Open();
                }
                IDbCommand command = m_connection.CreateCommand();
                command.CommandText = "INSERT INTO gdpr_log (FunctionIdentifier, EmployeeID) VALUES (?, ?)";
                IDbDataParameter param = command.CreateParameter();
                param.ParameterName = "@FunctionIdentifier";
                param.Value = functionIdentifier;
                param.DbType = DbType.String;
                command.Parameters.Add(param);
                param = command.CreateParameter();
                param.ParameterName = "@EmployeeID";
                param.Value = employeeID;
                param.DbType = DbType.Int64;
                command.Parameters.Add(param);
                transaction = m_connection.BeginTransaction();
                command.Transaction = transaction;
                command.ExecuteNonQuery();

                IDbCommand command2 = m_connection.CreateCommand();
                command2.CommandText = "DELETE FROM gdpr_log WHERE TimeStamp < ?";
                param = command2.CreateParameter();
                param.ParameterName = "@TimeStamp";
                param.Value = DateTime.Now.Subtract(new TimeSpan(90, 0, 0, 0, 0));
                param.DbType = DbType.DateTime;
                command2.Parameters.Add(param);
                command2.Transaction = transaction;
                command2.ExecuteNonQuery();

                transaction.Commit();
                result = true;
            }
            catch (Exception)
            {
                result = false;
                if (transaction != null)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            finally
            {
                m_connection.Close();
            }
            return result;
        }
    }
}
