using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
	/// <summary>
	/// Represents the class to implement progress dialog while adding objects to db project
	/// </summary>
	///
	internal class OracleUIVScAddToDBProjDialog : OracleUIVDialogBase
	{
		/// <summary>
		/// Background Worker for add files to DB project.
		/// </summary>
		private System.ComponentModel.BackgroundWorker m_bgWorker;

		/// <summary>
		/// OracleVsDBProjHierarchy instance
		/// </summary>
		private OracleVsDBProjHierarchy m_dbProjHierarchy;

		/// <summary>
		/// project file path
		/// </summary>
		private string m_strProjFilePath;

		/// <summary>
		/// OracleGenerateScriptUsingSC object
		/// </summary>
		private OracleGenerateScriptUsingSC m_genScriptObj;

		/// <summary>
		/// summary of backgroundwork
		/// </summary>
		private StringBuilder m_sbSummary;

		/// <summary>
		/// generated script
		/// </summary>
		private StringBuilder m_sbSqlScript;

		/// <summary>
		/// flag which determines whether thread has exited.
		/// </summary>
		private bool m_workerTthreadExited;

		/// <summary>
		/// Represents the script generation result enum
		/// </summary>
		private GenerateScriptResult m_genScriptResult;

		/// <summary>
		/// Key is the object schema, and value is another dictionay.
		/// In this dictinary, key is object type and value is a list of object names.
		/// </summary>
		private Dictionary<string, Dictionary<OracleScObjectType, List<string>>> m_lstObjsFailedToAdd;

		/// <summary>
		/// question to cancel operation
		/// </summary>
		private string m_strCancelOperationQuestion;

		/// <summary>
		/// specific project folder name
		/// </summary>
		private string m_strSpecificFolderName;


		/// <summary>
		/// constructor to create an instance of the dialog
		/// </summary>
		/// <param name="dbProjHierarchy">owner DB project</param>
		/// <param name="strProjFilePath">project file path</param>
		/// <param name="genScriptObj">script generator - SC, SMO etc.</param>
		/// <param name="strCancelQuestion">question to cancel operation</param>
		/// <param name="specificFolderName">specific project folder name</param>
		internal OracleUIVScAddToDBProjDialog(OracleVsDBProjHierarchy dbProjHierarchy, string strProjFilePath, 
            OracleGenerateScriptUsingSC genScriptObj, string strCancelQuestion, string specificFolderName)
		{
			InitializeComponent();

			m_dbProjHierarchy = dbProjHierarchy;
			m_strProjFilePath = strProjFilePath;
			m_genScriptObj = genScriptObj;
			m_strCancelOperationQuestion = strCancelQuestion;
			m_strSpecificFolderName = specificFolderName;

			m_sbSummary = new StringBuilder();
			m_sbSqlScript = new StringBuilder();

			InitializeFromResourceFile();

			// Work starts on Load rather than in the constructor so progress events arrive after
			// the form's handle exists.
			this.Load += new EventHandler(StartProcessOnFormLoad);
			this.FormClosing += new FormClosingEventHandler(OnAddFilesDialogClosing);
		}


		/// <summary>
		/// Caption and description come from the script generator, so the generator must not be
		/// null when the dialog is built.
		/// </summary>
		private void InitializeFromResourceFile()
		{
			//temp initialize
			m_lblProcessing.Text = string.Empty;
			m_lblCurrItem.Text = string.Empty;

			this.Text = m_genScriptObj.DialogTitleText;
			m_lblTitle.Text = m_genScriptObj.DilaogDescriptionText;
			m_btnCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
		}


		/// <summary>
		/// event handler for dialog loading event - start the processing
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void StartProcessOnFormLoad(object sender, EventArgs e)
		{
			// Clearing here keeps the builders as the same instances handed to the worker below,
			// so the summary and script properties read what the thread wrote.
			m_sbSummary.Clear();
			m_sbSqlScript.Clear();

			m_bgWorker = new System.ComponentModel.BackgroundWorker();
			m_bgWorker.WorkerSupportsCancellation = true;
			m_bgWorker.WorkerReportsProgress = true;
			m_bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(
				BridetixSCAddToDBProjThreadUtils.GenerateScriptUsingSCThreadProc);
			m_bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(
				BackgroundWorkerCompleted);
			m_bgWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(
				BackgroundWorkerProgressChanged);

			//pass arguments to thread
			m_bgWorker.RunWorkerAsync(new object[] {m_bgWorker, m_dbProjHierarchy, m_genScriptObj,
				m_strProjFilePath, m_sbSummary, m_sbSqlScript, m_strSpecificFolderName});
		}


		/// <summary>
		/// update the dialog
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BackgroundWorkerProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			object[] lstUserState = e.UserState as object[];

			// The thread procedure is expected to report an object array whose first element is
			// the message kind and, for AddingFile, whose second element is the item text. Unknown
			// message kinds are ignored.
			switch ((BridetixSCAddToDBProjThreadUtils.BackgroundWorkerMessage)lstUserState[0])
			{
				case BridetixSCAddToDBProjThreadUtils.BackgroundWorkerMessage.Initializing:
					m_lblProcessing.Text = OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionInitializeProcessing);
					m_lblCurrItem.Text = string.Empty;
					// Marquee while the item count is unknown; StartAddingFiles switches to
					// Continuous and resets Value to 0.
					m_progressBar.Style = ProgressBarStyle.Marquee;
					break;

				case BridetixSCAddToDBProjThreadUtils.BackgroundWorkerMessage.StartAddingFiles:
					m_lblProcessing.Text = OracleSVCRes.GetString(OracleRESStr.MsgSCAddToDBProjAddingFile);
					m_lblCurrItem.Text = string.Empty;
					m_progressBar.Style = ProgressBarStyle.Continuous;
					m_progressBar.Value = 0;
					break;

				case BridetixSCAddToDBProjThreadUtils.BackgroundWorkerMessage.AddingFile:
					m_lblCurrItem.Text = lstUserState[1] as string;
					// ProgressBar.Value throws if the percentage lies outside Minimum..Maximum
					// (0..100 by default), so the worker must report values in that range.
					m_progressBar.Value = e.ProgressPercentage;
					break;

				case BridetixSCAddToDBProjThreadUtils.BackgroundWorkerMessage.StartCancelling:
					m_lblProcessing.Text = OracleSVCRes.GetString(OracleRESStr.MsgQueryCancelling);
					m_lblCurrItem.Text = string.Empty;
					m_progressBar.Value = e.ProgressPercentage;
					break;
			}
		}


		/// <summary>
		/// background thread completes its execution
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BackgroundWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Must be set before Close below, otherwise the closing handler would veto the close
			// and prompt again.
			m_workerTthreadExited = true;

			if (e.Cancelled)
			{
				m_genScriptResult = GenerateScriptResult.Cancelled;
			}
			else if (e.Error != null)  
			{
				m_genScriptResult = GenerateScriptResult.ExceptionInProcessing;
			}
			else
			{
				Dictionary<string, Dictionary<OracleScObjectType, List<string>>> lstObjFailedToAdd;
				lstObjFailedToAdd = e.Result as Dictionary<string, Dictionary<OracleScObjectType, List<string>>>;

				// A run that finishes without error but returns a non-empty failure map is
				// reported as ExceptionInProcessing; ObjectsFailedToAdd stays null in every other
				// outcome.
				if (lstObjFailedToAdd != null && lstObjFailedToAdd.Count > 0)
				{
					m_genScriptResult = GenerateScriptResult.ExceptionInProcessing;
					m_lstObjsFailedToAdd = lstObjFailedToAdd;
				}
				else
				{
					m_genScriptResult = GenerateScriptResult.Succeeded;
				}
			}

			//close
			this.Close();
		}

		
		/// <summary>
		/// file adding progress dialog is closing - do some check
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnAddFilesDialogClosing(object sender, FormClosingEventArgs e)
		{
			// The dialog can only close once the worker has finished; a close request while it
			// runs is refused and, if the user agrees (or no question text is set), it triggers
			// cancellation instead. BackgroundWorkerCompleted then sets the exit flag and calls
			// Close again, which passes through.
			bool bNeedConfirmCancel = !m_workerTthreadExited;

			// With a null or empty question no prompt is shown and cancellation starts
			// immediately. Answering No leaves the worker running and the dialog open.
			if (bNeedConfirmCancel && !string.IsNullOrEmpty(m_strCancelOperationQuestion) &&
				MessageBox.Show(m_strCancelOperationQuestion, OracleSVCRes.GetString(
				OracleRESStr.DialogCaptionSECancel), MessageBoxButtons.YesNo) == DialogResult.No)
			{
				bNeedConfirmCancel = false;
			}

			if (bNeedConfirmCancel)
			{
				// Both the worker and the script generator are asked to stop; CancelAsync alone
				// only sets CancellationPending, which the thread procedure has to poll.
				m_bgWorker.CancelAsync();
				m_genScriptObj.CancelOperation();
			}

			// Set even after cancellation was requested, so the dialog stays up showing the
			// cancelling state until the worker reports completion.
			if (!m_workerTthreadExited)
			{				
				//not always close the dialog
				e.Cancel = true;
			}
		}


		#region Public Methods & Properties to return the data

		/// <summary>
		/// Exposing a readonly method to return summary of backgroundwork.
		/// </summary>
		internal string FileAddSummary
		{
			// Reads the builder the worker writes into; read it only after the dialog has closed,
			// when the worker has finished.
			get
			{
				return m_sbSummary.ToString();
			}
		}

		/// <summary>
		/// Exposing a readonly method to return generated script.
		/// </summary>
		internal string GeneratedScript
		{
			get
			{
				return m_sbSqlScript.ToString();
			}
		}

		/// <summary>
		/// Exposing a readonly method to return the result of script operating.
		/// </summary>
		internal GenerateScriptResult GenerateScriptResult
		{
			get
			{
				return m_genScriptResult;
			}
		}

		/// <summary>
		/// Exposing a readonly method to return the objects failed to process.
		/// Key is the object schema, and value is another dictionay.
		/// In this dictinary, key is object type and value is a list of object names.
		/// If the item does not exists, return null.
		/// </summary>
		internal Dictionary<string, Dictionary<OracleScObjectType, List<string>>> ObjectsFailedToAdd
		{
			get
			{
				// Null unless the worker finished without error and reported at least one failed
				// object.
				return m_lstObjsFailedToAdd;
			}
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OracleUIVScAddToDBProjDialog));
            this.m_progressBar = new System.Windows.Forms.ProgressBar();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_lblProcessing = new System.Windows.Forms.Label();
            this.m_lblCurrItem = new System.Windows.Forms.Label();
            this.m_vProcessingAnimation = new System.Windows.Forms.PictureBox();
            this.m_lblTitle = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_vProcessingAnimation)).BeginInit();
            this.SuspendLayout();
            // 
            // m_progressBar
            // 
            this.m_progressBar.Location = new System.Drawing.Point(12, 93);
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(360, 23);
            this.m_progressBar.TabIndex = 0;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(149, 128);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 1;
            this.m_btnCancel.Text = "&Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_lblProcessing
            // 
            this.m_lblProcessing.Location = new System.Drawing.Point(13, 26);
            this.m_lblProcessing.Name = "m_lblProcessing";
            this.m_lblProcessing.Size = new System.Drawing.Size(297, 17);
            this.m_lblProcessing.TabIndex = 2;
            this.m_lblProcessing.Text = "Processing:";
            // 
            // m_lblCurrItem
            // 
            this.m_lblCurrItem.Location = new System.Drawing.Point(13, 43);
            this.m_lblCurrItem.Name = "m_lblCurrItem";
            this.m_lblCurrItem.Size = new System.Drawing.Size(297, 34);
            this.m_lblCurrItem.TabIndex = 3;
            this.m_lblCurrItem.Text = "Current Item:";
            // 
            // m_vProcessingAnimation
            // 
            this.m_vProcessingAnimation.Image = ((System.Drawing.Image)(resources.GetObject("m_vProcessingAnimation.Image")));
            this.m_vProcessingAnimation.Location = new System.Drawing.Point(317, 13);
            this.m_vProcessingAnimation.Name = "m_vProcessingAnimation";
            this.m_vProcessingAnimation.Size = new System.Drawing.Size(55, 47);
            this.m_vProcessingAnimation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.m_vProcessingAnimation.TabIndex = 5;
            this.m_vProcessingAnimation.TabStop = false;
            // 
            // m_lblTitle
            // 
            this.m_lblTitle.Location = new System.Drawing.Point(13, 9);
            this.m_lblTitle.Name = "m_lblTitle";
            this.m_lblTitle.Size = new System.Drawing.Size(297, 17);
            this.m_lblTitle.TabIndex = 6;
            this.m_lblTitle.Text = "Processing:";
            // 
            // OracleUIVScAddToDBProjDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 163);
            this.Controls.Add(this.m_lblTitle);
            this.Controls.Add(this.m_vProcessingAnimation);
            this.Controls.Add(this.m_lblCurrItem);
            this.Controls.Add(this.m_lblProcessing);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Name = "OracleUIVScAddToDBProjDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Processing";
            ((System.ComponentModel.ISupportInitialize)(this.m_vProcessingAnimation)).EndInit();
            this.ResumeLayout(false);

		}

		private System.Windows.Forms.ProgressBar	m_progressBar;
		private System.Windows.Forms.Button			m_btnCancel;
		private System.Windows.Forms.Label			m_lblProcessing;
		private System.Windows.Forms.Label			m_lblCurrItem;
		private System.Windows.Forms.PictureBox		m_vProcessingAnimation;
		private System.Windows.Forms.Label			m_lblTitle;
		private System.ComponentModel.IContainer	components;

		#endregion
	}
}
