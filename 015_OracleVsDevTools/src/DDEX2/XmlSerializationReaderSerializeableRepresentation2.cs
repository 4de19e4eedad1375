/*
 * Reads an XML document into a tree of connection-persistence objects. The root holds a list of
 * connections. Each connection carries a connection string, a block of connection-data properties
 * (with a schema list and a set of node-visibility flags) and a list of category filters built
 * from conditions. Read11_Item is the entry point, and each ReadN method reads one element type
 * and calls the next method down for nested elements. All the methods share the base class's
 * Reader position and the atomized names that InitIDs stores in the idN_ fields, so InitIDs must
 * run before any read. Unexpected attributes and elements go to the base class's unknown-node
 * handling, while bad enum text, bad numbers or booleans, or a wrong xsi:type throw.
 */
namespace Oracle.VsDevTools.DDEX2 {
    using System;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Derives from XmlSerializationReader, whose Reader, NameTable access, ReadNull, GetXsiType,
    /// UnknownNode, EnsureArrayIndex, ShrinkArray and CheckReaderCount helpers every ReadN method
    /// here relies on.
    /// </summary>
    public class XmlSerializationReaderSerializeableRepresentation2 : System.Xml.Serialization.XmlSerializationReader {
        
        /// <summary>
        /// Each idN_ field holds a name string that InitIDs adds to the reader's NameTable. The
        /// fields stay null until InitIDs has run, and until then no element or attribute
        /// comparison below can match.
        /// </summary>
        private string id6_ConnectionData;
        
        private string id15_Property;
        
        /// <summary>
        /// id2_Item is the namespace that every element, attribute and xsi:type comparison in this
        /// class checks, alongside the local name.
        /// </summary>
        private string id2_Item;
        
        private string id29_ViewsVisible;
        
        private string id9_OracleCategoryFilter;
        
        private string id8_Filter;
        
        /// <summary>
        /// id1_Item is both the root element's local name checked by Read11_Item and the only
        /// xsi:type name that Read10_SerializeableRepresentation accepts.
        /// </summary>
        private string id1_Item;
        
        private string id28_TablesVisible;
        
        private string id38_AssembliesVisible;
        
        private string id43_AWRSnapshotsVisible;
        
        private string id40_UsersVisible;
        
        private string id12_CombineMode;
        
        private string id7_Filters;
        
        private string id20_IntegratedSecurity;
        
        private string id5_ConnectionString;
        
        private string id32_PackagesVisible;
        
        private string id11_Condition;
        
        private string id4_OracleConnectionPersistentData;
        
        private string id16_Operator;
        
        private string id33_SynonymsVisible;
        
        private string id22_ConnectionDisplayName;
        
        private string id30_ProceduresVisible;
        
        private string id3_Connection;
        
        private string id23_DisplayedSchemas;
        
        private string id19_DebugOrder;
        
        private string id26_DisplayPublicSynonyms;
        
        private string id13_Disabled;
        
        private string id25_VisibileCollections;
        
        private string id14_OracleCategoryFilterCondition;
        
        private string id36_AQVisible;
        
        private string id18_OracleConnectionDataProperties;
        
        private string id31_FunctionsVisible;
        
        private string id21_ConnectionName;
        
        private string id35_XMLDatabaseVisible;
        
        private string id10_Category;

        private string id17_Value;

        private string id27_Item;

        private string id39_UserDataTypesVisible;

        private string id24_DS;

        private string id41_RolesVisible;

        private string id37_JavaClassesVisible;

        private string id42_ADDMTasksVisible;

        private string id34_SequencesVisible;
        
        /// <summary>
        /// Entry point that returns the root object as object, or null when the reader is not
        /// positioned on an element. The caller casts the result to the root representation type.
        /// </summary>
        public object Read11_Item() {
            object o = null;
            // MoveToContent skips whitespace, comments and the XML declaration, so the element
            // check below sees the first real node.
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                // Both the local name and the namespace must match the stored root name. A root
                // element with any other name is rejected rather than skipped.
                if (((Reader.LocalName == this.id1_Item) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    o = this.Read10_SerializeableRepresentation(true, true);
                }
                else {
                    // A wrong root element is fatal: the base class builds the exception, and it
                    // is thrown here.
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                // Any non-element node, such as end of input, is handed to unknown-node handling
                // instead. o stays null, so the caller receives null rather than an exception.
                this.UnknownNode(null, @":OracleProviderConnectionPersistentData");
            }
            return ((object)(o));
        }
        
        /// <summary>
        /// Reads the root element into a representation whose only content is an array of
        /// Connection entries. Read11_Item calls it with isNullable and checkType both true, so
        /// xsi:nil and xsi:type on the root are honoured.
        /// </summary>
        private OracleProviderConnectionPersistentData.SerializeableRepresentation Read10_SerializeableRepresentation(bool isNullable, bool checkType) {
            // The xsi:type attribute is read only when checkType is set. When checkType is false,
            // no type check happens below.
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) {
                // ReadNull looks for xsi:nil="true". It runs before the type check, but the null
                // return waits until after it.
                isNull = this.ReadNull();
            }
            // A missing xsi:type passes the check. A present one must match both the expected name
            // and the namespace, or the read stops with an unknown-type exception.
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id1_Item) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            // Because this test comes after the type check, a nil root that carries a wrong
            // xsi:type still throws instead of returning null.
            if (isNull) {
                return null;
            }
            OracleProviderConnectionPersistentData.SerializeableRepresentation o = new OracleProviderConnectionPersistentData.SerializeableRepresentation();
            // a_0_0 is a growable buffer and a_0_0_i is the count of filled slots. The buffer can
            // be longer than the count until ShrinkArray trims it.
            OracleConnectionPersistentData.SerializeableRepresentation[] a_0_0 = null;
            int a_0_0_i = 0;
            // The root defines no attributes. Namespace declarations are passed over silently, and
            // every other attribute is reported as unknown.
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(o);
                }
            }
            // MoveToElement returns the reader from the last attribute to the element itself,
            // which IsEmptyElement and ReadStartElement need.
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                // A self-closing root has no Connection children. With the nullable flag true,
                // ShrinkArray gives back null for the never-allocated buffer, so
                // m_vPackageConnectionFilters ends up null rather than an empty array.
                o.m_vPackageConnectionFilters = ((OracleConnectionPersistentData.SerializeableRepresentation[])(this.ShrinkArray(a_0_0, a_0_0_i, typeof(OracleConnectionPersistentData.SerializeableRepresentation), true)));
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations0 = 0;
            // The snapshot of ReaderCount, together with whileIterations0, lets CheckReaderCount
            // at the bottom of the loop detect a loop that has stopped consuming input.
            int readerCount0 = base.ReaderCount;
            // The loop ends at the root's end tag, or at end of input if the document is
            // truncated.
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((Reader.LocalName == this.id3_Connection) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // EnsureArrayIndex returns the same buffer while index a_0_0_i fits and a
                        // larger copy when it does not, so the assignment back to a_0_0 is
                        // required before the store.
                        a_0_0 = ((OracleConnectionPersistentData.SerializeableRepresentation[])(this.EnsureArrayIndex(a_0_0, a_0_0_i, typeof(OracleConnectionPersistentData.SerializeableRepresentation))));
                        // Connection entries are read with isNullable false, so xsi:nil on a
                        // Connection is not turned into a null array entry.
                        a_0_0[a_0_0_i++] = this.Read9_SerializeableRepresentation(false, true);
                    }
                    else {
                        // Any child other than Connection, and any non-element content such as
                        // text, is reported with the expected name and skipped.
                        this.UnknownNode(o, @":Connection");
                    }
                }
                else {
                    this.UnknownNode(o, @":Connection");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations0, ref readerCount0);
            }
            // Trims the buffer to the number of connections read. For example, three Connection
            // elements give an array of length 3; none gives null because the nullable flag is
            // true.
            o.m_vPackageConnectionFilters = ((OracleConnectionPersistentData.SerializeableRepresentation[])(this.ShrinkArray(a_0_0, a_0_0_i, typeof(OracleConnectionPersistentData.SerializeableRepresentation), true)));
            // ReadEndElement consumes the root's end tag, leaving the reader after the root
            // element.
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one Connection element into its representation: the ConnectionString attribute,
        /// one ConnectionData child and a Filters list. Read10 calls it with isNullable false, so
        /// ReadNull is skipped.
        /// </summary>
        private OracleConnectionPersistentData.SerializeableRepresentation Read9_SerializeableRepresentation(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id4_OracleConnectionPersistentData) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            OracleConnectionPersistentData.SerializeableRepresentation o = new OracleConnectionPersistentData.SerializeableRepresentation();
            // Flags for members already read: slot 0 is the ConnectionString attribute and slot 1
            // is ConnectionData. A second ConnectionData fails the flag test and is reported as
            // unknown instead of overwriting the first.
            bool[] paramsRead0 = new bool[3];
            while (Reader.MoveToNextAttribute()) {
                if (((!paramsRead0[0] 
                            && (Reader.LocalName == this.id5_ConnectionString)) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    // The attribute text is stored as-is, with no trimming or validation.
                    o.m_vConnectionString = Reader.Value;
                    paramsRead0[0] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(o, @":ConnectionString");
                }
            }
            Reader.MoveToElement();
            // A self-closing Connection keeps its connection-data properties and filters at
            // whatever values the constructor gives them.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations1 = 0;
            int readerCount1 = base.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead0[1] 
                                && (Reader.LocalName == this.id6_ConnectionData)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // The connection data is read non-nullable and type-checked against the
                        // name stored in id18_OracleConnectionDataProperties.
                        o.m_vConnectionDataProperties = this.Read4_OracleConnectionDataProperties(false, true);
                        paramsRead0[1] = true;
                    }
                    else if (((Reader.LocalName == this.id7_Filters) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // An xsi:nil Filters element leaves m_vFilters untouched rather than
                        // setting it to null.
                        if (!ReadNull()) {
                            OracleCategoryFilter.SerializeableRepresentation[] a_0_0 = null;
                            int a_0_0_i = 0;
                            // A self-closing Filters element skips the loop and leaves the buffer
                            // null. ShrinkArray below then produces an empty array.
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations2 = 0;
                                int readerCount2 = base.ReaderCount;
                                while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                            && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        if (((Reader.LocalName == this.id8_Filter) 
                                                    && (Reader.NamespaceURI == this.id2_Item))) {
                                            a_0_0 = ((OracleCategoryFilter.SerializeableRepresentation[])(this.EnsureArrayIndex(a_0_0, a_0_0_i, typeof(OracleCategoryFilter.SerializeableRepresentation))));
                                            // Filter items are read as nullable, so a Filter with
                                            // xsi:nil="true" becomes a null entry that still
                                            // counts toward the array length.
                                            a_0_0[a_0_0_i++] = this.Read8_SerializeableRepresentation(true, true);
                                        }
                                        else {
                                            // Unknown children inside Filters are reported with a
                                            // null owner object, because they belong to the list
                                            // wrapper rather than to the connection.
                                            this.UnknownNode(null, @":Filter");
                                        }
                                    }
                                    else {
                                        this.UnknownNode(null, @":Filter");
                                    }
                                    Reader.MoveToContent();
                                    this.CheckReaderCount(ref whileIterations2, ref readerCount2);
                                }
                                ReadEndElement();
                            }
                            // The false nullable flag makes ShrinkArray return an empty array when
                            // nothing was read. For example, one real Filter plus one nil Filter
                            // gives a length-2 array whose second slot is null.
                            o.m_vFilters = ((OracleCategoryFilter.SerializeableRepresentation[])(this.ShrinkArray(a_0_0, a_0_0_i, typeof(OracleCategoryFilter.SerializeableRepresentation), false)));
                        }
                    }
                    else {
                        // Children other than ConnectionData and Filters, including a repeated
                        // ConnectionData, are reported with both expected names and skipped.
                        this.UnknownNode(o, @":ConnectionData, :Filters");
                    }
                }
                else {
                    this.UnknownNode(o, @":ConnectionData, :Filters");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations1, ref readerCount1);
            }
            // Consumes the Connection end tag so the loop in Read10 resumes at the next sibling.
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one Filter element: a Category attribute, any number of Condition children, and at
        /// most one each of CombineMode and Disabled. Called with isNullable true, so a nil Filter
        /// returns null.
        /// </summary>
        private OracleCategoryFilter.SerializeableRepresentation Read8_SerializeableRepresentation(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id9_OracleCategoryFilter) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            OracleCategoryFilter.SerializeableRepresentation o = new OracleCategoryFilter.SerializeableRepresentation();
            OracleCategoryFilterCondition.SerializeableRepresentation[] a_0_0 = null;
            int a_0_0_i = 0;
            // Slot 0 is Category, slot 2 is CombineMode and slot 3 is Disabled. Conditions are
            // repeatable and have no flag.
            bool[] paramsRead1 = new bool[4];
            while (Reader.MoveToNextAttribute()) {
                if (((!paramsRead1[0] 
                            && (Reader.LocalName == this.id10_Category)) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    // Read5 maps the attribute text to the category enum and throws on any
                    // unlisted text, which aborts the whole read.
                    o.m_vCategoryType = this.Read5_OracleFilterCategoryType(Reader.Value);
                    paramsRead1[0] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(o, @":Category");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                // A self-closing Filter gives m_vConditions as null, because the buffer was never
                // allocated and the nullable flag is true.
                o.m_vConditions = ((OracleCategoryFilterCondition.SerializeableRepresentation[])(this.ShrinkArray(a_0_0, a_0_0_i, typeof(OracleCategoryFilterCondition.SerializeableRepresentation), true)));
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations3 = 0;
            int readerCount3 = base.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((Reader.LocalName == this.id11_Condition) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        a_0_0 = ((OracleCategoryFilterCondition.SerializeableRepresentation[])(this.EnsureArrayIndex(a_0_0, a_0_0_i, typeof(OracleCategoryFilterCondition.SerializeableRepresentation))));
                        // Each Condition is read non-nullable and appended in document order.
                        a_0_0[a_0_0_i++] = this.Read6_SerializeableRepresentation(false, true);
                    }
                    else if (((!paramsRead1[2] 
                                && (Reader.LocalName == this.id12_CombineMode)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // ReadElementString returns the element's text and advances past it. Read7
                        // then maps "All" or "Any" and throws on anything else.
                        o.m_vCombineConditionsMode = this.Read7_Item(Reader.ReadElementString());
                        paramsRead1[2] = true;
                    }
                    else if (((!paramsRead1[3] 
                                && (Reader.LocalName == this.id13_Disabled)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // XmlConvert.ToBoolean accepts "true", "false", "1" and "0", with
                        // surrounding whitespace allowed. Any other text throws FormatException.
                        o.m_vDisabled = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead1[3] = true;
                    }
                    else {
                        // Unknown children, and repeats of CombineMode or Disabled, are reported
                        // with the three expected names and skipped.
                        this.UnknownNode(o, @":Condition, :CombineMode, :Disabled");
                    }
                }
                else {
                    this.UnknownNode(o, @":Condition, :CombineMode, :Disabled");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations3, ref readerCount3);
            }
            // Trims the Condition buffer. For example, two Condition elements give a length-2
            // array, and none gives null.
            o.m_vConditions = ((OracleCategoryFilterCondition.SerializeableRepresentation[])(this.ShrinkArray(a_0_0, a_0_0_i, typeof(OracleCategoryFilterCondition.SerializeableRepresentation), true)));
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Maps CombineMode text with an exact, case-sensitive match. "any" or an empty string
        /// falls to the default branch and throws.
        /// </summary>
        private OracleCategoryFilterConditionsMatchMode Read7_Item(string s) {
            switch (((string)(s))) {
                case @"All":
                    return OracleCategoryFilterConditionsMatchMode.All;
                case @"Any":
                    return OracleCategoryFilterConditionsMatchMode.Any;
                default:
                    throw this.CreateUnknownConstantException(((string)(s)), typeof(OracleCategoryFilterConditionsMatchMode));
            }
        }
        
        /// <summary>
        /// Reads one Condition element: Property and Operator attributes plus an optional Value
        /// child. Called non-nullable from Read8.
        /// </summary>
        private OracleCategoryFilterCondition.SerializeableRepresentation Read6_SerializeableRepresentation(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id14_OracleCategoryFilterCondition) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            OracleCategoryFilterCondition.SerializeableRepresentation o = new OracleCategoryFilterCondition.SerializeableRepresentation();
            // Slot 0 is Property, slot 1 is Operator and slot 2 is the Value child. Only the first
            // Value is taken; later ones are reported as unknown.
            bool[] paramsRead2 = new bool[3];
            while (Reader.MoveToNextAttribute()) {
                if (((!paramsRead2[0] 
                            && (Reader.LocalName == this.id15_Property)) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    o.m_vPropertyName = Reader.Value;
                    paramsRead2[0] = true;
                }
                else if (((!paramsRead2[1] 
                            && (Reader.LocalName == this.id16_Operator)) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    // Operator is stored as an Int32. For example, "3" gives 3. Non-numeric text
                    // throws FormatException, and a value beyond the Int32 range throws
                    // OverflowException.
                    o.m_vConditionType = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead2[1] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(o, @":Property, :Operator");
                }
            }
            Reader.MoveToElement();
            // A self-closing Condition carries only its attributes; m_vConditionValue keeps its
            // constructor value.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations4 = 0;
            int readerCount4 = base.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead2[2] 
                                && (Reader.LocalName == this.id17_Value)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // Value is plain element text; an empty Value element yields an empty
                        // string.
                        o.m_vConditionValue = Reader.ReadElementString();
                        paramsRead2[2] = true;
                    }
                    else {
                        this.UnknownNode(o, @":Value");
                    }
                }
                else {
                    this.UnknownNode(o, @":Value");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations4, ref readerCount4);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Maps the Category attribute text, case-sensitively, to the enum member of the same name.
        /// Any other text, including different casing, throws an unknown-constant exception.
        /// </summary>
        private OracleFilterCategoryType Read5_OracleFilterCategoryType(string s) {
            switch (((string)(s))) {
                case @"Undefined":
                    return OracleFilterCategoryType.Undefined;
                case @"Connection":
                    return OracleFilterCategoryType.Connection;
                case @"Tables":
                    return OracleFilterCategoryType.Tables;
                case @"Views":
                    return OracleFilterCategoryType.Views;
                case @"Procedures":
                    return OracleFilterCategoryType.Procedures;
                case @"Functions":
                    return OracleFilterCategoryType.Functions;
                case @"Packages":
                    return OracleFilterCategoryType.Packages;
                case @"Synonyms":
                    return OracleFilterCategoryType.Synonyms;
                case @"Sequences":
                    return OracleFilterCategoryType.Sequences;
                case @"UDTs":
                    return OracleFilterCategoryType.UDTs;
                case @"JavaClasses":
                    return OracleFilterCategoryType.JavaClasses;
                case @"Assemblies":
                    return OracleFilterCategoryType.Assemblies;
                case @"XMLSchemas":
                    return OracleFilterCategoryType.XMLSchemas;
                case @"Roles":
                    return OracleFilterCategoryType.Roles;
                case @"Users":
                    return OracleFilterCategoryType.Users;
                case @"Queues":
                    return OracleFilterCategoryType.Queues;
                case @"QueueTables":
                    return OracleFilterCategoryType.QueueTables;
                case @"ADDMTasks":
                    return OracleFilterCategoryType.ADDMTasks;
                case @"AWRSnapshots":
                    return OracleFilterCategoryType.AWRSnapshots;
                default:
                    throw this.CreateUnknownConstantException(((string)(s)), typeof(OracleFilterCategoryType));
            }
        }
        
        /// <summary>
        /// Reads the ConnectionData element into an OracleConnectionDataProperties instance through
        /// its public properties. Called from Read9 with isNullable false and checkType true.
        /// </summary>
        private OracleConnectionDataProperties Read4_OracleConnectionDataProperties(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id18_OracleConnectionDataProperties) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            OracleConnectionDataProperties o = new OracleConnectionDataProperties();
            // One slot per child element in declaration order. Slot 4, for DisplayedSchemas, is
            // never set, so that element is not limited to one occurrence.
            bool[] paramsRead3 = new bool[7];
            while (Reader.MoveToNextAttribute()) {
                // ConnectionData defines no attributes; anything other than a namespace
                // declaration is reported as unknown.
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(o);
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                // A self-closing ConnectionData returns an instance whose properties all hold
                // constructor values.
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations5 = 0;
            int readerCount5 = base.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead3[0] 
                                && (Reader.LocalName == this.id19_DebugOrder)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // DebugOrder must be an Int32 in XML number form, or the whole read
                        // throws.
                        o.DebugOrder = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead3[0] = true;
                    }
                    else if (((!paramsRead3[1] 
                                && (Reader.LocalName == this.id20_IntegratedSecurity)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.IntegratedSecurity = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead3[1] = true;
                    }
                    else if (((!paramsRead3[2] 
                                && (Reader.LocalName == this.id21_ConnectionName)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.ConnectionName = Reader.ReadElementString();
                        paramsRead3[2] = true;
                    }
                    else if (((!paramsRead3[3] 
                                && (Reader.LocalName == this.id22_ConnectionDisplayName)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.ConnectionDisplayName = Reader.ReadElementString();
                        paramsRead3[3] = true;
                    }
                    else if (((Reader.LocalName == this.id23_DisplayedSchemas) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // An xsi:nil DisplayedSchemas leaves Schemas unchanged.
                        if (!ReadNull()) {
                            string[] a_0_0 = null;
                            int a_0_0_i = 0;
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations6 = 0;
                                int readerCount6 = base.ReaderCount;
                                while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                            && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        if (((Reader.LocalName == this.id24_DS) 
                                                    && (Reader.NamespaceURI == this.id2_Item))) {
                                            // A nil DS entry is kept as a null string. For
                                            // example, one DS with text followed by one nil DS
                                            // gives a length-2 array ending in null.
                                            if (ReadNull()) {
                                                a_0_0 = ((string[])(this.EnsureArrayIndex(a_0_0, a_0_0_i, typeof(string))));
                                                a_0_0[a_0_0_i++] = null;
                                            }
                                            else {
                                                a_0_0 = ((string[])(this.EnsureArrayIndex(a_0_0, a_0_0_i, typeof(string))));
                                                // A DS with text is stored as that text; a
                                                // self-closing DS yields an empty string, not null.
                                                a_0_0[a_0_0_i++] = Reader.ReadElementString();
                                            }
                                        }
                                        else {
                                            // Children of DisplayedSchemas other than DS are
                                            // reported with a null owner and skipped.
                                            this.UnknownNode(null, @":DS");
                                        }
                                    }
                                    else {
                                        this.UnknownNode(null, @":DS");
                                    }
                                    Reader.MoveToContent();
                                    this.CheckReaderCount(ref whileIterations6, ref readerCount6);
                                }
                                ReadEndElement();
                            }
                            // The false nullable flag gives an empty array, not null, for a
                            // DisplayedSchemas element with no DS children.
                            o.Schemas = ((string[])(this.ShrinkArray(a_0_0, a_0_0_i, typeof(string), false)));
                        }
                    }
                    else if (((!paramsRead3[5] 
                                && (Reader.LocalName == this.id25_VisibileCollections)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // Read3 builds the visibility object, non-nullable and type-checked.
                        o.VisibileCollections = this.Read3_Item(false, true);
                        paramsRead3[5] = true;
                    }
                    else if (((!paramsRead3[6] 
                                && (Reader.LocalName == this.id26_DisplayPublicSynonyms)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.DisplayPublicSynonyms = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead3[6] = true;
                    }
                    else {
                        // Unknown children and repeats of any flagged element are reported with
                        // the full expected list and skipped.
                        this.UnknownNode(o, @":DebugOrder, :IntegratedSecurity, :ConnectionName, :ConnectionDisplayName, :DisplayedSchemas, :VisibileCollections, :DisplayPublicSynonyms");
                    }
                }
                else {
                    this.UnknownNode(o, @":DebugOrder, :IntegratedSecurity, :ConnectionName, :ConnectionDisplayName, :DisplayedSchemas, :VisibileCollections, :DisplayPublicSynonyms");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations5, ref readerCount5);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads the VisibileCollections element into an OracleProviderConnectionNodesVisibility,
        /// one boolean property per known child element.
        /// </summary>
        private OracleProviderConnectionNodesVisibility Read3_Item(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            // The accepted xsi:type is the name stored in id27_Item, which InitIDs sets to a
            // string different from this class's name. Compare against that field, not the type
            // name.
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id27_Item) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            OracleProviderConnectionNodesVisibility o;
            try {
                // The NonPublic binding flag lets a non-public parameterless constructor be used.
                // Arguments are an empty array, so a constructor that needs parameters is not
                // found.
                o = ((OracleProviderConnectionNodesVisibility)(System.Activator.CreateInstance(typeof(OracleProviderConnectionNodesVisibility), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.CreateInstance, null, new object[0], null)));
            }
            catch (System.MissingMethodException) {
                // No matching constructor surfaces as the base class's inaccessible-constructor
                // exception, naming the type.
                throw this.CreateInaccessibleConstructorException(@"global::Oracle.VsDevTools.DDEX2.OracleProviderConnectionNodesVisibility");
            }
            catch (System.Security.SecurityException) {
                // A SecurityException from the constructor is rethrown as the base class's
                // constructor-security exception.
                throw this.CreateCtorHasSecurityException(@"global::Oracle.VsDevTools.DDEX2.OracleProviderConnectionNodesVisibility");
            }
            // Sixteen flags, one per visibility element in the order tested below. Each element is
            // taken once; a repeat goes to unknown-node handling.
            bool[] paramsRead4 = new bool[16];
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode(o);
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                // A self-closing VisibileCollections element leaves every visibility property at
                // its constructor value.
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations7 = 0;
            int readerCount7 = base.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead4[0] 
                                && (Reader.LocalName == this.id28_TablesVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // Every visibility flag goes through XmlConvert.ToBoolean, so text other
                        // than true, false, 1 or 0 throws FormatException and aborts the read.
                        o.TablesVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[0] = true;
                    }
                    else if (((!paramsRead4[1] 
                                && (Reader.LocalName == this.id29_ViewsVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.ViewsVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[1] = true;
                    }
                    else if (((!paramsRead4[2] 
                                && (Reader.LocalName == this.id30_ProceduresVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.ProceduresVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[2] = true;
                    }
                    else if (((!paramsRead4[3] 
                                && (Reader.LocalName == this.id31_FunctionsVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.FunctionsVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[3] = true;
                    }
                    else if (((!paramsRead4[4] 
                                && (Reader.LocalName == this.id32_PackagesVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.PackagesVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[4] = true;
                    }
                    else if (((!paramsRead4[5] 
                                && (Reader.LocalName == this.id33_SynonymsVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.SynonymsVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[5] = true;
                    }
                    else if (((!paramsRead4[6] 
                                && (Reader.LocalName == this.id34_SequencesVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.SequencesVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[6] = true;
                    }
                    else if (((!paramsRead4[7] 
                                && (Reader.LocalName == this.id35_XMLDatabaseVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.XMLDatabaseVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[7] = true;
                    }
                    else if (((!paramsRead4[8] 
                                && (Reader.LocalName == this.id36_AQVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.AQVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[8] = true;
                    }
                    else if (((!paramsRead4[9] 
                                && (Reader.LocalName == this.id37_JavaClassesVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.JavaClassesVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[9] = true;
                    }
                    else if (((!paramsRead4[10] 
                                && (Reader.LocalName == this.id38_AssembliesVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.AssembliesVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[10] = true;
                    }
                    else if (((!paramsRead4[11] 
                                && (Reader.LocalName == this.id39_UserDataTypesVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // The element name UserDataTypesVisible differs from the property
                        // UserDefinedTypesVisible it sets. Renaming either side changes which XML
                        // is accepted.
                        o.UserDefinedTypesVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[11] = true;
                    }
                    else if (((!paramsRead4[12] 
                                && (Reader.LocalName == this.id40_UsersVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.UsersVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[12] = true;
                    }
                    else if (((!paramsRead4[13] 
                                && (Reader.LocalName == this.id41_RolesVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.RolesVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[13] = true;
                    }
                    else if (((!paramsRead4[14] 
                                && (Reader.LocalName == this.id42_ADDMTasksVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.ADDMTasksVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[14] = true;
                    }
                    else if (((!paramsRead4[15] 
                                && (Reader.LocalName == this.id43_AWRSnapshotsVisible)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.AWRSnapshotsVisible = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead4[15] = true;
                    }
                    else {
                        // The expected-name list passed to unknown-node reporting must stay in
                        // step with the sixteen branches above.
                        this.UnknownNode(o, @":TablesVisible, :ViewsVisible, :ProceduresVisible, :FunctionsVisible, :PackagesVisible, :SynonymsVisible, :SequencesVisible, :XMLDatabaseVisible, :AQVisible, :JavaClassesVisible, :AssembliesVisible, :UserDataTypesVisible, :UsersVisible, :RolesVisible, :ADDMTasksVisible, :AWRSnapshotsVisible");
                    }
                }
                else {
                    this.UnknownNode(o, @":TablesVisible, :ViewsVisible, :ProceduresVisible, :FunctionsVisible, :PackagesVisible, :SynonymsVisible, :SequencesVisible, :XMLDatabaseVisible, :AQVisible, :JavaClassesVisible, :AssembliesVisible, :UserDataTypesVisible, :UsersVisible, :RolesVisible, :ADDMTasksVisible, :AWRSnapshotsVisible");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations7, ref readerCount7);
            }
            // Consumes the VisibileCollections end tag so Read4's loop continues with the next
            // sibling.
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Required override of the base class. It stays empty because no read callbacks are
        /// registered for this reader.
        /// </summary>
        protected override void InitCallbacks() {
        }
        
        /// <summary>
        /// Adds every element, attribute and type name to the reader's NameTable and keeps the
        /// returned strings. These must be set on the same Reader before any ReadN method runs, or
        /// every name comparison fails to match.
        /// </summary>
        protected override void InitIDs() {
            this.id6_ConnectionData = Reader.NameTable.Add(@"ConnectionData");
            this.id15_Property = Reader.NameTable.Add(@"Property");
            this.id2_Item = Reader.NameTable.Add(@"");
            this.id29_ViewsVisible = Reader.NameTable.Add(@"ViewsVisible");
            this.id9_OracleCategoryFilter = Reader.NameTable.Add(@"OracleCategoryFilter");
            this.id8_Filter = Reader.NameTable.Add(@"Filter");
            // The root name stored here is the one Read11_Item and Read10's xsi:type check expect.
            this.id1_Item = Reader.NameTable.Add(@"OracleProviderConnectionPersistentData");
            this.id28_TablesVisible = Reader.NameTable.Add(@"TablesVisible");
            this.id38_AssembliesVisible = Reader.NameTable.Add(@"AssembliesVisible");
            this.id43_AWRSnapshotsVisible = Reader.NameTable.Add(@"AWRSnapshotsVisible");
            this.id40_UsersVisible = Reader.NameTable.Add(@"UsersVisible");
            this.id12_CombineMode = Reader.NameTable.Add(@"CombineMode");
            this.id7_Filters = Reader.NameTable.Add(@"Filters");
            this.id20_IntegratedSecurity = Reader.NameTable.Add(@"IntegratedSecurity");
            this.id5_ConnectionString = Reader.NameTable.Add(@"ConnectionString");
            this.id32_PackagesVisible = Reader.NameTable.Add(@"PackagesVisible");
            this.id11_Condition = Reader.NameTable.Add(@"Condition");
            this.id4_OracleConnectionPersistentData = Reader.NameTable.Add(@"OracleConnectionPersistentData");
            this.id16_Operator = Reader.NameTable.Add(@"Operator");
            this.id33_SynonymsVisible = Reader.NameTable.Add(@"SynonymsVisible");
            this.id22_ConnectionDisplayName = Reader.NameTable.Add(@"ConnectionDisplayName");
            this.id30_ProceduresVisible = Reader.NameTable.Add(@"ProceduresVisible");
            this.id3_Connection = Reader.NameTable.Add(@"Connection");
            this.id23_DisplayedSchemas = Reader.NameTable.Add(@"DisplayedSchemas");
            this.id19_DebugOrder = Reader.NameTable.Add(@"DebugOrder");
            this.id26_DisplayPublicSynonyms = Reader.NameTable.Add(@"DisplayPublicSynonyms");
            this.id13_Disabled = Reader.NameTable.Add(@"Disabled");
            this.id25_VisibileCollections = Reader.NameTable.Add(@"VisibileCollections");
            this.id14_OracleCategoryFilterCondition = Reader.NameTable.Add(@"OracleCategoryFilterCondition");
            this.id36_AQVisible = Reader.NameTable.Add(@"AQVisible");
            this.id18_OracleConnectionDataProperties = Reader.NameTable.Add(@"OracleConnectionDataProperties");
            this.id31_FunctionsVisible = Reader.NameTable.Add(@"FunctionsVisible");
            this.id21_ConnectionName = Reader.NameTable.Add(@"ConnectionName");
            this.id35_XMLDatabaseVisible = Reader.NameTable.Add(@"XMLDatabaseVisible");
            this.id10_Category = Reader.NameTable.Add(@"Category");
            this.id17_Value = Reader.NameTable.Add(@"Value");
            // This is the xsi:type name Read3_Item accepts for the visibility element.
            this.id27_Item = Reader.NameTable.Add(@"OracleConnectionNodesVisibility");
            this.id39_UserDataTypesVisible = Reader.NameTable.Add(@"UserDataTypesVisible");
            // The name of each schema entry inside DisplayedSchemas.
            this.id24_DS = Reader.NameTable.Add(@"DS");
            this.id41_RolesVisible = Reader.NameTable.Add(@"RolesVisible");
            this.id37_JavaClassesVisible = Reader.NameTable.Add(@"JavaClassesVisible");
            this.id42_ADDMTasksVisible = Reader.NameTable.Add(@"ADDMTasksVisible");
            this.id34_SequencesVisible = Reader.NameTable.Add(@"SequencesVisible");
        }
    }
}
