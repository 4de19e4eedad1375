/*
 * Names a group of property descriptors by a name and a kind, with flag bits that callers may set.
 * DisplayName is computed once and cached. A category of kind None shows its name, and any other
 * kind shows its enum value converted to text by the enum's TypeConverter.
 */
using System.ComponentModel;


namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScPropertyDescriptorCategory : IOracleScPropertyDescriptorCategory, IOracleScNamedEntity, IOracleScDisplayName
	{
		public OracleScPropertyDescriptorCategoryKind Kind
		{
			get
			{
				return this.m_vKind;
			}
		}

		public string DisplayName
		{
			get
			{
				// The cache is filled on first read, so a later change to Name does not change a
				// display name already computed.
				if (m_vDisplayName == null)
				{
					if (this.m_vKind == OracleScPropertyDescriptorCategoryKind.None)
						this.m_vDisplayName = this.m_vName;
					else
					{
						TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(typeof(OracleScPropertyDescriptorCategoryKind));
						m_vDisplayName = tc.ConvertToString(this.m_vKind);
					}
				}
				return this.m_vDisplayName;
			}
		}

		public uint StateFlags
		{
			get
			{
				return this.m_vStateFlags;
			}
			set
			{
				this.m_vStateFlags = value;
			}
		}

		public string Name
		{
			get
			{
				return this.m_vName;
			}
			set
			{
				this.m_vName = value;
			}
		}

		public OracleScPropertyDescriptorCategory(string name, OracleScPropertyDescriptorCategoryKind kind)
		{
			this.m_vName = name;
			this.m_vKind = kind;
		}

		/// <summary>
		/// A shared category with an empty name and kind None, so its display name is the empty
		/// string.
		/// </summary>
		public static OracleScPropertyDescriptorCategory s_vAllPropertiesCategory = new OracleScPropertyDescriptorCategory(string.Empty, OracleScPropertyDescriptorCategoryKind.None);

		protected OracleScPropertyDescriptorCategoryKind m_vKind;
		protected string m_vDisplayName;
		protected uint m_vStateFlags;
		protected string m_vName;
	}
}
