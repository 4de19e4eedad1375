/*
 * Delegate signatures for rule processors, which take a context and a match position, and for node
 * pre- and post-processing hooks.
 */
namespace OracleInternal.SqlAndPlsqlParser.RuleProcessors
{
  internal delegate object OracleMbEarleyRuleMultiProcessorDelegate( OracleMbEarleyParserMultiContext ctx, int ruleMatchPosition );
  internal delegate void OracleMbEarleyRuleMultiProcessorPrePostProcessingDelegate( ParseNode pn, OracleMbEarleyParserMultiContext ctx );
}
