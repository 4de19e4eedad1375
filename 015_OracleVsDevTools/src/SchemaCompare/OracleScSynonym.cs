/*
 * Models an Oracle synonym for schema comparison: four string fields hold the synonym's owner and
 * the owner, name and database link of its target, each behind a plain get/set property. A static
 * constructor builds one descriptor list per type, with getter and setter delegates over those
 * properties, and every instance hands out that shared list. Display type, file name and display
 * name are computed on first read and cached in inherited fields, while SchemaName is recomputed
 * on every read.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScSynonym : OracleScObject
	{
		/// <summary>
		/// The backing fields have no validation, so null, empty and duplicate values are stored as
		/// given.
		/// </summary>
		protected string m_vOwner;
		protected string m_vObjectOwner;
		protected string m_vObjectName;
		protected string m_vDbLink;

		private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

		public override OracleScObjectType ObjectType
		{
			get { return OracleScObjectType.Synonym; }
		}

		public override OracleScObjectStructuralType StructuralType
		{
			get { return OracleScObjectStructuralType.Simple; }
		}

		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}

		public string ObjectOwner
		{
			get { return m_vObjectOwner; }
			set { m_vObjectOwner = value; }
		}

		public string ObjectName
		{
			get { return m_vObjectName; }
			set { m_vObjectName = value; }
		}

		public string DbLink
		{
			get { return m_vDbLink; }
			set { m_vDbLink = value; }
		}

		public override string ObjectDisplayType
		{
			get
			{
				// The value is cached only when the resource lookup returns a non-empty string; an
				// empty result is looked up again on the next read.
				if (String.IsNullOrEmpty(objectDisplayType))
				{
					objectDisplayType = OracleSVCRes.GetString(OracleRESStr.MsgSynonym);
				}

				return objectDisplayType;
			}
		}

		public override string FolderName
		{
			get { return "Synonyms"; }
		}

		public override string FileName
		{
			get
			{
				if (String.IsNullOrEmpty(fileName))
				{
					// This is built once from SchemaName and Name, so schema "HR" and name
					// "EMP_SYN" give "HR.EMP_SYN"; changing Name afterwards does not refresh the
					// cached value.
					fileName = String.Format("{0}.{1}", SchemaName, Name);
				}

				return fileName;
			}
		}

		public override string ObjectDisplayName
		{
			get
			{
				// This uses the same format and caching as FileName but its own field, so the two
				// can differ if Name changes between their first reads.
				if (String.IsNullOrEmpty(objectDisplayName))
				{
					string vDisplayFormat = "{0}.{1}";
					objectDisplayName = String.Format(vDisplayFormat, SchemaName, Name);
				}

				return objectDisplayName;
			}
		}

		public override string SchemaName
		{
			// This is not cached: each read calls the helper with this object, and FileName and
			// ObjectDisplayName keep whatever it returned on their first read.
			get { return OracleScSqlGeneratorUtils.GetSchemaName(this); }
		}

		/// <summary>
		/// This runs once before the type is first used, so all synonyms share the same category
		/// and descriptor objects, stored in the listed order with their trailing arguments passed
		/// through unchanged.
		/// </summary>
		static OracleScSynonym()
		{
			s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();
			OracleScPropertyDescriptorCategory vBasic = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.SynonymBasic);
			vBasic.StateFlags = 4;

			List<IOracleScObjectGenericPropertyDescriptor> vPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
			IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor;

			// The delegates cast with as, so they require an OracleScSynonym; any other object
			// yields null, and the property access throws a NullReferenceException.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
					"Owner",
					OracleScPropertyDescriptorKind.SynonymOwner,
					delegate(IOracleScObject vObject) { return (vObject as OracleScSynonym).Owner; },
					delegate(IOracleScObject vObject, string vValue) { (vObject as OracleScSynonym).Owner = vValue; },
					String.Empty,
					16,
					0,
					OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
					11000);
			vPropertyDescriptor.Category = vBasic;
			vPropertyDescriptors.Add(vPropertyDescriptor);

			// This reads and writes the inherited Name, not a field declared in this class.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				"Name",
				OracleScPropertyDescriptorKind.SynonymName,
				delegate(IOracleScObject vObject) { return (vObject as OracleScSynonym).Name; },
				delegate(IOracleScObject vObject, string vValue) { (vObject as OracleScSynonym).Name = vValue; },
				String.Empty,
				11,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10900);
			vPropertyDescriptor.Category = vBasic;
			vPropertyDescriptors.Add(vPropertyDescriptor);

			// Unlike its neighbours, this one is an OracleScOwnerValuePropertyDescriptor, over the
			// target object's owner.
			vPropertyDescriptor = new OracleScOwnerValuePropertyDescriptor<string>(
				"Synonym Object Owner",
				OracleScPropertyDescriptorKind.SynonymSynonymObjectOwner,
				delegate(IOracleScObject vObject) { return (vObject as OracleScSynonym).ObjectOwner; },
				delegate(IOracleScObject vObject, string vValue) { (vObject as OracleScSynonym).ObjectOwner = vValue; },
				String.Empty,
				5,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10800);
			vPropertyDescriptor.Category = vBasic;
			vPropertyDescriptors.Add(vPropertyDescriptor);

			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				"Synonym Object Name",
				OracleScPropertyDescriptorKind.SynonymSynonymObjectName,
				delegate(IOracleScObject vObject) { return (vObject as OracleScSynonym).ObjectName; },
				delegate(IOracleScObject vObject, string vValue) { (vObject as OracleScSynonym).ObjectName = vValue; },
				String.Empty,
				5,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10700);
			vPropertyDescriptor.Category = vBasic;
			vPropertyDescriptors.Add(vPropertyDescriptor);

			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
				"Synonym DbLink",
				OracleScPropertyDescriptorKind.SynonymSynonymDbLink,
				delegate(IOracleScObject vObject) { return (vObject as OracleScSynonym).DbLink; },
				delegate(IOracleScObject vObject, string vValue) { (vObject as OracleScSynonym).DbLink = vValue; },
				String.Empty,
				5,
				0,
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10600);
			vPropertyDescriptor.Category = vBasic;
			vPropertyDescriptors.Add(vPropertyDescriptor);

			// The list is local, so once it is wrapped in a ReadOnlyCollection nothing holds a
			// reference that could change the shared set.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(
				vPropertyDescriptors);
		}

		public OracleScSynonym()
		{
		}

		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			// The result does not depend on instance state: type and flags go straight to the
			// shared static collection.
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
		}

		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
 			// This passes itself with static type OracleScSynonym, so overload resolution picks
 			// the populator's most specific PopulateObjectData overload that accepts it.
 			populator.PopulateObjectData(this);
		}
	}

}
