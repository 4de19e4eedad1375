/*
 * Turns an XMLType table description into an SXML document and loads the finished text into the
 * inherited XML property. LoadFromObj builds it from a single object, and LoadFromDiff builds it
 * from a comparison difference tree. Both paths first call BuildOuterDom, whose returned XML table
 * element is the parent for every later node. Constraint elements come from one
 * OracleScConstraintSXML helper made in the constructor. Column elements come from BuildColumnDom
 * and BuildColumnDomFromDiff, which mark one-sided content with the s_strSrc attribute and the
 * other side's value with s_strValue1. LoadFromDiff returns false, leaving XML untouched, for the
 * kinds of change it rejects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScXMLTableSXML : OracleScTableSXML
    {
        protected const string s_strIdColIsIdentityColumn = "IDCOL_ISIDENTITYCOL";
        protected const string s_strIdColGeneration = "IDCOL_GENERATION";
        protected const string s_strIdColOnNull = "IDCOL_ONNULL";
        protected const string s_strIdColStartWith = "IDCOL_START_WITH";
        protected const string s_strIdColIncrementBy = "IDCOL_INCREMENT";
        protected const string s_strIdColMinValue = "IDCOL_MINVALUE";
        protected const string s_strIdColMaxValue = "IDCOL_MAXVALUE";
        protected const string s_strIdColCycleFlag = "IDCOL_CYCLE_FLAG";
        protected const string s_strIdColCache = "IDCOL_CACHE";
        protected const string s_strIdColOrderFlag = "IDCOL_ORDER_FLAG";
        protected const string s_strByDefault = "BY DEFAULT";

        /// <summary>
        /// One helper serves every call of both Load methods, which hand it the document and the
        /// parent node to fill.
        /// </summary>
        private OracleScConstraintSXML m_constraint;

        /// <summary>
        /// DefaultValue is only designer and serializer metadata and does not set the property; the
        /// constructor assigns it from processConstraints.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        internal bool ProcessConstraints { get; set; }

        public OracleScXMLTableSXML(bool processConstraints, string srcSchemaName, string tgtSchemaName)
            : base(OracleScObjectType.XMLTable, srcSchemaName, tgtSchemaName)
        {
            m_constraint = new OracleScConstraintSXML(OracleScObjectType.Constraint, srcSchemaName, tgtSchemaName);
            m_constraint.ConstraintNameToProcess = null;
            ProcessConstraints = processConstraints;
            m_constraint.CurrentUpdateScriptOperation = UpdateScriptOperationType.All;
        }

        public override bool LoadFromObj(IOracleScObject scObj, string schemaName, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchema)
        {
            OracleScXMLTable table = scObj as OracleScXMLTable;
            // Only Comparable properties drive the optional elements below, each keyed by one of
            // the inherited name constants.
            Dictionary<string, string> dicValueProps = GetValueProperties(scObj, OracleScPropertyDescriptorFlags.Comparable);
            GetAllCollectionProperties(scObj);

            XmlDocument doc = new XmlDocument();
            // root is the XML table element returned by BuildOuterDom, not the document's top
            // element, so the storage, schema and element nodes become its children.
            XmlNode root = BuildOuterDom(doc, scObj.Name, schemaName, null, appendSchema);

            XmlElement elemStorage;
            XmlElement elemStorageType;
            // The storage element is written whenever the property exists, even with an empty
            // value. The schema and element nodes below need non-empty text.
            if (dicValueProps.ContainsKey(s_strStorageType))
            {
                elemStorage = doc.CreateElement(s_strXMLType_Storage);
                elemStorageType = doc.CreateElement(s_strStoreAs);
                elemStorageType.InnerText = GetSXMLNodevalue(dicValueProps[s_strStorageType]);
                elemStorage.AppendChild(elemStorageType);
                root.AppendChild(elemStorage);
            }

            XmlElement elemSchema;
            if (dicValueProps.ContainsKey(s_strXMLSpaceSchema) && !string.IsNullOrEmpty(dicValueProps[s_strXMLSpaceSchema]))
            {
                elemSchema = doc.CreateElement(s_strXMLSchema);
                elemSchema.InnerText = dicValueProps[s_strXMLSpaceSchema];
                root.AppendChild(elemSchema);
            }

            XmlElement elemElement;
            if (dicValueProps.ContainsKey(s_strElementSpaceName) && !string.IsNullOrEmpty(dicValueProps[s_strElementSpaceName]))
            {
                elemElement = doc.CreateElement(s_strElement);
                elemElement.InnerText = dicValueProps[s_strElementSpaceName];
                root.AppendChild(elemElement);
            }

            XmlElement elemAllowAnySchema;
            // The flag element is written only for a case-insensitive match with s_strYes; any
            // other value or a missing key adds nothing.
            if (dicValueProps.ContainsKey(s_strAnySchema) && dicValueProps[s_strAnySchema].Equals(s_strYes, StringComparison.InvariantCultureIgnoreCase))
            {
                elemAllowAnySchema = doc.CreateElement(s_strAllowAnySchema);
                root.AppendChild(elemAllowAnySchema);
            }

            XmlElement elemDisallowNonSchema;
            // The sense is inverted here. The disallow element appears when the non-schema
            // property exists and is not yes: a value of NO adds it, while YES or a missing key
            // does not.
            if (dicValueProps.ContainsKey(s_strNonSchema) && !dicValueProps[s_strNonSchema].Equals(s_strYes, StringComparison.InvariantCultureIgnoreCase))
            {
                elemDisallowNonSchema = doc.CreateElement(s_strDisallowNonSchema);
                root.AppendChild(elemDisallowNonSchema);
            }

            // scObj is cast with as and then used without a null check, so it must be an
            // OracleScXMLTable.
            OracleScIdxStorageProperties idxStorageProp = table.IOTIndexStorageProperties.TypedData;
            OracleScStorageProperties storageProp = table.StorageProperties.TypedData;

            // An IndexOrganized value of Y switches to the IOT path. The primary key goes first,
            // before the other constraints, and the IOT storage and overflow nodes replace the
            // plain storage node.
            bool iot = string.Equals(table.IndexOrganized, "Y", StringComparison.InvariantCultureIgnoreCase);
            if (iot)
            {
                //Primary Key of IOT table
                XmlElement elemIOTPrimaryKey = m_constraint.GetXMLNodeForPrimaryKey(table.Constraints.PrimaryKey.TypedData, doc);
                // The helper may return null, in which case no primary key node is added.
                if (elemIOTPrimaryKey != null)
                {
                    root.AppendChild(elemIOTPrimaryKey);
                }
            }

            // constraints
            if (ProcessConstraints)
            {
                // Constraints are added unless the caller excluded them, but a true
                // CompareProperty("Constraints") on the object overrides that exclusion.
                if (!excludeObjects.Contains(SchemaCompareObjectTypes.TableConstraints) || scObj.CompareProperty("Constraints"))
                {
                    m_constraint.AddConstraintsToXMLDocument(doc, root, scObj as OracleScXMLTable, null, appendSchema);
                }
            }

            if (iot)
            {
                // overflow information
                LoadIOTProperties(doc, root,
                                  idxStorageProp,
                                  table.IOTOverFlowStorageSegmentProperties.TypedData,
                                  table.IOTMappingTable.TypedData,
                                  table.IOTOverFlowSegment.TypedData,
                                  table.Columns.TypedData);
            }
            else if (storageProp != null)
            {
                // A table that is neither IOT nor has storage properties gets no storage node.
                root.AppendChild(BuildStorageDom(doc, GetValueProperties(storageProp, OracleScPropertyDescriptorFlags.Comparable)));
            }
            // The in-memory document is serialized and reparsed into XML, replacing its content;
            // this path always returns true.
            XML.LoadXml(doc.OuterXml);
            return true;
        }

        /// <summary>
        /// Maps each column name to its non-empty property values, keyed by upper-cased descriptor
        /// name. A null table or column collection gives an empty map, and a later column with the
        /// same name replaces an earlier one.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> GetColumnProperties(OracleScXMLTable tab)
        {
            Dictionary<string, Dictionary<string, string>> dicCols = new Dictionary<string, Dictionary<string, string>>();

            if (tab == null || tab.Columns == null)
            {
                return dicCols;
            }

            Dictionary<string, string> dicCol;
            string value;
            IOracleScGenericObjectValuePropertyDescriptor valueProp;
            foreach (OracleScXMLTableColumn col in tab.Columns.TypedCollectionData)
            {
                dicCol = new Dictionary<string, string>();
                var desps = col.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.None, OracleScPropertyDescriptorFlags.All);
                while (desps.MoveNext())
                {
                    valueProp = desps.Current as IOracleScGenericObjectValuePropertyDescriptor;
                    if (valueProp != null)
                    {
                        // Formatting with {0} turns a null value into an empty string, so the next
                        // check drops null properties along with empty ones.
                        value = string.Format("{0}", valueProp.GetValue(col));
                        if (value != string.Empty)
                        {
                            // Two descriptor names that differ only by case share one key, and the
                            // later one wins.
                            dicCol[valueProp.Name.ToUpper()] = value;
                        }
                    }
                }
                dicCols[col.Name] = dicCol;
            }
            return dicCols;
        }

        /// <summary>
        /// Works in two passes over diffObj.Children. The first pass only looks for changes that
        /// veto a script; the second builds the document and can still stop with false part-way.
        /// Because XML is loaded only at the end, any false return leaves it unchanged.
        /// </summary>
        public override bool LoadFromDiff(OracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchema)
        {
            IOracleScObject src = OracleScSqlGeneratorUtils.GetSource(diffObj, diffDirection);
            IOracleScObject tgt = OracleScSqlGeneratorUtils.GetTarget(diffObj, diffDirection);

            bool constraintSuppressed = false;

            // With no child differences there is nothing to describe, so no script is produced.
            if (diffObj.Children == null || diffObj.Children.Count < 1)
            {
                return false;
            }

            foreach (OracleScBaseDifference child in diffObj.Children)
            {
                if (child.ObjectDifferenceType == OracleScObjectDifferenceType.Field &&
                    ((OracleScFieldPropertyDescriptor)child.PropertyDescriptor).FieldObjectType == OracleScObjectType.XMLIOTMappingTable)
                {
                    // A null Children list is treated as empty. Any differing child of the mapping
                    // table vetoes the script; otherwise the mapping-table child is skipped.
                    foreach (OracleScBaseDifference iotMappingTableChild in child.Children ?? new List<IOracleScBaseDifference>())
                    {
                        if (iotMappingTableChild.Type == OracleScDifferenceType.Different)
                        {
                            return false;
                        }
                    }
                    continue;
                }

                // if IOT property different, don't generate script
                if (child.ObjectDifferenceType == OracleScObjectDifferenceType.Value && child.Type == OracleScDifferenceType.Different &&
                    child.PropertyDescriptor.Name.Equals("IOT TYPE", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A differing IOT TYPE value, matched case-insensitively, vetoes the script.
                    return false;
                }
            }

            // Value properties that make the second pass return false if they differ. The match
            // against descriptor names is exact and case-sensitive.
            ArrayList alExclude = new ArrayList{
                "XML Schema",
                "Schema Owner",
                "Element Name",
                "Storage Type",
                "Any Schema",
                "Non Schema"
            };

            string strSrcSchema = OracleScSqlGeneratorUtils.GetSchemaName(src);
            string strTgtSchema = OracleScSqlGeneratorUtils.GetSchemaName(tgt);

            // Both maps are indexed by collection name, then member name, then property name. The
            // column lookups below use s_strColumns and a column's name, and they throw
            // KeyNotFoundException if that column is absent.
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> srcCols = GetAllCollectionProperties(src);
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> tgtCols = GetAllCollectionProperties(tgt);
            Dictionary<string, string> srcProps = GetValueProperties(src, OracleScPropertyDescriptorFlags.All);

            // Add throws ArgumentException if two differing value children have the same
            // upper-cased name.
            Dictionary<string, string> dicProps = new Dictionary<string, string>();
            XmlDocument doc = new XmlDocument();
            XmlNode root = BuildOuterDom(doc, src.Name, strSrcSchema, strTgtSchema, appendSchema);

            foreach (OracleScBaseDifference child in diffObj.Children)
            {
                if (child.ObjectDifferenceType == OracleScObjectDifferenceType.Value)
                {
                    if (child.Type == OracleScDifferenceType.Different)
                    {
                        // The target-side value is read before the exclusion check, and a null
                        // value is stored as an empty string.
                        object opRight = child.PropertyDescriptor.GetValue(OracleScSqlGeneratorUtils.GetTarget(child, diffDirection));
                        if (alExclude.Contains(child.PropertyDescriptor.Name))
                        {
                            return false;
                        }

                        dicProps.Add(child.PropertyDescriptor.Name.ToUpper(), opRight == null ? string.Empty : opRight.ToString());
                    }
                }
                else if (child.ObjectDifferenceType == OracleScObjectDifferenceType.Collection)
                {
                    if (child.Type == OracleScDifferenceType.Different &&
                        child.PropertyDescriptor.Name.Equals(s_strColumns, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // BuildColumnsDom is given null, so it returns an empty list element that
                        // the loop below fills one column at a time.
                        XmlElement colList = BuildColumnsDom(doc, null);
                        root.AppendChild(colList);

                        Dictionary<string, string> tgtColValueDiff = new Dictionary<string, string>();
                        foreach (OracleScBaseDifference colDiffChild in child.Children)
                        {
                            // Per column, Different adds a full diff element. RightOperandMissing
                            // means the column exists only on the source side and is marked src 2;
                            // LeftOperandMissing means it exists only on the target side and is
                            // marked src 1.
                            if (colDiffChild.Type == OracleScDifferenceType.Different)
                            {
                                // The dictionary is reused for every column and cleared first.
                                // That is enough because BuildColumnDomFromDiff reads it before
                                // the next column starts.
                                tgtColValueDiff.Clear();
                                foreach (OracleScBaseDifference colDiffChildAttr in colDiffChild.Children)
                                {
                                    if (colDiffChildAttr.Type == OracleScDifferenceType.Different)
                                    {
                                        object rightValue = colDiffChildAttr.PropertyDescriptor.GetValue(OracleScSqlGeneratorUtils.GetTarget(colDiffChildAttr, diffDirection));
                                        string strRightValue = null == rightValue ? string.Empty : rightValue.ToString();
                                        tgtColValueDiff[colDiffChildAttr.PropertyDescriptor.Name.ToUpper()] = strRightValue;
                                    }
                                }

                                XmlElement column = BuildColumnDomFromDiff(doc, srcCols[s_strColumns][OracleScSqlGeneratorUtils.GetSource(colDiffChild, diffDirection).Name], tgtColValueDiff);
                                colList.AppendChild(column);
                            }
                            else if (colDiffChild.Type == OracleScDifferenceType.RightOperandMissing)
                            {
                                XmlElement column = BuildColumnDom(doc, srcCols[s_strColumns][OracleScSqlGeneratorUtils.GetSource(colDiffChild, diffDirection).Name]);
                                column.SetAttribute(s_strSrc, "2");

                                colList.AppendChild(column);
                            }
                            else if (colDiffChild.Type == OracleScDifferenceType.LeftOperandMissing)
                            {
                                XmlElement column = BuildColumnDom(doc, tgtCols[s_strColumns][OracleScSqlGeneratorUtils.GetTarget(colDiffChild, diffDirection).Name]);
                                column.SetAttribute(s_strSrc, "1");

                                colList.AppendChild(column);
                            }
                        }
                    }
                }
                else if (child.ObjectDifferenceType == OracleScObjectDifferenceType.Aggregate)
                {
                    if (child.Type == OracleScDifferenceType.Different &&
                        child.PropertyDescriptor.Name.Equals(s_StrConstraints, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (ProcessConstraints)
                        {
                            // The IOT flag comes from casting src to OracleScTable. When the
                            // helper reports a suppressed constraint, the whole script is refused.
                            m_constraint.AddConstraintsToXMLDocumentFromDiff(doc, root, child, null, null, diffDirection, string.Equals((src as OracleScTable).IndexOrganized, "Y", StringComparison.InvariantCultureIgnoreCase), out constraintSuppressed);
                            if (constraintSuppressed)
                            {
                                return false;
                            }
                        }
                    }
                }
                else if (child.ObjectDifferenceType == OracleScObjectDifferenceType.Field &&
                    child.Type == OracleScDifferenceType.Different)
                {
                    //return false if overflow property changes
                    if (((OracleScFieldPropertyDescriptor)child.PropertyDescriptor).FieldObjectType == OracleScObjectType.XMLIOTOverFlowSegment)
                    {
                        foreach (OracleScBaseDifference childOfOverFlow in child.Children)
                        {
                            if (childOfOverFlow.Type == OracleScDifferenceType.Different)
                            {
                                // Each differing overflow child whose left operand has
                                // OverFlowSegment equal to yes adds one IOT storage node, and the
                                // loop moves on. A differing child with any other value vetoes the
                                // script.
                                if (string.Equals(((OracleScXMLIOTOverFlowSegment)childOfOverFlow.LeftOperand).OverFlowSegment, s_strYes, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    root.AppendChild(BuildIOTStorageDomDiff(doc));
                                    continue;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }

                    // This is not an else branch, so a field that passes the overflow check is
                    // also tested for table storage properties.
                    if (((OracleScFieldPropertyDescriptor)child.PropertyDescriptor).FieldObjectType == OracleScObjectType.XMLTableStorageProperties)
                    {
                        // tgtDiffValue is shared by all storage children, so a node built below
                        // also includes values gathered from earlier children, and Add throws on a
                        // repeated name.
                        Dictionary<string, string> tgtDiffValue = new Dictionary<string, string>();
                        Dictionary<string, string> srcDiffValue = new Dictionary<string, string>();
                        foreach (IOracleScBaseDifference storPropertyDiff in child.Children)
                        {
                            // Only children whose two operands are both table storage properties
                            // are used; a child missing either side adds nothing.
                            if (storPropertyDiff.LeftOperand != null && storPropertyDiff.LeftOperand.ObjectType == OracleScObjectType.XMLTableStorageProperties &&
                                storPropertyDiff.RightOperand != null && storPropertyDiff.RightOperand.ObjectType == OracleScObjectType.XMLTableStorageProperties)
                            {
                                foreach (IOracleScBaseDifference storDiff in storPropertyDiff.Children)
                                {
                                    if (storDiff.ObjectDifferenceType == OracleScObjectDifferenceType.Value &&
                                        storDiff.Type == OracleScDifferenceType.Different)
                                    {
                                        object rightValue = storDiff.PropertyDescriptor.GetValue(OracleScSqlGeneratorUtils.GetTarget(storDiff, diffDirection));
                                        tgtDiffValue.Add(storDiff.PropertyDescriptor.Name.ToUpper(), rightValue == null ? string.Empty : rightValue.ToString());
                                    }
                                }
                                if (tgtDiffValue.Count > 0)
                                {
                                    // The node combines the left operand's comparable storage
                                    // values with the gathered target values.
                                    root.AppendChild(BuildStorageDomFromDiff(doc, GetValueProperties(storPropertyDiff.LeftOperand as OracleScStorageProperties, OracleScPropertyDescriptorFlags.Comparable), tgtDiffValue));
                                }
                            }
                        }
                    }
                }
            }
            // As in LoadFromObj, the built text replaces XML and true is returned.
            XML.LoadXml(doc.OuterXml);
            return true;
        }

        /// <summary>
        /// Builds the top element with the table name and, when asked, the schema. It then builds
        /// the XML table element holding an s_strOfType child whose schema is s_strSys and whose
        /// name is s_strXMLType. It returns that XML table element as the parent for all later
        /// nodes.
        /// </summary>
        private XmlNode BuildOuterDom(XmlDocument doc, string tableName, string sourceSchemaName, string targetSchemaName, bool appendSchemaName)
        {
            // root
            XmlElement root = BuildRootElement(doc, s_strTable);

            // add name
            XmlElement elemName = doc.CreateElement(s_strName);
            elemName.InnerText = tableName;
            root.AppendChild(elemName);

            // add source schema
            if (appendSchemaName)
            {
                elemName = doc.CreateElement(s_strSchema);
                elemName.InnerText = sourceSchemaName;
                // Only LoadFromDiff passes a target schema, which is kept in the s_strValue1
                // attribute next to the source schema text. LoadFromObj passes null and gets no
                // attribute.
                if (targetSchemaName != null)
                {
                    elemName.SetAttribute(s_strValue1, targetSchemaName);
                }
                root.AppendChild(elemName);
            }

            // create XML table node but don't add it to the root yet
            XmlNode elemXMLTable = doc.CreateElement(s_strXMLTable);

            // add collection type
            XmlElement elemType = doc.CreateElement(s_strOfType);

            XmlElement elemSchema = doc.CreateElement(s_strSchema);
            elemSchema.InnerText = s_strSys;
            elemType.AppendChild(elemSchema);

            elemSchema = doc.CreateElement(s_strName);
            elemSchema.InnerText = s_strXMLType;
            elemType.AppendChild(elemSchema);

            elemXMLTable.AppendChild(elemType);

            // Appended last, so under the root the order is name, optional schema, then the XML
            // table element with its type already inside.
            root.AppendChild(elemXMLTable);
            return elemXMLTable;
        }

        /// <summary>
        /// With null columns it returns an empty list element; otherwise it adds one child per
        /// column, in dictionary order.
        /// </summary>
        private XmlElement BuildColumnsDom(XmlDocument doc, Dictionary<string, Dictionary<string, string>> columns)
        {
            XmlElement colList = doc.CreateElement(s_strColList);
            if (columns != null)
            {
                foreach (Dictionary<string, string> column in columns.Values)
                {
                    colList.AppendChild(BuildColumnDom(doc, column));
                }
            }
            return colList;
        }

        /// <summary>
        /// Writes only the column's name, so column must hold an s_strName key or
        /// KeyNotFoundException is thrown.
        /// </summary>
        private XmlElement BuildColumnDom(XmlDocument doc, Dictionary<string, string> column)
        {
            XmlElement columnDiff = doc.CreateElement(s_strColListItem);

            XmlElement elemColName = doc.CreateElement(s_strName);
            elemColName.InnerText = column[s_strName];
            columnDiff.AppendChild(elemColName);
            return columnDiff;
        }

        /// <summary>
        /// Builds the element for one differing column. The source column supplies current values,
        /// and tgtColAttrDifs holds, under upper-cased names, only the properties that differ, with
        /// their target values. Type, length and, where needed, the partner of precision or scale
        /// are added after the loop so the element is complete.
        /// </summary>
        private XmlElement BuildColumnDomFromDiff(XmlDocument doc, Dictionary<string, string> srcColumn, Dictionary<string, string> tgtColAttrDifs)
        {
            XmlElement columnDiff = doc.CreateElement(s_strColListItem);
            // The name is written both as an attribute and as a child element.
            columnDiff.SetAttribute(s_strName, srcColumn[s_strName]);

            XmlElement elemColName = doc.CreateElement(s_strName);

            elemColName.InnerText = srcColumn[s_strName];
            columnDiff.AppendChild(elemColName);
            string strElemName;

            bool bProcessedScale = false;
            bool bProcessedPrecision = false;
            bool bLength = false;

            foreach (string attr in tgtColAttrDifs.Keys)
            {
                if (attr.Equals(s_strNullable, StringComparison.InvariantCultureIgnoreCase))
                {
                    strElemName = s_strNot_Null;
                    // Worked case: a target value of Y means the target is nullable while the
                    // source is not, so the s_strNot_Null element exists only on the source and
                    // gets src 2. Any other target value marks it src 1.
                    if (tgtColAttrDifs[attr].Equals("Y", StringComparison.InvariantCultureIgnoreCase))
                    {
                        elemColName = doc.CreateElement(strElemName);
                        columnDiff.AppendChild(elemColName);
                        elemColName.SetAttribute(s_strSrc, "2");
                    }
                    else
                    {
                        elemColName = doc.CreateElement(strElemName);
                        columnDiff.AppendChild(elemColName);
                        elemColName.SetAttribute(s_strSrc, "1");
                    }
                }
                else
                {
                    // GetSXMLNodeName maps a property name to its element name; an empty result
                    // means the property has no element and is skipped.
                    strElemName = GetSXMLNodeName(attr);
                    if (!string.IsNullOrEmpty(strElemName))
                    {
                        if (strElemName.Equals(s_strScale)) { bProcessedScale = true; }
                        if (strElemName.Equals(s_strPrecision)) { bProcessedPrecision = true; }
                        if (strElemName.Equals(s_strCharSemantics))
                        {
                            // Character semantics is written only when one side uses C. Target C
                            // gives src 1, otherwise source C gives src 2, and if neither side
                            // uses C nothing is added.
                            if (!string.IsNullOrEmpty(tgtColAttrDifs[attr]) && tgtColAttrDifs[attr].Equals("C"))
                            {
                                elemColName = doc.CreateElement(strElemName);
                                elemColName.SetAttribute(s_strSrc, "1");
                                columnDiff.AppendChild(elemColName);
                            }
                            else if (srcColumn.ContainsKey(attr) && !string.IsNullOrEmpty(srcColumn[attr]) && srcColumn[attr].Equals("C"))
                            {
                                elemColName = doc.CreateElement(strElemName);
                                elemColName.SetAttribute(s_strSrc, "2");
                                columnDiff.AppendChild(elemColName);
                            }
                        }
                        else if (strElemName == s_strCharColLength || strElemName == s_strLength)
                        {
                            // The char length and length properties both map to one length
                            // element. Only the first of them in enumeration order is written,
                            // carrying the target value in s_strValue1.
                            if (bLength)     // If we have already processed length, just continue.
                            {
                                continue;
                            }

                            bLength = true;
                            elemColName = doc.CreateElement(s_strLength);
                            // The text is always the source's data length, whichever of the two
                            // properties differed.
                            elemColName.InnerText = srcColumn[s_strDataLength];
                            elemColName.SetAttribute(s_strValue1, tgtColAttrDifs[attr]);
                            columnDiff.AppendChild(elemColName);
                        }
                        else
                        {
                            elemColName = doc.CreateElement(strElemName);
                            columnDiff.AppendChild(elemColName);

                            // Worked case: source value 10 and target 20 give text 10 with
                            // s_strValue1 set to 20. A property absent from the source gives the
                            // target value as text, marked src 1.
                            if (srcColumn.ContainsKey(attr))  //If it exists on this side
                            {
                                elemColName.InnerText = srcColumn[attr];
                                elemColName.SetAttribute(s_strValue1, tgtColAttrDifs[attr]);  // Store added on other side info.
                            }
                            else
                            {
                                elemColName.InnerText = tgtColAttrDifs[attr];  // Stored the added on other side info
                                elemColName.SetAttribute(s_strSrc, "1");
                            }
                        }
                    }
                }
            }

            // When the data type itself did not differ, it is written here from the source, so the
            // element always carries a type.
            if (!tgtColAttrDifs.ContainsKey(s_strDataSpaceType))
            {
                elemColName = doc.CreateElement(GetSXMLNodeName(s_strDataSpaceType));
                elemColName.InnerText = srcColumn[s_strDataSpaceType];
                columnDiff.AppendChild(elemColName);
            }

            // Likewise, when neither length property differed, a length element is written from
            // the source data length.
            if (!bLength)
            {
                elemColName = doc.CreateElement(s_strLength);
                elemColName.InnerText = srcColumn[s_strDataLength];
                columnDiff.AppendChild(elemColName);
            }
            // If we diffed on scale but not on precision
            if (srcColumn.ContainsKey(s_strDataPrecision) && bProcessedScale && !bProcessedPrecision)
            {
                // Scale and precision are kept together. If only scale differed, the source
                // precision is added: changing scale from 2 to 4 at precision 10 adds a precision
                // element of 10. If only precision differed, the source scale is added below.
                elemColName = doc.CreateElement(s_strPrecision);
                elemColName.InnerText = srcColumn[s_strDataPrecision];
                columnDiff.AppendChild(elemColName);
            }
            else if (srcColumn.ContainsKey(s_strDataScale) && !bProcessedScale)
            {
                // If we diffed on precision but not on scale
                if (bProcessedPrecision)
                {
                    elemColName = doc.CreateElement(s_strScale);
                    elemColName.InnerText = srcColumn[s_strDataScale];
                    columnDiff.AppendChild(elemColName);
                }
            }
            return columnDiff;
        }

        private static char[] splitChar = new char[] { ' ', '\t', '\n', '\r', '"' };
    }
}
