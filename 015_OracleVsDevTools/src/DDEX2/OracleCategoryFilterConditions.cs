/*
 * Defines the comparison operators offered for boolean, date, enumerated, numeric and string
 * condition values, with each member pairing a display string with the SQL operator text it stands
 * for. Operators that negate a test also carry an OracleFilterConditionOperatorType attribute set
 * to Negative. A separate serializable enum says whether all or any conditions apply. The
 * DefaultValue of each operator enum is its 0 member, except for the string operators.
 */
using System;
using System.ComponentModel;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools.DDEX2
{
   [DefaultValue( OracleCategoryFilterConditionBooleanOperators.Is )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleCategoryFilterConditionBooleanOperators
   {
      [OracleDisplayName( "StrCollectionFilterCondition_Is" )]
      [OracleFilterConditionStringRepresentation( "=" )]
      Is = 0,
      /// <summary>
      /// Of the two members only IsNot is tagged Negative; Is has no operator-type attribute.
      /// </summary>
      [OracleDisplayName( "StrCollectionFilterCondition_IsNot" )]
      [OracleFilterConditionStringRepresentation( "<>" )]
      [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
      IsNot = 1,
   }

   /// <summary>
   /// Date operators map On, NotOn, Before, OnOrBefore, After and OnOrAfter to =, &lt;&gt;, &lt;,
   /// &lt;=, &gt; and &gt;=; only NotOn is tagged Negative, while the ordering operators are not.
   /// </summary>
   [DefaultValue( OracleCategoryFilterConditionDateOperators.On )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleCategoryFilterConditionDateOperators
   {
      [OracleDisplayName( "StrCollectionFilterCondition_On" )]
      [OracleFilterConditionStringRepresentation( "=" )]
      On = 0,
      [OracleDisplayName( "StrCollectionFilterCondition_NotOn" )]
      [OracleFilterConditionStringRepresentation( "<>" )]
      [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
      NotOn = 1,
      [OracleDisplayName( "StrCollectionFilterCondition_Before" )]
      [OracleFilterConditionStringRepresentation( "<" )]
      Before = 2,
      [OracleDisplayName( "StrCollectionFilterCondition_OnOrBefore" )]
      [OracleFilterConditionStringRepresentation( "<=" )]
      OnOrBefore = 3,
      [OracleDisplayName( "StrCollectionFilterCondition_After" )]
      [OracleFilterConditionStringRepresentation( ">" )]
      After = 4,
      [OracleDisplayName( "StrCollectionFilterCondition_OnOrAfter" )]
      [OracleFilterConditionStringRepresentation( ">=" )]
      OnOrAfter = 5,
   }

   /// <summary>
   /// Has the same members, values and strings as the boolean operators.
   /// </summary>
   [DefaultValue( OracleCategoryFilterConditionEnumOperators.Is )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleCategoryFilterConditionEnumOperators
   {
      [OracleDisplayName( "StrCollectionFilterCondition_Is" )]
      [OracleFilterConditionStringRepresentation( "=" )]
      Is = 0,
      [OracleDisplayName( "StrCollectionFilterCondition_IsNot" )]
      [OracleFilterConditionStringRepresentation( "<>" )]
      [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
      IsNot = 1,
   }

   /// <summary>
   /// Numeric operators use the same six strings as the date operators, in the same order, with
   /// IsNotEqual as the only one tagged Negative.
   /// </summary>
   [DefaultValue( OracleCategoryFilterConditionNumeralOperators.IsEqual )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleCategoryFilterConditionNumeralOperators
   {
      [OracleDisplayName( "StrCollectionFilterCondition_IsEqualTo" )]
      [OracleFilterConditionStringRepresentation( "=" )]
      IsEqual = 0,
      [OracleDisplayName( "StrCollectionFilterCondition_IsNotEqualTo" )]
      [OracleFilterConditionStringRepresentation( "<>" )]
      [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
      IsNotEqual = 1,
      [OracleDisplayName( "StrCollectionFilterCondition_IsLessThan" )]
      [OracleFilterConditionStringRepresentation( "<" )]
      IsLessThan = 2,
      [OracleDisplayName( "StrCollectionFilterCondition_IsEqualOrLessThan" )]
      [OracleFilterConditionStringRepresentation( "<=" )]
      IsEqualOrLessThan = 3,
      [OracleDisplayName( "StrCollectionFilterCondition_IsGreaterThan" )]
      [OracleFilterConditionStringRepresentation( ">" )]
      IsGreaterThan = 4,
      [OracleDisplayName( "StrCollectionFilterCondition_IsEqualOrGreaterThan" )]
      [OracleFilterConditionStringRepresentation( ">=" )]
      IsEqualOrGreaterThan = 5,
   }

   /// <summary>
   /// The DefaultValue here is StartsWith, value 4, while an uninitialized field of this type holds
   /// Is, value 0, so the two defaults disagree.
   /// </summary>
   [DefaultValue( OracleCategoryFilterConditionStringOperators.StartsWith )]
   [TypeConverter( typeof( OracleEnumTypeConverter ) )]
   internal enum OracleCategoryFilterConditionStringOperators
   {
      [OracleDisplayName( "StrCollectionFilterCondition_Is" )]
      [OracleFilterConditionStringRepresentation( "=" )]
      Is = 0,
      [OracleDisplayName( "StrCollectionFilterCondition_IsNot" )]
      [OracleFilterConditionStringRepresentation( "<>" )]
      [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
      IsNot = 1,
      /// <summary>
      /// Contains, StartsWith and EndsWith all carry LIKE, so the string form alone cannot tell
      /// them apart; building the pattern depends on the enum member itself.
      /// </summary>
      [OracleDisplayName( "StrCollectionFilterCondition_Contains" )]
      [OracleFilterConditionStringRepresentation( "LIKE" )]
      Contains = 2,
      /// <summary>
      /// DoesntContain shows the negation twice: its string is NOT LIKE and it is also tagged
      /// Negative.
      /// </summary>
      [OracleDisplayName( "StrCollectionFilterCondition_DoesntContain" )]
      [OracleFilterConditionStringRepresentation( "NOT LIKE" )]
      [OracleFilterConditionOperatorType( Type = OracleFilterConditionOperatorType.Negative )]
      DoesntContain = 3,
      [OracleDisplayName( "StrCollectionFilterCondition_StartsWith" )]
      [OracleFilterConditionStringRepresentation( "LIKE" )]
      StartsWith = 4,
      [OracleDisplayName( "StrCollectionFilterCondition_EndsWith" )]
      [OracleFilterConditionStringRepresentation( "LIKE" )]
      EndsWith = 5,
   }

   /// <summary>
   /// All has value 0, so an unset match mode reads as All.
   /// </summary>
   [Serializable]
   internal enum OracleCategoryFilterConditionsMatchMode
   {
      All = 0,
      Any = 1,
   }
}
