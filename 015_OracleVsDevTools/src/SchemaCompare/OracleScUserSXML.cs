/*
 * Produces the SXML document for a user object, holding only a root element and the user's name.
 * Both load methods build that document from a name, serialise it to text and load the text into
 * the inherited XML document.
 */
using System.Collections.Generic;
using System.Xml;
using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools.SchemaCompare
{
    class OracleScUserSXML : OracleScSXMLObject
    {
        public OracleScUserSXML(string srcSchemaName, string tgtSchemaName)
            : base(OracleScObjectType.User, srcSchemaName, tgtSchemaName)
        {
        }

        /// <summary>
        /// Only scObj.Name shapes the output; the schema name, the exclusions and appendSchemaName
        /// do not affect it, and the method returns true.
        /// </summary>
        public override bool LoadFromObj(IOracleScObject scObj, string schemaName, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            XmlDocument xmlDOM = new XmlDocument();
            this.BuildOuterDom(xmlDOM, scObj.Name);
            XML.LoadXml(xmlDOM.OuterXml);
            return true;
        }

        private XmlNode BuildOuterDom(XmlDocument doc, string userName)
        {
            XmlElement rootElement = this.BuildRootElement(doc, s_strUser);

            XmlElement nameElement = doc.CreateElement(s_strName);
            nameElement.InnerText = userName;
            rootElement.AppendChild(nameElement);

            return rootElement;
        }

        public override bool LoadFromDiff(OracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            // Returns false, building nothing, when the difference has no children or is not of
            // type Different. Otherwise the user name is taken from whichever side GetSource picks
            // for diffDirection.
            if ((diffObj.Children == null) || (diffObj.Children.Count < 1) || (diffObj.Type != OracleScDifferenceType.Different))
            {
                return false;
            }

            IOracleScObject scObj = OracleScSqlGeneratorUtils.GetSource(diffObj, diffDirection);
            OracleScSqlGeneratorUtils.GetTarget(diffObj, diffDirection);

            XmlDocument xmlDOM = new XmlDocument();
            this.BuildOuterDom(xmlDOM, scObj.Name);
            XML.LoadXml(xmlDOM.OuterXml);
            return true;
        }
    }
}
