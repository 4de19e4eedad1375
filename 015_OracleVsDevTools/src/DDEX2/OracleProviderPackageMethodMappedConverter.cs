/*
 * Turns restrictions on package methods into separate package, overload and method values. It
 * accepts identifiers written as "PKG#overload#METHOD", "PKG.METHOD" or "SCHEMA.PKG.METHOD", and
 * passes restrictions for any other mapped type through unchanged.
 */
using System;

using Oracle.VsDevTools.DDEX_Interface;

using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// The class to convert Provider specific packaged function objects to underlying values.
    /// </summary>
    internal class OracleProviderPackageMethodMappedConverter : DataMappedObjectConverter
    {
        public OracleProviderPackageMethodMappedConverter() : base() { }
        public OracleProviderPackageMethodMappedConverter(IVsDataConnection connection) : base(connection) { }

        protected override object ConvertToUnderlyingRestriction(string mappedTypeName, int substitutionValueIndex, object[] mappedRestrictions, object[] parameters)
        {
            // All five type names, compared case-insensitively, take the identifier from
            // restriction 0 whatever substitution index is requested.
            if ((string.Compare(mappedTypeName, "StoredProcedure", StringComparison.InvariantCultureIgnoreCase) == 0) ||
                (string.Compare(mappedTypeName, "StoredProcedureParameter", StringComparison.InvariantCultureIgnoreCase) == 0) ||
                (string.Compare(mappedTypeName, "ScalarFunction", StringComparison.InvariantCultureIgnoreCase) == 0) ||
                (string.Compare(mappedTypeName, "ScalarFunctionParameter", StringComparison.InvariantCultureIgnoreCase) == 0) ||
                (string.Compare(mappedTypeName, "StoredProcedureColumn", StringComparison.InvariantCultureIgnoreCase) == 0))
            {
                // The "as string" cast yields null for a non-string restriction, so that case also
                // returns null.
                string fullIdentifier = mappedRestrictions[0] as string;

                if (fullIdentifier == null)
                    return null;

                fullIdentifier = OracleProviderInterfaceObjectIdentifierUtilities.UnquoteIdentifierPart(fullIdentifier);

                if (fullIdentifier == null)
                    return null;

                string [] parts = fullIdentifier.Split(new char[] { '#' });

                // With fewer than three '#' parts, the code falls back to dots. For "PKG.FN" with
                // a cache entry of "2", parts becomes {"PKG","2","FN"}; with no cache entry the
                // overload stays "0".
                if (parts.Length < 3)
                {
                    string overload = "0";

                    string[] dotParts = fullIdentifier.Split(new char[] { '.' });

                    switch (dotParts.Length)
                    {
                        case 2:
                            if (OracleProviderUtilities.PkgMethodNameMappingCache.ContainsKey(fullIdentifier))
                            {
                                overload = OracleProviderUtilities.PkgMethodNameMappingCache[fullIdentifier];
                            }

                            parts = new string[] { dotParts[0], overload, dotParts[1] };
                            break;

                        // With three dot parts the schema part is dropped and the overload is
                        // always "0", because the cache is not consulted.
                        case 3:
                            parts = new string[] { dotParts[1], overload, dotParts[2] };
                            break;
                    }
                }

                // Any other dot count leaves fewer than three parts, so fixed placeholder values
                // are returned by index, and any other index gives null.
                if (parts.Length < 3)
                {
                    switch (substitutionValueIndex)
                    {
                        case 0:
                            return "_DDEX_PROVIDER_DUMMY_PACKAGE_";

                        case 1:
                            return (uint)0x0;

                        case 2:
                            return "_DDEX_PROVIDER_DUMMY_METHOD_";

                        default:
                            return null;
                    }
                }

                // Index 0 returns the package part and index 2 the method part. Index 3 rejoins
                // only the first three parts, so "PKG#2#FN#X" gives "PKG#2#FN".
                switch (substitutionValueIndex)
                {
                    case 1:
                        // uint.Parse throws on a part that is not a non-negative whole number, for
                        // example "PKG#x#FN".
                        return uint.Parse(parts[1]);

                    case 3:
                        return string.Format("{0}#{1}#{2}", parts[0], parts[1], parts[2]);

                    case 2:
                    default:
                        return parts[substitutionValueIndex];
                }
            }

            // For every other mapped type, the restriction at the requested index is returned
            // unchanged.
            return mappedRestrictions[substitutionValueIndex];
        }
    }
}
