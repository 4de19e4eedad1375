using System;
using System.Collections.Generic;
using System.Xml;
using System.Data.Common;

using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Builds SXML for a database link. LoadFromObj takes the link's comparable properties and
    /// creates a root element holding an optional schema element and a name element. It then adds
    /// one element per property whose key GetSXMLNodeName maps; keys it does not map are dropped.
    /// The user name becomes a type element marking either the connected user or a fixed user, with
    /// the fixed user's name in its own element. LoadFromDiff accepts only a Different difference
    /// that has children. It takes the link name from the source side and the schema from the
    /// target side, then hands the outer element to the per-property diff step.
    /// </summary>
    internal class OracleScDBLinkSXML : OracleScSXMLObject
    {

        public OracleScDBLinkSXML(string srcSchemaName, string tgtSchemaName)
            : base(OracleScObjectType.DbLink, srcSchemaName, tgtSchemaName)
        {

        }

        /// <summary>
        /// Always returns true. The document is built separately, and its serialized text is loaded
        /// into the XML property.
        /// </summary>
        public override bool LoadFromObj(IOracleScObject scObj, string schemaName, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            Dictionary<string, string> dbLinkPropertieses = GetValueProperties(scObj, OracleScPropertyDescriptorFlags.Comparable);

            XmlDocument doc = new XmlDocument();
            XmlNode dblinkNode = BuildOuterDom(doc, scObj.Name, schemaName, appendSchemaName);

            BuildPropertieseDom(doc, dbLinkPropertieses, dblinkNode);

            XML.LoadXml(doc.OuterXml);
            return true;
        }

        private void BuildPropertieseDomForDiffObj(XmlDocument doc,
            OracleScBaseDifference diffObj,
            IOracleScObject src,
            IOracleScObject tgt,
            XmlNode parent)
        {

        }


        /// <summary>
        /// For example, {"HOST": "h1", "USERNAME": ""} gives a remote-host element containing h1,
        /// plus a type element whose text is the connected-user marker.
        /// </summary>
        private void BuildPropertieseDom(XmlDocument doc, Dictionary<string, string> propertieses, XmlNode parent)
        {
            XmlElement propertiesNode;

            string sxmlNodeName = null;

            XmlElement userNode;

            foreach (string schemaColumnKey in propertieses.Keys)
            {
                propertiesNode = null;

                sxmlNodeName = GetSXMLNodeName(schemaColumnKey);

                // Property keys without an SXML mapping produce no element.
                if (string.IsNullOrEmpty(sxmlNodeName))
                    continue;

                // An empty user name yields only the connected-user type element. A non-empty one
                // yields the fixed-user type element followed by a fixed-user element whose name
                // child holds the user.
                if (sxmlNodeName.Equals(s_strUserName))
                {
                    propertiesNode = doc.CreateElement(s_strType);
                    if (String.IsNullOrEmpty(propertieses[schemaColumnKey]))
                    {
                        propertiesNode.InnerText = s_strConnUser;
                        parent.AppendChild(propertiesNode);
                    }
                    else
                    {
                        propertiesNode.InnerText = s_strFixedUser;
                        parent.AppendChild(propertiesNode);

                        propertiesNode = doc.CreateElement(s_strFixedUser);
                        userNode = doc.CreateElement(s_strName);
                        userNode.InnerText = propertieses[schemaColumnKey];
                        propertiesNode.AppendChild(userNode);
                        parent.AppendChild(propertiesNode);
                    }
                    continue;
                }

                // Empty values of other properties are omitted rather than written as empty
                // elements.
                if (String.IsNullOrEmpty(propertieses[schemaColumnKey]))
                    continue;
                propertiesNode = doc.CreateElement(sxmlNodeName);
                propertiesNode.InnerText = propertieses[schemaColumnKey];

                parent.AppendChild(propertiesNode);
            }

        }

        /// <summary>
        /// The schema element, when requested, comes before the name element. The root is returned
        /// so that callers append property elements after these two.
        /// </summary>
        private XmlNode BuildOuterDom(XmlDocument doc, string dblName, string schemaName, bool appendSchemaName)
        {
            XmlElement dblRoot = BuildRootElement(doc, s_strDBLink);

            XmlElement propertiesNode;

            if (appendSchemaName)
            {
                propertiesNode = doc.CreateElement(s_strSchema);
                propertiesNode.InnerText = schemaName;
                dblRoot.AppendChild(propertiesNode);
            }

            propertiesNode = doc.CreateElement(s_strName);
            propertiesNode.InnerText = dblName;
            dblRoot.AppendChild(propertiesNode);

            return dblRoot;
        }


        public override bool LoadFromDiff(OracleScBaseDifference diffObj,
                                          OracleScComparisonDirectionDisplay diffDirection,
                                          List<SchemaCompareObjectTypes> excludeObjects,
                                          bool appendSchemaName)
        {
            // Returns false and loads nothing when the difference has no children or is not marked
            // Different.
            if ((diffObj.Children == null) || (diffObj.Children.Count < 1))
                return false;

            if (diffObj.Type != OracleScDifferenceType.Different)
                return false;

            IOracleScObject src = OracleScSqlGeneratorUtils.GetSource(diffObj, diffDirection);
            IOracleScObject tgt = OracleScSqlGeneratorUtils.GetTarget(diffObj, diffDirection);
            // The schema name is taken from the target object, while the link name in the outer
            // element comes from the source.
            string schemaName = OracleScSqlGeneratorUtils.GetSchemaName(tgt);

            XmlDocument doc = new XmlDocument();
            XmlNode dblNode = BuildOuterDom(doc, src.Name, schemaName, appendSchemaName);
            BuildPropertieseDomForDiffObj(doc, diffObj, src, tgt, dblNode);
            XML.LoadXml(doc.OuterXml);
            return true;
        }


        /// <summary>
        /// Matching is case-insensitive through ToLower. Only "host" and "username" map. Any other
        /// key returns an empty string, which BuildPropertieseDom skips.
        /// </summary>
        public override string GetSXMLNodeName(string schemaCompareNodeName)
        {
            string strNode = string.Empty;

            switch (schemaCompareNodeName.ToLower())
            {
                case("host"):
                    strNode = s_strRemoteHost;
                    break;
                case("username"):
                    strNode = s_strUserName;
                    break;
                default:
                    break;
            }
            return strNode;
        }
    }
}
