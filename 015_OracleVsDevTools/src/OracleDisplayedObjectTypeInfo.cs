/*
 * Builds a static catalogue of explorer node types. Each entry has a name, an optional subtype, a
 * support flag, the related object types, an optional not-supported message code, and a GetTypes
 * delegate that resolves the related types for a given node. All lookups match Name
 * case-insensitively and take the first matching entry, so the order of entries matters. Table and
 * View entries get a resolver that also matches Subtype against the node's kind property. The
 * other entries keep the generic name-based resolver. The trigger resolver also checks which
 * ancestor nodes are currently selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Oracle.VsDevTools.SchemaCompare;
using Oracle.VsDevTools.DDEX2;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Each instance describes one node type; the static constructor creates every instance in the
    /// shared table.
    /// </summary>
    internal class OracleDisplayedObjectTypeInfo
    {
        /// <summary>
        /// Installs the generic resolver as the default; object initializers in the static
        /// constructor run after this and replace it for the Table and View entries.
        /// </summary>
        public OracleDisplayedObjectTypeInfo() {
            GetTypes = new GetScTypes(GetScObjectTypesGeneric);
        }

        public OracleFilterCategoryType CategoryFilter { get; set; }
        public string Name { get; set; }
        public string Subtype { get; set; }
        public Boolean IsGCSSupported { get; set; }
        /// <summary>
        /// For category entries, this holds every type the folder covers; an empty list means the
        /// node maps to no type.
        /// </summary>
        public List<OracleScObjectType> RelatedScObjectTypes { get; set; }
        /// <summary>
        /// Set on every entry whose IsGCSSupported is false and on no other entry in the table.
        /// </summary>
        public OracleScNonSupportedGCSObjMsg NotSupportedMessageCode { get; set; }
        /// <summary>
        /// The static table never sets this property.
        /// </summary>
        public String NotSupportedMessage { get; set; }
        public Boolean IsCategory { get; set; }

        /// <summary>
        /// Set only on the two pluggable database entries.
        /// </summary>
        public String FolderName { get; set; }

        /// <summary>
        /// Resolver that takes an explorer node and returns its related type list; entries return
        /// their own list instance, not a copy, so changing a returned list changes the table.
        /// </summary>
        public GetScTypes GetTypes { get; set; }

        /// <summary>
        /// Filled once by the static constructor, which the runtime completes before any static
        /// member is used, so lookups never see a half-built list.
        /// </summary>
        private static List<OracleDisplayedObjectTypeInfo> m_Types {get; set;}
        static OracleDisplayedObjectTypeInfo() {

            m_Types = new List<OracleDisplayedObjectTypeInfo>();


            // The three Table entries differ only in Subtype, so a name-only lookup (GetTypeInfo
            // or the generic resolver) always returns this RELATIONAL entry; only
            // GetScObjectTypesTableOrViews tells the three apart.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Table", Subtype = "RELATIONAL", IsGCSSupported = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.RelationalTable }, GetTypes = new GetScTypes(GetScObjectTypesTableOrViews) });
            // The object table is flagged unsupported and uses the ObjectView message code.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Table", Subtype = "OBJECT", IsGCSSupported = false
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.ObjectTable }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.ObjectView, GetTypes = new GetScTypes(GetScObjectTypesTableOrViews) });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Table", Subtype = "XML", IsGCSSupported = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.XMLTable, }, GetTypes = new GetScTypes(GetScObjectTypesTableOrViews) });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "View", Subtype = "RELATIONAL", IsGCSSupported = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.RelationalView }
                        , GetTypes = new GetScTypes(GetScObjectTypesTableOrViews) });
            // Object views are the one View subtype flagged unsupported; the XML and RELATIONAL
            // views are supported.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "View", Subtype = "OBJECT", IsGCSSupported = false
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.ObjectView }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.ObjectView, GetTypes = new GetScTypes(GetScObjectTypesTableOrViews) });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "View", Subtype = "XML", IsGCSSupported = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.XMLView }
                        , GetTypes = new GetScTypes(GetScObjectTypesTableOrViews) });

            // Entries without a GetTypes initializer keep the generic resolver from the instance
            // constructor.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Procedure", IsGCSSupported = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Procedure } });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Function", IsGCSSupported = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Function } });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Package", IsGCSSupported = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Package } });

            // PackageBody resolves to the same Package type as the Package entry.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "PackageBody", IsGCSSupported = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Package } });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Sequence", IsGCSSupported = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Sequence } });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Synonym", IsGCSSupported = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Synonym } });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "TableTrigger", IsGCSSupported = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.TableTrigger } });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "ViewTrigger", IsGCSSupported = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.ViewTrigger } });

            // Category entries set IsCategory and CategoryFilter; Tables covers relational and XML
            // tables but not object tables, which matches the unsupported OBJECT subtype above.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Tables", IsGCSSupported = true, IsCategory = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.RelationalTable, OracleScObjectType.XMLTable }
                        , CategoryFilter = OracleFilterCategoryType.Tables });

            // The Views category likewise leaves out object views.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Views", IsGCSSupported = true, IsCategory = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.RelationalView, OracleScObjectType.XMLView  }
                        , CategoryFilter = OracleFilterCategoryType.Views });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Procedures", IsGCSSupported = true, IsCategory = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Procedure }
                        , CategoryFilter = OracleFilterCategoryType.Procedures});

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Functions", IsGCSSupported = true, IsCategory = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Function }
                        , CategoryFilter = OracleFilterCategoryType.Functions });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Packages", IsGCSSupported = true, IsCategory = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Package }
                        , CategoryFilter = OracleFilterCategoryType.Packages });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Sequences", IsGCSSupported = true, IsCategory = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Sequence }
                        , CategoryFilter = OracleFilterCategoryType.Sequences });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Synonyms", IsGCSSupported = true, IsCategory = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Synonym }
                        , CategoryFilter = OracleFilterCategoryType.Synonyms});

            // Unsupported objects
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Assemblies", IsGCSSupported = false, IsCategory = true
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported
                        , RelatedScObjectTypes = new List<OracleScObjectType> { } });
            // Unsupported single objects use ObjectNotSupported, while their folder entries use
            // CategoryNotSupported.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Assembly", IsGCSSupported = false, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.ObjectNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "JavaClasses", IsGCSSupported = false, IsCategory = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported });
            // JavaClass is flagged supported but has an empty list, so its resolver returns no
            // types.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "JavaClass", IsGCSSupported = true, IsCategory = false, RelatedScObjectTypes = new List<OracleScObjectType> { } });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "UserDefinedTypes", IsGCSSupported = false, IsCategory = true
                        , RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "UserDefinedType", IsGCSSupported = false, IsCategory = false, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.ObjectNotSupported });
            // UserDefinedTypeBody is flagged supported with no related types, unlike
            // UserDefinedType.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "UserDefinedTypeBody", IsGCSSupported = true, IsCategory = false, RelatedScObjectTypes = new List<OracleScObjectType> { } });
            // Pluggable database entries are supported, map to no types and carry a folder name.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "PluggableDBs", IsGCSSupported = true, IsCategory = true, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , FolderName = "Pluggable Databases" });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "PluggableDB", IsGCSSupported = true, IsCategory = false, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , FolderName = "Pluggable Databases" });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "XMLSchemas", IsGCSSupported = false, IsCategory = true, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "XMLSchema", IsGCSSupported = false, IsCategory = false, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.ObjectNotSupported });
            // The flag and the resolver are independent: Role, User and Schema entries are flagged
            // unsupported, yet their resolver still returns their one related type.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Roles", IsGCSSupported = false, IsCategory = true, RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Role }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Role", IsGCSSupported = false, IsCategory = false, RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Role }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.ObjectNotSupported });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Users", IsGCSSupported = false, IsCategory = true, RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.User }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "User", IsGCSSupported = false, IsCategory = false, RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.User }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.ObjectNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Schemas", IsGCSSupported = false, IsCategory = true, RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Schema }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Schema", IsGCSSupported = false, IsCategory = false, RelatedScObjectTypes = new List<OracleScObjectType> { OracleScObjectType.Schema }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.ObjectNotSupported });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Queues", IsGCSSupported = false, IsCategory = true, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "Queue", IsGCSSupported = false, IsCategory = false, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.ObjectNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "QueueTables", IsGCSSupported = false, IsCategory = true, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "QueueTable", IsGCSSupported = false, IsCategory = false, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.ObjectNotSupported });
            // AQ has a category entry only; there is no single-object entry for it.
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "AQ", IsGCSSupported = false, IsCategory = true, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported });


            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "XMLDatabase", IsGCSSupported = false, IsCategory = true, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported });

            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "ADDMTasks", IsGCSSupported = false, IsCategory = true, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "ADDMTask", IsGCSSupported = false, IsCategory = false, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.ObjectNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "AWRSnapshots", IsGCSSupported = false, IsCategory = true, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.CategoryNotSupported });
            m_Types.Add(new OracleDisplayedObjectTypeInfo() { Name = "AWRSnapshot", IsGCSSupported = false, IsCategory = false, RelatedScObjectTypes = new List<OracleScObjectType> { }
                        , NotSupportedMessageCode = OracleScNonSupportedGCSObjMsg.ObjectNotSupported });

        }

        /// <summary>
        /// Matches the node's type name case-insensitively and returns the first entry's list; if
        /// nothing matches, it returns a new empty list. For example, node type "table" resolves to
        /// the RELATIONAL entry, giving {RelationalTable}, and "sequence" gives {Sequence}.
        /// </summary>
        private static List<OracleScObjectType> GetScObjectTypesGeneric(IVsDataExplorerNode en) {
            string strNodeType = en.Object.Type.Name;
            var tmp = m_Types.Where(delegate (OracleDisplayedObjectTypeInfo item) {
                return (string.Equals(item.Name, strNodeType, StringComparison.InvariantCultureIgnoreCase));
            });
            if (tmp.Count() > 0)
            {
                return tmp.First().RelatedScObjectTypes;
            }
            else
            {
                return new List<OracleScObjectType>();
            }
        }

        /// <summary>
        /// Resolves only when the direct parent exists, has an object, and has a type name equal to
        /// "Package" under an ordinal, case-sensitive comparison; otherwise it returns an empty
        /// list.
        /// </summary>
        private static List<OracleScObjectType> GetSCObjectTypesPackage(IVsDataExplorerNode en)
        {
            IVsDataExplorerNode parent = en.Parent;
            if (parent != null && parent.Object != null && parent.Object.Type.Name.Equals("Package"))
            {
                return GetScObjectTypesGeneric(en);
            }
            else
            {
                return (new List<OracleScObjectType>());
            }
        
        }
        /// <summary>
        /// Reads the kind from the TABLE_KIND or VIEW_KIND property and requires both Name and
        /// Subtype to match case-insensitively. For example, a Table whose kind is "xml" gives
        /// {XMLTable}. If the property is missing or not a string, the "as" cast yields null, no
        /// subtyped entry matches, and the result is empty.
        /// </summary>
        private static List<OracleScObjectType> GetScObjectTypesTableOrViews(IVsDataExplorerNode en)
        {
            List<OracleScObjectType> relatedScObjectTypes = new List<OracleScObjectType>();
            {
                string strNodeType = en.Object.Type.Name;
                // Kind stays empty for other node types; string.Equals between a null Subtype and
                // an empty string is false, so those nodes never match here.
                string kind = String.Empty;
                if (strNodeType == "Table")
                {
                    kind = en.Object.Properties[DataColumnMapping.TableTABLE_KIND] as String;
                }
                if (strNodeType == "View")
                {
                    kind = en.Object.Properties[DataColumnMapping.ViewVIEW_KIND] as String;
                }

                // Skips the lookup when the type name is null or empty and returns the empty list.
                if (!string.IsNullOrEmpty(strNodeType))
                {
                    var tmp = m_Types.Where(item => string.Equals(item.Name, strNodeType, StringComparison.InvariantCultureIgnoreCase)
                                               && string.Equals(item.Subtype, kind, StringComparison.InvariantCultureIgnoreCase)
                        );
                    if (tmp.Count() > 0)
                    {
                        return (tmp.First().RelatedScObjectTypes);
                    }
                }
            }
            return relatedScObjectTypes;
        }





        /// <summary>
        /// Delegates to the generic resolver only when no ancestor up to three levels up is
        /// selected. For example, in trigger → folder → table with the table selected, the
        /// grandparent check fails and the result is an empty list.
        /// </summary>
        private static List<OracleScObjectType> GetScTypesTriggers(IVsDataExplorerNode en)
        {
            if (NeedToAddTriggerNode(en))
            {
                return GetScObjectTypesGeneric(en);
            }
            else
            {
                return new List<OracleScObjectType>();
            }
        }

        /// <summary>
        /// Returns false when the parent, grandparent or great-grandparent of the trigger node
        /// is already among the selected nodes; otherwise returns true.
        /// </summary>
        private static bool NeedToAddTriggerNode(IVsDataExplorerNode triggNode)
        {
            // A node without a parent is reported as needing addition without consulting the
            // selection.
            IVsDataExplorerNode parNode = triggNode.Parent;
            if (parNode != null)
            {
                // The selection is read from the trigger node's own explorer connection.
                IVsDataExplorerNodeSelection selectedNodes = triggNode.ExplorerConnection.SelectedNodes;
                if (selectedNodes.Contains(parNode))
                {
                    return false;
                }
                IVsDataExplorerNode grandPar = parNode.Parent;
                if (grandPar != null)
                {
                    if (selectedNodes.Contains(grandPar))
                    {
                        return (false);
                    }
                    else
                    {
                        // The checks stop at the great-grandparent, so a selected ancestor further
                        // up does not change the result.
                        IVsDataExplorerNode ggPar = grandPar.Parent;
                        if (ggPar != null && (selectedNodes.Contains(ggPar)))
                        {
                            return false;
                        }
                    }
                }
            }
            return (true);
        }





        /// <summary>
        /// Looks up by type name only, so a Table or View node always gets the RELATIONAL entry,
        /// whatever its kind; en and en.Object must be non-null.
        /// </summary>
        public static OracleDisplayedObjectTypeInfo GetTypeInfo(IVsDataExplorerNode en) 
        {
            string strNodeType = en.Object.Type.Name;
            return GetTypeInfo(strNodeType);
        }

        /// <summary>
        /// Uses a case-insensitive match on Name and returns the first hit, or null when nothing
        /// matches. For example, "views" returns the Views category, while "Trigger" returns null
        /// because only TableTrigger and ViewTrigger exist.
        /// </summary>
        internal static OracleDisplayedObjectTypeInfo GetTypeInfo(string nodeType)
        {
            var tmp = m_Types.Where(item => string.Equals(item.Name, nodeType, StringComparison.InvariantCultureIgnoreCase));
            if (tmp.Count() > 0)
            {
                return tmp.First();
            }
            else
            {
                return null;
            }
        }
    }
}
