using System;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;


namespace Oracle.VsDevTools
{
    /// <summary>
    /// ViewFilter custimized for the SQL Source Window and PLSQL Code Window
    /// </summary>
    public class OracleMLSViewFilter : ViewFilter
    {

        #region Local members
        /// <summary>
        /// The source is captured when the filter is constructed. Commands below go to this same
        /// source for the filter's whole lifetime.
        /// </summary>
        private Source m_source;
        private IVsTextView m_textView;
        #endregion
        #region Constructor

        /// <summary>
        /// Constructor for the ViewFilter customized for SQL Source Window
        /// and PLSQL Code Window
        /// </summary>
        /// <param name="mgr"></param>
        /// <param name="view"></param>
        public OracleMLSViewFilter(CodeWindowManager mgr, IVsTextView view)
            : base(mgr, view)
        {
            this.m_source = mgr.Source;
            this.m_textView = view;
        }
        #endregion

        #region Override Functions
        /// <summary>
        /// Overrides of the Viewfilter base class QueryCommand Status function for the commands routed to the source
        /// </summary>
        /// <param name="guidCmdGroup">Identifies the GUID of the command group </param>
        /// <param name="nCmdId">Identified the ID of the command</param>
        /// <returns></returns>
        protected override int QueryCommandStatus(ref Guid guidCmdGroup, uint nCmdId)
        {
            int hResult;
            // The cast only has meaning for the Std2K command group. Other groups fall through to
            // the base implementation.
            VSConstants.VSStd2KCmdID cmd = (VSConstants.VSStd2KCmdID)nCmdId;

            if (guidCmdGroup == VsMenus.guidStandardCommandSet2K)
            {

                switch ((int)cmd)
                {

                    case (int)(VSConstants.VSStd2KCmdID.COMMENTBLOCK):
                    case (int)VSConstants.VSStd2KCmdID.UP:
                    case (int)VSConstants.VSStd2KCmdID.DOWN:
                        // These three commands are always reported as enabled, whatever the state
                        // of the view, so that they get routed to HandlePostExec.
                        hResult = (int)OLECMDF.OLECMDF_ENABLED | (int)OLECMDF.OLECMDF_SUPPORTED;
                        break;

                    default:
                        hResult = base.QueryCommandStatus(ref guidCmdGroup, nCmdId);
                        break;

                }

            }
            else
            {
                hResult = base.QueryCommandStatus(ref guidCmdGroup, nCmdId);
            }
            return hResult;
        }

        /// <summary>
        /// Overrides of the Viewfilter base class HandlePostExec function for the commands routed to the source
        /// </summary>
        /// <param name="guidCmdGroup">Identifies the GUID of the command group </param>
        /// <param name="nCmdId">Identified the ID of the command</param>
        /// <param name="nCmdexecopt"></param>
        /// <param name="pvaIn"></param>
        /// <param name="pvaOut"></param>
        /// <param name="bufferWasChanged"></param>
        public override void HandlePostExec(ref Guid guidCmdGroup, uint nCmdId, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut, bool bufferWasChanged)
        {
            // Handle command processing in HandlePostExec function as LanguageService base class can't 
            // inspect ambiguous command 
            if (guidCmdGroup == VsMenus.guidStandardCommandSet2K)
            {
                VSConstants.VSStd2KCmdID cmd = (VSConstants.VSStd2KCmdID)nCmdId;

                switch ((int)cmd)
                {

                    case (int)(VSConstants.VSStd2KCmdID.COMMENTBLOCK):
                    case (int)VSConstants.VSStd2KCmdID.UP:
                    case (int)VSConstants.VSStd2KCmdID.DOWN:

                        // The commands go to the source with no typed character, which is passed
                        // as '\0'. The base post-exec handling is not run for them.
                        this.m_source.OnCommand(this.m_textView, cmd, '\0');
                        break;

                    default:
                        // Commands outside the Std2K group are never passed to the base
                        // HandlePostExec.
                        base.HandlePostExec(ref guidCmdGroup, nCmdId, nCmdexecopt, pvaIn, pvaOut, bufferWasChanged);
                        break;
                }
            }
        }

        /// <summary>
        /// Overrides the InnerExec function of the Base Class to supress the C++  command ( category = CMD_GRP_12 and cmd id = 150)executions 
        /// </summary>
        /// <param name="guidCmdGroup">The unique identifier of the group of commands in which the dropdown item is defined</param>
        /// <param name="nCmdId"> The unique identifier of the dropdown item</param>
        /// <param name="nCmdexecopt">not used</param>
        /// <param name="pvaIn">Not Used</param>
        /// <param name="pvaOut">Not used</param>
        /// <returns></returns>
        protected override int InnerExec(ref Guid guidCmdGroup, uint nCmdId, uint nCmdexecopt, System.IntPtr pvaIn, System.IntPtr pvaOut)
        {
            // 0 is S_OK. Returning it for the suppressed command tells the shell the command was
            // handled, so it never runs.
            int hResult = 0;

            // Supress C++ command ( category = CMD_GRP_12 and cmd id = 150) executions 
            if (guidCmdGroup != VsMenus.guidStandardCommandSet2K || nCmdId != 150)
                hResult = base.InnerExec(ref guidCmdGroup, nCmdId, nCmdexecopt, pvaIn, pvaOut);

            return hResult;
        }
        #endregion
    }
}
