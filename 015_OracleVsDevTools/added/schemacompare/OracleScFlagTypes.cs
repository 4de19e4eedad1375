using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    // Flag and order types that the SchemaCompare files name. Their values are
    // worked out from how the descriptors use them: the property flags are the bits of
    // OracleScPropertyDescriptorFlags (Comparable 1, AlwaysComparable 2, DefaultComparable 4,
    // Identifier 8, ParentIdentifier 16, DontPropagate 32), the category state is 4 (compared by
    // default) as on the other categories, and the orders follow the descending priorities of the
    // sibling descriptors.

    /// <summary>
    /// Descriptor flags of the schema trigger properties, the same values the table, view and
    /// database triggers give the same properties.
    /// </summary>
    [Flags]
    public enum UpdateCellFlags : uint
    {
        NoCellFlags = 0,
        NoReturnInEditModeCellFlags = 1,     // Comparable
        NoEnterInEditMoadCellFlags = 3,      // Comparable | AlwaysComparable
        Hscroll = 4,                         // category compared by default
        NoEscapeInEditModeCellFlags = 5,     // Comparable | DefaultComparable
        AllowInplaceEditCellFlags = 11,      // Comparable | AlwaysComparable | Identifier
        NoNavigationCellFlags = 33           // Comparable | DontPropagate
    }

    /// <summary>
    /// Flags of the bitmap join index condition properties and category.
    /// </summary>
    [Flags]
    public enum OracleStateFlags : uint
    {
        STATE_NON_EDITABLE = 1,              // Comparable
        STATE_USER_INFORMABLE = 2,           // AlwaysComparable
        STATE_DDL_FEATURE_SUPPORTED = 5      // Comparable | DefaultComparable
    }

    /// <summary>
    /// The state flags of a descriptor sit in the bits above the property flags.
    /// </summary>
    internal static class OracleScProperyDescriptorFlagBits
    {
        public const int FlagBitsShiftCount = 16;
    }

    /// <summary>
    /// Display order of the storage properties (higher comes first).
    /// </summary>
    public enum OracleScPropertyDescriptorGenericOrder
    {
        Owner = 11000,
        Name = 10900,
        TablespaceName = 10800,
        PercentageFree = 10700,
        InitialTrans = 10600,
        MaxTrans = 10500,
        InitialExtent = 10400,
        NextExtent = 10300,
        MinExtents = 10200,
        MaxExtents = 10100,
        PercentIncrease = 10000,
        FreeLists = 9900,
        FreelistGroups = 9800,
        Logging = 9700,
        Partitioned = 9600,
        Compresiion = 9500,
        PercentUsed = 9400,
        CompressFor = 9300,
        Nested = 9200,
        Cluster = 9100
    }

    /// <summary>
    /// Order of the members of an aggregate container, as the constraints container gives them.
    /// </summary>
    public enum OracleScPropertyDescriptorPriority
    {
        EntityNumberOfItems = 7000,
        CollectionOfPlsqlUnits = 5000,
        CollectionOfOtherObjects = 4900
    }
}
