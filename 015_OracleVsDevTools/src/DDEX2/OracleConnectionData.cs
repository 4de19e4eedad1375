/*
 * Filter for the connection category whose conditions hold connection settings rather than object
 * filters. The default constructor builds three conditions from OracleConnectionDataProperties: a
 * schema list, the visible node collections and a public-synonyms flag. The other constructor
 * wraps each filter-marked property of a given properties object in a condition that reads and
 * writes that object directly. Serialization checks each condition's runtime type to choose
 * between Data and ArrayData elements and the matching conversion.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleConnectionData : OracleCategoryFilter
    {
		#region Constructors

		/// <summary>
		/// The base constructor runs the CategoryType setter with Connection, so
		/// m_vCategoryFilterProperties is set before any condition is added here.
		/// </summary>
		public OracleConnectionData()
            : base(OracleFilterCategoryType.Connection)
		{
            // In base OracleCategoryFilter all properties are set to the
			// OracleCategoryFilter.CategoryFilterProperties on assigning CategoryType.
			// CategoryFilterProperties objects are used to setup various filter properties metadata for VS Property grid display
			PropertyDescriptorCollection categoryFilterPropertyDescriptors =
                TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties));
			
            // Descriptors are looked up by name; "Schemas" must be a string[] property, or the
            // string-array condition's constructor throws.
            AddCondition(new OracleCategoryFilterStringArrayCondition(categoryFilterPropertyDescriptors["Schemas"],
                0, new string[] { }));

            // The empty string array goes through an explicit conversion to
            // OracleProviderConnectionNodesVisibility before it becomes the condition's value.
            AddCondition(new OracleCategoryFilterCondition(categoryFilterPropertyDescriptors["VisibileCollections"],
                0, (OracleProviderConnectionNodesVisibility)new string[] { }));

            AddCondition(new OracleCategoryFilterCondition(categoryFilterPropertyDescriptors["DisplayPublicSynonyms"],
                0, false));
		}

        /// <summary>
		/// Initializes the connection data filter based on passed OracleConnectionDataProperties object.
		/// A filter condition is added for each filter property.
		/// </summary>
		/// <param name="properties">The OracleConnectionDataProperties object</param>
		public OracleConnectionData(OracleConnectionDataProperties properties)
            : base( OracleFilterCategoryType.Connection)
		{
			// Only properties carrying the attributes in s_vFilterPropertyAttributes are included,
			// so each of them gets exactly one condition.
			PropertyDescriptorCollection filteredOnlyCategoryFilterPropertyDescriptors =
                TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties), OracleCategoryFilterProperties.s_vFilterPropertyAttributes);

			foreach (PropertyDescriptor pd in filteredOnlyCategoryFilterPropertyDescriptors)
			{
                // Because OraclePropertyDataCondition reads and writes its Value through the
                // descriptor on the given object, these conditions stay in step with that object.
                AddCondition(new OraclePropertyDataCondition(pd, 0, properties));
			}
		}
		#endregion // Constructors


		#region Converters

		/// <summary>
		/// Converts the current OracleConnectionData object to a serializeable OracleConnectionData.SerializeableRepresentation object
		/// </summary>
		/// <returns></returns>
		public OracleConnectionData.SerializeableRepresentation ToSerializeableRepresentation()
		{
			OracleConnectionData.SerializeableRepresentation serializeableRepresentation = new OracleConnectionData.SerializeableRepresentation();

            Int32 filterConditionsCount = (m_vFilterConditionsCollection == null ? 0 : m_vFilterConditionsCollection.Count);
			if (filterConditionsCount > 0)
			{
				serializeableRepresentation.m_vData = new OracleCategoryFilterCondition.SerializeableRepresentation[filterConditionsCount];
				Int32 counter = 0;

                if (m_vFilterConditionsCollection != null)
                {
                    OracleCategoryFilterStringArrayCondition stringArrayCondition;
                    foreach (Object dataConditionO in m_vFilterConditionsCollection)
                    {
                        // The subclass test comes first: a string-array condition is also an
                        // OracleCategoryFilterCondition, and its own conversion is reached only
                        // through a reference of its own type.
                        stringArrayCondition = dataConditionO as OracleCategoryFilterStringArrayCondition;
                        if (stringArrayCondition != null)
                        {
                            serializeableRepresentation.m_vData[counter] = stringArrayCondition.ToSerializeableRepresentation();
                        }
                        else
                        {
                            serializeableRepresentation.m_vData[counter] = ((OracleCategoryFilterCondition)dataConditionO).ToSerializeableRepresentation();
                        }
                        counter++;
                    }
                }
			}
			return serializeableRepresentation;
		}


		/// <summary>
		/// Applies the passed in serializeableRepresentation to the currenty OracleConnectionData object instance.
		/// The OracleCategoryFilterProperties for this category should be assigned first before invoking this method
		/// </summary>
		/// <param name="sr"></param>
		public void FromSerializeableRepresentation(OracleConnectionData.SerializeableRepresentation sr)
		{
             // Removes the conditions the constructor added, so the restored list replaces them
             // instead of being added after them.
             m_vFilterConditionsCollection.Clear();
            
            if (sr.m_vData != null)
			{

                OracleCategoryFilterStringArrayCondition.SerializeableRepresentation stringArraySR;
                
                foreach (OracleCategoryFilterCondition.SerializeableRepresentation preSR in sr.m_vData)
                {
                    // XmlSerializer creates the string-array type for ArrayData elements, so the
                    // runtime type shows which kind of condition to rebuild.
                    stringArraySR = preSR as OracleCategoryFilterStringArrayCondition.SerializeableRepresentation;

                    if (stringArraySR != null)
                    {
                        OracleCategoryFilterStringArrayCondition newStringArrayDataCondition = new OracleCategoryFilterStringArrayCondition();    
                        // The property is resolved against the connection properties object that
                        // the base constructor chose.
                        newStringArrayDataCondition.FromSerializeableRepresentation(stringArraySR, m_vCategoryFilterProperties);
                        this.AddCondition(newStringArrayDataCondition);
                    }
                    else
                    {

                        OracleCategoryFilterCondition newDataCondition = new OracleCategoryFilterCondition();
                        newDataCondition.FromSerializeableRepresentation(preSR, m_vCategoryFilterProperties);
                        AddCondition(newDataCondition);
                    }
                }
            }
		}
		#endregion

        /// <summary>
        /// Serializeable representation of the current OracleConnectionData object
        /// </summary>
        [XmlType(TypeName = "OracleConnectionData")]
        public class SerializeableRepresentation
        {
            /// <summary>
            /// The two attributes let one array hold both kinds: plain conditions are written as
            /// Data elements and string-array conditions as ArrayData elements.
            /// </summary>
            [XmlElement( ElementName = "Data", Type=typeof(OracleCategoryFilterCondition.SerializeableRepresentation) )]
            [XmlElement(ElementName = "ArrayData", Type = typeof(OracleCategoryFilterStringArrayCondition.SerializeableRepresentation))]
            public OracleCategoryFilterCondition.SerializeableRepresentation[] m_vData;
        }
    }
}
