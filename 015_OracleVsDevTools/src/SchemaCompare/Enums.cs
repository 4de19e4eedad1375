using System;
using System.ComponentModel;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.SchemaCompare
{
    // operand container types
    public enum OracleScObjectContainerType
    {
        /// <summary>
        /// A Field holds a single sub-object, a Collection holds many of one type, and an Aggregate
        /// groups containers.
        /// </summary>
        Field,
        Collection,
        Model,
        Aggregate
    }

    // categories of difference type ranges
    public enum OracleScObjectDifferenceType
    {
        Object,
        Value,
        Field,
        Collection,
        Aggregate
    }

    // properties' setters / getters access comparers inside IOracleScObject
    // are divided into subgroups 
    public enum OracleScObjectStructuralType
    {
        Simple,
        Composite
    }

    // types of comparition algorithms' operation with regards
    // to IOracleScObject interface
    internal enum OracleScComparerType
    {
        Default,
        String
    }

    // trigger event types
    internal enum EventType
    {
        DML,
        DDL,
        DATABASE,
        INVALID
    }

    /// <summary>
    /// A utility enum for the column number of schema comparison output pane
    /// </summary>
    public enum OracleScComparisonDirectionDisplay
    {
        SourceToTarget,
        TargetToSource
    }

    /// <summary>
    /// Comparison algorithms' and related artifacts' return type
    /// composite consisting of binary flags :
    /// (inclusive:unknown)
    /// (1) difference type flow
    /// (2) difference type propagation flag
    /// </summary>
    [Flags]
    [TypeConverterAttribute( typeof( OracleEnumTypeConverter ) )]
    public enum OracleScDifferenceType : uint
    {
        /// <summary>
        /// Each flag has its own bit, so results can be OR-combined, for example Different |
        /// RightOperandMissing gives 8 | 32 = 40.
        /// </summary>
        [OracleDisplayNameAttribute( "Unknown" )]
        Unknown = ( 1 << 0 ),
        [OracleDisplayNameAttribute( "Not compared" )]
        NotCompared = ( 1 << 1 ),
        [OracleDisplayNameAttribute( "Identical" )]
        Identical = ( 1 << 2 ),
        [OracleDisplayNameAttribute( "Different" )]
        Different = ( 1 << 3 ),
        /// <summary>
        /// "Left" maps to the source and "Right" to the target in the UI text.
        /// </summary>
        [OracleDisplayNameAttribute( "Source object missing" )]
        LeftOperandMissing = ( 1 << 4 ),
        [OracleDisplayNameAttribute( "Target object missing" )]
        RightOperandMissing = ( 1 << 5 ),
    }

    /// <summary>
    /// Unknown, DontPropagate and Propagate are separate bits, and the absence of all three is 0.
    /// </summary>
    [Flags]
    [TypeConverterAttribute( typeof( OracleEnumTypeConverter ) )]
    public enum OracleScDifferencePropagationType : uint
    {
        [OracleDisplayNameAttribute( "Unknown" )]
        Unknown = ( 1 << 0 ),
        [OracleDisplayNameAttribute( "Don't propagate" )]
        DontPropagate = ( 1 << 1 ),
        [OracleDisplayNameAttribute( "Propagate" )]
        Propagate = ( 1 << 2 ),
    }

}
