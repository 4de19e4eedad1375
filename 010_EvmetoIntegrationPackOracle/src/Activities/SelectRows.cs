/*
 * Activity that reads rows from a chosen table or view, with optional ordering and row limits.
 * Redesign adds the Order By, Select Top, Offset, Ascending Order, With Ties and By Percentage
 * inputs, filters over all columns and one output per column. Execute builds a select command from
 * whichever inputs parse and publishes the records.
 */
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Domain;
using Evmeto.IntegrationPack.Oracle.Extensions;
using Microsoft.SystemCenter.Orchestrator.Integration;
using System.Collections;
using System.Collections.Generic;

namespace Evmeto.IntegrationPack.Oracle.Activities
{
    [Activity("Select Rows", ShowInputs = true)]
    public class SelectRows : DatabaseActivity
    {
        [ActivityOutput("Record Count", "The number or records that were deleted.")]
        public int RecordCount { get; private set; }

        [ActivityOutput("Table/View Name", "The name of the target table or view.")]
        public string TableOrViewName { get; private set; }

        protected override void Design(DesignContext context)
        {
            IDatabaseGateway gateway = CreateDatabaseGateway();
            context.AddTableViewBrowser(gateway.GetViewAndTableNames());
        }

        protected override void Redesign(DesignContext context)
        {
            IDatabaseGateway gateway = CreateDatabaseGateway();
            context.AddTableViewBrowser(gateway.GetViewAndTableNames());

            if (context.HasTableOrViewName)
            {
                SchemaTable schema = gateway.GetSchemaTable(context.TableOrViewName);
                context.AddInput(Names.OrderBy)
                       .NotRequired()
                       .WithListBrowser(schema.Columns.SelectNames());
                context.AddInput(Names.SelectTop).NotRequired();
                context.AddInput(Names.Offset).NotRequired().WithDefaultValue(0);
                context.AddInput(Names.AscendingOrder).NotRequired().WithDefaultValue(true).WithBooleanBrowser();
                context.AddInput(Names.WithTies).NotRequired().WithDefaultValue(true).WithBooleanBrowser();
                context.AddInput(Names.Percent).NotRequired().WithDefaultValue(true).WithBooleanBrowser();
                // Unlike the update and delete activities, filters here cover every column, not
                // only searchable ones.
                context.AddFilters(schema.Columns);
                context.AddOutputs(schema.Columns);
            }
        }

        protected override void Validate(ExecuteContext context)
        {
            if (context.IsNotDefined(Names.TableOrViewName))
            {
                throw ExceptionFactory.MissingRequiredPropertyException(Names.TableOrViewName);
            }
        }

        protected override void Execute(ExecuteContext context)
        {
            TableOrViewName = context.TableOrViewName;

            IFluentSelectCommand command = CreateDatabaseGateway(context.CreateLogger())
                .SelectFrom(TableOrViewName)
                .WithFilters(context.Filters);

            string orderBy;
            if (context.Inputs.TryGetString(Names.OrderBy, out orderBy))
            {
                bool ascending;
                // Order is ascending only when the flag parses and is true. A missing or false
                // flag gives descending order.
                if (context.Inputs.TryGetBool(Names.AscendingOrder, out ascending) & ascending)
                {
                    command.AcendingOrderBy(orderBy);
                }
                else
                {
                    command.DescendingOrderBy(orderBy);
                }
            }

            int top;
            // Offset, percentage and ties are applied only when Select Top parses as an int, so an
            // Offset given alone has no effect.
            if (context.Inputs.TryGetInt(Names.SelectTop, out top))
            {
                int offset;
                if (context.Inputs.TryGetInt(Names.Offset, out offset))
                {
                    command.Offset(offset);
                }

                bool percentage;
                // Example: Select Top 10 with By Percentage true calls TopPercentRows(10). With
                // the flag false or unparsed, it calls TopRows(10).
                if (context.Inputs.TryGetBool(Names.Percent, out percentage) & percentage)
                {
                    command.TopPercentRows(top);
                }
                else
                {
                    command.TopRows(top);
                }

                bool ties;
                // The parsed value is passed through as is, so false is sent explicitly instead of
                // the interface's default of true.
                if (context.Inputs.TryGetBool(Names.WithTies, out ties))
                {
                    command.WithTies(ties);
                }
            }

            IEnumerable<IDictionary> records = command.Execute();

            // Record Count is the number that Publish reports for the returned records.
            RecordCount = context.Publish(records);
        }
    }
}
