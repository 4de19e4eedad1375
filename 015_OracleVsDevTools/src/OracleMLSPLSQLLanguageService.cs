using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Diagnostics;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Language service for PL/SQL code windows and query windows. It adds a ParseCompleted event
    /// and flags dropdown refreshes so they run on the next idle pass instead of inside the parse.
    /// </summary>
    [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    [Guid("3BA15C97-1752-43C5-A78A-B56473514DCD")]
    public class OracleMLSPLSQLLanguageService : OracleMLSLanguageService
    {

        #region Local members
        /// <summary>
        /// Local member
        /// </summary>
        protected PLSQLRules m_plsqlRules;
        /// <summary>
        /// Path of the source parsed last. ParseSource sets it and OnParseComplete reports it. It
        /// is reset to empty when no source can be found.
        /// </summary>
        private string m_strSourceFile = string.Empty;
        
        /// <summary>
        /// Set by ParseSource when a code-window parse asks for a dropdown refresh. OnIdle reads it
        /// and clears it after SynchronizeDropdowns runs.
        /// </summary>
        private bool m_bUpdateDropDowns = false;

        #endregion


        #region Public properties

        /// <summary>
        /// Returns the name of the language service
        /// </summary>
        public override string Name
        {
            get { return "Oracle PL/SQL"; }
        }
        #endregion

        #region Parserequest Event handling code
        /// <summary>
        /// Event declaration for event arguments required by delegate declaration
        /// </summary>
        public class ParseCompleteEventArgs : EventArgs
        {
            public string FileName;
            public ParseCompleteEventArgs(string strFileName)
            {
                this.FileName = strFileName;
            }
        }

        /// <summary>
        /// Event Delegate declaration for the delegate handling Parser Complete case
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void ParseCompleteEventHandler(object sender, ParseCompleteEventArgs e);

        /// <summary>
        /// ParseCompleted : event declaration - 
        /// basically summarizes all the event declaration and provides easier access under one keyword
        /// Here the event is declared and the delegate type is attached
        /// </summary>
        public event ParseCompleteEventHandler ParseCompleted;
        /// <summary>
        /// overrides the OnParseComplete function in the base class to 
        /// expose the parsing events (Events are initiated when parsing is complete).
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public override void OnParseComplete(ParseRequest req)
        {
            // The base completion work runs first, so handlers see the results of the finished
            // parse. The file name passed is whatever the most recent ParseSource stored, which
            // can be empty.
            base.OnParseComplete( req );

            // Worker thread requested update
            if (ParseCompleted != null)
            {
                ParseCompleted(this, new ParseCompleteEventArgs(m_strSourceFile));
            }

        }
        #endregion 

        /// <summary>
        /// Overrides the LangPreferences of the Base Class to return PLSQL/SQL specific preferences object
        /// </summary>
        /// <returns></returns>
        public override LanguagePreferences GetLanguagePreferences()
        {
           if ( m_LangPreferences == null )
           {
              // Preferences are created once, keyed by this class's GUID and Name, and the same
              // object is reused on every later call.
              m_LangPreferences =  new LanguagePreferences( base.Site, typeof(OracleMLSPLSQLLanguageService).GUID, this.Name );
              m_LangPreferences.Init();
           }
           return m_LangPreferences;
        }

        /// <summary>
        /// Overrides the GetScanner Function of the Base Class to return PLSQL specific Lex Scanner object
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns>IScanner</returns>
        public override IScanner GetScanner(IVsTextLines buffer)
        {
            // A single scanner instance is shared by all buffers. The true argument selects PL/SQL
            // scanning, and the SQL service passes false.
            if (m_scanner == null)
                m_scanner = new OracleMLSScanner(true);

            return m_scanner;
        }

        /// <summary>
        /// Overrides the CreateSource Function of the Base Class to return PLSQL Source object
        /// creates and returns the language specific source object size OracleMLSPLSQLSource contains
        /// Authoring Scope custimized for PLSQL code window
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns>Source object</returns>
        public override Source CreateSource(IVsTextLines buffer)
        {
            return new OracleMLSPLSQLSource(this, buffer, GetColorizer(buffer));
        }

        /// <summary>
        /// Overrides the OnIdle function of the Base Class to look for updates in the heirarchy and member dropdowns
        /// </summary>
        /// <param name="periodic"></param>
        public override void OnIdle(bool periodic)
        {
            // Nothing runs, including the base idle work, until there is an active view with a
            // real window handle.
            if ( LastActiveTextView != null && LastActiveTextView.GetWindowHandle() != IntPtr.Zero )
            {
               if ( m_bUpdateDropDowns )
               {
                  SynchronizeDropdowns();
                  // The flag is cleared after synchronizing, so a refresh requested by one parse
                  // runs exactly once.
                  m_bUpdateDropDowns = false;
               }
               base.OnIdle(periodic);
            }
        }

        /// <summary>
        /// Overrides the ParseSource Function of the Base Class to parse the source based on parse request
        /// creates and returns an Authoring scope object based on parse reason
        /// </summary>
        /// <param name="req">The request object specifying why the parse is needed</param>
        /// <returns>Autorhing Scope object</returns>
        public override AuthoringScope ParseSource(ParseRequest req)
        {
            AuthoringScope scope = null;

            try
            {
                // The cast throws if the view belongs to a different Source type. The catch below
                // swallows that and returns null, because scope has not been assigned yet.
                OracleMLSPLSQLSource src = (OracleMLSPLSQLSource) GetSource(req.View);
                // The scope is built before the null check, so even an aborted parse returns a
                // non-null scope.
                scope = new OracleMLSAuthoringScope( src);

                // Abort Parsing if Source could not be obtained.
                if (src == null)
                {
                    m_strSourceFile = string.Empty;
                    return scope;
                }

                m_strSourceFile = src.GetFilePath();
                // Abort Parsing if text is empty.
                if (string.IsNullOrEmpty(req.Text))
                   return scope;

                bool isCodeWinBuffer = false;
                // Code-window buffers are marked with user data under s_guidCodeWinUserData. If
                // the data is missing, or not parseable as a bool, the buffer is treated as a
                // query window.
                IVsUserData userData = src.GetTextLines() as IVsUserData;
                Guid CodeWinUserData = OracleVSGCodeDocData.s_guidCodeWinUserData;

                // If the buffer does not implement IVsUserData, userData is null and this call
                // throws. The exception is caught below.
                if (userData.GetData(ref CodeWinUserData, out object isCodeWin) == VSConstants.S_OK && isCodeWin != null)
                {
                    bool.TryParse(isCodeWin.ToString(), out isCodeWinBuffer);
                }


                switch (req.Reason)
                {
                    case ParseReason.HighlightBraces:
                    case ParseReason.MemberSelectAndHighlightBraces:
                    case ParseReason.MatchBraces:
                    case ParseReason.Check:
                        if (isCodeWinBuffer)
                        {
                            // Only code-window parses can ask for a dropdown refresh. Query-window
                            // parses always clear the request.
                            m_bUpdateDropDowns = src.ParseSourceCodeWindow();
                        }
                        else
                        {
                            src.ParseSourceQueryWindow();
                            m_bUpdateDropDowns = false;
                        }
                        foreach (TextSpan[] pair in src.Braces)
                        {
                            // Each Braces entry holds exactly two spans, the opening brace and its
                            // matching close.
                            req.Sink.MatchPair(pair[0], pair[1], 1);
                        }

                        foreach (TextSpan[] outline in src.Outlines)
                        {
                            if (req.Sink.HiddenRegions)
                            {
                                // A collapsible region runs from the start of the first outline
                                // span to the end of the second. For example, an outline of
                                // (3,0)-(3,5) and (9,0)-(9,4) hides from line 3 column 0 to line 9
                                // column 4.
                                TextSpan hiddenregion = new TextSpan();
                                hiddenregion.iStartIndex = outline[0].iStartIndex;
                                hiddenregion.iStartLine = outline[0].iStartLine;
                                hiddenregion.iEndIndex = outline[1].iEndIndex;
                                hiddenregion.iEndLine = outline[1].iEndLine;

                                // This is set only when at least one region is added, so an empty
                                // Outlines list leaves the existing hidden regions untouched.
                                req.Sink.ProcessHiddenRegions = true;
                                req.Sink.AddHiddenRegion(hiddenregion);
                            }
                        }
                        break;
                    case ParseReason.MethodTip:
                        int line = req.Line;
                        int col = req.Col;
                        TokenInfo info = new TokenInfo();
                        TokenInfo[] lineInfo = src.GetColorizer().GetLineInfo(src.GetTextLines(), line, src.ColorState);

                        if (lineInfo == null || lineInfo.Length == 0)
                            return scope;

                        // Get info about token at current location
                        int index = src.GetTokenInfoAt(lineInfo, col - 1, ref info);

                        // Return nothing if there is no token at current location
                        if (index < 0)
                            return scope;

                        // parenCount counts the unmatched "(" still to find while walking
                        // backwards. It starts at 1 because the caret is inside one call. Typing
                        // ")" ends the tip instead.
                        int parenCount = info.Trigger == TokenTriggers.ParameterEnd ? 0 : 1;

                        // Do nothing if current token is a closing )
                        if (parenCount == 0)
                            return scope;

                        Stack<TokenPosition> parameterPos = new Stack<TokenPosition>();
                        // Search backwards for matching ( and find method name
                        do
                        {
                            // When a line runs out, the walk continues from the last token of the
                            // previous line. It gives up once it passes line 0.
                            if (index < 0)
                            {
                                line--;
                                if (line < 0)
                                    return scope;

                                lineInfo = src.GetColorizer().GetLineInfo(src.GetTextLines(), line, src.ColorState);
                                // If there is no line info, index is set to 0, and the empty check
                                // below then returns.
                                index = lineInfo == null ? 0 : lineInfo.Length - 1;
                                continue;
                            }

                            // Return nothing if there is no token at current location
                            if (lineInfo == null || lineInfo.Length == 0)
                                return scope;

                            TokenInfo curToken = lineInfo[index];

                            // Put opening bracket on the stack if parenCount is zero
                            if ( ( curToken.Trigger & TokenTriggers.ParameterStart ) != 0 )
                            {
                                parenCount--;
                                if (0 == parenCount )
                                {
                                    // Only the "(" that brings the count to zero is recorded. That
                                    // is the opening paren of the call around the caret.
                                    parameterPos.Push(new TokenPosition(line, curToken.StartIndex));
                                }
                            }
                            // Put comma when parenCount is 1
                            else if ( (curToken.Trigger & TokenTriggers.ParameterNext ) != 0 )
                            {
                                if (1 == parenCount)
                                {
                                    // Only commas at the outer nesting level count as parameter
                                    // separators. For example, in f(a, g(b, c), d) the commas
                                    // inside g are skipped.
                                    parameterPos.Push(new TokenPosition(line, curToken.StartIndex));
                                }
                            }
                            else if ((curToken.Trigger & TokenTriggers.ParameterEnd ) != 0)
                            {
                                parenCount++;
                            }
                            // When the loop ends, index points at the token before the matching
                            // "(", which is taken to be the method name.
                            index--;
                        } while (parenCount > 0);

                        // Get Method info
                        if (index >= 0)
                        {
                            TokenInfo method = lineInfo[index];
                            TextSpan methodSpan = new TextSpan();
                            methodSpan.iStartLine = methodSpan.iEndLine = line;
                            methodSpan.iStartIndex = method.StartIndex;
                            // EndIndex is inclusive in TokenInfo, so 1 is added to get an
                            // exclusive span end.
                            methodSpan.iEndIndex = method.EndIndex + 1;

                            string methodNode = (string)src.GetText(methodSpan);
                            req.Sink.StartName(methodSpan, methodNode);
                            bool isStartParameters = true;
                            // Parse member parameters
                            while (parameterPos.Count > 0)
                            {
                                // Positions were pushed while walking backwards, so popping
                                // returns them in source order: "(" first, then each comma.
                                TokenPosition parameter = parameterPos.Pop();

                                methodSpan.iStartLine = methodSpan.iEndLine = parameter.Line;
                                methodSpan.iStartIndex = parameter.Column;
                                methodSpan.iEndIndex = parameter.Column + 1;

                                if (isStartParameters)
                                {
                                    isStartParameters = false;
                                    req.Sink.StartParameters(methodSpan);
                                }
                                else
                                {
                                    // EndParameters is reported only when the tip was triggered by
                                    // ")". In that case the last popped comma stands in for the
                                    // closing position.
                                    if (0 == parameterPos.Count && info.Trigger == TokenTriggers.ParameterEnd)
                                    {
                                        req.Sink.EndParameters(methodSpan);
                                        return scope;
                                    }
                                    else
                                        req.Sink.NextParameter(methodSpan);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // All parse errors are swallowed here. The caller still gets whatever scope was
                // built, or null if the failure happened before it was created.
                Debug.WriteLine("Exception Message: {0}", e.Message);
            }

            return scope;
        }

        /// <summary>
        /// Overrides the CreateDropDownHelper Function of the Base Class to return the OracleMLSDropdownBars collection
        /// </summary>
        /// <param name="forView">The active view for which the Type and Member dropdowns are to be created</param>
        /// <returns>TypeAndMemberDropdownBars collection</returns>
        public override TypeAndMemberDropdownBars CreateDropDownHelper(IVsTextView forView)
        {

            // The dropdown bars are created once per service, so forView is not used here.
            return new OracleMLSDropdownBars(this);
           
        }

        protected override void InitializeParser()
        {
           //nothing to do since there is no member variable to init
        }

    }
}
