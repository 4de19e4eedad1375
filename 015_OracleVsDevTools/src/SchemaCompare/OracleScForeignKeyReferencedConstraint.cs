/*
 * Describes the referenced side of a foreign key as a schema-compare object: the constraint
 * itself, the parent table and parent constraint it points at, and its column collection. A static
 * constructor builds, once per type, the list of property descriptors that read and write each
 * property through delegates. All instances hand out that shared list through
 * GetPropertyDescriptorsEnumerator. FileName derives a cached dump file name from owner, table and
 * name, and PopulateObjectData hands loading to an external populator.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Summary description for OracleScForeignKeyReferencedConstraint
    /// </summary>
    class OracleScForeignKeyReferencedConstraint : OracleScConstraint
    {
        /// <summary>
        /// Shared by all instances; it is filled in the static constructor and not changed anywhere
        /// else in this class.
        /// </summary>
        private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

        /// <summary>
        /// Runs once, before the type is first used. Each descriptor pairs a display name and kind
        /// with a getter and a setter. These cast the incoming IOracleScObject to this class or to
        /// its base OracleScConstraint, so handing them any other object type throws
        /// InvalidCastException when the delegate runs.
        /// </summary>
        static OracleScForeignKeyReferencedConstraint()
        {
            s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();

#pragma warning disable 219
            // Both categories carry StateFlags 4u; Status copies the value from Basic so the two
            // stay equal.
            OracleScPropertyDescriptorCategory vCategoryBasic = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.ForeignKeyReferencedConstraintBasic)
            {
                StateFlags = 4u,
            };

            OracleScPropertyDescriptorCategory vCategoryStatus = new OracleScPropertyDescriptorCategory("Status", OracleScPropertyDescriptorCategoryKind.ForeignKeyReferencedConstraintStatus)
            {
                StateFlags = vCategoryBasic.StateFlags,
            };

            // Descriptors are added in a fixed order. Their last integer argument steps down by
            // 100 per entry, from 11200 for the parent table name to 10400 for Deferred.
            List<IOracleScObjectGenericPropertyDescriptor> vInitPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
            // The two parent-name descriptors cast to this class and use its own properties. Each
            // string descriptor here defaults to String.Empty and uses the same default string
            // comparer.
            IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Parent Table Name"
                                                , OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintParentTableName
                                                , delegate(IOracleScObject vObj) { return ((OracleScForeignKeyReferencedConstraint)vObj).ParentTableName; }
                                                , delegate(IOracleScObject vObj, string vValue) { ((OracleScForeignKeyReferencedConstraint)vObj).ParentTableName = vValue; }
                                                , String.Empty 
                                                , 24u
                                                , 0u
                                                , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
                                                , 11200) { Category = vCategoryBasic } ;
	      // Each descriptor is added right after it is built, and the same local is then reused
	      // for the next one.
	      vInitPropertyDescriptors.Add(vPropertyDescriptor);
            
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Parent Constraint Name"
                                                , OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintParentConstraintName
                                                , delegate(IOracleScObject vObj) { return ((OracleScForeignKeyReferencedConstraint)vObj).ParentConstraintName; }
                                                , delegate(IOracleScObject vObj, string vValue) { ((OracleScForeignKeyReferencedConstraint)vObj).ParentConstraintName = vValue; }
                                                , String.Empty 
                                                , 26u
                                                , 0u
                                                , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
                                                , 11100) { Category = vCategoryBasic } ;
	      vInitPropertyDescriptors.Add(vPropertyDescriptor);
            
            // From here the delegates cast only to OracleScConstraint, so these descriptors reach
            // properties inherited from the base class.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Table Name"
                                                , OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintTableName
                                                , delegate(IOracleScObject vObj) { return ((OracleScConstraint)vObj).TableName; }
                                                , delegate(IOracleScObject vObj, string vValue) { ((OracleScConstraint)vObj).TableName = vValue; }
                                                , String.Empty 
                                                , 4u
                                                , 0u
                                                , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
                                                , 11000) { Category = vCategoryBasic } ;
	      vInitPropertyDescriptors.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Constraint Name"
                                                , OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintConstraintName
                                                , delegate(IOracleScObject vObj) { return ((OracleScConstraint)vObj).ConstraintName; }
                                                , delegate(IOracleScObject vObj, string vValue) { ((OracleScConstraint)vObj).ConstraintName = vValue; }
                                                , String.Empty 
                                                , 4u
                                                , 0u
                                                , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
                                                , 10900) { Category = vCategoryBasic } ;
	      vInitPropertyDescriptors.Add(vPropertyDescriptor);
            
            // Index Owner and Index Name take the same 4u and 0u arguments as Table Name and
            // Constraint Name; the parent names use 24u and 26u instead.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Index Owner"
                                                , OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintIndexOwner
                                                , delegate(IOracleScObject vObj) { return ((OracleScConstraint)vObj).IndexOwner; }
                                                , delegate(IOracleScObject vObj, string vValue) { ((OracleScConstraint)vObj).IndexOwner = vValue; }
                                                , String.Empty 
                                                , 4u
                                                , 0u
                                                , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
                                                , 10800) { Category = vCategoryBasic } ;
	      vInitPropertyDescriptors.Add(vPropertyDescriptor);
            
	      vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Index Name"
                                                , OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintIndexName
                                                , delegate(IOracleScObject vObj) { return ((OracleScConstraint)vObj).IndexName; }
                                                , delegate(IOracleScObject vObj, string vValue) { ((OracleScConstraint)vObj).IndexName = vValue; }
                                                , String.Empty 
                                                , 4u
                                                , 0u
                                                , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
                                                , 10700) { Category = vCategoryBasic } ;
	      vInitPropertyDescriptors.Add(vPropertyDescriptor);
            
            // Status is the only descriptor placed in the Status category; all others go into
            // Basic.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Status"
                                                , OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintStatus
                                                , delegate(IOracleScObject vObj) { return ((OracleScConstraint)vObj).Status; }
                                                , delegate(IOracleScObject vObj, string vValue) { ((OracleScConstraint)vObj).Status = vValue; }
                                                , String.Empty 
                                                , 5u
                                                , 0u
                                                , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
                                                , 10600) { Category = vCategoryStatus } ;
	      vInitPropertyDescriptors.Add(vPropertyDescriptor);
            
            // Deferrable and Deferred are handled as strings, like every other value descriptor
            // here, and both take 1u.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Deferrable"
                                                , OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintDeferrable
                                                , delegate(IOracleScObject vObj) { return ((OracleScConstraint)vObj).Deferrable; }
                                                , delegate(IOracleScObject vObj, string vValue) { ((OracleScConstraint)vObj).Deferrable = vValue; }
                                                , String.Empty 
                                                , 1u
                                                , 0u
                                                , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
                                                , 10500) { Category = vCategoryBasic } ;
	      vInitPropertyDescriptors.Add(vPropertyDescriptor);
            
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Deferred"
                                                , OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintDeferred
                                                , delegate(IOracleScObject vObj) { return ((OracleScConstraint)vObj).Deferred; }
                                                , delegate(IOracleScObject vObj, string vValue) { ((OracleScConstraint)vObj).Deferred = vValue; }
                                                , String.Empty 
                                                , 1u
                                                , 0u
                                                , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
                                                , 10400) { Category = vCategoryBasic } ;
	      vInitPropertyDescriptors.Add(vPropertyDescriptor);

            // Columns uses a collection descriptor that has only a getter, so the collection
            // object itself is never replaced through it. Its element type is
            // ForeignKeyReferenceConstraintColumn, and its last integer, 5000, is below that of
            // every string descriptor.
            vPropertyDescriptor = new OracleScCollectionPropertyDescriptor("Columns"
                                                , OracleScPropertyDescriptorKind.ForeignKeyReferencedConstraintColumns
                                                , OracleScObjectType.ForeignKeyReferenceConstraintColumn
                                                , delegate(IOracleScObject vObj) { return ((OracleScForeignKeyReferencedConstraint)vObj).Columns; }
                                                , 3u
                                                , 0u
                                                , 5000
                                                ) { Category = vCategoryBasic };
            	      vInitPropertyDescriptors.Add(vPropertyDescriptor);
                        
                      // Wrapping the list in a ReadOnlyCollection keeps callers of the shared
                      // field from adding or removing descriptors. The underlying list is a local,
                      // so nothing else keeps a reference to it.
                      s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vInitPropertyDescriptors);
#pragma warning restore
        }

        /// <summary>
        /// Get the Object priority
        /// </summary>
        public override UInt32 Priority
        {
            // A fixed value of 5 for every instance of this type.
            get { return 5; }
        }

        /// <summary>
        /// Get the ObjectType
        /// </summary>
        public override OracleScObjectType ObjectType
        {
            // Every instance reports ForeignKeyReferencedConstraint, whatever data it holds.
            get { return OracleScObjectType.ForeignKeyReferencedConstraint; }
        }


        /// <summary>
        /// Plain auto-properties with no checks; they are null until set, and the descriptors above
        /// read and write them.
        /// </summary>
        public String ParentTableName { get; set; }
        public String ParentConstraintName { get; set; }

        /// <summary>
        /// The Name of the file that will dump the Object
        /// </summary>
        public override string FileName
        {
            get
            {
                // The name is computed on the first read that finds fileName empty and is then
                // cached, so later changes to Owner, TableName or Name do not alter it. For Owner
                // "HR", TableName "EMP" and Name "FK_DEPT" the result is "HR.EMP.FKREF.FK_DEPT". A
                // null part formats as empty, giving for example ".EMP.FKREF.FK_DEPT".
                if (String.IsNullOrEmpty(this.fileName))
                {
                    this.fileName = string.Format("{0}.{1}.FKREF.{2}", this.Owner, this.TableName, this.Name);      
                }
                return this.fileName;
            }
        }


        /// <summary>
        /// The column collection is created with each instance and exposed without a setter, so
        /// callers fill it rather than replace it.
        /// </summary>
        public OracleScForeignKeyReferenceConstraintColumnCollection Columns { get { return m_vColumns; } }
        protected OracleScForeignKeyReferenceConstraintColumnCollection m_vColumns = new OracleScForeignKeyReferenceConstraintColumnCollection();

        /// <summary>
        /// Ctor
        /// </summary>
        public OracleScForeignKeyReferencedConstraint()
        {
	      // New instances start with "FKeyRefCnst" in the inherited m_vName field.
	      m_vName = "FKeyRefCnst";
        }

        /// <summary>
        /// Get an UI visible property descriptor collections enumerator
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="flags">flags</param>
        /// <returns>property descriptor collections enumerator</returns>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            // Forwards the type and flags to the shared descriptor collections object, so every
            // instance of this class draws on the same descriptor list.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        /// <summary>
        /// Method to populate the schema file content into the object
        /// </summary>
        /// <param name="populator">Object populator</param>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            // Loading is left entirely to the populator; this method adds no checks of its own.
            populator.PopulateObjectData(this);
        }
    }  // end of class OracleScForeignKeyReferencedConstraint
}
