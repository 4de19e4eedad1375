/*
 * Maps each schema object type and aggregate type to the populator that reads it from the database
 * during a comparison. Each populator is constructed with this builder, which is how it reaches
 * the shared OracleScDbProcessingContext. OracleScPackageMethodArgumentDbPopulator, for example,
 * reads PopulationContext for its connection, provider, database version and active schema.
 * PopulationContext is recomputed from the context's current operation on each read, so one
 * builder serves both the left and the right model. That works as long as the operation is set
 * before the populators run. The population algorithm is only passed on to the base class.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
  using System;

  /// <summary>
  /// Builder class that defines how to create various populators for the database collections reading scenario.
  /// </summary>
  internal class OracleScObjectDbPopulatorBuilder : OracleScObjectPopulatorBuilder
  {
    /// <summary>
    /// DB Comparison processing context.
    /// </summary>
    protected OracleScDbProcessingContext m_vProcessingContext;

    public OracleScDbProcessingContext ProcessingContext
    {
      get
      {
        return this.m_vProcessingContext;
      }
    }

    /// <summary>
    /// Not cached: it follows CurrentProcessingOperation. A populator reading it while the left
    /// model is being populated gets the left context, and during the right model it gets the right
    /// one.
    /// </summary>
    public OracleScDbPopulationProcessingContext PopulationContext
    {
      get
      {
        switch (this.m_vProcessingContext.CurrentProcessingOperation)
        {
          case OracleScProcessingOperation.PopulateLeftModel:
            return this.m_vProcessingContext.LeftModelPopulationContext;
          case OracleScProcessingOperation.PopulateRightModel:
            return this.m_vProcessingContext.RightModelPopulationContext;
          // Any other operation gives null, and callers such as RetrieveObjectsData use the result
          // immediately. Populators must therefore run only during one of the two populate
          // operations.
          default:
            return (OracleScDbPopulationProcessingContext) null;
        }
      }
    }

    /// <summary>
    /// Constructor: DB Comparison processing context and population algorithm is passed and initialized in the parent class.
    /// </summary>
    public OracleScObjectDbPopulatorBuilder(OracleScDbProcessingContext processingContext, IOracleScPopulationAlgorithm populationAlgorithm) : base(populationAlgorithm)
    {
      // Stored without a check; a null context makes the first PopulationContext read fail.
      this.m_vProcessingContext = processingContext;
    }

    /// <summary>
    /// Returns an object populator for the given object type
    /// </summary>
    public override OracleScObjectPopulator GetPopulator(OracleScObjectType objectType)
    {
      // A new populator is created on every call, with no caching, so no populator state carries
      // over between calls.
      switch (objectType)
      {
        case OracleScObjectType.Schema:
          return (OracleScObjectPopulator) new OracleScSchemaDbPopulator(this);
        case OracleScObjectType.RelationalTable:
          return (OracleScObjectPopulator) new OracleScRelationalTableDbPopulator(this);
        case OracleScObjectType.RelationalView:
          return (OracleScObjectPopulator) new OracleScRelationalViewDbPopulator(this);
        case OracleScObjectType.TableColumn:
          return (OracleScObjectPopulator) new OracleScTableColumnDbPopulator(this);
        case OracleScObjectType.ViewColumn:
          return (OracleScObjectPopulator) new OracleScViewColumnDbPopulator(this);
        case OracleScObjectType.Index:
          return (OracleScObjectPopulator) new OracleScIndexDbPopulator(this);
        case OracleScObjectType.IndexColumn:
          return (OracleScObjectPopulator) new OracleScIndexColumnDbPopulator(this);
        case OracleScObjectType.IndexExpression:
          return (OracleScObjectPopulator) new OracleScIndexExpressionDbPopulator(this);
        case OracleScObjectType.Procedure:
          return (OracleScObjectPopulator) new OracleScProcedureDbPopulator(this);
        case OracleScObjectType.ProcedureArgument:
          return (OracleScObjectPopulator) new OracleScProcedureArgumentDbPopulator(this);
        case OracleScObjectType.Function:
          return (OracleScObjectPopulator) new OracleScFunctionDbPopulator(this);
        case OracleScObjectType.FunctionArgument:
          return (OracleScObjectPopulator) new OracleScFunctionArgumentDbPopulator(this);
        case OracleScObjectType.Package:
          return (OracleScObjectPopulator) new OracleScPackageDbPopulator(this);
        case OracleScObjectType.PackageBody:
          return (OracleScObjectPopulator) new OracleScPackageBodyDbPopulator(this);
        case OracleScObjectType.PackageMethod:
          return (OracleScObjectPopulator) new OracleScPackageMethodDbPopulator(this);
        case OracleScObjectType.PackageMethodArgument:
          return (OracleScObjectPopulator) new OracleScPackageMethodArgumentDbPopulator(this);
        case OracleScObjectType.Sequence:
          return (OracleScObjectPopulator) new OracleScSequenceDbPopulator(this);
        case OracleScObjectType.Synonym:
          return (OracleScObjectPopulator) new OracleScSynonymDbPopulator(this);
        case OracleScObjectType.DbLink:
          return (OracleScObjectPopulator) new OracleScDbLinkDbPopulator(this);
        case OracleScObjectType.CodeObjectPlSqlSettings:
          return (OracleScObjectPopulator) new OracleScPlSqlSettingsDbPopulator(this);
        case OracleScObjectType.CodeObjectSource:
          return (OracleScObjectPopulator) new OracleScCodeObjectSourceDbPopulator(this);
        case OracleScObjectType.Constraint:
          return (OracleScObjectPopulator) new OracleScConstraintDbPopulator(this);
        case OracleScObjectType.ConstraintColumn:
          return (OracleScObjectPopulator) new OracleScConstraintColumnDbPopulator(this);
        case OracleScObjectType.TableTrigger:
          return (OracleScObjectPopulator) new OracleScTableTriggerDbPopulator(this);
        case OracleScObjectType.ViewTrigger:
          return (OracleScObjectPopulator) new OracleScViewTriggerDbPopulator(this);
        case OracleScObjectType.SchemaTrigger:
          return (OracleScObjectPopulator) new OracleScSchemaTriggerDbPopulator(this);
        case OracleScObjectType.DatabaseTrigger:
          return (OracleScObjectPopulator) new OracleScDatabaseTriggerDbPopulator(this);
        case OracleScObjectType.User:
          return (OracleScObjectPopulator) new OracleScUserDbPopulator(this);
        case OracleScObjectType.XMLTable:
          return (OracleScObjectPopulator) new OracleScXMLTableDbPopulator(this);
        case OracleScObjectType.XMLTableColumn:
          return (OracleScObjectPopulator) new OracleScXMLTableColumnDbPopulator(this);
        case OracleScObjectType.XMLView:
          return (OracleScObjectPopulator) new OracleScXMLViewDbPopulator(this);
        case OracleScObjectType.XMLViewColumn:
          return (OracleScObjectPopulator) new OracleScXMLViewColumnDbPopulator(this);
        case OracleScObjectType.Role:
          return (OracleScObjectPopulator) new OracleScRoleDbPopulator(this);
        case OracleScObjectType.IdentityColumn:
          return (OracleScObjectPopulator) new OracleScIdentityColumnDbPopulator(this);
        case OracleScObjectType.RelTableStorageProperties:
          return (OracleScObjectPopulator) new OracleScRelTableStoragePropertiesDbPopulator(this);
        case OracleScObjectType.XMLTableStorageProperties:
          return (OracleScObjectPopulator) new OracleScXMLTableStoragePropertiesDbPopulator(this);
        // The IOT storage cases use populators whose class names are shortened differently from
        // the enum names, e.g. RelTableIOTStorageProperties maps to
        // OracleScRelIOTIndexStrgPropDbPopulator.
        case OracleScObjectType.RelTableIOTStorageProperties:
          return (OracleScObjectPopulator) new OracleScRelIOTIndexStrgPropDbPopulator(this);
        case OracleScObjectType.RelTableIOTOvfStorageProperties:
          return (OracleScObjectPopulator) new OracleScRelIOTOverFlowStrgPropDbPopulator(this);
        case OracleScObjectType.XMLTableIOTStorageProperties:
          return (OracleScObjectPopulator) new OracleScXMLIOTIndexStrgPropDbPopulator(this);
        case OracleScObjectType.XMLTableIOTOvfStorageProperties:
          return (OracleScObjectPopulator) new OracleScXMLIOTOverFlowStrgPropDbPopulator(this);
        case OracleScObjectType.RelIOTMappingTable:
          return (OracleScObjectPopulator) new OracleScRelIOTMappingTableDbPopulator(this);
        case OracleScObjectType.XMLIOTMappingTable:
          return (OracleScObjectPopulator) new OracleScXMLIOTMappingTableDbPopulator(this);
        case OracleScObjectType.RelIOTOverFlowSegment:
          return (OracleScObjectPopulator) new OracleScRelIOTOverFlowSegmentDbPopulator(this);
        case OracleScObjectType.XMLIOTOverFlowSegment:
          return (OracleScObjectPopulator) new OracleScXMLIOTOverFlowSegmentDbPopulator(this);
        case OracleScObjectType.TableIndexStorageProperties:
          return (OracleScObjectPopulator) new OracleScTableIndexStoragePropertiesDbPopulator(this);
        // BitMapJoinIdxColumn maps to a populator named for join conditions, and
        // ForeignKeyReferenceConstraintColumn maps to the "Referenced" column populator; search by
        // case label, not by class name.
        case OracleScObjectType.BitMapJoinIdxColumn:
          return (OracleScObjectPopulator) new OracleScBMapJoinIdxConditionDbPopulator(this);
        case OracleScObjectType.ForeignKeyReferencedConstraint:
          return (OracleScObjectPopulator) new OracleScForeignKeyReferencedConstraintDbPopulator(this);
        case OracleScObjectType.ForeignKeyReferenceConstraintColumn:
          return (OracleScObjectPopulator) new OracleScForeignKeyReferencedConstraintColumnDbPopulator(this);
        // Object types with no case here, such as PrimaryKeyConstraint and RefColumnConstraint,
        // end up at this throw; any new type read from the database needs its own case.
        default:
          throw new ArgumentException("Unsupported object type.");
      }
    }

    /// <summary>
    /// Returns an aggregate container populator for the given aggregate container type.
    /// </summary>
    public override OracleScAggregateContainerPopulator GetAggregateContainerPopulator(OracleScAggregateType aggregateContainerType)
    {
      // Only Triggers, Indexes and TableConstraints have dedicated populators. Every other
      // aggregate type falls back to the generic populator, which is given the type value, so
      // unlike GetPopulator this switch has no failing branch.
      switch (aggregateContainerType)
      {
        case OracleScAggregateType.Triggers:
          return (OracleScAggregateContainerPopulator) new OracleScTriggersAggregateContainerDbPopulator(this);
        case OracleScAggregateType.Indexes:
          return (OracleScAggregateContainerPopulator) new OracleScIndexesAggregateContainerDbPopulator(this);
        case OracleScAggregateType.TableConstraints:
          return (OracleScAggregateContainerPopulator) new OracleScTableConstraintsAggregateContainerDbPopulator(this);
        default:
          return (OracleScAggregateContainerPopulator) new OracleScAggregateContainerDbPopulator(aggregateContainerType, this);
      }
    }
  }
}
