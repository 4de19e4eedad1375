/*
 * Shows query results, errors and status messages as appended plain text in a read-only rich text
 * box, optionally under a caption label, and pages in more rows on demand. When the box is
 * scrolled to the bottom, or Page Down or Down is pressed, while the query document reports
 * Retrieving, the parent result page is asked for the next set of records; m_FetchingNextSet then
 * blocks further requests until the next AppendQueryResult clears it. ResetQueryResult swaps in a
 * fresh box wired to the same handlers and menu. The internal Initialize must supply the query
 * document before key, scroll or lost-focus events arrive, since those handlers read it without a
 * null check.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Data;
    using System.Runtime.InteropServices;
    using System.Diagnostics.CodeAnalysis;
    using Oracle.Management.Omo;

    // ------------------------------------------------------------------
    // OracleUIVTextQueryOutput
    // -----------------------------------------------------------------

    public class OracleUIVTextQueryOutput : System.Windows.Forms.UserControl, IOracleUIVQueryOutput,
                                            IOracleUIVQueryEditMenu
    {
        /// <summary>
        /// Height of the caption label and, when the label is shown, the vertical offset of the
        /// text box beneath it.
        /// </summary>
        private static readonly int g_labelHeight = 26;

        // Design vars
        private System.Drawing.Point m_rtbLocation = new System.Drawing.Point(0, g_labelHeight);
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox m_rtb;
        private System.Windows.Forms.ContextMenu m_contextMenu;
        private System.Windows.Forms.MenuItem m_copyMenuItem;
        private System.Windows.Forms.MenuItem m_selectAllMenuItem;
        private System.Windows.Forms.MenuItem m_clearAllMenuItem;
        private System.ComponentModel.Container components = null;

        private OracleUIVQueryDoc m_queryDoc = null;

        /// <summary>
        /// Set by Ctrl+A so that the next scroll event that would otherwise fetch rows is consumed
        /// once instead.
        /// </summary>
        private bool m_selectAllFired = false;
        /// <summary>
        /// Whether Ctrl+C copies; updated from selection and focus changes through
        /// UpdateEditMenuCommand.
        /// </summary>
        private bool m_enableCopy = false;
        /// <summary>
        /// True only while AppendText runs, so scroll events raised by the append itself do not
        /// trigger a fetch.
        /// </summary>
        private bool m_isAppendingText;
        /// <summary>
        /// True from the moment a next-set fetch is requested until results are appended or the
        /// output is reset; while set, the scroll and key triggers do nothing.
        /// </summary>
        private bool m_FetchingNextSet;

        /// <summary>
        /// Whether the caption label is shown; it decides the text box's top and height here and in
        /// ResetQueryResult.
        /// </summary>
        private bool m_bIncLabel = true;

        #region Constructor

        public OracleUIVTextQueryOutput(bool bIncLabel)
        {
            m_bIncLabel = bIncLabel;

            // With the label the box starts at y = 26, directly under it; without it the box
            // starts at the top.
            if (m_bIncLabel)
            {
                m_rtbLocation = new System.Drawing.Point(0, g_labelHeight);
            }
            else
            {
                m_rtbLocation = new System.Drawing.Point(0, 0);
            }

            // m_rtbLocation and m_bIncLabel must be set first because InitializeComponent reads
            // both.
            InitializeComponent();

            label1.Text = OracleSVCRes.GetString(OracleRESStr.CaptionQueryOutput);

            // Context menu to be defined
            m_contextMenu = new ContextMenu();
            m_copyMenuItem = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionCopy));
            m_copyMenuItem.Click += new EventHandler(CopyCmd);

            m_contextMenu.MenuItems.Add(m_copyMenuItem);

            m_selectAllMenuItem = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionSelectAll));
            m_selectAllMenuItem.Click += new EventHandler(SelectAllCmd);
            m_contextMenu.MenuItems.Add(m_selectAllMenuItem);

            m_clearAllMenuItem = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionClearAll));
            m_clearAllMenuItem.Click += new EventHandler(ClearAllCmd);
            m_contextMenu.MenuItems.Add(m_clearAllMenuItem);

            // The same menu object is reattached to every replacement box created in
            // ResetQueryResult.
            m_rtb.ContextMenu = m_contextMenu;

            m_rtb.GotFocus += new System.EventHandler(RichTextBox_GotFocus);
            m_rtb.LostFocus += new System.EventHandler(RichTextBox_LostFocus);
            m_rtb.SelectionChanged += new System.EventHandler(RichTextBox_SelectionChanged);
            m_rtb.VScroll += new System.EventHandler(RichTextBox_VScroll);
            m_rtb.KeyDown += new KeyEventHandler(RichTextBox_KeyDown);

            // The text output should not get focus by default
            TabStop = false;
            m_FetchingNextSet = false;
            m_rtb.BackColor = System.Drawing.SystemColors.Window;
        }

        /// <summary>
        /// The parameterless form shows the caption label.
        /// </summary>
        public OracleUIVTextQueryOutput()
            : this(true)
        {
            // The text output should not get focus by default
            TabStop = false;
        }

        #endregion

        // Context menu handlers

        #region CopyCmd
        public void CopyCmd(Object o, System.EventArgs args)
        {
            m_rtb.Copy();
        }
        #endregion

        #region SelectAllCmd
        public void SelectAllCmd(Object o, System.EventArgs args)
        {
            DoSelectAll();
        }
        #endregion

        #region ClearAllCmd
        private void ClearAllCmd(Object o, System.EventArgs args)
        {
            // Only the text is cleared; m_FetchingNextSet and m_selectAllFired keep their values,
            // unlike in ResetQueryResult.
            m_rtb.Text = string.Empty;
        }
        #endregion

        #region Dispose
        protected override void Dispose( bool disposing )
        {
            using (MethodTracer mt = new MethodTracer("OracleUIVTextQueryOutput.Dispose"))
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                    components = null;
                }
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_rtb = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();

            //
            // label1
            //
            this.label1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(400, g_labelHeight);
            this.label1.TabIndex = 0;
            this.label1.Font = new Font("Arial", 9f, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
            this.label1.TextAlign = ContentAlignment.MiddleCenter;

            //
            // m_rtb
            //
            this.m_rtb.DetectUrls = false;
            this.m_rtb.Font = new Font("Courier New", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            this.m_rtb.Location = m_rtbLocation;
            this.m_rtb.Name = "m_rtb";
            this.m_rtb.ReadOnly = true;
            this.m_rtb.Size = new System.Drawing.Size(400, 200);
            m_rtb.WordWrap = false;
            m_rtb.AllowDrop = false;
            m_rtb.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right)));


            //
            // OracleUIVTextQueryOutput
            //
            this.Controls.Add(this.m_rtb);
            if (m_bIncLabel)
            {
                this.Controls.Add(this.label1);
            }
            this.Name = "OracleUIVTextQueryOutput";
            this.Size = new System.Drawing.Size(400, 226);
            this.ResumeLayout(false);
        }
        #endregion

        #region IOracleUIVQueryOutput

        #region GridQueryResult

        /// <summary>
        /// Grid and object results are ignored by this text view.
        /// </summary>
        void IOracleUIVQueryOutput.GridQueryResult(System.Data.DataSet ds)
        {
        }

        void IOracleUIVQueryOutput.GridQueryResult(Oracle.Management.Omo.OmoObject omoObj)
        {
        }
        #endregion

        #region AppendQueryResult
        void IOracleUIVQueryOutput.AppendQueryResult(string s)
        {
            // On 1st time, need to set focus on text, required for selecting the text
            if (m_rtb.Text.Length == 0)
            {
                // When the box is empty it is focused and the caret placed at the start before the
                // first chunk is added.
                m_rtb.Focus();
                m_rtb.SelectionStart = 0;
                m_rtb.SelectionLength = 0;
            }

            // The length before appending marks where the new text begins; the caret is moved
            // there after the append.
            int TxtLen = m_rtb.TextLength;

            // The flag brackets AppendText so RichTextBox_VScroll returns early for scrolls the
            // append raises.
            m_isAppendingText = true;
            m_rtb.AppendText(s);
            // Fixing the VScroll issue in hidden text box. When text is appended
            // to text box, VScroll is fired even when the scroll bar is not visible.
            // If this section of code is removed, when append text is consuming lot of time,
            // using a hidden text kind of caused text box to show up several times for  fraction of second.
            // with this code fix it is displaying the result efficiently
            m_rtb.SelectionStart = TxtLen;
            m_isAppendingText = false;

            // Clearing here re-arms paging: the next scroll to the bottom may request another set.
            m_FetchingNextSet = false;
        }

        public void ResetQueryResult(bool flag)
        {
            if (m_rtb != null)
            {
                // The old box is removed and disposed rather than cleared; the replacement repeats
                // InitializeComponent's settings, and its events and menu are wired again below.
                this.Controls.Remove(m_rtb);
                m_rtb.Dispose();
            }

            // NOTE: Some times for the last set of records, event RichTextBox_VScroll() is being
            // fired. Results m_FetchingNextSet to be false when it is true.
            // When it turns to false and we try to fetch again results in KES.ora error.
            // Hence avoiding the problem by reseting the flag
            m_FetchingNextSet = false;
            // Both flags start fresh for the new content.
            m_selectAllFired = false;

            m_rtb = new System.Windows.Forms.RichTextBox();
            m_rtb.DetectUrls = false;
            m_rtb.Font = new Font("Courier New", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            m_rtb.Location = m_rtbLocation;
            m_rtb.Name = "m_rtb";
            m_rtb.ReadOnly = true;
            m_rtb.WordWrap = false;
            m_rtb.AllowDrop = false;
            m_rtb.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right)));

            if (m_bIncLabel)
            {
                // The height leaves room for the label, for example a 400 x 226 control gives a
                // 400 x 200 box.
                m_rtb.Size = new System.Drawing.Size(Size.Width, Size.Height - label1.Size.Height);
            }
            else
            {
                m_rtb.Size = new System.Drawing.Size(Size.Width, Size.Height);
            }
            m_rtb.ContextMenu = m_contextMenu;
            m_rtb.BackColor = System.Drawing.SystemColors.Window;

            m_rtb.GotFocus += new System.EventHandler(RichTextBox_GotFocus);
            m_rtb.LostFocus += new System.EventHandler(RichTextBox_LostFocus);
            m_rtb.VScroll += new System.EventHandler(RichTextBox_VScroll);
            m_rtb.KeyDown += new KeyEventHandler(RichTextBox_KeyDown);
            m_rtb.SelectionChanged += new System.EventHandler(RichTextBox_SelectionChanged);

            this.Controls.Add(m_rtb);
        }

        private void RichTextBox_KeyDown(Object sender, KeyEventArgs e)
        {
            // Paging keys act only while rows are still being retrieved and no fetch is pending.
            if (m_FetchingNextSet || m_queryDoc.CurrentQueryState != QueryStates.Retrieving)
            {
                return;
            }

            if ((e.KeyData == Keys.Next) || (e.KeyData == Keys.Down))
            {
                // Calling the scroll handler directly runs its bottom-of-text check even when the
                // key causes no scroll, such as when the last line is already showing.
                RichTextBox_VScroll((RichTextBox)m_rtb, new System.EventArgs());
            }
        }

        #endregion

        #region AppendQueryError
        /// <summary>
        /// Errors go into the same text stream as results and leave the fetch flag unchanged.
        /// </summary>
        void IOracleUIVQueryOutput.AppendQueryError(string s)
        {
            m_rtb.AppendText(s);
        }
        #endregion

        #region EnableEditCommands
        void IOracleUIVQueryOutput.EnableContextMenu()
        {
            // All three menu items are switched on or off together.
            m_copyMenuItem.Enabled = true;
            m_selectAllMenuItem.Enabled = true;
            m_clearAllMenuItem.Enabled = true;
        }
        #endregion

        #region DisableEditCommands
        void IOracleUIVQueryOutput.DisableContextMenu()
        {
            m_copyMenuItem.Enabled = false;
            m_selectAllMenuItem.Enabled = false;
            m_clearAllMenuItem.Enabled = false;
        }
        #endregion

        #region AppendQueryStatus
        void IOracleUIVQueryOutput.AppendQueryStatus(string s)
        {
            m_rtb.AppendText(s);
        }
        #endregion

        #region OnClosing
        void IOracleUIVQueryOutput.OnClosing()
        {
            // Nothing to do
        }
        #endregion
        #endregion

        #region Initialize
        void IOracleUIVQueryOutput.Initialize(OracleUIVQueryDoc queryDoc, OracleUILConn conn)
        {
        }
        #endregion

        #region File Methods

        /// <summary>
        /// Gets whether the Text Boxes Focused Property.
        /// </summary>
        /// <returns>True or False</returns>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Removing public would cause a compile error.")]        
        public override bool Focused
        {
            get
            {
                // Focus is reported from the inner box, since the user control itself is not a tab
                // stop.
                return m_rtb.Focused;
            }
        }

        #endregion

        #region DoSelectAll
        public void DoSelectAll()
        {
            // The box is focused first so the selection is visible and usable on the focused
            // control.
            m_rtb.Focus();
            m_rtb.SelectAll();
        }
        #endregion

        #region DoUndo
        public void DoUndo()
        {
        }
        #endregion

        #region DoRedo
        public void DoRedo()
        {
        }
        #endregion

        #region DoCut
        public void DoCut()
        {
        }
        #endregion

        #region DoCopy
        public void DoCopy()
        {
            m_rtb.Copy();
        }
        #endregion

        #region DoPaste
        public void DoPaste()
        {
        }
        #endregion

        #region DoDelete
        public void DoDelete()
        {
        }
        #endregion

        #region Initialize
        internal void Initialize(OracleUIVQueryDoc queryDoc)
        {
            m_queryDoc = queryDoc;
        }
        #endregion

        #region UpdateEditMenuCommand
        internal void UpdateEditMenuCommand(bool IsEnable)
        {
            // The copy flag changes only while the query document and its command target exist and
            // are not disposed; otherwise the previous value stays.
            if (m_queryDoc == null || m_queryDoc.IsDisposed ||
                m_queryDoc.CmdTarget == null || m_queryDoc.CmdTarget.IsDisposed)
            {
                // do nothing
                return;
            }

            m_enableCopy = IsEnable;
        }
        #endregion

        #region ProcessCmdKey

        /// <summary>
        /// Override the control ProcessCmdKey method
        /// </summary>
        /// <param name="msg">msg</param>
        /// <param name="keyData">keyData</param>
        /// <returns>boolean</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Starts true and only the navigation group below sets it to false; the return value
            // tells WinForms whether the key was processed here, so navigation keys return false
            // and the rich text box still moves the caret and selection normally.
            bool fPassThruToIDE = true ;

            // In this case, hooking the command keys will have problems without
            // implementing an OLE shim.  We are not interested in doing so as the user can
            // still use the toolbar buttons to control the features.
            // Example:  Run button ctrl-e.  ctrl-e moves the cursor in the query editor to
            // the end of the line.  OLE will not give us the message if the query editor
            // control has focus.

            switch(keyData)
            {
                case Keys.Control | Keys.C :
                    // Ctrl+C copies only when m_enableCopy records a selection.
                    if (m_enableCopy)
                    {
                       DoCopy() ;
                    }
                    break ;

                case Keys.Control | Keys.A :
                    // Marks the scroll that select-all may cause so it does not fetch more rows.
                    m_selectAllFired = true;
                    DoSelectAll();
                    break ;

                case Keys.Control | Keys.Q :
                case Keys.Control | Keys.Shift | Keys.L :
                    // fPassThruToIDE is still true here, so these keys are forwarded to the query
                    // editor whenever the query state is Retrieving.
                    if (fPassThruToIDE)
                    {
                        // forward on to the editor
                        if (m_queryDoc.CurrentQueryState == QueryStates.Retrieving)
                        {
                            m_queryDoc.ProcessMesgForQueryEditor(keyData) ;
                        }
                    }
                    break ;

                case Keys.Tab :
                case Keys.PageUp :
                case Keys.PageDown :
                case Keys.End :
                case Keys.Home :
                case Keys.Left :
                case Keys.Up :
                case Keys.Right :
                case Keys.Down :
                case Keys.Shift | Keys.Tab :
                case Keys.Shift | Keys.PageUp :
                case Keys.Shift | Keys.PageDown :
                case Keys.Shift | Keys.End :
                case Keys.Shift | Keys.Home :
                case Keys.Shift | Keys.Left :
                case Keys.Shift | Keys.Up :
                case Keys.Shift | Keys.Right :
                case Keys.Shift | Keys.Down :
                case Keys.Control | Keys.Left :
                case Keys.Control | Keys.Up :
                case Keys.Control | Keys.Right :
                case Keys.Control | Keys.Down :
                case Keys.Control | Keys.Shift | Keys.Left :
                case Keys.Control | Keys.Shift | Keys.Up :
                case Keys.Control | Keys.Shift | Keys.Right :
                case Keys.Control | Keys.Shift | Keys.Down :
                case Keys.NumLock:
                    // Returning false leaves these keys to the rich text box's own handling.
                    fPassThruToIDE = false ;
                    break ;

                default:
                    break ;
            }

            return fPassThruToIDE ;
        }

        #endregion

        #region RichTextBox_SelectionChanged

        #region RichTextBox_SelectionChanged
        private void RichTextBox_SelectionChanged(Object sender, System.EventArgs e)
        {
            RichTextBox rtb = sender as RichTextBox;
            // Any non-empty selection enables copy; an empty one disables it.
            if (rtb.SelectedText.Length > 0)
            {
                this.UpdateEditMenuCommand(true);
            }
            else
            {
                this.UpdateEditMenuCommand(false);
            }
        }
        #endregion

        #region RichTextBox_GotFocus
        private void RichTextBox_GotFocus(Object sender, System.EventArgs e)
        {
            RichTextBox rtb = sender as RichTextBox;
            // Regaining focus re-derives copy enablement from the current selection.
            if (rtb.SelectedText.Length > 0)
            {
                this.UpdateEditMenuCommand(true);
            }
            else
            {
                this.UpdateEditMenuCommand(false);
            }
        }
        #endregion

        #region RichTextBox_LostFocus
        private void RichTextBox_LostFocus(Object sender, System.EventArgs e)
        {
            // Losing focus makes the query editor the document's active control and turns copy
            // off.
            m_queryDoc.ActiveControl = m_queryDoc.QueryEditor;
            this.UpdateEditMenuCommand(false);
        }
        #endregion

        #region RichTextBox_VScroll

        private void RichTextBox_VScroll(Object sender, System.EventArgs e)
        {
            // Scroll events are ignored during an append, while a fetch is pending, or when the
            // query is not retrieving.
            if (m_isAppendingText || m_FetchingNextSet || m_queryDoc.CurrentQueryState != QueryStates.Retrieving)
            {
                return;
            }

            if (m_selectAllFired == true)
            {
                // A pending select-all consumes exactly one scroll event.
                m_selectAllFired = false;
                return;
            }

            OracleEXTWin32.ScrollInfo si;
            si = new OracleEXTWin32.ScrollInfo();
            // cbSize must hold the structure's size for GetScrollInfo, and the mask requests
            // range, page, position and track position.
            si.cbSize = (uint) Marshal.SizeOf(si);
            si.fMask =  (uint) OracleEXTWin32.ScrollInfoMask.SIF_RANGE | (uint) OracleEXTWin32.ScrollInfoMask.SIF_PAGE | (uint) OracleEXTWin32.ScrollInfoMask.SIF_POS | (uint) OracleEXTWin32.ScrollInfoMask.SIF_TRACKPOS;

            OracleEXTWin32.GetScrollInfo(m_rtb.Handle,
                                          (int) OracleEXTWin32.ScrollInfoConstants.SB_VERT, ref si);

            // The view is at the bottom when the position reaches max minus page: with nMax 999
            // and nPage 100, any nPos of 899 or more triggers a fetch.
            if (si.nPos >= (si.nMax - (long)si.nPage))
            {
                // Only a box hosted directly in an OracleUIVQueryResultPage can page; otherwise
                // the event is ignored.
                OracleUIVQueryResultPage pg = this.Parent as OracleUIVQueryResultPage;
                if (pg == null)
                {
                    return;
                }

                // Scrool at the end
                this.m_FetchingNextSet = true;
                // The flag is set before the request so scroll events arriving before the new rows
                // are appended are ignored.
                pg.AsyncQueryCommand.QueryCommand.FetchNextSetOfRecords();
            }
        }
        #endregion
        #endregion
    }
}
