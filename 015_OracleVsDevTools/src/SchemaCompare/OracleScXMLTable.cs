/*
 * Describes an XML table for schema comparison: its string attributes, its column collection and
 * its field objects for storage and index-organized settings. A static constructor builds one
 * shared, read-only list of property descriptors, each pairing a display name and descriptor kind
 * with a getter and a setter delegate that take the table instance as an argument. Because those
 * delegates receive the object rather than capturing it, the same list serves every
 * OracleScXMLTable, and GetPropertyDescriptorsEnumerator hands its filtering to that shared
 * collection. Initialize must be called on a new table to place mapping-table and overflow-segment
 * objects, both flagged "N", into their fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
  //XMLTable table structure

  internal class OracleScXMLTable : OracleScTable
  {
    /// <summary>
    /// Builds the property descriptors shared by all instances of the <see cref="OracleScXMLTable"/> class.
    /// </summary>
    #region PropertyDescriptorCategories
    static OracleScXMLTable()
    {
      // The static constructor runs once, before the first use of the type, so this collection is
      // built a single time and then shared by every instance through
      // s_vPropertyDescriptorCollections.
      s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

      // Every descriptor added below is assigned to this category, so all of them are grouped
      // under the single "Basic" heading.
      OracleScPropertyDescriptorCategory vBasicCat = new 
        OracleScPropertyDescriptorCategory(
            "Basic", OracleScPropertyDescriptorCategoryKind.XMLTableBasic);
      vBasicCat.StateFlags = 4u;

      OracleScPropertyDescriptorCategory vStorageCat = new OracleScPropertyDescriptorCategory(
          "Storage", OracleScPropertyDescriptorCategoryKind.RelationalTableStorage);
      vStorageCat.StateFlags = 0u;            

      // Descriptors are collected in a mutable list first and only wrapped as read-only once the
      // list is complete, at the end of the constructor.
      List<IOracleScObjectGenericPropertyDescriptor> vAllPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

      // Each value descriptor takes a display name, a descriptor kind, a getter, a setter, a
      // default of String.Empty, two flag values, a string comparer and an integer; across the
      // string descriptors that last integer steps down from 11000 to 10250 in list order.
      IOracleScObjectGenericPropertyDescriptor vPropDescriptor 
        = new OracleScObjectValuePropertyDescriptor<string>(
            "Owner", OracleScPropertyDescriptorKind.XMLTableOwner   
          , delegate(IOracleScObject vMe)
            {
              // The delegate receives the object being inspected and casts it with as; passing any
              // object that is not an OracleScXMLTable yields null here and the member access
              // throws a NullReferenceException.
              return ((vMe as OracleScXMLTable).Owner);
            } 
          , delegate(IOracleScObject vMe, string vNewValue)
            {
              (vMe as OracleScXMLTable).Owner = vNewValue;
            }
          , String.Empty
          , 16u      
          , 0u 
          , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
          , 11000
         );
      // The category has to be set before the descriptor is added, because the list is frozen at
      // the end and no later step revisits the descriptors.
      vPropDescriptor.Category = vBasicCat;
      vAllPropertyDescriptors.Add(vPropDescriptor);

      vPropDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
            "Name", OracleScPropertyDescriptorKind.XMLTableName
          , delegate(IOracleScObject vMe)
            {
              return ((vMe as OracleScXMLTable).Name);
            }
          , delegate(IOracleScObject vMe, string vNewValue)
            {
              (vMe as OracleScXMLTable).Name = vNewValue;
            }
          , String.Empty
          , 11u
          , 0u
          , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
          , 10900
         );
      vPropDescriptor.Category = vBasicCat;
      vAllPropertyDescriptors.Add(vPropDescriptor);

      // The "XML Schema" descriptor reads and writes XMLSchema, which is backed by m_vXMLSchema,
      // like the other string properties of this class.
      vPropDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
            "XML Schema", OracleScPropertyDescriptorKind.XMLTableXMLSchema
          , delegate(IOracleScObject vMe)
            {
              return ((vMe as OracleScXMLTable).XMLSchema);
            }
          , delegate(IOracleScObject vMe, string vNewValue)
            {
              (vMe as OracleScXMLTable).XMLSchema = vNewValue;
            }
          , String.Empty
          , 3u       
          , 0u 
          , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
          , 10800
         );
      vPropDescriptor.Category = vBasicCat;
      vAllPropertyDescriptors.Add(vPropDescriptor);

      // Identical in shape to the earlier string descriptors; only the name, kind, accessor and
      // the two integer arguments differ.
      vPropDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
            "Schema Owner", OracleScPropertyDescriptorKind.XMLTableSchemaOwner
          , delegate(IOracleScObject vMe)
            {
              return ((vMe as OracleScXMLTable).SchemaOwner);
            }
          , delegate(IOracleScObject vMe, string vNewValue)
            {
              (vMe as OracleScXMLTable).SchemaOwner = vNewValue;
            }
         , String.Empty
         , 0u
         , 0u 
          , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
          , 10700
         );
      vPropDescriptor.Category = vBasicCat;
      vAllPropertyDescriptors.Add(vPropDescriptor);

      vPropDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
            "Element Name", OracleScPropertyDescriptorKind.XMLTableElementName
          , delegate(IOracleScObject vMe)
            {
              return ((vMe as OracleScXMLTable).ElementName);
            }
          , delegate(IOracleScObject vMe, string vNewValue)
            {
              (vMe as OracleScXMLTable).ElementName = vNewValue;
            }
          , String.Empty
          , 5u        
          , 0u 
          , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
          , 10600
         );
      vPropDescriptor.Category = vBasicCat;
      vAllPropertyDescriptors.Add(vPropDescriptor);

      // "Storage Type", "Any Schema" and "Non Schema" are ordinary string values; the comparer
      // given decides whether two tables differ on them.
      vPropDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
            "Storage Type", OracleScPropertyDescriptorKind.XMLTableStorageType
          , delegate(IOracleScObject vMe)
            {
              return ((vMe as OracleScXMLTable).StorageType);
            }
          , delegate(IOracleScObject vMe, string vNewValue)
            {
              (vMe as OracleScXMLTable).StorageType = vNewValue;
            }
          , String.Empty
          , 1u        
          , 0u 
          , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
          , 10500
         );
      vPropDescriptor.Category = vBasicCat;
      vAllPropertyDescriptors.Add(vPropDescriptor);

      vPropDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
            "Any Schema", OracleScPropertyDescriptorKind.XMLTableAnySchema
          , delegate(IOracleScObject vMe)
            {
              return ((vMe as OracleScXMLTable).AnySchema);
            }
          , delegate(IOracleScObject vMe, string vNewValue)
            {
              (vMe as OracleScXMLTable).AnySchema = vNewValue;
            }
          , String.Empty
          , 1u       
          , 0u 
          , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
          , 10400
         );
      vPropDescriptor.Category = vBasicCat;
      vAllPropertyDescriptors.Add(vPropDescriptor);

      vPropDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
           "Non Schema", OracleScPropertyDescriptorKind.XMLTableNonSchema
         , delegate(IOracleScObject vMe)
            {
              return ((vMe as OracleScXMLTable).NonSchema);
            }
          , delegate(IOracleScObject vMe, string vNewValue)
            {
              (vMe as OracleScXMLTable).NonSchema = vNewValue;
            }
         , String.Empty
         , 1u       
         , 0u 
          , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
          , 10300
         );
      vPropDescriptor.Category = vBasicCat;
      vAllPropertyDescriptors.Add(vPropDescriptor);

      // The display name is "IOT TYPE", but the getter and setter go through IndexOrganized rather
      // than a property declared in this class.
      vPropDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
           "IOT TYPE", OracleScPropertyDescriptorKind.IOTType
         , delegate(IOracleScObject vMe)
            {
              return ((vMe as OracleScXMLTable).IndexOrganized);
            }
          , delegate(IOracleScObject vMe, string vNewValue)
            {
              (vMe as OracleScXMLTable).IndexOrganized = vNewValue;
            }
         , String.Empty
         , 1u     
         , 0u 
          , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
          , 10250
         );
      vPropDescriptor.Category = vBasicCat;
      vAllPropertyDescriptors.Add(vPropDescriptor);
      
      // An aggregate container descriptor takes only a getter, so the Constraints collection
      // itself is exposed for comparison and no setter is supplied to replace it.
      vPropDescriptor = new OracleScAggregateContainerPropertyDescriptor(
          "Constraints", OracleScPropertyDescriptorKind.XMLTableConstraints
        , OracleScAggregateType.TableConstraints
        , delegate(IOracleScObject vMe)
          {
            return ((vMe as OracleScXMLTable).Constraints);
          }
        , 5u         
        , 0u   
        , 8500
       );
      vPropDescriptor.Category = vBasicCat;
      vAllPropertyDescriptors.Add(vPropDescriptor);
      //IOT Mapping
      vPropDescriptor = new OracleScFieldPropertyDescriptor(
           "Mapping Table", OracleScPropertyDescriptorKind.IOTMappingTable
         , OracleScObjectType.XMLIOTMappingTable
          , delegate(IOracleScObject vMe)
            {
              // Field descriptors read and write the Data of a field object instead of the
              // property itself, so the field object stays in place and only its contents are
              // swapped; before Initialize runs, Data holds whatever the field object starts with.
              return ((vMe as OracleScXMLTable).IOTMappingTable.Data);
            }
          , delegate(IOracleScObject vMe, IOracleScObject vNewValue)
            {
              (vMe as OracleScXMLTable).IOTMappingTable.Data = vNewValue; 
            }
         , 5u       
         , 0u 
         , 8700
       );
       vPropDescriptor.Category = vBasicCat;
       vAllPropertyDescriptors.Add(vPropDescriptor);

       //IOT OverFlow Segment
       vPropDescriptor = new OracleScFieldPropertyDescriptor(
           "OverFlow Segment", OracleScPropertyDescriptorKind.IOTOverFlowSegment
          , OracleScObjectType.XMLIOTOverFlowSegment
           , delegate(IOracleScObject vMe)
             {
               return ((vMe as OracleScXMLTable).IOTOverFlowSegment.Data);
             }
          , delegate(IOracleScObject vMe, IOracleScObject vNewValue)
            {
              (vMe as OracleScXMLTable).IOTOverFlowSegment.Data = vNewValue;
            }
          , 5u       
          , 0u 
          , 8600
        );
       vPropDescriptor.Category = vBasicCat;
       vAllPropertyDescriptors.Add(vPropDescriptor);
      
       // The index storage and overflow storage descriptors follow the same pattern, each tied to
       // its own OracleScObjectType so the comparison knows which kind of object sits inside the
       // field.
       vPropDescriptor = new OracleScFieldPropertyDescriptor(
           "XML Table IOT Storage Properties", OracleScPropertyDescriptorKind.XMLTableIOTStorageProperties
         , OracleScObjectType.XMLTableIOTStorageProperties
           , delegate(IOracleScObject vMe)
             {
               return ((vMe as OracleScXMLTable).IOTIndexStorageProperties.Data);
             }
          , delegate(IOracleScObject vMe, IOracleScObject vNewValue)
            {
              (vMe as OracleScXMLTable).IOTIndexStorageProperties.Data = vNewValue;
            }
          , 5u       
          , 0u 
          , 8500
        );
       vPropDescriptor.Category = vBasicCat;
       vAllPropertyDescriptors.Add(vPropDescriptor);

       vPropDescriptor = new OracleScFieldPropertyDescriptor(
           "XML Table IOT Ovf Storage Properties", OracleScPropertyDescriptorKind.XMLTableIOTOvfStorageProperties
         , OracleScObjectType.XMLTableIOTOvfStorageProperties
          , delegate(IOracleScObject vMe)
            {
              return ((vMe as OracleScXMLTable).IOTOverFlowStorageSegmentProperties.Data);
            }
          , delegate(IOracleScObject vMe, IOracleScObject vNewValue)
            {
              (vMe as OracleScXMLTable).IOTOverFlowStorageSegmentProperties.Data = vNewValue;
            }
          , 5u        
          , 0u 
          , 8400
        );
       vPropDescriptor.Category = vBasicCat;
       vAllPropertyDescriptors.Add(vPropDescriptor);


      // The general storage-properties field is added last, so it is the final entry in the list
      // in its declared order.
      vPropDescriptor = new OracleScFieldPropertyDescriptor(
          "XML Table Storage Properties", OracleScPropertyDescriptorKind.XMLStorageProperties
        , OracleScObjectType.XMLTableStorageProperties
         , delegate(IOracleScObject vMe)
           {
             return ((vMe as OracleScXMLTable).StorageProperties.Data);
           }
          , delegate(IOracleScObject vMe, IOracleScObject vNewValue)
            {
              (vMe as OracleScXMLTable).StorageProperties.Data = vNewValue;
            }
        , 5u     
        , 0u 
        , 8300
      );
      vPropDescriptor.Category = vBasicCat;
      vAllPropertyDescriptors.Add(vPropDescriptor);
      
      // The list is wrapped as read-only and stored on the shared collection; nothing else keeps a
      // reference to the local list, so the descriptor set cannot change after this point.
      s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vAllPropertyDescriptors);
    }
    #endregion

    /// <summary>
    /// Gets the type of the OMO object.
    /// </summary>
    public override OracleScObjectType ObjectType
    {
      // Reports a fixed object type, whatever this instance holds.
      get { return (OracleScObjectType.XMLTable); }
    }

    /// <summary>
    /// Always reports the composite structural type, regardless of how many columns or constraints
    /// the table actually has.
    /// </summary>
    public override OracleScObjectStructuralType StructuralType
    {
      get { return (OracleScObjectStructuralType.Composite); }
    }

    /// <summary>
    /// Gets the columns.
    /// </summary>
    /// <value>The columns.</value>
    public OracleScXMLTableColumnCollection Columns
    {
      // Get-only: callers change the contents of the column collection, but the collection itself
      // is created with the object and never replaced.
      get { return (m_vColumns); }
    }

    /// <summary>
    /// Gets the storage properties.
    /// </summary>
    /// <value>The storage properties.</value>
    public OracleScXMLTableStoragePropertyField StorageProperties
    {
      get { return (m_vStorageProperties); }
    }

    /// <summary>
    /// Gets or sets the IOT overflow segment storage properties.
    /// </summary>
    /// <value>The IOT overflow segment storage properties.</value>
    public OracleScXMLIOTOverFlowStrgPropField IOTOverFlowStorageSegmentProperties
    {
      // Unlike StorageProperties, the IOT field properties have setters, so the field object can
      // be swapped; field descriptors then act on the new object's Data.
      get { return (m_vIOTOverFlowStorageSegmentProperties); }
      set { m_vIOTOverFlowStorageSegmentProperties = value; }
    }

    /// <summary>
    /// Gets or sets the IOT index storage properties.
    /// </summary>
    /// <value>The IOT index storage properties.</value>
    public OracleScXMLIOTIndexStrgPropField IOTIndexStorageProperties
    {
      get { return (m_vIOTIndexStorageProperties); }
      set { m_vIOTIndexStorageProperties = value; }
    }

    /// <summary>
    /// Gets or sets the IOT mapping table.
    /// </summary>
    /// <value>The IOT mapping table.</value>
    public OracleScXMLIOTMappingPropField IOTMappingTable
    {
      get { return (m_vIOTMappingTable); }
      set { m_vIOTMappingTable = value; }
    }

    /// <summary>
    /// Gets or sets the IOT overflow segment.
    /// </summary>
    /// <value>The IOT overflow segment.</value>
    public OracleScXMLIOTOverFlowSegmentField IOTOverFlowSegment
    {
      get { return (m_vIOTOverFlowSegment); }
      set { m_vIOTOverFlowSegment = value; }
    }

    /// <summary>
    /// Gets or sets the buffer pool.
    /// </summary>
    /// <value>The buffer pool.</value>
    public string BufferPool
    {
      // Auto-property with its own hidden backing field; it does not read or write m_vBufferPool,
      // and no descriptor in the static constructor exposes it.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the XML schema.
    /// </summary>
    /// <value>The XML schema.</value>
    public string XMLSchema
    {
      // Plain pass-through to the protected field, so subclasses may also set the value directly
      // without going through this setter.
      get { return (m_vXMLSchema); }
      set { m_vXMLSchema = value; }
    }

    /// <summary>
    /// Gets or sets the schema owner.
    /// </summary>
    /// <value>The schema owner.</value>
    public string SchemaOwner
    {
      get { return (m_vSchemaOwner); }
      set { m_vSchemaOwner = value; }
    }

    /// <summary>
    /// Gets or sets the name of the element.
    /// </summary>
    /// <value>The name of the element.</value>
    public string ElementName
    {
      get { return (m_vElementName); }
      set { m_vElementName = value; }
    }

    /// <summary>
    /// Gets or sets the type of the storage.
    /// </summary>
    /// <value>The type of the storage.</value>
    public string StorageType
    {
      get { return (m_vStorageType); }
      set { m_vStorageType = value; }
    }

    /// <summary>
    /// Gets or sets the any schema.
    /// </summary>
    /// <value>The any schema.</value>
    public string AnySchema
    {
      get { return (m_vAnySchema); }
      set { m_vAnySchema = value; }
    }

    /// <summary>
    /// Gets or sets the non schema.
    /// </summary>
    /// <value>The non schema.</value>
    public string NonSchema
    {
      get { return (m_vNonSchema); }
      set { m_vNonSchema = value; }
    }

    /// <summary>
    /// Gets an enumerator over the property descriptors of this object.
    /// </summary>
    /// <returns>
    /// An enumerator over the property descriptors matching the given type and flags.
    /// </returns>
    public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(
           OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
    {
      // Filtering by descriptor type and flags is done by the shared collection; every instance
      // returns an enumerator over the same static descriptor list.
      return (s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags));
    }

    /// <summary>
    /// Asks the specified object populator to populate the meta-data about this object.
    /// </summary>
    /// <param name="populator">The object populator.</param>
    public override void PopulateObjectData(OracleScObjectPopulator populator)
    {
      // Double dispatch: passing this lets the populator choose the overload for an XML table and
      // fill in its metadata.
      populator.PopulateObjectData(this);
    }
    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public void Initialize(
    )
    {
         //IOT Mapping
      OracleScXMLIOTMappingProp vIOTMappingProp = new OracleScXMLIOTMappingProp();
      // The mapping flag starts as "N"; the mapping-table descriptor reads this object back
      // through IOTMappingTable.Data.
      vIOTMappingProp.MappingTable = "N";
      // The new object is stored in the existing field object rather than replacing
      // IOTMappingTable, so descriptors that go through the field keep working.
      this.IOTMappingTable.Data = vIOTMappingProp;
      // Sets the back-reference so the nested object knows the table that owns it; both links are
      // in place when Initialize returns.
      vIOTMappingProp.Parent = this;

      //IOT OverFlowSegment
      OracleScXMLIOTOverFlowSegment vIOTOverFlowSegment = new OracleScXMLIOTOverFlowSegment();
      // The overflow segment starts as "N", set up in the same way as the mapping table above.
      vIOTOverFlowSegment.OverFlowSegment = "N";
      this.IOTOverFlowSegment.Data = vIOTOverFlowSegment;
      vIOTOverFlowSegment.Parent = this;
    }
    /// <summary>
    /// Backing fields for the string properties; they start as null, while the descriptors pass
    /// String.Empty as their default.
    /// </summary>
    protected string m_vXMLSchema;
    protected string m_vSchemaOwner;
    protected string m_vElementName;
    protected string m_vStorageType;
    protected string m_vAnySchema;
    protected string m_vNonSchema;
    protected string m_vBufferPool;

    /// <summary>
    /// Created with each instance, so Columns and StorageProperties are available straight after
    /// construction without calling Initialize.
    /// </summary>
    protected OracleScXMLTableColumnCollection m_vColumns = new OracleScXMLTableColumnCollection();
    protected OracleScXMLTableStoragePropertyField m_vStorageProperties = new OracleScXMLTableStoragePropertyField();
    protected OracleScXMLIOTOverFlowStrgPropField m_vIOTOverFlowStorageSegmentProperties = new OracleScXMLIOTOverFlowStrgPropField();
    protected OracleScXMLIOTIndexStrgPropField m_vIOTIndexStorageProperties = new OracleScXMLIOTIndexStrgPropField();
    /// <summary>
    /// The mapping and overflow segment field objects exist from construction, but their Data is
    /// filled by Initialize.
    /// </summary>
    protected OracleScXMLIOTMappingPropField m_vIOTMappingTable = new OracleScXMLIOTMappingPropField();
    protected OracleScXMLIOTOverFlowSegmentField m_vIOTOverFlowSegment = new OracleScXMLIOTOverFlowSegmentField();
    /// <summary>
    /// Static and assigned only in the static constructor; it holds the descriptor list shared by
    /// all instances of this class.
    /// </summary>
    private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
  }
}
