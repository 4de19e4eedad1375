/*
 * Filter for the connection category whose conditions hold connection settings, with an XML form
 * for saving them. The parameterless constructor seeds three fixed conditions. The other
 * constructor binds one live condition to each filtered property of a settings object.
 * ToSerializeableRepresentation turns each condition into its plain or string-array
 * representation, and FromSerializeableRepresentation clears the list and rebuilds conditions,
 * picking the class from each representation's type.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX2
{
    using SerializeableRepresentation = OracleConnectionData.SerializeableRepresentation;
    using CatFilterSerializeableRepresentation = OracleCategoryFilterCondition.SerializeableRepresentation;
    using CatFilterStringArraySerializeableRepresentation = OracleCategoryFilterStringArrayCondition.SerializeableRepresentation;


    //Class: OracleConnectionData
    //Description: OracleConnectionData
    internal class OracleConnectionData : OracleCategoryFilter
    {
        //Constructors
        public OracleConnectionData()
            : base(OracleFilterCategoryType.Connection)
        {
            // Descriptors come from the type without filtering by the filter attribute, so lookups
            // by name reach every property the type exposes. A name the type lacks gives a null
            // descriptor.
            PropertyDescriptorCollection propCollection = TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties));
            // The Schemas descriptor must have type string[], or the string-array constructor
            // throws ArgumentException. This condition serializes as ArrayData, the other two as
            // Data.
            AddCondition(new OracleCategoryFilterStringArrayCondition(propCollection["Schemas"], 0, new string[] { }));
            AddCondition(new OracleCategoryFilterCondition(propCollection["VisibileCollections"], 0, (OracleProviderConnectionNodesVisibility)new string[] { }));
            AddCondition(new OracleCategoryFilterCondition(propCollection["DisplayPublicSynonyms"], 0, false));
        }

        public OracleConnectionData(OracleConnectionDataProperties properties)
            : base(OracleFilterCategoryType.Connection)
        {
            // Here the descriptors are filtered by the shared filter attribute, whose Context is
            // whatever was last assigned to it. Each condition receives the settings object, so
            // its value is read from and written to that object.
            PropertyDescriptorCollection propCollection = TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties), OracleCategoryFilterProperties.s_vFilterPropertyAttributes);
            foreach (PropertyDescriptor pd in propCollection)
                AddCondition(new OraclePropertyDataCondition(pd, 0, properties));
        }

        //function partner for serializing
        public SerializeableRepresentation ToSerializeableRepresentation()
        {
            SerializeableRepresentation serializeableRepresentation = new SerializeableRepresentation();
            // An empty or null list leaves m_vData null, so the XML holds no Data or ArrayData
            // elements.
            int count = ((m_vFilterConditionsCollection == null) ? 0 : m_vFilterConditionsCollection.Count);
            if (count > 0)
            {
                serializeableRepresentation.m_vData = new CatFilterSerializeableRepresentation[count];
                int i = 0;
                if (m_vFilterConditionsCollection != null)
                {
                    foreach (object o in m_vFilterConditionsCollection)
                    {
                        // String-array conditions are tested first because they derive from the
                        // base condition. Every other entry is cast to
                        // OracleCategoryFilterCondition, so the list must hold only conditions.
                        OracleCategoryFilterStringArrayCondition cfac = o as OracleCategoryFilterStringArrayCondition;
                        if (cfac != null)
                            serializeableRepresentation.m_vData[i] = cfac.ToSerializeableRepresentation();
                        else
                            serializeableRepresentation.m_vData[i] = ((OracleCategoryFilterCondition)o).ToSerializeableRepresentation();
                        ++i;
                    }
                }
            }
            return serializeableRepresentation;
        }

        public void FromSerializeableRepresentation(SerializeableRepresentation sr)
        {
            // Existing conditions are dropped first, so loading replaces the filter instead of
            // adding to it.
            m_vFilterConditionsCollection.Clear();
            if (sr.m_vData != null)
            {
                foreach (CatFilterSerializeableRepresentation csr in sr.m_vData)
                {
                    // The derived representation is checked before the base one, matching the
                    // element type the serializer created for each item.
                    CatFilterStringArraySerializeableRepresentation casr = csr as CatFilterStringArraySerializeableRepresentation;
                    if (casr != null)
                    {
                        OracleCategoryFilterStringArrayCondition cfac = new OracleCategoryFilterStringArrayCondition();
                        cfac.FromSerializeableRepresentation(casr, m_vCategoryFilterProperties);
                        AddCondition(cfac);
                    }
                    else
                    {
                        OracleCategoryFilterCondition cfc = new OracleCategoryFilterCondition();
                        cfc.FromSerializeableRepresentation(csr, m_vCategoryFilterProperties);
                        AddCondition(cfc);
                    }
                }
            }
        }

        //Class: OracleConnectionDataSerializeableRepresentation
        //Description: OracleConnectionDataSerializeableRepresentation
        [XmlType(TypeName = "OracleConnectionData")]
        public class SerializeableRepresentation
        {
            /// <summary>
            /// Each array item is written under the element name for its runtime type: Data for
            /// plain conditions and ArrayData for string-array ones. On reading, each element is
            /// created back as that type.
            /// </summary>
            [XmlElement(ElementName = "Data", Type = typeof(OracleCategoryFilterCondition.SerializeableRepresentation)),
            XmlElement(ElementName = "ArrayData", Type = typeof(OracleCategoryFilterStringArrayCondition.SerializeableRepresentation))]
            public CatFilterSerializeableRepresentation[] m_vData;
        }
    }

}
