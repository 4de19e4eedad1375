using System.Linq;
using System.IO;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
  /// <summary>
  ///    Types of BNF.
  /// </summary>
  public enum BnfTypes
  {
    /// <summary>
    /// Unknown BNF
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Union BNF
    /// </summary>
    UNION,
    /// <summary>
    /// Join BNF
    /// </summary>
    JOIN,
    /// <summary>
    /// Optional BNF
    /// </summary>
    OPT,
    /// <summary>
    /// Iterative Zero BNF
    /// </summary>
    ITER0,   //zero-or-more times
    /// <summary>
    /// Iterative One
    /// </summary>
    ITER1,   //one-or-more times
    /// <summary>
    /// Grouped BNF
    /// </summary>
    GRP      //surrounded by '[' ... ']', just for format() function
  };

  /// <summary>
  /// Encapsulate output and input stream
  /// </summary>
  public interface Streamable
  {
    /// <summary>
    /// Writes the BNF to stream
    /// </summary>
    /// <param name="ostrm">Output stream.</param>
    /// <returns>0 on success.</returns>
    int WriteToStream(OutputStream ostrm);

    /// <summary>
    /// Reads from file stream.
    /// </summary>
    /// <param name="istrm">Input Stream.</param>
    /// <returns>0 on success.</returns>
    int ReadFromStream(InputStream istrm);
  };

  /// <summary>
  /// Custom file resources
  /// </summary>
  public enum FileResouces
  {
    /// <summary>
    /// PLSQL BNF
    /// </summary>
    SerializedPlsqlBNF,

    /// <summary>
    /// SQL BNF.
    /// </summary>
    SerializedSqlBNF
  };

  /// <summary>
  /// Token Id for identifying the tokens
  /// </summary>
  public enum Token
  {
    /// <summary>
    /// Comment
    /// </summary>
    COMMENT = 0,
    /// <summary>
    /// Line comment
    /// </summary>
    LINE_COMMENT = 1,
    /// <summary>
    /// Quoted string
    /// </summary>
    QUOTED_STRING = 2,
    /// <summary>
    /// Quoted string
    /// </summary>
    DQUOTED_STRING = 3,
    /// <summary>
    /// White space
    /// </summary>
    WS = 4,
    /// <summary>
    /// Digits
    /// </summary>
    DIGITS = 5,
    /// <summary>
    /// Operators
    /// </summary>
    OPERATION = 6,
    /// <summary>
    /// Identifier
    /// </summary>
    IDENTIFIER = 7,
    /// <summary>
    /// Auxillary
    /// </summary>
    AUXILIARY = 8,
    /// <summary>
    /// Preprocessed code.
    /// </summary>
    PRE = 9
  };

  /// <summary>
  /// Id for identifying the syntax rules
  /// </summary>
  public enum PLSQLRuleIds
  {
    /// <summary>
    /// Begin End Rule
    /// </summary>
    BeginEndRule = 1217,
    
    /// <summary>
    /// Select Rule
    /// </summary>
    SelectRule = -1,

    /// <summary>
    /// Create Rule
    /// </summary>
    CreateRule = -1
    
  };

  /// <summary>
  /// Logger Level
  /// </summary>
  public enum LoggerLevel
  {
    /// <summary>
    /// Logging Level - WARNING
    /// </summary>
    WARNING
  }
}
