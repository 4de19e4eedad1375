/*
 * Expands and contracts DDEX object identifiers for two type names, matched case-insensitively. An
 * empty OracleConnection identifier becomes a fixed one-element identifier. A two-part
 * PackageMethod identifier becomes five parts: the package, type and method restrictions that
 * OracleProviderPackageMethodMappedConverter derives from the second part, followed by the two
 * original parts. ContractIdentifier undoes that expansion by keeping the last two parts; every
 * other case falls through unchanged or goes to the base class.
 */
using System;
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderObjectIdentifierResolver : DataObjectIdentifierResolver
    {
        public OracleProviderObjectIdentifierResolver()
        {
        }

        public override object[] ExpandIdentifier(string typeName, object[] partialIdentifier)
        {
            if ((partialIdentifier.Length == 0) && String.Compare(typeName, "OracleConnection", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return s_vConnectionFullIdentifier;
            }
            else if (String.Compare(typeName, "PackageMethod", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                if (partialIdentifier.Length == 2)
                {
                    string packageName = (string)partialIdentifier[1];
                    OracleProviderPackageMethodMappedConverter converter = new OracleProviderPackageMethodMappedConverter();
                    object[] values = new object[] { packageName };
                    string package = converter.ConvertToUnderlyingRestriction("StoredProcedure", 0, values) as string;
                    // If either marker string comes back, expansion is abandoned and the partial
                    // identifier is returned as given.
                    if ((package == null) || (!package.Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_")))
                    {
                        // The index-1 restriction is unboxed to uint, so the converter must return
                        // a boxed uint there.
                        uint type = (uint)converter.ConvertToUnderlyingRestriction("StoredProcedure", 1, values);
                        string method = converter.ConvertToUnderlyingRestriction("StoredProcedure", 2, values) as string;
                        if ((method == null) || (!method.Equals("_DDEX_PROVIDER_DUMMY_METHOD_")))
                        {
                            return new object[] { package, type, method, partialIdentifier[0], partialIdentifier[1] };
                        }
                    }
                }
            }

            return partialIdentifier;
        }

        public override object[] ContractIdentifier(string typeName, object[] fullIdentifier)
        {
            if (String.Compare(typeName, "PackageMethod", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                if (fullIdentifier.Length == 5)
                {
                    // Elements 3 and 4 are the two original parts appended by ExpandIdentifier, so
                    // this restores the partial identifier.
                    return new object[] { fullIdentifier[3], fullIdentifier[4] };
                }
            }

            return base.ContractIdentifier(typeName, fullIdentifier);
        }

        /// <summary>
        /// The same array instance is returned for every empty OracleConnection request.
        /// </summary>
        private static object[] s_vConnectionFullIdentifier = new object[] { (int)0 };
    }// end of OracleProviderObjectIdentifierResolver class
}
