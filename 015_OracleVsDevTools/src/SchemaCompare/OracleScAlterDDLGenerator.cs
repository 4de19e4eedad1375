/*
 * Builds ALTER DDL text for an object whose comparison result is Different. It runs a cached XSLT
 * over the object's SXML and parses the output as XML. It then collects the text of every SQL list
 * item element and joins them into one string, one statement per line. Any failure is logged and
 * the method returns an empty string.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScAlterDDLGenerator : OracleScBaseDDLGenerator
    {
        protected override OracleScDifferenceType DifferenceType
        {
            get { return OracleScDifferenceType.Different; }
        }

        internal OracleScAlterDDLGenerator(OracleScObjectType objType)
            : base(objType)
        {
        }

        internal override string GenerateDDL(OracleScSXMLObject sxmlObj)
        {
            string strRet = string.Empty;
            MemoryStream stmMem = null;
            try
            {
                // The stylesheet is looked up by the generator's object type and by
                // DifferenceType, which this class fixes to Different.
                XslCompiledTransform transformer = OracleScXSLTCache.GetInstance().GetXslt(this.ObjectType, this.DifferenceType);

                // Now transform the original XML and get the output into stemMem
                stmMem = new MemoryStream();
                transformer.Transform(sxmlObj.XML.CreateNavigator(), (XsltArgumentList)null, stmMem);

                // Transform leaves the stream positioned at its end. Without rewinding, Load would
                // start reading at the end and find no content.
                stmMem.Seek(0, SeekOrigin.Begin);
                XmlDocument xmlstrDocument = new XmlDocument();
                xmlstrDocument.Load(stmMem);
                // Each matched element holds the text of one statement. The element name comes
                // from the inherited s_sqlListItem.
                XmlNodeList nodeList = xmlstrDocument.GetElementsByTagName(s_sqlListItem);

                StringBuilder sb = new StringBuilder(nodeList.Count);
                foreach (XmlNode node in nodeList)
                {
                    // Empty items are skipped, so no bare terminator line is emitted.
                    if (node.InnerText.Length > 0)
                    {
                        // Code objects, packages and triggers end each statement with the
                        // inherited s_StrSlashNSlash. Every other object type gets a semicolon.
                        if( !(sxmlObj is OracleScCodeObjectSXML)
                            && !(sxmlObj is OracleScPackageSXML)
                            && !(sxmlObj is OracleScTriggerSXML))
                            sb.AppendLine( node.InnerText + ";" );
                        else
                            sb.AppendLine( node.InnerText + s_StrSlashNSlash );
                    }
                }

                strRet += sb.ToString();
            }
            catch (Exception e1)
            {
                // strRet is only assigned after the loop finishes, so any exception leaves the
                // result empty.
                OracleSVCDbg.WriteLine(e1);
            }
            finally
            {
                // The stream is closed on both the success and the failure path.
                if (stmMem != null)
                { stmMem.Close(); }
            }

            return strRet;
        }
    }
}
