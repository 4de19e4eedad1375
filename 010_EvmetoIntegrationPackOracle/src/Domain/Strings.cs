/*
 * String helpers for building Oracle SQL: bind parameter names, qualified and quoted object names,
 * and splitting a schema.object name into its parts. All formatting uses the invariant culture.
 */
using Evmeto.IntegrationPack.Oracle.Extensions;
using System;
using System.Globalization;
using System.Linq;

namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public static class Strings
    {
        public static string GetParameterName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Name cannot be NULL or empty");
            }
            // Oracle bind variables take a colon prefix, so EMP_ID becomes :EMP_ID.
            return string.Format(CultureInfo.InvariantCulture, ":{0}", name);
        }

        public static string RemoveLeadingAmpersand(string value)
        {
            // Trims any run of leading '@' characters, so @@Id becomes Id. A null value throws
            // NullReferenceException.
            return value.TrimStart('@');
        }

        public static string GetParameterName(int index)
        {
            // Builds positional names, so index 3 gives :P3.
            return string.Format(CultureInfo.InvariantCulture, ":P{0}", index);
        }

        public static string GetQualifiedName(string schema, string name)
        {
            return FormatInvariant("{0}.{1}", schema, name);
        }

        public static string GetSafeTableName(string name)
        {
            // Empty parts are dropped, so "HR..EMP" and "HR.EMP" give the same result. Each part
            // then goes through EncloseInDoubleQuotes and is rejoined with dots.
            var items = name.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(".", items.Select(x => x.EncloseInDoubleQuotes()).ToArray());
        }

        public static string GetSchemaName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("You must provided a non-empty name argument.");
            }

            const int TargetLength = 2;   // e.g. {schema}.{table}
            var value = name.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            // Only a two-part name has a schema, so "EMP" and "A.B.C" both return an empty string.
            return (value.Length != TargetLength) ? string.Empty : value[0];
        }

        public static string GetObjectName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("You must provided a non-empty name argument.");
            }

            const int ObjectName = 1;      // e.g. {schema}.{table}
            var value = name.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            // Mirrors GetSchemaName: a name that does not have exactly two parts comes back whole.
            // For example, "HR.EMP" gives "EMP" and "EMP" gives "EMP".
            return (value.Length != 2) ? name : value[ObjectName];
        }

        public static string FormatInvariant(string format, params object[] arguments)
        {
            return string.Format(CultureInfo.InvariantCulture, format, arguments);
        }
    }
}
