using System;
using System.Linq;
using Evmeto.IntegrationPack.Oracle.Activities;
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Domain;
using Evmeto.IntegrationPack.Oracle.Exceptions;
using Evmeto.Management;
using Microsoft.SystemCenter.Orchestrator.Integration;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace Evmeto.Tests
{
    public class ExecuteTests : IClassFixture<StandIn>
    {
        [Fact]
        public void Execute_is_refused_by_the_licence_check_before_anything_runs()
        {
            var activity = new DeleteRows { Options = StandIn.Options() };
            var request = new ActivityRequest();
            request.Inputs.Add(Names.TableName, StandIn.Table);
            var response = new ActivityResponse();

            Assert.Throws<LicenseException>(() => activity.Execute(request, response));
            Assert.Empty(response.Published);
            Assert.Empty(response.Messages);
        }

        // Behind the licence check: each activity's own Validate.
        sealed class ValidatedSelect : SelectRows
        {
            public void ValidateWith(ActivityRequest request)
            {
                Validate(new ExecuteContext(request, new ActivityResponse()));
            }
        }

        [Fact]
        public void Select_rows_validation_requires_the_table_or_view_name()
        {
            var activity = new ValidatedSelect();
            var given = new ActivityRequest();
            given.Inputs.Add(Names.TableOrViewName, "ITEMS");

            var e = Assert.Throws<ActivityInputException>(() => activity.ValidateWith(new ActivityRequest()));
            Assert.Contains(Names.TableOrViewName, e.Message);
            activity.ValidateWith(given);
        }

        [Fact]
        public void Select_rows_publishes_a_date_column_with_its_time()
        {
            var table = new SchemaTable(StandIn.Dates);
            table.Add(new ColumnInfo("AT") { Ordinal = 0, OracleDbType = OracleDbType.Date });
            var command = new FluentSelectCommand(table, new ConnectionFactory(StandIn.Options()), NullLogger.Instance);

            Assert.Equal(new DateTime(2024, 3, 5, 10, 30, 0), command.Execute().Single()["AT"]);
        }
    }
}
