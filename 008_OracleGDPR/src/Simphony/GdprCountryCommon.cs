/*
 * Reads GDPR settings from Simphony data extensions and sends GDPR log entries over the network.
 * The admin flag is looked up for the signed-in employee's class. Export path, auto purge days and
 * the auto purge flag are read for the current property. Each getter logs and returns a default
 * (empty string, 0 or false) when the extension is missing, blank or can't be parsed.
 * WriteToGdprLog serializes a GdprLogEntry to JSON and sends it with the GDPR_LOG command to the
 * check-and-posting address, where GdprNetworkService stores it.
 */
using System;
using System.IO;
using Micros.Ops;
using Micros.PosCore.Extensibility;
using Micros.PosCore.Extensibility.DataStore;
using Micros.Simphony2.FiscalLayerClient.CommonTools;
using SimphonyUtilities;
using SimphonyUtilities.Settings;
using System.Data.SqlClient;
using EMC.Data.Sql;
using Newtonsoft.Json;
using Micros.PosCore.Extensibility.Networking;
using Oracle.GDPR.Common;
using ApplicationResponse = Micros.PosCore.Extensibility.Networking.ApplicationResponse;
using CommonTools = Micros.Simphony2.FiscalLayerClient.CommonTools.Common;

namespace Oracle.GDPR.Simphony {
    public static class GdprCountryCommon {
        public static bool GetUserGdprAdminPrivilage(OpsContext opsContext, DataStoreClient dataStore, ExtensibilityAppLogger logger) {
            var isGdprAdmin = false;
            // Any value that doesn't parse as a boolean, including a blank one, leaves isGdprAdmin
            // false, so only a configured "true" (in any letter case) grants the privilege.
            bool.TryParse(CommonTools.GetExtensionDataValue(dataStore, "EMPLOYEE_CLASS", "GDPR_Admin", opsContext.EmplSession.EmpClassID.Value).Trim(), out isGdprAdmin);
            return isGdprAdmin;
        }

        public static string GetExportPath(OpsContext opsContext, DataStoreClient dataStore, ExtensibilityAppLogger logger) {
            var result = "";

            var extensionDatabaseTable = string.Empty;
            // The definition is checked first so that the log tells a missing extension apart from
            // one that exists but has no value; the table name it returns is not used further.
            if (!CommonTools.CheckDataExtensionName(dataStore, "PROPERTY", "GDPR_ExportPath", ref extensionDatabaseTable)) {
                logger.LogAlways("Missing GDPR_ExportPath data extension configuration.");
                return result;
            }

            var gdprExportPath = CommonTools.GetExtensionDataValue(dataStore, "PROPERTY", "GDPR_ExportPath", opsContext.PropertyID).Trim();
            if (gdprExportPath == string.Empty) {
                logger.LogAlways("GDPR_ExportPath is not configured.");
                return result;
            }

            // An existing folder is returned as it is; a missing one is created first.
            if (!Directory.Exists(gdprExportPath)) {
                try {
                    Directory.CreateDirectory(gdprExportPath);
                    result = gdprExportPath;
                } catch (Exception) {
                    // Errors such as an invalid path or missing rights are logged and leave the
                    // result empty instead of propagating.
                    logger.LogAlways("(GDPR_ExportPath) Cannot create directory:$" + gdprExportPath + ".");
                }
            } else {
                result = gdprExportPath;
            }

            // The caller gets either a folder that existed or was created here, or an empty
            // string; a configured path that could not be created is never returned.
            return result;
        }

        public static int GetAutoPurgeDays(OpsContext opsContext, DataStoreClient dataStore, ExtensibilityAppLogger logger)
        {
            int result = 0;

            // AutoPurge days
            var extensionDatabaseTable = string.Empty;
            if (!CommonTools.CheckDataExtensionName(dataStore, "PROPERTY", "GDPR_AutoPurgeDays", ref extensionDatabaseTable))
            {
                logger.LogAlways("Missing GDPR_AutoPurgeDays data extension configuration. Using default value: 0");
                return result;
            }

            var autoPurgeDays = CommonTools.GetExtensionDataValue(dataStore, "PROPERTY", "GDPR_AutoPurgeDays", opsContext.PropertyID);
            if (autoPurgeDays.Trim() == string.Empty)
            {
                logger.LogAlways("GDPR_AutoPurgeDays is not configured. Using default value: 0");
                return result;
            }

            int parsedAutoPurgeDays;
            // int.TryParse accepts surrounding whitespace and a sign, so " 30 " gives 30 and "-5"
            // gives -5; "30d" or a number beyond int range falls back to 0 with a log line.
            if (!int.TryParse(autoPurgeDays, out parsedAutoPurgeDays))
            {
                logger.LogAlways("(GDPR_AutoPurgeDays) Value is not a number. Using default value: 0");
            }
            else
            {
                result = parsedAutoPurgeDays;
            }
            return result;
        }

        public static bool GetAutoPurgeFlag(OpsContext opsContext, DataStoreClient dataStore, ExtensibilityAppLogger logger)
        {
            bool result = false;

            var extensionDatabaseTable = string.Empty;
            if (!CommonTools.CheckDataExtensionName(dataStore, "PROPERTY", "GDPR_AutoPurge", ref extensionDatabaseTable))
            {
                logger.LogAlways("Missing GDPR_AutoPurge data extension configuration. Using default value: false");
                return result;
            }

            var autoPurge = CommonTools.GetExtensionDataValue(dataStore, "PROPERTY", "GDPR_AutoPurge", opsContext.PropertyID);
            if (autoPurge.Trim() == string.Empty)
            {
                logger.LogAlways("GDPR_AutoPurge is not configured. Using default value: false");
                return result;
            }
            
            bool parsedAutoPurge;
            // bool.TryParse accepts "true" or "false" in any letter case; other text such as "1"
            // or "yes" falls back to false with a log line.
            if (!bool.TryParse(autoPurge, out parsedAutoPurge))
            {
                logger.LogAlways("(GDPR_AutoPurge) Value is not a boolean. Using default value: false");
            }
            else
            {
                result = parsedAutoPurge;
            }
            return result;
        }

        /// <summary>
        /// The entry travels as JSON in DataAsUnicode, so GdprLogEntry's property names must stay
        /// in step with what the receiving service deserializes.
        /// </summary>
        public static bool WriteToGdprLog(Common.GdprLogEntry logEntry, OpsContext opsContest, ExtensibilityAppLogger logger, string applicationName) {
            var networkMessage = new NetworkMessage() {
                Application = applicationName, 
                Address = opsContest.Networking.AddressGenerator.FromCheckandPosting(), 
                Command = GdprNetworkService.Commands.GDPR_LOG.ToString(), 
                DataAsUnicode = JsonConvert.SerializeObject(logEntry)
            };

            var response = opsContest.Networking.Send(networkMessage);

            // A failed send is logged with the response's error text and reported as false; the
            // caller gets no exception.
            if (!response.IsSuccess) {
                logger.LogError("GDPR: An error occurred while saving log entry to GDPR_LOG table (" + response.ErrorText +
                               ")");
            }
            return response.IsSuccess;
        }
    }
}
