/*
 * Holds one shared set of assembly filter values that the base class lists through TypeDescriptor.
 * Each property is a plain get/set over a protected field. Each is tagged with a filter attribute,
 * an internal name and a display-name resource key.
 */
using System;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// Only a protected constructor exists, so s_vAssembliesFilterProperties is the single
	/// instance, and a value written to it is seen by every caller that reads it.
	/// </summary>
	internal class OracleAssembliesFilterProperties : OracleCategoryFilterProperties
	{
		// Fields
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;
		protected string m_vFileSpecification = String.Empty;

		// Singletons
		public static OracleAssembliesFilterProperties s_vAssembliesFilterProperties = new OracleAssembliesFilterProperties();

		// Constructors
		protected OracleAssembliesFilterProperties()
		{
		}

		/// <summary>
		/// Owner is the only property here whose filter attribute sets Context to 1u; Name and
		/// FileSpecification keep the attribute's default Context.
		/// </summary>
		[OracleFilterProperty(Context = 1u)]
		[OracleFilterPropertyInternalName("OWNER")]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("ASSEMBLY_NAME")]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("FILE_SPEC")]
		[OracleDisplayName("StrProperty_AssemblyFileSpecification_DisplayName")]
		public string FileSpecification
		{
			get { return m_vFileSpecification; }
			set { m_vFileSpecification = value; }
		}
	}
}
