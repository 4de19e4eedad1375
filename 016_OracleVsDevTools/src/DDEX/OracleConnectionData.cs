/*
 * Holds a connection-category filter as a list of conditions and converts it to and from an
 * XML-serializable form. One constructor seeds three default conditions. The other binds one live
 * condition to each filter property of a given OracleConnectionDataProperties object.
 * Serialization writes each condition as ArrayData or Data by its runtime type, and
 * deserialization clears the list and rebuilds it, resolving names against
 * m_vCategoryFilterProperties.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX
{
	public class OracleConnectionData : OracleCategoryFilter
	{
		public OracleConnectionData() : base(OracleFilterCategoryType.Connection)
		{
			// Descriptors are taken without the filter attribute, so the three conditions name
			// their properties directly; each starts with condition 0 and an empty array (for the
			// collections, the visibility made from one) or false.
			PropertyDescriptorCollection vProps = TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties));
			AddCondition(new OracleCategoryFilterStringArrayCondition(vProps["Schemas"], 0, new string[0]));
			AddCondition(new OracleCategoryFilterCondition(vProps["VisibileCollections"], 0, (OracleConnectionNodesVisibility)new string[0]));
			AddCondition(new OracleCategoryFilterCondition(vProps["DisplayPublicSynonyms"], 0, false));
		}

		public OracleConnectionData(OracleConnectionDataProperties properties) : base(OracleFilterCategoryType.Connection)
		{
			// Unlike CategoryFilterProperties, this query does not set the shared attribute's
			// Context first, so it uses whatever context that attribute last held.
			PropertyDescriptorCollection vProps = TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties), OracleCategoryFilterProperties.s_vFilterPropertyAttributes);
			foreach(PropertyDescriptor vProp in vProps)
				AddCondition(new OraclePropertyDataCondition(vProp, 0, properties));
		}

		[XmlType(TypeName="OracleConnectionData")]
		public class SerializeableRepresentation
		{
			/// <summary>
			/// The two XmlElement attributes let the serializer write each entry as ArrayData or
			/// Data by its runtime type. When reading, it recreates the same type.
			/// </summary>
			[XmlElement(typeof(OracleCategoryFilterStringArrayCondition.SerializeableRepresentation), ElementName="ArrayData")]
			[XmlElement(typeof(OracleCategoryFilterCondition.SerializeableRepresentation), ElementName="Data")]
			public OracleCategoryFilterCondition.SerializeableRepresentation[] m_vData;

			public SerializeableRepresentation()
			{
			}
		}

		public OracleConnectionData.SerializeableRepresentation ToSerializeableRepresentation()
		{
			OracleConnectionData.SerializeableRepresentation vSR = new OracleConnectionData.SerializeableRepresentation();			
			int vCount = (m_vFilterConditionsCollection == null) ? 0 : m_vFilterConditionsCollection.Count;
			// With no conditions, m_vData stays null rather than an empty array, so the XML holds
			// no data elements.
			if(vCount != 0)
			{
				vSR.m_vData = new OracleCategoryFilterCondition.SerializeableRepresentation[vCount];
				int vIndex = 0;
				if(m_vFilterConditionsCollection != null)
					foreach(object vFc in m_vFilterConditionsCollection)
					{
						// The array subtype is tested first so that its values go into the AV
						// element. All other conditions, property data conditions included, use
						// the base form.
						OracleCategoryFilterStringArrayCondition vFsac = vFc as OracleCategoryFilterStringArrayCondition;
						if(vFsac != null)
							vSR.m_vData[vIndex] = vFsac.ToSerializeableRepresentation();
						else
							vSR.m_vData[vIndex] = (vFc as OracleCategoryFilterCondition).ToSerializeableRepresentation();
						vIndex++;
					}
			}
			
			return vSR;
		}

		public void FromSerializeableRepresentation(OracleConnectionData.SerializeableRepresentation sr)
		{
			// Existing conditions are dropped first, so the result holds only what sr contains.
			// Entries written from property data conditions come back as plain conditions with no
			// bound object.
			m_vFilterConditionsCollection.Clear();
			if(sr.m_vData != null)
				foreach(OracleCategoryFilterCondition.SerializeableRepresentation vData in sr.m_vData)
				{
					OracleCategoryFilterStringArrayCondition.SerializeableRepresentation vAData = vData as OracleCategoryFilterStringArrayCondition.SerializeableRepresentation;
					if(vAData != null)
					{
						OracleCategoryFilterStringArrayCondition vAC = new OracleCategoryFilterStringArrayCondition();
						vAC.FromSerializeableRepresentation(vAData, m_vCategoryFilterProperties);
						AddCondition(vAC);
					}
					else
					{
						OracleCategoryFilterCondition vC = new OracleCategoryFilterCondition();
						vC.FromSerializeableRepresentation(vData, m_vCategoryFilterProperties);
						AddCondition(vC);
					}
				}
		}
	}
}
