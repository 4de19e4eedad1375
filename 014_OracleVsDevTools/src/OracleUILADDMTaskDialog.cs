using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{ 
    /// <summary>
    /// ADDM Task creation dialog.
    /// </summary>
    sealed internal class OracleUILADDMTaskDialog : OracleUILDialogBase
    {
        #region internal Methods...

        /// <summary>
        /// Creates a new instance of this class that represents 
        /// a new ADDM Task creation wizard.
        /// </summary>
        /// 
        /// <param name="connCtx">
        /// The target connection context.
        /// </param>
        internal OracleUILADDMTaskDialog(OracleUILConnCtx connCtx) 
            : this(connCtx, null) {}


        /// <summary>
        /// Creates a new instance of this class that represents 
        /// a new ADDM Task creation wizard.
        /// </summary>
        /// 
        /// <param name="connCtx">
        /// The target connection context.
        /// </param>
        /// 
        /// <param name="defaultAWRSnapshotName">
        /// The target snapshot.
        /// </param>
        internal OracleUILADDMTaskDialog(OracleUILConnCtx connCtx, string defaultAWRSnapshotName)
        {
            // Throws when fewer than two snapshots exist, and then no dialog is created. The
            // finally still pairs ExitFxn with EnterFxn.
            OracleSVCDbg.EnterFxn();

            try
            {
                m_connCtx = connCtx;
                m_defaultAWRSnapshotName = defaultAWRSnapshotName;

                // Create the underlying ADDM Task object.
                //
                Connection vOmoConn = connCtx.UILConn.OmoConn;
                Schema vOmoSchema = vOmoConn.OwnerSchema;

                m_ADDMTask = new ADDMTask(vOmoSchema);
                m_ADDMTask.Name = OracleUILADDMUtils.GenerateTaskName(ADDMTaskTypeID);
                m_ADDMTask.OwnerSchemaName = vOmoConn.OwnerSchemaName;
                m_ADDMTask.Description = String.Empty;

                //
                // Private members...
                //

                m_AWRSnapshotDisplayNames = new ArrayList();
                // -1 means no default. PopulateAWRSnapshotNames sets it only when a snapshot's
                // Name equals defaultAWRSnapshotName, and if several match, the last one wins.
                m_DefaultAWRSnapshotIndex = -1;
                PopulateAWRSnapshotNames(); // might change the m_DefaultAWRSnapshotIndex

                m_BeginAWRSnapshotDisplayName = String.Empty;
                m_EndAWRSnapshotDisplayName = String.Empty;
                // A task analyses the span between a begin and an end snapshot, so at least two
                // must be listed.
                if (!(m_AWRSnapshotDisplayNames.Count > 1))
                    throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgCannotCreateADDMTaskSnapshots));


                m_uivADDMTaskDlg = new OracleUIVADDMTaskDialog(this);
                UIVDialog = m_uivADDMTaskDlg;
            }

            finally
            {
                OracleSVCDbg.ExitFxn();
            }
        }

        #endregion

        #region internal Properties...

        /// <summary>
        /// Gets and Sets the name of the ADDMTask.
        /// </summary>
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

        /// <summary>
        /// The list of display name of the available snapshots.
        /// </summary>
        internal ArrayList AWRSnapshotDisplayNames
        {
            get
            {
                return m_AWRSnapshotDisplayNames;
            }
        }

        /// <summary>
        /// The index of the default snapshot in the list of available snapshots.
        /// </summary>
        internal int DefaultAWRSnapshotIndex
        {
            get
            {
                return m_DefaultAWRSnapshotIndex;
            }
        }

        /// <summary>
        /// The display name of the snapshot selected as the begin snapshot.
        /// </summary>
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

        /// <summary>
        /// The display name of the snapshot selected as the end snapshot.
        /// </summary>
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


        /// <summary>
        /// Gets and Sets the description of the ADDM Task.
        /// </summary>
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

        /// <summary>
        /// The ADDMTask.
        /// </summary>
        internal ADDMTask ADDMTask
        {
            get
            {
                return m_ADDMTask;
            }
        }


        #endregion

        #region internal Methods...

        /// <summary>
        /// 创建ADDM Task.
        /// </summary>
        /// <returns></returns>
        internal bool CreateADDMTask()
        {
            // get begin and end decimal key.
            decimal beginSnapshotKey = 0;
            decimal endSnapshotKey = 0;

            int i = 0;
            string snapshotKeyString = null;

            // Display names have the form "<snapshot id> (<end time>)", so the key is the text
            // before the first space: "1234 (...)" gives 1234. Both names must be set from
            // AWRSnapshotDisplayNames first. A name with no space makes IndexOf return -1 and
            // Substring throw, outside the try below.
            i = m_BeginAWRSnapshotDisplayName.IndexOf(' ');
            snapshotKeyString = m_BeginAWRSnapshotDisplayName.Substring(0, i);
            beginSnapshotKey = decimal.Parse(snapshotKeyString);

            i = m_EndAWRSnapshotDisplayName.IndexOf(' ');
            snapshotKeyString = m_EndAWRSnapshotDisplayName.Substring(0, i);
            endSnapshotKey = decimal.Parse(snapshotKeyString);

            string fullName = m_ADDMTask.OwnerSchemaName + "."
                + m_ADDMTask.Name;

            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                    OracleSVCRes.GetString(OracleRESStr.NodeTypeADDMTask), fullName));

                // Keys are passed in the begin/end order chosen. Nothing here checks that begin
                // precedes end.
                m_ADDMTask.Analyze(beginSnapshotKey, endSnapshotKey);

                m_ADDMTask.Refresh();

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess)
                                    , 0, 0));
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

                return true;

            }
            catch (OmoException vEx)
            {
                OracleSVCDbg.WriteLine(vEx);
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgFailed),
                                                                        1, 0));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(vEx.Message);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILADDMTaskDialog.CreateADDMTask"
                                         , "Exception when creating ADDM Task", 0, vEx);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewADDMTask)
                    , vEx.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

            }
            // Reached only after an OmoException; the success path writes its own footer and
            // returns. Other exception types propagate with no footer written.
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return false;
        }

        #endregion

        #region OmoWizardPageParent Overrides

        /// <summary>
        /// 出现ADDM Task窗体前，检查是否select了Leases.
        /// </summary>
        protected override void PreRun()
        {
            // Declining the diagnostic-pack message cancels before the dialog is shown.
            if (!OracleUILADDMUtils.ShowDiagnosticPackReqMsg())
            {
                throw new OracleIntEx(OracleIntExType.UserCancel);
            }
        }

        /// <summary>
        /// 处理ADDM Task窗体返回结果.
        /// </summary>
        protected override void PostRun(DialogResult result)
        {
            // Reads the dialog's own DialogResult, not the parameter. Any result other than OK
            // marks the run cancelled.
            if (UIVDialog.DialogResult != DialogResult.OK)
                SetCancelled(true);
        }

        #endregion

        #region Private Methods...

        /// <summary>
        /// Populate the list of available snapshots, and the index of default snapshot.
        /// </summary>
        private void PopulateAWRSnapshotNames()
        {
            // clear the m_AWRSnapshotDisplayNames first.
            m_AWRSnapshotDisplayNames.Clear();

            AWRSnapshotCollection vAWRSnapshotCollection = m_connCtx.GetAWRSnapshots();

            // Sorted before any names are added, so list positions and m_DefaultAWRSnapshotIndex
            // follow the comparer's order.
            vAWRSnapshotCollection.SortTheCollection(new AWRSnapshotComparer());

            foreach (AWRSnapshot snapshot in vAWRSnapshotCollection)
            {
                DateTime endTime = snapshot.EndTime;

                int millisecond = endTime.Millisecond;
               
                // Rounds the end time to the nearest second. An end time of .499 moves back 499 ms
                // to the whole second, and .500 moves forward 500 ms to the next one.
                millisecond = ((millisecond < 500) ? -millisecond : (1000 - millisecond));
                
                endTime = endTime.AddMilliseconds(millisecond);

                DateTime dt = endTime;

                // CreateADDMTask parses the id back from the text before the first space, so this
                // format must keep the id first and follow it with a space. The time is formatted
                // with the current culture.
                string displayName = snapshot.SnapshotId.ToString() + " (" + dt.ToString() + ")";
                
                m_AWRSnapshotDisplayNames.Add(displayName);

                // Matching is attempted only when a default name was given.
                if (m_defaultAWRSnapshotName != null)
                {
                    if (snapshot.Name.Equals(m_defaultAWRSnapshotName))
                        m_DefaultAWRSnapshotIndex = (m_AWRSnapshotDisplayNames.Count - 1);
                }

            }
        }


        #endregion
        #region Private Fields

        private OracleUILConnCtx m_connCtx;
        private string m_defaultAWRSnapshotName;
        private ADDMTask m_ADDMTask;

        private ArrayList m_AWRSnapshotDisplayNames;
        private int m_DefaultAWRSnapshotIndex;
        private string m_BeginAWRSnapshotDisplayName;
        private string m_EndAWRSnapshotDisplayName;

        private OracleUIVADDMTaskDialog m_uivADDMTaskDlg;


        private static string ADDMTaskTypeID = "ADDMTask";

        #endregion
    }

}
