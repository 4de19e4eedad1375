/*
 * Defines the base for aggregate containers, which carry a name, a parent entity and a container
 * kind that is always Aggregate, and leave the aggregate type and the descriptor lookup to derived
 * classes. The nested collections class answers descriptor lookups from one master list,
 * m_vAllPropertyDescriptors, which must be filled before the first query. It filters that list on
 * demand by descriptor kind and by the Comparable flag, then caches each filtered result in its
 * own field. It returns an enumerator over the cached read-only list, so later calls with the same
 * arguments do no filtering.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    abstract class OracleScAggregateContainer : IOracleScAggregateContainer, IOracleScPropertyDescriptorsAccessor
    {
        /// <summary>
        /// This container class is used to enforce a design pattern of minimizing memory use by limiting which data is held between exeuctions of different methods.
        /// This container is specific to a single object type that has a fixed structure.  New container classes should follow this pattern.
        /// </summary>
        internal class OracleScPropertyDescriptorCollections
        {
            /// <summary>
            /// Static, so one read-only empty list is shared by every instance of the nested class.
            /// </summary>
            static private ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> s_vEmptyPropertyList =
                new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>( new List<IOracleScObjectGenericPropertyDescriptor>() );

            /// <summary>
            /// Master list that every filtered view is built from; it is public and must be
            /// assigned before GetPropertyDescriptorsEnumerator is first called, because each
            /// filtering branch and the All branch enumerate it directly.
            /// </summary>
            public ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> m_vAllPropertyDescriptors;
            /// <summary>
            /// Caches for the filtered views, each null until its first request; once built they
            /// are reused and are not rebuilt if the master list is later replaced.
            /// </summary>
            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> m_vAllComparablePropertyDescriptors;
            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> m_vCollectionComparablePropertyDescriptors;
            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> m_vFieldComparablePropertyDescriptors;
            protected ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor> m_vAggregateComparableContainerPropertyDescriptors;

             /// <summary>
             /// Leaves every list null; the master list is assigned afterwards through its public
             /// field.
             /// </summary>
             public OracleScPropertyDescriptorCollections()
            {
            }

            // primary accessor function to retrieve the list of property descriptors of a given property types and flags
            public IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator( OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags )
            {
                // flags is matched as a whole value rather than tested bit by bit, so only exactly
                // Comparable or exactly All is served; any other value, including a combination of
                // flags, falls through to the final return of null.
                switch ( flags )
                {
                    case OracleScPropertyDescriptorFlags.Comparable:
                        switch ( type )
                        {
                            // None means no kind filter: every descriptor whose Flags has the
                            // Comparable bit set is kept, so a descriptor whose Flags holds
                            // Comparable together with another bit passes, while one whose Flags
                            // is 0 does not.
                            case OracleScPropertyDescriptorType.None:
                                if ( m_vAllComparablePropertyDescriptors == null )
                                {
                                    List<IOracleScObjectGenericPropertyDescriptor> propertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

                                    foreach ( IOracleScObjectGenericPropertyDescriptor pd in m_vAllPropertyDescriptors )
                                    {
                                        if ( ( pd.Flags & ( uint )OracleScPropertyDescriptorFlags.Comparable ) != 0 )
                                        {
                                            propertyDescriptors.Add( pd );
                                        }
                                    }

                                    m_vAllComparablePropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>( propertyDescriptors );
                                }

                                return m_vAllComparablePropertyDescriptors.GetEnumerator();

                            case OracleScPropertyDescriptorType.Value:
                                // Asking for Value descriptors always throws NotSupportedException
                                // instead of giving an empty enumerator, so callers must not
                                // request that kind from an aggregate container.
                                throw new System.NotSupportedException( "The current object type does not support Value property descriptor types" );

                            case OracleScPropertyDescriptorType.Collection:
                                if ( m_vCollectionComparablePropertyDescriptors == null )
                                {
                                    List<IOracleScObjectGenericPropertyDescriptor> propertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

                                    foreach ( IOracleScObjectGenericPropertyDescriptor pd in m_vAllPropertyDescriptors )
                                    {
                                        // The as cast yields null for descriptors that do not
                                        // implement the collection descriptor interface; those are
                                        // skipped, so a descriptor needs both that interface and
                                        // the Comparable bit to be listed.
                                        IOracleScObjectCollectionPropertyDescriptor cpd = pd as IOracleScObjectCollectionPropertyDescriptor;

                                        if ( cpd != null && ( cpd.Flags & ( uint )OracleScPropertyDescriptorFlags.Comparable ) != 0 )
                                        {
                                            propertyDescriptors.Add( cpd );
                                        }
                                    }

                                    m_vCollectionComparablePropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>( propertyDescriptors );
                                }

                                return m_vCollectionComparablePropertyDescriptors.GetEnumerator();

                            case OracleScPropertyDescriptorType.Field:
                                if ( m_vFieldComparablePropertyDescriptors == null )
                                {
                                    List<IOracleScObjectGenericPropertyDescriptor> propertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

                                    foreach ( IOracleScObjectGenericPropertyDescriptor pd in m_vAllPropertyDescriptors )
                                    {
                                        // Same filter as the collection branch, but on the field
                                        // descriptor interface.
                                        IOracleScObjectFieldPropertyDescriptor fpd = pd as IOracleScObjectFieldPropertyDescriptor;

                                        if ( fpd != null && ( fpd.Flags & ( uint )OracleScPropertyDescriptorFlags.Comparable ) != 0 )
                                        {
                                            propertyDescriptors.Add( fpd );
                                        }
                                    }

                                    m_vFieldComparablePropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>( propertyDescriptors );
                                }

                                return m_vFieldComparablePropertyDescriptors.GetEnumerator();

                            case OracleScPropertyDescriptorType.Aggregate:
                                if ( m_vAggregateComparableContainerPropertyDescriptors == null )
                                {
                                    List<IOracleScObjectGenericPropertyDescriptor> propertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

                                    foreach ( IOracleScObjectGenericPropertyDescriptor pd in m_vAllPropertyDescriptors )
                                    {
                                        // Same filter again, keeping comparable descriptors that
                                        // implement the aggregate container descriptor interface.
                                        IOracleScObjectAggregateContainerPropertyDescriptor acpd = pd as IOracleScObjectAggregateContainerPropertyDescriptor;

                                        if ( acpd != null && ( acpd.Flags & ( uint )OracleScPropertyDescriptorFlags.Comparable ) != 0 )
                                        {
                                            propertyDescriptors.Add( acpd );
                                        }
                                    }

                                    m_vAggregateComparableContainerPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>( propertyDescriptors );
                                }

                                return m_vAggregateComparableContainerPropertyDescriptors.GetEnumerator();
                        }
                        // Reached only when type is a value not handled above; control leaves the
                        // outer switch and the method returns null.
                        break;

                    case OracleScPropertyDescriptorFlags.All:
                        {
                            // All bypasses every cache and enumerates the master list itself, with
                            // no filtering by kind or flag.
                            return m_vAllPropertyDescriptors.GetEnumerator();
                        }
                }

                // Callers get null, not an empty enumerator, for unhandled flags or types, and
                // must check for it before enumerating.
                return null;
            }
        }


        /// <summary>
        /// Backing fields for Name and Parent; the setters store whatever value they are given,
        /// null included, without checks.
        /// </summary>
        protected string m_vName;
        protected IOracleScParentEntity m_vParent;

        public OracleScAggregateContainer()
        {
        }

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

          public IOracleScParentEntity Parent
          {
              get
              {
                  return m_vParent;
              }

              set
              {
                  m_vParent = value;
              }
          }

          /// <summary>
          /// Each derived container reports its own aggregate kind, while ContainerType below is
          /// fixed to Aggregate for all of them.
          /// </summary>
          public abstract OracleScAggregateType AggregateType { get; }

          public OracleScObjectContainerType ContainerType
          {
              get
              {
                  return OracleScObjectContainerType.Aggregate;
              }
          }

        /// <summary>
        /// Derived classes supply the lookup; the nested class above has the same signature, so an
        /// override can pass its arguments straight to an instance of it.
        /// </summary>
        public abstract IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator( OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags );
    }
}
