using System;
using OpenTelemetry.Trace;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.OpenTelemetry
{
    /// <summary>
    /// This class is used to register the instrumentation in Tracer provider builder
    /// </summary>
    public static class TracerProviderBuilderExtensions
    {
        /// <summary>
        /// <para>
        /// When tracing enabled Oracle.ManagedDataAccess will emit an 
        /// <see href="https://github.com/open-telemetry/opentelemetry-dotnet/blob/main/src/OpenTelemetry/Trace/TracerProviderBuilder.cs">
        /// OpenTelemetry</see>
        /// Trace span for each database operation 
        /// i.e. The Connection Open, Command Execute, Transaction Commit, DataReader read etc.
        /// </para>
        /// </summary>
        /// <example>
        /// The following example demonstrates the instrumentation setup using OpenTelemetry.
        /// <code>
        /// // Enables OracleDataProvider instrumentation so that we
        /// // can collect traces specific to OracleDataProvider operations.
        ///  using (Sdk.CreateTracerProviderBuilder().AddOracleDataProviderInstrumentation(o => {
        ///  o.EnableConnectionLevelAttributes = false;
        ///  o.SetDbStatementForStoredProcedure = false;
        ///  o.SetDbStatementForText = false;
        ///  o.RecordException = false;
        ///  o.InstrumentOracleDataReaderRead = false;
        ///  o.RequireApplicationRootSpanCreation = false;
        ///  o.EnableDBRoundTripTracing = false;
        ///  o.EnableOpenCloseTracing = false;
        ///  o.AddDBInfoToDisplayName = false;
        ///  o.EnableSqlIdTracing = false;
        /// }).Build())
        /// {
        ///    //Oracle .Net core code comes here
        /// }
        /// </code>
        /// </example>
        /// <param name="builder">
        /// The tracer provider builder <see cref="TracerProviderBuilder"/>.
        /// </param>
        /// <param name="configureInstrumentationOptions">Configure MELTALIN.NET instrumentation options.</param>
        /// <returns>The <paramref name="builder"/> for chaining.</returns>
        public static TracerProviderBuilder AddOracleDataProviderInstrumentation(
            this TracerProviderBuilder builder,
            Action<OracleDataProviderInstrumentationOptions> configureInstrumentationOptions = null)
        {
            var options = new OracleDataProviderInstrumentationOptions();
            // A null delegate is allowed and leaves every option at the defaults set by the
            // options constructor.
            configureInstrumentationOptions?.Invoke(options);
            // The assignment replaces a static, so it is process-wide: the last call to this
            // method wins for every builder, and options are copied once here, so later changes to
            // the options object have no effect.
            OracleCommand.OracleActivitySource = new OracleActivitySource()
            {
                EnableConnectionLevelAttributes = options.EnableConnectionLevelAttributes,
                SetDbStatementForStoredProcedure = options.SetDbStatementForStoredProcedure,
                SetDbStatementForText = options.SetDbStatementForText,
                RecordException = options.RecordException,
                InstrumentOracleDataReaderRead = options.InstrumentOracleDataReaderRead,
                RequireApplicationRootSpanCreation = options.RequireApplicationRootSpanCreation,
                EnableDBRoundTripTracing = options.EnableDBRoundTripTracing,
                EnableOpenCloseTracing = options.EnableOpenCloseTracing,
                AddDBInfoToDisplayName = options.AddDBInfoToDisplayName,
                EnableSqlIdTracing = options.EnableSqlIdTracing
            };
            // The driver publishes spans under this source name; without subscribing to it the
            // builder would sample none of them, and the name must match the driver's exactly.
            builder.AddSource("Oracle.ManagedDataAccess.Core");
            // Returning the same builder lets callers chain further setup calls before Build.
            return builder;
        }
    }
}
