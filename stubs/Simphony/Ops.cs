// Stand-in for the host's (Micros Simphony) operations context, logger and data store: the signed-in
// employee's session, the property, the networking, and the data extension values the host keeps in its
// database (kept in memory here). Only the members Oracle.GDPR calls.
using System;
using System.Collections.Generic;
using System.IO;
using Micros.PosCore.Extensibility.DataStore;

namespace Micros.Ops
{
    public class EmployeeSession
    {
        public long? EmpClassID { get; set; }
    }

    public class OpsContext
    {
        public EmployeeSession EmplSession { get; set; } = new EmployeeSession();
        public long PropertyID { get; set; }
        public Micros.PosCore.Extensibility.Networking.Networking Networking { get; set; } = new Micros.PosCore.Extensibility.Networking.Networking();
    }
}

namespace Micros.PosCore.Extensibility
{
    public class ExtensibilityAppLogger
    {
        private readonly TextWriter m_log;

        public ExtensibilityAppLogger(TextWriter log)
        {
            m_log = log;
        }

        public void LogAlways(string text)
        {
            m_log.WriteLine(text);
        }

        public void LogError(string text)
        {
            m_log.WriteLine("ERROR: " + text);
        }
    }
}

namespace Micros.PosCore.Extensibility.DataStore
{
    /// <summary>
    /// The host's data store, holding data extension definitions (by record type and name) and their
    /// values (by record type, name and record id).
    /// </summary>
    public class DataStoreClient
    {
        private readonly Dictionary<string, string> m_definitions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Defines a data extension on a record type, stored in the given database table.</summary>
        public void DefineExtension(string recordType, string name, string databaseTable)
        {
            m_definitions[recordType + "/" + name] = databaseTable;
        }

        public void SetExtensionValue(string recordType, string name, long recordId, string value)
        {
            m_values[recordType + "/" + name + "/" + recordId] = value;
        }

        public bool TryGetExtensionTable(string recordType, string name, out string databaseTable)
        {
            return m_definitions.TryGetValue(recordType + "/" + name, out databaseTable);
        }

        public string GetExtensionValue(string recordType, string name, long recordId)
        {
            string value;
            return m_values.TryGetValue(recordType + "/" + name + "/" + recordId, out value) ? value : null;
        }
    }
}

namespace Micros.Simphony2.FiscalLayerClient.CommonTools
{
    public static class Common
    {
        /// <summary>True when the data extension is defined; gives the table it is stored in.</summary>
        public static bool CheckDataExtensionName(DataStoreClient dataStore, string recordType, string name, ref string extensionDatabaseTable)
        {
            string table;
            if (!dataStore.TryGetExtensionTable(recordType, name, out table))
                return false;
            extensionDatabaseTable = table;
            return true;
        }

        /// <summary>The value of a data extension on one record; empty when it has none.</summary>
        public static string GetExtensionDataValue(DataStoreClient dataStore, string recordType, string name, long recordId)
        {
            return dataStore.GetExtensionValue(recordType, name, recordId) ?? string.Empty;
        }
    }
}
