using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Shell.Interop;

// Native Oracle OMO
using Oracle.Management.Omo;
using Oracle.DataAccess.Client;

namespace Oracle.VsDevTools.DDEX
{
	//************************************************************
	//
	// Summary: ObjectType Enumerator class
	//
	//************************************************************
	internal class OracleDataTypeObjectEnumerator : OracleObjectEnumerator
	{
		//////////////////////////////////////////////////////////////////////////////////
		// constructors
		//////////////////////////////////////////////////////////////////////////////////
		#region constructors

		public OracleDataTypeObjectEnumerator()
			: base()
		{
		} // constructor

		#endregion

		//////////////////////////////////////////////////////////////////////////////////
		// fields
		//////////////////////////////////////////////////////////////////////////////////
		private OracleConnectionSupport m_vConnectionSupport;
		/// <summary>
		/// This field and the support field above are both reassigned at the start of every
		/// EnumerateObjects call. The static delegates reach the support object only through the
		/// enumerator argument they are given, so each delegate sees the values stored by the call
		/// that invoked it and has nothing valid to read if invoked any other way.
		/// </summary>
		private OracleConnection m_vConnection;

		//////////////////////////////////////////////////////////////////////////////////
		// data type enumerator dictionary
		//////////////////////////////////////////////////////////////////////////////////
		#region data type enumerator dictionary
		static private Dictionary<string, OracleDataTypeEnumeratorInfo> s_vDataTypeEnumeratorInfoDictionary = null;

          /// <summary>
          /// Runs once, before the first use of the class, and fills the name-to-delegate table
          /// that EnumerateObjects dispatches on. Each entry pairs a type name (also the dictionary
          /// key), a provider type constant, the OMO object type the delegates pass to GetObjects,
          /// and the delegate itself. Dictionary.Add throws on a duplicate key, so registering one
          /// name twice would make the type initializer fail and every later use of the class throw
          /// TypeInitializationException.
          /// </summary>
          static OracleDataTypeObjectEnumerator()
          {
               // Created with the default comparer, so lookups are ordinal and case-sensitive: a
               // request for "table" does not find the "Table" entry and is turned into an
               // ArgumentException by EnumerateObjects.
               s_vDataTypeEnumeratorInfoDictionary =
                    new Dictionary<string, OracleDataTypeEnumeratorInfo>();
               
               // One local is reused for every registration; each Add stores the reference current
               // at that moment, so pointing the local at the next entry leaves earlier entries
               // untouched.
               OracleDataTypeEnumeratorInfo field;

               // Connection is the one entry whose delegate defines its result columns itself; its
               // OMO object type is still used, for the single unrestricted GetObjects call that
               // reads the connection details.
               field =  new OracleDataTypeEnumeratorInfo(
                    "Connection",
                    OracleProviderTypes.ConnectionType,
                    OracleDDEXObjectTypes.Connections,
                    OracleConnectionEnumerator);
               // The key is read back from the entry's m_vDataTypeName, so the string given to the
               // constructor is both the lookup key and the name the delegates later pass to
               // GetObjectTypeProperties when they check the node's refresh flag.
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // Listing entries such as Table use a delegate that combines schema, name and
               // category restrictions and can force a database read when the collection's node
               // asks for one.
               field =  new OracleDataTypeEnumeratorInfo(
                    "Table",
                    OracleProviderTypes.TableType,
                    OracleDDEXObjectTypes.Tables,
                    OracleTableEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);
               
               // Child entries such as TableColumn use delegates that send fixed positional
               // restrictions (schema, parent object, optional child name) with no category filter
               // and no discarding of cached collections.
               field =  new OracleDataTypeEnumeratorInfo(
                    "TableColumn",
                    OracleProviderTypes.TableColumnType,
                    OracleDDEXObjectTypes.TableColumns,
                    OracleTableColumnEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "TableIndex",
                    OracleProviderTypes.TableIndexType,
                    OracleDDEXObjectTypes.TableIndexes,
                    OracleTableIndexEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // TableIndexColumn is the deepest table child: its delegate always sends three
               // restriction values and a fourth when present, with the third slot sent as a
               // Package-type restriction.
               field =  new OracleDataTypeEnumeratorInfo(
                    "TableIndexColumn",
                    OracleProviderTypes.TableIndexColumnType,
                    OracleDDEXObjectTypes.TableIndexColumns,
                    OracleTableIndexColumnEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // The constraint delegates, unlike the column, index and trigger ones, call the
               // GetObjects overload that also takes MarkAsRefreshedFromDB.
               field =  new OracleDataTypeEnumeratorInfo(
                    "TableConstraint",
                    OracleProviderTypes.TableConstraintType,
                    OracleDDEXObjectTypes.TableConstraints,
                    OracleTableConstraintEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "TableConstraintColumn",
                    OracleProviderTypes.TableConstraintColumnType,
                    OracleDDEXObjectTypes.TableConstraintColumns,
                    OracleTableConstraintColumnEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "TableTrigger",
                    OracleProviderTypes.TableTriggerType,
                    OracleDDEXObjectTypes.TableTriggers,
                    OracleTableTriggerEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "View",
                    OracleProviderTypes.ViewType,
                    OracleDDEXObjectTypes.Views,
                    OracleViewEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "ViewColumn",
                    OracleProviderTypes.ViewColumnType,
                    OracleDDEXObjectTypes.ViewColumns,
                    OracleViewColumnEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "ViewTrigger",
                    OracleProviderTypes.ViewTriggerType,
                    OracleDDEXObjectTypes.ViewTriggers,
                    OracleViewTriggerEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // Procedure and the ProgramParameter and ProgramColumn entries compare a package
               // restriction with the dummy package name before asking the server for anything.
               field =  new OracleDataTypeEnumeratorInfo(
                    "Procedure",
                    OracleProviderTypes.ProcedureType,
                    OracleDDEXObjectTypes.Procedures,
                    OracleProcedureEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "Function",
                    OracleProviderTypes.FunctionType,
                    OracleDDEXObjectTypes.Functions,
                    OracleFunctionEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "ProgramParameter",
                    OracleProviderTypes.ProgramParameterType,
                    OracleDDEXObjectTypes.ProgramParameters,
                    OracleProgramParameterEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

			// ProgramColumn rows are produced only while the Add Function Import dialog is active;
			// at other times its delegate returns an empty reader with no columns.
			field =  new OracleDataTypeEnumeratorInfo(
				"ProgramColumn",
				OracleProviderTypes.ProgramColumnType,
				OracleDDEXObjectTypes.ProgramColumns,
				OracleProgramColumnEnumerator);
			s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // Package uses the full listing delegate; PackageBody, PackageMethod and the
               // package program entries below are child lookups keyed by schema and package.
               field =  new OracleDataTypeEnumeratorInfo(
                    "Package",
                    OracleProviderTypes.PackageType,
                    OracleDDEXObjectTypes.Packages,
                    OraclePackageEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "PackageBody",
                    OracleProviderTypes.PackageBodyType,
                    OracleDDEXObjectTypes.PackageBodies,
                    OraclePackageBodyEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "PackageMethod",
                    OracleProviderTypes.PackageMethodType,
                    OracleDDEXObjectTypes.PackageMethods,
                    OraclePackageMethodEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // PackageProgramParameter and PackageProgramColumn return nothing for the dummy
               // package, the reverse of the standalone ProgramParameter and ProgramColumn checks.
               field =  new OracleDataTypeEnumeratorInfo(
                    "PackageProgramParameter",
                    OracleProviderTypes.PackageProgramParameterType,
                    OracleDDEXObjectTypes.PackageProgramParameters,
                    OraclePackageProgramParameterEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

			field =  new OracleDataTypeEnumeratorInfo(
				"PackageProgramColumn",
				OracleProviderTypes.PackageProgramColumnType,
				OracleDDEXObjectTypes.PackageProgramColumns,
				OraclePackageProgramColumnEnumerator);
			s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // Synonym is served from the synonym collection of the UI connection context rather
               // than from GetObjects, and pages its rows through the navigation status shared
               // with the Navigation entries below.
               field =  new OracleDataTypeEnumeratorInfo(
                    "Synonym",
                    OracleProviderTypes.SynonymType,
                    OracleDDEXObjectTypes.Synonyms,
                    OracleSynonymEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "Sequence",
                    OracleProviderTypes.SequenceType,
                    OracleDDEXObjectTypes.Sequences,
                    OracleSequenceEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "XMLSchema",
                    OracleProviderTypes.XMLSchemaType,
                    OracleDDEXObjectTypes.XMLSchemas,
                    OracleXMLSchemaEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "Queue",
                    OracleProviderTypes.QueueType,
                    OracleDDEXObjectTypes.Queues,
                    OracleQueueEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "QueueTable",
                    OracleProviderTypes.QueueTableType,
                    OracleDDEXObjectTypes.QueueTables,
                    OracleQueueTableEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "QueueSubscriber",
                    OracleProviderTypes.QueueSubscriberType,
                    OracleDDEXObjectTypes.QueueSubscribers,
                    OracleQueueSubscriberEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);
			 
               field =  new OracleDataTypeEnumeratorInfo(
                    "QueuePropagation",
                    OracleProviderTypes.QueuePropagationType,
                    OracleDDEXObjectTypes.QueuePropagations,
                    OracleQueuePropagationEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "JavaClass",
                    OracleProviderTypes.JavaClassType,
                    OracleDDEXObjectTypes.JavaClasses,
                    OracleJavaClassEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "Assembly",
                    OracleProviderTypes.AssemblyType,
                    OracleDDEXObjectTypes.CLRAssemblies,
                    OracleAssemblyEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // Schema and User are registered with the same delegate, OracleSchemaEnumerator;
               // the two entries differ only in type name, provider type and OMO object type.
               field =  new OracleDataTypeEnumeratorInfo(
                    "Schema",
                    OracleProviderTypes.SchemaType,
                    OracleDDEXObjectTypes.Schemas,
                    OracleSchemaEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // Because the delegate is shared, a User request also uses the Users category
               // filter and the local include/exclude schema filtering; only the OMO object type
               // and the type name used for node properties differ from Schema.
               field =  new OracleDataTypeEnumeratorInfo(
                    "User",
                    OracleProviderTypes.UserType,
                    OracleDDEXObjectTypes.Users,
                    OracleSchemaEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // Role, like AWRSnapshot further down, is not scoped by schema: its delegate reads
               // only the first restriction slot.
               field =  new OracleDataTypeEnumeratorInfo(
                    "Role",
                    OracleProviderTypes.RoleType,
                    OracleDDEXObjectTypes.Roles,
                    OracleRoleEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // The UserDataType delegate discards three cached collection kinds, not one, before
               // listing.
               field =  new OracleDataTypeEnumeratorInfo(
                    "UserDataType",
                    OracleProviderTypes.UserDataTypeType,
                    OracleDDEXObjectTypes.UDTs,
                    OracleUserDataTypeEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "UDTTypeBody",
                    OracleProviderTypes.UDTTypeBodyType,
                    OracleDDEXObjectTypes.UDTTypeBodies,
                    OracleUDTTypeBodyEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "UDTMethod",
                    OracleProviderTypes.UDTMethodType,
                    OracleDDEXObjectTypes.UDTMethods,
                    OracleUDTMethodEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "UDTAttribute",
                    OracleProviderTypes.UDTAttributeType,
                    OracleDDEXObjectTypes.UDTAttributes,
                    OracleUDTAttributeEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "UDTMethodParameter",
                    OracleProviderTypes.UDTMethodParameterType,
                    OracleDDEXObjectTypes.UDTMethodParameters,
                    OracleUDTMethodParameterEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "UDTMethodResult",
                    OracleProviderTypes.UDTMethodResultType,
                    OracleDDEXObjectTypes.UDTMethodResults,
                    OracleUDTMethodResultEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // DBLinkObject and the three Navigation entries carry the Synonyms OMO type, but
               // none of their delegates reads m_vDDEXObjectType, so that value never reaches
               // GetObjects for these names.
               field =  new OracleDataTypeEnumeratorInfo(
                    "DBLinkObject",
                    OracleProviderTypes.DBLinkObjectType,
                    OracleDDEXObjectTypes.Synonyms,
                    OracleDBLinkObjectEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // The Navigation delegate returns an empty table; its effect is to move the synonym
               // paging position and set the connection's refresh flags before the synonym list is
               // enumerated again.
               field =  new OracleDataTypeEnumeratorInfo(
                    "Navigation",
                    OracleProviderTypes.NavigationType,
                    OracleDDEXObjectTypes.Synonyms,
                    OracleSynonymsNavigationEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // NavigationPrevious and NavigationNext each return at most one row, present only
               // when the paging status reports a previous or next page.
               field =  new OracleDataTypeEnumeratorInfo(
                    "NavigationPrevious",
                    OracleProviderTypes.NavigationPreviousType,
                    OracleDDEXObjectTypes.Synonyms,
                    OracleSynonymsPreviousEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "NavigationNext",
                    OracleProviderTypes.NavigationNextType,
                    OracleDDEXObjectTypes.Synonyms,
                    OracleSynonymsNextEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               // The ADDM task and AWR snapshot entries spell out the OMO namespace on the object
               // type; the registration is otherwise the same as the others.
               field =  new OracleDataTypeEnumeratorInfo(
                    "ADDMTask",
                    OracleProviderTypes.ADDMTaskType,
                    Oracle.Management.Omo.OracleDDEXObjectTypes.ADDMTasks,
                    OracleADDMTaskEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

               field =  new OracleDataTypeEnumeratorInfo(
                    "AWRSnapshot",
                    OracleProviderTypes.AWRSnapshotType,
                    Oracle.Management.Omo.OracleDDEXObjectTypes.AWRSnapshots,
                    OracleAWRSnapshotEnumerator);
               s_vDataTypeEnumeratorInfoDictionary.Add(field.m_vDataTypeName, field);

          } // static constructor

		#endregion // data type enumerator dictionary

		//////////////////////////////////////////////////////////////////////////////////
		// enumeration
		//////////////////////////////////////////////////////////////////////////////////
		#region enumeration

		public override DataReader EnumerateObjects(
			string typeName,
			object[] items,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Get lowlevel connection object
			m_vConnection = Connection.GetLockedProviderObject() as OracleConnection;
			// GetLockedProviderObject above is paired with UnlockProviderObject in the finally
			// block, so the lock is released after the delegate returns, throws, or the type name
			// is rejected. Every delegate returns a reader over an in-memory DataTable, so the
			// caller can read it after the lock is gone.
			try
			{
				// Kept in an instance field because the static delegates receive this enumerator
				// as an argument and read the support object from it; the as-cast yields null for
				// any other support type.
				m_vConnectionSupport
					= Connection.ConnectionSupport as OracleConnectionSupport;

				OracleDataTypeEnumeratorInfo oDataTypeEnumeratorInfo;
				// Lookup failures are translated rather than passed on: an unknown name raises
				// KeyNotFoundException and a null name ArgumentNullException, and the bare catch
				// turns either into an ArgumentException that quotes the requested name.
				try
				{
					oDataTypeEnumeratorInfo = s_vDataTypeEnumeratorInfoDictionary[typeName];
				}
				catch
				{
					throw new ArgumentException(
						String.Format("The object type '{0}' is not supported by this enumerator", typeName));
				} // try-catch
				
				// The delegate receives this enumerator, the matching entry and the restrictions,
				// sort and parameters arrays as given; the items argument is not passed on.
				// Restrictions are positional and most delegates index fixed slots, so the array
				// must be at least as long as the highest slot a delegate reads.
				AdoDotNetDataReader oDataReader =
					new AdoDotNetDataReader(
					oDataTypeEnumeratorInfo.m_vDataTypeEnumerator(
					this,
					oDataTypeEnumeratorInfo,
					restrictions,
					sort,
					parameters // params
					));

				// mark the data type as having been retrieved
				OracleCollectionNodeProperties oCollectionNodeProperties
					= m_vConnectionSupport.CollectionsProperties.GetObjectTypeProperties(typeName);
				// GetObjectTypeProperties can return null for a type name; such a type is simply
				// not flagged and the reader is still returned.
				if (oCollectionNodeProperties != null)
				{
					// OracleConnectionEnumerator reads this flag: when the connection node is
					// enumerated again, only visible collections already marked as retrieved get
					// RefreshCollectionFromDB set, which makes their next whole-collection listing
					// go to the database.
					oCollectionNodeProperties.CollectionRetrieved = true;
				} // if

				// The finally block runs before the caller receives this reader, so the provider
				// object is already unlocked when the reader is consumed.
				return
					oDataReader;
			}
			finally
			{
				// Unlock lowlevel connection object
				Connection.UnlockProviderObject();
			} // finally
		} // public EnumerateObjects

		#endregion

		#region data retrieval, adding, updating delegates

		// tables
		//////////////////////////////////////////////////////////////////////////
		// OracleTableEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleTableEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists tables. Slot 0 is the owning schema and slot 1 the table name, and either may
			// be null. The delegate discards the schema context's cached tables, builds OMO
			// restrictions from the two slots, adds the Tables category filter when active, and
			// returns the rows GetObjects produces. The view, procedure, function, package,
			// sequence, XML schema, queue, queue table, Java class, assembly, user-defined type
			// and ADDM task delegates repeat this shape with their own cache kind and filter key.
			OracleConnectionSupport oConnectionSupport
				= enumerator.m_vConnectionSupport;
			// Seeded from the connection-wide ServerDataRefresh flag; the code below can only turn
			// it on, never off, by OR-ing in the collection node's RefreshCollectionFromDB flag.
			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			// Tracing is given only the UI connection's name and runs before any restriction is
			// inspected.
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			// Only the Table collection kind is discarded, for the context chosen by the schema in
			// slot 0; the as-cast passes null when the slot is null or not a string. Other cached
			// kinds in that context are kept.
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.Table);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			// Four cases: no schema and no name lists every table in the connection's included
			// schemas; a name without a schema searches those same schemas; a schema alone lists
			// that schema; a schema and a name target one table. Only the two cases without a name
			// consult the node's refresh flag, so a single-object lookup never forces a database
			// read on its own.
			if (restrictions[0] == null)
			{
				if (restrictions[1] == null)
				{
					// The include and exclude lists are sent together whatever they contain; OMO
					// receives the connection's own schema lists, not values from the restriction
					// slots.
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));

					// Whole-collection listing honours RefreshCollectionFromDB, which
					// OracleConnectionEnumerator sets on previously retrieved visible collections;
					// that forces a database read even while ServerDataRefresh is false.
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						// e.g. ServerDataRefresh false and node flag true gives true; both false
						// keeps false; the node flag cannot cancel a connection-wide refresh.
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}
				else
				{
					// find all in schema
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					// On this path the table name in slot 1 is not turned into a restriction, so
					// the request covers the included schemas as a whole, the same set as the
					// first case, but without consulting the node's refresh flag.
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));
				} // if - else
			}
			else
			{
				// A given schema replaces the include/exclude pair with an exact Schema
				// restriction, so the connection-level schema lists do not narrow this request.
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				// Slot 1 becomes an Object restriction only with a schema present; e.g.
				// {"HR","EMP"} sends Schema=HR and Object=EMP, while {"HR",null} sends Schema=HR
				// alone and may trigger a refresh.
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[1]));
				}
				else
				{
					// Same node lookup as the whole-collection case, keyed by the registered type
					// name; a null result leaves the connection-wide flag as it was.
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}// if - else
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // The persisted connection data holds the category filter chosen for each object
               // kind.
               OracleConnectionPersistentData vConnectionPersistentData
                    = oConnectionSupport.ConnectionPersistentData;

               // The Tables entry may be null when no filter was set up for this kind; that case
               // is handled next.
               vSelectedCategoryFilter
                    = vConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.Tables];

               // A filter contributes only if it exists, is enabled and has non-empty text; a
               // disabled filter is ignored even if its text is set, and an enabled one with empty
               // text adds nothing.
               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         // The filter text is passed to OMO as a Category restriction in addition
                         // to the schema and name restrictions built above.
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;

               // Both values are outputs: GetObjects fills the table and the match count through
               // its ref arguments.
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			// This overload also takes MarkAsRefreshedFromDB, which
			// OracleSynonymsNavigationEnumerator sets to true on paging requests; bRefreshFromDB
			// carries the combined connection and node flags worked out above. Every branch above
			// adds at least one restriction, so the array passed here is never null for tables.
			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			// The reader works over the filled table in memory; consuming it does not touch the
			// server.
			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleTableEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleConnectionEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleConnectionEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Produces a single row describing the connection itself. It clears every cached
			// collection, marks visible collections for redisplay, reads connection details from
			// OMO, flags collections already retrieved so their next listing refreshes from the
			// database, and copies the details and visibility settings into a table with a fixed
			// column order.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			// Tracing is skipped when no UI connection is attached; this is the only delegate that
			// guards the call.
			if (oConnectionSupport.UILConnection != null)
			{
				OracleProviderUtilities.DisplayStatementTracing(
					oConnectionSupport.UILConnection.Name);
			} // if

			// throw away all of the cached collections
			oConnectionSupport.GetOracleUILConnectionCtx(null)
				.ThrowAwayAllCachedCollections();

			// force all visible collections to indicate that they should be refreshed
			oConnectionSupport.RefreshNodesVisbility();

			// Declared outside the using block so the reader created inside it can be returned
			// after the block ends.
			global::System.Data.Common.DbDataReader oDbDataReader = null;
			using (global::System.Data.DataTable oRetrievalDataTable 
                    = new global::System.Data.DataTable())
			{
                    // The table's Locale governs culture-sensitive string comparison when the
                    // table is sorted or filtered; the current culture is used here, as in the
                    // other hand-built tables in this class.
                    oRetrievalDataTable.Locale = CultureInfo.CurrentCulture;

				// The row added further down supplies its values by position, so adding, removing
				// or reordering a column here requires the same change in that value array; the
				// two supported-feature flags stay first.
				oRetrievalDataTable.Columns.Add( // REQUIRED FIRST column
					"IS_JAVA_SUPPORTED",
					typeof(bool));
				oRetrievalDataTable.Columns.Add( // REQUIRED second column
					"IS_XMLTYPE_SUPPORTED",
					typeof(bool));

				oRetrievalDataTable.Columns.Add(
					"Name",
					typeof(string));

				// ID is always filled with 0.
				oRetrievalDataTable.Columns.Add(
					"ID",
					typeof(int));

				oRetrievalDataTable.Columns.Add(
					"DATA_SOURCE",
					typeof(string));

				oRetrievalDataTable.Columns.Add(
					"ROLE",
					typeof(string));

				oRetrievalDataTable.Columns.Add(
					"OWNERSCHEMANAME",
					typeof(string));

				// Sixteen visibility flags follow, one per top-level collection kind, in the same
				// order as the visibility values in the row; queues and queue tables share the
				// single AQ flag.
				oRetrievalDataTable.Columns.Add(
					"TABLES_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"VIEWS_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"PROCEDURES_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"FUNCTIONS_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"PACKAGES_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"SYNONYMS_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"SEQUENCES_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"XML_DATABASE_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"JAVA_CLASSES_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"ASSEMBLIES_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"USER_DATA_TYPES_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"USERS_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"ROLES_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"AQ_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"ADDMTASKS_VISIBLE",
					typeof(bool));
				oRetrievalDataTable.Columns.Add(
					"AWRSNAPSHOTS_VISIBLE",
					typeof(bool));

				// SchemaName is always filled with an empty string. With it the table has 24
				// columns: 2 feature flags, 5 connection fields, 16 visibility flags and this one,
				// matching the 24 values in the row array.
				oRetrievalDataTable.Columns.Add(
					"SchemaName",
					typeof(string));

				// Separate from the retrieval table; OMO allocates it through the ref argument,
				// and it is disposed once its first row has been copied.
				global::System.Data.DataTable oDataTableConnectingDetails = null;
				int nMatchingObjects = 0;
				// Asks OMO for connection details with no restrictions and the refresh argument
				// fixed at true, so the connection-wide ServerDataRefresh flag has no say here;
				// this is the overload without MarkAsRefreshedFromDB.
				oConnectionSupport.UILConnection.OmoConn.GetObjects(
					enumeratorInfo.m_vDDEXObjectType,
					null,
					sort,
					true,
					ref oDataTableConnectingDetails,
					ref nMatchingObjects);

				DataRow oOneDataRow = null;
				// When OMO returns no detail rows, no collection is flagged and the returned
				// reader has the full column set but no rows.
				if (oDataTableConnectingDetails.Rows.Count > 0)
				{
					OracleConnectionNodesVisibility oOracleConnectionNodesVisibility
						= oConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.VisibileCollections;
					// Connections with no saved visibility fall back to the shared default
					// settings object.
					if (oOracleConnectionNodesVisibility == null)
					{
						oOracleConnectionNodesVisibility
							= OracleConnectionNodesVisibility.ConnectionNodesVisibility;
					} // if

					// mark collections as needing to be refreshed
					OracleCollectionNodeProperties oCollectionNodeProperties;
					// A counter-driven switch visits 17 collection kinds in states 0 to 16. nState
					// starts at -1 so the first pass sees 0; state 17 reaches default and ends the
					// loop. Each visible kind yields its node properties, and a hidden kind yields
					// null and is skipped.
					bool bFinished = false;
					int nState = -1;
					while (!bFinished)
					{
						++nState;
						// Reset on every pass so a hidden kind never inherits the previous kind's
						// properties.
						oCollectionNodeProperties = null;
						switch (nState)
						{
							// The state order does not follow the column order; it only decides
							// which node properties are visited, and each kind is visited once.
							case 0: // Tables
								if (oOracleConnectionNodesVisibility.TablesVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.TablesNodeProperties;
								}
								break;
							case 1: // Views
								if (oOracleConnectionNodesVisibility.ViewsVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.ViewsNodeProperties;
								}
								break;
							case 2: // Procedures
								if (oOracleConnectionNodesVisibility.ProceduresVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.ProceduresNodeProperties;
								}
								break;
							case 3: // Functions
								if (oOracleConnectionNodesVisibility.FunctionsVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.FunctionsNodeProperties;
								}
								break;
							case 4: // Packages
								if (oOracleConnectionNodesVisibility.PackagesVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.PackagesNodeProperties;
								}
								break;
							case 5: // UDTs
								if (oOracleConnectionNodesVisibility.UserDataTypesVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.UDTsNodeProperties;
								}
								break;
							case 6: // Synonyms
								if (oOracleConnectionNodesVisibility.SynonymsVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.SynonymsNodeProperties;
								}
								break;
							case 7: // Sequences
								if (oOracleConnectionNodesVisibility.SequencesVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.SequencesNodeProperties;
								}
								break;
							// Queues and queue tables are both governed by AQVisible, so hiding AQ
							// skips both.
							case 8: // Queues
								if (oOracleConnectionNodesVisibility.AQVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.QueuesNodeProperties;
								}
								break;
							case 9: // QueueTables
								if (oOracleConnectionNodesVisibility.AQVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.QueueTablesNodeProperties;
								}
								break;
							case 10: // JavaClasses
								if (oOracleConnectionNodesVisibility.JavaClassesVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.JavaClassesNodeProperties;
								}
								break;
							// XML schemas are governed by XMLDatabaseVisible.
							case 11: // XMLSchemas
								if (oOracleConnectionNodesVisibility.XMLDatabaseVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.XMLSchemasNodeProperties;
								}
								break;
							case 12: // Users
								if (oOracleConnectionNodesVisibility.UsersVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.UsersNodeProperties;
								}
								break;
							case 13: // Roles
								if (oOracleConnectionNodesVisibility.RolesVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.RolesNodeProperties;
								}
								break;
							case 14: // ADDMTasks
								if (oOracleConnectionNodesVisibility.ADDMTasksVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.ADDMTasksNodeProperties;
								}
								break;
							case 15: // AWRSnapshots
								if (oOracleConnectionNodesVisibility.AWRSnapshotsVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.AWRSnapshotsNodeProperties;
								}
								break;
							// Assemblies take the highest state; a new kind would take state 17,
							// and the loop would then end at 18.
							case 16: // Assemblies
								if (oOracleConnectionNodesVisibility.AssembliesVisible)
								{
									oCollectionNodeProperties
										= oConnectionSupport.CollectionsProperties.AssembliesNodeProperties;
								}
								break;
							default:
								bFinished = true;
								oCollectionNodeProperties = null;
								break;
						} // switch
						// Only kinds already retrieved are flagged; a visible collection that was
						// never expanded is left alone. The listing delegates OR
						// RefreshCollectionFromDB into their refresh flag, so each flagged
						// collection is read from the database on its next whole-collection
						// listing.
						if (oCollectionNodeProperties != null
							&& oCollectionNodeProperties.CollectionRetrieved
							)
						{
							oCollectionNodeProperties.RefreshCollectionFromDB = true;
						} // if
					} // while

					// load into datatable
					oOneDataRow = oDataTableConnectingDetails.Rows[0];
					// Only the first detail row is copied. The name comes from the persisted
					// connection name rather than from OMO, and the visibility values come from
					// the settings chosen above, in column order.
					oRetrievalDataTable.Rows.Add(
						new object[]
                          {
                              // REQUIRED FIRST COLUMNS
                              oOneDataRow["IS_JAVA_SUPPORTED"],
                              oOneDataRow["IS_XMLTYPE_SUPPORTED"],
                              //////////
                              oConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                              0, // "ID"
                              oOneDataRow["DATA_SOURCE"],
                              oOneDataRow["ROLE"],
                              oOneDataRow["OWNERSCHEMANAME"],
                              oOracleConnectionNodesVisibility.TablesVisible,
                              oOracleConnectionNodesVisibility.ViewsVisible,
                              oOracleConnectionNodesVisibility.ProceduresVisible,
                              oOracleConnectionNodesVisibility.FunctionsVisible,
                              oOracleConnectionNodesVisibility.PackagesVisible,
                              oOracleConnectionNodesVisibility.SynonymsVisible,
                              oOracleConnectionNodesVisibility.SequencesVisible,
                              oOracleConnectionNodesVisibility.XMLDatabaseVisible,
                              oOracleConnectionNodesVisibility.JavaClassesVisible,
                              oOracleConnectionNodesVisibility.AssembliesVisible,
                              oOracleConnectionNodesVisibility.UserDataTypesVisible,
                              oOracleConnectionNodesVisibility.UsersVisible,
                              oOracleConnectionNodesVisibility.RolesVisible,
                              oOracleConnectionNodesVisibility.AQVisible,
                              oOracleConnectionNodesVisibility.ADDMTasksVisible,
                              oOracleConnectionNodesVisibility.AWRSnapshotsVisible,
                              String.Empty
                          });
				} // if

				// The reader is created while the retrieval table is still inside its using block.
				oDbDataReader = oRetrievalDataTable.CreateDataReader();

				// Disposed on every path, including when it had no rows, since the needed values
				// have already been copied.
				oDataTableConnectingDetails.Dispose();
			} // using
			return
				oDbDataReader;
		} // OracleConnectionEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleTableColumnEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleTableColumnEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
          {
               // Lists columns of a table. Slot 0 (schema) and slot 1 (table, sent as a Member
               // restriction) are always added, even when null; slot 2, a column name, becomes an
               // Object restriction only when present. No cached collection is discarded and no
               // category filter applies, so the array sent always has two or three entries.
               OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
               OracleProviderUtilities.DisplayStatementTracing(
                    oConnectionSupport.UILConnection.Name);

               // set up the restrictions
               List<OracleDDEXRestriction> oDDEXRestrictionList
                    = new List<OracleDDEXRestriction>(2);

               oDDEXRestrictionList.Add(
                    new OracleDDEXRestriction(
                    OracleDDEXRestrictionType.Schema,
                    restrictions[0]));
               oDDEXRestrictionList.Add(
                    new OracleDDEXRestriction(
                    OracleDDEXRestrictionType.Member,
                    restrictions[1]));
               // e.g. {"HR","EMP",null} asks for every column of HR.EMP, while {"HR","EMP","SAL"}
               // narrows the result to that column.
               if (restrictions[2] != null)
               {
                    oDDEXRestrictionList.Add(
                         new OracleDDEXRestriction(
                         OracleDDEXRestrictionType.Object,
                         restrictions[2]));
               }

               OracleDDEXRestriction[] oDDEXRestrictions
                    = oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;
			
               // Uses the overload without MarkAsRefreshedFromDB; only ServerDataRefresh decides
               // whether the server is consulted, and no node refresh flag is read.
               oConnectionSupport.UILConnection.OmoConn.GetObjects(
                    enumeratorInfo.m_vDDEXObjectType,
                    oDDEXRestrictions,
                    sort,
                    oConnectionSupport.ServerDataRefresh,
                    ref oDataTable,
                    ref nMatchingObjects);

               global::System.Data.Common.DbDataReader oDbDataReader
                    = oDataTable.CreateDataReader();

               return oDbDataReader;
          } // OracleTableColumnEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleViewEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleViewEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists views with the same four-case restriction logic as the table listing; only the
			// View cache kind and the Views category filter differ. A change to the case logic in
			// one listing delegate has to be repeated in each of the others that share it.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			// Only cached View collections for the slot-0 schema context are discarded.
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.View);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			// Case split on slot 0 (schema) and slot 1 (view name), as for tables: only the two
			// name-less cases read the node's refresh flag.
			if (restrictions[0] == null)
			{
				if (restrictions[1] == null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));

					// Looked up by the registered name "View"; a null result leaves the
					// connection-wide flag as it was.
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}
				else
				{

					// find all in schema
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					// As for tables, a view name in slot 1 is not sent when no schema is given.
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));
				} // if - else
			}
			else
			{

				// A schema restricts exactly, replacing the connection's include/exclude schema
				// lists.
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[1]));
				}
				else
				{
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}// if - else
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               OracleConnectionPersistentData vConnectionPersistentData
                    = oConnectionSupport.ConnectionPersistentData;

               // Uses the Views key; each listing delegate reads only its own filter kind, so a
               // Tables filter never affects this request.
               vSelectedCategoryFilter
                    = vConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.Views];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			// Passes both the combined refresh flag and MarkAsRefreshedFromDB, like the table
			// listing.
			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleViewEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleViewColumnEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleViewColumnEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists columns of a view with the same fixed slots as table columns: schema, view as
			// Member, and an optional column name as Object.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[1]));
			// Slot 2 is optional; with it null, every column of the view is returned.
			if (restrictions[2] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[2]));
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			// Uses ServerDataRefresh alone; the view node's refresh flag plays no part in child
			// lookups.
			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleViewColumnEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleTableIndexEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleTableIndexEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists indexes of a table: schema and table (as Member) are always sent, an index
			// name in slot 2 only when given.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[1]));
			if (restrictions[2] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[2]));
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			// The overload without MarkAsRefreshedFromDB is used for index lookups.
			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleTableIndexEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleTableIndexColumnEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleTableIndexColumnEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists index columns. Slots 0, 1 and 2 are always sent, as Schema, Member and Package
			// restrictions, and slot 3 as Object only when present, so the request carries three
			// or four restrictions and the array needs at least four slots.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(3);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[1]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Package,
				restrictions[2]));
			// e.g. {"A","B","C",null} sends three restrictions; a non-null fourth value narrows
			// the result to one column.
			if (restrictions[3] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[3]));
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleTableIndexColumnEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleTableConstraintEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleTableConstraintEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists constraints of a table. Slot 3, a constraint-type value, is read only when
			// slot 2 is present, so a type alone never narrows the result: {"S","T",null,"P"}
			// sends just Schema and Member, while {"S","T","C","P"} sends all four.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[1]));
			if (restrictions[2] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[2]));
				// Slot 3 is not read at all when slot 2 is null, so a three-slot array is enough
				// for that case.
				if (restrictions[3] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ConstraintType,
						restrictions[3]));
				}
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			// Unlike the column, index and trigger lookups, constraints use the overload that also
			// passes MarkAsRefreshedFromDB.
			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleTableConstraintEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleTableConstraintColumnEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleTableConstraintColumnEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists constraint columns. Schema and table are always sent; slot 2 is sent as a
			// Package restriction only when present, and slot 3 as Object only when slot 2 was
			// also present.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(3);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[1]));
			if (restrictions[2] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Package,
					restrictions[2]));
				// Nested check: a value in slot 3 without slot 2 is ignored.
				if (restrictions[3] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[3]));
				}
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			// Like the constraint lookup, this passes MarkAsRefreshedFromDB as well as
			// ServerDataRefresh.
			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleTableConstraintColumnEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleTableTriggerEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleTableTriggerEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists triggers on a table using schema, table as Member, and an optional trigger
			// name in slot 2.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[1]));
			if (restrictions[2] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[2]));
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleTableTriggerEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleViewTriggerEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleViewTriggerEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Same restriction shape as the table trigger lookup, sent with the ViewTriggers
			// object type.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[1]));
			if (restrictions[2] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[2]));
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleViewTriggerEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleProcedureEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleProcedureEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{

			// Lists standalone procedures. Slot 1 may carry a package restriction: when it is set,
			// only the dummy package name lets the listing proceed and any other value returns an
			// empty reader. Past that check the delegate follows the table listing's four cases
			// with the StoredProcedure cache kind and the Procedures filter.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// if the restrictions contain a restriction for a package
			// and it does not map to the dummy package, return an empty
			// datatable without getting further dictionary information.
			// Doing this will help to avoid exceptions on the server that
			// the package does not exist.
			if (restrictions[1] != null)
			{
				// A new mapper is created per call and asked for the StoredProcedure restriction
				// at index 0, given the single value from slot 1.
				OracleObjectRestrictionMapper vRestrictionMap
					= new OracleObjectRestrictionMapper();

				// map specific restrictions
				object[] restrictValues = { restrictions[1] };
				// The result is cast with as, so a value that is not a string yields null.
				string restrictedPackage =
					vRestrictionMap.MapValuesToRestriction(
					"StoredProcedure",
					0,
					restrictValues) as string;

				// release the mapped object, since we are done with it.
				vRestrictionMap = null;

				// The comparison is exact and case-sensitive; only this literal continues to the
				// server query.
				if (!restrictedPackage.Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_"))
				{
					// A new DataTable with no columns, so the caller gets a reader with no fields
					// and no rows.
					return new global::System.Data.DataTable()
						.CreateDataReader();
				} // if
			}// if

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			// Discarding happens only after the dummy-package check has passed, so a rejected
			// package leaves the cache as it was.
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.StoredProcedure);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			// From here slot 1, if set, holds the dummy package name and is treated like the
			// object name in the table listing: sent as Object when a schema is given, not sent
			// otherwise.
			if (restrictions[0] == null)
			{
				if (restrictions[1] == null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));

					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}
				else
				{

					// find all in schema
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));
				} // if - else
			}
			else
			{

				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[1]));
				}
				else
				{
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}// if - else
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // Procedures use their own filter key.
               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.Procedures];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			// Same fetch as the table listing, with both refresh arguments.
			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleProcedureEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleFunctionEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleFunctionEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists standalone functions with the table listing's four cases, the Function cache
			// kind and the Functions filter. Unlike the procedure listing, slot 1 is not compared
			// with the dummy package.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.Function);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			// Slot 0 is the schema and slot 1 the function name, split into the same four cases as
			// tables.
			if (restrictions[0] == null)
			{
				if (restrictions[1] == null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));

					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}
				else
				{

					// find all in schema
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));
				} // if - else
			}
			else
			{

				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				// With a schema, a function name becomes the single Object restriction and the
				// node refresh flag is not read.
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[1]));
				}
				else
				{
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}// if - else
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // Functions filter key, separate from the Procedures one.
               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.Functions];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleFunctionEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleProgramParameterEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleProgramParameterEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists parameters of standalone programs. Slot 1 is mapped as for procedures, and
			// anything other than the dummy package returns an empty reader; unlike the procedure
			// listing, the mapping runs even when slot 1 is null.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			OracleObjectRestrictionMapper vRestrictionMap
				= new OracleObjectRestrictionMapper();

			// map specific restrictions
			object[] restrictValues = { restrictions[1] };
			string restrictedPackage =
				vRestrictionMap.MapValuesToRestriction(
				"StoredProcedure",
				0,
				restrictValues) as string;

			// release the mapped object, since we are done with it.
			vRestrictionMap = null;

			#region handle case where package is not the dummy package
			// Any other mapped value, including a real package name, stops here without a server
			// query.
			if (!restrictedPackage.Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_"))
			{
				return new global::System.Data.DataTable()
					.CreateDataReader();
			} // if
			#endregion //handle case where package is not the dummy package

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			// Past the check, slot 0 is sent as Schema, slot 1 (the dummy package name) as Member,
			// and slot 2 as Object only when present.
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[1]));
			if (restrictions[2] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[2]));
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			// ServerDataRefresh alone decides refresh; there is no cache discard or category
			// filter.
			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleProgramParameterEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleProgramColumnEnumerator
		private static global::System.Data.Common.DbDataReader
		OracleProgramColumnEnumerator(
		OracleDataTypeObjectEnumerator    enumerator,
		OracleDataTypeEnumeratorInfo      enumeratorInfo,
		object[]                          restrictions,
		string                            sort,
		object[]                          parameters
		)
		{
			// Lists result columns of standalone programs, but only while the Add Function Import
			// dialog is active and only for the dummy package; every other case returns an empty
			// reader with no columns. It then sets the REF CURSOR configuration on the OMO
			// connection before fetching.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			#region handle case when not in addfunctionimportdialog
			// Checked before any restriction is read, so outside that dialog the restrictions
			// array is not touched.
			if (!OracleProviderUtilities.IsInAddFunctionImportDialog())
				return new global::System.Data.DataTable().CreateDataReader();
			#endregion //handle case when not in addfunctionimportdialog

			OracleObjectRestrictionMapper vRestrictionMap
				= new OracleObjectRestrictionMapper();

			// map specific restrictions
			object[] restrictValues = { restrictions[1] };
			string restrictedPackage =
				vRestrictionMap.MapValuesToRestriction(
				"StoredProcedure",
				0,
				restrictValues) as string;

			// release the mapped object, since we are done with it.
			vRestrictionMap = null;

			#region handle case where package is not the dummy package
			// Same dummy-package gate as the standalone parameter lookup.
			if (!restrictedPackage.Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_"))
			{
				return new global::System.Data.DataTable()
					.CreateDataReader();
			} // if
			#endregion //handle case where package is not the dummy package

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[1]));
			if (restrictions[2] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[2]));
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();

			// set App.config for REF CURSOR support when using managed client
			string sAppConfig = Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetAppConfigforActiveEntityDesigner();
			// The configuration string is stored on the shared OMO connection before GetObjects
			// and stays there for later calls until assigned again.
			oConnectionSupport.UILConnection.OmoConn.AppConfigForREFCursorInfo = sAppConfig;
			
			int nMatchingObjects = 0;
			global::System.Data.DataTable oDataTable = null;

			// Refresh is fixed at false, so the connection-wide ServerDataRefresh flag is ignored
			// for program columns.
			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				false,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleProgramColumnEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OraclePackageEnumerator
		private static global::System.Data.Common.DbDataReader
			OraclePackageEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists packages with the table listing's four cases, the Package cache kind and the
			// Packages filter.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.Package);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			if (restrictions[0] == null)
			{
				if (restrictions[1] == null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));

					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}
				else
				{

					// find all in schema
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));
				} // if - else
			}
			else
			{

				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				// With a schema, slot 1 is a package name sent as Object.
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[1]));
				}
				else
				{
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}// if - else
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // Packages filter key.
               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.Packages];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OraclePackageEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OraclePackageBodyEnumerator
		private static global::System.Data.Common.DbDataReader
			OraclePackageBodyEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Looks up a package body with slot 0 as Schema and slot 1 as Object, both always sent
			// even when null; it uses the overload that also passes MarkAsRefreshedFromDB.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Object,
				restrictions[1]));

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OraclePackageBodyEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OraclePackageMethodEnumerator
		private static global::System.Data.Common.DbDataReader
			OraclePackageMethodEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists methods of packages. Without a schema only the include/exclude schema lists
			// are sent and slots 1 to 3 are ignored. With a schema, slots 1, 2 and 3 are sent as
			// Package, Overload and Object restrictions when non-null.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			// No cache discard, category filter or node refresh flag applies to method lookups.
			if (restrictions[0] == null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.IncludeSchema,
					oConnectionSupport.UILConnection.IncludeSchemaNames));
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.ExcludeSchema,
					oConnectionSupport.UILConnection.ExcludeSchemaNames));
			}
			else
			{
				// force an empty set to be returned if the package name is the hidden 
				// dummy package name ("_DDEX_PROVIDER_DUMMY_PACKAGE_") (as with 
				// subprograms) AND the method name is the hidden public method name
				// ("_DDEX_PROVIDER_DUMMY_METHOD_")
				if (restrictions.Length == 4)
				{
					// Only a four-slot array is checked; the dummy package together with the dummy
					// method name yields an empty reader, while the dummy package with any other
					// method name continues.
					if (restrictions[1].Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_")
						&& restrictions[3].Equals("_DDEX_PROVIDER_DUMMY_METHOD_"))
					{
						return new global::System.Data.DataTable()
							.CreateDataReader();
					}
				} // if

				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				// Each of slots 1 to 3 is optional, but slot 3 is read on this path regardless, so
				// the array needs four slots whenever a schema is given; e.g.
				// {"HR","PKG",null,null} lists every method of HR.PKG.
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Package,
						restrictions[1]));
				}
				if (restrictions[2] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Overload,
						restrictions[2]));
				}
				if (restrictions[3] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[3]));
				}
			} // if - else

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			// Refresh is fixed at false and mark-as-refreshed at true, so neither connection flag
			// affects method lookups.
			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				false,
				true,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OraclePackageMethodEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OraclePackageProgramParameterEnumerator
		private static global::System.Data.Common.DbDataReader
			OraclePackageProgramParameterEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists parameters of a method in a real package. The dummy package returns an empty
			// reader here, the opposite of the standalone parameter delegate, which serves only
			// the dummy package. Slot 2 goes out as SubMember and slot 3 as Member, an order that
			// differs from the user-defined type method parameters.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			#region handle case where package is dummy package
			// Compared exactly and case-sensitively with the dummy package name before any
			// restriction is built.
			if (((string)restrictions[1]).Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_"))
			{
				return new global::System.Data.DataTable()
					.CreateDataReader();
			} // if
			#endregion //handle case where package is dummy package

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Package,
				restrictions[1]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.SubMember,
				restrictions[2]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[3]));
			// Slot 4 is optional, but all of slots 0 to 4 are read, so the array needs at least
			// five entries.
			if (restrictions[4] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[4]));
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();

			int nMatchingObjects = 0;
			global::System.Data.DataTable oDataTable = null;

			// Same fixed refresh arguments as the package method lookup.
			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				false,
				true,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OraclePackageProgramParameterEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OraclePackageProgramColumnEnumerator
		private static global::System.Data.Common.DbDataReader
		OraclePackageProgramColumnEnumerator(
		OracleDataTypeObjectEnumerator    enumerator,
		OracleDataTypeEnumeratorInfo      enumeratorInfo,
		object[]                          restrictions,
		string                            sort,
		object[]                          parameters
		)
		{
			// Lists result columns of a method in a real package: only while the Add Function
			// Import dialog is active, and not for the dummy package. Restriction slots match the
			// package parameter lookup, and the REF CURSOR configuration is set on the OMO
			// connection before the fetch.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			#region handle case when not in addfunctionimportdialog
			if (!OracleProviderUtilities.IsInAddFunctionImportDialog())
				return new global::System.Data.DataTable().CreateDataReader();
			#endregion //handle case when not in addfunctionimportdialog

			#region handle case where package is dummy package
			if (((string)restrictions[1]).Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_"))
			{
				return new global::System.Data.DataTable()
					.CreateDataReader();
			} // if
			#endregion //handle case where package is dummy package

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Package,
				restrictions[1]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.SubMember,
				restrictions[2]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[3]));
			if (restrictions[4] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[4]));
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();

			// set App.config for REF CURSOR support when using managed client
			string sAppConfig = Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetAppConfigforActiveEntityDesigner();
			oConnectionSupport.UILConnection.OmoConn.AppConfigForREFCursorInfo = sAppConfig;

			int nMatchingObjects = 0;
			global::System.Data.DataTable oDataTable = null;

			// Refresh fixed at false through the six-argument overload; unlike the package
			// parameter lookup, no mark-as-refreshed value is passed.
			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				false,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OraclePackageProgramColumnEnumerator 


		//////////////////////////////////////////////////////////////////////////////////
		// helper methods for synonym enumeration
		//////////////////////////////////////////////////////////////////////////////////
		#region helper methods for synonym enumeration

		private static void FillSynDtbl(
			System.Data.DataTable dtbl, 
			Synonym syn,
               bool refresh)
		{
			// Adds one row by position: owner, synonym name, the refresh flag, referenced owner,
			// referenced object name, object type and database link. The order must match the
			// columns of the table passed in, which is the connection support's SynonymsDataTable.
			dtbl.Rows.Add(new object[] 
                   {
                        syn.OwnerSchemaName, 
                        syn.Name,
                        refresh,
                        syn.ObjectOwner, 
                        syn.ObjectName, 
                        syn.ObjectType,
                        syn.DBLink
                   });
		}

		#endregion //

		//////////////////////////////////////////////////////////////////////////
		// OracleSynonymEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleSynonymEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists synonyms from the UI connection context's synonym collection instead of
			// GetObjects. Without a schema it returns one page of the full list, chosen by the
			// shared navigation status and optionally narrowed by the category filter; with a
			// schema it returns that schema's synonyms, or the one named in slot 1. It fills the
			// shared SynonymsDataTable and resets the pending navigation request to Refresh before
			// returning. strRtn names the routine in activity-log messages.
			string strRtn = "OracleDataTypeObjectEnumerator.OracleSynonymEnumerator";

			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);

			// Unlike the other listing delegates, no node refresh flag is read; only
			// ServerDataRefresh decides whether to refresh.
			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			// A table owned by the connection support object and reused across calls; it is
			// cleared before each fill, and some paths replace the local with a filtered copy.
			System.Data.DataTable oDataTable
				= oConnectionSupport.SynonymsDataTable;
			global::System.Data.Common.DbDataReader oDbDataReader;
			// Page bounds and element count, filled from the navigation status on the paged path.
			int nStartIndex = -1, nEndIndex = -1, nElementCount = 0;

			// Though named like a field, this local refers to the paging status shared with the
			// navigation delegates.
			OracleObjectsNavigationStatus m_vSynonymsNavigationStatus
				= oConnectionSupport.SynonymsNavigationStatus;

			oDataTable.Clear();

			SynonymCollection vSynonymCol;

			// Three ways to get the collection: a refresh with schema and name refreshes that one
			// synonym, a refresh otherwise re-fetches the whole collection with true as first
			// argument, and no refresh fetches it with false.
			if (bRefreshFromDB)
			{
				if(restrictions[0] != null && restrictions[1] != null)
				{
					vSynonymCol = vUILConnectionCtx.GetSynonyms();
					string strRestrict0 = restrictions[0] as string;
					string strRestrict1 = restrictions[1] as string;
					// GetSynonym takes the name first and the schema second.
					Synonym vSyn = vUILConnectionCtx.GetSynonym(strRestrict1, strRestrict0);
					// A synonym that cannot be found, or whose state is Unknown, is logged as an
					// error and not refreshed; the listing still proceeds with the collection
					// already fetched.
					if ((vSyn == null) || (vSyn.State == ObjectState.Unknown))
					{
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
							strRtn, String.Format("Cannot Refresh synonym object: {0}.{1}. Synonym object does not exist in the database", strRestrict0, strRestrict1) ,
							0, null);
					}
					else
					{
                         try
                         {
                              //If the synonym has not been intialized with the proper 
                              //information to construct a full name, call the
                              //initialize method (with default parameters) to set up
                              //this information.  Mimics behavior for other types of
                              //objects -- allows for a refresh even if the object has
                              //never appeared in list.
                              if (!vSyn.IsInitialized)
                              {
                                   // Initialize runs only for a synonym not yet set up, and always
                                   // before Refresh.
                                   vSyn.Initialize();
                              }
                              vSyn.Refresh();
                         }
                         catch (OmoException vException)
                         {
                              // OMO failures are written to the debug output and the activity log
                              // and then swallowed, so the call still returns rows.
                              OracleSVCDbg.WriteLine(vException);
                              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                   strRtn, "Synonym no longer exists in the database" ,
                                   0, vException);
                         }
                         catch (Exception vException)
                         {
                              // Any other exception is handled the same way; neither failure
                              // reaches EnumerateObjects.
                              OracleSVCDbg.WriteLine(vException);
                              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                   strRtn, "Exception when launching Synonym Designer for existing synonym object" ,
                                   0, vException);
                         }
					}
				}
				else
				{
					// Always refresh the navigation list
					vSynonymCol = vUILConnectionCtx.GetSynonyms(true, false);
				}
			}
			else
			{
				vSynonymCol = vUILConnectionCtx.GetSynonyms(false, false);
			}

			// When no refresh was asked for, the per-row refresh flag takes MarkAsRefreshedFromDB
			// instead; OracleSynonymsNavigationEnumerator sets that to true on paging requests, so
			// paged rows are still marked as refreshed.
			if (!bRefreshFromDB)
			{
				bRefreshFromDB = oConnectionSupport.MarkAsRefreshedFromDB; 
			}

			string strSelector = null;
			OracleCategoryFilter vSelectedCategoryFilter;
			// The category filter is read only when schema or name is missing; a full schema.name
			// lookup ignores it.
			if (restrictions[0] == null || restrictions[1] == null)
			{
				vSelectedCategoryFilter
					= oConnectionSupport.ConnectionPersistentData.CategoryFiltersDictionary[
					OracleFilterCategoryType.Synonyms];
				if (vSelectedCategoryFilter != null
					&& !vSelectedCategoryFilter.Disabled)
				{
					// The filter text is later used as a DataView RowFilter expression, so it must
					// be valid DataColumn expression syntax over the synonym table's columns.
					strSelector = vSelectedCategoryFilter.FilterString;
				}
			}

			// No schema: the paged path over all synonyms. A page is the half-open window from
			// StartIndex up to, but not including, EndIndex.
			if (restrictions[0] == null)
			{
				if (strSelector != null && strSelector.Length>0)
				{
					// With a filter, every synonym is loaded first so the filter and the paging
					// work over the filtered set rather than the whole collection.
					for (int idx=0; idx<vSynonymCol.Count; idx++)
					{
						FillSynDtbl(oDataTable, vSynonymCol[idx], bRefreshFromDB);
					}
					using(System.Data.DataView dataView = new System.Data.DataView(oDataTable))
					{

						System.Data.DataRow row = null;
						dataView.RowFilter = strSelector;
						// The element count stored in the shared status is the filtered count, so
						// page bounds are computed against matching rows only.
						nElementCount = m_vSynonymsNavigationStatus.ElementCount = dataView.Count;
						// An AddNode request moves the page to the one holding the newly added
						// synonym, if it can be found.
						if (m_vSynonymsNavigationStatus.NavigationRequestRefreshType
							== OracleObjectsNavigationRequestRefreshType.AddNode)
						{
							OracleAddNodeItem vAddNodeItem = oConnectionSupport.AddNodeItem;
							int nIndex = -1;
							Synonym vSyn = vUILConnectionCtx.GetSynonym(
								vAddNodeItem.ObjectName, vAddNodeItem.ObjectSchema);
							if (vSyn != null)
							{
								// Find needs a sort on the key columns, and the search keys are
								// given in the same order, owner then name. The sort also reorders
								// the view, so the page below is taken in owner, name order.
								dataView.Sort = "OWNER, SYNONYM_NAME";
								// Find returns -1 when no row matches, which falls through to
								// recomputing the has-next and has-previous flags.
								nIndex = dataView.Find(
									new object[]{vAddNodeItem.ObjectSchema, vAddNodeItem.ObjectName});
							}

							if (nIndex != -1)
							{
								m_vSynonymsNavigationStatus.MoveToIndex(nIndex);
							}
							else
							{
								m_vSynonymsNavigationStatus.UpdateHasNext_HasPrevious();
							}
						}

						nStartIndex = m_vSynonymsNavigationStatus.StartIndex;
						nEndIndex = m_vSynonymsNavigationStatus.EndIndex;                         
						// Bounds are clamped only from above; e.g. with 130 matching rows and a
						// window of 100 to 200, the window becomes 100 to 130 and 30 rows are
						// returned.
						if (nStartIndex > nElementCount)
						{
							nStartIndex = nElementCount;
						}
						if (nEndIndex > nElementCount)
						{
							nEndIndex = nElementCount;
						}
						// Rows added to the table are in Added state; accepting and then marking
						// only the window's rows as Modified lets the ModifiedCurrent state filter
						// keep exactly that page. In the 130-row example, 30 rows become Modified
						// and the other 100 stay Added and are dropped.
						for (int idx = nStartIndex; idx < nEndIndex; idx++)
						{
							row = dataView[idx].Row;
							// Necessary to trick the function into thinking that this is a new data row
							row.AcceptChanges();
							row.SetModified();
						}

						// RowStateFilter and RowFilter both apply, so the view now shows only the
						// filtered rows of the current page.
						dataView.RowStateFilter = System.Data.DataViewRowState.ModifiedCurrent;
						// ToTable copies the visible rows into a new table; the local now points
						// at that copy while the shared table keeps every row loaded above.
						System.Data.DataTable dataTable = dataView.ToTable();
						oDataTable = dataTable;
					 }
				}
				else
				{
					// Without a filter no DataView is needed: the count is the full collection
					// size and only the page's synonyms are written to the table.
					nElementCount
						= m_vSynonymsNavigationStatus.ElementCount
						= vSynonymCol.Count;

					if (m_vSynonymsNavigationStatus.NavigationRequestRefreshType
						== OracleObjectsNavigationRequestRefreshType.AddNode)
					{
						OracleAddNodeItem vAddNodeItem = oConnectionSupport.AddNodeItem;
						Synonym vSyn = vUILConnectionCtx.GetSynonym(
							vAddNodeItem.ObjectName, vAddNodeItem.ObjectSchema);
						if (vSyn != null)
						{
							// The index is the synonym's position in the unfiltered collection,
							// matching how this path pages.
							int nIndex = vSynonymCol.IndexOf(vSyn);
							m_vSynonymsNavigationStatus.MoveToIndex(nIndex);
						}
						else
						{
							m_vSynonymsNavigationStatus.UpdateHasNext_HasPrevious();
						}
					}

					nStartIndex = m_vSynonymsNavigationStatus.StartIndex;
					nEndIndex = m_vSynonymsNavigationStatus.EndIndex;                         
					if (nStartIndex > nElementCount)
					{
						nStartIndex = nElementCount;
					}
					if (nEndIndex > nElementCount)
					{
						nEndIndex = nElementCount;
					}
					// e.g. with 250 synonyms and a window of 200 to 300, the window is clamped to
					// 200 to 250 and 50 rows are written.
					for (int idx = nStartIndex; idx < nEndIndex; idx++)
					{
						FillSynDtbl(oDataTable, vSynonymCol[idx], bRefreshFromDB);
					}
				}
                    if (m_vSynonymsNavigationStatus.NavigationRequestRefreshType
     					    == OracleObjectsNavigationRequestRefreshType.AddNode
                        && !m_vSynonymsNavigationStatus.HasPrevious)
                    {
                         //
                         // We're refreshing on an add (not on initial load or navigation)
                         // and there is nothing in the previous set.  This means that when
                         // we collapse this node, the user 
                         // should see the previous [...] element in the tree.  For this
                         // to work, we hook up a handler for the previous synonyms node
                         // on the explorer hierarchy.
                         //
                         IVsUIHierarchy hierarchy = oConnectionSupport.ExplorerConnection.Hierarchy as IVsUIHierarchy;
                        // The handler is given an accessor over the connection's explorer
                        // hierarchy, cast with as to IVsUIHierarchy.
                        OracleUpdatePreviousSynonymsNodeEventHandler synonymUpdatePreviousNodeEventHandler
     					     = new OracleUpdatePreviousSynonymsNodeEventHandler(
                              new DataViewHierarchyAccessor(hierarchy)
                              );
                    }
			}
			else
			{
				// Schema given but no name: every synonym owned by that schema, with no paging.
				if (restrictions[1] == null)
				{
					ArrayList arrSynonyms = new ArrayList();
					string strSchema = restrictions[0] as string;
					foreach (Synonym vSyn in vSynonymCol)
					{
						// string.Compare is culture-sensitive and case-sensitive, so the schema in
						// slot 0 must match the stored owner's case; e.g. "hr" does not match
						// "HR".
						if (string.Compare(vSyn.OwnerSchemaName, strSchema)==0)
						{
							arrSynonyms.Add(vSyn);
						}
					}

					for (int idx=0; idx<arrSynonyms.Count; idx++)
					{
						FillSynDtbl(oDataTable, arrSynonyms[idx] as Synonym, bRefreshFromDB);
					}

					// The category filter is applied after the schema selection, again as a
					// RowFilter; the result is a copy, leaving the shared table unfiltered.
					if (strSelector != null && strSelector.Length > 0)
					{
                              using (System.Data.DataView dataView = new System.Data.DataView(oDataTable))
                              {
                                   dataView.RowFilter = strSelector;
                                   System.Data.DataTable dataTable = dataView.ToTable();
                                   oDataTable = dataTable;
                              }
					}

					arrSynonyms = null;
				}
				else // Both schema and name specified
				{
					// The collection is keyed by the quoted full name; e.g. slots HR and EMP_SYN
					// look up the key "HR"."EMP_SYN".
					Synonym vSyn = vSynonymCol[
						"\"" + (restrictions[0] as string) + "\".\"" 
						+ (restrictions[1] as string) + "\""];  // the quotes have to be added back on
					// Only a synonym in Valid state produces a row; a missing or invalid one
					// yields an empty result.
					if ((vSyn != null)
						&& (vSyn.State == ObjectState.Valid))
					{
						FillSynDtbl(oDataTable, vSyn, bRefreshFromDB);
					}
				}
			}

			// Reset on every call so an AddNode or paging request is acted on once; the next
			// enumeration without a new request behaves as a plain refresh.
			m_vSynonymsNavigationStatus.NavigationRequestRefreshType
				= OracleObjectsNavigationRequestRefreshType.Refresh;
			oDbDataReader = oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleSynonymEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleSequenceEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleSequenceEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists sequences with the table listing's four cases, the Sequence cache kind and the
			// Sequences filter.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.Sequence);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			if (restrictions[0] == null)
			{
				if (restrictions[1] == null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));

					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}
				else
				{

					// find all in schema
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));
				} // if - else
			}
			else
			{

				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				// With a schema, a sequence name in slot 1 becomes an Object restriction and no
				// node flag is consulted.
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[1]));
				}
				else
				{
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}// if - else
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // Sequences filter key.
               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.Sequences];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleSequenceEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleXMLSchemaEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleXMLSchemaEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists XML schemas with the table listing's four cases, the XmlSchema cache kind and
			// the XMLSchemas filter; slot 1 holds the XML schema's name.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.XmlSchema);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			if (restrictions[0] == null)
			{
				if (restrictions[1] == null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));

					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}
				else
				{

					// find all in schema
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));
				} // if - else
			}
			else
			{

				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				// With a database schema in slot 0, the XML schema name in slot 1 is sent as
				// Object.
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[1]));
				}
				else
				{
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}// if - else
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.XMLSchemas];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleXMLSchemaEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleQueueEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleQueueEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists queues with the table listing's four cases, the Queue cache kind and the
			// Queues filter.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.Queue);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			if (restrictions[0] == null)
			{
				if (restrictions[1] == null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));

					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}
				else
				{

					// find all in schema
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));
				} // if - else
			}
			else
			{

				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[1]));
				}
				else
				{
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}// if - else
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // Queues filter key.
               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.Queues];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

			OracleDDEXRestriction[] oDDEXRestrictions
				= (oDDEXRestrictionList.Count > 0)
				? oDDEXRestrictionList.ToArray()
				: null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleQueueEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleQueueTableEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleQueueTableEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists queue tables with the table listing's four cases, the QueueTable cache kind
			// and the QueueTables filter.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.QueueTable);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			if (restrictions[0] == null)
			{
				if (restrictions[1] == null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));

					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}
				else
				{

					// find all in schema
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));
				} // if - else
			}
			else
			{

				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[1]));
				}
				else
				{
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}// if - else
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // The QueueTables filter key is separate from the Queues one, although both
               // collections share one visibility flag on the connection node.
               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.QueueTables];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

			OracleDDEXRestriction[] oDDEXRestrictions
				= (oDDEXRestrictionList.Count > 0)
				? oDDEXRestrictionList.ToArray()
				: null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleQueueTableEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleQueueSubscriberEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleQueueSubscriberEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists subscribers of a queue: slot 0 as Schema and slot 1 as a Package restriction,
			// both always sent even when null; there is no optional third slot.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(1);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Package,
				restrictions[1]));

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;
			
               oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleQueueSubscriberEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleQueuePropagationEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleQueuePropagationEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Same two-slot shape as the subscriber lookup, sent with the QueuePropagations object
			// type.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Package,
				restrictions[1]));

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;
			
               oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleQueuePropagationEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleJavaClassEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleJavaClassEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists Java classes with the table listing's four cases, the JavaClass cache kind and
			// the JavaClasses filter.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.JavaClass);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			if (restrictions[0] == null)
			{
				if (restrictions[1] == null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));

					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}
				else
				{

					// find all in schema
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));
				} // if - else
			}
			else
			{

				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[1]));
				}
				else
				{
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}// if - else
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // JavaClasses filter key.
               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.JavaClasses];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleJavaClassEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleAssemblyEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleAssemblyEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists assemblies with the table listing's four cases, the CLRAssembly cache kind and
			// the Assemblies filter.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.CLRAssembly);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			if (restrictions[0] == null)
			{
				if (restrictions[1] == null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));

					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}
				else
				{

					// find all in schema
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));
				} // if - else
			}
			else
			{

				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[1]));
				}
				else
				{
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}// if - else
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // Assemblies filter key.
               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.Assemblies];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleAssemblyEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleSchemaEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleSchemaEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Serves both the Schema and User type names. Without a schema in slot 0, the
			// include/exclude lists go to OMO and, when either list has entries, are applied again
			// locally to the returned rows through a copy with twelve fixed columns. With a
			// schema, that schema is looked up as the object and returned unfiltered.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			// Schema collections are discarded for the context of slot 0, even when slot 0 names
			// the one schema being looked up.
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.Schema);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			// Without a schema, both schema lists go to OMO and the node refresh flag is honoured;
			// with one, it is sent as an Object restriction because the schema is itself the
			// object listed.
			if (restrictions[0] == null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.IncludeSchema,
					oConnectionSupport.UILConnection.IncludeSchemaNames));
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.ExcludeSchema,
					oConnectionSupport.UILConnection.ExcludeSchemaNames));

				OracleCollectionNodeProperties oCollectionNodeProperties
					= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
					enumeratorInfo.m_vDataTypeName);
				if (oCollectionNodeProperties != null)
				{
					bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
				} // if
			}
			else
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[0]));
			}// if - else

               ////////////////////////////////////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // The Users key is used for both the Schema and User type names, since both are
               // served here.
               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.Users];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;

               DataTableReader oUIDataTableReader = null;
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

               // Only the unrestricted listing is filtered again locally, and only when at least
               // one of the two lists has entries.
               if (restrictions[0] == null)
               {
                    // Both arrays are sorted in place below before the binary searches, which
                    // require ascending order under the default comparer.
                    string[] strExcludeSchemas = oConnectionSupport.UILConnection.ExcludeSchemaNames;
                    string[] strIncludeSchemas = oConnectionSupport.UILConnection.IncludeSchemaNames;

                    if ((strExcludeSchemas != null && strExcludeSchemas.Length > 0)
                         || (strIncludeSchemas != null && strIncludeSchemas.Length > 0))
                    {
				     // this is a hack. The data reader does not allow for changing the ordinals
				     // (in other words, the placement of the fields in the file is the same as the
				     // Connection properties file. As such, use one data table to set up the ordinals,
				     // then all excluded schemas in oUIDataTable.
				     using (global::System.Data.DataTable oUIDataTable = new global::System.Data.DataTable())
				     {
				          oUIDataTable.Locale = CultureInfo.CurrentCulture;
				          // Twelve columns, in the order of the value array added for each kept
				          // row; the reader exposes them by this position.
				          oUIDataTable.Columns.Add("USER_NAME", typeof(string));
				          oUIDataTable.Columns.Add("IsRefreshedFromDB", typeof(bool));
				          oUIDataTable.Columns.Add("CREATED", typeof(DateTime));
				          oUIDataTable.Columns.Add("AUTHENTICATION_TYPE", typeof(string));
				          oUIDataTable.Columns.Add("ACCOUNT_STATUS", typeof(string));
				          oUIDataTable.Columns.Add("LOCK_DATE", typeof(DateTime));
				          oUIDataTable.Columns.Add("EXPIRY_DATE", typeof(DateTime));
				          oUIDataTable.Columns.Add("EXTERNAL_NAME", typeof(string));
				          oUIDataTable.Columns.Add("PROFILE", typeof(string));
				          oUIDataTable.Columns.Add("LOGGED_ON_USER", typeof(string));
				          oUIDataTable.Columns.Add("DEFAULT_TABLESPACE", typeof(string));
				          oUIDataTable.Columns.Add("TEMPORARY_TABLESPACE", typeof(string));

				          // sort so that we can do binarysearch
                              if (strExcludeSchemas != null)
                                   Array.Sort(strExcludeSchemas);
                              if (strIncludeSchemas != null)
                                   Array.Sort(strIncludeSchemas);

                              string curSchemaName;
                              bool addSchema;
				          // A row is kept when its USER_NAME is absent from the exclude list and,
				          // if an include list exists, present in it. e.g. exclude {SYS} and
				          // include {HR, SCOTT}: HR and SCOTT are kept, SYS and APP are dropped.
				          // Matching uses the default string comparer, so case matters.
				          foreach (DataRow curRow in oDataTable.Rows)
				          {
					          curSchemaName = curRow["USER_NAME"] as string;
                                   addSchema = false;

                                   if (strExcludeSchemas == null || Array.BinarySearch(strExcludeSchemas, curSchemaName) < 0)
                                   {
                                        if (strIncludeSchemas == null || Array.BinarySearch(strIncludeSchemas, curSchemaName) >= 0)
                                        {
                                             addSchema = true;
                                        }
                                   }

                                   if (addSchema)
                                   {
						          oUIDataTable.Rows.Add(
							          new object[] 
                                    {
                                        curSchemaName,
                                        curRow["IsRefreshedFromDB"],
                                        curRow["CREATED"],
                                        curRow["AUTHENTICATION_TYPE"],
                                        curRow["ACCOUNT_STATUS"],
                                        curRow["LOCK_DATE"],
                                        curRow["EXPIRY_DATE"],
                                        curRow["EXTERNAL_NAME"],
                                        curRow["PROFILE"],
                                        curRow["LOGGED_ON_USER"],
                                        curRow["DEFAULT_TABLESPACE"],
                                        curRow["TEMPORARY_TABLESPACE"]
                                    });
                                   }
					          
				          }
				          // The reader is created before the filtered table is disposed at the end
				          // of the using block.
				          oUIDataTableReader = oUIDataTable.CreateDataReader();
				     }
                    }
                    else
                    {
                         // With no include or exclude list, every returned row is kept as is.
                         oUIDataTableReader = oDataTable.CreateDataReader();
                    }
				// The rows needed from the server table have been copied into the filtered table,
				// or the reader over that table has been created, before this point.
				oDataTable.Dispose();
			}
			else
			{
				// A single named schema is returned as OMO produced it, with no local filtering.
				oUIDataTableReader = oDataTable.CreateDataReader();
			} // if - else

			return
				oUIDataTableReader;
		} // OracleSchemaEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleRoleEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleRoleEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists roles, which are not scoped by schema: slot 0 is an optional role name sent as
			// Object. No cached collection is discarded, and the node refresh flag is honoured
			// only when no name is given.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			if (restrictions[0] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[0]));
			}
			else
			{
				OracleCollectionNodeProperties oCollectionNodeProperties
					= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
					enumeratorInfo.m_vDataTypeName);
				if (oCollectionNodeProperties != null)
				{
					bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
				} // if
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // Roles filter key.
               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.Roles];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleRoleEnumerator 


		//////////////////////////////////////////////////////////////////////////
		// OracleUserDataTypeEnumerator
		private static global::System.Data.Common.DbDataReader
		OracleUserDataTypeEnumerator(
		OracleDataTypeObjectEnumerator    enumerator,
		OracleDataTypeEnumeratorInfo      enumeratorInfo,
		object[]                          restrictions,
		string                            sort,
		object[]                          parameters
		)
		{
               // Lists user-defined types with the table listing's four cases and the UDTs filter,
               // but discards three cached kinds first: collection types, object types and object
               // type bodies.
               OracleConnectionSupport oConnectionSupport 
                    = enumerator.m_vConnectionSupport;
               OracleProviderUtilities.DisplayStatementTracing(
                    oConnectionSupport.UILConnection.Name);

               // throw away the cached collections
               OracleUILConnCtx vUILConnectionCtx
                    = oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
               // All three discards use the same slot-0 schema context.
               vUILConnectionCtx.ThrowAwayCachedCollections(
                    OracleUILConnCollectionType.CollectionType);
               vUILConnectionCtx.ThrowAwayCachedCollections(
                    OracleUILConnCollectionType.ObjectType);
               vUILConnectionCtx.ThrowAwayCachedCollections(
                    OracleUILConnCollectionType.ObjectTypeBody);

               // set up the restrictions
               List<OracleDDEXRestriction> oDDEXRestrictionList
                    = new List<OracleDDEXRestriction>();

               OracleConnectionPersistentData oConnectionPersistentData
                    = oConnectionSupport.ConnectionPersistentData;

               bool bRefreshFromDB
                    = oConnectionSupport.ServerDataRefresh;
               if (restrictions[0] == null)
               {
                    if (restrictions[1] == null)
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.IncludeSchema,
                              oConnectionSupport.UILConnection.IncludeSchemaNames));
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.ExcludeSchema,
                              oConnectionSupport.UILConnection.ExcludeSchemaNames));

                         OracleCollectionNodeProperties oCollectionNodeProperties
                              = oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
                              enumeratorInfo.m_vDataTypeName);
                         if (oCollectionNodeProperties != null)
                         {
                              bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
                         } // if
                    }
                    else
                    {
                         // find all in schema
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.IncludeSchema,
                              oConnectionSupport.UILConnection.IncludeSchemaNames));
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.ExcludeSchema,
                              oConnectionSupport.UILConnection.ExcludeSchemaNames));
                    } // if - else
               }
               else
               {
                    oDDEXRestrictionList.Add(
                         new OracleDDEXRestriction(
                         OracleDDEXRestrictionType.Schema,
                         restrictions[0]));
                    if (restrictions[1] != null)
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Object,
                              restrictions[1]));
                    }
                    else
                    {
                         OracleCollectionNodeProperties oCollectionNodeProperties
                              = oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
                              enumeratorInfo.m_vDataTypeName);
                         if (oCollectionNodeProperties != null)
                         {
                              bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
                         } // if
                    }// if - else
               } // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.UDTs];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleUserDataTypeEnumerator 


		//////////////////////////////////////////////////////////////////////////
		// OracleUDTTypeBodyEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleUDTTypeBodyEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Looks up a type body with slot 0 as Schema and slot 1 as Object, both always sent,
			// using the overload that also passes MarkAsRefreshedFromDB.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Object,
				restrictions[1]));

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleUDTTypeBodyEnumerator 


		//////////////////////////////////////////////////////////////////////////
		// OracleUDTAttributeEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleUDTAttributeEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists attributes: schema and slot 1 (sent as a Package restriction) always, an
			// attribute name in slot 2 only when present; uses the six-argument overload.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Package,
				restrictions[1]));
			if (restrictions[2] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[2]));
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleUDTAttributeEnumerator 


		//////////////////////////////////////////////////////////////////////////
		// OracleUDTMethodEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleUDTMethodEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists methods: schema and slot 1 as Package always, then slot 2 as Overload and slot
			// 3 as Object when non-null; the array needs at least four slots.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(2);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Package,
				restrictions[1]));
			if (restrictions[2] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Overload,
					restrictions[2]));
			}
			if (restrictions[3] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[3]));
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleUDTMethodEnumerator 


		//////////////////////////////////////////////////////////////////////////
		// OracleUDTMethodParameterEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleUDTMethodParameterEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists method parameters from five slots: Schema, Package, Member and SubMember
			// always, Object only when slot 4 is non-null. Here slot 2 is Member and slot 3
			// SubMember, the reverse of the package program parameter lookup.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(4);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Package,
				restrictions[1]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[2]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.SubMember,
				restrictions[3]));
			if (restrictions[4] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[4]));
			}

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleUDTMethodParameterEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleUDTMethodResultEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleUDTMethodResultEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists method results from four always-sent slots in the same Schema, Package,
			// Member, SubMember order as the method parameter lookup, with no optional object
			// slot.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>(4);

			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Schema,
				restrictions[0]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Package,
				restrictions[1]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.Member,
				restrictions[2]));
			oDDEXRestrictionList.Add(
				new OracleDDEXRestriction(
				OracleDDEXRestrictionType.SubMember,
				restrictions[3]));

			OracleDDEXRestriction[] oDDEXRestrictions
				= oDDEXRestrictionList.ToArray();
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				oConnectionSupport.ServerDataRefresh,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleUDTMethodResultEnumerator 


		//////////////////////////////////////////////////////////////////////////
		// OracleDBLinkObjectEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleDBLinkObjectEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Builds a single row locally without querying the server: a display name of the form
			// slot0.slot1@slot2, a refresh flag of true, and the three raw slot values.
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

               global::System.Data.Common.DbDataReader oUIDataReader = null;
               using (global::System.Data.DataTable oDataTable = new global::System.Data.DataTable())
			{
                    oDataTable.Locale = CultureInfo.CurrentCulture;

				oDataTable.Columns.Add("Name", typeof(string));
				// IsRefreshedFromDB is always true for this row.
				oDataTable.Columns.Add("IsRefreshedFromDB", typeof(bool));
				oDataTable.Columns.Add("ReferencedOwner", typeof(string));
				oDataTable.Columns.Add("ReferencedName", typeof(string));
				oDataTable.Columns.Add("ReferencedDBLink", typeof(string));

				// Slot 0 supplies the part before the dot, slot 1 the part after it, and slot 2
				// the link name.
				string strRefName = restrictions[0] as string;
				string strRefOwner = restrictions[1] as string;
				string strDBLink = restrictions[2] as string;

				StringBuilder sbNewName = new StringBuilder(128);

				// A null or empty slot 0 is replaced in the name by the connection's DefaultSchema
				// source information; e.g. with default schema HR and slots {null, EMP, REMOTE},
				// the name is HR.EMP@REMOTE.
				if (strRefName == null || strRefName.Length == 0)
				{
					// Append(object) writes the value's ToString text, and nothing for null.
					sbNewName.Append(enumerator.Connection.SourceInformation["DefaultSchema"]);
				}
				else
				{
					sbNewName.Append(strRefName);
				}

				sbNewName.Append('.');
				// A null slot 1 or slot 2 appends nothing, giving names such as HR.@REMOTE.
				sbNewName.Append(strRefOwner);
				sbNewName.Append('@');
				sbNewName.Append(strDBLink);

				// The ReferencedOwner column gets the raw slot 0, so it stays null when the name
				// used the default schema.
				oDataTable.Rows.Add(
					new object[]{
                                        sbNewName.ToString(),
                                        true,
                                        strRefName,
                                        strRefOwner,
                                        strDBLink
                                   });

				oUIDataReader = oDataTable.CreateDataReader();
			} // using 

			return oUIDataReader;
		} // OracleDBLinkObjectEnumerator


		//////////////////////////////////////////////////////////////////////////
		// OracleSynonymsNavigationEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleSynonymsNavigationEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Returns an empty one-column table; its effect is on shared state. It moves the
			// synonym paging status according to the pending request and sets the connection-wide
			// refresh flags that the following synonym listing, and the other delegates, read.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

               global::System.Data.Common.DbDataReader oUIDataReader = null;
               using (global::System.Data.DataTable oDataTable = new global::System.Data.DataTable())
			{
                    oDataTable.Locale = CultureInfo.CurrentCulture;

				oDataTable.Columns.Add("SCHEMA", typeof(string));

				OracleObjectsNavigationStatus m_vSynonymsNavigationStatus
					= oConnectionSupport.SynonymsNavigationStatus;
				// Request types not listed leave the position unchanged. Refresh restarts at the
				// first page; AddNode only sets the has-previous flag, and the synonym listing
				// then moves to the page holding the new synonym.
				switch (m_vSynonymsNavigationStatus.NavigationRequestRefreshType)
				{
					case OracleObjectsNavigationRequestRefreshType.Previous:
						m_vSynonymsNavigationStatus.MovePrevious();
						break;
					case OracleObjectsNavigationRequestRefreshType.Next:
						m_vSynonymsNavigationStatus.MoveNext();
						break;
					case OracleObjectsNavigationRequestRefreshType.First:
						m_vSynonymsNavigationStatus.MoveFirst();
						break;
					case OracleObjectsNavigationRequestRefreshType.Last:
						m_vSynonymsNavigationStatus.MoveLast();
						break;
					case OracleObjectsNavigationRequestRefreshType.Refresh:
						m_vSynonymsNavigationStatus.MoveFirst();
						break;
					case OracleObjectsNavigationRequestRefreshType.AddNode:
						m_vSynonymsNavigationStatus.m_vHasPrevious = true;
						break;
				}
				// A Refresh request turns ServerDataRefresh on. Any other request turns it off and
				// sets MarkAsRefreshedFromDB, so the next synonym listing reuses the cached
				// collection but still flags its rows as refreshed. Since ServerDataRefresh is
				// connection-wide, later listings of other kinds see the same setting.
				if (m_vSynonymsNavigationStatus.NavigationRequestRefreshType
					== OracleObjectsNavigationRequestRefreshType.Refresh)
				{
					oConnectionSupport.ServerDataRefresh = true;
				}
				else
				{
					oConnectionSupport.ServerDataRefresh = false;
					oConnectionSupport.MarkAsRefreshedFromDB = true;
				}

				oUIDataReader = oDataTable.CreateDataReader();
			} // using

			return
				oUIDataReader;
		} // OracleSynonymsNavigationEnumerator 


		//////////////////////////////////////////////////////////////////////////
		// OracleSynonymsPreviousEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleSynonymsPreviousEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Returns one row whose NAME is parameters[0] as text when the paging status reports a
			// previous page, and no rows otherwise; parameters must hold at least one element
			// whenever that flag is set.
			OracleProviderUtilities.DisplayStatementTracing(
				enumerator.m_vConnectionSupport.UILConnection.Name);

               global::System.Data.Common.DbDataReader oUIDataReader = null;
               using (global::System.Data.DataTable oDataTable = new global::System.Data.DataTable())
			{
                    oDataTable.Locale = CultureInfo.CurrentCulture;

				oDataTable.Columns.Add("NAME", typeof(string));

				OracleObjectsNavigationStatus m_vSynonymsNavigationStatus
					= enumerator.m_vConnectionSupport.SynonymsNavigationStatus;
				if (m_vSynonymsNavigationStatus.HasPrevious)
				{
					oDataTable.Rows.Add(new object[]{parameters[0].ToString()});
				}

				oUIDataReader = oDataTable.CreateDataReader();
			} // using 

			return oUIDataReader;
		} // OracleSynonymsPreviousEnumerator


		//////////////////////////////////////////////////////////////////////////
		// OracleSynonymsNextEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleSynonymsNextEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Mirror of the previous-page delegate, driven by HasNext instead of HasPrevious.
			OracleProviderUtilities.DisplayStatementTracing(
				enumerator.m_vConnectionSupport.UILConnection.Name);

               global::System.Data.Common.DbDataReader oUIDataReader = null;
               using (global::System.Data.DataTable oDataTable = new global::System.Data.DataTable())
			{
                    oDataTable.Locale = CultureInfo.CurrentCulture;

				oDataTable.Columns.Add("NAME", typeof(string));

				OracleObjectsNavigationStatus m_vSynonymsNavigationStatus
					= enumerator.m_vConnectionSupport.SynonymsNavigationStatus;
				if (m_vSynonymsNavigationStatus.HasNext)
				{
					oDataTable.Rows.Add(new object[]{parameters[0].ToString()});
				}

				oUIDataReader = oDataTable.CreateDataReader();
			} // using 

			return oUIDataReader;
		} // OracleSynonymsNextEnumerator

		//////////////////////////////////////////////////////////////////////////
		// OracleADDMTaskEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleADDMTaskEnumerator(
			OracleDataTypeObjectEnumerator
			enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists ADDM tasks with the table listing's four cases, the ADDMTask cache kind and
			// the ADDMTasks filter.
			OracleConnectionSupport oConnectionSupport
				= enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// throw away the cached collections
			OracleUILConnCtx vUILConnectionCtx
				= oConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
			vUILConnectionCtx.ThrowAwayCachedCollections(
				OracleUILConnCollectionType.ADDMTask);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			if (restrictions[0] == null)
			{
				if (restrictions[1] == null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));

					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}
				else
				{

					// find all in schema
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.IncludeSchema,
						oConnectionSupport.UILConnection.IncludeSchemaNames));
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.ExcludeSchema,
						oConnectionSupport.UILConnection.ExcludeSchemaNames));
				} // if - else
			}
			else
			{

				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Schema,
					restrictions[0]));
				if (restrictions[1] != null)
				{
					oDDEXRestrictionList.Add(
						new OracleDDEXRestriction(
						OracleDDEXRestrictionType.Object,
						restrictions[1]));
				}
				else
				{
					OracleCollectionNodeProperties oCollectionNodeProperties
						= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
						enumeratorInfo.m_vDataTypeName);
					if (oCollectionNodeProperties != null)
					{
						bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
					} // if
				}// if - else
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // ADDMTasks filter key.
               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.ADDMTasks];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleADDMTaskEnumerator 

		//////////////////////////////////////////////////////////////////////////
		// OracleAWRSnapshotEnumerator
		private static global::System.Data.Common.DbDataReader
			OracleAWRSnapshotEnumerator(
			OracleDataTypeObjectEnumerator enumerator,
			OracleDataTypeEnumeratorInfo enumeratorInfo,
			object[] restrictions,
			string sort,
			object[] parameters
			)
		{
			// Lists AWR snapshots the way roles are listed: no schema, no cache discard, slot 0 as
			// an optional Object restriction, and the node refresh flag only when it is null; the
			// AWRSnapshots filter applies.
			OracleConnectionSupport oConnectionSupport = enumerator.m_vConnectionSupport;
			OracleProviderUtilities.DisplayStatementTracing(
				oConnectionSupport.UILConnection.Name);

			// set up the restrictions
			List<OracleDDEXRestriction> oDDEXRestrictionList
				= new List<OracleDDEXRestriction>();

			OracleConnectionPersistentData oConnectionPersistentData
				= oConnectionSupport.ConnectionPersistentData;

			bool bRefreshFromDB
				= oConnectionSupport.ServerDataRefresh;
			if (restrictions[0] != null)
			{
				oDDEXRestrictionList.Add(
					new OracleDDEXRestriction(
					OracleDDEXRestrictionType.Object,
					restrictions[0]));
			}
			else
			{
				OracleCollectionNodeProperties oCollectionNodeProperties
					= oConnectionSupport.CollectionsProperties.GetObjectTypeProperties(
					enumeratorInfo.m_vDataTypeName);
				if (oCollectionNodeProperties != null)
				{
					bRefreshFromDB = bRefreshFromDB || oCollectionNodeProperties.RefreshCollectionFromDB;
				} // if
			} // if - else

               //////////////////////
               OracleCategoryFilter vSelectedCategoryFilter;

               // AWRSnapshots filter key.
               vSelectedCategoryFilter
                    = oConnectionPersistentData.CategoryFiltersDictionary[
                         OracleFilterCategoryType.AWRSnapshots];

               if (vSelectedCategoryFilter != null
                    && !vSelectedCategoryFilter.Disabled
                    ) 
               {
                    string strCurrentActiveCategoryFilter;
                    strCurrentActiveCategoryFilter = vSelectedCategoryFilter.FilterString;
                    if (strCurrentActiveCategoryFilter != null 
                         && strCurrentActiveCategoryFilter.Length > 0
                         ) 
                    {
                         oDDEXRestrictionList.Add(
                              new OracleDDEXRestriction(
                              OracleDDEXRestrictionType.Category,
                              strCurrentActiveCategoryFilter));
                    }
               }
            //////////////////////////////////////////////////

               OracleDDEXRestriction[] oDDEXRestrictions
                    = (oDDEXRestrictionList.Count > 0)
                    ? oDDEXRestrictionList.ToArray()
                    : null;
			
               int nMatchingObjects = 0;
               global::System.Data.DataTable oDataTable = null;

			oConnectionSupport.UILConnection.OmoConn.GetObjects(
				enumeratorInfo.m_vDDEXObjectType,
				oDDEXRestrictions,
				sort,
				bRefreshFromDB,
				oConnectionSupport.MarkAsRefreshedFromDB,
				ref oDataTable,
				ref nMatchingObjects);

			global::System.Data.Common.DbDataReader oDbDataReader
				= oDataTable.CreateDataReader();

			return
				oDbDataReader;
		} // OracleAWRSnapshotEnumerator 

		#endregion
	} // OracleDataTypeObjectEnumerator
} // Oracle.VsDevTools.DDEX
