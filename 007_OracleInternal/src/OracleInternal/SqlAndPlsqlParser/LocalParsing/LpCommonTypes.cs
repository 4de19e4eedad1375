/*
 * Shared enumerations for the local SQL and PL/SQL parse model: statement, clause, expression,
 * condition, join, pseudocolumn and error kinds. Most start with an Unknown, None or UNDEFINED
 * member at 0, so a field left at its default reads as unset; the others default to a real member
 * instead. Public enums can be seen outside the assembly and internal ones only inside it. Several
 * names are also declared in the Ansi sub-namespace as separate types.
 */
namespace OracleInternal.SqlAndPlsqlParser.LocalParsing
{
  /// <summary>
  /// There is no sentinel member here, so the first entry, MELTALINContext, is 0 and is the
  /// default.
  /// </summary>
  internal enum OracleLpActiveObjectTypes
  {
    MELTALINContext,
    StatementText,
    StatementClause,
    Statement,
    Subquery,
    QueryBlock,
    FromListTerm,
    TableReference,
    TablePrimary,
    Condition,
    Column,
    Expression,
    ColumnMappedQueryName,
    QTENamedObject,
    AnsiJoinClause
  }

  /// <summary>
  /// Public, like CaseSensitivity, ColumnType, ExceptionError, ExceptionType, PseudoColumnType,
  /// StatementClauseType and StatementType, so its member values are visible outside the assembly
  /// and renumbering them changes that surface; NamedOrPositional is the default.
  /// </summary>
  public enum OracleLpBindParameterType
  {
    NamedOrPositional,
    Positional
  }

  public enum OracleLpCaseSensitivity
  {
    Unknown,
    Sensitive,
    Insensitive
  }

  internal enum OracleLpCollectionExpressionType
  {
    None,
    Subexpression,
    Subquery
  }

  public enum OracleLpColumnType
  {
    Unknown,
    Column,
    PseudoColumn,
    Constant,
    Sequence,
    Null,
    Expression
  }

  internal enum OracleLpCreateStatementType
  {
    Table,
    View,
    DatabaseLink,
    Index,
    Plsql,
    Role,
    Schema,
    Sequence,
    Synonym,
    User
  }

  /// <summary>
  /// Declared again in the Ansi namespace with the same members and order; code in that namespace
  /// binds to the Ansi copy, and moving a value between the two types needs a cast. The same holds
  /// for OracleLpJoinConditionType and OracleLpOuterJoinType below.
  /// </summary>
  internal enum OracleLpCrossOuterApplyType
  {
    None,
    Cross,
    Outer
  }

  internal enum OracleLpDatetimeExpressionType
  {
    UNDEFINED,
    LOCAL,
    TIME_ZONE
  }

  public enum OracleLpExceptionError
  {
    InvalidRuleHeadSymbol,
    InvalidRuleRHSSymbols,
    MissingParserSymbol,
    MissingRule,
    MissingTable_View_Query,
    MissingColumnFromReference,
    MissingColumnFromAllReferences,
    AmbiguousColumn
  }

  public enum OracleLpExceptionType
  {
    Generic,
    RuleMultiProcessor,
    MissingReference,
    AmbiguousDefinition
  }

  internal enum OracleLpExpressionEvaluationPrecedence
  {
    EVALUATE,
    DONT_EVALUATE
  }

  internal enum OracleLpExpressionType
  {
    UNDEFINED,
    BIND_VAR,
    CASE_EXPRESSION,
    COMPOUND_EXPRESSION,
    CURSOR_EXPRESSION,
    DATETIME_EXPRESSION,
    FUNCTION_EXPRESSION,
    INTERVAL_EXPRESSION,
    MODEL_EXPRESSION,
    MULTISET_EXPRESSION,
    OBJECT_ACCESS_EXPRESSION,
    SCALAR_SUBQUERY_EXPRESSION,
    PAR_EXPRESSION,
    SIMPLE_EXPRESSION,
    TYPE_CONSTRUCTOR_EXPRESSION,
    STAR_EXPRESSION
  }

  internal enum OracleLpAnalyticFunctionArgumentModifier
  {
    NONE,
    ALL,
    DISTINCT
  }

  internal enum OracleLpFromListTermType
  {
    TableReference,
    JoinClause
  }

  internal enum OracleLpCompoundExpressionBinaryOperator
  {
    UNDEFINED,
    MULTIPLY,
    DIVIDE,
    ADD,
    SUBTRACT,
    CONCATENATE
  }

  internal enum OracleLpCompoundExpressionType
  {
    UNDEFINED,
    UNARY,
    BINARY,
    EVALUATE
  }

  internal enum OracleLpCompoundExpressionUnaryOperator
  {
    UNDEFINED,
    PLUS,
    MINUS,
    PRIOR
  }

  /// <summary>
  /// AND is 0, not NONE, so an unassigned value of this type reads as AND; counting down the list,
  /// NONE is 9.
  /// </summary>
  internal enum OracleLpConditionOperation
  {
    AND,
    OR,
    EQUAL,
    LESSTHAN,
    LESSTHANEQUAL,
    GREATERTHAN,
    GREATERTHANEQUAL,
    EXISTS,
    LIKE,
    NONE,
  }

  internal enum OracleLpConditionType
  {
    ComparisionCondition,
    CompoundCondition,
    BetweenCondition,
    GroupComparisonCondition,
    SimpleComparisionCondition,
    ConditionString
  }

  internal enum OracleLpInnerCrossJoinType
  {
    None,
    Condition,
    Cross,
    Natural
  }

  internal enum OracleLpIntervalExpressionType
  {
    UNDEFINED,
    YEAR_TO_MONTH,
    DAY_TO_SECOND
  }

  /// <summary>
  /// Has no None member, so Inner is 0 and the default, while the Ansi enum of the same name puts
  /// None at 0 and Inner at 1; converting between them through int shifts every member by one.
  /// </summary>
  internal enum OracleLpJoinClauseType
  {
    Inner,
    Outer,
    CrossOuterApply
  }

  internal enum OracleLpJoinConditionType
  {
    None,
    On,
    Using
  }

  internal enum OracleLpModelExpressionType
  {
    UNDEFINED,
    ANALYTIC_FUNCTION,
    AGGREGATE_FUNCTION,
    MEASURE_COLUMN
  }

  internal enum OracleLpOuterJoinType
  {
    None,
    Full,
    Left,
    Right
  }

  /// <summary>
  /// Lists the same pseudocolumns in the same order as OracleLpPseudoColumnType, and UNDEFINED
  /// matches Unknown at 0, so an int cast maps one onto the other; for example, ROWNUM is 5 in
  /// both.
  /// </summary>
  internal enum OracleLpPseudoColumnExpressionType
  {
    UNDEFINED,
    CONNECT_BY_ISCYCLE,
    CONNECT_BY_ISLEAF,
    CONNECT_BY_ROOT,
    LEVEL,
    ROWNUM,
    ROWID,
    COLUMN_VALUE,
    OBJECT_ID,
    OBJECT_VALUE,
    ORA_ROWSCN,
    XMLDATA
  }

  public enum OracleLpPseudoColumnType
  {
    Unknown,
    CONNECT_BY_ISCYCLE,
    CONNECT_BY_ISLEAF,
    CONNECT_BY_ROOT,
    LEVEL,
    ROWNUM,
    ROWID,
    COLUMN_VALUE,
    OBJECT_ID,
    OBJECT_VALUE,
    ORA_ROWSCN,
    XMLDATA
  }

  internal enum OracleLpQueryTableExpressionType
  {
    None,
    NamedObject,
    Subquery,
    TableCollectionExpression,
    XMLTable
  }

  internal enum OracleLpSelectTermType
  {
    SPECIFIC,
    ALL
  }

  /// <summary>
  /// NONE at 0 is distinct from ALL at 3, so a default value never reads as ALL.
  /// </summary>
  internal enum OracleLpSelectionType
  {
    NONE,
    DISTINCT,
    UNIQUE,
    ALL
  }

  /// <summary>
  /// There is no sentinel member here, so CURRVAL is 0 and the default.
  /// </summary>
  internal enum OracleLpSequenceExpressionType
  {
    CURRVAL,
    NEXTVAL
  }

  /// <summary>
  /// UNION and UNION_ALL are separate members, 3 and 4, rather than a base value plus a modifier.
  /// </summary>
  internal enum OracleLpSetOperator
  {
    NONE,
    INTERSECT,
    MINUS,
    UNION,
    UNION_ALL,
  }

  /// <summary>
  /// Members 0 to 5 line up with OracleLpColumnType: COLUMN and Column are both 1, and NULL and
  /// Null are both 5. OracleLpColumnType adds Expression as 6, which has no match here.
  /// </summary>
  internal enum OracleLpSimpleExpressionType
  {
    UNDEFINED,
    COLUMN,
    PSEUDOCOLUMN,
    CONSTANT,
    SEQUENCE,
    NULL
  }

  public enum OracleLpStatementClauseType
  {
    Unknown,
    ReturningClause,
    WhereClause,
    SelectList,
    SelectIntoList,
    OrderByClause,
    Declare,
    SequenceOfStatements,
    ExceptionHandlers,
    Subquery,
    ValuesClause,
    UpdateSetClause,
    CallIntoStatement,
    HierarchicalQueryClause,
    FromClause,
    HavingClause,
    CreateTable,
    CreatePlsql
  }

  internal enum OracleLpStatementElementType
  {
    Statement,
    Subquery,
    QueryBlock,
    BindParameter,
    SelectClause,
    FromClause,
    SelectTerm,
    FromListTerm,
    TableReference,
    JoinClause,
    QueryTableExpression,
    Expression,
    Column,
    WithClause,
    SubqueryFactoringClause,
    SubqueryFactoringTerm,
    JoinedTable,
    TablePrimary,
    TablePrimaryElement,
    CollectionExpression
  }

  public enum OracleLpStatementType
  {
    Unknown,
    Create,
    Insert,
    Update,
    Delete,
    Merge,
    Select,
    BlockStatement,
    Call,
    ExplainPlan,
    Execute,
    Fetch,
    Close,
    Open,
    OpenCursor
  }

  /// <summary>
  /// Its only member is None, so every value of this type is 0 unless it is cast from another
  /// integer.
  /// </summary>
  internal enum OracleLpSubqueryContext
  {
    None
  }

  internal enum OracleLpSubqueryType
  {
    QueryBlock,
    SetExpression,
    Compound
  }

  internal enum OracleLpTableReferenceType
  {
    QueryTableExpression,
    ContainersClause,
    JsonTable
  }

  internal enum OracleLpTextFragmentReferenceType
  {
    TEXT,
    FRAGMENT
  }

  internal enum OracleLpTimeZoneExpressionType
  {
    UNDEFINED,
    DBTIMEZONE,
    EXPRESSION,
    STRING_LITERAL
  }
}
