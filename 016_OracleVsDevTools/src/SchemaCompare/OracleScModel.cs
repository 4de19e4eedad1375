/*
 * Container contracts for the schema-compare object model, built up in layers. Every container is
 * named, takes part in parent and child links and reports its ContainerType. The generic layer
 * adds TypedData; a field adds a single IOracleScObject, and a collection holds a sequence of
 * objects with hooks that run before and after comparison. Aggregate containers expose property
 * descriptors under an OracleScAggregateType, whose display names match the string constants
 * below.
 */
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interfaces;
using Oracle.VsDevTools.DDEX2;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.SchemaCompare
{
  internal interface IOracleScGenericObjectContainer : IOracleScNamedEntity, IOracleScParentEntity, IOracleScChildEntity
  {
    OracleScObjectContainerType ContainerType { get; }
  }

  internal interface IOracleScObjectContainer<T> : IOracleScGenericObjectContainer, 
                                             IOracleScNamedEntity,
                                             IOracleScParentEntity,
                                             IOracleScChildEntity
  {
    T TypedData { get; set; }
  }

  /// <summary>
  /// T is constrained to IOracleScObject, so TypedData and the untyped Data can both hold the same
  /// object.
  /// </summary>
  internal interface IOracleScObjectField<T> : IOracleScObjectContainer<T>
      where T : IOracleScObject
  {
    OracleScObjectType FieldType { get; }
    IOracleScObject Data { get; set; }
  }

  internal interface IOracleScObjectsCollection : IOracleScObjectContainer<IEnumerable<IOracleScObject>>
  {
    OracleScObjectsCollectionType CollectionType { get; }
    OracleScObjectType ElementObjectType { get; }
    /// <summary>
    /// Both hooks take an untyped context object; the interface does not fix its type.
    /// </summary>
    void PerformPreComparisonStep(object context);
    void PerformPostComparisonStep(object context);
  }

  internal interface IOracleScTypedObjectsCollection<T> : IOracleScObjectsCollection
  {
    IEnumerable<T> TypedCollectionData { get; set; }
  }

  internal interface IOracleScAggregateContainer : IOracleScGenericObjectContainer, 
                                                   IOracleScPropertyDescriptorsAccessor
  {
    OracleScAggregateType AggregateType { get; }
  }

  internal interface IOracleScConstraintsAggregateContainerParent
  {
    OracleScConstraintsAggregateContainer Constraints { get; }
  }


  /// <summary>
  /// None is 0. The display names equal the constants in OracleScAggregateContainerStrings one for
  /// one, including "Table Constraints" with its space.
  /// </summary>
  [TypeConverter(typeof(OracleEnumTypeConverter))]
  public enum OracleScAggregateType
  {
    [OracleDisplayName("None")]
    None = 0,
    [OracleDisplayName("Tables")]
    Tables,
    [OracleDisplayName("Views")]
    Views,
    [OracleDisplayName("Triggers")]
    Triggers,
    [OracleDisplayName("Indexes")]
    Indexes,
    [OracleDisplayName("Table Constraints")]
    TableConstraints,
  };

  public static class OracleScAggregateContainerStrings
  {
    public const string c_sNone = "None";
    public const string c_sTables = "Tables";
    public const string c_sViews = "Views";
    public const string c_sTriggers = "Triggers";
    public const string c_sIndexes = "Indexes";
    public const string c_sTableConstraints = "Table Constraints";
  }


}
