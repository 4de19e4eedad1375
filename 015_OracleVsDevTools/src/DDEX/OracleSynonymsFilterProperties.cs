/*
 * Holds one shared set of synonym filter values, each a plain get/set tagged for the base class's
 * attribute-filtered property listing. It covers the synonym's owner and name and the referenced
 * object's name, type and owner. The string fields start empty. The referenced type has no
 * initializer.
 */
using System.Xml.Serialization;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleSynonymsFilterProperties : OracleCategoryFilterProperties
	{
		// Fields
		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		protected string m_vReferencedObjectName = string.Empty;
		/// <summary>
		/// With no initializer this starts at the enum's zero value, unlike the string fields
		/// beside it, which start empty.
		/// </summary>
		protected OracleConditionValueObjectType m_vReferencedObjectType;
		protected string m_vReferencedObjectOwner = string.Empty;

		// Singletons
		public static OracleSynonymsFilterProperties s_vSynonymsFilterProperties = new OracleSynonymsFilterProperties();

		// Constructors
		protected OracleSynonymsFilterProperties()
		{
		}

		/// <summary>
		/// Owner is the only property whose filter attribute sets Context to 1u; the
		/// referenced-object properties use the default.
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
		[OracleFilterPropertyInternalName("SYNONYM_NAME")]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("REFERENCED_NAME")]
		[OracleDisplayName("StrProperty_SynonymReferencedName_DisplayName")]
		public string ReferencedObjectName
		{
			get { return m_vReferencedObjectName; }
			set { m_vReferencedObjectName = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("REFERENCED_TYPE")]
		[OracleDisplayName("StrProperty_SynonymReferencedType_DisplayName")]
		public OracleConditionValueObjectType ReferencedObjectType
		{
			get { return m_vReferencedObjectType; }
			set { m_vReferencedObjectType = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("REFERENCED_OWNER")]
		[OracleDisplayName("StrProperty_SynonymReferencedOwner_DisplayName")]
		public string ReferencedObjectOwner
		{
			get { return m_vReferencedObjectOwner; }
			set { m_vReferencedObjectOwner = value; }
		}
	}
}
