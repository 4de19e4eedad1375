namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// Base of the numeric JSON values; each kind converts itself to the .NET numeric types.
    /// </summary>
    internal abstract class OracleJsonNumber : OracleJsonValue
    {
        internal abstract int IntValue();

        internal abstract long LongValue();

        internal abstract decimal DecimalValue();

        internal abstract double DoubleValue();
    }
}
