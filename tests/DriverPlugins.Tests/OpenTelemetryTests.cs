using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using OpenTelemetry;
using OpenTelemetry.Trace;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.OpenTelemetry;
using Xunit;

namespace DriverPlugins.Tests
{
  /// <summary>
  /// 026: a command run through the driver on the database stand-in (stubs/OracleServer/start.sh)
  /// produces an activity that the OpenTelemetry in-memory exporter collects.
  /// </summary>
  [Collection("env")]
  public class OpenTelemetryTests
  {
    static string Env(string name, string dflt)
    {
      string v = Environment.GetEnvironmentVariable(name);
      return string.IsNullOrEmpty(v) ? dflt : v;
    }

    internal static string ConnStr =>
      "User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password=" + Env("ORACLE_STANDIN_PASSWORD", "tiger") +
      ";Data Source=" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") + "/" + Env("ORACLE_STANDIN_DATABASE", "orcl");

    static List<Activity> Run(Action<OracleDataProviderInstrumentationOptions> options, string sql)
    {
      var exported = new List<Activity>();
      using (TracerProvider provider = Sdk.CreateTracerProviderBuilder()
        .AddOracleDataProviderInstrumentation(options)
        .AddInMemoryExporter(exported)
        .Build())
      using (var conn = new OracleConnection(ConnStr))
      {
        conn.Open();
        using (var cmd = new OracleCommand(sql, conn))
        {
          try { cmd.ExecuteScalar(); } catch (OracleException) { }
        }
      }
      return exported;
    }

    [Fact]
    public void CommandProducesCollectedActivity()
    {
      List<Activity> exported = Run(o => o.SetDbStatementForText = true, "select 42 from dual");

      Activity a = Assert.Single(exported, x => (string)x.GetTagItem("db.statement") == "select 42 from dual");
      Assert.Equal("oracle", a.GetTagItem("db.system"));
      Assert.Equal(ActivityKind.Client, a.Kind);
    }

    [Fact]
    public void FailingCommandRecordsExceptionWhenAsked()
    {
      List<Activity> exported = Run(o => o.RecordException = true, "select * from no_such_table");

      Activity a = Assert.Single(exported);
      Assert.Equal(ActivityStatusCode.Error, a.Status);
      Assert.Null(a.GetTagItem("db.statement"));
      Assert.Contains(a.Events, e => e.Name == "exception");
    }
  }
}
