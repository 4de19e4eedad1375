/*
 * Reshapes a schema-compare result tree of TreeNodes for display: the constructor prunes
 * property-difference nodes, clears role and user details, localizes captions through a static
 * lookup table, records category nodes by kind and regroups some of them under the model node.
 * Each node's Tag carries tree-grid node data whose column 0 holds the difference object, and most
 * decisions read that object's difference type, property descriptor and operands.
 * ApplyCategoryFilters filters a clone of the processed tree against the parent view's filter
 * settings, so the processed tree stays intact for refiltering. The static helpers rebuild one
 * node's children, adding placeholders or sorted argument, column and constraint nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

using Oracle.VsDevTools.SchemaCompare.UI;
using Oracle.VsDevTools.SchemaCompare;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    /// <summary>
    /// One instance is built per result tree and keeps that tree for later filtering. The static
    /// caption table is shared by all instances, so CreateHTForLocalizedStrings has to be called
    /// before any instance reaches a caption lookup.
    /// </summary>
    class OracleUIVScFormatOutputTree
    {
        /// <summary>
        /// Used both as a key in the caption table and as the exact caption that
        /// ModifyTextInTreeNodes compares against for function and package-method arguments.
        /// Changing it changes both sides together.
        /// </summary>
        internal const string c_sReturnValue = "RETURN VALUE";
        /// <summary>
        /// Shared key for the check-constraint caption. ModifyTextInTreeNodes replaces a node's
        /// text only when that text matches a key exactly and case-sensitively, so these constants
        /// must equal the captions that arrive in the tree.
        /// </summary>
        internal const string c_sCheck = "Check";
        internal const string c_sRef = "Ref";
        internal const string c_sUnique = "Unique";
        /// <summary>
        /// Separator in the captions built for model and schema nodes, giving "left -&gt; right",
        /// for example "SRC -&gt; TGT" from two connection names.
        /// </summary>
        internal const string c_sRigthArrow = " -> ";
        internal const string c_sSpace = " ";
        /// <summary>
        /// Used with c_sRigthBrace and c_sSpace to wrap a constraint's original caption after its
        /// name. For example "Primary Key" on a constraint named EMP_PK becomes "EMP_PK (Primary
        /// Key)".
        /// </summary>
        internal const string c_sLeftBrace = "(";
        internal const string c_sRigthBrace = ")";

        /// <summary>
        /// The tree passed to the constructor. The constructor edits it in place, and
        /// ApplyCategoryFilters clones it each time, so the filters never change it.
        /// </summary>
        TreeNode m_orgTreeRootNode;
        /// <summary>
        /// Maps the category keys from OracleUIVScHelper to nodes found by FactorTreeIntoHashTable.
        /// Only the walked root is stored as itself; every deeper entry is a detached clone.
        /// Entries are added with Hashtable.Add, which throws on a key that is already present, so
        /// each category may be found at most once.
        /// </summary>
        Hashtable m_allTreeNodes;
        /// <summary>
        /// Supplies the source and target connection names for the model caption, the active filter
        /// set used by ApplyFilters, and the top panel whose filter menu is refreshed after
        /// filtering.
        /// </summary>
        OracleUIVScResultsDocView m_parentDoc;

        /// <summary>
        /// Static and shared by every instance. It stays null until CreateHTForLocalizedStrings
        /// runs, and any caption lookup before then throws NullReferenceException.
        /// </summary>
        internal static Hashtable s_localizedStringsHT;

        /// <summary>
        /// The work happens in a fixed order. Unwanted nodes are pruned first, then role and user
        /// children are cleared and captions localized, then category nodes are recorded, and
        /// finally the model level is rebuilt. FactorTreeIntoHashTable clones nodes, so the clones
        /// only carry localized captions because it runs after ModifyTextInTreeNodes. The ref on
        /// rootNode has no effect on the caller's variable, since no method here reassigns it. The
        /// caller's tree object itself is modified.
        /// </summary>
        internal OracleUIVScFormatOutputTree(ref TreeNode rootNode, OracleUIVScResultsDocView parent)
        {
            m_orgTreeRootNode = rootNode;
            m_allTreeNodes = new Hashtable();
            m_parentDoc = parent;

            // Parallel lists for deferred removal. Entry i of the first list is the parent and
            // entry i of the second is the node to detach from it. Removing nodes while the loops
            // below still index into the same Nodes collections would shift indices and skip
            // siblings.
            ArrayList m_nodesToDelParent = new ArrayList();
            ArrayList m_nodesToDelIdx = new ArrayList();

            if ((null != m_orgTreeRootNode)
                 && (null != m_orgTreeRootNode.Nodes))
            {
                // The pruning pass runs only when the root has children. The caption and role/user
                // passes below still run for a childless root.
                if (0 < m_orgTreeRootNode.Nodes.Count)
                {
                    m_nodesToDelIdx.Clear();
                    m_nodesToDelParent.Clear();

                    // Each top-level child is walked with the root as its parent, so top-level
                    // property-difference nodes are queued against the root itself.
                    for (int i = 0; i < m_orgTreeRootNode.Nodes.Count; i++)
                    {
                        ApplyObjectTypeFilters(ref m_orgTreeRootNode, m_orgTreeRootNode.Nodes[i],
                            ref m_nodesToDelParent, ref m_nodesToDelIdx);
                    }

                    // Removals run only after the whole walk, when no loop still depends on the
                    // collection counts.
                    DeleteNodes(m_nodesToDelParent, m_nodesToDelIdx);
                }

                // Clearing role and user subtrees before localization means their cleared
                // descendants are never visited for caption changes.
                AddChildrenFromPropertiesForRoot(ref m_orgTreeRootNode);
                ModifyTextInTreeNodes(ref m_orgTreeRootNode);
            }

            // This runs outside the null check, but FactorTreeIntoHashTable returns at once for a
            // null root. The hashtable then stays empty and ReorganizeTreeAtModelsLevel also does
            // nothing.
            FactorTreeIntoHashTable(ref m_orgTreeRootNode);
            // Needs the table filled by FactorTreeIntoHashTable, so it must come after it.
            ReorganizeTreeAtModelsLevel();
        }

        /// <summary>
        /// Builds a fresh table mapping each English caption that can appear in the tree to its
        /// resource string. Calling it again replaces the whole table. Hashtable.Add throws on a
        /// duplicate key, so every caption listed here must be distinct.
        /// </summary>
        internal static void CreateHTForLocalizedStrings()
        {
            // Assigned before filling, so a caller reading the table during this method would see
            // it only partly filled.
            s_localizedStringsHT = new Hashtable();
            s_localizedStringsHT.Add("Model", OracleSVCRes.GetString(OracleRESStr.Model));
            s_localizedStringsHT.Add("Schemas", OracleSVCRes.GetString(OracleRESStr.NodeCaptionSchCat));
            s_localizedStringsHT.Add("Users", OracleSVCRes.GetString(OracleRESStr.NodeCaptionUserCat));
            s_localizedStringsHT.Add("Roles", OracleSVCRes.GetString(OracleRESStr.LblRoles));
            s_localizedStringsHT.Add("Schema", OracleSVCRes.GetString(OracleRESStr.NodeTypeSch));
            s_localizedStringsHT.Add("Tables", OracleSVCRes.GetString(OracleRESStr.NodeCaptionTabCat));
            s_localizedStringsHT.Add("Views", OracleSVCRes.GetString(OracleRESStr.NodeCaptionViewCat));
            s_localizedStringsHT.Add("Procedures", OracleSVCRes.GetString(OracleRESStr.NodeCaptionSProcCat));
            s_localizedStringsHT.Add("Functions", OracleSVCRes.GetString(OracleRESStr.NodeCaptionSFuncCat));
            s_localizedStringsHT.Add("Packages", OracleSVCRes.GetString(OracleRESStr.NodeCaptionPkgCat));
            s_localizedStringsHT.Add("Indexes", OracleSVCRes.GetString(OracleRESStr.NodeCaptionIdxCat));
            s_localizedStringsHT.Add("Sequences", OracleSVCRes.GetString(OracleRESStr.NodeCaptionSeqCat));
            s_localizedStringsHT.Add("Synonyms", OracleSVCRes.GetString(OracleRESStr.NodeCaptionSynCat));
            s_localizedStringsHT.Add("Triggers", OracleSVCRes.GetString(OracleRESStr.NodeCaptionTrigCat));
            s_localizedStringsHT.Add("Database Links", OracleSVCRes.GetString(OracleRESStr.DatabaseLinks));
            s_localizedStringsHT.Add("Relational", OracleSVCRes.GetString(OracleRESStr.CaptionRelational));
            s_localizedStringsHT.Add("XML", OracleSVCRes.GetString(OracleRESStr.XML));
            s_localizedStringsHT.Add("Table Indexes", OracleSVCRes.GetString(OracleRESStr.TableIndexes));
            s_localizedStringsHT.Add("View Indexes", OracleSVCRes.GetString(OracleRESStr.ViewIndexes));
            s_localizedStringsHT.Add("Cluster Indexes", OracleSVCRes.GetString(OracleRESStr.ClusterIndexes));
            s_localizedStringsHT.Add("Table Triggers", OracleSVCRes.GetString(OracleRESStr.TableTriggers));
            s_localizedStringsHT.Add("View Triggers", OracleSVCRes.GetString(OracleRESStr.ViewTriggers));
            s_localizedStringsHT.Add("Database Triggers", OracleSVCRes.GetString(OracleRESStr.DatabaseTriggers));
            s_localizedStringsHT.Add("Schema Triggers", OracleSVCRes.GetString(OracleRESStr.SchemaTriggers));
            // The argument caption shared with the c_sReturnValue comparison in
            // ModifyTextInTreeNodes. Only that comparison leads to this key.
            s_localizedStringsHT.Add(c_sReturnValue, OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionReturnValue));
            s_localizedStringsHT.Add("Constraints", OracleSVCRes.GetString(OracleRESStr.CaptionConstraints));
            s_localizedStringsHT.Add("Primary Key", OracleSVCRes.GetString(OracleRESStr.ConstrTypePrimaryKey));
            // "Check", "Ref" and "Unique" use the class constants, so these keys stay aligned with
            // the constant values.
            s_localizedStringsHT.Add(c_sCheck, OracleSVCRes.GetString(OracleRESStr.ConstrTypeCheck));
            s_localizedStringsHT.Add("Foreign Keys", OracleSVCRes.GetString(OracleRESStr.ConstrTypeForeignKey));
            s_localizedStringsHT.Add(c_sRef, OracleSVCRes.GetString(OracleRESStr.ConstrTypeRef));
            s_localizedStringsHT.Add(c_sUnique, OracleSVCRes.GetString(OracleRESStr.ConstrTypeUnique));
            s_localizedStringsHT.Add("Schema Name", OracleSVCRes.GetString(OracleRESStr.SchemaName));
            s_localizedStringsHT.Add("Declaration Character Column Length", OracleSVCRes.GetString(OracleRESStr.DeclarationCharacterColumnLength));
            s_localizedStringsHT.Add("Percentage Free", OracleSVCRes.GetString(OracleRESStr.PercentageFree));
            s_localizedStringsHT.Add("Initial Transactions", OracleSVCRes.GetString(OracleRESStr.InitialTransactions));
            s_localizedStringsHT.Add("Pipelined", OracleSVCRes.GetString(OracleRESStr.Pipelined));
            s_localizedStringsHT.Add("Type Link", OracleSVCRes.GetString(OracleRESStr.TypeLink));
            s_localizedStringsHT.Add("Freelist Groups", OracleSVCRes.GetString(OracleRESStr.FreelistGroups));
            s_localizedStringsHT.Add("AuthID", OracleSVCRes.GetString(OracleRESStr.AuthID));
            s_localizedStringsHT.Add("Table Owner", OracleSVCRes.GetString(OracleRESStr.TableOwner));
            s_localizedStringsHT.Add("Percentage Used", OracleSVCRes.GetString(OracleRESStr.PercentageUsed));
            s_localizedStringsHT.Add("Deterministic", OracleSVCRes.GetString(OracleRESStr.Deterministic));
            s_localizedStringsHT.Add("Segment Created", OracleSVCRes.GetString(OracleRESStr.SegmentCreated));
            s_localizedStringsHT.Add("Table Name", OracleSVCRes.GetString(OracleRESStr.TableName));
            s_localizedStringsHT.Add("Data Default", OracleSVCRes.GetString(OracleRESStr.DataDefault));
            s_localizedStringsHT.Add("Trigger Name", OracleSVCRes.GetString(OracleRESStr.TriggerName));
            s_localizedStringsHT.Add("Indexed Object", OracleSVCRes.GetString(OracleRESStr.IndexedObject));
            s_localizedStringsHT.Add("PLS Type", OracleSVCRes.GetString(OracleRESStr.PLSType));
            s_localizedStringsHT.Add("Data Scale", OracleSVCRes.GetString(OracleRESStr.DataScale));
            s_localizedStringsHT.Add("Next Extent", OracleSVCRes.GetString(OracleRESStr.NextExtent));
            s_localizedStringsHT.Add("Tablespace Name", OracleSVCRes.GetString(OracleRESStr.TablespaceName));
            s_localizedStringsHT.Add("Any Schema", OracleSVCRes.GetString(OracleRESStr.AnySchema));
            s_localizedStringsHT.Add("Maximum Value", OracleSVCRes.GetString(OracleRESStr.MaximumValue));
            s_localizedStringsHT.Add("Character Set Name", OracleSVCRes.GetString(OracleRESStr.CharacterSetName));
            s_localizedStringsHT.Add("Admin Option", OracleSVCRes.GetString(OracleRESStr.AdminOption));
            s_localizedStringsHT.Add("Compress For", OracleSVCRes.GetString(OracleRESStr.CompressFor));
            s_localizedStringsHT.Add("Synonym Object Owner", OracleSVCRes.GetString(OracleRESStr.SynonymObjectOwner));
            s_localizedStringsHT.Add("Trigger Body", OracleSVCRes.GetString(OracleRESStr.TriggerBody));
            s_localizedStringsHT.Add("Interface", OracleSVCRes.GetString(OracleRESStr.Interface));
            s_localizedStringsHT.Add("Character Column Length", OracleSVCRes.GetString(OracleRESStr.CharacterColumnLength));
            s_localizedStringsHT.Add("Referencing Names", OracleSVCRes.GetString(OracleRESStr.ReferencingNames));
            s_localizedStringsHT.Add("Cache Size", OracleSVCRes.GetString(OracleRESStr.CacheSize));
            s_localizedStringsHT.Add("Visibility", OracleSVCRes.GetString(OracleRESStr.Visibility));
            s_localizedStringsHT.Add("Read Only", OracleSVCRes.GetString(OracleRESStr.ReadOnly));
            s_localizedStringsHT.Add("Data Type Owner", OracleSVCRes.GetString(OracleRESStr.DataTypeOwner));
            s_localizedStringsHT.Add("Generated", OracleSVCRes.GetString(OracleRESStr.Generated));
            s_localizedStringsHT.Add("Logging", OracleSVCRes.GetString(OracleRESStr.Logging));
            s_localizedStringsHT.Add("Synonym DbLink", OracleSVCRes.GetString(OracleRESStr.SynonymDbLink));
            s_localizedStringsHT.Add("Constraint Name", OracleSVCRes.GetString(OracleRESStr.ConstraintName));
            s_localizedStringsHT.Add("Synonym Object Name", OracleSVCRes.GetString(OracleRESStr.SynonymObjectName));
            s_localizedStringsHT.Add("Percentage Increase", OracleSVCRes.GetString(OracleRESStr.PercentageIncrease));
            s_localizedStringsHT.Add("Uniqueness", OracleSVCRes.GetString(OracleRESStr.Uniqueness));
            s_localizedStringsHT.Add("Default Value", OracleSVCRes.GetString(OracleRESStr.DefaultValue));
            s_localizedStringsHT.Add("Storage Type", OracleSVCRes.GetString(OracleRESStr.StorageType));
            s_localizedStringsHT.Add("Freelists", OracleSVCRes.GetString(OracleRESStr.Freelists));
            s_localizedStringsHT.Add("Type Owner", OracleSVCRes.GetString(OracleRESStr.TypeOwner));
            s_localizedStringsHT.Add("Text", OracleSVCRes.GetString(OracleRESStr.Text));
            s_localizedStringsHT.Add("Type Name", OracleSVCRes.GetString(OracleRESStr.TypeName));
            s_localizedStringsHT.Add("Initial Extent", OracleSVCRes.GetString(OracleRESStr.InitialExtent));
            s_localizedStringsHT.Add("Maximum Extents", OracleSVCRes.GetString(OracleRESStr.MaximumExtents));
            s_localizedStringsHT.Add("Delete Rule", OracleSVCRes.GetString(OracleRESStr.DeleteRule));
            s_localizedStringsHT.Add("Schema Owner", OracleSVCRes.GetString(OracleRESStr.SchemaOwner));
            s_localizedStringsHT.Add("Character Length", OracleSVCRes.GetString(OracleRESStr.CharacterLength));
            s_localizedStringsHT.Add("View Name", OracleSVCRes.GetString(OracleRESStr.ViewName));
            s_localizedStringsHT.Add("Referenced Constraint Name", OracleSVCRes.GetString(OracleRESStr.ReferencedConstraintName));
            s_localizedStringsHT.Add("When Clause", OracleSVCRes.GetString(OracleRESStr.WhenClause));
            s_localizedStringsHT.Add("Increment By", OracleSVCRes.GetString(OracleRESStr.IncrementBy));
            s_localizedStringsHT.Add("Last Number", OracleSVCRes.GetString(OracleRESStr.LastNumber));
            s_localizedStringsHT.Add("Cycle Flag", OracleSVCRes.GetString(OracleRESStr.CycleFlag));
            s_localizedStringsHT.Add("Data Type Modifier", OracleSVCRes.GetString(OracleRESStr.DataTypeModifier));
            s_localizedStringsHT.Add("Include Column", OracleSVCRes.GetString(OracleRESStr.IncludeColumn));
            s_localizedStringsHT.Add("Element Name", OracleSVCRes.GetString(OracleRESStr.ElementName));
            s_localizedStringsHT.Add("Parallel", OracleSVCRes.GetString(OracleRESStr.Parallel));
            s_localizedStringsHT.Add("Minimum Value", OracleSVCRes.GetString(OracleRESStr.MinimumValue));
            s_localizedStringsHT.Add("Search Condition", OracleSVCRes.GetString(OracleRESStr.SearchCondition));
            s_localizedStringsHT.Add("Index Type", OracleSVCRes.GetString(OracleRESStr.IndexType));
            s_localizedStringsHT.Add("Default Length", OracleSVCRes.GetString(OracleRESStr.DefaultLength));
            s_localizedStringsHT.Add("Order Flag", OracleSVCRes.GetString(OracleRESStr.OrderFlag));
            s_localizedStringsHT.Add("Expressions", OracleSVCRes.GetString(OracleRESStr.Expressions));
            s_localizedStringsHT.Add("Non Schema", OracleSVCRes.GetString(OracleRESStr.NonSchema));
            s_localizedStringsHT.Add("Data Precision", OracleSVCRes.GetString(OracleRESStr.DataPrecision));
            s_localizedStringsHT.Add("Cluster Name", OracleSVCRes.GetString(OracleRESStr.ClusterName));
            s_localizedStringsHT.Add("Action Type", OracleSVCRes.GetString(OracleRESStr.ActionType));
            s_localizedStringsHT.Add("Compression", OracleSVCRes.GetString(OracleRESStr.Compression));
            s_localizedStringsHT.Add("View Owner", OracleSVCRes.GetString(OracleRESStr.ViewOwner));
            s_localizedStringsHT.Add("Nested Column Name", OracleSVCRes.GetString(OracleRESStr.NestedColumnName));
            s_localizedStringsHT.Add("Default Role", OracleSVCRes.GetString(OracleRESStr.DefaultRole));
            s_localizedStringsHT.Add("ColumnID", OracleSVCRes.GetString(OracleRESStr.ColumnID));
            s_localizedStringsHT.Add("Aggregate", OracleSVCRes.GetString(OracleRESStr.Aggregate));
            s_localizedStringsHT.Add("PL/SQL Settings", OracleSVCRes.GetString(OracleRESStr.PLSQLSettings));
            s_localizedStringsHT.Add("Nested", OracleSVCRes.GetString(OracleRESStr.Nested));
            s_localizedStringsHT.Add("OS Granted", OracleSVCRes.GetString(OracleRESStr.OSGranted));
            s_localizedStringsHT.Add("Percentage Threshold", OracleSVCRes.GetString(OracleRESStr.PercentageThreshold));
            s_localizedStringsHT.Add("Maximum Transactions", OracleSVCRes.GetString(OracleRESStr.MaximumTransactions));
            s_localizedStringsHT.Add("Minimum Extents", OracleSVCRes.GetString(OracleRESStr.MinimumExtents));
            s_localizedStringsHT.Add("Referenced Table Owner", OracleSVCRes.GetString(OracleRESStr.ReferencedTableOwner));
            s_localizedStringsHT.Add("Partitioned", OracleSVCRes.GetString(OracleRESStr.Partitioned));
            s_localizedStringsHT.Add("Defaulted", OracleSVCRes.GetString(OracleRESStr.Defaulted));
            s_localizedStringsHT.Add("Radix", OracleSVCRes.GetString(OracleRESStr.Radix));
            s_localizedStringsHT.Add("Prefix Length", OracleSVCRes.GetString(OracleRESStr.PrefixLength));
            s_localizedStringsHT.Add("Type Subname", OracleSVCRes.GetString(OracleRESStr.TypeSubname));
            s_localizedStringsHT.Add("Nullable", OracleSVCRes.GetString(OracleRESStr.Property_ColumnNullable_DisplayName));
            s_localizedStringsHT.Add("Name", OracleSVCRes.GetString(OracleRESStr.CaptionName));
            s_localizedStringsHT.Add("XML Schema", OracleSVCRes.GetString(OracleRESStr.MsgXmlSchema));
            s_localizedStringsHT.Add("Columns", OracleSVCRes.GetString(OracleRESStr.CaptionColumns));
            s_localizedStringsHT.Add("Description", OracleSVCRes.GetString(OracleRESStr.CaptionDescription));
            s_localizedStringsHT.Add("Triggering Event", OracleSVCRes.GetString(OracleRESStr.PropNameTriggerEventType));
            s_localizedStringsHT.Add("Trigger Type", OracleSVCRes.GetString(OracleRESStr.PropNameTriggerType));
            s_localizedStringsHT.Add("Char Used", OracleSVCRes.GetString(OracleRESStr.CharUsed));
            s_localizedStringsHT.Add("Data Type", OracleSVCRes.GetString(OracleRESStr.PropNameColumnDataType));
            s_localizedStringsHT.Add("Position", OracleSVCRes.GetString(OracleRESStr.Property_ColumnPosition_DisplayName));
            s_localizedStringsHT.Add("Data Length", OracleSVCRes.GetString(OracleRESStr.DataLength));
            s_localizedStringsHT.Add("In/Out", OracleSVCRes.GetString(OracleRESStr.Property_ParameterInOut_DisplayName));
            s_localizedStringsHT.Add("Status", OracleSVCRes.GetString(OracleRESStr.Property_Status_DisplayName));
            s_localizedStringsHT.Add("Deferred", OracleSVCRes.GetString(OracleRESStr.CaptionConstExecutionDeferred));
            s_localizedStringsHT.Add("Deferrable", OracleSVCRes.GetString(OracleRESStr.PropNameDeferrable));
            s_localizedStringsHT.Add("Index Owner", OracleSVCRes.GetString(OracleRESStr.IndexOwner));
            s_localizedStringsHT.Add("Index Name", OracleSVCRes.GetString(OracleRESStr.IndexName));
            s_localizedStringsHT.Add("Crossedition", OracleSVCRes.GetString(OracleRESStr.Crossedition));
            s_localizedStringsHT.Add("After Statement", OracleSVCRes.GetString(OracleRESStr.AfterStatement));
            s_localizedStringsHT.Add("Before Statement", OracleSVCRes.GetString(OracleRESStr.BeforeStatement));
            s_localizedStringsHT.Add("Before Row", OracleSVCRes.GetString(OracleRESStr.BeforeRow));
            s_localizedStringsHT.Add("After Row", OracleSVCRes.GetString(OracleRESStr.AfterRow));
            s_localizedStringsHT.Add("Instead Of Row", OracleSVCRes.GetString(OracleRESStr.InsteadOfRow));
            s_localizedStringsHT.Add("Fire Once", OracleSVCRes.GetString(OracleRESStr.FireOnce));
            s_localizedStringsHT.Add("Apply Server Only", OracleSVCRes.GetString(OracleRESStr.ApplyServerOnly));
            s_localizedStringsHT.Add("Optimize Level", OracleSVCRes.GetString(OracleRESStr.PropOptimizeLevel));
            s_localizedStringsHT.Add("Debug", OracleSVCRes.GetString(OracleRESStr.PropDebug));
            s_localizedStringsHT.Add("CCFlags", OracleSVCRes.GetString(OracleRESStr.PropCCFlags));
            s_localizedStringsHT.Add("Code Type", OracleSVCRes.GetString(OracleRESStr.PropCodeType));
            s_localizedStringsHT.Add("Overload", OracleSVCRes.GetString(OracleRESStr.PropOverload));
            s_localizedStringsHT.Add("Target Schema", OracleSVCRes.GetString(OracleRESStr.PropTargetSchema));
            s_localizedStringsHT.Add("Arguments", OracleSVCRes.GetString(OracleRESStr.PropArguments));
            s_localizedStringsHT.Add("Column Length", OracleSVCRes.GetString(OracleRESStr.PropColumnLength));
            s_localizedStringsHT.Add("Column Name", OracleSVCRes.GetString(OracleRESStr.PropColumnName));
            s_localizedStringsHT.Add("Column Position", OracleSVCRes.GetString(OracleRESStr.PropColumnPosition));
            s_localizedStringsHT.Add("Descend", OracleSVCRes.GetString(OracleRESStr.PropDescend));
            s_localizedStringsHT.Add("Expression", OracleSVCRes.GetString(OracleRESStr.PropExpression));
            s_localizedStringsHT.Add("Host", OracleSVCRes.GetString(OracleRESStr.PropHost));
            s_localizedStringsHT.Add("NLS Length Semantics", OracleSVCRes.GetString(OracleRESStr.PropNLSLengthSemantics));
            s_localizedStringsHT.Add("Object Name", OracleSVCRes.GetString(OracleRESStr.PropObjectName));
            s_localizedStringsHT.Add("Package Name", OracleSVCRes.GetString(OracleRESStr.PropPackageName));
            s_localizedStringsHT.Add("Package Body", OracleSVCRes.GetString(OracleRESStr.PropPackageBody));
            s_localizedStringsHT.Add("Source", OracleSVCRes.GetString(OracleRESStr.PropSource));
            s_localizedStringsHT.Add("Username", OracleSVCRes.GetString(OracleRESStr.PropUsername));
            s_localizedStringsHT.Add("Join Index", OracleSVCRes.GetString(OracleRESStr.PropJoinIndex));
            s_localizedStringsHT.Add("Owner", OracleSVCRes.GetString(OracleRESStr.PropOwner));
            s_localizedStringsHT.Add("Mapping Table", OracleSVCRes.GetString(OracleRESStr.MappingTable));
            s_localizedStringsHT.Add("OverFlow Segment", OracleSVCRes.GetString(OracleRESStr.OverflowSegment));
            s_localizedStringsHT.Add("IOT TYPE", OracleSVCRes.GetString(OracleRESStr.IOTTable));
            s_localizedStringsHT.Add("Join Condition", OracleSVCRes.GetString(OracleRESStr.JoinCondition));
            s_localizedStringsHT.Add("Referenced Columns", OracleSVCRes.GetString(OracleRESStr.ReferencedColumns));
            s_localizedStringsHT.Add("Referenced Table", OracleSVCRes.GetString(OracleRESStr.ReferencedTable));
        }

        /// <summary>
        /// Returns true only for a node whose Tag is property-difference node data and not
        /// collection-difference node data. A null node, a null Tag or any other node data gives
        /// false, and such a node is kept.
        /// </summary>
        private bool IsDeleteCurrentTreeNode(TreeNode currentNode)
        {
            bool isDeleteNode = false;
            if (null == currentNode)
            {
                return isDeleteNode;
            }
            else
            {
                // The collection type is tested first. Any node it matches is kept, even if the
                // property-difference cast would also succeed.
                OracleScObjectCollectionDifferenceTreeGridControlNodeData aggCollObjNodeData = currentNode.Tag as OracleScObjectCollectionDifferenceTreeGridControlNodeData;
                if (null == aggCollObjNodeData)
                {
                    OracleScObjectPropertyDifferenceTreeGridControlNodeData aggCollPropNodeData = currentNode.Tag as OracleScObjectPropertyDifferenceTreeGridControlNodeData;
                    if (null != aggCollPropNodeData)
                    {
                        isDeleteNode = true;
                    }
                }
            }

            return isDeleteNode;
        }

        /// <summary>
        /// Recursively queues each property-difference node together with its parent. A queued
        /// node's subtree is not walked, because that subtree is removed with it. Kept nodes are
        /// walked into, and each child is passed with the current node as its parent. The lists are
        /// only appended to, so the caller must call DeleteNodes afterwards.
        /// </summary>
        internal void ApplyObjectTypeFilters(ref TreeNode parent, TreeNode currentNode,
            ref ArrayList m_nodesToDelParent, ref ArrayList m_nodesToDelIdx)
        {
            if (null == currentNode)
            {
                return;
            }

            // Records the parent alongside the node, because DeleteNodes removes the node from
            // that parent's Nodes collection.
            if (IsDeleteCurrentTreeNode(currentNode))
            {
               m_nodesToDelParent.Add(parent);
               m_nodesToDelIdx.Add(currentNode);               
            }
            else
            {
                // Passing currentNode by ref does not change it, since no callee reassigns it. It
                // only becomes the parent recorded for the next level.
                for (int i = 0; i < currentNode.Nodes.Count; i++)
                {
                    this.ApplyObjectTypeFilters(ref currentNode, currentNode.Nodes[i],
                        ref m_nodesToDelParent, ref m_nodesToDelIdx);
                }
            }
        }

        /// <summary>
        /// Returns a filtered copy of the processed tree. It clones m_orgTreeRootNode, which
        /// TreeNode.Clone copies with its whole subtree, removes nodes whose difference kind is not
        /// among the current filters, and leaves the stored tree unchanged so the next filter
        /// change starts from the full tree again. m_orgTreeRootNode must not be null here, because
        /// Clone is called on it directly.
        /// </summary>
        internal TreeNode ApplyCategoryFilters()
        {
            TreeNode rootTN;

            // The cast cannot fail for a TreeNode clone. The null check below matters only for a
            // clone that somehow returns null.
            rootTN = m_orgTreeRootNode.Clone() as TreeNode;

            if ((null != rootTN)
                 && (null != rootTN.Nodes))
            {
                if (0 < rootTN.Nodes.Count)
                {
                    ArrayList m_nodesToDelParent = new ArrayList();
                    ArrayList m_nodesToDelIdx = new ArrayList();

                    for (int i = 0; i < rootTN.Nodes.Count; i++)
                    {
                        ApplyFilters(ref rootTN, rootTN.Nodes[i],
                            ref m_nodesToDelParent, ref m_nodesToDelIdx);
                    }

                    // As in the constructor, removal runs after the walk so no loop index is
                    // disturbed.
                    DeleteNodes(m_nodesToDelParent, m_nodesToDelIdx);
                }
            }

            // Refreshes the filter menu on the parent view's top panel on every call, even when
            // the tree had no children to filter.
            m_parentDoc.m_resultsTopPanel.SetFiltersMenuValues();

            return rootTN;
        }

        /// <summary>
        /// Rebuilds the children of the registered model node from the registered schemas, users,
        /// roles and database-trigger nodes, in that order. The schema-trigger node is added as the
        /// last child of the schemas node. Categories missing from the table are skipped. Every
        /// node added here is a detached clone, so it can be placed under a new parent. If the
        /// model entry is the constructor's root itself, this rewrites the caller's tree; otherwise
        /// only a detached copy is changed.
        /// </summary>
        private void ReorganizeTreeAtModelsLevel()
        {
            if (0 == m_allTreeNodes.Count)
            {
                return;
            }

            // The Hashtable indexer returns null for a missing key, and the cast keeps null, so a
            // tree without a model node leaves everything unchanged.
            TreeNode modelTN = m_allTreeNodes[OracleUIVScHelper.s_model] as TreeNode;
            
            if(null == modelTN)
            {
                return;
            }

            // Every existing child of the model node is dropped, including registered categories
            // such as tables or views that are not re-added below.
            modelTN.Nodes.Clear();

            TreeNode tempTN = null;
            
            tempTN = m_allTreeNodes[OracleUIVScHelper.s_schemas] as TreeNode;

            if (null != tempTN)
            {
                // Schema triggers are added under the schemas node, not under the model, and only
                // when the schemas node exists. If there is no schemas node, schema triggers are
                // dropped from the model level.
                TreeNode sctTN = m_allTreeNodes[OracleUIVScHelper.s_schemaTriggers] as TreeNode;
                if (null != sctTN)
                {
                    tempTN.Nodes.Add(sctTN);
                }
                modelTN.Nodes.Add(tempTN);
            }

            // Users, roles and database triggers follow schemas as siblings. The order of these
            // Add calls is the order in which they are shown.
            tempTN = m_allTreeNodes[OracleUIVScHelper.s_users] as TreeNode;

            if (null != tempTN)
            {
                modelTN.Nodes.Add(tempTN);
            }
            tempTN = m_allTreeNodes[OracleUIVScHelper.s_roles] as TreeNode;

            if (null != tempTN)
            {
                modelTN.Nodes.Add(tempTN);
            }

            tempTN = m_allTreeNodes[OracleUIVScHelper.s_dbTriggers] as TreeNode;

            if (null != tempTN)
            {
                modelTN.Nodes.Add(tempTN);
            }

        }

        /// <summary>
        /// Walks the subtree depth-first and replaces captions in place. Collection and aggregate
        /// captions, primary-key fields, check, foreign-key and ref constraints, and the
        /// return-value argument are localized. The model node becomes "source -&gt; target"
        /// connection names and a schema node becomes "left -&gt; right" schema names. Captions
        /// with no table entry keep their text.
        /// </summary>
        internal void ModifyTextInTreeNodes(ref TreeNode currentNode)
        {
            if (null == currentNode)
            {
                return;
            }

            IOracleScTreeGridControlNodeData aggCollObjNodeData = currentNode.Tag as IOracleScTreeGridControlNodeData;

            // A node whose Tag is not tree-grid node data ends the walk for its whole subtree, so
            // none of its descendants are localized.
            if (null == aggCollObjNodeData)
            {
                return;
            }

            // Column 0 holds the difference object. When it is not a base difference, the switch
            // is skipped, but the children are still visited below.
            IOracleScBaseDifference diffObj = aggCollObjNodeData.GetColumnNodeData(0) as IOracleScBaseDifference;

            if (null != diffObj)
            {
                switch (diffObj.ObjectDifferenceType)
                {
                    // Container captions, for example "Tables", are replaced by the resource text
                    // looked up with the current caption as key. Indexing a Hashtable with a
                    // missing key returns null, so unknown captions stay as they are.
                    case OracleScObjectDifferenceType.Collection:
                        {
                            if (null != s_localizedStringsHT[currentNode.Text])
                            {
                                currentNode.Text = s_localizedStringsHT[currentNode.Text].ToString();
                            }

                            break;
                        }
                    case OracleScObjectDifferenceType.Aggregate:
                        {
                            if (null != s_localizedStringsHT[currentNode.Text])
                            {
                                currentNode.Text = s_localizedStringsHT[currentNode.Text].ToString();
                            }

                            break;
                        }
                    // Field differences are renamed only when their descriptor says the field is a
                    // primary-key constraint. All other fields keep their text, even if a table
                    // entry matches.
                    case OracleScObjectDifferenceType.Field:
                        {
                            OracleScFieldPropertyDescriptor fldPropDesc = diffObj.PropertyDescriptor as OracleScFieldPropertyDescriptor;

                            if ((null != fldPropDesc) && (OracleScObjectType.PrimaryKeyConstraint == fldPropDesc.FieldObjectType)
                                && (null != s_localizedStringsHT[currentNode.Text]))
                            {
                                currentNode.Text = s_localizedStringsHT[currentNode.Text].ToString();
                            }                            
                            break;
                        }
                    // The operand on the left is preferred. When the object exists only on the
                    // right side, the right operand supplies the type. This code expects at least
                    // one operand to be set.
                    case OracleScObjectDifferenceType.Object:
                        {
                            IOracleScObject objForLeftRight;
                            if (null == diffObj.LeftOperand)
                            {
                                objForLeftRight = diffObj.RightOperand;
                            }
                            else
                            {
                                objForLeftRight = diffObj.LeftOperand;
                            }

                            switch (objForLeftRight.ObjectType)
                            {
                                case OracleScObjectType.Model:
                                    {
                                         // Replaces the model caption with the parent view's
                                         // source and target connection names.
                                         currentNode.Text = m_parentDoc.SourceConnName + c_sRigthArrow + m_parentDoc.TargetConnName;
                                         break;
                                    }
                                case OracleScObjectType.Schema:
                                    {
                                        // Reads both operands directly, so this expects the schema
                                        // difference to have a left and a right schema.
                                        currentNode.Text = diffObj.LeftOperand.Name + c_sRigthArrow + diffObj.RightOperand.Name;
                                        break;
                                    }
                                // The three constraint kinds share one lookup, keyed by their
                                // current caption.
                                case OracleScObjectType.CheckConstraint:
                                case OracleScObjectType.ForeignKeyConstraint:
                                case OracleScObjectType.RefColumnConstraint:
                                    {
                                        if (null != s_localizedStringsHT[currentNode.Text])
                                        {
                                            currentNode.Text = s_localizedStringsHT[currentNode.Text].ToString();
                                        }
                                        break;
                                    }
                                case OracleScObjectType.FunctionArgument:
                                case OracleScObjectType.PackageMethodArgument:
                                    {
                                        // Only the exact caption "RETURN VALUE" is translated.
                                        // Ordinary argument names stay as they are, even if they
                                        // happen to match another key in the table.
                                        if (currentNode.Text.Equals(c_sReturnValue))
                                        {
                                            if (null != s_localizedStringsHT[c_sReturnValue])
                                            {
                                                currentNode.Text = s_localizedStringsHT[c_sReturnValue].ToString();
                                            }
                                        }
                                        break;
                                    }
                            }

                            break;
                        }
                }
            }
            // Recursion reaches the children after the parent's caption has changed. Each child is
            // looked up by its own text, so a parent's new caption never affects a child's lookup.
            for (int i = 0; i < currentNode.Nodes.Count; i++)
            {
                TreeNode tempTN = currentNode.Nodes[i];
                ModifyTextInTreeNodes(ref tempTN);
            }
        }

        /// <summary>
        /// Records category nodes in m_allTreeNodes under fixed keys, chosen by the collection
        /// element type, the aggregate container type, or a model object difference. The node
        /// passed in is registered as itself. Each child is cloned before recursing, so every
        /// deeper entry is a parentless copy made at that moment. Later edits to the original tree
        /// are not reflected in these copies.
        /// </summary>
        private void FactorTreeIntoHashTable(ref TreeNode tn)
        {
            if (null == tn)
            {
                return;
            }

            // Collection node data is assumed to carry a collection difference in column 0. Other
            // data in that column would make the descriptor read throw.
            OracleScObjectCollectionDifferenceTreeGridControlNodeData aggCollObjNodeData = tn.Tag as OracleScObjectCollectionDifferenceTreeGridControlNodeData;

            if (null != aggCollObjNodeData)
            {
                OracleScObjectCollectionDifference objCollDff = aggCollObjNodeData.GetColumnNodeData(0) as OracleScObjectCollectionDifference;
                OracleScCollectionPropertyDescriptor collPropDsc = objCollDff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;

                if (null != collPropDsc)
                {
                    // Table, view and package-body collections are matched but not registered.
                    // Their aggregate containers are registered in the branch below instead.
                    switch (collPropDsc.ElementObjectType)
                    {
                        case OracleScObjectType.RelationalTable: // Fall down to Table also
                        case OracleScObjectType.IOTTable: // Fall down to Table also
                        case OracleScObjectType.XMLTable: // Fall down to Table also
                        case OracleScObjectType.ObjectTable: // Fall down to Table also
                            {
                                break;
                            }
                        case OracleScObjectType.RelationalView: // Fall down to View also
                        case OracleScObjectType.XMLView: // Fall down to View also
                        case OracleScObjectType.ObjectView: // Fall down to View also
                            {
                                break;
                            }
                        case OracleScObjectType.PackageBody:
                            {
                                break;
                            }
                        case OracleScObjectType.Model:
                            {
                                // A model collection and a model object difference both register
                                // under the same key. The tree must hold only one of them, or
                                // Hashtable.Add throws.
                                m_allTreeNodes.Add(OracleUIVScHelper.s_model, tn);
                                break;
                            }
                        case OracleScObjectType.Function:
                            {
                                m_allTreeNodes.Add(OracleUIVScHelper.s_functions, tn);
                                break;
                            }
                        case OracleScObjectType.Package:
                            {
                                m_allTreeNodes.Add(OracleUIVScHelper.s_packages, tn);
                                break;
                            }
                        case OracleScObjectType.Sequence:
                            {
                                m_allTreeNodes.Add(OracleUIVScHelper.s_sequences, tn);
                                break;
                            }
                        case OracleScObjectType.Schema:
                            {
                                // This is the schemas entry that ReorganizeTreeAtModelsLevel
                                // places under the model node and extends with schema triggers.
                                m_allTreeNodes.Add(OracleUIVScHelper.s_schemas, tn);                            
                                break;
                            }
                        case OracleScObjectType.Role:
                            {
                                m_allTreeNodes.Add(OracleUIVScHelper.s_roles, tn);
                                break;
                            }
                        case OracleScObjectType.User:
                            {
                                m_allTreeNodes.Add(OracleUIVScHelper.s_users, tn);
                                break;
                            }
                        case OracleScObjectType.Synonym:
                            {
                                m_allTreeNodes.Add(OracleUIVScHelper.s_synonymns, tn);
                                break;
                            }
                        case OracleScObjectType.Procedure:
                            {
                                m_allTreeNodes.Add(OracleUIVScHelper.s_procedures, tn);
                                break;
                            }
                        case OracleScObjectType.DbLink:
                            {
                                m_allTreeNodes.Add(OracleUIVScHelper.s_dbLinks, tn);
                                break;
                            }
                        case OracleScObjectType.DatabaseTrigger:
                            {
                                // Database-trigger and schema-trigger collections get their own
                                // keys. This lets ReorganizeTreeAtModelsLevel move them out of
                                // per-schema trigger containers to the model and schemas level.
                                m_allTreeNodes.Add(OracleUIVScHelper.s_dbTriggers, tn);
                                break;
                            }
                        case OracleScObjectType.SchemaTrigger:
                            {
                                m_allTreeNodes.Add(OracleUIVScHelper.s_schemaTriggers, tn);
                                break;
                            }
                    }
                }
            }
            else
            {
                // Aggregate containers are recognized by container type. Only tables, views,
                // triggers and indexes are registered, and any other container type is ignored.
                OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData aggCollAggContNodeData = tn.Tag as OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData;

                if (null != aggCollAggContNodeData)
                {
                    OracleScObjectAggregateContainerDifference aggContDff = aggCollAggContNodeData.GetColumnNodeData(0) as OracleScObjectAggregateContainerDifference;
                    OracleScAggregateContainerPropertyDescriptor aggContPropDsc = aggContDff.PropertyDescriptor as OracleScAggregateContainerPropertyDescriptor;

                    if (null != aggContPropDsc)
                    {
                        switch (aggContPropDsc.AggregateContainerType)
                        {
                            case OracleScAggregateType.Tables:
                                {
                                    m_allTreeNodes.Add(OracleUIVScHelper.s_tables, tn);                                
                                    break;
                                }
                            case OracleScAggregateType.Views:
                                {
                                    m_allTreeNodes.Add(OracleUIVScHelper.s_views, tn);
                                    break;
                                }
                            case OracleScAggregateType.Triggers:
                                {
                                    m_allTreeNodes.Add(OracleUIVScHelper.s_triggers, tn);                                
                                    break;
                                }
                            case OracleScAggregateType.Indexes:
                                {
                                    m_allTreeNodes.Add(OracleUIVScHelper.s_indexes, tn);
                                    break;
                                }
                        }
                    }
                }
                else
                {
                    // A plain object difference counts only when its operand, left preferred and
                    // right otherwise, is the model. Such a node is registered as the model.
                    OracleScObjectDifferenceTreeGridControlNodeData objDiffNodeData = tn.Tag as OracleScObjectDifferenceTreeGridControlNodeData;
                    if (null != objDiffNodeData)
                    {
                        OracleScObjectDifference objDiff = objDiffNodeData.GetColumnNodeData(0) as OracleScObjectDifference;
                        IOracleScObject objForLeftRight;
                        if (null == objDiff.LeftOperand)
                        {
                            objForLeftRight = objDiff.RightOperand;
                        }
                        else
                        {
                            objForLeftRight = objDiff.LeftOperand;
                        }

                        if (OracleScObjectType.Model == objForLeftRight.ObjectType)
                        {
                            m_allTreeNodes.Add(OracleUIVScHelper.s_model, tn);
                        }
                    }
                }
            }

            // Recursing on a clone means the recursive calls register copies. Because each level
            // clones again, no registered descendant is attached to any parent.
            foreach (TreeNode node in tn.Nodes)
            {
                TreeNode tempTN = node.Clone() as TreeNode;
                this.FactorTreeIntoHashTable(ref tempTN);
            } 
        }

        /// <summary>
        /// Decides whether ApplyFilters walks into a node's children. The parameter receives the
        /// node being filtered. It returns true for a null node, a Tag that is not tree-grid node
        /// data, collections, aggregates, and model or schema objects. It returns false for fields,
        /// other objects and any other difference type, so individual objects are filtered as a
        /// whole and never inside.
        /// </summary>
        private bool IsNodeEligibleForFilters(TreeNode parent)
        {
            if(null == parent)
            {
                return true;
            }

            IOracleScTreeGridControlNodeData aggCollObjNodeData = parent.Tag as IOracleScTreeGridControlNodeData;
            
            if (null == aggCollObjNodeData)
            {
                return true;
            }

            IOracleScBaseDifference diffObj = aggCollObjNodeData.GetColumnNodeData(0) as IOracleScBaseDifference;

            if (null != diffObj)
            {
                switch (diffObj.ObjectDifferenceType)
                {
                    // Containers are always walked, so filtering reaches the objects they hold.
                    case OracleScObjectDifferenceType.Collection:
                    case OracleScObjectDifferenceType.Aggregate:
                        {
                            return true;
                        }
                    // Field differences never contain objects that can be filtered, so their
                    // children are skipped.
                    case OracleScObjectDifferenceType.Field:
                        {
                            return false;
                        }
                    // Only model and schema objects are descended into. A table or procedure
                    // object is kept or removed whole.
                    case OracleScObjectDifferenceType.Object:
                        {
                            IOracleScObject objForLeftRight;
                            if (null == diffObj.LeftOperand)
                            {
                                objForLeftRight = diffObj.RightOperand;
                            }
                            else
                            {
                                objForLeftRight = diffObj.LeftOperand;
                            }

                            switch (objForLeftRight.ObjectType)
                            {
                                case OracleScObjectType.Model:
                                case OracleScObjectType.Schema:
                                    {
                                        return true;
                                    }
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            // This is also reached when column 0 holds no base difference, which means such nodes
            // are not walked.
            return false;
        }

        /// <summary>
        /// Queues a node for removal when its difference kind maps to a filter that is not enabled
        /// in the parent view's current filter set, and stops there. Otherwise it recurses into the
        /// node's children when IsNodeEligibleForFilters allows it. For example, with only
        /// "different" enabled, an object that exists only in the target is queued together with
        /// its subtree.
        /// </summary>
        internal void ApplyFilters(ref TreeNode parent, TreeNode curNode,
            ref ArrayList m_nodesToDelParent, ref ArrayList m_nodesToDelIdx)
        {
            SchemaCompareFilters schCompFltr = GetFilterTypeForObjectTypeNode(curNode);

            // Unknown means the node is not an object difference, or is a schema or model. Such
            // nodes are never removed by filtering.
            if ((SchemaCompareFilters.Unknown != schCompFltr)
                && (!m_parentDoc.CurrentFilterValues.ContainsKey(schCompFltr)))
            {
                m_nodesToDelParent.Add(parent);
                m_nodesToDelIdx.Add(curNode);

                return;
            }

            // The eligibility test runs on the current node, not the parent, even though the
            // callee names its parameter parent.
            if (IsNodeEligibleForFilters(curNode))
            {
                for (int i = 0; i < curNode.Nodes.Count; i++)
                {
                    this.ApplyFilters(ref curNode, curNode.Nodes[i],
                        ref m_nodesToDelParent, ref m_nodesToDelIdx);
                }
            }
        }

        /// <summary>
        /// Removes the node at each index of the second list from the parent at the same index of
        /// the first list. Despite its name, the second list holds TreeNodes, not positions. Both
        /// lists must have the same length and order, as ApplyObjectTypeFilters and ApplyFilters
        /// build them.
        /// </summary>
        internal void DeleteNodes(ArrayList nodeCollection, ArrayList indexes)
        {
            if (0 == nodeCollection.Count)
            {
                // Nothing to delete
                return;
            }

            // Removal by node reference, not by position, lets the order of entries stay
            // arbitrary. Removing one node does not invalidate the entries that follow.
            for (int i = 0; i < nodeCollection.Count; i++)
            {
                ( nodeCollection[i] as TreeNode).Nodes.Remove( indexes[i] as TreeNode );
            }
        }

        /// <summary>
        /// Maps an object difference to the filter that must be enabled for it to be shown.
        /// Different becomes DifferentObject, a missing left becomes OnlyInTarget, a missing right
        /// becomes OnlyInSource, and Identical becomes IdenticalObject. Nodes that are not object
        /// differences, and any other difference type, yield Unknown.
        /// </summary>
        internal SchemaCompareFilters GetFilterTypeForObjectTypeNode(TreeNode tn)
        {
            SchemaCompareFilters schCompFltr = SchemaCompareFilters.Unknown;

            OracleScObjectDifferenceTreeGridControlNodeData objDffTGCNodeData = tn.Tag as OracleScObjectDifferenceTreeGridControlNodeData;

            if ( null != objDffTGCNodeData )
            {
                OracleScObjectDifference objDiff = objDffTGCNodeData.GetColumnNodeData(0) as OracleScObjectDifference;
                OracleScObjectCollectionDifference objColl = objDiff.Parent as OracleScObjectCollectionDifference;

                // Checks the difference's parent. Objects held directly in a schema or model
                // collection return Unknown before the type mapping, so schemas and models are
                // never filtered out.
                if (null != objColl)
                {
                    OracleScCollectionPropertyDescriptor collPropDsc = objColl.PropertyDescriptor as OracleScCollectionPropertyDescriptor;

                    if (( OracleScObjectType.Schema == collPropDsc.ElementObjectType ) || ( OracleScObjectType.Model == collPropDsc.ElementObjectType ))
                    {
                        return schCompFltr;
                    }
                }
        
                // Left operands are the source and right operands the target. So a missing left
                // means the object exists only in the target, and a missing right means it exists
                // only in the source.
                switch( objDiff.Type )
                {
                    case OracleScDifferenceType.Different:
                    {
                        schCompFltr = SchemaCompareFilters.DifferentObject;
                        break;
                    }
                    case OracleScDifferenceType.LeftOperandMissing:
                    {
                        schCompFltr = SchemaCompareFilters.OnlyInTarget;
                        break;
                    }
                    case OracleScDifferenceType.RightOperandMissing:
                    {
                        schCompFltr = SchemaCompareFilters.OnlyInSource;
                        break;
                    }

                    case OracleScDifferenceType.Identical:
                    {
                        schCompFltr = SchemaCompareFilters.IdenticalObject;
                        break;
                    }
                }

            }

            return schCompFltr;
        }

        #region Populating data through reflection
        /// <summary>
        /// For each top-level collection of roles or users, clears the children of every role or
        /// user node, leaving only the item rows. Schema collections and other collection kinds are
        /// left alone. A top-level collection whose descriptor is not a collection descriptor ends
        /// the whole loop, so later siblings are not processed.
        /// </summary>
        internal static void AddChildrenFromPropertiesForRoot(ref TreeNode rootNode)
        {
            foreach (TreeNode modelNode in rootNode.Nodes)
            {
                OracleScObjectCollectionDifferenceTreeGridControlNodeData objCollDiffNodeData =
                    modelNode.Tag as OracleScObjectCollectionDifferenceTreeGridControlNodeData;

                if (null != objCollDiffNodeData)
                {
                    OracleScObjectCollectionDifference aggCollDiff = objCollDiffNodeData.GetColumnNodeData(0) as OracleScObjectCollectionDifference;

                    OracleScCollectionPropertyDescriptor collPropDsc =
                        aggCollDiff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;

                    // A return, not a continue, so every remaining top-level node is skipped once
                    // this happens.
                    if (null == collPropDsc)
                    {
                        return;
                    }

                    // Schema collections fall past this block unchanged.
                    if (OracleScObjectType.Schema != collPropDsc.ElementObjectType)
                    {
                        // Roles and users are handled the same way. Each item's subtree is
                        // removed, while the item nodes themselves stay.
                        if (OracleScObjectType.Role == collPropDsc.ElementObjectType)
                        {
                            foreach (TreeNode node in modelNode.Nodes)
                            {
                                node.Nodes.Clear();
                            }
                        }
                        else if (OracleScObjectType.User == collPropDsc.ElementObjectType)
                        {
                            foreach (TreeNode node in modelNode.Nodes)
                            {
                                node.Nodes.Clear();
                            }
                        }
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds one node's children according to its node data. For a triggers container, it
        /// drops database and schema trigger collections. For a function, procedure, package, table
        /// or view collection, it adds an empty placeholder child to each item that has details, so
        /// the item shows an expand button. For an object node, it replaces the children with
        /// arguments, package members, or columns and constraints, and for a schema it removes a
        /// triggers container that has nothing left to show.
        /// </summary>
        internal static void AddRemoveChildrenFromProperties(ref TreeNode curNode)
        {   
            // Populate the node data
            OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData objAggContNodeData = curNode.Tag as OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData;
            
            if (null != objAggContNodeData)
            {
                OracleScObjectAggregateContainerDifference objAggContDiff =
                                          objAggContNodeData.GetColumnNodeData(0) as OracleScObjectAggregateContainerDifference;

                OracleScAggregateContainerPropertyDescriptor aggContPropDsc =
                                          objAggContDiff.PropertyDescriptor as OracleScAggregateContainerPropertyDescriptor;
                // Only the triggers container is pruned. Its database and schema trigger
                // collections are shown at the model and schemas level by
                // ReorganizeTreeAtModelsLevel.
                if ((null != aggContPropDsc) && (OracleScAggregateType.Triggers == aggContPropDsc.AggregateContainerType))
                {
                    // Nodes are collected first and removed after the loop, because removing from
                    // curNode.Nodes inside a foreach over it would break the enumeration.
                    List<TreeNode> nodesToRem = new List<TreeNode>();
                    foreach (TreeNode node in curNode.Nodes)
                    {
                        OracleScObjectCollectionDifferenceTreeGridControlNodeData objCollDiffNodeData =
                            node.Tag as OracleScObjectCollectionDifferenceTreeGridControlNodeData;

                        if (null != objCollDiffNodeData)
                        {
                            OracleScObjectCollectionDifference aggCollDiff = objCollDiffNodeData.GetColumnNodeData(0) as OracleScObjectCollectionDifference;

                            OracleScCollectionPropertyDescriptor collPropDsc =
                                aggCollDiff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;

                            if (null != collPropDsc)
                            {
                                if ((OracleScObjectType.DatabaseTrigger == collPropDsc.ElementObjectType)
                                    || (OracleScObjectType.SchemaTrigger == collPropDsc.ElementObjectType))
                                {
                                    nodesToRem.Add(node);
                                }
                            }
                        }
                    }

                    foreach (TreeNode node in nodesToRem)
                    {
                        curNode.Nodes.Remove(node);
                    }
                }
            }
            else
            {
                OracleScObjectCollectionDifferenceTreeGridControlNodeData objCollNodeData = curNode.Tag as OracleScObjectCollectionDifferenceTreeGridControlNodeData;
            
                if (null != objCollNodeData)
                {
                    OracleScObjectCollectionDifference objCollDiff =
                        objCollNodeData.GetColumnNodeData(0) as OracleScObjectCollectionDifference;

                    OracleScCollectionPropertyDescriptor objCollPropDsc =
                        objCollDiff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;

                    // The placeholder is a child with empty text. It is only a marker that makes
                    // the item expandable; the real children come from the object-node branch
                    // below.
                    switch (objCollPropDsc.ElementObjectType)
                    {
                        case OracleScObjectType.Function:
                        {
                            foreach (TreeNode node in curNode.Nodes)
                            {
                                if (DoesMethodHasChildren(node, OracleScObjectType.FunctionArgument))
                                {
                                    // Added only when the function has a non-empty argument
                                    // collection. A function without arguments shows no expand
                                    // button.
                                    node.Nodes.Add(string.Empty);
                                }
                            }

                            break;
                        }
                        case OracleScObjectType.Procedure:
                        {
                            foreach (TreeNode node in curNode.Nodes)
                            {
                                if (DoesMethodHasChildren(node, OracleScObjectType.ProcedureArgument))
                                {
                                    node.Nodes.Add(string.Empty);
                                }
                            }
                            break;
                        }
                        case OracleScObjectType.Package:
                        {
                            foreach (TreeNode node in curNode.Nodes)
                            {
                                if (DoesPackageHasChildren(node))
                                {
                                    node.Nodes.Add(string.Empty);
                                }
                            }
                            break;
                        }
                        // Table and view collections get placeholders only when they sit directly
                        // under a Tables or Views aggregate container. This branch reads
                        // curNode.Parent, so the node must have a parent.
                        case OracleScObjectType.RelationalTable:
                        case OracleScObjectType.XMLTable:
                        case OracleScObjectType.RelationalView:
                        case OracleScObjectType.XMLView:
                        {
                            OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData parentAggContNodeData =
                               curNode.Parent.Tag as OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData;

                            if (null != parentAggContNodeData)
                            {
                                OracleScObjectAggregateContainerDifference objAggContDiff =
                                      parentAggContNodeData.GetColumnNodeData(0) as OracleScObjectAggregateContainerDifference;

                                OracleScAggregateContainerPropertyDescriptor aggContPropDsc =
                                      objAggContDiff.PropertyDescriptor as OracleScAggregateContainerPropertyDescriptor;

                                if ((null != aggContPropDsc) && (OracleScAggregateType.Tables == aggContPropDsc.AggregateContainerType || OracleScAggregateType.Views == aggContPropDsc.AggregateContainerType))
                                {
                                    foreach (TreeNode node in curNode.Nodes)
                                    {
                                        if (DoesTableViewHasChildren(node))
                                        {
                                            node.Nodes.Add(string.Empty);
                                        }
                                    }
                                }
                            }
                            
                            break;
                        }
                    }
                }
                else
                {
                    OracleScObjectDifferenceTreeGridControlNodeData objDiffNodeData = curNode.Tag as OracleScObjectDifferenceTreeGridControlNodeData;
                    // Object nodes are handled only when they have a parent. A root object node is
                    // left unchanged.
                    if ((null != curNode.Parent) && (null != objDiffNodeData))
                    {
                        // A grandparent that is a Tables or Views container marks this node as a
                        // table or view item. Its existing children, such as a placeholder, are
                        // replaced by sorted columns and constraints.
                        if ((null != curNode.Parent.Parent) && (curNode.Parent.Parent.Tag is OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData))
                        {
                            OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData grandParentAggContNodeData =
                                     curNode.Parent.Parent.Tag as OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData;

                            OracleScObjectAggregateContainerDifference objAggContDiff =
                                grandParentAggContNodeData.GetColumnNodeData(0) as OracleScObjectAggregateContainerDifference;

                            OracleScAggregateContainerPropertyDescriptor aggContPropDsc =
                                objAggContDiff.PropertyDescriptor as OracleScAggregateContainerPropertyDescriptor;

                            if (OracleScAggregateType.Tables == aggContPropDsc.AggregateContainerType ||
                                OracleScAggregateType.Views == aggContPropDsc.AggregateContainerType)
                            {
                                curNode.Nodes.Clear();
                                AddConstraintsAndColumnsToNode(ref curNode);
                            }
                        }

                        // This test runs independently of the grandparent test above, and it picks
                        // the content by the element type of the parent collection.
                        if (curNode.Parent.Tag is OracleScObjectCollectionDifferenceTreeGridControlNodeData)
                        {
                            OracleScObjectCollectionDifferenceTreeGridControlNodeData objCollDiffNodeData =
                                curNode.Parent.Tag as OracleScObjectCollectionDifferenceTreeGridControlNodeData;

                            OracleScObjectCollectionDifference objCollDiff =
                                objCollDiffNodeData.GetColumnNodeData(0) as OracleScObjectCollectionDifference;

                            OracleScCollectionPropertyDescriptor collPropDsc =
                                objCollDiff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;

                            // Each case clears the current children first, so a placeholder added
                            // earlier is replaced and not kept beside the real children.
                            switch (collPropDsc.ElementObjectType)
                            {
                                case OracleScObjectType.Function:
                                {
                                    curNode.Nodes.Clear();
                                    AddParamsToNode(ref curNode, OracleScObjectType.FunctionArgument);
                                    break;
                                }
                                case OracleScObjectType.Procedure:
                                {
                                    curNode.Nodes.Clear();
                                    AddParamsToNode(ref curNode, OracleScObjectType.ProcedureArgument);
                                    break;
                                }
                                case OracleScObjectType.Package:
                                {
                                    curNode.Nodes.Clear();
                                    AddPackageDataToNode(ref curNode);
                                    break;
                                }
                                // For a schema object, the first child triggers container whose
                                // children are only database or schema trigger collections is
                                // removed. Those triggers are shown elsewhere, so the container
                                // would appear empty.
                                case OracleScObjectType.Schema:
                                {
                                    List<TreeNode> nodesToRem = new List<TreeNode>();
                                    foreach (TreeNode node in curNode.Nodes)
                                    {
                                        OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData childAggContNodeData =
                                            node.Tag as OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData;

                                        if (null != childAggContNodeData)
                                        {
                                            OracleScObjectAggregateContainerDifference childAggContDiff =
                                                childAggContNodeData.GetColumnNodeData(0) as OracleScObjectAggregateContainerDifference;

                                            OracleScAggregateContainerPropertyDescriptor childAggContPropDsc =
                                                childAggContDiff.PropertyDescriptor as OracleScAggregateContainerPropertyDescriptor;

                                            if ((OracleScAggregateType.Triggers == childAggContPropDsc.AggregateContainerType)
                                                && (null != childAggContDiff.Children))
                                            {
                                                // Counts the container's children and subtracts the
                                                // database and schema trigger collections. For
                                                // example, 2 children that are a database-trigger
                                                // and a schema-trigger collection give 2 - 2 = 0,
                                                // and the container is removed. A container with
                                                // zero children also gives 0 and is removed.
                                                int remainingCount = childAggContDiff.Children.Count;
                                                foreach (IOracleScBaseDifference diff in childAggContDiff.Children)
                                                {
                                                    if (diff is OracleScObjectCollectionDifference)
                                                    {
                                                        OracleScCollectionPropertyDescriptor trigCollPropDsc =
                                                            diff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;

                                                        if ((OracleScObjectType.DatabaseTrigger == trigCollPropDsc.ElementObjectType)
                                                            || (OracleScObjectType.SchemaTrigger == trigCollPropDsc.ElementObjectType))
                                                        {
                                                            remainingCount--;
                                                        }
                                                    }
                                                }

                                                // The break leaves the scan over curNode.Nodes, so
                                                // at most one container is queued.
                                                if (0 >= remainingCount)
                                                {
                                                    nodesToRem.Add(node);
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // Only the first queued node is removed, which matches the
                                    // single node the scan can queue.
                                    if (0 < nodesToRem.Count)
                                    {
                                        curNode.Nodes.Remove(nodesToRem[0]);
                                    }
                                    break;
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the package difference has a non-empty package-method collection or a
        /// package-body field difference. This decides whether AddRemoveChildrenFromProperties
        /// gives the package a placeholder child.
        /// </summary>
        private static bool DoesPackageHasChildren(TreeNode packg)
        {
            OracleScObjectDifferenceTreeGridControlNodeData objDiffNodeData =
                                packg.Tag as OracleScObjectDifferenceTreeGridControlNodeData;

            if (null != objDiffNodeData)
            {
                OracleScObjectDifference objDiff = objDiffNodeData.GetColumnNodeData(0) as OracleScObjectDifference;

                if (null != objDiff)
                {
                    foreach (IOracleScBaseDifference diff in objDiff.Children)
                    {
                        OracleScObjectCollectionDifference objCollDiff = diff as OracleScObjectCollectionDifference;
                        // A collection with children is checked for the method element type. The
                        // loop below returns on its first element, which the count test already
                        // guarantees exists.
                        if ( (null != objCollDiff) && (null != objCollDiff.Children) && (0 < objCollDiff.Children.Count) )
                        {
                            OracleScCollectionPropertyDescriptor collPropDsc = objCollDiff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;
                            if ((null != collPropDsc) && (OracleScObjectType.PackageMethod == collPropDsc.ElementObjectType))
                            {
                                foreach (IOracleScBaseDifference prop in diff.Children)
                                {
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            // Empty collections and non-collection children reach this branch.
                            // Only a field whose descriptor says it is the package body counts.
                            OracleScObjectFieldDifference objFldDiff = diff as OracleScObjectFieldDifference;
                            if (null != objFldDiff)
                            {
                                OracleScFieldPropertyDescriptor fldPropDsc = objFldDiff.PropertyDescriptor as OracleScFieldPropertyDescriptor;

                                if ((null != fldPropDsc) && (OracleScObjectType.PackageBody == fldPropDsc.FieldObjectType))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when the method's difference has a non-empty collection whose element type
        /// equals argumentObjectType, for example FunctionArgument for a function. Other
        /// collections, empty collections and missing node data give false.
        /// </summary>
        private static bool DoesMethodHasChildren(TreeNode method, OracleScObjectType argumentObjectType)
        {
            // Populate the node data
            OracleScObjectDifferenceTreeGridControlNodeData methdCollObjNodeData =
                                method.Tag as OracleScObjectDifferenceTreeGridControlNodeData;

            if (null != methdCollObjNodeData)
            {
                OracleScObjectDifference objDiff = methdCollObjNodeData.GetColumnNodeData(0) as OracleScObjectDifference;

                if (null != objDiff)
                {
                    foreach (IOracleScBaseDifference diff in objDiff.Children)
                    {
                        OracleScObjectCollectionDifference objCollDiff = diff as OracleScObjectCollectionDifference;
                        if ((null != objCollDiff) && (null != objCollDiff.Children) && (0 < objCollDiff.Children.Count))
                        {
                            OracleScCollectionPropertyDescriptor collPropDsc = objCollDiff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;
                            if ((null != collPropDsc) && collPropDsc.ElementObjectType == argumentObjectType)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when a table or view difference has a non-empty column collection, or a
        /// table-constraints container holding a constraint with at least one child. Property
        /// differences are skipped, and other non-empty collections do not count.
        /// </summary>
        private static bool DoesTableViewHasChildren(TreeNode tableView)
        {
            // Populate the node data
            OracleScObjectDifferenceTreeGridControlNodeData tblCollObjNodeData =
                                tableView.Tag as OracleScObjectDifferenceTreeGridControlNodeData;

            if (null != tblCollObjNodeData)
            {
                OracleScObjectDifference objDiff = tblCollObjNodeData.GetColumnNodeData(0) as OracleScObjectDifference;

                if (null != objDiff)
                {
                    foreach (IOracleScBaseDifference aggCont in objDiff.Children)
                    {
                        // Property differences are scalar attributes and never make the node
                        // expandable.
                        if (!(aggCont is OracleScObjectPropertyDifference))
                        {
                            OracleScObjectCollectionDifference objCollDiff = aggCont as OracleScObjectCollectionDifference;
                            // A non-empty collection decides the result at once when it holds
                            // columns. Any other non-empty collection moves on to the next child.
                            if ((null != objCollDiff) && (null != objCollDiff.Children) && (0 < objCollDiff.Children.Count))
                            {
                                OracleScCollectionPropertyDescriptor collPropDsc = objCollDiff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;
                                if ((null != collPropDsc) && 
                                    ((OracleScObjectType.TableColumn == collPropDsc.ElementObjectType) || (OracleScObjectType.ViewColumn == collPropDsc.ElementObjectType)))
                                {                                    
                                        return true;                                    
                                }
                                continue;
                            }
                            else
                            {
                                // Empty collections and non-collections are tested as aggregate
                                // containers. Only the table-constraints container is inspected.
                                OracleScObjectAggregateContainerDifference objAggCont = aggCont as OracleScObjectAggregateContainerDifference;
                                if (null != objAggCont)
                                {
                                    OracleScAggregateContainerPropertyDescriptor aggContPropDsc = objAggCont.PropertyDescriptor as OracleScAggregateContainerPropertyDescriptor;
                                    if ((null != aggContPropDsc) && (OracleScAggregateType.TableConstraints == aggContPropDsc.AggregateContainerType))
                                    {
                                        foreach (IOracleScBaseDifference cnstrt in aggCont.Children)
                                        {
                                            OracleScObjectFieldDifference objFldDiff = cnstrt as OracleScObjectFieldDifference;
                                            // A non-field constraint counts if it has any child. A
                                            // field constraint counts only if its Children is
                                            // non-null and non-empty.
                                            if (null == objFldDiff)
                                            {
                                                foreach (IOracleScBaseDifference cnstrtParam in cnstrt.Children)
                                                {
                                                    return true;
                                                }
                                            }
                                            else
                                            {
                                                if( (null != objFldDiff.Children) && (0 < objFldDiff.Children.Count))
                                                {
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces the node's children with its argument nodes. Source-side arguments come first
        /// in position order, followed by target-only arguments in position order. Only the three
        /// argument types are accepted, and any other type returns without changes.
        /// </summary>
        private static void AddParamsToNode(ref TreeNode tn, OracleScObjectType objtype)
        {
            // The type filter runs before any node data is read, so a non-argument type leaves the
            // node untouched.
            switch (objtype)
            {
                case OracleScObjectType.ProcedureArgument:
                case OracleScObjectType.FunctionArgument:
                case OracleScObjectType.PackageMethodArgument:
                    {
                        break;
                    }
                default:
                    {
                        return;
                    }
            }

            // Populate the node data
            OracleScObjectDifferenceTreeGridControlNodeData objDiffNodeData =
                                tn.Tag as OracleScObjectDifferenceTreeGridControlNodeData;

            if (null != objDiffNodeData)
            {
                OracleScObjectDifference objDiff = objDiffNodeData.GetColumnNodeData(0) as OracleScObjectDifference;

                if (null != objDiff)
                {
                    // The translated details tree is built once and cached on the node data. Later
                    // expansions of the same node reuse it.
                    if (null == objDiffNodeData.DetailsTreeNode)
                    {
                        OracleScObjectDifferenceToTreeNodeTranslator objToTnTrnsltr =
                                new OracleScObjectDifferenceToTreeNodeTranslator(UInt32.MaxValue);

                        objDiffNodeData.DetailsTreeNode = objToTnTrnsltr.TranslateDifference(objDiff);
                    }


                    // Two sorted maps keep source-side and target-only arguments apart.
                    // SortedDictionary.Add throws on a duplicate key, so two arguments on the same
                    // side must not share a position.
                    SortedDictionary<decimal?, TreeNode> sortedList = new SortedDictionary<decimal?, TreeNode>();
                    SortedDictionary<decimal?, TreeNode> sortedListForDest = new SortedDictionary<decimal?, TreeNode>();
                    decimal colOrd;
                    bool isSrc;
                    TreeNode newObjRoot = objDiffNodeData.DetailsTreeNode;

                    foreach (TreeNode childTn in newObjRoot.Nodes)
                    {
                        OracleScObjectCollectionDifferenceTreeGridControlNodeData colTGNodeData = childTn.Tag as OracleScObjectCollectionDifferenceTreeGridControlNodeData;
                        if (null != colTGNodeData)
                        {
                            OracleScObjectCollectionDifference objCollDiff = colTGNodeData.GetColumnNodeData(0) as OracleScObjectCollectionDifference;

                            OracleScCollectionPropertyDescriptor collPropDsc = objCollDiff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;

                            if ((null != collPropDsc) && (collPropDsc.ElementObjectType == objtype))
                            {
                                foreach (TreeNode method in childTn.Nodes)
                                {                                   
                                    // Each argument is cleared of its own children, so only one
                                    // level is shown under the method.
                                    method.Nodes.Clear();
                                    colOrd = GetParamOrdinal(method, out isSrc);

                                    if (isSrc)
                                    {
                                        sortedList.Add(colOrd, method);
                                    }
                                    else
                                    {
                                        sortedListForDest.Add(colOrd, method);
                                    }
                                }

                                // The array is sized from the collection node's child count and
                                // filled with source entries first, then target-only entries. For
                                // example, source positions 2 and 1 plus a target-only position 1
                                // give the order source 1, source 2, target 1.
                                TreeNode[] nodes = new TreeNode[childTn.Nodes.Count];
                                int i = 0;
                                
                                foreach (TreeNode node in sortedList.Values)
                                {
                                    nodes[i++] = node;
                                }

                                foreach (TreeNode node in sortedListForDest.Values)
                                {
                                    nodes[i++] = node;
                                }

                                if (0 < nodes.Length)
                                {
                                    tn.Nodes.AddRange(nodes);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an argument's position and reports which side it was taken from. Identical,
        /// different and source-only arguments use the left operand and set isSource. A target-only
        /// argument uses the right operand. A null node, other node data or another difference type
        /// returns 0 with isSource false.
        /// </summary>
        private static decimal GetParamOrdinal(TreeNode col, out bool isSource)
        {
            isSource = false;
            if(null == col)
            {
                return 0;
            }
            OracleScObjectDifferenceTreeGridControlNodeData objDiffNodeData =
                        col.Tag as OracleScObjectDifferenceTreeGridControlNodeData;

            if (null != objDiffNodeData)
            {
                OracleScObjectDifference objDiff = objDiffNodeData.GetColumnNodeData(0) as OracleScObjectDifference;

                // The operand must be a code-object argument. The casts are not checked, so any
                // other operand type throws when Position is read.
                switch (objDiff.Type)
                {
                    case OracleScDifferenceType.Identical:
                    case OracleScDifferenceType.Different:
                    case OracleScDifferenceType.RightOperandMissing:
                        {
                            isSource = true;
                            return (objDiff.LeftOperand as OracleScCodeObjectArgument).Position;
                        }
                    // isSource stays false here, which sends target-only arguments to the second
                    // map in AddParamsToNode.
                    case OracleScDifferenceType.LeftOperandMissing:
                        {
                            return (objDiff.RightOperand as OracleScCodeObjectArgument).Position;
                        }
                }
            }

            return 0;
        }

        /// <summary>
        /// Fills a package node from its cached details tree. Each package method is cloned without
        /// its children and given its sorted arguments, then appended. A package-body field is
        /// cloned without children and inserted at index 0, so it always comes before the methods.
        /// </summary>
        private static void AddPackageDataToNode(ref TreeNode tn)
        {
            // Populate the node data
            OracleScObjectDifferenceTreeGridControlNodeData objDiffNodeData =
                                tn.Tag as OracleScObjectDifferenceTreeGridControlNodeData;

            if (null != objDiffNodeData)
            {
                OracleScObjectDifference objDiff = objDiffNodeData.GetColumnNodeData(0) as OracleScObjectDifference;

                if (null != objDiff)
                {
                    // Same lazy build and caching as in AddParamsToNode, keeping one details tree
                    // per package node data.
                    if (null == objDiffNodeData.DetailsTreeNode)
                    {
                        OracleScObjectDifferenceToTreeNodeTranslator objToTnTrnsltr =
                                new OracleScObjectDifferenceToTreeNodeTranslator(UInt32.MaxValue);

                        objDiffNodeData.DetailsTreeNode = objToTnTrnsltr.TranslateDifference(objDiff);
                    }

                    TreeNode newObjRoot = objDiffNodeData.DetailsTreeNode;

                    foreach (TreeNode childTn in newObjRoot.Nodes)
                    {
                        OracleScObjectCollectionDifferenceTreeGridControlNodeData colTGNodeData = childTn.Tag as OracleScObjectCollectionDifferenceTreeGridControlNodeData;
                        if (null != colTGNodeData)
                        {
                            OracleScObjectCollectionDifference objCollDiff = colTGNodeData.GetColumnNodeData(0) as OracleScObjectCollectionDifference;

                            OracleScCollectionPropertyDescriptor collPropDsc = objCollDiff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;

                            if ((null != collPropDsc) && (collPropDsc.ElementObjectType == OracleScObjectType.PackageMethod))
                            {
                                foreach (TreeNode method in childTn.Nodes)
                                {
                                    // The method is cloned so the clone's Tag can drive
                                    // AddParamsToNode. Adding the clone leaves the cached details
                                    // tree unchanged.
                                    TreeNode tempTN = method.Clone() as TreeNode;
                                    tempTN.Nodes.Clear();
                                    AddParamsToNode(ref tempTN, OracleScObjectType.PackageMethodArgument);
                                    tn.Nodes.Add(tempTN);
                                }
                            }
                        }
                        else
                        {
                            OracleScObjectFieldDifferenceTreeGridControlNodeData fldDifTGNodeData = childTn.Tag as OracleScObjectFieldDifferenceTreeGridControlNodeData;
                            if (null != fldDifTGNodeData)
                            {
                                OracleScObjectFieldDifference objFldDiff = fldDifTGNodeData.GetColumnNodeData(0) as OracleScObjectFieldDifference;

                                OracleScFieldPropertyDescriptor fldPropDsc = objFldDiff.PropertyDescriptor as OracleScFieldPropertyDescriptor;

                                if ((null != fldPropDsc) && (fldPropDsc.FieldObjectType == OracleScObjectType.PackageBody))
                                {
                                    TreeNode tempTN = childTn.Clone() as TreeNode;
                                    tempTN.Nodes.Clear();
                                    // Inserting at 0 puts the body first, even when the details
                                    // tree lists it after the methods.
                                    tn.Nodes.Insert(0, tempTN);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a table or view node from its cached details tree. Column nodes are added without
        /// their children, source columns by ColumnID and then target-only columns by ColumnID.
        /// Constraints are gathered under a copied constraints container, renamed to "name (kind)"
        /// and sorted by caption. Property differences are skipped, and empty column collections
        /// add nothing.
        /// </summary>
        private static void AddConstraintsAndColumnsToNode(ref TreeNode tn)
        {
            // Populate the node data
            OracleScObjectDifferenceTreeGridControlNodeData objDiffNodeData =
                                tn.Tag as OracleScObjectDifferenceTreeGridControlNodeData;

            if (null != objDiffNodeData)
            {
                OracleScObjectDifference objDiff = objDiffNodeData.GetColumnNodeData(0) as OracleScObjectDifference;

                if (null != objDiff)
                {
                    // The translator is created on every call because it is also used below to
                    // test each constraint field difference, even when the details tree is already
                    // cached.
                    OracleScObjectDifferenceToTreeNodeTranslator objToTnTrnsltr =
                            new OracleScObjectDifferenceToTreeNodeTranslator(UInt32.MaxValue);

                    if (null == objDiffNodeData.DetailsTreeNode)
                    {                        
                        objDiffNodeData.DetailsTreeNode = objToTnTrnsltr.TranslateDifference(objDiff);
                    }

                    TreeNode newObjRoot = objDiffNodeData.DetailsTreeNode;

                    foreach (TreeNode childTn in newObjRoot.Nodes)
                    {
                        // Property-difference rows are left out, so only columns and constraints
                        // appear under the table or view.
                        if (childTn.Tag is OracleScObjectPropertyDifferenceTreeGridControlNodeData)
                        {
                            continue;
                        }

                        OracleScObjectCollectionDifferenceTreeGridControlNodeData colTGNodeData = childTn.Tag as OracleScObjectCollectionDifferenceTreeGridControlNodeData;
                        // Only collections with at least one child take the column path. Other
                        // nodes, including empty collections, are tried as an aggregate container
                        // below.
                        if ((null != colTGNodeData) && (0 < childTn.Nodes.Count))
                        {
                            OracleScObjectCollectionDifference objCollDiff = colTGNodeData.GetColumnNodeData(0) as OracleScObjectCollectionDifference;

                            OracleScCollectionPropertyDescriptor collPropDsc = objCollDiff.PropertyDescriptor as OracleScCollectionPropertyDescriptor;

                            if ((null != collPropDsc) && ((collPropDsc.ElementObjectType == OracleScObjectType.TableColumn)
                                                        || (collPropDsc.ElementObjectType == OracleScObjectType.ViewColumn)))
                            {
                                // The column collection is cloned before its columns are cleared,
                                // so the cached details tree keeps its full column subtrees for
                                // later use.
                                TreeNode tempTn = childTn.Clone() as TreeNode;
                                SortedDictionary<decimal?, TreeNode> sortedList = new SortedDictionary<decimal?, TreeNode>();
                                SortedDictionary<decimal?, TreeNode> sortedListForDest = new SortedDictionary<decimal?, TreeNode>();
                                decimal? colOrd;
                                bool isSrc;

                                foreach (TreeNode col in tempTn.Nodes)
                                {
                                    col.Nodes.Clear();
                                    // Column IDs are sorted separately for source-side and
                                    // target-only columns. A repeated ID on one side makes
                                    // SortedDictionary.Add throw.
                                    colOrd = GetColumnOrdinal(col, out isSrc);
                                    if (isSrc)
                                    {
                                        sortedList.Add(colOrd, col);
                                    }
                                    else
                                    {
                                        sortedListForDest.Add(colOrd, col);
                                    }
                                }

                                TreeNode[] nodes = new TreeNode[tempTn.Nodes.Count];
                                int i = 0;

                                foreach (TreeNode node in sortedList.Values)
                                {
                                    nodes[i++] = node;
                                }

                                foreach (TreeNode node in sortedListForDest.Values)
                                {
                                    nodes[i++] = node;
                                }

                                if (0 < nodes.Length)
                                {
                                    tn.Nodes.AddRange(nodes);
                                }                                
                            }
                        }
                        else
                        {
                            OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData aggContTGNodeData = childTn.Tag as OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData;

                            if (null != aggContTGNodeData)
                            {
                                OracleScObjectAggregateContainerDifference aggContDiff = aggContTGNodeData.GetColumnNodeData(0) as OracleScObjectAggregateContainerDifference;

                                OracleScAggregateContainerPropertyDescriptor aggContPropDsc = aggContDiff.PropertyDescriptor as OracleScAggregateContainerPropertyDescriptor;

                                // Constraints are collected by their final caption. SortedList
                                // orders them with the default string comparer, and its Add throws
                                // on a duplicate key.
                                SortedList<string, TreeNode> sortedList = new SortedList<string, TreeNode>();

                                if ((null != aggContPropDsc) && (aggContPropDsc.AggregateContainerType == OracleScAggregateType.TableConstraints))
                                {
                                    // An empty copy of the container receives the sorted
                                    // constraints. The walk itself runs over a second clone, so
                                    // renaming never touches the cached details tree and repeated
                                    // calls do not prefix names twice.
                                    TreeNode aggNode = childTn.Clone() as TreeNode;
                                    aggNode.Nodes.Clear();
                                    // A new clone is made here just for iteration. Its renamed
                                    // children are moved into aggNode through the sorted list.
                                    foreach (TreeNode constrt in (childTn.Clone() as TreeNode).Nodes)
                                    {
                                        OracleScObjectFieldDifferenceTreeGridControlNodeData objFldDiffNodeData =
                                                    constrt.Tag as OracleScObjectFieldDifferenceTreeGridControlNodeData;
                                        if (null == objFldDiffNodeData)
                                        {
                                            // The counter restarts at 1 for each constraint group.
                                            // It only changes the sort key of repeated captions,
                                            // not the text shown.
                                            int cnt = 1;
                                            foreach (TreeNode prop in constrt.Nodes)
                                            {
                                                prop.Nodes.Clear();
                                                // The caption becomes the constraint name, a space
                                                // and the old caption in brackets. For example,
                                                // "Check" on constraint EMP_CHK becomes "EMP_CHK
                                                // (Check)".
                                                prop.Text = GetConstraintName(prop) + c_sSpace + c_sLeftBrace + prop.Text + c_sRigthBrace ;

                                                // A second "EMP_CHK (Check)" in the same group is
                                                // stored under the key "EMP_CHK (Check)1" while
                                                // keeping its visible text, so both entries survive
                                                // in the sorted list.
                                                if (sortedList.ContainsKey(prop.Text))
                                                {
                                                    sortedList.Add(prop.Text + cnt++, prop);
                                                    continue;
                                                }
                                                
                                                sortedList.Add(prop.Text, prop);
                                            }
                                            continue;
                                        }

                                        OracleScObjectFieldDifference objFldDiff = objFldDiffNodeData.GetColumnNodeData(0) as OracleScObjectFieldDifference;
                                        // The field difference is translated only to test whether
                                        // it has detail rows. The translated tree itself is not
                                        // used.
                                        TreeNode cnstrtPropTN = objToTnTrnsltr.TranslateDifference(objFldDiff);
                                        // A field constraint without detail rows is left out of
                                        // the constraints container.
                                        if ((null != cnstrtPropTN) && (0 < cnstrtPropTN.Nodes.Count))
                                        {
                                            constrt.Nodes.Clear();
                                            constrt.Text = GetConstraintName(constrt) + c_sSpace + c_sLeftBrace + constrt.Text + c_sRigthBrace ;
                                            sortedList.Add(constrt.Text, constrt);
                                        }
                                    }

                                    // The container is added only when it would contain at least
                                    // one constraint, so a table without constraint details shows
                                    // no empty constraints node.
                                    if (0 < sortedList.Count)
                                    {
                                        foreach (string st in sortedList.Keys)
                                        {
                                            aggNode.Nodes.Add(sortedList[st]);
                                        }
                                        tn.Nodes.Add(aggNode);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like GetParamOrdinal, but reads ColumnID from the operand as a table column.
        /// Source-side columns report isSource true. A null node, other node data or another
        /// difference type returns 0 with isSource false.
        /// </summary>
        private static decimal? GetColumnOrdinal(TreeNode col, out bool isSource)
        {
            isSource = false;
            if (null == col)
            {
                return 0;
            }

            OracleScObjectDifferenceTreeGridControlNodeData objDiffNodeData =
                        col.Tag as OracleScObjectDifferenceTreeGridControlNodeData;

            if (null != objDiffNodeData)
            {
                OracleScObjectDifference objDiff = objDiffNodeData.GetColumnNodeData(0) as OracleScObjectDifference;

                switch (objDiff.Type)
                {
                    case OracleScDifferenceType.Identical:
                    case OracleScDifferenceType.Different:
                    case OracleScDifferenceType.RightOperandMissing:
                        {
                            isSource = true;
                            return (objDiff.LeftOperand as OracleScTableColumn).ColumnID;                            
                        }
                    case OracleScDifferenceType.LeftOperandMissing:
                        {
                            return (objDiff.RightOperand as OracleScTableColumn).ColumnID;                            
                        }
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the name of the constraint behind a node. For field node data, it reads the
        /// first child difference; for object node data, it reads the object difference. The left
        /// operand is preferred and the right is used when the left is missing. Anything else,
        /// including a field with no children, gives an empty string.
        /// </summary>
        private static string GetConstraintName(TreeNode constraint)
        {
            if (null == constraint)
            {
                return String.Empty;
            }

            OracleScObjectFieldDifferenceTreeGridControlNodeData fldDiffTGCnodeData =
                                constraint.Tag as OracleScObjectFieldDifferenceTreeGridControlNodeData;
            if (null != fldDiffTGCnodeData)
            {
                OracleScObjectFieldDifference objFldDiff = fldDiffTGCnodeData.GetColumnNodeData(0) as OracleScObjectFieldDifference;

                // Only the first child is read, because the loop returns inside its first pass.
                foreach (IOracleScBaseDifference diff in objFldDiff.Children)
                {
                    OracleScConstraint cnstrt = diff.LeftOperand != null ? diff.LeftOperand as OracleScConstraint : diff.RightOperand as OracleScConstraint;
                    return cnstrt.ConstraintName;
                }
            }
            else
            {
                // Object node data holds the constraint difference itself, so its operands give
                // the name directly.
                OracleScObjectDifferenceTreeGridControlNodeData objDiffTGCnodeData = 
                                    constraint.Tag as OracleScObjectDifferenceTreeGridControlNodeData;

                if (null != objDiffTGCnodeData)
                {
                    OracleScObjectDifference objDiff = objDiffTGCnodeData.GetColumnNodeData(0) as OracleScObjectDifference;
                    OracleScConstraint cnstrt = objDiff.LeftOperand != null ? objDiff.LeftOperand as OracleScConstraint : objDiff.RightOperand as OracleScConstraint;
                    return cnstrt.ConstraintName;
                }
            }
          
            // Reached for other node data, for no node data, and for a field difference with no
            // children. The caller then produces a caption like " (Check)" with an empty name.
            return string.Empty;
        }
        #endregion

    }
}
