/*
 * Decides whether two sets of connection properties describe the same connection by comparing
 * their identifiers.
 */
using System;
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderConnectionEquivalencyComparer : DataConnectionEquivalencyComparer
    {
        #region Construction

        public OracleProviderConnectionEquivalencyComparer() { }

        #endregion

        #region Override's behavior

        protected override bool AreEquivalent(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionProperties connectionProperties1, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionProperties connectionProperties2)
        {
            OracleProviderConnectionPropertiesAccessor lAccessor1 = connectionProperties1 as OracleProviderConnectionPropertiesAccessor;
            OracleProviderConnectionPropertiesAccessor lAccessor2 = connectionProperties2 as OracleProviderConnectionPropertiesAccessor;

            // Properties of any other type fail the as-casts and are treated as not equivalent,
            // even when both sides are of that same other type.
            if (lAccessor1 == null || lAccessor2 == null)
            {
                return false;
            }

            if (object.ReferenceEquals(lAccessor1, lAccessor2) == true)
            {
                return true;
            }
            else
            {
                // The comparison is culture-invariant and case-sensitive, so identifiers that
                // differ only in letter case count as different connections.
                return (String.Compare(lAccessor1.Identifier, lAccessor2.Identifier, StringComparison.InvariantCulture) == 0);
            }
        }
        #endregion
    }
}
