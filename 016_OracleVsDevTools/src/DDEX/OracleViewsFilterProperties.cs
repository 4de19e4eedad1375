/*
 * Declares the filterable fields of view entries: Owner and Name strings and a Kind of type
 * OracleConditionValueViewKind. Each is tagged with a display-name key, an internal name such as
 * VIEW_KIND, and the filter marker.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleViewsFilterProperties : OracleCategoryFilterProperties
	{
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;
		/// <summary>
		/// Kind starts at its enum's numeric 0, and the strings start empty.
		/// </summary>
		protected OracleConditionValueViewKind m_vKind = 0;

		/// <summary>
		/// Owner alone sets Context to 1.
		/// </summary>
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		[OracleFilterPropertyInternalName("OWNER")]
		[OracleFilterProperty(Context = 0x00000001)]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("VIEW_NAME")]
		[OracleFilterProperty()]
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

		[OracleDisplayName("StrProperty_ViewKind_DisplayName")]
		[OracleFilterPropertyInternalName("VIEW_KIND")]
		[OracleFilterProperty()]
		public OracleConditionValueViewKind Kind
		{
			get
			{
				return m_vKind;
			}
			set
			{
				m_vKind = value;
			}
		}

		/// <summary>
		/// Outside code uses the shared s_vViewsFilterProperties instance, because the constructor
		/// is protected.
		/// </summary>
		protected OracleViewsFilterProperties()
		{
		}

		public static OracleViewsFilterProperties s_vViewsFilterProperties = new OracleViewsFilterProperties();
	}
}
