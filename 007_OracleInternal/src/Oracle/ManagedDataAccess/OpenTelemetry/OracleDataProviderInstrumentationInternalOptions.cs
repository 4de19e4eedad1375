/*
 * Holds internal settings for OpenTelemetry instrumentation of the data provider; stored-procedure
 * statement recording and round-trip tracing default to true, while the remaining boolean options
 * default to false.
 */
namespace Oracle.ManagedDataAccess.OpenTelemetry;

internal class OracleDataProviderInstrumentationInternalOptions
{
    public bool SetDbStatementForText { get; set; }

    public bool SetDbStatementForStoredProcedure { get; set; } = true;

    public bool EnableConnectionLevelAttributes { get; set; }

    public bool EnableDBRoundTripTracing { get; set; } = true;

    public bool InstrumentOracleDataReaderRead { get; set; }

    public bool RecordException { get; set; }

    public bool EnableRootlessSpanTracing { get; set; }

    public EnableOpenCloseTracing EnableOpenCloseTracing { get; set; }
}
