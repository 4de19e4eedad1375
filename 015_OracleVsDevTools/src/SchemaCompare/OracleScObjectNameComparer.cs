using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// OracleScObjectNameComparer class is an IEqualityComparer implementation.
    /// It is used to compare the difference of OracleScObjectName.
    /// </summary>
    internal class OracleScObjectNameComparer : IEqualityComparer<OracleScObjectName>
    {
        #region Private Fields
        private static OracleScObjectNameComparer s_vStaticInstance = null;

        #endregion

        #region Public Properties
        /// <summary>
        /// Get singleton instance
        /// </summary>
        public static OracleScObjectNameComparer StaticInstance
        {
            get 
            {
                // Lazy creation without a lock. Concurrent first calls may create more than one
                // instance, and since it has no state this is harmless.
                if (s_vStaticInstance == null)
                {
                    s_vStaticInstance =  new OracleScObjectNameComparer();
                }
                return (s_vStaticInstance);
            }
        }
        #endregion

        #region IEqualityComparer Members

        /// <summary>
        /// Judge if the given 2 objects are equal. This function
        /// called by the framework when Distinct is called on the QUERY
        /// </summary>
        /// <param name="x">The 1st object</param>
        /// <param name="y">The 2nd object</param>
        /// <returns>True if x is equal to y, false if not</returns>
        public bool Equals(OracleScObjectName x, OracleScObjectName y)
        {
            // Ordinal-like equality under the invariant culture; case is significant.
            return (String.Compare(x.Owner, y.Owner, StringComparison.InvariantCulture) == 0 &&
              String.Compare(x.ObjectName, y.ObjectName, StringComparison.InvariantCulture) == 0);
        }

        /// <summary>
        /// Get the hash code to an object. This function called by the framework when
        /// Distinct is called on the QUERY
        /// </summary>
        /// <param name="x">The object the hash code desired</param>
        /// <returns>Its hash code</returns>
        public int GetHashCode(OracleScObjectName x)
        {
            // A null Owner or ObjectName throws here. Equal names always give equal sums, as
            // Equals requires.
            return (x.Owner.GetHashCode() + x.ObjectName.GetHashCode());           
        }

        #endregion
    }
}
