/*
 * Builds XML describing a table's check, primary key, unique and foreign key constraints and loads
 * it into the inherited XML member. It works from either one table object (LoadFromObj) or a
 * source/target difference tree (LoadFromDiff). Both paths call BuildOuterDom for the table root,
 * then a dispatcher that uses ConstraintTypeToProcess to emit one constraint kind or, for
 * OracleScObjectType.Constraint, all four in the order check, primary key, unique, foreign key.
 * The object path filters by ConstraintNameToProcess and marks items from
 * CurrentUpdateScriptOperation, so set both before calling LoadFromObj. The diff path skips
 * identical entries and puts target values in Value1 attributes beside source values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Oracle.VsDevTools.SchemaCompare.UserInterface;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;

using UseDb = Oracle.VsDevTools.SchemaCompare;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// The element and attribute names used below, such as s_strName, s_strSrc, s_strValue1 and
    /// s_strUserSpaceName, and helpers such as GetCollectionProperties, GetNotNullColumns and
    /// BuildRootElement, are inherited from OracleScSXMLObject. Throughout, a constraint's Name
    /// element is written only when its Generated value equals s_strUserSpaceName; some diff
    /// helpers also accept an empty Generated. Other constraints are either emitted without a name
    /// or skipped entirely, depending on the method.
    /// </summary>
    class OracleScConstraintSXML : OracleScSXMLObject
    {
        #region Non Public Members

        private static char[] splitChar = {' ', '\t', '\n', '\r', '"' };
        /// <summary>
        /// Compared case-insensitively against OracleScConstraint.Deferred; a match adds an
        /// initially-deferred element.
        /// </summary>
        protected const string s_strDeferred = "DEFERRED";
        /// <summary>
        /// Compared case-insensitively against OracleScConstraint.Validated; a match adds a
        /// novalidate element.
        /// </summary>
        protected const string s_strNotValidated = "NOT VALIDATED";


        #endregion


        /// <summary>
        /// DefaultValueAttribute is descriptive metadata and does not initialize the auto-property;
        /// the constructor sets this value. OracleScObjectType.Constraint selects all four
        /// constraint kinds in both dispatchers. CheckConstraint, PrimaryKeyConstraint,
        /// UniqueKeyConstraint or ForeignKeyConstraint selects just that kind, and any other value
        /// emits nothing.
        /// </summary>
        [System.ComponentModel.DefaultValue(
            UseDb.OracleScObjectType.Constraint)]
        internal OracleScObjectType ConstraintTypeToProcess
        {
            get;
            set;
        }

        /// <summary>
        /// Name filter for the object path only. When it is non-empty, the check, primary key,
        /// unique and foreign key builders drop every constraint whose ConstraintName is not an
        /// exact, case-sensitive match. The diff path ignores it. The attribute does not set it, so
        /// an unset property starts as null, which disables filtering.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        internal string ConstraintNameToProcess
        {
            get;
            set;
        }

        /// <summary>
        /// Marks items built on the object path. Create sets src "2" on each emitted item and
        /// passes true to AddCommonConstraintProps, so its deferrable and initially-deferred
        /// elements also carry src "2". Drop sets src "1", and any other value leaves the attribute
        /// off. The attribute does not set the starting value, which is the enum's default.
        /// </summary>
        [System.ComponentModel.DefaultValue(
            UpdateScriptOperationType.All)]
        internal UpdateScriptOperationType CurrentUpdateScriptOperation
        {
            get;
            set;
        }

        /// <summary>
        /// The base always receives OracleScObjectType.Constraint as the object type; cnstToProcess
        /// only decides which constraint kinds the dispatchers emit.
        /// </summary>
        public OracleScConstraintSXML(
            OracleScObjectType cnstToProcess,
            string             srcSchemaName,
            string             tgtSchemaName) :
        base(
            UseDb.OracleScObjectType.Constraint,
            srcSchemaName,
            tgtSchemaName)
        {
            ConstraintTypeToProcess = cnstToProcess;
        }

        /// <summary>
        /// Builds the XML for one table. It resolves the schema name, reads the columns collection
        /// to learn which columns are not null, builds the outer table elements, appends the
        /// constraint lists and loads the text into XML. Returns true once the XML is loaded. When
        /// scObj is not an OracleScTable the cast yields null, AddConstraintsToXMLDocument returns
        /// at once, and only the outer table elements are loaded.
        /// </summary>
        public override bool LoadFromObj(
            IOracleScObject scObj,
            string schemaName,
            List<UserInterface.SchemaCompareObjectTypes> excludeObjects,
            bool appendSchemaName)
        {
            // A null or empty schemaName falls back to the schema name derived from scObj; that
            // name feeds the optional Schema element and the foreign key owner comparison.
            if (String.IsNullOrEmpty(schemaName))
            {
                schemaName =
                    OracleScSqlGeneratorUtils.GetSchemaName(scObj);
            }

            GetValueProperties(
                scObj,
                OracleScPropertyDescriptorFlags.Comparable);

            // Collection properties are keyed by collection name, and only the s_strColumns entry
            // is used. GetNotNullColumns turns it into the column list that lets the check builder
            // drop system-named IS NOT NULL checks. Without that key the list is null and no check
            // is dropped for this reason.
            Dictionary<string,
                Dictionary<string, Dictionary<string, string>>>
                    collectionProps = GetCollectionProperties(scObj);

            XmlDocument doc = new XmlDocument();
            // Passing null as the target schema keeps the Schema element free of a Value1
            // attribute. The returned node is the relational-table child, so constraint lists land
            // beneath it rather than beside the table name.
            XmlNode parentTag = BuildOuterDom(
                doc,
                scObj.Name,
                schemaName,
                null,
                appendSchemaName);

            AddConstraintsToXMLDocument(
                doc,
                parentTag,
                scObj as OracleScTable,
                collectionProps.ContainsKey(s_strColumns) ?
                GetNotNullColumns(collectionProps[s_strColumns]) : null,
                appendSchemaName);

            // XML is refilled from the serialized text of the locally built document, replacing
            // whatever it held before.
            XML.LoadXml(doc.OuterXml);

            return true;
        }

        /// <summary>
        /// Pairs source and target constraint columns by position into one column list: each item's
        /// Name element holds the source column as text and the target column in Value1. Both sides
        /// are first copied into SortedDictionary maps keyed by ColumnPosition. Positions 1 through
        /// the larger count are then looked up, so the lookups expect positions numbered from 1
        /// without gaps, and a repeated position keeps the last column read. Returns null when both
        /// sides are empty or null.
        /// </summary>
        private XmlElement GetColumnsDomForConstraintsFromDiffObj(
            IEnumerator<OracleScConstraintColumn> srcCnstCols,
            IEnumerator<OracleScConstraintColumn> tgtCnstCols,
            XmlDocument                           doc)
        {
            OracleScConstraintColumn cc;
            XmlElement curColList = null;

            SortedDictionary<decimal?, string>
                srcSortCol = new SortedDictionary<decimal?, string>();

            SortedDictionary<decimal?, string>
                tgtSortCol = new SortedDictionary<decimal?, string>();

            // A null enumerator is treated as an empty side; each enumerator that was read is
            // rewound with Reset afterwards.
            if (srcCnstCols != null)
            {
                while (srcCnstCols.MoveNext())
                {
                    cc = srcCnstCols.Current;
                    srcSortCol[cc.ColumnPosition] = cc.ColumnName;
                }

                srcCnstCols.Reset();
            }


            if (tgtCnstCols != null)
            {
                while (tgtCnstCols.MoveNext())
                {
                    cc = tgtCnstCols.Current;
                    tgtSortCol[cc.ColumnPosition] = cc.ColumnName;
                }

                tgtCnstCols.Reset();
            }


            // The loop bound is the longer side. Example: source A at 1 and B at 2, target A at 1,
            // gives iCount 2. Item 1 is Name A with Value1 A, and item 2 is Name B with an empty
            // Value1.
            int iCount = srcSortCol.Count > tgtSortCol.Count ?
                srcSortCol.Count : tgtSortCol.Count;

            XmlElement colListItem, elem;
            string strTmp1, strTmp2;

            // curColList is created lazily inside the loop, so it stays null and the method
            // returns null when iCount is 0.
            for (int iCnst = 1; iCnst <= iCount; iCnst++)
            {
                if (null == curColList)
                {
                    curColList = doc.CreateElement(s_strColList);
                }

                // Positions past the shorter side's count read as empty strings instead of being
                // looked up.
                if (iCnst <= srcSortCol.Count)
                {
                    strTmp1 = srcSortCol[iCnst];
                }
                else
                {
                    strTmp1 = String.Empty;
                }

                if (iCnst <= tgtSortCol.Count)
                {
                    strTmp2 = tgtSortCol[iCnst];
                }
                else
                {
                    strTmp2 = String.Empty;
                }


                // A position is dropped only when neither side names a column there; a column
                // present on one side still yields an item.
                if (String.IsNullOrEmpty(strTmp1) == true &&
                    String.IsNullOrEmpty(strTmp2) == true)
                {
                    continue;
                }

                colListItem = doc.CreateElement(s_strColListItem);
                elem        = doc.CreateElement(s_strName);
                elem.InnerText = strTmp1;
                elem.SetAttribute(s_strValue1, strTmp2);

                colListItem.AppendChild(elem);
                curColList.AppendChild(colListItem);
            }

            return curColList;
        }

        /// <summary>
        /// Copies constraint columns into a map ordered by ColumnPosition converted to Int16, so
        /// callers see columns in position order whatever the enumeration order. Convert.ToInt16
        /// receives the boxed nullable value: a null position becomes 0, a fractional one is
        /// rounded, and one above 32767 throws OverflowException. Columns sharing a position
        /// overwrite each other, keeping the last. A null enumerator yields an empty map, and the
        /// enumerator is not rewound.
        /// </summary>
        private SortedDictionary<int, OracleScConstraintColumn>
            GetSortedConstraintColumns(
                IEnumerator<OracleScConstraintColumn> cnstCols)
        {
            SortedDictionary<int, OracleScConstraintColumn>
                sortedCCs =
                    new SortedDictionary<int, OracleScConstraintColumn>();

            if (cnstCols != null)
            {
                while (cnstCols.MoveNext())
                {
                    sortedCCs[
                        System.Convert.ToInt16(
                            cnstCols.Current.ColumnPosition)] = cnstCols.Current;
                }
            }

            return sortedCCs;
        }

        /// <summary>
        /// Builds a column list for one constraint in position order. Each column becomes an item;
        /// a column with an empty name still adds an empty item, so the item count matches the
        /// column count. Returns null when there are no columns, and every caller then omits the
        /// list.
        /// </summary>
        private XmlElement GetColumnsDomForConstraints(
            IEnumerator<OracleScConstraintColumn> cnstCols, XmlDocument doc)
        {
            XmlElement curColList = null;

            SortedDictionary<int, OracleScConstraintColumn> sortedCnstCols =
                GetSortedConstraintColumns(cnstCols);

            if (sortedCnstCols != null)
            {
                foreach (OracleScConstraintColumn cc in sortedCnstCols.Values)
                {
                    if (null == curColList)
                    {
                        curColList = doc.CreateElement(s_strColList);
                    }

                    XmlElement colListItem = doc.CreateElement(s_strColListItem);
                    if (false == String.IsNullOrEmpty(cc.ColumnName))
                    {
                        XmlElement elem = doc.CreateElement(s_strName);
                        elem.InnerText = cc.ColumnName;
                        colListItem.AppendChild(elem);
                    }
                    curColList.AppendChild(colListItem);
                }
            }

            return curColList;
        }

        /// <summary>
        /// Scans the children of a constraint collection difference and stops at the first field
        /// difference whose field descriptor reports OracleScObjectType.PrimaryKeyConstraint.
        /// Unlike the other key kinds, the primary key is looked up as a single field difference
        /// rather than as a collection difference.
        /// </summary>
        private OracleScObjectFieldDifference
            GetPrimaryKeyFromDiffObj(OracleScBaseDifference cnstColl)
        {
            OracleScObjectFieldDifference pk = null;

            foreach (OracleScBaseDifference o in cnstColl.Children)
            {
                pk = o as OracleScObjectFieldDifference;

                if (pk != null &&
                    pk.PropertyDescriptor != null &&
                    ((pk.PropertyDescriptor as
                        OracleScFieldPropertyDescriptor).FieldObjectType ==
                        OracleScObjectType.PrimaryKeyConstraint))
                {
                    break;
                }
            }

            return pk;
        }

        /// <summary>
        /// Collects into one flat list the child object differences of every collection difference
        /// whose element type equals objType. Other children are ignored. The list is empty when
        /// none match, and each FromDiffObj builder turns an empty list into a null result.
        /// </summary>
        private List<OracleScObjectDifference>
            GetKeysFromCollectionDiff(
                OracleScBaseDifference cnstColl,
                OracleScObjectType objType)
        {
            List<OracleScObjectDifference> diffs =
                new List<OracleScObjectDifference>();

            foreach (OracleScBaseDifference o in cnstColl.Children)
            {
                OracleScObjectCollectionDifference cg =
                    o as OracleScObjectCollectionDifference;

                if (cg != null &&
                    cg.PropertyDescriptor != null &&
                    ((cg.PropertyDescriptor
                        as OracleScCollectionPropertyDescriptor).
                            ElementObjectType == objType))
                {
                    foreach (OracleScObjectDifference g in cg.Children)
                    {
                        diffs.Add(g);
                    }
                }
            }

            return diffs;
        }

        /// <summary>
        /// Diff counterpart of AddConstraintsToXMLDocument: it dispatches on
        /// ConstraintTypeToProcess and appends each non-null constraint list under parentTag.
        /// bdropNcreate is set only by the primary key step, and only when iotTable is true and the
        /// primary key differs; LoadFromDiff then returns false.
        /// </summary>
        internal void
            AddConstraintsToXMLDocumentFromDiff(
                XmlDocument             doc,
                XmlNode                 parentTag,
                OracleScBaseDifference  diffCnstColl,
                List<string>            srcNotNullCols,
                List<string>            tgtNotNullCols,
                OracleScComparisonDirectionDisplay direction,
                bool                    iotTable,
                out bool                bdropNcreate)
        {
            // The out parameter must be assigned before the early return below, so it starts
            // false.
            bdropNcreate = false;

            // A null or childless collection difference adds nothing.
            if (null == diffCnstColl ||
                null == diffCnstColl.Children ||
                diffCnstColl.Children.Count == 0)
            {
                return;
            }

            XmlElement curOutputElem;

            switch (this.ConstraintTypeToProcess)
            {
                case OracleScObjectType.CheckConstraint:
                    {
                        curOutputElem = GetXMLNodeForCheckConstFromDiffObj(
                            GetKeysFromCollectionDiff(
                                diffCnstColl,
                                OracleScObjectType.CheckConstraint),
                            doc, srcNotNullCols, tgtNotNullCols, direction);

                        // In the single-kind cases a null list ends the method without appending
                        // anything.
                        if (null == curOutputElem)
                        {
                            return;
                        }

                        parentTag.AppendChild(curOutputElem);
                    }
                    break;

                case OracleScObjectType.PrimaryKeyConstraint:
                    {
                        curOutputElem = GetXMLNodeForPrimaryKeyFromDiffObj(
                            GetPrimaryKeyFromDiffObj(diffCnstColl),
                            doc,
                            direction,
                            iotTable,
                            out bdropNcreate);

                        if (null == curOutputElem)
                        {
                            return;
                        }

                        parentTag.AppendChild(curOutputElem);
                    }
                    break;

                case OracleScObjectType.UniqueKeyConstraint:
                    {
                        curOutputElem = GetXMLNodeForUniqueKeyFromDiffObj(
                            GetKeysFromCollectionDiff(
                                diffCnstColl,
                                OracleScObjectType.UniqueKeyConstraint),
                            doc, direction);

                        if (null == curOutputElem)
                        {
                            return;
                        }

                        parentTag.AppendChild(curOutputElem);
                    }
                    break;

                case OracleScObjectType.ForeignKeyConstraint:
                    {
                        curOutputElem = GetXMLNodeForForeignKeyFromDiffObj(
                            GetKeysFromCollectionDiff(
                                diffCnstColl,
                                OracleScObjectType.ForeignKeyConstraint),
                            doc, direction);

                        if (null == curOutputElem)
                        {
                            return;
                        }

                        parentTag.AppendChild(curOutputElem);
                    }
                    break;

                case OracleScObjectType.Constraint:
                    {
                        curOutputElem = GetXMLNodeForCheckConstFromDiffObj(
                            GetKeysFromCollectionDiff(
                                diffCnstColl,
                                OracleScObjectType.CheckConstraint),
                            doc, srcNotNullCols, tgtNotNullCols, direction);

                        if (curOutputElem != null)
                        {
                            parentTag.AppendChild(curOutputElem);
                        }

                        // Runs after the check list has been appended. If it reports
                        // drop-and-create, the method leaves before the unique and foreign key
                        // lists are built, so only the check list stays under parentTag.
                        curOutputElem =
                            GetXMLNodeForPrimaryKeyFromDiffObj(
                                GetPrimaryKeyFromDiffObj(diffCnstColl),
                                doc,
                                direction,
                                iotTable,
                                out bdropNcreate);

                        if (bdropNcreate)
                        {
                            return;
                        }

                        if (curOutputElem != null)
                        {
                            parentTag.AppendChild(curOutputElem);
                        }

                        curOutputElem =
                            GetXMLNodeForUniqueKeyFromDiffObj(
                            GetKeysFromCollectionDiff(
                                diffCnstColl,
                                OracleScObjectType.UniqueKeyConstraint),
                            doc, direction);

                        if (curOutputElem != null)
                        {
                            parentTag.AppendChild(curOutputElem);
                        }

                        curOutputElem =
                            GetXMLNodeForForeignKeyFromDiffObj(
                            GetKeysFromCollectionDiff(
                                diffCnstColl,
                                OracleScObjectType.ForeignKeyConstraint),
                            doc, direction);

                        if (curOutputElem != null)
                        {
                            parentTag.AppendChild(curOutputElem);
                        }
                    }
                    break;
            }



        }

        /// <summary>
        /// Builds the primary key list from the field difference's children, skipping identical
        /// ones. On an index-organized table any non-identical child sets dropNCreate and returns
        /// null, discarding items already built. Returns null when every child is identical.
        /// Otherwise the list element is returned even if every item was skipped.
        /// </summary>
        private XmlElement
            GetXMLNodeForPrimaryKeyFromDiffObj(
                OracleScObjectFieldDifference primKey,
                XmlDocument doc,
                OracleScComparisonDirectionDisplay direction,
                bool isIOTTab, out bool dropNCreate
                )
        {
            dropNCreate = false;

            if (null == primKey ||
                null == primKey.Children)
            {
                return null;
            }

            XmlElement primKeyTag = null;

            // Identical children contribute nothing and never trigger the index-organized rule.
            foreach (OracleScObjectDifference pk in primKey.Children)
            {
                if (pk.Type == OracleScDifferenceType.Identical)
                {
                    continue;
                }

                if (isIOTTab)
                {
                    dropNCreate = true;

                    return null;
                }

                OracleScPrimaryKeyConstraint src, tgt;

                // GetSource and GetTarget pick the two sides according to direction, so src and
                // tgt already follow the displayed comparison direction. Either may be null for a
                // one-sided difference.
                IOracleScObject tmpObj =
                    OracleScSqlGeneratorUtils.GetSource(pk, direction);

                src = tmpObj as OracleScPrimaryKeyConstraint;

                tmpObj = OracleScSqlGeneratorUtils.GetTarget(pk, direction);

                tgt = tmpObj as OracleScPrimaryKeyConstraint;

                if (primKeyTag == null)
                {
                    primKeyTag =
                        doc.CreateElement(s_strPrimaryKeyConstraintList);
                }

                XmlElement curPrimKey =
                    doc.CreateElement(s_strPrimaryKeyConstraintListItem);

                if (src == null || tgt == null)
                {
                    bool bsrc = src == null;

                    var onelyPrimKey = bsrc ? tgt : src;

                    // A one-sided key without a name, or with a Generated value other than
                    // s_strUserSpaceName, is left out entirely.
                    if (String.IsNullOrEmpty(onelyPrimKey.ConstraintName) ||
                        (false == onelyPrimKey.Generated.Equals(
                            OracleScConstraintSXML.s_strUserSpaceName)))
                    {
                        continue;
                    }

                    XmlElement curElem = doc.CreateElement(s_strName);
                    curElem.InnerText = onelyPrimKey.ConstraintName;
                    curPrimKey.AppendChild(curElem);

                    // A missing source gives only the name with src "1". A missing target gives
                    // src "2" and the full property set from AddCommonConstraintProps, whose
                    // deferrable and initially-deferred elements also get src "2".
                    if (bsrc)
                    {
                        curPrimKey.SetAttribute(s_strSrc, "1");
                    }
                    else
                    {
                        curPrimKey.SetAttribute(s_strSrc, "2");
                        AddCommonConstraintProps(
                            doc, curPrimKey, onelyPrimKey, true);
                    }
                }
                else
                {
                    // With both sides present, names, column pairs and source-driven properties
                    // all come from the helper, since nothing has been written to the item yet.
                    AddCommonConstraintPropsFromDiffObj(
                        doc,
                        curPrimKey,
                        src,
                        tgt);
                }

                primKeyTag.AppendChild(curPrimKey);
            }

            return primKeyTag;
        }

        /// <summary>
        /// Builds a one-item primary key list for the object path. Returns null for a null key, or
        /// when ConstraintNameToProcess is set and differs from the key's name. The Name element is
        /// written only for user-named keys, but the item, its columns and its properties are
        /// written either way, so a system-named key is emitted without a name.
        /// </summary>
        internal XmlElement
            GetXMLNodeForPrimaryKey(
            OracleScPrimaryKeyConstraint primKey,
            XmlDocument doc)
        {
            if (null == primKey)
            {
                return null;
            }

            if ((false == String.IsNullOrEmpty(ConstraintNameToProcess)) &&
                (false == primKey.ConstraintName.Equals(
                    ConstraintNameToProcess)))
            {
                return null;
            }

            bool bChRedefinition = false;

                XmlElement primKeyTag = null;

                primKeyTag = doc.CreateElement(s_strPrimaryKeyConstraintList);

                XmlElement curPrimKey =
                    doc.CreateElement(s_strPrimaryKeyConstraintListItem);

                // Create also sets bChRedefinition, which makes AddCommonConstraintProps mark
                // deferrable and initially-deferred with src "2". Drop marks only the item itself.
                if (UpdateScriptOperationType.Create ==
                    CurrentUpdateScriptOperation)
                {
                    curPrimKey.SetAttribute(s_strSrc, "2");
                    bChRedefinition = true;
                }
                else if (UpdateScriptOperationType.Drop ==
                        this.CurrentUpdateScriptOperation)
                {
                    curPrimKey.SetAttribute(s_strSrc, "1");
                }

                if ((false == String.IsNullOrEmpty(primKey.ConstraintName)) &&
                    (primKey.Generated.Equals(
                            OracleScConstraintSXML.s_strUserSpaceName)))
                {
                    XmlElement curElem = doc.CreateElement(s_strName);
                    curElem.InnerText = primKey.ConstraintName;
                    curPrimKey.AppendChild(curElem);
                }

                AddCommonConstraintProps(
                    doc, curPrimKey, primKey, bChRedefinition);

                primKeyTag.AppendChild(curPrimKey);

            return primKeyTag;
        }

        /// <summary>
        /// Object-path dispatcher: it emits the selected constraint kinds from table.Constraints
        /// and appends each non-null list under parentTag. A null table, as when LoadFromObj gets a
        /// non-table object, or null Constraints adds nothing. In a single-kind case a missing
        /// collection or a null result ends the method. In the all-kinds case each kind is checked
        /// on its own, so one missing kind does not stop the others.
        /// </summary>
        internal void AddConstraintsToXMLDocument(
            XmlDocument doc,
            XmlNode parentTag,
            OracleScTable table,
            List<string> notNullColNames,
            bool appendSchemaName)

        {
            if (null == table || null == table.Constraints)
            {
                return;
            }


            switch (this.ConstraintTypeToProcess)
            {
                case OracleScObjectType.CheckConstraint:
                    {
                        if (table.Constraints.CheckConstraints == null ||
                            table.Constraints.CheckConstraints.TypedData == null)
                        {
                            return;
                        }

                        var checkEn =
                            table.Constraints
                            .CheckConstraints
                            .TypedData.GetEnumerator();

                        var checks =
                            GetXMLNodeForCheckConst(
                            checkEn, doc, notNullColNames);

                        if (null == checks)
                        {
                            return;
                        }

                        parentTag.AppendChild(checks);
                    }
                    break;

                case OracleScObjectType.PrimaryKeyConstraint:
                    {
                        // Tables whose IndexOrganized is "Y", compared ignoring case, never get a
                        // primary key element on this path.
                        if (table.Constraints.PrimaryKey == null ||
                            table.Constraints.PrimaryKey.TypedData == null ||
                            string.Equals(
                                table.IndexOrganized,
                                "Y",
                                StringComparison.InvariantCultureIgnoreCase))
                        {
                            return;
                        }

                        var pks = GetXMLNodeForPrimaryKey(
                            table.Constraints.PrimaryKey.TypedData,
                            doc);

                        if (null == pks)
                        {
                            return;
                        }

                        parentTag.AppendChild(pks);
                    }
                    break;

                case OracleScObjectType.UniqueKeyConstraint:
                    {
                        if (table.Constraints.UniqueKeys == null ||
                            table.Constraints.UniqueKeys.TypedData == null)
                        {
                            return;
                        }

                        var uniqueKeysEn =
                            table.Constraints
                            .UniqueKeys.TypedData.GetEnumerator();

                        var uniqueKeys =
                            GetXMLNodeForUniqueKey(uniqueKeysEn, doc);

                        if (null == uniqueKeys)
                        {
                            return;
                        }

                        parentTag.AppendChild(uniqueKeys);
                    }
                    break;

                case OracleScObjectType.ForeignKeyConstraint:
                    {
                        if (table.Constraints.ForeignKeys == null ||
                            table.Constraints.ForeignKeys.TypedCollectionData
                                == null)
                        {
                            return;
                        }

                        var foreignKeyEn =
                            table.Constraints
                            .ForeignKeys.TypedCollectionData.GetEnumerator();

                        // The table's own schema is passed so GetXMLNodeForForeignKey can leave
                        // out the Schema element for references within the same schema.
                        var foreignKey =
                            GetXMLNodeForForeignKey(
                                foreignKeyEn,
                                doc,
                                OracleScSqlGeneratorUtils.GetSchemaName(table),
                                appendSchemaName);

                        if (null == foreignKey)
                        {
                            return;
                        }

                        parentTag.AppendChild(foreignKey);
                    }
                    break;

                case OracleScObjectType.Constraint:
                    {
                        if (table.Constraints.CheckConstraints != null &&
                            table.Constraints.CheckConstraints.TypedData != null)
                        {
                            var checkEn =
                                table.Constraints
                                .CheckConstraints
                                .TypedData.GetEnumerator();

                            var checks =
                                GetXMLNodeForCheckConst(
                                checkEn, doc, notNullColNames);

                            if (checks != null)
                            {
                                parentTag.AppendChild(checks);
                            }
                        }

                        // Same index-organized exclusion as the single-kind case: the primary key
                        // is skipped while the other kinds still run.
                        if (table.Constraints.PrimaryKey != null &&
                            table.Constraints.PrimaryKey.TypedData != null &&
                            !string.Equals(
                                table.IndexOrganized,
                                "Y",
                                StringComparison.InvariantCultureIgnoreCase))
                        {
                            var pks = GetXMLNodeForPrimaryKey(
                                table.Constraints.PrimaryKey.TypedData,
                                doc);

                            if (pks != null)
                            {
                                parentTag.AppendChild(pks);
                            }
                        }

                        if (table.Constraints.UniqueKeys != null &&
                            table.Constraints.UniqueKeys.TypedData != null)
                        {
                            var uniqueKeysEn = 
                                table.Constraints
                                .UniqueKeys.TypedData.GetEnumerator();

                            var uniqueKeys =
                                GetXMLNodeForUniqueKey(uniqueKeysEn, doc);

                            if (uniqueKeys != null)
                            {
                                parentTag.AppendChild(uniqueKeys);
                            }
                        }

                        if (table.Constraints.ForeignKeys != null &&
                            table.Constraints.ForeignKeys.TypedCollectionData
                                != null)
                        {
                            var foreignKeyEn = 
                                table.Constraints
                                .ForeignKeys.TypedCollectionData.GetEnumerator();
                            
                            var foreignKey =
                                GetXMLNodeForForeignKey(
                                    foreignKeyEn,
                                    doc,
                                    OracleScSqlGeneratorUtils.GetSchemaName(
                                        table),
                                    appendSchemaName);

                            if (foreignKey != null)
                            {
                                parentTag.AppendChild(foreignKey);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Tells whether a check condition is only a NOT NULL test on a column already listed as
        /// not null. The condition is tokenized with LexerToken.parse. It qualifies only with
        /// exactly four tokens whose second, third and fourth contents are is, not and null in any
        /// case, and only when notNullColNames contains columnName (a case-sensitive
        /// List.Contains). The first token is not compared with columnName. A null list returns
        /// false, and a condition with any other token count is never skipped.
        /// </summary>
        private bool CanSkipCheckConstraintForNotNull(
            string searchCondition,
            List<string> notNullColNames,
            string columnName)
        {
            List<LexerToken> SearchCondition =
                LexerToken.parse(searchCondition);

            if (SearchCondition.Count == 4 &&
                notNullColNames != null &&
                notNullColNames.Contains(columnName) &&
                (SearchCondition[1].content.Equals(
                    "is",
                    StringComparison.InvariantCultureIgnoreCase)) &&
                (SearchCondition[2].content.Equals(
                    "not",
                    StringComparison.InvariantCultureIgnoreCase)) &&
                (SearchCondition[3].content.Equals(
                    "null",
                    StringComparison.InvariantCultureIgnoreCase)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the check constraint list for the object path from an enumerator of constraint
        /// objects. Entries that are not OracleScCheckConstraint, or that fail the
        /// ConstraintNameToProcess filter, are skipped before the list is created. Each emitted
        /// item holds an optional Name, the Condition and the shared properties from
        /// AddCommonConstraintProps.
        /// </summary>
        private XmlElement
            GetXMLNodeForCheckConst(
                IEnumerator<IOracleScObject> chkCnstEnum,
                XmlDocument       doc,
                List<string>      notNullColNames)
        {
            OracleScCheckConstraint iCheck;
            XmlElement curChkConstList   = null;
            XmlElement curCheckConstItem = null;
            bool       bChRedefinition   = false;

            while (chkCnstEnum.MoveNext())
            {
                iCheck = chkCnstEnum.Current as OracleScCheckConstraint;

                if (iCheck == null)
                {
                    continue;
                }

                if ((false == String.IsNullOrEmpty(ConstraintNameToProcess)) &&
                    (false == iCheck.ConstraintName.Equals(
                        ConstraintNameToProcess)))
                {
                    continue;
                }

                if (null == curChkConstList)
                {
                    curChkConstList = doc.CreateElement(s_strCheckConstraintList);
                }

                curCheckConstItem =
                    doc.CreateElement(s_strCheckConstraintListItem);

                if (UpdateScriptOperationType.Create ==
                    CurrentUpdateScriptOperation)
                {
                    bChRedefinition = true;
                    curCheckConstItem.SetAttribute(s_strSrc, "2");
                }
                else if (UpdateScriptOperationType.Drop ==
                    this.CurrentUpdateScriptOperation)
                {
                    curCheckConstItem.SetAttribute(s_strSrc, "1");
                }

                if ((false == String.IsNullOrEmpty(iCheck.ConstraintName)) &&
                    (iCheck.Generated.Equals(s_strUserSpaceName)))
                {
                    XmlElement curElem = doc.CreateElement(s_strName);
                    curElem.InnerText = iCheck.ConstraintName;
                    curCheckConstItem.AppendChild(curElem);
                }

                if ((false == String.IsNullOrEmpty(
                        iCheck.SearchCondition)))
                {
                    // System-named checks that only repeat a column's not-null state are dropped
                    // here, even though their item element already exists; user-named ones are
                    // always kept. GetFirstCosntraintColumn supplies the column that is looked up
                    // in the not-null list.
                    if (!iCheck.Generated.Equals(s_strUserSpaceName) &&
                        (CanSkipCheckConstraintForNotNull(
                            iCheck.SearchCondition,
                            notNullColNames,
                            GetFirstCosntraintColumn(
                            iCheck))))
                    {
                        //skip this constraint
                        continue;
                    }

                    XmlElement curElem = doc.CreateElement(s_strCondition);
                    curElem.InnerText = iCheck.SearchCondition;
                    curCheckConstItem.AppendChild(curElem);
                }

                AddCommonConstraintProps(
                    doc,
                    curCheckConstItem,
                    iCheck,
                    bChRedefinition);

                curChkConstList.AppendChild(curCheckConstItem);
            }

            // The list exists once any candidate passed the filters, but it may hold no items when
            // all were dropped, so an empty list is returned as null.
            if (curChkConstList != null)
            {
                if (curChkConstList.HasChildNodes == false)
                {
                    return null;
                }

                return curChkConstList;
            }

            return null;
        }

        /// <summary>
        /// Diff counterpart for check constraints. An empty input list returns null; otherwise a
        /// list element is returned, possibly with no items. Identical and null entries are
        /// skipped. A one-sided entry is dropped when it is system-named. A two-sided entry is
        /// dropped only when both sides are system-named NOT NULL checks on not-null columns. The
        /// source and target not-null lists are each applied to their own side.
        /// </summary>
        private XmlElement GetXMLNodeForCheckConstFromDiffObj(
            List<OracleScObjectDifference> cnstColl,
            XmlDocument doc,
            List<string> srcNotNullCols,
            List<string> tgtNotNullCols,
            OracleScComparisonDirectionDisplay direction)
        {
            if (cnstColl != null && cnstColl.Count == 0)
            {
                return null;
            }

            XmlElement chkCnstList = null;

            if (null == chkCnstList)
            {
                chkCnstList = doc.CreateElement(s_strCheckConstraintList);
            }


            foreach (OracleScObjectDifference cg in cnstColl)
            {
                if (cg == null || cg.Type == OracleScDifferenceType.Identical)
                {
                    continue;
                }


                XmlElement chkCnstListItem =
                    doc.CreateElement(s_strCheckConstraintListItem);


                IOracleScObject o =
                    OracleScSqlGeneratorUtils.GetSource(cg, direction);

                OracleScCheckConstraint src =
                    o == null ? null : o as OracleScCheckConstraint;

                o = OracleScSqlGeneratorUtils.GetTarget(cg, direction);

                OracleScCheckConstraint tgt =
                    o == null ? null : o as OracleScCheckConstraint;

                if (src == null || tgt == null)
                {
                    var bsrc = src == null;

                    var only = bsrc ? tgt : src;

                    // The not-null list comes from the side that still has the constraint, because
                    // only that side's columns are relevant to its condition.
                    var notNullCols = bsrc ? tgtNotNullCols : srcNotNullCols;

                    if ((!only.Generated.Equals(
                            s_strUserSpaceName)) &&
                        CanSkipCheckConstraintForNotNull(
                            only.SearchCondition,
                            notNullCols,
                            GetFirstCosntraintColumn(
                            only)))
                    {
                        continue;
                    }

                    // After the NOT NULL test, any remaining one-sided check that is unnamed or
                    // system-named is also dropped, so only user-named one-sided checks appear.
                    if ((String.IsNullOrEmpty(only.ConstraintName) ||
                        (false == only.Generated.Equals(
                                s_strUserSpaceName))))
                    {
                        continue;
                    }

                    XmlElement curElem = doc.CreateElement(s_strName);
                    curElem.InnerText = only.ConstraintName;
                    chkCnstListItem.AppendChild(curElem);

                    if ((false == String.IsNullOrEmpty(
                        only.SearchCondition)))
                    {
                        curElem = doc.CreateElement(s_strCondition);
                        curElem.InnerText = only.SearchCondition;
                        chkCnstListItem.AppendChild(curElem);
                    }

                    // Target-only checks carry the name and condition with src "1". Source-only
                    // checks also get src "2" and the full definition through
                    // AddCommonConstraintProps.
                    if (bsrc)
                    {
                        chkCnstListItem.SetAttribute(s_strSrc, "1");
                    }
                    else
                    {
                        chkCnstListItem.SetAttribute(s_strSrc, "2");
                        AddCommonConstraintProps(
                            doc, chkCnstListItem, only, true);
                    }
                }
                else
                {
                    // With both sides present, the pair is dropped only if both are system-named
                    // and both conditions are redundant NOT NULL tests against their own table's
                    // not-null columns; one redundant side alone is not enough.
                    if (!src.Generated.Equals(
                            s_strUserSpaceName) &&
                        !tgt.Generated.Equals(
                            s_strUserSpaceName) &&
                        CanSkipCheckConstraintForNotNull(
                            src.SearchCondition,
                            srcNotNullCols,
                            GetFirstCosntraintColumn(
                            src)) &&
                        CanSkipCheckConstraintForNotNull(
                            tgt.SearchCondition,
                            tgtNotNullCols,
                            GetFirstCosntraintColumn(
                            tgt)))
                    {
                        continue;
                    }

                    // The target name goes into Value1 only when the source name is written too. A
                    // user-named target paired with a system-named source produces no Name element
                    // at this point.
                    if ((false == String.IsNullOrEmpty(src.ConstraintName)) &&
                        (src.Generated.Equals(s_strUserSpaceName)))
                    {
                        XmlElement curElem = doc.CreateElement(s_strName);
                        curElem.InnerText = src.ConstraintName;

                        if ((false == String.IsNullOrEmpty(tgt.ConstraintName)) &&
                            (tgt.Generated.Equals(s_strUserSpaceName)))
                        {
                            curElem.SetAttribute(
                                s_strValue1,
                                tgt.ConstraintName);
                        }

                        chkCnstListItem.AppendChild(curElem);
                    }

                    // colsDifs is false, so check items get no column list. The helper still adds
                    // the source-driven deferrable, initially-deferred, disable and novalidate
                    // elements, and it adds a Name only if none was written above.
                    AddCommonConstraintPropsFromDiffObj(
                        doc,
                        chkCnstListItem,
                        src,
                        tgt,
                        false);

                    // The Condition text is the source condition, with the target's condition in
                    // Value1; if the target has none, the element is marked src "2" instead.
                    if ((false == String.IsNullOrEmpty(src.SearchCondition)))
                    {
                        XmlElement curElem = doc.CreateElement(s_strCondition);
                        curElem.InnerText = src.SearchCondition;

                        if ((false == String.IsNullOrEmpty(tgt.SearchCondition)))
                        {
                            curElem.SetAttribute(
                                s_strValue1,
                                tgt.SearchCondition);
                        }
                        else
                        {
                            curElem.SetAttribute(s_strSrc, "2");
                        }

                        chkCnstListItem.AppendChild(curElem);
                    }
                    else if ((false == String.IsNullOrEmpty(tgt.SearchCondition)))
                    {
                        XmlElement curElem = doc.CreateElement(s_strCondition);
                        curElem.InnerText = src.SearchCondition;
                        curElem.SetAttribute(s_strSrc, "1");
                        chkCnstListItem.AppendChild(curElem);
                    }
                }

                chkCnstList.AppendChild(chkCnstListItem);
            }

            return chkCnstList;
        }

        /// <summary>
        /// Returns the name of the first column in the collection's enumeration order, which is not
        /// necessarily the lowest position, or an empty string when there are no columns. The
        /// result is the column CanSkipCheckConstraintForNotNull looks up.
        /// </summary>
        private string GetFirstCosntraintColumn(OracleScConstraint cnst)
        {
            foreach (OracleScConstraintColumn cst in
                        cnst.Columns.TypedCollectionData)
            {
                return cst.ColumnName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Diff counterpart for unique keys, following the primary key pattern without the
        /// index-organized rule. Identical entries are skipped and one-sided keys are kept only
        /// when user-named. Source-only keys get the full definition with src "2" and target-only
        /// keys only the name with src "1". Two-sided keys go to
        /// AddCommonConstraintPropsFromDiffObj with column pairing. Returns null for an empty
        /// input; otherwise the list element is returned even with no items.
        /// </summary>
        private XmlElement
            GetXMLNodeForUniqueKeyFromDiffObj(
                List<OracleScObjectDifference> cnstColl,
                XmlDocument doc,
                OracleScComparisonDirectionDisplay direction)
        {
            if (cnstColl == null || cnstColl.Count == 0)
            {
                return null;
            }

            XmlElement uniKeyCnstList = null;

            if (null == uniKeyCnstList)
            {
                uniKeyCnstList = doc.CreateElement(s_strUniqueKeyConstraintList);
            }


            foreach (OracleScObjectDifference cg in cnstColl)
            {
                if (cg.Type == OracleScDifferenceType.Identical)
                {
                    continue;
                }

                XmlElement uniKeyCnstListItem =
                    doc.CreateElement(s_strUniqueKeyConstraintListItem);

                IOracleScObject o =
                    OracleScSqlGeneratorUtils.GetSource(cg, direction);

                OracleScUniqueKeyConstraint src =
                    o as OracleScUniqueKeyConstraint;

                o = OracleScSqlGeneratorUtils.GetTarget(cg, direction);

                OracleScUniqueKeyConstraint tgt =
                    o as OracleScUniqueKeyConstraint;

                // As with primary keys, a null side marks a key that exists on only one side of
                // the comparison.
                if (src == null || tgt == null)
                {
                    var bsrc = src == null;

                    var only = bsrc ? tgt : src;

                    if ((String.IsNullOrEmpty(only.ConstraintName)) ||
                        (!only.Generated.Equals(s_strUserSpaceName)))
                    {
                        continue;
                    }

                    XmlElement curElem = doc.CreateElement(s_strName);
                    curElem.InnerText = only.ConstraintName;
                    uniKeyCnstListItem.AppendChild(curElem);

                    if (bsrc)
                    {
                        uniKeyCnstListItem.SetAttribute(s_strSrc, "1");
                    }
                    else
                    {
                        uniKeyCnstListItem.SetAttribute(s_strSrc, "2");
                        AddCommonConstraintProps(
                            doc, uniKeyCnstListItem, only, true);
                    }
                }
                else
                {
                    AddCommonConstraintPropsFromDiffObj(
                        doc,
                        uniKeyCnstListItem,
                        src,
                        tgt);
                }

                uniKeyCnstList.AppendChild(uniKeyCnstListItem);
            }

            return uniKeyCnstList;
        }

        /// <summary>
        /// Object-path unique key list. Unlike the check and primary key builders, a key is emitted
        /// only when it is user-named with a non-empty name, so system-named unique keys never
        /// appear here. The list element is created on the first enumerated entry, before the type
        /// and name filters, and is returned as null when no item was appended.
        /// </summary>
        private XmlElement
            GetXMLNodeForUniqueKey(
                IEnumerator<IOracleScObject> unKeyCnstEnum,
                XmlDocument doc)
        {
            OracleScUniqueKeyConstraint iUnKey;

            XmlElement unKeyCnstList = null;

            XmlElement unKeyCnstListItem = null;

            bool bChRedefinition = false;

            // Items that fail the user-named test are built but never appended, so they leave no
            // trace in the list.
            while (unKeyCnstEnum.MoveNext())
            {
                if (null == unKeyCnstList)
                {
                    unKeyCnstList = doc.CreateElement(s_strUniqueKeyConstraintList);
                }
                iUnKey = unKeyCnstEnum.Current as OracleScUniqueKeyConstraint;

                if (iUnKey == null)
                {
                    continue;
                }

                if ((false == String.IsNullOrEmpty(ConstraintNameToProcess)) &&
                    (false == iUnKey.ConstraintName.Equals(
                        ConstraintNameToProcess)))
                {
                    continue;
                }

                unKeyCnstListItem =
                    doc.CreateElement(s_strUniqueKeyConstraintListItem);

                if (UpdateScriptOperationType.Create ==
                    CurrentUpdateScriptOperation)
                {
                    bChRedefinition = true;
                    unKeyCnstListItem.SetAttribute(s_strSrc, "2");
                }
                else if (UpdateScriptOperationType.Drop ==
                        this.CurrentUpdateScriptOperation)
                {
                    unKeyCnstListItem.SetAttribute(s_strSrc, "1");
                }

                if ((false == String.IsNullOrEmpty(iUnKey.ConstraintName)) &&
                    (iUnKey.Generated.Equals(s_strUserSpaceName)))
                {
                    XmlElement curElem = doc.CreateElement(s_strName);
                    curElem.InnerText = iUnKey.ConstraintName;
                    unKeyCnstListItem.AppendChild(curElem);

                    AddCommonConstraintProps(
                        doc, unKeyCnstListItem, iUnKey, bChRedefinition);

                    unKeyCnstList.AppendChild(unKeyCnstListItem);
                }
            }

            if (unKeyCnstList != null)
            {
                if (unKeyCnstList.HasChildNodes == false)
                {
                    return null;
                }

                return unKeyCnstList;
            }

            return null;
        }

        /// <summary>
        /// Diff counterpart for foreign keys. Entries without referenced-constraint data are
        /// skipped on every branch, and one-sided keys are kept only when user-named. A target-only
        /// key gets just its name and src "1". A source-only key gets src "2", the shared
        /// properties and a full References element. Two-sided keys get paired names, shared
        /// properties, paired referenced columns and an OnDelete element compared across sides.
        /// Returns null for an empty input, otherwise the list element.
        /// </summary>
        private XmlElement GetXMLNodeForForeignKeyFromDiffObj(
            List<OracleScObjectDifference> fKeyColl,
            XmlDocument doc,
            OracleScComparisonDirectionDisplay direction)
        {
            if (fKeyColl == null || fKeyColl.Count == 0)
            {
                return null;
            }

            XmlElement fKeyCnstList = null;

            if (null == fKeyCnstList)
            {
                fKeyCnstList = doc.CreateElement(s_strForeigneKeyConstraintList);
            }

            foreach (OracleScObjectDifference cg in fKeyColl)
            {
                if (cg.Type == OracleScDifferenceType.Identical)
                {
                    continue;
                }

                XmlElement fKeyCnstListItem =
                    doc.CreateElement(s_strForeigneKeyConstraintListItem);

                IOracleScObject o =
                    OracleScSqlGeneratorUtils.GetSource(cg, direction);

                OracleScForeignKeyConstraint src =
                    o as OracleScForeignKeyConstraint;

                o = OracleScSqlGeneratorUtils.GetTarget(cg, direction);

                OracleScForeignKeyConstraint tgt =
                    o as OracleScForeignKeyConstraint;

                if (src == null || tgt == null)
                {
                    var bsrc = src == null;

                    var only = bsrc ? tgt : src;

                    if (only.ForeignKeyReferencedConstraint == null)
                    {
                        continue;
                    }

                    var referPK = only.ForeignKeyReferencedConstraint == null ?
                        null : only.ForeignKeyReferencedConstraint.TypedData;

                    if (referPK == null)
                    {
                        continue;
                    }

                    fKeyCnstListItem =
                        doc.CreateElement(s_strForeigneKeyConstraintListItem);

                    if ((String.IsNullOrEmpty(only.ConstraintName)) ||
                        (!only.Generated.Equals(s_strUserSpaceName)))
                    {
                        continue;
                    }

                    XmlElement curElem = doc.CreateElement(s_strName);
                    curElem.InnerText = only.ConstraintName;
                    fKeyCnstListItem.AppendChild(curElem);

                    if (bsrc)
                    {
                        fKeyCnstListItem.SetAttribute(s_strSrc, "1");
                    }
                    else
                    {
                        fKeyCnstListItem.SetAttribute(s_strSrc, "2");
                        AddCommonConstraintProps(
                            doc, fKeyCnstListItem, only, true);

                        XmlElement reference = doc.CreateElement(s_strReferences);

                        // The referenced owner becomes a Schema element only when it differs,
                        // ignoring case, from SourceSchemaName; same-schema references stay
                        // unqualified.
                        if (false == string.Equals(
                                    only.ReferencedTableOwner,
                                    SourceSchemaName,
                                    StringComparison.InvariantCultureIgnoreCase))
                        {
                            curElem = doc.CreateElement(s_strSchema);
                            curElem.InnerText = only.ReferencedTableOwner;
                            reference.AppendChild(curElem);
                        }

                        curElem = doc.CreateElement(s_strName);
                        curElem.InnerText = referPK.TableName;
                        reference.AppendChild(curElem);

                        if (referPK.Columns != null &&
                            referPK.Columns.TypedCollectionData != null)
                        {
                            IEnumerator<OracleScConstraintColumn> pkCols =
                                referPK.Columns.TypedCollectionData.GetEnumerator();

                            XmlElement cols = null;

                            cols = GetColumnsDomForConstraints(pkCols, doc);

                            if (cols != null)
                            {
                                reference.AppendChild(cols);
                            }
                        }

                        // Only CASCADE and SET NULL delete rules, compared ignoring case, produce
                        // an OnDelete element. s_strSetNull is the value matched and s_strSet_Null
                        // is the text written.
                        if (only.DeleteRule.Equals(
                            s_strCascade,
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            XmlElement elem = doc.CreateElement(s_strOnDelete);
                            elem.InnerText = s_strCascade;
                            reference.AppendChild(elem);
                        }
                        else if (only.DeleteRule.Equals(
                            s_strSetNull,
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            XmlElement elem = doc.CreateElement(s_strOnDelete);
                            elem.InnerText = s_strSet_Null;
                            reference.AppendChild(elem);
                        }

                        fKeyCnstListItem.AppendChild(reference);
                    }
                }
                else
                {
                    // A two-sided key is dropped when either side lacks referenced-constraint
                    // data, since both referenced tables are read below.
                    if (src.ForeignKeyReferencedConstraint == null ||
                        src.ForeignKeyReferencedConstraint.TypedData == null ||
                        tgt.ForeignKeyReferencedConstraint == null ||
                        tgt.ForeignKeyReferencedConstraint.TypedData == null)
                    {
                        continue;
                    }

                    // Here an empty Generated also counts as user-named, unlike the one-sided
                    // branch, which requires an exact match with s_strUserSpaceName.
                    if ((false == String.IsNullOrEmpty(src.ConstraintName)) &&
                        ((String.IsNullOrEmpty(src.Generated)) ||
                         (src.Generated.Equals(s_strUserSpaceName))))
                    {
                        XmlElement curElem = doc.CreateElement(s_strName);
                        curElem.InnerText = src.ConstraintName;

                        if ((false == String.IsNullOrEmpty(tgt.ConstraintName)) &&
                            ((String.IsNullOrEmpty(tgt.Generated)) ||
                             (tgt.Generated.Equals(s_strUserSpaceName))))
                        {
                            curElem.SetAttribute(s_strValue1, tgt.ConstraintName);
                        }

                        fKeyCnstListItem.AppendChild(curElem);
                    }

                    // Called after the name is written, so the helper does not add a second Name.
                    // colsDifs defaults to true, so the key's own columns are paired as well.
                    AddCommonConstraintPropsFromDiffObj(
                        doc,
                        fKeyCnstListItem,
                        src,
                        tgt);

                    var referPKs = src.ForeignKeyReferencedConstraint == null ?
                        null : src.ForeignKeyReferencedConstraint.TypedData;

                    var referPKt = tgt.ForeignKeyReferencedConstraint == null ?
                        null : tgt.ForeignKeyReferencedConstraint.TypedData;

                    XmlElement reference = doc.CreateElement(s_strReferences);

                    // Only the source's referenced owner is compared. When it differs from
                    // SourceSchemaName, the Schema element holds that owner with SourceSchemaName
                    // in Value1.
                    if (false == string.Equals(
                                src.ReferencedTableOwner,
                                SourceSchemaName,
                                StringComparison.InvariantCultureIgnoreCase))
                    {
                        XmlElement curElem = doc.CreateElement(s_strSchema);
                        curElem.InnerText = src.ReferencedTableOwner;
                        curElem.SetAttribute(s_strValue1, SourceSchemaName);
                        reference.AppendChild(curElem);
                    }

                    // The referenced table names are paired: the source's as text and the target's
                    // in Value1.
                    XmlElement elem = doc.CreateElement(s_strName);
                    elem.InnerText = referPKs.TableName;
                    elem.SetAttribute(s_strValue1, referPKt.TableName);
                    reference.AppendChild(elem);

                    // Referenced columns are paired only when both sides have column data;
                    // otherwise References gets no column list.
                    if (referPKs.Columns != null &&
                        referPKs.Columns.TypedCollectionData != null &&
                        referPKt.Columns != null)
                    {
                        if (referPKt.Columns.TypedCollectionData != null)
                        {
                            IEnumerator<OracleScConstraintColumn> pkColss =
                                referPKs.Columns.TypedCollectionData.
                                GetEnumerator();

                            IEnumerator<OracleScConstraintColumn> pkColst =
                                referPKt.Columns.TypedCollectionData.
                                GetEnumerator();

                            XmlElement cols = null;

                            cols = GetColumnsDomForConstraintsFromDiffObj(
                                pkColss, pkColst, doc);

                            if (cols != null)
                            {
                                reference.AppendChild(cols);
                            }
                        }
                    }

                    // ON DELETE is driven by the source rule. Example: source CASCADE with target
                    // SET NULL gives text s_strCascade and Value1 s_strSet_Null. Source CASCADE
                    // with a target rule that is neither gives src "2", and equal rules add no
                    // attribute. A source rule other than CASCADE or SET NULL writes no OnDelete
                    // element, whatever the target holds.
                    if (src.DeleteRule.Equals(
                        s_strCascade,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        XmlElement curElem = doc.CreateElement(s_strOnDelete);
                        curElem.InnerText = s_strCascade;

                        if (tgt.DeleteRule.Equals(
                            s_strSetNull,
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            curElem.SetAttribute(s_strValue1, s_strSet_Null);
                        }
                        else if (!tgt.DeleteRule.Equals(
                            s_strCascade,
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            curElem.SetAttribute(s_strSrc, "2");
                        }

                        reference.AppendChild(curElem);
                    }
                    else if (src.DeleteRule.Equals(
                        s_strSetNull,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        XmlElement curElem = doc.CreateElement(s_strOnDelete);
                        curElem.InnerText = s_strSet_Null;

                        if (tgt.DeleteRule.Equals(
                            s_strCascade,
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            curElem.SetAttribute(s_strValue1, s_strCascade);
                        }
                        else if (!tgt.DeleteRule.Equals(
                            s_strSetNull,
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            curElem.SetAttribute(s_strSrc, "2");
                        }

                        reference.AppendChild(curElem);
                    }

                    fKeyCnstListItem.AppendChild(reference);
                }

                fKeyCnstList.AppendChild(fKeyCnstListItem);
            }

            return fKeyCnstList;
        }

        /// <summary>
        /// Object-path foreign key list. Keys without referenced-constraint data, or failing the
        /// ConstraintNameToProcess filter, are skipped, and only user-named keys are emitted. Each
        /// item holds Name, the shared properties and References, which has an optional Schema, the
        /// referenced table name, its column list and an optional OnDelete. The list element is
        /// created up front and returned as null when no item was appended.
        /// </summary>
        private XmlElement
            GetXMLNodeForForeignKey(
            IEnumerator<OracleScForeignKeyConstraint> fKeyEnumerator,
            XmlDocument doc,
            string schemaName,
            bool appendSchemaName)
        {
            XmlElement fKeyCnstList = null;

            XmlElement fKeyCnstListItem;

            bool bChRedefinition = false;

            if (fKeyCnstList == null)
            {
                fKeyCnstList = doc.CreateElement(s_strForeigneKeyConstraintList);
            }

            while (fKeyEnumerator.MoveNext())
            {
                OracleScForeignKeyConstraint iForeignKey =
                    fKeyEnumerator.Current;

                OracleScForeignKeyReferencedConstraint referPK =
                    iForeignKey.ForeignKeyReferencedConstraint == null ?
                    null : iForeignKey.ForeignKeyReferencedConstraint.TypedData;

                if (referPK == null)
                {
                    continue;
                }

                if ((false == String.IsNullOrEmpty(ConstraintNameToProcess)) &&
                    (false == iForeignKey.ConstraintName.Equals(
                        ConstraintNameToProcess)))
                {
                    continue;
                }

                if ((false == String.IsNullOrEmpty(ConstraintNameToProcess)) &&
                    (false == iForeignKey.ConstraintName.Equals(
                        ConstraintNameToProcess)))
                {
                    continue;
                }

                fKeyCnstListItem =
                    doc.CreateElement(s_strForeigneKeyConstraintListItem);

                if (UpdateScriptOperationType.Create ==
                    CurrentUpdateScriptOperation)
                {
                    bChRedefinition = true;
                    fKeyCnstListItem.SetAttribute(s_strSrc, "2");
                }
                else if (UpdateScriptOperationType.Drop ==
                        this.CurrentUpdateScriptOperation)
                {
                    fKeyCnstListItem.SetAttribute(s_strSrc, "1");
                }

                // Keys that are not user-named produce no item at all, which is why the list can
                // end up empty.
                if ((false == String.IsNullOrEmpty(
                        iForeignKey.ConstraintName)) &&
                    (iForeignKey.Generated.Equals(s_strUserSpaceName)))
                {
                    XmlElement curElem = doc.CreateElement(s_strName);
                    curElem.InnerText = iForeignKey.ConstraintName;
                    fKeyCnstListItem.AppendChild(curElem);
                    AddCommonConstraintProps(
                        doc,
                        fKeyCnstListItem,
                        iForeignKey,
                        bChRedefinition);

                    XmlElement reference = doc.CreateElement(s_strReferences);

                    // Schema is written when the referenced owner, trimmed and compared ignoring
                    // case, differs from the table's schema, or whenever appendSchemaName is set.
                    // Example: a key in HR referencing HR.DEPT gets no Schema element unless
                    // appendSchemaName is true, while one referencing another owner always gets
                    // it. The text written is the untrimmed owner.
                    if ((false == referPK.Owner.Trim().Equals(
                                    schemaName,
                                    StringComparison.InvariantCultureIgnoreCase)) ||
                        true == appendSchemaName)
                    {
                        curElem = doc.CreateElement(s_strSchema);
                        curElem.InnerText = referPK.Owner;
                        reference.AppendChild(curElem);
                    }

                    curElem = doc.CreateElement(s_strName);
                    curElem.InnerText = referPK.TableName;
                    reference.AppendChild(curElem);

                    if (referPK.Columns != null &&
                        referPK.Columns.TypedCollectionData != null)
                    {
                        IEnumerator<OracleScConstraintColumn> pkCols =
                            referPK.Columns.TypedCollectionData.GetEnumerator();

                        XmlElement cols = null;

                        cols = GetColumnsDomForConstraints(pkCols, doc);

                        if (cols != null)
                        {
                            reference.AppendChild(cols);
                        }
                    }

                    // Same delete-rule mapping as the diff path: CASCADE writes s_strCascade, SET
                    // NULL writes s_strSet_Null, and any other rule writes nothing.
                    if (iForeignKey.DeleteRule.Equals(
                        s_strCascade,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        XmlElement elem = doc.CreateElement(s_strOnDelete);
                        elem.InnerText = s_strCascade;
                        reference.AppendChild(elem);
                    }
                    else if (iForeignKey.DeleteRule.Equals(
                        s_strSetNull,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        XmlElement elem = doc.CreateElement(s_strOnDelete);
                        elem.InnerText = s_strSet_Null;
                        reference.AppendChild(elem);
                    }

                    fKeyCnstListItem.AppendChild(reference);

                    fKeyCnstList.AppendChild(fKeyCnstListItem);
                }
            }

            if (fKeyCnstList != null)
            {
                if (fKeyCnstList.HasChildNodes == false)
                {
                    return null;
                }

                return fKeyCnstList;
            }

            return null;
        }

        /// <summary>
        /// Builds the XML from a table difference. Source and target are resolved by diffDirection,
        /// and schema names and not-null column lists are taken from each side. The outer table
        /// elements are built from the source name, and each qualifying child goes to
        /// AddConstraintsToXMLDocumentFromDiff. Returns false when diffObj has no children, or when
        /// a primary key change on an index-organized source table needs drop-and-create; in both
        /// cases XML is not reloaded. Returns true after loading the built document.
        /// </summary>
        public override bool LoadFromDiff(
            OracleScBaseDifference diffObj,
            OracleScComparisonDirectionDisplay diffDirection,
            List<SchemaCompareObjectTypes> excludeObjects,
            bool appendSchemaName)
        {
            var source =
                OracleScSqlGeneratorUtils.GetSource(diffObj, diffDirection);

            var target =
                OracleScSqlGeneratorUtils.GetTarget(diffObj, diffDirection);

            string srcSchemaName =
                OracleScSqlGeneratorUtils.GetSchemaName(source);

            string tgtSchemaName =
                OracleScSqlGeneratorUtils.GetSchemaName(target);

            bool bIofTable = false;

            if (null == diffObj.Children || diffObj.Children.Count < 1)
            {
                return false;
            }

            Dictionary<string,
                        Dictionary<string, Dictionary<string, string>>>
                srcCollectionProp =
                    GetCollectionProperties(source);

            Dictionary<string,
                        Dictionary<string, Dictionary<string, string>>>
                tgtCollectionProp =
                    GetCollectionProperties(target);

            GetValueProperties(
                source, OracleScPropertyDescriptorFlags.Comparable);

            // Each side's not-null list comes from its own columns collection. A side without a
            // columns entry gets null, which turns off NOT NULL check skipping for that side.
            List<string> srcNotNullCols =
                srcCollectionProp.ContainsKey(s_strColumns) ?
                    GetNotNullColumns(srcCollectionProp[s_strColumns]) : null;

            List<string> tgtNotNullCols =
                tgtCollectionProp.ContainsKey(s_strColumns) ?
                    GetNotNullColumns(tgtCollectionProp[s_strColumns]) : null;

            XmlDocument doc = new XmlDocument();
            // When appendSchemaName is set, the Schema element carries the source schema as text
            // and the target schema in Value1.
            XmlNode curNode =
                BuildOuterDom(
                    doc,
                    source.Name,
                    srcSchemaName,
                    tgtSchemaName,
                    appendSchemaName);

            foreach (OracleScBaseDifference o in diffObj.Children)
            {
                // Only aggregate children that differ and whose property descriptor is named
                // s_StrConstraints, ignoring case, are processed; identical children and other
                // properties contribute nothing.
                if (o.ObjectDifferenceType !=
                    OracleScObjectDifferenceType.Aggregate ||
                    o.Type != OracleScDifferenceType.Different ||
                    !o.PropertyDescriptor.Name.Equals(
                        s_StrConstraints,
                        StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                // The index-organized flag comes from the source table only, and source must be an
                // OracleScTable for the cast here.
                AddConstraintsToXMLDocumentFromDiff(
                    doc,
                    curNode,
                    o,
                    srcNotNullCols,
                    tgtNotNullCols,
                    diffDirection,
                    (string.Equals(
                            (source as OracleScTable).IndexOrganized,
                            "Y",
                            StringComparison.InvariantCultureIgnoreCase)),
                    out bIofTable);

                // Returning false leaves XML as it was, and the partly built document is
                // discarded.
                if (bIofTable)
                {
                    return false;
                }
            }

            XML.LoadXml(doc.OuterXml);

            return true;
        }

        #region Protected Helper Methods

        /// <summary>
        /// builds xml nodes for table ALTER or create IOT(different name & schema).
        /// </summary>
        /// <param name="doc">XmlDocment</param>
        /// <param name="tableName">table name</param>
        /// <param name="sourceSchemaName">source schema of table</param>
        /// <param name="targetSchemaName">target schema of table</param>
        /// <param name="appendSchemaName">whether should output schema</param>
        /// <returns>XmlNode of createTable</returns>
        private XmlNode
            BuildOuterDom(
                XmlDocument doc,
                string      tableName,
                string      sourceSchemaName,
                string      targetSchemaName,
                bool        appendSchemaName)
        {
            // Produces the root table element with Name, an optional Schema and then the
            // relational-table element. Constraint lists are later appended to that last element,
            // which is what the method returns. The root comes from the inherited
            // BuildRootElement.
            XmlElement curNode = BuildRootElement(doc, s_strTable);

            XmlElement tableNameElem = doc.CreateElement(s_strName);
            tableNameElem.InnerText = tableName;

            curNode.AppendChild(tableNameElem);

            if (appendSchemaName == true)
            {
                tableNameElem = doc.CreateElement(s_strSchema);
                tableNameElem.InnerText = sourceSchemaName;

                // Object-path callers pass null here, so only diff output carries the target
                // schema in Value1.
                if (targetSchemaName != null)
                {
                    tableNameElem.SetAttribute(s_strValue1, targetSchemaName);
                }

                curNode.AppendChild(tableNameElem);
            }

            XmlElement relationStrElem = doc.CreateElement(s_strRelationalTable);
            curNode.AppendChild(relationStrElem);

            return relationStrElem;
        }

        #endregion

        #region Public Helper Methods

        /// <summary>
        /// Maps a property name, upper-cased first, to the XML element name used for it.
        /// s_strDataLength, COLUMNID, s_strDataSpaceType, s_strDataPrecision and s_strDataScale are
        /// renamed to their element names, and any other name is delegated to the base
        /// implementation.
        /// </summary>
        public override string
            GetSXMLNodeName(string schemaCompareNodeName, string value)
        {
            string ret = String.Empty;

            switch (schemaCompareNodeName.ToUpper())
            {
                case s_strDataLength:
                    {
                        ret = s_strLength;
                        break;
                    }
                case "COLUMNID":
                    {
                        ret = s_strCol_Id;
                        break;
                    }
                case s_strDataSpaceType:
                    {
                        ret = s_strDataType;
                        break;
                    }
                case s_strDataPrecision:
                    {
                        ret = s_strPrecision;
                        break;
                    }
                case s_strDataScale:
                    {
                        ret = s_strScale;
                        break;
                    }
                // For s_strNullable the value decides. A value starting with N in any case maps to
                // s_strNot_Null; anything else, including null, maps to an empty string. Example:
                // "N" gives s_strNot_Null and "Y" gives an empty string.
                case s_strNullable:
                    {
                        ret = String.Empty;

                        if (value != null &&
                            value.ToUpper().StartsWith("N"))
                        {
                            ret = s_strNot_Null;
                        }

                        break;
                    }
                default:
                    {
                        ret = base.GetSXMLNodeName(schemaCompareNodeName, value);

                        break;
                    }
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Appends the properties shared by every constraint kind on the object path and by
        /// one-sided diff entries. Order: the column list; disable when Status is set and not
        /// s_strEnabled; then deferrable, initially deferred and novalidate when the matching
        /// values are set. All comparisons ignore case. bAddSrcAttribute adds src "2" only to the
        /// deferrable and initially-deferred elements; disable and novalidate never carry it here.
        /// </summary>
        private void
            AddCommonConstraintProps(
            XmlDocument doc,
            XmlElement curConstElem,
            OracleScConstraint constraint,
            bool bAddSrcAttribute)
        {
            XmlElement curElem = null;
            var consCols = constraint.Columns;
            if ((null != consCols) && (null != consCols.TypedCollectionData))
            {
                IEnumerator<OracleScConstraintColumn> pkCols =
                    consCols.TypedCollectionData.GetEnumerator();

                XmlElement cols = null;

                cols = GetColumnsDomForConstraints(pkCols, doc);

                if (cols != null)
                {
                    curConstElem.AppendChild(cols);
                }
            }

            if ((false == String.IsNullOrEmpty(constraint.Status)) &&
                (!constraint.Status.Equals(
                    s_strEnabled,
                    StringComparison.InvariantCultureIgnoreCase)))
            {
                curElem = doc.CreateElement(s_strDisable);
                curConstElem.AppendChild(curElem);
            }

            if ((false == String.IsNullOrEmpty(constraint.Deferrable)) &&
                (constraint.Deferrable.Equals(
                    s_strDeferrable,
                    StringComparison.InvariantCultureIgnoreCase)))
            {
                curElem = doc.CreateElement(s_strDeferrable);

                if (bAddSrcAttribute)
                {
                    curElem.SetAttribute(s_strSrc, "2");
                }

                curConstElem.AppendChild(curElem);
            }

            if ((false == String.IsNullOrEmpty(constraint.Deferred)) &&
                (constraint.Deferred.Equals(
                    s_strDeferred,
                    StringComparison.InvariantCultureIgnoreCase)))
            {
                curElem = doc.CreateElement(s_strInitiallyDeferred);

                if (bAddSrcAttribute)
                {
                    curElem.SetAttribute(s_strSrc, "2");
                }

                curConstElem.AppendChild(curElem);
            }

            if ((false == String.IsNullOrEmpty(constraint.Validated)) &&
                (constraint.Validated.Equals(
                    s_strNotValidated,
                    StringComparison.InvariantCultureIgnoreCase)))
            {
                curElem = doc.CreateElement(s_strNovalidate);

                curConstElem.AppendChild(curElem);
            }
        }

        /// <summary>
        /// Diff counterpart of AddCommonConstraintProps for constraints present on both sides. Only
        /// the source's Deferrable, Deferred, Status and Validated values produce elements, each
        /// marked src "2". The target affects only the Name's Value1 and the column pairs. Unlike
        /// AddCommonConstraintProps, deferrable and initially deferred come before disable.
        /// colsDifs set to false leaves out the column list.
        /// </summary>
        private void
            AddCommonConstraintPropsFromDiffObj(
                XmlDocument doc,
                XmlElement curConstElem,
                OracleScConstraint srcKey,
                OracleScConstraint tgtKey,
                bool colsDifs = true)
        {
            XmlElement curElem = null;

            // An empty Generated also counts as user-named here. A name already written by the
            // caller is kept as the only name element.
            if ((null == curConstElem[s_strName]) &&
                (false == String.IsNullOrEmpty(srcKey.ConstraintName)) &&
                (String.IsNullOrEmpty(srcKey.Generated) ||
                  (srcKey.Generated.Equals(s_strUserSpaceName))))
            {
                curElem = doc.CreateElement(s_strName);
                curElem.InnerText = srcKey.ConstraintName;

                if ((false == String.IsNullOrEmpty(tgtKey.ConstraintName)) &&
                    (string.IsNullOrEmpty(tgtKey.Generated) ||
                        tgtKey.Generated.Equals(s_strUserSpaceName)))
                {
                    curElem.SetAttribute(
                        s_strValue1,
                        tgtKey.ConstraintName);
                }

                curConstElem.AppendChild(curElem);
            }

            // Columns are paired only when both sides have column data; if either side lacks it,
            // the item has no column list.
            if (colsDifs == true &&
                srcKey.Columns != null &&
                tgtKey.Columns != null &&
                srcKey.Columns.TypedCollectionData != null &&
                tgtKey.Columns.TypedCollectionData != null)
            {
                IEnumerator<OracleScConstraintColumn> colss =
                    srcKey.Columns.TypedCollectionData.GetEnumerator();

                IEnumerator<OracleScConstraintColumn> colst =
                    tgtKey.Columns.TypedCollectionData.GetEnumerator();

                XmlElement cols = null;

                cols = GetColumnsDomForConstraintsFromDiffObj(
                    colss, colst, doc);

                if (cols != null)
                {
                    curConstElem.AppendChild(cols);
                }
            }


            // Each source value is checked without looking at the target, so a property both sides
            // share is still written and marked src "2".
            if ((false == String.IsNullOrEmpty(srcKey.Deferrable)) &&
                (srcKey.Deferrable.Equals(
                    s_strDeferrable,
                    StringComparison.InvariantCultureIgnoreCase)))
            {
                curElem = doc.CreateElement(s_strDeferrable);
                curElem.SetAttribute(s_strSrc, "2");
                curConstElem.AppendChild(curElem);
            }

            if ((false == String.IsNullOrEmpty(srcKey.Deferred)) &&
                (srcKey.Deferred.Equals(
                    s_strDeferred,
                    StringComparison.InvariantCultureIgnoreCase)))
            {
                curElem = doc.CreateElement(s_strInitiallyDeferred);
                curElem.SetAttribute(s_strSrc, "2");
                curConstElem.AppendChild(curElem);
            }

            if ((false == String.IsNullOrEmpty(srcKey.Status)) &&
                (!srcKey.Status.Equals(
                    s_strEnabled,
                    StringComparison.InvariantCultureIgnoreCase)))
            {
                curElem = doc.CreateElement(s_strDisable);
                curElem.SetAttribute(s_strSrc, "2");
                curConstElem.AppendChild(curElem);
            }

            if ((false == String.IsNullOrEmpty(srcKey.Validated)) &&
                (srcKey.Validated.Equals(
                    s_strNotValidated,
                    StringComparison.InvariantCultureIgnoreCase)))
            {
                curElem = doc.CreateElement(s_strNovalidate);
                curElem.SetAttribute(s_strSrc, "2");
                curConstElem.AppendChild(curElem);
            }
        }
    }
}
