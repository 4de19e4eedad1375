/*
 * Lists the element kinds; each parsed element class passes one of these to its base constructor
 * as its tag.
 */
using System.Data.Entity.Core.Metadata.Edm;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Types of parts of EDMX
    /// </summary>
    internal enum OracleEFElementType
    {
        /// <summary>
        /// Later members number upward from this zero implicitly, so inserting one renumbers every
        /// member after it.
        /// </summary>
        EntityStore = 0,
        EntityContainer,
        EntitySet,
        EntityType,
        AssociationSet,
        AssociationSetEnd,
        Association,
        AssociationEnd,
        OnDelete,
        ReferentialConstraint,
        Principal,
        Dependent,
        Key,
        Property,
        PropertyRef
    }
}
