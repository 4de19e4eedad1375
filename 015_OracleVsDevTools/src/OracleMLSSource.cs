/*
 * Extends the editor Source with a token cache and a parse-freshness flag, both tied to the
 * buffer's ChangeCount, plus a list of outline regions filled by subclasses. TokenizeSource
 * rebuilds the token list only when the text changed or a different lexer mode is asked for.
 * Parsers then call SetSourceParsed, so HasSourceChangedAfterParse stays false until the next
 * edit. The GetTextSpan helpers turn inclusive token index ranges into editor text spans.
 */
using System.Collections.Generic;

using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Package;

using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;

namespace Oracle.VsDevTools
{
    public class OracleMLSSource : Source
   {
        protected List<LexerToken> m_lstTokens;
        protected IList<TextSpan[]> m_lstOutlines;

        /// <summary>
        /// Starting at -1 keeps these below a fresh ChangeCount of zero, so the first check always
        /// reports a change.
        /// </summary>
        private int m_nChangeCountTokens = -1;        // at creation, assume the token list is dirty
        private int m_nChangeCountParse  = -1;        // at creation, assume the source has not been parsed
        private bool m_bTokensForQWin;                // lexer mode that produced m_lstTokens

        public OracleMLSSource(OracleMLSLanguageService lservice, IVsTextLines textLines, Colorizer colorizer)
        : base(lservice, textLines, colorizer)
        {
            m_lstOutlines = new List<TextSpan[]>();
            LastParseTime = 0;
        }

        public override CommentInfo GetCommentFormat()
        {
            return OracleMLSConfiguration.CommentInfo;
        }

        /// <summary>
        /// Retokenizes lazily with the standard lexer when the text has changed since the last
        /// tokenize. The tokenize cache records which lexer mode produced the cached list.
        /// </summary>
        public IList<LexerToken> Tokens
        {
            get
            {
                // Always asks for the standard lexer, so a list cached in the query-window mode is
                // rebuilt here.
                TokenizeSource(false);
                return m_lstTokens;
            }
        }

        public IList<TextSpan[]> Outlines
        {
            get
            {
                return m_lstOutlines;
            }
        }
  
        internal bool HasSourceChangedAfterTokenize()
        {
            return (m_nChangeCountTokens < ChangeCount);
        }

        internal bool HasSourceChangedAfterParse()
        {
            return (m_nChangeCountParse < ChangeCount);
        }

        internal void SetSourceParsed()
        {
            m_nChangeCountParse = ChangeCount;
        }

        public void TokenizeSource(bool tokenizeForQWin)
        {
            // Callers that alternate between the two modes cause a retokenize on every call, even
            // with unchanged text.
            if(HasSourceChangedAfterTokenize() || m_bTokensForQWin != tokenizeForQWin)
            {
                string strSource = GetText();
                if (tokenizeForQWin)
                {
                    m_lstTokens = LexerToken.ParseWithSpacesWithoutComments(strSource);
                }
                else
                {
                    m_lstTokens = LexerToken.parse(strSource);
                }
                // Both the change count and the mode are stored, and only after the new list is
                // assigned, so the cache matches the list it describes.
                m_nChangeCountTokens = ChangeCount;
                m_bTokensForQWin = tokenizeForQWin;
            }
        }

        /// <summary>
        /// This function tokenizes a line of text. It is used by intellisense.
        /// </summary>
        /// <param name="strLineText"></param>
        /// <returns></returns>
        public List<LexerToken> TokenizeLine(string strLineText)
        {
            // Uses its own lexer call on the given line and leaves the cached token list
            // untouched.
            return LexerToken.parse(strLineText, true);
        } // TokenizeLine

        public string GetTokenStringAt(TextSpan ts)
        {
            string strRetVal = string.Empty;
            int nBegin, nEnd;
            
            // The span is built on the start line only, from the word extent found around the
            // start position; a null text result becomes an empty string.
            if(GetWordExtent(ts.iStartLine, ts.iStartIndex, 0, out nBegin, out nEnd))
            {
                TextSpan tsTemp;
                tsTemp.iStartLine = ts.iStartLine;
                tsTemp.iStartIndex = nBegin;
                tsTemp.iEndLine = ts.iStartLine;
                tsTemp.iEndIndex = nEnd;

                strRetVal = GetText(tsTemp);
            }
            return strRetVal == null ? string.Empty : strRetVal;
        }

        public TextSpan[] GetTextSpanForMatch(List<LexerToken> tokens, MatchKeys match)
        {
            LexerToken tokenMatchB = tokens[match.From];    // begin of match
            LexerToken tokenMatchE = tokens[match.To];      // end of match
            TextSpan[] retVal = new TextSpan[] { new TextSpan(), new TextSpan() };     // create a container to hold a start & end TextSpan
      
            retVal[0].iStartLine = tokenMatchB.line;
            retVal[0].iStartIndex = tokenMatchB.linePos;
            retVal[0].iEndLine = tokenMatchB.line;
            retVal[0].iEndIndex = tokenMatchB.linePos + tokenMatchB.content.Length;
            retVal[1].iStartLine = tokenMatchE.line;
            retVal[1].iStartIndex = tokenMatchE.linePos;
            retVal[1].iEndLine = tokenMatchE.line;
            retVal[1].iEndIndex = tokenMatchE.linePos + tokenMatchE.content.Length;

            return retVal;
        } // GetTextSpanForMatch 

        /// <summary>
        /// nTo is an inclusive token index, so a node's exclusive end must be passed as to - 1.
        /// </summary>
        public TextSpan[] GetTextSpanForMatch(List<LexerToken> tokens, int nFrom, int nTo)
        {
            LexerToken tokenMatchB = tokens[nFrom];     // begin of match
            LexerToken tokenMatchE = tokens[nTo];       // end of match
            TextSpan[] retVal = new TextSpan[] { new TextSpan(), new TextSpan() };     // create a container to hold a start & end TextSpan

            retVal[0].iStartLine = tokenMatchB.line;
            retVal[0].iStartIndex = tokenMatchB.linePos;
            retVal[0].iEndLine = tokenMatchB.line;
            retVal[0].iEndIndex = tokenMatchB.linePos + tokenMatchB.content.Length;
            retVal[1].iStartLine = tokenMatchE.line;
            retVal[1].iStartIndex = tokenMatchE.linePos;
            retVal[1].iEndLine = tokenMatchE.line;
            retVal[1].iEndIndex = tokenMatchE.linePos + tokenMatchE.content.Length;

            return retVal;
        } // GetTextSpanForMatch 

        /// <summary>
        /// One span from the start of the first token to the end of the last, both indexes
        /// inclusive.
        /// </summary>
        public TextSpan GetTextSpanForSpan(List<LexerToken> tokens, int nFrom, int nTo)
        {
            LexerToken tokenMatchB = tokens[nFrom];     // begin of match
            LexerToken tokenMatchE = tokens[nTo];       // end of match

            return new TextSpan { iStartLine = tokenMatchB.line,
                                   iStartIndex = tokenMatchB.linePos,
                                   iEndLine = tokenMatchE.line,
                                   iEndIndex = tokenMatchE.linePos + tokenMatchE.content.Length };
        } // GetTextSpanForSpan 
    }
}
