/*
 * Edits a queue's retry, retention, retry-delay and comment settings on one tab page.
 * InitializeControls lays out labels and text boxes, loads their captions from resources, then
 * wraps each text box in an OracleUIVConTextBox controller kept in m_genControllers. Refresh hands
 * the first row of the "QOptions" table, or null when it is empty, to every controller and then
 * refreshes them. Their Refreshing events let this page copy values into the text boxes and
 * disable fields the queue's "QTable" row marks as unsupported. Committing events parse and
 * range-check the typed text and write a double back; InitializeControls must run before Refresh.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    public class OracleUIVQueueOptionsTabPage : OracleUIVTabPageBase
    {
        /// <summary>
        /// Holds every controller on the page in creation order; RefreshAll walks it twice, and it
        /// is null until InitializeControllers runs.
        /// </summary>
        private ArrayList m_genControllers;    

        // Reference to the datasource
        private OracleUILQueueOptionsPage m_uilOptionPage;

        // Controls in IVUC
        private Label      m_maxRetriesLabel;
        private TextBox    m_maxRetriesTextBox; 
        private OracleUIVConTextBox  m_maxRetriesTextBoxController;

        private Label m_retentionTimeLabel;
        private TextBox    m_retentionTimeTextBox; 
        private OracleUIVConTextBox  m_retentionTimeTextBoxController;

        private Label      m_retryDelayLabel;
        private TextBox    m_retryDelayTextBox; 
        private OracleUIVConTextBox  m_retryDelayTextBoxController;

        private Label      m_commentsLabel;
        private TextBox    m_commentsTextBox; 
        private OracleUIVConTextBox  m_commentsTextBoxController;

        public OracleUIVQueueOptionsTabPage(
            OracleUILTabPageBase uil)
            :base(uil)
        {
            // The cast throws InvalidCastException if the page is built with any other UIL page
            // type.
            m_uilOptionPage = (OracleUILQueueOptionsPage)uil;
        }

        public override void InitializeControls()
        {
            base.InitializeControls();

            // MaxRetries
            m_maxRetriesLabel = new Label();
            m_maxRetriesLabel.Name = "m_maxRetriesLabel";
            // These literal captions are replaced by resource strings in
            // InitializeControlsFromResource at the end of InitializeControls.
            m_maxRetriesLabel.Text = "&Max retries";
            m_maxRetriesLabel.Location = new Point(10, 15);

            m_maxRetriesTextBox = new TextBox();
            m_maxRetriesTextBox.Name = "m_maxRetriesTextBox";
            m_maxRetriesTextBox.Location = new Point(160, 15);
            m_maxRetriesTextBox.Size = new Size(250, 20);

            // RetentionTime
            m_retentionTimeLabel = new Label();
            m_retentionTimeLabel.Name = "m_retentionTimeLabel";
            m_retentionTimeLabel.Text = "&Retention Time";
            m_retentionTimeLabel.Location= new Point(10, 45);

            m_retentionTimeTextBox = new TextBox();
            m_retentionTimeTextBox.Name = "m_retentionTimeTextBox";
            m_retentionTimeTextBox.Location = new Point(160, 45);
            // Shown only until the first refresh writes the stored value.
            m_retentionTimeTextBox.Text = "0";
            m_retentionTimeTextBox.Size = new Size(250, 20);

            // RetryDelay
            m_retryDelayLabel = new Label();
            m_retryDelayLabel.Name = "m_retryDelayLabel";
            m_retryDelayLabel.Text = "Retry &Delay";
            m_retryDelayLabel.Location = new Point(10, 75);

            m_retryDelayTextBox = new TextBox();
            m_retryDelayTextBox.Name = "m_retryDelayTextBox";
            m_retryDelayTextBox.Location = new Point(160, 75);
            m_retryDelayTextBox.Text = "0";
            m_retryDelayTextBox.Size = new Size(250, 20);

            //Comments
            m_commentsLabel = new Label();
            m_commentsLabel.Name = "m_commentsLabel";
            m_commentsLabel.Text = "&Comments:";
            m_commentsLabel.Location = new Point(10, 115);

            m_commentsTextBox = new TextBox();
            m_commentsTextBox.Name = "m_commentsTextBox";
            m_commentsTextBox.Multiline = true;
            // The comments box sits under its label and spans both columns: x 12 to 410, the same
            // right edge as the text boxes above (160 + 250).
            m_commentsTextBox.Location = new Point(12, 140);
            m_commentsTextBox.Size = new Size(398, 110);
            m_commentsTextBox.ScrollBars = ScrollBars.Vertical;
      

            // Main control
            this.Name = "OracleUIVQueueOptionsTabPage";
            this.Size = new Size(645, 495);
            this.Text = "Options";
            this.Controls.Add(m_maxRetriesLabel);
   
            this.Controls.Add(m_maxRetriesTextBox);

            this.Controls.Add(m_retentionTimeLabel);
            this.Controls.Add(m_retentionTimeTextBox);

            this.Controls.Add(m_retryDelayLabel);
            this.Controls.Add(m_retryDelayTextBox);

            this.Controls.Add(m_commentsLabel);
            this.Controls.Add(m_commentsTextBox);

            // Must follow the control creation above, since it writes to each label.
            InitializeControlsFromResource();

            // Controllers are created last because each one wraps a text box that must already
            // exist.
            InitializeControllers();
        }

        private void InitializeControllers()
        {
            m_genControllers = new ArrayList();

            // Max Retries
            m_maxRetriesTextBoxController = new OracleUIVConTextBox(
                m_maxRetriesTextBox,
                new string[] { "MaxRetries" });
            // Each controller raises Refreshing when it loads its value and Committing when the
            // typed text is to be stored; this page answers both for the three numeric fields.
            m_maxRetriesTextBoxController.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnMaxRetriesRefreshing);
            m_maxRetriesTextBoxController.Committing +=
                new OracleUIVConCommitEventHandler(OnMaxRetriesCommitting);
            m_genControllers.Add(m_maxRetriesTextBoxController);

            // RetentionTime 
            m_retentionTimeTextBoxController = new OracleUIVConTextBox(
             m_retentionTimeTextBox,
             new string[] { "RetentionTime" });
            m_retentionTimeTextBoxController.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnRetentionTimeRefreshing);
            m_retentionTimeTextBoxController.Committing +=
                new OracleUIVConCommitEventHandler(OnRetentionTimeCommitting);
            m_genControllers.Add(m_retentionTimeTextBoxController);

            // RetryDelay
            m_retryDelayTextBoxController = new OracleUIVConTextBox(
             m_retryDelayTextBox,
             new string[] { "RetryDelay" });

            m_retryDelayTextBoxController.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnRetryDelayRefreshing);
            m_retryDelayTextBoxController.Committing +=
                new OracleUIVConCommitEventHandler(OnRetryDelayCommitting);
            m_genControllers.Add(m_retryDelayTextBoxController);

            // Comments 
            m_commentsTextBoxController = new OracleUIVConTextBox(
             m_commentsTextBox,
             new string[] { "Comments" });
            // Comments get only a Refreshing handler, so this page neither validates nor converts
            // their text when committing.
            m_commentsTextBoxController.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnCommentsRefreshing);
            m_genControllers.Add(m_commentsTextBoxController);
        }
        #region Initialize Controls

        private void OnMaxRetriesRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            // The discarded cast throws if the sender is not an OracleUIVController; the value
            // itself is not used.
            _ = (OracleUIVController)sender;
            // A null value array means there is nothing to show; the handler returns before
            // touching Enabled or the text box.
            if (args.Value == null)
            {
                return;
            }

            // Reads the queue's first "QTable" row; an empty table makes Rows[0] throw.
            DataRow dr = m_uilOptionPage.DataSet.Tables["QTable"].Rows[0];
            Oracle.Management.Omo.QTCompatible queueCompatible = (Oracle.Management.Omo.QTCompatible)dr["Compatible"];
            // Only queues with EightZero compatibility have the field disabled; the value is still
            // shown.
            if (queueCompatible == Oracle.Management.Omo.QTCompatible.EightZero)
            {
                args.Enabled = false;  // Max-Retries not supported for Compatible = 8.0 queues
            }
            OracleUIVConTextBoxRefreshEventArgs argsTxt =
                args as OracleUIVConTextBoxRefreshEventArgs;
            // The as-cast yields null for other argument types; the first element's ToString
            // becomes the box's text.
            m_maxRetriesTextBox.Text = argsTxt.Value[0].ToString();
        }

        private void OnMaxRetriesCommitting(object sender,
             OracleUIVConCommitEventArgs args)
        {
            // Accepts any number from 0 to Int32.MaxValue parsed as a double, so "3" commits as
            // 3.0.
            OnDoubleCommitting(sender, args, 0, Int32.MaxValue, OracleSVCRes.GetString(OracleRESStr.MsgInvalidMaxRetriesValue));
        }

        private void OnRetentionTimeRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            _ = (OracleUIVController)sender;
            if (args.Value == null)
            {
                return;
            }

            OracleUIVConTextBoxRefreshEventArgs argsTxt =
                args as OracleUIVConTextBoxRefreshEventArgs;
            m_retentionTimeTextBox.Text = argsTxt.Value[0].ToString();
        }
        private void OnRetentionTimeCommitting(object sender,
            OracleUIVConCommitEventArgs args)
        {
            // Retention time uses its own overload with a lower bound of -1 and an upper bound of
            // Single.MaxValue.
            OnRetentionTimeCommitting(sender, args, -1, Single.MaxValue, OracleSVCRes.GetString(OracleRESStr.MsgInvalidRetentionTimeValue));
        }

        private void OnRetryDelayRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            _ = (OracleUIVController)sender;
            if (args.Value == null)
            {
                return;
            }
            DataRow dr = m_uilOptionPage.DataSet.Tables["QTable"].Rows[0];
            Oracle.Management.Omo.QTCompatible queueCompatible = (Oracle.Management.Omo.QTCompatible)dr["Compatible"];
            Boolean bMultiConsumer = (Boolean)dr["MultiConsumer"];
            // Retry delay is disabled only when the queue is both EightZero-compatible and
            // multi-consumer; either alone leaves it enabled.
            if (queueCompatible == Oracle.Management.Omo.QTCompatible.EightZero)
            {
                if (bMultiConsumer)
                {
                    args.Enabled = false;  // Multi queue not supported for Compatible = 8.0 queues
                }
            }

            OracleUIVConTextBoxRefreshEventArgs argsTxt =
                args as OracleUIVConTextBoxRefreshEventArgs;
            m_retryDelayTextBox.Text = argsTxt.Value[0].ToString();
        }

        private void OnRetryDelayCommitting(object sender,
            OracleUIVConCommitEventArgs args)
        {
            // Same check as max retries but with Single.MaxValue as the upper bound.
            OnDoubleCommitting(sender, args, 0, Single.MaxValue, OracleSVCRes.GetString(OracleRESStr.MsgInvalidRetryDelayValue));
        }

        /// <summary>
        /// Validates the controller's text as a double within [minValue, maxvalue]. A parse
        /// failure, a value below the minimum, or one above the maximum each log the error, show
        /// errorMessage formatted with the raw text, set CommitOk to false and return without
        /// touching args.Value. Example with 0 to Single.MaxValue: " 12 " trims to 12 and commits,
        /// while "-1" and "abc" are rejected.
        /// </summary>
        private void OnDoubleCommitting(object sender,
        OracleUIVConCommitEventArgs args, double minValue, double maxvalue, string errorMessage)
        {
            OracleUIVController ctrl =
                (OracleUIVController)sender;

            string txt =
                ctrl.Control.Text.Trim();
            double num;

            try
            {
                // double.Parse uses the current culture, so the decimal separator follows the
                // user's regional settings.
                num = double.Parse(txt);
            }
            catch (Exception)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVQueueOptionPage.OnDoubleCommitting",
                    string.Format(string.Format("Error:: {0}", errorMessage), ctrl.Control.Text), 0);

                this.ShowErrorDialog(
                    errorMessage,
                    ctrl.Control.Text);

                args.CommitOk = false;
                return;
            }

            if (num < minValue)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVQueueOptionPage.OnDoubleCommitting",
                    string.Format(string.Format("Error:: {0}", errorMessage), ctrl.Control.Text), 0);
                this.ShowErrorDialog(
                    errorMessage,
                   ctrl.Control.Text);

                args.CommitOk = false;
                return;
            }
            if (num > maxvalue)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVQueueOptionPage.OnDoubleCommitting",
                    string.Format(string.Format("Error:: {0}", errorMessage), ctrl.Control.Text), 0);
                this.ShowErrorDialog(
                    errorMessage,
                   ctrl.Control.Text);

                args.CommitOk = false;
                return;
            }

            // Only a value that passed all three checks reaches args.Value, as a double.
            args.Value[0] = num;
            args.CommitOk = true;
        }

        /// <summary>
        /// Same validation as OnDoubleCommitting, logged under its own name, but every accepted
        /// negative value is stored as -1. With bounds -1 and Single.MaxValue: "-0.5" commits as
        /// -1, "30" as 30, and "-2" is rejected.
        /// </summary>
        private void OnRetentionTimeCommitting(object sender,
        OracleUIVConCommitEventArgs args, double minValue, double maxvalue, string errorMessage)
        {
            OracleUIVController ctrl =
                (OracleUIVController)sender;

            string txt =
                ctrl.Control.Text.Trim();
            double num;

            try
            {
                num = double.Parse(txt);
            }
            catch (Exception)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVQueueOptionPage.OnRetentionTimeCommitting",
                    string.Format(string.Format("Error:: {0}", errorMessage), ctrl.Control.Text), 0);
                this.ShowErrorDialog(
                    errorMessage,
                    ctrl.Control.Text);

                args.CommitOk = false;
                return;
            }

            if (num < minValue)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVQueueOptionPage.OnRetentionTimeCommitting",
                    string.Format(string.Format("Error:: {0}", errorMessage), ctrl.Control.Text), 0);
                this.ShowErrorDialog(
                    errorMessage,
                   ctrl.Control.Text);

                args.CommitOk = false;
                return;
            }
            if (num > maxvalue)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVQueueOptionPage.OnRetentionTimeCommitting",
                    string.Format(string.Format("Error:: {0}", errorMessage), ctrl.Control.Text), 0);
                this.ShowErrorDialog(
                    errorMessage,
                   ctrl.Control.Text);

                args.CommitOk = false;
                return;
            }

            // Collapses the range between -1 and 0 to -1, so no fractional negative value is
            // committed.
            if (num < 0)
                args.Value[0] = -1;
            else
                args.Value[0] = num;

            args.CommitOk = true;
        }

        private void OnCommentsRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            _ = (OracleUIVController)sender;

            if (args.Value == null)
            {
                return;
            }

            OracleUIVConTextBoxRefreshEventArgs argsTxt =
                args as OracleUIVConTextBoxRefreshEventArgs;

            m_commentsTextBox.Text = argsTxt.Value[0].ToString();
         }
        #endregion

        #region Refresh

        public override void InitializeControlsFromResource()
        {
            base.InitializeControlsFromResource();

            // Main window
            this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionOptions);

            m_maxRetriesLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionMaxRetries);
            m_retentionTimeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionRetentionTime);
            m_retryDelayLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionRetryDelay);
            m_commentsLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionComments);

        }

        /// <summary>
        /// Values are loaded into the text boxes before the base call repaints the control.
        /// </summary>
        public override void Refresh()
        {
            this.RefreshAll();
            base.Refresh();
        }

        // Refreshes all controls using the first row returned from
        // the queryTable
        private void RefreshAll()
        {
            DataTable dt =
                m_uilOptionPage.DataSet.Tables["QOptions"];

            DataRow row;
            // An empty table gives every controller a null row rather than failing on Rows[0].
            if (dt.Rows.Count == 0)
            {
             row = null;
            }
            else
            {
                row = dt.Rows[0];
            }

            // All controllers get the new row before any of them refreshes, so no Refreshing
            // handler runs while another controller still holds the old row.
            foreach (OracleUIVController ctrl in m_genControllers)
            {
                ctrl.Row = row;
            }

            foreach (OracleUIVController ctrl in m_genControllers)
            {
                ctrl.Refresh();
            }          
        }
        #endregion
    }
}
