/*
 * Network service that receives GDPR_LOG messages and stores their entries in the GDPR_LOG table
 * of the postalinterface database. Initialize keeps the host for logging and creates the table if
 * it is missing, and it returns that outcome as its own result. ProcessMessage matches the command
 * name without regard to case, deserializes the JSON entry and passes it to WriteLogEntryToDb.
 * That method inserts the row and deletes rows older than 90 days in one transaction. Each
 * database operation opens its own connection and closes it in finally, and errors are logged
 * through the host and returned as a failed response.
 */
using System;
using System.Data;
using EMC.Data.Sql;
using Micros.PosCore.Extensibility.Networking;
using Micros.Simphony2.FiscalLayerClient.CommonTools;
using Newtonsoft.Json;
using Oracle.GDPR.Common;
using SimphonyUtilities;
using SimphonyUtilities.Settings;

namespace Oracle.GDPR.Simphony
{
    public class GdprNetworkService : INetworkService
    {
        /// <summary>
        /// Adding a member here makes CanHandleCommand accept it, so ProcessMessage also needs a
        /// matching case, or it answers with the unsupported-command error.
        /// </summary>
        public enum Commands
        {
            GDPR_LOG
        }

        private ExtensionApplicationService _host;

        public void Dispose()
        {
        }

        public bool Initialize(ExtensionApplicationService host)
        {
            _host = host;
            // When table creation fails, for example because the database can't be reached,
            // initialization itself reports failure to the host.
            return CreateGdprLogTable();
        }

        private bool CreateGdprLogTable()
        {
            bool result = true;
            DatabaseConnection dc = null;
            IDbTransaction transaction = null;
            try
            {
                dc = new DatabaseConnection(DatabaseSettings.GetDbSettings(DatabaseSettings.DatabaseAlias.postalinterface));
                var command = dc.CreateCommand();
                // The sysobjects test means a repeated initialization leaves an existing GDPR_LOG
                // table and its rows untouched.
                command.CommandText = "IF NOT EXISTS (SELECT * FROM sysobjects WHERE name='GDPR_LOG' AND xtype='U') CREATE TABLE [GDPR_LOG] (LogID INT IDENTITY(1,1), FunctionIdentifier VARCHAR(100), EmployeeID BIGINT NOT NULL, TimeStamp DATETIME NOT NULL DEFAULT GETDATE(), PeriodFrom DATETIME NULL, PeriodTo DATETIME NULL);";
                transaction = dc.Connection.BeginTransaction();
                command.Transaction = transaction;
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception ex)
            {
                result = false;
                _host.Log(ex.ToString());
                if(transaction != null)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch(Exception rollbackEx)
                    {
                        _host.Log(rollbackEx.ToString());
                    }
                }
            }
            finally
            {
                if(dc != null)
                {
                    dc.Close();
                }
            }
            return result;
        }

        public bool CanHandleCommand(string command)
        {
            Commands commandType;
            // Parsing ignores case, so both "gdpr_log" and "GDPR_LOG" are accepted.
            return command.TryParseToEnum(out commandType, true);
        }

        public ApplicationResponse ProcessMessage(NetworkMessage message)
        {
            Commands commandType;
            if (!message.Command.TryParseToEnum(out commandType, true))
            {
                return new ApplicationResponse()
                {
                    Success = false,
                    ErrorText = "Unsupported command [$"+message.Command+"]"
                };
            }

            switch (commandType)
            {
                case Commands.GDPR_LOG:
                    return ProcessLogEntry(message);
            }

            // Reached only for an enum member that has no case of its own above.
            return new ApplicationResponse()
            {
                Success = false,
                ErrorText = "Unsupported command [$" + message.Command + "]"
            };
        }

        private ApplicationResponse ProcessLogEntry(NetworkMessage message)
        {
            // Deserialization runs before WriteLogEntryToDb's try block, so malformed JSON raises
            // an exception out of ProcessMessage instead of producing a failed response.
            var logEntry = JsonConvert.DeserializeObject<GdprLogEntry>(message.DataAsUnicode);
            return WriteLogEntryToDb(logEntry);
        }

        private ApplicationResponse WriteLogEntryToDb(GdprLogEntry logEntry)
        {
            var response = new ApplicationResponse();
            DatabaseConnection dc = null;
            IDbTransaction transaction = null;
            try
            {
                dc = new DatabaseConnection(DatabaseSettings.GetDbSettings(DatabaseSettings.DatabaseAlias.postalinterface));
                IDbCommand command = dc.CreateCommand();
                // DateTime.MinValue marks an entry without a period and gets the two-column
                // insert. An entry whose PeriodFrom is SqlDateTime.MinValue, as the auto purge
                // builds it, is a later date and takes the four-column insert.
                if(logEntry.PeriodFrom == DateTime.MinValue)
                {
                    command.CommandText = "INSERT INTO [GDPR_LOG] (FunctionIdentifier, EmployeeID) VALUES (@FunctionIdentifier, @EmployeeID)";
                }
                else
                {
                    command.CommandText = "INSERT INTO [GDPR_LOG] (FunctionIdentifier, EmployeeID, PeriodFrom, PeriodTo) VALUES (@FunctionIdentifier, @EmployeeID, @PeriodFrom, @PeriodTo)";
                }
                IDbDataParameter param = command.CreateParameter();
                param.ParameterName = "@FunctionIdentifier";
                param.Value = logEntry.Function.ToString();
                param.DbType = DbType.String;
                command.Parameters.Add(param);
                param = command.CreateParameter();
                param.ParameterName = "@EmployeeID";
                param.Value = logEntry.EmployeeID;
                param.DbType = DbType.Int64;
                command.Parameters.Add(param);

                // The same test as above decides whether the period parameters are added, so the
                // parameters always match the placeholders of the chosen statement.
                if (logEntry.PeriodFrom != DateTime.MinValue)
                {
                    param = command.CreateParameter();
                    param.ParameterName = "@PeriodFrom";
                    param.Value = logEntry.PeriodFrom;
                    param.DbType = DbType.DateTime;
                    command.Parameters.Add(param);
                    param = command.CreateParameter();
                    param.ParameterName = "@PeriodTo";
                    param.Value = logEntry.PeriodTo;
                    param.DbType = DbType.DateTime;
                    command.Parameters.Add(param);
                }
                // The transaction starts only after the command is fully built; a failure before
                // this point leaves transaction null and the catch skips rollback.
                transaction = dc.Connection.BeginTransaction();
                command.Transaction = transaction;
                command.ExecuteNonQuery();

                // The cleanup command joins the same transaction, so the new row and the 90-day
                // purge commit or roll back together. With a cutoff of now minus 90 days, a row
                // written 91 days ago is deleted and one from 89 days ago stays.
                IDbCommand command2 = dc.Connection.CreateCommand();
                command2.CommandText = "DELETE FROM [GDPR_LOG] WHERE TimeStamp < @TimeStamp";
                param = command2.CreateParameter();
                param.ParameterName = "@TimeStamp";
                param.Value = DateTime.Now.Subtract(new TimeSpan(90, 0, 0, 0, 0));
                param.DbType = DbType.DateTime;
                command2.Parameters.Add(param);
                command2.Transaction = transaction;
                command2.ExecuteNonQuery();

                transaction.Commit();

                response.Success = true;
            }
            catch(Exception ex)
            {
                _host.Log(ex.ToString());
                response.Success = false;
                // Only the exception message goes back to the sender; the full text with its stack
                // trace has already been written to the host log.
                response.ErrorText = ex.Message;

                if (transaction != null)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch (Exception rollbackEx)
                    {
                        _host.Log(rollbackEx.ToString());
                    }
                }
            }
            finally
            {
                if (dc != null)
                {
                    // Close runs on every path, including after a failed rollback; each message
                    // opens a new DatabaseConnection instead of reusing one.
                    dc.Close();
                }
            }
            return response;
        }
    }
}
