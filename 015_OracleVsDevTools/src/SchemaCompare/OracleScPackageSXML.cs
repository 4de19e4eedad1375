/*
 * Turns a package object into an SXML document held in this.XML: the spec and, when present, the
 * body are split into numbered source-line items under ROWSET/ROW/FULL_PACKAGE_T, each optionally
 * followed by a SCHEMA_OBJ owner record. When PL/SQL compile settings exist and compile flags are
 * not excluded, ALTER_..._T records carrying COMPILER_INFO are added beside FULL_PACKAGE_T inside
 * ROW. LoadFromDiff picks the source object and the target's schema name for the chosen direction
 * and hands both to LoadFromObj. The tree is built in a local XmlDocument, then serialized and
 * parsed into XML.
 */
using System.Collections.Generic;
using System.Xml;
using System;
using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScPackageSXML : OracleScSXMLObject
    {
        public OracleScPackageSXML(string srcSchemaName, string tgtSchemaName)
			: base(OracleScObjectType.Package,srcSchemaName,tgtSchemaName) { }

        /// <summary>
        ///  Overriden to load the package specification and body into the dom.
        /// </summary>
        public override bool LoadFromObj(IOracleScObject scObj, string schemaName, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            bool isLoaded = false;
            OracleScPackage codeObj = scObj as OracleScPackage;
            // The getters append s_strForwardSlash to any source text they find and return an
            // empty string when none is found.
            string pkgCode = GetPackageCode(codeObj);
            string pkgBodyCode = GetPackageBodyCode(codeObj);
            XmlDocument doc = new XmlDocument();
            // BuildRootElement returns the FULL_PACKAGE_T element, and its parent is ROW, which is
            // where the ALTER records are attached later.
            XmlNode outerMost = BuildRootElement(doc, "PACKAGE");
            // The SCHEMA_OBJ record is appended after SOURCE_LINES, so within PACKAGE_T the source
            // lines come first.
            XmlNode pkgNode = BuildSourceLinesDom(doc,  "PACKAGE", pkgCode, appendSchemaName);
            if (appendSchemaName)
            {
                pkgNode.AppendChild(BuildSchemaObjectDom(doc, scObj.Name, schemaName, "PACKAGE"));
            }
            outerMost.AppendChild(pkgNode);

            // A package whose body text is empty or whitespace gets no PACKAGE_BODY_T element at
            // all, rather than an empty one.
            if (!string.IsNullOrWhiteSpace(pkgBodyCode))
            {
                XmlNode body = BuildSourceLinesDom(doc, "PACKAGE_BODY", pkgBodyCode, appendSchemaName);
                if (appendSchemaName)
                {
                    body.AppendChild(BuildSchemaObjectDom(doc, scObj.Name, schemaName, "PACKAGE_BODY"));
                }                
                outerMost.AppendChild(body);
            }
            if (codeObj.PlSqlSettings != null && !excludeObjects.Contains(SchemaCompareObjectTypes.CompileFlags))
            {
               // Both ALTER records are built from the same PlSqlSettings and named
               // ALTER_PACKAGE_SPEC_T and ALTER_PACKAGE_BODY_T. A null result means no setting had
               // a value, and that record is left out. The records go into ROW, so they are
               // siblings after FULL_PACKAGE_T, not inside it.
               XmlElement alterTag = GetAlterStatmentSXMLTag(doc, codeObj, "PACKAGE_SPEC");
                if (alterTag != null)
                {
                    outerMost.ParentNode.AppendChild(alterTag);
                }
                alterTag = GetAlterStatmentSXMLTag(doc, codeObj, "PACKAGE_BODY");
                if (alterTag != null)
                {
                    outerMost.ParentNode.AppendChild(alterTag);
                }
            }
            
            // Every path that reaches this point returns true.
            this.XML.LoadXml(doc.OuterXml);
            isLoaded = true;
            return isLoaded;
        }

        /// <summary>
        /// Builds ALTER_&lt;objTypeName&gt;_T holding a SCHEMA_OBJ with the object name and a
        /// COMPILER_INFO block. It returns null when the object, its settings or their typed data
        /// is null, or when no setting yields text, so callers can skip it.
        /// </summary>
        private XmlElement GetAlterStatmentSXMLTag(XmlDocument doc, OracleScPackage codeObj, string objTypeName)
        {
            if (codeObj == null || codeObj.PlSqlSettings == null || codeObj.PlSqlSettings.TypedData == null)
            {
                return null;
            }            
            XmlElement outer = doc.CreateElement("ALTER_" + objTypeName+"_T");
            XmlElement inner;
            OracleScCodeObjectPlSqlSettings setting = codeObj.PlSqlSettings.TypedData;

            inner = doc.CreateElement("SCHEMA_OBJ");
            XmlElement subInner;
            subInner = doc.CreateElement(s_strName);
            subInner.InnerText = codeObj.Name;
            inner.AppendChild(subInner);
            outer.AppendChild(inner);
            bool isAdded = false;
            XmlElement compilerInfoObj, tempInfoObj;
            // Children are appended in the sequence of the checks below, and each carries s_strSrc
            // set to "2". isAdded records whether at least one child was written.
            compilerInfoObj = doc.CreateElement("COMPILER_INFO");
            //Order is very importnat in SXML Reader(compiler_info - opt_level, code_type,debug, ccflags)
            if (!string.IsNullOrEmpty(setting.OptimizeLevel.ToString()))
            {
                isAdded = true;
                tempInfoObj = doc.CreateElement("OPTLEVEL");                
                tempInfoObj.InnerText = setting.OptimizeLevel.ToString();
                tempInfoObj.SetAttribute(s_strSrc, "2");
                compilerInfoObj.AppendChild(tempInfoObj);
            }
            if (!string.IsNullOrEmpty(setting.CodeType))
            {
                isAdded = true;
                tempInfoObj = doc.CreateElement("CODETYPE");
                tempInfoObj.InnerText = setting.CodeType;
                tempInfoObj.SetAttribute(s_strSrc, "2");
                compilerInfoObj.AppendChild(tempInfoObj);
            }
            if (!string.IsNullOrEmpty(setting.Debug))
            {
                isAdded = true;
                tempInfoObj = doc.CreateElement("DEBUG");
                tempInfoObj.InnerText = setting.Debug;
                tempInfoObj.SetAttribute(s_strSrc, "2");
                compilerInfoObj.AppendChild(tempInfoObj);
            }
            if (!string.IsNullOrEmpty(setting.CcFlags))
            {
                isAdded = true;
                tempInfoObj = doc.CreateElement("CCFLAGS");
                tempInfoObj.InnerText = setting.CcFlags;
                tempInfoObj.SetAttribute(s_strSrc, "2");
                compilerInfoObj.AppendChild(tempInfoObj);
            }
            // An empty COMPILER_INFO is never emitted, so with no setting present the whole ALTER
            // record is dropped.
            if (isAdded)
            {
                outer.AppendChild(compilerInfoObj);
                return outer;
            }
            return null;
        }

        

        /// <summary>
        /// The direction decides which side is loaded: the source object's code is rendered, while
        /// the SCHEMA_OBJ owner records carry the target object's schema name.
        /// </summary>
        public override bool LoadFromDiff(OracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            return LoadFromObj(OracleScSqlGeneratorUtils.GetSource(diffObj, diffDirection),
                OracleScSqlGeneratorUtils.GetSchemaName(OracleScSqlGeneratorUtils.GetTarget(diffObj, diffDirection)), excludeObjects,appendSchemaName);
        }

        /// <summary>
        /// Adds the XML declaration and the ROWSET/ROW/FULL_PACKAGE_T chain to the document and
        /// returns FULL_PACKAGE_T. The document must not have a root element yet, because
        /// XmlDocument rejects a second document element.
        /// </summary>
        public override XmlElement BuildRootElement(XmlDocument doc, string typeName)
        {
            XmlDeclaration xmlDeclaration = doc.CreateXmlDeclaration("1.0", null, null);
            doc.AppendChild(xmlDeclaration);
            XmlElement root = doc.CreateElement("ROWSET");
            doc.AppendChild(root);
            XmlElement rootRow = doc.CreateElement("ROW");
            root.AppendChild(rootRow);
            XmlElement rootRowContent = doc.CreateElement("FULL_PACKAGE_T");
            rootRow.AppendChild(rootRowContent);
            return rootRowContent;
        }

        /// <summary>
        /// OWNER_NAME is included only when owner is nonempty. For example, owner "" gives a
        /// SCHEMA_OBJ with two children, the name element and TYPE_NAME, instead of three.
        /// </summary>
        private XmlElement BuildSchemaObjectDom(XmlDocument doc, string name, string owner, string typeName)
        {
            XmlElement codeObj = doc.CreateElement("SCHEMA_OBJ");
            XmlElement objProp;
            objProp = doc.CreateElement("OWNER_NAME");
            if (!string.IsNullOrEmpty(owner))
            {
                objProp.InnerText = owner;
                codeObj.AppendChild(objProp);
            }
            objProp = doc.CreateElement(s_strName);
            objProp.InnerText = name;
            codeObj.AppendChild(objProp);
            objProp = doc.CreateElement("TYPE_NAME");
            objProp.InnerText = typeName;
            codeObj.AppendChild(objProp);
            return codeObj;
        }

        /// <summary>
        /// The text is split on '\n' only, so a carriage return from CRLF text stays at the end of
        /// each line. Every piece becomes one item, and empty code still yields one item for its
        /// single empty piece.
        /// </summary>
        private XmlElement BuildSourceLinesDom(XmlDocument doc, string typeName, string code, bool appendSchemaName)
        {
            XmlElement codeNode = doc.CreateElement(typeName + "_T");
            XmlElement sourceNode = doc.CreateElement("SOURCE_LINES");
            codeNode.AppendChild(sourceNode);
            string[] lines = code.Split('\n');
            for (int i = 0; i < lines.Length; ++i)
            {
                // Passes the zero-based index, which the item turns into a 1-based LINE value.
                sourceNode.AppendChild(BuildSourceLineItemDom(doc, i, typeName, lines[i], appendSchemaName));
            }
            return codeNode;
        }

        private XmlElement BuildSourceLineItemDom(XmlDocument doc, int lineNumber, string typeName, string lineSource, bool appendSchemaName)
        {
            XmlElement source = doc.CreateElement("SOURCE_LINES_ITEM");
            XmlElement objProp;
            objProp = doc.CreateElement("LINE");
            objProp.InnerText = string.Format("{0}", lineNumber + 1);
            source.AppendChild(objProp);
            objProp = doc.CreateElement("PRE_NAME");
            objProp.InnerText = "0";
            source.AppendChild(objProp);
            int index = 0;
            // Only the first line gets a POST_NAME_OFF from GetIndexOfEndOfName, computed with
            // appendSchemaName, and every later line records 0.
            if (lineNumber == 0)
            {
                index = OracleScCodeObjectSXML.GetIndexOfEndOfName(lineSource, appendSchemaName);
            }
            objProp = doc.CreateElement("POST_NAME_OFF");
            objProp.InnerText = string.Format("{0}", index);
            source.AppendChild(objProp);
            objProp = doc.CreateElement("SOURCE");
            objProp.InnerText = lineSource + "\n";
            source.AppendChild(objProp);
            return source;
        }

        /// <summary>
        /// Returns the spec text plus s_strForwardSlash, or an empty string when the Source data is
        /// not an OracleScCodeObjectSource.
        /// </summary>
        protected string GetPackageCode(OracleScPackage scObj)
        {
            string pkgCode = string.Empty;
            OracleScCodeObjectSource source = (scObj.Source.Data) as OracleScCodeObjectSource;
            if (source != null)
            {
                pkgCode = source.Source + s_strForwardSlash;
            }            
            return pkgCode;
        }

        /// <summary>
        /// Returns an empty string when there is no typed body or its source data is not an
        /// OracleScCodeObjectSource. Otherwise it returns the body text plus s_strForwardSlash.
        /// </summary>
        protected string GetPackageBodyCode(OracleScPackage scObj)
        {
            string pkgBody = string.Empty;
            if (scObj.PackageBody.TypedData == null)
            {
                return pkgBody;
            }
            OracleScCodeObjectSource source = (scObj.PackageBody.TypedData.Source.Data) as OracleScCodeObjectSource;
            if (source != null)
            {
                pkgBody = source.Source + s_strForwardSlash;
            }
            return pkgBody;
        }
    }
}
