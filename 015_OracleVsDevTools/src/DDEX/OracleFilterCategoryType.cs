/*
 * Lists the object categories a filter can be set to, one per member. Each member has a display
 * name and, from Tables onward, the singular object type and plural collection names that tie the
 * category to the provider's objects. The type-level DefaultValue names Connection, which is also
 * the 0 member and so the value an uninitialized field holds. The TypeConverter attribute points
 * conversions at OracleEnumTypeConverter.
 */
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX
{
   [DefaultValue( OracleFilterCategoryType.Connection )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   public enum OracleFilterCategoryType
   {
      /// <summary>
      /// Undefined sits at -1, outside the 0 to 17 range of real categories, and Browsable(false)
      /// keeps it out of property browsing.
      /// </summary>
      [Browsable( false )]
      [OracleDisplayName( "Undefined" )]
      Undefined = -1,
      /// <summary>
      /// Connection carries only a display name; every member after it also has object and
      /// collection type names.
      /// </summary>
      [OracleDisplayName( "Connection" )]
      Connection = 0,
      [OracleDisplayName( "Tables" )]
      [OracleProviderObjectType( "Table" )]
      [OracleProviderCollectionType( "Tables" )]
      Tables = 1,
      [OracleDisplayName( "Views" )]
      [OracleProviderObjectType( "View" )]
      [OracleProviderCollectionType( "Views" )]
      Views = 2,
      [OracleDisplayName( "Procedures" )]
      [OracleProviderObjectType( "Procedure" )]
      [OracleProviderCollectionType( "Procedures" )]
      Procedures = 3,
      [OracleDisplayName( "Functions" )]
      [OracleProviderObjectType( "Function" )]
      [OracleProviderCollectionType( "Functions" )]
      Functions = 4,
      [OracleDisplayName( "Packages" )]
      [OracleProviderObjectType( "Package" )]
      [OracleProviderCollectionType( "Packages" )]
      Packages = 5,
      [OracleDisplayName( "Synonyms" )]
      [OracleProviderObjectType( "Synonym" )]
      [OracleProviderCollectionType( "Synonyms" )]
      Synonyms = 6,
      [OracleDisplayName( "Sequences" )]
      [OracleProviderObjectType( "Sequence" )]
      [OracleProviderCollectionType( "Sequences" )]
      Sequences = 7,
      /// <summary>
      /// The member name UDTs matches neither its display text nor its provider names UserDataType
      /// and UserDataTypes.
      /// </summary>
      [OracleDisplayName( "User Defined Types" )]
      [OracleProviderObjectType( "UserDataType" )]
      [OracleProviderCollectionType( "UserDataTypes" )]
      UDTs = 8,
      /// <summary>
      /// Collection names do not always follow the object name plus s: here it is Java_Classes with
      /// an underscore, as with XML_Schemas below.
      /// </summary>
      [OracleDisplayName( "Java Classes" )]
      [OracleProviderObjectType( "JavaClass" )]
      [OracleProviderCollectionType( "Java_Classes" )]
      JavaClasses = 9,
      [OracleDisplayName( ".NET Assemblies" )]
      [OracleProviderObjectType( "Assembly" )]
      [OracleProviderCollectionType( "Assemblies" )]
      Assemblies = 10,
      [OracleDisplayName( "XML Schemas" )]
      [OracleProviderObjectType( "XMLSchema" )]
      [OracleProviderCollectionType( "XML_Schemas" )]
      XMLSchemas = 11,
      [OracleDisplayName( "Roles" )]
      [OracleProviderObjectType( "Role" )]
      [OracleProviderCollectionType( "Roles" )]
      Roles = 12,
      [OracleDisplayName( "Users" )]
      [OracleProviderObjectType( "User" )]
      [OracleProviderCollectionType( "Users" )]
      Users = 13,
      [OracleDisplayName( "Queues" )]
      [OracleProviderObjectType( "Queue" )]
      [OracleProviderCollectionType( "Queues" )]
      Queues = 14,
      [OracleDisplayName( "QueueTables" )]
      [OracleProviderObjectType( "QueueTable" )]
      [OracleProviderCollectionType( "QueueTables" )]
      QueueTables = 15,
      [OracleDisplayName( "ADDM Tasks" )]
      [OracleProviderObjectType( "ADDMTask" )]
      [OracleProviderCollectionType( "ADDMTasks" )]
      ADDMTasks = 16,
      [OracleDisplayName( "AWR Snapshots" )]
      [OracleProviderObjectType( "AWRSnapshot" )]
      [OracleProviderCollectionType( "AWRSnapshots" )]
      AWRSnapshots = 17,
   }
}
