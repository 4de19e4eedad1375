/*
 * Holds one code object's source for schema comparison: an owner, a name, and the text kept both
 * as one string and as a list of lines. The Source setter splits text into Lines, and the Source
 * getter rebuilds the text from Lines when none is cached. A static constructor builds one
 * descriptor set that every instance shares, and GetPropertyDescriptorsEnumerator returns it
 * filtered by type and flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;


namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScCodeObjectSource : OracleScObject
	{
		public override OracleScObjectType ObjectType
		{
			get
			{
				return OracleScObjectType.CodeObjectSource;
			}
		}

		public override OracleScObjectStructuralType StructuralType
		{
			get
			{
				return OracleScObjectStructuralType.Simple;
			}
		}

		/// <summary>
		/// Returns the live list rather than a copy, so callers that add lines change this object,
		/// but a Source string already cached is not rebuilt afterwards.
		/// </summary>
		public List<string> Lines
		{
			get
			{
				return this.m_vLines;
			}
		}

		public string Owner
		{
			get
			{
				return this.m_vOwner;
			}
			set
			{
				this.m_vOwner = value;
			}
		}

		public string Source
		{
			get
			{
				// Joins the lines with no separator and caches the result. With an empty list the
				// result is an empty string, so after Source is set to null the getter returns "".
				if (m_vSource == null)
				{
					StringBuilder sb = new StringBuilder(string.Empty);
					foreach (string line in this.m_vLines)
					{
						sb.Append(line);
					}
					this.m_vSource = sb.ToString();
				}
				return this.m_vSource;
			}
			set
			{
				// Splitting on '\n' with StringSplitOptions.None keeps empty entries and any '\r':
				// "a\r\nb\n" becomes "a\r", "b" and "". Assigning the value already stored leaves
				// Lines untouched.
				if (this.m_vSource != value)
				{
					this.m_vSource = value;
					this.m_vLines.Clear();
					if (value != null)
						this.m_vLines.AddRange(value.Split(new char[] { '\n' }, StringSplitOptions.None));
				}
			}
		}

		protected string m_vOwner;
		protected string m_vSource;
		protected List<string> m_vLines = new List<string>();

		private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

		/// <summary>
		/// Each descriptor pairs a display name and kind with getter and setter delegates that
		/// downcast the generic object to this class. It also carries a default, two flag words, a
		/// comparer and a number, and all three descriptors share the Basic category.
		/// </summary>
		static OracleScCodeObjectSource()
		{
			s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

			OracleScPropertyDescriptorCategory category = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.CodeObjectSourceBasic);
			category.StateFlags = (uint)(4);

			List<IOracleScObjectGenericPropertyDescriptor> list = new List<IOracleScObjectGenericPropertyDescriptor>();

			IOracleScObjectGenericPropertyDescriptor propDesc;

			propDesc = new OracleScObjectValuePropertyDescriptor<string>(
				"Owner",
				OracleScPropertyDescriptorKind.CodeObjectSourceOwner,
				delegate (IOracleScObject x) { return (x as OracleScCodeObjectSource).Owner; },
				delegate (IOracleScObject x, string s) { (x as OracleScCodeObjectSource).Owner = s; },
				string.Empty,
				(uint)(0),
				(uint)(0),
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				11000);
			propDesc.Category = category;
			list.Add(propDesc);

			propDesc = new OracleScObjectValuePropertyDescriptor<string>(
				"Name",
				OracleScPropertyDescriptorKind.CodeObjectSourceName,
				delegate (IOracleScObject x) { return (x as OracleScCodeObjectSource).Name; },
				delegate (IOracleScObject x, string s) { (x as OracleScCodeObjectSource).Name = s; },
				string.Empty,
				(uint)(16),
				(uint)(0),
				OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
				10900);
			propDesc.Category = category;
			list.Add(propDesc);

			// Source is compared with the text comparer, not the string comparer used for Owner
			// and Name.
			propDesc = new OracleScObjectValuePropertyDescriptor<string>(
				"Source",
				OracleScPropertyDescriptorKind.CodeObjectSourceSource,
				delegate (IOracleScObject x) { return (x as OracleScCodeObjectSource).Source; },
				delegate (IOracleScObject x, string s) { (x as OracleScCodeObjectSource).Source = s; },
				string.Empty,
				(uint)(5),
				(uint)(0),
				OracleScPropertyDescriptorComparers.s_vDefaultTextComparer,
				10800);
			propDesc.Category = category;
			list.Add(propDesc);

			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(list);
		}

		public OracleScCodeObjectSource()
		{
		}

		/// <summary>
		/// The cast makes the compiler bind the populator overload that takes OracleScObject, not
		/// one for this class.
		/// </summary>
		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
			populator.PopulateObjectData((OracleScObject)this);
		}

		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
		}
	}
}
