namespace OracleInternal.SqlAndPlsqlParser.RuleProcessors
{
  /// <summary>
  /// Head symbol plus the first right-hand symbols, used to pick out rules by their start.
  /// </summary>
  internal struct OracleMbEarleyRulesPriorityDescriptor
  {
    public string m_vHeadSymbol;
    public string[] m_vFirstRHSSymbols;
  }

  /// <summary>
  /// How a processor is attached to rules; only SpecificRule reads m_vRHSSymbols as exact symbols.
  /// </summary>
  internal enum OracleMbEarleyRuleMultiProcessorAddType
  {
    AllRules,           // register with all rules (all symbols)
    SpecificRule,       // register with specific rules (by defined symbols)
    AllMatchingRules,   // all rules that match the given rule at match position
    AllRulesStartingWith,
    AllRulesEndingWith,
    AllPartialMatchingRules
  }

  /// <summary>
  /// Registration record: m_vAddType decides how the head and RHS symbols are matched to rules.
  /// </summary>
  internal struct OracleMbEarleyRuleMultiProcessorAddItem
  {
    public string m_vHeadSymbol;
    public string[] m_vRHSSymbols;
    public OracleMbEarleyRuleMultiProcessorDelegate m_vRuleProcessor;
    public OracleMbEarleyRuleMultiProcessorAddType m_vAddType;
  }
}
