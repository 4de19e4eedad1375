/*
 * Base class for Orchestrator activities that work against an Oracle database. The public Design,
 * Redesign and Execute entry points validate the shared connection Options, wrap the host objects
 * in a DesignContext or ExecuteContext, and pass them to the abstract overloads that a subclass
 * implements. At design time a failure is shown in an error dialog and then swallowed. At run time
 * the license check comes first, and any exception from validation or execution reaches the
 * caller. Every gateway built by the helper methods takes its connection settings from the same
 * Options.
 */
using Evmeto.IntegrationPack.Oracle.Data;
using Evmeto.IntegrationPack.Oracle.Domain;
using Evmeto.Management;
using Microsoft.SystemCenter.Orchestrator.Integration;
using System;
using System.Windows.Forms;

namespace Evmeto.IntegrationPack.Oracle.Activities
{
    public abstract class DatabaseActivity : IActivityWithRedesign
    {
        private const string ProductKeyX86 = "YOUR-PRODUCT-KEY-X86";
        private const string ProductKeyX64 = "YOUR-PRODUCT-KEY-X64";
        /// <summary>
        /// This is the key that ValidateLicense passes to the license check, and it resolves to the
        /// x64 constant.
        /// </summary>
        private const string ProductKey = ProductKeyX64;
        private static readonly DateTime BuildDate = new DateTime(2024, 1, 17).AddDays(7);

        [ActivityConfiguration]
        [ActivityOutput]
        public ActivityOptions Options { get; set; }

        public void Design(IActivityDesigner designer)
        {
            try
            {
                // Validation runs before the context is built, so a missing host, service name or
                // user name is reported in the dialog and the subclass Design is never called.
                Options.Validate();
                var context = new DesignContext(designer);
                Design(context);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        public void Redesign(IActivityDesigner designer, IRedesignRequest request)
        {
            try
            {
                Options.Validate();
                // Redesign passes in the inputs the user has already chosen. DesignContext can
                // then read them back as defaults and use them for HasTableName and similar
                // checks.
                var context = new DesignContext(designer, request.RedesignInputs);
                Redesign(context);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        protected abstract void Design(DesignContext context);

        protected abstract void Redesign(DesignContext context);

        public void Execute(IActivityRequest request, IActivityResponse response)
        {
            // The order is fixed: license, then connection options, then the subclass Validate
            // hook, then Execute. Nothing here catches exceptions, so any failure ends the run.
            ValidateLicense();
            Options.Validate();
            var context = new ExecuteContext(request, response);
            Validate(context);
            Execute(context);
        }

        protected abstract void Execute(ExecuteContext context);

        /// <summary>
        /// This is an optional hook, and the default accepts any request.
        /// </summary>
        protected virtual void Validate(ExecuteContext context)
        {
        }

        protected IActivityLogger CreateLogger(IActivityResponse response)
        {
            return new ActivityLogger("Oracle", response);
        }

        protected IDatabaseGateway CreateDatabaseGateway(IActivityLogger logger)
        {
            // Options may be null here, and in that case ShowAllTables is set to false.
            return new DatabaseGateway(new ConnectionFactory(Options), logger)
            {
                ShowAllTables = Options?.ShowAllAccessibleTables ?? false
            };
        }

        protected IDatabaseGateway CreateDatabaseGateway()
        {
            // This overload is for callers without a logger. Messages go to NullLogger, and
            // ShowAllTables is left unset.
            return new DatabaseGateway(new ConnectionFactory(Options), NullLogger.Instance);
        }

        private void ValidateLicense()
        {
            var v = new LicenseValidator();
            v.Validate(ProductKey, BuildDate);
        }
    }
}
