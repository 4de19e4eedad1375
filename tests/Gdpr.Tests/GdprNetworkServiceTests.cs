/*
 * Drives the GDPR network service directly with messages, with no networking in between. A
 * GDPR_LOG message is parsed and carried as far as the database write, and that write's failure
 * must come back both in the response and in the log. Any other command is refused with an error
 * text.
 */
using System.IO;
using Micros.PosCore.Extensibility.Networking;
using Newtonsoft.Json;
using Oracle.GDPR.Common;
using Oracle.GDPR.Simphony;
using Xunit;

namespace Gdpr.Tests
{
    public class GdprNetworkServiceTests
    {
        // No SQL Server here: the T-SQL is followed up to the command, which fails on the connection.
        [Fact]
        public void GdprLogMessageIsWrittenToTheDatabaseAndItsFailureAnswered()
        {
            var log = new StringWriter();
            var service = new GdprNetworkService();
            // Initialize reports false here. The log text it writes is then cleared, so the checks
            // below see only what ProcessMessage logs.
            Assert.False(service.Initialize(new ExtensionApplicationService(log)));
            log.GetStringBuilder().Clear();

            // The command is given in lower case and is still handled, so command names are
            // matched without regard to case.
            var response = service.ProcessMessage(new NetworkMessage
            {
                Command = "gdpr_log",
                DataAsUnicode = JsonConvert.SerializeObject(new GdprLogEntry { Function = GdprFunction.EditCustomer, EmployeeID = 7 })
            });

            Assert.False(response.Success);
            Assert.False(string.IsNullOrEmpty(response.ErrorText));
            Assert.Contains(response.ErrorText, log.ToString());
            Assert.Contains("WriteLogEntryToDb", log.ToString());
        }

        [Fact]
        public void OtherCommandsAreRefused()
        {
            var service = new GdprNetworkService();

            var response = service.ProcessMessage(new NetworkMessage { Command = "GDPR_EXPORT" });

            Assert.False(service.CanHandleCommand("GDPR_EXPORT"));
            Assert.False(response.Success);
            // The error text embeds the command as received, in brackets after a dollar sign.
            Assert.Equal("Unsupported command [$GDPR_EXPORT]", response.ErrorText);
        }
    }
}
