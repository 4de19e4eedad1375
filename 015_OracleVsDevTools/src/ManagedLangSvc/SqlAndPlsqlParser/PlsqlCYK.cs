/*
 * Specializes the CYK parser for the grammar from PlsqlRules and keeps one shared instance created
 * on demand. The symbol indices needed for skip-range decisions are looked up by name once, in
 * init, right after the base constructor has built symbolIndexes. initArrayElement seeds each
 * one-token cell. closure then fills longer intervals bottom-up and records skip ranges that let
 * later columns jump over spans already recognized as whole units. recalculateRectangle refills
 * only the cells affected by an edit and shifts the stored skip ranges to match. PlsqlCYKMain is a
 * console driver that times lexing, seeding, closure and tree building for a fixed query.
 */
using System;
using System.Collections.Generic;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
  public class PlsqlCYK : CYK {

    /// <summary>
    /// Null until CreateInstance succeeds.
    /// </summary>
    public static PlsqlCYK instance;

    /// <summary>
    /// Builds the instance on first call; if building failed, null is returned and the next call
    /// tries again.
    /// </summary>
    public static PlsqlCYK getInstance() {
      if (instance != null)
        return instance;
      CreateInstance();
      return instance;
    }

    /// <summary>
    /// Any exception from loading the rules or constructing the parser is logged as a warning and
    /// swallowed, so instance keeps its previous value.
    /// </summary>
    public static void CreateInstance() {
      try {
        StreamableSet<RuleTuple> rules = PlsqlRules.getRules();
        instance = new PlsqlCYK(rules);
      } catch (Exception e) {
        Logger.getLogger("PlsqlCYK").log(LoggerLevel.WARNING, e.StackTrace, e);
      }
    }

    public static void PlsqlCYKMain(string[] dummy) {
      string input = "select * from ( select 1 from dual where 1 = 2 ) where 1 = 1";
      StreamableSet<RuleTuple> rules = PlsqlRules.getRules();
      CYK cyk = new PlsqlCYK(rules);
      cyk.printSelectedChomskiRules("'WITH'");
      // Times are wall-clock milliseconds derived from DateTime ticks.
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
      // middle is -1 here, so only the middle+3 check applies: cells with i <= 2 < j never start a
      // skip range.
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

    #region Skip range symbols
    
    /// <summary>
    /// These symbol fields, like the public ones below, hold -1 until init replaces them with
    /// indices from symbolIndexes.
    /// </summary>
    private int skipRangeSymbol = -1; /**< for example AS IS_symbol BEGIN END skipped : [idx1,idx2):index END and skip range [idx*,end symbol) */
    public int stmt = -1; /**< for example statements ; ; */
    private int skipRangeSymbol3 = -1; /**< for case statement in case clause */
    private int skipRangeSymbol4 = -1; /**< WITH(...) (...) FROM  */
    private int query_term = -1; /**< UNION SELECT expr FROM TABLE  */
    private int set_operator = -1; /*<< set_operator: language elements UNION, UNION ALL, INTERSECT, MINUS - used both in query_term and sql_stmt rules  */
    private int binary_add_op = -1; /*<< binary_add_op: language elements - used both in additive_expression and term rules  */
    private int procedure_call = -1; /*<< procedure_call:  expr ";" expr AS   */
    private int expr = -1; /*<< used for "expr and expr ... "  */
    private int orSymbol = -1;
    private int andSymbol = -1;
    private int verticalStrokeSymbol = -1;
    private int commaSymbol  = -1;
    private int allSymbol = -1;
    
    private int dotdotAND__reldotdot = -1; /**< AND __rel..  */
    private int dotdot_basic_decl_item_dotdot = -1; /**< basic_decl_item  */ 
    private int dotdot_dotprm_specdotdot = -1; /**< .._.prm_spec.. ,  */ 
    private int dotdotdotsim_expr_dotiddotdotdot = -1; /**< ...sim_expr_.id... ,  */
    private int dotdotdotcmpon_ascdotdot = -1; /**< ...cmpon_asc.. ,  */ 
    private int dotdotstmtdotdot = -1; /**< stmt - statement elements as; then ;  */
    private int termdotdotbinary_add_op__termdotdot = -1; /**< term..binary_add_op__term.. */
    #endregion
    
    public PlsqlCYK(StreamableSet<RuleTuple> originalRules) : base(originalRules) {
      init();
    }
    
    public int idents = -1;
    public int table_reference_or_subquery = -1;  
    public int from_table_reference_or_subquery = -1;  
    
    public int identifier = -1;

    /// <summary>
    /// Set in init to the index of the '|' terminal; containsKwd treats every symbol index at or
    /// below it as a keyword.
    /// </summary>
    private int maxKwdIdx = -1;

    // The method is used to determine if a skip range can be built. Building of a skip range
    // should be forbidden when cell content contains a keyword.
    bool containsKwd(int[] cellContent) {
      // A null cell counts as keyword-free.
      if (cellContent == null)
        return false;
      foreach (int i in cellContent) {
        if (Service.Y(i) <= maxKwdIdx)
          return true;
      }
      return false;
    }
    
    /// <summary>
    /// Builds the single-token cell (pos, pos+1). Each entry pairs pos with a symbol that derives
    /// the token: symbols whose single right-hand side is the quoted uppercase token, plus those
    /// deriving identifier, string_literal or digits according to the token type. A lookup result
    /// of 0 is treated as no such terminal. For a token at position 3 the key is pair(3, 4) and
    /// every entry is pair(3, symbol).
    /// </summary>
    public override void initArrayElement(Matrix ret, int pos, LexerToken token, bool identifiersOnly=false) {
      int symbolTokenIndex = symbolIndexes.get("'" + token.content.ToUpper() + "'");
      Set<int> cellContents = new Set<int>();
      // add strings matching a token (that is an underlying string) - i.e. the right hand side of a rule is a token
      if (symbolTokenIndex != 0) {
        cellContents.addAll(singleRhsRules[symbolTokenIndex]);
      }
      // With identifiersOnly false, an identifier token always also matches identifier; with it
      // true, a token that is a known terminal listed in apj does not.
      if (token.type == Token.IDENTIFIER) {
        // 2 variants are possible: only identifiers are used or keywords can be also allowed for some tokens
        if (!identifiersOnly || symbolTokenIndex == 0 || !apj.Contains(symbolTokenIndex)) {
          // add strings matching "identifier"
          int symbolIndex = symbolIndexes.get("identifier");
          cellContents.addAll(singleRhsRules[symbolIndex]);
        }
      } else if (token.type == Token.DQUOTED_STRING) {
        // add strings matching "identifier"
        int symbolIndex = symbolIndexes.get("identifier");
        cellContents.addAll(singleRhsRules[symbolIndex]);
      } else if (token.type == Token.QUOTED_STRING) {
        // add strings matching "string" - a sigle-quoted string
        int symbolIndex = symbolIndexes.get("string_literal");
        cellContents.addAll(singleRhsRules[symbolIndex]);
      } else if (token.type == Token.DIGITS) {
        // add strings matching "digits"
        int symbolIndex = symbolIndexes.get("digits");
        cellContents.addAll(singleRhsRules[symbolIndex]);
      }
      int[] arr = new int[cellContents.Count];
      int ind = 0;
      foreach (int symbols in cellContents) {
        arr[ind++] = Service.pair(pos, symbols);
      }
      // Add throws if the cell already exists, so each position can be seeded only once per
      // matrix.
      ret.Add(Service.pair(pos, pos+1), arr);
    }

    /// <summary>
    /// Columns j rise and rows i fall from j-2, so when (i,j) is built every (i,k) and (k,j) with
    /// i&lt;k&lt;j is already final; one-token cells are never recomputed. A new cell holds pair(k,
    /// s) for each split k and each symbol s with a binary rule whose right side matches a
    /// left-part symbol and a right-part symbol.
    /// </summary>
    public override void closure(Matrix matrix, int from, int to, SortedMap<int, int> skipRanges, int middle) {
      for (int j = 1; j < to; ++j) {
        for (int i = j - 2; i >= from; --i) {
          // Skip ranges map end-1 to start+1, and a result of 0 means none; stored values are at
          // least 1. After put(9, 4), reaching i = 9 sets i to 4 and the loop's --i resumes at 3,
          // so rows 9 down to 4 are not built for this column.
          if (skipRanges != null && skipRanges.size() > 0) {
            int maxIJ = skipRanges.get(i);
            if (maxIJ != 0) {
              i = maxIJ;
              continue;
            }
          }

          // Keys between these packed bounds give the candidate split points k; a k is used only
          // when both halves exist.
          int start = Service.pair(i, j);

          int end = Service.pair(0, j + 1);
          // A list with a Contains check keeps each pair(k, s) once while preserving the order
          // found.
          List<int> b = new List<int>();
          SortedMap<int, int[]> map = matrix.subMap(start, end);
          foreach (int ik in map.keySet()) {
            int k = Service.X(ik);
            int[] left = matrix.get(Service.pair(i, k));
            if (left == null)
              continue;
            int[] right = matrix.get(Service.pair(k, j));
            if (right == null)
              continue;
            foreach (int leftSimb in left) {
              foreach (int rightSimb in right) {
                int ls = Service.Y(leftSimb);
                int rs = Service.Y(rightSimb);

                // doubleRhsRules is indexed by left symbol, then by right symbol, and yields the
                // symbols that derive that pair.
                CYK.Proj matr = doubleRhsRules[ls];
                if (matr != null) {
                  Set<int> toSet = matr.values[rs];
                  if (toSet != null) {
                    foreach (int s in toSet) {
                      int item = Service.pair(k, s);
                      if (!b.Contains(item)) {
                        b.Add(item);
                      }
                    }
                  }
                }
              }
            }
          }

          if (b.Count > 0) {
            int[] r = new int[b.Count];
            int rind = 0;
            foreach (int i1 in b) {
              r[rind++] = i1;
            }
            // Add throws if (i, j) already has a cell.
            matrix.Add(Service.pair(i, j), r);
            // Skip ranges are not made for a two-token span, nor for one with i <= middle < j or i
            // <= middle+3 < j.
            if (skipRanges != null) {
              // if the range equal 1 nop
            if (j-1 == i+1)
              continue;
            if (i <= middle && middle < j)
              continue;
            if (i <= middle+3 && middle+3 < j)
              continue;
              // The first symbol of the cell that meets a rule ends the check for this cell. body,
              // stmt, fml_part and plain_subquery always qualify. query_term,
              // term..binary_add_op__term.., expr and ..AND__rel.. qualify only between matching
              // operator tokens on both sides, and procedure_call only when the first token is not
              // a keyword.
              foreach (int i1 in r) {
                int symbol = Service.Y(i1);
                if (symbol == skipRangeSymbol || symbol == stmt || symbol == skipRangeSymbol3 || symbol == skipRangeSymbol4
                    || (symbol == query_term 
                        && i > 1 
                        && (containsSymbol(matrix.get(Service.pair(i - 1, i)), set_operator) ||
                            (containsSymbol(matrix.get(Service.pair(i - 2, i - 1)), set_operator) &&
                             containsSymbol(matrix.get(Service.pair(i - 1, i)), allSymbol)
                            )
                           )
                        && j < to - 1
                        && containsSymbol(matrix.get(Service.pair(j, j + 1)), set_operator)
                       )
                    || (symbol == termdotdotbinary_add_op__termdotdot 
                        && i > 1 
                        && (containsSymbol(matrix.get(Service.pair(i - 1, i)), binary_add_op) ||
                            (containsSymbol(matrix.get(Service.pair(i - 2, i - 1)), verticalStrokeSymbol) &&
                             containsSymbol(matrix.get(Service.pair(i - 1, i)), verticalStrokeSymbol)
                            )
                           )
                        && j < to - 2
                        && ( containsSymbol(matrix.get(Service.pair(j, j + 1)), binary_add_op) ||
                             (containsSymbol(matrix.get(Service.pair(j, j + 1)), verticalStrokeSymbol) &&
                              containsSymbol(matrix.get(Service.pair(j + 1, j + 2)), verticalStrokeSymbol)
                             )
                           )
                       )
                    || (symbol == expr 
                        && i > 0
                        && containsSymbol(matrix.get(Service.pair(i - 1, i)), orSymbol)
                        && containsSymbol(matrix.get(Service.pair(j, j + 1)), orSymbol)
                       )
                    || (symbol == procedure_call
                        && !containsKwd(matrix.get(Service.pair(i, i+1))) // don't build a skip range if the firts anon block symbols where referenced to a keyword
                       )
                    || (symbol == dotdotAND__reldotdot 
                        && i > 0
                        && containsSymbol(matrix.get(Service.pair(i - 1, i)), andSymbol)
                        && containsSymbol(matrix.get(Service.pair(j, j + 1)), andSymbol)
                       )
                   ) {

                  // The interior is skipped later: cell (3, 10) stores put(9, 4).
                  skipRanges.put(j-1, i+1);
                  break;
                }

                // For these symbols over more than six tokens, the range is not the whole cell.
                // The first splitInterval call gives a new start, and the second, run from that
                // start, gives a new end. A -1 from either call, or an end not after the start,
                // records nothing.
                if ((symbol == dotdot_dotprm_specdotdot 
                     && j > i + 6 
                     && j < to - 1 
                     && containsSymbol(matrix.get(Service.pair(j, j + 1)), commaSymbol)
                    ) ||
                    (symbol == dotdotdotsim_expr_dotiddotdotdot 
                     && j > i + 6
                    )
                ||
                    (symbol == dotdotdotcmpon_ascdotdot 
                     && j > i + 6
                    )
                ||
                    (symbol == dotdot_basic_decl_item_dotdot && j > i + 6) 
                ||
                    (symbol == dotdotstmtdotdot && j > i + 6)    
                   ) {
                  
                  int new_i = splitInterval(matrix, i, j, symbol, true);
                  if (new_i != -1) {
                    int new_j = splitInterval(matrix, new_i, j, symbol, false);
                    if (new_j != -1 && new_j > new_i) {
                      skipRanges.put(new_j-1, new_i+1);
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
    
    #region Recalculation of result matrix required for incremental parsing
     
    /**
     * @param matrix
     * @param skipRanges
     * @param len
     * @param posX is an index in the source string of the first changed symbol
     * @param posY is an index in the source string of the first changed symbol without changes
     */
    public void recalculateRectangle(Matrix matrix, Map<int, int> skipRanges,
                                              int len, int posX, int posY) {
      // Stored ranges past posY move by posX - posY in both key and value: with posX = 5 and posY
      // = 8, put(12, 9) becomes put(9, 6).
      if (skipRanges != null) {
        // keySet() is the live key view, so the keys to move are collected first, all removed,
        // and then put back shifted; a shifted key may equal one not yet moved.
        List<int> keys = new List<int>();
        foreach (int key in skipRanges.keySet()) {
          if (posY < key) {
            keys.Add(key);
          } 
        }
        List<int> vals = new List<int>();
        foreach (int key in keys) {
          vals.Add(skipRanges.get(key));
          skipRanges.remove(key);
        }
        for (int k = 0; k < keys.Count; ++k) {
          skipRanges.put(keys[k] - posY + posX, vals[k] - posY + posX);
        }
      }
      // Refills the rectangle of columns posY to len-1 and rows posX down to 0, keeping one-token
      // cells. Each cell is removed before the skip check, so a cell inside a skip range stays
      // empty.
      for (int j = posY; j < len; ++j) {
        for (int i = posX; i >= 0; --i) {
          if (j == i + 1) continue;
          matrix.remove(Service.pair(i, j));
          if (skipRanges != null) {
            int maxIJ = skipRanges.get(i);
            if (maxIJ != 0) {
              i = maxIJ;
              continue;
            }
          }
          int start = Service.pair(i, j);
          int end = Service.pair(0, j + 1);
          // Uses the same combination rule as closure, but records no new skip ranges.
          Set<int> b = new Set<int>();
          SortedMap<int, int[]> map = matrix.subMap(start, end);
          foreach (int ik in map.keySet()) {
            int k = Service.X(ik);
            int[] left = matrix.get(Service.pair(i, k));
            if (left == null)
              continue;
            int[] right = matrix.get(Service.pair(k, j));
            if (right == null)
              continue;
            foreach (int leftSimb in left) {
              foreach (int rightSimb in right) {
                int ls = Service.Y(leftSimb);
                int rs = Service.Y(rightSimb);
                CYK.Proj matr = doubleRhsRules[ls];
                if (matr != null) {
                  Set<int> toSet = matr.values[rs];
                  if (toSet != null) {
                    List<int> toIter = new List<int>();
                    foreach (int s in toSet) {
                      toIter.Add(Service.pair(k, s));
                    }
                    b.addAll(toIter);
                  }
                }
              }
            }
          }
          if (b.Count > 0) {
            int[] r = new int[b.Count];
            int rind = 0;
            foreach (int i1 in b) {
              r[rind++] = i1;
            }
            matrix.put(Service.pair(i, j), r);
          }
        }
      }
    }
    
    #endregion
    
    /// <summary>
    /// Runs once from the constructor; each name is resolved through getSymbol, so a name absent
    /// from the grammar yields whatever symbolIndexes.get returns for it.
    /// </summary>
    private void init() {
      skipRangeSymbol = this.getSymbol("body");
      stmt = this.getSymbol("stmt");
      skipRangeSymbol3 = this.getSymbol("fml_part");
      skipRangeSymbol4 = this.getSymbol("plain_subquery");
      dotdot_basic_decl_item_dotdot = this.getSymbol("..basic_decl_item..");
      expr = this.getSymbol("expr");
      query_term = this.getSymbol("query_term");
      set_operator = this.getSymbol("set_operator");
      procedure_call = this.getSymbol("procedure_call");
      allSymbol = getSymbol("'ALL'");      
      
      
      dotdotAND__reldotdot = this.getSymbol("..AND__rel..");
      andSymbol = this.getSymbol("'AND'");
      orSymbol = this.getSymbol("'OR'");
      commaSymbol = this.getSymbol("','");
      verticalStrokeSymbol = getSymbol("'|'");
      dotdot_dotprm_specdotdot = this.getSymbol(".._.prm_spec..");
      dotdotdotsim_expr_dotiddotdotdot = this.getSymbol("...sim_expr_.id...");
      dotdotdotcmpon_ascdotdot = this.getSymbol("...cmpon_asc..");
      dotdotstmtdotdot = this.getSymbol("..stmt..");
      binary_add_op = this.getSymbol("binary_add_op");
      termdotdotbinary_add_op__termdotdot = this.getSymbol("term..binary_add_op__term..");
      idents = this.getSymbol("idents");
      table_reference_or_subquery = this.getSymbol("table_reference_or_subquery");
      from_table_reference_or_subquery = getSymbol("from_table_reference_or_subquery");
      identifier = this.getSymbol("identifier");
      
      maxKwdIdx = this.getSymbol("'|'");

    }
    
    /// <summary>
    /// Direct lookup in symbolIndexes; no -1 default is applied here.
    /// </summary>
    public int getSymbol(string str) {
      return symbolIndexes.get(str);
    }
    
  }
}
