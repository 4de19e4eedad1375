/*
 * Models one schema-compare object with a name and a parent link, and orders two objects of the
 * same ObjectType by their identifier values. LogicalCompare asks the concrete type's
 * GetPropertyDescriptorsEnumerator for the Value/Identifier descriptors and lets each descriptor
 * compare the two objects. The first non-zero result decides the order. PopulateObjectData is
 * where a concrete type takes an OracleScObjectPopulator and fills itself. The nested
 * OracleScPropertyDescriptorCollections has the same enumerator signature: from one full
 * descriptor list it builds filtered views by descriptor kind and flag, and caches each view on
 * first request. The display properties default to the enum name, Name, or empty strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Implements the parent, child, named and scriptable interfaces at once, so one instance can
    /// sit at any level of the object tree; m_vParent is the only link it keeps.
    /// </summary>
    internal abstract class OracleScObject : IOracleScObject, IOracleScPropertyDescriptorsAccessor, IOracleScParentEntity, IOracleScChildEntity, IOracleScriptableObject, IOracleScNamedEntity
    {
        /// <summary>
        /// Backing store for Name; it stays null until a populator or caller assigns it.
        /// </summary>
        protected string m_vName;
        /// <summary>
        /// Backing store for Parent, which HasParent reads; nothing here checks what is assigned.
        /// </summary>
        protected IOracleScParentEntity m_vParent;
        protected string objectDisplayType;
        protected string objectDisplayName;
        protected string fileName;
        protected string schemaName;

        /// <summary>
        /// The populator base calls this from its PopulateObjectData(OracleScObject), so the call
        /// passes through the concrete type, which can then hand itself to the populator overload
        /// for its own class.
        /// </summary>
        public abstract void PopulateObjectData(OracleScObjectPopulator populator);
        public abstract OracleScObjectType ObjectType { get; }
        public abstract OracleScObjectStructuralType StructuralType { get; }
        /// <summary>
        /// The only descriptor source LogicalCompare uses; it asks for type Value with flag
        /// Identifier, and the order of the returned descriptors is the order in which they are
        /// compared.
        /// </summary>
        public abstract IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags);

        protected OracleScObject()
        {
        }

        /// <summary>
        /// Looks one level past the direct parent: m_vParent is cast to IOracleScChildEntity and
        /// its own Parent is compared with parentObject by reference. True only when that
        /// grandparent is the same instance.
        /// </summary>
        public bool HasParent(IOracleScObject parentObject)
        {
            // A null candidate is answered with false and never compared.
            if (parentObject == null)
                return false;

            // If m_vParent is null, or does not implement IOracleScChildEntity, the
            // null-conditional gives null and the result is false.
            return ((m_vParent != null) && ((m_vParent as IOracleScChildEntity)?.Parent == parentObject));
        }

        /// <summary>
        /// Orders this object against targetObject one identifier at a time and stops at the first
        /// difference. Example: identifiers [owner, name], owners equal (0), names compare to -1,
        /// result -1. With no identifier descriptors, or all equal, it returns 0.
        /// </summary>
        public virtual int LogicalCompare(IOracleScObject targetObject)
        {
            // Fails early on null rather than letting a descriptor receive a null object.
            if (targetObject == null)
                throw new ArgumentNullException("targetObject");

            // Only objects of the same ObjectType share a descriptor set, so a mixed pair throws
            // instead of giving a meaningless order.
            if (ObjectType != targetObject.ObjectType)
                throw new InvalidCastException("Can not compare objects of different types");

            IEnumerator<IOracleScObjectGenericPropertyDescriptor> itrPropertyDescriptors = 
                GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Value, OracleScPropertyDescriptorFlags.Identifier);
            IOracleScGenericObjectValuePropertyDescriptor valuePropertyDesc = null;
          
            int iRetVal = 0;

            // Walks descriptors in enumerator order, so an earlier identifier outranks every later
            // one.
            while (itrPropertyDescriptors.MoveNext())
            {
                valuePropertyDesc = itrPropertyDescriptors.Current as IOracleScGenericObjectValuePropertyDescriptor;

                // The descriptor reads the same property from both objects and returns the sign of
                // their difference.
                iRetVal = valuePropertyDesc.Compare(this, targetObject);
                if (iRetVal != 0)
                    return iRetVal;
            }
          
            // Reached only when every identifier compared equal, so the value here is 0.
            return iRetVal;
        }

        // The two orderings the interface names (population merge and comparison); both default
        // to the identifier order above and subclasses refine either.
        public virtual int LogicalCompare_1(IOracleScObject targetObject)
        {
            return LogicalCompare(targetObject);
        }

        public virtual int LogicalCompare_2(IOracleScObject targetObject)
        {
            return LogicalCompare(targetObject);
        }

        #region INamedEntity Members
        public string Name
        {
          get
          {
            return m_vName;
          }
          set
          {
            m_vName = value;
          }
        }

        /// <summary>
        /// Used to check which properties should we compare for two objects of the same type.
        /// some objects may want to control that inorder to avoid errors or irrelevant actions
        /// for example ocs table column will not compare the IsIdentity property
        /// </summary>
        public virtual bool CompareProperty(string propertyName)
        {
            // The base excludes nothing; a subclass returns false for names it wants left out of
            // the property comparison.
            return true;
        }
        #endregion

        #region Properties
        #region IParentEntity Members

        /// <summary>
        /// HasParent reads the value held here; the setter takes any value, null included.
        /// </summary>
        public IOracleScParentEntity Parent
        {
          get
          {
            return m_vParent;
          }
          set
          {
            m_vParent= value;
          }
        }
        #endregion
        #region Additional res
        /// <summary>
        /// Maps ObjectType to a category name through OracleGenerateCreateScriptUsingSC, so the
        /// text follows the enum value and not the class.
        /// </summary>
        public string ObjectTypeName
        {
            get { return OracleGenerateCreateScriptUsingSC.GetObjectCategoryName(this.ObjectType); }
        }

        /// <summary>
        /// The default is the enum member name of ObjectType; subclasses may return friendlier
        /// text.
        /// </summary>
        public virtual string ObjectDisplayType
        {
            get
            {
                return this.ObjectType.ToString();
            }
        }
        /// <summary>
        /// Empty by default; a subclass supplies a folder only where its object type has one.
        /// </summary>
        public virtual string FolderName
        {
            get
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Empty by default, like FolderName and SchemaName; the fileName field is not read here.
        /// </summary>
        public virtual string FileName
        {
            get
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Falls back to Name, so it is null when Name was never set.
        /// </summary>
        public virtual string ObjectDisplayName
        {
            get
            {
                return this.Name;
            }
        }
        public virtual string SchemaName
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        #endregion
        #region Internal helpers
        /// <summary>
        /// Serves descriptor subsets from one master list. Each subset is filtered out of
        /// m_vAllPropertyDescriptors the first time it is asked for and cached for later calls.
        /// Once a subset is cached, a later change to the master list does not reach it.
        /// </summary>
        internal class OracleScPropertyDescriptorCollections
        {
            #region Fields
            /// <summary>
            /// Master list that every subset is filtered from; it must be assigned before the first
            /// query, because each build step enumerates it.
            /// </summary>
            public ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> 
                m_vAllPropertyDescriptors;
            /// <summary>
            /// Every descriptor flagged Comparable, whatever its kind; unlike the other cached
            /// lists, it is sorted by priority.
            /// </summary>
            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> 
                m_vAllComparablePropertyDescriptors;
            
            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> 
                m_vValuePropertyDescriptors;
            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> 
                m_vIdentifierValuePropertyDescriptors;
            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> 
                m_vComparableValuePropertyDescriptors;
            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> 
                m_vParentIdentifierValuePropertyDescriptors;

            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> 
                m_vCollectionPropertyDescriptors;

            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> 
                m_vFieldPropertyDescriptors;

            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> 
                m_vAggregateContainerPropertyDescriptors;

            private static ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> 
                s_vEmptyPropertyList = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>
                (new List<IOracleScObjectGenericPropertyDescriptor>());
            #endregion
            #region Properties
            /// <summary>
            /// Lazily keeps the descriptors that implement
            /// IOracleScGenericObjectValuePropertyDescriptor, in master-list order. The Value-type
            /// subsets below filter this list instead of the master list.
            /// </summary>
            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> ValuePropertyDescriptors
            {
                get
                {
                    if (m_vValuePropertyDescriptors == null)
                    {
                        List<IOracleScObjectGenericPropertyDescriptor> ls
                            = new List<IOracleScObjectGenericPropertyDescriptor>();
                        IOracleScGenericObjectValuePropertyDescriptor disc;

                        foreach (IOracleScObjectGenericPropertyDescriptor desc in m_vAllPropertyDescriptors)
                        {
                            disc = desc as IOracleScGenericObjectValuePropertyDescriptor;
                            if (disc != null)
                            {
                                ls.Add(disc);
                            }
                        }
                        m_vValuePropertyDescriptors = 
                            new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(ls);
                    }
                    return m_vValuePropertyDescriptors;
                }
            }

            #endregion


            public OracleScPropertyDescriptorCollections()
            {
            }
            #region Public Methods
            /// <summary>
            /// Picks a subset by descriptor kind and then, for None and Value, by flag. Flags are
            /// matched by exact value in a switch, so a combination such as Comparable|Identifier,
            /// or a flag a kind does not list, yields null rather than an enumerator.
            /// </summary>
            public IEnumerator<IOracleScObjectGenericPropertyDescriptor> 
                GetPropertyDescriptorsEnumerator(
                OracleScPropertyDescriptorType type,
                OracleScPropertyDescriptorFlags flags)
            {
                switch (type)
                {
                    case OracleScPropertyDescriptorType.None:
                        switch (flags)
                        {
                            case OracleScPropertyDescriptorFlags.Comparable:
                                if (m_vAllComparablePropertyDescriptors == null)
                                {
                                    List<IOracleScObjectGenericPropertyDescriptor> ls 
                                        = new List<IOracleScObjectGenericPropertyDescriptor>();
                                    foreach (IOracleScObjectGenericPropertyDescriptor disc in m_vAllPropertyDescriptors)
                                    {
                                        // Flags on the descriptor is a uint bit mask, so the flag
                                        // is cast and tested with AND.
                                        if ((disc.Flags & (uint)OracleScPropertyDescriptorFlags.Comparable) != 0)
                                        {
                                            ls.Add(disc);
                                        }
                                    }
                                    // sort acccording to priority order
                                    ls.Sort(OracleScPropertyDescriptorPriorityComparer.s_vInstance);
                                    m_vAllComparablePropertyDescriptors = 
                                        new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(ls);
                                }
                                return m_vAllComparablePropertyDescriptors.GetEnumerator();
                            case OracleScPropertyDescriptorFlags.All:
                                // The unfiltered master list, in declaration order and without the
                                // priority sort.
                                return m_vAllPropertyDescriptors.GetEnumerator();
                            default:
                                return null;
                        }
                    case OracleScPropertyDescriptorType.Value:
                        switch (flags)
                        {
                            // Comparable value descriptors keep ValuePropertyDescriptors order;
                            // only the kind-independent Comparable list above is sorted.
                            case OracleScPropertyDescriptorFlags.Comparable:
                                if (m_vComparableValuePropertyDescriptors == null)
                                {
                                    List<IOracleScObjectGenericPropertyDescriptor> ls
                                        = new List<IOracleScObjectGenericPropertyDescriptor>();
                                    foreach (IOracleScObjectGenericPropertyDescriptor disc in ValuePropertyDescriptors)
                                    {
                                        if ((disc.Flags & (uint)OracleScPropertyDescriptorFlags.Comparable) != 0)
                                        {
                                            ls.Add(disc);
                                        }
                                    }
                                    m_vComparableValuePropertyDescriptors = 
                                        new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(ls);
                                }
                                return m_vComparableValuePropertyDescriptors.GetEnumerator();
                            // The list LogicalCompare walks; its order is the master-list order of
                            // the value descriptors that carry the Identifier bit.
                            case OracleScPropertyDescriptorFlags.Identifier:
                                if (m_vIdentifierValuePropertyDescriptors == null)
                                {
                                    List<IOracleScObjectGenericPropertyDescriptor> ls
                                        = new List<IOracleScObjectGenericPropertyDescriptor>();

                                    foreach (IOracleScObjectGenericPropertyDescriptor disc in ValuePropertyDescriptors)
                                    {
                                        if ((disc.Flags & (uint)OracleScPropertyDescriptorFlags.Identifier) != 0)
                                        {
                                            ls.Add(disc);
                                        }
                                    }
                                    m_vIdentifierValuePropertyDescriptors = 
                                        new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(ls);
                                }
                                return m_vIdentifierValuePropertyDescriptors.GetEnumerator();
                            // Value descriptors carrying the ParentIdentifier bit, cached
                            // separately from the Identifier list.
                            case OracleScPropertyDescriptorFlags.ParentIdentifier:
                                if (m_vParentIdentifierValuePropertyDescriptors == null)
                                {
                                    List<IOracleScObjectGenericPropertyDescriptor> ls
                                        = new List<IOracleScObjectGenericPropertyDescriptor>();
                                    foreach (IOracleScObjectGenericPropertyDescriptor disc in ValuePropertyDescriptors)
                                    {
                                        if ((disc.Flags & (uint)OracleScPropertyDescriptorFlags.ParentIdentifier) != 0)
                                        {
                                            ls.Add(disc);
                                        }
                                    }
                                    m_vParentIdentifierValuePropertyDescriptors = 
                                        new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(ls);
                                }
                                return m_vParentIdentifierValuePropertyDescriptors.GetEnumerator();
                            case OracleScPropertyDescriptorFlags.All:
                                // Returns the whole value list with no flag filter.
                                return ValuePropertyDescriptors.GetEnumerator();
                            default:
                                return null;
                        }
                    // Collection, Field and Aggregate ignore flags entirely and filter only by the
                    // interface the descriptor implements.
                    case OracleScPropertyDescriptorType.Collection:
                        if (m_vCollectionPropertyDescriptors == null)
                        {
                            List<IOracleScObjectGenericPropertyDescriptor> ls 
                                = new List<IOracleScObjectGenericPropertyDescriptor>();
                            IOracleScObjectCollectionPropertyDescriptor disc;

                            foreach (IOracleScObjectGenericPropertyDescriptor desc in m_vAllPropertyDescriptors)
                            {
                                disc = desc as IOracleScObjectCollectionPropertyDescriptor;
                                if (disc != null)
                                {
                                    ls.Add(disc);
                                }
                            }
                            m_vCollectionPropertyDescriptors = 
                                new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(ls);
                        }
                        return m_vCollectionPropertyDescriptors.GetEnumerator();
                    // Keeps descriptors implementing IOracleScObjectFieldPropertyDescriptor.
                    case OracleScPropertyDescriptorType.Field:
                        if (m_vFieldPropertyDescriptors == null)
                        {
                            List<IOracleScObjectGenericPropertyDescriptor> ls 
                                = new List<IOracleScObjectGenericPropertyDescriptor>();
                            IOracleScObjectFieldPropertyDescriptor disc;

                            foreach (IOracleScObjectGenericPropertyDescriptor desc in m_vAllPropertyDescriptors)
                            {
                                disc = desc as IOracleScObjectFieldPropertyDescriptor;
                                if (disc != null)
                                {
                                    ls.Add(disc);
                                }
                            }
                            m_vFieldPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(ls);
                        }
                        return m_vFieldPropertyDescriptors.GetEnumerator();
                    // Keeps descriptors implementing
                    // IOracleScObjectAggregateContainerPropertyDescriptor.
                    case OracleScPropertyDescriptorType.Aggregate:
                        if(m_vAggregateContainerPropertyDescriptors == null)
                        {
                            List<IOracleScObjectGenericPropertyDescriptor> ls
                                = new List<IOracleScObjectGenericPropertyDescriptor>();
                            IOracleScObjectAggregateContainerPropertyDescriptor disc;

                            foreach(IOracleScObjectGenericPropertyDescriptor desc in m_vAllPropertyDescriptors)
                            {
                                disc = desc as IOracleScObjectAggregateContainerPropertyDescriptor;
                                if(disc != null)
                                {
                                    ls.Add(disc);
                                }
                            }
                            m_vAggregateContainerPropertyDescriptors =
                                new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(ls);
                        }
                        return m_vAggregateContainerPropertyDescriptors.GetEnumerator();
                    // An unknown kind gives null, which a caller must check before calling
                    // MoveNext.
                    default:
                        return null;
                }
            }
            #endregion
        }
        #endregion
    }
}
