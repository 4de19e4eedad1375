using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.Runtime.InteropServices;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// This is the Oracle SQL Language Service which deals with
  /// Oracle SQL files.
  /// </summary>
  [Guid("D2903F25-77A6-4D1B-B7DA-EBFDBDB05368")]
  public class OracleMLSSQLLanguageService : OracleMLSLanguageService
  {
    /// <summary>
    /// Gets the name of the language.
    /// </summary>
    /// <returns> the name of the language</returns>
    public override string Name
    {
      get
      {
        return "Oracle SQL";
      }
    }


    /// <summary>
    /// Gets the language preferences.
    /// </summary>
    /// <returns> the language preferences.
    /// </returns>
    public override LanguagePreferences GetLanguagePreferences()
    {
      // Preferences are built and initialised once, keyed by this service's GUID and name, then
      // reused for every later call.
      if (m_LangPreferences == null)
      {
        m_LangPreferences = new LanguagePreferences(this.Site, typeof(OracleMLSSQLLanguageService).GUID, this.Name);
        m_LangPreferences.Init();
      }
      return m_LangPreferences;
    }


    /// <summary>
    /// Gets the scanner.
    /// </summary>
    /// <param name="buffer">the text buffer</param>
    /// <returns></returns>
    public override IScanner GetScanner(IVsTextLines buffer)
    {
      // One scanner is shared by all buffers; the buffer argument is not used when creating it.
      if (m_scanner == null)
      {
        m_scanner = new OracleMLSScanner(false);
      }
      return m_scanner;
    }


    /// <summary>
    /// Creates the source.
    /// </summary>
    /// <param name="buffer"></param>
    /// <returns></returns>
    public override Source CreateSource(IVsTextLines buffer)
    {
      return new OracleMLSSQLSource(this, buffer, this.GetColorizer(buffer));
    }


    /// <summary>
    /// Parses the source.
    /// </summary>
    /// <param name="req">The req.</param>
    /// <returns></returns>
    public override AuthoringScope ParseSource(ParseRequest req)
    {
      // Parsing always works on the last active view's source, whatever buffer the request came
      // from. That source must be an OracleMLSSQLSource or null; any other Source type makes this
      // cast throw.
      OracleMLSSQLSource lastActiveSource = (OracleMLSSQLSource)this.GetSource(this.LastActiveTextView);
      OracleMLSAuthoringScope authoringScope = new OracleMLSAuthoringScope(lastActiveSource);

      // With empty request text or no active source, an empty scope is returned and no outlining
      // is done.
      if ((false == string.IsNullOrEmpty(req.Text)) && (lastActiveSource != null))
      {
        switch (req.Reason)
        {
          // Only these brace and check reasons rebuild the outlines; every other reason just
          // returns the scope.
          case ParseReason.HighlightBraces:
          case ParseReason.MemberSelectAndHighlightBraces:
          case ParseReason.MatchBraces:
          case ParseReason.Check:
            {
              lastActiveSource.ParseSourceSQLFile();
              foreach (TextSpan[] spanArr in lastActiveSource.Outlines)
              {
                if (req.Sink.HiddenRegions)
                {
                  TextSpan span = new TextSpan();
                  span.iStartIndex = spanArr[0].iStartIndex;
                  span.iStartLine = spanArr[0].iStartLine;
                  span.iEndIndex = spanArr[1].iEndIndex;
                  span.iEndLine = spanArr[1].iEndLine;
                  // This is set only when at least one outline is added and the sink accepts
                  // hidden regions.
                  req.Sink.ProcessHiddenRegions = true;
                  req.Sink.AddHiddenRegion(span);
                }
              }

              break;
            }
        }
      }
      return authoringScope;
    }


    /// <summary>
    /// Creates the drop down helper.
    /// </summary>
    /// <param name="forView">for view.</param>
    /// <returns></returns>
    public override TypeAndMemberDropdownBars CreateDropDownHelper(IVsTextView forView)
    {
      return base.CreateDropDownHelper(forView);
    }


    /// <summary>
    /// On idle event driver.
    /// </summary>
    /// <param name="periodic">whether periodic or not</param>
    public override void OnIdle(bool periodic)
    {
      // Idle work runs only while a view is active and its window still has a handle, so nothing
      // runs against a view whose window is gone.
      if ((this.LastActiveTextView != null) && (this.LastActiveTextView.GetWindowHandle() != System.IntPtr.Zero))
      {
        base.OnIdle(periodic);
      }
    }
  }


  /// <summary>
  /// A view filter that passes left click, up and down from the standard 2K command set to the
  /// source's OnCommand after the editor has run them.
  /// </summary>
  public class OracleMLSViewFilter : ViewFilter
  {

    #region Data Members...

    private Source m_source;

    private IVsTextView m_textView;

    #endregion Data Members...


    #region ctor...

    /// <summary>
    /// ctor...
    /// </summary>
    public OracleMLSViewFilter(CodeWindowManager mgr, IVsTextView view) : base(mgr, view)
    {
      m_source = mgr.Source;
      m_textView = view;
    }

    #endregion ctor...


    #region ViewFilter Overrides...

    /// <summary>
    /// Handles status of user input VS commands...
    /// </summary>
    /// <param name="guidCmdGroup">command group</param>
    /// <param name="nCmdId">command id</param>
    /// <returns>the command status</returns>
    protected override int QueryCommandStatus(ref Guid guidCmdGroup, uint nCmdId)
    {
      VSConstants.VSStd2KCmdID cmd = (VSConstants.VSStd2KCmdID)nCmdId;
      // These three commands are reported as enabled and supported, so the editor sends them
      // through this filter and HandlePostExec sees them.
      if (VsMenus.guidStandardCommandSet2K == guidCmdGroup)
        if ((cmd == VSConstants.VSStd2KCmdID.ECMD_LEFTCLICK)
          || (cmd == VSConstants.VSStd2KCmdID.UP)
          || (cmd == VSConstants.VSStd2KCmdID.DOWN)
          )
          return (int)(OLECMDF.OLECMDF_ENABLED | OLECMDF.OLECMDF_SUPPORTED);

      return base.QueryCommandStatus(ref guidCmdGroup, nCmdId);
    }


    /// <summary>
    /// Handles user inputted VS commands.
    /// </summary>
    /// <param name="guidCmdGroup">command group</param>
    /// <param name="nCmdId">command id</param>
    /// <param name="nCmdexecopt">execution option</param>
    /// <param name="pvaIn">input parameters unwrapped</param>
    /// <param name="pvaOut">input parameters wrapped</param>
    /// <param name="bufferWasChanged">editor reflects the change in result</param>
    public override void HandlePostExec(ref Guid guidCmdGroup, uint nCmdId, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut, bool bufferWasChanged)
    {
      // Commands outside the standard 2K set reach neither OnCommand nor the base post-exec
      // handler.
      if (VsMenus.guidStandardCommandSet2K == guidCmdGroup)
      {
        VSConstants.VSStd2KCmdID cmd = (VSConstants.VSStd2KCmdID)nCmdId;
        if ((cmd == VSConstants.VSStd2KCmdID.ECMD_LEFTCLICK)
          || (cmd == VSConstants.VSStd2KCmdID.UP)
          || (cmd == VSConstants.VSStd2KCmdID.DOWN)
          )
        {
          // These commands carry no typed character, so '\0' is passed.
          m_source.OnCommand(m_textView, cmd, '\0');
          // Returning here skips the base post-exec handling for these three commands.
          return;
        }
        base.HandlePostExec(ref guidCmdGroup, nCmdId, nCmdexecopt, pvaIn, pvaOut, bufferWasChanged);
      }
    }


    /// <summary>
    /// Sends commands to the editor.
    /// </summary>
    /// <param name="guidCmdGroup">command group</param>
    /// <param name="nCmdId">command id</param>
    /// <param name="nCmdexecopt">command option</param>
    /// <param name="pvaIn">In parameter unwrapped</param>
    /// <param name="pvaOut">Out parameter wrapped</param>
    /// <returns>the result of running the command</returns>
    protected override int InnerExec(ref Guid guidCmdGroup,
                                     uint nCmdId,
                                     uint nCmdexecopt,
                                     IntPtr pvaIn,
                                     IntPtr pvaOut)
    {
      // A filtered left click returns 0 (S_OK) without being executed.
      int hr = 0;

      // Left clicks of the standard editor command set are not passed on; all other commands are.
      if ((VsMenus.guidStandardCommandSet2K != guidCmdGroup) ||
          (nCmdId != (uint)VSConstants.VSStd2KCmdID.ECMD_LEFTCLICK))
      {
        hr = base.InnerExec(ref guidCmdGroup, nCmdId, nCmdexecopt, pvaIn, pvaOut);
      }

      return hr;
    }
    #endregion ViewFilter Overrides ...
  }
}
