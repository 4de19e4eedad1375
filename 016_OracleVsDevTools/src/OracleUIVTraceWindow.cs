/*
 * Hosts a read-only rich text box in a document view, where trace text is appended and can be
 * copied, selected or cleared. Text passed to DisplayText from another thread is held in a locked
 * StringBuilder. It is written out, ahead of the new text, on the next DisplayText call made on
 * the UI thread. UI-thread text is appended directly, and the view is made visible first if
 * needed. Copy and Select All are wired both to the standard commands registered in
 * OnInitCmdTarget and to a context menu built in each constructor, which also offers Clear All.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Summary description for OracleUITraceWindow.
    /// </summary>
    public class OracleUIVTraceWindow : OracleUIVDocViewBase
    {
    
        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ContextMenu m_contextMenu;

        private System.Windows.Forms.MenuItem m_copyMenuItem;
        private System.Windows.Forms.MenuItem m_selectAllMenuItem;
        private System.Windows.Forms.MenuItem m_clearAllMenuItem;

        /// <summary>
        /// Created on the first off-thread call and kept afterwards; after each flush it is emptied
        /// rather than released.
        /// </summary>
        private System.Text.StringBuilder      m_textBufferStrBldr;

        /// <summary>
        /// Guards m_textBufferStrBldr, which other threads append to and the UI thread reads and
        /// empties.
        /// </summary>
        private readonly object m_textBufferLock = new object();

        private System.Windows.Forms.RichTextBox m_richTextBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleUIVTraceWindow"/> class.
        /// </summary>
        public OracleUIVTraceWindow()
        {
            // Builds the same three-item context menu as the internal constructor, but without a
            // UIL object passed to the base.
            this.InitializeComponent();
            this.m_contextMenu = new System.Windows.Forms.ContextMenu();

            this.m_copyMenuItem = new System.Windows.Forms.MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionCopy));
            this.m_copyMenuItem.Click += new System.EventHandler(OnCtxMenuCmdCopy);
            this.m_contextMenu.MenuItems.Add(this.m_copyMenuItem);            

            this.m_selectAllMenuItem = new System.Windows.Forms.MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionSelectAll));
            this.m_selectAllMenuItem.Click += new System.EventHandler(OnCtxMenuCmdSelectAll);
            this.m_contextMenu.MenuItems.Add(this.m_selectAllMenuItem);
            
            this.m_clearAllMenuItem = new System.Windows.Forms.MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionClearAll));
            this.m_clearAllMenuItem.Click += new System.EventHandler(OnCtxMenuCmdClearAll);
            this.m_contextMenu.MenuItems.Add(this.m_clearAllMenuItem);

            this.m_richTextBox.ContextMenu = this.m_contextMenu;    
        }

        private void richTextBox1_TextChanged(object sender, System.EventArgs e)
        {
        }   

        /// <summary>
        /// Turns off the base view's preview SQL button and save panel before building the context
        /// menu.
        /// </summary>
        internal OracleUIVTraceWindow(OracleUILTraceWindow uilTraceWindow)
            : base(uilTraceWindow)
        {
            this.InitializeComponent();
            // Initialize data members and any other work for a new instance of this class
            HasPreviewSqlButton = false;
            HasSavePanel = false;


            this.m_contextMenu = new System.Windows.Forms.ContextMenu();

            this.m_copyMenuItem = new System.Windows.Forms.MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionCopy));
            this.m_copyMenuItem.Click += new System.EventHandler(OnCtxMenuCmdCopy);
            this.m_contextMenu.MenuItems.Add(this.m_copyMenuItem);            

            this.m_selectAllMenuItem = new System.Windows.Forms.MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionSelectAll));
            this.m_selectAllMenuItem.Click += new System.EventHandler(OnCtxMenuCmdSelectAll);
            this.m_contextMenu.MenuItems.Add(this.m_selectAllMenuItem);
            
            this.m_clearAllMenuItem = new System.Windows.Forms.MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionClearAll));
            this.m_clearAllMenuItem.Click += new System.EventHandler(OnCtxMenuCmdClearAll);
            this.m_contextMenu.MenuItems.Add(this.m_clearAllMenuItem);

            this.m_richTextBox.ContextMenu = this.m_contextMenu;           
        }

        /// <summary>
        /// Registers handlers for the standard Copy and Select All commands, so those commands act
        /// on this window's text box.
        /// </summary>
        protected override void OnInitCmdTarget()
        {
            Oracle.VsDevTools.OracleVSGCmd cmd;

            cmd = CmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, (uint)OracleEXTVSCmd.ecmdidCopy);
            cmd.Execed += new OracleVSGCmdExecHandler(OnCmdCopy);

            cmd = CmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, (uint)OracleEXTVSCmd.ecmdidSelectAll);
            cmd.Execed += new OracleVSGCmdExecHandler(OnCmdSelectAll);
        }

        // DisplayTextMethod and DisplayText are here to solve a thread synchronization issue.
        internal void DisplayTextMethod(string text)
        {
            // Makes the document view visible before appending, so new trace text appears even if
            // the window was hidden.
            if (!VSGDocView.Visible)
                VSGDocView.SetVisible(true, false);

            this.m_richTextBox.AppendText(text);
            this.m_richTextBox.ScrollToCaret();
        }

        // Text received off the UI thread is buffered; the buffer is written out
        // on the next call made from the UI thread.
        internal void DisplayText(string text)
        {
            try
            {
                // InvokeRequired is true on threads other than the one that created the control.
                // Such calls only buffer, because the text box may be touched only from its own
                // thread.
                if (this.InvokeRequired)
                {
                    lock (m_textBufferLock)
                    {
                        if (m_textBufferStrBldr == null)
                            this.m_textBufferStrBldr = new StringBuilder(1024);

                        // A null text is skipped, but the buffer is still created.
                        if (m_textBufferStrBldr != null && text != null)
                            m_textBufferStrBldr.Append(text);
                    }
                }
                else
                {
                    lock (m_textBufferLock)
                    {
                        // Flushing first keeps the order: after off-thread calls with "A" and "B",
                        // a UI-thread call with "C" shows "AB" and then "C". The flush runs under
                        // the lock, so off-thread callers wait until it is written.
                        if (m_textBufferStrBldr != null && m_textBufferStrBldr.Length > 0)
                        {
                            DisplayTextMethod(m_textBufferStrBldr.ToString());
                            // Remove(0, Length) empties the builder while keeping its capacity.
                            m_textBufferStrBldr = m_textBufferStrBldr.Remove(0, m_textBufferStrBldr.Length);
                        }
                    }

                    // Null text is allowed here, so a UI-thread call with null just flushes the
                    // buffer.
                    if (text != null)
                        DisplayTextMethod(text);
                }

            }
            catch (System.Exception ex)
            {
                // Errors go to the debug log and are not rethrown, so the caller never sees a
                // display failure.
                OracleSVCDbg.WriteLine(ex);
            }
        }


        // Event handlers
        private void OnCmdClearAll()
        {
            this.ClearAll();
        }

        private void OnCmdSelectAll(object source, OracleVSGCmdExecArgs args)
        {
            this.SelectAll();
        }

        private void OnCmdCopy(object source, OracleVSGCmdExecArgs args)
        {
            this.Copy();
        }

        private void OnCtxMenuCmdCopy(object o, System.EventArgs args)
        {
            this.Copy();
        }

        private void OnCtxMenuCmdSelectAll(object o, System.EventArgs args)
        {
            this.SelectAll();
        }

        private void OnCtxMenuCmdClearAll(object o, System.EventArgs args)
        {
            this.ClearAll();
        }

        private void ClearAll()
        {
            // Clears only the text box; the off-thread buffer is left as it is.
            this.m_richTextBox.Clear();
        }

        private void SelectAll()
        {
            // Focus comes first so the selection is shown in the text box.
            this.m_richTextBox.Focus();
            this.m_richTextBox.SelectAll();
        }

        private void Copy()
        {
            this.m_richTextBox.Copy();
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "Designer created")]
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Makes the text box read-only and docked to fill. It then moves the save panel and
        /// afterwards the text box to index 0 of Controls, which leaves the text box first and the
        /// save panel second.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_richTextBox = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // m_pContent
            // 
            this.m_pContent.Size = new System.Drawing.Size(861, 530);
            // 
            // m_pSave
            // 
            this.m_pSave.Location = new System.Drawing.Point(0, 476);
            this.m_pSave.Size = new System.Drawing.Size(865, 58);
            // 
            // m_richTextBox
            // 
            this.m_richTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.m_richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_richTextBox.Location = new System.Drawing.Point(0, 0);
            this.m_richTextBox.Name = "m_richTextBox";
            this.m_richTextBox.ReadOnly = true;
            this.m_richTextBox.Size = new System.Drawing.Size(865, 476);
            this.m_richTextBox.TabIndex = 0;
            this.m_richTextBox.Text = "";
            this.m_richTextBox.TextChanged += new System.EventHandler(this.richTextBox1_TextChanged);

            // 
            // OracleUIVTraceWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.m_richTextBox);
            this.Name = "OracleUIVTraceWindow";
            this.Size = new System.Drawing.Size(865, 534);
            this.Controls.SetChildIndex(this.m_pSave, 0);
            this.Controls.SetChildIndex(this.m_richTextBox, 0);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
