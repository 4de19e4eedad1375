// Start of the Orchestrator integration pack (010): sets the Oracle configuration from settings pointing at the
// database stand-in (stubs/OracleServer/start.sh), designs each activity and prints what it declares, then runs
// Execute, which the licence check refuses.
// Settings: ORACLE_STANDIN_HOST (localhost) ORACLE_STANDIN_PORT (5432) ORACLE_STANDIN_DATABASE (orcl)
//           ORACLE_STANDIN_USER (scott) ORACLE_STANDIN_PASSWORD (tiger)
using System;
using System.Linq;
using Evmeto.IntegrationPack.Oracle.Activities;
using Evmeto.IntegrationPack.Oracle.Data;
using Microsoft.SystemCenter.Orchestrator.Integration;

static class Program
{
    static string Setting(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }

    static int Main()
    {
        var options = new ActivityOptions
        {
            ServerName = Setting("ORACLE_STANDIN_HOST", "localhost"),
            Port = int.Parse(Setting("ORACLE_STANDIN_PORT", "5432")),
            DatabaseName = Setting("ORACLE_STANDIN_DATABASE", "orcl"),
            UserName = Setting("ORACLE_STANDIN_USER", "scott"),
            Password = Setting("ORACLE_STANDIN_PASSWORD", "tiger")
        };

        DatabaseActivity[] activities =
        {
            new SelectRows(), new InsertRows(), new UpdateRows(), new DeleteRows(), new MonitorRows(), new RunProcedure()
        };

        foreach (DatabaseActivity activity in activities)
        {
            activity.Options = options;
            Console.WriteLine("== " + activity.GetType().Name);

            var designer = new ActivityDesigner();
            // Design shows its errors in a message box; with no display, that box's own failure reaches here
            // (the stand-in's answer is in the box's text).
            try
            {
                activity.Design(designer);
            }
            catch (Exception e)
            {
                Console.WriteLine("  Design reported an error in a message box, which needs a display (" + e.GetType().Name + ")");
            }
            Print(designer);

            // A redesign with the first name offered shows the inputs, filters and outputs of that table or procedure.
            var browser = designer.Inputs.FirstOrDefault(x => x.ListValues != null && x.ListValues.Count > 0);
            if (browser != null)
            {
                var request = new RedesignRequest();
                request.RedesignInputs.Add(browser.Name, browser.ListValues[0]);
                designer = new ActivityDesigner();
                try
                {
                    activity.Redesign(designer, request);
                }
                catch (Exception e)
                {
                    Console.WriteLine("  Redesign reported an error in a message box, which needs a display (" + e.GetType().Name + ")");
                }
                Console.WriteLine("  redesigned for " + browser.Name + " = " + browser.ListValues[0]);
                Print(designer);
            }

            try
            {
                activity.Execute(new ActivityRequest(), new ActivityResponse());
            }
            catch (Exception e)
            {
                Console.WriteLine("  Execute refused: " + e.Message);
            }
        }
        return 0;
    }

    static void Print(ActivityDesigner designer)
    {
        foreach (var input in designer.Inputs)
            Console.WriteLine("  input  " + input.Name + (input.Required ? "" : " (optional)") + " [" + input.Browser + "]"
                + (input.ListValues != null ? " " + input.ListValues.Count + " choices" : ""));
        foreach (var filter in designer.Filters)
            Console.WriteLine("  filter " + filter.Name + " [" + filter.Relations + "]");
        foreach (var output in designer.Outputs)
            Console.WriteLine("  output " + output.Name + " [" + output.Type + "]");
    }
}
