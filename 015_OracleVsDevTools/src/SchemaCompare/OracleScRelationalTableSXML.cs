/*
 * Turns an Oracle relational table model, or a difference between two such tables, into an XML
 * document that is loaded into the inherited XML property. LoadFromObj describes one whole table:
 * columns in order with their identity settings, an IOT primary key, XMLType column storage,
 * constraints written through the shared OracleScConstraintSXML helper, and IOT or heap storage.
 * LoadFromDiff walks the difference tree and writes only the changed parts. Items present on one
 * side only carry a src attribute, "2" for source and "1" for target, and target values sit in the
 * s_strValue1 attribute. When a change can't be written this way, LoadFromDiff returns false
 * before XML.LoadXml, so XML is left as it was.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Xml;
using Oracle.VsDevTools.SchemaCompare.UserInterface;
namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScRelationalTableSXML : OracleScTableSXML
	{
        #region Attribute Name Constants
        /// <summary>
        /// Keys under which GetColumnPropertiesWithIdentityColAttrbutes stores identity settings in
        /// a column's property dictionary. BuildColumnDom turns them into the identity element and
        /// skips them in its generic property loop, so a new key must be added in both places.
        /// </summary>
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
        /// <summary>
        /// Generation value that BuildColumnDom rewrites to s_strDefault; only this generation lets
        /// the ON NULL marker be written.
        /// </summary>
        protected const string s_strByDefault = "BY DEFAULT";
        /// <summary>
        /// Element name and data-type markers used when a column's type has an owner, that is a REF
        /// or user-defined type.
        /// </summary>
        protected const string s_strTypeProperties = "TYPE_PROPERTIES";
        protected const string s_strREF = "REF";
        protected const string s_strUDT = "UDT";
        #endregion Attribute Name Constants



        /// <summary>
        /// Shared constraint writer. Its primary key and constraint nodes go into the same document
        /// as the columns, so it is created once with the table's schema names.
        /// </summary>
        private OracleScConstraintSXML constraint;
		/// <summary>
		/// DefaultValue is only component metadata and sets nothing; the constructor always assigns
		/// the real value from its argument.
		/// </summary>
		[DefaultValue(true)]
		internal bool ProcessConstraints { get; set; }
		public OracleScRelationalTableSXML(bool processConstraints, string srcSchemaName, string tgtSchemaName)
			: base(OracleScObjectType.RelationalTable, srcSchemaName, tgtSchemaName)
		{
			// The helper gets the same source and target schema names as the table, so constraint
			// nodes follow the same schema naming as the table nodes.
			constraint = new OracleScConstraintSXML(OracleScObjectType.Constraint, srcSchemaName, tgtSchemaName);
			constraint.ConstraintNameToProcess = null;
			ProcessConstraints = processConstraints;
			constraint.CurrentUpdateScriptOperation = UpdateScriptOperationType.All;
		}

        /// <summary>
        /// Builds the full description of one table. Children of the relational-table element are
        /// appended in a fixed order: columns, IOT primary key, TABLE_PROPERTIES for XMLType
        /// columns, constraints, then IOT or heap storage. Always returns true.
        /// </summary>
        public override bool LoadFromObj(IOracleScObject scObj, string schemaName, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            OracleScRelationalTable tab = scObj as OracleScRelationalTable;
            Dictionary<string, string> valueProperties = GetValueProperties(scObj, OracleScPropertyDescriptorFlags.Comparable);
            // Collection properties keyed by collection name, then item name, then property name;
            // the s_strColumns entry is indexed directly below, so a model without that entry
            // would throw KeyNotFoundException.
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> allProperties = GetAllCollectionProperties(scObj);
            XmlDocument doc = new XmlDocument();
            XmlNode outerNode = BuildOuterDom(doc, scObj.Name, schemaName, null, appendSchemaName);
            OracleScRelationalTable relTable = scObj as OracleScRelationalTable;
            // Columns are written from the identity-aware dictionary, not from allProperties, so
            // each column carries its identity settings; the count check only avoids an empty
            // column list.
            if (allProperties[s_strColumns].Count > 0)
            {
                outerNode.AppendChild(BuildColumnsDom(doc, GetColumnPropertiesWithIdentityColAttrbutes(relTable), appendSchemaName, schemaName));
            }

            // Read before the IOT check; only LoadIOTProperties uses it.
            OracleScIdxStorageProperties iotProperty = relTable.IOTIndexStorageProperties.TypedData;
            // IndexOrganized is compared to "Y" ignoring case; any other value, null included,
            // makes the table a heap table here.
            bool isIOT = string.Equals(relTable.IndexOrganized, "Y", StringComparison.InvariantCultureIgnoreCase);
            if (isIOT)
            {
                // For an IOT the primary key node follows the columns directly, and is added only
                // when the helper returns a node.
                XmlElement pkNode = constraint.GetXMLNodeForPrimaryKey(relTable.Constraints.PrimaryKey.TypedData, doc);
                if (pkNode != null)
                {
                    outerNode.AppendChild(pkNode);
                }
            }

            // GetXMLTypeColumns gives an empty dictionary for a table with no XMLType columns; the
            // builder then returns null and no TABLE_PROPERTIES element is written.
            XmlElement colAttrXMLNode = BuildXMLColumnsPropertiesDom(doc, GetXMLTypeColumns(tab));
            if (colAttrXMLNode != null)
            {
                // XMLType column settings are wrapped in a TABLE_PROPERTIES element under the
                // relational-table element.
                XmlElement tabPropElement = doc.CreateElement("TABLE_PROPERTIES");
                tabPropElement.AppendChild(colAttrXMLNode);
                outerNode.AppendChild(tabPropElement);
            }

            if (ProcessConstraints)
            {
                // Constraints are written unless the caller excluded table constraints, and
                // CompareProperty("Constraints") on the object can still bring them in; the NOT
                // NULL column names from the column properties go with them.
                if (!excludeObjects.Contains(SchemaCompareObjectTypes.TableConstraints) || scObj.CompareProperty("Constraints"))
                {
                    constraint.AddConstraintsToXMLDocument(doc, outerNode, scObj as OracleScRelationalTable, GetNotNullColumns(allProperties[s_strColumns]), appendSchemaName);
                }
            }

            if (isIOT)
            {
                // IOT tables get their index storage, overflow, mapping table and column data
                // written by LoadIOTProperties. Heap tables get a storage element from their
                // comparable storage properties, skipped when the storage model is null.
                LoadIOTProperties(doc, outerNode, iotProperty, relTable.IOTOverFlowStorageSegmentProperties.TypedData, tab.IOTMappingTable.TypedData, tab.IOTOverFlowSegment.TypedData, relTable.Columns.TypedData);
            }
            else
            {
                OracleScRelTableStorageProperties props = tab.StorageProperties.TypedData;
                if (props != null)
                {
                    outerNode.AppendChild(BuildStorageDom(doc, GetValueProperties(props, OracleScPropertyDescriptorFlags.Comparable)));
                }
            }

            // The working document is serialised and reloaded into the inherited XML document, so
            // XML changes only after the whole tree is built.
            XML.LoadXml(doc.OuterXml);
            return true;
        }

        /// <summary>
        /// Gives one property dictionary per column, keyed by column name, with upper-cased
        /// property names and string values, plus the identity keys when the column has identity
        /// data. A null table or column collection gives an empty dictionary; a later column with
        /// the same name replaces an earlier one.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> GetColumnPropertiesWithIdentityColAttrbutes(OracleScRelationalTable tab)
        {
            Dictionary<string, Dictionary<string, string>> colProperties = new Dictionary<string, Dictionary<string, string>>();
            if (tab == null || tab.Columns == null) return colProperties;
            Dictionary<string, string> columnProperties;
            // Every value property descriptor is read (flags All), not just comparable ones, so
            // the column element can describe the column in full.
            foreach (OracleScTableColumn column in tab.Columns.TypedCollectionData)
            {
                columnProperties = new Dictionary<string, string>();
                IEnumerator<IOracleScObjectGenericPropertyDescriptor> colEnum = column.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.None, OracleScPropertyDescriptorFlags.All);
                while (colEnum.MoveNext())
                {
                    IOracleScGenericObjectValuePropertyDescriptor pd = colEnum.Current as IOracleScGenericObjectValuePropertyDescriptor;
                    if (pd != null)
                    {
                        // string.Format turns a null value into an empty string and empty values
                        // are dropped, so builders that test ContainsKey treat a null property
                        // like a missing one.
                        string val = string.Format("{0}", pd.GetValue(column));
                        if (val != string.Empty)
                        {
                            columnProperties[pd.Name.ToUpper()] = val;
                        }
                    }
                }
                // The identity marker is stored as bool.TrueString, the exact text BuildColumnDom
                // checks. Each setting is added only when not blank, so only elements with values
                // are written.
                if (column.IdentityColumn != null && column.IdentityColumn.TypedData != null)
                {
                    OracleScIdentityColumn idCol = column.IdentityColumn.TypedData;
                    columnProperties[s_strIdColIsIdentityColumn] = bool.TrueString;
                    if (!string.IsNullOrWhiteSpace(idCol.GenerationType))
                    {
                        columnProperties[s_strIdColGeneration] = idCol.GenerationType;
                    }
                    // The on-null flag is read from the column, not from the identity data.
                    if (!string.IsNullOrWhiteSpace(column.DefaultOnNull))
                    {
                        columnProperties[s_strIdColOnNull] = column.DefaultOnNull;
                    }
                    if (!string.IsNullOrWhiteSpace(idCol.StartWith))
                    {
                        columnProperties[s_strIdColStartWith] = idCol.StartWith;
                    }
                    if (!string.IsNullOrWhiteSpace(idCol.IncrementBy))
                    {
                        columnProperties[s_strIdColIncrementBy] = idCol.IncrementBy;
                    }
                    if (!string.IsNullOrWhiteSpace(idCol.MinValue))
                    {
                        columnProperties[s_strIdColMinValue] = idCol.MinValue;
                    }
                    if (!string.IsNullOrWhiteSpace(idCol.MaxValue))
                    {
                        columnProperties[s_strIdColMaxValue] = idCol.MaxValue;
                    }
                    if (!string.IsNullOrWhiteSpace(idCol.CycleFlag))
                    {
                        columnProperties[s_strIdColCycleFlag] = idCol.CycleFlag;
                    }
                    if (!string.IsNullOrWhiteSpace(idCol.Cache))
                    {
                        columnProperties[s_strIdColCache] = idCol.Cache;
                    }
                    if (!string.IsNullOrWhiteSpace(idCol.OrderFlag))
                    {
                        columnProperties[s_strIdColOrderFlag] = idCol.OrderFlag;
                    }
                }
                colProperties[column.Name] = columnProperties;
            }
            return colProperties;
        }

        /// <summary>
        /// Builds a document holding only what differs between the two tables in the given
        /// direction. Returns false when there are no child differences, when the IOT mapping table
        /// or IOT TYPE differs, when an overflow-segment change is not expressible, or when a
        /// builder sets genDropCreate; otherwise loads the document and returns true.
        /// </summary>
        public override bool LoadFromDiff(OracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection, List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            bool genDropCreate = false;
            IOracleScObject srcObj = OracleScSqlGeneratorUtils.GetSource(diffObj, diffDirection);
            IOracleScObject tgtObj = OracleScSqlGeneratorUtils.GetTarget(diffObj, diffDirection);
            string sourceSchemaName = OracleScSqlGeneratorUtils.GetSchemaName(srcObj);
            string targetSchemaName = OracleScSqlGeneratorUtils.GetSchemaName(tgtObj);
            // With no child differences there is nothing to describe.
            if (diffObj.Children == null || diffObj.Children.Count < 1)
            {
                return false;
            }
            // Check If IOT type is different
            foreach (OracleScBaseDifference child in diffObj.Children)
            {
                // First pass, before anything is built: a differing mapping-table child or IOT
                // TYPE value ends the method at once, so no partial document is produced.
                if (child.ObjectDifferenceType == OracleScObjectDifferenceType.Field && (child.PropertyDescriptor as OracleScFieldPropertyDescriptor).FieldObjectType == OracleScObjectType.RelIOTMappingTable)
                {
                    // A null Children list is taken as empty.
                    foreach (OracleScBaseDifference tabGenChild in child.Children ?? new List<IOracleScBaseDifference>())
                    {
                        if (tabGenChild.Type == OracleScDifferenceType.Different)
                        {
                            return false;

                        }
                    }


                }
                else if (child.ObjectDifferenceType == OracleScObjectDifferenceType.Value && child.Type == OracleScDifferenceType.Different && child.PropertyDescriptor.Name.Equals("IOT TYPE", StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> srcAllProperties = GetAllCollectionProperties(srcObj);
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> tgtAllProperties = GetAllCollectionProperties(tgtObj);
            Dictionary<string, string> srcObjProperties = GetValueProperties(srcObj, OracleScPropertyDescriptorFlags.All);
            Dictionary<string, string> tableProperties = new Dictionary<string, string>();
            // NOT NULL column lists for both sides are handed to the constraint helper along with
            // the constraint difference.
            List<string> nonNullColumns = GetNotNullColumns(srcAllProperties[s_strColumns]);
            List<string> nonNullColumnsTgt = GetNotNullColumns(tgtAllProperties[s_strColumns]);
            XmlDocument doc = new XmlDocument();
            // The schema element holds the source schema as text and the target schema in the
            // s_strValue1 attribute.
            XmlNode outerNode = BuildOuterDom(doc, srcObj.Name, sourceSchemaName, targetSchemaName, appendSchemaName);

            foreach (OracleScBaseDifference tableDif in diffObj.Children)
            {
                // Second pass: each child difference is handled by its kind (value, collection,
                // aggregate, field); children that aren't Different are skipped.
                if (tableDif.ObjectDifferenceType == OracleScObjectDifferenceType.Value)
                {
                    if (tableDif.Type == OracleScDifferenceType.Different)
                    {
                        // The stored value is the target side's, read through the difference's
                        // target for diffDirection, and null becomes an empty string. Add throws
                        // if two property names upper-case to the same key.
                        object objValue = tableDif.PropertyDescriptor.GetValue(OracleScSqlGeneratorUtils.GetTarget(tableDif, diffDirection));

                        tableProperties.Add(tableDif.PropertyDescriptor.Name.ToUpper(), objValue == null ? string.Empty : objValue.ToString()); ;
                    }
                }
                else if (tableDif.ObjectDifferenceType == OracleScObjectDifferenceType.Collection)
                {
                    if (tableDif.Type == OracleScDifferenceType.Different)
                    {
                        // Only the column collection is written; other differing collections are
                        // skipped.
                        if (tableDif.PropertyDescriptor.Name.Equals(s_strColumns, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Passing null columns gives an empty column list element, filled
                            // below with one node per changed, added or removed column.
                            XmlElement colListNode = BuildColumnsDom(doc, null, appendSchemaName, sourceSchemaName);
                            outerNode.AppendChild(colListNode);

                            // Reused for every column and cleared first, so it holds only that
                            // column's differing properties, with target values, when
                            // BuildColumnDomFromDiff reads it.
                            Dictionary<string, string> columnProperties = new Dictionary<string, string>();
                            foreach (OracleScBaseDifference columnDif in tableDif.Children)
                            {
                                if (columnDif.Type == OracleScDifferenceType.Different)
                                {
                                    columnProperties.Clear();
                                    foreach (OracleScBaseDifference colPropDif in columnDif.Children)
                                    {
                                        if (colPropDif.Type == OracleScDifferenceType.Different)
                                        {
                                            object objValue = colPropDif.PropertyDescriptor.GetValue(OracleScSqlGeneratorUtils.GetTarget(colPropDif, diffDirection));
                                            string value = objValue == null ? string.Empty : objValue.ToString();
                                            columnProperties[colPropDif.PropertyDescriptor.Name.ToUpper()] = value;
                                        }
                                    }
                                    // The source column's full property set is looked up by the
                                    // source operand's name. The builder sets genDropCreate for a
                                    // change it can't write, and the method then returns false.
                                    XmlElement columnNode = BuildColumnDomFromDiff(doc, srcAllProperties[s_strColumns][OracleScSqlGeneratorUtils.GetSource(columnDif, diffDirection).Name], columnProperties, out genDropCreate);
                                    if (genDropCreate)
                                    {
                                        return false;
                                    }
                                    else
                                    {
                                        colListNode.AppendChild(columnNode);

                                    }
                                }
                                else if (columnDif.Type == OracleScDifferenceType.RightOperandMissing)
                                {
                                    XmlElement columnNode = BuildColumnDom(doc, srcAllProperties[s_strColumns][OracleScSqlGeneratorUtils.GetSource(columnDif, diffDirection).Name], appendSchemaName, sourceSchemaName);
                                    columnNode.SetAttribute(s_strSrc, "2");
                                    colListNode.AppendChild(columnNode);
                                }
                                else if (columnDif.Type == OracleScDifferenceType.LeftOperandMissing)
                                {
                                    XmlElement columnNode = BuildColumnDom(doc, tgtAllProperties[s_strColumns][OracleScSqlGeneratorUtils.GetTarget(columnDif, diffDirection).Name], appendSchemaName, targetSchemaName);
                                    columnNode.SetAttribute(s_strSrc, "1");
                                    colListNode.AppendChild(columnNode);
                                }
                            }
                        }
                        else
                        {
                            continue;

                        }
                    }
                }
                else if (tableDif.ObjectDifferenceType == OracleScObjectDifferenceType.Aggregate)
                {
                    if (tableDif.Type == OracleScDifferenceType.Different)
                    {
                        // Constraint differences are written when constraints are processed, or
                        // when either table is index-organized whatever ProcessConstraints says.
                        // The helper is told whether the source is an IOT and can set
                        // genDropCreate.
                        if (tableDif.PropertyDescriptor.Name.Equals(s_StrConstraints, StringComparison.InvariantCultureIgnoreCase) && (ProcessConstraints || string.Equals(((OracleScTable)srcObj).IndexOrganized, "Y", StringComparison.InvariantCultureIgnoreCase)
                            || string.Equals(((OracleScTable)tgtObj).IndexOrganized, "Y", StringComparison.InvariantCultureIgnoreCase)))
                        {
                            constraint.AddConstraintsToXMLDocumentFromDiff(doc, outerNode, tableDif, nonNullColumns, nonNullColumnsTgt, diffDirection, string.Equals(((OracleScTable)srcObj).IndexOrganized, "Y", StringComparison.InvariantCultureIgnoreCase), out genDropCreate);
                            if (genDropCreate)
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                else if (tableDif.ObjectDifferenceType == OracleScObjectDifferenceType.Field)
                {
                    // Field differences: the two nested ifs handle the IOT overflow segment and
                    // heap storage properties; other field kinds are ignored.
                    if (tableDif.Type == OracleScDifferenceType.Different)
                        if ((tableDif.PropertyDescriptor as OracleScFieldPropertyDescriptor).FieldObjectType == OracleScObjectType.RelIOTOverFlowSegment)
                        {
                            foreach (OracleScBaseDifference segDif in tableDif.Children)
                            {
                                if (segDif.Type == OracleScDifferenceType.Different)
                                {
                                    // A differing overflow segment is written only when the left
                                    // operand's OverFlowSegment equals s_strYes, otherwise the
                                    // method returns false; the left operand is read directly
                                    // here, not through diffDirection.
                                    if (string.Equals(((OracleScRelIOTOverFlowSegment)segDif.LeftOperand).OverFlowSegment, s_strYes, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        outerNode.AppendChild(BuildIOTStorageDomDiff(doc));
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }


                        }
                        else if ((tableDif.PropertyDescriptor as OracleScFieldPropertyDescriptor).FieldObjectType == OracleScObjectType.RelTableStorageProperties)
                        {
                            // Storage values are gathered only from children whose two operands
                            // are both storage-property objects, each value taken from the target
                            // side.
                            Dictionary<string, string> stgProps = new Dictionary<string, string>();
                            foreach (IOracleScBaseDifference storPropsDif in tableDif.Children)
                            {
                                if (storPropsDif.LeftOperand != null && storPropsDif.LeftOperand.ObjectType == OracleScObjectType.RelTableStorageProperties && storPropsDif.RightOperand != null && storPropsDif.RightOperand.ObjectType == OracleScObjectType.RelTableStorageProperties)
                                {
                                    foreach (IOracleScBaseDifference props in storPropsDif.Children)
                                    {
                                        if (props.ObjectDifferenceType == OracleScObjectDifferenceType.Value && props.Type == OracleScDifferenceType.Different)
                                        {
                                            object objValue = props.PropertyDescriptor.GetValue(OracleScSqlGeneratorUtils.GetTarget(props, diffDirection));

                                            stgProps.Add(props.PropertyDescriptor.Name.ToUpper(), objValue == null ? string.Empty : objValue.ToString());
                                        }
                                    }
                                    // A storage element is appended only when some value differs;
                                    // it pairs the left operand's comparable properties with the
                                    // gathered target values.
                                    if (stgProps.Count > 0)
                                    {
                                        outerNode.AppendChild(BuildStorageDomFromDiff(doc, GetValueProperties(storPropsDif.LeftOperand as OracleScStorageProperties, OracleScPropertyDescriptorFlags.Comparable), stgProps));
                                    }
                                }
                            }
                        }
                }
            }

            // XMLType column differences are checked after all other children; a change in storage
            // type, schema flags, schema or element sets genDropCreate and the method returns
            // false even though earlier parts were built.
            XmlElement colAttrXMLNode = null;
            colAttrXMLNode = BuildXMLColumnsPropertiesDomFromDiffObj(doc, GetXMLTypeColumns(srcObj as OracleScRelationalTable), GetXMLTypeColumns(tgtObj as OracleScRelationalTable), out genDropCreate);
            if (genDropCreate)
            {
                return false;
            }
            if (colAttrXMLNode != null)
            {
                XmlElement tabPropElement = doc.CreateElement("TABLE_PROPERTIES");
                tabPropElement.AppendChild(colAttrXMLNode);
                outerNode.AppendChild(tabPropElement);
            }
            XML.LoadXml(doc.OuterXml);
            return true;
        }

        /// <summary>
        /// Creates the root table element with a name and an optional schema element, and returns
        /// the inner relational-table element, to which callers append columns, constraints and
        /// storage. LoadFromObj passes a null targetSchemaName, so the s_strValue1 attribute
        /// appears only in diffs.
        /// </summary>
        private XmlNode BuildOuterDom(XmlDocument doc, string tableName, string sourceSchemaName, string targetSchemaName, bool appendSchemaName)
        {
            XmlElement root = BuildRootElement(doc, s_strTable);

            XmlElement nameElement = doc.CreateElement(s_strName);
            nameElement.InnerText = tableName;
            root.AppendChild(nameElement);

            if (appendSchemaName)
            {
                nameElement = doc.CreateElement(s_strSchema);
                nameElement.InnerText = sourceSchemaName;
                if (targetSchemaName != null)
                {
                    nameElement.SetAttribute(s_strValue1, targetSchemaName);

                }
                root.AppendChild(nameElement);
            }

            XmlElement relationalTableElement = doc.CreateElement(s_strRelationalTable);
            root.AppendChild(relationalTableElement);
            return relationalTableElement;
        }

        /// <summary>
        /// Columns are written in COLUMNID order whatever the dictionary's order; a null dictionary
        /// gives an empty list element.
        /// </summary>
        private XmlElement BuildColumnsDom(XmlDocument doc, Dictionary<string, Dictionary<string, string>> columns, bool appendSchemaName, string schemaName)
        {
            XmlElement colListElement = doc.CreateElement(s_strColList);
            SortedDictionary<int, Dictionary<string, string>> sortedCols = GetSortedColumnBasedOnColumnID(columns);
            if (sortedCols != null)
            {
                foreach (Dictionary<string, string> column in sortedCols.Values)
                {
                    colListElement.AppendChild(BuildColumnDom(doc, column, appendSchemaName, schemaName));
                }
            }
            return colListElement;
        }

        /// <summary>
        /// Writes the column-properties block for XMLType columns, or returns null when there are
        /// none so callers can skip the TABLE_PROPERTIES wrapper. Each dictionary needs the name,
        /// storage type, NonSchema and AnySchema keys, which GetXMLTypeColumns always sets.
        /// </summary>
        private XmlElement BuildXMLColumnsPropertiesDom(XmlDocument doc, Dictionary<string, Dictionary<string, string>> xmlColumns)
        {
            if (xmlColumns.Count == 0)
            {
                return null;
            }
            XmlElement element = doc.CreateElement(s_strColumn_Properties);
            XmlElement elList = doc.CreateElement(s_strColList);

            foreach (Dictionary<string, string> xmlColumn in xmlColumns.Values)
            {
                XmlElement elCol = doc.CreateElement(s_strColListItem);

                XmlElement elTemp = doc.CreateElement(s_strName);
                elTemp.InnerText = xmlColumn[s_strName];
                elCol.AppendChild(elTemp);

                elTemp = doc.CreateElement(s_strDataType);
                elTemp.InnerText = s_strXMLType;
                elCol.AppendChild(elTemp);

                XmlElement elXMLTypeProps = doc.CreateElement(s_strXMLType_Properties);

                XmlElement elXMLTypeStorage = doc.CreateElement(s_strXMLType_Storage);
                XmlElement elXMlStoreAs = doc.CreateElement(s_strStoreAs);
                // GetSXMLNodevalue maps the stored storage type to the text written in the
                // store-as element.
                elXMlStoreAs.InnerText = GetSXMLNodevalue(xmlColumn[s_strStorageType]);
                elXMLTypeStorage.AppendChild(elXMlStoreAs);
                elXMLTypeProps.AppendChild(elXMLTypeStorage);

                // Schema flags apply only to binary storage: NonSchema equal to s_strNo adds the
                // disallow marker and AnySchema equal to s_strYes adds the allow marker, both as
                // empty elements.
                if (string.Equals(xmlColumn[s_strStorageType], s_strBinary, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (string.Equals(xmlColumn[s_strNonSchema], s_strNo, StringComparison.InvariantCultureIgnoreCase))
                    {
                        XmlElement elDisallNonSch = doc.CreateElement(s_strDisallowNonSchema);
                        elXMLTypeProps.AppendChild(elDisallNonSch);
                    }
                    if (string.Equals(xmlColumn[s_strAnySchema], s_strYes, StringComparison.InvariantCultureIgnoreCase))
                    {
                        XmlElement elAllowAnySch = doc.CreateElement(s_strAllowAnySchema);
                        elXMLTypeProps.AppendChild(elAllowAnySch);
                    }
                }

                // Schema and element are written only when present and not empty, since
                // GetXMLTypeColumns keeps nulls for missing values.
                if (xmlColumn.ContainsKey(s_strXMLSpaceSchema) && !string.IsNullOrEmpty(xmlColumn[s_strXMLSpaceSchema]))
                {
                    elTemp = doc.CreateElement(s_strXMLSchema);
                    elTemp.InnerText = xmlColumn[s_strXMLSpaceSchema];
                    elXMLTypeProps.AppendChild(elTemp);
                }

                if (xmlColumn.ContainsKey(s_strElementSpaceName) && !string.IsNullOrEmpty(xmlColumn[s_strElementSpaceName]))
                {
                    elTemp = doc.CreateElement(s_strElement);
                    elTemp.InnerText = xmlColumn[s_strElementSpaceName];
                    elXMLTypeProps.AppendChild(elTemp);
                }

                elCol.AppendChild(elXMLTypeProps);
                elList.AppendChild(elCol);
            }
            element.AppendChild(elList);
            return element;
        }

        /// <summary>
        /// Diff form of the XMLType block. With no XMLType columns on either side it returns null;
        /// with none on one side, the other side is written whole and the block is tagged src "1"
        /// (target only) or "2" (source only). Otherwise columns on both sides must match in
        /// storage type, binary schema flags, schema and element, or genDropCreate is set and null
        /// returned.
        /// </summary>
        private XmlElement BuildXMLColumnsPropertiesDomFromDiffObj(XmlDocument doc, Dictionary<string, Dictionary<string, string>> srcXmlColumns, Dictionary<string, Dictionary<string, string>> tgtXmlColumns, out bool genDropCreate)
        {
            XmlElement element = doc.CreateElement(s_strColumn_Properties);
            XmlElement elList = doc.CreateElement(s_strColList);
            genDropCreate = false;
            if (srcXmlColumns.Count == 0 && tgtXmlColumns.Count == 0)
            {
                return null;
            }
            if (srcXmlColumns.Count == 0)
            {
                XmlElement el = BuildXMLColumnsPropertiesDom(doc, tgtXmlColumns);
                el.SetAttribute(s_strSrc, "1");
                return el;
            }
            if (tgtXmlColumns.Count == 0)
            {
                XmlElement el = BuildXMLColumnsPropertiesDom(doc, srcXmlColumns);
                el.SetAttribute(s_strSrc, "2");
                return el;
            }
            // Names of source columns also found in the target; the second loop uses it to pick
            // out target-only columns.
            Dictionary<string, bool> updProcessedCols = new Dictionary<string, bool>();
            XmlElement elCol, elTemp;
            XmlElement elXMLTypeProps;
            XmlElement elXMLTypeStorage;
            XmlElement elXMlStoreAs;
            bool isColInTgt;
            Dictionary<string, string> tgtColumn = null;
            foreach (Dictionary<string, string> srcXMLColumn in srcXmlColumns.Values)
            {
                elCol = doc.CreateElement(s_strColListItem);

                elTemp = doc.CreateElement(s_strName);
                elTemp.InnerText = srcXMLColumn[s_strName];
                elCol.AppendChild(elTemp);
                // The target is looked up by the XMLType column name; tgtColumn is read only while
                // isColInTgt is true.
                isColInTgt = tgtXmlColumns.ContainsKey(srcXMLColumn[s_strName]);
                if (isColInTgt)
                {
                    tgtColumn = tgtXmlColumns[srcXMLColumn[s_strName]];
                    updProcessedCols[srcXMLColumn[s_strName]] = true;
                }
                elTemp = doc.CreateElement(s_strDataType);
                elTemp.InnerText = s_strXMLType;
                elCol.AppendChild(elTemp);

                elXMLTypeProps = doc.CreateElement(s_strXMLType_Properties);

                elXMLTypeStorage = doc.CreateElement(s_strXMLType_Storage);
                elXMlStoreAs = doc.CreateElement(s_strStoreAs);
                elXMlStoreAs.InnerText = GetSXMLNodevalue(srcXMLColumn[s_strStorageType]);
                if (isColInTgt)
                {
                    // Any change of storage type can't be written here, so the method stops with
                    // genDropCreate set.
                    if (!tgtColumn[s_strStorageType].Equals(srcXMLColumn[s_strStorageType]))
                    {
                        genDropCreate = true;
                        return null;
                    }
                }
                else
                {
                    // For a source-only column the store-as element is marked src "2".
                    elXMlStoreAs.SetAttribute(s_strSrc, "2");
                }
                elXMLTypeStorage.AppendChild(elXMlStoreAs);
                elXMLTypeProps.AppendChild(elXMLTypeStorage);

                if (string.Equals(srcXMLColumn[s_strStorageType], s_strBinary, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (isColInTgt)
                    {
                        // Flags must be equal on both sides; when they are, the flag markers are
                        // still written and marked src "2".
                        if (!tgtColumn[s_strNonSchema].Equals(srcXMLColumn[s_strNonSchema])
                                || !tgtColumn[s_strAnySchema].Equals(srcXMLColumn[s_strAnySchema]))
                        {
                            genDropCreate = true;
                            return null;
                        }
                    }
                    if (string.Equals(srcXMLColumn[s_strNonSchema], s_strNo, StringComparison.InvariantCultureIgnoreCase))
                    {
                        XmlElement elDisallNonSch = doc.CreateElement(s_strDisallowNonSchema);
                        elDisallNonSch.SetAttribute(s_strSrc, "2");
                        elXMLTypeProps.AppendChild(elDisallNonSch);
                    }
                    if (string.Equals(srcXMLColumn[s_strAnySchema], s_strYes, StringComparison.InvariantCultureIgnoreCase))
                    {
                        XmlElement elAllowAnySch = doc.CreateElement(s_strAllowAnySchema);
                        elAllowAnySch.SetAttribute(s_strSrc, "2");
                        elXMLTypeProps.AppendChild(elAllowAnySch);
                    }
                }

                // Schema rule, worked through: source "S1" and target "S1" writes nothing; source
                // "S1" with target "S2" or empty sets genDropCreate; source "S1" with no target
                // column or key writes the schema marked src "2"; no source schema but a non-empty
                // target schema also sets genDropCreate.
                if (srcXMLColumn.ContainsKey(s_strXMLSpaceSchema) && !string.IsNullOrEmpty(srcXMLColumn[s_strXMLSpaceSchema]))
                {
                    if (isColInTgt && tgtColumn.ContainsKey(s_strXMLSpaceSchema))
                    {
                        if (!string.IsNullOrEmpty(tgtColumn[s_strXMLSpaceSchema]) && tgtColumn[s_strXMLSpaceSchema].Equals(srcXMLColumn[s_strXMLSpaceSchema]))
                        {
                            //do nothing
                        }
                        else
                        {
                            genDropCreate = true;
                            return null;
                        }
                    }
                    else
                    {
                        elTemp = doc.CreateElement(s_strXMLSchema);
                        elTemp.InnerText = srcXMLColumn[s_strXMLSpaceSchema];
                        elTemp.SetAttribute(s_strSrc, "2");
                        elXMLTypeProps.AppendChild(elTemp);
                    }
                }
                else if (isColInTgt && tgtColumn.ContainsKey(s_strXMLSpaceSchema) && !string.IsNullOrEmpty(tgtColumn[s_strXMLSpaceSchema]))
                {
                    genDropCreate = true;
                    return null;
                }

                // The element name follows the same rule as the schema above.
                if (srcXMLColumn.ContainsKey(s_strElementSpaceName) && !string.IsNullOrEmpty(srcXMLColumn[s_strElementSpaceName]))
                {
                    if (isColInTgt && tgtColumn.ContainsKey(s_strElementSpaceName))
                    {
                        if (!string.IsNullOrEmpty(tgtColumn[s_strElementSpaceName]) && tgtColumn[s_strElementSpaceName].Equals(srcXMLColumn[s_strElementSpaceName]))
                        {
                            //do nothing
                        }
                        else
                        {
                            genDropCreate = true;
                            return null;
                        }
                    }
                    else
                    {
                        elTemp = doc.CreateElement(s_strElement);
                        elTemp.InnerText = srcXMLColumn[s_strElementSpaceName];
                        elTemp.SetAttribute(s_strSrc, "2");
                        elXMLTypeProps.AppendChild(elTemp);
                    }
                }
                else if (isColInTgt && tgtColumn.ContainsKey(s_strElementSpaceName) && !string.IsNullOrEmpty(tgtColumn[s_strElementSpaceName]))
                {
                    genDropCreate = true;
                    return null;
                }

                elCol.AppendChild(elXMLTypeProps);
                elList.AppendChild(elCol);
            }
            element.AppendChild(elList);

            // Target-only columns are written from target values with the whole item marked src
            // "1"; binary schema flags aren't written for them.
            foreach (Dictionary<string, string> tgtXMLColumn in tgtXmlColumns.Values)
            {
                if (!updProcessedCols.ContainsKey(tgtXMLColumn[s_strName]))
                {
                    elCol = doc.CreateElement(s_strColListItem);
                    elCol.SetAttribute(s_strSrc, "1");

                    elTemp = doc.CreateElement(s_strName);
                    elTemp.InnerText = tgtXMLColumn[s_strName];
                    elCol.AppendChild(elTemp);

                    elTemp = doc.CreateElement(s_strDataType);
                    elTemp.InnerText = s_strXMLType;
                    elCol.AppendChild(elTemp);

                    elXMLTypeProps = doc.CreateElement(s_strXMLType_Properties);

                    elXMLTypeStorage = doc.CreateElement(s_strXMLType_Storage);
                    elXMlStoreAs = doc.CreateElement(s_strStoreAs);
                    elXMlStoreAs.InnerText = GetSXMLNodevalue(tgtXMLColumn[s_strStorageType]);
                    elXMLTypeStorage.AppendChild(elXMlStoreAs);
                    elXMLTypeProps.AppendChild(elXMLTypeStorage);

                    if (tgtXMLColumn.ContainsKey(s_strXMLSpaceSchema) && !string.IsNullOrEmpty(tgtXMLColumn[s_strXMLSpaceSchema]))
                    {
                        elTemp = doc.CreateElement(s_strXMLSchema);
                        elTemp.InnerText = tgtXMLColumn[s_strXMLSpaceSchema];
                        elXMLTypeProps.AppendChild(elTemp);
                    }
                    if (tgtXMLColumn.ContainsKey(s_strElementSpaceName) && !string.IsNullOrEmpty(tgtXMLColumn[s_strElementSpaceName]))
                    {
                        elTemp = doc.CreateElement(s_strElement);
                        elTemp.InnerText = tgtXMLColumn[s_strElementSpaceName];
                        elXMLTypeProps.AppendChild(elTemp);
                    }
                    elCol.AppendChild(elXMLTypeProps);
                    elList.AppendChild(elCol);
                }
            }

            element.AppendChild(elList);
            return element;
        }

        /// <summary>
        /// Orders column dictionaries by COLUMNID: ids "3" and "1" come out as 1 then 3. Every
        /// column needs a COLUMNID key whose text Convert.ToInt16 accepts, or an exception is
        /// thrown; two columns with the same id leave only the later one.
        /// </summary>
        private SortedDictionary<int, Dictionary<string, string>> GetSortedColumnBasedOnColumnID(Dictionary<string, Dictionary<string, string>> columns)
        {
            SortedDictionary<int, Dictionary<string, string>> sortedCols = new SortedDictionary<int, Dictionary<string, string>>();

            if (columns != null)
            {
                foreach (Dictionary<string, string> column in columns.Values)
                {
                    sortedCols[Convert.ToInt16(column["COLUMNID"])] = column;
                }
            }

            return sortedCols;
        }

        /// <summary>
        /// Writes one full column element: a name attribute and element, an identity block if
        /// present, a type block for owned types, then one element per mapped property, with LENGTH
        /// last. schemaName is the table's schema and decides whether a type owner must be written.
        /// </summary>
        private XmlElement BuildColumnDom(XmlDocument doc, Dictionary<string, string> column, bool appendSchemaName, string schemaName)
        {
            XmlElement columnElement = doc.CreateElement(s_strColListItem);
            columnElement.SetAttribute(s_strName, column[s_strName]);

            XmlElement nameElement = doc.CreateElement(s_strName);
            nameElement.InnerText = column[s_strName];
            columnElement.AppendChild(nameElement);

            // isIdentityCol later keeps the plain default property out of the column element.
            bool isIdentityCol = false;
            // Identity block worked through: generation "BY DEFAULT" is written as s_strDefault
            // and, with an on-null value equal to s_strYes, adds an empty ON NULL marker; any
            // other generation is written unchanged with no marker. Start, increment, min, max and
            // cache carry their values, while cycle and order are empty markers written only for
            // "Y".
            if (column.ContainsKey(s_strIdColIsIdentityColumn) && column[s_strIdColIsIdentityColumn].Equals(bool.TrueString))
            {
                isIdentityCol = true;
                XmlElement idColElement = doc.CreateElement(s_strIdentityColumn);
                if (column.ContainsKey(s_strIdColGeneration))
                {
                    nameElement = doc.CreateElement(s_strGeneration);
                    string generation = column[s_strIdColGeneration];
                    bool defaultMatch = false;
                    if (generation.Equals(s_strByDefault))
                    {
                        generation = s_strDefault;
                        defaultMatch = true;
                    }
                    nameElement.InnerText = generation;
                    idColElement.AppendChild(nameElement);

                    if (defaultMatch && column.ContainsKey(s_strIdColOnNull) && column[s_strIdColOnNull].Equals(s_strYes))
                    {
                        nameElement = doc.CreateElement(s_strOnNull);
                        idColElement.AppendChild(nameElement);
                    }
                }
                if (column.ContainsKey(s_strIdColStartWith))
                {
                    nameElement = doc.CreateElement(s_strStartWith);
                    nameElement.InnerText = column[s_strIdColStartWith];
                    idColElement.AppendChild(nameElement);
                }
                if (column.ContainsKey(s_strIdColIncrementBy))
                {
                    nameElement = doc.CreateElement(s_strIncrement);
                    nameElement.InnerText = column[s_strIdColIncrementBy];
                    idColElement.AppendChild(nameElement);
                }
                if (column.ContainsKey(s_strIdColMinValue))
                {
                    nameElement = doc.CreateElement(s_strMinValue);
                    nameElement.InnerText = column[s_strIdColMinValue];
                    idColElement.AppendChild(nameElement);
                }
                if (column.ContainsKey(s_strIdColMaxValue))
                {
                    nameElement = doc.CreateElement(s_strMaxValue);
                    nameElement.InnerText = column[s_strIdColMaxValue];
                    idColElement.AppendChild(nameElement);
                }
                if (column.ContainsKey(s_strIdColCycleFlag) && column[s_strIdColCycleFlag].Equals("Y"))
                {
                    nameElement = doc.CreateElement(s_strCycle);
                    idColElement.AppendChild(nameElement);
                }
                if (column.ContainsKey(s_strIdColCache))
                {
                    nameElement = doc.CreateElement(s_strCache);
                    nameElement.InnerText = column[s_strIdColCache];
                    idColElement.AppendChild(nameElement);
                }
                if (column.ContainsKey(s_strIdColOrderFlag) && column[s_strIdColOrderFlag].Equals("Y"))
                {
                    nameElement = doc.CreateElement(s_strOrder);
                    idColElement.AppendChild(nameElement);
                }
                columnElement.AppendChild(idColElement);
            }

            // isUDT later keeps the plain data type property out, since the type block already
            // names the type.
            bool isUDT = false;
            string strDataTypeModifier = "Data Type Modifier".ToUpper();
            string strDataTypeOwner = "Data Type Owner".ToUpper();
            string dataType = string.Empty;
            // A column with a data type owner is treated as an object type: REF when its modifier
            // equals REF, otherwise UDT, with the type name taken from the s_strDataSpaceType
            // value.
            if (column.ContainsKey(strDataTypeOwner))
            {
                if (column.ContainsKey(strDataTypeModifier) && column[strDataTypeModifier].Equals(s_strREF))
                {
                    dataType = s_strREF;
                }
                else
                {
                    dataType = s_strUDT;
                }
                isUDT = true;
                nameElement = doc.CreateElement(s_strDataType);
                nameElement.InnerText = dataType;
                columnElement.AppendChild(nameElement);

                XmlElement typeProps = doc.CreateElement(s_strTypeProperties);
                XmlElement typeName = doc.CreateElement(s_strName);
                typeName.InnerText = column[s_strDataSpaceType];
                typeProps.AppendChild(typeName);
                bool matchTableSchema = false;
                // The type's schema is written when schema names are appended, or when the owner
                // differs from both the column's owner and schemaName. E.g. type owner "A", column
                // owner "B", schemaName "B" writes it; type owner "B" with column owner "B" does
                // not.
                matchTableSchema = !string.Equals(column[strDataTypeOwner], column[s_strOwner]) ? !string.Equals(column[strDataTypeOwner], schemaName) : false;
                if (appendSchemaName || matchTableSchema)
                {
                    typeName = doc.CreateElement(s_strSchema);
                    typeName.InnerText = column[strDataTypeOwner];
                    typeProps.AppendChild(typeName);
                }
                columnElement.AppendChild(typeProps);
            }
            string length = string.Empty;
            // Generic pass over all properties; a continue inside these switches moves on to the
            // next property, since a C# switch does not capture continue.
            foreach (KeyValuePair<string, string> attribute in column)
            {
                if (attribute.Key!=null)
                    switch (attribute.Key)
                    {
                        // Identity keys were already written in the identity block.
                        case s_strIdColIsIdentityColumn:
                        case s_strIdColGeneration:
                        case s_strIdColOnNull:
                        case s_strIdColStartWith:
                        case s_strIdColIncrementBy:
                        case s_strIdColMinValue:
                        case s_strIdColMaxValue:
                        case s_strIdColCycleFlag:
                        case s_strIdColCache:
                        case s_strIdColOrderFlag:
                            continue;
                    }
                // GetSXMLNodeName maps a property key and value to an element name; an empty name
                // means the property isn't written.
                string name = GetSXMLNodeName(attribute.Key, attribute.Value);
                if (name!=null)
                    switch (name)
                    {
                    // Char column length is never written here, data type is left out for object
                    // types, default is left out for identity columns, and the length is held back
                    // to be written after the loop.
                    case s_strCharColLength:
                        continue;
                    case s_strDataType:
                        if (isUDT) 
                            continue;
                        attribute.Value.Trim();
                        break;
                    case s_strDefault:
                        if (isIdentityCol) 
                            continue;
                            break;
                    case s_strLength:
                        length=attribute.Value;
                        continue;
                }
                // Char semantics are written only for the value "C", and not for the national
                // character types listed.
                if (name.Equals(s_strCharSemantics))
                {
                    if (!attribute.Value.Equals("C")) continue;
                    switch (column[s_strDataSpaceType].ToUpper())
                    {
                        case s_strDataTypeNationalCharacter:
                        case s_strDataTypeNChar:
                        case s_strDataTypeNVarchar2:
                        case s_strDataTypeNationalChar:
                        case s_strDataTypeNationalCharacterVarying:
                        case s_strDataTypeNationalCharVarying:
                        case s_strDataTypeNCharVarying:
                            continue;
                    }
                }
                if (name != string.Empty)
                {
                    nameElement = doc.CreateElement(name);
                    nameElement.InnerText = attribute.Value;
                    columnElement.AppendChild(nameElement);
                }
            }
            // LENGTH is always appended, with empty text when the column had no length property.
            nameElement = doc.CreateElement(s_strLength);
            nameElement.InnerText = length;
            columnElement.AppendChild(nameElement);
            return columnElement;
        }

        /// <summary>
        /// Writes one changed column. srcColumn holds all source properties, tgtColAttrDifs only
        /// the differing ones with target values. Source values go in the element text and target
        /// values in s_strValue1; a property missing from the source is written with target text
        /// and src "1". A data type difference whose source type is XMLType sets genDropCreate and
        /// returns null.
        /// </summary>
        private XmlElement BuildColumnDomFromDiff(XmlDocument doc, Dictionary<string, string> srcColumn, Dictionary<string, string> tgtColAttrDifs, out bool genDropCreate)
        {
            genDropCreate = false;
            XmlElement columnElement = doc.CreateElement(s_strColListItem);
            columnElement.SetAttribute(s_strName, srcColumn[s_strName]);

            XmlElement columnNameElmnt = doc.CreateElement(s_strName);
            columnNameElmnt.InnerText = srcColumn[s_strName];
            columnElement.AppendChild(columnNameElmnt);

            string sxmlNodeName;

            bool appendScale = false;
            bool appendPrecision = false;
            bool appendLength = false;
            bool appendCharSemantics = false;
            foreach (string propName in tgtColAttrDifs.Keys)
            {
                // Nullability becomes a NOT NULL marker: a target value "Y" means only the source
                // is NOT NULL (src "2"), any other value means only the target is (src "1").
                if (propName.Equals(s_strNullable, StringComparison.InvariantCultureIgnoreCase))
                {
                    sxmlNodeName = s_strNot_Null;
                    if (tgtColAttrDifs[propName].Equals("Y", StringComparison.InvariantCultureIgnoreCase))
                    {
                        columnNameElmnt = doc.CreateElement(sxmlNodeName);
                        columnElement.AppendChild(columnNameElmnt);
                        columnNameElmnt.SetAttribute(s_strSrc, "2");

                    }
                    else
                    {
                        columnNameElmnt = doc.CreateElement(sxmlNodeName);
                        columnElement.AppendChild(columnNameElmnt);
                        columnNameElmnt.SetAttribute(s_strSrc, "1");
                    }
                }
                else
                {
                    sxmlNodeName = GetSXMLNodeName(propName);
                    if (!string.IsNullOrEmpty(sxmlNodeName))
                    {
                        // Scale and precision changes are noted so the missing partner can be
                        // added after the loop.
                        if (sxmlNodeName.Equals(s_strScale))
                        {
                            appendScale = true;
                        }
                        if (sxmlNodeName.Equals(s_strPrecision))
                        {
                            appendPrecision = true;
                        }
                        // Char semantics are written only when one side is "C": target "C" gives
                        // src "1", otherwise a source "C" gives src "2"; either way LENGTH later
                        // carries both values.
                        if (sxmlNodeName.Equals(s_strCharSemantics))
                        {
                            if (!string.IsNullOrEmpty(tgtColAttrDifs[propName]) && tgtColAttrDifs[propName].Equals("C"))
                            {
                                columnNameElmnt = doc.CreateElement(sxmlNodeName);
                                columnNameElmnt.SetAttribute(s_strSrc, "1");
                                columnNameElmnt.InnerText = "C";
                                appendCharSemantics = true;
                                columnElement.AppendChild(columnNameElmnt);

                            }
                            else if (srcColumn.ContainsKey(propName) && !string.IsNullOrEmpty(srcColumn[propName]) && srcColumn[propName].Equals("C"))
                            {
                                columnNameElmnt = doc.CreateElement(sxmlNodeName);
                                columnNameElmnt.SetAttribute(s_strSrc, "2");
                                columnNameElmnt.InnerText = "C";
                                appendCharSemantics = true;
                                columnElement.AppendChild(columnNameElmnt);
                            }
                        }
                        else
                        {
                            switch (sxmlNodeName)
                            {
                                // Data length and char column length share one LENGTH element,
                                // written once with the source data length as text and the first
                                // target value seen in s_strValue1. E.g. a VARCHAR2 going from 20
                                // to 30 writes text 20 with value 30.
                                case s_strCharColLength:
                                case s_strLength:
                                    if (appendLength)
                                        continue;
                                    appendLength = true;
                                    columnNameElmnt = doc.CreateElement(s_strLength);
                                    columnNameElmnt.InnerText = srcColumn[s_strDataLength];
                                    columnNameElmnt.SetAttribute(s_strValue1, tgtColAttrDifs[propName]);
                                    columnElement.AppendChild(columnNameElmnt);
                                    continue;
                            }
                            columnNameElmnt = doc.CreateElement(sxmlNodeName);
                            columnElement.AppendChild(columnNameElmnt);
                            if (srcColumn.ContainsKey(propName))
                            {
                                if (string.Equals(propName, s_strDataSpaceType, StringComparison.InvariantCultureIgnoreCase) &&
                                    string.Equals(srcColumn[propName], s_strXMLType, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    genDropCreate = true;
                                    return null;
                                }
                                else
                                {
                                    columnNameElmnt.InnerText = srcColumn[propName];
                                    columnNameElmnt.SetAttribute(s_strValue1, tgtColAttrDifs[propName]);
                                }
                            }
                            else
                            {
                                columnNameElmnt.InnerText = tgtColAttrDifs[propName];
                                columnNameElmnt.SetAttribute(s_strSrc, "1");
                            }
                        }
                    }
                }
            }
            // The data type is always present: when it didn't change, the source type is added as
            // plain text.
            if (!tgtColAttrDifs.ContainsKey(s_strDataSpaceType))
            {
                columnNameElmnt = doc.CreateElement(GetSXMLNodeName(s_strDataSpaceType));
                columnNameElmnt.InnerText = srcColumn[s_strDataSpaceType];
                columnElement.AppendChild(columnNameElmnt);
            }
            // Without a length difference LENGTH still carries the source length; it gets
            // s_strValue1 from a target data length, or repeats the source length when char
            // semantics changed so both sides are given.
            if (!appendLength)
            {
                columnNameElmnt = doc.CreateElement(s_strLength);
                columnNameElmnt.InnerText = srcColumn[s_strDataLength];
                if (tgtColAttrDifs.ContainsKey(s_strDataLength))
                {
                    columnNameElmnt.SetAttribute(s_strValue1, tgtColAttrDifs[s_strDataLength]);
                }
                else if (appendCharSemantics)
                {
                    columnNameElmnt.SetAttribute(s_strValue1, srcColumn[s_strDataLength]);
                }
                columnElement.AppendChild(columnNameElmnt);
            }
            // Precision and scale go together: a scale-only change adds the source precision, a
            // precision-only change adds the source scale. E.g. NUMBER(10,2) to NUMBER(12,2)
            // writes precision 10 with value 12, then scale 2.
            if (srcColumn.ContainsKey(s_strDataPrecision) && appendScale != false && !appendPrecision)
            {
                columnNameElmnt = doc.CreateElement(s_strPrecision);
                columnNameElmnt.InnerText = srcColumn[s_strDataPrecision];
                columnElement.AppendChild(columnNameElmnt);
            }
            else if (srcColumn.ContainsKey(s_strDataScale) && !appendScale)
            {
                if (appendPrecision)
                {
                    columnNameElmnt = doc.CreateElement(s_strScale);
                    columnNameElmnt.InnerText = srcColumn[s_strDataScale];
                    columnElement.AppendChild(columnNameElmnt);
                }
            }
            return columnElement;
        }

        /// <summary>
        /// Gathers XMLType settings per column, keyed by the XMLType column's name; columns whose
        /// five settings are all null are left out. Each entry always has all six keys, nulls kept,
        /// which the XMLType builders rely on. A null table or column collection gives an empty
        /// dictionary.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> GetXMLTypeColumns(OracleScRelationalTable relTable)
        {
            Dictionary<string, Dictionary<string, string>> xmlColumns = new Dictionary<string, Dictionary<string, string>>();
            if (relTable == null || relTable.Columns == null)
                return xmlColumns;
            Dictionary<string, string> xmlColumn;
            OracleScXMLTableColumn xmlTypeCol;
            foreach (OracleScTableColumn column in relTable.Columns.TypedCollectionData)
            {
                xmlColumn = null;
                if (column.XMLTypeColumn != null && column.XMLTypeColumn.TypedData != null)
                {
                    xmlTypeCol = column.XMLTypeColumn.TypedData;
                    if (!(xmlTypeCol.StorageType == null && xmlTypeCol.ElementName == null && xmlTypeCol.XMLSchema == null && xmlTypeCol.AnySchema == null && xmlTypeCol.NonSchema == null))
                    {
                        xmlColumn = new Dictionary<string, string>();
                        xmlColumn[s_strName] = xmlTypeCol.Name;
                        xmlColumn[s_strStorageType] = xmlTypeCol.StorageType;
                        xmlColumn[s_strElementSpaceName] = xmlTypeCol.ElementName;
                        xmlColumn[s_strXMLSpaceSchema] = xmlTypeCol.XMLSchema;
                        xmlColumn[s_strAnySchema] = xmlTypeCol.AnySchema;
                        xmlColumn[s_strNonSchema] = xmlTypeCol.NonSchema;
                        xmlColumns[xmlTypeCol.Name] = xmlColumn;
                    }

                }
            }
            return xmlColumns;
        }

        private static char[] splitChar = new char[] { ' ', '\t', '\n', '\r', '"' };
	}
}
