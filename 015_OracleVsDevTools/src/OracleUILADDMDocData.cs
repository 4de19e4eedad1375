using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;

using Oracle.Management.Omo;


namespace Oracle.VsDevTools
{
    /// <summary>
    /// Describes a ADDM document
    /// </summary>
    internal class OracleUILADDMDocData : OracleUILDocDataBase
    {
        #region Constructors

        /// <summary>
        /// Create an ADDM document
        /// </summary>
        internal OracleUILADDMDocData(OracleUILConnCtx connCtx, OracleUILConnCtx connCtxDefSchema, 
            Oracle.Management.Omo.ADDMTask addmTask, Oracle.Management.Omo.AWRSnapshot beginSnapshot,
            Oracle.Management.Omo.AWRSnapshot endSnapshot) : base(connCtx)
        {
            // Create a new connection to support separate long operations on SQL Tuning task objects
            // Create this connection lazily

            this.m_sqlTuningTask = null;
            // The SQL Tuning task and its execution are filled in by the background tuning thread,
            // so both stay null until a tuning run is started.
            this.m_sqlTuningTaskExec = null;

            this.m_sqlTuningPanel = null;
            // m_sqlTuningPanel being non-null means a tuning run is active; together with this
            // flag it keeps tuning and implementing a recommendation from running at the same
            // time.
            this.m_bImplementInProgress = false;

            // connCtxDefSchema is used by the SQL Text link even after the document (connCtx) is closed
            // Note that the doc connect is not valid after the doc is closed
            this.m_connCtxDefSchema = connCtxDefSchema;
            // The SQL Tuning connection is created on first use of ConnCtxSQLTune and closed in
            // QueryClose.
            this.m_connCtxSQLTune = null;

            if (addmTask != null)
            {
                this.m_addmTask = addmTask;
                // Only the first execution of the task is used; a task with no executions would
                // throw here.
                this.m_addmTaskExecution = addmTask.Executions[0];
                this.m_beginSnapshot = beginSnapshot;
                this.m_endSnapshot = endSnapshot;
            }
            
            // update id
            UpdateId(connCtx);

            // update caption
            UpdateCaption(connCtx);

            // F1 help keyword for every ADDM document, whether it is new or reopened.
            HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.DB_Perf_Tool" };
        }

        #endregion


        #region Public static methods

        /// <summary>
        /// Open the document - always creates a new ADDM task
        /// </summary>
        internal static OracleUILADDMDocData Launch(OracleUILConnCtx connCtx)
        {
            // Passing the same context as the default schema and null task name and schema opens
            // the new-analysis document, whose id is keyed by connection name and schema and not
            // by a task.
            return Launch(connCtx, connCtx, (string)null, (string)null, false);
        }


        public static string ADDMTaskTypeID = "ADDMTask";


        /// <summary>
        /// Open an existing ADDM task document
        /// </summary>
        /// <param name="connCtx">The connection context</param>
        /// <param name="connCtxDefSchema">The connection context of database connection being used to host associated object documents</param>
        /// <param name="taskName">The task name</param>
        /// <param name="taskSchema">The task schema</param>
        /// <param name="fSupressLegalMsg">true: Supress the ADDM legal license usage message, false: Show the ADDM legal license usage message</param>
        /// <returns>the ADDM document object</returns>
        internal static OracleUILADDMDocData Launch(OracleUILConnCtx connCtx, OracleUILConnCtx connCtxDefSchema, 
            string taskName, string taskSchema, bool fSupressLegalMsg)
        {
            OracleSVCDbg.Assert(connCtx != null);
            OracleSVCDbg.Assert(connCtxDefSchema != null);

            OracleUILADDMDocData addmDoc = null;
            OracleUIVADDMDocView addmView = null;
            string connName = string.Empty;
            string connSchema = string.Empty;
            string connId = string.Empty;
            
            connName = connCtx.UILConn.Name;
            connSchema = connCtx.OwnerSchemaName;
            connId = connCtx.UILConn.Id;

            string docId = null;
            if ((taskName != null) && (taskSchema != null))
            {
                // The id must match the one UpdateId builds once a task exists, so that reopening
                // a task finds the document that is already open.
                docId = GetDocId(taskName, taskSchema, OracleUILADDMDocData.ADDMTaskTypeID, connId);
            }
            else
            {
                // With no task the id is keyed by connection and schema, so there is one
                // new-analysis document per connection and schema.
                docId = GetDocId(connName, connSchema,
                    OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), connId);
            }

            // get the addm document are
            addmDoc = (OracleUILADDMDocData)OracleUILGlobal.GetDoc(docId);


            // check if the document exists
            if (addmDoc != null)
            {
                // get the document view
                IList docViewList = addmDoc.GetDocViews(typeof(OracleUIVADDMDocView));

                // see if docuemnt already has a view
                if (docViewList.Count > 0)
                {
                    // get the first view
                    addmView = (OracleUIVADDMDocView)docViewList[0];

                    // show the view
                    addmView.VSGDocView.SetVisible(true, true);

                    // return addm document
                    return addmDoc;
                }
            }

            // A document that already has a view returns above before this, so the message is only
            // shown when a new view is about to be created.
            if (fSupressLegalMsg == false)
            {
                // Show the diagnostic user requirement message
                bool bResult = OracleUILADDMUtils.ShowDiagnosticPackReqMsg();
                if (bResult == false)
                {
                    // Null tells the caller that the user declined and nothing was opened.
                    return null;
                }
            }

            bool fViewExistingADDMTask = false;
            // Note that the new jupitor task will be created later when the Analyze button on the INIT panel is pressed
            Oracle.Management.Omo.ADDMTask addmTask = null;
            Oracle.Management.Omo.AWRSnapshot beginSnapshot = null;
            Oracle.Management.Omo.AWRSnapshot endSnapshot = null;

            // If the task name and schema are passed in, it is assumed that the caller wants to view an existing ADDM task
            if ((taskName != null) && (taskSchema != null))
            {
                // An existing ADDM task is being viewed
                // The ADDM tasks is passed in by the caller

                // Get the existing ADDM task
                bool getTaskResult = GetExistingADDMTask(connCtx, taskName, taskSchema, out addmTask, out beginSnapshot, out endSnapshot);
                // Failures have already been reported to the user inside GetExistingADDMTask, so
                // the caller only gets null.
                if (getTaskResult == false)
                {
                    return null;
                }


                fViewExistingADDMTask = true;
            }

            // create the addm document
            addmDoc = new OracleUILADDMDocData(connCtx, connCtxDefSchema, addmTask, beginSnapshot, endSnapshot);

            // create the views - context as view name - the first view is the designer view
            addmView = new OracleUIVADDMDocView(addmDoc, fViewExistingADDMTask);

            // show the view
            addmView.VSGDocView.SetVisible(true, true);

            // return addm document
            return addmDoc;
            
        }

        /// <summary>
        /// Get an existing ADDM task and its start end end snapshots
        /// </summary>
        /// <param name="connCtx">The connection context</param>
        /// <param name="taskName">The task name</param>
        /// <param name="taskSchema">The schema name</param>
        /// <param name="addmTask">The jupiter addm task</param>
        /// <param name="beginSnapshot">The begin AWR snapshot</param>
        /// <param name="endSnapshot">The end AWR snapshot</param>
        /// <returns>true if the existing ADDM task was retrieved, otherwise false.</returns>
        internal static bool GetExistingADDMTask(OracleUILConnCtx connCtx, string taskName, string taskSchema, out Oracle.Management.Omo.ADDMTask addmTask,
            out Oracle.Management.Omo.AWRSnapshot beginSnapshot, out Oracle.Management.Omo.AWRSnapshot endSnapshot)
        {
            // The out parameters are cleared first so the caller never sees partial results when
            // this returns false.
            addmTask = null;
            beginSnapshot = null;
            endSnapshot = null;

            Oracle.Management.Omo.ADDMTask objAddmTask = null;
            Oracle.Management.Omo.ADDMTaskExecution objAddmTaskExecution = null;
            Oracle.Management.Omo.AWRSnapshot objBeginSnapshot = null;
            Oracle.Management.Omo.AWRSnapshot objEndSnapshot = null;

            try
            {
                // Get the ADDM task object from Jupiter
                objAddmTask = connCtx.GetADDMTask(taskName, taskSchema);
                if (objAddmTask == null)
                {
                    return false;
                }

                // The task and its first execution are initialized before the snapshot parameters
                // are read from them.
                objAddmTask.Initialize();

                // get the execution object
                objAddmTaskExecution = objAddmTask.Executions[0];
                objAddmTaskExecution.Initialize();

                // assign the addm task object
                addmTask = objAddmTask;

                // get the start and end snapshots
                string strTaskBeginSnapshotId = objAddmTask.Parameters["START_SNAPSHOT"].Value;
                objBeginSnapshot = connCtx.GetAWRSnapshot(strTaskBeginSnapshotId);
                // A snapshot that cannot be found is left null instead of failing the whole
                // lookup.
                if (objBeginSnapshot != null)
                {
                    objBeginSnapshot.Initialize();
                }

                string strTaskEndSnapshotId = objAddmTask.Parameters["END_SNAPSHOT"].Value;
                objEndSnapshot = connCtx.GetAWRSnapshot(strTaskEndSnapshotId);
                if (objEndSnapshot != null)
                {
                    objEndSnapshot.Initialize();
                }

                addmTask = objAddmTask;
                beginSnapshot = objBeginSnapshot;
                endSnapshot = objEndSnapshot;
                return true;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);

                // Report error
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
                    e.Message, 
                    System.Windows.Forms.MessageBoxIcon.Error, 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                 
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILADDMDocData.GetExistingADDMTask", 
                    "Exception when retrieving ADDM task", 
                    0, e);
            }

            return false;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Create the begin snapshot
        /// </summary>
        /// <returns>the awr snapshot id, -1 on failure</returns>
        internal decimal CreateBeginSnapshot()
        {
            // Fail if there is no connection context
            if (OracleUILADDMUtils.CheckConnection(this.ConnCtx, false) == false)
            {
                // -1 is the failure value; a successful run returns the id read back from the
                // database.
                return -1;
            }

            decimal snapshotId = 0;

            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(
                    OracleSVCRes.GetString(OracleRESStr.MsgCreatingAWRBeginSnapshot));

                // The field is replaced before Create, so after a failure it holds a snapshot that
                // was never created or never refreshed.
                this.m_beginSnapshot = new Oracle.Management.Omo.AWRSnapshot(this.ConnCtx.UILConn.OmoConn);

                // Create the AWR snapshot
                this.m_beginSnapshot.Create();

                // Refresh the new AWR snapshot to get the id
                this.m_beginSnapshot.Refresh();

                // Get the snapshot ID
                snapshotId = this.m_beginSnapshot.SnapshotId;

                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatedAWRBeginSnapshot), 
                    snapshotId));
            }
            catch (Exception e)
            {
                // failure
                snapshotId = -1;

                OracleSVCDbg.WriteLine(e);

                // Report error
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
                    e.Message,
                    System.Windows.Forms.MessageBoxIcon.Error,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);

                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILADDMDocData.CreateBeginSnapshot",
                    "Exception when creating begin snapshot", 
                    0, e);
            }

            return snapshotId;
        }


        /// <summary>
        /// Create the end snapshot
        /// </summary>
        /// <returns>the awr snapshot id, -1 on failure</returns>
        internal decimal CreateEndSnapshot()
        {
            // Fail if there is no connection context
            if (OracleUILADDMUtils.CheckConnection(this.ConnCtx, false) == false)
            {
                // -1 is the failure value, the same as in CreateBeginSnapshot.
                return -1;
            }

            decimal snapshotId = 0;

            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(
                    OracleSVCRes.GetString(OracleRESStr.MsgCreatingAWREndSnapshot));


                // The field is replaced before Create, so after a failure it holds a snapshot that
                // was never created or never refreshed.
                this.m_endSnapshot = new Oracle.Management.Omo.AWRSnapshot(this.ConnCtx.UILConn.OmoConn);

                // Create the AWR snapshot
                this.m_endSnapshot.Create();

                // Refresh the new AWR snapshot to get the id
                this.m_endSnapshot.Refresh();

                // Get the snapshot ID
                snapshotId = this.m_endSnapshot.SnapshotId;

                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatedAWREndSnapshot), snapshotId));
            }
            catch (Exception e)
            {
                // failure
                snapshotId = -1;

                OracleSVCDbg.WriteLine(e);

                // Report error
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
                    e.Message,
                    System.Windows.Forms.MessageBoxIcon.Error,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);

                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILADDMDocData.CreateEndSnapshot",
                    "Exception when creating end snapshot", 
                    0, e);
            }

            return snapshotId;
        }


        /// <summary>
        /// Create the ADDM task
        /// </summary>
        /// <returns>the created ADDM task id</returns>
        internal decimal CreateADDMTask()
        {
            // Returns the new task id, or -1 on any failure; both snapshots must already exist or
            // Analyze throws and the result is -1.
            decimal ADDMTaskId = 0;

            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(
                    OracleSVCRes.GetString(OracleRESStr.MsgExecutingADDMTask));

                // create a new ADDM task 
                // currently (first release Beta), no need to keep a handle to ADDMTaskList object, as we create one ADDM task 
                // per DEVTOOL request which is hosted in its own DEVTOOL document (and therefore has its own connection id)
                m_addmTask = new Oracle.Management.Omo.ADDMTask(m_connCtx.OmoSchema);

                // set the task name
                this.m_addmTask.Name = OracleUILADDMUtils.GenerateTaskName(OracleUILADDMDocData.ADDMTaskTypeID);

                // run analyze on the new ADDM task, between the new AWR snapshots
                this.m_addmTask.Analyze(this.m_beginSnapshot.SnapshotId, this.m_endSnapshot.SnapshotId);

                // Need to refresh it in order for it to show up in the ADDM list
                this.m_addmTask.Refresh();


                // Need to update the DEVTOOL document in the Solution Explorer too, because
                // the user may not have saved it before running ADDM analyze.
                // This operation also conveniently refreshes the managed VSTools connection required to support 
                // executing SQL Tuning tasks.

                // Do not check for exception since exception only means the db owner is the same as
                // the connection user and we do not want to save a new connection.

                try
                {
                    // Save errors are only logged so that the analysis result is still shown.
                    this.Save(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));

                    // need to refresh the connection as new document store affects OmoConn
                    // Note, when we recreate the connection, some of the property values can be inherited from the connection manager
                    
                    if (this.m_connCtx.UILConn.OmoConn == null)
                    {
                        // Saving can leave OmoConn null, so it is rebuilt from the MELTALIN connection
                        // before the execution is read.
                        this.m_connCtx.UILConn.CreateOmoConnection(this.m_connCtx.UILConn.MeltalinConn);
                        this.m_connCtx.UILConn.Open();
                    }
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                }

                // Get the Execution object too
                this.m_addmTaskExecution = m_addmTask.Executions[0];
                this.m_addmTaskExecution.Initialize();

                ADDMTaskId = this.m_addmTask.TaskId;

                // Update the caption
                UpdateId(this.m_connCtx);
                // The id and caption switch from the connection-based form to the task-based form
                // so that later Launch calls for this task find this document.
                UpdateCaption(this.m_connCtx);

                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputString(
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFinishedADDMTask), 
                    ADDMTaskId));
            }
            catch (Exception e)
            {
                // failure
                ADDMTaskId = -1;

                OracleSVCDbg.WriteLine(e);

                // Report error
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
                    e.Message,
                    System.Windows.Forms.MessageBoxIcon.Error,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);

                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILADDMDocData.CreateADDMTask",
                    "Exception when creating ADDM task", 
                    0, e);
            }

            return ADDMTaskId;
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Get the Oracle User Interface Layer (OUIL) connection context to execute SQL Tuning tasks
        /// </summary>
        internal OracleUILConnCtx ConnCtxSQLTune
        {
            // The tuning connection is a separate copy of the default-schema connection, so tuning
            // can run on a worker thread while this document's connection serves the UI.
            get
            {
                // Check if the SQL Tuning Connection exists
                if (this.m_connCtxSQLTune == null)
                {
                    // create a new SQL Tuning connection, used for SQL Tuning operations executed in a separate non-UI thread
                    this.m_connCtxSQLTune =
                        new OracleUILConnCtx(new OracleUILConn(this.m_connCtxDefSchema.UILConn));
                }

                return this.m_connCtxSQLTune;
            }
        }


        /// <summary>
        /// Get the Oracle Managed Object (OMO) object for the ADDM task
        /// </summary>
        internal Oracle.Management.Omo.ADDMTask Task
        {
            get
            {
                return this.m_addmTask;
            }
        }


        /// <summary>
        /// Get the Oracle Managed Object (OMO) ADDM task's execution object
        /// </summary>
        internal Oracle.Management.Omo.ADDMTaskExecution TaskExecution
        {
            get
            {
                return this.m_addmTaskExecution;
            }
        }


        /// <summary>
        /// Get the Oracle Managed Object (OMO) begin AWR snapshot object owned by the ADDM task
        /// </summary>
        internal Oracle.Management.Omo.AWRSnapshot BeginAWRSnapshot
        {
            get
            {
                return this.m_beginSnapshot;
            }
        }


        /// <summary>
        /// Get the Oracle Managed Object (OMO) end AWR snapshot object owned by the ADDM task
        /// </summary>
        internal Oracle.Management.Omo.AWRSnapshot EndAWRSnapshot
        {
            get
            {
                return this.m_endSnapshot;
            }
        }


        /// <summary>
        /// Get the begin AWR snapshot id
        /// </summary>
        internal decimal BeginAWRSnapshotId
        {
            get
            {
                // Returns 0 if there is no task, or if the parameter is missing or not a number.
                decimal awrSnapshotId = 0;
                try
                {
                    string strTaskBeginSnapshotId = 
                        this.m_addmTask.Parameters["START_SNAPSHOT"].Value;

                    awrSnapshotId = decimal.Parse(strTaskBeginSnapshotId);
                }
                catch
                {
                    awrSnapshotId = 0;
                }
                return awrSnapshotId;
            }
        }


        /// <summary>
        /// Get the end AWR snapshot id
        /// </summary>
        internal decimal EndAWRSnapshotId
        {
            get
            {
                // Returns 0 if there is no task, or if the parameter is missing or not a number.
                decimal awrSnapshotId = 0;
                try
                {
                    string strTaskEndSnapshotId = 
                        this.m_addmTask.Parameters["END_SNAPSHOT"].Value;

                    awrSnapshotId = decimal.Parse(strTaskEndSnapshotId);
                }
                catch
                {
                    awrSnapshotId = 0;
                }
                return awrSnapshotId;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Update the caption
        /// </summary>
        /// <param name="connCtx">the connection context</param>
        private void UpdateCaption(OracleUILConnCtx connCtx)
        {
            if (this.m_addmTask == null)
            {

                Caption = String.Format("ORACLE://{0}/{1}", connCtx.UILConn.Name, OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
                    connCtx.OwnerSchemaName);

                return;
            }

            Caption = string.Format ("ORACLE://{0}/{1}/{2}/{3}", 
                                        connCtx.UILConn.Name,
                                        OracleSVCRes.GetString(OracleRESStr.NodeTypeADDMTask),
                                        this.m_addmTask.OwnerSchemaName,
                                        this.m_addmTask.Name);
        }

        /// <summary>
        /// Update the id
        /// </summary>
        /// <param name="connCtx">the connection context</param>
        private void UpdateId(OracleUILConnCtx connCtx)
        {
            // if the ADDM task is null
            if (this.m_addmTask == null)
            {
                // This must build the same id as the no-task branch of Launch, or the document
                // would not be found again.
                Id = OracleUILDocDataBase.GetDocId(connCtx.UILConn.Name, connCtx.OwnerSchemaName,
                    OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), connCtx.UILConn.Id);

                return;
            }

            // This must build the same id as the task branch of Launch.
            Id = OracleUILDocDataBase.GetDocId(this.m_addmTask.Name, this.m_addmTask.OwnerSchemaName, OracleUILADDMDocData.ADDMTaskTypeID,
                connCtx.UILConn.Id);
        }

        #endregion

        #region Private global variables
        
        // private variables
        OracleUILConnCtx m_connCtxSQLTune = null;
        OracleUILConnCtx m_connCtxDefSchema = null;

        Oracle.Management.Omo.AWRSnapshot m_beginSnapshot = null;
        Oracle.Management.Omo.AWRSnapshot m_endSnapshot = null;
        Oracle.Management.Omo.ADDMTask m_addmTask = null;
        Oracle.Management.Omo.ADDMTaskExecution m_addmTaskExecution = null;

        #endregion

        #region ADDM advisor related

        /// <summary>
        /// Called when the IDE shuts down or the designer loses visibility
        /// </summary>
        public override void QueryClose()
        {
            // The views are given their QueryClose before the tuning connection they may be using
            // is closed.
            base.QueryClose();

            IList docViewList = GetDocViews(typeof(OracleUIVADDMDocView));
            foreach (OracleUIVADDMDocView docView in docViewList)
            {
                docView.QueryClose();
            }

            // destroy the sql tuning connection
            if (this.m_connCtxSQLTune != null)
            {
                try
                {
                    this.m_connCtxSQLTune.Close(true, true);
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                }
                finally
                {
                    // The field is cleared even if Close throws, so a later ConnCtxSQLTune call
                    // builds a fresh connection.
                    this.m_connCtxSQLTune = null;
                }
            }
        }

        #endregion


        /// <summary>
        /// Left empty on purpose: saves triggered by link activity must not save the document
        /// again.
        /// </summary>
        protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
        {
            // Do nothing because URL tag activity caused a save without the user asking to save explicitly
            // might save twice if OnSave is not present when user asks to save explicitly
        }

        #region ADDM Tune SQL support

        private delegate void AsyncExecuteSQLTuningTaskDelegate(OracleUIVDocViewBase uiv, OracleUILConnCtx connCtx, decimal beginSnapshot, decimal endSnapshot, Oracle.Management.Omo.ADDMTask addmTask, string sql, bool isSQLId);

        /// <summary>
        /// Create and execute a SQL Tuning task for a specified ADDM task and SQL, in a separate thread
        /// Other UI constrol should should continue to be enabled
        /// </summary>
        /// <param name="panel">the UI panel</param>
        /// <param name="sql">the SQL (or SQL id) to tune</param>
        /// <returns>true if the task was started</returns>
        internal bool ExecuteSQLTuningTaskAsync(OracleUIVADDMPanelBase panel, string sql, bool isSQLId)
        {
            // Show the diagnostic user requirement message
            bool bResult = OracleUILADDMUtils.ShowTuningPackReqMsg();
            if (bResult == false)
            {
                return false;
            }

            // Only one tuning run is allowed per document. This check and the one below are not
            // under the lock that OnTuneSQLImplementStarting uses.
            if (this.m_sqlTuningPanel != null)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
                    OracleSVCRes.GetString(OracleRESStr.MsgSQLTuningAlreadyRunning),
                    System.Windows.Forms.MessageBoxIcon.Error,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);

                return false;
            }

            if (this.m_bImplementInProgress)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
                    OracleSVCRes.GetString(OracleRESStr.MsgSQLTuningImplementAlreadyRunning),
                    System.Windows.Forms.MessageBoxIcon.Error,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return false;
            }

            // The panel is set before BeginInvoke so that the completion callback always finds it.
            this.m_sqlTuningPanel = panel;

            // Async invoke ExecuteSQLTuningTaskMethod() in the new thread
            // Create an async delegate to create and execute a SQL Tuning task for the ADDM task and sql
            OracleUILADDMDocData.AsyncExecuteSQLTuningTaskDelegate asyncExecSQLTask =
                new OracleUILADDMDocData.AsyncExecuteSQLTuningTaskDelegate(this.ExecuteSQLTuningTaskMethod);

            // start the excution of the ExecuteSQLTuningTaskMethod method in a new thread
            asyncExecSQLTask.BeginInvoke(panel.UIVDocView, this.ConnCtxSQLTune, this.BeginAWRSnapshotId, this.EndAWRSnapshotId,
                this.m_addmTask, sql, isSQLId,
                new AsyncCallback(this.OnExecuteSQLTuningTaskAsyncCompletion), null);

            // The calling thread is blocked for half a second after the work has been started.
            System.Threading.Thread.Sleep(500); // 500 ms

            return true;
        }


        /// <summary>
        /// Create an execute the SQL Tuning task for the ADDM task and the sql, given a specified connection context
        /// </summary>
        /// <param name="uiv">the document view being executed on</param>
        /// <param name="connCtx">the connection context</param>
        /// <param name="addmTask">the ADDM task</param>
        /// <param name="sql">the sql</param>
        /// <param name="isSQLId">true when sql is a SQL id, false when it is SQL text</param>
        internal void ExecuteSQLTuningTaskMethod(OracleUIVDocViewBase uiv, OracleUILConnCtx connCtx, decimal beginSnapshot, decimal endSnapshot,  Oracle.Management.Omo.ADDMTask addmTask, string sql, bool isSQLId)
        {
            // This uses the ConnCtxSQLTune property and not the connCtx parameter; a null task
            // means creation failed and the run stops here, with no execution from an earlier run.
            this.m_sqlTuningTaskExec = null;
            this.m_sqlTuningTask = isSQLId ? OracleUILADDMUtils.CreateSTATaskWithSQLId(uiv, ConnCtxSQLTune, beginSnapshot, endSnapshot, addmTask, sql)
                                           : OracleUILADDMUtils.CreateSTATaskWithSQLStmt(uiv, ConnCtxSQLTune, beginSnapshot, endSnapshot, sql);
            if (this.m_sqlTuningTask == null)
            {
                // no task was created
                return;
            }

            this.m_sqlTuningTaskExec = OracleUILADDMUtils.ExecuteSQLTuningTask(uiv, connCtx, this.m_sqlTuningTask, sql);
        }

        /// <summary>
        /// Called when the SQL Tuning task is finished
        /// </summary>
        /// <param name="ar">the result status in the output window</param>
        private void OnExecuteSQLTuningTaskAsyncCompletion(IAsyncResult ar)
        {
            // The delegate is taken back from the AsyncResult so EndInvoke can be called; this
            // also surfaces any exception from the worker.
            System.Runtime.Remoting.Messaging.AsyncResult result =
                (System.Runtime.Remoting.Messaging.AsyncResult)ar;
            OracleUILADDMDocData.AsyncExecuteSQLTuningTaskDelegate del =
                (OracleUILADDMDocData.AsyncExecuteSQLTuningTaskDelegate)result.AsyncDelegate;
            try
            {
                del.EndInvoke(ar);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }

            // the task completed
            if (this.m_sqlTuningPanel != null)
            {
                // panel may have been already closed by the user
                this.m_sqlTuningPanel.OnSQLTuningTaskCompletion(this.m_sqlTuningTaskExec);

                // set to null ! Used to see if the task is running
                this.m_sqlTuningPanel = null;
            }
        }

        /// <summary>
        /// Cancel the sql tuning task
        /// </summary>
        /// <returns>true for task cancelled, false on failure</returns>
        internal bool CancelSQLTuningTask()
        {
            return OracleUILADDMUtils.CancelSQLTuningTask(this.ConnCtx, this.m_sqlTuningTask);
        }


        /// <summary>
        /// Called when the implement of a sql tuning recommendation has been started.
        /// </summary>
        internal bool OnTuneSQLImplementStarting()
        {
            // The lock makes the check and the setting of the implement flag a single step for
            // callers that use this method.
            lock (this)
            {
                if (this.m_sqlTuningPanel != null)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
                        OracleSVCRes.GetString(OracleRESStr.MsgSQLTuningAlreadyRunning),
                        System.Windows.Forms.MessageBoxIcon.Error,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return false;
                }

                if (this.m_bImplementInProgress)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
                        OracleSVCRes.GetString(OracleRESStr.MsgSQLTuningImplementAlreadyRunning),
                        System.Windows.Forms.MessageBoxIcon.Error,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return false;
                }

                this.m_bImplementInProgress = true;
            }
            return true;
        }

        /// <summary>
        /// Set the connection to a known state since the implement SQL recommendation may have been cancelled
        /// </summary>
        internal void OnTuneSQLImplementFinished()
        {
            lock (this)
            {
                // Must be paired with a successful OnTuneSQLImplementStarting call.
                OracleSVCDbg.Assert(this.m_bImplementInProgress);
                this.m_bImplementInProgress = false;
            }
        }
        #endregion
        #region Private variables
        private Oracle.Management.Omo.SQLTuningAdvisorTask m_sqlTuningTask = null;
        private Oracle.Management.Omo.SQLTuningAdvisorTaskExecution m_sqlTuningTaskExec = null;

        // There can only one SQL Tuning task running on this connection
        private OracleUIVADDMPanelBase m_sqlTuningPanel;

        // there can be more than on implement on a SQL recommendation running on this connection
        // at a time
        private Boolean m_bImplementInProgress;
        #endregion
    }
}
