/*
 * Monitor activity that polls a table or view until a query yields rows, then publishes them.
 * Redesign offers modifiable columns as optional inputs, searchable columns as filters and every
 * column as an output. Execute wraps the polling loop. A database error is reported as a warning
 * and the whole poll restarts after one interval, while other exceptions propagate.
 */
using System;
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Domain;
using Evmeto.IntegrationPack.Oracle.Extensions;
using Microsoft.SystemCenter.Orchestrator.Integration;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Data.Common;

namespace Evmeto.IntegrationPack.Oracle.Activities
{
    [Activity("Monitor Rows")]
    [ActivityMonitor]
    public class MonitorRows : DatabaseActivity
    {
        /// <summary>
        /// Seconds between polls when Monitor Interval is left at its default.
        /// </summary>
        const int DefaultMonitorInterval = 15;

        [ActivityInput("Monitor Interval", Default = DefaultMonitorInterval)]
        public int MonitorInterval { get; set; }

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
                context.AddOptionalInputs(schema.Columns.CanBeModified());
                context.AddFilters(schema.SearchableColumns);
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
            // The loop repeats until DoExecute finishes without a DbException. Each retry builds a
            // fresh gateway and logger.
            while (true)
            {
                try
                {
                    DoExecute(context);
                    break;
                }
                catch (DbException database)
                {
                    context.CreateLogger().ReportWarning("Oracle", database.Message);
                    Thread.Sleep(TimeSpan.FromSeconds(MonitorInterval));
                }
            }
        }

        void DoExecute(ExecuteContext context)
        {
            TableOrViewName = context.TableOrViewName;

            IDatabaseGateway gateway = CreateDatabaseGateway(context.CreateLogger());

            do
            {
                // Because the sleep comes before the query, even the first poll waits a full
                // interval. With the default of 15, the first check happens 15 seconds after
                // start.
                Thread.Sleep(TimeSpan.FromSeconds(MonitorInterval));

                // Each poll hands the inputs as values and the filters as criteria to the monitor
                // command, which returns records as dictionaries.
                IEnumerable<IDictionary> records =
                    gateway.MonitorAndUpdate(TableOrViewName)
                        .WithValues(context.Inputs)
                        .WithFilters(context.Filters)
                        .Execute();

                // Publish returns how many records it published. A count of zero repeats the loop,
                // so the activity completes only once at least one record comes back.
                RecordCount = context.Publish(records);
            } while (RecordCount == 0);
        }
    }
}
