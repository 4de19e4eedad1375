/*
 * Holds the filter conditions for a connection: the chosen schemas, the visible node collections
 * and whether public synonyms are shown. The parameterless constructor seeds fixed defaults. The
 * other constructor ties each filter property to a live OracleConnectionDataProperties object
 * through OraclePropertyDataCondition, whose Value reads and writes that object. Serialization
 * writes each condition as a "Data" or "ArrayData" element, and deserialization rebuilds
 * conditions of the matching class.
 */
using System;
using System.ComponentModel;
using Oracle.VsDevTools;
using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX
{
    public class OracleConnectionData : OracleCategoryFilter
    {
        //
        // Constructor which takes no parameters, sets the default values
        // This constructor is provided so that we can call the constructor directly
        //
        public OracleConnectionData() : base(OracleFilterCategoryType.Connection)
        {
            // All public properties are fetched without an attribute filter, and the entries are
            // then picked out by name.
            PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties));
            // Schemas and collections default to empty lists, meaning nothing has been chosen
            // yet; the collections are a visibility object, made from the empty list.
            AddCondition(new OracleCategoryFilterStringArrayCondition(propertyDescriptorCollection["Schemas"],
                0, new string[0]));
            AddCondition(new OracleCategoryFilterCondition(propertyDescriptorCollection["VisibileCollections"],
                0, (OracleConnectionNodesVisibility)new string[0]));
            AddCondition(new OracleCategoryFilterCondition(propertyDescriptorCollection["DisplayPublicSynonyms"],
                0, false));
        }


        //
        // Constructor which takes a OracleConnectionDataProperties as parameter
        // This constructor is provided so that we can create the OracleConnectionData from OracleConnectionDataProperties
        //
        public OracleConnectionData(OracleConnectionDataProperties properties)
            : base(OracleFilterCategoryType.Connection)
        {
            // Only properties carrying the filter attributes become conditions here, one per
            // descriptor.
            PropertyDescriptorCollection conditionProperties = TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties),
                OracleCategoryFilterProperties.s_vFilterPropertyAttributes);
            foreach (PropertyDescriptor conditionProperty in conditionProperties)
            {
                // The condition stores the properties object rather than a value, so its Value
                // always reflects that object's current property.
                AddCondition(new OraclePropertyDataCondition(conditionProperty, 0, properties));
            }
        }

        // Facilities to serialize/deserialize the properties manually
        [XmlType(TypeName = "OracleConnectionData")]
        public class SerializeableRepresentation
        {
            /// <summary>
            /// XmlSerializer chooses the element name from each entry's runtime type and, on
            /// reading, picks the type from the element name; FromSerializeableRepresentation
            /// relies on this to tell array conditions apart.
            /// </summary>
            [XmlElement(typeof(OracleCategoryFilterCondition.SerializeableRepresentation), ElementName = "Data")]
            [XmlElement(typeof(OracleCategoryFilterStringArrayCondition.SerializeableRepresentation), ElementName = "ArrayData")]
            public OracleCategoryFilterCondition.SerializeableRepresentation[] m_vData;
        }

        public SerializeableRepresentation ToSerializeableRepresentation()
        {
            SerializeableRepresentation sr = new SerializeableRepresentation();
            // With a null or empty collection, m_vData stays null and no elements are written.
            int iCount = (m_vFilterConditionsCollection == null) ? 0 : m_vFilterConditionsCollection.Count;

            if (iCount != 0)
            {
                sr.m_vData = new OracleCategoryFilterCondition.SerializeableRepresentation[iCount];
                int index = 0;

                if (m_vFilterConditionsCollection != null)
                {
                    foreach (Object o in m_vFilterConditionsCollection)
                    {
                        // The string-array class declares its own ToSerializeableRepresentation
                        // instead of overriding, so it must be tested first; calling through a
                        // base reference would run the base version and lose the array.
                        OracleCategoryFilterStringArrayCondition strArrayConditionOp = o as OracleCategoryFilterStringArrayCondition;
                        if (strArrayConditionOp != null)
                            sr.m_vData[index] = strArrayConditionOp.ToSerializeableRepresentation();
                        else
                            sr.m_vData[index] = (o as OracleCategoryFilterCondition).ToSerializeableRepresentation();
                        index++;
                    }
                }
            }
            return sr;
        }

        public void FromSerializeableRepresentation(SerializeableRepresentation sr)
        {
            // Existing conditions, including the constructor defaults, are discarded so the result
            // holds only what was saved.
            m_vFilterConditionsCollection.Clear();

            if (sr.m_vData != null)
            {
                foreach (OracleCategoryFilterCondition.SerializeableRepresentation condition in sr.m_vData)
                {
                    OracleCategoryFilterStringArrayCondition.SerializeableRepresentation strArrayCondition =
                        condition as OracleCategoryFilterStringArrayCondition.SerializeableRepresentation;
                    // An ArrayData element comes back as the string-array representation, so the
                    // matching condition class is rebuilt.
                    if (strArrayCondition != null)
                    {
                        OracleCategoryFilterStringArrayCondition strArrayFilter = new OracleCategoryFilterStringArrayCondition();
                        strArrayFilter.FromSerializeableRepresentation(strArrayCondition, m_vCategoryFilterProperties);
                        AddCondition(strArrayFilter);
                    }
                    else
                    {
                        OracleCategoryFilterCondition filter = new OracleCategoryFilterCondition();
                        filter.FromSerializeableRepresentation(condition, m_vCategoryFilterProperties);
                        AddCondition(filter);
                    }
                }
            }
        }
    }
}
