/*
 * Declares the filterable fields of assembly entries as three string properties that start empty.
 * Each property carries a display-name key, an internal name such as ASSEMBLY_NAME or FILE_SPEC,
 * and the filter marker that CategoryFilterProperties queries by.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleAssembliesFilterProperties : OracleCategoryFilterProperties
	{
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;
		protected string m_vFileSpecification = String.Empty;

		/// <summary>
		/// Owner alone sets Context to 1 on its marker. The other two keep the default, so which
		/// properties a query lists depends on the context set before it.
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
		[OracleFilterPropertyInternalName("ASSEMBLY_NAME")]
		[OracleFilterProperty]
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

		[OracleDisplayName("StrProperty_AssemblyFileSpecification_DisplayName")]
		[OracleFilterPropertyInternalName("FILE_SPEC")]
		[OracleFilterProperty]
		public string FileSpecification
		{
			get
			{
				return m_vFileSpecification;
			}
			set
			{
				m_vFileSpecification = value;
			}
		}

		/// <summary>
		/// The constructor is protected, so outside code uses s_vAssembliesFilterProperties. That
		/// is one shared instance, and its setters change state seen by all its users.
		/// </summary>
		protected OracleAssembliesFilterProperties()
		{
		}

		public static OracleAssembliesFilterProperties s_vAssembliesFilterProperties = new OracleAssembliesFilterProperties();
	}
}
