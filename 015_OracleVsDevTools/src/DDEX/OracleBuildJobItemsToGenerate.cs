/*
 * Collects the database objects behind the data view nodes a user picked, so that a script can be
 * generated for them. RemoveNodeDuplicates trims m_vParentBatchJob.m_vItemIds down to nodes whose
 * parent is not also picked, and keeps the untrimmed ids in m_vItemIdsFromUserSelection.
 * BuildOmoObjectsList first runs DoGenerateScriptSetup, which refreshes each node and batch-loads
 * properties, source and dependencies. It then walks the same ids again and turns each one into
 * OracleSEOmoObjectNode entries tagged with the node id, or with its negation for folder nodes.
 * SortOmoObjectsOnDependencies hands that list to the OMO dependency sorter, and the nested
 * comparer ranks entries through a per-type table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using Queue = Oracle.Management.Omo.Queue;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Build Job Item for collecting the objects to generate script to
    /// </summary>
    internal class OracleBuildJobItemsToGenerate : OracleBuildJobItemsJobItem
    {
        #region Constructors


        /// <summary>
        /// Passes the batch job to the base class. Every method here reads the job's hierarchy
        /// accessor and item ids, and RemoveNodeDuplicates rewrites those ids.
        /// </summary>
        public OracleBuildJobItemsToGenerate(OracleSEMultipleSelectionBatchJob batchJob)
            : base(batchJob)
        {

        }

        
        #endregion // Constructors

        #region Private Instance Fields

        /// <summary>
        /// When we virtualize "important" nodes, we override the m_vParentBatchJob.ItemIds property to contain the node ids that feed into
        /// the build process.  In order to alter UI caused by script generation, we need to know which nodes the UI has selected.
        /// This variable stores that info.
        /// </summary>
        int[] m_vItemIdsFromUserSelection;

        #endregion // PrivateInstanceFields

        #region Protected Methods



        /// <summary>
        /// Build the arraylist of omo objects used for script generation purpose
        /// </summary>
        protected override IEnumerable BuildOmoObjectsList(object actor, object[] args)
        {
            
            // Setup runs before the per-node walk so that the objects read below have already been
            // refreshed and batch-loaded. A false result makes this method return null instead of
            // a list; the shown setup either returns true or throws.
            if (!DoGenerateScriptSetup(actor, args))
            {
                // If script setup failed then ignore the rest of the process
                return null;
            }

            object[] oIdentifier;
            string oType;
            OracleProviderTypes oTypeEnum = OracleProviderTypes.UnknownType;
            OmoObject omoObject;
            // The accessor and the Oracle connection support are fetched once. The connection name
            // is kept for error reports raised from the catch block, where the connection is not
            // looked up again.
            DataViewHierarchyAccessor hAccessor = m_vParentBatchJob.m_vHierarchyAccessor;
            OracleConnectionSupport oConnection = hAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            string connectionName = oConnection.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
            // schemaItemId, owner and the connection context are recomputed for every node. owner
            // stays null when a node has no Schema ancestor, and that null is what
            // GetOracleUILConnectionCtx then receives.
            int schemaItemId = -1;
            string owner = null;
            OracleUILConnCtx oUILConnCtx = null;

            // Per-node flags, reset at the top of each pass. groupId stays 0 for a single object
            // and becomes the negated node id for a folder node. getObj says whether the object
            // left in omoObject is added after the switch; cases that add their own entries, or
            // want nothing added, clear it.
            int groupId;
            bool getObj;
            // The capacity is the number of ids. Folder nodes can add many entries each, so the
            // list may grow well past it.
            List<IOracleDependencySortObject> vObjs = new List<IOracleDependencySortObject>(m_vParentBatchJob.m_vItemIds.Length);

            foreach (int iId in m_vParentBatchJob.m_vItemIds)
            {
                omoObject = null;
                groupId = 0;
                getObj = true;

                // FindParentType climbs to an ancestor of type Schema, and -1 means none exists.
                // Element 0 of that schema node's identifier is taken as the owner name for the
                // connection context lookup.
                schemaItemId = OracleEventCommandHandler.FindParentType(hAccessor, iId, "Schema");
                if (schemaItemId != -1)
                {
                    owner = ((object[])hAccessor.GetObjectIdentifier(schemaItemId))[0] as string;
                }
                else
                {
                    owner = null;
                }
                oUILConnCtx = oConnection.GetOracleUILConnectionCtx(owner);

                // The identifier array and the type name drive the switch. Lookups throughout this
                // method pass element 1 first and element 0 second, while the owner comes from a
                // schema node's element 0.
                oIdentifier = hAccessor.GetObjectIdentifier(iId);
                oType = hAccessor.GetObjectType(iId);
                oTypeEnum = OracleProviderTypeNames.GetProviderObjectType(oType);

                try
                {
                    switch (oTypeEnum)
                    {
                        #region Group Nodes
                        // Folder cases start here. The negated node id marks every child entry as
                        // one group: for example, folder node 42 tags each of its assemblies with
                        // -42, while a single object node keeps its positive id.
                        // GetFilteredObjects applies the connection's filter for the category, and
                        // only objects whose State is InDatabase are kept.
                        case OracleProviderTypes.AssembliesType:
                            groupId = -iId;
                            getObj = false;

                            ICollection vObjCgr;

                            // Assemblies 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetAssemblies(), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.Assemblies, OracleDDEXObjectTypes.OraDDEX_Assembly, owner);
                            foreach (OmoObject obj in vObjCgr)
                            {
                                if (obj.State == ObjectState.InDatabase)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                }
                            }
                            break;

                        case OracleProviderTypes.FunctionsType:
                            groupId = -iId;
                            getObj = false;

                            // Functions 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetFunctions(), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.Functions, OracleDDEXObjectTypes.OraDDEX_Function, owner);
                            foreach (OmoObject obj in vObjCgr)
                            {
                                if (obj.State == ObjectState.InDatabase)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                }
                            }
                            break;

                        case OracleProviderTypes.Java_ClassesType:
                            groupId = -iId;
                            getObj = false;

                            // Classes 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetJavaClasses(), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.JavaClasses, OracleDDEXObjectTypes.OraDDEX_JavaClass, owner);
                            foreach (OmoObject obj in vObjCgr)
                            {
                                if (obj.State == ObjectState.InDatabase)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                }
                            }
                            break;

                        case OracleProviderTypes.PackagesType:
                            groupId = -iId;
                            getObj = false;

                            // Packages 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetPackages(), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.Packages, OracleDDEXObjectTypes.OraDDEX_Package, owner);
                            foreach (OmoObject obj in vObjCgr)
                            {
                                // Packages are added without a State test. Each one is initialized
                                // if needed so that its Body can be read. A present body follows
                                // its package in the list with the same group id, so the pair
                                // stays adjacent.
                                if (!obj.IsInitialized)
                                {
                                    obj.Initialize();
                                }
                                vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                PackageBody pkgBody = ((Package)obj).Body;
                                if (pkgBody != null) // Package might not yet has a body
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(pkgBody, groupId));
                                }
                            }
                            break;

                        case OracleProviderTypes.ProceduresType: 
                            groupId = -iId;
                            getObj = false;

                            // Procedures 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetStoredProcedures(), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.Procedures, OracleDDEXObjectTypes.OraDDEX_Procedure, owner);
                            foreach (OmoObject obj in vObjCgr)
                            {
                                if (obj.State == ObjectState.InDatabase)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                }
                            }
                            break;

                        case OracleProviderTypes.SequencesType:
                            groupId = -iId;
                            getObj = false;

                            // Sequences 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetSequences(), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.Sequences, OracleDDEXObjectTypes.OraDDEX_Sequence, owner);
                            foreach (OmoObject obj in vObjCgr)
                            {
                                if (obj.State == ObjectState.InDatabase)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                }
                            }
                            break;

                        case OracleProviderTypes.SynonymsType:
                            groupId = -iId;
                            getObj = false;

                            // Synonyms 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetSynonyms(), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.Synonyms, OracleDDEXObjectTypes.OraDDEX_Synonym, owner);
                            foreach (OmoObject obj in vObjCgr)
                            {
                                if (obj.State == ObjectState.InDatabase)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                }
                            }
                            break;

                        case OracleProviderTypes.TablesType:
                            groupId = -iId;
                            getObj = false;

                            // Tables 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetTables(), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.Tables, OracleDDEXObjectTypes.OraDDEX_Table, owner);
                            // For each table in the database, the table is initialized if needed
                            // and added, and then its triggers that are InDatabase are added. A
                            // trigger entry therefore always follows its own table within the
                            // group.
                            foreach (TableBase tbl in vObjCgr)
                            {
                                if (tbl.State == ObjectState.InDatabase)
                                {
                                    if (!tbl.IsInitialized)
                                    {
                                        tbl.Initialize();
                                    }
                                    vObjs.Add(new OracleSEOmoObjectNode(tbl, groupId));
                                    foreach (DMLTrigger trig in tbl.Triggers)
                                    {
                                        if (trig.State == ObjectState.InDatabase)
                                        {
                                            vObjs.Add(new OracleSEOmoObjectNode(trig, groupId));
                                        }
                                    }
                                }
                            }
                            break;

                        case OracleProviderTypes.ViewsType:
                            groupId = -iId;
                            getObj = false;

                            // Views 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetViews(), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.Views, OracleDDEXObjectTypes.OraDDEX_View, owner);
                            foreach (ViewBase view in vObjCgr)
                            {
                                if (view.State == ObjectState.InDatabase)
                                {
                                    if (!view.IsInitialized)
                                    {
                                        view.Initialize();
                                    }
                                    vObjs.Add(new OracleSEOmoObjectNode(view, groupId));
                                    // Every trigger of a view found in the database is appended
                                    // right after that view, under the same folder group id.
                                    foreach (DMLTrigger trig in view.Triggers)
                                    {
                                        vObjs.Add(new OracleSEOmoObjectNode(trig, groupId));
                                    }
                                }
                            }
                            break;

                        case OracleProviderTypes.XML_SchemasType:
                            groupId = -iId;
                            getObj = false;

                            // XMLSchemas 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetXMLSchemas(), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.XMLSchemas, OracleDDEXObjectTypes.OraDDEX_XMLSchema, owner);
                            foreach (OmoObject obj in vObjCgr)
                            {
                                if (obj.State == ObjectState.InDatabase)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                }
                            }
                            break;

                        case OracleProviderTypes.RolesType:
                            groupId = -iId;
                            getObj = false;

                            // Roles 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetRoles(false), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.Roles, OracleDDEXObjectTypes.OraDDEX_Role, owner);
                            foreach (OmoObject obj in vObjCgr)
                            {
                                if (obj.State == ObjectState.InDatabase)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                }
                            }
                            break;

                        // Schemas and Users folders share this branch. Instead of a State test, a
                        // user is kept only when its Name appears in the connection's
                        // IncludeSchemaNames. Array.IndexOf matches with string equality, which is
                        // exact and case-sensitive.
                        case OracleProviderTypes.SchemasType:
                        case OracleProviderTypes.UsersType:
                            groupId = -iId;
                            getObj = false;

                            // Schemas/Users 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetUsers(false), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.Users, OracleDDEXObjectTypes.OraDDEX_User, owner);
                            foreach (OmoObject obj in vObjCgr)
                            {
                                if (Array.IndexOf(oConnection.UILConnection.IncludeSchemaNames, obj.Name) >= 0)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                }
                            }
                            break;
                        #endregion // Group Nodes

                        #region User Data Types
                        // A single schema or user node is found by name in the GetUsers(false)
                        // collection. The identifier part is converted to its database
                        // representation before it is used as the indexer key.
                        case OracleProviderTypes.SchemaType:
                        case OracleProviderTypes.UserType: 
                            omoObject = oUILConnCtx.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(oIdentifier[0] as string)];
                            break;

                        case OracleProviderTypes.RoleType:
                            omoObject = oUILConnCtx.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(oIdentifier[0] as string)];
                            break;

                        case OracleProviderTypes.UserDataTypesType:
                            groupId = -iId;
                            getObj = false;

                            // UserDefinedTypes 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetUserDefinedTypes(), oUILConnCtx, oConnection, 
                                OracleFilterCategoryType.UDTs, OracleDDEXObjectTypes.OraDDEX_UserDataType, owner);
                            // Each user-defined type in the database is initialized and added.
                            // When it is an ObjectType with a body, the body is added right after
                            // it under the same group id.
                            foreach (OmoObject obj in vObjCgr)
                            {
                                if (obj.State == ObjectState.InDatabase)
                                {
                                    if (!obj.IsInitialized)
                                    {
                                        obj.Initialize();
                                    }
                                    vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                    if (obj is ObjectType)
                                    {
                                        ObjectTypeBody objTypeBody = ((ObjectType)obj).Body;
                                        if (objTypeBody != null)
                                        {
                                            vObjs.Add(new OracleSEOmoObjectNode(objTypeBody, groupId));
                                        }
                                    }
                                }
                            }
                            break;

                        case OracleProviderTypes.UserDataTypeType:
                            // An object type is tried first. If it is found and has a body, the
                            // type is added here with the node id and omoObject is swapped to the
                            // body, so the add after the switch appends the body second. Without a
                            // body, the type itself is added after the switch. A NotInDatabase
                            // state is reported, but processing of the object continues.
                            omoObject = oUILConnCtx.GetObjectType(oIdentifier[1] as string, oIdentifier[0] as string);
                            if (omoObject != null)
                            {
                                if (omoObject.State == ObjectState.NotInDatabase)
                                {
                                    ReportObjectNotExistsError(oConnection.ConnectionPersistentData.ConnectionDataProperties.ConnectionName, oType, oIdentifier);
                                }
                                if (!omoObject.IsInitialized)
                                {
                                    omoObject.Initialize();
                                }
                                ObjectTypeBody objTypeBody = ((ObjectType)omoObject).Body;
                                if (objTypeBody != null)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(omoObject, iId));
                                    omoObject = objTypeBody;
                                }
                            }
                            else
                            {
                                // A name that is neither an object type nor a collection type
                                // is left out of the list.
                                omoObject = oUILConnCtx.GetCollectionType(oIdentifier[1] as string, oIdentifier[0] as string);
                                // Only when the name is neither an object type nor a collection
                                // type is getObj cleared. A found collection type is added after
                                // the switch even when it is reported as not in the database.
                                if (omoObject == null)
                                {
                                    getObj = false;
                                }
                                else if (omoObject.State == ObjectState.NotInDatabase)
                                {
                                    ReportObjectNotExistsError(oConnection.ConnectionPersistentData.ConnectionDataProperties.ConnectionName, oType, oIdentifier);
                                }
                            }
                            break;

                        case OracleProviderTypes.UDTTypeBodyType:
                            // A type body node is looked up directly and added after the switch. A
                            // NotInDatabase body is reported and still reaches that add.
                            omoObject = oUILConnCtx.GetObjectTypeBody(oIdentifier[1] as string, oIdentifier[0] as string);
                            if (omoObject.State == ObjectState.NotInDatabase)
                            {
                                ReportObjectNotExistsError(oConnection.ConnectionPersistentData.ConnectionDataProperties.ConnectionName, oType, oIdentifier);
                            }
                            break;
                        #endregion // User Data Types

                        #region xmlschemas, functions, packages, procedures, sequences, synonyms, tables, views
                        case OracleProviderTypes.AssemblyType:
                            omoObject = oUILConnCtx.GetAssembly(oIdentifier[1] as string, oIdentifier[0] as string);
                            break;

                        case OracleProviderTypes.FunctionType:
                            omoObject = oUILConnCtx.GetFunction(oIdentifier[1] as string, oIdentifier[0] as string);
                            break;

                        // A package node yields two entries when a body exists: the package is
                        // added here with the node id, and the body follows through the add after
                        // the switch. Without a body, only the package is added, after the switch.
                        case OracleProviderTypes.PackageType:
                            omoObject = oUILConnCtx.GetPackage(oIdentifier[1] as string, oIdentifier[0] as string);
                            if (omoObject != null) // omoObject might be null if we tried to lookup an invalid object
                            {
                                if (omoObject.State == ObjectState.NotInDatabase)
                                {
                                    ReportObjectNotExistsError(oConnection.ConnectionPersistentData.ConnectionDataProperties.ConnectionName, oType, oIdentifier);
                                }
                                if (!omoObject.IsInitialized)
                                {
                                    omoObject.Initialize();
                                }
                                PackageBody pkgBody = ((Package)omoObject).Body;
                                if (pkgBody != null) // Add the parent package at the same time if it is a package-body
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(omoObject, iId));
                                    omoObject = pkgBody;
                                }
                            }
                            break;

                        case OracleProviderTypes.PackageBodyType:
                            omoObject = oUILConnCtx.GetPackageBody(oIdentifier[1] as string, oIdentifier[0] as string);
                            break;

                        case OracleProviderTypes.ProcedureType:
                            omoObject = oUILConnCtx.GetStoredProcedure(oIdentifier[1] as string, oIdentifier[0] as string);
                            break;

                        case OracleProviderTypes.SequenceType:
                            omoObject = oUILConnCtx.GetSequence(oIdentifier[1] as string, oIdentifier[0] as string);
                            break;

                        case OracleProviderTypes.SynonymType:
                            omoObject = oUILConnCtx.GetSynonym(oIdentifier[1] as string, oIdentifier[0] as string);
                            break;

                        // A table node contributes the table and all of its triggers itself, all
                        // tagged with the node id. getObj is therefore cleared whether or not the
                        // lookup succeeded, and a null lookup adds nothing.
                        case OracleProviderTypes.TableType:
                            // Fetch the table and add its triggers
                            TableBase omoTableBase = oUILConnCtx.GetTable(oIdentifier[1] as string, oIdentifier[0] as string);

                            if (omoTableBase != null) // omoTableBase might be null if we tried to lookup an invalid object
                            {
                                if (omoTableBase.State == ObjectState.NotInDatabase)
                                {
                                    ReportObjectNotExistsError(oConnection.ConnectionPersistentData.ConnectionDataProperties.ConnectionName, oType, oIdentifier);
                                }
                                if (!omoTableBase.IsInitialized)
                                {
                                    omoTableBase.Initialize();
                                }
                                vObjs.Add(new OracleSEOmoObjectNode(omoTableBase, iId));
                                foreach (DMLTrigger trig in omoTableBase.Triggers)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(trig, iId));
                                }
                            }
                            getObj = false;
                            break;

                        case OracleProviderTypes.TableTriggersType:
                            // The triggers folder identifier carries the table's parts further
                            // along. Element 3 goes in the name position and element 2 in the
                            // owner position, in the same order used elsewhere for element 1 and
                            // element 0. Every trigger of that table is added under the folder's
                            // negated id.
                            TableBase omoTableBase2 = oUILConnCtx.GetTable(oIdentifier[3] as string, oIdentifier[2] as string);
                            groupId = -iId;
                            getObj = false;

                            foreach (DMLTrigger trig in omoTableBase2.Triggers)
                            {
                                vObjs.Add(new OracleSEOmoObjectNode(trig, groupId));
                            }
                            break;

                        case OracleProviderTypes.TableTriggerType:
                            TableBase omoTableBase3 = oUILConnCtx.GetTable(oIdentifier[1] as string, oIdentifier[0] as string);
                            // The trigger name from element 2 is wrapped in double quotes before
                            // it is used as the Triggers key. For example, a name TRG_A becomes
                            // the string "TRG_A" with the quote characters included.
                            omoObject = omoTableBase3.Triggers[
                                        String.Format("\"{0}\"", oIdentifier[2])];
                            break;

                        case OracleProviderTypes.ViewType:
                            // Fetch the view and add its triggers

                            ViewBase viewBase = oUILConnCtx.GetView(oIdentifier[1] as string, oIdentifier[0] as string);

                            // A view node mirrors the table node: the view and every one of its
                            // triggers are added with the node id, and getObj is cleared so
                            // nothing is added again after the switch.
                            if (viewBase != null) // viewBase might be null if we tried to lookup an invalid object
                            {
                                if (viewBase.State == ObjectState.NotInDatabase)
                                {
                                    ReportObjectNotExistsError(oConnection.ConnectionPersistentData.ConnectionDataProperties.ConnectionName, oType, oIdentifier);
                                }
                                if (!viewBase.IsInitialized)
                                {
                                    viewBase.Initialize();
                                }
                                vObjs.Add(new OracleSEOmoObjectNode(viewBase, iId));
                                foreach (DMLTrigger trig in viewBase.Triggers)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(trig, iId));
                                }
                            }
                            getObj = false;
                            break;

                        case OracleProviderTypes.ViewTriggersType:
                            // As with table triggers, elements 3 and 2 locate the parent view.
                            // Only triggers in the database are added, under the folder's negated
                            // id.
                            ViewBase viewBase2 = oUILConnCtx.GetView(oIdentifier[3] as string, oIdentifier[2] as string);
                            groupId = -iId;
                            getObj = false;

                            foreach (DMLTrigger trig in viewBase2.Triggers)
                            {
                                if (trig.State == ObjectState.InDatabase)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(trig, groupId));
                                }
                            }
                            break;

                        case OracleProviderTypes.ViewTriggerType:
                            ViewBase viewBase3 = oUILConnCtx.GetView(oIdentifier[1] as string, oIdentifier[0] as string);
                            // When the parent view cannot be found, getObj is cleared and the node
                            // adds nothing. Otherwise the quoted trigger name is used as the
                            // Triggers key, as in the table trigger case.
                            if (viewBase3 != null)
                            {
                                omoObject = viewBase3.Triggers[
                                            String.Format("\"{0}\"", oIdentifier[2])];
                            }
                            else
                            {
                                getObj = false;
                            }
                            break;

                        case OracleProviderTypes.XMLSchemaType:
                            omoObject = oUILConnCtx.GetXMLSchema(oIdentifier[1] as string, oIdentifier[0] as string);
                            break;

                        case OracleProviderTypes.JavaClassType:
                            omoObject = oUILConnCtx.GetJavaClass(oIdentifier[1] as string, oIdentifier[0] as string);
                            break;
                        #endregion // xmlschemas, functions, packages, procedures, sequences, synonyms, tables, views

                        #region Aq
                        // Advanced queuing objects follow the same pattern. Single queue and queue
                        // table nodes are looked up by name, and their folders collect filtered
                        // in-database members under the negated folder id.
                        case OracleProviderTypes.QueueType:
                            omoObject = oUILConnCtx.GetQueue(oIdentifier[1] as string, oIdentifier[0] as string);
                            break;

                        case OracleProviderTypes.QueuesType:
                            groupId = -iId;
                            getObj = false;

                            // Queues 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetQueues(), oUILConnCtx, oConnection
                                , OracleFilterCategoryType.Queues, OracleDDEXObjectTypes.OraDDEX_Queue, owner);
                            foreach (OmoObject obj in vObjCgr)
                            {
                                if (obj.State == ObjectState.InDatabase)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                }
                            }
                            break;

                        case OracleProviderTypes.QueueTableType:
                            omoObject = oUILConnCtx.GetQueueTable(oIdentifier[1] as string, oIdentifier[0] as string);
                            break;

                        case OracleProviderTypes.QueueTablesType:
                            groupId = -iId;
                            getObj = false;

                            // QueueTables 
                            vObjCgr = OracleProviderUtilities.GetFilteredObjects(oUILConnCtx.GetQueueTables(), oUILConnCtx, oConnection
                                , OracleFilterCategoryType.QueueTables, OracleDDEXObjectTypes.OraDDEX_QueueTable, owner);
                            foreach (OmoObject obj in vObjCgr)
                            {
                                if (obj.State == ObjectState.InDatabase)
                                {
                                    vObjs.Add(new OracleSEOmoObjectNode(obj, groupId));
                                }
                            }
                            break;

                        #endregion // Aq

                        // Node types without a case leave through continue. This moves straight to
                        // the next id and skips the add below, so such nodes contribute nothing.
                        default:
                            continue;
                    }

                    // Every handled case reaches this point. The object in omoObject is added with
                    // the node id only when the case left getObj set.
                    if (getObj)
                    {
                        vObjs.Add(new OracleSEOmoObjectNode(omoObject, iId));
                    }
                }
                catch (OmoException e1)
                {
                    // Only object-deleted and object-not-exists errors are handled. Any other
                    // OmoException is rethrown and ends the whole build. A handled error ends work
                    // on the current node only: entries added before the throw stay in vObjs, and
                    // the loop moves on to the next id.
                    if (OracleOmoErrors.OBJECT_DELETED == e1.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e1.ErrorCode))
                    {

                        // A report is raised here only when the node was a folder (groupId below
                        // zero) and omoObject holds an object. The type name then comes from that
                        // object instead of the node. In every other handled case the error
                        // produces no report.
                        if (groupId < 0 // Bug 5538419 group node throws wrong error message
                            && omoObject != null)
                        {
                            // Maps the object's DatabaseObjectType to the provider type name that
                            // ReportObjectNotExistsError expects. Kinds not listed give an empty
                            // string.
                            switch (omoObject.DatabaseObjectType)
                            {
                                case TypeOfDatabaseObject.Assembly:
                                    oType = "Assembly";
                                    break;

                                case TypeOfDatabaseObject.ObjectType:
                                    oType = "UserDataType";
                                    break;

                                case TypeOfDatabaseObject.ObjectTypeBody:
                                    oType = "UDTTypeBody";
                                    break;

                                case TypeOfDatabaseObject.Function:
                                    oType = "Function";
                                    break;

                                case TypeOfDatabaseObject.Package:
                                    oType = "Package";
                                    break;

                                case TypeOfDatabaseObject.PackageBody:
                                    oType = "PackageBody";
                                    break;

                                case TypeOfDatabaseObject.Procedure:
                                    oType = "Procedure";
                                    break;

                                case TypeOfDatabaseObject.Queue:
                                    oType = "Queue";
                                    break;

                                case TypeOfDatabaseObject.QueueTable:
                                    oType = "QueueTable";
                                    break;

                                case TypeOfDatabaseObject.Role:
                                    oType = "Role";
                                    break;

                                case TypeOfDatabaseObject.Schema:
                                    oType = "Schema";
                                    break;

                                case TypeOfDatabaseObject.Sequence:
                                    oType = "Sequence";
                                    break;

                                case TypeOfDatabaseObject.Synonym:
                                    oType = "Synonym";
                                    break;

                                case TypeOfDatabaseObject.Table:
                                    oType = "Table";
                                    break;

                                case TypeOfDatabaseObject.User:
                                    oType = "User";
                                    break;

                                case TypeOfDatabaseObject.View:
                                    oType = "View";
                                    break;

                                case TypeOfDatabaseObject.XmlSchema:
                                    oType = "XMLSchema";
                                    break;

                                default:
                                    oType = String.Empty;
                                    break;
                            }
                            // A two-part identifier is overwritten with the object's owner and
                            // name in provider form, so the report names that object rather than
                            // the folder. This writes into the array obtained from
                            // GetObjectIdentifier. Identifiers of any other length are passed
                            // unchanged.
                            if (oIdentifier != null && oIdentifier.Length == 2)
                            {
                                oIdentifier[0] = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartDbToSERepresentation(omoObject.OwnerSchemaName);
                                oIdentifier[1] = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartDbToSERepresentation(omoObject.Name);
                            }

                            ReportObjectNotExistsError(connectionName, oType, oIdentifier);
                        }

                    }
                    else
                    {
                        // Rethrow exception because its not the proper exception to catch
                        throw e1;
                    }
                }
                catch (Exception e2)
                {
                    // Rethrow exception because its not the proper exception to catch
                    throw e2;
                }
            }

            // Entries are in walk order, with folder children and single objects mixed. Ordering
            // by dependency is left to SortOmoObjectsOnDependencies.
            return vObjs;

        }

        /// <summary>
        /// Sort the omo objects in dependency order using the DependencySorter
        /// </summary>
        protected override IEnumerable SortOmoObjectsOnDependencies(IEnumerable objects)
        {
            // The cast expects the list that BuildOmoObjectsList returns, whose elements are
            // IOracleDependencySortObject. A collection that does not implement that generic
            // interface fails the cast with InvalidCastException.
            return OmoObject.SortObjectCollectionOnDependencies((IEnumerable<IOracleDependencySortObject>)objects);
        }


        #endregion

        #region Virtualization Support Methods
        /// <summary>
        /// Original concept from OracleBuildJobItemsActionOnObjects.RemoveNodeDuplicates()
        /// and modified a bit for currentuse to handle important nodes and not script files.
        /// 
        /// Removes nodes that have parent nodes already present in the 
        /// list of item ids from the generate script preview window 
        /// so that they are not processed more than once.  This causes 
        /// duplicate object scripts to be generated unnecessarily.
        /// </summary>
        protected override void RemoveNodeDuplicates()
        {
            // Works on the job's current id list and replaces it at the end. With zero or one id
            // there is nothing to prune, and neither the list nor m_vItemIdsFromUserSelection is
            // touched, so the latter stays null.
            int[] item_ids = m_vParentBatchJob.m_vItemIds;
            int itemCount = item_ids.Length;
            if (itemCount <= 1) //Nothing to do if there is only one node to process.
                return;

            // A sorted copy is searched while the unsorted original is walked, so the output keeps
            // the original order. Example: ids {15, 10, 12}, where node 12's parent is 10, give
            // the sorted copy {10, 12, 15}. Node 12 finds its parent and is dropped, leaving {15,
            // 10}.
            int[] input_item_ids = item_ids.Clone() as int[];
            Array.Sort(input_item_ids);  //We'll be using BinarySearch to look for parent nodes in the list of ids being processed.

            List<int> outputItems = new List<int>(itemCount);
            int parentNodeId;
            int nodeId;
            for (int i = 0; i < itemCount; i++)
            {
                nodeId = item_ids[i];
                // A trigger's direct parent is a triggers folder, so a second hop reaches the
                // table or view. A trigger is then dropped when its table or view is selected,
                // which agrees with BuildOmoObjectsList adding every trigger together with its
                // table or view node. Other nodes are compared with their direct parent only.
                switch (m_vParentBatchJob.m_vHierarchyAccessor.GetObjectType(nodeId))
                {
                    case "TableTrigger":
                    case "ViewTrigger":
                        parentNodeId = (int)m_vParentBatchJob.m_vHierarchyAccessor.GetProperty(nodeId,
                                                 (int)__VSHPROPID.VSHPROPID_Parent);
                        parentNodeId = (int)m_vParentBatchJob.m_vHierarchyAccessor.GetProperty(parentNodeId,
                                         (int)__VSHPROPID.VSHPROPID_Parent);
                        break;
                    default:
                        parentNodeId = (int)m_vParentBatchJob.m_vHierarchyAccessor.GetProperty(nodeId,
                            (int)__VSHPROPID.VSHPROPID_Parent);
                        break;
                }

                // -1 and -2 are the hierarchy's nil and root item ids read as signed ints. A node
                // with such a parent has no selected parent and is kept. Only one level is
                // checked, two for triggers, so a node whose grandparent is selected but whose
                // parent is not is still kept.
                if (parentNodeId == -1 || parentNodeId == -2
                    || Array.BinarySearch(input_item_ids, parentNodeId) < 0)  //The current node doesn't have a parent among the nodes to process
                    outputItems.Add(nodeId);
                ////Else throw away this node and let its parent do the work.
            }

            int[] output_item_ids = new int[outputItems.Count];
            outputItems.CopyTo(output_item_ids);
            // The untrimmed ids are saved before the swap. DoGenerateScriptSetup's finally block
            // walks them to re-mark the user's selected nodes after the refreshes.
            m_vItemIdsFromUserSelection = m_vParentBatchJob.m_vItemIds;
            m_vParentBatchJob.m_vItemIds = output_item_ids;
        }

        #endregion // Virtualization Support Methods

        #region DoGenerateScriptSetup - Set up everything before building the script for preview

        /// <summary>
        /// Refreshes every node of the job in the tree and preloads the OMO objects behind it.
        /// Folder nodes are batch-loaded at once, while single objects are collected by kind and
        /// loaded in batches after the loop. Returns true when it completes; errors other than
        /// not-exists ones propagate to BuildOmoObjectsList.
        /// </summary>
        private bool DoGenerateScriptSetup(object actor, object[] args)
        {
            string strMethodName = "OracleBuildJobItemsToGenerate.DoGenerateScriptSetup";
            object[] oIdentifier;
            string oType;
            OracleProviderTypes oTypeEnum = OracleProviderTypes.UnknownType;
            OmoObject omoObject;
            DataViewHierarchyAccessor hAccessor = m_vParentBatchJob.m_vHierarchyAccessor;
            OracleConnectionSupport oConnection = hAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            string connectionName = oConnection.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;

            // omoConn serves the batch property and source refreshes. The dependency fetches after
            // the loop reach the same connection again through oConnection.UILConnection.OmoConn.
            Connection omoConn = oConnection.UILConnection.OmoConn;
            int schemaItemId = -1;
            string owner = null;
            OracleUILConnCtx oUILConnCtx = null;

            int nodeId;
            int nodeCount = m_vParentBatchJob.m_vItemIds.Length;
            ICollection vObjCgr = null;
            // There is one list per object kind, created only when a node of that kind appears. A
            // null list means no such node was seen, and its batch step after the loop is skipped.
            List<TableBase> tables = null;
            List<ViewBase> views = null;
            List<StoredProcedure> procedures = null;
            List<Function> functions = null;
            List<Package> packages = null;
            List<PackageBody> packageBodies = null;
            List<Synonym> synonyms = null;
            List<Sequence> sequences = null;
            List<SourceTypeBase> udts = null;
            List<Queue> queues = null;
            List<QueueTable> queueTables = null;

            try
            {
                for (int i = 0; i < nodeCount; i++)
                {
                    nodeId = m_vParentBatchJob.m_vItemIds[i];
                    omoObject = null;

                    // The owner and connection context are found as in BuildOmoObjectsList, so
                    // both passes resolve a node against the same context.
                    schemaItemId = OracleEventCommandHandler.FindParentType(hAccessor, nodeId, "Schema");
                    if (schemaItemId != -1)
                    {
                        owner = ((object[])hAccessor.GetObjectIdentifier(schemaItemId))[0] as string;
                    }
                    else
                    {
                        owner = null;
                    }
                    oUILConnCtx = oConnection.GetOracleUILConnectionCtx(owner);

                    oIdentifier = hAccessor.GetObjectIdentifier(nodeId);
                    oType = hAccessor.GetObjectType(nodeId);
                    oTypeEnum = OracleProviderTypeNames.GetProviderObjectType(oType);

                    try
                    {
                        switch (oTypeEnum)
                        {
                            #region Special Group - Batch Refresh by Group

                            // Folder nodes are refreshed as a whole and, for some kinds, have
                            // their members loaded in one batch.
                            case OracleProviderTypes.TablesType:
                            case OracleProviderTypes.ViewsType:
                            case OracleProviderTypes.ProceduresType:
                            case OracleProviderTypes.FunctionsType:
                            case OracleProviderTypes.PackagesType:
                            case OracleProviderTypes.SynonymsType:
                            case OracleProviderTypes.SequencesType:
                            case OracleProviderTypes.XML_SchemasType:
                            case OracleProviderTypes.Java_ClassesType:
                            case OracleProviderTypes.AssembliesType:
                            case OracleProviderTypes.SchemasType:
                            case OracleProviderTypes.RolesType:
                            case OracleProviderTypes.UsersType:
                            case OracleProviderTypes.UserDataTypesType:
                            case OracleProviderTypes.TableTriggersType:
                            case OracleProviderTypes.ViewTriggersType:
                            case OracleProviderTypes.QueuesType:
                            case OracleProviderTypes.QueueTablesType:
                                {
                                    uint isExpanded = 0;
                                    // The expansion state is read first. A folder that is open in
                                    // the tree is collapsed for the refresh and reopened
                                    // afterwards, while a closed folder is refreshed without being
                                    // opened.
                                    OracleProviderInterfaceUtilities.UIHierarchyWindow.GetItemState(hAccessor.Hierarchy, (uint)nodeId, (uint)__VSHIERARCHYITEMSTATE.HIS_Expanded, out isExpanded);
                                    if (isExpanded != 0)
                                    {
                                        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(hAccessor.Hierarchy, (uint)nodeId, EXPANDFLAGS.EXPF_CollapseFolder);
                                    }

                                    OracleBaseCommandHandler.HierarchyRefreshNode(hAccessor, nodeId, true);

                                    if (isExpanded != 0)
                                    {
                                        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(hAccessor.Hierarchy, (uint)nodeId, EXPANDFLAGS.EXPF_ExpandFolder);
                                    }

                                    // Only some folder kinds get batch loading. For the others,
                                    // including the trigger folders, schemas, roles and users, the
                                    // refresh above is all that happens.
                                    switch (oTypeEnum)
                                    {

                                        #region Case XML_DatabaseType

                                        case OracleProviderTypes.XML_DatabaseType:
                                            break;
                                        #endregion // Case XML_DatabaseType

                                        #region Case XML_SchemasType

                                        case OracleProviderTypes.XML_SchemasType:
                                            break;
                                        #endregion // Case XML_SchemasType

                                        #region Case Java_ClassesType

                                        case OracleProviderTypes.Java_ClassesType:
                                            break;
                                        #endregion // Case Java_ClassesType

                                        #region Case AssembliesType

                                        case OracleProviderTypes.AssembliesType:
                                            break;
                                        #endregion // Case AssembliesType

                                        #region Case SchemasType

                                        case OracleProviderTypes.SchemasType:
                                            break;
                                        #endregion // Case SchemasType

                                        #region Case RolesType

                                        case OracleProviderTypes.RolesType:
                                            break;
                                        #endregion // Case RolesType

                                        #region Case UsersType

                                        case OracleProviderTypes.UsersType:
                                            break;
                                        #endregion // Case UsersType

                                        #region Case UserDataTypesType

                                        case OracleProviderTypes.UserDataTypesType:
                                            // All user-defined types get a batch initialize and a
                                            // source refresh. The bodies of ObjectType members are
                                            // then gathered and their dependencies fetched in one
                                            // more batch. An empty collection skips every step,
                                            // and no bodies means no dependency fetch.
                                            vObjCgr = oUILConnCtx.GetUserDefinedTypes();
                                            if (vObjCgr.Count > 0)
                                            {
                                                Connection.DummyBatchInitialize(vObjCgr);
                                                SourceTypeBase.BatchRefreshAllSource(vObjCgr, true, SchemaObjectType.ObjectType, omoConn);

                                                List<ObjectTypeBody> objTypeBodies = new List<ObjectTypeBody>();
                                                ObjectTypeBody objTypeBody = null;
                                                foreach (UserDefinedTypeBase udt in vObjCgr)
                                                {
                                                    if (TypeOfDatabaseObject.ObjectType == udt.DatabaseObjectType)
                                                    {
                                                        // Skip adding body if it is 'null' - to handle cases initialization failure
                                                        objTypeBody = ((udt as ObjectType).Body);
                                                        if (objTypeBody != null)
                                                        {
                                                            objTypeBodies.Add(objTypeBody);
                                                        }
                                                    }
                                                }

                                                if (objTypeBodies.Count > 0)
                                                {
                                                    Connection.FetchDependenciesInBatch(objTypeBodies, SchemaObjectType.ObjectTypeBody, omoConn, true, true);
                                                }
                                            }
                                            break;
                                        #endregion // Case UserDataTypesType

                                        #region Case FunctionsType

                                        case OracleProviderTypes.FunctionsType:
                                            // Source-based folders follow two steps.
                                            // DummyBatchInitialize runs over the whole collection,
                                            // then BatchRefreshAllSource runs for the matching
                                            // SchemaObjectType, so the members are loaded
                                            // together.
                                            vObjCgr = oUILConnCtx.GetFunctions(false, true);
                                            Connection.DummyBatchInitialize(vObjCgr);
                                            SourceTypeBase.BatchRefreshAllSource(vObjCgr, true, SchemaObjectType.Function, omoConn);
                                            break;
                                        #endregion // Case FunctionsType

                                        #region Case PackagesType

                                        case OracleProviderTypes.PackagesType:
                                            vObjCgr = oUILConnCtx.GetPackages(false, true);
                                            Connection.DummyBatchInitialize(vObjCgr);
                                            SourceTypeBase.BatchRefreshAllSource(vObjCgr, true, SchemaObjectType.Package, omoConn);

                                            // After the packages are loaded, their non-null bodies
                                            // are gathered and their dependencies fetched in one
                                            // batch. The list may be empty when no package has a
                                            // body.
                                            List<PackageBody> pkgBodies = new List<PackageBody>(vObjCgr.Count);
                                            foreach (Package pkg in vObjCgr)
                                            {
                                                if (pkg.Body != null)
                                                {
                                                    pkgBodies.Add(pkg.Body);
                                                }
                                            }
                                            Connection.FetchDependenciesInBatch(pkgBodies, SchemaObjectType.PackageBody, omoConn, true, true);
                                            break;
                                        #endregion // Case PackagesType

                                        #region Case ProceduresType

                                        case OracleProviderTypes.ProceduresType:
                                            vObjCgr = oUILConnCtx.GetStoredProcedures(false, true);
                                            Connection.DummyBatchInitialize(vObjCgr);
                                            SourceTypeBase.BatchRefreshAllSource(vObjCgr, true, SchemaObjectType.StoredProcedure, omoConn);
                                            break;
                                        #endregion // Case ProceduresType

                                        #region Case SequencesType

                                        case OracleProviderTypes.SequencesType:
                                            vObjCgr = oUILConnCtx.GetSequences(false, true);
                                            Connection.DummyBatchInitialize(vObjCgr);
                                            // Sequences, synonyms and queue objects have no
                                            // source, so a batch property refresh takes the place
                                            // of the source refresh.
                                            omoConn.BatchRefreshAllProperties(SchemaObjectType.Sequence, vObjCgr, true);
                                            break;
                                        #endregion // Case SequencesType

                                        #region Case SynonymsType

                                        case OracleProviderTypes.SynonymsType:
                                            vObjCgr = oUILConnCtx.GetSynonyms(false, true);
                                            Connection.DummyBatchInitialize(vObjCgr);
                                            omoConn.BatchRefreshAllProperties(SchemaObjectType.Synonym, vObjCgr, true);
                                            break;
                                        #endregion // Case SynonymsType

                                        #region Case TablesType

                                        case OracleProviderTypes.TablesType:
                                            vObjCgr = oUILConnCtx.GetTables(false, true);
                                            Connection.DummyBatchInitialize(vObjCgr);
                                            // Table properties are refreshed in one batch. Then
                                            // only triggers that are in the database, belonging to
                                            // tables that are in the database, have their
                                            // dependencies fetched.
                                            omoConn.BatchRefreshAllProperties(SchemaObjectType.Table, vObjCgr, true);

                                            // Take only triggers into account of CREATED tables
                                            ArrayList trigList = new ArrayList();
                                            foreach (TableBase tb in vObjCgr)
                                            {
                                                if (tb.State == ObjectState.InDatabase)
                                                {
                                                    foreach (DMLTrigger trig in tb.Triggers)
                                                    {
                                                        if (trig.State == ObjectState.InDatabase)
                                                        {
                                                            trigList.Add(trig);
                                                        }
                                                    }
                                                }
                                            }
                                            DMLTrigger.FetchDependenciesForTriggersInBatch(trigList, omoConn, SchemaObjectType.Table, true);
                                            break;
                                        #endregion // Case TablesType

                                        #region Case ViewsType

                                        case OracleProviderTypes.ViewsType:
                                            vObjCgr = oUILConnCtx.GetViews(false, true);
                                            Connection.DummyBatchInitialize(vObjCgr);
                                            // Views follow the same steps as tables, with
                                            // SchemaObjectType.View passed both to the property
                                            // refresh and to the trigger dependency fetch.
                                            omoConn.BatchRefreshAllProperties(SchemaObjectType.View, vObjCgr, true);

                                            // Take only triggers into account of CREATED views
                                            ArrayList trigList2 = new ArrayList();
                                            foreach (ViewBase vb in vObjCgr)
                                            {
                                                if (vb.State == ObjectState.InDatabase)
                                                {
                                                    foreach (DMLTrigger trig in vb.Triggers)
                                                    {
                                                        if (trig.State == ObjectState.InDatabase)
                                                        {
                                                            trigList2.Add(trig);
                                                        }
                                                    }
                                                }
                                            }
                                            DMLTrigger.FetchDependenciesForTriggersInBatch(trigList2, omoConn, SchemaObjectType.View, true);
                                            break;

                                        #endregion // Case ViewsType

                                        #region Case AQ
                                        case OracleProviderTypes.QueuesType:
                                            vObjCgr = oUILConnCtx.GetQueues(false, true);
                                            Connection.DummyBatchInitialize(vObjCgr);
                                            omoConn.BatchRefreshAllProperties(SchemaObjectType.Queue, vObjCgr, true);

                                            break;

                                        case OracleProviderTypes.QueueTablesType:
                                            vObjCgr = oUILConnCtx.GetQueueTables(false, true);
                                            Connection.DummyBatchInitialize(vObjCgr);
                                            omoConn.BatchRefreshAllProperties(SchemaObjectType.QueueTable, vObjCgr, true);
                                        break;
                                        #endregion // Case AQ
                                    }
                                    break;
                                }
                            #endregion // Special Group - Batch Refresh by Group

                            #region Special Group - Default Batch Refresh by type
                            // Single-object nodes are refreshed one by one. The object is then
                            // looked up and queued in the list for its kind, so the heavier
                            // loading can run once per kind after the loop.
                            case OracleProviderTypes.TableType:
                            case OracleProviderTypes.ViewType:
                            case OracleProviderTypes.TableTriggerType:
                            case OracleProviderTypes.ViewTriggerType:

                            case OracleProviderTypes.ProcedureType:
                            case OracleProviderTypes.FunctionType:
                            case OracleProviderTypes.PackageType:
                            case OracleProviderTypes.PackageBodyType:
                            case OracleProviderTypes.SequenceType:

                            case OracleProviderTypes.XMLSchemaType:
                            case OracleProviderTypes.JavaClassType:

                            case OracleProviderTypes.AssemblyType:

                            case OracleProviderTypes.UserType:
                            case OracleProviderTypes.RoleType:
                            case OracleProviderTypes.UserDataTypeType:
                            case OracleProviderTypes.UDTTypeBodyType:

                            case OracleProviderTypes.QueueType:
                            case OracleProviderTypes.QueueTableType:
                                OracleBaseCommandHandler.HierarchyRefreshNode(hAccessor, nodeId, true);
                                switch (oTypeEnum)
                                {
                                    case OracleProviderTypes.TableType:
                                        omoObject = oUILConnCtx.GetTable(oIdentifier[1] as string, oIdentifier[0] as string);
                                        if (tables == null)
                                        {
                                            tables = new List<TableBase>();
                                        }
                                        tables.Add(omoObject as TableBase);
                                        break;

                                    case OracleProviderTypes.ViewType:
                                        omoObject = oUILConnCtx.GetView(oIdentifier[1] as string, oIdentifier[0] as string);
                                        if (views == null)
                                        {
                                            views = new List<ViewBase>();
                                        }
                                        views.Add(omoObject as ViewBase);
                                        break;

                                    case OracleProviderTypes.ProcedureType:
                                        omoObject = oUILConnCtx.GetStoredProcedure(oIdentifier[1] as string, oIdentifier[0] as string);
                                        if (procedures == null)
                                        {
                                            procedures = new List<StoredProcedure>();
                                        }
                                        procedures.Add(omoObject as StoredProcedure);
                                        break;

                                    case OracleProviderTypes.FunctionType:
                                        omoObject = oUILConnCtx.GetFunction(oIdentifier[1] as string, oIdentifier[0] as string);
                                        if (functions == null)
                                        {
                                            functions = new List<Function>();
                                        }
                                        functions.Add(omoObject as Function);
                                        break;

                                    case OracleProviderTypes.PackageType:
                                        omoObject = oUILConnCtx.GetPackage(oIdentifier[1] as string, oIdentifier[0] as string);
                                        if (packages == null)
                                        {
                                            packages = new List<Package>();
                                        }
                                        packages.Add(omoObject as Package);
                                        break;

                                    case OracleProviderTypes.PackageBodyType:
                                        omoObject = oUILConnCtx.GetPackageBody(oIdentifier[1] as string, oIdentifier[0] as string);
                                        if (packageBodies == null)
                                        {
                                            packageBodies = new List<PackageBody>();
                                        }
                                        packageBodies.Add(omoObject as PackageBody);
                                        break;

                                    case OracleProviderTypes.SequenceType:
                                        omoObject = oUILConnCtx.GetSequence(oIdentifier[1] as string, oIdentifier[0] as string);
                                        if (sequences == null)
                                        {
                                            sequences = new List<Sequence>();
                                        }
                                        sequences.Add(omoObject as Sequence);
                                        break;

                                    case OracleProviderTypes.SynonymType:
                                        omoObject = oUILConnCtx.GetSynonym(oIdentifier[1] as string, oIdentifier[0] as string);
                                        if (synonyms == null)
                                        {
                                            synonyms = new List<Synonym>();
                                        }
                                        synonyms.Add(omoObject as Synonym);
                                        break;

                                    // Tried as an object type first, then as a collection type. A
                                    // name matching neither is not queued, just as
                                    // BuildOmoObjectsList leaves such a node out.
                                    case OracleProviderTypes.UserDataTypeType:
                                        omoObject = oUILConnCtx.GetObjectType(oIdentifier[1] as string, oIdentifier[0] as string);
                                        if (omoObject == null)
                                        {
                                            omoObject = oUILConnCtx.GetCollectionType(oIdentifier[1] as string, oIdentifier[0] as string);
                                        }
                                        if (omoObject == null)
                                        {
                                            break;
                                        }
                                        if (udts == null)
                                        {
                                            udts = new List<SourceTypeBase>();
                                        }
                                        udts.Add(omoObject as SourceTypeBase);
                                        break;

                                    case OracleProviderTypes.QueueType:
                                        omoObject = oUILConnCtx.GetQueue(oIdentifier[1] as string, oIdentifier[0] as string);
                                        if (queues == null)
                                        {
                                            queues = new List<Queue>();
                                        }
                                        queues.Add(omoObject as Queue);
                                        break;

                                    case OracleProviderTypes.QueueTableType:
                                        omoObject = oUILConnCtx.GetQueueTable(oIdentifier[1] as string, oIdentifier[0] as string);
                                        if (queueTables == null)
                                        {
                                            queueTables = new List<QueueTable>();
                                        }
                                        queueTables.Add(omoObject as QueueTable);
                                        break;
                                }
                                break;
                            #endregion // Special Group - Default Batch Refresh by type

                            default:
                                break;
                        } // end switch
                    }
                    catch (OmoException e1)
                    {
                        // Every OmoException is logged first, naming the type and identifier
                        // elements 0 and 1. Not-exists errors are then reported and the loop
                        // continues with the next node; any other error is rethrown.
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
                            String.Format("Error - Cannot refresh {0} omo object: {1}.{2}. Object does not exist in database",
                             oType, oIdentifier[0], oIdentifier[1]), 0, e1);

                        if (OracleOmoErrors.OBJECT_DELETED == e1.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e1.ErrorCode))
                        {
                            ReportObjectNotExistsError(connectionName, oType, oIdentifier);
                        }
                        else
                        {
                            // Rethrow exception because its not the proper exception to catch
                            throw e1;
                        }
                    }
                } // end for

                // First, handle the table and views
                if (tables != null && tables.Count > 0)
                {
                    // Batch work runs once all nodes are collected, one batch per kind in a fixed
                    // order: tables, views, procedures, functions, packages, user-defined types,
                    // package bodies, synonyms, sequences, queues, queue tables. Each batch
                    // initializes, refreshes properties or source, and fetches dependencies. These
                    // calls pass false where the folder batches in the loop pass true.
                    Connection.DummyBatchInitialize(tables);
                    omoConn.BatchRefreshAllProperties(SchemaObjectType.Table, tables, false);
                    Connection.FetchDependenciesInBatch(tables, SchemaObjectType.Table, oConnection.UILConnection.OmoConn, true, false);
                }
                if (views != null && views.Count > 0)
                {
                    Connection.DummyBatchInitialize(views);
                    omoConn.BatchRefreshAllProperties(SchemaObjectType.View, views, false);
                    Connection.FetchDependenciesInBatch(views, SchemaObjectType.View, oConnection.UILConnection.OmoConn, true, false);
                }

                // Next, handle the procedures, functions, packages
                if (procedures != null && procedures.Count > 0)
                {
                    Connection.DummyBatchInitialize(procedures);
                    SourceTypeBase.BatchRefreshAllSource(procedures, false, SchemaObjectType.StoredProcedure, omoConn);
                    Connection.FetchDependenciesInBatch(procedures, SchemaObjectType.StoredProcedure, oConnection.UILConnection.OmoConn, true, false);
                }
                if (functions != null && functions.Count > 0)
                {
                    Connection.DummyBatchInitialize(functions);
                    SourceTypeBase.BatchRefreshAllSource(functions, false, SchemaObjectType.Function, omoConn);
                    Connection.FetchDependenciesInBatch(functions, SchemaObjectType.Function, oConnection.UILConnection.OmoConn, true, false);
                }
                if (packages != null && packages.Count > 0)
                {
                    Connection.DummyBatchInitialize(packages);
                    // For packages, dependencies are fetched before the source refresh, unlike
                    // procedures and functions. Afterwards the bodies of the queued packages get
                    // their own dependency batch.
                    Connection.FetchDependenciesInBatch(packages, SchemaObjectType.Package, oConnection.UILConnection.OmoConn, true, false);
                    SourceTypeBase.BatchRefreshAllSource(packages, false, SchemaObjectType.Package, omoConn);

                    List<PackageBody> pkgBodies = new List<PackageBody>(packages.Count);
                    foreach (Package pkg in packages)
                    {
                        if (pkg.Body != null)
                        {
                            pkgBodies.Add(pkg.Body);
                        }
                    }
                    Connection.FetchDependenciesInBatch(pkgBodies, SchemaObjectType.PackageBody, oConnection.UILConnection.OmoConn, true, false);
                }

                // Next, handle the user defined types
                if (udts != null && udts.Count > 0)
                {
                    Connection.DummyBatchInitialize(udts);
                    // User-defined types fetch dependencies before refreshing source. Then the
                    // bodies of the ObjectType members get a dependency batch, which runs only
                    // when at least one body exists.
                    Connection.FetchDependenciesInBatch(udts, SchemaObjectType.ObjectType, oConnection.UILConnection.OmoConn, true, false);
                    SourceTypeBase.BatchRefreshAllSource(udts, false, SchemaObjectType.ObjectType, omoConn);


                    List<ObjectTypeBody> objTypeBodies = new List<ObjectTypeBody>(udts.Count);
                    foreach (SourceTypeBase stype in udts) {
                        if (stype.DatabaseObjectType == TypeOfDatabaseObject.ObjectType)
                        {
                            ObjectTypeBody objTypeBody = (stype as ObjectType).Body;
                            if (objTypeBody != null)
                            {
                                objTypeBodies.Add(objTypeBody);
                            }
                        }
                    }

                    if (objTypeBodies.Count > 0)
                    {
                        Connection.FetchDependenciesInBatch(objTypeBodies, SchemaObjectType.ObjectTypeBody, oConnection.UILConnection.OmoConn, true, false);
                    }
                }

                // Next, handle the package bodies
                if (packageBodies != null && packageBodies.Count > 0)
                {
                    // Package body nodes selected on their own are loaded here, separately from
                    // bodies reached through their packages above.
                    Connection.DummyBatchInitialize(packageBodies);
                    SourceTypeBase.BatchRefreshAllSource(packageBodies, false, SchemaObjectType.PackageBody, omoConn);
                    Connection.FetchDependenciesInBatch(packageBodies, SchemaObjectType.PackageBody, oConnection.UILConnection.OmoConn, true, false);
                }

                // Next, handle the synonyms
                if (synonyms != null && synonyms.Count > 0)
                {
                    Connection.DummyBatchInitialize(synonyms);
                    omoConn.BatchRefreshAllProperties(SchemaObjectType.Synonym, synonyms, false);
                    Connection.FetchDependenciesInBatch(synonyms, SchemaObjectType.Synonym, oConnection.UILConnection.OmoConn, true, false);
                }
                if (sequences != null && sequences.Count > 0)
                {
                    Connection.DummyBatchInitialize(sequences);
                    omoConn.BatchRefreshAllProperties(SchemaObjectType.Sequence, sequences, false);
                    Connection.FetchDependenciesInBatch(sequences, SchemaObjectType.Sequence, oConnection.UILConnection.OmoConn, true, false);
                }

                if (queues != null && queues.Count > 0)
                {
                    Connection.DummyBatchInitialize(queues);
                    omoConn.BatchRefreshAllProperties(SchemaObjectType.Queue, queues, false);
                    Connection.FetchDependenciesInBatch(queues, SchemaObjectType.Queue, oConnection.UILConnection.OmoConn, true, false);
                }

                if (queueTables != null && queueTables.Count > 0)
                {
                    Connection.DummyBatchInitialize(queueTables);
                    omoConn.BatchRefreshAllProperties(SchemaObjectType.QueueTable, queueTables, false);
                    Connection.FetchDependenciesInBatch(queueTables, SchemaObjectType.QueueTable, oConnection.UILConnection.OmoConn, true, false);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs even when setup throws. For each originally selected node, the tree's
                // selected state is read into isExpanded. A selected node is set bold, and every
                // node in the saved list then has the select-extend flag applied. When nothing was
                // pruned, the saved list is null and this step is skipped.
                uint isExpanded = 0;
                if (m_vItemIdsFromUserSelection != null)
                {
                    foreach (int node in m_vItemIdsFromUserSelection)
                    {
                        isExpanded = 0;
                        OracleProviderInterfaceUtilities.UIHierarchyWindow.GetItemState(hAccessor.Hierarchy, (uint)node, (uint)__VSHIERARCHYITEMSTATE.HIS_Selected, out isExpanded);
                        if (isExpanded != 0)
                        {
                            OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(hAccessor.Hierarchy, (uint)node, EXPANDFLAGS.EXPF_BoldItem);
                        }
                        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(hAccessor.Hierarchy, (uint)node, EXPANDFLAGS.EXPF_ExtendSelectItem);
                    }
                }
            }

            // Reached only when no exception escaped, so callers see either true or an exception.
            return true;
        }

        #endregion // DoGenerateScriptSetup - Set up everything before building the script for preview

        #region OracleOmoObjectTypeComparer
        /// <summary>
        /// Orders dependency-sort entries by a rank looked up for each object's DatabaseObjectType,
        /// with lower ranks first.
        /// </summary>
        internal class OracleOmoObjectTypeComparer : IComparer<IOracleDependencySortObject>
        {
            static int[]    s_vOmoObjectTypeOrder;

            static OracleOmoObjectTypeComparer()
            {
                // The table is sized by the public fields of the enum type. That count includes
                // the enum's instance value field, so it is one more than the number of members.
                // Every rank starts at int.MaxValue, and nothing shown here changes it.
                s_vOmoObjectTypeOrder = new int[typeof(TypeOfDatabaseObject).GetFields().Length];

                for (int i = 0; i < s_vOmoObjectTypeOrder.Length; i++) {
                    s_vOmoObjectTypeOrder[i] = int.MaxValue;
                }
            }

            public OracleOmoObjectTypeComparer()
            {
                 
            }

            #region IComparer<IOracleDependencySortObject> Members

            /// <summary>
            /// Either argument being null makes the two compare equal. Otherwise the
            /// DatabaseObjectType values are used as indexes into the rank table, so each value
            /// must lie inside the table's length. Example: ranks 3 and 7 give -1, 7 and 3 give 1,
            /// and equal ranks give 0.
            /// </summary>
            public int Compare(IOracleDependencySortObject x, IOracleDependencySortObject y)
            {
                if (x == null || y == null) {
                    return 0;
                }
                OmoObject omoObjX = x.OmoSortObject;
                OmoObject omoObjY = y.OmoSortObject;

                int xTypeOrder = s_vOmoObjectTypeOrder[(int)omoObjX.DatabaseObjectType];
                int yTypeOrder = s_vOmoObjectTypeOrder[(int)omoObjY.DatabaseObjectType];
                if (xTypeOrder >= yTypeOrder)
                {
                    if (xTypeOrder != yTypeOrder)
                    {
                        return 1;
                    }
                    return 0;
                }
                return -1;
            }

            #endregion
        }
        #endregion
    }
}
