using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
	/// <summary>
	/// The User object.
	/// </summary>
	internal class OracleScUser : OracleScObject
	{
#region Static code that generates static collection of PropertyDescriptors
		/// <summary>
		/// Built once for the type and shared by all users; it holds only the Name descriptor.
		/// </summary>
		private static readonly OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

		static OracleScUser()
		{
			// The descriptor casts to OracleScUser directly, since Name is the only property
			// compared for a user.
			s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

			OracleScPropertyDescriptorCategory vBasicCategory =
				new OracleScPropertyDescriptorCategory(@"Basic", OracleScPropertyDescriptorCategoryKind.UserBasic);
			// State flags follow the same value used for the Basic category of the other object
			// types.
			vBasicCategory.StateFlags = 4u;

			List<IOracleScObjectGenericPropertyDescriptor> vlAllPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
			IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor;

			// User Name property
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				@"Name",
				OracleScPropertyDescriptorKind.UserName,
				delegate(IOracleScObject o) { return ((OracleScUser)o).Name; },
				delegate(IOracleScObject o, string v) { ((OracleScUser)o).Name = v; },
				string.Empty,
				11u,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				11000);
			vPropertyDescriptor.Category = vBasicCategory;
			vlAllPropertyDescriptors.Add(vPropertyDescriptor);

			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vlAllPropertyDescriptors);
		}
#endregion Static code that generates static collection of PropertyDescriptors
	
		/// <summary>
		/// The object type.
		/// </summary>
		public override OracleScObjectType ObjectType
		{ 
			get { return OracleScObjectType.User; }
		}

		/// <summary>
		/// The object structural type.
		/// </summary>
		public override OracleScObjectStructuralType StructuralType
		{ 
			get { return OracleScObjectStructuralType.Simple; }
		}

		/// <summary>
		/// The display name of the object type.
		/// </summary>
		public override string ObjectDisplayType
		{ 
			get 
			{ 
				// The display text is looked up from resources on first use and cached; a resource
				// that returns empty is looked up again on each call.
				if (string.IsNullOrEmpty(objectDisplayType))
				{
					objectDisplayType = OracleSVCRes.GetString(OracleRESStr.NodeTypeUser);
				}

				return objectDisplayType; 
			}
		}

		/// <summary>
		/// The folder name of the object.
		/// </summary>
		public override string FolderName
		{ 
			// Users are placed under this fixed folder regardless of schema, since a user does not
			// belong to a schema.
			get { return @"Security\Users"; }
		}

		/// <summary>
		/// The file name of the object.
		/// </summary>
		public override string FileName
		{ 
			// File name and display name are both the bare Name, so two users with the same name
			// map to the same file.
			get { return Name; }
		}
		
		/// <summary>
		/// The display name of the object.
		/// </summary>
		public override string ObjectDisplayName
		{ 
			get { return Name; }
		}

		/// <summary>
		/// The schema name of the object.
		/// </summary>
		public override string SchemaName
		{ 
			// Always empty: users are not scoped to a schema, unlike the constraint and index
			// expression types.
			get { return string.Empty; }
		}

		/// <summary>
		/// The default constructor.
		/// </summary>
		public OracleScUser()
        {}

		/// <summary>
		/// Returns enumerator for 'OracleScPropertyDescriptor' objects of the specified type.
		/// </summary>
		/// <returns>PropertyDescriptor enumerator.</returns>
		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
		}

		/// <summary>
		/// Populate data of the RESTORED OBJECT class instance.
		/// </summary>
		/// <param name="populator">Object populator.</param>
		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
			// Filling in data is handed back to the populator, which picks its overload from the
			// static type OracleScUser.
			populator.PopulateObjectData(this);
		}
	}
}
