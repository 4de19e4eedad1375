using System;
using System.Linq;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// class OracleMLSSQLLanguageService - inherits from OracleMLSLanguageService base class
    /// and overrides the Name property to return the appropriate value.
    /// GUID identifies the SQL language service
    /// Documents the functions declared in the Microsoft.VisualStudio.Package.LanguageService 
    /// Base Class that have been overridden.
    /// </summary>
    [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    [Guid("D2903F25-77A6-4D1B-B7DA-EBFDBDB05368")]
    public class OracleMLSSQLLanguageService : OracleMLSLanguageService
    {

        #region Public properties

        /// <summary>
        /// Returns the Name of the LanguageService
        /// </summary>
        public override string Name
        {
            get { return "Oracle SQL"; }
        }
        #endregion

        /// <summary>
        /// Overrides the LangPreferences of the Base Class to return SQL specific preferences object
        /// </summary>
        /// <returns></returns>
        public override LanguagePreferences GetLanguagePreferences()
        {
           if ( m_LangPreferences == null )
           {
              m_LangPreferences =  new LanguagePreferences( base.Site, typeof(OracleMLSSQLLanguageService).GUID, this.Name );
              m_LangPreferences.Init();
           }
           return m_LangPreferences;
        }
        
        /// <summary>
        /// Overrides the GetScanner Function of the Base Class to return SQL specific Lex Scanner object
        /// </summary>
        /// <param name="buffer">The TextBuffer obect for which the scanner object is required</param>
        /// <returns>IScanner</returns>
        public override IScanner GetScanner(IVsTextLines buffer)
        {
            // A single scanner is shared by every SQL buffer. The false argument selects SQL
            // scanning rather than PL/SQL.
            if (m_scanner == null)
                m_scanner = new OracleMLSScanner( false );

            return m_scanner;
        }

        /// <summary>
        /// Overrides the CreateSource Function of the Base Class to return SQL Source object
        /// creates and returns the language specific source object size OracleMLSSQLSource contains
        /// Authoring Scope custimized for SQL query window
        /// </summary>
        /// <param name="buffer">The TextBuffer for which the source object is needed</param>
        /// <returns>Source object</returns>
        public override Source CreateSource(IVsTextLines buffer)
        {
            return new OracleMLSSQLSource(this, buffer, GetColorizer(buffer));
        }

        /// <summary>
        /// Overrides the ParseSource Function of the Base Class to parse the source based on parse request
        /// creates and returns an Authoring scope object based on parse reason
        /// </summary>
        /// <param name="req">The request object specifying why the parse is needed</param>
        /// <returns>Autorhing Scope object</returns>
        public override AuthoringScope ParseSource(ParseRequest req)
        {
            // The source comes from the view that made the request.
            OracleMLSSQLSource src = (OracleMLSSQLSource)GetSource(req.View);
            // The scope is created before the empty-text and null checks, so the caller always
            // receives a non-null scope.
            AuthoringScope scope = new OracleMLSAuthoringScope(src);

            // Empty text or a missing source returns the empty scope without parsing.
            if (string.IsNullOrEmpty(req.Text) || (src == null))
                return scope;


            switch (req.Reason)
            {
                case ParseReason.HighlightBraces:
                case ParseReason.MemberSelectAndHighlightBraces:
                case ParseReason.MatchBraces:
                case ParseReason.Check:
                    // SQL files only produce outlines. Brace matching and method tips are not
                    // reported for this language, and every other parse reason is ignored.
                    src.ParseSourceSQLFile();
                    foreach (TextSpan[] outline in src.Outlines)
                    {
                        if (req.Sink.HiddenRegions)
                        {
                            // The hidden region spans from the start of outline[0] to the end of
                            // outline[1], the same pairing the PL/SQL service uses.
                            TextSpan hiddenregion = new TextSpan();
                            hiddenregion.iStartIndex = outline[0].iStartIndex;
                            hiddenregion.iStartLine = outline[0].iStartLine;
                            hiddenregion.iEndIndex = outline[1].iEndIndex;
                            hiddenregion.iEndLine = outline[1].iEndLine;

                            // This is set only when a region is actually added. An empty outline
                            // list leaves the existing regions alone.
                            req.Sink.ProcessHiddenRegions = true;
                            req.Sink.AddHiddenRegion(hiddenregion);
                        }
                    }
                    break;
             }
            return scope;
        }

        /// <summary>
        /// Overrides the CreateDropDownHelper Function of the Base Class to return the Base Class implementation 
        /// of TypeAndMemberDropdownBars collection
        /// </summary>
        /// <param name="forView">The active view for which the Type and Member dropdowns are to be created</param>
        /// <returns>TypeAndMemberDropdownBars collection</returns>
        public override TypeAndMemberDropdownBars CreateDropDownHelper(IVsTextView forView)
        {
           // Only the base dropdown helper is used. There are no custom type and member bars for
           // SQL.
           return base.CreateDropDownHelper( forView );
        }

        /// <summary>
        /// Overrides the OnIdle function of the Base Class to look for updates in the heirarchy and member dropdowns
        /// </summary>
        /// <param name="periodic"></param>
        public override void OnIdle(bool periodic)
        {
           // The base idle work is skipped until the last active view exists and has a live window
           // handle. SQL windows never request a dropdown refresh.
           if ( LastActiveTextView != null && LastActiveTextView.GetWindowHandle() != IntPtr.Zero )
           {
              base.OnIdle(periodic);
           }
        }

    }
}
