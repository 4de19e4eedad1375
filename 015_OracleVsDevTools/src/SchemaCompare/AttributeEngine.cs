using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// An attribute used by the comparison engine
    /// </summary>
    class OracleScAttribute : Attribute
    {
    }

    /// <summary>
    /// An attribute used by the comparison engine that specifies that a property
    /// is to be considered when comparing two schema objects
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    class OracleScComparablePropertyAttribute : OracleScAttribute
    {
        //
        // make this attribute a singleton
        //
#region Class members
        public static OracleScComparablePropertyAttribute ComparableProperty = new OracleScComparablePropertyAttribute(); 
#endregion
    }

    /// <summary>
    /// An attribute used by the comparison engine that specifies that a property
    /// is an identifing property of an object
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    class OracleScIdentifierPropertyAttribute : OracleScAttribute
    {
#region Instance members
        /// <summary>
        /// <see cref="P:PropertyComparer"/>
        /// </summary>
        IComparer<object> m_vComparer;

        /// <summary>
        /// <see cref="P:ComparerType"/>
        /// </summary>
        OracleScComparerType m_vComparerType;
#endregion

#region .ctor
        /// <summary>
        /// Creates a new instance of this attribute
        /// </summary>
        /// <param name="comparerType">The type of comparison that specifies whether
        /// the property should be compared using a custom comparer or the default comparer in the engine</param>
        public OracleScIdentifierPropertyAttribute(OracleScComparerType comparerType)
        {
            // Only the comparer type is stored here. The comparer object itself is resolved the
            // first time PropertyComparer is read.
            m_vComparerType = comparerType;
        }

        /// <summary>
        /// Creates a new instance of this attribute
        /// </summary>
        public OracleScIdentifierPropertyAttribute()
        {
        } 
#endregion

#region Properties
        /// <summary>
        /// Returns a comparer that can be used for the identifier property
        /// </summary>
        public IComparer<object> PropertyComparer
        {
            get
            {
                // The comparer is resolved lazily and cached, so a later change to the static
                // comparer fields does not affect an attribute that has already resolved one.
                if (m_vComparer == null)
                {
                    switch (m_vComparerType)
                    {
                        // Only the String comparer type gets a working comparer.
                        case OracleScComparerType.String:
                            m_vComparer = OracleScPropertyComparers.s_vStringComparer;
                            break;
                        // Every other comparer type, including the parameterless constructor's
                        // default enum value, gets the comparer that always throws. Identifier
                        // properties marked this way must be compared by some other means.
                        default:
                            m_vComparer = OracleScPropertyComparers.s_vDefaultComparer;
                            break;
                    }
                }

                return m_vComparer;
            }
        } 
#endregion

        //
        // make this attribute a singleton
        //
#region Static members
        public static OracleScIdentifierPropertyAttribute IdentifierProperty = new OracleScIdentifierPropertyAttribute(); 
        #endregion
    }

#region Property comparers
    /// <summary>
    /// An implementation of <see cref="T:System.Collections.Generic.IComparer`1"/> that throws an exception
    /// because it represents a default comparer for a type
    /// </summary>
    public class OracleScIdentifierPropertyDefaultComparer : System.Collections.Generic.IComparer<Object>
    {
        /// <summary>
        /// Stub comparer - will always throw an exception
        /// </summary>
        /// <param name="x"><see cref="T:System.Collections.Generic.IComparer`1"/></param>
        /// <param name="y"><see cref="T:System.Collections.Generic.IComparer`1"/></param>
        /// <returns><see cref="T:System.Collections.Generic.IComparer`1"/></returns>
        public int Compare(object x, object y)
        {
            // The throw is intentional. It makes any attempt to order a property that has no
            // defined comparison fail loudly instead of returning a misleading result.
            throw new System.Exception("Comparison is not defined for this property");
        }
    }

    /// <summary>
    /// An implementation of <see cref="T:System.Collections.Generic.IComparer`1"/> that implements string comparison
    /// </summary>
    public class OracleScIdentifierPropertyStringComparer : System.Collections.Generic.IComparer<Object>
    {
        /// <summary>
        /// Performs case-sensitive, culture-sensitive comparison for the object.
        /// <see cref="M:System.String.Compare"/>
        /// </summary>
        /// <param name="x"><see cref="T:System.Collections.Generic.IComparer`1"/></param>
        /// <param name="y"><see cref="T:System.Collections.Generic.IComparer`1"/></param>
        /// <returns><see cref="T:System.Collections.Generic.IComparer`1"/></returns>
        public int Compare(object x, object y)
        {
            // Values that are not strings become null through the "as" cast, and null sorts before
            // any string. For example, comparing 5 with "a" gives a negative result, and comparing
            // 5 with 7 gives 0.
            return String.Compare(x as String, y as String);
        }
    }

    /// <summary>
    /// A static class acting as a singleton store for property comparers
    /// </summary>
    public static class OracleScPropertyComparers
    {
        /// <summary>
        /// <see cref="OracleScIdentifierPropertyDefaultComparer"/>
        /// </summary>
        public static System.Collections.Generic.IComparer<object> s_vDefaultComparer = new OracleScIdentifierPropertyDefaultComparer();

        /// <summary>
        /// <see cref="OracleScIdentifierPropertyStringComparer"/>
        /// </summary>
        public static OracleScIdentifierPropertyStringComparer s_vStringComparer = new OracleScIdentifierPropertyStringComparer();
    }
#endregion
}
