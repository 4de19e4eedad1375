/*
 * Wraps one Oracle UI connection with caches of Omo object collections and derived lists of schema
 * names. All cached state lives in one private data object. Contexts made by
 * CreateUILConnCtxForSchema share that object, so they share its caches, while each context keeps
 * its own active schema. When an active schema is set, each getter narrows its result to an
 * owner-filtered view. Collections are fetched lazily from the connection's OmoConn. They are
 * refetched when a refresh or dependency fetch is asked for, and they are dropped by
 * ThrowAwayCachedCollections, RefreshCollection, Close or the connection's PropsChanged event.
 * Single objects are found by indexing a collection with a quoted key of the form "OWNER"."NAME".
 */
using System;
using System.Collections;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools {
	/// <summary>
	/// A context that caches per-connection metadata; clones made from it share its cache object
	/// but not its active schema.
	/// </summary>
	public sealed class OracleUILConnCtx {
		/// <summary>
		/// Shared by reference with every clone made through the private constructor, so clearing a
		/// cache here clears it for all of them.
		/// </summary>
		private OracleUILConnCtxData m_vData;
		/// <summary>
		/// Null means results are not narrowed by owner; it is set only from a non-empty
		/// constructor argument or by CreateUILConnCtxForSchema.
		/// </summary>
		private string m_vActiveSchema = null;

		internal OracleUILConn UILConn {
			get { return m_vData.m_vUILConn; }
		}

		/// <summary>
		/// The active schema overrides the stored owner only on admin connections; on other
		/// connections a clone made for another schema still reports the owner of the context it
		/// came from.
		/// </summary>
		internal string OwnerSchemaName {
			get {
				if(m_vData.m_vUILConn.IsAdminConn && m_vActiveSchema != null)
					return m_vActiveSchema;
				else
					return m_vData.m_vOwnerSchemaName;
			}
		}

		/// <summary>
		/// Passing null makes the owner fall back to the connection's DefaultSchemaName.
		/// </summary>
		public OracleUILConnCtx(OracleUILConn uilConn) : this(uilConn, null) {}

		public OracleUILConnCtx(OracleUILConn uilConn, string ownerSchemaName) {
			m_vData = new OracleUILConnCtxData();
			m_vData.m_vUILConn = uilConn;

			// An empty string is treated like null, so "" also falls back to the default schema
			// and leaves no active schema.
			if(ownerSchemaName != null && ownerSchemaName.Length > 0) {
				m_vActiveSchema = ownerSchemaName;
				m_vData.m_vOwnerSchemaName = ownerSchemaName;
			}
			else
				m_vData.m_vOwnerSchemaName = m_vData.m_vUILConn.DefaultSchemaName;
			// Only these public constructors subscribe; clones reach the same cleared state
			// through the shared data object.
			m_vData.m_vUILConn.PropsChanged += new OracleUILConnPropsChangedEventHandler(OnUILConnPropsChanged);
		}

		/// <summary>
		/// Copies only the reference to the data object, so caches are shared, and the clone starts
		/// with no active schema.
		/// </summary>
		private OracleUILConnCtx(OracleUILConnCtx baseUILConnCtx) {
			m_vData = baseUILConnCtx.m_vData;
		}

		/// <summary>
		/// With schema "HR", the clone returns HR-filtered views of the shared caches; with null or
		/// "" it returns unfiltered collections, even if this context had a filter.
		/// </summary>
		public OracleUILConnCtx CreateUILConnCtxForSchema(string schemaName) {
			OracleUILConnCtx ctx = new OracleUILConnCtx(this);
			if(schemaName != null && schemaName.Length > 0)
				ctx.m_vActiveSchema = schemaName;
			return ctx;
		}

		/// <summary>
		/// Loaded lazily: this opens the connection, reads the owner schema and initializes it,
		/// then drops all cached collections because they may belong to an earlier schema.
		/// </summary>
		internal Schema OmoSchema {
			get {
				if(m_vData.m_schema == null) {
					// Stays false unless every step succeeds; the finally block then resets the
					// schema to null so the next read retries instead of returning a half-built
					// schema.
					bool bOpen = false; 
					try {
						m_vData.m_vUILConn.Open();
						m_vData.m_schema = m_vData.m_vUILConn.OmoConn.OwnerSchema;
						// A connection with no owner schema is reported as an object that no
						// longer exists.
						if(m_vData.m_schema == null)
							throw new OracleIntEx(OracleIntExType.ObjNoLongerExists);
						m_vData.m_schema.Initialize();
						// Runs after Initialize, so no collection fetched before the new schema
						// was loaded survives it.
						ThrowAwayAllCachedCollections();
						bOpen = true;
					}
					finally {
						if(!bOpen)
							m_vData.m_schema = null;
					}
				}
				return m_vData.m_schema;
			}
		}

		internal void ThrowAwayAllCachedCollections() {
			ThrowAwayCachedCollections(OracleUILConnCollectionType.All);
		}

		/// <summary>
		/// Each flag set in the bit mask nulls one cache, so the matching getter refetches on its
		/// next call; All sets every flag.
		/// </summary>
		internal void ThrowAwayCachedCollections(OracleUILConnCollectionType collType) {
			// This cache lives on the connection itself, so clearing it affects every context that
			// uses that connection.
			if((collType & OracleUILConnCollectionType.ObjectNamesListHash) != 0)
				m_vData.m_vUILConn.m_objectNamesListHash = null;
			if((collType & OracleUILConnCollectionType.CollectionType) != 0)
				m_vData.m_collectionTypes = null;
			if((collType & OracleUILConnCollectionType.Function) != 0)
				m_vData.m_functions = null;
			if((collType & OracleUILConnCollectionType.JavaClass) != 0)
				m_vData.m_javaClasses = null;
			if((collType & OracleUILConnCollectionType.ObjectType) != 0)
				m_vData.m_objectTypes = null;
			if((collType & OracleUILConnCollectionType.Package) != 0)
				m_vData.m_packages = null;
			if((collType & OracleUILConnCollectionType.Schema) != 0)
				m_vData.m_schemas = null;
			if((collType & OracleUILConnCollectionType.Sequence) != 0)
				m_vData.m_sequences = null;
			if((collType & OracleUILConnCollectionType.StoredProcedure) != 0)
				m_vData.m_storedProcedures = null;
			if((collType & OracleUILConnCollectionType.Synonym) != 0)
				m_vData.m_synonyms = null;
			if((collType & OracleUILConnCollectionType.Table) != 0)
				m_vData.m_tables = null;
			if((collType & OracleUILConnCollectionType.TableSpace) != 0)
				m_vData.m_tabSpaces = null;
			if((collType & OracleUILConnCollectionType.View) != 0)
				m_vData.m_views = null;
			if((collType & OracleUILConnCollectionType.XmlSchema) != 0)
				m_vData.m_xmlSchemas = null;
			if((collType & OracleUILConnCollectionType.DbNativeType) != 0)
				m_vData.m_dbNativeTypes = null;
			if((collType & OracleUILConnCollectionType.CLRAssembly) != 0)
				m_vData.m_clrAssemblies = null;
			if((collType & OracleUILConnCollectionType.ObjectTypeBody) != 0)
				m_vData.m_objectTypeBodies = null;
			if((collType & OracleUILConnCollectionType.ADDMTask) != 0)
				m_vData.m_addmTasks = null;
			if((collType & OracleUILConnCollectionType.SQLTuningAdvisorTask) != 0)
				m_vData.m_staTasks = null;
			if((collType & OracleUILConnCollectionType.AWRSnapshot) != 0)
				m_vData.m_awrSnapshots = null;
			// Either the QueueTable or the Queue flag clears both the queue cache and the
			// queue-table cache, so both are refetched together.
			if((collType & OracleUILConnCollectionType.QueueTable) != 0)
            {
				m_vData.m_queues = null;
                m_vData.m_queueTables = null;
            }
            
            if ((collType & OracleUILConnCollectionType.Queue) != 0)
            {
                m_vData.m_queues = null;
                m_vData.m_queueTables = null;
            }
            
            if((collType & OracleUILConnCollectionType.Transformation) != 0)
				m_vData.m_transformations = null;
			if((collType & OracleUILConnCollectionType.DatabaseLink) != 0)
				m_vData.m_databaseLinks = null;
		}

		/// <summary>
		/// Setting the value marks the merged include list invalid, so the next IncludeSchemaNames
		/// read rebuilds it; admin connections ignore these extra names.
		/// </summary>
		internal string[] MoreIncludeSchemaNames {
			get { return m_vData.m_moreIncludeSchemaNames; }
			set {
				m_vData.m_moreIncludeSchemaNames = value;
				m_vData.m_includeSchemaNamesStrArrValid = false;
			}
		}

		/// <summary>
		/// Setting the value marks the merged exclude list invalid, so the next ExcludeSchemaNames
		/// read merges again.
		/// </summary>
		internal string[] MoreExcludeSchemaNames {
			get { return m_vData.m_moreExcludeSchemaNames; }
			set {
				m_vData.m_moreExcludeSchemaNames = value;
				m_vData.m_excludeSchemaNamesStrArrValid = false;
			}
		}

		/// <summary>
		/// On admin connections this copies the connection's list on each call. On other
		/// connections it rebuilds only when the list is marked invalid, and otherwise returns the
		/// stored array.
		/// </summary>
		internal string[] IncludeSchemaNames {
			get {
				ArrayList schemaNames = new ArrayList();
				if(m_vData.m_vUILConn.IsAdminConn) {
					if(m_vData.m_vUILConn.IncludeSchemaNames != null)
						foreach(string s in m_vData.m_vUILConn.IncludeSchemaNames)
							schemaNames.Add(s);
				}
				else {
					// The connection's names come first, then the extra names, with no removal of
					// duplicates: connection {"A"} plus extras {"B","A"} gives {"A","B","A"}.
					if(!m_vData.m_includeSchemaNamesStrArrValid) {
						if(m_vData.m_vUILConn.IncludeSchemaNames == null) {
							if(m_vData.m_moreIncludeSchemaNames != null)
								schemaNames.AddRange(m_vData.m_moreIncludeSchemaNames);
						}
						else if(m_vData.m_moreIncludeSchemaNames == null)
							schemaNames.AddRange(m_vData.m_vUILConn.IncludeSchemaNames);
						else {
							schemaNames.AddRange(m_vData.m_vUILConn.IncludeSchemaNames);
							schemaNames.AddRange(m_vData.m_moreIncludeSchemaNames);
						}
						m_vData.m_includeSchemaNamesStrArrValid = true;
						// Both stored arrays are cleared, so an empty merge leaves the result null
						// and the quoted form is rebuilt from the new list.
						m_vData.m_includeSchemaNamesStrArr = null;
						m_vData.m_quotedincludeSchemaNamesStrArr = null;
					}
				}                if (schemaNames.Count > 0)                    m_vData.m_includeSchemaNamesStrArr = ((string[])schemaNames.ToArray(typeof(string)));
				// When the list was still valid, schemaNames is empty here, so the array stored
				// earlier is returned unchanged.
				return m_vData.m_includeSchemaNamesStrArr;
			}
		}

		/// <summary>
		/// The merge is computed once and reused until a setter, PropsChanged or Close marks it
		/// invalid.
		/// </summary>
		internal string[] ExcludeSchemaNames {
			get {
				if(!m_vData.m_excludeSchemaNamesStrArrValid) {
					// When only one side is non-null, that array itself is used, not a copy.
					if(m_vData.m_vUILConn.ExcludeSchemaNames == null && m_vData.m_moreExcludeSchemaNames == null)
						m_vData.m_excludeSchemaNamesStrArr = null;
					else if(m_vData.m_moreExcludeSchemaNames == null)
						m_vData.m_excludeSchemaNamesStrArr = m_vData.m_vUILConn.ExcludeSchemaNames;
					else if(m_vData.m_vUILConn.ExcludeSchemaNames == null)
						m_vData.m_excludeSchemaNamesStrArr = m_vData.m_moreExcludeSchemaNames;
					else {
						// Extra names keep their order and come first; connection names are
						// appended only if an exact, case-sensitive match is absent: extras
						// {"SYS"} plus connection {"SYS","X"} gives {"SYS","X"}.
						ArrayList schemaNames = new ArrayList(m_vData.m_moreExcludeSchemaNames.Length);
						for(int i = 0; i < m_vData.m_moreExcludeSchemaNames.Length; i++)
							schemaNames.Insert(i, m_vData.m_moreExcludeSchemaNames[i]);
						foreach(string s in m_vData.m_vUILConn.ExcludeSchemaNames) {
							if(schemaNames.IndexOf(s) < 0)
								schemaNames.Add(s);
						}
						int c = schemaNames.Count; 
						m_vData.m_excludeSchemaNamesStrArr = new String[c];
						schemaNames.CopyTo(m_vData.m_excludeSchemaNamesStrArr);
						// Dropping the quoted copy makes QuotedExcludeSchemaNames rebuild from the
						// merged list.
						m_vData.m_quotedexcludeSchemaNamesStrArr = null;
					}
					m_vData.m_excludeSchemaNamesStrArrValid = true;
				}
				return m_vData.m_excludeSchemaNamesStrArr;
			}
		}

		/// <summary>
		/// Wraps each exclude name in double quotes unless it already starts and ends with one, so
		/// SCOTT becomes "SCOTT" and "Mixed" stays as it is.
		/// </summary>
		private string[] QuotedExcludeSchemaNames {
			get {
				if(m_vData.m_quotedexcludeSchemaNamesStrArr == null) {
					string[] a = ExcludeSchemaNames;
					// A null exclude list leaves the quoted cache null, so this is recomputed on
					// every call and returns null.
					if(a != null) {
						m_vData.m_quotedexcludeSchemaNamesStrArr = new string[a.Length];
						for(int i = 0; i < a.Length; i++) {
							string x = a[i];
							if(!x.StartsWith("\"") || !x.EndsWith("\""))
								x = "\"" + x + "\"";
							m_vData.m_quotedexcludeSchemaNamesStrArr[i] = x;
						}
					}
				}
				return m_vData.m_quotedexcludeSchemaNamesStrArr;
			}
		}

		/// <summary>
		/// Quotes names the same way as QuotedExcludeSchemaNames, but a null include list gives an
		/// empty array, so callers always get a non-null result.
		/// </summary>
		private string[] QuotedIncludeSchemaNames {
			get {
				if(m_vData.m_quotedincludeSchemaNamesStrArr == null) {
					string[] a = IncludeSchemaNames;
					if(a != null) {
						m_vData.m_quotedincludeSchemaNamesStrArr = new string[a.Length];
						for(int i = 0; i < a.Length; i++) {
							string x = a[i];
							if(!x.StartsWith("\"") || !x.EndsWith("\""))
								x = "\"" + x + "\"";
							m_vData.m_quotedincludeSchemaNamesStrArr[i] = x;
						}
					} 
					else {
						// The empty array is cached too, so later calls skip the rebuild until the
						// cache is cleared.
						m_vData.m_quotedincludeSchemaNamesStrArr = new string[0];
					} 
				}
				return m_vData.m_quotedincludeSchemaNamesStrArr;
			}
		}

		internal CollectionTypeCollection GetCollectionTypes() {
			return GetCollectionTypes(false, false);
		}

		/// <summary>
		/// The key is built as is: owner SCOTT and name T give "SCOTT"."T", so both parts must
		/// match the spelling the collection stores.
		/// </summary>
		internal CollectionType GetCollectionType(string name, string ownerSchemaName) {
			CollectionTypeCollection types = GetCollectionTypes();
			CollectionType ct = types["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return ct;
		}

		internal FunctionCollection GetFunctions() {
			return GetFunctions(true);
		}

		/// <summary>
		/// Here bFiltered chooses the shared cache (true) or a fresh fetch that is not stored
		/// (false); the active-schema view is applied in both cases.
		/// </summary>
		private FunctionCollection GetFunctions(bool bFiltered) {
			return GetFunctions(bFiltered, false, false);
		}

		internal FunctionCollection GetFunctions(bool bRefresh, bool bFetchDependencies) {
			return GetFunctions(true, bRefresh, bFetchDependencies);
		}
		
		/// <summary>
		/// The cache is replaced whenever a refresh or a dependency fetch is asked for, so a caller
		/// that asks for dependencies leaves the fuller collection cached for others.
		/// </summary>
		internal FunctionCollection GetFunctions(bool bFiltered, bool bRefresh, bool bFetchDependencies) {
			FunctionCollection funcs ;
			if(bFiltered) {
				if(bRefresh || bFetchDependencies || m_vData.m_functions == null) {
					m_vData.m_functions = UILConn.OmoConn.GetFunctions(bRefresh, bFetchDependencies, false);
				}
				funcs = m_vData.m_functions;
			}
			else {
				funcs = UILConn.OmoConn.GetFunctions(bRefresh, bFetchDependencies, false);
			}
			if(m_vActiveSchema != null)
				return funcs.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return funcs; 
 
		}

		internal Function GetFunction(string name, string ownerSchemaName) {
			FunctionCollection funcs = GetFunctions();
			Function func = funcs["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return func;
		}

		/// <summary>
		/// Cached with no refresh option; only a throw-away or refresh of JavaClass makes it
		/// refetch.
		/// </summary>
		internal JavaClassCollection GetJavaClasses() {
			if(m_vData.m_javaClasses == null)
				m_vData.m_javaClasses = UILConn.OmoConn.GetJavaClasses(false, false);
			if(m_vActiveSchema != null)
				return m_vData.m_javaClasses.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return m_vData.m_javaClasses; 
		}

		internal JavaClass GetJavaClass(string name, string ownerSchemaName) {
			JavaClassCollection jclss = GetJavaClasses();
			JavaClass jcls = jclss["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return jcls;
		}

		/// <summary>
		/// The cache holds its own ArrayList, and each call returns a new copy, so callers can add
		/// or remove entries without changing the cache; the result is never narrowed by owner.
		/// </summary>
		internal ArrayList GetColumnDbTypes() {
			if(m_vData.m_dbNativeTypes == null)
				m_vData.m_dbNativeTypes = new ArrayList(m_vData.m_vUILConn.OmoConn.GetDbNativeTypes());
			return new ArrayList(m_vData.m_dbNativeTypes);
		}

		internal ObjectTypeCollection GetObjectTypes() {
			return GetObjectTypes(false, false);
		}

		internal ObjectType GetObjectType(string name, string ownerSchemaName) {
			ObjectTypeCollection types = GetObjectTypes();
			ObjectType type = types["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return type;
	
		}

		/// <summary>
		/// The type must exist: a name that is not found gives null, and reading IsInitialized on
		/// it throws. The body is available only after Initialize.
		/// </summary>
		internal ObjectTypeBody GetObjectTypeBody(string name, string ownerSchemaName) {
			ObjectType type = GetObjectType(name, ownerSchemaName);
			if(!type.IsInitialized)
				type.Initialize();
			return type.Body;
		}

		internal PackageCollection GetPackages() {
			return GetPackages(true);
		}
		
		private PackageCollection GetPackages(bool bFiltered) {
			return GetPackages(bFiltered, false, false);
		}

		internal PackageCollection GetPackages(bool bRefresh, bool bFetchDependencies) {
			return GetPackages(true, bRefresh, bFetchDependencies);
		}

		internal PackageCollection GetPackages(bool bFiltered, bool bRefresh, bool bFetchDependencies) {
			
			PackageCollection pkgs;
			if(bFiltered) {
				if(bRefresh || bFetchDependencies || m_vData.m_packages == null) {
					m_vData.m_packages = UILConn.OmoConn.GetPackages(bRefresh, bFetchDependencies, false);
				}
				pkgs = m_vData.m_packages;
			}
			else {
				pkgs = UILConn.OmoConn.GetPackages(bRefresh, bFetchDependencies, false);
			}
			if(m_vActiveSchema != null)
				return pkgs.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return pkgs; 
		}

		internal Package GetPackage(string name, string ownerSchemaName) {
			PackageCollection pkgs = GetPackages();
			Package pkg = pkgs["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return pkg;
		}

		/// <summary>
		/// The package must exist, as with GetObjectTypeBody; the package is initialized on demand
		/// before its Body is read.
		/// </summary>
		internal PackageBody GetPackageBody(string name, string ownerSchemaName) {
			Package pkg = GetPackage(name, ownerSchemaName);
			if(!pkg.IsInitialized)
				pkg.Initialize();
			return pkg.Body;
		}

		internal StoredProcedureCollection GetStoredProcedures() {
			return GetStoredProcedures(true);
		}
		
		private StoredProcedureCollection GetStoredProcedures(bool bFiltered) {
			return GetStoredProcedures(bFiltered, false, false);
		}

		internal StoredProcedureCollection GetStoredProcedures(bool bRefresh, bool bFetchDependencies) {
			return GetStoredProcedures(true, bRefresh, bFetchDependencies);
		}

		internal StoredProcedureCollection GetStoredProcedures(bool bFiltered, bool bRefresh, bool bFetchDependencies) {
			
			StoredProcedureCollection sps;
			if(bFiltered) {
				if(bRefresh || bFetchDependencies || m_vData.m_storedProcedures == null) {
					m_vData.m_storedProcedures = UILConn.OmoConn.GetStoredProcedures(bRefresh, bFetchDependencies, false);
				}
				sps = m_vData.m_storedProcedures;
			}
			else {
				sps = UILConn.OmoConn.GetStoredProcedures(bRefresh, bFetchDependencies, false);
			}
			if(m_vActiveSchema != null)
				return sps.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return sps;
		
		}

		internal StoredProcedure GetStoredProcedure(string name, string ownerSchemaName) {
			StoredProcedureCollection sps = GetStoredProcedures();
			StoredProcedure sp = sps["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return sp;
		}

		internal TableCollection GetTables() {
			return GetTables(true);
		}
		internal TableCollection GetTables(bool bRefresh, bool bFetchDependencies) {
			return GetTables(true, bRefresh, bFetchDependencies);
		}
		
		private TableCollection GetTables(bool bFiltered) {
			return GetTables(bFiltered, false, false);
		}

		/// <summary>
		/// Follows the same cache-or-fresh rule as GetFunctions, but OmoConn.GetTables takes only
		/// the refresh and dependency flags.
		/// </summary>
		private TableCollection GetTables(bool bFiltered, bool bRefresh, bool bFetchDependencies) {    
			
			TableCollection tables;
			if(bFiltered) {
				if(bRefresh || bFetchDependencies || m_vData.m_tables == null) {
					m_vData.m_tables = UILConn.OmoConn.GetTables(bRefresh, bFetchDependencies);
				}
				tables = m_vData.m_tables;
			}
			else {
				tables = UILConn.OmoConn.GetTables(bRefresh, bFetchDependencies);
			}
			if(m_vActiveSchema != null)
				return tables.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return tables; 
		}

		/// <summary>
		/// Reads the raw cache and skips the active-schema view, so a table of any owner can be
		/// found even in a schema-specific clone.
		/// </summary>
		internal TableBase GetTableonRefresh(string name, string ownerSchemaName) {
			if(m_vData.m_tables == null)
				m_vData.m_tables = UILConn.OmoConn.GetTables(false,false);
			TableCollection tables = m_vData.m_tables;
			TableBase table = tables["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return table; 
		}

		internal TableBase GetTable(string name, string ownerSchemaName) {
			return GetTable(name, ownerSchemaName, true);
		}

		/// <summary>
		/// Passing false fetches a fresh table collection for this lookup and does not store it.
		/// </summary>
		internal TableBase GetTable(string name, string ownerSchemaName, bool bFiltered) {
			TableCollection tables = GetTables(bFiltered);
			TableBase table = tables["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return table; 
		}

		internal SequenceCollection GetSequences() {
			return GetSequences(true);
		}

		internal SequenceCollection GetSequences(bool bFiltered) {
			return GetSequences(bFiltered, false, false);
		}

		internal SequenceCollection GetSequences(bool bRefresh, bool bFetchDependencies) {
			return GetSequences(true, bRefresh, bFetchDependencies);
		}

		internal SequenceCollection GetSequences(bool bFiltered, bool bRefresh, bool bFetchDependencies) {
			SequenceCollection seqs = null;
			if(bFiltered) {
				if(bRefresh || bFetchDependencies || m_vData.m_sequences == null)
					m_vData.m_sequences = UILConn.OmoConn.GetSequences(bRefresh, bFetchDependencies);
				seqs = m_vData.m_sequences;
			}
			else {
				seqs = UILConn.OmoConn.GetSequences(bRefresh, bFetchDependencies);
			}
			if(m_vActiveSchema != null)
				return seqs.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return seqs;
		}
			
		internal Sequence GetSequence(string name, string ownerSchemaName) {
			SequenceCollection seqs = GetSequences();
			Sequence seq = seqs["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return seq;
		}

		internal SynonymCollection GetSynonyms() {
			return GetSynonyms(true);
		}

		internal SynonymCollection GetSynonyms(bool bFiltered) {
			return GetSynonyms(bFiltered, false, false);
		}

		internal SynonymCollection GetSynonyms(bool bRefresh, bool bFetchDependencies) {
			return GetSynonyms(true, bRefresh, bFetchDependencies);
		}

		/// <summary>
		/// Synonyms are sorted only when the cache is refetched, with a comparer seeded with the
		/// stored owner schema; an unfiltered fresh fetch is returned unsorted.
		/// </summary>
		internal SynonymCollection GetSynonyms(bool bFiltered, bool bRefresh, bool bFetchDependencies) {
			SynonymCollection syns;
			if(bFiltered) {
				if(bRefresh || bFetchDependencies || m_vData.m_synonyms == null) {
					m_vData.m_synonyms = UILConn.OmoConn.GetSynonyms(bRefresh, bFetchDependencies);
					syns = m_vData.m_synonyms;
					syns.SortTheCollection(new OmoObjectComparer(m_vData.m_vOwnerSchemaName));
				}
				syns = m_vData.m_synonyms;
			}
			else {
				syns = UILConn.OmoConn.GetSynonyms(bRefresh, bFetchDependencies);
			}
			if(m_vActiveSchema != null)
				return syns.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return syns; 
		}

		internal Synonym GetSynonym(string name, string ownerSchemaName) {
			SynonymCollection synonyms = GetSynonyms();
			Synonym synonym = synonyms["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return synonym;
		}
	
		internal ViewCollection GetViews() {
			return GetViews(true);
		}

		internal ViewCollection GetViews(bool bRefresh, bool bFetchDependencies) {
			return GetViews(true, bRefresh, bFetchDependencies);
		}
		
		internal ViewCollection GetViews(bool bFiltered) {
			return GetViews(bFiltered, false, false);
		}

		internal ViewCollection GetViews(bool bFiltered, bool bRefresh, bool bFetchDependencies) {
			ViewCollection views;
			if(bFiltered) {
				if(bRefresh || bFetchDependencies || m_vData.m_views == null) {
					m_vData.m_views = UILConn.OmoConn.GetViews(bRefresh, bFetchDependencies);
				}
				views = m_vData.m_views;
			}
			else {
				views = UILConn.OmoConn.GetViews(bRefresh, bFetchDependencies);
			}
			if(m_vActiveSchema != null)
				return views.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return views; 
		}

		/// <summary>
		/// Like GetTableonRefresh, this looks up views in the raw cache without the active-schema
		/// view.
		/// </summary>
		internal ViewBase GetViewonRefresh(string name, string ownerSchemaName) {
			if(m_vData.m_views == null)
				 m_vData.m_views = UILConn.OmoConn.GetViews(false, false);
			ViewCollection views = m_vData.m_views;
			ViewBase view = views["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return view; 
		}

		internal ViewBase GetView(string name, string ownerSchemaName) {
			return GetView(name, ownerSchemaName, true);
		}

		internal ViewBase GetView(string name, string ownerSchemaName, bool bFiltered) {
			ViewCollection views = GetViews(bFiltered);
			ViewBase view = views["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return view; 
		}

		internal XMLSchemaCollection GetXMLSchemas() {
			return GetXMLSchemas(true);
		}

		/// <summary>
		/// There is no refresh parameter, so the cached XML schemas change only after a throw-away
		/// or a RefreshCollection call.
		/// </summary>
		internal XMLSchemaCollection GetXMLSchemas(bool bFiltered) {
			XMLSchemaCollection xmlSchemas;
			if(bFiltered) {
				if(m_vData.m_xmlSchemas == null) {
					m_vData.m_xmlSchemas = UILConn.OmoConn.GetXMLSchemas(false, false);
				}
				xmlSchemas = m_vData.m_xmlSchemas;
			}
			else {
				xmlSchemas = UILConn.OmoConn.GetXMLSchemas(false, false);
			}
			if(m_vActiveSchema != null)
				return xmlSchemas.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return xmlSchemas;
		}

		internal XMLSchema GetXMLSchema(string name, string ownerSchemaName) {
			XMLSchemaCollection xmlSchemas = GetXMLSchemas();
			XMLSchema xmlSchema = xmlSchemas["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return xmlSchema;
		}

		/// <summary>
		/// Tablespaces are cached once per shared data object and narrowed by owner like the other
		/// collections.
		/// </summary>
		internal TableSpaceCollection GetTablespaces() {
			if(m_vData.m_tabSpaces == null)
				m_vData.m_tabSpaces = m_vData.m_vUILConn.OmoConn.GetTableSpaces(true);
			if(m_vActiveSchema != null)
				return m_vData.m_tabSpaces.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return m_vData.m_tabSpaces; 
		} 

		/// <summary>
		/// Builds the schema list once and caches it until the Schema flag clears it; the
		/// connection is opened first.
		/// </summary>
		internal string[] GetSchemas() {
			if(m_vData.m_schemas == null) {
				m_vData.m_vUILConn.Open();
				ArrayList schemaList = null;
				string[] incSchemaNames;
				if(m_vData.m_vUILConn.IsAdminConn) {
					incSchemaNames = m_vData.m_vUILConn.IncludeSchemaNames;
				}
				else
					incSchemaNames = IncludeSchemaNames;

				// A non-empty include list takes priority: its names are converted by the helper,
				// sorted, and the exclude list is not consulted.
				if((incSchemaNames != null) && (incSchemaNames.Length > 0)) {
					string[] quotedSchemaNames = null;
					OracleUILHelper.ConvertSchemaNames(incSchemaNames, out quotedSchemaNames, true);
					schemaList = new ArrayList(quotedSchemaNames);
					schemaList.Sort();
				}
				else {
					// Otherwise every user name is loaded and sorted first, because the removal
					// loop below relies on BinarySearch.
					schemaList = new ArrayList(m_vData.m_vUILConn.OmoConn.GetUserNames(true));
					schemaList.Sort();
					string[] names = ExcludeSchemaNames;
					for(int i = 0, n = (names == null ? 0 : names.Length); i < n; i++) {
						string schemaName = names[i];
						// The Length check stops a lone quote character from being stripped to an
						// empty name.
						if(schemaName.StartsWith("\"") && schemaName.EndsWith("\"") && schemaName.Length >= 2)
							schemaName = schemaName.Substring(1, schemaName.Length - 2);    
						// Each exclude name is removed in both bare and quoted form: "SYS" is
						// stripped to SYS, then both SYS and "SYS" are removed; removal keeps the
						// list sorted.
						int pos = schemaList.BinarySearch(schemaName);
						if(pos >= 0)
							schemaList.RemoveAt(pos);
						pos = schemaList.BinarySearch(String.Format("\"{0}\"", schemaName));
						if(pos >= 0)
							schemaList.RemoveAt(pos);
					}
				}
				// PUBLIC is appended after sorting, so it always ends the list.
				if(m_vData.m_vUILConn.IsDisplayPublicSynonym)
					schemaList.Add(("\"PUBLIC\""));
				m_vData.m_schemas = ((string[])schemaList.ToArray(typeof(string)));
			}
			return m_vData.m_schemas;
		}

		/// <summary>
		/// Drops PUBLIC entries. With PreserveCase only exact PUBLIC or "PUBLIC" is dropped;
		/// without it, unquoted names match case-insensitively, so public is dropped, but the
		/// quoted form still needs an exact match.
		/// </summary>
		internal string[] GetSchemasForDisplay() {
			string[] s = GetSchemas(); 
			ArrayList sl = new ArrayList();
			for(int i = 0; i < s.Length; i++) {
				if(m_vData.m_vUILConn.OmoConn.PreserveCase) {
					if(s[i] != "PUBLIC" && s[i] != "\"PUBLIC\"" )
						sl.Add(s[i]);					
				}
				else {
					if(s[i].ToUpper() != "PUBLIC" && s[i] != "\"PUBLIC\"" )
						sl.Add(s[i]);
					
				}
			}
			return (string[])sl.ToArray(typeof(string));
		}

		/// <summary>
		/// Looks up the assembly in the cached collection, narrowed by owner when an active schema
		/// is set.
		/// </summary>
		internal Assembly GetAssembly(string name, string ownerSchemaName) {
			AssemblyCollection assemblies = GetAssemblies();
			Assembly assembly = assemblies["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return assembly;
		}

		public AssemblyCollection GetAssemblies() {
			if(m_vData.m_clrAssemblies == null)
				m_vData.m_clrAssemblies = UILConn.OmoConn.GetAssemblies(false, false);
			if(m_vActiveSchema != null)
				return m_vData.m_clrAssemblies.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return m_vData.m_clrAssemblies; 
		}

		internal ADDMTaskCollection GetADDMTasks() {
			if(m_vData.m_addmTasks == null)
				m_vData.m_addmTasks = UILConn.OmoConn.GetADDMTasks(false, false);
			if(m_vActiveSchema != null)
				return m_vData.m_addmTasks.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return m_vData.m_addmTasks;
		}

		internal ADDMTask GetADDMTask(string name, string ownerSchemaName) {
			ADDMTaskCollection tasks = GetADDMTasks();
			ADDMTask task = tasks["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return task;
		}
		
		internal SQLTuningAdvisorTaskCollection GetSQLTuningAdvisorTasks() {
			if(m_vData.m_staTasks == null)
				m_vData.m_staTasks = UILConn.OmoConn.GetSQLTuningAdvisorTasks(false, false);
			if(m_vActiveSchema != null)
				return m_vData.m_staTasks.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return m_vData.m_staTasks;
		}

		internal SQLTuningAdvisorTask GetSQLTuningAdvisorTask(string name, string ownerSchemaName) {
			SQLTuningAdvisorTaskCollection staTasks = GetSQLTuningAdvisorTasks();
			SQLTuningAdvisorTask staTask = staTasks["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return staTask;
		}

		/// <summary>
		/// Goes through OmoSchema, so the first call may open the connection and load the schema;
		/// snapshots are not narrowed by the active schema.
		/// </summary>
		internal AWRSnapshotCollection GetAWRSnapshots() {
			if(m_vData.m_awrSnapshots == null) {
				Connection conn = OmoSchema.Parent as Connection;
				m_vData.m_awrSnapshots = conn.GetAWRSnapshots(false);
			}
			return m_vData.m_awrSnapshots;
		}

		internal AWRSnapshot GetAWRSnapshot(string name) {
			AWRSnapshotCollection awrs = GetAWRSnapshots();
			// Snapshots are keyed by the quoted name alone, with no owner part.
			AWRSnapshot awr = awrs["\"" + name + "\""];
			return awr;
		}

		internal Transformation GetTransfromation(string name, string ownerSchemaName) 
		{
            TransformationCollection transformations = GetTransfromations(string.Empty);
            Transformation transformation = transformations["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return transformation;
		}

        public TransformationCollection GetTransfromations(string orderBy)  
		{
			if(m_vData.m_transformations == null)
				m_vData.m_transformations = UILConn.OmoConn.GetTransformations(false, false);
			
			if(m_vActiveSchema != null)
				return m_vData.m_transformations.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return m_vData.m_transformations; 
		}

		internal QueueTableCollection GetQueueTables() {
			return GetQueueTables(false, false);
		}

        /// <summary>
        /// Refetches on refresh, dependency fetch or an empty cache; there is no variant that
        /// bypasses the cache.
        /// </summary>
        public QueueTableCollection GetQueueTables(bool bRefresh, bool bFetchDependencies)
        {
            if(bRefresh || bFetchDependencies || m_vData.m_queueTables == null)
                m_vData.m_queueTables = UILConn.OmoConn.GetQueueTables(bRefresh, bFetchDependencies);
            if(m_vActiveSchema != null)
                return m_vData.m_queueTables.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
            else
                return m_vData.m_queueTables; 
        }

		internal QueueTable GetQueueTable(string name, string ownerSchemaName) {
			QueueTableCollection qtables = GetQueueTables();
			QueueTable qtable = qtables["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return qtable;
		}

        /// <summary>
        /// Database links are cached, but unlike most getters the result is not narrowed by the
        /// active schema.
        /// </summary>
        public DatabaseLinkCollection GetDatabaseLinks()  
		{
			if(m_vData.m_databaseLinks == null)
				m_vData.m_databaseLinks = UILConn.OmoConn.GetDatabaseLinks(false, false);
			return m_vData.m_databaseLinks; 
		}

		internal QueueCollection GetQueues() {
			return GetQueues(false, false);
		}

        /// <summary>
        /// Follows the same refresh rule as GetQueueTables; clearing either the Queue or QueueTable
        /// flag empties this cache too.
        /// </summary>
        internal QueueCollection GetQueues(bool bRefresh, bool bFetchDependencies)
        {
            if(bRefresh || bFetchDependencies || m_vData.m_queues == null)
                m_vData.m_queues = UILConn.OmoConn.GetQueues(bRefresh, bFetchDependencies);
            if(m_vActiveSchema != null)
                return m_vData.m_queues.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
            else
                return m_vData.m_queues; 
        }

		internal Queue GetQueue(string name, string ownerSchemaName) {
			QueueCollection queues = GetQueues();
			Queue queue = queues["\"" + ownerSchemaName + "\".\"" + name + "\""];
			return queue;
		}

		/// <summary>
		/// An empty owner means the stored owner schema. Object types are searched before
		/// collection types, and both lookups use the cached, possibly owner-filtered collections;
		/// a null owner throws on Length.
		/// </summary>
		public bool CheckForUserDefinedType(string owner, string name) {
			if(owner.Length == 0) {
				owner = m_vData.m_vOwnerSchemaName;
			}
			ObjectType ot = GetObjectType(name, owner);
			if(ot != null)
				return true;
			CollectionType ct = GetCollectionType(name, owner);
			if(ct != null)
				return true;
			else return false;

		}

		/// <summary>
		/// All refreshes the whole schema. Any other mask makes OmoConn refresh each flagged kind
		/// and discards the result; the local caches are then dropped so each getter refetches the
		/// refreshed data.
		/// </summary>
		internal void RefreshCollection(OracleUILConnCollectionType collType) {
			if(collType == OracleUILConnCollectionType.All)
				OmoSchema.Refresh();
			else {
				if((collType & OracleUILConnCollectionType.CollectionType) != 0)
					UILConn.OmoConn.GetCollectionTypes(true, false, true);
				if((collType & OracleUILConnCollectionType.Function) != 0)
					UILConn.OmoConn.GetFunctions(true, false, true);
				if((collType & OracleUILConnCollectionType.JavaClass) != 0)
					UILConn.OmoConn.GetJavaClasses(true, false);
				if((collType & OracleUILConnCollectionType.ObjectType) != 0)
					UILConn.OmoConn.GetObjectTypes(true, false, true);
				if((collType & OracleUILConnCollectionType.Package) != 0)
					UILConn.OmoConn.GetPackages(true, false, true);
				if((collType & OracleUILConnCollectionType.Sequence) != 0)
					UILConn.OmoConn.GetSequences(true, false);
				if((collType & OracleUILConnCollectionType.StoredProcedure) != 0)
					UILConn.OmoConn.GetStoredProcedures(true, false, true);
				if((collType & OracleUILConnCollectionType.Synonym) != 0)
					UILConn.OmoConn.GetSynonyms(true, false);
				if((collType & OracleUILConnCollectionType.Table) != 0)
					UILConn.OmoConn.GetTables(true, false);
				if((collType & OracleUILConnCollectionType.View) != 0)
					UILConn.OmoConn.GetViews(true, false);
				if((collType & OracleUILConnCollectionType.XmlSchema) != 0)
					UILConn.OmoConn.GetXMLSchemas(true, false);
				if((collType & OracleUILConnCollectionType.CLRAssembly) != 0)
					UILConn.OmoConn.GetAssemblies(true, false);
				if((collType & OracleUILConnCollectionType.ADDMTask) != 0)
					UILConn.OmoConn.GetADDMTasks(true, false);
				if((collType & OracleUILConnCollectionType.SQLTuningAdvisorTask) != 0)
					UILConn.OmoConn.GetSQLTuningAdvisorTasks(true, false);
				if((collType & OracleUILConnCollectionType.Queue) != 0)
					UILConn.OmoConn.GetQueues(true, false);
				if((collType & OracleUILConnCollectionType.QueueTable) != 0)
					UILConn.OmoConn.GetQueueTables(true, false);
				if((collType & OracleUILConnCollectionType.Transformation) != 0)
					UILConn.OmoConn.GetTransformations(true, false);
				if((collType & OracleUILConnCollectionType.DatabaseLink) != 0)
					UILConn.OmoConn.GetDatabaseLinks(true, false);
			}
			// This runs for All as well, and flags with no refresh call above, such as TableSpace
			// or DbNativeType, are only thrown away.
			ThrowAwayCachedCollections(collType);
		}

		/// <summary>
		/// Marks the merged include list for rebuild on its next read.
		/// </summary>
		private void OnUILConnIncludeSchemasChanged(object source, OracleUILConnEventArgs args) {
			m_vData.m_includeSchemaNamesStrArrValid = false;
		}

		/// <summary>
		/// Clears the schema, both merged name lists and every cache; since the data object is
		/// shared, all related contexts see the reset.
		/// </summary>
		private void OnUILConnPropsChanged(object source, OracleUILConnPropsChangedEventArgs args) {
			m_vData.m_schema = null;
			m_vData.m_excludeSchemaNamesStrArrValid = false;
			m_vData.m_includeSchemaNamesStrArrValid = false;
			ThrowAwayCachedCollections(OracleUILConnCollectionType.All);
		}

		/// <summary>
		/// Leaves the context reusable, since every cache reloads lazily; the connection is closed
		/// only when asked, and the password-clearing choice is passed on.
		/// </summary>
		public void Close(bool bCloseUILConn, bool bClearPassword) {
			ThrowAwayAllCachedCollections();
			m_vData.m_includeSchemaNamesStrArrValid = false;
			m_vData.m_excludeSchemaNamesStrArrValid = false;
			if(m_vData.m_schema != null)
				m_vData.m_schema = null;
			if(bCloseUILConn)
				m_vData.m_vUILConn.Close(bClearPassword, false);
		}

		/// <summary>
		/// Refetches on an empty cache, refresh or dependency fetch; the no-argument overload
		/// passes false for both, so it only loads when the cache is empty.
		/// </summary>
		internal CollectionTypeCollection GetCollectionTypes(bool refresh, bool fetchDependency)  {
			if(m_vData.m_collectionTypes == null || refresh || fetchDependency)
				m_vData.m_collectionTypes = UILConn.OmoConn.GetCollectionTypes(refresh, fetchDependency, false);
			if(m_vActiveSchema != null)
				return m_vData.m_collectionTypes.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return m_vData.m_collectionTypes;
		}
		
		/// <summary>
		/// Uses the same refetch rule as GetCollectionTypes; CheckForUserDefinedType and
		/// GetObjectType reach it through the no-argument overload.
		/// </summary>
		internal ObjectTypeCollection GetObjectTypes(bool refresh, bool fetchDependency) {
			if(m_vData.m_objectTypes == null || refresh || fetchDependency)
				m_vData.m_objectTypes = UILConn.OmoConn.GetObjectTypes(refresh, fetchDependency, false);
			if(m_vActiveSchema != null)
				return m_vData.m_objectTypes.CreateCollectionView(new OmoCollectionObjectOwnerPredicate(m_vActiveSchema));
			else
				return m_vData.m_objectTypes;
		}

		/// <summary>
		/// Holds all cache state for one root context and its clones; a null field means not loaded
		/// yet.
		/// </summary>
		private class OracleUILConnCtxData  {
			internal OracleUILConn m_vUILConn;
			internal string m_vOwnerSchemaName;
			internal Schema m_schema = null;
			internal string[] m_moreIncludeSchemaNames = null;
			internal string[] m_includeSchemaNamesStrArr = null;
			internal string[] m_quotedincludeSchemaNamesStrArr = null;
			/// <summary>
			/// Kept apart from the array because a null array is a valid merge result and cannot
			/// mark the list as stale.
			/// </summary>
			internal bool m_includeSchemaNamesStrArrValid = false;
			internal string[] m_moreExcludeSchemaNames = null;
			internal string[] m_excludeSchemaNamesStrArr = null;
			internal string[] m_quotedexcludeSchemaNamesStrArr = null;
			internal bool m_excludeSchemaNamesStrArrValid = false;
			internal CollectionTypeCollection m_collectionTypes = null;
			internal FunctionCollection m_functions = null;
			internal JavaClassCollection m_javaClasses = null;
			internal ObjectTypeCollection m_objectTypes = null;
			internal PackageCollection m_packages = null;
			internal StoredProcedureCollection m_storedProcedures = null;
			internal TableCollection m_tables = null;
			internal SequenceCollection m_sequences = null;
			internal SynonymCollection m_synonyms = null;
			internal ViewCollection m_views = null;
			internal XMLSchemaCollection m_xmlSchemas = null;
			internal TableSpaceCollection m_tabSpaces = null;
			internal string[] m_schemas = null;
			internal ArrayList m_dbNativeTypes = null;
			internal AssemblyCollection m_clrAssemblies = null;
			internal ObjectTypeBodyCollection m_objectTypeBodies = null;
			internal ADDMTaskCollection m_addmTasks = null;
			internal SQLTuningAdvisorTaskCollection m_staTasks = null;
			internal AWRSnapshotCollection m_awrSnapshots = null;
			internal QueueCollection m_queues = null;
			internal QueueTableCollection m_queueTables = null;
			internal TransformationCollection m_transformations = null;
			internal DatabaseLinkCollection m_databaseLinks = null;
		}
	} 
} 
