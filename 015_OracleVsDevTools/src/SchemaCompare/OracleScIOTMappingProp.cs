/*
 * Models the mapping table of an index-organized table for schema compare, in a relational and an
 * XML variant that share one abstract base. The base holds the owner and mapping table name. It
 * also builds, once and lazily, a list of three string property descriptors for owner, name and
 * mapping table, whose delegates read and write those values. Each subclass's static constructor
 * copies that shared list into its own read-only descriptor collection, which
 * GetPropertyDescriptorsEnumerator then queries, and PopulateObjectData hands the object to the
 * populator for filling.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.SchemaCompare
{
	/// <summary>
	/// Abstract base class for index-organized table associated with a table
	/// </summary>
	internal abstract class OracleScIOTMappingProp : OracleScObject
	{
		#region Properties

		/// <summary>
		/// Gets or sets the name of the mapping table.
		/// </summary>
		/// <value>The name of the mapping table.</value>
		public string MappingTable 
		{
			get { return this.m_vMappingTable; }
			set { this.m_vMappingTable = value; }
		}

		/// <summary>
		/// Gets or sets the owner name.
		/// </summary>
		/// <value>The owner name.</value>
		public string Owner
		{
			get { return this.m_vOwner; }
			set { this.m_vOwner = value; }
		}

		/// <summary>
		/// Gets the collection of property descriptors for this object type.
		/// </summary>
		/// <value>The collection of property descriptors for this object type.</value>
		protected static List<IOracleScObjectGenericPropertyDescriptor> PropertyDescriptors
		{
			// The list is built on first access and cached in the static field, so every caller,
			// both subclasses included, receives the same list and descriptor instances.
			get
			{
				if ( m_propertyDescriptors == null )
				{
					m_propertyDescriptors = ConstructPropertyDescriptors( );
				}
				return m_propertyDescriptors;
			}

		}

		#endregion

        /// <summary>
        /// These backing fields are protected, so subclasses can set them directly without going
        /// through the property setters.
        /// </summary>
        protected string m_vMappingTable;
        protected string m_vOwner;

        /// <summary>
        /// Stays null until PropertyDescriptors is first read.
        /// </summary>
        private static List<IOracleScObjectGenericPropertyDescriptor> m_propertyDescriptors;

        /// <summary>
        /// Each call builds a fresh list and new descriptors, and PropertyDescriptors caches only
        /// the first result.
        /// </summary>
        protected static List<IOracleScObjectGenericPropertyDescriptor> ConstructPropertyDescriptors( )
        {
            // All three descriptors share this single category instance.
            OracleScPropertyDescriptorCategory basicCategory = new OracleScPropertyDescriptorCategory( "Basic", OracleScPropertyDescriptorCategoryKind.IOTTableBasic );
            basicCategory.StateFlags = 4u;

            IOracleScObjectGenericPropertyDescriptor standardPropertyDescriptor;
            List<IOracleScObjectGenericPropertyDescriptor> list4basic = new List<IOracleScObjectGenericPropertyDescriptor>();
            
            ///////////////////////// BASIC
            //owner
            standardPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
                "Owner",
                OracleScPropertyDescriptorKind.IOTTableOwner,
                delegate ( IOracleScObject obj )
                {
                    // The cast throws InvalidCastException if the descriptor is applied to an
                    // object that does not derive from OracleScIOTMappingProp, and the same holds
                    // for every getter and setter here.
                    return ((OracleScIOTMappingProp)obj).Owner;
                },
                delegate ( IOracleScObject obj, string value )
                {
                    ((OracleScIOTMappingProp)obj).Owner = value;
                },
                String.Empty,
                0u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                11000 );
            // Every descriptor receives the same empty-string default and the default string
            // comparer. The flag and trailing numeric arguments differ: 11000 here, 10900 for Name
            // and 10800 for Mapping Table.
            standardPropertyDescriptor.Category = basicCategory;
            list4basic.Add( standardPropertyDescriptor );

            //name
            standardPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
                "Name",
                OracleScPropertyDescriptorKind.IOTTableName,
                delegate ( IOracleScObject obj )
                {
                    // Reads the inherited Name, so the setter below writes the object's own name
                    // rather than a separate field.
                    return ((OracleScIOTMappingProp)obj).Name;
                },
                delegate ( IOracleScObject obj, string value )
                {
                    ((OracleScIOTMappingProp)obj).Name = value;
                },
                String.Empty,
                24u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10900 );
            standardPropertyDescriptor.Category = basicCategory;
            list4basic.Add( standardPropertyDescriptor );

            //mapping table
            standardPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
                "Mapping Table",
                OracleScPropertyDescriptorKind.IOTMappingTable,
                delegate ( IOracleScObject obj )
                {
                    string temp = ((OracleScIOTMappingProp)obj).MappingTable;
                    return temp;
                },
                delegate ( IOracleScObject obj, string value )
                {
                    ((OracleScIOTMappingProp)obj).MappingTable = value;
                },
                String.Empty,
                1u,
                0u,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10800 );
            standardPropertyDescriptor.Category = basicCategory;
            list4basic.Add( standardPropertyDescriptor );
            ///////////////////////// END BASIC

            #region init category & PropertyDescriptorCollection

            List<IOracleScObjectGenericPropertyDescriptor> list4All = new List<IOracleScObjectGenericPropertyDescriptor>();

            // The basic list is the only one, so the combined list holds exactly three descriptors
            // in the order owner, name, mapping table.
            list4All.AddRange(list4basic);

            return list4All;
            #endregion

        }

    }


    #region Relational IOT Mapping table property

    /// <summary>
    /// Represents properties specific to IOT
    /// </summary>
    internal class OracleScRelIOTMappingProp : OracleScIOTMappingProp
    {
        /// <summary>
        /// Holds this subclass's read-only view of the shared descriptors and is filled in the
        /// static constructor.
        /// </summary>
        private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

        #region Properties

        /// <summary>
        /// Gets the object type.
        /// </summary>
        /// <value>The object type.</value>
        public override OracleScObjectType ObjectType
        {
            get { return OracleScObjectType.RelIOTMappingTable; }
        }

        /// <summary>
        /// Gets the object structural type.
        /// </summary>
        /// <value>The object structural type.</value>
        public override OracleScObjectStructuralType StructuralType
        {
            get { return OracleScObjectStructuralType.Simple; }
        }
        
        #endregion // Properties


        /// <summary>
        /// Runs once before the type is first used. Reading PropertyDescriptors here triggers the
        /// base's lazy build if nothing has done so yet.
        /// </summary>
        static OracleScRelIOTMappingProp( )
        {
            s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections( );
            
            List<IOracleScObjectGenericPropertyDescriptor> list4All = new List<IOracleScObjectGenericPropertyDescriptor>();

            // AddRange copies references, so this collection and the XML variant's collection hold
            // the same descriptor objects.
            list4All.AddRange(OracleScIOTMappingProp.PropertyDescriptors);
            
            // Wrapping the local list in a ReadOnlyCollection keeps callers from adding or
            // removing descriptors through this collection.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>( list4All );
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleScRelIOTMappingProp"/> class.
        /// </summary>
        public OracleScRelIOTMappingProp( )
            : base( )
        {
        }

        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator( OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags )
        {
            // Filtering by type and flags is left to the collection built in the static
            // constructor.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator( type, flags );
        }

        public override void PopulateObjectData( OracleScObjectPopulator populator )
        {
            // The call binds at compile time to the populator overload that best matches this
            // subclass's type, which is why each subclass repeats the same one-line body.
            populator.PopulateObjectData( this );
        }
    }
    #endregion

    #region XML IOT Mapping table property

    /// <summary>
    /// Represents properties specific to IOT
    /// </summary>
    internal class OracleScXMLIOTMappingProp : OracleScIOTMappingProp
    {
        private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

        #region Properties

        /// <summary>
        /// Gets the object type.
        /// </summary>
        /// <value>The object type.</value>
        public override OracleScObjectType ObjectType
        {
            // This value is the only property here that differs from the relational variant.
            get { return OracleScObjectType.XMLIOTMappingTable; }
        }

        /// <summary>
        /// Gets the object structural type.
        /// </summary>
        /// <value>The object structural type.</value>
        public override OracleScObjectStructuralType StructuralType
        {
            get { return OracleScObjectStructuralType.Simple; }
        }
        
        #endregion // Properties

        
        /// <summary>
        /// Built the same way as the relational variant and from the same shared descriptors.
        /// </summary>
        static OracleScXMLIOTMappingProp( )
        {
            s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections( );
            
            List<IOracleScObjectGenericPropertyDescriptor> list4All = new List<IOracleScObjectGenericPropertyDescriptor>();
            
            list4All.AddRange(OracleScIOTMappingProp.PropertyDescriptors);
            
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>( list4All );
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleScXMLIOTMappingProp"/> class.
        /// </summary>
        public OracleScXMLIOTMappingProp( )
            : base( )
        {
        }

        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator( OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags )
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator( type, flags );
        }

        public override void PopulateObjectData( OracleScObjectPopulator populator )
        {
            // As in the relational variant, this call binds to the populator overload for this
            // subclass's own type.
            populator.PopulateObjectData( this );
        }
    }
    #endregion


}
