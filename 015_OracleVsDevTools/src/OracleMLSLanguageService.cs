/*
 * Supplies the editor behavior of a SQL and PL/SQL language service on top of the managed package
 * framework. Colorable items come from a shared configuration list, and breakpoint spans are
 * worked out by lexing the buffer again. F1 help keywords are written into a Visual Studio user
 * context. The clipboard and drag-drop hooks let plain text, or tables and views dragged from the
 * data explorer as a serialized DSRef node, be dropped into the editor, and they depend on call
 * order: DragSetup inspects the data object and sets the shared acceptance flag,
 * IsTextDataAtLocation and DataObjectRendered read that flag, TextFromData turns the data into
 * text or SELECT statements, and DragCleanup resets the shared state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

using Oracle.VsDevTools.DDEX;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Data.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// This is the main aspect of the language service.
    /// </summary>
    public abstract class OracleMLSLanguageService : LanguageService, IVsLanguageClipboardOps, IVsLanguageDragDropOps
    {
        #region members
        /// <summary>
        /// Used to lex the source
        /// </summary>
        protected IScanner m_scanner;

        /// <summary>
        /// Language preferences for the language service
        /// </summary>
        protected LanguagePreferences m_LangPreferences;

        /// <summary>
        /// DataExplorer DSREF consumer supports
        /// </summary>
        private IDSRefConsumer m_objDSRefConsumer = null;
        /// <summary>
        /// Drag acceptance flag: DragSetup clears it and sets it only when the dragged data carries
        /// text or a table or view node, and DragCleanup clears it; IsTextDataAtLocation and
        /// DataObjectRendered decide everything from its value.
        /// </summary>
        private bool m_bObjectAllowedToDrop = false;

        /// <summary>
        /// Static, so every instance of every derived service shares it; UpdateLanguageContext
        /// overwrites it on each call before anything else, even when no keyword is written
        /// afterwards.
        /// </summary>
        internal static IVsUserContext m_objLastActiveUserContext = null;
        #endregion

        #region public methods
        /// <summary>
        /// Supplies no format filter entries at all, whatever the caller asks for.
        /// </summary>
        public override string GetFormatFilterList()
        {
            return string.Empty;
        }

        /// <summary>
        /// Indices are treated as one-based, so the list position is index minus one: index 1 maps
        /// to ColorableItems[0], while index 0 or any index above the list count yields a null item
        /// and S_FALSE instead of throwing.
        /// </summary>
        public override int GetColorableItem(int index, out IVsColorableItem item)
        {
            int hr = VSConstants.S_FALSE;

            int idx = index - 1;
            if (idx >= 0 && idx < OracleMLSConfiguration.ColorableItems.Count)
            {
                item = OracleMLSConfiguration.ColorableItems[idx];
                hr = VSConstants.S_OK;
            }
            else
            {
                item = null;
            }

            return hr;
        }

        /// <summary>
        /// Reports the size of the same list that GetColorableItem reads, so the valid indices run
        /// from 1 to this count.
        /// </summary>
        public override int GetItemCount(out int count)
        {
            count = OracleMLSConfiguration.ColorableItems.Count;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Every new text view gets the service's own OracleMLSViewFilter instead of the base
        /// ViewFilter.
        /// </summary>
        public override ViewFilter CreateViewFilter(CodeWindowManager mgr, IVsTextView newView)
        {
            return new OracleMLSViewFilter(mgr, newView);
        }

        /// <summary>
        /// Delegates unchanged to the base class, so proximity expressions behave exactly as in the
        /// framework.
        /// </summary>
        public override int GetProximityExpressions(IVsTextBuffer buffer, int line, int col, int cLines, out IVsEnumBSTR ppEnum)
        {
            return base.GetProximityExpressions(buffer, line, col, cLines, out ppEnum);
        }

        /// <summary>
        /// Works out the span a breakpoint on the given line should cover by lexing the entire
        /// buffer and keeping the tokens whose line equals the requested line. It returns E_FAIL
        /// when the span array or buffer is null, the buffer is not IVsTextLines, the buffer has no
        /// lines, the last line is empty, or the line holds only whitespace and line comments.
        /// Otherwise it fills only pCodeSpan[0] and returns S_OK.
        /// </summary>
        public override int ValidateBreakpointLocation(IVsTextBuffer buffer, int line, int col, TextSpan[] pCodeSpan)
        {
            int hr = VSConstants.E_FAIL;
            if (pCodeSpan != null && buffer != null)
            {
                IVsTextLines objBuffer = buffer as IVsTextLines;
                if (objBuffer != null)
                {
                    int iLineCount = 0;
                    int iColumnCount = 0;
                    objBuffer.GetLineCount(out iLineCount);
                    if (iLineCount > 0)
                    {
                        int iLastLineIndex = iLineCount - 1;
                        objBuffer.GetLengthOfLine(iLastLineIndex, out iColumnCount);
                        if (iColumnCount > 0)
                        {
                            string sText;
                            // Reads from the start of the buffer through the end of the last line,
                            // so each call lexes the whole text and token line numbers can be
                            // compared directly with the requested line.
                            objBuffer.GetLineText(0, 0, iLastLineIndex, iColumnCount, out sText);
                            List<LexerToken> VecLexerToken = LexerToken.parse(sText, true);
                            List<LexerToken> VecLexerTokenAtSpecifiedLine = new List<LexerToken>();
                            // Relies on the lexer returning tokens in text order: tokens on
                            // earlier lines are skipped, tokens on the requested line are
                            // collected, and the first token on a later line ends the scan.
                            foreach (LexerToken objToken in VecLexerToken)
                            {
                                if (objToken.line >= line)
                                {
                                    if (objToken.line == line)
                                    {
                                        VecLexerTokenAtSpecifiedLine.Add(objToken);
                                    }
                                    else if (objToken.line > line)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (VecLexerTokenAtSpecifiedLine != null && VecLexerTokenAtSpecifiedLine.Count > 0)
                            {
                                int iCountAtSpecifiedLine = VecLexerTokenAtSpecifiedLine.Count;
                                LexerToken objStart = null;
                                LexerToken objEnd = null;
                                // The start is the first token that is neither whitespace nor a
                                // line comment, so a line holding only a comment gets no span and
                                // the method fails.
                                for (int i = 0; i < iCountAtSpecifiedLine; ++i)
                                {
                                    LexerToken objToken = VecLexerTokenAtSpecifiedLine[i];
                                    if (objToken.type != Token.WS && objToken.type != Token.LINE_COMMENT)
                                    {
                                        objStart = objToken;
                                        break;
                                    }
                                }
                                if (objStart != null)
                                {
                                    // The backward scan skips only whitespace, so a trailing line
                                    // comment still counts as the last token and lies inside the
                                    // span.
                                    for (int i = iCountAtSpecifiedLine - 1; i >= 0; --i)
                                    {
                                        LexerToken objToken = VecLexerTokenAtSpecifiedLine[i];
                                        if (objToken.type != Token.WS)
                                        {
                                            objEnd = objToken;
                                            break;
                                        }
                                    }
                                }
                                if (objStart != null)
                                {
                                    pCodeSpan[0].iStartLine = line;
                                    pCodeSpan[0].iStartIndex = 0;
                                    pCodeSpan[0].iEndLine = line;
                                    pCodeSpan[0].iEndIndex = line == 0 ? objEnd.end - VecLexerTokenAtSpecifiedLine[0].begin : objEnd.end - VecLexerTokenAtSpecifiedLine[0].begin - 1;
                                    hr = VSConstants.S_OK;
                                }
                            }
                        }
                    }
                } 
            }
            return hr;
        }

        /// Used to retrieve context help information about a word in the text editor.
        /// This function only adds F1 keyword attributes to the user context object passed to it.
        ///<param name="hint">kind of context requested</param>
        ///<param name="buffer">IVsTextLines object representing the text buffer</param>
        ///<param name="ptsSelection">text location of interest</param>
        ///<param name="context">IVsUserContext that receives the keyword attributes</param>
        public override void UpdateLanguageContext(LanguageContextHint hint,
                                        IVsTextLines buffer, 
                                        TextSpan[] ptsSelection, 
                                        IVsUserContext context)
        {
            // Recorded before the source lookup, so the static field always holds the most recent
            // context passed in, even when the method returns without changing it.
            m_objLastActiveUserContext = context;
            // Get the source of the text buffer
            OracleMLSSource source = (OracleMLSSource)base.GetSource(buffer);
            // Without a source for the buffer, the context is left exactly as it was.
            if (source != null)
            {
                // Retrieves the text for a location in the source.
                string strLocationToken = source.GetTokenStringAt(ptsSelection[0]);

                // Get F1 help Keyword
                string strF1HelpKeyword = string.Empty;

                // The token under the first selection span is mapped to a help keyword. An empty
                // token leaves the keyword empty, so one of the fallbacks below decides the
                // result.
                if (!string.IsNullOrEmpty(strLocationToken))
                {
                    strF1HelpKeyword = OracleMLSUtils.GetF1Keyword(strLocationToken);
                }

                // Only default hints check whether the buffer belongs to a query window. The
                // stored user data value is parsed as a boolean, and a missing, null or unparsable
                // value leaves the buffer treated as an ordinary editor.
                if (hint == LanguageContextHint.LCH_DEFAULT)
                {
                    bool bIsQueryDocument = false;

                    IVsUserData objUserData = source.GetTextLines() as IVsUserData;
                    Guid IID_QueryDocData_Cell_Value = OracleUIVQueryEditor.s_guidQWUserData;
                    object oData;
                    
                    if (objUserData.GetData(ref IID_QueryDocData_Cell_Value, out oData) == VSConstants.S_OK)
                    {
                        if (oData != null)
                        {
                            bool.TryParse(oData.ToString(), out bIsQueryDocument);
                        }
                    }

                    // For a query document, the keyword goes into the user context of the code
                    // document found through the document ID user data, and the context passed in
                    // is left untouched. The method then returns, so the first-token fallback
                    // below never applies to query documents, and a query buffer without a
                    // document ID gets no update at all.
                    if (bIsQueryDocument)
                    {
                        Guid IID_OracleUserData_DocumentID = OracleVSGCodeDocDataBase.guidIdUserData;
                        object oCodeEditorDocumentID;
                        if (objUserData.GetData(ref IID_OracleUserData_DocumentID, out oCodeEditorDocumentID) == VSConstants.S_OK)
                        {
                            string strDocID = oCodeEditorDocumentID.ToString();
                            
                            OracleUILDocDataBase objDoc = OracleUILGlobal.GetDoc(strDocID);
                            IVsUserContext objCodeEditorUserContext = objDoc.VsUserContext;
                            // Clears every earlier subcontext and attribute, so the code
                            // document's context ends up holding exactly one keyword filter.
                            objCodeEditorUserContext.RemoveAllSubcontext();
                            objCodeEditorUserContext.RemoveAttribute(null, null);

                            if (!string.IsNullOrEmpty(strF1HelpKeyword))
                            {
                                objCodeEditorUserContext.AddAttribute(VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_Filter, "keyword", strF1HelpKeyword);
                            }
                            else
                            {
                                // When the selected token has no help keyword, this fixed
                                // query-window keyword is used instead.
                                objCodeEditorUserContext.AddAttribute(VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_Filter, "keyword", "Oracle.ODT.VSDevTools.Oracle_Query_Window");
                            }
                            return;
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                // All text editors use the PLSQL language service.
                // The first plsql/sql keyword of the document is used as a fallback F1 help result.
                LexerToken objFirstToken = source.Tokens[0];
                string strTokenContent = objFirstToken.content;

                string strFirstF1HelpKeyword = string.Empty;
                
                if (!string.IsNullOrEmpty(strTokenContent))
                {
                    strFirstF1HelpKeyword = OracleMLSUtils.GetF1Keyword(strTokenContent);
                }

                bool bCategoryAdded = false;

                // Both branches clear all subcontexts and attributes before adding a single
                // keyword filter, so the context ends up with exactly one keyword. When neither
                // the selection nor the first token gives a keyword, the context keeps whatever it
                // held before.
                if (!string.IsNullOrEmpty(strF1HelpKeyword))
                {
                    context.RemoveAllSubcontext();
                    context.RemoveAttribute(null, null);
                    context.AddAttribute(VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_Filter, "keyword", strF1HelpKeyword);
                    bCategoryAdded = true;

                    return;
                }
                else if (!string.IsNullOrEmpty(strFirstF1HelpKeyword))
                {
                        if (!bCategoryAdded)
                        {
                            context.RemoveAllSubcontext();
                            context.RemoveAttribute(null, null);
                        }
                        context.AddAttribute(VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_Filter, "keyword", strFirstF1HelpKeyword);
                        return;
                }
                return;
            }
            return;
        }
        #endregion

        #region protected methods
        /// <summary>
        /// This method is called to create the scanner and parser.
        /// </summary>
        protected virtual void InitializeParser()
        {
            // No-op in this class; scanner and parser creation comes only from a derived override.
            return;
        }
        #endregion

        #region IVsLanguageClipboardOps methods
        /// <summary>
        /// After a drop that DragSetup accepted, brings a window of the code document that owns the
        /// buffer to the front. Buffers without the document ID user data are left alone, and the
        /// method always returns S_OK.
        /// </summary>
        int IVsLanguageClipboardOps.DataObjectRendered(IVsTextLines pTextLines, uint dwHint, TextSpan[] ptsInsertedText)
        {
            if (m_bObjectAllowedToDrop)
            {
                IVsUserData sqlEditor = pTextLines as IVsUserData;
                object o;
                Guid CLSID_OracleUserData_DocumentID = OracleVSGCodeDocDataBase.guidIdUserData;
                if (sqlEditor.GetData(ref CLSID_OracleUserData_DocumentID, out o) == VSConstants.S_OK)
                {
                    string strDocId = o.ToString();
                    OracleUILDocDataBase objCodeDocumentBase = OracleUILGlobal.GetDoc(strDocId);
                    // Only the first view of the document is shown, because the loop breaks after
                    // one pass; a document with no views shows nothing.
                    foreach (OracleUIVDocViewBase objCodeDocView in objCodeDocumentBase.UIVDocViews)
                    {
                        objCodeDocView.VSGDocView.VsWinFrame.Show();
                        break;
                    }
                } // Not our document, so nothing to do...
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Copies the view's current selection into a new data object as text, placing it in global
        /// memory from Marshal.StringToHGlobalAuto. An empty or unreadable selection returns E_FAIL
        /// with a null data object.
        /// </summary>
        int IVsLanguageClipboardOps.GetDataObject(IVsTextView pView, IVsTextLayer pTextLayer, out IDataObject ppDO)
        {
            int hr = VSConstants.E_FAIL;
            ppDO = null;
            FORMATETC formatetc = DragDropHelper.CreateFormatEtc(DataFormat.TEXT);
            VSDataObject objDataObject = new VSDataObject();
            string sSelText = null;
            if (pView.GetSelectedText(out sSelText) == VSConstants.S_OK)
            {
                if (!string.IsNullOrEmpty(sSelText))
                {
                    IntPtr hGlobalSelText = Marshal.StringToHGlobalAuto(sSelText);
                    objDataObject.SetData(formatetc, hGlobalSelText);
                    ppDO = objDataObject;
                    hr = VSConstants.S_OK;
                }
            }
            return hr;
        }

        /// <summary>
        /// Reports S_OK only when the data object offers text in an HGLOBAL medium. The handle
        /// retrieved for that check is freed at once, because only the presence of the medium
        /// matters here.
        /// </summary>
        int IVsLanguageClipboardOps.IsTextData(IDataObject pDO)
        {
            int hr = VSConstants.S_FALSE;
            FORMATETC formatetc = DragDropHelper.CreateFormatEtc(DataFormat.TEXT);
            if (DragDropHelper.QueryGetData(pDO, ref formatetc) == VSConstants.S_OK)
            {
                STGMEDIUM medium = DragDropHelper.GetData(pDO, ref formatetc);
                if (medium.tymed == (uint)TYMED.TYMED_HGLOBAL)
                {
                    IntPtr hglobal = medium.unionmember;
                    if (hglobal != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(hglobal);
                    }
                    hr = VSConstants.S_OK;
                }
            }
            return hr;
        }

        /// <summary>
        /// Converts dropped or pasted data into the text to insert. Plain text is taken as it is;
        /// otherwise a serialized data explorer node is rebuilt, and each table or view under it
        /// becomes one SELECT statement ending in a semicolon and newline. A supported format that
        /// yields nothing gives empty text with S_OK, and data in neither format gives empty text
        /// with E_FAIL. Text is checked first, so data offering both formats is always inserted as
        /// plain text.
        /// </summary>
        int IVsLanguageClipboardOps.TextFromData(IVsTextLayer pTextLayer, IDataObject pDO, LTE_TEXTDATAFLAGS[] ptdfFlags, out string pbstrText)
        {
            int hr = VSConstants.S_OK;
            StringBuilder objText = new StringBuilder(256);
            FORMATETC Text_formatetc = DragDropHelper.CreateFormatEtc(DataFormat.TEXT);
            FORMATETC SeNode_formatetc = DragDropHelper.CreateFormatEtc(DataFormat.SENODE);
            if (DragDropHelper.QueryGetData(pDO, ref Text_formatetc) == VSConstants.S_OK)
            {
                STGMEDIUM medium = DragDropHelper.GetData(pDO, ref Text_formatetc);
                if (medium.tymed == (uint)TYMED.TYMED_HGLOBAL)
                {
                    IntPtr hglobal = medium.unionmember;
                    if (hglobal != IntPtr.Zero)
                    {
                        try
                        {
                            string text = DragDropHelper.GetData(hglobal);
                            if (!string.IsNullOrEmpty(text))
                            {
                                objText.Append(string.Copy(text));
                            }
                        }
                        finally
                        {
                            // The HGLOBAL returned by GetData is freed here whether or not reading
                            // the text succeeds.
                            Marshal.FreeHGlobal(hglobal);
                        }
                    }
                }
            }
            else if (DragDropHelper.QueryGetData(pDO, ref SeNode_formatetc) == VSConstants.S_OK)
            {
                STGMEDIUM medium = DragDropHelper.GetData(pDO, ref SeNode_formatetc);
                if (medium.tymed == (uint)TYMED.TYMED_HGLOBAL)
                {
                    IntPtr hglobal = medium.unionmember;
                    if (hglobal != IntPtr.Zero)
                    {
                        object objMarshaledSENode = null;
                        try
                        {
                            // The stream must begin with the CLSID of the object that serialized
                            // the node, as many bytes as a Guid. That CLSID is read, a COM object
                            // of the class is created, and IPersistStream.Load reads the rest of
                            // the node from the same stream position.
                            IStream pStream = OracleEXTWin32.CreateStreamOnHGlobal(medium.unionmember, false);
                            byte[] buffer = new byte[Marshal.SizeOf(typeof(Guid))];
                            uint cbRead = 0;
                            pStream.Read(buffer, (uint)Marshal.SizeOf(typeof(Guid)), out cbRead);
                            Guid objClsId = new Guid(buffer);
                            objMarshaledSENode = Activator.CreateInstance(Type.GetTypeFromCLSID(objClsId));
                            ((IPersistStream)objMarshaledSENode).Load(pStream);

                            // Stored in the shared field, replacing any node DragSetup read;
                            // DragCleanup later sets it back to null.
                            m_objDSRefConsumer = objMarshaledSENode as IDSRefConsumer;
                            if (m_objDSRefConsumer != null)
                            {
                                // The provider property is read from the root's first child. Only
                                // the filter provider and the two Oracle provider GUIDs are
                                // accepted, and any other provider yields empty text with S_OK.
                                System.IntPtr objFirstChildNode = m_objDSRefConsumer.GetFirstChildNode(OracleDSRefConstants.DSREFNODEID_ROOT);


                                Guid guidProviderID = System.Guid.Empty;
                                object objProviderID = m_objDSRefConsumer.GetProperty(objFirstChildNode, ref OracleDSRefConstants.GUID_DSRefProperty_Provider);
                                guidProviderID = new Guid(objProviderID as string);
                                if (guidProviderID.CompareTo(OracleProviderUtilities.s_vFilterProvider) == 0 || guidProviderID.CompareTo(DDEX2.OracleProviderConstants.s_vProviderGuid) == 0 || guidProviderID.CompareTo(DDEX2.OracleProviderConstants.s_vProviderThinGuid) == 0)
                                {
                                    // Walks the siblings under that child; nodes that are neither
                                    // tables nor views add nothing to the text.
                                    System.IntPtr objNode = m_objDSRefConsumer.GetFirstChildNode(objFirstChildNode);
                                    __DSREFTYPE eSESelectionType;
                                    while (objNode != OracleDSRefConstants.DSREFNODEID_NIL)
                                    {
                                        eSESelectionType = (__DSREFTYPE)m_objDSRefConsumer.GetType(objNode);
                                        if ((eSESelectionType & (__DSREFTYPE.DSREFTYPE_TABLE | __DSREFTYPE.DSREFTYPE_VIEW)) != ((__DSREFTYPE)0))
                                        {
                                            // Owner and object names pass through
                                            // GetQualifiedIdentifierPart before they are placed
                                            // into the SQL text.
                                            string dataOwnerName = OracleProviderInterfaceObjectIdentifierUtilities.GetQualifiedIdentifierPart(m_objDSRefConsumer.GetOwner(objNode));
                                            string dataObjectName = OracleProviderInterfaceObjectIdentifierUtilities.GetQualifiedIdentifierPart(m_objDSRefConsumer.GetName(objNode));
                                            IVsTextLines ppBuffer;
                                            pTextLayer.GetBaseBuffer(out ppBuffer);
                                            IVsUserData objUserData = ppBuffer as IVsUserData;
                                            object objCodeEditorDocumentID;
                                            string sSchemaOwner = string.Empty;
                                            Guid guidIdUserData = OracleVSGCodeDocDataBase.guidIdUserData;
                                            // The owner schema of the target document's
                                            // connection, found through the document ID user data,
                                            // decides whether the generated statement needs an
                                            // owner prefix; if the document is not found, the
                                            // schema stays empty and the prefix is always written.
                                            if (objUserData.GetData(ref guidIdUserData, out objCodeEditorDocumentID) == VSConstants.S_OK)
                                            {
                                                string strDocID = objCodeEditorDocumentID.ToString();

                                                OracleUILDocDataBase objDoc = OracleUILGlobal.GetDoc(strDocID);
                                                if (objDoc != null)
                                                {
                                                    sSchemaOwner = objDoc.ConnCtx.OwnerSchemaName;
                                                }
                                            }

                                            // When the node has children, they are listed as
                                            // columns. For example, owner HR, object EMPLOYEES and
                                            // columns ID and NAME dropped into a document whose
                                            // schema is hr give "SELECT ID, NAME FROM EMPLOYEES;",
                                            // while any other schema gives "SELECT ID, NAME FROM
                                            // HR.EMPLOYEES;".
                                            if ((eSESelectionType & __DSREFTYPE.DSREFTYPE_HASFIRSTCHILD) != ((__DSREFTYPE)0))
                                            {
                                                string column = null;
                                                StringBuilder objColumns = new StringBuilder(64);

                                                System.IntPtr objChildNode = m_objDSRefConsumer.GetFirstChildNode(objNode);
                                                while (objChildNode != OracleDSRefConstants.DSREFNODEID_NIL)
                                                {
                                                    column = OracleProviderInterfaceObjectIdentifierUtilities.GetQualifiedIdentifierPart(m_objDSRefConsumer.GetName(objChildNode));
                                                    objColumns.Append(column);
                                                    objColumns.Append(", ");

                                                    objChildNode = m_objDSRefConsumer.GetNextSiblingNode(objChildNode);
                                                }

                                                // Removes the trailing ", " left after the last
                                                // column.
                                                objColumns.Length -= 2;

                                                // The schema match is an ordinal, case-insensitive
                                                // comparison, so hr and HR count as the same owner.
                                                if (!string.IsNullOrEmpty(sSchemaOwner) && sSchemaOwner.Equals(dataOwnerName, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    objText.Append(string.Format("SELECT {0} FROM {1};\n", objColumns.ToString(), dataObjectName));
                                                }
                                                else
                                                {
                                                    objText.Append(string.Format("SELECT {0} FROM {1}.{2};\n", objColumns.ToString(), dataOwnerName, dataObjectName));
                                                }
                                            }
                                            else
                                            {
                                                // Without child nodes, SELECT * is written, with the
                                                // same rule for the owner prefix.
                                                if (!string.IsNullOrEmpty(sSchemaOwner) && sSchemaOwner.Equals(dataOwnerName,StringComparison.OrdinalIgnoreCase))
                                                {
                                                    objText.Append(string.Format("SELECT * FROM {0};\n", dataObjectName));
                                                }
                                                else
                                                {
                                                    objText.Append(string.Format("SELECT * FROM {0}.{1};\n", dataOwnerName, dataObjectName));
                                                }
                                            }
                                        }
                                        objNode = m_objDSRefConsumer.GetNextSiblingNode(objNode);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Frees the medium whether loading the node succeeds or throws.
                            Marshal.FreeHGlobal(hglobal);
                        }
                    }
                }
            }
            else
            {
                // Reached only when the data offers neither text nor a data explorer node.
                hr = VSConstants.E_FAIL;
            }
            pbstrText = objText.ToString();
            return hr;
        }
        #endregion

        #region IVsLanguageDragDropOps methods
        /// <summary>
        /// Ends a drag by clearing the stored node and the acceptance flag, so IsTextDataAtLocation
        /// reports no valid location until the next DragSetup.
        /// </summary>
        int IVsLanguageDragDropOps.DragCleanup(IVsTextLines pBuffer)
        {
            // S_OK on success or an appropriate COM error code on failure.
            m_objDSRefConsumer = null;
            m_bObjectAllowedToDrop = false;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Decides whether a drag can drop here, clearing the flag first so a rejected object never
        /// keeps an earlier acceptance. A serialized data explorer node is accepted when it comes
        /// from one of the accepted providers and holds at least one table or view. Plain text is
        /// checked only when no node format is offered, so a node without tables or views is
        /// rejected even if text is also present. The method always returns S_OK and reports
        /// acceptance through pfDocumentContainsTextData and the flag.
        /// </summary>
        int IVsLanguageDragDropOps.DragSetup(IDataObject pDO, IVsTextLines pBuffer, out int pfDocumentContainsTextData)
        {
            m_bObjectAllowedToDrop = false;
            pfDocumentContainsTextData = 0;
            FORMATETC formatetc = DragDropHelper.CreateFormatEtc(DataFormat.SENODE);
            if (DragDropHelper.QueryGetData(pDO, ref formatetc) == VSConstants.S_OK)
            {
                STGMEDIUM medium = DragDropHelper.GetData(pDO, ref formatetc);
                if (medium.tymed == (uint)TYMED.TYMED_HGLOBAL)
                {
                    IntPtr hglobal = medium.unionmember;
                    if (hglobal != IntPtr.Zero)
                    {
                        object objMarshaledSENode = null;
                        try
                        {
                            // Uses the same stream layout as TextFromData: a leading CLSID, then
                            // the persisted node state.
                            IStream pStream = OracleEXTWin32.CreateStreamOnHGlobal(medium.unionmember, false);
                            byte[] buffer = new byte[Marshal.SizeOf(typeof(Guid))];
                            uint cbRead = 0;
                            pStream.Read(buffer, (uint)Marshal.SizeOf(typeof(Guid)), out cbRead);
                            Guid objClsId = new Guid(buffer);
                            objMarshaledSENode = Activator.CreateInstance(Type.GetTypeFromCLSID(objClsId));
                            ((IPersistStream)objMarshaledSENode).Load(pStream);

                            m_objDSRefConsumer = objMarshaledSENode as IDSRefConsumer;
                            if (m_objDSRefConsumer != null)
                            {
                                System.IntPtr objFirstChildNode = m_objDSRefConsumer.GetFirstChildNode(OracleDSRefConstants.DSREFNODEID_ROOT);


                                Guid guidProviderID = System.Guid.Empty;
                                object objProviderID = m_objDSRefConsumer.GetProperty(objFirstChildNode, ref OracleDSRefConstants.GUID_DSRefProperty_Provider);
                                guidProviderID = new Guid(objProviderID as string);
                                // Accepts the same three provider GUIDs as TextFromData, so any
                                // drag accepted here also produces statements when dropped.
                                if (guidProviderID.CompareTo(OracleProviderUtilities.s_vFilterProvider) == 0 || guidProviderID.CompareTo(DDEX2.OracleProviderConstants.s_vProviderGuid) == 0 || guidProviderID.CompareTo(DDEX2.OracleProviderConstants.s_vProviderThinGuid) == 0)
                                {
                                    System.IntPtr objNode = m_objDSRefConsumer.GetFirstChildNode(objFirstChildNode);
                                    __DSREFTYPE eSESelectionType;
                                    while (objNode != OracleDSRefConstants.DSREFNODEID_NIL)
                                    {
                                        eSESelectionType = (__DSREFTYPE)m_objDSRefConsumer.GetType(objNode);
                                        if ((eSESelectionType & (__DSREFTYPE.DSREFTYPE_TABLE | __DSREFTYPE.DSREFTYPE_VIEW)) != ((__DSREFTYPE)0))
                                        {
                                            // A single table or view is enough to accept the drag,
                                            // so the walk stops at the first one.
                                            m_bObjectAllowedToDrop = true;
                                            pfDocumentContainsTextData = 1;
                                            break;
                                        }
                                        objNode = m_objDSRefConsumer.GetNextSiblingNode(objNode);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Freed whether reading the node succeeds or throws.
                            Marshal.FreeHGlobal(hglobal);
                        }
                    }
                }
            }
            else
            {
                FORMATETC text_formatetc = DragDropHelper.CreateFormatEtc(DataFormat.TEXT);
                if (DragDropHelper.QueryGetData(pDO, ref text_formatetc) == VSConstants.S_OK)
                {
                    m_bObjectAllowedToDrop = true;
                    pfDocumentContainsTextData = 1;
                }
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// The answer ignores line and column: once DragSetup has accepted the data, every location
        /// in the buffer counts as valid.
        /// </summary>
        int IVsLanguageDragDropOps.IsTextDataAtLocation(IVsTextLines pBuffer, int iLine, int iCol, out int pfIsTextDataValidAtLoc)
        {
            if (m_bObjectAllowedToDrop)
            {
                pfIsTextDataValidAtLoc = 1;
            }
            else
            {
                pfIsTextDataValidAtLoc = 0;
            }
            return VSConstants.S_OK;
        }
        #endregion
    }
}
