namespace Oracle.ManagedDataAccess.OpenTelemetry
{
    /// <summary>
    /// Options of the Oracle data provider instrumentation, set through the delegate given to
    /// AddOracleDataProviderInstrumentation. The defaults are those of the driver's internal
    /// options: only SetDbStatementForStoredProcedure and EnableDBRoundTripTracing start on.
    /// </summary>
    public class OracleDataProviderInstrumentationOptions
    {
        public bool EnableConnectionLevelAttributes { get; set; }

        public bool SetDbStatementForStoredProcedure { get; set; } = true;

        public bool SetDbStatementForText { get; set; }

        public bool RecordException { get; set; }

        public bool InstrumentOracleDataReaderRead { get; set; }

        public bool RequireApplicationRootSpanCreation { get; set; }

        public bool EnableDBRoundTripTracing { get; set; } = true;

        public EnableOpenCloseTracing EnableOpenCloseTracing { get; set; }

        public bool AddDBInfoToDisplayName { get; set; }

        public bool EnableSqlIdTracing { get; set; }
    }
}
