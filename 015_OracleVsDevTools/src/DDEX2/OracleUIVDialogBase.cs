using System;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Oracle specific batch processing dialog class.
  /// </summary>
  public class OracleBatchProcessingDialog : OracleUIVDialogBase
  {
    // Instance variables
    #region Instance Variables

    /// <summary>
    /// The background worker thread used for processing batch jobs.
    /// </summary>
    private BackgroundWorker m_vBackgroundWorker;

    /// <summary>
    /// The processing progress bar.
    /// </summary>
    private ProgressBar m_vProcessingProgressBar;

    /// <summary>
    /// The Cancel button.
    /// </summary>
    private Button m_vCancel;

    /// <summary>
    /// The label holding the current operation.
    /// </summary>
    private Label m_vCurrentOperation;

    /// <summary>
    /// The label holding the name of the current processing item.
    /// </summary>
    private Label m_vItemName;

    /// <summary>
    /// The processing animation.
    /// </summary>
    private System.Windows.Forms.PictureBox m_vProcessingAnimation;

    /// <summary>
    /// The batch job to process
    /// </summary>
    private IOracleBatchJob m_vBatchJob;

    /// <summary>
    /// The working thread.
    /// </summary>
    private System.Threading.Thread m_vWorkingThread;

    /// <summary>
    /// true if the working thread is doing work, false otherwise.
    /// </summary>
    private bool m_vWorkInProgress;

    /// <summary>
    /// Determins whether errors during batch processing should be ignored.
    /// </summary>
    private bool m_vIgnoreErrors;

    /// <summary>
    /// Semaphore protecting access to the user interface elements from multiple threads.
    /// </summary>
    private System.Threading.Semaphore m_vUISemaphore;

    /// <summary>
    /// Semaphore protecting access to the cancel thread operation from multiple threads.
    /// </summary>
    private System.Threading.Semaphore m_vCancelProcessingSemaphore;

    #endregion

    // Type definitions
    #region Class OracleBatchProcessingProgressState

    /// <summary>
    /// This class represents the processing progress state and is used to communicate the current progress to the main thread.
    /// </summary>  
    protected class OracleBatchProcessingProgressState
    {
      // Instance Members
      #region Instance Members

      /// <summary>
      /// The type of update of this progress state.
      /// </summary>
      protected OracleBatchProcessingProgressStateUpdate m_vUpdate;

      /// <summary>
      /// The current processing job item.
      /// </summary>
      protected IOracleBatchJobItem m_vJobItem;

      /// <summary>
      /// The error exception as thrown from the current job item - null if no error has occurred.
      /// </summary>
      private Exception m_vErrorException;

      /// <summary>
      /// The error exception result as set by the main thread.
      /// </summary>
      private OracleBatchProcessingErrorExceptionResult m_vErrorExceptionResult;

      #endregion

      #region Public properities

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

      public Exception ErrorException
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

    #region OracleBatchProcessingErrorExceptionResult Enumeration
    // enum for Exception result
    protected enum OracleBatchProcessingErrorExceptionResult
    {
      None             = 0,
      Continue         = 1,
      ContinueAndIgnore = 2,
      Terminate        = 3
    }

    #endregion

    #region OracleBatchProcessingProgressStateUpdate Enumeration
    // enum for Update
    protected enum OracleBatchProcessingProgressStateUpdate
    {
      None       = 0,
      Setup      = 1,
      Completion = 2,
      Error      = 3
    }

    #endregion

    // Static members

    #region Class Initialization

    /// <summary>
    /// Initializes the <see cref="OracleBatchProcessingDialog"/> class.
    /// </summary>
    static OracleBatchProcessingDialog()
    {
      // Static member initialization.
      s_vCancelQuestionText        = OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionCancelQuestion);
      s_vCancelDialogCaption       = OracleSVCRes.GetString(OracleRESStr.DialogCaptionSECancel);
      s_vCancelJobText             = OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionCancelJob);
      s_vProcessingErrorDialogCaption = OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEProcessingError);

    }

    /// <summary>
    /// Field initializers run before the static constructor body, so these literals are replaced by
    /// the resource strings. The {0} placeholders are filled with the job name.
    /// </summary>
    static string s_vCancelQuestionText        = "Do you really want to cancel {0}?";
    static string s_vCancelDialogCaption       = "Cancel processing...";
    static string s_vCancelJobText             = "Cancelling {0}...";
    static string s_vProcessingErrorDialogCaption = "Asynchronous processing error..";

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the batch job.
    /// </summary>
    public IOracleBatchJob BatchJob
    {
      get { return m_vBatchJob;  }
      set { m_vBatchJob = value; }
    }

    #endregion

    #region Sys.Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose (bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor.
    /// </summary>
    private void InitializeComponent ()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OracleBatchProcessingDialog));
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

    #region Constructor & Destructor

    /// <summary>
    /// Initializes a new instance of the <see cref="OracleBatchProcessingDialog"/> class.
    /// </summary>
    public OracleBatchProcessingDialog()
    {
      InitializeComponent();

      CustomInitializeComponent();

    }

    #endregion

    #region Public Methods

    protected void CustomInitializeComponent ()
    {
      // Custom generated code
      this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEBatchProcessing);

      m_vCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
          
      m_vCurrentOperation.Text = string.Empty;
        
      m_vItemName.Text = string.Empty;

    }

    /// <summary>
    /// Performes all necessary initialization tasks before executing and showing the dialog.
    /// </summary>
    /// <returns>true, if the process dialog completed successfully, otherwise false.</returns>
    public bool RunBatchJob (object[] args)
    {
      // Set up argument to be passed to sub-jobs.
      Tag        = args;
        
      // Show the modal dialog.
      if (ShowDialog() == DialogResult.OK) {
        return true;
      } else {
        return false;
      }

    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Cancels the background processing.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event parameters.</param>
    void CancelBackgroundProcessing(object sender, EventArgs e)
    {

      if (DoCancelProcessing()) {

        // Set the cancel result.
        DialogResult = DialogResult.Cancel;

      }

    }

    /// <summary>
    /// Stop the background threads and perform the Microsoft recommended processing.
    /// </summary>
    /// <returns></returns>
    private bool DoCancelProcessing ()
    {

      bool isClosing = true;

      // Check whether the background worker thread is currently working.
      if (m_vBatchJob != null && m_vWorkInProgress && m_vWorkingThread != null) {

        // Get exclusive access to the cancellation method.
        m_vCancelProcessingSemaphore.WaitOne();

        // Prompt the user for confirmation.
        if (System.Windows.Forms.MessageBox.Show(String.Format(s_vCancelQuestionText, m_vBatchJob.JobName), s_vCancelDialogCaption, MessageBoxButtons.YesNo) == DialogResult.No) {

          isClosing = false;

        }

        // Release exclusion access to the cancellation method.
        m_vCancelProcessingSemaphore.Release();

        // Check again whether the background worker thread is busy since a second thread might have already issues and completed the cancellation.
        if (isClosing && m_vBackgroundWorker.IsBusy) {

          // Disable the cancel button.
          m_vCancel.Enabled = false;

          // Set the immediate progress fields.
          m_vCurrentOperation.Text = String.Format(s_vCancelJobText, m_vBatchJob.JobName);

          m_vItemName.Text = String.Empty;

          // Ask backgorund thread to cancel.
          m_vBackgroundWorker.CancelAsync();

          // Try to release UI access in case the working thread is still waiting.
          try {

            m_vUISemaphore.Release();

          } catch (System.Threading.SemaphoreFullException) {

            // Ignore this exception - the semaphore is full and no higher counts are allowed.
          }

          // Try to give the background thread some time (in 1/10 second increments) to terminate.
          for (int i = 0; i < 10; i++) {

            if (m_vWorkInProgress) {

              // It seems that the background thread is not finished, give it some processing time.
              System.Threading.Thread.Sleep(100);

            } else {
              
              // Background worker thread seems to have terminated, exit- wait loop.
              break;

            }       

          }


          // The worker is aborted only if it is still marked busy after the wait.
          if (m_vWorkInProgress && m_vWorkingThread != null) {
            
            // The background processing routine has not terminated in the given time - abort it - since this is the only way to free the DDEX dlls and let the main VS tread continue.
            m_vWorkingThread.Abort();
            
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleBatchProcessingDialog.DoCancelProcessing", "The worker thread did not terminate in due time and was aborted!", 0, null);           

          }

        }
      }

      return isClosing;

    }

    /// <summary>
    /// Runs sub-jog items in the main thread.
    /// </summary>
    /// <param name="jobItems">The job item.</param>
    /// <returns>true if completed successfully, otherwise false.</returns>
    private bool RunJobListInMainThread (OracleSyncronizedFIFOContainer<IOracleBatchJobItem> jobItems)
    {

      // Okay, process job item list
      if (jobItems != null) {

        string operation = null;
        string item      = null;

        // Show the job name first.
        operation = m_vBatchJob.JobName;

        UpdateProgress(-1, operation, item);

        IOracleBatchJobItem jobItem;

        // Process all job items.
        while ( (jobItem = jobItems.GetElement()) != null ) {

          // Show the job operation first.
          operation = String.Concat(jobItem.Operation, ' ', jobItem.PreProcessingOperationDescription);

          item      = jobItem.ItemName;
        
          UpdateProgress(-1, operation, item);

          string message;

          // Process the new job item.
          try {

            if (!jobItem.DoProcessJobItem(Tag as object[])) {

              // Processing unprescedately aborted
              Close();
              
              return false;

            } else {

              //Show the operation done.
              operation = String.Concat(jobItem.Operation, ' ', jobItem.PostProcessingOperationDescription);

              UpdateProgress(-1, operation, item);

            }

          } catch (System.Exception ex) {

            // Once the user picks Yes to all, later errors in this list are skipped without a
            // prompt and processing goes on.
            if (!m_vIgnoreErrors) {

              message = string.Empty;

              // For this wrapper exception only the inner message is shown. If there is no inner
              // exception, the message stays empty.
              OracleSENodeCancelProcessing nodeCancel = ex as OracleSENodeCancelProcessing;

              if (nodeCancel != null) {
                  if (nodeCancel.InnerException != null) {

                      message = nodeCancel.InnerException.Message;
                  }
              }
              else {
                 
                  message = ex.Message;
              }

              switch (OracleBatchProcessingErrorDialog.ShowMessageBox(String.Format(s_vProcessingErrorDialogCaption, m_vBatchJob.JobName), String.Format("{0}\n{1}", message, jobItem.ItemName),
                                                                      OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionErrorQuestion), 13))
              {

                case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.No:
                     
                  DialogResult = DialogResult.Abort;
                  
                  Close();
                  
                  return false;
                      
                case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.YesToAll:

                  m_vIgnoreErrors = true;

                  break;

                case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.Yes:
                default:
                  break;

              }

            }

          }

        } // end while
      }

      return true;
    }

    #endregion

    #region ProcessLoad
    /// <summary>
    /// This event handler is called when the dialog is loaded.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event parameters.</param>
    void ProcessLoad(object sender, EventArgs e)
    {
      if (m_vBatchJob != null) {

        // This prefixes the job name to the caption already set from resources.
        Text = String.Format("{0} {1}...", m_vBatchJob.JobName, Text);

      }

      // 0 resets the bar. Null leaves both labels unchanged.
      UpdateProgress(0, null, null);

      // Run setup items in main thread first.
      if (!RunJobListInMainThread(m_vBatchJob.SetupJobItems)) {

        // Cancel button was selected..
        return;

      }


      // Initialize synchronization objects used between tasks.
      m_vUISemaphore       = new System.Threading.Semaphore(1, 1);

      m_vCancelProcessingSemaphore = new System.Threading.Semaphore(1, 1);

      // Tag, the args array set by RunBatchJob, becomes e.Argument for the worker.
      m_vBackgroundWorker.RunWorkerAsync(Tag);

    }
    #endregion

    #region Method ProcessDoWork
    /// <summary>
    /// This method performs the actual background thread work. It runs in a different thread, thus no direct access to user interface elements is possible.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event parameters.</param>
    void ProcessDoWork (object sender, DoWorkEventArgs e)
    {
      bool cancelOnError = false;

      //Record active thread in case the worker needs to be terminated.
      m_vWorkingThread = System.Threading.Thread.CurrentThread;

      m_vWorkInProgress = true;

      object[] args =  e.Argument as object[];

      try {

        OracleSyncronizedFIFOContainer<IOracleBatchJobItem> jobItems = m_vBatchJob.JobItems;

        // Process items
        if (jobItems != null)               
        {
         
          int itemCount = 0;

          OracleBatchProcessingDialog.OracleBatchProcessingProgressState progressState = new OracleBatchProcessingProgressState();

          // Process all job items.
          IOracleBatchJobItem jobItem;

          int totalCount  = jobItems.Count;

          // cancelOnError ends the loop after a Terminate answer for items that do not ask to
          // cancel the remaining work. Otherwise the loop runs until GetElement returns null.
          while (!cancelOnError && ((jobItem = jobItems.GetElement()) != null))       
            
          {
            // Wait for exclusive access to cancellation.
            m_vCancelProcessingSemaphore.WaitOne();

            // Release exclusive access to cancellation.
            m_vCancelProcessingSemaphore.Release();

            // Check for cancellation
            if (m_vBackgroundWorker.CancellationPending) {

              // Don't do any more work.
              return;
            }

            // Update the user interface.
            progressState.JobItem = jobItem;

            progressState.Update = OracleBatchProcessingProgressStateUpdate.Setup;

            // Wait for exclusive access to the UI elements.
            m_vUISemaphore.WaitOne();

            // Update progress
            m_vBackgroundWorker.ReportProgress(itemCount * 100 / totalCount, progressState);

            // Wait for UI to finish updating.
            m_vUISemaphore.WaitOne();

            // Release exclusive access to the UI elements.
            m_vUISemaphore.Release();

            // Process the new job item.
            try {

              // Wait for exclusive access to cancellation.
              m_vCancelProcessingSemaphore.WaitOne();

              // Release exclusive access to cancellation.
              m_vCancelProcessingSemaphore.Release();

              // Check for cancellation
              if (m_vBackgroundWorker.CancellationPending) {

                // Don't do any more work.
                return;

              }
                          
              // Setup the new item.
              if (!jobItem.DoSetupJobItem(args)) {

                // Don't do any more work.
                e.Cancel = true;
                return;
              }

              // Check for cancellation
              if (m_vBackgroundWorker.CancellationPending) {

                // Don't do any more work.
                return;

              }
 
              // Process the new item.
              if (!jobItem.DoProcessJobItem(args)) {

                // don't do anymore Canceled work
                e.Cancel = true;
                return;

              }

            } catch (System.Exception ex) {

              // Wait for exclusive access to cancellation.
              m_vCancelProcessingSemaphore.WaitOne();

              // Release exclusive access to cancellation.
              m_vCancelProcessingSemaphore.Release();

              // Check for cancelation
              if (m_vBackgroundWorker.CancellationPending) {

                // don't do anymore canceled work
                return;

              }

              // Try to process the exception in the main thread.
              switch (ProcessExceptionInMainThread(jobItem, ex)) {

                // Terminate comes either from the user choosing No or from a ThreadAbortException.
                // An item with CancelRemainingProcessing also requests cancellation of the worker.
                // Any other item only stops the loop.
                case OracleBatchProcessingErrorExceptionResult.Terminate:
                  
                  if (jobItem.CancelRemainingProcessing) {
                    
                    // Cancel remaining actions
                    m_vBackgroundWorker.CancelAsync();

                    return;  

                  } else {

                    // Break out of the while loop
                    cancelOnError = true;

                  }

                  break;

                // A result of None, returned when errors are already ignored, falls through and
                // the loop just moves on to the next item.
                case OracleBatchProcessingErrorExceptionResult.ContinueAndIgnore:

                  m_vIgnoreErrors = true;

                  break;
              }

            }
              
            // Wait for exclusive access to cancellation.
            m_vCancelProcessingSemaphore.WaitOne();

            // Release exclusive access to cancellation.
            m_vCancelProcessingSemaphore.Release();

            // Check for cancellation.
            if (m_vBackgroundWorker.CancellationPending) {

              // Don't do anymore canceled work.
              return;

            }

            itemCount++;

            // The total is only ever raised, never lowered, so the bar never jumps backwards if
            // the container's Count drops as elements are taken.
            totalCount = Math.Max(totalCount, jobItems.Count);

            progressState.Update = OracleBatchProcessingProgressStateUpdate.Completion;

            // Wait for exclusive access to the user interface.
            m_vUISemaphore.WaitOne();

            // Update progreess
            m_vBackgroundWorker.ReportProgress(itemCount * 100 / totalCount, progressState);

            // Wait for UI to finish updating.
            m_vUISemaphore.WaitOne();

            // Release exclusive access to the user interface.
            m_vUISemaphore.Release();

          } // end while - iterate over all items

        } // end if jobItems != null

      } finally {

        // Report a requested cancellation to the completion handler.
        if (m_vBackgroundWorker.CancellationPending) {
          e.Cancel = true;
        }

        m_vWorkInProgress = false;

        m_vWorkingThread = null;
      
      }
    }
    #endregion

    #region ProcessProgressChanged
    /// <summary>
    /// This event handler is called whenever the background thread reports progress.
    /// It is running in the main thread and acting as a call-back for the background thread and hence it is allowed to access all user interface elements.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event parameters.</param>
    void ProcessProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      // Try-finally to make sure that the working thread is signalled in any case.
      try {

        OracleBatchProcessingProgressState state = e.UserState as OracleBatchProcessingProgressState;

        IOracleBatchJobItem jobItem = state.JobItem;

        switch (state.Update) {

          case OracleBatchProcessingProgressStateUpdate.Setup:

            // Check whether user interface can be updated.
            if (state.JobItem != null) {

              // Update with progress (Setup) information.
              UpdateProgress(e.ProgressPercentage,
                              String.Concat(jobItem.Operation,  ' ', jobItem.PreProcessingOperationDescription),
                              state.JobItem.ItemName);

            } else {

              // Update with progress (Setup) information.
              UpdateProgress(e.ProgressPercentage, null, null);
            }

            break;

          case OracleBatchProcessingProgressStateUpdate.Completion:
  
            // Check whether user interface can be updated
            if (state.JobItem != null) {

              // Update with progress (Completion) information.
              UpdateProgress(e.ProgressPercentage,
                              String.Concat(jobItem.Operation,  ' ', jobItem.PostProcessingOperationDescription),
                              jobItem.ItemName);

              // Invoke completion in the main user interface thread.
              state.JobItem.DoCompletionJobItem(Tag as object[]);

            } else {

              // Update with progress (Completion) information.
              UpdateProgress(e.ProgressPercentage, null, null);

            }

            break;

          case OracleBatchProcessingProgressStateUpdate.Error:

            System.Exception ex = state.ErrorException;

            // Check whether there has actually been an exception.
            if (state.ErrorException != null) {

              // Check for threadabort.
              if (ex is System.Threading.ThreadAbortException) {
              
                state.ErrorExceptionResult = OracleBatchProcessingErrorExceptionResult.Terminate;

              } else {

                if (!m_vIgnoreErrors) {

                  string message = string.Empty;

                  OracleSENodeCancelProcessing nodeCancel = ex as OracleSENodeCancelProcessing;

                  if (nodeCancel != null) {

                      if (nodeCancel.InnerException != null) {

                          message = nodeCancel.InnerException.Message;

                      }
                  } else {

                      message = ex.Message;
                  }

                  switch (OracleBatchProcessingErrorDialog.ShowMessageBox(String.Format(s_vProcessingErrorDialogCaption,  m_vBatchJob.JobName), String.Format("{0}\n{1}", message, state.JobItem != null? state.JobItem.ItemName : null),
                          OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionErrorQuestion), 13)) {

                    case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.No:

                      state.ErrorExceptionResult = OracleBatchProcessingErrorExceptionResult.Terminate;
                      
                      break;

                    case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.Yes:
                           
                      state.ErrorExceptionResult = OracleBatchProcessingErrorExceptionResult.Continue;
                      
                      break;

                    case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.YesToAll:

                      state.ErrorExceptionResult = OracleBatchProcessingErrorExceptionResult.ContinueAndIgnore;

                      break;

                    default:
                      break;
                  }

                }

              }

            }

            break;

          // Reached only for an Update of None. The worker never sends None.
          default:

            // Update progress & init information.
            UpdateProgress(e.ProgressPercentage, jobItem.Operation, jobItem.ItemName);

            break;
        }

      } finally {

        // Signal background worker thread that user interface is done.
        try {

          m_vUISemaphore.Release();

        } catch (System.Threading.SemaphoreFullException) {

          // Ignore exception - semaphore is 100% full and can't be released more times than requested.
        }

      }

    }

    /// <summary>
    /// Updates the dialog progress field and progress bar with the current values.
    /// </summary>
    /// <param name="percentage">The percentage of work done - pass -1 if the passed percentage value should not be used for the progess bar.</param>
    /// <param name="currentOperation">The current operation - pass null if the passed operation description value should not be used for the progess operation decription field.</param>
    /// <param name="currentItem">The current item name - pass null if the passed item name value should not be used for the progess item decription field.</param>
    private void UpdateProgress (int percentage, string currentOperation, string currentItem)
    {
      // Update operation and item progress fields.
      if (currentOperation != null) {

        m_vCurrentOperation.Text = currentOperation;

      }
      
      if (currentItem != null) {

        m_vItemName.Text = currentItem;

      }

      // Update percentage progress bar.
      if (percentage >= 0 && percentage <= 100) {

        m_vProcessingProgressBar.Value = percentage;

      }

    }

    #endregion

    #region ProcessRunWorkerCompleted
    /// <summary>
    /// This event handler is called when the background thread finished job processing or is cancelled.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event parameters.</param>
    void ProcessRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      
      // Clear working thread to report that background work has finished.
      m_vWorkingThread = null;

      m_vWorkInProgress = false;

      // Check whether work has been cancelled
      if (e.Cancelled) {
        
        DialogResult = DialogResult.Cancel;
        
        return;

      } else if (e.Error != null) {
      
        // Process error
        MessageBox.Show(e.Error.Message, String.Format(s_vProcessingErrorDialogCaption, m_vBatchJob.JobName), MessageBoxButtons.OK);

        DialogResult = DialogResult.Abort; 
      
        return;
      
      }

      // Everything went well
      DialogResult = DialogResult.OK;

      // Running completion item list        
      RunJobListInMainThread(m_vBatchJob.CompletionJobItems);

    }
    #endregion

    #region ProcessExceptionInMainThread

    /// <summary>
    /// Setup up progress state to process an exception by the main thread.
    /// </summary>
    /// <param name="jobItem">The job item where the exception was thrown.</param>
    /// <param name="ex">The exception as thrown (could be wrapped into OracleSEBatchJobBase.)</param>
    /// <returns>The user confirmed action result.</returns>
    protected OracleBatchProcessingErrorExceptionResult ProcessExceptionInMainThread (IOracleBatchJobItem jobItem, System.Exception ex)
    {
      OracleBatchProcessingProgressState state = new OracleBatchProcessingProgressState();

      state.JobItem        = jobItem;

      state.Update         = OracleBatchProcessingProgressStateUpdate.Error;

      state.ErrorException = ex;

      // Wait for exclusive access to the dialog controls
      m_vUISemaphore.WaitOne();

      // Update progreess
      m_vBackgroundWorker.ReportProgress(-1, state);

      // Wait for UI to finish updating.
      m_vUISemaphore.WaitOne();

      // Release exclusive access to the dialog controls.
      m_vUISemaphore.Release();

      return state.ErrorExceptionResult;
    }
    #endregion

    #region ProcessHelpRequested
    /// <summary>
    /// This event handler is called when a user request help for the batch dialog.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="hlpevent">Event parameters.</param>
    void ProcessHelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // Invoke help viewer for this page.
      DisplayF1Help("Oracle.ODT.VSDevTools.DDEX.Batch_Processing_Dialog");

      // This hides the parents help window.
      hlpevent.Handled = true;
    }
    #endregion

    #region ProcessFormClosing
    /// <summary>
    /// This event handler is called just before the form is actually closed.
    /// It is used to check for cancelation of the background processing.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event parameters.</param>
    void ProcessFormClosing(object sender, FormClosingEventArgs e)
    {

      // Only closes started by the user go through the cancel prompt. Closes started in code, such
      // as after setting DialogResult, skip it. Returning false from DoCancelProcessing keeps the
      // form open.
      if (e.CloseReason == CloseReason.UserClosing) {

        // Cancel pending processing.
        e.Cancel = !DoCancelProcessing();

      }

    }
    #endregion

    private void ProcessFormClosed(object sender, FormClosedEventArgs e)
    {
    }
  }
}

namespace Oracle.VsDevTools.DDEX_Interface
{
    #region Class OracleProviderInterfaceEFUtilities

    public class OracleProviderInterfaceEFUtilities
      : Oracle.Management.Omo.IOracleDbProviderCallback
    {
        #region Constructors

        public OracleProviderInterfaceEFUtilities()
            : base()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Looks only at the first active project and only at its top-level items. It matches
        /// app.config or web.config regardless of case and returns that item's first file path.
        /// Otherwise it returns null.
        /// </summary>
        public string GetAppConfigforActiveProject()
        {
            EnvDTE.DTE dte = OracleUILGlobal.VSGPkg.ServiceProvider.GetDTE();

            object[] projects = dte.ActiveSolutionProjects as object[];
            if (projects == null || projects.Length <= 0)
                return null;

            EnvDTE.Project project = projects[0] as EnvDTE.Project;
            if (project == null)
                return null;

            string name = null;

            foreach (EnvDTE.ProjectItem item in project.ProjectItems)
            {
                name = item.Name;

                if (name != null)
                {
                    name = name.ToLower();
                    if (name.Equals("app.config") || name.Equals("web.config"))
                    {
                        // Items with no files on disk are skipped, and the search goes on.
                        if (item.FileCount > 0)
                        {
                            string filePath = item.get_FileNames(0);
                            return filePath;
                        }

                    }
                }
            }

            return null;
        }

        #endregion
    }

    #endregion // class OracleProviderInterfaceEFUtilities
}
