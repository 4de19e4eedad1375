using System;
using System.Collections;
using System.Collections.Generic;

using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Package;

using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;

namespace Oracle.VsDevTools
{
   /// <summary>
   /// PL/SQL source that derives outlines, brace pairs, navigation-bar entries and package method
   /// signatures from a StackParser tree.
   /// </summary>
   public class OracleMLSPLSQLSource : OracleMLSSource
   {
        private LazyNode m_rootNode;
        private IList<TextSpan[]> m_lstBraces;       // will contain tokens for opened and closed braces
        private NavigBarContent m_navigPackage;
        private List<NavigBarContent> m_lstNavigBarContents;
        protected Boolean m_bNeedToUpdateNavigBar;
        private IList<TextSpan> m_lstErrors;
        private ArrayList m_arrMethods;

        public OracleMLSPLSQLSource(OracleMLSLanguageService lservice, IVsTextLines textLines, Colorizer colorizer)
        : base(lservice, textLines, colorizer)
        {
            m_lstBraces = new List<TextSpan[]>();
            m_lstNavigBarContents = new List<NavigBarContent>();
            m_lstErrors = new List<TextSpan>();
            m_bNeedToUpdateNavigBar = false;
        }

       /// <summary> 
       /// Called when the environment goes idle
       /// </summary>
        public override void OnIdle(bool periodic)
        {
            base.OnIdle(periodic);
        } // OnIdle

        public IList<TextSpan[]> Braces
        {
            get
            {
                return m_lstBraces;
            }
        }

        public IList<TextSpan> Errors
        {
            get
            {
                return m_lstErrors;
            }
        }

        public Boolean NeedToUpdateNavigBarContent
        {
            get
            {
                return m_bNeedToUpdateNavigBar;
            }
        } // NeedToUpdateNavigBarContent

        /// <summary>
        ///  Called by _OracleMLSViewFilter.OnCompleteWord, _OracleMLSViewFilter.IsCommitChar
        /// </summary>
        /// 
        public Boolean ParseSourceCodeWindow()
        {
            // Every derived list is cleared before ExtractData, so a reparse never mixes old and
            // new entries. m_arrMethods is reset so metadata is rebuilt lazily from the new
            // navigation entries.
            Boolean bRetVal = false;

            if (HasSourceChangedAfterParse())
            {
                m_arrMethods = null;
                TokenizeSource(false);
                m_rootNode = StackParser.parse(m_lstTokens);

                m_bNeedToUpdateNavigBar = false;
                m_lstBraces.Clear();
                m_lstOutlines.Clear();
                m_navigPackage = null;
                m_lstNavigBarContents.Clear();
                m_lstErrors.Clear();

                ExtractData(m_rootNode);

                // This flag is set after extraction. GetNavigationBarContent clears it once the
                // bar has read the data.
                m_bNeedToUpdateNavigBar = true;
                SetSourceParsed();
                bRetVal = true;
            }

            return bRetVal;
        } // ParseSourceCodeWindow 

        // This is mostly outlining.There is a lot of overlap with the outlining in
        // Extract.  This processing is done for each of the top-level blocks that are in
        // the source file.  Note that this gathering is only to be used to add
        // outlining to a source file.
        private void ExtractData(LazyNode root)
        {
            // Check to see if this is a pseudo root.  If it is, we need to look
            // through all children for sql treat each as an individual sql.
            if (!root.startToken.ToLower().Equals(StackParser.m_strPseudoRoot))
            {
                ExtractDataForSql(root);
            }
            else
            {
                if (root.topLevel != null)
                {
                    foreach (LazyNode node in root.topLevel)
                    {
                        ExtractDataForSql(node);
                    }
                }
            }
        } // ExtractData 

        /// <summary>
        /// This function extracts parse tree data for one sql statement
        /// </summary>
        /// <param name="node">root node</param>
        private void ExtractDataForSql(LazyNode node)
        {
            // Holds the create, procedure, function, package, type and trigger nodes that Extract
            // has not yet closed with IS, AS, BEFORE, AFTER or OF. Nodes left on it after Extract
            // are outlined here.
            Stack<LazyNode> stkBlocks = new Stack<LazyNode>();          // create a stack to hold block tokens (i.e. create or begin)
            LazyNode[] arrBlocks;
            int nOutlineTmp = m_lstOutlines.Count;

            Extract(node, stkBlocks);

            // add outlines and braces
            if (stkBlocks.Count > 0)
            {
                arrBlocks = new LazyNode[stkBlocks.Count];

                while(stkBlocks.Count > 0)
                {
                    LazyNode match = (LazyNode)stkBlocks.Pop();
                    // Trims the first and last tokens of the block when there is room. For a node
                    // covering [10, 20), the outline runs from token 11 to token 18. Short nodes
                    // fall back to the raw bounds.
                    int nBegin = (match.from + 1) < match.to ? match.from + 1 : match.from;
                    int nEnd = (match.to - 2) > nBegin ? match.to - 2 : match.to - 1;
                    m_lstOutlines.Add(GetTextSpanForMatch(m_lstTokens, nBegin, nEnd));
                    // Pop yields the last-pushed node first, and Count after the pop is its
                    // original position, so arrBlocks ends up in push order.
                    arrBlocks[stkBlocks.Count] = match;
                }

                // Now add interesting blocks to the navigation content list.
                foreach (LazyNode match in arrBlocks)
                {
                    AddToNavigContents(match, null);
                }
            } 

            // If nothing else was added to outlines but the source matched the
            // qwin window then add the sql to the outlines list.
            if (m_lstOutlines.Count == nOutlineTmp && (node.to - node.from) > 2)
            {
                m_lstOutlines.Add(GetTextSpanForMatch(m_lstTokens, node.from + 1, node.to - 2));
            }
        } // ExtractDataForSql 

        /// <summary>
        /// This function is used to extract the list of outlines and Braces data from the source. 
        /// </summary>
        /// <param name="node"></param>
        private void Extract(LazyNode node, Stack<LazyNode> stkBlocks)
        {
            // Only the node's first token decides how it is treated. Child nodes are visited
            // afterwards in topLevel order, which is document order for the block stack.
            string strTmp = m_lstTokens[node.from].content;
            string strNodeToken = strTmp.ToLower();
            String strNext = String.Empty;

            // Extract braces
            // curley braces first
            if (strNodeToken.Equals(StackParser.m_strOpenBrace))
            {
                m_lstBraces.Add(GetTextSpanForMatch(m_lstTokens, node.from, node.to - 1));
            }
            // begin/end blocks
            else if (strNodeToken.Equals(StackParser.m_strBegin))       // note... begin token is only in blocks
            {
                // END is looked for only among the last three tokens of the block, which covers
                // endings such as END; or END name;.
                for (int nCnt = 1; nCnt < 4 && node.to - nCnt > node.from; nCnt++)
                {
                    strNext = m_lstTokens[node.to - nCnt].content.ToLower();
                    if (strNext.Equals(StackParser.m_strEnd))
                    {
                        m_lstBraces.Add(GetTextSpanForMatch(m_lstTokens, node.from, node.to - nCnt));
                    }
                }
            }
            // <type_name> AS {}
            else if (strNodeToken.Equals(StackParser.m_strAs) && m_lstTokens[node.to - 1].content.Equals(StackParser.m_strCloseBrace))
            {
                if (stkBlocks.Count > 0)
                {
                    // Only a TYPE block is popped here. Any other block stays on the stack but
                    // still gets a navigation entry.
                    LazyNode blkNode = stkBlocks.Peek();
                    if (blkNode.startToken.ToLower().Equals(StackParser.m_strType))
                    {
                        blkNode = stkBlocks.Pop();
                        m_lstOutlines.Add(GetTextSpanForMatch(m_lstTokens, node.from, blkNode.to - 1));
                    }
                    // Now add significant tokens to the navigation towards the content
                    // list member of this class.
                    AddToNavigContents(blkNode, node);
                }
            }
            else if (strNodeToken.Equals(LazyNode.m_strIs) || strNodeToken.Equals(StackParser.m_strAs)
                  || strNodeToken.Equals(LazyNode.m_strBefore) || strNodeToken.Equals(LazyNode.m_strAfter) 
                  || strNodeToken.Equals(LazyNode.m_strOf))
            {
                if (stkBlocks.Count > 0)
                {
                    LazyNode blkNode = stkBlocks.Peek();
                    // The block is popped only when END appears near its tail. Blocks without one
                    // stay on the stack and are outlined later in ExtractDataForSql.
                    for (int nCnt = 1; nCnt < 4 && blkNode.to - nCnt > blkNode.from; nCnt++)
                    {
                        strNext = m_lstTokens[blkNode.to - nCnt].content.ToLower();
                        if (strNext.Equals(StackParser.m_strEnd))
                        {
                            stkBlocks.Pop();
                            m_lstOutlines.Add(GetTextSpanForMatch(m_lstTokens, node.from, blkNode.to - nCnt));
                        }
                    }

                    // Now add significant tokens to the navigation towards the content
                    // list member of this class.
                    AddToNavigContents(blkNode, node);
                }
            }
            else if (strNodeToken.Equals(StackParser.m_strProcedure)
                  || strNodeToken.Equals(StackParser.m_strFunction) 
                  || strNodeToken.Equals(StackParser.m_strPackage) 
                  || strNodeToken.Equals(StackParser.m_strType)
                  || strNodeToken.Equals(StackParser.m_strTrigger))
            {
                stkBlocks.Push(node);
            }

            if (node.topLevel != null)
            {
                foreach (LazyNode child in node.topLevel)
                {
                    Extract(child, stkBlocks);
                }
            }
        } // extract

        /// <summary>
        /// This function adds nodes to the member list containing navigation bar contents.  It makes sure not to add anything more than once.
        /// </summary>
        /// <param name="blkNode"></param>
        /// <param name="node"></param>
        private void AddToNavigContents(LazyNode blkNode, LazyNode node)
        {
            // Entries are not deduplicated. A package or type entry overwrites m_navigPackage, so
            // only the last one is kept. Procedure and function entries are appended.
            string strTmp = string.Empty;
            NavigBarContent navig = null;

            string strFirstToken = m_lstTokens[blkNode.from].content.ToLower();
            bool bIsPackage = strFirstToken.Equals(StackParser.m_strPackage) || strFirstToken.Equals(StackParser.m_strType);
            
            if (node != null)
            {
                // When a body node is given, the label stops before it and the span extends
                // through the body.
                strTmp = GetNavigText(blkNode.from, node.from - 1);
                if (strTmp.Length > 0)
                {
                    navig = new NavigBarContent(strTmp, 
                                                GetTextSpanForSpan(m_lstTokens, blkNode.from, node.to - 1), 
                                                blkNode.from, 
                                                node.to - 1);
                }
            }
            else
            {
                strTmp = GetNavigText(blkNode.from, blkNode.to - 1);
                if (strTmp.Length > 0)
                {
                    navig = new NavigBarContent(strTmp, 
                                                GetTextSpanForSpan(m_lstTokens, blkNode.from, blkNode.to - 1), 
                                                blkNode.from,
                                                blkNode.to - 1);
                }
            }
            // append any significant information to the appropriate content member.
            if (navig != null)
            {
                if (bIsPackage)
                {
                    m_navigPackage = navig;
                }
                else
                {
                    m_lstNavigBarContents.Add(navig);
                }
            }
        } // AddToNavigContents
   
        /// <summary>
        /// Joins tokens into a label. Words are separated by spaces, and parentheses and commas are
        /// attached without spaces. For the tokens p ( a , b ) the label is "p(a,b)". Joining stops
        /// at IS, AS or INSTEAD.
        /// </summary>
        public String GetNavigText(int nFrom, int nTo)
        {
            string sRetVal = string.Empty;
            string strTmp = string.Empty;
            String strTmpLc = string.Empty;
            Boolean bSpaceSep = true;
            Boolean bWasComma = true;

            for (int nTokenIdx = nFrom; nTokenIdx <= nTo; nTokenIdx++)
            {
                strTmp = m_lstTokens[nTokenIdx].content;
                strTmpLc = strTmp.ToLower();
                if(strTmpLc.Equals(LazyNode.m_strIs) 
                 || strTmpLc.Equals(StackParser.m_strAs) 
                 || strTmpLc.Equals("instead") ) //instead was added to avoid 'create or replace' in package body
                {
                    break;
                }
                // The token right after an opening parenthesis or a comma is attached without a
                // space.
                if (!bWasComma)
                {
                    bWasComma = true;
                    bSpaceSep = false;
                }
                else
                {
                    if (strTmp.Equals(StackParser.m_strOpenBrace))
                    {
                        bWasComma = false;
                        bSpaceSep = false;
                    }
                    else if (strTmp.Equals(StackParser.m_strComma) || strTmp.Equals(StackParser.m_strCloseBrace))
                    {
                        bWasComma = true;
                        bSpaceSep = false;
                    }
                    else
                    {
                        bSpaceSep = true;
                    }
                }
                if (bSpaceSep)
                {
                    sRetVal = (sRetVal.Length == 0) ? strTmp : string.Format("{0} {1}", sRetVal, strTmp);
                }
                else
                {
                    sRetVal += strTmp;
                }
            }
      return sRetVal;
        } // getNavigText 

        /// <summary>
        /// retuns datat structure containing data about each package method
        /// </summary>
        /// <returns></returns>
        internal ArrayList GetPackageMetaData()
        {
            if (m_arrMethods == null)
            {
                // Parse failures are swallowed, so callers may get a partial list. Because
                // m_arrMethods is assigned first, a failed attempt is not retried until the next
                // parse resets it.
                try
                {
                    FetchPackageMethodInfo();
                }
                catch
                {
                }
            }
            return m_arrMethods;
        }

        public void FetchPackageMethodInfo()
        {
            m_arrMethods = new ArrayList();
            OracleMethodMetaData mtdMetaData = null;
            OracleParameterMetaData parMetaData = null;

            string strClipBoardDirection = string.Empty;
            string strCurrentToken = string.Empty;
            bool bAfterDefault = false;
            int nFromIdx, nToIdx;
            List<OracleParameterMetaData> lstParams;

            // 1.) Look for ranges in the NavigateContent.
            foreach (NavigBarContent navig in m_lstNavigBarContents)
            {
                nFromIdx = navig.nFrom;
                nToIdx = navig.nTo;

                // Don't include ranges with 0 lenths... these are usually procedures and functions
                // downstream of the spec.
                if (nFromIdx < nToIdx)
                {
                    mtdMetaData = null;
                    parMetaData = null;
                    strClipBoardDirection = string.Empty;
                    strCurrentToken = string.Empty;
                    bAfterDefault = false;

                    // 1A - Add the function or procedure - which is assumed to be the first 2 tokens.
                    mtdMetaData = new OracleMethodMetaData();
                    // The method kind and name are read as the first two tokens of the range, so
                    // nFromIdx + 1 must lie inside the token list.
                    mtdMetaData.Type = m_lstTokens[nFromIdx].content;
                    mtdMetaData.LineNum = m_lstTokens[nFromIdx].line;
                    mtdMetaData.Name = m_lstTokens[nFromIdx + 1].content;
                    m_arrMethods.Add(mtdMetaData);

                    // 1B - Add the parameters
                    lstParams = new List<OracleParameterMetaData>();
                    // A small state machine runs over the tokens. A comma starts a new parameter.
                    // The first token after it is the name, IN and OUT set the direction, and
                    // DEFAULT suppresses everything up to the next comma. The remaining tokens are
                    // concatenated into the type.
                    for (int nTokenIdx = nFromIdx + 2; nTokenIdx <= nToIdx; nTokenIdx++)
                    {
                        strCurrentToken = m_lstTokens[nTokenIdx].content.ToLower();
                        // Gloss over opening braces.
                        if (!strCurrentToken.Equals(StackParser.m_strOpenBrace))
                        {
                            // Cases 1 & 2 - Stop processing tokens and skip to the next range when encountering, 
                            // 1.) return2.) is or as or 3.) Close brace.
                            if (strCurrentToken.Equals(StackParser.m_strCloseBrace)
                             || strCurrentToken.Equals("return")
                             || strCurrentToken.Equals(LazyNode.m_strIs)
                             || strCurrentToken.Equals(StackParser.m_strAs))
                            {
                                break;
                            }
                            // Case 3
                            else if (strCurrentToken.Equals(StackParser.m_strComma))
                            {
                                bAfterDefault = false;
                                parMetaData = null;
                                strClipBoardDirection = string.Empty;
                            }
                            // Case 4
                            else if (parMetaData == null)
                            {
                                if (!bAfterDefault)
                                {
                                    parMetaData = new OracleParameterMetaData();
                                    lstParams.Add(parMetaData);

                                    parMetaData.Name = m_lstTokens[nTokenIdx].content;
                                }
                            }
                            else if (strCurrentToken.Equals("in")) // Stafe 5
                            {
                                parMetaData.Direction = "IN";
                                strClipBoardDirection = "IN";
                            }
                            else if (strCurrentToken.Equals("out")) // Stafe 6
                            {
                                // IN followed by OUT gives "IN OUT". OUT alone gives "OUT".
                                if (!string.IsNullOrEmpty(strClipBoardDirection))
                                {
                                    parMetaData.Direction = "IN OUT";
                                    strClipBoardDirection = string.Empty;
                                }
                                else
                                {
                                    parMetaData.Direction = "OUT";
                                }
                            }
                            else if (strCurrentToken.Equals("default")) // Stage 7
                            {
                                parMetaData = null;
                                bAfterDefault = true;
                            }
                            else if (string.IsNullOrEmpty(parMetaData.Type)) // Stage 8
                            {
                                parMetaData.Type = m_lstTokens[nTokenIdx].content;
                            }
                            else    // Stage 9
                            {
                                parMetaData.Type = string.Format("{0} {1}", parMetaData.Type, m_lstTokens[nTokenIdx].content);
                            }
                        }
                    }
                    mtdMetaData.Parameters = lstParams.ToArray();
                }
            }
        } // FetchPackageMethodInfo
        /// <summary>
        /// This function parses Sql which came from the Sql Workshop text area.
        /// </summary>
        /// <returns></returns>
        public bool ParseSourceQueryWindow()
        {
            bool bRetVal = false;

            if (HasSourceChangedAfterParse())
            {
                // The query window uses the whitespace-keeping, comment-free token list. Parse
                // state is shared with ParseSourceCodeWindow through the same change count.
                TokenizeSource(true);
                m_lstBraces.Clear();
                m_lstOutlines.Clear();
                m_navigPackage = null;
                m_lstNavigBarContents.Clear();
                m_lstErrors.Clear();

                LazyNode rootNode = StackParser.parse(m_lstTokens);

                ExtractData(rootNode);

                SetSourceParsed();
                bRetVal = true;
            }

            return bRetVal;
        } // ParseSourceQueryWindow

        /// <summary>
        /// This function retrieves information about the PLSQl navigation bar summary of a PLSQL source.
        /// </summary>
        /// <param name="navigPackage"></param>
        /// <param name="navigContents"></param>
        public void GetNavigationBarContent(out NavigBarContent navigPackage, out List<NavigBarContent> navigContents)
        {
            navigPackage = m_navigPackage;
            navigContents = m_lstNavigBarContents;
            m_bNeedToUpdateNavigBar = false;
        } // GetNavigationBarContent

        public void RetrieveErrors(Matrix mtrx, List<LexerToken> tokens, int size)
        {
        }
    } // OracleMLSPLSQLSource class
} // Oracle.VsDevTools namespace
