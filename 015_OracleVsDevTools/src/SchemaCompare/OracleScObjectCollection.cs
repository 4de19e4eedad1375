/*
 * Generic base for typed collections of schema objects of one element type. It keeps the elements
 * in a single list that both data setters clear and refill in place, making the collection the
 * Parent of every element it adds. Its display name comes from the collection kind a subclass
 * reports. The comparison steps are empty hooks for subclasses to override.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    abstract class OracleScObjectCollection<T> : IOracleScTypedObjectsCollection<T>
        where T : IOracleScObject
    {
        /// <summary>
        /// Static, so there is one read-only empty collection per closed generic type.
        /// </summary>
        public static readonly ReadOnlyCollection<T> s_vEmptyObjectCollection = new ReadOnlyCollection<T>( new List<T>() );

        /// <summary>
        /// Static, so the cached name is shared by every instance with the same T, whichever
        /// subclass first reads Name.
        /// </summary>
        protected static string s_vName;
        
        protected IOracleScParentEntity m_vParentObject;
        protected List<T> m_vObjectList;

        public OracleScObjectCollection()
        {
        }

        public abstract OracleScObjectsCollectionType CollectionType
        {
            get;
        }

        public abstract OracleScObjectType ElementObjectType
        {
            get;
        }

        public virtual void PerformPreComparisonStep( object context )
        {
        }

        public virtual void PerformPostComparisonStep( object context )
        {            
        }

        /// <summary>
        /// The getter returns the live list, or null before any data is set. The setter clears and
        /// refills the existing list, and each element must be a T, or the cast throws
        /// InvalidCastException after the earlier elements were already added.
        /// </summary>
        public virtual IEnumerable<IOracleScObject> TypedData
        {
            get
            {
                return (IEnumerable<IOracleScObject>)m_vObjectList;
            }

            set
            {
                if ( m_vObjectList == null )
                {
                    m_vObjectList = new List<T>();
                }
                else
                {
                    m_vObjectList.Clear();
                }

                foreach ( IOracleScObject newObject in value )
                {
                    newObject.Parent = this;
                    m_vObjectList.Add( ( T ) newObject );
                }
            }
        }

        public virtual IEnumerable<T> TypedCollectionData
        {
            get
            {
                return m_vObjectList;
            }

            set
            {
                if ( m_vObjectList == null )
                {
                    m_vObjectList = new List<T>();
                }
                else
                {
                    m_vObjectList.Clear();
                }

                IOracleScObject io;
                foreach ( T newObject in value )
                {
                    io = newObject;
                    io.Parent = this;
                    m_vObjectList.Add( ( T ) io );
                }
            }
        }

        public OracleScObjectContainerType ContainerType
        {
            get
            {
                return OracleScObjectContainerType.Collection;
            }
        }

        public string Name
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults" )]
            get
            {
                // Computed once per closed generic type from the collection kind through its
                // TypeConverter; the setter discards its value, so the name cannot be changed.
                if ( s_vName == null )
                {
                    TypeConverter converter = TypeDescriptor.GetConverter( typeof( OracleScObjectsCollectionType ) );
                    s_vName = converter.ConvertToString( CollectionType );
                }

                return s_vName;
            }

            set
            {
            }
        }

        public IOracleScParentEntity Parent
        {
            get
            {
                return m_vParentObject;
            }

            set
            {
                m_vParentObject = value;
            }
        }
    }
}
