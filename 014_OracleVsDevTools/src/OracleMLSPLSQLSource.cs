/*
 * Parses PL/SQL text into brace spans, outline regions and navigation-bar entries, and turns those
 * entries into method and parameter metadata. ParseSourceCodeWindow and ParseSourceQueryWindow
 * reparse only when the buffer changed since the last parse. Each one clears the cached lists and
 * walks the tree through ExtractData, ExtractDataForSql and Extract. Extract pushes procedure,
 * function, package, type and trigger headers onto a stack and pops them when their IS, AS,
 * BEFORE, AFTER or OF body node turns up. AddToNavigContents keeps a package or type as the single
 * package entry and lists every other block. GetPackageMetaData builds method metadata from that
 * list lazily, and only ParseSourceCodeWindow invalidates that cache.
 */
using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.TextManager.Interop;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;

namespace Oracle.VsDevTools
{
    public class OracleMLSPLSQLSource : OracleMLSSource
    {
        /// <summary>
        /// Root of the tree from the last code-window parse. The query-window parse keeps its tree
        /// in a local variable and leaves this field unchanged.
        /// </summary>
        LazyNode m_rootNode;
        /// <summary>
        /// Each entry is the span array GetTextSpanForMatch returns for a '(' or BEGIN node and its
        /// closing token. Braces exposes this list to callers.
        /// </summary>
        IList<TextSpan[]> m_lstBraces;
        /// <summary>
        /// Entry for the last package or type header recorded. A later one replaces it, and it is
        /// null when the parse found none.
        /// </summary>
        NavigBarContent m_navigPackage;
        /// <summary>
        /// Navigation entries for blocks other than packages and types. FetchPackageMethodInfo
        /// reads each entry's nFrom and nTo token range to build method metadata.
        /// </summary>
        List<NavigBarContent> m_lstNavigBarContents;
        /// <summary>
        /// Set only after a code-window parse finishes extracting, and cleared when
        /// GetNavigationBarContent hands the lists out.
        /// </summary>
        protected bool m_bNeedToUpdateNavigBar;
        IList<TextSpan> m_lstErrors;

        /// <summary>
        /// Method metadata cache. Null means GetPackageMetaData must rebuild it on its next call.
        /// </summary>
        System.Collections.ArrayList m_arrMethods;

        public OracleMLSPLSQLSource(OracleMLSLanguageService lservice, IVsTextLines textLines, Colorizer colorizer)
            : base(lservice, textLines, colorizer)
        {
            m_lstBraces = new List<TextSpan[]>();
            m_lstNavigBarContents = new List<NavigBarContent>();
            m_lstErrors = new List<TextSpan>();
            m_bNeedToUpdateNavigBar = false;
        }

        public override void OnIdle(bool periodic)
        {
            // Call the Base Method
            base.OnIdle(periodic);
        }

        public IList<TextSpan[]> Braces
        {
            get { return m_lstBraces; }
        }

        public IList<TextSpan> Errors
        {
            get { return m_lstErrors; }
        }

        public bool NeedToUpdateNavigBarContent
        {
            get { return m_bNeedToUpdateNavigBar; }
        }

        /// <summary>
        /// Returns true only when the buffer changed and was reparsed. Otherwise every list keeps
        /// its previous contents.
        /// </summary>
        public bool ParseSourceCodeWindow()
        {
            bool bSourceParsed = false;

            if (this.HasSourceChangedAfterParse() == true)
            {
                m_arrMethods = null; // invalidate the cache

                TokenizeSource();

                m_rootNode = StackParser.parse(m_lstTokens);
                // The flag is held false while the lists are cleared and refilled, and becomes
                // true only once extraction completes.
                m_bNeedToUpdateNavigBar = false;
                m_lstBraces.Clear();
                m_lstOutlines.Clear();
                m_navigPackage = null;
                m_lstNavigBarContents.Clear();
                m_lstErrors.Clear();
                this.ExtractData(m_rootNode);
                m_bNeedToUpdateNavigBar = true;
                this.SetSourceParsed();
                bSourceParsed = true;
            }

            return bSourceParsed;
        }

        /// <summary>
        /// A pseudo root wraps several top-level statements, so each child is extracted on its own
        /// with a fresh stack. Any other root is a single statement.
        /// </summary>
        private void ExtractData(LazyNode root)
        {
            if (root.startToken.ToLower().Equals("pseudo root"))
            {
                if (root.topLevel  != null)
                {
                    foreach (LazyNode node in root.topLevel)
                    {
                        this.ExtractDataForSql(node);
                    }
                }
            }
            else
            {
                this.ExtractDataForSql(root);
            }
        }

        /// <summary>
        /// Runs Extract over one statement, then handles headers left on the stack because their
        /// body keyword never appeared. Each leftover header gets an outline over its inner tokens
        /// and a navigation entry covering the whole block. If the statement produced no outline at
        /// all, it gets one over its inner tokens when it spans more than two tokens.
        /// </summary>
        private void ExtractDataForSql(LazyNode node)
        {
            Stack<LazyNode> stkBlocks = new Stack<LazyNode>();
            int nCount = m_lstOutlines.Count;
            this.Extract(node, stkBlocks);
            if (stkBlocks.Count > 0)
            {
                LazyNode[] nodes = new LazyNode[stkBlocks.Count];
                while (stkBlocks.Count > 0)
                {
                    LazyNode nd = stkBlocks.Pop();
                    // With from=10 and to=20 the outline runs from token 11 to token 18. A
                    // two-token node (from=10, to=12) falls back to 11..11, and a one-token node
                    // to 10..10.
                    int nStart = nd.from + 1 < nd.to ? nd.from + 1 : nd.from;
                    int nEnd = nd.to - 2 > nStart ? nd.to - 2 : nd.to - 1;
                    m_lstOutlines.Add(GetTextSpanForMatch(m_lstTokens, nStart, nEnd));
                    // After the Pop, Count equals this node's former position from the bottom of
                    // the stack, so the nodes array ends up in push order.
                    nodes[stkBlocks.Count] = nd;
                }

                foreach(LazyNode nd in nodes)
                {
                    this.AddToNavigContents(nd, null);
                }
            }

            if (m_lstOutlines.Count == nCount)
            {
                if (node.to - node.from > 2)  // with child node(s) or for SELECT statement
                {
                    m_lstOutlines.Add(GetTextSpanForMatch(m_lstTokens, node.from + 1, node.to - 2));
                }
            }
        }

        /// <summary>
        /// Walks the tree depth first, carrying one stack per statement. Brace spans are recorded
        /// for '(' and BEGIN nodes, and stacked headers are matched with the body node that follows
        /// them. node.to is one past the node's last token.
        /// </summary>
        void Extract(LazyNode node, Stack<LazyNode> stkBlocks)
        {
            String strStart = m_lstTokens[node.from].content;
            String sStart = strStart.ToLower();
            string strEnd = string.Empty;

            if (sStart.Equals("("))
            {
                m_lstBraces.Add(GetTextSpanForMatch(m_lstTokens, node.from, node.to - 1));
            }
            else if (sStart.Equals("begin"))
            {
                // END may sit up to three tokens before the node end, followed by trailing tokens
                // such as a label and a semicolon. Every END found in that window adds a span.
                for (int nIdx = 1; nIdx < 4; nIdx++)
                {
                    if (node.to - nIdx > node.from)
                    {
                        strEnd = m_lstTokens[node.to - nIdx].content.ToLower();
                        if (strEnd.Equals("end"))
                        {
                            m_lstBraces.Add(GetTextSpanForMatch(m_lstTokens, node.from, node.to - nIdx));
                        }
                    }
                }
            }
            else if (sStart.Equals("as") && m_lstTokens[node.to - 1].content.Equals(")")
                && stkBlocks.Count > 0)
            {
                // An AS node ending in ')' is treated as an object-type body. It pops the top only
                // when that header is a TYPE and outlines from AS to the type's last token, but it
                // adds a navigation entry for the top block in either case.
                LazyNode nd = stkBlocks.Peek();
                if (nd.startToken.ToLower().Equals("type"))
                {
                    stkBlocks.Pop();
                    m_lstOutlines.Add(GetTextSpanForMatch(m_lstTokens, node.from, nd.to - 1));
                }
                this.AddToNavigContents(nd, node);
            }
            else if (sStart.Equals("is") || sStart.Equals("as") || sStart.Equals("before")
                || sStart.Equals("after") || sStart.Equals("of"))
            {
                if (stkBlocks.Count > 0)
                {
                    // The top header is popped when END appears in its last three tokens. The
                    // outline then runs from this keyword to that END.
                    LazyNode nd = stkBlocks.Peek();
                    for (int nIdx= 1; nIdx < 4; nIdx++)
                    {
                        if (nd.to - nIdx > nd.from)
                        {
                            strEnd = m_lstTokens[nd.to - nIdx].content.ToLower();
                            if (strEnd.Equals("end"))
                            {
                                stkBlocks.Pop();
                                m_lstOutlines.Add(GetTextSpanForMatch(m_lstTokens, node.from, nd.to - nIdx));
                            }
                        }
                    }
                    // Passing the body node limits the navigation text to the tokens before it,
                    // which is the signature, while the span still reaches the body's end.
                    this.AddToNavigContents(nd, node);
                }
            }
            else if (sStart.Equals("procedure") || sStart.Equals("function")
            || sStart.Equals("package") || sStart.Equals("type") || sStart.Equals("trigger"))
            {
                // Headers wait on the stack until a later sibling or descendant body keyword node
                // resolves them.
                stkBlocks.Push(node);
            }

            if (node.topLevel != null)
            {
                foreach (LazyNode nd in node.topLevel)
                {
                    this.Extract(nd, stkBlocks);
                }
            }
        }

        /// <summary>
        /// When a body node is given, the text stops before that node and the span ends with the
        /// body. Otherwise the whole block is used. Empty text adds no entry. A package or type
        /// overwrites the single package entry instead of being added to the list.
        /// </summary>
        private void AddToNavigContents(LazyNode blkNode, LazyNode node)
        {
            string strNavigText = string.Empty;
            NavigBarContent nav = null;
            String blockType = m_lstTokens[blkNode.from].content.ToLower();
            bool isPackage = (blockType.Equals("package") || blockType.Equals("type"));
            if (node != null)
            {
                strNavigText = this.GetNavigText(blkNode.from, node.from - 1);
                if (strNavigText.Length > 0)
                {
                    nav = new NavigBarContent(strNavigText,
                        GetTextSpanForSpan(m_lstTokens, blkNode.from, node.to - 1),
                        blkNode.from, node.to - 1);
                }
            }
            else
            {
                strNavigText = this.GetNavigText(blkNode.from, blkNode.to - 1);
                if (strNavigText.Length > 0)
                {
                    nav = new NavigBarContent(strNavigText,
                        GetTextSpanForSpan(m_lstTokens, blkNode.from, blkNode.to - 1),
                        blkNode.from, blkNode.to - 1);
                }
            }

            if (nav != null)
            {
                if (isPackage)
                {
                    m_navigPackage = nav;
                }
                else
                {
                    m_lstNavigBarContents.Add(nav);
                }
            }
        }

        /// <summary>
        /// Joins tokens into a one-line signature and stops at the first IS, AS or INSTEAD. The
        /// tokens '(', ',' and ')', and the token right after '(', are glued on without a space;
        /// every other token gets a leading space. For example, 'procedure p ( a number , b )'
        /// becomes 'procedure p(a number, b)'.
        /// </summary>
        public string GetNavigText(int nFrom, int nTo)
        {
            string strRetVal = String.Empty;
            string strTmp = String.Empty;
            string strTmpLower = String.Empty;
            bool bSplitter = true;
            bool bNormal = true;

            for (int i = nFrom; i <= nTo; i++)
            {
                strTmp = m_lstTokens[i].content;
                strTmpLower = strTmp.ToLower();
                if (strTmpLower.Equals("is") || strTmpLower.Equals("as") || strTmpLower.Equals("instead"))
                {
                    break;
                }

                if (bSplitter == false)
                {
                    bSplitter = true;
                    bNormal = false;
                }
                else if (strTmp.Equals("("))
                {
                    bSplitter = false;
                    bNormal = false;
                }
                else if (strTmp.Equals(",") || strTmp.Equals(")"))
                {
                    bSplitter = true;
                    bNormal = false;
                }
                else
                {
                    bNormal = true;
                }

                if (bNormal == true)
                {
                    strRetVal = strRetVal.Length == 0 ? strTmp : String.Format("{0} {1}", strRetVal, strTmp);
                }
                else
                {
                    strRetVal += strTmp;
                }
            }

            return strRetVal;
        }

        /// <summary>
        /// Builds the metadata once and caches it. An exception during the build is swallowed, and
        /// the list assigned so far, possibly partial, is returned.
        /// </summary>
        internal System.Collections.ArrayList GetPackageMetaData()
        {
            if (m_arrMethods == null)
            {
                try
                {
                    this.FetchPackageMethodInfo();
                }
                catch
                { }
            }

            return m_arrMethods;
        }

        /// <summary>
        /// fetch the package methods info
        /// </summary>
        public void FetchPackageMethodInfo()
        {
            // Each navigation entry yields one method. Its first token is the type keyword and its
            // second is the name. Tokens up to ')', RETURN, IS or AS are read as parameters. In a
            // parameter, the first token is the name, IN and OUT set the direction, DEFAULT skips
            // ahead to the next comma, and other tokens join into the type. For '(x IN OUT number,
            // y varchar2 DEFAULT 1)' this gives x IN OUT number and y varchar2.
            m_arrMethods = new System.Collections.ArrayList();
            OracleMethodMetaData methodMD = null;
            OracleParameterMetaData paramMD = null;
            string direction = string.Empty;
            string strItem1 = string.Empty;
            bool bReachedDefault = false;

            foreach (NavigBarContent content in m_lstNavigBarContents)
            {
                // content contain what we need
                int nFrom = content.nFrom, nTo = content.nTo;

                // An entry that covers a single token has no name token, so it is skipped.
                if (nFrom < nTo)
                {
                    methodMD = null;
                    paramMD = null;
                    direction = string.Empty;
                    strItem1 = string.Empty;
                    bReachedDefault = false;

                    methodMD = new OracleMethodMetaData();
                    methodMD.Type = m_lstTokens[nFrom].content;
                    methodMD.LineNum = (int)(m_lstTokens[nFrom].line);

                    methodMD.Name = m_lstTokens[nFrom + 1].content;
                    m_arrMethods.Add(methodMD);

                    List<OracleParameterMetaData> lstMethodParams = new List<OracleParameterMetaData>();
                    for (int i = nFrom + 2; i <= nTo; i++)
                    {
                        // Lowercased only for the keyword tests; stored names and types keep their
                        // original case.
                        strItem1 = m_lstTokens[i].content.ToLower();

                        // if we are the beginning of the parameter list
                        if (strItem1.Equals("("))
                        {
                            // skip
                        }
                        // if we reached the end-of-parameter list
                        else if (strItem1.Equals(")") || strItem1.Equals("return") || strItem1.Equals("is") || strItem1.Equals("as"))
                        {
                            break;
                        }
                        // a comma ends the current parameter, so we should reset the param
                        // variables so we are not leaking over to the next parameter.
                        else if (strItem1.Equals(","))
                        {
                            bReachedDefault = false;
                            paramMD = null;
                            direction = string.Empty;
                        }
                        // if we are not reading any parameters yet
                        else if (paramMD == null)
                        {
                            // if this is not a default parameter
                            if (!bReachedDefault)
                            {
                                paramMD = new OracleParameterMetaData();
                                lstMethodParams.Add(paramMD);
                                paramMD.Name = m_lstTokens[i].content;
                            }
                        }
                        // IN parameter direction
                        else if (strItem1.Equals("in"))
                        {
                            paramMD.Direction = "IN";
                            direction = "IN";
                        }
                        // OUT parameter direction
                        else if (strItem1.Equals("out"))
                        {
                            // IN OUT parameter direction
                            if (!string.IsNullOrEmpty(direction))
                            {
                                paramMD.Direction = "IN OUT";
                                direction = string.Empty;
                            }
                            else
                            {
                                paramMD.Direction = "OUT";
                            }
                        }
                        // default parameter value clause starts here
                        else if (strItem1.Equals("default"))
                        {
                            // With paramMD null and the flag set, the paramMD == null branch
                            // ignores the default-value tokens until a comma resets both.
                            paramMD = null;
                            bReachedDefault = true;
                        }
                        else if (string.IsNullOrEmpty(paramMD.Type))
                        {
                            paramMD.Type = m_lstTokens[i].content;
                        }
                        else
                        {
                            paramMD.Type = String.Format("{0} {1}",
                                paramMD.Type,
                                m_lstTokens[i].content);
                        }
                    }

                    methodMD.Parameters = lstMethodParams.ToArray();
                }
            }
        }

        /// <summary>
        /// Extracts the same way as the code-window parse, but the tree stays local. The method
        /// cache and the navigation-update flag are left as they were.
        /// </summary>
        public bool ParseSourceQueryWindow()
        {
            bool bSourceParsed = false;

            if (this.HasSourceChangedAfterParse() == true)
            {
                TokenizeSource();

                m_lstBraces.Clear();
                m_lstOutlines.Clear();
                m_navigPackage = null;
                m_lstNavigBarContents.Clear();
                m_lstErrors.Clear();
                LazyNode rootNode = StackParser.parse(m_lstTokens);

                this.ExtractData(rootNode);

                SetSourceParsed();
                bSourceParsed = true;
            }

            return bSourceParsed;
        }

        /// <summary>
        /// Returns the field's own list rather than a copy, so the next parse clears and refills
        /// what the caller holds. Clearing the flag reports the content as delivered.
        /// </summary>
        public void GetNavigationBarContent(out NavigBarContent navigPackage, out List<NavigBarContent> navigContents)
        {
            navigPackage = m_navigPackage;
            navigContents = m_lstNavigBarContents;
            m_bNeedToUpdateNavigBar = false;
        }

        public void RetrieveErrors(Matrix mtrx, List<LexerToken> tokens, int size)
        {
        }
    }
}
