/*
 * Declares the filterable fields of function entries: Owner and Name strings, creation and
 * last-modification dates, and a debug-compilation flag. Each property carries a display-name key,
 * an internal name such as OBJECT_NAME or LAST_DDL_TIME, and the filter marker that
 * CategoryFilterProperties queries by.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleFunctionsFilterProperties : OracleCategoryFilterProperties
	{
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;
		/// <summary>
		/// Both dates default to the clock time when the shared instance below is built, not to a
		/// fixed value.
		/// </summary>
		protected DateTime m_vCreationDate = DateTime.Now;
		protected DateTime m_vLastModificationDate = DateTime.Now;
		protected bool m_vCompiledWithDebugInformation = false;

		/// <summary>
		/// Only Owner sets Context to 1. The other properties keep the marker's default Context.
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
		[OracleFilterPropertyInternalName("OBJECT_NAME")]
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

		[OracleDisplayName("StrProperty_Creation_DisplayName")]
		[OracleFilterPropertyInternalName("CREATED")]
		[OracleFilterProperty()]
		public DateTime CreationDate
		{
			get
			{
				return m_vCreationDate;
			}
			set
			{
				m_vCreationDate = value;
			}
		}

		[OracleDisplayName("StrProperty_LastModification_DisplayName")]
		[OracleFilterPropertyInternalName("LAST_DDL_TIME")]
		[OracleFilterProperty()]
		public DateTime LastModificationDate
		{
			get
			{
				return m_vLastModificationDate;
			}
			set
			{
				m_vLastModificationDate = value;
			}
		}

		[OracleDisplayName("StrProperty_IsCompiledWithDebug_DisplayName")]
		[OracleFilterPropertyInternalName("PLSQL_DEBUG")]
		[OracleFilterProperty()]
		public bool CompiledWithDebugInformation
		{
			get
			{
				return m_vCompiledWithDebugInformation;
			}
			set
			{
				m_vCompiledWithDebugInformation = value;
			}
		}

		/// <summary>
		/// With the constructor protected, outside code works through s_vFunctionsFilterProperties.
		/// That is one instance whose setters change state shared by all its users.
		/// </summary>
		protected OracleFunctionsFilterProperties()
		{
		}

		public static OracleFunctionsFilterProperties s_vFunctionsFilterProperties = new OracleFunctionsFilterProperties();
	}
}
