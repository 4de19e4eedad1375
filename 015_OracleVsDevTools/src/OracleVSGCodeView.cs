using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Visual Studio Gateway adaptation for Code View.
    /// </summary>
    public class OracleVSGCodeView: OracleVSGCodeViewBase
    {
        /// <summary>
        /// Context menu command.
        /// </summary>
        private OracleVSGCmd m_cmdCtxMenu;

        /// <summary>
        /// Widget click command.
        /// </summary>
        private OracleVSGCmd m_cmdWidgetClick;

        /// <summary>
        /// Insert break point command.
        /// </summary>
        private OracleVSGCmd m_cmdInsertBreakpoint;

        /// <summary>
        /// Toggle break point command.
        /// </summary>
        private OracleVSGCmd m_cmdToggleBreakpoint;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="uivCodeView">Associated UI Verb CodeView.</param>
        public OracleVSGCodeView(OracleUIVCodeViewBase uivCodeView)
            : base(uivCodeView)
        {
            // The command target is taken from the UI verb view, not from this class, so the
            // hidden commands and handlers below attach to the view's own routing.
            OracleVSGCmdTarget cmdTarget = uivCodeView.CmdTarget;

            // Every command change below sits between BeginUpdate and EndUpdate, and the finally
            // block makes sure EndUpdate runs even if a CreateCmd call throws.
            cmdTarget.BeginUpdate();
            try
            {
                // Save, SaveAs, etc. are actually document editor commands.
                // Disable them.
                OracleVSGCmd cmd;
                cmd = cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 277u);
                cmd.Hidden = true;
                cmd = cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 278u);
                cmd.Hidden = true;
                cmd = cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 959u);
                cmd.Hidden = true;
                cmd.Enabled = false;

                // Context menu
                m_cmdCtxMenu = cmdTarget.CreateCmd(OracleEXTVs.CLSID_CTextViewCommandGroup, 102u);
                m_cmdCtxMenu.Execed += new OracleVSGCmdExecHandler(OnCmdCtxMenu);

                // Break point set/clear.
                // Alt+F9 is not recognized.
                m_cmdWidgetClick = cmdTarget.CreateCmd(OracleEXTVs.CMDSETID_StandardCommandSet2K, 101u);
                m_cmdWidgetClick.Execed += new OracleVSGCmdExecHandler(OnCmdWidgetMarginClick);

                // Built-in ToggleBreakpoint not recogonized because Alt+F9 keyboard accelerator not defined in our editor.
                m_cmdInsertBreakpoint = cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 66u);
                m_cmdInsertBreakpoint.Execed += new OracleVSGCmdExecHandler(OnCmdInsertBreakPoint);

                // Built-in ToggleBreakpoint
                m_cmdToggleBreakpoint = cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 255u);
                m_cmdToggleBreakpoint.Execed += new OracleVSGCmdExecHandler(OnCmdInsertBreakPoint);

                // With a solution already open there is no need for the add-in's insert command,
                // and the built-in toggle command takes over. The handler hides it again once it
                // has created a temporary solution.
                if (OracleUILGlobal.UILOE.VSGOE.IsSolutionOpen())
                {
                    m_cmdInsertBreakpoint.Hidden = true;
                }
            }
            finally
            {
                cmdTarget.EndUpdate();
            }
        }

        /// <summary>
        /// Shows the code view context menu at the position passed with the command.
        /// </summary>
        private void OnCmdCtxMenu(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                Point ptScreen = Point.Empty;

                object[] options = args.Args;
                // The screen position comes in as two variants that may be either int or short.
                // Any other shape leaves the point at Point.Empty, and the menu is still shown.
                if (options != null && options.Length >= 2)
                {
                    object varPointX = options[0];
                    object varPointY = options[1];

                    if (varPointX is int && varPointY is int)
                    {
                        ptScreen.X = (int)varPointX;
                        ptScreen.Y = (int)varPointY;
                    }
                    else if (varPointX is short && varPointY is short)
                    {
                        ptScreen.X = (short)varPointX;
                        ptScreen.Y = (short)varPointY;
                    }
                }

                // The cast is not checked. If the view is not a code view, codeView is null, the
                // next line throws, and the catch below only traces the exception.
                OracleUIVCodeViewBase codeView = UIVDocView as OracleUIVCodeViewBase;
                Guid ctxGuid = codeView.CtxMenuGuid;
                int ctxId = codeView.CtxMenuId;
                // An empty menu guid means the view has no menu of its own, so the standard text
                // view command group is used with the view's menu id.
                if (ctxGuid == Guid.Empty)
                {
                    ctxGuid = OracleEXTVs.CLSID_CTextViewCommandGroup;
                }

                OracleUILGlobal.VSGPkg.ShowContextMenu(ctxGuid, ctxId, ptScreen, UIVDocView.CmdTarget);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Moves the cursor to the clicked margin line and sets or clears a break point there.
        /// </summary>
        private void OnCmdWidgetMarginClick(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                object[] options = args.Args;
                // Both the argument count and the view type are checked before options[0] is cast
                // to int. A non-int first argument throws and is only traced.
                if (options != null && options.Length >= 2 && UIVDocView is OracleUIVCodeViewBase)
                {
                    // Position cursor at this line
                    EnvDTE.TextSelection selection = ((EnvDTE._DTE)OracleUILGlobal.VSGPkg.ServiceProvider.GetDTE()).ActiveDocument.Selection as EnvDTE.TextSelection;
                    // The margin reports a zero-based line, while GotoLine counts from one. A
                    // click on margin line 0 moves the caret to line 1.
                    selection.GotoLine((int)options[0] + 1, false);
                    // Set/clear breakpoint
                    OnCmdInsertBreakPoint(this,
                        new OracleVSGCmdExecArgs(m_cmdInsertBreakpoint,
                                OracleVSGCmdExecBehavior.Default
                            ));
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Sets or clears a break point, creating a temporary solution first if none is open.
        /// </summary>
        internal void OnCmdInsertBreakPoint(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                // Make sure a solution is open
                bool bSolutionOpen = OracleUILGlobal.UILOE.VSGOE.IsSolutionOpen();
                // Creating the solution and then adding the project must happen in that order,
                // because the project is added to the solution just created.
                if (!bSolutionOpen)
                {
                    // Create a solution and a project so that Visual Studio can handle debug symbols
                    // for PL/SQL files.
                    IVsSolution vsSol = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();
                    OracleUILGlobal.UILOE.VSGOE.CreateTempSolution(vsSol);
                    OracleUILGlobal.UILOE.VSGOE.AddVirtualProject(vsSol);

                    // Once a solution exists the insert command is hidden, which matches the state
                    // the constructor sets up when a solution was already open.
                    UIVDocView.CmdTarget.BeginUpdate();
                    m_cmdInsertBreakpoint.Hidden = true;
                    UIVDocView.CmdTarget.EndUpdate();
                }

                // The view is made visible before the global command is sent, because the
                // dispatcher acts on the active document.
                UIVDocView.VSGDocView.SetVisible(true, true);
                IOleCommandTarget vsGlobalCmdTarget = OracleUILGlobal.VSGPkg.ServiceProvider.GetService(
                        typeof(SUIHostCommandDispatcher),
                        typeof(IOleCommandTarget)
                    ) as IOleCommandTarget;
                Guid stdCmdGuid = OracleEXTVs.guidVSStd97;
                // The command is routed through the host dispatcher, not this view's command
                // target, so the IDE's own breakpoint handling runs. If the service is missing,
                // the null reference is caught and traced.
                vsGlobalCmdTarget.Exec(ref stdCmdGuid,
                    375u,
                    (uint)OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT,
                    IntPtr.Zero,
                    IntPtr.Zero
                    );
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine("Exception is " + e.Message);
            }
            return;
        }
    }
}
