/*
 * Activity that runs a chosen stored procedure. Redesign lists procedures and maps a supported
 * procedure's parameters to inputs and outputs, or shows a warning dialog otherwise. Execute runs
 * the procedure with the inputs, publishes its returned parameters, and sets the return value, the
 * records and their count.
 */
using Evmeto.IntegrationPack.Oracle.Domain;
using Microsoft.SystemCenter.Orchestrator.Integration;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Evmeto.IntegrationPack.Oracle.Activities
{
    [Activity("Run Stored Procedure", ShowFilters = false)]
    public class RunProcedure : DatabaseActivity
    {
        [ActivityOutput("Return Value", "The result returned from the stored procedure.")]
        public int ReturnValue { get; private set; }

        [ActivityOutput("Procedure Name", "The name of the target table.")]
        public string ProcedureName { get; private set; }

        [ActivityOutput("Records", "The records that were return from the stored procedure.")]
        public IEnumerable<string> DataRecords { get; private set; }

        [ActivityOutput("Record Count", "The number or records that were deleted.")]
        public int RecordCount { get; private set; }

        protected override void Design(DesignContext context)
        {
            IDatabaseGateway gateway = CreateDatabaseGateway();
            context.AddProcedureBrowser(gateway.GetProcedureNames());
        }

        protected override void Redesign(DesignContext context)
        {
            IDatabaseGateway gateway = CreateDatabaseGateway();
            context.AddProcedureBrowser(gateway.GetProcedureNames());

            if (context.HasProcedureName)
            {
                var procedureInfo = gateway.GetProcedure(context.ProcedureName);

                // A procedure that fails this check gets no inputs or outputs, only the warning.
                if(procedureInfo.IsSupported())
                {
                    // The code filters by direction rather than splitting the list. An InputOutput
                    // parameter passes both filters, so it becomes both an input and an output,
                    // and so does a ReturnValue parameter.
                    context.AddInputs(procedureInfo.Parameters.Where(x => x.Direction != System.Data.ParameterDirection.Output));
                    context.AddOutputs(procedureInfo.Parameters.Where(x => x.Direction != System.Data.ParameterDirection.Input));
                }
                else
                {
                    ShowUnsupportedProcedureWarning(context.ProcedureName);
                }
            }
        }

        protected override void Validate(ExecuteContext context)
        {
            if (context.IsNotDefined(Names.ProcedureName))
            {
                throw ExceptionFactory.MissingRequiredPropertyException(Names.ProcedureName);
            }
        }

        protected override void Execute(ExecuteContext context)
        {
            IDatabaseGateway gateway = CreateDatabaseGateway(context.CreateLogger());
            // The gateway receives the procedure name and the whole input collection. This gateway
            // carries the run's logger, unlike the design-time ones.
            ProcedureResult result = gateway.RunProcedure(context.ProcedureName, context.Inputs);

            context.PublishParameters(result.Parameters);

            DataRecords = result.DataRecords;
            RecordCount = result.DataRecords.Count;
            ReturnValue = result.ReturnValue;
            // The outputs are assigned only after the procedure has run, so an exception from
            // RunProcedure leaves all of them unset.
            ProcedureName = context.ProcedureName;
        }

        /// <summary>
        /// Shows a modal warning box, which blocks the designer until the user clicks OK.
        /// </summary>
        private static void ShowUnsupportedProcedureWarning(string name)
        {
            string message = Strings.FormatInvariant("The stored procedure '{0}' contains parameters that are not supported by the activity.", name);
            MessageBox.Show(message, "Unsupported Stored Procedure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
