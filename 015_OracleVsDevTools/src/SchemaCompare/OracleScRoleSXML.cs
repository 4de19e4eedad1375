/*
 * Produces the SXML for a database role, which carries only the role's name under a root element.
 * LoadFromObj and LoadFromDiff both build a fresh XmlDocument through BuildOuterDom. Each then
 * loads its outer XML into the inherited XML document, replacing what was there. LoadFromDiff acts
 * only on Different results that have child differences, and it takes the role from the side
 * chosen by the comparison direction.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScRoleSXML : OracleScSXMLObject
    {
        // Name: OracleScRoleSXML
        /* -----------------------------------------------------------------
         * Params
         * srcSchemaName - source DB schema name
         * tgtSchemaName - target DB schema name
        /*-------------------------------------------------------------------*/
        public OracleScRoleSXML(string srcSchemaName, string tgtSchemaName) 
            : base(OracleScObjectType.Role, srcSchemaName, tgtSchemaName)
        {
        }

        ////---------------------------------------------------------
        // Name: LoadFromObj
        /// <summary>
        /// Loads from obj.
        /// </summary>
        /// <param name="scObj">The sc object.</param>
        /// <param name="schemaName">Name of the schema.</param>
        /// <returns></returns>
        //---------------------------------------------------------
        public override bool LoadFromObj(IOracleScObject scObj, string schemaName, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            // The schema name, exclusion list and appendSchemaName flag play no part here. The
            // method always returns true.
            XmlDocument myDocument = new XmlDocument();
            BuildOuterDom(myDocument, scObj.Name);
            XML.LoadXml(myDocument.OuterXml);
            return true;
        }

        /// <summary>
        /// Callers ignore the returned node and read doc.OuterXml afterwards. The output therefore
        /// relies on BuildRootElement leaving the root inside doc.
        /// </summary>
        private XmlNode BuildOuterDom(XmlDocument doc, string roleName)
        {
            XmlElement rootElem = BuildRootElement(doc, s_strRole);
            XmlElement roleNameElem = doc.CreateElement(s_strName);

            roleNameElem.InnerText = roleName;
            rootElem.AppendChild(roleNameElem);

            return rootElem;
        }

        public override bool LoadFromDiff(OracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection,
            List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            // Returns false without touching XML when there are no child differences or when the
            // difference is not of type Different.
            if (diffObj.Children == null || diffObj.Children.Count < 1 || diffObj.Type != OracleScDifferenceType.Different)
            {
                return false;
            }

            // The role whose name is written is picked from the difference according to
            // diffDirection.
            IOracleScObject scObj = OracleScSqlGeneratorUtils.GetSource(diffObj, diffDirection);

            XmlDocument doc = new XmlDocument();
            BuildOuterDom(doc, scObj.Name);

            XML.LoadXml(doc.OuterXml);
            return true;
        }
    }
}
