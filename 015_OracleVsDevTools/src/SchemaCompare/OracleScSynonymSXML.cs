/*
 * Builds SXML for a synonym in this.XML, either from one object or from a comparison result.
 * LoadFromObj writes the name, an optional schema and each property that maps to an SXML node.
 * LoadFromDiff writes only the mapped properties listed as child differences, each with the source
 * value as element text and the target value in an attribute. Both use BuildOuterDom for the root
 * and name elements, and both skip any property whose label maps to an empty node name.
 */
using System;
using System.Collections.Generic;
using Oracle.VsDevTools.SchemaCompare.UserInterface;
using System.Xml;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScSynonymSXML : OracleScSXMLObject
    {
        public OracleScSynonymSXML(string srcSchemaName, string tgtSchemaName)
            :base(OracleScObjectType.Synonym, srcSchemaName, tgtSchemaName)
        {
        }

        public override bool LoadFromObj(IOracleScObject scObj, string schemaName, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            // Reads properties under the All flag, whereas LoadFromDiff reads only Comparable
            // ones.
            Dictionary<string, string> pros = GetValueProperties(scObj, OracleScPropertyDescriptorFlags.All);
            XmlDocument doc = new XmlDocument();
            XmlNode superOuter = BuildOuterDom(doc,scObj.Name, schemaName,appendSchemaName);
            BuildPropertieseDom(doc, pros, superOuter, schemaName, appendSchemaName);
            this.XML.LoadXml(doc.OuterXml);
            return true;
        }

        /// <summary>
        /// Elements are appended in the dictionary's enumeration order. Object schema values get
        /// special handling, and every other mapped property is written with its value as text.
        /// </summary>
        private void BuildPropertieseDom(XmlDocument doc, Dictionary<string, string> properties, XmlNode parent, string connUser, bool appendSchemaName)
        {
            XmlElement temp;
            string sXMLNodeName;
            foreach (string pName in properties.Keys)
            {
                temp = null;
                sXMLNodeName = this.GetSXMLNodeName(pName);
                if (string.IsNullOrEmpty(sXMLNodeName))
                {
                    continue;
                }               
                if (sXMLNodeName.Equals(s_strObjectSchema))
                {
                    string value = properties[pName];
                    if (string.IsNullOrEmpty(value))
                    {
                        continue;
                    }
                    // The dictionary must contain the s_strOwner key, since it is read directly.
                    // Example: with owner HR, connection user HR, object schema HR and
                    // appendSchemaName false, no element is written. An object schema of SCOTT is
                    // written because it differs from both.
                    bool isNotUserConnSch = !(string.Equals(value, properties[s_strOwner])) && !(string.Equals(value,connUser));
                    if (appendSchemaName || isNotUserConnSch)
                    {
                        temp = doc.CreateElement(sXMLNodeName);
                        temp.InnerText = properties[pName];
                        parent.AppendChild(temp);
                    }    
                }
                else
                {
                    temp = doc.CreateElement(sXMLNodeName);
                    temp.InnerText = properties[pName];
                    parent.AppendChild(temp);
                }                
            }
        }

        /// <summary>
        /// Creates the root through BuildRootElement and adds the name element, plus the schema
        /// element only when appendSchemaName is true. The returned root receives all later
        /// property elements.
        /// </summary>
        private XmlNode BuildOuterDom(XmlDocument doc, string synName, string schemaName, bool appendSchemaName)
        {
            XmlElement superOuter = BuildRootElement(doc, s_strSynonym);
            XmlElement inner;
            inner = doc.CreateElement(s_strName);
            inner.InnerText = synName;
            superOuter.AppendChild(inner);
            if (appendSchemaName)
            {
                inner = doc.CreateElement(s_strSchema);
                inner.InnerText = schemaName;
                superOuter.AppendChild(inner);
            }
            return superOuter;
        }

        public override bool LoadFromDiff(OracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            // Only a Different result with at least one child difference produces output. Any
            // other case returns false before XML is loaded.
            if (diffObj.Children == null || diffObj.Children.Count < 1 || diffObj.Type != OracleScDifferenceType.Different)
            {
                return false;
            }
            IOracleScObject source = OracleScSqlGeneratorUtils.GetSource(diffObj, diffDirection);
            IOracleScObject target = OracleScSqlGeneratorUtils.GetTarget(diffObj, diffDirection);
            OracleScSqlGeneratorUtils.GetSchemaName(source);
            string tarSchemaName = OracleScSqlGeneratorUtils.GetSchemaName(target);
            // Only comparable properties feed these lookups. Because lookups use the upper-cased
            // descriptor name, a property with no matching key reads as an empty string.
            Dictionary<string, string> srcValues = GetValueProperties(source, OracleScPropertyDescriptorFlags.Comparable);
            Dictionary<string, string> tarValues = GetValueProperties(target, OracleScPropertyDescriptorFlags.Comparable);
            string pName, v1, sXMLNodeName, v2;
            XmlDocument doc = new XmlDocument();
            XmlNode superOuter = BuildOuterDom(doc, source.Name, tarSchemaName, appendSchemaName);
            XmlElement temp;
            foreach (OracleScBaseDifference item in diffObj.Children)
            {
                pName = item.PropertyDescriptor.Name.ToUpper();
                sXMLNodeName = this.GetSXMLNodeName(pName);
                if(string.IsNullOrEmpty(sXMLNodeName))
                {
                    continue;
                }
                if(srcValues.ContainsKey(pName))
                {
                    v1 = srcValues[pName];
                }
                else
                {
                    v1 = string.Empty;
                }                
                // An object schema equal to either compared schema is dropped, while empty values
                // fall through. Example: with SourceSchemaName HR, a value of HR is skipped and
                // SCOTT is written.
                if (sXMLNodeName.Equals(s_strObjectSchema) && !string.IsNullOrEmpty(v1)
                     && (string.Equals(v1, this.SourceSchemaName) || string.Equals(v1,this.TargetSchemaName)))
                {
                    continue;
                }
                temp = doc.CreateElement(sXMLNodeName);
                temp.InnerText = v1;
                if(tarValues.ContainsKey(pName))
                {
                    v2 = tarValues[pName];
                }
                else
                {
                    v2 = string.Empty;
                }

                // s_strValue1 carries the target value. An element whose source and target values
                // are both empty is built but not appended.
                temp.SetAttribute(s_strValue1, v2);
                if (!string.IsNullOrEmpty(v1) || !string.IsNullOrEmpty(v2))
                {
                    superOuter.AppendChild(temp);
                }
            }
            // Returns true even when no property element was appended.
            this.XML.LoadXml(doc.OuterXml);
            return true;
        }

        /// <summary>
        /// Lower-casing the label makes the match case-insensitive. Only the three synonym labels
        /// map to node names, and any other label returns an empty string, which the loaders here
        /// treat as "skip this property".
        /// </summary>
        public override string GetSXMLNodeName(string schemaCompareNodeName, string value)
        {
            string sXMLnodeName = string.Empty;
            switch (schemaCompareNodeName.ToLower())
            {          
                case "synonym object owner":
                    sXMLnodeName = s_strObjectSchema;
                    break;
                case "synonym object name":
                    sXMLnodeName = s_strObjectName;
                    break;
                case "synonym dblink":
                    sXMLnodeName = s_strDBLink;
                    break;
                default:
                    break;
            }
            return sXMLnodeName; 
        }    

    }
}
