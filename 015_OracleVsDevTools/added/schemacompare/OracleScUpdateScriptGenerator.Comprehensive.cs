// The comprehensive update script, which the schema compare results document and the
// generate-create-script step call. The differences are gathered into work items per kind
// (OracleScUpdateScriptWorkItemStore), ordered within a kind by the dependency resolver of that
// kind (the database's dependencies for views and code), and scripted kind by kind: drops first,
// in the reverse of the creation order, then creates and alters.
using System;
using System.Collections.Generic;
using System.Text;
using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal partial class OracleScUpdateScriptGenerator
    {
        // The order objects are created in; objects are dropped in the reverse order.
        private static readonly OracleScUpdateScriptWorkItemType[] s_creationOrder = new OracleScUpdateScriptWorkItemType[]
        {
            OracleScUpdateScriptWorkItemType.User,
            OracleScUpdateScriptWorkItemType.Role,
            OracleScUpdateScriptWorkItemType.DBLink,
            OracleScUpdateScriptWorkItemType.Sequence,
            OracleScUpdateScriptWorkItemType.RelationalTable,
            OracleScUpdateScriptWorkItemType.XmlTable,
            OracleScUpdateScriptWorkItemType.Procedure,
            OracleScUpdateScriptWorkItemType.Function,
            OracleScUpdateScriptWorkItemType.Package,
            OracleScUpdateScriptWorkItemType.RelationalView,
            OracleScUpdateScriptWorkItemType.XmlView,
            OracleScUpdateScriptWorkItemType.Synonym,
            OracleScUpdateScriptWorkItemType.TableTrigger,
            OracleScUpdateScriptWorkItemType.ViewTrigger,
            OracleScUpdateScriptWorkItemType.Trigger,
        };

        /// <summary>
        /// The update script for the difference and every difference below it. Each statement is
        /// also handed back with its object in sqls, the names scripted are listed per object type
        /// in objListing, and objects no statement could be generated for are added to the
        /// not-supported lists (split by whether their owner is the connected schema).
        /// </summary>
        internal string GenerateComprehensiveUpdateScript(OracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection,
            OracleUILConn srcConn, OracleUILConn tgtConn, List<SchemaCompareObjectTypes> excludeObjects,
            List<KeyValuePair<IOracleScObject, string>> sqls, string strDBRef, string strDefaultSchema,
            Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> objNotSupportedNonConSchema,
            Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> objNotSupportedConSchema,
            Dictionary<OracleScObjectType, List<string>> objListing, bool appendSchemaName)
        {
            // CollectScriptedDifferences splits the difference tree into drop differences and all
            // the others. AddWorkItem then keys drops by their target object and the rest by their
            // source object.
            List<OracleScBaseDifference> drops = new List<OracleScBaseDifference>();
            List<OracleScBaseDifference> others = new List<OracleScBaseDifference>();
            CollectScriptedDifferences(diffObj, diffDirection, drops, others);

            // Drops are added first and then the rest, all into one store grouped by work item
            // kind and keyed by schema name and object name.
            OracleScUpdateScriptWorkItemStore store = new OracleScUpdateScriptWorkItemStore();
            foreach (OracleScBaseDifference diff in drops)
                AddWorkItem(store, diff, diffDirection, true);
            foreach (OracleScBaseDifference diff in others)
                AddWorkItem(store, diff, diffDirection, false);

            // The dependencies are read from the side the objects are scripted from.
            OracleUILConn conn = (diffDirection == OracleScComparisonDirectionDisplay.SourceToTarget) ? srcConn : tgtConn;
            Dictionary<OracleScUpdateScriptWorkItemType, List<OracleScUpdateScriptWorkItem>> ordered =
                new Dictionary<OracleScUpdateScriptWorkItemType, List<OracleScUpdateScriptWorkItem>>();
            // Only kinds that have a group are resolved. Each kind gets its own resolver for the
            // chosen connection, which orders that group before its items are read out.
            foreach (OracleScUpdateScriptWorkItemType wit in s_creationOrder)
            {
                OracleScUpdateScriptWorkItemGroup group = store.GetWorkItemGroup(wit);
                if (group == null)
                    continue;
                OracleScDependencyResolverBuilder.GetDependencyResolver(wit, conn).ResolveDependencies(group, diffDirection);
                // Kinds with no work items never get an entry, which both passes below check with
                // ContainsKey.
                ordered[wit] = group.GetOrderedWorkItems();
            }

            StringBuilder sb = new StringBuilder();
            // Drop pass: kinds run from last to first, and items within a kind also run from last
            // to first, so an object created after another is dropped before it. For example,
            // Synonym (index 11) is reached before RelationalTable (index 4), so a synonym drop is
            // written ahead of a table drop.
            for (int i = s_creationOrder.Length - 1; i >= 0; i--)
            {
                if (!ordered.ContainsKey(s_creationOrder[i]))
                    continue;
                List<OracleScUpdateScriptWorkItem> items = ordered[s_creationOrder[i]];
                for (int j = items.Count - 1; j >= 0; j--)
                {
                    // Only drop items are scripted in this pass; the other items of the same list
                    // are left for the create pass.
                    if (OracleScSqlGeneratorUtils.IsDrop(items[j].DiffObj.Type, diffDirection))
                        ScriptWorkItem(sb, items[j], diffDirection, excludeObjects, appendSchemaName, sqls, strDBRef, strDefaultSchema,
                            objNotSupportedNonConSchema, objNotSupportedConSchema, objListing);
                }
            }
            // Create and alter pass: kinds run in creation order and items in their resolved
            // order, skipping every drop already written. Users are therefore scripted before
            // roles, and tables before the views and triggers that come later in the array.
            foreach (OracleScUpdateScriptWorkItemType wit in s_creationOrder)
            {
                if (!ordered.ContainsKey(wit))
                    continue;
                foreach (OracleScUpdateScriptWorkItem wi in ordered[wit])
                {
                    if (!OracleScSqlGeneratorUtils.IsDrop(wi.DiffObj.Type, diffDirection))
                        ScriptWorkItem(sb, wi, diffDirection, excludeObjects, appendSchemaName, sqls, strDBRef, strDefaultSchema,
                            objNotSupportedNonConSchema, objNotSupportedConSchema, objListing);
                }
            }
            // Statements appear in the script in the order of the two passes, and sqls receives
            // them in the same order.
            return sb.ToString();
        }

        /// <summary>
        /// A drop is keyed by its target-side object and anything else by its source-side object,
        /// using that object's schema name and name.
        /// </summary>
        private void AddWorkItem(OracleScUpdateScriptWorkItemStore store, OracleScBaseDifference diff,
            OracleScComparisonDirectionDisplay diffDirection, bool isDrop)
        {
            // Any object type without its own case in GetWorkItemType lands in the Trigger kind.
            OracleScUpdateScriptWorkItemType wit = GetWorkItemType(OracleScSqlGeneratorUtils.GetObjectType(diff));
            IOracleScObject obj = isDrop ? OracleScSqlGeneratorUtils.GetTarget(diff, diffDirection) : OracleScSqlGeneratorUtils.GetSource(diff, diffDirection);
            store.AddWorkItem(wit, OracleScSqlGeneratorUtils.GetSchemaName(obj), obj.Name, new OracleScUpdateScriptWorkItem(diff, wit));
        }

        private void ScriptWorkItem(StringBuilder sb, OracleScUpdateScriptWorkItem wi, OracleScComparisonDirectionDisplay diffDirection,
            List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName, List<KeyValuePair<IOracleScObject, string>> sqls,
            string strDBRef, string strDefaultSchema,
            Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> objNotSupportedNonConSchema,
            Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> objNotSupportedConSchema,
            Dictionary<OracleScObjectType, List<string>> objListing)
        {
            // Checked before each object, so a cancel takes effect between statements and the
            // script built so far is not returned.
            if (m_bCancel)
                throw new UserCancelProcessingException();

            OracleScObjectType objType = OracleScSqlGeneratorUtils.GetObjectType(wi.DiffObj);
            // Follows the same side rule as AddWorkItem, target for a drop and source otherwise,
            // so the reported object is the one the item was keyed by.
            IOracleScObject obj = OracleScSqlGeneratorUtils.IsDrop(wi.DiffObj.Type, diffDirection)
                ? OracleScSqlGeneratorUtils.GetTarget(wi.DiffObj, diffDirection)
                : OracleScSqlGeneratorUtils.GetSource(wi.DiffObj, diffDirection);
            string ddl = GenerateObjectDDL(wi.DiffObj, diffDirection, excludeObjects, appendSchemaName);
            // Marked processed whether or not any DDL came out.
            wi.Processed = true;
            // Empty DDL is neither appended nor recorded in sqls or objListing. An identical
            // difference, or a call with either not-supported dictionary null, returns with no
            // entry at all.
            if (ddl.Length == 0)
            {
                // An object that differs but no statement could be written for.
                if (wi.DiffObj.Type != OracleScDifferenceType.Identical && objNotSupportedConSchema != null && objNotSupportedNonConSchema != null)
                    OracleGenerateCreateScriptUsingSC.AddNotSupportedObjectsToList(OracleScSqlGeneratorUtils.GetSchemaName(obj), strDefaultSchema,
                        objNotSupportedNonConSchema, objNotSupportedConSchema, objType, obj.Name, OracleScNonSupportedGCSObjMsg.ObjectNotSupported);
                return;
            }
            // sqls and objListing are both optional and are filled only when the caller passes
            // them.
            AppendStatements(sb, ddl);
            if (sqls != null)
                sqls.Add(new KeyValuePair<IOracleScObject, string>(obj, ddl));
            if (objListing != null)
            {
                // The name list for a type is created on first use; a name scripted twice is
                // listed twice.
                if (!objListing.ContainsKey(objType))
                    objListing[objType] = new List<string>();
                objListing[objType].Add(obj.Name);
            }
        }

        /// <summary>
        /// Every object type without a case here becomes Trigger, the last kind in s_creationOrder,
        /// so such objects are created last and dropped first.
        /// </summary>
        private static OracleScUpdateScriptWorkItemType GetWorkItemType(OracleScObjectType objType)
        {
            switch (objType)
            {
                case OracleScObjectType.RelationalTable: return OracleScUpdateScriptWorkItemType.RelationalTable;
                case OracleScObjectType.XMLTable: return OracleScUpdateScriptWorkItemType.XmlTable;
                case OracleScObjectType.RelationalView: return OracleScUpdateScriptWorkItemType.RelationalView;
                case OracleScObjectType.XMLView: return OracleScUpdateScriptWorkItemType.XmlView;
                case OracleScObjectType.User: return OracleScUpdateScriptWorkItemType.User;
                case OracleScObjectType.Role: return OracleScUpdateScriptWorkItemType.Role;
                case OracleScObjectType.DbLink: return OracleScUpdateScriptWorkItemType.DBLink;
                case OracleScObjectType.Sequence: return OracleScUpdateScriptWorkItemType.Sequence;
                case OracleScObjectType.Synonym: return OracleScUpdateScriptWorkItemType.Synonym;
                case OracleScObjectType.Procedure: return OracleScUpdateScriptWorkItemType.Procedure;
                case OracleScObjectType.Function: return OracleScUpdateScriptWorkItemType.Function;
                case OracleScObjectType.Package: return OracleScUpdateScriptWorkItemType.Package;
                case OracleScObjectType.TableTrigger: return OracleScUpdateScriptWorkItemType.TableTrigger;
                case OracleScObjectType.ViewTrigger: return OracleScUpdateScriptWorkItemType.ViewTrigger;
                default: return OracleScUpdateScriptWorkItemType.Trigger;
            }
        }
    }
}
