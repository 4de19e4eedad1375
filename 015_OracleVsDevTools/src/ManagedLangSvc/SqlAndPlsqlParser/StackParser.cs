/*
 * Splits a token list of SQL and PL/SQL text into a tree of LazyNode ranges and turns those ranges
 * back into separate command strings. parse walks the tokens with a one-token lookahead and keeps
 * a stack of open nodes. For each token, oneIter decides whether to push a new node, close the top
 * one, or leave the stack unchanged. ParseQueryString lexes the query and calls parse. It then
 * reads the top-level nodes and the gaps between them back out as command text through GetCommand
 * and GetCommandFromTokens. IsBlockStatement decides whether a trailing ';' or '/' is kept. The
 * last query and its result are cached in static fields shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
  public class StackParser
  {
    #region Code from LazyParser

    internal static String m_strPseudoRoot = "pseudo root";
    internal static string m_strMember = "member";
    internal static string m_strType = "type";
    internal static string m_strStatic = "static";
    internal static string m_strOpenBrace = "(";
    internal static string m_strWith = "with";
    internal static string m_strTime = "time";
    internal static string m_strFor = "for";
    internal static string m_strUpdate = "update";
    internal static string m_strDeclare = "declare";
    internal static string m_strBegin = "begin";
    internal static string m_strIf = "if";
    internal static string m_strCase = "case";
    internal static string m_strLoop = "loop";
    internal static string m_strWhile = "while";
    internal static string m_strOpen = "open";
    internal static string m_strError = "error";
    internal static string m_strEnd = "end";
    internal static string m_strLanguage = "language";
    internal static string m_strJava = "java";
    internal static string m_strSemiColon = ";";
    internal static string m_strPivot = "pivot";
    internal static string m_strCreate = "create";
    internal static string m_strDot = ".";
    internal static string m_strTimeStamp = "timestamp";
    internal static string m_strCloseBrace = ")";
    internal static string m_strSlash = "/";
    internal static string m_strAs = "as";
    internal static string m_strComma = ",";
    internal static string m_strPackage = "package";
    internal static string m_strTrigger = "trigger";
    internal static string m_strFunction = "function";
    internal static string m_strProcedure = "procedure";
    internal static string m_strDrop = "drop";

    public static LazyNode parse(List<LexerToken> src)
    {
      List<LazyNode> stack = new List<LazyNode>();
      // The pseudo root spans the whole token list and stays at the bottom of the stack. oneIter
      // returns an error node if a pop would ever remove it.
      LazyNode root = new LazyNode(0, m_strPseudoRoot, src);
      root.to = src.Count;
      stack.Add(root);

      LexerToken prior = null;
      LexerToken prior2 = null;
      LexerToken current = null;
      int pos = -1;
      // Each token is handled one step late: when next is src[k], current is src[k-1] and pos is
      // k-1. This lets oneIter see the following token.
      foreach (LexerToken next in src)
      {
        if (stack.Count == 0)
          break;
        if (current != null)
        {
          // Whitespace is skipped unless a DESC node is open, so DESC can end on a newline token.
          // A skipped token does not shift prior and prior2, so they usually hold the last
          // non-skipped tokens.
          if (current.type == Token.WS && !stack[stack.Count - 1].isDESC())
          {
            current = next;
            pos++;
            continue;
          }
          LazyNode errorNode = oneIter(src, stack, prior, prior2, next, pos, current);
          if (errorNode != null)
            return errorNode;
        }
        prior2 = prior;
        prior = current;
        current = next;
        pos++;
      }

      if (current != null)
      {
        // Processes the final token with no lookahead.
        LazyNode lastErrorNode = oneIter(src, stack, prior, prior2, null, pos, current);
        if (lastErrorNode != null)
          return lastErrorNode;
      }

      // A single node still open over the root is closed at the end of input and attached to the
      // root.
      if (stack.Count == 2)
      {
        LazyNode pending = stack[1];
        stack.RemoveAt(1);
        pending.to = src.Count;
        stack[stack.Count - 1].addTopLevel(pending);
      }

      // attach each compilation unit to the "create" that precedes it
      Map<LazyNode, LazyNode> createdUnits = new Map<LazyNode, LazyNode>();
      LazyNode create = null;
      List<LazyNode> children = root.shallowChildren();
      // Pairs each 'create' child with the next compilation-unit child. A second 'create' before
      // any unit replaces the first.
      foreach (LazyNode child in children)
      {
        if (m_strCreate.Equals(child.startToken))
          create = child;
        else if (create != null && child.isCompilationUnit())
        {
          createdUnits.put(create, child);
          create = null;
        }
      }
      // Moves each paired unit under its 'create' node, extends the create's range to the unit's
      // end and removes the unit from the root's list.
      foreach (LazyNode createNode in createdUnits.keySet())
      {
        LazyNode unit = createdUnits.get(createNode);
        createNode.addTopLevel(unit);
        createNode.to = unit.to;
        root.topLevel.Remove(unit);
      }

      // With no children, the root takes the lowercased text of its first token as its start
      // token.
      if (children.Count == 0 && root.from < src.Count)
        root.startToken = src[root.from].content.ToLower();

      // A single child covering exactly the root's range becomes the returned root. This is why
      // ParseQueryString checks whether the result is still the pseudo root.
      if (children.Count == 1)
      {
        foreach (LazyNode child in children)
        {
          if (child.from == root.from && child.to == root.to)
            root = child;
        }
      }
      return root;
    }

    private static bool isPivot(LazyNode top, List<LexerToken> src)
    {
      // True when the '(' node is immediately preceded in src by a 'pivot' token. That token is
      // the raw previous one, so whitespace in between makes this false.
      return m_strOpenBrace.Equals(top.startToken) && 0 < top.from
        && m_strPivot.Equals(src[top.from - 1].content.ToLower());
    }

    /// <summary>
    /// Applies one token to the stack. The branches are checked in order, and at most one of them
    /// acts. A returned non-null node is an error caused by popping the pseudo root.
    /// </summary>
    private static LazyNode oneIter(List<LexerToken> src, List<LazyNode> stack, LexerToken prior, LexerToken prior2, LexerToken next, int pos, LexerToken current)
    {
      {
        string sCurrent = current.content.ToLower();
        LazyNode n = new LazyNode(pos, sCurrent, src);
        LazyNode top = stack[stack.Count - 1];
        String sPrior = prior == null ? string.Empty : prior.content.ToLower();
        String sPrior2 = prior2 == null ? string.Empty : prior2.content.ToLower();
        String topStartToken = top.startToken.ToLower();
        bool priorIsEnd = prior == null ? false : m_strEnd.Equals(sPrior);
        bool topIsDDL = top.isDDL();
        bool topIsAS = top.isAs();
        bool curIsSemi = m_strSemiColon.Equals(sCurrent);
        bool curIsEnd = m_strEnd.Equals(sCurrent);
        bool topIsType = m_strType.Equals(topStartToken);

        // Pushes current as a new open node when it starts a construct. Examples are a DDL keyword
        // at the start or after an operation token, a compilation unit not preceded by '.', or
        // 'if', 'case' and 'loop' not preceded by 'end'. 'with' after 'time' or 'timestamp',
        // 'update' after 'for', and 'for' two tokens after 'open' are excluded. '(' always pushes.
        if (  // common branch
          n.isDESC() && !top.isDESC() && !top.isDDL() && !top.isDML() && !top.isAs()
          && !top.isCompilationUnit()
        || n.isDDL() && (prior == null || prior.type == Token.OPERATION) && !topIsDDL
        || n.isAs() && (top.isCompilationUnit() || topIsType)
        || n.isCompilationUnit() && !topIsDDL && (prior == null || !m_strDot.Equals(sPrior)) && !(n.isProcedure() && m_strType.Equals(topStartToken) && prior != null && (m_strMember.Equals(sPrior) || m_strStatic.Equals(sPrior)))
        || n.isDML() && !top.isDML() && (!m_strOpenBrace.Equals(topStartToken))
        && !topIsAS
        && !topIsDDL
        && (prior == null || !m_strWith.Equals(sCurrent) || !(m_strTime.Equals(sPrior) || m_strTimeStamp.Equals(sPrior)))
        && (prior == null || !m_strUpdate.Equals(sCurrent) || !m_strFor.Equals(sPrior))
        || m_strDeclare.Equals(sCurrent) && !topIsDDL && !topIsAS
        || m_strBegin.Equals(sCurrent) && !topIsAS && !topIsDDL
        || m_strIf.Equals(sCurrent) && prior != null && !priorIsEnd && !topIsDDL
        || m_strCase.Equals(sCurrent) && prior != null && !priorIsEnd && !topIsDDL
        || m_strLoop.Equals(sCurrent) && prior != null && !priorIsEnd && !topIsDDL
        || m_strType.Equals(sCurrent) && (topIsDDL || prior == null)
        || // fix the problem with "select .. for update ;" & "create type .. as object ( func return with ..;);"
         m_strFor.Equals(sCurrent) && (prior2 == null || !m_strOpen.Equals(sPrior2)) && !isPivot(top, src) && !topIsDDL && !topIsAS
        || m_strWhile.Equals(sCurrent) && !topIsDDL || m_strOpenBrace.Equals(sCurrent)
        )
        {
          stack.Add(n);
        }
        else if ( // handle updates (important: after common branch!)
           m_strUpdate.Equals(sCurrent) && prior != null && m_strFor.Equals(sPrior))
        {
          // Handles 'for update'. The 'for' node pushed earlier is closed before 'update' and
          // dropped without being attached to its parent.
          top.to = pos;
          stack.RemoveAt(stack.Count - 1);
          if (stack.Count == 0)
          {
            return new LazyNode(0, m_strError, src);
          }
        }
        else if (m_strBegin.Equals(sCurrent) && topIsAS != false
        || n.isCompilationUnit() && m_strCreate.Equals(topStartToken))
        {
          top.to = pos;
          stack.RemoveAt(stack.Count - 1);
          if (stack.Count == 0)
          {
            return new LazyNode(0, m_strError, src);
          }
          stack[stack.Count - 1].addTopLevel(top);
          stack.Add(n);
        }
        else if (top.isDESC() && (curIsSemi || current.content.Equals(LexerToken.m_strSlashN)) ||
          curIsSemi && (top.isCompilationUnit() || topIsType) ||
          curIsSemi && top.isDML() ||
          curIsSemi && topIsDDL ||
          m_strSlash.Equals(sCurrent) && topIsDDL ||
          curIsSemi && m_strIf.Equals(topStartToken) && prior != null && m_strIf.Equals(sPrior) ||
          curIsSemi && m_strFor.Equals(topStartToken) && prior != null && m_strLoop.Equals(sPrior) ||
          curIsSemi && m_strWhile.Equals(topStartToken) && prior != null && m_strLoop.Equals(sPrior) ||
          curIsSemi && m_strDeclare.Equals(topStartToken) && prior != null && priorIsEnd != false ||
          curIsSemi && m_strDeclare.Equals(topStartToken) && prior2 != null && m_strEnd.Equals(sPrior2) || // SQL simple stmt
          curIsEnd && m_strCase.Equals(topStartToken) || curIsEnd && m_strBegin.Equals(topStartToken) ||
          curIsEnd && m_strLoop.Equals(topStartToken) ||
          curIsEnd && m_strType.Equals(topStartToken) ||
          curIsEnd && topIsAS != false ||
          m_strCloseBrace.Equals(sCurrent) && m_strOpenBrace.Equals(topStartToken) ||
          prior != null && m_strLanguage.Equals(sPrior) && m_strJava.Equals(sCurrent) && topIsAS != false // special case, not taken from grammar
        )
        {
          // When prior is LexerToken.m_strSlashR and current is LexerToken.m_strSlashN, the end is
          // set to pos - 1. The node then stops before prior instead of after current.
          if (prior.content.Equals(LexerToken.m_strSlashR) && current.content.Equals(LexerToken.m_strSlashN))
            top.to = pos - 1;
          else
            top.to = pos + 1;

          // For 'begin ... end ;' the node is extended to pos + 2 so that it also covers the ';'
          // that follows 'end'.
          if (m_strBegin.Equals(topStartToken) && next != null && next.content.ToLower().Equals(m_strSemiColon))
            top.to = pos + 2; // handle anonymous blocks

          stack.RemoveAt(stack.Count - 1);
          if (stack.Count == 0)
          {
            return new LazyNode(0, m_strError, src);
          }
          stack[stack.Count - 1].addTopLevel(top);
        }
        else if (m_strCloseBrace.Equals(sCurrent) && top.isProcedure())
        {
          top.to = pos;
          stack.RemoveAt(stack.Count - 1);
          if (stack.Count == 0)
          {
            return new LazyNode(0, m_strError, src);
          }
          stack[stack.Count - 1].addTopLevel(top);
          LazyNode n2 = stack[stack.Count - 1];

          if (m_strOpenBrace.Equals(n2.startToken.ToLower()))
          {
            n2.to = pos + 1;
            stack.RemoveAt(stack.Count - 1);
            if (stack.Count == 0)
            {
              return new LazyNode(0, m_strError, src);
            }
            stack[stack.Count - 1].addTopLevel(n2);
            n2 = stack[stack.Count - 1];
            if (m_strAs.Equals(n2.startToken.ToLower()))
            {
              n2.to = pos + 1;
              stack.RemoveAt(stack.Count - 1);
              if (stack.Count == 0)
              {
                return new LazyNode(0, m_strError, src);
              }
              stack[stack.Count - 1].addTopLevel(n2);
              n2 = stack[stack.Count - 1];
              if (m_strType.Equals(n2.startToken.ToLower()))
              {
                n2.to = pos + 1;
                stack.RemoveAt(stack.Count - 1);
                if (stack.Count == 0)
                {
                  return new LazyNode(0, m_strError, src);
                }
                stack[stack.Count - 1].addTopLevel(n2);
              }
            }
          }
        }
        else if (m_strComma.Equals(sCurrent) && top.isProcedure())
        { // cut off nested procedure definitions
          top.to = pos;
          stack.RemoveAt(stack.Count - 1);
          if (stack.Count == 0)
          {
            return new LazyNode(0, m_strError, src);
          }
          stack[stack.Count - 1].addTopLevel(top);
        }
      }

      return null;
    }

    #endregion

    #region Refactoring for QuerythodService

    /// <summary>
    /// Hold the last query text and its command list. A repeat call with the same text returns the
    /// same ArrayList instance without parsing again.
    /// </summary>
    private static ArrayList m_lastParsedQueryArrayList = null;

    private static string m_strLastParsedQuery = String.Empty;

    /// <summary>
    /// Parses the specified string containing a query. The command separators such as the semi-colon or 
    /// slah are not removed from the command string.
    /// </summary>
    /// <param name="queryString">The string containing the query.</param>
    internal static void ParseQueryString(string queryString, out ArrayList commands)
    {
      // We have a cached value
      if (!string.IsNullOrEmpty(m_strLastParsedQuery) && m_strLastParsedQuery.Equals(queryString,
            StringComparison.Ordinal))
      {
        commands = m_lastParsedQueryArrayList;
        return;
      }
      m_strLastParsedQuery = queryString;
      m_lastParsedQueryArrayList = new ArrayList();

      List<LexerToken> tokens = LexerToken.ParseWithSpacesWithoutComments(queryString);

      if (tokens.Count == 0)
      {
        commands = m_lastParsedQueryArrayList;
        return;
      }

      string strCommand = String.Empty;

      // Gives the last token an end offset when it has none, since GetCommand reads the end of its
      // last token.
      LexerToken last = tokens[tokens.Count - 1];
      if (last.end < 0)
        last.end = last.begin + last.content.Length;

      LazyNode root = parse(tokens);

      // The root is a real node, not the pseudo root, so the query holds one statement. Text
      // before it and after it is emitted as separate commands when not blank.
      if (!root.startToken.ToLower().Equals(m_strPseudoRoot))
      {
        if (root.from > 0)
        {
          strCommand = GetCommandFromTokens(0, root.from - 1, queryString, tokens);
          if (!string.IsNullOrEmpty(strCommand.Trim()))
            m_lastParsedQueryArrayList.Add(strCommand);
        }

        strCommand = GetCommand(root.from, root.to - 1, queryString, tokens);
        if (!string.IsNullOrEmpty(strCommand.Trim()))
          m_lastParsedQueryArrayList.Add(strCommand);

        if (root.to < tokens.Count)
        {
          strCommand = GetCommandFromTokens(root.to, tokens.Count - 1, queryString, tokens);
          if (!string.IsNullOrEmpty(strCommand.Trim()))
            m_lastParsedQueryArrayList.Add(strCommand);
        }
      }
      else
      {
        if (root.topLevel == null)
        {
          commands = m_lastParsedQueryArrayList;
          return;
        }
        // Walks the top-level nodes in order. Any tokens between the previous node's end and this
        // node's start are emitted as their own command. Starting at 0 means leading tokens before
        // the first node are also included.
        int iPreviousTokenEndIndex = 0;
        foreach (LazyNode node in root.topLevel)
        {
          strCommand = String.Empty;
          if ((iPreviousTokenEndIndex > -1) && (node.from > 0)
            && (iPreviousTokenEndIndex < node.from))
          {
            strCommand = GetCommandFromTokens(iPreviousTokenEndIndex, node.from - 1, queryString, tokens);
            if (!string.IsNullOrEmpty(strCommand.Trim()))
              m_lastParsedQueryArrayList.Add(strCommand);
          }

          iPreviousTokenEndIndex = node.to;

          strCommand = GetCommand(node.from, node.to - 1, queryString, tokens);
          if (!string.IsNullOrEmpty(strCommand.Trim()))
            m_lastParsedQueryArrayList.Add(strCommand);
        }

        // Tokens after the last node, or all tokens when the list is empty, form a final command.
        if (iPreviousTokenEndIndex < tokens.Count)
        {
          strCommand = GetCommandFromTokens(iPreviousTokenEndIndex, tokens.Count - 1,
            queryString, tokens);
          if (!string.IsNullOrEmpty(strCommand.Trim()))
            m_lastParsedQueryArrayList.Add(strCommand);
        }
      }

      commands = m_lastParsedQueryArrayList;
    }

    /// <summary>
    /// Returns the part of the query covered by the given token range, without surrounding whitespace.
    /// </summary>
    private static string GetCommand(int indexStart, int indexEnd, string queryString, List<LexerToken> tokens)
    {
      int ctEndIndex;
      int ctBeginIndex;
      int i;

      #region Remove the unnecessary space  at the left of the command.
      // Skips leading whitespace tokens but never moves past indexEnd. An all-whitespace range
      // therefore ends as the single token at indexEnd.
      for (i = indexStart; i <= indexEnd; i++)
      {
        if ((tokens[i].type != Token.WS) || (i == indexEnd))
          break;
      }

      indexStart = i;
      #endregion

      #region Remove the unnecessary space at the right of the command.
      for (i = indexEnd; i >= indexStart; i--)
      {
        if ((tokens[i].type != Token.WS) || (i == indexStart))
          break;
      }
      indexEnd = i;
      #endregion

      #region Adjusting the indexEnd, we want only the semi colon from the command,
      //         not the whole block.
      if (tokens[indexEnd].content.Trim().Equals(m_strSemiColon) ||
          tokens[indexEnd].content.Trim().Equals(m_strSlash))
      {
        if (!IsBlockStatement(indexStart, indexEnd, tokens) && (indexEnd > 0))
        {
          indexEnd--;
        }
      }
      #endregion

      // Cuts the command from the query text by character offsets. Any characters between tokens
      // in the source are kept, unlike GetCommandFromTokens, which joins token contents. An end
      // not after the begin gives an empty string.
      ctBeginIndex = tokens[indexStart].begin;
      ctEndIndex = tokens[indexEnd].end;
      if (ctEndIndex > ctBeginIndex)
      {
        string s = queryString.Substring(ctBeginIndex,
          ctEndIndex - ctBeginIndex);
        return s;
      }
      return string.Empty;
    }

    /// <summary>
    /// Trims and drops a separator the same way as GetCommand, but builds the result by joining the
    /// token contents from indexStart to indexEnd.
    /// </summary>
    private static string GetCommandFromTokens(int indexStart, int indexEnd, string queryString, List<LexerToken> tokens)
    {
      int i;

      #region Remove the unnecessary space  at the left of the command.
      for (i = indexStart; i <= indexEnd; i++)
      {
        if ((tokens[i].type != Token.WS) || (i == indexEnd))
          break;
      }

      indexStart = i;
      #endregion

      #region Remove the unnecessary space at the right of the command.
      for (i = indexEnd; i >= indexStart; i--)
      {
        if ((tokens[i].type != Token.WS) || (i == indexStart))
          break;
      }
      indexEnd = i;
      #endregion

      #region Adjusting the indexEnd, we want only the semi colon from the command,
      //         not the whole block.
      if (tokens[indexEnd].content.Trim().Equals(m_strSemiColon)
        || tokens[indexEnd].content.Trim().Equals(m_strSlash))
      {
        if (!IsBlockStatement(indexStart, indexEnd, tokens) && (indexEnd > 0))
        {
          indexEnd--;
        }
      }
      #endregion

      StringBuilder strCommand = new StringBuilder();
      for (i = indexStart; i <= indexEnd; i++)
      {
        strCommand.Append(tokens[i].content);
      }

      return strCommand.ToString();
    }

    /// <summary>
    /// Decides whether a token range is a PL/SQL block whose final ';' or '/' belongs to it. The
    /// first non-whitespace token must be 'create', 'begin' or 'declare'; any other token returns
    /// false.
    /// </summary>
    internal static bool IsBlockStatement(int indexStart, int indexEnd,
      List<LexerToken> tokens)
    {
      bool kindOfBlock = false;
      int ctReadedTokens = 0;
      int indexLimit = indexStart;
      bool blockBegin = false;

      //Seeking for the start block
      for (int i = indexLimit; i <= indexEnd; i++)
      {
        if (tokens[i].type != Token.WS)
        {
          string tokText = tokens[i].content.ToLower();
          if (tokText.Equals(m_strCreate))
          {
            indexLimit = i + 1;
            break;
          }
          else if (tokText.Equals(m_strBegin) || tokText.Equals(m_strDeclare))
          {
            indexLimit = i + 1;
            kindOfBlock = true;
            blockBegin = true;
            break;
          }
          return false;
        }
      }

      // After 'create', up to four non-whitespace tokens are searched for package, trigger,
      // function, procedure or type. For 'create or replace procedure', the third token matches.
      if (!blockBegin)
      {
        // finding the keywords
        for (int i = indexLimit; i <= indexEnd; i++)
        {
          if (tokens[i].type != Token.WS)
          {
            string tokText = tokens[i].content.ToLower();
            if (tokText.Equals(m_strPackage) || tokText.Equals(m_strTrigger)
              || tokText.Equals(m_strFunction) || tokText.Equals(m_strProcedure)
              || tokText.Equals(m_strType))
            {
              kindOfBlock = true;
              break;
            }
            if (++ctReadedTokens >= 4)
              break;
          }
        }
      }

      ctReadedTokens = 0;
      // Confirms the block by looking for 'end' among the last three non-whitespace tokens. For
      // 'end name ;' it is found on the third token, while a fourth token needed flips the result
      // to false. A range that runs out first leaves the result true.
      if (kindOfBlock)
      {
        for (int i = indexEnd; i >= indexLimit; i--)
        {
          if (ctReadedTokens > 2)
          {
            kindOfBlock = false;
            break;
          }
          if (tokens[i].type != Token.WS)
          {
            ctReadedTokens++;
            string tokText = tokens[i].content.ToLower();

            if (tokText.Equals(m_strEnd))
              break;
          }
        }
      }
      return kindOfBlock;
    }
    #endregion
  }
}
