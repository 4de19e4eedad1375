#region 

using System;         
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.Text;
using Forms = System.Windows.Forms;
using Oracle.Management.Omo;
using Microsoft.VisualStudio;
using EnvDTE;
using EnvDTE80;

#endregion

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Helper class for to share functionality among various UI modules.  Static methods only.
    /// </summary>
    public class OracleUIVHelper
    {
        private const int MaxFetchSize = 4000;

        // System types which can be converted to a string using their corresponding type converter.
        public static readonly string[] SimpleColumnTypeStrings = new string[] {
        "CHAR",
        "CHARACTER",
        "VARCHAR2",
        "CHARACTER VARYING",
        "CHAR VARYING",
        "NVARCHAR2",
        "NCHAR",
        "NATIONAL CHARACTER",
        "NATIONAL CHAR",
        "NATIONAL CHARACTER VARYING",
        "NATIONAL CHAR VARYING",
        "NCHAR VARYING",
        "RAW",
        "UROWID",
        "NUMBER",
        "NUMERIC",
        "DECIMAL",
        "INTERVAL YEAR TO MONTH",
        "INTERVAL DAY TO SECOND",
        "TIMESTAMP",
        "TIMESTAMP WITH TIME ZONE",
        "TIMESTAMP WITH LOCAL TIME ZONE",
        "FLOAT",
        "XMLTYPE",
        "BINARY_FLOAT",
        "BINARY_DOUBLE",
        "DATE",
        "INT",
        "ROWID",
        "INTEGER",
        "SMALLINT",
        "BLOB",
        "BFILE",
        "CLOB",
        "NCLOB",
        "DOUBLE PRECISION",
        "REAL",
        "LONG",
        "LONG RAW"
        };

        public static readonly Oracle.Management.Omo.DataBaseType[] SimpleColumnTypeDataBaseTypes = new Oracle.Management.Omo.DataBaseType[] {
        Oracle.Management.Omo.DataBaseType.CHAR,
        Oracle.Management.Omo.DataBaseType.CHARACTER,
        Oracle.Management.Omo.DataBaseType.VARCHAR2,
        Oracle.Management.Omo.DataBaseType.CHARACTER_VARYING,
        Oracle.Management.Omo.DataBaseType.CHAR_VARYING,
        Oracle.Management.Omo.DataBaseType.NVARCHAR2,
        Oracle.Management.Omo.DataBaseType.NCHAR,
        Oracle.Management.Omo.DataBaseType.NATIONAL_CHARACTER,
        Oracle.Management.Omo.DataBaseType.NATIONAL_CHAR,
        Oracle.Management.Omo.DataBaseType.NATIONAL_CHARACTER_VARYING,
        Oracle.Management.Omo.DataBaseType.NATIONAL_CHAR_VARYING,
        Oracle.Management.Omo.DataBaseType.NCHAR_VARYING,
        Oracle.Management.Omo.DataBaseType.RAW,
        Oracle.Management.Omo.DataBaseType.UROWID,
        Oracle.Management.Omo.DataBaseType.NUMBER,
        Oracle.Management.Omo.DataBaseType.NUMERIC,
        Oracle.Management.Omo.DataBaseType.DECIMAL,
        Oracle.Management.Omo.DataBaseType.INTERVAL_YEAR_TO_MONTH,
        Oracle.Management.Omo.DataBaseType.INTERVAL_DAY_TO_SECOND,
        Oracle.Management.Omo.DataBaseType.TIMESTAMP,
        Oracle.Management.Omo.DataBaseType.TIMESTAMP_WITH_TIME_ZONE,
        Oracle.Management.Omo.DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE,
        Oracle.Management.Omo.DataBaseType.FLOAT,
        Oracle.Management.Omo.DataBaseType.XMLTYPE,
        Oracle.Management.Omo.DataBaseType.BINARY_FLOAT,
        Oracle.Management.Omo.DataBaseType.BINARY_DOUBLE,
        Oracle.Management.Omo.DataBaseType.DATE,
        Oracle.Management.Omo.DataBaseType.INT,
        Oracle.Management.Omo.DataBaseType.ROWID,
        Oracle.Management.Omo.DataBaseType.INTEGER,
        Oracle.Management.Omo.DataBaseType.SMALLINT,
        Oracle.Management.Omo.DataBaseType.BLOB,
        Oracle.Management.Omo.DataBaseType.BFILE,
        Oracle.Management.Omo.DataBaseType.CLOB,
        Oracle.Management.Omo.DataBaseType.NCLOB,
        Oracle.Management.Omo.DataBaseType.DOUBLE_PRECISION,
        Oracle.Management.Omo.DataBaseType.REAL,
        Oracle.Management.Omo.DataBaseType.LONG,
        Oracle.Management.Omo.DataBaseType.LONG_RAW
        };

        public static int MaxInputVarSize = 32769;

        #region Helpers for accessing CurrencyManager items

        public static object GetCMItemVal(CurrencyManager cm, int idx, string name)
        {
            return GetCMItemVal(cm, cm.List[idx], name);
        }

        public static object GetCMItemVal(CurrencyManager cm, object item, string name)
        {
            PropertyDescriptor pd = cm.GetItemProperties()[name];
            return pd.GetValue(item);
        }

        public static void SetCMItemVal(CurrencyManager cm, int idx, string name, object value)
        {
            SetCMItemVal(cm, cm.List[idx], name, value);
        }

        public static void SetCMItemVal(CurrencyManager cm, object item, string name, object value)
        {
            PropertyDescriptor pd = cm.GetItemProperties()[name];
            pd.SetValue(item, value);
        }
        #endregion

        #region Database value conversion and display (UI dependent)
        
        /// <summary>
        /// Converts a value to the indicated type.  Byte arrays are converted to a string of hex digits.
        /// </summary>
        /// <param name="oValue">The value to convert.</param>
        /// <param name="type">The type to convert to.</param>
        /// <returns>The converted value, or null if oValue is null.</returns>
        public static object ConvertValue(object oValue, System.Type type)
        {
            if (oValue == null)
            {
                return null;
            }

            // Special case byte array types to convert them as hex digits.
            if (oValue is byte[])
            {
                // Two hex characters are written per byte, and only the first Length*2 characters
                // form the result. For example, bytes {0x0A, 0xFF} give "0AFF".
                byte[] btbValue = (byte[])oValue;
                char[] cValue = new char[btbValue.Length * 2];
                int tbValueLength = btbValue.Length;
                for (int i = 0; i < tbValueLength; i++)
                {
                    // The "X" format gives a single digit for values below 16, so 0x0A becomes "A"
                    // and is padded to "0A" below.
                    string hex = btbValue[i].ToString("X");
                    if (hex.Length == 1)
                    {
                        hex = "0" + hex;
                    }
                    cValue[i * 2] = hex[0];
                    cValue[i * 2 + 1] = hex[1];
                }
                oValue = new String(cValue, 0, tbValueLength * 2);
                return oValue;
            }


            // Byte arrays are handled above, so they come back as a hex string whatever the target
            // type is.
            if (type.IsInstanceOfType(oValue))
                return oValue;

            System.Type originalType = oValue.GetType();

            // Instances of a subclass of the target type are returned unchanged.
            if (originalType.IsSubclassOf(type))
                return oValue;

            TypeConverter tc = TypeDescriptor.GetConverter(originalType);
            TypeConverter tcq = TypeDescriptor.GetConverter(type);

            // A string target always goes through the source type's converter, even when
            // CanConvertTo below would also apply.
            if (type == typeof(string))
                return tc.ConvertToString(oValue);

            if (tc.CanConvertTo(type))
                return tc.ConvertTo(oValue, type);

            // If the source converter cannot convert, the target type's converter is tried from
            // the other side.
            if (tcq.CanConvertFrom(originalType))
                return tcq.ConvertFrom(oValue);

            if (type.IsAssignableFrom(originalType))
                return oValue;

            // This handles an integral value that maps onto an enum member.
            if (type.IsEnum)
                return Enum.ToObject(type, oValue);

            // No conversion path was found for this pair of types.
            throw new Exception();
        }
        #endregion

        #region IdentifierUtils

        /// <summary>
        /// Formats an identifer given identifier components.
        /// </summary>
        /// <param name="sch">The schema owner name, or null to omit.</param>
        /// <param name="obj">The object name, or null to omit.</param>
        /// <returns>A fully quoted and dot separated indentifier.</returns>
        public static string FormatIdentifier(string sch, string obj)
        {
            return FormatIdentifier(sch, obj, null, null, null);
        }

        /// <summary>
        /// Formats an identifer given identifier components.
        /// </summary>
        /// <param name="sch">The schema owner name, or null to omit.</param>
        /// <param name="obj">The object name, or null to omit.</param>
        /// <param name="subObj">The sub object name, or null to omit.</param>
        /// <param name="dbLink">The dblink name, or null to omit.</param>
        /// <param name="ownerSchema">Omit the schema name if it is the same as ownerSchema.</param>
        /// <returns>A fully quoted and dot separated indentifier.</returns>
        public static string FormatIdentifier(string sch, string obj, string subObj, string dbLink, string ownerSchema)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            // The schema is dropped when it is null or equal to ownerSchema. The comparison is
            // ordinal and case-sensitive, so "scott" and "SCOTT" count as different.
            bool formattedSchema = (sch != null) && (sch != ownerSchema);
            if (formattedSchema)
                sb.Append(FormatIdentifier(sch));
            if (obj != null) {
                // The dot is written only when a schema was written, so an object on its own has
                // no leading dot.
                if (formattedSchema)
                    sb.Append('.');
                sb.Append(FormatIdentifier(obj));
                // A sub object is emitted only together with an object. A subObj passed without
                // obj is ignored.
                if (subObj != null) {
                    sb.Append('.');
                    sb.Append(FormatIdentifier(subObj));
                }
            }
            if (dbLink != null) {
                sb.Append('@');
                sb.Append(FormatIdentifier(dbLink));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Formats an identifer from a string by adding quote characters if
        /// needed to preserve case.
        /// </summary>
        /// <param name="s">The identifer to quote.</param>
        /// <returns>The unchanged identifier if it does not need quotes, or the quoted identifier.</returns>
        public static string FormatIdentifier(string s)
        {
            if (IdentifierNeedsQuotes(s))
                return string.Format("\"{0}\"", s);


            return s;
        }

        /// <summary>
        /// Indicates whether a specified identifier needs to be enclosed in 
        /// quotes.
        /// </summary>
        /// <param name="s">The identifier to check.</param>
        /// <returns>true if the identifier has special characters or uppercase
        /// letters, false if not.</returns>
        public static bool IdentifierNeedsQuotes(string s) {
            return Oracle.Management.Omo.Utils.IdentifierNeedsQuotes(s);
        }

        /// <summary>
        /// Given an identifier, parses it into an unquoted string.
        /// </summary>
        /// <param name="s">the input indentifier.</param>
        /// <param name="bUseQuotesAndRetry">If true, the string, s, will be first parsed with no 
        /// modification.  If an exception occurs, then s will be have quotes added to the 
        /// beginning and end and will be reparsed.  If this fails, then the exception will be 
        /// passed up by the method.</param>
        /// <param name="obj">The unquoted representation of the object.</param>
        public static void ParseIdentifier(string s, out string obj, bool bUseQuotesAndRetry)
        {
            try
            {
                // Attempt to parse as-is...
                obj = null;
                // A failure on the first attempt is swallowed, and obj stays null so that the
                // quoted retry below can run.
                try
                {
                    ParseIdentifier(s, out obj);
                }
                catch (Exception)
                {
                }

                // ...or with quotes added.
                if (obj == null)
                {
                    // Wrapping the text in quotes makes it one quoted token, which keeps case and
                    // special characters. For example, a.b fails as a single token but is retried
                    // as "a.b" and yields the name a.b.
                    if (bUseQuotesAndRetry)
                    {
                        ParseIdentifier("\"" + s + "\"", out obj);
                    }
                }
            }
            catch (Exception e)
            {
                // A failure of the quoted retry reaches the caller. Without bUseQuotesAndRetry, a
                // failure leaves obj null and nothing is thrown.
                throw e;
            }
        }

        /// <summary>
        /// Parses a single-token identifier. 
        /// </summary>
        /// <param name="s">The identifier to be parsed.</param>
        /// <param name="obj">The identifier component.</param>
        public static void ParseIdentifier(string s, out string obj)
        {
            string schema;
            string subObject;
            string dbLink;
            // Only a bare object name is accepted. A schema, member or dblink part is rejected.
            ParseIdentifier(s, out schema, out obj, out subObject, out dbLink);
            if ((schema != null) || (subObject != null) || (dbLink != null)) {
                throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgIdentifierTooManyTokens));
            }
        }

        /// <summary>
        /// Parses a two-token identifier. 
        /// </summary>
        /// <param name="s">The identifier to be parsed.</param>
        /// <param name="schema">The unquoted schema name.</param>
        /// <param name="obj">The unquoted object name.</param>
        public static void ParseIdentifier(string s, out string schema, out string obj)
        {
            string subObject;
            string dbLink;
            // A schema is optional, but a member or dblink part is rejected.
            ParseIdentifier(s, out schema, out obj, out subObject, out dbLink);
            if ((subObject != null) || (dbLink != null)) {
                throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgIdentifierTooManyTokens));
            }
        }

        /// <summary>
        /// Parses an identifier.
        /// </summary>
        /// <param name="s">The identifier to be parsed.</param>
        /// <param name="schema">The unquoted schema name, or null.</param>
        /// <param name="obj">The unquoted object name, or null.</param>
        /// <param name="subObject">The unquoted member name or null.</param>
        /// <param name="dbLink">The unquoted dblink, or null.</param>
        public static void ParseIdentifier(string s, out string schema, out string obj, 
            out string subObject, out string dbLink)
        {
            schema = null;
            obj = null;
            subObject = null;
            dbLink = null;
            if (s == null)
                return;

            // make life easier for parser
            s = s.Trim() + " ";

            // At most schema, object and member are collected. A dblink is stored separately and
            // is not counted.
            const int maxTokens = 3;
            string[] tokens = new string[maxTokens];
            int tokenCount = 0;

            char[] sa = s.ToCharArray();

            // This flag is true while the next non-space character must start a token. A '.' or
            // '@' then raises an error, and a token start clears it.
            bool expectDelimitter = true;
            bool inToken = false;
            bool quoted = false;
            bool dbLinkName = false;

            int tokenStart = -1;

            for (int i = 0; i < sa.Length; i++)
            {
                char c = sa[i];

                if (inToken)
                {
                    // are we at the end of the token?
                    if (quoted) {
                        // A quoted token runs to the next quote, so a doubled quote inside the
                        // name ends the token early.
                        if (c != '"') {
                            // no end quote yet
                            continue;
                        }
                    }
                    else if (char.IsWhiteSpace(c) || (c == '.') || (c == '@')) {
                        // no
                    }
                    else {
                        // unquoted identifier name -
                        if (tokenStart == i) {
                            // first char must be a letter
                            if (!char.IsLetter(c)) {
                                throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgIdentifierUnquotedMustBeginWithLetter));
                            }
                        }

                        if (char.IsLetterOrDigit(c) || c == '_' || 
                            c == '$' || c == '#')
                            continue;
                        else {
                            throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgIdentifierUnquotedCanOnlyContainAlphaNum));
                        }
                    }

                    // Yes - end of token detected.  Get the string value of it.
                    int tokenLength = i-tokenStart;
                    if (tokenLength == 0)
                    {
                        throw new Exception();
                    }
                    string token = s.Substring(tokenStart, tokenLength);
                    // Unquoted names are upper-cased before the reserved word check, while quoted
                    // names keep their exact text and skip the check.
                    if (!quoted)
                    {
                        token = token.ToUpper();
                        if (Array.IndexOf(Oracle.Management.Omo.Utils.ReservedWords, token) >=0)
                        {
                            throw new Exception(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgIdentifierUnquotedReserved), token));
                        }
                    }

                    if (dbLinkName) {
                        dbLink = token;
                    } else {
                        if (tokenCount == tokens.Length) {
                            throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgIdentifierTooManyTokens));
                        }
                        tokens[tokenCount++] = token;
                    }

                    // unget unquoted token delimitter
                    if (!quoted)
                        i--;
                    inToken = false;
                    quoted = false;

                    // Anything after the dblink name is never examined.
                    if (dbLinkName) {
                        // dblink name is always last token
                        break;
                    }
                }
                else if (char.IsWhiteSpace(c))
                {
                    // skip whitespace.
                }
                else
                {
                    // Not a whitespace char, it must be a delimitter or the start of a token.
                    if ((c == '.') || (c == '@'))
                    {
                        if (expectDelimitter)
                        {
                            // expected since we just started.
                            throw new Exception(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgIdentifierDelimiterNoToken), c));
                        }
                        expectDelimitter = true;
                        // After '@', the next token becomes the dblink and not a fourth name part.
                        dbLinkName = c == '@';
                    }
                    else
                    {
                        // this is a token.
                        if (!expectDelimitter)
                        {
                            throw new Exception(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgIdentifierNoDelimiter), c));
                        }
                        // found a delimitter, so now expect a token.
                        expectDelimitter = false;
                        inToken = true;
                        quoted = c == '"';

                        if (quoted)
                            // start token after quote char
                            tokenStart = i + 1;
                        else {
                            // The first character is revisited with inToken set, so the letter
                            // check above applies to it.
                            tokenStart = i;
                            // unget char
                            i = i-1;
                        }
                    }
                }
            }

            // If quoted is still set, the input ended inside an unclosed quote.
            if (quoted)
            {
                // quote mismatch
                throw new Exception();
            }
            else if (tokenCount > 0)
            {
                // make sure delimiter rules are being followed
                if (expectDelimitter)
                    throw new Exception();
            }

            // Input that has only a dblink never gets here, because "@x" fails at the delimiter
            // check. For example, scott."Emp".col@lnk yields SCOTT, Emp, COL and LNK.
            switch (tokenCount)
            {
                case 0:
                    throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgIdentifierEmpty));
                case 1:
                    schema = null;
                    obj = tokens[0];
                    subObject = null;
                    break;
                case 2:
                    schema = tokens[0];
                    obj = tokens[1];
                    subObject = null;
                    break;
                case 3:
                    schema = tokens[0];
                    obj = tokens[1];
                    subObject = tokens[2];
                    break;
            }
        }
        #endregion 
    
        #region UI Conveniences
        /// <summary>
        /// Workaround for PIA grid autosizing vertically.
        /// Resizes height (vertical) of a PIA grid control to hold rowCount rows.  This helper
        /// function exists because the native PIA sizing feature sizes not only for rowCount
        /// rows, but also for an additional "partial" (blank) row.  If rowCount is zero,
        /// space for one row is allocated.
        /// </summary>
        /// <param name="dg">The grid to resize</param>
        /// <param name="rowCount">
        /// Number of rows to hold.  Pass zero to resize for one row.
        /// </param>
        public static void SizeDataGridToRows(DataGrid dg, int rowCount) 
        {
            // Zero rows still reserves room for one row.
            if (rowCount == 0) {
                rowCount = 1;
            }
            
            // 7= ~1/2 row, for blank space above  the rows (looks better).
            dg.Height = (rowCount * (dg.Font.Height+7)) +
                (dg.Font.Height + 10);
        }

        /// <summary>
        /// Workaround for PIA grid autosizing columns by evenly dividing available width
        /// among the visible columns.
        /// </summary>
        /// <param name="dg">grid to size</param>
        /// <param name="ts">tablestyle for grid</param>
        public static void SizeColumnsToFit(DataGrid dg, DataGridTableStyle ts) 
        {
            int avail = dg.ClientSize.Width - 4; // room for left and right borders, plus a little extra buffer
                                                 // since DataGrid right edge does not align with client area
                                                 // right edge, if there's a horizontal scroll bar.
            
            for (int i = ts.GridColumnStyles.Count ; i > 0; i-- ) {
                int width = avail / i;
                ts.GridColumnStyles[i-1].Width = width;
                avail -= width;
            }
        }

        /// <summary>
        /// Returns the row index associated with a given value in a dataview column.
        /// </summary>
        /// <param name="dv">the data view</param>
        /// <param name="column">the column in the data view</param>
        /// <param name="value">the value</param>
        /// <returns>an int indicating the row index associated with the indicated value, or
        /// -1 if not found.  If more than one row is equal to the given value, the first
        /// is returned.  Values are compared using equals()</returns>
        public static int GetIndexOfValue(DataView dv, string column, object value)
        {
            int idx = 0;
            foreach (DataRowView drv in dv) {
                object thisval = drv[column];
                // The reference test matches two nulls. DBNull and boxed values are matched
                // through Equals.
                if (thisval == value || (thisval != null && thisval.Equals(value))) {
                    return idx;
                }
                idx++;
            }
            return -1;
        }


        public static void EndDataGridEdit(DataGrid dataGrid, bool abort) {
            // PIA datagrid does not allow us to commit or abort by passing a table style
            // or column style unless the specfified grid table style or column style is
            // the same one used to attached the grid ot the datasource. Since we dynamically 
            // change the table styles, we need a workaround.
            DataGridCell cell = dataGrid.CurrentCell;
            int col = cell.ColumnNumber;
            int row = cell.RowNumber;
            // The grid's active style is not known here, so the edit is ended in every table style
            // that has a column at this index.
            foreach(DataGridTableStyle ts in dataGrid.TableStyles) {
                GridColumnStylesCollection csc = ts.GridColumnStyles;
                if (csc.Count > col) {
                    DataGridColumnStyle cs = csc[col]; 
                    dataGrid.EndEdit(cs, row, abort);
                 }
            }
        }

        /// <summary>
        /// Work around PIA DataGrid bug in which it blows away its columns if set DataSource = null.
        /// This is potentially useful when you need to set the data source to null to prevent
        /// a DataGrid from firing SelectionChanged events.
        /// </summary>
        /// <param name="dataGrids"></param>
        /// <param name="cookie"></param>
        public static void DataGridBugWorkaroundBegin(ICollection dataGrids, out object cookie) {
            // The cookie holds grid and original DataSource pairs, and it must be passed to
            // DataGridBugWorkaroundFinally to restore the bindings.
            object[] list = new object[dataGrids.Count];
            cookie = list;
            bool success = false;
            try {
                int i = 0;
                foreach(DataGrid dataGrid in dataGrids) {
                    object[] val = new object[2];
                    val[0] = dataGrid;
                    val[1] = dataGrid != null ? dataGrid.DataSource : null;
                    list[i++] = val;                    
                }
                
                // Pending edits are aborted before the source is detached, so they are discarded
                // and not committed.
                foreach(DataGrid dataGrid in dataGrids) {
                    EndDataGridEdit(dataGrid, true);
                    dataGrid.DataSource = null;
                }
                
                success = true;
            } finally {
                // On failure the data sources are restored here, so callers should call
                // DataGridBugWorkaroundFinally only after a successful Begin.
                if (!success) {
                    DataGridBugWorkaroundFinally(cookie);                
                }
            }
        }
        public static void DataGridBugWorkaroundFinally(object cookie) {
            object[] list = (object[])cookie;

            foreach (object[] val in list) {
                if (val[0] != null) {
                    ((DataGrid)val[0]).DataSource = val[1];
                }
            }
        }
        #endregion
        
        #region ComboBox Helpers
        internal static void InitializeSchemaComboBox(ComboBox cb, string[] schemaNames, 
            bool schemaNamesSorted, string selSchemaName, bool preserveCase) 
        {
            // remove quoting from quoted schema names with lower cased characters
            if ((null != selSchemaName) && (selSchemaName.Trim().StartsWith("\""))) // if is  a quoted name
            {
                // Quotes are stripped so that the binary search below compares against the raw,
                // unquoted schema names.
                selSchemaName = selSchemaName.Trim();
                selSchemaName = selSchemaName.Substring(1); // Remove start quote
                if (selSchemaName.EndsWith("\"")) // Remove end quote
                    selSchemaName = selSchemaName.Substring(0, selSchemaName.Length - 1);
            }

            cb.SelectedIndex = -1;
            cb.Items.Clear();
            // Sorted must be off, because otherwise the combo box would reorder the item inserted
            // at the binary search position.
            cb.Sorted = false; // so Items.Insert can work properly.



            if (schemaNames == null)
            {
                schemaNames = new string[0];
            }
            else 
            {
                if (!schemaNamesSorted) {
                    // Don't mutate the array that was passed to us 
                    string[] temp = new string[schemaNames.Length];
                    // The array is copied before sorting so that the caller's array keeps its
                    // order.
                    Array.Copy(schemaNames, temp, schemaNames.LongLength);
                    schemaNames = temp;
                    Array.Sort(schemaNames);
                }
            }

            foreach (string s in schemaNames)
            {
                cb.Items.Add(OracleUIVHelper.FormatIdentifier(s)); // Adds quotes when required
            }
            // Add the currently selected schema if it's missing.
            int i = Array.BinarySearch(schemaNames, selSchemaName);
            if (i < 0) {      
                if (OracleUILHelper.CanAddSchema(preserveCase, selSchemaName)) {
                    // ~i is the insertion point, which keeps the list in order. For names {A, C}
                    // and a selected name of B, the search returns -2, and B is inserted at index
                    // 1.
                    i = ~i;
                    cb.Items.Insert(i, OracleUIVHelper.FormatIdentifier(selSchemaName));
                } else {
                    // If the name cannot be added, the first item is selected, or nothing when the
                    // list is empty.
                    if (cb.Items.Count > 0) {
                        i = 0;
                    } else {
                        i = -1;
                    }
                }
            } 
            
            cb.SelectedIndex = i;
        }
        #endregion

        #region Miscellaneous display stuff
        /// <summary>
        /// Finds the first list view item in a listview control with the indicated name.
        /// The first list view item in the list viw which matches the indicated text is
        /// returned.  If no list view item is found with the indicated text, null is
        /// returned.
        /// </summary>
        /// <param name="listView">the list view to search within</param>
        /// <param name="text">the name of the list view item to find</param>
        /// <param name="ignoreCase">if true, the search for the indicated text is
        /// performed in a case-insensitive fashion.  If false, uses a case sensitive
        /// search.</param>
        /// <returns>The first list view item with the indicated name, or null if
        /// none is found.</returns>
        public static ListViewItem FindListViewItemWithText(ListView listView, string text, 
            bool ignoreCase) 
        {
            ListViewItem found = null;
            // The case folding is culture-sensitive, and it is applied to both sides the same way.
            string val1 = ignoreCase ? text.ToLower() : text;

            foreach (ListViewItem lvItem in listView.Items) 
            {
                string val2 = ignoreCase ? 
                    lvItem.Text.ToLower() : lvItem.Text;

                if (val1 == val2) 
                {
                    found = lvItem;
                    break;
                }
            }
            return found;
        }

        public static string ConvertStringCase(string strToConvert)
        {
            // A quoted name keeps its case without the quotes, and anything else is upper-cased. A
            // bare "" fails the length test and comes back unchanged.
            if (strToConvert.Length > 2 && strToConvert.StartsWith("\"") && strToConvert.EndsWith("\""))
            {
                return strToConvert.Substring(1, strToConvert.Length - 2);
            }
            else
                return strToConvert.ToUpper();
        }

        public static void RegisterControlsForTooTip(Control.ControlCollection controls, 
            ArrayList excludedControls) 
        {
            new OracleUIVToolTip(controls, excludedControls);
        }

        #endregion
    
        #region Utility methods for populating combo boxes with item ID properties

        public static void PopulateComboBoxItems(ComboBox cb, int[] itemIds,
            string[] itemStrings, Hashtable indexHash)
        {
            OracleSVCDbg.Assert(itemIds.Length == itemStrings.Length);
            for (int i = 0; i < itemIds.Length; i++)
            {
                // Items.Add returns the index of the new item, and indexHash maps that index to
                // the item's id.
                int newIndex = cb.Items.Add(itemStrings[i]);
                indexHash[newIndex] = itemIds[i];
            }
        }
        #endregion    


        #region Convenience delegates

        /// <summary>
        /// Sets the 'Enabled' flag on the conrefresh event if the indicated column in the
        /// associated data row has the same value (using equals()) as the indicated value.
        /// </summary>
        /// <param name="sender">the control raising the event</param>
        /// <param name="args">the parameters passed withthe event</param>
        /// <param name="colName">the name of the column in the event's DataRow property 
        /// of the event args</param>
        /// <param name="value">The value to compare against the value in the indicated column of the
        /// event args' DataRow.</param>
        public static void DisableIfEqual(object sender, OracleUIVConRefreshEventArgs args, 
            string colName, object value) {
            object rowValue = args.Row[colName];
            // The reference test covers two identical references before Equals is called.
            if (rowValue == value || rowValue.Equals(value)) {
                args.Enabled = false;
            }
        }
        #endregion
    } // OracleUIVHelper (end)
	
    // Helper class to keep a data grid's vertical scroll bar visible and prevent horizontal scrolling
    public class  OracleUIVFixColumnAndVerticalScrollDataGrid : DataGrid
    {
        public OracleUIVFixColumnAndVerticalScrollDataGrid() {
            // The vertical bar is forced visible here and again whenever the grid hides it.
            VertScrollBar.Visible = true;
            VertScrollBar.VisibleChanged += new System.EventHandler(VertScrollBar_VisibleChanged);
        }
        
        private void VertScrollBar_VisibleChanged(object sender, EventArgs e) {
            // The bar is made visible again each time the grid hides it, so it never stays hidden.
            VertScrollBar.Visible = true;
        }

        protected override void OnResize(EventArgs e) {
            // The vertical bar is inset by 2 pixels from the right, top and bottom edges so that
            // it sits inside the border.
            VertScrollBar.Bounds = new Rectangle(ClientRectangle.Width - 2 
                                                               - VertScrollBar.Width,
                                                               2,
                                                               VertScrollBar.Width, 
                                                               ClientRectangle.Height - 4);
            // Don't allow horiz scrolling, otherwise the grid will draw a 
            // scroll bar, which then steps on the right border of the grid, which
            // we don't handle gracefully...
            HorizScrollBar.Bounds = new Rectangle(0, 0, 0, 0);

            base.OnResize(e);
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            HitTestInfo ht = HitTest(e.X, e.Y);
            // Presses on a column resize boundary are swallowed, so column widths cannot be
            // changed by dragging.
            if (ht.Type == DataGrid.HitTestType.ColumnResize) {
                // Return because the user attempted to resize a column, which would cause the 
                // need for a horizontal scroll bar.
                return;
            }
            
            base.OnMouseDown(e);
        }
    }
    
    class OracleUIVDataGridTextBoxColumnStyle : OracleUIVDataGridColumnStyleBase 
    {
        TextBox m_tbEditControl;
        public OracleUIVDataGridTextBoxColumnStyle() : base(new TextBox())
        {
            m_tbEditControl = (TextBox)EditControl;
            m_tbEditControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // With Multiline on, Shift+Enter inserts a line break. Plain Enter is intercepted in
            // OnEditControlKeyPress.
            m_tbEditControl.Multiline = true;
            m_tbEditControl.KeyPress += OnEditControlKeyPress;
        }

        protected override void Dispose(bool disposing)
        {
            // This makes Dispose safe to call more than once. The handler is removed only once.
            if (IsDisposed)
                return;

            if (disposing) {
                if (m_tbEditControl != null) {
                    m_tbEditControl.KeyPress -= OnEditControlKeyPress;
                }
            }

            m_tbEditControl = null;

            base.Dispose(disposing);
        }

        protected override void OnEditControlAdded()
        {
            m_tbEditControl.Font = DataGridFont;
        }

        protected override void OnEdit(
            Rectangle bounds, Rectangle paddedBounds, bool readOnly, 
            string instantText, bool cellIsVisible)
        {
            // The cell value is shown as text, using the edit formatting for values that fail
            // to convert.
            m_tbEditControl.Text = (string)ConvertValue(
                EditValue, typeof(string), EventTypeFormatEdit, 
                EditDataSource, EditRowNum);
            m_tbEditControl.SelectAll();
        }

        protected override void OnCommit()
        {
            // Text equal to NullText is stored as DBNull, so typing that exact text stores a
            // database null.
            if (m_tbEditControl.Text == NullText)
                EditValue = DBNull.Value;
            else
                EditValue = m_tbEditControl.Text;
        }

        protected override Size GetUnpaddedPreferredSize(Graphics g, object oValue)
        {
            // The preferred size is the editor's current size, whatever the cell value is.
            return m_tbEditControl.Size;
        }

        protected override int GetUnpaddedMinimumHeight()
        {
            return (m_tbEditControl.Height);
        }

        private void OnEditControlKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.Handled) return;

            // Plain Enter moves to the same column in the next row instead of inserting a newline.
            if (e.KeyChar == '\r' && (Control.ModifierKeys & Keys.Shift) == 0) {
                DataGridCell currentCell = DataGrid.CurrentCell;
                currentCell.RowNumber += 1;
                DataGrid.CurrentCell = currentCell;
                e.Handled = true;
            }
        }
    }
}
