using System.Resources;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    /// <summary>
    /// Static-only access to the message resources; the private constructor prevents instances.
    /// </summary>
    public class Messages
    {
        /// <summary>
        /// The base name of this resource bundle, in dot-separated form. Keys are fully qualified
        /// in this bundle.
        /// </summary>
        private const string BUNDLE_NAME = "oracle.dbtools.util.messages";

        /// <summary>
        /// All console messages displayed to user (error, warning, informational, etc.) are stored in a
        /// resource bundle, allowing for easy internationalization.
        /// </summary>
        private static readonly ResourceManager RESOURCE_BUNDLE = ResourceManager.CreateFileBasedResourceManager(BUNDLE_NAME, "", null);

        /// <summary>
        /// Disable constructor because we only need the static method.
        /// </summary>
        private Messages() { }

        /// <summary>
        /// Returns the string associated with the given key from the resource bundle, or an
        /// exception-denoting string if it is missing.
        /// </summary>
        /// <param name="key">A fully qualified key in the messages resource bundle.</param>
        /// <returns>The string associated with the key or an exception-denoting string.</returns>
        public static string getString(string key)
        {
            try
            {
                return RESOURCE_BUNDLE.GetString(key);
            }
            catch (MissingManifestResourceException e)
            {
                // Only MissingManifestResourceException is caught and logged; any other exception
                // reaches the caller.
                Logger.getLogger("Messages").log(LoggerLevel.WARNING, e.StackTrace, e);
            }
            // Reached only after that exception. A key "abc" comes back as "!abc!", which marks
            // the failed lookup in the displayed text.
            return '!' + key + '!';
        }
    }
}
