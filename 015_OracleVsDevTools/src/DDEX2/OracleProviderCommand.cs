using System;
using System.Data;
using System.Linq;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Command for the Oracle Provider.
    /// </summary>
    class OracleProviderCommand : DataCommand
    {
        // Locals.
        private System.Data.Common.DbConnection   m_vOracleConnection   = null;
        /// <summary>
        /// Created lazily from the connection on first use of DbProvider and then reused for every
        /// call on this command.
        /// </summary>
        private Oracle.Management.Omo.DbProvider  m_vDbProvider= null;

        /// <summary>
        /// Gets the configured system DbConnection object for this command.
        /// </summary>
        public System.Data.Common.DbConnection Connection
        {
            get
            {
                // Without a site there is no service to ask, so the property stays null until one
                // is set.
                if (m_vOracleConnection == null && Site != null)
                {
                    // Pick up the managed OracleConnection.
                    OracleProviderConnectionSupport connectionSupport =
                        Site.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                    // The cast with "as" gives null if the service is a different class, and this
                    // line would then throw a NullReferenceException.
                    m_vOracleConnection = connectionSupport.OracleConnection;
                }
                
                return m_vOracleConnection;
            }
        }


        /// <summary>
        /// A wrapper of Oracle.Management.Connections
        /// </summary>
        public Oracle.Management.Omo.DbProvider DbProvider
        {
            get
            {
                if (m_vDbProvider == null)
                {
                    // Built from Connection, so if Connection is still null at first use, the
                    // provider is created over a null connection and cached that way.
                    m_vDbProvider = Oracle.Management.Omo.DbProvider.GetInstance(this.Connection);
                }
                return m_vDbProvider;
            }            
        }
       
        /// <summary>
        /// Conctructor needed by the DDEX2 framework.  Otherwise, can't instantiate.
        /// </summary>
        public OracleProviderCommand() 
        {

        }

        /// <summary>
        /// Constructor to initialize the command object with a selected Oracle connection.
        /// </summary>
        /// <param name="connection"></param>
        public OracleProviderCommand(IVsDataConnection connection)
            : base(connection)
        {
            // Cache the Oracle Connection object.
            try
            {
                m_vOracleConnection = Site.GetLockedProviderObject() as System.Data.Common.DbConnection;
            }
            finally
            {
                Site.UnlockProviderObject();
            }
        }

        /// <summary>
        /// Create a new Command Parameter from the Oracle data provider.
        /// </summary>
        /// <returns></returns>
        public override IVsDataParameter CreateParameter()
        {
            // The new parameter is not bound to a connection or provider, unlike those built in
            // DeriveParameters.
            return new OracleProviderParameter();
        }

        /// <summary>
        /// Allows us to create a list of parameters from a Discover SP call to supply
        /// to a call to DeriveSchema to get back the meta schema from an SP.
        /// </summary>
        /// <param name="command">the stored procedure name</param>
        /// <param name="commandType">should be a stored procedure</param>
        /// <param name="commandTimeout">timeout</param>
        /// <returns></returns>        
        public override IVsDataParameter[] DeriveParameters(string command, DataCommandType commandType,
            int commandTimeout)
        {
            // Method call vars.
            CommandType     cdType   = CommandType.Text;

            // Create a DBCommand, which is not a DDEX OracleProviderCommand command.
            System.Data.Common.DbCommand dbCommand = 
                DbProvider.CreateDbProviderCommand(command, this.Connection);
            
            // Maps the designer's command kinds onto ADO.NET ones; Seek and TableFunction are
            // handled as stored procedures.
            switch (commandType)
            {
                case DataCommandType.Text:
                    cdType = CommandType.Text;
                    break;
                case DataCommandType.Seek:
                case DataCommandType.StoredProcedure:
                case DataCommandType.TableFunction:
                    cdType = CommandType.StoredProcedure;
                    break;
                case DataCommandType.TableDirect:
                    cdType = CommandType.TableDirect;
                    break;
                // Prepare keeps cdType at Text and still goes on to derive parameters below, after
                // Prepare has run on the command.
                case DataCommandType.Prepare:
                     // Can't derive parameters of prepared statement, just make sure no errors
                     // and return with prepared statement ready to go
                    dbCommand.Prepare();
                    break;
                default:
                    // Default to Text.
                    cdType = CommandType.Text;
                    break;
            }

            // Set the command.
            dbCommand.CommandType = cdType;
            // The timeout is set before deriving, so the derive call runs under the caller's
            // limit.
            dbCommand.CommandTimeout = commandTimeout;

            // Fills dbCommand.Parameters from the database; the array below is sized from that
            // count, so it must run first.
            DbProvider.DeriveParameters(dbCommand);

            // Create the IVsDataParameter[] array.
            IVsDataParameter[] parameters = new IVsDataParameter[dbCommand.Parameters.Count];
                        
            for (int iParam = 0; iParam < dbCommand.Parameters.Count; iParam++)
            {
                // Each wrapper keeps the connection and provider so later use of the parameter can
                // reach the same session.
                parameters[iParam] = new OracleProviderParameter(
                    dbCommand.Connection, dbCommand.Parameters[iParam], DbProvider);
            }
                                                                                  
            // If the command has no parameters this is an empty array, not null.
            return parameters;
        }
        
        /// <summary>
        /// Returns an ADO.NET reader (<see cref="IVsDataReader"/>) describing the schema
        /// of the command's results.
        /// </summary>
        /// <param name="command">The command to execute as a string.</param>
        /// <param name="commandType">
        /// One of the <see cref="DataCommandType"/> enumeration constants.
        /// The default is DataCommandType.StoredProcedure.
        /// </param>
        /// <param name="parameters">The command parameters.</param>
        /// <param name="commandTimeout">
        /// The execution timeout period in seconds.
        /// The default is 30.  A value of 0 indicates that there is no
        /// timeout.
        /// </param>
        /// <returns>
        /// The DataReader object produced as a result of calling this method.
        /// </returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override IVsDataReader DeriveSchema(string command, DataCommandType commandType, 
            IVsDataParameter[] parameters, int commandTimeout)
        {

            // Passed straight to the base class with no change.
            return base.DeriveSchema(command, commandType, parameters, commandTimeout);
        }

        /// <summary>
        /// Returns an ADO.NET reader (<see cref="IVsDataReader"/>). 
        /// </summary>
        /// <param name="command">The command to execute as a string.</param>
        /// <param name="commandType">
        /// One of the <see cref="DataCommandType"/> enumeration constants.
        /// The default is DataCommandType.StoredProcedure.
        /// </param>
        /// <param name="parameters">The command parameters.</param>
        /// <param name="commandTimeout">
        /// The execution timeout period in seconds.
        /// The default is 30.  A value of 0 indicates that there is no
        /// timeout.
        /// </param>
        /// <returns>
        /// The DataReader object produced as a result of calling this method.
        /// </returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override IVsDataReader Execute(string command, 
            DataCommandType commandType, IVsDataParameter[] parameters, int commandTimeout)
        {
            return base.Execute(command, commandType, parameters, commandTimeout);
        }

        /// <summary>
        /// Executes the specified command without executing a query.
        /// </summary>
        /// <param name="command">The command to execute as a string.</param>
        /// <param name="commandType">
        /// One of the <see cref="DataCommandType"/> enumeration constants.
        /// The default is DataCommandType.StoredProcedure.
        /// </param>
        /// <param name="parameters">The command parameters.</param>
        /// <param name="commandTimeout">
        /// The execution timeout period in seconds.
        /// The default is 30.  A value of 0 indicates that there is no
        /// timeout.
        /// </param>
        /// <returns>
        /// The value returned by the execution.
        /// </returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override int ExecuteWithoutResults(string command, DataCommandType commandType, 
            IVsDataParameter[] parameters, int commandTimeout)
        {
            return base.ExecuteWithoutResults(command, commandType, parameters, commandTimeout);
        }

        /// <summary>
        /// Forms the command execution string appropriate for this specific
        /// provider implementation using the specified options.
        /// </summary>
        /// <param name="command">The command to execute as a string.</param>
        /// <param name="commandType">
        /// One of the <see cref="DataCommandType"/> enumeration constants.
        /// The default is DataCommandType.StoredProcedure.
        /// </param>
        /// <param name="parameters">The command parameters.</param>
        /// <param name="commandTimeout">
        /// The execution timeout period in seconds.
        /// The default is 30.  A value of 0 indicates that there is no timeout.
        /// </param>
        /// <returns>
        /// The execution string for the command.
        /// </returns>
        public override string Prepare(string command, DataCommandType commandType, 
            IVsDataParameter[] parameters, int commandTimeout)
        {
            return base.Prepare(command, commandType, parameters, commandTimeout);
        }
    }
}
