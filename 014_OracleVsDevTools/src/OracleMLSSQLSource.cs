/*
 * Builds outline regions for a plain SQL buffer and reparses only when the text changed since the
 * last parse. A single-statement tree gets one outline over its inner tokens. A pseudo-root tree
 * gets one outline per top-level statement, each leaving out that statement's first and last
 * token. It returns true whenever a reparse happened.
 */
using System;
using System.Collections.Generic;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.TextManager.Interop;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;

namespace Oracle.VsDevTools
{
    public class OracleMLSSQLSource : OracleMLSSource
    {

        public OracleMLSSQLSource(OracleMLSLanguageService lservice, IVsTextLines textLines, Colorizer colorizer)
            : base(lservice, textLines, colorizer)
        {
 
        }

        public bool ParseSourceSQLFile()
        {
            bool bSourceParsed = false;

            if (this.HasSourceChangedAfterParse() == true)
            {
                TokenizeSource();

                LazyNode rootNode = StackParser.parse(m_lstTokens);

                m_lstOutlines.Clear();
                if (!rootNode.startToken.ToLower().Equals("pseudo root"))
                {
                    // Here the whole buffer is the one statement; a single-token buffer has no
                    // inner range, so no outline is added.
                    if (m_lstTokens.Count > 1)
                    {
                        // exclude the first and last token in range
                        MatchKeys nodeRange = new MatchKeys(rootNode.from + 1, rootNode.to - 1);
                        m_lstOutlines.Add(GetTextSpanForMatch(m_lstTokens, nodeRange));
                    }
                    bSourceParsed = true;
                }
                else
                {
                    // Tokens are copied only so they can be counted. A statement of one token gets
                    // no outline.
                    List<LexerToken> arrTokens = new List<LexerToken>();
                    if (rootNode.topLevel != null)
                    {
                        foreach (LazyNode node in rootNode.topLevel)
                        {
                            arrTokens.Clear();
                            for (int i = node.from; i < node.to; i++)
                            {
                                arrTokens.Add(m_lstTokens[i]);
                            }
                            if (arrTokens.Count > 1)
                            {
                                // exclude the first and last token in range
                                MatchKeys nodeRange = new MatchKeys(node.from + 1, node.to - 1);
                                m_lstOutlines.Add(GetTextSpanForMatch(m_lstTokens, nodeRange));
                            }
                        }
                    }
                }
                // Records the current text as parsed, so later calls return false until the buffer
                // changes again.
                SetSourceParsed();
                bSourceParsed = true;
            }

            return bSourceParsed;
        }
    }
}
