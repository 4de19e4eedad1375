namespace Oracle.VsDevTools.SchemaCompare.UserInterface {
	using System;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.OLE.Interop;
	using Microsoft.VisualStudio.Shell.Interop;
	using Oracle.VsDevTools.SchemaCompare.UI;

	/// <summary>
	/// OracleUIVScUpdateScriptEditor Class
	/// </summary>
	internal class OracleUIVScUpdateScriptEditor : OracleUIVDocViewBase, IOleCommandTarget {
		private OracleUIVScCodeWindowEditor				m_ddlCW;

		internal OracleUIVScUpdateScriptEditor(
			OracleUILScUpdateScriptEditor	doc,
			string							updateStr
		)
			: base(doc) {

			CustomInitialize(updateStr);
		}

		/// <summary>
		/// Custom initialization for window frame.
		/// </summary>
		private void CustomInitialize(
			string		updateStr
		) {
			// The save panel is hidden in this view.
			m_pSave.Visible = false;

			// Add drop down edit control, which has code to support intellisense.
			m_ddlCW = new OracleUIVScCodeWindowEditor();

			// Inherit key bindings from schema compare designer
			OracleUIVScCodeWindowEditor.InheritKeyBindings(VSGDocView.VsWinFrame);

			// Chain this view into the command target, so that it can handle commands.
			OracleVSGCmdTarget		myTarget = this.VSGDocView.UIVDocView.CmdTarget;

			// Unhandled commands are passed on to this view, which hands them to the code window
			// through Exec and QueryStatus.
			myTarget.NextCmdTarget = this;

			m_ddlCW.Dock = DockStyle.Fill;
			// The buffer is filled before the change handler is attached, so loading the initial
			// script does not mark the document dirty.
			m_ddlCW.BufferTextString = updateStr;
			m_ddlCW.DocumentID = this.UILDocData.Id;
			m_ddlCW.TextLinesLineTextChanged += new EventHandler<OracleScTextLinesChangeLineTextArgs>(OnTextLinesLineTextChanged);
			m_pContent.Controls.Add(m_ddlCW);
		}

		/// <summary>
		/// Event handler for text changed event of the editor.
		/// </summary>
		private void OnTextLinesLineTextChanged(
			object							sender,
			OracleScTextLinesChangeLineTextArgs e
		) {
			// Any line edit marks the document dirty so it prompts to be saved.
			this.UILDocData.IsDirty = true;
		}

		internal override int SelectionLength {
			get {
				// This returns the length of the whole buffer, not of the current selection, and
				// the setter ignores its value.
				return (m_ddlCW.BufferTextString.Length);
			}
			set {
			}
		}

		internal override int SelectionStartIndex {
			get {
				return (m_ddlCW.SelectionStartIndex);
			}
			set {
				m_ddlCW.SelectionStartIndex = value;
			}
		}
		internal override string SelectedText {
			get {
				bool	isSel;
				string	queryText = GetQueryText(out isSel);
				// Editor text is returned only when some text is selected; otherwise the result is
				// empty.
				if (isSel)
					return queryText;
				

				return string.Empty;
			}
			set {
				m_ddlCW.EditorText = value;
			}
		}

		/**
		 * Functionality
		 *   return the contents of the QueryWindow
		 */
		private string GetQueryText(out bool selected) {
			string queryText = string.Empty; ;

			queryText = m_ddlCW.EditorText;
			selected = m_ddlCW.IsTextSelected;

			return (queryText);
		}

		/// <summary>
		/// Get the content of editor. 
		/// </summary>
		internal string GetEditorContents() {
			return(m_ddlCW.BufferTextString);
		}

		internal override void SetSelection(int startIndex, int startLine, int endIndex, int endLine)
		{
			// The order of the arguments changes here: this view takes index before line, the code
			// window takes line before index.
			m_ddlCW.SetSelection(startLine, startIndex, endLine, endIndex);
		}

		internal override void ReplaceText(int startIndex, int startLine, int endIndex, int endLine, string newtext)
		{
			m_ddlCW.ReplaceText(startIndex,startLine, endIndex, endLine, newtext);
		}

		protected override void OnInitCmdTarget() {
			// Add command.
			OracleVSGCmd		paste = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 277u);

			// Add command, disabled and hidden.
			paste = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 278u);
			paste.Enabled = false;
			paste.Hidden = true;

			// The base setup runs after these commands are created.
			OnInitCmdTarget(false);
		}

		internal override void GetSelectionColumnAndLineInfo(out int startColumn, out int startLine,
			out int endColumn, out int endLine)
		{
			m_ddlCW.GetSelectionColumnAndLineInfo(out startColumn , out startLine, out endColumn , out endLine);
		}

		/*
		 * Functionality
		 *   Gets the line length for the given line. For replacing DTE methods
		 */
		internal override int GetLineLength(int lineIndex)
		{
			return m_ddlCW.GetLineLength(lineIndex) ;
		}

		/*
		 * Functionality
		 *   Gets the number of characters in the given selection. For replacing DTE methods
		 */
		internal override int GetNumberofCharsInSelection(int startColumn, int startLine, int endColumn, int endLine)
		{
			return m_ddlCW.GetNumberofCharsInSelection(startColumn, startLine, endColumn, endLine);
		}

		/*
		 * Functionality
		 *   Gets the line number for the last line in the editor. For replacing DTE methods
		 */
		internal override int GetNumberofLinesInEditor()
		{
			return m_ddlCW.GetNumberofLinesInEditor();
		}

		/*
		 * Functionality
		 *   Gets the text at the given line. For replacing DTE methods
		 */
		internal override string GetTextFromLine(int lineIndex)
		{
			return m_ddlCW.GetTextFromLine(lineIndex);
		}


		#region IOleCommandTarget Members

		public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut) {
			return m_ddlCW.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
		}

		public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText) {
			return m_ddlCW.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
		}

		#endregion
	} // internal class OracleUIVScUpdateScriptEditor : OracleUIVDocViewBase
}
