/*
 * Hosts a read-only rich text trace pane inside a document view. A context menu offers Copy,
 * Select All and Clear All, and the standard Copy and Select All commands are wired to the same
 * actions. Text written on the UI thread is appended at once. Text written from other threads is
 * only collected in a locked buffer and appears when the next UI-thread call to DisplayText
 * flushes it ahead of its own text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;
using System.Text;

namespace Oracle.VsDevTools
{
	public class OracleUIVTraceWindow : OracleUIVDocViewBase
	{
		private System.Windows.Forms.RichTextBox m_richTextBox;
		private ContextMenu m_contextMenu;
		private MenuItem m_copyMenuItem;
		private MenuItem m_selectAllMenuItem;
		private MenuItem m_clearAllMenuItem;
		private StringBuilder m_textBufferStrBldr;
		/// <summary>
		/// Guards m_textBufferStrBldr, which other threads write to and the UI thread drains.
		/// </summary>
		private readonly object m_textBufferLock = new object();
		private System.ComponentModel.Container components = null;

		public OracleUIVTraceWindow()
		{
			InitializeComponent();
			m_contextMenu = new ContextMenu();

			m_copyMenuItem = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionCopy));
			m_copyMenuItem.Click += new EventHandler(OnCtxMenuCmdCopy);
			m_contextMenu.MenuItems.Add(m_copyMenuItem);

			m_selectAllMenuItem = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionSelectAll));
			m_selectAllMenuItem.Click += new EventHandler(OnCtxMenuCmdSelectAll);
			m_contextMenu.MenuItems.Add(m_selectAllMenuItem);

			m_clearAllMenuItem = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionClearAll));
			m_clearAllMenuItem.Click += new EventHandler(OnCtxMenuCmdClearAll);
			m_contextMenu.MenuItems.Add(m_clearAllMenuItem);

			m_richTextBox.ContextMenu = m_contextMenu;
		}

		private void richTextBox1_TextChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Same setup as the parameterless constructor, plus hiding the preview SQL button and the
		/// save panel, which the parameterless constructor leaves unchanged.
		/// </summary>
		internal OracleUIVTraceWindow(OracleUILTraceWindow uilTraceWindow)
			: base(uilTraceWindow)
		{
			InitializeComponent();
			this.HasPreviewSqlButton = false;
			this.HasSavePanel = false;

			m_contextMenu = new ContextMenu();

			m_copyMenuItem = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionCopy));
			m_copyMenuItem.Click += new EventHandler(OnCtxMenuCmdCopy);
			m_contextMenu.MenuItems.Add(m_copyMenuItem);

			m_selectAllMenuItem = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionSelectAll));
			m_selectAllMenuItem.Click += new EventHandler(OnCtxMenuCmdSelectAll);
			m_contextMenu.MenuItems.Add(m_selectAllMenuItem);

			m_clearAllMenuItem = new MenuItem(OracleSVCRes.GetString(OracleRESStr.MenuCaptionClearAll));
			m_clearAllMenuItem.Click += new EventHandler(OnCtxMenuCmdClearAll);
			m_contextMenu.MenuItems.Add(m_clearAllMenuItem);

			m_richTextBox.ContextMenu = m_contextMenu;
		}

		/// <summary>
		/// Routes the standard Copy and Select All commands to the text box. Clear All is reachable
		/// only from the context menu.
		/// </summary>
		protected override void OnInitCmdTarget()
		{
			OracleVSGCmd cmd = CmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, OracleEXTVs.cmdidCopy);
			cmd.Execed += new OracleVSGCmdExecHandler(OnCmdCopy);
			cmd = CmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, OracleEXTVs.cmdidSelectAll);
			cmd.Execed += new OracleVSGCmdExecHandler(OnCmdSelectAll);
		}

		/// <summary>
		/// Must run on the UI thread. It shows the document window if hidden, then appends the text
		/// and scrolls so the newest text stays in view.
		/// </summary>
		internal void DisplayTextMethod(string text)
		{
			if (!this.VSGDocView.Visible) 
			{
				this.VSGDocView.SetVisible(true, false);
			}
			m_richTextBox.AppendText(text);
			m_richTextBox.ScrollToCaret();
		}

		internal void DisplayText(string text)
		{
			try 
			{
				// Nothing is marshalled to the UI thread here. Text from other threads waits in
				// the buffer, which is created on first use with room for 1024 characters.
				if (this.InvokeRequired)
				{
					// Ok. Lets put in the buffer now to avoid any hanging of text
					lock (m_textBufferLock)
					{
					if (this.m_textBufferStrBldr == null)
					{
						m_textBufferStrBldr = new StringBuilder(1024);
					};

					if ((this.m_textBufferStrBldr != null) && (null != text))
					{
						m_textBufferStrBldr.Append(text);
					};
					}
				}
				else
				{
					lock (m_textBufferLock)
					{
					// Showing and clearing happen under one lock, so text buffered by another
					// thread cannot be cleared without first being shown.
					if ((this.m_textBufferStrBldr != null) && (this.m_textBufferStrBldr.Length>0)) 
					{
						this.DisplayTextMethod(this.m_textBufferStrBldr.ToString());
						this.m_textBufferStrBldr = this.m_textBufferStrBldr.Remove(0, this.m_textBufferStrBldr.Length);
					};
					}
					// Example: background threads write "A" then "B", and a later UI-thread call
					// with "C" shows "ABC". A null text on the UI thread only flushes the buffer.
					if (null != text) 
					{
						DisplayTextMethod(text);			
					};
				}
			} 
			catch (Exception exc) 
			{
				OracleSVCDbg.WriteLine(exc);
			};
		}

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
			m_richTextBox.Clear();
		}

		private void SelectAll()
		{
			m_richTextBox.Focus();
			m_richTextBox.SelectAll();
		}

		private void Copy()
		{
			m_richTextBox.Copy();
		}

		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only when disposing is true. The base then releases
			// the view in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Designer layout: the text box fills the content area and is read-only, so users can
		/// select and copy text but not edit it.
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
