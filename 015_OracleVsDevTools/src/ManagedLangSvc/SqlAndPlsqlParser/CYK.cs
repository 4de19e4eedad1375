using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    #region Class : URL
    /// <summary>
    /// to open a stream for the file whose path is given on the constructor
    /// </summary>
    public class URL
    {
        // the path of the file
        private string m_url;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="url">the path of the file</param>
        public URL(string url)
        {
            this.m_url = url;
        }

        public InputStream openStream()
        {
            InputStream r = new InputStream(m_url);

            // On failure the error is written to the console and null is returned, so callers must
            // check for null before reading.
            if (!r.isValid())
            {
                Console.WriteLine("ERROR: failed to open: " + m_url);
                r = null;
            }

            return r;
        }
    }
    #endregion 

    /// <summary>
    /// Colleration-elimination algorithm, which makes the error-resilient parser syntactically smart and application-agnostic
    /// </summary>
    public class CYK
    {
        #region Class : ChomskiTuple

        /// <summary>
        /// A tuple expressing a Chomsky rule
        ///    head -> rhs0 rhs1
        /// or
        ///    head -> token
        /// </summary>
        public class ChomskiTuple : IComparable
        {
            // the head symbol of the Chomsy rule
            public int head;
            // the first component of the right-hand side symbols of the Chomsky rule
            public int rhs0;
            // the second component of the right-hand side symbols of the Chomsky rule
            // if this is -1, rule is head -> rhs0
            public int rhs1;
            // the readable name for all the (terminal and nonterminal) symbols
            private string[] allSymbols;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="allSymbs">the readable names of all symbols</param>
            /// <param name="h">the head symbol</param>
            /// <param name="r0">the first right-hand side symbol</param>
            /// <param name="r1">the second right-hand side symbol, or -1</param>
            public ChomskiTuple(string[] allSymbs, int h, int r0, int r1)
            {
                this.head = h;
                this.rhs0 = r0;
                this.rhs1 = r1;
                this.allSymbols = allSymbs;
            }

            /// <summary>
            /// Whether this object is equal to the given object 
            /// </summary>
            /// <param name="obj">The given object</param>
            /// <returns>True if this object equals to obj; False otherwise</returns>
            public bool equals(Object obj)
            {
                // The cast is of obj to itself, so for another tuple this calls obj.Equals(obj),
                // which is reference-based unless overridden.
                return (this == obj) || ((obj is ChomskiTuple) && obj.Equals((ChomskiTuple)obj));
            }

            /// <summary>
            /// Hashcode method
            /// </summary>
            /// <returns>throw exception since the hashCode no longer consistent with equals</returns>
            public int hashCode()
            {
                // Kept throwing so a tuple is never used as a hash key; ordering goes through
                // compareTo instead.
                throw new Exception("hashCode inconssitent with equals");
            }

            #region IComparable Members

            int IComparable.CompareTo(object rhs)
            {
                return compareTo((ChomskiTuple)rhs);
            }

            /// <summary>
            /// compare method
            /// </summary>
            /// <param name="src">the object to be compared</param>
            /// <returns>0 if two Chomsky rules are equal, otherwise values larger than 0 or less than 0</returns>
            public int compareTo(ChomskiTuple src)
            {
                // Symbol 0 is reserved (also used as the "not found" result of symbol lookups), so
                // a rule with head 0 is treated as corrupt.
                if ((head == 0) || (src.head == 0))
                {
                    throw new Exception("head==0 || src.head==0");
                }

                // Orders by head, then rhs0, then rhs1; subtraction is safe because all values are
                // small symbol indexes or -1.
                int res = head - src.head;
                if (res != 0)
                    return res;

                res = rhs0 - src.rhs0;
                if (res != 0)
                    return res;

                return rhs1 - src.rhs1;
            }

            /// <summary>
            /// to get the rule printed for debugging
            /// </summary>
            /// <returns>the String to print for the rule</returns>
            public string toString()
            {
                // rhs1 of -1 marks a unit rule head -> rhs0, printed with one right-hand symbol.
                if (rhs1 == -1)
                    return allSymbols[head] + ": " + allSymbols[rhs0] + ";";
                else
                {
                    return allSymbols[head] + ": " + allSymbols[rhs0] + "  " + allSymbols[rhs1] + ";";
                }
            }
            #endregion
        }
        #endregion

        #region Class : Projs

        public class Proj
        {
            public Set<int>[] values;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="allSymbols">the All symbols</param>
            public Proj(string[] allSymbols)
            {
                // One slot per symbol, indexed by the second right-hand symbol; slots stay null
                // until a rule fills them.
                this.values = new Set<int>[allSymbols.Length];
            }
        }
        #endregion

        /// <summary>
        /// Chomsky rules derived by the Hk-simulating rules shown in the SIGMOD07 paper
        /// </summary>
        public ChomskiTuple[] rules;

        /// <summary>
        /// Mapping used to quickly lookup, given the symbol, all the symbols derivable from the lookup symbol.
        /// For example,  A=singleRhsRules[X] means for all a in A, a-->X  is a valid rule in the grammar
        /// </summary>
        public Set<int>[] singleRhsRules;

        /// <summary>
        /// projs[A].values[B] == all symbols that can produce "XY"   head-->AB
        /// to replace forall X,Y: symbol_set.contains("XY") && singleRule.get(X).contains(A) && singleRule.get(Y).contains(B)
        /// </summary>
        public Proj[] doubleRhsRules;

        /// <summary>
        /// Set of all symbols 
        /// </summary>
        public string[] allSymbols;

        /// <summary>
        /// Mapping from readable name of symbols to the index of all symbols
        /// </summary>
        public SortedMap<string, int> symbolIndexes;

        /// <summary>
        /// Atomic Production Jumps. 
        /// </summary>
        protected Set<int> apj = new Set<int>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="originalRules">the grammar rules</param>
        public CYK(StreamableSet<RuleTuple> originalRules)
        {
            // Order matters: getChomskyRules fills allSymbols and symbolIndexes, and the
            // double-rule table reads singleRhsRules, so both must exist before each later step.
            rules = getChomskyRules(originalRules);
            singleRhsRules = this.filterSingleRhsRules();
            doubleRhsRules = this.filterDoubleRhsRules();
        }

        /// <summary>
        /// Print all Chomsky rules that contains the symbol name (For debug use)
        /// </summary>
        /// <param name="name">the symbol name</param>
        public void printSelectedChomskiRules(string name)
        {
            Console.WriteLine("-------------Chomsky Rules---------------");
            foreach (ChomskiTuple rule in rules)
            {
                // rhs1 is checked only when positive, which skips -1 for unit rules.
                if (allSymbols[rule.head].Contains(name) || allSymbols[rule.rhs0].Contains(name)
                    || (rule.rhs1 > 0 && allSymbols[rule.rhs1].Contains(name)))
                {
                    Console.WriteLine(rule.toString());
                }
            }
            Console.WriteLine("-------------------------------------");
        }

        /// <summary>
        /// Print all Chomsky rules for id (For debut use)
        /// </summary>
        public void printIds()
        {
            Console.WriteLine("-------------Id Rules---------------");
            foreach (ChomskiTuple rule in rules)
            {
                // Assumes the grammar defines "digits"; otherwise the lookup yields 0 and rules
                // for symbol 0 are printed.
                foreach (int sRule in singleRhsRules[symbolIndexes.get("digits")])
                {
                    if (rule.head == sRule)
                    {
                        Console.WriteLine(rule.toString());
                    }
                }
            }
            Console.WriteLine("-------------------------------------");
        }

        /// <summary>
        /// Initialize the matrix for Colleration-Elimination. It corresponeds to the initialization in Fig.5 of SIGMOD07
        /// </summary>
        /// <param name="input">the tokens of a query</param>
        /// <returns>the initialized Colleration-Elimination matrix</returns>
        public Matrix initArray(System.Collections.Generic.List<LexerToken> input)
        {
            Matrix ret = new Matrix(this);

            int pos = 0;
            foreach (LexerToken token in input)
            {
                // false lets keyword tokens also be read as identifiers when they are in apj.
                initArrayElement(ret, pos, token, false);
                pos++;
            }

            return ret;
        }

        /// <summary>
        /// Initialize the matrix for Colleration-Elimination, without treating keywords as identifiers. It corresponeds to the initialization in Fig.5 of SIGMOD07
        /// </summary>
        /// <param name="input">the tokens of a query</param>
        /// <returns>the initialized Colleration-Elimination matrix</returns>
        public Matrix initArray1(System.Collections.Generic.List<LexerToken> input)
        {
            Matrix ret = new Matrix(this);

            int pos = 0;
            foreach (LexerToken token in input)
            {
                // true stops keywords listed in apj from also being read as identifiers.
                initArrayElement(ret, pos, token, true);
                pos++;
            }

            return ret;
        }

        /// <summary>
        /// Initialize the token in the matrix for Colleration-Elimination. It corresponeds to the initialization in Fig.5 of SIGMOD07
        /// </summary>
        /// <param name="ret">the CYK matrix</param>
        /// <param name="pos">the position of the token in the query</param>
        /// <param name="token">the token to be initialized</param>
        public virtual void initArrayElement(Matrix ret, int pos, LexerToken token, bool identifiersOnly)
        {
            // Token text is looked up quoted, as literals appear in the grammar; 0 means the text
            // is not a grammar literal.
            int single = symbolIndexes.get("'" + token.content + "'");

            //symbols for the exact token string
            Set<int> s = new Set<int>();
            if (single != 0)
                s.addAll(singleRhsRules[single]);

            //add symbols for the token type
            if (token.type == Token.IDENTIFIER)
            {
                // An identifier token gets identifier symbols unless it is a known literal in apj
                // and keyword-as-identifier is off.
                if (single == 0 || !(identifiersOnly && apj.Contains(single)))
                {
                    int ident = symbolIndexes.get("identifier");
                    s.addAll(singleRhsRules[ident]);
                }
            } 
            else if (token.type == Token.DQUOTED_STRING || token.type == Token.QUOTED_STRING)
            {
                int qstring = symbolIndexes.get("string_literal");
                s.addAll(singleRhsRules[qstring]);
            }
            else if (token.type == Token.DIGITS)
            {
                int digits = symbolIndexes.get("digits");
                s.addAll(singleRhsRules[digits]);
            }

            int[] r = new int[s.Count];
            int count = 0;
            foreach (int symb in s)
                r[count++] = Service.pair(pos, symb);

            // Cell key for the span [pos, pos+1) covering just this token.
            ret.Add(Service.pair(pos, pos + 1), r);
        }

        /// <summary>
        /// Initialize the token in the matrix for Colleration-Elimination. It corresponeds to the initialization in Fig.5 of SIGMOD07
        /// </summary>
        /// <param name="ret">the CYK matrix</param>
        /// <param name="pos">the position of the token in the query</param>
        /// <param name="symbol">the token symbol</param>
        public virtual void initArrayElement(SortedMap<int, Set<int>> ret, int pos, int symbol)
        {
            Set<int> l = new Set<int>();
            l.addAll(singleRhsRules[symbol]);

            // Variant that seeds a cell directly from a symbol index, with no split position
            // packed into the values.
            ret.Add(Service.pair(pos, pos + 1), l);
        }

        /// <summary>
        /// Dummy method for atomicSymbols; overridden by DuplicateParseTree.cs
        /// </summary>
        /// <returns>empty list</returns>
        public virtual int[] atomicSymbols()
        {
            return new int[0];
        }

        /// <summary>
        /// Get all symbols related to comma (,)
        /// </summary>
        /// <returns>the comma symbols</returns>
        public virtual int[] commaAggrSymbols()
        {
            return new int[0];
        }


        /// <summary>
        /// Compute closure for the final Colleration-Elimination matrix
        /// </summary>
        /// <param name="matrix">The matrix for Colleration-Elimination Algorithm</param>
        /// <param name="from">the starting index (usually 0)</param>
        /// <param name="to">the ending index (usually the length of the query token string)</param>
        /// <param name="skipRanges">to mark the parenthesis</param>
        /// <param name="middle">the number of literal tokens in the query token string</param>
        public virtual void closure(Matrix matrix, int from, int to, SortedMap<int, int> skipRanges, int middle)
        {
            Set<int> n;

            // Cells are filled by increasing end j and, for each end, by decreasing start i, so
            // every shorter sub-span already exists when a span is combined. Spans of length one
            // come from initArray, and i starts at j-2 because the loop treats longer spans only.
            for (int j = 1; j < to; ++j)
            {

                for (int i = j - 2; i >= from; --i)
                {
                    if ((skipRanges != null) && (skipRanges.size() > 0))
                    {
                        // A non-zero entry marks i as the end of a span already bracketed; the
                        // scan jumps to its start instead of combining across it.
                        int skipTo = skipRanges.get(i);

                        if (skipTo != 0)
                        {
                            int k;

                            if (Visual.skipped != null)
                            {
                                // Marks the skipped cells only for display; the matrix is
                                // unaffected.
                                for (k = i; k > skipTo; --k)
                                {
                                    Visual.skipped[k, j] = true;
                                }
                            }

                            // The loop decrement then moves i to skipTo-1, so the bracketed region
                            // is treated as one unit.
                            i = skipTo;

                            continue;
                        }
                    }

                    int f1 = Service.pair(i, j);
                    // Keys in [pair(i,j), pair(0,j+1)) are the cells ending at j whose start is at
                    // least i; their X is each candidate split k.
                    int f2 = Service.pair(0, j + 1);

                    n = new Set<int>();

                    SortedMap<int, int[]> k1 = matrix.subMap(f1, f2);
                    foreach (int item in k1.keySet())
                    {
                        int k = Service.X(item);
                        int[] l = matrix.get(Service.pair(i, k));
                        if (l != null)
                        {
                            int[] m = matrix.get(Service.pair(k, j));
                            if (m != null)
                            {

                                foreach (int as1 in l)
                                {
                                    foreach (int as2 in m)
                                    {
                                        // Y unpacks the symbol from a packed (split, symbol)
                                        // entry.
                                        int X = Service.Y(as1);
                                        int Y = Service.Y(as2);

                                        Proj p = doubleRhsRules[X];
                                        if (p != null)
                                        {
                                            Set<int> all = p.values[Y];
                                            if (all != null)
                                            {
                                                List<int> symbol = new List<int>();
                                                foreach (int x in all)
                                                {
                                                    // The split k is stored with each result so
                                                    // parseInterval can rebuild the tree from this cell.
                                                    symbol.Add(Service.pair(k, x));
                                                }
                                                n.addAll(symbol);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }

                    if (n.Count > 0)
                    {
                        int[] newValue = new System.Int32[n.Count];
                        int c = 0;
                        foreach (int x in n)
                        {
                            newValue[c++] = x;//Push next int to the array
                        }

                        matrix.Add(Service.pair(i, j), newValue);

                        int[] atomics = atomicSymbols();
                        int[] commaAggrs = commaAggrSymbols();

                        // Bracketing applies only when skip ranges are tracked and the subclass
                        // supplies atomic symbols.
                        if (skipRanges != null && atomicSymbols().Length > 0)
                        {
                            // Spans where j-1 equals i+1 (three tokens) are not bracketed.
                            if (j - 1 != i + 1)
                            {

                                // Only spans lying wholly on one side of the middle token position
                                // are bracketed.
                                if (i > middle || middle >= j)
                                {
                                    foreach (int item in newValue)
                                    {
                                        int X = Service.Y(item);

                                        foreach (int atomic in atomics)
                                        {
                                            if (X == atomic)
                                            {

                                                // An atomic symbol over [i,j) makes its interior
                                                // [i+1, j-1) a skipped range for later spans.
                                                skipRanges.put(j - 1, i + 1);
                                                break;
                                            }

                                        }

                                        foreach (int commaAggr in commaAggrs)
                                        {
                                            // Comma aggregates are split only for spans longer
                                            // than six tokens; example: i=0 needs j of 7 or more.
                                            if (X == commaAggr && (j > i + 6))
                                            {
                                                int left = splitInterval(matrix, i, j, X, true);

                                                if (left != -1)
                                                {
                                                    int right = splitInterval(matrix, left, j, X, false);

                                                    // The inner range is bracketed only when both split
                                                    // points are found and the right one lies after the
                                                    // left.
                                                    if (right != -1 && right > left)
                                                    {
                                                        skipRanges.put(right - 1, left + 1);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }

        }

        /// <summary>
        /// to print the Matrix for Colleration-Elimination (for debugging use)
        /// </summary>
        /// <param name="P">the matrix</param>
        public void print(Matrix P)
        {
            foreach (int as1 in P.Keys)
            {
                int i = Service.X(as1);
                int j = Service.Y(as1);

                print(P, i, j);

            }
        }

        /// <summary>
        /// print an element in the matrix (for debugging use)
        /// </summary>
        /// <param name="P">the matrix</param>
        /// <param name="i">the rank index</param>
        /// <param name="j">the diagonal index</param>
        public void print(Matrix P, int i, int j)
        {
            Console.WriteLine("[" + i + "," + j + ")");

            int[] r = P.get(Service.pair(i, j));

            if (r == null)
            {
                Console.WriteLine("- syntactically invalid code fragment");
                return;
            }

            foreach (int X in r)
            {
                int Y = Service.Y(X);

                // -1 is printed as an empty symbol.
                if (Y == -1)
                {
                    Console.WriteLine("''");
                }
                else
                {
                    Console.WriteLine("  " + allSymbols[Y]);
                }
            }

            Console.WriteLine("");
        }

        /// <summary>
        /// for each nonterminal symbol A (indexable by i), compute its transitive closure under the relation A->* B using Warshall's algorithm.
        /// </summary>
        /// <returns>The result is a mapping from symbol (An integer representing a symbol) to a set of symbols reachable from that symbol. </returns>
        private Set<int>[] filterSingleRhsRules()
        {
            //start out with all the direct depedency relations for A->B
            TreeMap<int, Set<int>> depsandself = new TreeMap<int, Set<int>>();
            for (int k = 0; k < allSymbols.Length; ++k)
            {
                Set<int> t = new Set<int>();
                // Each symbol derives itself, so reflexive entries are present before closure.
                t.Add(k);
                depsandself.put(k, t);
            }

            foreach (ChomskiTuple rule in rules)
            {

                if (rule.rhs1 == -1)
                {
                    // For a unit rule head -> rhs0, head is added to rhs0's set: the sets hold the
                    // symbols that can derive the key, not the symbols it derives.
                    Set<int> l = depsandself.get(rule.rhs0);
                    l.Add(rule.head);
                    depsandself.put(rule.rhs0, l);
                }
            }

            //transitive closure
            bool converged = true;
            TreeMap<int, Set<int>> rets = new TreeMap<int, Set<int>>();

            // Despite its name, converged is true while sets are still growing; the loop stops on
            // a pass that adds nothing.
            while (converged)
            {
                converged = false;
                foreach (int j in depsandself.keySet())
                {
                    Set<int> n = new Set<int>();
                    n.addAll(depsandself.get(j));

                    foreach (int tmp in depsandself.get(j))
                    {
                        Set<int> l = depsandself.get(tmp);
                        if (l != null)
                        {
                            n.addAll(l);
                        }
                    }

                    if (n.size() > depsandself.get(j).size())
                    {
                        converged = true;
                    }
                    rets.put(j, n);
                }
                // rets is the same map object on every pass, so later lookups in that pass may
                // already see updated sets.
                depsandself = rets;
            }

            //convert the map back to array
            Set<int>[] retsList = new Set<int>[allSymbols.Length];
            foreach (int x in depsandself.keySet())
            {
                retsList[x] = depsandself.get(x);
            }

            return retsList;
        }

        /// <summary>
        /// For each nonterminal symbol A, find mappings from B to C.
        /// This a list is lookup table for the double consecutive jumps. 
        /// A state P1[A][B]=for 2 consecutive vertical jumps StateA, StateB in the Chomsky rule, the result state of this double lookup
        /// P1[A][B][C]=P1[A][B] ^ P1[B][C]
        /// </summary>
        /// <returns>the lookup table</returns>
        private Proj[] filterDoubleRhsRules()
        {
            Proj[] m = new Proj[allSymbols.Length];

            foreach (ChomskiTuple rule in rules)
            {

                if (rule.rhs1 != -1)
                {
                    // Tables are built lazily, so symbols that are never the first right-hand
                    // symbol of a binary rule keep a null entry.
                    if (m[rule.rhs0] == null)
                    {
                        m[rule.rhs0] = new Proj(allSymbols);
                    }
                    Set<int> l = m[rule.rhs0].values[rule.rhs1];
                    if (l == null)
                    {
                        l = new Set<int>();
                    }

                    // Stores every symbol reachable from the head through unit rules, so closure
                    // needs no separate unit-rule step.
                    l.addAll(singleRhsRules[rule.head]);
                    m[rule.rhs0].values[rule.rhs1] = l;
                }
            }

            return m;
        }

        /// <summary>
        /// Convert the grammar rules to an array of Chomsky rules
        /// </summary>
        /// <param name="input">the grammar rules</param>
        /// <returns>an array of equivalent Chomsky rules</returns>
        protected ChomskiTuple[] getChomskyRules(StreamableSet<RuleTuple> input)
        {
            // Empty productions are removed first because split rejects rules with an empty
            // right-hand side.
            StreamableSet<RuleTuple> eliminateEmptyProduction = RuleTransforms.eliminateEmptyProductions(input);
            return this.convertToChomskyRules(eliminateEmptyProduction);
        }


        /// <summary>
        /// Convert a set of grammar rules into an array of Chomsky rules
        /// </summary>
        /// <param name="rules">a set of grammar rules</param>
        /// <returns>an array of Chomsky rules</returns>
        private ChomskiTuple[] convertToChomskyRules(StreamableSet<RuleTuple> rules)
        {
            StreamableSet<RuleTuple> crules = extractBinaryRules(rules);

            ChomskiTuple[] chrules = new ChomskiTuple[crules.Count];

            Set<string> allSyms = new Set<string>();

            int i = 0;
            foreach (RuleTuple rule in crules)
            {
                // Null names would break the symbol index and allSymbols, so they are rejected
                // before indexing.
                if (rule.head == null || rule.rhs[0] == null || (rule.rhs.Length > 1 && rule.rhs[1] == null))
                {
                    throw new Exception("ct has null symbols");
                }

                allSyms.Add(rule.head);
                allSyms.Add(rule.rhs[0]);
                if (rule.rhs.Length > 1)
                {
                    allSyms.Add(rule.rhs[1]);
                }
                if (rule.rhs.Length > 2)
                {
                    throw new Exception("ct.rhs.length > 2");
                }
            }

            // One extra slot is kept for the "identifier" symbol added after all grammar symbols.
            allSymbols = new String[allSyms.Count + 1];
            //first terminal has symbol 0
            symbolIndexes = new TreeMap<string, int>();
            int symHead = 0;

            //sorting terminals based on length: the longer, the smaller (exec first symbol)
            if (allSyms.Contains("exec"))
            {
                symbolIndexes.put("exec", symHead);
                allSymbols[symHead] = "exec";
                allSyms.remove("exec");

                symHead++;
            }

            Set<string> ret = new Set<string>();
            foreach (string strm in allSyms)
            {
                //all rules not containing '+', e.g. comma
                if (!strm.Contains("+") && strm[0] != '.' && strm[strm.Length - 1] != ')')
                {
                    symbolIndexes.put(strm, symHead);
                    allSymbols[symHead] = strm;
                    ret.Add(strm);
                    symHead++;
                }
            }
            allSyms.removeAll(ret);

            //, include select*, trim(leading.
            ret = new Set<String>();
            foreach (string strm in allSyms)
            {
                if (!strm.Contains("+"))
                {
                    symbolIndexes.put(strm, symHead);
                    allSymbols[symHead] = strm;
                    ret.Add(strm);
                    symHead++;
                }
            }
            allSyms.removeAll(ret);

            ret = new Set<string>();
            foreach (string strm in allSyms)
            {
                symbolIndexes.put(strm, symHead);
                allSymbols[symHead] = strm;
                ret.Add(strm);
                symHead++;
            }
            allSyms.removeAll(ret);


            // identifier is always given the last index, even if the grammar does not use it.
            symbolIndexes.put("identifier", symHead);
            allSymbols[symHead] = "identifier";
            symHead++;
            i = 0;
            foreach (RuleTuple rule in crules)
            {
                chrules[i++] = new ChomskiTuple(allSymbols,
                  symbolIndexes.get(rule.head),
                  symbolIndexes.get(rule.rhs[0]),
                  (rule.rhs.Length > 1 ? symbolIndexes.get(rule.rhs[1]) : -1));
            }

            return chrules;
        }

        /// <summary>
        /// Recursively split a rule into binary rules
        /// </summary>
        /// <param name="rule">the rule to be split</param>
        /// <returns>a set of binary rules</returns>
        private StreamableSet<RuleTuple> split(RuleTuple rule)
        {
            StreamableSet<RuleTuple> ret = new StreamableSet<RuleTuple>();

            if (rule.rhs.Length == 0)
            {
                throw new Exception("Empty Rule!");
            }
            else if (rule.rhs.Length == 1 || rule.rhs.Length == 2)
            {
                ret.Add(rule);
            }
            else if (rule.rhs.Length > 2)
            {
                // Long right-hand sides are halved; example: A -> B C D E gives B+C -> B C, D+E ->
                // D E, A -> B+C D+E.
                int mid = rule.rhs.Length / 2;

                System.Collections.Generic.List<string> leftList = new System.Collections.Generic.List<string>();
                StringBuilder leftName = new StringBuilder();

                int i;
                for (i = 0; i < mid; ++i)
                {
                    leftList.Add(rule.rhs[i]);

                    if (i > 0)
                    {
                        leftName.Append('+');
                    }
                    leftName.Append(rule.rhs[i]);
                }

                // A one-symbol left half is used directly as a symbol rather than wrapped in a
                // rule.
                if (mid > 1)
                {
                    ret.addAll(split(new RuleTuple(leftName.ToString(), leftList)));
                }

                System.Collections.Generic.List<string> rightList = new System.Collections.Generic.List<string>();
                StringBuilder rightName = new StringBuilder();

                for (int j = mid; j < rule.rhs.Length; ++j)
                {
                    rightList.Add(rule.rhs[j]);

                    if (j > mid)
                    {
                        rightName.Append('+');
                    }
                    rightName.Append(rule.rhs[j]);
                }

                if (mid < rule.rhs.Length)
                {
                   ret.addAll(split(new RuleTuple(rightName.ToString(), rightList)));
                }

                // Synthesized names joined with '+' are shared by every rule with the same symbol
                // run, so identical halves reuse one symbol.
                ret.Add(new RuleTuple(rule.head, new string[] { leftName.ToString(), rightName.ToString() }));
            }

            return ret;
        }

        /// <summary>
        /// Extract binary rules ( A-->B C /D-->token)
        /// </summary>
        /// <param name="rules">the rules to be split</param>
        /// <returns>the binary rules</returns>
        private StreamableSet<RuleTuple> extractBinaryRules(StreamableSet<RuleTuple> rules)
        {
            StreamableSet<RuleTuple> ret = new StreamableSet<RuleTuple>();
            foreach (RuleTuple rule in rules)
            {
                ret.addAll(split(rule));
            }
            return ret;
        }

        /// <summary>
        /// Recursively build the parse tree for a sub-interval of the query (in this sense the interval is similar to the concept of an span). 
        /// The result for the interval is always a single Chomsky symbol
        /// </summary>
        /// <param name="begin">the starting token index of the interval</param>
        /// <param name="end">the ending token index of the interval</param>
        /// <param name="symbolSplit">the Chomsky symbol whose subtree to build</param>
        /// <param name="backPtr">the matrix produced by Colleration-Elimination algorithm</param>
        /// <returns>the parse node which is the root of the (sub)tree</returns>
        public ParseNode parseInterval(int begin, int end, int symbolSplit, Matrix backPtr)
        {
            int symbol = Service.Y(symbolSplit);

            // A one-token span is a leaf; the symbol is both its payload and its node symbol.
            if (begin + 1 == end)
            {
                return new ParseNode(begin, end, symbol, symbol, this);
            }

            // The split point is packed into the value alongside the symbol by closure.
            int split = Service.X(symbolSplit);

            int[] t1 = backPtr.get(Service.pair(begin, split));
            if (t1 == null)
            {
                return null;
            }

            int[] t2 = backPtr.get(Service.pair(split, end));
            if (t2 == null)
            {
                return null;
            }

            foreach (int a in t1)
            {
                foreach (int b in t2)
                {
                    int C = Service.Y(a);
                    int B = Service.Y(b);

                    Proj p = doubleRhsRules[C];
                    if (p != null)
                    {
                        Set<int> headXList = p.values[B];

                        if (headXList != null && headXList.Contains(symbol))
                        {
                            ParseNode node = null;

                            // Scans all rules for one whose children match and whose head
                            // unit-derives the symbol; on a failed subtree it tries the next
                            // match.
                            foreach (ChomskiTuple rule in rules)
                            {
                                if (rule.rhs0 == C && rule.rhs1 == B
                                    && singleRhsRules[rule.head].Contains(symbol))
                                {
                                    node = new ParseNode(begin, end, rule.head, -1, this);
                                    node.lft = parseInterval(begin, split, a, backPtr);

                                    if (node.lft != null)
                                    {
                                        node.lft.payloadOut = rule.rhs0;
                                        node.rgt = parseInterval(split, end, b, backPtr);

                                        if (node.rgt != null)
                                        {
                                            node.rgt.payloadOut = rule.rhs1;
                                            return node;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Colleration-Forest
        /// </summary>
        /// <param name="len">Total tokens to match+1</param>
        /// <param name="backPtr">backPointer</param>
        /// <returns>Root node</returns>
        public ParseNode forest(int len, Matrix backPtr)
        {
            // A cell for the whole input means at least one full parse may exist; the first symbol
            // that builds a tree wins.
            if (backPtr.get(Service.pair(0, len)) != null)
            {
                ParseNode node = null;
                int[] a1 = backPtr.get(Service.pair(0, len));

                Set<int> a2 = new Set<int>();
                foreach (int as1 in a1)
                    a2.Add(as1);

                foreach (int a3 in a2)
                {
                    node = parseInterval(0, len, a3, backPtr);
                    if (node != null)
                    {
                        return node;
                    }
                }
            }

            // no complete parse tree was found; find a set of parse trees such that we will bracket these manually
            List<int> maximalNonOverlappingRanges = new List<int>();

            // Keeps only spans not contained in another; a new span removes the spans it contains
            // and is skipped if it sits inside a kept one.
            foreach (int rangeSymbol in backPtr.Keys)
            {
                List<int> rangesToRemove = new List<int>();
                bool proceed = false;
                foreach (int member in maximalNonOverlappingRanges)
                {
                    if (Service.X(rangeSymbol) <= Service.X(member) && Service.Y(rangeSymbol) > Service.Y(member) ||
                        Service.X(rangeSymbol) < Service.X(member) && Service.Y(rangeSymbol) >= Service.Y(member))
                    {
                        rangesToRemove.Add(member);
                    }
                    if (Service.X(rangeSymbol) >= Service.X(member) && Service.Y(rangeSymbol) < Service.Y(member) ||
                        Service.X(rangeSymbol) > Service.X(member) && Service.Y(rangeSymbol) <= Service.Y(member))
                    {
                        proceed = true;
                        break;
                    }
                }
                foreach (int remove in rangesToRemove)
                {
                    maximalNonOverlappingRanges.Remove(remove);
                }
                if (!proceed)
                {
                    maximalNonOverlappingRanges.Add(rangeSymbol);
                }
            }
            //create root node for all parse fragments
            ParseNode ret = new ParseNode(0, len, -1, -1, this);
            foreach (int maximalRange in maximalNonOverlappingRanges)
            {
                ParseNode node = null;
                int[] symbols = backPtr.get(maximalRange);
                if (symbols != null)
                {
                    Set<int> symbolSet = new Set<int>();
                    foreach (int a in symbols)
                        symbolSet.Add(a);
                    foreach (int symbol in symbolSet)
                    {
                        node = parseInterval(Service.X(maximalRange), Service.Y(maximalRange), symbol, backPtr);
                        if (node != null)
                        {
                            ret.addTopLevel(node);
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Converting Set to array
        /// </summary>
        /// <param name="s">A Set</param>
        /// <returns>An array</returns>
        public static int[] toArray(Set<int> s)
        {
            int[] ret = new int[s.Count];
            int i = 0;
            foreach (int t in s)
            {
                ret[i++] = t;
            }
            return ret;
        }

        /// <summary>
        /// used in disjointing to enlarge the parenthesized interval
        /// </summary>
        /// <param name="matrix"> the CYK matrix</param>
        /// <param name="x">the start of the interval</param>
        /// <param name="y">the end of the interval</param>
        /// <param name="symbol">the symbol that crosses the start and the end of the interval</param>
        /// <param name="leftDirection">whether to search up or down along the diagonal</param>
        /// <returns>the new interval start if leftDirection=True, or new interval end if leftDirection=False</returns>
        protected static int splitInterval(Matrix matrix, int x, int y, int symbol, bool leftDirection)
        {
            // Searches inward from one end; returns the first split z where both halves carry the
            // symbol, or -1.
            int z = leftDirection ? (x + 1) : (y - 1);
            while (x < z && z < y)
            {

                int[] symL = matrix.get(Service.pair(x, z));
                if (symL != null)
                {
                    int[] symR = matrix.get(Service.pair(z, y));
                    if (symR != null)
                    {
                        foreach (int sl in symL)
                        {
                            if (Service.Y(sl) == symbol)
                            {
                                foreach (int sr in symR)
                                {
                                    if (Service.Y(sr) == symbol)
                                    {
                                        return z;
                                    }
                                }
                            }
                        }
                    }
                }

                z = leftDirection ? (z + 1) : (z - 1);
            }
            return -1;
        }

        /// <summary>
        /// determined whehter the CYK matrix cell contains the specify symbol
        /// </summary>
        /// <param name="cellContent">the cell value of the matrix</param>
        /// <param name="symbol">the specify symbol</param>
        /// <returns></returns>
        protected static bool containsSymbol(int[] cellContent, int symbol)
        {
            if (cellContent == null)
            {
                return false;
            }
            foreach (int value in cellContent)
            {
                if (symbol == Service.Y(value))
                {
                    return true;
                }
            }
            return false;
        }

        public static void printErrors(string axioms, System.Collections.Generic.List<LexerToken> src, ParseNode root)
        {
            // bound the first error ended
            int min = 0;

            // bound the second error started
            int max = axioms.Length;

            // the loop go to third token of the error is not important
            int times = 0;
            // look thru the children tree
            foreach (ParseNode child in root.children())
            {
                // The first child is skipped; bounds come from the second child only, since the
                // loop breaks after it.
                if (times == 0)
                {
                    // just skip the first element
                    times++;
                    continue;
                }
                if (min < src[child.from].begin)
                {
                    min = src[child.from].begin;
                }

                // When the child ends past the last token, the end of the last token is used.
                if (src.Count <= child.to)
                {
                    max = src[src.Count - 1].end;
                }
                else if (src[child.to].end < max)
                {
                    max = src[child.to].end;
                }

                if (1 <= times++)
                {
                    break;
                }
            }

            // output the errors between min and max
            System.Console.WriteLine(axioms.Substring(min, Math.Min(max - min + 1, axioms.Length - min)));
        }

        /// <summary>
        /// Determine whether the specify string is SQL keyword or not
        /// </summary>
        /// <param name="identifier">the specify string</param>
        /// <returns>TRUE to yes; FALSE to no</returns>
        public virtual bool isKeyword(String identifier)
        {
            // Lookup is on the upper-cased quoted form, so case does not matter; 0 means not a
            // grammar literal.
            int keywData = symbolIndexes.get("'" + identifier.ToUpper() + "'");
            if (keywData != 0 && apj.Contains(keywData))
                return true; //it's a keyword
            
            return false;
        }

        /// <summary>
        /// Gets the ID of the specified reserved token.
        /// </summary>
        /// <param name="token">The reserved token, including quotation marks.</param>
        /// <returns>The ID of the token.</returns>
        public int getTokenId(string token)
        {
            return symbolIndexes.get("'" + token.ToUpper() + "'");
        }
    }
}
