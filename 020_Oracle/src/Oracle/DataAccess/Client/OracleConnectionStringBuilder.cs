/*
 * Reads and writes connection strings through typed properties, each tied by its DisplayName to a
 * keyword stored in the base dictionary. Getters read the stored value and convert it, falling
 * back to a default when the keyword is absent. The indexer and ContainsKey find known keywords by
 * reflection over those DisplayNames. Through them, a known keyword always appears present and
 * reads as its typed value.
 */
using System;
using System.ComponentModel;
using System.Data.Common;

namespace Oracle.DataAccess.Client {
    /// <summary>Builds and reads connection strings with the driver's keywords.</summary>
    public sealed class OracleConnectionStringBuilder : DbConnectionStringBuilder {
        public OracleConnectionStringBuilder() {
        }

        public OracleConnectionStringBuilder(string connectionString) {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Missing keys read as an empty string, never null.
        /// </summary>
        string GetString(string key) {
            object v;
            return TryGetValue(key, out v) ? Convert.ToString(v) : String.Empty;
        }

        /// <summary>
        /// Convert.ToBoolean throws FormatException for text other than true or false, such as
        /// "yes".
        /// </summary>
        bool GetBool(string key, bool def) {
            object v;
            return TryGetValue(key, out v) ? Convert.ToBoolean(v) : def;
        }

        /// <summary>
        /// Text that is not a whole number, such as "ten", throws FormatException.
        /// </summary>
        int GetInt(string key, int def) {
            object v;
            return TryGetValue(key, out v) ? Convert.ToInt32(v) : def;
        }

        // The property of a keyword the driver knows (its display name), or null.
        static System.Reflection.PropertyInfo KnownKeyword(string keyword) {
            // Scans every property on each call and compares case-insensitively, so "max pool
            // size" finds MaxPoolSize.
            foreach (System.Reflection.PropertyInfo p in typeof(OracleConnectionStringBuilder).GetProperties())
                foreach (DisplayNameAttribute a in p.GetCustomAttributes(typeof(DisplayNameAttribute), false))
                    if (String.Equals(a.DisplayName, keyword, StringComparison.OrdinalIgnoreCase))
                        return p;
            return null;
        }

        // A keyword the driver knows reads as its typed value, or its default when not set.
        public override object this[string keyword] {
            get {
                System.Reflection.PropertyInfo p = KnownKeyword(keyword);
                // An unset "Max Pool Size" reads as 100 through its getter, not from the stored
                // text. Unknown keywords go straight to the base dictionary.
                return p != null ? p.GetValue(this, null) : base[keyword];
            }
            // Writes go to the base dictionary; the property setters all come through here.
            set { base[keyword] = value; }
        }

        // A keyword the driver knows is always there (read as its default when not set).
        public override bool ContainsKey(string keyword) {
            // ContainsKey("Pooling") is true even on an empty builder.
            return KnownKeyword(keyword) != null || base.ContainsKey(keyword);
        }

        [DisplayName("User Id")]
        public string UserID { get { return GetString("User Id"); } set { this["User Id"] = value; } }

        /// <summary>
        /// Marks the value as a password, so property grids mask it.
        /// </summary>
        [DisplayName("Password")]
        [PasswordPropertyText(true)]
        public string Password { get { return GetString("Password"); } set { this["Password"] = value; } }

        [DisplayName("Data Source")]
        public string DataSource { get { return GetString("Data Source"); } set { this["Data Source"] = value; } }

        [DisplayName("DBA Privilege")]
        public string DBAPrivilege { get { return GetString("DBA Privilege"); } set { this["DBA Privilege"] = value; } }

        [DisplayName("Proxy User Id")]
        public string ProxyUserId { get { return GetString("Proxy User Id"); } set { this["Proxy User Id"] = value; } }

        [DisplayName("Proxy Password")]
        [PasswordPropertyText(true)]
        public string ProxyPassword { get { return GetString("Proxy Password"); } set { this["Proxy Password"] = value; } }

        /// <summary>
        /// Defaults apply only while the keyword is absent: Pooling true, 1 minimum and 100
        /// maximum.
        /// </summary>
        [DisplayName("Pooling")]
        public bool Pooling { get { return GetBool("Pooling", true); } set { this["Pooling"] = value; } }

        [DisplayName("Min Pool Size")]
        public int MinPoolSize { get { return GetInt("Min Pool Size", 1); } set { this["Min Pool Size"] = value; } }

        [DisplayName("Max Pool Size")]
        public int MaxPoolSize { get { return GetInt("Max Pool Size", 100); } set { this["Max Pool Size"] = value; } }

        [DisplayName("Connection Lifetime")]
        public int ConnectionLifeTime { get { return GetInt("Connection Lifetime", 0); } set { this["Connection Lifetime"] = value; } }

        [DisplayName("Connection Timeout")]
        public int ConnectionTimeout { get { return GetInt("Connection Timeout", 15); } set { this["Connection Timeout"] = value; } }

        [DisplayName("Enlist")]
        public string Enlist { get { object v; return TryGetValue("Enlist", out v) ? Convert.ToString(v) : "true"; } set { this["Enlist"] = value; } }

        /// <summary>
        /// False when absent.
        /// </summary>
        [DisplayName("Persist Security Info")]
        public bool PersistSecurityInfo { get { return GetBool("Persist Security Info", false); } set { this["Persist Security Info"] = value; } }

        [DisplayName("Statement Cache Size")]
        public int StatementCacheSize { get { return GetInt("Statement Cache Size", 0); } set { this["Statement Cache Size"] = value; } }

        [DisplayName("Metadata Pooling")]
        public bool MetadataPooling { get { return GetBool("Metadata Pooling", true); } set { this["Metadata Pooling"] = value; } }

        [DisplayName("Self Tuning")]
        public bool SelfTuning { get { return GetBool("Self Tuning", true); } set { this["Self Tuning"] = value; } }

        [DisplayName("Context Connection")]
        public bool ContextConnection { get { return GetBool("Context Connection", false); } set { this["Context Connection"] = value; } }

        [DisplayName("Validate Connection")]
        public bool ValidateConnection { get { return GetBool("Validate Connection", false); } set { this["Validate Connection"] = value; } }
    }
}
