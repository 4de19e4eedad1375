/*
 * Defines public value lists for filter conditions on object properties, each member pairing a
 * display name with the string written into a condition. Also defines a single-member operator
 * list and the internal positive/negative marker that the DDEX2 operator enums attach to negated
 * operators. Every DefaultValue here names the member with value 0, so the declared default and an
 * uninitialized field agree.
 */
using System;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX
{
   [DefaultValue( OracleConditionValueQueueTablePayloadType.XML )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   public enum OracleConditionValueQueueTablePayloadType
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

   [DefaultValue( OracleConditionValueQueueType.Normal )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   public enum OracleConditionValueQueueType
   {
      [OracleDisplayName( "Normal" )]
      [OracleFilterConditionStringRepresentation( "Normal" )]
      Normal = 0,
      [OracleDisplayName( "Exception" )]
      [OracleFilterConditionStringRepresentation( "Exception" )]
      Exception = 1,
   }

   [DefaultValue( OracleConditionValueStatus.Valid )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   public enum OracleConditionValueStatus
   {
      [OracleDisplayName( "Valid" )]
      [OracleFilterConditionStringRepresentation( "Valid" )]
      Valid = 0,
      [OracleDisplayName( "Invalid" )]
      [OracleFilterConditionStringRepresentation( "Invalid" )]
      Invalid = 1,
   }

   /// <summary>
   /// Display text and condition string differ in case here: Object displays as Object but is
   /// written as OBJECT, so the two forms are not interchangeable.
   /// </summary>
   [DefaultValue( OracleConditionValueTableKind.Object )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   public enum OracleConditionValueTableKind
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

   [DefaultValue( OracleConditionValueUDTType.Object )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   public enum OracleConditionValueUDTType
   {
      [OracleDisplayName( "Object" )]
      [OracleFilterConditionStringRepresentation( "OBJECT" )]
      Object = 0,
      /// <summary>
      /// Varray displays as Varying Array and NestedTable as Nested Table, while the condition
      /// strings keep the compact forms.
      /// </summary>
      [OracleDisplayName( "Varying Array" )]
      [OracleFilterConditionStringRepresentation( "Varray" )]
      Varray = 1,
      [OracleDisplayName( "Nested Table" )]
      [OracleFilterConditionStringRepresentation( "NestedTable" )]
      NestedTable = 2,
   }

   [DefaultValue( OracleConditionValueViewKind.Typed )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   public enum OracleConditionValueViewKind
   {
      /// <summary>
      /// The member is named Typed, yet it displays as Object and is written as OBJECT, the same
      /// strings as TableKind.Object.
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

   [DefaultValue( OracleConditionValueXMLSchemaLocal.LOCAL )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   public enum OracleConditionValueXMLSchemaLocal
   {
      [OracleDisplayName( "LOCAL" )]
      [OracleFilterConditionStringRepresentation( "LOCAL" )]
      LOCAL = 0,
      [OracleDisplayName( "GLOBAL" )]
      [OracleFilterConditionStringRepresentation( "GLOBAL" )]
      GLOBAL = 1,
   }

   /// <summary>
   /// YN and YesNo below share the display texts Yes and No but write different strings, Y and N
   /// versus YES and NO, so the enum picked for a property decides which literal a condition
   /// compares against.
   /// </summary>
   [DefaultValue( OracleConditionValueYN.Y )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   public enum OracleConditionValueYN
   {
      [OracleDisplayName( "Yes" )]
      [OracleFilterConditionStringRepresentation( "Y" )]
      Y = 0,
      [OracleDisplayName( "No" )]
      [OracleFilterConditionStringRepresentation( "N" )]
      N = 1,
   }

   [DefaultValue( OracleConditionValueYesNo.Yes )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   public enum OracleConditionValueYesNo
   {
      [OracleDisplayName( "Yes" )]
      [OracleFilterConditionStringRepresentation( "YES" )]
      Yes = 0,
      [OracleDisplayName( "No" )]
      [OracleFilterConditionStringRepresentation( "NO" )]
      No = 1,
   }

   [DefaultValue( OraclePropertyDataConditionOperators.Is )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   public enum OraclePropertyDataConditionOperators
   {
      /// <summary>
      /// Unlike the DDEX2 operator enums, Is has no string representation attribute; its display
      /// name is the same StrCollectionFilterCondition_Is string they use.
      /// </summary>
      [OracleDisplayName( "StrCollectionFilterCondition_Is" )]
      Is = 0,
   }

   /// <summary>
   /// In the shown enums only Negative is applied, through attributes on IsNot, NotOn, IsNotEqual
   /// and DoesntContain; Positive is not referenced by any of them.
   /// </summary>
   internal enum OracleFilterConditionOperatorType
   {
      Positive = 0,
      Negative = 1,
   }
}
