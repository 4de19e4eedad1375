/*
 * Specializes the CYK chart parser for the PL/SQL grammar loaded from PlsqlRules. One shared
 * instance is created lazily, and its constructor resolves by name the symbol indices that the
 * parsing heuristics test. initArrayElement fills the one-token cells of the Matrix. closure then
 * fills longer spans bottom-up by combining adjacent cells through the binary rules, recording
 * skip ranges so later spans do not start inside a recognized body, statement, subquery or long
 * list. recalculateRectangle shifts those skip ranges and rebuilds the cells spanning two given
 * positions.
 */
using System.Collections.Generic;
using System;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    public class PlsqlCYK : CYK
    {
        /// <summary>
        /// Holds the shared parser; it stays null if creation fails, and getInstance then retries
        /// on its next call.
        /// </summary>
        public static PlsqlCYK instance;
        /// <summary>
        /// These symbol indices start at -1 and are filled in by init; maxKwdIdx is the highest
        /// index that containsKwd treats as a keyword.
        /// </summary>
        private int maxKwdIdx = -1;
        private int skipRangeSymbol = -1;
        public int stmt = -1;
        private int skipRangeSymbol3 = -1;
        private int skipRangeSymbol4 = -1;
        private int dotdot_basic_decl_item_dotdot = -1;
        private int expr = -1;
        private int query_term = -1;
        private int set_operator = -1;
        private int procedure_call = -1;

        int allSymbol = -1;
        int dotdotAND__reldotdot = -1;
        int andSymbol = -1;
        int dotdot_dotprm_specdotdot = -1;
        int dotdotdotsim_expr_dotiddotdotdot = -1;
        int dotdotdotcmpon_ascdotdot = -1;
        int dotdotstmtdotdot = -1;
        int orSymbol = -1;
        int verticalStrokeSymbol = -1;
        int commaSymbol = -1;
        int binary_add_op = -1;
        int termdotdotbinary_add_op__termdotdot = -1;

        public int idents = -1;
        public int table_reference_or_subquery = -1;
        public int from_table_reference_or_subquery = -1;
        public int identifier = -1;


        /// <summary>
        /// init reads symbolIndexes, so it runs only after the base constructor has finished.
        /// </summary>
        public PlsqlCYK(StreamableSet<RuleTuple> originalRules) : base(originalRules)
        {
            init();
        }

        /// <summary>
        /// Returns null when CreateInstance failed, since that failure is only logged.
        /// </summary>
        public static PlsqlCYK getInstance()
        {

            if (instance != null)
                return instance;
            else
            {
                CreateInstance();
                return instance;
            }
        }

        public static void CreateInstance()
        {
           
            // Exceptions from loading the rules or building the parser are logged as warnings and
            // swallowed, leaving instance unchanged.
            try
            {
                StreamableSet<RuleTuple> rules = PlsqlRules.getRules();
                instance = new PlsqlCYK(rules);
            }
            catch (Exception exception)
            {
                Logger.getLogger("PlsqlCYK").log(LoggerLevel.WARNING, exception.StackTrace, exception);
            }
        }

        /// <summary>
        /// Console demonstration that parses one fixed query and prints the lexing, chart setup,
        /// closure and tree-building times in milliseconds, along with memory use.
        /// </summary>
        public static void PlsqlCYKMain(string[] dummy)
        {
            string input = "select * from ( select 1 from dual where 1 = 2 ) where 1 = 1";
            StreamableSet<RuleTuple> rules = PlsqlRules.getRules();
            CYK cyk = new PlsqlCYK(rules);
            cyk.printSelectedChomskiRules("'WITH'");

            long t1 = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            List<LexerToken> src = LexerToken.parse(input);
            long t2 = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            Console.WriteLine("Lexer time = " + (t2 - t1));
            long totalMem = Runtime.getRuntime().totalMemory();
            long freeMem = Runtime.getRuntime().freeMemory();
            Console.WriteLine("mem=" + (totalMem - freeMem));

            t1 = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            Matrix matrix = cyk.initArray1(src);
            t2 = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            Console.WriteLine("Init array time = " + (t2 - t1));
            int size = matrix.size();
            Console.WriteLine("size = " + size);

            TreeMap<int, int> skipRanges = new TreeMap<int, int>();
            t1 = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            // Runs the closure over positions 0 to size+1 with middle -1 and collects skip ranges,
            // which are printed before the chart.
            cyk.closure(matrix, 0, size + 1, skipRanges, -1);
            t2 = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            Console.WriteLine("Parse time = " + (t2 - t1));
            Console.WriteLine(skipRanges);
            cyk.print(matrix, 0, size);
            Console.WriteLine("^^^^^^^^^^^^^");

            t1 = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            ParseNode root = cyk.forest(size, matrix);
            t2 = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            Console.WriteLine("Reduction time = " + (t2 - t1));
            totalMem = Runtime.getRuntime().totalMemory();
            freeMem = Runtime.getRuntime().freeMemory();
            Console.WriteLine("mem=" + (totalMem - freeMem));
            root.printTree();
        }

        /// <summary>
        /// Treats any entry whose symbol index is at or below that of '|' as a keyword; a missing
        /// cell contains none.
        /// </summary>
        private bool containsKwd(int[] cellContent)
        {
            if (cellContent == null)
                return false;
            foreach (int entry in cellContent)
            {
                if (Service.Y(entry) <= maxKwdIdx)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the cell for the one-token interval [pos, pos+1). It gathers the symbols that
        /// singleRhsRules lists for the token's literal spelling and for its token class, and
        /// stores each one paired with pos.
        /// </summary>
        public override void initArrayElement(Matrix ret, int pos, LexerToken token, bool identifiersOnly)
        {
            int i;
            // The token text is uppercased and quoted to match terminal names, so "select" looks
            // up "'SELECT'"; a result of 0 is treated as no such terminal.
            int tokenStr = symbolIndexes.get("'" + token.content.ToUpper() + "'");
            Set<int> tokenSet = new Set<int>();
            if (tokenStr != 0)
                tokenSet.addAll(singleRhsRules[tokenStr]);
            if (token.type == Token.IDENTIFIER)
            {
                // An identifier also gets the identifier symbols, unless identifiersOnly is set
                // and its spelling is a known terminal contained in ne.
                if (!identifiersOnly || tokenStr == 0 || !ne.Contains(tokenStr))
                {
                    i = symbolIndexes.get("identifier");
                    tokenSet.addAll(singleRhsRules[i]);
                }
            }
            else if (token.type == Token.DQUOTED_STRING)
            {
                i = symbolIndexes.get("identifier");
                tokenSet.addAll(singleRhsRules[i]);
            }
            else if (token.type == Token.QUOTED_STRING)
            {
                i = symbolIndexes.get("string_literal");
                tokenSet.addAll(singleRhsRules[i]);
            }
            else if (token.type == Token.DIGITS)
            {
                i = symbolIndexes.get("digits");
                tokenSet.addAll(singleRhsRules[i]);
            }

            int[] tbl = new int[tokenSet.Count];
            i = 0;
            foreach (int sym in tokenSet)
            {
                tbl[i++] = Service.pair(pos, sym);
            }
            ret.Add(Service.pair(pos, pos + 1), tbl);

        }

        /// <summary>
        /// Fills cells for spans [x, x2) in order of increasing end and, for each end, decreasing
        /// start, so both halves of any split already exist when a span is combined. One-token
        /// spans come from initArrayElement; the inner loop starts at x2-2, so the shortest span
        /// built here has two tokens. skipRanges maps a start position to a lower one to jump to,
        /// and middle marks positions around which no skip is recorded.
        /// </summary>
        public override void closure(Matrix matrix, int from, int to, SortedMap<int, int> skipRanges, int middle)
        {
            for (int x2 = 1; x2 < to; ++x2)
            {
                for (int x = x2 - 2; x >= from; --x)
                {
                    if (skipRanges != null && skipRanges.size() > 0)
                    {
                        // The code treats 0 as no entry. A stored value v makes the loop set x to
                        // v and then decrement. Example: the entry 8 -> 4 recorded for span [3,9)
                        // means that, for a later end, start 8 jumps so the next start processed
                        // is 3, skipping starts 4 through 8.
                        int newx = skipRanges.get(x);
                        if (newx != 0)
                        {
                            x = newx;
                            continue;
                        }
                    }
                    int key = Service.pair(x, x2);
                    int endKey = Service.pair(0, x2 + 1);
                    List<int> addValues = new List<int>();
                    // Candidate split points are the X parts of keys between pair(x, x2) and
                    // pair(0, x2+1); each is used only when both the left cell [x, mid) and the
                    // right cell [mid, x2) exist.
                    SortedMap<int, int[]> subset = matrix.subMap(key, endKey);
                    foreach (int middleKey in subset.keySet())
                    {
                        int middleRHSPos = Service.X(middleKey);
                        int[] leftCell = matrix.get(Service.pair(x, middleRHSPos));

                        if (leftCell != null)
                        {
                            int[] rightCell = matrix.get(Service.pair(middleRHSPos, x2));

                            if (rightCell != null)
                            {
                                foreach (int lcell in leftCell)
                                {
                                    foreach (int rcell in rightCell)
                                    {
                                        int LHS = Service.Y(lcell);
                                        // doubleRhsRules, indexed by the left symbol and then the
                                        // right symbol, yields the symbols deriving that pair.
                                        // Each is stored together with the split point, and the
                                        // Contains check drops repeats produced by other entry
                                        // combinations.
                                        Proj key1 = doubleRhsRules[LHS];
                                        if (key1 != null)
                                        {
                                            int RHS = Service.Y(rcell);
                                            Set<int> LHSSet = key1.values[RHS];
                                            if (LHSSet != null)
                                            {
                                                foreach (int MyLHS in LHSSet)
                                                {
                                                    int combVal = Service.pair(middleRHSPos, MyLHS);
                                                    if (!addValues.Contains(combVal))
                                                        addValues.Add(combVal);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (addValues.Count > 0)
                    {

                        int[] newEl = new int[addValues.Count];
                        int i = 0;
                        foreach (int aV in addValues)
                        {
                            newEl[i++] = aV;
                        }

                        // SortedList.Add throws if a cell for [x, x2) already exists.
                        matrix.Add(Service.pair(x, x2), newEl);
                        // A skip is considered only for spans longer than two tokens that contain
                        // neither middle nor middle+3; with middle 10, span [8,12) is passed over
                        // while [14,20) qualifies.
                        if (skipRanges != null && x2 - 1 != x + 1 && (x > middle || middle >= x2) && (x > middle + 3 || middle + 3 >= x2))
                        {
                            foreach (int aV in newEl)
                            {
                                int RHS2 = Service.Y(aV);
                                // Records a skip for any body, stmt, fml_part or plain_subquery
                                // span. Other symbols qualify only in context: a query_term
                                // between set operators (optionally set_operator 'ALL' before it),
                                // a term..binary_add_op__term.. between additive operators or '|'
                                // '|' pairs, an expr between 'OR' tokens, an ..AND__rel.. between
                                // 'AND' tokens, and a procedure_call whose first token has no
                                // keyword symbol.
                                if (RHS2 == skipRangeSymbol || RHS2 == stmt || RHS2 == skipRangeSymbol3 || RHS2 == skipRangeSymbol4
                                    || (RHS2 == query_term && x > 1 && ((containsSymbol(matrix.get(Service.pair(x - 1, x)), set_operator) || containsSymbol(matrix.get(Service.pair(x - 2, x - 1)), set_operator) && containsSymbol(matrix.get(Service.pair(x - 1, x)), allSymbol)) && x2 < to - 1 && containsSymbol(matrix.get(Service.pair(x2, x2 + 1)), set_operator)))
                                    || (RHS2 == termdotdotbinary_add_op__termdotdot && x > 1 && ((containsSymbol(matrix.get(Service.pair(x - 1, x)), binary_add_op) || containsSymbol(matrix.get(Service.pair(x - 2, x - 1)), verticalStrokeSymbol) && containsSymbol(matrix.get(Service.pair(x - 1, x)), verticalStrokeSymbol)) && x2 < to - 2 && (containsSymbol(matrix.get(Service.pair(x2, x2 + 1)), binary_add_op) || containsSymbol(matrix.get(Service.pair(x2, x2 + 1)), verticalStrokeSymbol) && containsSymbol(matrix.get(Service.pair(x2 + 1, x2 + 2)), verticalStrokeSymbol))))
                                    || RHS2 == expr && x > 0 && containsSymbol(matrix.get(Service.pair(x - 1, x)), orSymbol) && containsSymbol(matrix.get(Service.pair(x2, x2 + 1)), orSymbol)
                                    || RHS2 == procedure_call && !containsKwd(matrix.get(Service.pair(x, x + 1)))
                                    || (RHS2 == dotdotAND__reldotdot && x > 0 && containsSymbol(matrix.get(Service.pair(x - 1, x)), andSymbol) && containsSymbol(matrix.get(Service.pair(x2, x2 + 1)), andSymbol)))
                                {
                                    // Storing x2-1 -> x+1 makes later spans skip every start
                                    // strictly inside (x, x2); break keeps one record per cell.
                                    skipRanges.put(x2 - 1, x + 1);
                                    break;
                                }
                                else if (
                                    (RHS2 == dotdot_dotprm_specdotdot && x2 > x + 6 && x2 < to - 1 && containsSymbol(matrix.get(Service.pair(x2, x2 + 1)), commaSymbol))
                                    || (RHS2 == dotdotdotsim_expr_dotiddotdotdot && x2 > x + 6)
                                    || (RHS2 == dotdotdotcmpon_ascdotdot && x2 > x + 6)
                                    || (RHS2 == dotdot_basic_decl_item_dotdot && x2 > x + 6)
                                    || (RHS2 == dotdotstmtdotdot && x2 > x + 6)
                                    )
                                {
                                    // List-like symbols spanning seven or more tokens (the
                                    // parameter list only when followed by a comma) are narrowed
                                    // instead. splitInterval with true gives a new begin, then
                                    // with false from that begin a new end, and the inner interval
                                    // is recorded only when both succeed and the end exceeds the
                                    // begin.
                                    int newBegin = splitInterval(matrix, x, x2, RHS2, true);
                                    if (newBegin != -1)
                                    {
                                        int newEnd = splitInterval(matrix, newBegin, x2, RHS2, false);
                                        if (newEnd != -1 && newEnd > newBegin)
                                        {
                                            skipRanges.put(newEnd - 1, newBegin + 1);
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

        /// <summary>
        /// Moves every skip range whose key lies beyond posY down by posY - posX, so posX 5 and
        /// posY 8 turn 12 -&gt; 9 into 9 -&gt; 6. It then rebuilds each cell that starts at or
        /// before posX and ends at or after posY, using closure's split-and-combine step but
        /// storing with put.
        /// </summary>
        public void recalculateRectangle(Matrix matrix, Map<int, int> skipRanges, int len, int posX, int posY)
        {
            if (skipRanges != null)
            {
                // Keys are collected first and moved afterwards, so the map is not changed while
                // it is being enumerated.
                List<int> movedKeys = new List<int>();
                foreach (int key in skipRanges.keySet())
                {
                    if (posY < key)
                        movedKeys.Add(key);
                }
                List<int> movedCells = new List<int>();
                foreach (int key in movedKeys)
                {
                    movedCells.Add(skipRanges.get(key));
                    skipRanges.remove(key);
                }
                for (int j = 0; j < movedKeys.Count; ++j)
                {
                    skipRanges.put(movedKeys[j] - posY + posX, movedCells[j] - posY + posX);
                }
            }

            for (int x2 = posY; x2 < len; ++x2)
            {
                for (int x = posX; x >= 0; --x)
                {
                    // One-token cells are left untouched; every other cell in the rectangle is
                    // removed before the skip check, so a cell at a skip start stays removed
                    // without being rebuilt.
                    if (x2 != x + 1)
                    {
                        matrix.remove(Service.pair(x, x2));
                        if (skipRanges != null)
                        {
                            int newx = skipRanges.get(x);
                            if (newx != 0)
                            {
                                x = newx;
                                continue;
                            }
                        }
                        int key = Service.pair(x, x2);
                        int endKey = Service.pair(0, x2 + 1);
                        // A Set gathers the new entries, so repeated pairs of split point and
                        // symbol collapse as they do in closure.
                        Set<int> addValues = new Set<int>();
                        SortedMap<int, int[]> subset = matrix.subMap(key, endKey);
                        foreach (int middleKey in subset.keySet())
                        {
                            int middleRHSPos = Service.X(middleKey);
                            int[] leftCell = matrix.get(Service.pair(x, middleRHSPos));
                            if (leftCell != null)
                            {
                                int[] rightCell = matrix.get(Service.pair(middleRHSPos, x2));
                                if (rightCell != null)
                                {
                                    foreach (int lcell in leftCell)
                                    {
                                        foreach (int rcell in rightCell)
                                        {
                                            int LHS = Service.Y(lcell);
                                            int RHS = Service.Y(rcell);
                                            Proj key1 = doubleRhsRules[LHS];
                                            if (key1 != null)
                                            {
                                                Set<int> LHSSet = key1.values[RHS];
                                                if (LHSSet != null)
                                                {
                                                    List<int> andd = new List<int>();
                                                    foreach (int middleLHSVal in LHSSet)
                                                    {
                                                        andd.Add(Service.pair(middleRHSPos, middleLHSVal));
                                                    }
                                                    addValues.addAll(andd);
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (addValues.Count > 0)
                        {
                            int[] newEl = new int[addValues.Count];
                            int i = 0;
                            foreach (int v in addValues)
                            {
                                newEl[i++] = v;
                            }
                            matrix.put(Service.pair(x, x2), newEl);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves by name each grammar symbol that the closure heuristics test; maxKwdIdx takes
        /// the index of '|' as the upper bound that containsKwd uses for keywords.
        /// </summary>
        private void init()
        {
            skipRangeSymbol = getSymbol("body");
            stmt = getSymbol("stmt");
            skipRangeSymbol3 = getSymbol("fml_part");
            skipRangeSymbol4 = getSymbol("plain_subquery");
            dotdot_basic_decl_item_dotdot = getSymbol("..basic_decl_item..");
            expr = getSymbol("expr");
            query_term = getSymbol("query_term");
            set_operator = getSymbol("set_operator");
            procedure_call = getSymbol("procedure_call");
            allSymbol = getSymbol("'ALL'");
            dotdotAND__reldotdot = getSymbol("..AND__rel..");
            andSymbol = getSymbol("'AND'");
            orSymbol = getSymbol("'OR'");
            commaSymbol = getSymbol("','");
            verticalStrokeSymbol = getSymbol("'|'");
            dotdot_dotprm_specdotdot = getSymbol(".._.prm_spec..");
            dotdotdotsim_expr_dotiddotdotdot = getSymbol("...sim_expr_.id...");
            dotdotdotcmpon_ascdotdot = getSymbol("...cmpon_asc..");
            dotdotstmtdotdot = getSymbol("..stmt..");
            binary_add_op = getSymbol("binary_add_op");
            termdotdotbinary_add_op__termdotdot = getSymbol("term..binary_add_op__term..");

            idents = getSymbol("idents");
            table_reference_or_subquery = getSymbol("table_reference_or_subquery");
            from_table_reference_or_subquery = getSymbol("from_table_reference_or_subquery");
            identifier = getSymbol("identifier");
            maxKwdIdx = getSymbol("'|'");
          
        }

        public int getSymbol(string str)
        {
            return symbolIndexes.get(str);
        }
    }
}
