/*
 * Builds the physical-properties part of table SXML documents from property dictionaries, and maps
 * schema-compare property names and values to SXML names. Heap tables use BuildStorageDom for one
 * set of values or BuildStorageDomFromDiff for source values paired with changed values.
 * Index-organized tables go through LoadIOTProperties, which resolves the flags and the including
 * column and then calls BuildIOTStorageDom and AppendIOTProperties. Each builder creates the same
 * nesting of physical properties, table kind, segment attributes and storage, and sorts each
 * property into one of those levels by its key.
 */
using System.Collections.Generic;
using System.Xml;

namespace Oracle.VsDevTools.SchemaCompare
{
  internal abstract class OracleScTableSXML : OracleScSXMLObject
  {
    /// <summary>
    /// These constants form pairs used by GetSXMLNodevalue, where each left-hand spelling is
    /// rewritten to its partner, for example CLOB becomes LOB.
    /// </summary>
    protected const string s_strClob = "CLOB";
    protected const string s_strLob = "LOB";
    protected const string s_strBinary = "BINARY";
    protected const string s_strBinaryXml = "BINARY_XML";
    protected const string s_strObjectRelational = "OBJECT-RELATIONAL";
    protected const string s_strObject_Relational = "OBJECT_RELATIONAL";

    public OracleScTableSXML(OracleScObjectType objType, string srcSchemaName,
      string tgtSchemaName)
      : base(objType, srcSchemaName, tgtSchemaName)
    {
    }

    /// <summary>
    /// The skeleton of physical properties, heap table, segment attributes and storage is always
    /// created, even when no key matches, and each known key adds one element at its level. Within
    /// a level, children follow the dictionary's enumeration order.
    /// </summary>
    protected virtual XmlElement BuildStorageDom(XmlDocument doc,
      Dictionary<string, string> properties)
    {
      XmlElement physicalXE = doc.CreateElement(OracleScTableSXML.s_strPhysicalProperties);
      XmlElement rtxe = doc.CreateElement(OracleScTableSXML.s_strHeapTable);
      physicalXE.AppendChild(rtxe);
      XmlElement saxe = doc.CreateElement(OracleScTableSXML.s_strSegmentAttributes);
      rtxe.AppendChild(saxe);
      XmlElement sxe = doc.CreateElement(OracleScTableSXML.s_strStorage);
      saxe.AppendChild(sxe);

      XmlElement storageChild = null;
      foreach (string key in properties.Keys)
      {
        switch (key)
        {
          // Tablespace, percent-free, percent-used and initial-transaction keys go under segment
          // attributes; the extent, free-list and buffer-pool keys below go under storage.
          case OracleScTableSXML.s_strTablespaceName:
            storageChild = doc.CreateElement(GetSXMLNodeName(key));
            storageChild.InnerText = properties[key];
            saxe.AppendChild(storageChild);
            break;
          case OracleScTableSXML.s_strPercentageFree:
          case OracleScTableSXML.s_strPercentageUsed:
          case OracleScTableSXML.s_strInitialTransactions:
            storageChild = doc.CreateElement(GetSXMLNodeName(key));
            storageChild.InnerText = properties[key];
            saxe.AppendChild(storageChild);
            break;
          case OracleScTableSXML.s_strInitialExtent:
          case OracleScTableSXML.s_strNextExtent:
          case OracleScTableSXML.s_strMinimumExtents:
          case OracleScTableSXML.s_strMaximumExtents:
          case OracleScTableSXML.s_strPercentageIncrease:
          case OracleScTableSXML.s_strFreeLists:
          case OracleScTableSXML.s_strFreeListGroups:
          case OracleScTableSXML.s_strBufferPool:
            storageChild = doc.CreateElement(GetSXMLNodeName(key));
            storageChild.InnerText = properties[key];
            sxe.AppendChild(storageChild);
            break;
          // Compression sits directly under the heap-table element and is reduced to Y or N: a
          // value exactly equal to s_strDisabled gives N and any other value gives Y.
          case OracleScTableSXML.s_strCompression:
            storageChild = doc.CreateElement(GetSXMLNodeName(key));
            storageChild.InnerText = (properties[key] == OracleScTableSXML.s_strDisabled) ? "N" : "Y";
            rtxe.AppendChild(storageChild);
            break;
          // Logging uses the opposite test: only a value equal to s_strYes gives Y, anything else
          // gives N.
          case OracleScTableSXML.s_strLogging:
            storageChild = doc.CreateElement(GetSXMLNodeName(key));
            storageChild.InnerText = (properties[key] == OracleScTableSXML.s_strYes) ? "Y" : "N";
            saxe.AppendChild(storageChild);
            break;
          // Unlisted keys add nothing.
          default:
            break;
        }
      }

      return physicalXE;
    }

    /// <summary>
    /// Uses the same layout as BuildStorageDom, but is driven by the keys of diffProps: each
    /// element's text is the source value and its s_strValue1 attribute holds the diff value. Every
    /// diffProps key must also be in srcProps, since the indexer throws KeyNotFoundException
    /// otherwise, and keys whose source value is null or empty are skipped.
    /// </summary>
    protected virtual XmlElement BuildStorageDomFromDiff(XmlDocument doc,
      Dictionary<string, string> srcProps, Dictionary<string, string> diffProps)
    {
      var physicalXE = doc.CreateElement(OracleScTableSXML.s_strPhysicalProperties);
      var rtxe = doc.CreateElement(OracleScTableSXML.s_strHeapTable);
      physicalXE.AppendChild(rtxe);
      XmlElement saxe = doc.CreateElement(OracleScTableSXML.s_strSegmentAttributes);
      rtxe.AppendChild(saxe);
      var sxe = doc.CreateElement(OracleScTableSXML.s_strStorage);
      saxe.AppendChild(sxe);

      XmlElement storageChild = null;
      foreach (string key in diffProps.Keys)
      {
        if (!string.IsNullOrEmpty(srcProps[key]))
        {
          switch (key)
          {
            case OracleScTableSXML.s_strTablespaceName:
              storageChild = doc.CreateElement(GetSXMLNodeName(key));
              storageChild.InnerText = srcProps[key];
              storageChild.SetAttribute(s_strValue1, diffProps[key]);
              saxe.AppendChild(storageChild);
              break;
            // For example, a percent-free key with source value "10" and diff value "20" gives an
            // element under segment attributes with text 10 and s_strValue1 set to 20.
            case OracleScTableSXML.s_strPercentageFree:
            case OracleScTableSXML.s_strPercentageUsed:
            case OracleScTableSXML.s_strInitialTransactions:
              storageChild = doc.CreateElement(GetSXMLNodeName(key));
              storageChild.InnerText = srcProps[key];
              storageChild.SetAttribute(s_strValue1, diffProps[key]);
              saxe.AppendChild(storageChild);
              break;
            case OracleScTableSXML.s_strInitialExtent:
            case OracleScTableSXML.s_strNextExtent:
            case OracleScTableSXML.s_strMinimumExtents:
            case OracleScTableSXML.s_strMaximumExtents:
            case OracleScTableSXML.s_strPercentageIncrease:
            case OracleScTableSXML.s_strFreeLists:
            case OracleScTableSXML.s_strFreeListGroups:
            case OracleScTableSXML.s_strBufferPool:
              storageChild = doc.CreateElement(GetSXMLNodeName(key));
              storageChild.InnerText = srcProps[key];
              storageChild.SetAttribute(s_strValue1, diffProps[key]);
              sxe.AppendChild(storageChild);
              break;
            // Both sides of compression and logging are reduced to Y or N with the same tests as
            // BuildStorageDom, so a change between two values that are both not s_strDisabled
            // shows as Y against Y.
            case OracleScTableSXML.s_strCompression:
              storageChild = doc.CreateElement(GetSXMLNodeName(key));
              storageChild.InnerText = (srcProps[key] == OracleScTableSXML.s_strDisabled) ? "N" :
                "Y";
              storageChild.SetAttribute(s_strValue1, (diffProps[key] ==
                OracleScTableSXML.s_strDisabled) ? "N" : "Y");
              rtxe.AppendChild(storageChild);
              break;
            case OracleScTableSXML.s_strLogging:
              storageChild = doc.CreateElement(GetSXMLNodeName(key));
              storageChild.InnerText = (srcProps[key] == OracleScTableSXML.s_strYes) ? "Y" :
                "N";
              storageChild.SetAttribute(s_strValue1, (diffProps[key] ==
                OracleScTableSXML.s_strYes) ? "Y" : "N");
              saxe.AppendChild(storageChild);
              break;
            default:
              break;
          }
        }
      }

      return physicalXE;
    }

    /// <summary>
    /// Normalizes a few value spellings by exact, case-sensitive match: CLOB to LOB, BINARY to
    /// BINARY_XML, and the hyphenated OBJECT-RELATIONAL to the underscored form. Any other value,
    /// null included, is returned unchanged.
    /// </summary>
    protected string GetSXMLNodevalue(string nodeVal)
    {
      string retVal = string.Empty;
      switch (nodeVal)
      {
        case OracleScTableSXML.s_strClob:
          retVal = s_strLob;
          break;
        case OracleScTableSXML.s_strBinary:
          retVal = OracleScTableSXML.
            s_strBinaryXml;
          break;
        case OracleScTableSXML.s_strObjectRelational:
          retVal = OracleScTableSXML.s_strObject_Relational;
          break;
        default:
          retVal = nodeVal;
          break;
      }
      return retVal;
    }

    /// <summary>
    /// The input is upper-cased before matching, so only case labels whose values are upper-case
    /// can be reached; names that match no label fall through to the base class mapping.
    /// </summary>
    public override string GetSXMLNodeName(string schemaCompareNodeName, string value)
    {
      string sxmlNodeName = string.Empty;
      switch (schemaCompareNodeName.ToUpper())
      {
        case OracleScTableSXML.s_strTablespaceName:
          sxmlNodeName = s_strTablespace;
          break;
        case OracleScTableSXML.s_strColumns:
          sxmlNodeName = s_strColList;
          break;
        case OracleScTableSXML.s_strColumn:
        case OracleScTableSXML.s_strOracleScTableColumn:
          sxmlNodeName = s_strColListItem;
          break;
        case OracleScTableSXML.s_strDataLength:
          sxmlNodeName = s_strLength;
          break;
        case OracleScTableSXML.s_strCharColLength:
          sxmlNodeName = s_strCharColLength;
          break;
        // The literal COLUMNID matches any casing of that name, because the input was upper-cased.
        case "COLUMNID":
          sxmlNodeName = s_strCol_Id;
          break;
        case OracleScTableSXML.s_strDataSpaceType:
          sxmlNodeName = s_strDataType;
          break;
        case OracleScTableSXML.s_strDataPrecision:
          sxmlNodeName = s_strPrecision;
          break;
        case OracleScTableSXML.s_strDataScale:
          sxmlNodeName = s_strScale;
          break;
        // Nullable is the only case that reads value: a value starting with N, such as N or NO,
        // yields s_strNot_Null, while Y, null or anything else yields an empty string.
        case OracleScTableSXML.s_strNullable:
          sxmlNodeName = string.Empty;
          if ((value != null) && (value.ToUpper().
            StartsWith("N", System.StringComparison.OrdinalIgnoreCase)))
            sxmlNodeName = s_strNot_Null;
          break;
        case OracleScTableSXML.s_strCompression:
          sxmlNodeName = s_strCompress;
          break;
        case OracleScTableSXML.s_strLogging:
          sxmlNodeName = s_strLogging;
          break;
        case OracleScTableSXML.s_strPercentageFree:
          sxmlNodeName = s_strPCTFree;
          break;
        case OracleScTableSXML.s_strPercentageUsed:
          sxmlNodeName = s_strPCTUsed;
          break;
        case OracleScTableSXML.s_strInitialTransactions:
          sxmlNodeName = s_strIniTrans;
          break;
        case OracleScTableSXML.s_strInitialExtent:
          sxmlNodeName = s_strInitial;
          break;
        case OracleScTableSXML.s_strNextExtent:
          sxmlNodeName = s_strNext;
          break;
        case OracleScTableSXML.s_strMinimumExtents:
          sxmlNodeName = s_strMinExtents;
          break;
        case OracleScTableSXML.s_strMaximumExtents:
          sxmlNodeName = s_strMaxExtents;
          break;
        case OracleScTableSXML.s_strPercentageIncrease:
          sxmlNodeName = s_strPCTIncrease;
          break;
        case OracleScTableSXML.s_strFreeLists:
          sxmlNodeName = s_strFreeLists;
          break;
        case OracleScTableSXML.s_strFreeListGroups:
          sxmlNodeName = s_strFreeList_Groups;
          break;
        case OracleScTableSXML.s_strBufferPool:
          sxmlNodeName = s_strBuffer_Pool;
          break;
        case OracleScTableSXML.s_strDataDefault:
          sxmlNodeName = s_strDefault;
          break;
        case OracleScTableSXML.s_strCharUsed:
          sxmlNodeName = s_strCharSemantics;
          break;
        case OracleScTableSXML.s_strIdentityColumn:
          sxmlNodeName = s_strIdentityColumn;
          break;
        case OracleScTableSXML.s_strGeneration:
          sxmlNodeName = s_strGeneration;
          break;
        case OracleScTableSXML.s_strOnNull:
          sxmlNodeName = s_strOnNull;
          break;
        case OracleScTableSXML.s_strMinValue:
          sxmlNodeName = s_strMinValue;
          break;
        case OracleScTableSXML.s_strMaxValue:
          sxmlNodeName = s_strMaxValue;
          break;
        case OracleScTableSXML.s_strCycle:
          sxmlNodeName = s_strCycle;
          break;
        case OracleScTableSXML.s_strOrder:
          sxmlNodeName = s_strOrder;
          break;
        case OracleScTableSXML.s_strIncrement:
          sxmlNodeName = s_strIncrement;
          break;
        case OracleScTableSXML.s_strStartWith:
          sxmlNodeName = s_strStartWith;
          break;
        case OracleScTableSXML.s_strCache:
          sxmlNodeName = s_strCache;
          break;
        case OracleScTableSXML.s_strPercentageThreshold:
          sxmlNodeName = s_strPCTThreshold;
          break;
        default:
          sxmlNodeName = base.GetSXMLNodeName(schemaCompareNodeName, value);
          break;
      }

      return sxmlNodeName;
    }

    /// <summary>
    /// The main properties go through AppendIOTProperties at the table level, and an empty
    /// mapping-table element is added when maptblexists is true. An overflow block with its own
    /// segment attributes and storage is added only when iotovfproperties is non-null and
    /// ovfsegexists is true.
    /// </summary>
    private XmlElement BuildIOTStorageDom(XmlDocument doc, Dictionary<string,
      string> iotproperties, Dictionary<string, string> iotovfproperties, bool
      maptblexists, bool ovfsegexists)
    {
      XmlElement physicalXE = doc.CreateElement(s_strPhysicalProperties);
      XmlElement rtxe = doc.CreateElement(s_strIndexOrgTable);
      physicalXE.AppendChild(rtxe);
      XmlElement saxe = doc.CreateElement(s_strSegmentAttributes);
      rtxe.AppendChild(saxe);
      XmlElement sxe = doc.CreateElement(s_strStorage);
      saxe.AppendChild(sxe);
      AppendIOTProperties(doc, rtxe, saxe, sxe, iotproperties);
      if (maptblexists)
      {
        var mpxe = doc.CreateElement(s_strMappingTable);
        rtxe.AppendChild(mpxe);
      }
      if (iotovfproperties != null)
      {
        if (ovfsegexists)
        {
          XmlElement ovfxe = doc.CreateElement(s_strOverFlow);
          rtxe.AppendChild(ovfxe);
          // saxe and sxe are reused for the overflow's own levels, so the overflow properties land
          // under the overflow element rather than the table's.
          saxe = doc.CreateElement(s_strSegmentAttributes);
          ovfxe.AppendChild(saxe);
          sxe = doc.CreateElement(s_strStorage);
          saxe.AppendChild(sxe);
          AppendIOTProperties(doc, ovfxe, saxe, sxe, iotovfproperties);
        }
      }

      return physicalXE;
    }

    /// <summary>
    /// Distributes one property set across the three given levels like BuildStorageDom, but with no
    /// compression case. It has two extra keys, s_strIncluding and s_strPercentageThreshold, which
    /// are placed directly on iotxe, the table element or the overflow element depending on the
    /// caller.
    /// </summary>
    private void AppendIOTProperties(XmlDocument doc, XmlElement iotxe, XmlElement
      saxe, XmlElement sxe, Dictionary<string, string> properties)
    {
      XmlElement storageChild = null;
      foreach (string key in properties.Keys)
      {
        switch (key)
        {
          case s_strTablespaceName:
          case s_strPercentageFree:
          case s_strPercentageUsed:
          case s_strInitialTransactions:
            storageChild = doc.CreateElement(GetSXMLNodeName(key));
            storageChild.InnerText = properties[key];
            saxe.AppendChild(storageChild);
            break;
          case s_strInitialExtent:
          case s_strNextExtent:
          case s_strMinimumExtents:
          case s_strMaximumExtents:
          case s_strPercentageIncrease:
          case s_strFreeLists:
          case s_strFreeListGroups:
          case s_strBufferPool:
            storageChild = doc.CreateElement(GetSXMLNodeName(key));
            storageChild.InnerText = properties[key];
            sxe.AppendChild(storageChild);
            break;
          case s_strLogging:
            storageChild = doc.CreateElement(GetSXMLNodeName(key));
            storageChild.InnerText = (properties[key] == s_strYes) ? "Y" : "N";
            saxe.AppendChild(storageChild);
            break;
          case s_strIncluding:
          case s_strPercentageThreshold:
            storageChild = doc.CreateElement(GetSXMLNodeName(key));
            storageChild.InnerText = properties[key];
            iotxe.AppendChild(storageChild);
            break;
          default:
            break;
        }
      }
    }

    /// <summary>
    /// Appends a physical-properties fragment for an index-organized table to rtxe. The
    /// mapping-table and overflow flags are set only when the value is exactly the string "Y",
    /// compared case-sensitively.
    /// </summary>
    protected void LoadIOTProperties(XmlDocument doc, XmlNode rtxe,
   OracleScIdxStorageProperties iotProperties,
   OracleScTableStorageProperties ovfProps,
   OracleScIOTMappingProp iotMapTbl,
   OracleScIOTOverFlowSegment iotoverflowSegment,
   IEnumerable<IOracleScObject> cols)
    {
      bool maptblexists = false;
      bool ovfsegexists = false;
      if (iotMapTbl != null && string.Equals(iotMapTbl.
        MappingTable, "Y"))
        maptblexists = true;
      if (iotoverflowSegment != null && string.Equals(iotoverflowSegment.
        OverFlowSegment, "Y"))
        ovfsegexists = true;

      if (iotProperties != null)
      {
        Dictionary<string, string> ovfprops = null;
        if (ovfProps != null)
        {
          ovfprops = GetValueProperties(ovfProps, OracleScPropertyDescriptorFlags.All);
          string incColName = string.Empty;
          // The including column is the first whose ColumnID equals iotProperties.IncludeColumn.
          // Each element of cols is cast to OracleScTableColumn, and cols is enumerated only when
          // ovfProps is non-null.
          foreach (OracleScTableColumn col in cols)
          {
            if (col.ColumnID == iotProperties.IncludeColumn)
            {
              incColName = col.Name;
              break;
            }
          }
          // s_strIncluding is added to the overflow properties only when a column matched, so
          // AppendIOTProperties places it under the overflow element.
          if (!string.IsNullOrEmpty(incColName))
            ovfprops.Add(s_strIncluding, incColName);
        }
        // Without ovfProps, ovfprops stays null and BuildIOTStorageDom leaves out the overflow
        // block even when ovfsegexists is true.
        rtxe.AppendChild(BuildIOTStorageDom(doc, GetValueProperties(iotProperties,
          OracleScPropertyDescriptorFlags.All), ovfprops, maptblexists, ovfsegexists));
      }
      else
      {
        // Without storage properties only a skeleton is written: the index-organized element plus
        // empty mapping-table and overflow elements according to the flags, with no segment
        // attributes or storage. Here the overflow element depends on the flag alone.
        XmlElement physicalXE = doc.CreateElement(s_strPhysicalProperties);
        {
          XmlElement iotxe = doc.CreateElement(s_strIndexOrgTable);
          physicalXE.AppendChild(iotxe);
          if (maptblexists)
          {
            var mpxe = doc.CreateElement(s_strMappingTable);
            iotxe.AppendChild(mpxe);
          }
          if (ovfsegexists)
          {
            var ovfxe = doc.CreateElement(s_strOverFlow);
            iotxe.AppendChild(ovfxe);
          }
          rtxe.AppendChild(physicalXE);
        }
      }
    }

    /// <summary>
    /// Returns a fixed skeleton with empty segment attributes and storage and an overflow element
    /// whose s_strSrc attribute is "2".
    /// </summary>
    protected XmlElement BuildIOTStorageDomDiff(XmlDocument doc)
    {
      var physicalXE = doc.CreateElement(s_strPhysicalProperties);
      XmlElement rtxe = doc.CreateElement(s_strIndexOrgTable);
      physicalXE.AppendChild(rtxe);
      XmlElement saxe = doc.CreateElement(s_strSegmentAttributes);
      rtxe.AppendChild(saxe);
      var sxe = doc.CreateElement(s_strStorage);
      saxe.AppendChild(sxe);
      var ovfxe = doc.CreateElement(s_strOverFlow);
      ovfxe.SetAttribute(s_strSrc, "2");
      rtxe.AppendChild(ovfxe);
      return physicalXE;
    }
  }
}
