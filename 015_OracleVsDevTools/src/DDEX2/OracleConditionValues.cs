/*
 * Defines the internal value lists offered when a filter condition compares an object property,
 * each member pairing a display name with the string written into the condition. Several enums
 * repeat public ones in the DDEX namespace under the same names, with the same members, values and
 * strings. Names declared in the current namespace win over those brought in by a using directive,
 * so unqualified references inside DDEX2 resolve to these internal copies. A change made to only
 * one copy leaves the twins disagreeing.
 */
using System;
using System.ComponentModel;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools.DDEX2
{
   /// <summary>
   /// Combined statuses are separate sequential members, not flags: OR-ing Expired (1) with Locked
   /// (4) gives 5, which is Expired_And_Locked_Timed, while EXPIRED &amp; LOCKED is member 7.
   /// </summary>
   [DefaultValue( OracleConditionValueAccountStatus.Open )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleConditionValueAccountStatus
   {
      [OracleDisplayName( "OPEN" )]
      [OracleFilterConditionStringRepresentation( "OPEN" )]
      Open = 0,
      [OracleDisplayName( "EXPIRED" )]
      [OracleFilterConditionStringRepresentation( "EXPIRED" )]
      Expired = 1,
      /// <summary>
      /// Member names replace parentheses, spaces and ampersands with underscores and And, while
      /// display and condition strings keep the exact text, such as EXPIRED(GRACE).
      /// </summary>
      [OracleDisplayName( "EXPIRED(GRACE)" )]
      [OracleFilterConditionStringRepresentation( "EXPIRED(GRACE)" )]
      Expired_Grace = 2,
      [OracleDisplayName( "LOCKED(TIMED)" )]
      [OracleFilterConditionStringRepresentation( "LOCKED(TIMED)" )]
      Locked_Timed = 3,
      [OracleDisplayName( "LOCKED" )]
      [OracleFilterConditionStringRepresentation( "LOCKED" )]
      Locked = 4,
      [OracleDisplayName( "EXPIRED & LOCKED(TIMED)" )]
      [OracleFilterConditionStringRepresentation( "EXPIRED & LOCKED(TIMED)" )]
      Expired_And_Locked_Timed = 5,
      [OracleDisplayName( "EXPIRED(GRACE) & LOCKED(TIMED)" )]
      [OracleFilterConditionStringRepresentation( "EXPIRED(GRACE) & LOCKED(TIMED)" )]
      Expired_Grace_And_Locked_Timed = 6,
      [OracleDisplayName( "EXPIRED & LOCKED" )]
      [OracleFilterConditionStringRepresentation( "EXPIRED & LOCKED" )]
      Expired_And_Locked = 7,
      [OracleDisplayName( "EXPIRED(GRACE) & LOCKED" )]
      [OracleFilterConditionStringRepresentation( "EXPIRED(GRACE) & LOCKED" )]
      Expired_Grace_And_Locked = 8,
   }

   /// <summary>
   /// None is value 0 and the declared default; all four members write the same text they display.
   /// </summary>
   [DefaultValue( OracleConditionValueAuthentication.None )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleConditionValueAuthentication
   {
      [OracleDisplayName( "None" )]
      [OracleFilterConditionStringRepresentation( "None" )]
      None = 0,
      [OracleDisplayName( "Password" )]
      [OracleFilterConditionStringRepresentation( "Password" )]
      Password = 1,
      [OracleDisplayName( "External" )]
      [OracleFilterConditionStringRepresentation( "External" )]
      External = 2,
      [OracleDisplayName( "Global" )]
      [OracleFilterConditionStringRepresentation( "Global" )]
      Global = 3,
   }

   /// <summary>
   /// Condition strings here are upper case and can differ from the display text beyond case:
   /// JavaClass is written JAVA CLASS with a space.
   /// </summary>
   [DefaultValue( OracleConditionValueObjectType.Table )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleConditionValueObjectType
   {
      [OracleDisplayName( "Table" )]
      [OracleFilterConditionStringRepresentation( "TABLE" )]
      Table = 0,
      [OracleDisplayName( "View" )]
      [OracleFilterConditionStringRepresentation( "VIEW" )]
      View = 1,
      [OracleDisplayName( "Procedure" )]
      [OracleFilterConditionStringRepresentation( "PROCEDURE" )]
      Procedure = 2,
      [OracleDisplayName( "Function" )]
      [OracleFilterConditionStringRepresentation( "FUNCTION" )]
      Function = 3,
      [OracleDisplayName( "Package" )]
      [OracleFilterConditionStringRepresentation( "PACKAGE" )]
      Package = 4,
      [OracleDisplayName( "Synonym" )]
      [OracleFilterConditionStringRepresentation( "SYNONYM" )]
      Synonym = 5,
      [OracleDisplayName( "Sequence" )]
      [OracleFilterConditionStringRepresentation( "SEQUENCE" )]
      Sequence = 6,
      [OracleDisplayName( "Java Class" )]
      [OracleFilterConditionStringRepresentation( "JAVA CLASS" )]
      JavaClass = 7,
      /// <summary>
      /// UDT displays as User Defined Type but is written as TYPE.
      /// </summary>
      [OracleDisplayName( "User Defined Type" )]
      [OracleFilterConditionStringRepresentation( "TYPE" )]
      UDT = 8,
      [OracleDisplayName( "Queue" )]
      [OracleFilterConditionStringRepresentation( "QUEUE" )]
      Queue = 9,
   }

   /// <summary>
   /// Same members, values and strings as the public DDEX enum of this name; the two are separate
   /// types, so values move between them only by cast.
   /// </summary>
   [DefaultValue( OracleConditionValueQueueTablePayloadType.XML )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleConditionValueQueueTablePayloadType
   {
      [OracleDisplayName( "XML" )]
      [OracleFilterConditionStringRepresentation( "XML" )]
      XML = 0,
      [OracleDisplayName( "RAW" )]
      [OracleFilterConditionStringRepresentation( "RAW" )]
      RAW = 1,
      [OracleDisplayName( "VARIANT" )]
      [OracleFilterConditionStringRepresentation( "VARIANT" )]
      VARIANT = 2,
      [OracleDisplayName( "UDT" )]
      [OracleFilterConditionStringRepresentation( "UDT" )]
      UDT = 3,
   }

   /// <summary>
   /// Normal is 0 and the default; Exception is written with the same mixed-case text it displays.
   /// </summary>
   [DefaultValue( OracleConditionValueQueueType.Normal )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleConditionValueQueueType
   {
      [OracleDisplayName( "Normal" )]
      [OracleFilterConditionStringRepresentation( "Normal" )]
      Normal = 0,
      [OracleDisplayName( "Exception" )]
      [OracleFilterConditionStringRepresentation( "Exception" )]
      Exception = 1,
   }

   /// <summary>
   /// Unlike most lists here, Valid and Invalid are written in mixed case rather than upper case.
   /// </summary>
   [DefaultValue( OracleConditionValueStatus.Valid )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleConditionValueStatus
   {
      [OracleDisplayName( "Valid" )]
      [OracleFilterConditionStringRepresentation( "Valid" )]
      Valid = 0,
      [OracleDisplayName( "Invalid" )]
      [OracleFilterConditionStringRepresentation( "Invalid" )]
      Invalid = 1,
   }

   /// <summary>
   /// TableKind has the same three strings as ViewKind below but names its first member Object
   /// rather than Typed.
   /// </summary>
   [DefaultValue( OracleConditionValueTableKind.Object )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleConditionValueTableKind
   {
      [OracleDisplayName( "Object" )]
      [OracleFilterConditionStringRepresentation( "OBJECT" )]
      Object = 0,
      [OracleDisplayName( "Relational" )]
      [OracleFilterConditionStringRepresentation( "RELATIONAL" )]
      Relational = 1,
      [OracleDisplayName( "XML" )]
      [OracleFilterConditionStringRepresentation( "XML" )]
      XML = 2,
   }

   /// <summary>
   /// OBJECT is upper case while Varray and NestedTable are written in mixed case, matching the
   /// DDEX copy.
   /// </summary>
   [DefaultValue( OracleConditionValueUDTType.Object )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleConditionValueUDTType
   {
      [OracleDisplayName( "Object" )]
      [OracleFilterConditionStringRepresentation( "OBJECT" )]
      Object = 0,
      [OracleDisplayName( "Varying Array" )]
      [OracleFilterConditionStringRepresentation( "Varray" )]
      Varray = 1,
      [OracleDisplayName( "Nested Table" )]
      [OracleFilterConditionStringRepresentation( "NestedTable" )]
      NestedTable = 2,
   }

   [DefaultValue( OracleConditionValueViewKind.Typed )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleConditionValueViewKind
   {
      /// <summary>
      /// Typed displays as Object and is written as OBJECT, sharing its strings with
      /// TableKind.Object.
      /// </summary>
      [OracleDisplayName( "Object" )]
      [OracleFilterConditionStringRepresentation( "OBJECT" )]
      Typed = 0,
      [OracleDisplayName( "Relational" )]
      [OracleFilterConditionStringRepresentation( "RELATIONAL" )]
      Relational = 1,
      [OracleDisplayName( "XML" )]
      [OracleFilterConditionStringRepresentation( "XML" )]
      XML = 2,
   }

   /// <summary>
   /// LOCAL and GLOBAL are written exactly as displayed, in upper case.
   /// </summary>
   [DefaultValue( OracleConditionValueXMLSchemaLocal.LOCAL )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleConditionValueXMLSchemaLocal
   {
      [OracleDisplayName( "LOCAL" )]
      [OracleFilterConditionStringRepresentation( "LOCAL" )]
      LOCAL = 0,
      [OracleDisplayName( "GLOBAL" )]
      [OracleFilterConditionStringRepresentation( "GLOBAL" )]
      GLOBAL = 1,
   }

   [DefaultValue( OracleConditionValueYN.Y )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleConditionValueYN
   {
      /// <summary>
      /// Yes and No are written as the single letters Y and N.
      /// </summary>
      [OracleDisplayName( "Yes" )]
      [OracleFilterConditionStringRepresentation( "Y" )]
      Y = 0,
      [OracleDisplayName( "No" )]
      [OracleFilterConditionStringRepresentation( "N" )]
      N = 1,
   }
}
