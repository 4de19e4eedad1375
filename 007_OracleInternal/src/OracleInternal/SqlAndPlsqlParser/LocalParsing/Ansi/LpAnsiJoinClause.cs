/*
 * Enumerations that describe an ANSI join clause: its kind, the cross and natural variants that
 * take no condition, the outer join direction, CROSS or OUTER APPLY, and ON versus USING
 * conditions. It also holds an interface for reading and setting outer join properties. Every enum
 * here has None at 0.
 */
using System;

namespace OracleInternal.SqlAndPlsqlParser.LocalParsing.Ansi
{
  /// <summary>
  /// Shares its name with the LocalParsing enum, which has no None, so Inner is 1 here but 0 there;
  /// code in this namespace binds to this one.
  /// </summary>
  internal enum OracleLpJoinClauseType
  {
    None,
    Inner,
    Outer,
    CrossOuterApply,
  }

  internal enum OracleLpInnerCrossJoinNoConditionType
  {
    None,
    Cross,
    Natural,
    NaturalInner
  }

  internal enum OracleLpOuterJoinType
  {
    None,
    Full,
    Left,
    Right
  }

  internal enum OracleLpCrossOuterApplyType
  {
    None,
    Cross,
    Outer
  }

  internal enum OracleLpJoinConditionType
  {
    None,
    On,
    Using
  }

  internal enum OracleLpJoinClauseConditionalType
  {
    None,
    NoCondition,
    OnUsingCondition
  }

  internal interface IOracleLpAnsiOuterJoinClauseBase
  {
    bool Outer { get; set; }
    OracleLpOuterJoinType Type { get; set; }
    bool Natural { get; set; }
  }
}
