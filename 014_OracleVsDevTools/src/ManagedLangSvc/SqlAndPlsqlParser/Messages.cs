/*
 * Looks up localized message strings by key from a file-based resource set. On a missing resource
 * it logs a warning and returns the key wrapped in '!', so "ERR_X" yields "!ERR_X!".
 */
using System.Resources;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    public class Messages
    {
        private const string BUNDLE_NAME = "oracle.dbtools.util.messages";
        private static readonly ResourceManager RESOURCE_BUNDLE = ResourceManager.CreateFileBasedResourceManager(BUNDLE_NAME, "", null);
        private Messages()
        {
        }
        public static string getString(string key)
        {
            try
            {
                return RESOURCE_BUNDLE.GetString(key);
            }
            catch (MissingManifestResourceException e)
            {
                // Only MissingManifestResourceException is caught. Any other failure propagates to
                // the caller.
                Logger.getLogger("Messages").
                    log(LoggerLevel.WARNING, e.StackTrace, e);
                return '!' + key + '!';
            }
        }
    }
}
