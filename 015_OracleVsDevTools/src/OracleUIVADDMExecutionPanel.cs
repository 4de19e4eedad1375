/*
 * Shows one ADDM task execution from a document view as read-only fields and opens its report. The
 * constructor takes the execution from the view's doc data and builds the controls. InitContent
 * later copies the name, owner, snapshot period, duration, average active sessions and database
 * time into them. The View Report button checks the connection and, on 11g or later, the owner
 * schema before it fetches the report and opens a report window.
 */
using System.Windows.Forms;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    internal class OracleUIVADDMExecutionPanel : OracleUIVADDMPanelBase
    {
        private TextBox m_tbDatabaseTime;
        private Label m_lDatabaseTime;
        private TextBox m_tbAvgActiveSessions;
        private Label m_lAvgActiveSessions;
        private TextBox m_tbPeriodDuration;
        private Label m_lPeriodDuration;
        private TextBox m_tbPeriodEnd;
        private Label m_lPeriodEnd;
        private TextBox m_tbPeriodStart;
        private Label m_lPeriodStart;
        private TextBox m_tbTaskOwner;
        private Label m_lTaskOwner;
        private TextBox m_tbTaskName;
        private Label m_lTaskName;
        private Button m_btnViewReport;
        private ADDMTaskExecution m_taskExecution;

        /// <summary>
        /// Labels sit at x 15, and text boxes sit at x 210 and are 252 wide; each row is placed
        /// m_gapY below the previous text box's Bottom.
        /// </summary>
        private int m_textBoxMarginX = 210;
        private int m_textBoxWidth = 252;
        private int m_labelMarginX = 15;
        private int m_labelMarginY = 15;
        private int m_gapY = 10;

        internal OracleUIVADDMExecutionPanel(OracleUIVADDMDocView uiv)
            : base(uiv)
        {
            // The doc data must be an OracleUILADDMDocData; otherwise the as-cast yields null and
            // reading TaskExecution throws.
            OracleUILADDMDocData uildocData = uiv.UILDocData as OracleUILADDMDocData;
            m_taskExecution = uildocData.TaskExecution;
            InitializeComponent();

            OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
        }

        internal override void InitContent()
        {
            m_tbTaskName.Text = m_taskExecution.TaskName;
            m_tbTaskOwner.Text = m_taskExecution.TaskOwner;
            // Each end of the period shows the snapshot followed by its time in parentheses.
            m_tbPeriodStart.Text = m_taskExecution.BeginSnapshot.ToString() + " (" + m_taskExecution.PeriodStartTime.ToString() + ")";
            m_tbPeriodEnd.Text = m_taskExecution.EndSnapshot.ToString() + " (" + m_taskExecution.PeriodEndTime.ToString() + ")";

            // Hours are computed as 24 * Days + Hours so spans over a day don't wrap: 1 day 2 h 5
            // min 7 s passes 26, 5, 7 to the TimeFormat resource.
            System.TimeSpan tsDuration = m_taskExecution.PeriodDurationAsTimeSpan;
            m_tbPeriodDuration.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.TimeFormat), (24 * tsDuration.Days + tsDuration.Hours), tsDuration.Minutes, tsDuration.Seconds);
            // This uses fixed-point format with the current culture's default number of decimals.
            m_tbAvgActiveSessions.Text = string.Format("{0:f}", m_taskExecution.AvgActiveSessions);

            System.TimeSpan tsDatabaseTime = m_taskExecution.DatabaseTimeAsTimeSpan;
            m_tbDatabaseTime.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.TimeFormat), (24 * tsDatabaseTime.Days + tsDatabaseTime.Hours), tsDatabaseTime.Minutes, tsDatabaseTime.Seconds);
        }

        /// <summary>
        /// Creates the fields as label and text box pairs, stacking each pair under the previous
        /// box. The button is right-aligned with the text boxes at x 210 + 252 minus its width.
        /// </summary>
        private void InitializeComponent()
        {
            m_tbDatabaseTime = new TextBox();
            m_lDatabaseTime = new Label();
            m_tbAvgActiveSessions = new TextBox();
            m_lAvgActiveSessions = new Label();
            m_tbPeriodDuration = new TextBox();
            m_lPeriodDuration = new Label();
            m_tbPeriodEnd = new TextBox();
            m_lPeriodEnd = new Label();
            m_tbPeriodStart = new TextBox();
            m_lPeriodStart = new Label();
            m_tbTaskOwner = new TextBox();
            m_lTaskOwner = new Label();
            m_tbTaskName = new TextBox();
            m_lTaskName = new Label();
            m_btnViewReport = new Button();

            this.SuspendLayout();
            // 
            // m_lTaskName
            // 
            m_lTaskName.AutoSize = true;
            m_lTaskName.Location = new System.Drawing.Point(m_labelMarginX, m_labelMarginY);
            m_lTaskName.Name = "m_lTaskName";
            m_lTaskName.Size = new System.Drawing.Size(100, 13);
            m_lTaskName.TabIndex = 1;
            m_lTaskName.Text = OracleSVCRes.GetString(OracleRESStr.TaskName);
            // 
            // m_tbTaskName
            // 
            m_tbTaskName.Location = new System.Drawing.Point(m_textBoxMarginX, m_labelMarginY);
            m_tbTaskName.Name = "m_tbTaskName";
            m_tbTaskName.ReadOnly = true;
            m_tbTaskName.Size = new System.Drawing.Size(m_textBoxWidth, 20);
            m_tbTaskName.TabIndex = 2;
            m_tbTaskName.Text = "";
            // 
            // m_lTaskOwner
            // 
            m_lTaskOwner.AutoSize = true;
            m_lTaskOwner.Location = new System.Drawing.Point(m_labelMarginX, m_tbTaskName.Bottom + m_gapY);
            m_lTaskOwner.Name = "m_lTaskOwner";
            m_lTaskOwner.Size = new System.Drawing.Size(41, 13);
            m_lTaskOwner.TabIndex = 3;
            m_lTaskOwner.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName);
            // 
            // m_tbTaskOwner
            // 
            m_tbTaskOwner.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbTaskName.Bottom + m_gapY);
            m_tbTaskOwner.Name = "m_tbTaskOwner";
            m_tbTaskOwner.ReadOnly = true;
            m_tbTaskOwner.Size = new System.Drawing.Size(m_textBoxWidth, 20);
            m_tbTaskOwner.TabIndex = 4;
            m_tbTaskOwner.Text = "";
            // 
            // m_lPeriodStart
            // 
            m_lPeriodStart.AutoSize = true;
            m_lPeriodStart.Location = new System.Drawing.Point(m_labelMarginX, m_tbTaskOwner.Bottom + m_gapY);
            m_lPeriodStart.Name = "m_lPeriodStart";
            m_lPeriodStart.Size = new System.Drawing.Size(91, 13);
            m_lPeriodStart.TabIndex = 5;
            m_lPeriodStart.Text = OracleSVCRes.GetString(OracleRESStr.CaptionBeginAWRSnapshotLabel);
            // 
            // m_tbPeriodStart
            // 
            m_tbPeriodStart.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbTaskOwner.Bottom + m_gapY);
            m_tbPeriodStart.Name = "m_tbPeriodStart";
            m_tbPeriodStart.ReadOnly = true;
            m_tbPeriodStart.Size = new System.Drawing.Size(m_textBoxWidth, 20);
            m_tbPeriodStart.TabIndex = 6;
            // 
            // m_lPeriodEnd
            // 
            m_lPeriodEnd.AutoSize = true;
            m_lPeriodEnd.Location = new System.Drawing.Point(m_labelMarginX, m_tbPeriodStart.Bottom + m_gapY);
            m_lPeriodEnd.Name = "m_lPeriodEnd";
            m_lPeriodEnd.Size = new System.Drawing.Size(88, 13);
            m_lPeriodEnd.TabIndex = 7;
            m_lPeriodEnd.Text = OracleSVCRes.GetString(OracleRESStr.CaptionEndAWRSnapshotLabel);
            // 
            // m_tbPeriodEnd
            // 
            m_tbPeriodEnd.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbPeriodStart.Bottom + m_gapY);
            m_tbPeriodEnd.Name = "m_tbPeriodEnd";
            m_tbPeriodEnd.ReadOnly = true;
            m_tbPeriodEnd.Size = new System.Drawing.Size(m_textBoxWidth, 20);
            m_tbPeriodEnd.TabIndex = 8;
            // 
            // m_lPeriodDuration
            // 
            m_lPeriodDuration.AutoSize = true;
            m_lPeriodDuration.Location = new System.Drawing.Point(m_labelMarginX, m_tbPeriodEnd.Bottom + m_gapY);
            m_lPeriodDuration.Name = "m_lPeriodDuration";
            m_lPeriodDuration.Size = new System.Drawing.Size(83, 13);
            m_lPeriodDuration.TabIndex = 9;
            m_lPeriodDuration.Text = OracleSVCRes.GetString(OracleRESStr.Duration);
            // 
            // m_tbPeriodDuration
            // 
            m_tbPeriodDuration.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbPeriodEnd.Bottom + m_gapY);
            m_tbPeriodDuration.Name = "m_tbPeriodDuration";
            m_tbPeriodDuration.ReadOnly = true;
            m_tbPeriodDuration.Size = new System.Drawing.Size(m_textBoxWidth, 20);
            m_tbPeriodDuration.TabIndex = 10;
            // 
            // m_lAvgActiveSessions
            // 
            m_lAvgActiveSessions.AutoSize = true;
            m_lAvgActiveSessions.Location = new System.Drawing.Point(m_labelMarginX, m_tbPeriodDuration.Bottom + m_gapY);
            m_lAvgActiveSessions.Name = "m_lActiveSession";
            m_lAvgActiveSessions.Size = new System.Drawing.Size(123, 13);
            m_lAvgActiveSessions.TabIndex = 11;
            m_lAvgActiveSessions.Text = OracleSVCRes.GetString(OracleRESStr.AvgActiveSessions);
            // 
            // m_tbAvgActiveSessions
            // 
            m_tbAvgActiveSessions.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbPeriodDuration.Bottom + m_gapY);
            m_tbAvgActiveSessions.Name = "m_tbActiveSession";
            m_tbAvgActiveSessions.ReadOnly = true;
            m_tbAvgActiveSessions.Size = new System.Drawing.Size(m_textBoxWidth, 20);
            m_tbAvgActiveSessions.TabIndex = 12;
            // 
            // m_lDatabaseTime
            // 
            m_lDatabaseTime.AutoSize = true;
            m_lDatabaseTime.Location = new System.Drawing.Point(m_labelMarginX, m_tbAvgActiveSessions.Bottom + m_gapY);
            m_lDatabaseTime.Name = "m_lDatabaseTime";
            m_lDatabaseTime.Size = new System.Drawing.Size(123, 13);
            m_lDatabaseTime.TabIndex = 13;
            m_lDatabaseTime.Text = OracleSVCRes.GetString(OracleRESStr.DatabaseTime);
            // 
            // m_tbDatabaseTime
            // 
            m_tbDatabaseTime.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbAvgActiveSessions.Bottom + m_gapY);
            m_tbDatabaseTime.Name = "m_tbDatabaseTime";
            m_tbDatabaseTime.ReadOnly = true;
            m_tbDatabaseTime.Size = new System.Drawing.Size(m_textBoxWidth, 20);
            m_tbDatabaseTime.TabIndex = 14;
            //
            // m_btnViewReport
            //
            m_btnViewReport = new Button();
            m_btnViewReport.AutoSize = true;
            m_btnViewReport.Name = "m_btnViewReport";
            m_btnViewReport.Text = OracleSVCRes.GetString(OracleRESStr.ViewReport);
            m_btnViewReport.Size = new System.Drawing.Size(75, 20);
            m_btnViewReport.Location = new System.Drawing.Point(m_textBoxMarginX + m_textBoxWidth - m_btnViewReport.Width, m_tbDatabaseTime.Bottom + m_gapY);
            m_btnViewReport.TabIndex = 15;
            m_btnViewReport.Click += new System.EventHandler(OnClickViewReport);
            // 
            // OracleUIVADDMExecutionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            m_mainPanel.Controls.Add(m_tbDatabaseTime);
            m_mainPanel.Controls.Add(m_lDatabaseTime);
            m_mainPanel.Controls.Add(m_tbAvgActiveSessions);
            m_mainPanel.Controls.Add(m_lAvgActiveSessions);
            m_mainPanel.Controls.Add(m_tbPeriodDuration);
            m_mainPanel.Controls.Add(m_lPeriodDuration);
            m_mainPanel.Controls.Add(m_tbPeriodEnd);
            m_mainPanel.Controls.Add(m_lPeriodEnd);
            m_mainPanel.Controls.Add(m_tbPeriodStart);
            m_mainPanel.Controls.Add(m_lPeriodStart);
            m_mainPanel.Controls.Add(m_tbTaskOwner);
            m_mainPanel.Controls.Add(m_lTaskOwner);
            m_mainPanel.Controls.Add(m_tbTaskName);
            m_mainPanel.Controls.Add(m_lTaskName);
            m_mainPanel.Controls.Add(m_btnViewReport);
            this.Size = new System.Drawing.Size(417, 399);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OnClickViewReport(object obj, System.EventArgs args)
        {
            OracleUILConnCtx connCtx = UIVDocView.UILDocData.ConnCtx;
            // A failed check ends the click here, with nothing further shown by this method.
            if (!OracleUILADDMUtils.CheckConnection(connCtx, false))
            {
                return;
            }
            else
            {
                // On 11g or later the report is refused when the task's owner schema is not the
                // logon schema.
                if (connCtx.UILConn.DBVersion >= DatabaseVersion.Ora11g && !m_taskExecution.IsOwnerSchemaSameAsLogOnSchema)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
                        OracleSVCRes.GetString(OracleRESStr.MsgCannotSaveADDMReportSchema), System.Windows.Forms.MessageBoxIcon.Hand,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return;
                }
                else
                {
                    // The wait cursor is restored in finally whether the report opens or fails.
                    // Failures are reported in a message box, the output pane and the activity
                    // log.
                    Cursor holdOriginalCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        string xmlReport = m_taskExecution.GetReport();
                        OracleUILReportDoc.LaunchDocWindow(m_taskExecution.Parent, UIVDocView.UILDocData.ConnCtx, xmlReport);
                    }
                    catch (System.Exception x)
                    {
                        OracleSVCDbg.WriteLine(x);
                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), x.Message,
                            System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxDefaultButton.Button1);

                        OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(x.Message);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleUIVADDMExecutionPanel.OnClickViewReport",
                            "Exception when viewing ADDM report",
                             0, x);
                    }
                    finally
                    {
                        Cursor.Current = holdOriginalCursor;
                    }
                }
            }
        }
    }
}
