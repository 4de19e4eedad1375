/*
 * Activity that deletes rows from a chosen table. The design steps offer a table browser and then
 * filters over the table's searchable columns. Validation requires the table name, and execution
 * chains delete, filters and Execute, then publishes the returned count.
 */
using Evmeto.IntegrationPack.Oracle.Domain;
using Microsoft.SystemCenter.Orchestrator.Integration;

namespace Evmeto.IntegrationPack.Oracle.Activities
{
    [Activity("Delete Rows")]
    public class DeleteRows : DatabaseActivity
    {
        [ActivityOutput("Record Count", "The number or records that were deleted.")]
        public int RecordCount { get; private set; }  
        
        [ActivityOutput("Table Name", "The name of the target table.")]
        public string TableName { get; private set; }

        protected override void Design(DesignContext context)
        {
            IDatabaseGateway gateway = CreateDatabaseGateway();
            context.AddTableBrowser(gateway.GetTableNames());
        }

        /// <summary>
        /// Redesign fetches the schema only once a table name exists, so filters cannot be offered
        /// before a table is picked.
        /// </summary>
        protected override void Redesign(DesignContext context)
        {
            IDatabaseGateway gateway = CreateDatabaseGateway();
            context.AddTableBrowser(gateway.GetTableNames());

            if (context.HasTableName)
            {
                var schema = gateway.GetSchemaTable(context.TableName);

                context.AddFilters(schema.SearchableColumns);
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
            // The count is whatever the delete command's Execute returns. The gateway here is
            // built with the run's logger, unlike the one in the design steps.
            RecordCount =
                CreateDatabaseGateway(context.CreateLogger())
                    .DeleteFrom(context.TableName)
                    .WithFilters(context.Filters)
                    .Execute();
        }
    }
}
