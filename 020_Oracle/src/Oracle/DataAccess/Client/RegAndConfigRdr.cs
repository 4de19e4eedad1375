/*
 * Builds a table describing the columns of a stored procedure's REF CURSORs from an XML
 * configuration file. GetRefCursorInfoForSP loads the file and picks the add entries whose names
 * carry the procedure's prefix. It passes each entry's value to AddColumn, which fills one row of
 * the table that NewSchemaTable lays out. A ProviderType key also sets ProviderDBType and
 * DataType, the latter through FrameworkType. Nothing here catches load or parse errors, so they
 * reach the caller.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Oracle.DataAccess.Client {
    /// <summary>
    /// Reads the driver's settings from an application configuration file; here the REF CURSOR
    /// descriptions of stored procedures, given as
    /// &lt;add name="OWNER.PROC.RefCursorMetaData.PARAM.Column.N"
    ///      value="implicitRefCursor metadata='ColumnName=X;NativeDataType=number;ProviderType=Decimal'"/&gt;
    /// in the oracle.dataaccess.client section.
    /// </summary>
    internal static class RegAndConfigRdr {
        const string MetaDataKey = ".RefCursorMetaData.";

        /// <summary>
        /// Columns of the REF CURSORs of procedure spName of owner, in the layout of a schema
        /// table; null when the file is not given or does not exist.
        /// </summary>
        internal static DataTable GetRefCursorInfoForSP(string configFile, string owner, string spName) {
            if (String.IsNullOrEmpty(configFile) || !File.Exists(configFile))
                return null;
            XmlDocument doc = new XmlDocument();
            doc.Load(configFile);

            // Owner "HR" and spName "GET_EMP" give "HR.GET_EMP.RefCursorMetaData.". An empty or
            // null owner gives "GET_EMP.RefCursorMetaData.", so only names without an owner part
            // match.
            string prefix = (String.IsNullOrEmpty(owner) ? String.Empty : owner + ".") + spName + MetaDataKey;
            DataTable t = NewSchemaTable();
            // The XPath finds add elements at any depth below any oracle.dataaccess.client
            // element.
            foreach (XmlNode add in doc.SelectNodes("//oracle.dataaccess.client//add")) {
                XmlAttribute name = add.Attributes["name"], value = add.Attributes["value"];
                // The prefix test ignores case. Entries that lack a name or a value attribute are
                // skipped.
                if (name == null || value == null || !name.Value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    continue;
                // PARAM.Column.N
                string[] rest = name.Value.Substring(prefix.Length).Split('.');
                // "HR.GET_EMP.RefCursorMetaData.CUR.Column.2" splits into ["CUR","Column","2"],
                // giving ordinal 2. Any other shape takes the current row count, so the ordinal
                // follows file order. The parameter part is not used, so the columns of every
                // parameter go into the same table.
                int ordinal = rest.Length == 3 ? int.Parse(rest[2], CultureInfo.InvariantCulture) : t.Rows.Count;
                AddColumn(t, ordinal, value.Value);
            }
            return t;
        }

        static DataTable NewSchemaTable() {
            DataTable t = new DataTable("RefCursorInfo");
            t.Columns.Add("ColumnName", typeof(string));
            t.Columns.Add("ColumnOrdinal", typeof(int));
            t.Columns.Add("ColumnSize", typeof(int));
            t.Columns.Add("NumericPrecision", typeof(short));
            t.Columns.Add("NumericScale", typeof(short));
            t.Columns.Add("AllowDBNull", typeof(bool));
            t.Columns.Add("NativeDataType", typeof(string));
            t.Columns.Add("ProviderType", typeof(OracleDbType));
            t.Columns.Add("ProviderDBType", typeof(DbType));
            t.Columns.Add("DataType", typeof(Type));
            t.Columns.Add("UdtTypeName", typeof(string));
            return t;
        }

        /// <summary>One column from "implicitRefCursor metadata='Key=Value;...'".</summary>
        static void AddColumn(DataTable t, int ordinal, string value) {
            // Only the text between the first and last single quote is read. "implicitRefCursor
            // metadata='ColumnName=X;ProviderType=Decimal'" yields
            // "ColumnName=X;ProviderType=Decimal".
            int start = value.IndexOf('\''), end = value.LastIndexOf('\'');
            if (start < 0 || end <= start)
                throw new FormatException(OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[] { value }));
            DataRow r = t.NewRow();
            r["ColumnOrdinal"] = ordinal;
            // AllowDBNull is true unless a key overrides it. Columns whose keys are absent stay
            // DBNull.
            r["AllowDBNull"] = true;
            foreach (string pair in value.Substring(start + 1, end - start - 1).Split(';')) {
                // The split happens at the first '=', so a value may itself contain '='. Pieces
                // with no '=' or an empty key are skipped, and unknown keys are ignored.
                int eq = pair.IndexOf('=');
                if (eq <= 0)
                    continue;
                string k = pair.Substring(0, eq).Trim(), v = pair.Substring(eq + 1).Trim();
                // Keys are trimmed and matched without regard to case.
                switch (k.ToLowerInvariant()) {
                    case "columnname": r["ColumnName"] = v; break;
                    case "columnsize": r["ColumnSize"] = int.Parse(v, CultureInfo.InvariantCulture); break;
                    case "numericprecision": r["NumericPrecision"] = short.Parse(v, CultureInfo.InvariantCulture); break;
                    case "numericscale": r["NumericScale"] = short.Parse(v, CultureInfo.InvariantCulture); break;
                    case "allowdbnull": r["AllowDBNull"] = Boolean.Parse(v); break;
                    case "nativedatatype": r["NativeDataType"] = v; break;
                    case "udttypename": r["UdtTypeName"] = v; break;
                    case "providertype": {
                        // The type name is matched ignoring case, so "decimal" works. A name that
                        // is not an OracleDbType member throws.
                        OracleDbType type = (OracleDbType)Enum.Parse(typeof(OracleDbType), v, true);
                        r["ProviderType"] = type;
                        r["ProviderDBType"] = OracleParameter.ToDbType(type);
                        r["DataType"] = FrameworkType(type);
                        break;
                    }
                }
            }
            t.Rows.Add(r);
        }

        static Type FrameworkType(OracleDbType type) {
            switch (type) {
                case OracleDbType.Byte: return typeof(byte);
                case OracleDbType.Int16: return typeof(short);
                case OracleDbType.Int32: return typeof(int);
                case OracleDbType.Int64: return typeof(long);
                case OracleDbType.Decimal: return typeof(decimal);
                case OracleDbType.Double:
                case OracleDbType.BinaryDouble: return typeof(double);
                case OracleDbType.Single:
                case OracleDbType.BinaryFloat: return typeof(float);
                case OracleDbType.Boolean: return typeof(bool);
                case OracleDbType.Date:
                case OracleDbType.TimeStamp:
                case OracleDbType.TimeStampLTZ:
                case OracleDbType.TimeStampTZ: return typeof(DateTime);
                case OracleDbType.IntervalDS: return typeof(TimeSpan);
                // IntervalYM maps to long. Any type not listed, character types among them, falls
                // to string.
                case OracleDbType.IntervalYM: return typeof(long);
                case OracleDbType.Raw:
                case OracleDbType.LongRaw:
                case OracleDbType.Blob:
                case OracleDbType.BFile: return typeof(byte[]);
                default: return typeof(string);
            }
        }
    }
}
