/*
 * Holds one shared set of function filter values, each a plain get/set tagged for the base class's
 * attribute-filtered property listing. The string fields start empty and the debug flag starts
 * false. The creation and modification dates start at the local time when the static singleton is
 * built.
 */
using System;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleFunctionsFilterProperties : OracleCategoryFilterProperties
	{

		// Fields
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;
		/// <summary>
		/// DateTime.Now is evaluated once, during creation of s_vFunctionsFilterProperties, so both
		/// dates initially hold that same instant.
		/// </summary>
		protected DateTime m_vCreationDate = DateTime.Now;
		protected DateTime m_vLastModificationDate = DateTime.Now;
		protected bool m_vCompiledWithDebugInformation = false;

		// Singletons
		public static OracleFunctionsFilterProperties s_vFunctionsFilterProperties = new OracleFunctionsFilterProperties();

		// Constructors
		protected OracleFunctionsFilterProperties()
		{
		}

		/// <summary>
		/// Owner is the only property here whose filter attribute carries Context 1u.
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
		[OracleFilterPropertyInternalName("OBJECT_NAME")]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("CREATED")]
		[OracleDisplayName("StrProperty_Creation_DisplayName")]
		public DateTime CreationDate
		{
			get { return m_vCreationDate; }
			set { m_vCreationDate = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("LAST_DDL_TIME")]
		[OracleDisplayName("StrProperty_LastModification_DisplayName")]
		public DateTime LastModificationDate
		{
			get { return m_vLastModificationDate; }
			set { m_vLastModificationDate = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("PLSQL_DEBUG")]
		[OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName")]
		public bool CompiledWithDebugInformation
		{
			get { return m_vCompiledWithDebugInformation; }
			set { m_vCompiledWithDebugInformation = value; }
		}
	}
}
