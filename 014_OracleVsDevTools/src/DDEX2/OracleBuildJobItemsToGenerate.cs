/*
 * Turns the user's selection in the Visual Studio data explorer into a list of OMO database
 * objects for script generation, and provides the step that orders that list by dependency.
 * RemoveNodeDuplicates first cuts the parent job's item ids down to nodes whose parent is not also
 * selected, and keeps the full selection in a field. BuildOmoObjectsList runs
 * DoGenerateScriptSetup, which refreshes each selected node and batch-preloads properties, source
 * and dependencies by object type, then restores the explorer selection from the saved ids. It
 * then resolves each id into one or more tagged list entries. SortOmoObjectsOnDependencies passes
 * that list to the OMO dependency sort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell;
using Oracle.Management.Omo;
using OTDB = Oracle.Management.Omo.TypeOfDatabaseObject;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{
    /**
     * <summary>Represents the collection of database objects to be generated to a script, 
     * taking into account dependencies between objects. GetItems uses the item array provided in 
     * the parent job and processes it to take into account object dependencies. 
     * 
     * The resultant object list is in the form of an IEnumerable, and can be cast to a 
     * List<IOracleDependencySortObject> or derived types. The list may be empty after 
     * processing, indicating that no objects matched the users selection.</summary>
    **/
    internal class OracleBuildJobItemsToGenerate : OracleBuildJobItemsJobItem
    {


        /// <summary>
        ///  Original list of item ids stored when
        /// RemoveNodeDuplicates() is called
        /// </summary>
        private int[] m_vItemIdsFromUserSelection;

        /**
         * <param name="batchJob">The JobQueueBatchJob that contains 
         * the list of objects we are to resolve to a dependency-ordered list.</param>
        **/
        public OracleBuildJobItemsToGenerate(OracleSEMultipleSelectionBatchJob batchJob)
            : base(batchJob)
        {
        }

        /**
         * Processes the item Ids from the parent job object to an list of 
         * omo objects sorted in dependency order.
         **/
        protected override IEnumerable/*List or IDictionary<TKey, TValue>*/ BuildOmoObjectsList(Object actor, Object[] args)
        {
            /*this list we return needs to be of a type that all the level execution can handle, so we use ObjectList*/

            if (!DoGenerateScriptSetup(actor, args))
            {
                // A false result from the setup pass ends the build with null instead of a list.
                // The setup pass runs first so the objects looked up below have already been
                // refreshed and had their dependencies fetched in batches.
                return null;
            }

            // Identifier parts of the explorer node. For schema objects, index 0 is the owner
            // schema and index 1 the object name, which is how the catch block below writes them
            // back. Trigger nodes carry the trigger name at index 2.
            Object[] vData;
            String identifierTypeName;
            OracleProviderObjectTypes nodeType = OracleProviderObjectTypes.UnknownType;

            OmoObject omoObject;
            IVsDataExplorerConnection vDataExplorerConnection = this.m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection;
            // Connection support comes from the explorer connection's service container. Its
            // persistent data supplies the connection name used in error reports, and it hands out
            // the per-schema contexts that every lookup in the switch goes through.
            OracleProviderConnectionSupport vConnectionSupport = vDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
            String csConnName = vConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
            var omoConn = vConnectionSupport.UILConnection;
            String parentSchemaOwnerPart = null;
            OracleUILConnCtx currentUILConnCtx = null;
            int it;
            bool omoObjectInList;
            // Each entry pairs an OMO object with a tag. A directly selected object gets its
            // positive item id. Objects reached by expanding a container folder get the negated id
            // of that folder. The capacity is one slot per selected id, but container items add
            // many entries, so the list grows past it.
            List<IOracleDependencySortObject> vOrderedObjectList = new List<IOracleDependencySortObject>(this.m_vParentBatchJob.m_vItemIds.Length);
            IVsDataExplorerNode vNode;

            // Iterates the ids as left by RemoveNodeDuplicates, which has already dropped children
            // whose parent node is also selected. The entries keep the order in which the ids are
            // visited.
            foreach (int itemId in this.m_vParentBatchJob.m_vItemIds)
            {
                // Reset for every item so that the trailing add and the exception handler only see
                // state from the current item, never from the previous one.
                omoObject = null;
                it = 0; // 0 -> No;  -X -> X container needed for dependent dropping
                omoObjectInList = true;

                // Walks up from the item to the enclosing node of type "Schema" and uses its Name
                // as the owner. Items with no schema ancestor get a null owner, and
                // GetOracleUILConnectionCtx is then called with null.
                vNode = OracleProviderDataExplorerConnectionUtilities.FindParentTypeNode(vDataExplorerConnection, itemId, "Schema");

                if (vNode != null)
                {
                    parentSchemaOwnerPart = vNode.Object.Properties["Name"] as String;
                }
                else
                {
                    parentSchemaOwnerPart = null;
                }

                currentUILConnCtx = vConnectionSupport.GetOracleUILConnectionCtx(parentSchemaOwnerPart);

                // The item's own node supplies the identifier and the type name. If the node
                // cannot be found, both are null and the type name maps through
                // GetProviderObjectType like any other value.
                vNode = vDataExplorerConnection.FindNode(itemId);

                if(vNode != null)
                {
                    vData = vNode.Object.Identifier.ToArray();
                    identifierTypeName = vNode.Object.Type.Name;
                }
                else
                {
                    vData = null;
                    identifierTypeName = null;
                }

                // The explorer type name picks the switch case. A name that matches none of the
                // cases reaches the default branch, which continues the loop and adds nothing for
                // that item.
                nodeType = OracleProviderObjectTypeNames.GetProviderObjectType(identifierTypeName);
                ICollection vOmoObjects = null;

                // The try covers one item only. A not-exists or deleted error on one selected item
                // is absorbed and the loop goes on to the next id.
                try
                {
                    switch (nodeType)
                    {
                        // Container pattern shared by most plural cases: tag every child with the
                        // negated folder id (folder id 42 gives tag -42), and clear
                        // omoObjectInList so the trailing add is skipped. GetFilteredObjects then
                        // applies the connection's filter settings for the category and owner, and
                        // only objects whose State is Exists are added.
                        case OracleProviderObjectTypes.AssembliesType:
							it = -itemId;
							omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetAssemblies(), 
                                                                                currentUILConnCtx, vConnectionSupport, 
                                                                                OracleFilterCategoryType.Assemblies,
                                                                                OracleDDEXObjectTypes.ASSEMBLY_S, parentSchemaOwnerPart);
                            foreach (OmoObject vObj in vOmoObjects)
                            {
                                if (vObj.State == ObjectState.Exists)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                }
                            }
                            break;
                        // Single-element pattern: only omoObject is set here, and the trailing add
                        // after the switch appends it with the positive item id. Arguments are the
                        // name part and then the owner part.
                        case OracleProviderObjectTypes.AssemblyType:
							omoObject = currentUILConnCtx.GetAssembly(vData[1] as String, vData[0] as String);
							break;
						case OracleProviderObjectTypes.FunctionsType:
                            it = -itemId;
                            omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetFunctions(),
                                                                                currentUILConnCtx, vConnectionSupport, 
                                                                                OracleFilterCategoryType.Functions,
                                                                                OracleDDEXObjectTypes.FUNCTION_S, parentSchemaOwnerPart);
                            foreach (OmoObject vObj in vOmoObjects)
                            {
                                if (vObj.State == ObjectState.Exists)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                }
                            }
                            break;
                        case OracleProviderObjectTypes.FunctionType:
                            omoObject = currentUILConnCtx.GetFunction(vData[1] as String, vData[0] as String);
                            break;
                        case OracleProviderObjectTypes.Java_ClassesType:
                            it = -itemId;
                            omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetJavaClasses(),
                                                                                currentUILConnCtx, vConnectionSupport,
                                                                                OracleFilterCategoryType.JavaClasses,
                                                                                OracleDDEXObjectTypes.JAVA_CLASS, parentSchemaOwnerPart);
                            foreach (OmoObject vObj in vOmoObjects)
                            {
                                if (vObj.State == ObjectState.Exists)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                }
                            }
                            break;
                        case OracleProviderObjectTypes.JavaClassType:
                            omoObject = currentUILConnCtx.GetJavaClass(vData[1] as String, vData[0] as String);
                            break;
                        // Unlike other containers, packages are not filtered on State. Each one is
                        // initialized if needed before its Body is read, and a non-null body is
                        // appended directly after its package with the same negated tag.
                        case OracleProviderObjectTypes.PackagesType:
                            it = -itemId;
                            omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetPackages(),
                                                                                currentUILConnCtx, vConnectionSupport,
                                                                                OracleFilterCategoryType.Packages,
                                                                                OracleDDEXObjectTypes.PACKAGE_S, parentSchemaOwnerPart);
                            foreach (OmoObject vObj in vOmoObjects)
                            {
                                if (vObj.IsInitialized == false)
                                {
                                    vObj.Initialize();
                                }
                                vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                //Since Package Body type is explicitly not included 
                                //within the AllObjectTypes constant (viz it has not been processed by the Updater Generator script), then 
                                //we must Get it manually
                                PackageBody pb = ((Package)vObj).Body;
                                if (pb != null)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(pb, it));
                                }
                            }
                            break;
                        // A missing package is reported but processing continues. When a body
                        // exists, the package is added here and omoObject is swapped to the body,
                        // so the trailing add places the body right after it. Without a body, the
                        // trailing add appends the package itself.
                        case OracleProviderObjectTypes.PackageType:
                            omoObject = currentUILConnCtx.GetPackage(vData[1] as String, vData[0] as String);

                            if (omoObject != null)
                            {
                                if (omoObject.State == ObjectState.ExistsNot)
                                {
                                    ReportObjectNotExistsError(vConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                                        identifierTypeName, vData);
                                }

                                if (omoObject.IsInitialized == false)
                                {
                                    omoObject.Initialize();
                                }
                                //Since Package Body type is explicitly not included 
                                //within the AllObjectTypes constant (viz it has not been processed by the Updater Generator script), then 
                                //we must Get it manually
                                PackageBody pb = ((Package)omoObject).Body;
                                if (pb != null)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(omoObject, itemId));
                                    omoObject = pb;
                                }
                            }
                            break;
                        case OracleProviderObjectTypes.PackageBodyType:
                            omoObject = currentUILConnCtx.GetPackageBody(vData[1] as String, vData[0] as String);
                            break;
                        case OracleProviderObjectTypes.ProceduresType:
                            it = -itemId;
                            omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetStoredProcedures(),
                                                                                currentUILConnCtx, vConnectionSupport,
                                                                                OracleFilterCategoryType.Procedures,
                                                                                OracleDDEXObjectTypes.PROCEDURE_S, parentSchemaOwnerPart);
                            foreach (OmoObject vObj in vOmoObjects)
                            {
                                if (vObj.State == ObjectState.Exists)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                }
                            }
                            break;
                        case OracleProviderObjectTypes.ProcedureType:
                            omoObject = currentUILConnCtx.GetStoredProcedure(vData[1] as String, vData[0] as String);
                            break;
                        case OracleProviderObjectTypes.SequencesType:
                            it = -itemId;
                            omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetSequences(),
                                                                                currentUILConnCtx, vConnectionSupport,
                                                                                OracleFilterCategoryType.Sequences,
                                                                                OracleDDEXObjectTypes.SEQUENCE_S, parentSchemaOwnerPart);
                            foreach (OmoObject vObj in vOmoObjects)
                            {
                                if (vObj.State == ObjectState.Exists)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                }
                            }
                            break;
                        case OracleProviderObjectTypes.SequenceType:
                            omoObject = currentUILConnCtx.GetSequence(vData[1] as String, vData[0] as String);
                            break;
                        case OracleProviderObjectTypes.SynonymsType:
                            it = -itemId;
                            omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetSynonyms(),
                                                                                currentUILConnCtx, vConnectionSupport,
                                                                                OracleFilterCategoryType.Synonyms,
                                                                                OracleDDEXObjectTypes.SYNONYM_S, parentSchemaOwnerPart);
                            foreach (OmoObject vObj in vOmoObjects)
                            {
                                if (vObj.State == ObjectState.Exists)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                }
                            }
                            break;
                        case OracleProviderObjectTypes.SynonymType:
                            omoObject = currentUILConnCtx.GetSynonym(vData[1] as String, vData[0] as String);
                            break;
                        // Each existing table is initialized before its Triggers collection is
                        // read. The table comes first, followed by its existing triggers, all
                        // under the folder's negated tag, so trigger dependencies take part in the
                        // sort.
                        case OracleProviderObjectTypes.TablesType:
                            it = -itemId;
                            omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetTables(),
                                                                                currentUILConnCtx, vConnectionSupport,
                                                                                OracleFilterCategoryType.Tables,
                                                                                OracleDDEXObjectTypes.TABLE_S, parentSchemaOwnerPart);
                            foreach (TableBase vObj in vOmoObjects)
                            {
                                if (vObj.State == ObjectState.Exists)
                                {
                                    if (!vObj.IsInitialized)
                                    {
                                        vObj.Initialize();
                                    }
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                    //retrieve all triggers, as we need to check dependencies of the trigger objects too
                                    foreach (DMLTrigger vTrigger in vObj.Triggers)
                                    {
                                        if (vTrigger.State == ObjectState.Exists)
                                        {
                                            vOrderedObjectList.Add(new OracleSEOmoObjectNode(vTrigger, it));
                                        }
                                    }
                                }
                            }
                            break;
                        // The table is added even when it no longer exists, as the comment below
                        // explains. All of its triggers follow with no State filter.
                        // omoObjectInList is cleared afterwards because the table is already in
                        // the list, which also means a null lookup adds nothing.
                        case OracleProviderObjectTypes.TableType:
                            TableBase tableObj = currentUILConnCtx.GetTable(vData[1] as String, vData[0] as String);
                            if (tableObj != null)
                            {
                                if (tableObj.State == ObjectState.ExistsNot)
                                {
                                    ReportObjectNotExistsError(vConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                                        identifierTypeName, vData);
                                }

                                if (tableObj.IsInitialized == false)
                                {
                                    tableObj.Initialize();
                                }
                                //Add the omo object regardless of whether it exists yet - 
                                //this is so we can easily flag the appropriate update or object does not exist message later when processing the list
                                vOrderedObjectList.Add(new OracleSEOmoObjectNode(tableObj, itemId));
                                //retrieve all triggers, as we need to check dependencies of the trigger objects too
                                foreach (DMLTrigger trigger in tableObj.Triggers)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(trigger, itemId));
                                }
                            }
                            omoObjectInList = false;
                            break;
                        // This node is the triggers folder, so the table is identified through the
                        // parent node's identifier, not through vData. Every trigger of that table
                        // is added under the folder's negated tag, without a State check.
                        case OracleProviderObjectTypes.TableTriggersType:
                            Object[] dataTableParent = vNode.Parent.Object.Identifier.ToArray();
                            TableBase tableParentObj = currentUILConnCtx.GetTable(dataTableParent[1] as String, dataTableParent[0] as String);

                            it = -itemId;
                            omoObjectInList = false;

                            foreach (OmoObject vObj in tableParentObj.Triggers)
                            {
                                vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                            }
                            break;
                        // For a trigger node, parts 0 and 1 name the owning table and part 2 the
                        // trigger. The trigger is looked up in the table's collection by its name
                        // wrapped in double quotes, for example TRG_A becomes "TRG_A".
                        case OracleProviderObjectTypes.TableTriggerType:
                            TableBase tableObjtt = currentUILConnCtx.GetTable(vData[1] as String, vData[0] as String);
                            omoObject = tableObjtt.Triggers[String.Format("\"{0}\"", vData[2])];
                            break;
                        // Two filtered passes share the same negated tag. Existing object types
                        // come first, each initialized and followed by its body if it has one.
                        // Existing collection types follow, which have no body step.
                        case OracleProviderObjectTypes.UserDefinedTypesType:
                            it = -itemId;
                            omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetObjectTypes(),
                                                                                currentUILConnCtx, vConnectionSupport, OracleFilterCategoryType.UDTs,
                                                                                OracleDDEXObjectTypes.USERDEFINEDTYPE_S, parentSchemaOwnerPart);
                            foreach (OmoObject vTypeObj in vOmoObjects)
                            {
                                if (vTypeObj.State == ObjectState.Exists)
                                {
                                    if (!vTypeObj.IsInitialized)
                                    {
                                        vTypeObj.Initialize();
                                    }
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vTypeObj, it));
                                    //Since Type Body is explicitly not included 
                                    //within the AllObjectTypes constant (viz it has not been processed by the Updater Generator script), then 
                                    //we must Get it manually
                                    ObjectTypeBody vTypeBody = ((ObjectType)vTypeObj).Body;
                                    if (vTypeBody != null)
                                    {
                                        vOrderedObjectList.Add(new OracleSEOmoObjectNode(vTypeBody, it));
                                    }
                                }
                            }
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetCollectionTypes(),
                                                                                currentUILConnCtx, vConnectionSupport, OracleFilterCategoryType.UDTs,
                                                                                OracleDDEXObjectTypes.UDT_COLLECTION_S, parentSchemaOwnerPart);
                            foreach (OmoObject cTypeObj in vOmoObjects)
                            {
                                if (cTypeObj.State == ObjectState.Exists)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(cTypeObj, it));
                                }
                            }
                            break;
                        // Tries an object type first and falls back to a collection type of the
                        // same owner and name. An object type with a body is added here and
                        // swapped to its body, the same pattern as packages.
                        case OracleProviderObjectTypes.UserDefinedTypeType:
                            omoObject = currentUILConnCtx.GetObjectType(vData[1] as String, vData[0] as String);
                            if (omoObject != null)
                            {
                                if (omoObject.State == ObjectState.ExistsNot)
                                {
                                    ReportObjectNotExistsError(vConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                                        identifierTypeName, vData);
                                }

                                if (omoObject.IsInitialized == false)
                                {
                                    omoObject.Initialize();
                                }

                                ObjectTypeBody vTypeBody = ((ObjectType)omoObject).Body;
                                if (vTypeBody != null)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(omoObject, itemId));
                                    omoObject = vTypeBody;
                                }
                            }
                            else
                            {
                                omoObject = currentUILConnCtx.GetCollectionType(vData[1] as String, vData[0] as String);
                                if (omoObject == null)
                                {
                                    // Neither an object type nor a collection type was found, so
                                    // nothing is added for this item.
                                    omoObjectInList = false;
                                }
                                else if (omoObject.State == ObjectState.ExistsNot)
                                {
                                    ReportObjectNotExistsError(vConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                                        identifierTypeName, vData);
                                }
                            }
                            break;
                        // The body is looked up directly, and its State is read with no null check
                        // before the not-exists report.
                        case OracleProviderObjectTypes.UserDefinedTypeBodyType:
                            omoObject = currentUILConnCtx.GetObjectTypeBody(vData[1] as String, vData[0] as String);
                            if (omoObject.State == ObjectState.ExistsNot)
                            {
                                ReportObjectNotExistsError(vConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                                    identifierTypeName, vData);
                            }
                            break;
                        // Same shape as the tables container, except that a view's triggers are
                        // all added without checking their State.
                        case OracleProviderObjectTypes.ViewsType:
                            it = -itemId;
                            omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetViews(),
                                                                                currentUILConnCtx, vConnectionSupport,
                                                                                OracleFilterCategoryType.Views,
                                                                                OracleDDEXObjectTypes.VIEW_S, parentSchemaOwnerPart);
                            foreach (ViewBase vObj in vOmoObjects)
                            {
                                if (vObj.State == ObjectState.Exists)
                                {
                                    if (vObj.IsInitialized == false)
                                    {
                                        vObj.Initialize();
                                    }
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                    //retrieve all triggers, as we need to check dependencies of the trigger objects too
                                    foreach (DMLTrigger vTrigger in vObj.Triggers)
                                    {
                                        vOrderedObjectList.Add(new OracleSEOmoObjectNode(vTrigger, it));
                                    }
                                }
                            }
                            break;
                        // The view and all its triggers are added with the positive item id
                        // whether or not the view exists. omoObjectInList is cleared because the
                        // view was already added explicitly here.
                        case OracleProviderObjectTypes.ViewType:
                            ViewBase viewObj = currentUILConnCtx.GetView(vData[1] as String, vData[0] as String);
                            if (viewObj != null)
                            {
                                if (viewObj.State == ObjectState.ExistsNot)
                                {
                                    ReportObjectNotExistsError(vConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                                        identifierTypeName, vData);
                                }

                                if (viewObj.IsInitialized == false)
                                {
                                    viewObj.Initialize();
                                }
                                //retrieve all triggers, as we need to check dependencies of the trigger objects too
                                vOrderedObjectList.Add(new OracleSEOmoObjectNode(viewObj, itemId));
                                foreach (DMLTrigger trigger in viewObj.Triggers)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(trigger, itemId));
                                }
                            }
                            omoObjectInList = false;
                            break;
                        // The views counterpart of the table-triggers folder. The view comes from
                        // the parent node's identifier, and here only triggers whose State is
                        // Exists are added.
                        case OracleProviderObjectTypes.ViewTriggersType:
                            Object[] dataViewParent = vNode.Parent.Object.Identifier.ToArray();
                            ViewBase viewParentObj = currentUILConnCtx.GetView(dataViewParent[1] as String, dataViewParent[0] as String);
                            it = -itemId;
                            omoObjectInList = false;

                            foreach (OmoObject vObj in viewParentObj.Triggers)
                            {
                                if (vObj.State == ObjectState.Exists)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                }
                            }
                            break;
                        // Parts 0 and 1 name the view and part 2 the trigger, which is looked up
                        // by its double-quoted name as for table triggers.
                        case OracleProviderObjectTypes.ViewTriggerType:
                            ViewBase viewParentObjtt = currentUILConnCtx.GetView(vData[1] as String, vData[0] as String);
                            omoObject = viewParentObjtt.Triggers[String.Format("\"{0}\"", vData[2])];
                            break;
                        case OracleProviderObjectTypes.XMLSchemasType:
                            it = -itemId;
                            omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetXMLSchemas(),
                                                                                currentUILConnCtx, vConnectionSupport,
                                                                                OracleFilterCategoryType.XMLSchemas,
                                                                                OracleDDEXObjectTypes.XML_SCHEMA_S, parentSchemaOwnerPart);
                            foreach (OmoObject vObj in vOmoObjects)
                            {
                                if (vObj.State == ObjectState.Exists)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                }
                            }
                            break;
                        case OracleProviderObjectTypes.XMLSchemaType:
                            omoObject = currentUILConnCtx.GetXMLSchema(vData[1] as String, vData[0] as String);
							break;
						case OracleProviderObjectTypes.RoleType:
							// Roles are not owned by a schema, so the lookup uses the
							// connection-wide role collection instead of the schema context. The
							// single identifier part is converted to its database form before
							// indexing.
							omoObject = vConnectionSupport.UILConnection.OmoConn.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(vData[0] as String)];
							break;
						case OracleProviderObjectTypes.RolesType:
							it = -itemId;
							omoObjectInList = false;
							vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.UILConn.OmoConn.GetRoles(false),
																				 currentUILConnCtx, vConnectionSupport,
																				 OracleFilterCategoryType.Roles,
																				 OracleDDEXObjectTypes.ROLE_S, parentSchemaOwnerPart);
							foreach (OmoObject vObj in vOmoObjects)
							{
								if (vObj.State == ObjectState.Exists)
								{
									vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
								}
							}
							break;
						// Schema and user nodes resolve the same way: from the connection-wide
						// user collection, keyed by the database form of identifier part 0.
						case OracleProviderObjectTypes.SchemaType:
						case OracleProviderObjectTypes.UserType:
							omoObject = vConnectionSupport.UILConnection.OmoConn.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(vData[0] as String)];
							break;
						case OracleProviderObjectTypes.SchemasType:
						case OracleProviderObjectTypes.UsersType:
							it = -itemId;
							omoObjectInList = false;
							// Users listed under the schemas or users folder are kept only when
							// their Name appears exactly in the connection's IncludeSchemaNames
							// array. That membership test replaces the State check used by the
							// other containers.
							vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.UILConn.OmoConn.GetUsers(false), 
																				currentUILConnCtx, vConnectionSupport,
																				OracleFilterCategoryType.Users,
																				OracleDDEXObjectTypes.USER_S, parentSchemaOwnerPart);
							foreach (OmoObject vObj in vOmoObjects)
							{
                                if (Array.IndexOf(vConnectionSupport.UILConnection.IncludeSchemaNames, vObj.Name) >= 0)
                                {

                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                }
							}
                            break;
                        // Queues and queue tables follow the same single-element and container
                        // patterns as procedures and sequences.
                        case OracleProviderObjectTypes.QueueType:
                            omoObject = currentUILConnCtx.GetQueue(vData[1] as String, vData[0] as String);
                            break;
                        case OracleProviderObjectTypes.QueuesType:
                            it = -itemId;
                            omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetQueues(),
                                                                                currentUILConnCtx, vConnectionSupport,
                                                                                OracleFilterCategoryType.Queues,
                                                                                OracleDDEXObjectTypes.QUEUE_S, parentSchemaOwnerPart);
                            foreach (OmoObject vObj in vOmoObjects)
                            {
                                if (vObj.State == ObjectState.Exists)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                }
                            }
                            break;
                        case OracleProviderObjectTypes.QueueTableType:
                            omoObject = currentUILConnCtx.GetQueueTable(vData[1] as String, vData[0] as String);
                            break;
                        case OracleProviderObjectTypes.QueueTablesType:
                            it = -itemId;
                            omoObjectInList = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(currentUILConnCtx.GetQueueTables(),
                                                                                currentUILConnCtx, vConnectionSupport,
                                                                                OracleFilterCategoryType.QueueTables,
                                                                                OracleDDEXObjectTypes.QUEUE_TABLE_S, parentSchemaOwnerPart);
                            foreach (OmoObject vObj in vOmoObjects)
                            {
                                if (vObj.State == ObjectState.Exists)
                                {
                                    vOrderedObjectList.Add(new OracleSEOmoObjectNode(vObj, it));
                                }
                            }
                            break;
                        default:
                            // continue jumps to the next selected id, so the trailing add below
                            // never runs for an unhandled type.
                            continue;
                    }
                    // Adds the object a single-element case resolved, or the body that replaced a
                    // package or object type. Container cases and cases that already added their
                    // objects cleared the flag.
                    if (omoObjectInList == true)
                    {
                        vOrderedObjectList.Add(new OracleSEOmoObjectNode(omoObject, itemId));
                    }
                }
                catch (OmoException omoGetException)
                {
                    // Deleted and not-exists error codes are absorbed and the loop moves on; any
                    // other OMO error is rethrown below. Entries added before the throw stay in
                    // the list, so a container that fails partway keeps the objects it had already
                    // added.
                    if (OracleOmoErrors.OBJECT_DELETED == omoGetException.ErrorCode ||
                        OracleDatabaseErrors.IsObjectNotExistsError(omoGetException.ErrorCode))
                    {
                        // target object has been deleted (folder in treeview exists, but object deleted)

				        // if this is a collection, and the object no longer exists, then inform the user with an
				        // object does not exist message
                        if (it < 0 && omoObject != null)
                        {
							// Maps the object's database type to the type name passed to
							// ReportObjectNotExistsError. Object types and collection types share
							// "UserDefinedType", and unlisted types get an empty string.
							switch(omoObject.DatabaseObjectType)
                            {
								case OTDB.DATABASE_CLASS:
									identifierTypeName = "Assembly";
									break;
                                case OTDB.DATABASE_TABLE:
                                    identifierTypeName = "Table";
                                    break;
                                case OTDB.DATABASE_VIEW:
                                    identifierTypeName = "View";
                                    break;
                                case OTDB.DATABASE_PROCEDURE:
                                    identifierTypeName = "Procedure";
                                    break;
                                case OTDB.DATABASE_FUNCTION:
                                    identifierTypeName = "Function";
                                    break;
                                case OTDB.DATABASE_PACKAGE:
                                    identifierTypeName = "Package";
                                    break;
                                case OTDB.DATABASE_PACKAGEBODY:
                                    identifierTypeName = "PackageBody";
                                    break;
                                case OTDB.DATABASE_SYNONYM:
                                    identifierTypeName = "Synonym";
                                    break;
                                case OTDB.DATABASE_SEQUENCE:
                                    identifierTypeName = "Sequence";
                                    break;
								case OTDB.DATABASE_USER:
									identifierTypeName = "User";
									break;
								case OTDB.DATABASE_SCHEMA:
									identifierTypeName = "Schema";
									break;
								case OTDB.DATABASE_ROLE:
									identifierTypeName = "Role";
									break;
								case OTDB.DATABASE_OBJECTTYPE:
								case OTDB.DATABASE_COLLECTIONTYPE:
									identifierTypeName = "UserDefinedType";
									break;
								case OTDB.DATABASE_OBJECTTYPEBODY:
									identifierTypeName = "UserDefinedTypeBody";
									break;
								case OTDB.DATABASE_QUEUE:
									identifierTypeName = "Queue";
									break;
								case OTDB.DATABASE_QUEUETABLE:
									identifierTypeName = "QueueTable";
									break;
								case OTDB.DATABASE_XMLSCHEMA:
									identifierTypeName = "XMLSchema";
									break;
								default:
									identifierTypeName = String.Empty;
									break;
                            }

							// Only two-part identifiers (owner, name) are overwritten with the
							// object's own owner and name, converted from database form to
							// explorer form. Three-part trigger identifiers and a null vData are
							// passed on unchanged.
							if (vData != null && vData.Length == 2)
							{
								vData[0] = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartDbToSERepresentation(omoObject.OwnerSchemaName);
								vData[1] = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartDbToSERepresentation(omoObject.Name);
							}

							ReportObjectNotExistsError(csConnName, identifierTypeName, vData);
                        }
                    }
                    else
                    {
                        // Errors other than a deleted or missing object end the whole build.
                        throw omoGetException;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // The list is in visiting order. Ordering by dependency is computed separately by
            // SortOmoObjectsOnDependencies.
            return vOrderedObjectList;
        }

        protected override IEnumerable SortOmoObjectsOnDependencies(IEnumerable objects)
        {
            // The as cast succeeds for the List<IOracleDependencySortObject> that
            // BuildOmoObjectsList builds. Any other enumerable becomes null before it reaches
            // SortObjectCollectionOnDependencies.
            return OmoObject.SortObjectCollectionOnDependencies(objects as IEnumerable<IOracleDependencySortObject>);
        }

        /// <summary>
        /// This function is used for removing duplicated node ids in the parent jobs 
        /// selected nodes m_vItemIds property.
        /// helper function to getItems
        /// </summary>
        protected override void RemoveNodeDuplicates()
        {
            // Works on the parent job's array, which this method replaces at the end with the
            // filtered copy.
            int [] vData = this.m_vParentBatchJob.m_vItemIds;

            int vDataLength = vData.Length;
            // The early return leaves m_vItemIdsFromUserSelection unset, so the selection-restore
            // step in DoGenerateScriptSetup has nothing to re-add for an empty or single
            // selection.
            if (vDataLength <= 1)
            {
                //There are either no items or only a single item within this collection, 
                //this being the case, there are no 
                //duplicate nodes - or the scenario wherein we are determining whether a 
                //duplicate node exists as both a parent and child node - escape early.
                return;
            }

            // BinarySearch needs ascending order, so the search runs on a sorted clone. The
            // original array is walked in its own order, and the filtered result keeps the user's
            // ordering.
            int[] vSortedDataCopy = (vData.Clone() as int[]);
            Array.Sort(vSortedDataCopy);
            List<int> vFiltedData = new List<int>(vDataLength);
            int item, vParentIndex;
            IVsDataExplorerNode vNode;
            for (int vKeyIntIndex = 0; vKeyIntIndex < vDataLength; vKeyIntIndex++)
            {
                item = vData[vKeyIntIndex];
                vNode = null;

                // Ids whose node can no longer be found are left out of the filtered result.
                vNode = this.m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection.FindNode(item);
                if(vNode != null)
                {
                    // Trigger nodes sit under a triggers folder, so the grandparent (the table or
                    // view node) is tested. Selecting a table and one of its triggers therefore
                    // keeps only the table. A missing parent or grandparent gives -1.
                    if ("TableTrigger".Equals(vNode.Object.Type.Name) ||
                        "ViewTrigger".Equals(vNode.Object.Type.Name))
                    {
                        vParentIndex = (vNode.Parent != null && vNode.Parent.Parent != null) ? vNode.Parent.Parent.ItemId : -1;
                    }
                    else
                    if (vNode.Parent != null)
                    {
                        vParentIndex = vNode.Parent.ItemId;
                    }
                    else
                    {
                        vParentIndex = -1;
                    }
                    
                    // Worked example: selected ids [12, 5], where node 12's parent is 5 and node
                    // 5's parent is 3. The sorted copy [5, 12] contains 5, so 12 is dropped; 3 is
                    // absent, so 5 is kept, giving [5]. An id listed twice is kept twice unless
                    // its parent is selected.
                    if (vParentIndex == -1 || vParentIndex == -2 || //-2 ensure the root node is not a duplicated 'filter' node possibly 
                        //somehow under a Connection node
                        //return of -1 indicates item is not a duplicate child node of a parent node already selected
                        Array.BinarySearch(vSortedDataCopy, vParentIndex) < 0)
                    {
                        vFiltedData.Add(item);
                    }
                }
            }
            // Converts the kept ids to an array in the same order as they were kept.
            int [] vFilteredStrings = new int[vFiltedData.Count];
            vFiltedData.CopyTo(vFilteredStrings);
            /* Store the original item id value if it provided for any reasons. */
            this.m_vItemIdsFromUserSelection = this.m_vParentBatchJob.m_vItemIds;
            this.m_vParentBatchJob.m_vItemIds = vFilteredStrings;
        }

        /// <summary>
        /// Refreshes the selected nodes and preloads, in batches, the omo objects and
        /// dependencies needed to generate the script for the users selection.
        /// </summary>
        /// <param name="actor"></param>
        /// <param name="args"></param>
        /// <returns>True if succeeded</returns>
        private bool DoGenerateScriptSetup(Object actor, Object[] args)
        {
            // Source label passed to the activity log when a refresh fails.
            const String strProc = "OracleBuildJobItemsToGenerate.DoGenerateScriptSetup";
            Object[] vData;
            String identifierTypeName;
            OracleProviderObjectTypes nodeType = OracleProviderObjectTypes.UnknownType;

            OmoObject omoObject;
            IVsDataExplorerConnection vDataExplorerConnection = this.m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection;
            OracleProviderConnectionSupport vConnectionSupport = vDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
            String csConnName = vConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
            Connection omoConn = vConnectionSupport.UILConnection.OmoConn;
            String parentSchemaOwnerPart = null;
            OracleUILConnCtx currentUILConnCtx = null;
            // Holds the item id of the current selection, not its position in the array.
            int currentItemIndex = 0;
            int itemIdsLength = this.m_vParentBatchJob.m_vItemIds.Length;
            ICollection vOmoObjects = null;
            IVsDataExplorerNode vNode;

            // One list per element type, created only when the first selected item of that type
            // appears. A list left null skips its batch step after the loop.
            List<TableBase> vOrderedTableList = null;
            List<ViewBase> vOrderedViewList = null;
            List<StoredProcedure> vOrderedProcedureList = null;
            List<Function> vOrderedFunctionList = null;
            List<Package> vOrderedPackageList = null;
            List<PackageBody> vOrderedPackageBodyList = null;
            List<Synonym> vOrderedSynonymList = null;
            List<Sequence> vOrderedSequenceList = null;
            List<SourceTypeBase> vOrderedTypeList = null;
            List<Queue> vOrderedQueueList = null;
            List<QueueTable> vOrderedQueueTableList = null;

            try
            {
                // Pass one walks the ids: container folders are refreshed and prefetched at once,
                // and element nodes are refreshed and collected by type. Pass two, after the loop,
                // runs one batch round per collected type.
                for (int itemIndex = 0; itemIndex < itemIdsLength; itemIndex++)
                {
                    currentItemIndex = this.m_vParentBatchJob.m_vItemIds[itemIndex];
                    omoObject = null;

                    // Resolves owner and schema context exactly as BuildOmoObjectsList does, so
                    // both methods query the same context for an item.
                    vNode = OracleProviderDataExplorerConnectionUtilities.FindParentTypeNode(vDataExplorerConnection, currentItemIndex, "Schema");

                    if (vNode != null)
                    {
                        parentSchemaOwnerPart = vNode.Object.Properties["Name"] as String;
                    }
                    else
                    {
                        parentSchemaOwnerPart = null;
                    }

                    currentUILConnCtx = vConnectionSupport.GetOracleUILConnectionCtx(parentSchemaOwnerPart);

                    vNode = vDataExplorerConnection.FindNode(currentItemIndex);

                    if (vNode != null)
                    {
                        vData = vNode.Object.Identifier.ToArray();
                        identifierTypeName = vNode.Object.Type.Name;
                    }
                    else
                    {
                        vData = null;
                        identifierTypeName = null;
                    }

                    nodeType = OracleProviderObjectTypeNames.GetProviderObjectType(identifierTypeName);

                    // Per-item try: a missing object is logged and reported, and the loop goes on.
                    // Other OMO errors escape to the outer handler and the finally block.
                    try
                    {
                        switch (nodeType)
                        {
                            #region Parent Node (Container) Object Types
                            case OracleProviderObjectTypes.TablesType:
                            case OracleProviderObjectTypes.ViewsType:
                            case OracleProviderObjectTypes.ProceduresType:
                            case OracleProviderObjectTypes.FunctionsType:
                            case OracleProviderObjectTypes.PackagesType:
                            case OracleProviderObjectTypes.SynonymsType:
                            case OracleProviderObjectTypes.SequencesType:
                            case OracleProviderObjectTypes.XMLSchemasType:
                            case OracleProviderObjectTypes.Java_ClassesType:
                            case OracleProviderObjectTypes.AssembliesType:
							case OracleProviderObjectTypes.SchemasType:
							case OracleProviderObjectTypes.RolesType:
							case OracleProviderObjectTypes.UsersType:
                            case OracleProviderObjectTypes.UserDefinedTypesType:
                            case OracleProviderObjectTypes.TableTriggersType:
                            case OracleProviderObjectTypes.ViewTriggersType:
                            case OracleProviderObjectTypes.QueuesType:
                            case OracleProviderObjectTypes.QueueTablesType:
                                // A folder that was expanded is collapsed before the refresh and
                                // expanded again after it, so it ends up as open or closed as it
                                // was before. A node that cannot be found is not refreshed.
                                vNode = vDataExplorerConnection.FindNode(currentItemIndex);
								if (vNode != null)
								{
									bool expanded = vNode.IsExpanded;
									if (expanded)
									{
										vNode.Collapse();
									}

									vNode.Refresh(true);

									if (expanded)
									{
										vNode.Expand();
									}
								}
                                // Containers listed before the break get only the refresh. Trigger
                                // folders are not listed in this switch, so they fall to default,
                                // which continues with the next item.
                                switch (nodeType)
                                {
                                    #region containers with base omo source collections we can prefetch for the users selection type
                                    case OracleProviderObjectTypes.XMLDatabaseType:
                                    case OracleProviderObjectTypes.XMLSchemasType:
                                    case OracleProviderObjectTypes.Java_ClassesType:
                                    case OracleProviderObjectTypes.AssembliesType:
									case OracleProviderObjectTypes.SchemasType:
									case OracleProviderObjectTypes.RolesType:
									case OracleProviderObjectTypes.UsersType:
                                        break;
                                    case OracleProviderObjectTypes.UserDefinedTypesType:
                                        // Object types and collection types are batched as one
                                        // array. With 3 object types and 2 collection types, the
                                        // array has 5 slots and the collection types are copied in
                                        // starting at index 3. When both counts are zero the block
                                        // is skipped.
                                        vOmoObjects = currentUILConnCtx.GetObjectTypes(false, false);
                                        ICollection cTypes = currentUILConnCtx.GetCollectionTypes(false, true);
                                        if (vOmoObjects.Count + cTypes.Count > 0)
                                        {
                                            SourceTypeBase[] vTypeArray = new SourceTypeBase[vOmoObjects.Count + cTypes.Count];
                                            vOmoObjects.CopyTo(vTypeArray, 0);
                                            cTypes.CopyTo(vTypeArray, vOmoObjects.Count);
                                            // Every batch sequence in this method calls
                                            // DummyBatchInitialize on a collection before any
                                            // batch refresh or dependency fetch on that same
                                            // collection.
                                            Connection.DummyBatchInitialize(vTypeArray);
                                            SourceTypeBase.BatchRefreshAllSource(vTypeArray, true, SchemaObjectType.UDT, omoConn);
                                            List<ObjectTypeBody> vBodyList = new List<ObjectTypeBody>(vOmoObjects.Count);
                                            // Bodies are gathered only from the object types;
                                            // collection types are not iterated here. Their
                                            // dependencies are then fetched in one batch of the
                                            // UDT body kind.
                                            foreach (ObjectType vType in vOmoObjects)
                                            {
                                                if (vType.Body != null)
                                                {
                                                    vBodyList.Add(vType.Body);
                                                }
                                            }
                                            Connection.FetchDependenciesInBatch(vBodyList, SchemaObjectType.UDT_BODY, omoConn, true, true);
                                        }
                                        break;
                                    case OracleProviderObjectTypes.FunctionsType:
                                        // Source-based kinds (functions, packages, procedures,
                                        // types) are refreshed with BatchRefreshAllSource.
                                        // Property-based kinds (sequences, synonyms, tables,
                                        // views, queues, queue tables) use
                                        // BatchRefreshAllProperties on the connection.
                                        vOmoObjects = currentUILConnCtx.GetFunctions(false, true);
                                        Connection.DummyBatchInitialize(vOmoObjects);
                                        SourceTypeBase.BatchRefreshAllSource(vOmoObjects, true, SchemaObjectType.FUNCTION, omoConn);
                                        break;
                                    case OracleProviderObjectTypes.PackagesType:
                                        vOmoObjects = currentUILConnCtx.GetPackages(false, true);
                                        Connection.DummyBatchInitialize(vOmoObjects);
                                        SourceTypeBase.BatchRefreshAllSource(vOmoObjects, true, SchemaObjectType.PACKAGE, omoConn);
                                        List<PackageBody> vPackageBodyList = new List<PackageBody>(vOmoObjects.Count);
                                        // After the packages' source is refreshed, each non-null
                                        // body is collected and their dependencies are fetched in
                                        // a single batch.
                                        foreach (Package vPackageObj in vOmoObjects)
                                        {
                                            if (vPackageObj.Body != null)
                                            {
                                                vPackageBodyList.Add(vPackageObj.Body);
                                            }
                                        }
                                        Connection.FetchDependenciesInBatch(vPackageBodyList, SchemaObjectType.PACKAGE_BODY, omoConn, true, true);
                                        break;
                                    case OracleProviderObjectTypes.ProceduresType:
                                        vOmoObjects = currentUILConnCtx.GetStoredProcedures(false, true);
                                        Connection.DummyBatchInitialize(vOmoObjects);
                                        SourceTypeBase.BatchRefreshAllSource(vOmoObjects, true, SchemaObjectType.PROCEDURE, omoConn);
                                        break;
                                    case OracleProviderObjectTypes.SequencesType:
                                        vOmoObjects = currentUILConnCtx.GetSequences(false, true);
                                        Connection.DummyBatchInitialize(vOmoObjects);
                                        omoConn.BatchRefreshAllProperties(SchemaObjectType.SEQUENCE, vOmoObjects, true);
                                        break;
                                    case OracleProviderObjectTypes.SynonymsType:
                                        vOmoObjects = currentUILConnCtx.GetSynonyms(false, true);
                                        Connection.DummyBatchInitialize(vOmoObjects);
                                        omoConn.BatchRefreshAllProperties(SchemaObjectType.SYNONYM, vOmoObjects, true);
                                        break;
                                    case OracleProviderObjectTypes.TablesType:
                                        vOmoObjects = currentUILConnCtx.GetTables(false, true);
                                        Connection.DummyBatchInitialize(vOmoObjects);
                                        omoConn.BatchRefreshAllProperties(SchemaObjectType.TABLE, vOmoObjects, true);
                                        // Only existing triggers of existing tables are collected.
                                        // Their dependencies are fetched in one batch with TABLE
                                        // as the kind argument; the views branch does the same
                                        // with VIEW.
                                        ArrayList vOmoTriggerList = new ArrayList();
                                        foreach (TableBase vTable in vOmoObjects)
                                        {
                                            if (vTable.State == ObjectState.Exists)
                                            {
                                                //retrieve all triggers, as we need to check dependencies of the trigger objects too
                                                foreach (DMLTrigger vTrigger in vTable.Triggers)
                                                {
                                                    if (vTrigger.State == ObjectState.Exists)
                                                    {
                                                        vOmoTriggerList.Add(vTrigger);
                                                    }
                                                }
                                            }
                                        }
                                        DMLTrigger.FetchDependenciesForTriggersInBatch(vOmoTriggerList, omoConn, SchemaObjectType.TABLE, true);
                                        break;
                                    case OracleProviderObjectTypes.ViewsType:
                                        vOmoObjects = currentUILConnCtx.GetViews(false, true);
                                        Connection.DummyBatchInitialize(vOmoObjects);
                                        omoConn.BatchRefreshAllProperties(SchemaObjectType.VIEW, vOmoObjects, true);
                                        ArrayList vOmoViewTriggerList = new ArrayList();
                                        foreach (ViewBase vView in vOmoObjects)
                                        {
                                            if (vView.State == ObjectState.Exists)
                                            {
                                                //retrieve all triggers, as we need to check dependencies of the trigger objects too
                                                foreach (DMLTrigger vTrigger in vView.Triggers)
                                                {
                                                    if (vTrigger.State == ObjectState.Exists)
                                                    {
                                                        vOmoViewTriggerList.Add(vTrigger);
                                                    }
                                                }
                                            }
                                        }
                                        DMLTrigger.FetchDependenciesForTriggersInBatch(vOmoViewTriggerList, omoConn, SchemaObjectType.VIEW, true);
                                        break;
                                    case OracleProviderObjectTypes.QueuesType:
                                        vOmoObjects = currentUILConnCtx.GetQueues(false, true);
                                        Connection.DummyBatchInitialize(vOmoObjects);
                                        omoConn.BatchRefreshAllProperties(SchemaObjectType.QUEUE, vOmoObjects, true);
                                        break;
                                    case OracleProviderObjectTypes.QueueTablesType:
                                        vOmoObjects = currentUILConnCtx.GetQueueTables(false, true);
                                        Connection.DummyBatchInitialize(vOmoObjects);
                                        omoConn.BatchRefreshAllProperties(SchemaObjectType.QUEUE_TABLE, vOmoObjects, true);
                                        break;
                                    #endregion
                                    default:
                                        continue;
                                }
                                break;
                            #endregion
                            #region Object Node (Element) Object Types
                            case OracleProviderObjectTypes.TableType:
                            case OracleProviderObjectTypes.ViewType:
                            case OracleProviderObjectTypes.TableTriggerType:
                            case OracleProviderObjectTypes.ViewTriggerType:
                            case OracleProviderObjectTypes.ProcedureType:
                            case OracleProviderObjectTypes.FunctionType:
                            case OracleProviderObjectTypes.PackageType:
                            case OracleProviderObjectTypes.PackageBodyType:
                            case OracleProviderObjectTypes.SequenceType:
                            case OracleProviderObjectTypes.XMLSchemaType:
                            case OracleProviderObjectTypes.JavaClassType:
                            case OracleProviderObjectTypes.AssemblyType:
							case OracleProviderObjectTypes.UserType:
							case OracleProviderObjectTypes.RoleType:
							case OracleProviderObjectTypes.UserDefinedTypeType:
                            case OracleProviderObjectTypes.UserDefinedTypeBodyType:
                            case OracleProviderObjectTypes.QueueType:
                            case OracleProviderObjectTypes.QueueTableType:
                                // Element nodes are refreshed without the collapse and expand step
                                // used for container folders.
                                vNode = vDataExplorerConnection.FindNode(currentItemIndex);

                                if (vNode != null)
                                {
                                    vNode.Refresh(true);
                                }

                                switch (nodeType)
                                {
                                    //force source refresh of the user UserDefinedType
                                    case OracleProviderObjectTypes.UserDefinedTypeType:
                                        // Same object-type-then-collection-type fallback as
                                        // BuildOmoObjectsList. If neither exists, continue skips
                                        // the item, so no null is added to the type list.
                                        omoObject = currentUILConnCtx.GetObjectType(vData[1] as String, vData[0] as String);
                                        if (omoObject == null)
                                        {
                                            omoObject = currentUILConnCtx.GetCollectionType(vData[1] as String, vData[0] as String);
                                        }
                                        if (omoObject == null)
                                        {
                                            continue;
                                        }
                                        if (vOrderedTypeList == null)
                                        {
                                            vOrderedTypeList = new List<SourceTypeBase>();
                                        }
                                        // The lookup result is added with an as cast. Each typed
                                        // list holds the objects of one kind for the batch round
                                        // after the loop.
                                        vOrderedTypeList.Add(omoObject as SourceTypeBase);
                                        break;
                                    case OracleProviderObjectTypes.QueueType:
                                        omoObject = currentUILConnCtx.GetQueue(vData[1] as String, vData[0] as String);
                                        if (vOrderedQueueList == null)
                                        {
                                            vOrderedQueueList = new List<Queue>();
                                        }
                                        vOrderedQueueList.Add(omoObject as Queue);
                                        break;
                                    case OracleProviderObjectTypes.QueueTableType:
                                        omoObject = currentUILConnCtx.GetQueueTable(vData[1] as String, vData[0] as String);
                                        if (vOrderedQueueTableList == null)
                                        {
                                            vOrderedQueueTableList = new List<QueueTable>();
                                        }
                                        vOrderedQueueTableList.Add(omoObject as QueueTable);
                                        break;
                                    #region Special-case Object Node Object Types
                                    // Functions, packages, package bodies, procedures, sequences,
                                    // tables and views follow one pattern: look up by name and
                                    // owner, create the typed list on first use, and append the
                                    // result.
                                    case OracleProviderObjectTypes.FunctionType:
                                        omoObject = currentUILConnCtx.GetFunction(vData[1] as String, vData[0] as String);
                                        if (vOrderedFunctionList == null)
                                        {
                                            vOrderedFunctionList = new List<Function>();
                                        }
                                        vOrderedFunctionList.Add(omoObject as Function);
                                        break;
                                    case OracleProviderObjectTypes.PackageType:
                                        omoObject = currentUILConnCtx.GetPackage(vData[1] as String, vData[0] as String);
                                        if (vOrderedPackageList == null)
                                        {
                                            vOrderedPackageList = new List<Package>();
                                        }
                                        vOrderedPackageList.Add(omoObject as Package);

                                        break;
                                    case OracleProviderObjectTypes.PackageBodyType:
                                        omoObject = currentUILConnCtx.GetPackageBody(vData[1] as String, vData[0] as String);
                                        if (vOrderedPackageBodyList == null)
                                        {
                                            vOrderedPackageBodyList = new List<PackageBody>();
                                        }
                                        vOrderedPackageBodyList.Add(omoObject as PackageBody);
                                        break;
                                    case OracleProviderObjectTypes.ProcedureType:
                                        omoObject = currentUILConnCtx.GetStoredProcedure(vData[1] as String, vData[0] as String);
                                        if (vOrderedProcedureList == null)
                                        {
                                            vOrderedProcedureList = new List<StoredProcedure>();
                                        }
                                        vOrderedProcedureList.Add(omoObject as StoredProcedure);
                                        break;
                                    case OracleProviderObjectTypes.SequenceType:
                                        omoObject = currentUILConnCtx.GetSequence(vData[1] as String, vData[0] as String);
                                        if (vOrderedSequenceList == null)
                                        {
                                            vOrderedSequenceList = new List<Sequence>();
                                        }
                                        vOrderedSequenceList.Add(omoObject as Sequence);
                                        break;
                                    case OracleProviderObjectTypes.SynonymType:
                                        omoObject = currentUILConnCtx.GetSynonym(vData[1] as String, vData[0] as String);
                                        if (vOrderedSynonymList == null)
                                        {
                                            vOrderedSynonymList = new List<Synonym>();
                                        }
                                        vOrderedSynonymList.Add(omoObject as Synonym);
                                        break;
                                    case OracleProviderObjectTypes.TableType:
                                        omoObject = currentUILConnCtx.GetTable(vData[1] as String, vData[0] as String);
                                        if (vOrderedTableList == null)
                                        {
                                            vOrderedTableList = new List<TableBase>();
                                        }
                                        vOrderedTableList.Add(omoObject as TableBase);
                                        break;
                                    case OracleProviderObjectTypes.ViewType:
                                        omoObject = currentUILConnCtx.GetView(vData[1] as String, vData[0] as String);
                                        if (vOrderedViewList == null)
                                        {
                                            vOrderedViewList = new List<ViewBase>();
                                        }
                                        vOrderedViewList.Add(omoObject as ViewBase);
                                        break;
                                    #endregion
                                    default:
                                        // Element types without a typed list, such as triggers,
                                        // Java classes, XML schemas, assemblies, users, roles and
                                        // type bodies, only get the node refresh above.
                                        continue;
                                }
                                // Element items do no OMO batch work inside the loop. Their lists
                                // are handled once per type after the loop, not one round per
                                // item.
                                continue;
                            #endregion
                            default:
                                //UnknownType
                                continue;
                        }
                    }
                    catch (OmoException omoEx)
                    {
                        // Every OMO failure is logged to the activity log first, with the type
                        // name and identifier parts, before the code decides whether to absorb or
                        // rethrow it.
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                                strProc,
                                                                String.Format("Error - Cannot refresh {0} omo object: {1}.{2}. " +
                                                                "Object does not exist in database", identifierTypeName, vData[0], vData[1]),
                                                                0, omoEx);

                        // Deleted or not-exists errors are reported to the user and the loop
                        // continues. Any other OMO error is rethrown, and the finally block below
                        // still runs.
                        if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode ||
                            OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                        {
                            ReportObjectNotExistsError(csConnName, identifierTypeName, vData);
                        }
                        else
                        {
                            throw omoEx;
                        }
                    }                    
                }

                #region Preform final batch round of preloading and source section work

                #region Center Step 2.3.8.3.
                //Force load of table dependencies and properties for default options menu scripting rule of that type.
                if (vOrderedTableList != null && vOrderedTableList.Count > 0)
                {
                    // Tables and views: properties are refreshed in a batch, then dependencies are
                    // fetched in a batch.
                    Connection.DummyBatchInitialize(vOrderedTableList);
                    omoConn.BatchRefreshAllProperties(SchemaObjectType.TABLE, vOrderedTableList, false);
                    Connection.FetchDependenciesInBatch(vOrderedTableList, SchemaObjectType.TABLE, omoConn, true, false);
                }
                #endregion Center Step 2.3.8.3.
                #region Center Step 2.3.8.5.
                //Force load of view dependencies and properties for default options menu scripting rule of that type.
                if (vOrderedViewList != null && vOrderedViewList.Count > 0)
                {
                    Connection.DummyBatchInitialize(vOrderedViewList);
                    omoConn.BatchRefreshAllProperties(SchemaObjectType.VIEW, vOrderedViewList, false);
                    Connection.FetchDependenciesInBatch(vOrderedViewList, SchemaObjectType.VIEW, omoConn, true, false);
                }
                #endregion Center Step 2.3.8.5.
                #region Center Step 2.3.8.7.
                //Force load of procedures dependencies for default options menu scripting rule of that type.
                if (vOrderedProcedureList != null && vOrderedProcedureList.Count > 0)
                {
                    // Procedures and functions refresh source first and then fetch dependencies,
                    // each in one batch call.
                    Connection.DummyBatchInitialize(vOrderedProcedureList);
                    SourceTypeBase.BatchRefreshAllSource(vOrderedProcedureList, false, SchemaObjectType.PROCEDURE, omoConn);
                    Connection.FetchDependenciesInBatch(vOrderedProcedureList, SchemaObjectType.PROCEDURE, omoConn, true, false);
                }
                #endregion Center Step 2.3.8.7.
                #region Center Step 2.3.8.9.
                //Force load of function dependencies and packages for default options menu scripting rule of that type.
                if (vOrderedFunctionList != null && vOrderedFunctionList.Count > 0)
                {
                    Connection.DummyBatchInitialize(vOrderedFunctionList);
                    SourceTypeBase.BatchRefreshAllSource(vOrderedFunctionList, false, SchemaObjectType.FUNCTION, omoConn);
                    Connection.FetchDependenciesInBatch(vOrderedFunctionList, SchemaObjectType.FUNCTION, omoConn, true, false);
                }
                #endregion Center Step 2.3.8.9.
                #region Center Step 2.3.8.11.
                //Force load of package dependencies for default options menu scripting rule of that type.
                if (vOrderedPackageList != null && vOrderedPackageList.Count > 0)
                {
                    // Packages fetch dependencies before the source refresh, the reverse of
                    // procedures. The non-null bodies of the refreshed packages are then gathered
                    // for a dependency fetch of their own.
                    Connection.DummyBatchInitialize(vOrderedPackageList);
                    Connection.FetchDependenciesInBatch(vOrderedPackageList, SchemaObjectType.PACKAGE, omoConn, true, false);
                    SourceTypeBase.BatchRefreshAllSource(vOrderedPackageList, false, SchemaObjectType.PACKAGE, omoConn);
                    List<PackageBody> vPackageBodyList = new List<PackageBody>(vOrderedPackageList.Count);
                    foreach (Package vPackageObj in vOrderedPackageList)
                    {
                        if (vPackageObj.Body != null)
                        {
                            vPackageBodyList.Add(vPackageObj.Body);
                        }
                    }
                    Connection.FetchDependenciesInBatch(vPackageBodyList, SchemaObjectType.PACKAGE_BODY, omoConn, true, false);
                }
                #endregion Center Step 2.3.8.11.
                #region Center Step 2.3.8.19.
                //Force load of UDT dependencies and UDT methods for default options menu scripting rule of that type.
                if (vOrderedTypeList != null && vOrderedTypeList.Count > 0)
                {
                    // Type dependencies are fetched before the source refresh. Bodies are gathered
                    // only from entries whose DatabaseObjectType is an object type, so collection
                    // types add none, and the body fetch runs only when at least one body was
                    // found.
                    Connection.DummyBatchInitialize(vOrderedTypeList);
                    Connection.FetchDependenciesInBatch(vOrderedTypeList, SchemaObjectType.UDT, omoConn, true, false);
                    SourceTypeBase.BatchRefreshAllSource(vOrderedTypeList, false, SchemaObjectType.UDT, omoConn);
                    List<ObjectTypeBody> vTypeBodyList = new List<ObjectTypeBody>(vOrderedTypeList.Count);
                    foreach (SourceTypeBase vSourceType in vOrderedTypeList)
                    {
                        if (vSourceType.DatabaseObjectType == OTDB.DATABASE_OBJECTTYPE)
                        {
                            ObjectTypeBody vTypeBody = ((vSourceType as ObjectType)).Body;
                            if (vTypeBody != null)
                            {
                                vTypeBodyList.Add(vTypeBody);
                            }
                        }
                    }
                    if(vTypeBodyList.Count > 0)
                    {
                        Connection.FetchDependenciesInBatch(vTypeBodyList, SchemaObjectType.UDT_BODY, omoConn, true, false);
                    }
                }
                #endregion Center Step 2.3.8.19.
                #region Center Step 2.3.8.13.
                //Force load of package body dependencies for default options menu scripting rule of that type.
                if (vOrderedPackageBodyList != null && vOrderedPackageBodyList.Count > 0)
                {
                    // Holds only package bodies the user selected directly. Bodies reached through
                    // a selected package were fetched in the package step above.
                    Connection.DummyBatchInitialize(vOrderedPackageBodyList);
                    SourceTypeBase.BatchRefreshAllSource(vOrderedPackageBodyList, false, SchemaObjectType.PACKAGE_BODY, omoConn);
                    Connection.FetchDependenciesInBatch(vOrderedPackageBodyList, SchemaObjectType.PACKAGE_BODY, omoConn, true, false);
                }
                #endregion Center Step 2.3.8.13.
                #region Center Step 2.3.8.15.
                //Force load of synonym dependencies for default options menu scripting rule of that type.
                if (vOrderedSynonymList != null && vOrderedSynonymList.Count > 0)
                {
                    // Synonyms, sequences, queues and queue tables follow the table pattern: batch
                    // property refresh, then batch dependency fetch.
                    Connection.DummyBatchInitialize(vOrderedSynonymList);
                    omoConn.BatchRefreshAllProperties(SchemaObjectType.SYNONYM, vOrderedSynonymList, false);
                    Connection.FetchDependenciesInBatch(vOrderedSynonymList, SchemaObjectType.SYNONYM, omoConn, true, false);
                }
                #endregion Center Step 2.3.8.15.
                #region Center Step 2.3.8.17.
                //Force load of sequence dependencies for default options menu scripting rule of that type.
                if (vOrderedSequenceList != null && vOrderedSequenceList.Count > 0)
                {
                    Connection.DummyBatchInitialize(vOrderedSequenceList);
                    omoConn.BatchRefreshAllProperties(SchemaObjectType.SEQUENCE, vOrderedSequenceList, false);
                    Connection.FetchDependenciesInBatch(vOrderedSequenceList, SchemaObjectType.SEQUENCE, omoConn, true, false);
                }
                #endregion Center Step 2.3.8.17.
                #region Center Step 2.3.8.23.
                //Force load of queue dependencies for default options menu scripting rule of that type.
                if (vOrderedQueueList != null && vOrderedQueueList.Count > 0)
                {
                    Connection.DummyBatchInitialize(vOrderedQueueList);
                    omoConn.BatchRefreshAllProperties(SchemaObjectType.QUEUE, vOrderedQueueList, false);
                    Connection.FetchDependenciesInBatch(vOrderedQueueList, SchemaObjectType.QUEUE, omoConn, true, false);
                }
                #endregion Center Step 2.3.8.23.
                #region Center Step 2.3.8.25.
                //Force load of queue table dependencies for default options menu scripting rule of that type.
                if (vOrderedQueueTableList != null && vOrderedQueueTableList.Count > 0)
                {
                    Connection.DummyBatchInitialize(vOrderedQueueTableList);
                    omoConn.BatchRefreshAllProperties(SchemaObjectType.QUEUE_TABLE, vOrderedQueueTableList, false);
                    Connection.FetchDependenciesInBatch(vOrderedQueueTableList, SchemaObjectType.QUEUE_TABLE, omoConn, true, false);
                }
                #endregion Center Step 2.3.8.25.
                #endregion
            }
            catch
            {
                // Rethrows unchanged, so the finally block restores the selection before the
                // exception leaves the method.
                throw;
            }
            finally
            {
                //finally restore SE selection to what the user actually selected
                //otherwise we leave them with the users full object selection a series
                //generation rounds later.
                IVsDataExplorerNode vNode1 = null;
                // Re-adds each saved id whose node still exists to the explorer selection,
                // including ids that RemoveNodeDuplicates dropped. When the field is null, nothing
                // is re-added.
                if (this.m_vItemIdsFromUserSelection != null)
                {
                    foreach (int itemId in this.m_vItemIdsFromUserSelection)
                    {
                        vNode1 = vDataExplorerConnection.FindNode(itemId);
                        if (vNode1 != null)
                        {
                            vNode1.AddToSelection();
                        }
                    }
                }
            }
            // Every path that does not throw returns true.
            return true;
        }

        /// <summary>
        /// Compares two sort entries by an order value looked up for the database type of each
        /// one's OmoSortObject.
        /// </summary>
        internal class OracleOmoObjectTypeComparer : IComparer<IOracleDependencySortObject>
        {
            /// <summary>
            /// Sort order value for each OTDB database object type.
            /// </summary>
            static int[] s_vOmoObjectTypeOrder;
            static OracleOmoObjectTypeComparer()
            {
                // The table has one slot per public field that reflection reports on the type
                // enum. It is indexed by the enum value cast to int.
                s_vOmoObjectTypeOrder = new int[typeof(OTDB).GetFields().Length];

                for (int i = 0; i < s_vOmoObjectTypeOrder.Length; i++)
                {
                    // Each slot starts at int.MaxValue, and nothing shown here changes them, so
                    // any two types get the same order value.
                    s_vOmoObjectTypeOrder[i] = int.MaxValue;
                }
            }

            public OracleOmoObjectTypeComparer()
            {
            }

            /// <summary>
            /// Both OmoSortObject properties are read before the null test, and the test returns 0
            /// when either entry is null.
            /// </summary>
            public int Compare(IOracleDependencySortObject x, IOracleDependencySortObject y)
            {
                OmoObject vOmoObjectX = x.OmoSortObject;
                OmoObject vOmoObjectY = y.OmoSortObject;
                if (x == null || y == null)
                {
                    return 0;
                }
                // Indexing needs each DatabaseObjectType's integer value to fall within the table
                // length; a value outside it throws IndexOutOfRangeException.
                int xOTDBOrderValue = s_vOmoObjectTypeOrder[(int)vOmoObjectX.DatabaseObjectType];
                int yOTDBOrderValue = s_vOmoObjectTypeOrder[(int)vOmoObjectY.DatabaseObjectType];
                // Direct comparisons return -1, 0 or 1, with no subtraction that could overflow on
                // int.MaxValue entries. With every slot at int.MaxValue, any two entries compare
                // as 0.
                return ((xOTDBOrderValue < yOTDBOrderValue) ? -1 : ((xOTDBOrderValue == yOTDBOrderValue) ? 0 : 1));
            }
        }
    }
}
