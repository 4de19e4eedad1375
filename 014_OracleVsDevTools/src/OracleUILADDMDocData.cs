/*
 * Holds the state of one ADDM performance-analysis document: the connection contexts, the begin
 * and end AWR snapshots, the ADDM task with its first execution, and at most one SQL tuning
 * advisor run at a time. Launch either brings an already open document to the front, found by its
 * id, or builds a new one, loading an existing task through GetExistingADDMTask when a task name
 * and schema are given. For a new analysis, callers create the begin snapshot, then the end
 * snapshot, then call CreateADDMTask, which analyzes the range between them, saves the document
 * and recomputes its id and caption. SQL tuning runs on a thread-pool thread through a delegate's
 * BeginInvoke. m_sqlTuningPanel and m_bImplementInProgress keep a tuning run and an implement job
 * from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;
using System.Diagnostics.CodeAnalysis;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Wrapper class to display an ADDM task
    /// </summary>
    internal class OracleUILADDMDocData : OracleUILDocDataBase
    {
        /// <summary>
        /// Created on first use by ConnCtxSQLTune as a separate connection copied from the
        /// default-schema connection; QueryClose closes it and sets it back to null, so a later
        /// access builds a new one.
        /// </summary>
        private OracleUILConnCtx m_connCtxSQLTune;
        /// <summary>
        /// When the single-argument Launch is used, this is the same object as the main connection
        /// context.
        /// </summary>
        private OracleUILConnCtx m_connCtxDefSchema;
        /// <summary>
        /// Filled either from an existing task by GetExistingADDMTask or by
        /// CreateBeginSnapshot/CreateEndSnapshot; CreateADDMTask reads both SnapshotIds, so both
        /// must be set before it runs.
        /// </summary>
        private AWRSnapshot m_beginSnapshot;
        private AWRSnapshot m_endSnapshot;
        /// <summary>
        /// Stays null for a new analysis until CreateADDMTask succeeds; UpdateId and UpdateCaption
        /// choose their format by whether it is null.
        /// </summary>
        private ADDMTask m_addmTask;
        private ADDMTaskExecution m_addmTaskExecution;
        /// <summary>
        /// Written by ExecuteSQLTuningTaskMethod on the background thread; the execution is handed
        /// to the panel by the completion callback.
        /// </summary>
        private SQLTuningAdvisorTask m_sqlTuningTask;
        private SQLTuningAdvisorTaskExecution m_sqlTuningTaskExec;
        /// <summary>
        /// Non-null exactly while a tuning run is pending: set before BeginInvoke and cleared in
        /// the completion callback, so it serves as the "tuning running" flag.
        /// </summary>
        private OracleUIVADDMPanelBase m_sqlTuningPanel;
        /// <summary>
        /// True from a successful OnTuneSQLImplementStarting until OnTuneSQLImplementFinished.
        /// </summary>
        private bool m_bImplementInProgress;

        /// <summary>
        /// Same parameters as ExecuteSQLTuningTaskMethod, so that method can be queued with
        /// BeginInvoke and finished with EndInvoke in OnExecuteSQLTuningTaskAsyncCompletion.
        /// </summary>
        private delegate void AsyncExecuteSQLTuningTaskDelegate(
            OracleUIVDocViewBase uiv, 
            OracleUILConnCtx connCtx,
            decimal beginSnapshot,
            decimal endSnapshot,
            ADDMTask addmTask,
            string sql,
            bool isSQLId);

        /// <summary>
        /// Type tag placed in the document id of task-based documents and passed to
        /// GenerateTaskName when a new task is named.
        /// </summary>
        public static string ADDMTaskTypeID = "ADDMTask";

        /*
         * Constructor
         */
        [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Object will be disposed by frame")]
        internal OracleUILADDMDocData(OracleUILConnCtx connCtx, OracleUILConnCtx connCtxDefSchema, ADDMTask addmTask, AWRSnapshot beginSnapshot, AWRSnapshot endSnapshot)
            : base(connCtx)
        {
            m_sqlTuningTask = null;
            m_sqlTuningTaskExec = null;
            m_sqlTuningPanel = null;
            m_bImplementInProgress = false;

            m_connCtxDefSchema = connCtxDefSchema;
            m_connCtxSQLTune = null;
            // With a null task the task, execution and snapshot fields stay null, and the snapshot
            // arguments are not stored.
            if (addmTask != null)
            {
                m_addmTask = addmTask;
                // Only the first execution of the task is tracked.
                m_addmTaskExecution = addmTask.Executions[0];
                m_beginSnapshot = beginSnapshot;
                m_endSnapshot = endSnapshot;
            }
            // Both are derived again by CreateADDMTask once a task exists, switching the document
            // from the tool-level id to the task-level id.
            UpdateId(connCtx);
            UpdateCaption(connCtx);
            HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.DB_Perf_Tool" };
        }

        internal static OracleUILADDMDocData Launch(OracleUILConnCtx connCtx)
        {
            // Opens the tool with no task: one context serves as both connections, and the
            // diagnostic pack message is shown.
            return OracleUILADDMDocData.Launch(connCtx, connCtx, null, null, false);
        }

        internal static OracleUILADDMDocData Launch(OracleUILConnCtx connCtx, OracleUILConnCtx connCtxDefSchema, string taskName, string taskSchema, bool fSupressLegalMsg)
        {
            // The legal message is skipped only when fSupressLegalMsg is true; a null return
            // always means no document was opened.
            OracleSVCDbg.Assert(connCtx != null);
            OracleSVCDbg.Assert(connCtxDefSchema != null);
            OracleUILADDMDocData docData = null;
            OracleUIVADDMDocView view = null;

            string connName = string.Empty;
            string connSchema = string.Empty;
            string connId = string.Empty;

            //check if doc already exists, bring it to foreground
            connName = connCtx.UILConn.Name;
            connSchema = connCtx.OwnerSchemaName;
            connId = connCtx.UILConn.Id;
           
            string id = null;
            // Task documents are keyed by task name, task schema, "ADDMTask" and the connection
            // id, the same form UpdateId produces once a task is set, so reopening a task created
            // earlier in this session finds its document; otherwise the key is built from the
            // connection name, the owner schema and the tool caption.
            if (taskName != null && taskSchema != null)
            {
                id = OracleUILADDMDocData.GetDocId(taskName, taskSchema, OracleUILADDMDocData.ADDMTaskTypeID, connId);
            }
            else
            {
                id = OracleUILDocDataBase.GetDocId(connName, connSchema, OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), connId);
            }
             
            docData = (OracleUILADDMDocData)OracleUILGlobal.GetDoc(id);
            if (docData != null)
            {
                System.Collections.IList list = docData.GetDocViews(typeof(OracleUIVADDMDocView));
                // A document found without an ADDM view falls through, and a second document is
                // created for the same id.
                if (list.Count > 0)
                {
                    view = (OracleUIVADDMDocView)list[0];
                    view.VSGDocView.SetVisible(true, true);
                    return docData;
                }
            }

            if (!fSupressLegalMsg)
            {
                // If the user declines the diagnostic pack message, nothing is created and null is
                // returned.
                if (!OracleUILADDMUtils.ShowDiagnosticPackReqMsg())
                {
                    return null;
                }
            }

            //get ADDM task for a given run
            ADDMTask task = null;
            AWRSnapshot beginSnapshot = null;
            AWRSnapshot endSnapshot = null;

            //check if this is an existing ADDM task
            bool fExisting = false;
            if (taskName != null && taskSchema != null)
            {
                bool bRetVal = OracleUILADDMDocData.GetExistingADDMTask(connCtx, taskName, taskSchema, out task, out beginSnapshot, out endSnapshot);
                // GetExistingADDMTask has already reported the error, so the launch just stops.
                if (!bRetVal)
                {
                    return null;
                }

                fExisting = true;
            }

            docData = new OracleUILADDMDocData(connCtx, connCtxDefSchema, task, beginSnapshot, endSnapshot);
            // fExisting tells the view that the task was loaded rather than created in this
            // session.
            view = new OracleUIVADDMDocView(docData, fExisting);
            view.VSGDocView.SetVisible(true, true);
            return docData;
        }

        /*
         * Get an existing ADDM task
         */

        internal static bool GetExistingADDMTask(OracleUILConnCtx connCtx, string taskName, string taskSchema, out ADDMTask addmTask, out AWRSnapshot beginSnapshot, out AWRSnapshot endSnapshot)
        {
            // The out parameters are cleared first so they are defined on every return path,
            // including the catch.
            addmTask = null;
            beginSnapshot = null;
            endSnapshot = null;

            ADDMTask task = null;
            ADDMTaskExecution exec = null;
            AWRSnapshot beginSnapshotT = null;
            AWRSnapshot endSnapshotT = null;
            try
            {
                //check whether ADDM tasks exists
                task = connCtx.GetADDMTask(taskName, taskSchema);
                if (task == null)
                {
                    return false;
                }
                (task as OmoObject).Initialize(); //prefetch

                exec = task.Executions[0];           //prefetch execution object                
                (exec as OmoObject).Initialize();

                // The task is assigned before the snapshot lookups, so if a later step throws,
                // addmTask stays set even though the method returns false.
                addmTask = task;

                // Snapshot ids are read as strings from the task's START_SNAPSHOT and END_SNAPSHOT
                // parameters; a snapshot that is not found stays null and the method still returns
                // true.
                string beginSnapshotIdStr = addmTask.Parameters["START_SNAPSHOT"].Value;
                beginSnapshotT = connCtx.GetAWRSnapshot(beginSnapshotIdStr);
                if(beginSnapshotT != null)
                    (beginSnapshotT as OmoObject).Initialize(); //prefetch;

                string endSnapshotIdStr = addmTask.Parameters["END_SNAPSHOT"].Value;
                endSnapshotT = connCtx.GetAWRSnapshot(endSnapshotIdStr);
                if (endSnapshotT != null)
                    (endSnapshotT as OmoObject).Initialize();   //prefetch;
                
                //everything is fine, now set the result and return true
                addmTask = task;
                beginSnapshot = beginSnapshotT;
                endSnapshot = endSnapshotT;
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is shown in a message box, written to debug output and to the
                // activity log, then false is returned.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), ex.Message, MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILADDMDocData.GetExistingADDMTask", "Exception when retrieving ADDM task", 0, ex);
            }
            return false;
        }

        internal decimal CreateBeginSnapshot()
        {
            // Returns the new snapshot id, or -1 when the connection check fails or creation
            // throws; the initial 0 is overwritten on both paths.
            bool bIsConnected = OracleUILADDMUtils.CheckConnection(this.ConnCtx, false);
            if (!bIsConnected)
            {
                return new decimal(-1);
            }

            decimal beginSnapshotId = new decimal(0);
            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(OracleSVCRes.GetString(OracleRESStr.MsgCreatingAWRBeginSnapshot));
                // A new snapshot replaces any begin snapshot the document already held.
                this.m_beginSnapshot = new AWRSnapshot(this.ConnCtx.UILConn.OmoConn);
                this.m_beginSnapshot.Create();
                // Refresh runs after Create and before SnapshotId is read, so the id comes from
                // the refreshed object.
                this.m_beginSnapshot.Refresh();
                beginSnapshotId = this.m_beginSnapshot.SnapshotId;
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatedAWRBeginSnapshot), beginSnapshotId));
            }
            catch (Exception ex)
            {
                beginSnapshotId = new decimal(-1);
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), ex.Message, MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(ex.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILADDMDocData.CreateBeginSnapshot", "Exception when creating begin snapshot", 0, ex);
            }
            return beginSnapshotId;
        }

        internal decimal CreateEndSnapshot()
        {
            // Same convention as CreateBeginSnapshot: the new id on success, -1 on a failed
            // connection check or an exception.
            bool bIsConnected = OracleUILADDMUtils.CheckConnection(this.ConnCtx, false);
            if (!bIsConnected)
            {
                return new decimal(-1);
            }

            decimal endSnapshotId = new decimal(0);
            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(OracleSVCRes.GetString(OracleRESStr.MsgCreatingAWREndSnapshot));
                this.m_endSnapshot = new AWRSnapshot(this.ConnCtx.UILConn.OmoConn);
                this.m_endSnapshot.Create();
                this.m_endSnapshot.Refresh();
                endSnapshotId = this.m_endSnapshot.SnapshotId;
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatedAWREndSnapshot), endSnapshotId));
            }
            catch (Exception ex)
            {
                endSnapshotId = new decimal(-1);
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), ex.Message, MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(ex.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILADDMDocData.CreateEndSnapshot", "Exception when creating end snapshot", 0, ex);
            }
            return endSnapshotId;
        }

        internal decimal CreateADDMTask()
        {
            // Returns the new task id, or -1 on failure; for example, calling this before both
            // snapshots exist throws a NullReferenceException on SnapshotId inside the try, which
            // yields -1 and an error box.
            decimal taskId = new decimal(0);
            
            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(OracleSVCRes.GetString(OracleRESStr.MsgExecutingADDMTask));
                m_addmTask = new ADDMTask(m_connCtx.OmoSchema);
                // The name comes from GenerateTaskName with the "ADDMTask" type tag.
                m_addmTask.Name = OracleUILADDMUtils.GenerateTaskName(OracleUILADDMDocData.ADDMTaskTypeID);
                m_addmTask.Analyze(m_beginSnapshot.SnapshotId, m_endSnapshot.SnapshotId);
                m_addmTask.Refresh();

                //save doc data with owner.name before initializing UIL connection object
                //if we create the doc data at a different time, the DDEX host can cause a race between us getting 
                //the wrong owner/name data and successfully saving the doc data
                try
                {
                    // Failures of this inner block are only written to debug output; the task is
                    // still read and its id returned.
                    this.Save(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));
                    //connection is invalidated, reinitialize
                    if (this.m_connCtx.UILConn.OmoConn == null)
                    {
                        // After the save, the Omo connection may be null; it is recreated from the
                        // underlying connection and opened before the task's executions are read.
                        this.m_connCtx.UILConn.CreateOmoConnection(m_connCtx.UILConn.MeltalinConn);
                        this.m_connCtx.UILConn.Open();
                    }
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                }

                // Executions are read only after the possible reconnect above.
                m_addmTaskExecution = m_addmTask.Executions[0];
                m_addmTaskExecution.Initialize();
                taskId = m_addmTask.TaskId;
                // With m_addmTask now set, the id becomes task-based, so a later Launch with this
                // task's name and schema finds this document.
                UpdateId(m_connCtx);
                UpdateCaption(m_connCtx);
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFinishedADDMTask), taskId));
            }
            catch (Exception ex)
            {
                taskId = new decimal(-1);
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), ex.Message, MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(ex.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILADDMDocData.CreateADDMTask", "Exception when creating ADDM task", 0, ex);
            }
            return taskId;
        }

        /*
         * Get the connection contexts
         */
        internal OracleUILConnCtx ConnCtxSQLTune
        {
            get
            {
                // Lazy creation: the first caller builds the connection, and later callers reuse
                // it until QueryClose clears it.
                if (this.m_connCtxSQLTune == null)
                {
                    this.m_connCtxSQLTune = new OracleUILConnCtx(new OracleUILConn(this.m_connCtxDefSchema.UILConn));
                }
                return this.m_connCtxSQLTune;
            }
        }

        /*
         * Get the current task
         */
        internal ADDMTask Task
        {
            get
            {
                return m_addmTask;
            }
        }

        /*
         * Get the current task execution
         */
        internal ADDMTaskExecution TaskExecution
        {
            get
            {
                return this.m_addmTaskExecution;
            }
        }

        /*
         * Get the current begin snapshot
         */
        internal AWRSnapshot BeginAWRSnapshot
        {
            get 
            {
                return m_beginSnapshot;
            }
        }

        /*
         * Get the current end snapshot
         */
        internal AWRSnapshot EndAWRSnapshot
        {
            get 
            {
                return m_endSnapshot;
            }
        }

        /*
         * Get the AWR Begin Snapshot ID
         */
        internal decimal BeginAWRSnapshotId
        {
            get
            {
                // Parses the task's START_SNAPSHOT parameter; any failure, including a null Task,
                // a missing parameter or a non-numeric value, gives 0, for example "1234" gives
                // 1234 and no task gives 0.
                decimal snapshotId = new decimal(0);
                try
                {
                    string idStr = this.Task.Parameters["START_SNAPSHOT"].Value;
                    snapshotId = decimal.Parse(idStr);
                }
                catch
                {
                    snapshotId = new decimal(0);
                }
                return snapshotId;
            }
        }

        /*
         * Get the AWR End Snapshot ID
         */
        internal decimal EndAWRSnapshotId
        {
            get
            {
                // Same as BeginAWRSnapshotId but for END_SNAPSHOT, with 0 on any failure.
                decimal snapshotId = new decimal(0);
                try
                {
                    string idStr = this.Task.Parameters["END_SNAPSHOT"].Value;
                    snapshotId = decimal.Parse(idStr);
                }
                catch
                {
                    snapshotId = new decimal(0);
                }
                return snapshotId;
            }
        }

        /*
         * Update Caption
         */
        private void UpdateCaption(OracleUILConnCtx connCtx)
        {
            if (m_addmTask == null)
            {
                this.Caption= String.Format("ORACLE://{0}/{1}", connCtx.UILConn.Name, OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), connCtx.OwnerSchemaName);
            }
            else
            {
                this.Caption = String.Format("ORACLE://{0}/{1}/{2}/{3}", connCtx.UILConn.Name, OracleSVCRes.GetString(OracleRESStr.NodeTypeADDMTask), m_addmTask.OwnerSchemaName, m_addmTask.Name);
            }
        }

        /*
         * Update Id
         */
        private void UpdateId(OracleUILConnCtx connCtx)
        {
            if (m_addmTask == null)
            {
                // Must match the id Launch computes for the tool-level document, or Launch would
                // not find an open document.
                this.Id = OracleUILDocDataBase.GetDocId(connCtx.UILConn.Name, connCtx.OwnerSchemaName, OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), connCtx.UILConn.Id);
            }
            else
            {
                this.Id = OracleUILADDMDocData.GetDocId(m_addmTask.Name, m_addmTask.OwnerSchemaName, OracleUILADDMDocData.ADDMTaskTypeID, connCtx.UILConn.Id);
            }
        }

        /*
         * Query Close
         */
        public override void QueryClose()
        {
            // The base handler runs first, then each ADDM view is notified, then the tuning
            // connection is closed.
            base.QueryClose();

            //notify the views
            System.Collections.IList viewList = this.GetDocViews(typeof(OracleUIVADDMDocView));
            foreach (OracleUIVADDMDocView view in viewList)
            {
                view.QueryClose();
            }

            //close other connections
            if (m_connCtxSQLTune != null)
            {
                try
                {
                    // Close errors are only logged; the finally block still clears the field so a
                    // new connection is built on the next use.
                    m_connCtxSQLTune.Close(true, true);
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                }
                finally
                {
                    m_connCtxSQLTune = null;
                }
            }
        }

        /// <summary>
        /// Handles the save event with no action of its own.
        /// </summary>
        protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
        {
        }

        /*
         * Async call to execute SQL tuning task
         */
        internal bool ExecuteSQLTuningTaskAsync(OracleUIVADDMPanelBase panel, string sql, bool isSQLId)
        {
            // Check if SQL tuning advisor is enabled
            if (!OracleUILADDMUtils.ShowTuningPackReqMsg()) return false;
            // Refuses to start, with a message, while another tuning run or an implement job is in
            // progress; false means nothing was queued.
            if (m_sqlTuningPanel != null)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), OracleSVCRes.GetString(OracleRESStr.MsgSQLTuningAlreadyRunning), MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                return false;
            }
            if (m_bImplementInProgress)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), OracleSVCRes.GetString(OracleRESStr.MsgSQLTuningImplementAlreadyRunning), MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                return false;
            }
            // The panel is stored before queuing so a second call made before the run ends is
            // refused.
            m_sqlTuningPanel = panel;

            AsyncExecuteSQLTuningTaskDelegate SQLTuningTaskDlgt = new AsyncExecuteSQLTuningTaskDelegate(this.ExecuteSQLTuningTaskMethod);
            // The snapshot ids and the tuning connection are evaluated on the calling thread when
            // the arguments are built, before the work is queued; ConnCtxSQLTune may create the
            // connection here.
            SQLTuningTaskDlgt.BeginInvoke(panel.UIVDocView, this.ConnCtxSQLTune, 
                                          this.BeginAWRSnapshotId, 
                                          this.EndAWRSnapshotId, 
                                          this.m_addmTask, 
                                          sql, 
                                          isSQLId, 
                                          new AsyncCallback(this.OnExecuteSQLTuningTaskAsyncCompletion), null);

            // The calling thread is held for 500 ms after queuing; true means the run was started,
            // not that it finished.
            System.Threading.Thread.Sleep(500);
            return true;
        }

        /*
         * SQL Tuning task method 
         */
        internal void ExecuteSQLTuningTaskMethod(
            OracleUIVDocViewBase uiv,
            OracleUILConnCtx connCtx,
            decimal beginSnapshot,
            decimal endSnapshot,
            ADDMTask addmTask,
            string sql,
            bool isSQLId)
        {
            // Runs on the background thread; clearing the execution first means a run that fails
            // to create its task delivers null to the panel.
            m_sqlTuningTaskExec = null;
            // A SQL id creates the advisor task from the snapshot range and the ADDM task;
            // statement text uses only the snapshot range.
            m_sqlTuningTask = isSQLId ? OracleUILADDMUtils.CreateSTATaskWithSQLId(uiv, this.ConnCtxSQLTune, beginSnapshot, endSnapshot, addmTask, sql)
                                      : OracleUILADDMUtils.CreateSTATaskWithSQLStmt(uiv, this.ConnCtxSQLTune, beginSnapshot, endSnapshot, sql);
            if (m_sqlTuningTask == null)
            {
                return;
            }

            // connCtx here is the same ConnCtxSQLTune passed by ExecuteSQLTuningTaskAsync.
            m_sqlTuningTaskExec = OracleUILADDMUtils.ExecuteSQLTuningTask(uiv, connCtx, m_sqlTuningTask, sql);
        }

        [SuppressMessage("Microsoft.Usage", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnExecuteSQLTuningTaskAsyncCompletion(IAsyncResult ar)
        {
            // Called on the background thread after the method ends; the delegate is recovered
            // from the AsyncResult to call EndInvoke.
            AsyncResult asyncResult = (AsyncResult)ar;
            AsyncExecuteSQLTuningTaskDelegate del = (AsyncExecuteSQLTuningTaskDelegate)asyncResult.AsyncDelegate;
            try
            {
                // EndInvoke rethrows any exception from ExecuteSQLTuningTaskMethod; it is only
                // logged, and the panel is still notified.
                del.EndInvoke(ar);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }

            //notify the panel
            if (m_sqlTuningPanel != null)
            {
                // The panel receives the execution, which is null if task creation failed;
                // clearing the panel afterwards lets a new run start.
                m_sqlTuningPanel.OnSQLTuningTaskCompletion(m_sqlTuningTaskExec);
                m_sqlTuningPanel = null;
            }
        }

        /*
         * Cancel SQL Tuning Task
         */
        internal bool CancelSQLTuningTask()
        {
            // Uses the main connection context, not the tuning one, and passes whichever advisor
            // task was last created, which may be null.
            return OracleUILADDMUtils.CancelSQLTuningTask(this.ConnCtx, m_sqlTuningTask);
        }

        /*
         * Return true if it is okay to start an implement SQL tuning job
         */
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        internal bool OnTuneSQLImplementStarting()
        {
            //no other implement tuning job in the document is in progress,
            //no advisor is currently running
            lock (this)
            {
                // Both checks and the flag update happen under a lock on this document, so two
                // implement requests cannot both pass; a true result must be paired with
                // OnTuneSQLImplementFinished.
                if (m_sqlTuningPanel != null)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), OracleSVCRes.GetString(OracleRESStr.MsgSQLTuningAlreadyRunning), MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                    return false;
                }

                if (m_bImplementInProgress)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), OracleSVCRes.GetString(OracleRESStr.MsgSQLTuningImplementAlreadyRunning), MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                    return false;
                }

                m_bImplementInProgress = true;
            }
            return true;
        }

        /*
         * Notify the document data that an implement tuning job has completed
         */
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        internal void OnTuneSQLImplementFinished()
        {
            lock (this)
            {
                // Asserts that a matching start call set the flag before it is cleared.
                OracleSVCDbg.Assert(m_bImplementInProgress);
                m_bImplementInProgress = false;
            }
        }
    }
}
