/*
 * Declares the filterable fields of synonym entries: the synonym's Owner and Name, plus the name,
 * owner and type of the object it refers to. Each property carries a display-name key, an internal
 * name such as SYNONYM_NAME or REFERENCED_TYPE, and the filter marker that
 * CategoryFilterProperties queries by.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleSynonymsFilterProperties : OracleCategoryFilterProperties
	{
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;
		protected string m_vReferencedObjectName = String.Empty;
		/// <summary>
		/// The referenced type starts at its enum's numeric 0, while the strings start empty.
		/// </summary>
		protected OracleConditionValueObjectType m_vReferencedObjectType = 0;
		protected string m_vReferencedObjectOwner = String.Empty;

		/// <summary>
		/// Owner alone sets Context to 1. The other four properties keep the marker's default.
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
		[OracleFilterPropertyInternalName("SYNONYM_NAME")]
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

		[OracleDisplayName("StrProperty_SynonymReferencedName_DisplayName")]
		[OracleFilterPropertyInternalName("REFERENCED_NAME")]
		[OracleFilterProperty()]
		public string ReferencedObjectName
		{
			get
			{
				return m_vReferencedObjectName;
			}
			set
			{
				m_vReferencedObjectName = value;
			}
		}

		[OracleDisplayName("StrProperty_SynonymReferencedType_DisplayName")]
		[OracleFilterPropertyInternalName("REFERENCED_TYPE")]
		[OracleFilterProperty()]
		public OracleConditionValueObjectType ReferencedObjectType
		{
			get
			{
				return m_vReferencedObjectType;
			}
			set
			{
				m_vReferencedObjectType = value;
			}
		}

		[OracleDisplayName("StrProperty_SynonymReferencedOwner_DisplayName")]
		[OracleFilterPropertyInternalName("REFERENCED_OWNER")]
		[OracleFilterProperty()]
		public string ReferencedObjectOwner
		{
			get
			{
				return m_vReferencedObjectOwner;
			}
			set
			{
				m_vReferencedObjectOwner = value;
			}
		}

		/// <summary>
		/// Since the constructor is protected, outside code reaches the one shared instance,
		/// s_vSynonymsFilterProperties.
		/// </summary>
		protected OracleSynonymsFilterProperties()
		{
		}
		
		public static OracleSynonymsFilterProperties s_vSynonymsFilterProperties = new OracleSynonymsFilterProperties();
	}
}
