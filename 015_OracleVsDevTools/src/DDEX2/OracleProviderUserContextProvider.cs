/*
 * Supplies F1 help contexts for nodes in a data explorer tree by mapping each node's provider
 * object type to a help keyword. A static constructor fills one shared table from object type to a
 * factory delegate. Each delegate is the GetUserContext method of its own builder, which creates
 * its context on the first call and hands back the cached instance after that. CreateUserContext
 * resolves an item id to an explorer node through the site's connection, converts the node's type
 * name to the enum and invokes the matching delegate, returning null when the node or the table
 * entry is missing. The UserContextChanged event keeps its subscribers in a delegate field that is
 * updated with compare-and-swap loops.
 */
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// OracleProviderUserContextProvider supplies the F1 help user context 
    /// for the Data Explorer nodes of the provider
    /// </summary>
    internal class OracleProviderUserContextProvider :
        DataSiteableObject<IVsDataViewHierarchy>, IVsDataViewUserContextProvider
    {
        /// <summary>
        /// Factory signature stored in the table. It takes no arguments, so the keyword for each
        /// object type is fixed inside its lambda rather than passed in when the context is
        /// requested.
        /// </summary>
        internal delegate IVsUserContext OracleProviderCreateUserContextDelegate();
        /// <summary>
        /// Lazy holder for a single user context. The constructor only stores the factory and
        /// creates nothing, so filling the static table runs none of the lambdas; the work happens
        /// on the first GetUserContext call.
        /// </summary>
        internal class OracleProviderUserContextBuilder
        {
            /// <summary>
            /// Factory given at construction. If it is null, GetUserContext skips it and goes
            /// straight to the empty-context fallback.
            /// </summary>
            protected OracleProviderCreateUserContextDelegate m_vCreateUserContextDelegate;
            /// <summary>
            /// Cached result, null until GetUserContext first stores a context. Builders live in
            /// the static table, so this cache is shared by every provider instance in the process,
            /// not kept per instance.
            /// </summary>
            protected IVsUserContext m_vUserContext;
            public OracleProviderUserContextBuilder(OracleProviderCreateUserContextDelegate createUserContextDelegate)
            {
                this.m_vCreateUserContextDelegate = createUserContextDelegate;
            }
            /// <summary>
            /// Returns the cached context and fills the cache only on the first call. Example: if
            /// the factory returns context C, the first call stores and returns C; the second call
            /// finds m_vUserContext set and returns C without running the factory again.
            /// </summary>
            internal IVsUserContext GetUserContext()
            {
                // This null check is the only guard. Once a context is stored, neither the factory
                // nor the fallback runs again for this builder.
                if (m_vUserContext == null)
                {
                    if (this.m_vCreateUserContextDelegate != null)
                    {
                        this.m_vUserContext = this.m_vCreateUserContextDelegate();
                    }
                    // This is a separate check, not an else branch. It therefore covers both a
                    // missing factory and a factory that returned null, so a null factory result
                    // is replaced by a fallback before it is cached.
                    if (this.m_vUserContext == null)
                    {
                        // The fallback context is created without the F1 keyword attribute that
                        // CreateNewUserContext adds.
                        this.m_vUserContext = OracleProviderUtilities.VSGPkg.ServiceProvider.CreateEmptyUserContext();
                    }
                }
                return this.m_vUserContext;
            }
        }

        /// <summary>
        /// Table from provider object type to context factory. The static constructor fills it
        /// once, and CreateUserContext only reads it. Each value is GetUserContext bound to its own
        /// builder, so every object type owns its cached context, even where two types use the same
        /// keyword. Object types with no entry make CreateUserContext return null.
        /// </summary>
        static protected Dictionary<OracleProviderObjectTypes, OracleProviderCreateUserContextDelegate> s_vCreateUserContextDictionary;
        /// <summary>
        /// Runs once, before the class is first used. Dictionary.Add throws ArgumentException on a
        /// repeated key, and here that would fail type initialization and leave the whole class
        /// unusable, so each enum value may be added only once. The stored delegate is
        /// builder.GetUserContext, not the lambda itself. The lambda therefore runs only on the
        /// first request for its type, and the builder keeps its result.
        /// </summary>
        static OracleProviderUserContextProvider()
        {
            s_vCreateUserContextDictionary = new Dictionary<OracleProviderObjectTypes, OracleProviderCreateUserContextDelegate>();
            // Example for ADDMTaskType: the first CreateUserContext call for such a node invokes
            // this builder's GetUserContext. That call runs the lambda, which returns a fresh
            // context whose F1 keyword is the string below, then stores and returns it. A later
            // ADDM task node gets that same context object.
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.ADDMTaskType, new OracleProviderUserContextBuilder(() =>
            {
                // This string becomes the value of the context's F1 "keyword" attribute exactly as
                // written, so editing it changes the keyword that F1 lookup receives for this node
                // type.
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.ADDMTask_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.ADDMTasksType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.ADDMTasks_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.AQType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.AQ_Node");
                return vUserContext;
            }).GetUserContext);
            // The assembly entries pass keywords that differ from the enum names. The table, not
            // any naming rule, is what links a type to its keyword.
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.AssemblyType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.NET_Assembly_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.AssembliesType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.NET_Assemblies_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.AWRSnapshotType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.AwrSnapshot_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.AWRSnapshotsType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.AwrSnapshots_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.FunctionType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Function_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.FunctionsType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Functions_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.JavaClassType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Java_Class_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.Java_ClassesType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Java_Classes_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.PackageBodyType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Package_Body Node");
                return vUserContext;
            }).GetUserContext);
            // PackageMethodType, PackageProgramParameterType and PackageType all pass the same
            // keyword, but each has its own builder. They therefore produce three separate context
            // objects that carry equal attributes.
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.PackageMethodType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Package_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.PackageProgramParameterType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Package_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.PackageType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Package_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.PackagesType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Packages_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.ProcedureType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedure_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.ProceduresType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedures Node");
                return vUserContext;
            }).GetUserContext);
            // ProgramParameterType, ProcedureParameterType and FunctionParameterType share one
            // keyword in the same way, with a separate builder and cached context for each.
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.ProgramParameterType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedure Nodes: Parameter Nodes");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.ProcedureParameterType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedure Nodes: Parameter Nodes");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.FunctionParameterType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedure Nodes: Parameter Nodes");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.QueuePropagationType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Propagation_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.QueuePropagationsType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Propagations_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.QueueSubscriberType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Subscriber_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.QueueSubscribersType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Subscribers_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.QueueTableType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.QueueTable_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.QueueTablesType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.QueueTables_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.QueueType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Queue_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.QueuesType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Queues_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.RoleType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Role_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.RolesType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Roles_Node");
                return vUserContext;
            }).GetUserContext);
            // Schema and schema-list nodes use different keywords, as do most single-object and
            // collection pairs in this table.
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.SchemaType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Schema_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.SchemasType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Schemas_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.SequenceType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Sequence_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.SequencesType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Sequences_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.SynonymType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Synonym_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.SynonymsType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Synonyms_Node");
                return vUserContext;
            }).GetUserContext);
            // Table columns and view columns are registered under separate enum values with
            // different keywords.
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.TableColumnType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Table_Column_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.TableConstraintType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Constraint_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.TableConstraintsType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Constraints_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.TableIndexType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Index_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.TableIndexesType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Indexes_Node");
                return vUserContext;
            }).GetUserContext);
            // TableTriggerType and ViewTriggerType both map to the same trigger keyword, and the
            // trigger collection types do the same further down. Each still has its own builder.
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.TableTriggerType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Trigger_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.TableTriggersType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Triggers_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.TableType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Table_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.TablesType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Tables_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.UserDefinedTypeAttributeType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Object_Attribute_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.UserDefinedTypeBodyType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Object_Type_Body_Node");
                return vUserContext;
            }).GetUserContext);
            // The method parameter and method result types of a user-defined type each get their
            // own keyword here.
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.UserDefinedTypeMethodParameterType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Udt_Object_Type_Method_Parameter_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.UserDefinedTypeMethodResultType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Udt_Object_Type_Method_Returnvalue_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.UserDefinedTypeMethodType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Object_Method_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.UserDefinedTypeType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Object_Type_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.UserDefinedTypesType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.User_Defined_Types_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.UserType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.User_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.UsersType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Users_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.ViewColumnType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.View_Column_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.ViewTriggerType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Trigger_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.ViewTriggersType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Triggers_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.ViewType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.View_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.ViewsType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Views_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.XMLDatabaseType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.XML_Database_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.XMLSchemaType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.XML_Schema_Node");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.XMLSchemasType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.XML_Schemas_Node");
                return vUserContext;
            }).GetUserContext);
            // The two pluggable database entries pass keywords without the ServerExplorer segment
            // that the other entries carry. The strings are used as written.
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.PluggableDBType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.Pluggable_Database_Nodes");
                return vUserContext;
            }).GetUserContext);
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.PluggableDBsType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.Pluggable_Databases_node");
                return vUserContext;
            }).GetUserContext);
            // Connection node type, the last registration. Any object type not added above has no
            // entry, and CreateUserContext returns null for it.
            s_vCreateUserContextDictionary.Add(OracleProviderObjectTypes.ConnectionType, new OracleProviderUserContextBuilder(() =>
            {
                IVsUserContext vUserContext = CreateNewUserContext("Oracle.ODT.VSDevTools.ServerExplorer.Data_Connection_Node");
                return vUserContext;
            }).GetUserContext);
        }

        /// <summary>
        /// Creates a new context on every call by asking the package's service provider for an
        /// empty context. It then adds one attribute with usage VSUC_Usage_LookupF1, name "keyword"
        /// and the given value. Only the builders' caching keeps this from running on every
        /// request.
        /// </summary>
        private static IVsUserContext CreateNewUserContext(string odtKeyword)
        {
            IVsUserContext vUserContext = OracleProviderUtilities.VSGPkg.ServiceProvider.CreateEmptyUserContext();
            // AddAttribute is called on the result without a null check, so this step expects
            // CreateEmptyUserContext to return an object.
            vUserContext.AddAttribute(VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1, "keyword", odtKeyword);
            return vUserContext;
        }

        #region IVsDataViewUserContextProvider Members
        /// <summary>
        /// Creates the IVsUserContext based on the object type of the node
        /// </summary>
        public IVsUserContext CreateUserContext(int itemId)
        {
            // Site comes from DataSiteableObject and is dereferenced here, so the provider must be
            // sited before this is called. The item id is resolved through the site's explorer
            // connection.
            var vExplorerNode = this.Site.ExplorerConnection.FindNode(itemId);
            // An id that finds no node produces null, meaning no help context for that item.
            if (vExplorerNode != null)
            {
                // The node's data object type name is converted to the provider enum, because the
                // table is keyed by enum value rather than by name.
                string objectTypeName = vExplorerNode.Object.Type.Name;
                OracleProviderObjectTypes objectType = OracleProviderObjectTypeNames.GetProviderObjectType(objectTypeName);

                // The indexer throws KeyNotFoundException for an object type with no entry, and
                // the catch turns that into a null return. The try wraps the whole statement, so
                // the same exception type raised while the delegate runs also ends up as null.
                try
                {
                    // Example: for a node whose type converts to TableType, the indexer returns
                    // that builder's GetUserContext. Invoke creates the table-node context on the
                    // first request and returns the cached one afterwards.
                    return s_vCreateUserContextDictionary[objectType].Invoke();
                }
                catch (KeyNotFoundException)
                {
                    return null;
                }

            }
            else
            {
                return null;
            }
        }
        #endregion

        #region IVsDataViewUserContextProvider
        /// <summary>
        /// The backing field starts as a no-op anonymous delegate, so it is never null. No outside
        /// code holds a reference to that delegate, so a remove call cannot take it out of the
        /// list.
        /// </summary>
        private EventHandler<DataViewNodeEventArgs> m_vUserContextChanged = delegate(object sender, DataViewNodeEventArgs e) { }; 
        /// <summary>
        /// Custom accessors replace a field-like event. Both accessors use the same lock-free loop,
        /// so subscribers added or removed from different threads at the same time are not lost.
        /// </summary>
        public event EventHandler<DataViewNodeEventArgs> UserContextChanged
        {
            add
            {
                // Pattern: read the field, build a new list from that snapshot, and try to publish
                // it.
                EventHandler<DataViewNodeEventArgs> vEventPrevious;
                EventHandler<DataViewNodeEventArgs> vEventCurrent = this.m_vUserContextChanged;
                do
                {
                    vEventPrevious = vEventCurrent;
                    EventHandler<DataViewNodeEventArgs> vEventNew = (EventHandler<DataViewNodeEventArgs>)Delegate.Combine(vEventPrevious, value);
                    // CompareExchange stores vEventNew only if the field still holds
                    // vEventPrevious, and it returns the value it found. Example: thread A reads
                    // list L and builds L+a, while thread B stores L+b. A's exchange then finds
                    // L+b instead of L, so A stores nothing, loops with L+b and stores L+b+a, and
                    // both handlers remain subscribed.
                    vEventCurrent = System.Threading.Interlocked.CompareExchange<EventHandler<DataViewNodeEventArgs>>(ref this.m_vUserContextChanged, vEventNew, vEventPrevious);
                } while (vEventCurrent != vEventPrevious);
            }
            // Same compare-and-swap loop as add, but it builds the new list with Delegate.Remove.
            remove
            {
                EventHandler<DataViewNodeEventArgs> vEventPrevious;
                EventHandler<DataViewNodeEventArgs> vEventCurrent = this.m_vUserContextChanged;
                do
                {
                    vEventPrevious = vEventCurrent;
                    // Delegate.Remove drops only the last matching occurrence, so a handler that
                    // was added twice stays subscribed once. If value is not in the list, the same
                    // list comes back, the exchange writes that unchanged reference, and the loop
                    // ends after one pass.
                    EventHandler<DataViewNodeEventArgs> vEventNew = (EventHandler<DataViewNodeEventArgs>)Delegate.Remove(vEventPrevious, value);
                    vEventCurrent = System.Threading.Interlocked.CompareExchange<EventHandler<DataViewNodeEventArgs>>(ref this.m_vUserContextChanged, vEventNew, vEventPrevious);
                } while (vEventCurrent != vEventPrevious);
            }
        }


        #endregion
    }
}
