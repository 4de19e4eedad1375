/*
 * Treats two data connections as equivalent only when both carry Oracle connection property
 * accessors whose Identifier strings match under an invariant-culture, case-sensitive comparison.
 */
namespace Oracle.VsDevTools.DDEX2
{
    using System;
    using Microsoft.VisualStudio.Data.Framework;
    using Microsoft.VisualStudio.Data.Services;
    using Microsoft.VisualStudio.Data.Services.SupportEntities;

    /// <summary>
    /// OracleProviderConnectionEquivalencyComparer class
    /// </summary>
    internal class OracleProviderConnectionEquivalencyComparer : DataConnectionEquivalencyComparer
    {
        /// <summary>
        /// 	Standard constructor.
        /// </summary>
        public OracleProviderConnectionEquivalencyComparer()
            : base()
        {
        }

        /// <summary>
        /// Compare if two connection properties are equal
        /// </summary>
        protected override bool AreEquivalent(IVsDataConnectionProperties connectionProperties1, IVsDataConnectionProperties connectionProperties2)
        {
            OracleProviderConnectionPropertiesAccessor oraclePropertiesAccessor =
                connectionProperties1 as OracleProviderConnectionPropertiesAccessor;
            OracleProviderConnectionPropertiesAccessor other =
                connectionProperties2 as OracleProviderConnectionPropertiesAccessor;

            // A null argument, or properties of any other accessor type, makes the pair
            // non-equivalent, so a connection from another provider never matches an Oracle one.
            if ((oraclePropertiesAccessor == null) || (other == null))
            {
                return false;
            }

            // The same instance on both sides returns true without reading Identifier.
            if (object.ReferenceEquals(oraclePropertiesAccessor, other))
            {
                return true;
            }

            // Compare returns 0 only for equal strings; for example "a" against "A" gives a
            // non-zero result under the invariant culture, so identifiers that differ only in case
            // are not equivalent.
            return String.Compare(oraclePropertiesAccessor.Identifier, other.Identifier,
                StringComparison.InvariantCulture) == 0;
        }

    }
}
