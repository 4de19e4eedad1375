// The host's part of Oracle.GDPR without its WPF window (GdprBase.ShowWindow needs WPF, which does not
// run here): the check and posting side loads the GDPR_LOG network service, and a workstation sends log
// entries to it through the host's networking (the stubs/Simphony stand-in). The service's T-SQL needs a
// SQL Server (SIMPHONY_DB_POSTALINTERFACE); without one the commands fail and the failure comes back.
using System;
using Micros.Ops;
using Micros.PosCore.Extensibility;
using Micros.PosCore.Extensibility.Networking;
using Oracle.GDPR.Common;
using Oracle.GDPR.Simphony;

namespace Gdpr.Example
{
    public static class Program
    {
        public static int Main()
        {
            var ops = new OpsContext { PropertyID = 1 };
            ops.Networking.Trace = Console.Out;

            // Check and posting side: load the service.
            var service = new GdprNetworkService();
            bool initialized = service.Initialize(new ExtensionApplicationService(Console.Out));
            Console.WriteLine("GdprNetworkService.Initialize: " + initialized);
            ops.Networking.Register(ops.Networking.AddressGenerator.FromCheckandPosting(), service);

            // Workstation side: the log sender and the country helper build and send GDPR_LOG messages.
            bool sent = GdprLogging.Instance(ops.Networking, "GDPR").WriteToLog(GdprFunction.AdminGdprOpened, 101);
            Console.WriteLine("GdprLogging.WriteToLog: " + sent);
            sent = GdprCountryCommon.WriteToGdprLog(
                new GdprLogEntry { Function = GdprFunction.ManualPurge, EmployeeID = 101, PeriodFrom = new DateTime(2024, 1, 1), PeriodTo = new DateTime(2024, 1, 31) },
                ops, new ExtensibilityAppLogger(Console.Out), "GDPR");
            Console.WriteLine("GdprCountryCommon.WriteToGdprLog: " + sent);
            return 0;
        }
    }
}
