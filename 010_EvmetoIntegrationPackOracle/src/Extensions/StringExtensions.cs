/*
 * String helpers for building Oracle SQL and reading parameter metadata: they quote identifiers,
 * escape LIKE wildcards, wrap values, and parse enum names, parameter directions and Oracle type
 * names. ParseDbType checks an ordered list of prefix tokens and returns the first match, so the
 * order of that list decides the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// A name that already starts and ends with a double quote is left unchanged; any other
        /// name is wrapped, so Name becomes "Name". A lone double quote counts as already quoted.
        /// </summary>
        public static string EncloseInDoubleQuotes(this string name)
        {
            if(string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Name cannot be NULL or empty");
            }
            
            return name.StartsWith("\"") && name.EndsWith("\"") 
                ? name 
                : string.Format(CultureInfo.InvariantCulture, "\"{0}\"", name);
        }

        /// <summary>
        /// True when the text contains a backslash, an underscore or a percent sign, the characters
        /// that EscapeWildcards rewrites.
        /// </summary>
        public static bool IsEscapeRequired(this string source)
        {
            if(source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            return source.IndexOfAny(new[] { '\\', '_', '%' }, 0) != -1;
        }

        public static string EscapeWildcards(this string source)
        {
            if(source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Backslashes are doubled first so that the backslashes added before _ and % are not
            // doubled again: 50%_a becomes 50\%\_a.
            return source.Replace("\\", "\\\\").Replace("_", "\\_").Replace("%", "\\%");
        }

        public static string EncloseWith(this string value, char c)
        {
            // Puts the character on both sides: "abc".EncloseWith('%') gives %abc%, and a null
            // value gives just the two characters.
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{0}", c, value);
        }

        public static T ParseEnum<T>(this string input, bool ignoreCase = true)
        {
            return (T)Enum.Parse(typeof(T), input, ignoreCase);
        }
        /// <summary>
        /// A call with one argument resolves to this overload rather than the one with the optional
        /// flag, so it matches case-sensitively; the other overload is reached only by passing
        /// ignoreCase.
        /// </summary>
        public static T ParseEnum<T>(this string input)
        {
            return (T)Enum.Parse(typeof(T), input);
        }

        public static ParameterDirection ParseParameterDiretion(this string value)
        {
            // Matches exact upper-case text only, so "in" or "IN " throws ArgumentException.
            switch (value)
            {
                case "IN":
                    return ParameterDirection.Input;
                case "OUT":
                    return ParameterDirection.Output;
                case "IN OUT":
                    return ParameterDirection.InputOutput;
                default:
                    throw new ArgumentException("Failed to parse parameter direction.");
            }
        }

        /// https://docs.oracle.com/cd/E12151_01/doc.150/e12155/oracle_ebs_config_appendix_A_data_types.htm
        public static DbType ParseDbType(this string value)
        {
            // Returns the type of the first token whose prefix the value starts with, and throws
            // ArgumentException when none matches; NUMBER(10,2) gives Decimal. A null value throws
            // NullReferenceException from the first predicate.
            foreach (var token in GetOracleDataTypeTokens())
            {
                if (token.Match(value))
                {
                    return token.DataType;
                }
            }

            throw new ArgumentException("Parameter type is not recognized");
        }

        private static IEnumerable<OracleDataTypeToken> GetOracleDataTypeTokens()
        {
            // Longer names come before their shorter prefixes so they win. NCHAR VARYING(20) maps
            // to String before the NCHAR token can make it StringFixedLength, and LONG RAW maps to
            // Binary before LONG maps it to String. Matching is case-sensitive, so lower-case type
            // names find no token.
            yield return new OracleDataTypeToken(DbType.String, x => x.StartsWith("NATIONAL CHARACTER VARYING"));
            yield return new OracleDataTypeToken(DbType.String, x => x.StartsWith("NATIONAL CHAR VARYING"));
            yield return new OracleDataTypeToken(DbType.String, x => x.StartsWith("NCHAR VARYING"));
            yield return new OracleDataTypeToken(DbType.String, x => x.StartsWith("NVARCHAR2"));
            yield return new OracleDataTypeToken(DbType.String, x => x.StartsWith("CHARACTER VARYING"));
            yield return new OracleDataTypeToken(DbType.String, x => x.StartsWith("CHAR VARYING"));
            yield return new OracleDataTypeToken(DbType.String, x => x.StartsWith("VARCHAR"));
            yield return new OracleDataTypeToken(DbType.String, x => x.StartsWith("VARCHAR2"));
            yield return new OracleDataTypeToken(DbType.Binary, x => x.StartsWith("LONG RAW"));
            yield return new OracleDataTypeToken(DbType.String, x => x.StartsWith("LONG"));
            yield return new OracleDataTypeToken(DbType.StringFixedLength, x => x.StartsWith("NATIONAL CHARACTER"));
            yield return new OracleDataTypeToken(DbType.StringFixedLength, x => x.StartsWith("NATIONAL CHAR"));
            yield return new OracleDataTypeToken(DbType.StringFixedLength, x => x.StartsWith("NCHAR"));
            yield return new OracleDataTypeToken(DbType.StringFixedLength, x => x.StartsWith("CHAR"));
            yield return new OracleDataTypeToken(DbType.Int64, x => x.StartsWith("INTERVAL YEAR"));
            yield return new OracleDataTypeToken(DbType.Time, x => x.StartsWith("INTERVAL DAY"));
            yield return new OracleDataTypeToken(DbType.Decimal, x => x.StartsWith("DOUBLE PRECISION"));
            yield return new OracleDataTypeToken(DbType.Decimal, x => x.StartsWith("REAL"));
            yield return new OracleDataTypeToken(DbType.Decimal, x => x.StartsWith("DECIMAL"));
            yield return new OracleDataTypeToken(DbType.Decimal, x => x.StartsWith("DEC"));
            yield return new OracleDataTypeToken(DbType.Decimal, x => x.StartsWith("NUMBER"));
            yield return new OracleDataTypeToken(DbType.Decimal, x => x.StartsWith("INTEGER"));
            yield return new OracleDataTypeToken(DbType.Decimal, x => x.StartsWith("SMALLINT"));
            yield return new OracleDataTypeToken(DbType.Decimal, x => x.StartsWith("INT"));
            yield return new OracleDataTypeToken(DbType.DateTime, x => x.StartsWith("TIMESTAMP"));
            yield return new OracleDataTypeToken(DbType.Date, x => x.StartsWith("DATE"));
            yield return new OracleDataTypeToken(DbType.Single, x => x.StartsWith("BINARY_FLOAT"));
            yield return new OracleDataTypeToken(DbType.Double, x => x.StartsWith("FLOAT"));
            yield return new OracleDataTypeToken(DbType.Double, x => x.StartsWith("BINARY_DOUBLE"));
            yield return new OracleDataTypeToken(DbType.Object, x => x.StartsWith("BFILE"));
            yield return new OracleDataTypeToken(DbType.Object, x => x.StartsWith("BLOB"));
            yield return new OracleDataTypeToken(DbType.Object, x => x.StartsWith("ROWID"));
            yield return new OracleDataTypeToken(DbType.Object, x => x.StartsWith("UROWID"));
            yield return new OracleDataTypeToken(DbType.Object, x => x.StartsWith("CLOB"));
            yield return new OracleDataTypeToken(DbType.Binary, x => x.StartsWith("RAW"));
        }

        /// <summary>
        /// Pairs a DbType with the prefix test that selects it.
        /// </summary>
        private class OracleDataTypeToken
        {
            public OracleDataTypeToken(DbType dataType, Predicate<string> predicate)
            {
                DataType = dataType;
                Predicate = predicate;
            }

            public DbType DataType { get; set; }

            public Predicate<string> Predicate { get; set; }

            public bool Match(string value)
            {
                return this.Predicate(value);
            }
        }
    }
}
