/*
 * Turns the nodes a user selected in an Oracle connection's Visual Studio data explorer tree into
 * a dependency-ordered list of Oracle object-model objects for script generation.
 * RemoveNodeDuplicates narrows the parent batch job's shared item-id array by dropping any node
 * whose parent (for triggers, grandparent) is also selected, and keeps the unpruned selection in a
 * field. BuildOmoObjectsList first runs DoGenerateScriptSetup, which refreshes the selected
 * objects and folders from the database in batches and re-adds any saved selection to the tree. It
 * then wraps each object in a node stamped with its item id. SortOmoObjectsOnDependencies orders
 * those nodes and places relational-table foreign-key and ref constraints after the tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using Queue = Oracle.Management.Omo.Queue;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Fills in the OracleBuildJobItemsJobItem hooks that build, order and de-duplicate the objects
    /// behind the selected tree nodes; every method here reads the selection and the explorer
    /// hierarchy through m_vParentBatchJob.
    /// </summary>
    internal class OracleBuildJobItemsToGenerate : OracleBuildJobItemsJobItem
    {
        /// <summary>
        /// Holds the item-id array exactly as the user selected it, captured by
        /// RemoveNodeDuplicates just before it installs the pruned array. It stays null until that
        /// method gets past its early return for one or fewer ids. When set, the finally block of
        /// DoGenerateScriptSetup re-adds each of these ids to the tree selection.
        /// </summary>
        private int[] m_vItemIdsFromUserSelection;

        public OracleBuildJobItemsToGenerate(OracleSEMultipleSelectionBatchJob batchJob)
            : base(batchJob)
        {
        }

        #region Overriden Methods
        /// <summary>
        /// Produces the list of IOracleDependencySortObject nodes for every current item id. Each
        /// id is resolved to its explorer node, its schema context and its provider object type.
        /// Folder nodes expand into their filtered children, stamped with the negated item id.
        /// Single-object nodes yield one object stamped with the item id itself, sometimes preceded
        /// by a parent such as a package spec. The actor and args are only passed on to
        /// DoGenerateScriptSetup, which runs first so the objects read here already carry refreshed
        /// data.
        /// </summary>
        protected override IEnumerable BuildOmoObjectsList(object actor, object[] args)
        {
            // set up the source caching before proceeding
            if (!DoGenerateScriptSetup(actor, args))
                return null;

            Object[] vIdentifier;
            string sType;
            OracleProviderObjectTypes eExpType = OracleProviderObjectTypes.UnknownType;
            OmoObject oObj;
            // Connection support comes from the explorer connection's service lookup; every step
            // below reads the connection name, the UIL connection and the per-schema contexts from
            // it.
            IVsDataExplorerConnection oExpConn = m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection;
            OracleProviderConnectionSupport oConnSupport = oExpConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as
                OracleProviderConnectionSupport;
            // The connection's display name is kept for the not-exists reports raised from the
            // catch block below.
            String sFriendlyName = oConnSupport.ConnectionPersistentData.
                ConnectionDataProperties.ConnectionName;
            OracleUILConn oUILConn = oConnSupport.UILConnection;
            String sCurrConnSchema = null;
            OracleUILConnCtx oConnCtx = null;
            // The capacity only matches the id count. Each folder id adds one entry per child, and
            // tables and views add their triggers too, so the list can grow well past it.
            int iObjectCount = m_vParentBatchJob.m_vItemIds.Length;
            List<IOracleDependencySortObject> oList = new List<IOracleDependencySortObject>(iObjectCount);
            // Ids come from the batch job's current array, which RemoveNodeDuplicates may already
            // have reduced to the top-most selected nodes.
            foreach (Int32 iId in m_vParentBatchJob.m_vItemIds)
            {
                oObj = null;
                bool bSortDependents = true;
                // The Name property of the Schema-typed ancestor decides which schema the
                // connection context below works in.
                IVsDataExplorerNode oSchemaNode = OracleProviderDataExplorerConnectionUtilities.FindParentTypeNode(oExpConn, iId, "Schema");
                if (oSchemaNode != null)
                { // We are dealing with an object
                    sCurrConnSchema = oSchemaNode.Object.Properties["Name"] as String;
                }
                else
                { // we are dealing with a schema object itself
                    sCurrConnSchema = null;
                }

                // A context is fetched for each item because consecutive ids may live under
                // different schemas; null asks for the context of a node that has no schema
                // ancestor.
                oConnCtx = oConnSupport.GetOracleUILConnectionCtx(sCurrConnSchema);
                // Zero marks a single-object item. Folder cases overwrite it with the negated id,
                // and the catch block tests its sign.
                int iStamp = 0;
                // A node that cannot be found leaves the identifier and type null, and the type
                // lookup then decides which case, if any, the id lands in.
                IVsDataExplorerNode oNode = oExpConn.FindNode(iId);
                if (oNode != null)
                {
                    vIdentifier = oNode.Object.Identifier.ToArray();
                    sType = oNode.Object.Type.Name;
                }
                else
                {
                    vIdentifier = null;
                    sType = null;
                }
                eExpType = OracleProviderObjectTypeNames.GetProviderObjectType(sType);

                ICollection vOmoObjects = null;
                try
                {
                    // Plural type names are folder nodes and pull in every filtered child.
                    // Singular names are one object found by identifier parts, where part 0 is the
                    // owner schema and part 1 the object name, as the rebuild in the catch block
                    // shows.
                    switch (eExpType)
                    {
                        case OracleProviderObjectTypes.AssembliesType:
                            // Folder items are stamped with the negated id; for example, the
                            // Assemblies folder with item id 42 gives every child node the stamp
                            // -42, which sets them apart from objects selected one by one.
                            iStamp = -iId;
                            // Children are added directly in the loop below, so the shared add
                            // after the switch must be skipped.
                            bSortDependents = false;
                            // GetFilteredObjects narrows the context's full assembly collection
                            // using the connection's Assemblies filter category for the current
                            // schema, so only what the filter lets through reaches the list.
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetAssemblies(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.Assemblies, OracleDDEXObjectTypes.OraDDEX_Assembly, sCurrConnSchema);
                            foreach (OmoObject childObj in vOmoObjects)
                            {
                                // Only objects whose state is InDatabase are added; objects in any
                                // other state are left out.
                                if (childObj.State == ObjectState.InDatabase)
                                    oList.Add(new OracleSEOmoObjectNode(childObj, iStamp));
                            }

                            break;
                        case OracleProviderObjectTypes.AssemblyType:
                            // Lookups take the name first and the schema second. The result is
                            // added after the switch because bSortDependents is still true.
                            oObj = oConnCtx.GetAssembly(vIdentifier[1] as String, vIdentifier[0] as String);
                            break;
                        case OracleProviderObjectTypes.FunctionsType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetFunctions(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.Functions, OracleDDEXObjectTypes.OraDDEX_Function, sCurrConnSchema);
                            foreach (OmoObject childObj in vOmoObjects)
                            {
                                if (childObj.State == ObjectState.InDatabase)
                                    oList.Add(new OracleSEOmoObjectNode(childObj, iStamp));
                            }

                            break;
                        case OracleProviderObjectTypes.FunctionType:
                            oObj = oConnCtx.GetFunction(vIdentifier[1] as String, vIdentifier[0] as String);
                            break;
                        case OracleProviderObjectTypes.Java_ClassesType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetJavaClasses(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.JavaClasses, OracleDDEXObjectTypes.OraDDEX_JavaClass, sCurrConnSchema);
                            foreach (OmoObject childObj in vOmoObjects)
                            {
                                if (childObj.State == ObjectState.InDatabase)
                                    oList.Add(new OracleSEOmoObjectNode(childObj, iStamp));
                            }

                            break;
                        case OracleProviderObjectTypes.JavaClassType:
                            oObj = oConnCtx.GetJavaClass(vIdentifier[1] as String, vIdentifier[0] as String);
                            break;
                        case OracleProviderObjectTypes.PackagesType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetPackages(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.Packages, OracleDDEXObjectTypes.OraDDEX_Package, sCurrConnSchema);
                            // Unlike most folder cases, packages are not filtered by state; each
                            // one is initialized if needed so its Body can be read.
                            foreach (Package pkg in vOmoObjects)
                            {
                                if (!pkg.IsInitialized)
                                    pkg.Initialize();

                                // The spec goes in before its body, so the body follows the spec
                                // it belongs to in the unsorted list.
                                oList.Add(new OracleSEOmoObjectNode(pkg, iStamp));

                                PackageBody packageBody = pkg.Body;
                                if (packageBody != null)
                                    oList.Add(new OracleSEOmoObjectNode(packageBody, iStamp));
                            }
                            break;
                        case OracleProviderObjectTypes.PackageType:
                            oObj = oConnCtx.GetPackage(vIdentifier[1] as String, vIdentifier[0] as String);
                            if (oObj != null)
                            {
                                // the package exists, but if the object is an invalid name, warn the user.  will need this if using an old connection string, but trying to export using a new script
                                if (oObj.State == ObjectState.NotInDatabase)
                                    ReportObjectNotExistsError(oConnSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName, sType, vIdentifier);

                                // Initialization comes before Body is read, as in the folder case.
                                if (!oObj.IsInitialized)
                                    oObj.Initialize();

                                // When a body exists, the spec is added here and oObj is swapped
                                // for the body, so the shared add after the switch adds the body
                                // second. For example, package PKG with a body gives [PKG, PKG
                                // body], both stamped with the item id. A package without a body
                                // is added once, by the shared add.
                                PackageBody packageBody = ((Package)oObj).Body;
                                if ((packageBody != null))
                                {
                                    oList.Add(new OracleSEOmoObjectNode(oObj, iId));
                                    oObj = packageBody;
                                }
                            }
                            break;
                        case OracleProviderObjectTypes.PackageBodyType:
                            oObj = oConnCtx.GetPackageBody(vIdentifier[1] as String, vIdentifier[0] as String);
                            break;
                        case OracleProviderObjectTypes.ProceduresType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetStoredProcedures(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.Procedures, OracleDDEXObjectTypes.OraDDEX_Procedure, sCurrConnSchema);
                            foreach (OmoObject childObj in vOmoObjects)
                            {
                                if (childObj.State == ObjectState.InDatabase)
                                    oList.Add(new OracleSEOmoObjectNode(childObj, iStamp));
                            }

                            break;
                        case OracleProviderObjectTypes.ProcedureType:
                            oObj = oConnCtx.GetStoredProcedure(vIdentifier[1] as String, vIdentifier[0] as String);
                            break;
                        case OracleProviderObjectTypes.SequencesType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetSequences(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.Sequences, OracleDDEXObjectTypes.OraDDEX_Sequence, sCurrConnSchema);
                            foreach (OmoObject childObj in vOmoObjects)
                            {
                                if (childObj.State == ObjectState.InDatabase)
                                    oList.Add(new OracleSEOmoObjectNode(childObj, iStamp));
                            }
                            break;
                        case OracleProviderObjectTypes.SequenceType:
                            oObj = oConnCtx.GetSequence(vIdentifier[1] as String, vIdentifier[0] as String);
                            break;
                        case OracleProviderObjectTypes.SynonymsType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetSynonyms(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.Synonyms, OracleDDEXObjectTypes.OraDDEX_Synonym, sCurrConnSchema);
                            foreach (OmoObject childObj in vOmoObjects)
                            {
                                if (childObj.State == ObjectState.InDatabase)
                                    oList.Add(new OracleSEOmoObjectNode(childObj, iStamp));
                            }

                            break;
                        case OracleProviderObjectTypes.SynonymType:
                            oObj = oConnCtx.GetSynonym(vIdentifier[1] as String, vIdentifier[0] as String);
                            break;
                        case OracleProviderObjectTypes.TablesType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetTables(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.Tables, OracleDDEXObjectTypes.OraDDEX_Table, sCurrConnSchema);
                            // Each existing table is initialized and followed at once by those of
                            // its triggers that are still in the database, so each table's
                            // triggers sit beside it.
                            foreach (TableBase tbl in vOmoObjects)
                            {
                                if (tbl.State == ObjectState.InDatabase)
                                {
                                    if (!tbl.IsInitialized)
                                        tbl.Initialize();

                                    oList.Add(new OracleSEOmoObjectNode(tbl, iStamp));
                                    foreach (DMLTrigger trigger in tbl.Triggers)
                                    {
                                        if (trigger.State == ObjectState.InDatabase)
                                            oList.Add(new OracleSEOmoObjectNode(trigger, iStamp));
                                    }
                                }
                            }

                            break;
                        case OracleProviderObjectTypes.TableType:
                            oObj = oConnCtx.GetTable(vIdentifier[1] as String, vIdentifier[0] as String);
                            if (oObj != null)
                            {
                                // the object exists, but if the object is an invalid name, warn the user
                                // if using an old connection string, but trying to export using a new script
                                if (oObj.State == ObjectState.NotInDatabase)
                                    ReportObjectNotExistsError(oConnSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                                        sType, vIdentifier);

                                if (!oObj.IsInitialized)
                                    oObj.Initialize();

                                oList.Add(new OracleSEOmoObjectNode(oObj, iId));
                                // For a single table every trigger is added without a state check,
                                // each stamped with the table's item id.
                                foreach (DMLTrigger trigger in ((TableBase)oObj).Triggers)
                                {
                                    oList.Add(new OracleSEOmoObjectNode(trigger, iId));
                                }
                                // The table and its triggers are already in the list, so the
                                // shared add must not add the table a second time.
                                bSortDependents = false;
                            }
                            break;
                        case OracleProviderObjectTypes.TableTriggersType:
                            // The owning table is taken from the parent node's identifier, because
                            // the triggers belong to that table. Every trigger it holds is added
                            // without a state check.
                            Object[] vParentIdentifier = oNode.Parent.Object.Identifier.ToArray();
                            TableBase parentTable = oConnCtx.GetTable(vParentIdentifier[1] as String,
                                vParentIdentifier[0] as String);
                            iStamp = -iId;
                            bSortDependents = false;
                            foreach (DMLTrigger trigger in parentTable.Triggers)
                            {
                                oList.Add(new OracleSEOmoObjectNode(trigger, iStamp));
                            }
                            break;
                        case OracleProviderObjectTypes.TableTriggerType:
                            TableBase table = oConnCtx.GetTable(vIdentifier[1] as String,
                                vIdentifier[0] as String);
                            if (table != null)
                                oObj = table.Triggers[string.Format("\"{0}\"", vIdentifier[2])];
                            break;
                        case OracleProviderObjectTypes.UserDefinedTypesType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetUserDefinedTypes(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.UDTs, OracleDDEXObjectTypes.OraDDEX_UserDataType, sCurrConnSchema);
                            foreach (OmoObject udt in vOmoObjects)
                            {
                                if (udt.State == ObjectState.InDatabase)
                                {
                                    if (!udt.IsInitialized)
                                        udt.Initialize();

                                    oList.Add(new OracleSEOmoObjectNode(udt, iStamp));
                                    // Only object types carry a body; for any other kind of
                                    // user-defined type only the type itself is added.
                                    if (TypeOfDatabaseObject.ObjectType == udt.DatabaseObjectType)
                                    {
                                        ObjectTypeBody body = ((ObjectType)udt).Body;
                                        if ((body != null))
                                            oList.Add(new OracleSEOmoObjectNode(body, iStamp));
                                    }
                                }
                            }

                            break;
                        case OracleProviderObjectTypes.UserDefinedTypeType:
                            oObj = oConnCtx.GetUserDefinedType(vIdentifier[1] as String, vIdentifier[0] as String);
                            if (oObj != null)
                            {
                                // the object exists, but if the object is an invalid name, warn the user
                                // if using an old connection string, but trying to export using a new script
                                if (oObj.State == ObjectState.NotInDatabase)
                                    ReportObjectNotExistsError(oConnSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                                        sType, vIdentifier);

                                // Initialization and the body check apply only to object types.
                                // Other kinds of user-defined types are left as found and added by
                                // the shared add.
                                if (TypeOfDatabaseObject.ObjectType == oObj.DatabaseObjectType)
                                {
                                    if (!oObj.IsInitialized)
                                        oObj.Initialize();

                                    ObjectTypeBody body = ((ObjectType)oObj).Body;
                                    if ((body != null))
                                    {
                                        // This is the same swap as for packages: the type is added
                                        // here and its body becomes oObj, so the shared add puts
                                        // the body right after it.
                                        oList.Add(new OracleSEOmoObjectNode(oObj, iId));
                                        oObj = body;
                                    }
                                }
                            }
                            break;
                        case OracleProviderObjectTypes.UserDefinedTypeBodyType:
                            // A body that is not in the database is reported, and it still reaches
                            // the shared add after the switch.
                            oObj = oConnCtx.GetObjectTypeBody(vIdentifier[1] as String, vIdentifier[0] as String);
                            if (oObj.State == ObjectState.NotInDatabase)
                                ReportObjectNotExistsError(oConnSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                                    sType, vIdentifier);
                            break;
                        case OracleProviderObjectTypes.ViewsType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetViews(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.Views, OracleDDEXObjectTypes.OraDDEX_View, sCurrConnSchema);
                            // Views are filtered by state, but their triggers are added without a
                            // state check, unlike in the table folder case above.
                            foreach (ViewBase view in vOmoObjects)
                            {
                                if (view.State == ObjectState.InDatabase)
                                {
                                    if (!view.IsInitialized)
                                        view.Initialize();

                                    oList.Add(new OracleSEOmoObjectNode(view, iStamp));
                                    foreach (DMLTrigger trigger in view.Triggers)
                                    {
                                        oList.Add(new OracleSEOmoObjectNode(trigger, iStamp));
                                    }
                                }
                            }
                            break;
                        case OracleProviderObjectTypes.ViewType:
                            oObj = oConnCtx.GetView(vIdentifier[1] as String, vIdentifier[0] as String);
                            if (oObj != null)
                            {
                                // the object exists, but if the object is an invalid name, warn the user
                                // if using an old connection string, but trying to export using a new script
                                if (oObj.State == ObjectState.NotInDatabase)
                                    ReportObjectNotExistsError(oConnSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                                        sType, vIdentifier);

                                if (!oObj.IsInitialized)
                                    oObj.Initialize();

                                oList.Add(new OracleSEOmoObjectNode(oObj, iId));
                                foreach (DMLTrigger trigger in ((ViewBase)oObj).Triggers)
                                {
                                    oList.Add(new OracleSEOmoObjectNode(trigger, iId));
                                }
                                bSortDependents = false;
                            }
                            break;
                        case OracleProviderObjectTypes.ViewTriggersType:
                            // This follows the table triggers folder, except that triggers here
                            // are kept only while still in the database.
                            Object[] vParentIdentifier2 = oNode.Parent.Object.Identifier.ToArray();
                            ViewBase parentView = oConnCtx.GetView(vParentIdentifier2[1] as String,
                                vParentIdentifier2[0] as String);
                            iStamp = -iId;
                            bSortDependents = false;
                            foreach (DMLTrigger trigger in parentView.Triggers)
                            {
                                if (trigger.State == ObjectState.InDatabase)
                                    oList.Add(new OracleSEOmoObjectNode(trigger, iStamp));
                            }
                            break;
                        case OracleProviderObjectTypes.ViewTriggerType:
                            ViewBase view2 = oConnCtx.GetView(vIdentifier[1] as String,
                                vIdentifier[0] as String);
                            // When no view is found, bSortDependents is cleared so nothing is
                            // added for this id.
                            if (view2 != null)
                                oObj = view2.Triggers[string.Format("\"{0}\"", vIdentifier[2])];
                            else
                                bSortDependents = false;
                            break;
                        case OracleProviderObjectTypes.XMLSchemasType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetXMLSchemas(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.XMLSchemas, OracleDDEXObjectTypes.OraDDEX_XMLSchema, sCurrConnSchema);
                            foreach (OmoObject xmlSchema in vOmoObjects)
                            {
                                if (xmlSchema.State == ObjectState.InDatabase)
                                    oList.Add(new OracleSEOmoObjectNode(xmlSchema, iStamp));
                            }

                            break;
                        case OracleProviderObjectTypes.XMLSchemaType:
                            oObj = oConnCtx.GetXMLSchema(vIdentifier[1] as String, vIdentifier[0] as String);
                            break;
                        case OracleProviderObjectTypes.RoleType:
                            // Roles are indexed by the database form of the name, converted from
                            // identifier part 0 by IdentifierPartSEToDbRepresentation.
                            // GetRoles(false) is the same call the roles folder uses below.
                            oObj = oConnCtx.GetRoles(false)
                                [OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(vIdentifier[0] as String)];
                            break;
                        case OracleProviderObjectTypes.RolesType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetRoles(false), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.Roles, OracleDDEXObjectTypes.OraDDEX_Role, sCurrConnSchema);
                            foreach (OmoObject role in vOmoObjects)
                            {
                                if (role.State == ObjectState.InDatabase)
                                    oList.Add(new OracleSEOmoObjectNode(role, iStamp));
                            }

                            break;
                        // Users and schemas share one lookup: both read the user collection by the
                        // database form of identifier part 0.
                        case OracleProviderObjectTypes.UserType:
                        case OracleProviderObjectTypes.SchemaType:
                            oObj = oConnCtx.GetUsers(false)
                                [OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(vIdentifier[0] as String)];
                            break;
                        case OracleProviderObjectTypes.UsersType:
                        case OracleProviderObjectTypes.SchemasType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetUsers(false),
                                oConnCtx, oConnSupport, OracleFilterCategoryType.Users, OracleDDEXObjectTypes.OraDDEX_User, sCurrConnSchema);
                            foreach (OmoObject user in vOmoObjects)
                            {
                                // Users are not filtered by state. Only users whose name appears
                                // in the UIL connection's IncludeSchemaNames array are kept, and
                                // Array.IndexOf needs an exact, case-sensitive string match.
                                if (Array.IndexOf(oConnSupport.UILConnection.IncludeSchemaNames, user.Name) >= 0)
                                    oList.Add(new OracleSEOmoObjectNode(user, iStamp));
                            }
                            break;
                        case OracleProviderObjectTypes.QueueType:
                            oObj = oConnCtx.GetQueue(vIdentifier[1] as String, vIdentifier[0] as String);
                            break;
                        case OracleProviderObjectTypes.QueuesType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetQueues(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.Queues, OracleDDEXObjectTypes.OraDDEX_Queue, sCurrConnSchema);
                            foreach (OmoObject queue in vOmoObjects)
                            {
                                if (queue.State == ObjectState.InDatabase)
                                    oList.Add(new OracleSEOmoObjectNode(queue, iStamp));
                            }
                            break;
                        case OracleProviderObjectTypes.QueueTableType:
                            oObj = oConnCtx.GetQueueTable(vIdentifier[1] as String, vIdentifier[0] as String);
                            break;
                        case OracleProviderObjectTypes.QueueTablesType:
                            iStamp = -iId;
                            bSortDependents = false;
                            vOmoObjects = OracleProviderUtilities.GetFilteredObjects(oConnCtx.GetQueueTables(), oConnCtx,
                                oConnSupport, OracleFilterCategoryType.QueueTables, OracleDDEXObjectTypes.OraDDEX_QueueTable, sCurrConnSchema);
                            foreach (OmoObject queueTable in vOmoObjects)
                            {
                                if (queueTable.State == ObjectState.InDatabase)
                                    oList.Add(new OracleSEOmoObjectNode(queueTable, iStamp));
                            }
                            break;
                        // Inside a switch nested in a loop, continue moves on to the next id, so
                        // unrecognised types add nothing and also skip the shared add.
                        default:
                            continue;
                    }
                    // This is the shared add for single-object cases. Folder cases and the table
                    // and view cases have already added their items and cleared the flag.
                    if (bSortDependents)
                        oList.Add(new OracleSEOmoObjectNode(oObj, iId));
                }
                catch (OmoException oEx)
                {
                    // Only deleted-object and object-not-exists errors are absorbed; any other
                    // OmoException code is rethrown and ends the build.
                    if ((OracleOmoErrors.OBJECT_DELETED == oEx.ErrorCode) || (OracleDatabaseErrors.IsObjectNotExistsError(oEx.ErrorCode)))
                    {
                        // A report is raised only when the stamp is negative and an object was
                        // found. When either condition fails, the error is absorbed without a
                        // report and the loop moves on to the next id.
                        if ((iStamp < 0) && (null != oObj))
                        {
                            // The object's database type decides the type name passed to the
                            // report, replacing the explorer type name that sType held.
                            switch (oObj.DatabaseObjectType)
                            {
                                case TypeOfDatabaseObject.Table:
                                    sType = "Table";
                                    break;
                                case TypeOfDatabaseObject.View:
                                    sType = "View";
                                    break;
                                case TypeOfDatabaseObject.Procedure:
                                    sType = "Procedure";
                                    break;
                                case TypeOfDatabaseObject.Function:
                                    sType = "Function";
                                    break;
                                case TypeOfDatabaseObject.Package:
                                    sType = "Package";
                                    break;
                                case TypeOfDatabaseObject.PackageBody:
                                    sType = "PackageBody";
                                    break;
                                case TypeOfDatabaseObject.Synonym:
                                    sType = "Synonym";
                                    break;
                                case TypeOfDatabaseObject.Sequence:
                                    sType = "Sequence";
                                    break;
                                case TypeOfDatabaseObject.User:
                                    sType = "User";
                                    break;
                                case TypeOfDatabaseObject.Schema:
                                    sType = "Schema";
                                    break;
                                case TypeOfDatabaseObject.Role:
                                    sType = "Role";
                                    break;
                                case TypeOfDatabaseObject.ObjectType:
                                    sType = "UserDefinedType";
                                    break;
                                case TypeOfDatabaseObject.ObjectTypeBody:
                                    sType = "UserDefinedTypeBody";
                                    break;
                                case TypeOfDatabaseObject.Queue:
                                    sType = "Queue";
                                    break;
                                case TypeOfDatabaseObject.QueueTable:
                                    sType = "QueueTable";
                                    break;
                                case TypeOfDatabaseObject.XmlSchema:
                                    sType = "XMLSchema";
                                    break;
                                case TypeOfDatabaseObject.Assembly:
                                    sType = "Assembly";
                                    break;
                                default:
                                    // Types without a mapping are reported with an empty type
                                    // name.
                                    sType = String.Empty;
                                    break;
                            }
                            // A two-part identifier is rewritten from the object's own owner and
                            // name, converted back to explorer form, so the report names the
                            // object that failed rather than the selected node.
                            if (null != vIdentifier && vIdentifier.Length == 2)
                            {
                                vIdentifier[0] = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartDbToSERepresentation(oObj.OwnerSchemaName);
                                vIdentifier[1] = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartDbToSERepresentation(oObj.Name);
                            }
                            ReportObjectNotExistsError(sFriendlyName, sType, vIdentifier);
                        }
                    }
                    else
                        throw (oEx);
                }
                catch (Exception oEx)
                {
                    throw (oEx);
                }
            }
            // Folder children, single objects and parent-first pairs all end up in this one list;
            // SortOmoObjectsOnDependencies casts its input to this element type.
            return oList;
        }

        /// <summary>
        /// Orders the built nodes in two passes. OmoObject.SortObjectCollectionOnDependencies first
        /// orders the objects. Then the foreign-key and ref constraints of every relational table
        /// are gathered and inserted as separate nodes right after the last relational table in
        /// that order. With no relational tables, the sorted sequence is returned unchanged, copied
        /// into a new list.
        /// </summary>
        protected override IEnumerable SortOmoObjectsOnDependencies(IEnumerable objects)
        {
            // The direct cast throws InvalidCastException unless the argument implements
            // IEnumerable<IOracleDependencySortObject>, as the list BuildOmoObjectsList returns
            // does.
            IEnumerable<IOracleDependencySortObject> vObjList = (IEnumerable<IOracleDependencySortObject>)objects;

            // pre-process before the final serialization pass sort, Synonyms depend on Procedures, Functions,
            // TABLE COLUMNS depend on UDTs, Triggers depend on Tables
            // Also due to tables, relational tables now have constraints but not in graph. So we pre-process and grab them out
            vObjList = OmoObject.SortObjectCollectionOnDependencies(vObjList);

            // parentNode ends up as the last relational table met in sorted order; it marks where
            // the gathered constraints are inserted.
            OmoObject obj = null;
            ArrayList constraints = null;
            OmoObject parentNode = null;
            foreach (IOracleDependencySortObject objNode in vObjList)
            {
                obj = objNode.OmoSortObject;
                // Nodes whose OmoSortObject is null are passed over here but are still copied in
                // the second pass.
                if (null != obj)
                {
                    switch (obj.DatabaseObjectType)
                    {
                        // Only relational tables are examined; no other object type contributes
                        // constraints.
                        case TypeOfDatabaseObject.RelationalTable:
                            if (null == constraints)
                                constraints = new ArrayList();

                            RelationalTable parentTable = obj as RelationalTable;
                            // Of the table's Constraints, only foreign keys are pulled out as
                            // separate nodes; other constraint kinds are not added.
                            foreach (ConstraintBase cons in parentTable.Constraints)
                            {
                                if (cons.Type == ConstraintType.ForeignKey)
                                {
                                    constraints.Add(new OracleSEOmoObjectNode(cons));
                                }
                            }
                            // Every ref constraint is added as well, with no type test.
                            foreach (RefConstraint rCons in parentTable.RefConstraints)
                            {
                                constraints.Add(new OracleSEOmoObjectNode(rCons));
                            }
                            // Each relational table overwrites parentNode, so after the loop it
                            // holds the last one.
                            parentNode = parentTable;
                            break;
                    }
                }
            }

            // Rebuilds the sequence with the constraints spliced in. For example, sorted [T1, T2,
            // V1], where T1 has foreign key F1 and T2 has ref constraint R2, gives constraints
            // [F1, R2], parentNode T2, and the result [T1, T2, F1, R2, V1].
            List<IOracleDependencySortObject> retVal = new List<IOracleDependencySortObject>();
            foreach (IOracleDependencySortObject objNode in vObjList)
            {
                retVal.Add(objNode);
                // The match is by object reference to the OmoSortObject, so only that exact
                // instance triggers the splice. constraints is never null here, because parentNode
                // is set only after constraints is created.
                if (null != parentNode && object.ReferenceEquals(parentNode, objNode.OmoSortObject))
                {
                    foreach (OracleSEOmoObjectNode node in constraints)
                    {
                        retVal.Add(node);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Drops every selected item id whose parent node, or for triggers the grandparent, is
        /// selected too, since processing the parent already covers it. The kept ids replace the
        /// batch job's array in their original order, and the unpruned array is saved in
        /// m_vItemIdsFromUserSelection.
        /// </summary>
        protected override void RemoveNodeDuplicates()
        {
            // if nodes named are a child of another node named in the list, we do not need that node, as it will be handled by
            // the parent node
            int[] vItemIds = this.m_vParentBatchJob.m_vItemIds;
            int iCount = vItemIds.Length;
            // With zero or one id, the array is left as is and m_vItemIdsFromUserSelection is not
            // touched.
            if (iCount <= 1)  // no dupes possible
                return;

            // make a sorted array to use binary search on, SortedSet would be faster, but not supported on 3.0/3.5
            int[] vSortedItemIds = vItemIds.Clone() as int[];
            // Cloning keeps the batch job's own array in selection order; only the copy is sorted,
            // because Array.BinarySearch needs ascending order.
            Array.Sort(vSortedItemIds);

            List<Int32> newItemIdsList = new List<int>(iCount);
            int iItemId;
            int iParentItemId;

            // Ids are tested in their original order, so the kept ids keep their relative order.
            for (int i = 0; i < iCount; i++)
            {
                // An id is kept when its parent id is -1, -2 or absent from the sorted selection.
                // For example, selection [20, 10, 11], with 11 under folder 10, sorts to [10, 11,
                // 20]; 11 finds its parent and is dropped, giving [20, 10].
                iItemId = vItemIds[i];
                IVsDataExplorerNode childNode = null;
                // An id whose node cannot be found is not added to the new list, so it drops out
                // of the selection.
                childNode = this.m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection.FindNode(iItemId);
                // Triggers are checked against their grandparent: a trigger node sits under a
                // triggers folder whose parent is the table or view. For example, trigger 31 under
                // folder 30 under table 25 is dropped when 25 is selected. Other nodes use their
                // direct parent, and a missing parent gives -1.
                if (childNode != null)
                {
                    // assume objects that are not subordinates have no parents so it will be added into the
                    // machinery for a doubtful parent id of -1 which will never match a sorted item id, hense will be added

                    // check for triggers specifically, their parents will not exist in the node pointer, we will have to 
                    //go up one level to find the server node
                    if (childNode.Object.Type.Name == "TableTrigger" || childNode.Object.Type.Name == "ViewTrigger")
                        iParentItemId = childNode.Parent != null && childNode.Parent.Parent != null ?
                                        childNode.Parent.Parent.ItemId : -1;
                    else
                        iParentItemId = childNode.Parent != null ? childNode.Parent.ItemId : -1;

                    // skip server node, also be sure to include the nonexistant item ids since we complained about them 
                    // already in building up the omo object list, also check here to make sure they are not schema objects
                    if (iParentItemId == -1 || iParentItemId == -2 ||
                            Array.BinarySearch(vSortedItemIds, iParentItemId) < 0)
                        newItemIdsList.Add(iItemId);
                }
            }

            // Copying into a fixed-length array gives back the same int[] shape as the original
            // m_vItemIds.
            int[] vNewItems = new int[newItemIdsList.Count];
            newItemIdsList.CopyTo(vNewItems);

            // save off the original items in case we modified a scheduled script, this would modify the nodes for 
            // the original selection, which we would want to use to fix the selections in the hierarchy later
            m_vItemIdsFromUserSelection = this.m_vParentBatchJob.m_vItemIds;

            // From here on, every reader of m_vItemIds, including BuildOmoObjectsList and
            // DoGenerateScriptSetup, sees only the pruned ids.
            this.m_vParentBatchJob.m_vItemIds = vNewItems;
        }
        #endregion

        #region Workhorse functions
        /// <summary>
        /// Refreshes from the database every object the current item ids point to, before the
        /// object list is built. Folder items refresh their tree node and batch-load their whole
        /// collection inside the loop. Single-object items are gathered into per-type lists and
        /// refreshed together after the loop, one batch per type. It returns true or lets the
        /// exception out, and its finally block always re-adds any saved user selection to the
        /// tree.
        /// </summary>
        private bool DoGenerateScriptSetup(object actor, object[] args)
        {
            // Names this method in the activity-log entry written when an object cannot be
            // refreshed.
            string sFuncPath = "OracleBuildJobItemsToGenerate.DoGenerateScriptSetup";
            Object[] vIdentifier;
            string sType;
            OracleProviderObjectTypes eExpType = OracleProviderObjectTypes.UnknownType;
            OmoObject oObj;
            IVsDataExplorerConnection oExpConn = m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection;
            OracleProviderConnectionSupport oConnSupport = oExpConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as
                OracleProviderConnectionSupport;
            String sFriendlyName = oConnSupport.ConnectionPersistentData.
                ConnectionDataProperties.ConnectionName;
            // The object-model connection that every batch refresh and dependency fetch below runs
            // on.
            Oracle.Management.Omo.Connection oOmoConn = oConnSupport.UILConnection.OmoConn;
            String sCurrConnSchema = null;
            OracleUILConnCtx oConnCtx = null;
            int iItemId = 0;
            int iObjectCount = m_vParentBatchJob.m_vItemIds.Length;
            ICollection vOmoObjects = null;

            // set up list to put the objects into in case of batch refreshing source
            List<TableBase> oTables = null;
            // Each per-type list stays null until its first object arrives, so the blocks after
            // the loop test for both null and empty.
            List<ViewBase> oViews = null;
            List<StoredProcedure> oStoreProcs = null;
            List<Function> oFunctions = null;
            List<Package> oPackages = null;
            List<PackageBody> oPackageBodies = null;
            List<Synonym> oSynonyms = null;
            List<Sequence> oSequences = null;
            List<SourceTypeBase> oUdts = null;
            List<Queue> oQueues = null;
            List<QueueTable> oQueueTables = null;

            try
            {
                // Mirrors the id-to-context resolution in BuildOmoObjectsList, so both methods use
                // the same schema context for each item.
                for (int i = 0; i < iObjectCount; i++)
                {
                    iItemId = m_vParentBatchJob.m_vItemIds[i];
                    oObj = null;

                    IVsDataExplorerNode oSchemaNode = OracleProviderDataExplorerConnectionUtilities.FindParentTypeNode(oExpConn, iItemId, "Schema");
                    if (oSchemaNode != null)
                    { // We are dealing with an object
                        sCurrConnSchema = oSchemaNode.Object.Properties["Name"] as String;
                    }
                    else
                    { // we are dealing with a schema object itself
                        sCurrConnSchema = null;
                    }

                    oConnCtx = oConnSupport.GetOracleUILConnectionCtx(sCurrConnSchema);

                    IVsDataExplorerNode oNode = oExpConn.FindNode(iItemId);
                    if (oNode != null)
                    {
                        vIdentifier = oNode.Object.Identifier.ToArray();
                        sType = oNode.Object.Type.Name;
                    }
                    else
                    {
                        vIdentifier = null;
                        sType = null;
                    }
                    eExpType = OracleProviderObjectTypeNames.GetProviderObjectType(sType);

                    // The inner try keeps deleted-object and missing-object errors local to the
                    // current item, so the loop can go on with the next id.
                    try
                    {
                        // Folder types are refreshed at once, both in the tree and in the object
                        // model. Single-object types are only collected here and refreshed in
                        // batches after the loop. Any other type is skipped by continue.
                        switch (eExpType)
                        {
                            // we are refreshing properties all at once instead of refreshing each object over the wire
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


                                // WE HAVE TO BASICALLY REFRESH THE WHOLE SET,  BECAUSE OF DELETION CHECK!!!
                                // refresh the schema node, so we get an updated object.
                                // otherwise we may hit exceptions
                                oNode = oExpConn.FindNode(iItemId);
                                // The node is looked up again and refreshed. It is collapsed first
                                // and expanded again only if it was open before, so the user's
                                // tree layout survives the refresh.
                                if (null != oNode)
                                {
                                    // for the custom OIDs, we do not refresh, it causes the tree to be regenerated, and is
                                    // annoying to the user experience
                                    bool bIsExpanded = oNode.IsExpanded;
                                    if (bIsExpanded)
                                        oNode.Collapse();
                                    oNode.Refresh(true);
                                    if (bIsExpanded)
                                        oNode.Expand();
                                }

                                // Folders with no work in this switch, such as XML schemas,
                                // assemblies, roles and users, get only the node refresh above. So
                                // do the two trigger folders, which have no case here.
                                switch (eExpType)
                                {
                                    case OracleProviderObjectTypes.XMLDatabaseType: // no object to prep
                                        break;
                                    case OracleProviderObjectTypes.XMLSchemasType:
                                        break;
                                    case OracleProviderObjectTypes.Java_ClassesType:
                                        break;
                                    case OracleProviderObjectTypes.AssembliesType:
                                        break;
                                    case OracleProviderObjectTypes.SchemasType:
                                        break;
                                    case OracleProviderObjectTypes.RolesType:
                                        break;
                                    case OracleProviderObjectTypes.UsersType:
                                        break;
                                    case OracleProviderObjectTypes.UserDefinedTypesType:
                                        vOmoObjects = oConnCtx.GetUserDefinedTypes();
                                        // An empty type collection skips the batch calls entirely.
                                        if (vOmoObjects.Count > 0)
                                        {
                                            // dummy load objects to force being in memory for refresh
                                            Oracle.Management.Omo.Connection.DummyBatchInitialize(vOmoObjects);

                                            // batch refresh source code
                                            SourceTypeBase.BatchRefreshAllSource(vOmoObjects, true, SchemaObjectType.ObjectType,
                                                oOmoConn);

                                            // pull ALL bodies for body LDDL export
                                            List<ObjectTypeBody> oBodies = new List<ObjectTypeBody>();
                                            ObjectTypeBody body = null;
                                            // Only object types have bodies, and the bodies go
                                            // into one batched dependency fetch rather than one
                                            // fetch each.
                                            foreach (UserDefinedTypeBase udt in vOmoObjects)
                                            {
                                                if (TypeOfDatabaseObject.ObjectType == udt.DatabaseObjectType)
                                                {
                                                    body = (udt as ObjectType).Body;
                                                    if (null != body)
                                                        oBodies.Add(body);
                                                }
                                            }

                                            // The body fetch runs only when at least one object
                                            // type has a body.
                                            if (oBodies.Count > 0)
                                                Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oBodies,
                                                    SchemaObjectType.ObjectTypeBody, oOmoConn, true, true);
                                        }
                                        break;
                                    case OracleProviderObjectTypes.FunctionsType:
                                        // Each code folder follows the same order: read the
                                        // collection, force its objects into memory with
                                        // DummyBatchInitialize, then refresh the source of all of
                                        // them in one batch.
                                        vOmoObjects = oConnCtx.GetFunctions(false, true);

                                        // dummy load objects to force being in memory for refresh
                                        Oracle.Management.Omo.Connection.DummyBatchInitialize(vOmoObjects);

                                        // batch refresh source code
                                        SourceTypeBase.BatchRefreshAllSource(vOmoObjects, true, SchemaObjectType.Function,
                                            oOmoConn);
                                        break;
                                    case OracleProviderObjectTypes.PackagesType:
                                        vOmoObjects = oConnCtx.GetPackages(false, true);

                                        // dummy load objects to force being in memory for refresh
                                        Oracle.Management.Omo.Connection.DummyBatchInitialize(vOmoObjects);

                                        // batch refresh source code for package specs, we will pull the bodies later
                                        SourceTypeBase.BatchRefreshAllSource(vOmoObjects, true, SchemaObjectType.Package,
                                            oOmoConn);

                                        // refresh body collection for packages
                                        List<PackageBody> oPkgBodies = new List<PackageBody>(vOmoObjects.Count);
                                        // Bodies are gathered from those specs that have one, and
                                        // their dependencies are fetched in a single batch call.
                                        foreach (Package pkg in vOmoObjects)
                                        {
                                            if (null != pkg.Body)
                                                oPkgBodies.Add(pkg.Body);
                                        }

                                        // get the bodies for the packages.  We do not have to refresh source,
                                        // as the LDDL generation will focus on the bodies, which have already been
                                        // refreshed in the spread above
                                        Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oPkgBodies,
                                            SchemaObjectType.PackageBody, oOmoConn, true, true);
                                        break;
                                    case OracleProviderObjectTypes.ProceduresType:
                                        vOmoObjects = oConnCtx.GetStoredProcedures(false, true);

                                        // dummy load objects to force being in memory for refresh
                                        Oracle.Management.Omo.Connection.DummyBatchInitialize(vOmoObjects);

                                        // batch refresh source code
                                        SourceTypeBase.BatchRefreshAllSource(vOmoObjects, true, SchemaObjectType.StoredProcedure,
                                            oOmoConn);
                                        break;
                                    case OracleProviderObjectTypes.SequencesType:
                                        vOmoObjects = oConnCtx.GetSequences(false, true);

                                        // dummy load objects to force being in memory for refresh
                                        Oracle.Management.Omo.Connection.DummyBatchInitialize(vOmoObjects);

                                        // batch refresh property
                                        oOmoConn.BatchRefreshAllProperties(SchemaObjectType.Sequence,
                                            vOmoObjects, true);
                                        break;
                                    case OracleProviderObjectTypes.SynonymsType:
                                        vOmoObjects = oConnCtx.GetSynonyms(false, true);

                                        // dummy load objects to force being in memory for refresh
                                        Oracle.Management.Omo.Connection.DummyBatchInitialize(vOmoObjects);

                                        // batch refresh property
                                        oOmoConn.BatchRefreshAllProperties(SchemaObjectType.Synonym,
                                            vOmoObjects, true);
                                        break;
                                    case OracleProviderObjectTypes.TablesType:
                                        // DEPENDENCIES ARE IMPORTANT HERE:  triggers must go with tables who own them for export.
                                        // Only triggers need to be refreshed by themselves.  Same way with views and mviews.
                                        vOmoObjects = oConnCtx.GetTables(false, true);

                                        // dummy load objects to force being in memory for refresh
                                        Oracle.Management.Omo.Connection.DummyBatchInitialize(vOmoObjects);

                                        // batch refresh property for tables
                                        oOmoConn.BatchRefreshAllProperties(SchemaObjectType.Table,
                                            vOmoObjects, true);

                                        // refresh triggers
                                        ArrayList omoTrigs = new ArrayList();
                                        // Triggers are gathered only from tables that are in the
                                        // database, and only when the trigger is too, then
                                        // refreshed together in one batch call.
                                        foreach (TableBase tab in vOmoObjects)
                                        {
                                            if (tab.State == ObjectState.InDatabase)
                                            {
                                                foreach (DMLTrigger trigger in tab.Triggers)
                                                {
                                                    if (trigger.State == ObjectState.InDatabase)
                                                        omoTrigs.Add(trigger);
                                                }
                                            }
                                        }
                                        // The owner type passed with the triggers is Table here
                                        // and View in the view folder case below.
                                        DMLTrigger.FetchDependenciesForTriggersInBatch(omoTrigs, oOmoConn, SchemaObjectType.Table,
                                            true);

                                        break;
                                    case OracleProviderObjectTypes.ViewsType:
                                        // DEPENDENCIES ARE IMPORTANT HERE:  triggers must go with tables/views who own them
                                        // for export.
                                        // Only triggers need to be refreshed by themselves.  Same way with views and mviews.
                                        vOmoObjects = oConnCtx.GetViews(false, true);

                                        // dummy load objects to force being in memory for refresh
                                        Oracle.Management.Omo.Connection.DummyBatchInitialize(vOmoObjects);

                                        // batch refresh property for view/mview
                                        oOmoConn.BatchRefreshAllProperties(SchemaObjectType.View,
                                            vOmoObjects, true);

                                        // refresh triggers
                                        ArrayList trigs = new ArrayList();
                                        // This gathers triggers owned by views in the same way as
                                        // for tables.
                                        foreach (ViewBase vw in vOmoObjects)
                                        {
                                            if (vw.State == ObjectState.InDatabase)
                                            {
                                                foreach (DMLTrigger trigger in vw.Triggers)
                                                {
                                                    if (trigger.State == ObjectState.InDatabase)
                                                        trigs.Add(trigger);
                                                }
                                            }
                                        }
                                        DMLTrigger.FetchDependenciesForTriggersInBatch(trigs, oOmoConn, SchemaObjectType.View,
                                            true);

                                        break;

                                    case OracleProviderObjectTypes.QueuesType:
                                        vOmoObjects = oConnCtx.GetQueues(false, true);

                                        // dummy load objects to force being in memory for refresh
                                        Oracle.Management.Omo.Connection.DummyBatchInitialize(vOmoObjects);

                                        // batch refresh property for queues
                                        oOmoConn.BatchRefreshAllProperties(SchemaObjectType.Queue,
                                            vOmoObjects, true);

                                        break;

                                    case OracleProviderObjectTypes.QueueTablesType:
                                        vOmoObjects = oConnCtx.GetQueueTables(false, true);

                                        // dummy load objects to force being in memory for refresh
                                        Oracle.Management.Omo.Connection.DummyBatchInitialize(vOmoObjects);

                                        // batch refresh property for queues tables
                                        oOmoConn.BatchRefreshAllProperties(SchemaObjectType.QueueTable,
                                            vOmoObjects, true);

                                        break;

                                }
                                break;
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
                                // with source stuff, we do not need to refresh the node in VS, as the omo object refresh
                                // will pull new source code.  This is easy for tables and views not so much with other
                                // types...maybe later
                                oNode = oExpConn.FindNode(iItemId);
                                // Each single object is looked up by its identifier, name first
                                // and schema second, and appended to the list for its type, which
                                // is created on first use. Nothing is refreshed until after the
                                // loop.
                                switch (eExpType)
                                {
                                    case OracleProviderObjectTypes.TableType:
                                        //  refresh table
                                        oObj = oConnCtx.GetTable(vIdentifier[1] as String, vIdentifier[0] as String);
                                        if (null == oTables)
                                            oTables = new List<TableBase>();

                                        // The as-cast keeps whatever the lookup returned,
                                        // including null, in the list.
                                        oTables.Add(oObj as TableBase);
                                        break;
                                    case OracleProviderObjectTypes.ViewType:
                                        // refresh view
                                        oObj = oConnCtx.GetView(vIdentifier[1] as String, vIdentifier[0] as String);
                                        if (null == oViews)
                                            oViews = new List<ViewBase>();

                                        oViews.Add(oObj as ViewBase);
                                        break;
                                    case OracleProviderObjectTypes.ProcedureType:
                                        // refresh procedure
                                        oObj = oConnCtx.GetStoredProcedure(vIdentifier[1] as String, vIdentifier[0] as String);
                                        if (null == oStoreProcs)
                                            oStoreProcs = new List<StoredProcedure>();

                                        oStoreProcs.Add(oObj as StoredProcedure);
                                        break;
                                    case OracleProviderObjectTypes.FunctionType:
                                        // refresh function
                                        oObj = oConnCtx.GetFunction(vIdentifier[1] as String, vIdentifier[0] as String);
                                        if (null == oFunctions)
                                            oFunctions = new List<Function>();

                                        oFunctions.Add(oObj as Function);
                                        break;
                                    case OracleProviderObjectTypes.PackageType:
                                        // refresh package
                                        oObj = oConnCtx.GetPackage(vIdentifier[1] as String, vIdentifier[0] as String);
                                        if (null == oPackages)
                                            oPackages = new List<Package>();

                                        oPackages.Add(oObj as Package);
                                        break;
                                    case OracleProviderObjectTypes.PackageBodyType:
                                        // refresh package body
                                        oObj = oConnCtx.GetPackageBody(vIdentifier[1] as String, vIdentifier[0] as String);
                                        if (null == oPackageBodies)
                                            oPackageBodies = new List<PackageBody>();

                                        oPackageBodies.Add(oObj as PackageBody);
                                        break;
                                    case OracleProviderObjectTypes.SynonymType:
                                        // refresh synonym
                                        oObj = oConnCtx.GetSynonym(vIdentifier[1] as String, vIdentifier[0] as String);
                                        if (null == oSynonyms)
                                            oSynonyms = new List<Synonym>();

                                        oSynonyms.Add(oObj as Synonym);
                                        break;
                                    case OracleProviderObjectTypes.SequenceType:
                                        // refresh sequence
                                        oObj = oConnCtx.GetSequence(vIdentifier[1] as String, vIdentifier[0] as String);
                                        if (null == oSequences)
                                            oSequences = new List<Sequence>();

                                        oSequences.Add(oObj as Sequence);
                                        break;
                                    case OracleProviderObjectTypes.UserDefinedTypeType:
                                        // refresh object type
                                        oObj = oConnCtx.GetUserDefinedType(vIdentifier[1] as String, vIdentifier[0] as String);
                                        // Only user-defined types are null-checked before being
                                        // listed.
                                        if (null != oObj)
                                        {
                                            if (null == oUdts)
                                                oUdts = new List<SourceTypeBase>();

                                            oUdts.Add(oObj as SourceTypeBase);
                                        }
                                        break;
                                    // A body selected on its own is not collected; bodies are
                                    // fetched only through the refresh of their owning object
                                    // types after the loop.
                                    case OracleProviderObjectTypes.UserDefinedTypeBodyType:
                                        // refresh object type body
                                        // handled by batch refresh for UDTs files type above
                                        break;
                                    case OracleProviderObjectTypes.PackageMethodType:
                                    case OracleProviderObjectTypes.PackageProgramParameterType:
                                    case OracleProviderObjectTypes.TableColumnType:
                                    case OracleProviderObjectTypes.ProgramParameterType:
                                    case OracleProviderObjectTypes.ProcedureParameterType:
                                    case OracleProviderObjectTypes.FunctionParameterType:
                                        // nodes do not appear in a refresh, so we will not refresh, it just will cause the object
                                        // to not be future-friendly when expanded
                                        break;
                                    case OracleProviderObjectTypes.QueueType:
                                        // refresh queue
                                        oObj = oConnCtx.GetQueue(vIdentifier[1] as String, vIdentifier[0] as String);
                                        if (null == oQueues)
                                            oQueues = new List<Queue>();

                                        oQueues.Add(oObj as Queue);
                                        break;
                                    case OracleProviderObjectTypes.QueueTableType:
                                        // refresh queue table
                                        oObj = oConnCtx.GetQueueTable(vIdentifier[1] as String, vIdentifier[0] as String);
                                        if (null == oQueueTables)
                                            oQueueTables = new List<QueueTable>();

                                        oQueueTables.Add(oObj as QueueTable);
                                        break;
                                    // Types that the outer switch lets through but that have no
                                    // case here, such as table and view triggers, XML schemas,
                                    // Java classes, assemblies, users and roles, skip to the next
                                    // id.
                                    default:
                                        continue;
                                }
                                break;
                            default:
                                continue;
                        }
                    }
                    // .OmoException if we try to refresh a renamed table
                    catch (OmoException oEx)
                    {
                        // log a message in case we cannot refresh a particular object and make the error more evident,
                        // we also do not rethrow, because there is nothing that can be done about that object
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sFuncPath,
                            String.Format("Error - Cannot refresh {0} omo object: {1}.{2}. Object does not exist in database", sType,
                            vIdentifier[0], vIdentifier[1]), 0, oEx);
                        // Deleted or missing objects are reported and the loop goes on. Any other
                        // error code is rethrown: it leaves the loop and skips the remaining batch
                        // refreshes, though the finally block still runs.
                        if ((OracleOmoErrors.OBJECT_DELETED == oEx.ErrorCode) ||
                                (OracleDatabaseErrors.IsObjectNotExistsError(oEx.ErrorCode)))
                            ReportObjectNotExistsError(sFriendlyName, sType, vIdentifier);
                        else
                            throw (oEx);

                    }
                }

                // refresh any and all tables, views, and anything that needs source refreshes, besides code items
                if (null != oTables && oTables.Count > 0)
                {
                    // Each batch block calls DummyBatchInitialize first, then refreshes properties
                    // or source, then fetches dependencies. The boolean arguments here are false
                    // where the folder path in the loop passes true.
                    Oracle.Management.Omo.Connection.DummyBatchInitialize(oTables);
                    oOmoConn.BatchRefreshAllProperties(SchemaObjectType.Table, oTables, false);
                    Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oTables, SchemaObjectType.Table, oOmoConn, true, false);
                }

                if (null != oViews && oViews.Count > 0)
                {
                    Oracle.Management.Omo.Connection.DummyBatchInitialize(oViews);
                    oOmoConn.BatchRefreshAllProperties(SchemaObjectType.View, oViews, false);
                    Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oViews, SchemaObjectType.View, oOmoConn, true, false);
                }

                if (null != oStoreProcs && oStoreProcs.Count > 0)
                {
                    // Procedures and functions refresh their source before fetching dependencies.
                    Oracle.Management.Omo.Connection.DummyBatchInitialize(oStoreProcs);
                    SourceTypeBase.BatchRefreshAllSource(oStoreProcs, false, SchemaObjectType.StoredProcedure, oOmoConn);
                    Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oStoreProcs, SchemaObjectType.StoredProcedure, oOmoConn, true, false);
                }

                if (null != oFunctions && oFunctions.Count > 0)
                {
                    Oracle.Management.Omo.Connection.DummyBatchInitialize(oFunctions);
                    SourceTypeBase.BatchRefreshAllSource(oFunctions, false, SchemaObjectType.Function, oOmoConn);
                    Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oFunctions, SchemaObjectType.Function, oOmoConn, true, false);
                }

                // Packages fetch dependencies before refreshing source, the reverse of procedures
                // and functions. They then fetch dependencies for the bodies of those packages in
                // one more batch.
                if (null != oPackages && oPackages.Count > 0)
                {
                    Oracle.Management.Omo.Connection.DummyBatchInitialize(oPackages);
                    Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oPackages, SchemaObjectType.Package, oOmoConn, true, false);
                    SourceTypeBase.BatchRefreshAllSource(oPackages, false, SchemaObjectType.Package, oOmoConn);

                    // refresh body collection for packages
                    List<PackageBody> oPkgBodies = new List<PackageBody>(oPackages.Count);
                    // Only specs that have a body contribute; the body list's capacity is just the
                    // package count.
                    foreach (Package pkg in oPackages)
                    {
                        if (null != pkg.Body)
                            oPkgBodies.Add(pkg.Body);
                    }
                    Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oPkgBodies, SchemaObjectType.PackageBody, oOmoConn,
                        true, false);
                }

                // source code exporting
                if (null != oUdts && oUdts.Count > 0)
                {
                    // Selected user-defined types follow the package order, then fetch the
                    // dependencies of every object type body among them in one batch.
                    Oracle.Management.Omo.Connection.DummyBatchInitialize(oUdts);
                    Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oUdts, SchemaObjectType.ObjectType, oOmoConn, true, false);
                    SourceTypeBase.BatchRefreshAllSource(oUdts, false, SchemaObjectType.ObjectType, oOmoConn);

                    // pull ALL bodies for body LDDL export
                    List<ObjectTypeBody> oBodies = new List<ObjectTypeBody>(oUdts.Count);
                    ObjectTypeBody body = null;
                    foreach (SourceTypeBase udt in oUdts)
                    {
                        if (TypeOfDatabaseObject.ObjectType == udt.DatabaseObjectType)
                        {
                            body = (udt as ObjectType).Body;
                            if (null != body)
                                oBodies.Add(body);
                        }
                    }

                    if (oBodies.Count > 0)
                        Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oBodies,
                            SchemaObjectType.ObjectTypeBody, oOmoConn, true, false);
                }

                // Package bodies selected on their own get their own source refresh and dependency
                // fetch, separate from the bodies reached through their specs above.
                if (null != oPackageBodies && oPackageBodies.Count > 0)
                {
                    Oracle.Management.Omo.Connection.DummyBatchInitialize(oPackageBodies);
                    SourceTypeBase.BatchRefreshAllSource(oPackageBodies, false, SchemaObjectType.PackageBody, oOmoConn);
                    Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oPackageBodies, SchemaObjectType.PackageBody, oOmoConn,
                        true, false);
                }

                // Synonyms and sequences, like tables, refresh properties rather than source
                // before their dependency fetch.
                if (null != oSynonyms && oSynonyms.Count > 0)
                {
                    Oracle.Management.Omo.Connection.DummyBatchInitialize(oSynonyms);
                    oOmoConn.BatchRefreshAllProperties(SchemaObjectType.Synonym, oSynonyms, false);
                    Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oSynonyms, SchemaObjectType.Synonym, oOmoConn,
                        true, false);
                }

                if (null != oSequences && oSequences.Count > 0)
                {
                    Oracle.Management.Omo.Connection.DummyBatchInitialize(oSequences);
                    oOmoConn.BatchRefreshAllProperties(SchemaObjectType.Sequence, oSequences, false);
                    Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oSequences, SchemaObjectType.Sequence, oOmoConn,
                        true, false);
                }

                // Queue properties
                if (null != oQueues && oQueues.Count > 0)
                {
                    // Queues and queue tables follow the same properties-then-dependencies order
                    // as synonyms and sequences.
                    Oracle.Management.Omo.Connection.DummyBatchInitialize(oQueues);
                    oOmoConn.BatchRefreshAllProperties(SchemaObjectType.Queue, oQueues, false);
                    Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oQueues, SchemaObjectType.Queue, oOmoConn,
                        true, false);
                }

                // Queue Table properties
                if (null != oQueueTables && oQueueTables.Count > 0)
                {
                    Oracle.Management.Omo.Connection.DummyBatchInitialize(oQueueTables);
                    oOmoConn.BatchRefreshAllProperties(SchemaObjectType.QueueTable, oQueueTables, false);
                    Oracle.Management.Omo.Connection.FetchDependenciesInBatch(oQueueTables, SchemaObjectType.QueueTable, oOmoConn,
                        true, false);
                }
            }
            catch
            {
                // The bare throw rethrows the exception unchanged with its original stack trace,
                // and the finally below still runs.
                throw;
            }
            finally
            {
                // restore the nodes into the hierarchy in case we modified a schedule script to the non-node based code path
                IVsDataExplorerNode oRestoreNode = null;
                // When RemoveNodeDuplicates pruned the selection, every original id whose node can
                // still be found is added back to the tree selection, whether setup succeeded or
                // threw.
                if (null != m_vItemIdsFromUserSelection)
                {
                    foreach (int iOrigId in m_vItemIdsFromUserSelection)
                    {
                        oRestoreNode = oExpConn.FindNode(iOrigId);
                        if (null != oRestoreNode)
                            oRestoreNode.AddToSelection();
                    }
                }
            }

            // Reached only when no exception escaped, so the method never returns false.
            return true;
        }

        #endregion

        #region sort helper class
        /// <summary>
        /// Orders dependency-sort nodes by a per-type priority, looked up from the integer value of
        /// each object's DatabaseObjectType.
        /// </summary>
        internal class OracleOmoObjectTypeComparer : IComparer<IOracleDependencySortObject>
        {
            /// <summary>
            /// Holds one priority slot per field of TypeOfDatabaseObject, indexed by the enum's
            /// integer value; lower numbers sort earlier.
            /// </summary>
            private static int[] s_vOmoObjectTypeOrder;

            // every object type starts with the same, lowest sort priority
            static OracleOmoObjectTypeComparer()
            {
                // The length comes from reflection over the enum's fields, and the indexing in
                // Compare expects each enum value to be smaller than that length.
                s_vOmoObjectTypeOrder = new int[typeof(TypeOfDatabaseObject).GetFields().Length];

                for (int i = 0; i < s_vOmoObjectTypeOrder.Length; i++)
                {
                    s_vOmoObjectTypeOrder[i] = Int32.MaxValue;
                }
            }

            /// <summary>
            /// Compares two nodes by the priority of their object types. Because the static
            /// constructor sets every slot to Int32.MaxValue, any two non-null nodes compare as
            /// equal.
            /// </summary>
            public int Compare(IOracleDependencySortObject x, IOracleDependencySortObject y)
            {// Returns a signed integer indicating the relative order of x versus y.
                // A null on either side counts as equal rather than throwing.
                if ((null == x) || (null == y))
                    return 0;

                OmoObject oOmoObjectX = x.OmoSortObject;
                OmoObject oOmoObjectY = y.OmoSortObject;

                // The enum value is cast to int and used directly as the array index.
                int iX = s_vOmoObjectTypeOrder[(int)oOmoObjectX.DatabaseObjectType];
                int iY = s_vOmoObjectTypeOrder[(int)oOmoObjectY.DatabaseObjectType];
                // Comparing rather than subtracting avoids overflow: iX - iY with iX at
                // Int32.MaxValue and a negative iY would wrap to a negative result.
                return (iX < iY) ? -1 :
                        (iX > iY) ? 1 : 0;
            }
        }
        #endregion
    }
}
