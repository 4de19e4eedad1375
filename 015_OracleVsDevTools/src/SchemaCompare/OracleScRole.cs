/*
 * Represents a database role as a schema-compare object that belongs to no schema. Its file and
 * display names are simply the role name, and it is filed under a fixed security folder. A static
 * constructor builds, once per type, the descriptors through which comparison code reads and
 * writes Name, admin option, default role and OS-granted flags via typed delegates. All instances
 * share that collection, and PopulateObjectData passes the object back to the populator to fill
 * these fields.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.SchemaCompare{
	internal class OracleScRole: OracleScObject{
		protected string m_vUserName;
		protected string m_vAdminOption;
		protected string m_vDefaultRole;
		protected string m_vOsGranted;
		/// <summary>
		/// Shared by all OracleScRole instances; it is built once in the static constructor and
		/// only read after that.
		/// </summary>
		private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

		#region Override properties.
		public override OracleScObjectType ObjectType { get{return OracleScObjectType.Role; } }

		public override OracleScObjectStructuralType  StructuralType { get{ return  OracleScObjectStructuralType.Simple;  } }
		#endregion
		#region Role Properties

		public string UserName { get{ return m_vUserName;} set {m_vUserName = value;} }
		public string AdminOption { get{ return m_vAdminOption;} set {m_vAdminOption = value;} }
		public string DefaultRole { get{ return m_vDefaultRole;} set {m_vDefaultRole = value;} }
		public string OsGranted { get{ return m_vOsGranted;} set {m_vOsGranted = value;} }

		public override string ObjectDisplayType{
			get{
				if(string.IsNullOrEmpty(objectDisplayType)){
					// The localized label is fetched from resources on first read and then reused.
					objectDisplayType = OracleSVCRes.GetString(OracleRESStr.NodeTypeRole);
				}
				return objectDisplayType;
			}
		}
		public override string FolderName{
			get{
                // The escaped backslash yields the two-level folder path Security\Roles.
                return "Security\\Roles";
			}
		}
		public override string FileName{
			get{
				// Returns Name directly, uncached and without a schema prefix, so it follows any
				// later change to Name.
				return Name;
			}
		}
		public override string ObjectDisplayName{
			get{
				// Also the bare role name: a role named APP_READ is shown as APP_READ, not in
				// SCHEMA.NAME form.
				return Name;
			}
		}
		public override string SchemaName{
			// Always empty, unlike database links and sequences, which resolve a schema through
			// OracleScSqlGeneratorUtils.
			get{return string.Empty;}
		}

		#endregion

		static OracleScRole(){
			s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();
			#region Category - Basic
			OracleScPropertyDescriptorCategory vCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.RoleBasic );
			// Category-level flag for the Basic group; each descriptor below also carries its own
			// flags.
			vCategory.StateFlags = (uint)OracleScPropertyDescriptorFlags.DefaultComparable;
			List<IOracleScObjectGenericPropertyDescriptor> vPropList = new List<IOracleScObjectGenericPropertyDescriptor>();

			// Name is the only identifier. There is no Owner descriptor with ParentIdentifier,
			// matching the empty SchemaName. The delegates cast with as, so they must only receive
			// OracleScRole instances.
			IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Name", OracleScPropertyDescriptorKind.RoleName, new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x)
			{ return (x as OracleScRole).Name; }),
				new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s)
				{ (x as OracleScRole).Name = s; }),
				string.Empty, (uint)OracleScPropertyDescriptorFlags.Comparable | (uint)OracleScPropertyDescriptorFlags.AlwaysComparable | (uint)OracleScPropertyDescriptorFlags.Identifier, 0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			// Admin Option, Default Role and OS Granted share one setup: Comparable plus
			// DefaultComparable, an empty-string default and the default string comparer.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Admin Option", OracleScPropertyDescriptorKind.RoleAdminOption, new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x)
			{ return (x as OracleScRole).AdminOption; }), new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s)
			{ (x as OracleScRole).AdminOption = s; }),
				string.Empty, (uint)OracleScPropertyDescriptorFlags.Comparable | (uint)OracleScPropertyDescriptorFlags.DefaultComparable, 0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Default Role", OracleScPropertyDescriptorKind.RoleDefaultRole, new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x)
			{ return (x as OracleScRole).DefaultRole; }), new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s)
			{ (x as OracleScRole).DefaultRole = s; }),
				string.Empty, (uint)OracleScPropertyDescriptorFlags.Comparable | (uint)OracleScPropertyDescriptorFlags.DefaultComparable, 0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("OS Granted", OracleScPropertyDescriptorKind.RoleOSGranted, new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x)
			{ return (x as OracleScRole).OsGranted; }), new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s)
			{ (x as OracleScRole).OsGranted = s; }),
				string.Empty, (uint)OracleScPropertyDescriptorFlags.Comparable | (uint)OracleScPropertyDescriptorFlags.DefaultComparable, 0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10700);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			// Wrapped read-only, so callers enumerating descriptors cannot change the shared list.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vPropList);

			#endregion


		}
		public OracleScRole(){
		}
		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			// Filtering by type and flags is left to the shared collection.
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
		}
		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
			// Passing this as OracleScRole selects the populator overload for roles.
			populator.PopulateObjectData(this);
		}
	}
}
