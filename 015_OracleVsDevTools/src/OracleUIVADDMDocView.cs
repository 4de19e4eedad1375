/*
 * Shows a document view that either runs a new ADDM performance analysis on a connection or
 * displays the result of an existing ADDM task. For a new run, the start button reads an mm:ss
 * duration and takes a begin snapshot. It then starts a one-second timer that counts
 * m_processingSecondsRemaining down. When the count reaches zero, the view takes an end snapshot,
 * creates the ADDM task and fills the analysis tree. For an existing task, the constructor hides
 * the run controls and fills the tree at once. QueryClose uses the shared countdown to tell
 * whether a run is in progress, and closing lets the panels of the visited tree nodes shut down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace Oracle.VsDevTools{
	internal class OracleUIVADDMDocView : OracleUIVDocViewBase{
		private Button m_btnStartAnalysis;
		private DateTimePicker m_runForTimePicker;
		private Label m_runForLabel;
		private TextBox m_dbConnTextBox;
		private Label m_dbConnLabel;
		private GroupBox m_topPanel;
		private Label m_introLabel;
		private Label m_statusLabel;
		private Label m_statusText;
		private TabControl m_performanceTabControl;
		private TabPage m_perfDataTabPage;
		private TabPage m_perfAnalysisTabPage;
		private ComboBox m_cbRecTypes;
		private Label m_lRecTypes;
		private Panel m_pPerfDetails;
		private OracleUIVADDMTreeView m_perfAnalysisTreeView;
		private Timer m_processingTimer;
		/// <summary>
		/// Seconds left in the current run; zero means no run is active, which QueryClose relies
		/// on.
		/// </summary>
		private int m_processingSecondsRemaining;

		private void InitializeComponent(){
			m_btnStartAnalysis = new Button();
			m_introLabel = new Label();
			m_statusText = new Label();
			m_statusLabel = new Label();
			m_topPanel = new GroupBox();
			m_dbConnTextBox = new TextBox();
			m_dbConnLabel = new Label();
			m_runForLabel = new Label();
			m_runForTimePicker = new DateTimePicker();
			m_performanceTabControl = new TabControl();
			m_perfAnalysisTabPage = new TabPage();
			m_pPerfDetails = new Panel();
			m_perfDataTabPage = new TabPage();
			m_cbRecTypes = new ComboBox();
			m_lRecTypes = new Label();
			m_pContent.SuspendLayout();
			m_topPanel.SuspendLayout();
			m_performanceTabControl.SuspendLayout();
			m_perfAnalysisTabPage.SuspendLayout();
			SuspendLayout();

			// m_pContent
			m_pContent.Controls.Add(m_performanceTabControl);
			m_pContent.Controls.Add(m_topPanel);
			m_pContent.Size = new Size(1272, 664);

			// m_pSave
			m_pSave.Location = new Point(0, 668);
			m_pSave.Size = new Size(1276, 10);

			// m_btnStartAnalysis
			m_btnStartAnalysis.Location = new Point(240, 77);
			m_btnStartAnalysis.Name = "m_btnStartAnalysis";
			m_btnStartAnalysis.Size = new Size(145, 23);
			m_btnStartAnalysis.TabIndex = 2;
			m_btnStartAnalysis.UseVisualStyleBackColor = true;
			m_btnStartAnalysis.Click += new EventHandler(OnClickStartAnalysis);

			// m_introLabel
			m_introLabel.AutoSize = true;
			m_introLabel.Location = new Point(10, 20);
			m_introLabel.Name = "m_introLabel";
			m_introLabel.Size = new Size(0, 18);
			m_introLabel.TabIndex = 1;

			// m_statusText
			m_statusText.AutoSize = true;
			m_statusText.Location = new Point(174, 102);
			m_statusText.Name = "m_statusText";
			m_statusText.Size = new Size(0, 13);
			m_statusText.TabIndex = 6;
			m_statusText.Visible = false;

			// m_statusLabel
			m_statusLabel.AutoSize = true;
			m_statusLabel.Location = new Point(10, 102);
			m_statusLabel.Name = "m_statusLabel";
			m_statusLabel.Size = new Size(0, 13);
			m_statusLabel.TabIndex = 5;
			m_statusLabel.Visible = false;

			// m_topPanel
			m_topPanel.Controls.Add(m_dbConnTextBox);
			m_topPanel.Controls.Add(m_dbConnLabel);
			m_topPanel.Controls.Add(m_runForLabel);
			m_topPanel.Controls.Add(m_runForTimePicker);
			m_topPanel.Controls.Add(m_btnStartAnalysis);
			m_topPanel.Controls.Add(m_introLabel);
			m_topPanel.Controls.Add(m_statusLabel);
			m_topPanel.Controls.Add(m_statusText);
			m_topPanel.Location = new Point(10, 10);
			m_topPanel.Name = "m_topPanel";
			m_topPanel.Size = new Size(746, 122);
			m_topPanel.TabIndex = 4;
			m_topPanel.TabStop = false;

			// m_dbConnTextBox
			m_dbConnTextBox.Location = new Point(174, 50);
			m_dbConnTextBox.Name = "m_dbConnTextBox";
			m_dbConnTextBox.ReadOnly = true;
			m_dbConnTextBox.Size = new Size(210, 21);
			m_dbConnTextBox.TabIndex = 6;

			// m_dbConnLabel
			m_dbConnLabel.AutoSize = true;
			m_dbConnLabel.Location = new Point(10, 53);
			m_dbConnLabel.Name = "m_dbConnLabel";
			m_dbConnLabel.Size = new Size(0, 13);
			m_dbConnLabel.TabIndex = 5;

			// m_runForLabel
			m_runForLabel.AutoSize = true;
			m_runForLabel.Location = new Point(10, 80);
			m_runForLabel.Name = "m_runForLabel";
			m_runForLabel.Size = new Size(0, 13);
			m_runForLabel.TabIndex = 5;

			// m_runForTimePicker
			m_runForTimePicker.CustomFormat = "mm:ss";
			m_runForTimePicker.Format = DateTimePickerFormat.Custom;
			m_runForTimePicker.Location = new Point(174, 77);
			m_runForTimePicker.Name = "m_runForTimePicker";
			m_runForTimePicker.ShowUpDown = true;
			m_runForTimePicker.Size = new Size(60, 21);
			m_runForTimePicker.TabIndex = 6;
			m_runForTimePicker.Value = new DateTime(2000, 1, 1, 0, 0, 10, 0);

			// m_performanceTabControl
			m_performanceTabControl.Controls.Add(m_perfAnalysisTabPage);
			m_performanceTabControl.Location = new Point(12, 136);
			m_performanceTabControl.Name = "m_performanceTabControl";
			m_performanceTabControl.SelectedIndex = 0;
			m_performanceTabControl.Size = new Size(748, 415);
			m_performanceTabControl.TabIndex = 7;

			// m_perfAnalysisTabPage
			m_perfAnalysisTabPage.BackColor = SystemColors.Control;
			m_perfAnalysisTabPage.Controls.Add(m_pPerfDetails);
			m_perfAnalysisTabPage.Location = new Point(4, 22);
			m_perfAnalysisTabPage.Name = "m_perfAnalysisTabPage";
			m_perfAnalysisTabPage.Padding = new Padding(3);
			m_perfAnalysisTabPage.Size = new Size(740, 389);
			m_perfAnalysisTabPage.TabIndex = 1;

			// m_pPerfDetails
			m_pPerfDetails.BorderStyle = BorderStyle.FixedSingle;
			m_pPerfDetails.Location = new Point(245, 10);
			m_pPerfDetails.Name = "m_pPerfDetails";
			m_pPerfDetails.Size = new Size(489, 375);
			m_pPerfDetails.TabIndex = 3;

			// m_perfDataTabPage
			m_perfDataTabPage.BackColor = SystemColors.Control;
			m_perfDataTabPage.Location = new Point(4, 22);
			m_perfDataTabPage.Name = "m_perfDataTabPage";
			m_perfDataTabPage.Padding = new Padding(3);
			m_perfDataTabPage.Size = new Size(740, 389);
			m_perfDataTabPage.TabIndex = 0;

			// m_cbRecTypes
			m_cbRecTypes.DropDownStyle = ComboBoxStyle.DropDownList;
			m_cbRecTypes.FormattingEnabled = true;
			m_cbRecTypes.Items.AddRange(new object[]{
				"All",
				"Application Analysis, SQL Tuning",
				"Application Analysis",
				"SQL Tuning",
				"Host Configuration",
				"DB Configuration",
				"Schema",
				"Segment Tuning"});
			m_cbRecTypes.Location = new Point(179, 3);
			m_cbRecTypes.Name = "m_cbRecTypes";
			m_cbRecTypes.Size = new Size(367, 21);
			m_cbRecTypes.TabIndex = 2;

			// m_lRecTypes
			m_lRecTypes.AutoSize = true;
			m_lRecTypes.Location = new Point(10, 6);
			m_lRecTypes.Name = "m_lRecTypes";
			m_lRecTypes.Size = new Size(150, 13);
			m_lRecTypes.TabIndex = 1;

			// OracleUIVADDMDocView
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Name = "OracleUIVADDMDocView";
			Size = new Size(1276, 678);
			m_pContent.ResumeLayout(false);
			m_topPanel.ResumeLayout(false);
			m_topPanel.PerformLayout();
			m_performanceTabControl.ResumeLayout(false);
			m_perfAnalysisTabPage.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>
		/// Builds only the designer controls; without InitializeComponent2, m_perfAnalysisTreeView
		/// stays null and the connection name is never filled in.
		/// </summary>
		internal OracleUIVADDMDocView(){
			InitializeComponent();
		}

		internal OracleUIVADDMDocView(OracleUILADDMDocData docData,
			bool fExistingADDMTask) :
			base(docData){
			InitializeComponent();
			// InitializeComponent2 adds the tree view to the tab page that InitializeComponent
			// creates, so it has to run second.
			InitializeComponent2();
			InitializeFromResource(fExistingADDMTask);
			VSGDocView.Closing += new EventHandler(OnClosing);
      OracleUIVHelper.RegisterControlsForTooTip(Controls, null);

			/*
			 * Populate with data from existing ADDM task.
			 */
			if(fExistingADDMTask){
				ViewCaption = OracleSVCRes.GetString(
					OracleRESStr.CaptionAnalysis);
				m_runForLabel.Visible = false;
				m_btnStartAnalysis.Visible = false;
				m_runForTimePicker.Visible = false;
				m_statusLabel.Visible = true;
				m_statusText.Visible = true;
				// The status row moves up into the hidden run-for row so the layout has no gap.
				m_statusLabel.Location = new Point(m_statusLabel.Location.X,
					m_runForLabel.Location.Y);
				m_statusText.Location = new Point(m_statusText.Location.X,
					m_runForLabel.Location.Y);
				m_statusText.Text = OracleSVCRes.GetString(
					OracleRESStr.CaptionCompleted);
				// An existing task fills the tree at once, and no snapshots are taken.
				Populate(docData);
			}
		}

		private void InitializeComponent2(){
			m_dbConnTextBox.Text = UILDocData.ConnCtx.UILConn.Name;

			m_perfAnalysisTreeView = new OracleUIVADDMTreeView(
				m_pPerfDetails, this);
			m_perfAnalysisTreeView.Location = new Point(3, 10);
			m_perfAnalysisTreeView.Name = "m_tvPerfAnalysis";
			m_perfAnalysisTreeView.Size = new Size(235, 375);
			m_perfAnalysisTreeView.TabIndex = 0;
			m_perfAnalysisTabPage.Controls.Add(m_perfAnalysisTreeView);
		}

		private void InitializeFromResource(bool fExistingADDMTask){
			string strCaptionIntro1 = OracleSVCRes.GetString(
				OracleRESStr.CaptionDBPerfToolIntro1);
			if(fExistingADDMTask)
				m_introLabel.Text = strCaptionIntro1;
			else{
				string strCaptionIntro2 = OracleSVCRes.GetString(
					OracleRESStr.CaptionDBPerfToolIntro2);
				m_introLabel.Text = string.Format("{0}\r\n{1}",
					strCaptionIntro1, strCaptionIntro2);
			}

			m_dbConnLabel.Text = OracleSVCRes.GetString(
				OracleRESStr.CaptionConnectionName);
			m_runForLabel.Text = OracleSVCRes.GetString(
				OracleRESStr.CaptionRunFor);
			m_btnStartAnalysis.Text = OracleSVCRes.GetString(
				OracleRESStr.CaptionStart);
			m_statusLabel.Text = OracleSVCRes.GetString(
				OracleRESStr.CaptionStatus);
			m_topPanel.Text = OracleSVCRes.GetString(
				OracleRESStr.CaptionAnalyzePerformance);
			m_perfAnalysisTabPage.Text = OracleSVCRes.GetString(
				OracleRESStr.PerformanceAnalysis);
		}

		private void OnClickStartAnalysis(object sender, EventArgs ea){
			Cursor crsrOriginal = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try{
				// Because the picker's custom format is mm:ss, astrTime[0] holds the minutes and
				// astrTime[1] the seconds; text that will not parse throws and is caught below.
				string[] astrTime = m_runForTimePicker.Text.Split(':');
				int iHour = Convert.ToInt32(astrTime[0]);
				int iMinute = Convert.ToInt32(astrTime[1]);

				/*
				 * No run time is not a valid input.
				 */
				if(iHour < 1 && iMinute < 1){
					OracleUILGlobal.VSGPkg.ShowMessageBox(
						OracleSVCRes.GetString(
						OracleRESStr.CaptionDBPerfTool),
						OracleSVCRes.GetString(OracleRESStr.MsgInvalidInterval),
						MessageBoxIcon.Asterisk, MessageBoxButtons.OK,
						MessageBoxDefaultButton.Button1);

					return;
				}

				// Picker 02:30 gives 2*60 + 30 = 150 ticks, counted down once per second by
				// the timer.
				m_processingSecondsRemaining =
					((iHour * 60) + iMinute);
				OracleUILADDMDocData uilDoc =
					(OracleUILADDMDocData)UILDocData;
				// A negative id means the begin snapshot failed; the countdown is reset to zero
				// and the controls stay enabled.
				decimal iSnapId = uilDoc.CreateBeginSnapshot();
				if(iSnapId < 0){
					m_processingSecondsRemaining = 0;
					return;
				}

				// The run controls stay locked until FinishAnalyzingPerformance either completes
				// or re-enables them after a failure.
				m_btnStartAnalysis.Enabled = false;
				m_runForTimePicker.Enabled = false;
				m_statusLabel.Visible = true;
				m_statusText.Visible = true;
				m_performanceTabControl.Select();
				m_statusText.Text = string.Format(OracleSVCRes.GetString(
					OracleRESStr.MsgTimeRemaining), iHour, iMinute, 60);

				// A Windows Forms timer raises Tick on the UI thread, so the handler can update
				// labels directly.
				m_processingTimer = new Timer();
				m_processingTimer.Tick +=
					new EventHandler(ProcessingTimerEventHandler);
				m_processingTimer.Interval = 1000;
				m_processingTimer.Start();
			}
			catch(Exception ex){
				// Any exception is only logged, and the finally block still restores the cursor.
				OracleSVCDbg.WriteLine(ex);
			}
			finally{
				Cursor.Current = crsrOriginal;
			}
		}

		private void ProcessingTimerEventHandler(object owner, EventArgs args){
			// Example: 150 becomes 149, giving hours 149/3600 = 0, minutes (149 % 3600)/60 = 2 and
			// seconds 149 % 60 = 29.
			m_processingSecondsRemaining--;
			int iMinute = (m_processingSecondsRemaining % (60 * 60)) / 60;
			int iHour = m_processingSecondsRemaining / (60 * 60);
			int iSec = (m_processingSecondsRemaining % (60 * 60)) % 60;

			m_statusText.Text = string.Format(OracleSVCRes.GetString(
				OracleRESStr.MsgTimeRemaining), iHour, iMinute, iSec);
			// The timer stops before the finish step, so no later tick can run
			// FinishAnalyzingPerformance again for the same run.
			if(0 == m_processingSecondsRemaining){
				m_processingTimer.Stop();
				FinishAnalyzingPerformance();
			}
		}

		private void FinishAnalyzingPerformance(){
			OracleUILADDMDocData uilDoc =
				(OracleUILADDMDocData)UILDocData;
			// After a failed end snapshot or task creation, the idle layout is restored so another
			// run can be started.
			decimal iSnapId = uilDoc.CreateEndSnapshot();
			if(iSnapId < 0){
				m_btnStartAnalysis.Enabled = true;
				m_runForTimePicker.Enabled = true;
				m_statusLabel.Visible = false;
				m_statusText.Visible = false;
				m_statusText.Text = "";
				return;
			}

			iSnapId = uilDoc.CreateADDMTask();
			if(iSnapId < 0){
				m_btnStartAnalysis.Enabled = true;
				m_runForTimePicker.Enabled = true;
				m_statusLabel.Visible = false;
				m_statusText.Visible = false;
				m_statusText.Text = "";
				return;
			}
			ViewCaption = OracleSVCRes.GetString(
				OracleRESStr.CaptionAnalysis);
			Populate(uilDoc);
			m_statusText.Text = OracleSVCRes.GetString(
				OracleRESStr.CaptionCompleted);
		}

		/// <summary>
		/// Add the data in the addm tree view.
		/// </summary>
		private void Populate(OracleUILADDMDocData uilDoc){
			m_performanceTabControl.SelectedTab = m_perfAnalysisTabPage;
			// After filling, the tree must hold at least one root node, because Nodes[0] is
			// selected next.
			m_perfAnalysisTreeView.Populate();
			m_perfAnalysisTabPage.Controls.Add(m_perfAnalysisTreeView);
			m_perfAnalysisTreeView.Select();
			m_perfAnalysisTreeView.SelectedNode = m_perfAnalysisTreeView.Nodes[0];
		}

		/// <summary>
		/// Destory any window associated with the tree node.
		/// </summary>
		private void OnClosing(object sender, EventArgs e){
			// The document data's close query runs first; if it throws, the panel loop below is
			// never reached.
			UILDocData.QueryClose();
			foreach (OracleUIVADDMTreeNode node in m_perfAnalysisTreeView.Nodes){
				OnClosingTreeNodes(node);
			}
		}

		/// <summary>
		/// Recursive method that determines which nodes need to be
		/// destroyed which are buttons with pop up windows.
		/// </summary>
		private void OnClosingTreeNodes(OracleUIVADDMTreeNode node){
			// A node's panel is closed whether or not the node is expanded.
			if (node.HasPanel){
				OracleUIVADDMPanelBase panel = node.GetNodePanel();
				panel.OnClosing();
			}
			// Children are visited only under expanded nodes, so collapsed subtrees are skipped.
			if (node.IsExpanded){
				foreach (OracleUIVADDMTreeNode node1 in node.Nodes)
					OnClosingTreeNodes(node1);
			}
		}

		public void QueryClose(){
			// A positive count means the timer is still running, so the user is asked before the
			// close goes ahead.
			if (m_processingSecondsRemaining > 0){
				DialogResult dr = OracleUILGlobal.VSGPkg.ShowMessageBox(
					OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
					OracleSVCRes.GetString(OracleRESStr.MsgCancelOperation),
					MessageBoxIcon.Exclamation, MessageBoxButtons.YesNo,
					MessageBoxDefaultButton.Button1);
				// Answering No leaves the method by throwing UserCancel, and the timer keeps
				// running.
				if(DialogResult.No == dr)
					throw new OracleIntEx(OracleIntExType.UserCancel);
				// Stopping the timer and zeroing the count keep any further tick from reaching
				// FinishAnalyzingPerformance.
				m_processingTimer.Stop();
				m_processingSecondsRemaining = 0;
				OracleUILGlobal.VSGOutputWindowPane.
					DisplayOutputStringWithNewline(OracleSVCRes.GetString(
					OracleRESStr.MsgOperationAborted));
			}
		}
	}
}
