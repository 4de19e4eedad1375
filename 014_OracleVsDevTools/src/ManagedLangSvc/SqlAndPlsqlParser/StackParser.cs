/*
 * Splits SQL and PL/SQL text into separate commands by tracking nested blocks on a stack of
 * LazyNode objects. ParseQueryString lexes the text, and parse walks the tokens one step behind so
 * that each oneIter call sees the current token with the one before, the one two before and the
 * one after. oneIter pushes a node when a keyword opens a block and pops it into its parent when a
 * token closes it. Afterwards short "create" nodes absorb the following compilation unit, and
 * GetCommand cuts each top-level node out of the text. RuleTuple holds one grammar rule, a head
 * with its right-hand symbols, with ordering, printing and one-line stream storage.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using java.lang;
  using java.util;

  [Serializable]
  public class RuleTuple : System.IComparable, Streamable
  {
    public string head;
    public string[] rhs;

    public RuleTuple(string h, List<string> r)
    {
      head = h;
      rhs = new string[r.Count];
      int i = 0;
      foreach (string s in r)
      {
        rhs[i++] = s;
      }
    }

    public RuleTuple(string h, string[] r)
    {
      head = h;
      rhs = r;
    }

    public RuleTuple()
    {
    }

    public bool equals(Object obj)
    {
      return (CompareTo(obj) == 0);
    }

    /// <summary>
    /// Throws on every call, so a RuleTuple cannot be used where this hash is requested.
    /// </summary>
    public int hashCode()
    {
      throw new System.Exception("hashCode inconsistent with equals");
    }

    /// <summary>
    /// Rules order by head, then by symbol count, then symbol by symbol; a non-RuleTuple argument
    /// makes the cast throw. A null head counts as equal on the head. Example: "a: x y" against "a:
    /// x" returns 2 - 1 = 1.
    /// </summary>
    public int CompareTo(Object obj)
    {
      RuleTuple rt = (RuleTuple)obj;
      int comp_head = head == null ? 0 : head.CompareTo(rt.head);
      if (comp_head != 0) return comp_head;
      if (rhs.Length != rt.rhs.Length) return rhs.Length - rt.rhs.Length;
      for (int i = 0; i < rhs.Length; i++)
      {
        if (rhs[i].CompareTo(rt.rhs[i]) != 0)
        {
          return rhs[i].CompareTo(rt.rhs[i]);
        }
      }
      return 0;
    }

    /// <summary>
    /// Returns true when keyword occurs after bra and before the next ket. Example: symbols ( x ) k
    /// with keyword k return false at ), before k is reached, while ( k ) returns true at k.
    /// </summary>
    public bool ignore(string keyword, string bra, string ket)
    {
      bool flag = false;
      foreach (string s in rhs)
      {
        if (s.Equals(bra))
        {
          flag = true;
        }
        if (flag && s.Equals(keyword))
        {
          return true;
        }
        if (s.Equals(ket))
        {
          return false;
        }
      }
      return false;
    }

    public string toString()
    {
      StringBuilder sb = new StringBuilder();
      if (head != null)
      {
        sb.Append(head + ":");
      }
      foreach (string s in rhs)
      {
        sb.Append(" " + s);
      }
      return sb.ToString();
    }

    public static void printRules(StreamableSet<RuleTuple> rules)
    {
      RuleTuple pred = null;
      foreach (RuleTuple rt in rules)
      {
        Console.WriteLine(rt.toHTML(pred));
        pred = rt;
      }
    }

    public string toHTML(RuleTuple predecessor)
    {
      StringBuilder sb = new StringBuilder();
      // A new head is padded to column 12: for "expr", identln(6, " ") adds seven spaces after
      // "expr:", and a continuation is ten spaces plus "| ", also 12 wide. Heads longer than 10
      // characters get one space, since a negative level adds none.
      if (predecessor == null || !predecessor.head.Equals(head))
      {
        sb.Append(head + ":" + identln(12 - head.Length - 2, " "));
      }
      else
      {
        sb.Append(identln(10, "| "));
      }
      foreach (string s in rhs)
      {
        if (s.StartsWith("'"))
          sb.Append(" \"" + s.Substring(1, s.Length - 1) + "\"");
        else
          sb.Append(" " + s);
      }
      return sb.ToString();
    }
    public static string identln(int level, string txt)
    {
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < level; i++)
      {
        sb.Append(" ");
      }
      sb.Append(txt);
      return sb.ToString();
    }

    public static void memorizeRules(StreamableSet<RuleTuple> rules, string location)
    {
      OutputStream ostrm = new OutputStream(location);
      ostrm.writeObject(rules);
      ostrm.close();
    }

    public static StreamableSet<RuleTuple> getRules(URL u)
    {
      InputStream istrm = u.openStream();
      StreamableSet<RuleTuple> STUFF = (StreamableSet<RuleTuple>)istrm.readObject();
      istrm.close();
      return STUFF;
    }

    public int WriteToStream(OutputStream ostrm)
    {
      ostrm.WriteLine(this.toString());
      return 0;
    }

    public int ReadFromStream(InputStream istrm)
    {
      // Splits at the first colon and skips it and the following space, matching toString: "expr:
      // a b" gives head "expr" and symbols a and b.
      String oneLine = istrm.ReadLine();
      int colonPosition = oneLine.IndexOf(':');
      head = oneLine.Substring(0, colonPosition);
      rhs = oneLine.Substring(colonPosition + 2).Split(new Char[] { ' ' });
      return 0;
    }
  }
  public class StackParser
  {
    /// <summary>
    /// Handles one token and changes the stack in place: it pushes a node for a token that opens a
    /// block, pops the top node into its parent for a token that closes one, and otherwise leaves
    /// the stack alone. It returns null to continue, or an "error" node, which parse returns as its
    /// result, when a pop leaves the stack empty.
    /// </summary>
    static private LazyNode oneIter(List<LexerToken> src, List<LazyNode> stack, LexerToken prior,
    LexerToken prior2, LexerToken next, int pos, String token)
    {

      LazyNode nextNode = new LazyNode(pos, token, src);
      LazyNode top = stack[stack.Count - 1];

      token = token.ToLower();
      String priorContent = prior != null ? prior.content.ToLower() : String.Empty;
      String prior2Content = prior2 != null ? prior2.content.ToLower() : String.Empty;
      String topStartToken = top.startToken.ToLower();
      // mareEnd marks a token right after "end", so the "if", "case" and "loop" in "end if", "end
      // case" and "end loop" open no new blocks.
      bool mareEnd = prior != null && "end".Equals(priorContent);
      bool topDDL = top.isDDL();
      bool topAs = top.isAs();

      bool mareSemi = ";".Equals(token),
          mareEnde = "end".Equals(token),
          isType = "type".Equals(topStartToken);

      // Opening tokens: a DDL keyword at the start or after an operator outside DDL; "as" under a
      // compilation unit or type; a compilation unit not after "." and not a member or static
      // procedure in a type; DML outside DML, "(", DDL or "as", except "with time", "with
      // timestamp" and "for update"; "for" unless after "open x" or in a pivot clause; every "(".
      if ((nextNode.isDDL() && ((prior == null || prior.type == Token.OPERATION) && !topDDL)) ||
             (nextNode.isAs() && (top.isCompilationUnit() || isType)) ||
             (nextNode.isCompilationUnit() && (!topDDL && (prior == null || !".".Equals(priorContent))) &&
              (!nextNode.isProcedure() || (!"type".Equals(topStartToken) || prior == null ||
              (!"member".Equals(priorContent) && !"static".Equals(priorContent))))) ||
             (nextNode.isDML() && !top.isDML() &&
             !"(".Equals(topStartToken) && !topDDL && !topAs &&
              (prior == null || !"with".Equals(token) || (!"time".Equals(priorContent) && (!"timestamp".Equals(priorContent)))) &&
              (prior == null || !"update".Equals(token) || !"for".Equals(priorContent))) ||
             ("declare".Equals(token) && !topDDL && !topAs) ||
             ("begin".Equals(token) && !topAs && !topDDL) ||
             ("if".Equals(token) && prior != null &&
                            !mareEnd && !topDDL) ||
             ("case".Equals(token) && prior != null &&
              !mareEnd && !topDDL) ||
             ("loop".Equals(token) && prior != null && !mareEnd && !topDDL) ||
             ("type".Equals(token) && (topDDL || prior == null)) ||

             ("for".Equals(token) && (prior2 == null || !"open".Equals(prior2Content)) && (!isPivot(top, src) && !topDDL && !topAs)) ||

             ("while".Equals(token) && !topDDL) ||
             "(".Equals(token))
      {
        stack.Add(nextNode);
      }
      else if ("update".Equals(token) && prior != null && "for".Equals(priorContent))
      {
        // Don't include the three tokens "for", "update" and "of"
        top.to = pos;
        // pos is the index of "update", so the node ends before it; the popped node is not added
        // to a parent.
        stack.RemoveAt(stack.Count - 1);
        if (stack.Count == 0)
        {
          return new LazyNode(0, "error", src);
        }
      }
      else if (("begin".Equals(token) && topAs != false) ||
               (nextNode.isCompilationUnit() && "create".Equals(topStartToken)))
      {
        // "begin" under an "as" section, or a compilation unit right under "create", ends the top
        // node just before this token, hands it to its parent and opens the new node as a sibling.
        top.to = pos;
        stack.RemoveAt(stack.Count - 1);
        if (stack.Count == 0)
        {
          return new LazyNode(0, "error", src);
        }
        stack[stack.Count - 1].addTopLevel(top);
        stack.Add(nextNode);
      }
      else if ((mareSemi && (top.isCompilationUnit() || isType)) ||
               (mareSemi && top.isDML()) ||
               (mareSemi && topDDL != false) ||
               ("/".Equals(token) && topDDL != false) ||
             (mareSemi && "if".Equals(topStartToken) && prior != null && "if".Equals(priorContent)) ||
             (mareSemi && "for".Equals(topStartToken) && prior != null && "loop".Equals(priorContent)) ||
             (mareSemi && "while".Equals(topStartToken) && prior != null && "loop".Equals(priorContent)) ||
             (mareSemi && "declare".Equals(topStartToken) && prior != null && mareEnd != false) ||
             (mareSemi && "declare".Equals(topStartToken) && prior2 != null && "end".Equals(prior2Content)) ||
             (mareEnde && "case".Equals(topStartToken)) ||
             (mareEnde && "begin".Equals(topStartToken)) ||
             (mareEnde && "loop".Equals(topStartToken)) ||
             (mareEnde && "type".Equals(topStartToken)) ||
             (mareEnde && topAs != false) ||
             (")".Equals(token) && "(".Equals(topStartToken)) ||
            (prior != null && "language".Equals(priorContent) && "java".Equals(token) && topAs != false))
      {
        // Closing tokens are included, so to is pos + 1. In "for i in 1..n loop ... end loop;" the
        // inner loop node closes at "end", the second "loop" opens nothing because it follows
        // "end", and ";" after "loop" closes the "for" node.
        top.to = pos + 1;
        // A "begin" block closed by "end" also takes the following ";": with "end" at pos 10 the
        // node ends at 12.
        if ("begin".Equals(topStartToken) && next != null && next.content.ToLower().Equals(";"))
        { // Bug 3369083
          top.to = pos + 2;
        }
        stack.RemoveAt(stack.Count - 1);
        if (stack.Count == 0)
        {
          return new LazyNode(0, "error", src);
        }
        stack[stack.Count - 1].addTopLevel(top);
      }
      else if (")".Equals(token) && top.isProcedure())
      {
        // A ")" inside a procedure node ends it before the parenthesis, then closes enclosing "(",
        // "as" and "type" nodes in that order while they match, so one token can close up to four
        // nodes.
        top.to = pos;
        stack.RemoveAt(stack.Count - 1);
        if (stack.Count == 0)
        {
          return new LazyNode(0, "error", src);
        }
        stack[stack.Count - 1].addTopLevel(top);
        LazyNode procNode = stack[stack.Count - 1];
        if (("(").Equals(procNode.startToken.ToLower()))
        {
          procNode.to = pos + 1;
          stack.RemoveAt(stack.Count - 1);
          if (stack.Count == 0)
          {
            return new LazyNode(0, "error", src);
          }
          stack[stack.Count - 1].addTopLevel(procNode);
          procNode = stack[stack.Count - 1];
          if (("as").Equals(procNode.startToken.ToLower()))
          {
            procNode.to = pos + 1;
            stack.RemoveAt(stack.Count - 1);
            if (stack.Count == 0)
            {
              return new LazyNode(0, "error", src);
            }
            stack[stack.Count - 1].addTopLevel(procNode);
            procNode = stack[stack.Count - 1];
            if (("type").Equals(procNode.startToken.ToLower()))
            {
              procNode.to = pos + 1;
              stack.RemoveAt(stack.Count - 1);
              if (stack.Count == 0)
              {
                return new LazyNode(0, "error", src);
              }
              stack[stack.Count - 1].addTopLevel(procNode);
            }
          }
        }
      }
      else if (",".Equals(token) && top.isProcedure())
      {
        top.to = pos;
        stack.RemoveAt(stack.Count - 1);
        if (stack.Count == 0)
        {
          return new LazyNode(0, "error", src);
        }
        stack[stack.Count - 1].addTopLevel(top);
      }
      return null;
    }

    /// <summary>
    /// Cache of the last parsed text and its commands, shared by all callers; repeating the same
    /// non-empty text returns the same ArrayList instance.
    /// </summary>
    static private System.Collections.ArrayList m_lastParsedQueryArrayList = null;
    static private string m_strLastParsedQuery = String.Empty;
    // This entry point
    internal static void ParseQueryString(string queryString, out System.Collections.ArrayList commands)
    {
      if (!String.IsNullOrEmpty(m_strLastParsedQuery) &&
         m_strLastParsedQuery.Equals(queryString, StringComparison.Ordinal))
      {
        commands = m_lastParsedQueryArrayList;
        return; 
      }
      m_strLastParsedQuery = queryString;
      m_lastParsedQueryArrayList = new System.Collections.ArrayList();

      List<LexerToken> opTokens = LexerToken.parse(queryString);
      LazyNode result_lazy = parse(opTokens);

      // A non-root result means either one node spanning every token or a root renamed after its
      // first token, so the whole span becomes one command; to is exclusive, hence to - 1.
      if (!result_lazy.startToken.ToLower().Equals("pseudo root"))
      {
        m_lastParsedQueryArrayList.Add(GetCommand(result_lazy.from, result_lazy.to - 1, queryString, opTokens));
      }
      else
      {
        if (result_lazy.topLevel == null)
        {
          commands = m_lastParsedQueryArrayList;
          return;
        }
        foreach (LazyNode oneNode in result_lazy.topLevel)
        {
          m_lastParsedQueryArrayList.Add(GetCommand(oneNode.from, oneNode.to - 1, queryString, opTokens));
        }
      }
      commands = m_lastParsedQueryArrayList;
    }

    /// <summary>
    /// indexStart and indexEnd are inclusive token indexes; the command runs from the first token's
    /// start to the last token's end, dropping a final ";" unless the command is a block. Example:
    /// "select 1 from dual;" ends after "dual", while "begin null; end;" keeps its ";".
    /// </summary>
    static private string GetCommand(int indexStart, int indexEnd, string queryString, List<LexerToken> tokens)
    {
      int nextIndex;
      int iBegin = tokens[indexStart].begin;
      string s = tokens[indexEnd].content.Trim();
      if (!s.Equals(";") || IsBlockStatement(indexStart, indexEnd, tokens))
        nextIndex = tokens[indexEnd].end;
      else
        nextIndex = tokens[indexEnd - 1].end;
      string command = queryString.Substring(iBegin, nextIndex - iBegin);
      return command;
    }

    static internal bool IsBlockStatement(int indexStart, int indexEnd, List<LexerToken> tokens)
    {
      bool blockStatement = false;
      // At most six tokens are checked, from indexStart up to indexStart + 5 or indexEnd if
      // smaller, and the first block keyword found decides.
      int maxIndex = indexEnd > (indexStart + 5) ? (indexStart + 5) : indexEnd;
      for (int i = indexStart; i <= maxIndex; i++)
      {
        string s = tokens[i].content.ToLower();
        if (s.Equals("package") ||
            s.Equals("declare") ||
            s.Equals("trigger") ||
            s.Equals("function") ||
            s.Equals("procedure") ||
            s.Equals("type") ||
            s.Equals("begin")
            )
        {
          // A keyword right after "drop" makes no block, so "drop package p;" loses its ";"; i ==
          // 0 avoids reading before the list.
          if (i == 0 || !tokens[i - 1].content.ToLower().Equals("drop"))
          {
            blockStatement = true;
          }
          break;
        }
      }
      return blockStatement;
    }

    public static LazyNode parse(List<LexerToken> src)
    {
      var stack = new List<LazyNode>();

      LazyNode root = new LazyNode(0, "pseudo root", src);
      root.to = src.Count;
      stack.Add(root);

      LexerToken priorPrior = null, prior = null, cur = null;
      int pos = -1;
      LazyNode result_lazyOneIter;

      // Tokens are handled one step late: cur goes to oneIter when the next token arrives, so
      // oneIter can see that token as next, and pos is cur's index.
      foreach (LexerToken tkn in src)
      {
        if (stack.Count == 0) // Empty, nothing pushed yet
          break;
        if (cur != null)
        {
          string token = cur.content.ToLower();
          if (token == null)
            break;
          result_lazyOneIter = oneIter(src, stack, prior, priorPrior, tkn, pos, token);
          if (result_lazyOneIter != null)
          {
            return result_lazyOneIter;
          }
        }
        priorPrior = prior;
        prior = cur;
        cur = tkn;
        pos++;
      }
      if (cur != null)
      {
        string token = cur.content.ToLower();
        if (token != null)
        {
          result_lazyOneIter = oneIter(src, stack, prior, priorPrior, null, pos, token);
          if (result_lazyOneIter != null)
          {
            return result_lazyOneIter;
          }
        }
      }

      Map<LazyNode, LazyNode> createMap = new Map<LazyNode, LazyNode>();
      LazyNode createNode = null;
      List<LazyNode> sList = root.shallowChildren();
      // A "create" node of at most three tokens, such as "create or replace" with to - from = 3,
      // is paired with the next compilation unit among root's children.
      foreach (LazyNode iNode in sList)
      {
        if ("create".Equals(iNode.startToken) && (iNode.to - iNode.from <= 3))
        {
          createNode = iNode;
        }
        else if (createNode != null && iNode.isCompilationUnit())
        {
          createMap.put(createNode, iNode);
          createNode = null;
        }
      }

      // match "create" with compilation unit
      foreach (LazyNode pNode in createMap.keySet())
      {
        // The unit becomes a child of its create node, which is stretched to the unit's end, and
        // the unit leaves root's list so the statement counts once.
        LazyNode toTopLevelNode = createMap.get(pNode);
        pNode.addTopLevel(toTopLevelNode);
        pNode.to = toTopLevelNode.to; // Bug 3460926
        root.topLevel.Remove(toTopLevelNode);
      }
      // Bug 3460926
      if (0 == sList.Count && root.from < src.Count)
      {
        // With no blocks found, root takes the first token as its start token, so ParseQueryString
        // returns the whole text as one command.
        root.startToken = src[root.from].content.ToLower();
      }
      if (sList.Count == 1)
      {
        foreach (LazyNode one in sList)
        {
          if (one.from == root.from && one.to == root.to)
            root = one;
        }
      }
      return root;
    }

    static private bool isPivot(LazyNode top, List<LexerToken> src)
    {
      // True when the top node is a "(" right after "pivot", so a "for" inside a pivot clause
      // opens no node.
      if ("(".Equals(top.startToken) && top.from > 0)
      {
        // previous token
        return ("pivot".Equals(src[top.from - 1].content.ToLower().ToLower()));
      }
      return false;
    }
  }
}
