/*
 * Supplies IntelliSense for the SQL and PL/SQL editor through the managed package framework's
 * AuthoringScope. Member lists and method tips both start from GetPreviousWordFromLineText, which
 * tokenizes the current line up to the caret and keeps the trailing dotted name. The buffer's user
 * data then yields a document key, and OracleUILGlobal.GetDoc maps that key to a document whose
 * ConnCtx is used to look up completion items or method metadata for the name. Those results are
 * wrapped as OracleMLSDeclarations or OracleMLSMethods, while data tips, Goto and word completion
 * return no content.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Designer.Interfaces;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX;
using Oracle.VsDevTools.SchemaCompare;

using Microsoft.VisualStudio.TextManager.Interop;
using Oracle.VsDevTools.ManagedLangSvc;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Represents the scope of the file being edited.
    /// </summary>
    public class OracleMLSAuthoringScope : AuthoringScope
    {
        #region Constructor(s)
        /// <summary>
        /// The source is kept for GetDeclarations and GetMethods, which pass it down to the lookup
        /// helpers.
        /// </summary>
        public OracleMLSAuthoringScope(Source src)
        {
            m_source = src;
        }
        #endregion
        #region AuthoringScope Overrides


        /// <summary>
        /// Returns null with an empty span, so no data tip text is offered for any position.
        /// </summary>
        public override string GetDataTipText(int line, int col, out TextSpan span)
        {
            span = new TextSpan();
            return null;
        }       
        
        public override Microsoft.VisualStudio.Package.Declarations GetDeclarations(IVsTextView view, int line, int col, TokenInfo info, ParseReason reason)
        {
            IList<OracleMLSDeclaration> declarations = null;
            switch (reason)
            {
                // a member list is requested: the completion items for the word in front of the caret become the declarations
                case ParseReason.MemberSelect:
                case ParseReason.DisplayMemberList:
                    declarations = FindMembers(view, m_source, line, col);
                    break;

                // FindCompletions returns an empty list for every position, so word completion
                // yields no entries.
                case ParseReason.CompleteWord:
                    declarations = FindCompletions(line, col);
                    break;

                // Any other parse reason gets an empty list, so OracleMLSDeclarations is never
                // built from null.
                default:
                    declarations = new List<OracleMLSDeclaration>();
                    break;
            }

            return new OracleMLSDeclarations(declarations);
        }

        public override Microsoft.VisualStudio.Package.Methods GetMethods(int line, int col, string name)
        {
            // search for method candidates from the end of the method name
            IList<OracleMLSMethod> methods = FindMethods(m_source, line, col + name.Length);
            // When nothing was found the method returns null instead of an empty collection.
            if (methods.Count > 0)
            {
                return new OracleMLSMethods(methods);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Goto resolves no target for any command: it returns null with an empty span.
        /// </summary>
        public override string Goto(VSConstants.VSStd97CmdID cmd, IVsTextView textView, int line, int col, out TextSpan span)
        {
            span = new TextSpan();
            return null;
        }
        #endregion


        #region Utility Functions
        public IList<OracleMLSDeclaration> FindCompletions(int line, int col)
        {
            return new List<OracleMLSDeclaration>();
        }

        /// <summary>
        /// Builds the member list from the completion items for the word in front of the given position.
        /// </summary>
        /// <param name="textView"></param>
        /// <param name="src"></param>
        /// <param name="nLine"></param>
        /// <param name="nCol"></param>
        /// <returns></returns>
        public IList<OracleMLSDeclaration> FindMembers(IVsTextView textView, Source src, int nLine, int nCol)
        {
            // The word before the caret, including any dotted qualifier, is the prefix given to
            // the completion lookup. An empty word or any failed step along the way returns the
            // empty list.
            List<OracleMLSDeclaration> retVal = new List<OracleMLSDeclaration>();
            string prevWord = this.GetPreviousWordFromLineText(src, nLine, nCol);
            if (!string.IsNullOrEmpty(prevWord))
            {
                Microsoft.VisualStudio.TextManager.Interop.IVsTextLines vsTextLines;
                // Here the text buffer comes from the view, whereas FindMethods takes it from the
                // Source.
                if (textView.GetBuffer(out vsTextLines) == VSConstants.S_OK)
                {
                    Microsoft.VisualStudio.TextManager.Interop.IVsUserData userData = vsTextLines as Microsoft.VisualStudio.TextManager.Interop.IVsUserData;
                    if (userData != null) {
                        object obj;
                        // The buffer's user data stored under this GUID holds an object whose
                        // string form is the key that OracleUILGlobal.GetDoc uses to find the open
                        // document.
                        Guid userDataGuid = OracleVSGCodeDocDataBase.guidIdUserData;
                        if (userData.GetData(ref userDataGuid, out obj) == VSConstants.S_OK)
                        {
                            OracleUILDocDataBase vsGBufData = OracleUILGlobal.GetDoc(obj.ToString());
                            // The document's ConnCtx is passed together with the word to the
                            // completion lookup.
                            ORACLECOMPLETIONITEM[] completiontList = OracleMLSUtils.GetCompletionList(vsGBufData.ConnCtx, prevWord);
                            foreach (ORACLECOMPLETIONITEM completionItem in completiontList)
                            {
                                // Each completion item becomes one declaration, with its tip text
                                // passed first and its display text passed as both the second and
                                // the fourth argument.
                                retVal.Add(new OracleMLSDeclaration(completionItem.bstrTextTip, completionItem.bstrDisplayText, 0, completionItem.bstrDisplayText));
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        public IList<OracleMLSMethod> FindMethods(Source src, int nLine, int nCol)
        {
            // Each early return below hands back this empty list, which is why GetMethods can test
            // Count without a null check.
            IList<OracleMLSMethod> methods = new List<OracleMLSMethod>();
            string prevWord = this.GetPreviousWordFromLineText(src, nLine, nCol);
            if (string.IsNullOrEmpty(prevWord))
            {
                return methods;
            }
            Microsoft.VisualStudio.TextManager.Interop.IVsTextLines vsTextLines = src.GetTextLines();
            if (vsTextLines == null) {
                return methods;
            }
            Microsoft.VisualStudio.TextManager.Interop.IVsUserData userData = vsTextLines as Microsoft.VisualStudio.TextManager.Interop.IVsUserData;
            if (userData == null) {
                return methods;
            }
            object obj;
            Guid userDataGuid = OracleVSGCodeDocDataBase.guidIdUserData;
            if (userData.GetData(ref userDataGuid, out obj) == VSConstants.S_OK)
            {
                string filename = obj.ToString();
                OracleUILDocDataBase vsGBufData = OracleUILGlobal.GetDoc(filename);
                // Unlike the completion lookup, the method lookup also receives the document key
                // as a file name.
                OracleMethodMetaData[] methodList = OracleMLSUtils.GetMethodList(vsGBufData.ConnCtx, prevWord, filename);
                // A null or empty method list leaves the result empty.
                if (methodList != null && methodList.Length > 0)
                {
                    foreach (OracleMethodMetaData method in methodList)
                    {
                        OracleMLSMethod retVal = new OracleMLSMethod();
                        retVal.Name = method.Name;
                        retVal.Description = string.Empty;
                        // The capacity counts every parameter, including a RETURN entry that is
                        // never added to the list.
                        retVal.Parameters = new List<OracleMLSMethodParameter>(method.Parameters.Length);
                        foreach (OracleParameterMetaData parameter in method.Parameters)
                        {
                            // The comparison is exact and case-sensitive, so only a direction of
                            // exactly RETURN is treated as the return value. A RETURN entry with
                            // an empty type leaves Type unset.
                            if (parameter.Direction == "RETURN")
                            {
                                if (!string.IsNullOrEmpty(parameter.Type))
                                {
                                    // For example, a RETURN entry of type NUMBER gives the Type
                                    // "RETURN NUMBER".
                                    retVal.Type = string.Format("{0} {1}", parameter.Direction, parameter.Type);
                                }
                            }
                            else
                            {
                                OracleMLSMethodParameter p = new OracleMLSMethodParameter();
                                p.Name = parameter.Name;
                                // For example, name P_ID, direction IN and type NUMBER are
                                // displayed as "P_ID IN NUMBER".
                                p.Display = string.Format("{0} {1} {2}", parameter.Name, parameter.Direction, parameter.Type);
                                p.Description = string.Empty;

                                retVal.Parameters.Add(p);
                            }
                        }
                        methods.Add(retVal);
                    }
                }
            }
            return methods;
        }

        /// <summary>
        /// Returns the dotted name that ends at the caret, or an empty string when the text before
        /// the caret is empty or yields no tokens.
        /// </summary>
        private string GetPreviousWordFromLineText(Source src, int nLine, int nCol)
        {
            StringBuilder sb = new StringBuilder();
            // Only the text from column 0 up to nCol on this line is read, so the word cannot
            // extend past the caret.
            string lineText = src.GetText(nLine, 0, nLine, nCol);
            if (!string.IsNullOrEmpty(lineText))
            {
                IList<LexerToken> lexerTokenList = LexerToken.tokenize(lineText, true);
                if (lexerTokenList != null && lexerTokenList.Count > 0)
                {
                    // The last token is always part of the result, whatever its type, and the walk
                    // starts from the token before it.
                    int startTokenIndex = lexerTokenList.Count - 1;
                    // The walk moves left while tokens are identifiers, single- or double-quoted
                    // strings or a dot operator, and stops at the first other token. For example,
                    // the tokens "scott", ".", "emp", "." preceded by a non-qualifying token give
                    // "scott.emp.".
                    for (int j = startTokenIndex - 1; j >= 0; j--)
                    {
                        LexerToken currentToken = lexerTokenList[j];
                        if (currentToken.type == Token.IDENTIFIER ||
                            currentToken.type == Token.QUOTED_STRING ||
                            currentToken.type == Token.DQUOTED_STRING ||
                            (currentToken.type == Token.OPERATION && currentToken.content.Equals(".")))
                        {
                            startTokenIndex = j;
                        }
                        else
                        {
                            break;
                        }
                    }
                    // Token contents are joined with nothing between them, from the first kept
                    // token through the last.
                    for (int j = startTokenIndex; j < lexerTokenList.Count; j++)
                    {
                        sb.Append(lexerTokenList[j].content);
                    }
                }
            }
            return sb.ToString();
        }
        #endregion
        #region Private member variables
        /// <summary>
        /// Assigned once in the constructor and only read afterwards.
        /// </summary>
        private Source m_source = null;
        #endregion

    }
}
