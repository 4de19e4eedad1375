/*
 * Checks that GDPR log entries travel over the extension networking layer to the check-and-posting
 * service. A capturing INetworkService is registered at the check-and-posting address and keeps
 * the last message, so each test can deserialize the JSON payload and compare its fields. The
 * tests cover three paths: the GdprLogging instance path, the static GdprCountryCommon path that
 * takes its networking from an OpsContext, and the failure path when no networking is set.
 */
using System;
using System.IO;
using Micros.Ops;
using Micros.PosCore.Extensibility;
using Micros.PosCore.Extensibility.Networking;
using Newtonsoft.Json;
using Oracle.GDPR.Common;
using Oracle.GDPR.Simphony;
using Xunit;

namespace Gdpr.Tests
{
    public class GdprLoggingTests
    {
        /// <summary>The check and posting side as the client reaches it: keeps the message it gets.</summary>
        private class CapsService : INetworkService
        {
            /// <summary>
            /// Holds the last message handed to ProcessMessage and stays null until a message
            /// arrives.
            /// </summary>
            public NetworkMessage Received;
            public bool Initialize(ExtensionApplicationService host) { return true; }
            /// <summary>
            /// Accepts only the exact GDPR_LOG command, which is the command both client paths
            /// under test must send.
            /// </summary>
            public bool CanHandleCommand(string command) { return command == "GDPR_LOG"; }
            public ApplicationResponse ProcessMessage(NetworkMessage message)
            {
                Received = message;
                return new ApplicationResponse { Success = true };
            }
            public void Dispose() { }
        }

        private static Networking NetworkingWith(CapsService caps)
        {
            var networking = new Networking();
            // Registers the capture under the address the generator gives for check and posting,
            // so a client sending GDPR_LOG there reaches it.
            networking.Register(networking.AddressGenerator.FromCheckandPosting(), caps);
            return networking;
        }

        [Fact]
        public void WriteToLogSendsTheEntryAsJsonToCheckAndPosting()
        {
            var caps = new CapsService();
            var from = new DateTime(2024, 1, 1);
            var to = new DateTime(2024, 1, 31);

            // The second constructor argument comes back as the message's Application. WriteToLog
            // reports true once the service answers with Success.
            Assert.True(new GdprLogging(NetworkingWith(caps), "GDPR").WriteToLog(GdprFunction.ManualPurge, 12, from, to));

            Assert.Equal("GDPR_LOG", caps.Received.Command);
            Assert.Equal("GDPR", caps.Received.Application);
            var entry = JsonConvert.DeserializeObject<GdprLogEntry>(caps.Received.DataAsUnicode);
            Assert.Equal(GdprFunction.ManualPurge, entry.Function);
            Assert.Equal(12, entry.EmployeeID);
            Assert.Equal(from, entry.PeriodFrom);
            Assert.Equal(to, entry.PeriodTo);
        }

        [Fact]
        public void WriteToGdprLogSendsTheEntryThroughTheOpsContext()
        {
            var caps = new CapsService();
            var ops = new OpsContext { Networking = NetworkingWith(caps) };

            Assert.True(GdprCountryCommon.WriteToGdprLog(new GdprLogEntry { Function = GdprFunction.DeleteCustomer, EmployeeID = 5 }, ops, new ExtensibilityAppLogger(TextWriter.Null), "GDPR"));

            Assert.Equal("GDPR_LOG", caps.Received.Command);
            var entry = JsonConvert.DeserializeObject<GdprLogEntry>(caps.Received.DataAsUnicode);
            Assert.Equal(GdprFunction.DeleteCustomer, entry.Function);
            // PeriodFrom was never set on the entry, so it round-trips through JSON as
            // DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, entry.PeriodFrom);
        }

        [Fact]
        public void WriteToGdprLogLogsTheErrorWhenDeliveryFails()
        {
            var log = new StringWriter();

            // An OpsContext with no Networking leaves no reachable service. WriteToGdprLog then
            // returns false and writes the error, with its cause in parentheses, to the logger's
            // writer.
            Assert.False(GdprCountryCommon.WriteToGdprLog(new GdprLogEntry(), new OpsContext(), new ExtensibilityAppLogger(log), "GDPR"));

            Assert.Contains("An error occurred while saving log entry to GDPR_LOG table (No service reachable", log.ToString());
        }
    }
}
