/*
 * Parses grammar text in BNF form (identifier ":" alternatives ";") with a CYK parser built from a
 * fixed set of meta-rules, then turns the parse tree into RuleTuple productions. The static fields
 * hold symbol indexes read from that parser and are shared by every method. parseGrammarFile must
 * produce a root containing "grammar". grammarSet then walks down to each "rule" node, ruleSet
 * takes the header identifier, and disjunctSet and concatTuple turn each alternative into one
 * tuple holding its tokens.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    /// <summary>
    /// Reads grammar rules written in BNF notation.
    /// </summary>
    public class BNFGrammar
    {
        private static int rule;
        private static int grammar;
        private static int identifier;
        private static int variable;
        private static int disjunct;
        private static int concat;

        /// <summary>
        /// Initialized through bnfParser, which also assigns cyk itself and fills the symbol-index
        /// fields that the parse methods compare nodes against.
        /// </summary>
        private static CYK cyk = bnfParser();

        private static CYK bnfParser()
        {
            cyk = new CYK_X1(new StreamableSet<RuleTuple>()
            {
                new RuleTuple("variable", new string[] { "identifier" }),
                new RuleTuple("variable", new string[] { "string_literal" }),
                new RuleTuple("concat", new string[] { "variable" }),
                new RuleTuple("concat", new string[] { "concat", "variable" }),
                new RuleTuple("disjunct", new string[] { "concat" }),
                new RuleTuple("disjunct", new string[] { "disjunct", "'|'", "concat" }),
                new RuleTuple("rule", new string[] { "identifier", "':'", "disjunct", "';'" }),
                new RuleTuple("grammar", new string[] { "rule" }),
                new RuleTuple("grammar", new string[] { "grammar", "rule" })
            }, rule);
            // Indexes are looked up after the parser exists, because the parser assigns them from
            // the rule set above.
            rule = cyk.symbolIndexes.get("rule");
            grammar = cyk.symbolIndexes.get("grammar");
            identifier = cyk.symbolIndexes.get("identifier");
            variable = cyk.symbolIndexes.get("variable");
            disjunct = cyk.symbolIndexes.get("disjunct");
            concat = cyk.symbolIndexes.get("concat");
            return cyk;
        }

        /// <summary>
        /// Builds the CYK matrix from the tokens, closes it over the whole span, and takes the
        /// forest root. If the root does not contain the "grammar" symbol, errors are printed
        /// against the input and an exception is thrown.
        /// </summary>
        public static ParseNode parseGrammarFile(List<LexerToken> src, string input)
        {
            Matrix matrix = cyk.initArray1(src);
            int size = matrix.Count;
            cyk.closure(matrix, 0, size + 1, new TreeMap<int, int>(), -1);
            ParseNode root = cyk.forest(size, matrix);
            if (!root.contains(grammar))
            {
                CYK.printErrors(input, src, root);
                throw new Exception("Parse error in grammar file");
            }
            return root;
        }

        /// <summary>
        /// Recurses until a node contains "rule" and collects each rule's tuples. Nodes above rules
        /// are only descended through, so nested "grammar grammar rule" chains are flattened.
        /// </summary>
        public static StreamableSet<RuleTuple> grammarSet(ParseNode root, List<LexerToken> src)
        {
            StreamableSet<RuleTuple> result = new StreamableSet<RuleTuple>();
            if (root.contains(rule))
            {
                result.addAll(ruleSet(root, src));
            }
            else
            {
                foreach (ParseNode child in root.children())
                {
                    result.addAll(grammarSet(child, src));
                }
            }
            return result;
        }

        /// <summary>
        /// The identifier child is read before the disjunct child. That order gives a "name : a | b
        /// ;" rule its header before its alternatives are built.
        /// </summary>
        private static StreamableSet<RuleTuple> ruleSet(ParseNode node, List<LexerToken> src)
        {
            StreamableSet<RuleTuple> result = new StreamableSet<RuleTuple>();
            string header = null;
            foreach (ParseNode child in node.children())
            {
                if (child.contains(identifier))
                {
                    header = child.content(src);
                }
                else if (child.contains(disjunct))
                {
                    result.addAll(disjunctSet(header, child, src));
                }
            }
            return result;
        }

        private static StreamableSet<RuleTuple> disjunctSet(string header, ParseNode node, List<LexerToken> src)
        {
            StreamableSet<RuleTuple> result = new StreamableSet<RuleTuple>();
            // Takes the whole node as one alternative when it is a concat, or a disjunct spanning
            // exactly one token. Otherwise it recurses through children, so "a b | c" yields two
            // tuples: [a, b] and [c].
            if (node.contains(concat) || node.contains(disjunct) && node.from + 1 == node.to)
            {
                result.Add(concatTuple(header, node, src));
            }
            else
            {
                foreach (ParseNode child in node.children())
                {
                    if (child.contains(disjunct))
                    {
                        result.addAll(disjunctSet(header, child, src));
                    }
                    else if (child.contains(concat))
                    {
                        result.Add(concatTuple(header, child, src));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The payload is the raw token text over from..to, exclusive of to. Quoted terminals such
        /// as "'x'" are kept with their quotes.
        /// </summary>
        private static RuleTuple concatTuple(string header, ParseNode node, List<LexerToken> src)
        {
            List<string> payload = new List<string>();
            for (int index = node.from; index < node.to; index++)
            {
                payload.Add(src[index].content);
            }
            return new RuleTuple(header, payload);
        }
    }
}
