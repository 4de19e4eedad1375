/*
 * Hosts a document editor inside a Studio document window. It lays out a bordered, scrollable
 * content panel above a bottom panel with Save and Preview SQL buttons, creates a command target
 * and a window adapter that holds the control, and subscribes to the document data's refresh, save
 * and property events. The document data passed to the constructor is the shared state: the
 * buttons call its Save and DisplayPreviewSqlDialog, its events pass through private handlers that
 * cast the arguments and call protected virtual hooks, and its Caption titles every message box.
 * Closing the adapter tells the document data the view is gone and then disposes the view, which
 * removes those subscriptions. Delete, Tab, Enter and Space are routed to the focused child
 * control, and the message-box and output helpers move onto the UI thread when called from another
 * thread.
 */
#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

#endregion Using Directives

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Base class for document window views of the Studio.
	/// </summary>
	public class OracleUIVDocViewBase : OracleUIVControlBase
	{
	#region Private Constants

		private const int SavePanelPadding = 0;
		/// <summary>
		/// These ids are passed to CreateCmd in OnInitCmdTarget together with a command-set guid,
		/// so each one only has meaning as part of that pair.
		/// </summary>
		private const uint CmdIdDelete = 17;
		private const uint CmdIdCtlF4 = 265;
		private const uint CmdIdToggleChildFrame = 1642;

	#endregion Private Constants

	#region Private Fields

		/// <summary>
		/// Holds the direct child that had focus when SetSaveButtonFocus moved focus to Save, so
		/// ReSetFocusToOrigControl can give focus back to it; it is null when nothing is waiting to
		/// be restored.
		/// </summary>
		private Control m_ctrlWithFocus;
		protected Button m_bSave;
		protected Button m_bPreviewSql;
		protected Panel m_pContent;
		protected Panel m_pFrame;
		protected Panel m_pSave;
		private string m_viewCaption;

	#endregion Private Fields
		/// <summary>
		/// Builds the fixed layout: m_pFrame fills the view with a 2-pixel dock padding around
		/// m_pContent, and m_pSave docks at the bottom holding the two right-anchored buttons. With
		/// the view at 468 by 264, the 58-high save panel leaves m_pFrame at 468 by 206, and the
		/// padding leaves m_pContent at 464 by 202. Layout is suspended while the controls are
		/// configured, so docking is not recomputed after every property change.
		/// </summary>
		private void InitializeComponent() {
			ResourceManager resource = new ResourceManager(typeof(OracleUIVDocViewBase));
			this.m_pSave = new System.Windows.Forms.Panel();
			this.m_bPreviewSql = new System.Windows.Forms.Button();
			this.m_bSave = new System.Windows.Forms.Button();
			this.m_pContent = new System.Windows.Forms.Panel();
			this.m_pFrame = new System.Windows.Forms.Panel();
			this.m_pSave.SuspendLayout();
			this.m_pFrame.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pSave
			// 
			this.m_pSave.Controls.Add(this.m_bPreviewSql);
			this.m_pSave.Controls.Add(this.m_bSave);
			this.m_pSave.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_pSave.Location = new System.Drawing.Point(0, 206);
			this.m_pSave.Name = "m_pSave";
			this.m_pSave.Size = new System.Drawing.Size(468, 58);
			this.m_pSave.TabIndex = 0;
			// 
			// m_bPreviewSql
			// 
			this.m_bPreviewSql.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.m_bPreviewSql.BackColor = System.Drawing.SystemColors.Control;
			this.m_bPreviewSql.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_bPreviewSql.Location = new System.Drawing.Point(182, 16);
			this.m_bPreviewSql.Name = "m_bPreviewSql";
			this.m_bPreviewSql.Size = new System.Drawing.Size(168, 25);
			this.m_bPreviewSql.TabIndex = 0;
			this.m_bPreviewSql.Text = "Preview &SQL >>";
			// 
			// m_bSave
			// 
			this.m_bSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.m_bSave.BackColor = System.Drawing.SystemColors.Control;
			this.m_bSave.Image = ((System.Drawing.Image)(resource.GetObject("m_bSave.Image")));
			this.m_bSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_bSave.Location = new System.Drawing.Point(360, 16);
			this.m_bSave.Name = "m_bSave";
			this.m_bSave.Size = new System.Drawing.Size(95, 25);
			this.m_bSave.TabIndex = 0;
			this.m_bSave.Text = "&Save";
			// 
			// m_pContent
			// 
			this.m_pContent.AutoScroll = true;
			this.m_pContent.BackColor = System.Drawing.SystemColors.Control;
			this.m_pContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pContent.Location = new System.Drawing.Point(2, 2);
			this.m_pContent.Name = "m_pContent";
			this.m_pContent.Size = new System.Drawing.Size(464, 202);
			this.m_pContent.TabIndex = 2;
			// 
			// m_pFrame
			// 
			this.m_pFrame.BackColor = System.Drawing.SystemColors.ControlDark;
			this.m_pFrame.Controls.Add(this.m_pContent);
			this.m_pFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pFrame.DockPadding.All = 2;
			this.m_pFrame.Location = new System.Drawing.Point(0, 0);
			this.m_pFrame.Name = "m_pFrame";
			this.m_pFrame.Size = new System.Drawing.Size(468, 206);
			this.m_pFrame.TabIndex = 0;
			// 
			// OracleUIVDocViewBase
			// 
			this.Controls.Add(this.m_pFrame);
			this.Controls.Add(this.m_pSave);
			this.Name = "OracleUIVDocViewBase";
			this.Size = new System.Drawing.Size(468, 264);
			this.m_pSave.ResumeLayout(false);
			this.m_pFrame.ResumeLayout(false);
			this.ResumeLayout(false);

		}

	#region Public Events

		/// <summary>
		/// The view caption has changed.
		/// </summary>
	    public event EventHandler ViewCaptionChanged;

	#endregion Public Events

		/// <summary>
		/// Only the parameterized constructor sets these three fields; the parameterless
		/// constructor leaves them null.
		/// </summary>
		protected OracleUILDocDataBase m_uilDocData;
		protected OracleVSGCmdTarget m_cmdTarget;
		protected OracleVSGDocViewBase m_vsgDocView;

		private int m_selectionStart = 0;
		private int m_selectionLength = 0;
		private string m_selectedText = null;

	#region Public Constructor

		/// <summary>
		/// The caption starts as an empty string, so ViewCaptionChanged fires on the first
		/// assignment of any other value.
		/// </summary>
		public OracleUIVDocViewBase()
		{
			m_viewCaption = String.Empty;
			InitializeComponent();
			this.Dock = DockStyle.Fill;
		}

		/// <param name="uilDocData">The document data shown in this view.</param>
		public OracleUIVDocViewBase(
			OracleUILDocDataBase uilDocData
			)
			:
			this()
	    {
			// The document data is stored before anything else, because the virtual
			// CreateVSGDocView and OnInitCmdTarget called below may reach it through UILDocData.
			m_uilDocData = uilDocData;

			m_bPreviewSql.Text = OracleSVCRes.GetString(
				OracleRESStr.ButtonCaptionPreviewSql);
			m_bSave.Text = OracleSVCRes.GetString(
				OracleRESStr.ButtonCaptionSave);

			// Event handler for painting the frame.
			m_pFrame.Paint += new PaintEventHandler(OnPFramePaint);

			// Event handler for clicking the Save button.
			m_bSave.Click += new EventHandler(OnBSaveClick);

			// Save.
			m_bSave.Image = OracleSVCRes.GetBitmap(OracleRESBmp.Save);


			// Event handler for clicking the Preview Sql button.
			m_bPreviewSql.Click += new EventHandler(
				OnPreviewSqlButton_Click);

			// Command target.
			m_cmdTarget = new OracleVSGCmdTarget();

			// Create the VS Document View Adapter.
			m_vsgDocView = CreateVSGDocView();
			// Closed and Activated are attached before CreateWindow, so every Closed or Activated
			// event raised from that point on reaches the view.
			m_vsgDocView.Closed += new EventHandler(OnVSGDocViewClosed);
			m_vsgDocView.Activated += new EventHandler(
				OnVSGDocViewActivated);
			m_vsgDocView.CreateWindow();

			// BeginUpdate and EndUpdate bracket all the command registrations made by
			// OnInitCmdTarget, including any that an override adds.
			m_cmdTarget.BeginUpdate();
			OnInitCmdTarget();
			m_cmdTarget.EndUpdate();

			// The view registers with the document data before subscribing to its events. On
			// close, OnVSGDocViewClosed unregisters the view first and then calls Dispose, which
			// removes these subscriptions.
			m_uilDocData.OnViewAdded(this);
			m_uilDocData.QueryRefresh += new EventHandler(
				OnDocDataQueryRefresh);
			m_uilDocData.Refreshing += new EventHandler(
				OnDocDataRefreshing);
			m_uilDocData.Refreshed += new EventHandler(
				OnDocDataRefreshed);
			m_uilDocData.RefreshError += new EventHandler(
				OnDocDataRefreshError);
			m_uilDocData.QuerySave += new EventHandler(
				OnDocDataQuerySave);
			m_uilDocData.Saving += new EventHandler(
				OnDocDataSaving);
			m_uilDocData.Saved += new EventHandler(
				OnDocDataSaved);
			m_uilDocData.SaveError += new EventHandler(
				OnDocDataSaveError);
			m_uilDocData.PropsChanged += new 
				OracleUILDocDataPropsChangedEventHandler(
				OnDocDataPropsChanged);
		}

	#endregion Public Constructor

	#region Protected Methods

		/// <summary>
		/// A second call returns at once, so the teardown below runs at most once.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (IsDisposed)
				return;
			OracleSVCDbg.WriteLine(GetType().ToString());

			if (disposing)
			{
				if (m_cmdTarget != null)
					m_cmdTarget.Dispose();
				// The view is detached from its parent, which by default is the adapter's window
				// pane, before that adapter is disposed.
				Parent = null;
				if (m_vsgDocView != null)
					m_vsgDocView.Dispose();
				if (m_uilDocData != null)
				{
					// Removing a handler with a new delegate instance works because delegates
					// bound to the same method and target compare equal.
					m_uilDocData.QueryRefresh -= new EventHandler(
						OnDocDataQueryRefresh);
					m_uilDocData.Refreshing -= new EventHandler(
						OnDocDataRefreshing);
					m_uilDocData.Refreshed -= new EventHandler(
						OnDocDataRefreshed);
					m_uilDocData.RefreshError -= new EventHandler(
						OnDocDataRefreshError);
					m_uilDocData.QuerySave -= new EventHandler(
						OnDocDataQuerySave);
					m_uilDocData.Saving -= new EventHandler(
						OnDocDataSaving);
					m_uilDocData.Saved -= new EventHandler(
						OnDocDataSaved);
					m_uilDocData.SaveError -= new EventHandler(
						OnDocDataSaveError);
					m_uilDocData.PropsChanged -= new 
						OracleUILDocDataPropsChangedEventHandler(
						OnDocDataPropsChanged);
				}
			}
            // These references are cleared whether or not disposing is true, so after disposal
            // UILDocData and VSGDocView return null.
            m_bPreviewSql = null;
            m_bSave = null;
            m_ctrlWithFocus = null;
            m_pContent = null;
            m_pFrame = null;
            m_pSave = null;
            m_viewCaption = null;
            m_vsgDocView = null;
            m_uilDocData = null;
            base.Dispose(disposing);
        }


		/// <summary>
		/// Creates a <see cref="OracleVSGDocViewBase"/> to plug into the
		/// Studio. By default a <see cref="OracleVSGDocView"/> is used.
		/// </summary>
		protected virtual OracleVSGDocViewBase CreateVSGDocView()
		{
			OracleVSGDocView vsgDocView;

			// The adapter is built around this view, and the view is added to the adapter's window
			// pane. An override must return an adapter that the constructor can attach Closed and
			// Activated to and call CreateWindow on.
			vsgDocView = new OracleVSGDocView(this);
			vsgDocView.VSGWindowPane.Controls.Add(this);
			return vsgDocView;
		}

	#endregion Protected Methods

	#region Public Properties

		/// <summary>
		/// The associated instance of <see cref="OracleUILDocDataBase"/>.
		/// </summary>
		public OracleUILDocDataBase UILDocData
		{
			get { return m_uilDocData; }
		}

		/// <summary>
		/// The associated instance of <see cref="OracleVSGCmdTarget"/>.
		/// </summary>
		public OracleVSGCmdTarget CmdTarget
		{
			get { return m_cmdTarget; }
		}

		/// <summary>
		/// The associated instance of <see cref="OracleVSGDocViewBase"/>.
		/// </summary>
		public OracleVSGDocViewBase VSGDocView
		{
			get { return m_vsgDocView; }
		}

		/// <summary>
		/// Gets or sets the caption shown at the bottom of the view.
		/// </summary>
		public string ViewCaption
		{
			get{ return m_viewCaption; }
			set
			{
				// Strings compare by value, so assigning an equal caption raises nothing; the
				// event fires only on a real change and only when it has subscribers.
				if( m_viewCaption != value )
				{
					m_viewCaption = value;
					if( ViewCaptionChanged != null )
						ViewCaptionChanged( this, new EventArgs() );
				}
			}
		}

		/// <summary>
		/// Tells whether the view has a save panel or not.
		/// </summary>
		public bool HasSavePanel
		{
			// Control.Visible also reads false while the view itself is not shown, so the getter
			// reports what is currently displayed rather than the last value set.
			get { return m_pSave.Visible; }
			set { m_pSave.Visible = value; }
		}

		/// <summary>
		/// Tells whether the view has a Preview Sql button or not.
		/// </summary>
		public bool HasPreviewSqlButton
		{
			get { return m_bPreviewSql.Visible; }
			set { m_bPreviewSql.Visible = value; }
		}

		/// <summary>
		/// Tells whether the view has a save button or not.
		/// </summary>
		public bool HasSaveButton
		{
			set { m_bSave.Visible = value; }
		}

	#endregion Public Properties

	#region Event Callbacks

		private void OnVSGDocViewClosed(Object sender, EventArgs e)
		{
			// The document data is told first, while the view is still intact; Dispose then
			// unsubscribes the view from the document data's events.
			UILDocData.OnViewRemoved(this);
			Dispose();
		}

		private void OnVSGDocViewActivated(Object sender, EventArgs e)
		{
			SyncOESelection();
		}

		/// <summary>
		/// Initializes the view's command target with standard commands.
		/// </summary>
		protected virtual void OnInitCmdTarget()
		{
			// The default registers Delete along with the other two commands. An override can call
			// OnInitCmdTarget(false) to leave Delete unregistered here.
			OnInitCmdTarget(true);
		}

		/// <summary>
		/// Initializes the view's command target with standard commands.
		/// </summary>
		protected void OnInitCmdTarget(
			bool initDelete)
		{
			OracleVSGCmd cmd;

			// StdCmds.Delete.
			if (initDelete)
			{
				// Delete is the only command given a handler. It is routed to OnCmdDelete, which
				// edits the focused text box or combo box inside the view.
				cmd = CmdTarget.CreateCmd(
					OracleEXTVs.guidVSStd97,
					CmdIdDelete);
				cmd.Execed += new OracleVSGCmdExecHandler(OnCmdDelete);
			}

			// StdCmds.CtlF4.
			cmd = CmdTarget.CreateCmd(
				OracleEXTVs.guidVSStd97,
				CmdIdCtlF4);
			// CtlF4 and ToggleChildFrame are registered only to be disabled, and ToggleChildFrame
			// is also hidden.
			cmd.Enabled = false;

			// StdCmds.ToggleChildFrame.
			cmd = CmdTarget.CreateCmd(
				OracleEXTVs.CMDSETID_StandardCommandSet2K,
				CmdIdToggleChildFrame);
			cmd.Enabled = false;
			cmd.Hidden = true;
		}

		/// <summary>
		/// Recursively finds the control that holds focus itself. ContainsFocus skips every subtree
		/// without focus, and the first child whose subtree returns a control wins. The result is
		/// null when focus lies outside the control.
		/// </summary>
		private Control GetFocusedChild(
			Control control)
		{
			if (control.Focused)
				return control;
			if (control.ContainsFocus)
			{
				foreach (Control child in control.Controls)
				{
					Control childFocus;

					childFocus = GetFocusedChild(child);
					if (childFocus != null)
						return childFocus;
				}
				return null;
			}
			else
				return null;
		}

		protected virtual void OnCmdDelete(
			object source,
			OracleVSGCmdExecArgs args)
		{
			try
			{
				Control control;

				// Any exception here is logged and swallowed. An edit happens only when the
				// focused control is enabled and is either a writable TextBox or a DropDown-style
				// ComboBox.
				control = GetFocusedChild(this);
				if (control == null || !control.Enabled)
					return;
				if (control is TextBox)
				{
					TextBox ctrl;
					int start;
					int length;
					string text;

					ctrl = (TextBox)control;
					if (ctrl.ReadOnly)
						return;
					start = ctrl.SelectionStart;
					length = ctrl.SelectionLength;
					text = ctrl.Text;
					// Nothing is removed when the caret is at or past the end of the text, because
					// there is no character after it.
					if (start < text.Length)
					{
						// With no selection, the character after the caret is removed, except that
						// a CR LF pair is removed whole. For "ab" CR LF "cd" with the caret at
						// index 2 (the CR), both characters go and the text becomes "abcd".
						if (length == 0)
						{
							if (text[start] == (char)0x0D)
							{
								if (start + 1 < text.Length &&
									text[start + 1] == (char)0x0A)
									ctrl.Text = text.Remove(start, 2);
								else
									ctrl.Text = text.Remove(start, 1);
							}
							else if (text[start] == (char)0x0A)
							{
								// When the caret sits on an LF that follows a CR, the pair is
								// removed starting one position earlier, at start - 1.
								if (start > 0 && text[start - 1] == (char)0x0D)
									ctrl.Text = text.Remove(start - 1, 2);
								else
									ctrl.Text = text.Remove(start, 1);
							}
							else
								ctrl.Text = text.Remove(start, 1);
						}
						else
						{
							ctrl.Text = text.Remove(start, length);
						}
						// Replacing Text resets the caret and the Modified flag, so both are set
						// back explicitly: Modified marks the edit as a change, and the caret is
						// placed at start with an empty selection.
						ctrl.Modified = true;
						ctrl.SelectionStart = start;
						ctrl.SelectionLength = 0;
						if (ctrl.Multiline)
							ctrl.ScrollToCaret();
					}
				}
				else if (control is ComboBox)
				{
					ComboBox ctrl;
					int start;
					int length;
					string text;

					ctrl = (ComboBox)control;
					// Only DropDown-style boxes are edited, and here CR and LF get no special
					// handling.
					if (ctrl.DropDownStyle == ComboBoxStyle.DropDown)
					{
						start = ctrl.SelectionStart;
						length = ctrl.SelectionLength;
						text = ctrl.Text;
						if (start < text.Length)
						{
							if (length == 0)
							{
								ctrl.Text = text.Remove(start, 1);
							}
							else
							{
								ctrl.Text = text.Remove(start, length);
							}
							ctrl.SelectionStart = start;
							ctrl.SelectionLength = 0;
						}
					}
				}
				// Cancel is set on every path that gets this far, including when nothing was
				// removed. The read-only text box return above skips it.
				args.Cancel = true;
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}

		private void OnPFramePaint(object sender, PaintEventArgs e)
		{
			try
			{
				// Fills the whole frame with the control color, covering its ControlDark back
				// color, and then draws the border. Width - 1 and Height - 1 keep the 1-pixel
				// outline inside the panel, because DrawRectangle spans width + 1 pixels. The
				// 2-pixel dock padding keeps m_pContent from covering this outline.
				e.Graphics.FillRectangle(
					SystemBrushes.Control,
					0,
					0,
					m_pFrame.Width,
					m_pFrame.Height);
				e.Graphics.DrawRectangle(
					SystemPens.ControlDark,
					0,
					0,
					m_pFrame.Width - 1,
					m_pFrame.Height - 1);
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}

		/// <summary>
		/// Starts the save procedure for the associated
		/// <see cref="OracleUILDocDataBase"/>.
		/// </summary>
		private void OnBSaveClick(
			Object sender,
			EventArgs e)
		{
			try
			{
				// Errors from Save are logged and not rethrown, so a failed save never escapes the
				// click handler.
				UILDocData.Save(
					new OracleUILDocDataSaveArgs(
					OracleUILDocDataSaveType.Save));
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}


		/// <summary>
		/// Opens a preview SQL dialog box.
		/// </summary>
		private void OnPreviewSqlButton_Click(
			Object sender,
			EventArgs e)
		{
			try
			{
				// A derived view can keep the dialog from showing by returning false from
				// OnPreviewSQL.
				if (OnPreviewSQL())
				{
					UILDocData.DisplayPreviewSqlDialog();
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}
		}


		/// <summary>
		/// Called before the preview SQL dialog box is shown; returning
		/// false keeps it from being shown.
		/// </summary>
		protected virtual bool OnPreviewSQL()
		{
			return true;
		}


		protected override bool ProcessTabKey(bool forward)
		{
			// Tab moves through tab stops, including nested ones, and wraps past the last control,
			// so focus cycles within the view. The bool result tells the caller whether the key
			// was handled.
			return SelectNextControl(ActiveControl, forward, true, true, true);
		}


		/// <summary>
		/// Works in two passes. A depth-first search with a stack, starting at the view, stops at
		/// the first control whose Focused is true. Then a loop steps down into a focused direct
		/// child for as long as one exists. The result is null if no control in the tree is
		/// focused.
		/// </summary>
		protected Control GetFocusedControl()
		{
			Control ctrlFocus = null;
			Stack stkQueue = new Stack(new Object[] { this });

			while (stkQueue.Count > 0)
			{
				Control ctrl = stkQueue.Pop() as Control;

				if (ctrl.Focused)
				{
					ctrlFocus = ctrl;
					break;
				}
				foreach (Control child in ctrl.Controls)
					stkQueue.Push(child);
			}
			for (;;)
			{
				Control ctrl = null;

				if (ctrlFocus != null)
				{
					foreach (Control child in ctrlFocus.Controls)
					{
						if (child.Focused)
						{
							ctrl = child;
							break;
						}
					}
				}
				if (ctrl == null)
					break;
				ctrlFocus = ctrl;
			}
			return ctrlFocus;
		}


		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			Control ctrlFocus;

			switch (keyData)
			{
			case Keys.Enter:
			case Keys.Space:
				// Enter and Space with no modifier keys act on the focused control: a Button or
				// RadioButton is clicked and a CheckBox is toggled. Other keys, disabled controls
				// and other control types fall through to the base handler.
				ctrlFocus = GetFocusedControl();
				if (ctrlFocus != null && ctrlFocus.Enabled)
				{
					if (ctrlFocus is Button)
					{
						((Button)ctrlFocus).PerformClick();
						// Returning true marks the key as consumed, so it is not processed again.
						msg.Result = new IntPtr(0);
						return true;
					}
					else if (ctrlFocus is CheckBox)
					{
						((CheckBox)ctrlFocus).Checked = !((CheckBox)ctrlFocus).Checked;
						msg.Result = new IntPtr(0);
						return true;
					}
					else if (ctrlFocus is RadioButton)
					{
						((RadioButton)ctrlFocus).PerformClick();
						msg.Result = new IntPtr(0);
						return true;
					}
				}
				break;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}


		/// <summary>
		/// Syncs the OE's selection with the view's.</summary>
		private void SyncOESelection()
		{
		}


		/// <summary>
		/// Called when the view needs to change the OE settings to reflect
		/// a change in the document data.</summary>
		/// <param name="source">the object sending the event</param>
		/// <param name="args">additional event arguments</param>
		private void OnDocDataPropsChanged(
			Object source,
			OracleUILDocDataPropsChangedEventArgs args)
		{
			// Change to this item, need to force the OE's selection.
			if (args.PropsChanged.Contains(OracleUILDocDataProp.NodePath) ==
				true && VSGDocView.IsActivated == true)
			{
				SyncOESelection();
			}
		}


		private void OnDocDataQueryRefresh(
			object sender,
			EventArgs args)
		{
			OracleSVCDbg.Assert(sender != null, "sender cannot be null");
			OracleSVCDbg.Assert(args != null, "args cannot be null");
			// These events use plain EventHandler, so each private handler casts the arguments to
			// the refresh or save type and forwards them to a protected virtual hook. Arguments of
			// any other type throw InvalidCastException at the cast.
			OnDocDataQueryRefresh(
				sender,
				(OracleUILDocDataRefreshEventArgs)args);
		}


		protected virtual void OnDocDataQueryRefresh(
			object sender,
			OracleUILDocDataRefreshEventArgs eventArgs)
		{
			// A cancel already set by another handler is kept, and no prompt is shown.
			if (eventArgs.Cancel == true)
				return;
			// The prompt appears only for an existing document with unsaved changes when prompting
			// is allowed. For example, IsNew false, IsDirty true, CanPrompt true and the answer No
			// together set Cancel to true.
			if (UILDocData.IsNew == false && UILDocData.IsDirty == true &&
				OracleUILGlobal.UILContext.CanPrompt == true)
			{
				if (ShowYesNoDialogDefaultNo(
					OracleRESStr.MsgConfirmOverwriteUnsavedChanges, 
					UILDocData.Caption) == false)
				{
					eventArgs.Cancel = true;
					return;
				}
			}
		}


		private void OnDocDataRefreshing(
			object sender,
			EventArgs args)
		{
			OracleSVCDbg.Assert(sender != null, "sender cannot be null");
			OracleSVCDbg.Assert(args != null, "args cannot be null");
			OnDocDataRefreshing(
				sender,
				(OracleUILDocDataRefreshEventArgs)args);
		}


		protected virtual void OnDocDataRefreshing(
			Object sender,
			OracleUILDocDataRefreshEventArgs args)
		{
		}


		private void OnDocDataRefreshed(
			object sender,
			EventArgs args)
		{
			OracleSVCDbg.Assert(sender != null, "sender cannot be null");
			OracleSVCDbg.Assert(args != null, "args cannot be null");
			OnDocDataRefreshed(
				sender,
				(OracleUILDocDataRefreshEventArgs)args);
		}


		protected virtual void OnDocDataRefreshed(
			Object sender,
			OracleUILDocDataRefreshEventArgs args)
		{
		}


		private void OnDocDataRefreshError(
			object sender,
			EventArgs args)
		{
			OracleSVCDbg.Assert(sender != null, "sender cannot be null");
			OracleSVCDbg.Assert(args != null, "args cannot be null");
			OnDocDataRefreshError(
				sender,
				(OracleUILDocDataRefreshEventArgs)args);
		}


		protected virtual void OnDocDataRefreshError(
			Object sender,
			OracleUILDocDataRefreshEventArgs args)
		{
			OracleUILDocDataError lastError;

			OracleSVCDbg.Assert(sender != null, "sender cannot be null");
			OracleSVCDbg.Assert(args != null, "args cannot be null");
			lastError = args.LastError;
			OracleSVCDbg.Assert(lastError != null, "args.LastError cannot be null");
			// If the error allows continuing, the OK/Cancel warning decides lastError.Continue,
			// which becomes true only for OK. Otherwise an OK-only box shows the text and Continue
			// is not touched.
			if (lastError.CanContinue == true)
			{
				lastError.Continue = ShowWarningDialog(
					lastError.ContinueText);
			}
			else
			{
				ShowErrorDialog(lastError.Text);
			}
		}


		private void OnDocDataQuerySave(
			object sender,
			EventArgs args)
		{
			OracleSVCDbg.Assert(sender != null, "sender cannot be null");
			OracleSVCDbg.Assert(args != null, "args cannot be null");
			OnDocDataQuerySave(
				sender,
				(OracleUILDocDataSaveEventArgs)args);
		}


		protected virtual void OnDocDataQuerySave(
			Object sender,
			OracleUILDocDataSaveEventArgs args)
		{
		}


		private void OnDocDataSaving(
			object sender,
			EventArgs args)
		{
			OracleSVCDbg.Assert(sender != null, "sender cannot be null");
			OracleSVCDbg.Assert(args != null, "args cannot be null");
			OnDocDataSaving(
				sender,
				(OracleUILDocDataSaveEventArgs)args);
		}


		protected virtual void OnDocDataSaving(
			Object sender,
			OracleUILDocDataSaveEventArgs args)
		{
		}


		private void OnDocDataSaved(
			object sender,
			EventArgs args)
		{
			OracleSVCDbg.Assert(sender != null, "sender cannot be null");
			OracleSVCDbg.Assert(args != null, "args cannot be null");
			OnDocDataSaved(
				sender,
				(OracleUILDocDataSaveEventArgs)args);
		}


		protected virtual void OnDocDataSaved(
			Object sender,
			OracleUILDocDataSaveEventArgs args)
		{
		}


		private void OnDocDataSaveError(
			object sender,
			EventArgs args)
		{
			OracleSVCDbg.Assert(sender != null, "sender cannot be null");
			OracleSVCDbg.Assert(args != null, "args cannot be null");
			OnDocDataSaveError(
				sender,
				(OracleUILDocDataSaveEventArgs)args);
		}


		protected virtual void OnDocDataSaveError(
			Object sender,
			OracleUILDocDataSaveEventArgs args)
		{
			OracleUILDocDataError lastError;

			OracleSVCDbg.Assert(sender != null, "sender cannot be null");
			OracleSVCDbg.Assert(args != null, "args cannot be null");
			lastError = args.LastError;
			OracleSVCDbg.Assert(lastError != null, "args.LastError cannot be null");
			// Same handling as for refresh errors, except that a Silent error shows no dialog and
			// leaves Continue as it was.
			if (lastError.Silent == false)
			{
				if (lastError.CanContinue == true)
				{
					lastError.Continue = ShowWarningDialog(
						lastError.ContinueText);
				}
				else
				{
					ShowErrorDialog(lastError.Text);
				}
			}
		}


		protected bool ShowYesNoDialogDefaultNo(
			OracleRESStr str,
			params Object[] args)
		{
			// The resource overload looks up the string and passes it to the text overload; the
			// other dialog helpers follow the same pattern.
			return ShowYesNoDialogDefaultNo(
				OracleSVCRes.GetString(str),
				args);
		}


		protected bool ShowYesNoDialogDefaultNo(
			string text,
			params Object[] args)
		{
			OracleSVCDbg.Assert(text != null, "text cannot be null");
			try
			{
				// String.Format runs only when arguments are given, so a message without arguments
				// may contain literal braces.
				if (args.Length > 0)
					text = String.Format(text, args);
				// The box is titled with the document caption and offers Yes and No, with No as
				// the default button. The method returns true only for Yes.
				OracleVSGMsgBoxBtn btnClicked =
					OracleUILGlobal.VSGPkg.ShowMessageBox(
					UILDocData.Caption,
					text,
					0,
					OracleVSGMsgBoxBtns.YesNo,
					OracleVSGMsgBoxBtn.No,
					OracleVSGMsgBoxIcon.NoIcon);
				return btnClicked == OracleVSGMsgBoxBtn.Yes;
			}
			catch (Exception ex)
			{
				// If showing the box throws, the exception is logged and true is returned, so
				// callers carry on as if the user had confirmed.
				OracleSVCDbg.Assert(false, "Unexpected exception.");
				OracleSVCDbg.WriteLine(ex);
				return true;
			}
		}


		protected bool ShowYesNoDialogDefaultYes(
			OracleRESStr str,
			params Object[] args)
		{
			return ShowYesNoDialogDefaultYes(
				OracleSVCRes.GetString(str),
				args);
		}


		protected bool ShowYesNoDialogDefaultYes(
			string text,
			params Object[] args)
		{
			OracleSVCDbg.Assert(text != null, "text cannot be null");
			try
			{
				if (args.Length > 0)
					text = String.Format(text, args);
				// Behaves like the default-No variant, except that Yes is the default button.
				OracleVSGMsgBoxBtn btnClicked =
					OracleUILGlobal.VSGPkg.ShowMessageBox(
					UILDocData.Caption,
					text,
					0,
					OracleVSGMsgBoxBtns.YesNo,
					OracleVSGMsgBoxBtn.Yes,
					OracleVSGMsgBoxIcon.NoIcon);
				return btnClicked == OracleVSGMsgBoxBtn.Yes;
			}
			catch (Exception ex)
			{
				OracleSVCDbg.Assert(false, "Unexpected exception.");
				OracleSVCDbg.WriteLine(ex);
				return true;
			}
		}


		/// <summary>
		/// Delegates to ShowErrorDialog, so the message appears in the same OK-only box.
		/// </summary>
		protected void ShowInfoDialog(
			OracleRESStr str,
			params Object[] args)
		{
			ShowErrorDialog(
				OracleSVCRes.GetString(str),
				args);
		}


		protected void ShowInfoDialog(
			string text,
			params Object[] args)
		{
			ShowErrorDialog(
				text,
				args);
		}


		protected bool ShowWarningDialog(
			OracleRESStr str,
			params Object[] args)
		{
			return ShowWarningDialog(
				OracleSVCRes.GetString(str),
				args);
		}


		protected bool ShowWarningDialog(
			string text,
			params Object[] args)
		{
			OracleSVCDbg.Assert(text != null, "text cannot be null");
			try
			{
				if (args.Length > 0)
					text = String.Format(text, args);
				// Offers OK and Cancel with Cancel as the default and returns true only for OK.
				// The error handlers store this result in lastError.Continue.
				OracleVSGMsgBoxBtn btnClicked =
					OracleUILGlobal.VSGPkg.ShowMessageBox(
					UILDocData.Caption,
					text,
					0,
					OracleVSGMsgBoxBtns.OkCancel,
					OracleVSGMsgBoxBtn.Cancel,
					OracleVSGMsgBoxIcon.NoIcon);
				return btnClicked == OracleVSGMsgBoxBtn.Ok;
			}
			catch (Exception ex)
			{
				OracleSVCDbg.Assert(false, "Unexpected exception.");
				OracleSVCDbg.WriteLine(ex);
				return true;
			}
		}


		protected void ShowErrorDialog(
			OracleRESStr str,
			params Object[] args)
		{
			ShowErrorDialog(
				OracleSVCRes.GetString(str),
				args);
		}


		protected void ShowErrorDialog(
			string text,
			params Object[] args)
		{
			OracleSVCDbg.Assert(text != null, "text cannot be null");
			try
			{
				if (args.Length > 0)
					text = String.Format(text, args);
				// The clicked button is not read, because only OK is offered.
				OracleUILGlobal.VSGPkg.ShowMessageBox(
					UILDocData.Caption,
					text,
					0,
					OracleVSGMsgBoxBtns.Ok,
					OracleVSGMsgBoxBtn.Ok,
					OracleVSGMsgBoxIcon.NoIcon);
			}
			catch (Exception ex)
			{
				OracleSVCDbg.Assert(false, "Unexpected exception.");
				OracleSVCDbg.WriteLine(ex);
			}
		}

		/// <summary>
		/// Records a focused direct child, if there is one, and then focuses Save. Focused is true
		/// only on the control that holds focus itself, and only the view's own children are
		/// examined here.
		/// </summary>
		internal virtual void SetSaveButtonFocus()
		{
			foreach (Control c in Controls)
			{
				if (c.Focused)
				{
					m_ctrlWithFocus = c;
				}
			}
			m_bSave.Focus();
		}

		/// <summary>
		/// Gives focus back to the recorded control and clears the record, so a second call does
		/// nothing.
		/// </summary>
		internal void ReSetFocusToOrigControl()
		{
			if (m_ctrlWithFocus != null)
			{
				m_ctrlWithFocus.Focus();
			}
			m_ctrlWithFocus = null;
		}

		internal virtual string SelectedText
		{
			get
			{				
				return String.Empty;
			}
			set
			{
				m_selectedText = value;
			}
		}

		internal virtual int SelectionLength
		{
			get
			{
				return 0;
			}
			set
			{
				m_selectionLength = value;
			}
		}

		internal virtual int SelectionStartIndex
		{
			get
			{
				return 0;
			}
			set
			{
				m_selectionStart = value;
			}
		}

		/// <summary>
		/// The base text-editing members do nothing and return zero or an empty string, so a view
		/// that does not override them reports no lines and no selection.
		/// </summary>
		internal virtual void SetSelection(
			int startIndex,
			int startLine,
			int endIndex,
			int endLine)
		{
		}

		internal virtual void ReplaceText(
			int startIndex,
			int startLine,
			int endIndex,
			int endLine,
			string newtext)
		{
		}

		internal virtual void GetSelectionColumnAndLineInfo(
			out int startColumn,
			out int startLine,
			out int endColumn,
			out int endLine)
		{
			startColumn = 0;
			endColumn = 0;
			startLine = 0;
			endLine = 0;
		}

		internal virtual int GetNumberofLinesInEditor()
		{
			return 0;
		}

		internal virtual int GetNumberofCharsInSelection(
			int startColumn,
			int startLine,
			int endColumn,
			int endLine)
		{
			return 0;
		}

		internal virtual int GetLineLength(int lineIndex)
		{
			return 0;
		}

		internal virtual string GetTextFromLine(int lineIndex)
		{
			return String.Empty;
		}

		private delegate DialogResult ShowMessageBoxDelegate
		(
			string msgTitle,
			string msgText,
			MessageBoxIcon msgIcon,
			MessageBoxButtons msgBtns,
			MessageBoxDefaultButton msgDefBtn
		);

		private delegate void DisplayOutputStringDelegate(string msg);
		private delegate void DisplayOutputStringWithNewlineDelegate(string msg);

		/// <summary>
		/// Shows the message box on the thread that owns the view's handle. From another thread,
		/// the method queues itself with BeginInvoke, waits with no timeout for the UI thread to
		/// run it, and returns its DialogResult through EndInvoke. The caller therefore blocks
		/// until the user closes the box.
		/// </summary>
		internal DialogResult ShowMessageBox
			(string msgTitle, string msgText, MessageBoxIcon msgIcon, 
			MessageBoxButtons msgBtns, MessageBoxDefaultButton msgDefBtn)
		{
			DialogResult dr = DialogResult.None;
			if (this.InvokeRequired == false)
			{
				dr = OracleUILGlobal.VSGPkg.ShowMessageBox(msgTitle, msgText, msgIcon, 
					msgBtns, msgDefBtn);
			}
			else
			{
				ShowMessageBoxDelegate DCD = new ShowMessageBoxDelegate(ShowMessageBox);
				IAsyncResult ar = this.BeginInvoke(DCD, new object[] {msgTitle, msgText, 
																		 msgIcon, msgBtns, 
																		 msgDefBtn});
				// The re-entered call runs on the UI thread and takes the direct branch, and
				// EndInvoke passes its result back here.
				ar.AsyncWaitHandle.WaitOne(-1, true);
				dr = (DialogResult)this.EndInvoke(ar);
			}
			return dr;
		}

		internal void DisplayOutputString(string outputString)
		{
			// Uses the same marshalling as ShowMessageBox: the write to the output pane happens on
			// the UI thread, and the calling thread waits until it finishes.
			if (this.InvokeRequired == false)
			{
				OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(outputString);
			}
			else
			{
				DisplayOutputStringDelegate DCD = new DisplayOutputStringDelegate(DisplayOutputString);
				IAsyncResult ar = this.BeginInvoke(DCD, new object[] {outputString});
				ar.AsyncWaitHandle.WaitOne(-1, true);
				this.EndInvoke(ar);
			}
		}

		internal void DisplayOutputStringWithNewline(string outputString)
		{
			if (this.InvokeRequired == false)
			{
				OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(outputString);
			}
			else
			{
				DisplayOutputStringWithNewlineDelegate DCD = new DisplayOutputStringWithNewlineDelegate(DisplayOutputStringWithNewline);
				IAsyncResult ar = this.BeginInvoke(DCD, new object[] {outputString});
				ar.AsyncWaitHandle.WaitOne(-1, true);
				this.EndInvoke(ar);
			}
		}

	#endregion Event Callbacks
	}
}
