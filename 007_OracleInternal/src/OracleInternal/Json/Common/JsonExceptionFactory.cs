namespace OracleInternal.Json.Common
{
    /// <summary>
    /// Default exception factory of the driver's JSON code: both kinds of error become a
    /// RuntimeException carrying the message.
    /// </summary>
    internal class JsonExceptionFactory : IExceptionFactory
    {
        internal static readonly JsonExceptionFactory INSTANCE = new JsonExceptionFactory();

        public RuntimeException CreateJsonException(string message)
        {
            return new RuntimeException(message);
        }

        public RuntimeException CreateGenerationException(string message)
        {
            return new RuntimeException(message);
        }
    }
}
