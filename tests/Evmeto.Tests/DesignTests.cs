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
        static ActivityDesigner Redesign(DatabaseActivity activity, string input, string name)
        {
            activity.Options = StandIn.Options();
            var request = new RedesignRequest();
            request.RedesignInputs.Add(input, name);
            var designer = new ActivityDesigner();
            activity.Redesign(designer, request);
            return designer;
        }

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

        [Fact]
        public void Select_rows_redesign_offers_paging_filters_and_outputs_for_every_column()
        {
            ActivityDesigner designer = Redesign(new SelectRows(), Names.TableOrViewName, StandIn.Table);

            Assert.Equal(new[] { Names.TableOrViewName, Names.OrderBy, Names.SelectTop, Names.Offset, Names.AscendingOrder, Names.WithTies, Names.Percent },
                designer.Inputs.Select(x => x.Name));
            Assert.Equal(new[] { "ID", "NAME", "NOTE" }, designer.Filters.Select(x => x.Name.ToUpperInvariant()).OrderBy(x => x));
            Assert.Equal(Relation.Any, designer.Filters.Single(x => x.Name.Equals("name", StringComparison.OrdinalIgnoreCase)).Relations);
            Assert.Equal("Number", designer.Outputs.Single(x => x.Name.Equals("id", StringComparison.OrdinalIgnoreCase)).Type);
        }

        [Fact]
        public void Insert_rows_redesign_requires_the_not_null_columns_only()
        {
            ActivityDesigner designer = Redesign(new InsertRows(), Names.TableName, StandIn.Table);

            var columns = designer.Inputs.Skip(1).ToDictionary(x => x.Name.ToUpperInvariant(), x => x.Required);
            Assert.True(columns["ID"]);
            Assert.True(columns["NAME"]);
            Assert.False(columns["NOTE"]);
            Assert.Empty(designer.Filters);
        }

        [Theory]
        [InlineData(typeof(UpdateRows))]
        [InlineData(typeof(MonitorRows))]
        public void Update_and_monitor_redesign_offer_optional_values_and_filters(Type type)
        {
            ActivityDesigner designer = Redesign((DatabaseActivity)Activator.CreateInstance(type), Names.TableOrViewName, StandIn.Table);

            Assert.All(designer.Inputs.Skip(1), x => Assert.False(x.Required));
            Assert.Equal(3, designer.Filters.Count);
        }

        [Fact]
        public void Delete_rows_redesign_offers_filters_and_no_value_inputs()
        {
            ActivityDesigner designer = Redesign(new DeleteRows(), Names.TableName, StandIn.Table);

            Assert.Single(designer.Inputs);
            Assert.Equal(3, designer.Filters.Count);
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
