/*
 * Defines two schema-compare object types for XML views: a composite view, and the simple column
 * objects tied to one view by its name. Each class keeps its values in plain string properties. In
 * its static constructor, each class builds one shared read-only list of value property
 * descriptors, whose getter and setter delegates read and write those properties.
 * GetPropertyDescriptorsEnumerator exposes that list filtered by descriptor type and flags, so
 * generic code can read, write and compare these objects through the descriptors. The view also
 * derives its file name and display name from SchemaName and Name and caches both on first read.
 * Both classes pass themselves to a populator to be filled.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ORTNamespace = Oracle.VsDevTools;
 
namespace Oracle.VsDevTools.SchemaCompare
{
	/// <summary>
	/// Simple object for one column of an XML view. Its Name descriptor carries the Identifier
	/// flag, and its View Name descriptor carries the ParentIdentifier flag.
	/// </summary>
	internal class OracleScXMLViewColumn : OracleScObject
	{
		public override OracleScObjectType ObjectType
		{
			get { return OracleScObjectType.XMLViewColumn; }
		}

		public override OracleScObjectStructuralType StructuralType
		{
			get { return OracleScObjectStructuralType.Simple; }
		}

		#region "Simple Properties"
		
		#region field members 
		/// <summary>
		/// Backing fields for the join properties below; they stay null until a populator or a
		/// descriptor setter assigns them.
		/// </summary>
		protected String m_vOwner;
		protected String m_vViewName;
		protected String m_vXMLSchema;
		protected String m_vSchemaOwner;
		protected String m_vElementName;
		#endregion 

		#region Join Properties
		public String Owner { get { return m_vOwner; } set { m_vOwner = value; } }
		public String ViewName { get { return m_vViewName; } set { m_vViewName = value; } }
		public String XMLSchema { get { return m_vXMLSchema; } set { m_vXMLSchema = value; } }
		public String SchemaOwner { get { return m_vSchemaOwner; } set { m_vSchemaOwner = value; } }
		public String ElementName { get { return m_vElementName; } set { m_vElementName = value; } }
		#endregion
		
		#endregion 
		
		#region PropertyDescriptor

		#region "Property Descriptors"

		/// <summary>
		/// Shared by every column instance. It is filled once by the static constructor, which the
		/// runtime runs before the type is first used.
		/// </summary>
		private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

		static OracleScXMLViewColumn()
		{
			// A single Basic category, whose state flags hold DefaultComparable, is attached to
			// every descriptor below.
			s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();
			OracleScPropertyDescriptorCategory basicCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.XMLViewColumnBasic);
			basicCategory.StateFlags = (uint)(OracleScPropertyDescriptorFlags.DefaultComparable);

			// Only this constructor holds the list, so once it is wrapped read-only at the end,
			// the set of descriptors cannot change.
			List<IOracleScObjectGenericPropertyDescriptor> objPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

			IOracleScObjectGenericPropertyDescriptor pd_ACTION = null;

			// The getter and setter cast the object with as, so they must only receive an
			// OracleScXMLViewColumn; any other object makes the null result throw
			// NullReferenceException. Owner carries no flags, unlike the later descriptors marked
			// Comparable. The flag arguments are cast to uint, so a value from the state-flags
			// enum fits the same slot. The last numeric argument starts at 11000 and drops by 100
			// for each descriptor added after it.
			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("Owner",
			                                                   OracleScPropertyDescriptorKind.XMLViewColumnOwner,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLViewColumn).Owner; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLViewColumn).Owner = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorStateFlags.None),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   11000);
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);

			// View Name is flagged ParentIdentifier only, which ties the column to its view
			// without making the value Comparable.
			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("View Name",
			                                                   OracleScPropertyDescriptorKind.XMLViewColumnViewName,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLViewColumn).ViewName; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLViewColumn).ViewName = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorFlags.ParentIdentifier),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   10900);
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);
			
			// Reads the inherited Name property. It is the only column descriptor flagged
			// Identifier, and it is also Comparable and AlwaysComparable.
			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("Name",
			                                                   OracleScPropertyDescriptorKind.XMLViewColumnName,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLViewColumn).Name; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLViewColumn).Name = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.AlwaysComparable | OracleScPropertyDescriptorFlags.Identifier),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   10800);
			
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);

			// XML Schema and the Schema Owner descriptor after it are both flagged Comparable and
			// AlwaysComparable.
			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("XML Schema",
			                                                   OracleScPropertyDescriptorKind.XMLViewColumnXMLSchema,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLViewColumn).XMLSchema; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLViewColumn).XMLSchema = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.AlwaysComparable),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   10700);
			
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);

			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("Schema Owner",
			                                                   OracleScPropertyDescriptorKind.XMLViewColumnSchemaOwner,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLViewColumn).SchemaOwner; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLViewColumn).SchemaOwner = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.AlwaysComparable),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   10600);
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);
			
			// Element Name pairs Comparable with DefaultComparable rather than with
			// AlwaysComparable.
			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("Element Name",
			                                                   OracleScPropertyDescriptorKind.XMLViewColumnElementName,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLViewColumn).ElementName; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLViewColumn).ElementName = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.DefaultComparable),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   10500);
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);
			
			// Publishes the six column descriptors; the read-only wrapper offers no way to add or
			// remove entries.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
			    new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(objPropertyDescriptors);
		}

		public OracleScXMLViewColumn()
		{
		}

		/// <summary>
		/// Delegates to the shared static collection, so every column instance answers with the
		/// same descriptor objects, filtered by the requested type and flags.
		/// </summary>
		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{ return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags); }

		#endregion

		#endregion

		#region PopulateObjectData

		/// <summary>
		/// Passes this object to the populator. The call is bound using this class's static type,
		/// so the populator's overload for OracleScXMLViewColumn is chosen if one exists.
		/// </summary>
		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
			populator.PopulateObjectData(this);
		}

		#endregion
	}

	/// <summary>
	/// Composite object for the XML view itself. Both its display name and its file name are
	/// SchemaName, a dot, and Name.
	/// </summary>
	internal class OracleScXMLView : OracleScObject
	{
		public override OracleScObjectType ObjectType
		{
			get { return OracleScObjectType.XMLView; }
		}

		public override OracleScObjectStructuralType StructuralType
		{
			get { return OracleScObjectStructuralType.Composite; }
		}

		#region Simple Properties

		#region field members
		/// <summary>
		/// The backing fields start null. Text and ObjIdentifier exist only on the view, not on its
		/// columns.
		/// </summary>
		protected String m_vOwner;
		protected String m_vXMLSchema;
		protected String m_vSchemaOwner;
		protected String m_vElementName;
		protected String m_vText;
		protected String m_vObjIdentifier;
		#endregion

		#region Join Properties
		public String Owner { get { return m_vOwner; } set { m_vOwner = value; } }
		public String XMLSchema { get { return m_vXMLSchema; } set { m_vXMLSchema = value; } }
		public String SchemaOwner { get { return m_vSchemaOwner; } set { m_vSchemaOwner = value; } }
		public String ElementName { get { return m_vElementName; } set { m_vElementName = value; } }
		public String Text { get { return m_vText; } set { m_vText = value; } }
		public String ObjIdentifier { get { return m_vObjIdentifier; } set { m_vObjIdentifier = value; } }

		/// <summary>
		/// Localized view label, looked up on first read and cached in the inherited field.
		/// </summary>
		public override String ObjectDisplayType
		{
		    get
		    {
		        if (string.IsNullOrEmpty(objectDisplayType))
		        {
		            objectDisplayType = OracleSVCRes.GetString(OracleRESStr.MsgView);
		        }
		        return objectDisplayType;
		    }
		}
		
		/// <summary>
		/// Views are filed under a Views folder.
		/// </summary>
		public override String FolderName
		{
			get {return "Views";}
		}

        /// <summary>
        /// Built on first read from SchemaName and the inherited Name. Schema "HR" and name
        /// "EMP_XV" give "HR.EMP_XV". The cached value is kept even if either part changes later.
        /// </summary>
        public override string FileName
        {
            get {
            	if (string.IsNullOrEmpty(fileName))
            	{
                    fileName = string.Format("{0}.{1}", SchemaName, Name);
            	}
            	return fileName;
            }
        }

		/// <summary>
		/// Uses the same format as FileName but is cached in its own field. It also keeps the first
		/// result until that field is cleared.
		/// </summary>
		public override String ObjectDisplayName
		{
			get
			{
				if (string.IsNullOrEmpty(objectDisplayName))
				{
					String folderPnString = "{0}.{1}";
					objectDisplayName = String.Format(folderPnString, SchemaName, Name);
				}
				return objectDisplayName;
			}
		}

		/// <summary>
		/// Not cached: each read asks OracleScSqlGeneratorUtils.GetSchemaName, unlike FileName and
		/// ObjectDisplayName, which keep their first result.
		/// </summary>
		public override String SchemaName
		{
			get
			{
				return OracleScSqlGeneratorUtils.GetSchemaName(this);
			}
		}
		#endregion

		#endregion

		#region PropertyDescriptor

		#region "Property Descriptors"

		/// <summary>
		/// Descriptor set shared by all views, filled once by the static constructor below.
		/// </summary>
		private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
				
		static OracleScXMLView()
		{
			s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();
			
			// Basic category with DefaultComparable state, attached to every view descriptor
			// below.
			OracleScPropertyDescriptorCategory basicCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.XMLViewBasic);
			basicCategory.StateFlags = (uint)(OracleScPropertyDescriptorFlags.DefaultComparable);

			List<IOracleScObjectGenericPropertyDescriptor> objPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();

			IOracleScObjectGenericPropertyDescriptor pd_ACTION = null;


			// As in the column class, the delegates cast with as, so they need an OracleScXMLView.
			// Owner carries no flags. The numeric argument again starts at 11000 and drops by 100
			// for each descriptor added after it.
			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("Owner",
			                                                   OracleScPropertyDescriptorKind.XMLViewOwner,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLView).Owner; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLView).Owner = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorStateFlags.None),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   11000);
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);
			
			// Name is the only view descriptor flagged Identifier. Unlike the column class, no
			// view descriptor is flagged ParentIdentifier.
			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("Name",
			                                                   OracleScPropertyDescriptorKind.XMLViewName,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLView).Name; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLView).Name = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.AlwaysComparable | OracleScPropertyDescriptorFlags.Identifier),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   10900);
			
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);

			// XML Schema is flagged Comparable and AlwaysComparable.
			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("XML Schema",
			                                                   OracleScPropertyDescriptorKind.XMLViewXMLSchema,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLView).XMLSchema; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLView).XMLSchema = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.AlwaysComparable),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   10800);
			
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);

			// Schema Owner gets no flags here, whereas the column's Schema Owner descriptor is
			// Comparable and AlwaysComparable.
			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("Schema Owner",
			                                                   OracleScPropertyDescriptorKind.XMLViewSchemaOwner,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLView).SchemaOwner; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLView).SchemaOwner = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorStateFlags.None),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   10700);
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);
			
			// Element Name, Text and Object Identifier are each flagged Comparable and
			// DefaultComparable.
			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("Element Name",
			                                                   OracleScPropertyDescriptorKind.XMLViewElementName,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLView).ElementName; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLView).ElementName = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.DefaultComparable),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   10600);
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);
			
			// Text is compared with the same default string comparer as every other value here.
			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("Text",
			                                                   OracleScPropertyDescriptorKind.XMLViewText,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLView).Text; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLView).Text = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.DefaultComparable),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   10500);
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);
			
			pd_ACTION = new OracleScObjectValuePropertyDescriptor<String>("Object Identifier",
			                                                   OracleScPropertyDescriptorKind.XMLViewObjIdentifier,
			                                                   delegate(IOracleScObject c) { return (c as OracleScXMLView).ObjIdentifier; },
			                                                   delegate(IOracleScObject c, String v) { (c as OracleScXMLView).ObjIdentifier = v; },
			                                                   String.Empty,
			                                                   (uint)(OracleScPropertyDescriptorFlags.Comparable | OracleScPropertyDescriptorFlags.DefaultComparable),
			                                                   (uint)(OracleScPropertyDescriptorFlags.None),
			                                                   OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
			                                                   10400);
			pd_ACTION.Category = basicCategory;
			objPropertyDescriptors.Add(pd_ACTION);
			
			// Wrapped read-only once all seven descriptors are added, which fixes the set for
			// every view.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
			    new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(objPropertyDescriptors);
		}
		
		public OracleScXMLView()
		{
		}

		/// <summary>
		/// Every view shares the static collection, so each request filters the same seven
		/// descriptors.
		/// </summary>
		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{ return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags); }
		#endregion

		#endregion

		#region PopulateObjectData

		/// <summary>
		/// As with the column class, the populator call is bound using this class's static type.
		/// </summary>
		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
			populator.PopulateObjectData(this);
		}

		#endregion
	}
}
