/*
 * Declares the provider's shared enumerations and the delegate signature for data type
 * enumerators. The delegate takes the enumerator object, its info, a restrictions array, a sort
 * string and extra parameters, and returns a DbDataReader. The enums name navigation refresh
 * requests, provider object types, batch jobs over multiple selections, the two explorer views and
 * the running Visual Studio version.
 */
using System.Data.Common;

namespace Oracle.VsDevTools.DDEX
{
   internal delegate DbDataReader OracleDataTypeEnumeratorDelegate( OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo, object[] restrictions, string sort, object[] parameters );

   internal enum OracleObjectsNavigationRequestRefreshType
   {
      Refresh = 0,
      Previous = 1,
      Next = 2,
      First = 3,
      Last = 4,
      AddNode = 5,
      Update = 6,
   }

   /// <summary>
   /// Values are explicit and not contiguous: 28, 42, 43 and 72 are unused, so the members cannot
   /// be treated as a dense range or used directly as array indexes.
   /// </summary>
   internal enum OracleProviderTypes
   {
      RootType = 0,
      ConnectionType = 1,
      TablesType = 2,
      ViewsType = 3,
      ProceduresType = 4,
      FunctionsType = 5,
      PackagesType = 6,
      SynonymsType = 7,
      SequencesType = 8,
      XML_DatabaseType = 9,
      XML_SchemasType = 10,
      Java_ClassesType = 11,
      AssembliesType = 12,
      SchemasType = 13,
      RolesType = 14,
      UsersType = 15,
      UserDataTypesType = 16,
      TableConstraintsType = 17,
      TableIndexesType = 18,
      TableTriggersType = 19,
      ViewTriggersType = 20,
      AQType = 21,
      QueuesType = 22,
      QueueTablesType = 23,
      QueueSubscribersType = 24,
      QueuePropagationsType = 25,
      ADDMTasksType = 26,
      AWRSnapshotsType = 27,
      TableType = 29,
      TableColumnType = 30,
      ViewType = 31,
      ViewColumnType = 32,
      TableIndexType = 33,
      TableConstraintType = 34,
      TableTriggerType = 35,
      TableIndexColumnType = 36,
      TableConstraintColumnType = 37,
      ViewTriggerType = 38,
      ProcedureType = 39,
      FunctionType = 40,
      ProgramParameterType = 41,
      PackageType = 44,
      PackageBodyType = 45,
      PackageMethodType = 46,
      PackageProgramParameterType = 47,
      SynonymType = 48,
      SequenceType = 49,
      XMLSchemaType = 50,
      JavaClassType = 51,
      AssemblyType = 52,
      SchemaType = 53,
      UserType = 54,
      RoleType = 55,
      UserDataTypeType = 56,
      UDTTypeBodyType = 57,
      UDTAttributeType = 58,
      UDTMethodType = 59,
      UDTMethodParameterType = 60,
      UDTMethodResultType = 61,
      DBLinkObjectType = 62,
      NavigationType = 63,
      NavigationNextType = 64,
      NavigationPreviousType = 65,
      QueueType = 66,
      QueueTableType = 67,
      QueueSubscriberType = 68,
      QueuePropagationType = 69,
      ADDMTaskType = 70,
      AWRSnapshotType = 71,
      TableViewDataWindowType = 73,
      ProgramColumnType = 74,
      PackageProgramColumnType = 75,
      UnknownType = 76,
   }

   /// <summary>
   /// DeleteJob has value 0, so a field of this type that was never assigned reads as DeleteJob
   /// rather than as no job.
   /// </summary>
   internal enum OracleSEMultipleSelectionBatchJobType
   {
      DeleteJob = 0,
      CompileJob = 1,
      CompileDebugJob = 2,
      GenerateScriptJob = 3,
      GenerateScriptToProjectJob = 4,
   }

   /// <summary>
   /// Has the same member names and values as the internal OracleViewType, so a cast between the
   /// two keeps ObjectsView and SchemasView aligned only while both lists stay in step.
   /// </summary>
   public enum OracleServerExplorerDataViews
   {
      ObjectsView = 0,
      SchemasView = 1,
   }

   internal enum OracleViewType
   {
      ObjectsView = 0,
      SchemasView = 1,
   }

   /// <summary>
   /// Values are ordinals, not version numbers: VSVersion10 is 4, and VSVersionNone is 0.
   /// </summary>
   public enum RunningVSVersion
   {
      VSVersionNone = 0,
      VSVersion7 = 1,
      VSVersion8 = 2,
      VSVersion9 = 3,
      VSVersion10 = 4,
   }
}
