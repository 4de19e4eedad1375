/*
 * Keeps, for one UIL connection, lazily filled caches of database object collections fetched
 * through the connection's OmoConn, such as tables, views, packages, queues and tuning tasks,
 * together with the merged include and exclude schema lists that decide which schemas are listed.
 * Most getters check a cache field in the nested OracleUILConnCtxData, fetch on a miss or when a
 * refresh or dependency fetch is asked for, and pass the category filter string that
 * GetCollectionNodeFilter reads from the matching Visual Studio data explorer connection. Lookups
 * by name then index the collection with a quoted "OWNER"."NAME" key. Contexts made by
 * CreateUILConnCtxForSchema share the same data object and differ only in the active schema, so a
 * cache reset through any of them is seen by all. RefreshCollection, the PropsChanged handler and
 * Close drop caches through ThrowAwayCachedCollections, after which the next getter call fetches
 * again.
 */
using System;
using System.Collections.Generic;
using Oracle.Management.Omo;
using System.Collections;
using EnvDTE;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.VsDevTools.DDEX2;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// An encapsulation of all the data required for an OmoSchema and supporting objects.
    /// </summary>
    public sealed class OracleUILConnCtx
    {
        /// <summary>
        /// Holds the connection, the cached collections and the schema filter arrays. This object
        /// is shared by reference with every context cloned from this one, so all its state is
        /// common to the whole group.
        /// </summary>
        OracleUILConnCtxData m_vData = new OracleUILConnCtxData();
        /// <summary>
        /// Per-instance schema override. The public constructor sets it only when a non-empty owner
        /// name is given, and CreateUILConnCtxForSchema sets it on the clone. It is never copied
        /// into the shared data, so contexts that share a cache can still target different schemas.
        /// </summary>
        string m_vActiveSchema = null;


        /// <summary>
        /// Exposes the wrapped connection from the shared data, so every clone of a context returns
        /// the same connection object.
        /// </summary>
        internal OracleUILConn UILConn
        {
            get
            {
                return m_vData.m_vUILConn;
            }
        }

        /// <summary>
        /// The active schema wins only on an admin connection; on any other connection the owner
        /// name fixed at construction is returned. For example, a clone made for schema APP on a
        /// non-admin connection still reports the original owner here, although
        /// GetSQLTuningAdvisorTasks does filter by APP.
        /// </summary>
        internal string OwnerSchemaName
        {
            get
            {
                // Both conditions are needed: a null active schema on an admin connection falls
                // through to the stored owner name.
                if (m_vData.m_vUILConn.IsAdminConn && (null != m_vActiveSchema))
                {
                    return m_vActiveSchema;
                }
                else
                {
                    return m_vData.m_vOwnerSchemaName;
                }
            }
        }

        /// <summary>
        /// Constructs a new instance of OracleUILConnCtx object and initializes it
        /// with the UIL connection object.
        /// </summary>
        /// <param name="uilConn">The UIL.</param>
        public OracleUILConnCtx(OracleUILConn uilConn)
            : this(uilConn, null)
        {
        }

        /// <summary>
        /// Constructs a new instance of OracleUILConnCtx object and initializes it
        /// with the UIL connection object.
        /// </summary>
        /// <param name="uilConn">The UIL.</param>
        /// <param name="ownerSchemaName">Name of the schema.</param>
        public OracleUILConnCtx(OracleUILConn uilConn, string ownerSchemaName)
        {
            // The connection must be set first, because the else branch below reads its
            // DefaultSchemaName and the event subscription at the end attaches to it.
            m_vData.m_vUILConn = uilConn;

            // An empty string counts the same as null, so passing "" falls back to the
            // connection's default schema rather than storing an empty owner.
            if (ownerSchemaName != null && ownerSchemaName.Length > 0)
            {
                m_vActiveSchema = ownerSchemaName;
                m_vData.m_vOwnerSchemaName = ownerSchemaName;
            }
            else
            {
                // With no explicit owner, no active schema is set, so OwnerSchemaName returns this
                // default even on an admin connection.
                m_vData.m_vOwnerSchemaName = m_vData.m_vUILConn.DefaultSchemaName;
            }

            // The subscription lets property changes on the connection clear the shared caches and
            // the cached Schema. Only the public constructors subscribe; clones rely on this
            // handler because they share the same data object.
            m_vData.m_vUILConn.PropsChanged += new OracleUILConnPropsChangedEventHandler(this.OnUILConnPropsChanged);
        }

        /// <summary>
        /// Constructs a new instance of OracleUILConnCtx object based on base UILConnectionContext object.
        /// </summary>
        /// <param name="baseUILConnCtx">The base UIL conn CTX.</param>
        private OracleUILConnCtx(OracleUILConnCtx baseUILConnCtx)
        {
            // Copies only the reference to the shared data. The active schema stays null and no
            // event handler is attached, so the clone sees every cache change made through the
            // original and the reverse.
            m_vData = baseUILConnCtx.m_vData;
        }


        /// <summary>
        /// Creates a cloned copy of OracleUILConnectionContext object for the specified schemaname.
        /// Cloned object will share the same UIL connection and cached objects from the base UIL
        /// connection. The purpose of this method is to work with schema specific objects. For ex. 
        /// the user may want to get all object specifc for a schema and create a name list of those objects 
        /// for autocompletion functionality etc.
        /// </summary>
        /// <param name="schemaName">Name of the schema.</param>
        /// <returns></returns>
        public OracleUILConnCtx CreateUILConnCtxForSchema(string schemaName)
        {
            // The clone reuses this context's data, so no collection is fetched again for it.
            OracleUILConnCtx uilConnCtxForSchema = new OracleUILConnCtx(this);
            // A null or empty schema name leaves the clone without an active schema, which makes
            // it behave like the base context everywhere except in holding its own m_vActiveSchema
            // field.
            if (schemaName != null && schemaName.Length > 0)
                uilConnCtxForSchema.m_vActiveSchema = schemaName;

            return uilConnCtxForSchema;
        }

        /// <summary>
        /// Loads the owner Schema on first access and caches it in the shared data. Reading this
        /// property can therefore open the connection and clear every cached collection, which is
        /// why GetAWRSnapshots and GetPluggableDBs read it before they fetch.
        /// </summary>
        internal Schema OmoSchema
        {
            get
            {
                // A null cache is the signal to load; OnUILConnPropsChanged and Close set it back
                // to null so that the next access loads again.
                if (m_vData.m_schema == null)
                {
                    bool bTransferredOmoConn = false;
                    // The flag and the finally block make the load all-or-nothing: if Open, the
                    // owner lookup, Initialize or the cache clear throws, the half-set schema is
                    // discarded so that the next access retries from the start.
                    try
                    {
                        m_vData.m_vUILConn.Open();
                        m_vData.m_schema = m_vData.m_vUILConn.OmoConn.OwnerSchema;
                        // A missing owner schema is reported as an internal exception of type
                        // ObjNoLongerExists instead of caching null; the finally block then clears
                        // the field again.
                        if (m_vData.m_schema == null)
                        {
                            throw new OracleIntEx(OracleIntExType.ObjNoLongerExists);
                        }

                        // The schema is initialized before it becomes visible through the flag, so
                        // callers never receive an uninitialized object.
                        m_vData.m_schema.Initialize();
                        // Collections cached before the schema was loaded are dropped so that
                        // later getters fetch against the freshly opened connection. This also
                        // clears the object name hash that is stored on the connection itself.
                        ThrowAwayAllCachedCollections();
                        bTransferredOmoConn = true;
                    }
                    finally
                    {
                        // Reached on the exception path only; after a normal load the flag is true
                        // and the schema is kept.
                        if (!bTransferredOmoConn)
                        {
                            m_vData.m_schema = null;
                        }
                    }
                }
                return m_vData.m_schema;
            }
        }

        internal void ThrowAwayAllCachedCollections()
        {
            ThrowAwayCachedCollections(OracleUILConnCollectionType.All);
        }

        /// <summary>
        /// Treats collType as a bit mask: each set flag nulls its cache field, and unset flags
        /// leave their caches alone. For example, passing Table together with View clears m_tables
        /// and m_views only. Clearing never fetches anything; the next getter call reloads the
        /// data.
        /// </summary>
        internal void ThrowAwayCachedCollections(OracleUILConnCollectionType collType)
        {
            // This cache is held on the connection rather than in the context data, so clearing it
            // affects every context that uses the same connection.
            if ((collType & OracleUILConnCollectionType.ObjectNamesListHash) != 0)
                m_vData.m_vUILConn.m_objectNamesListHash = null;
            if ((collType & OracleUILConnCollectionType.CollectionType) != 0)
                m_vData.m_collectionTypes = null;
            if ((collType & OracleUILConnCollectionType.Function) != 0)
                m_vData.m_functions = null;
            if ((collType & OracleUILConnCollectionType.JavaClass) != 0)
                m_vData.m_javaClasses = null;
            if ((collType & OracleUILConnCollectionType.ObjectType) != 0)
                m_vData.m_objectTypes = null;
            if ((collType & OracleUILConnCollectionType.UserDefinedType) != 0)
                m_vData.m_userDefinedTypes = null;
            if ((collType & OracleUILConnCollectionType.Package) != 0)
                m_vData.m_packages = null;
            if ((collType & OracleUILConnCollectionType.Schema) != 0)
                m_vData.m_schemas = null;
            if ((collType & OracleUILConnCollectionType.Sequence) != 0)
                m_vData.m_sequences = null;
            if ((collType & OracleUILConnCollectionType.StoredProcedure) != 0)
                m_vData.m_storedProcedures = null;
            if ((collType & OracleUILConnCollectionType.Synonym) != 0)
                m_vData.m_synonyms = null;
            if ((collType & OracleUILConnCollectionType.Table) != 0)
                m_vData.m_tables = null;
            if ((collType & OracleUILConnCollectionType.TableSpace) != 0)
                m_vData.m_tabSpaces = null;
            if ((collType & OracleUILConnCollectionType.View) != 0)
                m_vData.m_views = null;
            if ((collType & OracleUILConnCollectionType.XmlSchema) != 0)
                m_vData.m_xmlSchemas = null;
            if ((collType & OracleUILConnCollectionType.DbNativeType) != 0)
                m_vData.m_dbNativeTypes = null;
            if ((collType & OracleUILConnCollectionType.CLRAssembly) != 0)
                m_vData.m_clrAssemblies = null;
            if ((collType & OracleUILConnCollectionType.ObjectTypeBody) != 0)
                m_vData.m_objectTypeBodies = null;
            if ((collType & OracleUILConnCollectionType.ADDMTask) != 0)
                m_vData.m_addmTasks = null;
            if ((collType & OracleUILConnCollectionType.SQLTuningAdvisorTask) != 0)
                m_vData.m_staTasks = null;
            if ((collType & OracleUILConnCollectionType.AWRSnapshot) != 0)
                m_vData.m_awrSnapshots = null;
            // Either queue flag clears both the queue and the queue table caches, so the two are
            // always emptied together.
            if ((collType & OracleUILConnCollectionType.QueueTable) != 0)
                { m_vData.m_queues = null; m_vData.m_queueTables = null; }
            // Mirrors the QueueTable branch: both caches are cleared whichever of the two flags is
            // set.
            if ((collType & OracleUILConnCollectionType.Queue) != 0)
                { m_vData.m_queues = null; m_vData.m_queueTables = null; }
            if ((collType & OracleUILConnCollectionType.Transformation) != 0)
                m_vData.m_transformations = null;
            if ((collType & OracleUILConnCollectionType.DatabaseLink) != 0)
                m_vData.m_databaseLinks = null;
            if ((collType & OracleUILConnCollectionType.PluggableDB) != 0)
                m_vData.m_pluggableDBs = null;
        }

        /// <summary>
        /// Extra schemas to include, merged by IncludeSchemaNames with the connection's own list.
        /// Assigning a value marks the merged array stale, so it is rebuilt on the next read.
        /// </summary>
        internal string[] MoreIncludeSchemaNames
        {
            get { return m_vData.m_moreIncludeSchemaNames; }
            set
            {
                m_vData.m_moreIncludeSchemaNames = value;
                // Only the flag is reset here; the merged and quoted arrays are rebuilt lazily on
                // the next read.
                m_vData.m_includeSchemaNamesStrArrValid = false;
            }
        }

        internal string[] MoreExcludeSchemaNames
        {
            get { return m_vData.m_moreExcludeSchemaNames; }
            set
            {
                m_vData.m_moreExcludeSchemaNames = value;
                m_vData.m_excludeSchemaNamesStrArrValid = false;
            }
        }

        /// <summary>
        /// Builds the list of schemas to include. On an admin connection it copies the connection's
        /// list on every call and ignores the extra names and the cache flag. Otherwise it merges
        /// the connection's list first and then the extra names, without removing duplicates, but
        /// only when the cached result is stale. For example, a connection list {A, B} plus extras
        /// {C} gives {A, B, C}.
        /// </summary>
        internal string[] IncludeSchemaNames
        {
            get
            {
                // A fresh list is created on every call. When the cache is valid it stays empty,
                // so the previously cached array is returned unchanged.
                ArrayList includeSchemaArrayList = new ArrayList();
                //For UILConn is AdminConn, ignore filter nodes.
                if (m_vData.m_vUILConn.IsAdminConn)
                {
                    // A null list from the connection on an admin connection leaves the result
                    // list empty.
                    if (m_vData.m_vUILConn.IncludeSchemaNames != null)
                    {
                        foreach (string s in m_vData.m_vUILConn.IncludeSchemaNames)
                        {
                            includeSchemaArrayList.Add(s);
                        }
                    }
                }
                else
                {
                    // A rebuild happens only after a setter, the PropsChanged handler or Close has
                    // reset the flag.
                    if (!m_vData.m_includeSchemaNamesStrArrValid)
                    {
                        if (m_vData.m_vUILConn.IncludeSchemaNames == null)
                        {
                            //Only filtered objects are concerned with current connection
                            if (m_vData.m_moreIncludeSchemaNames != null)
                            {
                                // With no connection list, the result is just the extra names; if
                                // those are null too, the list stays empty and the method returns
                                // null.
                                includeSchemaArrayList.AddRange(m_vData.m_moreIncludeSchemaNames);
                            }
                        }
                        else if (m_vData.m_moreIncludeSchemaNames == null)
                        {
                            // Only global/all objects are concerned with current connection
                            includeSchemaArrayList.AddRange(m_vData.m_vUILConn.IncludeSchemaNames);
                        }
                        else
                        {
                            //Only global/all objects are concerned with current connection
                            includeSchemaArrayList.AddRange(m_vData.m_vUILConn.IncludeSchemaNames);
                            //Only filtered objects are concerned with current connection
                            includeSchemaArrayList.AddRange(m_vData.m_moreIncludeSchemaNames);
                        }

                        // The cached array and the quoted copy are reset here so that a rebuild
                        // with an empty result yields null, and QuotedIncludeSchemaNames re-quotes
                        // from the new list.
                        m_vData.m_includeSchemaNamesStrArrValid = true;
                        m_vData.m_includeSchemaNamesStrArr = null;
                        m_vData.m_quotedincludeSchemaNamesStrArr = null;
                    }
                }
                // Only a non-empty result replaces the cached array. Any result, valid or rebuilt,
                // is converted to a string array through the System.String type.
                if (includeSchemaArrayList.Count > 0)
                {
                    m_vData.m_includeSchemaNamesStrArr = (string[])includeSchemaArrayList.ToArray(System.Type.GetType("System.String"));
                }
                return m_vData.m_includeSchemaNamesStrArr;
            }
        }

        /// <summary>
        /// Merges the schemas to exclude and caches the result until the flag is reset. When only
        /// one source exists, that same array object is stored and no copy is made. When both
        /// exist, the extra names come first and the connection's names are appended if not already
        /// present, compared by exact, case-sensitive string match. For example, extras {X, Y} with
        /// connection names {Y, Z} give {X, Y, Z}.
        /// </summary>
        internal string[] ExcludeSchemaNames
        {
            get
            {
                // While the flag is set, the cached array is returned as is; the setter, the
                // PropsChanged handler and Close reset it.
                if (!m_vData.m_excludeSchemaNamesStrArrValid)
                {
                    //Create excluded schema array
                    if (m_vData.m_vUILConn.ExcludeSchemaNames == null && m_vData.m_moreExcludeSchemaNames == null)
                    {
                        m_vData.m_excludeSchemaNamesStrArr = null;
                    }
                    else if (m_vData.m_moreExcludeSchemaNames == null)
                    {
                        m_vData.m_excludeSchemaNamesStrArr = m_vData.m_vUILConn.ExcludeSchemaNames;
                    }
                    else if (m_vData.m_vUILConn.ExcludeSchemaNames == null)
                    {
                        m_vData.m_excludeSchemaNamesStrArr = m_vData.m_moreExcludeSchemaNames;
                    }
                    else
                    {
                        // The capacity is only an initial size; the list grows as the connection's
                        // names are appended.
                        ArrayList excludeSchemaArrayList = new ArrayList(m_vData.m_moreExcludeSchemaNames.Length);
                        for (int appendInx = 0;
                                (appendInx < m_vData.m_moreExcludeSchemaNames.Length);
                                appendInx++)
                        {
                            excludeSchemaArrayList.Insert(appendInx, m_vData.m_moreExcludeSchemaNames[appendInx]);
                        }

                        // IndexOf makes the merge quadratic in the list sizes, which is acceptable
                        // for short schema lists but grows quickly for long ones.
                        foreach (string schemaName in m_vData.m_vUILConn.ExcludeSchemaNames)
                        {
                            // Duplicates are checked only against names already in the list, so a
                            // duplicate within the connection's own array is added only once; a
                            // duplicate within the extras array is kept.
                            if (excludeSchemaArrayList.IndexOf(schemaName) < 0)
                            {
                                excludeSchemaArrayList.Add(schemaName);
                            }
                        }

                        int arrLen = excludeSchemaArrayList.Count;
                        m_vData.m_excludeSchemaNamesStrArr = new string[arrLen];
                        excludeSchemaArrayList.CopyTo(m_vData.m_excludeSchemaNamesStrArr);
                        m_vData.m_quotedexcludeSchemaNamesStrArr = null;
                    }
                    // Set after every branch, including the one that stores null, so an empty
                    // exclude list is also treated as cached.
                    m_vData.m_excludeSchemaNamesStrArrValid = true;
                }
                return m_vData.m_excludeSchemaNamesStrArr;
            }
        }

        /// <summary>
        /// Returns the exclude names wrapped in double quotes and builds that array once. It is
        /// rebuilt only after the quoted cache has been reset to null. When no excludes exist it
        /// returns null, unlike the include variant, which returns an empty array.
        /// </summary>
        private string[] QuotedExcludeSchemaNames
        {
            get
            {
                if (m_vData.m_quotedexcludeSchemaNamesStrArr == null)
                {
                    string[] excludedArr = ExcludeSchemaNames;
                    if (excludedArr != null)
                    {
                        m_vData.m_quotedexcludeSchemaNamesStrArr = new string[excludedArr.Length];

                        for (int i = 0; i < excludedArr.Length; i++)
                        {
                            string name = excludedArr[i];
                            // A name is left alone only when it both starts and ends with a quote.
                            // For example, APP becomes "APP", while "App" is kept as it is.
                            if (!name.StartsWith("\"") || !name.EndsWith("\""))
                                name = "\"" + name + "\"";
                            m_vData.m_quotedexcludeSchemaNamesStrArr[i] = name;
                        } //for i
                    }
                }
                return m_vData.m_quotedexcludeSchemaNamesStrArr;
            }
        }

        /// <summary>
        /// Quoted counterpart of IncludeSchemaNames, built once and cached. The IncludeSchemaNames
        /// rebuild resets it to null, so it follows changes to the include sources.
        /// </summary>
        private string[] QuotedIncludeSchemaNames
        {
            get
            {
                if (m_vData.m_quotedincludeSchemaNamesStrArr == null)
                {
                    string[] includedArr = IncludeSchemaNames;
                    if (includedArr != null)
                    {
                        m_vData.m_quotedincludeSchemaNamesStrArr = new string[includedArr.Length];

                        for (int i = 0; i < includedArr.Length; i++)
                        {
                            string name = includedArr[i];
                            if (!name.StartsWith("\"") || !name.EndsWith("\""))
                                name = "\"" + name + "\"";
                            m_vData.m_quotedincludeSchemaNamesStrArr[i] = name;
                        } //for i
                    }
                    else
                    {
                        // An empty array rather than null is cached here, so callers can loop over
                        // the result without a null check and it is not recomputed while it stays
                        // empty.
                        m_vData.m_quotedincludeSchemaNamesStrArr = new string[] { };
                    }
                }
                return m_vData.m_quotedincludeSchemaNamesStrArr;
            }
        }

        internal CollectionTypeCollection GetCollectionTypes()
        {
            return GetCollectionTypes(false, false);
        }

        /// <summary>
        /// Looks up a collection type by owner and name. For example, owner APP and name T_LIST
        /// build the key "APP"."T_LIST". The names are inserted as given, so a name that already
        /// carries quotes would end up double-quoted.
        /// </summary>
        internal CollectionType GetCollectionType(string name, string ownerSchemaName)
        {
            CollectionTypeCollection collTypes = GetCollectionTypes();
            CollectionType collType = collTypes["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return collType;
        }

        internal FunctionCollection GetFunctions()
        {
            return GetFunctions(true);
        }

        private FunctionCollection GetFunctions(bool bFiltered)
        {
            return GetFunctions(bFiltered, false, false);
        }

        internal FunctionCollection GetFunctions(bool bRefresh, bool bFetchDependencies)
        {
            return GetFunctions(true, bRefresh, bFetchDependencies);
        }

        /// <summary>
        /// The Get… methods that take three flags share one pattern. When bFiltered is true, the
        /// cached collection is reused unless a refresh or a dependency fetch is asked for, in
        /// which case it is fetched again and replaces the cache. When bFiltered is false, the
        /// result comes straight from OmoConn and is not stored, so the cache is neither read nor
        /// replaced. The category filter string is passed in both branches.
        /// </summary>
        internal FunctionCollection GetFunctions(bool bFiltered, bool bRefresh, bool bFetchDependencies)
        {
            string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Functions);
            FunctionCollection functions = null;

            // The overloads without a bFiltered argument all pass true, so only calls that pass
            // false explicitly bypass the cache.
            if (bFiltered)
            {
                if (bRefresh || bFetchDependencies || m_vData.m_functions == null)
                {
                    m_vData.m_functions = m_vData.m_vUILConn.OmoConn.GetFunctions(bRefresh, bFetchDependencies, false, filterstr);
                }
                functions = m_vData.m_functions;
            }
            else
            {
                // This result is returned to the caller but not cached, so a later filtered call
                // can still return an older cached collection.
                functions = m_vData.m_vUILConn.OmoConn.GetFunctions(bRefresh, bFetchDependencies, false, filterstr);
            }
            return functions;
        }

        internal Function GetFunction(string name, string ownerSchemaName)
        {
            FunctionCollection functions = GetFunctions();
            Function function = functions["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return function;
        }

        /// <summary>
        /// Fetched once with the JavaClasses filter and then served from the cache until a
        /// JavaClass flag is cleared. No refresh overload exists, so RefreshCollection followed by
        /// the cache clear is the only way to reload.
        /// </summary>
        internal JavaClassCollection GetJavaClasses()
        {
            if (m_vData.m_javaClasses == null)
            {
                string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.JavaClasses);
                m_vData.m_javaClasses = m_vData.m_vUILConn.OmoConn.GetJavaClasses(false, false, filterstr);
            }
            return m_vData.m_javaClasses;
        }

        internal JavaClass GetJavaClass(string name, string ownerSchemaName)
        {
            JavaClassCollection javaClasses = GetJavaClasses();
            JavaClass javaClass = javaClasses["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return javaClass;
        }

        /// <summary>
        /// Users and roles are never cached in this context: each call goes to OmoConn with the
        /// current Users or Roles filter and passes bRefresh through.
        /// </summary>
        internal UserCollection GetUsers(Boolean bRefresh)
        {
            string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Users);
            return this.UILConn.OmoConn.GetUsers(bRefresh, filterstr);
        }

        internal RoleCollection GetRoles(Boolean bRefresh)
        {
            string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Roles);
            return this.UILConn.OmoConn.GetRoles(bRefresh, filterstr);
        }

        #region "DataTypes getter" ...

        /// <summary>
        /// Caches the native column types once, then hands each caller a new ArrayList copy of the
        /// cache, so adding or removing items in the result does not change the cache. The copy is
        /// shallow, so the items themselves are shared.
        /// </summary>
        internal ArrayList GetColumnDbTypes()
        {
            if (m_vData.m_dbNativeTypes == null)
            {
                m_vData.m_dbNativeTypes = new ArrayList(m_vData.m_vUILConn.OmoConn.GetDbNativeTypes());
            }
            return new ArrayList(m_vData.m_dbNativeTypes);
        }
        #endregion

        internal ObjectTypeCollection GetObjectTypes()
        {
            return GetObjectTypes(false, false);
        }

        internal UserDefinedTypeCollection GetUserDefinedTypes()
        {
            return GetUserDefinedTypes(false, false);
        }

        internal ObjectType GetObjectType(string name, string ownerSchemaName)
        {
            ObjectTypeCollection objTypes = GetObjectTypes();
            ObjectType objType = objTypes["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return objType;
        }

        internal UserDefinedTypeBase GetUserDefinedType(string name, string ownerSchemaName)
        {
            UserDefinedTypeCollection userTypes = GetUserDefinedTypes();
            UserDefinedTypeBase userType = userTypes["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return userType;
        }

        /// <summary>
        /// Finds the object type through the cached collection, initializes it if needed, and
        /// returns its body. If the key lookup yields null, reading IsInitialized throws, so
        /// callers should pass an existing owner and name.
        /// </summary>
        internal ObjectTypeBody GetObjectTypeBody(string name, string ownerSchemaName)
        {
            ObjectType type = GetObjectTypes()["\"" + ownerSchemaName + "\".\"" + name + "\""];

            // Initialization happens at most once per type object, because the check is made
            // against the object's own flag.
            if (!type.IsInitialized)
            {
                type.Initialize();
            }

            return type.Body;
        }

        internal PackageCollection GetPackages()
        {
            return GetPackages(true);
        }

        private PackageCollection GetPackages(bool bFiltered)
        {
            return GetPackages(bFiltered, false, false);
        }

        internal PackageCollection GetPackages(bool bRefresh, bool bFetchDependencies)
        {
            return GetPackages(true, bRefresh, bFetchDependencies);
        }

        /// <summary>
        /// Uses the same filtered and unfiltered pattern as GetFunctions, with the Packages filter
        /// category.
        /// </summary>
        internal PackageCollection GetPackages(bool bFiltered, bool bRefresh, bool bFetchDependencies)
        {
            string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Packages);
            PackageCollection packages = null;

            if (bFiltered)
            {
                if (bRefresh || bFetchDependencies || m_vData.m_packages == null)
                {
                    m_vData.m_packages = m_vData.m_vUILConn.OmoConn.GetPackages(bRefresh, bFetchDependencies, false, filterstr);
                }
                packages = m_vData.m_packages;
            }
            else
            {
                packages = m_vData.m_vUILConn.OmoConn.GetPackages(bRefresh, bFetchDependencies, false, filterstr);
            }
            return packages;
        }

        internal Package GetPackage(string name, string ownerSchemaName)
        {
            PackageCollection packages = GetPackages();
            Package package = packages["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return package;
        }

        /// <summary>
        /// Same steps as GetObjectTypeBody: a lookup in the cached, filtered package collection, a
        /// one-time Initialize, and then the body is returned.
        /// </summary>
        internal PackageBody GetPackageBody(string name, string ownerSchemaName)
        {
            Package package = GetPackages()["\"" + ownerSchemaName + "\".\"" + name + "\""];

            // The package must be initialized before Body is read; a package that is already
            // initialized skips the call.
            if (!package.IsInitialized)
            {
                package.Initialize();
            }

            return package.Body;
        }

        internal StoredProcedureCollection GetStoredProcedures()
        {
            return GetStoredProcedures(true);
        }

        private StoredProcedureCollection GetStoredProcedures(bool bFiltered)
        {
            return GetStoredProcedures(bFiltered, false, false);
        }

        internal StoredProcedureCollection GetStoredProcedures(bool bRefresh, bool bFetchDependency)
        {
            return GetStoredProcedures(true, bRefresh, bFetchDependency);
        }

        internal StoredProcedureCollection GetStoredProcedures(bool bFiltered, bool bRefresh, bool bFetchDependency)
        {
            string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Procedures);
            StoredProcedureCollection storedProcs = null;

            if (bFiltered)
            {
                if (bRefresh || bFetchDependency || m_vData.m_storedProcedures == null)
                {
                    m_vData.m_storedProcedures = m_vData.m_vUILConn.OmoConn.GetStoredProcedures(bRefresh, bFetchDependency, false, filterstr);
                }
                storedProcs = m_vData.m_storedProcedures;
            }
            else
            {
                storedProcs = m_vData.m_vUILConn.OmoConn.GetStoredProcedures(bRefresh, bFetchDependency, false, filterstr);
            }
            return storedProcs;
        }

        internal StoredProcedure GetStoredProcedure(string name, string ownerSchemaName)
        {
            StoredProcedureCollection storedProcs = GetStoredProcedures();
            StoredProcedure storedProc = storedProcs["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return storedProc;
        }

        internal TableCollection GetTables()
        {
            return GetTables(true);
        }

        internal TableCollection GetTables(bool bRefresh, bool bFetchDependencies)
        {
            return GetTables(true, bRefresh, bFetchDependencies);
        }

        private TableCollection GetTables(bool bFiltered)
        {
            return GetTables(bFiltered, false, false);
        }

        /// <summary>
        /// Private, so outside callers reach it only through the overloads that fix bFiltered to
        /// true, or through GetTable with an explicit bFiltered value.
        /// </summary>
        private TableCollection GetTables(bool bFiltered, bool bRefresh, bool bFetchDependencies)
        {
            string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Tables);
            TableCollection tables = null;

            if (bFiltered)
            {
                if (bRefresh || bFetchDependencies || m_vData.m_tables == null)
                {
                    m_vData.m_tables = m_vData.m_vUILConn.OmoConn.GetTables(bRefresh, bFetchDependencies, filterstr);
                }
                tables = m_vData.m_tables;
            }
            else
            {
                tables = m_vData.m_vUILConn.OmoConn.GetTables(bRefresh, bFetchDependencies, filterstr);
            }
            return tables;
        }


        /// <summary>
        /// Fills the filtered table cache without a refresh if it is empty, then looks the table
        /// up. If the cache already exists it is used as is, so the name means that the lookup does
        /// not refresh, not that it forces one.
        /// </summary>
        internal TableBase GetTableonRefresh(string name, string ownerSchemaName)
        {
            if (m_vData.m_tables == null)
            {
                string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Tables);
                m_vData.m_tables = m_vData.m_vUILConn.OmoConn.GetTables(false, false, filterstr);
            }

            TableCollection tables = m_vData.m_tables;
            TableBase table = tables["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return table;
        }

        internal TableBase GetTable(string name, string ownerSchemaName)
        {
            return GetTable(name, ownerSchemaName, true);
        }

        /// <summary>
        /// Passing false for bFiltered fetches a fresh, uncached collection for this single lookup.
        /// </summary>
        internal TableBase GetTable(string name, string ownerSchemaName, bool bFiltered)
        {
            TableCollection tables = GetTables(bFiltered);
            TableBase table = tables["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return table;
        }

        internal SequenceCollection GetSequences()
        {
            return GetSequences(true);
        }

        internal SequenceCollection GetSequences(bool bFiltered)
        {
            return GetSequences(bFiltered, false, false);
        }

        internal SequenceCollection GetSequences(bool bRefresh, bool bFetchDependencies)
        {
            return GetSequences(true, bRefresh, bFetchDependencies);
        }

        /// <summary>
        /// Uses the same filtered and unfiltered pattern as the other three-flag getters, with the
        /// Sequences filter category; unlike functions, the OmoConn call takes no third boolean.
        /// </summary>
        internal SequenceCollection GetSequences(bool bFiltered, bool bRefresh, bool bFetchDependencies)
        {
            string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Sequences);
            SequenceCollection sequences = null;

            if (bFiltered)
            {
                if (bRefresh || bFetchDependencies || m_vData.m_sequences == null)
                {
                    m_vData.m_sequences = m_vData.m_vUILConn.OmoConn.GetSequences(bRefresh, bFetchDependencies, filterstr);
                }
                sequences = m_vData.m_sequences;
            }
            else
            {
                sequences = m_vData.m_vUILConn.OmoConn.GetSequences(bRefresh, bFetchDependencies, filterstr);
            }
            return sequences;
        }

        internal Sequence GetSequence(string name, string ownerSchemaName)
        {
            SequenceCollection sequences = GetSequences();
            Sequence sequence = sequences["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return sequence;
        }

        internal SynonymCollection GetSynonyms()
        {
            return GetSynonyms(true);
        }

        internal SynonymCollection GetSynonyms(bool bFiltered)
        {
            return GetSynonyms(bFiltered, false, false);
        }

        internal SynonymCollection GetSynonyms(bool bRefresh, bool bFetchDependencies)
        {
            return GetSynonyms(true, bRefresh, bFetchDependencies);
        }

        internal SynonymCollection GetSynonyms(bool bFiltered, bool bRefresh, bool bFetchDependencies)
        {
            string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Synonyms);
            SynonymCollection synonyms = null;

            if (bFiltered)
            {
                if (bRefresh || bFetchDependencies || m_vData.m_synonyms == null)
                {
                    m_vData.m_synonyms = m_vData.m_vUILConn.OmoConn.GetSynonyms(bRefresh, bFetchDependencies, filterstr);
                }
                synonyms = m_vData.m_synonyms;
            }
            else
            {
                synonyms = m_vData.m_vUILConn.OmoConn.GetSynonyms(bRefresh, bFetchDependencies, filterstr);
            }
            return synonyms;
        }

        internal Synonym GetSynonym(string name, string ownerSchemaName)
        {
            SynonymCollection synonyms = GetSynonyms();
            Synonym synonym = synonyms["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return synonym;
        }

        internal ViewCollection GetViews()
        {
            return GetViews(true);
        }

        internal ViewCollection GetViews(bool bRefresh, bool bFetchDependencies)
        {
            return GetViews(true, bRefresh, bFetchDependencies);
        }

        internal ViewCollection GetViews(bool bFiltered)
        {
            return GetViews(bFiltered, false, false);
        }

        /// <summary>
        /// Uses the same filtered and unfiltered pattern with the Views filter category. GetView
        /// and GetViewonRefresh both read from the cache it fills.
        /// </summary>
        internal ViewCollection GetViews(bool bFiltered, bool bRefresh, bool bFetchDependencies)
        {
            string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Views);
            ViewCollection views = null;

            if (bFiltered)
            {
                if (bRefresh || bFetchDependencies || m_vData.m_views == null)
                {
                    m_vData.m_views = m_vData.m_vUILConn.OmoConn.GetViews(bRefresh, bFetchDependencies, filterstr);
                }
                views = m_vData.m_views;
            }
            else
            {
                views = m_vData.m_vUILConn.OmoConn.GetViews(bRefresh, bFetchDependencies, filterstr);
            }
            return views;
        }

        /// <summary>
        /// Counterpart of GetTableonRefresh: it fills the filtered view cache without a refresh if
        /// it is empty, then indexes it with the quoted owner and name.
        /// </summary>
        internal ViewBase GetViewonRefresh(string name, string ownerSchemaName)
        {
            if (m_vData.m_views == null)
            {
                string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Views);
                m_vData.m_views = m_vData.m_vUILConn.OmoConn.GetViews(false, false, filterstr);
            }
            ViewCollection views = m_vData.m_views;
            ViewBase view = views["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return view;
        }

        internal ViewBase GetView(string name, string ownerSchemaName)
        {
            return GetView(name, ownerSchemaName, true);
        }

        internal ViewBase GetView(string name, string ownerSchemaName, bool bFiltered)
        {
            ViewCollection views = GetViews(bFiltered);
            ViewBase view = views["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return view;
        }

        internal XMLSchemaCollection GetXMLSchemas()
        {
            return GetXMLSchemas(true);
        }

        /// <summary>
        /// Only bFiltered is exposed. Both branches call OmoConn with refresh and dependency fetch
        /// set to false, so cached XML schemas are replaced only after the XmlSchema flag has been
        /// cleared.
        /// </summary>
        internal XMLSchemaCollection GetXMLSchemas(bool bFiltered)
        {
            string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.XMLSchemas);
            XMLSchemaCollection xmlschemas = null;

            if (bFiltered)
            {
                if (m_vData.m_xmlSchemas == null)
                {
                    m_vData.m_xmlSchemas = m_vData.m_vUILConn.OmoConn.GetXMLSchemas(false /*bRefresh*/, false /*bFetchDependencies*/, filterstr);
                }
                xmlschemas = m_vData.m_xmlSchemas;
            }
            else
            {
                xmlschemas = m_vData.m_vUILConn.OmoConn.GetXMLSchemas(false /*bRefresh*/, false /*bFetchDependencies*/, filterstr);
            }
            return xmlschemas;
        }

        internal XMLSchema GetXMLSchema(string name, string ownerSchemaName)
        {
            XMLSchemaCollection xmlschemas = GetXMLSchemas();
            XMLSchema xmlschema = xmlschemas["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return xmlschema;
        }

        /// <summary>
        /// The tablespaces are fetched with refresh set to true, but only when the cache is empty,
        /// and without a category filter; after that the cached collection is returned until the
        /// TableSpace flag is cleared.
        /// </summary>
        internal TableSpaceCollection GetTablespaces()
        {
            if (m_vData.m_tabSpaces == null)
            {
                m_vData.m_tabSpaces = m_vData.m_vUILConn.OmoConn.GetTableSpaces(true /*bRefresh*/);
            }
            return m_vData.m_tabSpaces;
        }

        /// <summary>
        /// Builds and caches the sorted list of schema names to show. If include names exist, they
        /// are converted and sorted. Otherwise all user names are fetched and sorted, and each
        /// excluded name is removed in both its bare and quoted forms. The cache is reset only
        /// through the Schema flag of ThrowAwayCachedCollections.
        /// </summary>
        internal string[] GetSchemas()
        {
            // The connection is opened only when the list has to be built; a cached list is
            // returned without touching the connection.
            if (m_vData.m_schemas == null)
            {
                m_vData.m_vUILConn.Open();

                ArrayList schemasToTry = null;
                String[] includedArr;
                // An admin connection uses the connection's own include list directly, skipping
                // the merge with the extra names that IncludeSchemaNames performs on other
                // connections.
                if (m_vData.m_vUILConn.IsAdminConn)
                {
                    includedArr = m_vData.m_vUILConn.IncludeSchemaNames;
                }
                else
                {
                    includedArr = IncludeSchemaNames;
                }

                String[] outConvertedArr = null;
                // A null or empty include array both fall through to listing all users, so an
                // empty include filter means no include filter.
                if (includedArr != null && includedArr.Length > 0)
                {
                    // The converted names, not the raw include names, become the result; the
                    // trailing true argument is passed through to the helper unchanged.
                    OracleUILHelper.ConvertSchemaNames(includedArr, out outConvertedArr, true);
                    schemasToTry = new ArrayList(outConvertedArr);
                    schemasToTry.Sort();
                }
                else
                {
                    //It is filter case if it is not assigned
                    schemasToTry = new ArrayList(m_vData.m_vUILConn.OmoConn.GetUserNames(true));

                    // Sorting is required here, because the loop below finds each excluded name
                    // with BinarySearch, which only works on a sorted list; removing an item keeps
                    // the order intact.
                    schemasToTry.Sort();
                    // The merged exclude list is used only in the branch without includes; when
                    // include names exist, excludes are not applied at all.
                    string[] excludedArr = ExcludeSchemaNames;
                    int strLen = (excludedArr != null) ? excludedArr.Length : 0;
                    for (int i = 0; i < strLen; i++)
                    {
                        string schemaName = excludedArr[i];
                        // Strips one pair of surrounding quotes so that the bare name can be
                        // searched. For example, "SYS" with quotes becomes SYS, and the next
                        // search below looks for "SYS" with the quotes added back.
                        if (schemaName.StartsWith("\"")
                            && schemaName.EndsWith("\"") &&
                            schemaName.Length >= 2)
                        {
                            schemaName = schemaName.Substring(1, schemaName.Length - 2);
                        }
                        // BinarySearch returns a negative value when the name is absent, so only
                        // exact, case-sensitive matches are removed.
                        int index = schemasToTry.BinarySearch(schemaName);
                        if (index >= 0)
                        {
                            schemasToTry.RemoveAt(index);
                        }
                        // User names may be stored in quoted form, so the quoted variant is
                        // searched and removed as well; a schema present in both forms is removed
                        // in both.
                        index = schemasToTry.BinarySearch(String.Format("\"{0}\"", schemaName));
                        if (index >= 0)
                        {
                            schemasToTry.RemoveAt(index);
                        }
                    }
                }

                // If the "PUBLIC" schema is displayable, go ahead and add it now
                // since it never gets returned by OmoConn.GetUserNames().
                if (m_vData.m_vUILConn.IsDisplayPublicSynonym)
                    schemasToTry.Add("\"PUBLIC\"");

                // PUBLIC is appended after sorting, so when it is shown it is always last and not
                // in sorted position.
                m_vData.m_schemas = (string[])schemasToTry.ToArray(
                    System.Type.GetType("System.String"));
            }
            return m_vData.m_schemas;
        }

        /// <summary>
        /// Returns GetSchemas without PUBLIC in any of its forms. With PreserveCase only the exact
        /// bare or quoted uppercase spellings are dropped; otherwise a bare name is compared after
        /// ToUpper, so public or Public is also dropped. The result is a new array, so the cached
        /// list is not changed.
        /// </summary>
        internal string[] GetSchemasForDisplay()
        {
            string[] schemas = GetSchemas();
            System.Collections.ArrayList al = new System.Collections.ArrayList();

            for (int iIndex = 0; iIndex < schemas.Length; iIndex++)
            {
                // PreserveCase is read once for every element; it decides whether a lowercase
                // public counts as the PUBLIC schema.
                if (m_vData.m_vUILConn.OmoConn.PreserveCase)
                {
                    if (schemas[iIndex] != "PUBLIC" && schemas[iIndex] != "\"PUBLIC\"")
                    {
                        al.Add(schemas[iIndex]);
                    }
                }
                else
                {
                    // The quoted form is compared exactly in both branches, so a quoted "public"
                    // in lowercase stays in the list.
                    if (schemas[iIndex].ToUpper() != "PUBLIC" && schemas[iIndex] != "\"PUBLIC\"")
                    {
                        al.Add(schemas[iIndex]);
                    }
                }
            }

            return (string[])al.ToArray(System.Type.GetType("System.String"));
        }

        #region "CLR"
        /// <summary>
        /// Gets the assembly.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="ownerSchemaName">Name of the schema.</param>
        /// <returns></returns>
        internal Assembly GetAssembly(string name, string ownerSchemaName)
        {
            // Looks the assembly up in the cached, filtered assembly collection, using the same
            // quoted owner.name key as the other lookups.
            AssemblyCollection assemblys = GetAssemblies();
            Assembly assembly = assemblys["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return assembly;
        }

        /// <summary>
        /// Gets the assemblies.
        /// </summary>
        /// <returns></returns>
        public AssemblyCollection GetAssemblies()
        {
            // Fetched once with the Assemblies filter; the cache is cleared through the
            // CLRAssembly flag.
            if (m_vData.m_clrAssemblies == null)
            {
                string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Assemblies);
                m_vData.m_clrAssemblies = m_vData.m_vUILConn.OmoConn.GetAssemblies(false, false, filterstr);
            }
            return m_vData.m_clrAssemblies;
        }

        #endregion

        /// <summary>
        /// Fetched once with the ADDMTasks filter and cached; GetADDMTask indexes this cached
        /// collection.
        /// </summary>
        internal ADDMTaskCollection GetADDMTasks()
        {
            if (m_vData.m_addmTasks == null)
            {
                string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.ADDMTasks);
                m_vData.m_addmTasks = m_vData.m_vUILConn.OmoConn.GetADDMTasks(false, false, filterstr);
            }
            return m_vData.m_addmTasks;
        }

        internal ADDMTask GetADDMTask(string name, string ownerSchemaName)
        {
            ADDMTaskCollection addmTasks = GetADDMTasks();
            ADDMTask addmTask = addmTasks["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return addmTask;
        }

        /// <summary>
        /// The tasks are cached without a category filter. When this context has an active schema,
        /// each call wraps the cache in a new view limited to objects owned by that schema, so
        /// clones for different schemas can share one cache and still see different tasks.
        /// </summary>
        internal SQLTuningAdvisorTaskCollection GetSQLTuningAdvisorTasks()
        {
            if (m_vData.m_staTasks == null)
            {
                m_vData.m_staTasks = m_vData.m_vUILConn.OmoConn.GetSQLTuningAdvisorTasks(false, false);
            }
            
            // Unlike OwnerSchemaName, this check does not require an admin connection; any context
            // created with an owner name, or cloned for a schema, filters here.
            if (null != m_vActiveSchema)
            {
                return m_vData.m_staTasks.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
            }
            else
            {
                return m_vData.m_staTasks;
            }
        }

        internal SQLTuningAdvisorTask GetSQLTuningAdvisorTask(string name, string ownerSchemaName)
        {
            SQLTuningAdvisorTaskCollection addmTasks = GetSQLTuningAdvisorTasks();
            SQLTuningAdvisorTask addmTask = addmTasks["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return addmTask;
        }

        /// <summary>
        /// The snapshots come from the Connection that owns the cached Schema rather than from
        /// OmoConn. Reading OmoSchema here may open the connection and clear all caches before the
        /// snapshots are fetched and stored.
        /// </summary>
        internal AWRSnapshotCollection GetAWRSnapshots()
        {
            if (m_vData.m_awrSnapshots == null)
            {
                // The as cast yields null if the parent is not a Connection, in which case the
                // call on the next lines throws.
                Connection conn = OmoSchema.Parent as Connection;
                string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.AWRSnapshots);
                m_vData.m_awrSnapshots = conn.GetAWRSnapshots(false, filterstr);
            }
            return m_vData.m_awrSnapshots;
        }

        /// <summary>
        /// Snapshots are keyed by a quoted name only, with no owner part; GetPluggableDB uses the
        /// same form of key.
        /// </summary>
        internal AWRSnapshot GetAWRSnapshot(string name)
        {
            AWRSnapshotCollection snapshots = GetAWRSnapshots();
            AWRSnapshot snapshot = snapshots["\"" + name + "\""];
            return snapshot;
        }

        internal QueueTableCollection GetQueueTables()
        {
            return GetQueueTables(false, false);
        }

        /// <summary>
        /// Refetches when the cache is empty or when a refresh or dependency fetch is asked for;
        /// the fetched collection always replaces the cache. Clearing either queue flag also
        /// empties this cache.
        /// </summary>
        public QueueTableCollection GetQueueTables(bool bRefresh, bool bFetchDependencies)
        {
            // Checking the flags together with the empty cache means that asking for dependencies
            // replaces a cache fetched without them.
            if (m_vData.m_queueTables == null || bRefresh || bFetchDependencies)
            {
                string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.QueueTables);
                m_vData.m_queueTables = m_vData.m_vUILConn.OmoConn.GetQueueTables(bRefresh, bFetchDependencies, filterstr);
            }
            return m_vData.m_queueTables;
        }

        internal QueueTable GetQueueTable(string name, string ownerSchemaName)
        {
            QueueTableCollection qTables = GetQueueTables();
            QueueTable qTable = qTables["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return qTable;
        }

        /// <summary>
        /// Cached without a category filter and cleared through the DatabaseLink flag.
        /// </summary>
        public DatabaseLinkCollection GetDatabaseLinks()
        {
            if (m_vData.m_databaseLinks == null)
            {
                m_vData.m_databaseLinks = m_vData.m_vUILConn.OmoConn.GetDatabaseLinks(false, false);
            }
            return m_vData.m_databaseLinks;
        }

        internal QueueCollection GetQueues()
        {
            return GetQueues(false, false);
        }

        /// <summary>
        /// Same refetch rule as GetQueueTables, with the Queues filter category; the result always
        /// replaces the cache.
        /// </summary>
        internal QueueCollection GetQueues(bool bRefresh, bool bFetchDependencies)
        {
            if (bRefresh || bFetchDependencies || m_vData.m_queues == null)
            {
                string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Queues);
                m_vData.m_queues = m_vData.m_vUILConn.OmoConn.GetQueues(bRefresh, bFetchDependencies, filterstr);
            }
            return m_vData.m_queues;
        }

        internal Oracle.Management.Omo.Queue GetQueue(string name, string ownerSchemaName)
        {
            QueueCollection queues = GetQueues();
            Oracle.Management.Omo.Queue queue = queues["\"" + ownerSchemaName + "\".\"" + name + "\""];
            return queue;
        }

        /// <summary>
        /// Returns true when a user-defined type with that owner and name exists in the cached,
        /// filtered collection. The owner must not be null, because its Length is read.
        /// </summary>
        public Boolean CheckForUserDefinedType(String owner, String name)
        {
            // An empty owner falls back to the owner name stored at construction, not to the
            // active schema, so clones for another schema still check the original owner.
            if (owner.Length == 0)
                owner = m_vData.m_vOwnerSchemaName;
            if (GetUserDefinedType(name, owner) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Looks up the category filter that the user set on the matching data explorer connection.
        /// It returns the filter string only when the connection, its connection support service
        /// and the category filter are all found and the filter is enabled; in every other case it
        /// returns null, meaning no filter.
        /// </summary>
        internal string GetCollectionNodeFilter(OracleFilterCategoryType categoryType)
        {
            string filterString = null;
            // The explorer connection is found by this connection's name, so two explorer entries
            // that resolve to the same name map to the same filter source.
            string connectionID = OracleProviderInterfaceUtilities.GetExplorerConnectionIdFromConnectionName(m_vData.m_vUILConn.Name);

            if (!string.IsNullOrWhiteSpace(connectionID))
            {
                Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnection explorerConnection =
                    OracleProviderUtilities.FindExplorerConnection(connectionID);

                if (explorerConnection != null)
                {
                    // The service is cast with as, so a connection support object of another type
                    // leaves the result null and no filter is applied.
                    OracleProviderConnectionSupport vdmConnectionSupport = ((System.IServiceProvider)explorerConnection.Connection).GetService(
                        typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                    if (vdmConnectionSupport != null)
                    {
                        // The filter is indexed directly by category; what happens for a category
                        // with no entry depends on the dictionary type and is not handled here.
                        OracleCategoryFilter filter = vdmConnectionSupport.ConnectionPersistentData.CategoryFiltersDictionary[categoryType];

                        // A disabled filter is treated like a missing one, so its stored string is
                        // ignored without being cleared.
                        if ((null != filter) && !filter.Disabled)
                        {
                            filterString = filter.FilterString;
                        }
                    }
                }
            }
            return filterString;
        }

        /// <summary>
        /// Like GetAWRSnapshots, this fetches from the parent Connection of the cached Schema,
        /// after computing the PluggableDBs filter; reading OmoSchema can load the schema and clear
        /// caches first.
        /// </summary>
        internal PluggableDBCollection GetPluggableDBs()
        {
            if (m_vData.m_pluggableDBs == null)
            {
                string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.PluggableDBs);
                // A null result from the as cast makes the following call throw.
                Connection conn = OmoSchema.Parent as Connection;
                m_vData.m_pluggableDBs = conn.GetPluggableDBs(false, filterstr);
            }
            return m_vData.m_pluggableDBs;
        }

        /// <summary>
        /// Pluggable databases are keyed by a quoted name only, since they have no owner.
        /// </summary>
        internal PluggableDB GetPluggableDB(string name)
        {
            PluggableDBCollection pdbs = GetPluggableDBs();
            PluggableDB pdb = pdbs["\"" + name + "\""];
            return pdb;
        }

        /// <summary>
        /// All refreshes the whole schema. Any other mask asks OmoConn to refresh each flagged
        /// collection type, with refresh set to true and the current filter, and discards the
        /// returned collections. The final ThrowAwayCachedCollections then drops the matching local
        /// caches, so the next getter call reloads from the refreshed data.
        /// </summary>
        internal void RefreshCollection(OracleUILConnCollectionType collType)
        {
            // Equality with All, not a bit test, so a mask combining several flags takes the
            // per-type branch.
            if (collType == OracleUILConnCollectionType.All)
            {
                OmoSchema.Refresh();
            }
            else
            {
                // Flags that have no branch below, such as UserDefinedType, Schema, TableSpace,
                // DbNativeType, AWRSnapshot, PluggableDB, ObjectTypeBody and ObjectNamesListHash,
                // are not refreshed; their local caches are only cleared by the final step.
                string filterstr;

                // The collection types and the object types both use the UDTs filter category, so
                // one category filter governs both refreshes.
                if ((collType & OracleUILConnCollectionType.CollectionType) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.UDTs);
                    m_vData.m_vUILConn.OmoConn.GetCollectionTypes(true, false, true, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.Function) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Functions);
                    m_vData.m_vUILConn.OmoConn.GetFunctions(true, false, true, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.JavaClass) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.JavaClasses);
                    m_vData.m_vUILConn.OmoConn.GetJavaClasses(true, false, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.ObjectType) != 0)
                {
                    // The object types are refreshed with the UDTs filter, matching the filter
                    // that GetObjectTypes uses when it fills its cache.
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.UDTs);
                    m_vData.m_vUILConn.OmoConn.GetObjectTypes(true, false, true, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.Package) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Packages);
                    m_vData.m_vUILConn.OmoConn.GetPackages(true, false, true, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.Sequence) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Sequences);
                    m_vData.m_vUILConn.OmoConn.GetSequences(true, false, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.StoredProcedure) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Procedures);
                    m_vData.m_vUILConn.OmoConn.GetStoredProcedures(true, false, true, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.Synonym) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Synonyms);
                    m_vData.m_vUILConn.OmoConn.GetSynonyms(true, false, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.Table) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Tables);
                    m_vData.m_vUILConn.OmoConn.GetTables(true, false, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.View) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Views);
                    m_vData.m_vUILConn.OmoConn.GetViews(true, false, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.XmlSchema) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.XMLSchemas);
                    m_vData.m_vUILConn.OmoConn.GetXMLSchemas(true, false, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.CLRAssembly) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Assemblies);
                    m_vData.m_vUILConn.OmoConn.GetAssemblies(true, false, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.ADDMTask) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.ADDMTasks);
                    m_vData.m_vUILConn.OmoConn.GetADDMTasks(true, false, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.SQLTuningAdvisorTask) != 0)
                {
                    m_vData.m_vUILConn.OmoConn.GetSQLTuningAdvisorTasks(true, false);
                }
                if ((collType & OracleUILConnCollectionType.Queue) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.Queues);
                    m_vData.m_vUILConn.OmoConn.GetQueues(true, false, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.QueueTable) != 0)
                {
                    filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.QueueTables);
                    m_vData.m_vUILConn.OmoConn.GetQueueTables(true, false, filterstr);
                }
                if ((collType & OracleUILConnCollectionType.Transformation) != 0)
                {
                    m_vData.m_vUILConn.OmoConn.GetTransformations(true, false);
                }
                if ((collType & OracleUILConnCollectionType.DatabaseLink) != 0)
                {
                    m_vData.m_vUILConn.OmoConn.GetDatabaseLinks(true, false);
                }
            }

            // The local caches are cleared after the refresh calls, so a getter that runs
            // afterwards fetches the refreshed data; for All this clears every cache covered by
            // that mask.
            ThrowAwayCachedCollections(collType);
        }

        /// <summary>
        /// Marks the merged include list stale so that the next read of IncludeSchemaNames rebuilds
        /// it; the extra names and the cached arrays stay in place.
        /// </summary>
        private void OnUILConnIncludeSchemasChanged(object source, OracleUILConnEventArgs args)
        {
            m_vData.m_includeSchemaNamesStrArrValid = false;
        }

        /// <summary>
        /// Any property change on the connection drops the cached Schema, marks both filter lists
        /// stale and clears the caches, so the next access reloads everything. Because the data is
        /// shared, this affects every context cloned from this one.
        /// </summary>
        private void OnUILConnPropsChanged(object source, OracleUILConnPropsChangedEventArgs args)
        {
            m_vData.m_schema = null;
            m_vData.m_excludeSchemaNamesStrArrValid = false;
            m_vData.m_includeSchemaNamesStrArrValid = false;
            ThrowAwayCachedCollections(OracleUILConnCollectionType.All);
        }

        /// <summary>
        /// Drops all cached state; with bCloseUILConn it also closes the shared connection, passing
        /// bClearPassword on. Since the data is shared, closing one context empties the caches of
        /// all contexts cloned from it and can close the connection they all use.
        /// </summary>
        public void Close(Boolean bCloseUILConn, Boolean bClearPassword)
        {
            ThrowAwayAllCachedCollections();
            m_vData.m_includeSchemaNamesStrArrValid = false;
            m_vData.m_excludeSchemaNamesStrArrValid = false;
            // The Schema is discarded so that the next OmoSchema read reopens the connection and
            // reloads it.
            if (m_vData.m_schema != null)
            {
                m_vData.m_schema = null;
            }
            // Without this flag, only the cached state is dropped and the connection stays open
            // for other users.
            if (bCloseUILConn)
            {
                m_vData.m_vUILConn.Close(bClearPassword, false);
            }
        }

        /// <summary>
        /// Refetches when the cache is empty or a refresh or dependency fetch is asked for, using
        /// the UDTs filter, and always stores the result. GetObjectTypes and GetUserDefinedTypes
        /// below follow the same rule with their own caches.
        /// </summary>
        private CollectionTypeCollection GetCollectionTypes(bool refresh, bool fetchDependency)
        {
            if (m_vData.m_collectionTypes == null || refresh || fetchDependency)
            {
                string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.UDTs);
                m_vData.m_collectionTypes = m_vData.m_vUILConn.OmoConn.GetCollectionTypes(refresh, fetchDependency, false, filterstr);
            }
            return m_vData.m_collectionTypes;
        }

        private ObjectTypeCollection GetObjectTypes(bool refresh, bool fetchDependency)
        {
            if (m_vData.m_objectTypes == null || refresh || fetchDependency)
            {
                string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.UDTs);
                m_vData.m_objectTypes = m_vData.m_vUILConn.OmoConn.GetObjectTypes(refresh, fetchDependency, false, filterstr);

            }
            return m_vData.m_objectTypes;
        }

        private UserDefinedTypeCollection GetUserDefinedTypes(bool refresh, bool fetchDependency)
        {
            if (m_vData.m_userDefinedTypes == null || refresh || fetchDependency)
            {
                string filterstr = GetCollectionNodeFilter(OracleFilterCategoryType.UDTs);
                m_vData.m_userDefinedTypes = m_vData.m_vUILConn.OmoConn.GetUserDefinedTypes(refresh, fetchDependency, false, filterstr);
            }
            return m_vData.m_userDefinedTypes;
        }

        /// <summary>
        /// State shared by a context and every clone made from it. It holds one connection, its
        /// schema filter arrays and one cache field per collection type. A null cache field means
        /// not loaded yet, and the matching getter fetches on its next call.
        /// </summary>
        private class OracleUILConnCtxData
        {
            /// <summary>
            /// The connection used for every fetch; the PropsChanged subscription made in the
            /// constructor is on this object.
            /// </summary>
            internal OracleUILConn m_vUILConn;
            /// <summary>
            /// Owner schema fixed at construction: the given non-empty name or the connection's
            /// default schema. OwnerSchemaName and CheckForUserDefinedType fall back to it.
            /// </summary>
            internal string m_vOwnerSchemaName;
            /// <summary>
            /// The owner Schema loaded by OmoSchema; null means that it is loaded again on the next
            /// access.
            /// </summary>
            internal Schema m_schema;
            internal string[] m_moreIncludeSchemaNames;
            internal string[] m_includeSchemaNamesStrArr;
            internal string[] m_quotedincludeSchemaNamesStrArr;
            /// <summary>
            /// When false, IncludeSchemaNames rebuilds the merged array on its next non-admin read.
            /// </summary>
            internal Boolean m_includeSchemaNamesStrArrValid;
            internal string[] m_moreExcludeSchemaNames;
            internal string[] m_excludeSchemaNamesStrArr;
            internal string[] m_quotedexcludeSchemaNamesStrArr;
            /// <summary>
            /// When false, ExcludeSchemaNames rebuilds the merged array on its next read.
            /// </summary>
            internal Boolean m_excludeSchemaNamesStrArrValid;
            internal CollectionTypeCollection m_collectionTypes;
            internal FunctionCollection m_functions;
            internal JavaClassCollection m_javaClasses;
            internal ObjectTypeCollection m_objectTypes;
            internal UserDefinedTypeCollection m_userDefinedTypes;
            internal PackageCollection m_packages;
            internal StoredProcedureCollection m_storedProcedures;
            internal TableCollection m_tables;
            internal SequenceCollection m_sequences;
            internal SynonymCollection m_synonyms;
            internal ViewCollection m_views;
            internal XMLSchemaCollection m_xmlSchemas;
            internal TableSpaceCollection m_tabSpaces;
            /// <summary>
            /// Sorted schema names from GetSchemas, with PUBLIC possibly appended last; cleared
            /// through the Schema flag.
            /// </summary>
            internal string[] m_schemas;
            internal ArrayList m_dbNativeTypes;
            internal AssemblyCollection m_clrAssemblies;
            internal ObjectTypeBodyCollection m_objectTypeBodies;
            internal ADDMTaskCollection m_addmTasks;
            internal SQLTuningAdvisorTaskCollection m_staTasks;
            internal AWRSnapshotCollection m_awrSnapshots;
            internal QueueCollection m_queues;
            internal QueueTableCollection m_queueTables;
            internal TransformationCollection m_transformations;
            internal DatabaseLinkCollection m_databaseLinks;
            internal PluggableDBCollection m_pluggableDBs;
        }
    }
}
