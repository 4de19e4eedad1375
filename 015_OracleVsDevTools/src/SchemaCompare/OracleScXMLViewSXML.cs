/*
 * Builds an SXML document for an XML view from a schema object's property values. LoadFromObj
 * reads those values into a name-to-value dictionary and assembles a VIEW root holding the name
 * and an optional schema. It then adds an OF_XMLTYPE block and, when view text is present, a
 * SUBQUERY element, and loads the result into the inherited XML document. The private Build
 * methods each create one subtree from the same XmlDocument so the pieces can be appended to one
 * another. Target-side values become an s_strValue1 attribute only when a target argument is
 * non-null, and LoadFromObj passes null for every such argument it supplies.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools.SchemaCompare
{
  internal class OracleScXMLViewSXML : OracleScSXMLObject
  {
    #region Constructors
    /// <summary>
    /// The object type is fixed to XMLView, and both schema names go straight to the base.
    /// </summary>
    public OracleScXMLViewSXML(string srcSchemaName,  string tgtSchemaName)
      : base(OracleScObjectType.XMLView, srcSchemaName, tgtSchemaName)
    {
  
    }
    #endregion Constructors

    #region SXML generation from schemaobject
    public override bool LoadFromObj(IOracleScObject scObj, string schemaName,  List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
    {
      // The Build methods look values up by key in this dictionary, so a property missing from it
      // leaves its element out.
      Dictionary<string, string> sourceProperties = GetValueProperties(scObj, OracleScPropertyDescriptorFlags.Comparable);

      XmlDocument xmlDoc = new XmlDocument();

      // The target schema is null, so a SCHEMA element, when written, gets no s_strValue1
      // attribute.
      XmlNode root = BuildOuterDom(xmlDoc, scObj.Name, schemaName, null, appendSchemaName);
      
      root.AppendChild(BuildOfTypeDom(xmlDoc, s_strSys, null, sourceProperties));
      
      // SUBQUERY is written whenever the key exists, even with an empty value. Only a missing key
      // leaves it out.
      if (sourceProperties.ContainsKey(s_strTEXT))
      {
        root.AppendChild(BuildSubQueryDom(xmlDoc,sourceProperties[s_strTEXT], null));
      }
      // Copies the built document into the inherited XML document by serializing its outer XML and
      // parsing it again.
      XML.LoadXml(xmlDoc.OuterXml);
      return true;
    }

    public override bool LoadFromDiff(OracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
    {
      return false;
    }

    #endregion SXML generation from schemaobject

    #region SXML generation from difference object


    #region Helpers
    /// <summary>
    /// NAME is always written. SCHEMA is written only when appendSchemaName is true, and it carries
    /// the target schema as an attribute only when one is given.
    /// </summary>
    private XmlNode BuildOuterDom(XmlDocument doc, string viewName, string sourceSchemaName, string targetSchemaName, bool appendSchemaName)
    {
      XmlElement tabElem = BuildRootElement(doc, "VIEW");
      XmlElement nameElem;
      
      nameElem = doc.CreateElement(s_strName);
      nameElem.InnerText = viewName;
      tabElem.AppendChild(nameElem);
      
      if (appendSchemaName)
      {
        nameElem = doc.CreateElement(s_strSchema);
        nameElem.InnerText = sourceSchemaName;
        if (targetSchemaName != null)
        {
          nameElem.SetAttribute(s_strValue1, targetSchemaName);
        }
        tabElem.AppendChild(nameElem);
      }
        
      return tabElem;

    }
    
    private XmlElement BuildOfTypeDom(XmlDocument doc, string schemaName, string targetSchemaName, Dictionary<string,string> valueProperties)
    {



      // Children are appended in a fixed order: XML schema, element, the constant type name, then
      // the object identifier block. Each optional part is skipped when its key is missing or its
      // value is null or empty.
      XmlElement ofTypeElem = doc.CreateElement("OF_XMLTYPE");
      XmlElement nameElem = null;
      

      if ((valueProperties.ContainsKey(s_strXMLSpaceSchema)) && (!String.IsNullOrEmpty(valueProperties[s_strXMLSpaceSchema])))
      {
        nameElem = doc.CreateElement(s_strXMLSchema);
        nameElem.InnerText = valueProperties[s_strXMLSpaceSchema]; 
        ofTypeElem.AppendChild(nameElem);
      }
      if ((valueProperties.ContainsKey(s_strElementSpaceName)) && (!String.IsNullOrEmpty(valueProperties[s_strElementSpaceName])))
      {  
        nameElem = doc.CreateElement(s_strElement);
        nameElem.InnerText = valueProperties[s_strElementSpaceName];
        ofTypeElem.AppendChild(nameElem);
      }

      // The type name is written in every case, whatever the dictionary holds.
      nameElem = doc.CreateElement(s_strName);
      nameElem.InnerText = s_strXMLType;
      ofTypeElem.AppendChild(nameElem);
      
      
      // A single identifier is wrapped in a one-item list so the general attribute-list builder
      // can be reused. The result nests as WITH_OBJECT_IDENTIFIER, ATTRIBUTE_LIST,
      // ATTRIBUTE_LIST_ITEM and NAME.
      if ((valueProperties.ContainsKey(s_strObjectIdentifier)) && (!String.IsNullOrEmpty(valueProperties[s_strObjectIdentifier])))
      {
        List<string> attrs = new List<string>();
        attrs.Add(valueProperties[s_strObjectIdentifier]);

        XmlElement attrListElem = doc.CreateElement("WITH_OBJECT_IDENTIFIER");
        ofTypeElem.AppendChild(attrListElem);
        attrListElem.AppendChild(BuildAttributeListDom(doc, attrs));
      }

      

      return ofTypeElem;
    }
   
    /// <summary>
    /// Produces one ATTRIBUTE_LIST_ITEM per string, in list order. An empty list yields an empty
    /// ATTRIBUTE_LIST.
    /// </summary>
    private XmlElement BuildAttributeListDom(XmlDocument doc, List<string> attributes)
    {
      XmlElement attrListElem = doc.CreateElement("ATTRIBUTE_LIST");

      foreach (string attr in attributes)
      {
        attrListElem.AppendChild(BuildAttributeListItemDom(doc, attr));
      }

      return attrListElem;
    }

    /// <summary>
    /// Wraps one attribute name in a NAME child of a new ATTRIBUTE_LIST_ITEM element.
    /// </summary>
    private XmlElement BuildAttributeListItemDom(XmlDocument doc, string attributeName)
    {
      XmlElement ofTypeElem = doc.CreateElement("ATTRIBUTE_LIST_ITEM");
      XmlElement nameElem = doc.CreateElement(s_strName);
      nameElem.InnerText = attributeName;      
      ofTypeElem.AppendChild(nameElem);

      return ofTypeElem;
    }
   
    private XmlElement BuildXmlSchemaDom(XmlDocument doc, Dictionary<string, string> sourceProperties, Dictionary<string, string> targetProperties)
    {
      XmlElement sysElem = null;

      if (sourceProperties.ContainsKey(s_strXMLSpaceSchema))
      {
        sysElem = doc.CreateElement(s_strXMLSchema);
        sysElem.InnerText = sourceProperties[s_strXMLSpaceSchema];
        if ((targetProperties != null) && (targetProperties.ContainsKey(s_strXMLSpaceSchema)))
        {
          sysElem.SetAttribute(s_strValue1, targetProperties[s_strXMLSpaceSchema]); 
        }
      }

      return sysElem;
    }

    private XmlElement BuildElementDom(XmlDocument doc, Dictionary<string, string> sourceProperties, Dictionary<string, string> targetProperties)
    {
      XmlElement eleElem = null;

      if (sourceProperties.ContainsKey(s_strElementSpaceName))
      {
        eleElem = doc.CreateElement(s_strElement);
        eleElem.InnerText = sourceProperties[s_strElementSpaceName];
        if ((targetProperties != null) && (targetProperties.ContainsKey(s_strElementSpaceName)))
        {
          eleElem.SetAttribute(s_strValue1, targetProperties[s_strElementSpaceName]);
        }
      }

      return eleElem;
    }

    /// <summary>
    /// The source query becomes the element text. The target query is added as the s_strValue1
    /// attribute only when it is non-null.
    /// </summary>
    private XmlElement BuildSubQueryDom(XmlDocument doc, string sourceSubQuery, string targetSubQuery)
    {
      XmlElement subQueryElem= doc.CreateElement("SUBQUERY");
      subQueryElem.InnerText = sourceSubQuery;
      if (targetSubQuery != null)
      {
        subQueryElem.SetAttribute(s_strValue1, targetSubQuery);
      }
      return subQueryElem;
    }
    #endregion Helpers

    #endregion SXML generation from difference object
    }
}
