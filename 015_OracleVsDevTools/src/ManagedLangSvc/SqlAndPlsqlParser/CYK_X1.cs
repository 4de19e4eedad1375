namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    /// <summary>
    /// CYK parser whose atomic symbol is a single given rule.
    /// </summary>
    public class CYK_X1 : CYK
    {
        private int m_rule;

        public CYK_X1(StreamableSet<RuleTuple> originalRules, int rule)
            : base(originalRules)
        {
            m_rule = rule;
        }

        public override int[] atomicSymbols()
        {
            // The single rule index given to the constructor is reported as the only atomic
            // symbol.
            return new int[] { m_rule };
        }
    }
}
