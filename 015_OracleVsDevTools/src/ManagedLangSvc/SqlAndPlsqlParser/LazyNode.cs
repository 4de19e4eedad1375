/*
 * Stores a start position, an end that the constructor sets to -1, the text of the starting token
 * and the token list. The classification predicates lowercase that text with the invariant culture
 * and compare it with keyword constants kept here and in StackParser, so matching is
 * case-insensitive. Children are kept in a set that is created on first add, so duplicates
 * collapse and their order is not kept.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser {
  public class LazyNode {
    
    /// <summary>
    /// Stored in lowercase because every predicate lowercases startToken before comparing.
    /// </summary>
    static internal string m_strIs = "is";
    static internal string m_strAfter = "after";
    static internal string m_strBefore = "before";
    static internal string m_strOf = "of";
    static internal string m_strInsert = "insert";
    static internal string m_strUpdate = "update";
    static internal string m_strDelete = "delete";
    static internal string m_strSelect = "select";
    static internal string m_strWith = "with";
    static internal string m_strCursor = "cursor";
    static internal string m_strMerge = "merge";
    static internal string m_strFetch = "fetch";
    static internal string m_strAlter = "alter";
    static internal string m_strGrant = "grant";
    static internal string m_strComment = "comment";
    static internal string m_strDesc1 = "desc";
    static internal string m_strDesc2 = "describe";

    public LazyNode(int begin, string start, List<LexerToken> src) {
      from = begin;
      to = -1;
      startToken = start;
      this.src = src;
    }
    
    public int from;
    public int to;
    public string startToken;
    
    private List<LexerToken> src;
    
    /// <summary>
    /// Null until addTopLevel first runs; a node added twice is kept once.
    /// </summary>
    public HashSet<LazyNode> topLevel;
    
    public void addTopLevel(LazyNode child) {
      if (topLevel == null)
        topLevel = new HashSet<LazyNode>();
      topLevel.Add(child);
    }
    
    /**
     * This method return top-level elements.
     */
    public List<LazyNode> shallowChildren() {
      // Always returns a new list, empty when there are no children, in the set's enumeration
      // order.
      List<LazyNode> ret = new List<LazyNode>();
      if (topLevel != null)
        foreach(LazyNode node in topLevel)
          ret.Add(node);
      return ret;
    }

		/// <summary>
		/// Like every predicate below, throws NullReferenceException if startToken is null.
		/// </summary>
		public bool isAs() {
			String s = startToken.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			return  s.Equals(LazyNode.m_strIs) || s.Equals(StackParser.m_strAs) || s.Equals(LazyNode.m_strBefore) 
			  || s.Equals(LazyNode.m_strAfter) || LazyNode.m_strOf.Equals(s);
		}
		
		/// <summary>
		/// Function and procedure heads count too, through isProcedure.
		/// </summary>
		public bool isCompilationUnit() {
			string s = startToken.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			return  s.Equals(StackParser.m_strPackage) || s.Equals(StackParser.m_strTrigger) || isProcedure();
		}

		public bool isProcedure() {
			string s = startToken.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			return  s.Equals(StackParser.m_strFunction) || s.Equals(StackParser.m_strProcedure);
		}

		/// <summary>
		/// Starts with 'with', 'cursor' and 'fetch' count as DML alongside insert, update, delete,
		/// select and merge.
		/// </summary>
		public bool isDML() {
		  string s = startToken.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			return  s.Equals(m_strInsert) || s.Equals(m_strUpdate) || s.Equals(m_strDelete) 
			  || s.Equals(m_strSelect) || s.Equals(m_strWith) || s.Equals(m_strCursor) || s.Equals(m_strMerge)
			  || s.Equals(m_strFetch);
		}
		
		public bool isDDL() {
		  string s = startToken.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			return  s.Equals(m_strAlter) || s.Equals(StackParser.m_strCreate) || s.Equals(StackParser.m_strDrop)
			  || s.Equals(m_strGrant) || s.Equals(m_strComment);
		}
		
		public bool isDESC() {
			string s = startToken.ToLower(System.Globalization.CultureInfo.InvariantCulture);
			return  s.Equals(LazyNode.m_strDesc1)||s.Equals(LazyNode.m_strDesc2);
		}  
  }
}
