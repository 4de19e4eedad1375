/*
 * Represents a database link as a schema-compare object with owner, user name and host stored as
 * plain strings. A static constructor builds, once per type, the property descriptors that give
 * comparison code typed getter and setter delegates over those values and over Name. All instances
 * share that descriptor collection. The file and display names are built lazily from SchemaName
 * and Name and cached in base-class fields, so they keep their first non-empty value even if
 * either property changes later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.SchemaCompare{
	internal class OracleScDbLink: OracleScObject{
		#region Fields.
		protected string m_vOwner;
		protected string m_vUsername;
		protected string m_vHost;
		/// <summary>
		/// Shared by every OracleScDbLink instance; it is filled once by the static constructor and
		/// only read afterwards.
		/// </summary>
		private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
		#endregion

		#region Override properties.
		public override OracleScObjectType ObjectType { get { return (OracleScObjectType.DbLink); } }
		public override string FolderName { get { return "Scripts"; } }
		public override string FileName {
			get {
				// Built on first read and cached. For example, SchemaName HR and Name REMOTE give
				// HR.DBLink.REMOTE, and later reads return that string unchanged.
				if( string.IsNullOrEmpty( fileName ) ) {
					fileName = string.Format( "{0}.DBLink.{1}", SchemaName, Name );
				}
				return fileName;
			}
		}
		public override string SchemaName {
			get {
				// Looked up through OracleScSqlGeneratorUtils on first read and cached. A null or
				// empty result is not kept, so the lookup runs again on the next read.
				if( string.IsNullOrEmpty( schemaName ) ) {
					schemaName = OracleScSqlGeneratorUtils.GetSchemaName( this );
				}
				return schemaName;
			}
		}
		public override string ObjectDisplayName {
			get {
				if( string.IsNullOrEmpty( objectDisplayName ) ) {
					string fmt = "{0}.{1}";
					// Same schema-qualified form as the file name but without the DBLink tag, for
					// example HR.REMOTE.
					objectDisplayName = string.Format( fmt, SchemaName, Name );
				}
				return objectDisplayName;
			}
		}
		public override OracleScObjectStructuralType StructuralType { get { return OracleScObjectStructuralType.Simple; } }
		#endregion
		#region DbLink Properties
		public string Owner { get {return m_vOwner;} set {m_vOwner = value;} }
		public string Username { get {return m_vUsername;} set {m_vUsername = value;} }
		public string Host { get {return m_vHost;} set {m_vHost = value;} }
		#endregion
		public override string ObjectDisplayType{
			get{
				// The localized type label is fetched from resources once and reused on later
				// reads.
				if(string.IsNullOrEmpty(objectDisplayType)){
                    objectDisplayType = OracleSVCRes.GetString(OracleRESStr.NodeTypeDBLink);
				}
				return objectDisplayType;
			}
		}
		static OracleScDbLink(){
			s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();
			#region Category - Basic
			OracleScPropertyDescriptorCategory vCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.DbLinkBasic );
			// Category flags apply to the whole Basic group; each descriptor below carries its own
			// flags as well.
			vCategory.StateFlags = (uint)OracleScPropertyDescriptorFlags.DefaultComparable;

			List<IOracleScObjectGenericPropertyDescriptor> vPropList = new List<IOracleScObjectGenericPropertyDescriptor>();
			// Owner carries only ParentIdentifier and not Comparable, unlike the other three
			// descriptors. The delegates cast with as, so they must only be given OracleScDbLink
			// instances, or they dereference null.
			IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Owner", OracleScPropertyDescriptorKind.DbLinkOwner, new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScDbLink).Owner; }), new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScDbLink).Owner = s; }), string.Empty, (uint)OracleScPropertyDescriptorFlags.ParentIdentifier, 0,OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			// Name is the one descriptor flagged Identifier, combined with Comparable and
			// AlwaysComparable.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Name", OracleScPropertyDescriptorKind.DbLinkName, new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScDbLink).Name; }), new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScDbLink).Name = s; }), string.Empty, (uint)OracleScPropertyDescriptorFlags.Comparable | (uint)OracleScPropertyDescriptorFlags.AlwaysComparable | (uint)OracleScPropertyDescriptorFlags.Identifier, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			// Username and Host use the same setup: Comparable plus DefaultComparable, an
			// empty-string default and the default string comparer.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Username", OracleScPropertyDescriptorKind.DbLinkUsername, new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScDbLink).Username; }), new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScDbLink).Username = s; }), string.Empty, (uint)OracleScPropertyDescriptorFlags.Comparable|(uint)OracleScPropertyDescriptorFlags.DefaultComparable, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Host", OracleScPropertyDescriptorKind.DbLinkHost, new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScDbLink).Host; }), new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScDbLink).Host = s; }), string.Empty, (uint)OracleScPropertyDescriptorFlags.Comparable|(uint)OracleScPropertyDescriptorFlags.DefaultComparable, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10700);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			// The list is wrapped read-only, so enumerating callers cannot add or remove
			// descriptors from the shared set.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vPropList);

			#endregion

		}


        #region Constructor and Methods that override base methods.
		public OracleScDbLink(){
		}


		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			// Filtering by descriptor type and flags is left to the shared collection; this
			// override only selects this type's set.
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type,flags);
		}
		public override void PopulateObjectData(OracleScObjectPopulator populator){
			// Passing this with its static type OracleScDbLink lets overload resolution pick the
			// populator method for database links.
			populator.PopulateObjectData(this);
		}
        #endregion
	}
}
