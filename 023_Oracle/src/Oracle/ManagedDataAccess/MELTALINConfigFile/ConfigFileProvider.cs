/*
 * Loads a local JSON configuration file named by a config-file URL and passes it to the shared
 * base logic that builds connection info. GetConnectionInfo loads the file through
 * GetConfiguration, then picks the key prefixes by whether the URL carries a connection key. Every
 * failure to open or parse the file surfaces as an ArgumentException naming the file.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.UrlCommon;
using System;
using System.IO;

namespace Oracle.ManagedDataAccess.MELTALINConfigFile
{
    internal class ConfigFileProvider : CommonConfigProvider
    {
        internal ConfigFileProvider(ConfigUrl configUrl) : base(configUrl)
        {
        }

        protected override UrlAuth GetAuthentication()
        {
            return new FileAuth();
        }
        private IConfiguration GetConfiguration()
        {
            // The cast throws InvalidCastException unless the provider was built with a
            // FileConfigUrl, so callers must pass that subtype.
            FileConfigUrl fileConfigUrl = (FileConfigUrl)(ConfigUrl);

            // The name is checked before any file access, so a rejected name never reaches the
            // file system.
            if (!HelperClass.CheckForFileSecurity(fileConfigUrl.ConfigName, "Config-File URL"))
            {
                // If there is a bad characters in the config-file url then 
                // throw an exception.See CheckForFileSecurity
                // for the list of characters not allowed.
                throw new ArgumentException(
                    OracleStringResourceManager.GetErrorMesg(
                        ResourceStringConstants.MELTALIN_INVALID_VALUE,
                        new string[]
                        {
                        "Config File"}));
            }

            Stream stream = null;
            try
            {
                // The file is opened read-only with FileShare.Read, so other readers are not
                // blocked; a missing or locked file throws here and is handled by the catch below.
                stream = File.Open(fileConfigUrl.ConfigName, FileMode.Open, FileAccess.Read, FileShare.Read);

                if (stream != null)
                {
                    var builder = new ConfigurationBuilder();
                    builder.AddJsonStream(stream);

                    // Build parses the JSON immediately, which is why closing the stream in
                    // finally does not lose any settings.
                    return builder.Build();
                }
                

                // Should never happen
                throw new ArgumentException(OracleStringResourceManager
                    .GetErrorMesg(
                        ResourceStringConstants.CON_STR_INVALID_ATTRIB,
                        new string[] { fileConfigUrl.ConfigName }));
            }
            catch (Exception e)
            {
                // This wraps open failures, JSON parse errors and the ArgumentException above in
                // the same way, keeping the original cause as the inner exception.
                throw new ArgumentException(OracleStringResourceManager
                    .GetErrorMesg(
                        ResourceStringConstants.CON_STR_INVALID_ATTRIB,
                        new string[] { fileConfigUrl.ConfigName }), e);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        internal override UrlProviderInfo GetConnectionInfo()
        {
            
            FileConfigUrl fileConfigUrl = (FileConfigUrl)(ConfigUrl);
            // Client Configuration file
            IConfiguration rootConfig = GetConfiguration();

            string connKey = fileConfigUrl.ConnectionKey;

            // A whitespace-only key counts as absent, so settings are read from the root of the
            // file with the prefixes "MELTALIN:" and empty.
            if (String.IsNullOrWhiteSpace(connKey))
            {
                return GetConnectionInfo(this, rootConfig,
                    "MELTALIN:", string.Empty,
                    ConfigUrl.RemoteConfigurationFiltering);
            }
            else
            {
                // With a key, settings are nested under it; for key "db1" the prefixes become
                // "db1:MELTALIN:" and "db1:".
                return GetConnectionInfo(this, rootConfig,
                    connKey + ":MELTALIN:",
                    connKey + ":",
                    ConfigUrl.RemoteConfigurationFiltering);
            }
        }

    }
}
