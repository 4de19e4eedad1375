/*
 * Builds the SXML document for a relational view and loads it into the inherited XML property,
 * either from a single schema object or from a comparison result. LoadFromObj reads the comparable
 * value properties and the column collections. It places a name/schema header, a SUBQUERY element
 * holding the TEXT property and a RELATIONAL_VIEW column list under the root made by
 * BuildRootElement. LoadFromDiff builds only the header. It returns false for a difference set
 * that is empty or that touches the view text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScRelationalViewSXML : OracleScSXMLObject
    {


        public OracleScRelationalViewSXML(string srcSchemaName, string tgtSchemaName) :
            base(OracleScObjectType.RelationalView, srcSchemaName, tgtSchemaName)
        {
        }

        /// <summary>
        /// Returns true once XML is loaded. propsDic must contain s_strTEXT and collectionProps
        /// must contain s_strColumns, or the dictionary indexers throw KeyNotFoundException before
        /// anything is loaded.
        /// </summary>
        public override bool LoadFromObj(IOracleScObject scObj, string schemaName, 
            List<UserInterface.SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {

            Dictionary<string, string> propsDic = GetValueProperties(scObj, OracleScPropertyDescriptorFlags.Comparable);
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> collectionProps = GetCollectionProperties(scObj);
        
            XmlDocument doc = new XmlDocument();

            XmlNode parentNode = BuildOuterDom(doc, scObj.Name, schemaName, null, appendSchemaName);
            parentNode.AppendChild(BuildSubQueryDom(doc, propsDic[s_strTEXT], null));
            parentNode.AppendChild(BuildColumnsDom(doc, collectionProps, schemaName));
            
            // The tree reaches XML only through its serialized text, so XML is parsed from the
            // finished document rather than sharing its nodes.
            XML.LoadXml(doc.OuterXml);
            return true;
        }

        /// <summary>
        /// With a non-null targetSchemaName, the schema element's text is the target and
        /// s_strValue1 carries the source, so one element records both sides. For example, target
        /// TGT and source SRC give text TGT with attribute SRC. LoadFromObj passes null, which
        /// writes only the source name.
        /// </summary>
        private XmlNode BuildOuterDom(XmlDocument doc, string viewName,
                                        string sourceSchemaName, string targetSchemaName, bool appendSchemaName)
        {
            XmlElement outerElement = BuildRootElement(doc, "VIEW");
    
            XmlElement innerEl = doc.CreateElement(s_strName);
            innerEl.InnerText = viewName;
            outerElement.AppendChild(innerEl);

            if (appendSchemaName)
            {
                innerEl = doc.CreateElement(s_strSchema);
                if (targetSchemaName != null)
                {
                    innerEl.InnerText = targetSchemaName;
                    innerEl.SetAttribute(s_strValue1, sourceSchemaName);
                }
                else
                {
                    innerEl.InnerText = sourceSchemaName;
                }
            }

            outerElement.AppendChild(innerEl);
            return outerElement;
        }

        /// <summary>
        /// The subquery goes in as element text. A non-null targetSubQuery is kept in the
        /// s_strValue1 attribute, the same source/target pairing the header uses. LoadFromObj
        /// passes null, so no attribute is written there.
        /// </summary>
        private XmlElement BuildSubQueryDom(XmlDocument doc, string subQuery, string targetSubQuery)
        {
            XmlElement outerElement = doc.CreateElement("SUBQUERY");

            if (targetSubQuery != null)
            {
                outerElement.SetAttribute(s_strValue1, targetSubQuery);
            }

            outerElement.InnerText = subQuery;

            return outerElement;
        }

        /// <summary>
        /// With an empty column collection the RELATIONAL_VIEW element is returned with no
        /// children. Otherwise each entry becomes a list item whose name attribute is the
        /// dictionary key, with a name child taken from that entry's s_strName value, which must be
        /// present.
        /// </summary>
        private XmlElement BuildColumnsDom(XmlDocument doc, Dictionary<string, Dictionary<string, Dictionary<string, string>>> collProps,
                                           string viewOwner)
        {
            XmlElement outerElement = doc.CreateElement("RELATIONAL_VIEW");

            if (collProps[s_strColumns].Count > 0)
            {
               
                XmlElement colList, colListItem, el;

                colList = doc.CreateElement(s_strColList);
                outerElement.AppendChild(colList);

                foreach (KeyValuePair<string, Dictionary<string, string>> pair in collProps[s_strColumns])
                {
                    colListItem = doc.CreateElement(s_strColListItem);
                    colListItem.SetAttribute(s_strName, pair.Key);
                    colList.AppendChild(colListItem);

                    el = doc.CreateElement(s_strName);
                    el.InnerText = pair.Value[s_strName];
                    colListItem.AppendChild(el);
                }
            }

            return outerElement;
        }

        /// <summary>
        /// Returns false, leaving XML untouched, when there are no child differences or when any
        /// child is a value difference (Different or above) on the TEXT property. Otherwise only
        /// the header is loaded and true is returned.
        /// </summary>
        public override bool LoadFromDiff(OracleScBaseDifference diffObj,
            OracleScComparisonDirectionDisplay diffDirection, List<UserInterface.SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {

            IOracleScObject srcObj = OracleScSqlGeneratorUtils.GetSource(diffObj, diffDirection);
            IOracleScObject tgtObj = OracleScSqlGeneratorUtils.GetTarget(diffObj, diffDirection);
            string srcSchemaName = OracleScSqlGeneratorUtils.GetSchemaName(srcObj);
            string tgtSchemaName = OracleScSqlGeneratorUtils.GetSchemaName(tgtObj);

            if ((diffObj.Children == null) || (diffObj.Children.Count < 1))
            {
                return false;
            }

            Dictionary<string, string> srcPropsDic = GetValueProperties(srcObj, OracleScPropertyDescriptorFlags.Comparable);
            Dictionary<string, string> tgtPropsDic = GetValueProperties(tgtObj, OracleScPropertyDescriptorFlags.Comparable);

            XmlDocument doc = new XmlDocument();
            XmlNode parentNode = BuildOuterDom(doc, srcObj.Name, srcSchemaName, tgtSchemaName, appendSchemaName);

       

            foreach (OracleScBaseDifference diff in diffObj.Children)
            {
                // The descriptor name is upper-cased before comparing with s_strTEXT, so its
                // casing does not matter.
                if ((diff.Type >= OracleScDifferenceType.Different) &&
                    (diff.ObjectDifferenceType == OracleScObjectDifferenceType.Value) &&
                    (diff.PropertyDescriptor.Name.ToUpper() == s_strTEXT))
                {
                    return false;
                }
            }

            XML.LoadXml(doc.OuterXml);
            return true;
        }

    }


}
