/*
 * A CYK parser built from the given rules whose only atomic symbol is the index looked up for
 * "bnflist".
 */
using System.Windows.Forms;


namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
	public class CYK_X2 : CYK
	{
		public CYK_X2(StreamableSet<RuleTuple> originalRules)
			: base(originalRules)
		{
		}

		public override int[] atomicSymbols()
		{
			return new int[1] { this.symbolIndexes.get("bnflist") };
		}
	}
}
