/*
 * Activity that inserts one set of column values into a chosen table. Redesign turns the table's
 * modifiable columns into inputs and makes those that reject null required. Execution passes the
 * inputs to an insert command, and filters are hidden because the activity takes none.
 */
using Evmeto.IntegrationPack.Oracle.Domain;
using Evmeto.IntegrationPack.Oracle.Extensions;
using Microsoft.SystemCenter.Orchestrator.Integration;

namespace Evmeto.IntegrationPack.Oracle.Activities
{
    [Activity("Insert Rows", ShowFilters = false)]
    public class InsertRows : DatabaseActivity
    {
        [ActivityOutput(Names.TableName, "The name of the target table.")]
        public string TableName { get; private set; }

        protected override void Design(DesignContext context)
        {
            IDatabaseGateway gateway = CreateDatabaseGateway();
            context.AddTableBrowser(gateway.GetTableNames());
        }

        protected override void Redesign(DesignContext context)
        {
            IDatabaseGateway gateway = CreateDatabaseGateway();
            context.AddTableBrowser(gateway.GetTableNames());

            if (context.HasTableName)
            {
                var schema = gateway.GetSchemaTable(context.TableName);
                // Example: modifiable columns ID (not null) and NOTE (nullable) give a required ID
                // input and an optional NOTE input.
                var columns = schema.Columns.CanBeModified();

                context.AddRequiredInputs(columns.DoesNotAllowNull());
                context.AddOptionalInputs(columns.AllowNull());
            }
        }

        protected override void Validate(ExecuteContext context)
        {
            if (context.IsNotDefined(Names.TableName))
            {
                throw ExceptionFactory.MissingRequiredPropertyException(Names.TableName);
            }
        }

        protected override void Execute(ExecuteContext context)
        {
            TableName = context.TableName;

            // The insert command's object result is discarded, so only the table name is
            // published.
            CreateDatabaseGateway(context.CreateLogger())
                .InsertInto(context.TableName)
                .WithValues(context.Inputs)
                .Execute();
        }
    }
}
