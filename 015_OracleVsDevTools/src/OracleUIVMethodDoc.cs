/*
 * Editor view for a method document that adds compile, run and debug commands to the code view's
 * command target. It keeps the visibility of those commands in step with whether the document can
 * be debugged and whether the debugger is running. OnInitCmdTarget creates the commands and wires
 * each one to a handler that forwards to the document; the debug commands exist only for recent
 * enough database versions. The constructor and OnCanDebugProgramChanged apply the same enable and
 * hide rules, the latter on every CanDebugProgramChanged notification until Dispose unsubscribes.
 * A parse-complete handler focuses a package method once the language service has parsed this
 * view's source.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.VisualStudio.TextManager.Interop;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    public class OracleUIVMethodDoc : OracleUIVCodeViewBase
    {
        private RichTextBox m_richTextBox;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Command fields stay null when OnInitCmdTarget did not create them, so every state update
        /// checks each one for null.
        /// </summary>
        private OracleVSGCmd m_cmdOracleCompile;
        private OracleVSGCmd m_cmdOracleCompileDebug;
        private OracleVSGCmd m_cmdOracleStepInto;
        private OracleVSGCmd m_cmdOracleRunDebug;
        private OracleVSGCmd m_cmdOracleRun;

        /// <summary>
        /// Held for PackagMethodToNavigate; this view only stores and returns it.
        /// </summary>
        Oracle.Management.Omo.OmoObject m_omoPkgMethObj = null;

        /// <summary>
        /// Builds an editable, fill-docked rich text box loaded from the document's TextData; the
        /// cast requires UILDocData to be an OracleUILMethodDoc.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_richTextBox = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // m_richTextBox
            // 
            this.m_richTextBox.AcceptsTab = true;
            this.m_richTextBox.AllowDrop = true;
            this.m_richTextBox.AutoSize = true;
            this.m_richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_richTextBox.DetectUrls = false;
            this.m_richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_richTextBox.Location = new System.Drawing.Point(0, 0);
            this.m_richTextBox.Name = "m_richTextBox";
            this.m_richTextBox.ReadOnly = false;
            this.m_richTextBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_richTextBox.Size = new System.Drawing.Size(292, 266);
            this.m_richTextBox.TabIndex = 0;
            this.m_richTextBox.WordWrap = true;
            this.m_richTextBox.Text = ((OracleUILMethodDoc)UILDocData).TextData;
            // 
            // OracleUIVMethodDoc
            // 
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.m_richTextBox);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);
        }

        public OracleUIVMethodDoc()
        {
        }

        public OracleUIVMethodDoc(OracleUILMethodDoc uilMethodDoc) : base(uilMethodDoc)
        {
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            m_ctxMenuId = 4168;

            // Run, step-into and run-debug are shown only when the document can be debugged; the
            // compile commands are shown only while the debugger is not running.
            bool canDebug = (uilMethodDoc != null) && uilMethodDoc.CanDebugProgram;
            bool dbgrRunning = OracleUILGlobal.VSGPkg.IsDebuggerRunning;

            // BeginUpdate and EndUpdate wrap the batch of state changes, and the finally block
            // keeps them paired even if a setter throws.
            m_cmdTarget.BeginUpdate();

            try
            {
                if (m_cmdOracleStepInto != null)
                {
                    m_cmdOracleStepInto.Enabled = canDebug;
                    m_cmdOracleStepInto.Hidden = !canDebug;
                }

                if (m_cmdOracleRunDebug != null)
                {
                    m_cmdOracleRunDebug.Enabled = canDebug;
                    m_cmdOracleRunDebug.Hidden = !canDebug;
                }

                if (m_cmdOracleRun != null)
                {
                    m_cmdOracleRun.Enabled = canDebug;
                    m_cmdOracleRun.Hidden = !canDebug;
                }

                if (m_cmdOracleCompile != null)
                {
                    m_cmdOracleCompile.Enabled = !dbgrRunning;
                    m_cmdOracleCompile.Hidden = dbgrRunning;
                }

                if (m_cmdOracleCompileDebug != null)
                {
                    OracleUILMethodDoc omd = (OracleUILMethodDoc) uilMethodDoc;
                    // For nested tables and varrays, compile-debug keeps the hidden, disabled
                    // state set in OnInitCmdTarget instead of being shown here.
                    if (omd.ObjectType != OracleUILObjectType.NestedTable &&
                        omd.ObjectType != OracleUILObjectType.Varray)
                    {
                        m_cmdOracleCompileDebug.Enabled = !dbgrRunning;
                        m_cmdOracleCompileDebug.Hidden = dbgrRunning;
                    }
                }
            }
            finally
            {
                m_cmdTarget.EndUpdate();
            }

            // Subscribes so the same rules are applied again whenever debuggability changes;
            // Dispose removes this handler.
            uilMethodDoc.CanDebugProgramChanged += new EventHandler(OnCanDebugProgramChanged);
        }

        protected override void OnInitCmdTarget()
        {

            OracleUILMethodDoc uilMethodDoc = (OracleUILMethodDoc)m_uilDocData;
            OracleUILConnCtx uilConnCtx = uilMethodDoc.ConnCtx;
            // Without a connection context no Oracle compile or run commands are created, and
            // their fields stay null.
            if (uilConnCtx != null)
            {
                m_cmdOracleCompile = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 35u);
                m_cmdOracleCompile.Execed += new OracleVSGCmdExecHandler(OnCmdCompileExeced);

                m_cmdOracleRun = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 33u);
                m_cmdOracleRun.Execed += new OracleVSGCmdExecHandler(OnCmdRunExeced);

                // Compile-debug, step-into and run-debug are added only when the connected
                // database version is at least Ora9iR2.
                if (uilConnCtx.UILConn.OmoConn.DBVersion >= DatabaseVersion.Ora9iR2)
                {
                    m_cmdOracleCompileDebug = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 61u);
                    m_cmdOracleCompileDebug.Execed += 
                        new OracleVSGCmdExecHandler(OnCmdCompileDebugExeced);
                    m_cmdOracleCompileDebug.On = true;

                    if ((uilMethodDoc != null) &&
                        ((uilMethodDoc.ObjectType == OracleUILObjectType.NestedTable) ||
                         (uilMethodDoc.ObjectType == OracleUILObjectType.Varray)))
                    {
                        m_cmdOracleCompileDebug.Hidden = true;
                        m_cmdOracleCompileDebug.Enabled = false;
                    }

                    m_cmdOracleStepInto = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 60u);
                    m_cmdOracleStepInto.Execed += new OracleVSGCmdExecHandler(OnCmdStepIntoExeced);

                    m_cmdOracleRunDebug = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 67u);
                    m_cmdOracleRunDebug.Execed += new OracleVSGCmdExecHandler(OnCmdRunDebugExeced);
                }
            }

            // These three commands from the standard command sets are registered disabled and
            // hidden for this view, whether or not a connection exists.
            OracleVSGCmd omoCmd1 = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 251u);
            omoCmd1.Enabled = false;
            omoCmd1.Hidden = true;

            OracleVSGCmd omoCmd2 = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 258u);
            omoCmd2.Enabled = false;
            omoCmd2.Hidden = true;

            OracleVSGCmd omoCmd3 = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSGoToAssembly, 263u);
            omoCmd3.Enabled = false;
            omoCmd3.Hidden = true;

            base.OnInitCmdTarget();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The as-cast gives null when the document data is absent or of another type, and
                // then the unsubscribe is skipped.
                OracleUILMethodDoc uilMethodDoc =
                    (OracleUILMethodDoc)(m_uilDocData as OracleUILMethodDoc);
                if (uilMethodDoc != null)
                {
                    // Removing with a new delegate works because delegates with the same target
                    // and method compare equal.
                    uilMethodDoc.CanDebugProgramChanged -= new EventHandler(OnCanDebugProgramChanged);
                }
            }

            // Cleared commands are skipped by the null checks in OnCanDebugProgramChanged.
            m_cmdOracleStepInto = null;
            m_cmdOracleRunDebug = null;
            m_cmdOracleRun = null;

            base.Dispose(disposing);
        }

        private void OnCmdStepIntoExeced(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILMethodDoc uilMethodDoc = m_uilDocData as OracleUILMethodDoc;
            if (uilMethodDoc == null)
                return;
            uilMethodDoc.StepInto();
        }

        private void OnCmdRunDebugExeced(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILMethodDoc uilMethodDoc = m_uilDocData as OracleUILMethodDoc;
            if (uilMethodDoc == null)
                return;
            uilMethodDoc.RunDebug();
        }

        private void OnCmdRunExeced(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILMethodDoc uilMethodDoc = m_uilDocData as OracleUILMethodDoc;
            if (uilMethodDoc == null)
            {
                return;
            }
            uilMethodDoc.LaunchRunDialog(sender, args);
        }

        private void OnCanDebugProgramChanged(object sender, EventArgs e)
        {
            // Ignores notifications once the command target is gone.
            if (m_cmdTarget == null)
                return;

            OracleUILMethodDoc uilMethodDoc = m_uilDocData as OracleUILMethodDoc;
            bool canDebug = uilMethodDoc.CanDebugProgram;
            bool dbgrRunning = OracleUILGlobal.VSGPkg.IsDebuggerRunning;

            m_cmdTarget.BeginUpdate();

            try
            {
                if (m_cmdOracleStepInto != null)
                {
                    m_cmdOracleStepInto.Enabled = canDebug;
                    m_cmdOracleStepInto.Hidden = !canDebug;
                }

                if (m_cmdOracleRunDebug != null)
                {
                    m_cmdOracleRunDebug.Enabled = canDebug;
                    m_cmdOracleRunDebug.Hidden = !canDebug;
                }

                if (m_cmdOracleRun != null)
                {
                    m_cmdOracleRun.Enabled = canDebug;
                    m_cmdOracleRun.Hidden = !canDebug;
                }

                if (m_cmdOracleCompile != null)
                {
                    m_cmdOracleCompile.Enabled = !dbgrRunning;
                    m_cmdOracleCompile.Hidden = dbgrRunning;
                }

                // The same varray and nested-table exclusion as in the constructor, so
                // compile-debug stays hidden for those types.
                if (m_cmdOracleCompileDebug != null &&
                    uilMethodDoc.ObjectType != OracleUILObjectType.Varray &&
                    uilMethodDoc.ObjectType != OracleUILObjectType.NestedTable)
                {

                    m_cmdOracleCompileDebug.Enabled = !dbgrRunning;
                    m_cmdOracleCompileDebug.Hidden = dbgrRunning;
                }
            }
            finally
            {
                m_cmdTarget.EndUpdate();
            }
        }

        private void OnCmdCompileExeced(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILMethodDoc uilMethodDoc = m_uilDocData as OracleUILMethodDoc;
            if (uilMethodDoc == null)
                return;
            // Compile and compile-debug both call the static CompileNode with the document's
            // connection and object, and differ only in compile type.
            OracleUILMethodDoc.CompileNode(uilMethodDoc.ConnCtx,
                uilMethodDoc.OmoObject, OracleVSPLSCompileType.Compile, uilMethodDoc);
        }

        private void OnCmdCompileDebugExeced(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILMethodDoc uilMethodDoc = m_uilDocData as OracleUILMethodDoc;
            if (uilMethodDoc == null)
                return;
            OracleUILMethodDoc.CompileNode(uilMethodDoc.ConnCtx,
                uilMethodDoc.OmoObject, OracleVSPLSCompileType.CompileDebug, uilMethodDoc);
        }


        // Don't need to override methods to save document or to determine if document is dirty, 
        // since base class implementation is enough.


        
        #region Functions to suppot"GO To Definition"(F12). 
        internal OmoObject PackagMethodToNavigate
        {
            get { return m_omoPkgMethObj; }
            set { m_omoPkgMethObj = value; }
        }

        /// <summary>
        /// Finds the code window and text buffer behind this view's frame, gets the
        /// language-service source for that buffer, and acts only if the parsed file is that
        /// source's file.
        /// </summary>
        internal void OnSourceParsingCompleted(object sender, 
            OracleMLSPLSQLLanguageService.ParseCompleteEventArgs e)
        {
            Microsoft.VisualStudio.TextManager.Interop.IVsCodeWindow codeWindow = null;
            if (OracleEXTCom.FAILED(OracleVSGHelper.GetCodeWindowFromWindowFrame(VSGDocView.VsWinFrame,
                                out codeWindow)))
            {
                // Early returns keep the subscription, so a later parse can still complete the
                // navigation.
                return;
            }

            Microsoft.VisualStudio.TextManager.Interop.IVsTextLines textLines = null;
            if (OracleEXTCom.FAILED(codeWindow.GetBuffer(out textLines)))
            {
                return;
            }

            OracleMLSPLSQLSource source = OracleUILGlobal.VSGPkg.PLSQLLanguageService.GetSource(textLines)
                                          as OracleMLSPLSQLSource;
            if ((source == null) || !source.GetFilePath().Equals(e.FileName))
            {
                return;
            }//if

            // After the method is focused, the handler detaches itself so that later parses of the
            // file do not repeat the navigation.
            OracleUILMethodDoc.SetFocusOnPackageMethodAfterParse(this, codeWindow, source);

            ((OracleMLSPLSQLLanguageService)source.LanguageService).ParseCompleted -=
                new OracleMLSPLSQLLanguageService.ParseCompleteEventHandler(OnSourceParsingCompleted);
        }//OnSourceParsingCompleted
        #endregion
    }
}
