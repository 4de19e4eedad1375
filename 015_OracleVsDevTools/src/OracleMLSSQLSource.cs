/*
 * Rebuilds the outline regions of a SQL buffer, but only when the text has changed since the last
 * parse. It tokenizes the buffer, parses the token list with StackParser, replaces m_lstOutlines
 * with spans taken from the parse tree, and marks the source as parsed. A tree that is not rooted
 * at the pseudo-root gives one span; otherwise each top-level statement gives its own.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;

namespace Oracle.VsDevTools
{
  public class OracleMLSSQLSource : OracleMLSSource
  {
    public OracleMLSSQLSource(OracleMLSLanguageService lservice, IVsTextLines textLines, Colorizer colorizer)
          : base(lservice, textLines, colorizer)
    {
    }

    /// <summary>
    /// Returns true when a reparse ran, and false when the source was unchanged and nothing was
    /// rebuilt.
    /// </summary>
    public bool ParseSourceSQLFile()
    {
      bool ret = false;
      if (HasSourceChangedAfterParse())
      {
        

        TokenizeSource(false);

        LazyNode result = StackParser.parse(this.m_lstTokens);

        // Clearing first drops every region from the previous parse, so removed statements lose
        // their outlines.
        this.m_lstOutlines.Clear();

        MatchKeys match;

        if (!result.startToken.ToLower().Equals(StackParser.m_strPseudoRoot))
        {
          if (this.m_lstTokens.Count > 1)
          {
            match = new MatchKeys(result.from + 1, result.to - 1);

            m_lstOutlines.Add(GetTextSpanForMatch(m_lstTokens, match));
          }
          ret = true;
        }
        else
        {
          List<LexerToken> tokensList = new List<LexerToken>();
          if (result.topLevel!=null)
          {
            foreach (LazyNode node in result.topLevel) // Each lazyNode is a new statement.
            {
              tokensList.Clear();
              // Only the count of tokens in [from, to) is used. A one-token statement, such as
              // from 4 to 5, gets no outline.
              for (int index = node.from; index < node.to; index++)
                tokensList.Add(this.m_lstTokens[index]);

              if (tokensList.Count > 1)
              {
                match = new MatchKeys(node.from + 1, node.to - 1);
                m_lstOutlines.Add(GetTextSpanForMatch(m_lstTokens, match));
              }
            }
          }          

        }
        this.SetSourceParsed();

        ret = true;
      }
      return ret;
    }
  }
}
