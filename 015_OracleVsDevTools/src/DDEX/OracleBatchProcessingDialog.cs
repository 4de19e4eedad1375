/*
 * Runs a batch job inside a modal progress dialog. Setup items run on the UI thread during Load,
 * the main job items run on a BackgroundWorker thread, and completion items run back on the UI
 * thread once the worker ends without cancellation or error. The worker passes each item's setup,
 * completion and error notices to the UI thread through ReportProgress, then blocks on
 * m_vUISemaphore until ProcessProgressChanged releases it, so those callbacks and prompts finish
 * before the worker moves on. A second semaphore lets the cancel question hold the worker at its
 * next cancellation checkpoint while the user decides. RunBatchJob returns true only when the
 * dialog ends with DialogResult.OK.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Dialog for displaying the processing of a batch job asyncronously providing
    /// a progress bar and cancelation capabilities.
    /// </summary>
    public class OracleBatchProcessingDialog : OracleUIVDialogBase
    {
        #region Private Members

        private System.ComponentModel.IContainer m_vComponents;
        /// <summary>
        /// InitializeComponent sets WorkerReportsProgress and WorkerSupportsCancellation; without
        /// them ReportProgress and CancelAsync throw InvalidOperationException.
        /// </summary>
        private System.ComponentModel.BackgroundWorker m_vBackgroundWorker;
        private System.Windows.Forms.ProgressBar m_vProcessingProgressBar;
        private System.Windows.Forms.Button m_vCancel;
        private System.Windows.Forms.Label m_vCurrentOperation;
        private System.Windows.Forms.Label m_vItemName;
        private System.Windows.Forms.PictureBox m_vProcessingAnimation;

        // Batch processing members
        private IOracleBatchJob m_vBatchJob;
        /// <summary>
        /// Thread running ProcessDoWork, captured there so DoCancelProcessing can abort it if it
        /// doesn't stop within about a second; null when no worker is running.
        /// </summary>
        private System.Threading.Thread m_vWorkingThread;
        /// <summary>
        /// True from the start of ProcessDoWork until its finally block; DoCancelProcessing polls
        /// it to see whether the worker has stopped.
        /// </summary>
        private bool m_vWorkInProgress;
        /// <summary>
        /// Once set by a Yes To All answer, in either the main-thread list or the background error
        /// prompt, later item errors are passed over without asking the user.
        /// </summary>
        private bool m_vIgnoreErrors;
        /// <summary>
        /// Count 1, maximum 1. The worker takes it before ReportProgress and then waits on it
        /// again, so it blocks until ProcessProgressChanged releases it; a release when the count
        /// is already 1 throws SemaphoreFullException, which both releasing callers swallow.
        /// </summary>
        private System.Threading.Semaphore m_vUISemaphore;
        /// <summary>
        /// Held by DoCancelProcessing while the cancel question is shown; the worker acquires and
        /// immediately releases it at each checkpoint, so it pauses there until the user answers
        /// and only then reads CancellationPending.
        /// </summary>
        private System.Threading.Semaphore m_vCancelProcessingSemaphore;

        // Localizable text
        private static string s_vCancelQuestionText = "Do you really want to cancel {0}?";
        private static string s_vCancelDialogCaption = "Cancel processing...";
        private static string s_vCancelJobText = "Cancelling {0}...";
        private static string s_vProcessingErrorDialogCaption = "Asynchronous processing error..";

        #endregion
        #region Private SubTypes

        /// <summary>
        /// Defines a list of possible actions to be taken with the error ocurred.
        /// </summary>
        protected enum OracleBatchProcessingErrorExceptionResult
        {
            /// <summary>
            /// None is the default left in a progress state when the UI handler asks nothing, as
            /// when errors are being ignored; ProcessDoWork's switch has no case for it and simply
            /// carries on.
            /// </summary>
            None = 0,
            Continue = 1,
            ContinueAndIgnore = 2,
            Terminate = 3
        }

        /// <summary>
        /// Defines a list of possible state update scenarios for progress update.
        /// </summary>
        protected enum OracleBatchProcessingProgressStateUpdate
        {
            /// <summary>
            /// Setup is sent before an item is processed, Completion after it, and Error from
            /// ProcessExceptionInMainThread; each selects a branch in ProcessProgressChanged.
            /// </summary>
            None = 0,
            Setup = 1,
            Completion = 2,
            Error = 3
        }

        /// <summary>
        /// Sub-type used for passing state-related information from the background thread to the UI thread.
        /// </summary>
        protected class OracleBatchProcessingProgressState
        {
            #region Protected Members

            /// <summary>
            /// ProcessDoWork reuses one instance for all Setup and Completion reports and only
            /// rewrites it after the handler for the previous report has released the UI semaphore.
            /// </summary>
            protected OracleBatchProcessingProgressStateUpdate m_vUpdate;
            protected IOracleBatchJobItem m_vJobItem;
            private System.Exception m_vErrorException;
            /// <summary>
            /// Written by the UI thread in the Error branch and read back by
            /// ProcessExceptionInMainThread after the semaphore handshake.
            /// </summary>
            private OracleBatchProcessingErrorExceptionResult m_vErrorExceptionResult;

            #endregion
            #region Public Properties

            public OracleBatchProcessingProgressStateUpdate Update
            {
                get { return m_vUpdate; }
                set { m_vUpdate = value; }
            }

            public IOracleBatchJobItem JobItem
            {
                get { return m_vJobItem; }
                set { m_vJobItem = value; }
            }

            public System.Exception ErrorException
            {
                get { return m_vErrorException; }
                set { m_vErrorException = value; }
            }

            public OracleBatchProcessingErrorExceptionResult ErrorExceptionResult
            {
                get { return m_vErrorExceptionResult; }
                set { m_vErrorExceptionResult = value; }
            }

            #endregion
        }

        #endregion
        #region Windows Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && m_vComponents != null)
            {
                m_vComponents.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OracleBatchProcessingDialog));
            this.m_vBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.m_vProcessingProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_vCancel = new System.Windows.Forms.Button();
            this.m_vCurrentOperation = new System.Windows.Forms.Label();
            this.m_vItemName = new System.Windows.Forms.Label();
            this.m_vProcessingAnimation = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_vProcessingAnimation)).BeginInit();
            this.SuspendLayout();
            //
            // m_vBackgroundWorker
            //
            this.m_vBackgroundWorker.WorkerReportsProgress = true;
            this.m_vBackgroundWorker.WorkerSupportsCancellation = true;
            this.m_vBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ProcessDoWork);
            this.m_vBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ProcessRunWorkerCompleted);
            this.m_vBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.ProcessProgressChanged);
            //
            // m_vProcessingProgressBar
            //
            this.m_vProcessingProgressBar.Location = new System.Drawing.Point(12, 83);
            this.m_vProcessingProgressBar.Name = "m_vProcessingProgressBar";
            this.m_vProcessingProgressBar.Size = new System.Drawing.Size(360, 23);
            this.m_vProcessingProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.m_vProcessingProgressBar.TabIndex = 0;
            //
            // m_vCancel
            //
            this.m_vCancel.Location = new System.Drawing.Point(149, 118);
            this.m_vCancel.Name = "m_vCancel";
            this.m_vCancel.Size = new System.Drawing.Size(75, 23);
            this.m_vCancel.TabIndex = 1;
            this.m_vCancel.Text = "&Cancel";
            this.m_vCancel.UseVisualStyleBackColor = true;
            this.m_vCancel.Click += new System.EventHandler(this.CancelBackgroundProcessing);
            //
            // m_vCurrentOperation
            //
            this.m_vCurrentOperation.AutoEllipsis = true;
            this.m_vCurrentOperation.Location = new System.Drawing.Point(13, 13);
            this.m_vCurrentOperation.Name = "m_vCurrentOperation";
            this.m_vCurrentOperation.Size = new System.Drawing.Size(298, 17);
            this.m_vCurrentOperation.TabIndex = 2;
            this.m_vCurrentOperation.Text = "Processing:";
            //
            // m_vItemName
            //
            this.m_vItemName.AutoEllipsis = true;
            this.m_vItemName.Location = new System.Drawing.Point(13, 30);
            this.m_vItemName.Name = "m_vItemName";
            this.m_vItemName.Size = new System.Drawing.Size(298, 30);
            this.m_vItemName.TabIndex = 3;
            this.m_vItemName.Text = "Current item";
            //
            // m_vProcessingAnimation
            //
            this.m_vProcessingAnimation.Image = ((System.Drawing.Image)(resources.GetObject("m_vProcessingAnimation.Image")));
            this.m_vProcessingAnimation.Location = new System.Drawing.Point(317, 13);
            this.m_vProcessingAnimation.Name = "m_vProcessingAnimation";
            this.m_vProcessingAnimation.Size = new System.Drawing.Size(55, 47);
            this.m_vProcessingAnimation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.m_vProcessingAnimation.TabIndex = 4;
            this.m_vProcessingAnimation.TabStop = false;
            //
            // OracleBatchProcessingDialog
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 153);
            this.Controls.Add(this.m_vProcessingAnimation);
            this.Controls.Add(this.m_vItemName);
            this.Controls.Add(this.m_vCurrentOperation);
            this.Controls.Add(this.m_vCancel);
            this.Controls.Add(this.m_vProcessingProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Name = "OracleBatchProcessingDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Processing";
            this.Load += new System.EventHandler(this.ProcessLoad);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProcessFormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProcessFormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProcessHelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.m_vProcessingAnimation)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Must be set before RunBatchJob: Load reads its SetupJobItems without a null check, the
        /// worker its JobItems, and completion its CompletionJobItems.
        /// </summary>
        public IOracleBatchJob BatchJob
        {
            get { return m_vBatchJob; }
            set { m_vBatchJob = value; }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Loads the localized text used by the dialog.
        /// </summary>
        static OracleBatchProcessingDialog()
        {
            // Runs once before the type is first used, replacing the English defaults with
            // localized resource strings.
            s_vCancelQuestionText = OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionCancelQuestion);
            s_vCancelDialogCaption = OracleSVCRes.GetString(OracleRESStr.DialogCaptionSECancel);
            s_vCancelJobText = OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionCancelJob);
            s_vProcessingErrorDialogCaption = OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEProcessingError);
        }

        public OracleBatchProcessingDialog()
            : base()
        {
            // InitializeComponent comes first so the controls exist before
            // CustomInitializeComponent overwrites their designer texts.
            InitializeComponent();
            CustomInitializeComponent();
        }

        #endregion
        #region Helper Methods

        /// <summary>
        /// Initialize UI components during run time.
        /// </summary>
        protected void CustomInitializeComponent()
        {
            Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEBatchProcessing);
            // Initialize text needed for cancel dialog.
            m_vCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);

            m_vCurrentOperation.Text = String.Empty;
            m_vItemName.Text = String.Empty;
        }

        /// <summary>
        /// Runs a batch job providing a progress bar and cancelation capabilities.
        /// </summary>
        /// <param name="args">Array of parameters to be forwarded to the batch job.</param>
        public bool RunBatchJob(object[] args)
        {
            // The arguments travel via Tag: ProcessLoad passes them to RunWorkerAsync, where they
            // reach ProcessDoWork as e.Argument, and the main-thread item calls read Tag directly.
            Tag = args;

            // ShowDialog raises Load, which starts the whole run, and returns once some path sets
            // DialogResult or closes the form.
            DialogResult dialogResult = ShowDialog();
            // Only ProcessRunWorkerCompleted sets OK, after a run that was neither cancelled nor
            // ended by an unhandled error; Cancel and Abort give false.
            if (dialogResult == DialogResult.OK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cancels background processing requesting user confirmation.
        /// </summary>
        private void CancelBackgroundProcessing(object sender, System.EventArgs e)
        {
            // DialogResult is set only when the user confirms or nothing is running; setting it on
            // the modal dialog closes it.
            if (DoCancelProcessing())
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Cancels background processing requesting user confirmation.
        /// </summary>
        private bool DoCancelProcessing()
        {
            bool bCancel = true;

            // With no job, no running worker or no captured thread there is nothing to stop, so
            // the method returns true and the caller may close at once.
            if (m_vBatchJob != null && m_vWorkInProgress && m_vWorkingThread != null)
            {
                // Request processing exclusion
                m_vCancelProcessingSemaphore.WaitOne();

                DialogResult dlgCancel = MessageBox.Show(
                    String.Format(s_vCancelQuestionText, m_vBatchJob.JobName),
                    s_vCancelDialogCaption,
                    MessageBoxButtons.YesNo);

                if (dlgCancel == DialogResult.No)
                {
                    bCancel = false;
                }

                // release processing exclusion
                m_vCancelProcessingSemaphore.Release();

                // IsBusy covers the case where the worker finished while the question was open;
                // then nothing more is done.
                if (bCancel && m_vBackgroundWorker.IsBusy)
                {
                    m_vCancel.Enabled = false;
                    m_vCurrentOperation.Text = String.Format(s_vCancelJobText, m_vBatchJob.JobName);
                    m_vItemName.Text = String.Empty;
                    // CancelAsync only sets CancellationPending; the worker sees it at its next
                    // checkpoint and returns.
                    m_vBackgroundWorker.CancelAsync();

                    // Release the main UI thread so code can exit normally
                    try
                    {
                        // If the worker is blocked waiting for a ProgressChanged release, this
                        // frees it so it can reach a checkpoint; when the count is already 1 the
                        // exception is swallowed.
                        m_vUISemaphore.Release();
                    }
                    catch (System.Threading.SemaphoreFullException)
                    {
                    }

                    // give some time for the background thread to terminate gracefully
                    // wait upto a second checking only every 100 milliseconds
                    for (int i = 0; i < 10; ++i)
                    {
                        // Checks 10 times at 100 ms, about one second at most; the loop runs all
                        // 10 passes but stops sleeping once the flag clears.
                        if (m_vWorkInProgress)
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                    if (m_vWorkInProgress && m_vWorkingThread != null)
                    {
                        // Forces the worker down when it hasn't cleared m_vWorkInProgress within
                        // the wait, and records this in the activity log.
                        m_vWorkingThread.Abort();
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleBatchProcessingDialog.DoCancelProcessing", "The worker thread did not terminate in due time and was aborted!", 0, null);
                    }
                }
            }
            return bCancel;
        }

        /// <summary>
        /// Executes all jobs a job list.
        /// </summary>
        /// <param name="jobItems">The job list to run on the main thread.</param>
        private bool RunJobListInMainThread(OracleSyncronizedFIFOContainer<IOracleBatchJobItem> jobItems)
        {
            // A null list counts as success, so a job without setup or completion items runs
            // straight through.
            if (jobItems != null)
            {
                string operation = null;
                string item = null;

                operation = m_vBatchJob.JobName;
                // Percentage -1 leaves the progress bar untouched and the null item keeps the item
                // label, so only the job name is shown.
                UpdateProgress(-1, operation, item); // update only operation and item labels

                // Process queue on the main thread
                IOracleBatchJobItem jobItem;
                // Drains the queue until GetElement returns null; items run one by one on the UI
                // thread, so the dialog is busy while each one runs.
                while ((jobItem = jobItems.GetElement()) != null)
                {
                    // Label text is Operation, a space, then the description; for example,
                    // Operation "Drop" and description "table" give "Drop table".
                    operation = jobItem.Operation + ' ' + jobItem.PreProcessingOperationDescription;
                    item = jobItem.ItemName;
                    UpdateProgress(-1, operation, item); // update only operation and item labels

                    try
                    {
                        // A false return stops the list and closes the dialog; in the setup pass
                        // ProcessLoad then doesn't start the worker.
                        if (jobItem.DoProcessJobItem(Tag as object[]) == false)
                        {
                            Close();
                            return false;
                        }
                        operation = jobItem.Operation + ' ' + jobItem.PostProcessingOperationDescription;
                        UpdateProgress(-1, operation, item); // update only operation and item labels
                    }
                    catch (System.Exception ex)
                    {
                        // Ask the user whether to continue processing
                        if (m_vIgnoreErrors == false)
                        {
                            // For OracleSENodeCancelProcessing only its inner exception's message
                            // is shown, or nothing when it has none; any other exception shows its
                            // own message, and the item name follows on a second line.
                            string sInnerMessage = String.Empty;
                            OracleSENodeCancelProcessing canPrcEx = ex as OracleSENodeCancelProcessing;
                            if (canPrcEx != null)
                            {
                                if (canPrcEx.InnerException != null)
                                {
                                    sInnerMessage = canPrcEx.InnerException.Message;
                                }
                            }
                            else
                            {
                                sInnerMessage = ex.Message;
                            }

                            OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult errResult = OracleBatchProcessingErrorDialog.ShowMessageBox(
                                String.Format(s_vProcessingErrorDialogCaption, m_vBatchJob.JobName),
                                String.Format("{0}\n{1}", sInnerMessage, item),
                                OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionErrorQuestion),
                                13);

                            // No ends the whole run with DialogResult.Abort, Yes continues with
                            // the next item, and Yes To All also stops later prompts.
                            if (errResult == OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.No)
                            {
                                DialogResult = DialogResult.Abort;
                                Close();
                                return false;
                            }
                            else if (errResult == OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.YesToAll)
                            {
                                this.m_vIgnoreErrors = true;
                            }
                        }
                    }
                }
            }
            return true;
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Handler for processing the Load event of the form.
        /// </summary>
        private void ProcessLoad(object sender, System.EventArgs e)
        {
            if (m_vBatchJob != null)
            {
                // Prefixes the job name; for example, job "Compile" and caption "Batch processing"
                // give "Compile Batch processing...".
                Text = String.Format("{0} {1}...", m_vBatchJob.JobName, Text);
            }

            // Make sure the progress bar is totally clear
            UpdateProgress(0, null, null);

            // Run main thread processor
            if (RunJobListInMainThread(m_vBatchJob.SetupJobItems) == false)
            {
                // Setup was stopped and the dialog closed, so the semaphores aren't created and
                // the worker isn't started.
                return;
            }

            // Allocate a semaphore to control data exchange between this thread and the processing thread.
            m_vUISemaphore = new System.Threading.Semaphore(1, 1);
            // Both semaphores are created after setup and before the worker starts; the worker and
            // DoCancelProcessing use them only while work is in progress.
            m_vCancelProcessingSemaphore = new System.Threading.Semaphore(1, 1);

            // Tag, holding the arguments from RunBatchJob, becomes e.Argument in ProcessDoWork.
            m_vBackgroundWorker.RunWorkerAsync(Tag);
        }

        /// <summary>
        /// Handler for the DoWork event of the m_vBackgroundWorker.  Performs
        /// the bulk of the background processing of the batch job items.  It
        /// runs on its own thread detached from the thread that this dialog was
        /// created on, so all UI updates are passed to the main thread through
        /// progress reports.
        /// </summary>
        private void ProcessDoWork(object sender, DoWorkEventArgs e)
        {
            bool escapeProcessing = false;
            // Snap the current thread - since we are on the all-important background thread
            // here for the rest of the life of the dialog
            this.m_vWorkingThread = System.Threading.Thread.CurrentThread;
            // Set first so a cancel request on the UI thread waits for or aborts this thread; the
            // finally block clears it.
            this.m_vWorkInProgress = true;

            // A non-array argument becomes null, which is still passed to every item.
            object[] processingParameter = e.Argument as object[];
            try
            {
                OracleSyncronizedFIFOContainer<IOracleBatchJobItem> containerObject = m_vBatchJob.JobItems;

                if (containerObject != null)
                {
                    int percentComplete = 0;
                    OracleBatchProcessingProgressState jobItemProgressState = new OracleBatchProcessingProgressState();
                    IOracleBatchJobItem jobItem;

                    // Starting total for the percentage; it can grow later when the queue reports
                    // more items.
                    int queueTotalCount = containerObject.Count;

                    // The loop must exit on Cancel, on Cancel Processing message/call or on processing errors exception.

                    while (!escapeProcessing && (jobItem = containerObject.GetElement()) != null)
                    {

                        // check for cancel returns
                        // Request processing exclusion
                        m_vCancelProcessingSemaphore.WaitOne();
                        // release processing exclusion
                        m_vCancelProcessingSemaphore.Release();
                        // First of four cancellation checkpoints: the acquire and release pair
                        // pauses here while a cancel question is open, then a pending cancel ends
                        // the run and the finally block turns it into e.Cancel.
                        if (m_vBackgroundWorker.CancellationPending)
                        {
                            return;
                        }

                        jobItemProgressState.JobItem = jobItem;
                        jobItemProgressState.Update = OracleBatchProcessingProgressStateUpdate.Setup;
                        // Handshake: take the semaphore, report, wait again until
                        // ProcessProgressChanged releases it after running the item's setup on the
                        // UI thread, then release to restore the count to 1.
                        m_vUISemaphore.WaitOne();
                        // Setup is reported with the count of items already finished; for example,
                        // 3 of 12 gives 300 / 12 = 25 percent.
                        m_vBackgroundWorker.ReportProgress((percentComplete * 100) / queueTotalCount, jobItemProgressState);
                        m_vUISemaphore.WaitOne();
                        m_vUISemaphore.Release();

                        try
                        {
                            // check for cancel returns
                            // Request processing exclusion
                            m_vCancelProcessingSemaphore.WaitOne();
                            // release processing exclusion
                            m_vCancelProcessingSemaphore.Release();
                            if (m_vBackgroundWorker.CancellationPending)
                            {
                                return;
                            }

                            // A false result ends the loop without requesting cancellation, so
                            // RunWorkerCompleted sees neither Cancelled nor Error, sets OK and
                            // runs the completion items.
                            if (jobItem.DoProcessJobItem(processingParameter) == false)
                            {
                                // The call may be just a question in a messagebox and not an exception based run time error                                
                                return;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // check for cancel returns
                            // Request processing exclusion
                            m_vCancelProcessingSemaphore.WaitOne();
                            // release processing exclusion
                            m_vCancelProcessingSemaphore.Release();
                            if (m_vBackgroundWorker.CancellationPending)
                            {
                                return;
                            }

                            // notify user of error on main thread
                            OracleBatchProcessingErrorExceptionResult errResult = ProcessExceptionInMainThread(jobItem, ex);
                            // ProcessExceptionInMainThread blocks until the UI thread has decided;
                            // while errors are ignored the result stays None and no case matches,
                            // so processing goes on.
                            switch (errResult)
                            {
                                case OracleBatchProcessingErrorExceptionResult.Continue:
                                    // continue processing nothing left to do
                                    break;
                                case OracleBatchProcessingErrorExceptionResult.ContinueAndIgnore:
                                    this.m_vIgnoreErrors = true;
                                    // continue processing nothing left to do
                                    break;
                                case OracleBatchProcessingErrorExceptionResult.Terminate:
                                    // For an item that asks to cancel remaining processing,
                                    // termination becomes a cancellation and the dialog ends with
                                    // Cancel. Otherwise the loop ends after this item's completion
                                    // report, and the run counts as finished.
                                    if (jobItem.CancelRemainingProcessing)
                                    {
                                        m_vBackgroundWorker.CancelAsync();
                                        return;
                                    }
                                    escapeProcessing = true;
                                    break;
                            }

                        }

                        // check for cancel returns
                        // Request processing exclusion
                        m_vCancelProcessingSemaphore.WaitOne();
                        // release processing exclusion
                        m_vCancelProcessingSemaphore.Release();
                        if (m_vBackgroundWorker.CancellationPending)
                        {
                            return;
                        }

                        // Counts the item as finished even when its error was passed over.
                        percentComplete++;
                        // For example, with 12 queued at the start and the queue reporting 15
                        // after item 4, the total becomes 15 and progress is 400 / 15 = 26
                        // percent.
                        queueTotalCount = Math.Max(queueTotalCount, containerObject.Count);// the queue sometimes grows so we need to use the current count after incrementing the counter...

                        jobItemProgressState.Update = OracleBatchProcessingProgressStateUpdate.Completion;
                        m_vUISemaphore.WaitOne();
                        m_vBackgroundWorker.ReportProgress((percentComplete * 100) / queueTotalCount, jobItemProgressState);
                        m_vUISemaphore.WaitOne();
                        m_vUISemaphore.Release();
                    }
                }
            }
            finally
            {
                // Report a requested cancellation to the completion handler.
                if (m_vBackgroundWorker.CancellationPending)
                {
                    // Cancelled is then true in RunWorkerCompleted, which sets
                    // DialogResult.Cancel.
                    e.Cancel = true;
                }

                // Cleared on every exit path so the wait loop in DoCancelProcessing sees that the
                // worker has stopped.
                this.m_vWorkInProgress = false;
                m_vWorkingThread = null;
            }
        }

        /// <summary>
        /// Runs on the worker thread and returns the UI thread's decision about an item error; the
        /// same semaphore handshake makes it wait until ProcessProgressChanged has filled
        /// ErrorExceptionResult.
        /// </summary>
        protected OracleBatchProcessingErrorExceptionResult ProcessExceptionInMainThread(IOracleBatchJobItem jobItem, System.Exception ex)
        {
            OracleBatchProcessingProgressState errState = new OracleBatchProcessingProgressState();
            errState.JobItem = jobItem;
            errState.Update = OracleBatchProcessingProgressStateUpdate.Error;
            errState.ErrorException = ex;

            m_vUISemaphore.WaitOne();
            // The Error branch ignores the percentage, so -1 has no effect on the bar.
            m_vBackgroundWorker.ReportProgress(-1, errState);
            m_vUISemaphore.WaitOne();
            m_vUISemaphore.Release();
            return errState.ErrorExceptionResult;
        }


        /// <summary>
        /// Handler for the ProgressChanged event of the m_vBackgroundWorker.
        /// Updates the current item and the progress of the batch job.
        /// </summary>
        private void ProcessProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Runs on the UI thread because the worker was started from it in Load, so the
                // controls can be updated here.
                OracleBatchProcessingProgressState currentState = e.UserState as OracleBatchProcessingProgressState;
                IOracleBatchJobItem jobItem = currentState.JobItem;
                switch (currentState.Update)
                {
                    case OracleBatchProcessingProgressStateUpdate.Setup:
                        {
                            if (currentState.JobItem != null)
                            {
                                UpdateProgress(e.ProgressPercentage,
                                    jobItem.Operation + ' ' + jobItem.PreProcessingOperationDescription,
                                    jobItem.ItemName);
                                // The item's setup runs here on the UI thread while the worker
                                // waits, before DoProcessJobItem runs on the worker.
                                currentState.JobItem.DoSetupJobItem(Tag as object[]);
                            }
                            else
                            {
                                UpdateProgress(e.ProgressPercentage, null, null);
                            }
                        }
                        break;
                    case OracleBatchProcessingProgressStateUpdate.Completion:
                        {
                            if (currentState.JobItem != null)
                            {
                                UpdateProgress(e.ProgressPercentage,
                                    jobItem.Operation + ' ' + jobItem.PostProcessingOperationDescription,
                                    jobItem.ItemName);
                                currentState.JobItem.DoCompletionJobItem(Tag as object[]);
                            }
                            else
                            {
                                UpdateProgress(e.ProgressPercentage, null, null); // no need to update ops and item
                            }
                        }
                        break;
                    case OracleBatchProcessingProgressStateUpdate.Error:
                        {
                            System.Exception thrownException = currentState.ErrorException;
                            if (currentState.ErrorException != null)
                            {
                                // An aborted worker thread is terminated without asking the user.
                                if (thrownException is System.Threading.ThreadAbortException)
                                {
                                    currentState.ErrorExceptionResult = OracleBatchProcessingErrorExceptionResult.Terminate;
                                }
                                else
                                {
                                    // While errors are ignored no result is set, and it stays
                                    // None.
                                    if (m_vIgnoreErrors == false)
                                    {
                                        string sErrorMessage = String.Empty;
                                        OracleSENodeCancelProcessing canPrcEx = thrownException as OracleSENodeCancelProcessing;
                                        if (canPrcEx != null)
                                        {
                                            if (canPrcEx.InnerException != null)
                                            {
                                                sErrorMessage = canPrcEx.InnerException.Message;
                                            }
                                        }
                                        else
                                        {
                                            sErrorMessage = thrownException.Message;
                                        }

                                        // Same prompt as the main-thread path; with no job item
                                        // the second line is empty.
                                        OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult dialogResult = OracleBatchProcessingErrorDialog.ShowMessageBox(
                                            String.Format(s_vProcessingErrorDialogCaption, m_vBatchJob.JobName),
                                            String.Format("{0}\n{1}", sErrorMessage, ((currentState.JobItem != null) ? currentState.JobItem.ItemName : null)),
                                            OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionErrorQuestion),
                                            13);

                                        // No maps to Terminate, Yes to Continue and Yes To All to
                                        // ContinueAndIgnore; any other answer leaves None, which
                                        // the worker treats like Continue.
                                        switch (dialogResult)
                                        {
                                            case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.No:
                                                currentState.ErrorExceptionResult = OracleBatchProcessingErrorExceptionResult.Terminate;
                                                break;
                                            case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.Yes:
                                                currentState.ErrorExceptionResult = OracleBatchProcessingErrorExceptionResult.Continue;
                                                break;
                                            case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.YesToAll:
                                                currentState.ErrorExceptionResult = OracleBatchProcessingErrorExceptionResult.ContinueAndIgnore;
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Reached for Update None, showing the bare operation and the item name.
                    default:
                        {
                            UpdateProgress(e.ProgressPercentage,
                                jobItem.Operation, jobItem.ItemName);
                        }
                        break;
                }
            }
            finally
            {
                // Always releases so the waiting worker resumes, even if this handler threw;
                // SemaphoreFullException is swallowed because DoCancelProcessing may already have
                // released.
                try
                {
                    m_vUISemaphore.Release();
                }
                catch (System.Threading.SemaphoreFullException)
                {
                }
            }
        }

        /// <summary>
        /// Updates the current operation, file name, progress bar to represent 
        /// the current state of the processing thread.  This function will always 
        /// execute on the main UI thread.
        /// </summary>
        /// <param name="percentage">Percentage of completion.</param>
        /// <param name="currentOperation">The current operation being performed.</param>
        /// <param name="currentItem">Current batch job item.</param>
        private void UpdateProgress(int percentage, string currentOperation, string currentItem)
        {
            // Null texts and a percentage outside 0..100 leave the matching control unchanged, so
            // callers pass null or -1 for the parts they don't want updated.
            if (currentOperation != null)
            {
                m_vCurrentOperation.Text = currentOperation;
            }

            if (currentItem != null)
            {
                m_vItemName.Text = currentItem;
            }

            // The bar keeps its default range 0..100, and setting Value outside it would throw
            // ArgumentOutOfRangeException.
            if (percentage >= 0 && percentage <= 100)
            {
                m_vProcessingProgressBar.Value = percentage;
            }
        }

        /// <summary>
        /// Handler for the RunWorkerCompleted event of the backgroundWorker.
        /// Sets the dialog result appropriately.
        /// </summary>
        private void ProcessRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared on the UI thread so a later close doesn't try to cancel a worker that has
            // already finished.
            m_vWorkingThread = null;
            m_vWorkInProgress = false;

            if (e.Cancelled)
            {
                DialogResult = DialogResult.Cancel;
            }
            else if (e.Error != null)
            {
                // An exception escaping ProcessDoWork arrives here as e.Error; it is shown and the
                // run ends with Abort.
                MessageBox.Show(e.Error.Message, String.Format(s_vProcessingErrorDialogCaption, m_vBatchJob.JobName), MessageBoxButtons.OK);
                DialogResult = DialogResult.Abort;
            }
            else
            {
                // OK is set before the completion items run; the modal dialog closes only once
                // control returns to its message loop, so they run while it is still shown.
                DialogResult = DialogResult.OK;
                RunJobListInMainThread(m_vBatchJob.CompletionJobItems);
            }
        }

        /// <summary>
        /// Displays the UI help topic of the dialog when F1 or the help button is pressed.
        /// </summary>
        private void ProcessHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.DisplayF1Help("Oracle.ODT.VSDevTools.DDEX.Batch_Processing_Dialog");
            // Indicate that the help key was handled so that the call stops getting routed.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Process FormClosing event to check whether the operation can be canceled.
        /// </summary>
        private void ProcessFormClosing(object sender, FormClosingEventArgs e)
        {
            // Only closes with CloseReason.UserClosing go through the cancel confirmation;
            // answering No keeps the dialog open.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = !DoCancelProcessing();
            }
        }

        private void ProcessFormClosed(object sender, FormClosedEventArgs e)
        {
        }

        #endregion
    }
}
