// Single-object fields and object collections of the schema compare model, after the pattern of
// OracleScRelIOTOverFlowSegmentField.
namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// Each field class below only ties an OracleScObjectField over one model type to the
  /// OracleScObjectType it reports in FieldType. The generic base supplies everything else.
  /// </summary>
  internal class OracleScCodeObjectSourceField : OracleScObjectField<OracleScCodeObjectSource>
  {
    public override OracleScObjectType FieldType
    {
      get { return OracleScObjectType.CodeObjectSource; }
    }
  }

  /// <summary>
  /// FieldType is fixed for the class and is not read from the object the field holds.
  /// </summary>
  internal class OracleScRelTableStoragePropertiesField : OracleScObjectField<OracleScRelTableStorageProperties>
  {
    public override OracleScObjectType FieldType
    {
      get { return OracleScObjectType.RelTableStorageProperties; }
    }
  }

  internal class OracleScXMLTableStoragePropertyField : OracleScObjectField<OracleScXMLTableStorageProperties>
  {
    public override OracleScObjectType FieldType
    {
      get { return OracleScObjectType.XMLTableStorageProperties; }
    }
  }

  internal class OracleScTableIndexStoragePropertiesField : OracleScObjectField<OracleScTableIndexStorageProperties>
  {
    public override OracleScObjectType FieldType
    {
      get { return OracleScObjectType.TableIndexStorageProperties; }
    }
  }

  /// <summary>
  /// Reports RelTableIOTStorageProperties, not an index-named type; the enum value returned here is
  /// what code reading FieldType sees.
  /// </summary>
  internal class OracleScRelIOTIndexStrgPropField : OracleScObjectField<OracleScRelIOTIndexStrgProp>
  {
    public override OracleScObjectType FieldType
    {
      get { return OracleScObjectType.RelTableIOTStorageProperties; }
    }
  }

  /// <summary>
  /// The overflow counterpart, reporting RelTableIOTOvfStorageProperties.
  /// </summary>
  internal class OracleScRelIOTOverFlowStrgPropField : OracleScObjectField<OracleScRelIOTOverFlowStrgProp>
  {
    public override OracleScObjectType FieldType
    {
      get { return OracleScObjectType.RelTableIOTOvfStorageProperties; }
    }
  }

  /// <summary>
  /// The XML table versions of the two IOT fields report the XMLTable enum values rather than the
  /// relational ones.
  /// </summary>
  internal class OracleScXMLIOTIndexStrgPropField : OracleScObjectField<OracleScXMLIOTIndexStrgProp>
  {
    public override OracleScObjectType FieldType
    {
      get { return OracleScObjectType.XMLTableIOTStorageProperties; }
    }
  }

  internal class OracleScXMLIOTOverFlowStrgPropField : OracleScObjectField<OracleScXMLIOTOverFlowStrgProp>
  {
    public override OracleScObjectType FieldType
    {
      get { return OracleScObjectType.XMLTableIOTOvfStorageProperties; }
    }
  }

  /// <summary>
  /// Reports the same ForeignKeyReferencedConstraint value that
  /// OracleScForeignKeyReferencedConstraintDbPopulator passes to its base constructor.
  /// </summary>
  internal class OracleScForeignKeyReferencedConstraintField : OracleScObjectField<OracleScForeignKeyReferencedConstraint>
  {
    public override OracleScObjectType FieldType
    {
      get { return OracleScObjectType.ForeignKeyReferencedConstraint; }
    }
  }

  /// <summary>
  /// A collection reports two values: CollectionType names the collection itself, and
  /// ElementObjectType gives the type of every element it holds.
  /// </summary>
  internal class OracleScProcedureArgumentCollection : OracleScObjectCollection<OracleScProcedureArgument>
  {
    public override OracleScObjectsCollectionType CollectionType
    {
      get { return OracleScObjectsCollectionType.ProcedureArguments; }
    }

    public override OracleScObjectType ElementObjectType
    {
      get { return OracleScObjectType.ProcedureArgument; }
    }
  }

  /// <summary>
  /// Elements report DbLink, the object type that GetWorkItemType maps to the DBLink work item
  /// kind.
  /// </summary>
  internal class OracleScDbLinkCollection : OracleScObjectCollection<OracleScDbLink>
  {
    public override OracleScObjectsCollectionType CollectionType
    {
      get { return OracleScObjectsCollectionType.DbLinks; }
    }

    public override OracleScObjectType ElementObjectType
    {
      get { return OracleScObjectType.DbLink; }
    }
  }

  /// <summary>
  /// The collection that OracleScObjectModel creates and parents; its elements have the Schema type
  /// that the schema populator is built with.
  /// </summary>
  internal class OracleScSchemaCollection : OracleScObjectCollection<OracleScSchema>
  {
    public override OracleScObjectsCollectionType CollectionType
    {
      get { return OracleScObjectsCollectionType.Schemas; }
    }

    public override OracleScObjectType ElementObjectType
    {
      get { return OracleScObjectType.Schema; }
    }
  }
}
