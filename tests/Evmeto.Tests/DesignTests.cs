using System;
using System.Linq;
using Evmeto.IntegrationPack.Oracle.Activities;
using Evmeto.IntegrationPack.Oracle.Domain;
using Microsoft.SystemCenter.Orchestrator.Integration;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace Evmeto.Tests
{
    public class DesignTests : IClassFixture<StandIn>
    {
        [Theory]
        [InlineData(typeof(SelectRows), Names.TableOrViewName, true)]
        [InlineData(typeof(UpdateRows), Names.TableOrViewName, true)]
        [InlineData(typeof(MonitorRows), Names.TableOrViewName, true)]
        [InlineData(typeof(InsertRows), Names.TableName, false)]
        [InlineData(typeof(DeleteRows), Names.TableName, false)]
        public void Design_offers_the_tables_and_views_of_the_schema(Type type, string input, bool views)
        {
            var activity = (DatabaseActivity)Activator.CreateInstance(type);
            activity.Options = StandIn.Options();
            var designer = new ActivityDesigner();

            activity.Design(designer);

            DesignedInput browser = designer.Inputs.Single();
            Assert.Equal(input, browser.Name);
            Assert.True(browser.Redesign);
            Assert.Contains(StandIn.Table, browser.ListValues, StringComparer.OrdinalIgnoreCase);
            Assert.Equal(views, browser.ListValues.Contains(StandIn.View, StringComparer.OrdinalIgnoreCase));
        }

        // The procedure list is read from USER_PROCEDURES by OBJECT_TYPE, which the stand-in's view lacks: Design
        // ends with the stand-in's error (DatabaseActivity.Design would show it in a message box).
        sealed class ProcedureDesign : RunProcedure
        {
            public void DesignWith(DesignContext context)
            {
                Design(context);
            }
        }

        [Fact]
        public void Run_procedure_design_reads_user_procedures_and_gets_the_stand_ins_answer()
        {
            var activity = new ProcedureDesign { Options = StandIn.Options() };

            var e = Assert.Throws<OracleException>(() => activity.DesignWith(new DesignContext(new ActivityDesigner())));
            Assert.Contains("object_type", e.Message);
        }
    }
}
