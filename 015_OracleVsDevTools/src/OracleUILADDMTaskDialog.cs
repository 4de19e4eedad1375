/*
 * Backs a dialog that creates an ADDM task from two AWR snapshots on the current connection. The
 * constructor names a new task in the connection's owner schema, lists the snapshots as "id (end
 * time)" strings sorted by end time, and refuses to build the view dialog when fewer than two
 * exist. The view fills in the begin and end display names and the description through the
 * properties. CreateADDMTask then turns the chosen names back into snapshot ids, runs the analysis
 * and reports progress to the output pane. PreRun can cancel before the dialog shows, and PostRun
 * marks the run cancelled unless the dialog returned OK.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using EnvDTE;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    internal sealed class OracleUILADDMTaskDialog : OracleUILDialogBase
    {
        /// <summary>
        /// Prefix passed to GenerateTaskName to build the default task name.
        /// </summary>
        private static String ADDMTaskTypeID = "ADDMTask";
        
        private OracleUILConnCtx m_connCtx = null;
        private string m_defaultAWRSnapshotName = null;
        private ADDMTask m_ADDMTask = null;
        private ArrayList m_AWRSnapshotDisplayNames = null;
        /// <summary>
        /// Index in the display list of the snapshot whose name matches the default snapshot name,
        /// or -1 when none matches.
        /// </summary>
        private int m_DefaultAWRSnapshotIndex;
        private string m_BeginAWRSnapshotDisplayName; 
        private string m_EndAWRSnapshotDisplayName;
        private OracleUIVADDMTaskDialog m_uivADDMTaskDlg = null;

        internal OracleUILADDMTaskDialog(OracleUILConnCtx connCtx)
            : this(connCtx, null)
        {
        }

        /// <summary>
        /// defaultAWRSnapshotName may be null, in which case no snapshot is preselected.
        /// </summary>
        internal OracleUILADDMTaskDialog(OracleUILConnCtx connCtx, string defaultAWRSnapshotName)
        {
            OracleSVCDbg.EnterFxn();
            try
            {
                m_connCtx = connCtx;
                m_defaultAWRSnapshotName = defaultAWRSnapshotName;
                Connection omoConn = connCtx.UILConn.OmoConn;
                Schema ownerSchema = omoConn.OwnerSchema;
                m_ADDMTask = new ADDMTask(ownerSchema);
                m_ADDMTask.Name = OracleUILADDMUtils.GenerateTaskName(ADDMTaskTypeID);
                m_ADDMTask.OwnerSchemaName = omoConn.OwnerSchemaName;
                m_ADDMTask.Description = string.Empty;
                m_AWRSnapshotDisplayNames = new ArrayList();
                m_DefaultAWRSnapshotIndex = -1;
                // Must run after m_connCtx is set, because it reads snapshots through it, and
                // before the count check below, which reads the list it fills.
                PopulateAWRSnapshotNames();
                m_BeginAWRSnapshotDisplayName = string.Empty;
                m_EndAWRSnapshotDisplayName = string.Empty;

                // An ADDMTASK requires at least two AWR snapshots, i.e. 
                // the generated BEGIN and END AWR SNAPSHOT ids can not be the same
                if (m_AWRSnapshotDisplayNames.Count < 2)
                {
                    // Dialog will not be displayed on this exception
                    throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgCannotCreateADDMTaskSnapshots));
                }

                // The view is created only after the snapshot check passes, and it is given this
                // object so it can read and set the properties below.
                m_uivADDMTaskDlg = new OracleUIVADDMTaskDialog( this );
                UIVDialog = m_uivADDMTaskDlg;
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }
        }

        internal string ADDMTaskName
        {
            get
            {
                return m_ADDMTask.Name;
            }
            set
            {
                m_ADDMTask.Name = value;
            }
        }

        internal ArrayList AWRSnapshotDisplayNames
        {
            get
            {
                return m_AWRSnapshotDisplayNames;
            }
        }

        internal int DefaultAWRSnapshotIndex
        {
            get
            {
                return m_DefaultAWRSnapshotIndex;
            }
        }

        internal string BeginAWRSnapshotDisplayName
        {
            get
            {
                return m_BeginAWRSnapshotDisplayName;
            }
            set
            {
                m_BeginAWRSnapshotDisplayName = value;
            }
        }

        internal string EndAWRSnapshotDisplayName
        {
            get
            {
                return m_EndAWRSnapshotDisplayName;
            }
            set
            {
                m_EndAWRSnapshotDisplayName = value;
            }
        }

        internal string Description
        {
            get
            {
                return m_ADDMTask.Description;
            }
            set
            {
                m_ADDMTask.Description = value;
            }
        }

        internal ADDMTask ADDMTask
        {
            get { return m_ADDMTask; }
        }

        /// <summary>
        /// The begin and end display names must already be set by the view; each is expected to
        /// start with a snapshot id followed by a space.
        /// </summary>
        internal bool CreateADDMTask()
        {
            decimal beginSnapshotId = 0;
            decimal endSnapshotId = 0;
            int indexOfFirstWhiteSpace = 0;
            string snapshotId = null;
            // The id is the text before the first space of a name built by
            // PopulateAWRSnapshotNames, so "42 (end time)" gives 42. A name with no space, such as
            // the empty initial value, makes IndexOf return -1 and Substring throw. That
            // exception, and any Decimal.Parse failure, happens before the try block and is not
            // caught here.
            indexOfFirstWhiteSpace = m_BeginAWRSnapshotDisplayName.IndexOf(' ');
            snapshotId = m_BeginAWRSnapshotDisplayName.Substring(0, indexOfFirstWhiteSpace);
            beginSnapshotId = Decimal.Parse(snapshotId);
            indexOfFirstWhiteSpace = m_EndAWRSnapshotDisplayName.IndexOf(' ');
            snapshotId = m_EndAWRSnapshotDisplayName.Substring(0, indexOfFirstWhiteSpace);
            endSnapshotId = Decimal.Parse(snapshotId);
            // The schema-qualified name is used only in the header message.
            string adnmTaskName = m_ADDMTask.OwnerSchemaName + "." + m_ADDMTask.Name;

            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                    OracleSVCRes.GetString(OracleRESStr.NodeTypeADDMTask), adnmTaskName));
                // Analysis runs on the two parsed ids, and Refresh is called on the task before
                // success is reported.
                m_ADDMTask.Analyze(beginSnapshotId, endSnapshotId);
                m_ADDMTask.Refresh();
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                return true;
            }
            catch (OmoException e)
            {
                // Only OmoException is handled. The error goes to the debug log, the output pane,
                // the activity log and a message box, and the method then falls through to return
                // false. Other exception types propagate.
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed),
                                                "1", "0"));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILADDMTaskDialog.CreateADDMTask",
                    "Exception when creating ADDM Task",
                    0, e);
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewADDMTask),
                    e.Message,
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.NoIcon);
            }

            // Reached only after a handled failure, so the done footer appears on both the success
            // and the failure path.
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return false;
        }

        protected override void PreRun()
        {
            // If the diagnostic pack notice returns false, the UserCancel exception stops the run
            // before the dialog appears.
            if (!OracleUILADDMUtils.ShowDiagnosticPackReqMsg())
            {
                throw new OracleIntEx(OracleIntExType.UserCancel);
            }
        }

        protected override void PostRun(System.Windows.Forms.DialogResult result)
        {
            // Reads the view dialog's own DialogResult rather than the result argument; any value
            // other than OK marks the run as cancelled.
            if (UIVDialog.DialogResult != DialogResult.OK)
            {
                SetCancelled(true);
            }
        }

        private void PopulateAWRSnapshotNames()
        {
            m_AWRSnapshotDisplayNames.Clear();
            // Builds a second view over the collection's table that keeps its row and row-state
            // filters but sorts on the snapshot end column, so the list follows end-time order.
            AWRSnapshotCollection colAWRSnapshots = m_connCtx.GetAWRSnapshots();
            DataView dvAWRSnapshots = new DataView(colAWRSnapshots.DataTable,
                                                   colAWRSnapshots.DataView.RowFilter,
                                                   DataColumnMapping.AwrSnapshotEND,
                                                   colAWRSnapshots.DataView.RowStateFilter);
            foreach (DataRowView dataView in dvAWRSnapshots)
            {
                DateTime timeEnd = (DateTime)dataView[DataColumnMapping.AwrSnapshotEND];
                int millisecondsEnd = timeEnd.Millisecond;
                // Rounds the end time to the nearest second. 700 ms adds 300 to reach the next
                // whole second, 200 ms subtracts 200, and exactly 500 rounds up.
                millisecondsEnd = millisecondsEnd >= 500 ? 1000 - millisecondsEnd : -millisecondsEnd;
                timeEnd = timeEnd.AddMilliseconds(millisecondsEnd);
                string displayName = ((decimal)dataView[DataColumnMapping.AwrSnapshotID]).ToString() + " (" + timeEnd.ToString() + ")";
                m_AWRSnapshotDisplayNames.Add(displayName);
                // Compares against each row's name column; if several rows match, the last one
                // sets the default index.
                if (m_defaultAWRSnapshotName != null &&
                    m_defaultAWRSnapshotName.Equals(dataView[DataColumnMapping.AwrSnapshotNAME] as string))
                {
                    m_DefaultAWRSnapshotIndex = m_AWRSnapshotDisplayNames.Count - 1;
                }
            }
        }
    }
}
