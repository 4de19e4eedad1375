/*
 * Specializes the CYK chart parser for the SQL grammar. The first constructor call builds the
 * shared keyword set and a static instance from SqlRules. initArrayElement seeds each token's cell
 * of the parse matrix with every single-right-hand-side rule the token can satisfy, whether as a
 * literal terminal, an identifier, a string or digits. main shows the full sequence on a sample
 * query: tokenize, initArray, closure, then forest. The remaining members print grammar rules for
 * inspection.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{

    public class SqlCYK : CYK
    {

        /// <summary>
        /// Set by InitKeywords, and left null if loading the rules failed. main and getSymbol
        /// dereference it without a check.
        /// </summary>
        public static SqlCYK instance = null;

        /// <summary>
        /// Demo driver. It needs instance to have been built by an earlier constructor call, and it
        /// prints the timing of the initialization, closure and tree-reduction phases.
        /// </summary>
        public static void main(String[] args)
        {
            instance.printSelectedChomskiRules("'GRANT'");

            String content = "select a.b from a";
            List<LexerToken> lts = LexerToken.parse(content);
            LexerToken.print(lts);

            long mst;
            Matrix ret;
            long met;
            int length;
            TreeMap<int, int> history = new TreeMap<int, int>();
            ParseNode root;

            mst = DateTime.Now.Millisecond;
            ret = instance.initArray(lts);
            met = DateTime.Now.Millisecond;
            Console.WriteLine("Init array time = " + (met - mst));

            length = ret.Count;   //matrix length            
            mst = DateTime.Now.Millisecond;
            instance.closure(ret, 0, length + 1, history, -1);
            met = DateTime.Now.Millisecond;
            Console.WriteLine("Parse time = " + (met - mst));
            Console.WriteLine(history.ToString());
            instance.print(ret, 0, length);

            mst = DateTime.Now.Millisecond;
            root = instance.forest(length, ret);
            met = DateTime.Now.Millisecond;
            Console.WriteLine("Reduction time = " + (met - mst));
            root.printTree();
        }

        /// <summary>
        /// Holds the symbol indexes of reserved words that are also terminals of the grammar. It is
        /// shared by all instances and is non-null after the first construction, even when loading
        /// failed.
        /// </summary>
        private static Set<int> keywords = null;

        /// <summary>
        /// Quotes and upper-cases the word to form the terminal's symbol name, so "select" is
        /// looked up as "'SELECT'". A lookup result of 0 is treated as "not a grammar symbol" and
        /// returns false.
        /// </summary>
        public override bool isKeyword(String identifier)
        {
            int indx = symbolIndexes.get("'" + identifier.ToUpper() + "'");
            if ((indx != 0) && keywords.Contains(indx))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// keywords is assigned before the nested new SqlCYK, so that constructor sees a non-null
        /// set and does not call InitKeywords again.
        /// </summary>
        private static void InitKeywords()
        {
            keywords = new Set<int>();
            try
            {
                StreamableSet<RuleTuple> originalRules = SqlRules.getRules();
                instance = new SqlCYK(originalRules);
                // The reserved words of SQL that are symbols of the grammar.
                foreach (String word in Oracle.Management.Omo.Utils.ReservedWords)
                {
                    int indx = instance.symbolIndexes.get("'" + word + "'");
                    if (indx != 0) keywords.Add(indx);
                }
            }
            catch (Exception ex)
            {
                // After a failure, keywords stays as an empty non-null set, so later constructors
                // do not retry initialization.
                instance = null;
                Logger log = Logger.getLogger("PlsqlCYK");
                log.log(LoggerLevel.WARNING, ex.StackTrace, ex);
            }
        }

        public SqlCYK(StreamableSet<RuleTuple> originalRules)
            : base(originalRules)
        {
            if (keywords == null) InitKeywords();
        }

        public override int[] atomicSymbols()
        {
            return new int[] { symbolIndexes.get("scalar_subquery_expression") };
        }

        public override int[] commaAggrSymbols()
        {
            return new int[] { symbolIndexes.get("rel_prop_iter") };
        }

        /// <summary>
        /// Fills the matrix cell (pos, pos+1) with pair(pos, ruleIndex) for every candidate rule.
        /// Rules for the token's quoted terminal are added first, then rules by token type. For an
        /// identifier token "a" at position 2, with no 'A' terminal, only the identifier rules are
        /// stored under pair(2, 3).
        /// </summary>
        public override void initArrayElement(Matrix ret, int pos, LexerToken token, bool identifiersOnly)
        {
            int keyIndx = symbolIndexes.get("'" + token.content.ToUpper() + "'");
            Set<int> all = new Set<int>();
            if (keyIndx != 0)
            {
                all.addAll(singleRhsRules[keyIndx]);
            }

            if (token.type == Token.IDENTIFIER)
            {
                // A reserved word cannot also act as an identifier. A word that is a grammar
                // terminal but not reserved gets both sets of rules.
                if ((keyIndx == 0) || !keywords.Contains(keyIndx))
                {
                    int identifierIndx = symbolIndexes.get("identifier");
                    all.addAll(singleRhsRules[identifierIndx]);
                }
            }
            else if (token.type == Token.DQUOTED_STRING)
            {
                int identifierIndx = symbolIndexes.get("identifier");
                all.addAll(singleRhsRules[identifierIndx]);
            }
            else if (token.type == Token.QUOTED_STRING)
            {
                int string_literalIndx = symbolIndexes.get("string_literal");
                all.addAll(singleRhsRules[string_literalIndx]);
            }
            else if (token.type == Token.DIGITS)
            {
                int digitsIndex = symbolIndexes.get("digits");
                all.addAll(singleRhsRules[digitsIndex]);
            }

            // Building from a Set means a rule reachable both as a keyword and as an identifier
            // appears only once.
            int[] ret_tmp = new int[all.Count];
            int count = 0;
            foreach (int indx in all)
            {
                ret_tmp[count++] = Service.pair(pos, indx);
            }
            ret.put(Service.pair(pos, pos + 1), ret_tmp);
        }

        /// <summary>
        /// Selects the rules whose head contains the name, with any suffix from '[' stripped, or
        /// whose right-hand symbols contain the unstripped name. It then prints the rule tree from
        /// that name downward.
        /// </summary>
        public void printChomskiRulesHierachy(String name)
        {
            Console.WriteLine("-------------Chomsky Rules Hierachy------------");
            int bracketIndx = name.IndexOf('[');
            List<ChomskiTuple> subset = new List<ChomskiTuple>();
            foreach (ChomskiTuple tuple in rules)
            {
                if (allSymbols[tuple.head].Contains(bracketIndx > 0 ? name.Substring(0, bracketIndx) : name) ||
                    allSymbols[tuple.rhs0].Contains(name) ||
                    ((tuple.rhs1 > 0) && allSymbols[tuple.rhs1].Contains(name)))
                {
                    subset.Add(tuple);
                }
            }
            printRule(name, subset, 0);
            Console.WriteLine("-------------------------------------");
        }

        /// <summary>
        /// Holds the symbols on the current printRule recursion path. This stops recursive grammar
        /// rules from looping forever.
        /// </summary>
        private HashSet<String> printPath = new HashSet<String>();

        /// <summary>
        /// Prints each rule headed by name, then recurses into its right-hand symbols one indent
        /// level deeper; a head already on the current path is not expanded again.
        /// </summary>
        private void printRule(String name, List<ChomskiTuple> subset, int offset)
        {
            if (!printPath.Add(name)) return;
            foreach (ChomskiTuple tuple in subset)
            {
                if (allSymbols[tuple.head].Equals(name))
                {
                    Service.identln(offset, tuple.toString());
                    printRule(allSymbols[tuple.rhs0], subset, offset + 1);
                    if (tuple.rhs1 >= 0)
                    {
                        printRule(allSymbols[tuple.rhs1], subset, offset + 1);
                    }
                }
            }
            // Removing the name on exit lets the same symbol print again under a different branch.
            printPath.Remove(name);
        }

        /// <summary>
        /// Relies on the static instance, so it fails until a constructor has run successfully.
        /// </summary>
        public static int getSymbol(String str)
        {
            return instance.symbolIndexes.get(str);
        }
    }
}
