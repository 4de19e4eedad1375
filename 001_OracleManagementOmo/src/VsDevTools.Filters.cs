/*
 * Adds filtered overloads of the Connection collection getters. Each overload calls the matching
 * filterless overload with the same flags, then passes the result with a fixed
 * OracleDDEXObjectTypes value to FilterCollection. FilterCollection passes a null collection
 * straight back and otherwise returns what GetFilterdObjects gives, cast back to the collection's
 * own type.
 */
using System;
using System.Collections;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// The collection getters with a category filter, as the tools' explorer calls them: each gets
    /// the collection as its filterless overload does and, when a filter string is given, keeps the
    /// objects that GetFilterdObjects selects for it (a null filter keeps the whole collection).
    /// </summary>
    public partial class Connection : OmoObject
    {
        /// <summary>
        /// Generic over the collection type so each getter keeps its typed return value; the
        /// explicit cast throws InvalidCastException if GetFilterdObjects returns something other
        /// than a T.
        /// </summary>
        private T FilterCollection<T>(T coll, OracleDDEXObjectTypes ddexObjectType, string strFilter) where T : CollectionBase
        {
            // A null collection skips filtering and comes back as null.
            if (coll == null)
                return coll;
            // The last argument is always null here.
            return (T)GetFilterdObjects(coll, ddexObjectType, strFilter, null);
        }

        /// <summary>
        /// The flags go unchanged to the two-argument overload, and filtering works on its result.
        /// </summary>
        public TableCollection GetTables(bool bRefresh, bool bFetchDependencies, string strFilter)
        {
            return FilterCollection(GetTables(bRefresh, bFetchDependencies), OracleDDEXObjectTypes.OraDDEX_Table, strFilter);
        }

        public ViewCollection GetViews(bool bRefresh, bool bFetchDependencies, string strFilter)
        {
            return FilterCollection(GetViews(bRefresh, bFetchDependencies), OracleDDEXObjectTypes.OraDDEX_View, strFilter);
        }

        public SynonymCollection GetSynonyms(bool bRefresh, bool bFetchDependencies, string strFilter)
        {
            return FilterCollection(GetSynonyms(bRefresh, bFetchDependencies), OracleDDEXObjectTypes.OraDDEX_Synonym, strFilter);
        }

        public SequenceCollection GetSequences(bool bRefresh, bool bFetchDependencies, string strFilter)
        {
            return FilterCollection(GetSequences(bRefresh, bFetchDependencies), OracleDDEXObjectTypes.OraDDEX_Sequence, strFilter);
        }

        /// <summary>
        /// Procedures, functions, packages, object types and collection types also forward
        /// bFetchDebugFlags to their three-flag overloads.
        /// </summary>
        public StoredProcedureCollection GetStoredProcedures(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, string strFilter)
        {
            return FilterCollection(GetStoredProcedures(bRefresh, bFetchDependencies, bFetchDebugFlags), OracleDDEXObjectTypes.OraDDEX_Procedure, strFilter);
        }

        public FunctionCollection GetFunctions(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, string strFilter)
        {
            return FilterCollection(GetFunctions(bRefresh, bFetchDependencies, bFetchDebugFlags), OracleDDEXObjectTypes.OraDDEX_Function, strFilter);
        }

        public PackageCollection GetPackages(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, string strFilter)
        {
            return FilterCollection(GetPackages(bRefresh, bFetchDependencies, bFetchDebugFlags), OracleDDEXObjectTypes.OraDDEX_Package, strFilter);
        }

        public ObjectTypeCollection GetObjectTypes(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, string strFilter)
        {
            return FilterCollection(GetObjectTypes(bRefresh, bFetchDependencies, bFetchDebugFlags), OracleDDEXObjectTypes.OraDDEX_ObjectType, strFilter);
        }

        public CollectionTypeCollection GetCollectionTypes(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, string strFilter)
        {
            return FilterCollection(GetCollectionTypes(bRefresh, bFetchDependencies, bFetchDebugFlags), OracleDDEXObjectTypes.OraDDEX_CollectionType, strFilter);
        }

        /// <summary>
        /// Java classes, assemblies, XML schemas, queues, queue tables and ADDM tasks follow the
        /// two-flag pattern, each with its own DDEX type.
        /// </summary>
        public JavaClassCollection GetJavaClasses(bool bRefresh, bool bFetchDependencies, string strFilter)
        {
            return FilterCollection(GetJavaClasses(bRefresh, bFetchDependencies), OracleDDEXObjectTypes.OraDDEX_JavaClass, strFilter);
        }

        public AssemblyCollection GetAssemblies(bool bRefresh, bool bFetchDependencies, string strFilter)
        {
            return FilterCollection(GetAssemblies(bRefresh, bFetchDependencies), OracleDDEXObjectTypes.OraDDEX_Assembly, strFilter);
        }

        public XMLSchemaCollection GetXMLSchemas(bool bRefresh, bool bFetchDependencies, string strFilter)
        {
            return FilterCollection(GetXMLSchemas(bRefresh, bFetchDependencies), OracleDDEXObjectTypes.OraDDEX_XMLSchema, strFilter);
        }

        public QueueCollection GetQueues(bool bRefresh, bool bFetchDependencies, string strFilter)
        {
            return FilterCollection(GetQueues(bRefresh, bFetchDependencies), OracleDDEXObjectTypes.OraDDEX_Queue, strFilter);
        }

        public QueueTableCollection GetQueueTables(bool bRefresh, bool bFetchDependencies, string strFilter)
        {
            return FilterCollection(GetQueueTables(bRefresh, bFetchDependencies), OracleDDEXObjectTypes.OraDDEX_QueueTable, strFilter);
        }

        public ADDMTaskCollection GetADDMTasks(bool bRefresh, bool bFetchDependencies, string strFilter)
        {
            return FilterCollection(GetADDMTasks(bRefresh, bFetchDependencies), OracleDDEXObjectTypes.OraDDEX_ADDMTask, strFilter);
        }

        /// <summary>
        /// AWR snapshots, users and roles take only a refresh flag, which is forwarded as is.
        /// </summary>
        public AWRSnapshotCollection GetAWRSnapshots(bool refresh, string strFilter)
        {
            return FilterCollection(GetAWRSnapshots(refresh), OracleDDEXObjectTypes.OraDDEX_AWRSnapshot, strFilter);
        }

        public UserCollection GetUsers(bool refresh, string strFilter)
        {
            return FilterCollection(GetUsers(refresh), OracleDDEXObjectTypes.OraDDEX_User, strFilter);
        }

        public RoleCollection GetRoles(bool refresh, string strFilter)
        {
            return FilterCollection(GetRoles(refresh), OracleDDEXObjectTypes.OraDDEX_Role, strFilter);
        }
    }
}
