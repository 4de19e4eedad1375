/*
 * Adjusts the command set of a SQL script text view. The constructor works inside one
 * BeginUpdate/EndUpdate batch on the document view's command target. It hooks the text view's
 * context-menu command and hides the NavigateTo and NextDocument commands. When the context-menu
 * command runs, the handler shows the document view's own context menu at the point given in the
 * command arguments.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.Drawing;

    using Microsoft.VisualStudio.Shell.Interop;

    internal class OracleVSGSqlScriptView : OracleVSGCodeViewBase
    {
        #region Member Variables
        private OracleVSGCmd m_cmdCtxMenu;
        #endregion

        #region Constructors
        public OracleVSGSqlScriptView(OracleScSqlScriptDocView uiv)
            : base(uiv)
        {
            // Intercept/Adjust command behavior here.
            OracleVSGCmdTarget t = uiv.CmdTarget;
            t.BeginUpdate();
            try
            {
                m_cmdCtxMenu = t.CreateCmd(OracleEXTVs.CLSID_CTextViewCommandGroup, (uint)Microsoft.VisualStudio.VSConstants.VSStd97CmdID.Code);
                m_cmdCtxMenu.Execed += OnCmdCtxMenu;      

                OracleVSGCmd cmd;
                cmd = t.CreateCmd(Microsoft.VisualStudio.VSConstants.VsStd12, (uint)Microsoft.VisualStudio.VSConstants.VSStd12CmdID.NavigateTo);
                cmd.Hidden = true;

                cmd = t.CreateCmd(OracleEXTVs.guidVSStd97, (uint)Microsoft.VisualStudio.VSConstants.VSStd97CmdID.NextDocument);
                cmd.Hidden = true;
            }
            finally
            {
                // Placed in finally so the update batch is closed even if a CreateCmd call throws.
                t.EndUpdate();
            }
        }
        #endregion Constructors

        #region IVsTextBufferExtension Events

        private void OnCmdCtxMenu(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                Point pt = Point.Empty;
                object[] rgArgs = args.Args;
                // The first two arguments become X and Y only when both are int or both are short.
                // Any other combination leaves the point at (0, 0).
                if (rgArgs != null && rgArgs.Length >= 2)
                {
                    object oX = rgArgs[0];
                    object oY = rgArgs[1];
                    if (oX is int && oY is int)
                    {
                        pt.X = (int)oX;
                        pt.Y = (int)oY;
                    }
                    else if (oX is short && oY is short)
                    {
                        pt.X = (int)(short)oX;
                        pt.Y = (int)(short)oY;
                    }
                }

                // DynamicUI context menu.
                OracleScSqlScriptDocView scscUiv = UIVDocView as OracleScSqlScriptDocView;
                // If UIVDocView is not an OracleScSqlScriptDocView, scscUiv is null and this line
                // throws. The catch below logs that exception instead of letting it propagate.
                OracleUILGlobal.VSGPkg.ShowContextMenu(scscUiv.CtxMenuGuid, scscUiv.CtxMenuId, pt, UIVDocView.CmdTarget);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
        }         
        #endregion IVsTextBufferExtension Events
    }
}
