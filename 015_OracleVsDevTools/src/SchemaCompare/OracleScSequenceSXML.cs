/*
 * Produces the SXML form of a sequence and loads it into the inherited XML property. One path
 * lists every mapped property of one object; the other records only the properties that differ
 * between source and target. GetSXMLNodeName turns engine property names into SXML element names
 * and, by returning an empty string, decides which properties are left out. The cycle and order
 * flags are written as markers instead of text. Both paths start from the same name/schema header
 * built by BuildOuterDom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Class represents sequence object and methods to construc sxml
    /// contants comparable properties of object and itss values , which are directly mapped from SchemaCompare engine properties
    /// </summary>
    class OracleScSequenceSXML : OracleScSXMLObject
    {

        public OracleScSequenceSXML(string srcSchemaName, string tgtSchemaName) : 
            base(OracleScObjectType.Sequence, srcSchemaName, tgtSchemaName)
        {
        }

        /// <summary>
        /// Always returns true. Properties whose names have no SXML mapping are dropped inside
        /// BuildPropertieseDom instead of causing an error.
        /// </summary>
        public override bool LoadFromObj(IOracleScObject scObj, string schemaName,
             List<UserInterface.SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {

            Dictionary<string, string> propsDic = GetValueProperties(scObj, OracleScPropertyDescriptorFlags.Comparable);
            XmlDocument doc = new XmlDocument();

            XmlNode parentNode = BuildOuterDom(doc,scObj.Name, schemaName, appendSchemaName);
            BuildPropertieseDom(doc, propsDic, parentNode);
         
            XML.LoadXml(doc.OuterXml);
            return true;
        }


        /// <summary>
        /// Walks every value property and skips those GetSXMLNodeName does not map. A mapped
        /// property other than cycle or order becomes an element with the value as its text. The
        /// cycle and order flags never carry text: each appears as an empty element when its value
        /// is Y in any case, and is absent when it is anything else.
        /// </summary>
        private void BuildPropertieseDom(XmlDocument doc, Dictionary<string, string> properties, XmlNode parent)
        {
            XmlElement el = null;
            string sxmlPropererName;

            foreach (string propName in properties.Keys)
            {
                el = null;
                sxmlPropererName = GetSXMLNodeName(propName);
                if (String.IsNullOrEmpty(sxmlPropererName))
                {
                    continue;
                }

                if ((!sxmlPropererName.Equals(s_strCycle, StringComparison.InvariantCultureIgnoreCase)) &&
                    (!sxmlPropererName.Equals(s_strOrder, StringComparison.InvariantCultureIgnoreCase)))
                {
                    el = doc.CreateElement(sxmlPropererName);
                    el.InnerText = properties[propName];
                    parent.AppendChild(el);
                }

                // For the cycle and order flags this is the only element written, so a flag of N
                // leaves no trace in the document.
                if (properties[propName].Equals("Y", StringComparison.InvariantCultureIgnoreCase) == true)
                {
                    el = doc.CreateElement(sxmlPropererName);
                    parent.AppendChild(el);
                }
            }
        }

        /// <summary>
        /// Unlike the relational view header, this one has no source/target pairing. The schema
        /// element holds a single name and is added only when appendSchemaName is set.
        /// </summary>
        private XmlNode BuildOuterDom(XmlDocument doc, string seqName, string schemaName, bool appendSchemaName)
        {
            XmlElement outerElement = BuildRootElement(doc, s_strSequence);
      
            XmlElement innerEl = doc.CreateElement(s_strName);
            innerEl.InnerText = seqName;
            outerElement.AppendChild(innerEl);

            if (appendSchemaName)
            {
                innerEl = doc.CreateElement(s_strSchema);
                innerEl.InnerText = schemaName;
                outerElement.AppendChild(innerEl);
            }
            
            return outerElement;
        }

        /// <summary>
        /// Returns false unless the object itself is marked Different and has at least one child
        /// difference. Each child marked exactly Different becomes one element pairing the source
        /// and target values.
        /// </summary>
        public override bool LoadFromDiff(OracleScBaseDifference diffObj,
                OracleScComparisonDirectionDisplay diffDirection, List<UserInterface.SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            if ((diffObj.Children == null) || (diffObj.Children.Count < 1) || (diffObj.Type != OracleScDifferenceType.Different))
            {
                return false;
            }

            IOracleScObject srcObj = OracleScSqlGeneratorUtils.GetSource(diffObj, diffDirection);
            IOracleScObject tgtObj = OracleScSqlGeneratorUtils.GetTarget(diffObj, diffDirection);
            string srcSchemaName = OracleScSqlGeneratorUtils.GetSchemaName(srcObj);
            string tgtSchemaName = OracleScSqlGeneratorUtils.GetSchemaName(tgtObj);

            Dictionary<string, string> srcPropsDic = GetValueProperties(srcObj, OracleScPropertyDescriptorFlags.Comparable);
            Dictionary<string, string> tgtPropsDic = GetValueProperties(tgtObj, OracleScPropertyDescriptorFlags.Comparable);

            XmlDocument doc = new XmlDocument();
            // The name comes from the source object while the schema element carries the target
            // schema name.
            XmlNode parentNode = BuildOuterDom(doc, srcObj.Name, tgtSchemaName, appendSchemaName);
   
            XmlElement el;
            string nodeName;
            string srcNodeVal;
            string propName;

            foreach (OracleScBaseDifference diff in diffObj.Children)
            {
                if (diff.Type != OracleScDifferenceType.Different)
                {
                    continue;
                }

                propName = diff.PropertyDescriptor.Name.ToUpper();
                // Both property dictionaries are indexed by the upper-cased descriptor name; a
                // property missing from either throws KeyNotFoundException.
                srcNodeVal = srcPropsDic[propName];
                nodeName = GetSXMLNodeName(diff.PropertyDescriptor.Name);
                el = doc.CreateElement(nodeName);

                // The flags record only the source side: src is 2 when the source flag is Y in any
                // case and 1 otherwise. For example, a source cycle flag of N yields src="1".
                if ((nodeName.Equals(s_strCycle, StringComparison.InvariantCultureIgnoreCase)) ||
                    (nodeName.Equals(s_strOrder, StringComparison.InvariantCultureIgnoreCase)))
                {

                    if (srcNodeVal.ToUpper().Equals("Y"))
                    {
                        el.SetAttribute(s_strSrc, "2");
                    }
                    else
                    {
                        el.SetAttribute(s_strSrc, "1");
                    }

                } 
                else
                {
                    // Other properties hold the source value as text and the target value in
                    // s_strValue1. For example, source cache 20 and target cache 50 give text 20
                    // with attribute 50.
                    el.InnerText = srcNodeVal;
                    el.SetAttribute(s_strValue1, tgtPropsDic[propName]);
                }

                parentNode.AppendChild(el);

            }

            XML.LoadXml(doc.OuterXml);
            return true;
        }

        /// <summary>
        /// Matches engine names case-insensitively by lowering them first. "last number" feeds the
        /// start-with element. Any unlisted name yields String.Empty, which BuildPropertieseDom
        /// treats as a signal to skip the property.
        /// </summary>
        public override string GetSXMLNodeName(string schemaCompareNodeName)
        {
            string returnVal = String.Empty;

            switch (schemaCompareNodeName.ToLower())
            {
                case "minimum value": 
                    returnVal = s_strMinValue;
                    break;
                case "maximum value": 
                    returnVal = s_strMaxValue;
                    break;
                case "cycle flag": 
                    returnVal = s_strCycle;
                    break;
                case "order flag":
                    returnVal = s_strOrder;
                    break;
                case "increment by":
                    returnVal = s_strIncrement;
                    break;
                case "last number":
                    returnVal = s_strStartWith;
                    break;
                case "cache size":
                    returnVal = s_strCache;
                    break;
            }

            return returnVal;
        }



    }
}
