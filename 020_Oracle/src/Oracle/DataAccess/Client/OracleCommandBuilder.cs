/*
 * Generates an adapter's insert, update and delete commands by letting the DbCommandBuilder base
 * write the SQL, with this class supplying double-quote identifiers, ":pN" placeholders and
 * parameter types. Setting DataAdapter makes the base call SetRowUpdatingHandler, which hooks the
 * adapter's RowUpdating event so commands can be supplied while rows are saved. DeriveParameters
 * is a separate static helper. It runs its own dictionary query on the command's connection and
 * rebuilds the command's parameter list from the rows that query returns.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.DataAccess.Types;

namespace Oracle.DataAccess.Client {
    /// <summary>Makes the insert, update and delete commands of a data adapter from its select.</summary>
    public sealed class OracleCommandBuilder : DbCommandBuilder {
        /// <summary>
        /// The base builder wraps the table and column names it writes into SQL with these
        /// characters, so a column Emp is written as "Emp".
        /// </summary>
        public OracleCommandBuilder() {
            QuotePrefix = "\"";
            QuoteSuffix = "\"";
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the quote characters are in place
        /// before the adapter is attached.
        /// </summary>
        public OracleCommandBuilder(OracleDataAdapter da) : this() {
            DataAdapter = da;
        }

        /// <summary>
        /// Hides the base property to give the typed adapter; the getter's cast expects the base to
        /// hold an OracleDataAdapter or null.
        /// </summary>
        public new OracleDataAdapter DataAdapter {
            get { return (OracleDataAdapter)base.DataAdapter; }
            set { base.DataAdapter = value; }
        }

        /// <summary>
        /// Each cast assumes the base built the command through this provider; the base needs the
        /// adapter and its select command to build anything.
        /// </summary>
        public new OracleCommand GetInsertCommand() { return (OracleCommand)base.GetInsertCommand(); }
        public new OracleCommand GetUpdateCommand() { return (OracleCommand)base.GetUpdateCommand(); }
        public new OracleCommand GetDeleteCommand() { return (OracleCommand)base.GetDeleteCommand(); }

        /// <summary>
        /// Types every generated parameter from the ProviderType column of its schema row. The cast
        /// expects an OracleDbType value there. statementType and whereClause are ignored, so a
        /// column's SET and WHERE parameters get the same type.
        /// </summary>
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) {
            ((OracleParameter)parameter).OracleDbType = (OracleDbType)row[SchemaTableColumn.ProviderType];
        }

        /// <summary>
        /// Names and placeholders pair up by ordinal: ordinal 3 gives the parameter name "p3" and
        /// the SQL text ":p3", so the colon appears only in the text.
        /// </summary>
        protected override string GetParameterName(int parameterOrdinal) {
            return "p" + parameterOrdinal;
        }

        protected override string GetParameterName(string parameterName) {
            return parameterName;
        }

        protected override string GetParameterPlaceholder(int parameterOrdinal) {
            return ":p" + parameterOrdinal;
        }

        /// <summary>
        /// Given the call order in the comment below, comparing with base.DataAdapter tells the two
        /// calls apart: the adapter still held is unhooked and any other one is hooked, so an
        /// adapter never carries two copies of the handler.
        /// </summary>
        protected override void SetRowUpdatingHandler(DbDataAdapter adapter) {
            // called with the old adapter while it is still set, and with the new one before
            OracleDataAdapter da = (OracleDataAdapter)adapter;
            if (da == base.DataAdapter)
                da.RowUpdating -= RowUpdatingHandler;
            else
                da.RowUpdating += RowUpdatingHandler;
        }

        /// <summary>
        /// Bridges the typed event to the base handler, which supplies the generated command for
        /// the row being saved.
        /// </summary>
        void RowUpdatingHandler(object sender, OracleRowUpdatingEventArgs e) {
            base.RowUpdatingHandler(e);
        }

        /// <summary>
        /// Fills the command's parameters with the arguments of its stored procedure, as the data
        /// dictionary lists them.
        /// </summary>
        public static void DeriveParameters(OracleCommand command) {
            // Only stored procedure commands are accepted; others throw before any parameter is
            // removed.
            if (command.CommandType != CommandType.StoredProcedure)
                throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[] { "CommandType" }));
            // "SCOTT.GET_EMP" gives owner SCOTT and name GET_EMP; "GET_EMP" gives a name only, so
            // any owner matches; with three parts only the first and last are used.
            string[] parts = command.CommandText.Split('.');
            string sql = "select argument_name, data_type, in_out, position from all_arguments " +
                         "where object_name = :name and (:owner is null or owner = :owner) and data_level = 0 order by position";
            // Parameters are removed before the query runs, so a failing query leaves the command
            // with none.
            command.Parameters.Clear();
            using (OracleCommand q = new OracleCommand(sql, command.Connection)) {
                // Binding by name is needed because :owner appears twice in the text but has one
                // value.
                q.BindByName = true;
                // Upper-cased before matching, so "scott.get_emp" finds GET_EMP.
                q.Parameters.Add("name", OracleDbType.Varchar2).Value = parts[parts.Length - 1].ToUpperInvariant();
                // DBNull makes ":owner is null" true, so the owner test passes for every row.
                q.Parameters.Add("owner", OracleDbType.Varchar2).Value = parts.Length > 1 ? (object)parts[0].ToUpperInvariant() : DBNull.Value;
                using (OracleDataReader r = q.ExecuteReader()) {
                    while (r.Read()) {
                        OracleParameter p = new OracleParameter();
                        // A row with no argument name becomes RETURN_VALUE with direction
                        // ReturnValue, whatever its in_out says.
                        p.ParameterName = r.IsDBNull(0) ? "RETURN_VALUE" : r.GetString(0);
                        p.OracleDbType = FromDataType(r.IsDBNull(1) ? null : r.GetString(1));
                        // A missing in_out counts as IN.
                        string inOut = r.IsDBNull(2) ? "IN" : r.GetString(2);
                        p.Direction = r.IsDBNull(0) ? ParameterDirection.ReturnValue :
                                      inOut == "OUT" ? ParameterDirection.Output :
                                      inOut == "IN/OUT" ? ParameterDirection.InputOutput : ParameterDirection.Input;
                        command.Parameters.Add(p);
                    }
                }
            }
        }

        /// <summary>
        /// Maps dictionary type names to provider types. For TIMESTAMP names, the LOCAL TIME ZONE
        /// test comes first because that name also ends in "TIME ZONE". Null and every unlisted
        /// name, VARCHAR2 included, give Varchar2.
        /// </summary>
        static OracleDbType FromDataType(string dataType) {
            switch (dataType) {
                case "NUMBER": case "INTEGER": case "FLOAT": return OracleDbType.Decimal;
                case "DATE": return OracleDbType.Date;
                case "CHAR": return OracleDbType.Char;
                case "NCHAR": return OracleDbType.NChar;
                case "NVARCHAR2": return OracleDbType.NVarchar2;
                case "CLOB": return OracleDbType.Clob;
                case "NCLOB": return OracleDbType.NClob;
                case "BLOB": return OracleDbType.Blob;
                case "RAW": return OracleDbType.Raw;
                case "REF CURSOR": return OracleDbType.RefCursor;
                case "BINARY_DOUBLE": return OracleDbType.Double;
                case "BINARY_FLOAT": return OracleDbType.Single;
                default:
                    if (dataType != null && dataType.StartsWith("TIMESTAMP"))
                        return dataType.EndsWith("LOCAL TIME ZONE") ? OracleDbType.TimeStampLTZ :
                               dataType.EndsWith("TIME ZONE") ? OracleDbType.TimeStampTZ : OracleDbType.TimeStamp;
                    return OracleDbType.Varchar2;
            }
        }
    }
}
