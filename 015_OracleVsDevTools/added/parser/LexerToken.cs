// The parser's lexer: it cuts SQL and PL/SQL text into the tokens the parsers, the scanner and
// the query window read.
using System;
using System.Collections.Generic;
using System.Text;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    /// <summary>
    /// One token of the source: its text, kind, offsets (end exclusive), 0-based line and column.
    /// </summary>
    public class LexerToken
    {
        internal static string m_strSlashN = "\n";
        internal static string m_strSlashR = "\r";

        public string content;
        public Token type;
        public int begin;
        public int end;
        public int line;
        // 0-based column of begin within its line (the editor's text span index).
        public int linePos;

        public LexerToken(string content, int begin, int end, Token type, int line)
        {
            this.content = content;
            this.begin = begin;
            this.end = end;
            this.type = type;
            this.line = line;
        }

        /// <summary>
        /// Tokens without white space and comments.
        /// </summary>
        public static List<LexerToken> parse(string input)
        {
            return parse(input, false);
        }

        /// <summary>
        /// keepWSandCOMMENTS keeps white space and comment tokens (editor colouring).
        /// </summary>
        public static List<LexerToken> parse(string input, bool keepWSandCOMMENTS)
        {
            return parse(input, keepWSandCOMMENTS, true);
        }

        /// <summary>
        /// sqlLexing false reads quotes and comment marks as plain operation characters, as the
        /// BNF pages need.
        /// </summary>
        public static List<LexerToken> parse(string input, bool keepWSandCOMMENTS, bool sqlLexing)
        {
            return lex(input, keepWSandCOMMENTS, keepWSandCOMMENTS, sqlLexing);
        }

        /// <summary>
        /// Tokens with white space (each line break a token of its own) and without comments, as
        /// the query window splits its commands.
        /// </summary>
        public static List<LexerToken> ParseWithSpacesWithoutComments(string input)
        {
            return lex(input, true, false, true);
        }

        public static IList<LexerToken> tokenize(string input, bool keepWSandCOMMENTS)
        {
            return parse(input, keepWSandCOMMENTS);
        }

        public static void print(List<LexerToken> src)
        {
            int i = 0;
            foreach (LexerToken t in src)
                Console.WriteLine((i++) + " " + t.toString());
        }

        public string toString()
        {
            return "[" + begin + "," + end + ") " + content + "   <" + type + ">";
        }

        public override string ToString()
        {
            return toString();
        }

        private static List<LexerToken> lex(string input, bool keepWS, bool keepComments, bool sqlLexing)
        {
            List<LexerToken> ret = new List<LexerToken>();
            if (input == null)
                return ret;
            int pos = 0;
            int line = 0;
            int lineStart = 0;
            int len = input.Length;
            while (pos < len)
            {
                char c = input[pos];
                int start = pos;
                Token type;
                if (c == '\r' || c == '\n')
                {
                    pos++;
                    type = Token.WS;
                }
                else if (Char.IsWhiteSpace(c))
                {
                    while (pos < len && Char.IsWhiteSpace(input[pos]) && input[pos] != '\r' && input[pos] != '\n')
                        pos++;
                    type = Token.WS;
                }
                else if (sqlLexing && c == '-' && pos + 1 < len && input[pos + 1] == '-')
                {
                    while (pos < len && input[pos] != '\r' && input[pos] != '\n')
                        pos++;
                    type = Token.LINE_COMMENT;
                }
                else if (sqlLexing && c == '/' && pos + 1 < len && input[pos + 1] == '*')
                {
                    // An open comment runs to the end of the text.
                    int close = input.IndexOf("*/", pos + 2, StringComparison.Ordinal);
                    pos = close < 0 ? len : close + 2;
                    type = Token.COMMENT;
                }
                else if (sqlLexing && (c == '\'' || c == '"'))
                {
                    pos++;
                    while (pos < len)
                    {
                        if (input[pos] == c)
                        {
                            // '' inside a string literal is a quote, not its end.
                            if (c == '\'' && pos + 1 < len && input[pos + 1] == '\'')
                            {
                                pos += 2;
                                continue;
                            }
                            pos++;
                            break;
                        }
                        pos++;
                    }
                    type = c == '\'' ? Token.QUOTED_STRING : Token.DQUOTED_STRING;
                }
                else if (Char.IsDigit(c))
                {
                    while (pos < len && Char.IsDigit(input[pos]))
                        pos++;
                    // 1.5 is one number, 1..10 is a range.
                    if (pos + 1 < len && input[pos] == '.' && Char.IsDigit(input[pos + 1]))
                    {
                        pos++;
                        while (pos < len && Char.IsDigit(input[pos]))
                            pos++;
                    }
                    type = Token.DIGITS;
                }
                else if (Char.IsLetter(c) || c == '_')
                {
                    while (pos < len && (Char.IsLetterOrDigit(input[pos]) || input[pos] == '_' || input[pos] == '$' || input[pos] == '#'))
                        pos++;
                    type = Token.IDENTIFIER;
                }
                else
                {
                    pos++;
                    type = Token.OPERATION;
                }

                string text = input.Substring(start, pos - start);
                bool keep = type == Token.WS ? keepWS
                    : (type == Token.COMMENT || type == Token.LINE_COMMENT) ? keepComments
                    : true;
                if (keep)
                {
                    LexerToken token = new LexerToken(text, start, pos, type, line);
                    token.linePos = start - lineStart;
                    ret.Add(token);
                }
                for (int i = start; i < pos; i++)
                {
                    if (input[i] == '\n' || (input[i] == '\r' && (i + 1 >= len || input[i + 1] != '\n')))
                    {
                        line++;
                        lineStart = i + 1;
                    }
                }
            }
            return ret;
        }
    }
}
