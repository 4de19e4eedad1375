/*
 * Holds the connection-level filter as a list of conditions and converts it to and from an
 * XML-serializable form. The default constructor seeds three conditions: schemas, visible
 * collections and public synonyms. The other constructor binds one property-data condition to each
 * filter property of a given OracleConnectionDataProperties, so those conditions read and write
 * that object. Saving and loading walk the condition list in order and pick the string-array form
 * for conditions of that type.
 */
using System.Xml.Serialization;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX 
{
    public class OracleConnectionData : OracleCategoryFilter
    {
        public OracleConnectionData() : base(OracleFilterCategoryType.Connection)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties));

            // Both lists start empty with condition 0 (the collections as the visibility object
            // made from the empty list), so a new filter carries no schema or collection
            // restriction until values are loaded.
            AddCondition(new OracleCategoryFilterStringArrayCondition(properties["Schemas"], 0, new string[0]));
            AddCondition(new OracleCategoryFilterCondition(properties["VisibileCollections"], 0, (OracleConnectionNodesVisibility)new string[0]));
            // The public-synonym flag starts as false.
            AddCondition(new OracleCategoryFilterCondition(properties["DisplayPublicSynonyms"], 0, false));
        }

		public OracleConnectionData(OracleConnectionDataProperties properties) : base(OracleFilterCategoryType.Connection)
		{
			// Only properties matching the shared filter attribute array become conditions, each
			// with condition 0 and its value read from properties.
			PropertyDescriptorCollection filterProperties = TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties), OracleCategoryFilterProperties.s_vFilterPropertyAttributes);
			foreach(PropertyDescriptor property in filterProperties)
			{
				AddCondition(new OraclePropertyDataCondition(property, 0, properties));
			}
		}

		[XmlType(TypeName = "OracleConnectionData")]
		public class SerializeableRepresentation
		{
			/// <summary>
			/// The two XmlElement attributes let each entry be written and read back as ArrayData
			/// or Data, which keeps its derived type.
			/// </summary>
			[XmlElement(typeof(OracleCategoryFilterStringArrayCondition.SerializeableRepresentation), ElementName = "ArrayData")]
			[XmlElement(typeof(OracleCategoryFilterCondition.SerializeableRepresentation), ElementName = "Data")]
			public OracleCategoryFilterCondition.SerializeableRepresentation[] m_vData;
		}

		/// <summary>
		/// Convert OracleFilter properties to data that can be serialized
		/// </summary>
		public SerializeableRepresentation ToSerializeableRepresentation()
		{
			SerializeableRepresentation sr = new SerializeableRepresentation();
			// A null or empty list leaves m_vData null, so the serialized form has no entries.
			int count = m_vFilterConditionsCollection == null ? 0 : m_vFilterConditionsCollection.Count;
			if (count > 0)
			{
				sr.m_vData = new OracleCategoryFilterCondition.SerializeableRepresentation[count];

				int i = 0;
				if (m_vFilterConditionsCollection != null)
				{
					OracleCategoryFilterStringArrayCondition filterArray;
					foreach (object cond in m_vFilterConditionsCollection)
					{
						// The string-array type is tested first because it is also an
						// OracleCategoryFilterCondition, and only its own converter fills the AV
						// array.
						filterArray = cond as OracleCategoryFilterStringArrayCondition;
						if (filterArray != null)
						{
							sr.m_vData[i] = filterArray.ToSerializeableRepresentation();
						}
						else
						{
							sr.m_vData[i] = (cond as OracleCategoryFilterCondition).ToSerializeableRepresentation();
						}
						i++;
					}
				}
			}
			return sr;
		}

		/// <summary>
		/// Load OracleFilter properties from data that could be serialized, allows to have returned back serialized properties
		/// </summary>
		public void FromSerializeableRepresentation(SerializeableRepresentation sr)
		{
			// Clearing first makes a load replace the current conditions rather than add to them.
			m_vFilterConditionsCollection.Clear();
			if (sr.m_vData != null)
			{
				OracleCategoryFilterStringArrayCondition.SerializeableRepresentation filterArraySr;
				OracleCategoryFilterStringArrayCondition filterArray;
				OracleCategoryFilterCondition filterData;
				foreach (OracleCategoryFilterCondition.SerializeableRepresentation data in sr.m_vData)
				{
					// The test order matters here too, since the array representation derives from
					// the base one.
					filterArraySr = data as OracleCategoryFilterStringArrayCondition.SerializeableRepresentation;
					if (filterArraySr != null)
					{
						filterArray = new OracleCategoryFilterStringArrayCondition();

						filterArray.FromSerializeableRepresentation(filterArraySr, m_vCategoryFilterProperties);

						AddCondition(filterArray);
					}
					else
					{
						filterData = new OracleCategoryFilterCondition();

						filterData.FromSerializeableRepresentation(data, m_vCategoryFilterProperties);

						AddCondition(filterData);
					}
				}
			}
		}
	}
}
