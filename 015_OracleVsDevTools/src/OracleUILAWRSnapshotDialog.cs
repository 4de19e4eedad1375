/*
 * Drives a dialog that creates an AWR snapshot on the connection held by a connection context. The
 * constructor binds a new AWRSnapshot to that context's Omo connection, sets its level to Typical
 * and attaches the view dialog. SnapshotLevel can change the level before CreateAWRSnapshot runs.
 * CreateAWRSnapshot creates and refreshes the snapshot and reports the outcome in the output pane.
 * PostRun marks the dialog cancelled whenever the view closed with any result other than OK.
 */
using System;
using System.Data;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Concrete dialog.
    /// </summary>

    internal sealed class OracleUILAWRSnapshotDialog : OracleUILDialogBase
    {
        /// <summary>
        /// Connection context kept from construction; its UI connection supplies the Omo connection
        /// the snapshot is bound to.
        /// </summary>
        OracleUILConnCtx m_connCtx;
        AWRSnapshot m_AWRSnapshot;
        OracleUIVAWRSnapshotDialog m_uivAWRSnapshotDlg;

        //-----------------------------------------------------------------------
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="connCtx"> </param>
        internal OracleUILAWRSnapshotDialog(OracleUILConnCtx connCtx)
        {
            // EnterFxn is paired with ExitFxn in the finally block, so the trace scope closes even
            // when building the snapshot or the view throws.
            OracleSVCDbg.EnterFxn();
            try
            {
                m_connCtx = connCtx;
                Connection conn = connCtx.UILConn.OmoConn;
                m_AWRSnapshot = new AWRSnapshot(conn);
                // Typical is only the starting level; SnapshotLevel can replace it any time before
                // CreateAWRSnapshot calls Create.
                m_AWRSnapshot.Level = AWRSnapshotLevel.Typical;
                m_uivAWRSnapshotDlg = new OracleUIVAWRSnapshotDialog(this);
                // The view is built after the snapshot exists and is registered as UIVDialog, the
                // object PostRun later reads the result from.
                UIVDialog = m_uivAWRSnapshotDlg;
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }
        }

        internal AWRSnapshotLevel SnapshotLevel
        {
            get { return m_AWRSnapshot.Level; }
            set { m_AWRSnapshot.Level = value; }
        }

        internal AWRSnapshot AWRSnapshot
        {
            get { return m_AWRSnapshot; }
        }

        //-----------------------------------------------------------------------
        ///<summary>
        /// This function executes create SQL
        /// returns true if the snapshot is created else returns false.
        /// </summary>
        internal bool CreateAWRSnapshot()
        {
            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                        OracleSVCRes.GetString(OracleRESStr.NodeTypeAWRSnapshot), String.Empty));
                // Create runs the database operation and Refresh reloads the snapshot's state; an
                // OmoException from either skips the success message and goes to the catch.
                m_AWRSnapshot.Create();
                m_AWRSnapshot.Refresh();
                // The success path writes its own message and footer and returns true before
                // reaching the shared footer below.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                return true;
            }
            catch (OmoException dbException)
            {
                OracleSVCDbg.WriteLine(dbException);
                // On an OmoException the error is traced, echoed to the output pane with its text,
                // logged to the activity log and shown in a message box. Other exception types are
                // not caught here and leave the pane without a footer.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(dbException.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILAWRSnapshotDialog.CreateAWRSnapshot", 
                                                        "Exception when creating AWR Snapshot", 0, dbException);
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewAWRSnapshot),
                    dbException.Message,
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.NoIcon);
            }
            // Reached only after a caught OmoException, so the footer is written once on either
            // path.
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return false;
        }

        //-----------------------------------------------------------------------
        //        VIRTUAL METHODS
        //-----------------------------------------------------------------------
        #region VIRTUAL METHODS

        protected override void PreRun()
        {
        }


        protected override void PostRun(System.Windows.Forms.DialogResult result)
        {
            // Uses the view's own DialogResult rather than the result argument, so any close other
            // than OK counts as cancelled.
            if (UIVDialog.DialogResult != System.Windows.Forms.DialogResult.OK)
                SetCancelled(true);
        }

        #endregion VIRTUAL METHODS
    }
}
