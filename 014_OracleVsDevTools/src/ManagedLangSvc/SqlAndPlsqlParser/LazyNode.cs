/*
 * Represents a run of lexer tokens that starts at a given position with a given leading word, and
 * keeps the runs nested directly inside it as an unordered set. It classifies itself by that
 * leading word: for example PACKAGE, TRIGGER, FUNCTION or PROCEDURE count as a compilation unit,
 * SELECT or MERGE as DML, and CREATE or GRANT as DDL. Every test uppercases the word with the
 * invariant culture, so case in the source does not matter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    public class LazyNode
    {
        public int from;
        public int to;
        public string startToken;
        List<LexerToken> src;
        public HashSet<LazyNode> topLevel;

        public LazyNode(int begin, string start, List<LexerToken> src)
        {
            from = begin;
            // The end position stays -1 until a caller assigns it.
            to = -1;
            startToken = start;
            this.src = src;
        }

        /// <summary>
        /// The set is created on first use, and adding the same child twice keeps a single entry.
        /// </summary>
        public void addTopLevel(LazyNode child)
        {
            if (topLevel == null)
            {
                topLevel = new HashSet<LazyNode>();
            }
            topLevel.Add(child);
        }

        /// <summary>
        /// Returns a fresh list, empty when no child was added; its order follows HashSet
        /// enumeration, which need not match insertion order.
        /// </summary>
        public List<LazyNode> shallowChildren()
        {
            List<LazyNode> children = new List<LazyNode>();
            if (topLevel != null)
            {
                foreach (LazyNode shallowChild in topLevel)
                    children.Add(shallowChild);
            }
            return children;
        }

        public bool isAs()
        {
            string start = startToken.ToUpper(CultureInfo.InvariantCulture);
            return start.Equals("IS") || start.Equals("AS") || start.Equals("BEFORE") || start.Equals("AFTER") || "OF".Equals(start);
        }

        public bool isCompilationUnit()
        {
            string start = startToken.ToUpper(CultureInfo.InvariantCulture);
            return start == "PACKAGE" || start == "TRIGGER" || isProcedure();
        }

        public bool isProcedure()
        {
            string start = startToken.ToUpper(CultureInfo.InvariantCulture);
            return start == "FUNCTION" || start == "PROCEDURE";
        }

        public bool isDML()
        {
            string start = startToken.ToUpper(CultureInfo.InvariantCulture);
            return start == "INSERT" || start == "UPDATE" || start == "DELETE" || start == "SELECT"
                || start == "WITH" || start == "CURSOR" || start == "MERGE" || start == "FETCH";
        }

        public bool isDDL()
        {
            string start = startToken.ToUpper(CultureInfo.InvariantCulture);
            return start == "ALTER" || start == "CREATE" || start == "DROP" || start == "GRANT" ||
                start == "COMMENT";
        }
    }
}
