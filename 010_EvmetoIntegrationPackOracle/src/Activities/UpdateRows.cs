/*
 * Activity that updates rows of a chosen table or view. Redesign offers every modifiable column as
 * an optional input and the searchable columns as filters. Execute sends the inputs as new values
 * and the filters as criteria to an update command, then publishes the count it returns.
 */
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Domain;
using Evmeto.IntegrationPack.Oracle.Extensions;
using Microsoft.SystemCenter.Orchestrator.Integration;

namespace Evmeto.IntegrationPack.Oracle.Activities
{
    [Activity("Update Rows")]
    public class UpdateRows : DatabaseActivity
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
                // Every column is optional here, even one that rejects null, unlike in the insert
                // activity.
                context.AddOptionalInputs(schema.Columns.CanBeModified());
                context.AddFilters(schema.SearchableColumns);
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

            // The name is set before the command runs. Values are attached before filters, and the
            // int from Execute becomes Record Count.
            RecordCount = CreateDatabaseGateway(context.CreateLogger())
                    .Update(TableOrViewName)
                    .WithValues(context.Inputs)
                    .WithFilters(context.Filters)
                    .Execute();
        }
    }
}
