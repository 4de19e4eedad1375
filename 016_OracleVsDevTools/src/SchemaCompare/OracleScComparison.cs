/*
 * Result model and contracts for schema comparison. A difference node records its difference type,
 * kind, propagation choice, left and right operands, property descriptor and a list of child
 * differences, so a comparison builds a tree of nodes. The comparison algorithm returns one node
 * for each collection, field, aggregate container, property or whole object it compares, and a
 * processor hands back the root node from Process while offering progress reporting and
 * cancellation calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Oracle.VsDevTools.DDEX2;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// Each member is a single bit and none is 0, so default(OracleScDifferenceType) matches no named
  /// value. Members can be combined; for example Different | RightOperandMissing is 0x28.
  /// </summary>
  [Flags]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  public enum OracleScDifferenceType : uint
  {
    [OracleDisplayName("Unknown")]
    Unknown = 0x00000001,
    [OracleDisplayName("Not compared")]
    NotCompared = 0x00000002,
    [OracleDisplayName("Identical")]
    Identical = 0x00000004,
    [OracleDisplayName("Different")]
    Different = 0x00000008,
    /// <summary>
    /// The display names call the left operand the source and the right operand the target.
    /// </summary>
    [OracleDisplayName("Source object missing")]
    LeftOperandMissing = 0x00000010,
    [OracleDisplayName("Target object missing")]
    RightOperandMissing = 0x00000020,
  }

  /// <summary>
  /// Uses the same single-bit layout: Unknown is 1, DontPropagate 2 and Propagate 4. A value of 0
  /// matches none of them.
  /// </summary>
  [Flags]
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  public enum OracleScDifferencePropagationType : uint
  {
    [OracleDisplayName("Unknown")]
    Unknown = 0x00000001,
    [OracleDisplayName("Don't propagate")]
    DontPropagate = 0x00000002,
    [OracleDisplayName("Propagate")]
    Propagate = 0x00000004,
  }

  public enum OracleScObjectDifferenceType
  {
    Object = 0,
    Value,
    Field,
    Collection,
    Aggregate
  }

  public enum OracleScComparisonDirectionDisplay
  {
    SourceToTarget = 0,
    TargetToSource
  }

  internal interface IOracleScBaseDifference : IOracleScParentEntity, IOracleScChildEntity
  {
    OracleScDifferenceType Type
    {
      get;
      set;
    }

    OracleScObjectDifferenceType ObjectDifferenceType
    {
      get;
    }

    OracleScDifferencePropagationType Propagation
    {
      get;
      set;
    }

    IOracleScObject LeftOperand
    {
      get;
      set;
    }

    IOracleScObject RightOperand
    {
      get;
      set;
    }

    /// <summary>
    /// The property is settable, so a node's child list can be replaced as a whole as well as
    /// changed in place.
    /// </summary>
    System.Collections.Generic.List<IOracleScBaseDifference> Children
    {
      get;
      set;
    }

    IOracleScObjectGenericPropertyDescriptor PropertyDescriptor
    {
      get;
      set;
    }
  }

  /// <summary>
  /// Extends IComparer&lt;IOracleScObject&gt;, so an implementation provides both an ordering
  /// through Compare and a difference node through CompareProperty.
  /// </summary>
  internal interface IOracleScObjectValueComparer : IComparer<IOracleScObject>
  {
    #region Methods

    IOracleScBaseDifference CompareProperty(IOracleScObject leftOperand, IOracleScObject rightOperand);

    #endregion Methods
  }

  /// <summary>
  /// Process returns a single root difference. Progress is reported as a count of processed items
  /// plus an untyped userInfo object.
  /// </summary>
  internal interface IOracleScBasicProcessor
  {
    IOracleScBaseDifference Process();
    void NotifyProgressChanged(uint itemsProcessed, object userInfo);
    void RequestCancellation();
    void ClearCancellationRequest();
  }

  internal interface IOracleScComparisonAlgorithm
  {
    IOracleScBaseDifference CompareObjectsCollection(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScCollectionPropertyDescriptor collectionPopertyDescriptor, OracleScObjectEntityState state);
    IOracleScBaseDifference CompareObjectsField(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScFieldPropertyDescriptor fieldPopertyDescriptor, OracleScObjectEntityState state);
    IOracleScBaseDifference CompareObjectsAggregateContainer(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScAggregateContainerPropertyDescriptor aggregateContainerPopertyDescriptor, OracleScObjectEntityState state);
    IOracleScBaseDifference CompareObjectsProperty(IOracleScObject leftOperand, IOracleScObject rightOperand, IOracleScGenericObjectValuePropertyDescriptor valuePopertyDescriptor);
    IOracleScBaseDifference CompareObjects(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScObjectEntityState state);
  }
}
