/*
 * Each JSON error kind is a fixed instance that pairs a message template with a flag marking it as
 * a generation error. Create fills in the template and lets the given factory build the exception,
 * so the callers decide what to throw.
 */
namespace OracleInternal.Json.Common
{
    /// <summary>
    /// The JSON error kinds. Create formats the kind's message with its arguments and asks the
    /// factory for the exception to throw; generation errors use the factory's generation form.
    /// </summary>
    internal class OracleJsonExceptions
    {
        internal static readonly OracleJsonExceptions CORRUPT = new OracleJsonExceptions("The binary JSON is invalid or corrupt", false);

        internal static readonly OracleJsonExceptions CORRUPT2 = new OracleJsonExceptions("The binary JSON is invalid or corrupt: {0} bytes are too few for a header", false);

        internal static readonly OracleJsonExceptions UNSUPPORTED_VERSION = new OracleJsonExceptions("The binary JSON version {0} is not supported", false);

        internal static readonly OracleJsonExceptions BAD_STATE = new OracleJsonExceptions("The generator cannot write {0} here", true);

        internal static readonly OracleJsonExceptions KEY_TOO_LONG = new OracleJsonExceptions("The field name \"{0}\" is longer than 255 bytes", true);

        private readonly string m_message;
        private readonly bool m_bGeneration;

        private OracleJsonExceptions(string message, bool bGeneration)
        {
            m_message = message;
            m_bGeneration = bGeneration;
        }

        /// <summary>
        /// Returns the exception instead of throwing it, so throwing is left to the caller.
        /// </summary>
        internal RuntimeException Create(IExceptionFactory f, params object[] args)
        {
            // With no factory given, the shared default one is used, and it makes a
            // RuntimeException.
            if (f == null)
                f = JsonExceptionFactory.INSTANCE;
            // With no arguments the template is used as it stands, so CORRUPT2.Create(f) keeps the
            // literal {0}. With an argument, KEY_TOO_LONG.Create(f, "name") puts name in quotes in
            // the message.
            string message = (args == null || args.Length == 0) ? m_message : string.Format(m_message, args);
            // BAD_STATE and KEY_TOO_LONG take the generation form, and the other three kinds take
            // the JSON form.
            return m_bGeneration ? f.CreateGenerationException(message) : f.CreateJsonException(message);
        }
    }
}
