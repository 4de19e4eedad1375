using System;
using System.Collections.Generic;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal interface IOracleScNamedEntity
    {
        /// <summary>
        /// Name is settable, so any lookup keyed on it must be refreshed when it changes.
        /// </summary>
        String Name { get; set; }
    }

    internal interface IOracleScDisplayName
    {
        String DisplayName { get; }
    }

    internal interface IOracleScParentEntity { }

    internal interface IOracleScChildEntity
    {
        /// <summary>
        /// The parent is any IOracleScParentEntity, which lets objects, containers and differences
        /// form one tree.
        /// </summary>
        IOracleScParentEntity Parent { get; set; }
    }

    internal interface IOracleScGenericObjectContainer :
        IOracleScNamedEntity,
        IOracleScParentEntity,
        IOracleScChildEntity
    {
        OracleScObjectContainerType ContainerType
        {
            get;
        }
    }

    // scObject - an object that interacts with Oracle Schema Synchronization\
    // versioning model
    internal delegate void AttachmentUpdateHandler(IOracleScAttachment source, AttachmentUpdateArgs e);
    internal interface IOracleScAttachment : IOracleScNamedEntity
    {
        /// <summary>
        /// Update is raised so that an IOracleScAttachmentContainer can react through
        /// AttachmentUpdate.
        /// </summary>
        event AttachmentUpdateHandler Update;
        object Data { get; set; }
        UInt32 Flags { get; set; }
    };

    // scObject container
    internal interface IOracleScAttachmentContainer
    {
        /// <summary>
        /// notificationFlags selects which updates reach the container, and the result reports
        /// whether the attachment was added.
        /// </summary>
        Boolean AddAttachment(IOracleScAttachment attachment, UInt32 notificationFlags);
        Boolean RemoveAttachment(IOracleScAttachment attachment);
        IEnumerable<IOracleScAttachment> Attachments { get; }
        void AttachmentUpdate(IOracleScAttachment source, AttachmentUpdateArgs e);
    };

    internal interface IOracleScPropertyDescriptorsAccessor
    {
        /// <summary>
        /// type and flags both filter the enumeration, so a descriptor has to match both to be
        /// returned.
        /// </summary>
        IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(
            OracleScPropertyDescriptorType type,
            OracleScPropertyDescriptorFlags flags
            );
    }

    // Oracle Schema Compare object interface
    internal interface IOracleScObject :
        IOracleScPropertyDescriptorsAccessor,
        IOracleScParentEntity,
        IOracleScChildEntity,
        IOracleScriptableObject,
        IOracleScNamedEntity
    {
        OracleScObjectType ObjectType { get; }
        OracleScObjectStructuralType StructuralType { get; }
        Boolean HasParent(IOracleScObject parentObject);
        Boolean CompareProperty(String propertyName);
        // true if (target <= this)
        Int32 LogicalCompare_1(IOracleScObject targetObject);
        // true if (target >= this)
        Int32 LogicalCompare_2(IOracleScObject targetObject);
    }

    // scObject - in accordance with generic OracleSchemaSync\versioning
    // interface type deliverables
    // object structure ( recursive object definition )
    // object's subparts are organized as following :
    // OracleSchemaSync object ( container + content )
    // {
    //      container object holds related tagged sub part(s) :
    //      1. fields - single sub part instances ( supports overriding )
    //      2. collections - multiple sub part instances of same type(s)
    //      ( does not support overriding )
    // }
    internal interface IOracleScObjectContainer<T> :
        IOracleScGenericObjectContainer
    {
        /// <summary>
        /// This holds the container's content under its concrete type T.
        /// </summary>
        T TypedData { get; set; }
    }

    // object recursive definition ( field )
    internal interface IOracleScObjectField<T> :
        IOracleScObjectContainer<T>
        where T : IOracleScObject
    {
        // object type of this field i.e. value of ContainerType property
        OracleScObjectType FieldType { get; }
        /// <summary>
        /// Data is the untyped view of the same single sub-object as TypedData.
        /// </summary>
        IOracleScObject Data { get; set; }
    }

    // object recursive definition ( collection )
    internal interface IOracleScObjectsCollection :
        IOracleScObjectContainer<IEnumerable<IOracleScObject>>
    {
        OracleScObjectsCollectionType CollectionType { get; }
        OracleScObjectType ElementObjectType { get; }
        /// <summary>
        /// Pre and post steps bracket the comparison of this collection, and context is passed
        /// through as given.
        /// </summary>
        void PerformPreComparisonStep(Object context);
        void PerformPostComparisonStep(Object context);
    }

    // object recursive definition ( collection ) - typed version
    internal interface IOracleScTypedObjectsCollection<T> :
        IOracleScObjectsCollection,
        IOracleScObjectContainer<IEnumerable<IOracleScObject>>
    {
        IEnumerable<T> TypedCollectionData { get; set; }
    }

    // object recursive definition ( aggregate container )
    internal interface IOracleScAggregateContainer
        : IOracleScGenericObjectContainer,
        IOracleScPropertyDescriptorsAccessor
    {
        /// <summary>
        /// The aggregate kind also picks its display string.
        /// </summary>
        OracleScAggregateType AggregateType { get; }
    }


    // attachable set of IOracleScObject related properties
    // always NON-navigatable spreadsheet like structure / pivot table
    // it is organized as :
    // 1. properties metadata container object
    // 2. matching properties value set(s)
    // subparts of IOracleScObject could never be resolved in unmatching environment(s)
    // 1. NMSO provides IOracleScPropertyDescriptorsAccessor::GetPropertyDescriptorsEnumerator interface
    internal interface IOracleScPropertyDescriptor :
        IOracleScNamedEntity,
        IOracleScDisplayName
    {
        /// <summary>
        /// StateFlags is mutable runtime state, while Flags is fixed per descriptor.
        /// </summary>
        UInt32 StateFlags { get; set; }
        UInt32 Flags { get; }
        // CLI runtime friendly property type description object
        Type PropertyType { get; }
        OracleScPropertyDescriptorType Type { get; }

        // property could only be operated regarding the
        // event description provided in this variable
        OracleScPropertyDescriptorKind Kind { get; }
        // operation priority
        Int32 Priority { get; }
        // property category
        IOracleScPropertyDescriptorCategory Category { get; set; }
        /// <summary>
        /// These bounds give the database versions for which the property applies, compared through
        /// IOracleScDbVersion.
        /// </summary>
        IOracleScDbVersion MinVersion { get; set; }
        IOracleScDbVersion MaxVersion { get; set; }
    }

    internal interface IOracleScObjectGenericPropertyDescriptor :
        IOracleScPropertyDescriptor
    {
        Object GetValue(IOracleScObject scObject);
        void SetValue(IOracleScObject scObject, Object value);
        Object DefaultValue { get; }
    }

    // generic IOracleScObject property type descriptor
    internal delegate T GetTypedPropertyValueDelegate<T>(IOracleScObject o);
    internal interface IOracleScObjectTypedPropertyDescriptor<T> : IOracleScObjectGenericPropertyDescriptor
    {
        /// <summary>
        /// This is the typed counterpart of GetValue and SetValue, which avoids boxing.
        /// </summary>
        T GetTypedValue(IOracleScObject scObject);
        void SetTypedValue(IOracleScObject scObject, T value);
        T DefaultTypedValue { get; }
    }

    // interface for grouping immediate child property descriptors
    // of IOracleScObject
    internal interface IOracleScPropertyDescriptorCategory :
        IOracleScNamedEntity,
        IOracleScDisplayName
    {
        UInt32 StateFlags { get; set; }
        OracleScPropertyDescriptorCategoryKind Kind { get; }
    }

    // versioning type of interface consisting consisting of attributes
    // and corresponding attribute value comparitor
    internal interface IOracleScObjectValueComparer :
        IComparer<IOracleScObject>
    {
        /// <summary>
        /// This returns a difference node, while Compare from IComparer returns an ordering.
        /// </summary>
        IOracleScBaseDifference CompareProperty(
            IOracleScObject leftOperand,
            IOracleScObject rightOperand
            );
    }

    // version control with regards to database object / value
    internal interface IOracleScDbVersion :
        IComparable<IOracleScDbVersion>
    {
        /// <summary>
        /// Ordering uses CompareTo, not string comparison of Version.
        /// </summary>
        String Version { get; }
    }

    // extension ( or requirement ) for the databse object
    // to be IOracleScObject :
    // the names a generated script of the database object is filed under
    internal interface IOracleScriptableObject
    {
        /// <summary>
        /// What its implementers (OracleScObject, OracleScriptableObject) provide and the script
        /// writers read.
        /// </summary>
        string ObjectTypeName { get; }
        string ObjectDisplayType { get; }
        string FolderName { get; }
        string FileName { get; }
        string ObjectDisplayName { get; }
        string SchemaName { get; }
    }

    // extension for database object to be input to algorithm as source or target 
    internal interface IOracleScObjectStatus
    {
        UInt32 Status { get; set; }
    }

    // algorithm input / output object for storing results
    // of comparing to IOracleScObjects ( notional ) together
    // and utility members
    // object is inserted into parent complex difference object
    // which follows tree organization similar to composite
    // messageString is or should effectively be treated as
    // error code
    internal interface IOracleScBaseDifference : IOracleScParentEntity, IOracleScChildEntity
    {
        /// <summary>
        /// Type holds OracleScDifferenceType flags, so it can combine several bits.
        /// </summary>
        OracleScDifferenceType Type { get; set; }
        OracleScObjectDifferenceType ObjectDifferenceType { get; }
        OracleScDifferencePropagationType Propagation { get; set; }
        IOracleScObject LeftOperand { get; set; }
        IOracleScObject RightOperand { get; set; }
        /// <summary>
        /// Children nest the differences found in sub-objects below this node.
        /// </summary>
        List<IOracleScBaseDifference> Children { get; set; }
        /// <summary>
        /// This is set when the node comes from a single property comparison.
        /// </summary>
        IOracleScObjectGenericPropertyDescriptor PropertyDescriptor { get; set; }
    }

    internal interface IOracleScComparisonAlgorithm
    {
        IOracleScBaseDifference CompareObjectsCollection(
            IOracleScObject leftOperand,
            IOracleScObject rightOperand,
            OracleScCollectionPropertyDescriptor collectionPopertyDescriptor,
            OracleScObjectEntityState state
            );

        IOracleScBaseDifference CompareObjectsField(
            IOracleScObject leftOperand,
            IOracleScObject rightOperand,
            OracleScFieldPropertyDescriptor fieldPopertyDescriptor,
            OracleScObjectEntityState state
            );

        IOracleScBaseDifference CompareObjectsAggregateContainer(
            IOracleScObject leftOperand,
            IOracleScObject rightOperand,
            OracleScAggregateContainerPropertyDescriptor aggregateContainerPopertyDescriptor,
            OracleScObjectEntityState state
            );

        /// <summary>
        /// No entity state is passed, because a property comparison works on values only.
        /// </summary>
        IOracleScBaseDifference CompareObjectsProperty(
            IOracleScObject leftOperand,
            IOracleScObject rightOperand,
            IOracleScGenericObjectValuePropertyDescriptor valuePopertyDescriptor
            );


        IOracleScBaseDifference CompareObjects(
            IOracleScObject leftOperand,
            IOracleScObject rightOperand,
            OracleScObjectEntityState state
            );
    }

    internal interface IOracleScPopulationAlgorithm
    {
        /// <summary>
        /// requestType and state are passed through for each parent set, while the descriptor picks
        /// the collection to fill.
        /// </summary>
        void PopulateCollections(
            IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType,
            OracleScCollectionPropertyDescriptor collectionPopertyDescriptor,
            OracleScObjectEntityState state
            );

        void PopulateFields(
            IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType,
            OracleScFieldPropertyDescriptor fieldPopertyDescriptor,
            OracleScObjectEntityState state
            );

        void PopulateAggregateContainers(
            IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType,
            OracleScAggregateContainerPropertyDescriptor aggregateContainerPopertyDescriptor,
            OracleScObjectEntityState state
            );

        /// <summary>
        /// This links loaded child objects to their parents through the collection descriptor.
        /// </summary>
        void AssociateCollectionsToParents(
            IEnumerable<IOracleScObject> setOfParentObjects,
            IEnumerable<IOracleScObject> setOfChildObjects,
            OracleScCollectionPropertyDescriptor collectionPopertyDescriptor
            );

        void AssociateFieldsToParents(
            IEnumerable<IOracleScObject> setOfParentObjects,
            IEnumerable<IOracleScObject> setOfChildObjects,
            OracleScFieldPropertyDescriptor fieldPopertyDescriptor
            );

        IEnumerable<IOracleScObject> RetrieveChildObjectsProperties(
            IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType,
            OracleScObjectType childObjectType
            );
    }

    internal interface IOracleScBasicProcessor
    {
        /// <summary>
        /// This returns the root difference tree of the run.
        /// </summary>
        IOracleScBaseDifference Process();

        /// <summary>
        /// itemsProcessed counts the items finished so far, and userInfo is passed through as
        /// given.
        /// </summary>
        void NotifyProgressChanged(
            UInt32 itemsProcessed,
            Object userInfo
            );
        /// <summary>
        /// This only requests a stop, and ClearCancellationRequest resets it before another run.
        /// </summary>
        void RequestCancellation();
        void ClearCancellationRequest();
    }

    #region Interfaces : Complex Difference Object Field(s) Assignment Requirements
    // Interface for IOracleScBaseDifference to be incorporated into composite difference
    // manipulation / visualization objects will use this interface in order to
    // be forced into compile time checks on the required contents need to be provided
    // no matter how convinient the access and manipulation might be - since data structure
    // definition needs to be independent from operation framework
    internal interface IOracleScConstraintsAggregateContainerParent
    {
        /// <summary>
        /// Parents of constraints must expose them through this property, which the compiler
        /// enforces.
        /// </summary>
        OracleScConstraintsAggregateContainer Constraints { get; }
    }
    #endregion
}
