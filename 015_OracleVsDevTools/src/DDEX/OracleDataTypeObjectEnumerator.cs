using System;
using System.Data;
using System.Text;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// This enumerator class is for connections whose underlying provider doesn't support enumeration 
	/// of a given collection type (i.e. does not support method DataSourceInformation.EnumerateObjects).
	/// In this case, this enumerator will be used to enumerate for the object type supported.  
	/// </summary>
	class OracleDataTypeObjectEnumerator : OracleObjectEnumerator
	{
		/// <summary>
		/// The connection support object for the given connection.
		/// </summary>
		private OracleConnectionSupport m_vConnectionSupport;

		/// <summary>
		/// The connection object that represents a connection to the server.
		/// </summary>
		private DbConnection m_vConnection;


		#region Static Members

		/// <summary>
		/// This static data member stores an instance of a Dictionary with its key being a collection type and the corresponding value being an instance of OracleDataTypeEnumeratorInfo.
		/// </summary>
		private static Dictionary<string, OracleDataTypeEnumeratorInfo> s_vDataTypeEnumeratorInfoDictionary;

		/// <summary>
		/// Initialize the s_vDataTypeEnumeratorInfoDictionary. OracleDataTypeEnumeratorInfo class instances corresponding to the collectionType are added to s_vDataTypeEnumeratorInfoDictionary.
		/// </summary>
		static OracleDataTypeObjectEnumerator()
		{
			s_vDataTypeEnumeratorInfoDictionary = new Dictionary<string, OracleDataTypeEnumeratorInfo>();
			// Each key must equal the typeName that EnumerateObjects receives, since the lookup
			// uses the key.
			s_vDataTypeEnumeratorInfoDictionary.Add("Connection", new OracleDataTypeEnumeratorInfo("Connection", OracleProviderTypes.ConnectionType, OracleDDEXObjectTypes.OraDDEX_Connection, new OracleDataTypeEnumeratorDelegate(OracleConnectionEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("Table", new OracleDataTypeEnumeratorInfo("Table", OracleProviderTypes.TableType, OracleDDEXObjectTypes.OraDDEX_Table, new OracleDataTypeEnumeratorDelegate(OracleTableEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("TableColumn", new OracleDataTypeEnumeratorInfo("TableColumn", OracleProviderTypes.TableColumnType, OracleDDEXObjectTypes.OraDDEX_TableColumn, new OracleDataTypeEnumeratorDelegate(OracleTableColumnEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("TableIndex", new OracleDataTypeEnumeratorInfo("TableIndex", OracleProviderTypes.TableIndexType, OracleDDEXObjectTypes.OraDDEX_Index, new OracleDataTypeEnumeratorDelegate(OracleTableIndexEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("TableIndexColumn", new OracleDataTypeEnumeratorInfo("TableIndexColumn", OracleProviderTypes.TableIndexColumnType, OracleDDEXObjectTypes.OraDDEX_IndexColumn, new OracleDataTypeEnumeratorDelegate(OracleTableIndexColumnEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("TableConstraint", new OracleDataTypeEnumeratorInfo("TableConstraint", OracleProviderTypes.TableConstraintType, OracleDDEXObjectTypes.OraDDEX_Constraint, new OracleDataTypeEnumeratorDelegate(OracleTableConstraintEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("TableConstraintColumn", new OracleDataTypeEnumeratorInfo("TableConstraintColumn", OracleProviderTypes.TableConstraintColumnType, OracleDDEXObjectTypes.OraDDEX_ConstraintColumn, new OracleDataTypeEnumeratorDelegate(OracleTableConstraintColumnEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("TableTrigger", new OracleDataTypeEnumeratorInfo("TableTrigger", OracleProviderTypes.TableTriggerType, OracleDDEXObjectTypes.OraDDEX_TableTrigger, new OracleDataTypeEnumeratorDelegate(OracleTableTriggerEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("View", new OracleDataTypeEnumeratorInfo("View", OracleProviderTypes.ViewType, OracleDDEXObjectTypes.OraDDEX_View, new OracleDataTypeEnumeratorDelegate(OracleViewEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("ViewColumn", new OracleDataTypeEnumeratorInfo("ViewColumn", OracleProviderTypes.ViewColumnType, OracleDDEXObjectTypes.OraDDEX_ViewColumn, new OracleDataTypeEnumeratorDelegate(OracleViewColumnEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("ViewTrigger", new OracleDataTypeEnumeratorInfo("ViewTrigger", OracleProviderTypes.ViewTriggerType, OracleDDEXObjectTypes.OraDDEX_ViewTrigger, new OracleDataTypeEnumeratorDelegate(OracleViewTriggerEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("Procedure", new OracleDataTypeEnumeratorInfo("Procedure", OracleProviderTypes.ProcedureType, OracleDDEXObjectTypes.OraDDEX_Procedure, new OracleDataTypeEnumeratorDelegate(OracleProcedureEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("Function", new OracleDataTypeEnumeratorInfo("Function", OracleProviderTypes.FunctionType, OracleDDEXObjectTypes.OraDDEX_Function, new OracleDataTypeEnumeratorDelegate(OracleFunctionEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("ProgramParameter", new OracleDataTypeEnumeratorInfo("ProgramParameter", OracleProviderTypes.ProgramParameterType, OracleDDEXObjectTypes.OraDDEX_StoredProcedureParameter, new OracleDataTypeEnumeratorDelegate(OracleProgramParameterEnumerator)));
            //366787 - Drag and Drop REF CURSOR from Sql Server Object Explorer to Model Designer should work  
            s_vDataTypeEnumeratorInfoDictionary.Add("ProgramColumn", new OracleDataTypeEnumeratorInfo("ProgramColumn", OracleProviderTypes.ProgramColumnType, OracleDDEXObjectTypes.OraDDEX_StoredProcedureColumn, new OracleDataTypeEnumeratorDelegate(OracleProgramColumnEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("Package", new OracleDataTypeEnumeratorInfo("Package", OracleProviderTypes.PackageType, OracleDDEXObjectTypes.OraDDEX_Package, new OracleDataTypeEnumeratorDelegate(OraclePackageEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("PackageBody", new OracleDataTypeEnumeratorInfo("PackageBody", OracleProviderTypes.PackageBodyType, OracleDDEXObjectTypes.OraDDEX_PackageBody, new OracleDataTypeEnumeratorDelegate(OraclePackageBodyEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("PackageMethod", new OracleDataTypeEnumeratorInfo("PackageMethod", OracleProviderTypes.PackageMethodType, OracleDDEXObjectTypes.OraDDEX_PackageMethod, new OracleDataTypeEnumeratorDelegate(OraclePackageMethodEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("PackageProgramParameter", new OracleDataTypeEnumeratorInfo("PackageProgramParameter", OracleProviderTypes.PackageProgramParameterType, OracleDDEXObjectTypes.OraDDEX_PackageStoredProcedureParameter, new OracleDataTypeEnumeratorDelegate(OraclePackageProgramParameterEnumerator)));
            //366787 - Drag and Drop REF CURSOR from Sql Server Object Explorer to Model Designer should work  
            s_vDataTypeEnumeratorInfoDictionary.Add("PackageProgramColumn", new OracleDataTypeEnumeratorInfo("PackageProgramColumn", OracleProviderTypes.PackageProgramColumnType, OracleDDEXObjectTypes.OraDDEX_PackageStoredProcedureColumn, new OracleDataTypeEnumeratorDelegate(OraclePackageProgramColumnEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("Synonym", new OracleDataTypeEnumeratorInfo("Synonym", OracleProviderTypes.SynonymType, OracleDDEXObjectTypes.OraDDEX_Synonym, new OracleDataTypeEnumeratorDelegate(OracleSynonymEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("Sequence", new OracleDataTypeEnumeratorInfo("Sequence", OracleProviderTypes.SequenceType, OracleDDEXObjectTypes.OraDDEX_Sequence, new OracleDataTypeEnumeratorDelegate(OracleSequenceEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("XMLSchema", new OracleDataTypeEnumeratorInfo("XMLSchema", OracleProviderTypes.XMLSchemaType, OracleDDEXObjectTypes.OraDDEX_XMLSchema, new OracleDataTypeEnumeratorDelegate(OracleXMLSchemaEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("Queue", new OracleDataTypeEnumeratorInfo("Queue", OracleProviderTypes.QueueType, OracleDDEXObjectTypes.OraDDEX_Queue, new OracleDataTypeEnumeratorDelegate(OracleQueueEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("QueueTable", new OracleDataTypeEnumeratorInfo("QueueTable", OracleProviderTypes.QueueTableType, OracleDDEXObjectTypes.OraDDEX_QueueTable, new OracleDataTypeEnumeratorDelegate(OracleQueueTableEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("QueueSubscriber", new OracleDataTypeEnumeratorInfo("QueueSubscriber", OracleProviderTypes.QueueSubscriberType, OracleDDEXObjectTypes.OraDDEX_QueueSubscriber, new OracleDataTypeEnumeratorDelegate(OracleQueueSubscriberEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("QueuePropagation", new OracleDataTypeEnumeratorInfo("QueuePropagation", OracleProviderTypes.QueuePropagationType, OracleDDEXObjectTypes.OraDDEX_QueuePropagation, new OracleDataTypeEnumeratorDelegate(OracleQueuePropagationEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("JavaClass", new OracleDataTypeEnumeratorInfo("JavaClass", OracleProviderTypes.JavaClassType, OracleDDEXObjectTypes.OraDDEX_JavaClass, new OracleDataTypeEnumeratorDelegate(OracleJavaClassEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("Assembly", new OracleDataTypeEnumeratorInfo("Assembly", OracleProviderTypes.AssemblyType, OracleDDEXObjectTypes.OraDDEX_Assembly, new OracleDataTypeEnumeratorDelegate(OracleAssemblyEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("Schema", new OracleDataTypeEnumeratorInfo("Schema", OracleProviderTypes.SchemaType, OracleDDEXObjectTypes.OraDDEX_Schema, new OracleDataTypeEnumeratorDelegate(OracleSchemaEnumerator)));
			// Users share the schema enumerator; it picks its columns and filter from the Users
			// category.
			s_vDataTypeEnumeratorInfoDictionary.Add("User", new OracleDataTypeEnumeratorInfo("User", OracleProviderTypes.UserType, OracleDDEXObjectTypes.OraDDEX_User, new OracleDataTypeEnumeratorDelegate(OracleSchemaEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("Role", new OracleDataTypeEnumeratorInfo("Role", OracleProviderTypes.RoleType, OracleDDEXObjectTypes.OraDDEX_Role, new OracleDataTypeEnumeratorDelegate(OracleRoleEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("UserDataType", new OracleDataTypeEnumeratorInfo("UserDataType", OracleProviderTypes.UserDataTypeType, OracleDDEXObjectTypes.OraDDEX_UserDataType, new OracleDataTypeEnumeratorDelegate(OracleUserDataTypeEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("UDTTypeBody", new OracleDataTypeEnumeratorInfo("UDTTypeBody", OracleProviderTypes.UDTTypeBodyType, OracleDDEXObjectTypes.OraDDEX_UDTTypeBody, new OracleDataTypeEnumeratorDelegate(OracleUDTTypeBodyEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("UDTMethod", new OracleDataTypeEnumeratorInfo("UDTMethod", OracleProviderTypes.UDTMethodType, OracleDDEXObjectTypes.OraDDEX_UDTMethod, new OracleDataTypeEnumeratorDelegate(OracleUDTMethodEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("UDTAttribute", new OracleDataTypeEnumeratorInfo("UDTAttribute", OracleProviderTypes.UDTAttributeType, OracleDDEXObjectTypes.OraDDEX_UDTAttribute, new OracleDataTypeEnumeratorDelegate(OracleUDTAttributeEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("UDTMethodParameter", new OracleDataTypeEnumeratorInfo("UDTMethodParameter", OracleProviderTypes.UDTMethodParameterType, OracleDDEXObjectTypes.OraDDEX_UDTMethodParameter, new OracleDataTypeEnumeratorDelegate(OracleUDTMethodParameterEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("UDTMethodResult", new OracleDataTypeEnumeratorInfo("UDTMethodResult", OracleProviderTypes.UDTMethodResultType, OracleDDEXObjectTypes.OraDDEX_UDTMethodResult, new OracleDataTypeEnumeratorDelegate(OracleUDTMethodResultEnumerator)));
			// The DBLink and navigation entries carry the Synonym object type because they appear
			// as nodes under synonyms.
			s_vDataTypeEnumeratorInfoDictionary.Add("DBLinkObject", new OracleDataTypeEnumeratorInfo("DBLinkObject", OracleProviderTypes.DBLinkObjectType, OracleDDEXObjectTypes.OraDDEX_Synonym, new OracleDataTypeEnumeratorDelegate(OracleDBLinkObjectEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("Navigation", new OracleDataTypeEnumeratorInfo("Navigation", OracleProviderTypes.NavigationType, OracleDDEXObjectTypes.OraDDEX_Synonym, new OracleDataTypeEnumeratorDelegate(OracleSynonymsNavigationEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("NavigationPrevious", new OracleDataTypeEnumeratorInfo("NavigationPrevious", OracleProviderTypes.NavigationPreviousType, OracleDDEXObjectTypes.OraDDEX_Synonym, new OracleDataTypeEnumeratorDelegate(OracleSynonymsPreviousEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("NavigationNext", new OracleDataTypeEnumeratorInfo("NavigationNext", OracleProviderTypes.NavigationNextType, OracleDDEXObjectTypes.OraDDEX_Synonym, new OracleDataTypeEnumeratorDelegate(OracleSynonymsNextEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("ADDMTask", new OracleDataTypeEnumeratorInfo("ADDMTask", OracleProviderTypes.ADDMTaskType, OracleDDEXObjectTypes.OraDDEX_ADDMTask, new OracleDataTypeEnumeratorDelegate(OracleADDMTaskEnumerator)));
			s_vDataTypeEnumeratorInfoDictionary.Add("AWRSnapshot", new OracleDataTypeEnumeratorInfo("AWRSnapshot", OracleProviderTypes.AWRSnapshotType, OracleDDEXObjectTypes.OraDDEX_AWRSnapshot, new OracleDataTypeEnumeratorDelegate(OracleAWRSnapshotEnumerator)));
        }
		#endregion


		#region Constructors

		/// <summary>
		/// Creates a new instance of a OracleDataTypeObjectEnumerator class.
		/// </summary>
		public OracleDataTypeObjectEnumerator()
		{
		}

		#endregion


		#region Abstract Method Implementation

		/// <summary>
		/// Return an 'OracleEnumerator' instance containing the results of enumerating for a
		/// given objects.
		/// </summary>
		/// <param name="typeName">
		/// The name of the type whose objects to enumerate.
		/// The type must be any object type supported by the provider.
		/// </param>
		/// <param name="items">
		/// An array of strings, of zero or more items that define where the enumerator begins enumerating.
		/// Each item in the array represents one level in a hierarchy of objects.
		/// All items in the array are optional. If the array is empty, the enumerator
		///	begins enumerating at the first level.
		/// </param>
		/// <param name="restrictions">
		/// An array of zero or more criteria that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A Microsoft.VisualStudio.Data.DataReader object that contains the enumerated objects.
		/// Those objects are restricted to the given type specified through "typeName".
		/// </returns>
		public override Microsoft.VisualStudio.Data.DataReader EnumerateObjects(string typeName, object[] items, object[] restrictions, string sort, object[] parameters)
		{
            // The provider object is locked for the whole enumeration and unlocked in finally, so
            // it is released even when a lookup or query throws.
            m_vConnection = Connection.GetLockedProviderObject() as DbConnection;

			try
			{
				m_vConnectionSupport = Connection.ConnectionSupport as OracleConnectionSupport;
				OracleDataTypeEnumeratorInfo enumeratorInfo;

				// Call the right enumerator to enumerate based on the given typeName
				try
				{
					// An unknown type name comes out as an ArgumentException naming the type, in
					// place of the dictionary's key error.
					enumeratorInfo = s_vDataTypeEnumeratorInfoDictionary[typeName];
				}
				catch
				{
					throw new ArgumentException(string.Format("The object type '{0}' is not supported by this enumerator", typeName));
				}
					
				// The delegate result is cast to IDataReader; every registered enumerator returns
				// a DbDataReader, so the cast holds.
				AdoDotNetDataReader returnReader = new AdoDotNetDataReader(
					(IDataReader) enumeratorInfo.m_vDataTypeEnumerator(this, enumeratorInfo, restrictions, sort, parameters));

				OracleCollectionNodeProperties vOracleCollectionNodeProperties =
					this.m_vConnectionSupport.CollectionsProperties.GetObjectTypeProperties(typeName);

				// The collection is marked retrieved only after enumeration succeeds; a throw
				// leaves the flag unchanged.
				if (vOracleCollectionNodeProperties != null)
				{
					vOracleCollectionNodeProperties.CollectionRetrieved = true;
				}

				return returnReader;
			}
			finally
			{
                Connection.UnlockProviderObject();
			}
		}


		#endregion


		#region Private Member Functions

        #region Collection Enumerators

		/// <summary>
		/// This method is called to enumerator for table objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the table objects.
		/// </returns>
		private static DbDataReader OracleTableEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//refresh the table collection
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.Table);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;
                            
            // With no owner, both branches of the name check add the same include and exclude
            // schema lists, so a name given without an owner is ignored.
            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                // With an owner, the schema lists are not added; the owner alone narrows the
                // query.
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter for tables and create a restriction for it
            OracleCategoryFilter tablesFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Tables];

            // A null, disabled or empty filter adds nothing. A list with no restrictions goes to
            // GetObjects as a null array, never an empty one.
            if ((tablesFilter != null ) && (!tablesFilter.Disabled))
            {
                string filterString = tablesFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			System.Data.DataTable dataTable = null;
			int rowsCount;
            enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);

			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for Connection objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the connection objects.
		/// </returns>
        private static DbDataReader OracleConnectionEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
            if (enumerator.m_vConnectionSupport.UILConnection != null)
            {
                OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);
            }

            //reload all cached collections
            enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(null).ThrowAwayAllCachedCollections();

            enumerator.m_vConnectionSupport.RefreshNodesVisbility();

            DbDataReader dReader = null;
            // Need to return only certain fields - IS_JAVA_SUPPORTED, IS_XMLTYPE_SUPPORTED, 
            // DATA_SOURCE, ROLE, OWNERNAME
            using (DataTable schemaDataTable = new DataTable())
            {
                schemaDataTable.Locale = System.Globalization.CultureInfo.CurrentCulture;

                schemaDataTable.Columns.Add("IS_JAVA_SUPPORTED", typeof(bool));
                schemaDataTable.Columns.Add("IS_XMLTYPE_SUPPORTED", typeof(bool));
                schemaDataTable.Columns.Add("Name", typeof(string));
                schemaDataTable.Columns.Add("ID", typeof(int));
                schemaDataTable.Columns.Add("DATA_SOURCE", typeof(string));
                schemaDataTable.Columns.Add("ROLE", typeof(string));
                schemaDataTable.Columns.Add("OWNERSCHEMANAME", typeof(string));

                schemaDataTable.Columns.Add("TABLES_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("VIEWS_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("PROCEDURES_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("FUNCTIONS_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("PACKAGES_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("SYNONYMS_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("SEQUENCES_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("XML_DATABASE_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("JAVA_CLASSES_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("ASSEMBLIES_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("USER_DATA_TYPES_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("USERS_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("ROLES_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("AQ_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("ADDMTASKS_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("AWRSNAPSHOTS_VISIBLE", typeof(bool));
                schemaDataTable.Columns.Add("SchemaName", typeof(string));

                DataTable dataSentByOmo = null;
                int rowsCount;

                enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, null, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataSentByOmo, out rowsCount);

                DataRow ConnectionDataRow = null;

                // An empty server result gives a reader with the columns but no rows.
                if (dataSentByOmo.Rows.Count > 0)
                {
                    OracleConnectionNodesVisibility connVisibleCollections = enumerator.m_vConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.VisibileCollections;

                    // Without saved visibility settings, the shared default visibility object is
                    // used.
                    if (connVisibleCollections == null)
                    {
                        connVisibleCollections = OracleConnectionNodesVisibility.ConnectionNodesVisibility;
                    }

                    ConnectionDataRow = dataSentByOmo.Rows[0];

                    schemaDataTable.Rows.Add
                    (
                        ConnectionDataRow["IS_JAVA_SUPPORTED"],
                        ConnectionDataRow["IS_XMLTYPE_SUPPORTED"],
                        enumerator.m_vConnectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName,
                        0,
                        ConnectionDataRow["DATA_SOURCE"],
                        ConnectionDataRow["ROLE"],
                        ConnectionDataRow["OWNERSCHEMANAME"],
                        connVisibleCollections.TablesVisible,
                        connVisibleCollections.ViewsVisible,
                        connVisibleCollections.ProceduresVisible,
                        connVisibleCollections.FunctionsVisible,
                        connVisibleCollections.PackagesVisible,
                        connVisibleCollections.SynonymsVisible,
                        connVisibleCollections.SequencesVisible,
                        connVisibleCollections.XMLDatabaseVisible,
                        connVisibleCollections.JavaClassesVisible,
                        connVisibleCollections.AssembliesVisible,
                        connVisibleCollections.UserDataTypesVisible,
                        connVisibleCollections.UsersVisible,
                        connVisibleCollections.RolesVisible,
                        connVisibleCollections.AQVisible,
                        connVisibleCollections.ADDMTasksVisible,
                        connVisibleCollections.AWRSnapshotsVisible,
                        string.Empty
                    );
                }

                // The reader is made before the using block disposes the table. The reader is
                // expected to keep working after the table is disposed.
                dReader = (DbDataReader)schemaDataTable.CreateDataReader();

                dataSentByOmo.Dispose();
            }

            return dReader;
        }

        /// <summary>
		/// This method is called to enumerator for table column objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the table column objects.
		/// </returns>
		private static DbDataReader OracleTableColumnEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			// Owner and parent are always added, even when null, so the query is tied to one
			// parent table.
			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ParentName'(is the Table name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

			//'Name'(column name) restriction
			if (restrictions[2] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for view objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the view objects.
		/// </returns>
		private static DbDataReader OracleViewEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//refresh the Views collection
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.View);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter for views and create a restriction for it
            OracleCategoryFilter viewsFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Views];

            if ((viewsFilter != null) && (!viewsFilter.Disabled))
            {
                string filterString = viewsFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			System.Data.DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for view column objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the view column objects.
		/// </returns>
		private static DbDataReader OracleViewColumnEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ParentName'(is the Table/View name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

			//'Name' restriction
			if (restrictions[2] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for table index objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the table index objects.
		/// </returns>
		private static DbDataReader OracleTableIndexEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ParentName'(is the Table name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

			//'Name' restriction
			if (restrictions[2] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			//There is no node for the Index so there can't be any dynamically added indexes so no need to refresh on server
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for index column objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the index column objects.
		/// </returns>
		private static DbDataReader OracleTableIndexColumnEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(3);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ParentName'(is the Table name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

			//'ReferencedName'(is the Index name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[2]));

			//'Name'(column name) restriction
			if (restrictions[3] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[3]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			//There is no node for the Index Column so there can't be any dynamically added indexes so no need to refresh on server
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for table constraint objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the table constraint objects.
		/// </returns>
		private static DbDataReader OracleTableConstraintEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ParentName'(Table Name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

			//'Name'(constraint name) restriction
			if (restrictions[2] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
				// ConstraintType is taken only together with a constraint name; when the name is
				// null, restrictions[3] is ignored.
				if (restrictions[3] != null) 
				{
					vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ConstraintType, restrictions[3]));
				}
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			//There is no node for the Isolated Tables or md2 so can't be any dynamically added constraints so no need to refresh on server
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for constraint column objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the table constraint column objects.
		/// </returns>
		private static DbDataReader OracleTableConstraintColumnEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//When we drag drop a table table node we don't refresh table columns. So there should not be any dynamically added table columns
			//So no need to do refresh on server at server for this collection
			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(3);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ParentName' (is the Table name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

			//'ReferencedName' (is the constraint name) restriction
			if (restrictions[2] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[2]));
			}

			//'Name' (is the column name) restriction
			if (restrictions[3] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[3]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for table trigger objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the table trigger objects.
		/// </returns>
		private static DbDataReader OracleTableTriggerEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ParentName' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

			//'Name' restriction
			if (restrictions[2] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for view trigger objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the view trigger objects.
		/// </returns>
		private static DbDataReader OracleViewTriggerEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ParentName' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

			//'Name' restriction
			if (restrictions[2] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for procedure objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the procedure objects.
		/// </returns>
		private static DbDataReader OracleProcedureEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//1. From all Stored procedures of the owner remove procedures associated with packages
			//2. Remove Private Stored procedures
			//3. _DDEX_PROVIDER_DUMMY_PACKAGE_ package is used to hold all standalone Stored procedures.
			//   Remove Stored procedures associated with the _DDEX_PROVIDER_DUMMY_PACKAGE_ package

			if ((restrictions[1] != null))
			{
				OracleObjectRestrictionMapper restrictMap = new OracleObjectRestrictionMapper();
				object[] restrictionValues = {restrictions[1]};
				// packageName is used without a null check, so the mapper must return a string for
				// any non-null restrictions[1].
				string packageName = restrictMap.MapValuesToRestriction("StoredProcedure", 0, restrictionValues) as string;
				restrictMap = null;

				if (!(packageName.Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_")))
				{
					return (new DataTable()).CreateDataReader();
				}
			}

			//refresh the Stored procedures collection  BugDB#6175593
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.StoredProcedure);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter for Procedures and create a restriction for it
            OracleCategoryFilter procedureFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Procedures];

            if ((procedureFilter != null) && (!procedureFilter.Disabled))
            {
                string filterString = procedureFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }
            //Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for function objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the function objects.
		/// </returns>
		private static DbDataReader OracleFunctionEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);
			//refresh the functions collection

			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.Function);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter for Functions and create a restriction for it
            OracleCategoryFilter functionFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Functions];

            if ((functionFilter != null) && (!functionFilter.Disabled))
            {
                string filterString = functionFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

        //366787 - Drag and Drop REF CURSOR from Sql Server Object Explorer to Model Designer should work  
        /// <summary>
        /// This method is called to enumerator for stored procedure and function parameter objects. 
        /// </summary>
        /// <param name="enumerator">
        /// The OracleDataTypeObjectEnumerator object to call this method
        /// </param>
        /// <param name="enumeratorInfo">
        /// Information on the collection type to enumerate using this method.
        /// </param>
        /// <param name ="restrictions">
        /// An array of zero or more criteria values that restrict the types of objects returned.
        /// Each criterion is mapped to an ordered argument of the enumeration method, in that 
        /// connection point's supported schemas collection. The first item in the array maps to 
        /// the first argument, the second item maps to the second argument, and so on. 
        /// </param>
        /// <param name ="sort">
        /// A list of zero or more columns, each separated by commas, that defines the sort 
        /// order of the returned table.
        /// </param>
        /// <param name ="parameters">
        /// An array of zero or more additional objects that are required to open or save data 
        /// (for example connection string, file name, and so on) for the provider.
        /// </param>
        /// <returns>
        /// A 'DbDataReader' containing the stored procedure and function parameter objects.
        /// </returns>
        private static DbDataReader OracleProgramParameterEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			OracleObjectRestrictionMapper restrictMap = new OracleObjectRestrictionMapper();
			object[] restrictionValues = {restrictions[1]};
			string packageName = restrictMap.MapValuesToRestriction("StoredProcedure", 0, restrictionValues) as string;
			restrictMap = null;

			// Parameters are listed only for standalone procedures mapped to
			// _DDEX_PROVIDER_DUMMY_PACKAGE_; all others give an empty reader.
			if (!(packageName.Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_")))
			{
				return (new DataTable()).CreateDataReader();	
			}

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

            //366787 - Drag and Drop REF CURSOR from Sql Server Object Explorer to Model Designer should work
			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ParentName'(is the Package or Standalone ProcedureName name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

			//'Name' restriction
			if (restrictions[2] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			//There is no node for the programparameter so there can't be any dynamically added program parameters (e.g there are no add parameters on the UI, so not need to refresh on server
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

        //366787 - Drag and Drop REF CURSOR from Sql Server Object Explorer to Model Designer should work  
        /// <summary>
        /// This method is called to enumerator for stored procedure and function column objects. 
        /// </summary>
        /// <param name="enumerator">
        /// The OracleDataTypeObjectEnumerator object to call this method
        /// </param>
        /// <param name="enumeratorInfo">
        /// Information on the collection type to enumerate using this method.
        /// </param>
        /// <param name ="restrictions">
        /// An array of zero or more criteria values that restrict the types of objects returned.
        /// Each criterion is mapped to an ordered argument of the enumeration method, in that 
        /// connection point's supported schemas collection. The first item in the array maps to 
        /// the first argument, the second item maps to the second argument, and so on. 
        /// </param>
        /// <param name ="sort">
        /// A list of zero or more columns, each separated by commas, that defines the sort 
        /// order of the returned table.
        /// </param>
        /// <param name ="parameters">
        /// An array of zero or more additional objects that are required to open or save data 
        /// (for example connection string, file name, and so on) for the provider.
        /// </param>
        /// <returns>
        /// A 'DbDataReader' containing the stored procedure and function column objects.
        /// </returns>
        private static DbDataReader OracleProgramColumnEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

            // Program columns are returned only while the add-function-import dialog is open; at
            // any other time the result is empty.
            if (!OracleProviderUtilities.IsInAddFunctionImportDialog())
            {
                return (new DataTable()).CreateDataReader(); 
            }

            OracleObjectRestrictionMapper restrictMap = new OracleObjectRestrictionMapper();
            object[] restrictionValues = { restrictions[1] };
            string packageName = restrictMap.MapValuesToRestriction("StoredProcedure", 0, restrictionValues) as string;
            restrictMap = null;

            if (!(packageName.Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_")))
            {
                return (new DataTable()).CreateDataReader();
            }

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

            //'Owner' restriction
            vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

            //'ParentName'(is the Package or Standalone ProcedureName name) restriction
            vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

            //'Name' restriction
            if (restrictions[2] != null)
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
            }

            OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
            vRestrictionsList.CopyTo(vRestrictions);

            // The active designer's app config path is set on the connection before GetObjects,
            // which reads it for REF CURSOR column data.
            string appconfigPathofActiveEF = OracleProviderUtilities.GetAppConfigforActiveEntityDesigner();
            enumerator.m_vConnectionSupport.UILConnection.OmoConn.AppConfigForREFCursorInfo = appconfigPathofActiveEF;
            //Get the data
            DataTable dataTable = null;
            int rowsCount;
            //There is no node for the programcolumn so there can't be any dynamically added program columns (e.g there are no add parameters on the UI, so not need to refresh on server
            enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
            DbDataReader dReader = dataTable.CreateDataReader();

            return dReader;
        }

		/// <summary>
		/// This method is called to enumerator for package objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the package objects.
		/// </returns>
		private static DbDataReader OraclePackageEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//refresh the packages collection
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.Package);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter for Packages and create a restriction for it
            OracleCategoryFilter packageFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Packages];

            if ((packageFilter != null) && (!packageFilter.Disabled))
            {
                string filterString = packageFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for package body objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the package body objects.
		/// </returns>
		private static DbDataReader OraclePackageBodyEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'Name'(is the package name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for package method objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the package method objects.
		/// </returns>
		private static DbDataReader OraclePackageMethodEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

            // procedures - DB restrictions = 4; package - DB restrictions = 2
			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			// With no owner, the package, sub-name and name restrictions are ignored, and the
			// schema lists are used alone.
			if (restrictions[0] == null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
			}
			else
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

				//'ReferencedName'(is the Package name) restriction
				if (restrictions[1] != null)
				{
					vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));
				}

				//'SubName'(is the Standalone ProcedureName name) restriction
				if (restrictions[2] != null)
				{
					vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[2]));
				}

				//'Name'(method name) restriction
				if (restrictions[3] != null)
				{
					vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[3]));
				}
			}
			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			//There is no node for the packagemethod so there can't be any dynamically added package methods so not need to refresh on server
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for package method parameter objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the package method parameter objects.
		/// </returns>
		private static DbDataReader OraclePackageProgramParameterEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);
			//3. _DDEX_PROVIDER_DUMMY_PACKAGE_  package is used to hold all standalone stored procedures
			//   Remove Stored procedures associated with the _DDEX_PROVIDER_DUMMY_PACKAGE_  package

			if ((restrictions[1] as string).Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_"))
			{
				return (new DataTable()).CreateDataReader();
			}

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ReferencedName'(is the Package name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));

			//'Type' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ConstraintType, restrictions[2]));

			//'ParentName' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[3]));

			//'Name'(parameter name) restriction
			if (restrictions[4] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[4]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			//There is no node for the progrpmparameter so there can't be any dynamically added program parameters (e.g there are no add parameters on the UI, so not need to refresh on server
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

        //366787 - Drag and Drop REF CURSOR from Sql Server Object Explorer to Model Designer should work  
        /// <summary>
        /// This method is called to enumerator for package method column objects. 
        /// </summary>
        /// <param name="enumerator">
        /// The OracleDataTypeObjectEnumerator object to call this method
        /// </param>
        /// <param name="enumeratorInfo">
        /// Information on the collection type to enumerate using this method.
        /// </param>
        /// <param name ="restrictions">
        /// An array of zero or more criteria values that restrict the types of objects returned.
        /// Each criterion is mapped to an ordered argument of the enumeration method, in that 
        /// connection point's supported schemas collection. The first item in the array maps to 
        /// the first argument, the second item maps to the second argument, and so on. 
        /// </param>
        /// <param name ="sort">
        /// A list of zero or more columns, each separated by commas, that defines the sort 
        /// order of the returned table.
        /// </param>
        /// <param name ="parameters">
        /// An array of zero or more additional objects that are required to open or save data 
        /// (for example connection string, file name, and so on) for the provider.
        /// </param>
        /// <returns>
        /// A 'DbDataReader' containing the package method column objects.
        /// </returns>
        private static DbDataReader OraclePackageProgramColumnEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);
            //3. _DDEX_PROVIDER_DUMMY_PACKAGE_  package is used to hold all standalone stored procedures
            //   Remove Stored procedures associated with the _DDEX_PROVIDER_DUMMY_PACKAGE_  package

            if (!OracleProviderUtilities.IsInAddFunctionImportDialog())
            {
                return (new DataTable()).CreateDataReader(); 
            }

            if ((restrictions[1] as string).Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_"))
            {
                return (new DataTable()).CreateDataReader(); 
            }

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();

            //'Owner' restriction
            vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

            //'ReferencedName'(is the Package name) restriction
            vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));

            //'Type' restriction
            vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ConstraintType, restrictions[2]));

            //'ParentName' restriction
            vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[3]));

            //'Name'(parameter name) restriction
            if (restrictions[4] != null)
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[4]));
            }

            OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
            vRestrictionsList.CopyTo(vRestrictions);

            string appconfigPathofActiveEF = OracleProviderUtilities.GetAppConfigforActiveEntityDesigner();
            enumerator.m_vConnectionSupport.UILConnection.OmoConn.AppConfigForREFCursorInfo = appconfigPathofActiveEF;
            //Get the data
            DataTable dataTable = null;
            int rowsCount;
            //There is no node for the programcolumn so there can't be any dynamically added program columns (e.g there are no add columns on the UI, so not need to refresh on server
            enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
            DbDataReader dReader = dataTable.CreateDataReader();

            return dReader;
        }

		/// <summary>
		/// Helper function to fill row into the datatable
		/// </summary>
		/// <param name="dtbl">
		/// This datatable should be initialized already to correct column list in the caller
		/// </param>
		/// <param name="syn">
		/// The synonym object whose data goes into the row (of the dataTable)
		/// </param>
		private static void FillSynDtbl(DataTable dtbl, Synonym syn)
		{
			// The value order must match the synonym table's columns: owner, synonym name, target
			// owner, target name, target type, link.
			dtbl.Rows.Add(new object[] { syn.OwnerSchemaName, syn.Name, syn.ObjectOwner, syn.ObjectName, syn.ObjectType, syn.DBLink });
		}

		/// <summary>
		/// This method is called to enumerator for Synonym objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the Synonym objects.
		/// </returns>
		private static DbDataReader OracleSynonymEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
		{
			string CLASS_NAME = "OracleDataTypeObjectEnumerator.OracleSynonymEnumerator";

			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			OracleUILConnCtx oraUILConnCtx = enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);
            bool refreshOnServer = enumerator.m_vConnectionSupport.ServerDataRefresh;
            DataTable dataTable = enumerator.m_vConnectionSupport.SynonymsDataTable;
            DbDataReader dReader;
            // Both indexes start at -1 and are used only on the owner-less path, where navStatus
            // overwrites them before any row is copied; a filled-in owner skips paging entirely.
            int startIdx = -1, endIdx = -1;
            int numItems = 0;
            OracleObjectsNavigationStatus navStatus = enumerator.m_vConnectionSupport.SynonymsNavigationStatus;

			//Here we need a new datatable, not a clone, so clear all rows contained in it at first
            dataTable.Clear();

			SynonymCollection lstSyns;

			if (refreshOnServer)
			{
				// A single synonym is reloaded only when both owner and name are given. Every
				// other request reloads or reads the whole list.
				if ((restrictions[0] != null) && (restrictions[1] != null))
				{
					lstSyns = oraUILConnCtx.GetSynonyms();
					string owner = restrictions[0] as string;
					string name = restrictions[1] as string;
					Synonym syn = oraUILConnCtx.GetSynonym(name, owner); //refresh a existing synonym
                    // A missing synonym is only logged. lstSyns was fetched before this check, so
                    // the named lookup further on just finds no initialized row and returns an
                    // empty table.
                    if (syn == null || syn.State == ObjectState.NotInDatabase)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, CLASS_NAME, string.Format("Cannot Refresh synonym object: {0}.{1}. Synonym object does not exist in the database", owner, name), 0, null);
                    }
					else
                    {
                        try
                        {
                            // Refresh is called only on an initialized synonym, so it is
                            // initialized first when it is not.
                            if (!syn.IsInitialized)
                            {
                                syn.Initialize();
                            }

                            syn.Refresh();
                        }
                        catch (OmoException e1)
                        {
                            OracleSVCDbg.WriteLine(e1);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME, "Synonym no longer exists in the database", 0, e1);
                        }
                        catch (Exception e2)
                        {
                            OracleSVCDbg.WriteLine(e2);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, CLASS_NAME, "Exception when launching Synonym Designer for existing synonym object", 0, e2);
                        }
                    }
				}
				else
				{
					// Without an exact owner and name, the full list is fetched with its first
					// flag set to true, while the no-refresh branch passes false, false.
					lstSyns = oraUILConnCtx.GetSynonyms(true, false); //list/refresh all existing synonyms
				}
            }
            else //Get from in memory synonyms
            {
                lstSyns = oraUILConnCtx.GetSynonyms(false, false); //list all existing synonyms
            }

			int i;

			//Filter on Filter Criteria
			string filterString = null;

			// The saved synonym filter applies only to list requests; when both owner and name are
			// given, one exact synonym is wanted and the filter is skipped.
			if ((restrictions[0] == null) || (restrictions[1] == null))
			{
				//Get the user filter for Synonyms and create a restriction for it
				OracleCategoryFilter synonymFilter = enumerator.m_vConnectionSupport.ConnectionPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Synonyms];

				if ((synonymFilter != null) && (!synonymFilter.Disabled))
				{
					filterString = synonymFilter.FilterString;
				}
			}

            if (restrictions[0] == null)
            {
				#region restrictions[0] == null
				if ((filterString != null) && (filterString.Length > 0))
				{
					for (i = 0; i < lstSyns.Count; i++)
					{
						FillSynDtbl(dataTable, lstSyns[i]);
					}

					DataView dView = null;

					try
					{
						dView = new DataView(dataTable);
						DataRow syn_row = null;

						//Set the filter string on the dataview
						dView.RowFilter = filterString;

						//get the correct rows
						numItems = navStatus.ElementCount = dView.Count;

						// After a node is added, the page moves to the one that holds the new
						// synonym. Its position is found in the view sorted by owner and name, the
						// same key used by Find.
						if (navStatus.NavigationRequestRefreshType == OracleObjectsNavigationRequestRefreshType.AddNode)
						{
							OracleAddNodeItem addNodeItem = enumerator.m_vConnectionSupport.AddNodeItem;
							int index = -1;
							Synonym addNodeObject = oraUILConnCtx.GetSynonym(addNodeItem.ObjectName, addNodeItem.ObjectSchema);

							if (addNodeObject != null)
							{
								dView.Sort = "OWNER, SYNONYM_NAME";
								index = dView.Find(new object[] { addNodeItem.ObjectSchema, addNodeItem.ObjectName });
							}

							// Find gives -1 when the new synonym was filtered out or not found;
							// the page then stays put and only the next and previous flags are
							// worked out again.
							if (index != -1)
							{
								navStatus.MoveToIndex(index);
							}
							else
							{
								navStatus.UpdateHasNext_HasPrevious();
							}
						}
						startIdx = navStatus.StartIndex;
						endIdx = navStatus.EndIndex;

						// StartIndex and EndIndex can pass the row count when the list has shrunk
						// since the last page, so both are clamped. Example: with 120 rows and a
						// page from 100 to 150, rows 100 to 119 are returned.
						if (startIdx > numItems)
						{
							startIdx = numItems;
						}

						if (endIdx > numItems)
						{
							endIdx = numItems;
						}

						// Rows on the current page are marked Modified so that a ModifiedCurrent
						// row-state filter keeps them and drops the rest. AcceptChanges comes
						// first because SetModified throws on a row that is still Added.
						for (int j = startIdx; j < endIdx; j++)
						{
							syn_row = dView[j].Row;
							syn_row.AcceptChanges();
							syn_row.SetModified();
						}

						dView.RowStateFilter = DataViewRowState.ModifiedCurrent;
						// ToTable copies the visible rows into a new table, so the reader does not
						// rest on the view that the finally block disposes.
						DataTable dtbl = dView.ToTable();

						//We need to return a handle to a different table from the dataview we have created, hence using ToTable()
						dataTable = dtbl;
					}
					finally
					{
						if (dView != null)
						{
							dView.Dispose();
						}
					}
				}
				else
				{
					//SynonymNames all
					numItems = navStatus.ElementCount = lstSyns.Count;

					if (navStatus.NavigationRequestRefreshType == OracleObjectsNavigationRequestRefreshType.AddNode)
					{
						OracleAddNodeItem addNodeItem = enumerator.m_vConnectionSupport.AddNodeItem;
						Synonym addNodeObject = oraUILConnCtx.GetSynonym(addNodeItem.ObjectName, addNodeItem.ObjectSchema);

						if (addNodeObject != null)
						{
							// IndexOf is taken from the unfiltered list. This matches the
							// no-filter path, where ElementCount is lstSyns.Count.
							int index = lstSyns.IndexOf(addNodeObject);
							navStatus.MoveToIndex(index);
						}
						else
						{
							navStatus.UpdateHasNext_HasPrevious();
						}
					}
					startIdx = navStatus.StartIndex;
					endIdx = navStatus.EndIndex;

					if (startIdx > numItems)
					{
						startIdx = numItems;
					}

					if (endIdx > numItems)
					{
						endIdx = numItems;
					}

					// This branch has no filter, so only the page slice is copied into the table
					// rather than every synonym.
					for (i = startIdx; i < endIdx; i++)
					{
						FillSynDtbl(dataTable, lstSyns[i]);
					}
				}

				// If an added node lands on the first page there is no Previous node, and the
				// handler brings the explorer's Previous node up to date.
				if ((navStatus.NavigationRequestRefreshType == OracleObjectsNavigationRequestRefreshType.AddNode) && (!navStatus.HasPrevious))
				{
					IVsUIHierarchy vsHierarchy = enumerator.m_vConnectionSupport.ExplorerConnection.Hierarchy;
					new OracleUpdatePreviousSynonymsNodeEventHandler(new DataViewHierarchyAccessor(vsHierarchy));
				}

				#endregion
            }
            else
            {
                if (restrictions[1] == null)
                {
					#region restrictions[0] != null
					//SynonymNames for given schema
					ArrayList schemaSyns = new ArrayList();
					string owner = restrictions[0] as string;

					foreach (Synonym syn in lstSyns)
					{
                        // The owner match is ordinal and case-sensitive, so the owner restriction
                        // has to match the stored schema name's case exactly.
                        if (String.Compare(syn.OwnerSchemaName, owner) == 0)
                        {
                            schemaSyns.Add(syn);
                        }   
                    }

                    for (i = 0; i < schemaSyns.Count; i++)
                    {
						FillSynDtbl(dataTable, (schemaSyns[i] as Synonym));
                    }

					if ((filterString != null) && (filterString.Length > 0))
					{
						DataView dView = null;

						try
						{
							dView = new DataView(dataTable);
							dView.RowFilter = filterString;
							DataTable dtbl = dView.ToTable();

                            //We need to return a handle to a different table from the dataview we have created, hence using ToTable()
							dataTable = dtbl;
						}
						finally
						{
							if (dView != null)
							{
								dView.Dispose();
							}
						}
					}

                    schemaSyns = null;
					#endregion
                }
				else//SynonymNames for given name
                {
					#region restrictions[0] != null || restrictions[1] != null
					// Synonyms are keyed by the double-quoted owner and name, joined by a dot.
					Synonym syn = lstSyns["\"" + (restrictions[0] as string) + "\".\"" + (restrictions[1] as string) + "\""];

                    // A synonym that is only named in the list but not yet loaded gives no row;
                    // only initialized synonyms are returned.
                    if ((syn != null) && (syn.State == ObjectState.InDatabase))
                    {
						FillSynDtbl(dataTable, syn);
                    }
					#endregion
                }
            }
            //done, reset the 'refresh' flag & the request refresh type
            navStatus.NavigationRequestRefreshType = OracleObjectsNavigationRequestRefreshType.Refresh;
            dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for sequence objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the sequence objects.
		/// </returns>
		private static DbDataReader OracleSequenceEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//refresh the Sequences collection
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.Sequence);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter for Sequences and create a restriction for it
            OracleCategoryFilter functionFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Sequences];

            if ((functionFilter != null) &&(!functionFilter.Disabled))
            {
                string filterString = functionFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for xmlschema objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the XMLSchema objects.
		/// </returns>
		private static DbDataReader OracleXMLSchemaEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//refresh the xmlschemas collection
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.XmlSchema);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter for XmlSchemas and create a restriction for it
            OracleCategoryFilter xmlSchemasFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.XMLSchemas];

            if ((xmlSchemasFilter != null) && (!xmlSchemasFilter.Disabled))
            {
                string filterString = xmlSchemasFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for queue objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the Queue objects.
		/// </returns>
		private static DbDataReader OracleQueueEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//refresh the Queues collection
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.Queue);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter for Queues and create a restriction for it
            OracleCategoryFilter queueFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Queues];

            if ((queueFilter != null) && (!queueFilter.Disabled))
            {
                string filterString = queueFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			int rowsCount = 0;
			DataTable dataTable = null;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for queue table objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the QueueTable objects.
		/// </returns>
		private static DbDataReader OracleQueueTableEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//refresh the QueueTables collection
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.QueueTable);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter and create a restriction for it
            OracleCategoryFilter queueTablesFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.QueueTables];

            if ((queueTablesFilter != null) && (!queueTablesFilter.Disabled))
            {
                string filterString = queueTablesFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			int rowsCount = 0;
			DataTable dataTable = null;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for queue subscriber objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the queue subscriber objects.
		/// </returns>
		private static DbDataReader OracleQueueSubscriberEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ReferencedName'(is the Queue name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));

			//'Name'(subscriber name) restriction
			if (restrictions[2] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			//There are no nodes for the queue subscriber so there could be any dynamically added queue subscribers so no need to refresh. On explorer we only refresh the queues
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for queue propagation objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the queue propagation objects.
		/// </returns>
		private static DbDataReader OracleQueuePropagationEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ReferencedName'(is the Queue name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));

			//'Name'(propagation name) restriction
			if (restrictions[2] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for javaclass objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the Java Class objects.
		/// </returns>
		private static DbDataReader OracleJavaClassEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//refresh the JavaClasses collection
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.JavaClass);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter for JavaClasses and create a restriction for it
            OracleCategoryFilter javaClassFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.JavaClasses];

            if ((javaClassFilter != null) && (!javaClassFilter.Disabled))
            {
                string filterString = javaClassFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for assembly objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the assembly objects.
		/// </returns>
		private static DbDataReader OracleAssemblyEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//refresh the assemblies collection
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.CLRAssembly);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter for Assemblies and create a restriction for it
            OracleCategoryFilter assemblyFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Assemblies];

            if ((assemblyFilter != null) && (!assemblyFilter.Disabled))
            {
                string filterString = assemblyFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for schema objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the schema objects.
		/// </returns>
		private static DbDataReader OracleSchemaEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//refresh the schemas collection
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.Schema);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
            }
            else
            {
                // For schemas, restrictions[0] is matched as the Name, not the Owner.
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[0]));
            }

            //Get the user filter for schmas/users and create a restriction for it
            OracleCategoryFilter userSchemaFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Users];

            if ((userSchemaFilter != null) && (!userSchemaFilter.Disabled))
            {
                string filterString = userSchemaFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			DataTableReader tableReader = null;
			DataTable dataTable = null;
			int rowsCount;
            enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);

			// fix for 5727552: Explicit restrictions on xschema and schema fail to exclude data provider connection
			if (restrictions[0] == null)
			{
				string[] excludeSchemaNames = enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames;
				string[] includeSchemaNames = enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames;

                // When both lists are null or empty, no copy is made and the reader is taken
                // from the server table itself.
                if ((excludeSchemaNames != null && excludeSchemaNames.Length != 0) || (includeSchemaNames != null && includeSchemaNames.Length != 0))
				{
					string schemaName;
					using (DataTable newDataTable = new DataTable())
					{
						newDataTable.Locale = System.Globalization.CultureInfo.CurrentCulture;
						// copy all columns from original data table.
						newDataTable.Columns.Add("USER_NAME", typeof(string));
						newDataTable.Columns.Add("CREATED", typeof(DateTime));
						newDataTable.Columns.Add("AUTHENTICATION_TYPE", typeof(string));
						newDataTable.Columns.Add("ACCOUNT_STATUS", typeof(string));
						newDataTable.Columns.Add("LOCK_DATE", typeof(DateTime));
						newDataTable.Columns.Add("EXPIRY_DATE", typeof(DateTime));
						newDataTable.Columns.Add("EXTERNAL_NAME", typeof(string));
						newDataTable.Columns.Add("PROFILE", typeof(string));
						newDataTable.Columns.Add("LOGGED_ON_USER", typeof(string));
						newDataTable.Columns.Add("DEFAULT_TABLESPACE", typeof(string));
						newDataTable.Columns.Add("TEMPORARY_TABLESPACE", typeof(string));
						if (excludeSchemaNames != null)
						{
							// BinarySearch below needs sorted arrays. The sort works in place on
							// the arrays returned by the connection.
							Array.Sort<string>(excludeSchemaNames);
						}
						if (includeSchemaNames != null)
						{
							Array.Sort<string>(includeSchemaNames);
						}
						bool bInclude;

						foreach (DataRow oldRow in dataTable.Rows)
						{
							schemaName = oldRow["USER_NAME"] as string;
							bInclude = false;
							// A schema is kept only when it is not in the exclude list and, if an
							// include list exists, is in it. A null list places no limit.
							if (excludeSchemaNames == null || Array.BinarySearch<string>(excludeSchemaNames, schemaName) < 0)
							{
								if (includeSchemaNames == null || Array.BinarySearch<string>(includeSchemaNames, schemaName) >= 0)
								{
									bInclude = true;
								}
							}
							if (bInclude)
							{
								// copy the complete row and insert it
								newDataTable.Rows.Add(new object[] { schemaName, oldRow["CREATED"], oldRow["AUTHENTICATION_TYPE"], oldRow["ACCOUNT_STATUS"], oldRow["LOCK_DATE"], oldRow["EXPIRY_DATE"], oldRow["EXTERNAL_NAME"], oldRow["PROFILE"], oldRow["LOGGED_ON_USER"], oldRow["DEFAULT_TABLESPACE"], oldRow["TEMPORARY_TABLESPACE"] });
							}
						}
						tableReader = newDataTable.CreateDataReader();
					}
				}
				// The server table is released when only the copy's reader is returned; when no
				// copy is made or an owner is given, the table itself backs the reader and is kept.
				if (tableReader == null)
				{
					tableReader = dataTable.CreateDataReader();
				}
				else
				{
					dataTable.Dispose();
				}
			}
			else
			{
				tableReader = dataTable.CreateDataReader();
			}
			
			return tableReader;
		}

		/// <summary>
		/// This method is called to enumerator for roles objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the role objects.
		/// </returns>
		private static DbDataReader OracleRoleEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            // Roles take no owner; restrictions[0] is the role name.
            if (restrictions[0] != null)
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[0]));
            }

            //Get the user filter for Roles and create a restriction for it
            OracleCategoryFilter roleFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Roles];

            if ((roleFilter != null) && (!roleFilter.Disabled))
            {
                string filterString = roleFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for userdatatype objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the userdatatype objects.
		/// </returns>
		private static DbDataReader OracleUserDataTypeEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//user data types span three cached collections, so throw all of them away
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.CollectionType);
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.ObjectType);
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.ObjectTypeBody);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter for UDTs and create a restriction for it
            OracleCategoryFilter udtFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.UDTs];

            if ((udtFilter != null) && (!udtFilter.Disabled))
            {
                string filterString = udtFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for userdatatype body objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the userdatatype body objects.
		/// </returns>
		private static DbDataReader OracleUDTTypeBodyEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'Name'(udt name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for userdatatype attribute objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the userdatatype attribute objects.
		/// </returns>
		private static DbDataReader OracleUDTAttributeEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ReferencedName'(UDT name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));

			//'Name' restriction
			if (restrictions[2] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			//There is no node for the UDTAttribute so there can't be any dynamically added UDT attributes so not need to refresh on server
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for userdatatype method objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the userdatatype method objects.
		/// </returns>
		private static DbDataReader OracleUDTMethodEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(2);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ReferencedName'(UDT name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));

			//'SubName'(attribute name) restriction
			if (restrictions[2] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[2]));
			}

			//'Name'(method name) restriction
			if (restrictions[3] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[3]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			//There is no node for the UDTMethod so there can't be any dynamically added UDT Methods so not need to refresh on server
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for userdatatype method parameter objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the userdatatype method parameter objects.
		/// </returns>
		private static DbDataReader OracleUDTMethodParameterEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(4);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ReferencedName'(is the UDT name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));

			//'ParentName'(is the method name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[2]));

			//'Type'(Function or Procedure) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ConstraintType, restrictions[3]));

			//'Name'(parameter name) restriction
			if (restrictions[4] != null)
			{
				vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[4]));
			}

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			//There is no node for the UDTMethodParameter so there can't be any dynamically added UDT Method Parameters so not need to refresh on server
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for userdatatype method result objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the userdatatype method result objects.
		/// </returns>
		private static DbDataReader OracleUDTMethodResultEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>(4);

			//'Owner' restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

			//'ReferencedName'(is the UDT name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));

			//'ParentName'(is the method name) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[2]));

			//'Type'(Function or Procedure) restriction
			vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ConstraintType, restrictions[3]));

			OracleDDEXRestriction[] vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
			vRestrictionsList.CopyTo(vRestrictions);

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			//There is no node for the UDTMethodResult so there can't be any dynamically added UDT Method Results so not need to refresh on server
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, false, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}

		/// <summary>
		/// This method is called to enumerator for dblink objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of objects returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. 
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the dblink objects.
		/// </returns>
		private static DbDataReader OracleDBLinkObjectEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			DbDataReader dReader = null;

			using (DataTable dataTable = new DataTable())
			{
				dataTable.Locale = System.Globalization.CultureInfo.CurrentCulture;

				dataTable.Columns.Add("Name", typeof(string));
				dataTable.Columns.Add("ReferencedOwner", typeof(string));
				dataTable.Columns.Add("ReferencedName", typeof(string));
				dataTable.Columns.Add("ReferencedDBLink", typeof(string));

				string refOwner = restrictions[0] as string;
				string refName = restrictions[1] as string;
				string refDBLink = restrictions[2] as string;

				//Build the name part for the DDEX Navigation utility object in order to populate the explorer node with a meaningful name
				StringBuilder sb = new StringBuilder(128);

				// A null or empty owner falls back to the connection's default schema. Example:
				// owner empty, name T1, link L1 gives the name DefaultSchema.T1@L1.
				if ((refOwner == null) || (refOwner.Length == 0))
				{
					sb.Append(enumerator.Connection.SourceInformation["DefaultSchema"]);
				}
				else
				{
					sb.Append(refOwner);
				}

				sb.Append('.');
				sb.Append(refName);
				sb.Append('@');
				sb.Append(refDBLink);

				// The owner column keeps the raw restriction value, even when the name uses the
				// default schema.
				dataTable.Rows.Add(new object[] { sb.ToString(), refOwner, refName, refDBLink });

				dReader = dataTable.CreateDataReader();
			}

			return dReader;
		}

		/// <summary>
		/// This method is called to get the Navigation status for synonyms.
		/// </summary>
		/// <param name="enumerator">The OracleDataTypeObjectEnumerator object using which the current connection has been enumerated</param>
		/// <param name="enumeratorInfo">OracleDataTypeEnumeratorInfo object for Navigation.</param>
		/// <param name="restrictions">This variable is not used in this method.</param>
		/// <param name="sort">This variable is not used in this method.</param>
		/// <param name="parameters">This variable is not used in this method.</param>
		/// <returns>This method returns a reader over an empty table.</returns>
		private static DbDataReader OracleSynonymsNavigationEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			DbDataReader dReader = null;

			using (DataTable dataTable = new DataTable())
			{
				dataTable.Locale = System.Globalization.CultureInfo.CurrentCulture;
				dataTable.Columns.Add("SCHEMA", typeof(string));

				OracleObjectsNavigationStatus synNavStatus = enumerator.m_vConnectionSupport.SynonymsNavigationStatus;

                // Each request type moves the synonym page cursor once. Refresh resets to the
                // first page, and AddNode only forces HasPrevious so the later page move can place
                // the added node.
                switch (synNavStatus.NavigationRequestRefreshType)
                {
                    case OracleObjectsNavigationRequestRefreshType.Previous: synNavStatus.MovePrevious();
                        break;
                    case OracleObjectsNavigationRequestRefreshType.Next: synNavStatus.MoveNext();
                        break;
                    case OracleObjectsNavigationRequestRefreshType.First: synNavStatus.MoveFirst();
                        break;
                    case OracleObjectsNavigationRequestRefreshType.Last: synNavStatus.MoveLast();
                        break;
                    case OracleObjectsNavigationRequestRefreshType.Refresh: synNavStatus.MoveFirst();
            	        break;
                    case OracleObjectsNavigationRequestRefreshType.AddNode: synNavStatus.m_vHasPrevious = true;
                        break;
                }

                // Any paging request turns off ServerDataRefresh, so the synonym list that follows
                // is read from memory and is not fetched again on every page step.
                if (synNavStatus.NavigationRequestRefreshType != OracleObjectsNavigationRequestRefreshType.Refresh)
                {
                    enumerator.m_vConnectionSupport.ServerDataRefresh = false;
                }
                dReader = dataTable.CreateDataReader();
			}

			return dReader;
		}

		/// <summary>
		/// This method is called to get the 'Previous' under Synonyms node under Navigation folder on the Explorer.
		/// </summary>
		/// <param name="enumerator">The OracleDataTypeObjectEnumerator object using which the current connection has been enumerated</param>
		/// <param name="enumeratorInfo">OracleDataTypeEnumeratorInfo object for NavigationPrevious.</param>
		/// <param name="restrictions">This variable is not used in this method.</param>
		/// <param name="sort">This variable is not used in this method.</param>
		/// <param name="parameters">PreviousNode name</param>
		/// <returns>This method returns previousnode as one row in a datatable</returns>
		private static DbDataReader OracleSynonymsPreviousEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			DbDataReader dReader = null;

			using (DataTable dataTable = new DataTable())
			{
				dataTable.Locale = System.Globalization.CultureInfo.CurrentCulture;
				dataTable.Columns.Add("NAME", typeof(string));

				OracleObjectsNavigationStatus synNavStatus = enumerator.m_vConnectionSupport.SynonymsNavigationStatus;

				if (synNavStatus.HasPrevious)
				{
					// parameters[0] must be present whenever HasPrevious is true; it is the
					// display name of the Previous node.
					dataTable.Rows.Add(new object[] { (parameters[0]).ToString() });
				}

				dReader = dataTable.CreateDataReader();
			}

			return dReader;
		}

		/// <summary>
		/// This method is called to get the 'Next' under Synonyms node under Navigation folder on the Explorer.
		/// </summary>
		/// <param name="enumerator">The OracleDataTypeObjectEnumerator object using which the current connection has been enumerated</param>
		/// <param name="enumeratorInfo">OracleDataTypeEnumeratorInfo object for NavigationNext.</param>
		/// <param name="restrictions">This variable is not used in this method.</param>
		/// <param name="sort">This variable is not used in this method.</param>
		/// <param name="parameters">NextNode name</param>
		/// <returns>This method returns nextnode as one row in a datatable</returns>
		private static DbDataReader OracleSynonymsNextEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			DbDataReader dReader = null;

			using (DataTable dataTable = new DataTable())
			{
				dataTable.Locale = System.Globalization.CultureInfo.CurrentCulture;
				dataTable.Columns.Add("NAME", typeof(string));

				OracleObjectsNavigationStatus synNavStatus = enumerator.m_vConnectionSupport.SynonymsNavigationStatus;

				if (synNavStatus.HasNext)
				{
					// parameters[0] must be present whenever HasNext is true; it is the display
					// name of the Next node.
					dataTable.Rows.Add(new object[] { (parameters[0]).ToString() });
				}

				dReader = dataTable.CreateDataReader();
			}

			return dReader;
		}
        //for DSP
		/// <summary>
		/// This method is called to enumerate for ADDMTask objects. 
		/// </summary>
		/// <param name="enumerator">
		/// The OracleDataTypeObjectEnumerator object to call this method
		/// </param>
		/// <param name="enumeratorInfo">
		/// Information on the collection type to enumerate using this method.
		/// </param>
		/// <param name ="restrictions">
		/// An array of zero or more criteria values that restrict the types of ADDM Tasks returned.
		/// Each criterion is mapped to an ordered argument of the enumeration method, in that 
		/// connection point's supported schemas collection. The first item in the array maps to 
		/// the first argument, the second item maps to the second argument, and so on. The first
        /// restriction is an optional owner name and the second restriction is the optional element
        /// of the collection, e.g. RQ0101_1_218.
		/// </param>
		/// <param name ="sort">
		/// A list of zero or more columns, each separated by commas, that defines the sort 
		/// order of the returned table.
		/// </param>
		/// <param name ="parameters">
		/// An array of zero or more additional objects that are required to open or save data 
		/// (for example connection string, file name, and so on) for the provider.
		/// </param>
		/// <returns>
		/// A 'DbDataReader' containing the ADDM Task objects.
		/// </returns>
		private static DbDataReader OracleADDMTaskEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
		{
			OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

			//refresh the ADDM tasks collection
			enumerator.m_vConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.ADDMTask);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            if (restrictions[0] == null)
            {
                if (restrictions[1] == null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
                else
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, enumerator.m_vConnectionSupport.UILConnection.IncludeSchemaNames));
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, enumerator.m_vConnectionSupport.UILConnection.ExcludeSchemaNames));
                }
            }
            else
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
                }
            }

            //Get the user filter for ADDM Tasks and create a restriction for it
            OracleCategoryFilter addmTasksFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.ADDMTasks];

            if ((addmTasksFilter != null) && (!addmTasksFilter.Disabled))
            {
                string filterString = addmTasksFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

			//Get the data
			DataTable dataTable = null;
			int rowsCount;
			enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
			DbDataReader dReader = dataTable.CreateDataReader();

			return dReader;
		}
        //for DSP
        /// <summary>
        /// This method is called to enumerate for AWRSnapshot objects.
        /// </summary>
        /// <param name="enumerator">
        /// The OracleDataTypeObjectEnumerator object to call this method
        /// </param>
        /// <param name="enumeratorInfo">
        /// Information on the collection type to enumerate using this method.
        /// </param>
        /// <param name ="restrictions">
        /// An array of zero or more criteria values that restrict the types of AWR snapshots returned.
        /// Each criterion is mapped to an ordered argument of the enumeration method, in that 
        /// connection point's supported schemas collection. The one restriction is the AWR identifier
        /// of the instance from which to enumerate AWR snapshots.
        /// </param>
        /// <param name ="sort">
        /// A list of zero or more columns, each separated by commas, that defines the sort 
        /// order of the returned table.
        /// </param>
        /// <param name ="parameters">
        /// An array of zero or more additional objects that are required to open or save data 
        /// (for example connection string, file name, and so on) for the provider.
        /// </param>
        /// <returns>
        /// A 'DbDataReader' containing the AWR Snapshot objects.
        /// </returns>
        private static DbDataReader OracleAWRSnapshotEnumerator(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(enumerator.m_vConnectionSupport.UILConnection.Name);

            List<OracleDDEXRestriction> vRestrictionsList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData connPersistentData = enumerator.m_vConnectionSupport.ConnectionPersistentData;

            // AWR snapshots use restrictions[0] as the Name restriction; no schema lists apply.
            if (restrictions[0] != null)
            {
                vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[0]));
            }

            //Get the user filter for AWR Snapshots and create a restriction for it
            OracleCategoryFilter awrSnapshotsFilter = connPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.AWRSnapshots];

            if ((awrSnapshotsFilter != null) && (!awrSnapshotsFilter.Disabled))
            {
                string filterString = awrSnapshotsFilter.FilterString;

                if ((filterString != null) && (filterString.Length > 0))
                {
                    vRestrictionsList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] vRestrictions = null;
            if (vRestrictionsList.Count > 0)
            {
                vRestrictions = new OracleDDEXRestriction[vRestrictionsList.Count];
                vRestrictionsList.CopyTo(vRestrictions);
            }

            //Get the data
            DataTable dataTable = null;
            int rowsCount;
            enumerator.m_vConnectionSupport.UILConnection.OmoConn.GetObjects(enumeratorInfo.m_vDDEXObjectType, vRestrictions, sort, enumerator.m_vConnectionSupport.ServerDataRefresh, out dataTable, out rowsCount);
            DbDataReader dReader = dataTable.CreateDataReader();

            return dReader;
        }

        #endregion

		#endregion

	}
}
