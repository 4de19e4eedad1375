using System.Collections.Generic;

namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// A JSON object: its fields in order with their values, and lookup by name.
    /// </summary>
    internal interface IOracleJsonObject : IEnumerable<KeyValuePair<string, OracleJsonValue>>
    {
        int Count { get; }

        bool ContainsKey(string key);

        /// <summary>
        /// The value of the field, or null when there is no such field.
        /// </summary>
        OracleJsonValue this[string key] { get; }
    }
}
