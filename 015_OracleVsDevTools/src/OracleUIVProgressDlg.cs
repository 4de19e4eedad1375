/*
 * Shows a modal-style progress dialog with a text message, a progress bar and a Cancel button. A
 * form timer advances the bar by a fixed step, slowing down on each tick, and closes the form once
 * the linked progress object reports its close flag.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    public class OracleUIVProgressDlg : Oracle.VsDevTools.OracleUIVDialogBase
    {
        /// <summary>
        /// Progress object polled on every timer tick; its CloseFlag decides when this form closes.
        /// </summary>
        private OracleUILProgressDlg m_uilProgressDlg = null;
        private System.Windows.Forms.TextBox m_progressText;
        private System.Windows.Forms.ProgressBar m_progressBar;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Timer m_timer;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The timer is started only after InitializeComponent, because it creates m_timer and
        /// wires its Tick handler.
        /// </summary>
        public OracleUIVProgressDlg(OracleUILProgressDlg uil)
		{
            m_uilProgressDlg = uil;
			InitializeComponent();
            m_timer.Start();
        }

        #region Disposal
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads or replaces the whole text of the borderless multi-line text box above the bar.
        /// </summary>
        public string Message
        {
            get
            {
                return m_progressText.Text;
            }
            set
            {
                m_progressText.Text = value;
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_progressText = new System.Windows.Forms.TextBox();
            this.m_progressBar = new System.Windows.Forms.ProgressBar();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_timer = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // ProgressText
            // 
            this.m_progressText.BackColor = System.Drawing.SystemColors.Control;
            this.m_progressText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_progressText.Location = new System.Drawing.Point(12, 12);
            this.m_progressText.Multiline = true;
            this.m_progressText.Name = "m_progressText";
            this.m_progressText.Size = new System.Drawing.Size(376, 75);
            this.m_progressText.TabIndex = 1;
            this.m_progressText.Text = "Todo: Put textual description of the process running in the background.";
            this.m_progressText.WordWrap = true;
            // 
            // ProgressBar
            // 
            this.m_progressBar.Location = new System.Drawing.Point(12, 93);
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(295, 23);
            this.m_progressBar.TabIndex = 2;
            this.m_progressBar.Minimum = 1;
            this.m_progressBar.Maximum = 100;
            this.m_progressBar.Value = 10;
            this.m_progressBar.Step = 5;
            // 
            // CancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(313, 93);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cancelButton.TabIndex = 0;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            this.m_cancelButton.Focus();
            // 
            // m_timer
            //
            this.m_timer.Interval = 100;
            this.m_timer.Tick += new System.EventHandler(OnTimerTick);
            // 
            // OracleUIVProgressDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(400, 128);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_progressBar);
            this.Controls.Add(this.m_progressText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OracleUIVProgressDlg";
            this.Text = "Progress ...";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void InitializeFromResourceFile()
        {
            this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionProgressDlg);
        }

        /// <summary>
        /// The bar starts at 10 with step 5 and stops advancing at 95, so 17 steps fill it, which
        /// keeps it from reaching the maximum of 100 before the work ends. The interval grows by
        /// 100 ms per tick (100, 200, 300 ms...), so the 17th tick falls about 15.3 s after start
        /// and the bar slows down over time.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            if (m_progressBar.Value < 95)
            {
                m_progressBar.PerformStep();
            }
            // The close flag is checked on every tick, even after the bar has stopped moving, so
            // the form closes whenever the progress object sets it.
            if (m_uilProgressDlg.CloseFlag)
            {
                m_timer.Stop();
                this.Close();
            }
            m_timer.Interval = m_timer.Interval + 100;
        }
    }
}
