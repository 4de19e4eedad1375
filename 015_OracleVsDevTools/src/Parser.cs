/*
 * Small value types for BEGIN/END keywords, grid positions and from/to pairs, plus PLSQLRules,
 * which reads grammar symbol indexes from a CYK parser's symbol table in its constructor and keeps
 * them as int fields.
 */
namespace Oracle.VsDevTools 
{
 /// <summary>
 /// Set Of Begin Ends
 /// </summary>
 public struct MatchTokens {
  public static string KW_BEGIN = "BEGIN";
  public static string KW_END = "END";
 }

    /// <summary>
    /// Struct to Describe Position in the Grid
    /// </summary>
 public struct TokenPosition
 {
  public int Line;
  public int Column;

  /// <summary>
  /// Setting token position
  /// </summary>
  public TokenPosition(int line, int column)
  {
   Line = line;
   Column = column;
  }
 }


 /// <summary>
 /// Keys for Increment and Decrement Collection...
 /// </summary>
 public class MatchKeys
 {
  /// <summary>
  /// From and To are stored exactly as passed; nothing here checks that From does not exceed To.
  /// </summary>
  public int From;
  public int To;

  /// <summary>
  /// Initializing MatchKeys class
  /// </summary>
  public MatchKeys(int nFrom, int nTo)
  {
   From = nFrom;
   To = nTo;
  }

 }


    /// <summary>
    /// PL/SQL Rules
    /// </summary>
 public class PLSQLRules
 {
  /// <summary>
  /// Each field starts at 0 and is replaced in the constructor by the index that the parser's
  /// symbol table returns for its grammar symbol name.
  /// </summary>
  internal int BEGIN = 0;
  internal int ISORAS = 0;
  internal int ISORAS_PLUS_CALLSPEC = 0;
  internal int STMT_END_SEMICOLUMN = 0;
  internal int STMT_END = 0;
  internal int STMT_END_DESG_SEMICOLUMN = 0;
  internal int BASICDECL_END = 0;
  internal int END_IDENTIFIER = 0;
  internal int END_DESIGNATOR = 0;
  internal int END_SEMICOLUMN = 0;

  internal int BASIC_DECL_ITEM = 0;
  internal int SUBPRG_SPEC = 0;
  internal int IDENTS = 0;
  internal int MODE = 0;
  internal int PARAMTYPE = 0;
  internal int PARAMTYPE_TYMK = 0;
  internal int CLOSE_PARAM = 0;
  internal int TYPE = 0;
  internal int IDENTIFIER = 0;
  internal int TYPE_SPEC = 0;
  internal int TYPE_SPEC_PROC = 0;

  /// <summary>
  /// PL/SQL Rules
  /// </summary>
  /// <param name="cyk">The parser holding the symbol indexes</param>
  public PLSQLRules(ManagedLangSvc.SqlAndPlsqlParser.CYK cyk)
  {
   // Keys must match the parser's symbol names exactly; quoted names are literal tokens, and '+'
   // joins the parts of a composite symbol, for example decl_part followed by 'END'.
   BEGIN = cyk.symbolIndexes.get("'BEGIN'");
   ISORAS = cyk.symbolIndexes.get("is_or_as");
   ISORAS_PLUS_CALLSPEC = cyk.symbolIndexes.get("is_or_as+call_specification");
   STMT_END_SEMICOLUMN = cyk.symbolIndexes.get("seq_of_stmts+'END'+';'");
   STMT_END = cyk.symbolIndexes.get("decl_part+'END'");
   STMT_END_DESG_SEMICOLUMN = cyk.symbolIndexes.get("seq_of_stmts+'END'+designator+';'");
   BASICDECL_END = cyk.symbolIndexes.get("..basic_decl_item..+'END'");
   END_IDENTIFIER = cyk.symbolIndexes.get("'END'+identifier");
   END_DESIGNATOR = cyk.symbolIndexes.get("'END'+designator+';'");
   END_SEMICOLUMN = cyk.symbolIndexes.get("'END'+';'");

   BASIC_DECL_ITEM = cyk.symbolIndexes.get("basic_decl_item");
   SUBPRG_SPEC = cyk.symbolIndexes.get("subprg_spec");
   IDENTS = cyk.symbolIndexes.get("idents");
   MODE = cyk.symbolIndexes.get("mode");
   PARAMTYPE = cyk.symbolIndexes.get("prm_spec_ty_mk");
   PARAMTYPE_TYMK = cyk.symbolIndexes.get("ty_mk");
   CLOSE_PARAM = cyk.symbolIndexes.get("')'");
   TYPE = cyk.symbolIndexes.get("'TYPE'");
   IDENTIFIER = cyk.symbolIndexes.get("identifier");
   // These two fields are looked up by keys that do not resemble the field names, so search by the
   // key string when tracing a symbol.
   TYPE_SPEC = cyk.symbolIndexes.get("cmpons_pls_adt");
   TYPE_SPEC_PROC = cyk.symbolIndexes.get("cmpon_d_pls_adt");


  }

 }


}
