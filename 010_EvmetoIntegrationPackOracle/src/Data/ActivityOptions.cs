/*
 * Holds the connection settings for the Oracle activities and exposes them to Orchestrator as a
 * data block. The user fills in its inputs, and host, port and service name are also published
 * back as outputs. The constructor starts the text fields as empty strings and the timeout at 15.
 * Validate checks that host, service name and user name are non-empty before any connection is
 * attempted.
 */
using Evmeto.IntegrationPack.Oracle.Domain;
using Microsoft.SystemCenter.Orchestrator.Integration;

namespace Evmeto.IntegrationPack.Oracle.Data
{
    [ActivityData("Oracle Configuration")]
    public class ActivityOptions
    {
        public const int DefaultConnectTimeout = 15;

        public ActivityOptions()
        {
            ServerName = string.Empty;
            DatabaseName = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            // Port is not set here, so an instance built in code has port 0 until it is assigned;
            // 1521 is only the default declared on the input.
            ConnectTimeout = DefaultConnectTimeout;
        }

        [ActivityInput("Host Name")]
        [ActivityOutput("Host Name", "The name or network address of the Oracle server.")]
        public string ServerName { get; set; }

        [ActivityInput("Port Number", Default = 1521)]
        [ActivityOutput("Port Number", "The port used to connect to Oracle.")]
        public int Port { get; set; }

        [ActivityInput("SID/Service Name")]
        [ActivityOutput("SID/Service Name", "The service name of the Oracle database.")]
        public string DatabaseName { get; set; }

        [ActivityInput("User Name")]
        public string UserName { get; set; }

        [ActivityInput("Password", PasswordProtected = true)]
        public string Password { get; set; }

        [ActivityInput("Show All Accessible Objects", Default = false)]
        public bool ShowAllAccessibleTables { get; set; }

        [ActivityInput("Connect Timeout", Default = DefaultConnectTimeout)]
        public int ConnectTimeout { get; set; }

        /// <summary>
        /// Only the required text fields are checked. Password, Port and ConnectTimeout are
        /// accepted as they are, so an empty password passes.
        /// </summary>
        public void Validate()
        {
            // The checks run in field order and stop at the first missing value. For example, an
            // empty host and an empty user name together yield only the Host Name message.
            if (string.IsNullOrEmpty(ServerName))
            {
                throw ExceptionFactory.MissingRequiredPropertyException("Host Name");
            }

            if (string.IsNullOrEmpty(DatabaseName))
            {
                throw ExceptionFactory.MissingRequiredPropertyException("SID/Service Name");
            }

            if (string.IsNullOrEmpty(UserName))
            {
                throw ExceptionFactory.MissingRequiredPropertyException("User Name");
            }
        }
    }
}
